/*
 * Exports CNC machine data for frames of a Revit document and resolves an analyzer configuration
 * for each frame part. Export runs the pipeline: it collects hosts, builds layered frames, asks
 * the user how configurations are chosen, and attaches a configuration to every part. A part gets
 * it from its parameter, from a mapping dialog when the parameter gives none, or from one shared
 * main configuration. It then picks one configuration per frame, filters layers and members,
 * orders frames by host element id, analyzes each frame and passes the parsed hosts to CncFormat
 * to format and persist. The host type, the parameter names, the part configuration provider and
 * CncFormat are set in the constructor and shared by every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;

using Ac.Mui;
using LanmeNo.Common.Ordering;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.ExporterConfiguration.ExportConfigMapping;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.View;
using LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.BimCore.Ordering;
using LanmeNo.CncWood.BuisnessLogic.Frame;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// The type argument is only forwarded to FrameAnalyzerFactoryUtils when the host provider and
    /// the frame factory are created; no value of T is handled here.
    /// </summary>
    public class FramePartsCncExporterByConfigInParts<T>
    {
        DocumentContainer _docH;

        /// <summary>
        /// Passed unchanged to the frame data provider, which decides which hosts are collected.
        /// </summary>
        bool _allFrames = false;
        /// <summary>
        /// Chooses the factories, the layer type kept in FilterOutFrameLayers and which warning
        /// Export shows when no host parts are left.
        /// </summary>
        HostType _hostType;


        /// <summary>
        /// Resolves a frame analyzer configuration either from a part's configuration parameter or
        /// from a configuration chosen in the mapping dialog; it returns null when none can be
        /// resolved.
        /// </summary>
        FrameAnalyzerConfigProviderByElement _frameAnalyzerConfigProviderByElement;
        IProvider<List<IOrderBy<List<Autodesk.Revit.DB.Element>>>> _orderByCollectionProvider;

        /// <summary>
        /// Parameter names searched on each part, instance or type, to find its CNC configuration.
        /// </summary>
        List<string> _configurarionParameterNames;


        public DocumentContainer DocH
        {
            get
            {
                return _docH;
            }
            set
            {
                _docH = value;
            }
        }

        /// <summary>
        /// Built in the constructor from the saw type, host type and document. Assigning another
        /// format before Export changes how the parsed hosts are formatted and saved.
        /// </summary>
        public ICncFormat CncFormat { get; set; }

        public FramePartsCncExporterByConfigInParts(DocumentContainer docH, HostType hostType, bool allFrames, List<string> configurarionParameterNames)
        {

            _docH = docH;
            _hostType = hostType;
            _allFrames = allFrames;
            _configurarionParameterNames = configurarionParameterNames;

            // A null or empty list falls back to the two default parameter names, so the provider
            // created below always has names to search.
            if (CollectionUtils.IsNullOrEmptyIList(_configurarionParameterNames))
            {
                _configurarionParameterNames = new List<string>() { "CNC Configuration" ,"CNC Export Configuration" };
            }

            // Created after the defaults are applied so the provider sees the final name list.
            _frameAnalyzerConfigProviderByElement = new FrameAnalyzerConfigProviderByElement(_docH, _configurarionParameterNames);
            _orderByCollectionProvider = new ElementIdAndMarkOrderingProvider();

            CncFormat = CncFormatUtils.CreateMachineCncDataFormat(Core.SawType, hostType, docH);

        }


        /// <summary>
        /// Returns Cancelled on every early exit, when the user closes a dialog, and when an
        /// exception is caught. The exception's message is shown after the progress window is
        /// hidden. Succeeded is returned only when formatting and PersistData both return true.
        /// </summary>
        public Autodesk.Revit.UI.Result Export()
        {

            var result = Autodesk.Revit.UI.Result.Cancelled;

            try
            {

                // If the factory returns null, hosts is null and is treated the same as an empty
                // list.
                var hosts = FrameAnalyzerFactoryUtils.CreateFrameDataProvider<T>(_docH, _hostType, _allFrames)?.Provide(_docH);

                if (CollectionUtils.IsNullOrEmptyIList(hosts))
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                // The progress window stays open only while the layered frames are built and is
                // hidden before the configuration dialog opens.
                ProgressUtilities.Show(Core.CommandName, true);
                var frames = FrameAnalyzerFactoryUtils.CreateFrameFactory<T>(_docH, _hostType).CreateLayeredFrame(hosts);

                if (CollectionUtils.IsNullOrEmptyIList(frames))
                {
                    ProgressUtilities.Hide();
                    return result;
                }

                ProgressUtilities.Hide();
                var configSelectionResult = SelectConfiguration(frames);

                // NoResult is the only selection value that stops the export; every other value is
                // handled by CollectConfigsForFramesParts.
                if (configSelectionResult == ViewModelResult.NoResult)
                {
                    return result;
                }

                var framesWithConfigsByParameter = CollectConfigsForFramesParts(configSelectionResult, frames);


                if (CollectionUtils.IsNullOrEmptyIList(framesWithConfigsByParameter))
                {
                    return result;
                }

                // Frames whose parts ended up with no configuration are dropped here.
                var framesForExport = GenerateMainFrameAnalyzerConfiguration(framesWithConfigsByParameter);

                if (CollectionUtils.IsNullOrEmptyIList(framesForExport))
                {
                    return result;
                }
                // The layer-filtered list feeds only the no-parts warnings and the skip flag
                // below. The later steps keep working on framesForExport.
                frames = FilterOutFrameLayers(frames);

                // Each listed host type has its own warning; other host types skip this check.
                // Because All is true on an empty list, the warning also shows when the layer
                // filter removed every frame.
                if (_hostType == HostType.MassFamily)
                {
                    if (frames.All(x => CollectionUtils.IsNullOrEmptyIList(x.FrameAllParts)))
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoHostCLTPanels", "No host CLT panels were found"),
                            System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                        return result;
                    }
                }
                else if (_hostType == HostType.LevelSpecific)
                {
                    if (frames.All(x => CollectionUtils.IsNullOrEmptyIList(x.FrameAllParts)))
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoHostPanelsWereFound", "No host panels were found"),
                            System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                        return result;
                    }
                }
                else if (_hostType == HostType.Generic)
                {
                    if (frames.All(x => CollectionUtils.IsNullOrEmptyIList(x.FrameAllParts)))
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoHostSheatingsWereFound", "No host sheatings were found"),
                            System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                        return result;
                    }
                }

                ProgressUtilities.Show();

                // The check may replace framesForExport through ref; if it fails or leaves the
                // list empty, the export is cancelled.
                if (!FrameMembersFiltersProcessor.CheckSelectedFramesForMemberMarkingParameters(ref framesForExport, _docH) || CollectionUtils.IsNullOrEmptyIList(framesForExport))
                {
                    return result;
                }

                // True only when every frame's configuration opts in; a frame with no
                // configuration or export configuration counts as false.
                var automaticallySkipFilteredOutElements = frames.All(x =>
                    x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipFilteredOutElements == true);


                if (!FrameMembersFiltersProcessor.FilterFrameMembersByConfigurationFilter(ref framesForExport, automaticallySkipFilteredOutElements))
                {
                    return result;
                }

                // Analysis and output follow ascending host element id.
                framesForExport = OrderFrameHost(framesForExport);

                ProgressUtilities.Show(Core.CommandName, true);
                var parsedHosts = AnalyzeFrames(framesForExport);
                ProgressUtilities.Hide();

                // Short-circuiting means FormatDataForPersistance runs only for a non-empty list,
                // and PersistData runs only after formatting returned true.
                if (!CollectionUtils.IsNullOrEmptyIList(parsedHosts) && CncFormat.FormatDataForPersistance(parsedHosts))
                {
                    if (CncFormat.PersistData())
                    {
                        // The list of exported files is shown before the logger is disposed.
                        LoggerByDataTable.Show("CNC Export finished. Exported files:", true);
                        LoggerByDataTable.Dispose();
                        result = Autodesk.Revit.UI.Result.Succeeded;
                    }
                }
            }
            catch (Exception ex)
            {
                ProgressUtilities.Hide();
                MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error, true, false);
            }
            return result;
        }

        /// <summary>
        /// Computes two flags for the dialog: whether any part carries one of the configuration
        /// parameters at all, and whether any such parameter holds a non-blank value. Export treats
        /// the returned NoResult as cancellation.
        /// </summary>
        ViewModelResult SelectConfiguration(List<ICncFrame> frames)
        {

            var isAnyPartFilledWithFamilyParamConfig = frames.Any(he => he.FrameAllParts.Any(part => ParameterUtilsAc.GetParameter_InstanceOrType(part, _configurarionParameterNames) != null));
            var isAnyPartFilledWithFamilyParamConfigAndValue = frames.Any(he => he.FrameAllParts.Any(part => !string.IsNullOrWhiteSpace(ParameterUtilsAc.GetParameterValueAsStringNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(part, _configurarionParameterNames), ""))));
            IConfigurationSelectionViewModel<ExportConfiguration> cfgSelectionViewModel =
                new ExportConfigSelectionViewModel(_docH,
                    isAnyPartFilledWithFamilyParamConfig, isAnyPartFilledWithFamilyParamConfigAndValue);

            var configSelectionResult = new ConfigSelectionViewShower<ExportConfiguration>().ShowConfigSelection(cfgSelectionViewModel, Localization.GetString("labelSelectCNCExportConfiguration",
             "Select CNC Export Configuration"));
            return configSelectionResult;
        }

        /// <summary>
        /// With ByConfigParameter, each part gets its own configuration from its parameter, and
        /// parts the provider cannot resolve go to the mapping dialog. Any other selection gives
        /// every part of every frame the same single main configuration instance. If an exception
        /// is caught, the list filled so far is returned.
        /// </summary>
        List<CncFrameWithPartsConfig> CollectConfigsForFramesParts(ViewModelResult configSelectionResult, List<ICncFrame> frames)
        {
            List<CncFrameWithPartsConfig> framesWithPartConfigs = new List<CncFrameWithPartsConfig>();

            try
            {

                if (configSelectionResult == ViewModelResult.ByConfigParameter)
                {
                    foreach (var frame in frames)
                    {
                        var framesWithPartConfig = new CncFrameWithPartsConfig(frame);
                        foreach (var part in frame.FrameAllParts)
                        {
                            // A null result means no configuration could be resolved for this
                            // part, so the part waits for manual mapping.
                            var frFamilyTypeConfig = _frameAnalyzerConfigProviderByElement.Provide(part);
                            if (frFamilyTypeConfig != null)
                            {
                                framesWithPartConfig.PartsWithConfigs.Add(part.UniqueId, frFamilyTypeConfig);
                            }
                            else
                            {
                                framesWithPartConfig.PartsWithoutConfig.Add(part);
                            }
                        }
                        framesWithPartConfigs.Add(framesWithPartConfig);
                    }

                    // The dialog opens only when at least one part somewhere lacks a
                    // configuration. If it is cancelled or returns nothing, the method returns
                    // null, which makes Export cancel.
                    if (framesWithPartConfigs.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.PartsWithoutConfig)))
                    {
                        var framesWithPartConfigsNew = MapConfigsForElements(framesWithPartConfigs);
                        if (!CollectionUtils.IsNullOrEmptyIList(framesWithPartConfigsNew))
                        {
                            framesWithPartConfigs = framesWithPartConfigsNew;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    // Because all parts share this one instance,
                    // GenerateMainFrameAnalyzerConfiguration takes its equal-configurations branch
                    // and uses it as the frame configuration.
                    var mainFrameAnalyzerConfig = new FrameAnalyzerConfiguration(_docH, true);
                    foreach (var frame in frames)
                    {
                        var framesWithPartConfig = new CncFrameWithPartsConfig(frame);
                        foreach (var part in frame.FrameAllParts)
                        {
                            framesWithPartConfig.PartsWithConfigs.Add(part.UniqueId, mainFrameAnalyzerConfig);
                        }
                        framesWithPartConfigs.Add(framesWithPartConfig);
                    }
                }
            }
            catch 
            {
            }
            return framesWithPartConfigs;
        }

        /// <summary>
        /// Shows a modal dialog listing, under each host element, the parts still without a
        /// configuration. After OK, each chosen configuration is resolved and the part moves from
        /// PartsWithoutConfig to PartsWithConfigs. Parts whose choice cannot be resolved stay
        /// unconfigured. Returns null on cancel or on any exception.
        /// </summary>
        List<CncFrameWithPartsConfig> MapConfigsForElements(List<CncFrameWithPartsConfig> framesWithPartConfigs)
        {
            try
            {
                var hostpartItemWithSubItems = framesWithPartConfigs.Where(x => !CollectionUtils.IsNullOrEmptyIList(x.PartsWithoutConfig)).
                    Select(x => new ItemWithSubItems<Autodesk.Revit.DB.Element>(x.Frame.GetHostElement(), x.PartsWithoutConfig)).ToList();
                var exportConfigMappingViewModel = new ExportConfigMappingWithHierarchyViewModel<Autodesk.Revit.DB.Element>(new EventAggregator(), _docH, hostpartItemWithSubItems,
                    "CNC Configuration");
                var exportConfigMappingView = new ExportConfigMappingWithHierarchyView();
                exportConfigMappingView.DataContext = exportConfigMappingViewModel;
                // Lets the view model close the dialog window itself.
                exportConfigMappingViewModel.Close += exportConfigMappingView.CloseView;
                if (exportConfigMappingView.ShowDialog() == true)
                {
                    // Items are read back from the view's DataContext after the dialog closes, so
                    // they carry the user's choices.
                    foreach (var item in (exportConfigMappingView.DataContext as ExportConfigMappingWithHierarchyViewModel<Autodesk.Revit.DB.Element>).Items.ToList())
                    {
                        // Frames are matched by host UniqueId, and the first match wins; items
                        // with no matching frame are skipped.
                        var frameWithPartConfigs = framesWithPartConfigs.Find(x => x.Frame.GetHostElement().UniqueId == item.E.UniqueId);
                        if (frameWithPartConfigs != null)
                        {
                            foreach (var subItem in item.SubItems)
                            {
                                // The chosen configuration is first adjusted for the saw type,
                                // then turned into an analyzer configuration.
                                subItem.CurrentConfig = ExportConfiguration.ManageConfigBySaw(subItem.CurrentConfig);
                                var frameAnalyzerConfig = _frameAnalyzerConfigProviderByElement.Provide(subItem.CurrentConfig);
                                if (frameAnalyzerConfig != null)
                                {
                                    frameWithPartConfigs.PartsWithConfigs.Add(subItem.E.UniqueId, frameAnalyzerConfig);
                                    frameWithPartConfigs.PartsWithoutConfig.RemoveAll(x => x.UniqueId == subItem.E.UniqueId);
                                }
                            }
                        }
                    }
                    return framesWithPartConfigs;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        /// <summary>
        /// Chooses one frame configuration from the part configurations. If all parts'
        /// configurations are equal to the first, that one is used. Otherwise the first
        /// configuration with ExportFlipped is used, and every part configuration is then switched
        /// to flipped. For example, with configurations A and B where only B is flipped, the frame
        /// uses B and both A and B end up flipped. If no configuration is flipped, the frame falls
        /// back to the first configuration.
        /// </summary>
        List<ICncFrame> GenerateMainFrameAnalyzerConfiguration(List<CncFrameWithPartsConfig> framesWithConfigsByParameter)
        {
            List<ICncFrame> framesForExport = new List<ICncFrame>();

            try
            {
                foreach (var frameWithPartConfigs in framesWithConfigsByParameter)
                {
                    // Equality is decided by the configuration type's Equals.
                    if (frameWithPartConfigs.PartsWithConfigs.All(config => config.Value.Equals(frameWithPartConfigs.PartsWithConfigs.FirstOrDefault().Value)))
                    {
                        frameWithPartConfigs.Frame.FrameAnalyzerConfig = frameWithPartConfigs.PartsWithConfigs.FirstOrDefault().Value;
                    }
                    else
                    {
                        frameWithPartConfigs.Frame.FrameAnalyzerConfig = frameWithPartConfigs.PartsWithConfigs.FirstOrDefault(x => x.Value.ExportConfig.FrameElementsConfig.ExportFlipped).Value;
                        if (frameWithPartConfigs.Frame.FrameAnalyzerConfig != null)
                        {
                            foreach (var partWithConfig in frameWithPartConfigs.PartsWithConfigs) {
                                partWithConfig.Value.ExportConfig.FrameElementsConfig.ExportFlipped = true;
                            }
                        }
                    }
                    // Covers the mixed case where no part configuration is flipped.
                    if (frameWithPartConfigs.Frame.FrameAnalyzerConfig == null)
                    {
                        frameWithPartConfigs.Frame.FrameAnalyzerConfig = frameWithPartConfigs.PartsWithConfigs.FirstOrDefault().Value;
                    }
                    // A frame with no configured parts gets a default pair whose Value is null and
                    // is left out of the export.
                    if (frameWithPartConfigs.Frame.FrameAnalyzerConfig == null)
                    {
                        continue;
                    }
                    // Keeps the per-part configurations on the frame configuration next to the
                    // chosen one.
                    frameWithPartConfigs.Frame.FrameAnalyzerConfig.SeparatePartsConfig = frameWithPartConfigs.PartsWithConfigs;
                    framesForExport.Add(frameWithPartConfigs.Frame);
                }
            }
            catch
            {

            }
            return framesForExport;
        }

        /// <summary>
        /// Builds a separate analyzer for each frame because each frame carries its own
        /// configuration. Exceptions are rethrown, so Export shows them and returns Cancelled.
        /// </summary>
        List<IParsedHost> AnalyzeFrames(List<ICncFrame> framesForExport)
        {
            List<IParsedHost> cncExportData = new List<IParsedHost>();

            try
            {
                int i = 0;

                foreach (var item in framesForExport)
                {

                    // The counter is incremented before use, so the status reads 1 of 3, 2 of 3
                    // and so on, followed by the host element id and mark.
                    ProgressUtilities.SetStatus(ProgressMessagesService.GetFormatMessageMessage(
                        "AnalyzingFrame",
                        new List<object>() { ++i, framesForExport.Count, item.GetHostElement().Id.IntOrLong(), item.GetHostElement().GetMark() }));

                    var frameAnalyzer = FrameAnalyzerFactoryUtils.CreateHostFrameAnalyzer(Core.SawType, _docH, _hostType, item.FrameAnalyzerConfig, false);

                    // A frame for which the factory returns no analyzer contributes nothing.
                    if (frameAnalyzer != null)
                    {
                        frameAnalyzer.FrameAnalyzerConfig = item.FrameAnalyzerConfig;
                        frameAnalyzer.RotationCalculatorProvider = RotationCalculatorFactory.Construct();
                        frameAnalyzer.HostBoundingPlanesProvider = FrameAnalyzerFactoryUtils.CreateHostBoundingPlanesProvider(_docH, Core.SawType,_hostType, item.FrameAnalyzerConfig);

                        var parsedHosts = frameAnalyzer.Analyze(new List<ICncFrame> { item });

                        if (!CollectionUtils.IsNullOrEmptyIList(parsedHosts))
                        {
                            cncExportData.AddRange(parsedHosts);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return cncExportData;
        }

        /// <summary>
        /// Sorts the hosts with OrderByElementsId, then sorts frames by the position of their host
        /// in that sorted list. OrderBy is stable, so frames sharing a host keep their relative
        /// order. Any exception returns the list in its incoming order.
        /// </summary>
        List<ICncFrame> OrderFrameHost(List<ICncFrame> framesForExport)
        {
            try
            {
                var hostElements = framesForExport.Select(x => x.GetHostElement())?.ToList();
                if (!CollectionUtils.IsNullOrEmptyIList(hostElements))
                {
                    IOrderBy<List<Autodesk.Revit.DB.Element>> orderBy = new OrderByElementsId();
                    hostElements = orderBy.Order(hostElements);
                    framesForExport = framesForExport.OrderBy(d => hostElements.FindIndex(x => x.Id == d.GetHostElement().Id)).ToList();
                }
            }
            catch
            {

            }
            return framesForExport;
        }

        /// <summary>
        /// Keeps only the layers chosen for export and drops frames left without layers. Generic
        /// hosts keep sheeting panels and LevelSpecific hosts keep paneling panels. Other host
        /// types use the configuration's ExportLayers, or MainFrame when there is no configuration.
        /// </summary>
        private List<ICncFrame> FilterOutFrameLayers(List<ICncFrame> framesForExport)
        {
            List<ICncFrame> newFrames = new List<ICncFrame>();
            foreach (var item in framesForExport)
            {
                var exporteLayersType = ExporteLayersType.MainFrame;
                {
                    if (_hostType == HostType.Generic)
                    {
                        exporteLayersType = ExporteLayersType.SheetingPanels;
                    }
                    else if (_hostType == HostType.LevelSpecific)
                    {
                        exporteLayersType = ExporteLayersType.PanelingPanels;
                    }
                    else if(item.FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig != null)
                    {
                        exporteLayersType = item.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers;
                    }
                }

                // For Generic and LevelSpecific hosts the configured ExportLayers is ignored, but
                // the minimum thickness below still applies when a configuration exists.
                var newItem = item.FilterOutLayers(exporteLayersType);
                if (item.FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig != null)
                {
                    // A second pass removes layers against the configured minimal layer thickness.
                    newItem = newItem.FilterOutLayers(item.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.MinimalLayerThickness);
                }
                if (!CollectionUtils.IsNullOrEmptyIList(newItem.GetLayers()))
                {
                    newFrames.Add(newItem);
                }
            }
            return newFrames;
        }

    }
}
