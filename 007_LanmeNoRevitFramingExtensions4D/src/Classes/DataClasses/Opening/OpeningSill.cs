/*
 * The sill under an opening: its bottom segment (whose profile curve keeps the sill's beams,
 * stacked down from the opening's bottom), its type, and whether it is framed like a skylight's and rotated
 * by the frame's slope.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningSill
    {
        public OpeningSill()
        {
        }

        public OpeningSill(Line line)
        {
            BottomSegment = new BottomFrameOpeningSegment(line);
        }

        public BottomFrameOpeningSegment BottomSegment { get; set; }

        public OpeningSillType SillType { get; set; }

        public bool IsSkylightLike { get; set; }

        public bool RotateBySlope { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = false)
        {
            return BottomSegment?.ProfileCurve?.GetAllBeams(doc, getHeaderBraceBeams) ?? new List<FamilyInstance>();
        }

        public bool HasSillBeams(Document doc = null)
        {
            if (doc == null)
            {
                return BottomSegment?.ProfileCurve != null && BottomSegment.ProfileCurve.HasFramingBeams();
            }

            return GetAllBeams(doc).Count > 0;
        }

        /// <summary>The sill's last beam, the farthest below the opening.</summary>
        public FamilyInstance GetMostBottomSillBeam(Document doc, bool getHeaderBraceBeams = false)
        {
            List<FamilyInstance> beams = GetAllBeams(doc, getHeaderBraceBeams);
            return beams.Count > 0 ? beams[beams.Count - 1] : null;
        }

        /// <summary>The sill's first beam, on the sill line right under the opening.</summary>
        public FamilyInstance GetMostTopSillBeam(Document doc)
        {
            List<FamilyInstance> beams = GetAllBeams(doc);
            return beams.Count > 0 ? beams[0] : null;
        }

        /// <summary>
        /// A distance measured horizontally, taken along the sill's bottom segment when the sill is
        /// skylight-like and follows the slope.
        /// </summary>
        public double GetRecalculatedIfNeeded(double distanceInXAxis, bool recalculate = true)
        {
            return OpeningSlopeDistance.AlongSegment(BottomSegment, distanceInXAxis, recalculate && IsSkylightLike && RotateBySlope);
        }
    }
}
