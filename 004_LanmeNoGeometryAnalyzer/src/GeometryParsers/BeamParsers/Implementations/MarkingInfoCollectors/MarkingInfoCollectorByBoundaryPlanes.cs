/*
 * Marks a beam where its connected and intersecting beams meet its bounding planes: the
 * bounding-planes based point collection, built for a document. The marking reads only the
 * parsed beams, so the document is not needed past construction.
 */
using LanmeNo.ElementExtentions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    public class MarkingInfoCollectorByBoundaryPlanes : MarkingInfoPointCollectorBoundingPlanesBased
    {
        public MarkingInfoCollectorByBoundaryPlanes(DocumentContainer docH)
        {
        }
    }
}
