/*
 * Turns parsed framing beams and sheathing sheets into machine Component records, each with a
 * name, marking, sizes in millimetres, a component type, corner points and machining operations.
 * CreateBeamComponent runs a fixed chain for each beam: naming and marking from the configuration,
 * a type resolved by several rules in turn, then width and height. After that it may do a BT
 * outline analysis (CheckForBTComponent, AnalyzeBTComponent, GetEndCutPointsForBT) or a PLx
 * contour build, and finally it asks the injected analyzer for operations.
 * AnalyzeBeamComponentsForConnectionMarking is a second pass over finished components that appends
 * marking operations. The instance shares only the document container and the operations analyzer,
 * which must be set through SetOperationsAnalyzer before the marking pass or a PLx build. Most
 * failures are caught and turn into a null result or restored values.
 */
using LanmeNo.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.CncWood.ExporterConfiguration;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.TextFormatting;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Built only through New and configured fluently. Its methods never change the two fields, so
    /// one configured instance can serve any number of beams and sheets.
    /// </summary>
    public class ComponentCreator
    {
        /// <summary>
        /// Supplies Doc and CurrentProjectDocument for sheathing components. Beam components take
        /// their document from the beam's E instead.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Optional for CreateBeamComponent, which calls it through ?. so it may be absent. The
        /// marking pass and the PLx contour build call it with no null check, so they need it set
        /// first.
        /// </summary>
        private ComponentOperationsAnalyzer _operationsAnalyzer;

        /// <summary>
        /// Private so that every instance is made through New.
        /// </summary>
        private ComponentCreator(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns a fresh instance with no operations analyzer. Chain SetOperationsAnalyzer before
        /// any call that builds operations.
        /// </summary>
        public static ComponentCreator New(DocumentContainer docH)
        {
            return new ComponentCreator(docH);
        }


        /// <summary>
        /// Replaces any earlier analyzer and returns the same instance, so it can be chained after
        /// New.
        /// </summary>
        public ComponentCreator SetOperationsAnalyzer(ComponentOperationsAnalyzer analyzer)
        {
            _operationsAnalyzer = analyzer;
            return this;
        }

        /// <summary>
        /// Returns null when any step throws or when the BT outline analysis fails. The type rules
        /// below run in order and each may overwrite the previous result, so moving one changes
        /// which rule has the final say.
        /// </summary>
        internal Component CreateBeamComponent(IParsedHost cncFrame, IParsedFramingLayer layer,
                                               IParsedBeamWithCuts parsedBeam, ComponentType typeOfComponent,
                                               FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                Component component = new Component();
                component.Doc = parsedBeam.ParsedBeam.E.Document;

                // Default name: the part name or id. A non-blank name from the marking rules
                // replaces it just below.
                component.Name = parsedBeam.ParsedBeam.BeamCNCPartNameOrId();

                component.CornerPoints = parsedBeam.ParsedBeam.CornerPoints;


                var newCustomCreatedName = "";
                // Plate rules apply when E is a plate by IsPlateByContains; every other beam uses
                // the stud rules.
                if (parsedBeam.ParsedBeam.E.IsPlateByContains())
                {
                    newCustomCreatedName = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateElementName(parsedBeam.ParsedBeam.E);
                }
                else
                {
                    newCustomCreatedName = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateElementName(parsedBeam.ParsedBeam.E);

                }

                // A null, empty or whitespace-only generated name keeps the default name.
                if (!string.IsNullOrWhiteSpace(newCustomCreatedName))
                {
                    component.Name = newCustomCreatedName;
                }




                // Stays empty when no rule enables MarkMembers. The plate branch needs both a
                // plate and plate marking enabled. A plate whose plate marking is off falls to the
                // else-if and is marked by the stud rule whenever stud marking is on.
                var markName = "";



                if (parsedBeam.ParsedBeam.E.IsPlateByContains() && frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkMembers)
                {
                    markName = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateMarkName(parsedBeam.ParsedBeam.E);
                    // Side codes as mapped here: RightSide gives 2, LeftSide gives 4, Top gives 1,
                    // and any other side gives 3.
                    if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.RightSide ||
                        frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.LeftSide)
                    {
                        component.AnnotationReferenceSide = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.RightSide ? 2 : 4;
                    }
                    else
                    {
                        component.AnnotationReferenceSide =
                            frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Top ? 1 : 3;
                    }
                    // The offset is stored in API units and converted with rounding using the
                    // beam's document.
                    component.MarkingLabelOffset = MyUnit.ConvertToMillimetersFromApiWithRounding(frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.MarkNamingRule.TextPositioningRule.TextPositionOffset, parsedBeam.ParsedBeam.E.Document);

                }
                else if (frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkMembers)
                {

                    markName = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateMarkName(parsedBeam.ParsedBeam.E);

                    if (frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.RightSide ||
                        frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.LeftSide)
                    {
                        component.AnnotationReferenceSide = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.RightSide ? 2 : 4;
                    }
                    else
                    {
                        component.AnnotationReferenceSide =
                            frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkingSide == LayoutMarkingSideEnum.Top ? 1 : 3;
                    }
                    // Same side-code mapping and offset conversion as the plate branch, but read
                    // from the stud rules.
                    component.MarkingLabelOffset = MyUnit.ConvertToMillimetersFromApiWithRounding(frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.MarkNamingRule.TextPositioningRule.TextPositionOffset, parsedBeam.ParsedBeam.E.Document);
                }

                component.MarkingLabel = markName;

                // L_by_Solids is converted from API units to rounded millimetres.
                component.Length = MyUnit.ConvertToMillimetersFromApiWithRounding(parsedBeam.ParsedBeam.L_by_Solids, parsedBeam.ParsedBeam.E.Document);

                component.IsExteriorFromCore = layer.IsExteriorFromCore();

                component.TypeOfComponent = typeOfComponent;


                // Runs before the frame-based type is computed, so secondary-frame nailers and
                // sidings have already become studs when the later rules test the type.
                AdjustComponentTypeIfNeeded(component, layer, frameAnalyzerConfig);


                // Always computed and stored. It replaces TypeOfComponent only when the caller
                // passed Invalid, for example when no type was known in advance.
                component.TypeOfComponentByFrame = HelperUtils.DefineFinalComponentType(
                    parsedBeam.ParsedBeam,
                    layer.GetBeamComponentTypesByFrameConfig(parsedBeam.ParsedBeam.E),
                    layer.GetFramesConfigType(),
                    cncFrame.Frame.GetFrameVectors(),
                    frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise
                );

                if (component.TypeOfComponent == ComponentType.Invalid)
                {
                    component.TypeOfComponent = component.TypeOfComponentByFrame;
                }


                // Pad override: a bottom pad that resolved to BottomPlate becomes HorizontalStud
                // unless BottomPadsAs is BottomPlate, and a top pad that resolved to TopPlate
                // follows the same rule with TopPadsAs. An exception in these checks is ignored
                // and the type stays as it was.
                if (layer.GetLayers().Any(l => l.MemberIsPad(parsedBeam.ParsedBeam.E)))
                {
                    try
                    {
                        if (layer.GetLayers().Any(l => l.MemberIsBottomPad(parsedBeam.ParsedBeam.E)) &&
                            component.TypeOfComponent == ComponentType.BottomPlate &&
                            frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.PadsSettings.BottomPadsAs != BottomPadType.BottomPlate)
                        {
                            component.TypeOfComponent = ComponentType.HorizontalStud;
                        }

                        if (layer.GetLayers().Any(l => l.MemberIsTopPad(parsedBeam.ParsedBeam.E)) &&
                            component.TypeOfComponent == ComponentType.TopPlate &&
                            frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.PadsSettings.TopPadsAs != TopPadType.TopPlate)
                        {
                            component.TypeOfComponent = ComponentType.HorizontalStud;
                        }
                    }
                    catch
                    {
                    }
                }

                // Direction correction: a plate or horizontal stud whose location line runs along
                // the frame's BottomToTop vector is reclassified as VerticalStud. Revit's
                // IsAlmostEqualTo compares components, so a line running the opposite way does not
                // match.
                if (component.TypeOfComponent == ComponentType.BottomPlate ||
                    component.TypeOfComponent == ComponentType.TopPlate ||
                    component.TypeOfComponent == ComponentType.HorizontalStud)
                {

                    if (parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(cncFrame.Frame.GetFrameVectors().BottomToTop))
                    {
                        component.TypeOfComponent = ComponentType.VerticalStud;
                    }
                }

                // Runs after the check above, so a beam just turned into VerticalStud is tested
                // again. A vertical stud lying along LeftToRight becomes HorizontalStud.
                if (component.TypeOfComponent == ComponentType.VerticalStud)
                {
                    if (parsedBeam.ParsedBeam.LoctionLineDirection().IsAlmostEqualTo(cncFrame.Frame.GetFrameVectors().LeftToRight))
                    {
                        component.TypeOfComponent = ComponentType.HorizontalStud;
                    }
                }

                // Configuration may export plates as horizontal studs. These two checks come after
                // the pad and direction rules, so they decide the final type for anything still
                // marked as a plate.
                if (component.TypeOfComponent == ComponentType.BottomPlate)
                {
                    component.TypeOfComponent = frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.PlatesSettings.PlatesTypes.BottomPlateAs == BottomPlateType.HorizontalStud ? ComponentType.HorizontalStud : ComponentType.BottomPlate;
                }
                if (component.TypeOfComponent == ComponentType.TopPlate)
                {
                    component.TypeOfComponent = frameAnalyzerConfig.AdvancedConfig.MainFrameConfig.PlatesSettings.PlatesTypes.TopPlateAs == TopPlateType.HorizontalStud ? ComponentType.HorizontalStud : ComponentType.TopPlate;
                }

                // A horizontal siding whose Back normal is parallel to the frame normal, in either
                // sense, takes H as Width and W as Height. Every other beam takes W as Width and H
                // as Height.
                if (component.TypeOfComponent == ComponentType.HorizontalSiding &&
                    VectorUtils.IsVectorsEqualAnySide(parsedBeam.ParsedBeam.BP.Back.Normal, cncFrame.Frame.GetFrameVectors().Normal))
                {
                    component.Width = MyUnit.ConvertToMillimetersFromApiWithRounding(parsedBeam.ParsedBeam.H_by_Solids,parsedBeam.ParsedBeam.E.Document);
                    component.Height = MyUnit.ConvertToMillimetersFromApiWithRounding(parsedBeam.ParsedBeam.W_by_Solids, parsedBeam.ParsedBeam.E.Document);
                }
                else
                {
                    component.Width = MyUnit.ConvertToMillimetersFromApiWithRounding(parsedBeam.ParsedBeam.W_by_Solids, parsedBeam.ParsedBeam.E.Document);
                    component.Height = MyUnit.ConvertToMillimetersFromApiWithRounding(parsedBeam.ParsedBeam.H_by_Solids, parsedBeam.ParsedBeam.E.Document);
                }

                // Hosts that are Views or FamilyInstances skip both the BT analysis and the
                // dimension swap, so the width and height set above are kept.
                bool isComponentRotatedEdgeToFace = false;
                if (!(cncFrame.Frame.GetHostElement() is View) && !(cncFrame.Frame.GetHostElement() is FamilyInstance))
                {
                    // A beam that fails the BT analysis rejects the whole component, and the
                    // caller receives null rather than a partial component.
                    if (CheckForBTComponent(parsedBeam, cncFrame.Frame.GetFrameVectors()))
                    {
                        if (!AnalyzeBTComponent(component, parsedBeam, cncFrame.BP,
                            cncFrame.Frame.GetFrameVectors()))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // The result says whether width and height were swapped. It is passed on
                        // to the operations analyzer below.
                        isComponentRotatedEdgeToFace = component.SwapDimmensionsIfNeeded(cncFrame.BP, parsedBeam.ParsedBeam);
                    }

                }
                // Must be set before the PLx step, which reads the beam back through
                // co.ParsedBeamI.
                component.ParsedBeamI = parsedBeam;
                // Only nailers and sidings are rebuilt as PLx contours, and only when additional
                // layers are exported as PLx.
                if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportAdditionalLayersAs == AdditionalLayersType.PLx)
                {
                    if (component.TypeOfComponent == ComponentType.HorizontalNailer ||
                        component.TypeOfComponent == ComponentType.VerticalNailer ||
                        component.TypeOfComponent == ComponentType.HorizontalSiding ||
                        component.TypeOfComponent == ComponentType.VerticalSiding)
                    {
                        ConstructBeamAsPLxWithContourPoints(frameAnalyzerConfig, component, layer, cncFrame.BP, cncFrame.Frame.GetFrameVectors());
                    }
                }

                if (!parsedBeam.Cuts.IsNullOrEmptyIList())
                {
                    // Cuts are ordered by DistanceFromStart1, ascending, and written back to the
                    // caller's parsedBeam. Later users of that object see the sorted list.
                    parsedBeam.Cuts = parsedBeam.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();

                    // With no analyzer set, the ?. yields null and Operations is not touched. A
                    // non-empty result is assigned, which replaces any list the PLx step built
                    // above rather than extending it.
                    var operations = _operationsAnalyzer?.Analyze(component, parsedBeam.ParsedBeam, parsedBeam.Cuts, cncFrame, layer, isComponentRotatedEdgeToFace,
                        frameAnalyzerConfig);
                    if (!operations.IsNullOrEmptyIList())
                    {
                        component.Operations = operations;
                    }
                }

                return component;
            }
            catch (Exception e)
            {

            }

            // Reached only after an exception inside the try. The exception is discarded and the
            // caller receives null.
            return null;
        }

        /// <summary>
        /// Applies only to layers whose frame configuration is SecondaryFrame, and changes the type
        /// only when the matching secondary configuration says AsStud. Any exception leaves the
        /// type unchanged.
        /// </summary>
        private void AdjustComponentTypeIfNeeded(Component c, IParsedFramingLayer layer, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                if (layer.GetFramesConfigType() == ConfigurationType.SecondaryFrame)
                {
                    var seconaryConfigList = frameAnalyzerConfig.AdvancedConfig?.SecondaryFramingConfig?.Configurations;
                    if (seconaryConfigList.IsNotEmpty())
                    {
                        // The layer index is capped at the last configuration. For example, three
                        // configurations and a layer index of 5 use index 2.
                        var seconaryConfigListIndex = layer.GetLayerIndexByTypeFromCore();
                        if (seconaryConfigListIndex > seconaryConfigList.Count - 1)
                        {
                            seconaryConfigListIndex = seconaryConfigList.Count - 1;
                        }
                        if (seconaryConfigList[seconaryConfigListIndex].SecondaryFrameElementsAs == SecondaryFramingElementsType.AsStud)
                        {
                            // Horizontal nailers and sidings become HorizontalStud, vertical ones
                            // become VerticalStud, and every other type is left as it is.
                            switch (c.TypeOfComponent)
                            {
                                case ComponentType.HorizontalNailer:
                                case ComponentType.HorizontalSiding:
                                    c.TypeOfComponent = ComponentType.HorizontalStud;
                                    break;
                                case ComponentType.VerticalNailer:
                                case ComponentType.VerticalSiding:
                                    c.TypeOfComponent = ComponentType.VerticalStud;
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when the beam's Left normal is parallel, in either sense and within 0.0001,
        /// to neither LeftToRight nor BottomToTop. For example, a Left normal lying along the frame
        /// normal returns true, and one along LeftToRight returns false.
        /// </summary>
        private bool CheckForBTComponent(IParsedBeamWithCuts parsedBeam, FrameVectors frameVectors)
        {
            var isLeftNormalEqualToFrameLeftDirection = VectorUtils.IsVectorsEqualAnySideByPointCompare(parsedBeam.ParsedBeam.BP.Left.Normal, frameVectors.LeftToRight, 0.0001);
            var isLeftNormalEqualToFrameBottomDirection = VectorUtils.IsVectorsEqualAnySideByPointCompare(parsedBeam.ParsedBeam.BP.Left.Normal, frameVectors.BottomToTop, 0.0001);

            if (!isLeftNormalEqualToFrameLeftDirection && !isLeftNormalEqualToFrameBottomDirection)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Overwrites the component's Width, Height, corner points and both polygon lists, and may
        /// change its type. Returns false on any exception, and also when either end has three or
        /// more cut groups.
        /// </summary>
        private bool AnalyzeBTComponent(Component co,
            IParsedBeamWithCuts parsedBeam,
            BoundingPlanes bp,
            FrameVectors frameVectors)
        {
            try
            {
                var endCutsAngled = new List<MachineOperation>();
                var endCutsBeveled = new List<MachineOperation>();
                // Start-position Cut operations go into endCutsAngled and End-position ones into
                // endCutsBeveled. The grouping below crosses these names again, so trace by
                // position rather than by name.
                var endCutsStart = parsedBeam.Cuts.FindAll(x => x.Type == CutType.Cut && (x as MachineOperation).Position == CutPosition.Start);
                if (!endCutsStart.IsNullOrEmptyIList())
                {
                    endCutsAngled = endCutsStart.Cast<MachineOperation>().ToList();
                }
                var endCutsEnd = parsedBeam.Cuts.FindAll(x => x.Type == CutType.Cut && (x as MachineOperation).Position == CutPosition.End);
                if (!endCutsEnd.IsNullOrEmptyIList())
                {
                    endCutsBeveled = endCutsEnd.Cast<MachineOperation>().ToList();
                }


                // fp is sought in three steps. First, a BP plane whose normal matches the frame
                // normal. Next, the BF face with that normal, mapped back to the BP plane at the
                // same position. Last, the BP plane at the smallest angle to the normal, looked up
                // again so that alignedPosition is filled in.
                XYZ planesNormal = frameVectors.Normal;
                CutPosition alignedPosition = CutPosition.Left;
                var fp = parsedBeam.ParsedBeam.BP.FindPlaneByNormal(planesNormal, ref alignedPosition);
                if (fp == null)
                {
                    fp = parsedBeam.ParsedBeam.BF.FindPlaneByNormal(planesNormal, ref alignedPosition);
                    if (fp != null)
                    {
                        fp = parsedBeam.ParsedBeam.BP.GetBoundingPlaneByPosition(alignedPosition);
                    }

                    if (fp == null)
                    {
                        fp = parsedBeam.ParsedBeam.BP.FindPlaneBySmallestAngleToDir(planesNormal);
                        fp = parsedBeam.ParsedBeam.BP.FindPlaneByNormal(fp.Normal, ref alignedPosition);
                    }
                }
                CutPosition alignedPositionPPlanarEnd = CutPosition.Left;
                // fpMP is the plane opposite fp, found by the negated normal. The fallback
                // searches BF with the negated frame normal and maps the result back to a BP plane
                // by position.
                var fpMP = parsedBeam.ParsedBeam.BP.FindPlaneByNormal(fp.Normal.Negate(), ref alignedPositionPPlanarEnd);
                if (fpMP == null && fp != null)
                {
                    fpMP = parsedBeam.ParsedBeam.BF.FindPlaneByNormal(planesNormal.Negate(), ref alignedPositionPPlanarEnd);
                    if (fpMP != null)
                    {
                        fpMP = parsedBeam.ParsedBeam.BP.GetBoundingPlaneByPosition(alignedPositionPPlanarEnd);

                    }
                }

                Plane p1 = null;
                Plane p2 = null;
                // p1 and p2 are the cross planes for the aligned side. The width below is the
                // distance between the solid start point projected onto each of them. The height
                // is the same kind of distance between fp and fpMP.
                parsedBeam.ParsedBeam.BP.GetCrossMessPlanes(alignedPosition, ref p1, ref p2);

                if (fp != null && p1 != null && p2 != null)
                {
                    co.Width = p1.PointProjectionOnPlane(parsedBeam.ParsedBeam.Start_P_by_Solids()).DistanceTo(p2.PointProjectionOnPlane(parsedBeam.ParsedBeam.Start_P_by_Solids()));
                    co.Width = MyUnit.ConvertToMillimetersFromApiWithRounding(co.Width, parsedBeam.ParsedBeam.E.Document);
                    co.Height = fp.PointProjectionOnPlane(parsedBeam.ParsedBeam.Start_P_by_Solids()).DistanceTo(fpMP.PointProjectionOnPlane(parsedBeam.ParsedBeam.Start_P_by_Solids()));
                    co.Height = MyUnit.ConvertToMillimetersFromApiWithRounding(co.Height, parsedBeam.ParsedBeam.E.Document);
                    Dictionary<double, List<MachineOperation>> groupedCutsBeveled;
                    // When the aligned side is Top or Bottom, cuts are grouped by angle; otherwise
                    // they are grouped by bevel. The same choice is made for both ends.
                    if (alignedPosition != CutPosition.Top && alignedPosition != CutPosition.Bottom)
                    {
                        groupedCutsBeveled = MachineOperation.GroupEndCutsByBevel(endCutsAngled);
                    }
                    else
                    {
                        groupedCutsBeveled = MachineOperation.GroupEndCutsByAngle(endCutsAngled);
                    }

                    Dictionary<double, List<MachineOperation>> groupedCutsAngled;

                    if (alignedPosition != CutPosition.Top && alignedPosition != CutPosition.Bottom)
                    {
                        groupedCutsAngled = MachineOperation.GroupEndCutsByBevel(endCutsBeveled);
                    }
                    else
                    {
                        groupedCutsAngled = MachineOperation.GroupEndCutsByAngle(endCutsBeveled);
                    }

                    // With three or more groups at either end, nothing below runs and false is
                    // returned. A side with no groups makes GetEndCutPointsForBT throw on
                    // ElementAt(0), which is caught and also returns false.
                    if (groupedCutsAngled.Count() < 3 && groupedCutsBeveled.Count() < 3)
                    {
                        // Nailers and sidings keep their type. Anything else becomes
                        // HorizontalStud when either end has exactly two groups, and Block
                        // otherwise. For example, 1 and 1 groups give Block, and 2 and 1 give
                        // HorizontalStud.
                        if (!HelperUtils.IsNailer(co.TypeOfComponent) && !HelperUtils.IsSiding(co.TypeOfComponent))
                        {
                            co.TypeOfComponent =
                                groupedCutsAngled.Count() == 2 || groupedCutsBeveled.Count() == 2 ? ComponentType.HorizontalStud : ComponentType.Block;
                        }

                        XYZ p1PS, p2PS, centerS;
                        // The ...PS points come from the groups of End-position cuts, walking
                        // along the location line direction.
                        GetEndCutPointsForBT(
                            parsedBeam.ParsedBeam.E.Document,
                            parsedBeam.ParsedBeam.LoctionLineDirection(),
                            fp, p1, p2, groupedCutsAngled,
                            out p1PS,
                            out p2PS,
                            out centerS);

                        // The two points are reordered with OrderPointsByCentroid, using fp's
                        // normal and the location direction. The first becomes the left point and
                        // the last the right point, so both ends share one orientation.
                        var orderedStartPoints = new List<XYZ>() { p1PS, p2PS }.OrderPointsByCentroid(fp.Normal, parsedBeam.ParsedBeam.LoctionLineDirection());
                        p1PS = orderedStartPoints.FirstOrDefault();
                        p2PS = orderedStartPoints.LastOrDefault();



                        XYZ p1PE, p2PE, centerE;
                        // The ...PE points come from the Start-position groups, with the direction
                        // negated so that the sorting inside works from the other end.
                        GetEndCutPointsForBT(
                            parsedBeam.ParsedBeam.E.Document,
                            parsedBeam.ParsedBeam.LoctionLineDirection().Negate(),
                            fp, p1, p2, groupedCutsBeveled,
                            out p1PE,
                            out p2PE,
                            out centerE);

                        var orderedEndPoints = new List<XYZ>() { p1PE, p2PE }.OrderPointsByCentroid(fp.Normal, parsedBeam.ParsedBeam.LoctionLineDirection());
                        p1PE = orderedEndPoints.FirstOrDefault();
                        p2PE = orderedEndPoints.LastOrDefault();

                        // All four corner points are projected onto fpMP so that the outline lies
                        // in one plane. The two centre points are not projected.
                        p1PE = fpMP.PointProjectionOnPlane(p1PE);
                        p2PE = fpMP.PointProjectionOnPlane(p2PE);
                        p1PS = fpMP.PointProjectionOnPlane(p1PS);
                        p2PS = fpMP.PointProjectionOnPlane(p2PS);





                        // The bottom edge is filled from the ...PE points and the top edge from
                        // the ...PS points.
                        co.CornerPoints.BLP = p1PE;
                        co.CornerPoints.BRP = p2PE;
                        co.CornerPoints.BCP = centerE;
                        co.CornerPoints.TLP = p1PS;
                        co.CornerPoints.TRP = p2PS;
                        co.CornerPoints.TCP = centerS;

                        // Each point is recalculated against the frame's Left, Bottom and Back
                        // planes, which gives its frame-relative counterpart.
                        co.CornerPoints.BottomLeft = ModelParsingUtils.RecalculatePointByPlanes(co.CornerPoints.BLP, bp.Left, bp.Bottom, bp.Back, false);
                        co.CornerPoints.BottomCenter = ModelParsingUtils.RecalculatePointByPlanes(co.CornerPoints.BCP, bp.Left, bp.Bottom, bp.Back, false);
                        co.CornerPoints.BottomRight = ModelParsingUtils.RecalculatePointByPlanes(co.CornerPoints.BRP, bp.Left, bp.Bottom, bp.Back, false);
                        co.CornerPoints.TopLeft = ModelParsingUtils.RecalculatePointByPlanes(co.CornerPoints.TLP, bp.Left, bp.Bottom, bp.Back, false);
                        co.CornerPoints.TopCenter = ModelParsingUtils.RecalculatePointByPlanes(co.CornerPoints.TCP, bp.Left, bp.Bottom, bp.Back, false);
                        co.CornerPoints.TopRight = ModelParsingUtils.RecalculatePointByPlanes(co.CornerPoints.TRP, bp.Left, bp.Bottom, bp.Back, false);



                        // Six points in loop order: bottom left, bottom centre, bottom right, top
                        // right, top centre, top left. The calculated list below keeps the same
                        // order using the frame-relative points.
                        co.PolygonPoints = new List<XYZ>() {
                            co.CornerPoints.BLP,
                            co.CornerPoints.BCP,
                            co.CornerPoints.BRP,
                            co.CornerPoints.TRP,
                            co.CornerPoints.TCP,
                            co.CornerPoints.TLP
                        };

                        co.PolygonPointsCalulated = new List<XYZ>() {
                            co.CornerPoints.BottomLeft,
                            co.CornerPoints.BottomCenter,
                            co.CornerPoints.BottomRight,
                            co.CornerPoints.TopRight,
                            co.CornerPoints.TopCenter,
                            co.CornerPoints.TopLeft
                        };

                        return true;
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Second pass over finished components. For each beam marking whose rule enables
        /// PrintMembersPositions, it builds marking operations and appends them to that component's
        /// operations, sorted by lx. A null or empty list returns at once.
        /// </summary>
        internal void AnalyzeBeamComponentsForConnectionMarking(
            BoundingPlanes frameBP,
            FrameVectors frameVectors,
            List<Component> components,
            MarkingConfigVM markingConfig,
            int markingControlCode)
        {
            if (components.IsNullOrEmptyIList())
            {
                return;
            }
            for (int i = 0; i < components.Count; i++)
            {
                Component component = components[i];
                List<ComponentOperation> pmfCutsTypeListData = new();
                // Components without ParsedBeamI or without beam markings add nothing.
                if (component.ParsedBeamI != null && !component.ParsedBeamI.ParsedBeam.BeamMarkings().IsNullOrEmptyIList())
                {
                    var parsedBeamBP = component.ParsedBeamI.ParsedBeam.BP;
                    BoundingFaces parsedBeamBF = component.ParsedBeamI.ParsedBeam.BF;
                    foreach (var mi in component.ParsedBeamI.ParsedBeam.BeamMarkings())
                    {
                        // The stud rule applies when the marking's beam is a stud, or has empty
                        // usage, or when the marking type is PrintMemberPositions. Every other
                        // marking uses the plate rule.
                        bool isStud = (mi.Beam?.E).IsStudByContainsOrEmptyUsage() ||
                            mi.MarkType == MarkingInfoType.PrintMemberPositions;
                        var rule = isStud
                            ? markingConfig.StudsMarkingRules.CommonNamingRule
                            : markingConfig.PlatesMarkingRules.CommonNamingRule;
                        if (rule.PrintMembersPositions)
                        {
                            var fa = parsedBeamBF.GetFacesByPosition(mi.Position);
                            // Passes when no faces exist at the marking position, when either
                            // centre curve is null, or when either curve lies on one of those
                            // faces within 0.0001. It skips only markings whose two curves both
                            // exist and lie off every face found.
                            if (fa.IsNullOrEmptyIList() || mi.CenterCurvePerpedicularToLc == null || mi.CenterParallelCurve == null ||
                                fa.Any(f => f.F.IsOnFace(mi.CenterCurvePerpedicularToLc, 0.0001)) ||
                                fa.Any(f => f.F.IsOnFace(mi.CenterParallelCurve, 0.0001)))
                            {
                                // A result of -1, or a missing aligned plane or begin plane, means
                                // no reference side was found, and the marking is skipped.
                                var referenceSide = Wup.DefineReferenceSide(
                                                        frameBP,
                                                        frameVectors,
                                                        mi.Position,
                                                        parsedBeamBP,
                                                        out var fpAligned,
                                                        out var fpPPlanarBegin);
                                if (referenceSide != -1 &&
                                    fpAligned != null &&
                                    fpPPlanarBegin != null &&
                                    !mi.PerpedicularCurvesToLc.IsNullOrEmptyIList())
                                {
                                    // This is the beam plane opposite the aligned plane, found by
                                    // its negated normal.
                                    var fpPPlanarBegin_ByCurveAligned = parsedBeamBP.FindPlaneByNormal(fpAligned.Normal.Negate(), false);
                                    if (fpPPlanarBegin_ByCurveAligned != null)
                                    {
                                        // The full-width curves are used only when there are
                                        // exactly two of them. Otherwise the plain perpendicular
                                        // curves are used.
                                        var markingOperations = _operationsAnalyzer.CreateMPL(
                                            component.ParsedBeamI.ParsedBeam.E.Document,
                                            fpAligned,
                                            fpPPlanarBegin_ByCurveAligned,
                                            fpPPlanarBegin,
                                            referenceSide,
                                            mi.PerpedicularCurvesToLcFullWidth?.Count == 2 ? mi.PerpedicularCurvesToLcFullWidth : mi.PerpedicularCurvesToLc,
                                            markingControlCode);
                                        if (!markingOperations.IsNullOrEmptyIList())
                                        {
                                            pmfCutsTypeListData.AddRange(markingOperations);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (!pmfCutsTypeListData.IsNullOrEmptyIList())
                {
                    // Sorting by lx applies to each component's new marking operations only. They
                    // are appended after the operations the component already has.
                    pmfCutsTypeListData = pmfCutsTypeListData.OrderBy(x => x.lx).ToList();
                    component.Operations.AddRange(pmfCutsTypeListData);
                }
            }
        }

        /// <summary>
        /// Finds the two corner points and the centre point of one beam end. The first operation of
        /// the first group supplies a main face plane. That plane is cut by p1 and p2 to give two
        /// lines, and each line is cut by planeForPoints to give one corner. The centre is their
        /// midpoint. Only the first operation of each group is read.
        /// </summary>
        private void GetEndCutPointsForBT(Document doc, XYZ locDir, Plane  planeForPoints, Plane  p1, Plane  p2, Dictionary<double, List<MachineOperation>> groupedCutsByAngle,
            out XYZ p1PS,out XYZ p2PS, out XYZ centerS)
        {
            var l1 = groupedCutsByAngle.ElementAt(0).Value[0].MainFacePlane.PlanePlaneIntersection(p1);
            var l2 = groupedCutsByAngle.ElementAt(0).Value[0].MainFacePlane.PlanePlaneIntersection(p2);



            p1PS = l1.CurvePlaneIntersection(planeForPoints, true);
            p2PS = l2.CurvePlaneIntersection(planeForPoints, true);
            centerS = PointUtils.GetMiddlePoint(p1PS, p2PS);
            // With two groups, the centre moves to where the line shared by both main face planes
            // meets planeForPoints. Each corner becomes whichever candidate, from the first or the
            // second plane, SortPointsInDirection places last along locDir.
            if (groupedCutsByAngle.Count == 2)
            {
                var l = groupedCutsByAngle.ElementAt(0).Value[0].MainFacePlane.PlanePlaneIntersection(groupedCutsByAngle.ElementAt(1).Value[0].MainFacePlane);
                centerS = l.CurvePlaneIntersection(planeForPoints, true);

                var lOtherSide1 = groupedCutsByAngle.ElementAt(1).Value[0].MainFacePlane.PlanePlaneIntersection(p1);
                var lOtherSide2 = groupedCutsByAngle.ElementAt(1).Value[0].MainFacePlane.PlanePlaneIntersection(p2);
                var otherSideP1 = lOtherSide1.CurvePlaneIntersection(planeForPoints, true);
                var otherSideP2 = lOtherSide2.CurvePlaneIntersection(planeForPoints, true);

                var point1S = PointUtils.SortPointsInDirection(new List<XYZ> { p1PS, otherSideP1 }, locDir);
                p1PS = point1S.Last();


                var point2S = PointUtils.SortPointsInDirection(new List<XYZ> { p2PS, otherSideP2 }, locDir);
                p2PS = point2S.Last();
            }
        }

        /// <summary>
        /// Rebuilds a nailer or siding as a contour in its layer plane. It replaces the corner
        /// points, length and width, and adds point and arc operations along the profile. If
        /// anything throws, the values captured first are put back; Operations is restored from the
        /// copy made before any additions.
        /// </summary>
        private void ConstructBeamAsPLxWithContourPoints(FrameAnalyzerConfiguration frameAnalyzerConfig, Component co, IParsedFramingLayer layer, BoundingPlanes bp, FrameVectors frameVectors)
        {
            var originalCornerPoints = co.CornerPoints;
            var originalLength = co.Length;
            var originalWidth = co.Width;
            var originalOperations = co.Operations?.ToList();
            try
            {
                var parsedBeam = co.ParsedBeamI;
                Document doc = parsedBeam.ParsedBeam.Doc;
                // The bounding planes are rebuilt from the beam's corner points along the frame
                // vectors. pFaces are the beam faces at the position whose normal matches the
                // layer plane's normal.
                BoundingPlanes newBP = BoundingPlanesUtils.CreateBoundingPlanes(parsedBeam.ParsedBeam.CornerPoints.AllPoints, frameVectors);
                Plane layerPlane = layer.PI;
                var pFaces = parsedBeam.ParsedBeam.BF.GetFacesByPosition(parsedBeam.ParsedBeam.BP.FindPositionByNormal(layerPlane.Normal));
                if (pFaces != null)
                {
                    // The four points are assigned to BLP, TLP, TRP and BRP in the order
                    // GetCornerPointsOfPlanesIntersectingPlane returns them.
                    var plSidePoints = newBP.GetCornerPointsOfPlanesIntersectingPlane(layerPlane);

                    newBP.BLP = plSidePoints[0];
                    newBP.TLP = plSidePoints[1];
                    newBP.TRP = plSidePoints[2];
                    newBP.BRP = plSidePoints[3];

                    var newContourPointsBoundaryInfo = new BoundaryPointsByFrame();

                    newContourPointsBoundaryInfo.BLP = newBP.BLP;
                    newContourPointsBoundaryInfo.TLP = newBP.TLP;
                    newContourPointsBoundaryInfo.TRP = newBP.TRP;
                    newContourPointsBoundaryInfo.BRP = newBP.BRP;
                    // Each centre point is the midpoint of its bottom or top edge.
                    newContourPointsBoundaryInfo.BCP = newBP.BLP.GetMiddlePoint(newBP.BRP);
                    newContourPointsBoundaryInfo.TCP = newBP.TLP.GetMiddlePoint(newBP.TRP);

                    // Frame-relative points are computed from the layer-plane points before their
                    // Z values are replaced below.
                    newContourPointsBoundaryInfo.BLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(newContourPointsBoundaryInfo.BLP, bp.Left, bp.Bottom, bp.Back, false);
                    newContourPointsBoundaryInfo.BRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(newContourPointsBoundaryInfo.BRP, bp.Left, bp.Bottom, bp.Back, false);
                    newContourPointsBoundaryInfo.BCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(newContourPointsBoundaryInfo.BCP, bp.Left, bp.Bottom, bp.Back, false);
                    newContourPointsBoundaryInfo.TLPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(newContourPointsBoundaryInfo.TLP, bp.Left, bp.Bottom, bp.Back, false);
                    newContourPointsBoundaryInfo.TRPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(newContourPointsBoundaryInfo.TRP, bp.Left, bp.Bottom, bp.Back, false);
                    newContourPointsBoundaryInfo.TCPbyFrameBP = ModelParsingUtils.RecalculatePointByPlanes(newContourPointsBoundaryInfo.TCP, bp.Left, bp.Bottom, bp.Back, false);

                    // Each point keeps its layer-plane X and Y but takes its Z from the
                    // component's original corner points. BCP takes BRP's Z and TCP takes TRP's Z.
                    newContourPointsBoundaryInfo.BLP = new XYZ(newContourPointsBoundaryInfo.BLP.X, newContourPointsBoundaryInfo.BLP.Y, co.CornerPoints.BLP.Z);
                    newContourPointsBoundaryInfo.TLP = new XYZ(newContourPointsBoundaryInfo.TLP.X, newContourPointsBoundaryInfo.TLP.Y, co.CornerPoints.TLP.Z);
                    newContourPointsBoundaryInfo.TRP = new XYZ(newContourPointsBoundaryInfo.TRP.X, newContourPointsBoundaryInfo.TRP.Y, co.CornerPoints.TRP.Z);
                    newContourPointsBoundaryInfo.BRP = new XYZ(newContourPointsBoundaryInfo.BRP.X, newContourPointsBoundaryInfo.BRP.Y, co.CornerPoints.BRP.Z);
                    newContourPointsBoundaryInfo.BCP = new XYZ(newContourPointsBoundaryInfo.BCP.X, newContourPointsBoundaryInfo.BCP.Y, co.CornerPoints.BRP.Z);
                    newContourPointsBoundaryInfo.TCP = new XYZ(newContourPointsBoundaryInfo.TCP.X, newContourPointsBoundaryInfo.TCP.Y, co.CornerPoints.TRP.Z);

                    newContourPointsBoundaryInfo.BLPbyFrameBP = new XYZ(newContourPointsBoundaryInfo.BLPbyFrameBP.X, newContourPointsBoundaryInfo.BLPbyFrameBP.Y, co.CornerPoints.BLPbyFrameBP.Z);
                    newContourPointsBoundaryInfo.BRPbyFrameBP = new XYZ(newContourPointsBoundaryInfo.BRPbyFrameBP.X, newContourPointsBoundaryInfo.BRPbyFrameBP.Y, co.CornerPoints.BRPbyFrameBP.Z);
                    newContourPointsBoundaryInfo.BCPbyFrameBP = new XYZ(newContourPointsBoundaryInfo.BCPbyFrameBP.X, newContourPointsBoundaryInfo.BCPbyFrameBP.Y, co.CornerPoints.BCPbyFrameBP.Z);
                    newContourPointsBoundaryInfo.TLPbyFrameBP = new XYZ(newContourPointsBoundaryInfo.TLPbyFrameBP.X, newContourPointsBoundaryInfo.TLPbyFrameBP.Y, co.CornerPoints.TLPbyFrameBP.Z);
                    newContourPointsBoundaryInfo.TRPbyFrameBP = new XYZ(newContourPointsBoundaryInfo.TRPbyFrameBP.X, newContourPointsBoundaryInfo.TRPbyFrameBP.Y, co.CornerPoints.TRPbyFrameBP.Z);
                    newContourPointsBoundaryInfo.TCPbyFrameBP = new XYZ(newContourPointsBoundaryInfo.TCPbyFrameBP.X, newContourPointsBoundaryInfo.TCPbyFrameBP.Y, co.CornerPoints.TCPbyFrameBP.Z);




                    co.CornerPoints = newContourPointsBoundaryInfo;

                    // Length runs from BLP to BRP and Width from BLP to TLP, both measured after
                    // the Z replacement. Height is left unchanged.
                    co.Length = MyUnit.ConvertToMillimetersFromApiWithRounding(newContourPointsBoundaryInfo.BLP.DistanceTo(newContourPointsBoundaryInfo.BRP), doc, true, true);
                    co.Width = MyUnit.ConvertToMillimetersFromApiWithRounding(newContourPointsBoundaryInfo.BLP.DistanceTo(newContourPointsBoundaryInfo.TLP), doc, true, true);

                    List<Curve> curves = new List<Curve>();
                    // Edges from every matching face are pooled, and the profile is built from
                    // them in the layer plane.
                    pFaces.ForEach(fi => curves.AddRange(fi.EdgesAllAsCurves.ToList()));

                    var pbv = ProfileByVectorsAnalyzer.GetProfileByVectors(curves, layerPlane, frameVectors.GetPV(layerPlane.Normal), true);
                    if (pbv != null)
                    {
                        ProfileByVectorsAnalyzer.MakeCurvesContiguous(pbv);



                        // Since && binds tighter than ||, this reads (Right normal parallel to
                        // neither frame axis) || (contour not rectangular). A rectangular contour
                        // aligned with the frame gets no contour operations.
                        if (!parsedBeam.ParsedBeam.BP.Right.Normal.AreEqualInAnyDirection(frameVectors.LeftToRight) &&
                            !parsedBeam.ParsedBeam.BP.Right.Normal.AreEqualInAnyDirection(frameVectors.BottomToTop) ||
                            !pbv.ContourLoopStartingFromLeftSide.IsRectangular())
                        {
                            // The depth is the layer thickness in API units. The signs work out as
                            // follows: exterior and not flipped gives zDown -1, zUp -1; interior
                            // and not flipped gives -1, +1; exterior and flipped gives -1, +1;
                            // interior and flipped gives +1, -1.
                            double height = layer.GetThickness();
                            int thName = 30;
                            var zDown = layer.ExportFlipped && !co.IsExteriorFromCore ? +1 : -1;
                            var zUp = co.IsExteriorFromCore ? -1 : 1;

                            if (layer.ExportFlipped)
                            {
                                zUp = zUp * -1;
                            }

                            bool isClosed = pbv.ContourLoopStartingFromLeftSide.CheckIfLoopIsClosed();
                            List<XYZ> insertedPoints = new List<XYZ>();

                            // Revit's internal angle unit is radians, so π here converts to 180
                            // degrees.
                            var startPointAngle = MyUnit.ConvertToDecimalDegreesFromApiWithRounding(Math.PI, doc);




                            // Created here so that the Add calls below work on a component that
                            // had no operations.
                            if (co.Operations == null)
                            {
                                co.Operations = new List<ComponentOperation>();
                            }

                            pbv.ContourLoopStartingFromLeftSide.IsRoundHole();

                            // Each curve adds its start point unless a point within 0.0001 is
                            // already inserted. An arc adds an arc operation, using the first of
                            // its curve points that differs from the last inserted point. A line
                            // adds its end point if that point is new. For a closed four-line
                            // rectangle A-B-C-D, this gives point operations A, B, C, D, and the
                            // closing step below adds A again, five in all.
                            foreach (var curve in pbv.ContourLoopStartingFromLeftSide)
                            {
                                if (!insertedPoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, curve.GetEndPoint(0), 0.0001)))
                                {
                                    co.Operations.Add(_operationsAnalyzer.CalculatePPOperationForPoint(doc, bp, curve.GetEndPoint(0), layerPlane, zDown * height, zUp * height, thName, startPointAngle));
                                    insertedPoints.Add(curve.GetEndPoint(0));
                                }

                                if (curve is Arc)
                                {
                                    var arcCenter = curve.GetCurvePoints().Find(x => !PointUtils.IsTwoPointsEqualByDoubleComparison(x, insertedPoints.Last(), 0.0001));

                                    co.Operations.Add(_operationsAnalyzer.CreateArcOperation(doc, bp, curve, arcCenter, zDown * height, zUp * height, thName, startPointAngle));
                                    insertedPoints.Add(arcCenter);
                                }
                                else
                                {
                                    if (!insertedPoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, curve.GetEndPoint(1), 0.0001)))
                                    {
                                        co.Operations.Add(_operationsAnalyzer.CalculatePPOperationForPoint(doc, bp, curve.GetEndPoint(1), layerPlane, zDown * height, zUp * height, thName, startPointAngle));
                                        insertedPoints.Add(curve.GetEndPoint(1));
                                    }
                                }
                            }




                            // For a closed loop, the first inserted point is repeated so that the
                            // path returns to its start.
                            if (isClosed)
                            {
                                co.Operations.Add(_operationsAnalyzer.CalculatePPOperationForPoint(doc, bp, insertedPoints[0], layerPlane, zDown * height, zUp * height, thName, startPointAngle));
                            }
                        }
                    }
                }
            }
            catch
            {
                co.CornerPoints = originalCornerPoints;
                co.Length = originalLength;
                co.Width = originalWidth;
                co.Operations = originalOperations;
            }
        }



        /// <summary>
        /// Builds a Panel component from one sheet. Length runs from BLP to BRP and Width from BLP
        /// to TLP, Height is the layer thickness, and all three are in rounded millimetres. Any
        /// exception returns null.
        /// </summary>
        public Component CreateSheathing(IParsedLayer layer, IParsedSheat ps)
        {
            try
            {
                Component component = new Component();
                component.Doc = _docH.Doc;
                component.ParsedSheetingLayer = layer;
                component.ParsedSheat = ps;
                component.TypeOfComponent = ComponentType.Panel;
                component.Part = ps.E;

                component.Length = MyUnit.ConvertToMillimetersFromApiWithRounding(ps.CornerPoints.BLP.DistanceTo(ps.CornerPoints.BRP), _docH.CurrentProjectDocument, true, true);
                component.Width = MyUnit.ConvertToMillimetersFromApiWithRounding(ps.CornerPoints.BLP.DistanceTo(ps.CornerPoints.TLP), _docH.CurrentProjectDocument, true, true);
                // The material index starts at 0. It is then read from the partition type's
                // "Material Index" parameter; a failure there is ignored and leaves 0.
                component.MaterialIndex = 0;

                if (ps.E != null)
                {
                    try
                    {
                        Element csParitionType = CollectorUtils.GetElement(_docH.Doc, ps.E.GetParameterValueAsElementId(BuiltInParameter.DIVIDE_PARTS_PARTITION_TYPE));
                        component.MaterialIndex = csParitionType.GetParameterValueAsInteger("Material Index");
                    }
                    catch
                    {
                    }
                }


                var ld = layer.GetLayerMaterial();
                // A result of 0, whether it is the default or a value actually read, falls back to
                // the layer material's "Material Index" parameter when one exists.
                if (component.MaterialIndex == 0)
                {
                    var pr = ld?.GetParameter("Material Index");
                    if (pr != null)
                    {
                        component.MaterialIndex = pr.AsInteger();
                    }
                }

                // An empty or whitespace sort mark falls back to the layer material's name, or to
                // the layer function when there is no material.
                string name = CNCElementCollection.GetFM_SortMark(ps.E);
                if (string.IsNullOrWhiteSpace(name))
                {
                    name = ld != null ? ld.Name : layer.GetLayerFunction().ToString();
                }
                component.Name = name;
                component.Height = MyUnit.ConvertToMillimetersFromApiWithRounding(layer.GetThickness(), _docH.CurrentProjectDocument, true, true);
                component.CornerPoints = ps.CornerPoints;
                component.IsExteriorFromCore = layer.IsExteriorFromCore();
                return component;
            }
            catch
            {
            }

            return null;
        }
    }
}
