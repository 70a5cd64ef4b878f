/*
 * Applies sheathing to the parts of selected walls and resets or re-marks those parts. Each public
 * operation gathers WallAndFrames from the selection and loads the layer configuration for the
 * host type. It then calls the base InitData, whose result becomes FrameHost, and processes the
 * external, internal and non-sheathing layer lists in that order. SelectedFrameHostLayersConfig,
 * FrameHost, those lists and markParametersFailed are shared state. InitData must therefore run
 * before the lists are read. Walls are handled one at a time, and processing stops at the first
 * wall reported as failed.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing {

    public class SheathingManager : SheathingPartManagerBase {

        /// <summary>
        /// Set by the marking methods whenever a part or layer throws. ResetParts clears it before
        /// each wall and checks it after marking; the other callers do not read it.
        /// </summary>
        private bool markParametersFailed;

        public SheathingManager(Document doc, PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> sheathingConfigRepository = null,
            PartOrSheathingConfigurationVmRepository<PartConfigurationVM> partConfigRepository = null)
            : base(doc, sheathingConfigRepository, partConfigRepository) {
        }

        /// <summary>
        /// If the selection yields no walls, it returns Succeeded without showing progress.
        /// Otherwise it stops on the first failed wall, on user cancellation, or on any exception,
        /// returning Failed. The finally block hides the progress window in every case.
        /// </summary>
        public Result ApplySheathing(UIDocument uiDoc, string progressCaption) {
            List<WallAndFrames> wallsWithFrames = SheathingPartManagerBase.GetWallsAndFrames(uiDoc, false, false, "", true);

            if (wallsWithFrames.Count > 0) {
                Progress.Show(progressCaption, true, false);
                Progress.ShowCancelButton();

                int index = 0;
                try {
                    foreach (WallAndFrames wallWithFrames in wallsWithFrames) {
                        // The pre-increment gives a 1-based counter, so the second of five walls
                        // reports 2 and 5 alongside the host's mark.
                        Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("messageSplitingframeHostParts"), ++index, wallsWithFrames.Count,
                            LanmeNo.ElementUtils.ParameterUtilsAc.GetMark(wallWithFrames.FrameHost.ParentHost)));
                        // A new manager per wall keeps FrameHost, the layer lists and the config
                        // from carrying over between walls. It is built without the configuration
                        // repositories passed to this instance.
                        SheathingManager sheathingPartManager = new SheathingManager(uiDoc.Document);

                        var result = sheathingPartManager.ApllySheathing(wallWithFrames);

                        if (result == Result.Failed) {
                            return Result.Failed;
                        }

                        if (Progress.IsShown && Progress.WasTerminatedByUser) {
                            return Result.Failed;
                        }
                    }
                } catch {
                    return Result.Failed;
                } finally {
                    if (Progress.IsShown) {
                        Progress.Hide(showConfirmation: true);
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Sheathing parts are first reset to their original state. Failed is returned only when
        /// that reset is cancelled. A wall with no parts, or with no layer configuration for its
        /// type, returns Succeeded with no changes.
        /// </summary>
        public Result ApllySheathing(WallAndFrames wallWithFrames) {
            var allPartsInWall = ResetPartsManager.GetAllPartsWithSheathingPartsResetedToOriginal(wallWithFrames.FrameHost);

            if (ResetPartsManager.IsCanceled()) {
                return Result.Failed;
            }

            if (allPartsInWall.Count > 0) {
                SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                    HostObjectUtilities.GetHostObjectType(wallWithFrames.FrameHost.ParentHost), null);

                if (SelectedFrameHostLayersConfig is not null) {
                    FrameHost = InitData(allPartsInWall, allPartsInWall, wallWithFrames.FrameHost);
                    FramesInHost = TotalFrameUtils.GetTotalFramesFromElement(wallWithFrames.FrameHost);

                    HideNonSheathingParts(allPartsInWall);

                    // External layers run first, then internal layers with the internal flag set,
                    // then non-sheathing layers. The document is regenerated after all three.
                    Apply(FrameHost, ExternalSheathingLayersAndParts);
                    Apply(FrameHost, InternalSheathingLayersAndParts, true);
                    Apply(FrameHost, NonSheathingLayersAndParts);

                    DocumentRefreshUtils.RegenerateDocument(Doc);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Each wall is reset and then re-marked. Because the failure flag is cleared before
        /// marking and checked afterwards, a marking failure on one wall stops the walls that
        /// follow it.
        /// </summary>
        public Result ResetParts(UIDocument uiDoc) {
            List<WallAndFrames> wallsWithFrames = SheathingPartManagerBase.GetWallsAndFrames(uiDoc, true, true, "", true);

            if (wallsWithFrames.Count > 0) {
                foreach (WallAndFrames wallWithFrames in wallsWithFrames) {
                    var allPartsInWall = ResetPartsManager.GetAllPartsWithSheathingPartsResetedToOriginal(wallWithFrames.FrameHost);

                    if (ResetPartsManager.IsCanceled()) {
                        return Result.Failed;
                    }

                    markParametersFailed = false;
                    SetPartMarkParameters(wallWithFrames);

                    if (markParametersFailed) {
                        return Result.Failed;
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Delegates each wall's parent host to ResetPartsManager and stops at the first Failed
        /// result.
        /// </summary>
        public Result ResetAllParts(UIDocument uiDoc) {
            List<WallAndFrames> wallsWithFrames = SheathingPartManagerBase.GetWallsAndFrames(uiDoc, true, true, "", true);

            if (wallsWithFrames.Count > 0) {
                foreach (WallAndFrames wallWithFrames in wallsWithFrames) {
                    if (ResetPartsManager.ResetAllParts(wallWithFrames.FrameHost.ParentHost) == Result.Failed) {
                        return Result.Failed;
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Unlike ResetParts, this does not check markParametersFailed, so a marking failure here
        /// still yields Succeeded. Only a cancelled reset returns Failed.
        /// </summary>
        public Result ResetPartsNotPredefinedToBeFramed(UIDocument uiDoc) {
            List<WallAndFrames> wallsWithFrames = SheathingPartManagerBase.GetWallsAndFrames(uiDoc, true, true, "", true);

            if (wallsWithFrames.Count > 0) {
                foreach (WallAndFrames wallWithFrames in wallsWithFrames) {
                    var allPartsInWall = ResetPartsManager.GetAllResetPartsNotPredefinedToBeFramedToOriginal(wallWithFrames.FrameHost);

                    if (ResetPartsManager.IsCanceled()) {
                        return Result.Failed;
                    }

                    SetPartMarkParameters(wallWithFrames);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Clears the four layer lists and rebuilds the state from all parts of the parent host. It
        /// neither applies sheathing nor sets marks. If anything throws, the lists may stay empty.
        /// </summary>
        public void CalculateExternalInternalParts(HostObject frameHost) {
            try {
                ExternalSheathingLayersAndParts = new List<LayerAndParts>();
                InternalSheathingLayersAndParts = new List<LayerAndParts>();
                NonSheathingLayersAndParts = new List<LayerAndParts>();
                SheathingLayersAndParts = new List<LayerAndParts>();

                var wallWithFrames = new WallAndFrames(frameHost);
                List<Part> allPartsInWall = LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetAllParts(wallWithFrames.FrameHost.ParentHost);

                SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                    HostObjectUtilities.GetHostObjectType(wallWithFrames.FrameHost.ParentHost), null);

                this.FrameHost = InitData(allPartsInWall, allPartsInWall, wallWithFrames.FrameHost);
            } catch {
            }
        }

        /// <summary>
        /// Wraps a single frame in a WallAndFrames for its host so that it can reuse the wall-level
        /// marking path.
        /// </summary>
        public void SetPartMarkParameters(TotalFrame frame, HostObject frameHost) {
            try {
                var wallWithFrames = new WallAndFrames(frameHost);
                wallWithFrames.Frames.Add(frame);
                SetPartMarkParameters(wallWithFrames);
            } catch {
            }
        }

        /// <summary>
        /// Parts are read from the direct frame host, while the layer configuration comes from the
        /// parent host's type. Non-sheathing layers are marked with the internal flag and the
        /// core-parts flag both set.
        /// </summary>
        public void SetPartMarkParameters(WallAndFrames wallWithFrames) {
            try {
                List<Part> allPartsInWall = LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetAllParts(wallWithFrames.FrameHost.DirectFrameHost);

                SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                    HostObjectUtilities.GetHostObjectType(wallWithFrames.FrameHost.ParentHost), null);
                FrameHost = InitData(allPartsInWall, allPartsInWall, wallWithFrames.FrameHost);

                SetPartMarkParameters(ExternalSheathingLayersAndParts, false);
                SetPartMarkParameters(InternalSheathingLayersAndParts, true);
                SetPartMarkParameters(NonSheathingLayersAndParts, true, true);
            } catch {
                markParametersFailed = true;
            }
        }

        /// <summary>
        /// Follows the same marking sequence as the wall-level overload, then recalculates part
        /// dimensions for all three lists. Exceptions are swallowed and do not set the failure
        /// flag.
        /// </summary>
        public void SetPartMarkParametersAndRecalculateDimensions(FramingHost framingHost) {
            try {
                List<Part> allPartsInFramingHost = LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetAllParts(framingHost.DirectFrameHost);

                SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                    HostObjectUtilities.GetHostObjectType(framingHost.ParentHost), null);
                FrameHost = InitData(allPartsInFramingHost, allPartsInFramingHost, framingHost);

                SetPartMarkParameters(ExternalSheathingLayersAndParts, false);
                SetPartMarkParameters(InternalSheathingLayersAndParts, true);
                SetPartMarkParameters(NonSheathingLayersAndParts, true, true);

                RecalculateDimensions(ExternalSheathingLayersAndParts);
                RecalculateDimensions(InternalSheathingLayersAndParts);
                RecalculateDimensions(NonSheathingLayersAndParts);
            } catch {
            }
        }

        /// <summary>
        /// Runs only when GLOBAL_STATE.IsWall() is false. Despite its parameter name, it is called
        /// for all three layer lists. A null FrameHost passes a null Fv value.
        /// </summary>
        private void RecalculateDimensions(List<LayerAndParts> externalSheathingLayersAndParts) {
            if (!GLOBAL_STATE.IsWall()) {
                try {
                    PartGabaritSetter partGabaritSetter = new PartGabaritSetter();

                    foreach (var layerAndPart in externalSheathingLayersAndParts) {
                        partGabaritSetter.SetDimensions(layerAndPart.Parts, FrameHost?.Fv);
                    }
                } catch {
                }
            }
        }

        /// <summary>
        /// Layers with no matching configuration, or with one whose HasConfig is false, are skipped
        /// without error. A failure on one part sets the flag but continues with the remaining
        /// parts. GetPartJoinInfo receives the whole layer list along with the current layer and
        /// part.
        /// </summary>
        private void SetPartMarkParameters(List<LayerAndParts> externalSheathingLayersAndParts, bool internalSheathing, bool isCoreParts = false) {
            try {
                foreach (LayerAndParts externalSheathingLayerAndParts in externalSheathingLayersAndParts) {
                    var layerConfig =
                        SelectedFrameHostLayersConfig.FindInConfig(Doc, externalSheathingLayerAndParts.Layer);

                    if (layerConfig is not null) {
                        PartOrSheathingConfiguration sheathingConfig =
                            PartOrSheathingConfigRepo.GetConfiguration(layerConfig);

                        if (sheathingConfig is not null && sheathingConfig.HasConfig()) {
                            foreach (Part externalPart in externalSheathingLayerAndParts.Parts) {
                                try {
                                    var partJoinInfo = GetPartJoinInfo(FrameHost, externalSheathingLayersAndParts,
                                        internalSheathing, externalSheathingLayerAndParts, externalPart, true);
                                    SetPartMarkParameters(partJoinInfo,
                                        new List<Part> {
                                            externalPart
                                        }, sheathingConfig.GetStudMarkParameters(partJoinInfo), 
                                        isCoreParts);
                                } catch {
                                    markParametersFailed = true;
                                }
                            }
                        }
                    }
                }
            } catch {
                markParametersFailed = true;
            }
        }

        /// <summary>
        /// The start and end connection settings are chosen by the Wall0JoinType of each end's
        /// join. When either join info is null, the exception is swallowed and no offset is
        /// applied.
        /// </summary>
        public override void OffsetPart(Part sheetingPart, PartOrSheathingConfiguration sheathingConfig,
            PartJoinInfo partJoinInfo, XYZ starToEndDirection) {
            try {
                var sheathingLayout = sheathingConfig.GetSheathingLayout(partJoinInfo);
                var startPointSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.StartJoinInfo.Wall0JoinType, true);
                var endPointSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.EndJoinInfo.Wall0JoinType, false);
                var openingOffsetAditionals = sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);

                sheetingPart = SetPartOffsets(sheetingPart, starToEndDirection,
                    sheathingLayout, startPointSettings, endPointSettings, partJoinInfo, openingOffsetAditionals,
                    sheathingConfig.GetStudMarkParameters(partJoinInfo));

            } catch {
            }
        }
    }
}
