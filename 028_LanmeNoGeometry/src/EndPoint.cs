/*
 * Pairs a point with an integer end index; both can be changed after construction.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
    public class EndPoint
    {
        public int EndIndex { get; set; }
        public XYZ Point { get; set; }

        public EndPoint(int endIndex, XYZ point)
        {
            EndIndex = endIndex;
            Point = point;
        }
    }
}
