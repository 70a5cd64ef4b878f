/*
 * Decides whether the bay at a given index between consecutive intersections gets a nogging, and
 * marks each accepted nogging as sitting on the start or end side. CheckBayCount first applies the
 * every-N-bays repeat rule counted from StartBaysFromIndex. When bay settings are active, it then
 * resolves any L-connection position against the frame's actual end joins through BayCountUtils
 * and keeps or drops the first and last NumberOfBays bays. The other virtual methods are
 * pass-through hooks that a caller invokes while walking one row of intersections, and
 * LongBayCountManager overrides them to collect bays and merge neighbours.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays {
    public class BayCountManager {
        protected readonly TotalFrame _frame;
        protected readonly NoggingInfo _noggingInfo;
        /// <summary>
        /// Number of intersections in the row: N intersections bound N-1 bays, indexed 0 to N-2,
        /// which is why the end window below is measured from this count minus one.
        /// </summary>
        protected readonly int _intersectedSegmentsCount;
        public BayCountManager(
             TotalFrame frame,
            NoggingInfo noggingInfo,
            int intersectedSegmentsCount) {
            _frame = frame;
            _noggingInfo = noggingInfo;
            _intersectedSegmentsCount = intersectedSegmentsCount;
        }
        /// <summary>
        /// Takes a zero-based bay index. Example with EveryNumberOfBays 3 and StartBaysFromIndex 2:
        /// i=1 gives current 2, which equals the start, so it passes; i=4 gives 5, and (5-2)%3 is
        /// 0, so it passes; i=0 and i=2 fail. With EveryNumberOfBays of 1 or less, every bay passes
        /// this rule.
        /// </summary>
        public virtual bool CheckBayCount(int i) {
            bool bayCountCorrect = true;

            if ( _noggingInfo.EveryNumberOfBays > 1 ) {
                int every = _noggingInfo.StartBaysFromIndex;
                int current = i + 1;
                bayCountCorrect = (current == every) || (current > every && (current - every) % _noggingInfo.EveryNumberOfBays == 0);
            }

            if ( _noggingInfo.BaySettingsAreActive() ) {
                BaysPossitionType bayPosition = _noggingInfo.BayPossition;
                if ( bayPosition.IsLConnection() ) {
                    bayPosition = BayCountUtils.GetLBayPosition(_frame, bayPosition);
                    // If resolution still leaves an L position, neither wall end has the requested
                    // join. The answer is then ExceptFirstAndLast alone, and the repeat rule above
                    // is ignored.
                    if ( bayPosition.IsLConnection() ) {

                        if ( _noggingInfo.ExceptFirstAndLast ) {
                            return true;
                        }

                        return false;
                    }
                }
                return bayCountCorrect && IsValidByBayPosition(i, bayPosition);
            }
            return bayCountCorrect;
        }

        private BaysPossitionType GetSimpleBayPosition() {
            BaysPossitionType result = _noggingInfo.BayPossition;
            if ( result.IsLConnection() ) {
                result = BayCountUtils.GetLBayPosition(_frame, result);
            }
            return result;
        }
        /// <summary>
        /// Applies the corner windows. Example: 10 intersections (bays 0 to 8), NumberOfBays 2 and
        /// StartBaysFromIndex 1 give start 0 and maxIndex 7, so the start window is bays 0-1 and
        /// the end window is bays 7-8. ForFirstAndLast keeps only bays inside the relevant window,
        /// and ExceptFirstAndLast drops them. BothSides applies both windows, and positions with
        /// no branch here leave every bay valid.
        /// </summary>
        private bool IsValidByBayPosition(int i, BaysPossitionType bayPosition) {
            int startAddingBaysFromIndex = GetStartAddingBaysFromIndex();
            int maxIndex = _intersectedSegmentsCount - 1 - _noggingInfo.NumberOfBays;
            bool validBay = true;

            if ( bayPosition == BaysPossitionType.BothSides ) {
                if ( _noggingInfo.ForFirstAndLast &&
                     !IsValidBay(startAddingBaysFromIndex,
                                 (_noggingInfo.NumberOfBays + startAddingBaysFromIndex), i) &&
                     !IsValidBay((maxIndex - startAddingBaysFromIndex),
                                  maxIndex - startAddingBaysFromIndex + _noggingInfo.NumberOfBays, i) ) {
                    validBay = false;
                }
                if ( _noggingInfo.ExceptFirstAndLast ) {
                    if ( IsValidBay(startAddingBaysFromIndex,
                                     (_noggingInfo.NumberOfBays + startAddingBaysFromIndex), i) ||
                         IsValidBay((maxIndex - startAddingBaysFromIndex),
                                     (maxIndex - startAddingBaysFromIndex) + _noggingInfo.NumberOfBays, i) ) {
                        validBay = false;
                    }
                }
            }

            if ( bayPosition == BaysPossitionType.StartSide ) {
                if ( _noggingInfo.ForFirstAndLast &&
                     !IsValidBay(startAddingBaysFromIndex,
                            _noggingInfo.NumberOfBays + startAddingBaysFromIndex, i) ) {
                    validBay = false;
                }
                if ( _noggingInfo.ExceptFirstAndLast ) {
                    if ( IsValidBay(startAddingBaysFromIndex,
                                    _noggingInfo.NumberOfBays + startAddingBaysFromIndex, i) )
                        validBay = false;
                }
            }
            if ( bayPosition == BaysPossitionType.EndSide ) {
                if ( _noggingInfo.ForFirstAndLast &&
                     !IsValidBay(maxIndex - startAddingBaysFromIndex,
                           maxIndex - startAddingBaysFromIndex + _noggingInfo.NumberOfBays, i) ) {
                    validBay = false;
                }
                if ( _noggingInfo.ExceptFirstAndLast ) {
                    if ( IsValidBay(maxIndex - startAddingBaysFromIndex,
                            maxIndex - startAddingBaysFromIndex + _noggingInfo.NumberOfBays, i) )
                        validBay = false;
                }
            }
            return validBay;
        }
        /// <summary>
        /// Turns the one-based StartBaysFromIndex into a zero-based offset clamped at 0, so a value
        /// of 2 moves both windows one bay in from each wall end.
        /// </summary>
        private int GetStartAddingBaysFromIndex() {
            int startAddingBaysFromIndex = _noggingInfo.StartBaysFromIndex - 1;
            if ( startAddingBaysFromIndex < 0 ) {
                startAddingBaysFromIndex = 0;
            }
            return startAddingBaysFromIndex;
        }

        /// <summary>
        /// Half-open range: validFrom is included and validTo is not.
        /// </summary>
        private bool IsValidBay(int validFrom, int validTo, int checkAgainst) {
            return (validFrom <= checkAgainst && checkAgainst < validTo);
        }

        /// <summary>
        /// Hooks called while a row is walked. The base class passes intersections through
        /// unchanged and ignores segment events, so noggings are added one bay at a time.
        /// </summary>
        public virtual CurveAndSegmentInfo GetCurrent(CurveAndSegmentInfo currentIntersection) { return currentIntersection; }
        public virtual CurveAndSegmentInfo GetNext(CurveAndSegmentInfo nextIntersection) { return nextIntersection; }
        public virtual void CurrentAndNextFormsValidSegment() { }
        public virtual void CurrentAndNextFormsInvalidSegment() { }
        public virtual void CurrentAndNextFormsInvalidSegmentMinLength() { }
        public virtual void CurrentAndNextFormsInvalidSegmentMinLength(HorizontalFrameSegment newNogging) { }
        /// <summary>
        /// Adds the nogging immediately and stamps its start and end flags.
        /// </summary>
        public virtual void AddNogging(List<HorizontalFrameSegment> neededNoggings, HorizontalFrameSegment newNogging) {
            neededNoggings.Add(newNogging);
            SetStartOrEnd(newNogging);
        }
        /// <summary>
        /// START is true only for a resolved StartSide and END only for EndSide. BothSides, an
        /// unresolved L position or inactive bay settings leave both flags false, and a null
        /// nogging is skipped.
        /// </summary>
        protected void SetStartOrEnd(HorizontalFrameSegment newNogging) {
            if ( newNogging != null ) {
                if ( _noggingInfo.BaySettingsAreActive() ) {
                    var bayPosition = GetSimpleBayPosition();
                    newNogging.SetSetting<bool>(GLOBAL_PARAMETERS.START, bayPosition == BaysPossitionType.StartSide);
                    newNogging.SetSetting<bool>(GLOBAL_PARAMETERS.END, bayPosition == BaysPossitionType.EndSide);
                }
                else {
                    newNogging.SetSetting<bool>(GLOBAL_PARAMETERS.START, false);
                    newNogging.SetSetting<bool>(GLOBAL_PARAMETERS.END, false);
                }
            }
        }
        /// <summary>
        /// Called once a row is finished; the base class buffers nothing, so it returns the list
        /// unchanged.
        /// </summary>
        public virtual List<HorizontalFrameSegment> OnOneRowOfIntersectionsProcessed(List<HorizontalFrameSegment> neededNoggings) { return neededNoggings; }
    }
}
