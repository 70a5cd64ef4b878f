/*
 * The headers of a joined opening: one for each shared top segment.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedHeaders
    {
        public List<SharedSegmentAndHeader> SharedSegments { get; set; } = new List<SharedSegmentAndHeader>();

        /// <summary>Adds a header on the segment, framed by the given opening settings.</summary>
        public void AddSharedSegment(SharedOpeningSegmentWithInBetweens segment, DefaultOpeningFrameInfoBase settings, Document doc, FrameVectors fv, double currentLayerWidth)
        {
            SharedSegmentAndHeader header = new SharedSegmentAndHeader
            {
                SharedSegment = segment,
                Header = new OpeningHeader(segment.SharedSegment.Segment.ProfileCurve.GetLine()),
                Doc = doc,
                Fv = fv,
                CurrentLayerWidth = currentLayerWidth
            };
            header.SetHeaderSettings(settings);
            SharedSegments.Add(header);
        }

        /// <summary>The headers resting on the join between two openings, left to right.</summary>
        public List<SharedSegmentAndHeader> FindSegmentByInBetween(InBetweenVerticalOpeningJoin inBetween)
        {
            return SharedSegments.FindAll(x => x.SharedSegment?.InBetweens != null && x.SharedSegment.InBetweens.Contains(inBetween));
        }
    }
}
