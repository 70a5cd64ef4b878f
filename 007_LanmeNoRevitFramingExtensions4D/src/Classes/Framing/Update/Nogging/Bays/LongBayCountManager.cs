/*
 * Builds long noggings that span several neighbouring bays instead of one nogging per bay. While a
 * row is walked, every bay is accepted, wrapped in a NoggingSegment and collected into runs of
 * consecutive valid bays, and an invalid bay ends the current run. When the row is finished, the
 * base class bay rules are applied to each collected bay. The survivors are regrouped into
 * unbroken runs, and each run of two or more becomes one nogging stretched from its first bay to
 * its last.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays {
    public class LongBayCountManager : BayCountManager {
        public static bool UseLongNoggingBays = true;
        private NoggingSegment _currentSegment;
        /// <summary>
        /// Numbers each bay in the order GetCurrent is called; that number is later passed to the
        /// base bay check as the bay index.
        /// </summary>
        private int _counter = 0;
        /// <summary>
        /// Bays collected since the last invalid bay.
        /// </summary>
        private List<NoggingSegment> _currentRun = new List<NoggingSegment>();
        /// <summary>
        /// Finished runs waiting for the end of the row.
        /// </summary>
        private readonly List<List<NoggingSegment>> _runs = new List<List<NoggingSegment>>();

        public LongBayCountManager(
            TotalFrame frame,
            NoggingInfo noggingInfo,
            int intersectedSegmentsCount) : base(frame, noggingInfo, intersectedSegmentsCount) {
        }

        /// <summary>
        /// Accepts every bay during the walk so that each one gets a nogging built; the real bay
        /// rules run later, in GetFrameNoggingSegmentsFromRuns.
        /// </summary>
        public override bool CheckBayCount(int i) {
            return true;
        }

        /// <summary>
        /// True only for non-null info that asks for long bays and has bay settings active.
        /// </summary>
        public static bool UseBaysForLongNoggings(NoggingInfo info) {
            if ( info != null && info.IsLongBays() ) {
                if ( info.BaySettingsAreActive() ) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Starts a new segment for the bay that begins at this intersection. GetNext dereferences
        /// it, so GetCurrent must come first for each bay.
        /// </summary>
        public override CurveAndSegmentInfo GetCurrent(CurveAndSegmentInfo currentIntersection) {
            _currentSegment = new NoggingSegment(currentIntersection, null, _counter++);
            return currentIntersection;
        }

        public override CurveAndSegmentInfo GetNext(CurveAndSegmentInfo nextIntersection) {
            _currentSegment.EndIntersection = nextIntersection;
            return nextIntersection;
        }
        public override void CurrentAndNextFormsValidSegment() {
            SetStartOrEnd(_currentSegment?.NoggingSegmentInFrame);
            _currentRun.Add(_currentSegment);
        }
        public override void CurrentAndNextFormsInvalidSegment() {
            OnCurrentRunEnded();
        }
        private void OnCurrentRunEnded() {
            if ( _currentRun.Any() ) {
                _runs.Add(_currentRun);
                _currentRun = new List<NoggingSegment>();
            }
        }
        /// <summary>
        /// Does not add to neededNoggings. The nogging is stored on the current segment and reaches
        /// the list only once the row is processed.
        /// </summary>
        public override void AddNogging(List<HorizontalFrameSegment> neededNoggings, HorizontalFrameSegment newNogging) {
            _currentSegment.NoggingSegmentInFrame = newNogging;
            CurrentAndNextFormsValidSegment();
        }
        /// <summary>
        /// Closes the open run, then appends the merged or single noggings to the caller's list.
        /// </summary>
        public override List<HorizontalFrameSegment> OnOneRowOfIntersectionsProcessed(List<HorizontalFrameSegment> neededNoggings) {
            OnCurrentRunEnded();
            neededNoggings.AddRange(GetFrameNoggingSegmentsFromRuns());
            return neededNoggings;
        }
        private List<HorizontalFrameSegment> GetFrameNoggingSegmentsFromRuns() {
            // create new runs with the ones that pass the bay count check
            List<HorizontalFrameSegment> neededNoggings = new List<HorizontalFrameSegment>();
            foreach ( List<NoggingSegment> run in _runs ) {
                List<List<NoggingSegment>> newBayCountRuns = CheckRunNoggingsBayCount(run);
                foreach ( List<NoggingSegment> newBayCountRun in newBayCountRuns ) {
                    if ( newBayCountRun.Any() ) {
                        // A lone bay keeps its own nogging; it has already passed the same base
                        // check in CheckRunNoggingsBayCount.
                        if ( newBayCountRun.Count == 1 ) {
                            if ( base.CheckBayCount(newBayCountRun[0].Number) ) {
                                neededNoggings.Add(newBayCountRun[0].NoggingSegmentInFrame);
                            }
                        }
                        else {
                            // Merges the run into its first nogging. The line is extended to the
                            // last bay's end point, and the right-hand id, end angles, lengthen
                            // plane, flange, joined element and cut height are taken from the last
                            // bay, so the new end matches where that bay stopped. The noggings of
                            // the other bays in the run are not added.
                            NoggingSegment start = newBayCountRun.FirstOrDefault();
                            NoggingSegment end = newBayCountRun.LastOrDefault();
                            HorizontalFrameSegment newNogging = start.NoggingSegmentInFrame;
                            newNogging.RightUID = end.EndIntersection.Seg.UID;
                            newNogging.ProfileCurve.SetCurve(
                                LineUtils.NewLineBound(newNogging.ProfileCurve.GetStartPoint(),
                                end.NoggingSegmentInFrame.ProfileCurve.GetEndPoint()));

                            newNogging.EndAngleTop = end.NoggingSegmentInFrame.EndAngleTop;
                            newNogging.EndAngleBottom = end.NoggingSegmentInFrame.EndAngleBottom;
                            newNogging.Angles.EndAngle = end.NoggingSegmentInFrame.Angles.EndAngle;
                            newNogging.Angles.EndAngleOnZPlane = end.NoggingSegmentInFrame.Angles.EndAngleOnZPlane;
                            newNogging.EndRimAngleWithGround = end.NoggingSegmentInFrame.EndRimAngleWithGround;
                            newNogging.EndTAngle = end.NoggingSegmentInFrame.EndTAngle;
                            // The split flag is copied only when the last bay has it stored;
                            // otherwise the first bay's value stays.
                            bool isSplittingElementOnSlopedFrameSplitVertically;
                            if ( end.NoggingSegmentInFrame.GetSerializedSetting<bool>(
                                GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyEnd,
                                out isSplittingElementOnSlopedFrameSplitVertically) ) {
                                newNogging.SetSerializedSetting<bool>(
                                    GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyEnd,
                                    isSplittingElementOnSlopedFrameSplitVertically);
                            }
                            newNogging.RightLengthen = end.EndIntersection.CurvePlane;

                            newNogging.endFlange = end.NoggingSegmentInFrame.endFlange;
                            newNogging.JoinsToOnEnd = end.EndIntersection.ElementUsedToGenerateCurve as FamilyInstance;

                            newNogging.cutEndHeight = end.NoggingSegmentInFrame.cutEndHeight;
                            newNogging.EndAngleBottom = end.NoggingSegmentInFrame.EndAngleBottom;
                            newNogging.cutEndHeight = end.NoggingSegmentInFrame.cutEndHeight;
                            newNogging.EndAngleTop = end.NoggingSegmentInFrame.EndAngleTop;
                            neededNoggings.Add(newNogging);
                        }
                    }
                }
            }
            return neededNoggings;
        }

        /// <summary>
        /// Keeps the bays that pass the base rules and splits them wherever numbers skip. Example:
        /// a run of bays 0 to 5 with bay 3 rejected leaves 0,1,2,4,5. currentNumber starts at -1,
        /// and 0, 1 and 2 follow on. Then 4 is not 3, so [0,1,2] is closed and [4,5] begins, and
        /// that group is added after the loop. An exception returns the groups finished so far.
        /// </summary>
        private List<List<NoggingSegment>> CheckRunNoggingsBayCount(List<NoggingSegment> run) {
            List<List<NoggingSegment>> newRuns = new List<List<NoggingSegment>>();
            try {
                List<NoggingSegment> good = new List<NoggingSegment>();
                foreach ( NoggingSegment seg in run ) {
                    if ( base.CheckBayCount(seg.Number) ) {
                        good.Add(seg);
                    }
                }

                // now we have the good segments only
                // group them in the same way as they were inside the original runs
                if ( good.Any() ) {
                    int currentNumber = good[0].Number - 1;
                    List<NoggingSegment> newRun = new List<NoggingSegment>();
                    for ( int i = 0 ; i < good.Count ; i++ ) {
                        if ( good[i].Number == currentNumber + 1 ) {
                            newRun.Add(good[i]);
                        }
                        else {
                            newRuns.Add(newRun);
                            newRun = new List<NoggingSegment>() { good[i] };
                        }
                        currentNumber = good[i].Number;
                    }
                    newRuns.Add(newRun);
                }
            }
            catch { }
            return newRuns;
        }
    }
}
