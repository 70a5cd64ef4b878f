/*
 * The top support headers of a joined opening: one for each shared top segment.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedHeadersSimple
    {
        public List<SharedSegmentAndHeaderSimple> SharedSegments { get; set; } = new List<SharedSegmentAndHeaderSimple>();

        /// <summary>Adds a top support header on the segment, framed by the given opening settings.</summary>
        public void AddSharedSegment(SharedOpeningSegmentWithInBetweens segment, DefaultOpeningFrameInfoBase settings, Document doc, FrameVectors fv, double currentLayerWidth)
        {
            SharedSegmentAndHeaderSimple header = new SharedSegmentAndHeaderSimple
            {
                SharedSegment = segment,
                Header = new OpeningHeader(segment.SharedSegment.Segment.ProfileCurve.GetLine()),
                Doc = doc,
                Fv = fv,
                CurrentLayerWidth = currentLayerWidth
            };

            if (settings != null)
            {
                header.SetHeaderSettings(new OpeningHeaderSettings
                {
                    HeaderType = settings.TopSupportHeaderType,
                    CustomConnection = settings.CustommTopSupportHeaderType
                });
            }

            SharedSegments.Add(header);
        }
    }
}
