/*
 * Splits Revit parts of framed hosts into sheathing pieces according to per-layer configurations,
 * then cuts them with frame beams and records how they were split. The public entry points either
 * walk a list of hosts (SplitParts) or keep prompting for single parts while a form is open
 * (SplitSelectedPart). Both reset parts, fill the base-class state (SelectedFrameHostLayersConfig,
 * FrameHost, FramesInHost and the three layer-and-part groups) and then call Apply for the
 * external, internal and non-sheathing groups in that order. The re-splitting of one part happens
 * in the OffsetPart override: it sets offsets, builds division curves with a strategy picked from
 * the layout, divides the part and then runs PostSplit. GlobalTransaction commits are interleaved
 * with regenerations throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CutUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SpliSinglePart;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ElementCategoryFilter = LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split;

/// <summary>
/// Carries the per-host state inherited from SheathingPartManagerBase. Both entry paths set
/// SelectedFrameHostLayersConfig, FrameHost and FramesInHost before calling Apply, and nothing is
/// applied when no layer configuration exists for the host type.
/// </summary>
public class PartSplitter : SheathingPartManagerBase
{
    #region Constructors

    public PartSplitter(Document doc) : base(doc)
    {
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Reads walls with their frames from the current selection and keeps one entry per parent host
    /// id, so a host reached through several selected elements is processed once.
    /// </summary>
    public Result SplitParts(UIDocument uiDoc, string progressCaption)
    {
        var selectedWalls = SheathingPartManagerBase
            .GetWallsAndFrames(uiDoc).DistinctByExt(x => x.FrameHost.ParentHost.Id).ToList();
        return SplitParts(progressCaption, selectedWalls);
    }

    /// <summary>
    /// A null or empty list returns Succeeded without showing progress. Otherwise each host is
    /// handled in list order. A cancel from the reset manager or from the progress bar returns
    /// Cancelled, and any exception stops the loop and returns Failed.
    /// </summary>
    public Result SplitParts(string progressCaption, List<WallAndFrames> selectedWalls)
    {
        if (selectedWalls?.Count > 0)
        {
            // Records whether a progress window was already open, so that this call shows one only
            // when needed and the finally block hides only a window this call opened.
            bool isShown = Progress.IsShown;
            try
            {
                if (!isShown)
                {
                    Progress.Show(progressCaption, true);
                    Progress.ShowCancelButton();
                }

                var hostCount = 0;
                foreach (var wallAndFrame in selectedWalls)
                {
                    // Parts for walls T-connected to this wall are created before this host's own
                    // parts are collected.
                    TConnectedWallsPartCreator.CreatePartsForTConnectedWallToThisWall(wallAndFrame);

                    // hostCount is pre-incremented, so the first host reports 1 out of
                    // selectedWalls.Count, the second 2, and so on.
                    Progress.SetStatus(
                            progressCaption + Environment.NewLine + string.Format(
                                Localization.GetString("messageSplitingframeHostParts"),
                                ++hostCount,
                                selectedWalls.Count,
                                wallAndFrame.FrameHost.ParentHost.GetMark()));

                    // The reset manager collects the host's parts. A cancellation raised during
                    // that step ends the whole command, including hosts not yet reached.
                    var parts = ResetPartsManager.GetAllPartsWithSheathingPartsResetedToOriginal(wallAndFrame.FrameHost);
                    
                    if (ResetPartsManager.IsCanceled())
                    {
                        return Result.Cancelled;
                    }

                    // With no parts yet, parts are created for the parent host only if it has no
                    // associated part maker, and the document is regenerated so that they exist.
                    // Errors here are swallowed, and the parts are then re-read from
                    // DirectFrameHost. If that list is still empty, the host is skipped by the
                    // next check.
                    if (!parts.Any())
                    {
                        try
                        {
                            if (PartUtils.GetAssociatedPartMaker(
                                    wallAndFrame.FrameHost.Document,
                                    wallAndFrame.FrameHost.ParentHost.Id) == null)
                            {
                                PartUtils.CreateParts(
                                    wallAndFrame.FrameHost.Document,
                                    new List<ElementId> { wallAndFrame.FrameHost.ParentHost.Id });
                            }

                            DocumentRefreshUtils.RegenerateDocument(wallAndFrame.FrameHost.Document);
                        }
                        catch
                        {
                            // ignored
                        }

                        parts = wallAndFrame.FrameHost.DirectFrameHost.GetAllParts();
                    }
                    else
                    {
                        // Parts already existed and were reset, so the pending work is committed
                        // before the split starts.
                        GlobalTransaction.CommitTransactionWallPlus();
                    }

                    if (parts.Count > 0)
                    {
                        // The layer configuration is looked up by host type. A null result skips
                        // the host without any message.
                        SelectedFrameHostLayersConfig =
                            HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                                wallAndFrame.FrameHost.ParentHost.GetHostObjectType());

                        if (SelectedFrameHostLayersConfig != null)
                        {
                            // The same list is passed both as the parts to split and as all of the
                            // host's parts. The single-part path instead passes only the chosen
                            // part first and all host parts second.
                            FrameHost = InitData(parts, parts, wallAndFrame.FrameHost);
                            FramesInHost =
                                TotalFrameUtils.GetTotalFramesFromElement(wallAndFrame.FrameHost);
                            HideNonSheathingParts(parts);

                            // The configuration prompt appears only when the host has sheathing
                            // layers. Its answers live in LayerIndexToConfigFromPrompt and are
                            // cleared after the three Apply calls, so they do not carry over to
                            // the next host.
                            if (SheathingLayersAndParts.Count > 0)
                            {
                                PromptForConfigSelection();
                            }

                            // Groups are applied in the order external, internal, non-sheathing.
                            // Only the internal call passes true.
                            Apply(FrameHost, ExternalSheathingLayersAndParts);

                            Apply(FrameHost, InternalSheathingLayersAndParts, true);

                            Apply(FrameHost, NonSheathingLayersAndParts);

                            LayerIndexToConfigFromPrompt.Clear();
                        }
                    }

                    // The user's cancel on the progress bar is checked only after a host is
                    // finished, so the current host is completed before the command stops.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }
            }
            catch
            {
                return Result.Failed;
            }
            finally
            {
                // Hides the window only if it is still shown and was not already open on entry.
                if (Progress.IsShown && !isShown)
                {
                    Progress.Hide();
                }
            }
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// If the split form is dismissed, the method returns Succeeded without doing anything. While
    /// the form stays open, the user picks parts repeatedly, and each picked part is reset and
    /// re-split. The loop ends when the form closes, or when any part returns Cancelled, which
    /// closes the form and returns Cancelled.
    /// </summary>
    public Result SplitSelectedPart(UIDocument uiDoc)
    {
        var splitSingleVM = new SplitSingleVM();
        if (!splitSingleVM.ShowSpliPartForm())
        {
            return Result.Succeeded;
        }

        // Restricts picking to the Parts category, which is what allows the Cast<Part> below.
        var partsFilter =
            new ElementCategoryFilter(BuiltInCategory.OST_Parts);
        // Clears the selection before the loop that reads selected elements or prompts for them.
        SelectionUtils.ClearSelection(uiDoc);

        while (SplitSingleVM.IsFormShowing())
        {
            var parts = uiDoc.GetSelectedElementsOrPrompt(
                            partsFilter,
                            Localization.GetString("globalMessageSelectPartToSplit"))
                        .Cast<Part>().ToList();
            if (parts.Count > 0)
            {
                foreach (var part in parts)
                {
                    // Parts are processed one by one, and the first Cancelled stops the remaining
                    // parts of this pick.
                    if (ResetAndSplitSelectedPart(part, uiDoc.Document) == Result.Cancelled)
                    {
                        splitSingleVM.Close();
                        return Result.Cancelled;
                    }
                }
            }
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Resets the topmost parent of the given part. A cancel or a skip from the reset manager both
    /// return Cancelled, which the caller treats as a request to close the form. A null reset
    /// result returns Succeeded without splitting.
    /// </summary>
    public Result ResetAndSplitSelectedPart(Part part, Document document)
    {
        var resetPart =
                    ResetPartsManager.ResetSinglePart(part.GetPartsMostParentPart() as Part);
                if (ResetPartsManager.IsCanceled() || ResetPartsManager.IsSkip())
                {
                    return Result.Cancelled;
                }

                if (resetPart != null)
                {
                    // Commit and regenerate first so that the split runs on the reset geometry,
                    // then regenerate and commit again so the new pieces are saved and shown in
                    // the active view.
                    GlobalTransaction.CommitTransactionWallPlus();
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(document);
                    SplitSelectedPart(resetPart);
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(document);
                    GlobalTransaction.CommitTransactionWallPlus();
                }

        return Result.Succeeded;
    }

    /// <summary>
    /// Re-splits one part using its parent host. A WallAndFrames is built for that host, and its
    /// frames are computed directly from the host. Only the given part is passed as the part to
    /// split, while all of the host's parts are passed as context. The part is left unchanged when
    /// its parent is not a HostObject or when the host type has no layer configuration.
    /// </summary>
    private void SplitSelectedPart(
        Part part)
    {
        if (part.GetPartParent() is HostObject host)
        {
            WallAndFrames wallAndFrame = new WallAndFrames(host)
            {
                Frames = TotalFrameUtils.GetTotalFramesFromElement(host)
            };

            SelectedFrameHostLayersConfig =
                HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                    wallAndFrame.FrameHost.ParentHost.GetHostObjectType());

            if (SelectedFrameHostLayersConfig != null)
            {
                FrameHost = InitData(new List<Part> { part }, host.GetAllParts(), wallAndFrame.FrameHost);
                FramesInHost = wallAndFrame.Frames;

                // Sets SplitParts on every entry of all three groups before Apply, so the chosen
                // part is split whatever flag was stored for its layer.
                SetSplitPartForAllPartAsModifyPartIsInProgress();
                Apply(FrameHost, ExternalSheathingLayersAndParts);
                Apply(FrameHost, InternalSheathingLayersAndParts, true);
                Apply(FrameHost, NonSheathingLayersAndParts);
            }
        }
    }

    /// <summary>
    /// Null groups are skipped through ?., and any exception while setting the flags is swallowed.
    /// </summary>
    private void SetSplitPartForAllPartAsModifyPartIsInProgress()
    {
        try
        {
            ExternalSheathingLayersAndParts?.ForEach(x => x.SplitParts = true);
            InternalSheathingLayersAndParts?.ForEach(x => x.SplitParts = true);
            NonSheathingLayersAndParts?.ForEach(x => x.SplitParts = true);
        }
        catch
        {
            // ignored
        }
    }

    #endregion

    public static bool NewNRoundSplitingAlgorithm = true;

    #region Methods

    /// <summary>
    /// Re-reads the layout, the extra opening offset, and the start and end connection settings for
    /// this join, then applies offsets. Division happens only when Revit accepts the part for
    /// dividing and CurrentSplittingLayer is set, and PostSplit follows. Any exception is
    /// swallowed, leaving the part in whatever state it had reached.
    /// </summary>
    public override void OffsetPart(
        Part sheetingPart,
        PartOrSheathingConfiguration sheathingConfig,
        PartJoinInfo partJoinInfo,
        XYZ starToEndDirection)
    {
        try
        {
            // re set.
            var sheathingLayout = sheathingConfig.GetSheathingLayout(partJoinInfo);
            var offsetAdditional = sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);
                // The start settings come from the start join's Wall0JoinType with true, and the
                // end settings from the end join's with false. The same pair is later passed to
                // the division step and to the build-in-place logic.
                var startConnectionSettings =
                    sheathingConfig.GetPartEndConnectionSettings(
                        partJoinInfo,
                        partJoinInfo.StartJoinInfo.Wall0JoinType, true);

                var endConnectionSettings =
                    sheathingConfig.GetPartEndConnectionSettings(
                        partJoinInfo,
                        partJoinInfo.EndJoinInfo.Wall0JoinType, false);


            // SetPartOffsets returns the part to use from here on, and that returned instance is
            // the one divided and post-processed.
            sheetingPart = SetPartOffsets(
                sheetingPart,
                starToEndDirection,
                sheathingLayout,
                startConnectionSettings,
                endConnectionSettings,
                partJoinInfo,
                offsetAdditional,
                sheathingConfig.GetStudMarkParameters(partJoinInfo));

            var partsToDivideIds = new List<ElementId> { sheetingPart.Id };

            // re-split.
            if (PartUtils.ArePartsValidForDivide(Doc, partsToDivideIds) && CurrentSplittingLayer != null)
            {
                // splitByFrames holds the frames found nearest to the current layer. It is null
                // when none are found, and PostSplit then skips the beam cuts.
                Split(
                    sheetingPart,
                    sheathingConfig,
                    partJoinInfo,
                    starToEndDirection,
                    sheathingLayout,
                    partsToDivideIds,
                    startConnectionSettings,
                    endConnectionSettings,
                    out var splitByFrames);

                PostSplit(sheetingPart, splitByFrames, sheathingLayout, sheathingConfig);
            }
        }
        catch (Exception)
        {
            /* ignored */
        }
    }

    /// <summary>
    /// Runs after division: cuts the resulting pieces with frame beams when the layout asks for it,
    /// flips the stored dimensions and saves a clone of the configuration on the topmost parent
    /// part, applies build-in-place, sets dimensions for non-wall hosts, copies volumes, and
    /// commits. Exceptions are swallowed.
    /// </summary>
    private void PostSplit(
        Part sheetingPart,
        List<SplitByFrame> splitByFrames,
        SheathingLayout sheathingLayout,
        PartOrSheathingConfiguration sheathingConfig)
    {
        try
        {
            var parts = sheetingPart.GetAllParts();
            // An undivided part has no child parts, so the part itself is processed alone.
            if (parts.Count == 0)
            {
                parts.Add(sheetingPart);
            }

            var cutWithBeams = sheathingLayout.CutPartsWithVerticalFrameElements ||
                    sheathingLayout.CutPartsWithHorizontalFrameElements;

            if (splitByFrames != null && splitByFrames.Any() && cutWithBeams)
            {
                // Prefers frames that lie in the same layer as the parts. If there are none, every
                // found frame is used for the cut.
                var splitWithFrames = splitByFrames
                    .FindAll(x => x.FrameIsInSameLayerAsParts);
                if (!splitWithFrames.Any())
                {
                    splitWithFrames = splitByFrames;
                }

                var beams = splitWithFrames
                    .SelectMany(x => x.Frame.GetAllFrameBeams(Doc));
                if (beams.Any())
                {
                    // Beams are classified against the BottomToTop direction taken from the first
                    // entry's FrameHost.Fv. A beam whose location curve is parallel to it in
                    // either sense counts as vertical.
                    var fv = splitByFrames[0].FrameHost.Fv;
                    // With vertical cutting off, beams along BottomToTop are dropped. With
                    // horizontal cutting off, every other beam is dropped. For example, with only
                    // horizontal cutting on, a beam running bottom to top is removed while one
                    // crossing the host stays.
                    if (!sheathingLayout.CutPartsWithVerticalFrameElements)
                    {
                        beams = beams.Where(
                            beam =>
                                !LocationUtils.GetVectorOfElementLocationCurve(beam).IsVectorsEqualAnySide(
                                    fv.BottomToTop));
                    }

                    if (!sheathingLayout.CutPartsWithHorizontalFrameElements)
                    {
                        beams = beams.Where(
                            beam =>
                                LocationUtils.GetVectorOfElementLocationCurve(beam).IsVectorsEqualAnySide(
                                    fv.BottomToTop));
                    }

                    // Materialised once, so the lazy Where chain is not re-evaluated for every
                    // part.
                    var beamsToCutWith = beams.ToList();

                    foreach (var part in parts)
                    {
                        CutPartWithBeams(part, beamsToCutWith);
                    }
                }
            }

            // Offset stored config
            sheathingConfig.GetSheathingDimensions().Vertical.Flip();
            sheathingConfig.GetSheathingDimensions().Horizontal.Flip();

            // The clone is taken after the two flips, so the stored configuration holds the
            // flipped dimensions. Instance naming is applied to the sheathing and paneling
            // sub-configurations of the copy only.
            var configurationStoredOriginalValues = sheathingConfig.CloneXML();
            configurationStoredOriginalValues.MakePartOrSheatingConfigInstanceNaming(configurationStoredOriginalValues.SheathingConfiguration);
            configurationStoredOriginalValues.MakePartOrSheatingConfigInstanceNaming(configurationStoredOriginalValues.PanelingConfiguration);

            var provider = new Modify.PartSplitInfoProvider();
            // The split info is stored on the topmost parent part. It holds the identity of the
            // cloned configuration, the clone itself and the current serializable openings.
            provider.SetValue(sheetingPart.GetPartsMostParentPart() as Part, new PartSplitInfo
            {
                AppliedSplitConfiguration = configurationStoredOriginalValues.GetConfigurationIdentity(),
                Configuration = configurationStoredOriginalValues,
                Openings = OpeningsForPersistence.SerializableOpenings
            });


            // Only true is pushed to the pieces. When the flag is false, values set earlier, for
            // example by SetBuildInPlaceForSplitterPart, are left as they are.
            if (sheathingLayout.BuildInPlace)
            {
                parts.ForEach(x => x.SetBuildInPlace(sheathingLayout.BuildInPlace));
            }

            // For hosts that are not walls, pending beam cuts are committed first, then dimensions
            // are set on each piece. FrameHost?.Fv passes null when FrameHost is null.
            if (!GLOBAL_STATE.IsWall())
            {
                if (cutWithBeams)
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                }

                var gabaritSetter = new PartGabaritSetter();

                parts.ForEach(
                    part =>
                    {
                        gabaritSetter.SetDimensions(part, FrameHost?.Fv);
                    });
            }

            // Copies Revit's computed volume into the "Framing Member Volume" parameter of each
            // piece, then commits.
            parts.ForEach(
                x =>
                {
                    x.SetParameterValue(
                        "Framing Member Volume",
                        x.GetParameterValueAsDoubleNotNullable(BuiltInParameter.HOST_VOLUME_COMPUTED));
                });
            GlobalTransaction.CommitTransactionWallPlus();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Cuts the part with each beam as a void, but only when void cutting is allowed for the part.
    /// The first failure stops the remaining cuts without any report.
    /// </summary>
    public static void CutPartWithBeams(Part part, List<FamilyInstance> beamsToCutWith)
    {
        try
        {
            if (InstanceVoidCutUtils.CanBeCutWithVoid(part))
            {
                foreach (var beam in beamsToCutWith)
                {
                    part.CutWithVoid(beam);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Finds the frames nearest to the current layer, derives a split priority mode, picks a
    /// strategy that generates division curves, and removes duplicate curves. It then divides in
    /// one of three ways: in two priority rounds, in N rounds with optional merge and overlap, or
    /// with a single DivideParts call. Nothing happens when FindClosestFarmeToLayerA returns null,
    /// and the out list is then null.
    /// </summary>
    private void Split(
        Part sheetingPart,
        PartOrSheathingConfiguration sheathingConfig,
        PartJoinInfo partJoinInfo,
        XYZ starToEndDirection,
        SheathingLayout sheathingLayout,
        List<ElementId> partsToDivideIds,
        PartConnectionSettings startConnectionSettings,
        PartConnectionSettings endConnectionSettings,
        out List<SplitByFrame> closestFrameToSplitBy)
    {
        // 1.2 Attach Studs
        var layerInfo = CurrentSplittingLayer.Layer;

        closestFrameToSplitBy = FindClosestFarmeToLayerA(FrameHost, AllLayers, layerInfo);
        if (closestFrameToSplitBy != null)
        {
            var splitMode = GetSplitPriorityMode(sheathingLayout);

            // SplitInSingleRound overrides the derived mode, so such layouts always go through the
            // TwoRoundsByPriority branches below.
            if (sheathingLayout.SplitInSingleRound)
            {
                splitMode = SplitPriorityMode.TwoRoundsByPriority;
            }

            var openingProfileSplitCurves = OpeningProfileSplitCurves;
            // Opening profile curves are dropped in three cases: a frame shares the part's layer,
            // the layout neither aligns with studs nor includes secondary studs, or the mode is
            // HorizontalFirst. TwoRoundsByPriority keeps them. Because && binds tighter than ||,
            // the middle condition is the two stud flags taken together.
            if (closestFrameToSplitBy.Any(x => x.FrameIsInSameLayerAsParts) || !sheathingLayout.AllignWithStuds
                                                                            && !sheathingLayout
                                                                                .IncludeSecondaryStudSystemToPartSplitAsBlockCenter
                                                                            || splitMode == SplitPriorityMode.HorizontalFirst)
            {
                if (splitMode != SplitPriorityMode.TwoRoundsByPriority)
                {
                    // Do not split out curves with studs if frame is not in the same layer as part.
                    openingProfileSplitCurves = new List<SplittingCurve>();
                }
            }

            // When a division symbol exists for the direction cut first, both special start/end
            // split line flags are set on the layout object itself, so they remain set for later
            // users of the same layout.
            if (splitMode == SplitPriorityMode.VerticaFirst)
            {
                if (sheathingLayout.GetVerticalDivisionSymbol() != null)
                {
                    sheathingLayout.SpecialStartEndSplitLinesEnd = true;
                    sheathingLayout.SpecialStartEndSplitLines = true;
                }
            }
            else
            {
                if (splitMode == SplitPriorityMode.HorizontalFirst
                    && sheathingLayout.GetHorizontalDivisionSymbol() != null)
                {
                    sheathingLayout.SpecialStartEndSplitLinesEnd = true;
                    sheathingLayout.SpecialStartEndSplitLines = true;
                }
            }

            // 1. Get Part Split Curve.
            

            var generator = new SplitLinesGenerator(sheetingPart, FrameHost.Fv);

            IPartDividingStrategy partDividingStrategy;

            // TwoRoundsByPriority uses PartSplitByBeamsOneGo. Otherwise, stud alignment or
            // secondary studs select PartDividingAttachToStuds, and the remaining case uses free
            // vertical lines. All three receive the same arguments.
            if (splitMode == SplitPriorityMode.TwoRoundsByPriority)
            {
                // 1.2 Attach Studs
                partDividingStrategy = new PartSplitByBeamsOneGo(
                    generator,
                    FrameHost,
                    closestFrameToSplitBy,
                    sheathingConfig,
                    partJoinInfo,
                    openingProfileSplitCurves,
                    splitMode,
                    GetOpeningSettings);
            }
            else
            {
                if (sheathingLayout.AllignWithStuds || sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter)
                {
                    // 1.2 Attach Studs
                    partDividingStrategy = new PartDividingAttachToStuds(
                        generator,
                        FrameHost,
                        closestFrameToSplitBy,
                        sheathingConfig,
                        partJoinInfo,
                        openingProfileSplitCurves,
                        splitMode,
                        GetOpeningSettings);
                }
                else
                {
                    partDividingStrategy = new PartDividingFreeLinesVertically(
                        generator,
                        FrameHost, 
                        closestFrameToSplitBy,
                        sheathingConfig,
                        partJoinInfo,
                        openingProfileSplitCurves,
                        splitMode,
                        GetOpeningSettings);
                }
            }

            (partDividingStrategy as PartDividingAttachToStuds).SplitOutVerticalCurvesIntersectingHeaderSill =
                splitMode != SplitPriorityMode.HorizontalFirst;
            (partDividingStrategy as PartDividingAttachToStuds).AddJoinedOpeningTopBottomLines =
               sheathingConfig.IsSheathingConfiguration();

            var divisionCurves = partDividingStrategy.GenerateDivisionCurves(sheetingPart);

            // Distinct, to avoid division error : The parts cannot be divided using this dividing surface.
            divisionCurves = divisionCurves
                .Distinct(new SplittingCurveComparer())
                .ToList();

            // In TwoRoundsByPriority mode, PartSplitTwoRoundsByPriority performs the dividing
            // itself, using both connection settings and the de-duplicated curves.
            if (splitMode == SplitPriorityMode.TwoRoundsByPriority)
            {
                var splitRoundsByPriorityProvider = new PartSplitTwoRoundsByPriority(
                    FrameHost,
                    GetOpeningSettings);

                splitRoundsByPriorityProvider.TwoRoundsByPriority(
                    sheetingPart,
                    partJoinInfo,
                    starToEndDirection,
                    sheathingLayout,
                    startConnectionSettings,
                    endConnectionSettings,
                    divisionCurves,
                    sheathingConfig);
            }
            else
            {
                // Unless SimpleSplitInOneRound is set, curves may first be merged when the merge
                // type enables it. They are then shifted for a second-row overlap, which requires
                // SecondRowOverlapDistance above zero and ParallelToStudJoist, and finally split
                // in N rounds.
                if (!sheathingLayout.SimpleSplitInOneRound)
                {
                    if (sheathingLayout.PartMergeType.IsMergeEnabled())
                    {
                        divisionCurves = SplitCurvesAfterMergerProvider.MergeAtDivisionCurvesLevel(
                            sheetingPart,
                            FrameHost,
                            sheathingConfig,
                            partJoinInfo,
                            starToEndDirection,
                            sheathingLayout,
                            startConnectionSettings,
                            endConnectionSettings,
                            divisionCurves,
                            splitMode);
                    }

                    if (sheathingLayout.SecondRowOverlapDistance.IsMoreThenZero() && sheathingLayout.ParallelToStudJoist)
                    {
                        divisionCurves = GetVerticalOverlapDivisionCurves(
                            divisionCurves,
                            sheathingLayout.SecondRowOverlapDistance,
                            sheathingLayout.Gap,
                            sheathingConfig.GetSheathingDimensions().IncludeGaps,
                            FrameHost.Fv.BottomToTop,
                            FrameHost.Fv.LeftToRight);
                    }

                    var partSpliter = new NRoundsPartSpliter(
                        FrameHost,
                        startConnectionSettings,
                        endConnectionSettings,
                        partJoinInfo,
                        starToEndDirection,
                        sheathingLayout);

                    partSpliter.SplitNRounds(sheetingPart, divisionCurves, splitMode);
                }
                else
                {
                    if (sheathingLayout.SecondRowOverlapDistance.IsMoreThenZero() && sheathingLayout.ParallelToStudJoist)
                    {
                        divisionCurves = GetVerticalOverlapDivisionCurves(
                            divisionCurves,
                            sheathingLayout.SecondRowOverlapDistance,
                            sheathingLayout.Gap,
                            sheathingConfig.GetSheathingDimensions().IncludeGaps,
                            FrameHost.Fv.BottomToTop,
                            FrameHost.Fv.LeftToRight);
                    }

                    // Simple path: one Revit DivideParts call with no intersecting elements, using
                    // the distinct curves on a sketch plane through the host origin whose normal
                    // is taken from FrameHost.Fv.
                    IList<ElementId> intersectorElementIds = new List<ElementId>();

                    var sketchPlane = PartUtilities.GetPartDivisionSketchPlane(
                        Doc,
                        PlaneUtils.NewPlane(FrameHost.Fv.Normal, FrameHost.ParentHost.GetHostObjectOrigin()));

                    var partMaker = PartUtils.DivideParts(
                        Doc,
                        partsToDivideIds,
                        intersectorElementIds,
                        GetDivisionCurves(divisionCurves),
                        sketchPlane.Id);

                    // Regenerates so that the new child parts exist before build-in-place and
                    // exclusion are set on them from their end faces.
                    DocumentRefreshUtils.RegenerateDocument(Doc);
                    SetBuildInPlaceForSplitterPart(
                        sheetingPart,
                        starToEndDirection,
                        startConnectionSettings,
                        endConnectionSettings,
                        partJoinInfo);

                    if (sheathingLayout.SplitInSingleRound)
                    {
                        PartSplittingUtils.SetVerticalGapAndDivisionProfile(partMaker, sheathingLayout);
                    }
                    else
                    {
                        PartSplittingUtils.SetHorizontalGapAndDivisionProfile(partMaker, sheathingLayout);
                    }
                }
            }

            // Every mode ends with a commit, a regeneration with an active view refresh, and a
            // second commit.
            GlobalTransaction.CommitTransactionWallPlus();
            DocumentRefreshUtils.RegenerateWithRefreshActiveView(FrameHost.Document);
            GlobalTransaction.CommitTransactionWallPlus();
        }
    }

    /// <summary>
    /// Moves every second group of horizontal division curves along bottomToTop by the overlap
    /// distance. Tagged curves parallel to leftToRight, other than those tagged "HoriznotalSplit",
    /// and tagged curves not parallel to it are set aside and appended unchanged at the end. The
    /// rest are joined, broken at their crossings with the vertical curves, and grouped by those
    /// verticals. The input list is returned unchanged on any exception, or when a single vertical
    /// leaves one group empty.
    /// </summary>
    private List<SplittingCurve> GetVerticalOverlapDivisionCurves(
        List<SplittingCurve> divisionCurves, 
        double secondRowOverlapDistance,
        double horizontalGap,
        bool includeGaps, 
        XYZ bottomToTopDirection, 
        XYZ leftToRightDirection)
    {
        List<SplittingCurve> divisionCurvesIn = divisionCurves;
        try
        {
            var allVerticalCurves = divisionCurves.Where(
                    x => x.SplitCurve.AreParallel(leftToRightDirection) && x.Tag != "HoriznotalSplit" &&
                         !string.IsNullOrEmpty(x.Tag))
                .ToList();
            
            var verticalCurvesMarkedAsSpecialStartEnd = divisionCurves.Where(
                    x => !x.SplitCurve.AreParallel(leftToRightDirection) && !string.IsNullOrEmpty(x.Tag))
                .ToList();

            // Only the first set-aside group is removed here. Tagged non-parallel curves stay in
            // the working set and are filtered out of the final verticals further down.
            divisionCurves = divisionCurves.Except(allVerticalCurves).ToList();

            List<Curve> splitCurves = new List<Curve>();
            divisionCurves.ForEach(x => splitCurves.Add(x.SplitCurve));
            // Connected parallel curves are joined before the curves are sorted by direction.
            splitCurves = splitCurves.ConnectecConnectedParallelCurves(null, null, null);
            
            var horizontalCurves = splitCurves.Where(x => x.AreParallel(leftToRightDirection)).ToList();
            var verticalCurves = splitCurves.Where(x => !x.AreParallel(leftToRightDirection)).ToList();

            List<XYZ> points = new List<XYZ>();
            // Collects every crossing of each horizontal curve with the vertical curves, and each
            // horizontal is then broken at all of these points.
            horizontalCurves.ForEach(x => points.AddRange(verticalCurves.GetIntersectionsWithCurves(x)));
            
            List<Curve> splitHorizontalCurves = new List<Curve>();
            horizontalCurves.ForEach(x => splitHorizontalCurves.AddRange(SplitCurve(x, points)));

            // Walks the crossings from left to right and records the first remaining vertical
            // through each one. A recorded vertical is removed when the next point is processed,
            // so each vertical is recorded at most once, in left-to-right order. For example,
            // verticals at x=0 and x=4 crossed at y=0 and y=2 give [V0, V4].
            var sortedPoints = points.SortPointsInDirection(leftToRightDirection);
            List<Curve> verticalByPoints = new List<Curve>();
            Curve lastCurve = null;
            foreach (var sortedPoint in sortedPoints)
            {
                if (lastCurve != null)
                {
                    var getIndexOfLastCurve = verticalCurves.IndexOf(lastCurve);
                    if (getIndexOfLastCurve != -1)
                    {
                        verticalCurves.RemoveAt(getIndexOfLastCurve);
                    }

                    lastCurve = null;
                }

                foreach (var verticalCurve in verticalCurves)
                {
                    if (verticalCurve.IsPointOnCurve(sortedPoint))
                    {
                        verticalByPoints.Add(verticalCurve);
                        lastCurve = verticalCurve;
                        break;
                    }
                }
            }

            List<List<Curve>> upperAndBottomSplit = new List<List<Curve>>();
            List<List<Curve>> splitCurvesByPoints = new List<List<Curve>>();
            // With one vertical, a copy shifted 0.05 along leftToRight touches only the pieces on
            // that side. Those pieces form the second group, which is moved, and the rest form the
            // first group, which is not.
            if (verticalByPoints.Count == 1)
            {
                var verticalLine = LineUtils.MoveLine(verticalByPoints[0] as Line, leftToRightDirection * 0.05);
                var intersectedHorizontalCurves = splitHorizontalCurves.Where(
                        x => x.IsCurvesIntersectingInAnyWay(verticalLine))
                    .ToList();

                var notIntersectedHorizontalCurves = splitHorizontalCurves.Except(intersectedHorizontalCurves)
                    .ToList();
                if (!notIntersectedHorizontalCurves.Any() || !intersectedHorizontalCurves.Any())
                {
                    return divisionCurvesIn;
                }

                upperAndBottomSplit.Add(notIntersectedHorizontalCurves);
                upperAndBottomSplit.Add(intersectedHorizontalCurves);
            }
            else
            {
                // With several verticals, each vertical collects the pieces it touches. Group i
                // keeps the pieces of vertical i that vertical i+1 does not touch. The last
                // vertical adds the pieces it shares with the one before it, then the pieces it
                // does not share. For example, with V0, V1 and V2 at x=0, 4 and 8, and pieces H01
                // and H12 each touching the verticals at both ends, the groups are [], [H01],
                // [H12], [], so H01 is moved.
                foreach (var verticalCurve in verticalByPoints)
                {
                    List<Curve> intersectedHoriznotalCurves = new List<Curve>();
                    foreach (var splitHorizontalCurve in splitHorizontalCurves)
                    {
                        if (verticalCurve.IsCurvesIntersectingInAnyWay(splitHorizontalCurve))
                        {
                            intersectedHoriznotalCurves.Add(splitHorizontalCurve);
                        }
                    }

                    splitCurvesByPoints.Add(intersectedHoriznotalCurves);
                }

                for (int i = 0; i < splitCurvesByPoints.Count; i++)
                {
                    if (i == splitCurvesByPoints.Count - 1)
                    {
                        var notIntersectedHorizontalCurves = splitCurvesByPoints[i].Except(splitCurvesByPoints[i - 1])
                            .ToList();
                        var sharedHorizontalCurves = splitCurvesByPoints[i].Except(notIntersectedHorizontalCurves).ToList();

                        upperAndBottomSplit.Add(sharedHorizontalCurves);
                        upperAndBottomSplit.Add(notIntersectedHorizontalCurves);
                    }
                    else
                    {
                        upperAndBottomSplit.Add(splitCurvesByPoints[i].Except(splitCurvesByPoints[i + 1]).ToList());
                    }
                }
            }

            // When dimensions exclude gaps, each moved line also gets the horizontal gap: half of
            // it for the first line of a group, the full gap for the others. For example, an
            // overlap of 2 and a gap of 0.01 give 2.005, then 2.01. When gaps are included, only
            // the overlap is used.
            var endGapSize = includeGaps ? 0 : horizontalGap;
            for (int i = 0; i < upperAndBottomSplit.Count; i++)
            {
                if (i % 2 != 0)
                {
                    List<Curve> offsetOverlappedSplitCurves = new List<Curve>();
                    for (var j = 0; j < upperAndBottomSplit[i].Count; j++)
                    {
                        var offsetSplitLine = LineUtils.MoveLine(
                            upperAndBottomSplit[i][j] as Line,
                            bottomToTopDirection * (secondRowOverlapDistance + (j == 0 ? endGapSize / 2d : endGapSize)));

                        offsetOverlappedSplitCurves.Add(offsetSplitLine);
                    }

                    upperAndBottomSplit[i] = offsetOverlappedSplitCurves;
                }                
            }
            
            // Verticals equal in either direction to a tagged non-parallel curve are removed here,
            // because the tagged original is appended again at the end and would otherwise appear
            // twice.
            List<Curve> verticalSpecialCurves = new List<Curve>();
            verticalCurvesMarkedAsSpecialStartEnd.ForEach(x => verticalSpecialCurves.Add(x.SplitCurve));
            List<Curve> specialCurves = new List<Curve>();
            foreach (var curve in verticalByPoints)
            {
                if (curve.IsCurvesEqualAnyDirection(verticalSpecialCurves))
                {
                    specialCurves.Add(curve);
                }
            }

            verticalByPoints = verticalByPoints.Except(specialCurves).ToList();
            
            splitHorizontalCurves.AddRange(verticalByPoints);
            // The final list is all groups flattened, moved or not, plus the remaining verticals,
            // each wrapped as an untagged SplittingCurve, followed by the two set-aside tagged
            // groups.
            var finalCurves = upperAndBottomSplit.SelectMany(x => x.ToList()).ToList();
            finalCurves.AddRange(verticalByPoints);

            divisionCurves = new List<SplittingCurve>();
            finalCurves.ForEach(x => divisionCurves.Add(new SplittingCurve(x, string.Empty, false)));
            divisionCurves.AddRange(allVerticalCurves);
            divisionCurves.AddRange(verticalCurvesMarkedAsSpecialStartEnd);
        }
        catch
        {
            return divisionCurvesIn;
        }
        
        return divisionCurves;
    }
    
    /// <summary>
    /// Breaks a curve at the given points. Each pass finds the first point and piece for which the
    /// piece splits, replaces that piece with its split results on the next pass, and starts over.
    /// The loop ends only when no point splits any remaining piece.
    /// </summary>
    List<Curve> SplitCurve(Curve curve, List<XYZ> points)
    {
        List<Curve> resultSplitCurves = new List<Curve>();
        Curve resultLastCurve = null;
        List<Curve> splitLines = new List<Curve>();
        resultSplitCurves.Add(curve);

        var splitFound = true;
        while (splitFound)
        {
            if (resultLastCurve != null)
            {
                var lastCurveIndex = resultSplitCurves.IndexOf(resultLastCurve);
                if (lastCurveIndex >= 0)
                {
                    resultSplitCurves.RemoveAt(lastCurveIndex);
                }
            }

            if (splitLines.Any())
            {
                resultSplitCurves.AddRange(splitLines);
            }

            splitFound = false;
            foreach (var point in points)
            {
                foreach (var resultSplitCurve in resultSplitCurves)
                {
                    splitLines = resultSplitCurve.SplitCurve(point, 0.0025602645572916664, true) ?? new List<Curve>();
                    if (splitLines.Any())
                    {
                        resultLastCurve = resultSplitCurve;
                        splitFound = true;
                        break;
                    }
                }

                if (splitFound)
                {
                    break;
                }
            }
        }

        return resultSplitCurves;
    }

    /// <summary>
    /// Starts from VerticaFirst and switches to HorizontalFirst when the layout is parallel to
    /// studs or joists or has a positive second-row overlap. This method never returns the other
    /// two modes; TwoRoundsByPriority is forced by the caller.
    /// </summary>
    private static SplitPriorityMode GetSplitPriorityMode(SheathingLayout sheathingLayout)
    {
        var splitMode = SplitPriorityMode.VerticaFirst;

        if (sheathingLayout.ParallelToStudJoist)
        {
            splitMode = SplitPriorityMode.HorizontalFirst;
        }

        if (sheathingLayout.SecondRowOverlapDistance.IsMoreThenZero())
        {
            splitMode = SplitPriorityMode.HorizontalFirst;
        }

        return splitMode;
    }

    /// <summary>
    /// Projects the curves and keeps the first of any that CurveComparer treats as equal.
    /// </summary>
    public static List<Curve> GetDivisionCurves(List<SplittingCurve> verticalDivisionCurvesBelongingToBounds)
    {
        return verticalDivisionCurvesBelongingToBounds.Select(x => x.SplitCurve).DistinctByExt(x => x, new CurveComparer()).ToList();
    }

    /// <summary>
    /// For each child part, looks at the planar faces that can be offset and lie on the part ends.
    /// A face whose normal follows starToEndDirection takes the end settings, and one opposite to
    /// it takes the start settings. Other end faces that pass the V-face check use the side their
    /// normal points to. A part with matching faces at both ends keeps the settings of the face
    /// visited last. Exceptions are swallowed.
    /// </summary>
    public static void SetBuildInPlaceForSplitterPart(
        Part sheetingPart,
        XYZ starToEndDirection,
        PartConnectionSettings startConnectionSettings,
        PartConnectionSettings endConnectionSettings,
        PartJoinInfo partJoinInfo)
    {
        try
        {
            var parts = sheetingPart.GetAllParts();
            foreach (var part in parts)
            {
                Transform offsetTransform;
                var faces = part.GetFacesAll(out offsetTransform);
                
                foreach (var face in faces)
                {
                    if(!part.CanOffsetFace(face))
                    {
                        continue;
                    }

                    if (face is not PlanarFace planarFace)
                    {
                        continue;
                    }

                    // A planar face has one normal everywhere, so the UV built from the origin's X
                    // and Y does not change the result.
                    var faceNormal = planarFace.ComputeNormal(new UV(planarFace.Origin.X, planarFace.Origin.Y));

                    if (IsFaceOnPartEnds(planarFace, partJoinInfo))
                    {
                        if (faceNormal.IsVectorsEqual(starToEndDirection))
                        {
                            part.SetBuildInPlace(endConnectionSettings.BuildInPlace);
                            part.SetParameterValue(
                                BuiltInParameter.DPART_EXCLUDED,
                                endConnectionSettings.Excluded);
                        }
                        else if (faceNormal.IsVectorsEqual(starToEndDirection.Negate()))
                        {
                            part.SetBuildInPlace(startConnectionSettings.BuildInPlace);
                            part.SetParameterValue(
                                BuiltInParameter.DPART_EXCLUDED,
                                startConnectionSettings.Excluded);
                        }
                        else
                        {
                            if (IsFaceOnPartEndsAndIsVFace(
                                    planarFace,
                                    partJoinInfo,
                                    starToEndDirection,
                                    faceNormal))
                            {
                                if (faceNormal.IsVectorPointingToSide(starToEndDirection))
                                {
                                    part.SetBuildInPlace(endConnectionSettings.BuildInPlace);
                                    part.SetParameterValue(
                                        BuiltInParameter.DPART_EXCLUDED,
                                        endConnectionSettings.Excluded);
                                }
                                else if (faceNormal.IsVectorPointingToSide(starToEndDirection.Negate()))
                                {
                                    part.SetBuildInPlace(startConnectionSettings.BuildInPlace);
                                    part.SetParameterValue(
                                        BuiltInParameter.DPART_EXCLUDED,
                                        startConnectionSettings.Excluded);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    #endregion

    /// <summary>
    /// Passed to the dividing strategies and NRoundsPartSpliter to order the cuts, and used in
    /// Split to choose the dividing path.
    /// </summary>
    public enum SplitPriorityMode
    {
        /// <summary>
        /// Horizontal and vertical cuts are made at the same time.
        /// </summary>
        HorizontalAndVerticalTogether,

        /// <summary>
        /// First horizontal cuts are made and then vertical ones.
        /// </summary>
        HorizontalFirst,

        /// <summary>
        /// First vertical cuts are made and then the horizontal ones.
        /// </summary>
        VerticaFirst,

        /// <summary>
        /// In two circles according to the priority, first vertical cuts are first made and then horizontal
        /// </summary>
        TwoRoundsByPriority
    }
}
