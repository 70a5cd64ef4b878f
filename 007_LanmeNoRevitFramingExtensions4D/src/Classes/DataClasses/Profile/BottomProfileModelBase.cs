/*
 * A frame's bottom profile as it is kept with the frame: its left and right segment groups, the
 * segments before openings cut them (UnCutSegmentGroup) and the nodes between the segments.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class BottomProfileModelBase
    {
        public LeftProfileSegmentGroup<BottomProfileSegment> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<BottomProfileSegment>();

        public RightProfileSegmentGroup<BottomProfileSegment> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<BottomProfileSegment>();

        public ProfileSegmentGroup<BottomProfileSegment> UnCutSegmentGroup { get; set; } = new ProfileSegmentGroup<BottomProfileSegment> { Segments = new List<BottomProfileSegment>() };

        public List<BottomProfileNode> ProfileNodes { get; set; } = new List<BottomProfileNode>();

        /// <summary>
        /// The uncut segments to place, of the left and then the right group's segments, as the frame gives
        /// its own (TotalFrame.GetBottomPlateUnCutSegments).
        /// </summary>
        public List<ProfileSegment> GetBottomPlateUnCutSegments()
        {
            List<ProfileSegment> unCutSegments = new List<ProfileSegment>();
            LeftSegmentGroup?.Segments?.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y => unCutSegments.Add(y.UnCutSegment));
            RightSegmentGroup?.Segments?.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment).ForEach(y => unCutSegments.Add(y.UnCutSegment));
            return unCutSegments;
        }
    }
}
