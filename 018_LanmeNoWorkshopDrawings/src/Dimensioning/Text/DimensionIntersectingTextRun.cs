/*
 * Collects neighbouring dimension segments whose text boxes overlap in a chain. A run starts with
 * one segment and grows while each new box overlaps the last one added. Only runs with at least
 * two members count as valid.
 */
using LanmeNo.Geometry.Extensions;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Text
{
    public class DimensionIntersectingTextRun
    {
        private readonly List<DimensionSegmentAndBox> _segmentsInRun = new List<DimensionSegmentAndBox>();

        public List<DimensionSegmentAndBox> SegmentsInRun => _segmentsInRun;


        public DimensionIntersectingTextRun(DimensionSegmentAndBox segmentAndBox)
        {
            _segmentsInRun.Add(segmentAndBox);
        }

        public bool IsIntersecting(DimensionSegmentAndBox segment)
        {
            // Only the last member is tested; the list is never empty because the constructor adds
            // the first segment.
            return SegmentsInRun.LastOrDefault().Box.IsIntersecting(segment.Box);
        }

        public void Add(DimensionSegmentAndBox current)
        {
            _segmentsInRun.Add(current);
        }

        public bool IsValid()
        {
            return SegmentsInRun.Count > 1;
        }

        public XYZ GetCompressedLineCenter()
        {
            // The run's anchor is the middle point of all segment origins, as given by
            // GetMiddlePoint.
            return SegmentsInRun.Select(x => x.Segment.Origin).ToList().GetMiddlePoint();
        }

        /// <summary>
        /// Total width the texts need when placed end to end without overlap.
        /// </summary>
        public double GetUncompressedLength()
        {
            return SegmentsInRun.Sum(x => x.TextWidth);
        }
    }
}
