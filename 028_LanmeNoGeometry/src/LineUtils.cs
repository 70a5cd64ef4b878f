/*
 * Static helpers for Revit `Line` objects. They build, reshape, compare, measure and trim lines,
 * and collect lines from element geometry. Most methods that produce a line end in `NewLine`,
 * which checks the length against the shared static `ShortCurveTolerance`. Because of that, they
 * return null for a zero-length or too-short result instead of throwing. Many methods also catch
 * every exception and fall back to null, false, `TriState.UseDefault`, `LineConection.Undefined`,
 * an empty list or the input line. Callers must therefore check results rather than expect errors.
 * `ShortCurveTolerance` starts at 0 until it is assigned, so until then only zero-length lines are
 * rejected.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Geometry;

public static class LineUtils
{
    /// <summary>
    /// Shared minimum length used by `NewLine` for bound lines; a bound line shorter than this
    /// yields null. It is never set in this class, and the `MinimalCurveLength` helpers read the
    /// application's value without storing it here.
    /// </summary>
    public static double ShortCurveTolerance;

    /// <summary>
    /// Hashes the text of the start point followed by the end point. Lines whose endpoints format
    /// to the same strings hash alike, but a reversed copy usually hashes differently because the
    /// order of the concatenation changes. If reading or formatting the endpoints throws, the
    /// object's own hash is used.
    /// </summary>
    public static int GetHashCode(Line obj)
    {
        try
        {
            return (GetEndPoint(obj, 0).ToString() + GetEndPoint(obj, 1).ToString()).GetHashCode();
        }
        catch
        {
        }
        return obj.GetHashCode();
    }

    public static XYZ GetEndPoint(Line line, int index)
    {
        return CurveUtils.GetEndPoint(line, index);
    }

    /// <summary>
    /// Central factory. In bound mode the second point is an end point and the segment must be
    /// non-zero and at least `ShortCurveTolerance` long (equality within `IsDoublesEqual` counts).
    /// In unbound mode the second argument is a direction. Null inputs, a length check that fails,
    /// or an exception from the Revit factory all give null.
    /// </summary>
    public static Line NewLine(XYZ point, XYZ endOrDirection, bool isFinite = true)
    {
        Line result = null;
        try
        {
            if (point != null && endOrDirection != null)
            {
                if (isFinite)
                {
                    double length = point.DistanceTo(endOrDirection);
                    // The zero test comes first so a degenerate line is refused even while
                    // `ShortCurveTolerance` is still 0. With the tolerance at 0.01, a length of
                    // 0.005 fails and 0.01 passes.
                    if (!DoubleUtilities.IsDoublesEqual(length, 0.0) && (length > ShortCurveTolerance || DoubleUtilities.IsDoublesEqual(length, ShortCurveTolerance)))
                    {
                        result = Line.CreateBound(point, endOrDirection);
                    }
                }
                else
                {
                    result = Line.CreateUnbound(point, endOrDirection);
                }
            }
        }
        catch
        {
        }
        return result;
    }

    public static Line NewLineUnbound(this XYZ point, XYZ direction)
    {
        return NewLine(point, direction, false);
    }

    public static Line NewLineBound(XYZ point, XYZ endPoint)
    {
        return NewLine(point, endPoint, true);
    }

    /// <summary>
    /// Centres the segment on `point`, with half of `direction * totalLength` on each side. For
    /// example, point (0,0,0), unit direction (1,0,0) and length 4 give (-2,0,0) to (2,0,0). A
    /// non-unit direction scales the result accordingly.
    /// </summary>
    public static Line NewLineBoundFromMidPoint(XYZ point, XYZ direction, double totalLength)
    {
        return NewLine(point + direction.Negate() * totalLength / 2.0, point + direction * totalLength / 2.0, true);
    }

    public static XYZ GetLineMiddle(this Line line)
    {
        return PointUtils.GetLineMiddle(GetEndPoint(line, 0), GetEndPoint(line, 1));
    }

    /// <summary>
    /// Flattens both ends to the same Z. A vertical line collapses to a point, so `NewLine` returns
    /// null for it.
    /// </summary>
    public static Line MoveLineToSameLevel(Line line, double elevetion)
    {
        XYZ start = new XYZ(GetEndPoint(line, 0).X, GetEndPoint(line, 0).Y, elevetion);
        XYZ end = new XYZ(GetEndPoint(line, 1).X, GetEndPoint(line, 1).Y, elevetion);
        return NewLine(start, end, true);
    }

    /// <summary>
    /// Pushes each end outward along the segment's own axis, and negative amounts pull it inward.
    /// Both new points are computed from the original pair before either ref is written, so the
    /// second offset still uses the untouched start. For example, (0,0,0)-(10,0,0) with 1 and 2
    /// becomes (-1,0,0)-(12,0,0).
    /// </summary>
    public static void LengthenLine(ref XYZ pStart, ref XYZ pEnd, double lengthenStart, double lengthenEnd)
    {
        XYZ newStart = pStart + (pStart - pEnd).Normalize() * lengthenStart;
        XYZ newEnd = pEnd + (pEnd - pStart).Normalize() * lengthenEnd;
        pStart = newStart;
        pEnd = newEnd;
    }

    public static Line LengthenLine(this Line sourceLine, double lengthen)
    {
        return LengthenLine(sourceLine, lengthen, lengthen);
    }

    /// <summary>
    /// Applies the ref overload to copies of the endpoints and rebuilds the line, so shortening
    /// below the tolerance returns null.
    /// </summary>
    public static Line LengthenLine(this Line sourceLine, double lengthenStart, double lengthenEnd)
    {
        XYZ pStart = GetEndPoint(sourceLine, 0);
        XYZ pEnd = GetEndPoint(sourceLine, 1);
        LengthenLine(ref pStart, ref pEnd, lengthenStart, lengthenEnd);
        return NewLineBound(pStart, pEnd);
    }

    /// <summary>
    /// Replaces whichever endpoint is nearer to `oPoint`, and on a tie the end is replaced. The
    /// point is not required to lie on the line, so the result can change direction as well as
    /// length.
    /// </summary>
    public static Line LengthenLineToPoint(this Line oLine, XYZ oPoint)
    {
        XYZ start = GetEndPoint(oLine, 0);
        XYZ end = GetEndPoint(oLine, 1);
        if (start.DistanceTo(oPoint) < end.DistanceTo(oPoint))
        {
            start = oPoint;
        }
        else
        {
            end = oPoint;
        }
        return NewLineBound(start, end);
    }

    /// <summary>
    /// Translates both endpoints by the same vector. The result is rebuilt through `NewLine`, so it
    /// is a new bound line subject to the length check.
    /// </summary>
    public static Line MoveLine(this Line sourceline, XYZ dv)
    {
        XYZ start = CurveUtils.GetEndPoint(sourceline, 0) + dv;
        XYZ end = CurveUtils.GetEndPoint(sourceline, 1) + dv;
        return NewLine(start, end, true);
    }

    public static Line MoveLine(Line sourceline, double dx, double dy, double dz)
    {
        XYZ dv = new XYZ(dx, dy, dz);
        return MoveLine(sourceline, dv);
    }

    /// <summary>
    /// Turns a bound line into an unbound one through its start point, using the normalised
    /// start-to-end direction. Null or already unbound input is returned as it is.
    /// </summary>
    public static Line MakeLineUnbound(this Line line)
    {
        if (line?.IsBound == true)
        {
            XYZ start = CurveUtils.GetEndPoint(line, 0);
            XYZ direction = (CurveUtils.GetEndPoint(line, 1) - start).Normalize();
            return NewLine(start, direction, false);
        }
        return line;
    }

    /// <summary>
    /// Rounds each coordinate to `roudTo` decimal places with the default `Math.Round` mode (half
    /// to even). Ends that round to the same point, or to a segment below the tolerance, give null,
    /// as do exceptions.
    /// </summary>
    public static Line GetLineWithRoundedEndPointCordinates(Line line, int roudTo)
    {
        Line result = null;
        try
        {
            XYZ start = GetEndPoint(line, 0);
            XYZ end = GetEndPoint(line, 1);
            if (start != null && end != null)
            {
                XYZ roundedStart = new XYZ(Math.Round(start.X, roudTo), Math.Round(start.Y, roudTo), Math.Round(start.Z, roudTo));
                XYZ roundedEnd = new XYZ(Math.Round(end.X, roudTo), Math.Round(end.Y, roudTo), Math.Round(end.Z, roudTo));
                result = NewLine(roundedStart, roundedEnd, true);
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Keeps the start point and drops the end to the start's Z, giving the horizontal projection.
    /// A vertical line yields null.
    /// </summary>
    public static Line GetHorizontalLineFromStartPoint(Line line)
    {
        XYZ start = GetEndPoint(line, 0);
        XYZ end = GetEndPoint(line, 1);
        XYZ horizontalStart = new XYZ(start.X, start.Y, start.Z);
        XYZ horizontalEnd = new XYZ(end.X, end.Y, start.Z);
        return NewLineBound(horizontalStart, horizontalEnd);
    }

    /// <summary>
    /// Vertical means the ends differ by less than 0.001 in both X and Y. A very short line of any
    /// orientation therefore also counts as vertical. `UseDefault` is returned only when reading
    /// the endpoints throws.
    /// </summary>
    public static TriState IsLineVertical(this Line line)
    {
        try
        {
            XYZ start = GetEndPoint(line, 0);
            XYZ end = GetEndPoint(line, 1);
            if (Math.Abs(start.X - end.X) < 0.001 && Math.Abs(start.Y - end.Y) < 0.001)
            {
                return TriState.True;
            }
            return TriState.False;
        }
        catch (Exception)
        {
        }
        return TriState.UseDefault;
    }

    /// <summary>
    /// Same test as `IsLineVertical`, but an exception maps to false instead of a third state.
    /// </summary>
    public static bool IsVertical(this Line line)
    {
        try
        {
            XYZ start = GetEndPoint(line, 0);
            XYZ end = GetEndPoint(line, 1);
            if (Math.Abs(start.X - end.X) < 0.001 && Math.Abs(start.Y - end.Y) < 0.001)
            {
                return true;
            }
            return false;
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Perpendicular when the dot product of the two curve vectors from
    /// `VectorUtils.GetVectorOfCurve` equals 0 under `IsDoublesEqual`. Any exception gives false.
    /// </summary>
    public static bool IsLinesPerpendicular(Line line, Curve wallLc)
    {
        try
        {
            XYZ lineVector = VectorUtils.GetVectorOfCurve(line);
            XYZ wallVector = VectorUtils.GetVectorOfCurve(wallLc);
            if (DoubleUtilities.IsDoublesEqual(lineVector.DotProduct(wallVector), 0.0))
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
    /// Extension form of the same dot-product test, accepting any two curves.
    /// </summary>
    public static bool IsLinesPerpendicular(this Curve curve1, Curve curve2)
    {
        try
        {
            XYZ vector1 = VectorUtils.GetVectorOfCurve(curve1);
            XYZ vector2 = VectorUtils.GetVectorOfCurve(curve2);
            if (DoubleUtilities.IsDoublesEqual(vector1.DotProduct(vector2), 0.0))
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
    /// Unit directions come from the endpoints for bound lines, or from evaluating raw parameters 0
    /// and 1 for unbound lines. The lines count as parallel when the squared length of the cross
    /// product (sin² of the angle) is below 0.001. That accepts angles up to about 1.8 degrees, and
    /// opposite directions count as parallel.
    /// </summary>
    public static bool IsLinesParallel(this Line line1, Line line2)
    {
        try
        {
            XYZ vector1 = null;
            vector1 = ((!line1.IsBound) ? ((line1.Evaluate(1.0, false) - line1.Evaluate(0.0, false)).Normalize()) : (CurveUtils.GetEndPoint(line1, 1) - CurveUtils.GetEndPoint(line1, 0)).Normalize());
            XYZ vector2 = null;
            vector2 = ((!line2.IsBound) ? ((line2.Evaluate(1.0, false) - line2.Evaluate(0.0, false)).Normalize()) : (CurveUtils.GetEndPoint(line2, 1) - CurveUtils.GetEndPoint(line2, 0)).Normalize());
            vector1.CrossProduct(vector2).GetLength();
            if (Math.Abs(Math.Pow(vector1.CrossProduct(vector2).GetLength(), 2.0)) < 0.001)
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
    /// Equal means both endpoints of `line1` lie within 0.001 of their projections on `line2`, and
    /// each endpoint of `line2` matches one of those projections. Reversed copies of the same
    /// segment are therefore equal. A segment that only lies along part of the other is not.
    /// </summary>
    public static bool AreLinesEqual(this Line line1, Line line2)
    {
        try
        {
            XYZ start = GetEndPoint(line1, 0);
            XYZ end = GetEndPoint(line1, 1);
            XYZ projectedStart = ProjectionUtils.GetPointProjected(line2, start);
            XYZ projectedEnd = ProjectionUtils.GetPointProjected(line2, end);
            if (start.DistanceTo(projectedStart) < 0.001 && end.DistanceTo(projectedEnd) < 0.001 && (GetEndPoint(line2, 0).DistanceTo(projectedStart) < 0.001 || GetEndPoint(line2, 0).DistanceTo(projectedEnd) < 0.001) && (GetEndPoint(line2, 1).DistanceTo(projectedStart) < 0.001 || GetEndPoint(line2, 1).DistanceTo(projectedEnd) < 0.001))
            {
                return true;
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Merges two lines into one only when they share an endpoint (within 0.001) and are collinear.
    /// Collinear here means an angle within 0.001 rad of 0 or π. Otherwise the result is null.
    /// </summary>
    public static Line GetLineConsolidated(Line line1, Line line2)
    {
        try
        {
            XYZ commonPoint = GetCommonPoint(line1, line2);
            if (commonPoint == null)
            {
                return null;
            }

            XYZ vector1 = VectorUtils.GetVectorOfCurve(line1);
            XYZ vector2 = VectorUtils.GetVectorOfCurve(line2);
            double angle = vector1.AngleTo(vector2);
            if (angle > 0.001 && Math.Abs(Math.PI - angle) > 0.001)
            {
                return null;
            }
            XYZ line1Start = GetEndPoint(line1, 0);
            XYZ line1End = GetEndPoint(line1, 1);
            XYZ line2Start = GetEndPoint(line2, 0);
            XYZ line2End = GetEndPoint(line2, 1);
            List<XYZ> points = new List<XYZ>
            {
                line1Start,
                line1End,
                line2Start,
                line2End
            };
            // Orders the four endpoints by `GetDistanceByVector` from the common point along
            // `line1`'s vector. The first and last in that order become the ends of the merged
            // line.
            var sortedPoints = (from a in (from point in points
                                     select new { point, dist = commonPoint.GetDistanceByVector(point, vector1) }).OrderBy(a => a.dist)
                          select new { a.point, a.dist }).ToList();
            XYZ pStart = sortedPoints[0].point;
            XYZ pEnd = sortedPoints[sortedPoints.Count - 1].point;
            Line consolidated = NewLineBound(pStart, pEnd);
            // Final guard: every original endpoint must lie within 0.001 of the merged line, or
            // the merge is rejected with null.
            foreach (XYZ item in points)
            {
                if (ProjectionUtils.GetPointProjected(consolidated, item).DistanceTo(item) > 0.001)
                {
                    return null;
                }
            }
            return consolidated;
        }
        catch (Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// Compares endpoints in a fixed order (start-start, start-end, end-start, end-end) within
    /// 0.001 and returns the matching point of `line1`. If both ends coincide, as with a reversed
    /// copy, the first match gives `line1`'s start. Null means there is no shared endpoint.
    /// </summary>
    public static XYZ GetCommonPoint(Line line1, Line line2)
    {
        try
        {
            XYZ line1Start = GetEndPoint(line1, 0);
            XYZ line1End = GetEndPoint(line1, 1);
            XYZ line2Start = GetEndPoint(line2, 0);
            XYZ line2End = GetEndPoint(line2, 1);
            if (line1Start.DistanceTo(line2Start) < 0.001)
            {
                return line1Start;
            }
            if (line1Start.DistanceTo(line2End) < 0.001)
            {
                return line1Start;
            }
            if (line1End.DistanceTo(line2Start) < 0.001)
            {
                return line1End;
            }
            if (line1End.DistanceTo(line2End) < 0.001)
            {
                return line1End;
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// Returns the point that Revit's `Curve.Project` finds on the line nearest to `point`, or null
    /// when the projection gives nothing.
    /// </summary>
    public static XYZ GetPointOnLine(Line line, XYZ point)
    {
        XYZ result = null;
        IntersectionResult intersectionResult = line.Project(point);
        if (intersectionResult != null && intersectionResult.XYZPoint != null)
        {
            result = intersectionResult.XYZPoint;
        }
        return result;
    }

    public static List<Line> GetLinesAll(Element oElement, bool includeNotVisible = false)
    {
        Transform t;
        return GetLinesAll(oElement, out t, includeNotVisible);
    }

    /// <summary>
    /// Collects top-level lines and the lines one level inside each geometry instance. Deeper
    /// instances are not opened, and symbol lines are added as the helper returns them, without a
    /// transform applied here. `t` is reset before each instance, so on return it holds what the
    /// helper left for the last instance visited. Any exception stops the walk and returns the
    /// lines gathered so far.
    /// </summary>
    public static List<Line> GetLinesAll(Element oElement, out Transform t, bool includeNotVisible = false)
    {
        t = null;
        List<Line> list = new List<Line>();
        try
        {
            GeometryElement geomElem = oElement.GetGeometryElement(null, true, includeNotVisible, ViewDetailLevel.Fine, null);
            if (geomElem != null)
            {
                foreach (GeometryObject item in geomElem)
                {
                    if (item is Line)
                    {
                        Line line = (Line)item;
                        if (line != null)
                        {
                            list.Add(line);
                        }
                    }
                    if (!(item is GeometryInstance))
                    {
                        continue;
                    }
                    t = null;
                    GeometryElement symbolGeometry = item.GetSymbolGeometryElementFromGeometryInstance(ref t);
                    if (!(symbolGeometry != null))
                    {
                        continue;
                    }
                    foreach (GeometryObject symbolItem in symbolGeometry)
                    {
                        if (symbolItem is Line)
                        {
                            Line symbolLine = (Line)symbolItem;
                            if (symbolLine != null)
                            {
                                list.Add(symbolLine);
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }
        return list;
    }

    /// <summary>
    /// Pairs each line with a transform. The element geometry is read with the given view, or with
    /// none when `view` is null.
    /// </summary>
    public static List<Tuple<Line, Transform>> GetLinesAntTransformsAll(this Element oElement, out Transform t, bool includeNotVisible = false, View view = null)
    {
        return GetLinesAntTransformsAll(oElement.GetGeometryElement(null, true, includeNotVisible, ViewDetailLevel.Fine, view), out t);
    }

    public static List<Tuple<Line, Transform>> GetLinesAntTransformsAll(Element oElement, View view, out Transform t, bool includeNotVisible = false)
    {
        return GetLinesAntTransformsAll(oElement.GetGeometryElement(null, true, includeNotVisible, ViewDetailLevel.Fine, view), out t);
    }

    /// <summary>
    /// Top-level lines get `Transform.Identity`. Lines inside an instance all share the `t` the
    /// helper produced for that instance, with identity substituted when it stays null. As in
    /// `GetLinesAll`, the out `t` ends as the last instance's value. Unlike that method, this walk
    /// has no try/catch.
    /// </summary>
    private static List<Tuple<Line, Transform>> GetLinesAntTransformsAll(GeometryElement oGeometry, out Transform t)
    {
        t = null;
        List<Tuple<Line, Transform>> list = new List<Tuple<Line, Transform>>();
        if (oGeometry != null)
        {
            foreach (GeometryObject item in oGeometry)
            {
                if (item is Line)
                {
                    Line line = (Line)item;
                    if (line != null)
                    {
                        list.Add(new Tuple<Line, Transform>(line, Transform.Identity));
                    }
                }
                if (!(item is GeometryInstance))
                {
                    continue;
                }
                t = null;
                GeometryElement symbolGeometry = item.GetSymbolGeometryElementFromGeometryInstance(ref t);
                if (!(symbolGeometry != null))
                {
                    continue;
                }
                foreach (GeometryObject symbolItem in symbolGeometry)
                {
                    if (symbolItem is Line)
                    {
                        Line symbolLine = (Line)symbolItem;
                        if (symbolLine != null)
                        {
                            if (t == null)
                            {
                                t = Transform.Identity;
                            }
                            list.Add(new Tuple<Line, Transform>(symbolLine, t));
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Orients the line so it rises from start to end. Equal Z falls into the else branch, so a
    /// horizontal line always comes back with its ends swapped.
    /// </summary>
    public static Line MakeLineUpward(Line line)
    {
        XYZ start = GetEndPoint(line, 0);
        XYZ end = GetEndPoint(line, 1);
        Line result = null;
        if (start.Z < end.Z)
        {
            result = NewLineBound(start, end);
        }
        else
        {
            result = NewLineBound(end, start);
        }
        return result;
    }

    /// <summary>
    /// Bound lines get their endpoints swapped. Unbound lines keep the point at raw parameter 0 and
    /// negate the direction. Null input or any exception gives null.
    /// </summary>
    public static Line ReverseLine(this Line line)
    {
        try
        {
            if (line != null)
            {
                if (line.IsBound)
                {
                    XYZ pStart = GetEndPoint(line, 0);
                    return NewLineBound(GetEndPoint(line, 1), pStart);
                }
                return NewLineUnbound(line.Evaluate(0.0, false), line.Direction.Negate());
            }
            return null;
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Smallest of the four endpoint-to-endpoint distances. It measures how close the ends are, not
    /// the gap between the curve bodies.
    /// </summary>
    public static double Distance(Curve oLine1, Curve oLine2)
    {
        XYZ line1Start = CurveUtils.GetEndPoint(oLine1, 0);
        XYZ line1End = CurveUtils.GetEndPoint(oLine1, 1);
        XYZ line2Start = CurveUtils.GetEndPoint(oLine2, 0);
        XYZ line2End = CurveUtils.GetEndPoint(oLine2, 1);
        return Math.Min(Math.Min(Math.Min(line1Start.DistanceTo(line2Start), line1Start.DistanceTo(line2End)), line1End.DistanceTo(line2Start)), line1End.DistanceTo(line2End));
    }

    /// <summary>
    /// Distance between the two lines treated as infinite, using |(d1 × d2) · (p2 − p1)| / |d1 ×
    /// d2|. For example, the X axis through the origin and a Y-direction line through (0,0,3) give
    /// cross (0,0,1), dot 3, distance 3. When the directions are parallel the cross product is
    /// zero, so it measures from `line2`'s start to an unbound copy of `line1` instead.
    /// </summary>
    public static double Distance3D(Line line1, Line line2)
    {
        XYZ point1 = line1.GetEndPoint(0);
        XYZ point2 = line2.GetEndPoint(0);
        XYZ direction1 = line1.Direction;
        XYZ direction2 = line2.Direction;
        XYZ crossProduct = direction1.CrossProduct(direction2);
        double length = crossProduct.GetLength();
        if (DoubleUtilities.IsZero(length))
        {
            return Line.CreateUnbound(line1.GetEndPoint(0), line1.Direction).Distance(line2.GetEndPoint(0));
        }
        return Math.Abs(crossProduct.DotProduct(point2 - point1) / length);
    }

    /// <summary>
    /// Z component of the 2D cross product of start→end and start→point, ignoring Z. A positive
    /// value means the point is left of the direction of travel, negative means right, and zero
    /// means collinear. For example, line (0,0)-(1,0) and point (0,1) give 1, which is left.
    /// </summary>
    public static double PointSide(Line line, XYZ point2D)
    {
        XYZ start = line.GetEndPoint(0);
        XYZ end = line.GetEndPoint(1);
        return (end.X - start.X) * (point2D.Y - start.Y) - (end.Y - start.Y) * (point2D.X - start.X);
    }

    /// <summary>
    /// Reports which end of `mainLine` touches either end of `oLine2`, within 0.0001. The start is
    /// tested first, so a line touching at both ends reports `Start`. Null input, no contact or an
    /// exception gives `Undefined`.
    /// </summary>
    public static LineConection IsConectedOnEnd(this Curve mainLine, Curve oLine2)
    {
        LineConection result = LineConection.Undefined;
        if (mainLine != null && oLine2 != null)
        {
            try
            {
                XYZ mainStart = CurveUtils.GetEndPoint(mainLine, 0);
                XYZ mainEnd = CurveUtils.GetEndPoint(mainLine, 1);
                XYZ otherStart = CurveUtils.GetEndPoint(oLine2, 0);
                XYZ otherEnd = CurveUtils.GetEndPoint(oLine2, 1);
                if (mainStart.DistanceTo(otherStart) < 0.0001 || DoubleUtilities.IsDoublesEqual(mainStart.DistanceTo(otherStart), 0.0) || mainStart.DistanceTo(otherEnd) < 0.0001 || DoubleUtilities.IsDoublesEqual(mainStart.DistanceTo(otherEnd), 0.0))
                {
                    result = LineConection.Start;
                }
                else if (mainEnd.DistanceTo(otherStart) < 0.0001 || DoubleUtilities.IsDoublesEqual(mainEnd.DistanceTo(otherStart), 0.0) || mainEnd.DistanceTo(otherEnd) < 0.0001 || DoubleUtilities.IsDoublesEqual(mainEnd.DistanceTo(otherEnd), 0.0))
                {
                    result = LineConection.End;
                }
            }
            catch
            {
            }
        }
        return result;
    }

    /// <summary>
    /// The right-hand side is `direction × normal`, and the method reports whether it points
    /// downward (negative Z). For example, direction (1,0,0) with normal (0,1,0) gives (0,0,1), so
    /// the result is false.
    /// </summary>
    public static bool RightOfLineIsDownward(Line line, XYZ normal)
    {
        XYZ direction = (GetEndPoint(line, 1) - GetEndPoint(line, 0)).Normalize();
        XYZ midPoint = (GetEndPoint(line, 0) + GetEndPoint(line, 1)) / 2.0;
        XYZ rightVector = direction.CrossProduct(normal).Normalize();
        return rightVector.Z < 0.0;
    }

    /// <summary>
    /// Intersects unbound copies of both lines. Revit reports a single crossing of unbound lines as
    /// `Overlap`. Each line's nearer endpoint is then moved to the crossing point, so both refs are
    /// replaced together. Parallel lines leave both refs untouched.
    /// </summary>
    public static void ConnectLines(ref Line oLine1, ref Line oLine2)
    {
        Line unbound1 = MakeLineUnbound(oLine1);
        Line unbound2 = MakeLineUnbound(oLine2);
        if (unbound1.Intersect(unbound2, out IntersectionResultArray results) == SetComparisonResult.Overlap)
        {
            XYZ intersection = results[0].XYZPoint;
            oLine1 = LengthenLineToPoint(oLine1, intersection);
            oLine2 = LengthenLineToPoint(oLine2, intersection);
        }
    }

    /// <summary>
    /// Reads the tolerance from the application and does not update the static
    /// `ShortCurveTolerance` field.
    /// </summary>
    public static double MinimalCurveLength(UIApplication uiApp)
    {
        return MinimalCurveLength(uiApp.Application);
    }

    public static double MinimalCurveLength(Autodesk.Revit.ApplicationServices.Application application)
    {
        return application.ShortCurveTolerance;
    }

    public static bool IsLineLengthValid(UIApplication uiApp, double length)
    {
        return IsLineLengthValid(uiApp.Application, length);
    }

    /// <summary>
    /// Valid when `length` is at least the application's short-curve tolerance, with equality
    /// judged by `IsDoublesEqual`. This matches the test `NewLine` applies against the static
    /// field, minus its separate zero check.
    /// </summary>
    public static bool IsLineLengthValid(Autodesk.Revit.ApplicationServices.Application application, double length)
    {
        return DoubleUtilities.IsDoublesEqual(application.ShortCurveTolerance, length) || length > application.ShortCurveTolerance;
    }

    /// <summary>
    /// Flips the line when its vector points against `directionForCurve` (negative dot product). A
    /// perpendicular direction, with a dot product of 0, leaves it as it is.
    /// </summary>
    public static Line MakeLineGoDirection(this Line line, XYZ directionForCurve)
    {
        if (line != null && line.GetVectorOfCurve().DotProduct(directionForCurve) < 0.0)
        {
            line = NewLineBound(CurveUtils.GetEndPoint(line, 1), CurveUtils.GetEndPoint(line, 0));
        }
        return line;
    }

    /// <summary>
    /// Without caller options it requests references, non-visible objects and fine detail.
    /// Top-level lines are paired with identity. Lines from each instance's `GetSymbolGeometry`,
    /// which are in symbol coordinates, are paired with that instance's `Transform`. The tuple
    /// order is (Transform, Line), the reverse of `GetLinesAntTransformsAll`.
    /// </summary>
    public static List<Tuple<Transform, Line>> GetLinesFromElementGeometry(Element oElement, Options opt = null)
    {
        List<Tuple<Transform, Line>> list = new List<Tuple<Transform, Line>>();
        if (opt == null)
        {
            opt = oElement.Document.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = true;
            opt.IncludeNonVisibleObjects = true;
            opt.DetailLevel = ViewDetailLevel.Fine;
        }
        GeometryElement geometryElement = oElement.get_Geometry(opt);
        if (geometryElement != null)
        {
            foreach (GeometryObject item in geometryElement)
            {
                if (item is Line)
                {
                    list.Add(new Tuple<Transform, Line>(Transform.Identity, item as Line));
                }
                if (!(item is GeometryInstance))
                {
                    continue;
                }
                GeometryInstance instance = (GeometryInstance)item;
                GeometryElement symbolGeometry = instance.GetSymbolGeometry();
                if (!(symbolGeometry != null))
                {
                    continue;
                }
                foreach (GeometryObject symbolItem in symbolGeometry)
                {
                    if (symbolItem is Line)
                    {
                        Line symbolLine = (Line)symbolItem;
                        list.Add(new Tuple<Transform, Line>(instance.Transform, symbolLine));
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Projects `line2`'s endpoints onto the plane through `line1`'s start with the given normal.
    /// It sorts all four points with `XYZ_ByDirectionComparer` along `line1`'s vector and spans the
    /// first to the last. Overlap is not required, so a gap between the lines is bridged. Unbound
    /// or null input, or an exception, gives null.
    /// </summary>
    public static Line JoinLines(this Line line1, Line line2, XYZ planeNormalLinesLiesOn)
    {
        try
        {
            if (line1 != null && line2 != null && line1.IsBound && line2.IsBound)
            {
                Plane inPlane = PlaneUtils.NewPlane(planeNormalLinesLiesOn, CurveUtils.GetEndPoint(line1, 0));
                List<XYZ> list = new List<XYZ>
                {
                    CurveUtils.GetEndPoint(line1, 0),
                    CurveUtils.GetEndPoint(line1, 1),
                    ProjectionUtils.PointProjectionOnPlane(inPlane, CurveUtils.GetEndPoint(line2, 0)),
                    ProjectionUtils.PointProjectionOnPlane(inPlane, CurveUtils.GetEndPoint(line2, 1))
                };
                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(line1.GetVectorOfCurve());
                list.Sort(comparer);
                return NewLineBound(list.First(), list.Last());
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Projects each endpoint of `right` onto `left`. It reports overlap as soon as one projection
    /// exists and differs from both ends of `left`. Lines that meet only end to end therefore do
    /// not count.
    /// </summary>
    public static bool IsLinesOverlappingVirtually(Line left, Line right)
    {
        if (left != null && right != null)
        {
            XYZ leftStart = CurveUtils.GetEndPoint(left, 0);
            XYZ leftEnd = CurveUtils.GetEndPoint(left, 1);
            XYZ rightStart = CurveUtils.GetEndPoint(right, 0);
            XYZ rightEnd = CurveUtils.GetEndPoint(right, 1);
            XYZ projectedRightStart = ProjectionUtils.GetPointProjected(left, rightStart);
            if (projectedRightStart != null && !PointUtils.IsTwoPointsEqual(projectedRightStart, leftStart) && !PointUtils.IsTwoPointsEqual(projectedRightStart, leftEnd))
            {
                return true;
            }
            XYZ projectedRightEnd = ProjectionUtils.GetPointProjected(left, rightEnd);
            if (projectedRightEnd != null && !PointUtils.IsTwoPointsEqual(projectedRightEnd, leftStart) && !PointUtils.IsTwoPointsEqual(projectedRightEnd, leftEnd))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the shared stretch of two lines that are assumed to run the same way. First `right` is
    /// projected into the plane of `left`. Then the start is the later of the two starts along
    /// `left`'s vector, and the end is the earlier of the two ends, as ranked by the comparer.
    /// </summary>
    public static Line GetCommonLine(this Line left, Line right, XYZ linesLiesOnPlaneNormal, XYZ resultLiesOnPlaneNormal, bool getCommonLineOnLeftOneNotInMiddle = false)
    {
        try
        {
            if (left != null && right != null)
            {
                XYZ leftStart = CurveUtils.GetEndPoint(left, 0);
                Plane plane = PlaneUtils.NewPlane(linesLiesOnPlaneNormal, leftStart);
                right = ProjectionUtils.LineProjectationOnPlane(plane, right);
                XYZ leftEnd = CurveUtils.GetEndPoint(left, 1);
                XYZ rightStart = CurveUtils.GetEndPoint(right, 0);
                XYZ rightEnd = CurveUtils.GetEndPoint(right, 1);
                XYZ vectorOfCurve = left.GetVectorOfCurve();
                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(vectorOfCurve);
                XYZ commonStart = ((comparer.Compare(leftStart, rightStart) == -1) ? rightStart : leftStart);
                XYZ commonEnd = ((comparer.Compare(leftEnd, rightEnd) == -1) ? leftEnd : rightEnd);
                Plane resultPlane = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, leftStart);
                commonStart = ProjectionUtils.PointProjectionOnPlane(resultPlane, commonStart);
                commonEnd = ProjectionUtils.PointProjectionOnPlane(resultPlane, commonEnd);
                // When the lines do not overlap, the chosen start lies past the chosen end. The
                // start-to-end vector then fails to match `left`'s vector, and the method returns
                // null.
                if (VectorUtils.GetVector(commonStart, commonEnd).IsAlmostEqualTo(vectorOfCurve))
                {
                    if (getCommonLineOnLeftOneNotInMiddle)
                    {
                        return NewLineBound(ProjectionUtils.PointProjectionOnPlane(plane, commonStart), ProjectionUtils.PointProjectionOnPlane(plane, commonEnd));
                    }
                    // The default result is moved to the plane halfway between `left` and `right`,
                    // measured along `resultLiesOnPlaneNormal` by `PointUtils.GetDistance`. The
                    // flag instead keeps it in `left`'s own plane.
                    XYZ midPoint = leftStart + resultLiesOnPlaneNormal * PointUtils.GetDistance(leftStart, rightStart, resultLiesOnPlaneNormal) / 2.0;
                    Plane midPlane = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, midPoint);
                    return NewLineBound(ProjectionUtils.PointProjectionOnPlane(midPlane, commonStart), ProjectionUtils.PointProjectionOnPlane(midPlane, commonEnd));
                }
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Same overlap construction as `GetCommonLine`, with three differences. The caller supplies
    /// the direction used for ordering. Points are carried onto the result plane by intersecting
    /// that plane with a long line along its normal, about 2000 units long. The direction check
    /// uses `IsVectorPointingToSide` instead of near-equality. Inputs are not null-checked, so a
    /// null line ends in the catch and returns null.
    /// </summary>
    public static Line GetCommonLine2(this Line left, Line right, XYZ linesLiesOnPlaneNormal, XYZ resultLiesOnPlaneNormal, XYZ leftVector, bool getCommonLineOnLeftOneNotInMiddle = false)
    {
        try
        {
            XYZ leftStart = CurveUtils.GetEndPoint(left, 0);
            Plane plane = PlaneUtils.NewPlane(linesLiesOnPlaneNormal, leftStart);

            right = ProjectionUtils.LineProjectationOnPlane(plane, right);
            XYZ leftEnd = CurveUtils.GetEndPoint(left, 1);
            XYZ rightStart = CurveUtils.GetEndPoint(right, 0);
            XYZ rightEnd = CurveUtils.GetEndPoint(right, 1);
            XYZ vectorOfCurve = leftVector;
            XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(vectorOfCurve);
            XYZ commonStart = ((comparer.Compare(leftStart, rightStart) == -1) ? rightStart : leftStart);
            XYZ commonEnd = ((comparer.Compare(leftEnd, rightEnd) == -1) ? leftEnd : rightEnd);
            Plane resultPlane = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, leftStart);
            commonStart = IntersectionUtils.LinePlaneIntersection(resultPlane, LengthenLine(NewLineBound(commonStart, commonStart + resultLiesOnPlaneNormal * 5.0), 999.0, 999.0));
            commonEnd = IntersectionUtils.LinePlaneIntersection(resultPlane, LengthenLine(NewLineBound(commonEnd, commonEnd + resultLiesOnPlaneNormal * 5.0), 999.0, 999.0));
            if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(commonStart, commonEnd), vectorOfCurve))
            {
                if (getCommonLineOnLeftOneNotInMiddle)
                {
                    return NewLineBound(ProjectionUtils.PointProjectionOnPlane(plane, commonStart), ProjectionUtils.PointProjectionOnPlane(plane, commonEnd));
                }
                XYZ midPoint = leftStart + resultLiesOnPlaneNormal * PointUtils.GetDistance(leftStart, rightStart, resultLiesOnPlaneNormal) / 2.0;
                Plane midPlane = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, midPoint);
                return NewLineBound(ProjectionUtils.PointProjectionOnPlane(midPlane, commonStart), ProjectionUtils.PointProjectionOnPlane(midPlane, commonEnd));
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Casts an unbound line along `testVector` through each endpoint of one line and checks
    /// whether it hits the other line, in both directions, true on the first hit. For example, two
    /// X-direction segments offset in Y with `testVector` (0,1,0) are true when their X ranges
    /// overlap. Any unbound input counts as sharing points.
    /// </summary>
    public static bool LinesHasCommonPoints(Line first, Line second, XYZ testVector)
    {
        if (first != null && second != null)
        {
            if (!first.IsBound || !second.IsBound)
            {
                return true;
            }
            return IntersectionUtils.GetCurvesIntersectionPoint(first, NewLineUnbound(second.GetEndPoint(0), testVector)) != null || IntersectionUtils.GetCurvesIntersectionPoint(first, NewLineUnbound(second.GetEndPoint(1), testVector)) != null || IntersectionUtils.GetCurvesIntersectionPoint(second, NewLineUnbound(first.GetEndPoint(0), testVector)) != null || IntersectionUtils.GetCurvesIntersectionPoint(second, NewLineUnbound(first.GetEndPoint(1), testVector)) != null;
        }
        return false;
    }

    /// <summary>
    /// Reverses the line when its vector differs from the positive-direction form given by
    /// `GetVectorOfCurveByToPositiveDirection`. Null input or an exception gives null.
    /// </summary>
    public static Line MakeLineToPositiveDirection(this Line curve)
    {
        try
        {
            if (curve != null)
            {
                XYZ vectorOfCurve = curve.GetVectorOfCurve();
                XYZ vectorOfCurveByToPositiveDirection = curve.GetVectorOfCurveByToPositiveDirection();
                if (!vectorOfCurve.IsAlmostEqualTo(vectorOfCurveByToPositiveDirection))
                {
                    return ReverseLine(curve);
                }
                return curve;
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Casts an unbound line through `point` along `perpendicularVector` and intersects it with
    /// both lines. It returns the segment between the two hits, oriented along that vector. If
    /// either intersection is missing, or the hits are too close for `NewLine`, the result is null.
    /// </summary>
    public static Line GetPerpendicularLine(this Line line1, Line line2, XYZ point, XYZ perpendicularVector)
    {
        try
        {
            Line oLine = NewLineUnbound(point, perpendicularVector);
            XYZ intersection1 = IntersectionUtils.GetCurvesIntersectionPoint(line1, oLine);
            XYZ intersection2 = IntersectionUtils.GetCurvesIntersectionPoint(line2, oLine);
            if (intersection1 != null && intersection2 != null)
            {
                return MakeLineGoDirection(NewLineBound(intersection1, intersection2), perpendicularVector);
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Flattens the lines into start, end, start, end... in list order and skips null entries. A
    /// null or empty list gives an empty list.
    /// </summary>
    public static List<XYZ> GetPointsOfLines(List<Line> lines)
    {
        List<XYZ> list = new List<XYZ>();
        if (!lines.IsNullOrEmptyIList())
        {
            foreach (Curve line in lines)
            {
                if (line != null)
                {
                    list.Add(CurveUtils.GetEndPoint(line, 0));
                    list.Add(CurveUtils.GetEndPoint(line, 1));
                }
            }
        }
        return list;
    }

    public static List<XYZ> GetPointsOfLine(this Line line)
    {
        List<XYZ> list = new List<XYZ>();
        if (line != null)
        {
            list.Add(CurveUtils.GetEndPoint(line, 0));
            list.Add(CurveUtils.GetEndPoint(line, 1));
        }
        return list;
    }

    public static List<XYZ> GetPointsOfCurves(List<Line> lines)
    {
        List<XYZ> list = new List<XYZ>();
        if (!lines.IsNullOrEmptyIList())
        {
            foreach (Line line in lines)
            {
                if (line != null)
                {
                    list.Add(CurveUtils.GetEndPoint(line, 0));
                    list.Add(CurveUtils.GetEndPoint(line, 1));
                }
            }
        }
        return list;
    }

    public static List<XYZ> GetPointsOfCurves(List<Curve> curves)
    {
        List<XYZ> list = new List<XYZ>();
        if (!curves.IsNullOrEmptyIList())
        {
            foreach (Curve curve in curves)
            {
                if (curve != null)
                {
                    list.Add(CurveUtils.GetEndPoint(curve, 0));
                    list.Add(CurveUtils.GetEndPoint(curve, 1));
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Builds a line slightly longer than the document's short-curve tolerance (tolerance + 1E-06
    /// times `direction`, so exactly that length for a unit direction). Without a document, a fixed
    /// length is used. The result still passes through `NewLine`, so it is null if the static
    /// `ShortCurveTolerance` is larger than this length.
    /// </summary>
    public static Line GetLineOfMinimalLength(this Document document, XYZ startPoint, XYZ direction)
    {
        try
        {
            if (document != null)
            {
                return NewLineBound(startPoint, startPoint + direction * (document.Application.ShortCurveTolerance + 1E-06));
            }
            return NewLineBound(startPoint, startPoint + direction * 0.0027010000000000003);
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Steps back half the minimal length from `midPoint` and builds forward, so the short line is
    /// centred on `midPoint` for a unit direction. It uses the same length rule as
    /// `GetLineOfMinimalLength`.
    /// </summary>
    public static Line GetLineOfMinimalLengthFromMidPoint(Document document, XYZ midPoint, XYZ direction)
    {
        try
        {
            XYZ point = midPoint + direction.Negate() * ((document != null) ? (document.Application.ShortCurveTolerance + 1E-06) : 0.0027010000000000003) / 2.0;
            return GetLineOfMinimalLength(document, point, direction);
        }
        catch
        {
        }
        return null;
    }

    public static XYZ GetCenter(Line line)
    {
        XYZ start = line.GetEndPoint(0);
        XYZ end = line.GetEndPoint(1);
        return (start + end) / 2.0;
    }

    /// <summary>
    /// Returns the end with the smaller Z. On a tie the end point is returned.
    /// </summary>
    public static XYZ GetLowestPoint(this Line line)
    {
        XYZ start = line.GetEndPoint(0);
        XYZ end = line.GetEndPoint(1);
        if (!(start.Z < end.Z))
        {
            return end;
        }
        return start;
    }

    /// <summary>
    /// Returns the end with the larger Z. On a tie the start is returned, so for a horizontal line
    /// the two methods give different ends.
    /// </summary>
    public static XYZ GetHighestPoint(this Line line)
    {
        XYZ start = line.GetEndPoint(0);
        XYZ end = line.GetEndPoint(1);
        if (!(start.Z >= end.Z))
        {
            return end;
        }
        return start;
    }

    /// <summary>
    /// Picks the line with the greatest `Distance3D` from `mainLine`, which uses infinite-line
    /// distance. The -1 sentinel makes the first candidate always win the first comparison, and
    /// later ties keep the earlier line. An empty sequence returns `mainLine` itself.
    /// </summary>
    public static Line GetFarestLine(this Line mainLine, IEnumerable<Line> otherLines)
    {
        double maxDistance = -1.0;
        Line farestLine = mainLine;
        foreach (Line otherLine in otherLines)
        {
            double distance = Distance3D(mainLine, otherLine);
            if (maxDistance < distance || maxDistance == -1.0)
            {
                farestLine = otherLine;
                maxDistance = distance;
            }
        }
        return farestLine;
    }

    /// <summary>
    /// Uses Revit's `Curve.Distance`, so for a bound line the point must lie on the segment, not
    /// just on its extension.
    /// </summary>
    public static bool IsPointInLine(this Line line, XYZ point)
    {
        return DoubleUtilities.IsDoublesEqual(line.Distance(point), 0.0);
    }

    /// <summary>
    /// An empty list gives true. Any exception while measuring gives false.
    /// </summary>
    public static bool IsAllPointsInLine(this Line line, List<XYZ> points)
    {
        try
        {
            foreach (XYZ point in points)
            {
                if (!DoubleUtilities.IsDoublesEqual(line.Distance(point), 0.0))
                {
                    return false;
                }
            }
        }
        catch
        {
            return false;
        }
        return true;
    }

    public static double MinDistanceToEnds(Line line, XYZ point)
    {
        return Math.Min(line.GetEndPoint(0).DistanceTo(point), line.GetEndPoint(1).DistanceTo(point));
    }

    /// <summary>
    /// True when either end of `connectedLine` lies anywhere on `mainLine`, including its interior,
    /// as in a T-junction. `IsLinesConnectedByEndPoints` below accepts only endpoint-to-endpoint
    /// contact.
    /// </summary>
    public static bool IsLinesConnected(this Line mainLine, Line connectedLine)
    {
        XYZ start = connectedLine.GetEndPoint(0);
        XYZ end = connectedLine.GetEndPoint(1);
        return IsPointInLine(mainLine, start) || IsPointInLine(mainLine, end);
    }

    public static bool IsLinesConnectedByEndPoints(this Line line1, Line line2)
    {
        return PointUtils.IsTwoPointsEqual(line1.GetEndPoint(0), line2.GetEndPoint(0)) || PointUtils.IsTwoPointsEqual(line1.GetEndPoint(0), line2.GetEndPoint(1)) || PointUtils.IsTwoPointsEqual(line1.GetEndPoint(1), line2.GetEndPoint(0)) || PointUtils.IsTwoPointsEqual(line1.GetEndPoint(1), line2.GetEndPoint(1));
    }

    /// <summary>
    /// Intersects an unbound copy of the line with each curve. A hit that lies beyond the current
    /// end in the line's direction becomes the new end. A hit beyond the current start in the
    /// opposite direction becomes the new start. Hits between the ends change nothing. Each curve
    /// is checked against the already adjusted line, so the farthest hit on each side wins.
    /// Exceptions return the line as adjusted so far.
    /// </summary>
    public static Line TrimmLineToCurves<T>(Line line, List<T> curves) where T : Curve
    {
        Line trimmed = line;
        try
        {
            Curve curve = CurveUtils.MakeUnbound(line);
            XYZ vector = line.Direction;
            foreach (T otherCurve in curves)
            {
                XYZ curvesIntersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(curve, otherCurve);
                if (curvesIntersectionPoint == null)
                {
                    continue;
                }
                XYZ start = trimmed.GetEndPoint(0);
                XYZ end = trimmed.GetEndPoint(1);
                if (VectorUtils.IsVectorsEqual(vector, VectorUtils.GetVector(end, curvesIntersectionPoint)))
                {
                    trimmed = NewLineBound(start, curvesIntersectionPoint);
                }
                if (VectorUtils.IsVectorsEqual(vector.Negate(), VectorUtils.GetVector(start, curvesIntersectionPoint)))
                {
                    trimmed = NewLineBound(curvesIntersectionPoint, end);
                }
            }
        }
        catch
        {
        }
        return trimmed;
    }

    /// <summary>
    /// Works in the plane through the start with the given normal, after lengthening the projected
    /// line and each projected curve by 0.5 at both ends. Hits are sorted along the line's
    /// direction. The last hit becomes the end if it lies ahead of the middle, and the first
    /// becomes the start if it lies behind it. For example, (0,0,0)-(10,0,0) with hits at x=3 and
    /// x=8 gives (3,0,0)-(8,0,0), and a single hit at x=8 gives (0,0,0)-(8,0,0).
    /// </summary>
    public static Line TrimmLineToCurvesV2<T>(Line line, List<T> curves, XYZ curvesOnPlaneNormal) where T : Curve
    {
        Line result = line;
        try
        {
            Plane plane = Plane.CreateByNormalAndOrigin(curvesOnPlaneNormal, line.GetEndPoint(0));
            line = ProjectionUtils.CurveProjectionOnPlane(line, plane) as Line;
            Line lengthened = line.LenthenCurve(0.5, 0.5) as Line;
            XYZ vector = line.Direction;
            List<XYZ> list = new List<XYZ>();
            foreach (T otherCurve in curves)
            {
                Curve curve = ProjectionUtils.CurveProjectionOnPlane(otherCurve, plane);
                curve = curve.LenthenCurve(0.5, 0.5);
                XYZ curvesIntersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(lengthened, curve);
                if (curvesIntersectionPoint != null)
                {
                    list.Add(curvesIntersectionPoint);
                }
            }
            if (list.Any())
            {
                XYZ middlePointOfCurve = line.GetMiddlePointOfCurve();
                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(vector);
                list.Sort(comparer);
                XYZ first = list.First();
                XYZ last = list.Last();
                if (VectorUtils.IsVectorsEqual(vector, VectorUtils.GetVector(middlePointOfCurve, last)))
                {
                    // `result` still holds the unprojected input line, so the endpoint that is not
                    // moved keeps its original position.
                    result = NewLineBound(result.GetEndPoint(0), last);
                }
                if (VectorUtils.IsVectorsEqual(vector.Negate(), VectorUtils.GetVector(middlePointOfCurve, first)))
                {
                    result = NewLineBound(first, result.GetEndPoint(1));
                }
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Cuts the line at its intersection with the plane and keeps the part on the side the plane
    /// normal points to. If both ends test as on that side, it keeps the end further along the
    /// normal. If neither does, it keeps the end point. The piece is re-oriented to the original
    /// direction. If no intersection exists, or the piece is too short, the original line comes
    /// back.
    /// </summary>
    public static Line TrimLineToPlane(this Line line, Plane plane, bool useRealIntersectionNotProjection = false)
    {
        try
        {
            if (line != null && line.IsBound && plane != null)
            {
                XYZ intersection = ((!useRealIntersectionNotProjection) ? IntersectionUtils.LinePlaneIntersection(plane, line) : IntersectionUtils.LinePlaneIntersectionRealNotProjection(plane, line));
                if (intersection != null)
                {
                    bool startOnSide = VectorUtils.GetVector(intersection, line.GetEndPoint(0)).IsVectorPointingToSide(plane.Normal);
                    bool endOnSide = VectorUtils.GetVector(intersection, line.GetEndPoint(1)).IsVectorPointingToSide(plane.Normal);
                    XYZ keptEnd;
                    if (startOnSide && endOnSide)
                    {
                        keptEnd = ((!line.Direction.IsVectorPointingToSide(plane.Normal)) ? line.GetEndPoint(0) : line.GetEndPoint(1));
                    }
                    else if (startOnSide)
                    {
                        keptEnd = line.GetEndPoint(0);
                    }
                    else
                    {
                        keptEnd = line.GetEndPoint(1);
                    }
                    Line trimmed = MakeLineGoDirection(NewLineBound(intersection, keptEnd), line.Direction);
                    if (trimmed != null)
                    {
                        line = trimmed;
                    }
                }
            }
        }
        catch
        {
        }
        return line;
    }

    /// <summary>
    /// `(index + 1) % 2` picks the opposite end (0 → 1, 1 → 0). That end is kept and the chosen end
    /// is moved to the plane intersection. The same call can therefore shorten or lengthen the
    /// line, depending on where the plane lies.
    /// </summary>
    public static Line TrimExtendLineEndPointToPlane(Line line, Plane plane, int endPointToTrimmExtend, bool useRealIntersectionNotProjection)
    {
        try
        {
            if (line != null && line.IsBound && plane != null)
            {
                XYZ intersection = ((!useRealIntersectionNotProjection) ? IntersectionUtils.LinePlaneIntersection(plane, line) : IntersectionUtils.LinePlaneIntersectionRealNotProjection(plane, line));
                if (intersection != null)
                {
                    XYZ keptEnd = line.GetEndPoint((endPointToTrimmExtend + 1) % 2);
                    Line trimmed = MakeLineGoDirection(NewLineBound(intersection, keptEnd), line.Direction);
                    if (trimmed != null)
                    {
                        line = trimmed;
                    }
                }
            }
        }
        catch
        {
        }
        return line;
    }

    public static Line ExtendLineToPoint(Line line, XYZ point)
    {
        int endPointIndexToExtend = 0;
        return ExtendLineToPoint(line, point, out endPointIndexToExtend);
    }

    /// <summary>
    /// Moves the endpoint that `PointUtils.GetCurveEndIndexCloserToPoint` picks to `point`, and
    /// reports its index. Null, unbound input or a null point gives null with index -1.
    /// </summary>
    public static Line ExtendLineToPoint(Line line, XYZ point, out int endPointIndexToExtend)
    {
        endPointIndexToExtend = -1;
        if (line != null && line.IsBound && point != null)
        {
            endPointIndexToExtend = PointUtils.GetCurveEndIndexCloserToPoint(line, point);
            if (endPointIndexToExtend == 0)
            {
                return NewLineBound(point, line.GetEndPoint(1));
            }
            return NewLineBound(line.GetEndPoint(0), point);
        }
        return null;
    }

    /// <summary>
    /// Keeps the end chosen so the line body stays on the side of
    /// `pointThatMustRemeinInExtendedLine`, and moves the other end to `point`. The result keeps
    /// the original direction. When the two points coincide there is no side to test, so it falls
    /// back to the closer-end rule.
    /// </summary>
    public static Line ExtendLineToPoint(Line line, XYZ point, XYZ pointThatMustRemeinInExtendedLine, out int endPointIndexToExtend)
    {
        endPointIndexToExtend = -1;
        if (line != null && line.IsBound && point != null)
        {
            XYZ vector = VectorUtils.GetVector(point, pointThatMustRemeinInExtendedLine);
            if (VectorUtils.IsVectorsEqual(vector, XYZ.Zero))
            {
                endPointIndexToExtend = PointUtils.GetCurveEndIndexCloserToPoint(line, point);
                if (endPointIndexToExtend == 0)
                {
                    return NewLineBound(point, line.GetEndPoint(1));
                }
                return NewLineBound(line.GetEndPoint(0), point);
            }
            int endPointMostDistantInVector = GetEndPointMostDistantInVector(line, vector);
            endPointIndexToExtend = (endPointMostDistantInVector + 1) % 2;
            return MakeLineGoDirection(NewLineBound(point, line.GetEndPoint(endPointMostDistantInVector)), line.Direction);
        }
        return null;
    }

    /// <summary>
    /// Returns 1 when the line's direction points toward the given vector's side and 0 otherwise.
    /// That index is the end kept by `ExtendLineToPoint`.
    /// </summary>
    private static int GetEndPointMostDistantInVector(Line line, XYZ lineBodyMustBeInThisSideFromPoint)
    {
        if (line.Direction.IsVectorPointingToSide(lineBodyMustBeInThisSideFromPoint))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Starts at the point at raw parameter 0.5 of the unbound line and runs `length` along its
    /// direction. Bound or null input is returned unchanged.
    /// </summary>
    public static Line MakeBoundLineFromUnbound(Line line, double length)
    {
        if (line != null && !line.IsBound)
        {
            XYZ midPoint = line.Evaluate(0.5, false);
            return NewLineBound(midPoint, midPoint + line.Direction * length);
        }
        return line;
    }
}
