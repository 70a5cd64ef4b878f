/*
 * Collects the points on a room or space boundary and fits the smallest rectangle around them.
 * GetBoundryPoints reads every boundary loop and takes both ends of each curve, with the midpoint
 * of each arc. It then keeps only points that differ from every earlier point by at least
 * 0.0001 on some axis. GetSpaceRectangle repeats that filter and passes the points to GetRectange,
 * which builds a convex hull, makes it anticlockwise and asks PolygonXYZ for the bounding
 * rectangle. XYZComparer provides the tolerance test that the clipping helpers also use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Polygons.Polygons
{
    /// <summary>
    /// Manipulations with XYZ polygon, boundingBox, rectangle
    /// </summary>
    public class PolygonXYZManager
    {
        /// <summary>
        /// Building minimal rectangle around XYZ points
        /// <para>For anticlockwise orientation</para>
        /// </summary>
        public List<XYZ> GetSpaceRectangle(SpatialElement spatialElement)
        {
            List<XYZ> boundaryPoints = GetBoundryPoints(spatialElement);

            List<XYZ> allPointsInOne = new List<XYZ>();

            // Keeps the first point of each near-equal group, in boundary order. Every point is
            // checked against every point already kept, so the cost grows with the square of the
            // point count.
            foreach (var point in boundaryPoints)
            {
                {
                    if (!allPointsInOne.Any(x => XYZComparer.EqualsXYZ(x, point)))
                    {
                        allPointsInOne.Add(point);
                    }
                }
            }

            var orientedRectangle = GetRectange(allPointsInOne, spatialElement.Document);

            return orientedRectangle;
        }

        /// <summary>
        /// Boundary points of the spatial element without duplicates
        /// </summary>
        public static List<XYZ> GetBoundryPoints(SpatialElement spatialElement)
        {
            List<XYZ> boundaryPoints = new List<XYZ>();
            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();

            // Each inner list is one closed loop. All loops are flattened into one point list, so
            // points of inner loops are mixed with the outer ones.
            IList<IList<BoundarySegment>> listBoundarySegments = spatialElement.GetBoundarySegments(options);

            foreach (IList<BoundarySegment> item in listBoundarySegments)
            {
                foreach (BoundarySegment boundarySegment in item)
                {
                    if (boundarySegment != null)
                    {
                        Curve curve = boundarySegment.GetCurve();
                        if (curve != null)
                        {
                            // Neighbouring segments share an end point, so most corners are added
                            // twice here; the filter below removes the repeat.
                            boundaryPoints.Add(CurveUtils.GetEndPoint(curve, 0));
                            boundaryPoints.Add(CurveUtils.GetEndPoint(curve, 1));
                            // Two end points alone do not show how far an arc bulges, so the
                            // midpoint on the arc is added too; no point is added off the arc.
                            if (curve.IsCyclic && curve is Arc)
                            {
                                Arc arc = curve as Arc;
                                if (arc != null)
                                {
                                    var mid = arc.Evaluate(0.5, normalized: true);
                                    boundaryPoints.Add(mid);
                                }
                            }
                        }
                    }
                }
            }

            // extract
            List<XYZ> boundaryPoints_without_duplicates = new List<XYZ>();

            foreach (var point in boundaryPoints)
            {
                {
                    // Same first-occurrence filter as in GetSpaceRectangle. This list comes from a
                    // fresh boundary query, so the two methods do not share any state.
                    if (!boundaryPoints_without_duplicates.Any(x => XYZComparer.EqualsXYZ(x, point)))
                    {
                        boundaryPoints_without_duplicates.Add(point);
                    }
                }
            }

            return boundaryPoints_without_duplicates;
        }

        /// <summary>
        /// Curves around Polygon points
        /// </summary>
        public static CurveArray GetBoundryCurveArray(SpatialElement spatialElement)
        {
            CurveArray boundaryCurves = new CurveArray();
            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();

            IList<IList<BoundarySegment>> listBoundarySegments = spatialElement.GetBoundarySegments(options);

            foreach (IList<BoundarySegment> item in listBoundarySegments)
            {
                foreach (BoundarySegment boundarySegment in item)
                {
                    if (boundarySegment != null)
                    {
                        Curve curve = boundarySegment.GetCurve();
                        if (curve != null)
                        {
                            // Curves from all loops are appended one after another, with nothing
                            // to mark where one loop ends.
                            boundaryCurves.Append(curve);
                        }
                    }
                }
            }

            return boundaryCurves;
        }
        public List<XYZ> GetRectange(List<XYZ> points, Document? doc = null)
        {
            // The hull drops every inner point, so the rectangle search sees only the outer
            // outline.
            points = PolygonXYZ.MakeConvexHull(points);
            PolygonXYZ polygon = new PolygonXYZ(points.ToArray());
            polygon._document = doc;
            // The point array is reversed in place, so the rectangle search always gets an
            // anticlockwise hull.
            if (polygon.PolygonIsOrientedClockwise())
            {
                Array.Reverse(polygon.Points);
            }

            var rectangle = polygon.FindSmallestBoundingRectangle();

            return rectangle.ToList();
        }

        #region Class XYZComparer
        public static class XYZComparer
        {
            public static bool EqualsXYZ(XYZ a, XYZ b)
            {
                if (IsDoublesEqual(a.X, b.X) && IsDoublesEqual(a.Y, b.Y) && IsDoublesEqual(a.Z, b.Z))
                {
                    return true;
                }
                return false;
            }

            private static bool IsDoublesEqual(double a, double b)
            {
                // The tolerance is checked on each axis on its own. For example, 1.00005 and 1.0
                // count as equal, while 1.0002 and 1.0 do not. Equality is not transitive: three
                // values 0.00006 apart give different results depending on which one is kept
                // first.
                if (System.Math.Abs(a - b) < .0001)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

    }
}
