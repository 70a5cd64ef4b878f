/*
 * Computes insertion points along a host element's curve for rule-driven layouts, and adds helpers
 * for framing rotation, MEP width/height vectors, face selection, model lines and curve
 * intersections. GetPointsOnLine turns the curve's end parameters and the rule's X-axis offsets
 * into a parameter window. It then places points either by a fixed count or by a maximum spacing.
 * The maximum-spacing path for Center, According_Start and According_End only counts points, then
 * calls GetPointsOnLine again in fixed-count mode through SetPointsFromMaxDistance. Callers pass a
 * pointLocations list by reference, and the helpers append "start", "center" or "end" tags to it.
 * CorrectEndPoints then drops points that sit on the far end of the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.InsertElements;
using InsertElements = LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using LayoutRule = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.LayoutRule;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions;

/// <summary>
/// Holds only static members and no instance state. The one piece of shared state is the SDRule
/// passed in: GetPointsOnLine writes rule.XAxis.FixedMaximalDistance, and GetPointsByCenter reads
/// it.
/// </summary>
public class Points
{
    /// <summary>
    /// Produced by GetDegreesPosition from the structural bend-direction angle. Zero is also
    /// returned when the angle matches none of the listed values or cannot be read.
    /// </summary>
    public enum CroosPosition
    {
        Ninety,
        MinusNinety,
        TwoHungredSeventy,

        MinusTwoHungredSeventy,
        HungedEighty,
        MinusHungedEighty,
        Zero

    }

    /// <summary>
    /// Returns null when layoutDirection is Direction and no gravity point is given, and also when
    /// any exception is thrown, because the catch swallows it. With isFixNumber true, total points
    /// are placed and a tag is appended to pointLocations for each placed point. With isFixNumber
    /// false, distance is the spacing. In that mode the None and Direction justifications return
    /// points without adding tags.
    /// </summary>
    public static List<XYZ> GetPointsOnLine(ElementHost elementHost, SDRule rule, bool isFixNumber, int total, double distance,
        double rest, double segmentLength, LayoutDirection layoutDirection, XYZ gravityPoint,
        ref List<string> pointLocations)
    {
        try
        {
            // The justification comes from the rule's own LayoutDirection, not from the
            // layoutDirection argument, so the two can differ within one call.
            var justification = InsertElementByFace.SetJustification(rule.XAxis.LayoutDirection);
            var startParameter = elementHost.LengthCurve.GetEndParameter(0);
            var endParameter = elementHost.LengthCurve.GetEndParameter(1);

            // In Direction mode the window end is twice the gravity parameter, so a window that
            // starts at parameter 0 is centred on the gravity point. For example, a gravity
            // parameter of 3 gives an end of 6.
            if (layoutDirection == LayoutDirection.Direction)
            {
                if (gravityPoint == null)
                {
                    return null;
                }

                endParameter = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, 0) * 2;
            }

            // Offsets are measured along the curve by the rule. SideOffset is added to both ends,
            // so it shifts the window instead of shrinking it. Example: ends 0 and 10, start
            // offset 1, end offset 2 and side offset 0.5 give start 1.5 and end 8.5.
            var startOffset = rule.XAxis.GetStartOffsetDistance(elementHost.LengthCurve);
            var endOffset = rule.XAxis.GetEndOffsetDistance(elementHost.LengthCurve);

            var start = startParameter + startOffset + rule.XAxis.SideOffset;
            var end = endParameter - endOffset + rule.XAxis.SideOffset;

            // These two points are taken from the offset window before the single-point
            // adjustments below. CorrectEndPoints later compares placed points against them.
            var startPoint = elementHost.LengthCurve.Evaluate(start, false);

            var endPoint = elementHost.LengthCurve.Evaluate(end, false);

            // For one fixed point under a non-Single rule, the raw curve parameter replaces the
            // offset value on the side(s) the justification does not anchor. According_Start keeps
            // the start offset, According_End keeps the end offset, and Center drops both offsets
            // and the side offset.
            if (isFixNumber && total == 1 && rule.XAxis.LayoutRule != LayoutRule.Single)
            {
                if (justification == Justification.According_Start)
                {
                    end = endParameter;
                }
                else if (justification == Justification.According_End)
                {
                    start = startParameter;
                }
                else if (justification == Justification.Center)
                {
                    start = startParameter;
                    end = endParameter;
                }
            }

            // The absolute value keeps length non-negative even if the offsets push start past
            // end.
            var length = Math.Abs(end - start);

            var points = new List<XYZ>();
            if (isFixNumber)
            {
                if (rule != null)
                {
                    var layout = rule.XAxis.LayoutRule;
                    // The enum value's name is compared as a string. The exact spelling
                    // "fixednumberAndfixeddistance" selects fixed spacing, so any other layout
                    // rule spreads the points evenly.
                    if (layout.ToString() == "fixednumberAndfixeddistance")
                    {
                        segmentLength = distance;
                    }
                    else
                    {
                        // Even spread divides the window into total - 1 gaps so that the first and
                        // last points land on the window ends. Example: length 9 and total 4 give
                        // spacing 3, with points at start, +3, +6 and +9.
                        segmentLength = length / (total - 1);
                    }
                }
                else
                {
                    segmentLength = length / (total - 1);
                }

                var startCalculatedPoint = start;

                // A single point is placed by justification: at the window midpoint for None or
                // Center, and at start or end for the According values. For Direction it goes at
                // the gravity parameter, or stays at start when there is no gravity point.
                // According_Start also resets end so the loop below still has its bound.
                if (total == 1)
                {
                    if (justification == Justification.None || justification == Justification.Center)
                    {
                        startCalculatedPoint = start + length / 2;
                    }
                    else if (justification == Justification.According_Start)
                    {
                        startCalculatedPoint = start;
                        end = endParameter;
                    }
                    else if (justification == Justification.According_End)
                    {
                        startCalculatedPoint = end;
                    }
                    else if (justification == Justification.Direction)
                    {
                        startCalculatedPoint = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, startCalculatedPoint);
                    }
                }

                // A zero-distance single point under None or Direction returns immediately, tagged
                // "center", and skips the layout-direction branches below. Other justifications
                // fall through.
                if (distance == 0 && total == 1)
                {
                    if (justification == Justification.None || justification == Justification.Direction)
                    {
                        var point = elementHost.LengthCurve.Evaluate(startCalculatedPoint, false);
                        points.Add(point);
                        pointLocations.Add("center");
                        CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                        return points;
                    }
                }

                // The next five branches act only under the fixed-distance layout rule. Each
                // returns early, and the layoutDirection argument decides which end or centre the
                // fixed spacing is measured from.
                if (layoutDirection == LayoutDirection.According_Start)
                {
                    var layout = rule.XAxis.LayoutRule;
                    if (layout.ToString() == "fixednumberAndfixeddistance")
                    {
                        // Walks upward from the offset start by segmentLength. Each point is
                        // tagged "start" and may run past the window end.
                        points = GetPointsByStart(start, segmentLength, total, elementHost.LengthCurve, rule, ref pointLocations);
                        CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                        return points;
                    }
                }

                if (layoutDirection == LayoutDirection.According_End)
                {
                    var layout = rule.XAxis.LayoutRule;
                    if (layout.ToString() == "fixednumberAndfixeddistance")
                    {
                        // Walks downward from the offset end. Each point is tagged "end".
                        points = GetPointsByEnd(end, segmentLength, total, elementHost.LengthCurve, rule, ref pointLocations);
                        CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                        return points;
                    }
                }

                if (layoutDirection == LayoutDirection.Side_Point)
                {
                    var layout = rule.XAxis.LayoutRule;
                    if (layout.ToString() == "fixednumberAndfixeddistance")
                    {
                        // Side_Point places total points from each end, so the result holds 2 ×
                        // total points.
                        points.AddRange(GetPointsByStart(start, segmentLength, total, elementHost.LengthCurve, rule, ref pointLocations));
                        points.AddRange(GetPointsByEnd(end, segmentLength, total, elementHost.LengthCurve, rule, ref pointLocations));
                        CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                        return points;
                    }
                }

                if (layoutDirection == LayoutDirection.Direction)
                {
                    var layout = rule.XAxis.LayoutRule;
                    if (layout.ToString() == "fixednumberAndfixeddistance")
                    {
                        // gravityPoint is non-null here, because Direction with a null gravity
                        // point already returned null at the top.
                        var centerParameter = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, startCalculatedPoint);
                        points = GetPointsByCenter(total, elementHost.LengthCurve, rule, centerParameter, segmentLength, ref pointLocations);
                        CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                        return points;
                    }
                }

                if (layoutDirection == LayoutDirection.Center)
                {
                    var layout = rule.XAxis.LayoutRule;
                    if (layout.ToString() == "fixednumberAndfixeddistance")
                    {
                        var centerParameter = start + length / 2; //Center Point Parameter of Safe Distance
                        points = GetPointsByCenter(total, elementHost.LengthCurve, rule, centerParameter, segmentLength, ref pointLocations);
                        CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);
                        return points;
                    }
                }

                // For the four line-based rule names, start and end are rebuilt from the offsets,
                // which undoes the single-point adjustments above. The window width is then stored
                // on the shared rule, where GetPointsByCenter reads it for odd counts on later
                // calls.
                if (IsLineBasedRule(rule))
                {
                    startCalculatedPoint = startParameter + startOffset + rule.XAxis.SideOffset;
                    end = endParameter - endOffset + rule.XAxis.SideOffset;
                    rule.XAxis.FixedMaximalDistance = end - startCalculatedPoint;
                }

                // Steps from startCalculatedPoint by segmentLength and stops once past end. The
                // 0.001 tolerance keeps a point whose rounding lands just beyond end. The cap is
                // 1000 points. Example: start 1, end 7 and spacing 2 give 1, 3, 5 and 7.
                for (var i = 0; i <= 999; i++)
                {
                    if (startCalculatedPoint > end + 0.001) break;
                    var point = elementHost.LengthCurve.Evaluate(startCalculatedPoint, false);
                    points.Add(point);
                    startCalculatedPoint += segmentLength;
                }

                // Tags the first half of the points "start" and the last half "end", with one
                // "center" between them when the count is odd. Five points give start, start,
                // center, end, end. When the loop produced zero or one point, a single "center"
                // tag is added.
                var pCount = points.Count;
                var half = pCount / 2;
                if (half >= 1)
                {
                    for (var i = 0; i < half; i++)
                    {
                        pointLocations.Add("start");
                    }

                    if (CheckNumberIsEven(pCount) == false)
                    {
                        pointLocations.Add("center");
                    }

                    for (var i = 0; i < half; i++)
                    {
                        pointLocations.Add("end");
                    }
                }
                else
                {
                    pointLocations.Add("center");
                }

                CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);

                return points;
            }
            else
            {
                // Without a fixed count, distance is the maximum spacing. The two startEndLast
                // points receive the last point each half-walk reached, for the gap test in
                // SetPointsFromMaxDistance.
                segmentLength = distance;
                XYZ startEndLast0 = null, startEndLast1 = null;
                double currentParameter, centerParameter;
                switch (justification)
                {
                    // Walks from the window midpoint toward end, then from one step below the
                    // midpoint toward start. The list is therefore not in parameter order.
                    // Example: window 0–10 and spacing 3 give 5, 8 and then 2.
                    case Justification.None:
                        var center = start + length / 2;
                        var currentParameters = center;
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameters > end + 0.001) break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameters, false);
                            points.Add(point);
                            currentParameters = currentParameters + segmentLength;
                        }

                        // Reset Parameters to Center
                        currentParameters = center - segmentLength;
                        
                        // Evaluate Points toward Start
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameters < start - 0.001) break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameters, false);
                            points.Add(point);

                            currentParameters = currentParameters - segmentLength;
                        }
                        break;
                    // According_Start, According_End and Center all use the same two-sided walk.
                    // These points only feed the count that SetPointsFromMaxDistance uses below.
                    case Justification.According_Start:
                        MaxDistancePoints(elementHost.LengthCurve,
                            segmentLength,
                            start,
                            end,
                            length,
                            points,
                            ref startEndLast0,
                            ref startEndLast1,
                            out currentParameter,
                            out centerParameter);
                        break;
                    case Justification.According_End:
                        MaxDistancePoints(elementHost.LengthCurve,
                            segmentLength,
                            start,
                            end,
                            length,
                            points,
                            ref startEndLast0,
                            ref startEndLast1,
                            out currentParameter,
                            out centerParameter);
                        break;
                    case Justification.Center:
                        MaxDistancePoints(elementHost.LengthCurve,
                            segmentLength,
                            start,
                            end,
                            length,
                            points,
                            ref startEndLast0,
                            ref startEndLast1,
                            out currentParameter,
                            out centerParameter);
                        break;
                    case Justification.Direction:
                        // Falls back to parameter 0 when no gravity point is given, which can
                        // happen because justification comes from the rule rather than the
                        // layoutDirection argument.
                        var distance_parameter = GetGravityPointDistanceParameter(elementHost.LengthCurve, gravityPoint, 0);

                        currentParameter = distance_parameter;

                        // Evaluate Points toward End
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameter > end + 0.001) break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameter, false);
                            points.Add(point);
                            currentParameter = currentParameter + segmentLength;
                        }

                        // Reset Parameters to Center
                        currentParameter = distance_parameter - segmentLength;
                        
                        // Evaluate Points toward Start
                        for (var i = 0; i <= 999; i++)
                        {
                            if (currentParameter < start - 0.001) break;
                            var point = elementHost.LengthCurve.Evaluate(currentParameter, false);
                            points.Add(point);

                            currentParameter = currentParameter - segmentLength;
                        }

                        break;
                }

                // isFixNumber is always false in this branch. For these three justifications the
                // walked points are therefore always replaced by a fixed-count rerun, and only
                // None and Direction reach the code below.
                if (justification == Justification.Center && isFixNumber == false)
                {
                    return SetPointsFromMaxDistance(elementHost, rule, distance, rest, segmentLength, layoutDirection,
                        points, startEndLast0, startEndLast1, gravityPoint, ref pointLocations);
                }

                if (justification == Justification.According_Start && isFixNumber == false)
                {
                    return SetPointsFromMaxDistance(elementHost, rule, distance, rest, segmentLength, layoutDirection,
                        points, startEndLast0, startEndLast1, gravityPoint, ref pointLocations);
                }

                if (justification == Justification.According_End && isFixNumber == false)
                {
                    return SetPointsFromMaxDistance(elementHost, rule, distance, rest, segmentLength, layoutDirection,
                        points, startEndLast0, startEndLast1, gravityPoint, ref pointLocations);
                }

                // None and Direction results pass through the end-point filter and return without
                // any location tags.
                CorrectEndPoints(ref points, startPoint, endPoint, layoutDirection);

                return points;
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Get the parameter result by measuring the distance between the start and the gravity point 
    /// </summary>
    /// <param name="oCurve"> the level line</param>
    /// <param name="gravityPoint">the gravity point</param>
    /// <param name="startCalculatedPoint">the parameter</param>
    /// <returns></returns>
    private static double GetGravityPointDistanceParameter(Curve oCurve, XYZ gravityPoint, double startCalculatedPoint)
    {
        if (gravityPoint != null)
        {
            var line = LineUtils.NewLineBound(oCurve.GetEndPoint(0), gravityPoint);
            startCalculatedPoint = line.GetEndParameter(1);
        }

        return startCalculatedPoint;
    }

    /// <summary>
    /// To know if it is a supported rule to limit the Maximal Distance
    /// </summary>
    /// <param name="rule">The Current Rule</param>
    /// <returns></returns>
    public static bool IsLineBasedRule(SDRule rule)
    {
        var isLineBaseDRule = false;
        if (rule.RuleName == "LineSideFaces" || rule.RuleName == "LineEndFaces" ||
            rule.RuleName == "LineTopBottomBased" ||
            rule.RuleName == "LineVerticalSideFaces")
        {
            isLineBaseDRule = true;
        }

        return isLineBaseDRule;
    }

    /// <summary>
    /// Set the points in the middle  according to the maximum distance
    /// </summary>
    /// <param name="elementHost">Request Data</param>
    /// <param name="distance"> Max Distance</param>
    /// <param name="rest">the rest from calculation</param>
    /// <param name="segmentLength">distance as the segment length</param>
    /// <param name="layoutDirection">Direction according before</param>
    /// <param name="points">Points Ready</param>
    /// <param name="gravityPoint">the gravity point</param>
    /// <param name="startEndLast0">StartPoint</param>
    /// <param name="startEndLast1">End Point</param>
    /// <returns></returns>
    private static List<XYZ> SetPointsFromMaxDistance(ElementHost elementHost, SDRule rule, double distance, double rest,
        double segmentLength,
        LayoutDirection layoutDirection, List<XYZ> points, XYZ startEndLast0, XYZ startEndLast1, XYZ gravityPoint, ref List<string> pointLocation)
    {
        var maxFixNumber = points.Count;
        var distMax = startEndLast0.DistanceTo(startEndLast1);
        if (distMax > distance)
        {
            maxFixNumber = points.Count + 1;
        }

        return Points.GetPointsOnLine(elementHost, rule, true, maxFixNumber, distance, rest, segmentLength,
            layoutDirection, gravityPoint,
            ref pointLocation);
    }

    /// <summary>
    /// Start Distance and End Distance With Max Distance
    /// </summary>
    /// <param name="oCurve"></param>
    /// <param name="segmentLength"></param>
    /// <param name="startParameter"></param>
    /// <param name="endParameter"></param>
    /// <param name="length"></param>
    /// <param name="points"></param>
    /// <param name="startEndLast0"></param>
    /// <param name="startEndLast1"></param>
    /// <param name="currentParameters"></param>
    /// <param name="centerParameter"></param>
    private static void MaxDistancePoints(Curve oCurve, double segmentLength, double startParameter,
        double endParameter,
        double length, List<XYZ> points, ref XYZ startEndLast0, ref XYZ startEndLast1, out double currentParameters, out double centerParameter)
    {
        // Evaluate Points toward Center
        centerParameter = startParameter + length / 2;
        currentParameters = startParameter;
        for (var i = 0; i <= 999; i++)
        {
            if (currentParameters > centerParameter - 0.001) break;
            var point = oCurve.Evaluate(currentParameters, false);
            points.Add(point);
            startEndLast0 = point;

            // Keep Track on Points for Corrections  
            currentParameters = currentParameters + segmentLength;
        }

        currentParameters = endParameter;
        // Evaluate Points toward Start
        for (var i = 0; i <= 999; i++)
        {
            if (currentParameters < centerParameter + 0.001) break;
            var point = oCurve.Evaluate(currentParameters, false);
            points.Add(point);
            startEndLast1 = point;

            // Keep Track on Points for Corrections  
            currentParameters = currentParameters - segmentLength;
        }
    }

    /// <summary>
    /// Places number points around centerParameter, all tagged "center". The first loop adds
    /// number/2 points above the centre, stepping before each evaluation. The second loop fills the
    /// remaining count below. With isEven, both walks start half a step off-centre, so number 4,
    /// spacing 2 and centre 10 give 11, 13, 9 and 7. Without it, the walks start at the centre
    /// itself, so number 4 gives c+2, c+4, c−2 and c−4.
    /// </summary>
    public static List<XYZ> CenterPoints(Curve oCurve, int number, double segmentLength, double centerParameter,
        bool isEven, SDRule config, ref List<string> pointLocation)
    {
        var insertionPoints = new List<XYZ>();

        var currentIteration = 0;
        var currentParameter = centerParameter;

        if (isEven)
        {
            currentParameter = centerParameter - segmentLength / 2;
        }

        while (number / 2 > currentIteration)
        {
            currentParameter = currentParameter + segmentLength;
            var evaluatedPoint = oCurve.Evaluate(currentParameter, false);
            insertionPoints.Add(evaluatedPoint);
            pointLocation.Add("center");
            currentIteration++;
        }


        if (isEven)
        {
            currentParameter = centerParameter + segmentLength / 2;
        }
        else
        {
            currentParameter = centerParameter;
        }

        while (number > currentIteration)
        {
            currentParameter = currentParameter - segmentLength;
            var evaluatedPoint = oCurve.Evaluate(currentParameter, false);
            insertionPoints.Add(evaluatedPoint);
            pointLocation.Add("center");
            currentIteration++;
        }

        return insertionPoints;
    }

    /// <summary>
    /// Acts only for the two According directions. For According_End, every point within 0.001 of
    /// the start point is removed. For According_Start, every point within 0.001 of the end point
    /// is removed. Each loop removes one match per pass and re-queries until none remain. Example:
    /// According_Start points 1, 3, 5 and 7 with the end point at 7 leave 1, 3 and 5.
    /// </summary>
    public static void CorrectEndPoints(ref List<XYZ> points, XYZ startCalculatedPoint, XYZ endCalculatedPoint,
        LayoutDirection layoutDirection)
    {
        try
        {
            // Delete Start Parameter From List.
            while (true)
            {
                var oExistingPointList = points.Where(item => item.DistanceTo(startCalculatedPoint) < 0.001).ToList();
                if (layoutDirection != LayoutDirection.According_End || oExistingPointList.Count <= 0)
                {
                    break;
                }

                points.Remove(oExistingPointList[0]);
            }

            while (true)
            {
                var oExistingPointList = points.Where(item => item.DistanceTo(endCalculatedPoint) < 0.001).ToList();
                if (layoutDirection != LayoutDirection.According_Start || oExistingPointList.Count <= 0)
                {
                    break;
                }

                points.Remove(oExistingPointList[0]);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// According No Rule
    /// </summary>
    /// <param name="oCurve"></param>
    /// <param name="justification"></param>
    /// <param name="layoutDirection"></param>
    public static void CorrectJustification(Curve oCurve, ref Justification justification,
        ref LayoutDirection layoutDirection)
    {
        try
        {
            var startCurvePoint = CurveUtils.GetEndPoint(oCurve, 0);
            var endCurvePoint = CurveUtils.GetEndPoint(oCurve, 1);


            if (Math.Abs(startCurvePoint.X - endCurvePoint.X) < 0.001 &&
                Math.Abs(startCurvePoint.Y - endCurvePoint.Y) < 0.001)
            {
                return;
            }

            if (justification != Justification.According_Start && justification != Justification.According_End)
            {
                if (Math.Abs(startCurvePoint.X - endCurvePoint.X) < 0.001)
                {
                    if (startCurvePoint.Y > endCurvePoint.Y)
                    {
                        ChangeSEExtensionOption(ref layoutDirection);
                    }
                }
                else
                {
                    if (startCurvePoint.X > endCurvePoint.X)
                    {
                        ChangeSEExtensionOption(ref layoutDirection);
                    }
                }
            }
            else
            {
                if (Math.Abs(startCurvePoint.X - endCurvePoint.X) < 0.001)
                {
                    if (startCurvePoint.Y > endCurvePoint.Y)
                    {
                        justification = Justification.According_End;
                        ChangeSEExtensionOption(ref layoutDirection);
                    }
                    else
                    {
                        justification = Justification.According_Start;
                    }
                }
                else
                {
                    if (startCurvePoint.X > endCurvePoint.X)
                    {
                        justification = Justification.According_End;
                        ChangeSEExtensionOption(ref layoutDirection);
                    }
                    else
                    {
                        justification = Justification.According_Start;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Swaps According_Start and According_End. Every other layout direction is left unchanged.
    /// </summary>
    public static void ChangeSEExtensionOption(ref LayoutDirection layoutDirection)
    {
        try
        {
            if (layoutDirection == LayoutDirection.According_End)
            {
                layoutDirection = LayoutDirection.According_Start;
            }
            else if (layoutDirection == LayoutDirection.According_Start)
            {
                layoutDirection = LayoutDirection.According_End;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns width/height vectors only for MEP curves that IfToGetWHFromConnectors accepts. For
    /// other elements, null, or any exception, the result is null.
    /// </summary>
    public static InsertElements.MepCurveWHVectors GetWHFromConnectors(Autodesk.Revit.DB.Element element)
    {
        try
        {
            if (element != null && element is MEPCurve)
            {
                var mepCurve = element as MEPCurve;
                if (mepCurve != null && IfToGetWHFromConnectors(mepCurve))
                {
                    return InsertElements.MepCurveWidthHeightVectors.GetMepCurveWHVectorsByPositiveDirection(mepCurve);
                }
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Accepts rectangular ducts and every cable tray. Other duct shapes, other MEP curves, null,
    /// and any exception give false.
    /// </summary>
    public static bool IfToGetWHFromConnectors(Autodesk.Revit.DB.MEPCurve mepCurve)
    {
        try
        {
            if (mepCurve != null)
            {
                if (mepCurve is Duct)
                {
                    if (MepUtils.ConnectorUtils.GetShape(mepCurve) == ConnectorProfileType.Rectangular)
                    {
                        return true;
                    }
                }
                else if (mepCurve is CableTray)
                {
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
    /// For a curve that CurveUtils.IsHorizontal does not report as horizontal, the line is crossed
    /// with Z to get a horizontal perpendicular, then crossed again with that. The result is
    /// perpendicular to the line within its vertical plane and has a non-positive Z component. For
    /// a line along Z the first cross product is zero, so the result is zero. Horizontal curves and
    /// exceptions give null.
    /// </summary>
    public static XYZ GetLineVector(Curve curve, XYZ point)
    {
        try
        {
            if (!CurveUtils.IsHorizontal(curve))
            {
                var vec = VectorUtils.GetVectorOfCurve(curve);
                var w = XYZ.BasisZ;
                var u = VectorUtils.GetCrossProduct(vec, w);
                return VectorUtils.GetCrossProduct(vec, u);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// Chooses the vector by bend angle. At −90 or 270 degrees it uses the negated facing
    /// orientation when the hand and facing flips agree, and the plain facing orientation
    /// otherwise. At 90 or −270 degrees the choice is the opposite. At ±180 degrees the incoming
    /// vector is negated. Any other angle returns lineVector unchanged.
    /// </summary>
    public static XYZ CalculateVectorProjectTop(XYZ lineVector, Element element, FamilyInstance faminst)
    {
        if (GetDegreesPosition(element) == CroosPosition.MinusNinety ||
            GetDegreesPosition(element) == CroosPosition.TwoHungredSeventy)
        {
            if (faminst.FacingFlipped && faminst.HandFlipped)
                lineVector = faminst.FacingOrientation.Negate();
            else if (!faminst.HandFlipped && !faminst.FacingFlipped)
                lineVector = faminst.FacingOrientation.Negate();
            else
                lineVector = faminst.FacingOrientation;
        }

        if (GetDegreesPosition(element) == CroosPosition.Ninety ||
            GetDegreesPosition(element) == CroosPosition.MinusTwoHungredSeventy)
        {
            if (faminst.FacingFlipped && faminst.HandFlipped)
                lineVector = faminst.FacingOrientation;
            else if (!faminst.HandFlipped && !faminst.FacingFlipped)
                lineVector = faminst.FacingOrientation;
            else
                lineVector = faminst.FacingOrientation.Negate();
        }

        if (GetDegreesPosition(element) == CroosPosition.HungedEighty ||
            GetDegreesPosition(element) == CroosPosition.MinusHungedEighty)
        {
            lineVector = lineVector.Negate();
        }

        return lineVector;
    }

    public static bool IsRotated90OR270Degrees(Element e)
    {
        return IsFramingFlipped90Degrees(e);
    }

    /// <summary>
    /// Moves the point backward along lineVector by three times BeamUtils.GetH. If that call
    /// throws, the distance is 1 unit. Example: a height of 0.5 moves the point 1.5 units.
    /// </summary>
    public static XYZ MovePointBehindElement(XYZ point, Element element, XYZ lineVector)
    {
        double distance = 1;
        try
        {
            distance = BeamUtils.GetH(element) * 3;
        }
        catch
        {
        }

        return point + (lineVector.Negate() * distance);
    }

    /// <summary>
    /// Converts the bend angle from radians to degrees and rounds it to two decimals as a decimal,
    /// so only exact ±90, ±180 or ±270 values match. Example: 1.5708 rad is 90.0002 degrees, which
    /// rounds to 90 and gives Ninety. An angle of 89.99 or 45 gives Zero, as do a missing parameter
    /// and any exception.
    /// </summary>
    public static CroosPosition GetDegreesPosition(Element e)
    {
        var result = CroosPosition.Zero;
        try
        {
            var parameter =
                ParameterUtilsAc.GetParameter_InstanceOrType(e, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);

            if (parameter != null)
            {
                var angleInDegrees = Math.Round(
                    (decimal)(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(parameter) * (180 / Math.PI)), 2);

                if (angleInDegrees == 90)
                {
                    result = CroosPosition.Ninety;
                }

                if (angleInDegrees == -90)
                {
                    result = CroosPosition.MinusNinety;
                }

                if (angleInDegrees == 180)
                {
                    result = CroosPosition.HungedEighty;
                }

                if (angleInDegrees == -180)
                {
                    result = CroosPosition.MinusHungedEighty;
                }

                if (angleInDegrees == 270)
                {
                    result = CroosPosition.TwoHungredSeventy;
                }

                if (angleInDegrees == -270)
                {
                    result = CroosPosition.MinusTwoHungredSeventy;
                }
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Applies the same rounding as GetDegreesPosition but has no catch, so a failed parameter read
    /// reaches the caller. It returns true only for ±90 and ±270, and false for a missing
    /// parameter.
    /// </summary>
    public static bool IsFramingFlipped90Degrees(Element e)
    {
        var parameter = ParameterUtilsAc.GetParameter_InstanceOrType(e, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
        if (parameter != null)
        {
            var angleInDegrees =
                Math.Round((decimal)(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(parameter) * (180 / Math.PI)), 2);

            if (angleInDegrees == 90 || angleInDegrees == -90)
            {
                return true;
            }

            if (angleInDegrees == 270 || angleInDegrees == -270)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Get Element Face On LeftSide or RightSide
    /// </summary>
    /// <param name="element"></param>
    /// <param name="location"></param>
    /// <param name="pointAndElementList"></param>
    /// <param name="oSelectedFace"></param>
    /// <returns></returns>
    public static XYZ GetLeftOrRightSideFace(Element element, Location location,
        List<PointAndElement> pointAndElementList, ref Face oSelectedFace, Part part)
    {
        Face face = null;
        if (element is Wall)
        {
            face = (element as HostObject).GetGeometryObjectFromReference(
                    HostObjectUtils.GetSideFaces(element as HostObject, ShellLayerType.Exterior)[0])
                as Face;
        }

        if (element is Part)
        {
            var wall = PartUtilities.GetPartsHost(element as Part) as HostObject;
            face = wall.GetGeometryObjectFromReference(
                    HostObjectUtils.GetSideFaces(wall,
                        ShellLayerType.Exterior)[0])
                as Face;
        }

        var listTupleOfStartAnEndCoordinates = new List<XYZ>();
        foreach (var pointAndElement in pointAndElementList)
        {
            listTupleOfStartAnEndCoordinates.Add(pointAndElement.Point);
        }

        if (listTupleOfStartAnEndCoordinates.Count > 0)
        {
            var center = FaceUtils.GetFaceCenter(face);
            if (location == Location.Right)
            {
                var pointNearestRightFace = PointUtils.GetNearestPoint(center, listTupleOfStartAnEndCoordinates);
                var pointAndElement =
                    pointAndElementList.Find(x => x.Point == pointNearestRightFace);
                if (pointAndElement != null)
                {
                    var selectedFace = pointAndElement.AdditionalData as Face;
                    oSelectedFace = selectedFace;
                    return pointAndElement.Point;
                }
            }
            else
            {
                var pointNearestRightFace = PointUtils.GetNearestPoint(center, listTupleOfStartAnEndCoordinates);
                var pointAndElement =
                    pointAndElementList.Find(x => x.Point != pointNearestRightFace);
                if (pointAndElement != null)
                {
                    var selectedFace = pointAndElement.AdditionalData as Face;
                    oSelectedFace = selectedFace;
                    return pointAndElement.Point;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Gathers planar faces from the element's solids and from solids inside geometry instances,
    /// filtering each one through AddPlanarFacesByZ. GetLowerFace runs again after each solid over
    /// the growing list, so the returned face comes from the last call, which saw every face
    /// gathered up to then. Geometry that yields no solid leaves the result null.
    /// </summary>
    public static PlanarFace GetLowestPlanarFace(Element oElement, bool top, XYZ direction)
    {
        PlanarFace lowerPlanarFace = null;
        var oOptions = InsertElementByFace.GetDetailLevelOptions(oElement);
        var oGeometry = oElement.get_Geometry(oOptions);
        if (oGeometry != null)
        {
            var planarFaces = new List<PlanarFace>();
            foreach (var xSolid in oGeometry)
            {
                if (xSolid != null && xSolid is Solid)
                {
                    var solid = xSolid as Solid;
                    if (solid != null && solid.Faces != null)
                    {
                        foreach (var xGeometryObject in solid.Faces)
                        {
                            if (xGeometryObject is PlanarFace)
                            {
                                var pf = xGeometryObject as PlanarFace;
                                var zNormal = Math.Round(pf.FaceNormal.Z, 3, MidpointRounding.AwayFromZero);

                                AddPlanarFacesByZ(oElement, top, ref planarFaces, pf, zNormal);
                            }
                        }

                        lowerPlanarFace = InsertElementByFace.GetLowerFace(planarFaces, top, ElementGeometryType.Solid);
                    }
                }

                if (xSolid != null && xSolid is GeometryInstance)
                {
                    // Only the normal is transformed by the instance transform, for the Z test.
                    // The face that gets added is the one from the instance geometry, not a
                    // transformed copy.
                    var t = (xSolid as GeometryInstance).Transform;
                    if (t == null)
                    {
                        t = Transform.Identity;
                    }

                    var instanceGe = GeometryObjectUtils.GetInstanceGeometryElementFromGeometryInstance(xSolid);
                    if (instanceGe != null)
                        foreach (var xSolid2 in instanceGe)
                        {
                            if (xSolid2 != null && xSolid2 is Solid)
                            {
                                var solid = xSolid2 as Solid;
                                if (solid != null && solid.Faces != null)
                                {
                                    foreach (var xGeometryObject in solid.Faces)
                                    {
                                        if (xGeometryObject is PlanarFace)
                                        {
                                            var pf = xGeometryObject as PlanarFace;
                                            var zNormal = Math.Round(t.OfVector(pf.FaceNormal).Z, 3,
                                                MidpointRounding.AwayFromZero);

                                            AddPlanarFacesByZ(oElement, top, ref planarFaces, pf, zNormal);
                                        }
                                    }

                                    lowerPlanarFace = InsertElementByFace.GetLowerFace(planarFaces, top, ElementGeometryType.Solid);
                                }
                            }
                        }
                }
            }
        }

        return lowerPlanarFace;
    }

    /// <summary>
    /// Normal Z is rounded to three places before this call, so faces with |Z| below 0.0005 count
    /// as vertical and are never added. Generic models keep any face that points up or down,
    /// regardless of top. Other categories keep only upward faces when top is true, and only
    /// downward faces otherwise.
    /// </summary>
    private static void AddPlanarFacesByZ(Element oElement, bool top, ref List<PlanarFace> planarFaces,
        PlanarFace pf,
        double zNormal)
    {
        var eid = oElement.Category.Id;
        if ((ElementIdExtensions.IntOrLong(eid) == (long)BuiltInCategory.OST_GenericModel))
        {
            if (zNormal > 0 || zNormal < 0)
            {
                planarFaces.Add(pf);
            }
        }
        else
        {
            if (top)
            {
                if (zNormal > 0)
                {
                    planarFaces.Add(pf);
                }
            }
            else
            {
                if (zNormal < 0)
                {
                    planarFaces.Add(pf);
                }
            }
        }
    }

    /// <summary>
    /// Collects model lines whose line style id equals the given graphics style's id, comparing the
    /// numeric id values. No match, a null style, or an exception gives null instead of an empty
    /// list.
    /// </summary>
    public static List<ModelLine> GetModelLines(Document doc, GraphicsStyle lineGraphicsStyle)
    {
        try
        {
            var lineGraphicsStyleId = ElementIdExtensions.IntOrLong(lineGraphicsStyle.Id);
            var modelLineList = new List<ModelLine>();
            var elements = ElementUtils.FilteredElementCollectorUtils.GetFilteredElementCollectorByClass(doc, typeof(CurveElement));
            foreach (var element in elements)
            {
                if (element is ModelLine)
                {
                    var modelLine = element as ModelLine;
                    if (modelLine.LineStyle != null && ElementIdExtensions.IntOrLong(modelLine.LineStyle.Id) == lineGraphicsStyleId)
                    {
                        modelLineList.Add(modelLine);
                    }
                }
            }

            if (modelLineList.Count > 0)
            {
                return modelLineList;
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Works only when the host curve is a Line, and skips candidates that are not lines. Both the
    /// host and each candidate are flattened to the host's lower end Z and intersected there. A
    /// vertical line through that crossing is then intersected with the real host line, which lifts
    /// the point back to the host's height. Example: a host from (0,0,0) to (10,0,5) crossed at x =
    /// 4 gives (4,0,2). Points within 0.001 of one already kept are skipped, and an empty result
    /// gives null.
    /// </summary>
    public static List<PointElementAndCurve> GetPoints(Curve oCurve,
        List<Tuple<Element, Curve>> linesAndElements)
    {
        try
        {
            if (!(oCurve is Line))
            {
                return null;
            }

            var pointElementAndCurves = new List<PointElementAndCurve>();
            var ptStart = CurveUtils.GetEndPoint(oCurve, 0);
            var ptEnd = CurveUtils.GetEndPoint(oCurve, 1);

            var vec = VectorUtils.GetVectorOfCurve(oCurve);

            var startz = ptStart.Z;
            if (ptEnd.Z < startz)
                startz = ptEnd.Z;

            var pt = new XYZ(ptStart.X, ptStart.Y, startz);
            var pt2 = new XYZ(ptEnd.X, ptEnd.Y, startz);
            var l1 = LineUtils.NewLineBound(pt, pt2);

            Line l2;
            foreach (var oElement in linesAndElements)
            {
                if (oElement == null)
                    continue;

                if (!(oElement.Item2 is Line))
                    continue;

                var ptStart2 = CurveUtils.GetEndPoint(oElement.Item2, 0);
                var ptEnd2 = CurveUtils.GetEndPoint(oElement.Item2, 1);

                var pt3 = new XYZ(ptStart2.X, ptStart2.Y, startz);
                var pt4 = new XYZ(ptEnd2.X, ptEnd2.Y, startz);
                l2 = LineUtils.NewLineBound(pt3, pt4);

                XYZ point = null;
                if (l2 != null)
                {
                    point = IntersectionUtils.GetCurvesIntersectionPoint(l1, l2);
                }

                if (point != null)
                {
                    var l = LineUtils.NewLineUnbound(point, XYZ.BasisZ);
                    var oPoint = IntersectionUtils.GetCurvesIntersectionPoint(oCurve, l);
                    if (oPoint != null)
                    {

                        if (pointElementAndCurves
                                .Select(item => new { item, dist = oPoint.DistanceTo(item.Point) })
                                .Where(a => a.dist < 0.001)
                                .Select(a => a.item)
                                .Count() == 0)
                        {
                            pointElementAndCurves.Add(
                                new PointElementAndCurve(oPoint, oElement.Item2, oElement.Item1));
                        }
                    }
                }
            }

            if (pointElementAndCurves.Count > 0)
            {
                return pointElementAndCurves;
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Negative odd numbers give a remainder of −1, so they also return false.
    /// </summary>
    public static bool CheckNumberIsEven(int number)
    {
        return number % 2 == 0;
    }

    /// <summary>
    /// Callers here pass the origin (0,0,0). The result is then the point rotated counterclockwise
    /// by angle about Z, with Z set to 0. Example: (1,0,0) rotated by π/2 gives (0,1,0).
    /// </summary>
    static XYZ RotatePoint2D(XYZ point, double angle, XYZ origin)
    {
        var p = point - origin;
        var x = point.X * Math.Cos(angle) - point.Y * Math.Sin(angle);
        var y = point.X * Math.Sin(angle) + point.Y * Math.Cos(angle);
        var xx = x + origin.X;
        y = y + origin.Y;
        return new XYZ(xx, y, 0);
    }

    /// <summary>
    /// The search box runs from the curve start to the curve end pushed by direction × maxDistance.
    /// It is scaled by at least 1 and by length/maxDistance for longer lines, and collected with
    /// maxDistance as the box tolerance. The collector keeps curve-driven instances of the
    /// configured categories, other than the related element, that pass the valid-around predicate.
    /// Only those whose 3D distance from the host line lies between the minimal and maximal search
    /// distances survive.
    /// </summary>
    private static List<Tuple<Element, Curve>> GetIntersectingElements(Document doc, Element relatedElement, Curve elementCurve,
        XYZ direction, SDRule config)
    {
        var elementLine = elementCurve as Line;
        var maxDistance = config.ConnTypeSettings.MaximalSearchingDistance;
        var minDistance = config.ConnTypeSettings.MinimalSearchingDistance;

        var rotationStep = direction * maxDistance;
        var outline = BoundingBoxUtils.GetOutline(elementCurve.GetEndPoint(0), elementCurve.GetEndPoint(1) + rotationStep);
        outline.Scale(Math.Max(1,elementLine.Length / maxDistance));

        var w = new FilteredElementCollector(doc)
            .WherePasses(new BoundingBoxIntersectsFilter(outline, maxDistance))
            .WhereElementIsNotElementType()
            .Excluding(new List<ElementId>
            {
                relatedElement.Id
            })
            .WherePasses(new ElementMulticategoryFilter(config.ConnTypeSettings.Categories))
            .WhereElementIsCurveDriven()
            .Where(Model.IntersectionsFinder.GetValidAroundElementPredicate(config.ConnTypeSettings, doc));

        return w.Select(e => new Tuple<Element, Curve>(e, (e.Location as LocationCurve).Curve)).Where(
            t => DoubleUtilities.IsBetween(LineUtils.Distance3D(elementLine, t.Item2 as Line), minDistance, maxDistance)).ToList();
    }

    /// <summary>
    /// A vertical line uses a family instance's facing orientation turned 45 degrees in plan, and
    /// gives null for any other element. A non-vertical line uses its direction turned by
    /// rotationDirection × 90 degrees, so 1 gives the left-hand perpendicular and −1 the right-hand
    /// one.
    /// </summary>
    private static XYZ GetVerticalPlaneDirection(Element element, Line elementLine, int rotationDirection)
    {
        XYZ direction = null;
        if (LineUtils.IsVertical(elementLine))
        {
            if (element is FamilyInstance)
            {
                direction = RotatePoint2D(((FamilyInstance)element).FacingOrientation, 0.25 * Math.PI, new XYZ());
            }
        }
        else
        {
            direction = RotatePoint2D(elementLine.Direction, rotationDirection * Math.PI / 2, new XYZ());
        }

        return direction;
    }

    /// <summary>
    /// An even total goes straight to CenterPoints, placed symmetrically half a step either side of
    /// the centre. An odd total puts one point at the centre first, then places total − 1 points
    /// one full step apart around it. Example: total 3, spacing 2 and centre 10 give 10, 12 and 8.
    /// </summary>
    private static List<XYZ> GetPointsByCenter(int total, Curve detailsHostElementCurve, SDRule rule, double centerParameter,
        double segmentLength, ref List<string> pointLocation)
    {
        var points = new List<XYZ>();

        var isEven = CheckNumberIsEven(total);

        if (isEven)
        {
            points = CenterPoints(detailsHostElementCurve, total, segmentLength, centerParameter, isEven, rule, ref pointLocation);
        }
        else
        {
            // Line-based rules move the centre down by half the window width stored on the rule.
            // With a stored width of 6, centre 10 becomes 7.
            if (IsLineBasedRule(rule))
            {
                centerParameter = centerParameter - rule.XAxis.FixedMaximalDistance / 2;
            }

            var firstEvaluatedPoint = detailsHostElementCurve.Evaluate(centerParameter, false);

            points.Add(firstEvaluatedPoint);
            pointLocation.Add("center");

            total--;
            points.AddRange(CenterPoints(detailsHostElementCurve, total, segmentLength, centerParameter, isEven, rule, ref pointLocation));
        }

        return points;
    }

    private static List<XYZ> GetPointsByEnd(double endparameter, double segmentLength, int total, Curve oCurve, SDRule config, ref List<string> pointLocation)
    {
        // Subtracts the rule's EndOffset a second time only when the rule's own direction is
        // According_End and FixedNumber equals 1/304.8 exactly.
        if (config.XAxis.LayoutDirection == LayoutDirection.According_End && config.XAxis.FixedNumber == 1 / 304.8)
        {
            endparameter -= config.XAxis.EndOffset;
        }

        var points = new List<XYZ>();
        // Evaluates total points stepping down from endparameter, each tagged "end". Example: end
        // 10, spacing 2 and total 3 give 10, 8 and 6. Nothing stops the walk from passing the
        // window start.
        for (var i = 0; total > i; i++)
        {
            var evaluatedPoint = oCurve.Evaluate(endparameter, false);
            points.Add(evaluatedPoint);
            pointLocation.Add("end");

            endparameter -= segmentLength;
        }

        return points;
    }

    private static List<XYZ> GetPointsByStart(double startparameter, double segmentLength, int total, Curve oCurve, SDRule config, ref List<string> pointLocation)
    {
        var points = new List<XYZ>();
        // Mirrors GetPointsByEnd, stepping up from startparameter with each point tagged "start".
        // Example: start 1, spacing 2 and total 3 give 1, 3 and 5.
        for (var i = 0; total > i; i++)
        {
            var evaluatedPoint = oCurve.Evaluate(startparameter, false);
            points.Add(evaluatedPoint);
            pointLocation.Add("start");
            startparameter += segmentLength;
        }

        return points;
    }

}
