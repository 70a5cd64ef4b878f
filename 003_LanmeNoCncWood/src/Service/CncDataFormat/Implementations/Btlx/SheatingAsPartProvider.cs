/*
 * Turns one parsed sheathing panel into a BTLx PartType, and builds a separate nailing outline
 * part for a paneling layer. CreateSheatingPart accepts only a ParsedSheat with a non-empty
 * profile contour loop and returns null otherwise. The part is placed at the sheath's bottom-left
 * corner relative to the frame base point, with axes taken from the sheath's plane after rotation
 * into host XYZ. Sizes come from the sheath's solids. Processings list the calculated cuts in
 * order of distance from the start, followed by text markings whose rules depend on the element
 * type. CreateSheathingNailingOutlinePart starts from the helper's layer outline part and adds
 * nailing contour lines bounded by the layer's boundary points.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using BTLxXml;
using PartType = BTLxXml.PartType;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    public class SheatingAsPartProvider : ISheatingAsPartProvider
    {
        private DocumentContainer _docH;
        private BtlxCutsManager _btlxCutsManager;
        private readonly PartProviderHelper _partProcessingHelper;

        public SheatingAsPartProvider(DocumentContainer docH, BtlxCutsManager btlxCutsManager, PartProviderHelper partProcessingHelper)
        {
            _docH = docH;
            _btlxCutsManager = btlxCutsManager;
            _partProcessingHelper = partProcessingHelper;
        }

        public PartType Provide(SheatingAsPartProviderArgs item)
        {
            return CreateSheatingPart(item.Frame, item.Layer, item.Sheat);
        }

        private PartType CreateSheatingPart(IParsedHost parsedHost, IParsedLayer layer,
                                            IParsedSheat parsedSheat)
        {
            // When ProfileContour is null, the null-conditional chain yields null. Negating it is
            // still null, and null == true is false. So the part is built only when the contour
            // loop exists and has at least one entry.
            if (parsedSheat is ParsedSheat sheat && !sheat.ProfileContour?.ContourLoop.IsNullOrEmptyIList() == true)
            {

                var part = new PartType();

                part.ParsedSheat = sheat;
                part.ParsedHost = parsedHost;
                part.ParsedLayer = layer;

                part.CornerPoints = sheat.CornerPoints;
                part.ElementNumber = sheat.BeamCNCPartNumberOrId();

                part.Layer = layer.LayerIndex;
                part.LayerSpecified = true;//Required - it is not created deafult val!
                part.AssemblyNumber = "";
                part.Storey = "";
                part.Group = "";
                part.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.GetHostElement());
                part.ModuleNumber = "";
                part.Package = "";

                // Material is left empty here. SheathingRawpartProvider later overwrites Material,
                // MaterialType and Annotation from the board stock for parts it matches by element
                // number.
                part.Material = "";

                part.TimberGrade = "";
                part.QualityGrade = "";
                part.SingleMemberNumber = (uint)sheat.BeamCNCPartNumberOrIdInteger();
                part.Designation = sheat.BeamCNCPartNameOrId();
                part.Transformations = new ComponentTypeTransformations();
                part.Transformations.Transformation = new List<ReferenceType>();
                part.Transformations.Transformation.Add(new ReferenceType());

                part.Transformations.Transformation[0].GUID = "{" + Guid.NewGuid().ToString().ToUpper() + "}"; ;
                part.Transformations.Transformation[0].Position = new CoordinateSystemType();
                part.Transformations.Transformation[0].Position.ReferencePoint = new CoordinateType();
                // The reference point is the sheath's bottom-left corner measured from the frame
                // base point, converted to millimetres with the host's rounding precision.
                part.Transformations.Transformation[0].Position.ReferencePoint.X = sheat.CornerPoints.BLPbyFrameBP.X.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                part.Transformations.Transformation[0].Position.ReferencePoint.Y = sheat.CornerPoints.BLPbyFrameBP.Y.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                part.Transformations.Transformation[0].Position.ReferencePoint.Z = sheat.CornerPoints.BLPbyFrameBP.Z.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

                // The plane's Right normal becomes the part's X axis and the FenceSide normal its
                // Y axis. Both are rotated by the host transform and normalized.
                var right = parsedHost.RotationToXYZTransform.OfVector(sheat.BP.Right.Normal).Normalize();
                var up = parsedHost.RotationToXYZTransform.OfVector(sheat.BP.FenceSide.Normal).Normalize();

                // When the host element is a View, the placement is reset to the origin with world
                // X and Y axes. This replaces both the corner-based reference point and the
                // rotated vectors set above.
                if (parsedHost.Frame.GetHostElement() is View)
                {
                    part.Transformations.Transformation[0].Position.ReferencePoint.X =
                        0.0.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                    part.Transformations.Transformation[0].Position.ReferencePoint.Y =
                        0.0.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                    part.Transformations.Transformation[0].Position.ReferencePoint.Z =
                        0.0.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

                    right = XYZ.BasisX;
                    up = XYZ.BasisY;
                }

                part.Transformations.Transformation[0].Position.XVector = new CoordinateType();
                part.Transformations.Transformation[0].Position.XVector.X = PartProviderHelper.CorrectZero(right.X);
                part.Transformations.Transformation[0].Position.XVector.Y = PartProviderHelper.CorrectZero(right.Y);
                part.Transformations.Transformation[0].Position.XVector.Z = PartProviderHelper.CorrectZero(right.Z);

                part.Transformations.Transformation[0].Position.YVector = new CoordinateType();
                part.Transformations.Transformation[0].Position.YVector.X = PartProviderHelper.CorrectZero(up.X);
                part.Transformations.Transformation[0].Position.YVector.Y = PartProviderHelper.CorrectZero(up.Y);
                part.Transformations.Transformation[0].Position.YVector.Z = PartProviderHelper.CorrectZero(up.Z);


                // Length, width and height are taken from the solids measurements, not from the
                // corner points.
                double l = parsedSheat.L_by_Solids;
                double w = parsedSheat.W_by_Solids;
                double h = parsedSheat.H_by_Solids;

                part.Length = l.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                part.Width = w.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                part.Height = h.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());




                part.ProcessingQuality = ProcessingQualityType.automatic;
                part.ProcessingQualitySpecified = true;




                part.Outlines = _partProcessingHelper.CreatePartProfileOutline(parsedHost, sheat.ProfileContour, sheat.BP, BooleanType.yes);

                // The sheathing attribute config is reached through null-conditional steps, so a
                // missing config passes null to the helper. UserAttributesSpecified is true only
                // when the helper returns attributes.
                part.UserAttributes = _partProcessingHelper.CreateUserAttributes(sheat.E, parsedHost.Frame.FrameAnalyzerConfig?.AdvancedConfig?.UserAttributesByText?.SheathingAttributes);

                part.UserAttributesSpecified = part.UserAttributes != null;

                part.Processings = new ComponentTypeProcessings();
                List<ProcessingBaseType> processings = new List<ProcessingBaseType>();
                List<TextType> texts;
                if (!parsedSheat.Cuts.IsNullOrEmptyIList())
                {
                    // The sorted list is written back to parsedSheat.Cuts, so the caller's object
                    // is reordered. Processings follow ascending DistanceFromStart1.
                    parsedSheat.Cuts =
                               parsedSheat.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();

                    foreach (var parsedSheatCut in parsedSheat.Cuts)
                    {
                        var cut = _btlxCutsManager.CalculateCut(parsedHost,
                                                                 parsedSheat,
                                                                 parsedSheatCut);

                        // Cuts the manager cannot calculate come back null and are dropped. Kept
                        // cuts carry a link to the parsed cut they came from.
                        if (cut != null)
                        {
                            cut.ProcessedCut = parsedSheatCut;

                            processings.Add(cut);
                        }
                    }
                }


                // OSB elements use the sheathing marking rules and every other element type uses
                // the CLT panel rules. Either rule set may be null when the config chain is
                // missing.
                texts = parsedSheat.E.DefineCncElementType(layer) == CNCElementType.OSB
                    ? _btlxCutsManager.CreateCltPanelLabelMarking(parsedSheat, parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.SheathingMarkingRules, parsedHost.GetRoundingPrecision())
                    : _btlxCutsManager.CreateCltPanelLabelMarking(parsedSheat, parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.CltPanelsMarkingRules, parsedHost.GetRoundingPrecision());



                // Text markings are added after all cuts, and null entries are skipped.
                if (!texts.IsNullOrEmptyIList())
                {
                    foreach (var text in texts)
                    {
                        if (text != null)
                        {
                            processings.Add(text);
                        }
                    }
                }

                part.Processings.Items = processings;

                return part;
            }

            return null;
        }


        public PartType CreateSheathingNailingOutlinePart(IParsedHost parsedHost, IParsedLayer layer)
        {
            // The helper supplies the base outline part for the layer. Only its role, designation
            // and processings are set here.
            var rawPart = _partProcessingHelper.CreateLayerOutlinePartForProccessing(parsedHost, layer);

            rawPart.MemberRole = ComponentType.NailingPlane;
            rawPart.Designation = $@"Nailing outline for {layer.GetLayerName()}";

            

            rawPart.Processings = new ComponentTypeProcessings();
            List<ProcessingBaseType> processings = new List<ProcessingBaseType>();
            // Only paneling layers with SheathingNailing get nailing contour lines. Any other
            // layer gets an empty processing list, not a null one.
            if (layer is IParsedPanelingLayer layer1 && layer1.SheathingNailing != null)
            {
                List<XYZ> panelsOutlineList = new List<XYZ>();
                panelsOutlineList.AddRange(layer.InternalBoundaryPoints.AllPoints);
                panelsOutlineList.AddRange(layer.ExternalBoundaryPoints.AllPoints);
                // Bounding planes are built from the internal and external boundary points
                // combined, against the frame vectors. This limits the nailing lines to the full
                // extent of the layer.
                BoundingPlanes boundingPlanes = BoundingPlanesUtils.CreateBoundingPlanes(panelsOutlineList, parsedHost.FrameVectors);

                var row =
                    _btlxCutsManager.CreateNailingContourLines(layer1.SheathingNailing, layer1.SheathingNailing.NailCurves, boundingPlanes, parsedHost.GetRoundingPrecision());

                if (row.IsNotEmpty())
                {
                    processings.AddRange(row);
                }
            }

            rawPart.Processings.Items = processings;

            return rawPart;
        }
    }
}
