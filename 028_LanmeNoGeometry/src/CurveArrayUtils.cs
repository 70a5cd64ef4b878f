/*
 * Static helpers for Revit curve collections: conversions between CurveArray, ModelCurveArray,
 * lists and CurveLoop; tessellating curves into lines and grouping them into chains or loops;
 * merging parallel or touching curves; splitting curves where they cross; and inside-or-outside
 * tests that count the crossings of a test ray with a loop. No state is shared, so the methods can
 * be called in any order. Many of them reach their result through each other, for example
 * GetCurveLoopList through GetContinuosLines and GetLinesTessellated, or the loop tests through
 * IsCurveInsideLoop. Most swallow exceptions and fall back to null, an empty result or their
 * input, so a failure looks the same as "nothing found".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace LanmeNo.Geometry
{

    /// <summary>
    /// Keeps no fields, so every result depends only on the arguments. Point comparisons use fixed
    /// tolerances in model units: mostly 0.001 or 0.0001, and 0.01 in GetConnectedLines.
    /// </summary>
    public static class CurveArrayUtils
    {
        /// <summary>
        /// Returns the same list instance it received, or null if an exception is thrown while the
        /// endpoints are scanned.
        /// </summary>
        public static List<Line> GetContinuosContourLines(Application app, List<Line> lineList)
        {
            try
            {

                Dictionary<int, Line> linesOriginal = new Dictionary<int, Line>();
                for (int i = 0; i < lineList.Count; i++)
                {
                    linesOriginal.Add(i, lineList[i]);
                }
                if (linesOriginal == null) return null;

                Dictionary<int, Line> resultLines = new Dictionary<int, Line>();

                int lineToRemoveId = -1;

                // A line counts as coupled at an end when some other line has either endpoint
                // within 0.001 of it. The scan stops at the first line that is uncoupled at its
                // start or, failing that, at its end.
                foreach (var map1 in linesOriginal)
                {
                    bool startCouled = false;
                    bool endCouled = false;
                    Line l1 = map1.Value;
                    XYZ p1 = LineUtils.GetEndPoint(l1, 0);
                    XYZ p2 = LineUtils.GetEndPoint(l1, 1);
                    foreach (var map2 in linesOriginal)
                    {
                        if (map1.Key != map2.Key)
                        {
                            Line l2 = map2.Value;
                            XYZ p3 = LineUtils.GetEndPoint(l2, 0);
                            XYZ p4 = LineUtils.GetEndPoint(l2, 1);
                            double res1 = p3.DistanceTo(p1);
                            double res2 = p4.DistanceTo(p1);
                            if (res1 <= 0.001 || res2 <= 0.001)
                            {
                                startCouled = true;
                            }

                            double res3 = p3.DistanceTo(p2);
                            double res4 = p4.DistanceTo(p2);
                            if (res3 <= 0.001 || res4 <= 0.001)
                            {
                                endCouled = true;
                            }
                        }
                    }

                    if (!startCouled)
                    {
                        lineToRemoveId = map1.Key;
                        Line result = LineUtils.NewLine(p1, p2, true);
                        resultLines.Add(lineToRemoveId, result);
                        break;
                    }
                    else if (!endCouled)
                    {
                        lineToRemoveId = map1.Key;
                        Line result = LineUtils.NewLine(p2, p1, true);
                        resultLines.Add(lineToRemoveId, result);
                        break;
                    }
                }

                if (lineList == null) return null;
                if (linesOriginal.Count != lineList.Count)
                    return null;

                return lineList;
            }
            catch (Exception e)
            {

                return null;
            }
        }

        /// <summary>
        /// Builds a single arc through the end points of arcs that all share the first arc's
        /// circle, then returns the shortest such candidate by approximate length. Returns null if
        /// the first curve is not an Arc, if no candidate passes the check, or if anything throws.
        /// </summary>
        public static Curve ConnetToBiggestArc(List<Curve> arcs)
        {
            // pointsEnds supplies the candidate end points; allPoints holds the points that every
            // candidate must pass through.
            List<XYZ> allPoints = CurveUtils.GetPointsOfCurves(arcs, true, true, false);

            List<XYZ> pointsEnds = CurveUtils.GetPointsOfCurves(arcs, false, true, false);
            try
            {
                XYZ centr = (arcs[0] as Arc).Center;
                // The unbound clone is the full circle, so the rays cast below can meet it on
                // either side of the original arc.
                Arc arctoIntersect = arcs[0].Clone() as Arc;
                arctoIntersect.MakeUnbound();
                if (centr != null)
                {
                    List<Arc> newArcs = new List<Arc>();
                    List<string> indexesDone = new List<string>();
                    // Each ordered pair of end points is tried; a pair that throws is skipped
                    // silently and does not stop the others.
                    for (int i = 0; i < pointsEnds.Count; i++)
                    {
                        XYZ p1 = pointsEnds[i];
                        for (int j = 0; j < pointsEnds.Count; j++)
                        {
                            if (i != j)
                            {
                                XYZ p2 = pointsEnds[j];

                                string combination = $"{i};{j}-{j};{i}";
                                if (indexesDone.Any(x => x == combination))
                                {
                                    continue;
                                }

                                try
                                {
                                    // Example on a unit circle centred at the origin with ends
                                    // (1,0,0) and (0,1,0): the midpoint is (0.5,0.5,0), and the
                                    // ray toward it meets the circle at about (0.707,0.707,0),
                                    // giving the quarter arc. The negated ray below meets
                                    // (-0.707,-0.707,0), giving the three-quarter arc.
                                    XYZ mid = PointUtils.GetMiddlePoint(p1,p2);
                                    var vector = VectorUtils.GetVector(centr, mid);
                                    // The ray is 10000 long so it leaves any circle of smaller
                                    // radius and crosses it once.
                                    var line = LineUtils.NewLineBound(centr,centr + vector * 10000);
                                    var intersection = IntersectionUtils.GetIntersectPointFirst(arctoIntersect, line);
                                    if (intersection != null)
                                    {
                                        Arc newArc = CurveUtils.NewArc(p1, p2, intersection);
                                        // A candidate is kept only if every point of the input
                                        // arcs lies on it within 0.001, so it covers the whole
                                        // input rather than just joining two ends.
                                        if (newArc != null && allPoints.All(x => CurveUtils.IsOnCurve(newArc, x, 0.001)))
                                        {
                                            newArcs.Add(newArc);
                                        }
                                    }

                                    line = LineUtils.NewLineBound(centr, centr + vector.Negate() * 10000);
                                    intersection = IntersectionUtils.GetIntersectPointFirst(arctoIntersect, line);
                                    if (intersection != null)
                                    {
                                        Arc newArc = CurveUtils.NewArc(p1, p2, intersection);
                                        if (newArc != null && allPoints.All(x => CurveUtils.IsOnCurve(newArc, x, 0.001)))
                                        {
                                            newArcs.Add(newArc);
                                        }
                                    }
                                }
                                catch
                                {

                                }

                                indexesDone.Add(combination);
                            }
                        }
                    }

                    if (newArcs.Count > 0)
                    {
                        // Sorting ascending and taking the first picks the shortest arc; in the
                        // unit-circle example that is the quarter arc, not the three-quarter one.
                        newArcs = newArcs.OrderBy(x=>x.ApproximateLength).ToList();
                        return newArcs.FirstOrDefault();
                    }
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Wraps the single list as a one-element list of lists and returns the first result, so
        /// the output is the moved, tessellated copy of that one list.
        /// </summary>
        public static List<Curve> MoveCurvesTessellated(Application app, List<Curve> curveList,XYZ vector,double distance)
        {
            List<List<Curve>> curveLists = new List<List<Curve>>();
            curveLists.Add(curveList);

            return MoveCurvesTessellated(app, curveLists,vector,distance)[0];
        }

        /// <summary>
        /// Every curve, straight or not, becomes a chain of bound lines between consecutive
        /// tessellation points, each shifted by vector scaled by distance. For example, vector
        /// (0,0,1) and distance 2 move the point (1,0,0) to (1,0,2). The input curves are left
        /// untouched and the grouping of the lists is kept.
        /// </summary>
        public static List<List<Curve>> MoveCurvesTessellated(Application app, List<List<Curve>> curveList, XYZ vector, double distance)
        {
            List<List<Curve>> res = new List<List<Curve>>();
            foreach (List<Curve> points in curveList)
            {
                List<Curve> newCurves = new List<Curve>();
                foreach (Curve curve in points)
                {
                    IList<XYZ> tesselation = curve.Tessellate();
                    // A curve with n tessellation points yields n-1 lines; a line tessellates to
                    // its two ends and so stays a single line.
                    for (int i = 0; i < tesselation.Count - 1; i++)
                    {
                        XYZ p1 = tesselation[i] + vector * distance;
                        XYZ p2 = tesselation[i + 1] + vector * distance;
                        Line line = LineUtils.NewLineBound(p1, p2);
                        newCurves.Add(line);
                    }
                }

                res.Add(newCurves);
            }

            return res;
        }

        /// <summary>
        /// Turns each inner list into one CurveLoop by appending its curves in order, so each list
        /// must already run end to end. Returns a one-element list holding the loop with the
        /// largest area, or null when curveList is empty.
        /// </summary>
        public static List<CurveLoop> GetCurveLoopListMax(List<List<Curve>> curveList)
        {
            double maxArea = double.MinValue;
            List<CurveLoop> curveTesselatedConvertedMax = null;
            foreach (List<Curve> curves in curveList)
            {
                CurveLoop curveTesselatedConverted = new CurveLoop();
                foreach (var curveTesselated in curves)
                {
                    curveTesselatedConverted.Append(curveTesselated);
                }

                List<CurveLoop> curveLoops = new List<CurveLoop>();
                curveLoops.Add(curveTesselatedConverted);

                // Area comes from the IFC exporter utility applied to the single loop; a strictly
                // larger area is needed to replace the current best, so ties keep the earlier
                // list.
                double newArea = ExporterIFCUtils.ComputeAreaOfCurveLoops(curveLoops);
                if (newArea > maxArea)
                {
                    curveTesselatedConvertedMax = curveLoops;
                    maxArea = newArea;
                }
            }

            return curveTesselatedConvertedMax;
        }

        /// <summary>
        /// Walks the tessellated lines and chains segments end to end, flipping a segment when its
        /// end rather than its start meets the current chain end. A gap closes the current chain
        /// into a CurveLoop and starts a new one, and the last chain is always closed after the
        /// walk.
        /// </summary>
        public static List<CurveLoop> GetCurveLoopListWithReverse(Document doc, List<Line> linesTesselated, ref List<Line> lines)
        {
            List<CurveLoop> resultCurveLoops = new List<CurveLoop>();
            List<Curve> currentListOfCurves = new List<Curve>();
            Autodesk.Revit.Creation.Application appCreator = doc.Application.Create;
            XYZ beginPoint = null;
            int i = 0;
            // step is the walk direction over linesTesselated: 1 walks forward, -1 walks backward
            // after a reversal.
            int step = 1;
            int to = linesTesselated.Count;
            bool useReverse = false;
            // counter counts the lines processed in the current chain; it is 1 while the second
            // line of a chain is being matched.
            int counter = -1;
            while (i < to)
            {
                // Once walking backward, reaching the first line again ends the walk, because that
                // line already started the chain.
                if (useReverse && i == 0)
                    break;
                counter++;
                List<XYZ> tess = linesTesselated[i].Tessellate().ToList();
                for (int t = 0; t < tess.Count - 1; t++)
                {
                    XYZ p0 = null;
                    XYZ p1 = null;
                    // With no open chain, the segment is taken as it stands and its end becomes
                    // the point the next segment must meet.
                    if (beginPoint == null)
                    {
                        p0 = tess[t].CloneXYZ();
                        p1 = tess[t + 1].CloneXYZ();
                        beginPoint = tess[t + 1].CloneXYZ();
                    }
                    else if (beginPoint.DistanceTo(tess[t]) < 0.001)
                    {
                        p0 = tess[t].CloneXYZ();
                        p1 = tess[t + 1].CloneXYZ();
                        beginPoint = tess[t + 1].CloneXYZ();
                    }
                    else if (beginPoint.DistanceTo(tess[t + 1]) < 0.001)
                    {
                        p0 = tess[t + 1].CloneXYZ();
                        p1 = tess[t].CloneXYZ();
                        beginPoint = tess[t].CloneXYZ();
                    }
                    else
                    {
                        // A mismatch on the second line, before any reversal, restarts the search
                        // from the last line walking backward; the first line's segments stay in
                        // the open chain. Setting i to to makes the increment below land on the
                        // last index.
                        if (!useReverse && counter == 1)
                        {
                            useReverse = true;
                            counter--;
                            step = -1;
                            i = to;
                            break;
                        }


                        // Otherwise the open chain is closed into a loop. The state is reset and
                        // t-- replays the current segment so that it starts the next chain.
                        CurveLoop cLoop = CurveLoop.Create(currentListOfCurves);
                        resultCurveLoops.Add(cLoop);
                        useReverse = false;
                        counter = 0;
                        step = 1;


                        beginPoint = null;
                        currentListOfCurves = new List<Curve>();
                        t--;
                        continue;
                    }

                    Line line = LineUtils.NewLineBound(p0, p1);
                    currentListOfCurves.Add(line);
                }

                i = i + step;
            }

            CurveLoop cLoo = CurveLoop.Create(currentListOfCurves);
            resultCurveLoops.Add(cLoo);

            return resultCurveLoops;
        }

        /// <summary>
        /// Returns null instead of propagating any exception from CurveLoop.Create, for example
        /// when the curves do not join end to end.
        /// </summary>
        public static CurveLoop CreateCurveLoop(List<Curve> curves)
        {
            try
            {
                return CurveLoop.Create(curves);
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Adds both end points of each curve in array order, so n curves give 2n points and a
        /// shared corner appears twice.
        /// </summary>
        public static List<XYZ> GetPointsAll(CurveArray curveArray)
        {
            List<XYZ> result = new List<XYZ>();
            foreach (Curve c in curveArray)
            {
                result.Add(CurveUtils.GetEndPoint(c, 0));
                result.Add(CurveUtils.GetEndPoint(c, 1));
            }
            return result;
        }

        /// <summary>
        /// A null list gives an empty result. Points per curve come from CurveUtils.GetCurvePoints,
        /// with the arc-middle flag passed through, and are deduplicated only when distinct is set
        /// and something was collected.
        /// </summary>
        public static List<XYZ> GetAllPoints(this List<Curve> curves, bool distinct = false, bool includeArcMidle = false)
        {
            List<XYZ> result = new List<XYZ>();
            if (curves != null)
            {
                foreach (Curve c in curves)
                {
                    result.AddRange(CurveUtils.GetCurvePoints(c, includeArcMidle));
                }
            }

            if (distinct && !CollectionUtils.IsNullOrEmptyIList(result))
            {
                result = PointUtils.GetDistinctPoints(result);
            }

            return result;
        }



        /// <summary>
        /// Tessellates the curves into lines, groups them into continuous chains through
        /// ProceedLinesData, and builds one CurveLoop per chain. There is no catch here, so a chain
        /// that CurveLoop.Create rejects throws to the caller.
        /// </summary>
        public static List<CurveLoop> GetCurveLoopList(List<Curve> curveList)
        {
            List<List<Curve>> lines = GetContinuosLines(curveList);
            List<CurveLoop> result = new List<CurveLoop>();
            foreach (List<Curve> curves in lines)
            {
                CurveLoop curveLoop = CurveLoop.Create(curves);
                result.Add(curveLoop);
            }

            return result;
        }

        /// <summary>
        /// Each inner list is one continuous chain of tessellated lines, in the order
        /// ProceedLinesData.GetLinesContinuos returns them.
        /// </summary>
        public static List<List<Curve>> GetContinuosLines(List<Curve> curveList)
        {
            ProceedLinesData data = new ProceedLinesData(GetLinesTessellated(curveList));
            return data.GetLinesContinuos();
        }


        /// <summary>
        /// Lines are cloned unchanged; every other curve is replaced by chords between consecutive
        /// tessellation points. For example, an arc whose tessellation has five points gives four
        /// lines.
        /// </summary>
        public static List<Line> GetLinesTessellated(List<Curve> curveList)
        {
            List<Line> res = new List<Line>();
            foreach (Curve curve in curveList)
            {
                if (curve is Line)
                {
                    res.Add(curve.Clone() as Line);
                    continue;
                }

                List<XYZ> tesselatedCurves = curve.Tessellate().ToList();
                for (int i = 0; i < tesselatedCurves.Count - 1; i++)
                {
                    Line line = LineUtils.NewLineBound(tesselatedCurves[i], tesselatedCurves[i + 1]);
                    res.Add(line);
                }
            }

            return res;
        }

        /// <summary>
        /// Merges collinear lines: each round takes the first unprocessed line, collects every
        /// unprocessed line lying on its infinite extension, marks them processed and replaces the
        /// group with one line between its two most distant end points. For example,
        /// (0,0,0)-(1,0,0) and (3,0,0)-(5,0,0) become a single line from (5,0,0) to (0,0,0), and
        /// the gap between them is covered too. Returns null if anything throws.
        /// </summary>
        public static List<Line> ConsolidateLines(Application application, List<Line> lines)
        {
            try
            {
                List<Line> mergedLines = new List<Line>();
                ProceedLinesData data = new ProceedLinesData(lines);

                while (true)
                {
                    // Each round shrinks this set, because every line collected below gets its
                    // Proceeded flag set; the loop returns once no unprocessed line remains.
                    List<ProceedLinesDataItem> proceed = data.Data.Where(item => !item.Proceeded).ToList();
                    if (proceed.Count == 0)
                        return mergedLines; //end of run of while(true) loop

                    Line isInsideUnbounds = proceed[0].Line.Clone() as Line;
                    // The unbound copy stands for the whole infinite line, so collinear lines that
                    // do not overlap the seed are still found.
                    isInsideUnbounds.MakeUnbound();

                    var allPoints = proceed.Select(item => new {item, p0 = LineUtils.GetEndPoint(item.Line, 0)})
                        .Select(a => new {a, p1 = LineUtils.GetEndPoint(a.item.Line, 1)})
                        .Where(a => CurveUtils.IsPointOnCurve(isInsideUnbounds, a.a.p0) &&
                                    CurveUtils.IsPointOnCurve(isInsideUnbounds, a.p1))
                        .Select(a => new
                            {p0 = a.a.p0, p1 = a.p1, item = a.a.item}).ToList();
                    var ends = new List<XYZ>();

                    XYZ start = allPoints.First().p0;

                    foreach (var yz in allPoints)
                    {
                        ends.Add(yz.p0);
                        ends.Add(yz.p1);
                        yz.item.Proceeded = true;
                    }

                    // The first extreme is the end point farthest from the seed's start; the
                    // second is the point farthest from that extreme, and together they span the
                    // whole group.
                    XYZ farthestPoint = PointUtils.GetMostDistantPoint(ends, start);
                    XYZ farthestPointOther = PointUtils.GetMostDistantPoint(ends, farthestPoint);

                    Line line = LineUtils.NewLineBound(farthestPoint, farthestPointOther);
                    mergedLines.Add(line);
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Convenience overload that discards the projected point.
        /// </summary>
        public static Curve GetNearestCurve(List<Curve> curves, XYZ point)
        {
            XYZ foundPoint = null;
            return GetNearestCurve(curves, point, ref foundPoint);
        }

        /// <summary>
        /// Projects point onto each curve and returns the curve with the smallest distance, writing
        /// its projection to foundPoint. The comparison is strict, so on a tie the earlier curve
        /// wins. Returns null for a null or empty list, and also if any projection throws.
        /// </summary>
        public static Curve GetNearestCurve(this List<Curve> curves, XYZ point, ref XYZ foundPoint)
        {
            try
            {
                if (curves == null || curves.Count == 0)
                    return null;

                double minDist = double.MaxValue;

                Curve foundCurve = null;

                // foundPoint is cleared first so a caller never keeps a stale point from an
                // earlier call.
                foundPoint = null;
                foreach (Curve curve in curves)
                {
                    XYZ projected = ProjectionUtils.GetPointProjected(curve, point);

                    double dist = point.DistanceTo(projected);

                    if (dist < minDist)
                    {
                        foundCurve = curve;
                        foundPoint = projected;
                        minDist = dist;
                    }
                }

                return foundCurve;
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a full circle as one CurveLoop of two half arcs, 0 to π and π to 2π, in the plane
        /// spanned by BasisX and BasisY. The halves meet at angles 0 and π, so the loop closes.
        /// Returns null if either arc or the append fails.
        /// </summary>
        public static List<CurveLoop> GetCircle(Application application, XYZ point,
            double radius, XYZ BasisX, XYZ BasisY)
        {
            try
            {
                CurveLoop curveLoop = new CurveLoop();
                XYZ center = point;
                Arc arc1 = CurveUtils.NewArc(center, radius, 0.0, Math.PI, BasisX, BasisY);
                Arc arc2 = CurveUtils.NewArc(center, radius, Math.PI, Math.PI * 2, BasisX, BasisY);
                curveLoop.Append(arc1);
                curveLoop.Append(arc2);
                return new List<CurveLoop>() {curveLoop};
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Picks the edge loop with the largest sum of approximate edge lengths. Starting max at -1
        /// lets the first loop win even with zero length, and a strict comparison keeps the earlier
        /// loop on a tie.
        /// </summary>
        public static EdgeArray GetLongestEdgeLoop(this EdgeArrayArray edgeArrayArray)
        {
            double max = -1;
            EdgeArray edgeArrayMax = edgeArrayArray[0];
            foreach (EdgeArray edgeArray in edgeArrayArray)
            {
                double curMax = 0;
                foreach (Edge edge in edgeArray)
                {
                    curMax += edge.ApproximateLength;
                }

                if (curMax > max)
                {
                    max = curMax;
                    edgeArrayMax = edgeArray;
                }
            }

            return edgeArrayMax;
        }

        /// <summary>
        /// Ranks the loops by total approximate edge length and returns all but the longest,
        /// treating the longest as the outer boundary. For example, perimeters 40, 12 and 8 give
        /// the loops of 12 and 8 in that order. Zero or one loop gives an empty list.
        /// </summary>
        public static List<EdgeArray> GetInnerEdgeLoops(this EdgeArrayArray edgeArrayArray)
        {
            List<EdgeArray> result = new List<EdgeArray>();
            List<Tuple<double, EdgeArray>> tuples = new List<Tuple<double, EdgeArray>>();
            foreach (EdgeArray edgeArray in edgeArrayArray)
            {
                double curMax = 0;
                foreach (Edge edge in edgeArray)
                {
                    curMax += edge.ApproximateLength;
                }

                tuples.Add(new Tuple<double, EdgeArray>(curMax, edgeArray));
            }

            if (tuples.Count > 1)
            {
                result = tuples.OrderByDescending(x => x.Item1).Skip(1).Select(x => x.Item2).ToList();
            }

            return result;
        }

        /// <summary>
        /// Same chaining as GetContinuosLines, but only the first chain is returned, so any other
        /// disconnected chain is dropped.
        /// </summary>
        public static List<Curve> GetContinuosLinesFromCurveList(this List<Curve> curveList)
        {
            ProceedLinesData data = new ProceedLinesData(GetLinesTessellated(curveList));
            return data.GetLinesContinuos()[0];
        }

        /// <summary>
        /// Highest Z among the end points of the curves. An empty array, or a failure on the first
        /// curve, returns Constants.DOUBLE_MIN_VALUE; a later failure returns the highest Z found
        /// so far.
        /// </summary>
        public static double GetTopZ(CurveArray oCurveArray)
        {
            double maxZ = Constants.DOUBLE_MIN_VALUE;

            try
            {
                foreach (Curve c in oCurveArray)
                {
                    if (maxZ < CurveUtils.GetEndPoint(c, 0).Z)
                    {
                        maxZ = CurveUtils.GetEndPoint(c, 0).Z;
                    }

                    if (maxZ < CurveUtils.GetEndPoint(c, 1).Z)
                    {
                        maxZ = CurveUtils.GetEndPoint(c, 1).Z;
                    }
                }
            }
            catch (Exception e)
            {

            }

            return maxZ;
        }

        /// <summary>
        /// Casts a ray from the line's midpoint to its right in the plane of normal and counts its
        /// crossings with the profile; an odd count means that side is inside. Only crossings
        /// between 0.01 and 500 units from the midpoint are seen, and the small offset keeps the
        /// line itself from being counted.
        /// </summary>
        public static bool RightOfLineIsInsideOfCurveArray(Application application, Line line, XYZ normal,
            CurveArray profile)
        {
            //Direction of wall from p1 to p2
            XYZ faceDir = (LineUtils.GetEndPoint(line, 1) - LineUtils.GetEndPoint(line, 0)).Normalize();
            //Calculating the point on wall center line
            XYZ mid = (LineUtils.GetEndPoint(line, 0) + LineUtils.GetEndPoint(line, 1)) / 2;
            //Right direction
            XYZ rightDir = faceDir.CrossProduct(normal).Normalize();
            //Making a test line
            Line line1 = LineUtils.NewLineBound(mid + rightDir * 0.01, mid + rightDir * 500);
            // For a line running along +X with normal +Z, faceDir × normal is (0,-1,0), so the ray
            // points to -Y, the right-hand side when walking from start to end.
            int counter = 0;
            foreach (Curve c in profile)
            {
                //Foreach loop for hitTestLine
                IntersectionResultArray res;
                if (c.Intersect(line1, out res) == SetComparisonResult.Overlap)
                {
                    // A hit at a vertex would be reported by both curves that meet there; skipping
                    // hits at a curve's start point counts such a vertex once, since every vertex
                    // is the start of one curve and the end of another.
                    foreach (IntersectionResult p in res)
                    {
                        //If intersect point is where the line starts don't make count;
                        if (p.XYZPoint.DistanceTo(CurveUtils.GetEndPoint(c, 0)) < 0.001)
                        {
                            continue;
                        }

                        counter++;
                    }
                }
            }

            if (counter % 2 == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds curves in oLines touching oLine at its start or its end. A curve touches at an end
        /// when one of its ends is within 0.01 of that end and its other end is more than 0.01 away
        /// from oLine, which rules out oLine itself and curves lying along it. If several match,
        /// the last one in array order is kept. Returns true when either side found a curve.
        /// </summary>
        public static bool GetConnectedLines(Curve oLine, CurveArray oLines, ref Curve oLineAtStart,
            ref Curve oLineAtEnd)
        {
            oLineAtStart = null;
            oLineAtEnd = null;
            foreach (Curve line in oLines)
            {
                bool start = false;
                bool end = false;
                // Each side test is (A & B) | (C & D), since & binds tighter than |: one pair
                // covers the curve's start touching, the other its end touching. These
                // non-short-circuit operators evaluate every distance.
                if ((CurveUtils.GetEndPoint(oLine, 0).DistanceTo(CurveUtils.GetEndPoint(line, 0)) < 0.01) &
                    (oLine.Distance(CurveUtils.GetEndPoint(line, 1)) > 0.01) |
                    (CurveUtils.GetEndPoint(oLine, 0).DistanceTo(CurveUtils.GetEndPoint(line, 1)) < 0.01) &
                    (oLine.Distance(CurveUtils.GetEndPoint(line, 0)) > 0.01))
                {
                    start = true;
                }

                if ((CurveUtils.GetEndPoint(oLine, 1).DistanceTo(CurveUtils.GetEndPoint(line, 0)) < 0.01) &
                    (oLine.Distance(CurveUtils.GetEndPoint(line, 1)) > 0.01) |
                    (CurveUtils.GetEndPoint(oLine, 1).DistanceTo(CurveUtils.GetEndPoint(line, 1)) < 0.01) &
                    (oLine.Distance(CurveUtils.GetEndPoint(line, 0)) > 0.01))
                {
                    end = true;
                }

                if (start)
                {
                    oLineAtStart = line;
                }

                if (end)
                {
                    oLineAtEnd = line;
                }
            }

            if ((oLineAtStart != null) | (oLineAtEnd != null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The point of the curves nearest to the given one: on the curves as they are when bounded,
        /// else lines on their unbound extensions. Null for an empty array.
        /// </summary>
        public static XYZ GetClosestPoint(this CurveArray curveArray, XYZ point, bool bounded)
        {
            XYZ closest = null;
            double distance = double.MaxValue;
            // A null array or point returns null before any projection, and null curves inside the
            // array are skipped.
            if (curveArray == null || point == null)
                return null;
            foreach (Curve curve in curveArray)
            {
                if (curve == null)
                    continue;
                // Only bound lines are extended when bounded is false; arcs and other curves are
                // always projected as they are.
                Curve projected = !bounded && curve is Line line && line.IsBound ? Line.CreateUnbound(line.Origin, line.Direction) : curve;
                IntersectionResult result = projected.Project(point);
                // A null projection result is ignored, and the strict comparison keeps the first
                // curve on a tie.
                if (result != null && result.Distance < distance)
                {
                    distance = result.Distance;
                    closest = result.XYZPoint;
                }
            }
            return closest;
        }

        /// <summary>
        /// Appends the curves in array order into a CurveLoop and asks whether it is rectangular on
        /// its own plane. Any failure, such as curves that do not join end to end or a loop without
        /// a plane, gives false.
        /// </summary>
        public static bool IsRectangular(this CurveArray curveArray)
        {
            try
            {
                CurveLoop loop = new CurveLoop();
                foreach (Curve c in curveArray)
                {
                    loop.Append(c);
                }

                return loop.IsRectangular(loop.GetPlane());
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// True only when both lists are non-empty, have the same count, and every curve of the
        /// first matches some curve of the second in either direction within 0.001. The matching is
        /// not one-to-one, so two copies of one curve may both match the same curve of the other
        /// list.
        /// </summary>
        public static bool AreEqual(List<Curve> curves1, List<Curve> curves2)
        {
            return !CollectionUtils.IsNullOrEmptyIList(curves1) && !CollectionUtils.IsNullOrEmptyIList(curves2) &&
                   curves1.Count == curves2.Count &&
                   curves1.All(c1 => curves2.Any(c2 => c1.AreEqualInAnyDirection(c2, 0.001)));
        }

        /// <summary>
        /// Highest Z over the curves: for a non-cyclic curve only its two ends, taken at normalized
        /// parameters 0 and 1, are checked. An empty array returns double.MinValue.
        /// </summary>
        public static double FindBiggestZ(CurveArray cArrWall)
        {
            double biggestZ = double.MinValue;
            foreach (Curve curve in cArrWall)
            {
                if (!curve.IsCyclic)
                {
                    if (curve.Evaluate(0, true).Z > biggestZ)
                        biggestZ = curve.Evaluate(0, true).Z;

                    if (curve.Evaluate(1, true).Z > biggestZ)
                        biggestZ = curve.Evaluate(1, true).Z;
                }
                else
                {
                    // A cyclic curve such as an arc can peak between its ends, so its tessellation
                    // points are all checked instead.
                    IList<XYZ> tesselLine = curve.Tessellate();
                    foreach (XYZ xyz in tesselLine)
                    {
                        if (xyz.Z > biggestZ)
                            biggestZ = xyz.Z;
                    }
                }
            }

            return biggestZ;
        }

        /// <summary>
        /// Mirrors FindBiggestZ for the lowest Z: ends of non-cyclic curves, tessellation points of
        /// cyclic ones, and double.MaxValue for an empty array.
        /// </summary>
        public static double FindSmallestZ(CurveArray cArrWall)
        {
            double result = double.MaxValue;
            foreach (Curve curve in cArrWall)
            {
                if (!curve.IsCyclic)
                {
                    if (curve.Evaluate(0, true).Z < result)
                        result = curve.Evaluate(0, true).Z;

                    if (curve.Evaluate(1, true).Z < result)
                        result = curve.Evaluate(1, true).Z;
                }
                else
                {
                    IList<XYZ> tesselLine = curve.Tessellate();
                    foreach (XYZ xyz in tesselLine)
                    {
                        if (xyz.Z < result)
                            result = xyz.Z;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A null array gives an empty list; a failure during enumeration returns the curves copied
        /// so far.
        /// </summary>
        public static List<Curve> ToList(CurveArray ca)
        {
            List<Curve> result = new List<Curve>();
            try
            {
                if (ca != null)
                {
                    foreach (Curve c in ca)
                    {
                        result.Add(c);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        public static List<ModelCurve> ToList(ModelCurveArray ca)
        {
            List<ModelCurve> result = new List<ModelCurve>();
            try
            {
                if (ca != null)
                {
                    foreach (ModelCurve c in ca)
                    {
                        result.Add(c);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Flattens every inner array into one list in order, skipping null and empty inner arrays.
        /// </summary>
        public static List<ModelCurve> ToList(ModelCurveArrArray ca)
        {
            List<ModelCurve> result = new List<ModelCurve>();
            try
            {
                if (ca != null)
                {
                    foreach (ModelCurveArray c in ca)
                    {
                        if (c != null && c.Size > 0)
                        {
                            result.AddRange(ToList(c));
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }


        /// <summary>
        /// A null list gives an empty array, and null entries are skipped.
        /// </summary>
        public static CurveArray GetCurveArray(List<Curve> curves)
        {
            CurveArray curveArray = new CurveArray();
            if (curves != null)
            {
                foreach (Curve c in curves)
                {
                    if (c != null)
                    {
                        curveArray.Append(c);
                    }
                }
            }

            return curveArray;
        }


        /// <summary>
        /// Keeps only curves whose two end points are each shared, within 0.0001, with some other
        /// curve, so a dangling spur is dropped. For example, a square plus a stub touching one
        /// corner loses the stub. The filtered list is returned only if it has more than two curves
        /// and closes; otherwise, and for lists of two or fewer, the input comes back unchanged.
        /// </summary>
        public static List<Curve> EliminateRedundandCurvesFromClosedLoop(List<Curve> curves)
        {
            try
            {
                if (CollectionUtils.IsNullOrEmptyIList(curves) || curves.Count <= 2)
                {
                    return curves;
                }

                List<Curve> gameList = new List<Curve>();
                foreach (Curve curve in curves)
                {
                    XYZ ep0 = CurveUtils.GetEndPoint(curve, 0);
                    XYZ ep1 = CurveUtils.GetEndPoint(curve, 1);

                    // Partners are searched among curves not equal to the current one, so a curve
                    // cannot count as its own neighbour.
                    List<Curve> curvesPair =
                        curves.FindAll(x => !CurveUtils.IsCurvesEqual(curve, x, 0.0001));
                    Curve pair0 = CurveUtils.GetCurveByEndPointEqualToPoint(curvesPair, ep0, 0.0001);
                    Curve pair1 = CurveUtils.GetCurveByEndPointEqualToPoint(curvesPair, ep1, 0.0001);

                    if (pair0 != null && pair1 != null)
                    {
                        gameList.Add(curve);
                    }
                }

                if (gameList.Count > 2 && CurveUtils.CheckIfLoopIsClosed(gameList, null, 0.0001))
                {
                    return gameList;
                }
            }
            catch
            {
            }

            return curves;
        }

        /// <summary>
        /// Keeps the first of each group of curves equal in either direction, in array order. An
        /// array with fewer than two curves, or any failure, returns the input instance itself.
        /// </summary>
        public static CurveArray RemoveDuplicates(CurveArray curveArray)
        {
            try
            {
                if (curveArray.Size != 0 && curveArray.Size > 1)
                {
                    List<Curve> curves = new List<Curve>();
                    CurveArray resultArray = new CurveArray();
                    foreach (Curve c in curveArray)
                    {
                        if (curves.Any(x => x.AreEqualInAnyDirection(c)))
                        {
                        }
                        else
                        {
                            curves.Add(c);
                            resultArray.Append(c);
                        }
                    }

                    return resultArray;
                }
            }
            catch
            {
            }

            return curveArray;
        }

        /// <summary>
        /// Same as the CurveArray overload: the first of each group of curves equal in either
        /// direction is kept. A null or empty list, or a failure, returns the input list itself.
        /// </summary>
        public static List<Curve> RemoveDuplicates(this List<Curve> curveArray)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(curveArray))
                {
                    List<Curve> curves = new List<Curve>();
                    List<Curve> resultArray = new List<Curve>();
                    foreach (Curve c in curveArray)
                    {
                        if (curves.Any(x => x.AreEqualInAnyDirection(c)))
                        {
                        }
                        else
                        {
                            curves.Add(c);
                            resultArray.Add(c);
                        }
                    }

                    return resultArray;
                }
            }
            catch
            {
            }

            return curveArray;
        }


        /// <summary>
        /// A null or empty list gives an empty array; a failure while appending returns the curves
        /// appended so far.
        /// </summary>
        public static CurveArray ConvertToArray(this List<Curve> curvesList)
        {
            CurveArray result = new CurveArray();
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(curvesList))
                {
                    foreach (Curve curve in curvesList)
                    {
                        result.Append(curve);
                    }
                }
            }
            catch
            {
            }

            return result;
        }


        /// <summary>
        /// Greedily merges curves: each unused curve i grows by absorbing unused curves that are
        /// parallel lines, or arcs or splines that do not together form a closed loop, whenever
        /// CurveUtils.ConnectCurves joins them. Curves matching exclude are copied to the result
        /// once and never merged. Lists of fewer than two curves, or any exception, return the
        /// input list.
        /// </summary>
        public static List<Curve> ConnectecConnectedParallelCurves(this List<Curve> curves, List<Curve> exlude = null,
            XYZ normal = null, Document doc = null)
        {
            List<Curve> resultCurves = new List<Curve>();

            try
            {
                if (CollectionUtils.IsNullOrEmptyIList(curves) || curves.Count <= 1)
                {
                    return curves;
                }

                List<int> usedIndexes = new List<int>();
                for (int i = 0; i < curves.Count; i++)
                {
                    // usedIndexes marks curves already absorbed, so each input curve ends up in at
                    // most one merged result.
                    if (usedIndexes.Any(x => x == i))
                        continue;
                    if (!CollectionUtils.IsNullOrEmptyIList(exlude))
                    {
                        if (exlude.Any(x => x.AreEqualInAnyDirection(curves[i])))
                        {
                            if (!resultCurves.Any(x => x.AreEqualInAnyDirection(curves[i])))
                            {
                                resultCurves.Add(curves[i]);
                            }

                            continue;
                        }
                    }

                    usedIndexes.Add(i);
                    Curve ci = curves[i];
                    // Resetting j to -1 after a merge rescans every unused curve, because the
                    // grown ci may now reach curves that failed to join earlier.
                    for (int j = 0; j < curves.Count; j++)
                    {
                        if (usedIndexes.Any(x => x == j))
                            continue;

                        if (!CollectionUtils.IsNullOrEmptyIList(exlude) &&
                            exlude.Any(x => x.AreEqualInAnyDirection(curves[j])))
                        {
                            if (!resultCurves.Any(x => x.AreEqualInAnyDirection(curves[j])))
                            {
                                resultCurves.Add(curves[j]);
                            }
                        }
                        else if (ci is Line && curves[j] is Line && CurveUtils.AreParallel(ci, curves[j]) ||
                            ci is Arc && curves[j] is Arc && !CurveUtils.CheckIfLoopIsClosed(new List<Curve>(){ci,curves[j]},doc) ||
                            ci is HermiteSpline && curves[j] is HermiteSpline && !CurveUtils.CheckIfLoopIsClosed(new List<Curve>(){ci,curves[j]},doc))
                        {
                            Curve r = CurveUtils.ConnectCurves(ci, curves[j]);
                            if (r != null)
                            {
                                ci = r;
                                usedIndexes.Add(j);
                                j = -1;
                            }
                            else if (normal != null && LineUtils.IsLinesParallel(ci as Line, curves[j] as Line))
                            {
                                if (LineUtils.IsPointInLine(ci as Line, (curves[j] as Line).GetEndPoint(0)) ||
                                    LineUtils.IsPointInLine(ci as Line, (curves[j] as Line).GetEndPoint(1)))
                                {
                                    r = LineUtils.JoinLines(ci as Line, curves[j] as Line, normal);
                                    if (r != null)
                                    {
                                        ci = r;
                                        usedIndexes.Add(j);
                                        j = -1;
                                    }
                                }
                            }
                        }
                    }

                    resultCurves.Add(ci);
                }
            }
            catch
            {
                return curves;
            }

            return resultCurves;
        }
        
        /// <summary>
        /// Same greedy merge as ConnectecConnectedParallelCurves, plus two more ways to join a
        /// pair: when one curve lies fully on the other, or when the lines are connected, the pair
        /// is replaced by one line between their most distant points. This also absorbs overlapping
        /// and contained segments.
        /// </summary>
        public static List<Curve> ConnectAllConnectedOrIntersectedParallelCurves(this List<Curve> curves,
            List<Curve> exlude = null, XYZ normal = null)
        {
            List<Curve> resultCurves = new List<Curve>();

            try
            {
                if (CollectionUtils.IsNullOrEmptyIList(curves) || curves.Count <= 1)
                {
                    return curves;
                }

                List<int> usedIndexes = new List<int>();
                for (int i = 0; i < curves.Count; i++)
                {
                    if (usedIndexes.Any(x => x == i))
                        continue;
                    if (!CollectionUtils.IsNullOrEmptyIList(exlude))
                    {
                        if (exlude.Any(x => x.AreEqualInAnyDirection(curves[i])))
                        {
                            if (!resultCurves.Any(x => x.AreEqualInAnyDirection(curves[i])))
                            {
                                resultCurves.Add(curves[i]);
                            }

                            continue;
                        }
                    }

                    usedIndexes.Add(i);
                    Curve ci = curves[i];
                    for (int j = 0; j < curves.Count; j++)
                    {
                        if (usedIndexes.Any(x => x == j))
                            continue;

                        if (!CollectionUtils.IsNullOrEmptyIList(exlude) &&
                            exlude.Any(x => x.AreEqualInAnyDirection(curves[j])))
                        {
                            if (!resultCurves.Any(x => x.AreEqualInAnyDirection(curves[j])))
                            {
                                resultCurves.Add(curves[j]);
                            }
                        }
                        else if (ci is Line && curves[j] is Line && CurveUtils.AreParallel(ci, curves[j]) ||
                            ci is Arc && curves[j] is Arc && !CurveUtils.CheckIfLoopIsClosed(new List<Curve>(){ci,curves[j]}) ||
                            ci is HermiteSpline && curves[j] is HermiteSpline && !CurveUtils.CheckIfLoopIsClosed(new List<Curve>(){ci,curves[j]}))
                        {
                            Curve r = CurveUtils.ConnectCurves(ci, curves[j]);
                            if (r == null && CurveUtils.IsOneCurveFullyOnAnother(ci, curves[j]))
                            {
                                r = CurveUtils.ConnectToOneLineByMostDistantPoints(new List<Curve>(){ci,curves[j]});
                            }

                            if (r == null && LineUtils.IsLinesConnected(ci as Line, curves[j] as Line))
                            {
                                r = CurveUtils.ConnectToOneLineByMostDistantPoints(new List<Curve>(){ci,curves[j]});
                            }

                            if (r != null)
                            {
                                ci = r;
                                usedIndexes.Add(j);
                                j = -1;
                            }
                            else if (normal != null && LineUtils.IsLinesParallel(ci as Line, curves[j] as Line))
                            {
                                if (LineUtils.IsPointInLine(ci as Line, (curves[j] as Line).GetEndPoint(0)) ||
                                    LineUtils.IsPointInLine(ci as Line, (curves[j] as Line).GetEndPoint(1)))
                                {
                                    r = LineUtils.JoinLines(ci as Line, curves[j] as Line, normal);
                                    if (r != null)
                                    {
                                        ci = r;
                                        usedIndexes.Add(j);
                                        j = -1;
                                    }
                                }
                            }
                        }
                    }

                    resultCurves.Add(ci);
                }
            }
            catch
            {
                return curves;
            }

            return resultCurves;
        }

        /// <summary>
        /// Orders curves by the angle, in degrees, between the direction from the centroid to each
        /// curve's midpoint and rotationVector, measured in the plane of normal. The centroid is
        /// the mean of all curve points, so points shared by curves weigh more. A curve whose
        /// midpoint lies along rotationVector from the centroid gets 0. Any failure returns the
        /// input order.
        /// </summary>
        public static List<Curve> OrderCurvesByCentroid(List<Curve> curves, XYZ normal, XYZ rotationVector)
        {
            try
            {
                XYZ centroid = PointUtils.GetMeanPoint(GetAllPoints(curves));
                List<KeyValuePair<double, Curve>> angleToCurve = new List<KeyValuePair<double, Curve>>();

                foreach (Curve curve in curves)
                {
                    double degraded = ((curve.GetMiddlePointOfCurve() - centroid).Normalize()
                        .AngleOnPlaneTo(rotationVector, normal) * (180.0 / Math.PI));
                    angleToCurve.Add(new KeyValuePair<double, Curve>(degraded, curve));
                }

                // Sorting Lines based on their angle by using LINQ
                angleToCurve = angleToCurve.OrderBy(kv => kv.Key).ToList();
                return angleToCurve.Select(kv => kv.Value).ToList();
            }
            catch
            {
            }

            return curves;
        }

        /// <summary>
        /// Sorts the caller's list in place with CurveByDirectionComparer and returns that same
        /// instance.
        /// </summary>
        public static List<Curve> OrderCurvesByDirection(List<Curve> curves, XYZ dir, bool possibleUnboundCurves = false)
        {
            CurveByDirectionComparer comparer = new CurveByDirectionComparer(dir, possibleUnboundCurves);
            curves.Sort(comparer);
            return curves;
        }

        /// <summary>
        /// Collects both end points of every curve, plus the arc point at normalized parameter 0.5
        /// for cyclic arcs and every tessellation point for ellipses, which repeats their ends.
        /// Other cyclic curve types contribute only their ends. A failure returns the points
        /// gathered so far.
        /// </summary>
        public static List<XYZ> TesselateCurveArray(CurveArray curveArray)
        {
            List<XYZ> result = new List<XYZ>();
            try
            {
                foreach (Curve c in curveArray)
                {
                    result.Add(CurveUtils.GetEndPoint(c, 0));
                    result.Add(CurveUtils.GetEndPoint(c, 1));
                    if (c.IsCyclic)
                    {
                        if (c is Arc)
                        {
                            Arc a = c as Arc;
                            result.Add(a.Evaluate(0.5, true));
                        }
                        else if (c is Autodesk.Revit.DB.Ellipse)
                        {
                            foreach (XYZ p in c.Tessellate())
                            {
                                result.Add(p);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// True when every inner curve passes IsCurveInsideLoopCompletelyOrEndPoint against the
        /// outer loop. An empty inner list gives true, and any exception gives false.
        /// </summary>
        public static bool IsLoopInsideLoopByCurveInsideCompletelyOrEndPoint(this List<Curve> innerCurves,
            List<Curve> outerCurves)
        {
            try
            {
                foreach (Curve curve in innerCurves)
                {
                    if (!IsCurveInsideLoopCompletelyOrEndPoint(curve, outerCurves))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Classifies c against loop: a curve lying on a loop curve is outside, a chord with both
        /// ends on the loop is inside without further checks, a curve fully inside per
        /// IsCurveInsideLoop is inside, and a curve with exactly one end on the loop is judged by a
        /// ray test from its free end.
        /// </summary>
        public static bool IsCurveInsideLoopCompletelyOrEndPoint(Curve c, List<Curve> loop, Document doc = null)
        {
            try
            {
                if (loop.Any(x => c.IsOnCurve(x)))
                {
                    return false;
                }

                XYZ sp = c.GetEndPoint(0);
                XYZ ep = c.GetEndPoint(1);

                if (loop.Any(x => x.IsOnCurve(sp)) && loop.Any(x => x.IsOnCurve(ep)))
                {
                    return true;
                }

                if (!IsCurveInsideLoop(c, loop))
                {
                    if (loop.Any(x => x.IsOnCurve(sp)) || loop.Any(x => x.IsOnCurve(ep)))
                    {
                        // The ray starts at the free end: at ep when only sp touches the loop,
                        // otherwise at sp. It runs 1000 units along the curve's direction.
                        Curve line = LineUtils.NewLineBound(sp, sp + c.GetVectorOfCurve() * 1000);
                        if (loop.Any(x => x.IsOnCurve(sp)) && !loop.Any(x => x.IsOnCurve(ep)))
                        {
                            line = LineUtils.NewLineBound(ep, ep + c.GetVectorOfCurve() * 1000);
                        }

                        List<Tuple<XYZ, List<Curve>>>
                            intsAndCurves = IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(loop, line);
                        // An odd number of crossings puts the free end inside; zero or an even
                        // count means outside.
                        if (CollectionUtils.IsNullOrEmptyIList(intsAndCurves) || intsAndCurves.Count % 2 == 0)
                        {
                            return false;
                        }
                        
                        return true;
                    }
                }

                if (IsCurveInsideLoop(c, loop))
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
        /// A curve that meets the loop anywhere is reported as not inside. Otherwise the curve is
        /// lengthened into a line by 1000 and its crossings with the loop are counted: an odd count
        /// means inside.
        /// </summary>
        public static bool IsCurveInsideLoop(Curve c, List<Curve> loop)
        {
            try
            {
                List<Tuple<XYZ, List<Curve>>> intsAndCurves =
                    IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(loop, c);
                if (CollectionUtils.IsNullOrEmptyIList(intsAndCurves))
                {
                    Curve lenthenCurveAsLine = CurveUtils.LenthenCurveAsLine(c, 1000d);
                    intsAndCurves =
                        IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(loop, lenthenCurveAsLine);
                    if (CollectionUtils.IsNullOrEmptyIList(intsAndCurves) || intsAndCurves.Count % 2 == 0)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Stricter variant of IsCurveInsideLoopCompletelyOrEndPoint: a chord with both ends on the
        /// loop is inside only if it crosses the loop nowhere else, and the ray test for a
        /// one-end-touching curve ignores hits at the curve's own ends before the parity check.
        /// </summary>
        public static bool IsCurveInsideLoopCompletely(Curve c, List<Curve> loop)
        {
            try
            {
                if (loop.Any(x => c.IsOnCurve(x)))
                {
                    return false;
                }

                XYZ sp = c.GetEndPoint(0);
                XYZ ep = c.GetEndPoint(1);

                if (loop.Any(x => x.IsOnCurve(sp)) && loop.Any(x => x.IsOnCurve(ep)))
                {
                    List<Tuple<XYZ, List<Curve>>>
                        intsAndCurves = IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(loop, c);
                    if (!CollectionUtils.IsNullOrEmptyIList(intsAndCurves))
                    {
                        // Hits at the chord's own ends are expected and removed, so any hit left
                        // is an interior crossing that sends the chord outside.
                        intsAndCurves.RemoveAll(x => sp.IsTwoPointsEqualByDoubleComparison(x.Item1) ||
                                                     ep.IsTwoPointsEqualByDoubleComparison(x.Item1));
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(intsAndCurves))
                    {
                        return false;
                    }

                    return true;
                }

                if (!IsCurveInsideLoop(c, loop))
                {
                    if (loop.Any(x => x.IsOnCurve(sp)) || loop.Any(x => x.IsOnCurve(ep)))
                    {
                        Curve line = LineUtils.NewLineBound(sp, sp + c.GetVectorOfCurve() * 1000);
                        if (loop.Any(x => x.IsOnCurve(sp)) && !loop.Any(x => x.IsOnCurve(ep)))
                        {
                            line = LineUtils.NewLineBound(ep, ep + c.GetVectorOfCurve() * 1000);
                        }

                        List<Tuple<XYZ, List<Curve>>>
                            intsAndCurves = IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(loop, line);
                        
                        if (!CollectionUtils.IsNullOrEmptyIList(intsAndCurves))
                        {
                            // Removing hits at sp or ep stops the touching end from being counted
                            // as a crossing and flipping the parity.
                            intsAndCurves.RemoveAll(x => sp.IsTwoPointsEqualByDoubleComparison(x.Item1) ||
                                                         ep.IsTwoPointsEqualByDoubleComparison(x.Item1));
                        }

                        if (CollectionUtils.IsNullOrEmptyIList(intsAndCurves) || intsAndCurves.Count % 2 == 0)
                        {
                            return false;
                        }
                        
                        return true;
                    }
                }

                if (IsCurveInsideLoop(c, loop))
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
        /// Only a curve with both ends on the loop can pass; it is then judged by the midpoint ray
        /// test. Everything else, including any failure, gives false.
        /// </summary>
        public static bool IsCurveIsInsideLoopByEndPoints(Curve c, List<Curve> loop, Document doc = null)
        {
            try
            {
                if (loop.Any(x => c.IsOnCurve(x)))
                {
                    return false;
                }

                XYZ sp = c.GetEndPoint(0);
                XYZ ep = c.GetEndPoint(1);

                if (loop.Any(x => x.IsOnCurve(sp)) && loop.Any(x => x.IsOnCurve(ep)))
                {
                    return IsCurveIsInsideLoopByMidlePointAndDirection(c, loop, doc);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Casts a ray 1,000,000 long from the curve's midpoint along its direction and adds the
        /// point hits to the number of loop curves lying on the ray, so a collinear overlap counts
        /// once. A positive odd total means inside: one crossing gives true, two give false.
        /// </summary>
        public static bool IsCurveIsInsideLoopByMidlePointAndDirection(Curve c, List<Curve> loop, Document doc = null)
        {
            try
            {
                if (loop.Any(x => c.IsOnCurve(x)))
                {
                    return false;
                }

                XYZ midPoint = c.GetMiddlePointOfCurve();

                Curve hitTestLine = LineUtils.NewLineBound(midPoint, midPoint + c.GetVectorOfCurve() * 1000000);

                List<Tuple<XYZ, List<Curve>>>
                    intsAndCurves = IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(loop, hitTestLine);

                List<Curve> curvesOnIntersetionLine = loop.FindAll(lc => lc.IsOnCurve(hitTestLine));
                
                int intersectionsCount = intsAndCurves.Count + curvesOnIntersetionLine.Count;
                
                if (intersectionsCount > 0 && intersectionsCount % 2 != 0)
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
        /// True when the nearest-point search below finds both a free end and a crossing, meaning c
        /// is inside with exactly one end on the loop.
        /// </summary>
        public static bool IsInsideLoopByOneEndPointOnLoop(Curve c, List<Curve> loop)
        {
            try
            {
                XYZ insidePoint = null;
                XYZ p =
                    GetNearestIntersectingPointForPointInsideLoopByCurveBeingInsideWithOneEndPointOnLoop(c, loop,
                        ref insidePoint);
                if (insidePoint != null && p != null)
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
        /// Requires exactly one end of c on the loop. insidePoint receives the free end, and a ray
        /// from it is cast away from the touching end. When the crossing count, including loop
        /// curves lying on the ray, is odd and positive, the crossing point nearest the free end is
        /// returned; otherwise null.
        /// </summary>
        public static XYZ GetNearestIntersectingPointForPointInsideLoopByCurveBeingInsideWithOneEndPointOnLoop(Curve c,
            List<Curve> loop, ref XYZ insidePoint)
        {
            try
            {
                if (loop.Any(x => c.IsOnCurve(x)))
                {
                    return null;
                }

                XYZ sp = c.GetEndPoint(0);
                XYZ ep = c.GetEndPoint(1);

                if (loop.Any(x => x.IsOnCurve(sp)) && loop.Any(x => x.IsOnCurve(ep)))
                {
                    return null;
                }

                if (!(loop.Any(x => x.IsOnCurve(sp)) || loop.Any(x => x.IsOnCurve(ep))))
                {
                    return null;
                }

                XYZ startPoint = loop.Any(x => x.IsOnCurve(sp)) ? sp : ep;
                // insidePoint is written before the parity test, so it can be set even when null
                // is returned; callers must check both.
                insidePoint = loop.Any(x => x.IsOnCurve(sp)) ? ep : sp;
                XYZ vector = c.GetVectorOfCurve();
                // The curve's direction is flipped when it points from the free end toward the
                // touching end, so the ray always heads away from the part of the loop that c
                // touches.
                if (vector.IsTwoPointsEqualByDoubleComparison(VectorUtils.GetVector(insidePoint, startPoint), 0.0001))
                {
                    vector = vector.Negate();
                }

                Curve hitTestLine = LineUtils.NewLineBound(insidePoint, insidePoint + vector * 1000000);

                List<Tuple<XYZ, List<Curve>>>
                    intsAndCurves = IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(loop, hitTestLine);

                List<Curve> curvesOnIntersetionLine = loop.FindAll(lc => lc.IsOnCurve(hitTestLine));
                
                int intersectionsCount = intsAndCurves.Count + curvesOnIntersetionLine.Count;
                if (intersectionsCount > 0 && intersectionsCount % 2 != 0)
                {
                    return insidePoint.GetNearestPoint(intsAndCurves.Select(x => x.Item1).ToList());
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Splits curves at their mutual intersections until none is left to cut: each split
        /// restarts the scan from the start, and the loop ends after a full pass without a cut.
        /// Works on a copy, so the caller's list is not changed. Pieces shorter than
        /// shortCurveTollerance are handled by CurveUtils.SplitCurve. Returns null on any
        /// exception.
        /// </summary>
        public static List<Curve> DivideCurvesByIntersections(this List<Curve> allCurves,double shortCurveTollerance,Document doc = null)
        {
            try
            {
                List<Curve> cvsCut = allCurves.Select(x => x).ToList();
                bool hasCut = true;
                while (hasCut)
                {
                    hasCut = false;
                    for (int i = 0; i < cvsCut.Count; i++)
                    {
                        bool cont = false;
                        for (int j = 0; j < cvsCut.Count; j++)
                        {
                            if(j == i) continue;
                            if (cvsCut[i].AreEqualInAnyDirection(cvsCut[j])) continue;
                            
                            // The connection point of the pair, if any, is passed to the
                            // intersection search along with the two curves.
                            XYZ conn = CurveUtils.GetConnectionPoint(cvsCut[i], cvsCut[j]);
                            XYZ intersect = IntersectionUtils.GetCurvesIntersectionPoint(cvsCut[i], cvsCut[j], conn);
                            
                            if (intersect != null)
                            {
                                Curve cI = cvsCut[i];
                                Curve cJ = cvsCut[j];
                                List<Curve> newsI = CurveUtils.SplitCurve(cI, intersect, shortCurveTollerance, true);
                                List<Curve> newsJ = CurveUtils.SplitCurve(cJ, intersect, shortCurveTollerance, true);
                                cont = !CollectionUtils.IsNullOrEmptyIList(newsI) ||
                                       !CollectionUtils.IsNullOrEmptyIList(newsJ);
                                
                                if (!CollectionUtils.IsNullOrEmptyIList(newsI))
                                {
                                    hasCut = true;
                                    // Every copy equal to the split curve in either direction is
                                    // removed, then its pieces are added at the end of the list.
                                    cvsCut.RemoveAll(c => c.AreEqualInAnyDirection(cI));
                                    cvsCut.AddRange(newsI);
                                }

                                // When curve j yields no pieces, scanning for curve i stops here;
                                // cont decides whether the outer loop restarts or moves on to the
                                // next i.
                                if (CollectionUtils.IsNullOrEmptyIList(newsJ)) break;
                                
                                hasCut = true;
                                cvsCut.RemoveAll(c => c.AreEqualInAnyDirection(cJ));
                                cvsCut.AddRange(newsJ);
                                break;
                            }
                        }

                        if (cont)
                        {
                            break;
                        }
                    }
                }

                return cvsCut;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Changes the caller's list: every curve lying on some other curve is removed, and the
        /// scan restarts at index 0 after each removal. The remaining curves are then merged with
        /// ConnectecConnectedParallelCurves, without exclusions or a normal.
        /// </summary>
        public static List<Curve> ConnectAndRemoveRedundantLines(List<Curve> curves)
        {
            for (int i = 0; i < curves.Count; i++)
            {
                if (curves.Any(c =>
                    !curves[i].AreEqualInAnyDirection(c) &&
                    curves[i].IsOnCurve(c)))
                {
                    curves.RemoveAt(i);
                    i = -1;
                }
            }

            curves = ConnectecConnectedParallelCurves(curves);
            return curves;
        }

        /// <summary>
        /// Keeps the first of each group of curves equal in either direction within 0.001, in input
        /// order. A null or empty list gives an empty list.
        /// </summary>
        public static List<Curve> Distinct(List<Curve> curves)
        {
            List<Curve> result = new List<Curve>();
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(curves))
                {
                    foreach (Curve curve in curves)
                    {
                        if (!result.Any(x => x.AreEqualInAnyDirection(curve, 0.001)))
                        {
                            result.Add(curve);
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Same angular ordering as the other OrderCurvesByCentroid overload, but around the
        /// centroid passed in rather than the mean of the curve points.
        /// </summary>
        public static List<Curve> OrderCurvesByCentroid(List<Curve> curves, XYZ normal, XYZ rotationVector, XYZ centroid)
        {
            try
            {
                List<KeyValuePair<double, Curve>> angleToCurve = new List<KeyValuePair<double, Curve>>();

                foreach (Curve curve in curves)
                {
                    double degraded = ((curve.GetMiddlePointOfCurve() - centroid).Normalize()
                        .AngleOnPlaneTo(rotationVector, normal) * (180.0 / Math.PI));
                    angleToCurve.Add(new KeyValuePair<double, Curve>(degraded, curve));
                }

                // Sorting Lines based on their angle by using LINQ
                angleToCurve = angleToCurve.OrderBy(kv => kv.Key).ToList();
                return angleToCurve.Select(kv => kv.Value).ToList();
            }
            catch
            {
            }

            return curves;
        }

        /// <summary>
        /// Drops every curve lying on a different curve, so (1,0,0)-(2,0,0) is dropped when
        /// (0,0,0)-(5,0,0) is present. Curves equal within 0.0001 do not count against each other,
        /// so duplicates both survive.
        /// </summary>
        public static List<Curve> RemoveCurvesWhichLiesOnBigger(List<Curve> curves)
        {
            List<Curve> curvesGame = new List<Curve>();
            foreach (Curve c in curves)
            {
                if (!curves.Any(x => !c.IsCurvesEqual(x, 0.0001) && c.IsOnCurve(x)))
                {
                    curvesGame.Add(c);
                }
            }

            return curvesGame;
        }

        /// <summary>
        /// Gathers the connection points of each pair of parallel lines, or of arcs or splines that
        /// do not together form a closed loop. Both orders of a pair are tried, and the
        /// comparer-backed set keeps one copy of each point. A failure returns the points gathered
        /// so far.
        /// </summary>
        public static HashSet<XYZ> CollectAllConnectionPointsFromConnectedParallelCurves(List<Curve> curves)
        {
            HashSet<XYZ> endPoints = new HashSet<XYZ>(new XYZEqualityComparer());
            try
            {
                for (int i = 0; i < curves.Count; i++)
                {
                    for (int j = 0; j < curves.Count; j++)
                    {
                        if (i != j)
                        {
                            if (curves[i] is Line && curves[j] is Line && CurveUtils.AreParallel(curves[i], curves[j]) ||
                                curves[i] is Arc && curves[j] is Arc && !CurveUtils.CheckIfLoopIsClosed(new List<Curve>() { curves[i], curves[j] }) ||
                                curves[i] is HermiteSpline && curves[j] is HermiteSpline && !CurveUtils.CheckIfLoopIsClosed(new List<Curve>() { curves[i], curves[j] }))
                            {
                                XYZ r = CurveUtils.GetConnectionPoint(curves[i], curves[j]);
                                if (r != null)
                                {
                                    endPoints.Add(r);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return endPoints;
        }

        /// <summary>
        /// Cuts a single curve at its intersections with allCurves and returns only its pieces;
        /// allCurves is not changed. A copy equal to the curve itself is skipped. Each split
        /// restarts the outer scan until a pass makes no cut. Returns null on any exception.
        /// </summary>
        public static List<Curve> DivideCurveByIntersections(Curve curve,List<Curve> allCurves,double shortCurveTollerance,Document doc = null)
        {
            try
            {
                List<Curve> cvsCut = new List<Curve>() {curve};
                bool hasCut = true;
                while (hasCut)
                {
                    hasCut = false;
                    for (int i = 0; i < cvsCut.Count; i++)
                    {
                        bool cont = false;
                        for (int j = 0; j < allCurves.Count; j++)
                        {
                            if (cvsCut[i].AreEqualInAnyDirection(allCurves[j])) continue;
                            
                            XYZ conn = CurveUtils.GetConnectionPoint(cvsCut[i], allCurves[j]);
                            XYZ intersect = IntersectionUtils.GetCurvesIntersectionPoint(cvsCut[i], allCurves[j], conn);
                            
                            if (intersect != null)
                            {
                                Curve cI = cvsCut[i];
                                List<Curve> newsI = CurveUtils.SplitCurve(cI, intersect, shortCurveTollerance, true);
                                cont = !CollectionUtils.IsNullOrEmptyIList(newsI);

                                // A split that yields no pieces leaves the curve as it is and
                                // checks the next curve of allCurves.
                                if (CollectionUtils.IsNullOrEmptyIList(newsI)) continue;

                                hasCut = true;
                                cvsCut.RemoveAll(c => c.AreEqualInAnyDirection(cI));
                                cvsCut.AddRange(newsI);
                                cont = true;
                            }
                        }

                        if (cont)
                        {
                            break;
                        }
                    }
                }

                return cvsCut;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Converts each curve array to a loop, dropping arrays that CurveLoop.Create rejects, and
        /// returns the loop with the greatest exact length. On a tie the later one wins, because
        /// OrderBy keeps input order and LastOrDefault takes the end. Returns null when no loop
        /// could be built.
        /// </summary>
        public static CurveLoop GetLongestCurveLoop(this CurveArrArray profile)
        {
            List<CurveLoop> loops = GetCurveLoops(profile);
            if (loops.Any())
            {
                return loops.OrderBy(x => x.GetExactLength()).LastOrDefault();
            }

            return null;
        }

        /// <summary>
        /// A null profile gives an empty list; arrays that fail to form a loop are skipped rather
        /// than stopping the conversion.
        /// </summary>
        public static List<CurveLoop> GetCurveLoops(CurveArrArray profile)
        {
            List<CurveLoop> result = new List<CurveLoop>();
            if (profile != null)
            {
                foreach (CurveArray ca in profile)
                {
                    CurveLoop loop = CurveArrayUtils.CreateCurveLoop(CurveArrayUtils.ToList(ca));
                    if (loop != null)
                    {
                        result.Add(loop);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Takes GeometryCurve from each model curve in order; a failure, including a null list,
        /// returns what was collected so far.
        /// </summary>
        public static List<Curve> Convert(List<ModelCurve> modelLines)
        {
            List<Curve> curves = new List<Curve>();
            try
            {
                modelLines.ForEach(ml => curves.Add(ml.GeometryCurve));
            }
            catch (Exception ex)
            {
            }

            return curves;
        }

        /// <summary>
        /// Groups cloned curves into chains joined head to tail. Each group starts from the first
        /// remaining curve and repeatedly takes a curve whose end meets the chain's start, which
        /// goes first, or whose start meets the chain's end, which goes last. Direction matters: a
        /// reversed curve is not joined. Example: with A (0,0)-(1,0), B (1,0)-(1,1) and C
        /// (2,2)-(0,0), the single group is C, A, B.
        /// </summary>
        public static List<List<Curve>> ConnectTouchingCurves(List<Curve> curves)
        {
            var touchingCurvesGroups = new List<List<Curve>>();

            var activeCurves = curves.Select(c => c.Clone()).ToList();

            while (activeCurves.IsNotEmpty())
            {
                var matchingCurves = new List<Curve>() {activeCurves.First()};
                activeCurves.RemoveAt(0);

                for (int i = 0; i < activeCurves.Count; i++)
                {
                    // The chain's ends are recomputed on every pass because each join moves one of
                    // them.
                    var endPoints = GetEndsOfConnectedCurves(matchingCurves);

                    if (activeCurves[i].EndPoint(1).EqualsXYZ(endPoints.Item1))
                    {
                        matchingCurves.Insert(0, activeCurves[i]);
                        activeCurves.RemoveAt(i);
                        if (curves.IsNotEmpty())
                        {
                            // After a join the scan restarts at the first remaining curve, since a
                            // curve skipped earlier may now fit the extended chain.
                            i = -1;
                        }
                    }
                    else if (activeCurves[i].EndPoint(0).EqualsXYZ(endPoints.Item2))
                    {
                        matchingCurves.Add(activeCurves[i]);
                        activeCurves.RemoveAt(i);
                        if (activeCurves.IsNotEmpty())
                        {
                            i = -1;
                        }
                    }
                }

                touchingCurvesGroups.Add(matchingCurves);
            }

            return touchingCurvesGroups;
        }

        /// <summary>
        /// Start of the first curve and end of the last curve of a chain; null for an empty list.
        /// </summary>
        static Tuple<XYZ, XYZ> GetEndsOfConnectedCurves(List<Curve> curves)
        {
            if (curves.IsNotEmpty())
            {
                return new Tuple<XYZ, XYZ>(curves.First().EndPoint(0), curves.Last().EndPoint(1));
            }

            return null;
        }
    }
}
