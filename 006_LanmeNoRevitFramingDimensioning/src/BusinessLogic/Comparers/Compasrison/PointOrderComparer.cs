using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
    /// <summary>
    /// Orders points by how far they lie along a direction (XYZ_ByDirectionComparer).
    /// </summary>
    public class PointOrderComparer : XYZ_ByDirectionComparer
    {
        public PointOrderComparer(XYZ direction) : base(direction)
        {
        }
    }
}
