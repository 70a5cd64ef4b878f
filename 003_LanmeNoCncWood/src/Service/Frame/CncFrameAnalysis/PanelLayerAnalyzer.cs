/*
 * Turns a sheathing layer into a ParsedLayerPaneling. For each part, it finds the front face and
 * bounds it with frame-aligned planes. It then takes the corner points where those planes meet the
 * layer's core-side plane, and records a ParsedSheat with corner points and a contiguous profile
 * contour. Next it gathers drill cuts hosted by the layer's parts and by the frame. A sheathing
 * profile analyzer then supplies the layer's main and additional contours. Setup is staged through
 * interfaces: Create returns the boundary-points setter, that setter returns the profile-analyzer
 * setter, and that one returns the analyzer. This way both collaborators are supplied before
 * Analyze is reached.
 */
using System;
using System.Linq;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.Infrastructure;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class PanelLayerAnalyzer : BoundaryPointsCalculatorSetter, ProfileAnalyzerSetter, IPanelLayerAnalyzer
    {
        public DocumentContainer DocH { get; set; }
        public IParsedElementBoundaryPointsCalculatorByFrame BoundaryPointsCalculator { get; set; }
        
        private PanelLayerAnalyzer(DocumentContainer docH)
        {
            DocH = docH;
        }

        /// <summary>
        /// Only the first setter interface is exposed, so the calculator has to be set next.
        /// </summary>
        public static BoundaryPointsCalculatorSetter Create(DocumentContainer docH)
        {
            return new PanelLayerAnalyzer(docH);
        }

        public ProfileAnalyzerSetter Set(IParsedElementBoundaryPointsCalculatorByFrame boundaryPointsCalculator)
        {
            BoundaryPointsCalculator = boundaryPointsCalculator;
            return this;
        }

        /// <summary>
        /// Read without a null check in Analyze whenever the layer has parts, so it must be set
        /// beforehand.
        /// </summary>
        private SheathingLayerProfileAnalyzer _profileAnalyzer;
        
        public IPanelLayerAnalyzer Set(SheathingLayerProfileAnalyzer profileAnalyzer)
        {
            _profileAnalyzer = profileAnalyzer;
            return this;
        }
        
        public IParsedLayer Analyze(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var parsedLayer = ParsedLayerPaneling.Create(layer);
            parsedLayer.LayerIndex = layer.LayerIndex;
            parsedLayer.IsVirtual = layer.IsVirtual;

            // A layer with no parts comes back with no sheets, cuts or computed contours.
            if (CollectionUtils.IsNullOrEmptyIList(layer.LayerParts)) 
                return parsedLayer;

            // The frame vectors take their normal from the layer's external plane and keep the
            // frame's left-to-right and bottom-to-top directions. The face bounds are defined in
            // these vectors.
            FrameVectors cfv = new FrameVectors(FrameVectorBase.Create(parsedLayer.ExternalFromCoreP.Normal, parsedFrame.Frame.GetFrameVectors().LeftToRight, parsedFrame.Frame.GetFrameVectors().BottomToTop));
            
            //Trans get transform of sheathing part
            Transform trans = null;

            foreach (var sheathingPart in layer.LayerParts)
            {
                try
                {
                    // GetFacesAll fills trans through its out parameter, and that transform is
                    // used to pick the face whose normal matches the layer's external plane.
                    PlanarFace sheathingPartFrontFace = PartUtilities.GetPartFrontFace(
                        sheathingPart.GetFacesAll(out trans, true, false), trans,
                        parsedLayer.ExternalFromCoreP.Normal);

                    if (sheathingPartFrontFace == null)
                        continue;
                    
                    BoundingPlanes sheathingPartUnionPlanes = BoundingPlanesUtils
                        .DefineBoundingPlanesForFace(sheathingPartFrontFace, cfv);
                    
                    // A part with no front face, or with no usable bounding planes, is skipped.
                    if (sheathingPartUnionPlanes == null || !sheathingPartUnionPlanes.NotEmpty)
                        continue;
                    
                    //get the coresponding internal or external plane
                    var intersectionPlane = layer.IsExteriorFromCore
                        ? layer.InternalFromCoreP
                        : layer.ExternalFromCoreP;
                    
                    //flip if exported flipped
                    if (layer.ExportFlipped)
                        intersectionPlane = !layer.IsExteriorFromCore 
                            ? layer.InternalFromCoreP
                            : layer.ExternalFromCoreP;
                    
                    //get maximal intersections points with core his plane
                    var intersectedPoints = sheathingPartUnionPlanes.GetCornerPointsOfPlanesIntersectingPlane(intersectionPlane);

                    //parse sheathing as member
                    if (!CollectionUtils.IsNullOrEmptyIList(intersectedPoints))
                    {
                        // The first four intersection points are taken in the order bottom-left,
                        // top-left, top-right, bottom-right. A shorter list throws, the catch
                        // below absorbs it, and the part is skipped.
                        sheathingPartUnionPlanes.BLP = intersectedPoints[0];
                        sheathingPartUnionPlanes.TLP = intersectedPoints[1];
                        sheathingPartUnionPlanes.TRP = intersectedPoints[2];
                        sheathingPartUnionPlanes.BRP = intersectedPoints[3];   
                    
                        ParsedSheat pb = new ParsedSheat(sheathingPart)
                        {
                            BP = sheathingPartUnionPlanes
                        };
                        // This runs after BP is assigned, because the calculator receives the
                        // whole sheet.
                        pb.CornerPoints = BoundaryPointsCalculator.Calculate(parsedFrame, pb);
                        pb.ProfileContour = ProfileByVectorsAnalyzer.GetProfileByVectors(
                            sheathingPartFrontFace.GetEdgesAsCurves().ToList(), parsedLayer.CurvesParsingPlane,
                            parsedFrame.Frame.GetFrameVectors()
                                .GetPV(parsedLayer.CurvesParsingPlane.Normal),
                            true, DocH.Doc, false, 0.0001, true);

                        // A sheet whose profile could not be built is never added to Sheets, so
                        // later steps see only sheets that have a contour.
                        if (pb.ProfileContour != null)
                        {
                            ProfileByVectorsAnalyzer.MakeCurvesContiguous(pb.ProfileContour, true);
                            parsedLayer.Sheets.Add(pb);
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }

            // This runs even when no part produced a sheet.
            if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerParts)) 
            {
                CollectCutsByHostElements(parsedFrame, parsedLayer);
                // The main contour and the additional contours come from the analysis result
                // through Do.
                var profileAnalysis = _profileAnalyzer.Analyse(parsedFrame, parsedLayer);
                profileAnalysis.Do(x => parsedLayer.LayerMainContour = x.MainProfile);
                profileAnalysis.Do(x => parsedLayer.PanelingContours = x.AdditionalProfiles);
            }
            return parsedLayer;
        }
        
        /// <summary>
        /// Collect all hosted cuts by elements in this layer.
        /// </summary>
        /// <param name="parsedFrame"></param>
        /// <param name="parsedLayer"></param>
        private void CollectCutsByHostElements(IParsedHost parsedFrame, ParsedLayerPaneling parsedLayer)
        {
            // Gathers drill cuts in two steps. The first takes family instances hosted by each
            // part of each layer member, recognized as drills and with non-zero depth. The second
            // takes the frame's DrillCuts whose insertion point lies on the layer's external plane
            // within 0.0001. An exception ends the collection and is traced, and the cuts gathered
            // up to that point are kept.
            try
            {
                foreach (var layerMember in parsedLayer.GetLayers())
                {
                    foreach (var layerMemberPart in layerMember.LayerParts)
                    {
                        // Each part is cast to Element, so every layer part is expected to be a
                        // Revit element.
                        var hostedElements = ((Element)layerMemberPart).FindElementsHostetByElement(
                            ((Element)layerMemberPart).Document);

                        if (CollectionUtils.IsNullOrEmptyIList(hostedElements)) 
                            continue;
                        
                        foreach (var hostedElement in hostedElements)
                        {
                            if(!DrillCutByDetailParser.IsDrillElement(hostedElement)) continue;
                            var drillCut = DrillCutByDetailParser
                                .InitializeByDetail(hostedElement as FamilyInstance);
                            // A drill that fails to initialize, or whose depth is zero, adds no
                            // machining, so it is skipped.
                            if(drillCut == null || drillCut.Depth.IsDoubleEqual(0)) continue;
                            parsedLayer.HostedCuts.Add(drillCut);
                        }
                    }
                }
                
                //collect holes from frame
                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrame.HostedCuts))
                {
                    foreach (var hostedElement in parsedFrame.HostedCuts)
                    {
                        if(!(hostedElement is DrillCut)) continue;
                        // A frame drill whose insertion point lies at 0.001 from the plane fails
                        // the 0.0001 tolerance and is left out of this layer.
                        if (!parsedLayer.ExternalFromCoreP.IsOnPlane(((DrillCut)hostedElement).InsertionPoint, 0.0001)) continue;
                        parsedLayer.HostedCuts.Add(hostedElement);
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Collecting hosted cuts failed: " + e);
            }
        }
    }
}
