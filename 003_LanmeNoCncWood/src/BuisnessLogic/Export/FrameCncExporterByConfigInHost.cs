/*
 * Turns Revit wall-like hosts and their frames into CNC machine data, with an export configuration
 * chosen for each host. Export runs a fixed chain of steps: it collects host and frame
 * descriptions, asks the user to pick configurations, builds layered frames, drops frames without
 * a usable main layer, applies marking-parameter and configuration filters, orders frames by host,
 * strips unwanted layers, analyzes each frame, and finally formats and persists the result. Each
 * step returns Cancelled as soon as its list comes back empty or a check fails. The configuration
 * selector, the ordering provider and the CNC format are built once in the constructor from the
 * same document container and host type, and the later steps reuse them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.BimCore.Ordering;
using LanmeNo.CncWood.BuisnessLogic.Frame;
using LanmeNo.CncWood.BuisnessLogic.Frame.MembersCollection;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Ordering;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportReport;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// Holds the settings for an export: document, host type, whether all frames are taken, and
    /// whether configurations are also looked up on parts.
    /// </summary>
    public class FrameCncExporterByConfigInHost
    {
        private DocumentContainer _docH;
        public DocumentContainer DocH 
        { 
            get { return _docH; }
            set { _docH = value; }
        }
        private bool _allFrames;
        private HostType _hostType;
        /// <summary>
        /// Supplies the available ordering rules; OrderFrameHost looks one up by the GUID stored in
        /// the dominant export configuration.
        /// </summary>
        private IProvider<List<IOrderBy<List<Element>>>> _orderByCollectionProvider;
        /// <summary>
        /// Passed to the selector here and checked again in Export, where true makes the selector
        /// also collect configurations for parts of the frames that are left after filtering.
        /// </summary>
        private bool _checkForConfigInParts;
        private ExportConfigurationSelector _exportConfigurationSelector;
        
        /// <summary>
        /// Built in the constructor from Core.SawType, the host type and the document; it is
        /// public, so a caller can replace it before Export runs.
        /// </summary>
        public LanmeNo.CncWood.Service.CncDataFormat.ICncFormat CncFormat { get; set; }

        public FrameCncExporterByConfigInHost(DocumentContainer docH, HostType hostType, bool allFrames, List<string> configurarionParameterNames, bool checkForConfigInParts = false)
        {
            _docH = docH;
            _hostType = hostType;
            _allFrames = allFrames;
            _checkForConfigInParts = checkForConfigInParts;
            // The selector carries the parts flag and the configuration parameter names, and
            // Export uses it three times: Select, CollectConfigsForFrames and, optionally,
            // CollectConfigsForParts.
            _exportConfigurationSelector = ExportConfigurationSelector
                .Create(_docH)
                .SetCheckForConfigInParts(checkForConfigInParts)
                .SetConfigParameterNames(configurarionParameterNames);
            _orderByCollectionProvider = new OrderByParameterInfosProvider(_docH, MarkingUiCategory.CncFrameExport);
            CncFormat = CncFormatUtils.CreateMachineCncDataFormat(Core.SawType, hostType, docH);
        }

        public Result Export()
        {
            // Stays Cancelled unless both formatting and persisting succeed; an exception is shown
            // in a message box and also leaves Cancelled.
            Result result = Result.Cancelled;
            try
            {
                // If the factory returns null, the null-conditional call yields null, and the next
                // check treats that the same as an empty list.
                List<WallAndFrames> wallAndFrameDescriptions = FrameAnalyzerFactoryUtils.CreateFrameDataProvider<WallAndFrames>(_docH, _hostType, _allFrames)?.Provide(_docH);
                if (CollectionUtils.IsNullOrEmptyIList(wallAndFrameDescriptions))
                {
                    return Result.Cancelled;
                }

                ViewModelResult selectExportConfigurationsResult = _exportConfigurationSelector.Select(wallAndFrameDescriptions);
                // NoResult ends the export before anything is built; any other result is handed on
                // to match configurations to the descriptions.
                if (selectExportConfigurationsResult == ViewModelResult.NoResult)
                {
                    return Result.Cancelled;
                }

                List<WallAndFramesWithConfig> wallAndFramesWithConfig = _exportConfigurationSelector.CollectConfigsForFrames(selectExportConfigurationsResult, wallAndFrameDescriptions);
                if (CollectionUtils.IsNullOrEmptyIList(wallAndFramesWithConfig))
                {
                    return Result.Cancelled;
                }
                
                // Progress appears only once the configuration dialog is done.
                ProgressUtilities.Show(Core.CommandName, true);

                var membersCollector = LayersMembersCollector.Create(_docH)
                    .SetMaterial(Core.Material);

                // Frames are built from the configured hosts, with a members collector limited to
                // Core.Material.
                List<ICncFrame> framesForExport = new CncFrameCreatorByHostWithConfig(_docH, CncFrameFactory.Create(DocH, membersCollector, _hostType)).CreateLayeredFrame(wallAndFramesWithConfig);
                if (CollectionUtils.IsNullOrEmptyIList(framesForExport))
                {
                    return Result.Cancelled;
                }

                framesForExport = CheckSelectedFramesForMainFrame(framesForExport);
                if (CollectionUtils.IsNullOrEmptyIList(framesForExport))
                {
                    return Result.Cancelled;
                }

                // The list is passed by ref, so the method may replace it; a false return cancels,
                // and the list is checked again afterwards because it may now be empty.
                if (!FrameMembersFiltersProcessor.CheckSelectedFramesForMemberMarkingParameters(ref framesForExport, _docH))
                {
                    return Result.Cancelled;
                }
                
                if (CollectionUtils.IsNullOrEmptyIList(framesForExport))
                {
                    return Result.Cancelled;
                }

                // True only if every frame's export configuration asks to skip filtered-out
                // elements; a frame with a null configuration or export configuration makes it
                // false.
                bool skipFilteredOutElementsGlobally = framesForExport.All(x => x.FrameAnalyzerConfig?.ExportConfig?.AutomaticallySkipFilteredOutElements == true);
                if (!FrameMembersFiltersProcessor.FilterFrameMembersByConfigurationFilter(ref framesForExport, skipFilteredOutElementsGlobally))
                {
                    return Result.Cancelled;
                }
                
                // Ordering comes before layer filtering; FilterOutFrameLayers only drops frames
                // and keeps the order of the rest.
                framesForExport = OrderFrameHost(framesForExport);
                framesForExport = FilterOutFrameLayers(framesForExport);

                if (!CollectionUtils.IsNullOrEmptyIList(framesForExport))
                {
                    // Shown again with the command name, because the main-frame check hides
                    // progress and re-shows it without one when it opens its report.
                    ProgressUtilities.Show(Core.CommandName, true);
                    
                    if (_checkForConfigInParts)
                    {
                        _exportConfigurationSelector.CollectConfigsForParts(framesForExport);
                    }

                    List<IParsedHost> framesWithConfig = AnalyzeFrames(framesForExport);
                    if (!CollectionUtils.IsNullOrEmptyIList(framesWithConfig))
                    {
                        // The && means PersistData runs only if FormatDataForPersistance returned
                        // true.
                        if (CncFormat.FormatDataForPersistance(framesWithConfig) && CncFormat.PersistData())
                        {
                            // The list of exported files is shown and the logger is then disposed,
                            // only on success.
                            LoggerByDataTable.Show("CNC Export finished. Exported files:");
                            LoggerByDataTable.Dispose();
                            result = Result.Succeeded;
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                MessageBoxUtilities.ShowMessage1(e.Message, System.Windows.Forms.MessageBoxIcon.Error, true, false);
            }

            return result;
        }
        
        /// <summary>
        /// Keeps frames that have a non-null main layer with main elements or, failing that, one
        /// with parts including excluded ones; every other frame gets a log entry, and a report
        /// with the totals is shown; an exception is swallowed and the frames kept so far are
        /// returned.
        /// </summary>
        private List<ICncFrame> CheckSelectedFramesForMainFrame(List<ICncFrame> framesForExport)
        {
            List<ICncFrame> result = new List<ICncFrame>();
            try
            {
                // The logger is initialised before this loop writes entries to it; the report
                // further down reads those entries.
                FrameCncExportLogger.Init();
                int elementsCount = framesForExport.Count;
                int exportedComponents = 0;
                int notExportedComponents = 0;
                
                foreach (var frame in framesForExport)
                {
                    var mainFramesWithLayerMainElements = frame.GetLayers().FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
                    
                    if (CollectionUtils.IsNullOrEmptyIList(mainFramesWithLayerMainElements))
                    {
                        // Fallback for main layers that have no main elements but do list parts
                        // including excluded ones.
                        mainFramesWithLayerMainElements = frame.GetLayers().FindAll(x => x != null && x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
                    }
                    
                    if (!CollectionUtils.IsNullOrEmptyIList(mainFramesWithLayerMainElements))
                    {
                        result.Add(frame);
                        exportedComponents++;
                    } 
                    else
                    {
                        notExportedComponents++;
                        var logItem = new CncExportLogItem(frame.GetHostElement(), frame.GetHostElement()) { Message = Localization.GetString("messageMainFrameDoesNotContainsAnyElements")};
                        FrameCncExportLogger.Log(logItem);
                    }
                }
                
                // The report is shown only when the log holds entries; progress is hidden while it
                // is up and shown again after.
                if (!CollectionUtils.IsNullOrEmptyIList(FrameCncExportLogger.LogItems))
                {
                    ProgressUtilities.Hide();
                
                    FrameCncExportLogger.ShowReport(elementsCount, exportedComponents, notExportedComponents);
                
                    ProgressUtilities.Show();
                }
            }
            catch (Exception e){}
            return result;
        }


        /// <summary>
        /// Sets a progress status for each frame with a 1-based index, so the second of five frames
        /// reports 2 and 5 along with the host id and mark; the results of all frames are
        /// concatenated, and exceptions propagate to Export's catch.
        /// </summary>
        private List<IParsedHost> AnalyzeFrames(List<ICncFrame> framesForExport)
        {
            List<IParsedHost> result = new List<IParsedHost>();
            try
            {
                int curFrame = 0;
                foreach (ICncFrame frame in framesForExport)
                {
                    ProgressUtilities.SetStatus(
                        ProgressMessagesService.GetFormatMessageMessage(
                            "AnalyzingFrame",
                            new List<object>
                            {
                                ++curFrame,
                                framesForExport.Count,
                                frame.GetHostElement().Id.IntOrLong(),
                                frame.GetHostElement().GetMark()
                            }));
                            
                    var frameWithConfig = AnalyzeFrame(frame, _docH, _hostType);
                    if (frameWithConfig.IsNotEmpty())
                    {
                        result.AddRange(frameWithConfig);
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Static, so a single frame can be analyzed without an exporter instance; a new analyzer
        /// is created for each frame, and an empty list comes back when the factory returns null.
        /// </summary>
        public static List<IParsedHost> AnalyzeFrame(ICncFrame frameForExport, DocumentContainer docH, HostType hostType)
        {
            var result = new List<IParsedHost>();
            try
            {
                var hostAnalyzer = FrameAnalyzerFactoryUtils.CreateHostFrameAnalyzer(Core.SawType, docH, hostType, frameForExport.FrameAnalyzerConfig, false);

                if (hostAnalyzer != null)
                {
                    // The configuration, the rotation calculator and the bounding-planes provider
                    // are all assigned before Analyze is called on a one-frame list.
                    hostAnalyzer.FrameAnalyzerConfig = frameForExport.FrameAnalyzerConfig;
                    hostAnalyzer.RotationCalculatorProvider = RotationCalculatorFactory.Construct();
                    hostAnalyzer.HostBoundingPlanesProvider = FrameAnalyzerFactoryUtils.CreateHostBoundingPlanesProvider(docH, Core.SawType, hostType, frameForExport.FrameAnalyzerConfig);
                    var framesWithConfigItem = hostAnalyzer.Analyze(new List<ICncFrame> { frameForExport });

                    if (!CollectionUtils.IsNullOrEmptyIList(framesWithConfigItem))
                    {
                        result.AddRange(framesWithConfigItem);
                    }
                }
                
            }
            catch (Exception e)
            { 
                throw;
            }

            return result;
        }

        /// <summary>
        /// Orders frames by their host elements, using the ordering rule of the most common export
        /// configuration, or by element mark when no rule is found; on any failure the incoming
        /// order is returned.
        /// </summary>
        private List<ICncFrame> OrderFrameHost(List<ICncFrame> framesForExport)
        {
            try
            {
                List<Element> hostElements = framesForExport.Select(x => x.GetHostElement()).ToList();
                if (!CollectionUtils.IsNullOrEmptyIList(hostElements))
                {
                    IOrderBy<List<Element>> frameHostOrderBy = new OrderByElementMark();
                    
                    try
                    {
                        List<FrameAnalyzerConfiguration> configs = framesForExport.Select(x => x.FrameAnalyzerConfig).ToList();
                        // Groups configurations by export GUID and takes the first configuration
                        // of the largest group; for GUIDs A, A, B that is the first A. GroupBy
                        // keeps first-seen order and OrderByDescending is stable, so a tie goes to
                        // the GUID that appears first; a null ExportConfig throws here and the
                        // inner catch keeps mark ordering.
                        FrameAnalyzerConfiguration config = configs.GroupBy(x => x.ExportConfig.GUID).OrderByDescending(x => x.Count()).FirstOrDefault()?.FirstOrDefault();
                        if (config?.ExportConfig?.FramesOrderingSetup != null)
                        {
                            // If the provider is missing or has no rule with a matching GUID, mark
                            // ordering is used again.
                            frameHostOrderBy = _orderByCollectionProvider?.Provide()?.Find(x => x.Guid == config?.ExportConfig.FramesOrderingSetup.Guid) ?? new OrderByElementMark();
                        }
                    }
                    catch (Exception e) { }
                    
                    hostElements = frameHostOrderBy.Order(hostElements);
                    // Each frame is sorted by the position of its host id in the ordered host
                    // list.
                    framesForExport = framesForExport.OrderBy(d => hostElements.FindIndex(x => x.Id == d.GetHostElement().Id)).ToList();
                }
            }
            catch (Exception e)
            {
                
            }
            return framesForExport;
        }

        /// <summary>
        /// For each frame, removes layers by type and then by minimal thickness, and drops frames
        /// that have no layers left.
        /// </summary>
        private List<ICncFrame> FilterOutFrameLayers(List<ICncFrame> framesForExport)
        {
            List<ICncFrame> result = new List<ICncFrame>();

            foreach (ICncFrame frameForExport in framesForExport)
            {
                ExporteLayersType layerType = frameForExport.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers;
                // Sheeting and Panelling hosts ignore the configured layer type and always keep
                // only their own panel layers.
                if (_hostType == HostType.Sheeting)
                {
                    layerType = ExporteLayersType.SheetingPanels;
                }
                else if (_hostType == HostType.Panelling)
                {
                    layerType = ExporteLayersType.PanelingPanels;
                }

                ICncFrame filteredByLayerFrame = frameForExport.FilterOutLayers(layerType);
                filteredByLayerFrame = filteredByLayerFrame.FilterOutLayers(frameForExport.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.MinimalLayerThickness);
                if (!CollectionUtils.IsNullOrEmptyIList(filteredByLayerFrame.GetLayers()))
                {
                    result.Add(filteredByLayerFrame);
                }
            }

            return result;
        }
    }
}
