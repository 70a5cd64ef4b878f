/*
 * Decides the line that bounds cripple placement for one segment of a stepped header or sill
 * profile. When the opening counts as a special case and the segment sits next to a vertical step
 * that has another segment beyond it, the beam's location line is extended at both ends by a
 * distance. That distance is fixed once in the constructor from the stud block and header or sill
 * widths. Every other segment goes to SpecialCaseLengthenCrippleZone with the same segment list.
 * Neighbours are found by position in the shared list, so its order must follow the profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class SpecialCaseCripplePlacementOnSteepedHeaderSill
    {
        /// <summary>
        /// Ordered profile segments; neighbour lookups rely on this order and on IndexOf finding
        /// the segment passed in.
        /// </summary>
        private readonly List<BottomProfileSegment> _allSegments;
        /// <summary>
        /// Supplied by the caller to decide which segments count as vertical steps.
        /// </summary>
        private readonly Predicate<BottomProfileSegment> _isVertical;
        private readonly double _lengthenDistance;
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        public SpecialCaseCripplePlacementOnSteepedHeaderSill(List<BottomProfileSegment> allSegments, Predicate<BottomProfileSegment> isVertical, TotalFrame frame, FrameOpening fOpening, Document doc, bool isHeader)
        {
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
            _allSegments = allSegments;
            _isVertical = isVertical;

            // Computed once here, so the header-or-sill choice made by isHeader holds for the
            // whole life of this instance.
            _lengthenDistance = GetLengthenDistance(frame, fOpening, doc, isHeader);
        }
        /// <summary>
        /// Example: a stud block side width of 0.4 and a header side width of 0.2 give 0.2 + 0.1 =
        /// 0.3, then 0.2999 after the final subtraction. Any exception stops the calculation and
        /// returns the sum gathered so far.
        /// </summary>
        private double GetLengthenDistance(TotalFrame frame, FrameOpening fOpening, Document doc, bool isHeader)
        {
            var distance = 0d;
            try
            {
                var studBlock = ElementBlockUtils.GetStudBlock(frame);
                // Only the first stud block item with join definitions counts; if none exists, the
                // null result adds nothing.
                var studBlockSideWidth = studBlock.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                if (studBlockSideWidth.HasValue)
                {
                    distance += studBlockSideWidth.Value / 2;
                }

                if (isHeader)
                {
                    // The header uses its last item with join definitions, not its first as the
                    // stud block does.
                    var headerSideWidth = fOpening.OpeningSettings.CustommHeaderType.Definition.Items.LastOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                    if (headerSideWidth.HasValue)
                    {
                        distance += headerSideWidth.Value / 2;
                    }
                }
                else
                {
                    var sillSideWidth = fOpening.OpeningSettings.CustomSillType.Definition.Items.LastOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(doc, frame.GetCurrentLayerWidth());
                    if (sillSideWidth.HasValue)
                    {
                        distance += sillSideWidth.Value / 2;
                    }
                }

                // A zero total is returned unchanged rather than reduced.
                if (!distance.IsZero())
                {
                    distance -= 0.0001;
                }
            }
            catch
            {
            }

            return distance;
        }
        /// <summary>
        /// On the step path the out flag stays false. It only takes a value from
        /// SpecialCaseLengthenCrippleZone when the call is delegated, and a new delegate object is
        /// built on each call.
        /// </summary>
        public Curve GetCrippleBoundCurveFromBeam(FamilyInstance beam, BottomProfileSegment currentSegment, out bool doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
        {
            doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes = false;
            if (!IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(currentSegment))
            {
                //We use the same old lengthen approach here which is used in the default openings and their corners!
                SpecialCaseLengthenCrippleZone sAP = new SpecialCaseLengthenCrippleZone(_fOpening, _frame, _doc, _allSegments);
                return sAP.GetCrippleBoundCurveFromBeam(beam, currentSegment, out doNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes);
            }

            // _lengthenDistance is passed as both the start amount and the end amount.
            return CurveUtils.LenthenCurve(LocationUtils.GetLocationCurveLineAsCopy(beam), _lengthenDistance, _lengthenDistance);
        }
        /// <summary>
        /// True only when the static special-case test passes and a step join is found; any
        /// exception gives false.
        /// </summary>
        private bool IsSegmentHighestHorizontalInSteepedThreeSegmentSituation(BottomProfileSegment currentSegment)
        {
            try
            {
                if (LengthenCrippleZoneSpecialCase.IsSpecialCase(_fOpening, _frame))
                {
                    var join = GetThreeSegmentJoinWithVertical(currentSegment);
                    return join != null;
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// Example: with segments [A, V, B] and V vertical, B at index 2 finds V before it and A
        /// two back, giving (V, A, B). A at index 0 finds V after it and B two ahead, also giving
        /// (V, A, B).
        /// </summary>
        private ThreeSegmentsJoin GetThreeSegmentJoinWithVertical(BottomProfileSegment currentSegment)
        {
            try
            {
                var index = GetIndex(currentSegment);
                var isPreVert = IsVertical(index - 1);
                var isPostVert = IsVertical(index + 1);
                // A vertical previous segment with nothing two places back falls through to
                // checking the following side.
                if (isPreVert)
                {
                    var preSegment = GetSegment(index - 2);
                    if (preSegment != null)
                    {
                        return new ThreeSegmentsJoin(GetSegment(index - 1), preSegment, GetSegment(index));
                    }
                }
                if (isPostVert)
                {
                    var postSegment = GetSegment(index + 2);
                    if (postSegment != null)
                    {
                        return new ThreeSegmentsJoin(GetSegment(index + 1), currentSegment, postSegment);
                    }
                }
            }
            catch
            {
            }

            return null;
        }
        private bool IsVertical(int index)
        {
            var segment = GetSegment(index);
            return (segment != null) && _isVertical(segment);
        }
        /// <summary>
        /// Out-of-range indices return null instead of throwing, so neighbour checks at either end
        /// of the profile simply fail.
        /// </summary>
        private BottomProfileSegment GetSegment(int index)
        {
            if ((index >= 0) && (index < _allSegments.Count))
            {
                return _allSegments[index];
            }

            return null;
        }
        /// <summary>
        /// IndexOf matches by the segment's Equals and gives -1 when it is absent.
        /// </summary>
        private int GetIndex(BottomProfileSegment currentSegment)
        {
            return _allSegments.IndexOf(currentSegment);
        }
        /// <summary>
        /// Holds a vertical step segment together with its neighbours in list order; the code here
        /// only tests whether one was built.
        /// </summary>
        private class ThreeSegmentsJoin
        {
            public BottomProfileSegment Vertical;
            public BottomProfileSegment PreVertical;
            public BottomProfileSegment PostVertical;
            public ThreeSegmentsJoin(BottomProfileSegment vertical, BottomProfileSegment preVertical, BottomProfileSegment postVertical)
            {
                Vertical = vertical;
                PreVertical = preVertical;
                PostVertical = postVertical;
            }
        }
    }
}
