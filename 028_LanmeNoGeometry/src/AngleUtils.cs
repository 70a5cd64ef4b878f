/*
 * Computes angles between Revit vectors, curves, element location lines and planes, and classifies
 * angle values as 0, 90, 180 or 270 degrees within small tolerances. Most methods first reduce
 * their inputs to direction vectors, such as a curve's end point minus its start point or a
 * location line's direction. They then call the Revit XYZ AngleTo, which returns 0 to pi, or
 * AngleOnPlaneTo, which returns 0 to 2pi counterclockwise about a normal, and fold or sign that
 * result. Many methods catch every exception and return 0 or a caller's default, so a zero can
 * mean aligned inputs or a failure. When a Document is passed to the connected-line helpers, they
 * draw the vectors used and show the angle in a modal message box.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Geometry;

/// <summary>
/// Holds no state besides a constant; several members are extension methods on XYZ, Curve, Element
/// and double.
/// </summary>
public static class AngleUtils
{
    public const double Degres89 = 1.55334303;

    /// <summary>
    /// Signed angle in radians: the unsigned angle comes from the normalised dot product, and the
    /// sign comes from the Z of the cross product, so only the XY projection decides the sign.
    /// </summary>
    public static double GetAngleRadBetweenVectors(XYZ vectorA, XYZ vectorB)
    {
        double dot = vectorA.X * vectorB.X + vectorA.Y * vectorB.Y + vectorA.Z * vectorB.Z;
        double a = Math.Sqrt(vectorA.X * vectorA.X + vectorA.Y * vectorA.Y + vectorA.Z * vectorA.Z);
        double b = Math.Sqrt(vectorB.X * vectorB.X + vectorB.Y * vectorB.Y + vectorB.Z * vectorB.Z);
        // The clamp to [-1, 1] keeps rounding from pushing Acos out of its domain; a zero-length
        // input still gives NaN, because Min and Max pass NaN through.
        double angle = Math.Acos(Math.Max(-1d, Math.Min(1d, dot / (a * b))));
        // Example: A=(1,0,0) and B=(0,1,0) give cos 0, so angle pi/2, and cross Z = 1 keeps it
        // +pi/2; with A and B swapped the result is -pi/2.
        if (vectorA.X * vectorB.Y - vectorA.Y * vectorB.X < 0d)
        {
            angle = -angle;
        }

        return angle;
    }

    /// <summary>
    /// Counterclockwise angle from v to to about planeNormal; the flags fold the result: returnMin
    /// gives a value in [0, pi], return0if180 treats opposite vectors as aligned, and return90if270
    /// reports 270 degrees as 90.
    /// </summary>
    public static double GetAngleOnPlane(this XYZ v, XYZ to, XYZ planeNormal, bool returnMin = false,
        bool return0if180 = false, bool return90if270 = false)
    {
        try
        {
            // A vector that the AreEqualInAnyDirection check matches with the normal has no usable
            // projection on the plane, so the result is 0.
            if (VectorExtentions.AreEqualInAnyDirection(v, planeNormal, 0.0001) || VectorExtentions.AreEqualInAnyDirection(to, planeNormal, 0.0001))
            {
                return 0d;
            }

            // Null vectors, and vectors that compare equal within 1e-4, skip this block and reach
            // the final return 0.
            if (v is not null && to is not null && !PointUtils.IsTwoPointsEqualByDoubleComparison(v, to, 0.0001))
            {
                // Opposite vectors are handled here without AngleOnPlaneTo: the result is pi, or 0
                // when return0if180 is set.
                if (PointUtils.IsTwoPointsEqualByDoubleComparison(v, to.Negate(), 0.0001))
                {
                    if (return0if180)
                    {
                        return 0d;
                    }

                    return Math.PI;
                }

                if (!returnMin)
                {
                    double angelOnPlane = v.AngleOnPlaneTo(to, planeNormal);
                    // Values within tolerance of 0 or 2pi are snapped to 0, so a direction that
                    // rounds to 2pi reports as aligned.
                    if (Is0Or360(angelOnPlane)) angelOnPlane = 0;

                    if (return0if180)
                    {
                        if (Is0Or180(angelOnPlane)) angelOnPlane = 0;
                    }

                    if (return90if270)
                    {
                        // With the flag set, a result of 3pi/2 is replaced by pi/2, so the sense
                        // of turn is lost for right angles.
                        if (DoubleUtilities.Is90Or270AnglePlusOrMinus(angelOnPlane))
                        {
                            angelOnPlane = Math.PI / 2;
                        }
                    }

                    return angelOnPlane;
                }
                else
                {
                    // The two counterclockwise angles of non-parallel vectors add to 2pi, so the
                    // minimum lies in [0, pi]; e.g. v=X, to=Y, normal Z gives pi/2 and 3pi/2,
                    // result pi/2. This branch ignores the other two flags.
                    double ang1 = v.AngleOnPlaneTo(to, planeNormal);
                    double ang2 = to.AngleOnPlaneTo(v, planeNormal);
                    return Math.Min(ang1, ang2);
                }
            }
        }
        catch
        {
        }

        return 0d;
    }

    /// <summary>
    ///     returns smallest angle between two vectors on plane
    /// </summary>
    public static double GetSmallestAngleOnPlane(XYZ v, XYZ to, XYZ planeNormal)
    {
        // Works like the returnMin branch of GetAngleOnPlane, but opposite vectors return 0 here
        // instead of pi, and the normal check is not done.
        try
        {
            if (v is not null && to is not null && !PointUtils.IsTwoPointsEqualByDoubleComparison(v, to, 0.0001))
            {
                if (PointUtils.IsTwoPointsEqualByDoubleComparison(v, to.Negate(), 0.0001))
                {
                    return 0d;
                }

                double ang1 = v.AngleOnPlaneTo(to, planeNormal);
                double ang2 = to.AngleOnPlaneTo(v, planeNormal);
                var returnValue = new List<double>
                {
                    ang1,
                    ang2
                }.Min();

                return returnValue;
            }
        }
        catch
        {
        }

        return 0d;
    }

    /// <summary>
    /// Mirrors angles of pi or more with 2pi - angle, which maps [pi, 2pi] onto [pi, 0]; e.g. 5pi/4
    /// becomes 3pi/4, and angles below pi are returned unchanged.
    /// </summary>
    public static double RecalculateAngle(this double angle)
    {
        if (angle > Math.PI + Math.PI / 2)
        {
            angle = Math.PI * 2 - angle;
        }
        else if (angle >= Math.PI)
        {
            angle = Math.PI * 2 - angle;
        }

        return angle;
    }

    public static bool IsValid(this double angleTan)
    {
        try
        {
            // False for NaN and for either infinity, true for every finite value.
            return !(double.IsInfinity(angleTan) || double.IsNaN(angleTan) || double.IsNegativeInfinity(angleTan) ||
                     double.IsPositiveInfinity(angleTan));
        }
        catch
        {
        }

        return true;
    }

    public static bool IsAngle0(double angle)
    {
        try
        {
            // True within 0.001 of 0 on either side, or just below 2pi; e.g. 6.2825 counts as
            // zero, but -2pi does not.
            if (Math.Abs(angle) < 0.001 || Math.Abs(Math.PI * 2 - angle) < 0.001)
            {
                return true;
            }
        }
        catch (Exception)
        {
        }

        return false;
    }

    public static double CurveAngle(this Curve oCurve1, Curve oCurve2)
    {
        // The result comes from AngleTo, so it lies in [0, pi] and ignores turning direction.
        XYZ vector1 = VectorUtils.GetVectorOfCurve(oCurve1);
        XYZ vector2 = VectorUtils.GetVectorOfCurve(oCurve2);
        return vector1.AngleTo(vector2);
    }

    public static double CurveAngle(Curve oCurve1, XYZ vec)
    {
        // Uses the chord from start point to end point, so for an arc this is not a tangent angle.
        return (CurveUtils.GetEndPoint(oCurve1, 1) - CurveUtils.GetEndPoint(oCurve1, 0)).AngleTo(vec);
    }

    public static double GetAngleWithHorizontalPlain(this Element element)
    {
        // Only straight location lines are measured; any other location gives null from the cast
        // and the method returns 0.
        Line line = LocationUtils.GetLocationCurveCurve(element) as Line;
        if (line is not null)
        {
            return GetAngleWithHorizontalPlain(line, false);
        }

        return 0d;
    }

    /// <summary>
    /// Elevation of a line above the horizontal in [0, pi/2]; with returnMinusValuesAlso, a line
    /// whose start is higher than its end gives a negative value.
    /// </summary>
    public static double GetAngleWithHorizontalPlain(this Curve line, bool returnMinusValuesAlso = false)
    {
        try
        {
            if (line is not null)
            {
                XYZ startPoint = CurveUtils.GetEndPoint(line, 0);
                XYZ endPoint = CurveUtils.GetEndPoint(line, 1);
                XYZ direction, lowerFlatPoint, upperFlatPoint;
                bool isDescending = false;
                // A Z difference under 0.001 counts as level, and the method returns 0 before any
                // normalising.
                if (Math.Abs(startPoint.Z - endPoint.Z) < 0.001)
                {
                    return 0d;
                }

                // The direction is oriented to point upward, and both end points are flattened to
                // Z = 0, so the angle does not depend on which end comes first.
                if (startPoint.Z < endPoint.Z)
                {
                    direction = (endPoint - startPoint).Normalize();
                    lowerFlatPoint = new XYZ(startPoint.X, startPoint.Y, 0d);
                    upperFlatPoint = new XYZ(endPoint.X, endPoint.Y, 0d);
                }
                else
                {
                    direction = (startPoint - endPoint).Normalize();
                    lowerFlatPoint = new XYZ(endPoint.X, endPoint.Y, 0d);
                    upperFlatPoint = new XYZ(startPoint.X, startPoint.Y, 0d);
                    isDescending = true;
                }

                // When the flattened end points coincide, the line is vertical and the horizontal
                // vector would be zero, so pi/2 is returned directly.
                if (Math.Abs(upperFlatPoint.DistanceTo(lowerFlatPoint)) < 0.001)
                {
                    return Math.PI / 2;
                }

                XYZ horizontal = (upperFlatPoint - lowerFlatPoint).Normalize();
                // Example: start (0,0,0) and end (1,0,1) give direction (0.707,0,0.707) and
                // horizontal (1,0,0), so the angle is pi/4; with the ends swapped and the flag
                // set, the result is -pi/4.
                double angle = direction.AngleTo(horizontal);
                if (returnMinusValuesAlso & isDescending)
                {
                    angle *= -1d;
                }

                return angle;
            }
        }
        catch (Exception)
        {
        }

        return 0d;
    }

    public static double GetAngleWithPlain(Element element, Plane plane)
    {
        // Same as the horizontal overload: only straight location lines are measured, and anything
        // else returns 0.
        Line line = LocationUtils.GetLocationCurveCurve(element) as Line;
        if (line is not null)
        {
            return GetAngleWithPlain(line, plane, false);
        }

        return 0d;
    }

    public static double GetAngleWithPlain(Line line, Plane plane, bool returnMinusValuesAlso = false)
    {
        try
        {
            if (line is not null)
            {
                XYZ startPoint = LineUtils.GetEndPoint(line, 0);
                XYZ endPoint = LineUtils.GetEndPoint(line, 1);
                // A level line measured against a plane whose normal is vertical in either
                // direction is treated as lying in the plane.
                if (Math.Abs(startPoint.Z - endPoint.Z) < 0.001 && VectorUtils.IsVectorsEqualAnySideByPointCompare(plane.Normal, XYZ.BasisZ, 0.0001))
                {
                    return 0d;
                }

                XYZ direction = line.Direction;
                XYZ directionOnPlane = VectorUtils.GetVectorOnPlane(direction, plane);
                // A direction perpendicular to the normal lies in the plane, so the angle is 0.
                if (VectorUtils.IsVectorsPerpendicular(direction, plane.Normal))
                {
                    return 0d;
                }

                // A zero in-plane vector means the line runs along the normal, so the angle is
                // pi/2.
                if (VectorUtils.IsVectorsEqualAnySideByPointCompare(directionOnPlane, XYZ.Zero, 0.0001))
                {
                    return Math.PI / 2;
                }

                double angle = direction.AngleTo(directionOnPlane);
                // The sign flips only when the flag is set and IsVectorPointingToSide, with
                // tolerance 0, reports that the direction is not on the normal's side.
                if (returnMinusValuesAlso && !VectorUtils.IsVectorPointingToSide(direction, plane.Normal, 0d))
                {
                    angle *= -1d;
                }

                return angle;
            }
        }
        catch (Exception)
        {
        }

        return 0d;
    }

    /// <summary>
    /// Unlike the other methods, failure is reported as null rather than 0: either vector null, or
    /// AngleTo throwing.
    /// </summary>
    public static double? GetAngleNullable(XYZ vector1, XYZ vector2)
    {
        {
            var withBlock = vector1;
            var withBlock1 = vector2;
            try
            {
                if (vector1 is not null && vector2 is not null)
                {
                    return withBlock.AngleTo(withBlock1);
                }
            }
            catch (Exception)
            {
            }
        }

        return null;
    }

    /// <summary>
    /// Any exception is caught and replaced by defaultValue; for example, a null vector1 throws on
    /// the instance call and returns the default.
    /// </summary>
    public static double GetAngle(this XYZ vector1, XYZ vector2, double defaultValue)
    {
        try
        {
            return vector1.AngleTo(vector2);
        }
        catch (Exception)
        {
        }

        return defaultValue;
    }

    /// <summary>
    /// Unsigned elevation of a direction above the XY plane, in [0, pi/2]; (1,0,1) and (1,0,-1)
    /// both give pi/4.
    /// </summary>
    public static double SlopeAngle(XYZ direction)
    {
        XYZ vector = direction.Normalize();
        XYZ horV = new(vector.X, vector.Y, 0d);
        // When the horizontal part of the unit vector is shorter than 0.01, the direction is
        // treated as vertical, and normalising a near-zero vector is avoided.
        if (horV.GetLength() < 0.01)
        {
            return Math.PI / 2d;
        }

        horV = horV.Normalize();
        return vector.AngleTo(horV);
    }

    public static bool SlopeAngleIs90Degrees(XYZ direction)
    {
        // Because of the 0.01 cutoff in SlopeAngle, nearly vertical directions also count as
        // exactly 90 degrees.
        if (Math.Abs(SlopeAngle(direction) - Math.PI / 2) < 0.0001)
        {
            return true;
        }

        return false;
    }

    public static double SlopeAngle(this Curve curve)
    {
        return SlopeAngle(CurveUtils.GetEndPoint(curve, 1) - CurveUtils.GetEndPoint(curve, 0));
    }

    /// <summary>
    ///     zwraca kąt o płaszczyźnie XY między dwiema lińiami
    /// </summary>
    public static double ConnectedLinesHorAngle(Curve oLineMain, Curve oLineOther, Document oDocument = null)
    {
        // The normal is world +Z, and the document is passed on only for the debug drawing.
        return ConnectedLinesHorAngleOnPlane(oLineMain, oLineOther, new XYZ(0, 0, 1), oDocument);
    }

    public static double ConnectedLinesHorAngleOnPlane(Curve oLineMain, Curve oLineOther, XYZ normal, Document oDocument = null)
    {
        if (oLineMain is null | oLineOther is null)
        {
            return 0d;
        }

        bool isLinked = false;
        bool lineLink0Main = false;
        bool lineLink0Other = false;
        bool lineLinkOtherIsFirst = false;
        // The four end-point pairings are tested in order with a 0.01 tolerance, and the first
        // match names the joint: isLinked marks main's start, lineLink0Main marks main's end,
        // lineLink0Other marks the other line's start, and lineLinkOtherIsFirst marks its end.
        if (CurveUtils.GetEndPoint(oLineMain, 0).DistanceTo(CurveUtils.GetEndPoint(oLineOther, 0)) < 0.01)
        {
            isLinked = true;
            lineLink0Other = true;
        }
        else if (CurveUtils.GetEndPoint(oLineMain, 0).DistanceTo(CurveUtils.GetEndPoint(oLineOther, 1)) < 0.01)
        {
            isLinked = true;
            lineLinkOtherIsFirst = true;
        }
        else if (CurveUtils.GetEndPoint(oLineMain, 1).DistanceTo(CurveUtils.GetEndPoint(oLineOther, 0)) < 0.01)
        {
            lineLink0Main = true;
            lineLink0Other = true;
        }
        else if (CurveUtils.GetEndPoint(oLineMain, 1).DistanceTo(CurveUtils.GetEndPoint(oLineOther, 1)) < 0.01)
        {
            lineLink0Main = true;
            lineLinkOtherIsFirst = true;
        }

        // Parsed as (no main flag) or (no other-line flag); each match sets one of each, so this
        // returns 0 exactly when the lines share no end point.
        if (!isLinked & !lineLink0Main | !lineLink0Other & !lineLinkOtherIsFirst)
        {
            return 0d;
        }

        XYZ vect1 = null;
        // Both vectors point away from the joint along their lines. Example: main (0,0,0)->(1,0,0)
        // and other (1,0,0)->(1,1,0) join at main's end, giving vect1 (-1,0,0) and vect2 (0,1,0).
        if (isLinked)
        {
            vect1 = CurveUtils.GetEndPoint(oLineMain, 1) - CurveUtils.GetEndPoint(oLineMain, 0);
        }
        else
        {
            // lineLink0Main
            vect1 = CurveUtils.GetEndPoint(oLineMain, 0) - CurveUtils.GetEndPoint(oLineMain, 1);
        }

        XYZ vect2 = null;
        if (lineLink0Other)
        {
            vect2 = CurveUtils.GetEndPoint(oLineOther, 1) - CurveUtils.GetEndPoint(oLineOther, 0);
        }
        else
        {
            vect2 = CurveUtils.GetEndPoint(oLineOther, 0) - CurveUtils.GetEndPoint(oLineOther, 1);
        }

        double angle = 0d;
        // The measuring order depends on the joint: from the other line to main when the joint is
        // main's start, otherwise from main to the other line. In the example above, (-1,0,0) to
        // (0,1,0) counterclockwise about Z is 3pi/2.
        if (isLinked)
        {
            angle = HorAngleOnPlane(vect2, vect1, normal, CurveUtils.GetEndPoint(oLineMain, 0), oDocument);
        }
        else
        {
            // lineLink0Main
            angle = HorAngleOnPlane(vect1, vect2, normal, CurveUtils.GetEndPoint(oLineMain, 1), oDocument);
        }

        // With a document, each vector is drawn from the joint, the normal is drawn from main's
        // start, and a modal message box shows the angle before the method returns.
        if (oDocument is not null)
        {
            if (isLinked)
            {
                DrawUtils.DrawVector(oDocument, CurveUtils.GetEndPoint(oLineMain, 0), vect1);
                DrawUtils.DrawVector(oDocument, CurveUtils.GetEndPoint(oLineMain, 0), vect2);
            }
            else
            {
                DrawUtils.DrawVector(oDocument, CurveUtils.GetEndPoint(oLineMain, 1), vect1);
                DrawUtils.DrawVector(oDocument, CurveUtils.GetEndPoint(oLineMain, 1), vect2);
            }

            DrawUtils.DrawVector(oDocument, CurveUtils.GetEndPoint(oLineMain, 0), normal);
            Interaction.MsgBox(angle);
        }

        return angle;
    }

    public static double HorAngleOnPlane(XYZ vectorFrom, XYZ vectorTo, XYZ normal, XYZ point = null, Document oDocument = null)
    {
        // Only a vector pointing straight up, with normalised Z within 0.01 of +1, returns 0; a
        // vector pointing straight down is measured.
        if (Math.Abs(vectorFrom.Normalize().Z - 1d) < 0.01)
        {
            return 0d;
        }

        if (Math.Abs(vectorTo.Normalize().Z - 1d) < 0.01)
        {
            return 0d;
        }

        XYZ vFrom = vectorFrom.Normalize();
        XYZ vTo = vectorTo.Normalize();
        XYZ planeNormal = normal.Normalize();
        // Counterclockwise from vFrom to vTo about the normalised normal, in [0, 2pi).
        double tAngfg = vFrom.AngleOnPlaneTo(vTo, planeNormal);
        if (point is not null & oDocument is not null)
        {
            // Vectors are drawn three times their unit length from point, and the angle is shown
            // in a message box.
            DrawUtils.DrawVector(oDocument, point, vFrom * 3d);
            DrawUtils.DrawVector(oDocument, point, vTo * 3d);
            DrawUtils.DrawVector(oDocument, point, planeNormal * 3d);
            Interaction.MsgBox(tAngfg);
        }

        return tAngfg;
    }

    /// <summary>
    /// AngleTo against both v2 and its negation folds the result to the angle between undirected
    /// lines, in [0, pi/2]; e.g. X and (-1,1,0) give 3pi/4 and pi/4, result pi/4.
    /// </summary>
    public static double GetMinAngle(this XYZ v1, XYZ v2)
    {
        double ang1 = v1.AngleTo(v2);
        double ang2 = v2.AngleTo(v1);
        double ang3 = v1.AngleTo(v2.Negate());
        double ang4 = v2.Negate().AngleTo(v1);
        var returnValue = new List<double>
        {
            ang1,
            ang2,
            ang3,
            ang4
        }.Min();

        return returnValue;
    }

    /// <summary>
    /// Folds the four counterclockwise angles to [0, pi/2]; e.g. v1=X, v2=(-1,1,0), normal Z give
    /// 3pi/4, 5pi/4, 7pi/4 and pi/4, result pi/4.
    /// </summary>
    public static double GetMinAngleOnPlane(XYZ v1, XYZ v2, XYZ planeNormal)
    {
        double ang1 = v1.AngleOnPlaneTo(v2, planeNormal);
        double ang2 = v2.AngleOnPlaneTo(v1, planeNormal);
        double ang3 = v1.AngleOnPlaneTo(v2.Negate(), planeNormal);
        double ang4 = v2.Negate().AngleOnPlaneTo(v1, planeNormal);
        var returnValue = new List<double>
        {
            ang1,
            ang2,
            ang3,
            ang4
        }.Min();

        return returnValue;
    }

    /// <summary>
    /// Both calls use AngleTo, so the result is the plain angle in [0, pi].
    /// </summary>
    public static double GetSmallestAngle(this XYZ v1, XYZ v2)
    {
        double ang1 = v1.AngleTo(v2);
        double ang2 = v2.AngleTo(v1);
        var returnValue = new List<double>
        {
            ang1,
            ang2
        }.Min();

        return returnValue;
    }

    /// <summary>
    /// Unlike the two-argument GetMinAngle, v2 is not negated, so the result lies in [0, pi] and
    /// opposite vectors give pi.
    /// </summary>
    public static double GetMinAngle(XYZ v1, XYZ v2, XYZ plane)
    {
        double ang1 = v1.AngleOnPlaneTo(v2, plane);
        double ang2 = v2.AngleOnPlaneTo(v1, plane);
        var returnValue = new List<double>
        {
            ang1,
            ang2
        }.Min();

        return returnValue;
    }

    public static double GetRealAngle(this XYZ v1, XYZ v2)
    {
        // A non-negative dot product means the angle is at most pi/2, so folding leaves it
        // unchanged. A negative one keeps the obtuse angle: X and (-1,1,0) give 3pi/4 here but
        // pi/4 from GetMinAngle.
        double i = v1.DotProduct(v2);
        if (i > 0d | DoubleUtilities.IsDoublesEqual(i, 0d))
        {
            return GetMinAngle(v1, v2);
        }

        double ang1 = v1.AngleTo(v2);
        double ang2 = v2.AngleTo(v1);
        var returnValue = new List<double>
        {
            ang1,
            ang2
        }.Min();

        return returnValue;
    }

    public static double GetRealAngleOnPlane(XYZ v1, XYZ v2, XYZ planeNormal)
    {
        // The test uses the full 3D dot product, not the projections. Example: v1=X, v2=(-1,1,0)
        // has dot -1, so the result is min(3pi/4, 5pi/4) = 3pi/4.
        double i = v1.DotProduct(v2);
        if (i > 0d | DoubleUtilities.IsDoublesEqual(i, 0d))
        {
            return GetMinAngleOnPlane(v1, v2, planeNormal);
        }

        double ang1 = v1.AngleOnPlaneTo(v2, planeNormal);
        double ang2 = v2.AngleOnPlaneTo(v1, planeNormal);
        var returnValue = new List<double>
        {
            ang1,
            ang2
        }.Min();

        return returnValue;
    }

    public static double GetMinSlopeWithSign(XYZ current, XYZ next)
    {
        // The size of the result is the folded angle in [0, pi/2]; only its sign is chosen below.
        double angle = GetMinAngle(current, next);
        XYZ normal = current.CrossProduct(next).Normalize();
        // The normal is current × next, or current × (-next) when IsVectorPointingToSide rejects
        // next; current and next must not be parallel for the cross product to have a direction.
        if (!VectorUtils.IsVectorPointingToSide(next, current, 0d))
        {
            normal = current.CrossProduct(next.Negate()).Normalize();
        }

        // Any angle2 above pi/2 makes the result negative. If the side check passes, angle2 is
        // their plain angle: X and (1,1,0) give normal +Z, angle2 pi/4 and result +pi/4.
        double angle2 = current.AngleOnPlaneTo(next, normal);
        if (angle2 > 0d & (angle2 > Math.PI / 2 || angle2 > Math.PI + Math.PI / 2))
        {
            angle = -angle;
        }

        return angle;
    }

    /// <summary>
    /// Same sign rule as GetMinSlopeWithSign, but the size comes from GetMinAngleOnPlane; null
    /// inputs or any exception give 0.
    /// </summary>
    public static double GetMinSlopeWithSignOnPlane(XYZ current, XYZ next, XYZ planeNormal)
    {
        double angle = 0d;
        try
        {
            if (current is not null && next is not null && planeNormal is not null)
            {
                angle = GetMinAngleOnPlane(current, next, planeNormal);
                XYZ normal = current.CrossProduct(next).Normalize();
                if (!VectorUtils.IsVectorPointingToSide(next, current, 0d))
                {
                    normal = current.CrossProduct(next.Negate()).Normalize();
                }

                double angle2 = current.AngleOnPlaneTo(next, normal);
                if (angle2 > 0d & (angle2 > Math.PI / 2 || angle2 > Math.PI + Math.PI / 2))
                {
                    angle = -angle;
                }
            }
        }
        catch
        {
        }

        return angle;
    }

    public static double GetMinSlopeWithSignOnPlaneXXX(XYZ currentDirection, XYZ cutPlaneNormal, XYZ measurePlaneNormal)
    {
        double angle = 0d;
        try
        {
            if (currentDirection is not null && cutPlaneNormal is not null && measurePlaneNormal is not null)
            {
                // The cross product of the two normals runs along the line where the cut plane
                // meets the measurement plane.
                var planeNormal = cutPlaneNormal.CrossProduct(measurePlaneNormal).Normalize();
                // A direction in the measurement plane perpendicular to currentDirection, reversed
                // by Negate.
                var beforeCutLineDir = currentDirection.CrossProduct(measurePlaneNormal).Normalize().Negate();
                // Taking the minimum against both senses of the intersection line gives a value in
                // [0, pi).
                angle = DoubleUtilities.GetMin(beforeCutLineDir.AngleOnPlaneTo(planeNormal, measurePlaneNormal),
                    beforeCutLineDir.AngleOnPlaneTo(planeNormal.Negate(), measurePlaneNormal));
                // Results up to pi/2 (by IsBetween) are made negative, and larger ones become pi -
                // angle, so the output size is at most pi/2.
                if (DoubleUtilities.IsBetween(angle, 0d, Math.PI / 2))
                {
                    angle = -angle;
                }
                else
                {
                    angle = Math.PI - angle;
                }
            }
        }
        catch
        {
        }

        return angle;
    }

    public static double GetMinSlopeWithSignOnPlaneV2(XYZ lcVec, XYZ cutPlaneNormal, XYZ hPlaneNormal)
    {
        double angle = 0d;
        try
        {
            if (lcVec is not null && cutPlaneNormal is not null && hPlaneNormal is not null)
            {
                // Both normals lie in the plane of hPlaneNormal, so the angle between them is
                // measured about that normal.
                var lc1Normal = lcVec.CrossProduct(hPlaneNormal).Normalize();
                var lc2Normal = cutPlaneNormal.CrossProduct(hPlaneNormal).Normalize();
                angle = DoubleUtilities.GetMin(lc1Normal.AngleOnPlaneTo(lc2Normal, hPlaneNormal),
                    lc1Normal.AngleOnPlaneTo(lc2Normal.Negate(), hPlaneNormal));
                // Here large angles become negative, the opposite of
                // GetMinSlopeWithSignOnPlaneXXX; e.g. 2pi/3 becomes -pi/3, while values up to pi/2
                // stay positive.
                if (!DoubleUtilities.IsBetween(angle, 0, Math.PI / 2))
                    angle = -(Math.PI - angle);
            }
        }
        catch
        {
        }

        return angle;
    }

    public static double GetFamilyRotateAngle(XYZ heightVector, FamilyInstance oFamilyInstance)
    {
        double angle = 0d;
        try
        {
            // Hand orientation and height vector are compared as copies with Z set to 0 by
            // GetXYZWithZ, so the result is an angle in plan view, in [0, pi].
            angle = PointUtils.GetXYZWithZ(oFamilyInstance.HandOrientation, 0)
                .AngleTo(PointUtils.GetXYZWithZ(heightVector, 0));
            // Example: a hand angle of pi/3 with facing within pi/2 of the height vector becomes
            // 5pi/3, then 5pi/3 - pi = 2pi/3 after the next step.
            if (PointUtils.GetXYZWithZ(oFamilyInstance.FacingOrientation, 0)
                    .AngleTo(PointUtils.GetXYZWithZ(heightVector, 0)) <= Math.PI / 2)
            {
                angle = Math.PI * 2 - angle;
            }

            // Any angle above pi/2 is shifted down by pi.
            if (angle > Math.PI / 2)
            {
                angle = -(Math.PI - angle);
            }

            // Results of pi or 2pi are reported as 0; a null instance throws inside the try and
            // also gives 0.
            if (DoubleUtilities.IsDoublesEqual(Math.PI * 2, angle) || DoubleUtilities.IsDoublesEqual(Math.PI, angle))
                angle = 0d;
        }
        catch
        {
        }

        return angle;
    }

    /// <summary>
    ///     angle is a multiple of 90 degree (0, 90, 180, 270), within 0.001 rad either side
    /// </summary>
    public static bool IsAnglePerpendicular(this double p)
    {
        try
        {
            // The % operator keeps the sign of p, so Abs is needed. Example: pi gives remainder
            // about 0, so true; 1.0 gives remainder 1.0, which is 0.57 short of pi/2, so false.
            double r = Math.Abs(p % (Math.PI * 0.5d));
            if (r < 0.001 || Math.PI * 0.5d - r < 0.001 || DoubleUtilities.IsDoublesEqual(Math.PI * 0.5d, p))
            {
                return true;
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// The tolerance comes from DoubleUtilities.IsDoublesEqual; -pi/2 and 3pi/2 do not match.
    /// </summary>
    public static bool IsAngle90(double angle)
    {
        return DoubleUtilities.IsDoublesEqual(angle, Math.PI * 0.5d);
    }

    public static bool IsAngle180(double angle)
    {
        return DoubleUtilities.IsDoublesEqual(angle, Math.PI);
    }

    /// <summary>
    /// Used by GetAngleOnPlane to snap full turns to 0.
    /// </summary>
    public static bool Is0Or360(this double angle)
    {
        return DoubleUtilities.IsDoublesEqual(angle, 0)
               || DoubleUtilities.IsDoublesEqual(angle, Math.PI * 2);
    }

    public static bool Is0Or180(double angle)
    {
        return DoubleUtilities.IsDoublesEqual(angle, 0)
               || DoubleUtilities.IsDoublesEqual(angle, Math.PI);
    }

    public static bool Is0Or180Or360(double angle)
    {
        return DoubleUtilities.IsDoublesEqual(angle, 0)
               || DoubleUtilities.IsDoublesEqual(angle, Math.PI)
               || DoubleUtilities.IsDoublesEqual(angle, Math.PI * 2);
    }

    public static bool Is0Angle90(double angle)
    {
        return DoubleUtilities.IsDoublesEqual(angle, 0)
               || DoubleUtilities.IsDoublesEqual(angle, Math.PI * 0.5d);
    }

    /// <summary>
    /// Compares the absolute difference, so 0.1 and pi + 0.1 count as parallel directions in either
    /// order.
    /// </summary>
    public static bool IsAngleDifference0Or180(double angle1, double angle2)
    {
        double difference = Math.Abs(angle1 - angle2);
        return DoubleUtilities.IsDoublesEqual(difference, 0)
               || DoubleUtilities.IsDoublesEqual(difference, Math.PI);
    }

    public static bool IsAngle90OrMore(this double angle)
    {
        // The comparison against pi/2 goes through DoubleUtilities.IsMoreOrEqual, so values within
        // its tolerance below pi/2 may also count.
        return DoubleUtilities.IsMoreOrEqual(angle, Math.PI * 0.5d);

    }

    /// <summary>Degrees to radians: 90 gives pi/2.</summary>
    public static double ToRadians(this double degrees) => degrees * Math.PI / 180.0;

    /// <summary>Degrees to radians: 90 gives pi/2.</summary>
    public static double ToRadians(this int degrees) => degrees * Math.PI / 180.0;
}
