/*
 * Keeps a point together with its projected counterpart, so a projected position can be traced
 * back to the point it came from.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class ProjectionPointPair
    {
        public ProjectionPointPair()
        {

        }

        public ProjectionPointPair(XYZ original, XYZ projected)
        {
            Original = original;
            Projected = projected;
        }

        public XYZ Original { get; set; }
        public XYZ Projected { get; set; }
    }
}
