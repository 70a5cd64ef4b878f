/*
 * Models a flat quadrilateral by its four corners and tests whether points, lines or other shapes
 * lie behind it. The constructor builds the four edges in loop order and a plane spanned from
 * LeftDown toward RightDown and LeftUp; the hiding tests project a point onto that plane and check
 * it lies between both pairs of opposite edges.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Shapes
{
    public class Rect : IEnumerable<XYZ>, IShape
    {

        private Plane _rectPlane;
        private Line _leftLine;
        private Line _rightLine;
        private Line _upLine;
        private Line _downLine;

        public Rect(XYZ leftDown, XYZ leftUp, XYZ rightUp, XYZ rightDown)
        {
            LeftDown = leftDown;
            LeftUp = leftUp;
            RightUp = rightUp;
            RightDown = rightDown;

            Initialize();
        }

        private void Initialize()
        {
            // Edges form a closed loop, left, up, right, down, each starting where the previous
            // ended; Line.CreateBound throws if two adjacent corners coincide.
            _leftLine = Line.CreateBound(LeftDown, LeftUp);
            _upLine = Line.CreateBound(LeftUp, RightUp);
            _rightLine = Line.CreateBound(RightUp, RightDown);
            _downLine = Line.CreateBound(RightDown, LeftDown);

            _rectPlane = PlaneUtils.NewPlane((RightDown - LeftDown).Normalize(), (LeftUp - LeftDown).Normalize(), LeftDown);
        }

        public XYZ LeftDown { get; private set; }
        public XYZ LeftUp { get; private set; }
        public XYZ RightUp { get; private set; }
        public XYZ RightDown { get; private set; }

        public bool IsPointIn(XYZ point)
        {
            // Relies on opposite edges being parallel, so the corners must form a parallelogram.
            var isInSides = point.IsBetweenParallelLines(_leftLine, _rightLine);
            var isInUps = point.IsBetweenParallelLines(_upLine, _downLine);

            return isInSides && isInUps;
        }

        public bool IsHiding(IShape shape)
        {
            // Another shape is hidden only when every one of its corner points is.
            return shape.All(p => IsHiding(p));
        }

        public bool IsHiding(XYZ point)
        {
            // Only points on the side PointSideOfPlane reports as -1 can be hidden; points on the
            // plane or on the other side never are.
            if (_rectPlane.PointSideOfPlane(point) is not -1)
            {
                return false;
            }

            return IsPointIn(_rectPlane.Project(point));
        }

        public bool IsHiding(Line line)
        {
            return IsHiding(line.GetEndPoint(0)) && IsHiding(line.GetEndPoint(1));
        }

        public IEnumerator<XYZ> GetEnumerator()
        {
            yield return LeftDown;
            yield return LeftUp;
            yield return RightUp;
            yield return RightDown;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerable<Line> GetEdges()
        {
            yield return _leftLine;
            yield return _upLine;
            yield return _rightLine;
            yield return _downLine;
        }

        public void DrawRect(Document document)
        {
            DrawUtils.DrawLine(document, _leftLine);
            DrawUtils.DrawLine(document, _rightLine);
            DrawUtils.DrawLine(document, _upLine);
            DrawUtils.DrawLine(document, _downLine);
        }
    }
}
