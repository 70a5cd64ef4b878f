/*
 * Computes nailing lines for each real sheathing layer that is a paneling layer and stores them on
 * the layer's SheathingNailing. The settings are chosen by whether the layer is exterior or
 * interior from the core. A CNC config derived from those settings and the layer's sheathing index
 * gives the layer number that selects a nailer from the provider. Unless the settings take their
 * lines from part info, the resulting curves are clipped away inside the layer's free-nailing-zone
 * elements and can be drawn into the document. Layers that yield no curves are left untouched.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Utilities;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class SheathingLayerNailer
    {
        private DocumentContainer _docH;

        private INailerProvider _nailerProvider;

        public SheathingLayerNailer(DocumentContainer docH)
        {
            this._docH = docH;
            // The provider is built from the same document container and kept for every call.
            this._nailerProvider = new NailerProvider(_docH);
        }

        public IParsedHost CalculateNailingLinesForSheathingLayers(IParsedHost parsedFrame)
        {
            var sheathingLayers = parsedFrame.ParsedLayers.FindAll((IParsedLayer layer) => !layer.IsVirtualByCompoundLayerStructureInfo && layer.FirstLayer().IsSheating());
            if (sheathingLayers.IsNotEmpty())
            {
                foreach (IParsedLayer layer in sheathingLayers)
                {
                    if (layer is IParsedPanelingLayer panelLayer)
                    {
                        var framingAnalyzerConfiguration = parsedFrame.Frame.FrameAnalyzerConfig.GetConfigForLayer(panelLayer);
                        // The sheathing layer's position relative to the core picks the exterior
                        // or interior nailing settings.
                        var nailingSettings = panelLayer.IsExteriorFromCore() ? framingAnalyzerConfiguration.AdvancedConfig.SheatingExteriorNailingSettings : framingAnalyzerConfiguration.AdvancedConfig.SheatingInteriorNailingSettings;
                        // This per-layer config supplies the SheathingLayerNumber that selects the
                        // nailer and its element filter.
                        var currentLayerConfig = CncNailingCalculator.GetCncNailingConfig(nailingSettings.GetAsCncNailingConfig(), panelLayer.FirstLayer().SheathinIndexFromCore);

                        // There are two stages: the provider returns a nailer for the layer
                        // number, and that nailer returns the nail curves. A null at either stage
                        // gives a null result, which is skipped below.
                        var nailingLineProviderResult = _nailerProvider?.Provide(new NailerProviderArgs(currentLayerConfig.SheathingLayerNumber, nailingSettings))?.Provide(
                            new NailingLinesProviderArgs(
                                parsedFrame,
                                panelLayer,
                                nailingSettings,
                                nailingSettings.GetNailersFilterForLayer(currentLayerConfig.SheathingLayerNumber),
                                parsedFrame.IsRotated
                            )
                            {
                                CurrentLayerConfig = currentLayerConfig
                            });
                        if (!CollectionUtils.IsNullOrEmptyIList(nailingLineProviderResult?.NailCurves))
                        {
                            // The applied settings are recorded before trimming; trimming returns
                            // this same object, so they are kept.
                            nailingLineProviderResult.AppliedConfig = nailingSettings;
                            // Lines that come from part info are stored as they are, without
                            // free-zone trimming or drawing.
                            if(nailingSettings.Source != NailingLinesSource.FromPartInfo)
                            {
                                //optionally trim nailing curves by LayerFreeNailingZone (negative obligatory condition)
                                if (!CollectionUtils.IsNullOrEmptyIList(panelLayer.LayerFreeNailingZoneElements))
                                {
                                    nailingLineProviderResult = TrimNailingCurvesByNailingFreeZones(nailingLineProviderResult, panelLayer);
                                }
                                if (nailingSettings.DrawNailingLines)
                                {
                                    // Every curve is drawn first and the document is regenerated
                                    // once afterwards.
                                    nailingLineProviderResult.NailCurves.ForEach(nc => nc.C.DrawCurve(_docH.Doc, false, false));
                                    _docH.RegenerateDocument();
                                }
                            }
                            panelLayer.SheathingNailing = nailingLineProviderResult;
                        }
                    }
                }
            }
            return parsedFrame;
        }

        /// <summary>
        /// Each curve is cut against the solid of every free-nailing-zone element in turn, keeping
        /// only the segments outside. For example, a line that crosses one zone in its middle
        /// becomes two segments. Elements without a solid are ignored. A curve fully inside the
        /// zones is dropped. Each kept segment becomes a new NailingCurve with the original spacing
        /// type, part info and source. The given result object is updated and returned.
        /// </summary>
        public static NailingLinesProviderResult TrimNailingCurvesByNailingFreeZones(NailingLinesProviderResult nailingResult, IParsedPanelingLayer layer)
        {
            try
            {
                List<NailingCurve> result = new List<NailingCurve>();
                foreach (var nailingCurve in nailingResult.NailCurves)
                {
                    // Trimming starts from a copy of the curve, and the output of each solid feeds
                    // the next.
                    var trimmedCurves = new List<Curve> { nailingCurve.C.Clone() };
                    foreach (var trimmingElement in layer.LayerFreeNailingZoneElements)
                    {
                        Solid solid = trimmingElement.BP.GetSolid();
                        if (solid != null)
                        {
                            trimmedCurves = solid.TrimCurvesBySolid(trimmedCurves, SolidCurveIntersectionMode.CurveSegmentsOutside);
                            // Once nothing is left of the curve, the remaining zones are not
                            // checked.
                            if (CollectionUtils.IsNullOrEmptyIList(trimmedCurves))
                                break;
                        }
                    }
                    if (!CollectionUtils.IsNullOrEmptyIList(trimmedCurves))
                    {
                        foreach (var curveRes in trimmedCurves)
                        {
                            result.Add(new NailingCurve(curveRes, nailingCurve.NailingSpacingType, nailingCurve.PartInfo, nailingCurve.NailingSource));
                        }
                    }
                }
                nailingResult.NailCurves = result;
            }
            catch (Exception)
            {
                throw;
            }
            return nailingResult;
        }
    }
}
