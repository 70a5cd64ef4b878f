/*
 * Places nail-line family instances along the sheathing nailing curves computed for selected
 * framed walls, floors and roofs in a Revit document. Generate drives the whole path: it finds or
 * loads the nail-line family symbol, gathers frames from the current selection or a prompt, lets
 * the user choose export configurations, then builds and analyzes layered CNC frames and keeps
 * those with sheathing nailing. It then creates one instance per nail curve and writes its End
 * Nail, Index and Spacing parameters. The symbol name, chosen in Create from the document's
 * display unit system, is shared state used for the family lookup, the symbol lookup and the
 * library file name. The static helpers test whether an element is a nail line and read those
 * three parameters back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using LanmeNo.BimCore;
using LanmeNo.CncWood.BuisnessLogic;
using LanmeNo.CncWood.BuisnessLogic.Export;
using LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CommonControls.UI.DialogService;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using LanmeNo.Wpf.Extensions.Base;
using Core = LanmeNo.CncWood.Core;
using Localization = Ac.Mui.Localization;
using Document = Autodesk.Revit.DB.Document;

namespace LanmeNo.CncWood
{
    /// <summary>
    /// Instances are built through Create, which sets the unit-dependent symbol name before
    /// Generate is called.
    /// </summary>
    internal class SheathingNailingLinesFromFamilyGenerator
    {
        private DocumentContainer _docH;
        private IMessageDialogService _messageDialogService;
        /// <summary>
        /// The family and its symbol share this one name, so it serves both lookups and also forms
        /// the .rfa file name.
        /// </summary>
        private string _symbolAndFamilyName = "M_Nail_Line";
        /// <summary>
        /// Set by LoadCurveFamilyAndSymbol when the library file is missing, after it has already
        /// shown its own error dialog, so Generate does not show a second message.
        /// </summary>
        private bool _fileNotFound;
        /// <summary>
        /// Used both to read frames from the current selection and to limit the prompt when nothing
        /// suitable is selected.
        /// </summary>
        private List<FrameHostType> _supportedHostTypes = new List<FrameHostType>()
        {
            FrameHostType.Floor, FrameHostType.Roof, FrameHostType.Wall
        };
        private readonly ExportConfigurationSelector _exportConfigurationSelector;
        private SheathingNailingLinesFromFamilyGenerator()
        {

        }
        private SheathingNailingLinesFromFamilyGenerator(DocumentContainer docH)
        {
            _docH = docH;
            _messageDialogService = new MessageDialogService();
            _exportConfigurationSelector = ExportConfigurationSelector.Create(_docH);
        }
        /// <summary>
        /// A metric display unit system gives "M_Nail_Line"; any other gives "I_Nail_Line", so an
        /// imperial document loads I_Nail_Line.rfa.
        /// </summary>
        public static SheathingNailingLinesFromFamilyGenerator Create(DocumentContainer docH)
        {
            var result =new SheathingNailingLinesFromFamilyGenerator(docH);
            result.SetSymbolName(docH.DisplayUnitSystem == DisplayUnit.METRIC ? "M_Nail_Line" : "I_Nail_Line");
            return result;
        }
        private void SetSymbolName(string symbolName)
        {
            _symbolAndFamilyName = symbolName;
        }
        /// <summary>
        /// Returns true only when GenerateNailingLines placed at least one instance. Each empty
        /// step or cancelled dialog returns false early, and any exception is swallowed, so result
        /// stays false.
        /// </summary>
        internal bool Generate()
        {
            // Reset on every call so a missing file from an earlier run does not suppress this
            // run's message.
            _fileNotFound = false;
            bool result = false;
            try
            {
                FamilySymbol curveFamilySymbol = LoadCurveFamilyAndSymbol();
                // A missing file was reported inside the loader, so this message covers a family
                // that was found or loaded but has no symbol with the expected name.
                if (curveFamilySymbol == null && !_fileNotFound)
                {
                    _messageDialogService.ShowOkDialog(Localization.GetString("cGenerateSheathingNailingLines"), string.Format(Localization.GetString("messageNailingLineFamilySymbolNotFound"), _symbolAndFamilyName), MessageDialogResult.Error);
                    return result;
                }
                var frames = CollectFrames();
                if (frames.IsEmpty()) return result;
                var viewModelResult = _exportConfigurationSelector.Select(frames);
                // NoResult is returned when the user leaves the configuration selection without
                // choosing.
                if (viewModelResult == ViewModelResult.NoResult) return result;

                var framesWithConfig = _exportConfigurationSelector.CollectConfigsForFrames(viewModelResult, frames);
                if (framesWithConfig.IsEmpty()) return result;

                var analyzedLayeredFrames = AnalyzeFrames(framesWithConfig);
                if (analyzedLayeredFrames.IsEmpty())
                    return result;


                result = GenerateNailingLines(analyzedLayeredFrames, curveFamilySymbol);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Looks for the family already in the document first. Only when it is absent does it build
        /// the path from the document's library location plus GetRfaName and load it. The symbol is
        /// then looked up by the same name, so a family without that symbol gives null.
        /// </summary>
        private FamilySymbol LoadCurveFamilyAndSymbol()
        {
            Family family = null;
            FamilySymbol symbol = null;
            family = _docH.Doc.GetFamilyByName(_symbolAndFamilyName);

            if (family == null)
            {
                family = _docH.Doc.GetFamilyByName(_symbolAndFamilyName);
            }

            if (family == null)
            {
                string libraryPath = Core.GetLibraryLocation(_docH.Doc);
                var nailingLibraryPath = Path.Combine(libraryPath, GetRfaName());
                if (!nailingLibraryPath.FileExists())
                {
                    _fileNotFound = true;
                    _messageDialogService.ShowOkDialog(Localization.GetString("cGenerateSheathingNailingLines"), string.Format(Localization.GetString("messageNailingLineFamilyFileNotFound"), nailingLibraryPath), MessageDialogResult.Error);
                    return null;
                }
                LoadFamilyResult result = LoadFamilyResult.Loaded;
                family = FamilyLoaderUtilities.LoadFamily(_docH.Doc, nailingLibraryPath, false, ref result, ConfigAppDomain.GetComponentDisplayName(), true);
            }
            if (family != null)
            {
                symbol = family.GetSymbol(_symbolAndFamilyName);
            }
            return symbol;
        }

        /// <summary>
        /// Frames from the selection are collected for every supported host type. Only when none
        /// are found is the user prompted once, and that single pick becomes the whole list.
        /// </summary>
        private List<WallAndFrames> CollectFrames()
        {
            var result = new List<WallAndFrames>();
            foreach (var hostype in _supportedHostTypes)
            {
                result.AddRange(FramedHostObjectSelectionManager.GetFramesFromSelectionByHostType(_docH.UiApp, hostype));
            }
            if (result.IsEmpty())
            {
                result.Add(FramedHostObjectSelectionManager.PromptToSelectFramedHostByType(_docH.ActiveUiDocument, _supportedHostTypes));
            }
            return result;
        }

        /// <summary>
        /// Groups the configured frames by the host element's category and builds layered CNC
        /// frames per group. It keeps frames that have a sheathing layer and applies the
        /// configuration member filters. Each remaining frame is analyzed without cuts, and only
        /// parsed hosts holding a paneling layer with sheathing nailing are returned.
        /// </summary>
        private List<IParsedHost> AnalyzeFrames(List<WallAndFramesWithConfig> framesWithConfigsByParameter)
        {
            var parsedHostsResult = new List<IParsedHost>();
            var memberCollection = LayersMembersCollector.Create(_docH).SetMaterial(Core.Material);
            // The category id is read as a BuiltInCategory, so a wall host groups under OST_Walls
            // and later maps to HostType.Wall.
            var byCategory = framesWithConfigsByParameter.GroupBy(x => (BuiltInCategory)x.HostFrame.FrameHost.ParentHost.Category.Id.IntOrLong());
            var cncFramesToExport = new List<ICncFrame>();
            foreach (var hostFrameGroup in byCategory)
            {
                var hostType = GetHostTypeByBuiltInCategory(hostFrameGroup.Key);
                // Categories other than walls, floors and roofs map to None and their frames are
                // skipped.
                if (hostType == HostType.None) continue;

                var cncFrameCreator = new CncFrameCreatorByHostWithConfig(_docH, CncFrameFactory.Create(_docH, memberCollection, hostType));
                var framesForGroup = cncFrameCreator.CreateLayeredFrame(hostFrameGroup.ToList());
                if (framesForGroup.IsNotEmpty())
                {
                    // Frames without any sheathing layer give no nailing, so they are dropped
                    // before analysis.
                    var framesForGeneration = framesForGroup.Where(x => x.GetLayers().Any(l => l.IsSheating()));


                    if (framesForGeneration.IsNotEmpty())
                    {
                        cncFramesToExport.AddRange(framesForGeneration);
                    }
                }
            }

            if (cncFramesToExport.IsEmpty()) return parsedHostsResult;
            // The filter works on the list by reference and may replace its contents; a false
            // return ends the analysis with an empty result.
            if (!FrameMembersFiltersProcessor.FilterFrameMembersByConfigurationFilter(ref cncFramesToExport, true)) return parsedHostsResult;
            foreach (var cncFrame in cncFramesToExport)
            {
                // Interior and exterior sheathing settings are changed on the frame's config
                // before the analyzer is created from that config. The analysis therefore runs
                // with line drawing off and no nailing-line source.
                cncFrame.FrameAnalyzerConfig.AdvancedConfig.SheatingInteriorNailingSettings.DrawNailingLines = false;
                cncFrame.FrameAnalyzerConfig.AdvancedConfig.SheatingExteriorNailingSettings.DrawNailingLines = false;
                cncFrame.FrameAnalyzerConfig.AdvancedConfig.SheatingInteriorNailingSettings.Source = NailingLinesSource.None;
                cncFrame.FrameAnalyzerConfig.AdvancedConfig.SheatingExteriorNailingSettings.Source = NailingLinesSource.None;
                var analyzer = FrameAnalyzerFactoryUtils.CreateGenericLayeredFrameAnalyzerWithoutCuts(_docH, cncFrame.GetExportedHostType(), cncFrame.FrameAnalyzerConfig, setFramesCountStatus: false);
                var parsedHost = analyzer.AnalyzeFrame(cncFrame);

                if (parsedHost != null)
                {
                    // A parsed host counts only if at least one paneling layer carries a non-null
                    // SheathingNailing, which GenerateNailingLines reads.
                    if (parsedHost.ParsedLayers.Any(x => x is IParsedPanelingLayer {SheathingNailing: not null}))
                    {
                        parsedHostsResult.Add(parsedHost);
                    }
                }
            }

            return parsedHostsResult;
        }

        /// <summary>
        /// Any category not listed here yields HostType.None.
        /// </summary>
        private HostType GetHostTypeByBuiltInCategory(BuiltInCategory bic)
        {
            switch (bic)
            {
                case BuiltInCategory.OST_Walls:
                    return HostType.Wall;
                case BuiltInCategory.OST_Floors:
                    return HostType.Floor;
                case BuiltInCategory.OST_Roofs:
                    return HostType.Roof;
            }

            return HostType.None;
        }

        /// <summary>
        /// Places one instance per nail curve of every paneling layer with sheathing nailing. It
        /// returns true as soon as any instance was created, even if others returned null.
        /// </summary>
        private bool GenerateNailingLines(List<IParsedHost> frames, FamilySymbol symbol)
        {
            var result = false;
            foreach (var frame in frames)
            {
                var panelLayers = frame.ParsedLayers.FindAll(x => (x is IParsedPanelingLayer {SheathingNailing: not null}));
                if (panelLayers.IsNotEmpty())
                {
                    foreach (var layer in panelLayers)
                    {
                        var panelLayer = layer as IParsedPanelingLayer;
                        CurrentCncNailingConfiguration sheathingAppliedNailingConfig = panelLayer.SheathingNailing.AppliedCncNailingConfiguration;
                        // The tool index comes from the configuration item whose offset type is
                        // ToolIndex, evaluated for this layer's sheathing layer number. It is
                        // shared by all nails of the layer. If no such item exists, Find yields
                        // null and the call throws; Generate catches this and returns false.
                        int nailingIndex = Convert.ToInt32(sheathingAppliedNailingConfig.NailingConfiguration.ConfigItems.Find(x => x.NailingOffsetType == NailingLineOffsetType.ToolIndex).GetValueForLayer(sheathingAppliedNailingConfig.SheathingLayerNumber));

                        foreach (var nail in panelLayer.SheathingNailing.NailCurves)
                        {
                            // Each instance is hosted on the reference of the part's front face
                            // and placed along the nail curve taken as a Line.
                            var fi = CreateFamilyInstanceUtils.NewFamilyInstance(_docH.Doc, nail.PartInfo.PartFrontFace.Reference, nail.C as Line, symbol);
                            if (fi != null)
                            {
                                result = true;
                                // End Nail is true only for the RandomAndMiddle layout; any other
                                // layout writes false.
                                ParameterUtilsAc.SetParameterValueInstanceOrType(fi, "End Nail", panelLayer.SheathingNailing.AppliedConfig.SheatNailsLayout == SheatNailingLayoutType.RandomAndMiddle);
                                ParameterUtilsAc.SetParameterValueInstanceOrType(fi, "Index", nailingIndex);
                                // Spacing is asked for per nail curve, so curves in one layer can
                                // carry different values.
                                ParameterUtilsAc.SetParameterValueInstanceOrType(fi, "Spacing", panelLayer.SheathingNailing.GetSpacing(nail));
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// For example, "M_Nail_Line" gives "M_Nail_Line.rfa".
        /// </summary>
        private string GetRfaName()
        {
            return _symbolAndFamilyName + ".rfa";
        }
       
        /// <summary>
        /// Compares the lower-cased detail command name with "nail line". A null element or any
        /// exception from the lookup returns false.
        /// </summary>
        public static bool IsNailingLineElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    return e.GetDetailCommandName(false, "bvx").ToLower() == "nail line";
                }
            }
            catch
            {
                //ignore
            }

            return false;
        }
        /// <summary>
        /// Reads back the End Nail value written by GenerateNailingLines from the instance or its
        /// type.
        /// </summary>
        public static bool AddEndNail(Element e)
        {
            return e.GetParameterValueAsBooleanNotNullableInstanceOrType("End Nail");
        }
        /// <summary>
        /// Reads back the per-curve Spacing written during generation.
        /// </summary>
        public static double GetSpacing(Element e)
        {
            return e.GetParameterValueInstaceOrTypeDoubleNotNulable("Spacing");
        }
        /// <summary>
        /// Reads back the tool index written to the Index parameter during generation.
        /// </summary>
        public static int GetToolIndex(Element e)
        {
            return e.GetParameterValueInstaceOrTypeIntegerNotNulable("Index");
        }
    }
}
