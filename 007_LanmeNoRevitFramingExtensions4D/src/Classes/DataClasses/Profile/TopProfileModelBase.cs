/*
 * A frame's top profile as it is kept with the frame: its left and right segment groups, the
 * segments before openings cut them (UnCutSegmentGroup) and the nodes between the segments.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class TopProfileModelBase
    {
        public LeftProfileSegmentGroup<TopProfileSegment> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<TopProfileSegment>();

        public RightProfileSegmentGroup<TopProfileSegment> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<TopProfileSegment>();

        public LeftProfileSegmentGroup<TopProfileSegment> UnCutSegmentGroup { get; set; } = new LeftProfileSegmentGroup<TopProfileSegment>();

        public List<TopProfileNode> ProfileNodes { get; set; } = new List<TopProfileNode>();
    }
}
