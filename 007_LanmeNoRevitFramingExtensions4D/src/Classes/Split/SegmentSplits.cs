/*
 * The splits made on a segment (a plate, a nogging, the studs of a frame).
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class SegmentSplits
    {
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();
    }
}
