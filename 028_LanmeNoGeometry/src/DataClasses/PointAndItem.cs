/*
 * Pairs a point with the Revit edge it came from, and finds the two extreme edge points of a set
 * of faces along a direction. GetEdgesAndPoints turns edges into points, and
 * GetMostDistantPointsByDirection sorts those with a direction comparer and takes the first and
 * last. Where several edges share that extreme point, it prefers a line edge that runs partly
 * along the direction. It then stores the direction as PlaneNormal so GetPlane can build a plane
 * through the point. All failures are swallowed, leaving outputs null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.DataClasses
{
    public class PointAndItem
    {
        /// <summary>
        /// Index 0 or 1 picks an end of the edge, and 2 marks an arc midpoint, which has no
        /// endpoint reference of its own.
        /// </summary>
        private int endPoint;

        private Edge item;
        private XYZ point;
        /// <summary>
        /// This is only set by GetMostDistantPointsByDirection; GetPlane needs it.
        /// </summary>
        public XYZ PlaneNormal;

        /// <summary>
        /// The edge curve stays in the edge's own coordinates, while Point has already been mapped
        /// by the transform given to GetEdgesAndPoints.
        /// </summary>
        public Curve C;

        public PointAndItem(XYZ point, Edge item, int endPoint, Curve c = null)
        {
            C = c;
            this.point = point;
            this.item = item;
            this.endPoint = endPoint;
        }

        public Edge Item
        {
            get { return item; }
            set { item = value; }
        }

        public XYZ Point
        {
            get { return point; }
            set { point = value; }
        }

        public Reference GetEndPointReference()
        {
            // For a midpoint entry the whole edge reference stands in; any exception from the
            // endpoint lookup yields null.
            try
            {
                if (endPoint == 2) return item.Reference;
                return item.GetEndPointReference(endPoint);
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        public Plane GetPlane()
        {
            return PlaneUtils.NewPlane(PlaneNormal, point);
        }

        public XYZ GetVector(Transform transform)
        {
            try
            {
                // The vector comes from the untransformed edge curve, so the transform brings it
                // into the same frame as Point.
                var v = item.AsCurve().GetVectorOfCurve();
                if (transform != null) return transform.OfVector(v);
                return v;
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        public static void GetMostDistantPointsByDirection(Document doc, List<Face> allFaces, XYZ vec, Transform t,
            out PointAndItem mdp0, out PointAndItem mdp1)
        {
            mdp0 = null;
            mdp1 = null;
            try
            {
                // Gathers the edges of all faces, then turns them into transformed point entries,
                // each tagged with its source edge.
                var allEdges = allFaces.GetEdges();
                var pointAndItems = GetEdgesAndPoints(doc, allEdges, t);
                var peec = new PointAndEdgeDirectionComaparer(vec, doc);
                pointAndItems.Sort(peec);
                // On an empty list First throws, which the outer catch absorbs, so both outputs
                // stay null.
                mdp0 = pointAndItems.First();
                mdp1 = pointAndItems.Last();
                //fix case of a cube when two points have the same "measurement"
                try
                {
                    var mdp00 = pointAndItems.First();
                    // Ties arise where edges meet. On a cube corner, for example, three edges each
                    // contribute the same corner point, so the sorted first entry is an arbitrary
                    // one of the three.
                    var equalItems = pointAndItems.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));
                    if (equalItems.Count > 1)
                    {
                        var testPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                        try
                        {
                            // Among the tied entries, this picks the first line edge whose vector
                            // changes when projected onto the plane normal to vec, meaning the
                            // edge has a component along vec. With vec along X on a cube corner,
                            // the X edge is chosen over the Y and Z edges.
                            mdp00 = equalItems.Where(x => x.C is Line)
                                .FirstOrDefault(x => !x.C.GetVectorOfCurve().GetVectorOnPlane(testPlane)
                                    .IsAlmostEqualTo(x.C.GetVectorOfCurve()));
                        }
                        catch (Exception ex)
                        {
                        }

                        // If no tied line edge qualifies, the sorted pick is kept.
                        if (mdp00 != null) mdp0 = mdp00;
                    }
                }
                catch (Exception ex)
                {
                }

                try
                {
                    // Applies the same tie handling as above to the last, most distant entry.
                    var mdp00 = pointAndItems.Last();
                    var equalItems = pointAndItems.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));
                    if (equalItems.Count > 1)
                    {
                        var testPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                        try
                        {
                            mdp00 = equalItems.Where(x => x.C is Line)
                                .FirstOrDefault(x => !x.C.GetVectorOfCurve().GetVectorOnPlane(testPlane)
                                    .IsAlmostEqualTo(x.C.GetVectorOfCurve()));
                        }
                        catch (Exception ex)
                        {
                        }

                        if (mdp00 != null) mdp1 = mdp00;
                    }
                }
                catch (Exception ex)
                {
                }

                // This is reached only if both picks exist; otherwise the exception is absorbed,
                // and both outputs may already be set but have no PlaneNormal.
                mdp0.PlaneNormal = vec;
                mdp1.PlaneNormal = vec;
            }
            catch (Exception ex)
            {
            }
        }

        public static List<PointAndItem> GetEdgesAndPoints(Document doc, List<Edge> edges, Transform t)
        {
            var items = new List<PointAndItem>();

            try
            {
                // Edges without a reference are skipped, and a null transform means identity.
                // Every edge adds two entries, so 12 straight cube edges give 24 entries, and an
                // arc adds a third entry for its midpoint.
                if (edges != null)
                {
                    if (t == null) t = Transform.Identity;
                    foreach (var edge in edges)
                    {
                        if (edge != null && edge.Reference != null)
                        {
                            var ce = edge.AsCurve();
                            if (ce != null)
                            {
                                items.Add(new PointAndItem(t.OfPoint(ce.GetEndPoint(0)), edge, 0, ce));
                                items.Add(new PointAndItem(t.OfPoint(ce.GetEndPoint(1)), edge, 1, ce));
                                if (ce is Arc)
                                    items.Add(new PointAndItem(t.OfPoint(ce.GetMiddlePointOfCurve()), edge, 2, ce));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return items;
        }
    }
}
