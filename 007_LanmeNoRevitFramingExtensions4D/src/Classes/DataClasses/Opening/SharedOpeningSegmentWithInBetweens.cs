/*
 * A shared segment of a joined opening with the joins between openings that bound and cross it
 * (first and last are its left and right ends), and how its ends meet the trimmers there: the
 * connection, the distance to where it stops and how much it was lengthened, for the header (or
 * sill) and for the top support header.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedOpeningSegmentWithInBetweens
    {
        public SharedOpeningSegmentWithInBetweens()
        {
        }

        public SharedOpeningSegmentWithInBetweens(SharedSegmentDatabase.SharedOpeningSegment sharedSegment, List<InBetweenVerticalOpeningJoin> inBetweens)
        {
            SharedSegment = sharedSegment;
            InBetweens = inBetweens;
        }

        public SharedSegmentDatabase.SharedOpeningSegment SharedSegment { get; set; }

        public List<InBetweenVerticalOpeningJoin> InBetweens { get; set; } = new List<InBetweenVerticalOpeningJoin>();

        public TwoElementsConnectionType LeftConnection { get; set; }
        public TwoElementsConnectionType RightConnection { get; set; }
        public double LeftDistanceToStop { get; set; }
        public double RightDistanceToStop { get; set; }
        public double LeftLengthened { get; set; }
        public double RightLengthened { get; set; }

        public TwoElementsConnectionType TopSupportHeaderLeftConnection { get; set; }
        public TwoElementsConnectionType TopSupportHeaderRightConnection { get; set; }
        public double TopSupportHeaderLeftDistanceToStop { get; set; }
        public double TopSupportHeaderRightDistanceToStop { get; set; }
        public double TopSupportHeaderLeftLengthened { get; set; }
        public double TopSupportHeaderRightLengthened { get; set; }

        /// <summary>The segment's line before its ends were moved onto the trimmers.</summary>
        public Line GetOriginalLine(FrameVectors fv, JoinedFrameOpening jOpening)
        {
            Line line = SharedSegment?.Segment?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return null;
            }

            return FrameOpeningSegment.LengthenLeftRight(line, -(LeftDistanceToStop + LeftLengthened), -(RightDistanceToStop + RightLengthened), fv);
        }
    }
}
