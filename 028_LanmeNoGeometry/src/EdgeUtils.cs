/*
 * Static helpers for Revit edges: they compare edges and test whether they touch, turn edges into
 * curves, lines and points, group and filter edges, and pick the edge or point that lies farthest
 * along a direction. Most methods catch their own exceptions and return an empty list, false, null
 * or a fallback reference instead of throwing. The extreme-edge finders project each edge's
 * midpoint onto a test line. A candidate replaces the current winner only when the step from the
 * winner's projection matches the line's direction. The point finders build endpoint records with
 * GetEdgesAndPoints, sort them with PointAndEdgeDirectionComaparer, take both ends of the sorted
 * list and then break ties among coincident points.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;

using LanmeNo;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;

namespace LanmeNo.Geometry
{
    /// <summary>
    /// The class is static and holds no state; several members are extension methods on Edge,
    /// EdgeArray and List&lt;Edge&gt;, so calls may read like instance calls.
    /// </summary>
    public static class EdgeUtils
    {
        /// <summary>
        /// Check if Edge e1 is equal to e2
        /// </summary>
        public static bool IsEqual(this Edge e1, Edge e2)
        {
            // Only the curves from AsCurve are compared through AreEqualInAnyDirection; the Edge
            // objects themselves are never compared, so two distinct edges with matching geometry
            // count as equal.
            return e1.AsCurve().AreEqualInAnyDirection(e2.AsCurve());
        }

        /// <summary>
        /// Check if egdes are directly connected: 
        /// </summary>
        public static bool AreConnected(Edge e1, Edge e2)
        {
            // All four endpoint pairings are tested, so a shared endpoint counts whatever the
            // orientation: c1 from A to B and c2 from A to C match on the start-to-start test.
            // Only endpoints are used, so an edge touching another in its interior is not
            // connected. An edge tested against itself is connected, and a null edge or any thrown
            // exception gives false.
            try
            {
                if (e1 != null && e2 != null)
                {
                    Curve c1 = e1.AsCurve();
                    Curve c2 = e2.AsCurve();

                    if (CurveUtils.GetEndPoint(c1, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(c2, 0)) ||
                        CurveUtils.GetEndPoint(c1, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(c2, 1)) ||
                        CurveUtils.GetEndPoint(c1, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(c2, 0)) ||
                        CurveUtils.GetEndPoint(c1, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(c2, 1)))
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            { }
            return false;
        }


        /// <summary>
        /// Create new list of lines from EdgeArray paramter
        /// take in account that EdgeArray param do not need to containt only lines
        /// </summary>
        public static List<Line> GetEdgesAsLines(Document doc, List<Edge> edges, Transform t)
        {
            // Curves that are not Line are skipped without notice. The document is only checked
            // for null, so a null doc yields an empty list even when edges are given.
            List<Line> retVal = new List<Line>(); try
            {

                if (doc != null && edges != null)
                {
                    foreach (Edge ed in edges)
                    {
                        if (ed != null)
                        {
                            Curve c = ed.AsCurve();
                            if (c != null)
                            {
                                if (c is Line)
                                {
                                    Line l = c as Line;
                                    if(t!=null)
                                    {
                                        // When t is given, each line is replaced by its
                                        // transformed copy; the null check below drops a line if
                                        // the helper returns null.
                                        l = TransformUtils.GetLineTransformed(t, l);    
                                    }
                                    if (l != null)
                                    {
                                        retVal.Add(l);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return retVal;
        }

        /// <summary>
        /// get all edges in array
        /// </summary>
        public static List<Curve> GetEdgesAsCurves(this EdgeArray edges)
        {
            // Null edges and edges whose AsCurve returns null are skipped; an exception part way
            // through returns the curves gathered up to that point.
            List<Curve> retVal = new List<Curve>(); try
            {
                if (edges != null)
                {
                    foreach (Edge ed in edges)
                    {
                        if (ed != null)
                        {
                            Curve c = ed.AsCurve();
                            if (c != null)
                            {
                                retVal.Add(c);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return retVal;
        }

        /// <summary>
        /// get all edges in array
        /// </summary>
        public static List<Curve> GetEdgesAsCurves(this List<Edge> edges)
        {
            // Same as the EdgeArray overload, but for a list; a null list gives an empty result.
            List<Curve> retVal = new List<Curve>(); try
            {
                if (edges != null)
                {
                    foreach (Edge ed in edges)
                    {
                        if (ed != null)
                        {
                            Curve c = ed.AsCurve();
                            if (c != null)
                            {
                                retVal.Add(c);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return retVal;
        }



        /// <summary>
        /// convert edgeArray to edges list
        /// </summary>
        public static List<Edge> ConvertToList(EdgeArray edgeArray)
        {
            // Plain alias that delegates to GetEgdesFromEdgeArray.
            return GetEgdesFromEdgeArray(edgeArray);
        }
        /// <summary>
        /// Get edges from edge array
        /// </summary>
        public static List<Edge> GetEgdesFromEdgeArray(this EdgeArray ea)
        {
            // No null check on ea: a null array throws inside the try and an empty list is
            // returned. Null entries in the array are copied as they are.
            List<Edge> retVal = new List<Edge>(); try
            {
                foreach (Edge e in ea)
                {
                    retVal.Add(e);
                }
            }
            catch (Exception)
            { }
            return retVal;
        }

        public static Edge FindEdgeWithEndPointInPoint(List<Edge> edges, int endPoint, XYZ point)
        {
            // endPoint picks which end is tested, as in CurveUtils.GetEndPoint (0 or 1 elsewhere
            // in this class). The first edge whose chosen end lies at point, judged by
            // DoubleUtilities.IsDoublesEqual on the distance, is returned, or null if none. There
            // is no try block, so a null list or a null edge throws to the caller.
            return edges.Where(x =>
                DoubleUtilities.IsDoublesEqual(CurveUtils.GetEndPoint(x.AsCurve(), endPoint).DistanceTo(point), 0)
            ).FirstOrDefault();
        }

        /// <summary>
        /// Check if lines in loop are connected to eath other
        /// </summary>
        public static bool CheckIfLoopIsClosed(List<Edge> edges)
        {
            // The result starts as true and turns false only when some edge lands in
            // invalidatedCurves; an empty list, or one holding only nulls, therefore counts as
            // closed.
            bool retVal = true;

            Dictionary<int, Edge> dicEdges = new Dictionary<int, Edge>();

            // Edges are keyed by index so duplicate entries stay distinct and self-comparison can
            // be skipped by key. A null list throws here, outside any try.
            for (int i = 0; i < edges.Count; i++)
            {
                dicEdges.Add(i, edges[i]);
            }


            Dictionary<int, Edge> validatedCurves = new Dictionary<int, Edge>();
            Dictionary<int, Edge> invalidatedCurves = new Dictionary<int, Edge>();
            Dictionary<int, XYZ> invalidatedCurvesPoints = new Dictionary<int, XYZ>();


            // Each end of each edge must coincide, within 0.0001, with an end of some other edge.
            // Example: A-B, B-C, C-A passes; the open chain A-B, B-C fails because the A end of
            // A-B matches nothing. No single path is traced, so two separate closed triangles also
            // pass.
            foreach (KeyValuePair<int, Edge> cP in dicEdges)
            {
                try
                {
                    if (cP.Value != null)
                    {
                        bool p1IsConnected = false;
                        bool p2IsConnected = false;

                        XYZ p1 = CurveUtils.GetEndPoint(cP.Value.AsCurve(), 0);
                        XYZ p2 = CurveUtils.GetEndPoint(cP.Value.AsCurve(), 1);


                        foreach (KeyValuePair<int, Edge> c in dicEdges)
                        {
                            try
                            {
                                // The edge is excluded from its own match by key, but a second
                                // copy of the same edge at another index can satisfy both ends.
                                if (c.Key != cP.Key)
                                {
                                    if (c.Value != null)
                                    {
                                        XYZ pP1 = CurveUtils.GetEndPoint(c.Value.AsCurve(), 0);
                                        XYZ pP2 = CurveUtils.GetEndPoint(c.Value.AsCurve(), 1);

                                        // check if p1 is connected
                                        if (p1.DistanceTo(pP1) < 0.0001 || p1.DistanceTo(pP2) < 0.0001)
                                        {
                                            p1IsConnected = true;
                                        }

                                        if (p2.DistanceTo(pP1) < 0.0001 || p2.DistanceTo(pP2) < 0.0001)
                                        {
                                            p2IsConnected = true;
                                        }
                                    }
                                }
                            }
                            catch { }



                        }

                        if (p1IsConnected && p2IsConnected)
                        {
                            validatedCurves.Add(cP.Key, cP.Value);
                        }
                        else
                        {
                            // Any edge with a free end is invalid; invalidatedCurvesPoints keeps
                            // the free point only when exactly one end is open.
                            invalidatedCurves.Add(cP.Key, cP.Value);

                            if (!p1IsConnected && p2IsConnected)
                            {
                                invalidatedCurvesPoints.Add(cP.Key, p1);
                            }
                            else if (!p2IsConnected && p1IsConnected)
                            {
                                invalidatedCurvesPoints.Add(cP.Key, p2);
                            }
                        }
                    }
                }
                catch { }
            }


            if (invalidatedCurves != null && invalidatedCurves.Count > 0)
            {
                retVal = false;
            }

            return retVal;
        }



        /// <summary>
        /// Put Edges in connected groups
        /// </summary>
        public static List<List<Edge>> GroupConnectedEdges(List<Edge> edges)
        {
            // Groups are built by flood fill: each edge not yet in a group seeds one, which then
            // grows until a full pass adds nothing.
            List<List<Edge>> _connectedCurves = new List<List<Edge>>();

            try
            {
                // Copying into a new list makes a null input throw inside the try, so null and
                // empty inputs both give an empty result.
                if (!CollectionUtils.IsNullOrEmptyIList(new List<Edge>(edges)))
                {
                    foreach (Edge c in edges)
                    {
                        // Membership is checked with IsEqual, so an edge geometrically equal to
                        // one already grouped never seeds a new group.
                        if (_connectedCurves.Any(g => g.Any(i => EdgeUtils.IsEqual(i, c))) == false)
                        {
                            List<Edge> t = new List<Edge>() { c };
                            bool added = true;
                            // Each pass adds every edge that shares an endpoint with any member,
                            // and repeats while something was added. Example: for AB, BC, CD given
                            // as CD, AB, BC, seed AB gets BC on the first pass (CD does not yet
                            // touch a member) and CD on the second; a third pass adds nothing and
                            // the loop stops.
                            while (added)
                            {
                                added = false;
                                foreach (Edge c1 in edges)
                                {
                                    // A geometric duplicate of a member is never added, so
                                    // duplicate edges collapse into one entry per group.
                                    if (t.Any(x => EdgeUtils.IsEqual(x, c1)) == false)
                                    {
                                        if (t.Any(x => EdgeUtils.AreConnected(x, c1)) == true)
                                        {
                                            t.Add(c1);
                                            added = true;
                                        }
                                    }
                                }
                            }
                            _connectedCurves.Add(t);
                        }
                    }
                }
            }
            catch
            { }

            return _connectedCurves;
        }


        /// <summary>
        /// Find edges on plane.
        /// all edges has coordinates of point0 and point1 on plane
        /// </summary>
        public static List<Edge> FindEdgesOnPlane(List<Edge> edges, Plane p)
        {
            List<Edge> retVal = new List<Edge>();

            // A null plane or a null or empty list returns an empty list; a null edge inside the
            // list throws, as there is no try here.
            if (!CollectionUtils.IsNullOrEmptyIList(edges) && p != null)
            {
                foreach (Edge e in edges)
                {
                    // An edge is kept when each endpoint equals its own projection onto p within
                    // IsAlmostEqualTo tolerance. Only the two ends are tested, so a curved edge
                    // whose ends lie on p but whose middle leaves the plane still passes.
                    if (ProjectionUtils.PointProjectionOnPlane(p, CurveUtils.GetEndPoint(e.AsCurve(), 0)).IsAlmostEqualTo(CurveUtils.GetEndPoint(e.AsCurve(), 0)) &&
                        ProjectionUtils.PointProjectionOnPlane(p, CurveUtils.GetEndPoint(e.AsCurve(), 1)).IsAlmostEqualTo(CurveUtils.GetEndPoint(e.AsCurve(), 1)))
                    {
                        retVal.Add(e);

                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Get points list from edge list
        /// </summary>
        public static List<XYZ> GetPoints(IEnumerable<Edge> edges)
        {
            // Points from each edge are appended in order. Duplicates are removed only within one
            // edge, so a vertex shared by two adjacent edges appears once per edge. A null
            // sequence is caught and gives an empty list.
            List<XYZ> _retVal = new List<XYZ>();

            try
            {
                foreach (Edge e in edges)
                {
                    List<XYZ> t = GetPoints(e);
                    if (!CollectionUtils.IsNullOrEmptyIList(t))
                        _retVal.AddRange(t);
                }
            }
            catch
            { }

            return _retVal;
        }
        /// <summary>
        /// Get points list from edge
        /// </summary>
        public static List<XYZ> GetPoints(Edge e)
        {
            List<XYZ> _retVal = new List<XYZ>();

            try
            {
                // Tessellate supplies the points along the edge; a point is kept only when no
                // point already kept lies within 0.001 of it, so the check grows quadratically
                // with the point count.
                foreach (XYZ p in e.Tessellate())
                {
                    if (_retVal.Select(item => new { item, distace = Math.Abs(p.DistanceTo(item)) })
                            .Where(a => a.distace < 0.001)
                            .Select(a => new { a.distace, a.item }).Count() == 0)
                        _retVal.Add(p);
                }
            }
            catch
            { }

            return _retVal;
        }



        /// <summary>
        /// Unlike GetEdgesAsCurves, AsCurve results are added without null checks; a null edge
        /// throws and the curves gathered so far are returned.
        /// </summary>
        internal static List<Curve> ConvertToCurveList(this EdgeArray ea)
        {
            List<Curve> retVal = new List<Curve>(); try
            {
                foreach (Edge e in ea)
                {
                    retVal.Add(e.AsCurve());
                }
            }
            catch (Exception)
            { }
            return retVal;
        }

        /// <summary>
        /// Same as the EdgeArray overload, for any sequence of edges.
        /// </summary>
        internal static List<Curve> ConvertToCurveList(IEnumerable<Edge> ea)
        {
            List<Curve> retVal = new List<Curve>(); try
            {
                foreach (Edge e in ea)
                {
                    retVal.Add(e.AsCurve());
                }
            }
            catch (Exception)
            { }
            return retVal;
        }

        /// <summary>
        /// Returns null when edges is null, when no edge has a Reference and a direction vector, or
        /// on any exception.
        /// </summary>
        public static Edge GetMostDistantEdge(Document doc, List<Edge> edges, XYZ vec, XYZ crossWitZResult, XYZ crossWith, Line tstLine)
        {
            try
            {
                Edge e = null;
                XYZ e_mdP = null;

                if (edges != null)
                {
                    foreach (Edge ed in edges)
                    {
                        if (ed != null && ed.Reference != null)
                        {
                            Curve c = ed.AsCurve();
                            XYZ c_vec = VectorUtils.GetVectorOfCurve(c);

                            if (c_vec != null)
                            {
                                // rP is the cross product of the edge direction and crossWith;
                                // later candidates must have rP parallel to crossWitZResult, in
                                // either sense, to replace the winner.
                                XYZ rP = c_vec.CrossProduct(crossWith);
                                XYZ vP = c.GetMiddlePointOfCurve();

                                // The midpoint is projected onto tstLine, so edges are ranked by
                                // position along that line only.
                                XYZ p = ProjectionUtils.GetPointProjected(tstLine, vP);

                                if (e == null)
                                {
                                    // The first qualifying edge is taken without the rP test, so
                                    // it can win even if its cross product does not match.
                                    e = ed;
                                    e_mdP = p;
                                }
                                else
                                {
                                    XYZ v_tmp = VectorUtils.GetVector(e_mdP, p);

                                    // The step from the winner's projection to this one must be
                                    // almost equal to tstLine.Direction, which is a unit vector
                                    // for a Line. Each edge is compared only with the current
                                    // winner, so the result can depend on the order of the list.
                                    // Coincident projections give a zero step and never replace.
                                    if (VectorUtils.IsVectorsEqualAnySide(rP, crossWitZResult) && v_tmp.IsAlmostEqualTo(tstLine.Direction))
                                    {
                                        e = ed;
                                        e_mdP = p;
                                    }
                                }
                            }
                        }
                    }

                    return e;
                }
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Same scan as GetMostDistantEdge, but a candidate replaces the winner on the projection
        /// step alone; no cross-product test on edge directions is made.
        /// </summary>
        public static Edge GetMostDistantEdgeDontCheckNoDirectionOfEdges(Document doc, List<Edge> edges, XYZ vec, XYZ crossWitZResult, XYZ crossWith, Line tstLine)
        {
            try
            {
                Edge e = null;
                XYZ e_mdP = null;

                if (edges != null)
                {
                    foreach (Edge ed in edges)
                    {
                        if (ed != null && ed.Reference != null)
                        {
                            Curve c = ed.AsCurve();
                            XYZ c_vec = VectorUtils.GetVectorOfCurve(c);

                            if (c_vec != null)
                            {
                                XYZ vP = c.GetMiddlePointOfCurve();

                                XYZ p = ProjectionUtils.GetPointProjected(tstLine, vP);

                                if (e == null)
                                {
                                    e = ed;
                                    e_mdP = p;
                                }
                                else
                                {
                                    XYZ v_tmp = VectorUtils.GetVector(e_mdP, p);

                                    if (v_tmp.IsAlmostEqualTo(tstLine.Direction))
                                    {
                                        e = ed;
                                        e_mdP = p;
                                    }
                                }
                            }
                        }
                    }

                    return e;
                }
            }
            catch
            { }

            return null;
        }

        
        /// <summary>
        /// Returns each successive winner in order, not just the last, so earlier, less distant
        /// winners stay in the list. The first qualifying edge is always added, and an empty list
        /// comes back on null input.
        /// </summary>
        public static List<Edge> GetMostDistantEdges(Document doc, List<Edge> edges, XYZ vec, XYZ crossWitZResult, XYZ crossWith, Line tstLine)
        {
            List<Edge> list = new List<Edge>();
            try
            {
                Edge e = null;
                XYZ e_mdP = null;

                if (edges != null)
                {
                    foreach (Edge ed in edges)
                    {
                        if (ed != null && ed.Reference != null)
                        {
                            Curve c = ed.AsCurve();
                            XYZ c_vec = VectorUtils.GetVectorOfCurve(c);
                            // Edges with no direction vector are skipped before the cross product
                            // is taken.
                            if (c_vec == null)
                                continue;

                            XYZ rP = c_vec.CrossProduct(crossWith);
                            XYZ vP = c.GetMiddlePointOfCurve();

                            XYZ p = ProjectionUtils.GetPointProjected(tstLine, vP);

                            if (e == null)
                            {
                                e = ed;
                                e_mdP = p;
                                list.Add(e);
                            }
                            else
                            {
                                XYZ v_tmp = VectorUtils.GetVector(e_mdP, p);

                                if (VectorUtils.IsVectorsEqualAnySide(rP, crossWitZResult))
                                {
                                    // A zero-length step is also accepted here, so an edge whose
                                    // midpoint projects onto the same spot as the current winner
                                    // is added as well.
                                    if (v_tmp.IsAlmostEqualTo(tstLine.Direction) || v_tmp.IsZeroLength())
                                    {
                                        e = ed;
                                        e_mdP = p;
                                        
                                        list.Add(e);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            { }

            return list;
        }

        /// <summary>
        /// Returns the Reference of the farthest edge of a face, or face.Reference when the edges
        /// are null or anything fails.
        /// </summary>
        public static Reference GetMostDistantEdge(Document doc, Face face, XYZ vec, Transform t = null)
        {
            try
            {
                List<Edge> edges = FaceUtils.GetEdges(face);
                Edge faceEdge_vMP = null;
                XYZ vMP_vMP = null;

                if (edges != null)
                {
                    // The test line is unbound, goes through the origin and follows vec, so only
                    // the component along vec affects the ranking.
                    Line tst = LineUtils.NewLineUnbound(XYZ.Zero, vec);

                    foreach (Edge ed in edges)
                    {
                        if (ed != null && ed.Reference != null)
                        {
                            XYZ vMP = ed.AsCurve().GetMiddlePointOfCurve();

                            if (t != null)
                            {
                                // When t is given, midpoints are moved into its coordinates before
                                // projection.
                                vMP = t.OfPoint(vMP);
                            }

                            XYZ vMP_tmp = ProjectionUtils.GetPointProjected(tst, vMP);

                            if (faceEdge_vMP == null)
                            {
                                faceEdge_vMP = ed;
                                vMP_vMP = vMP_tmp;
                            }
                            else
                            {
                                XYZ v_tmp = VectorUtils.GetVector(vMP_vMP, vMP_tmp);

                                // The step is compared with vec exactly as passed, not with a unit
                                // direction.
                                if (v_tmp.IsAlmostEqualTo(vec))
                                {
                                    faceEdge_vMP = ed;
                                    vMP_vMP = vMP_tmp;
                                }
                            }
                        }
                    }

                    // If no edge had a Reference, faceEdge_vMP is still null; the resulting
                    // exception is caught and face.Reference is returned.
                    return faceEdge_vMP.Reference;
                }
            }
            catch
            { }

            return face.Reference;
        }

        public static Edge GetLongestEdge(Face f, XYZ lcP)
        {
            try
            {
                List<Edge> eds = new List<Edge>();
                foreach (EdgeArray eA in f.EdgeLoops)
                {
                    foreach (Edge e in eA)
                        eds.Add(e);
                }

                // Only edges whose two adjacent faces are both CylindricalFace are kept.
                eds = eds.FindAll(x => x != null && x.GetFace(0) is CylindricalFace && x.GetFace(1) is CylindricalFace);
                // Distance from the edge's start point, read in f's orientation, to lcP is the
                // main sort key and length only breaks ties. Taking the last item gives the edge
                // farthest from lcP, and among equally distant edges the longest one. No match
                // gives null.
                return eds.FindAll(x => x.Reference != null).OrderBy(x => CurveUtils.GetEndPoint(x.AsCurveFollowingFace(f), 0).DistanceTo(lcP)).ThenBy(x => x.ApproximateLength).ToList().LastOrDefault();
            }
            catch
            { }
            return null;
        }

        public static List<Edge> GetAllEdgesByDirection(Element element, XYZ searchVec, out Transform t, bool onlyMaxVolumeSolid = false)
        {
            t = null;
            List<Edge> retVal = new List<Edge>(); try
            {

                // Edges come from all faces of the element; t receives the transform from
                // FaceUtils.GetFacesAll and is passed out as it is.
                List<Edge> edges = FaceUtils.GetEdges(FaceUtils.GetFacesAll(element, out t, false, false));
                if (t != null)
                {
                    // The search vector is moved into the geometry's local coordinates by the
                    // inverse transform, so the edges returned stay in local coordinates.
                    searchVec = t.Inverse.OfVector(searchVec);
                }

                foreach (Edge edge in edges)
                {
                    if (edge != null && edge.Reference != null)
                    {
                        XYZ eVec = VectorUtils.GetVectorOfCurve(edge.AsCurve());

                        // Edges parallel to searchVec in either sense are kept; the == check stops
                        // the same edge being added twice when it is reached through two faces.
                        if (VectorUtils.IsVectorsEqualAnySide(searchVec, eVec))
                        {
                            if(!retVal.Any(x=>x==edge))
                            retVal.Add(edge);
                        }
                    }
                }

            }
            catch
            { }
            return retVal;
        }

        /// <summary>
        /// Same filter over a given face list with a transform supplied by the caller.
        /// </summary>
        public static List<Edge> GetAllEdgesByDirection(List<Face> allFaces, XYZ searchVec, Transform t)
        {
            List<Edge> retVal = new List<Edge>(); try
            {

                List<Edge> edges = FaceUtils.GetEdges(allFaces);
                if (t != null)
                {
                    searchVec = t.Inverse.OfVector(searchVec);
                }

                foreach (Edge edge in edges)
                {
                    if (edge != null && edge.Reference != null)
                    {
                        XYZ eVec = VectorUtils.GetVectorOfCurve(edge.AsCurve());

                        if (VectorUtils.IsVectorsEqualAnySide(searchVec, eVec))
                        {
                            if (!retVal.Any(x => x == edge))
                            retVal.Add(edge);
                        }
                    }
                }

            }
            catch
            { }
            return retVal;
        }


        public static void GetMostDistantPointsByDirection(Document doc, List<FaceAndReference> allFaces, XYZ vec, Transform t, out PointAndItem mdp0, out PointAndItem mdp1)
        {
            mdp0 = null;
            mdp1 = null;
            try
            {
                // Wraps the List<Face> overload, applying one transform t to every face; any
                // failure leaves both outputs null.
                GetMostDistantPointsByDirection(doc, allFaces.Select(x => x.Face).Cast<Face>().ToList(), vec, t, out mdp0, out mdp1);
            }
            catch
            { }
            

        }
        /// <summary>
        /// Unlike the overload above, each FaceAndReference brings its own transform far.T, so
        /// faces of different instances can be compared in one space.
        /// </summary>
        public static void GetMostDistantPointsByDirection(Document doc, List<FaceAndReference> allFaces, XYZ vec, out PointAndItem mdp0, out PointAndItem mdp1)
        {
            mdp0 = null;
            mdp1 = null;
            try
            {
                List<PointAndItem> points = new List<PointAndItem>();

                foreach (FaceAndReference far in allFaces)
                {
                    List<Edge> edges = FaceUtils.GetEdges(far.Face);
                    if (edges != null && edges.Count > 0)
                    {
                        List<PointAndItem> pEs = EdgeUtils.GetEdgesAndPoints(doc, edges, far.T);

                        if (pEs != null && pEs.Count > 0)
                            points.AddRange(pEs);
                    }
                }

                PointAndEdgeDirectionComaparer comparer = new PointAndEdgeDirectionComaparer(vec, doc);
                // After sorting with PointAndEdgeDirectionComaparer, the first and last entries
                // are taken as the two extremes along vec.
                points.Sort(comparer);
                // With no points, First throws, the outer catch runs and both outputs remain null.
                mdp0 = points.First();
                mdp1 = points.Last();

                try
                {
                    var mdp00 = points.First();

                    var pts = points.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));

                    // When several records share the extreme point, the first Line whose direction
                    // changes when projected onto tstPlane is preferred; an edge lying parallel to
                    // that plane is passed over. Arcs are never chosen here. The stored curve is
                    // untransformed, so the test uses edge-local directions.
                    if (pts.Count > 1)
                    {
                        Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                        mdp00 = pts.Where(x => x.C is Line).FirstOrDefault(x => !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                        // If no such line exists, the sorted extreme is kept.
                        if (mdp00 != null)
                        {
                            mdp0 = mdp00;
                        }
                    }
                }
                catch { }

                try
                {
                    var mdp00 = points.Last();

                    var pts = points.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));

                    if (pts.Count > 1)
                    {
                        Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                        mdp00 = pts.Where(x => x.C is Line).FirstOrDefault(x => !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                        if (mdp00 != null)
                        {
                            mdp1 = mdp00;
                        }
                    }
                }
                catch { }

                // Both results are tagged with vec as their plane normal.
                mdp0.PlaneNormal = vec;
                mdp1.PlaneNormal = vec;
            }
            catch
            { }
        }

        /// <summary>
        /// Same selection as the FaceAndReference overload, with one transform for all faces.
        /// </summary>
        public static void GetMostDistantPointsByDirection(Document doc, List<Face> allFaces, XYZ vec, Transform t, out PointAndItem mdp0, out PointAndItem mdp1)
        {
            mdp0 = null;
            mdp1 = null;
            try
            {
                List<Edge> edges = FaceUtils.GetEdges(allFaces);

                List<PointAndItem> pEsFarFace = EdgeUtils.GetEdgesAndPoints(doc, edges, t);

                // The empty-list guard leaves both outputs null instead of relying on a caught
                // exception.
                if (!CollectionUtils.IsNullOrEmptyIList(pEsFarFace))
                {
                    PointAndEdgeDirectionComaparer comparer = new PointAndEdgeDirectionComaparer(vec, doc);
                    pEsFarFace.Sort(comparer);
                    mdp0 = pEsFarFace.First();
                    mdp1 = pEsFarFace.Last();

                    try
                    {
                        var mdp00 = pEsFarFace.First();

                        var pts = pEsFarFace.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));

                        if (pts.Count > 1)
                        {
                            Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                            try
                            {
                                mdp00 = pts.Where(x => x.C is Line).FirstOrDefault(x => !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                            }
                            catch
                            { }
                            if (mdp00 != null)
                            {
                                mdp0 = mdp00;
                            }
                        }
                    }
                    catch
                    { }

                    try
                    {
                        var mdp00 = pEsFarFace.Last();

                        var pts = pEsFarFace.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));

                        if (pts.Count > 1)
                        {
                            Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                            try
                            {
                                mdp00 = pts.Where(x => x.C is Line).FirstOrDefault(x => !VectorUtils.GetVectorOnPlane(VectorUtils.GetVectorOfCurve(x.C), tstPlane).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(x.C)));
                            }
                            catch
                            { }
                            if (mdp00 != null)
                            {
                                mdp1 = mdp00;
                            }
                        }
                    }
                    catch
                    { }

                    mdp0.PlaneNormal = vec;
                    mdp1.PlaneNormal = vec;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Each edge with a Reference and a curve gives one record per end, with index 0 or 1, and
        /// arcs add a third record with index 2 holding the midpoint. Example: three lines and one
        /// arc give 3 × 2 + 3 = 9 records.
        /// </summary>
        public static List<PointAndItem> GetEdgesAndPoints(Document doc, List<Edge> edges, Transform t)
        {
            List<PointAndItem> retVal = new List<PointAndItem>();

            try
            {
                if (edges != null)
                {
                    if (t == null)
                    {
                        // A null transform becomes identity, so points are always passed through
                        // OfPoint.
                        t = Transform.Identity;
                    }

                    foreach (Edge e in edges)
                    {
                        if (e != null && e.Reference != null)
                        {
                            // curve
                            Curve c = e.AsCurve();
                            if (c != null)
                            {
                                // Only the point is transformed; the curve stored in the record
                                // stays in edge coordinates.
                                retVal.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(c, 0)), e, 0, c));
                                retVal.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(c, 1)), e, 1, c));

                                if (c is Arc)
                                {
                                    retVal.Add(new PointAndItem(t.OfPoint(c.GetMiddlePointOfCurve()), e, 2, c));
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }

            return retVal;
        }

        #region Methods PROTECTED/INTERNAL
        /// <summary>
        /// Averages Evaluate(0), the start point of each edge, which for a closed loop is the mean
        /// of its vertices. Example: a square with corners (0,0), (2,0), (2,2) and (0,2) gives
        /// (1,1). Any exception gives null.
        /// </summary>
        internal static XYZ GetEdgeArrayCenter(EdgeArray ea)
        {
            try
            {
                XYZ retVal = XYZ.Zero;

                foreach (Edge e in ea)
                {
                    retVal += e.Evaluate(0);
                }

                return retVal / ea.Size;
            }
            catch
            { }
            return null;
        }
        /// <summary>
        /// Computes the same vertex average, then checks that it lies on face within 0.0001.
        /// </summary>
        internal static XYZ GetEdgeArrayCenter(EdgeArray ea, Face face, out bool pointIsInMidleOfFace)
        {
            pointIsInMidleOfFace = false;
            try
            {
                XYZ retVal = XYZ.Zero;

                foreach (Edge e in ea)
                {
                    retVal += e.Evaluate(0);
                }

                retVal = retVal / ea.Size;

                // For faces such as an L shape or a ring, the average can fall off the face; it is
                // then replaced by the midpoint of the edge whose parametric middle,
                // Evaluate(0.5), lies nearest to it.
                if (!PointUtils.IsPointOnFace(face, retVal, 0.0001))
                {
                    List<Tuple<double, Edge>> edgeDistance = new List<Tuple<double, Edge>>();

                    foreach (Edge e in ea)
                    {
                        edgeDistance.Add(new Tuple<double, Edge>(e.Evaluate(0.5).DistanceTo(retVal), e));
                    }

                    edgeDistance = edgeDistance.OrderBy(x => x.Item1).ToList();

                    if (edgeDistance.Count > 0)
                    {
                        retVal = edgeDistance.First().Item2.Evaluate(0.5);
                    }
                }
                else
                {
                    // The flag is true only when the plain vertex average lies on the face; it
                    // stays false when the edge-midpoint fallback was used or an exception
                    // occurred.
                    pointIsInMidleOfFace = true;
                }

                return retVal;
            }
            catch
            { }
            return null;
        }

        #endregion
    }
}
