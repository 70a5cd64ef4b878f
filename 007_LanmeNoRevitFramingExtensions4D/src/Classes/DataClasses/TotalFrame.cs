/*
 * Gathers the Revit beams that make up a wall frame and copes them against each other so that
 * studs, noggings, bracing, ridges, T-joins and support studs meet the top and bottom plates
 * without overlapping. CopeBeamsBetweenTopAndBottom drives the work in a fixed order: noggings are
 * cut first, then vertical beams against the plates, then ridges, then T-join beams, then wood
 * frame ends, and support studs last. Each pass goes through CopeBeamsNEW, which copes beam by
 * beam through TotalFrameCutUtils.CopeNew. The GetXxxBeams helpers read the frame's managers and
 * segment groups, and most of them swallow exceptions and return whatever they collected. All
 * steps read cutting options from CommonWallFrameInfo.ToolsSettings and the tool type from
 * GLOBAL_STATE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.SortAndCope.Core;
using LanmeNo.Revit.SortAndCope.ExternalCommands;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class TotalFrame
{
    /// <summary>
    /// Marked XmlIgnore so XmlSerializer leaves it out when the frame is serialized.
    /// </summary>
    [XmlIgnore] public HostObjectLayerForConfig LayerInfo;

    private LeftProfileSegmentGroup<BottomProfileSegment> _bottomUnCutProfileSegmentGroup;

    private NoggingManagers _noggingManagers;

    private NoggingManagers _verticalNoggingManagers;

    private NoggingManagers _cutOpeningNoggingManagers;

    [XmlIgnore] DefaultFrameInfo _defaultFrameInfo;

    /// <summary>
    /// Nullable and left out of XML serialization. It starts as null.
    /// </summary>
    [XmlIgnore] public Double? CurrentLayerWidthOverride = null;

    #region GetBeams

    /// <summary>
    /// Builds the list of plate beams that other beams are coped against. For top groups it takes
    /// GetTopProfileMostBottomBeams, and for bottom groups GetBottomProfileMostTopBeams, covering
    /// both profile sides and both the cover and pad groups. The two flags let callers ask for only
    /// one side: (true, false) gives bottom beams only, and (false, true) gives top beams only.
    /// </summary>
    public List<FamilyInstance> GetTopBottomPlateBeamsForCoping(Document doc, bool bottom = true, bool top = true)
    {
        List<FamilyInstance> copingBeams = new List<FamilyInstance>();

        if (top)
        {
            // The top profile's left and right groups come first, then the left and right groups
            // of TopCover.
            copingBeams.AddRange(GetTopProfileMostBottomBeams(doc, TopLeftProfileSegmentGroup));
            copingBeams.AddRange(GetTopProfileMostBottomBeams(doc, TopRightProfileSegmentGroup));

            copingBeams.AddRange(GetTopProfileMostBottomBeams(doc, TopCover.LeftSegmentGroup));
            copingBeams.AddRange(GetTopProfileMostBottomBeams(doc, TopCover.RightSegmentGroup));
        }

        if (bottom)
        {
            // The bottom side mirrors the top, using the bottom profile groups and then BottomPad.
            copingBeams.AddRange(GetBottomProfileMostTopBeams(doc, BottomLeftProfileSegmentGroup));
            copingBeams.AddRange(GetBottomProfileMostTopBeams(doc, BottomRightProfileSegmentGroup));

            copingBeams.AddRange(GetBottomProfileMostTopBeams(doc, BottomPad.LeftSegmentGroup));
            copingBeams.AddRange(GetBottomProfileMostTopBeams(doc, BottomPad.RightSegmentGroup));
        }

        return copingBeams;
    }

    #endregion

    #region Cutting

    /// <summary>
    /// Main coping entry point. Any exception from the steps before the T-join section is caught by
    /// the outer handler and traced, so every step after the failing one is skipped. The T-join
    /// section has its own handlers, so a failure there still lets the wood frame-end and
    /// support-stud steps run.
    /// </summary>
    public void CopeBeamsBetweenTopAndBottom(Document doc)
    {
        try
        {
            // Built once and reused at the end by CutSupportStuds, so every support-stud cut sees
            // the same beam set.
            var allFrameBeams = GetAllFrameBeamsParticipatingInNoggingsCut(doc);

            var isSteelFrame = GLOBAL_STATE.IsSteelTool();

            var copeBeamsAgainstHorizontalBeams = GetAllVerticalBeamsForCutting(doc, this);

            // Defaults to both top and bottom plates. It may be cleared below and is later handed
            // to the ridge, T-join and frame-end passes.
            var beamsToCopeAgainstIt = GetTopBottomPlateBeamsForCoping(doc);

            // Noggings and bridging are cut before anything else. The beams this returns become
            // the extra element list for the later passes.
            List<FamilyInstance> copingBeams = CopeBridgingAndNogging(doc, allFrameBeams);

            copingBeams.AddRange(GetBracingBeams(doc));
            copingBeams.AddRange(GetBracingGroupBeams(doc));

            copingBeams.AddRange(GetAdditionalHorizontalBeams(doc, this));

            copingBeams.AddRange(GetAdditionalHorizontalBeams(doc, this));

            // Inverse plate cutting changes two things. It always sets inverseEndCutting. When
            // CutTopBottomPlates is also off, the plate list is emptied, so the vertical beams are
            // coped against no plates. For example, with the inverse option on and
            // CutTopBottomPlates off, the first CopeBeamsNEW call gets an empty list in its
            // allFrameBeams slot.
            var isInverseTopBottomPlateCut = CommonWallFrameInfo.ToolsSettings.InverseTopBottomPlateCut;

            bool cutPassedElementWithBbox = false;

            bool inverseEndCutting = false;

            if (isInverseTopBottomPlateCut)
            {
                if (!CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates)
                {
                    beamsToCopeAgainstIt = [];
                }

                inverseEndCutting = true;
            }

            // The arguments are positional. Here cutPassedElementWithBbox fills the onlyEnds slot,
            // copingBeams fills the openingElements slot, inverseEndCutting fills
            // boundingBoxOnlyFromPassedAllBeams, and isInverseTopBottomPlateCut fills
            // inverseEndCutting.
            CopeBeamsNEW(doc, copeBeamsAgainstHorizontalBeams, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                CommonWallFrameInfo.ToolsSettings.CutBeams, beamsToCopeAgainstIt, cutPassedElementWithBbox, false,
                copingBeams, true, false, inverseEndCutting, isInverseTopBottomPlateCut, isSteelFrame, false, true, false);

            // Ridge beams are added to the vertical list before their own pass. This way the later
            // T-join horizontal pass also copes against them.
            var ridgeBeams = GetAllRidgeBeams(doc, this);

            if (ridgeBeams.Any())
            {
                copeBeamsAgainstHorizontalBeams.AddRange(ridgeBeams);
                var onlyBeamsInBBox = true;

                // Ridges go through the same call as the vertical beams, except that true is
                // passed in the onlyEnds slot.
                CopeBeamsNEW(doc, ridgeBeams, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                    CommonWallFrameInfo.ToolsSettings.CutBeams,
                    beamsToCopeAgainstIt, onlyBeamsInBBox, false, copingBeams, true, false, inverseEndCutting,
                    isInverseTopBottomPlateCut, isSteelFrame, false, true, false);
            }


            try
            {
                if (TJoinsManger != null)
                {
                    // T-join beams are first coped only against the plate beams that intersect
                    // them, through CopeIntersectingBeams_OnlySpecifiedIntersecting.
                    var beamsToCope = TJoinsManger.GetAllBeams(doc);

                    if (beamsToCope.Count > 0)
                    {
                        TotalFrameCutUtils.CopeIntersectingBeams_OnlySpecifiedIntersecting(doc, beamsToCope,
                            beamsToCopeAgainstIt, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                            CommonWallFrameInfo.ToolsSettings.CutBeams, isSteelFrame);
                    }

                    try
                    {
                        // Horizontal T-join beams are picked using XYZ.BasisZ. They are then coped
                        // against the vertical-plus-ridge list rather than against the plates.
                        var tBeams =
                            TJoinsManger.GetAllHorizontalBeams(doc, XYZ.BasisZ);

                        if (tBeams != null && tBeams.Count > 0)
                        {
                            // For this pass the local flags are reassigned: both bbox and
                            // inverse-end flags become true and the inverse plate flag becomes
                            // false. Since these reassignments come after the plate and ridge
                            // passes, they only affect this call.
                            cutPassedElementWithBbox = true;
                            inverseEndCutting = true;

                            var commonOnlyEnds = false;

                            isInverseTopBottomPlateCut = false;
                            CopeBeamsNEW(doc, tBeams, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                                CommonWallFrameInfo.ToolsSettings.CutBeams, copeBeamsAgainstHorizontalBeams, cutPassedElementWithBbox, commonOnlyEnds,
                                copingBeams, true, false, inverseEndCutting, isInverseTopBottomPlateCut, isSteelFrame, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }

            // Frame ends are cut only for the wood tool. The right end is processed before the
            // left.
            if (GLOBAL_STATE.IsWoodTool())
            {
                CutFrameEnd(doc, GetRightEndFrameSegment(), beamsToCopeAgainstIt,isSteelFrame);

                CutFrameEnd(doc, GetLeftEndFrameSegment(), beamsToCopeAgainstIt, isSteelFrame);
            }

            // Runs last, using the beam set captured at the start of the method and the plate list
            // as it stands after the inverse handling.
            CutSupportStuds(doc, allFrameBeams, beamsToCopeAgainstIt);
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.TraceError(ex.ToString());
        }
    }

    /// <summary>
    /// Copes the beams of one end segment against the plates, but only when the end is not a
    /// triangle end. A missing top or bottom profile segment counts as aligned. A segment also
    /// counts as aligned when its curve is parallel to the frame's left-to-right vector in either
    /// direction.
    /// </summary>
    private void CutFrameEnd(Document doc, EndFrameSegment rightFrameEnd, List<FamilyInstance> topBottomPlateBeams,
        bool isSteelFrame)
    {
        if (!rightFrameEnd.IsInTriangleEnd)
        {
            var bottomSegment = this.FindBottomProfileSegment(rightFrameEnd.BottomUID);

            bool alignOne = bottomSegment == null || CommonWallFrameInfo.FrameV.LeftToRight.IsVectorsEqualAnySide(
                bottomSegment.ProfileCurve.GetVector());

            var topSegment = this.FindTopProfileSegment(rightFrameEnd.TopUID);

            bool alignTwo = topSegment == null || CommonWallFrameInfo.FrameV.LeftToRight.IsVectorsEqualAnySide(
                topSegment.ProfileCurve.GetVector());

            var beamsToCopeAgainstIt = new List<FamilyInstance>();

            // Plate choice by alignment: both aligned uses the list that was passed in; only the
            // bottom aligned uses bottom plates only; only the top aligned uses top plates only;
            // neither aligned leaves the list empty, so nothing is coped. For example, a sloped
            // top with a level bottom copes the end against bottom plates only.
            if (alignOne && alignTwo)
            {
                beamsToCopeAgainstIt = topBottomPlateBeams;
            }
            else if (alignOne)
            {
                beamsToCopeAgainstIt = GetTopBottomPlateBeamsForCoping(doc, true, false);
            }
            else if (alignTwo)
            {
                beamsToCopeAgainstIt = GetTopBottomPlateBeamsForCoping(doc, false, true);
            }

            if (beamsToCopeAgainstIt.Any())
            {
                TotalFrameCutUtils.CopeIntersectingBeams_OnlySpecifiedIntersecting(doc,
                    rightFrameEnd.GetAllBeams(doc), beamsToCopeAgainstIt, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                    CommonWallFrameInfo.ToolsSettings.CutBeams, isSteelFrame);
            }
        }
    }

    /// <summary>
    /// Handles each VerticalSupportStuds entry by its CutType. OtherElementsCutsBridgingElement
    /// copes the stud's beams against the frame beams. BridgingElementCutsOtherElements copes the
    /// frame beams against the stud's beams. Any other CutType copes against the plates, and only
    /// when CutTopBottomPlates is on. Every branch forces useCut to true. Any exception ends the
    /// whole loop silently.
    /// </summary>
    public void CutSupportStuds(Document doc, List<FamilyInstance> allFrameBeamsParticipatingInNoggingsCut,
        List<FamilyInstance> topBottomPlateBeams)
    {
        try
        {
            bool isSteelFrame = GLOBAL_STATE.IsSteelTool();
            bool onlyBeamsInBBox = true;
            bool cutPassedElementWithBbox = false;

            bool isInverseTopBottomPlateCut = false;

            bool inverseEndCutting = false;
            
            var supportBeams = GetAdditionalVerticalSupportBeams(doc, this);

            // Used only as a guard. The loop itself reads the stud data directly.
            if (supportBeams.Any())
            {
                foreach (var studData in AdditionalElementsManager.VerticalSupportStuds)
                {
                    var beams = new List<FamilyInstance>();

                    // A stud with no created segment or profile curve contributes an empty list,
                    // so its branch copes nothing.
                    if (studData.CreatedSegment != null && studData.CreatedSegment.ProfileCurve != null)
                    {
                        beams.AddRange(studData.CreatedSegment.GetAllBeams(doc));
                    }

                    if (studData.CutType == BridgingCutType.OtherElementsCutsBridgingElement)
                    {
                        CopeBeamsNEW(doc, beams, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                            true,
                            allFrameBeamsParticipatingInNoggingsCut, onlyBeamsInBBox, cutPassedElementWithBbox, null,
                            true, false, inverseEndCutting,
                            isInverseTopBottomPlateCut, isSteelFrame, false, true, false);
                    }
                    else if (studData.CutType == BridgingCutType.BridgingElementCutsOtherElements)
                    {
                        CopeBeamsNEW(doc, allFrameBeamsParticipatingInNoggingsCut, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                            true,
                            beams, onlyBeamsInBBox, cutPassedElementWithBbox, null,
                            true, false, inverseEndCutting,
                            isInverseTopBottomPlateCut, isSteelFrame, false, true, false);
                    }
                    else if (CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates)
                    {
                        CopeBeamsNEW(doc, beams,
                            CommonWallFrameInfo.ToolsSettings.CopingDistance,
                            true,
                            topBottomPlateBeams, onlyBeamsInBBox, false, null, true, false,
                            inverseEndCutting, CommonWallFrameInfo.ToolsSettings.InverseTopBottomPlateCut,
                            isSteelFrame, false, true, false);
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Works on the frame that is passed in, not necessarily this one. It returns an empty list
    /// when either manager is null. Entries without a created segment curve are skipped. An
    /// exception returns the beams gathered up to that point.
    /// </summary>
    public IEnumerable<FamilyInstance> GetAdditionalHorizontalBeams(Document doc, TotalFrame totalWallFrame)
    {
        var list = new List<FamilyInstance>();

        try
        {
            if (totalWallFrame.AdditionalElementsManager != null)
            {
                if (totalWallFrame.AdditionalElementsManager.Horizontal != null)
                {
                    foreach (var data in totalWallFrame.AdditionalElementsManager.GetAllHorizontal())
                    {
                        if (data.CreatedSegment?.ProfileCurve != null)
                        {
                            list.AddRange(data.CreatedSegment.GetAllBeams(doc));
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return list;
    }

    /// <summary>
    /// Runs three nogging cutters. The regular cutter uses the caller's beam list. The cut-opening
    /// cutter uses all frame beams with details excluded. The additional horizontal cutter returns
    /// nothing that is kept. The result is the regular cutter's list with the cut-opening list
    /// appended.
    /// </summary>
    public List<FamilyInstance> CopeBridgingAndNogging(Document doc, List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
    {
        var copingBeams = new NoggingCutter(this, doc, allFrameBeamsToCutAgainstNoggings).Cut();

        var copingBeamsForCutOpeningNoggings = new CutOpeningNoggingCutter(this, doc, GetAllFrameBeams(doc, false)).Cut();

        copingBeams.AddRange(copingBeamsForCutOpeningNoggings);

        new AdditionalHorizontalNoggingsCutter(this, doc).Cut();

        return copingBeams;
    }

    /// <summary>
    /// Collects the FamilyInstance of each single opening in FrameOpenings. Openings that are null,
    /// have no OpeningInfo, or resolve to something other than a FamilyInstance are skipped. Any
    /// exception returns what was collected so far.
    /// </summary>
    public List<FamilyInstance> GetFrameOpeningElements(Document doc)
    {
        var copingBeams = new List<FamilyInstance>();
        try
        {
            foreach (var frameOpening in FrameOpenings)
            {
                var openings = frameOpening.GetSingleFrameOpenings();

                foreach (var opening in openings)
                {
                    if (opening != null)
                    {
                        if (opening.OpeningInfo != null)
                        {
                            if (opening.OpeningInfo.GetOpening(doc) is FamilyInstance instance)
                            {
                                copingBeams.Add(instance);
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            // ignored
        }

        return copingBeams;
    }


    /// <summary>
    /// Copes every beam in beamsForCope in turn. The exclusion list is computed once, before the
    /// loop. The whole beamsForCope list is also handed to each CopeNew call. A failure on one beam
    /// is traced and the loop moves on to the next.
    /// </summary>
    public void CopeBeamsNEW(Document doc, List<FamilyInstance> beamsForCope, double copingDistance, bool useCut,
        List<FamilyInstance> allFrameBeams,
        bool onlyEnds = false, bool onlyBeamsInBBox = false, List<FamilyInstance> openingElements = null,
        bool filterOutColinear = true, bool cutPassedElementWithBbox = false,
        bool boundingBoxOnlyFromPassedAllBeams = false, bool inverseEndCutting = false, bool isSteel = false, bool
            removeFromBoundingBoxBeamsIntersectingAtEnds = false, bool excludeVerticalSupportStuds = true, bool excludeAllHorizontalNoggings = false)
    {
        try
        {
            var beamsAlwaysExcludedFromCut = BeamsToExcludeTotaly(doc, beamsForCope, excludeVerticalSupportStuds, excludeAllHorizontalNoggings);

            foreach (var beam in beamsForCope)
            {
                try
                {
                    // The search distance for end cuts comes from PlateFrameExtensionUtils for
                    // this frame. The CutOnlyWithSameFrameBeams setting is read on every call.
                    TotalFrameCutUtils.CopeNew(this, CommonWallFrameInfo.ToolsSettings.CutOnlyWithSameFrameBeams, doc, beam,
                        copingDistance, PlateFrameExtensionUtils.GetCutOnEndsSearchDistance(this), useCut, allFrameBeams, onlyEnds,
                        onlyBeamsInBBox, openingElements, beamsForCope, filterOutColinear,
                        cutPassedElementWithBbox, beamsAlwaysExcludedFromCut, boundingBoxOnlyFromPassedAllBeams,
                        inverseEndCutting, isSteel, removeFromBoundingBoxBeamsIntersectingAtEnds);
                }
                catch (Exception ex)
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
    /// Builds the exclusion list from bracing beams, bracing-group beams and, by default, vertical
    /// support studs. Any beam whose Id is also in beamsForCope is removed from it. Horizontal
    /// noggings are added after that removal, so they stay excluded even when they are among the
    /// beams being coped.
    /// </summary>
    List<FamilyInstance> BeamsToExcludeTotaly(Document doc, List<FamilyInstance> beamsForCope, bool excludeVerticalSupportStuds = true, bool excludeAllHorizontalNoggings = false)
    {
        var beamsAlwaysExcludedFromCut = GetBracingBeams(doc);
        beamsAlwaysExcludedFromCut.AddRange(GetBracingGroupBeams(doc));

        if (excludeVerticalSupportStuds)
        {
            beamsAlwaysExcludedFromCut.AddRange(GetAdditionalVerticalSupportBeams(doc, this));
        }

        beamsAlwaysExcludedFromCut.RemoveAll(x =>
            beamsForCope.Any(y => y.Id == x.Id));

        if (excludeAllHorizontalNoggings)
        {
            beamsAlwaysExcludedFromCut.AddRange(GetHorizontalNoggingBeams(doc));
        }

        return beamsAlwaysExcludedFromCut;
    }

    /// <summary>
    /// Calls UnCope with 0 for each given beam. A beam that throws is skipped without logging.
    /// </summary>
    public void UnCopeBeams(Document doc, List<FamilyInstance> beams)
    {
        foreach (var beam in beams)
        {
            try
            {
                ExternalCommandCopingAlong.UnCope(doc, beam, 0);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Removes every coping that ElementInfoUtils reports on each frame beam. A removal happens
    /// only when Core.isBeam accepts the beam.
    /// </summary>
    public void UnCopeBeams(Document doc)
    {
        var beams = GetAllFrameBeams(doc);

        foreach (var beam in beams)
        {
            var copings = ElementInfoUtils.GetCopings(beam);

            if (copings != null)
            {
                foreach (FamilyInstance coping in copings)
                {
                    if(Core.isBeam(beam))
                        beam.RemoveCoping(coping);
                }
            }
        }
    }
    #endregion

    #region GetBeams

    /// <summary>
    /// Returns only beams of type TopSupportHeaderStud.
    /// </summary>
    public List<FamilyInstance> GetAllSeparatelyPlacedElementsForCnc(Document doc)
    {
        return this.GetBeams(doc, [StudType.TopSupportHeaderStud]);
    }

    /// <summary>
    /// Same as GetAllFrameBeams for this frame with default flags, so the detail managers are
    /// included.
    /// </summary>
    public List<FamilyInstance> GetAllFrameBeamsParticipatingInNoggingsCut(Document doc)
    {
        return GetAllFrameBeams(doc, this);
    }

    public List<FamilyInstance> GetAllFrameBeams(Document doc, bool includeDetails = true,
        bool includeAdditionalDetailsOnVerticalFace = false)
    {
        return GetAllFrameBeams(doc, this, includeDetails, includeAdditionalDetailsOnVerticalFace);
    }

    /// <summary>
    /// Aggregates beams from every part of the frame into one list: plates, side segments, studs,
    /// openings, T-joins, ridges of any type, bottom-node ridges, noggings, bracing, additional
    /// elements and external elements. A null frame gives an empty list. Null managers are skipped,
    /// so no null check is needed by callers.
    /// </summary>
    public List<FamilyInstance> GetAllFrameBeams(Document doc, TotalFrame frame, bool includeDetails = true,
        bool includeAdditionalDetailsOnVerticalFace = false)
    {
        var beams = new List<FamilyInstance>();

        if (frame != null)
        {
            beams.AddRange(frame.GetAllTopPlateBeams(doc));
            beams.AddRange(frame.GetAllBottomPlateBeams(doc));

            beams.AddRange(frame.GetAllSideSegmentsBeams(doc));

            beams.AddRange(frame.GetStudBeams(doc));

            beams.AddRange(frame.GetMiddleStudBeams(doc));

            if (frame.HasFrameOpenings())
            {
                foreach (var segment in frame.FrameOpenings)
                {
                    beams.AddRange(segment.GetAllBeams(doc));
                }
            }

            if (frame.TJoinsManger != null)
            {
                beams.AddRange(frame.TJoinsManger.GetAllBeams(doc));
            }

            beams.AddRange(GetAllRidgeBeams(doc, frame, RidgeType.Any));

            // Bottom profile nodes can hold their own ridge segment. Its beams are added only when
            // the segment has a profile curve.
            if (frame.BottomProfileNodes != null)
            {
                foreach (var ridgeData in frame.BottomProfileNodes)
                {
                    if (ridgeData != null && ridgeData.Ridge != null)
                    {
                        if (ridgeData.Ridge.ProfileCurve != null)
                        {
                            beams.AddRange(ridgeData.Ridge.GetAllBeams(doc));
                        }
                    }
                }
            }

            // The first three flags are set and the fourth is not, and GetVerticalNoggingBeams
            // passes only that fourth flag. Nogging beams selected by the fourth flag alone are
            // therefore not part of this aggregate.
            var noggingManagers = frame.GetNoggingManagers(true, true, true, false);

            foreach (var manager in noggingManagers)
            {
                if (manager != null)
                {
                    beams.AddRange(manager.GetAllBeams(doc));
                }
            }

            if (frame.BracingManager != null)
            {
                beams.AddRange(frame.BracingManager.GetAllBeams(doc));
            }

            if (frame.BracingGroupManager != null)
            {
                beams.AddRange(frame.BracingGroupManager.GetAllBeams(doc));
            }

            if (frame.AdditionalElementsManager != null)
            {
                beams.AddRange(GetAdditionalVerticalBeams(doc, frame));

                beams.AddRange(GetAdditionalHorizontalBeams(doc, frame));

                beams.AddRange(GetAdditionalVerticalSupportBeams(doc, frame));
            }

            // When includeDetails is false, the four detail managers are skipped. This is the form
            // CopeBridgingAndNogging uses for cut-opening noggings.
            if (includeDetails)
            {
                if (frame.VerticalHoleManager != null)
                {
                    beams.AddRange(frame.VerticalHoleManager.GetAllBeams(doc));
                }

                if (frame.DetailsOnHorizontalManager != null)
                {
                    beams.AddRange(frame.DetailsOnHorizontalManager.GetAllBeams(doc));
                }

                if (frame.DetailsOnStudsJoistsManager != null)
                {
                    beams.AddRange(frame.DetailsOnStudsJoistsManager.GetAllBeams(doc));
                }

                if (frame.AdditionalDetailsManager != null)
                {
                    beams.AddRange(frame.AdditionalDetailsManager.GetAllBeams(doc));
                }
            }

            // Copied and added external elements are read through null-conditional access, and a
            // missing set contributes an empty sequence.
            if (frame.ExternalAdditionalFrameElements != null)
            {
                beams.AddRange(frame.ExternalAdditionalFrameElements?.CopiedFrameElements?.GetAllBeams(doc)
                               ?? Enumerable.Empty<FamilyInstance>());
            }

            if (frame.ExternalAdditionalFrameElements != null)
            {
                beams.AddRange(frame.ExternalAdditionalFrameElements?.AddedExternalFrameElements?.GetAllBeams(doc)
                               ?? Enumerable.Empty<FamilyInstance>());
            }

            // Vertical-face details come from the additional elements manager, whatever
            // includeDetails is set to.
            if (frame.AdditionalElementsManager != null)
            {
                beams.AddRange(frame.AdditionalElementsManager.GetAdditionalDetailsOnVerticalFace(doc));
            }
        }

        return beams;
    }

    /// <summary>
    /// Returns an empty list when there is no T-join manager or when reading it throws.
    /// </summary>
    public List<FamilyInstance> GetTJoinBeams(Document doc)
    {
        var beams = new List<FamilyInstance>();

        try
        {
            if (TJoinsManger != null)
            {
                beams.AddRange(TJoinsManger.GetAllBeams(doc));
            }
        }
        catch
        {
        }

        return beams;
    }

    /// <summary>
    /// Nogging managers are selected by the fourth flag alone. Null managers are skipped, and an
    /// exception returns what was gathered.
    /// </summary>
    public List<FamilyInstance> GetVerticalNoggingBeams(Document doc)
    {
        var noggingBeams = new List<FamilyInstance>();

        try
        {
            var noggingManagers = GetNoggingManagers(false, false, false, true);

            foreach (var manager in noggingManagers)
            {
                if (manager != null)
                {
                    noggingBeams.AddRange(manager.GetAllBeams(doc));
                }
            }
        }
        catch
        {
        }

        return noggingBeams;
    }

    /// <summary>
    /// Selects managers by the third flag alone and follows the same null and exception handling as
    /// the other nogging getters.
    /// </summary>
    public List<FamilyInstance> GetCutOpeningNoggingBeams(Document doc)
    {
        var noggingBeams = new List<FamilyInstance>();

        try
        {
            var noggingManagers = GetNoggingManagers(false, false, true, false);

            foreach (var manager in noggingManagers)
            {
                if (manager != null)
                {
                    noggingBeams.AddRange(manager.GetAllBeams(doc));
                }
            }
        }
        catch
        {
        }

        return noggingBeams;
    }

    /// <summary>
    /// Reads VerticalFreeNoggingManager directly instead of going through GetNoggingManagers.
    /// </summary>
    public List<FamilyInstance> GetVerticalFreeNoggingBeams(Document doc)
    {
        var noggingBeams = new List<FamilyInstance>();

        try
        {
            if (VerticalFreeNoggingManager != null)
            {
                noggingBeams.AddRange(VerticalFreeNoggingManager.GetAllBeams(doc));
            }
        }
        catch
        {
        }

        return noggingBeams;
    }

    /// <summary>
    /// Selects managers by the first flag alone. BeamsToExcludeTotaly uses this when all horizontal
    /// noggings must be excluded.
    /// </summary>
    public List<FamilyInstance> GetHorizontalNoggingBeams(Document doc)
    {
        var noggingBeams = new List<FamilyInstance>();

        try
        {
            var noggingManagers = GetNoggingManagers(true, false, false, false);

            foreach (var manager in noggingManagers)
            {
                if (manager != null)
                {
                    noggingBeams.AddRange(manager.GetAllBeams(doc));
                }
            }
        }
        catch
        {
        }

        return noggingBeams;
    }

    /// <summary>
    /// Horizontal noggings come first, then cut-opening noggings.
    /// </summary>
    public List<FamilyInstance> GetNoggingAndOpeningBeams(Document doc)
    {
        var noggingBeams = new List<FamilyInstance>();

        try
        {
            noggingBeams.AddRange(GetHorizontalNoggingBeams(doc));
            noggingBeams.AddRange(GetCutOpeningNoggingBeams(doc));
        }
        catch
        {
        }

        return noggingBeams;
    }

    /// <summary>
    /// The top-plate list is returned with the bottom-plate beams appended. includeTopBottomPad is
    /// passed through to both calls.
    /// </summary>
    public List<FamilyInstance> GetAllTopBottomPlateBeams(Document doc, bool includeTopBottomPad = true)
    {
        var result = GetAllTopPlateBeams(doc, includeTopBottomPad);
        result.AddRange(GetAllBottomPlateBeams(doc, includeTopBottomPad));
        return result;
    }

    #endregion
}
