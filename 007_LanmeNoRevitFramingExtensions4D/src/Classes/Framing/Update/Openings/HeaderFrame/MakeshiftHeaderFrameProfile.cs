/*
 * Holds the beams of a makeshift header frame profile as top and bottom lists plus left and right
 * entries. It offers two read-only lookups over the top and bottom lists, and the stud updater
 * receives the second one as a delegate.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class MakeshiftHeaderFrameProfile
    {
        public List<LineBeamAndSegmentUID> Top { get; set; }
        public List<LineBeamAndSegmentUID> Bottom { get; set; }
        public LineBeamAndSegmentUID Left { get; set; }
        public LineBeamAndSegmentUID Right { get; set; }

        /// <summary>
        /// Yields Top segment lines first, then Bottom; a null list is skipped, so both null gives
        /// an empty sequence.
        /// </summary>
        public IEnumerable<Curve> GetTopBottomCurves()
        {
            if (Top != null)
                foreach (var curve in Top)
                {
                    yield return curve.SegmentLine;
                }

            if (Bottom != null)
                foreach (var curve in Bottom)
                {
                    yield return curve.SegmentLine;
                }
        }

        public PointAndElement FindJoinsToOnEnd(string joinsToSegmentUid)
        {
            if (!string.IsNullOrWhiteSpace(joinsToSegmentUid))
            {
                LineBeamAndSegmentUID beamFoundInMakeshiftHeader = null;
                if (Top != null)
                    beamFoundInMakeshiftHeader = Top.FirstOrDefault(x => x.SegmentUID == joinsToSegmentUid);
                if (beamFoundInMakeshiftHeader == null && Bottom != null)
                    beamFoundInMakeshiftHeader = Bottom.FirstOrDefault(x => x.SegmentUID == joinsToSegmentUid);

                // Top is searched before Bottom, so a UID in both resolves to the Top beam; the
                // point is always null, and a blank UID, no match or a beamless match give null.
                if (beamFoundInMakeshiftHeader != null && beamFoundInMakeshiftHeader.SegmentBeam != null)
                    return new PointAndElement(null, beamFoundInMakeshiftHeader.SegmentBeam);
            }
            return null;
        }
    }
}
