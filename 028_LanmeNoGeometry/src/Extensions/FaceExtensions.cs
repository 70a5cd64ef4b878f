/*
 * Extension methods for Revit faces: normals and local frames from the UV parameterisation,
 * centres, edges as curves or points, on-face tests, intersections, drawing and extrusion into
 * solids. Most methods hand off to FaceUtils, IntersectionUtils, DrawUtils and similar helpers.
 * Many wrap Revit calls in try/catch and return null or an empty list instead of throwing.
 * GetAngleBetweenConnectedFaces builds on GetConnectionEdge, which relies on
 * EdgeExtensions.AreEqual. GetSolid builds on GetLoops, which relies on TryToCreateCurveLoop to
 * reorder edges that do not form a loop as given.
 */
using System.Collections;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    using LanmeNo.CollectionExtensions;
    using LanmeNo.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class FaceExtensions
    {
        public static XYZ? GetNormal(this Face face)
        {
            return FaceUtils.GetNormal(face);
        }

        /// <summary>
        /// Falls back to the identity transform when no frame can be computed, that is, for a null
        /// face or a failed evaluation.
        /// </summary>
        public static Transform ComputeTransformByUVNotNullable(this Face face)
        {
            return face.ComputeTransformByUV() ?? Transform.Identity;
        }
        
        /// <summary>
        /// ComputeDerivatives puts the surface normal at the evaluated point in BasisZ, so this is
        /// the normal at the UV centre, or null when the frame could not be computed.
        /// </summary>
        public static XYZ? ComputeNormalByUV(this Face face)
        {
            return face.ComputeTransformByUV()?.BasisZ;
        }

        /// <summary>
        /// Evaluates the surface at the centre of the face's UV bounding box. For example, Min
        /// (0,0) and Max (4,2) give the point (2,1). Returns null for a null face or when any call
        /// throws.
        /// </summary>
        public static Transform? ComputeTransformByUV(this Face face)
        {
            if (face == null)
            {
               return null;
            }

            try
            {
                BoundingBoxUV theBoundingBoxUV = face.GetBoundingBox();
                UV boundingBoxUvMin = theBoundingBoxUV.Min;
                UV boundingBoxUvMax = theBoundingBoxUV.Max;
                UV middleUV = (boundingBoxUvMin + boundingBoxUvMax) / 2;
                return face.ComputeDerivatives(middleUV);
            }
            catch
            {
                // ignored
            }
            
            // For the nullable Transform this default is null.
            return default;
        }
        
        
        public static XYZ GetFaceCenter(this Face f)
        {
            // The ! only silences the nullable warning, so a null returned by
            // FaceUtils.GetFaceCenter is passed on to the caller unchanged.
            return FaceUtils.GetFaceCenter(f)!;
        }

        /// <summary>
        /// Collects the curves of every edge in every loop, outer and inner alike, in loop order.
        /// Nothing is caught here, so failures propagate.
        /// </summary>
        public static List<Curve> GetEdgesAsCurves (this Face face)
        {
            List<Curve> curves = new List<Curve>();
            foreach (EdgeArray edgeArray in face.EdgeLoops)
            {
                foreach (Edge edge in edgeArray)
                {
                    curves.Add(edge.AsCurve());
                }
            }
            return curves;
        }
        
        /// <summary>The points where the curve meets the edges of the face.</summary>
        public static List<XYZ> GetIntersectionsWtihFaceEdges(this Face face, Curve curve)
        {
            return face.GetEdgesAsCurves().GetIntersectionsWithCurves(curve);
        }

        /// <summary>
        /// Either value from FaceUtils may be null. What happens then is decided by
        /// PlaneUtils.NewPlane.
        /// </summary>
        public static Plane GetPlane(this Face face)
        {
            XYZ? normal = FaceUtils.GetNormal(face);
            XYZ? origin = FaceUtils.GetNotTransformedOrigin(face);
            
            return PlaneUtils.NewPlane(normal, origin);
        }

        /// <summary>
        /// Tests mainFace against face first. Only when that fails and checkInOppositeOrder is set
        /// does it test the swapped pair, so the result is the OR of the two directions.
        /// </summary>
        public static bool IsOnFace(this Face mainFace, Face face, bool checkInOppositeOrder = false, double treshold = 0.0001)
        {
            bool result = FaceUtils.IsOnFaceByPointDoubleCompare(mainFace, face, treshold);
            if (checkInOppositeOrder && !result)
            {
                result = FaceUtils.IsOnFaceByPointDoubleCompare(face, mainFace, treshold);
            }

            return result;

        }
        public static bool IsOnFace(this Face f, XYZ p, double treshold = 0.0001)
        {
            return PointUtils.IsPointOnFaceByPointDoubleCompare(f, p, treshold);
        }
        
        public static XYZ GetOnFace(this Face f, XYZ p)
        {
            // Projects the point onto the face through ProjectionUtils.
            return ProjectionUtils.GetPointProjected(f, p);
        }
        

        public static bool IsOnFace(this Face f, Curve c, double treshold = 0.0001)
        {
            return FaceUtils.IsOnFace(f, c, treshold);
        }

        /// <summary>
        /// A single try surrounds the whole loop, so an exception on one face stops the remaining
        /// faces from being drawn, and lines already created stay in the document.
        /// </summary>
        public static void DrawFaces(this IEnumerable<Face> faces, Document doc)
        {
            try
            {
                foreach (Face face in faces)
                {
                    DrawUtils.DrawFaceEadges(doc, face);
                }
            }
            catch
            {
                // ignored
            }
        }
        
        /// <summary>
        /// Nothing is caught here. Regenerate runs only when requested, so several draws can be
        /// followed by one regeneration.
        /// </summary>
        public static List<ModelLine>? DrawFace(this Face face,  Document doc, bool regenerateDoc = false)
        {
            var res = DrawUtils.DrawFaceEadges(doc, face);
            if (regenerateDoc)
            {
                doc.Regenerate();
            }

            return res;
        }

        /// <summary>
        /// Measures the angle between two faces that share exactly one edge. The vector from the
        /// edge to each face centre is measured on a plane at the edge midpoint built from the edge
        /// direction. Returns null when the faces do not share exactly one edge, when a centre is
        /// null, or when any step throws.
        /// </summary>
        public static double? GetAngleBetweenConnectedFaces(this Face f, Face other)
        {
            try
            {
                List<Edge>? connectedEdges = f.GetConnectionEdge(other);
                // The property pattern rejects null as well as zero shared edges or two and more.
                if (connectedEdges is { Count: 1 })
                {
                    Curve connectedCurve = connectedEdges[0].AsCurve();
                    XYZ middlePoint = connectedCurve.MiddlePoint();
                    XYZ direction = connectedCurve.Direction();
                    // The midpoint and direction are read before the curve is made unbound, so
                    // both still come from the bounded edge. The perpendicular feet below are then
                    // taken on the unbound line.
                    connectedCurve.MakeUnbound();
                    XYZ p1 = f.GetFaceCenter();
                    XYZ p2 = other.GetFaceCenter();
                    if (p1 != null && p2 != null)
                    {
                        XYZ onCurve1 = p1.GetOnCurvePerpendicular(connectedCurve);
                        XYZ onCurve2 = p2.GetOnCurvePerpendicular(connectedCurve);

                        XYZ v1 = onCurve1.GetVector(p1);
                        XYZ v2 = onCurve2.GetVector(p2);
                        Plane plane = middlePoint.GetPlane(direction);

                        // Get Points On Plane to get angle parallel to connectedCurve
                        XYZ p1_p = p1.GetOnPlane(plane);
                        XYZ p2_p = p2.GetOnPlane(plane);
                        // Each line starts at the centre projected onto the plane and runs toward
                        // a point far along the face normal. Whether the two lines meet decides
                        // which angle form is returned.
                        Curve l1 = p1_p.NewLine(p1 + f.GetNormal() * 100000);
                        Curve l2 = p2_p.NewLine(p2 + other.GetNormal() * 100000);
                        XYZ? ip = l1.GetIntersectionPoint(l2);
                        
                        // When the normal lines meet, the third-argument form of GetAngleOnPlane
                        // is returned. Otherwise the result is the larger of the two angles
                        // measured in opposite orders.
                        if (ip != null)
                        {
                            return v1.GetAngleOnPlane(v2, plane, true);
                        }

                        return new List<double>() { 
                            v1.GetAngleOnPlane(v2, plane),
                            v2.GetAngleOnPlane(v1, plane),
                        }.Max();
                    }
                }

            }
            catch
            {
                // ignored
            }

            return default;
        }

        /// <summary>
        /// Keeps the edges of f that match any edge of connectedFace in either direction, comparing
        /// every pair. Returns an empty list when no edge is shared, and null when getting or
        /// comparing edges throws.
        /// </summary>
        public static List<Edge>? GetConnectionEdge(this Face f, Face connectedFace)
        {
            try
            {
                List<Edge> fEdges = FaceUtils.GetEdges(f);
                List<Edge> conectedFaceEdges = FaceUtils.GetEdges(connectedFace);

                return fEdges.FindAll(fe => conectedFaceEdges.Any(cfe => cfe.AreEqual(fe)));
            }
            catch
            {
                // ignored
            }

            return default;
        }

        public static List<XYZ> GetPointsOfFaceEadges(this Face f)
        {
            return FaceUtils.GetPointsOfFaceEadges(f);
        }

        public static IEnumerable<XYZ> GetPointsOfFaceEadges(this IEnumerable<Face> faces)
        {
            // Flattens the points of all faces and collapses repeats, such as corners shared by
            // adjacent faces, as far as GetDistinctPoints treats them as equal.
            return faces.SelectMany(GetPointsOfFaceEadges).GetDistinctPoints();
        }

        /// <summary>
        /// Same as the IEnumerable overload, but it builds the list first and returns a
        /// materialised result.
        /// </summary>
        public static List<XYZ> GetPointsOfFaceEadges(this List<PlanarFace> faces)
        {
            List<XYZ> points = new List<XYZ>();
            foreach (Face face in faces)
            {
                points.AddRange(face.GetPointsOfFaceEadges());
            }

            return points.GetDistinctPoints().ToList();
        }

        /// <summary>
        /// Builds an unbound line through the transformed origin along the transformed axis. With
        /// no transform, the line stays in the face's own coordinates.
        /// </summary>
        public static Line CylindricalFaceAxis(this CylindricalFace f, Transform? t = null)
        {
            t ??= Transform.Identity;
            
            return LineUtils.NewLineUnbound(t.OfPoint(f.Origin), t.OfVector(f.Axis)); 
        }
        public static double CylindricalFaceRadius(this CylindricalFace f)
        {
            // get_Radius returns a radius vector, so the distance from the origin to the origin
            // plus that vector is its length. For example, (3,4,0) gives 5.
            return f.Origin.DistanceTo(f.Origin + f.get_Radius(0));
        }
        
        /// <summary>
        /// Calls Face.Intersect only when some edge of either face meets the other face. The
        /// FaceIntersectionFaceResult is not inspected, and whatever the out curve holds is
        /// returned. The result is null when no edge meets or when anything throws.
        /// </summary>
        public static Curve? GetIntersectionCurve(this Face f, Face withFace)
        {
            Curve? intersectionResult = null;
            try
            {
                if (f.GetEdgesAsCurves().Any(fc => !IntersectionUtils.GetIntersections(fc, withFace).IsNullOrEmptyIList()) || 
                    withFace.GetEdgesAsCurves().Any(fc => !IntersectionUtils.GetIntersections(fc, f).IsNullOrEmptyIList()))
                {
                    f.Intersect(withFace, out intersectionResult);
                }
            }
            catch
            {
                // ignored
            }
            
            return intersectionResult;
        }

        public static List<Curve> CollectIntersections(this Face face, List<Face> faces)
        {
            return IntersectionUtils.CollectIntersections(face, faces);
        }

        public static List<Curve> CollectIntersections(this Face face, Solid solid)
        {
            return IntersectionUtils.CollectIntersections(face, solid.GetFaces());
        }

        /// <summary>
        /// Returns null when the reference resolves to no element, when its geometry is not a Face,
        /// or when the lookup throws.
        /// </summary>
        public static Face? GetFaceFromReference(this Reference r, Document doc)
        {
            Face? ret = null;
            try
            {
                var elem = doc.GetElement(r);
                if (elem != null)
                {
                    ret = elem?.GetGeometryObjectFromReference(r) as Face;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return ret;
        }

        /// <summary>
        /// Same as the document overload, but it uses the supplied element and skips the document
        /// lookup.
        /// </summary>
        public static Face? GetFaceFromReference(this Reference r, Element element)
        {
            Face? ret = null;
            try
            {
                if (element != null)
                {
                    ret = element?.GetGeometryObjectFromReference(r) as Face;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return ret;
        }

        /// <summary>
        /// Although the return type is not nullable, this returns null when the face has no usable
        /// loops or when extrusion throws. CurveExtensions.GetSolid takes the distance before the
        /// direction.
        /// </summary>
        public static Solid GetSolid(this PlanarFace f, XYZ extrusionDir, double extrusionDist)
        {
            Solid? ret = null;
            try
            {
                var curveLoops = f.GetLoops();
                if (!curveLoops.IsNullOrEmptyIList())
                {
                    ret = CurveExtensions.GetSolid(curveLoops, extrusionDist, extrusionDir);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return ret;
        }

        /// <summary>
        /// Same body as the PlanarFace overload. Which overload runs depends on the static type of
        /// the argument.
        /// </summary>
        public static Solid GetSolid(this Face f, XYZ extrusionDir, double extrusionDist)
        {
            Solid? ret = null;
            try
            {
                var curveLoops = f.GetLoops();
                if (!curveLoops.IsNullOrEmptyIList())
                {
                    ret = CurveExtensions.GetSolid(curveLoops, extrusionDist, extrusionDir);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return ret;
        }

        /// <summary>
        /// Adds one CurveLoop for each edge loop that can be built and skips the ones that cannot,
        /// so the result may hold fewer loops than EdgeLoops. An exception anywhere else discards
        /// everything and gives an empty list.
        /// </summary>
        public static List<CurveLoop> GetLoops(this Face face)
        {
            List<CurveLoop> ret = new List<CurveLoop>();
            try
            {
                foreach (EdgeArray ea in face.EdgeLoops)
                {
                    var cL = ea.AsCurves().TryToCreateCurveLoop();
                    if(cL != null)
                        ret.Add( cL);
                }
            }
            catch (Exception)
            {
                ret = new List<CurveLoop>();
            }

            return ret;
        }

        /// <summary>
        /// First tries the curves in edge order. If CurveLoop.Create throws, it sorts them with
        /// GetContiguosCurves and returns null unless they form a closed loop. The final Create is
        /// not caught here, but GetLoops catches it.
        /// </summary>
        private static CurveLoop? TryToCreateCurveLoop(this List<Curve> curves)
        {
            try
            {
                return CurveLoop.Create(curves);
            }
            catch (Exception)
            {
                // ignored
            }
            
            var sortedCurves = curves.GetContiguosCurves();
            
            if (sortedCurves.IsEmpty() || !sortedCurves.IsClosedLoop())
            {
                return null; 
            }
            
            return CurveLoop.Create(sortedCurves);

        }
    }


}
