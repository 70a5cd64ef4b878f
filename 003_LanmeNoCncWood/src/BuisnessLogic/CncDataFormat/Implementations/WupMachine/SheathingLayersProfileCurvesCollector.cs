/*
 * Builds, for each paneling layer of a framed host, a trimming model that groups the layer's
 * outline into categories: bottom, top, left and right edges, openings, holes, cavities and
 * general extra curves, each ordered and turned clockwise for CNC output.
 * CollectTrimCurvesForAllLAyers drives the work; it calls OrderContourCurves to chain each outer
 * side, and optionally GetFreeInternalEdges to add inner sheet edges that lie along that side.
 * Results are cached per requested layer type and host UniqueId, so a later call for the same pair
 * returns the same list instance without recomputing.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// One instance holds its cache for its whole lifetime, so results stay valid only while the
    /// model they were taken from is unchanged.
    /// </summary>
    public class SheathingLayersProfileCurvesCollector
    {
        DocumentContainer _docH;
        public SheathingLayersProfileCurvesCollector(DocumentContainer docH)
        {
            this._docH = docH;
            // Field initializers run before the constructor body, so the document's short curve
            // tolerance always replaces the 0.0001 default given on the field.
            _tolerance = _docH.Doc.Application.ShortCurveTolerance;
        }
        double _tolerance = 0.0001;
        /// <summary>
        /// Outer key is the layerType argument passed to the collector, inner key is the host
        /// element UniqueId; each value is the full list built for that pair.
        /// </summary>
        Dictionary<LayerType, Dictionary<string, List<SheetLayerTrimmingCurve>>> _cachedCurvesByFrameHost = new Dictionary<LayerType, Dictionary<string, List<SheetLayerTrimmingCurve>>>();
        /// <summary>
        /// Returns one SheetLayerTrimmingCurve per paneling layer in the given order; layers of any
        /// other parsed type are skipped. An exception escaping the loop returns whatever was built
        /// before it, and that partial list is still cached if it is not empty.
        /// </summary>
        public List<SheetLayerTrimmingCurve> CollectTrimCurvesForAllLAyers(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedHost frame, List<HostLayer> layers, LayerType layerType, bool includeInternalFreeEdges)
        {
            List<SheetLayerTrimmingCurve> trimCurvesModels = new List<SheetLayerTrimmingCurve>();
            try
            {
                // Cache lookup happens before any geometry work, so the layers and
                // includeInternalFreeEdges passed on a repeat call for the same layer type and
                // host are ignored.
                if (_cachedCurvesByFrameHost.ContainsKey(layerType))
                {
                    if (_cachedCurvesByFrameHost[layerType].ContainsKey(frame.Frame.GetHostElement().UniqueId))
                    {
                        return _cachedCurvesByFrameHost[layerType][frame.Frame.GetHostElement().UniqueId];
                    }
                }

                foreach (var l in layers)
                {

                    {
                        if (l.ParsedLayer is ParsedLayerPaneling layer)
                        {
                            // Each layer gets its own analyzer settings derived from the shared
                            // configuration.
                            FrameAnalyzerConfiguration config = frameAnalyzerConfig.GetConfigForLayer(layer);
                            // The parsing plane of the first sub-layer serves as the layer plane,
                            // both for the arc orientation check on holes and for cutting the host
                            // bounding planes when there is no vector profile.
                            Plane layerPlane = layer.FirstLayer().CurvesParsingPlane;
                            SheetLayerTrimmingCurve trimmingCurve = new SheetLayerTrimmingCurve()
                            {
                                PanelingLayer = layer,
                                Layer = l,
                                LayerPlane = layerPlane,
                                LayerConfiguration = config,
                                LayerType = l.IsExteriorFromCore ? LayerType.ExteriorSurface : LayerType.InteriorSurface

                            };
                            // Every category below sits in its own try block, so a failure while
                            // building one category leaves the categories already filled and still
                            // goes on to the next.
                            if (layer.LayerMainContour is ProfileByVectors mainContour)
                            {

                                try
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.BottomSideWithoutInnerContourLoops))
                                    {

                                        // Bottom and top sides are chained along LeftToRight, left
                                        // and right sides along BottomToTop; the full side list is
                                        // used to find an unbroken chain, and the list without
                                        // inner loops decides which curves stay.
                                        List<Curve> curves = OrderContourCurves(mainContour.BottomSideWithoutInnerContourLoops, mainContour.BottomSide, frame.FrameVectors.LeftToRight);
                                        // Free internal edges are appended after the ordered outer
                                        // curves, so they come after the outline chain rather than
                                        // being merged into it.
                                        if (includeInternalFreeEdges)
                                        {
                                            List<Curve> freeInternalCurves = GetFreeInternalEdges(layer, frame, curves, LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Bottom);
                                            curves.AddRange(freeInternalCurves);
                                        }

                                        // The side curves go into the first loop list of the
                                        // category, keeping one side as a single sequence.
                                        trimmingCurve.ContourCurves[TrimCategoryEnum.CurveOfLayerAtBottom][0].AddRange(curves);
                                    }
                                }
                                catch
                                {

                                }
                                try
                                {

                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.TopSideWithoutInnerContourLoops))
                                    {

                                        List<Curve> curves = OrderContourCurves(mainContour.TopSideWithoutInnerContourLoops, mainContour.TopSide, frame.FrameVectors.LeftToRight);
                                        if (includeInternalFreeEdges)
                                        {
                                            List<Curve> freeInternalCurves = GetFreeInternalEdges(layer, frame, curves, LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Top);
                                            curves.AddRange(freeInternalCurves);
                                        }
                                        trimmingCurve.ContourCurves[TrimCategoryEnum.CurveOfLayerAtTop][0].AddRange(curves);
                                    }
                                }
                                catch
                                {

                                }
                                try
                                {

                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.LeftSideWithoutInnerContourLoops))
                                    {

                                        List<Curve> curves = OrderContourCurves(mainContour.LeftSideWithoutInnerContourLoops, mainContour.LeftSide, frame.FrameVectors.BottomToTop);
                                        if (includeInternalFreeEdges)
                                        {
                                            List<Curve> freeInternalCurves = GetFreeInternalEdges(layer, frame, curves, LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Left);
                                            curves.AddRange(freeInternalCurves);
                                        }
                                        trimmingCurve.ContourCurves[TrimCategoryEnum.CurveOfLayerAtLeft][0].AddRange(curves);
                                    }
                                }
                                catch
                                {

                                }
                                try
                                {

                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.RightSideWithoutInnerContourLoops))
                                    {

                                        List<Curve> curves = OrderContourCurves(mainContour.RightSideWithoutInnerContourLoops, mainContour.RightSide, frame.FrameVectors.BottomToTop);
                                        if (includeInternalFreeEdges)
                                        {
                                            List<Curve> freeInternalCurves = GetFreeInternalEdges(layer, frame, curves, LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Right);
                                            curves.AddRange(freeInternalCurves);
                                        }

                                        trimmingCurve.ContourCurves[TrimCategoryEnum.CurveOfLayerAtRight][0].AddRange(curves);
                                    }
                                }
                                catch
                                {

                                }
                                try
                                {

                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.InnerContourCurves))
                                    {

                                        foreach (List<Curve> curveLoop in mainContour.InnerContourCurves)
                                        {

                                            // Each inner loop goes through
                                            // CurveArrayUtils.ConnectecConnectedParallelCurves
                                            // before being oriented, and an empty result skips the
                                            // loop.
                                            List<Curve> connectedCurves = CurveArrayUtils.ConnectecConnectedParallelCurves(curveLoop);
                                            if (!CollectionUtils.IsNullOrEmptyIList(connectedCurves))
                                            {

                                                // Orientation starts from the lowest left point in
                                                // the frame's LeftToRight and BottomToTop axes, so
                                                // every opening begins at a comparable corner and
                                                // runs clockwise.
                                                List<Curve> clockwiseFlow = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(_docH.Doc, connectedCurves, frame.FrameVectors.LeftToRight, frame.FrameVectors.BottomToTop, _tolerance);

                                                // A shorter result means not every curve could be
                                                // chained; the retry uses the variant that also
                                                // allows a gap between curves.
                                                if (clockwiseFlow.Count != connectedCurves.Count)
                                                {
                                                    clockwiseFlow = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(_docH.Doc, connectedCurves, frame.FrameVectors.LeftToRight, frame.FrameVectors.BottomToTop, _tolerance);
                                                }
                                                // Only a loop that kept every curve is stored as an
                                                // opening; a loop that still loses curves after the
                                                // retry is dropped.
                                                if (clockwiseFlow.Count == connectedCurves.Count)
                                                {

                                                    trimmingCurve.ContourCurves[TrimCategoryEnum.OpeningByCurvesInLayer].Add(clockwiseFlow);
                                                }
                                            }
                                        }



                                    }
                                }
                                catch
                                {

                                }
                                try
                                {

                                    // Round loops become holes; a loop qualifies only if every
                                    // curve in it is an arc and an equal loop is not already
                                    // stored, so duplicate holes are added once.
                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.RoundLoops))
                                    {
                                        foreach (List<Curve> drillLoop in mainContour.RoundLoops)
                                        {

                                            if (!CollectionUtils.IsNullOrEmptyIList(drillLoop))
                                            {
                                                //is an arc
                                                if (drillLoop.All(x => x is Arc) && !trimmingCurve.ContourCurves[TrimCategoryEnum.Hole].Any(loop => loop.AreEqual(drillLoop)))
                                                {
                                                    //only arc
                                                    if (drillLoop.Count == 2)
                                                    {
                                                        // A two-arc loop is copied into a new list so that
                                                        // reversing it leaves the loop of the main contour
                                                        // unchanged.
                                                        var arc = drillLoop.Select(x => x).ToList();

                                                        //vazno je da smjer luka bude clockwise
                                                        if (!(drillLoop[0] as Arc).IsArcClocwise(layerPlane.Normal))
                                                        {
                                                            // Direction is judged from the first arc about the
                                                            // layer plane normal, and the whole loop is
                                                            // reversed, not just one arc.
                                                            arc = arc.RevereseCurves();
                                                        }
                                                        trimmingCurve.ContourCurves[TrimCategoryEnum.Hole].Add(arc);
                                                    }
                                                    else
                                                    {
                                                        List<Curve> connectedArcs = CurveArrayUtils.ConnectecConnectedParallelCurves(drillLoop);
                                                        if (!CollectionUtils.IsNullOrEmptyIList(connectedArcs))
                                                        {
                                                            // Loops of more than two arcs are merged and
                                                            // oriented like openings, but with the last argument
                                                            // false; a loop that loses curves is dropped.
                                                            List<Curve> clockwiseFlow = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(_docH.Doc, connectedArcs, frame.FrameVectors.LeftToRight, frame.FrameVectors.BottomToTop, _tolerance, false);
                                                            if (clockwiseFlow.Count == connectedArcs.Count)
                                                            {
                                                                trimmingCurve.ContourCurves[TrimCategoryEnum.Hole].Add(clockwiseFlow);
                                                            }
                                                        }
                                                    }


                                                }
                                            }
                                        }
                                    }



                                }
                                catch
                                {

                                }
                                try
                                {
                                    // Other closed loops become cavities, with the same merge,
                                    // orient and full-count check as openings but without the gap
                                    // retry.
                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.OtherClosedLoops))
                                    {
                                        foreach (List<Curve> curveLoop in mainContour.OtherClosedLoops)
                                        {

                                            List<Curve> connectedCurves = CurveArrayUtils.ConnectecConnectedParallelCurves(curveLoop);
                                            if (!CollectionUtils.IsNullOrEmptyIList(connectedCurves))
                                            {

                                                List<Curve> clockwiseFlow = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(_docH.Doc, connectedCurves, frame.FrameVectors.LeftToRight, frame.FrameVectors.BottomToTop, _tolerance);
                                                if (clockwiseFlow.Count == connectedCurves.Count)
                                                {
                                                    trimmingCurve.ContourCurves[TrimCategoryEnum.Cavity].Add(clockwiseFlow);


                                                }

                                            }
                                        }
                                    }

                                }
                                catch
                                {

                                }
                                try
                                {
                                    // Additional curves are merged but not ordered or oriented,
                                    // and go into the first list of the general host category.
                                    if (!CollectionUtils.IsNullOrEmptyIList(mainContour.AdditionalCurves))
                                    {
                                        List<Curve> additinalCurves = CurveArrayUtils.ConnectecConnectedParallelCurves(mainContour.AdditionalCurves);
                                        trimmingCurve.ContourCurves[TrimCategoryEnum.GeneralHost][0].AddRange(additinalCurves);
                                    }
                                }
                                catch
                                {

                                }
                            }
                            else
                            {
                                // Without a vector profile only the top and bottom categories get
                                // a line each, built from four corner points of host bounding
                                // planes cut by the layer plane; left, right and the loop
                                // categories stay as the model was created.
                                var cornerpoints = frame.BP.GetCornerPointsOfPlanesIntersectingPlane(layerPlane);

                                if (!CollectionUtils.IsNullOrEmptyIList(cornerpoints))
                                {
                                    var leftTop = cornerpoints[0];
                                    var leftDown = cornerpoints[1];
                                    var rightDown = cornerpoints[2];
                                    var rightTop = cornerpoints[3];

                                    // these are referent left and right on the host

                                    trimmingCurve.ContourCurves[TrimCategoryEnum.CurveOfLayerAtBottom][0].Add(leftTop.NewLine(rightTop, true));
                                    trimmingCurve.ContourCurves[TrimCategoryEnum.CurveOfLayerAtTop][0].Add(leftDown.NewLine(rightDown, true));

                                }
                            }

                            // A model is added even when every category stayed empty, so the count
                            // of models follows the count of paneling layers.
                            trimCurvesModels.Add(trimmingCurve);
                        }
                    }
                }
            }
            catch (Exception)
            {


            }

            try
            {
                // An empty result is never cached, so a host without paneling layers is collected
                // again on every call.
                if (!CollectionUtils.IsNullOrEmptyIList(trimCurvesModels))
                {
                    // The first result for a layer type creates its inner dictionary; later
                    // results for the same host overwrite the earlier entry.
                    if (!_cachedCurvesByFrameHost.ContainsKey(layerType))
                    {
                        _cachedCurvesByFrameHost.Add(layerType, new Dictionary<string, List<SheetLayerTrimmingCurve>>());
                        _cachedCurvesByFrameHost[layerType].Add(frame.Frame.GetHostElement().UniqueId, trimCurvesModels);
                    }
                    else
                    {
                        if (!_cachedCurvesByFrameHost[layerType].ContainsKey(frame.Frame.GetHostElement().UniqueId))
                        {
                            _cachedCurvesByFrameHost[layerType].Add(frame.Frame.GetHostElement().UniqueId, trimCurvesModels);
                        }
                        else
                            _cachedCurvesByFrameHost[layerType][frame.Frame.GetHostElement().UniqueId] = trimCurvesModels;
                    }
                }
            }
            catch
            {


            }
            return trimCurvesModels;
        }

        /// <summary>
        /// Finds straight edges of individual sheets that face the given side of the frame but do
        /// not lie on the layer outline, its closed loops or the main framing profile. These are
        /// the inner sheet joints along that side, returned in the order the parts are listed.
        /// </summary>
        private List<Curve> GetFreeInternalEdges(ParsedLayerPaneling layer, IParsedHost frame, List<Curve> alreadyIncludedCurves, LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition position)
        {
            // Interior layers look along the opposite normal, so part sides are judged from the
            // face of the layer that points away from the core.
            var normal = frame.FrameVectors.Normal;
            if (!layer.IsExteriorFromCore())
            {
                normal = normal.Negate();


            }

            // The part analysis info built here supplies, per sheet, the edges grouped by side and
            // marked as inner or outer by profile.
            var infoBuilderForSheath = LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.PartsAnalysisInfoBuilder.Create(frame.FrameVectors).SetAnalysisNormal(normal);
            var partInfoQ = infoBuilderForSheath.Build(layer.LayerParts(), true);

            List<Curve> curvesFound = new List<Curve>();
            // All overlap tests below compare curves after projection onto the front bounding
            // plane of the host, so layers at different depths can match each other.
            Plane projectionPlane = frame.BP.Front;
            XYZ sideNormal = null;
            XYZ sideDirection = null;
            // sideNormal points outward from the requested side and sideDirection runs along it;
            // for Left the normal is minus LeftToRight and the direction BottomToTop. Any other
            // position leaves both null and the method returns an empty list.
            switch (position)
            {
                case LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Left:
                    sideNormal = -(frame.FrameVectors.LeftToRight);
                    sideDirection = frame.FrameVectors.BottomToTop;
                    break;
                case LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Right:
                    sideNormal = frame.FrameVectors.LeftToRight;
                    sideDirection = frame.FrameVectors.BottomToTop;
                    break;
                case LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Top:
                    sideNormal = frame.FrameVectors.BottomToTop;
                    sideDirection = frame.FrameVectors.LeftToRight;
                    break;
                case LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame.EdgePosition.Bottom:
                    sideNormal = -frame.FrameVectors.BottomToTop;
                    sideDirection = frame.FrameVectors.LeftToRight;
                    break;
            }
            var layerProfile = layer.LayerMainContour;
            // Only the first framing layer of the host counts; if there is none, the two framing
            // checks below are skipped and do not reject edges.
            var mainframeLayer = frame.ParsedLayers.FirstOrDefault(la => la is IParsedFramingLayer) as IParsedFramingLayer;
            ProfileByVectors mainframeProfile = mainframeLayer?.ProfileContour;
            if (sideNormal != null && sideDirection != null)
            {
                foreach (var pi in partInfoQ)
                {
                    // First filter keeps general line edges that lie, within 0.017, on the sheet's
                    // bounding plane closest to the side normal; sheets are matched to parts by
                    // element Id.
                    var edges = pi.ProfileModel.GetParticularPartSideInfo(position).Edges?.
                    Where(e =>
                    {
                        if (e.EdgeType == PartEdgeType.General)
                        {
                            if (e.EdgeCurve is Line edgeLine)
                            {
                                var sheathModel = layer.Sheets.FirstOrDefault(s => s.E.Id == pi.Part.Id);
                                var closestPlaneOnPanelingLayer = sheathModel == null ? null : BoundingPlanesUtils.GetBoundingPlaneClosestToDirection(sheathModel.BP, sideNormal);

                                if (PlaneUtils.IsCurveOnPlane(closestPlaneOnPanelingLayer, e.EdgeCurve, 0.017))
                                {
                                    return true;
                                }
                            }
                        }

                        return false;
                    }).ToList();
                    // A part with no edge list for this side is skipped; an empty list simply adds
                    // nothing.
                    if (edges == null)
                    {
                        continue;
                    }

                    var newCurves = edges.Where(e =>
                    {

                        // The cast to Line holds because the first filter kept only line edges;
                        // edges across the side direction are dropped here.
                        if ((e.EdgeCurve as Line).Direction.AreParallel(sideDirection))
                        {
                            // Each check projects both curves onto the front plane and uses a
                            // 0.001 tolerance, so an edge is rejected if it lies on any curve
                            // already in the side chain, on the layer outline, on the layer's
                            // closed loops, or on the framing profile and its loops.
                            if (!alreadyIncludedCurves.Any(o => e.EdgeCurve.CurveProjectionOnPlane(projectionPlane).IsOnCurve(o.CurveProjectionOnPlane(projectionPlane), 0.001)))
                            {
                                if (!layerProfile.AllProfileCurves.Any(cl => e.EdgeCurve.CurveProjectionOnPlane(projectionPlane).IsOnCurve(cl.CurveProjectionOnPlane(projectionPlane), 0.001)))
                                {
                                    if (!layerProfile.OtherClosedLoops.SelectMany(l => l).Any(cl => e.EdgeCurve.CurveProjectionOnPlane(projectionPlane).IsOnCurve(cl.CurveProjectionOnPlane(projectionPlane), 0.001)))
                                    {
                                        if (mainframeProfile==null|| !mainframeProfile.AllProfileCurves.Any(cl => e.EdgeCurve.CurveProjectionOnPlane(projectionPlane).IsOnCurve(cl.CurveProjectionOnPlane(projectionPlane), 0.001)))
                                        {

                                            if (mainframeProfile == null ||!mainframeProfile.OtherClosedLoops.SelectMany(l => l).Any(cl => e.EdgeCurve.CurveProjectionOnPlane(projectionPlane).IsOnCurve(cl.CurveProjectionOnPlane(projectionPlane), 0.001)))
                                            {
                                                // After all overlap checks pass, only edges that the
                                                // profile marks as inner are returned.
                                                return e.EdgePositionByProfile == PartEdgePosition.Inner;

                                            }
                                        }

                                    }
                                }
                            }
                        }
                        return false;
                    });
                    curvesFound.AddRange(newCurves.Select(e => e.EdgeCurve));

                }
            }

            return curvesFound;
        }

        /// <summary>
        /// Chains the whole side into one ordered run and then keeps only the curves that are not
        /// part of inner contour loops. The count of the full side, taken before any reordering, is
        /// the measure of whether chaining used every curve.
        /// </summary>
        private List<Curve> OrderContourCurves(List<Curve> sideWithoutInnerCotourLoops, List<Curve> allSide, XYZ orderDir)
        {
            // Curves are cloned so that sorting and loop search never reorder the lists held by
            // the profile.
            List<Curve> result = allSide.Select(x => x.Clone()).ToList();
            int func = result.Count;

            result = CurveArrayUtils.OrderCurvesByDirection(result, orderDir);
            // The loop search starts from the first curve in orderDir; for a bottom side that is
            // its leftmost curve.
            result = CurvesAnalyzer.FindContourLoop(result[0], result, _tolerance);
            // If the chain from the leftmost curve is short, the search is repeated on a fresh
            // clone in original order, starting from its last curve.
            if (func != result.Count)
            {
                result = allSide.Select(x => x.Clone()).ToList();
                result = CurvesAnalyzer.FindContourLoop(result.Last(), result, _tolerance);
            }
            // When both attempts miss curves, the result falls back to the side without inner
            // loops, merged but not chained.
            if (func != result.Count)
            {
                result = CurveArrayUtils.ConnectecConnectedParallelCurves(sideWithoutInnerCotourLoops);
            }
            else
            {
                // After a full chain, curves are removed unless they match a side curve without
                // inner loops in either direction within 0.0001. For example, a chain of five
                // where two belong to an opening keeps the other three in chain order before
                // merging.
                result.RemoveAll(x => !sideWithoutInnerCotourLoops.Any(c => c.AreEqualInAnyDirection(x, 0.0001)));
                result = CurveArrayUtils.ConnectecConnectedParallelCurves(result);

            }

            return result;
        }



    }
}
