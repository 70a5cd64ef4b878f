/*
 * Finds CNC nailing lines for the parts of one compound-structure layer of a framed host, and can
 * draw them into the Revit document. Export first calls InitData, which uses
 * FindClosestFarmeToLayer to pick the TotalFrame the parts are nailed into, collects the layer's
 * parts and that frame's beams, and derives the nailing normal and depth. It then hands all of
 * this to a new NailingAnalysisEngine. DrawNailingLines runs Export without sheeting layers and
 * draws each result's sorted curves. Export, DrawNailingLines and FindClosestFarmeToLayer swallow
 * exceptions instead of passing them on.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.GeometryAnalyzer.ExtensionMethods;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class NailingAnalysis
    {
        /// <summary>
        /// Replaced on every Export call, so it only holds the engine from the latest call.
        /// </summary>
        NailingAnalysisEngine _analysisEngine;

        /// <summary>
        /// Nailing settings passed unchanged into every engine this class creates.
        /// </summary>
        readonly CurrentCncNailingConfiguration _currentConfig;

        public NailingAnalysis(CurrentCncNailingConfiguration currentConfig)
        {
            _currentConfig = currentConfig;
        }

        public void DrawNailingLines(FramingHost frameHost, CompoundStructureLayerInfo partLayer)
        {
            try
            {
                // With null sheeting layers, the frame lookup falls back to
                // SheathingPartManagerBase.
                var outPartNailingInfos = Export(frameHost, partLayer, null);
                foreach (var outPartNailingInfo in outPartNailingInfos)
                {
                    List<NailingCurve> nailingCurves = CncNailingCalculator.GetNailingCurvesSorted(outPartNailingInfo, frameHost.Fv);
                    foreach (var nailingCurve in nailingCurves)
                    {
                        DrawUtils.DrawCurve(frameHost.Document, nailingCurve.C);
                    }
                    // Regenerates after each result's curves are drawn; one final view refresh
                    // follows the loop.
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(frameHost.Document); 
                }
                DocumentRefreshUtils.RefreshActiveView(frameHost.Document); 
            }
            catch
            {
                // ignored
            }
        }

        public List<PartNailingInfo> Export(FramingHost frameHost, CompoundStructureLayerInfo partLayer, List<Frame.Layers.HostObjectLayerConfigVM> sheetingLayersVm, List<ElementId> filteredOutLayerPartsIds = null)
        {
            var noResult = new List<PartNailingInfo>();
            try
            {
                // InitData throws when no framing layer is found; the catch below then makes
                // Export return an empty list.
                var norm = InitData(frameHost, partLayer, sheetingLayersVm, out var closestFrameToSplitBy, out var layerParts, out var allBeams, out var distanceFromPartOuterFaceToFramingLayerOuterFace);

                // The beam filter comes from the chosen frame, so the engine only nails into beams
                // of that frame that lie under a part.
                _analysisEngine = new NailingAnalysisEngine(_currentConfig, frameHost.Fv, distanceFromPartOuterFaceToFramingLayerOuterFace, norm, NailingFilterForFraming.CreateForTotalFrame(closestFrameToSplitBy, frameHost.Document).FilterBeamsUnderPart);

                //Filtering parts that do not belong to the current layer and frame. Base Case: multiple layers of the same type - for example Gypsum type 03.
                if (!filteredOutLayerPartsIds.IsNullOrEmptyIList())
                {
                    // Drops every part whose Id equals any of the given ids.
                    layerParts.RemoveAll(part => filteredOutLayerPartsIds.Any(id => part.Id == id));
                }

                List<PartNailingInfo> outPartNailingInfos = _analysisEngine.Export(layerParts, allBeams);
                if (!outPartNailingInfos.IsNullOrEmptyIList())
                {
                    //Here to distinguish nailings of different pieces in same parts layer.
                    outPartNailingInfos.ForEach(x => x.PartNailedToFrame = closestFrameToSplitBy);
                }
                return outPartNailingInfos;
            }
            catch
            {
                // ignored
            }
            return noResult;
        }
        /// <summary>
        /// Init data needed for CNC analysis.
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="partLayer"></param>
        /// <param name="layerParts"></param>
        /// <param name="allBeams"></param>
        /// <param name="distanceFromPartOuterFaceToFramingLayerOuterFace"></param>
        /// <returns>Returns direction to bottom of element as xyz.</returns>
        public static XYZ InitData(FramingHost frameHost, 
                                   CompoundStructureLayerInfo partLayer, 
                                   List<Frame.Layers.HostObjectLayerConfigVM> sheetingLayersVm, 
                                   out TotalFrame closestFrameToSplitBy, 
                                   out List<Part> layerParts, 
                                   out List<FamilyInstance> allBeams, 
                                   out double distanceFromPartOuterFaceToFramingLayerOuterFace)
        {
            // The host's normal is kept for layers on the exterior side of the core and negated
            // for the others, giving the returned nailing direction.
            var norm = frameHost.Fv.Normal;
            if (!partLayer.IsExteriorFromCore)
                norm = norm.Negate();
            var allLayers = HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost);
            var framesInHost = TotalFrameUtils.GetTotalFramesFromElement(frameHost);
            // The sheeting layers decide which frame counts as closest; see
            // FindClosestFarmeToLayer.
            var closestFrame = FindClosestFarmeToLayer(frameHost.Document, allLayers, framesInHost, partLayer, sheetingLayersVm);
            if (closestFrame is null)
                throw new InvalidOperationException("No framing layer was found for the given layer.");
            var allParts = PartUtilities.GetAllParts(frameHost.ParentHost);
            layerParts = AssemblyPartsByConfigUtilities.GetLayerParts(frameHost, new List<CompoundStructureLayerInfo>() { partLayer }, allParts, frameHost.Fv.BottomToTop);
            allBeams = closestFrame.GetAllFrameBeams(frameHost.Document);
            // Replaces the frame's main layer with the matching entry from allLayers, found by
            // LayerId. The next lines need that entry's CenterCurve.
            closestFrame.LayerInfo.MainLayer = allLayers.Find(x => x.Layer.LayerId == closestFrame.LayerInfo.MainLayer.Layer.LayerId);
            // A part layer without a center curve is swapped for its allLayers counterpart. This
            // swap only affects this method's local variable.
            if (partLayer.CenterCurve is null)
            {
                partLayer = allLayers.Find(x => x.Layer.LayerId == partLayer.Layer.LayerId);
            }
            // Gap between the two layers' faces plus the part's own width. Example: center
            // distance 0.5, frame width 0.3 and part width 0.1 give 0.5 - 0.15 - 0.05 + 0.1 = 0.4.
            distanceFromPartOuterFaceToFramingLayerOuterFace = CurveUtils.GetDistanceBetweenParallelLines(closestFrame.LayerInfo.MainLayer.CenterCurve, partLayer.CenterCurve) 
                                                        - closestFrame.LayerInfo.MainLayer.Layer.Width / 2
                                                        - partLayer.Layer.Width / 2
                                                        + partLayer.Layer.Width;
            // Adds 0.001 to the result, so the example's 0.4 becomes 0.401.
            distanceFromPartOuterFaceToFramingLayerOuterFace+= 0.001;
            closestFrameToSplitBy = closestFrame;

            return norm;
        }

        /// <summary>
        /// Finds the closest framing layer near our layer. 
        /// </summary>
        /// <param name="allLayers"></param>
        /// <param name="framesInHost"></param>
        /// <param name="partLayer"></param>
        /// <param name="sheetingLayersVm"></param>
        /// <returns></returns>
        public static TotalFrame FindClosestFarmeToLayer(Document doc, List<CompoundStructureLayerInfo> allLayers, List<TotalFrame> framesInHost, CompoundStructureLayerInfo partLayer, List<Frame.Layers.HostObjectLayerConfigVM> sheetingLayersVm)
        {
            // Without sheeting layers, the shared lookup in SheathingPartManagerBase decides.
            if (sheetingLayersVm.IsNullOrEmptyIList())
            {
                return SheathingPartManagerBase.FindClosestFarmeToLayer(doc,allLayers, framesInHost, partLayer);
            }
            TotalFrame closestFrame = null;
            try
            {
                // The search below runs only when there is a choice of frames. A single frame is
                // returned as it is, and no frames give null.
                if (framesInHost.Count > 1)
                {
                    bool nailingLayersInsideCore = false;
                    var indexOfPartLayer = 0;
                    // Walks the layers up to and including the part layer. The flag latches to
                    // true once any of them lies in the core boundary. If the part layer is never
                    // matched, its index stays 0.
                    for (int i = 0; i < allLayers.Count; i++)
                    {
                        var layerInfo = allLayers[i];
                        if (!nailingLayersInsideCore)
                        {
                            nailingLayersInsideCore = layerInfo.IsInCoreBoundary;
                        }
                        if (LayerComparer.IsEqual(doc, layerInfo, partLayer))
                        {
                            indexOfPartLayer = i;
                            break;
                        }
                    }

                    // Example: with layers A, B (exterior), C, D (core) and E (interior), part
                    // layer E sets the flag and searches D, C, B, A downward. Part layer A leaves
                    // the flag false and searches B to E upward.
                    if (nailingLayersInsideCore)
                    {
                        // Walks toward index 0 and skips layers that are themselves sheeting
                        // layers.
                        for (int i = indexOfPartLayer - 1; i >= 0; i--)
                        {
                            var pretenderLayer = allLayers[i];
                            if(!sheetingLayersVm.Any(x => LayerComparer.IsEqual(doc, x, pretenderLayer)))
                            {
                                closestFrame = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                                if(closestFrame != null)
                                {
                                    // A frame qualifies only if none of its beams is a
                                    // nailing-free-zone member; otherwise the search moves on to
                                    // the next layer.
                                    if (closestFrame.GetAllFrameBeams(doc).All(beam => !beam.IsNailingFreeZoneMember()))
                                    {
                                        return closestFrame;
                                    }
                                }
                            }
                        }
                        // Clears the last frame that was found but rejected, so a failed search
                        // returns null.
                        closestFrame = null;
                    }
                    else
                    {
                        // Walks toward the last layer with the same sheeting-layer and
                        // nailing-free-zone checks as the downward search.
                        for (int i = indexOfPartLayer + 1; i < allLayers.Count; i++)
                        {
                            var pretenderLayer = allLayers[i];
                            if (!sheetingLayersVm.Any(x => LayerComparer.IsEqual(doc, x, pretenderLayer)))
                            {
                                closestFrame = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                                if (closestFrame != null)
                                {
                                    if (closestFrame.GetAllFrameBeams(doc).All(beam => !beam.IsNailingFreeZoneMember()))
                                    {
                                        return closestFrame;
                                    }
                                }
                            }
                        }
                        closestFrame = null;
                    }
                }
                else if (framesInHost.Any())
                {
                    // Exactly one frame exists, so it is used without any layer checks.
                    closestFrame = framesInHost[0];
                }
            }
            catch
            {
                // ignored
            }

            // After an exception, the value closestFrame held at that moment is returned.
            return closestFrame; //If not found then it doesnt need to be cut
        }
    }
}
