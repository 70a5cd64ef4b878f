/*
 * Computes the cripple bound line for a beam, lengthening it only at the opening's corners. When
 * LengthenCrippleZoneSpecialCase reports the opening as a special case, the start is extended only
 * for the first segment in the list and the end only for the last, each by the amount that class
 * returns. Otherwise, or if anything throws, an unchanged copy of the beam's location line comes
 * back.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class SpecialCaseLengthenCrippleZone
    {
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private List<BottomProfileSegment> _allSegments;
        public SpecialCaseLengthenCrippleZone(FrameOpening fOpening, TotalFrame frame, Document doc, List<BottomProfileSegment> allSegments)
        {
            _fOpening = fOpening;
            _frame = frame;
            _doc = doc;
            _allSegments = allSegments;
        }
        /// <summary>
        /// lengthenedSpecialCase becomes true when at least one end receives a lengthen amount. A
        /// single segment that is both first and last can get both amounts.
        /// </summary>
        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment, out bool lengthenedSpecialCase)
        {
            lengthenedSpecialCase = false;
            try
            {
                var specialCaseClass = new LengthenCrippleZoneSpecialCase(_frame, _doc);
                if (specialCaseClass.IsSpecialCase(_fOpening))
                {
                    var startLengthen = 0d;
                    var endLengthen = 0d;
                    if (specialCaseClass.IsSpecialCaseStart(_fOpening) && IsFirstSegment(currentSegment))
                    {
                        startLengthen = specialCaseClass.GetStartLengthen(_fOpening, true);
                        lengthenedSpecialCase = true;
                    }

                    if (specialCaseClass.IsSpecialCaseEnd(_fOpening) && IsLastSegment(currentSegment))
                    {
                        endLengthen = specialCaseClass.GetEndLengthen(_fOpening, true);
                        lengthenedSpecialCase = true;
                    }

                    // A special case where neither end matches still goes through LenthenCurve,
                    // with zero for both amounts.
                    return CurveUtils.LenthenCurve(LocationUtils.GetLocationCurveLineAsCopy(beam), startLengthen,
                        endLengthen);
                }
            }
            catch
            {
            }

            return LocationUtils.GetLocationCurveLineAsCopy(beam);
        }
        /// <summary>
        /// Compares the segment by Equals with the list's last entry; a null segment gives false.
        /// </summary>
        private bool IsLastSegment(BottomProfileSegment currentSegment)
        {
            if (currentSegment == null)
            {
                return false;
            }
            return currentSegment.Equals(_allSegments?.LastOrDefault());
        }
        /// <summary>
        /// Same test as IsLastSegment, applied to the first entry of the list.
        /// </summary>
        private bool IsFirstSegment(BottomProfileSegment currentSegment)
        {
            if (currentSegment == null)
            {
                return false;
            }

            return currentSegment.Equals(_allSegments?.FirstOrDefault());
        }
    }
}
