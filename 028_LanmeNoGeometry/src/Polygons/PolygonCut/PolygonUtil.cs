/*
 * Turns curve or edge outlines into flat 2D contours for the clipping code, or into closed loops
 * of lines. GetProfilePolygon tessellates each curve and projects its points onto the profile
 * plane. It removes near-duplicates with PolygonXYZManager.XYZComparer, maps the points through
 * XYTransform and flattens them onto XY. It then rounds the X and Y of each point into a Vertex
 * contour. Both GetEdgeArrayPoints overloads do the same projection and filtering, then join the
 * points in order into bound lines. All three methods catch any exception: the polygon is then
 * returned without a contour, and a curve array is returned empty.
 */
using LanmeNo.Geometry.Polygons.Polygons;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;
using LanmeNo.LoggingUtility;

namespace LanmeNo.Geometry.Polygons.PolygonCut
{
    public static class PolygonUtil
    {
        public static Polygon getPolygon(Floor floor)
        {
            List<Vertex> vertexList = new List<Vertex>();

            VertexList vertexList2 = new VertexList();
            vertexList2.NofVertices = vertexList.Count;
            vertexList2.Vertex = vertexList.ToArray();

            Polygon polygon = new Polygon();
            polygon.AddContour(vertexList2, false);

            return polygon;
        }
        public static Polygon GetProfilePolygon(CurveArray curveArray, Plane profilePlane, Transform XYTransform)
        {
            Polygon polygon = new Polygon();
            // The contour is added only at the very end, so any exception before that returns an
            // empty polygon.
            try
            {

                List<Vertex> vertexList = new List<Vertex>();
                if (curveArray != null)
                {
                    List<XYZ> allPointsCurve = new List<XYZ>();
                    foreach (Curve curve in curveArray)
                    {
                        // The contour order is the order of the curves in the array, followed by
                        // the order of the points in each tessellation. The outline is only traced
                        // correctly if each curve starts where the previous one ended.
                        foreach (XYZ xyz in curve.Tessellate())
                        {
                            // проекция
                            XYZ projected = ProjectionUtils.PointProjectionOnPlane(profilePlane, xyz);
                            allPointsCurve.Add(projected);
                        }
                    }


                    // extract
                    List<XYZ> points = new List<XYZ>();

                    // Keeps the first of any points within 0.0001 on every axis. This removes the
                    // shared corner between two curves, and also removes the closing point that
                    // repeats the first one.
                    foreach (var point in allPointsCurve)
                    {
                        {
                            if (!points.Any(x => PolygonXYZManager.XYZComparer.EqualsXYZ(x, point)))
                            {
                                points.Add(point);
                            }
                        }
                    }

                    List<XYZ> pointsXoY = new List<XYZ>();
                    foreach (XYZ xyz in points)
                    {
                        // The point is mapped first and projected afterwards. The projection onto
                        // XoY sets Z to zero, so only X and Y decide the shape of the contour.
                        var xyXoY = XYTransform.OfPoint(xyz);
                        pointsXoY.Add(xyXoY);
                    }



                    List<XYZ> projectedPoints = new List<XYZ>();
                    // The XY plane through the origin, with its normal along Z.
                    Plane XoY = PlaneUtils.NewPlane(XYZ.BasisX, XYZ.BasisY, XYZ.Zero);
                    foreach (XYZ xyz in pointsXoY)
                    {
                        XYZ projected = ProjectionUtils.PointProjectionOnPlane(XoY, xyz);
                        projectedPoints.Add(projected);
                    }


                    foreach (XYZ xyz in projectedPoints)
                    {
                        // Z is dropped here. Each Vertex holds only the rounded X and Y of a point
                        // that is already flat.
                        vertexList.Add(new Vertex(DoubleUtilities.RoundTruncateSplitWall(xyz.X), DoubleUtilities.RoundTruncateSplitWall(xyz.Y)));
                    }


                    VertexList vertexList2 = new VertexList();
                    // The count and the array come from the same list, so NofVertices always
                    // matches the array length.
                    vertexList2.NofVertices = vertexList.Count;
                    vertexList2.Vertex = vertexList.ToArray();

                    polygon.AddContour(vertexList2, false);
                }

            }
            catch
            {
                // Can not get profilePolygon
            }
            return polygon;
        }
        /// <summary>
        /// Unlike GetProfilePolygon, the points stay in 3D on the profile plane; no transform and
        /// no flattening onto XY are applied.
        /// </summary>
        public static CurveArray GetEdgeArrayPoints(CurveArray edgeArray, Plane profilePlane, Transform XYTransform, Document doc)
        {
            CurveArray result = new CurveArray();
            try
            {
                if (edgeArray != null)
                {
                    List<XYZ> allPointsCurve = new List<XYZ>();
                    foreach (Curve curve in edgeArray)
                    {
                        foreach(XYZ xyz in curve.Tessellate())
                        {
                            // проекция
                            XYZ projected = ProjectionUtils.PointProjectionOnPlane(profilePlane, xyz);
                            allPointsCurve.Add(projected);
                        }
                    }


                    // extract
                    List<XYZ> points = new List<XYZ>();
                    
                    foreach (var point in allPointsCurve)
                    {
                        {
                            if (!points.Any(x => PolygonXYZManager.XYZComparer.EqualsXYZ(x, point)))
                            {
                                points.Add(point);
                            }
                        }
                    }

                    // Joins each point to the next one, and the last point back to the first. For
                    // points A, B and C this gives the lines AB, BC and CA. An empty point list
                    // gives an empty array.
                    for (int index = 0; index < points.Count; index++)
                    {
                        if (index != points.Count - 1)
                        {
                            result.Append(LineUtils.NewLineBound(points[index], points[index + 1]));
                        }
                        else
                        {
                            result.Append(LineUtils.NewLineBound(points[index], points[0]));
                        }
                    }
                }

            }
            catch
            {
                // Can not get edge curves
                result.Clear();
            }
            return result;
        }

        /// <summary>
        /// Follows the same steps as the CurveArray overload, but turns each Edge into a curve
        /// first. Edges are taken in EdgeArray order, so the lines follow the outline only if each
        /// edge continues from the one before it.
        /// </summary>
        public static CurveArray GetEdgeArrayPoints(EdgeArray edgeArray, Plane profilePlane, Transform XYTransform, Document doc)
        {
            CurveArray result = new CurveArray();
            try
            {
                if (edgeArray != null)
                {
                    List<XYZ> allPointsCurve = new List<XYZ>();
                    foreach (Edge curve in edgeArray)
                    {
                        foreach (XYZ xyz in curve.AsCurve().Tessellate())
                        {
                            // проекция
                            XYZ projected = ProjectionUtils.PointProjectionOnPlane(profilePlane, xyz);
                            allPointsCurve.Add(projected);
                        }
                    }


                    // extract
                    List<XYZ> points = new List<XYZ>();

                    foreach (var point in allPointsCurve)
                    {
                        {
                            if (!points.Any(x => PolygonXYZManager.XYZComparer.EqualsXYZ(x, point)))
                            {
                                points.Add(point);
                            }
                        }
                    }

                    for (int index = 0; index < points.Count; index++)
                    {
                        if (index != points.Count - 1)
                        {
                            result.Append(LineUtils.NewLineBound(points[index], points[index + 1]));
                        }
                        else
                        {
                            result.Append(LineUtils.NewLineBound(points[index], points[0]));
                        }
                    }
                }

            }
            catch
            {
                // Can not get edge curves
                result.Clear();
            }
            return result;
        }
    }
}
