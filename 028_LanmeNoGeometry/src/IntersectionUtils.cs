/*
 * Intersections of lines, curves, planes and faces. A line meets a plane where its parameter
 * solves the plane equation; "projection" variants use the line as if unbound, the "real" ones
 * keep only points within the line's ends. Two planes meet in an unbound line through the point
 * of the first plane nearest its origin. Curve-curve intersections come from Curve.Intersect;
 * points closer than 0.0001 on every axis count as one. Every method catches its own failures and
 * then returns null (or an empty list where a list is returned).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;

namespace LanmeNo.Geometry
{
    public static partial class IntersectionUtils
    {
        /// <summary>
        /// The point where the line through linePoint1 and linePoint2 meets the plane through
        /// planePoint with the given normal; null when the line runs parallel to the plane.
        /// </summary>
        public static XYZ LinePlaneIntersection(XYZ planeNormal, XYZ planePoint, XYZ linePoint1, XYZ linePoint2)
        {
            try
            {
                XYZ direction = linePoint2 - linePoint1;
                double denominator = planeNormal.DotProduct(direction);
                if (Math.Abs(denominator) < 1e-12)
                {
                    return null;
                }

                double t = planeNormal.DotProduct(planePoint - linePoint1) / denominator;
                return linePoint1 + direction * t;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The point where the line, taken as unbound, meets the plane.
        /// </summary>
        public static XYZ LinePlaneIntersection(this Plane plane, Line line)
        {
            try
            {
                XYZ origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
                return LinePlaneIntersection(plane.Normal, plane.Origin, origin, origin + line.Direction);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The point where the line meets the plane, only when it lies between the line's ends (an
        /// unbound line always reaches the plane unless parallel to it).
        /// </summary>
        public static XYZ LinePlaneIntersectionRealNotProjection(this Plane plane, Line line)
        {
            try
            {
                XYZ point = LinePlaneIntersection(plane, line);
                if (point != null && (!line.IsBound || IsWithinEnds(line, point)))
                {
                    return point;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The point where the curve meets the plane. With err (projection) set, a line is taken as
        /// unbound and an arc as its whole circle; otherwise the point must lie on the curve. Of
        /// several points the one nearest the curve's start is returned.
        /// </summary>
        public static XYZ CurvePlaneIntersection(this Curve curve, Plane plane, bool err = true)
        {
            try
            {
                if (curve is Line line)
                {
                    return err ? LinePlaneIntersection(plane, line) : LinePlaneIntersectionRealNotProjection(plane, line);
                }

                Curve target = curve;
                if (err && curve is Arc && curve.IsBound)
                {
                    target = curve.Clone();
                    target.MakeUnbound();
                }

                List<XYZ> points = CurvePlaneIntersections(target, plane);
                if (points.Count > 0)
                {
                    XYZ start = curve.IsBound ? curve.GetEndPoint(0) : points[0];
                    return points.OrderBy(p => p.DistanceTo(start)).First();
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Every point where the curve crosses or touches the plane: sign changes of the distance
        /// to the plane along the curve, refined by bisection. A line (taken as unbound when it is)
        /// gives at most one point. With err (projection) set, a line is taken as unbound and an arc
        /// as its whole circle.
        /// </summary>
        public static List<XYZ> CurvePlaneIntersections(Curve curve, Plane plane, bool err = false)
        {
            List<XYZ> result = new List<XYZ>();
            try
            {
                if (err && curve is Arc && curve.IsBound)
                {
                    curve = curve.Clone();
                    curve.MakeUnbound();
                }

                if (curve is Line line)
                {
                    XYZ point = line.IsBound && !err ? LinePlaneIntersectionRealNotProjection(plane, line) : LinePlaneIntersection(plane, line);
                    if (point != null)
                    {
                        result.Add(point);
                    }

                    return result;
                }

                double Side(double t) => plane.Normal.DotProduct(curve.Evaluate(t, false) - plane.Origin);
                double t0 = curve.GetEndParameter(0);
                double t1 = curve.GetEndParameter(1);
                const int steps = 72;
                for (int i = 0; i < steps; i++)
                {
                    double a = t0 + (t1 - t0) * i / steps;
                    double b = t0 + (t1 - t0) * (i + 1) / steps;
                    double fa = Side(a);
                    double fb = Side(b);
                    if (Math.Abs(fa) < 1e-9)
                    {
                        AddDistinct(result, curve.Evaluate(a, false));
                        continue;
                    }

                    if (i == steps - 1 && Math.Abs(fb) < 1e-9)
                    {
                        AddDistinct(result, curve.Evaluate(b, false));
                        continue;
                    }

                    if (fa * fb > 0)
                    {
                        continue;
                    }

                    for (int k = 0; k < 60; k++)
                    {
                        double m = (a + b) / 2;
                        double fm = Side(m);
                        if (fa * fm <= 0)
                        {
                            b = m;
                        }
                        else
                        {
                            a = m;
                            fa = fm;
                        }
                    }

                    AddDistinct(result, curve.Evaluate((a + b) / 2, false));
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// The points where the arc (as it is: bound or a whole circle) meets the plane.
        /// </summary>
        public static List<XYZ> ArcPlaneIntersection(this Arc arc, Plane plane)
        {
            return CurvePlaneIntersections(arc, plane);
        }

        /// <summary>
        /// The unbound line where two planes meet, through the point of the first plane nearest its
        /// origin; null for parallel planes.
        /// </summary>
        public static Line PlanePlaneIntersection(this Plane plane1, Plane plane2)
        {
            try
            {
                XYZ n1 = plane1.Normal;
                XYZ n2 = plane2.Normal;
                XYZ direction = n1.CrossProduct(n2);
                if (direction.GetLength() < 1e-9)
                {
                    return null;
                }

                double c = n1.DotProduct(n2);
                double h = n2.DotProduct(plane2.Origin - plane1.Origin);
                double beta = h / (1 - c * c);
                double alpha = -c * beta;
                XYZ point = plane1.Origin + n1 * alpha + n2 * beta;
                return Line.CreateUnbound(point, direction.Normalize());
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The first point the two curves share, or null.
        /// </summary>
        public static XYZ GetIntersectPointFirst(this Curve curve1, Curve curve2)
        {
            try
            {
                return GetIntersectPointsReal(curve1, curve2).FirstOrDefault();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>The points the two curves (bound or unbound) meet at.</summary>
        public static List<XYZ> GetIntersectPoints(this Curve curve1, Curve curve2) => GetIntersectPointsReal(curve1, curve2);

        /// <summary>
        /// All points the two curves share (for curves lying along each other, the ends of the
        /// shared piece).
        /// </summary>
        public static List<XYZ> GetIntersectPointsReal(this Curve curve1, Curve curve2)
        {
            List<XYZ> result = new List<XYZ>();
            try
            {
                if (curve1 != null && curve2 != null
                    && curve1.Intersect(curve2, out IntersectionResultArray results) == SetComparisonResult.Overlap
                    && results != null)
                {
                    foreach (IntersectionResult r in results)
                    {
                        AddDistinct(result, r.XYZPoint);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// The point where the line really meets one of the curves, nearest to the given point
        /// (or, without one, to the line's origin); the given point itself is left out, as the
        /// line usually starts on one of the curves there. Null when the line meets none.
        /// </summary>
        public static XYZ FindIntersectionReal(Line line, List<Curve> curves, XYZ nearestTo = null)
        {
            if (line == null || curves == null)
                return null;
            XYZ from = nearestTo ?? line.Origin;
            return curves.SelectMany(c => GetIntersectPointsReal(line, c))
                .Where(p => nearestTo == null || !p.IsTwoPointsEqualByDoubleComparison(nearestTo))
                .OrderBy(p => p.DistanceTo(from))
                .FirstOrDefault();
        }

        /// <summary>
        /// The first point the two curves share, leaving out the given point (where the curves are
        /// known to join); null when there is none.
        /// </summary>
        public static XYZ GetCurvesIntersectionPoint(this Curve curve1, Curve curve2, XYZ excludePoint = null)
        {
            try
            {
                return GetIntersectPointsReal(curve1, curve2)
                    .FirstOrDefault(p => excludePoint == null || !p.IsTwoPointsEqualByDoubleComparison(excludePoint));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The point where the infinite lines through the two lines cross, its coordinates rounded
        /// to the given decimals; null for parallel lines and for lines that pass each other further
        /// apart than one unit of the last decimal.
        /// </summary>
        public static XYZ GetLinesIntersectionPoint(this Line line1, Line line2, int decimals = 10)
        {
            if (line1 == null || line2 == null)
                return null;
            XYZ d1 = line1.Direction, d2 = line2.Direction;
            XYZ n = d1.CrossProduct(d2);
            if (n.GetLength() < 1e-9)
                return null;
            XYZ w = line2.Origin - line1.Origin;
            XYZ p1 = line1.Origin + d1 * (w.CrossProduct(d2).DotProduct(n) / n.DotProduct(n));
            XYZ p2 = line2.Origin + d2 * (w.CrossProduct(d1).DotProduct(n) / n.DotProduct(n));
            if (p1.DistanceTo(p2) > Math.Pow(10, -decimals))
                return null;
            return new XYZ(Math.Round(p1.X, decimals), Math.Round(p1.Y, decimals), Math.Round(p1.Z, decimals));
        }

        /// <summary>Where the two lines, both projected on the plane, cross there (PlaneUtils' answer).</summary>
        public static XYZ GetLinesIntersectionPointOnPlane(Plane plane, Line line1, Line line2) =>
            PlaneUtils.GetLinesIntersectionPointOnPlane(plane, line1, line2);

        /// <summary>
        /// Where two lines that don't cross meet end to end (collinear or bent members): the
        /// middle of their nearest end points, when those lie within 0.001 of each other; else null.
        /// </summary>
        public static XYZ GetIntersectionPointByMinimumDistanceBetweenEndPoints(Line line1, Line line2)
        {
            if (line1 == null || line2 == null || !line1.IsBound || !line2.IsBound)
                return null;
            var nearest = new[] { 0, 1 }.SelectMany(i => new[] { 0, 1 }, (i, j) => (p1: line1.GetEndPoint(i), p2: line2.GetEndPoint(j)))
                .OrderBy(x => x.p1.DistanceTo(x.p2))
                .First();
            return nearest.p1.DistanceTo(nearest.p2) < 0.001 ? (nearest.p1 + nearest.p2) / 2 : null;
        }

        /// <summary>
        /// Each point where the curve meets the curves of the list, with the curves of the list that
        /// pass through it (a corner of a loop is one point with its two curves).
        /// </summary>
        public static List<Tuple<XYZ, List<Curve>>> GetAllIntersectionPointsAndCurvesWithCurve(List<Curve> curves, Curve curve)
        {
            List<Tuple<XYZ, List<Curve>>> result = new List<Tuple<XYZ, List<Curve>>>();
            try
            {
                foreach (Curve c in curves)
                {
                    foreach (XYZ point in GetIntersectPointsReal(c, curve))
                    {
                        Tuple<XYZ, List<Curve>> same = result.FirstOrDefault(x => x.Item1.IsTwoPointsEqualByDoubleComparison(point));
                        if (same == null)
                        {
                            result.Add(new Tuple<XYZ, List<Curve>>(point, new List<Curve> { c }));
                        }
                        else if (!same.Item2.Contains(c))
                        {
                            same.Item2.Add(c);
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
        /// As GetAllIntersectionPointsAndCurvesWithCurve, with the curves first laid flat onto the
        /// datum plane when one is given.
        /// </summary>
        public static List<Tuple<XYZ, List<Curve>>> GetIntersectionPointsAndCurvesWithCurve(this List<Curve> curves, Curve curve, Plane datumPlane)
        {
            if (datumPlane == null)
            {
                return GetAllIntersectionPointsAndCurvesWithCurve(curves, curve);
            }

            List<Curve> flat = curves.Select(c => ProjectionUtils.CurveProjectionOnPlane(c, datumPlane)).ToList();
            return GetAllIntersectionPointsAndCurvesWithCurve(flat, ProjectionUtils.CurveProjectionOnPlane(curve, datumPlane));
        }

        /// <summary>
        /// The points where the curve meets the curves of the list, leaving out the given points.
        /// </summary>
        public static List<XYZ> GetIntersectionsWithCurves(this List<Curve> curves, Curve curve, List<XYZ> excludePoints = null)
        {
            List<XYZ> result = new List<XYZ>();
            try
            {
                foreach (Curve c in curves)
                {
                    foreach (XYZ point in GetIntersectPointsReal(c, curve))
                    {
                        if (excludePoints == null || !excludePoints.Any(p => p.IsTwoPointsEqualByDoubleComparison(point)))
                        {
                            AddDistinct(result, point);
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
        /// The points where the curve crosses the face.
        /// </summary>
        public static List<XYZ> GetIntersections(this Curve curve, Face face)
        {
            List<XYZ> result = new List<XYZ>();
            try
            {
                if (face.Intersect(curve, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null)
                {
                    foreach (IntersectionResult r in results)
                    {
                        AddDistinct(result, r.XYZPoint);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// The curves where the face meets each of the other faces.
        /// </summary>
        public static List<Curve> CollectIntersections(Face face, List<Face> faces)
        {
            List<Curve> result = new List<Curve>();
            try
            {
                foreach (Face other in faces)
                {
                    if (other != null && !ReferenceEquals(other, face)
                        && face.Intersect(other, out Curve curve) == FaceIntersectionFaceResult.Intersecting && curve != null)
                    {
                        result.Add(curve);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>The points where the curve crosses any of the element's faces.</summary>
        public static List<XYZ> FindIntersectionsMethod(this Curve curve, Element element)
        {
            List<Face> faces = null;
            return FindIntersectionsMethod(curve, element, ref faces, (Application)null);
        }

        /// <summary>
        /// The points where the curve crosses the element's faces. Faces are the element's faces
        /// when none are given; on return they hold the faces the curve crosses.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Curve curve, Element element, ref List<Face> faces, Autodesk.Revit.UI.UIApplication uiApp) =>
            FindIntersectionsMethod(curve, element, ref faces, uiApp?.Application);

        public static List<XYZ> FindIntersectionsMethod(Curve curve, Element element, ref List<Face> faces, Application app)
        {
            List<XYZ> result = new List<XYZ>();
            try
            {
                List<Face> candidates = faces.IsNullOrEmptyIList() ? FaceUtils.GetFacesAll(element) : faces;
                List<Face> crossed = new List<Face>();
                foreach (Face face in candidates)
                {
                    List<XYZ> points = GetIntersections(curve, face);
                    if (points.Count > 0)
                    {
                        crossed.Add(face);
                        points.ForEach(p => AddDistinct(result, p));
                    }
                }

                faces = crossed;
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// The points where the curve crosses the solid's faces, one for each crossing, with the face of
        /// each point in the same order.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Curve curve, Solid solid, out List<Face> faces, Application app)
        {
            List<XYZ> result = new List<XYZ>();
            faces = new List<Face>();
            try
            {
                foreach (Face face in FaceUtils.GetFacesAll(solid))
                {
                    foreach (XYZ point in GetIntersections(curve, face))
                    {
                        result.Add(point);
                        faces.Add(face);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// The points where the curve crosses the element's faces, one for each crossing; on return the
        /// faces hold the face of each point, in the same order.
        /// </summary>
        public static List<XYZ> GetIntersections(this Curve curve, Element element, ref List<Face> faces) =>
            GetIntersections(curve, () => FaceUtils.GetFacesAll(element), ref faces);

        /// <summary>The points where the curve crosses the faces given, and on return the face of each point.</summary>
        private static List<XYZ> GetIntersections(Curve curve, Func<IEnumerable<Face>> facesToCross, ref List<Face> faces)
        {
            List<XYZ> result = new List<XYZ>();
            List<Face> crossed = new List<Face>();
            try
            {
                foreach (Face face in facesToCross())
                {
                    foreach (XYZ point in GetIntersections(curve, face))
                    {
                        result.Add(point);
                        crossed.Add(face);
                    }
                }
            }
            catch
            {
            }

            faces = crossed;
            return result;
        }

        /// <summary>
        /// As GetIntersections for an element; the faces are taken in model coordinates, so the transform
        /// returned with them is the identity.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethodEPP(Curve curve, Element element, ref List<Face> faces, Application app, ref Transform transform)
        {
            transform = Transform.Identity;
            return GetIntersections(curve, element, ref faces);
        }

        /// <summary>FindIntersectionsMethodEPP with the transform before the application.</summary>
        public static List<XYZ> FindIntersectionsMethodEPP(this Curve curve, Element element, ref List<Face> faces, ref Transform transform, Application app) =>
            FindIntersectionsMethodEPP(curve, element, ref faces, app, ref transform);

        /// <summary>
        /// Each point where the line crosses the element's faces, with the face it crosses there; the
        /// faces are also handed back alone, in the same order, in model coordinates (identity transform).
        /// </summary>
        public static List<Tuple<Face, XYZ>> FindIntersectionsMethodEPP(this Line line, Element element, out List<Face> faces, out Transform transform, Application app)
        {
            List<Face> crossed = null;
            transform = null;
            List<XYZ> points = FindIntersectionsMethodEPP(line, element, ref crossed, app, ref transform);
            faces = crossed;
            return points.Select((point, index) => Tuple.Create(crossed[index], point)).ToList();
        }

        /// <summary>
        /// As GetIntersections, with the curve given in the coordinates of the element's family symbol:
        /// the points where it crosses the faces of the symbol geometry of the element's instances, and
        /// on return those faces, one for each point.
        /// </summary>
        public static List<XYZ> GetIntersectionsGeometryInstanceLocal(Curve curve, Element element, ref List<Face> faces) =>
            GetIntersections(curve, () => (GeometryObjectUtils.GetGeometryElement(element) ?? Enumerable.Empty<GeometryObject>())
                .Select(GeometryObjectUtils.GetSymbolGeometryElementFromGeometryInstance)
                .Where(symbolGeometry => symbolGeometry != null)
                .SelectMany(FaceUtils.GetFacesAll), ref faces);

        /// <summary>Each face the line crosses, with the point where it crosses it.</summary>
        public static List<Tuple<Face, XYZ>> GetIntersectingFaces(Line line, List<Face> faces)
        {
            List<Tuple<Face, XYZ>> result = new List<Tuple<Face, XYZ>>();
            foreach (Face face in faces ?? new List<Face>())
            {
                foreach (XYZ point in GetIntersections(line, face))
                {
                    result.Add(new Tuple<Face, XYZ>(face, point));
                }
            }

            return result;
        }

        private static bool IsWithinEnds(Line line, XYZ point)
        {
            double along = (point - line.GetEndPoint(0)).DotProduct(line.Direction);
            return along > -0.0001 && along < line.Length + 0.0001;
        }

        private static void AddDistinct(List<XYZ> points, XYZ point)
        {
            if (point != null && !points.Any(p => p.IsTwoPointsEqualByDoubleComparison(point)))
            {
                points.Add(point);
            }
        }

        /// <summary>The points where the curve crosses the face (GetIntersections under the name some callers use).</summary>
        public static List<XYZ> FindIntersectionMethod(this Curve curve, Face face) => GetIntersections(curve, face);

        /// <summary>Whether c lies along with: both its end points on with.</summary>
        public static bool IsCurvesSubsetOrEqual(this Curve c, Curve with) =>
            c != null && with != null && CurveUtils.IsOnCurve(with, c.GetEndPoint(0)) && CurveUtils.IsOnCurve(with, c.GetEndPoint(1));

        /// <summary>
        /// Whether the curve meets the arc only at the given points or where it touches the arc
        /// (runs square to the arc's radius there) without crossing it.
        /// </summary>
        public static bool OnlyTouchesArc(this Arc arc, Curve curve, List<XYZ> excludePoints)
        {
            var direction = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            return GetIntersectPointsReal(arc, curve)
                .Where(p => excludePoints == null || !excludePoints.Any(e => e.IsTwoPointsEqualByDoubleComparison(p)))
                .All(p => Math.Abs((p - arc.Center).Normalize().DotProduct(direction)) < 0.0001);
        }

        /// <summary>Whether the curves meet anywhere: crossing, touching, or one lying along the other.</summary>
        public static bool IsCurvesIntersectingInAnyWay(this Curve c1, Curve c2) =>
            c1 != null && c2 != null && c1.Intersect(c2) != SetComparisonResult.Disjoint;

        /// <summary>The points where the curves cross the plane, one per crossing curve.</summary>
        public static List<XYZ> CurvePlaneIntersection(this List<Curve> curves, Plane plane, bool err = true) =>
            curves.Select(c => CurvePlaneIntersection(c, plane, err)).Where(p => p != null).ToList();
    }
}
