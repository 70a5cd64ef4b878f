/*
 * Turns the trim curves of sheathing layers into protected-area machining operations and appends
 * them to each layer's Operations list. CreateBlockedAreasForLayers gets trim curves from the
 * collector set through SetSheatingLayersProfileCurvesCollector. It reads offsets per trimming
 * type from each layer's configuration and sends the inner, round, side and internal curve groups
 * to one of three builders. Each builder returns rectangle outlines as curves, plus operations
 * that start with a protected-area header from the analyzer set through SetOperationsAnalyzer,
 * followed by one point operation per corner ending back at the first corner. Both setters must be
 * called after New and before CreateBlockedAreasForLayers. That method catches and drops every
 * exception, so a failure yields fewer or no operations rather than an error.
 */
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Utilities;
using LanmeNo.CncWood.ExporterConfiguration;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    public class BlockedAreaCreator
    {
        /// <summary>
        /// Holds the document whose Doc is passed to every point-operation calculation; it is set
        /// once by the private constructor.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Must be set through SetSheatingLayersProfileCurvesCollector before
        /// CreateBlockedAreasForLayers runs; if it is still null, the collection call throws inside
        /// the outer try and no operations are added.
        /// </summary>
        private SheathingLayersProfileCurvesCollector _sheathingLayersProfileCurvesCollector;
        /// <summary>
        /// Must be set through SetOperationsAnalyzer before any builder runs, since every builder
        /// calls it for the header operation and for each corner point.
        /// </summary>
        private ComponentOperationsAnalyzer _operationsAnalyzer;

        /// <summary>
        /// Private, so instances come from New, which lets the setters be chained straight after
        /// it.
        /// </summary>
        private BlockedAreaCreator(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Starts a chain such as
        /// New(doc).SetSheatingLayersProfileCurvesCollector(c).SetOperationsAnalyzer(a); both
        /// setters return this same instance.
        /// </summary>
        public static BlockedAreaCreator New(DocumentContainer docH) => new BlockedAreaCreator(docH);

        /// <summary>
        /// Replaces any earlier collector and returns this instance so calls can be chained.
        /// </summary>
        public BlockedAreaCreator SetSheatingLayersProfileCurvesCollector(SheathingLayersProfileCurvesCollector sheathingLayersProfileCurvesCollector)
        {
            _sheathingLayersProfileCurvesCollector = sheathingLayersProfileCurvesCollector;
            return this;
        }

        /// <summary>
        /// Replaces any earlier analyzer and returns this instance for chaining; the analyzer is
        /// shared by all three builder methods.
        /// </summary>
        public BlockedAreaCreator SetOperationsAnalyzer(ComponentOperationsAnalyzer operationsAnalyzer)
        {
            _operationsAnalyzer = operationsAnalyzer;
            return this;
        }

        /// <summary>
        /// Adds blocked-area operations to each trimmed layer returned by the collector. The six
        /// offsets from the layer config decide which curve groups get blocked areas and how far
        /// those areas reach; a group whose offset is zero is skipped. Operations for one layer are
        /// gathered first and added to item.Layer.Operations only after all its groups are done.
        /// </summary>
        public void CreateBlockedAreasForLayers(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedHost frame,
            List<HostLayer> layers, LayerType layerType)
        {
            // Catches every exception, so an error while handling one layer ends the loop: earlier
            // layers keep their operations, while that layer and all later ones get none.
            try
            {
                // The last argument tells the collector whether Core.Material is steel.
                List<SheetLayerTrimmingCurve> sheetLayerTrimmingCurves = _sheathingLayersProfileCurvesCollector.CollectTrimCurvesForAllLAyers(frameAnalyzerConfig, frame, layers, layerType, Core.Material == Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel);
                // A null or empty result adds nothing and the method returns normally.
                if (!CollectionUtils.IsNullOrEmptyIList(sheetLayerTrimmingCurves))
                {
                    foreach (SheetLayerTrimmingCurve item in sheetLayerTrimmingCurves)
                    {
                        // Each lookup picks the config item for one trimming type. Standard serves
                        // inner loops, Right serves arc-only and round loops, Internal serves
                        // inner side loops, Extra serves top and bottom sides, Left serves the
                        // left and right sides, and ExtraCollector serves internal curves.
                        var bAStd = item.LayerConfiguration.AdvancedConfig.SheethingBlockedArea.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Standard);
                        var bAExt = item.LayerConfiguration.AdvancedConfig.SheethingBlockedArea.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Extra);
                        var bALeft = item.LayerConfiguration.AdvancedConfig.SheethingBlockedArea.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Left);
                        var bARight = item.LayerConfiguration.AdvancedConfig.SheethingBlockedArea.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Right);
                        var bAInternal = item.LayerConfiguration.AdvancedConfig.SheethingBlockedArea.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Internal);
                        var bAExtCollector = item.LayerConfiguration.AdvancedConfig.SheethingBlockedArea.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.ExtraCollector);

                        // Offsets are read per sheathing position, so one config can give
                        // different offsets to layers at different indexes from the core; the
                        // first layer of the paneling layer supplies that index.
                        var index = item.PanelingLayer.FirstLayer().SheathinIndexFromCore;

                        // Skips the layer entirely when all six offsets equal zero under
                        // IsDoublesEqual, so no trimming info is built for a layer that could get
                        // no blocked area.
                        if (!bAStd.GetBlockedAreaOffset(index).IsDoublesEqual(0.0) || !bAExt.GetBlockedAreaOffset(index).IsDoublesEqual(0.0) ||
                            !bALeft.GetBlockedAreaOffset(index).IsDoublesEqual(0.0) || !bARight.GetBlockedAreaOffset(index).IsDoublesEqual(0.0) ||
                            !bAInternal.GetBlockedAreaOffset(index).IsDoublesEqual(0.0) || !bAExtCollector.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                        {
                            // Layer type and plane are copied from the item before Convert runs;
                            // the builders read LayerType for the depth sign and LayerPlane to
                            // place the corners.
                            SheetLayersCombinedTrimmingInfo sheetLayersCombinedTrimmingInfo = new SheetLayersCombinedTrimmingInfo();
                            sheetLayersCombinedTrimmingInfo.LayerType = item.LayerType;
                            sheetLayersCombinedTrimmingInfo.LayerPlane = item.LayerPlane;
                            sheetLayersCombinedTrimmingInfo.Convert(item);
                            // Collects operations from all groups of this layer; each builder
                            // result keeps its own header, so results are appended whole.
                            List<ComponentOperation> composedOperations = new List<ComponentOperation>();

                            // Inner loops made only of arcs use the Right offset when it is
                            // non-zero. Every other inner loop, including an arc-only loop whose
                            // Right offset is zero, uses the Standard offset and is skipped when
                            // that is zero too.
                            if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.InnerLoopsCurves))
                            {
                                foreach (var loop in sheetLayersCombinedTrimmingInfo.InnerLoopsCurves)
                                {
                                    //if inner loop should be drilled
                                    if (loop.All(c => c.TrimCurve is Arc) && !bARight.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                                    {
                                        (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreaForInnerLoop(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, loop, frame, bARight.GetBlockedAreaOffset(index));

                                        // Count > 1 keeps only results with at least one point
                                        // after the header; a builder that failed or found no
                                        // corners returns just the header and is dropped here.
                                        if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                        {
                                            composedOperations.AddRange(protectedAreaOperations);
                                        }
                                    }
                                    else
                                    {
                                        //is created for inner loop
                                        if (!bAStd.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                                        {
                                            (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreaForInnerLoop(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, loop, frame, bAStd.GetBlockedAreaOffset(index));

                                            if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                            {
                                                composedOperations.AddRange(protectedAreaOperations);
                                            }
                                        }
                                    }
                                }
                            }

                            // created for round loop
                            if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.RoundLoopsCurves)
                                && !bARight.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                            {

                                // Round loops run only when the Right offset is non-zero, and
                                // every one of them uses that offset, whichever builder handles
                                // it.
                                foreach (var loop in sheetLayersCombinedTrimmingInfo.RoundLoopsCurves)
                                {
                                    // The first curve's arc center is the reference: a loop whose
                                    // arcs all share it is treated as one drill hole and only its
                                    // first arc is passed on, otherwise the loop gets a bounding
                                    // rectangle like an inner loop. A curve that is not an arc
                                    // gives null from the cast, and the access to its center then
                                    // throws into the outer catch.
                                    Arc firstArc = loop[0].TrimCurve as Arc;

                                    //if round loop has drill hole
                                    if (loop.All(arc => (arc.TrimCurve as Arc).Center.ArePointsEqual(firstArc.Center)))
                                    {
                                        (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreaForDrillHole(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, loop[0], frame, bARight.GetBlockedAreaOffset(index));

                                        if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                        {
                                            composedOperations.AddRange(protectedAreaOperations);
                                        }

                                    }
                                    //else the round loop is built as inner loop
                                    else
                                    {
                                        (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreaForInnerLoop(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, loop, frame, bARight.GetBlockedAreaOffset(index));

                                        if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                        {
                                            composedOperations.AddRange(protectedAreaOperations);
                                        }
                                    }
                                }
                            }

                            // created for inner side loop
                            if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.InnerSideLoopsCurves) && !bAInternal.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                            {
                                // Inner side loops need a non-zero Internal offset.
                                foreach (var loop in sheetLayersCombinedTrimmingInfo.InnerSideLoopsCurves)
                                {
                                    // With MergeCloseLoopBlockedAreas set, the whole loop gets one
                                    // bounding rectangle; otherwise each curve of the loop gets
                                    // its own band, so a loop of four curves yields four outlines.
                                    if (item.LayerConfiguration.AdvancedConfig.SheethingBlockedArea.MergeCloseLoopBlockedAreas)
                                    {
                                        (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreaForInnerLoop(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, loop, frame, bAInternal.GetBlockedAreaOffset(index));

                                        if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                        {
                                            composedOperations.AddRange(protectedAreaOperations);
                                        }
                                    }
                                    else
                                    {
                                        (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreasForSeparateCurves(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, loop, frame, bAInternal.GetBlockedAreaOffset(index));

                                        if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                        {
                                            composedOperations.AddRange(protectedAreaOperations);
                                        }
                                    }
                                }

                            }

                            // created for bottom side loop
                            try
                            {
                                // Top and bottom sides share the Extra offset, and only the first
                                // curve group of each list is used. An exception here is swallowed
                                // by the local catch, which skips whatever of the two sides
                                // remains but lets the later groups run.
                                if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.BottomSideCurves) && !bAExt.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                                {
                                    (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreasForSeparateCurves(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, sheetLayersCombinedTrimmingInfo.BottomSideCurves[0], frame, bAExt.GetBlockedAreaOffset(index));

                                    if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                    {
                                        composedOperations.AddRange(protectedAreaOperations);
                                    }
                                }

                                // created for top side loop
                                if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.TopSideCurves) && !bAExt.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                                {
                                    (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreasForSeparateCurves(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, sheetLayersCombinedTrimmingInfo.TopSideCurves[0], frame, bAExt.GetBlockedAreaOffset(index));

                                    if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                    {
                                        composedOperations.AddRange(protectedAreaOperations);
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // created for left side loop
                            try
                            {
                                // Both side groups read the Left offset and share one try, so a
                                // failure on the left side also skips the right side.
                                if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.LeftSidesCurves) && !bALeft.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                                {
                                    (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreasForSeparateCurves(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, sheetLayersCombinedTrimmingInfo.LeftSidesCurves[0], frame, bALeft.GetBlockedAreaOffset(index));

                                    if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                    {
                                        composedOperations.AddRange(protectedAreaOperations);
                                    }
                                }

                                // created for right side loop
                                if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.RightSidesCurves) && !bALeft.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                                {
                                    (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreasForSeparateCurves(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, sheetLayersCombinedTrimmingInfo.RightSidesCurves[0], frame, bALeft.GetBlockedAreaOffset(index));

                                    if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                    {
                                        composedOperations.AddRange(protectedAreaOperations);
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // created for internal curves
                            try
                            {
                                // Internal curves use the ExtraCollector offset; as with the
                                // sides, only the first group of the list is turned into bands.
                                if (!CollectionUtils.IsNullOrEmptyIList(sheetLayersCombinedTrimmingInfo.InternalCurves) && !bAExtCollector.GetBlockedAreaOffset(index).IsDoublesEqual(0.0))
                                {
                                    (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) = CreateBlockedAreasForSeparateCurves(item.LayerConfiguration, sheetLayersCombinedTrimmingInfo, sheetLayersCombinedTrimmingInfo.InternalCurves[0], frame, bAExtCollector.GetBlockedAreaOffset(index));

                                    if (!CollectionUtils.IsNullOrEmptyIList(protectedAreaOperations) && protectedAreaOperations.Count > 1)
                                    {
                                        composedOperations.AddRange(protectedAreaOperations);
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // A layer whose groups gave no kept results is left untouched.
                            if (!CollectionUtils.IsNullOrEmptyIList(composedOperations))
                            {
                                // Appends after the layer's existing operations without clearing
                                // them.
                                item.Layer.Operations.AddRange(composedOperations);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Created closed Loop that match drill hole 
        /// </summary>
        /// <param name="frameAnalyzerConfig"></param>
        /// <param name="combinedL"></param>
        /// <param name="drillArc"></param>
        /// <param name="frame"></param>
        /// <param name="blockedAreaOffset"></param>
        /// <returns></returns>
        public (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) CreateBlockedAreaForDrillHole(FrameAnalyzerConfiguration frameAnalyzerConfig, SheetLayersCombinedTrimmingInfo combinedL, CurveAndLayers drillArc, IParsedHost frame, double blockedAreaOffset)
        {
            // Draws a square around the hole's first arc, with each side 2 × (radius +
            // blockedAreaOffset) long and aligned to the frame's LeftToRight and BottomToTop
            // vectors. Example: radius 10 and offset 5 give a half side of 15, so each corner sits
            // 15 from the center along both vectors and the square is 30 by 30.
            List<List<Curve>> allCurvesBA = new List<List<Curve>>();
            // The header is created before the try, so an analyzer failure here reaches the
            // caller; any later failure returns what was built so far, which is at least the
            // header.
            List<ComponentOperation> allOperationsBA = new List<ComponentOperation> { _operationsAnalyzer.CreateProtectedAreaOperation() };

            try
            {
                // Depth sign is +1 when the frame is exported flipped and the layer is not a
                // floor, and −1 otherwise; every point operation multiplies the curve depth by it,
                // so a depth of 12 becomes −12 in the unflipped case.
                int isHorizontalDepth = (frame.ExportFlipped && combinedL.LayerType != LayerType.Floor) ? 1 : -1; // For Above/Below the Depths are sametream to Vectors

                // A trim curve that is not an arc gives null here, the radius read below throws,
                // and the catch returns only the header, which the caller drops.
                Arc loopArc = drillArc.TrimCurve as Arc;

                // drill radius + blockedAreaOffset
                double totalRedius = loopArc.Radius + blockedAreaOffset;

                // create bottom point 
                XYZ bottomHostCornerOriginalPoint = loopArc.Center + frame.Frame.GetFrameVectors().BottomToTop.Negate() * totalRedius;
                // create upper point
                XYZ upperHostCornerOriginalPoint = loopArc.Center + frame.Frame.GetFrameVectors().BottomToTop * totalRedius;

                // create bottomLeft point 
                XYZ bottomLeftCornerOriginalPoint = bottomHostCornerOriginalPoint + frame.Frame.GetFrameVectors().LeftToRight.Negate() * totalRedius;
                // create upper left point
                XYZ upperLeftCornerOriginalPoint = upperHostCornerOriginalPoint + frame.Frame.GetFrameVectors().LeftToRight.Negate() * totalRedius;
                // create upper right point
                XYZ upperRightCornerOriginalPoint = upperHostCornerOriginalPoint + frame.Frame.GetFrameVectors().LeftToRight * totalRedius;
                // create corner point
                XYZ cornerPoint = bottomHostCornerOriginalPoint + frame.Frame.GetFrameVectors().LeftToRight * totalRedius;

                // The outline runs bottom-left, top-left, top-right, bottom-right and back to the
                // start, so it is closed; cornerPoint is the bottom-right corner.
                List<Curve> oneLoop = new List<Curve>
                            {
                                bottomLeftCornerOriginalPoint.NewLine(upperLeftCornerOriginalPoint),
                                upperLeftCornerOriginalPoint.NewLine(upperRightCornerOriginalPoint),
                                upperRightCornerOriginalPoint.NewLine(cornerPoint),
                                cornerPoint.NewLine(bottomLeftCornerOriginalPoint)
                            };

                allCurvesBA.Add(oneLoop);

                // The five point operations trace the corners in the outline's order and repeat
                // the first corner to close the path, all at the drill curve's signed depth with a
                // final argument of 0.
                allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, bottomLeftCornerOriginalPoint, frame.BP, isHorizontalDepth * drillArc.Depth, 0));
                allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, upperLeftCornerOriginalPoint, frame.BP, isHorizontalDepth * drillArc.Depth, 0));
                allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, upperRightCornerOriginalPoint, frame.BP, isHorizontalDepth * drillArc.Depth, 0));
                allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, cornerPoint, frame.BP, isHorizontalDepth * drillArc.Depth, 0));
                allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, bottomLeftCornerOriginalPoint, frame.BP, isHorizontalDepth * drillArc.Depth, 0));
            }
            catch
            {
            }

            return (allCurvesBA, allOperationsBA);
        }

        /// <summary>
        /// Created closed Loop with offset from inner curves
        /// </summary>
        /// <param name="frameAnalyzerConfig"></param>
        /// <param name="combinedL"></param>
        /// <param name="innerLoop"></param>
        /// <param name="frame"></param>
        /// <param name="blockedAreaOffset"></param>
        /// <returns></returns>
        public (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) CreateBlockedAreaForInnerLoop(FrameAnalyzerConfiguration frameAnalyzerConfig, SheetLayersCombinedTrimmingInfo combinedL, List<CurveAndLayers> innerLoop, IParsedHost frame, double blockedAreaOffset)
        {
            // Builds one rectangle around all points of the loop's curves, grows it by
            // blockedAreaOffset, and cuts it with the layer plane to get its corners.
            List<List<Curve>> allCurvesBA = new List<List<Curve>>();
            List<ComponentOperation> allOperationsBA = new List<ComponentOperation> { _operationsAnalyzer.CreateProtectedAreaOperation() };

            try
            {
                // The bounding planes are built from every point of the loop's trim curves
                // together with the frame vectors.
                var boundingPlanes = BoundingPlanesUtils.CreateBoundingPlanes(innerLoop.Select(x => x.TrimCurve).ToList().GetAllPointsOfCurves(true), frame.FrameVectors);

                // A null or empty set of planes leaves only the header, which the caller discards.
                if (boundingPlanes != null && boundingPlanes.NotEmpty)
                {
                    int isHorizontalDepth = (frame.ExportFlipped && combinedL.LayerType != LayerType.Floor) ? 1 : -1; // For Above/Below the Depths are sametream to Vectors
                    //offset plans
                    boundingPlanes.Top = PlaneUtils.NewPlane(boundingPlanes.Top.Normal, boundingPlanes.Top.Origin + boundingPlanes.Top.Normal * blockedAreaOffset);
                    // Each of the four side planes keeps its normal and has its origin moved
                    // blockedAreaOffset along that normal, so the same offset is applied on every
                    // side.
                    boundingPlanes.Bottom = PlaneUtils.NewPlane(boundingPlanes.Bottom.Normal, boundingPlanes.Bottom.Origin + boundingPlanes.Bottom.Normal * blockedAreaOffset);
                    boundingPlanes.Left = PlaneUtils.NewPlane(boundingPlanes.Left.Normal, boundingPlanes.Left.Origin + boundingPlanes.Left.Normal * blockedAreaOffset);
                    boundingPlanes.Right = PlaneUtils.NewPlane(boundingPlanes.Right.Normal, boundingPlanes.Right.Origin + boundingPlanes.Right.Normal * blockedAreaOffset);

                    // These are the corners where the shifted planes meet the layer plane. The
                    // next lines read them as bottom-left, bottom-right, top-right and top-left,
                    // so fewer than four points throws and leaves only the header.
                    List<XYZ> allIntersectPoints = boundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(combinedL.LayerPlane);

                    if (!CollectionUtils.IsNullOrEmptyIList(allIntersectPoints))
                    {
                        XYZ bottomLeftCornerPoint = allIntersectPoints[0];
                        XYZ bottomRightCornerPoint = allIntersectPoints[1];
                        XYZ topRightCornerPoint = allIntersectPoints[2];
                        XYZ topLeftCornerPoint = allIntersectPoints[3];

                        // The outline runs bottom-left, bottom-right, top-right, top-left and back
                        // to bottom-left.
                        List<Curve> oneLoop = new List<Curve>
                            {
                                bottomLeftCornerPoint.NewLine(bottomRightCornerPoint),
                                bottomRightCornerPoint.NewLine(topRightCornerPoint),
                                topRightCornerPoint.NewLine(topLeftCornerPoint),
                                topLeftCornerPoint.NewLine(bottomLeftCornerPoint),
                            };

                        allCurvesBA.Add(oneLoop);

						// The whole rectangle uses the first curve's depth with the same sign rule
						// as the drill-hole builder, and the fifth operation returns to the first
						// corner.
						allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, bottomLeftCornerPoint, frame.BP, isHorizontalDepth * innerLoop[0].Depth, 0));
						allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, bottomRightCornerPoint, frame.BP, isHorizontalDepth * innerLoop[0].Depth, 0));
						allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, topRightCornerPoint, frame.BP, isHorizontalDepth * innerLoop[0].Depth, 0));
						allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, topLeftCornerPoint, frame.BP, isHorizontalDepth * innerLoop[0].Depth, 0));
						allOperationsBA.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, bottomLeftCornerPoint, frame.BP, isHorizontalDepth * innerLoop[0].Depth, 0));
                    }
                }
            }
            catch
            {
            }

            return (allCurvesBA, allOperationsBA);
        }

		/// <summary>
		/// Created closed Loops with offset from curves that not orthogonal to each other
		/// </summary>
		/// <param name="frameAnalyzerConfig"></param>
		/// <param name="combinedL"></param>
		/// <param name="curves"></param>
		/// <param name="frame"></param>
		/// <param name="blockedAreaOffset"></param>
		/// <returns></returns>
		public (List<List<Curve>> protectedAreaCurves, List<ComponentOperation> protectedAreaOperations) CreateBlockedAreasForSeparateCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, SheetLayersCombinedTrimmingInfo combinedL, List<CurveAndLayers> curves, IParsedHost frame, double blockedAreaOffset)
        {
            // Gives every curve its own band: the curve is lengthened by LenthenCurve with
            // blockedAreaOffset for both ends, copied once to each side at blockedAreaOffset, and
            // the two copies are joined into a four-line outline.
            List<List<Curve>> allCurvesBA = new List<List<Curve>>();
            // Unlike the other builders, this list starts empty; each curve adds its own header
            // and points, so the result holds one header-led sequence per curve, and an empty
            // input gives an empty list that the caller skips.
            List<ComponentOperation> allOperationsBA = new List<ComponentOperation>();

            try
            {
                // An exception on one curve ends the loop; bands already finished are returned,
                // and the failing curve's outline may be in allCurvesBA while its operations are
                // not.
                foreach (var curveAndLayer in curves)
                {
                    var oneCurveOperations = new List<ComponentOperation> { _operationsAnalyzer.CreateProtectedAreaOperation() };

					int isHorizontalDepth = (frame.ExportFlipped && combinedL.LayerType != LayerType.Floor) ? 1 : -1; // For Above/Below the Depths are sametream to Vectors

					// Works on a clone so the trim curve held in curveAndLayer stays as it was.
					Curve offsetedCurve1 = curveAndLayer.TrimCurve.Clone().LenthenCurve(blockedAreaOffset, blockedAreaOffset);

                    XYZ offsetCurveDirection = offsetedCurve1.Direction();

                    // Offset
                    var RightAngleRotation = Transform.CreateRotation(frame.FrameVectors.Normal, Math.PI * 0.5);
                    // Rotating the curve direction a quarter turn about the frame normal gives a
                    // vector across the curve within the frame plane.
                    XYZ offsetDirection = RightAngleRotation.OfVector(offsetCurveDirection);
                    Transform offetstTransform1 = Transform.CreateTranslation(offsetDirection * blockedAreaOffset);

                    // The two translations are opposite, so the copies lie on both sides of the
                    // curve, 2 × blockedAreaOffset apart when the direction is a unit vector; an
                    // offset of 5 gives a band 10 wide.
                    Transform offetstTransform2 = Transform.CreateTranslation(offsetDirection.Negate() * blockedAreaOffset);

                    Curve offsetedCurve2 = offsetedCurve1.CreateTransformed(offetstTransform1);
                    Curve offsetedCurve3 = offsetedCurve1.CreateTransformed(offetstTransform2);

                    // Ends and midpoints of both copies are projected onto the layer plane, so the
                    // band's corners and the point operations lie in the layer.
                    XYZ oneLoopBCurvePoint1 = offsetedCurve2.EndPoint(0).GetOnPlane(combinedL.LayerPlane);
                    XYZ oneLoopBCurveMidPoint = offsetedCurve2.MiddlePoint().GetOnPlane(combinedL.LayerPlane);
                    XYZ oneLoopBCurvePoint2 = offsetedCurve2.EndPoint(1).GetOnPlane(combinedL.LayerPlane);

                    XYZ otherLoopBCurvePoint1 = offsetedCurve3.EndPoint(0).GetOnPlane(combinedL.LayerPlane);
                    XYZ otherLoopBCurveMidPoint = offsetedCurve3.MiddlePoint().GetOnPlane(combinedL.LayerPlane);
                    XYZ otherLoopBCurvePoint2 = offsetedCurve3.EndPoint(1).GetOnPlane(combinedL.LayerPlane);

                    // The outline is four straight lines even for arcs: along the first copy,
                    // across to the second copy's end, back along it, and across to the start.
                    List<Curve> oneLoop = new List<Curve>
                    {
                        oneLoopBCurvePoint1.NewLine(oneLoopBCurvePoint2),
                        oneLoopBCurvePoint2.NewLine(otherLoopBCurvePoint2),
                        otherLoopBCurvePoint2.NewLine(otherLoopBCurvePoint1),
                        otherLoopBCurvePoint1.NewLine(oneLoopBCurvePoint1),
                    };

                    allCurvesBA.Add(oneLoop);

					// Point order follows the outline, and for an arc the midpoint of each copy is
					// inserted between its ends, so a line gives five points and an arc gives
					// seven, plus the header.
					oneCurveOperations.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, oneLoopBCurvePoint1, frame.BP, isHorizontalDepth * curveAndLayer.Depth, 0));

					if (offsetedCurve1 is Arc)
                    {
                        oneCurveOperations.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, oneLoopBCurveMidPoint, frame.BP, isHorizontalDepth * curveAndLayer.Depth, 0));
                    }
					oneCurveOperations.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, oneLoopBCurvePoint2, frame.BP, isHorizontalDepth * curveAndLayer.Depth, 0));
					oneCurveOperations.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, otherLoopBCurvePoint2, frame.BP, isHorizontalDepth * curveAndLayer.Depth, 0));
					if (offsetedCurve1 is Arc)
                    {
						oneCurveOperations.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, otherLoopBCurveMidPoint, frame.BP, isHorizontalDepth * curveAndLayer.Depth, 0));
                    }
					oneCurveOperations.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, otherLoopBCurvePoint1, frame.BP, isHorizontalDepth * curveAndLayer.Depth, 0));
					// Repeats the first point to close the path.
					oneCurveOperations.Add(_operationsAnalyzer.CalculatePPXYDepthOperationForPoint(_docH.Doc, oneLoopBCurvePoint1, frame.BP, isHorizontalDepth * curveAndLayer.Depth, 0));

					// Added only after all points succeed, so a curve that fails partway
					// contributes no operations.
					allOperationsBA.AddRange(oneCurveOperations);
                }

            }
            catch
            {
            }

            return (allCurvesBA, allOperationsBA);
        }
    }
}
