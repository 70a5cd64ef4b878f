/*
 * Extension methods over Revit curves, curve lists, curve arrays and curve loops that compare,
 * order, split, draw and turn curves into faces and solids. Most members hand off to CurveUtils,
 * CurveArrayUtils, VectorUtils, IntersectionUtils or DrawUtils, while the rest compute their
 * answer here from end point comparisons and nested loops. Several methods wrap their work in
 * try/catch and, on any exception, return a neutral value (null, -1, false, or the list as filled
 * so far) instead of throwing. The end point helpers build on each other: EndPoints feeds
 * IndexOfEndPoint and IsEndPoint, and IndexOfEndPoint feeds OppositeEndPoint. The drawing and
 * Visualize methods create elements in the given Document, which Revit only allows inside an open
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Geometry.Extensions
{
    /// <summary>
    /// Stateless holder of extension methods; nothing is cached between calls.
    /// </summary>
    public static class CurveExtensions
    {
        public static bool AreEqual(this Curve c, Curve other, double threshold = 0.0001)
        {
            return CurveUtils.IsCurvesEqual(c, other, threshold);
        }
        public static bool AreEqualInAnyDirection(this Curve c, Curve other, double threshold = 0.0001)
        {
            return CurveUtils.IsCurvesEqualAnyDirection(c, other, threshold);
        }

        public static bool AreEqual(this List<Curve> c, List<Curve> other)
        {
            return CurveArrayUtils.AreEqual(c, other);
        }

        public static XYZ Direction(this Curve curve)
        {
            return VectorUtils.GetVectorOfCurve(curve);
        }
        
        public static XYZ EndPoint(this Curve curve, int index) => CurveUtils.GetEndPoint(curve, index);

        /// <summary>The curve's end (its second end point).</summary>
        public static XYZ EndPoint(this Curve curve) => CurveUtils.GetEndPoint(curve, 1);

        /// <summary>
        /// Finds which end p is and returns the other one, or null when p is at neither end (within
        /// the default 0.0001 tolerance of IndexOfEndPoint) or when a call throws.
        /// </summary>
        public static XYZ OppositeEndPoint(this Curve curve, XYZ p)
        {
            try
            {
                int endInd = IndexOfEndPoint(curve, p);
                if (endInd == -1)
                {
                    return null;
                }
                // Index 0 maps to 1 and 1 maps to 0; for example, p at the end gives index 1, so
                // the start point is returned.
                int ind = endInd == 0 ? 1 : 0;
                return CurveUtils.GetEndPoint(curve, ind);
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        public static XYZ MiddlePoint(this Curve curve) => CurveUtils.GetMiddlePointOfCurve(curve);

        /// <summary>
        /// Draws a model curve for the geometry, optionally with a direction vector at its start,
        /// and returns the model curve that DrawUtils creates.
        /// </summary>
        public static ModelCurve DrawCurve(this Curve curve, Document doc, bool drawCurveVector = false, bool regenerateDoc = false)
        {
            ModelCurve modelCurve = null;

            if (drawCurveVector)
            {
                modelCurve = DrawCurveAndDir(curve, doc);
            }
            else
            {
                modelCurve = DrawUtils.DrawCurve(doc, curve);
            }

            // Regeneration is optional so that callers drawing many curves can regenerate once at
            // the end.
            if (regenerateDoc)
            {
                doc.Regenerate();
            }

            return modelCurve;
        }

        /// <summary>
        /// Copies the sequence to a list before the check, so a lazy sequence is evaluated only
        /// once here.
        /// </summary>
        public static bool IsClosedLoop(this IEnumerable<Curve> curves, double tolerance = 0.0001) => CurveUtils.CheckIfLoopIsClosed(curves.ToList(), null, tolerance);

        /// <summary>
        /// True only when every curve is an Arc and every arc shares the first arc's center.
        /// </summary>
        public static bool IsRoundHole(this List<Curve> loop)
        {
            try
            {
                // All is true for an empty list, but loop[0] then throws and the catch makes the
                // result false.
                if (loop.All(c => c is Arc))
                {
                    Arc firstArc = loop[0] as Arc;

                    return loop.All(arc => (arc as Arc).Center.ArePointsEqual(firstArc.Center));
                }
            }
            catch (Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// Get Middle point from points of all curves
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static XYZ GetCenter(this IEnumerable<Curve> curves)
        {
            // A null or empty sequence gives null; otherwise the points of every curve are
            // gathered.
            if (curves != null && curves.Any())
            {
                List<XYZ> points = new List<XYZ>();
                
                foreach (var c in curves)
                {
                    List<XYZ> pts = CurveUtils.GetCurvePoints(c, true);

                    if (!pts.IsNullOrEmptyIList())
                    {
                        points.AddRange(pts);
                    }
                }            

                // Duplicate points shared by adjoining curves are dropped with XYZEqualityComparer
                // before the middle point is taken, so a corner shared by two curves counts once.
                return points.Distinct(new XYZEqualityComparer()).ToList().GetMiddlePoint();
            }

            return null;
        }

        /// <summary>
        /// Draws a vector from the curve's start along its direction, then the curve itself; only
        /// the curve's ModelCurve is returned.
        /// </summary>
        public static ModelCurve DrawCurveAndDir(this Curve curve, Document doc)
        {
            DrawUtils.DrawVector(doc, curve.EndPoint(0), curve.Direction());
            return DrawUtils.DrawCurve(doc, curve);
        }

        /// <summary>
        /// Draws each curve in turn and regenerates at most once, after the last curve.
        /// </summary>
        public static void DrawCurves(this IEnumerable<Curve> curves, Document doc, bool drawDir = false, bool regenerateDoc = false)
        {
            foreach (var c in curves)
            {
                if (drawDir)
                {
                    c.DrawCurveAndDir(doc);
                }
                else
                {
                    DrawUtils.DrawCurve(doc, c);
                }
            }

            if (regenerateDoc)
            {
                doc.Regenerate();
            }
        }
        /// <summary>
        /// Draws new model curves from the geometry of existing ones; unlike the Curve overload,
        /// this one regenerates by default.
        /// </summary>
        public static void DrawCurves(this IEnumerable<ModelCurve> curves, Document doc, bool regenerateDoc = true)
        {
            foreach (var c in curves)
            {
                DrawUtils.DrawCurve(doc, c.GeometryCurve);
            }

            if (regenerateDoc)
            {
                doc.Regenerate();
            }
        }
        
        /// <summary>
        /// A null point returns false without calling CurveUtils.
        /// </summary>
        public static bool IsOnCurve(this Curve c, XYZ p, double tolerance = 0.001) => (p != null ? CurveUtils.IsOnCurve(c, p, tolerance) : false);

        public static bool IsOnCurve(this Curve c, Curve testCurve, double tolerance = 0.001) => CurveUtils.IsOnCurve(c, testCurve, tolerance);

        /// <summary>
        /// Sorts so that the curve whose midpoint is nearest endPoint comes first; a null or empty
        /// sequence is returned unchanged.
        /// </summary>
        public static IEnumerable<Curve> OrderCurves(this IEnumerable<Curve> curves, Curve directionCurve, XYZ endPoint)
        {
            if (!curves.IsNullOrEmptyList())
            {
                //// From the Orders curves first is the closest one.
                if (directionCurve is Arc)
                {
                    // For an arc the distance is measured along the arc from endPoint to each
                    // midpoint, not in a straight line.
                    curves = curves.OrderBy(c => CurveUtils.GetDistanceOnArc(directionCurve as Arc, endPoint, c.MiddlePoint()));
                }
                else
                {
                    curves = curves.OrderBy(c => endPoint.DistanceTo(c.MiddlePoint()));
                }
            }

            // OrderBy is deferred, so the returned sequence is sorted again each time it is
            // enumerated.
            return curves;
        }

        public static Curve LenthenCurve(this Curve c, double start, double end) => CurveUtils.LenthenCurve(c, start, end);

        public static List<Curve> SplitCurve(this Curve c, XYZ p, double shortCurveTolerance = 0.0025602645572916664, bool preserveDirection = true, bool returnSameCurveIfPointIsOnAnyEnd = false) => CurveUtils.SplitCurve(c, p, shortCurveTolerance, preserveDirection, returnSameCurveIfPointIsOnAnyEnd);

        public static XYZ GetConnectionPoint(this Curve c, Curve connectedCurve) => CurveUtils.GetConnectionPoint(c, connectedCurve, 0.0001);

        /// <summary>
        /// Builds a new list of reversed copies; with reverseOrder the list order flips too, so
        /// A(p→q), B(q→r) becomes B'(r→q), A'(q→p) and the chain runs back the other way.
        /// </summary>
        public static List<Curve> RevereseCurves(this List<Curve> curves, bool reverseOrder = false)
        {
            List<Curve> reversedCurves = new List<Curve>();

            try
            {
                if (!curves.IsNullOrEmptyIList())
                {
                    curves.ForEach(c => reversedCurves.Add(c.CreateReversed()));
                }

                if (reverseOrder)
                {
                    reversedCurves.Reverse();
                }
            }
            catch
            {

            }

            // If a reversal throws, the curves reversed before the failure are still returned.
            return reversedCurves;
        }

        public static XYZ Intersect(this Curve c, Plane p, bool useProjection = true) => IntersectionUtils.CurvePlaneIntersection(c, p, useProjection);

        /// <summary>
        /// Always two points per curve: start (index 0), then end (index 1).
        /// </summary>
        public static List<XYZ> EndPoints(this Curve c) => new List<XYZ>
        {
            c.EndPoint(0),
            c.EndPoint(1)
        };

        /// <summary>
        /// Flattens to two points per curve, in curve order; if a curve throws, the points gathered
        /// so far are returned.
        /// </summary>
        public static List<XYZ> EndPoints(this IEnumerable<Curve> ca)
        {
            List<XYZ> pts = new List<XYZ>();

            try
            {
                foreach (var c in ca)
                {
                    pts.AddRange(c.EndPoints());
                }
            }
            catch
            {

            }

            return pts;
        }

        /// <summary>
        /// Same as the sequence overload, but iterates a Revit CurveArray.
        /// </summary>
        public static List<XYZ> EndPoints(this CurveArray ca)
        {
            List<XYZ> pts = new List<XYZ>();

            try
            {
                foreach (Curve c in ca)
                {
                    pts.AddRange(c.EndPoints());
                }
            }
            catch
            {

            }

            return pts;
        }

        /// <summary>
        /// Returns -1 unless p matches an end within tolerance, then 0 when it matches the start
        /// and 1 otherwise.
        /// </summary>
        public static int IndexOfEndPoint(this Curve c, XYZ p, double tolerance = 0.0001)
        {
            int returnVal = -1;
            try
            {
                if (c != null && p != null && c.EndPoints().Any(x => x.ArePointsEqual(p, tolerance)))
                {
                    // When both ends coincide, as on a closed curve, the start is tested first and
                    // wins, giving 0.
                    returnVal = !p.ArePointsEqual(c.GetEndPoint(0), tolerance) ? 1 : 0;
                }
            }
            catch
            {

            }

            return returnVal;
        }

        public static bool IsEndPoint(this Curve curve, XYZ point, double tolerance = 0.0001)
        {
            if (curve == null || point == null)
            {
                return false;
            }

            // Unbound or closed curves, such as a full circle, have no usable ends, so they return
            // false before any comparison.
            if (!curve.IsBound || curve.IsClosed)
            {
                return false;
            }

            try
            {
                return curve.EndPoints().Any(endPoint => endPoint.ArePointsEqual(point, tolerance));
            }
            catch
            {

            }

            return false;
        }

        public static XYZ GetIntersectionPoint(this Curve c, Curve other) => IntersectionUtils.GetIntersectPointFirst(c, other);

        public static List<XYZ> GetIntersectionPoint(this Curve c, Face f) => IntersectionUtils.GetIntersections(c, f);

        /// <summary>
        /// When the merge throws, the input is returned as a list (or null for null input) instead
        /// of a partial result.
        /// </summary>
        public static List<Curve> ConnectConnectedParallelCurves(this IEnumerable<Curve> curves)
        {
            List<Curve> curveList = curves != null ? curves.ToList() : null;
            try
            {
                return CurveArrayUtils.ConnectecConnectedParallelCurves(curveList);
            }
            catch
            {

            }

            return curveList;
        }

        public static Curve MakeCurveGoDirection(this Curve c, XYZ dir) => CurveUtils.MakeCurveGoDirection(c, dir);

        public static double DistanceToParallelCurve(this Curve c, Curve otherCurve) => CurveUtils.GetDistanceBetweenParallelLines(c, otherCurve);

        /// <summary>
        /// Copies the loop's curves in iteration order; on an exception the curves copied so far
        /// are returned.
        /// </summary>
        public static List<Curve> ConvertToList(this CurveLoop loop)
        {
            List<Curve> curves = new List<Curve>();
            try
            {
                foreach (Curve c in loop)
                {
                    curves.Add(c);
                }
            }
            catch { }

            return curves;
        }

        /// <summary>
        /// Convert CurveArray to List of Curves
        /// </summary>
        /// <param name="curveArray"></param>
        /// <returns></returns>
        public static List<Curve> ToList(this CurveArray curveArray)
        {
            List<Curve> curves = new List<Curve>();

            foreach (Curve c in curveArray)
            {
                curves.Add(c);
            }

            return curves;
        }

        /// <summary>
        /// The model curves of a ModelCurveArray as a list, in their order.
        /// </summary>
        public static List<ModelCurve> ToList(this ModelCurveArray modelCurveArray) => modelCurveArray.Cast<ModelCurve>().ToList();

        /// <summary>
        /// Wraps all curves in one CurveLoop; nothing is caught, so a failure in CurveLoop.Create
        /// reaches the caller.
        /// </summary>
        public static List<CurveLoop> ToCurveLoopList(this CurveArray curveArray)
        {
            CurveLoop curveLoop = CurveLoop.Create(curveArray.ToList());
            return new List<CurveLoop> { curveLoop };
        }

        public static XYZ GetVectorFromPoint(this Curve c, XYZ p, bool normalized = true) => VectorUtils.GetVectorFromPoint(c, p, normalized);

        /// <summary>
        /// Keeps only curves that match no other curve in either direction; every copy of a
        /// repeated curve is dropped, not just the later ones.
        /// </summary>
        public static List<Curve> RemoveCurvesWithDuplicates(this IEnumerable<Curve> curves, double tolerance = 0.0001)
        {
            List<Curve> uniqueCurves = new List<Curve>();

            try
            {
                foreach (Curve c in curves)
                {
                    // The count includes c itself, so 1 means c has no duplicate.
                    int count = curves.FindAllExt(x => x.AreEqualInAnyDirection(c, tolerance)).Count();
                    if (count == 1)
                    {
                        uniqueCurves.Add(c);
                    }
                }
            }
            catch
            {

            }

            return uniqueCurves;
        }

        /// <summary>
        /// Keeps a curve only when no other curve lies on it and it lies on no other curve, tested
        /// both ways because IsOnCurve is directional.
        /// </summary>
        public static List<Curve> RemoveCurvesIfAnyCurveTwoCurvesLieOneOnAnother(this IEnumerable<Curve> curves, double tolerance = 0.0001)
        {
            List<Curve> uniqueCurves = new List<Curve>();

            try
            {
                int index = 0;
                foreach (Curve c in curves)
                {
                    List<Curve> otherCurves = new List<Curve>();

                    int index2 = 0;
                    foreach (Curve othercurve in curves)
                    {
                        // Positions rather than references are compared, so c is skipped against
                        // itself while two equal curves at different positions still reject each
                        // other.
                        if (index != index2)
                        {
                            if (c.IsOnCurve(othercurve, tolerance) || othercurve.IsOnCurve(c, tolerance))
                            {
                                otherCurves.Add(othercurve);
                            }
                        }
                        index2++;
                    }

                    if (otherCurves.Count == 0)
                    {
                        uniqueCurves.Add(c);
                    }
                    index++;
                }
            }
            catch
            {

            }

            return uniqueCurves;
        }

        /// <summary>
        /// Keeps curves with no free end, judged against the whole set each time; unbound arcs
        /// (full circles) are kept because they have no ends to connect.
        /// </summary>
        public static List<Curve> RemoveAllNotConnectedCurves(this IEnumerable<Curve> curves, double tolerance = 0.0001)
        {
            List<Curve> connectedCurves = new List<Curve>();

            try
            {
                int i = 0;
                foreach (var c in curves)
                {
                    if (c is Arc && !c.IsBound)
                    {
                        connectedCurves.Add(c);
                    }
                    else if (CurveUtils.GetNotConnectedEndPointOfCurve(curves.ToList(), c) == null)
                    {
                        connectedCurves.Add(c);
                    }
                    i++;
                }
            }
            catch
            {

            }

            return connectedCurves;
        }

        /// <summary>
        /// Clones both curves, projects the clones onto the plane and compares them with the
        /// default 0.0001 threshold; a failed or null projection gives false.
        /// </summary>
        public static bool AreEqualOnPlane(this Curve c, Curve other, Plane onPlane)
        {
            bool areEqual = false;
            try
            {
                Curve thisCurve = onPlane.Project(c.Clone());
                Curve otherCurve = onPlane.Project(other.Clone());

                if (thisCurve != null && otherCurve != null)
                {
                    areEqual = thisCurve.AreEqual(otherCurve);
                }
            }
            catch { }

            return areEqual;
        }

        /// <summary>
        /// Extrudes the loops one unit along the negated normal, so the cap lying at the loops' own
        /// position faces along normal.
        /// </summary>
        public static PlanarFace GetPlanarFace(this List<CurveLoop> curvesLoops, XYZ normal, Document doc = null)
        {
            PlanarFace planarFace = null;
            try
            {
                Solid extrusionGeometry = GeometryCreationUtilities.CreateExtrusionGeometry(curvesLoops, normal.Negate(), 1);
                List<Face> solidFaces = extrusionGeometry.GetSolidFaces();
                if (solidFaces != null)
                {
                    // Keeps planar faces whose normal equals the given normal.
                    List<Face> planeFaces = solidFaces.FindAll(x => x is PlanarFace && x.GetNormal().AreEqual(normal));
                    if (planeFaces != null)
                    {
                        // Of those, the first face that holds an end point or midpoint of any loop
                        // curve is chosen; null when none does or a step throws.
                        planarFace = planeFaces.Find(f => curvesLoops.Any(loop => loop.Any(c => f.IsOnFace(c.GetEndPoint(0)) || f.IsOnFace(c.GetEndPoint(1)) || f.IsOnFace(c.MiddlePoint())))) as PlanarFace;
                    }
                }
            }
            catch (Exception)
            {
            }
            return planarFace;
        }

        /// <summary>
        /// Any exception from the extrusion gives null.
        /// </summary>
        public static Solid GetSolid(this List<CurveLoop> curvesLoops, double extrusionDist, XYZ normal)
        {
            Solid solid = null;

            try
            {
                solid = GeometryCreationUtilities.CreateExtrusionGeometry(curvesLoops, normal, extrusionDist);
            }
            catch (Exception)
            {

            }

            return solid;
        }

        public static CurveArray ToCurveArray(this List<Curve> curves) => CurveArrayUtils.ConvertToArray(curves);

        public static List<XYZ> GetAllPoints(this List<Curve> curves) => CurveUtils.GetAllPointsOfCurves(curves, true);

        /// <summary>
        /// Any Arc makes the answer false; otherwise every ordered pair of directions must be at 0
        /// or 90 degrees, so parallel pairs pass too.
        /// </summary>
        public static bool AreCurvesPerpendicular(this List<Curve> curves)
        {
            bool yes = true;
            try
            {
                if (curves.Any(x=> x is Arc))
                {
                    return false;
                }

                // Each pair is checked twice (i,j and j,i); an empty or one-curve list skips the
                // loops and returns true.
                for (int i = 0; i < curves.Count; i++)
                {
                    for (int j = 0; j < curves.Count; j++)
                    {
                        if (i != j)
                        {
                            if (!curves[i].Direction().GetSmallestAngle(curves[j].Direction()).IsAngle0or90())
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                yes = false;
            }
            return yes;
        }

        /// <summary>
        /// Only two Lines can be perpendicular here; any other curve type gives false.
        /// </summary>
        public static bool IsPerpendicularTo(this Curve c, Curve to)
        {
            bool isPerpendicular = false;
            try
            {
                if (c is Line && to is Line)
                {
                    isPerpendicular = c.Direction().GetSmallestAngle(to.Direction()).IsAngle90();
                }
            }
            catch (Exception)
            {
                isPerpendicular = false;
            }
            return isPerpendicular;
        }

        public static bool IsPerpendicularTo(this Curve c, XYZ dir) => VectorUtils.IsVectorsPerpendicular(c.Direction(), dir);

        public static List<Curve> OrderCurvesByDirection(this List<Curve> curves, XYZ dir, bool possibleUnboundCurves = false) => CurveArrayUtils.OrderCurvesByDirection(curves, dir, possibleUnboundCurves);
        
        /// <summary>
        /// Returns which end of c lies nearer to its own projection on other, or -1 on an
        /// exception.
        /// </summary>
        public static int ClosestEndPoint(this Curve c, Curve other)
        {
            int closest = -1;
            try
            {
                XYZ ep0 = c.EndPoint(0);
                XYZ ep1 = c.EndPoint(1);

                XYZ p0Proj = other.GetPointProjected(ep0);
                XYZ p1Proj = other.GetPointProjected(ep1);

                // End 0 is chosen only when end 1 is strictly farther; for distances 2 and 5 the
                // result is 0, and a tie gives 1.
                closest = ep1.DistanceTo(p1Proj).IsMoreAndNotEqual(ep0.DistanceTo(p0Proj)) ? 0 : 1;
            }
            catch (Exception ex)
            {

            }

            return closest;
        }

        public static List<XYZ> GetNumberOfPointsFromCurve(this Curve c, double numberOfPoints) => CurveUtils.GetNumberOfPointsFromCurve(c, numberOfPoints);

        /// <summary>
        /// Uses the first two tessellation points: the radius vector to the second is measured
        /// against the radius vector to the first about normal, and an angle strictly below π
        /// counts as clockwise.
        /// </summary>
        public static bool IsArcClocwise(this Arc arc, XYZ normal, Document doc = null)
        {
            IList<XYZ> tesselateArc = arc.Tessellate();

            XYZ v1 = (tesselateArc[0] - arc.Center).Normalize();
            return (tesselateArc[1] - arc.Center).Normalize().
                GetAngleOnPlane(v1, normal).IsLessAndNotEqual(Math.PI);
        }

        /// <summary>
        /// Reverses the curve when newStartPoint matches its current end; otherwise a copy comes
        /// back unchanged, even if the point matches neither end.
        /// </summary>
        public static Curve StartCurvePromPoint(this Curve c, XYZ newStartPoint, double treshold = 0.0001)
        {
            Curve curve = null;

            if (c.EndPoint(1).ArePointsEqual(newStartPoint, treshold))
            {
                curve = c.CreateReversed();
            }
            else
            {
                curve = c.Clone();
            }

            return curve;
        }

        /// <summary>
        /// Joins the curves into one CurveLoop and extrudes it; a failure in either step gives
        /// null.
        /// </summary>
        public static Solid GetSolid(this List<Curve> curvesLoop, double extrusionDist, XYZ normal)
        {
            Solid solid = null;

            try
            {
                CurveLoop cl = CurveLoop.Create(curvesLoop);
                solid = new List<CurveLoop> { cl }.GetSolid(extrusionDist, normal);
            }
            catch (Exception)
            {

            }

            return solid;
        }

        /// <summary>
        /// Grows a connected set from the first curve, adding one new curve per pass that has a
        /// connection point with a curve already in the set.
        /// </summary>
        public static bool AreConnected(this List<Curve> curves)
        {
            bool connected = true;

            try
            {
                // Indices already in the set, so no curve is added twice.
                List<int> added = new List<int> { 0 };
                Curve connectedCurve = curves[0];
                List<Curve> conCurves = new List<Curve> { connectedCurve };
                // Stops when a full pass finds no new neighbour; for A–B, B–C and a separate D,
                // indices 0, 1 and 2 are added, 3 ≠ 4, so the result is false.
                while (connectedCurve != null)
                {
                    connectedCurve = null;

                    foreach (Curve c in conCurves)
                    {
                        for (int i = 0; i < curves.Count; i++)
                        {
                            if (!added.Any(x => x == i) && c.GetConnectionPoint(curves[i]) != null)
                            {
                                connectedCurve = curves[i];
                                added.Add(i);
                                break;
                            }
                        }

                        if (connectedCurve != null)
                        {
                            break;
                        }
                    }

                    if (connectedCurve != null)
                    {
                        conCurves.Add(connectedCurve);
                    }
                }

                // An empty or null list throws at curves[0], so the catch leaves the initial true.
                connected = added.Count == curves.Count;
            }
            catch (Exception)
            {

            }

            return connected;
        }

        /// <summary>
        /// Any exception from the inflation gives null.
        /// </summary>
        public static Solid GetSolidByExtrudingBothSides(this IEnumerable<Curve> curves, XYZ extrusionDir, double depth)
        {
            try
            {
                return curves.ToList().GetInflatedSolidBothSidesOfExtrusionDir(extrusionDir, depth);
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Curve.Distance returns min dist between two curves, while this one returns dist between point and plane
        /// </summary>
        /// <param name="c"></param>
        /// <param name="endPoint"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static double DistanceTo(this Curve c, int endPoint, Plane plane) => c.EndPoint(endPoint).DistanceTo(plane);

        /// <summary>
        /// Delegates the chain-building to CurveUtils with both flags passed through.
        /// </summary>
        public static List<Curve> GetContiguosCurves(this List<Curve> curves, bool recheckEndPoints = false, bool shouldSetStartingCurveForUpperEndOfCorner = false) => CurveUtils.GetContiguosCurves(curves, recheckEndPoints, shouldSetStartingCurveForUpperEndOfCorner);
        /// <summary>
        /// Creates a Generic Model DirectShape whose shape is the loop's curves.
        /// </summary>
        public static void Visualize(this CurveLoop curveLoop, Document doc)
        {
            DirectShape visualizationDS = DirectShape.CreateElement(doc, ElementIdWrapper.Create((long)BuiltInCategory.OST_GenericModel));
            List<GeometryObject> gos = new List<GeometryObject>();
            gos.AddRange(curveLoop);
            visualizationDS.SetShape(gos);
        }

        /// <summary>The curves with repeats (the same curve either way round) left out.</summary>
        public static List<Curve> Distinct(this List<Curve> curves) => CurveArrayUtils.RemoveDuplicates(curves);

        /// <summary>The curves that lie along one of the other curves (both end points on it).</summary>
        public static List<Curve> FindCurvesOnCurves(this List<Curve> curves, List<Curve> onCurves) =>
            curves.FindAll(c => onCurves.Any(o => CurveUtils.IsOnCurve(o, c.GetEndPoint(0)) && CurveUtils.IsOnCurve(o, c.GetEndPoint(1))));

        /// <summary>The curves that lie along a curve of one of the loops.</summary>
        public static List<Curve> FindCurvesOnCurves(this List<Curve> curves, List<List<Curve>> onLoops) =>
            FindCurvesOnCurves(curves, onLoops.SelectMany(l => l).ToList());

        /// <summary>The chain of curves with a line added from the last end point back to the first start point, when they differ.</summary>
        public static List<Curve> CloseLoop(this List<Curve> curves)
        {
            // Copies the input so that the caller's list is not changed.
            List<Curve> result = new List<Curve>(curves);
            if (result.Count == 0) return result;
            XYZ start = result[0].GetEndPoint(0), end = result[result.Count - 1].GetEndPoint(1);
            // Uses Revit's default tolerance of IsAlmostEqualTo; the added line runs from the last
            // end to the first start.
            if (!start.IsAlmostEqualTo(end)) result.Add(Line.CreateBound(end, start));
            return result;
        }

        /// <summary>How the two curves meet; disjoint when Revit can't tell.</summary>
        public static SetComparisonResult GetCurvesIntersectionSetComparisonResult(this Curve curve, Curve other)
        {
            try
            {
                // Uses Revit's instance Curve.Intersect; any exception it raises is reported as
                // Disjoint.
                return curve.Intersect(other);
            }
            catch
            {
                return SetComparisonResult.Disjoint;
            }
        }
    }
}
