/*
 * Groups a nogging host's outer outline into separate lists of segments, sorted by where they sit,
 * for other code to fill and read. The class does no computation of its own.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile
{
    public class OuterProfile
    {
        /// <summary>
        /// Every list starts empty, so callers can enumerate or add without null checks, though a
        /// setter can still replace a list with null.
        /// </summary>
        public List<CurveAndVerticalSegment> HorizontalsAndOpenings { get; set; } = new List<CurveAndVerticalSegment>();

        public List<CurveAndVerticalSegment> VerticalsAndOpenings { get; set; } = new List<CurveAndVerticalSegment>();

        public List<ProfileSegment> TopBottomProfile { get; set; } = new List<ProfileSegment>();

        public List<ProfileSegment> TopProfile { get; set; } = new List<ProfileSegment>();

        public List<ProfileSegment> BottomProfile { get; set; } = new List<ProfileSegment>();

        /// <summary>
        /// The side list holds EndFrameSegment items, unlike the other lists.
        /// </summary>
        public List<EndFrameSegment> SideProfile { get; set; } = new List<EndFrameSegment>();
    }
}
