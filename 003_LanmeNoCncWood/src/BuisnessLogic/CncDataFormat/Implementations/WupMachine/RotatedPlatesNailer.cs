/*
 * Places nails where the main frame's rotated top plates cross its vertical studs, and stores them
 * as machining layers of a wup. AddNailsForRotatedPlates filters plates and studs and finds the
 * interior or exterior face of the main frame layer that each plate lies on. It then lays out
 * points along each stud's projection across the plate and groups the results by face.
 * AddNailingLayer turns each group into one layer of single-nail operations, and
 * AddRotatedPlatesNailingLayer inserts that layer beside the main frame and renumbers
 * RecalculatedLayerIndex. AddVoidRotatedPlatesNailingLayer inserts the same kind of layer with no
 * nails.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Intersections;
using LanmeNo.Revit.InsertExtensions.Model;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Geometry;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.WupMachine;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    public class RotatedPlatesNailer
    {
        /// <summary>
        /// Its Doc is used only for the millimetre conversion of the layer size; the layers
        /// themselves are created in the wup's own document.
        /// </summary>
        private DocumentContainer _docH;

        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }
        public RotatedPlatesNailer(DocumentContainer docH) 
        {
            _docH=docH;
        }

        /// <summary>
        /// Reads and also changes frameAnalyzerConfig, and adds up to two layers to
        /// wup.FrameLayers: one for exterior-face nails and one for interior-face nails. Exceptions
        /// are traced and swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void AddNailsForRotatedPlates(Wup wup,FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                if (!frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.RotatedPlatesNailingSettings.Perform)
                {
                    return;
                }

                var mainFrameRotatedTopPlates = wup.GetMainFrameRotatedTopPlates();
                var mainFrameStuds=wup.GetMainVerticalFrameStuds();
                // Optional filters narrow the candidates by removing each plate or stud whose
                // element the filter does not accept; with no filter configured, all are kept.
                if (frameAnalyzerConfig
                        .AdvancedConfig?.MainFrameConfig?.Filters?.RotatedPlatesNailingFilter!=null)
                {
                    mainFrameRotatedTopPlates?.RemoveAll(plate => !frameAnalyzerConfig
                        .AdvancedConfig.MainFrameConfig.Filters.RotatedPlatesNailingFilter.Belongs(
                            plate.ComponentElement));
                }

                if(frameAnalyzerConfig.AdvancedConfig?.MainFrameConfig?.Filters?.RotatedPlatesStudsNailingFilter!=null)
                {
                   mainFrameStuds?.RemoveAll(stud => !frameAnalyzerConfig.AdvancedConfig.MainFrameConfig
                            .Filters.RotatedPlatesStudsNailingFilter.Belongs(stud.ComponentElement));
                }
                // Both lists must hold something, because nails are only made where a plate meets
                // a stud.
                if (mainFrameRotatedTopPlates.IsNullOrEmptyIList() || mainFrameStuds.IsNullOrEmptyIList())
                {
                    return;
                }

                // This writes into the caller's configuration object, so the zero side offset
                // stays set for anything that reads these layout settings later.
                frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.RotatedPlatesNailingSettings.LayoutSettings.SideOffset=0;
                // The layouter places points along a line, using the rotated-plate layout settings
                // as its X-axis rule; it is built once and reused for every plate and stud pair.
                SDRule result = new SDRule()
                {
                    XAxis = frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.RotatedPlatesNailingSettings.LayoutSettings
                };
                DetailsLayouter detailsLayouter = new DetailsLayouter(null, result, _docH.Doc, null);





                // This is null if the wup has no main frame layer; DefinePlatesNailingPlane
                // dereferences it, so that case ends in the catch below.
                var mainFrameLayer = wup.FrameLayers?.Find(x => x.LayerType == LayerDesignationType.MainFrame);

                // Results are split by face so that each list becomes its own layer with a single
                // bounding plane. One entry is made per plate and stud pair that yields points, so
                // the same plate can appear several times.
                var rotatedPlatesNails = new List<(Component plate, List<XYZ>nails,Plane plateNailingPlane, bool isExterior)>();
                var rotatedPlatesNailsNotExterior = new List<(Component plate, List<XYZ> nails, Plane plateNailingPlane, bool isExterior)>();

                foreach (var plate in mainFrameRotatedTopPlates)
                {
                    var parsedPlate = plate.ParsedBeamI;
                    bool isExterior = false;
                    // A plate that lies on neither face of the main frame layer gets a null plane
                    // and is skipped.
                    var plateNailingPlane = DefinePlatesNailingPlane(parsedPlate.ParsedBeam, mainFrameLayer, out isExterior);
                    if (plateNailingPlane != null)
                    {
                        Plane sideLeftPlaneToAddPoints = null;
                        Plane sideRightPlaneToAddPoints = null;
                        // The plate's two side planes, taken across the nailing plane, bound the
                        // nailing segment; both must be found.
                        parsedPlate.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(plateNailingPlane, ref sideLeftPlaneToAddPoints,
                            ref sideRightPlaneToAddPoints);
                        if (sideLeftPlaneToAddPoints != null && sideRightPlaneToAddPoints != null)
                        {
                            // Each stud's centre line is projected onto the nailing plane, and
                            // projections that do not come out as a Line are dropped.
                            List<(Line projectedStudLine, IParsedBeam studParsedBeam)> projectedStudLines = new();
                            mainFrameStuds.ForEach(x =>
                            {
                                var projectesStudLine =
                                    ProjectionUtils.LineProjectationOnPlane(plateNailingPlane,
                                            x.ParsedBeamI.ParsedBeam.LC_by_Solids as Line) as
                                        Line;
                                projectedStudLines.Add(
                                    (projectesStudLine, x.ParsedBeamI.ParsedBeam));
                            });
                            projectedStudLines.RemoveAll(x => x.projectedStudLine == null);
                            if (!projectedStudLines.IsNullOrEmptyIList())
                            {
                                foreach (var projectedStudLine in projectedStudLines)
                                {
                                    // The points where the projected stud line meets the plate's
                                    // right and left side planes give the segment across the plate
                                    // on which nails are laid out.
                                    var rightSidePoint =
                                        sideRightPlaneToAddPoints.Intersect(projectedStudLine.projectedStudLine);
                                    var leftSidePoint = sideLeftPlaneToAddPoints.Intersect(projectedStudLine.projectedStudLine);

                                    if (rightSidePoint != null && leftSidePoint != null)
                                    {
                                        var layDetailLine =
                                                (rightSidePoint.NewLine(leftSidePoint)) as Line;
                                        // Layout points are kept only if they fall inside the
                                        // plate's BP or the stud's BP; points outside both are
                                        // discarded.
                                        var layouts = detailsLayouter.GetDetailLayouts(layDetailLine);
                                        var nailingPoints = new List<XYZ>();
                                        foreach (var layout in layouts)
                                        {
                                            foreach (PointDetailInsertion layoutPoint in layout.LayoutPoints())
                                            {
                                                if (parsedPlate.ParsedBeam.BP.IsPointInside(layoutPoint.LayoutLocation
                                                    ) || projectedStudLine.studParsedBeam.BP
                                                        .IsPointInside(layoutPoint.LayoutLocation))
                                                {
                                                    nailingPoints.Add(layoutPoint.LayoutLocation);
                                                }
                                            }
                                        }

                                        // A pair with no surviving point adds nothing.
                                        if (!nailingPoints.IsNullOrEmptyIList())
                                        {if (isExterior)
                                            {
                                                rotatedPlatesNails.Add((plate, nailingPoints, plateNailingPlane, isExterior));
                                            }
                                            else
                                            {
                                                rotatedPlatesNailsNotExterior.Add((plate, nailingPoints, plateNailingPlane, isExterior));
                                            }
                                            
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The exterior group is inserted first; that insertion shifts FrameLayers, and the
                // interior insertion looks up the main frame's index again.
                if (!rotatedPlatesNails.IsNullOrEmptyIList())
                {
                    wup = AddNailingLayer(wup, rotatedPlatesNails, frameAnalyzerConfig);
                }
                if (!rotatedPlatesNailsNotExterior.IsNullOrEmptyIList())
                {
                    wup = AddNailingLayer(wup, rotatedPlatesNailsNotExterior, frameAnalyzerConfig);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(e.ToString());
            }
        }

        /// <summary>
        /// Every entry in a group shares one face, so the first entry's plane and isExterior stand
        /// for the whole group; the caller passes only non-empty lists. Returns the same wup,
        /// changed in place. Exceptions are traced, and since insertion is the last step, a failure
        /// leaves the layer out.
        /// </summary>
        private Wup AddNailingLayer(Wup wup, List<(Component plate, List<XYZ> nails, Plane plateNailingPlane, bool isExterior)> platesNails, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                var mainFrameLayerIndex = wup.FrameLayers.FindIndex(x => x.LayerType == LayerDesignationType.MainFrame);
                // The layer is a panel bounded by the nailing plane and sized to the wup's lx and
                // ly in millimetres.
                var nailingHostLayer=HostLayer.CreateLayerWithPanelComponentByBoundingPlanes(
                    wup.DocH.Doc,
                    wup.BP,
                    platesNails[0].plateNailingPlane,
                    "Plates Nailing",
                    MyUnit.ConvertToMillimetersFromApiWithRounding(wup.lx, _docH.Doc),
                    MyUnit.ConvertToMillimetersFromApiWithRounding(wup.ly, _docH.Doc),
                    180);
                nailingHostLayer.IsExteriorFromCore = platesNails[0].isExterior;


                foreach (var plateNails in platesNails)
                {
                    foreach (var nail in plateNails.nails)
                    {
                        // One single-nail operation is added per point, using the configured
                        // nailing device.
                        nailingHostLayer.Operations.Add(ComponentNailingHelperUtils.CreateSingleNailOperation(
                            _docH.Doc, wup.BP, 0, nail, frameAnalyzerConfig.AdvancedConfig.MainFrameConfig
                                .RotatedPlatesNailingSettings.NailingDeviceIndex));
                    }
                }

                // The layer takes over the main frame's parsed layer, so it shares the main
                // frame's PI and PE faces.
                nailingHostLayer.ParsedLayer = wup.FrameLayers[mainFrameLayerIndex].ParsedLayer;
                nailingHostLayer.LayerTypeFromConfig = FrameLayerType.Machining;
                nailingHostLayer.LayerType = LayerDesignationType.RotatedPlatesNailing;

             AddRotatedPlatesNailingLayer(wup,nailingHostLayer);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(e.ToString());
            }
            return wup;
        }

        /// <summary>
        /// Decides which face of the main frame layer the plate lies on. When PI and PE have the
        /// same normal, the interior plane is rebuilt with the normal reversed, so the two faces
        /// point opposite ways before they are compared. A table or top side matching the interior
        /// face wins, because that check runs first; a match on the exterior face sets isExterior;
        /// with no match, null is returned.
        /// </summary>
        private Plane DefinePlatesNailingPlane(IParsedBeam plate,HostLayer mainFrameLayer,out bool isExterior)
        {
            isExterior = false;
            var planeInterior = mainFrameLayer.ParsedLayer.PI;
            var planeExterior = mainFrameLayer.ParsedLayer.PE;
            if (planeExterior.Normal.AreEqual(planeInterior.Normal))
            {
                planeInterior = planeInterior.Origin.NewPlane(planeInterior.Normal.Negate());
            }
            if (plate.BP.TableSide.ArePlanesEqual(planeInterior) ||
                plate.BP.TopSide.ArePlanesEqual(planeInterior))
            {
                return planeInterior;
            }

            if (plate.BP.TableSide.ArePlanesEqual(planeExterior) ||
                plate.BP.TopSide.ArePlanesEqual(planeExterior))
            {
                isExterior = true;
                return planeExterior;
            }

            return null;

        }
        /// <summary>
        /// Inserts the layer at the main frame's index plus one if it is exterior, or minus one if
        /// it is interior. Example for exterior: with layers A(1), Main(2), B(3), the insert index
        /// is 2; the new layer takes B's 3, B becomes 4, and the list reads A, Main, Nail(3), B(4).
        /// </summary>
        private void AddRotatedPlatesNailingLayer(Wup wup,HostLayer nailingLayer)
        {
            var mainFrameLayerIndex = wup.FrameLayers.FindIndex(x => x.LayerType == LayerDesignationType.MainFrame);
            var mainFrameLayerDilatationCoefficient = nailingLayer.IsExteriorFromCore ? 1 : -1;
            var nailingLayerRecalculatedIndex = 1;
            var nailingLayerIndex = mainFrameLayerIndex + mainFrameLayerDilatationCoefficient;
            // This branch is reached only for an interior layer when the main frame is first or
            // absent: the layer goes to the front with index 1, and no other index is shifted.
            if (nailingLayerIndex < 0)
            {
                nailingLayer.RecalculatedLayerIndex=nailingLayerRecalculatedIndex;
                wup.FrameLayers.Insert(0,nailingLayer);
                return;
            }

            // Otherwise the layer takes the recalculated index of the layer it displaces; past the
            // end of the list (an exterior layer when the main frame is last), it keeps the value
            // it was created with.
            if (nailingLayerIndex < wup.FrameLayers.Count)
            {
                nailingLayer.RecalculatedLayerIndex = wup.FrameLayers[nailingLayerIndex].RecalculatedLayerIndex;
            }

            // Each layer on the nailing layer's side of the main frame moves up by one to make
            // room in the numbering.
            if (nailingLayer.IsExteriorFromCore)
            {
                for (int i = mainFrameLayerIndex + 1; i < wup.FrameLayers.Count; i++)
                {
                    wup.FrameLayers[i].RecalculatedLayerIndex++;
                }
                

            }
            else
            {
                for (int i = mainFrameLayerIndex - 1; i >= 0; i--)
                {
                    wup.FrameLayers[i].RecalculatedLayerIndex++;
                }
            }

            wup.FrameLayers.Insert(nailingLayerIndex,nailingLayer);

        }

        /// <summary>
        /// Adds a nailing layer with no nail operations on the requested face. A missing main frame
        /// layer makes the indexer throw, and a null plane skips the insert; in both cases nothing
        /// is added, and exceptions are only traced.
        /// </summary>
        public void AddVoidRotatedPlatesNailingLayer(Wup wup, bool isExterior)
        {
            try
            {
                var mainFrameLayerIndex = wup.FrameLayers.FindIndex(x => x.LayerType == LayerDesignationType.MainFrame);
            var mainFrameLayer= wup.FrameLayers[mainFrameLayerIndex];
            var rotatedPlatesNailingPlane = GetRotatedPlatesNailingPlaneByIsExterior(mainFrameLayer, isExterior);
            if (rotatedPlatesNailingPlane != null)
            {

                var nailingHostLayer = HostLayer.CreateLayerWithPanelComponentByBoundingPlanes(
                    wup.DocH.Doc,
                    wup.BP,
                    rotatedPlatesNailingPlane,
                    "Plates Nailing",
                    MyUnit.ConvertToMillimetersFromApiWithRounding(wup.lx, _docH.Doc),
                    MyUnit.ConvertToMillimetersFromApiWithRounding(wup.ly, _docH.Doc),
                    180);
                nailingHostLayer.IsExteriorFromCore = isExterior;

                nailingHostLayer.ParsedLayer = mainFrameLayer.ParsedLayer;
                nailingHostLayer.LayerTypeFromConfig = FrameLayerType.Machining;
                nailingHostLayer.LayerType = LayerDesignationType.RotatedPlatesNailing;
                AddRotatedPlatesNailingLayer(wup,nailingHostLayer);
            }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(e.ToString());
            }

        }
        /// <summary>
        /// Makes the same face choice as DefinePlatesNailingPlane, including the normal flip, but
        /// picks the face by the flag instead of by a plate; any exception yields null.
        /// </summary>
        private Plane GetRotatedPlatesNailingPlaneByIsExterior(HostLayer layer, bool isExterior)
        {
            Plane platesNailingPlane = null;
            try
            {
                var planeInterior = layer.ParsedLayer.PI;
                var planeExterior = layer.ParsedLayer.PE;
                if (planeExterior.Normal.AreEqual(planeInterior.Normal))
                {
                    planeInterior = planeInterior.Origin.NewPlane(planeInterior.Normal.Negate());
                }

                platesNailingPlane = isExterior ? planeExterior : planeInterior;
            }
            catch (Exception e)
            {

            }

            return platesNailingPlane;
        }
    }
}
