/*
 * The header over an opening: its top segment (whose profile curve keeps the header's beams,
 * stacked up from the opening's top), its type, and whether it is framed like a skylight's (shaft-like,
 * following the slope of the frame) and rotated by that slope. A top support header has the same
 * form.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningHeader
    {
        public OpeningHeader()
        {
        }

        public OpeningHeader(Line line)
        {
            TopSegment = new TopFrameOpeningSegment(line);
        }

        public TopFrameOpeningSegment TopSegment { get; set; }

        public OpeningHeaderType HeaderType { get; set; }

        public bool IsSkylightLike { get; set; }

        public bool RotateBySlope { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = false)
        {
            return TopSegment?.ProfileCurve?.GetAllBeams(doc, getHeaderBraceBeams) ?? new List<FamilyInstance>();
        }

        public bool HasAnyBeams(Document doc)
        {
            return GetAllBeams(doc).Count > 0;
        }

        public bool HeaderExists(Document doc)
        {
            return HasAnyBeams(doc);
        }

        /// <summary>The header's first beam, on the header line next to the opening.</summary>
        public FamilyInstance GetFirstHeaderBeam(Document doc)
        {
            List<FamilyInstance> beams = GetAllBeams(doc);
            return beams.Count > 0 ? beams[0] : null;
        }

        /// <summary>The header's last beam, the farthest from the opening.</summary>
        public FamilyInstance GetLastHeaderBeam(Document doc, bool getHeaderBraceBeams = false)
        {
            List<FamilyInstance> beams = GetAllBeams(doc, getHeaderBraceBeams);
            return beams.Count > 0 ? beams[beams.Count - 1] : null;
        }

        /// <summary>
        /// A distance measured horizontally, taken along the header's top segment when the header
        /// is skylight-like and follows the slope.
        /// </summary>
        public double GetRecalculatedIfNeeded(double distanceInXAxis, bool recalculate = true)
        {
            return OpeningSlopeDistance.AlongSegment(TopSegment, distanceInXAxis, recalculate && IsSkylightLike && RotateBySlope);
        }
    }
}
