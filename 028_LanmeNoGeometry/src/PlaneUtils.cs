/*
 * Plane and reference-plane helpers for Revit geometry. They build planes from normals, faces,
 * views, curve loops and element location lines, and test how points, curves, faces and other
 * planes sit against a plane: on it, parallel to it, in front of it or at what distance. Most
 * tests project a point onto the plane with ProjectionUtils.PointProjectionOnPlane and compare the
 * gap with a tolerance. Most helpers catch exceptions and return null, false or -1 instead. The
 * sketch-plane and reference-plane creators change the document, so they need an open transaction.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry
{
    public static class PlaneUtils
    {
        /// <summary>
        /// Public and writable, so a change here affects IsPointOnPlane(point, p) and
        /// IsCurveInFrontOfPlaneByAnyEndPoint for every caller. The 0.017 parameter defaults
        /// elsewhere are separate compile-time constants and do not follow this field.
        /// </summary>
        public static double TRESHOLD = 0.017;
        /// <summary>
        /// Returns null when the document is null, is not modifiable (no open transaction), or
        /// SketchPlane.Create throws; callers must check for null.
        /// </summary>
        public static SketchPlane NewSketchPlane(Document doc, Plane plane)
        {
            SketchPlane result = null;
            try
            {
                if (doc != null && doc.IsModifiable)
                {
                    result = SketchPlane.Create(doc, plane);
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Any exception from CurveLoop.GetPlane is swallowed and yields null.
        /// </summary>
        public static Plane GetPlane(CurveLoop curveLoop)
        {
            try
            {
                return curveLoop.GetPlane();
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// True when p0 is nearer the plane than p1, or equally near within DoubleUtilities'
        /// tolerance. Each distance is measured from the point to its own projection. Null inputs
        /// or an exception give false.
        /// </summary>
        public static bool IsPointCloserToPlaneThen(Plane plane, XYZ p0, XYZ p1)
        {
            try
            {
                if (plane != null && p0 != null && p1 != null)
                {
                    XYZ projectionP0 = ProjectionUtils.PointProjectionOnPlane(plane, p0);
                    XYZ projectionP1 = ProjectionUtils.PointProjectionOnPlane(plane, p1);

                    double p0Dist = p0.DistanceTo(projectionP0);
                    double p1Dist = p1.DistanceTo(projectionP1);
                    if (p0Dist < p1Dist || DoubleUtilities.IsDoublesEqual(p0Dist, p1Dist))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// The plane is given by normal n and point p. d works out to p·n − la·n, which is the
        /// offset of la from the plane along n. The line lies on the plane when its direction (lb −
        /// la) is perpendicular to n and la is on the plane, both within 0.001. For example, with
        /// n=(0,0,1), p=(0,0,2), la=(0,0,2) and lb=(3,0,2), both terms are 0, giving true.
        /// </summary>
        public static bool LineLiesOnThePlane(XYZ n, XYZ p, XYZ la, XYZ lb)
        {
            double d = -(-p.DotProduct(n)) - la.DotProduct(n);
            if (Math.Abs((lb - la).DotProduct(n)) < 0.001 & Math.Abs(d) < 0.001)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same test as the vector overload, using the curve's two end points from CurveUtils. Only
        /// the ends are checked, so a curved segment whose ends and chord lie in the plane passes
        /// too.
        /// </summary>
        public static bool LineLiesOnThePlane(Plane plane, Curve curve, double tolerance = 0.001)
        {
            if (plane == null || curve == null)
            {
                return false;
            }
            XYZ la = CurveUtils.GetEndPoint(curve, 0);
            XYZ lb = CurveUtils.GetEndPoint(curve, 1);
            double d = -(-plane.Origin.DotProduct(plane.Normal)) - la.DotProduct(plane.Normal);
            if (Math.Abs((lb - la).DotProduct(plane.Normal)) < tolerance & Math.Abs(d) < tolerance)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Counts as parallel when the curve lies on the plane or when the plane's Intersect with
        /// the curve returns null.
        /// </summary>
        public static bool IsCurveParallelToPlane(this Plane plane, Curve curve)
        {
            if (plane == null || curve == null)
            {
                return false;
            }
            return LineLiesOnThePlane(plane, curve) || plane.Intersect(curve, true) == null;
        }
        /// <summary>
        /// The vector is projected onto the plane. It is parallel when the projection equals the
        /// original, in either direction.
        /// </summary>
        public static bool IsVectorParallelToPlane(Plane plane, XYZ vector)
        {
            if (plane == null || vector == null)
            {
                return false;
            }
            XYZ vecOnPlane = VectorUtils.GetVectorOnPlane(vector, plane);
            if (vecOnPlane != null && VectorUtils.IsVectorsEqualAnySide(vecOnPlane, vector))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Normals must match component-wise within 0.0001, so planes with opposite normals are
        /// treated as different. Then p1's origin is projected onto p2 and must land on itself.
        /// </summary>
        public static bool IsTheSamePlane(this Plane p1, Plane p2)
        {
            if (p1 != null && p2 != null)
            {
                if (PointUtils.IsTwoPointsEqualByDoubleComparison(p1.Normal, p2.Normal, 0.0001))
                {
                    XYZ projectedp2Origin = ProjectionUtils.PointProjectionOnPlane(p2, p1.Origin);
                    if (projectedp2Origin != null)
                    {
                        if (DoubleUtilities.IsDoublesEqual(projectedp2Origin.DistanceTo(p1.Origin), 0))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Normals are compared by distance (&lt; 0.001); p2 is then tested against the plane
        /// through p1 with normal n1.
        /// </summary>
        public static bool IsTheSamePlane(XYZ n1, XYZ p1, XYZ n2, XYZ p2)
        {
            if (n1.DistanceTo(n2) < 0.001 && PointLiesOnThePlane(n1, p1, p2))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Plane equation n·x + d = 0 with d = −p·n. For example, with n=(0,0,1), p=(0,0,2) and
        /// tp=(5,5,2), we get 2 − 2 = 0, so the result is true. If n is not unit length, the 0.001
        /// tolerance scales with its length.
        /// </summary>
        public static bool PointLiesOnThePlane(XYZ n, XYZ p, XYZ tp)
        {
            double d = -p.DotProduct(n);
            if (Math.Abs(tp.DotProduct(n) + d) < 0.001)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds a plane at plane.Origin whose axes are plane's X and Y directions projected onto
        /// createPlaneBy. Each axis is stepped 10 units from createPlaneBy's origin, projected, and
        /// turned back into a vector from that origin. On null input or an exception it returns
        /// createPlaneBy unchanged.
        /// </summary>
        public static Plane CreatePlaneLike(Plane createPlaneBy, Plane plane)
        {
            try
            {
                if (createPlaneBy != null && plane != null)
                {
                    XYZ comonP = createPlaneBy.Origin;
                    XYZ pPlusPlaneX = comonP + plane.XVec * 10;
                    XYZ pPlusPlaneY = comonP + plane.YVec * 10;

                    XYZ pPlusOnCreatePlaneX = ProjectionUtils.PointProjectionOnPlane(createPlaneBy, pPlusPlaneX);
                    XYZ pPlusOnCreatePlaneY = ProjectionUtils.PointProjectionOnPlane(createPlaneBy, pPlusPlaneY);
                    XYZ normX = VectorUtils.GetVector(comonP, pPlusOnCreatePlaneX);
                    XYZ normY = VectorUtils.GetVector(comonP, pPlusOnCreatePlaneY);
                    return NewPlane(normX, normY, plane.Origin);
                }
            }
            catch
            {

            }
            return createPlaneBy;
        }

        /// <summary>
        /// Only a PlanarFace produces a plane, from its FaceNormal and Origin. Other face types,
        /// null or an exception give null.
        /// </summary>
        public static Plane GetPlane(Face face)
        {
            try
            {
                if (face != null && face is PlanarFace)
                {
                    PlanarFace pf = face as PlanarFace;
                    return NewPlane(pf.FaceNormal, pf.Origin);
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// The normal is Z × line direction, which is horizontal, so the plane is vertical and
        /// contains the location line. For example, a line along X gives the normal (0,1,0). A
        /// vertical line gives a zero cross product; the plane creation then fails and the result
        /// is null.
        /// </summary>
        public static Plane GetPlaneFromLocationCurvePerpendicularToGround(Element element)
        {
            try
            {
                Line loc = LocationUtils.GetLocationCurveLine(element);
                if (loc != null)
                {
                    XYZ vec = VectorUtils.GetVectorOfCurve(loc);
                    return NewPlane(XYZ.BasisZ.CrossProduct(vec), loc.GetEndPoint(0));
                }

            }
            catch
            {
            }
            return null;
        }
        public static XYZ GetMiddlePointOfPlane(ReferencePlane rp)
        {
            try
            {
                if (rp != null)
                {
                    // The midpoint of the bubble and free ends, taken as the plane's centre.
                    return PointUtils.GetMiddlePoint(rp.BubbleEnd, rp.FreeEnd);
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// appCreate is not used; this only forwards to NewPlane(normal, origin).
        /// </summary>
        public static Plane NewPlane(Autodesk.Revit.Creation.Application appCreate, XYZ normal, XYZ origin)
        {
            return PlaneUtils.NewPlane(normal, origin);
        }
        /// <summary>
        /// Null inputs give null. If creation throws and the HResult matches the given code or the
        /// message names a point outside Revit, it retries with the projected-origin overload.
        /// Other exceptions give null.
        /// </summary>
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {

            try
            {
                if (normal != null && origin != null)
                {
                    return Plane.CreateByNormalAndOrigin(normal, origin);
                }
            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233088 || (!string.IsNullOrWhiteSpace(ex.Message) && ex.Message.Contains("point lies outside of Revit")))
                {
                    return PlaneUtils.NewPlane(normal, origin, true);
                }
            }
            return null;
        }
        /// <summary>
        /// With the flag set, the origin is replaced by the point GetOnCurvePerpendicular returns
        /// for it on a line from XYZ.Zero along the normal. The new origin then lies on that normal
        /// line. Unlike the two-argument overload, it does not check for null here, so null input
        /// throws inside the try and returns null.
        /// </summary>
        public static Plane NewPlane(XYZ normal, XYZ origin, bool createAtZeroPointWithProjection)
        {
            try
            {
                if (createAtZeroPointWithProjection)
                {
                    Curve normalDir = PointExtensions.NewLine(XYZ.Zero, normal);
                    XYZ onNormalLinePoint = origin.GetOnCurvePerpendicular(normalDir);
                    return Plane.CreateByNormalAndOrigin(normal, onNormalLinePoint);
                }
                return Plane.CreateByNormalAndOrigin(normal, origin);
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Same as the overload above, but a caught exception is handed back through ex. On success
        /// or null input, ex is left as the caller passed it.
        /// </summary>
        public static Plane NewPlane(XYZ normal, XYZ origin, bool createAtZeroPointWithProjection, ref Exception ex)
        {
            try
            {
                if (normal != null && origin != null)
                {
                    if (createAtZeroPointWithProjection)
                    {
                        Curve normalDir = PointExtensions.NewLine(XYZ.Zero, normal);
                        XYZ onNormalLinePoint = origin.GetOnCurvePerpendicular(normalDir);
                        return Plane.CreateByNormalAndOrigin(normal, onNormalLinePoint);
                    }
                    return Plane.CreateByNormalAndOrigin(normal, origin);
                }
            }
            catch (Exception e)
            {
                ex = e;
            }
            return null;
        }
        /// <summary>
        /// No try/catch, so exceptions from CreateByOriginAndBasis (for example, for an invalid
        /// basis) reach the caller.
        /// </summary>
        public static Plane NewPlane(this XYZ xDir, XYZ yDir, XYZ origin)
        {
            return Plane.CreateByOriginAndBasis(origin, xDir, yDir);
        }
        /// <summary>
        /// Measures from plane2's origin to its projection on plane1. For example, plane1 at z=0
        /// and plane2 through (0,0,5) give 5. Null planes or other exceptions give -1.
        /// </summary>
        public static double GetDistanceBetweenPlanes(this Plane plane1, Plane plane2)
        {
            try
            {
                return ProjectionUtils.PointProjectionOnPlane(plane1, plane2.Origin).DistanceTo(plane2.Origin);
            }
            catch
            {
            }
            return -1;
        }
        /// <summary>
        /// Projects plane1's origin onto plane2; PointUtils.GetDistanceWithSign then gives the gap
        /// a sign relative to plane1's normal. An exception gives -1.
        /// </summary>
        public static double GetDistanceBetweenPlanesWithSign(Plane plane1, Plane plane2)
        {
            try
            {
                XYZ p0 = ProjectionUtils.PointProjectionOnPlane(plane2, plane1.Origin);
                return PointUtils.GetDistanceWithSign(plane1.Origin, p0, plane1.Normal);
            }
            catch
            {
            }
            return -1;
        }

        /// <summary>
        /// The vector from plane1's origin to its projection onto plane2, or null on exception.
        /// </summary>
        public static XYZ GetVectorBetweenPlanes(Plane plane1, Plane plane2)
        {
            try
            {
                return VectorUtils.GetVector(plane1.Origin, ProjectionUtils.PointProjectionOnPlane(plane2, plane1.Origin));
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Creates the new plane through the family creation API, with both host ends shifted by
        /// offSet, in the given view, and names it. A null host returns null without creating
        /// anything; any exception, including a rejected name, also gives null.
        /// </summary>
        public static ReferencePlane CreateReferencePlane(Document doc, ReferencePlane host, View view, XYZ offSet, XYZ cutVec, string name)
        {
            XYZ p0 = new XYZ();
            XYZ p1 = new XYZ();
            try
            {
                ReferencePlane rp = host;
                if (rp != null)
                {
                    p0 = rp.BubbleEnd.Add(offSet);
                    p1 = rp.FreeEnd.Add(offSet);
                    rp = doc.FamilyCreate.NewReferencePlane(p0, p1, cutVec, view);
                    rp.Name = name;
                }
                return rp;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The end points are copied into new XYZ objects. The creator is chosen by whether the
        /// view's document is a family document. The cut vector is fixed to BasisZ, and the source
        /// Direction is assigned afterwards. Null arguments or any failure give null.
        /// </summary>
        public static ReferencePlane CopyPlane(View view, ReferencePlane rp)
        {
            ReferencePlane rpCopy = null;
            try
            {
                XYZ bE = new XYZ(rp.BubbleEnd.X, rp.BubbleEnd.Y, rp.BubbleEnd.Z);
                XYZ fE = new XYZ(rp.FreeEnd.X, rp.FreeEnd.Y, rp.FreeEnd.Z);
                if (view.Document.IsFamilyDocument)
                {
                    rpCopy = view.Document.FamilyCreate.NewReferencePlane(bE, fE, XYZ.BasisZ, view);
                }
                else
                {
                    rpCopy = view.Document.Create.NewReferencePlane(bE, fE, XYZ.BasisZ, view);
                }
                rpCopy.Direction = rp.Direction;
            }
            catch (Exception ex)
            {
                return null;
            }
            return rpCopy;
        }

        /// <summary>
        /// Opens and commits its own transaction around CreateAndAssignNewWorkplane, so it must not
        /// be called while another transaction is already open on doc.
        /// </summary>
        public static void CreateAndAssignNewWorkplaneTransaction(Document doc, string trName, string sketchPlaneName)
        {
            using (Transaction tr = new Transaction(doc, trName))
            {
                tr.Start();
                CreateAndAssignNewWorkplane(doc, sketchPlaneName);
                tr.Commit();
            }
        }
        /// <summary>
        /// The workplane passes through the active view's origin, with the view direction as its
        /// normal. If the sketch plane cannot be made (for example, with no open transaction), it
        /// returns silently and leaves the view unchanged.
        /// </summary>
        public static void CreateAndAssignNewWorkplane(Document doc, string sketchPlaneName)
        {
            View view = doc.ActiveView;
            XYZ origin = view.Origin;
            XYZ viewDir = view.ViewDirection;
            Plane p = NewPlane(doc.Application.Create, viewDir, origin);
            SketchPlane sp = NewSketchPlane(doc, p);
            if (sp == null)
            {
                return;
            }
            sp.Name = sketchPlaneName;
            view.SketchPlane = sp;
        }

        /// <summary>
        /// With checkIfPointIsOnPlane set, a point within treshold of the plane counts as not in
        /// front. Otherwise it is in front only when the vector from its projection to the point
        /// equals the plane normal, per AreEqual.
        /// </summary>
        public static bool IsPointInFrontOfPlaneByNormal(this XYZ point, Plane p, bool checkIfPointIsOnPlane = false, double treshold = 0.017)
        {
            bool result = true;
            if (point != null && p != null)
            {
                if (checkIfPointIsOnPlane && p.IsOnPlane(point, treshold))
                {
                    result = false;
                }
                if (result && !point.GetOnPlane(p).GetVector(point).AreEqual(p.Normal))
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Strictly less than the shared TRESHOLD counts as on the plane. Null inputs or an
        /// exception give false.
        /// </summary>
        public static bool IsPointOnPlane(this XYZ point, Plane p)
        {
            try
            {
                if (p != null && point != null)
                {
                    XYZ onPlane = ProjectionUtils.PointProjectionOnPlane(p, point);
                    if (onPlane.DistanceTo(point) < TRESHOLD)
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
        /// Same test as above, but with a caller-supplied threshold instead of TRESHOLD.
        /// </summary>
        public static bool IsPointOnPlane(this XYZ point, Plane p, double treshold)
        {
            try
            {
                if (p != null && point != null)
                {
                    XYZ onPlane = ProjectionUtils.PointProjectionOnPlane(p, point);
                    if (onPlane.DistanceTo(point) < treshold)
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
        /// No null check: a null view throws here.
        /// </summary>
        public static Plane GetViewPlane(View view)
        {
            return NewPlane(view.ViewDirection, view.Origin);
        }

        /// <summary>
        /// With onlyParallel false, every edge point of the face must be within tollerance, and an
        /// empty point list gives false. With it true, only the face centre is tested.
        /// </summary>
        public static bool IsFaceOnPlane(this Face face, Plane p, bool onlyParallel = false, double tollerance = 0.001)
        {
            try
            {
                if (face != null && p != null)
                {
                    if (!onlyParallel)
                    {
                        List<XYZ> faceVertices = FaceUtils.GetPointsOfFaceEadges(face);
                        if (!CollectionUtils.IsNullOrEmptyIList(faceVertices))
                        {
                            return faceVertices.All(x => ProjectionUtils.PointProjectionOnPlane(p, x).DistanceTo(x) < tollerance);
                        }
                    }
                    else
                    {
                        XYZ fCenterPoint = face.GetFaceCenter();
                        return ProjectionUtils.PointProjectionOnPlane(p, fCenterPoint).DistanceTo(fCenterPoint) < tollerance;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// True if any point that CurveUtils.GetCurvePoints returns for the curve lies within
        /// tolerance of the plane.
        /// </summary>
        public static bool IsCurveOnPlaneByAtleasOneEndPoint(this Plane p, Curve c, double tolerance = 0.017)
        {
            try
            {
                if (p != null && c != null)
                {
                    List<XYZ> cpoints = CurveUtils.GetCurvePoints(c, true, false);
                    if (!CollectionUtils.IsNullOrEmptyIList(cpoints))
                    {
                        return cpoints.Any(x => ProjectionUtils.PointProjectionOnPlane(p, x).DistanceTo(x) < tolerance);
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Same points as above, but all of them must lie within tolerance.
        /// </summary>
        public static bool IsCurveOnPlane(this Plane p, Curve c, double tolerance = 0.017)
        {
            try
            {
                if (p != null && c != null)
                {
                    List<XYZ> cpoints = CurveUtils.GetCurvePoints(c, true, false);
                    if (!CollectionUtils.IsNullOrEmptyIList(cpoints))
                    {
                        return cpoints.All(x => ProjectionUtils.PointProjectionOnPlane(p, x).DistanceTo(x) < tolerance);
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Compares each point with its projection component by component at 0.0001, instead of by
        /// distance.
        /// </summary>
        public static bool IsCurveOnPlaneEntirely(Plane p, Curve c)
        {
            try
            {
                if (p != null && c != null)
                {
                    List<XYZ> cpoints = CurveUtils.GetCurvePoints(c, true, false);
                    if (!CollectionUtils.IsNullOrEmptyIList(cpoints))
                    {
                        return cpoints.All(x => PointUtils.IsTwoPointsEqualByDoubleComparison(ProjectionUtils.PointProjectionOnPlane(p, x), x, 0.0001));
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Uses TRESHOLD as the on-plane tolerance when checkIfPointIsOnPlane is set. An empty
        /// point list makes Any return false.
        /// </summary>
        public static bool IsCurveInFrontOfPlaneByAnyEndPoint(this Plane p, Curve c, bool checkIfPointIsOnPlane = false)
        {
            try
            {
                if (p != null && c != null)
                {
                    List<XYZ> cpoints = CurveUtils.GetCurvePoints(c, true, false);
                    return cpoints.Any(pt => IsPointInFrontOfPlaneByNormal(pt, p, checkIfPointIsOnPlane, PlaneUtils.TRESHOLD));
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Because 1 wins over -1, an end on the plane with the other behind gives -1. One end in
        /// front and one behind gives 1.
        /// </summary>
        public static int LineSideOfPlane(Plane plane, Line line)
        {
            //both endpoints ar on the plane 0
            //one endpoint in front of plane - 1
            //else -1

            int r0 = PointSideOfPlane(plane, line.GetEndPoint(0));
            int r1 = PointSideOfPlane(plane, line.GetEndPoint(1));

            if (r0 == 0 && r1 == 0)
            {
                return 0;
            }
            else if (r0 == 1 || r1 == 1)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Zero distance (per DoubleUtilities) gives 0. Otherwise the unit vector from projection
        /// to point is compared with the normal, which assumes a unit-length normal.
        /// </summary>
        public static int PointSideOfPlane(this Plane plane, XYZ point)
        {
            //if point is on the plane == 0
            //point is in front on plane = 1
            //else -1;
            XYZ pproj = ProjectionUtils.PointProjectionOnPlane(plane, point);
            XYZ v = (point - pproj).Normalize();

            if (DoubleUtilities.IsDoublesEqual(point.DistanceTo(pproj), 0))
            {
                return 0;
            }
            else if (v.IsAlmostEqualTo(plane.Normal))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Projects the line onto the plane and measures the 3D distance between the two lines.
        /// When LineUtils.Distance3D returns -1, it falls back to the gap between the first end
        /// points of the original and projected lines.
        /// </summary>
        public static double DistanceToLine(this Plane plane, Line line)
        {
            Line projectedLine = ProjectionUtils.LineProjectationOnPlane(plane, line);
            double d = LineUtils.Distance3D(projectedLine, line);
            if (d == -1)
            {
                return line.GetEndPoint(0).DistanceTo(projectedLine.GetEndPoint(0));
            }
            return d;
        }

        public static double DistanceToPlane(this Plane plane, XYZ point)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point).DistanceTo(point);
        }

        /// <summary>
        /// With the defaults, a point behind the plane gets a positive distance and one in front a
        /// negative one. For example, a point 2 units along the normal gives -2. A point matching
        /// its projection within 0.0001 returns 0.
        /// </summary>
        public static double GetDistanceToPlaneWithRegardOfPlaneNormal(XYZ p, Plane plane, int signInBack = 1, int signIfInFront = -1)
        {
            int sign = signInBack;
            if (PlaneUtils.IsPointInFrontOfPlaneByNormal(p, plane))
            {
                sign = signIfInFront;
            }

            XYZ projP = ProjectionUtils.PointProjectionOnPlane(plane, p);
            if (!PointExtensions.ArePointsEqual(projP, p, 0.0001))
            {
                return projP.DistanceTo(p) * sign;
            }
            return 0;
        }

        /// <summary>
        /// The line from the centre to p is rotated 90° about the arc normal at p. Its direction,
        /// optionally negated, becomes the normal of a plane through p. That plane contains the
        /// radius direction and the arc normal. Any exception gives null.
        /// </summary>
        public static Plane GetPerpendicularPlaneOnArcInPoint(Arc arc, XYZ p, bool negate = false)
        {
            try
            {
                Plane ap = NewPlane(arc.Normal, arc.Center);

                Line l = LineUtils.NewLineBound(arc.Center, p);
                Transform t = Transform.CreateRotationAtPoint(arc.Normal, Math.PI / 2, p);

                XYZ lineOnP = VectorUtils.GetVectorOfCurve(l.CreateTransformed(t));

                if (negate)
                {
                    lineOnP = lineOnP.Negate();
                }
                return NewPlane(lineOnP, p);
            }
            catch { }
            return null;
        }
        /// <summary>
        /// The plane passes through the curve's middle point with the given normal; a null midpoint
        /// or normal gives null.
        /// </summary>
        public static Plane GetCurvePlane(this Curve curve, XYZ normal)
        {
            try
            {
                XYZ midPoint = CurveUtils.GetMiddlePointOfCurve(curve);
                if (midPoint != null && normal != null)
                {
                    return Plane.CreateByNormalAndOrigin(normal, midPoint);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Where the two lines, projected onto the plane, cross; null when they are parallel or when the point lies
        /// outside a bound line.
        /// </summary>
        public static XYZ GetLinesIntersectionPointOnPlane(this Plane plane, Line line1, Line line2)
        {
            if (plane == null || line1 == null || line2 == null)
            {
                return null;
            }

            // Both lines are flattened onto the plane first, then intersected as unbound lines, so
            // crossings beyond bound ends are found and filtered afterwards.
            var projected1 = ProjectLineOnPlane(plane, line1);
            var projected2 = ProjectLineOnPlane(plane, line2);
            var point = IntersectionUtils.GetLinesIntersectionPoint(Line.CreateUnbound(projected1.Origin, projected1.Direction),
                Line.CreateUnbound(projected2.Origin, projected2.Direction), 6);
            if (point == null)
            {
                return null;
            }

            // An unbound projected line accepts any point; a bound one needs the point within
            // 0.0001 of the segment.
            bool IsOnLine(Line l) => !l.IsBound || l.Distance(point) < 0.0001;
            return IsOnLine(projected1) && IsOnLine(projected2) ? point : null;
        }

        /// <summary>
        /// A bound line keeps its projected end points. An unbound line is rebuilt from its
        /// projected origin, and its direction is the difference between the projections of origin
        /// and origin + direction. A line perpendicular to the plane gives a zero-length result.
        /// </summary>
        private static Line ProjectLineOnPlane(Plane plane, Line line)
        {
            if (line.IsBound)
            {
                return Line.CreateBound(plane.PointProjectionOnPlane(line.GetEndPoint(0)), plane.PointProjectionOnPlane(line.GetEndPoint(1)));
            }

            var origin = plane.PointProjectionOnPlane(line.Origin);
            return Line.CreateUnbound(origin, plane.PointProjectionOnPlane(line.Origin + line.Direction) - origin);
        }
    }
}
