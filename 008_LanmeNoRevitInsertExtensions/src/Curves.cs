/*
 * Builds adjusted line geometry for Revit elements and shifts points through a beam's
 * cross-section. It lifts beam centerlines along a local up vector, rebuilds curtain panel lines
 * from the host wall, raises wall and duct lines, and moves structural framing endpoints. Point
 * shifts all go through RecalculatePointForBeamLocation. That method combines the GetH and GetB
 * values with coefficients taken from the Z justification parameter, the bend angle and the Y/Z
 * offset parameters. GetVectorsOfElementCrossSection supplies the two axes, and GetVectorByZ
 * supplies the up direction of family instances. Many methods swallow exceptions and return null
 * or their input, so callers must check results. The class keeps no state.
 */
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.InsertExtensions
{
    using Autodesk.Revit.DB;
    using LanmeNo.ElementUtils;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.ApplicationServices;
    using System;
    using LanmeNo.ElementUtils.GeometryUtils;
    using LanmeNo.Geometry;
    using LanmeNo.Utilities;

    public class Curves
    {
        /// <summary>
        /// The private constructor stops callers from creating instances; every member is static.
        /// </summary>
        private Curves()
        {
        }

        /// <summary>
        /// Takes the start point of the recalculated location curve and lifts it by half the GetH
        /// value along GetVectorByZ. It then extends the line along the curve direction by the
        /// curve length, so the result stays parallel to the location line. Example: start (0,0,0),
        /// direction X, length 10, GetH 2 and up vector Z give the line (0,0,1)-(10,0,1).
        /// </summary>
        public static Curve GetCenterline(Element e)
        {
            try
            {
                XYZ vectorOfElementLocationLine = LocationUtils.GetVectorOfElementLocationLine(e);
                Curve locationCurveCurveRecalculated = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
                double halfHeight = BeamUtils.GetH(e) / 2.0;
                double length = CurveUtils.GetLength(locationCurveCurveRecalculated);
                // A non-line location curve makes this cast throw, and so does a null curve when
                // it is dereferenced. The empty catch below turns either case into a null result.
                XYZ direction = ((Line)locationCurveCurveRecalculated).Direction;
                XYZ endPoint = locationCurveCurveRecalculated.GetEndPoint(0);
                XYZ vectorByZ = GetVectorByZ(e);
                XYZ origin = endPoint + vectorByZ * halfHeight;
                XYZ end = origin + direction * length;
                return LineUtils.NewLineBound(origin, end);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the element is a Panel hosted by a Wall. Otherwise it builds a line
        /// of panel width, centred on the panel transform origin and running along the host wall's
        /// location line.
        /// </summary>
        public static Curve GetPanelLocationCurve(Element element)
        {
            Curve curve = null;
            if (element is Panel)
            {
                try
                {
                    Panel panel = element as Panel;
                    if (panel.Host != null)
                    {
                        Element host = panel.Host;
                        if (host is Wall)
                        {
                            // From here on, an exception leaves curve holding the host wall's
                            // location curve, and that curve is returned instead of null.
                            curve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(host);
                            double offset = 0.0;
                            // If the offset parameter is missing or fails to read, offset stays 0.
                            Parameter offsetParameter = ParameterUtilsAc.GetParameter_InstanceOrType(element, BuiltInParameter.CURTAIN_WALL_SYSPANEL_OFFSET);
                            if (offsetParameter != null)
                            {
                                try
                                {
                                    offset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(offsetParameter);
                                }
                                catch
                                {
                                }
                            }

                            Transform transform = panel.Transform;
                            XYZ curveStart = curve.GetEndPoint(0);
                            XYZ curveEnd = curve.GetEndPoint(1);
                            XYZ origin = new XYZ(curveStart.X, curveStart.Y, transform.Origin.Z) + panel.FacingOrientation * offset;
                            XYZ end = new XYZ(curveEnd.X, curveEnd.Y, transform.Origin.Z) + panel.FacingOrientation * offset;
                            _ = LineUtils.NewLineBound(origin, end);

                            // An arc-shaped host curve makes line null, so line.Length throws. The
                            // method then returns the host wall curve assigned above.
                            Line line = curve as Line;
                            double width = line.Length;
                            // The width falls back to the host line length when this parameter is
                            // missing or unreadable.
                            Parameter widthParameter = ParameterUtilsAc.GetParameter_InstanceOrType(element, BuiltInParameter.CURTAIN_WALL_PANELS_WIDTH);
                            if (widthParameter != null)
                            {
                                try
                                {
                                    width = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(widthParameter);
                                }
                                catch
                                {
                                }
                            }

                            // Stepping back half the width and then forward the full width makes
                            // the panel origin the midpoint. Example: origin (5,0,3), direction X,
                            // width 4 give (3,0,3)-(7,0,3).
                            XYZ start = transform.Origin + line.Direction.Negate() * (width / 2.0);
                            curve = LineUtils.NewLineBound(start, start + line.Direction * width);
                        }
                    }
                }
                catch
                {
                }
            }

            return curve;
        }

        /// <summary>
        /// For family instances this returns the cross product of the facing and hand orientations.
        /// The operand order, and so the sign, is swapped only when exactly one of HandFlipped and
        /// FacingFlipped is set. Example: facing (0,1,0) and hand (1,0,0) give (0,0,-1) with no
        /// flips or both flips, and (0,0,1) with one flip. Every other element gets global Z.
        /// </summary>
        public static XYZ GetVectorByZ(Element element)
        {
            XYZ vector = null;
            if (element is FamilyInstance)
            {
                FamilyInstance familyInstance = element as FamilyInstance;
                vector = ((!familyInstance.FacingFlipped || !familyInstance.HandFlipped)
                    ? ((!familyInstance.HandFlipped && !familyInstance.FacingFlipped)
                        ? familyInstance.FacingOrientation.CrossProduct(familyInstance.HandOrientation)
                        : familyInstance.HandOrientation.CrossProduct(familyInstance.FacingOrientation))
                    : familyInstance.FacingOrientation.CrossProduct(familyInstance.HandOrientation));
            }
            else
            {
                vector = XYZ.BasisZ;
            }

            return vector;
        }

        /// <summary>
        /// For a wall, the line is reversed when its direction equals Orientation × BasisZ; every
        /// other case returns the input unchanged. Example: orientation (0,1,0) gives (1,0,0), so a
        /// +X line is reversed and a -X line is kept. A non-line curve makes line null, and the
        /// catch returns the input.
        /// </summary>
        public static Curve SetElementCurveByExteriorSide(Element e, Curve oCurve)
        {
            try
            {
                if (e is Wall)
                {
                    Line line = oCurve as Line;
                    if ((e as Wall).Orientation.CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(line.Direction))
                    {
                        oCurve = LineUtils.NewLineBound(oCurve.GetEndPoint(1), oCurve.GetEndPoint(0));
                        return oCurve;
                    }

                    return oCurve;
                }

                return oCurve;
            }
            catch
            {
                return oCurve;
            }
        }

        /// <summary>
        /// Builds the curve from e's own recalculated location curve rather than from hostCurve.
        /// Both endpoints are raised by an offset along global Z, and the result goes through
        /// SetElementCurveByExteriorSide. No exception is caught here, so a missing parameter value
        /// fails on the unboxing casts.
        /// </summary>
        public static Curve SetLeftOrRightCurve(Element e, Curve hostCurve)
        {
            HostObject hostObject = e as HostObject;
            double offset = 0.0;
            if (e is Wall)
            {
                // For walls the offset is half the width plus the WALL_BASE_OFFSET value. Example:
                // width 1 and base offset 0.5 lift the line by 1.0.
                double width = ((Wall)hostObject).Width;
                double topOffset = (double)ParameterUtilsAc.GetParameterValue(hostObject, BuiltInParameter.WALL_BASE_OFFSET)!;
                _ = (double)ParameterUtilsAc.GetParameterValue(hostObject, BuiltInParameter.WALL_TOP_OFFSET)!;
                offset = width / 2.0 + topOffset;
            }
            else if (e is Duct)
            {
                // Ducts are lifted by half the RBS_CURVE_WIDTH_PARAM value; every other element
                // type keeps offset 0.
                offset = (double)ParameterUtilsAc.GetParameterValue(hostObject, BuiltInParameter.RBS_CURVE_WIDTH_PARAM)! / 2.0;
            }

            XYZ vector = LocationUtils.GetVectorOfElementLocationLine(e);
            hostCurve = LocationExtensionUtils.GetLocationCurveCurveRecalculated(e);
            vector = new XYZ(0.0, 0.0, 1.0);
            XYZ origin = hostCurve.GetEndPoint(0) + vector * offset;
            XYZ end = hostCurve.GetEndPoint(1);
            end += vector * offset;
            hostCurve = LineUtils.NewLine(origin, end, true);
            hostCurve = SetElementCurveByExteriorSide(e, hostCurve);
            return hostCurve;
        }

        /// <summary>
        /// Returns true only when the bend angle parameter equals +π/2 or -π/2 within the
        /// DoubleUtilities tolerance. A missing parameter or any exception gives false.
        /// </summary>
        public static bool IsEquals90Degrees(Element e)
        {
            try
            {
                Parameter parameter = ParameterUtilsAc.GetParameter_InstanceOrType(e, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
                if (parameter != null)
                {
                    double bendAngle = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(parameter);
                    return DoubleUtilities.IsDoublesEqual(bendAngle, Math.PI / 2.0) ||
                        DoubleUtilities.IsDoublesEqual(bendAngle, -Math.PI / 2.0);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns one size per element kind: wall width, the panel height parameter, or the duct
        /// width parameter. Any other element uses the bend angle to pick GetB or GetH. Exceptions
        /// in the wall, panel and duct branches are not caught.
        /// </summary>
        public static double GetElementBAndH(Element e)
        {
            double size = 0.0;
            if (e is Wall)
            {
                Wall wall = e as Wall;
                size = wall.Width;
                _ = (double)ParameterUtilsAc.GetParameterValue(wall, BuiltInParameter.WALL_TOP_OFFSET)!;
            }
            else if (e is Panel)
            {
                size = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(e, BuiltInParameter.CURTAIN_WALL_PANELS_HEIGHT);
            }
            else if (e is Duct)
            {
                size = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(e, BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            }
            else
            {
                try
                {
                    Parameter parameter = ParameterUtilsAc.GetParameter_InstanceOrType(e, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
                    if (parameter != null)
                    {
                        // The angle is converted to degrees and rounded to two decimals before
                        // comparing. 1.5708 rad becomes 90.00 and picks GetB, while 1.57 rad
                        // becomes 89.95 and picks GetH. A NaN or infinite value makes the decimal
                        // cast throw, and the catch falls back to GetH.
                        decimal angle = Math.Round((decimal)(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(parameter) * (180.0 / Math.PI)), 2);
                        if (angle == 90m || angle == -90m)
                        {
                            size = BeamUtils.GetB(e);
                        }
                        else
                        {
                            size = BeamUtils.GetH(e);
                        }
                    }
                }
                catch
                {
                    size = BeamUtils.GetH(e);
                }
            }

            // A zero size from any branch, including an element with no bend angle parameter,
            // falls back to the GetH value of the family symbol.
            if (size == 0.0 && e is FamilyInstance)
            {
                size = BeamUtils.GetH(((FamilyInstance)e).Symbol);
            }

            return size;
        }

        /// <summary>
        /// Returns the point unchanged when the cross-section axes are missing or b or h is below
        /// 0.001. Any exception gives null, so callers can receive either. The vertical shift uses
        /// the top coefficient below, and the side shift comes from BeamUtils.
        /// </summary>
        public static XYZ RecalculateBeamPoint(Element element, XYZ point)
        {
            try
            {
                XYZ vectorX = null;
                XYZ vectorY = null;
                VectorUtils.GetVectorsOfElementCrossSection(element, out vectorX, out vectorY);
                if (vectorX == null || vectorY == null)
                {
                    return point;
                }

                double h = BeamUtils.GetH(element);
                double b = BeamUtils.GetB(element);
                if (b < 0.001 || h < 0.001)
                {
                    return point;
                }

                double beamTopZDirectionMoveCoef = GetBeamTopZDirectionMoveCoef(element);
                double beamSideMoveCoef = BeamUtils.GetBeamSideMoveCoef(element);
                return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, h, b, beamTopZDirectionMoveCoef, beamSideMoveCoef);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Maps Z justification 1 or 2 to 0.5 and 0 to 0.0; every other value maps to 1.0.
        /// </summary>
        private static double GetBeamTopZDirectionMoveCoef(Element e)
        {
            double result = 0.0;
            int zJustification = ParameterUtilsAc.GetParameterValueAsInteger(e, BuiltInParameter.Z_JUSTIFICATION, 0);
            if (zJustification == 1 || zJustification == 2)
            {
                result = 0.5;
            }
            else if (zJustification == 0)
            {
                result = 0.0;
            }
            else
            {
                result = 1.0;
            }

            return result;
        }

        /// <summary>
        /// Identical to RecalculateBeamPoint except for the vertical coefficient, which comes from
        /// the bottom table.
        /// </summary>
        public static XYZ RecalculateBeamPointToBottomFace(Element element, XYZ point)
        {
            try
            {
                XYZ vectorX = null;
                XYZ vectorY = null;
                VectorUtils.GetVectorsOfElementCrossSection(element, out vectorX, out vectorY);
                if (vectorX == null || vectorY == null)
                {
                    return point;
                }

                double h = BeamUtils.GetH(element);
                double b = BeamUtils.GetB(element);
                if (b < 0.001 || h < 0.001)
                {
                    return point;
                }

                double beamBottomZDirectionMoveCoef = GetBeamBottomZDirectionMoveCoef(element);
                double beamSideMoveCoef = BeamUtils.GetBeamSideMoveCoef(element);
                return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, h, b, beamBottomZDirectionMoveCoef, beamSideMoveCoef);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Each entry is the top table's value minus 1: 1 or 2 map to -0.5, 0 maps to -1.0, and
        /// others map to 0.0.
        /// </summary>
        private static double GetBeamBottomZDirectionMoveCoef(Element e)
        {
            double result = 0.0;
            int zJustification = ParameterUtilsAc.GetParameterValueAsInteger(e, BuiltInParameter.Z_JUSTIFICATION, 0);
            if (zJustification == 1 || zJustification == 2)
            {
                result = -0.5;
            }
            else if (zJustification == 0)
            {
                result = -1.0;
            }
            else
            {
                result = 0.0;
            }

            return result;
        }

        /// <summary>
        /// Rotates the local offset (b·coeffb − yOffset, h·coeffh) by angle θ, the negated bend
        /// angle, and then adds Z offset corrections. The result is applied along vectorX and
        /// vectorY. Example: θ = 0, b = 1, h = 2, both coefficients 0.5 and yOffset 0 give offsetX
        /// 0.5 and offsetY 1.0.
        /// </summary>
        private static XYZ RecalculatePointForBeamLocation(Element element, XYZ point, XYZ vectorX, XYZ vectorY, double h, double b, double coeffh, double coeffb)
        {
            double angle = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE) * -1.0;
            try
            {
                // A bend of ±90° after rounding is treated as no rotation. A NaN angle makes the
                // decimal cast throw; the catch keeps the raw angle.
                decimal degrees = Math.Round((decimal)(angle * (180.0 / Math.PI)), 2);
                if (degrees == 90m || degrees == -90m)
                {
                    angle = 0.0;
                }
            }
            catch
            {
            }

            double zOffset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.Z_OFFSET_VALUE);
            double yOffset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.Y_OFFSET_VALUE);
            _ = ParameterUtilsAc.GetParameterValueAsInteger(element, BuiltInParameter.Z_JUSTIFICATION, 0);
            double offsetX = (b * coeffb - yOffset) * Math.Cos(angle) + h * coeffh * Math.Sin(angle);
            double offsetY = h * coeffh * Math.Cos(angle) - (b * coeffb - yOffset) * Math.Sin(angle);
            XYZ vectorOfElementLocationLine = LocationUtils.GetVectorOfElementLocationLine(element);
            // For a vertical location line, both sub-branches end with offsetX = h·coeffh and
            // offsetY = b·coeffb, because the sine terms vanish when the angle is 0. Compared with
            // the horizontal case, h and b swap axes, the bend no longer rotates them, and yOffset
            // drops out.
            if (VectorUtils.IsVertical(vectorOfElementLocationLine))
            {
                if (angle == 0.0)
                {
                    offsetX = h * coeffh * Math.Cos(angle) + b * coeffb * Math.Sin(angle);
                    offsetY = b * coeffb * Math.Cos(angle) - (h * coeffh + yOffset) * Math.Sin(angle);
                }
                else if (angle != 0.0)
                {
                    offsetX = h * coeffh;
                    offsetY = b * coeffb;
                }
            }

            // A non-zero Z offset is added straight to X for vertical lines, where yOffset is
            // subtracted from Y. Otherwise it is rotated by θ: with θ = 0, a zOffset of 0.3 adds
            // 0.3 to offsetY.
            if (!DoubleUtilities.IsDoublesEqual(zOffset, 0.0))
            {
                if (VectorUtils.IsVertical(vectorOfElementLocationLine))
                {
                    offsetX += zOffset;
                    offsetY -= yOffset;
                }
                else
                {
                    offsetX += zOffset * Math.Sin(angle);
                    offsetY += zOffset * Math.Cos(angle);
                }
            }

            return point + vectorX * offsetX + vectorY * offsetY;
        }

        /// <summary>
        /// Returns null for an element with no category. Generic models are raised by their
        /// elevation parameter; if that read fails, control falls through to the later checks.
        /// Non-framing elements get their raw location curve. Structural framing gets both
        /// endpoints moved through this class's RecalculateBeamPoint, and any exception gives null.
        /// </summary>
        public static Curve GetLocationCurve90DegreesRecalculated(Element element)
        {
            try
            {
                if (element.Category == null)
                {
                    return null;
                }

                Curve curve = LocationUtils.GetLocationCurveCurve(element);
                if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
                {
                    try
                    {
                        double elevation = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.INSTANCE_ELEVATION_PARAM);
                        XYZ startPoint = CurveUtils.GetEndPoint(curve, 0);
                        XYZ endPoint = CurveUtils.GetEndPoint(curve, 1);
                        // Only Z changes: each endpoint keeps its X and Y and gains the elevation
                        // value.
                        return LineUtils.NewLineBound(PointUtils.GetXYZWithZ(startPoint, startPoint.Z + elevation), PointUtils.GetXYZWithZ(endPoint, endPoint.Z + elevation));
                    }
                    catch
                    {
                    }
                }

                if (element.Category.Id.IntOrLong() != GlobalConstantsCategories.StructuralFraming)
                {
                    return curve;
                }

                XYZ origin = RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 0));
                XYZ point = RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 1));
                return LineUtils.NewLineBound(origin, point);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Same flow as GetLocationCurve90DegreesRecalculated, but it also returns null for a null
        /// element. Framing endpoints are moved by BeamUtils.RecalculateBeamPoint rather than by
        /// this class's method.
        /// </summary>
        public static Curve GetLocationCurveCurveRecalculated(Element element)
        {
            try
            {
                if (element == null || element.Category == null)
                {
                    return null;
                }

                Curve curve = LocationUtils.GetLocationCurveCurve(element);
                if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_GenericModel)
                {
                    try
                    {
                        double elevation = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(element, BuiltInParameter.INSTANCE_ELEVATION_PARAM);
                        XYZ startPoint = CurveUtils.GetEndPoint(curve, 0);
                        XYZ endPoint = CurveUtils.GetEndPoint(curve, 1);
                        return LineUtils.NewLineBound(PointUtils.GetXYZWithZ(startPoint, startPoint.Z + elevation), PointUtils.GetXYZWithZ(endPoint, endPoint.Z + elevation));
                    }
                    catch
                    {
                    }
                }

                if (element.Category.Id.IntOrLong() != GlobalConstantsCategories.StructuralFraming)
                {
                    return curve;
                }

                XYZ origin = BeamUtils.RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 0));
                XYZ point = BeamUtils.RecalculateBeamPoint(element, CurveUtils.GetEndPoint(curve, 1));
                return LineUtils.NewLineBound(origin, point);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Uses this class's cross-section axes. When they are missing, vectorY becomes BasisZ and
        /// vectorX the zero vector, so only offsetY moves the point, straight up or down. The
        /// coefficients come from BeamUtils, and any exception returns null.
        /// </summary>
        public static XYZ RecalculatePoint(Element element, XYZ point)
        {
            try
            {
                GetVectorsOfElementCrossSection(element, out var vectorX, out var vectorY);
                if (vectorX == null || vectorY == null)
                {
                    vectorY = XYZ.BasisZ;
                    vectorX = new XYZ();
                }

                if (vectorX == null || vectorY == null)
                {
                    return point;
                }

                double h = BeamUtils.GetH(element);
                double b = BeamUtils.GetB(element);
                if (h < 0.001 || b < 0.001)
                {
                    return point;
                }

                double beamTopZDirectionMoveCoef = BeamUtils.GetBeamTopZDirectionMoveCoef(element);
                double beamSideMoveCoef = BeamUtils.GetBeamSideMoveCoef(element);
                return RecalculatePointForBeamLocation(element, point, vectorX, vectorY, h, b, beamTopZDirectionMoveCoef, beamSideMoveCoef);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Both outputs start as null and stay null if anything throws. For a non-vertical
        /// direction d, vectorX = d × Z and vectorY = vectorX × d. Example: d = (1,0,0) gives
        /// vectorX (0,-1,0) and vectorY (0,0,1).
        /// </summary>
        public static void GetVectorsOfElementCrossSection(Element element, out XYZ vectorX, out XYZ vectorY)
        {
            vectorX = (vectorY = null);
            try
            {
                XYZ direction = LocationUtils.GetVectorOfElementLocationLine(element);
                XYZ basisZ = XYZ.BasisZ;
                if (VectorUtils.IsVertical(direction))
                {
                    // For vertical lines, the reference vector is the element's up vector crossed
                    // with global Z. A non-family instance gets Z × Z, which is the zero vector,
                    // so both axes come out as zero vectors rather than null.
                    basisZ = GetVectorByZ(element);
                    basisZ = basisZ.CrossProduct(XYZ.BasisZ);
                }

                if (VectorUtils.IsVertical(direction))
                {
                    // The axes are built as d × (d × reference) and its cross with d, then swapped
                    // and both negated. Example: d = (0,0,1) with up vector (1,0,0) gives vectorX
                    // (-1,0,0) and vectorY (0,-1,0).
                    vectorX = direction.CrossProduct(basisZ);
                    vectorX = direction.CrossProduct(vectorX);
                    vectorY = vectorX.CrossProduct(direction);
                    XYZ previousX = vectorX;
                    XYZ previousY = vectorY;
                    vectorX = previousY.Negate();
                    vectorY = previousX.Negate();
                }
                else
                {
                    vectorX = direction.CrossProduct(XYZ.BasisZ);
                    vectorY = vectorX.CrossProduct(direction);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
