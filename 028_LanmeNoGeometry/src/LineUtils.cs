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
    public static double ShortCurveTolerance;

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

    public static Line NewLine(XYZ point, XYZ endOrDirection, bool isFinite = true)
    {
        Line result = null;
        try
        {
            if (point != null && endOrDirection != null)
            {
                if (isFinite)
                {
                    double num = point.DistanceTo(endOrDirection);
                    if (!DoubleUtilities.IsDoublesEqual(num, 0.0) && (num > ShortCurveTolerance || DoubleUtilities.IsDoublesEqual(num, ShortCurveTolerance)))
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

    public static Line NewLineBoundFromMidPoint(XYZ point, XYZ direction, double totalLength)
    {
        return NewLine(point + direction.Negate() * totalLength / 2.0, point + direction * totalLength / 2.0, true);
    }

    public static XYZ GetLineMiddle(this Line line)
    {
        return PointUtils.GetLineMiddle(GetEndPoint(line, 0), GetEndPoint(line, 1));
    }

    public static Line MoveLineToSameLevel(Line line, double elevetion)
    {
        XYZ endPoint = new XYZ(GetEndPoint(line, 0).X, GetEndPoint(line, 0).Y, elevetion);
        XYZ endPoint2 = new XYZ(GetEndPoint(line, 1).X, GetEndPoint(line, 1).Y, elevetion);
        return NewLine(endPoint, endPoint2, true);
    }

    public static void LengthenLine(ref XYZ pStart, ref XYZ pEnd, double lengthenStart, double lengthenEnd)
    {
        XYZ pStart2 = pStart + (pStart - pEnd).Normalize() * lengthenStart;
        XYZ pEnd2 = pEnd + (pEnd - pStart).Normalize() * lengthenEnd;
        pStart = pStart2;
        pEnd = pEnd2;
    }

    public static Line LengthenLine(this Line sourceLine, double lengthen)
    {
        return LengthenLine(sourceLine, lengthen, lengthen);
    }

    public static Line LengthenLine(this Line sourceLine, double lengthenStart, double lengthenEnd)
    {
        XYZ pStart = GetEndPoint(sourceLine, 0);
        XYZ pEnd = GetEndPoint(sourceLine, 1);
        LengthenLine(ref pStart, ref pEnd, lengthenStart, lengthenEnd);
        return NewLineBound(pStart, pEnd);
    }

    public static Line LengthenLineToPoint(this Line oLine, XYZ oPoint)
    {
        XYZ p = GetEndPoint(oLine, 0);
        XYZ endPoint = GetEndPoint(oLine, 1);
        if (p.DistanceTo(oPoint) < endPoint.DistanceTo(oPoint))
        {
            p = oPoint;
        }
        else
        {
            endPoint = oPoint;
        }
        return NewLineBound(p, endPoint);
    }

    public static Line MoveLine(this Line sourceline, XYZ dv)
    {
        XYZ endPoint = CurveUtils.GetEndPoint(sourceline, 0) + dv;
        XYZ endOrDirection = CurveUtils.GetEndPoint(sourceline, 1) + dv;
        return NewLine(endPoint, endOrDirection, true);
    }

    public static Line MoveLine(Line sourceline, double dx, double dy, double dz)
    {
        XYZ dv = new XYZ(dx, dy, dz);
        return MoveLine(sourceline, dv);
    }

    public static Line MakeLineUnbound(this Line line)
    {
        if (line?.IsBound == true)
        {
            XYZ endPoint = CurveUtils.GetEndPoint(line, 0);
            XYZ direction = (CurveUtils.GetEndPoint(line, 1) - endPoint).Normalize();
            return NewLine(endPoint, direction, false);
        }
        return line;
    }

    public static Line GetLineWithRoundedEndPointCordinates(Line line, int roudTo)
    {
        Line result = null;
        try
        {
            XYZ endPoint = GetEndPoint(line, 0);
            XYZ endPoint2 = GetEndPoint(line, 1);
            if (endPoint != null && endPoint2 != null)
            {
                XYZ endOrDirection = new XYZ(Math.Round(endPoint.X, roudTo), Math.Round(endPoint.Y, roudTo), Math.Round(endPoint.Z, roudTo));
                XYZ endPoint3 = new XYZ(Math.Round(endPoint2.X, roudTo), Math.Round(endPoint2.Y, roudTo), Math.Round(endPoint2.Z, roudTo));
                result = NewLine(endOrDirection, endPoint3, true);
            }
        }
        catch
        {
        }
        return result;
    }

    public static Line GetHorizontalLineFromStartPoint(Line line)
    {
        XYZ endPoint = GetEndPoint(line, 0);
        XYZ endPoint2 = GetEndPoint(line, 1);
        XYZ pEnd = new XYZ(endPoint.X, endPoint.Y, endPoint.Z);
        XYZ pStart = new XYZ(endPoint2.X, endPoint2.Y, endPoint.Z);
        return NewLineBound(pEnd, pStart);
    }

    public static TriState IsLineVertical(this Line line)
    {
        try
        {
            XYZ endPoint = GetEndPoint(line, 0);
            XYZ endPoint2 = GetEndPoint(line, 1);
            if (Math.Abs(endPoint.X - endPoint2.X) < 0.001 && Math.Abs(endPoint.Y - endPoint2.Y) < 0.001)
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

    public static bool IsVertical(this Line line)
    {
        try
        {
            XYZ endPoint = GetEndPoint(line, 0);
            XYZ endPoint2 = GetEndPoint(line, 1);
            if (Math.Abs(endPoint.X - endPoint2.X) < 0.001 && Math.Abs(endPoint.Y - endPoint2.Y) < 0.001)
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

    public static bool IsLinesPerpendicular(Line line, Curve wallLc)
    {
        try
        {
            XYZ vectorOfCurve = VectorUtils.GetVectorOfCurve(line);
            XYZ vectorOfCurve2 = VectorUtils.GetVectorOfCurve(wallLc);
            if (DoubleUtilities.IsDoublesEqual(vectorOfCurve.DotProduct(vectorOfCurve2), 0.0))
            {
                return true;
            }
        }
        catch
        {
        }
        return false;
    }

    public static bool IsLinesPerpendicular(this Curve curve1, Curve curve2)
    {
        try
        {
            XYZ vectorOfCurve = VectorUtils.GetVectorOfCurve(curve1);
            XYZ vectorOfCurve2 = VectorUtils.GetVectorOfCurve(curve2);
            if (DoubleUtilities.IsDoublesEqual(vectorOfCurve.DotProduct(vectorOfCurve2), 0.0))
            {
                return true;
            }
        }
        catch
        {
        }
        return false;
    }

    public static bool IsLinesParallel(this Line line1, Line line2)
    {
        try
        {
            XYZ vector = null;
            vector = ((!line1.IsBound) ? ((line1.Evaluate(1.0, false) - line1.Evaluate(0.0, false)).Normalize()) : (CurveUtils.GetEndPoint(line1, 1) - CurveUtils.GetEndPoint(line1, 0)).Normalize());
            XYZ vector2 = null;
            vector2 = ((!line2.IsBound) ? ((line2.Evaluate(1.0, false) - line2.Evaluate(0.0, false)).Normalize()) : (CurveUtils.GetEndPoint(line2, 1) - CurveUtils.GetEndPoint(line2, 0)).Normalize());
            vector.CrossProduct(vector2).GetLength();
            if (Math.Abs(Math.Pow(vector.CrossProduct(vector2).GetLength(), 2.0)) < 0.001)
            {
                return true;
            }
        }
        catch
        {
        }
        return false;
    }

    public static bool AreLinesEqual(this Line line1, Line line2)
    {
        try
        {
            XYZ endPoint = GetEndPoint(line1, 0);
            XYZ endPoint2 = GetEndPoint(line1, 1);
            XYZ pointProjected = ProjectionUtils.GetPointProjected(line2, endPoint);
            XYZ pointProjected2 = ProjectionUtils.GetPointProjected(line2, endPoint2);
            if (endPoint.DistanceTo(pointProjected) < 0.001 && endPoint2.DistanceTo(pointProjected2) < 0.001 && (GetEndPoint(line2, 0).DistanceTo(pointProjected) < 0.001 || GetEndPoint(line2, 0).DistanceTo(pointProjected2) < 0.001) && (GetEndPoint(line2, 1).DistanceTo(pointProjected) < 0.001 || GetEndPoint(line2, 1).DistanceTo(pointProjected2) < 0.001))
            {
                return true;
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    public static Line GetLineConsolidated(Line line1, Line line2)
    {
        try
        {
            XYZ commonPoint = GetCommonPoint(line1, line2);
            if (commonPoint == null)
            {
                return null;
            }

            XYZ vectorOfCurve = VectorUtils.GetVectorOfCurve(line1);
            XYZ vectorOfCurve2 = VectorUtils.GetVectorOfCurve(line2);
            double num = vectorOfCurve.AngleTo(vectorOfCurve2);
            if (num > 0.001 && Math.Abs(Math.PI - num) > 0.001)
            {
                return null;
            }
            XYZ endPoint = GetEndPoint(line1, 0);
            XYZ endPoint2 = GetEndPoint(line1, 1);
            XYZ endPoint3 = GetEndPoint(line2, 0);
            XYZ endPoint4 = GetEndPoint(line2, 1);
            List<XYZ> points = new List<XYZ>
            {
                endPoint,
                endPoint2,
                endPoint3,
                endPoint4
            };
            var source = (from a in (from point in points
                                     select new { point, dist = commonPoint.GetDistanceByVector(point, vectorOfCurve) }).OrderBy(a => a.dist)
                          select new { a.point, a.dist }).ToList();
            XYZ pStart = source[0].point;
            XYZ pEnd = source[source.Count - 1].point;
            Line line3 = NewLineBound(pStart, pEnd);
            foreach (XYZ item in points)
            {
                if (ProjectionUtils.GetPointProjected(line3, item).DistanceTo(item) > 0.001)
                {
                    return null;
                }
            }
            return line3;
        }
        catch (Exception)
        {
        }
        return null;
    }

    public static XYZ GetCommonPoint(Line line1, Line line2)
    {
        try
        {
            XYZ endPoint = GetEndPoint(line1, 0);
            XYZ endPoint2 = GetEndPoint(line1, 1);
            XYZ endPoint3 = GetEndPoint(line2, 0);
            XYZ endPoint4 = GetEndPoint(line2, 1);
            if (endPoint.DistanceTo(endPoint3) < 0.001)
            {
                return endPoint;
            }
            if (endPoint.DistanceTo(endPoint4) < 0.001)
            {
                return endPoint;
            }
            if (endPoint2.DistanceTo(endPoint3) < 0.001)
            {
                return endPoint2;
            }
            if (endPoint2.DistanceTo(endPoint4) < 0.001)
            {
                return endPoint2;
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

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
                    GeometryElement geometryElement = item.GetSymbolGeometryElementFromGeometryInstance(ref t);
                    if (!(geometryElement != null))
                    {
                        continue;
                    }
                    foreach (GeometryObject item2 in geometryElement)
                    {
                        if (item2 is Line)
                        {
                            Line line2 = (Line)item2;
                            if (line2 != null)
                            {
                                list.Add(line2);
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

    public static List<Tuple<Line, Transform>> GetLinesAntTransformsAll(this Element oElement, out Transform t, bool includeNotVisible = false, View view = null)
    {
        return GetLinesAntTransformsAll(oElement.GetGeometryElement(null, true, includeNotVisible, ViewDetailLevel.Fine, view), out t);
    }

    public static List<Tuple<Line, Transform>> GetLinesAntTransformsAll(Element oElement, View view, out Transform t, bool includeNotVisible = false)
    {
        return GetLinesAntTransformsAll(oElement.GetGeometryElement(null, true, includeNotVisible, ViewDetailLevel.Fine, view), out t);
    }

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
                GeometryElement geometryElement = item.GetSymbolGeometryElementFromGeometryInstance(ref t);
                if (!(geometryElement != null))
                {
                    continue;
                }
                foreach (GeometryObject item2 in geometryElement)
                {
                    if (item2 is Line)
                    {
                        Line line2 = (Line)item2;
                        if (line2 != null)
                        {
                            if (t == null)
                            {
                                t = Transform.Identity;
                            }
                            list.Add(new Tuple<Line, Transform>(line2, t));
                        }
                    }
                }
            }
        }
        return list;
    }

    public static Line MakeLineUpward(Line line)
    {
        XYZ endPoint = GetEndPoint(line, 0);
        XYZ endPoint2 = GetEndPoint(line, 1);
        Line result = null;
        if (endPoint.Z < endPoint2.Z)
        {
            result = NewLineBound(endPoint, endPoint2);
        }
        else
        {
            result = NewLineBound(endPoint2, endPoint);
        }
        return result;
    }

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

    public static double Distance(Curve oLine1, Curve oLine2)
    {
        XYZ endPoint = CurveUtils.GetEndPoint(oLine1, 0);
        XYZ endPoint2 = CurveUtils.GetEndPoint(oLine1, 1);
        XYZ endPoint3 = CurveUtils.GetEndPoint(oLine2, 0);
        XYZ endPoint4 = CurveUtils.GetEndPoint(oLine2, 1);
        return Math.Min(Math.Min(Math.Min(endPoint.DistanceTo(endPoint3), endPoint.DistanceTo(endPoint4)), endPoint2.DistanceTo(endPoint3)), endPoint2.DistanceTo(endPoint4));
    }

    public static double Distance3D(Line line1, Line line2)
    {
        XYZ endPoint = line1.GetEndPoint(0);
        XYZ endPoint2 = line2.GetEndPoint(0);
        XYZ direction = line1.Direction;
        XYZ direction2 = line2.Direction;
        XYZ xyz = direction.CrossProduct(direction2);
        double length = xyz.GetLength();
        if (DoubleUtilities.IsZero(length))
        {
            return Line.CreateUnbound(line1.GetEndPoint(0), line1.Direction).Distance(line2.GetEndPoint(0));
        }
        return Math.Abs(xyz.DotProduct(endPoint2 - endPoint) / length);
    }

    public static double PointSide(Line line, XYZ point2D)
    {
        XYZ endPoint = line.GetEndPoint(0);
        XYZ endPoint2 = line.GetEndPoint(1);
        return (endPoint2.X - endPoint.X) * (point2D.Y - endPoint.Y) - (endPoint2.Y - endPoint.Y) * (point2D.X - endPoint.X);
    }

    public static LineConection IsConectedOnEnd(this Curve mainLine, Curve oLine2)
    {
        LineConection result = LineConection.Undefined;
        if (mainLine != null && oLine2 != null)
        {
            try
            {
                XYZ endPoint = CurveUtils.GetEndPoint(mainLine, 0);
                XYZ endPoint2 = CurveUtils.GetEndPoint(mainLine, 1);
                XYZ endPoint3 = CurveUtils.GetEndPoint(oLine2, 0);
                XYZ endPoint4 = CurveUtils.GetEndPoint(oLine2, 1);
                if (endPoint.DistanceTo(endPoint3) < 0.0001 || DoubleUtilities.IsDoublesEqual(endPoint.DistanceTo(endPoint3), 0.0) || endPoint.DistanceTo(endPoint4) < 0.0001 || DoubleUtilities.IsDoublesEqual(endPoint.DistanceTo(endPoint4), 0.0))
                {
                    result = LineConection.Start;
                }
                else if (endPoint2.DistanceTo(endPoint3) < 0.0001 || DoubleUtilities.IsDoublesEqual(endPoint2.DistanceTo(endPoint3), 0.0) || endPoint2.DistanceTo(endPoint4) < 0.0001 || DoubleUtilities.IsDoublesEqual(endPoint2.DistanceTo(endPoint4), 0.0))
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

    public static bool RightOfLineIsDownward(Line line, XYZ normal)
    {
        XYZ xyz = (GetEndPoint(line, 1) - GetEndPoint(line, 0)).Normalize();
        XYZ xyz2 = (GetEndPoint(line, 0) + GetEndPoint(line, 1)) / 2.0;
        XYZ xyz3 = xyz.CrossProduct(normal).Normalize();
        return xyz3.Z < 0.0;
    }

    public static void ConnectLines(ref Line oLine1, ref Line oLine2)
    {
        Line line = MakeLineUnbound(oLine1);
        Line line2 = MakeLineUnbound(oLine2);
        if (line.Intersect(line2, out IntersectionResultArray results) == SetComparisonResult.Overlap)
        {
            XYZ xYZPoint = results[0].XYZPoint;
            oLine1 = LengthenLineToPoint(oLine1, xYZPoint);
            oLine2 = LengthenLineToPoint(oLine2, xYZPoint);
        }
    }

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

    public static bool IsLineLengthValid(Autodesk.Revit.ApplicationServices.Application application, double length)
    {
        return DoubleUtilities.IsDoublesEqual(application.ShortCurveTolerance, length) || length > application.ShortCurveTolerance;
    }

    public static Line MakeLineGoDirection(this Line line, XYZ directionForCurve)
    {
        if (line != null && line.GetVectorOfCurve().DotProduct(directionForCurve) < 0.0)
        {
            line = NewLineBound(CurveUtils.GetEndPoint(line, 1), CurveUtils.GetEndPoint(line, 0));
        }
        return line;
    }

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
                GeometryInstance obj = (GeometryInstance)item;
                GeometryElement geometryElement2 = obj.GetSymbolGeometry();
                if (!(geometryElement2 != null))
                {
                    continue;
                }
                foreach (GeometryObject item2 in geometryElement2)
                {
                    if (item2 is Line)
                    {
                        Line item3 = (Line)item2;
                        list.Add(new Tuple<Transform, Line>(obj.Transform, item3));
                    }
                }
            }
        }
        return list;
    }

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

    public static bool IsLinesOverlappingVirtually(Line left, Line right)
    {
        if (left != null && right != null)
        {
            XYZ endPoint = CurveUtils.GetEndPoint(left, 0);
            XYZ endPoint2 = CurveUtils.GetEndPoint(left, 1);
            XYZ endPoint3 = CurveUtils.GetEndPoint(right, 0);
            XYZ endPoint4 = CurveUtils.GetEndPoint(right, 1);
            XYZ pointProjected = ProjectionUtils.GetPointProjected(left, endPoint3);
            if (pointProjected != null && !PointUtils.IsTwoPointsEqual(pointProjected, endPoint) && !PointUtils.IsTwoPointsEqual(pointProjected, endPoint2))
            {
                return true;
            }
            XYZ pointProjected2 = ProjectionUtils.GetPointProjected(left, endPoint4);
            if (pointProjected2 != null && !PointUtils.IsTwoPointsEqual(pointProjected2, endPoint) && !PointUtils.IsTwoPointsEqual(pointProjected2, endPoint2))
            {
                return true;
            }
        }
        return false;
    }

    public static Line GetCommonLine(this Line left, Line right, XYZ linesLiesOnPlaneNormal, XYZ resultLiesOnPlaneNormal, bool getCommonLineOnLeftOneNotInMiddle = false)
    {
        try
        {
            if (left != null && right != null)
            {
                XYZ endPoint = CurveUtils.GetEndPoint(left, 0);
                Plane plane = PlaneUtils.NewPlane(linesLiesOnPlaneNormal, endPoint);
                right = ProjectionUtils.LineProjectationOnPlane(plane, right);
                XYZ endPoint2 = CurveUtils.GetEndPoint(left, 1);
                XYZ endPoint3 = CurveUtils.GetEndPoint(right, 0);
                XYZ endPoint4 = CurveUtils.GetEndPoint(right, 1);
                XYZ vectorOfCurve = left.GetVectorOfCurve();
                XYZ_ByDirectionComparer xYZ_ByDirectionComparer = new XYZ_ByDirectionComparer(vectorOfCurve);
                XYZ direction = ((xYZ_ByDirectionComparer.Compare(endPoint, endPoint3) == -1) ? endPoint3 : endPoint);
                XYZ direction2 = ((xYZ_ByDirectionComparer.Compare(endPoint2, endPoint4) == -1) ? endPoint2 : endPoint4);
                Plane plane2 = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, endPoint);
                direction = ProjectionUtils.PointProjectionOnPlane(plane2, direction);
                direction2 = ProjectionUtils.PointProjectionOnPlane(plane2, direction2);
                if (VectorUtils.GetVector(direction, direction2).IsAlmostEqualTo(vectorOfCurve))
                {
                    if (getCommonLineOnLeftOneNotInMiddle)
                    {
                        return NewLineBound(ProjectionUtils.PointProjectionOnPlane(plane, direction), ProjectionUtils.PointProjectionOnPlane(plane, direction2));
                    }
                    XYZ midPoint = endPoint + resultLiesOnPlaneNormal * PointUtils.GetDistance(endPoint, endPoint3, resultLiesOnPlaneNormal) / 2.0;
                    Plane plane3 = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, midPoint);
                    return NewLineBound(ProjectionUtils.PointProjectionOnPlane(plane3, direction), ProjectionUtils.PointProjectionOnPlane(plane3, direction2));
                }
            }
        }
        catch
        {
        }
        return null;
    }

    public static Line GetCommonLine2(this Line left, Line right, XYZ linesLiesOnPlaneNormal, XYZ resultLiesOnPlaneNormal, XYZ leftVector, bool getCommonLineOnLeftOneNotInMiddle = false)
    {
        try
        {
            XYZ endPoint = CurveUtils.GetEndPoint(left, 0);
            Plane plane = PlaneUtils.NewPlane(linesLiesOnPlaneNormal, endPoint);

            right = ProjectionUtils.LineProjectationOnPlane(plane, right);
            XYZ endPoint2 = CurveUtils.GetEndPoint(left, 1);
            XYZ endPoint3 = CurveUtils.GetEndPoint(right, 0);
            XYZ endPoint4 = CurveUtils.GetEndPoint(right, 1);
            XYZ vectorOfCurve = leftVector;
            XYZ_ByDirectionComparer xYZ_ByDirectionComparer = new XYZ_ByDirectionComparer(vectorOfCurve);
            XYZ direction = ((xYZ_ByDirectionComparer.Compare(endPoint, endPoint3) == -1) ? endPoint3 : endPoint);
            XYZ direction2 = ((xYZ_ByDirectionComparer.Compare(endPoint2, endPoint4) == -1) ? endPoint2 : endPoint4);
            Plane plane2 = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, endPoint);
            direction = IntersectionUtils.LinePlaneIntersection(plane2, LengthenLine(NewLineBound(direction, direction + resultLiesOnPlaneNormal * 5.0), 999.0, 999.0));
            direction2 = IntersectionUtils.LinePlaneIntersection(plane2, LengthenLine(NewLineBound(direction2, direction2 + resultLiesOnPlaneNormal * 5.0), 999.0, 999.0));
            if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(direction, direction2), vectorOfCurve))
            {
                if (getCommonLineOnLeftOneNotInMiddle)
                {
                    return NewLineBound(ProjectionUtils.PointProjectionOnPlane(plane, direction), ProjectionUtils.PointProjectionOnPlane(plane, direction2));
                }
                XYZ midPoint = endPoint + resultLiesOnPlaneNormal * PointUtils.GetDistance(endPoint, endPoint3, resultLiesOnPlaneNormal) / 2.0;
                Plane plane3 = PlaneUtils.NewPlane(resultLiesOnPlaneNormal, midPoint);
                return NewLineBound(ProjectionUtils.PointProjectionOnPlane(plane3, direction), ProjectionUtils.PointProjectionOnPlane(plane3, direction2));
            }
        }
        catch
        {
        }
        return null;
    }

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

    public static Line GetPerpendicularLine(this Line line1, Line line2, XYZ point, XYZ perpendicularVector)
    {
        try
        {
            Line oLine = NewLineUnbound(point, perpendicularVector);
            XYZ curvesIntersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(line1, oLine);
            XYZ curvesIntersectionPoint2 = IntersectionUtils.GetCurvesIntersectionPoint(line2, oLine);
            if (curvesIntersectionPoint != null && curvesIntersectionPoint2 != null)
            {
                return MakeLineGoDirection(NewLineBound(curvesIntersectionPoint, curvesIntersectionPoint2), perpendicularVector);
            }
        }
        catch
        {
        }
        return null;
    }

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
        XYZ endPoint = line.GetEndPoint(0);
        XYZ endPoint2 = line.GetEndPoint(1);
        return (endPoint + endPoint2) / 2.0;
    }

    public static XYZ GetLowestPoint(this Line line)
    {
        XYZ endPoint = line.GetEndPoint(0);
        XYZ endPoint2 = line.GetEndPoint(1);
        if (!(endPoint.Z < endPoint2.Z))
        {
            return endPoint2;
        }
        return endPoint;
    }

    public static XYZ GetHighestPoint(this Line line)
    {
        XYZ endPoint = line.GetEndPoint(0);
        XYZ endPoint2 = line.GetEndPoint(1);
        if (!(endPoint.Z >= endPoint2.Z))
        {
            return endPoint2;
        }
        return endPoint;
    }

    public static Line GetFarestLine(this Line mainLine, IEnumerable<Line> otherLines)
    {
        double num = -1.0;
        Line line = mainLine;
        foreach (Line otherLine in otherLines)
        {
            double num2 = Distance3D(mainLine, otherLine);
            if (num < num2 || num == -1.0)
            {
                line = otherLine;
                num = num2;
            }
        }
        return line;
    }

    public static bool IsPointInLine(this Line line, XYZ point)
    {
        return DoubleUtilities.IsDoublesEqual(line.Distance(point), 0.0);
    }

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

    public static bool IsLinesConnected(this Line mainLine, Line connectedLine)
    {
        XYZ endPoint = connectedLine.GetEndPoint(0);
        XYZ endPoint2 = connectedLine.GetEndPoint(1);
        return IsPointInLine(mainLine, endPoint) || IsPointInLine(mainLine, endPoint2);
    }

    public static bool IsLinesConnectedByEndPoints(this Line line1, Line line2)
    {
        return PointUtils.IsTwoPointsEqual(line1.GetEndPoint(0), line2.GetEndPoint(0)) || PointUtils.IsTwoPointsEqual(line1.GetEndPoint(0), line2.GetEndPoint(1)) || PointUtils.IsTwoPointsEqual(line1.GetEndPoint(1), line2.GetEndPoint(0)) || PointUtils.IsTwoPointsEqual(line1.GetEndPoint(1), line2.GetEndPoint(1));
    }

    public static Line TrimmLineToCurves<T>(Line line, List<T> curves) where T : Curve
    {
        Line line2 = line;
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
                XYZ endPoint = line2.GetEndPoint(0);
                XYZ endPoint2 = line2.GetEndPoint(1);
                if (VectorUtils.IsVectorsEqual(vector, VectorUtils.GetVector(endPoint2, curvesIntersectionPoint)))
                {
                    line2 = NewLineBound(endPoint, curvesIntersectionPoint);
                }
                if (VectorUtils.IsVectorsEqual(vector.Negate(), VectorUtils.GetVector(endPoint, curvesIntersectionPoint)))
                {
                    line2 = NewLineBound(curvesIntersectionPoint, endPoint2);
                }
            }
        }
        catch
        {
        }
        return line2;
    }

    public static Line TrimmLineToCurvesV2<T>(Line line, List<T> curves, XYZ curvesOnPlaneNormal) where T : Curve
    {
        Line result = line;
        try
        {
            Plane plane = Plane.CreateByNormalAndOrigin(curvesOnPlaneNormal, line.GetEndPoint(0));
            line = ProjectionUtils.CurveProjectionOnPlane(line, plane) as Line;
            Line line2 = line.LenthenCurve(0.5, 0.5) as Line;
            XYZ vector = line.Direction;
            List<XYZ> list = new List<XYZ>();
            foreach (T otherCurve in curves)
            {
                Curve curve = ProjectionUtils.CurveProjectionOnPlane(otherCurve, plane);
                curve = curve.LenthenCurve(0.5, 0.5);
                XYZ curvesIntersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(line2, curve);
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
                XYZ xYZ = list.First();
                XYZ xYZ2 = list.Last();
                if (VectorUtils.IsVectorsEqual(vector, VectorUtils.GetVector(middlePointOfCurve, xYZ2)))
                {
                    result = NewLineBound(result.GetEndPoint(0), xYZ2);
                }
                if (VectorUtils.IsVectorsEqual(vector.Negate(), VectorUtils.GetVector(middlePointOfCurve, xYZ)))
                {
                    result = NewLineBound(xYZ, result.GetEndPoint(1));
                }
            }
        }
        catch
        {
        }
        return result;
    }

    public static Line TrimLineToPlane(this Line line, Plane plane, bool useRealIntersectionNotProjection = false)
    {
        try
        {
            if (line != null && line.IsBound && plane != null)
            {
                XYZ xyz = ((!useRealIntersectionNotProjection) ? IntersectionUtils.LinePlaneIntersection(plane, line) : IntersectionUtils.LinePlaneIntersectionRealNotProjection(plane, line));
                if (xyz != null)
                {
                    bool flag = VectorUtils.GetVector(xyz, line.GetEndPoint(0)).IsVectorPointingToSide(plane.Normal);
                    bool flag2 = VectorUtils.GetVector(xyz, line.GetEndPoint(1)).IsVectorPointingToSide(plane.Normal);
                    XYZ endPoint;
                    if (flag && flag2)
                    {
                        endPoint = ((!line.Direction.IsVectorPointingToSide(plane.Normal)) ? line.GetEndPoint(0) : line.GetEndPoint(1));
                    }
                    else if (flag)
                    {
                        endPoint = line.GetEndPoint(0);
                    }
                    else
                    {
                        endPoint = line.GetEndPoint(1);
                    }
                    Line line2 = MakeLineGoDirection(NewLineBound(xyz, endPoint), line.Direction);
                    if (line2 != null)
                    {
                        line = line2;
                    }
                }
            }
        }
        catch
        {
        }
        return line;
    }

    public static Line TrimExtendLineEndPointToPlane(Line line, Plane plane, int endPointToTrimmExtend, bool useRealIntersectionNotProjection)
    {
        try
        {
            if (line != null && line.IsBound && plane != null)
            {
                XYZ xyz = ((!useRealIntersectionNotProjection) ? IntersectionUtils.LinePlaneIntersection(plane, line) : IntersectionUtils.LinePlaneIntersectionRealNotProjection(plane, line));
                if (xyz != null)
                {
                    XYZ endPoint = line.GetEndPoint((endPointToTrimmExtend + 1) % 2);
                    Line line2 = MakeLineGoDirection(NewLineBound(xyz, endPoint), line.Direction);
                    if (line2 != null)
                    {
                        line = line2;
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

    private static int GetEndPointMostDistantInVector(Line line, XYZ lineBodyMustBeInThisSideFromPoint)
    {
        if (line.Direction.IsVectorPointingToSide(lineBodyMustBeInThisSideFromPoint))
        {
            return 1;
        }
        return 0;
    }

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
