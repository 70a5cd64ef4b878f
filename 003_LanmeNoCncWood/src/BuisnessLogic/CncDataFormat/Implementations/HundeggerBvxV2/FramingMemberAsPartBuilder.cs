/*
 * Turns parsed sheathing and beam members of a host frame into BVX part objects. Sheathing becomes
 * a polygonal part with an outer outline and inner contours, and beams become a rectangular part
 * filled with fixed defaults. A caller gets a builder from Init with a document container, then
 * chains ForParsedHost and InLayer before calling either Create overload; both overloads read the
 * host's frame configuration, so the host must be set first. CreateContour converts each curve
 * loop into point, line and arc entries. Round inner loops may instead become drill cuts added to
 * the sheathing's own Cuts list, with AnySameDrill keeping out duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.Outline;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.CollectionExtensions;
using LanmeNo.CncWood.Utils;
using LanmeNo.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2



{
    /// <summary>
    /// Holds the document and the chosen host and layer between the chained setup calls, so one
    /// instance builds parts for one host and layer at a time.
    /// </summary>
    public class FramingMemberAsPartBuilder
    {
        /// <summary>
        /// Supplies the Revit document for element and material lookups and the project document
        /// for unit conversion.
        /// </summary>
        DocumentContainer _docH;
        /// <summary>
        /// Source of the frame and its analyzer configuration; both Create overloads dereference
        /// it.
        /// </summary>
        IParsedHost _parsedHost;
        /// <summary>
        /// Optional fallback source for the sheathing's material and name.
        /// </summary>
        IParsedLayer _layer;

        /// <summary>
        /// Private, so instances come only through Init.
        /// </summary>
        FramingMemberAsPartBuilder(DocumentContainer docH)
        {
            _docH = docH;
        }

        public static FramingMemberAsPartBuilder Init(DocumentContainer docH)
        {
            return new FramingMemberAsPartBuilder(docH);

        }
        /// <summary>
        /// Returns the same instance so the setters can be chained.
        /// </summary>
        public FramingMemberAsPartBuilder ForParsedHost(IParsedHost parsedHost)
        {
            _parsedHost = parsedHost;
            return this;
        }

        /// <summary>
        /// The layer supplies the material when the element has none and supplies the name when
        /// neither sort mark nor material exists.
        /// </summary>
        public FramingMemberAsPartBuilder InLayer(IParsedLayer layer)
        {
            _layer = layer;
            return this;
        }



        /// <summary>
        /// Returns null when the sheathing or its outer contour is missing or empty, or when any
        /// step throws. The argument must also be a ParsedSheat: otherwise the cast yields null,
        /// the next dereference throws, and the result is null.
        /// </summary>
        public PolygonalPart Create(IParsedSheat parsedSheat)
        {
            PolygonalPart part = null;

            try
            {
                // Any null link in the chain, or an empty loop, makes the ?? fall back to true and
                // returns null.
                if (parsedSheat?.ProfileContour?.ContourLoop?.IsEmpty() ?? true) return null;

                var config = _parsedHost.Frame.FrameAnalyzerConfig
                    .GetConfigForPart(parsedSheat.E);

                var parsedSheath = parsedSheat as ParsedSheat;

                part = new PolygonalPart();

                part.ParsedSheathing = parsedSheat;
                part.PartNo = parsedSheath.BeamCNCPartNumberOrIdInteger().ToString();

                // Looks up the material assigned on the element; when that lookup finds nothing,
                // the layer's material is used.
                var materialE = _docH.Doc.GetElement(
                    parsedSheath.E.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM).AsElementId());

                if (materialE == null)
                    materialE = _layer?.GetLayerMaterial();

                part.Material = materialE?.Name;
                // For CLT panel frames, the marking rule rebuilds the material name and receives
                // the looked-up name as its input.
                if (_parsedHost.Frame.IsCltPanels())
                {
                    part.Material = config.MarkingConfig.CltPanelsMarkingRules.MaterialNamingRule.
                        GenerateName(parsedSheat.E, _docH, part.Material);
                }

                // Name precedence is the sort mark, then the material name, then the layer
                // function as text.
                string name = parsedSheath.E.GetFM_SortMark(true);
                if (String.IsNullOrWhiteSpace(name))
                    name = (materialE != null) ? materialE.Name : _layer.GetLayerFunction().ToString();

                part.Name = name;

                part.FrameBox = new FrameBox();
                // Sizes come from the solids in API units and are rounded to millimetres; the Z
                // size serves as both Thickness and DimensionZ.
                var dimX = parsedSheat.L_by_Solids_PV;
                var dimY = parsedSheat.W_by_Solids_PV;
                var dimZ = parsedSheat.H_by_Solids_PV;
                part.Thickness = dimZ.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);
                part.FrameBox.DimensionX = dimX.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);
                part.FrameBox.DimensionY = dimY.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);
                part.FrameBox.DimensionZ = dimZ.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);

                part.Outline = new OutlineBvx();
                part.Outline.Items = new List<object>();
                // The outer loop is read starting from the left side, counterclockwise, and is not
                // explicitly closed, so its first point is not repeated at the end.
                var contourCurves = parsedSheath.ProfileContour.ContourLoopStartingFromLeftSideCounterclockwise;
                var contour = CreateContour(parsedSheath.BP, contourCurves);
                if (!contour.IsNullOrEmptyIList())
                    part.Outline.Items.AddRange(contour);
                if (!parsedSheath.ProfileContour.AllInnerClosedLoops.IsNullOrEmptyIList())
                {
                    var inlines = new List<InlineBvx>();
                    var drillsToExclude = new List<List<Curve>>();
                    // The configured diameters are halved because the loops are compared by arc
                    // radius.
                    var smallDrillRadius = config.ExportConfig.FrameElementsConfig.MinimalDrillOperationDiameter / 2;
                    var drillCommanndRaduis = config.ExportConfig.FrameElementsConfig.DrillOperationBvxCltCommandDiameter / 2;
                    foreach (var innerClosedLoop in parsedSheat.ProfileContour.AllInnerClosedLoops)
                    {
                        var drillMarkup = false;
                        // A loop counts as a round hole only if every curve is an Arc, the loop is
                        // closed, and every radius equals the first arc's radius; for example, two
                        // semicircles of radius 10 qualify.
                        if (innerClosedLoop.All(x => x is Arc) && innerClosedLoop
                            .IsClosedLoop() && innerClosedLoop.All(x => (x as Arc).Radius.IsDoublesEqual((innerClosedLoop[0] as Arc).Radius)))
                        {
                            // Holes below the minimal drill size are dropped entirely, neither
                            // drilled nor outlined; with a minimal diameter of 8, a hole of radius
                            // 3 is skipped.
                            if ((innerClosedLoop[0] as Arc).Radius.IsLessAndNotEqual(smallDrillRadius)) continue;
                            // Only a radius strictly above the command radius picks the
                            // larger-hole setting; an equal radius uses the smaller-hole setting.
                            var drillType = (innerClosedLoop[0] as Arc).Radius > drillCommanndRaduis ?
                                config.ExportConfig.FrameElementsConfig.DrillOperationBvxCltLargerCommand :
                                config.ExportConfig.FrameElementsConfig.DrillOperationBvxCltSmallerCommand;
                            // With the Command setting, the hole becomes drill cuts instead of an
                            // inline contour; if no cut is produced, it falls through to outline
                            // handling below.
                            if (drillType == DrillingOperationTypeBvxClt.Command)
                            {
                                var drillCommands = AddDrillCommandToSheatCutsByInnerContour(_parsedHost, _layer, parsedSheat, innerClosedLoop);
                                if (drillCommands != null && drillCommands.Count > 0)
                                {
                                    // The Cuts list is created on first use, and each new drill is
                                    // added only if no matching drill is already there.
                                    if (parsedSheat.Cuts == null) parsedSheat.Cuts = new List<ICut>();
                                    foreach (var item in drillCommands)
                                        if (!AnySameDrill(parsedSheat, item))
                                            parsedSheat.Cuts.Add(item);
                                    continue;
                                }
                            }

                            // A hole already outlined with the same radius and its center on this
                            // axis along the profile normal is treated as the same hole, so it is
                            // not outlined twice.
                            Curve axisLine = (innerClosedLoop[0] as Arc).Center.NewLine(parsedSheat.ProfileContour.PV.N);

                            if (drillsToExclude.Any(x => (x[0] as Arc).Radius.IsDoublesEqual((innerClosedLoop[0] as Arc).Radius)
                                        && axisLine.IsOnCurve((x[0] as Arc).Center)))
                                continue;

                            // The loop is recorded in drillsToExclude only after its contour has
                            // been built successfully.
                            drillMarkup = true;
                        }
                        // Non-round loops, and round loops not turned into drill commands, each
                        // become one inline contour.
                        var innerContour = CreateContour(parsedSheat.BP, innerClosedLoop);
                        if (innerContour.IsNullOrEmptyIList()) continue;
                        if (drillMarkup)
                            drillsToExclude.Add(innerClosedLoop);
                        var inline = new InlineBvx();
                        inline.Items = new List<object>();
                        inline.Items.AddRange(innerContour);
                        inlines.Add(inline);
                    }
                    // Inlines stays unset when no inner loop produced a contour.
                    if (!inlines.IsNullOrEmptyIList())
                    {
                        part.Inlines = new InlinesBvx();
                        part.Inlines.Items.AddRange(inlines);
                    }

                }


            }
            catch
            {
                // Any exception discards the partly built part.
                part = null;
            }
            return part;

        }

        /// <summary>
        /// Expects at least one curve; an empty list throws on index 0. Every coordinate passes
        /// through RecalculatePointByMemberBoundings into the member's own frame. The result starts
        /// with a point entry, then adds one line entry per straight curve and two or four arc
        /// entries per arc.
        /// </summary>
        public List<BaseOutlineType> CreateContour(BoundingPlanes parsedElementBp, List<Curve> contourCurves, bool closeLoop = false)
        {
            var contour = new List<BaseOutlineType>();
            var startPoint = OperationsBuilder.RecalculatePointByMemberBoundings(_docH.Doc, parsedElementBp,
                contourCurves[0].EndPoint(0));

            var firstPointBvx = new PointBvx() { X = startPoint.X, Y = startPoint.Y, CuttingCreationState = CuttingCreationState.Automatic };
            contour.Add(firstPointBvx);
            // Tracks the end of the walk so far, so each next curve can be checked against it.
            var currentPointInCountour = contourCurves[0].EndPoint(0);
            for (int i = 0; i < contourCurves.Count; i++)
            {

                var curve = contourCurves[i];
                // A curve whose end touches the current point is reversed so the walk keeps one
                // direction; curves matching at neither end are used as they come.
                if (curve.EndPoint(1).AreEqual(currentPointInCountour))
                    curve = curve.CreateReversed();

                currentPointInCountour = curve.EndPoint(1);

                if (curve is Arc arc)
                {
                    var arcDirectionVector = arc.Direction();
                    // The arc is counterclockwise when the center-to-midpoint vector lies left of
                    // the arc direction, judged against the top side plane.
                    ContourArcDirection arcDirection =
                        arc.Center.GetVector(arc.MiddlePoint()).IsOnLeft(arcDirectionVector, parsedElementBp.TopSide)
                            ? ContourArcDirection.CCW : ContourArcDirection.CW;
                    // Holds a full circumference; an arc longer than half of it gets three
                    // intermediate points so the machine reading is unambiguous. For radius 10, a
                    // full circle of about 62.8 exceeds 31.4, so points at parameters 0.25, 0.5
                    // and 0.75 are written.
                    var arcLength = 2 * Math.PI * arc.Radius;
                    if (arc.ApproximateLength > arcLength / 2)
                    {
                        for (int y = 1; y <= 3; y++)
                        {
                            var arcMediumPoint = OperationsBuilder.RecalculatePointByMemberBoundings(_docH.Doc, parsedElementBp,
                                     (curve.Evaluate(0.25 * y, true)));

                            var arcPointBvx = new ArcBvx() { Direction = arcDirection, Radius = arc.Radius.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument), X = arcMediumPoint.X, Y = arcMediumPoint.Y, CuttingCreationState = CuttingCreationState.Automatic }; ;
                            contour.Add(arcPointBvx);

                        }
                    }
                    else
                    {
                        // A half circle or less needs only its midpoint as the intermediate point.
                        var arcMediumPoint = OperationsBuilder.RecalculatePointByMemberBoundings(_docH.Doc, parsedElementBp, arc.MiddlePoint());
                        var arcPointBvx = new ArcBvx() { Direction = arcDirection, Radius = arc.Radius.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument), X = arcMediumPoint.X, Y = arcMediumPoint.Y, CuttingCreationState = CuttingCreationState.Automatic };
                        contour.Add(arcPointBvx);
                    }


                    // Each arc ends with an arc entry at its end point that carries the same
                    // direction and radius.
                    var endArcPoint = OperationsBuilder.RecalculatePointByMemberBoundings(_docH.Doc, parsedElementBp, arc.EndPoint(1));
                    var endPointBvx = new ArcBvx() { Direction = arcDirection, Radius = arc.Radius.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument), X = endArcPoint.X, Y = endArcPoint.Y, CuttingCreationState = CuttingCreationState.Automatic };
                    contour.Add(endPointBvx);

                }
                else
                {
                    var endPoint = OperationsBuilder.RecalculatePointByMemberBoundings(_docH.Doc,
                        parsedElementBp, curve.EndPoint(1));
                    var pointBvx = new LineBvx() { X = endPoint.X, Y = endPoint.Y, CuttingCreationState = CuttingCreationState.Automatic };
                    contour.Add(pointBvx);

                }

            }
            // Closing appends the same first point object again.
            if (closeLoop)
                contour.Add(firstPointBvx);
            return contour;
        }

        /// <summary>
        /// Groups the loop's arcs by center with a point comparer, so a circle split into several
        /// arcs yields one drill per distinct center. Any exception is swallowed, and the drills
        /// built so far are returned.
        /// </summary>
        List<DrillCut> AddDrillCommandToSheatCutsByInnerContour(IParsedHost parsedHost, IParsedLayer layer, IParsedSheat parsedSheat, List<Curve> innerClosedLoop)
        {
            List<DrillCut> drillCuts = new List<DrillCut>();
            try
            {
                foreach (var arcByCentersPartition in innerClosedLoop.GroupBy(x => (x as Arc).Center, new XYZEqualityComparer()))
                {
                    var representingArc = arcByCentersPartition.ToList()[0] as Arc;
                    var arcCenter = representingArc.Center;

                    // The bounding plane nearest the center is taken as the face the drill enters;
                    // centers with no such plane produce no drill.
                    var onSPlane = parsedSheat.BP.FindNearestPlaneToPoint(arcCenter);
                    if (onSPlane != null)
                    {

                        Plane left = null, right = null;
                        parsedSheat.BP.FindLeftRightSidePlanesForCutPossition(onSPlane, ref left, ref right);
                        var drill = new DrillCut();
                        drill.Type = CutType.DrillByDetail;

                        // The diameter is twice the arc radius, kept in API units without
                        // conversion.
                        drill.Diameter = representingArc.Radius * 2;
                        drill.CutPositionPlane = onSPlane;
                        drill.Position = parsedSheat.BP.FindPositionByNormal(onSPlane.Normal);
                        drill.InsertionPoint = arcCenter;
                        // Zero angle and bevel describe a drill square to the face.
                        drill.Angle = 0;
                        drill.Bevel = 0;
                        drill.crossMeasPlane1 = right;
                        // Measures the drill's position along the member from the start plane and
                        // across it from the right side plane.
                        drill.DistanceFromStart1 = arcCenter.DistanceFromStart(parsedSheat.BP.StartPlaneForDistance);
                        drill.CrossMeas1 = arcCenter.DistanceTo(right.PointProjectionOnPlane(arcCenter));
                        drillCuts.Add(drill);

                    }
                }


            }
            catch
            {

            }
            return drillCuts;
        }
        /// <summary>
        /// Reports a duplicate when an existing drill has the same diameter and its insertion point
        /// equals either the new point or that point moved onto the opposite face. This lets a hole
        /// seen from both sides count once; any exception reports false. Expects Cuts to be
        /// non-null.
        /// </summary>
        bool AnySameDrill(IParsedSheat parsedSheat, DrillCut drillOperation)
        {
            XYZ opInsertionPoint;
            try
            {


                // Finds the opposite face as the plane whose normal is the reverse of the drill
                // face's normal.
                var vectorLikeSPlane = parsedSheat.BP.FindPlaneByNormal(drillOperation.CutPositionPlane.Normal.Negate());
                opInsertionPoint = drillOperation.InsertionPoint.GetOnPlane(vectorLikeSPlane);

                if (parsedSheat.Cuts.Any(ci => ci is DrillCut && ((ci as DrillCut).Diameter).IsDoublesEqual(drillOperation.Diameter) && ((ci as DrillCut).InsertionPoint.ArePointsEqual(drillOperation.InsertionPoint)
                    || (ci as DrillCut).InsertionPoint.ArePointsEqual(opInsertionPoint)))) return true;


            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Builds a rectangular part from a beam; any exception yields null.
        /// </summary>
        public PartBaseBvx Create(IParsedBeamWithCuts parsedBeam)
        {
            RectangularPart part = null;
            try
            {
                // The marking configuration is chosen by the element's CNC element type.
                var config = _parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.
                    GetMarkingConfigForElementType(
                HelperUtils.DefineCncElementType((parsedBeam.ParsedBeam.E))
                );

                part = new RectangularPart();
                part.ParsedBeam = parsedBeam;

                // The naming rule gets the beam's part name or id as its default text.
                part.Name = config.MarkLabelNamingRule.
                    GenerateName(parsedBeam.ParsedBeam.E, _docH, parsedBeam.ParsedBeam.BeamCNCPartNameOrId());

                part.FrameBox = new FrameBox();
                // Each beam part asks for one piece, with none finished yet.
                part.ReqQuantity = 1;
                part.FinishedQuantity = 0;

                var dimX = parsedBeam.ParsedBeam.L_by_Solids_PV;
                var dimY = parsedBeam.ParsedBeam.W_by_Solids_PV;
                var dimZ = parsedBeam.ParsedBeam.H_by_Solids_PV;
                // Unlike the polygonal part, the sizes are stored on the part itself, and the new
                // FrameBox stays without dimensions.
                part.DimensionX = dimX.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);
                part.DimensionY = dimY.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);
                part.DimensionZ = dimZ.ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);

                // Without a material rule, the material is an empty string.
                part.Material = config.MaterialNamingRule?.
                    GenerateName(parsedBeam.ParsedBeam.E, _docH, "") ?? "";
                part.GrainDirection = "DirectionX";
                part.ForceGrainDirection = false;

                // A fixed key string shared by every beam part.
                part.Key = "{A39EDBD6-DF43-4F87-964F-7E46320021A5}";
                part.Offset1 = 0;
                part.Offset2 = 0;
                part.Offset3 = 0;
                part.Offset4 = 0;

                // Places the part centrally in Y and Z, with zero offsets and no frame box
                // adjustment.
                part.DeltaYUsage = DeltaUsage.Center;
                part.DeltaZUsage = DeltaUsage.Center;

                part.AdjustFramebox = false;
                part.StandardPart = false;
                part.StrategyKey = "";

            }
            catch
            {
                part = null;
            }
            return part;

        }

    }


}
