/*
 * Works out, per opening and side, whether the sill or header may reach the nearest frame stud
 * beyond it, and records that distance as an additional king-stud offset together with the side's
 * extended flag. ExtendHeaderSillIfNeeded runs the steps in a fixed order: remove studs the
 * trimmer types no longer ask for, clear sides that became invalid, compute offsets for sides not
 * yet extended, optionally insert support studs, and finally remove studs whose opening is gone.
 * Studs created here are found again only by string tags made from a prefix, the side and the
 * opening UID, kept in the frame's AdditionalElementsManager lists. Exceptions are caught and
 * discarded at most levels, so a failure shows only as a false or partial result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Calculate;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.MenuBuilder;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{
    /// <summary>
    /// Extends the sill and header of openings up to the neighbouring vertical studs when the trimmer type requires it.
    /// The result is stored in the opening extension info (IsExtendedLeft / IsExtendedRight).
    /// IsValidOpeningForExtension finds out whether an opening can be extended on a side.
    /// </summary>
    public class ExtendOpeningUtils
    {
        /// <summary>
        /// Static, so every instance shares this switch. When it is false, ExtendOpeningElements
        /// skips all openings and reports no change, but the stud cleanup in
        /// ExtendHeaderSillIfNeeded still runs.
        /// </summary>
        public static bool CalculateOffsetMode = true;

        /// <summary>
        /// Frame being updated. Its AdditionalElementsManager holds the additional and support stud
        /// create data that this class looks up by tag, adds to and deletes from.
        /// </summary>
        private TotalFrame _frame;

        /// <summary>
        /// Plane on which SillLcUnbound intersects the unbound sill or header line with each
        /// vertical stud line.
        /// </summary>
        private FrameDatumPlane _layerPlane;

        /// <summary>
        /// Openings examined by ExtendHeaderSillIfNeeded, AtLeastOneOpeningRequiresExtension and
        /// the deletion of unwanted studs. OpeningOfExtensionTagIsGone checks the frame's own
        /// FrameOpenings instead.
        /// </summary>
        private List<FrameOpening> _frameOpenings;

        private FramingHost _frameHost;

        private Document _doc;

        /// <summary>
        /// ExtendHeaderSillIfNeeded replaces this with a new empty list before each extension run.
        /// Extend appends to it only when it is handed a non-null sill beam.
        /// </summary>
        private List<OpeningHorizontalExtendedTo> _extendedElements = new List<OpeningHorizontalExtendedTo>();

        /// <summary>
        /// Supplies the frame manager and opening boxes that InsertSupportStud passes to the
        /// support stud updaters.
        /// </summary>
        private FramingUpdater _framingUpdater;

        /// <summary>
        /// Keeps the intersection point and stud found on a sill or header line together with the
        /// vertical segment that produced them, so a chosen stud can be traced back to its segment.
        /// </summary>
        private class PointAndElementAndSegment
        {
            public PointAndElement PointAndElement;
            public LineBeamAndSegmentUID Segment;

            public PointAndElementAndSegment(PointAndElement pointAndElement, LineBeamAndSegmentUID segment)
            {
                PointAndElement = pointAndElement;
                Segment = segment;
            }
        }

        /// <summary>
        /// The document is taken from the host, so every Revit query in this class works on the
        /// host's document.
        /// </summary>
        public ExtendOpeningUtils(TotalFrame frame, FrameDatumPlane layerPlane, List<FrameOpening> frameOpenings,
            FramingHost frameHost, FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
            _frameHost = frameHost;
            _frameOpenings = frameOpenings;
            _layerPlane = layerPlane;
            _frame = frame;
            _doc = frameHost.Document;
        }

        /// <summary>
        /// When alreadyExtendedCanAddSupportStuds is true, support studs are inserted for openings
        /// that end up extended once the offsets are computed. When it is false, only offsets and
        /// flags change.
        /// </summary>
        public bool ExtendHeaderSillIfNeeded(bool alreadyExtendedCanAddSupportStuds = false)
        {
            // Stays false unless ExtendOpeningElements reports a change. Resetting flags and
            // inserting support studs do not set it.
            bool changed = false;
            try
            {
                // When the frame's configuration type disallows extensions, the per-opening work
                // is skipped, but the orphaned stud cleanup at the end still runs.
                if (ConfigurationTypeUtils.IsOpeningSillHeaderExtensionsAllowed(_frame.GetConfigurationType()))
                {
                    List<FrameOpening> openingsToExtend = new List<FrameOpening>();

                    // Runs first so that studs whose trimmer type no longer asks for them are gone
                    // before any offsets are recomputed.
                    DeleteAdditionalStuAndSupportStudsOfExtendedOpenings();

                    foreach (var frameOpening in _frameOpenings)
                    {
                        // A side counts as extendable when either its sill or its header may be
                        // extended there.
                        bool canExtendedLeft = IsValidOpeningForExtension(frameOpening, FrameSide.Left);
                        bool canExtendedRight =
                            IsValidOpeningForExtension(frameOpening, FrameSide.Right);

                        var extensionInfo = frameOpening.GetExtensionInfo();

                        // Only a side that is no longer valid is reset. A side that is already
                        // marked extended and is still valid keeps its stored offset, because
                        // Extend writes the offset only for a side whose flag is false.
                        if (canExtendedLeft == false)
                        {
                            if (extensionInfo.IsExtendedLeft)
                            {
                                // A joined opening keeps its left offset on the joined opening's
                                // left king manager, and a single opening keeps it on its own king
                                // studs manager. This mirrors where Extend and ExtendJoinedOpening
                                // write the offset.
                                if (frameOpening.IsJoinedOpening())
                                {
                                    frameOpening.JoinedOpening.LeftKingManager.AdditionalLeftKingsOffset = 0;
                                }
                                else
                                {
                                    frameOpening.KingStudsManager.AdditionalLeftKingsOffset = 0;
                                }

                                extensionInfo.IsExtendedLeft = false;
                            }
                        }

                        if (canExtendedRight == false)
                        {
                            if (extensionInfo.IsExtendedRight)
                            {
                                if (frameOpening.IsJoinedOpening())
                                {
                                    frameOpening.JoinedOpening.RightKingManager.AdditionalRightKingsOffset = 0;
                                }
                                else
                                {
                                    frameOpening.KingStudsManager.AdditionalRightKingsOffset = 0;
                                }

                                extensionInfo.IsExtendedRight = false;
                            }
                        }

                        // An opening with at least one valid side is passed on even when all its
                        // sides are already extended. Extend then still searches studs for it.
                        if (canExtendedLeft || canExtendedRight)
                        {
                            openingsToExtend.Add(frameOpening);
                        }
                    }

                    if (openingsToExtend.Count > 0)
                    {
                        // The additional element lists must exist before extension and support
                        // stud insertion read from them or add to them.
                        _frame.InitAdditionalManagerIfEmpty();

                        _extendedElements = new List<OpeningHorizontalExtendedTo>();
                        // ExtendOpeningElements is evaluated before "|| changed", so it always
                        // runs, whatever changed already holds.
                        changed = ExtendOpeningElements(openingsToExtend, false) || changed;

                        // Support studs are inserted only after all offsets and flags are set,
                        // because insertion checks IsExtendedLeft and IsExtendedRight.
                        if (alreadyExtendedCanAddSupportStuds)
                        {
                            InsertAdditionalStudsAndSupportStudsIfNeeded(openingsToExtend, true);
                        }
                    }
                }

                // Runs on every call, outside the configuration check, and removes studs tagged
                // with an opening UID the frame no longer has.
                DeleteAdditionalStudsAndSupportStudsIfOpeningsDisapeared();
            }
            catch
            {
            }

            // Exceptions are swallowed, so the result is whatever changed held when one was
            // thrown. A failure partway through can return false after some openings were already
            // modified.
            return changed;
        }

        /// <summary>
        /// Stops at the first opening with a valid side, and an empty opening list yields false.
        /// Unlike ExtendHeaderSillIfNeeded, it ignores the configuration type and changes nothing.
        /// </summary>
        public bool AtLeastOneOpeningRequiresExtension()
        {
            foreach (var frameOpening in _frameOpenings)
            {
                bool canExtendedLeftRight = IsValidOpeningForExtension(frameOpening, FrameSide.Left) ||
                                            IsValidOpeningForExtension(frameOpening, FrameSide.Right);
                if (canExtendedLeftRight)
                {
                    return canExtendedLeftRight;
                }
            }

            return false;
        }

        /// <summary>
        /// For a single opening, all conditions must hold. The trimmer type must require extension
        /// for this side and stud type, the king manager must have studs on that side, and the
        /// trimmer manager must let the bottom (sill) or the top (header) pass through.
        /// </summary>
        public bool IsValidOpeningForExtension(FrameOpening fOpening, FrameSide side, StudType studType)
        {
            if (fOpening.IsJoinedOpening())
            {
                // A joined opening is judged only by its outer trimmer and king managers on the
                // requested side.
                return IsValidJoinedOpeningForExtension(fOpening.JoinedOpening, side, studType);
            }

            bool valid = fOpening.TrimmerStudsManager.CustomTrimmerType.IsExtendSillAndHeaderRequired(side, studType) &&
                         fOpening.GetCustomKingManager(_doc, _frame).HasCount(side) &&
                         fOpening.IsJoinedOpening() == false;

            // StudType.SillStud checks the bottom. Any other stud type, not only HeaderStud,
            // checks the top against the standard header stud type from global settings.
            if (studType == StudType.SillStud)
            {
                valid = valid && fOpening.TrimmerStudsManager.BottomCanPassThrough(_doc, side);
            }
            else
            {
                valid = valid && fOpening.TrimmerStudsManager.TopCanPassThrough(_doc,
                    GLOBAL_SETTINGS.StandartHeaderStudType, side);
            }

            return valid;
        }

        /// <summary>
        /// For Left, the joined opening's left trimmer and king managers decide, and any other side
        /// value uses the right ones. The king side needs a custom connection with defined beams,
        /// rather than a king count as for single openings.
        /// </summary>
        private bool IsValidJoinedOpeningForExtension(JoinedFrameOpening jOpening,
            FrameSide side, StudType studType)
        {
            bool valid = false;
            if (side == FrameSide.Left)
            {
                valid = jOpening.LeftTrimmerManager.CustomTrimmerType.IsExtendSillAndHeaderRequired(side, studType) &&
                        jOpening.LeftKingManager.CustomKingType.GetCustomConnection(true).HasDefinedBeams();
                if (studType == StudType.SillStud)
                {
                    valid = valid && jOpening.LeftTrimmerManager.BottomCanPassThrough(_doc, side);
                }
                else
                {
                    valid = valid && jOpening.LeftTrimmerManager.TopCanPassThrough(_doc,
                        GLOBAL_SETTINGS.StandartHeaderStudType, side);
                }
            }
            else
            {
                valid = jOpening.RightTrimmerManager.CustomTrimmerType.IsExtendSillAndHeaderRequired(side, studType) &&
                        jOpening.RightKingManager.CustomKingType.GetCustomConnection(true).HasDefinedBeams();
                if (studType == StudType.SillStud)
                {
                    valid = valid && jOpening.RightTrimmerManager.BottomCanPassThrough(_doc, side);
                }
                else
                {
                    valid = valid && jOpening.RightTrimmerManager.TopCanPassThrough(_doc,
                        GLOBAL_SETTINGS.StandartHeaderStudType, side);
                }
            }

            return valid;
        }

        /// <summary>
        /// Example: a side whose sill may not pass but whose header may still returns true, so
        /// callers treat that side as extendable.
        /// </summary>
        public bool IsValidOpeningForExtension(FrameOpening fOpening, FrameSide side)
        {
            return IsValidOpeningForExtension(fOpening, side, StudType.SillStud) ||
                   IsValidOpeningForExtension(fOpening, side, StudType.HeaderStud);
        }

        public bool IsValidOpeningForExtension(JoinedFrameOpening fOpening, FrameSide side)
        {
            return IsValidJoinedOpeningForExtension(fOpening, side, StudType.SillStud) ||
                   IsValidJoinedOpeningForExtension(fOpening, side, StudType.HeaderStud);
        }

        /// <summary>
        /// Groups are deleted whole. For each matching entry, DeleteGroup is set and every create
        /// data sharing its GroupUid is handed to the group updater.
        /// </summary>
        private void DeleteAdditionalStudsAndSupportStudsIfOpeningsDisapeared()
        {
            try
            {
                // Null-conditional access leaves the result null when the frame, its manager or
                // its list is missing, and then the loop is skipped.
                var addSegsExtendedOpenings =
                    _frame?.AdditionalElementsManager?.Vertical?.FindAll(IsAdditionalStudFromOpeningHorizontalExtension);
                if (addSegsExtendedOpenings != null)
                {
                    foreach (var additionalStudExtendedOpening in addSegsExtendedOpenings)
                    {
                        // A failure on one additional stud skips only that stud. The support stud
                        // loop below has no per-item catch, so an exception there ends the
                        // remaining support studs through the outer catch.
                        try
                        {
                            if (OpeningOfExtensionTagIsGone(additionalStudExtendedOpening.AdditionalElementTag))
                            {
                                additionalStudExtendedOpening.DeleteGroup = true;

                                new AdditionalStudUpdater(_frameHost.Document)
                                    .DeleteAdditionalVerticalGroupIfDeleteNeeded(_frame,
                                        new MyGrouping<string, AdditionalVerticalCreateData>(
                                            additionalStudExtendedOpening.GroupUid,
                                            _frame?.AdditionalElementsManager?.Vertical?.FindAll(x =>
                                                x.GroupUid == additionalStudExtendedOpening.GroupUid)));
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // Support studs are found by their own tag prefix, which differs from the
                // additional stud prefix.
                var supportSegsExtendedOpenings =
                    _frame?.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(IsSupportStudFromOpeningHorizontalExtension);
                if (supportSegsExtendedOpenings != null)
                {
                    foreach (var supportStudExtendedOpening in supportSegsExtendedOpenings)
                    {
                        if (OpeningOfExtensionTagIsGone(supportStudExtendedOpening.AdditionalElementTag))
                        {
                            supportStudExtendedOpening.DeleteGroup = true;

                            AdditionalVerticalSupportStudGroupUpdater
                                .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                    new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(
                                        supportStudExtendedOpening.GroupUid,
                                        _frame.AdditionalElementsManager.VerticalSupportStuds.FindAll(x =>
                                            x.GroupUid == supportStudExtendedOpening.GroupUid)));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A stud added for an opening's extension carries the opening's UID after the first '-'
        /// of its tag; true when the frame no longer has that opening.
        /// </summary>
        private bool OpeningOfExtensionTagIsGone(string additionalElementTag)
        {
            // Example: in "SupportStudFromOpeningHorizontalExtension.Left.OpeningUid-abc" the
            // first '-' is the one after "OpeningUid", because the prefix and side parts contain
            // none. The UID read is therefore "abc", including any dashes inside the UID itself.
            int index = additionalElementTag.IndexOf('-');
            // A tag without '-' is treated as still having its opening, so that stud is kept.
            if (index == -1)
                return false;

            string openingUid = additionalElementTag.Substring(index + 1);
            // The UID is compared against the frame's FrameOpenings, not against the opening list
            // passed to the constructor.
            return !_frame.FrameOpenings.Any(x => x.OpeningInfo.OpeningUID == openingUid);
        }

        /// <summary>
        /// A single opening goes through Extend once. A joined opening goes through
        /// ExtendJoinedOpening twice: once with the most-left opening's lines for the left side and
        /// once with the most-right opening's lines for the right. The result is true when any call
        /// reports a change.
        /// </summary>
        private bool ExtendOpeningElements(List<FrameOpening> openingsToExtend,
            bool onlyCalculateDataDoNotExtendPhysically)
        {
            bool changed = false;

            // The document is regenerated before stud geometry is read, so the vertical lines
            // below come from the regenerated model.
            DocumentRefreshUtils.RegenerateDocument(_doc);
            // Opening lines are excluded here, so only frame studs and vertical noggings can be
            // extension targets.
            List<LineBeamAndSegmentUID> allVerticalRealBeamLines = GetVerticalSegmentToExtendOpeningsTo(_frame, _doc, false);

            XYZ rightToLeftDirectionUnit = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate();

            bool? extendOpeningsAboveWall =
                _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins;

            foreach (var opening in openingsToExtend)
            {
                // With CalculateOffsetMode false, the body is skipped for every opening and the
                // method returns false.
                if (CalculateOffsetMode)
                {
                    if (opening.IsJoinedOpening())
                    {
                        // Both joined calls pass StudType.SillStud. Each relies on the header-line
                        // fallback inside ExtendJoinedOpening when the sill line meets no stud.
                        if (ExtendJoinedOpening(allVerticalRealBeamLines, null, opening.JoinedOpening,
                                StudType.SillStud,
                                opening.JoinedOpening.GetMostLeftOpening().OpeningInfo
                                    .GetBottomLine(_frame.CommonWallFrameInfo.FrameV),
                                opening.JoinedOpening.GetMostLeftOpening().OpeningInfo
                                    .GetTopLine(_frame.CommonWallFrameInfo.FrameV), true))
                        {
                            changed = true;
                        }

                        if (ExtendJoinedOpening(allVerticalRealBeamLines, null, opening.JoinedOpening,
                                StudType.SillStud,
                                opening.JoinedOpening.GetMostRightOpening().OpeningInfo
                                    .GetBottomLine(_frame.CommonWallFrameInfo.FrameV),
                                opening.JoinedOpening.GetMostRightOpening().OpeningInfo
                                    .GetTopLine(_frame.CommonWallFrameInfo.FrameV), false))
                        {
                            changed = true;
                        }
                    }
                    else
                    {
                        // Extend receives a null sill beam here, so it never records an
                        // OpeningHorizontalExtendedTo entry from this call.
                        if (Extend(allVerticalRealBeamLines, null, opening, StudType.SillStud,
                                opening.OpeningInfo.GetBottomLine(_frame.CommonWallFrameInfo.FrameV),
                                opening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV)))
                        {
                            changed = true;
                        }
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Starts from the default fetch settings with two changes: support studs tagged by this
        /// extension are filtered out, so they are never targets, and vertical noggings are
        /// included. When includeOpenings is false, opening vertical lines are dropped as well.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetVerticalSegmentToExtendOpeningsTo(
            TotalFrame frame, Document doc, bool includeOpenings = true)
        {
            var vls = FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();
            // The filter returns false only for support stud data carrying the extension tag
            // prefix. Every other object passes.
            vls.Filter = FilterOutAdditionalSupportsExtrendedStuds;
            vls.VerticalNoggings = true;

            if (!includeOpenings)
            {
                vls.OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetNoneSettings();
            }

            List<LineBeamAndSegmentUID> allVerticalRealBeamLines =
                frame.GetVerticalLinesAndBeams(doc, null, vls);
            return allVerticalRealBeamLines;
        }

        /// <summary>
        /// For each opening and side whose trimmer type no longer asks for an additional or support
        /// stud when extended, the existing stud with that side's tag is marked for deletion and
        /// its whole group is removed. Sides whose type still asks for a stud are left alone.
        /// </summary>
        private void DeleteAdditionalStuAndSupportStudsOfExtendedOpenings()
        {
            try
            {
                foreach (var opening in _frameOpenings)
                {
                    // Additional studs are checked with the opening's TrimmerStudsManager for both
                    // single and joined openings. Both tags are looked up together, but only the
                    // stud on the side being checked is deleted.
                    if (opening.TrimmerStudsManager.CustomTrimmerType.IsInsertAdditionalStudIfExtended(FrameSide.Left) ==
                        false)
                    {
                        GetOpeningAdditionalStuds(_frame, opening, out var existingLeft, out var existingRight);
                        if (existingLeft != null)
                        {
                            existingLeft.DeleteGroup = true;

                            new AdditionalStudUpdater(_frameHost.Document)
                                .DeleteAdditionalVerticalGroupIfDeleteNeeded(_frame,
                                    new MyGrouping<string, AdditionalVerticalCreateData>(existingLeft.GroupUid,
                                        _frame.AdditionalElementsManager?.Vertical?.FindAll(x =>
                                            x.GroupUid == existingLeft.GroupUid)));
                        }
                    }

                    if (opening.TrimmerStudsManager.CustomTrimmerType.IsInsertAdditionalStudIfExtended(
                            FrameSide.Right) == false)
                    {
                        GetOpeningAdditionalStuds(_frame, opening, out var existingLeft, out var existingRight);
                        if (existingRight != null)
                        {
                            existingRight.DeleteGroup = true;

                            new AdditionalStudUpdater(_frameHost.Document)
                                .DeleteAdditionalVerticalGroupIfDeleteNeeded(_frame,
                                    new MyGrouping<string, AdditionalVerticalCreateData>(existingRight.GroupUid,
                                        _frame.AdditionalElementsManager.Vertical.FindAll(x =>
                                            x.GroupUid == existingRight.GroupUid)));
                        }
                    }

                    // Unlike additional studs, support studs on a joined opening are checked with
                    // the joined opening's own left and right trimmer managers.
                    if (opening.IsJoinedOpening() == false)
                    {
                        if (opening.TrimmerStudsManager.CustomTrimmerType.IsInsertSupportStudIfExtended(
                                FrameSide.Left) == false)
                        {
                            GetOpeningSupportStuds(_frame, opening, out var existingLeft, out var existingRight);

                            if (existingLeft != null)
                            {
                                existingLeft.DeleteGroup = true;

                                AdditionalVerticalSupportStudGroupUpdater
                                    .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                        new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(
                                            existingLeft.GroupUid,
                                            _frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x =>
                                                x.GroupUid == existingLeft.GroupUid)));
                            }
                        }

                        if (opening.TrimmerStudsManager.CustomTrimmerType.IsInsertSupportStudIfExtended(
                                FrameSide.Right) == false)
                        {
                            GetOpeningSupportStuds(_frame, opening, out var existingLeft, out var existingRight);

                            if (existingRight != null)
                            {
                                existingRight.DeleteGroup = true;

                                AdditionalVerticalSupportStudGroupUpdater
                                    .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                        new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(
                                            existingRight.GroupUid,
                                            _frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x =>
                                                x.GroupUid == existingRight.GroupUid)));
                            }
                        }
                    }
                    else
                    {
                        if (opening.JoinedOpening.LeftTrimmerManager.CustomTrimmerType
                                .IsInsertSupportStudIfExtended(FrameSide.Left) == false)
                        {
                            GetOpeningSupportStuds(_frame, opening, out var existingLeft, out var existingRight);
                            if (existingLeft != null)
                            {
                                existingLeft.DeleteGroup = true;

                                AdditionalVerticalSupportStudGroupUpdater
                                    .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                        new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(
                                            existingLeft.GroupUid,
                                            _frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x =>
                                                x.GroupUid == existingLeft.GroupUid)));
                            }
                        }

                        if (opening.JoinedOpening.RightTrimmerManager.CustomTrimmerType
                                .IsInsertSupportStudIfExtended(FrameSide.Right) == false)
                        {
                            GetOpeningSupportStuds(_frame, opening, out var existingLeft, out var existingRight);
                            if (existingRight != null)
                            {
                                existingRight.DeleteGroup = true;

                                AdditionalVerticalSupportStudGroupUpdater
                                    .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                        new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(
                                            existingRight.GroupUid,
                                            _frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x =>
                                                x.GroupUid == existingRight.GroupUid)));
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up each side by the tag built from the side and an opening UID. A joined opening
        /// uses its most-left opening's UID for the left tag and its most-right opening's UID for
        /// the right. Either output is null when no entry has the tag, or when the frame has no
        /// manager or vertical list.
        /// </summary>
        public static void GetOpeningAdditionalStuds(TotalFrame frame, FrameOpening frameOpening,
            out AdditionalVerticalCreateData existingLeft, out AdditionalVerticalCreateData existingRight)
        {
            if (frameOpening.IsJoinedOpening())
            {
                string tagLeft = GetAdditionalStudTag(FrameSide.Left,
                    frameOpening.JoinedOpening.GetMostLeftOpening().OpeningInfo.OpeningUID);
                string tagRight = GetAdditionalStudTag(FrameSide.Right,
                    frameOpening.JoinedOpening.GetMostRightOpening().OpeningInfo.OpeningUID);

                existingLeft =
                    frame.AdditionalElementsManager?.Vertical?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagLeft);
                existingRight =
                    frame.AdditionalElementsManager?.Vertical?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagRight);
            }
            else
            {
                string tagLeft = GetAdditionalStudTag(FrameSide.Left, frameOpening.OpeningInfo.OpeningUID);
                string tagRight = GetAdditionalStudTag(FrameSide.Right, frameOpening.OpeningInfo.OpeningUID);

                existingLeft =
                    frame.AdditionalElementsManager?.Vertical?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagLeft);
                existingRight =
                    frame.AdditionalElementsManager?.Vertical?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagRight);
            }
        }

        /// <summary>
        /// Same lookup as GetOpeningAdditionalStuds, but over the support stud list and with
        /// support stud tags. The first match wins if several entries share a tag.
        /// </summary>
        public static void GetOpeningSupportStuds(TotalFrame frame, FrameOpening frameOpening,
            out AdditionalVerticalAdditionalStudCreateData existingLeft,
            out AdditionalVerticalAdditionalStudCreateData existingRight)
        {
            if (frameOpening.IsJoinedOpening())
            {
                string tagLeft =
                    GetSupportStudTag(FrameSide.Left,
                        frameOpening.JoinedOpening.GetMostLeftOpening().OpeningInfo.OpeningUID);
                string tagRight = GetSupportStudTag(FrameSide.Right,
                    frameOpening.JoinedOpening.GetMostRightOpening().OpeningInfo.OpeningUID);

                existingLeft =
                    frame.AdditionalElementsManager?.VerticalSupportStuds?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagLeft);
                existingRight =
                    frame.AdditionalElementsManager?.VerticalSupportStuds?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagRight);
            }
            else
            {
                string tagLeft = GetSupportStudTag(FrameSide.Left, frameOpening.OpeningInfo.OpeningUID);
                string tagRight = GetSupportStudTag(FrameSide.Right, frameOpening.OpeningInfo.OpeningUID);

                existingLeft =
                    frame.AdditionalElementsManager?.VerticalSupportStuds?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagLeft);
                existingRight =
                    frame.AdditionalElementsManager?.VerticalSupportStuds?.FirstOrDefault(x =>
                        x.AdditionalElementTag == tagRight);
            }
        }

        /// <summary>
        /// Finds the nearest frame stud beyond each end of the opening's sill line, or of its
        /// header line when the sill line meets none. For each valid side not yet extended, it
        /// stores the distance to that stud as the king offset and sets the flag. Returns true when
        /// a stud was found on either side, even if nothing new was written.
        /// </summary>
        private bool Extend(List<LineBeamAndSegmentUID> allVerticalRealBeamLines,
            FamilyInstance sillBeam, FrameOpening fOpening, StudType studType, Line sillLc, Line headerLc)
        {
            XYZ start;
            XYZ end;

            bool changed = false;

            try
            {
                // A locked sill beam stops the whole method with no change.
                if (BeamCreator.IsBeamLocked(sillBeam))
                {
                    return false;
                }

                // The sill line is made unbound so that studs beyond its ends still produce
                // intersection points.
                List<PointAndElementAndSegment> pointAndVerticalBeam =
                    SillLcUnbound(allVerticalRealBeamLines, sillLc, out Line sillLcUnbound);
                if (pointAndVerticalBeam.Count == 0)
                {
                    // After this fallback, the start, end and projections below are all taken from
                    // the header line.
                    sillLc = headerLc;
                    pointAndVerticalBeam = SillLcUnbound(allVerticalRealBeamLines, sillLc, out sillLcUnbound);
                }

                start = CurveUtils.GetEndPoint(sillLc, 0);
                end = CurveUtils.GetEndPoint(sillLc, 1);

                PointAndElementAndSegment leftPointAndVerticalBeam = null;
                PointAndElementAndSegment rightPointAndVerticalBeam = null;
                // At least two intersections are needed for the search. With exactly one, no side
                // is chosen and the method returns false.
                if (pointAndVerticalBeam.Count > 1)
                {
                    // Beams belonging to the opening itself are gathered so they can be skipped as
                    // targets.
                    List<FamilyInstance> fOpeningAllBeams =
                        fOpening.GetAllBeams(_doc, false, false);

                    try
                    {
                        // Each candidate is measured from the start point along the negated
                        // LeftToRight direction. Candidates with a negative signed distance are
                        // dropped, and the rest are taken nearest first.
                        foreach (var byDist in pointAndVerticalBeam.Select(verctical => new
                                 {
                                     verctical,
                                     distance = start.GetDistanceWithSign(verctical.PointAndElement.Point,
                                         _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())
                                 }).Where(a => a.distance > 0 || DoubleUtilities.IsDoublesEqual(a.distance, 0))
                                     .OrderBy(a => (double)a.distance).Select(a => new
                                     {
                                         a.verctical,
                                         distance = (double)a.distance
                                     }))
                        {
                            bool haveThisBeam = fOpeningAllBeams.Any(x =>
                                x.Id.IntOrLong() == byDist.verctical.PointAndElement.Element.Id.IntOrLong());
                            // A stud at zero distance is taken only if it is not one of the
                            // opening's own beams. For example, an opening beam lying exactly at
                            // the start is skipped, and the next stud outward that is not the
                            // opening's is chosen.
                            if (DoubleUtilities.IsDoublesEqual(byDist.distance, 0))
                            {
                                if (haveThisBeam)
                                {
                                    continue;
                                }
                                else
                                {
                                    leftPointAndVerticalBeam = byDist.verctical;
                                    break;
                                }
                            }
                            else if (haveThisBeam == false)
                            {
                                leftPointAndVerticalBeam = byDist.verctical;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        // Same search from the end point along LeftToRight, to find the right-hand
                        // stud.
                        foreach (var byDist in pointAndVerticalBeam.Select(verctical => new
                                 {
                                     verctical,
                                     distance = end.GetDistanceWithSign(verctical.PointAndElement.Point,
                                         _frame.CommonWallFrameInfo.FrameV.LeftToRight)
                                 }).Where(a => a.distance > 0 || DoubleUtilities.IsDoublesEqual(a.distance, 0))
                                     .OrderBy(a => (double)a.distance).Select(a => new
                                     {
                                         a.verctical,
                                         distance = (double)a.distance
                                     }))
                        {
                            bool haveThisBeam = fOpeningAllBeams.Any(x =>
                                x.Id.IntOrLong() == byDist.verctical.PointAndElement.Element.Id.IntOrLong());
                            if (DoubleUtilities.IsDoublesEqual(byDist.distance, 0))
                            {
                                if (haveThisBeam)
                                {
                                    continue;
                                }
                                else
                                {
                                    rightPointAndVerticalBeam = byDist.verctical;
                                    break;
                                }
                            }
                            else if (haveThisBeam == false)
                            {
                                rightPointAndVerticalBeam = byDist.verctical;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (pointAndVerticalBeam.Count > 0)
                {
                    if (leftPointAndVerticalBeam != null || rightPointAndVerticalBeam != null)
                    {
                        changed = true;

                        if (leftPointAndVerticalBeam != null)
                        {
                            PointAndElement pointAndElement = leftPointAndVerticalBeam
                                .PointAndElement;
                            // The left end moves to the stud's point projected onto the unbound
                            // line. If the projection is null, the original start is kept.
                            start = ProjectionUtils.GetPointProjected(sillLcUnbound,
                                pointAndElement.Point) ?? start;
                        }

                        if (rightPointAndVerticalBeam != null)
                        {
                            PointAndElement pointAndElement = rightPointAndVerticalBeam
                                .PointAndElement;
                            end = ProjectionUtils.GetPointProjected(sillLcUnbound,
                                pointAndElement.Point) ?? end;
                        }

                        bool changedCurr = false;
                        // Only a side that is not yet extended and is still valid gets written, so
                        // an existing offset is never recomputed here.
                        if ((fOpening.OpeningInfo.ExtensionInfo.IsExtendedLeft == false) &
                            IsValidOpeningForExtension(fOpening,
                                FrameSide.Left))
                        {
                            // When the side is valid but no stud was found on it, the offset stays
                            // 0 and the side is still marked extended.
                            double a = 0;
                            if (leftPointAndVerticalBeam != null)
                            {
                                // Offset is the distance along LeftToRight from the new start to
                                // the top line's first end, minus half of the stud's GetB(), the
                                // left trimmer offset width, and the king width without its first
                                // element. Example: 1.5 − 0.15/2 − 0.1 − 0.2 = 1.125.
                                a = start
                                        .GetDistance(fOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV)
                                            .GetEndPoint(0), _frame.CommonWallFrameInfo.FrameV.LeftToRight) -
                                    leftPointAndVerticalBeam.PointAndElement.Element.GetB() / 2 -
                                    fOpening.TrimmerStudsManager.GetOffsetWidth(FrameSide.Left) -
                                    fOpening.GetCustomKingManager(_doc, _frame)
                                        .GetWidthWithoutFirstElement(FrameSide.Left);
                            }

                            fOpening.KingStudsManager.AdditionalLeftKingsOffset = a;
                            fOpening.OpeningInfo.ExtensionInfo.IsExtendedLeft = true;

                            changedCurr = true;
                        }

                        if ((fOpening.OpeningInfo.ExtensionInfo.IsExtendedRight == false) &
                            IsValidOpeningForExtension(fOpening,
                                FrameSide.Right))
                        {
                            double a = 0;
                            if (rightPointAndVerticalBeam != null)
                            {
                                // Mirrors the left side: the distance from the new end to the top
                                // line's second end, less half of GetB(), the right trimmer offset
                                // width, and the right king width without its first element.
                                a = end.GetDistance(fOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV)
                                        .GetEndPoint(1), _frame.CommonWallFrameInfo.FrameV.LeftToRight) -
                                    rightPointAndVerticalBeam.PointAndElement.Element.GetB() / 2 -
                                    fOpening.TrimmerStudsManager.GetOffsetWidth(FrameSide.Right) -
                                    fOpening.GetCustomKingManager(_doc, _frame)
                                        .GetWidthWithoutFirstElement(FrameSide.Right);
                            }

                            fOpening.KingStudsManager.AdditionalRightKingsOffset = a;
                            fOpening.OpeningInfo.ExtensionInfo.IsExtendedRight = true;

                            changedCurr = true;
                        }

                        // Returning here skips the _extendedElements record whenever a flag was
                        // newly set.
                        if (changedCurr)
                        {
                            return true;
                        }

                        // A record is added only when a sill beam was supplied and no side was
                        // newly extended. Its segment uses "-1" as the UID.
                        if (sillBeam != null)
                        {
                            PointAndElement leftElement = null;
                            PointAndElement rightElement = null;
                            if (leftPointAndVerticalBeam != null)
                            {
                                leftElement = leftPointAndVerticalBeam.PointAndElement;
                            }

                            if (rightPointAndVerticalBeam != null)
                            {
                                rightElement = rightPointAndVerticalBeam.PointAndElement;
                            }

                            _extendedElements.Add(new OpeningHorizontalExtendedTo(fOpening,
                                leftElement, rightElement, new LineBeamAndSegmentUID(sillLc, "-1", sillBeam, studType)));
                        }

                        // Returns true even though no flag changed, because a target stud was
                        // found.
                        return true;
                    }
                }
            }
            catch
            {
            }

            return changed;
        }

        /// <summary>
        /// Works like Extend for a joined opening, but isLeft limits it to one side: true writes
        /// only the left offset on the left king manager, and false writes only the right. Unlike
        /// Extend, it returns true only when a flag was newly set, and it measures to the sill or
        /// header line's own ends rather than to the top line.
        /// </summary>
        private bool ExtendJoinedOpening(List<LineBeamAndSegmentUID> allVerticalRealBeamLines, FamilyInstance sillBeam,
            JoinedFrameOpening fOpening, StudType studType, Line sillLc, Line headerLc, bool isLeft)
        {
            XYZ start;
            XYZ end;

            bool changed = false;
            try
            {
                if (BeamCreator.IsBeamLocked(sillBeam))
                {
                    return false;
                }

                List<PointAndElementAndSegment> pointAndVerticalBeam =
                    SillLcUnbound(allVerticalRealBeamLines, sillLc, out Line sillLcUnbound);
                if (pointAndVerticalBeam.Count == 0)
                {
                    sillLc = headerLc;
                    pointAndVerticalBeam = SillLcUnbound(allVerticalRealBeamLines, sillLc, out sillLcUnbound);
                }

                // Start and end are read, and sides are searched, only when two or more
                // intersections exist.
                if (pointAndVerticalBeam.Count > 1)
                {
                    start = CurveUtils.GetEndPoint(sillLc, 0);
                    end = CurveUtils.GetEndPoint(sillLc, 1);

                    PointAndElementAndSegment leftPointAndVerticalBeam = null;
                    PointAndElementAndSegment rightPointAndVerticalBeam = null;

                    List<FamilyInstance> fOpeningAllBeams =
                        fOpening.GetAllBeams(_doc, false, false);

                    try
                    {
                        var ordered = pointAndVerticalBeam.Select(verctical => new
                        {
                            verctical,
                            distance = start.GetDistanceWithSign(verctical.PointAndElement.Point,
                                _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())
                        }).Where(a => a.distance > 0 || DoubleUtilities.IsDoublesEqual(a.distance, 0)).OrderBy(a => (double)a.distance).Select(
                            a => new
                            {
                                a.verctical,
                                distance = (double)a.distance
                            });

                        // The LINQ query is lazy, so Count and the foreach below each run it.
                        if (ordered.Count() > 0)
                        {
                            foreach (var byDist in ordered)
                            {
                                bool haveThisBeam = fOpeningAllBeams.Any(x =>
                                    x.Id.IntOrLong() == byDist.verctical.PointAndElement.Element.Id.IntOrLong());

                                if (DoubleUtilities.IsDoublesEqual(byDist.distance, 0))
                                {
                                    if (haveThisBeam)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        leftPointAndVerticalBeam = byDist.verctical;
                                        break;
                                    }
                                }
                                else if (haveThisBeam == false)
                                {
                                    leftPointAndVerticalBeam = byDist.verctical;
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        var ordered = pointAndVerticalBeam.Select(verctical => new
                            {
                                verctical,
                                distance = end.GetDistanceWithSign(verctical.PointAndElement.Point,
                                    _frame.CommonWallFrameInfo.FrameV.LeftToRight)
                            }).Where(a => a.distance > 0 || DoubleUtilities.IsDoublesEqual(a.distance, 0)).OrderBy(a => (double)a.distance)
                            .Select(a => new
                            {
                                a.verctical,
                                distance = (double)a.distance
                            });

                        if (ordered != null && ordered.Count() > 0)
                        {
                            foreach (var byDist in ordered)
                            {
                                bool haveThisBeam = fOpeningAllBeams.Any(x =>
                                    x.Id.IntOrLong() == byDist.verctical.PointAndElement.Element.Id.IntOrLong());

                                if (DoubleUtilities.IsDoublesEqual(byDist.distance, 0))
                                {
                                    if (haveThisBeam)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        rightPointAndVerticalBeam = byDist.verctical;
                                        break;
                                    }
                                }
                                else if (haveThisBeam == false)
                                {
                                    rightPointAndVerticalBeam = byDist.verctical;
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    if (leftPointAndVerticalBeam != null || rightPointAndVerticalBeam != null)
                    {
                        if (leftPointAndVerticalBeam != null)
                        {
                            PointAndElement pointAndElement = leftPointAndVerticalBeam
                                .PointAndElement;
                            start = ProjectionUtils.GetPointProjected(sillLcUnbound,
                                pointAndElement.Point) ?? start;
                        }

                        if (rightPointAndVerticalBeam != null)
                        {
                            PointAndElement pointAndElement = rightPointAndVerticalBeam
                                .PointAndElement;
                            end = ProjectionUtils.GetPointProjected(sillLcUnbound,
                                pointAndElement.Point) ?? end;
                        }

                        bool changedCurr = false;
                        // The side must not already be extended, must be valid, and must match
                        // isLeft. An existing offset therefore stays untouched.
                        if ((fOpening.ExtensionInfo.IsExtendedLeft == false) &
                            IsValidOpeningForExtension(fOpening, FrameSide.Left) &
                            isLeft)
                        {
                            double a = 0;
                            if (leftPointAndVerticalBeam != null)
                            {
                                // Example: start lies 2.0 from the line's first end, GetB() is
                                // 0.15, the trimmer offset is 0.1 and the king width is 0.2,
                                // giving 2.0 − 0.075 − 0.1 − 0.2 = 1.625.
                                a = start.GetDistance(sillLc.GetEndPoint(0),
                                        _frame.CommonWallFrameInfo.FrameV.LeftToRight) -
                                    leftPointAndVerticalBeam.PointAndElement.Element.GetB() / 2 -
                                    fOpening.LeftTrimmerManager.GetOffsetWidth(FrameSide.Left) -
                                    fOpening.GetMostLeftKingManager(_doc, _frame)
                                        .GetWidthWithoutFirstElement(FrameSide.Left);
                            }

                            fOpening.LeftKingManager.AdditionalLeftKingsOffset = a;
                            fOpening.ExtensionInfo.IsExtendedLeft = true;

                            changedCurr = true;
                            changed = true;
                        }

                        if ((fOpening.ExtensionInfo.IsExtendedRight == false) & IsValidOpeningForExtension(
                                fOpening,
                                FrameSide.Right) & isLeft == false)
                        {
                            double a = 0;
                            if (rightPointAndVerticalBeam != null)
                            {
                                a = end.GetDistance(sillLc.GetEndPoint(1),
                                        _frame.CommonWallFrameInfo.FrameV.LeftToRight) -
                                    rightPointAndVerticalBeam.PointAndElement.Element.GetB() / 2 -
                                    fOpening.RightTrimmerManager.GetOffsetWidth(FrameSide.Right) -
                                    fOpening.GetMostRightKingManager(_doc, _frame)
                                        .GetWidthWithoutFirstElement(FrameSide.Right);
                            }

                            fOpening.RightKingManager.AdditionalRightKingsOffset = a;
                            fOpening.ExtensionInfo.IsExtendedRight = true;

                            changedCurr = true;
                            changed = true;
                        }

                        if (changedCurr)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return changed;
        }

        /// <summary>
        /// Returns one entry for each vertical segment whose line meets the unbound line on the
        /// layer plane, in input order. Segments with no intersection point are left out. The
        /// unbound line goes back through the out parameter for later projections.
        /// </summary>
        private List<PointAndElementAndSegment> SillLcUnbound(List<LineBeamAndSegmentUID> allVerticalRealBeamLines,
            Line sillLc, out Line sillLcUnbound)
        {
            sillLcUnbound = sillLc.MakeLineUnbound();

            List<PointAndElementAndSegment> pointAndVerticalBeam = new List<PointAndElementAndSegment>();
            foreach (var seg1 in allVerticalRealBeamLines)
            {
                XYZ pointIntersect = _layerPlane.GetLinesIntersectionPointOnPlane(sillLcUnbound, seg1.SegmentLine);
                if (pointIntersect != null)
                {
                    pointAndVerticalBeam.Add(new PointAndElementAndSegment(
                        new PointAndElement(pointIntersect, seg1.SegmentBeam, seg1.TypeOfStud), seg1));
                }
            }

            return pointAndVerticalBeam;
        }

        /// <summary>
        /// True only when every input is present and the created segment's beam manager holds the
        /// element's UniqueId. Nulls or an exception give false.
        /// </summary>
        private bool IsLockFromElementEqualToThisAdditionalStud(PointAndElement newStart,
            AdditionalVerticalCreateData createData)
        {
            try
            {
                if (newStart != null && newStart.Element != null && createData != null &&
                    createData.CreatedSegment != null)
                {
                    return createData.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(newStart.Element
                        .UniqueId);
                }
            }
            catch
            {
            }

            return false;
        }

        private bool InsertSupportStud(FamilyInstance sill, FamilyInstance header, FamilyInstance leftKing,
            FamilyInstance rightKing, FrameSide side, string openingUid, bool insertOnEnd = false)
        {
            bool changed = false;
            try
            {
                // Only the king on the requested side is used. The other king argument is ignored.
                FamilyInstance king = leftKing;
                if (side == FrameSide.Right)
                {
                    king = rightKing;
                }

                string tag = GetSupportStudTag(side, openingUid);

                Line sillLc = LocationUtils.GetLocationCurveLine(sill);
                Line headerLc = LocationUtils.GetLocationCurveLine(header);

                Line insertToLc = sillLc;
                // The end offset is measured on the shorter of the sill and header lines.
                if (headerLc.ApproximateLength < sillLc.ApproximateLength)
                {
                    insertToLc = headerLc;
                }

                AdditionalVerticalCreateData aditData =
                    new AdditionalVerticalCreateData(_frame.AdditionalElementsManager
                        ?.AdditionalVerElementSettings);
                // An existing support stud with the same tag is reused, so repeated calls update
                // it instead of adding a duplicate.
                AdditionalVerticalAdditionalStudCreateData existing =
                    _frame.AdditionalElementsManager
                        ?.VerticalSupportStuds
                        .FirstOrDefault(x => x.AdditionalElementTag == tag);
                if (existing != null)
                {
                    aditData = existing;
                }

                // The join dimension comes from the settings' block, using the current layer width
                // and measured with the frame's bottom-to-top direction and normal.
                CustomJoinDimensionAnalyzer custDimAnalyzer = new CustomJoinDimensionAnalyzer(
                    aditData.Settings.Block,
                    _frame.GetCurrentLayerWidth(), _doc);
                double joinOffset = custDimAnalyzer.GetCustomDimension(_frame.CommonWallFrameInfo.FrameV.BottomToTop,
                    _frame.CommonWallFrameInfo.FrameV.Normal, false);

                aditData.Settings.LockToElementSettings.Offset = king.GetB() / 2 + joinOffset / 2;

                if (insertOnEnd)
                {
                    aditData.Settings.LockToElementSettings.Offset =
                        insertToLc.ApproximateLength - king.GetB() / 2 - joinOffset / 2;
                }

                // DistanceFromLock always mirrors the offset just set.
                aditData.Settings.LockToElementSettings.DistanceFromLock =
                    aditData.Settings.LockToElementSettings.Offset;

                List<OrientedXYZBox> opOrientedBoxToDeforAnalyzer =
                    FrameBoxes.GetOpeningBoxesNoHeightWidth(_framingUpdater._frameManager);
                List<OrientedBoundingBoxFromElements> allOpOrientedBoxes = _framingUpdater.GetOpeningBoxesFromElements();
                // For an existing stud, its group is updated with the offset written to its
                // settings. The method reports a change without checking the update's outcome.
                if (existing != null)
                {
                    new AdditionalVerticalSupportStudGroupUpdater(_framingUpdater)
                        .UpdateAdditionalVerticalSupportStudGroup(opOrientedBoxToDeforAnalyzer,
                            new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(aditData.GroupUid,
                                new List<AdditionalVerticalAdditionalStudCreateData>() { existing }),
                            new List<AdditionalVerticalAdditionalStudCreateData>(), allOpOrientedBoxes);
                    changed = true;
                }
                else
                {
                    // New stud data runs from the sill line's start to the header line's start.
                    XYZ start = CurveUtils.GetEndPoint(sillLc, 0);
                    XYZ end = CurveUtils.GetEndPoint(headerLc, 0);

                    aditData.StartSegment =
                        new LineBeamAndSegmentUID(sillLc, "-1", sill, StudType.INVALID);

                    // aditData is passed by ref and may be replaced, so the offset, direction,
                    // numbering and distance are set again after this call.
                    AditionalElementCreator.GetCreateDataSupportStud(sill, ref start, ref aditData,
                        header, end, _frame, _doc);

                    aditData.Settings.LockToElementSettings.Offset = king.GetB() / 2 + joinOffset / 2;

                    if (insertOnEnd)
                    {
                        aditData.Settings.LockToElementSettings.Offset =
                            insertToLc.ApproximateLength - king.GetB() / 2 - joinOffset / 2;
                    }

                    if (side == FrameSide.Left)
                    {
                        aditData.Settings.LockToElementSettings.DirectionFromSelected = InsertDirection.Left;
                    }
                    else
                    {
                        aditData.Settings.LockToElementSettings.DirectionFromSelected = InsertDirection.Right;
                    }

                    aditData.Number = 1;
                    aditData.NumberInGroup = 1;
                    aditData.Settings.LockToElementSettings.DistanceFromLock =
                        aditData.Settings.LockToElementSettings.Offset;

                    // Each new support stud gets its own group GUID. The tag ties it to its side
                    // and opening for later lookup and deletion.
                    var groupUID = Guid.NewGuid().ToString();
                    AdditionalVerticalCreateData data =
                        AditionalElementCreator.FormCreateByNumber(aditData, sill, groupUID,
                            0);
                    data.AdditionalElementTag = tag;

                    VerticalSupportUpdater updater = new VerticalSupportUpdater(_framingUpdater._frameManager,
                        opOrientedBoxToDeforAnalyzer, allOpOrientedBoxes);
                    bool suc = updater.CreateUpdateSupportStud(data as AdditionalVerticalAdditionalStudCreateData,
                        aditData as AdditionalVerticalAdditionalStudCreateData);
                    // The data is added to the frame's support stud list only when creation
                    // succeeds.
                    if (suc)
                    {
                        _frame.AdditionalElementsManager?.VerticalSupportStuds.Add(
                            data as AdditionalVerticalAdditionalStudCreateData);
                        changed = true;
                    }
                }
            }
            catch
            {
            }

            return changed;
        }

        /// <summary>
        /// Inserts support studs for each opening extended on at least one side, once per side
        /// whose trimmer type asks for one. With insertSupportStuds false, nothing is inserted or
        /// committed.
        /// </summary>
        private bool InsertAdditionalStudsAndSupportStudsIfNeeded(List<FrameOpening> openingsToExtend,
            bool insertSupportStuds)
        {
            bool changed = false;
            try
            {
                foreach (var opening in openingsToExtend)
                {
                    OpeningExtensionInfo extensionInfo = opening.GetExtensionInfo();
                    if (extensionInfo.IsExtendedLeft || extensionInfo.IsExtendedRight)
                    {
                        string openingUid = opening.OpeningInfo.OpeningUID;

                        if (opening.IsJoinedOpening() == false)
                        {
                            if (opening.TrimmerStudsManager.CustomTrimmerType
                                    .IsInsertSupportStudIfExtended(FrameSide.Left) &&
                                insertSupportStuds)
                            {
                                // The top-most sill beam and the first header beam bound the stud.
                                // If either is missing, nothing is inserted, but the transaction
                                // is still committed.
                                FamilyInstance mostTopSillBeam =
                                    opening.OpeningSill.GetMostTopSillBeam(_doc);
                                FamilyInstance firstHeaderBeam = opening.OpeningHeader.GetFirstHeaderBeam(_doc);

                                if (mostTopSillBeam != null && firstHeaderBeam != null &&
                                    InsertSupportStud(mostTopSillBeam, firstHeaderBeam,
                                        opening.KingStudsManager.GetLeftBeams(_doc).FirstOrDefault(),
                                        opening.KingStudsManager.GetRightBeams(_doc).FirstOrDefault(), FrameSide.Left,
                                        openingUid))
                                {
                                    changed = true;
                                }

                                // Commits after each side, so a left stud is committed before the
                                // right one is attempted.
                                GlobalTransaction.CommitTransactionWallPlus();
                            }

                            if (opening.TrimmerStudsManager.CustomTrimmerType
                                    .IsInsertSupportStudIfExtended(FrameSide.Right) &&
                                insertSupportStuds)
                            {
                                FamilyInstance mostTopSillBeam = opening.OpeningSill.GetMostTopSillBeam(_doc);
                                FamilyInstance firstHeaderBeam = opening.OpeningHeader.GetFirstHeaderBeam(_doc);

                                // The right-side stud is placed from the end of the line.
                                if (mostTopSillBeam != null && firstHeaderBeam != null &&
                                    InsertSupportStud(mostTopSillBeam, firstHeaderBeam,
                                        opening.KingStudsManager.GetLeftBeams(_doc).FirstOrDefault(),
                                        opening.KingStudsManager.GetRightBeams(_doc).FirstOrDefault(), FrameSide.Right,
                                        openingUid, true))
                                {
                                    changed = true;
                                }

                                GlobalTransaction.CommitTransactionWallPlus();
                            }
                        }
                        else
                        {
                            if (opening.JoinedOpening.LeftTrimmerManager.CustomTrimmerType
                                    .IsInsertSupportStudIfExtended(FrameSide.Left) &&
                                insertSupportStuds)
                            {
                                // A joined opening is tagged with the UID of its outer opening on
                                // that side, matching the tags GetOpeningSupportStuds builds.
                                openingUid =
                                    opening.JoinedOpening.GetMostLeftOpening().OpeningInfo.OpeningUID;

                                // The left side uses the first shared sill and header segment. The
                                // right side below uses the last.
                                FamilyInstance mostTopSillBeam =
                                    opening.JoinedOpening.SillPool?.SharedSegments?.FirstOrDefault()?.Sill
                                        ?.GetMostTopSillBeam(_doc);
                                FamilyInstance firstHeaderBeam = opening.JoinedOpening.HeaderPool?.SharedSegments
                                    ?.FirstOrDefault()?.Header?.GetFirstHeaderBeam(_doc);

                                // The left king manager's first beam is passed as both king
                                // arguments, so it is the one used whichever side is given.
                                if (mostTopSillBeam != null && firstHeaderBeam != null &&
                                    InsertSupportStud(mostTopSillBeam, firstHeaderBeam,
                                        opening.JoinedOpening.LeftKingManager.GetAllBeams(_doc).FirstOrDefault(),
                                        opening.JoinedOpening.LeftKingManager.GetAllBeams(_doc).FirstOrDefault(),
                                        FrameSide.Left, openingUid))
                                {
                                    changed = true;
                                }

                                GlobalTransaction.CommitTransactionWallPlus();
                            }

                            if (opening.JoinedOpening.RightTrimmerManager.CustomTrimmerType
                                    .IsInsertSupportStudIfExtended(FrameSide.Right) &&
                                insertSupportStuds)
                            {
                                openingUid =
                                    opening.JoinedOpening.GetMostRightOpening().OpeningInfo.OpeningUID;

                                FamilyInstance mostTopSillBeam =
                                    opening.JoinedOpening.SillPool?.SharedSegments?.LastOrDefault()?.Sill
                                        ?.GetMostTopSillBeam(_doc);
                                FamilyInstance firstHeaderBeam = opening.JoinedOpening.HeaderPool?.SharedSegments
                                    ?.LastOrDefault()?.Header?.GetFirstHeaderBeam(_doc);

                                if (mostTopSillBeam != null && firstHeaderBeam != null &&
                                    InsertSupportStud(mostTopSillBeam, firstHeaderBeam,
                                        opening.JoinedOpening.RightKingManager.GetAllBeams(_doc).FirstOrDefault(),
                                        opening.JoinedOpening.RightKingManager.GetAllBeams(_doc).FirstOrDefault(),
                                        FrameSide.Right, openingUid, true))
                                {
                                    changed = true;
                                }

                                GlobalTransaction.CommitTransactionWallPlus();
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return changed;
        }

        /// <summary>
        /// Matches by prefix only, so both the left and right tags of any opening match. A null or
        /// blank tag gives false.
        /// </summary>
        public static bool IsSupportStudFromOpeningHorizontalExtension(
            AdditionalVerticalAdditionalStudCreateData currentSegment)
        {
            if (currentSegment != null && !string.IsNullOrWhiteSpace(currentSegment.AdditionalElementTag) &&
                currentSegment.AdditionalElementTag.StartsWith("SupportStudFromOpeningHorizontalExtension"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same prefix test as for support studs, but with the additional stud prefix.
        /// </summary>
        internal static bool IsAdditionalStudFromOpeningHorizontalExtension(
            AdditionalVerticalCreateData currentSegment)
        {
            if (currentSegment != null && !string.IsNullOrWhiteSpace(currentSegment.AdditionalElementTag) &&
                currentSegment.AdditionalElementTag.StartsWith("AdditionalStudFromOpeningHorizontalExtension"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false only for support stud data carrying the extension prefix. Nulls, other
        /// types and other tags return true and are kept.
        /// </summary>
        public static bool FilterOutAdditionalSupportsExtrendedStuds(object o)
        {
            try
            {
                if (o is AdditionalVerticalAdditionalStudCreateData currentSegment &&
                    !string.IsNullOrWhiteSpace(currentSegment.AdditionalElementTag) &&
                    currentSegment.AdditionalElementTag.StartsWith("SupportStudFromOpeningHorizontalExtension"))
                {
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Example: Left with "abc" gives
        /// "AdditionalStudFromOpeningHorizontalExtension.Left.OpeningUid-abc". Any side other than
        /// Left yields ".Right".
        /// </summary>
        private static string GetAdditionalStudTag(FrameSide side, string openingUid)
        {
            string result = "AdditionalStudFromOpeningHorizontalExtension";
            if (side == FrameSide.Left)
            {
                result += ".Left";
            }
            else
            {
                result += ".Right";
            }

            result += ".OpeningUid-" + openingUid;

            return result;
        }

        /// <summary>
        /// Same format as GetAdditionalStudTag, but with the support stud prefix.
        /// OpeningOfExtensionTagIsGone relies on the UID following the first '-'.
        /// </summary>
        private static string GetSupportStudTag(FrameSide side, string openingUid)
        {
            string result = "SupportStudFromOpeningHorizontalExtension";
            if (side == FrameSide.Left)
            {
                result += ".Left";
            }
            else
            {
                result += ".Right";
            }

            result += ".OpeningUid-" + openingUid;

            return result;
        }
    }
}
