/*
 * Sorts the parts of a framed wall, floor or roof by compound-structure layer and offsets the
 * faces of sheathing parts that may be split, around the part's outline and its openings, before
 * they are split. InitData must run first: it binds each layer to its parts, sorts the layers into
 * external, internal and non-sheathing lists, gives each layer its index, and stores the host,
 * frame vectors, wall mark and end join info that later calls read. Apply then works through each
 * splittable layer's parts and hands each to the virtual OffsetPart, which derived classes fill
 * in, usually by calling SetPartOffsets. SetPartOffsets sets marks, offsets top, bottom and end
 * faces, offsets opening faces and collects opening loops as split curves. The static helpers
 * choose which frame in the host a layer's parts are split by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ExtensionMethods;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.WorkshopDrawings.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using LanmeNo.WorkshopDrawings;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Utilities;
using Type = System.Type;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Holds per-host state between calls, so one instance serves one host at a time, and InitData
    /// replaces that state for the next host.
    /// </summary>
    public class SheathingPartManagerBase
    {
        /// <summary>
        /// Frame direction vectors taken from the host in InitData; the left-to-right,
        /// bottom-to-top and normal directions drive all point and face tests below.
        /// </summary>
        private FrameVectors _frameV;
        protected IPartOrSheathingConfigurationVirtualRepository PartOrSheathingConfigRepo = null;
        /// <summary>
        /// The layer whose parts are being processed. Apply sets it before each part, and
        /// GetOpeningSettings and SetFrameOpeningOffsets read its layer and index.
        /// </summary>
        protected LayerAndParts CurrentSplittingLayer = null;
        protected HostObjectAttrbutesAndLayerInfo SelectedFrameHostLayersConfig;
        /// <summary>
        /// Set to the frame's left-to-right direction in InitData and passed to OffsetPart as the
        /// start-to-end direction that decides which end face takes which extension.
        /// </summary>
        private XYZ _starToEndDirection = null;
        /// <summary>
        /// Join info for the host's two ends, filled by GetWallStartEndJoinInfo. GetPartJoinInfo
        /// passes each part these values through ReflectionUtils.CloneObject.
        /// </summary>
        protected WallJoinInfo _startJoinInfo;
        protected WallJoinInfo _endJoinInfo;
        /// <summary>
        /// Every compound-structure layer of the host in its stored order. Layer indices and the
        /// frame searches count positions in this list.
        /// </summary>
        protected List<CompoundStructureLayerInfo> AllLayers = null;
        /// <summary>
        /// Distance tolerance for matching an opening's projected location point to a loop curve in
        /// IsOpeningBelongingToClosedLoop.
        /// </summary>
        private const double Tolerance = 0.4;
        public List<LayerAndParts> InternalSheathingLayersAndParts { get; set; } = new List<LayerAndParts>();
        public List<LayerAndParts> ExternalSheathingLayersAndParts { get; set; } = new List<LayerAndParts>();
        public List<LayerAndParts> NonSheathingLayersAndParts { get; set; } = new List<LayerAndParts>();
        /// <summary>
        /// Every layer that has bound parts, including non-sheathing ones. The three public lists
        /// are filtered from this one, and HideNonSheathingParts reads it.
        /// </summary>
        protected List<LayerAndParts> SheathingLayersAndParts = new List<LayerAndParts>();
        /// <summary>
        /// Collects, per opening UID and layer index, the width settings that GetOpeningSettings
        /// resolved.
        /// </summary>
        protected OpeningsInfoForPersistence OpeningsForPersistence { get; } = new OpeningsInfoForPersistence();
        protected FramingHost FrameHost = null;
        /// <summary>
        /// Not assigned in this class. When it stays null, FindClosestFarmeToLayer catches the
        /// exception from reading its Count and returns null.
        /// </summary>
        protected List<TotalFrame> FramesInHost = null;
        protected readonly Document Doc;
        private readonly LanmeNo.Revit.FramingExtensions4D.Classes.Mark.MarkConfig _markConf;
        /// <summary>
        /// Mark of the parent host, read in InitData and passed with every mark update in
        /// SetPartMarkParameters.
        /// </summary>
        private string _wallMark = "";
        /// <summary>
        /// Split curves from opening loops. Each AddOpeningLoopsAsSplitLines call replaces the list
        /// instead of adding to it.
        /// </summary>
        protected List<SplittingCurve> OpeningProfileSplitCurves = new List<SplittingCurve>();
        protected PartResetManager ResetPartsManager = new PartResetManager();
        /// <summary>
        /// Maps a layer Number to the configuration GUID the user chose in
        /// PromptForConfigSelection. In Apply this choice wins over the configuration stored for
        /// the layer.
        /// </summary>
        protected Dictionary<int, string> LayerIndexToConfigFromPrompt = new Dictionary<int, string>();

        /// <summary>
        /// Both repositories are optional and are combined into one virtual repository that answers
        /// configuration lookups by framing layer type.
        /// </summary>
        protected SheathingPartManagerBase(Document doc,
                                           PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> sheathingConfigRepository = null,
                                           PartOrSheathingConfigurationVmRepository<PartConfigurationVM> partConfigRepository = null
            )
        {
            Doc = doc;
            // Mark settings come from the wood configuration type, and the layer type is forced to
            // sheeting, so marks set here use sheeting rules unless a caller passes its own
            // parameters.
            _markConf = MarkConfig.GetConfig(LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood,
                                             null, null);
            _markConf.FrameLinkInfoLayerType = LanmeNo.Revit.FramingExtensions4D.Frame.Layers.FrameLayerType.Sheeting;
            PartOrSheathingConfigRepo = new PartOrSheathingConfigurationVirtualRepository(sheathingConfigRepository, partConfigRepository);
        }
        /// <summary>
        /// Lets the user pick hosts or studs, returns the matched hosts with their frames sorted by
        /// level and then by id, and clears the selection. pickFrameHosts is not read.
        /// </summary>
        public static List<WallAndFrames> GetWallsAndFrames(UIDocument uiDoc, bool pickFrameHosts = false,
                                                            bool skipFramedWallChecking = false, string selectionMessage = "",
                                                            bool useFrameHostOnlyIfAvailable = true)
        {
            List<WallAndFrames> hostsAndFrames =
                SortUtilities.SortByLevelAndId(FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.ActiveView.Document, uiDoc,
                                                                                                                selectionMessage,
                                                                                                                skipFramedWallChecking:
                                                                                                                skipFramedWallChecking,
                                                                                                                useFrameHostOnlyIfAvailable:
                                                                                                                useFrameHostOnlyIfAvailable));
            // The selection is cleared after the hosts are read, so the pick leaves no elements
            // selected in the UI.
            SelectionUtils.ClearSelection(uiDoc);
            return hostsAndFrames;
        }
        /// <summary>
        /// Gives the join info for both ends of the host. Only a Wall gets real joins. Any other
        /// host gets a free end, StudConnectsToNothing with F join types, at both ends, so later
        /// steps still find join info at each end.
        /// </summary>
        protected static void GetWallStartEndJoinInfo(FramingHost frameHost, out WallJoinInfo startJoinInfo, out WallJoinInfo endJoinInfo)
        {
            if (frameHost.ParentHost is Wall wall)
            {
                // Endpoint ids 0 and 1 come from the wall's own start and end order, so "start"
                // follows the wall's location curve direction.
                wall.GetWallStartEndPoints(out int startPointId, out int endPointId);
                startJoinInfo =
                    WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(frameHost.Document, wall, null, startPointId);
                endJoinInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(frameHost.Document, wall, null, endPointId);
                // SetV is called only for joins that are neither 90 degrees nor 0 or 180 degrees,
                // which are the angled connections.
                if (!WallJoinInfo.Is90DegreeConnection(startJoinInfo) && !WallJoinInfo.IsZeroOr180DegreeConnection(startJoinInfo))
                {
                    startJoinInfo.SetV();
                }
                if (!WallJoinInfo.Is90DegreeConnection(endJoinInfo) && !WallJoinInfo.IsZeroOr180DegreeConnection(endJoinInfo))
                {
                    endJoinInfo.SetV();
                }
            }
            else
            {
                startJoinInfo = new WallJoinInfo
                                {
                                    ConnectionType = LanmeNo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.StudConnectsToNothing,
                                    Wall0JoinType = LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.F,
                                    Wall1JoinType = LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.F,
                                    WallJoinType = LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.F
                                };
                endJoinInfo = new WallJoinInfo
                              {
                                  ConnectionType = LanmeNo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType.StudConnectsToNothing,
                                  Wall0JoinType = LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.F,
                                  Wall1JoinType = LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.F,
                                  WallJoinType = LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType.F
                              };
            }
        }
        /// <summary>
        /// Sets up all per-host state and must run before Apply or SetPartOffsets. SplitParts and
        /// HidePart are read from SelectedFrameHostLayersConfig, so that must be set first; if it
        /// is null, the lookups throw, are caught, and every layer gets false. Returns the same
        /// host it was given.
        /// </summary>
        protected FramingHost InitData(List<Part> partsToSplit, List<Part> allParts, FramingHost framingHost)
        {
            _frameV = framingHost.Fv;
            ExternalSheathingLayersAndParts = new List<LayerAndParts>();
            InternalSheathingLayersAndParts = new List<LayerAndParts>();
            NonSheathingLayersAndParts = new List<LayerAndParts>();
            // Lists are rebuilt on each call, so nothing from a previous host is carried over.
            _wallMark = ParameterUtilsAc.GetMark(framingHost.ParentHost);
            List<CompoundStructureLayerInfo> sheetingLayers =
                FrameAssemblyUtilities.GetSheetingLayers(framingHost, null);
            AllLayers = HostObjectProfileUtilities.GetAllLayers(framingHost.ParentHost);
            // Binds each layer to the parts lying in it, ordered by the frame's bottom-to-top
            // direction. Parts are matched from allParts, while partsToSplit only narrows each
            // layer's list below.
            List<Tuple<CompoundStructureLayerInfo, List<Part>>> layersAndPartsAlgo2 =
                HostObjectProfileUtilities.BindLayersWithParts(AllLayers, allParts, _frameV.BottomToTop);
            SheathingLayersAndParts = new List<LayerAndParts>();
            foreach (var layer in AllLayers)
            {
                try
                {
                    // Matches this layer to its binding with EqualsTo. A layer with no binding, or
                    // with an empty part list, gets no entry at all.
                    var layerPart = layersAndPartsAlgo2.Find(x => x.Item1.EqualsTo(layer));
                    if (layerPart?.Item2 != null && layerPart.Item2.Count > 0)
                    {
                        // A layer whose bound parts are all missing from partsToSplit still gets
                        // an entry, but with an empty Parts list, so Apply walks it without doing
                        // any work.
                        LayerAndParts layerAndParts = new LayerAndParts
                                                      {
                                                          Layer = layerPart.Item1,
                                                          Parts = layerPart.Item2.FindAll(x => partsToSplit.Any(y => y.Id == x.Id))
                                                                           .ToList(),
                                                          SplitParts = IsPartSplittingAllowed(layerPart.Item1),
                                                          IsFromNonSheathingLayer = !sheetingLayers.Any(x =>
                                                          LayerComparer.IsEqual(Doc, x,
                                                                                layer)),
                                                          HidePart = IsHidePart(layerPart.Item1)
                                                      };
                        // These flags use the layer-only test, which ignores
                        // IsFromNonSheathingLayer. The list filters below use the LayerAndParts
                        // overload, so a non-sheathing layer can carry IsExternalSheathing = true
                        // and still be left out of ExternalSheathingLayersAndParts.
                        layerAndParts.IsExternalSheathing = IsExternalSheathing(layerAndParts.Layer, AllLayers, Doc);
                        layerAndParts.IsInternalSheathing = IsInternalSheathing(layerAndParts.Layer, AllLayers, Doc);
                        SheathingLayersAndParts.Add(layerAndParts);
                    }
                }
                catch
                {
                    // ignored
                }
            }
            // The start-to-end direction is the frame's left-to-right, so a part's start end lies
            // toward the frame's left.
            _starToEndDirection = _frameV.LeftToRight;
            FrameHost = framingHost;
            // Join info is read after FrameHost is assigned, because GetWallStartEndJoinInfo takes
            // the host as its argument.
            GetWallStartEndJoinInfo(FrameHost, out _startJoinInfo, out _endJoinInfo);
            // Non-sheathing layers go only to NonSheathingLayersAndParts, since both side filters
            // first exclude IsFromNonSheathingLayer.
            ExternalSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x => IsExternalSheathing(x, AllLayers, Doc));
            InternalSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x => IsInternalSheathing(x, AllLayers, Doc));
            NonSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x => x.IsFromNonSheathingLayer);
            // LayerIndex becomes the layer's position in AllLayers by LayerComparer, or -1 if no
            // layer matches. GetPartJoinInfo's IsFirst test and the opening persistence keys
            // depend on this number.
            ExternalSheathingLayersAndParts.ForEach(x => x.Layer.LayerIndex =
            AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y)));
            InternalSheathingLayersAndParts.ForEach(x => x.Layer.LayerIndex =
            AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y)));
            NonSheathingLayersAndParts.ForEach(x => x.Layer.LayerIndex =
            AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y)));
            return FrameHost;
        }

        /// <summary>
        /// Internal means a sheathing layer that is either outside the core on the interior side or
        /// a core layer in the inner half of the core.
        /// </summary>
        private static bool IsInternalSheathing(LayerAndParts x, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            return !x.IsFromNonSheathingLayer && IsInternalSheathing(x.Layer, allLayers, doc);
        }

        private static bool IsInternalSheathing(CompoundStructureLayerInfo currentLayer, List<CompoundStructureLayerInfo> allLayers,
                                                Document doc)
        {
            // A core layer that IsCoreLayerExternal cannot find, or that throws there, returns
            // false in that method, so it counts as internal here.
            if (currentLayer.IsInCoreBoundary)
            {
                return !IsCoreLayerExternal(currentLayer, allLayers, doc);
            }
            return !currentLayer.IsExteriorFromCore;
        }
        
        private static bool IsExternalSheathing(LayerAndParts x, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            return !x.IsFromNonSheathingLayer && IsExternalSheathing(x.Layer, allLayers, doc);
        }

        private static bool IsExternalSheathing(CompoundStructureLayerInfo currentLayer, List<CompoundStructureLayerInfo> allLayers,
                                                Document doc)
        {
            if (currentLayer.IsInCoreBoundary)
            {
                return IsCoreLayerExternal(currentLayer, allLayers, doc);
            }
            return currentLayer.IsExteriorFromCore;
        }

        /// <summary>
        /// Splits the core layers into an outer and an inner half by position. Example: 4 core
        /// layers give middleIndex (4-1)/2 = 1, so indices 0 and 1 are external and 2 and 3 are
        /// internal. With 3 layers middleIndex is 1, so only index 2 is internal. A single core
        /// layer is external.
        /// </summary>
        private static bool IsCoreLayerExternal(CompoundStructureLayerInfo currentLayer, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            try
            {
                // Index counts positions among core layers only, not positions in allLayers.
                // Non-core layers are filtered out before Select numbers them.
                var layers = allLayers.Where(l => l.IsInCoreBoundary).Select((layer, index) => new { Layer = layer, Index = index }).ToList();
                int wallExteriorIndex = layers.FindIndex(l => LayerComparer.IsEqual(doc, l.Layer, currentLayer));
                if (wallExteriorIndex != -1)
                {
                    // Integer division puts the middle layer of an odd count in the external half.
                    int middleIndex = (layers.Count - 1) / 2;
                    if (wallExteriorIndex <= middleIndex)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Reads the layer's AllowToSplitParts from the host layer config. A missing entry, a null
        /// value or a null config throws and is caught, and the result is false, so splitting only
        /// happens when it is explicitly allowed.
        /// </summary>
        private bool IsPartSplittingAllowed(CompoundStructureLayerInfo layer)
        {
            try
            {
                bool? allow = SelectedFrameHostLayersConfig.FindInConfig(Doc, layer).AllowToSplitParts;
                return allow.Value;
            }
            catch
            {
                // ignored
            }
            return false;
        }
        /// <summary>
        /// Like IsPartSplittingAllowed but for HidePartsOfThisLayer. Any lookup failure means the
        /// parts stay visible.
        /// </summary>
        private bool IsHidePart(CompoundStructureLayerInfo layer)
        {
            try
            {
                bool? allow = SelectedFrameHostLayersConfig.FindInConfig(Doc, layer).HidePartsOfThisLayer;
                return allow.Value;
            }
            catch
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Hides the parts of every layer flagged HidePart, whether sheathing or not. allParts is
        /// not read. The layer lists from InitData decide which parts are hidden.
        /// </summary>
        public void HideNonSheathingParts(List<Part> allParts)
        {
            try
            {
                SheathingLayersAndParts.Where(x => x.HidePart)
                                       .SelectMany(x => x.Parts)
                                       .ForEachExt(x => x.HidePart(true));
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Asks the user to pick a configuration per splittable sheathing or paneling layer and
        /// stores the picks by layer Number for Apply. With no such layer it returns without a
        /// dialog.
        /// </summary>
        protected void PromptForConfigSelection()
        {
            // Only layers whose configuration can vary and whose AllowToSplitParts is true are
            // offered. Each offers every configuration for its framing layer type, with the stored
            // configuration GUID preselected.
            var layers = SelectedFrameHostLayersConfig.LayerInfo
                                                      .Where(x => x.IsSheathingPanelingConfigVariable() && x.AllowToSplitParts.GetValueOrDefault())
                                                      .Select(x =>
                                                                  {
                                                                      var configs = PartOrSheathingConfigRepo.GetAllConfigurations(x.FramingLayerType).Select(y => 
                                                                          new LanmeNo.Common.Model.DisplayModel(y.GetConfigurationIdentity().GUID, y.GetConfigurationIdentity().ConfigurationName)).ToList();
                                                                      return new LayerVm(x.Number, x.Function, x.MaterialName, x.LayerThicknes,
                                                                                         configs, x.SheathingConfigurationGUID);
                                                                  }).ToList();
            if (layers.Count == 0)
            {
                return;
            }
            var vm = new ConfigSelectionVm(layers);
            var window = new ConfigSelectionWindow(vm);
            // The progress bar is hidden while the modal dialog is open and shown again
            // afterwards, whether the dialog was accepted or not.
            LanmeNo.ProgressBar.Progress.Hide();
            var dialogResult = window.ShowDialog();
            // ShowDialog returns a nullable bool. Only an explicit true stores the picks. Cancel
            // or close leaves the dictionary as it was, so Apply uses the stored configurations.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                 // Add throws when a layer number is already a key, and nothing in this class
                 // clears the dictionary.
                 vm.Layers.ForEach(x=> LayerIndexToConfigFromPrompt.Add(x.LayerNumber, x.SelectedConfigId));
            }
            LanmeNo.ProgressBar.Progress.Reveal();
        }
        /// <summary>
        /// For each layer marked SplitParts, finds its configuration and passes each part that
        /// Revit can divide to OffsetPart. internalSheathing switches the IsFirst test in
        /// GetPartJoinInfo from the highest to the lowest layer index.
        /// </summary>
        protected void Apply(FramingHost frameHost, List<LayerAndParts> sheathingLayersAndParts, bool internalSheathing = false)
        {
            foreach (var sheathingLayer in sheathingLayersAndParts)
            {
                // Checked once per layer, so a user cancel stops before the next layer but not
                // within the current one.
                if (LanmeNo.ProgressBar.Progress.IsShown && LanmeNo.ProgressBar.Progress.WasTerminatedByUser)
                {
                    return;
                }
                if (sheathingLayer.SplitParts)
                {
                    var layerConfigVM = SelectedFrameHostLayersConfig.FindInConfig(Doc, sheathingLayer.Layer);
                    if (layerConfigVM != null)
                    {
                        var allConfigurations = PartOrSheathingConfigRepo.GetAllConfigurations(layerConfigVM.FramingLayerType);
                        // Starts with the layer's stored configuration. A prompt pick found below
                        // replaces it, and a picked GUID that matches no configuration leaves
                        // null, so the layer is skipped.
                        var sheathingConfig = PartOrSheathingConfigRepo.GetConfiguration(layerConfigVM);
                        // The prompt key is the layer Number, the same value
                        // PromptForConfigSelection stored from LayerVm.
                        if(LayerIndexToConfigFromPrompt.TryGetValue(layerConfigVM.Number, out var configIdFromPrompt))
                        {
                            sheathingConfig = allConfigurations.FirstOrDefault(x => x.GetConfigurationIdentity().GUID == configIdFromPrompt);
                        }
                        if (sheathingConfig != null && sheathingConfig.HasConfig())
                        {
                            // Invalid dimensions show one warning for the layer and skip all its
                            // parts.
                            if(!sheathingConfig.IsDimensionsValid())
                            {
                                MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("globalMessageSheathingOrPanelingDimensionsAreInvalid"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                            }
                            else
                            {
                                foreach (var sheetingPart in sheathingLayer.Parts)
                                {
                                    try
                                    {
                                        // The current layer is found by part id across every
                                        // layer, not only in the list being applied.
                                        // GetOpeningSettings and SetPartOffsets later read it.
                                        CurrentSplittingLayer = SheathingLayersAndParts.Find(x => x.Parts.Any(y => y.Id == sheetingPart.Id));
                                        List<ElementId> partsToInvestigate = new List<ElementId> { sheetingPart.Id };
                                        // Each part is checked alone with Revit's
                                        // PartUtils.ArePartsValidForDivide. Parts that cannot be
                                        // divided are skipped without a message.
                                        if (PartUtils.ArePartsValidForDivide(Doc, partsToInvestigate))
                                        {
                                            var partJoinInfo = GetPartJoinInfo(frameHost, sheathingLayersAndParts, internalSheathing, sheathingLayer,
                                                                               sheetingPart);
                                            // Exceptions for one part are caught below, so one
                                            // failing part does not stop the rest of the layer.
                                            OffsetPart(sheetingPart, sheathingConfig, partJoinInfo, _starToEndDirection);

                                        }
                                    }
                                    catch
                                    {
                                        // ignored
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Builds the geometry and join data a part needs. With calculateOnlyOuterInnerData the
        /// four extreme points stay null and RecalculateJoinInfo is skipped, so only the side,
        /// first-layer, width and join fields are filled. The externalSheathingLayersAndParts list
        /// must not be empty, because Max and Min throw on an empty list.
        /// </summary>
        protected PartJoinInfo GetPartJoinInfo(FramingHost frameHost, List<LayerAndParts> externalSheathingLayersAndParts,
                                               bool internalSheathing,
                                               LayerAndParts sheathingLayerAndParts, Part sheetingPart, bool calculateOnlyOuterInnerData = false)
        {
            XYZ partStartPoint = null;
            XYZ partEndPoint = null;
            XYZ partTopStartPoint = null;
            XYZ partTopEndPoint = null;
            // Finds the part's extreme points along the start-to-end and bottom-to-top directions.
            // IsFaceOnPartEnds later measures face planes against these points.
            if (!calculateOnlyOuterInnerData)
            {
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement((Element)sheetingPart, _starToEndDirection, _frameV.Normal,
                                                                           _frameV.BottomToTop, out partStartPoint, out partEndPoint,
                                                                           out partTopStartPoint,
                                                                           out partTopEndPoint);
            }

            // Join info goes through ReflectionUtils.CloneObject instead of being assigned
            // directly, and RecalculateJoinInfo then works on those values. IsFromCoreLayer takes
            // the non-sheathing flag.
            var partJoinInfo = new PartJoinInfo
            {
                PartStartPoint = partStartPoint,
                PartEndPoint = partEndPoint,
                PartTopStartPoint = partTopStartPoint,
                PartTopEndPoint = partTopEndPoint,
                StartJoinInfo = ReflectionUtils.CloneObject(_startJoinInfo),
                EndJoinInfo = ReflectionUtils.CloneObject(_endJoinInfo),
                WidthOfWall = HostObjectUtilities.GetThickness(frameHost.ParentHost),
                WidthOfLayer = sheathingLayerAndParts.Layer.Layer.Width,
                IsFromCoreLayer = sheathingLayerAndParts.IsFromNonSheathingLayer
            };

            if (!calculateOnlyOuterInnerData)
            {
                partJoinInfo.RecalculateJoinInfo();
            }

            // IsFirst compares this layer's index with the extreme index of the passed list.
            // Example: external indices 0 and 1 give max 1, so the layer at index 1 is first. For
            // internal indices 5 and 6 the min is used, so 5 is first.
            partJoinInfo.IsOuter = sheathingLayerAndParts.IsExternalSheathing;
            //determin if is first by comparing the layer with the maximum index
            partJoinInfo.IsFirst =
                externalSheathingLayersAndParts.Max(x => x.Layer.LayerIndex) ==
                sheathingLayerAndParts.Layer.LayerIndex;

            if (internalSheathing)
            {
                partJoinInfo.IsFirst =
                    externalSheathingLayersAndParts.Min(x => x.Layer.LayerIndex) ==
                    sheathingLayerAndParts.Layer.LayerIndex;
            }

            if (sheathingLayerAndParts.IsFromNonSheathingLayer)
            {
                sheathingLayerAndParts.IsFromNonSheathingLayer = true;
            }
            return partJoinInfo;
        }

        /// <summary>
        /// Hook called by Apply for each divisible part with the chosen configuration and join
        /// info. The base does nothing, so derived classes supply the offset and split behaviour.
        /// </summary>
        public virtual void OffsetPart(Part sheetingPart, PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo,
                                       XYZ starToEndDirection)
        {
        }
        /// <summary>
        /// Offsets one part in a fixed order: marks, outer faces, regenerate, opening split curves,
        /// cut-off, opening face offsets, split curves again, regenerate, then refreshed extreme
        /// points. It returns the part as it stands after the last step that worked. Any exception
        /// ends the sequence, and the part that has been reached so far is returned.
        /// </summary>
        protected Part SetPartOffsets(Part sheetingPart, XYZ starToEndDirection, SheathingLayout sheathingLayout,
                                      PartConnectionSettings startConnectionSettings, PartConnectionSettings endConnectionSettings,
                                      PartJoinInfo partJoinInfo, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets,
                                      StudMarkParameters markParameters)
        {
            try
            {
                // Marks are set first, from partJoinInfo.IsFirst when markParameters is null.
                SetPartMarkParameters(partJoinInfo, new List<Part>() { sheetingPart }, markParameters);
                var partFaces = FaceUtils.GetFacesAll(sheetingPart, out var partTransform, true);
                var leftDir = _frameV.LeftToRight;
                var topDir = _frameV.BottomToTop;
                var partFrontFace = PartUtilities.GetPartFrontFace(partFaces, partTransform, _frameV.Normal);
                // Classifies the front face outline into top, bottom and side curves with the
                // frame's left and top directions. Face tests below compare part faces against
                // these curves.
                var partProfileModel = ProfileCurveModelAnalyzer.GetProfileCurveModel(BaseProfileManager.CalculateProfileFromFace(partFrontFace), null, leftDir, topDir);
                // Concave edges of the front face are taken as opening edges, and GetOpenings
                // groups them into openings.
                var openings = GetOpenings(FaceUtils.GetConcaveEdges(partFrontFace)
                                                    .Select(x => x.AsCurve()).ToList(),
                                           partProfileModel.AllCurves);

                // Walls use the configured offset as it is. Floors and roofs swap in a function
                // that converts it according to the face normal.
                Func<XYZ, bool, double, double> offsetFunc = (vector, applyHorizontally, offset) =>
                {
                    return offset;
                };
                // For floors and roofs a horizontal normal keeps the offset only when it is
                // applied horizontally. Otherwise the offset is converted onto faceNormal
                // projected into the plane normal to the frame. A sloped normal converts to its
                // horizontal projection only when applied horizontally.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    offsetFunc = (faceNormal, applyHorizontally, offset) =>
                    {
                        if (VectorUtils.IsHorizontal(faceNormal))
                        {
                            if (applyHorizontally)
                            {
                                return offset;
                            }
                            // Normal x (faceNormal x Normal) equals faceNormal minus its component
                            // along Normal, so vector is faceNormal projected into the frame
                            // plane.
                            var perpendicular = faceNormal.CrossProduct(FrameHost.Fv.Normal).Normalize();
                            var vector = FrameHost.Fv.Normal.CrossProduct(perpendicular).Normalize();
                            return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(offset,
                                                                                                            faceNormal,
                                                                                                            vector);
                        }
                        else
                        {
                            if (applyHorizontally)
                            {
                                return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offset, faceNormal,
                                                                                                   PointUtils.GetXYZWithZ(faceNormal,
                                                                                                                          0)
                                                                                                             .Normalize());
                            }
                            else
                            {
                                return offset;
                            }
                        }
                    };
                }
                // Only faces the part allows to offset, and only planar ones, are changed. Every
                // such face is set, to 0 when no rule matches, so it clears any earlier offset.
                foreach (var face in partFaces)
                {
                    if (sheetingPart.CanOffsetFace(face))
                    {
                        if (face is PlanarFace pf)
                        {
                            List<Curve> pcurves =
                                pf.GetEdgesAsCurves().ToList<Curve>();
                            // The normal is computed at the face origin's X and Y used as UV. For
                            // a planar face the normal is the same everywhere.
                            var faceNormal = pf.ComputeNormal(new UV(pf.Origin.X, pf.Origin.Y));
                            double offset = 0;
                            // Top faces are tested before bottom and end faces, so a face that
                            // matches more than one test takes the top rule.
                            if (IsFaceTop(pf, partProfileModel, topDir))
                            {
                                // A top face whose normal is not parallel to the top direction
                                // counts as sloped and uses the sloped settings and their minimal
                                // opening width.
                                if(!DoubleUtilities.Is0Or180Or360Angle(AngleUtils.GetAngleOnPlane(FaceUtils.GetNormal(pf), topDir, _frameV.Normal, false, false, false)))
                                {
                                    offset = IsApplyFaceOffsetNearOpening(openings, pcurves,
                                                                          sheathingLayout.TopSlopedMinimalOpeningWidth)
                                                 ? offsetFunc(faceNormal, sheathingLayout.ApplyHorizontallyTopSloped,
                                                              sheathingLayout.TopSlopedOffset)
                                                 : 0;
                                }
                                else
                                {
                                    offset = IsApplyFaceOffsetNearOpening(openings, pcurves,
                                                          sheathingLayout.TopMinimalOpeningWidth)
                                                 ? offsetFunc(faceNormal, sheathingLayout.ApplyHorizontallyTop,
                                                              sheathingLayout.TopOffset)
                                                 : 0;
                                }
                            }
                            else if (IsBottom(pf, partProfileModel, topDir))
                            {
                                // Bottom offsets are negated, so a positive configured value moves
                                // the bottom face the opposite way from the top one.
                                if (!DoubleUtilities.Is0Or180Or360Angle(AngleUtils.GetAngleOnPlane(FaceUtils.GetNormal(pf), topDir.Negate(), _frameV.Normal, false, false, false)))
                                {
                                    offset = IsApplyFaceOffsetNearOpening(openings, pcurves,
                                                                          sheathingLayout.BottomSlopedMinimalOpeningWidth)
                                                 ? -offsetFunc(faceNormal, sheathingLayout.ApplyHorizontallyBottomSloped,
                                                               sheathingLayout.BottomSlopedOffset)
                                                 : 0;
                                }
                                else
                                {
                                    offset = IsApplyFaceOffsetNearOpening(openings, pcurves,
                                                          sheathingLayout.BottomMinimalOpeningWidth)
                                                 ? -offsetFunc(faceNormal, sheathingLayout.ApplyHorizontallyBottom,
                                                               sheathingLayout.BottomOffset)
                                                 : 0;
                                }
                            }
                            else if (IsFaceOnPartEnds(pf, partJoinInfo))
                            {
                                // An end face whose normal equals the start-to-end direction takes
                                // the end extension, and one opposite to it takes the start
                                // extension.
                                if (VectorUtils.IsVectorsEqual(faceNormal, starToEndDirection))
                                {
                                    offset = endConnectionSettings.PartExtension;
                                }
                                else if (VectorUtils.IsVectorsEqual(faceNormal, starToEndDirection.Negate()))
                                {
                                    offset = startConnectionSettings.PartExtension;
                                }
                                else if (IsFaceOnPartEndsAndIsVFace(pf, partJoinInfo, starToEndDirection, faceNormal))
                                {
                                    // A V-face leaning toward the end takes the end extension, and
                                    // one leaning toward the start takes the start extension. A
                                    // zero side tolerance is passed.
                                    if (VectorUtils.IsVectorPointingToSide(faceNormal, starToEndDirection, 0.0))
                                    {
                                        offset = endConnectionSettings.PartExtension;
                                    }
                                    else if (VectorUtils.IsVectorPointingToSide(faceNormal, starToEndDirection.Negate(), 0.0))
                                    {
                                        offset = startConnectionSettings.PartExtension;
                                    }
                                }
                            }
                            // Set even when offset is 0.
                            sheetingPart.SetFaceOffset(face, offset);
                        }
                    }
                }
                // Regenerates so that the faces read again below show the offsets just set.
                Doc.RegenerateDocument();
                // The layer is looked up again by part id after regeneration. If
                // CurrentSplittingLayer is null here, reading its Layer below throws, and the
                // catch skips the remaining steps.
                if (CurrentSplittingLayer != null)
                {
                    CurrentSplittingLayer = SheathingLayersAndParts.Find(x => x.Parts.Any(y => y.Id == sheetingPart.Id));
                }
                // Faces, front face and profile are read again because the offsets changed the
                // part's outline.
                partFaces = FaceUtils.GetFacesAll(sheetingPart, out partTransform, true);
                partFrontFace = PartUtilities.GetPartFrontFace(partFaces, partTransform, _frameV.Normal);
                partProfileModel = ProfileCurveUtils.GetFaceProfileModel(partFrontFace, leftDir, topDir);
                // The frame closest to the part's layer gives the openings used to match loops.
                // When none is found, AddOpeningLoopsAsSplitLines adds no curves.
                var closestFrameToSplitBy = FindClosestFarmeToLayer(Doc, AllLayers, FramesInHost, CurrentSplittingLayer.Layer);
                AddOpeningLoopsAsSplitLines(partProfileModel, partFrontFace, closestFrameToSplitBy, PlaneUtils.GetPlane(partFrontFace), Tolerance, starToEndDirection, sheetingPart, layerOffsets);
                Doc.RegenerateDocument();
                // The cut-off may return a different Part, and all later steps and the return
                // value use that part.
                sheetingPart = new OffsetAsSplitOfParts(this.FrameHost).ApplyOffsetAsCutOff(sheetingPart, sheathingLayout);
                partFaces = FaceUtils.GetFacesAll(sheetingPart, out partTransform, true);
                partFrontFace = PartUtilities.GetPartFrontFace(partFaces, partTransform, _frameV.Normal);
                partProfileModel = ProfileCurveUtils.GetFaceProfileModel(partFrontFace, leftDir, topDir);
                // Opening faces are offset only after the cut-off, on the geometry read again from
                // the new part.
                SetFrameOpeningOffsets(sheetingPart, partProfileModel, partFaces, partFrontFace, leftDir, topDir, layerOffsets);
                // Split curves are collected again from the offset geometry, and this call
                // replaces the list from the first call.
                AddOpeningLoopsAsSplitLines(partProfileModel, partFrontFace, closestFrameToSplitBy, PlaneUtils.GetPlane(partFrontFace), Tolerance, starToEndDirection, sheetingPart, layerOffsets);
                Doc.RegenerateDocument();

            var partStartPoint = partJoinInfo.PartStartPoint;
            var partEndPoint = partJoinInfo.PartEndPoint;
            var partTopEndPoint = partJoinInfo.PartTopEndPoint;
            var partTopStartPoint = partJoinInfo.PartTopStartPoint;
            // Extreme points are measured again on the final part and written back into
            // partJoinInfo, so callers see the changed extent.
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement((Element)sheetingPart, starToEndDirection, _frameV.Normal,
                                                                                       _frameV.BottomToTop, out partStartPoint, out partEndPoint,
                                                                                       out partTopStartPoint,
                                                                                       out partTopEndPoint);
            partJoinInfo.PartStartPoint = partStartPoint;
            partJoinInfo.PartEndPoint = partEndPoint;
            partJoinInfo.PartTopEndPoint = partTopEndPoint;
            partJoinInfo.PartTopStartPoint = partTopStartPoint;
            }
            catch
            {
                // ignored
            }

            return sheetingPart;
        }
        /// <summary>
        /// Walks the profile curves in order and groups runs of consecutive concave curves into
        /// openings. A non-concave curve ends a run. Example: [A concave, B concave, C, D concave]
        /// gives {A, B} and {D}. The last and first curves are not joined, so a run that wraps past
        /// the end of the list yields two openings.
        /// </summary>
        private static List<PartOpening> GetOpenings(List<Curve> concaveCurves, List<Curve> allCurves)
        {
            bool foundOpening = false;
            PartOpening opening = new PartOpening();
            List<PartOpening> openings = new List<PartOpening>();
            foreach (var curve in allCurves)
            {
                if (CurveUtils.IsCurvesEqualAnyDirection(curve, concaveCurves))
                {
                    if (!foundOpening)
                    {
                        opening = new PartOpening();
                        openings.Add(opening);
                        foundOpening = true;
                    }
                    opening.AddCurve(curve);
                }
                else
                {
                    foundOpening = false;
                }
            }
            return openings;
        }
        /// <summary>
        /// Decides whether a top or bottom offset applies next to an opening. The first opening
        /// that shares exactly one curve with the face decides alone: the offset applies only if
        /// that opening's shortest curve is at least minOpeningEdge. Example: shortest 0.5 against
        /// minimum 1 gives false, so the offset is 0. With no such opening it returns true.
        /// </summary>
        private static bool IsApplyFaceOffsetNearOpening(List<PartOpening> openings, List<Curve> faceCurves,
                                                         double minOpeningEdge)
        {
            foreach (var opening in openings)
            {
                if (opening.Curves.Where(x => faceCurves.Any(y => x.AreEqualInAnyDirection(y))).ToList().Count == 1)
                {
                    // The shortest curve of the opening stands for its width in this test.
                    double edgeOpening = opening.Curves.OrderBy(x => x.Length).First().Length;
                    return edgeOpening.CompareTo(minOpeningEdge) >= 0;
                }
            }
            return true;
        }
        /// <summary>
        /// A face is top when one of its edges matches a profile top curve and its normal points in
        /// the top direction. An exception after the result became true leaves it true.
        /// </summary>
        private static bool IsFaceTop(PlanarFace pf, ProfileCurveModel partProfileModel, XYZ topDirection)
        {
            var isFaceTop = true;
            try
            {
                // IsAnyCurveEqualToFaceEdge also accepts a face edge that is a subset of a profile
                // curve, so a short face on a long top line still matches.
                isFaceTop = IsAnyCurveEqualToFaceEdge(partProfileModel.TopCurves, pf);
                if (isFaceTop)
                {
                    isFaceTop = isFaceTop && VectorUtils.IsVectorPointingToSide(FaceUtils.GetNormal(pf), topDirection);
                }
            }
            catch
            {
                // ignored
            }
            return isFaceTop;
        }

        /// <summary>
        ///     Determines if a face is located underneath a door opening (in the closed loop below the door)
        /// </summary>
        /// <param name="pf">The planar face to check</param>
        /// <param name="doorClosedLoops">The door closed loops</param>
        /// <returns>True if the face is on a door closed loop, false otherwise</returns>
        private static bool IsFaceOnDoorClosdLoop(PlanarFace pf, List<List<Curve>> doorClosedLoops)
        {
            // Starts false, so a failing match is treated as not on a door loop.
            bool isOnDoorClosedLoop = false;
            try
            {
                isOnDoorClosedLoop = doorClosedLoops.Any(x=> IsAnyCurveEqualToFaceEdge(x, pf));
            }
            catch
            {
                // ignored
            }
            return isOnDoorClosedLoop;
        }

        /// <summary>
        ///     Checks if a face edge matches any of the provided curves and has a specific normal orientation
        /// </summary>
        /// <param name="pf">The planar face to check</param>
        /// <param name="curves">The curves to check against</param>
        /// <param name="direction">The direction vector to check normal orientation against</param>
        /// <returns>True if the face is on the curves and has the correct normal orientation</returns>
        private static bool IsFaceEdgeOnAnyCurveAndNormalValidToDirection(PlanarFace pf, 
            List<Curve> curves, XYZ direction)
        {
            // The start value is true, so an exception thrown by the normal check after an edge
            // match keeps the result true.
            var isFaceEdgeOnAnyCurveAndNormalValidToDirection = true;
            try
            {
                isFaceEdgeOnAnyCurveAndNormalValidToDirection = IsAnyCurveEqualToFaceEdge(curves, pf);
                if (isFaceEdgeOnAnyCurveAndNormalValidToDirection)
                {
                    isFaceEdgeOnAnyCurveAndNormalValidToDirection = 
                        isFaceEdgeOnAnyCurveAndNormalValidToDirection && VectorUtils.IsVectorPointingToSide(FaceUtils.GetNormal(pf), direction);
                }
            }
            catch
            {
                // ignored
            }
            return isFaceEdgeOnAnyCurveAndNormalValidToDirection;
        }

        /// <summary>
        ///     Checks if any curve in the provided list equals any edge of the planar face
        /// </summary>
        /// <param name="curves">List of curves to check against</param>
        /// <param name="face">Planar face whose edges will be checked</param>
        /// <returns>True if at least one curve matches at least one edge of the face</returns>
        public static bool IsAnyCurveEqualToFaceEdge(List<Curve> curves, Face face)
        {
            // An edge matches when it equals a curve in either direction or lies within it. Any
            // exception gives false.
            try
            {
                return FaceUtils.GetEdgesAsCurves(face)
                    .Any(edgeCurve => 
                        curves.Any(curve => edgeCurve.AreEqualInAnyDirection(curve) 
                        || edgeCurve.IsCurvesSubsetOrEqual(curve)));
            }
            catch
            {
                // ignored
            }
            return false;
        }

        private static bool IsBottom(PlanarFace pf, ProfileCurveModel partProfileModel, XYZ topDirection)
        {
            // Mirrors IsFaceTop with the bottom curves and the negated top direction, and also
            // stays true when the normal check throws.
            var isBottom = true;
            try
            {
                isBottom = IsAnyCurveEqualToFaceEdge(partProfileModel.BottomCurves, pf);
                if (isBottom)
                {
                    isBottom = isBottom && VectorUtils.IsVectorPointingToSide(FaceUtils.GetNormal(pf), topDirection.Negate());
                }
            }
            catch
            {
                // ignored
            }
            return isBottom;
        }

        /// <summary>
        /// True for an end face whose plane passes exactly through the nearer extreme point and
        /// whose normal lies within a fixed angle of either the start-to-end direction or its
        /// reverse.
        /// </summary>
        protected static bool IsFaceOnPartEndsAndIsVFace(PlanarFace pf, PartJoinInfo partJoinInfo, XYZ startToEndDirection,
                                                         XYZ faceNormal)
        {
            if (IsFaceOnPartEnds(pf, partJoinInfo, out double distance) && DoubleUtilities.IsDoublesEqual(distance, 0.0))
            {
                // GetAngle is capped at Math.PI here, so faces pointing either way along the wall
                // are caught by testing both directions.
                if (AngleUtils.GetAngle(faceNormal, startToEndDirection, Math.PI) < 1.55334303 //In range with some offset.
                    || AngleUtils.GetAngle(faceNormal, startToEndDirection.Negate(), Math.PI) < 1.55334303)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Overload that drops the distance.
        /// </summary>
        protected static bool IsFaceOnPartEnds(PlanarFace pf, PartJoinInfo partJoinInfo)
        {
            return IsFaceOnPartEnds(pf, partJoinInfo, out double _);
        }

        /// <summary>
        /// A face is at a part end when the start or end extreme point lies less than half the
        /// layer width from the face plane. Example: width 0.1 and start point 0.03 away gives
        /// true. When the points are null, the exception is caught, the result is false and the
        /// distance stays double.MaxValue.
        /// </summary>
        private static bool IsFaceOnPartEnds(PlanarFace pf, PartJoinInfo partJoinInfo, out double minDistance)
        {
            minDistance = double.MaxValue;
            var isFaceOnPartEnds = false;
            try
            {
                var partFacePlane = PlaneUtils.GetPlane(pf);
                var startPointProjected = ProjectionUtils.PointProjectionOnPlane(partFacePlane, partJoinInfo.PartStartPoint);
                var endPointProjected = ProjectionUtils.PointProjectionOnPlane(partFacePlane, partJoinInfo.PartEndPoint);
                var leftToStarDistance = PointUtils.GetDistance(partJoinInfo.PartStartPoint, startPointProjected, partFacePlane.Normal);
                var rightToEndDistnce = PointUtils.GetDistance(partJoinInfo.PartEndPoint, endPointProjected, partFacePlane.Normal);
                // Half the layer width is the tolerance, so faces well inside the part are
                // rejected while a face of a thin part can still match.
                isFaceOnPartEnds = leftToStarDistance < partJoinInfo.WidthOfLayer / 2 ||
                rightToEndDistnce < partJoinInfo.WidthOfLayer / 2;
                minDistance = DoubleUtilities.GetMin(leftToStarDistance, rightToEndDistnce);
            }
            catch
            {
                // ignored
            }
            return isFaceOnPartEnds;
        }

        /// <summary>
        /// Chooses one frame to split a layer's parts by. One frame is returned as it is. With
        /// several, a frame in the same layer wins when ifFrameAvailableInLayerTakeIt is set,
        /// otherwise the nearest layer with a frame is searched. An empty or null list gives null.
        /// </summary>
        public static TotalFrame FindClosestFarmeToLayer(Document doc, List<CompoundStructureLayerInfo> allLayers,
                                                          List<TotalFrame> framesInHost, CompoundStructureLayerInfo partLayer,
                                                          bool ifFrameAvailableInLayerTakeIt = true)
        {
            TotalFrame closet = null;
            try
            {
                if (framesInHost.Count > 1)
                {
                    // A frame in the part's own layer is taken without the nailing-free-zone check
                    // that the searches below apply.
                    if (ifFrameAvailableInLayerTakeIt)
                    {
                        //if the part is on the same layer as one of the frame in this host -> take them
                        closet = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));
                        if (closet != null)
                        {
                            return closet;
                        }
                    }
                    // The flag becomes true when any layer up to and including the part's layer is
                    // in the core boundary. If the part layer is not found, indexOfPartLayer stays
                    // 0 and the flag covers every layer.
                    bool isOuterLayerInCoreBoundary = false;
                    int indexOfPartLayer = 0;
                    for (int i = 0; i < allLayers.Count; i++)
                    {
                        var layer = allLayers[i];
                        if (!isOuterLayerInCoreBoundary)
                        {
                            isOuterLayerInCoreBoundary = layer.IsInCoreBoundary;
                        }
                        if (LayerComparer.IsEqual(doc, layer, partLayer))
                        {
                            indexOfPartLayer = i;
                            break;
                        }
                    }

                    //Outer
                    //External CoreLayers
                    //Parts layer
                    //Internal COreLayers
                    //Inner

                    if (isOuterLayerInCoreBoundary)
                    {
                        // Part at or after the core: searches toward index 0. Example: layers
                        // [exterior, core, core, interior] with the part on interior sets the flag
                        // at index 1 and checks 2, 1, 0.
                        for (int i = indexOfPartLayer - 1; i >= 0; i--)
                        {
                            var pretenderLayer = allLayers[i];
                            closet = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet != null)
                            {
                                // Check if the beam is not a NailingFreeZoneMember (only trusses are)
                                if (closet.GetAllFrameBeams(doc).All(beam => !beam.IsNailingFreeZoneMember()))
                                {
                                    return closet;
                                }
                                // If it's a NailingFreeZoneMember, continue to the next layer
                            }
                        }
                    }
                    else
                    {
                        // Part before the core: searches toward the last layer. With the part on
                        // exterior at index 0 no core layer has been seen, so 1, 2, 3 are checked.
                        for (int i = indexOfPartLayer + 1; i < allLayers.Count; i++)
                        {
                            var pretenderLayer = allLayers[i];
                            closet = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet != null)
                            {
                                // Check if the beam is not a NailingFreeZoneMember (only trusses are)
                                if (closet.GetAllFrameBeams(doc).All(beam => !beam.IsNailingFreeZoneMember()))
                                {
                                    return closet;
                                }
                                // If it's a NailingFreeZoneMember, continue to the next layer
                            }
                        }
                    }
                }
                else if (framesInHost.Any())
                {
                    closet = framesInHost[0];
                }
            }
            catch
            {
                // ignored
            }
            // If no candidate passes, closet holds the last Find result, which is null when the
            // last layer checked had no frame.
            return closet;
        }

        /// <summary>
        /// Returns frames to split a layer's parts by, wrapped as SplitByFrame. The configured
        /// search comes first. If that finds nothing, same-layer frames marked
        /// SplitSheathingByThisLayer are used, and after that the nearest layer with frames,
        /// without any config check. A host with no frames gives an empty list.
        /// </summary>
        public static List<SplitByFrame> FindClosestFarmeToLayerA(FramingHost frameHost,
                                                                  List<CompoundStructureLayerInfo> allLayers,
                                                                  CompoundStructureLayerInfo partLayer)
        {
            List<TotalFrame> closet = null;
            try
            {
                //first search if it is specified in config to split by this layer (and where)
                var rez = FindFramesToSplitByUsingLinkInfo(frameHost, allLayers, partLayer);
                // A non-null result comes only from ToSplitByFrame with frames, so null means the
                // configured search found nothing.
                if (rez != null)
                {
                    return rez;
                }
                //second search any frame in the same layer 
                var doc = frameHost.Document;
                // Frames are read again from the parent host here instead of using FramesInHost.
                var framesInHost = frameHost.ParentHost.GetAllTotalFramesFromElement();
                if (framesInHost.Count >= 1)
                {
                    closet = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));
                    if (closet.Any())
                    {
                        // Same-layer frames are used, flagged as being in the parts' layer, only
                        // when the config marks the part's layer SplitSheathingByThisLayer.
                        if (HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjectUtilities.GetHostObjectType(frameHost.ParentHost), null)
                                     .FindInConfig(frameHost.Document, partLayer)?.SplitSheathingByThisLayer ?? false)
                        {
                            return ToSplitByFrame(frameHost, closet, true);
                        }
                    }
                    // A second flag tracks whether a core layer with structural material has been
                    // passed before the part layer.
                    bool isOuterLayerInCoreBoundary = false;
                    bool isOuterLayerStructInCoreBoundary = false;
                    int indexOfPartLayer = 0;
                    for (int i = 0; i < allLayers.Count; i++)
                    {
                        var layer = allLayers[i];
                        if (!isOuterLayerInCoreBoundary)
                        {
                            isOuterLayerInCoreBoundary = layer.IsInCoreBoundary;
                        }
                        if (!isOuterLayerStructInCoreBoundary)
                        {
                            isOuterLayerStructInCoreBoundary = layer.IsStructuralMaterialIndexInCoreBoundary;
                        }
                        if (LayerComparer.IsEqual(doc, layer, partLayer))
                        {
                            indexOfPartLayer = i;
                            break;
                        }
                    }

                    //Outer
                    //External CoreLayers
                    //Parts layer
                    //Internal COreLayers
                    //Inner

                    var isInternal = isOuterLayerInCoreBoundary;
                    //ak je na Outer strane a je to layer keda su vormovane verticals inderected s parapekty -> treba skontrolovat dalsi layer
                    if (isOuterLayerInCoreBoundary && isOuterLayerStructInCoreBoundary == false)
                    {
                        // When a core layer was reached but no structural core layer, the part
                        // layer moves to just after the next structural core layer within the
                        // core, so the backward search starts at that layer. Example: [core 0
                        // non-structural (part), core 1 structural] gives index 2, so checks run
                        // 1, then 0.
                        for (int i = indexOfPartLayer + 1; i < allLayers.Count; i++)
                        {
                            var pretenderLayer = allLayers[i];
                            if (pretenderLayer.IsInCoreBoundary == false)
                            {
                                break;
                            }
                            if (pretenderLayer.IsStructuralMaterialIndexInCoreBoundary)
                            {
                                indexOfPartLayer = i + 1;
                                break;
                            }
                        }
                    }
                    // isInternal is just the core flag, so the search direction is chosen as in
                    // FindClosestFarmeToLayer.
                    if (isInternal)
                    {
                        for (int i = indexOfPartLayer - 1; i >= 0; i--)
                        {
                            var pretenderLayer = allLayers[i];
                            closet = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet.Any())
                            {
                                return ToSplitByFrame(frameHost, closet);
                            }
                        }
                    }
                    else
                    {
                        for (int i = indexOfPartLayer + 1; i < allLayers.Count; i++)
                        {
                            var pretenderLayer = allLayers[i];
                            closet = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet.Any())
                            {
                                return ToSplitByFrame(frameHost, closet);
                            }
                        }
                    }
                }
                else
                {
                    // With no frames in the host the result is an empty list, not null.
                    return ToSplitByFrame(frameHost, new List<TotalFrame>());
                }
            }
            catch
            {
                // ignored
            }
            // Reached when the searches end without a return. closet then holds the last FindAll
            // result, so the list can be empty or hold the same-layer frames when no search loop
            // ran.
            return ToSplitByFrame(frameHost, closet);

        }

        /// <summary>
        /// Same search as FindClosestFarmeToLayerA, except that a candidate layer's frames are
        /// accepted only when the host-type config marks that layer SplitSheathingByThisLayer.
        /// Returns null when nothing qualifies or on any exception, so the caller can fall back.
        /// </summary>
        public static List<SplitByFrame> FindFramesToSplitByUsingLinkInfo(FramingHost frameHost, List<CompoundStructureLayerInfo> allLayers,
                                                                          CompoundStructureLayerInfo partLayer)
        {
            try
            {
                // The link info comes from the host type, so the same layer settings apply to
                // every host of that type.
                var linkInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjectUtilities.GetHostObjectType(frameHost.ParentHost), null);
                var doc = frameHost.Document;
                var framesInHost = frameHost.ParentHost.GetAllTotalFramesFromElement();
                if (framesInHost.Count >= 1)
                {
                    var closet = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));
                    if (closet.Any())
                    {
                        // The null-conditional with ?? false treats a layer missing from the
                        // config as not splitting.
                        if (linkInfo.FindInConfig(frameHost.Document, partLayer)?.SplitSheathingByThisLayer ?? false)
                        {
                            return ToSplitByFrame(frameHost, closet, frameIsInSameLayerAsParts: true);
                        }
                    }
                    bool isOuterLayerInCoreBoundary = false;
                    bool isOuterLayerStructInCoreBoundary = false;
                    int indexOfPartLayer = 0;
                    for (int i = 0; i < allLayers.Count; i++)
                    {
                        var layer = allLayers[i];
                        if (!isOuterLayerInCoreBoundary)
                        {
                            isOuterLayerInCoreBoundary = layer.IsInCoreBoundary;
                        }
                        if (!isOuterLayerStructInCoreBoundary)
                        {
                            isOuterLayerStructInCoreBoundary = layer.IsStructuralMaterialIndexInCoreBoundary;
                        }
                        if (LayerComparer.IsEqual(doc, layer, partLayer))
                        {
                            indexOfPartLayer = i;
                            break;
                        }
                    }

                    //Outer
                    //External CoreLayers
                    //Parts layer
                    //Internal COreLayers
                    //Inner

                    var isInternal = isOuterLayerInCoreBoundary;
                    //ak je na Outer strane a je to layer keda su vormovane verticals inderected s parapekty -> treba skontrolovat dalsi layer
                    if (isOuterLayerInCoreBoundary && isOuterLayerStructInCoreBoundary == false)
                    {
                        // The same move to just after the structural core layer as in
                        // FindClosestFarmeToLayerA, so both searches start from the same layer.
                        for (int i = indexOfPartLayer + 1; i < allLayers.Count; i++)
                        {
                            var pretenderLayer = allLayers[i];
                            if (pretenderLayer.IsInCoreBoundary == false)
                            {
                                break;
                            }
                            if (pretenderLayer.IsStructuralMaterialIndexInCoreBoundary)
                            {
                                indexOfPartLayer = i + 1;
                                break;
                            }
                        }
                    }
                    // Layers that have frames but lack the config flag are passed over, and the
                    // search goes on to the next layer.
                    if (isInternal)
                    {
                        for (int i = indexOfPartLayer - 1; i >= 0; i--)
                        {
                            var pretenderLayer = allLayers[i];
                            closet = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet.Any())
                            {
                                var layerInConfig = linkInfo.FindInConfig(frameHost.Document, pretenderLayer);
                                // SplitSheathingByThisLayer is compared with true, which also
                                // covers a nullable value that is null.
                                if (layerInConfig != null && layerInConfig.SplitSheathingByThisLayer == true)
                                {
                                    return ToSplitByFrame(frameHost, closet);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = indexOfPartLayer + 1; i < allLayers.Count; i++)
                        {
                            var pretenderLayer = allLayers[i];
                            closet = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet.Any())
                            {
                                var layerInConfig =
                                    linkInfo.FindInConfig(frameHost.Document, pretenderLayer);
                                if (layerInConfig != null && layerInConfig.SplitSheathingByThisLayer == true)
                                {
                                    return ToSplitByFrame(frameHost, closet);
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
            // Null, not an empty list, tells the caller that no configured layer matched.
            return null;
        }
        /// <summary>
        /// Wraps each frame as a SplitByFrame for the host. Never returns null: a null host, null
        /// or empty frames, or an exception give an empty list.
        /// </summary>
        private static List<SplitByFrame> ToSplitByFrame(FramingHost frameHost, List<TotalFrame> closet, bool frameIsInSameLayerAsParts = false)
        {
            try
            {
                if (frameHost != null && closet != null && closet.Any())
                {
                    return closet.Select(x => new SplitByFrame(frameHost, x, frameIsInSameLayerAsParts)).ToList();
                }
            }
            catch
            {
                // ignored
            }
            return new List<SplitByFrame>();
        }

        /// <summary>
        /// Offsets the faces around each inner opening loop of the part. With a frame, each loop is
        /// matched to a frame opening and takes its offsets. Without one, loops are offset from
        /// layer settings alone. Returns the frame used, or null.
        /// </summary>
        private TotalFrame SetFrameOpeningOffsets(Part sheetingPart, ProfileCurveModel partProfileModel, List<Face> partFaces,
                                                  PlanarFace partFrontFace, XYZ leftDir,
                                                  XYZ topDir, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets)
        {
            try
            {
                // CurrentSplittingLayer must be set. Otherwise this throws, is caught, and no
                // opening faces are offset.
                var currentLayer = CurrentSplittingLayer.Layer;
                var closestFrameToSplitBy = FindClosestFarmeToLayer(Doc, AllLayers, FramesInHost, currentLayer);
                if (closestFrameToSplitBy != null)
                {
                    // Loops are wrapped with an assigned flag that persists across all openings,
                    // so each loop is offset for one opening only.
                    var closedLoops = BaseProfileManager.CalculateInnerLoopsFromFace(partFrontFace)
                        .Select(x => new ClosedLoopAndIsAlreadyAssigned { ClosedLoop = x })
                        .ToList();
                    var partPlane = PlaneUtils.GetPlane(partFrontFace);
                    // Door virtual loops are the closed areas below door openings, built from the
                    // profile and the frame's bottom-to-top direction.
                    var doorClosedLoops = ProfileCurveUtils.CalculateDoorVirtualClosedLoops(partProfileModel, _frameV.BottomToTop)
                        .Select(x => new ClosedLoopAndIsAlreadyAssigned { ClosedLoop = x })
                        .ToList();
                    foreach (var frameOpening in closestFrameToSplitBy.FrameOpenings)
                    {
                        // Each frame opening can hold several single openings, and each one is
                        // matched on its own.
                        var singleFOpenings = frameOpening.GetSingleFrameOpenings(true);
                        if (singleFOpenings.Count > 0)
                        {
                            //sort descending by category -> so that windows are applied after doors
                            singleFOpenings = singleFOpenings.OrderByDescending(x => x.OpeningInfo.CategoryOfOpening.ToString()).ToList();
                        }
                        // A single opening is tried first against inner loops and then against
                        // door loops by location point. Only if both fail is it tried again on
                        // door loops with the vertical-line test enabled.
                        foreach (var singleFOpening in singleFOpenings)
                        {
                            //Check if the opening is not on the closed loop below the door
                            if (OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir, closedLoops, partPlane, Tolerance,
                                                    singleFOpening, layerOffsets)
                                || OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir, doorClosedLoops, partPlane, Tolerance,
                                                    singleFOpening, layerOffsets))
                            {
                                continue;
                            }
                            // Passing the opening list together with topDir makes
                            // IsOpeningBelongingToClosedLoop also accept a loop crossed by a
                            // vertical line through the opening's location point.
                            OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir, doorClosedLoops, partPlane, Tolerance,
                                                singleFOpening, layerOffsets, singleFOpenings);
                        }
                    }
                    // The frame is returned even when no loop matched an opening.
                    return closestFrameToSplitBy;
                }
                else
                {
                    // With no frame the opening is null, and IsOpeningBelongingToClosedLoop
                    // returns true for null, so every unassigned loop is offset from layer
                    // settings by its own width.
                    var closedLoops = BaseProfileManager.CalculateInnerLoopsFromFace(partFrontFace);
                    var partPlane = PlaneUtils.GetPlane(partFrontFace);
                    {
                        var closedLoops1 = closedLoops.Select(x => new ClosedLoopAndIsAlreadyAssigned { ClosedLoop = x })
                            .ToList();
                        // Door loops are offset only when no inner loop was offset.
                        if (!OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir, closedLoops1, partPlane, Tolerance,
                                                 null, layerOffsets))
                        {
                            var doorClosedLoops =
                                ProfileCurveUtils.CalculateDoorVirtualClosedLoops(partProfileModel, _frameV.BottomToTop)
                                                 .Select(x => new ClosedLoopAndIsAlreadyAssigned { ClosedLoop = x })
                                                 .ToList();
                            OffsetOpeningByLoop(sheetingPart, partFaces, leftDir, topDir, doorClosedLoops, partPlane, Tolerance,
                                                null, layerOffsets);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Rebuilds OpeningProfileSplitCurves from the inner loops and door loops that match an
        /// opening of the given frame. Loops with no matching opening, or every loop when there is
        /// no frame, add no curves.
        /// </summary>
        private void AddOpeningLoopsAsSplitLines(ProfileCurveModel partProfileModel, PlanarFace partFrontFace, TotalFrame closestFrameToSplitBy, Plane partPlane,
                                                 double tolerance, XYZ starToEndDirection, Part sheetingPart,
                                                 Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerSettingsForOpenings)
        {
            // The bounding planes sit at the part's lowest and highest points along the top
            // direction. If they cannot be built, vertical loop curves are added as they are
            // instead of being extended.
            TwoBoundingPlanes twoBoundingPlanes = null;
            try
            {
                var topDir = _frameV.BottomToTop;
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement((Element)sheetingPart, topDir, FrameHost.Fv.Normal,
                                                                           topDir,
                                                                           out XYZ partBottomPoint, out XYZ partTopPoint);
                twoBoundingPlanes = new TwoBoundingPlanes
                {
                    Plane1 = PlaneUtils.NewPlane(topDir, partBottomPoint),
                    Plane2 = PlaneUtils.NewPlane(topDir, partTopPoint),
                    Plane1IsBottomOfOriginal = true,
                    Plane2IsTopOfOriginal = true
                };
            }
            catch
            {
                // ignored
            }
            // The list is reset before the loops are read, so each call discards the curves of the
            // previous call.
            OpeningProfileSplitCurves = new List<SplittingCurve>();
            var closedLoops = BaseProfileManager.CalculateInnerLoopsFromFace(partFrontFace);
            var singleFOpenings = closestFrameToSplitBy?.GetSingleFrameOpenings();
            foreach (var loop in closedLoops)
            {
                // The first frame opening whose location point lies within tolerance of the loop
                // decides the settings. The vertical-line test is not used here.
                var fOpening = singleFOpenings?.FirstOrDefault(x => IsOpeningBelongingToClosedLoop(x, partPlane, loop, tolerance));
                if (fOpening != null)
                {
                    var openingType = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(fOpening.OpeningInfo.CategoryOfOpening);
                    var openingSettings = GetOpeningSettings(openingType, layerSettingsForOpenings,
                                                             fOpening.OpeningInfo.Width, fOpening.OpeningInfo.OpeningUID);
                    // Without settings, or when no vertical split is needed, or without left and
                    // right offsets, the loop's own curves become the split curves.
                    if (openingSettings == null || (openingSettings.VerticalSplitType.IsSplitRequired() == false || openingSettings.HasLeftRightOffset() == false))
                    {
                        //line is loop curve
                        loop.ForEach(loopCurve =>
                                     {
                                         OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop", false, false, null));
                                     });
                    }
                    else
                    {
                        foreach (var loopCurve in loop)
                        {
                            // Otherwise curves perpendicular to the start-to-end direction are
                            // replaced by lines through their start point that span the part's
                            // full height between the bounding planes. Other curves stay as they
                            // are.
                            if (VectorUtils.IsVectorsPerpendicular(loopCurve.GetVectorOfCurve(), starToEndDirection) &&
                                twoBoundingPlanes != null)
                            {
                                var line = twoBoundingPlanes.GetLineBetweenBounds(loopCurve.GetEndPoint(0));
                                OpeningProfileSplitCurves.Add(new SplittingCurve(line, "Loop", false, false, null));
                            }
                            else
                            {
                                OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop", false, false, null));
                            }
                        }
                    }
                }
            }
            // Door virtual loops take the same rules. Their up direction comes from the frame's
            // info, not from the part.
            foreach (var loop in ProfileCurveUtils.CalculateDoorVirtualClosedLoops(partProfileModel,
                                                                                   closestFrameToSplitBy?.CommonWallFrameInfo.FrameV.BottomToTop))
            {
                var fOpening = singleFOpenings?.FirstOrDefault(x => IsOpeningBelongingToClosedLoop(x, partPlane, loop, tolerance));
                if (fOpening != null)
                {
                    var openingType = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(fOpening.OpeningInfo.CategoryOfOpening);
                    var openingSettings = GetOpeningSettings(openingType, layerSettingsForOpenings,
                                                             fOpening.OpeningInfo.Width, fOpening.OpeningInfo.OpeningUID);
                    if (openingSettings == null || (openingSettings.VerticalSplitType.IsSplitRequired() == false || openingSettings.HasLeftRightOffset() == false))
                    {
                        //line is loop curve
                        loop.ForEach(loopCurve =>
                        {
                            OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop", false, false, null));
                        });
                    }
                    else
                    {
                        foreach (var loopCurve in loop)
                        {
                            if (VectorUtils.IsVectorsPerpendicular(loopCurve.GetVectorOfCurve(), starToEndDirection) &&
                                twoBoundingPlanes != null)
                            {
                                var line = twoBoundingPlanes.GetLineBetweenBounds(loopCurve.GetEndPoint(0));
                                OpeningProfileSplitCurves.Add(new SplittingCurve(line, "Loop", false, false, null));
                            }
                            else
                            {
                                OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop", false, false, null));
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// With a null opening it returns true, so loops can be treated without an opening.
        /// Otherwise the opening's location point is projected onto the part plane and matched to a
        /// loop curve within tolerance. Example: tolerance 0.4 and a point 0.3 from a loop edge
        /// gives true.
        /// </summary>
        private static bool IsOpeningBelongingToClosedLoop(FrameOpening fOpening, Plane partPlane, List<Curve> loop, double tolerance, XYZ topDir = null, List<FrameOpening> allOpenings = null)
        {
            if (fOpening != null)
            {
                //Get the opening point
                var lcP = fOpening.OpeningInfo.LocationPoint.GetXYZ();
                //Projetct it on the plane so that it is on the same level as the loop curves
                lcP = ProjectionUtils.PointProjectionOnPlane(partPlane, lcP);
                //Check if it is near or on the loop
                var contains = loop.Any(x => PointUtils.GetDistance(ProjectionUtils.GetPointProjected(x, lcP), lcP, double.MaxValue) <= tolerance);
                // The vertical-line test runs only when both allOpenings and topDir are given, and
                // then only after the distance test fails.
                if (!contains && allOpenings != null && topDir != null)
                {
                    //we also need to check lines parallel to direction to openings and that are not having normal opening type -> MAy for the header
                    //we take a line that goes from the center of opening
                    //in direction of topDir to see if it intersect any curve from the given loop
                    Line testLine = LineUtils.NewLineUnbound(lcP, topDir);
                    // An unbounded line through the projected point along topDir counts as
                    // belonging if it crosses any curve of the loop, which matches loops lying
                    // above or below the opening point.
                    if (loop.Any(c => testLine.IsCurvesIntersectingInAnyWay(c)))
                    {
                        contains = true;
                    }
                }
                return contains;
            }
            // Null opening.
            return true;
        }

        /// <summary>
        /// Offsets the faces around each unassigned loop that belongs to the opening, and marks
        /// those loops assigned. Returns true if at least one loop matched, which
        /// SetFrameOpeningOffsets uses to decide whether to try other loops.
        /// </summary>
        private bool OffsetOpeningByLoop(Part sheetingPart, List<Face> partFaces, XYZ leftDir,
                                         XYZ topDir, List<ClosedLoopAndIsAlreadyAssigned> closedLoops, Plane partPlane, double tolerance,
                                         FrameOpening frameOpening,
                                         Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets,
                                         List<FrameOpening> allOpenings = null)
        {
            var openingBelongingToExist = false;
            foreach (var closedLooad in closedLoops)
            {
                // Loops already taken by an earlier opening are skipped, so two openings never
                // offset the same loop.
                if (!closedLooad.IsOpeningAlreadyAssignedToLoop &&
                    IsOpeningBelongingToClosedLoop(frameOpening, partPlane, closedLooad.ClosedLoop, tolerance, topDir, allOpenings))
                {
                    closedLooad.IsOpeningAlreadyAssignedToLoop = true;
                    openingBelongingToExist = true;
                    // The loop's own profile model gives top, bottom and side curves, which are
                    // matched to the part's faces.
                    var pmL = BaseProfileManager.GetProfileCurveModel(CurveArrayUtils.GetCurveArray(closedLooad.ClosedLoop),
                                                                      leftDir, topDir);
                    foreach (var face in partFaces)
                    {
                        // Only offsettable planar faces that share an edge with this loop are
                        // changed.
                        if (!sheetingPart.CanOffsetFace(face) || face is not PlanarFace) continue;
                        var planarFace = face as PlanarFace;
                        if (!IsAnyCurveEqualToFaceEdge(closedLooad.ClosedLoop, planarFace)) continue;
                        // The top edge of a hole faces down into it, so top faces need a normal
                        // along -topDir. Bottom faces need +topDir, left faces need leftDir, and
                        // right faces need -leftDir.
                        var isTop = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(planarFace, pmL.TopCurves, topDir.Negate());
                        var isBottom = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(planarFace, pmL.BottomCurves, topDir);
                        var isLeft = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(planarFace, pmL.LeftSideCurves, leftDir);
                        var isRight = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(planarFace, pmL.RightSideCurves, leftDir.Negate());
                        double topOffset = 0;
                        double bottomOffset = 0;
                        double leftOffset = 0;
                        double rightOffset = 0;
                        SheathingOpeningType sheathingOpeningType = SheathingOpeningType.Opening;
                        // Frame opening offsets are negated first. Without an opening all four
                        // start at 0 and the type defaults to Opening.
                        if (frameOpening != null)
                        {
                            topOffset = -frameOpening.GetTopOffset(false);
                            bottomOffset = -frameOpening.GetBottomOffset(false);
                            leftOffset = -frameOpening.OpeningInfo.OffsetInfo.LeftOffset;
                            rightOffset = -frameOpening.OpeningInfo.OffsetInfo.RightOffset;
                            sheathingOpeningType =
                                SheathingAdditionalOpeningOffset
                                   .MapCategoryToSheathingOpeningType(frameOpening.OpeningInfo.CategoryOfOpening);
                        }
                        // Layer settings are subtracted after that. Example: frame left offset
                        // 0.05 and layer left offset 0.02 give leftOffset = -0.05 - 0.02 = -0.07.
                        if (layerOffsets != null)
                        {
                            // Without an opening the width for choosing settings is the loop's
                            // extent along leftDir.
                            double openingWidth = frameOpening?.OpeningInfo.Width ??
                                                  pmL.GetDimensionInVector(leftDir);
                            var openingSettings = GetOpeningSettings(sheathingOpeningType, layerOffsets, openingWidth,
                                                                     frameOpening?.OpeningInfo.OpeningUID);
                            topOffset -= openingSettings?.TopOffset ?? 0;
                            bottomOffset -= openingSettings?.BottomOffset ?? 0;
                            leftOffset -= openingSettings?.LeftOffset ?? 0;
                            rightOffset -= openingSettings?.RightOffset ?? 0;
                        }
                        // The flags are checked separately. A face matching more than one side
                        // gets several SetFaceOffset calls, and the last one stays.
                        if (isTop)
                        {
                            sheetingPart.SetFaceOffset(planarFace, topOffset);
                        }
                        if (isBottom)
                        {
                            sheetingPart.SetFaceOffset(planarFace, bottomOffset);
                        }
                        if (isLeft)
                        {
                            sheetingPart.SetFaceOffset(planarFace, leftOffset);
                        }
                        if (isRight)
                        {
                            sheetingPart.SetFaceOffset(planarFace, rightOffset);
                        }
                    }
                }
            }
            return openingBelongingToExist;
        }

        /// <summary>
        /// Returns the width-based settings for an opening type, or null when there are no layer
        /// offsets, the width is zero, or the type has no entry. Each resolved setting is also
        /// stored in OpeningsForPersistence under the opening UID and the current layer index.
        /// </summary>
        protected virtual OpeningWidthSettings GetOpeningSettings(SheathingOpeningType sheathingOpeningType,
                                                                  Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets,
                                                                  double openingWidth, string openingUId)
        {
            if (layerOffsets == null || DoubleUtilities.IsZero(openingWidth))
            {
                return null;
            }
            if (!layerOffsets.TryGetValue(sheathingOpeningType, out var openingSettings))
            {
                return null;
            }
            // GetSettingsByWidth picks the entry for this width. Its result, even when null, is
            // what gets stored and returned.
            var openingWidthSettings = openingSettings.GetSettingsByWidth(openingWidth);
            // Needs CurrentSplittingLayer. A null value throws here, and callers that catch
            // exceptions skip the opening.
            OpeningsForPersistence.Add(openingUId, CurrentSplittingLayer.Layer.LayerIndex, openingWidthSettings);
            return openingWidthSettings;
        }

        /// <summary>
        /// Chooses mark parameters when none are passed: SheetingWallOrPart for the first layer,
        /// otherwise Sheeting2. isCoreParts replaces them with MainFramePart, and then the sheeting
        /// framing layer text is not applied. Needs FrameHost and the wall mark from InitData, and
        /// exceptions are swallowed.
        /// </summary>
        protected void SetPartMarkParameters(PartJoinInfo partJoinInfo, List<Part> allParts, StudMarkParameters markParameters, bool isCoreParts = false)
        {
            try
            {
                if (markParameters == null)
                {
                    if (partJoinInfo.IsFirst)
                    {
                        markParameters = _markConf.GetMarkParameters(StudType.SheetingWallOrPart);
                    }
                    else
                    {
                        markParameters = _markConf.GetMarkParameters(StudType.Sheeting2);
                    }
                    markParameters.FramingLayer = FrameLayerType.Sheeting.GetDescription();
                    // The core-part choice comes after FramingLayer is set, so the description set
                    // on the sheeting parameters is dropped with them.
                    if (isCoreParts)
                    {
                        markParameters = _markConf.GetMarkParameters(StudType.MainFramePart);
                    }
                }
                FrameHost.SetPartsMarkParameters(allParts, _wallMark, markParameters, _markConf);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns the whole layer list that contains the part by id, checking external, then
        /// internal, then non-sheathing. A part in none of them gives a new empty list.
        /// </summary>
        protected List<LayerAndParts> GetLayersAndPartsOnSameSide(Part part)
        {
            if (ExternalSheathingLayersAndParts.Any(x => x.Parts.Any(p=> p.Id == part.Id)))
            {
                return ExternalSheathingLayersAndParts;
            }
            if (InternalSheathingLayersAndParts.Any(x => x.Parts.Any(p => p.Id == part.Id)))
            {
                return InternalSheathingLayersAndParts;
            }
            if (NonSheathingLayersAndParts.Any(x => x.Parts.Any(p => p.Id == part.Id)))
            {
                return NonSheathingLayersAndParts;
            }
            return new List<LayerAndParts>();
        }

        /// <summary>
        /// Uses the current selection when it holds exactly one matching part. With several, it
        /// clears them and prompts. A prompt result that is not a Part gives null.
        /// </summary>
        public static Part SelectPart(UIDocument uiDoc, ISelectionFilter selectionFilter, 
                                      bool clearSelection = false, string selectMessage = null)
        {
            // The message is a localization key passed to FramingLocalizationUtils.GetString, not
            // display text.
            if (string.IsNullOrWhiteSpace(selectMessage))
            {
                selectMessage = "globalCaptionSelectPart";
            }
            Part selectedPart = null;
                if (clearSelection)
            {
                SelectionUtils.ClearSelection(uiDoc);
            }
            // The current selection is filtered by selectionFilter and cast to Part, so the filter
            // must let only parts through or the cast throws.
            var selection = SelectionUtils.GetElementsFromSelection(uiDoc, selectionFilter).Cast<Part>().ToList();
            if (selection.Count > 1)
            {
                SelectionUtils.ClearSelection(uiDoc);
                selection.Clear();
            }
            if (selection.Count == 0)
            {
                if (SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, selectionFilter, FramingLocalizationUtils.GetString(selectMessage), true) is Part pickedPart)
                {
                    selectedPart = pickedPart;
                }
            }
            else if (selection.Count == 1)
            {
                selectedPart = selection[0];
            }
            return selectedPart;
        }

        /// <summary>
        /// Lets the user edit the configuration for one part and returns the edited configuration,
        /// or null on cancel or error. The starting configuration comes from the part's stored
        /// split info, else from the repository by applied split, then by the layer's configuration
        /// name or GUID, then the first one found.
        /// </summary>
        public static PartOrSheathingConfiguration PickConfigPanelingOrSheathing<T>(UIDocument uiDoc, HostObjectLayerConfigVM layerConfigVM, 
            Part partToModify, PartLayerMetadata partLayerMetadata,
            Func<Autodesk.Revit.UI.UIApplication, GenericRepository<T>, PartLayerMetadata,bool?> showConfigModificationForm) where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            try
            {
                // A configuration stored on the top-most parent part wins over any lookup in the
                // repository.
                PartOrSheathingConfiguration partOrSheathingConfig = GetPersistedConfigurationOrPickAnyFromDisk(partToModify);
                //load correct config for layer
                var configsRepo = PartOrSheathingConfigurationVmRepository<T>.GetRepository();
                if (partOrSheathingConfig == null)
                {
                    //either the wall doesn't have the config saved, or the part doesn't
                    //either way -> we pick one from the configs on disk (try from info on split, on wall and lastly pick first)
                    T config = null;
                    // The split info of the top-most parent part names the configuration last
                    // applied. Name or GUID may match.
                    var appliedSplitInfo = new PartSplitInfoProvider().Provide(PartUtilities.GetPartsMostParentPart(partToModify));
                    if (appliedSplitInfo?.AppliedSplitConfiguration != null)
                    {
                        config = configsRepo.Configurations.FirstOrDefault(x =>
                                                                   x.Item.ConfigurationName == appliedSplitInfo.AppliedSplitConfiguration.ConfigurationName ||
                                                                   x.Item.GUID == appliedSplitInfo.AppliedSplitConfiguration.GUID)?.Item;
                    }
                    //option II the wall itself
                    if (config == null)
                    {
                        config = configsRepo.Configurations.FirstOrDefault(x =>
                                                                   x.Item.ConfigurationName == layerConfigVM.SheathingConfigurationName ||
                                                                   x.Item.GUID == layerConfigVM.SheathingConfigurationGUID)?.Item;
                    }

                    //option III pick one
                    if (config == null)
                    {
                        // The last fallback is the first configuration in the repository, and with
                        // an empty repository nothing is edited and null is returned.
                        config = configsRepo.Configurations.FirstOrDefault()?.Item;
                    }
                    // The generic config is cast to both view model types, so one of the two
                    // arguments is null and the other holds it.
                    if (config != null)
                    {
                        //select the config to prefill
                        partOrSheathingConfig = new PartOrSheathingConfiguration(config as SheathingConfigurationVM,
                                                                                 config as PartConfigurationVM,
                                                                                 layerConfigVM.FramingLayerType);
                    }
                }
                if (partOrSheathingConfig != null)
                {
                    var modificationRepo = new ModifySingePartOrSheathingConfigurationVmRepository<T>(partOrSheathingConfig);
                    //insert a default so it doesn't duplicate
                    var documentLocalConfigs = configsRepo.Configurations.ToList();
                    // Any repository entry with the default's name is removed before the default
                    // is put first, so the form shows it once.
                    var defaultConfig = modificationRepo.GetDefaultConfig();
                    documentLocalConfigs.RemoveAll(x=> x.Item.ConfigurationName == defaultConfig.Item.ConfigurationName);
                    documentLocalConfigs.Insert(0, defaultConfig);
                    modificationRepo.SetConfigurations =(documentLocalConfigs);
                    // Only an explicit true from the form commits. false or null falls through and
                    // returns null.
                    if (showConfigModificationForm(new Autodesk.Revit.UI.UIApplication(uiDoc.Application.Application), 
                        modificationRepo, partLayerMetadata) == true)
                    {
                        // Both properties are read from the default config with as casts, so the
                        // one of the wrong type becomes null.
                        partOrSheathingConfig.PanelingConfiguration = modificationRepo.GetDefaultConfig().Item as PartConfigurationVM;
                        partOrSheathingConfig.SheathingConfiguration = modificationRepo.GetDefaultConfig().Item as 
                            SheathingConfigurationVM;
                        partOrSheathingConfig.UpdateDivisionProfileType();
                        return partOrSheathingConfig;
                    }
                }
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Returns only the configuration stored in the split info of the part's top-most parent,
        /// or null. For the sheathing or paneling configuration that is present it calls
        /// OnDeserializedFillNeededData. The disk lookup is done by the caller.
        /// </summary>
        private static PartOrSheathingConfiguration GetPersistedConfigurationOrPickAnyFromDisk(Part partToModify)
        {
            var partOrSheathingConfig = new PartSplitInfoProvider()
                .Provide(PartUtilities.GetPartsMostParentPart(partToModify))?.Configuration;
            if (partOrSheathingConfig?.SheathingConfiguration != null)
            {
                ModifySingePartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.OnDeserializedFillNeededData(partOrSheathingConfig.SheathingConfiguration);
            }
            if (partOrSheathingConfig?.PanelingConfiguration != null)
            {
                ModifySingePartOrSheathingConfigurationVmRepository<PartConfigurationVM>.OnDeserializedFillNeededData(partOrSheathingConfig.PanelingConfiguration);
            }
            return partOrSheathingConfig;
        }

        /// <summary>
        /// Same offset conversion as the floor and roof offsetFunc in SetPartOffsets. Horizontal
        /// normals are mapped onto their projection into the frame plane unless the offset is
        /// applied horizontally. Sloped normals are mapped onto their horizontal projection when it
        /// is.
        /// </summary>
        private double AllWaysAsHorizontal(XYZ faceNormal, bool applyHorizontally, double offset)
        {
            if (VectorUtils.IsHorizontal(faceNormal))
            {
                if (applyHorizontally)
                {
                    return offset;
                }
                var perpendicular = faceNormal.CrossProduct(FrameHost.Fv.Normal).Normalize();
                var vector = FrameHost.Fv.Normal.CrossProduct(perpendicular).Normalize();
                return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(
                                                                                                offset,
                                                                                                faceNormal,
                                                                                                vector);
            }
            else
            {
                if (applyHorizontally)
                {
                    return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offset, faceNormal,
                                                                                       PointUtils.GetXYZWithZ(faceNormal, 0).
                                                                                                  Normalize());
                }
                else
                {
                    return offset;
                }
            }
        }

        /// <summary>
        /// Pairs an inner or door loop with a flag that OffsetOpeningByLoop sets once an opening
        /// claims it. The flag lives on the shared list, so it lasts across all openings handled in
        /// one SetFrameOpeningOffsets call.
        /// </summary>
        public class ClosedLoopAndIsAlreadyAssigned
        {
            public List<Curve> ClosedLoop;
            public bool IsOpeningAlreadyAssignedToLoop;
        }
    }
}
