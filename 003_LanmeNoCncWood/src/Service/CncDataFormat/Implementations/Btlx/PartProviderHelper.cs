/*
 * Builds exchange-file part records from analysed frame data: CreateBeamPart handles single
 * members, and CreateLayerOutlinePartForProccessing handles whole layers. The layer path adds an
 * outline through CreatePartProfileOutline, which turns each curve loop into a contour with
 * CreateSimpleContourType. Positions are measured against bounding planes and converted to rounded
 * millimetres using the host's rounding precision, and direction components pass through
 * CorrectZero. When the host element is a View, every placement collapses to the origin with world
 * X and Y axes. The only shared state is the document container, used when ordering contour
 * curves.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx
{

    /// <summary>
    /// Instances exist only through Create, so every helper carries the document container needed
    /// for contour ordering.
    /// </summary>
    public class PartProviderHelper
    {
        /// <summary>
        /// Read only in CreatePartProfileOutline, where its Doc is handed to the curve analyzer.
        /// </summary>
        private DocumentContainer _docH;

        private PartProviderHelper(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Factory for the private constructor; the container is stored as given, with no check.
        /// </summary>
        public static PartProviderHelper Create(DocumentContainer docH)
        {
            return new PartProviderHelper(docH);
        }

        /// <summary>
        /// An error in any step is passed on to the caller. The reference point is the beam's
        /// bottom-left corner in frame coordinates, and the X and Y axes are its right and top face
        /// normals mapped by the host rotation.
        /// </summary>
        public BTLxXml.PartType CreateBeamPart(IParsedHost parsedHost, IParsedLayer layer, IParsedBeam analyzedBeam)
        {
            // LAYER COMPONENT TYPES REDEFINING (ACCORDING TO THE FRAME CONFIG)
            var partType = new BTLxXml.PartType();
            try
            {
                // Role comes from the frame-config component types, the layer's frame config
                // type, the frame vectors and the rotate-90 export flag; any failure there is
                // absorbed by the inner catch rather than aborting the part.
                partType.MemberRole = analyzedBeam.DefineFinalComponentType(layer.GetBeamComponentTypesByFrameConfig(analyzedBeam.E),
                                                                            layer.GetFramesConfigType(),
                                                                            parsedHost.Frame.GetFrameVectors(),
                                                                            parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise);
            }
            catch (Exception e)
            {
                // Fallback so a member whose role cannot be determined is still exported, as a
                // stud.
                partType.MemberRole = ComponentType.Stud;
            }

            // VECTORS
            partType.CornerPoints = analyzedBeam.CornerPoints;

            // ID
            partType.ElementNumber = analyzedBeam.BeamCNCPartNumberOrId();
            try
            {
                int val = 0;
                // Element numbers must be integers: a part number such as "A12" that fails
                // int.TryParse is replaced by the element id as text, while "12" stays as is.
                if (!int.TryParse(partType.ElementNumber, out val))
                {
                    partType.ElementNumber = analyzedBeam.E.Id.IntOrLong().ToString();
                }
            }
            catch
            {

            }

            //LAYER INDEX
            partType.LayerSpecified = true;
            partType.Layer = layer.LayerIndex;

            // Indexes
            partType.AssemblyNumber = ""; // if needed, set later
            partType.Storey = ""; // if needed, set later
            partType.Group = ""; // if needed, set later
            partType.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.GetHostElement());
            partType.ModuleNumber = ""; // if needed, set later
            partType.Package = ""; // if needed, set later
            partType.Material = ""; // if needed, set later
            partType.TimberGrade = ""; // if needed, set later
            partType.QualityGrade = ""; // if needed, set later
            // Taken from the integer form of the part number or id and cast straight to uint.
            partType.SingleMemberNumber = (uint)analyzedBeam.BeamCNCPartNumberOrIdInteger();
            partType.Designation = analyzedBeam.BeamCNCPartNameOrId();

            // Transformations
            partType.Transformations = new BTLxXml.ComponentTypeTransformations();
            partType.Transformations.Transformation = new List<BTLxXml.ReferenceType> { new BTLxXml.ReferenceType() };

            // Transformations - GUID
            partType.Transformations.Transformation[0].GUID = @"{" + Guid.NewGuid().ToString().ToUpper() + @"}";

            // Transformations - position (ROTATION)
            partType.Transformations.Transformation[0].Position = new BTLxXml.CoordinateSystemType();
            partType.Transformations.Transformation[0].Position.ReferencePoint = new BTLxXml.CoordinateType();
            // Each coordinate of the bottom-left corner, measured against the frame bounding
            // planes, is converted to millimetres and rounded to the host precision.
            partType.Transformations.Transformation[0].Position.ReferencePoint.X = analyzedBeam.CornerPoints.BLPbyFrameBP.X.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            partType.Transformations.Transformation[0].Position.ReferencePoint.Y = analyzedBeam.CornerPoints.BLPbyFrameBP.Y.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            partType.Transformations.Transformation[0].Position.ReferencePoint.Z = analyzedBeam.CornerPoints.BLPbyFrameBP.Z.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

            // Face normals are mapped through the host rotation and normalised, so the
            // exported axes are unit vectors in the rotated XYZ system.
            var x_dir = parsedHost.RotationToXYZTransform.OfVector(analyzedBeam.BP.Right.Normal).Normalize();
            var y_dir = parsedHost.RotationToXYZTransform.OfVector(analyzedBeam.BP.Top.Normal).Normalize();

            // For a View host the position and axes computed above are discarded in favour of
            // the origin and world X and Y.
            if (parsedHost.Frame.GetHostElement() is View)
            {
                partType.Transformations.Transformation[0].Position.ReferencePoint.X = 0D.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                partType.Transformations.Transformation[0].Position.ReferencePoint.Y = 0D.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                partType.Transformations.Transformation[0].Position.ReferencePoint.Z = 0D.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
                x_dir = XYZ.BasisX;
                y_dir = XYZ.BasisY;
            }

            partType.Transformations.Transformation[0].Position.XVector = new BTLxXml.CoordinateType();
            // CorrectZero turns near-zero components into exact 0.0, so an axis such as (1,
            // 1e-17, 0) is written as (1, 0, 0).
            partType.Transformations.Transformation[0].Position.XVector.X = CorrectZero(x_dir.X);
            partType.Transformations.Transformation[0].Position.XVector.Y = CorrectZero(x_dir.Y);
            partType.Transformations.Transformation[0].Position.XVector.Z = CorrectZero(x_dir.Z);

            partType.Transformations.Transformation[0].Position.YVector = new BTLxXml.CoordinateType();
            partType.Transformations.Transformation[0].Position.YVector.X = CorrectZero(y_dir.X);
            partType.Transformations.Transformation[0].Position.YVector.Y = CorrectZero(y_dir.Y);
            partType.Transformations.Transformation[0].Position.YVector.Z = CorrectZero(y_dir.Z);

            // USER ATRIBUTES
            partType.UserAttributes = CreateUserAttributes(analyzedBeam.E, parsedHost.Frame.FrameAnalyzerConfig?.AdvancedConfig?.UserAttributesByText?.StructuralFramingAttributes);
            // The flag follows the null result of CreateUserAttributes, so the attribute block
            // is left out when nothing was collected; the ?. chain passes null when no
            // attribute config exists.
            partType.UserAttributesSpecified = partType.UserAttributes != null;

            // Size in millimeters
            partType.Length = analyzedBeam.L_by_Solids.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            partType.Width = analyzedBeam.W_by_Solids.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            partType.Height = analyzedBeam.H_by_Solids.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

            // PROCESSING QUALITY?

            switch (parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ProcessingQuality)
            {
                case ProcessingQualityEnum.AUTOMATIC: partType.ProcessingQuality = BTLxXml.ProcessingQualityType.automatic; break;
                case ProcessingQualityEnum.FAST: partType.ProcessingQuality = BTLxXml.ProcessingQualityType.fast; break;
                case ProcessingQualityEnum.VISIBLE: partType.ProcessingQuality = BTLxXml.ProcessingQualityType.visible; break;
            }

            // Set regardless of which switch branch ran.
            partType.ProcessingQualitySpecified = true;

            return partType;
        }

        /// <summary>
        /// Returns null when there is no element, no configured attributes, no usable values, or
        /// any exception. Otherwise each configured attribute whose value on the element is
        /// non-empty and whose name is not blank adds one name/value pair, in config order.
        /// </summary>
        public BTLxXml.ComponentTypeUserAttributes CreateUserAttributes(Element e, List<UserAttributeByText> attributes)
        {
            if(e == null || attributes.IsEmpty())
            {
                return null;
            }
            var res = new BTLxXml.ComponentTypeUserAttributes();
            try 
            {
                res.UserAttribute = new List<BTLxXml.UserAttributeType>();
                foreach (var attr in attributes)
                {
                    // The value is read per element through the attribute definition; an empty
                    // result means the attribute is skipped.
                    string val = attr.GetValue(e);

                    // Both checks must pass, so a named attribute with an empty value and a valued
                    // attribute with a blank name are both dropped.
                    if(!string.IsNullOrEmpty(val) && !string.IsNullOrWhiteSpace(attr.UserAttributeName))
                    {
                        res.UserAttribute.Add(new BTLxXml.UserAttributeType()
                        {
                            Name = attr.UserAttributeName,
                            Value = val
                        });
                    }
                }

                // An empty list becomes null so callers can set the Specified flag from a simple
                // null test.
                if (res.UserAttribute.IsEmpty())
                {
                    res = null;
                }
            }
            catch(Exception ex)
            {
                res = null;
            }
            return res;
        }

        /// <summary>
        /// Builds one part for a whole layer rather than a member: the number is empty and
        /// SingleMemberNumber is 1. Size is taken from the layer's bounding planes and core
        /// offsets, and quality is always automatic. The outline is built from the layer profile
        /// with Process set to no, and its contour heights are flattened to zero.
        /// </summary>
        public BTLxXml.PartType CreateLayerOutlinePartForProccessing(IParsedHost parsedHost, IParsedLayer layer)
        {
            var partType = new BTLxXml.PartType();
            // Host and layer are kept on the part so later processing steps can reach the parsed
            // data it came from.
            partType.ParsedHost = parsedHost;
            partType.ParsedLayer = layer;
            partType.CornerPoints = layer.ExternalBoundaryPoints;
            partType.ElementNumber = "";
            partType.Layer = layer.LayerIndex;
            partType.LayerSpecified = true;
            partType.AssemblyNumber = ""; // if needed, set later
            partType.Storey = ""; // if needed, set later
            partType.Group = ""; // if needed, set later
            partType.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.GetHostElement());
            partType.ModuleNumber = ""; // if needed, set later
            partType.Package = ""; // if needed, set later
            partType.Material = ""; // if needed, set later
            partType.TimberGrade = ""; // if needed, set later
            partType.QualityGrade = ""; // if needed, set later
            partType.SingleMemberNumber = 1; // if needed, set later

            // Transformations
            partType.Transformations = new BTLxXml.ComponentTypeTransformations();
            partType.Transformations.Transformation = new List<BTLxXml.ReferenceType> { new BTLxXml.ReferenceType() };

            // Transformations - GUID
            partType.Transformations.Transformation[0].GUID = @"{" + Guid.NewGuid().ToString().ToUpper() + @"}";

            // Transformations - position (ROTATION)
            partType.Transformations.Transformation[0].Position = new BTLxXml.CoordinateSystemType();
            // The layer's external bottom-left point is expressed relative to the host's Left,
            // Front and Bottom planes, not the layer's own, and the result is already in rounded
            // millimetres.
            var referencePoint = RecalculatePointByXYZ(layer.ExternalBoundaryPoints.BLP,
                                                       parsedHost.BP.Left,
                                                       parsedHost.BP.Front,
                                                       parsedHost.BP.Bottom,
                                                       parsedHost.GetRoundingPrecision());

            partType.Transformations.Transformation[0].Position.ReferencePoint = new BTLxXml.CoordinateType();
            partType.Transformations.Transformation[0].Position.ReferencePoint.X = referencePoint.X;
            partType.Transformations.Transformation[0].Position.ReferencePoint.Y = referencePoint.Y;
            partType.Transformations.Transformation[0].Position.ReferencePoint.Z = referencePoint.Z;

            var x_dir = parsedHost.RotationToXYZTransform.OfVector(layer.BP.Right.Normal).Normalize();
            // The Y axis uses the layer's fence-side normal, unlike beams, which use their top
            // normal.
            var y_dir = parsedHost.RotationToXYZTransform.OfVector(layer.BP.FenceSide.Normal).Normalize();

            // As for beams, a View host resets the placement; here plain zeros are written because
            // the point was already converted.
            if (parsedHost.Frame.GetHostElement() is View)
            {
                partType.Transformations.Transformation[0].Position.ReferencePoint.X = 0D;
                partType.Transformations.Transformation[0].Position.ReferencePoint.Y = 0D;
                partType.Transformations.Transformation[0].Position.ReferencePoint.Z = 0D;
                x_dir = XYZ.BasisX;
                y_dir = XYZ.BasisY;
            }

            partType.Transformations.Transformation[0].Position.XVector = new BTLxXml.CoordinateType();
            partType.Transformations.Transformation[0].Position.XVector.X = CorrectZero(x_dir.X);
            partType.Transformations.Transformation[0].Position.XVector.Y = CorrectZero(x_dir.Y);
            partType.Transformations.Transformation[0].Position.XVector.Z = CorrectZero(x_dir.Z);

            partType.Transformations.Transformation[0].Position.YVector = new BTLxXml.CoordinateType();
            partType.Transformations.Transformation[0].Position.YVector.X = CorrectZero(y_dir.X);
            partType.Transformations.Transformation[0].Position.YVector.Y = CorrectZero(y_dir.Y);
            partType.Transformations.Transformation[0].Position.YVector.Z = CorrectZero(y_dir.Z);

            // Size in millimeters
            double l = layer.BP.Left.DistanceTo(layer.BP.Right);
            // Width is the layer thickness, the distance between its external and internal points
            // from the core, while length and height are the distances between opposite bounding
            // planes.
            double w = layer.ExternalFromCoreP.DistanceTo(layer.InternalFromCoreP);
            double h = layer.BP.Bottom.DistanceTo(layer.BP.Top);
            partType.Length = l.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            partType.Width = w.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());
            partType.Height = h.ConvertToMillimetersWithRounding(parsedHost.GetRoundingPrecision());

            partType.ProcessingQuality = BTLxXml.ProcessingQualityType.automatic;
            partType.ProcessingQualitySpecified = true;

            // Passing true for onlyXY writes 0 for every contour Z coordinate of the layer
            // outline.
            partType.Outlines = CreatePartProfileOutline(parsedHost, layer.ProfileContour, layer.BP, BTLxXml.BooleanType.no, true);
            return partType;
        }

        /// <summary>
        /// Produces a single outline: the outer contour plus one aperture per inner closed loop.
        /// Apertures are flagged for processing only when sheathing nesting is on and the loop is
        /// rectangular. Contour direction follows the configured outline direction.
        /// </summary>
        public BTLxXml.ComponentTypeOutlines CreatePartProfileOutline(IParsedHost parsedHost, ProfileByVectors profile, BoundingPlanes bp, BTLxXml.BooleanType processOutline, bool onlyXY = false)
        {
            var partOutlines = new BTLxXml.ComponentTypeOutlines();

            var partOutlinesOutline = new BTLxXml.ComponentTypeOutlinesOutline();
            // Reference plane 4 is fixed here for every outline this helper writes.
            partOutlinesOutline.ReferencePlaneID = 4; // TRANSLATION_BETWEEN_CURVE_AND_TRANSFORMATION
            partOutlinesOutline.Process = processOutline;

            // The outer loop is first ordered clockwise starting from its lowest-left point,
            // judged along the host's left-to-right and bottom-to-top vectors, so the contour
            // start is predictable; only then is it reversed if counterclockwise output is
            // configured.
            var contour = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(_docH.Doc, profile.ContourLoopStartingFromLeftSide, parsedHost.FrameVectors.LeftToRight, parsedHost.FrameVectors.BottomToTop);
            if (parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameOutlineDirection == OutlineDir.Counterclockwise)
            {
                contour = contour.RevereseCurves(true);
            }
            partOutlinesOutline.Item = this.CreateSimpleContourType
            (
                bp,
                contour,
                parsedHost.GetRoundingPrecision(),
                onlyXY
            );

            // Apertures are written only when the profile has inner loops; otherwise the Apertures
            // property is never created.
            if (!CollectionUtils.IsNullOrEmptyIList(profile.InnerClosedLoops))
            {
                partOutlinesOutline.Apertures = new BTLxXml.OutlineTypeApertures();

                var sheathingApertures = new List<BTLxXml.BaseContourType>();

                foreach (var aperture in profile.InnerClosedLoops)
                {
                    var apertureCS = aperture;

                    var isToNest = false;


                    // Nesting is decided before any reversal, from the loop as stored in the
                    // profile.
                    if (parsedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheathingNestingConfigSettings.Perform)
                    {
                        // Rectangular apertures are nested
                        Autodesk.Revit.DB.CurveArray curveArrayTemp = new Autodesk.Revit.DB.CurveArray();

                        foreach (Autodesk.Revit.DB.Curve crv in apertureCS)
                        {
                            curveArrayTemp.Append(crv);
                        }

                        // The loop's curves are copied into a CurveArray because that is what the
                        // rectangle test takes.
                        if (Geometry.CurveArrayUtils.IsRectangular(curveArrayTemp))
                        {
                            isToNest = true;
                        }
                    }

                    if (parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameOutlineDirection == OutlineDir.Counterclockwise)
                    {
                        // apertureCS refers to the profile's own list, so this in-place
                        // List.Reverse also reorders the inner loop held by the profile.
                        apertureCS.Reverse();

                        apertureCS = apertureCS.RevereseCurves(false);
                    }

                    // Process yes marks a rectangular aperture for nesting; every other aperture
                    // is written with Process no.
                    var sheathingAperture = new BTLxXml.BaseContourType() { Process = isToNest ? BTLxXml.BooleanType.yes : BTLxXml.BooleanType.no };

                    sheathingAperture.Item = this.CreateSimpleContourType
                    (
                        bp,
                        apertureCS,
                        parsedHost.GetRoundingPrecision(),
                        onlyXY
                    );

                    sheathingApertures.Add(sheathingAperture);
                }

                partOutlinesOutline.Apertures.Aperture = sheathingApertures;
            }

            partOutlines.Outline = new List<BTLxXml.ComponentTypeOutlinesOutline>() { partOutlinesOutline };

            return partOutlines;
        }

        /// <summary>
        /// Expects at least one curve, since the first curve's start becomes the contour start
        /// point. Each following item stores only its end point (plus a midpoint for arcs), so
        /// curves must chain end to start. Points are measured from the Left, Front and Bottom
        /// planes, and the plane coordinates are written with Y and Z swapped.
        /// </summary>
        public BTLxXml.SimpleContourType CreateSimpleContourType(BoundingPlanes parsedElementBp, List<Autodesk.Revit.DB.Curve> contourCurves, int rounding, bool onlyXY = false)
        {
            var partOutlinesOutlineItem = new BTLxXml.SimpleContourType();

            // start Point
            var referencePointcr0p0 = RecalculatePointBySheat(parsedElementBp, contourCurves[0].EndPoint(0), rounding);
            // The distance from the Bottom plane goes to output Y and the distance from the Front
            // plane to output Z, or 0 when onlyXY is set.
            partOutlinesOutlineItem.StartPoint = new BTLxXml.PointType() { X = referencePointcr0p0.X, Y = referencePointcr0p0.Z, Z = onlyXY ? 0 : referencePointcr0p0.Y }; // X = X coordinate, Y = Right coordinate

            var items = new List<BTLxXml.LineType>();

            var actual_start = contourCurves[0].EndPoint(0);
            for (int i = 0; i < contourCurves.Count; i++)
            {
                var curve = contourCurves[i];

                // A curve stored backwards is flipped so it continues from the previous end: with
                // A→B followed by C→B, the running start is B, the second curve's end equals B, so
                // it becomes B→C and the running start moves to C.
                if (curve.EndPoint(1).AreEqual(actual_start))
                {
                    curve = curve.CreateReversed();
                }

                actual_start = curve.EndPoint(1);

                // An arc is written with its midpoint as the point on the arc and its end point;
                // its start is implied by the previous item.
                if (curve is Autodesk.Revit.DB.Arc)
                {
                    var arc = new BTLxXml.ArcType();
                    var reference_point_arc = RecalculatePointBySheat(parsedElementBp, curve.MiddlePoint(), rounding);
                    arc.PointOnArc = new BTLxXml.PointType() { X = reference_point_arc.X, Y = reference_point_arc.Z, Z = onlyXY ? 0 : reference_point_arc.Y };

                    var reference_point_arc1 = RecalculatePointBySheat(parsedElementBp, curve.EndPoint(1), rounding);
                    arc.EndPoint = new BTLxXml.PointType() { X = reference_point_arc1.X, Y = reference_point_arc1.Z, Z = onlyXY ? 0 : reference_point_arc1.Y };

                    items.Add(arc);
                }
                else
                {
                    // Any non-arc curve is written as a straight line to its end point.
                    var line = new BTLxXml.LineType();

                    var reference_point_line = RecalculatePointBySheat(parsedElementBp, curve.EndPoint(1), rounding);

                    line.EndPoint = new BTLxXml.PointType() { X = reference_point_line.X, Y = reference_point_line.Z, Z = onlyXY ? 0 : reference_point_line.Y };
                    items.Add(line);

                }
            }

            partOutlinesOutlineItem.Items = items;

            return partOutlinesOutlineItem;
        }

        /// <summary>
        /// Returns p's coordinates relative to the Left, Front and Bottom planes of the given
        /// bounding planes, each converted to millimetres and rounded to the given precision.
        /// </summary>
        public Autodesk.Revit.DB.XYZ RecalculatePointBySheat(BoundingPlanes sheatBp, Autodesk.Revit.DB.XYZ p, int rounding)
        {
            Autodesk.Revit.DB.XYZ recalc_p = ModelParsingUtils.RecalculatePointByPlanes(p, sheatBp.Left, sheatBp.Front, sheatBp.Bottom);

            return new XYZ(recalc_p.X.ConvertToMillimetersWithRounding(rounding),
                         recalc_p.Y.ConvertToMillimetersWithRounding(rounding),
                         recalc_p.Z.ConvertToMillimetersWithRounding(rounding));
        }

        /// <summary>
        /// Same conversion as RecalculatePointByXYZ, but the point is recalculated against only two
        /// planes.
        /// </summary>
        public Autodesk.Revit.DB.XYZ RecalculatePointByXY(Autodesk.Revit.DB.XYZ p, Plane x, Plane y, int rounding)
        {
            Autodesk.Revit.DB.XYZ recalc_p = ModelParsingUtils.RecalculatePointByPlanesXY(p, x, y, -1, -1); 

            return new XYZ(recalc_p.X.ConvertToMillimetersWithRounding(rounding),
                         recalc_p.Y.ConvertToMillimetersWithRounding(rounding),
                         recalc_p.Z.ConvertToMillimetersWithRounding(rounding));
        }

        /// <summary>
        /// General form of RecalculatePointBySheat with caller-chosen planes; the layer part uses
        /// it with host planes.
        /// </summary>
        public Autodesk.Revit.DB.XYZ RecalculatePointByXYZ(Autodesk.Revit.DB.XYZ p, Plane x, Plane y, Plane z, int rounding)
        {
            Autodesk.Revit.DB.XYZ recalc_p = ModelParsingUtils.RecalculatePointByPlanes(p, x, y, z);

            return new XYZ(recalc_p.X.ConvertToMillimetersWithRounding(rounding),
                         recalc_p.Y.ConvertToMillimetersWithRounding(rounding),
                         recalc_p.Z.ConvertToMillimetersWithRounding(rounding));
        }

        /// <summary>
        /// Snaps any value that IsDoubleEqual treats as zero to exact 0.0, so rounding noise and
        /// negative zero never reach the exported vectors; other values pass through unchanged.
        /// </summary>
        public static double CorrectZero(double val)
        {
            if(val.IsDoubleEqual(0.0))
            {
                return 0.0;
            }
            return val;
        }
    }
}
