/*
 * A generic CNC exporter assembled step by step: Init, then Set with a frame data provider, then
 * Set with a frame structure factory, then Set with a CNC format, and finally ExportData. Each
 * setter returns an interface that exposes only the next step, so the three fields are assigned in
 * that order before export. ExportData takes the provided items, turns them into layered frames,
 * analyzes each frame with a host frame analyzer, and then formats and persists the results. It
 * has no configuration selection or frame filtering; the frames go straight from the structure
 * factory to analysis.
 */
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using System;
using System.Collections.Generic;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;
using LanmeNo.CncWood.Service.Frame.CncFrameCreator;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using LanmeNo.Common.Infrastructure;

namespace LanmeNo.CncWood.BuisnessLogic.Export
{
    /// <summary>
    /// Each implemented interface pairs a required field with the type returned next, so the chain
    /// stops at FrameExporter&lt;T&gt; only after the format is set.
    /// </summary>
    public class FrameExporter<T> : InitialElementsProvider<T>, IRequiredFieldSetter<ICncFrameDataProvider<T>, ICncFrameCreatorSetter<T>>, ICncFrameCreatorSetter<T>, IRequiredFieldSetter<ICncFrameStructureFactory<T>, CncFormatSetter<T>>, CncFormatSetter<T>, IRequiredFieldSetter<ICncFormat, FrameExporter<T>>
    {
        private DocumentContainer _docH;
        private HostType _hostType;
        private ICncFrameDataProvider<T> _elementsProvider;
        private ICncFrameStructureFactory<T> _frameStructureFactory;
        private ICncFormat _cncFormatter;

        /// <summary>
        /// Private, so Init is the only way to start the chain, and it returns the first-step
        /// interface.
        /// </summary>
        private FrameExporter(DocumentContainer docH, HostType hostType)
        {
            _docH = docH;
            _hostType = hostType;
        }

        public static InitialElementsProvider<T> Init(DocumentContainer docH, HostType hostType)
        {
            return new FrameExporter<T>(docH, hostType);
        }

        public ICncFrameCreatorSetter<T> Set(ICncFrameDataProvider<T> elementsProvider)
        {
            _elementsProvider = elementsProvider;
            return this;
        }

        public CncFormatSetter<T> Set(ICncFrameStructureFactory<T> frameStructureFactory)
        {
            _frameStructureFactory = frameStructureFactory;
            return this;
        }

        public FrameExporter<T> Set(ICncFormat cncFormatter)
        {
            _cncFormatter = cncFormatter;
            return this;
        }

        /// <summary>
        /// Returns Cancelled when the provider yields nothing, when analysis yields nothing, or
        /// when formatting or persisting fails; an exception is shown in a task dialog and also
        /// yields Cancelled.
        /// </summary>
        public Result ExportData()
        {
            Result result = Result.Cancelled;
            try
            {
                List<T> frames = _elementsProvider.Provide(_docH);
                if (CollectionUtils.IsNullOrEmptyIList(frames))
                {
                    return result;
                }

                List<ICncFrame> framesForExport = _frameStructureFactory.CreateLayeredFrame(frames);
                List<IParsedHost> framesWithConfig = AnalyzeFrames(framesForExport);

                if (!CollectionUtils.IsNullOrEmptyIList(framesWithConfig))
                {
                    // PersistData runs only after FormatDataForPersistance succeeds; the file list
                    // is then shown and the logger disposed.
                    if (_cncFormatter.FormatDataForPersistance(framesWithConfig) && _cncFormatter.PersistData())
                    {
                        LoggerByDataTable.Show("CNC Export finished. Exported files:");
                        LoggerByDataTable.Dispose();
                        result = Result.Succeeded;
                    }
                }
            }
            catch (Exception e)
            {
                TaskDialog.Show("CNC Export", e.Message);
                
            }
            return result;
        }

        /// <summary>
        /// Analyzes frames one at a time, creating a new analyzer per frame and updating a 1-based
        /// progress status; frames whose analyzer comes back null are skipped, and exceptions are
        /// rethrown to ExportData.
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
                    var hostAnalyzer = FrameAnalyzerFactoryUtils.CreateHostFrameAnalyzer(Core.SawType, _docH, _hostType, frame.FrameAnalyzerConfig, false);
                    if (hostAnalyzer != null)
                    {
                        // The configuration, the rotation calculator and the bounding-planes
                        // provider are set before Analyze, which receives a one-element list
                        // holding the current frame.
                        hostAnalyzer.FrameAnalyzerConfig = frame.FrameAnalyzerConfig;
                        hostAnalyzer.RotationCalculatorProvider = RotationCalculatorFactory.Construct();
                        hostAnalyzer.HostBoundingPlanesProvider = FrameAnalyzerFactoryUtils.CreateHostBoundingPlanesProvider(_docH, Core.SawType, _hostType, frame.FrameAnalyzerConfig);
                        var frameWithConfigItem = hostAnalyzer.Analyze(new List<ICncFrame> { frame });

                        if (!CollectionUtils.IsNullOrEmptyIList(frameWithConfigItem))
                        {
                            result.AddRange(frameWithConfigItem);
                        }
                    }
                }
            }
            catch (Exception) { throw; }
            return result;
        }
    }
}
