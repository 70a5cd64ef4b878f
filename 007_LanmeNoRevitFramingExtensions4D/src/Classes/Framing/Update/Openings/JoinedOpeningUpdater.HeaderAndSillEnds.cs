/*
 * Sets where the shared sills, headers and top support headers of a joined opening start and end.
 * Each shared segment is bounded by its first and last in-between. An end at the outer edge of the
 * joined opening stops on the main trimmer or the king on that side. An end inside the opening
 * stops on the in-between trimmer group with the same Uid. The GetLastConnectedElement* helpers
 * pick that element by walking the trimmer layers until one does not let the element pass. The
 * chosen element goes to BeamCreator.SetStartData or SetEndData, and when one was found its
 * parameters are copied onto each beam.
 */
#region

using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// Works in three passes: the sill pool, then the header pool, then the top support pool.
        /// Each shared segment runs in its own try, so an error is traced and the next segment
        /// still runs. The sill part and the header part have separate outer tries, so a failure
        /// while reading the sill pool does not stop the headers.
        /// </summary>
        private void SetSillHeaderStartData(JoinedFrameOpening jOpening)
        {
            try
            {
                foreach (SharedSegmentAndSill p in jOpening.SillPool.SharedSegments)
                {
                    try
                    {
                        // The first in-between of a shared segment bounds its start and the last
                        // bounds its end; with a single in-between both ends use the same one.
                        InBetweenVerticalOpeningJoin leftInB = p.SharedSegment.InBetweens.First();
                        InBetweenVerticalOpeningJoin rightInB = p.SharedSegment.InBetweens.Last();
                        double leftL = 0;
                        double rightL = 0;
                        var beams = p.Sill.GetAllBeams(_doc, true);
                        // At the outer left edge the sill stops on the main left trimmer, or on
                        // the left king when GetLastConnectedElementBottom finds one.
                        if (leftInB.IsMostLeftInBetweenInJoinedOpening)
                        {
                            MainTrimmerStudManager mm = jOpening.LeftTrimmerManager;
                            var last_mm = GetLastConnectedElementBottom(mm, out leftL, jOpening.LeftKingManager);
                            // Start data is set even when no element came back, but parameters are
                            // copied only from an element that exists.
                            beams.ForEach(x => BeamCreator.SetStartData(x, last_mm, true, false, false, false, false, true));
                            if (last_mm is not null)
                            {
                                beams.ForEach(x => StartEndDataSetter.CopyParameters(x, last_mm, false));
                            }
                        }
                        else
                        {
                            // Find returns null when no in-between trimmer group has this Uid. The
                            // helper then throws on the null group, and this segment is traced and
                            // skipped.
                            InBetweenTrimmers didTrimmer = jOpening.OtherTrimmerManagers.Find(x => x.Uid == leftInB.Uid);
                            var last_mm = GetLastConnectedElementBottomLeft(didTrimmer, out leftL);
                            beams.ForEach(x => BeamCreator.SetStartData(x, last_mm, true, false, false, false, false, true));
                            if (last_mm is not null)
                            {
                                beams.ForEach(x => StartEndDataSetter.CopyParameters(x, last_mm, false));
                            }

                        }

                        // The end mirrors the start: it uses the right trimmer and right king, or
                        // the matching in-between group, and goes through SetEndData.
                        if (rightInB.IsMostRightInBetweenInJoinedOpening)
                        {
                            MainTrimmerStudManager mm = jOpening.RightTrimmerManager;
                            var last_mm = GetLastConnectedElementBottom(mm, out rightL, jOpening.RightKingManager);
                            beams.ForEach(x => BeamCreator.SetEndData(x, last_mm, true, false, false, false, false));
                            if (last_mm is not null)
                            {
                                beams.ForEach(x => StartEndDataSetter.CopyParameters(x, last_mm, false));
                            }
                        }
                        else
                        {
                            InBetweenTrimmers didTrimmer = jOpening.OtherTrimmerManagers.Find(x => x.Uid == rightInB.Uid);
                            var last_mm = GetLastConnectedElementBottomRight(didTrimmer, out rightL);
                            beams.ForEach(x => BeamCreator.SetEndData(x, last_mm, true, false, false, false, false));
                            if (last_mm is not null)
                            {
                                beams.ForEach(x => StartEndDataSetter.CopyParameters(x, last_mm, false));
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }
            }
            catch
            {
            }

            try
            {

                
                // Headers and top support headers differ only in the stud type handed to
                // SetHeaderStartEndData, which decides the pass-through and king rules.
                foreach (SharedSegmentAndHeader p in jOpening.HeaderPool.SharedSegments)
                {
                    try
                    {

                        InBetweenVerticalOpeningJoin leftInB = p.SharedSegment.InBetweens.First();
                        InBetweenVerticalOpeningJoin rightInB = p.SharedSegment.InBetweens.Last();
                        var beams = p.Header.GetAllBeams(_doc, true).ToList();
                        SetHeaderStartEndData(jOpening, StudType.HeaderStud, leftInB, beams, rightInB);

                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }

                foreach (SharedSegmentAndHeaderSimple p in jOpening.TopSupportPool.SharedSegments)
                {
                    try
                    {

                        InBetweenVerticalOpeningJoin leftInB = p.SharedSegment.InBetweens.First();
                        InBetweenVerticalOpeningJoin rightInB = p.SharedSegment.InBetweens.Last();
                        var beams = p.Header.GetAllBeams(_doc, true).ToList();

                        SetHeaderStartEndData(jOpening, StudType.TopSupportHeaderStud, leftInB, beams, rightInB);
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each end of the header beams has three cases. At the outermost in-between the end stops
        /// on the main trimmer or king. At an in-between flagged as joining sloped openings'
        /// headers in the centre, the end gets a null element and a different flag set, with no
        /// parameters copied. Otherwise the end stops on the matching in-between trimmer group.
        /// </summary>
        private void SetHeaderStartEndData(JoinedFrameOpening jOpening, StudType headerStudType,
            InBetweenVerticalOpeningJoin leftInB, List<FamilyInstance> headerBeams,
            InBetweenVerticalOpeningJoin rightInB)
        {
            double leftL;
            double rightL;
            if (leftInB.IsMostLeftInBetweenInJoinedOpening)
            {
                MainTrimmerStudManager mm = jOpening.LeftTrimmerManager;
                var last_mm = GetLastConnectedElementTop(mm, out leftL, jOpening.LeftKingManager, headerStudType);
                headerBeams.ForEach(x => BeamCreator.SetStartData(x, last_mm, true, false, false, false, false, true));
                if (last_mm is not null)
                {
                    headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, last_mm, false));
                }
            }
            else if (leftInB.InBetween.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter)
            {
                leftL = 0;
                headerBeams.ForEach(x => BeamCreator.SetStartData(x, null, true, true, true, false, false, true));

            }
            else
            {
                InBetweenTrimmers didTrimmer = jOpening.OtherTrimmerManagers.Find(x => x.Uid == leftInB.Uid);
                var last_mm = GetLastConnectedElementTopLeft(didTrimmer, out leftL, headerStudType);
                headerBeams.ForEach(x => BeamCreator.SetStartData(x, last_mm, true, false, false, false, false, true));
                if (last_mm is not null)
                {
                    headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, last_mm, false));
                }
            }

            // The right end repeats the left-end cases with the right managers and SetEndData,
            // which takes one flag fewer than SetStartData.
            if (rightInB.IsMostRightInBetweenInJoinedOpening)
            {
                MainTrimmerStudManager mm = jOpening.RightTrimmerManager;
                var last_mm = GetLastConnectedElementTop(mm, out rightL, jOpening.RightKingManager, headerStudType);
                headerBeams.ForEach(x => BeamCreator.SetEndData(x, last_mm, true, false, false, false, false));
                if (last_mm is not null)
                {
                    headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, last_mm, false));
                }
            }
            else if (rightInB.InBetween.LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter)
            {
                rightL = 0;
                headerBeams.ForEach(x => BeamCreator.SetEndData(x, null, true, true, true, false, false));
            }
            else
            {
                InBetweenTrimmers didTrimmer = jOpening.OtherTrimmerManagers.Find(x => x.Uid == rightInB.Uid);
                var l = GetLastConnectedElementTopRight(didTrimmer, out rightL, headerStudType);
                headerBeams.ForEach(x => BeamCreator.SetEndData(x, l, true, false, false, false, false));
                if (l is not null)
                {
                    headerBeams.ForEach(x => StartEndDataSetter.CopyParameters(x, l, false));
                }
            }
        }

        /// <summary>
        /// Finds the element a sill end stops on at a main trimmer. GetPassThroughDistanceBottom
        /// gives the trimmer's element in ll and reports whether the sill may pass it. Only when it
        /// may pass is a king beam looked up to take its place. lengthen becomes the B value of the
        /// trimmer's element whenever that element is kept and the trimmer type allows passing at
        /// sill level.
        /// </summary>
        private FamilyInstance GetLastConnectedElementBottom(MainTrimmerStudManager leftInBetweenTrimmer,
            out double lengthen, KingStudManager kingManager)
        {
            lengthen = 0;
            
            if (leftInBetweenTrimmer.GetPassThroughDistanceBottom(_doc, out _, out var ll, FrameSide.Left))
            {
                FamilyInstance kingL = null;
                // Any exception here, such as First or Last on an empty beam list, leaves kingL
                // null, and the trimmer's element is kept.
                try
                {
                    // The setting is read for the standard header stud type even though this is
                    // the sill path. It picks the king segment's first beam when set, else its
                    // last. Both king managers keep their one segment in LeftStuds (see
                    // CreateUpdateKing), so GetLeftSegment serves either side.
                    if (GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(Frame.CommonWallFrameInfo.ToolsSettings,
                            GLOBAL_SETTINGS.StandartHeaderStudType))
                    {
                        kingL = kingManager.GetLeftSegment().GetAllBeams(_doc).First();
                    }
                    else
                    {
                        kingL = kingManager.GetLeftSegment().GetAllBeams(_doc).Last();
                    }
                }
                catch
                {
                }

                if (kingL is not null)
                {
                    ll = kingL;
                }
                else
                {
                    if (leftInBetweenTrimmer.TrimmersType.IsTrimmerAllowingToPassAtSillLevel())
                        lengthen = FramingBeamUtils.GetB(ll);
                }
            }
            else
            {
                if (leftInBetweenTrimmer.TrimmersType.IsTrimmerAllowingToPassAtSillLevel())
                    lengthen = FramingBeamUtils.GetB(ll);
            }


            return ll;
        }


        /// <summary>
        /// Header-level twin of GetLastConnectedElementBottom. It uses GetPassThroughDistanceTop,
        /// and the king choice and the pass rule are both keyed on the given header stud type.
        /// </summary>
        private FamilyInstance GetLastConnectedElementTop(MainTrimmerStudManager leftInBetweenTrimmer, out double lengthen,
            KingStudManager kingManager, StudType headerStudType)
        {
            lengthen = 0;
           
            if (leftInBetweenTrimmer.GetPassThroughDistanceTop(_doc, out _, out var ll, headerStudType, FrameSide.Left))
            {

                FamilyInstance kingL = null;
                try
                {
                    if (GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(Frame.CommonWallFrameInfo.ToolsSettings,
                            headerStudType))
                    {
                        kingL = kingManager.GetLeftSegment().GetAllBeams(_doc).First();
                    }
                    else
                    {
                        kingL = kingManager.GetLeftSegment().GetAllBeams(_doc).Last();
                    }
                }
                catch
                {
                }

                if (kingL is not null)
                {
                    ll = kingL;
                }
                else
                {
                    if (leftInBetweenTrimmer.TrimmersType.IsTrimmerAllowingToPassAtHeaderLevel(headerStudType))
                        lengthen = FramingBeamUtils.GetB(ll);
                }
            }
            else
            {
                if (leftInBetweenTrimmer.TrimmersType.IsTrimmerAllowingToPassAtHeaderLevel(headerStudType))
                    lengthen = FramingBeamUtils.GetB(ll);
            }

            return ll;
        }


        /// <summary>
        /// Finds the element the start of a segment stops on at an inner in-between trimmer group.
        /// It walks outward from the layer nearest the segment, Right, then Middle, then Left, and
        /// stops at the first layer that does not let the element pass. Example: Right passes and
        /// Middle does not. If Middle has trimmers the result is ll_middle with lengthen 0. If
        /// Middle has none the result is ll_right, lengthened by its B when Right has trimmers.
        /// </summary>
        private FamilyInstance GetLastConnectedElementBottomLeft(InBetweenTrimmers leftInBetweenTrimmer,
            out double lengthen)
        {
            lengthen = 0;
            FamilyInstance l;
            if (leftInBetweenTrimmer.Right.GetPassThroughDistanceBottom(_doc, out _, out var ll_right,
                    FrameSide.Left))
            {
                l = ll_right;
                if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceBottom(_doc, out _, out var ll_middle,
                        FrameSide.Left))
                {
                    l = ll_middle;
                    var tm = leftInBetweenTrimmer.Left.GetPassThroughDistanceBottom(_doc, out _,
                        out var ll,
                        FrameSide.Left);

                    // All three layers pass. The result is null, unless Middle has trimmers and
                    // Left has none; then the end stops on Middle's element, lengthened by its B.
                    if (tm)
                    {
                        l = null;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Left.HasTrimmers())
                        {
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                            l = ll_middle;
                        }
                    }
                    else
                    {
                        // Left stops it. The end takes Left's element, lengthened by Middle's B
                        // when Middle has trimmers.
                        l = ll;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                    }
                }
                else
                {
                    if (!leftInBetweenTrimmer.Middle.HasTrimmers())
                    {
                        l = ll_right;
                        if (leftInBetweenTrimmer.Right.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_right);
                    }
                    else
                    {
                        l = ll_middle;
                    }
                }
            }
            else
            {
                // Right itself stops it, so its element is returned with lengthen 0.
                l = ll_right;
            }

            return l;
        }

        /// <summary>
        /// Header-level twin of GetLastConnectedElementBottomLeft, using the same Right, Middle,
        /// Left walk with GetPassThroughDistanceTop and the header stud type.
        /// </summary>
        private FamilyInstance GetLastConnectedElementTopLeft(InBetweenTrimmers leftInBetweenTrimmer,
            out double lengthen, StudType headerStudType)
        {
            lengthen = 0;
            FamilyInstance l;
            if (leftInBetweenTrimmer.Right.GetPassThroughDistanceTop(_doc, out _, out var ll_right,
                    headerStudType, FrameSide.Left))
            {
                l = ll_right;
                if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceTop(_doc, out _, out var ll_middle,
                        headerStudType, FrameSide.Left))
                {
                    l = ll_middle;
                    var tm = leftInBetweenTrimmer.Left.GetPassThroughDistanceTop(_doc, out _,
                        out var ll,
                        headerStudType,
                        FrameSide.Left);

                    if (tm)
                    {
                        l = null;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Left.HasTrimmers())
                        {
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                            l = ll_middle;
                        }
                    }
                    else
                    {
                        l = ll;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                    }
                }
                else
                {
                    if (!leftInBetweenTrimmer.Middle.HasTrimmers())
                    {
                        l = ll_right;
                        if (leftInBetweenTrimmer.Right.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_right);
                    }
                    else
                    {
                        l = ll_middle;
                    }
                }
            }
            else
            {
                l = ll_right;
            }

            return l;
        }


        /// <summary>
        /// Mirror of GetLastConnectedElementBottomLeft for the end of a segment. The nearest layer
        /// is now Left, so the walk runs Left, Middle, Right with the same fallbacks, and a final
        /// null is possible when all three pass.
        /// </summary>
        private FamilyInstance GetLastConnectedElementBottomRight(InBetweenTrimmers leftInBetweenTrimmer,
            out double lengthen)
        {
            lengthen = 0;
            FamilyInstance l;
            if (leftInBetweenTrimmer.Left.GetPassThroughDistanceBottom(_doc, out _, out var ll_left,
                    FrameSide.Left))
            {
                l = ll_left;
                if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceBottom(_doc, out _, out var ll_middle,
                        FrameSide.Left))
                {
                    l = ll_middle;
                    var tm = leftInBetweenTrimmer.Right.GetPassThroughDistanceBottom(_doc, out _,
                        out var ll,
                        FrameSide.Left);

                    if (tm)
                    {
                        l = null;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Right.HasTrimmers())
                        {
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                            l = ll_middle;
                        }
                    }
                    else
                    {
                        l = ll;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                    }
                }
                else
                {
                    if (!leftInBetweenTrimmer.Middle.HasTrimmers())
                    {
                        l = ll_left;
                        if (leftInBetweenTrimmer.Left.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_left);
                    }
                    else
                    {
                        l = ll_middle;
                    }
                }
            }
            else
            {
                l = ll_left;
            }

            return l;
        }


        /// <summary>
        /// Header-level mirror for segment ends, walking Left, Middle, Right with
        /// GetPassThroughDistanceTop and the header stud type.
        /// </summary>
        private FamilyInstance GetLastConnectedElementTopRight(InBetweenTrimmers leftInBetweenTrimmer, out double lengthen,
            StudType headerStudType)
        {
            lengthen = 0;
            FamilyInstance l;
            if (leftInBetweenTrimmer.Left.GetPassThroughDistanceTop(_doc, out _, out var ll_left,
                    headerStudType, FrameSide.Left))
            {
                l = ll_left;
                if (leftInBetweenTrimmer.Middle.GetPassThroughDistanceTop(_doc, out _, out var ll_middle,
                        headerStudType, FrameSide.Left))
                {
                    l = ll_middle;
                    var tm = leftInBetweenTrimmer.Right.GetPassThroughDistanceTop(_doc, out _,
                        out var ll,
                        headerStudType,
                        FrameSide.Left);

                    if (tm)
                    {
                        l = null;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers() && !leftInBetweenTrimmer.Right.HasTrimmers())
                        {
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                            l = ll_middle;
                        }
                    }
                    else
                    {
                        l = ll;
                        if (leftInBetweenTrimmer.Middle.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_middle);
                    }
                }
                else
                {
                    if (!leftInBetweenTrimmer.Middle.HasTrimmers())
                    {
                        l = ll_left;
                        if (leftInBetweenTrimmer.Left.HasTrimmers())
                            lengthen = FramingBeamUtils.GetB(ll_left);
                    }
                    else
                    {
                        l = ll_middle;
                    }
                }
            }
            else
            {
                l = ll_left;
            }

            return l;
        }
    }
}
