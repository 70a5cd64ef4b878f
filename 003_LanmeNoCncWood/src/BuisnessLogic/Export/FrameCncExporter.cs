/*
 * Exports framing hosts of type T to CNC machine data. ExportData gets the hosts from the data
 * provider and asks the user to pick an export configuration. It then builds layered frames and
 * passes them through marking and configuration filters. Next it orders the frames, drops unwanted
 * layers, analyzes each frame into parsed hosts, and hands those to the ICncFormat to format and
 * persist. The constructor builds every collaborator from the document and host type. Each frame
 * must carry its FrameAnalyzerConfig before AnalyzeFrames runs, because the analyzers are set up
 * from it.
 */
using System;
using System.Collections.Generic;
using Ac.Mui;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using LanmeNo.BimCore.Ordering;
using LanmeNo.Common;
using LanmeNo.Common.Ordering;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.CncWood.BuisnessLogic.Frame;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.View;
using LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;
using LanmeNo.CncWood.ExporterConfiguration.OrderFramesBy;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using Element = Autodesk.Revit.DB.Element;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// T is the host type shared by the frame data provider and the frame factory, so both must be
    /// created for the same T.
    /// </summary>
    public class FrameCncExporter<T>
    {
        private ICncFormat _cncFormat { get; set; }
        private DocumentContainer _docH { get; set; }
        private ICncFrameDataProvider<T> _frameDataProvider { get; set; }
        private readonly ICncFrameStructureFactory<T> _frameFactoryForExport;
        private readonly HostType _hostType;
        /// <summary>
        /// Supplies the orderings that OrderFrameHost searches by Guid to match the configuration's
        /// frame ordering setup.
        /// </summary>
        private IProvider<List<IOrderBy<List<Element>>>> _orderByCollectionProvider;

        /// <summary>
        /// allFrames only affects which hosts the data provider returns. The format, ordering
        /// provider and frame factory depend only on docH and hostType.
        /// </summary>
        public FrameCncExporter(DocumentContainer docH, HostType hostType, bool allFrames)
        {
            _docH = docH;
            _hostType = hostType;
            _cncFormat = CncFormatUtils.CreateMachineCncDataFormat(Core.SawType, hostType, docH);
            _orderByCollectionProvider = new OrderByParameterInfosProvider(docH, MarkingUiCategory.None);
            _frameDataProvider = FrameAnalyzerFactoryUtils.CreateFrameDataProvider<T>(docH, hostType, allFrames);
            _frameFactoryForExport = FrameAnalyzerFactoryUtils.CreateFrameFactory<T>(_docH, _hostType);
        }

        public Result ExportData()
        {
            Result result = Result.Succeeded;

            try
            {
                // When the provider yields null or an empty list, the method stops before any
                // dialog and still reports Succeeded.
                List<T> selectedHosts = _frameDataProvider.Provide(_docH);

                if (selectedHosts.IsNullOrEmptyIList())
                {
                    return result;
                }

                ViewModelResult scanResult = SelectConfiguration(_docH, _hostType);
                // NoResult from the selection dialog ends the command quietly with Succeeded, not
                // Failed.
                if (scanResult == ViewModelResult.NoResult)
                {
                    return result;
                }

                // This is built only after the selection dialog closes. The same instance is
                // shared by frame creation, filtering, ordering, layer filtering and analysis.
                FrameAnalyzerConfiguration frameAnalyzerConfig = new FrameAnalyzerConfiguration(_docH, true);

                ProgressUtilities.Show(Core.CommandName, true);

                List<ICncFrame> framesForExport = _frameFactoryForExport.CreateLayeredFrame(selectedHosts, frameAnalyzerConfig);

                // AnalyzeFrames reads FrameAnalyzerConfig from each frame, so every frame needs it
                // before analysis.
                framesForExport.ForEach(x => x.FrameAnalyzerConfig = frameAnalyzerConfig);

                // The list is passed by ref, so the check may replace it. A false result aborts
                // the export with Succeeded.
                if (!FrameMembersFiltersProcessor.CheckSelectedFramesForMemberMarkingParameters(ref framesForExport, _docH))
                {
                    return result;
                }

                if (framesForExport.IsNullOrEmptyIList())
                {
                    return result;
                }

                // Whether filtered-out members are skipped without asking comes from the chosen
                // configuration. A missing ExportConfig counts as false.
                if (!FrameMembersFiltersProcessor.FilterFrameMembersByConfigurationFilter(ref framesForExport, frameAnalyzerConfig.ExportConfig?.AutomaticallySkipFilteredOutElements ?? false))
                {
                    return result;
                }

                // This only warns. An emptied list still flows through ordering and layer
                // filtering, which return empty lists, and the check at the next empty test then
                // ends the command with Succeeded.
                if (framesForExport.IsNullOrEmptyIList()
                    && (frameAnalyzerConfig.ExportConfig?.AutomaticallySkipNotMarkedElements == true || frameAnalyzerConfig.ExportConfig?.AutomaticallySkipFilteredOutElements == true))
                {
                    MessageBoxUtilities.ShowMessageWithTitle(
                        Localization.GetString("messageAllFrameMembersWereFilteredOutNoDataForExport"),
                        Core.CommandName, MessageBoxIcon.Warning, true, false);
                }

                framesForExport = OrderFrameHost(framesForExport, frameAnalyzerConfig.ExportConfig.FramesOrderingSetup);

                framesForExport = FilterOutFrameLayers(framesForExport, frameAnalyzerConfig.ExportConfig);

                if (framesForExport.IsNullOrEmptyIList())
                {
                    return result;
                }

                ProgressUtilities.Show(Core.CommandName, true);

                List<IParsedHost> analyzedFrames = AnalyzeFrames(framesForExport);
                if (analyzedFrames.IsNullOrEmptyIList())
                {
                    return result;
                }

                // The && short-circuits, so PersistData runs only if formatting succeeded. Either
                // one returning false gives Failed, and the exported-files log is not shown.
                if (_cncFormat.FormatDataForPersistance(analyzedFrames) && _cncFormat.PersistData())
                {
                    LoggerByDataTable.Show("CNC Export finished. Exported files:", true);
                    LoggerByDataTable.Dispose();
                    result = Result.Succeeded;
                }
                else
                {
                    result = Result.Failed;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including those rethrown by AnalyzeFrames,
                // becomes Failed plus an error message box.
                result = Result.Failed;
                MessageBoxUtilities.ShowMessageWithTitle(ex.Message, Core.CommandName, MessageBoxIcon.Error, true, false);
            }
            return result;
        }

        /// <summary>
        /// Each frame gets its own analyzer, configured from that frame's FrameAnalyzerConfig with
        /// new rotation and bounding-plane providers. A frame is skipped when no analyzer is
        /// created or its result is empty.
        /// </summary>
        private List<IParsedHost> AnalyzeFrames(List<ICncFrame> framesForExport)
        {
            List<IParsedHost> analyzedFrames = new List<IParsedHost>();
            try
            {
                int i = 0;
                foreach (ICncFrame frame in framesForExport)
                {
                    // The counter is pre-incremented, so the status is 1-based: the first of three
                    // frames shows 1 and 3, plus the host's id and mark.
                    ProgressUtilities.SetStatus(ProgressMessagesService.GetFormatMessageMessage( 
                            "AnalyzingFrame", new List<object>(){ ++i, framesForExport.Count, frame.GetHostElement().Id.IntOrLong(), frame.GetHostElement().GetMark()}));
                   
                    var analyzer = FrameAnalyzerFactoryUtils.CreateHostFrameAnalyzer(Core.SawType, _docH, _hostType, frame.FrameAnalyzerConfig, false);
                    if (analyzer == null)
                    {
                        continue;
                    }
                    analyzer.FrameAnalyzerConfig = frame.FrameAnalyzerConfig;
                    analyzer.RotationCalculatorProvider = RotationCalculatorFactory.Construct();
                    analyzer.HostBoundingPlanesProvider = FrameAnalyzerFactoryUtils.CreateHostBoundingPlanesProvider(_docH, Core.SawType, _hostType, frame.FrameAnalyzerConfig);
                    
                    List<IParsedHost> parsedFrame = analyzer.Analyze(new List<ICncFrame> { frame });
                    if (parsedFrame.IsNullOrEmptyIList())
                    {
                        continue;
                    }

                    analyzedFrames.AddRange(parsedFrame);
                }
            }

            catch (Exception)
            {
                throw;
            }

            return analyzedFrames;
        }


        /// <summary>
        /// Orders frames by their host elements. It falls back to OrderByElementsId when the
        /// provider, its list or a Guid match is missing.
        /// </summary>
        private List<ICncFrame> OrderFrameHost(List<ICncFrame> framesForExport, FramesOrderBy framesOrderingSetup)
        {
            try
            {
                var hostElements = framesForExport.Select(x => { return x.GetHostElement(); }).ToList();

                if (!hostElements.IsNullOrEmptyIList())
                {
                    IOrderBy<List<Element>> orderBy = _orderByCollectionProvider?.Provide()?.Find(x => x.Guid == framesOrderingSetup?.Guid) ??
                                                      //default
                                                      new OrderByElementsId();
                    hostElements = orderBy.Order(hostElements);

                    // Each frame takes the index of its host in the ordered list. If the ordered
                    // hosts are [B, A], B's frame gets 0 and A's gets 1, so B comes first. OrderBy
                    // is stable, so frames sharing a host keep their input order. FindIndex scans
                    // linearly for each frame.
                    framesForExport = framesForExport.OrderBy(d => hostElements.FindIndex(x => x.Id == d.GetHostElement().Id)).ToList();
                }
            }
            catch
            {
            }

            return framesForExport;
        }

        
        /// <summary>
        /// Runs two passes per frame: first keeping only the configured export layers, then
        /// dropping layers below the minimal thickness. Frames left with no layers are dropped from
        /// the returned list.
        /// </summary>
        private List<ICncFrame> FilterOutFrameLayers(List<ICncFrame> framesForExport, ExportConfiguration exportConfig)
        {
            List<ICncFrame> framesFilteredByLayers = new List<ICncFrame>();
            foreach (var frame in framesForExport)
            {
                ICncFrame frameFilteredByLayers = frame.FilterOutLayers(exportConfig.FrameElementsConfig.ExportLayers);
                frameFilteredByLayers = frameFilteredByLayers.FilterOutLayers(exportConfig.FrameElementsConfig.MinimalLayerThickness);
                
                if (!frameFilteredByLayers.GetLayers().IsNullOrEmptyIList())
                {
                    framesFilteredByLayers.Add(frameFilteredByLayers);
                }
            }

            return framesFilteredByLayers;
        }



        /// <summary>
        /// Shows the configuration selection window for export configurations. ExportData treats a
        /// NoResult return as a request to stop.
        /// </summary>
        private ViewModelResult SelectConfiguration(DocumentContainer docH, HostType hostType)
        {
            IConfigurationSelectionViewModel<ExportConfiguration> viewModel = new ExportConfigSelectionViewModel(docH, false, false);
            ConfigSelectionViewShower<ExportConfiguration> scanPointCodeVariablesWindow = new ConfigSelectionViewShower<ExportConfiguration>();

            return scanPointCodeVariablesWindow.ShowConfigSelection(viewModel, Localization.GetString("labelSelectConfiguration"));
        }
    }
}
