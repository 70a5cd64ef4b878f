/*
 * Pairs a dimension segment with the box around its text. TextWidth and TextHeight stay zero until
 * GetBox fills them in.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Text
{
    public class DimensionSegmentAndBox
    {
        public DimensionSegment Segment { get; set; }
        public PointsAndTransform Box { get; set; }
        public double TextWidth { get; set; }
        public double TextHeight { get; set; }

        public DimensionSegmentAndBox(DimensionSegment segment, PointsAndTransform box)
        {
            Segment = segment;
            Box = box;
        }
    }
}
