/*
 * Turns the trimming curves collected for a frame's sheathing layers into CNC ComponentOperation
 * entries and appends them to each layer's Operations list. CombineTrimmingOperationsBetweenLayers
 * asks the injected collector for curves, and CombineLayersAndCurves builds one combined record
 * per layer, merging matching curves from later layers into CurveAndLayers entries. Each record's
 * categories (inner loops, round loops, inner side loops, bottom/top, left/right sides, internal
 * curves) are then converted by TrimInnerLoopCurves or TrimByCurves. Hole operations are buffered
 * by smallest lx and flushed in ascending order before side trims are added. Both setters must run
 * before the main method, because the collector and analyzer fields are used without checks, and
 * merging removes curves from later layers, so layer order changes results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Built through New and the two Set methods, which return the same instance for chaining. The
    /// instance holds no per-call state, so one configured trimmer can process several frames in
    /// sequence.
    /// </summary>
    public class SheetingLayersTrimmer
    {
        /// <summary>
        /// Only its Doc is used, as the document argument for millimetre and degree conversions and
        /// for the operations analyzer calls.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Source of the per-layer trim curves; it is called once at the start of each
        /// CombineTrimmingOperationsBetweenLayers run.
        /// </summary>
        private SheathingLayersProfileCurvesCollector _sheathingLayersProfileCurvesCollector;
        /// <summary>
        /// Builds the concrete operations: start references, PP point moves, arc moves and
        /// protected-area markers.
        /// </summary>
        private ComponentOperationsAnalyzer _operationsAnalyzer;
        /// <summary>
        /// Tolerance in model units, used by TrimByCurves for the loop-closure check and for
        /// deciding whether two path points coincide.
        /// </summary>
        private double _tolerance = 0.0001;

        /// <summary>
        /// Private so that instances come only from New.
        /// </summary>
        private SheetingLayersTrimmer(DocumentContainer docH)
        {
            _docH = docH;
        }


        /// <summary>
        /// Entry point of the fluent setup; the returned trimmer still needs
        /// SetSheathingLayersProfileCurvesCollector and SetOperationsAnalyzer before use.
        /// </summary>
        public static SheetingLayersTrimmer New(DocumentContainer docH)
        {
            return new SheetingLayersTrimmer(docH);
        }

        /// <summary>
        /// Stores the collector and returns this, so the call can be chained after New.
        /// </summary>
        public SheetingLayersTrimmer SetSheathingLayersProfileCurvesCollector(SheathingLayersProfileCurvesCollector sheathingLayersProfileCurvesCollector)
        {
            _sheathingLayersProfileCurvesCollector = sheathingLayersProfileCurvesCollector;
            return this;
        }
        /// <summary>
        /// Stores the analyzer and returns this; TrimByCurves, TrimInnerLoopCurves and the main
        /// method all depend on it.
        /// </summary>
        public SheetingLayersTrimmer SetOperationsAnalyzer(ComponentOperationsAnalyzer operationsAnalyzer)
        {
            _operationsAnalyzer = operationsAnalyzer;
            return this;
        }
        /// <summary>
        /// Appends machining operations to the Layer of every combined record, in this order: hole
        /// operations sorted by smallest lx, then bottom and top side runs, then left and right
        /// side runs, then internal curves one by one. Any exception escaping the inner try blocks
        /// is swallowed by the outer catch and ends the run for all remaining records. The method
        /// returns nothing; its only effect is the added operations.
        /// </summary>
        public void CombineTrimmingOperationsBetweenLayers(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedHost frame, List<HostLayer> layers, LayerType layerType)
        {
            try
            {
                // The last argument is true only when Core.Material is steel; the rest is passed
                // through unchanged to the collector.
                List<SheetLayerTrimmingCurve> trimCurvesForAllLAyers = _sheathingLayersProfileCurvesCollector.CollectTrimCurvesForAllLAyers(frameAnalyzerConfig, frame, layers, layerType, Core.Material == StructuralMaterialType.Steel);

                // A null or empty curve list means nothing is appended for this frame.
                if (!trimCurvesForAllLAyers.IsNullOrEmptyIList())
                {
                    // Every layer whose curves are not empty yields one record here, in input
                    // order, with curves from later layers already merged into it.
                    List<SheetLayersCombinedTrimmingInfo> groupedConnectedCurves = CombineLayersAndCurves(frameAnalyzerConfig, trimCurvesForAllLAyers);

                    if (!groupedConnectedCurves.IsNullOrEmptyIList())
                    {
                        foreach (SheetLayersCombinedTrimmingInfo combined in groupedConnectedCurves)
                        {
                            // Find returns null when a trimming type is absent from the layer's
                            // config; each item below is dereferenced only after its curve list is
                            // found non-empty, so a missing item matters only when that category
                            // has curves.
                            SheetingTrimmingConfigItem innerLoopConfig = combined.LayerConfiguration.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InerLoop);
                            SheetingTrimmingConfigItem leftSideConfig = combined.LayerConfiguration.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.LeftSide);
                            SheetingTrimmingConfigItem rightSideConfig = combined.LayerConfiguration.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.RightSide);
                            SheetingTrimmingConfigItem roundLoopConfig = combined.LayerConfiguration.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.RoundLoop);
                            SheetingTrimmingConfigItem internalDrillConfig = combined.LayerConfiguration.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.TrimInternalDrill);
                            SheetingTrimmingConfigItem internalCurveConfig = combined.LayerConfiguration.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InternalCurve);

                            // Collects hole operations per loop keyed by the loop's smallest lx,
                            // so loops with the same minimum share one bucket and keep their
                            // arrival order inside it.
                            Dictionary<double, List<ComponentOperation>> sortedByLxSuboperations = new Dictionary<double, List<ComponentOperation>>();
                            // Inner loops are trimmed only when the record has such curves and the
                            // InerLoop item is enabled.
                            if (!combined.InnerLoopsCurves.IsNullOrEmptyIList() && innerLoopConfig.Perform)
                            {

                                foreach (List<CurveAndLayers> drillLoop in combined.InnerLoopsCurves)
                                {
                                    TrimmingOperationType currentCommand = innerLoopConfig.CommandCode;
                                    // A loop made only of Line segments each shorter than
                                    // RectangularHoleTrimOverrideSize switches to the override
                                    // command; for example, with a size of 0.5, four 0.3 lines use
                                    // the override, while a loop with any arc or any 0.6 line
                                    // keeps the configured command.
                                    if (drillLoop.All(c => c.TrimCurve is Line && c.TrimCurve.ApproximateLength < combined.LayerConfiguration.RectangularHoleTrimOverrideSize))
                                    {
                                        currentCommand = combined.LayerConfiguration.RectangularHoleTrimOverrideSizeCommand;
                                    }
                                    // The record's own FrameAnalyzerConfiguration
                                    // (combined.Configuration) is passed, not the method's
                                    // frameAnalyzerConfig argument.
                                    List<ComponentOperation> drillOperationsList = TrimInnerLoopCurves(combined.Configuration, frame, frame.BP, combined, drillLoop, innerLoopConfig, currentCommand, combined.LayerConfiguration.OvelerlappingRoundHolesCommandType);

                                    if (!drillOperationsList.IsNullOrEmptyIList())
                                    {
                                        // Operations of type PSF, PSG, PSGRef and PAFRef are left
                                        // out of the minimum, so only the remaining operations set
                                        // the sort key; for lx values 120, 80 and 95 the key is
                                        // 80.
                                        double minLx = drillOperationsList.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG &&
                                                                                     x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                        // An existing key makes this loop's operations append to
                                        // that bucket instead of starting a new one.
                                        if (sortedByLxSuboperations.ContainsKey(minLx))
                                        {
                                            sortedByLxSuboperations[minLx].AddRange(drillOperationsList);
                                        }
                                        else
                                        {
                                            sortedByLxSuboperations.Add(minLx, drillOperationsList);
                                        }
                                    }
                                }
                            }
                            // Round loops are trimmed only when present and the RoundLoop item is
                            // enabled.
                            if (!combined.RoundLoopsCurves.IsNullOrEmptyIList() && roundLoopConfig.Perform)
                            {
                                List<ComponentOperation> resList = new List<ComponentOperation>();

                                foreach (List<CurveAndLayers> drillLoop in combined.RoundLoopsCurves)
                                {
                                    // Empty loops, which can remain after merging removed their
                                    // curves, are skipped.
                                    if (!drillLoop.IsEmpty())
                                    {
                                        // Only loops made entirely of arcs are handled in this
                                        // branch; a loop containing any other curve type produces
                                        // no round-loop operation.
                                        if (drillLoop.All(x => x.TrimCurve is Arc))
                                        {
                                            // For a round hole the diameter picks the command; for
                                            // example, radius 0.3 gives diameter 0.6, which uses
                                            // LargeRoundHolesCommandType when
                                            // LargeRoundHolesDiameter is 0.5, while a diameter
                                            // equal to the threshold stays with
                                            // RoundHolesCommandType.
                                            if (IsRoundHole(drillLoop))
                                            {
                                                RoundOvelappingHolesOperationType roundOvelappingHolesCommand = ((drillLoop[0].TrimCurve as Arc).Radius * 2).IsMoreAndNotEqual(combined.LayerConfiguration.LargeRoundHolesDiameter)
                                                    ? combined.LayerConfiguration.LargeRoundHolesCommandType
                                                    : combined.LayerConfiguration.RoundHolesCommandType;
                                                // The RoundLoop item's command code is used
                                                // regardless of which overlapping-hole command was
                                                // chosen above.
                                                List<ComponentOperation> drillOperationsList = TrimInnerLoopCurves(combined.Configuration, frame, frame.BP, combined, drillLoop, roundLoopConfig, roundLoopConfig.CommandCode, roundOvelappingHolesCommand);

                                                if (!drillOperationsList.IsNullOrEmptyIList())
                                                {
                                                    double minLx = drillOperationsList.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG &&
                                                                                          x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                                    if (sortedByLxSuboperations.ContainsKey(minLx))
                                                    {
                                                        sortedByLxSuboperations[minLx].AddRange(drillOperationsList);
                                                    }
                                                    else
                                                    {
                                                        sortedByLxSuboperations.Add(minLx, drillOperationsList);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Arc loops that IsRoundHole does not accept fall
                                                // back to the layer's overlapping-round-holes
                                                // command.
                                                List<ComponentOperation> drillOperationsList = TrimInnerLoopCurves(combined.Configuration, frame, frame.BP, combined, drillLoop, roundLoopConfig, roundLoopConfig.CommandCode, combined.LayerConfiguration.OvelerlappingRoundHolesCommandType);

                                                if (!drillOperationsList.IsNullOrEmptyIList())
                                                {
                                                    double minLx = drillOperationsList.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG &&
                                                                                         x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                                    if (sortedByLxSuboperations.ContainsKey(minLx))
                                                    {
                                                        sortedByLxSuboperations[minLx].AddRange(drillOperationsList);
                                                    }
                                                    else
                                                    {
                                                        sortedByLxSuboperations.Add(minLx, drillOperationsList);
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }

                                if (!resList.IsNullOrEmptyIList())
                                {
                                    double minLx = resList.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG &&
                                                                                         x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                    if (sortedByLxSuboperations.ContainsKey(minLx))
                                    {
                                        sortedByLxSuboperations[minLx].AddRange(resList);
                                    }
                                    else
                                    {
                                        sortedByLxSuboperations.Add(minLx, resList);
                                    }
                                }

                            }
                            // Inner side loops use the TrimInternalDrill item; its Perform flag
                            // gates the whole block.
                            if (!combined.InnerSideLoopsCurves.IsNullOrEmptyIList() && internalDrillConfig.Perform)
                            {
                                foreach (List<CurveAndLayers> drillLoop in combined.InnerSideLoopsCurves)
                                {
                                    // Starts empty so that a loop yielding no operations adds
                                    // nothing to the buckets below.
                                    List<ComponentOperation> drillOperationsList = new List<ComponentOperation>();

                                    // With TreatRoundEdgeHolesAsInner set, all-arc loops become
                                    // single MP operations per center; other loops get the same
                                    // path trimming as the non-treated branch.
                                    if (combined.LayerConfiguration.TreatRoundEdgeHolesAsInner)
                                    {
                                        if (drillLoop.All(x => x.TrimCurve is Arc))
                                        {
                                            // Arcs sharing a center, compared with
                                            // XYZEqualityComparer, form one circle, so several
                                            // arcs of the same hole yield one MP operation.
                                            List<IGrouping<XYZ, CurveAndLayers>> roundOvelappingHolesCurvesLists = drillLoop.GroupBy(x => (x.TrimCurve as Arc).Center, new XYZEqualityComparer()).ToList();
                                            foreach (var roundHoleCurvesSet in roundOvelappingHolesCurvesLists)
                                            {
                                                // A failure in one circle skips only that circle;
                                                // already added operations stay in the list.
                                                try
                                                {
                                                    List<CurveAndLayers> group = roundHoleCurvesSet.ToList();
                                                    // The first arc of the group supplies the radius
                                                    // and, further down, its CurveAndLayers supplies the
                                                    // depth.
                                                    Arc circle = group[0].TrimCurve as Arc;

                                                    // The start reference and ControlIndex come from the
                                                    // RoundLoop item, not from the TrimInternalDrill
                                                    // item that gates this block.
                                                    drillOperationsList.Add(_operationsAnalyzer.CreateStartOperationRef(roundLoopConfig.CommandCode, 2));
                                                    ComponentOperation mpOperation = new ComponentOperation();
                                                    mpOperation.OperationType = ComponentOperationType.MP;
                                                    // Values are converted from API units to millimetres
                                                    // with rounding, as are the coordinates and depth
                                                    // below.
                                                    mpOperation.R = circle.Radius.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                                    // The center is re-expressed relative to the Left,
                                                    // Bottom and Back planes of the frame's bounding
                                                    // planes before conversion, so lx, ly and lz are
                                                    // frame-local.
                                                    XYZ recalculatedCenter = ModelParsingUtils.RecalculatePointByPlanes(circle.Center, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
                                                    mpOperation.lx = recalculatedCenter.X.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                                    mpOperation.ly = recalculatedCenter.Y.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                                    mpOperation.lz = recalculatedCenter.Z.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                                    // Underlay layers cut with a negative sign and
                                                    // others with a positive one; a flipped export
                                                    // inverts it, so an Underlay in a flipped frame ends
                                                    // up at +1.
                                                    int zInverseDirection = combined.LayerType == LayerType.Underlay ? -1 : 1;
                                                    if (frame.ExportFlipped)
                                                    {
                                                        zInverseDirection *= -1;
                                                    }
                                                    mpOperation.ControlIndex = roundLoopConfig.ControlCode;
                                                    // Depth of the first arc in the group, signed by the
                                                    // direction above; for example, depth 0.05 with sign
                                                    // -1 gives a negative tz.
                                                    mpOperation.tz = (zInverseDirection * group[0].Depth).ConvertToMillimetersFromApiWithRounding(_docH.Doc);

                                                    drillOperationsList.Add(mpOperation);
                                                }
                                                catch { }
                                            }

                                        }
                                        else
                                        {
                                            // Non-arc loops start from the loop as merged and may
                                            // be reoriented before trimming.
                                            List<CurveAndLayers> curvesToTrim = drillLoop;
                                            TrimmingOperationType currentCommand = internalDrillConfig.CommandCode;
                                            if (drillLoop.All(c => c.TrimCurve is Line && c.TrimCurve.ApproximateLength < combined.LayerConfiguration.RectangularHoleTrimOverrideSize))
                                            {
                                                currentCommand = combined.LayerConfiguration.RectangularHoleTrimOverrideSizeCommand;
                                            }
                                            // Control codes below 300 reorient the loop so that
                                            // the router bit lies on the side required by the
                                            // code; None lets the correction take its reference
                                            // from the loop's own middle point. Codes from 300 up
                                            // keep the curves as they are.
                                            if (internalDrillConfig.ControlCode < 300)
                                            {
                                                curvesToTrim = CorrectCurvesByControlCodeRouterBitPosition(combined.LayerType, frame.ExportFlipped,
                                                frame.FrameVectors, curvesToTrim, internalDrillConfig.ControlCode, BoundingPlanePosition.None);
                                            }

                                            drillOperationsList = TrimInnerLoopCurves(combined.Configuration, frame, frame.BP, combined, curvesToTrim, internalDrillConfig, currentCommand, combined.LayerConfiguration.OvelerlappingRoundHolesCommandType);

                                        }

                                        if (!drillOperationsList.IsNullOrEmptyIList())
                                        {
                                            double minLx = drillOperationsList.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG &&
                                                                                         x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                            if (sortedByLxSuboperations.ContainsKey(minLx))
                                            {
                                                sortedByLxSuboperations[minLx].AddRange(drillOperationsList);
                                            }
                                            else
                                            {
                                                sortedByLxSuboperations.Add(minLx, drillOperationsList);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without TreatRoundEdgeHolesAsInner, every inner side
                                        // loop, including all-arc loops, goes through this path
                                        // trimming.
                                        List<CurveAndLayers> curvesToTrim = drillLoop;
                                        TrimmingOperationType currentCommand = internalDrillConfig.CommandCode;
                                        if (drillLoop.All(c => c.TrimCurve is Line && c.TrimCurve.ApproximateLength < combined.LayerConfiguration.RectangularHoleTrimOverrideSize))
                                        {
                                            currentCommand = combined.LayerConfiguration.RectangularHoleTrimOverrideSizeCommand;
                                        }
                                        // Same reorientation rule as in the treated branch: only
                                        // control codes below 300 change the curve direction.
                                        if (internalDrillConfig.ControlCode < 300)
                                        {
                                            curvesToTrim = CorrectCurvesByControlCodeRouterBitPosition(combined.LayerType, frame.ExportFlipped,
                                                frame.FrameVectors, curvesToTrim, internalDrillConfig.ControlCode, BoundingPlanePosition.None);
                                        }

                                        drillOperationsList = TrimInnerLoopCurves(combined.Configuration, frame, frame.BP, combined, curvesToTrim, internalDrillConfig, currentCommand, combined.LayerConfiguration.OvelerlappingRoundHolesCommandType);

                                        if (!drillOperationsList.IsNullOrEmptyIList())
                                        {
                                            double minLx = drillOperationsList.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG &&
                                                                                         x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                            if (sortedByLxSuboperations.ContainsKey(minLx))
                                            {
                                                sortedByLxSuboperations[minLx].AddRange(drillOperationsList);
                                            }
                                            else
                                            {
                                                sortedByLxSuboperations.Add(minLx, drillOperationsList);
                                            }
                                        }
                                    }
                                }
                            }

                            // ORDER DRILL OPERATIONS IN .WUP FILE BY MIN_LX
                            if (sortedByLxSuboperations != null && sortedByLxSuboperations.Count > 0)
                            {
                                // The rebuilt dictionary is filled in ascending key order, and the
                                // loop below appends each bucket as it enumerates, so buckets with
                                // keys 300, 80 and 120 are written as 80, 120, 300.
                                sortedByLxSuboperations = sortedByLxSuboperations.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value);

                                foreach (KeyValuePair<double, List<ComponentOperation>> kvPair in sortedByLxSuboperations)
                                {
                                    // Hole operations land in the layer before any side trim,
                                    // because the side blocks below run afterwards.
                                    combined.Layer.Operations.AddRange(kvPair.Value);
                                }
                            }

                            // Bottom and top share one try block, so an exception while handling
                            // the bottom side also skips the top side of this record.
                            try
                            {
                                // Both the bottom and top sides are gated by the LeftSide config
                                // item, and only the first curve list of each side is used.
                                if (!combined.BottomSideCurves.IsNullOrEmptyIList() && leftSideConfig.Perform)
                                {
                                    List<CurveAndLayers> curvesToTrim = combined.BottomSideCurves[0];
                                    // Reorientation runs before grouping, so the connected runs
                                    // below inherit the corrected direction.
                                    if (leftSideConfig.ControlCode < 300)
                                    {
                                        curvesToTrim = CorrectCurvesByControlCodeRouterBitPosition(combined.LayerType, frame.ExportFlipped,
                                    frame.FrameVectors, curvesToTrim, leftSideConfig.ControlCode, BoundingPlanePosition.Bottom);
                                    }

                                    // Each connected run becomes its own operation block, preceded
                                    // by its own start reference.
                                    foreach (List<CurveAndLayers> cList in GroupCurvesByConnected(curvesToTrim))
                                    {
                                        List<ComponentOperation> trimOperationsList = TrimByCurves(combined.Configuration, frame.BP, combined, cList, leftSideConfig.ControlCode,
                                                                             leftSideConfig.CommandCode, leftSideConfig.TiltAngle);
                                        if (!trimOperationsList.IsNullOrEmptyIList())
                                        {
                                            // The start reference is added only when the run
                                            // produced operations, so an empty run leaves no stray
                                            // reference.
                                            combined.Layer.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(leftSideConfig.CommandCode, 2));
                                            combined.Layer.Operations.AddRange(trimOperationsList);
                                        }
                                    }
                                }

                                // The top side repeats the bottom logic with
                                // BoundingPlanePosition.Top as the reference side.
                                if (!combined.TopSideCurves.IsNullOrEmptyIList() && leftSideConfig.Perform)
                                {
                                    List<CurveAndLayers> curvesToTrim = combined.TopSideCurves[0];
                                    if (leftSideConfig.ControlCode < 300)
                                    {
                                        curvesToTrim = CorrectCurvesByControlCodeRouterBitPosition(combined.LayerType, frame.ExportFlipped,
                                    frame.FrameVectors, curvesToTrim, leftSideConfig.ControlCode, BoundingPlanePosition.Top);
                                    }

                                    foreach (List<CurveAndLayers> cList in GroupCurvesByConnected(curvesToTrim))
                                    {
                                        List<ComponentOperation> trimOperationsList = TrimByCurves(combined.Configuration, frame.BP, combined, cList, leftSideConfig.ControlCode,
                                                                             leftSideConfig.CommandCode, leftSideConfig.TiltAngle);
                                        if (!trimOperationsList.IsNullOrEmptyIList())
                                        {
                                            combined.Layer.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(leftSideConfig.CommandCode, 2));
                                            combined.Layer.Operations.AddRange(trimOperationsList);
                                        }
                                    }
                                }

                            }
                            catch { }

                            // Left and right sides are gated by the RightSide config item and
                            // share one try block, so a failure on the left side also skips the
                            // right side.
                            try
                            {
                                if (!combined.LeftSidesCurves.IsNullOrEmptyIList() && rightSideConfig.Perform)
                                {
                                    List<CurveAndLayers> curvesToTrim = combined.LeftSidesCurves[0];
                                    // Curves lying on a side plane of a sheet at least
                                    // NominalSheathingWidth long are dropped here; if nothing
                                    // remains, the side produces no operations.
                                    curvesToTrim = FilterOutCurvesForNominalSheats(curvesToTrim, combined.LayerConfiguration);

                                    if (curvesToTrim.IsNotEmpty())
                                    {
                                        if (rightSideConfig.ControlCode < 300)
                                        {
                                            curvesToTrim = CorrectCurvesByControlCodeRouterBitPosition(combined.LayerType, frame.ExportFlipped,
                                        frame.FrameVectors, curvesToTrim, rightSideConfig.ControlCode, BoundingPlanePosition.Left);
                                        }


                                        foreach (List<CurveAndLayers> cList in GroupCurvesByConnected(curvesToTrim))
                                        {
                                            List<ComponentOperation> trimOperationsList = TrimByCurves(combined.Configuration, frame.BP, combined, cList, rightSideConfig.ControlCode,
                                                                                 rightSideConfig.CommandCode, rightSideConfig.TiltAngle);
                                            if (!trimOperationsList.IsNullOrEmptyIList())
                                            {
                                                combined.Layer.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(rightSideConfig.CommandCode, 2));
                                                // Left-side operations are sorted by ly ascending
                                                // when the control code is below 200 or above 300,
                                                // and descending otherwise; for example, 150 and 350
                                                // give ascending, while 200, 250 and 300 give
                                                // descending. Sorting covers every operation of the
                                                // run, including a closing point.
                                                if (rightSideConfig.ControlCode < 200 || rightSideConfig.ControlCode > 300)
                                                {
                                                    combined.Layer.Operations.AddRange(trimOperationsList.OrderBy(x => x.ly).ToList());
                                                }
                                                else
                                                {
                                                    combined.Layer.Operations.AddRange(trimOperationsList.OrderByDescending(x => x.ly).ToList());
                                                }

                                            }
                                        }
                                    }
                                }

                                if (!combined.RightSidesCurves.IsNullOrEmptyIList() && rightSideConfig.Perform)
                                {
                                    // The right side repeats the left-side steps with
                                    // BoundingPlanePosition.Right as the reference side.
                                    List<CurveAndLayers> curvesToTrim = combined.RightSidesCurves[0];
                                    curvesToTrim = FilterOutCurvesForNominalSheats(curvesToTrim, combined.LayerConfiguration);

                                    if (curvesToTrim.IsNotEmpty())
                                    {
                                        if (rightSideConfig.ControlCode < 300)
                                        {
                                            curvesToTrim = CorrectCurvesByControlCodeRouterBitPosition(combined.LayerType, frame.ExportFlipped,
                                        frame.FrameVectors, curvesToTrim, rightSideConfig.ControlCode, BoundingPlanePosition.Right);
                                        }


                                        foreach (List<CurveAndLayers> cList in GroupCurvesByConnected(curvesToTrim))
                                        {
                                            List<ComponentOperation> trimOperationsList = TrimByCurves(combined.Configuration, frame.BP, combined, cList, rightSideConfig.ControlCode,
                                                                                 rightSideConfig.CommandCode, rightSideConfig.TiltAngle);
                                            if (!trimOperationsList.IsNullOrEmptyIList())
                                            {
                                                combined.Layer.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(rightSideConfig.CommandCode, 2));
                                                // The right side uses a different split: codes above
                                                // 200 sort ascending by ly and codes up to 200 sort
                                                // descending, so 150 gives descending and 250 gives
                                                // ascending.
                                                if (rightSideConfig.ControlCode > 200)
                                                {
                                                    combined.Layer.Operations.AddRange(trimOperationsList.OrderBy(x => x.ly).ToList());
                                                }
                                                else
                                                {
                                                    combined.Layer.Operations.AddRange(trimOperationsList.OrderByDescending(x => x.ly).ToList());
                                                }

                                            }
                                        }
                                    }
                                }

                            }
                            catch { }

                            try
                            {
                                // Only the first internal curve list is used, and its curves are
                                // not reoriented before trimming.
                                if (!combined.InternalCurves.IsNullOrEmptyIList() && internalCurveConfig.Perform)
                                {
                                    foreach (CurveAndLayers curveAndLayers in combined.InternalCurves[0])
                                    {
                                        // Each internal curve is trimmed on its own; a single line
                                        // yields its start and end PP operations under a separate
                                        // start reference.
                                        List<ComponentOperation> trimOperationsList = TrimByCurves(combined.Configuration, frame.BP, combined, new List<CurveAndLayers> { curveAndLayers }, internalCurveConfig.ControlCode,
                                                                                     internalCurveConfig.CommandCode, internalCurveConfig.TiltAngle);
                                        if (!trimOperationsList.IsNullOrEmptyIList())
                                        {
                                            combined.Layer.Operations.Add(_operationsAnalyzer.CreateStartOperationRef(internalCurveConfig.CommandCode, 2));
                                            combined.Layer.Operations.AddRange(trimOperationsList);
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps a curve when it has no sheet whose L_by_Solids_PV is at least
        /// NominalSheathingWidth, or when none of those sheets has a side plane the curve lies on.
        /// Curves running along the edge of a full-width sheet are dropped. On any exception the
        /// original, unfiltered list is returned.
        /// </summary>
        private List<CurveAndLayers> FilterOutCurvesForNominalSheats(List<CurveAndLayers> curvesToTrim, SheetingTrimmingConfig advancedConfigSheetingTrimmingSettings)
        {
            try
            {
                List<CurveAndLayers> resCurves = new List<CurveAndLayers>();
                foreach (CurveAndLayers curveAndLayers in curvesToTrim)
                {
                    // The null-conditional turns a null GetAllSheats result into a null list,
                    // which the next check treats like an empty one, so such a curve is kept.
                    List<IParsedSheat> sheatsOnCurvPlane = curveAndLayers.GetAllSheats()?.FindAll(x => x.L_by_Solids_PV.IsMoreOrEqual(advancedConfigSheetingTrimmingSettings.NominalSheathingWidth));

                    if (sheatsOnCurvPlane.IsNullOrEmptyIList())
                    {
                        resCurves.Add(curveAndLayers);
                    }
                    else if (!sheatsOnCurvPlane.Any(s => s.BP.LiesOnAnySidePlane(curveAndLayers.TrimCurve)))
                    {
                        resCurves.Add(curveAndLayers);
                    }
                }

                return resCurves;
            }
            catch (Exception)
            {

            }
            return curvesToTrim;
        }


        /// <summary>
        /// Passes the trim curves to the IsRoundHole list extension; any exception, including one
        /// from a null list, yields false.
        /// </summary>
        public static bool IsRoundHole(List<CurveAndLayers> drillLoop)
        {
            try
            {
                return drillLoop.Select(x => x.TrimCurve).ToList().IsRoundHole();
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Splits the list into consecutive runs where each curve connects to the previous curve of
        /// its run; curves are never reordered. For A connected to B, and C connected to A but not
        /// to B, the result is [A, B], [C]. Lists with one or no curve, and any exception, return a
        /// single group holding the whole input, discarding any partial grouping.
        /// </summary>
        public List<List<CurveAndLayers>> GroupCurvesByConnected(List<CurveAndLayers> curves)
        {

            try
            {
                if (curves.Count > 1)
                {
                    List<List<CurveAndLayers>> groupedList = new List<List<CurveAndLayers>>();
                    List<CurveAndLayers> currentGrouped = new List<CurveAndLayers> { curves[0] };
                    for (int i = 1; i < curves.Count; i++)
                    {
                        // Only the last curve of the current run is tested, so a curve that would
                        // connect to an earlier curve of the run still starts a new group.
                        if (currentGrouped.Last().TrimCurve.GetConnectionPoint(curves[i].TrimCurve) != null)
                        {
                            currentGrouped.Add(curves[i]);
                        }
                        else
                        {
                            groupedList.Add(currentGrouped);
                            currentGrouped = new List<CurveAndLayers>() { curves[i] };
                        }
                    }

                    // The run open when the loop ends is added here, since the loop only adds a
                    // run when a break in connection is found.
                    groupedList.Add(currentGrouped);

                    return groupedList;
                }
            }
            catch (Exception)
            {
            }

            return new List<List<CurveAndLayers>>() { curves };
        }

        /// <summary>
        /// Decides from the control code which side of the path the router bit must be on (codes
        /// below 200 use Left, others use Right) and reverses the curves when the first curve's
        /// direction puts the reference on the other side. Only the first curve is tested. On any
        /// exception the input comes back unchanged.
        /// </summary>
        private List<CurveAndLayers> CorrectCurvesByControlCodeRouterBitPosition(LayerType layerType, bool exportFlipped, FrameVectors frameVectors, List<CurveAndLayers> curvesToTrim, int controlCode, BoundingPlanePosition trimmedSide)
        {
            // This compares against the result of IsOnLeft below: Left requires the reference to
            // be on the left, Right requires it to be on the right.
            BoundingPlanePosition oppositeRouterBitSide = controlCode < 200 ? BoundingPlanePosition.Left : BoundingPlanePosition.Right;
            XYZ normal = frameVectors.Normal;

            try
            {
                XYZ toRef = null;
                if (trimmedSide == BoundingPlanePosition.None)
                {
                    // For None, the reference points from the first curve's start toward the
                    // middle of all distinct curve points, roughly the inside of the loop.
                    XYZ middlePoint = curvesToTrim.Select(x => x.TrimCurve).ToList().GetAllPoints().GetDistinctPoints().GetMiddlePoint();
                    toRef = curvesToTrim[0].TrimCurve.EndPoint(0).GetVector(middlePoint);
                }
                else
                {
                    XYZ toOppositeSide = null;
                    switch (trimmedSide)
                    {
                        case BoundingPlanePosition.Left:
                            // Each side maps to a fixed frame direction: Left uses the negated
                            // LeftToRight, Right uses LeftToRight, Bottom uses the negated
                            // BottomToTop and Top uses BottomToTop.
                            toOppositeSide = frameVectors.LeftToRight.Negate();
                            break;
                        case BoundingPlanePosition.Right:
                            toOppositeSide = frameVectors.LeftToRight;
                            break;
                        case BoundingPlanePosition.Bottom:
                            toOppositeSide = frameVectors.BottomToTop.Negate();
                            break;
                        case BoundingPlanePosition.Top:
                            toOppositeSide = frameVectors.BottomToTop;
                            break;
                    }

                    // The point 100 units along the chosen direction only fixes a direction; toRef
                    // ends up parallel to toOppositeSide.
                    XYZ oppositeRef = curvesToTrim[0].TrimCurve.EndPoint(0) + toOppositeSide * 100;
                    toRef = curvesToTrim[0].TrimCurve.EndPoint(0).GetVector(oppositeRef);

                }

                // The side test uses the frame normal as the axis, so the same curve gives
                // opposite answers for opposite normals.
                bool isOnLeft = curvesToTrim[0].TrimCurve.Direction().IsOnLeft(toRef, normal);

                if (oppositeRouterBitSide == BoundingPlanePosition.Left && !isOnLeft)
                {
                    // Reversing builds a new list, but the curves inside the shared CurveAndLayers
                    // objects are replaced too, so the caller's source list also holds reversed
                    // curves in its original order.
                    curvesToTrim = ReverseCurves(curvesToTrim);
                }
                else if (oppositeRouterBitSide == BoundingPlanePosition.Right && isOnLeft)
                {
                    curvesToTrim = ReverseCurves(curvesToTrim);
                }
            }
            catch (Exception)
            {

            }

            return curvesToTrim;

        }

        /// <summary>
        /// Builds a new list in reverse order and reverses every curve so that the path still runs
        /// continuously; A (p0 to p1) followed by B (p1 to p2) becomes B' (p2 to p1) followed by A'
        /// (p1 to p0). The CurveAndLayers objects are shared with the input and change in place. On
        /// an exception the input list is returned.
        /// </summary>
        private List<CurveAndLayers> ReverseCurves(List<CurveAndLayers> combineCurves)
        {
            // REVERSE ORDER AND CURVE DIRECTION
            try
            {
                // Select(x => x) copies only the references, so reversing this list leaves the
                // caller's order alone while the element objects stay shared.
                List<CurveAndLayers> curvesReversed = combineCurves.Select(x => x).ToList();
                curvesReversed.Reverse();
                foreach (CurveAndLayers curve in curvesReversed)
                {
                    curve.TrimCurve = curve.TrimCurve.CreateReversed();
                }
                return curvesReversed;
            }
            catch (Exception)
            {

            }
            return combineCurves;
        }

        /// <summary>
        /// Creates one combined record per layer whose trim curves are not empty, in input order,
        /// using the sheathing trimming config found by layer type and the sheathing index from
        /// core of the paneling layer's first layer. Merging removes matched curves from later
        /// layers, so each later layer's record only keeps curves not claimed by earlier layers. An
        /// exception inside one layer skips that layer alone.
        /// </summary>
        private List<SheetLayersCombinedTrimmingInfo> CombineLayersAndCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, List<SheetLayerTrimmingCurve> layersTrimCurves)
        {
            List<SheetLayersCombinedTrimmingInfo> result = new List<SheetLayersCombinedTrimmingInfo>();
            try
            {
                for (int i = 0; i < layersTrimCurves.Count; i++)
                {
                    try
                    {
                    if (!layersTrimCurves[i].IsEmpty)
                    {
                        // A config without any of the trimming types makes the Perform reads below
                        // throw, and the per-layer catch then skips this layer.
                        SheetingTrimmingConfig config = frameAnalyzerConfig.AdvancedConfig.SheathingTrimmingSettings.GetConfigurationByLayerIndex(layersTrimCurves[i].LayerType, layersTrimCurves[i].PanelingLayer.FirstLayer().SheathinIndexFromCore);
                        SheetingTrimmingConfigItem innerLoopConfig = config.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InerLoop);
                        SheetingTrimmingConfigItem leftSideConfig = config.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.LeftSide);
                        SheetingTrimmingConfigItem rightSideConfig = config.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.RightSide);
                        SheetingTrimmingConfigItem roundLoopConfig = config.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.RoundLoop);
                        SheetingTrimmingConfigItem internalDrillConfig = config.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.TrimInternalDrill);
                        SheetingTrimmingConfigItem internalCurveConfig = config.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InternalCurve);


                        SheetLayersCombinedTrimmingInfo combined = new SheetLayersCombinedTrimmingInfo();
                        combined.LayerType = layersTrimCurves[i].LayerType;
                        combined.LayerPlane = layersTrimCurves[i].LayerPlane;
                        combined.Layer = layersTrimCurves[i].Layer;
                        combined.PanelingLayer = layersTrimCurves[i].PanelingLayer;
                        // Configuration is the layer's FrameAnalyzerConfiguration, used later by
                        // TrimByCurves; LayerConfiguration is the sheathing trimming config with
                        // the command and size settings.
                        combined.Configuration = layersTrimCurves[i].LayerConfiguration;
                        combined.LayerConfiguration = config;
                        // Left and right sides depend on the RightSide item, and each is merged
                        // only when its first curve list is not empty.
                        if (rightSideConfig.Perform && !layersTrimCurves[i].ContourCurves[TrimCategoryEnum.LeftSide][0].IsNullOrEmptyIList())
                        {
                            combined.LeftSidesCurves = CombineCurvesByTrimCategoryBetweenLayers(rightSideConfig, TrimCategoryEnum.LeftSide, layersTrimCurves, i);
                        }
                        if (rightSideConfig.Perform && !layersTrimCurves[i].ContourCurves[TrimCategoryEnum.RightSide][0].IsNullOrEmptyIList())
                        {
                            combined.RightSidesCurves = CombineCurvesByTrimCategoryBetweenLayers(rightSideConfig, TrimCategoryEnum.RightSide, layersTrimCurves, i);
                        }
                        // Bottom and top sides depend on the LeftSide item, matching how the main
                        // method processes them.
                        if (leftSideConfig.Perform && !layersTrimCurves[i].ContourCurves[TrimCategoryEnum.BottomSide][0].IsNullOrEmptyIList())
                        {
                            combined.BottomSideCurves = CombineCurvesByTrimCategoryBetweenLayers(leftSideConfig, TrimCategoryEnum.BottomSide, layersTrimCurves, i);
                        }
                        if (leftSideConfig.Perform && !layersTrimCurves[i].ContourCurves[TrimCategoryEnum.TopSide][0].IsNullOrEmptyIList())
                        {
                            combined.TopSideCurves = CombineCurvesByTrimCategoryBetweenLayers(leftSideConfig, TrimCategoryEnum.TopSide, layersTrimCurves, i);
                        }
                        if (internalDrillConfig.Perform)
                        {
                            // For loop categories any non-empty loop is enough, unlike the side
                            // categories, which test only the first list.
                            if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.InnerRoundLoops].Any(loop => !loop.IsNullOrEmptyIList()))
                            {
                                combined.InnerSideLoopsCurves = CombineCurvesByTrimCategoryBetweenLayers(internalDrillConfig, TrimCategoryEnum.InnerRoundLoops, layersTrimCurves, i);
                            }
                        }
                        if (innerLoopConfig.Perform)
                        {
                            if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.InnerLoop].Any(loop => !loop.IsNullOrEmptyIList()))
                            {
                                combined.InnerLoopsCurves = CombineCurvesByTrimCategoryBetweenLayers(innerLoopConfig, TrimCategoryEnum.InnerLoop, layersTrimCurves, i);
                            }
                        }
                        if (roundLoopConfig.Perform)
                        {
                            if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.RoundLoop].Any(loop => !loop.IsNullOrEmptyIList()))
                            {
                                // A layer with hosted RoundOpening cuts merges round loops through
                                // the drill cuts' axes, which also supplies each arc's depth;
                                // otherwise the curves are merged by shape.
                                if (layersTrimCurves[i].Layer.HostedCuts.Any(x => x.Type == CutType.RoundOpening))
                                {
                                    combined.RoundLoopsCurves = CombineCurvesByTrimCategoryBetweenLayersByHostedDrillCuts(roundLoopConfig, TrimCategoryEnum.RoundLoop, layersTrimCurves, i);
                                }
                                else
                                {
                                    combined.RoundLoopsCurves = CombineCurvesByTrimCategoryBetweenLayers(roundLoopConfig, TrimCategoryEnum.RoundLoop, layersTrimCurves, i);
                                }

                            }
                        }
                        if (internalCurveConfig.Perform && !layersTrimCurves[i].ContourCurves[TrimCategoryEnum.InternalCurve][0].IsNullOrEmptyIList())
                        {
                            combined.InternalCurves = CombineCurvesByTrimCategoryBetweenLayers(internalCurveConfig, TrimCategoryEnum.InternalCurve, layersTrimCurves, i);
                        }
                        result.Add(combined);
                    }
                    }
                    catch { }
                }

            }
            catch { }

            return result;
        }

        /// <summary>
        /// For each curve set, when every arc's center lies on the axis of some RoundOpening drill
        /// cut (tolerance 0.001), each arc is wrapped with that cut's depth and, if combining is
        /// enabled, joined with arcs of later layers centered on the same axis. Sets that don't
        /// fully match, or produce nothing, go through AnalyzeCurveLoops. An exception returns the
        /// sets built so far.
        /// </summary>
        private List<List<CurveAndLayers>> CombineCurvesByTrimCategoryBetweenLayersByHostedDrillCuts(SheetingTrimmingConfigItem sheetingTrimmingConfigItem, TrimCategoryEnum trimCurvesCat, List<SheetLayerTrimmingCurve> layersTrimCurves, int startFromLayerIndex)
        {
            List<List<CurveAndLayers>> resultList = new List<List<CurveAndLayers>>();
            try
            {
                List<DrillCut> drillCuts = layersTrimCurves[startFromLayerIndex].Layer.HostedCuts.FindAll(x => x.Type == CutType.RoundOpening).Cast<DrillCut>().ToList();
                foreach (List<Curve> trimCurveSet in layersTrimCurves[startFromLayerIndex].ContourCurves[trimCurvesCat])
                {
                    if (!trimCurveSet.IsEmpty())
                    {
                        List<CurveAndLayers> resCombinedSet = new List<CurveAndLayers>();
                        // Every arc in the set must hit a drill axis; a single miss sends the
                        // whole set to the shape-based fallback.
                        if (trimCurveSet.All(arc => drillCuts.Any(cut => cut.Axis.IsOnCurve((arc as Arc).Center, 0.001))))
                        {
                            foreach (Curve trimCurve in trimCurveSet)
                            {
                                DrillCut drillCut = drillCuts.Find(cut => cut.Axis.IsOnCurve((trimCurve as Arc).Center, 0.001));
                                CurveAndLayers cal = new CurveAndLayers();
                                cal.Layers.Add(layersTrimCurves[startFromLayerIndex].Layer);
                                cal.PanelingLayers.Add((IParsedLayer)layersTrimCurves[startFromLayerIndex].PanelingLayer);
                                cal.TrimCurve = trimCurve;
                                // The depth comes from the matching drill cut, which
                                // TrimInnerLoopCurves later uses for the MP tz value.
                                cal.Depth = drillCut.Depth;
                                if (sheetingTrimmingConfigItem.CombineTrimmingBetweenLayers)
                                {
                                    for (int layerIndex = startFromLayerIndex + 1; layerIndex < layersTrimCurves.Count; layerIndex++)
                                    {
                                        foreach (List<Curve> nextLayerCurveSet in layersTrimCurves[layerIndex].ContourCurves[trimCurvesCat])
                                        {
                                            if (!nextLayerCurveSet.IsEmpty())
                                            {
                                                SheetingTrimmingConfigItem nextLayerConfigItem = layersTrimCurves[layerIndex].LayerConfiguration.AdvancedConfig.SheathingTrimmingSettings.GetConfigurationByLayerIndex(layersTrimCurves[layerIndex].LayerType, layersTrimCurves[layerIndex].PanelingLayer.FirstLayer().SheathinIndexFromCore).GetSheathingTrimmingConfigItem(trimCurvesCat);
                                                // The scan of that layer stops only when its item
                                                // neither combines nor equals the current item; an
                                                // item with CombineTrimmingBetweenLayers set is
                                                // merged even if its other settings differ. The
                                                // break leaves only this layer's sets, so the next
                                                // layer is still checked.
                                                if (!nextLayerConfigItem.CombineTrimmingBetweenLayers && !sheetingTrimmingConfigItem.AreConfigItemEqual(nextLayerConfigItem))
                                                {
                                                    break;
                                                }
                                                foreach (Curve sameLayerTrimCurve in nextLayerCurveSet)
                                                {
                                                    // Matching is by center on the same drill axis, so
                                                    // arcs of different radii on one axis combine.
                                                    if (drillCut.Axis.IsOnCurve((sameLayerTrimCurve as Arc).Center, 0.001))
                                                    {
                                                        cal.Layers.Add(layersTrimCurves[layerIndex].Layer);
                                                        cal.PanelingLayers.Add((IParsedLayer)layersTrimCurves[layerIndex].PanelingLayer);
                                                        cal.CombinedCurves.Add(sameLayerTrimCurve);
                                                    }
                                                }
                                                if (!cal.CombinedCurves.IsNullOrEmptyIList())
                                                {
                                                    // Matched arcs are removed from every set of that
                                                    // layer so its own record won't trim them again;
                                                    // CombinedCurves keeps earlier matches as well,
                                                    // which are compared too.
                                                    layersTrimCurves[layerIndex].ContourCurves[trimCurvesCat].ForEach(set => { set.RemoveAll(x => cal.CombinedCurves.Any(c => c.AreEqualInAnyDirection(x, 0.0001))); });
                                                }
                                            }
                                        }
                                    }
                                }
                                resCombinedSet.Add(cal);
                            }
                        }
                        // A set that produced no drill-matched entries, including one rejected by
                        // the all-on-axis check, is merged by shape instead.
                        if (resCombinedSet.IsNullOrEmptyIList())
                        {
                            resCombinedSet = AnalyzeCurveLoops(sheetingTrimmingConfigItem, trimCurvesCat, layersTrimCurves, startFromLayerIndex, trimCurveSet);
                        }
                        if (!resCombinedSet.IsNullOrEmptyIList())
                        {
                            resultList.Add(resCombinedSet);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return resultList;
        }

        /// <summary>
        /// Merges each non-empty curve set of the starting layer with AnalyzeCurveLoops and keeps
        /// only sets that produced entries; an exception returns the sets completed so far.
        /// </summary>
        private List<List<CurveAndLayers>> CombineCurvesByTrimCategoryBetweenLayers(SheetingTrimmingConfigItem sheetingTrimmingConfigItem, TrimCategoryEnum trimCurvesCat, List<SheetLayerTrimmingCurve> layersTrimCurves, int startFromLayerIndex)
        {
            List<List<CurveAndLayers>> resultList = new List<List<CurveAndLayers>>();
            try
            {
                foreach (List<Curve> trimCurveSet in layersTrimCurves[startFromLayerIndex].ContourCurves[trimCurvesCat])
                {
                    if (!trimCurveSet.IsNullOrEmptyIList())
                    {
                        List<CurveAndLayers> resCombinedSet = AnalyzeCurveLoops(sheetingTrimmingConfigItem, trimCurvesCat, layersTrimCurves, startFromLayerIndex, trimCurveSet);
                        if (!resCombinedSet.IsNullOrEmptyIList())
                        {
                            resultList.Add(resCombinedSet);
                        }
                    }
                }
            }
            catch { }

            return resultList;
        }

        /// <summary>
        /// Wraps each curve of the set in a CurveAndLayers entry for the starting layer and, when
        /// combining is enabled, adds equal curves from later layers after projecting both onto the
        /// starting layer's plane. Matched curves are removed from those later layers. An exception
        /// returns the entries built so far.
        /// </summary>
        private List<CurveAndLayers> AnalyzeCurveLoops(SheetingTrimmingConfigItem sheetingTrimmingConfigItem, 
                                                        TrimCategoryEnum trimCurvesCat, 
                                                        List<SheetLayerTrimmingCurve> layersTrimCurves,
                                                        int startFromLayerIndex,
                                                        List<Curve> trimCurveSet)
        {
            List<CurveAndLayers> resCombined = new List<CurveAndLayers>();
            try
            {
                Plane currentLayerPlane = layersTrimCurves[startFromLayerIndex].LayerPlane;
                foreach (Curve trimCurve in trimCurveSet)
                {
                    CurveAndLayers cal = new CurveAndLayers();
                    cal.Layers.Add(layersTrimCurves[startFromLayerIndex].Layer);
                    cal.PanelingLayers.Add((IParsedLayer)layersTrimCurves[startFromLayerIndex].PanelingLayer);
                    cal.TrimCurve = trimCurve;
                    // The projection onto the current layer plane lets curves of layers at
                    // different heights compare equal; it is done once per curve, and each
                    // candidate is projected the same way.
                    Curve trimCurvePointAngles = currentLayerPlane.Project(trimCurve.Clone());
                    if (sheetingTrimmingConfigItem.CombineTrimmingBetweenLayers)
                    {
                        for (int layerIndex = startFromLayerIndex + 1; layerIndex < layersTrimCurves.Count; layerIndex++)
                        {
                            foreach (List<Curve> sameTrimCurveSet in layersTrimCurves[layerIndex].ContourCurves[trimCurvesCat])
                            {
                                if (!sameTrimCurveSet.IsEmpty())
                                {
                                    SheetingTrimmingConfigItem nextLayerConfigItem = layersTrimCurves[layerIndex].LayerConfiguration.AdvancedConfig.SheathingTrimmingSettings.GetConfigurationByLayerIndex(layersTrimCurves[layerIndex].LayerType, layersTrimCurves[layerIndex].PanelingLayer.FirstLayer().SheathinIndexFromCore).GetSheathingTrimmingConfigItem(trimCurvesCat);
                                    // Same stop rule as in the drill-cut merge: only a next item
                                    // that neither combines nor equals the current one ends the
                                    // scan of that layer's sets.
                                    if (!nextLayerConfigItem.CombineTrimmingBetweenLayers && !sheetingTrimmingConfigItem.AreConfigItemEqual(nextLayerConfigItem))
                                    {
                                        break;
                                    }
                                    foreach (Curve sameLayerTrimCurve in sameTrimCurveSet)
                                    {

                                        // AreEqualInAnyDirection with 0.0001 accepts a candidate
                                        // whose direction is reversed relative to this curve.
                                        if (trimCurvePointAngles.AreEqualInAnyDirection(currentLayerPlane.Project(sameLayerTrimCurve.Clone()), 0.0001))
                                        {
                                            cal.Layers.Add(layersTrimCurves[layerIndex].Layer);
                                            cal.PanelingLayers.Add((IParsedLayer)layersTrimCurves[layerIndex].PanelingLayer);
                                            cal.CombinedCurves.Add(sameLayerTrimCurve);
                                        }
                                    }
                                    if (!cal.CombinedCurves.IsNullOrEmptyIList())
                                    {
                                        // Removing matched curves from all sets of that layer
                                        // keeps them from being trimmed again when that layer's
                                        // own record is built.
                                        layersTrimCurves[layerIndex].ContourCurves[trimCurvesCat].ForEach(set => { set.RemoveAll(x => cal.CombinedCurves.Any(c => c.AreEqualInAnyDirection(x, 0.0001))); });
                                    }
                                }
                            }
                            // CombinedCurves accumulates across layers, so the scan stops at the
                            // first layer without a match only while nothing has matched; for
                            // layers 0, 1 and 2, no match on 1 stops before 2, but a match on 1
                            // lets 2 be checked as well.
                            if (cal.CombinedCurves.IsNullOrEmptyIList()) break;
                        }
                    }
                    resCombined.Add(cal);
                }
            }
            catch
            { }
            return resCombined;
        }

        /// <summary>
        /// Turns one loop into operations. An all-arc loop with OnlyMostInner or OnlyMostOuter
        /// becomes one circle operation per center; every other loop becomes a start reference, the
        /// contour path, a protected-area operation and the contour path again. The result is empty
        /// when TrimByCurves returns nothing.
        /// </summary>
        private List<ComponentOperation> TrimInnerLoopCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedHost frame, BoundingPlanes bp, SheetLayersCombinedTrimmingInfo combinedL, List<CurveAndLayers> curves, SheetingTrimmingConfigItem trimmingConfig, TrimmingOperationType commandCode, RoundOvelappingHolesOperationType roundHolesCommand)
        {
            List<ComponentOperation> result = new List<ComponentOperation>();
            if (curves.All(c => c.TrimCurve is Arc))
            {
                
                if (roundHolesCommand == RoundOvelappingHolesOperationType.OnlyMostInner || roundHolesCommand == RoundOvelappingHolesOperationType.OnlyMostOuter)
                {
                    // Arcs sharing a center collapse to one group, and the group's first arc in
                    // loop order sets the radius; two concentric circles give one operation sized
                    // by whichever comes first.
                    List<IGrouping<XYZ, CurveAndLayers>> roundOvelappingHolesCurvesLists = curves.GroupBy(x => (x.TrimCurve as Arc).Center, new XYZEqualityComparer()).ToList();
                    foreach (var roundHoleCurvesSet in roundOvelappingHolesCurvesLists)
                    {
                        try
                        {
                            List<CurveAndLayers> group = roundHoleCurvesSet.ToList();
                            Arc circle = group[0].TrimCurve as Arc;

                            // OnlyMostInner emits a start reference before each circle and uses
                            // MPF; OnlyMostOuter emits MP without a start reference.
                            if (roundHolesCommand == RoundOvelappingHolesOperationType.OnlyMostInner)
                            {
                                result.Add(_operationsAnalyzer.CreateStartOperationRef(commandCode, 2));
                            }

                            {
                                ComponentOperation mpOperation = new ComponentOperation();
                                mpOperation.OperationType = roundHolesCommand == RoundOvelappingHolesOperationType.OnlyMostInner ? ComponentOperationType.MPF : ComponentOperationType.MP;
                                mpOperation.R = circle.Radius.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                // D is twice the rounded millimetre radius, so a 6 mm radius gives
                                // D 12.
                                mpOperation.D = mpOperation.R * 2;
                                // Center, depth sign and control index follow the same rules as
                                // the MP branch of the main method, but the control index here
                                // comes from the trimmingConfig argument.
                                XYZ recalculatedCenter = ModelParsingUtils.RecalculatePointByPlanes(circle.Center, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
                                mpOperation.lx = recalculatedCenter.X.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                mpOperation.ly = recalculatedCenter.Y.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                mpOperation.lz = recalculatedCenter.Z.ConvertToMillimetersFromApiWithRounding(_docH.Doc);
                                int zInverseDirection = combinedL.LayerType == LayerType.Underlay ? -1 : 1;
                                if (frame.ExportFlipped)
                                {
                                    zInverseDirection *= -1;
                                }
                                mpOperation.ControlIndex = trimmingConfig.ControlCode;
                                mpOperation.tz = (zInverseDirection * group[0].Depth).ConvertToMillimetersFromApiWithRounding(_docH.Doc);

                                result.Add(mpOperation);
                            }
                        }
                        catch { }

                    }
                }
                else
                {
                    // Overlapping-round-holes commands other than the two above send all-arc loops
                    // through the normal path trimming.
                    List<ComponentOperation> drillOperationsList = TrimByCurves(frameAnalyzerConfig, bp, combinedL, curves, trimmingConfig.ControlCode,
                                                     commandCode, trimmingConfig.TiltAngle);
                    if (!drillOperationsList.IsNullOrEmptyIList())
                    {
                        // The start reference uses the commandCode argument, which may be the
                        // rectangular override chosen by the caller.
                        result.Add(_operationsAnalyzer.CreateStartOperationRef(commandCode, 2));
                        result.AddRange(drillOperationsList);

                        // OFFSET ADDITION
                        result.Add(_operationsAnalyzer.CreateProtectedAreaOperation());

                        // The second call has the same arguments as the first, so the same contour
                        // operations follow the protected-area marker.
                        List<ComponentOperation> resOperationsOffsetList = TrimByCurves(frameAnalyzerConfig, bp, combinedL, curves, trimmingConfig.ControlCode,
                                             commandCode, trimmingConfig.TiltAngle);
                        result.AddRange(resOperationsOffsetList);
                    }
                }

            }
            else
            {
                // Loops with any non-arc curve always get the path form, ending with the
                // protected-area marker and the repeated contour.
                List<ComponentOperation> drillOperationsList = TrimByCurves(frameAnalyzerConfig, bp, combinedL, curves, trimmingConfig.ControlCode,
                                                     commandCode, trimmingConfig.TiltAngle);
                if (!drillOperationsList.IsNullOrEmptyIList())
                {
                    result.Add(_operationsAnalyzer.CreateStartOperationRef(commandCode, 2));
                    result.AddRange(drillOperationsList);
                    
                    // OFFSET ADDITION
                    result.Add(_operationsAnalyzer.CreateProtectedAreaOperation());

                    List<ComponentOperation> resOperationsOffsetList = TrimByCurves(frameAnalyzerConfig, bp, combinedL, curves, trimmingConfig.ControlCode,
                                         commandCode, trimmingConfig.TiltAngle);
                    result.AddRange(resOperationsOffsetList);
                }
            }

            return result;
        }

        /// <summary>
        /// Converts curves into one machine path: a PP operation at each curve start not yet
        /// emitted, two arc operations split at the midpoint for arcs, a PP at each line end not
        /// yet emitted, and a closing PP at the first point when the loop is closed. Every point
        /// carries signed depth, control code and tilt. An exception returns the operations built
        /// so far.
        /// </summary>
        private List<ComponentOperation> TrimByCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, 
                                                        BoundingPlanes bp, 
                                                        SheetLayersCombinedTrimmingInfo combinedL, 
                                                        List<CurveAndLayers> curves,
                                                        int controlCode,
                                                        TrimmingOperationType commandCode,
                                                        double tiltAngle)
        {
            List<ComponentOperation> resOperationsOffsetList = new List<ComponentOperation>();
            try
            {
                bool isRoundHole = IsRoundHole(curves);
                // The signs come from ExportConfig.FrameElementsConfig.ExportFlipped, not from the
                // frame itself; ox is +1 only for a flipped non-Underlay layer, so an unflipped
                // Underlay gets ox -1 and z -1, and a flipped Overlay gets ox +1 and z -1.
                int oxInverseDirection = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped && combinedL.LayerType != LayerType.Underlay ? 1 : -1;
                int zInverseDirection = combinedL.LayerType == LayerType.Underlay ? -1 : 1;
                if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                {
                    zInverseDirection *= -1;
                }
                // Closure is judged with _tolerance, so a gap smaller than it still counts as a
                // closed loop and gets the closing point.
                bool isClosed = curves.Select(c => c.TrimCurve).ToList().CheckIfLoopIsClosed(null, _tolerance);
                List<XYZ> insertedPoints = new List<XYZ>();
                // The tilt angle is converted to decimal degrees with rounding once and shared by
                // all points of the path.
                double oxTiltAngleValue = tiltAngle.ConvertToDecimalDegreesFromApiWithRounding(_docH.Doc);
                foreach (CurveAndLayers curveAndLayers in curves)
                {
                    // Shared endpoints are emitted once; for lines p0 to p1 and p1 to p2 the
                    // output is p0, p1, p2, because the second line's start matches the recorded
                    // p1.
                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curveAndLayers.TrimCurve, 0), _tolerance)))
                    {
                        resOperationsOffsetList.Add(_operationsAnalyzer.CalculatePPOperationForPoint(_docH.Doc, bp, CurveUtils.GetEndPoint(curveAndLayers.TrimCurve, 0),
                        combinedL.LayerPlane, oxInverseDirection * curveAndLayers.Depth, zInverseDirection * curveAndLayers.Depth, controlCode, oxTiltAngleValue));
                        insertedPoints.Add(CurveUtils.GetEndPoint(curveAndLayers.TrimCurve, 0));
                    }
                    if (curveAndLayers.TrimCurve is Arc)
                    {
                        Arc arc = curveAndLayers.TrimCurve as Arc;
                        XYZ midPoint = curveAndLayers.TrimCurve.MiddlePoint();

                        // The arc is split at its midpoint so that each half becomes a separate
                        // arc operation.
                        List<Curve> arcParts = curveAndLayers.TrimCurve.SplitCurve(midPoint, 0.0025602645572916664, true);

                        // When the split fails or returns nothing, the whole arc is passed to the
                        // first arc operation.
                        if (!arcParts.IsNullOrEmptyIList() && arcParts.Count > 0)
                        {
                            arc = arcParts[0] as Arc;
                        }
                        // The first arc operation ends at the midpoint; the midpoint is not
                        // recorded among the inserted points.
                        resOperationsOffsetList.Add(_operationsAnalyzer.CreateArcOperation(_docH.Doc, bp, arc, midPoint,
                        oxInverseDirection * curveAndLayers.Depth, zInverseDirection * curveAndLayers.Depth, controlCode, oxTiltAngleValue, WUPArcType.Invalid));
                        if (!arcParts.IsNullOrEmptyIList() && arcParts.Count > 1)
                        {
                            arc = arcParts[1] as Arc;
                        }
                        // The second arc goes to the first listed curve point that differs from
                        // the last recorded point within _tolerance, and that point is recorded as
                        // the new end.
                        XYZ lastPoint = curveAndLayers.TrimCurve.GetCurvePoints(false, false).Find(x => !x.IsTwoPointsEqualByDoubleComparison(insertedPoints.Last(), _tolerance));
                        resOperationsOffsetList.Add(_operationsAnalyzer.CreateArcOperation(_docH.Doc, bp, arc, lastPoint,
                        oxInverseDirection * curveAndLayers.Depth, zInverseDirection * curveAndLayers.Depth, controlCode, oxTiltAngleValue, WUPArcType.Invalid));
                        insertedPoints.Add(lastPoint);
                    }
                    else if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curveAndLayers.TrimCurve, 1), _tolerance)))
                    {
                        resOperationsOffsetList.Add(_operationsAnalyzer.CalculatePPOperationForPoint(_docH.Doc, bp, CurveUtils.GetEndPoint(curveAndLayers.TrimCurve, 1),
                        combinedL.LayerPlane, oxInverseDirection * curveAndLayers.Depth, zInverseDirection * curveAndLayers.Depth, controlCode, oxTiltAngleValue));
                        insertedPoints.Add(CurveUtils.GetEndPoint(curveAndLayers.TrimCurve, 1));
                    }
                }
                if (isClosed)
                {
                    // The closing point returns to the first emitted point and uses the first
                    // curve's depth for both signed values.
                    resOperationsOffsetList.Add(_operationsAnalyzer.CalculatePPOperationForPoint(_docH.Doc, bp, insertedPoints[0],
                    combinedL.LayerPlane, oxInverseDirection * curves[0].Depth, zInverseDirection * curves[0].Depth, controlCode, oxTiltAngleValue));
                }

            }
            catch
            {

            }
            // May be partial or empty; callers test for emptiness before adding a start reference.
            return resOperationsOffsetList;
        }
    }
}
