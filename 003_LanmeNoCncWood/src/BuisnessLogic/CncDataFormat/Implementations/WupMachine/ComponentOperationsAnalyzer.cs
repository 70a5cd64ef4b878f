/*
 * Turns the cuts found on one framing element into an ordered list of ComponentOperation records
 * for a CNC export, converting model geometry in internal units and radians into millimetres and
 * degrees measured from bounding planes. Analyze walks the cuts, picks a builder by CutType and
 * component type, and appends whatever that builder returns. Builders signal that there is nothing
 * to emit with null or an empty list. Contour cuts emit a reference-side operation followed by a
 * chain of PP and KB point operations built by the shared path and point helpers. Public helpers
 * also build point, arc, marking, nailing and reference operations, and
 * CreatePMLOperationForNailers edits a Wup's layer list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Models;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB.Structure;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.SplitExtentions.Utilities;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB.Structure.StructuralSections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.WupMachine;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Holds only the document container given to New. Every builder creates new ComponentOperation
    /// objects on each call and keeps no results between calls.
    /// </summary>
    public class ComponentOperationsAnalyzer
    {
        DocumentContainer _docH;

        /// <summary>
        /// Private, so instances come only from the New factory.
        /// </summary>
        ComponentOperationsAnalyzer(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Factory used in place of the private constructor; the container is passed through
        /// unchanged.
        /// </summary>
        public static ComponentOperationsAnalyzer New(DocumentContainer docH)
        {
            return new ComponentOperationsAnalyzer(docH);
        }

        /// <summary>
        /// Produces the operations for one component by handling the cuts in list order, so the
        /// output keeps that order and each cut adds zero or more operations. The component type
        /// gates several cases: vertical nailers and sidings get no seat, opening, birdsmouth, V or
        /// end cutout operations, while plain and along-side cuts need plates or studs. Any
        /// exception inside the loop is swallowed by the outer catch, which stops the remaining
        /// cuts and returns the operations already collected. Cut types with no case add nothing.
        /// </summary>
        public List<ComponentOperation> Analyze(Component co,
            IParsedElement parsedItem, List<ICut> cuts, IParsedHost cncFrame, IParsedLayer layer,
            bool dimmensionsWereSwaped, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();
            try
            {
                // Host bounding planes. Nailing, pad nailing, single drilling and along-side cuts
                // measure from these, while the contour builders mostly use the element's own
                // planes (parsedItem.BP).
                BoundingPlanes bP = cncFrame.BP;
                foreach (ICut cut in cuts)
                {
                    switch (cut.Type)
                    {
                        case CutType.NailingLine:
                            {
                                // Each nailing point on the line becomes its own single-nail
                                // operation. An empty result adds nothing for this cut.
                                var nailingOperations = CreateNailingLineBySingleNailsOperations(bP, cncFrame.Frame.GetFrameVectors(), parsedItem, cut as NailingLineCut);
                                if (nailingOperations.IsNotEmpty())
                                {
                                    operations.AddRange(nailingOperations);
                                }
                                break;
                            }

                        case CutType.PadsNailingLine:
                            // The configuration is reached through null-conditional access, so a
                            // missing pads-nailing section gives null here,
                            // CreatePadNailingOperation returns null, and no operation is added
                            // for this cut.
                            var padNailing = CreatePadNailingOperation(bP, cncFrame.Frame.GetFrameVectors(), parsedItem, cut as NailingLineCut, frameAnalyzerConfig?.AdvancedConfig?.MainFrameConfig?.PadsNailingSettings);
                            if (padNailing != null)
                            {
                                operations.Add(padNailing);
                            }
                            break;

                        case CutType.Cut:
                            {
                                MachineOperation machineOperation = cut as MachineOperation;
                                // A plain cut is emitted only for top and bottom plates and
                                // vertical and horizontal studs. For other component types, or
                                // when the cut is not a MachineOperation, the case adds nothing.
                                if (machineOperation != null && (
                                    co.TypeOfComponent == ComponentType.TopPlate ||
                                    co.TypeOfComponent == ComponentType.BottomPlate ||
                                    co.TypeOfComponent == ComponentType.VerticalStud ||
                                    co.TypeOfComponent == ComponentType.HorizontalStud
                                    ))
                                {
                                    // Square ends are skipped: when both angle and bevel equal π/2
                                    // in absolute value, no SG operation is made. For example,
                                    // Angle = π/2 with Bevel = −π/2 gives nothing, while Angle =
                                    // π/3 gives an operation whatever the bevel.
                                    if (!DoubleUtilities.IsDoublesEqual(Math.Abs(machineOperation.Angle), Math.PI / 2) ||
                                        !DoubleUtilities.IsDoublesEqual(Math.Abs(machineOperation.Bevel), Math.PI / 2))
                                    {
                                        var singleCut = CreateCut(cncFrame.Frame.GetFrameVectors(), parsedItem, machineOperation, dimmensionsWereSwaped);
                                        if (singleCut != null)
                                        {
                                            operations.Add(singleCut);
                                        }
                                    }
                                }
                                break;
                            }

                        case CutType.AlongSideCut:
                            // Along-side cuts use the same plate and stud filter as plain cuts and
                            // need the cut to be a MachineOperation.
                            if (cut is MachineOperation)
                            {
                                if (
                                    co.TypeOfComponent == ComponentType.TopPlate ||
                                    co.TypeOfComponent == ComponentType.BottomPlate ||
                                    co.TypeOfComponent == ComponentType.VerticalStud ||
                                    co.TypeOfComponent == ComponentType.HorizontalStud
                                )
                                {
                                    var alongSideCut = CreateAlongSideCut(bP, cncFrame.Frame.GetFrameVectors(), parsedItem, cut as MachineOperation);
                                    if (alongSideCut != null)
                                    {
                                        operations.Add(alongSideCut);
                                    }
                                }
                            }
                            break;

                        case CutType.SeatCut:
                            // Seat cuts are skipped for vertical nailers and sidings. This branch
                            // reads frameAnalyzerConfig.ExportConfig without null-conditional
                            // access, so it needs a configuration whose frame elements section is
                            // filled.
                            if (cut is SeatCut && co.TypeOfComponent != ComponentType.VerticalNailer
                                && co.TypeOfComponent != ComponentType.VerticalSiding
                                && co.TypeOfComponent != ComponentType.HorizontalSiding
                                && co.TypeOfComponent != ComponentType.VerticalNailer
                                )
                            {
                                // The configured seat-cut command decides, inside CreateSeatCut,
                                // between the PAF contour and the single FRZ/FRY milling
                                // operation.
                                var seatCutOperations = CreateSeatCut(
                                    frameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeatCutOperationWupCommand,
                                    cncFrame, parsedItem, cut as SeatCut);
                                if (!seatCutOperations.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(seatCutOperations);
                                }
                            }
                            break;

                        case CutType.RoundHole:
                        case CutType.RoundOpening:
                            {
                                var drilC = cut as DrillCut;
                                if (drilC != null)
                                {
                                    List<ComponentOperation> drilingOperations = null;
                                    // PAF drilling is tried first only when the configuration
                                    // selects PAF for this diameter band. If PAF is not selected,
                                    // or the PAF build returns null, control falls through to the
                                    // single drilling operation.
                                    if (CheckDrillingOperationType(co, drilC, frameAnalyzerConfig))
                                    {
                                        // The PAF route takes the layer type from
                                        // layer.GetLayerTypeFromConfig(), while the fallback below
                                        // reads the first layer's LayerTypeFromConfig.
                                        drilingOperations = CreateDrillCutByPAF(cncFrame, co, bP, parsedItem, cut as DrillCut, layer.GetLayerTypeFromConfig());
                                    }
                                    if (drilingOperations == null)
                                    {
                                        // Fallback: one BO-type drilling operation, or nothing
                                        // when CreateDrillCut cannot place it.
                                        var drillSingleOperation = CreateDrillCut(bP, cncFrame.Frame.GetFrameVectors(), co, parsedItem, cut as DrillCut, layer.FirstLayer().LayerTypeFromConfig);
                                        if (drillSingleOperation != null)
                                        {
                                            drilingOperations = new List<ComponentOperation>() { drillSingleOperation };
                                        }
                                    }
                                    if (drilingOperations != null)
                                    {
                                        foreach (var operation in drilingOperations)
                                        {
                                            operations.Add(operation);
                                        }
                                    }
                                }

                                break;
                            }
                        case CutType.RectangularOpening:
                        case CutType.RectangularHole:
                            // Rectangular openings and holes share one builder and the same
                            // vertical-nailer and siding filter.
                            if (co.TypeOfComponent != ComponentType.VerticalNailer
                            && co.TypeOfComponent != ComponentType.VerticalSiding
                            && co.TypeOfComponent != ComponentType.HorizontalSiding
                            && co.TypeOfComponent != ComponentType.VerticalNailer
                            )
                            {
                                var rectOpeningOperations = CreateRectangularOpeningCuts(cncFrame, bP, parsedItem, cut as RectHoleCut, layer.GetLayerTypeFromConfig());
                                if (!rectOpeningOperations.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(rectOpeningOperations);
                                }
                            }
                            break;

                        case CutType.Housing:
                            {
                                // Housings have no component-type filter and are built as a PAF
                                // contour for every component.
                                var housingOperations = CreateHousingAsPAF(cncFrame, co, parsedItem, cut as HousingCut);
                                if (!housingOperations.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(housingOperations);
                                }
                                break;
                            }

                        case CutType.ProfileCotour:
                            {
                                // Profile contours, like housings, apply to every component type.
                                var profileOperations = CreateProfileAsPAF(cncFrame, co, parsedItem, cut as ProfileContourCut);
                                if (!profileOperations.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(profileOperations);
                                }
                                break;
                            }

                        case CutType.BirdsMouth:
                            if (co.TypeOfComponent != ComponentType.VerticalNailer
                            && co.TypeOfComponent != ComponentType.VerticalSiding
                            && co.TypeOfComponent != ComponentType.HorizontalSiding
                            && co.TypeOfComponent != ComponentType.VerticalNailer
                            )
                            {
                                // A birdsmouth becomes one SG operation whose reference side is
                                // the numeric value of the cut position.
                                var birdsMoughtOperations = CreateBirdsMouthCut(bP, parsedItem, cut as MachineOperation);
                                if (!birdsMoughtOperations.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(birdsMoughtOperations);
                                }
                            }
                            break;

                        case CutType.VCut:
                            if (co.TypeOfComponent != ComponentType.VerticalNailer
                            && co.TypeOfComponent != ComponentType.VerticalSiding
                            && co.TypeOfComponent != ComponentType.HorizontalSiding
                            && co.TypeOfComponent != ComponentType.VerticalNailer
                            )
                            {
                                // V cuts yield a pair of SG operations, one per cut face, or
                                // nothing.
                                var vCutOperations = CreateVCutsOperations(cncFrame.Frame.GetFrameVectors(), parsedItem, cut as VCutOperation);
                                if (!vCutOperations.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(vCutOperations);
                                }
                            }
                            break;

                        case CutType.EndRectCutout:
                            if (co.TypeOfComponent != ComponentType.VerticalNailer
                            && co.TypeOfComponent != ComponentType.VerticalSiding
                            && co.TypeOfComponent != ComponentType.HorizontalSiding
                            && co.TypeOfComponent != ComponentType.VerticalNailer
                            )
                            {
                                // End rectangular cutouts are cleared by a row of SG passes across
                                // the cut width.
                                var cutoutWithCircleOnEndCut = CreateCutoutOnEndCut(parsedItem, cut as RectHoleCut);
                                if (!cutoutWithCircleOnEndCut.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(cutoutWithCircleOnEndCut);
                                }
                            }
                            break;
                        case CutType.EndSlotCutout:
                            if (co.TypeOfComponent != ComponentType.VerticalNailer
                            && co.TypeOfComponent != ComponentType.VerticalSiding
                            && co.TypeOfComponent != ComponentType.HorizontalSiding
                            && co.TypeOfComponent != ComponentType.VerticalNailer)
                            {
                                // End slots are cleared the same way, with the passes stepped
                                // along the slot's width curve.
                                var cutoutWithCircleOnEndCut = CreateSlotCutoutOnEndCut(parsedItem, cut as EndSlotCut);
                                if (!cutoutWithCircleOnEndCut.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(cutoutWithCircleOnEndCut);
                                }
                            }
                            break;

                        case CutType.PositionLayoutMark:
                            {
                                // Layout position marks become MPL marking lines measured from the
                                // element's reference side.
                                var markLines = CreateLayoutPositionMarks(frameAnalyzerConfig, bP, cncFrame.Frame.GetFrameVectors(), parsedItem, cut as LayoutPositionMarkCut);
                                if (!markLines.IsNullOrEmptyIList())
                                {
                                    operations.AddRange(markLines);
                                }
                            }
                            break;

                    }
                }
            }
            catch (Exception ex)
            {

            }
            return operations;
        }

        /// <summary>
        /// Chooses the PAF route by diameter band. A diameter up to and including
        /// DrillOperationWupCommandMaxDiameter uses DrillOperationWupCommand, a larger one uses
        /// LargeDrillOperationWupCommand, and the result is true only when the chosen command is
        /// PAF. For example, with a maximum equal to 20 mm, a 30 mm hole and
        /// LargeDrillOperationWupCommand = PAF give true, whatever the small-hole command is.
        /// </summary>
        bool CheckDrillingOperationType(Component co, DrillCut drilC, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            return (drilC.Diameter.IsLessOrEqual(frameAnalyzerConfig.ExportConfig.FrameElementsConfig.DrillOperationWupCommandMaxDiameter) && frameAnalyzerConfig.ExportConfig.FrameElementsConfig.DrillOperationWupCommand == DrillingOperationType.PAF)
                || (drilC.Diameter.IsMoreAndNotEqual(frameAnalyzerConfig.ExportConfig.FrameElementsConfig.DrillOperationWupCommandMaxDiameter) && frameAnalyzerConfig.ExportConfig.FrameElementsConfig.LargeDrillOperationWupCommand == DrillingOperationType.PAF);
        }

        /// <summary>
        /// Maps the trimming command to a reference record: PSGref gives PSGRef, PAFref gives
        /// PAFRef, and any other value falls back to PSGRef. The reference side defaults to 2 and
        /// is copied unchanged.
        /// </summary>
        public ComponentOperation CreateStartOperationRef(TrimmingOperationType commandType, int referenceSide = 2)
        {
            switch (commandType)
            {
                case TrimmingOperationType.PSGref:
                    return CreateStartCutOperation(referenceSide);
                case TrimmingOperationType.PAFref:
                    return CreateCountersingCutOperation(referenceSide);
            }
            return CreateStartCutOperation(referenceSide);
        }

        /// <summary>
        /// Reference record only; it carries no coordinates.
        /// </summary>
        ComponentOperation CreateStartCutOperation(int referenceSide = 2)
        {
            return new ComponentOperation()
            {
                OperationType = ComponentOperationType.PSGRef,                
                ReferenceSide = referenceSide
            };
        }

        /// <summary>
        /// Same shape as the PSGRef record but with the PAFRef type, which the contour builders
        /// place before their point chains.
        /// </summary>
        ComponentOperation CreateCountersingCutOperation(int referenceSide = 2)
        {
            return new ComponentOperation()
            {
                OperationType = ComponentOperationType.PAFRef,                
                ReferenceSide = referenceSide
            };
        }

        /// <summary>
        /// Protected-area record with reference side 2 and no coordinates. Callers decide where it
        /// goes in the sequence.
        /// </summary>
        public ComponentOperation CreateProtectedAreaOperation()
        {
            return new ComponentOperation()
            {
                OperationType = ComponentOperationType.PSF,
                ReferenceSide = 2
            };
        }

        /// <summary>
        /// Builds one PP point on a layer. The point is first projected onto layerPlane, then
        /// expressed relative to the Left, Bottom and Back bounding planes and converted to
        /// millimetres. Depth t is the layer width unless a nonzero cutDepth replaces it. The
        /// marking callers in this class pass 0 for both.
        /// </summary>
        public ComponentOperation CalculatePPOperationForPoint(Document doc,BoundingPlanes boundingPlanes, XYZ point, Plane layerPlane, double layerWidth, double cutDepth, int controlCode = 0, double tiltAngle = 0)
        {
            var op = new ComponentOperation();
            op.OperationType = ComponentOperationType.PP;
            op.ReferenceSide = 2;
            // Projecting first places points taken from other faces, such as beam corners or
            // siding edge crossings, on the layer surface before they are measured.
            var p = ModelParsingUtils.RecalculatePointByPlanes(ProjectionUtils.PointProjectionOnPlane(layerPlane, point), boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);
            op.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true, false);
            op.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true, false);
            op.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true, true); //Важно что именно lz находиться на ближней грани

            // A positive lz is pushed out by the layer's absolute width, while zero or negative lz
            // stays as measured. For example, lz = 12 mm with a width of 18 mm becomes 30 mm, and
            // lz = 0 is kept.
            if (op.lz > 0)
            {
                op.lz += MyUnit.ConvertToMillimetersFromApiWithRounding(Math.Abs(layerWidth), doc, true);
            }
            // Example: a width of 18 mm with cutDepth 0 gives t = 18, and the same width with a
            // cutDepth equal to −5 mm gives t = −5.
            op.t = MyUnit.ConvertToMillimetersFromApiWithRounding(layerWidth, doc, true);
            if (!cutDepth.IsDoublesEqual(0))
            {
                op.t = MyUnit.ConvertToMillimetersFromApiWithRounding(cutDepth, doc, true);
            }
            // Control code and tilt angle are copied unchanged; both default to 0.
            op.ControlIndex = controlCode;
            op.TiltAngle = tiltAngle;
            return op;
        }

        /// <summary>
        /// Builds one KB arc move ending at endP. The arc argument must be an Arc, because its
        /// angle and radius are read after the cast. Unlike the PP builder, endP is not projected
        /// onto a plane before it is measured from the Left, Bottom and Back planes.
        /// </summary>
        public ComponentOperation CreateArcOperation(Document doc, BoundingPlanes boundingPlanes, Curve arc, XYZ endP, double layerWidth, double cutDepth, int controlCode = 0, double tiltAngle = 0, WUPArcType type = WUPArcType.Invalid)
        {
            var op = new ComponentOperation();
            var a = arc as Autodesk.Revit.DB.Arc;
            op.OperationType = ComponentOperationType.KB;
            // Without an explicit type, the direction comes from the arc's angle: up to π gives CW
            // and more gives CCW. A half circle (π) is CW, and a three-quarter arc (3π/2) is CCW.
            if (type == WUPArcType.Invalid)
            {
                type = a.GetArcAngle().IsLessOrEqual(Math.PI) ? WUPArcType.CW : WUPArcType.CCW;
            }
            op.R = MyUnit.ConvertToMillimetersFromApiWithRounding(a.Radius, doc, true);
            var p = ModelParsingUtils.RecalculatePointByPlanes(endP, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);
            op.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true);
            op.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true);
            op.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true, true); //Важно что именно lz находиться на ближней грани

            // Same outward push of a positive lz by the absolute layer width as in the point
            // builder.
            if (op.lz > 0)
            {
                op.lz += MyUnit.ConvertToMillimetersFromApiWithRounding(Math.Abs(layerWidth), doc, true);
            }
            // Depth goes into tz here, not t. It is the layer width by default and is replaced by
            // a nonzero cutDepth.
            op.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(layerWidth, doc, true);
            if (!cutDepth.IsDoublesEqual(0))
            {
                op.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(cutDepth, doc, true);
            }
            op.ArcType = type;
            op.ControlIndex = controlCode;
            op.TiltAngle = tiltAngle;
            return op;
        }

        /// <summary>
        /// PPXYDepth point with no projection. Coordinates are relative to the Left, Bottom and
        /// Back planes, and depth t is taken directly from depth. layerDepth only affects lz,
        /// adding its absolute value when lz is positive.
        /// </summary>
        public ComponentOperation CalculatePPXYDepthOperationForPoint(Document doc, XYZ point, BoundingPlanes boundingPlanes, double layerDepth, double depth)
        {
            var op = new ComponentOperation();
            op.OperationType = ComponentOperationType.PPXYDepth;
            op.ReferenceSide = 2;
            var p = ModelParsingUtils.RecalculatePointByPlanes(point, boundingPlanes.Left, boundingPlanes.Bottom, boundingPlanes.Back, false);
            op.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true);
            op.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true);
            op.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true, true); //Важно что именно lz находиться на ближней грани
            if (op.lz > 0)
            {
                op.lz += MyUnit.ConvertToMillimetersFromApiWithRounding(Math.Abs(layerDepth), doc, true);
            }
            op.t = MyUnit.ConvertToMillimetersFromApiWithRounding(depth, doc, true);
            return op;
        }

        /// <summary>
        /// Edits the Wup in place, in two independent steps. First, when nailer layers hold
        /// components with parsed beams and some nailer marking rule is active, a new
        /// NailersMarking layer holding PML/PP line marks is inserted just before the first nailer
        /// layer. Second, when siding-on-nailer marking is on, siding outline marks are appended to
        /// the nailer layers' own operation lists. The Vertical and Horizontal items are expected
        /// in NailersMarkingSettings, since their fields are read without null checks.
        /// </summary>
        public void CreatePMLOperationForNailers(Wup wup, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var config = frameAnalyzerConfig.AdvancedConfig.NailersMarkingSettings;

            if (wup.FrameLayers.IsNotEmpty())
            {
                // Nothing happens unless at least one layer is a vertical or horizontal nailer.
                if (wup.FrameLayers.Any(x => x.LayerType == LayerDesignationType.VerticalNailer || x.LayerType == LayerDesignationType.HorizontalNailer))
                {
                    var verticalRule = config.ConfigItems.Find(x => x.LayerType == MarkingLayerType.Vertical);
                    var horizontalRule = config.ConfigItems.Find(x => x.LayerType == MarkingLayerType.Horizontal);

                    // FindIndex and FirstOrDefault use the same predicate, so each index points at
                    // the layer fetched beside it, or is −1 when that layer is null.
                    int verticalNailerIndex = (wup.FrameLayers.FindIndex(x => x.LayerType == LayerDesignationType.VerticalNailer));
                    var verticalNailer = wup.FrameLayers.FirstOrDefault(x => x.LayerType == LayerDesignationType.VerticalNailer);

                    int horizontalNailerIndex = (wup.FrameLayers.FindIndex(x => x.LayerType == LayerDesignationType.HorizontalNailer));
                    var horizontalNailer = wup.FrameLayers.FirstOrDefault(x => x.LayerType == LayerDesignationType.HorizontalNailer);

                    // Layer insertion only happens if some marking item has Perform set. The
                    // siding marking further down does not depend on this.
                    if (config.ConfigItems.Any(x => x.Perform))
                    {
                        int insertionIndex = -1;

                        // && binds tighter than ||, so this reads as: the horizontal nailer has a
                        // component with a parsed beam, or the vertical nailer has one. In either
                        // case the matching index is not −1, so insertionIndex ends up pointing at
                        // a real layer.
                        if (horizontalNailer != null && horizontalNailer.Components.IsNotEmpty() && horizontalNailer.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null) ||
                            verticalNailer != null && verticalNailer.Components.IsNotEmpty() && verticalNailer.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null))
                        {
                            // The marking layer goes before whichever nailer layer comes first.
                            // For example, horizontal at 3 and vertical at 5 give 3.
                            if (horizontalNailerIndex != -1 && verticalNailerIndex != -1)
                            {
                                insertionIndex = Math.Min(horizontalNailerIndex, verticalNailerIndex);
                            }
                            else if (horizontalNailerIndex != -1)
                            {
                                insertionIndex = horizontalNailerIndex;
                            }
                            else if (verticalNailerIndex != -1)
                            {
                                insertionIndex = verticalNailerIndex;
                            }
                            // Read before the insert, while insertionIndex still addresses the
                            // nailer layer. The new layer reuses this recalculated index.
                            var luId = wup.FrameLayers[insertionIndex].RecalculatedLayerIndex;

                            // A nailer at position 0 leaves the layer list unchanged, so no
                            // marking layer is made in that case.
                            if (insertionIndex > 0)
                            {
                                // The marking layer is shaped from the Wup's bounding planes and
                                // the nailer layer's plane, with the Wup's lx and ly converted to
                                // millimetres. The remaining literal arguments are passed through
                                // as they stand.
                                var pmlLayer = HostLayer.CreateLayerWithPanelComponentByBoundingPlanes(wup.DocH.Doc, wup.BP, wup.FrameLayers[insertionIndex].PI,
                                    "35",
                                    MyUnit.ConvertToMillimetersFromApiWithRounding(wup.lx, wup.DocH.Doc, true),
                                    MyUnit.ConvertToMillimetersFromApiWithRounding(wup.ly, wup.DocH.Doc, true),
                                    180, 0, true);

                                // Borrows the nailer layer's parsed layer and recalculated index
                                // so the marking layer is ordered with it. Its type from config is
                                // left Uknown.
                                pmlLayer.ParsedLayer = wup.FrameLayers[insertionIndex].ParsedLayer;
                                pmlLayer.LayerTypeFromConfig = FrameLayerType.Uknown;
                                pmlLayer.LayerType = LayerDesignationType.NailersMarking;
                                pmlLayer.RecalculatedLayerIndex = luId;

                                // Vertical and horizontal nailers are marked by separate rules.
                                // Each adds PML/PP groups only if its own Perform flag is set and
                                // the layer has components.
                                if (verticalRule.Perform && verticalNailer != null && verticalNailer.Components.IsNotEmpty())
                                {
                                    var commands = CreateMarkingOperationsByComponents(wup, verticalNailer, verticalRule);
                                    if (!commands.IsNullOrEmptyIList())
                                    {
                                        pmlLayer.Operations.AddRange(commands);
                                    }
                                }
                                if (horizontalRule.Perform && horizontalNailer != null && horizontalNailer.Components.IsNotEmpty())
                                {
                                    var commands = CreateMarkingOperationsByComponents(wup, horizontalNailer, horizontalRule);

                                    if (!commands.IsNullOrEmptyIList())
                                    {
                                        pmlLayer.Operations.AddRange(commands);
                                    }
                                }
                                // Inserting at the nailer's index places the marking layer
                                // directly before it and shifts that nailer and all later layers
                                // up by one position.
                                wup.FrameLayers.Insert(insertionIndex, pmlLayer);

                                // Only exterior-from-core panel layers after the new layer have
                                // their recalculated index raised by one; other layers keep
                                // theirs. For example, such panels with indexes 4 and 5 become 5
                                // and 6.
                                for (int i = insertionIndex + 1; i < wup.FrameLayers.Count; i++)
                                {
                                    if (wup.FrameLayers[i].IsExteriorFromCore && wup.FrameLayers[i].IsPanel())
                                    {
                                        wup.FrameLayers[i].RecalculatedLayerIndex = wup.FrameLayers[i].RecalculatedLayerIndex + 1;
                                    }
                                }
                            }
                        }
                    }

                    // Siding marking runs whenever a nailer layer exists and DoMarking is on, even
                    // if no nailer marking rule is active.
                    var sidingMarkingRule = frameAnalyzerConfig.MarkingConfig.SidingMarkingRules.SidingMarkingOnNailerConfig;

                    if (frameAnalyzerConfig.MarkingConfig.SidingMarkingRules.SidingMarkingOnNailerConfig.DoMarking)
                    {
                        var verticalSidingLayer = wup.FrameLayers.FirstOrDefault(x => x.LayerType == LayerDesignationType.VerticalSiding);
                        var horizontalSidingLayer = wup.FrameLayers.FirstOrDefault(x => x.LayerType == LayerDesignationType.HorizontalSiding);

                        // Horizontal sidings are marked on vertical nailers, and vertical sidings
                        // on horizontal nailers. The marks go into the nailer layer's own
                        // operations, not into the inserted marking layer.
                        if (verticalNailer != null && horizontalSidingLayer != null)
                        {
                            if (sidingMarkingRule.MarkHorizontalTop || sidingMarkingRule.MarkHorizontalBottom)
                            {
                                var comps = CreateHorizontalSidingMarkingOnVerticalNailersOperations(
                                    wup,
                                    verticalNailer,
                                    horizontalSidingLayer, verticalRule.ControlCode, frameAnalyzerConfig
                                    );

                                verticalNailer.Operations.AddRange(comps);
                            }
                        }
                        if (horizontalNailer != null && verticalSidingLayer != null)
                        {
                            if (sidingMarkingRule.MarkVerticalLeft || sidingMarkingRule.MarkVerticalRight)
                            {
                                var comps = CreateVerticalSidingMarkingOnHorizontalNailersOperations(
                                    wup,
                                    horizontalNailer,
                                    verticalSidingLayer, verticalRule.ControlCode, frameAnalyzerConfig);

                                horizontalNailer.Operations.AddRange(comps);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every vertical nailer component that passes the nailer filter, takes its side faces
        /// (each face that is neither top nor bottom). Then, for every horizontal siding that
        /// passes the siding filter, traces where the siding's top and/or bottom face crosses those
        /// side faces. Components in both layers are expected to have ParsedBeamI.ParsedBeam set,
        /// since the filters dereference them directly.
        /// </summary>
        private List<ComponentOperation> CreateHorizontalSidingMarkingOnVerticalNailersOperations(Wup wup,
            HostLayer vNL, HostLayer hSL, int controlCode, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            List<ComponentOperation> coms = new List<ComponentOperation>();

            var sidingMarkingRule = frameAnalyzerConfig.MarkingConfig.SidingMarkingRules.SidingMarkingOnNailerConfig;

            foreach (var vnlComponent in vNL.Components
                .Where(comp => comp.ParsedBeamI.ParsedBeam.E.GetLocationCurve().Curve.Direction().IsVertical() &&
                frameAnalyzerConfig.SidingMarkingOnNailerNailersFilter.Belongs(comp.ParsedBeamI.ParsedBeam.E)))
            {
                List<FaceInfo> verticalNailerSideMarkingFaces = vnlComponent.ParsedBeamI.ParsedBeam.Faces.Where(f => !f.F.IsTopFace() && !f.F.IsBottomFace()).ToList();
                foreach (var hslComponent in hSL.Components
                 .Where(comp => comp.ParsedBeamI.ParsedBeam.E.GetLocationCurve().Curve.Direction().IsHorizontal() &&
                 frameAnalyzerConfig.SidingMarkingOnNailerSidingsFilter.Belongs(comp.ParsedBeamI.ParsedBeam.E)))
                {
                    // The top and bottom rules are independent. With both on, each siding can give
                    // two marks per nailer face.
                    if (sidingMarkingRule.MarkHorizontalTop)
                    {
                        var hRightFace = hslComponent.ParsedBeamI.ParsedBeam.Faces.FirstOrDefault(f => f.F.IsTopFace())?.F;
                        coms.AddRange(CreateSidingMarkingOnNailersOperationsInnerLoop(wup, hSL, controlCode, verticalNailerSideMarkingFaces, hRightFace));
                    }

                    if (sidingMarkingRule.MarkHorizontalBottom)
                    {
                        var hLeftFace = hslComponent.ParsedBeamI.ParsedBeam.Faces.FirstOrDefault(f => f.F.IsBottomFace())?.F;
                        coms.AddRange(CreateSidingMarkingOnNailersOperationsInnerLoop(wup, hSL, controlCode, verticalNailerSideMarkingFaces, hLeftFace));
                    }
                }
            }
            return coms;
                       
        }

        /// <summary>
        /// Mirror of the horizontal case, for horizontal nailers and vertical sidings. Nailer faces
        /// are those whose normal is perpendicular to the nailer's axis, which leaves the end faces
        /// out.
        /// </summary>
        private List<ComponentOperation> CreateVerticalSidingMarkingOnHorizontalNailersOperations(Wup wup,
            HostLayer hNL, HostLayer vSL, int controlCode, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            List<ComponentOperation> coms = new List<ComponentOperation>();
            LanmeNo.Geometry.Comparers.PointEqualityComparer comparer = new LanmeNo.Geometry.Comparers.PointEqualityComparer();

            var sidingMarkingRule = frameAnalyzerConfig.MarkingConfig.SidingMarkingRules.SidingMarkingOnNailerConfig;

            foreach (var hnlComponent in hNL.Components
                .Where(comp =>comp.ParsedBeamI.ParsedBeam.E.GetLocationCurve().Curve.Direction().IsHorizontal() &&
                frameAnalyzerConfig.SidingMarkingOnNailerNailersFilter.Belongs(comp.ParsedBeamI.ParsedBeam.E)))
            {
                List<FaceInfo> horizontalNailerSideMarkingFaces =
                    hnlComponent.ParsedBeamI.ParsedBeam.Faces.
                    Where(f => f.F.GetNormal().IsVectorsPerpendicular(hnlComponent.ParsedBeamI.ParsedBeam.E.GetLocationCurve().Curve.Direction())).ToList();

                foreach (var vslComponent in vSL.Components.Where(comp => comp.ParsedBeamI.ParsedBeam.E.GetLocationCurve().Curve.Direction().IsVertical() && frameAnalyzerConfig.SidingMarkingOnNailerSidingsFilter.Belongs(comp.ParsedBeamI.ParsedBeam.E)))
                {

                    // Vector from the siding's solid center to the nailer's. It is flattened to
                    // the XY plane so that only the horizontal offset decides which siding face is
                    // left or right.
                    var centerRelatoinalVector = (hnlComponent.ParsedBeamI.ParsedBeam.E.ComputeCenterBySolids() - vslComponent.ParsedBeamI.ParsedBeam.E.ComputeCenterBySolids());
                    var comparerVector =  new XYZ(centerRelatoinalVector.X, centerRelatoinalVector.Y, 0);


                    if (sidingMarkingRule.MarkVerticalLeft)
                    {
                        // A left or right face has its normal parallel to the nailer axis.
                        // Crossing that normal with the flattened offset gives a vertical vector
                        // whose Z sign picks the side. For example, N = (1,0,0) and offset (0,1,0)
                        // give (0,0,1), a positive Z, so that face counts as right. The opposite
                        // face, with N = (−1,0,0), gives (0,0,−1) and counts as left.
                        var vLeftFace = vslComponent.ParsedBeamI.ParsedBeam.Faces.FirstOrDefault(f => f.N.IsParallel(hnlComponent.ParsedBeamI.ParsedBeam.E.GetLocationCurve().Curve.Direction()) && f.N.CrossProduct(comparerVector).IsVertical() && DoubleUtilities.IsMoreAndNotEqual(0, f.N.CrossProduct(comparerVector).Z))?.F;
                        coms.AddRange(CreateSidingMarkingOnNailersOperationsInnerLoop(wup, vSL, controlCode, horizontalNailerSideMarkingFaces, vLeftFace));
                    }

                    if (sidingMarkingRule.MarkVerticalRight)
                    {
                        var vRightFace = vslComponent.ParsedBeamI.ParsedBeam.Faces.FirstOrDefault(f => f.N.IsParallel(hnlComponent.ParsedBeamI.ParsedBeam.E.GetLocationCurve().Curve.Direction()) && f.N.CrossProduct(comparerVector).IsVertical() && DoubleUtilities.IsMoreAndNotEqual(f.N.CrossProduct(comparerVector).Z, 0))?.F;
                        coms.AddRange(CreateSidingMarkingOnNailersOperationsInnerLoop(wup, vSL, controlCode, horizontalNailerSideMarkingFaces, vRightFace));
                    }
                }
            }
            return coms;
        }

        /// <summary>
        /// For each nailer face, intersects every edge of the siding face with every edge of the
        /// nailer face and keeps the distinct points. Exactly two distinct points make one mark: a
        /// PML record followed by PP points at the first and last point, projected onto the siding
        /// layer's plane with zero width and depth. Faces giving zero, one or more than two points
        /// add nothing.
        /// </summary>
        private List<ComponentOperation> CreateSidingMarkingOnNailersOperationsInnerLoop(Wup wup, HostLayer sidingLayer, int controlCode, IEnumerable<FaceInfo> nailerFaces, Face sidingFace)
        {
            List<ComponentOperation> coms = new List<ComponentOperation>();
            LanmeNo.Geometry.Comparers.PointEqualityComparer comparer = new LanmeNo.Geometry.Comparers.PointEqualityComparer();
            if (nailerFaces.IsNotEmpty())
            {
                foreach (var face in nailerFaces)
                {
                    var edges = sidingFace.GetEdgesAsCurves();
                    var faceEdges = face.F.GetEdgesAsCurves().ToList();
                    var itersections = new List<XYZ>();
                    foreach (var item in edges)
                    {
                        var intersections = item.GetIntersections(face.F);
                        foreach (var fc in faceEdges)
                        {
                            var isIntersection = item.IsCurvesIntersectingInAnyWay(fc);
                            if (isIntersection)
                            {
                                var localIntersections = item.GetIntersectPointsReal(fc);
                                itersections.AddRange(localIntersections);
                            }
                        }
                    }
                    // Several edge pairs can meet at the same point, so the comparer collapses
                    // equal points before they are counted.
                    var twoResult = itersections.Distinct(comparer).ToList();
                    if (twoResult.Count == 2)
                    {
                        var startOpe = CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, twoResult.First(), sidingLayer.PI, 0, 0, controlCode);
                        coms.Add(CreatePMLOperation());
                        coms.Add(startOpe);
                        coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, twoResult.Last(), sidingLayer.PI, 0, 0, controlCode));
                    }
                }
            }

            return coms;
        }

        /// <summary>
        /// Builds one or two line marks per component with a parsed beam, each as a PML record
        /// followed by two PP points on the layer plane. Left, Front and Both mark one edge, and
        /// Right, Back and Both mark the other, so Both gives six records per component. Components
        /// without a parsed beam are skipped.
        /// </summary>
        List<ComponentOperation> CreateMarkingOperationsByComponents(Wup wup, HostLayer hL,
            LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.NailersMarkingConfigItem config)
        {
            List<ComponentOperation> coms = new List<ComponentOperation>();

            if (!hL.Components.IsNullOrEmptyIList())
            {
                foreach (var component in hL.Components)
                {
                    if (component.ParsedBeamI != null && component.ParsedBeamI.ParsedBeam != null)
                    {
                        if (config.MarkingSide == LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.NailerMarkingSide.Left ||
                            config.MarkingSide == LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.NailerMarkingSide.Both ||
                            config.MarkingSide == LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.NailerMarkingSide.Front
                            )
                        {
                            coms.Add(CreatePMLOperation());
                            // The direction test accepts both senses of the frame's bottom-to-top
                            // axis. Such beams are marked along BLP–TLP and BRP–TRP, and all
                            // others along BLP–BRP and TLP–TRP.
                            if (component.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.GetFrameVectors().BottomToTop) ||
                            component.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.GetFrameVectors().BottomToTop.Negate()))
                            {
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.BLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.TLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            }
                            else
                            {
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.BLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.BRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            }
                        }

                        if (config.MarkingSide == LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.NailerMarkingSide.Right ||
                            config.MarkingSide == LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.NailerMarkingSide.Both ||
                            config.MarkingSide == LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.NailerMarkingSide.Back
                            )
                        {
                            coms.Add(CreatePMLOperation());
                            if (component.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.GetFrameVectors().BottomToTop) ||
                           component.ParsedBeamI.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(wup.ParsedHost.Frame.GetFrameVectors().BottomToTop.Negate()))
                            {
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.BRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.TRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            }
                            else
                            {
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.TLP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                                coms.Add(CalculatePPOperationForPoint(wup.DocH.Doc, wup.BP, component.CornerPoints.TRP, hL.PI, 0, 0, config.ControlCode, config.TiltAngle));
                            }
                        }
                    }
                }
            }
            return coms;
        }

        /// <summary>
        /// PML record with reference side 2. The marking builders place it before each pair of PP
        /// points that forms one line.
        /// </summary>
        private ComponentOperation CreatePMLOperation()
        {
            return new ComponentOperation()
            {
                OperationType = ComponentOperationType.PML,                
                ReferenceSide = 2
            };
        }

        /// <summary>
        /// TXT record whose text wraps the comment, so "A" becomes "TXT A;".
        /// </summary>
        private ComponentOperation CreateTXTOperation(string comment)
        {
            return new ComponentOperation()
            {
                Txt = $"TXT {comment};",
                OperationType = ComponentOperationType.TXT
            };
        }

        /// <summary>
        /// Builds one SG cut from a MachineOperation that has exactly one cut face. Any other face
        /// count, a null argument or an exception gives null. By default, lx is the distance from
        /// start, ly the cut depth, tz the cut width and the reference side is 1.
        /// </summary>
        private ComponentOperation CreateCut(FrameVectors frameVectors, IParsedElement parsedItem, MachineOperation cI, bool swaped)
        {
            try
            {
                if (frameVectors != null && parsedItem != null && cI != null && !cI.CutFaces.IsNullOrEmptyIList()
                    && cI.CutFaces.Count == 1)
                {
                    var doc = parsedItem.E.Document;
                    var co = new ComponentOperation();

                    co.OperationType = ComponentOperationType.SG;
                    co.AlphaAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Angle, doc, true, true);
                    co.TiltAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Bevel, doc, true, true);
                    co.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutDepth, doc, true, true);
                    co.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutWidth, doc, true, true);
                    // When the element's dimensions were swapped, tz takes the cut depth, lx the
                    // distance from start measured on the opposite side, and the reference side
                    // becomes 4.
                    if (swaped)
                    {
                        co.lx = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStartOnOposideSide, doc, 2);
                        co.tz = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutDepth, doc, 2);
                        // If the element's right plane normal lines up with the frame's
                        // left-to-right axis in either direction, the angle is mirrored and the
                        // width is read on the opposite side. For example, an AlphaAngle of 60
                        // becomes 120.
                        if (parsedItem.BP.Right.Normal.IsVectorsEqualAnySideByPointCompare(frameVectors.LeftToRight))
                        {
                            co.AlphaAngle = 180 - co.AlphaAngle;
                            co.ly = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutWidthByOppositeSide, doc, 2);
                        }
                        else
                        {
                            co.ly = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutWidth, doc, 2);
                        }
                        co.ReferenceSide = 4;
                    }
                    else
                    {
                        co.lx = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, doc, 2);
                        co.ReferenceSide = 1;
                    }
                    // Index from the cut position: Start gives 2, End gives 1, and any other
                    // position gives 3.
                    switch (cI.Position)
                    {
                        case CutPosition.Start:
                            co.Index = 2;
                            break;
                        case CutPosition.End:
                            co.Index = 1;
                            break;
                        default:
                            co.Index = 3;
                            break;
                    }
                    return co;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Builds one NRYA pad-nailing line from the cut's start point to its end point, measured
        /// from the host's Left, Bottom and Back planes. ly takes the recalculated Z and lz the
        /// recalculated Y. The end point contributes lx1 and ly1 (again from Z) but no lz1.
        /// Spacing, tool index and the incremental spacing (into t) come from the pads-nailing
        /// configuration. A null argument or an exception gives null.
        /// </summary>
        private ComponentOperation CreatePadNailingOperation(BoundingPlanes bp, FrameVectors frameVectors, IParsedElement parsedItem, NailingLineCut cI, PadsNailingConfiguration padsNalingConfig)
        {
            try
            {
                if (padsNalingConfig != null && frameVectors != null && parsedItem != null && cI != null)
                {
                    var doc = parsedItem.E.Document;

                    var nailInfo = new ComponentOperation();
                    nailInfo.OperationType = ComponentOperationType.NRYA;

                    var p = ModelParsingUtils.RecalculatePointByPlanes(cI.StartP, bp.Left, bp.Bottom, bp.Back, false);
                    nailInfo.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true);
                    nailInfo.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true);
                    nailInfo.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true);

                    var p1 = ModelParsingUtils.RecalculatePointByPlanes(cI.EndP, bp.Left, bp.Bottom, bp.Back, false);
                    nailInfo.lx1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p1.X, doc, true);
                    nailInfo.ly1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p1.Z, doc, true);

                    nailInfo.Interval = MyUnit.ConvertToMillimetersFromApiWithRounding(padsNalingConfig.NailingSpacing, doc, true);
                    nailInfo.NailingToolIndex = padsNalingConfig.NailingDeviceIndex;
                    nailInfo.t = MyUnit.ConvertToMillimetersFromApiWithRounding(padsNalingConfig.IncrementalNailingSpacing, doc, true);

                    return nailInfo;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// One single-nail operation per nailing point, each with the line's nailed thickness and
        /// tool. Nulls from the helper are dropped, and an exception returns the nails made so far.
        /// </summary>
        internal List<ComponentOperation> CreateNailingLineBySingleNailsOperations(BoundingPlanes bp, FrameVectors frameVectors, IParsedElement parsedItem, NailingLineCut cI)
        {
            List<ComponentOperation> resultNailingOps = new List<ComponentOperation>();
            try
            {
                if (frameVectors != null && parsedItem != null && cI != null)
                {
                    foreach (var item in cI.NailingPoints)
                    {
                        ComponentOperation nailOp = ComponentNailingHelperUtils.CreateSingleNailOperation(parsedItem.E.Document, bp, cI.NailedThickness, item, cI.ToolID);

                        if (nailOp != null)
                        {
                            resultNailingOps.Add(nailOp);
                        }
                    }
                }
            }
            catch
            {
            }
            return resultNailingOps;
        }

        /// <summary>
        /// Builds the two SG operations of a V cut when the cut has exactly two faces and both
        /// reference sides resolve with both planes. Each uses its own angle, bevel, distance from
        /// start and cross measure, with lz 0 and index 2. tz is the cut center's distance to the
        /// left side for the first and to the right side for the second. Otherwise, or on
        /// exception, the result is null.
        /// </summary>
        internal List<ComponentOperation> CreateVCutsOperations(FrameVectors frameVectors, IParsedElement parsedItem, VCutOperation cI)
        {
            try
            {
                if (frameVectors != null && parsedItem != null && cI != null && !cI.CutFaces.IsNullOrEmptyIList()
                    && cI.CutFaces.Count == 2)
                {
                    Document doc = parsedItem.E.Document;

                    // DefineReferenceSide receives no host bounding planes here. The out planes
                    // only serve to check that a side was found.
                    int reference1 = Wup.DefineReferenceSide(null, frameVectors, cI.ReferenceSide1, parsedItem.BP,
                        out Plane ltgSideFacePlane1, out Plane rightSideFacePlane1);

                    int reference2 = Wup.DefineReferenceSide(null, frameVectors, cI.ReferenceSide2, parsedItem.BP,
                        out Plane ltgSideFacePlane2, out Plane rightSideFacePlane2);

                    if (reference1 != -1 && ltgSideFacePlane1 != null && rightSideFacePlane1 != null
                        && reference2 != -1 && ltgSideFacePlane2 != null && rightSideFacePlane2 != null)
                    {

                        var vcutOperation1 = new ComponentOperation();
                        vcutOperation1.OperationType = ComponentOperationType.SG;
                        vcutOperation1.AlphaAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Angle1, doc, true, true);
                        vcutOperation1.TiltAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Bevel1, doc, true, true);
                        vcutOperation1.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DistanceFromStart1, doc, true, true);
                        vcutOperation1.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CrossMeas1, doc, true, true);
                        vcutOperation1.lz = 0;
                        vcutOperation1.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutCenterDistanceFromLeftSide, doc, true, true);
                        vcutOperation1.ReferenceSide = reference1;
                        vcutOperation1.Index = 2;

                        var vcutOperation2 = new ComponentOperation();
                        vcutOperation2.OperationType = ComponentOperationType.SG;
                        vcutOperation2.AlphaAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Angle2, doc, true, true);
                        vcutOperation2.TiltAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Bevel2, doc, true, true);
                        vcutOperation2.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DistanceFromStart2, doc, true, true);
                        vcutOperation2.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CrossMeas2, doc, true, true);
                        vcutOperation2.lz = 0;
                        vcutOperation2.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutCenterDistanceFromRightSide, doc, true, true);
                        vcutOperation2.ReferenceSide = reference2;
                        vcutOperation2.Index = 2;
                        return new List<ComponentOperation>() { vcutOperation1, vcutOperation2 };
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Builds one SG along-side cut. lx runs from the element's end, lz is the insertion
        /// point's Z relative to the host's Left, FenceSideOp and TableSide planes, ly is the
        /// second cross measure and tz the V depth. The cut's Angle feeds TiltAngle while
        /// AlphaAngle is 0, and Index copies the cut order. A None position, an unresolved
        /// reference side or an exception gives null.
        /// </summary>
        private ComponentOperation CreateAlongSideCut(BoundingPlanes bp, FrameVectors frameVectors, IParsedElement parsedItem, MachineOperation cI)
        {

            try
            {
                // parsedItem is read before any null check, so a null element throws and ends in
                // the catch with a null result.
                Document doc = parsedItem.E.Document;

                if (cI != null && cI.Position != CutPosition.None)
                {
                    int referenceSide = Wup.DefineReferenceSide(null, frameVectors, cI.Position, parsedItem.BP,
                        out Plane ltgSideFacePlane, out Plane rightSideFacePlane);

                    if (referenceSide != -1 && ltgSideFacePlane != null && rightSideFacePlane != null)
                    {
                        var co = new ComponentOperation() { OperationType = ComponentOperationType.SG };
                        co.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DistanceFromEnd1, doc, true);
                        var p = ModelParsingUtils.RecalculatePointByPlanes(cI.InsertionPoint, bp.Left, bp.FenceSideOp, bp.TableSide);
                        co.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true);
                        co.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CrossMeas2, doc, true);
                        co.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DepthV, doc, true);
                        co.TiltAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Angle, doc, true);
                        co.AlphaAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(0, doc, true);
                        co.ReferenceSide = referenceSide;
                        co.Index = cI.Order;
                        return co;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Handles seat cuts whose center face, or left side plane, is aligned in either direction
        /// with one of the frame's three axes and whose width is not zero; anything else gives
        /// null. The PAF contour is tried first. Only when it gives null and the command is PSG is
        /// a single FRZ or FRY milling operation built instead.
        /// </summary>
        internal List<ComponentOperation> CreateSeatCut(SeatCutOperationType seatCutOperationCommand, IParsedHost cncFrame, IParsedElement parsedItem, SeatCut cI)
        {
            if (cncFrame?.Frame?.GetFrameVectors() != null && parsedItem != null && cI != null
                && cI.CenterFace != null)
            {
                Document doc = parsedItem.E.Document;
                if (cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.GetFrameVectors().Normal) ||
                    cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.GetFrameVectors().LeftToRight) ||
                    cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.GetFrameVectors().BottomToTop) ||
                    cI.LeftSidePlane.Normal.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.GetFrameVectors().Normal) ||
                    cI.LeftSidePlane.Normal.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.GetFrameVectors().LeftToRight) ||
                    cI.LeftSidePlane.Normal.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.GetFrameVectors().BottomToTop))
                {
                    if (!cI.CutWidth.IsDoublesEqual(0))
                    {
                        var pafResult = CreateSeatCutByPAF(seatCutOperationCommand, cncFrame, parsedItem, cI);
                        if (pafResult == null && seatCutOperationCommand == SeatCutOperationType.PSG)
                        {
                            var co = new ComponentOperation();
                            // FRZ is chosen when the center face normal lies along the frame
                            // normal, and FRY otherwise. lx and xb take the distance from start
                            // and the cut length.
                            co.OperationType = cI.CenterFace.N.IsVectorsEqualAnySideByPointCompare(cncFrame.Frame.GetFrameVectors().Normal) ?
                                ComponentOperationType.FRZ : ComponentOperationType.FRY;
                            co.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DistanceFromStart1, doc, true);
                            co.xb = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutLenght, doc, true);
                            // FRY puts the width into ty and the signed depth into tz. The depth
                            // is negative unless the center face normal is almost equal to the
                            // reversed frame normal.
                            if (co.OperationType == ComponentOperationType.FRY)
                            {
                                co.ty = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutWidth, doc, true);
                                var tzSign = -1;
                                if (cI.CenterFace.N.IsAlmostEqualTo(cncFrame.Frame.GetFrameVectors().Normal.Negate()))
                                    tzSign = 1;
                                co.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(tzSign * cI.CutDepth, doc, true);
                            }
                            else
                            {
                                // FRZ puts the negated width into tz and the depth into ty. The
                                // depth is negative when the center face normal equals
                                // bottom-to-top or the reversed left-to-right axis.
                                co.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(-1 * cI.CutWidth, doc, true);
                                var tySign = 1;
                                if (cI.CenterFace.N.IsAlmostEqualTo(cncFrame.Frame.GetFrameVectors().BottomToTop) ||
                                    cI.CenterFace.N.IsAlmostEqualTo(cncFrame.Frame.GetFrameVectors().LeftToRight.Negate()))
                                    tySign = -1;
                                co.ty = MyUnit.ConvertToMillimetersFromApiWithRounding(tySign * cI.CutDepth, doc, true);
                            }
                            return new List<ComponentOperation> { co };
                        }
                        // Under the PAF command, a failed contour stays null and no milling
                        // fallback is made.
                        return pafResult;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs when the command is PAF, or under any command when the seat angle is not π/2, so an
        /// angled seat under PSG still tries the contour. Builds a PAFRef on the resolved reference
        /// side, then one PP per contour corner with control 211 and depth t = −CutDepth. A null
        /// result comes from an unresolved side, no connected curves, a sort that loses curves, or
        /// an exception.
        /// </summary>
        private List<ComponentOperation> CreateSeatCutByPAF(SeatCutOperationType seatCutOperationCommand, IParsedHost cncFrame,
            IParsedElement parsedItem, SeatCut cI)
        {
            try
            {
                if (seatCutOperationCommand == SeatCutOperationType.PAF || (!cI.Angle.IsDoublesEqual(Math.PI / 2)))
                {
                    int reference = Wup.DefineReferenceSide(null, cncFrame.Frame.GetFrameVectors(), cI.Position, parsedItem.BP,
                        out Plane ltgSideFacePlane, out Plane rightSideFacePlane);
                    if (reference != -1 && ltgSideFacePlane != null && rightSideFacePlane != null)
                    {
                        Document doc = parsedItem.E.Document;

                        var comps = new List<ComponentOperation>();
                        comps.Add(new ComponentOperation() { OperationType = ComponentOperationType.PAFRef, ReferenceSide = reference });

                        // The four side curves of the center face are merged where connected
                        // parallel pieces line up. They are then ordered clockwise from the
                        // lowest-left point, using the element's right normal and the seat's right
                        // side normal.
                        var PafCurves = new List<Curve>() { cI.LeftSideCenterFaceCurve, cI.TopSideCenterFaceCurve,
                            cI.RightSideCenterFaceCurve, cI.BottomSideCenterFaceCurve };

                        List<Curve> connectedCurves = PafCurves.ConnectecConnectedParallelCurves();

                        if (!connectedCurves.IsNullOrEmptyIList())
                        {
                            List<Curve> sortedCurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(doc, connectedCurves, parsedItem.BP.Right.Normal, cI.RightSidePlane.Normal);
                            if (sortedCurves.Count == connectedCurves.Count)
                            {
                                // Endpoints are collected without duplicates, the first point is
                                // appended to close the loop, and the list is reversed. For a
                                // rectangle sorted A, B, C, D this gives A, B, C, D, A and then A,
                                // D, C, B, A, so the path starts and ends at A and runs the other
                                // way round.
                                List<XYZ> insertedPoints = new List<XYZ>();

                                foreach (var item in sortedCurves)
                                {
                                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(item.GetEndPoint(0))))
                                    {
                                        insertedPoints.Add(item.GetEndPoint(0));
                                    }
                                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(item.GetEndPoint(1))))
                                    {
                                        insertedPoints.Add(item.GetEndPoint(1));
                                    }
                                }
                                insertedPoints.Add(insertedPoints[0]);
                                insertedPoints.Reverse();

                                foreach (var item in insertedPoints)
                                {
                                    var pointOp = new ComponentOperation();
                                    // Each corner is projected onto the cut position plane and
                                    // measured from the element's Left plane, the seat's right
                                    // side plane and the cut position plane.
                                    var projectedP = ProjectionUtils.PointProjectionOnPlane(cI.CutPositionPlane, item);
                                    pointOp.OperationType = ComponentOperationType.PP;
                                    pointOp.ControlIndex = 211;
                                    var p = ModelParsingUtils.RecalculatePointByPlanes(projectedP, parsedItem.BP.Left, cI.RightSidePlane, cI.CutPositionPlane);
                                    pointOp.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true);
                                    pointOp.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true);
                                    pointOp.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true);
                                    pointOp.t = MyUnit.ConvertToMillimetersFromApiWithRounding(-cI.CutDepth, doc, true);
                                    comps.Add(pointOp);
                                }
                                // Confirms that the list holds the PAFRef plus exactly one PP per
                                // point.
                                if (comps.Count - 1 == insertedPoints.Count)
                                {
                                    return comps;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds one BO-type drilling operation when the drill face normal (the main face's, else
        /// the cut position plane's) points along one of the six frame axis directions.
        /// DefineDrillType picks the operation from that normal and the beam direction, and None
        /// gives null. Placement then depends on the layer and the component. tz is the depth,
        /// negated for the Min types.
        /// </summary>
        private ComponentOperation CreateDrillCut(BoundingPlanes bp, FrameVectors frameVectors, Component component, IParsedElement parsedItem, DrillCut cI, FrameLayerType layerTypeConfig)
        {
            try
            {
                if (frameVectors != null && parsedItem != null && cI != null)
                {
                    Document doc = parsedItem.E.Document;

                    var drillFaceNormal = cI.CutData.MainFace != null ? cI.CutData.MainFace.N : cI.CutPositionPlane.Normal;

                    if (drillFaceNormal != null)
                    {
                        if (drillFaceNormal.AreEqual(frameVectors.Normal) ||
                            drillFaceNormal.AreEqual(frameVectors.Normal.Negate()) ||
                            drillFaceNormal.AreEqual(frameVectors.LeftToRight) ||
                            drillFaceNormal.AreEqual(frameVectors.LeftToRight.Negate()) ||
                            drillFaceNormal.AreEqual(frameVectors.BottomToTop) ||
                            drillFaceNormal.AreEqual(frameVectors.BottomToTop.Negate()))
                        {
                            var drillType = DefineDrillType(frameVectors, drillFaceNormal, parsedItem.LoctionLineDirection());
                            if (drillType != ComponentOperationType.None)
                            {
                                var co = new ComponentOperation();
                                co.D = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.Diameter, doc, true);
                                co.OperationType = drillType;

                                XYZ drillStartPoint;
                                // Stud, header, header-jack and rim-joist layers, and PLI/PLA
                                // components, are placed from the insertion point relative to the
                                // host's Left, Bottom and Back planes. Only BOZ/BOZMin are
                                // accepted there; other drill types give null.
                                if (cI.InsertionPoint != null &&
                                    (layerTypeConfig == FrameLayerType.Stud ||
                                    layerTypeConfig == FrameLayerType.Header ||
                                    layerTypeConfig == FrameLayerType.HeaderJack ||
                                    layerTypeConfig == FrameLayerType.RimJoist ||
                                    component.ComponentTypeValueWithoutAnyIndex == "PLI" ||
                                    component.ComponentTypeValueWithoutAnyIndex == "PLA"))
                                {

                                    if (drillType == ComponentOperationType.BOZ || drillType == ComponentOperationType.BOZMin)
                                    {
                                        drillStartPoint = ModelParsingUtils.RecalculatePointByPlanes(cI.InsertionPoint, bp.Left, bp.Bottom, bp.Back, false);
                                        co.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(drillStartPoint.X, doc, true);
                                        co.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(drillStartPoint.Y, doc, true);
                                    }
                                    else
                                    {
                                        return null;
                                    }
                                }
                                else if (cI.InsertionPoint != null && parsedItem is ParsedSheat && component.TypeOfComponent == ComponentType.EBT)
                                {
                                    // EBT sheet elements with an insertion point also take only
                                    // BOZ/BOZMin, measured from the element's TableSide and Right
                                    // planes. A position other than Top or Bottom leaves both
                                    // planes null and gives null.
                                    switch (drillType)
                                    {
                                        case ComponentOperationType.BOZ:
                                        case ComponentOperationType.BOZMin:
                                            {
                                                var planes = GetXYPlanesForBozDrillCutEBT(parsedItem, cI);
                                                if (planes.Item1 == null && planes.Item2 == null)
                                                {
                                                    return null;
                                                }

                                                drillStartPoint = ModelParsingUtils.RecalculatePointByPlanes(cI.InsertionPoint, planes.Item1, planes.Item2, cI.CutPositionPlane, false);
                                                co.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(drillStartPoint.X, doc, true);
                                                co.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(drillStartPoint.Y, doc, true);
                                                break;
                                            }

                                        default:
                                            {
                                                return null;
                                            }
                                    }

                                }
                                else
                                {
                                    // Default placement uses the cut's distance from start and
                                    // first cross measure. The second cross measure replaces the
                                    // first for BOYMin on vertical beams, and for BOZ, BOZMin or
                                    // BOYMin on horizontal beams.
                                    co.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DistanceFromStart1, doc, true);
                                    co.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CrossMeas1, doc, true);
                                    if ((parsedItem.LoctionLineDirection().IsAlmostEqualTo(frameVectors.BottomToTop) ||
                                        parsedItem.LoctionLineDirection().IsAlmostEqualTo(frameVectors.BottomToTop.Negate())) &&
                                        (
                                        drillType == ComponentOperationType.BOYMin
                                        ))
                                    {
                                        co.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CrossMeas2, doc, true);
                                    }

                                    if ((parsedItem.LoctionLineDirection().IsAlmostEqualTo(frameVectors.LeftToRight) ||
                                        parsedItem.LoctionLineDirection().IsAlmostEqualTo(frameVectors.LeftToRight.Negate())) &&
                                        (
                                        drillType == ComponentOperationType.BOZ ||
                                        drillType == ComponentOperationType.BOZMin ||
                                        drillType == ComponentOperationType.BOYMin))
                                    {
                                        co.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CrossMeas2, doc, true);
                                    }
                                }

                                // The Min variants take a negative depth. For example, a 30 mm
                                // depth gives tz = −30 for BOZMin, BOYMin or BOXMin and +30 for
                                // the other types.
                                int tzSign = drillType == ComponentOperationType.BOZMin ||
                                    drillType == ComponentOperationType.BOYMin ||
                                    drillType == ComponentOperationType.BOXMin ? -1 : 1;

                                co.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(tzSign * cI.Depth, doc, true);
                                return co;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Top and Bottom positions both give the element's TableSide and Right planes. Every other
        /// position gives (null, null), which the caller treats as not placeable.
        /// </summary>
        private (Plane, Plane) GetXYPlanesForBozDrillCutEBT(IParsedElement parsedItem, DrillCut cI)
        {
            Plane xplane = null;
            Plane yplane = null;

            if (parsedItem != null && cI != null)
            {
                switch (cI.Position)
                {
                    case CutPosition.Top:
                        xplane = parsedItem.BP.TableSide;
                        yplane = parsedItem.BP.Right;
                        break;

                    case CutPosition.Bottom:
                        xplane = parsedItem.BP.TableSide;
                        yplane = parsedItem.BP.Right;
                        break;
                }
            }

            return (xplane, yplane);
        }

        /// <summary>
        /// Builds a PAFRef on the resolved reference side followed by one MP operation with the
        /// drill radius, control 211 and tz = −Depth. SLI forces reference side 2 and SLA side 4,
        /// but the planes from DefineReferenceSide must still be found. A null result sends Analyze
        /// to the single-operation fallback.
        /// </summary>
        private List<ComponentOperation> CreateDrillCutByPAF(IParsedHost cncFrame, Component component, BoundingPlanes bp, IParsedElement parsedItem, DrillCut cI, FrameLayerType layerTypeConfig)
        {
            try
            {
                if (cncFrame.Frame.GetFrameVectors() != null && parsedItem != null && cI != null)
                {
                    int reference = Wup.DefineReferenceSide(null, cncFrame.Frame.GetFrameVectors(), cI.Position, parsedItem.BP,
                        out Plane ltgSideFacePlane, out Plane rightSideFacePlane);
                    if (component.ComponentTypeValueWithoutAnyIndex == "SLI" || component.ComponentTypeValueWithoutAnyIndex == "SLA")
                    {
                        reference = component.ComponentTypeValueWithoutAnyIndex == "SLI" ? 2 : 4;
                    }
                    if (reference != -1 && ltgSideFacePlane != null && rightSideFacePlane != null)
                    {
                        Document doc = parsedItem.E.Document;

                        var comps = new List<ComponentOperation>();
                        comps.Add(CreateStartOperationRef(TrimmingOperationType.PAFref, reference));

                        var drilOp = new ComponentOperation();
                        drilOp.OperationType = ComponentOperationType.MP;

                        drilOp.R = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.Radius, doc, true, true);

                        // The default center is the insertion point relative to the element's Left
                        // plane, the cut's first cross-measure plane and the cut position plane.
                        // SLI, SLA, PLI and PLA components use the host's Left, Bottom and Back
                        // planes instead.
                        var p = ModelParsingUtils.RecalculatePointByPlanes(cI.InsertionPoint, parsedItem.BP.Left, cI.crossMeasPlane1, cI.CutPositionPlane);

                        if (component.ComponentTypeValueWithoutAnyIndex == "SLI" || component.ComponentTypeValueWithoutAnyIndex == "SLA" || component.ComponentTypeValueWithoutAnyIndex == "PLI" || component.ComponentTypeValueWithoutAnyIndex == "PLA")
                        {
                            p = ModelParsingUtils.RecalculatePointByPlanes(cI.InsertionPoint, bp.Left, bp.Bottom, bp.Back, false);
                        }

                        
                        // EBT sheet elements need reference side 2 or 4 and take their planes from
                        // the position table. The reference value that the table returns is not
                        // used here.
                        if (parsedItem is ParsedSheat && component.TypeOfComponent == ComponentType.EBT)
                        {
                            switch (reference)
                            {
                                case 2:
                                case 4:
                                    break;
                                default:
                                    return null;
                            }

                            var planes = GetXYPlanesForPafDrillCutEBT(parsedItem, cI.Position);
                            if (planes.Item2 == null && planes.Item3 == null)
                            {
                                return null;
                            }

                            p = ModelParsingUtils.RecalculatePointByPlanes(cI.InsertionPoint, planes.Item2, planes.Item3, cI.CutPositionPlane, false);
                        }

                        drilOp.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true, true);
                        drilOp.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true, true);
                        drilOp.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true, true);
                        // tzSign is fixed at −1, so tz is the negated depth; for example, a 30 mm
                        // hole gives −30.
                        drilOp.ControlIndex = 211;
                        var tzSign = -1;
                        drilOp.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(tzSign * cI.Depth, doc, true, true);
                        comps.Add(drilOp);
                        return comps;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Position table for EBT sheet parts. Top gives TableSide/Left and Bottom gives
        /// TableSide/Right, both with reference −1. End gives reference 3 with TableSide/FenceSide,
        /// and Start gives reference 1 with TableSide/FenceSideOp. Any other position returns (−1,
        /// null, null).
        /// </summary>
        private (int, Plane, Plane) GetXYPlanesForPafDrillCutEBT(IParsedElement parsedItem, CutPosition position)
        {
            Plane xplane = null;
            Plane yplane = null;
            var reference = -1;
            if (parsedItem != null)
            {
                switch (position)
                {
                    case CutPosition.Top:
                        xplane = parsedItem.BP.TableSide;
                        yplane = parsedItem.BP.Left;
                        break;

                    case CutPosition.Bottom:
                        xplane = parsedItem.BP.TableSide;
                        yplane = parsedItem.BP.Right;
                        break;

                    case CutPosition.End:
                        reference = 3;
                        xplane = parsedItem.BP.TableSide;
                        yplane = parsedItem.BP.FenceSide;
                        break;

                    case CutPosition.Start:
                        reference = 1;
                        xplane = parsedItem.BP.TableSide;
                        yplane = parsedItem.BP.FenceSideOp;
                        break;
                }
            }

            return (reference,xplane, yplane);
        }

        /// <summary>
        /// Same contour routine as the PAF seat cut, but over the opening loop on the position
        /// plane and opened with a PSGRef rather than a PAFRef. Each corner is projected onto the
        /// cut position plane, measured from the element's Left plane, the cut's right side plane
        /// and the cut position plane, and emitted as a PP with control 211 and t = −CutDepth.
        /// </summary>
        private List<ComponentOperation> CreateRectangularOpeningCuts(IParsedHost cncFrame, BoundingPlanes bp, IParsedElement parsedItem,
            RectHoleCut cI, FrameLayerType layerTypeConfig)
        {
            try
            {
                if (cncFrame.Frame.GetFrameVectors() != null && parsedItem != null && cI != null
                    && !cI.OpeningLoopOnPositionPlane.IsNullOrEmptyIList())
                {
                    int reference = Wup.DefineReferenceSide(null, cncFrame.Frame.GetFrameVectors(), cI.Position, parsedItem.BP,
                        out Plane ltgSideFacePlane, out Plane rightSideFacePlane);
                    if (reference != -1 && ltgSideFacePlane != null && rightSideFacePlane != null)
                    {
                        Document doc = parsedItem.E.Document;

                        var comps = new List<ComponentOperation>();
                        comps.Add(new ComponentOperation() { OperationType = ComponentOperationType.PSGRef, ReferenceSide = reference });

                        var PafCurves = cI.OpeningLoopOnPositionPlane;

                        List<Curve> connectedCurves = PafCurves.ConnectecConnectedParallelCurves();

                        if (!connectedCurves.IsNullOrEmptyIList())
                        {
                            List<Curve> sortedCurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(doc, connectedCurves, parsedItem.BP.Right.Normal, cI.RightSidePlane.Normal);
                            if (sortedCurves.Count == connectedCurves.Count)
                            {
                                List<XYZ> insertedPoints = new List<XYZ>();

                                foreach (var item in sortedCurves)
                                {
                                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(item.GetEndPoint(0))))
                                    {
                                        insertedPoints.Add(item.GetEndPoint(0));
                                    }
                                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(item.GetEndPoint(1))))
                                    {
                                        insertedPoints.Add(item.GetEndPoint(1));
                                    }
                                }
                                // Closing and reversing turns corners A, B, C, D into A, D, C, B,
                                // A.
                                insertedPoints.Add(insertedPoints[0]);
                                insertedPoints.Reverse();

                                foreach (var item in insertedPoints)
                                {
                                    var projectedP = ProjectionUtils.PointProjectionOnPlane(cI.CutPositionPlane, item);

                                    var pointOp = InitPointOperation(CalculatePointByPlanesInUnits(doc, projectedP, parsedItem.BP.Left, cI.RightSidePlane, cI.CutPositionPlane));

                                    pointOp.ControlIndex = 211;
                                    pointOp.t = MyUnit.ConvertToMillimetersFromApiWithRounding(-cI.CutDepth, doc, true);
                                    comps.Add(pointOp);
                                }
                                if (comps.Count - 1 == insertedPoints.Count)
                                {
                                    return comps;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Turns marking lines into MPL records on the given reference side. A line is dropped when
        /// either end lies on the normal side of lxP or of lxPOP beyond the small tolerance, so
        /// only lines between the two planes are kept. Coordinates are measured from lxP (x) and
        /// lyP (y) with no z plane. The returned list is empty or partial on bad input or an
        /// exception, and never null.
        /// </summary>
        public List<ComponentOperation> CreateMPL(Document doc, Plane lxP, Plane lxPOP, Plane lyP, int referenceSide, List<Curve> markingLines, int controlIndex = 12)
        {
            List<ComponentOperation> comps = new List<ComponentOperation>();
            try
            {
                if (lxP != null && lyP != null && referenceSide != -1 && !markingLines.IsNullOrEmptyIList())
                {
                    foreach (var item in markingLines)
                    {
                        var endP1 = item.GetEndPoint(0);
                        var endP2 = item.GetEndPoint(1);

                        if(PlaneUtils.IsPointInFrontOfPlaneByNormal(endP1, lxP, false, 0.017) || PlaneUtils.IsPointInFrontOfPlaneByNormal(endP1, lxPOP, false, 0.017) ||
                            PlaneUtils.IsPointInFrontOfPlaneByNormal(endP2, lxP, false, 0.017) || PlaneUtils.IsPointInFrontOfPlaneByNormal(endP2, lxPOP, false, 0.017))
                        {
                            continue;
                        }
                        var comp = new ComponentOperation();
                        comp.OperationType = ComponentOperationType.MPL;
                        comp.ReferenceSide = referenceSide;

                        var p = ModelParsingUtils.RecalculatePointByPlanes(endP1, lxP, lyP, null);
                        var p1 = ModelParsingUtils.RecalculatePointByPlanes(endP2, lxP, lyP, null);

                        // The end with the smaller or equal y becomes the start. For example, ends
                        // at y = 40 and y = 10 are written with the y = 10 end as lx/ly and the
                        // other as lx1/ly1.
                        if (p.Y.IsLessOrEqual(p1.Y))
                        {
                            comp.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true);
                            comp.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true);
                            comp.lx1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p1.X, doc, true);
                            comp.ly1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p1.Y, doc, true);
                        }
                        else
                        {
                            comp.lx1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true);
                            comp.ly1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true);
                            comp.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p1.X, doc, true);
                            comp.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p1.Y, doc, true);
                        }

                        comp.ControlIndex = controlIndex;

                        comps.Add(comp);
                    }
                }
            }
            catch
            {
            }
            return comps;
        }

        /// <summary>
        /// The frame normal is checked first: the same direction gives BOZ and the reversed
        /// direction gives BOZMin. For a beam along bottom-to-top, a normal along left-to-right
        /// gives BOY (same) or BOYMin (reversed), and any other normal gives BOX when equal to
        /// bottom-to-top and BOXMin otherwise. For a beam along left-to-right, bottom-to-top gives
        /// BOYMin, its reverse BOY, left-to-right BOXMin and anything else BOX. A beam along
        /// neither axis leaves None.
        /// </summary>
        private ComponentOperationType DefineDrillType(FrameVectors frameVectors, XYZ drillFaceNormal, XYZ beamDirection)
        {
            var operationType = ComponentOperationType.None;

            if (drillFaceNormal.AreEqualInAnyDirection(frameVectors.Normal))
            {
                operationType =
                    drillFaceNormal.AreEqual(frameVectors.Normal) ?
                    ComponentOperationType.BOZ : ComponentOperationType.BOZMin;
            }

            if (ComponentOperationType.None == operationType)
            {
                if (beamDirection.AreEqualInAnyDirection(frameVectors.BottomToTop))
                {
                    if (drillFaceNormal.AreEqualInAnyDirection(frameVectors.LeftToRight))
                    {
                        operationType =
                            drillFaceNormal.AreEqual(frameVectors.LeftToRight) ?
                            ComponentOperationType.BOY : ComponentOperationType.BOYMin;
                    }
                    else
                    {
                        operationType =
                            drillFaceNormal.AreEqual(frameVectors.BottomToTop) ?
                            ComponentOperationType.BOX : ComponentOperationType.BOXMin;
                    }
                }
                else if (beamDirection.AreEqualInAnyDirection(frameVectors.LeftToRight))
                {
                    if (drillFaceNormal.AreEqual(frameVectors.BottomToTop))
                    {
                        operationType = ComponentOperationType.BOYMin;
                    }
                    else if (drillFaceNormal.AreEqual(frameVectors.BottomToTop.Negate()))
                    {
                        operationType = ComponentOperationType.BOY;
                    }
                    else
                    {

                        operationType = drillFaceNormal.AreEqual(frameVectors.LeftToRight) ?
                            ComponentOperationType.BOXMin : ComponentOperationType.BOX;
                    }
                }
            }

            return operationType;
        }

        /// <summary>
        /// Builds a birdsmouth as one SG operation, which needs exactly one cut face and a position
        /// other than None. lz is the insertion point's Z against the host's Left, FenceSideOp and
        /// TableSide planes. The reference side is the numeric value of the CutPosition enum, and
        /// Index copies the cut order. Otherwise, or on exception, the result is null.
        /// </summary>
        private List<ComponentOperation> CreateBirdsMouthCut(BoundingPlanes bp, IParsedElement parsedItem, MachineOperation cI)
        {
            try
            {
                Document doc = parsedItem.E.Document;
                if (cI != null && !cI.CutFaces.IsNullOrEmptyIList() && cI.CutFaces.Count == 1 && cI.Position != CutPosition.None)
                {
                    var co = new ComponentOperation() { OperationType = ComponentOperationType.SG };

                    co.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DistanceFromStart1, doc, true);
                    var p = ModelParsingUtils.RecalculatePointByPlanes(cI.InsertionPoint, bp.Left, bp.FenceSideOp, bp.TableSide);
                    co.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true);
                    co.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DepthV, doc, true);
                    co.AlphaAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Angle, doc, true);
                    co.TiltAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Bevel, doc, true);
                    co.ReferenceSide = (int)cI.Position;
                    co.Index = cI.Order;
                    return new List<ComponentOperation>() { co };
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Clears an end rectangular cutout with side-by-side SG passes, each minCutWidth wide.
        /// Nothing is made unless CutWidth exceeds that width.
        /// </summary>
        private List<ComponentOperation> CreateCutoutOnEndCut(IParsedElement parsedItem, RectHoleCut cI)
        {
            try
            {
                Document doc = parsedItem.E.Document;
                // minCutWidth is in internal length units. It serves both as the pass width and as
                // the step between passes.
                double minCutWidth = 16.40419947506562 / 1000d;

                if (minCutWidth < cI.CutWidth)
                {
                    var result = new List<ComponentOperation>();

                    // Two candidate start points lie half the cut width on either side of the
                    // insertion point. The one nearer the left side plane is used.
                    XYZ insertionPointForCircles = cI.InsertionPoint + cI.RightSidePlane.Normal * (cI.CutWidth / 2);
                    XYZ insertionPointForCirclesOp = cI.InsertionPoint + cI.LeftSidePlane.Normal * (cI.CutWidth / 2);

                    double dist1 = insertionPointForCircles.DistanceTo(ProjectionUtils.PointProjectionOnPlane(cI.LeftSidePlane, insertionPointForCircles));
                    double dist2 = insertionPointForCirclesOp.DistanceTo(ProjectionUtils.PointProjectionOnPlane(cI.LeftSidePlane, insertionPointForCirclesOp));

                    if (dist2 < dist1)
                    {
                        insertionPointForCircles = insertionPointForCirclesOp;
                    }

                    // Cutouts at the start sit at lx 0, and end cutouts at the element's solid
                    // length.
                    double lxMeas = cI.EndCutPosition == CutPosition.Start ? 0 : parsedItem.L_by_Solids;
                    double crossMeas = minCutWidth;
                    // The number of passes needed to cover the width, rounded up; for example, a
                    // width of 2.5 minCutWidth needs 3 passes.
                    int circlesCount = (int)Math.Ceiling(cI.CutWidth / minCutWidth);
                    for (int i = 0; i < circlesCount; i++)
                    {
                        // lz is the current point's distance to the left side plane and tz the cut
                        // length. The reference side is 5 for a start cutout and 6 for an end
                        // cutout.
                        var dist = insertionPointForCircles.DistanceTo(ProjectionUtils.PointProjectionOnPlane(cI.LeftSidePlane, insertionPointForCircles));
                        var op = new ComponentOperation();
                        op.OperationType = ComponentOperationType.SG;
                        op.TiltAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(cI.Bevel, doc, true, true);
                        op.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(lxMeas, doc, true, true);
                        op.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(0, doc, true, true);
                        op.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(dist, doc, true, true);
                        op.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutLenght, doc, true, true);
                        op.ReferenceSide = cI.EndCutPosition == CutPosition.Start ? 5 : 6;
                        op.Index = 2;

                        result.Add(op);
                        crossMeas += minCutWidth;
                        // After the second-to-last pass, the step is computed from the remaining
                        // width instead of a full minCutWidth, which positions the last pass.
                        if (i == circlesCount - 2)
                        {
                            crossMeas += minCutWidth;
                            var diff = minCutWidth + (cI.CutWidth - crossMeas);
                            insertionPointForCircles = insertionPointForCircles + cI.RightSidePlane.Normal * (diff);
                        }
                        else
                        {
                            insertionPointForCircles += cI.RightSidePlane.Normal * minCutWidth;
                        }
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Clears an end slot with SG passes stepped along the slot's width curve. Each pass
        /// carries the slot's angle, bevel and rotation, and S = 1.
        /// </summary>
        private List<ComponentOperation> CreateSlotCutoutOnEndCut(IParsedElement parsedItem, EndSlotCut ci)
        {
            try
            {
                Document doc = parsedItem.E.Document;
                double minCutWidth = 16.40419947506562 / 1000d;
                // The pass width is re-measured as the distance between the slot's left plane and
                // a copy of it shifted along its normal by the base width, taken along the right
                // side plane normal.
                minCutWidth = PlaneUtils.NewPlane(ci.SlotBoundig.LeftPlane.Normal, ci.SlotBoundig.LeftPlane.Origin + ci.SlotBoundig.LeftPlane.Normal * minCutWidth).DistanceTo(ci.SlotBoundig.LeftPlane, ci.RightSidePlane.Normal);

                if (minCutWidth < ci.CutWidth)
                {
                    var result = new List<ComponentOperation>();
                    
                    // The width-curve endpoint nearer the left side plane is the start, and the
                    // other endpoint marks the far end.
                    XYZ insertionPointForCircles = ci.WidthCurve.EndPoint(0);
                    XYZ insertionPointForCirclesOp = ci.WidthCurve.EndPoint(1);
                    double dist1 = ci.WidthCurve.EndPoint(0).DistanceTo(ci.LeftSidePlane, false);
                    if (ci.WidthCurve.EndPoint(1).DistanceTo(ci.LeftSidePlane, false) < dist1)
                    {
                        insertionPointForCircles = ci.WidthCurve.EndPoint(1);
                        insertionPointForCirclesOp = ci.WidthCurve.EndPoint(0);
                    }

                    // If a long ray from the start along the width curve misses the right side
                    // plane, the direction is reversed so the passes move toward that plane.
                    var cuttingDir = ci.WidthCurve.Direction();
                    if (IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineBound(insertionPointForCircles, insertionPointForCircles + cuttingDir * 10000), ci.RightSidePlane, false) == null)
                    {
                        cuttingDir = cuttingDir.Negate();
                    }

                    double lxMeas = ci.EndCutPosition == CutPosition.Start ? 0 : parsedItem.L_by_Solids;
                    double crossMeas = minCutWidth;
                    int cutOpCount = (int)Math.Ceiling(ci.CutWidth / minCutWidth);
                    for (int i = 0; i < cutOpCount; i++)
                    {
                        // lz is the distance to the left side plane after moving the point onto
                        // the ESP plane along the LfcplToEnd direction. tz is the point's distance
                        // to ESP.
                        var dist = insertionPointForCircles.GetOnPlane(ci.SlotBoundig.SlotBoundigMainInfo.ESP,
                            ci.SlotBoundig.FacesPlanesInterectiosnInfo.LfcplToEnd.Direction).DistanceTo(ci.LeftSidePlane, false);

                        var op = new ComponentOperation() { OperationType = ComponentOperationType.SG, S = 1 };
                        op.AlphaAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(ci.Angle, doc, true, true);
                        op.TiltAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(ci.Bevel, doc, true, true);
                        op.RotationAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(ci.Rotation, doc, true, true);
                        op.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(lxMeas, doc, true, true);
                        op.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(0, doc, true, true);
                        op.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(dist, doc, true, true);
                        var langthFaceDist = insertionPointForCircles.DistanceTo(ci.SlotBoundig.SlotBoundigMainInfo.ESP, false);
                        op.tz = MyUnit.ConvertToMillimetersFromApiWithRounding(langthFaceDist, doc, true, true);

                        op.ReferenceSide = ci.EndCutPosition == CutPosition.Start ? 5 : 6;
                        // Index 2 when AlphaAngle is under 90 degrees, otherwise 1.
                        op.Index = op.AlphaAngle < 90 ? 2 : 1;

                        result.Add(op);
                        crossMeas += minCutWidth;
                        insertionPointForCircles += cuttingDir * minCutWidth;
                        // After the second-to-last pass, the point jumps to one pass width back
                        // from the far end, so the last pass sits against it. For example, three
                        // passes of width w start at s, s + w and far − w.
                        if (i == cutOpCount - 2)
                        {
                            insertionPointForCircles = insertionPointForCirclesOp + cuttingDir.Negate() * (minCutWidth);
                        }
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Builds one NR nailing line along the curve, from its start point (lx, ly) to its end
        /// point (lx1, ly1) against the Left, Bottom and Back planes, with lz and lz1 both set to
        /// width. The interval comes from the configuration item matching the curve's spacing type
        /// for the sheathing layer. Without such an item, the curve length is used as the single
        /// interval. An extra single nail may follow under fixed spacing.
        /// </summary>
        public List<ComponentOperation> AddNailLineForSheating(Document doc, CurrentCncNailingConfiguration nailsConfig, SheatNailingLayoutType nailsLayout,
            RoundingType roundingType, NailingCurve c, BoundingPlanes bP, double width)
        {
            List<ComponentOperation> resultComops = new List<ComponentOperation>();
            ComponentOperation additoinalNailOp = null;

            var p1 = c.C.GetEndPoint(0);
            var p2 = c.C.GetEndPoint(1);

            var p1Op = ModelParsingUtils.RecalculatePointByPlanes(p1, bP.Left, bP.Bottom, bP.Back, false);
            var p2Op = ModelParsingUtils.RecalculatePointByPlanes(p2, bP.Left, bP.Bottom, bP.Back, false);

            var op = new ComponentOperation();
            op.OperationType = ComponentOperationType.NR;
            op.ReferenceSide = 2;
            op.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(p1Op.X, doc, true);
            op.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(p1Op.Y, doc, true);
            op.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(width, doc, true);
            op.lx1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p2Op.X, doc, true);
            op.ly1 = MyUnit.ConvertToMillimetersFromApiWithRounding(p2Op.Y, doc, true);
            op.lz1 = MyUnit.ConvertToMillimetersFromApiWithRounding(width, doc, true);

            if (nailsConfig != null && nailsConfig.NailingConfiguration != null && !nailsConfig.NailingConfiguration.ConfigItems.IsNullOrEmptyIList())
            {
                var spacingConfig = nailsConfig.NailingConfiguration.ConfigItems.Find(x => x.NailingOffsetType == c.NailingSpacingType);
                double studSpacingValue = 0;
                if (spacingConfig != null)
                {
                    studSpacingValue = spacingConfig.GetValueForLayer(nailsConfig.SheathingLayerNumber);
                }
                else
                {
                    studSpacingValue = c.C.ApproximateLength;
                }
                // AutoSpacing lets RecalculateStudSpacing adjust the spacing to the line length.
                // If it throws, the configured value is kept.
                if (nailsLayout == SheatNailingLayoutType.AutoSpacing)
                {
                    try
                    {
                        studSpacingValue = LayoutSplitUtils.RecalculateStudSpacing(c.C.ApproximateLength, studSpacingValue);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                op.Interval = MyUnit.ConvertToMillimetersFromApiWithRounding(studSpacingValue, doc, true);
                // Under AutoSpacing, the millimetre interval is then floored or ceiled according
                // to roundingType, and other rounding types keep the converted value. For example,
                // 152.4 becomes 152 (Down) or 153 (Up).
                if (nailsLayout == SheatNailingLayoutType.AutoSpacing)
                {
                    switch (roundingType)
                    {
                        case RoundingType.Down:
                            op.Interval = Math.Floor(op.Interval);
                            break;
                        case RoundingType.Up:
                            op.Interval = Math.Ceiling(op.Interval);
                            break;
                    }
                }
                // The tool index comes from the ToolIndex item for this sheathing layer. A value
                // that cannot be converted to int leaves the default.
                var nailingToolIndexConfig = nailsConfig.NailingConfiguration.ConfigItems.Find(x => x.NailingOffsetType == NailingLineOffsetType.ToolIndex);
                if (nailingToolIndexConfig != null)
                {
                    try
                    {
                        op.NailingToolIndex = Convert.ToInt32(nailingToolIndexConfig.GetValueForLayer(nailsConfig.SheathingLayerNumber));
                    }
                    catch
                    {
                    }
                }

                // Fixed spacing: when RecalculateStudSpacing returns less than the configured
                // spacing for this length, a single nail is added at the line's end point with the
                // same tool index.
                if (nailsLayout == SheatNailingLayoutType.FixedSpacing)
                {
                    try
                    {
                        if (LayoutSplitUtils.RecalculateStudSpacing(c.C.ApproximateLength, studSpacingValue).IsLessAndNotEqual(studSpacingValue))
                        {
                            additoinalNailOp = ComponentNailingHelperUtils.CreateSingleNailOperation(doc, bP, width, p2, op.NailingToolIndex);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            else
            {
                // Without a nailing configuration, the interval is the whole curve length.
                op.Interval = MyUnit.ConvertToMillimetersFromApiWithRounding(c.C.ApproximateLength, doc, true);
            }

            // The line comes first and the optional end nail second.
            resultComops.Add(op);

            if(additoinalNailOp!= null)
            {
                resultComops.Add(additoinalNailOp);
            }

            return resultComops;
        }

        /// <summary>
        /// Compares position only (lx, ly and lz) using IsDoubleEqual; type and all other fields
        /// are ignored.
        /// </summary>
        public bool AreLxLyLzEqual(ComponentOperation o1, ComponentOperation o2)
        {
            return (o1.lx.IsDoubleEqual(o2.lx) && o1.ly.IsDoubleEqual(o2.ly) && o1.lz.IsDoubleEqual(o2.lz));
        }

        /// <summary>
        /// Draws the left and right layout lines of a position mark as MPL records. The reference
        /// side is resolved with the host bounding planes. The element's face opposite the
        /// reference face serves as the second limit, so CreateMPL keeps only lines lying between
        /// the two. A missing opposite face, an unresolved side or an exception leaves the list
        /// empty.
        /// </summary>
        private List<ComponentOperation> CreateLayoutPositionMarks(FrameAnalyzerConfiguration frameAnalyzerConfig, BoundingPlanes boundingPlanes,
            FrameVectors frameVectors, IParsedElement parsedItem, LayoutPositionMarkCut cI)
        {
            List<ComponentOperation> markLines = new List<ComponentOperation>();
            try
            {
                var referenceSide = Wup.DefineReferenceSide(boundingPlanes, frameVectors, cI.Position, parsedItem.BP,
                   out Plane ltgSideFacePlane, out Plane rightSideFacePlane);

                if (referenceSide != -1 && ltgSideFacePlane != null && rightSideFacePlane != null)
                {
                    var topSide = parsedItem.BP.FindPlaneByNormal(ltgSideFacePlane.Normal.Negate());

                    if (topSide != null)
                    {
                        // The control code comes from the element-position marking settings rather
                        // than the default of CreateMPL.
                        var comsResult = CreateMPL(parsedItem.E.Document, ltgSideFacePlane, topSide, rightSideFacePlane,
                            referenceSide, new List<Curve>() { cI.LeftLine, cI.RightLine }, frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ElementPositionMarking.MarkingControlCode);
                        if (!comsResult.IsNullOrEmptyIList())
                        {
                            markLines.AddRange(comsResult);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return markLines;
        }

        /// <summary>
        /// Builds a housing as a PAFRef followed by the housing contour's path points, each with
        /// control 211 and t = −CutDepth. For EBT sheet elements, the position table replaces the
        /// planes, and also the reference side at Start or End. A null result means no planes or no
        /// points; an exception can leave an empty or partial list.
        /// </summary>
        private List<ComponentOperation> CreateHousingAsPAF(IParsedHost cncFrame, Component component, IParsedElement parsedItem, HousingCut cI)
        {
            List<ComponentOperation> housingOperations = new List<ComponentOperation>();
            try
            {
                int reference = Wup.DefineReferenceSide(null, cncFrame.Frame.GetFrameVectors(), cI.Position, parsedItem.BP,
                        out Plane xplane, out Plane yplane);

                if (component.TypeOfComponent == ComponentType.EBT && parsedItem is ParsedSheat)
                {
                    var planes = GetXYPlanesForPafDrillCutEBT(parsedItem, cI.Position);
                    if (planes.Item2 == null && planes.Item3 == null)
                    {
                        return null;
                    }

                    if(planes.Item1 != -1)
                    {
                        reference = planes.Item1;
                    }

                    xplane = planes.Item2;
                    yplane = planes.Item3;
                }

                var housingContour = cI.GetHousingContourOnCutPositionPlane();

                // Contours on side positions are reversed before tracing, while Start and End
                // contours keep their order.
                if(cI.Position != CutPosition.Start && cI.Position != CutPosition.End)
                {
                    housingContour = housingContour.RevereseCurves();
                }

                var points = CreatePathPoints(parsedItem.Doc, housingContour, xplane, yplane, cI.CutPositionPlane);

                if (points.IsEmpty())
                {
                    return null;
                }

                // The PAFRef is added only after the path is known to be non-empty, so a housing
                // with no points yields null rather than a bare reference.
                housingOperations.Add(CreateStartOperationRef(TrimmingOperationType.PAFref, reference));

                foreach (var item in points)
                {
                    item.ControlIndex = 211;
                    item.t = MyUnit.ConvertToMillimetersFromApiWithRounding(-cI.CutDepth, parsedItem.Doc, true);
                    housingOperations.Add(item);
                }

            }
            catch (Exception ex)
            {

            }
            return housingOperations;
        }

        /// <summary>
        /// Same flow as the housing builder, applied to the profile curves.
        /// </summary>
        private List<ComponentOperation> CreateProfileAsPAF(IParsedHost cncFrame, Component component, IParsedElement parsedItem, ProfileContourCut cI)
        {
            List<ComponentOperation> profileOperations = new List<ComponentOperation>();
            try
            {
                int reference = Wup.DefineReferenceSide(null, cncFrame.Frame.GetFrameVectors(), cI.Position, parsedItem.BP,
                        out Plane xplane, out Plane yplane);

                if (component.TypeOfComponent == ComponentType.EBT && parsedItem is ParsedSheat)
                {
                    var planes = GetXYPlanesForPafDrillCutEBT(parsedItem, cI.Position);
                    if (planes.Item2 == null && planes.Item3 == null)
                    {
                        return null;
                    }

                    if (planes.Item1 != -1)
                    {
                        reference = planes.Item1;
                    }

                    xplane = planes.Item2;
                    yplane = planes.Item3;
                }
                var profileOperationsCurves = cI.ProfileCurves;

                if (cI.Position != CutPosition.Start && cI.Position != CutPosition.End)
                {
                    profileOperationsCurves = profileOperationsCurves.RevereseCurves();
                }

                var points = CreatePathPoints(parsedItem.Doc, profileOperationsCurves, xplane, yplane, cI.CutPositionPlane);

                if (points.IsEmpty())
                {
                    return null;
                }

                profileOperations.Add(CreateStartOperationRef(TrimmingOperationType.PAFref, reference));

                foreach (var item in points)
                {
                    item.ControlIndex = 211;
                    item.t = MyUnit.ConvertToMillimetersFromApiWithRounding(-cI.CutDepth, parsedItem.Doc, true);
                    profileOperations.Add(item);
                }
            }
            catch (Exception ex)
            {

            }
            return profileOperations;
        }

        /// <summary>
        /// Traces curves in order into PP and KB records, in millimetres against the three planes.
        /// A line adds its start unless an equal point (within tolerance) is already on the path,
        /// then its end in the same way. A closed loop ends with a PP back to the first point. For
        /// example, a closed rectangle A→B→C→D→A gives PP A, B, C, D and a closing A. An exception
        /// returns the points traced so far.
        /// </summary>
        private List<ComponentOperation> CreatePathPoints(Document doc, List<Curve> curves, Plane x, Plane y, Plane z, double tolerance = 0.0001)
        {
            var wupPointOperationPath = new List<ComponentOperation>();
            try
            {
                var insertedPoints = new List<XYZ>();
                foreach (var item in curves)
                {
                    if (!insertedPoints.Any(p => p.IsTwoPointsEqualByDoubleComparison(item.GetEndPoint(0), tolerance)))
                    {
                        wupPointOperationPath.Add(InitPointOperation(CalculatePointByPlanesInUnits(doc, item.EndPoint(0), x, y, z)));
                        insertedPoints.Add(item.EndPoint(0));
                    }

                    // An arc adds a KB to its middle point and a KB to its far end, and skips the
                    // end-point step below. The far end is the first of the arc's points that
                    // differs from the last recorded point. It is recorded so the next curve's
                    // start is not repeated.
                    if (item is Autodesk.Revit.DB.Arc arcForLine)
                    {

                        XYZ middlePoint = arcForLine.MiddlePoint();
                        // If splitting gives nothing, the whole arc supplies radius and direction
                        // for both KB records. With only one piece, that piece serves both.
                        var splittedArcs = arcForLine.SplitCurve(middlePoint, 0.0025602645572916664, true, false);

                        if (!splittedArcs.IsNullOrEmptyIList() && splittedArcs.Count > 0)
                        {
                            arcForLine = splittedArcs[0] as Autodesk.Revit.DB.Arc;
                        }

                        wupPointOperationPath.Add(InitArcPointOperation(arcForLine, CalculatePointByPlanesInUnits(doc, middlePoint, x, y, z), doc));

                        if (!splittedArcs.IsNullOrEmptyIList() && splittedArcs.Count > 1)
                        {
                            arcForLine = splittedArcs[1] as Autodesk.Revit.DB.Arc;
                        }

                        XYZ arcEnd = item.GetCurvePoints().Find(p => !p.ArePointsEqual(insertedPoints.Last(), tolerance));
                        wupPointOperationPath.Add(InitArcPointOperation(arcForLine, CalculatePointByPlanesInUnits(doc, arcEnd, x, y, z), doc));
                        insertedPoints.Add(arcEnd);
                        continue;
                    }

                    if (!insertedPoints.Any(p => p.ArePointsEqual(item.EndPoint(1), tolerance)))
                    {
                        wupPointOperationPath.Add(InitPointOperation(CalculatePointByPlanesInUnits(doc, item.EndPoint(1), x, y, z)));
                        insertedPoints.Add(item.EndPoint(1));
                    }
                }
                if (curves.IsClosedLoop(tolerance))
                {
                    wupPointOperationPath.Add(InitPointOperation(CalculatePointByPlanesInUnits(doc, insertedPoints[0], x, y, z)));
                }
            }
            catch (Exception)
            {
            }

            return wupPointOperationPath;
        }

        /// <summary>
        /// Returns millimetre values packed in an XYZ, not a model point. The result feeds
        /// InitPointOperation and InitArcPointOperation directly.
        /// </summary>
        private XYZ CalculatePointByPlanesInUnits(Document doc, XYZ point, Plane x, Plane y, Plane z)
        {
            var p = ModelParsingUtils.RecalculatePointByPlanes(point, x, y, z);
            return new XYZ(MyUnit.ConvertToMillimetersFromApiWithRounding(p.X, doc, true),
                MyUnit.ConvertToMillimetersFromApiWithRounding(p.Y, doc, true),
                MyUnit.ConvertToMillimetersFromApiWithRounding(p.Z, doc, true));
        }

        /// <summary>
        /// PP record whose coordinates are already in millimetres. No reference side is set, since
        /// the chain follows a reference record.
        /// </summary>
        private ComponentOperation InitPointOperation(XYZ p)
        {
            return new ComponentOperation() { OperationType = ComponentOperationType.PP, lx = p.X, ly = p.Y, lz = p.Z };
        }

        /// <summary>
        /// KB record to p. Without an explicit type, an arc angle up to π is CW and a larger one is
        /// CCW. R is the arc radius in millimetres.
        /// </summary>
        private ComponentOperation InitArcPointOperation(Autodesk.Revit.DB.Arc arc, XYZ p, Document doc, WUPArcType type = WUPArcType.Invalid)
        {
            var op = new ComponentOperation() { OperationType = ComponentOperationType.KB, lx = p.X, ly = p.Y, lz = p.Z };
            if (type == WUPArcType.Invalid)
            {
                type = arc.GetArcAngle().IsLessOrEqual(Math.PI) ? WUPArcType.CW : WUPArcType.CCW;
            }
            op.R = MyUnit.ConvertToMillimetersFromApiWithRounding(arc.Radius, doc, true);
            op.ArcType = type;
            return op;
        }
    }
}
