using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
    /// <summary>
    /// Orders points by where they project onto a line through an origin along a direction; the
    /// origin shifts every position alike, so the order is the one along the direction.
    /// </summary>
    public class PointOrderComparerOnLine : XYZ_ByDirectionComparer
    {
        public PointOrderComparerOnLine(XYZ origin, XYZ direction) : base(direction)
        {
        }
    }
}
