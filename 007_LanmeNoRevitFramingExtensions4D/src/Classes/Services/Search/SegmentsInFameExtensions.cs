/*
 * Resolves framing members of a TotalFrame from an identifier. The identifier is either a segment
 * UID or a beam UID that some segment's profile curve reports as present. The composite lookups
 * (FindVerticalSegmentByBeamUid, FindAnyHorizontalStudByBeamUid, FindAnySegmentByBeamUid) call the
 * narrower searches in a fixed order and return the first hit, with a StudType tag and, for
 * vertical members, the CustomConnectionBase that applies to it. Almost every search catches
 * exceptions and returns null, so a missing collection, a null curve or a throwing element looks
 * the same as not found. Several results are new VerticalFrameSegment objects that carry only a
 * UID instead of the stored segment.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Collections.Generic;
using System.Linq;
using System;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search
{
    /// <summary>
    /// Holds only extension methods and keeps no state between calls, so each lookup walks the
    /// frame's collections again, and its cost grows with the number of segments searched before
    /// the match.
    /// </summary>
    public static class SegmentsInFameExtensions
    {
        /// <summary>
        /// Looks up a top plate segment by its own segment UID, not by a beam UID, across the left
        /// and right top groups. The whole search, including null or blank UID handling, is left to
        /// ProfileSegmentUtils.Find, and no exception is caught here.
        /// </summary>
        public static TopProfileSegment FindTopProfileSegment(this TotalFrame frame, string segmentUid)
        {
            return ProfileSegmentUtils.Find(frame.TopLeftProfileSegmentGroup, frame.TopRightProfileSegmentGroup, segmentUid);
        }


        /// <summary>
        /// Bottom counterpart of FindTopProfileSegment, matching the segment UID, with one extra
        /// fallback: if neither bottom group holds the UID, the uncut bottom plate segments from
        /// GetBottomPlateUnCutSegments are searched as well. A null, empty or whitespace UID
        /// returns null without any search.
        /// </summary>
        public static ProfileSegment FindBottomProfileSegment(this TotalFrame frame, string segmentUid)
        {
            ProfileSegment result = null;

            try
            {
                if (!String.IsNullOrWhiteSpace(segmentUid))
                {
                    result = ProfileSegmentUtils.Find(frame.BottomLeftProfileSegmentGroup, frame.BottomRightProfileSegmentGroup, segmentUid);

                    if (result != null)
                    {
                        return result;
                    }

                    // Reached only when the grouped search found nothing. The uncut list is a
                    // second place a bottom segment with this UID can live, so dropping this step
                    // would leave such segments unreachable by UID.
                    var uncutSegments = frame.GetBottomPlateUnCutSegments();

                    // The inner catch covers a null uncut list or a failing element; either way
                    // result stays null and control falls through to the final return.
                    try
                    {
                        result = uncutSegments.Find(x => x.UID == segmentUid);

                        if (result != null)
                        {
                            return result;
                        }

                    }
                    catch
                    {

                    }



                }
            }
            catch
            {

            }


            return result;
        }



        /// <summary>
        /// Matches additional horizontal elements by the UID of the segment each one created, not
        /// by beam UID, and returns the creation data rather than a segment. A blank UID returns
        /// null.
        /// </summary>
        public static AdditionalElementCreateData FindAdditionalHorizontalBySegmentUid(this TotalFrame frame, string segmentUid)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(segmentUid) == false)
                {
                    // The Horizontal null check only guards entry; the list actually searched is
                    // GetAllHorizontal(), and an element whose CreatedSegment is null makes Find
                    // throw, which is caught and gives null.
                    if (frame.AdditionalElementsManager?.Horizontal != null)
                    {
                        return frame.AdditionalElementsManager.GetAllHorizontal().Find(x => x.CreatedSegment.UID == segmentUid);
                    }
                }
            }
            catch
            {

            }

            return null;
        }


        /// <summary>
        /// Builds the full nogging segment list through GetAllNoggingSegments and then matches on
        /// segment UID, so every call costs one full collection pass. A null UID matches only
        /// segments whose UID is also null.
        /// </summary>
        public static HorizontalFrameSegment FindHorizontalNoggingSegment(this TotalFrame frame, string segmentUid)
        {
            if (frame == null)
            {
                return null;
            }

            // Only the frame is null-checked here; GetAllNoggingSegments never returns null, so
            // Find is always safe to call on its result.
            return frame.GetAllNoggingSegments().Find(x => x.UID == segmentUid);
        }

        /// <summary>
        /// Collects each manager's Noggings list and then its Noggings2 list, in manager order. For
        /// example, two managers holding 3+2 and 1+0 segments give a 6-item list: manager one's
        /// three Noggings, its two Noggings2, then manager two's single Nogging. A null frame gives
        /// an empty list, never null.
        /// </summary>
        public static List<HorizontalFrameSegment> GetAllNoggingSegments(this TotalFrame frame, Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null)
        {
            var allNoggingSegments = new List<HorizontalFrameSegment>();

            // Only the first flag is set, the same set FindNoggingsByBeamUid uses, so this list
            // and that beam search cover the same managers.
            var managers = frame?.GetNoggingManagers(true, false, false, false);

            // The filter runs even when managers is null (null frame), so a supplied delegate must
            // accept a null list. Whatever it returns replaces the manager list, and a null return
            // gives an empty result.
            if (filterNoggingManagers != null)
            {
                managers = filterNoggingManagers(managers);
            }

            if (managers != null)
            {
                foreach (var manager in managers)
                {
                    // Each list is added only when the utility reports noggings in it, which keeps
                    // null lists away from AddRange.
                    if (NoggingsManagerUtils.HasNoggings(manager))
                    {
                        allNoggingSegments.AddRange(manager.Noggings);
                    }

                    if (NoggingsManagerUtils.HasNoggings2(manager))
                    {
                        allNoggingSegments.AddRange(manager.Noggings2);
                    }
                }
            }

            return allNoggingSegments;
        }

        /// <summary>
        /// Short form for callers that need neither the stud type nor the connection. A null UID
        /// returns null before any collection is touched.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string studUid)
        {
            if (studUid == null)
            {
                return null;
            }

            return FindVerticalSegmentByBeamUid(frame, studUid, out _);
        }

        /// <summary>
        /// Drops the connection output; the stud type is still set, and stays INVALID when nothing
        /// matches.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string studUid, out StudType studType)
        {
            return FindVerticalSegmentByBeamUid(frame, studUid, out studType, out _);
        }

        /// <summary>
        /// Tries each vertical member family in a fixed order and returns the first segment whose
        /// profile curve holds the beam, tagged with a StudType and the CustomConnectionBase to use
        /// for it. Order matters when a beam UID appears in more than one family, because the
        /// earlier family wins. Some families share a tag: additional vertical, additional vertical
        /// block and middle studs all report VerticalStud, and both ridge searches report
        /// RidgeStud. An exception ends the chain and returns whatever was assigned so far.
        /// </summary>
        public static VerticalFrameSegment FindVerticalSegmentByBeamUid(this TotalFrame frame, string studUid, out StudType studType, out CustomConnectionBase customConnection)
        {
            // The outputs get defaults first because out parameters must be assigned before any
            // return, including the fall-through after the catch.
            studType = StudType.INVALID;
            VerticalFrameSegment result = null;
            customConnection = null;

            try
            {
                // Wall end studs are tried first, so a beam held by both a side segment and any
                // later family resolves as WallEndStud.
                result = frame.SearchWallEndStudByBeamUid(studUid);
                if (result != null)
                {
                    studType = StudType.WallEndStud;
                    // Only an EndFrameSegment carries a ConnectionConfig; any other side segment
                    // type gets a null connection while still being tagged WallEndStud.
                    customConnection = (result as EndFrameSegment)?.ConnectionConfig?.CustomConnection;
                    return result;
                }

                result = frame.SearchVerticalStud(studUid);
                if (result != null)
                {
                    studType = StudType.VerticalStud;
                    // Regular studs take the frame-wide stud block instead of a per-segment
                    // setting.
                    customConnection = frame.GetStudBlock();
                    return result;
                }

                // The out-parameter overload is used so the manager that held the nogging is
                // known; its settings supply the connection below.
                var verticalNogging = frame.SearchVerticalNoggingsByBeamUid(studUid, out NoggingsManager noggingManager);
                if (verticalNogging != null)
                {
                    studType = StudType.VerticalNoggingStud;
                    // Vertical noggings are stored as HorizontalFrameSegment, so they are wrapped
                    // in a new VerticalFrameSegment that carries only the UID; callers get no
                    // profile curve or geometry from this result.
                    result = new VerticalFrameSegment
                    {
                        UID = verticalNogging.UID
                    };
                    customConnection = noggingManager?.Settings?.Block?.Block;
                    return result;
                }

                var verticalFreeNogging = frame.SearchVerticalFreeNoggingsByBeamUid(studUid);
                if (verticalFreeNogging != null)
                {
                    studType = StudType.VerticalFreeNoggingStud;
                    result = new VerticalFrameSegment
                    {
                        UID = verticalFreeNogging.UID
                    };
                    // Free vertical noggings live in one dedicated manager, so that manager's
                    // block settings supply the connection.
                    customConnection = frame?.VerticalFreeNoggingManager?.Settings?.Block?.Block;
                    return result;
                }

                // From here on each search helper sets customConnection itself through its out
                // parameter.
                result = frame.SearchAdditionalVerticalStud(studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.VerticalStud;
                    return result;
                }

                result = frame.SearchAdditionalVerticalBlockStud(studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.VerticalStud;
                    return result;
                }

                // Support studs get their own tag, VerAdditionalElementStud, unlike the two
                // additional searches just above, which both report VerticalStud.
                result = frame.SearchAdditionalVerticalSupportStud(studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.VerAdditionalElementStud;
                    return result;
                }

                // Opening studs are searched in the order king, trimmer, top trimmer, bottom
                // trimmer, each through SearchInOpeningUtils with its own connection output.
                result = SearchInOpeningUtils.SearchKingStudsByBeamUid(frame, studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.KingStud;
                    return result;
                }

                // The trimmer search's second output is discarded; only the segment and the
                // connection are kept.
                result = SearchInOpeningUtils.SearchTrimmerStudsByBeamUid(frame, studUid, out _, out customConnection);
                if (result != null)
                {
                    studType = StudType.TrimmerStud;
                    return result;
                }

                result = SearchInOpeningUtils.SearchTopTrimmerStuds(frame, studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.TopTrimmerStud;
                    return result;
                }

                result = SearchInOpeningUtils.SearchBottomTrimmerStuds(frame, studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.BottomTrimmerStud;
                    return result;
                }

                // The cripple stud searches give no connection of their own, so the frame-wide
                // stud block is used, as for regular studs.
                result = frame.SearchTopCrippleStuds(studUid);
                if (result != null)
                {
                    customConnection = frame?.GetStudBlock();
                    studType = StudType.TopCrippleStud;
                    return result;
                }

                result = frame.SearchBottomCrippleStuds(studUid);
                if (result != null)
                {
                    customConnection = frame?.GetStudBlock();
                    studType = StudType.BottomCripleStud;
                    return result;
                }

                // Top ridge nodes are checked before bottom ones, and both report RidgeStud, so
                // the tag alone does not tell which side matched.
                result = frame.SearchTopRidgeStudsByBeamUid(studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.RidgeStud;
                    return result;
                }

                result = frame.SearchBottomRidgeStudsByBeamUid(studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.RidgeStud;
                    return result;
                }

                result = frame.SearchTJoinStuds(studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.TJoinStud;
                    return result;
                }

                // The middle stud is the last family tried. A beam that matches nothing leaves
                // result null and studType INVALID.
                result = frame.SearchMiddleStudByBeamUid(studUid, out customConnection);
                if (result != null)
                {
                    studType = StudType.VerticalStud;
                    return result;
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Reports only whether a plate holds the beam: top profile, top pad, bottom profile or
        /// bottom pad. Openings, noggings, bracing and additional elements are not checked, unlike
        /// in the out-parameter overload of the same name.
        /// </summary>
        public static bool FindAnyHorizontalStudByBeamUid(this TotalFrame frame, string studUid)
        {
            return frame.SearchAnyPlateSegmentByBeamUid(studUid) != null;
        }

        /// <summary>
        /// Checks the four plate families in the order top profile, top pad, bottom profile, bottom
        /// pad, and returns the first hit or null. Each callee catches its own exceptions, so no
        /// try block is needed here.
        /// </summary>
        public static ProfileSegment SearchAnyPlateSegmentByBeamUid(this TotalFrame frame, string studUid)
        {
            //Top profile segment
            var result = frame.FindTopProfileSegmentByBeamUid(studUid);
            if (result != null)
            {
                return result;
            }

            //Top pad segment
            result = frame.FindTopPadSegmentByBeamUid(studUid);
            if (result != null)
            {
                return result;
            }

            result = frame.FindBottomProfileSegmentByBeamUid(studUid);
            if (result != null)
            {
                return result;
            }

            result = frame.FindBottomPadSegmentByBeamUid(studUid);
            return result;
        }
        /// <summary>
        /// Runs the same search as the out-parameter overload and drops the stud type.
        /// </summary>
        public static VerticalFrameSegment FindAnyHorizontalStudByBeamUid(this TotalFrame frame, string studUid, Document doc)
        {
            var studType = StudType.INVALID;
            return frame.FindAnyHorizontalStudByBeamUid(studUid, out studType);
        }

        /// <summary>
        /// Horizontal counterpart of FindVerticalSegmentByBeamUid. It tries openings, horizontal
        /// noggings, cut openings, the four plate families, braces, brace group items, additional
        /// horizontal elements and external free elements, in that order, and wraps the hit as a
        /// VerticalFrameSegment with a StudType tag. Top profile and top pad both tag TopStud, and
        /// the bottom pair both tag BottomStud.
        /// </summary>
        public static VerticalFrameSegment FindAnyHorizontalStudByBeamUid(this TotalFrame frame, string studUid, out StudType studType)
        {
            studType = StudType.INVALID;
            VerticalFrameSegment result = null;
            try
            {

                // The opening search assigns studType itself through its out parameter, which is
                // why no tag is set before this return.
                var opening = FrameOpeningUtils.FindOpeningHorizontalByBeamUid(frame, studUid, out studType);
                if (opening != null)
                {
                    // Hits from the earlier families are wrapped with the two-argument
                    // constructor, which takes the found element and its UID. The last two
                    // families already return VerticalFrameSegment objects.
                    return new VerticalFrameSegment(opening, opening.UID);
                }

                // Uses the same manager set as GetAllNoggingSegments, with the first flag only.
                var noggings = frame.FindNoggingsByBeamUid(studUid);
                if (noggings != null)
                {
                    studType = StudType.NoggingStud;
                    return new VerticalFrameSegment(noggings, noggings.UID);
                }

                var cutOpening = frame.FindCutOpeningsByBeamUid(studUid);
                if (cutOpening != null)
                {
                    studType = StudType.CutOpeningStud;
                    return new VerticalFrameSegment(cutOpening, cutOpening.UID);
                }


                var topPlateSegment = frame.FindTopProfileSegmentByBeamUid(studUid);
                if (topPlateSegment != null)
                {
                    studType = StudType.TopStud;
                    return new VerticalFrameSegment(topPlateSegment, topPlateSegment.UID);
                }

                var topPadSegment = frame.FindTopPadSegmentByBeamUid(studUid);
                if (topPadSegment != null)
                {
                    studType = StudType.TopStud;
                    return new VerticalFrameSegment(topPadSegment, topPadSegment.UID);
                }

                var bottomPlateSegment = frame.FindBottomProfileSegmentByBeamUid(studUid);
                if (bottomPlateSegment != null)
                {
                    studType = StudType.BottomStud;
                    return new VerticalFrameSegment(bottomPlateSegment, bottomPlateSegment.UID);
                }

                var bottomPadSegment = frame.FindBottomPadSegmentByBeamUid(studUid);
                if (bottomPadSegment != null)
                {
                    studType = StudType.BottomStud;
                    return new VerticalFrameSegment(bottomPadSegment, bottomPadSegment.UID);
                }

                // Loose braces are checked before brace group items, so a beam in both resolves as
                // BracingStud.
                var bracingSegment = frame.FindBracingSegmentByBeamUid(studUid);
                if (bracingSegment != null)
                {
                    studType = StudType.BracingStud;
                    return new VerticalFrameSegment(bracingSegment, bracingSegment.UID);
                }

                var bracingGroupSegment = frame.FindBracingGroupSegmentByBeamUid(studUid);
                if (bracingGroupSegment != null)
                {
                    studType = StudType.BracingGroupStud;
                    return new VerticalFrameSegment(bracingGroupSegment, bracingGroupSegment.UID);
                }

                // From here the result variable is reused, so a miss on the final search still
                // returns null through the shared return below.
                result = frame.FindAdditionalHorizontalSegmentByBeamUid(studUid);
                if (result != null)
                {
                    studType = StudType.HorAdditionalElementStud;
                    return result;
                }

                result = frame.FindExternalFreeStudSegmentByBeamUid(studUid);

                if (result != null)
                {
                    studType = StudType.AddedExternalFreeFrameElement;
                    return result;
                }

            }
            catch
            {

            }

            return result;

        }

        /// <summary>
        /// Returns the first brace whose curve holds the beam. A single try wraps the whole loop,
        /// so an exception from any brace ends the search with null instead of moving on to the
        /// next brace.
        /// </summary>
        public static DiagonalFrameSegment FindBracingSegmentByBeamUid(this TotalFrame frame, string studUid)
        {
            try
            {
                if (frame.BracingManager != null)
                {
                    foreach (var brace in frame.BracingManager.Braces)
                    {
                        if (brace.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
                        {
                            return brace;
                        }
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Shortcut that drops the owning group.
        /// </summary>
        public static BraceGroupItem FindBracingGroupSegmentByBeamUid(this TotalFrame frame, string studUid)
        {
            return frame.FindBracingGroupSegmentByBeamUid(studUid, out var _);
        }

        /// <summary>
        /// Scans each group's items in group order and returns the first item whose curve holds the
        /// beam, setting braceGroup to its owner. braceGroup stays null on a miss or an exception.
        /// </summary>
        public static BraceGroupItem FindBracingGroupSegmentByBeamUid(this TotalFrame frame, string studUid, out BraceGroup braceGroup)
        {
            braceGroup = null;

            try
            {
                // Groups are null-guarded here, but each group's Items list and item curves are
                // not, so a failure in any of them ends the search through the outer catch.
                if (frame.BracingGroupManager?.Groups != null)
                {
                    foreach (var group in frame.BracingGroupManager.Groups)
                    {
                        foreach (var item in group.Items)
                        {
                            if (item.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
                            {
                                braceGroup = group;
                                return item;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// A null frame returns null here before the overload is reached.
        /// </summary>
        public static HorizontalFrameSegment FindNoggingsByBeamUid(this TotalFrame frame, string studUid)
        {
            if (frame == null)
            {
                return null;
            }

            return frame.FindNoggingsByBeamUid(studUid, out _);
        }

        /// <summary>
        /// Searches each manager selected with the first flag, stops at the first hit and reports
        /// which manager held it. foundInManager is set only together with a non-null result, so a
        /// non-null result means the manager is known.
        /// </summary>
        public static HorizontalFrameSegment FindNoggingsByBeamUid(this TotalFrame frame, string studUid, out NoggingsManager foundInManager)
        {
            HorizontalFrameSegment result = null;

            foundInManager = null;

            try
            {
                // The break keeps the matching result; without it a later manager's miss would
                // overwrite it with null.
                foreach (var noggingsManager in frame.GetNoggingManagers(true, false, false, false))
                {
                    result = SearchInNoggingManagerByBeamUid(noggingsManager, studUid);
                    if (result != null)
                    {
                        foundInManager = noggingsManager;
                        break;
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Wraps the out-parameter overload for callers that do not need the owning manager.
        /// </summary>
        public static HorizontalFrameSegment SearchVerticalNoggingsByBeamUid(this TotalFrame frame, string studUid)
        {
            HorizontalFrameSegment result = null;

            try
            {
                result = frame.SearchVerticalNoggingsByBeamUid(studUid, out _);
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Same pattern as FindNoggingsByBeamUid, over the managers selected by the fourth flag.
        /// </summary>
        public static HorizontalFrameSegment SearchVerticalNoggingsByBeamUid(this TotalFrame frame, string studUid, out NoggingsManager foundInManager)
        {
            HorizontalFrameSegment result = null;

            foundInManager = null;

            try
            {
                foreach (var noggingsManager in frame.GetNoggingManagers(false, false, false, true))
                {
                    result = SearchInNoggingManagerByBeamUid(noggingsManager, studUid);
                    if (result != null)
                    {
                        foundInManager = noggingsManager;
                        break;
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Searches only the frame's VerticalFreeNoggingManager. A null manager is handled by
        /// SearchInNoggingManagerByBeamUid, which returns null.
        /// </summary>
        private static HorizontalFrameSegment SearchVerticalFreeNoggingsByBeamUid(this TotalFrame frame, string studUid)
        {
            HorizontalFrameSegment result = null;

            try
            {
                result = SearchInNoggingManagerByBeamUid(frame.VerticalFreeNoggingManager, studUid);
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Shared by all the nogging-style searches. It checks the Noggings list first and
        /// Noggings2 only on a miss, so a beam present in both lists returns the Noggings entry. A
        /// null manager or null lists give null. An element with a null ProfileCurve throws inside
        /// Find; the exception is caught and the whole manager returns null, including its
        /// unsearched Noggings2.
        /// </summary>
        public static HorizontalFrameSegment SearchInNoggingManagerByBeamUid(NoggingsManager nm, string studUid)
        {
            HorizontalFrameSegment result = null;

            try
            {
                if (nm?.Noggings != null)
                {
                    result = nm.Noggings.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                }

                if (result == null)
                {
                    if (nm?.Noggings2 != null)
                    {
                        result = nm.Noggings2.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                    }
                }

            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Shortcut that drops the owning manager.
        /// </summary>
        public static HorizontalFrameSegment FindCutOpeningsByBeamUid(this TotalFrame frame, string studUid)
        {
            HorizontalFrameSegment result = null;

            try
            {
                result = frame.FindCutOpeningsByBeamUid(studUid, out _);
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Same pattern as FindNoggingsByBeamUid, over the managers selected by the third flag.
        /// </summary>
        public static HorizontalFrameSegment FindCutOpeningsByBeamUid(this TotalFrame frame, string studUid, out NoggingsManager foundInManager)
        {
            HorizontalFrameSegment result = null;

            foundInManager = null;
            try
            {
                foreach (var noggingsManager in frame.GetNoggingManagers(false, false, true, false))
                {
                    result = SearchInNoggingManagerByBeamUid(noggingsManager, studUid);
                    if (result != null)
                    {
                        foundInManager = noggingsManager;
                        break;
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// True when any vertical or horizontal family holds the beam. It runs the full search
        /// chain, so it costs as much as FindAnySegmentByBeamUid.
        /// </summary>
        public static bool ContainsElement(this TotalFrame frame, string studUid)
        {
            return frame.FindAnySegmentByBeamUid(studUid, out _) != null;
        }

        public static VerticalFrameSegment FindAnySegmentByBeamUid(this TotalFrame frame, string studUid)
        {
            return frame.FindAnySegmentByBeamUid(studUid, out _);
        }

        /// <summary>
        /// Tries the vertical chain first and the horizontal chain only if that misses. The
        /// horizontal call overwrites studType, so the tag comes from the last chain run. A beam
        /// found in both chains resolves as vertical.
        /// </summary>
        public static VerticalFrameSegment FindAnySegmentByBeamUid(this TotalFrame frame, string studUid, out StudType studType)
        {
            studType = StudType.INVALID;

            VerticalFrameSegment result = null;

            try
            {
                result = frame.FindVerticalSegmentByBeamUid(studUid, out studType);

                if (result != null)
                {
                    return result;
                }

                result = frame.FindAnyHorizontalStudByBeamUid(studUid, out studType);
                if (result != null)
                {
                    return result;
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Returns the center segment of the first T-join whose center curve holds the beam,
        /// together with that join's custom connection. The per-join try skips a join that throws,
        /// such as one with a null center segment, while later joins are still checked.
        /// </summary>
        private static VerticalFrameSegment SearchTJoinStuds(this TotalFrame frame, string uid, out CustomConnectionBase customConnection)
        {
            customConnection = null;

            try
            {
                if (frame.TJoinsManger?.TJoins != null)
                {
                    foreach (var tJoin in frame.TJoinsManger.TJoins)
                    {
                        try
                        {
                            if (tJoin.CenterSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                            {
                                customConnection = tJoin?.ConnectionConfig?.CustomConnection;
                                return tJoin.CenterSegment;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// A null frame returns null directly.
        /// </summary>
        public static VerticalFrameSegment SearchTopRidgeStudsByBeamUid(this TotalFrame frame, string studUid)
        {
            if (frame == null)
            {
                return null;
            }

            return frame.SearchTopRidgeStudsByBeamUid(studUid, out _);
        }

        /// <summary>
        /// Finds the first top profile node whose ridge has framing beams that include this beam.
        /// The connection is chosen by RidgeSettings.Pick from the ridge's RidgeType, so ridges of
        /// different types can get different blocks. A null TopProfileNodes list short-circuits
        /// Find to null.
        /// </summary>
        public static VerticalFrameSegment SearchTopRidgeStudsByBeamUid(this TotalFrame frame, string studUid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment segment = null;
            try
            {
                // The predicate checks the manager for null and checks HasFramingBeams before
                // IsBeamPresent, so nodes without a ridge or without beams are skipped instead of
                // throwing.
                var ridge = frame.TopProfileNodes
                    ?.Find(x => x.Ridge?.ProfileCurve?.FramingBeamsMngr != null &&
                               x.Ridge.ProfileCurve.HasFramingBeams() &&
                               x.Ridge.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                if (ridge != null)
                {
                    customConnection = frame?.DefaultFrameInfo?.RidgeSettings?.Pick(ridge?.Ridge?.RidgeType);
                    segment = ridge.Ridge;
                }
            }
            catch
            {

            }

            return segment;
        }

        public static VerticalFrameSegment SearchBottomRidgeStudsByBeamUid(this TotalFrame frame, string studUid)
        {
            return frame.SearchBottomRidgeStudsByBeamUid(studUid, out _);
        }

        /// <summary>
        /// Mirror of the top ridge search over BottomProfileNodes, with the same way of choosing
        /// the connection.
        /// </summary>
        public static VerticalFrameSegment SearchBottomRidgeStudsByBeamUid(this TotalFrame frame, string studUid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment segment = null;
            try
            {
                var ridge = frame.BottomProfileNodes
                    ?.Find(x => x.Ridge?.ProfileCurve?.FramingBeamsMngr != null &&
                               x.Ridge.ProfileCurve.HasFramingBeams() &&
                               x.Ridge.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                if (ridge != null)
                {
                    customConnection = frame?.DefaultFrameInfo?.RidgeSettings?.Pick(ridge?.Ridge?.RidgeType);
                    segment = ridge.Ridge;
                }
            }
            catch
            {

            }

            return segment;
        }


        /// <summary>
        /// Resolves a FrameOpening by opening UID. A direct match that is not a joined opening is
        /// returned as is. Otherwise, with takeInsideFromJoined set, the single openings inside
        /// each frame opening are searched next. Failing that, and given a frameHost, the persisted
        /// join that contains the UID is looked up, and the widest frame opening among its members
        /// is returned. A frame without openings returns null.
        /// </summary>
        public static FrameOpening SearchOpening(this TotalFrame frame, string openingUid, FramingHost frameHost, bool takeInsideFromJoined = false)
        {
            try
            {
                if (frame.HasFrameOpenings())
                {
                    // IsEqualOpenings decides the match, so a direct hit depends on that method's
                    // comparison rather than on plain UID equality.
                    FrameOpening opening = frame.FrameOpenings.Find(x => x.IsEqualOpenings(openingUid));

                    if (opening == null || opening.IsJoinedOpening())
                    {
                        if (takeInsideFromJoined)
                        {
                            // GetSingleFrameOpenings(false) is flattened across all openings, so a
                            // UID that only exists inside a joined opening can still be found.
                            opening = frame.FrameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList().Find(x => x.IsEqualOpenings(openingUid));

                            if (opening != null)
                            {
                                return opening;
                            }
                        }

                        if (frameHost != null)
                        {
                            // Join membership is read from JoinedOpeningManager's persisted record
                            // for the host, a list of joins that each hold member opening UIDs.
                            var joinedOpeningPersisted = JoinedOpeningManager.GetPersisted(frameHost);

                            var openingParticipatesInJoin = joinedOpeningPersisted.OpeningJoins.Find(x => x.JoinedOpenings.Contains(openingUid));

                            if (openingParticipatesInJoin != null)
                            {
                                // Picks the widest member: members with widths 900 and 1200 give
                                // the 1200 opening. If no frame opening matches the join's UIDs,
                                // First throws and the outer catch returns null.
                                opening = frame.FrameOpenings.Where(x => openingParticipatesInJoin.JoinedOpenings.Contains(x.OpeningInfo.OpeningUID)).ToList()
                                                    .OrderByDescending(x => x.OpeningInfo.Width).ToList().First();
                            }
                        }
                    }

                    // Reached with the direct match whenever nothing above replaced it, so with no
                    // frameHost or no join this may still be a joined opening or null.
                    return opening;
                }

            }
            catch
            {

            }

            return null;
        }



        /// <summary>
        /// Checks the top left group and then the top right group for a segment whose profile curve
        /// holds the beam. Each group has its own try, so a throwing left group does not stop the
        /// right group from being searched. A blank UID returns null.
        /// </summary>
        public static ProfileSegment FindTopProfileSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            ProfileSegment result = null;

            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {
                    //Top profile segment
                    if (frame.TopLeftProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            // A segment with a null ProfileCurve counts as a non-match through ??
                            // false.
                            result = frame.TopLeftProfileSegmentGroup.Segments.Find(x => x.ProfileCurve?.IsBeamPresent(uid) ?? false);

                            if (result != null)
                            {
                                return result;
                            }
                        }
                        catch
                        {

                        }
                    }

                    if (frame.TopRightProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            result = frame.TopRightProfileSegmentGroup.Segments.Find(x => x.ProfileCurve?.IsBeamPresent(uid) ?? false);

                            if (result != null)
                            {
                                return result;
                            }

                        }
                        catch
                        {

                        }

                    }

                }
            }
            catch
            {

            }


            return result;



        }

        /// <summary>
        /// Runs the same left-then-right search over the TopCover groups. A frame without a top
        /// cover returns null.
        /// </summary>
        public static ProfileSegment FindTopPadSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            ProfileSegment result = null;

            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {

                    if (frame.TopCover != null)
                    {
                        if (frame.TopCover.LeftSegmentGroup != null && frame.TopCover.LeftSegmentGroup.Segments != null)
                        {
                            try
                            {
                                result = frame.TopCover.LeftSegmentGroup.Segments.Find(x => x.ProfileCurve?.IsBeamPresent(uid) ?? false);

                                if (result != null)
                                {
                                    return result;
                                }
                            }
                            catch
                            {

                            }
                        }

                        if (frame.TopCover.RightSegmentGroup != null && frame.TopCover.RightSegmentGroup.Segments != null)
                        {
                            try
                            {
                                result = frame.TopCover.RightSegmentGroup.Segments.Find(x => x.ProfileCurve?.IsBeamPresent(uid) ?? false);

                                if (result != null)
                                {
                                    return result;
                                }

                            }
                            catch
                            {

                            }
                        }
                    }


                }
            }
            catch
            {

            }


            return result;
        }

        /// <summary>
        /// Bottom plate search by beam UID: left group, right group, then the uncut bottom plate
        /// segments, each in its own try and each skipping null segments. The uncut list is reached
        /// only when both grouped searches missed.
        /// </summary>
        public static ProfileSegment FindBottomProfileSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            ProfileSegment result = null;

            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {
                    if (frame.BottomLeftProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            result = frame.BottomLeftProfileSegmentGroup.Segments.Find(x =>
                            {
                                if (x == null)
                                {
                                    return false;
                                }
                                return x.ProfileCurve?.IsBeamPresent(uid) ?? false;
                            });

                            if (result != null)
                            {
                                return result;
                            }
                        }
                        catch
                        {

                        }
                    }

                    if (frame.BottomRightProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            result = frame.BottomRightProfileSegmentGroup.Segments.Find(x =>
                            {
                                if (x == null)
                                {
                                    return false;
                                }

                                return x.ProfileCurve?.IsBeamPresent(uid) ?? false;
                            });

                            if (result != null)
                            {
                                return result;
                            }

                        }
                        catch
                        {

                        }

                    }

                    // The uncut segments are searched even when both groups are null, so a frame
                    // with only uncut bottom segments still resolves.
                    var unCutSegments = frame.GetBottomPlateUnCutSegments();
                    try
                    {
                        result = unCutSegments.Find(x =>
                        {
                            if (x == null)
                            {
                                return false;
                            }

                            return x.ProfileCurve?.IsBeamPresent(uid) ?? false;
                        });


                        if (result != null)
                        {
                            return result;
                        }
                    }
                    catch
                    {

                    }

                }
            }
            catch
            {

            }


            return result;

        }

        /// <summary>
        /// Bottom pad counterpart. It requires a BottomPad, then checks its left group, its right
        /// group and finally GetBottomPadUnCutSegments, and returns the first hit.
        /// </summary>
        public static ProfileSegment FindBottomPadSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            ProfileSegment result = null;

            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false && frame.BottomPad != null)
                {
                    if (frame.BottomPad.LeftSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            result = frame.BottomPad.LeftSegmentGroup.Segments.Find(x =>
                            {
                                if (x == null)
                                {
                                    return false;
                                }

                                return x.ProfileCurve?.IsBeamPresent(uid) ?? false;
                            });

                            if (result != null)
                            {
                                return result;
                            }
                        }
                        catch
                        {

                        }
                    }

                    if (frame.BottomPad.RightSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            result = frame.BottomPad.RightSegmentGroup.Segments.Find(x =>
                            {
                                if (x == null)
                                {
                                    return false;
                                }

                                return x.ProfileCurve?.IsBeamPresent(uid) ?? false;
                            });

                            if (result != null)
                            {
                                return result;
                            }

                        }
                        catch
                        {

                        }

                    }

                    // The uncut pad list is searched even when the pad groups are null, since only
                    // BottomPad itself must be present to get here.
                    var unCutSegments = frame.GetBottomPadUnCutSegments();
                    try
                    {
                        result = unCutSegments.Find(x =>
                        {
                            if (x == null)
                            {
                                return false;
                            }

                            return x.ProfileCurve?.IsBeamPresent(uid) ?? false;
                        });


                        if (result != null)
                        {
                            return result;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }


            return result;

        }

        /// <summary>
        /// Walks the vertical segment groups in order and returns the first stud whose curve holds
        /// the beam. A group that throws, for instance through a null segment list or curve, is
        /// skipped and the next group is searched.
        /// </summary>
        public static VerticalFrameSegment SearchVerticalStud(this TotalFrame frame, string uid)
        {
            VerticalFrameSegment result = null;
            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {
                    if (frame.VerticalSegmentGroups != null)
                    {
                        foreach (var verticalSegmentGroup in frame.VerticalSegmentGroups)
                        {
                            try
                            {
                                // Unlike the plate searches, this predicate does not null-guard
                                // segments or curves; the per-group catch turns such a failure
                                // into a skip of that group.
                                result = verticalSegmentGroup.Segments.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid));

                                if (result != null)
                                {
                                    return result;
                                }

                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Finds the additional vertical request that holds the beam and returns a UID-only segment
        /// for its created segment, with the request's Settings.Block as the connection.
        /// </summary>
        private static VerticalFrameSegment SearchAdditionalVerticalStud(this TotalFrame frame, string uid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            VerticalFrameSegment result = null;

            try
            {
                var studData = frame.SearchAdditionalVerticalStudCreateData(uid);

                if (studData != null)
                {
                    customConnection = studData?.Settings?.Block;
                    return new VerticalFrameSegment()
                    {
                        UID = studData.CreatedSegment.UID
                    };
                }
            }
            catch
            {

            }
            return result;

        }

        /// <summary>
        /// Same lookup over the additional vertical blocks. It returns a UID-only segment and the
        /// block's Settings.Block, and the per-item try skips a block that throws.
        /// </summary>
        private static VerticalFrameSegment SearchAdditionalVerticalBlockStud(this TotalFrame frame, string uid, out CustomConnectionBase customConnection)
        {
            customConnection = null;
            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {
                    if (frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                    {
                        foreach (var createdRequest in frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks)
                        {
                            try
                            {
                                if (createdRequest.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                                {
                                    customConnection = createdRequest?.Settings?.Block;
                                    return new VerticalFrameSegment()
                                    {
                                        UID = createdRequest.CreatedSegment.UID
                                    };
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return null;

        }

        /// <summary>
        /// Returns the creation request itself rather than a segment, so callers can read its
        /// settings and created segment. The first match in Vertical order wins.
        /// </summary>
        public static AdditionalVerticalCreateData SearchAdditionalVerticalStudCreateData(this TotalFrame frame, string uid)
        {
            AdditionalVerticalCreateData result = null;

            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {
                    if (frame.AdditionalElementsManager?.Vertical != null)
                    {
                        foreach (var createdRequest in frame.AdditionalElementsManager.Vertical)
                        {
                            try
                            {
                                // Matching goes through the created segment's curve, so a request
                                // whose segment has not been created throws and is skipped by the
                                // per-item catch.
                                if (createdRequest.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                                {
                                    return createdRequest;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return result;

        }

        public static VerticalFrameSegment SearchAdditionalVerticalSupportStud(this TotalFrame frame, string uid, bool returnCreatedSegment = false)
        {
            return frame.SearchAdditionalVerticalSupportStud(uid, out _, returnCreatedSegment);
        }

        /// <summary>
        /// Searches the vertical support studs and returns a new segment with the created segment's
        /// UID. With returnCreatedSegment set, the created segment's ProfileCurve is also assigned,
        /// so callers can reach its beams; otherwise ProfileCurve keeps whatever the constructor
        /// gives.
        /// </summary>
        public static VerticalFrameSegment SearchAdditionalVerticalSupportStud(this TotalFrame frame, string uid, out CustomConnectionBase customConnection, bool returnCreatedSegment = false)
        {
            customConnection = null;
            VerticalFrameSegment result = null;
            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {
                    if (frame.AdditionalElementsManager != null && frame.AdditionalElementsManager.VerticalSupportStuds != null)
                    {
                        foreach (var createdRequest in frame.AdditionalElementsManager.VerticalSupportStuds)
                        {
                            try
                            {
                                if (createdRequest.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                                {
                                    customConnection = createdRequest?.Settings?.Block;
                                    result = new VerticalFrameSegment();
                                    result.UID = createdRequest.CreatedSegment.UID;

                                    if (returnCreatedSegment)
                                    {
                                        result.ProfileCurve = createdRequest.CreatedSegment.ProfileCurve;
                                    }

                                    return result;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return result;

        }

        /// <summary>
        /// Searches each element from GetAllHorizontal for one whose created segment holds the beam
        /// and returns a UID-only segment. The Horizontal null check only guards entry.
        /// </summary>
        private static VerticalFrameSegment FindAdditionalHorizontalSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            VerticalFrameSegment result = null;

            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false)
                {
                    if (frame.AdditionalElementsManager?.Horizontal != null)
                    {
                        foreach (var createdRequest in frame.AdditionalElementsManager.GetAllHorizontal())
                        {
                            try
                            {
                                if (createdRequest.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(uid))
                                {
                                    result = new VerticalFrameSegment
                                    {
                                        UID = createdRequest.CreatedSegment.UID
                                    };

                                    return result;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Searches the copied elements repository first and the added one second, both through the
        /// repository overload; the first repository with a hit wins.
        /// </summary>
        private static VerticalFrameSegment FindExternalFreeStudSegmentByBeamUid(this TotalFrame frame, string uid)
        {
            VerticalFrameSegment result = null;
            try
            {


                if (String.IsNullOrWhiteSpace(uid) == false && frame.ExternalAdditionalFrameElements != null)
                {
                    // Both collections have the same repository type, so one overload serves both
                    // searches.
                    var copied = frame.FindExternalFreeStudSegmentByBeamUid(uid, frame.ExternalAdditionalFrameElements.CopiedFrameElements);

                    if (copied != null)
                    {
                        return copied;
                    }

                    var addedExternalFrameElements = frame.FindExternalFreeStudSegmentByBeamUid(uid, frame.ExternalAdditionalFrameElements.AddedExternalFrameElements);

                    if (addedExternalFrameElements != null)
                    {
                        return addedExternalFrameElements;
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Checks every copied element's FrameElement for the beam. The loop does not stop at a
        /// match, so when several elements hold the beam, the last one in the list supplies the
        /// UID. A null repository returns null.
        /// </summary>
        public static VerticalFrameSegment FindExternalFreeStudSegmentByBeamUid(this TotalFrame frame, string uid, CopiedFrameElementsRepository copiedFrameElementsRepository)
        {
            VerticalFrameSegment result = null;
            if (copiedFrameElementsRepository != null)
            {


                try
                {
                    foreach (var copiedFramingBeam in copiedFrameElementsRepository.CopiedFrameElements)
                    {
                        try
                        {
                            // The per-element try skips an element with a null FrameElement and
                            // keeps scanning the rest.
                            if (copiedFramingBeam.FrameElement.IsBeamPresent(uid))
                            {
                                result = new VerticalFrameSegment
                                {
                                    UID = copiedFramingBeam.FrameElement.UID
                                };
                            }

                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {

                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first side segment whose curve holds the beam. These side segments are the
        /// wall end studs that FindVerticalSegmentByBeamUid tries first.
        /// </summary>
        public static VerticalFrameSegment SearchWallEndStudByBeamUid(this TotalFrame frame, string beamUid)
        {
            VerticalFrameSegment result = null;
            try
            {
                if (String.IsNullOrWhiteSpace(beamUid) == false)
                {
                    if (frame.SideSegments != null)
                    {
                        foreach (var endStudVertSegment in frame.SideSegments)
                        {
                            try
                            {
                                if (endStudVertSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid))
                                {
                                    result = endStudVertSegment;
                                    return result;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }

            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Matches only the single segment held by MiddleStudManager; comparing the
        /// null-conditional chain with == true turns any null link into a non-match. On a hit, the
        /// block comes from the middle stud ridge settings in the frame's defaults. An exception
        /// while reading those settings is caught, and null is returned.
        /// </summary>
        public static VerticalFrameSegment SearchMiddleStudByBeamUid(this TotalFrame frame, string uid, out CustomConnectionBase customConnection)
        {
            customConnection = null;

            try
            {
                if (String.IsNullOrWhiteSpace(uid) == false && frame != null)
                {
                    if (frame.MiddleStudManager?.Segment?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(uid) == true)
                    {
                        customConnection = frame.DefaultFrameInfo.RidgeSettings.MiddleStudRidge.Block;
                        return frame.MiddleStudManager.Segment;
                    }
                }
            }
            catch
            {

            }

            return null;
        }

    }
}
