/*
 * Brings an existing top profile model's segments up to date from a newly computed model, and fits
 * the end segments of a profile to the planes that bound the frame or wall core. Recreate reports
 * whether the segment count differs on either side. UpdateTopProfileFromNeeded copies data into
 * the current segments by index, only for a side whose counts match and only when its recreate
 * flag is false. UpdateTopBottomInnerOffset works on the needed model alone: at each end it picks
 * the nearest segment and shortens or lengthens it to an end plane. For walls it also copies join
 * data from the wall connection info. All changes are made in place on the segment objects.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public static class TopProfileModelUtils
    {
        /// <summary>
        /// Changes only segments that already exist in current; it never adds or removes any. When
        /// recreateAllBottom is true, nothing is touched.
        /// </summary>
        public static void UpdateTopProfileFromNeeded(TopProfileModel current, TopProfileModel neededBottomProfileModel, bool canChangeProfileNodes, bool recreateAllBottom)
        {
            // Each side is judged on its own. With 3 needed and 2 current left segments, the left
            // side is skipped while a right side with equal counts is still updated.
            if (neededBottomProfileModel.LeftSegmentGroup.Segments.Count == current.LeftSegmentGroup.Segments.Count && !recreateAllBottom)
            {
                for (int i = 0; i < current.LeftSegmentGroup.Segments.Count; i++)
                {
                    // Segments are paired by position, so both lists must hold their segments in
                    // the same order. canChangeProfileNodes is passed to UpdateInfo unchanged.
                    current.LeftSegmentGroup.Segments[i].UpdateInfo(neededBottomProfileModel.LeftSegmentGroup.Segments[i], canChangeProfileNodes);
                }
            }
            if (neededBottomProfileModel.RightSegmentGroup.Segments.Count == current.RightSegmentGroup.Segments.Count && !recreateAllBottom)
            {
                for (int i = 0; i < current.RightSegmentGroup.Segments.Count; i++)
                {
                    current.RightSegmentGroup.Segments[i].UpdateInfo(neededBottomProfileModel.RightSegmentGroup.Segments[i], canChangeProfileNodes);
                }
            }
        }
        /// <summary>
        /// Works through four independently guarded blocks, two for non-wall frames and two for
        /// walls. Every exception is caught, so the method never throws. A failure in one end block
        /// still lets the other end be processed.
        /// </summary>
        public static void UpdateTopBottomInnerOffset(TopProfileModel neededModel, Classes.Framing.WallFramingManager frameManager, XYZ startToEndDirection)
        {
            try
            {
                // True only when the model holds exactly one segment in total, on either side.
                // That single segment reaches both ends, so it must be fitted at both ends. Left 1
                // and right 0 gives true; left 1 and right 1 gives false.
                bool LeftOrRight = false;
                // If reading the counts fails, LeftOrRight stays false and only the nearest end of
                // each segment is fitted.
                try
                {
                    if (neededModel.LeftSegmentGroup.Segments.Count == 1 && neededModel.RightSegmentGroup.Segments.Count == 0)
                    {
                        LeftOrRight = true;
                    }
                    if (neededModel.LeftSegmentGroup.Segments.Count == 0 && neededModel.RightSegmentGroup.Segments.Count == 1)
                    {
                        LeftOrRight = true;
                    }
                }
                catch { }
                // Non-wall frames are fitted to the frame's own start and end points. The return
                // at the end of this branch keeps the wall logic below from running for them.
                if (!GLOBAL_STATE.IsWall())
                {
                    // This call sits inside only the outer try, so a failure here ends the whole
                    // method silently.
                    frameManager.GetFrameStartEndPointSimple(frameManager.Frame, frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, out XYZ start, out XYZ end);
                    try
                    {
                        // The plane passes through the frame start, with its normal pointing from
                        // start toward end.
                        Plane lPlaneS = LanmeNo.Geometry.PlaneUtils.NewPlane(startToEndDirection, start);
                        var segments = neededModel.LeftSegmentGroup;
                        // Both the left and right lists are searched for the segment nearest this
                        // plane, even though segments holds only the left group. A null result
                        // skips this end.
                        var segment = Classes.Utils.ProfileSegmentUtils.GetSegmentClosestToPlane<Classes.DataClasses.TopProfileSegment>(lPlaneS, segments.Segments, neededModel.RightSegmentGroup.Segments) as Classes.DataClasses.TopProfileSegment;
                        if (segment != null)
                        {
                            // When a corner cut-out opening already cuts the leftmost end, that
                            // end keeps its current length.
                            if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segment))
                            {
                                Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(lPlaneS, segment, false);
                            }
                            if (LeftOrRight)
                            {
                                // A lone segment's far end is fitted to the core end of the wall
                                // connection info, not to the frame end point. If that info is
                                // null, the exception is caught and the right-end block below
                                // still runs.
                                lPlaneS = PlaneUtils.NewPlane(startToEndDirection.Negate(), frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);
                                if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segment))
                                {
                                    Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(lPlaneS, segment, false);
                                }
                            }
                        }
                    }
                    catch { }
                    // A separate try, so a failure at the start end does not stop the end side
                    // from being fitted.
                    try
                    {
                        // The normal is negated so this plane faces back from the frame end toward
                        // the start, mirroring the start plane.
                        Plane rPlaneS = LanmeNo.Geometry.PlaneUtils.NewPlane(startToEndDirection.Negate(), end);
                        var segments = neededModel.LeftSegmentGroup;
                        var segment = Classes.Utils.ProfileSegmentUtils.GetSegmentClosestToPlane<Classes.DataClasses.TopProfileSegment>(rPlaneS, segments.Segments, neededModel.RightSegmentGroup.Segments) as Classes.DataClasses.TopProfileSegment;
                        if (segment != null)
                        {
                            if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segment))
                            {
                                Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(rPlaneS, segment, false);
                            }
                            if (LeftOrRight)
                            {
                                // A lone segment found from the end side also gets its start
                                // fitted, this time to the core start of the wall connection info.
                                rPlaneS = PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);
                                if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segment))
                                {
                                    Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(rPlaneS, segment, false);
                                }
                            }
                        }
                    }
                    catch { }
                    return;
                }
                try
                {
                    // Without wall connection info, neither wall block changes anything.
                    if (frameManager.WallConnectionInfoValidForLenthenAnalytical != null)
                    {
                        Plane leftPlaneL = LanmeNo.Geometry.PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);
                        var segments = neededModel.LeftSegmentGroup;
                        var segment = Classes.Utils.ProfileSegmentUtils.GetSegmentClosestToPlane<Classes.DataClasses.TopProfileSegment>(leftPlaneL, segments.Segments, neededModel.RightSegmentGroup.Segments) as Classes.DataClasses.TopProfileSegment;
                        if (segment != null)
                        {
                            // V-join data is copied only for V joins. The start's analytical lines
                            // are assigned whatever the join type.
                            if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.Wall0JoinType))
                            {
                                segment.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                            }
                            // The 0 suffix holds data for the segment's start end; the 1 suffix
                            // holds data for its end.
                            segment.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;
                            if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segment))
                            {
                                Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(leftPlaneL, segment, false);
                            }
                            // A lone segment also takes the end-side join data and is fitted to
                            // the core end plane, in the same way as the non-wall branch.
                            if (LeftOrRight)
                            {
                                if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.Wall0JoinType))
                                {
                                    segment.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                                }
                                segment.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;
                                // The plane variable is reused for the end plane; its normal is
                                // negated so it faces back along the wall.
                                leftPlaneL = LanmeNo.Geometry.PlaneUtils.NewPlane(startToEndDirection.Negate(), frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);
                                if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segment))
                                {
                                    Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(leftPlaneL, segment, false);
                                }
                            }
                        }
                    }
                }
                catch { }
                // Mirrors the block above, starting from the core end. A lone segment is therefore
                // handled by both blocks, and each end receives the same values twice.
                try
                {
                    if (frameManager.WallConnectionInfoValidForLenthenAnalytical != null)
                    {
                        Plane rightPlaneL = LanmeNo.Geometry.PlaneUtils.NewPlane(startToEndDirection.Negate(), frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEnd);
                        var segmentss = neededModel.LeftSegmentGroup;
                        var segment = Classes.Utils.ProfileSegmentUtils.GetSegmentClosestToPlane<Classes.DataClasses.TopProfileSegment>(rightPlaneL, segmentss.Segments, neededModel.RightSegmentGroup.Segments) as Classes.DataClasses.TopProfileSegment;
                        if (segment != null)
                        {
                            if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.Wall0JoinType))
                            {
                                segment.VJoinData.SetEnd(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.VJoinData);
                            }
                            segment.LengthenAnalyticalLines1 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreEndInfo.LengthenAnalyticalLines;
                            if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(segment))
                            {
                                Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(rightPlaneL, segment, false);
                            }
                            // For a lone segment, the start data and start plane are applied again
                            // here, so both ends are covered whichever block reaches them.
                            if (LeftOrRight)
                            {
                                if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsVJoin(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.Wall0JoinType))
                                {
                                    segment.VJoinData.SetStart(frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.VJoinData);
                                }
                                segment.LengthenAnalyticalLines0 = frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStartInfo.LengthenAnalyticalLines;
                                rightPlaneL = LanmeNo.Geometry.PlaneUtils.NewPlane(startToEndDirection, frameManager.WallConnectionInfoValidForLenthenAnalytical.CoreStart);
                                if (!Framing.Update.Openings.SideCutOutOpening.CornerCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(segment))
                                {
                                    Classes.Utils.ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(rightPlaneL, segment, false);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
            catch { }
        }
        /// <summary>
        /// Returns true when the number of segments on either side differs between the two models,
        /// meaning the segments cannot be paired one to one.
        /// </summary>
        public static bool Recreate(TopProfileModel current, TopProfileModel needed)
        {
            bool recreate = false;
            // A side is compared only when both models have that group. A null group on either
            // model leaves that side unable to trigger recreation.
            if (needed.LeftSegmentGroup != null && current.LeftSegmentGroup != null)
            {
                // Together, the two branches flag any difference in count. Left 2 against 2 with
                // right 1 against 3 gives true because of the right side.
                if (needed.LeftSegmentGroup.Segments.Count > current.LeftSegmentGroup.Segments.Count)
                {
                    recreate = true;
                }
                else if (needed.LeftSegmentGroup.Segments.Count < current.LeftSegmentGroup.Segments.Count)
                {
                    recreate = true;
                }
            }
            if (needed.RightSegmentGroup != null && current.RightSegmentGroup != null)
            {
                if (needed.RightSegmentGroup.Segments.Count > current.RightSegmentGroup.Segments.Count)
                {
                    recreate = true;
                }
                else if (needed.RightSegmentGroup.Segments.Count < current.RightSegmentGroup.Segments.Count)
                {
                    recreate = true;
                }
            }
            // False when every compared side has equal counts, including when both groups are null
            // on both sides.
            return recreate;
        }
    }
}
