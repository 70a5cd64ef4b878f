/*
 * Projects points, vectors and curves onto planes, curves, faces and arcs in the Revit API, mostly
 * as extension methods that call one another. Plane projections start in the normal-and-point
 * overload of PointProjectionOnPlane. Line, curve-array and list methods run each endpoint or
 * control point through it and rebuild the result from the projected points. Curve and face point
 * projections rely on Revit's Project methods. Most methods catch every exception and return null
 * on failure. The exceptions are the plain line-on-plane overloads, which return their input line,
 * and a few methods with no try block, which let errors escape.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;
using LanmeNo.LoggingUtility;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Geometry;

public static class ProjectionUtils
{
    /// <summary>
    /// The projection line passes through tp and tp + n. It is handed to the intersection helper
    /// together with the plane normal n and the plane point p, so the result is where tp lands when
    /// moved along n.
    /// </summary>
    public static XYZ PointProjectionOnPlane(XYZ n, XYZ p, XYZ tp)
    {
        XYZ pointAlongNormal = new XYZ(tp.X + n.X, tp.Y + n.Y, tp.Z + n.Z);
        return IntersectionUtils.LinePlaneIntersection(n, p, tp, pointAlongNormal);
    }

    /// <summary>
    /// Project point on curve perpendicularly
    /// </summary>
    /// <param name="line">Curve to project on</param>
    /// <param name="point">Point to project on curve</param>
    /// <returns></returns>
    public static XYZ GetPointProjectedPerpendicular(this Curve line, XYZ point)
    {
        if (line == null)
        {
            return null;
        }

        // Any exception, such as a null point reaching DistanceTo, ends in the null below.
        try
        {
            //Get projected point on curve
            XYZ projectedPoint = GetPointProjected(line, point);
            //Check if curve is bound
            if (!line.IsBound)
            {
                return projectedPoint;
            }

            //Check if projected on unbound curve is near to the projected point
            Curve unboundedLine = line.Clone();
            unboundedLine.MakeUnbound();
            XYZ projectOnUnbound = GetPointProjected(unboundedLine, point);
            double distance2 = point.DistanceTo(projectedPoint);
            double distanceOnUnbound = point.DistanceTo(projectOnUnbound); ;

            // The two distances match within 0.001 only when the bound projection did not clamp to
            // an end.
            if (Math.Abs(distance2 - distanceOnUnbound) < 0.001)
            {
                return projectedPoint;
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// Project point on curve
    /// </summary>
    /// <param name="curve">Curve to project on</param>
    /// <param name="point">Point to project on curve</param>
    /// <returns></returns>
    public static XYZ GetPointProjected(this Curve curve, XYZ point)
    {
        // Null curve or point, a missing projection result, or a thrown exception all give null.
        try
        {
            if (curve != null && point != null)
            {
                IntersectionResult intersectionResult = curve.Project(point);
                if (intersectionResult != null && intersectionResult.XYZPoint != null)
                {
                    return intersectionResult.XYZPoint;
                }
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// Project line on line
    /// </summary>
    /// <param name="line">the line to project on line</param>
    /// <param name="projectToLine">the line to be projected on</param>
    /// <returns></returns>
    public static Line LineProjectationOnLine(this Curve line, Curve projectToLine)
    {
        // Each endpoint of line is projected separately onto projectToLine, and a bound line is
        // built between the two results. If either projection fails or an exception occurs, null
        // is returned.
        try
        {
            if (line != null && projectToLine != null)
            {
                XYZ sp = GetPointProjected(projectToLine, CurveUtils.GetEndPoint(line, 0));
                XYZ ep = GetPointProjected(projectToLine, CurveUtils.GetEndPoint(line, 1));
                if (sp != null && ep != null)
                {
                    return LineUtils.NewLineBound(sp, ep);
                }
            }
        }
        catch
        {
        }

        return null;
    }


    /// <summary>
    /// Project point on face
    /// </summary>       
    /// <param name="face">Face to project on</param>
    /// <param name="point">Point to project on face</param>
    /// <returns></returns>
    public static XYZ GetPointProjected(this Autodesk.Revit.DB.Face face, XYZ point)
    {
        // There is no try block here, so exceptions from Face.Project reach the caller. A null
        // intersection result, which Revit gives when the point has no projection onto the face,
        // becomes null.
        if (face != null && point != null)
        {
            IntersectionResult intersectionResult = face.Project(point);
            if (intersectionResult != null && intersectionResult.XYZPoint != null)
            {
                return intersectionResult.XYZPoint;
            }
        }

        return null;
    }

    /// <summary>
    /// Points that fail to project are dropped, so the result can be shorter than the input and its
    /// indices need not match. A null list throws, because there is no try block.
    /// </summary>
    public static List<XYZ> GetPointsProjected(Autodesk.Revit.DB.Face face, List<XYZ> points)
    {
        List<XYZ> XYZs = new List<XYZ>();
        foreach (XYZ point in points)
        {
            XYZ item = GetPointProjected(face, point);
            if (item != null)
            {
                XYZs.Add(item);
            }
        }

        return XYZs;
    }

    /// <summary>
    /// Delegates to the Curve overload, so a bound line can return an endpoint instead of a
    /// perpendicular foot, unlike GetPointProjectedPerpendicular.
    /// </summary>
    public static XYZ GetPointProjectedWith90Deg(this Line line, XYZ point)
    {
        return GetPointProjected(line, point);
    }

    /// <summary>
    /// Project point on plane
    /// </summary>
    /// <param name="p"></param>
    /// <param name="tp"></param>
    /// <returns></returns>
    public static XYZ PointProjectionOnPlane(this Plane p, XYZ tp)
    {
        // A null plane throws on p.Normal, which is caught and turned into null.
        try
        {
            return PointProjectionOnPlane(p.Normal, p.Origin, tp);
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Project list of points on plane
    /// </summary>
    /// <param name="p"></param>
    /// <param name="points"></param>
    /// <returns></returns>
    public static List<XYZ> PointsProjectionOnPlane(Plane p, IEnumerable<XYZ> points)
    {
        // Failed points are skipped. An exception, such as a null plane or list, returns null and
        // throws away the points collected so far.
        try
        {
            List<XYZ> pts = new List<XYZ>();
            foreach (XYZ point in points)
            {
                XYZ projected = PointProjectionOnPlane(p.Normal, p.Origin, point);
                if (projected != null)
                {
                    pts.Add(projected);
                }
            }

            return pts;
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Line projection on plane
    /// </summary>
    /// <param name="doc">Revit document</param>    
    /// <param name="plane">plane we want to project</param>
    /// <param name="line">line to project</param>
    /// <returns>Projected line</returns>
    public static Line LineProjectationOnPlane(Document doc, Plane plane, Line line)
    {
        // On a null argument or any exception the input line comes back unchanged, so callers
        // cannot tell a failure from a success by a null check.
        try
        {
            if (plane != null && line != null)
            {
                return LineUtils.NewLineBound(PointProjectionOnPlane(plane, LineUtils.GetEndPoint(line, 0)),
                    PointProjectionOnPlane(plane, LineUtils.GetEndPoint(line, 1)));
            }
        }
        catch
        {
        }

        return line;
    }

    /// <summary>
    /// Project line on plane, return line with the same type of input
    /// </summary>
    /// <param name="plane"> plane we want to project on</param>
    /// <param name="line">Line to project</param>
    /// <returns></returns>
    public static Line LineProjectationOnPlane(this Plane plane, Line line)
    {
        try
        {
            if (plane != null && line != null)
            {
                // A bound line keeps its own endpoints. An unbound line has none, so two points
                // are taken at raw parameters 0 and 1 with Evaluate, projected, joined into a
                // bound line, and then made unbound again. This keeps the output's boundedness the
                // same as the input's.
                if (line.IsBound)
                {
                    return LineUtils.NewLineBound(PointProjectionOnPlane(plane, LineUtils.GetEndPoint(line, 0)),
                        PointProjectionOnPlane(plane, LineUtils.GetEndPoint(line, 1)));
                }
                else
                {
                    Line projectedLine = LineUtils.NewLineBound(PointProjectionOnPlane(plane, line.Evaluate(0, false)),
                        PointProjectionOnPlane(plane, line.Evaluate(1, false)));
                    projectedLine.MakeUnbound();
                    return projectedLine;
                }
            }
        }
        catch
        {
        }

        // As in the overload above, failure returns the original line rather than null.
        return line;
    }

    /// <summary>
    /// Projection on plane (a for each)
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="curveArray"></param>
    /// <returns></returns>
    public static CurveArray CurveArrayProjectionOnPlane(Plane plane, CurveArray curveArray)
    {
        // The array is created before the loop, so an exception partway through returns a partly
        // filled array. A null plane, a null array or an empty array returns null, not an empty
        // array.
        CurveArray projectedCurveArray = null;
        try
        {
            if (plane != null && curveArray != null && curveArray.Size > 0)
            {
                projectedCurveArray = new CurveArray();
                foreach (Curve curve in curveArray)
                {
                    // The curve is projected along the plane normal first. Curve types
                    // ProjectOnPlaneByNormal does not handle, or failed projections, fall back to
                    // a straight line between the projected endpoints, so any such curve comes
                    // back as its chord.
                    projectedCurveArray.Append(ProjectOnPlaneByNormal(curve, plane, plane.Normal) ??
                        LineUtils.NewLineBound(PointProjectionOnPlane(plane, CurveUtils.GetEndPoint(curve, 0)),
                        PointProjectionOnPlane(plane, CurveUtils.GetEndPoint(curve, 1))));
                }
            }
        }
        catch
        {
        }

        return projectedCurveArray;
    }

    /// <summary>
    /// Projection on plane (a for each)
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="curves"></param>
    /// <returns></returns>
    public static List<Curve> CurvesProjectionOnPlane(Plane plane, List<Curve> curves)
    {
        List<Curve> projected = null;
        try
        {
            // Null curves are dropped from the result. A null or empty input list, or a null
            // plane, gives null. An exception keeps whatever was added before it.
            if (plane != null && !curves.IsNullOrEmptyIList())
            {
                projected = new List<Curve>();
                foreach (Curve curve in curves)
                {
                    Curve projectedCurve = ProjectionUtils.CurveProjectionOnPlane(curve, plane);
                    if (projectedCurve != null)
                    {
                        projected.Add(projectedCurve);
                    }
                }
            }
        }
        catch
        {
        }

        return projected;
    }

    /// <summary>
    /// project curve on plane
    /// </summary>
    /// <param name="curve"></param>
    /// <param name="plane"></param>
    /// <returns></returns>
    public static Curve CurveProjectionOnPlane(this Curve curve, Plane plane)
    {
        try
        {
            // A bound arc is rebuilt from three projected points: its two ends and its middle
            // point, which serves as the point on the arc. An unbound arc is rebuilt as a full
            // circle from 0 to 2π around the projected centre. It keeps the original radius and
            // uses the X and Y directions mapped onto the plane.
            if (curve is Arc arc)
            {
                if (arc.IsBound)
                {
                    XYZ newSp = PointProjectionOnPlane(plane, CurveUtils.GetEndPoint(curve, 0));
                    XYZ newEp = PointProjectionOnPlane(plane, CurveUtils.GetEndPoint(curve, 1));
                    XYZ newPt3 = PointProjectionOnPlane(plane, curve.GetMiddlePointOfCurve());
                    return Arc.Create(newSp, newEp, newPt3);
                }
                else
                {
                    return Arc.Create(PointProjectionOnPlane(plane, arc.Center),
                        arc.Radius,
                        0,
                        2 * Math.PI,
                        VectorUtils.GetVectorOnPlane(arc.XDirection, plane),
                        VectorUtils.GetVectorOnPlane(arc.YDirection, plane));
                }
            }
            else
            {
                // Any curve that is neither an Arc nor a Line becomes null through the as cast,
                // and the line overload then returns that null.
                return ProjectionUtils.LineProjectationOnPlane(plane, curve as Line);
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// project curve on plane
    /// </summary>
    /// <param name="curve"></param>
    /// <param name="plane"></param>
    /// <param name="normal"> line normal</param>
    /// <returns></returns>
    public static Curve ProjectOnPlaneByNormal(Curve curve, Plane plane, XYZ normal)
    {
        // Each point is moved onto the plane by building a line through it along normal and
        // intersecting that line with the plane. Unlike CurveProjectionOnPlane, this works for any
        // normal direction, not only the plane's own normal.
        try
        {
            XYZ start = CurveUtils.GetEndPoint(curve, 0);
            XYZ end = CurveUtils.GetEndPoint(curve, 1);

            if (curve is Arc arc)
            {
                if (arc.IsBound)
                {
                    XYZ middle = curve.GetMiddlePointOfCurve();
                    XYZ projectedStartPoint = IntersectionUtils.CurvePlaneIntersection(start.NewLine(normal, false), plane, true);
                    XYZ projectedEndPoint = IntersectionUtils.CurvePlaneIntersection(end.NewLine(normal, false), plane, true);
                    XYZ projectedMiddlePoint = IntersectionUtils.CurvePlaneIntersection(middle.NewLine(normal, false), plane, true);
                    // All three projected points are needed for a three-point arc. If any is
                    // missing, control falls through to the null at the end.
                    if (projectedStartPoint != null &&
                        projectedEndPoint != null &&
                        projectedMiddlePoint != null)
                    {
                        return Arc.Create(projectedStartPoint,
                            projectedEndPoint,
                            projectedMiddlePoint);
                    }
                }
                else
                {
                    XYZ center = arc.Center;
                    XYZ intersectionCenter = IntersectionUtils.CurvePlaneIntersection(center.NewLine(normal, false), plane, true);
                    if (intersectionCenter != null)
                    {
                        return Arc.Create(intersectionCenter,
                            arc.Radius,
                            0,
                            2 * Math.PI,
                            VectorUtils.GetVectorOnPlane(arc.XDirection, plane),
                            VectorUtils.GetVectorOnPlane(arc.YDirection, plane));
                    }
                }
            }
            else if (curve is Line)
            {
                XYZ lS = IntersectionUtils.CurvePlaneIntersection(start.NewLine(normal, false), plane, true);
                XYZ lE = IntersectionUtils.CurvePlaneIntersection(end.NewLine(normal, false), plane, true);
                return lS.NewLine(lE, true);
            }
            else if (curve is HermiteSpline)
            {
                List<XYZ> projectedHermiteControlPoints = new List<XYZ>();
                // Control points whose line misses the plane are skipped, so the spline can come
                // back with fewer control points than it had. It is created non-periodic.
                foreach (XYZ point in (curve as HermiteSpline).ControlPoints)
                {
                    XYZ intersectionPoint = IntersectionUtils.CurvePlaneIntersection(point.NewLine(normal, false), plane, true);
                    if (intersectionPoint != null)
                    {
                        projectedHermiteControlPoints.Add(intersectionPoint);
                    }
                }
                if (!projectedHermiteControlPoints.IsNullOrEmptyIList())
                {
                    return HermiteSpline.Create(projectedHermiteControlPoints, false);
                }
            }
        }
        catch
        {
        }

        // Reached for unsupported curve types, such as ellipses and NURBS splines, and for failed
        // arc or spline projections.
        return null;
    }

    public static List<XYZ> GetPointsProjectedPerpendicular(this Curve line, List<XYZ> points)
    {
        List<XYZ> projected = null;
        try
        {
            // Unlike the other list methods, null results are kept, so each output index matches
            // its input point. A null or empty list gives null.
            if (line != null && !points.IsNullOrEmptyIList())
            {
                projected = new List<XYZ>();
                points.ForEach(p => projected.Add(GetPointProjectedPerpendicular(line, p)));
            }
        }
        catch
        {
        }

        return projected;
    }

    /// <summary>The line projected on the plane (the plane-first form, called on the line).</summary>
    public static Line LineProjectationOnPlane(this Line line, Plane plane) => LineProjectationOnPlane(plane, line);

    /// <summary>
    /// Project line on plane along a given direction
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="line"></param>
    /// <param name="projectionDirection"></param>
    /// <returns></returns>
    public static Line LineProjectationOnPlane(Plane plane, Line line, XYZ projectionDirection)
    {
        // A direction parallel to the normal is the same as orthogonal projection, so the simpler
        // overload is used. That overload returns the input line on failure, while this method
        // returns null when either endpoint misses.
        if (VectorUtils.AreParallel(plane.Normal, projectionDirection.Normalize()))
        {
            return ProjectionUtils.LineProjectationOnPlane(plane, line);
        }

        // Each endpoint gets an auxiliary line running from it along projectionDirection, and that
        // line is intersected with the plane. There is no try block, so a null plane, line or
        // direction throws.
        XYZ su = IntersectionUtils.LinePlaneIntersection(plane, Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(0) + projectionDirection));
        XYZ eu = IntersectionUtils.LinePlaneIntersection(plane, Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(1) + projectionDirection));
        if (su == null || eu == null)
        {
            return null;
        }

        return Line.CreateBound(su, eu);
    }

    /// <summary>
    /// Project line on plane with line Z verticality
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="line"></param>
    /// <returns></returns>
    public static Line LineProjectationOnPlaneVertically(Plane plane, Line line)
    {
        // The line is first translated so that its midpoint lands on the plane straight above or
        // below it, then projected orthogonally. Example: on the plane z = 10, a line with its
        // midpoint at z = 3 is moved by (0, 0, 7) before projection. The vertical probe runs 100
        // units each way from the midpoint. A vertical plane gives no intersection, and the method
        // returns null.
        if (plane != null && line != null)
        {
            XYZ mp = line.GetMiddlePointOfCurve();
            XYZ np = IntersectionUtils.LinePlaneIntersection(plane, LineUtils.NewLineBound(mp + XYZ.BasisZ.Negate() * 100, mp + XYZ.BasisZ * 100));
            if (np != null)
            {
                Line movedLine = line.CreateTransformed(Transform.CreateTranslation(np - mp)) as Line;
                if (movedLine != null)
                {
                    return ProjectionUtils.LineProjectationOnPlane(plane, movedLine);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same as the method below with the world Z axis as the vertical.
    /// </summary>
    public static XYZ LineVectorProjectationOnPlaneVerticallyByEndPoints(Plane plane, Line line)
    {
        return LineVectorProjectionOnPlaneVerticallyByEndPoints(plane, line, XYZ.BasisZ);
    }

    public static XYZ LineVectorProjectionOnPlaneVerticallyByEndPoints(Plane plane, Line line, XYZ verticalVector)
    {
        // Unbound lines have no endpoints to shift, so they return null.
        if (plane != null && line != null && line.IsBound)
        {
            XYZ startPointOnPlane = CurveUtils.GetEndPoint(line, 0);
            XYZ endPointOnPlane = CurveUtils.GetEndPoint(line, 1);
            // Each endpoint is moved along verticalVector onto the plane, using a 200-unit segment
            // centred on the point. The result is the vector between the two landed points.
            XYZ startPointProjected = IntersectionUtils.LinePlaneIntersection(plane, LineUtils.NewLineBound(startPointOnPlane + verticalVector.Negate() * 100, startPointOnPlane + verticalVector * 100));
            XYZ endPointProjected = IntersectionUtils.LinePlaneIntersection(plane, LineUtils.NewLineBound(endPointOnPlane + verticalVector.Negate() * 100, endPointOnPlane + verticalVector * 100));
            if (startPointProjected != null && endPointProjected != null)
            {
                return VectorUtils.GetVector(startPointProjected, endPointProjected);
            }
        }

        return null;
    }

    public static XYZ VectorProjectionOnPlane(this XYZ vector, XYZ planeNormal)
    {
        try
        {
            // The vector is laid out from the origin, scaled by 10, and its ends are moved along
            // world Z onto a plane through the origin with planeNormal. This equals an orthogonal
            // projection only when planeNormal is vertical. Example: for normal (0, 0, 1) and
            // vector (1, 0, 1), the ends (0, 0, 0) and (10, 0, 10) land at (0, 0, 0) and (10, 0,
            // 0).
            Line vectorLine = LineUtils.NewLineBound(XYZ.Zero, XYZ.Zero + (vector * 10));
            return ProjectionUtils.LineVectorProjectationOnPlaneVerticallyByEndPoints(Plane.CreateByNormalAndOrigin(planeNormal, XYZ.Zero), vectorLine);
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Project a curve on an arc according to center of arc only
    /// </summary>
    /// <param name="c"></param>
    /// <param name="projectionArc"></param>
    /// <param name="makeProjectedToGoByArc"></param>
    /// <returns></returns>
    public static Arc ProjectLineToArcByArcCenter(Curve c, Arc projectionArc, bool makeProjectedToGoByArc)
    {
        // The endpoints of c are carried onto projectionArc by intersecting the arc with planes
        // perpendicular to it at those points. The middle point is projected onto the arc with
        // Curve.Project. Any endpoint whose intersection fails keeps its original position.
        XYZ sp = null;
        try
        {
            sp = c.GetEndPoint(0);
            XYZ middlePoint = c.MiddlePoint();
            XYZ ep = c.GetEndPoint(1);

            Plane startPlane = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(projectionArc, sp, false);
            Plane endPlane = PlaneUtils.GetPerpendicularPlaneOnArcInPoint(projectionArc, ep, false);

            XYZ sp2 = IntersectionUtils.CurvePlaneIntersection(projectionArc, startPlane, true);
            if (sp2 != null)
            {
                sp = sp2;
            }

            XYZ ep2 = IntersectionUtils.CurvePlaneIntersection(projectionArc, endPlane, true);
            if (ep2 != null)
            {
                ep = ep2;
            }

            middlePoint = ProjectionUtils.GetPointProjected(projectionArc, middlePoint);

            // Sorting the two ends by their distance along the arc from its first endpoint makes
            // the new arc run in the same direction as projectionArc.
            if (makeProjectedToGoByArc)
            {
                List<XYZ> xyzs = new List<XYZ> { sp, ep };
                xyzs = xyzs.OrderBy(x => projectionArc.GetDistanceOnArc(projectionArc.GetEndPoint(0), x)).ToList();
                sp = xyzs[0];
                ep = xyzs[1];
            }

            // Any exception, including one from building the three-point arc, gives null.
            return CurveUtils.NewArc(sp, ep, middlePoint);
        }
        catch
        {
        }

        return null;
    }
}
