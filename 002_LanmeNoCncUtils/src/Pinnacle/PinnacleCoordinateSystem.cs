/*
 * Places each panel member in a flat frame for the parts list. The origin is built once, from
 * every member's end points, each shifted along the instance's facing orientation by its face
 * offset. It lies on the bottom bounding plane, half the left-right width away from the Left
 * plane's origin. With recalculation on, that half width is taken only from members whose curve
 * runs along the up direction. Member end points are then measured from this origin along the
 * collection's left and up directions.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace  LanmeNo.CncUtils.Pinnacle
{
    public class PinnacleCoordinateSystem
    {
        private readonly CNCElementCollection _cncFrame;
        private readonly XYZ _origin;
        private readonly bool _recalculateOrigin;

        public PinnacleCoordinateSystem(CNCElementCollection cncFrame, bool recalculateOrigin)
        {
            _recalculateOrigin = recalculateOrigin;
            _cncFrame = cncFrame;
            // The origin is fixed here, so members changed after construction are still measured
            // from it.
            _origin = CalculateOrigin(cncFrame?.GetAllCncElements());
        }

        private XYZ CalculateOrigin(IEnumerable<CNCElement> allMembers)
        {
            var endponts = allMembers.SelectMany(x =>
            {
                var faceOffset = x.GetFaceOffset();
                // The lengthened line is used when it is set; otherwise the instance curve is
                // used.
                var curve = x.LenghtenedLine ?? x.CurveOfInstance;
                return curve.GetEndPoints().Select(endP =>
                {
                    return endP + x.InstanceElement.FacingOrientation * faceOffset;
                });
            }).ToList();
            var fourBoundinPlanes =
                FourBoundingPlanes.GetFourBoundingPlanes(_cncFrame.UpDirection, _cncFrame.LeftDirection, endponts);
            // The width is measured along the left direction between the Left and Right planes.
            // For example, planes 3000 apart put the origin 1500 from the Left plane, dropped onto
            // the bottom plane.
            var size = PointUtils.GetDistance(fourBoundinPlanes.Left.Origin, fourBoundinPlanes.Right.Origin, _cncFrame.LeftDirection);
            var origin = fourBoundinPlanes.Bottom.PointProjectionOnPlane(fourBoundinPlanes.Left.Origin + _cncFrame.LeftDirection * size / 2);
            if (_recalculateOrigin)
            {
                // Only members whose location curve is parallel to up, in either sense, decide the
                // horizontal centre here. The bottom plane still comes from all members.
                var fourBounding = TwoBoundingPlanesExtensions.GetFromPointsByDirection(allMembers.Where(x => LocationUtils.GetVectorOfElementLocationCurve(x.InstanceElement).IsVectorsEqualAnySide(_cncFrame.UpDirection))
                    .SelectMany(x =>
                    {
                        var faceOffset = x.GetFaceOffset();
                        var curve = x.LenghtenedLine ?? x.CurveOfInstance;
                        return curve.GetEndPoints().Select(endP =>
                        {
                            return endP + x.InstanceElement.FacingOrientation * faceOffset;
                        });
                    }).ToList(), _cncFrame.LeftDirection);
                size = PointUtils.GetDistance(fourBounding.Plane1.Origin, fourBounding.Plane2.Origin, _cncFrame.LeftDirection);
                // A zero width keeps the origin computed from all members.
                if (!size.IsZero())
                {
                    origin = fourBoundinPlanes.Bottom.PointProjectionOnPlane(fourBounding.Plane1.Origin + _cncFrame.LeftDirection * size / 2);
                }
            }
            
            return origin;
        }

        public DoubleXYCoordinates GetCoordinates(CNCElement cncElement)
        {
            var retVal = new DoubleXYCoordinates();    
            // Unlike the origin calculation, this reads LenghtenedLine directly, so the member
            // must have one.
            var p1 = cncElement.LenghtenedLine.GetEndPoint(0);
            var p2 = cncElement.LenghtenedLine.GetEndPoint(1);
            var faceOffset = cncElement.GetFaceOffset();
            p1 = p1 + cncElement.InstanceElement.FacingOrientation * faceOffset;
            p2 = p2 + cncElement.InstanceElement.FacingOrientation * faceOffset;
            // Distances are signed. X is along the left direction and Y along the up direction,
            // both in API units. For example, an end point 200 above the origin gets Y1 = 200.
            retVal.X1 = _origin.GetDistanceInVerctorWithSign(p1, _cncFrame.LeftDirection);
            retVal.Y1 = _origin.GetDistanceInVerctorWithSign(p1, _cncFrame.UpDirection);
            retVal.X2 = _origin.GetDistanceInVerctorWithSign(p2, _cncFrame.LeftDirection);
            retVal.Y2 = _origin.GetDistanceInVerctorWithSign(p2, _cncFrame.UpDirection);
            return retVal;
        }
    }
}
