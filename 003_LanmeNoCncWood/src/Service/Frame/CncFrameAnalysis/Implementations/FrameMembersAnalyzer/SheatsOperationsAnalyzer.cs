/*
 * Turns each sheathing Part of a frame layer into a parsed sheet, attaches corner points measured
 * against the frame, and returns the sheets sorted by position. For every part a set of position
 * vectors and a reference plane are chosen. By default these are the frame's own vectors and the
 * layer's PE plane; when the frame is hosted by a View, the part host's vectors and the part's
 * front face are used instead. The provider hands out a parser for each part, set up from the
 * per-part export settings and the frame's flip state. Only results that are ParsedSheat are kept,
 * and the boundary point calculator must run before sorting because the sort key comes from its
 * output.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
    public class SheatsOperationsAnalyzer : ISheatsOperationsAnalyzer
    {

        private DocumentContainer _docH;
        private FrameAnalyzerConfiguration _frameAnalyzerConfig;
        public IParsedElementBoundaryPointsCalculatorByFrame _boundaryPointsCalculator { get; set; }
        private IProvider<IPartParser> _partParserProvider;

        public SheatsOperationsAnalyzer(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, IProvider<IPartParser> partParserProvider
            , IParsedElementBoundaryPointsCalculatorByFrame boundaryPointsCalculator)
        {
            _docH = docH;
            _frameAnalyzerConfig = frameAnalyzerConfig;
            _partParserProvider = partParserProvider;
            _boundaryPointsCalculator = boundaryPointsCalculator;
        }

        /// <summary>
        /// Returns an empty list when the layer has no parts; otherwise one entry per part whose
        /// parser result is a ParsedSheat, so the count can be lower than the part count.
        /// </summary>
        public IEnumerable<IParsedSheat> Provide(BeamsLayerAnalyzerArgs item)
        {
            List<IParsedSheat> sheats = new List<IParsedSheat>();

            try
            {
                if (!item.Layer.LayerParts.IsNullOrEmptyIList())
                {
                    foreach (Part part in item.Layer.LayerParts)
                    {

                        // These defaults apply to every part unless the View branch below replaces
                        // them for the current part.
                        PositionVectors pv = item.ParsedFrame.FrameVectors.GetPV(item.ParsedFrame.FrameVectors.Normal);
                        Plane partsPlane = item.Layer.PE;
                        // With a View host, each part is measured against its own part host:
                        // vectors built from that host's normal, and a plane through the centre of
                        // the part's front face with that normal.
                        if (item.ParsedFrame.Frame.GetHostElement() is Autodesk.Revit.DB.View)
                        {
                            FrameVectors partFrameV = new FrameVectors(new LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(part.GetPartHost()));
                            if (partFrameV != null)
                            {
                                pv = partFrameV.GetPV(partFrameV.Normal);
                                Face partFrontFace = part.GetPartFrontFace(partFrameV.Normal);
                                partsPlane = LanmeNo.Geometry.PlaneUtils.NewPlane(partFrameV.Normal, LanmeNo.Geometry.FaceUtils.GetFaceCenter(partFrontFace));
                            }
                        }

                        if (_frameAnalyzerConfig?.SheathingNestingStock?.MaterialIdParam != null)
                        {
                            string partMatId = part.GetParameterValueString(_frameAnalyzerConfig.SheathingNestingStock.MaterialIdParam.Name);
                            SheathingNestingStockEntry? stockPiece = _frameAnalyzerConfig.SheathingNestingStock.StockEntries.FirstOrDefault(x => string.Equals(x.MaterialID, partMatId));
                            if (stockPiece != null)
                            {
                                if (stockPiece.PartTrimmingIndex != null)
                                {
                                    PartTrimmingInfoEntry? trimmingParams = _frameAnalyzerConfig.SheathingNestingStock.TongueGrooveEntries.FirstOrDefault(x => x.Index == stockPiece.PartTrimmingIndex);
                                }
                            }
                        }
                        // The provider is asked for a parser on every part. The part's own config
                        // supplies the contour-trimming and cut-analysis flags, and the frame's
                        // Fliped flag and nesting setting are passed through so the parser works
                        // in the frame's orientation.
                        var parsedPart = _partParserProvider
                            .Provide()
                            .Provide(new PartParserArgs(part, item.ParsedFrame.Frame.GetHostElement(), pv, partsPlane, _frameAnalyzerConfig.GetConfigForPart(part).ExportConfig.FrameElementsConfig.TrimPanelContour, _frameAnalyzerConfig.GetConfigForPart(part).ExportConfig.FrameElementsConfig.AnalysePanelContourForCuts, item.ParsedFrame.FrameVectors.Fliped, item.ParsedFrame.Frame.FrameAnalyzerConfig.AdvancedConfig.SheathingNestingConfigSettings.Perform));
                        if (parsedPart != null)
                        {
                            // Parsed parts that are not ParsedSheat are dropped without notice.
                            var parsedSheat = parsedPart as ParsedSheat;
                            if (parsedSheat != null)
                            {
                                // Corner points are set before the sheet is added because the sort
                                // below reads BLPbyFrameBP from them.
                                parsedSheat.CornerPoints = _boundaryPointsCalculator.Calculate(item.ParsedFrame, parsedSheat);
                                sheats.Add(parsedSheat);
                            }
                        }
                    }
                    if (!sheats.IsNullOrEmptyIList())
                    {
                        // The sort compares the bottom-left point by frame base point on X, then
                        // Y, then Z. For example, points (0,1,0), (0,0,0) and (-1,5,0) come out in
                        // the order (-1,5,0), (0,0,0), (0,1,0). OrderBy is stable, so equal points
                        // keep their parse order.
                        sheats = sheats.OrderBy(p => p.CornerPoints.BLPbyFrameBP.X).ThenBy(p => p.CornerPoints.BLPbyFrameBP.Y).ThenBy(p => p.CornerPoints.BLPbyFrameBP.Z).ToList();
                    }
                }
            }
            catch (Exception)
            { throw; }
            // If any step throws, the exception is passed on to the caller.
            return sheats;
        }
    }
}
