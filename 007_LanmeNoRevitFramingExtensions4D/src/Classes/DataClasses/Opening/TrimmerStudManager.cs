/*
 * The vertical members an opening places on its two sides (trimmers, kings, cripples, top and
 * bottom trimmers): a group of segments on the left and one on the right, each segment holding
 * the beams placed on it, with the stud counts, rows and rotations older frames kept here. The
 * managers of the opening's members derive from it; deleting, searching and cutting read them
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class TrimmerStudManager
    {
        public VerticalFrameSegmentGroup LeftStuds { get; set; } = new VerticalFrameSegmentGroup(FrameSide.Left, 0);

        public VerticalFrameSegmentGroup RightStuds { get; set; } = new VerticalFrameSegmentGroup(FrameSide.Right, 0);

        /// <summary>
        /// Stud counts and rows of frames made before the members were placed by custom joins; -1
        /// once they were carried over into a join.
        /// </summary>
        public int CountLeft { get; set; }

        public int CountRight { get; set; }

        public int RowCount { get; set; }

        public bool IsPreassembled { get; set; }

        public bool Rotate180First { get; set; }

        public bool Rotate180Second { get; set; }

        public TrimmerStudManager()
        {
        }

        public TrimmerStudManager(int count)
        {
            CountLeft = count;
            CountRight = count;
        }

        public VerticalFrameSegment GetLeftSegment()
        {
            return LeftStuds?.Segments?.FirstOrDefault();
        }

        public VerticalFrameSegment GetRightSegment()
        {
            return RightStuds?.Segments?.FirstOrDefault();
        }

        public List<VerticalFrameSegment> GetLeftSegments()
        {
            return LeftStuds?.Segments ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetRightSegments()
        {
            return RightStuds?.Segments ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllSegments()
        {
            return GetLeftSegments().Concat(GetRightSegments()).Where(x => x != null).ToList();
        }

        public List<FamilyInstance> GetLeftBeams(Document doc)
        {
            return LeftStuds?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetRightBeams(Document doc)
        {
            return RightStuds?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        /// <summary>
        /// The left beams when the filter lets this manager through, else none.
        /// </summary>
        public List<FamilyInstance> GetLeftBeams(Document doc, Predicate<TrimmerStudManager> filter)
        {
            return filter == null || filter(this) ? GetLeftBeams(doc) : new List<FamilyInstance>();
        }

        /// <summary>
        /// The right beams when the filter lets this manager through, else none.
        /// </summary>
        public List<FamilyInstance> GetRightBeams(Document doc, Predicate<TrimmerStudManager> filter)
        {
            return filter == null || filter(this) ? GetRightBeams(doc) : new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return GetLeftBeams(doc).Concat(GetRightBeams(doc)).ToList();
        }

        /// <summary>
        /// The segment holding the beam, or null.
        /// </summary>
        public VerticalFrameSegment SearchStudManagerByBeamUid(string studUid)
        {
            return TotalFrameUtils.SearchStudManagerByBeamUid(this, studUid);
        }

        /// <summary>
        /// The segment holding the beam, or null; foundOnRight tells the side it stands on.
        /// </summary>
        public VerticalFrameSegment SearchStudManagerByBeamUid(string studUid, out bool foundOnRight)
        {
            var segment = TotalFrameUtils.SearchStudManagerByBeamUid(this, studUid, out bool foundOnLeft);
            foundOnRight = segment != null && !foundOnLeft;
            return segment;
        }
    }
}
