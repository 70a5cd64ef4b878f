/*
 * Turns the cuts and marking data of one parsed framing member into BVX operation objects, then
 * numbers them and wraps them in an OperationsBvx container. Build sorts the cuts along the member
 * and hands each CutType to a matching per-operation factory, keeping only non-null results.
 * BuildMarking and AddPositionLayoutAndMark add text, layout and position-label objects. Every
 * method shares the DocumentContainer given to Init: its Doc feeds the factories and its
 * CurrentProjectDocument drives millimetre conversion. Create numbers items by their list
 * position, so all partial lists must be merged in their final order before it is called.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Utils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.Revit.InsertExtensions;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.UnitUtilities;


namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2;

public class OperationsBuilder
{
    #region  properties
    /// <summary>
    /// Set once by the constructor and never reassigned; Doc is passed to every operation factory,
    /// CurrentProjectDocument is used for unit conversion.
    /// </summary>
    DocumentContainer _docH;
    #endregion
    #region constructors

    /// <summary>
    /// Private, so instances are made only through Init.
    /// </summary>
    OperationsBuilder (DocumentContainer docH)
    {
        _docH = docH;
    }

    public static OperationsBuilder Init(DocumentContainer docH)
    {
        return new OperationsBuilder(docH);
    }
    #endregion

    /// <summary>
    /// Converts each cut into at most one operation object. Exceptions from the factories are
    /// rethrown to the caller rather than swallowed, unlike BuildMarking and Create.
    /// </summary>
    public List<object> Build(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedElement parsedElement, IEnumerable<ICut> cuts)
    {
        List<object> operationObjs = [];
        try
        {
            // An empty input returns the empty list before any sorting or configuration access
            // takes place.
            if (cuts.IsEmpty())
                return operationObjs;
            // OrderBy is stable and ascending, so the output follows the cut positions along the
            // member. For example, distances 500, 120a, 120b become 120a, 120b, 500. ToList makes
            // the sorted sequence concrete before it is enumerated.
            cuts = cuts.OrderBy(x => x.DistanceFromStart1).ToList();
            foreach (ICut cut in cuts)
            {
                // A CutType with no case here falls through the switch and produces no operation.
                switch (cut.Type)
                {
                    case CutType.Cut:
                        {
                            // The as cast yields null when the cut is not a MachineOperation, and
                            // that null is what the factory receives.
                            var cutLapOp = SawCut212.CreateOperation(_docH.Doc, cut as MachineOperation);
                            if (cutLapOp != null)
                                operationObjs.Add(cutLapOp);
                            break;
                        }
                    case CutType.ArcCut:
                        {
                            var archTemplateOp = ArchCut.CreateOperation(_docH.Doc, parsedElement, cut as ArcCut);
                            if (archTemplateOp != null)
                                operationObjs.Add(archTemplateOp);
                            break;
                        }
                    // SeatCut and LapByDetail both become slots. The cut is cast to SeatCut for
                    // either type.
                    case CutType.SeatCut:
                    case CutType.LapByDetail:
                        {
                            var slotOp = Slot.CreateOperation(_docH.Doc, parsedElement, cut as SeatCut);
                            if (slotOp != null)
                                operationObjs.Add(slotOp);
                            break;
                        }
                    case CutType.BirdsMouth:
                        {
                            var birdMouthOp = BirdsMouth.CreateOperation(_docH.Doc, parsedElement, cut as BirdMouthSimple);
                            if (birdMouthOp != null)
                                operationObjs.Add(birdMouthOp);
                            break;
                        }
                    case CutType.DrillByDetail:
                    case CutType.RoundHole:
                    case CutType.RoundOpening:
                        {
                            // The MakeInfiniteCuts flag from the export configuration is passed
                            // only to the drilling, housing pocket, mortise, rounded mortise and
                            // freeform factories.
                            var drillingOp = Drilling.CreateOperation(_docH.Doc, parsedElement, cut as DrillCut, frameAnalyzerConfig.ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                            if (drillingOp != null)
                                operationObjs.Add(drillingOp);
                            break;
                        }
                    case CutType.Housing:
                    case CutType.HousingByDetail:
                        {

                            // A housing-type cut that is not a HousingCut is skipped and yields no
                            // operation.
                            if (cut is HousingCut)
                            {
                                var pocketOp = Pocket.CreateOperation(_docH.Doc, parsedElement, cut as HousingCut, frameAnalyzerConfig.ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                                if (pocketOp != null)
                                    operationObjs.Add(pocketOp);
                            }
                            break;
                        }
                    case CutType.RectangularHole:
                        {
                            // This Pocket overload takes a RectHoleCut and no MakeInfiniteCuts
                            // flag, unlike the housing branch above.
                            var pocketOp = Pocket.CreateOperation(_docH.Doc, parsedElement, cut as RectHoleCut);
                            if (pocketOp != null)
                                operationObjs.Add(pocketOp);
                            break;
                        }
                    case CutType.DovetailRectangleMortise:
                    case CutType.DoveTripleDecreasingStoppedHole:
                        {
                            // Both dovetail types are exported as plain pockets, and only when the
                            // cut object is a RectHoleCut.
                            if (cut is RectHoleCut)
                            {
                                var pocketOp = Pocket.CreateOperation(_docH.Doc, parsedElement, cut as RectHoleCut);
                                if (pocketOp != null)
                                    operationObjs.Add(pocketOp);
                            }

                            break;
                        }
                    case CutType.Mortise:
                        {
                            var mortiseOp = MortiseBvx.CreateOperation(_docH.Doc, parsedElement, cut as MortiseCut, frameAnalyzerConfig.ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                            if (mortiseOp != null)
                                operationObjs.Add(mortiseOp);
                            break;
                        }
                    case CutType.MortiseRadius:
                        {
                            // MortiseRadius cuts go to RoundedPocket instead of MortiseBvx, with
                            // the same MortiseCut cast.
                            var mortiseOp = RoundedPocket.CreateOperation(_docH.Doc, parsedElement, cut as MortiseCut, frameAnalyzerConfig.ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                            if (mortiseOp != null)
                                operationObjs.Add(mortiseOp);
                            break;
                        }
                    case CutType.DovetailMortiseAlongSideByDetail:
                    case CutType.DovetailMortiseFrontAlongSideByDetail:
                        {
                            // Both dovetail mortise variants share the along-side-by-detail
                            // factory.
                            var dovetailMortiseOp = DovetailMortiseBvx.CreateOperationAlongSideByDetail(_docH.Doc, parsedElement, cut as DovetailMortise);
                            if (dovetailMortiseOp != null)
                                operationObjs.Add(dovetailMortiseOp);
                            break;
                        }
                    case CutType.RoundedTenon:
                        {
                            var tenonOp = TenonBvx.CreateOperation(_docH.Doc, parsedElement, cut as Tenon);
                            if (tenonOp != null)
                                operationObjs.Add(tenonOp);
                            break;
                        }
                    case CutType.ProfileCotour:
                        {
                            var contourOperation = Contour.CreateOperation(_docH.Doc, parsedElement, cut as ProfileContourCut);
                            if (contourOperation != null)
                                operationObjs.Add(contourOperation);
                            break;
                        }
                    case CutType.FreeContourCut:
                        {
                            var freeFormOperation = Freeform.CreateOperationByDetail(_docH.Doc, parsedElement, cut as FreeContourCut, frameAnalyzerConfig.ExportConfig.FrameElementsConfig.MakeInfiniteCuts);
                            if (freeFormOperation != null)
                                operationObjs.Add(freeFormOperation);
                            break;
                        }
                    case CutType.LongitudinalRipCut:
                        {
                            // The pattern match both checks the type and binds ripCut, so a
                            // non-RipCut leaves the case without output.
                            if (cut is not RipCut ripCut)
                                break;
                            var hipRidgeCutOperation = HipRidgeCut.CreateOperation(_docH.Doc, parsedElement, ripCut);
                            if (hipRidgeCutOperation != null)
                                operationObjs.Add(hipRidgeCutOperation);
                            break;
                        }
                }
            }
        }
        catch
        {
            // The bare throw keeps the original stack trace.
            throw;
        }

        return operationObjs;
    }

    /// <summary>
    /// Returns text marks for the member. Any exception is swallowed; because AddRange runs after
    /// creation, a failure yields an empty list.
    /// </summary>
    public List<object> BuildMarking(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedElement parsedElement)
    {
        List<object> operationObjs = [];
        try
        {
            List<TextOutput> TextOutputMarks = TextOutput.CreateMarkOperation(parsedElement, frameAnalyzerConfig, _docH);
            if (TextOutputMarks.IsNotEmpty())
                operationObjs.AddRange(TextOutputMarks);
        }
        catch
        {
        }

        return operationObjs;

    }

    /// <summary>
    /// Returns null for an empty list or when an exception occurs before the result is built.
    /// Otherwise Items holds the same list instance that was passed in.
    /// </summary>
    public OperationsBvx? Create(List<object> operations)
    {
        OperationsBvx? res = null;
        try
        {
            if (operations.IsEmpty())
                return res;
            var orderNumber = 0;
            foreach (var operation in operations)
            {
                if (operation is OperationBaseBvx operationBase)
                {
                    // Pre-increment makes numbering start at 1. Only OperationBaseBvx items take a
                    // number, so for A(op), B(other), C(op) the numbers are A=1 and C=2.
                    operationBase.OperationNumber = ++orderNumber;
                }
            }

            res = new OperationsBvx();
            res.Items = operations;

        }
        catch (Exception)
        {

        }
        return res;
    }

    /// <summary>
    /// Add position number of members (example: 1 - tb,2 - tc)
    /// </summary>
    public IEnumerable<object> AddPositionLayoutAndMark(IParsedHost parsedHost, IParsedBeam parsedBeam, ComponentType componentType)
    {
        // For each marking, a layout is kept only when its X and DoubleMarkingDistance are
        // non-negative. A position label can still be added when the layout itself is dropped by
        // the print rule or by IsOnBounding.
        List<object> resOpcs = [];
        try
        {
            FrameAnalyzerConfiguration frameAnalyzerConfig = parsedHost.Frame.FrameAnalyzerConfig;
            var markingInfoess = parsedBeam.BeamMarkings();
            foreach (MarkingInfo mi in markingInfoess)
            {
                // Null when building the layout threw an exception; the check below then skips
                // this marking entirely, label included.
                Layout ltrOp = CreateLayoutMarkingOperation(parsedBeam, mi);
                if (ltrOp != null && DoubleUtilities.IsMoreOrEqual(ltrOp.X, 0) && DoubleUtilities.IsMoreOrEqual(ltrOp.DoubleMarkingDistance, 0))
                {
                    // A marking counts as a stud either by the member's usage check or by the
                    // StudTopCutThrused mark type. This choice picks stud rules over plate rules.
                    bool isStud = TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(mi.Beam?.E) || mi.MarkType == MarkingInfoType.StudTopCutThrused;
                    var rule = isStud
                        ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                        : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule;
                    if (!rule.PrintMembersPositions)
                        ltrOp = null;

                    // Even with printing enabled, only markings lying on the member's bounding are
                    // output as layouts.
                    if (ltrOp != null && mi.IsOnBounding)
                        resOpcs.Add(ltrOp);

                    //add mark of position
                    if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers ||
                        frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                    {
                        // Enabled when either the plate or the stud rule asks for position marks;
                        // the label method then re-checks the flag for the specific member kind.
                        TextOutput posTxOp = CreatePositionLayoutMarkingLabel(parsedBeam, mi, parsedHost, componentType);
                        if (posTxOp != null)
                            resOpcs.Add(posTxOp);
                    }

                }

            }
        }
        catch (Exception)
        {
            throw;
        }
        return resOpcs;
    }


    /// <summary>
    /// Builds a text label at the marked member's position. It needs exactly two curves of the
    /// marking loop to be perpendicular to LC_by_Solids, and returns null otherwise.
    /// </summary>
    public TextOutput CreatePositionLayoutMarkingLabel(IParsedBeam parsedBeam, MarkingInfo mi, IParsedHost parsedHost, ComponentType memberType)
    {
        List<Curve> openCurve = mi.Loop.FindAll(x => x.IsLinesPerpendicular(parsedBeam.LC_by_Solids));
        if (!CollectionUtils.IsNullOrEmptyIList(openCurve) && openCurve.Count == 2)
        {
            // Ordering by the location line direction makes the first curve the one whose midpoint
            // sets xPos.
            openCurve = openCurve.OrderCurvesByDirection(parsedBeam.LoctionLineDirection());
            // The side setting comes from the stud or plate rule, using the same stud test as
            // AddPositionLayoutAndMark.
            var textRefSide = GetTextReferenceSide((TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(mi.Beam?.E) || mi.MarkType == MarkingInfoType.StudTopCutThrused)
                   ? parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionSide : parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionSide, mi.Position);

            var fenceSide0p = OperationsBvx.GetCutPosition(textRefSide);
            var fenceSidePlane = parsedBeam.BP.GetBoundingPlaneByPosition(fenceSide0p);
            double xPos = CutParsingHelperUtils.DistanceFromStart(openCurve.FirstOrDefault().GetMiddlePointOfCurve(), parsedBeam.BP.StartPlaneForDistance);
            Plane leftSplitPlane1 = null;
            Plane rightSplitPlane2 = null;
            parsedBeam.BP.FindLeftRightSidePlanesForCutPossition(fenceSidePlane, ref leftSplitPlane1, ref rightSplitPlane2);
            // disX is the distance between the two side planes next to the fence side, which gives
            // the face width available for the text.
            var disX = leftSplitPlane1.DistanceTo(rightSplitPlane2);
            string textOutput = "";
            CNCMarkingRule cncRulesForOperation = null;
            // Branch order matters. A stud-top-cut-thrust mark uses the detail element's part
            // number. A plate, or a log when plate marks are on, uses the plate rules. Any other
            // stud uses the stud rules.
            if (mi.MarkType == MarkingInfoType.StudTopCutThrused && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
            {
                textOutput = mi.MarkingDetailElement.GetCNCPartNumber();
                cncRulesForOperation = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules;
            }
            else
            if (((mi.Beam?.E).IsPlateByContains()) || (((mi.Beam?.E).IsLog()) && (parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers)))
            {
                // A plate enters the outer branch even when plate position marks are off. The text
                // then stays empty and null is returned.
                if (parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    textOutput = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GeneratePositionMark(mi.Beam?.E, mi.Beam?.E?.GetCNCPartNumber(), _docH);
                    cncRulesForOperation = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules;
                }
            }
            else
            if (mi.Beam?.E.IsStudByContainsOrEmptyUsage() == true && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
            {
                textOutput = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GeneratePositionMark(mi.Beam?.E, mi.Beam?.E?.GetCNCPartNumber(), _docH);
                cncRulesForOperation = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules;
            }

            // cncRulesForOperation is set in every branch that assigns text, so the height lookup
            // only runs when a rule set was chosen.
            if (!string.IsNullOrWhiteSpace(textOutput))
                return TextOutput.CreateTextOutput(_docH.Doc, xPos, disX, textRefSide, textOutput, cncRulesForOperation.PositionMarkNamingRule.TextPositioningRule.HeightOfText);
        }
        return null;
    }
    
    /// <summary>
    /// Returns a Layout even when the loop is empty or does not give exactly two perpendicular
    /// curves; that Layout then has none of its fields set here. Returns null only when an
    /// exception occurs.
    /// </summary>
    private Layout CreateLayoutMarkingOperation(IParsedBeam parsedBeam, MarkingInfo mi)
    {
        try
        {
            Layout res = new Layout();

            if (!CollectionUtils.IsNullOrEmptyIList(mi.Loop))
            {
                var openCurve = mi.Loop.FindAll(x => x.IsLinesPerpendicular(parsedBeam.LC_by_Solids));
                if (!CollectionUtils.IsNullOrEmptyIList(openCurve) && openCurve.Count == 2)
                {
                    // FrameId is derived from the marking position and reused below to find the
                    // fence-side plane.
                    res.FrameId = OperationsBvx.GetRederenceSide(mi.Position);
                    res.Description = parsedBeam.BeamCNCPartNameOrId();
                    openCurve = openCurve.OrderCurvesByDirection(parsedBeam.LoctionLineDirection());
                    // X is the distance from the beam start to the first ordered curve, converted
                    // to rounded millimetres.
                    res.X = CutParsingHelperUtils.DistanceFromStart(openCurve.FirstOrDefault(), parsedBeam.BP).ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);
                    res.Y = 0;
                    // The gap between the two parallel curves, in millimetres. For example, curves
                    // 45 mm apart give a DoubleMarkingDistance of 45.
                    res.DoubleMarkingDistance = openCurve.FirstOrDefault().GetDistanceBetweenParallelLines(openCurve.LastOrDefault()).ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);

                    var cutPosition = OperationsBvx.GetCutPosition(res.FrameId);
                    var fenceSidePlane = parsedBeam.BP.GetBoundingPlaneByPosition(cutPosition);
                    Plane leftSplitPlane1 = null;
                    Plane rightSplitPlane2 = null;
                    parsedBeam.BP.FindLeftRightSidePlanesForCutPossition(fenceSidePlane, ref leftSplitPlane1, ref rightSplitPlane2);
                    // Height is the width of the face between the side planes adjacent to the
                    // fence side.
                    res.Height = leftSplitPlane1.DistanceTo(rightSplitPlane2).ConvertToMillimetersFromApiWithRounding(_docH.CurrentProjectDocument);
                }
            }

            return res;
        }
        catch (Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// The two centerline-to-cut-side modes follow the marking's own cut position; every other mode
    /// uses the fixed mapping of the overload below.
    /// </summary>
    public static int GetTextReferenceSide(LayoutMarkingSideEnum markingSide, CutPosition position)
    {
        switch (markingSide)
        {
            case LayoutMarkingSideEnum.ElementCenterlineToCutSideCenterline:
            case LayoutMarkingSideEnum.DatumCenterlineToCutSideCenterline:
                return OperationsBvx.GetRederenceSide(position);
            default:
                return GetTextReferenceSide(markingSide);
        }
    }
    /// <summary>
    /// Maps ElementCenterlineDoesntApplyInLayout to 3, DatumCenterlineDoesntApplyInLayout to 1 and
    /// TopOfMemberDoesntApplyInLayout to 4. BottomOfMemberDoesntApplyInLayout and every unlisted
    /// value give the default 2.
    /// </summary>
    public static int GetTextReferenceSide(LayoutMarkingSideEnum markingSide)
    {
        var resRefSide = 2;
        switch (markingSide)
        {
            case LayoutMarkingSideEnum.ElementCenterlineDoesntApplyInLayout:
                resRefSide = 3;
                break;
            case LayoutMarkingSideEnum.DatumCenterlineDoesntApplyInLayout:
                resRefSide = 1;
                break;
            case LayoutMarkingSideEnum.TopOfMemberDoesntApplyInLayout:
                resRefSide = 4;
                break;
            case LayoutMarkingSideEnum.BottomOfMemberDoesntApplyInLayout:
                resRefSide = 2;
                break;

        }
        return resRefSide;
    }

    /// <summary>
    /// Recomputes the point against the Left and FenceSideOp bounding planes, then converts each
    /// coordinate to rounded millimetres. The returned XYZ therefore holds millimetre values, not
    /// Revit API units.
    /// </summary>
    public static XYZ RecalculatePointByMemberBoundings(Document doc, BoundingPlanes sheatBp, XYZ p)
    {
        var startPoint = ModelParsingUtils.RecalculatePointByPlanesXY(p, sheatBp.Left, sheatBp.FenceSideOp, -1, -1);
        var geomMulti = new XYZ(startPoint.X.ConvertToMillimetersFromApiWithRounding(doc),
            startPoint.Y.ConvertToMillimetersFromApiWithRounding(doc), startPoint.Z.ConvertToMillimetersFromApiWithRounding(doc));
        return geomMulti;
    }

}
