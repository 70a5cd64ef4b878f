/*
 * The segments (header or sill lines) a joined opening's openings share, each with the uids of
 * the openings it spans and the joins between openings it rests on.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedSegmentDatabase
    {
        public List<SharedOpeningSegmentWithInBetweens> SharedSegments { get; set; } = new List<SharedOpeningSegmentWithInBetweens>();

        public void AddSharedSegment(SharedOpeningSegmentWithInBetweens segment)
        {
            SharedSegments.Add(segment);
        }

        /// <summary>A segment and the uids of the openings it spans, left to right.</summary>
        public class SharedOpeningSegment
        {
            public FrameOpeningSegment Segment { get; set; }

            public List<string> SharedBetween { get; set; } = new List<string>();
        }
    }
}
