/*
 * Orders lines by their midpoints along a direction, as CurveByDirectionComparer orders curves.
 * The document, where given, is not needed to compare.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Comparers
{
    public class LineByDirectionComparer : IComparer<Line>
    {
        private readonly CurveByDirectionComparer _curveComparer;

        public LineByDirectionComparer(XYZ direction, Document document = null)
        {
            _curveComparer = new CurveByDirectionComparer(direction);
        }

        public int Compare(Line x, Line y)
        {
            return _curveComparer.Compare(x, y);
        }
    }
}
