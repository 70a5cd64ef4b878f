/*
 * The sills of a joined opening: one for each shared bottom segment.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedSills
    {
        public List<SharedSegmentAndSill> SharedSegments { get; set; } = new List<SharedSegmentAndSill>();

        /// <summary>Adds a sill on the segment, framed by the given opening settings.</summary>
        public void AddSharedSegment(SharedOpeningSegmentWithInBetweens segment, DefaultOpeningFrameInfoBase settings, Document doc, FrameVectors fv, double currentLayerWidth)
        {
            SharedSegmentAndSill sill = new SharedSegmentAndSill
            {
                SharedSegment = segment,
                Sill = new OpeningSill(segment.SharedSegment.Segment.ProfileCurve.GetLine()),
                Doc = doc,
                Fv = fv,
                CurrentLayerWidth = currentLayerWidth
            };
            sill.SetSillSettings(settings);
            SharedSegments.Add(sill);
        }

        /// <summary>The sills resting on the join between two openings, left to right.</summary>
        public List<SharedSegmentAndSill> FindSegmentByInBetween(InBetweenVerticalOpeningJoin inBetween)
        {
            return SharedSegments.FindAll(x => x.SharedSegment?.InBetweens != null && x.SharedSegment.InBetweens.Contains(inBetween));
        }
    }
}
