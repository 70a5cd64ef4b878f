/*
 * Groups the nogging segments found between consecutive intersections of one row into runs, then
 * merges adjoining segments in each run into longer frame segments. For each pair of
 * intersections, a caller must call GetCurrent and then GetNext before any Forms or AddNogging
 * callback, because they all work on the pending _currentSegment. Valid callbacks append that
 * segment to _currentRun, and an invalid one closes the run into _runs.
 * OnOneRowOfIntersectionsProcessed closes the last run, merges every stored run and appends the
 * resulting frame segments to the caller's list.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays
{
    public class SplitAtDoubleBayCountManager : BayCountManager
    {
        /// <summary>
        /// Closed runs of consecutive accepted segments; every stored list has at least one item
        /// because OnCurrentRunEnded skips empty runs.
        /// </summary>
        private readonly List<List<NoggingSegment>> _runs = new List<List<NoggingSegment>>();
        /// <summary>
        /// Pending segment, started by GetCurrent with no end and completed by GetNext.
        /// </summary>
        private NoggingSegment _currentSegment;
        /// <summary>
        /// Post-incremented on each GetCurrent, so segments receive 0, 1, 2 and so on as their
        /// third constructor argument.
        /// </summary>
        private int _counter;

        private List<NoggingSegment> _currentRun = new List<NoggingSegment>();
        
        public SplitAtDoubleBayCountManager(TotalFrame frame, NoggingInfo noggingInfo, int intersectedSegmentsCount) : base(frame, noggingInfo, intersectedSegmentsCount)
        {
        }

        /// <summary>
        /// Always true, so the bay count never limits where noggings are placed in this manager.
        /// </summary>
        public override bool CheckBayCount(int i)
        {
            return true;
        }

        public override CurveAndSegmentInfo GetCurrent(CurveAndSegmentInfo currentIntersection)
        {
            _currentSegment = new NoggingSegment(currentIntersection, null, _counter++);
            return currentIntersection;
        }

        public override CurveAndSegmentInfo GetNext(CurveAndSegmentInfo nextIntersection)
        {
            _currentSegment.EndIntersection = nextIntersection;
            return nextIntersection;
        }

        public override void CurrentAndNextFormsValidSegment()
        {
            // Passes null to SetStartOrEnd when no segment is pending; the pending segment is
            // still appended to the run.
            SetStartOrEnd(_currentSegment?.NoggingSegmentInFrame);
            _currentRun.Add(_currentSegment);
        }

        public override void CurrentAndNextFormsInvalidSegment()
        {
            // The rejected segment is not added, so a gap between two accepted segments splits
            // them into separate runs.
            OnCurrentRunEnded();
        }

        /// <summary>
        /// Segments that fail only the minimum length stay in the run, so they can still be merged
        /// with their neighbours.
        /// </summary>
        public override void CurrentAndNextFormsInvalidSegmentMinLength()
        {
            CurrentAndNextFormsValidSegment();
        }

        public override void CurrentAndNextFormsInvalidSegmentMinLength(HorizontalFrameSegment newNogging)
        {
            _currentSegment.NoggingSegmentInFrame = newNogging;
            CurrentAndNextFormsValidSegment();
        }

        private void OnCurrentRunEnded()
        {
            // Two invalid segments in a row therefore add no empty run.
            if (_currentRun.Any())
            {
                _runs.Add(_currentRun);
                // A new list is needed rather than Clear, because the old list object is now
                // referenced from _runs.
                _currentRun = new List<NoggingSegment>();
            }
        }

        public override void AddNogging(List<HorizontalFrameSegment> neededNoggings, HorizontalFrameSegment newNogging)
        {
            // The nogging goes into the run rather than into neededNoggings; it reaches that list
            // only through OnOneRowOfIntersectionsProcessed.
            _currentSegment.NoggingSegmentInFrame = newNogging;
            CurrentAndNextFormsValidSegment();
        }

        public override List<HorizontalFrameSegment> OnOneRowOfIntersectionsProcessed(List<HorizontalFrameSegment> neededNoggings)
        {
            // Closes the trailing run so that the last segments of the row are merged and returned
            // too.
            OnCurrentRunEnded();
            neededNoggings.AddRange(GetFrameNoggingSegmentsFromRuns());
            return neededNoggings;
        }

        private List<HorizontalFrameSegment> GetFrameNoggingSegmentsFromRuns()
        {
            var result = new List<HorizontalFrameSegment>();
            // run0 accumulates the merged segment. If its bounding elements touch by sides, it is
            // dropped and the next item takes its place. If it ends where the item starts, it is
            // emitted when the item touches by sides, otherwise the item is joined into it. Any
            // other item emits run0 and starts over. Example: A, B, C, where A ends at B's start
            // and B ends at C's start, with none touching: A absorbs B and then C, giving one
            // segment from A's start to C's end.
            foreach (var run in _runs)
            {
                // An exception drops the output of this run only; the remaining runs are still
                // processed.
                try
                {
                    var outputRun = new List<NoggingSegment>();
                    var run0 = run[0];
                    for (var i = 1; i < run.Count; i++)
                    {
                        var item = run[i];
                        if (IsTouchingBySides(run0))
                        {
                            run0 = item;
                        }
                        else if (HasCommonEnd(run0, item))
                        {
                            if (IsTouchingBySides(item))
                            {
                                outputRun.Add(run0);
                                // Skips past the item, so the element after it becomes the new
                                // run0 and the loop's own increment compares run0 with the element
                                // after that.
                                i = i + 1;
                                if (i < run.Count)
                                {
                                    run0 = run[i];
                                }
                            }
                            else
                            {
                                run0 = Join(run0, item);

                            }
                        }
                        else
                        {
                            outputRun.Add(run0);
                            run0 = item;
                        }
                    }
                    if (!ReferenceEquals(outputRun.LastOrDefault(), run0))
                    {
                        outputRun.Add(run0);
                    }
                    // Segments that have no frame segment are left out of the result.
                    result.AddRange(outputRun.Where(x => x.NoggingSegmentInFrame != null).Select(x => x.NoggingSegmentInFrame));
                }
                catch
                {
                    // ignored
                }
            }

            return result;
        }

        /// <summary>
        /// Extends start's frame segment in place so that it ends where end's segment ends, copying
        /// every end-side attribute from end; the same object is returned. If an exception occurs,
        /// the segment keeps whatever was assigned before it.
        /// </summary>
        private static HorizontalFrameSegment JoinFrameSegment(NoggingSegment start, NoggingSegment end)
        {
            var startSeg = start.NoggingSegmentInFrame;
            try
            {
                startSeg.RightUID = end.EndIntersection.Seg.UID;
                // New bound line from the start point of the first segment to the end point of the
                // last, e.g. (0,0,0) and (2,0,0) joined with (2,0,0)–(5,0,0) gives
                // (0,0,0)–(5,0,0).
                startSeg.ProfileCurve.SetCurve(LineUtils.NewLineBound(startSeg.ProfileCurve.GetStartPoint(), end.NoggingSegmentInFrame.ProfileCurve.GetEndPoint()));

                startSeg.EndAngleTop = end.NoggingSegmentInFrame.EndAngleTop;
                startSeg.EndAngleBottom = end.NoggingSegmentInFrame.EndAngleBottom;
                startSeg.Angles.EndAngle = end.NoggingSegmentInFrame.Angles.EndAngle;
                startSeg.Angles.EndAngleOnZPlane = end.NoggingSegmentInFrame.Angles.EndAngleOnZPlane;
                startSeg.EndRimAngleWithGround = end.NoggingSegmentInFrame.EndRimAngleWithGround;
                startSeg.EndTAngle = end.NoggingSegmentInFrame.EndTAngle;
                // The vertical-split flag is copied only when end's segment stores it; otherwise
                // start's own value, if any, remains.
                if (end.NoggingSegmentInFrame.GetSerializedSetting<bool>(GLOBAL_PARAMETERS
                        .IsSplittingElementOnSlopedFrameSplitVerticallyEnd, out var endIsSplittingElementOnSlopedFrameSplitVertically))
                {
                    startSeg.SetSerializedSetting<bool>(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyEnd, endIsSplittingElementOnSlopedFrameSplitVertically);
                }
                startSeg.RightLengthen = end.EndIntersection.CurvePlane;

                startSeg.endFlange = end.NoggingSegmentInFrame.endFlange;
                startSeg.JoinsToOnEnd = end.EndIntersection.ElementUsedToGenerateCurve as Autodesk.Revit.DB.FamilyInstance;
                startSeg.cutEndHeight = end.NoggingSegmentInFrame.cutEndHeight;

                startSeg.EndAngleBottom = end.NoggingSegmentInFrame.EndAngleBottom;
                startSeg.cutEndHeight = end.NoggingSegmentInFrame.cutEndHeight;
                startSeg.EndAngleTop = end.NoggingSegmentInFrame.EndAngleTop;
            }
            catch
            {
                // ignored
            }
            return startSeg;
        }

        private bool IsTouchingBySides(NoggingSegment segment)
        {
            // Both intersection elements are cast to FamilyInstance, giving null when they are
            // another element type, and checked against the frame's FrameV.
            return new ElementAreTouchingSides(_frame.CommonWallFrameInfo.FrameV).IsElementsTouchingBySides(segment.StartIntersection.ElementUsedToGenerateCurve as Autodesk.Revit.DB.FamilyInstance, segment.EndIntersection.ElementUsedToGenerateCurve as Autodesk.Revit.DB.FamilyInstance);
        }

        private NoggingSegment Join(NoggingSegment previous, NoggingSegment next)
        {
            if (previous.NoggingSegmentInFrame == null)
            {
                return next;
            }

            // Mutates previous and returns it, so next is absorbed and no longer appears in the
            // output.
            previous.EndIntersection = next.EndIntersection;
            previous.NoggingSegmentInFrame = JoinFrameSegment(previous, next);

            return previous;
        }

        private bool HasCommonEnd(NoggingSegment previous, NoggingSegment next)
        {
            // Equality within PointUtils' tolerance, so the end of one segment matching the start
            // of the next marks them as adjoining.
            return PointUtils.IsTwoPointsEqual(previous.EndIntersection.Point, next.StartIntersection.Point);
        }

       
    }
}
