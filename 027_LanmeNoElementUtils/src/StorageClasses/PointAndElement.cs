/*
 * Pairs geometric data (points, faces, edges and curves) with the Revit elements, faces or edges
 * they came from, and provides the helpers that build those pairs. The main path is
 * FindIntersectionsMethod. Its overloads fill in Options and defaults, and the full overload reads
 * an element's geometry, intersects the curve with each face of each solid, and appends every hit
 * in step to a point list, a face list and a PointAndElement list. PointAndItem turns face edges
 * into candidate points, picks the two extremes along a direction and sets their PlaneNormal so
 * GetPlane can be used afterwards. The Serializable classes keep curve points as XYZPoint values
 * and rebuild Revit lines and arcs from them on demand.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A class to store an end point index and the element that contains it.
    /// </summary>
    public class EndPointAndElement<T> where T : Element
    {
        /// <summary>
        /// End point index.
        /// </summary>
        public int EndPoint;

        /// <summary>
        /// The element of the point.
        /// </summary>
        public T Element;

        /// <summary>
        /// Construct a new EndPointAndElement.
        /// </summary>
        /// <param name="endPoint">The end point index.</param>
        /// <param name="element">The element of the end point.</param>
        public EndPointAndElement(int endPoint, T element)
        {
            EndPoint = endPoint;
            Element = element;
        }
    }

    /// <summary>
    /// A class to store points and the element that contains them.
    /// </summary>
    public class PointAndElement
    {
        /// <summary>
        /// XYZ point data.
        /// </summary>
        public XYZ Point;

        /// <summary>
        /// The element of the point.
        /// </summary>
        public Element Element;

        /// <summary>
        /// A zero vector means no normal was derived. It becomes non-zero only when the
        /// three-argument constructor receives a PlanarFace or a Plane.
        /// </summary>
        public XYZ AdditionalDataNormal = XYZ.Zero;
        /// <summary>
        /// FindIntersectionsMethod stores the intersected Face here, which is what lets SetNormal
        /// find a face normal.
        /// </summary>
        public object AdditionalData;

        /// <summary>
        /// Construct a new PointAndElement.
        /// </summary>
        public PointAndElement() { }

        /// <summary>
        /// Construct a new PointAndElement.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="element">The element it intersected.</param>
        public PointAndElement(XYZ point, Element element)
        {
            Point = point;
            Element = element;
        }

        /// <summary>
        /// Construct a new PointAndElement.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="element">The element it intersected.</param>
        public PointAndElement(XYZ point, Element element, object additionalData)
        {
            Point = point;
            Element = element;
            AdditionalData = additionalData;
            // Must run after AdditionalData is assigned because SetNormal reads that field. The
            // other constructors never call it, so their normal stays zero.
            SetNormal();
        }
        /// <summary>
        /// Only a PlanarFace or a Plane gives a normal. Any other face type, such as a curved face,
        /// leaves AdditionalDataNormal at zero, and errors while reading it are swallowed.
        /// </summary>
        private void SetNormal()
        {
            try
            {
                if (AdditionalData != null)
                {
                    if (AdditionalData is PlanarFace pf)
                    {
                        AdditionalDataNormal = pf.FaceNormal;
                    }
                    else if (AdditionalData is Plane pln)
                    {
                        AdditionalDataNormal = pln.Normal;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Measures the distance from point to each item's Point, orders ascending and takes the
        /// first, and the stable LINQ ordering keeps input order on ties. Example: with point
        /// (0,0,0) and items at (3,0,0) and (0,2,0), the distances are 3 and 2, so the second item
        /// is returned. An empty list gives null, and a null list, null point or null item throws
        /// inside the try and also gives null.
        /// </summary>
        public static PointAndElement GetNearestPoint(XYZ point, List<PointAndElement> pointAndElements)
        {
            try
            {
                return (from item in pointAndElements
                        select new { item, dist = point.DistanceTo(item.Point) } into b
                        orderby b.dist
                        select b.item).FirstOrDefault();
            }
            catch (Exception) { }
            return null;
        }
        /// <summary>
        /// Finds the intersections of a Curve with a specific Element.
        /// </summary>
        /// <param name="oCurve">The curve that is intersected.</param>
        /// <param name="oElement">The element that contains some sort of planar faces.</param>        
        /// <param name="uiApp">The current UI Application.</param>
        /// <param name="oFaces">A referred list of the faces each point intersects with.</param>
        /// <returns>A list of 3d points that indicate the intersections of the curve.</returns>
        public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ref List<Face> oFaces, UIApplication uiApp, Options opt)
        {
            // Uses symbol geometry for instances. It returns the faces through oFaces and discards
            // the PointAndElement records and the transform.
            List<PointAndElement> pe = null;
            Transform t = null;
            return FindIntersectionsMethod(oCurve, oElement, ref oFaces, opt, ref pe, true, out t);
        }

        /// <summary>
        /// Uses default Options and discards the face list. The hits are appended to
        /// pointAndElementList, which is created if null, so existing entries are kept.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ref List<PointAndElement> pointAndElementList, bool useSymbolGeometryInInstance = true)
        {
            List<Face> faces = null;
            Options opt = new Options();
            Transform t = null;
            return FindIntersectionsMethod(oCurve, oElement, ref faces, opt, ref pointAndElementList, useSymbolGeometryInInstance,out t);
        }

        /// <summary>
        /// ComputeReferences is turned on so the faces kept in the records carry their Reference.
        /// In symbol mode t comes back as the transform of the last GeometryInstance processed, and
        /// it is null when there is none.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, ref List<PointAndElement> pointAndElementList,out Transform t, bool useSymbolGeometryInInstance = true) 
        {
            List<Face> faces = null;
            Options opt = new Options();
            opt.ComputeReferences = true;
            t = null;
            return FindIntersectionsMethod(oCurve, oElement, ref faces, opt, ref pointAndElementList, useSymbolGeometryInInstance,out t);
        }

        /// <summary>
        /// Appends each curve-face hit to three outputs at once: the returned points, oFaces and
        /// pointAndElementList. Index i therefore refers to the same hit in the returned points and
        /// in oFaces. Top-level solids are read directly. A GeometryInstance is read either as
        /// already-placed geometry or, when useSymbolGeometryInInstance is true, as symbol geometry
        /// with the curve mapped into symbol space and each hit mapped back. Nothing here catches
        /// exceptions, so a failure stops the whole call.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(Curve oCurve, Element oElement, 
            ref List<Face> oFaces, Options opt, ref List<PointAndElement> pointAndElementList, bool useSymbolGeometryInInstance, out Transform t)
        {
            t = null;
            // A caller's existing records are kept and new hits are appended after them.
            if (pointAndElementList == null)
            {
                pointAndElementList = new List<PointAndElement>();
            }
            if (oFaces == null)
            {
                oFaces = new List<Face>();
            }
            List<XYZ> points = new List<XYZ>();
            // Replaces whatever list the caller passed, so on return oFaces holds only the faces
            // from this call, aligned with the returned points.
            oFaces = new List<Face>();
            // A null geometry, for an element without geometry under these Options, leads straight
            // to an empty result.
            GeometryElement geoElement = oElement.get_Geometry(opt);
            if (geoElement != null)
            {
              
                // Only Solid and GeometryInstance objects at this top level are examined, and
                // curves, meshes and other objects are skipped.
                foreach (GeometryObject gO in geoElement)
                {
                    if (gO != null)
                    {
                        if(gO is Solid)
                        {
                            Solid soLid = gO as Solid;
                            if(soLid != null)
                            {
                                if(soLid.Faces != null)
                                {
                                    FaceArrayIterator faceIerator = soLid.Faces.ForwardIterator();
                                    while (faceIerator.MoveNext())
                                    {
                                        if (faceIerator.Current is Face)
                                        {
                                            Face oFace = (Face)faceIerator.Current;
                                            IntersectionResultArray resultArray = null;
                                            // Only an Overlap result is read, and any other
                                            // SetComparisonResult adds no points for this face.
                                            if (oFace.Intersect(oCurve, out resultArray) == SetComparisonResult.Overlap)
                                            {
                                                // One face can yield several results, one for each
                                                // place the curve crosses it.
                                                System.Collections.IEnumerator inter = resultArray.GetEnumerator();
                                                while (inter.MoveNext())
                                                {
                                                    if (inter.Current is IntersectionResult)
                                                    {
                                                        IntersectionResult ir = (IntersectionResult)inter.Current;
                                                        if (ir.XYZPoint != null)
                                                        {
                                                            XYZ resultPt = ir.XYZPoint;
                                                            // The point, the face and the record are added
                                                            // together so the three collections stay
                                                            // index-aligned. A face crossed twice therefore
                                                            // appears twice in oFaces.
                                                            points.Add(resultPt);
                                                            oFaces.Add(oFace);
                                                            // Passing the face as additional data lets the
                                                            // constructor record its normal when the face is
                                                            // planar.
                                                            pointAndElementList.Add(new PointAndElement(resultPt, oElement, oFace));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (gO != null && gO is GeometryInstance)
                        {
                            if (!useSymbolGeometryInInstance)
                            {
                                // The original curve is intersected without any transform, so the
                                // hits are in the same coordinates as the returned geometry.
                                GeometryElement geoElementInstance = LanmeNo.Geometry.GeometryObjectUtils.GetInstanceGeometryElementFromGeometryInstance(gO);
                                if(geoElementInstance != null)
                                {
                                    foreach(GeometryObject gOin in geoElementInstance)
                                    {
                                        if(gOin != null && gOin is Solid)
                                        {
                                            Solid soLid = gOin as Solid;
                                            if (soLid != null)
                                            {
                                                if (soLid.Faces != null)
                                                {
                                                    FaceArrayIterator faceIerator = soLid.Faces.ForwardIterator();
                                                    while (faceIerator.MoveNext())
                                                    {
                                                        if (faceIerator.Current is Face)
                                                        {
                                                            Face oFace = (Face)faceIerator.Current;
                                                            IntersectionResultArray resultArray = null;
                                                            if (oFace.Intersect(oCurve, out resultArray) == SetComparisonResult.Overlap)
                                                            {
                                                                System.Collections.IEnumerator inter = resultArray.GetEnumerator();
                                                                while (inter.MoveNext())
                                                                {
                                                                    if (inter.Current is IntersectionResult)
                                                                    {
                                                                        IntersectionResult ir = (IntersectionResult)inter.Current;
                                                                        if (ir.XYZPoint != null)
                                                                        {
                                                                            XYZ resultPt = ir.XYZPoint;
                                                                            points.Add(resultPt);
                                                                            oFaces.Add(oFace);
                                                                            pointAndElementList.Add(new PointAndElement(resultPt, oElement, oFace));
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }else // we are dealing with a family, use SymbolGeometry
                            {
                                // Each instance handled in symbol mode overwrites t, so the out
                                // value belongs to the last such instance.
                                t = null;
                                // The helper fills t, which then serves as the mapping from symbol
                                // space to the curve's space. t.Inverse carries the curve in, and
                                // t carries each hit back out.
                                GeometryElement geoElementInstance = LanmeNo.Geometry.GeometryObjectUtils.GetSymbolGeometryElementFromGeometryInstance(gO, ref t);
                                Curve toTestCurve = null;
                                // A bound curve of any type is tested as the straight line between
                                // its two inverse-mapped endpoints.
                                if (oCurve.IsBound)
                                {
                                    toTestCurve = LineUtils.NewLineBound(t.Inverse.OfPoint(CurveUtils.GetEndPoint(oCurve, 0)), t.Inverse.OfPoint(CurveUtils.GetEndPoint(oCurve, 1)));
                                }
                                else if (oCurve is Line)
                                {
                                    // The origin, taken at raw parameter 0, is mapped with OfPoint
                                    // and the direction with OfVector, so the instance translation
                                    // moves only the origin.
                                    toTestCurve = LineUtils.NewLineUnbound(
                                        t.Inverse.OfPoint(
                                       oCurve.Evaluate(0, false)),
                                       t.Inverse.OfVector((oCurve as Line).Direction));
                                }
                                else
                                {
                                    // Any other unbound curve is transformed as a whole with
                                    // CreateTransformed.
                                    toTestCurve = oCurve.CreateTransformed(t.Inverse);
                                }
                                    // If the symbol geometry is null, the mapped curve is built
                                    // but no hits are added.
                                    if (geoElementInstance != null)
                                {
                                    foreach (GeometryObject gOin in geoElementInstance)
                                    {
                                        if (gOin is Solid)
                                        {
                                            Solid soLid = (Solid)gOin;
                                            if (soLid.Faces != null)
                                            {
                                                FaceArrayIterator faceIerator = soLid.Faces.ForwardIterator();
                                                while (faceIerator.MoveNext())
                                                {
                                                    if (faceIerator.Current is Face)
                                                    {
                                                        Face oFace = (Face)faceIerator.Current;
                                                        IntersectionResultArray resultArray = null;
                                                        if (oFace.Intersect(toTestCurve, out resultArray) == SetComparisonResult.Overlap)
                                                        {
                                                            System.Collections.IEnumerator inter = resultArray.GetEnumerator();
                                                            while (inter.MoveNext())
                                                            {
                                                                if (inter.Current is IntersectionResult)
                                                                {
                                                                    IntersectionResult ir = (IntersectionResult)inter.Current;
                                                                    if (ir.XYZPoint != null)
                                                                    {
                                                                        XYZ resultPt = ir.XYZPoint;
                                                                        // Maps the hit back into the curve's space. Example:
                                                                        // for an instance translated by (10,0,0), a
                                                                        // symbol-space hit at (0,1,0) is returned as
                                                                        // (10,1,0). The stored faces stay in symbol space.
                                                                        points.Add(t.OfPoint(resultPt));
                                                                        oFaces.Add(oFace);
                                                                        pointAndElementList.Add(new PointAndElement(t.OfPoint(resultPt), oElement, oFace));
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            // Points come in geometry traversal order, not ordered along the curve. A hit on an
            // edge shared by two faces can appear once for each face.
            return points;
        }

        /// <summary>
        /// Wraps each point in a PointAndElement with a null element and no additional data. When
        /// IsNullOrEmptyIList is true, or on any error, it returns null rather than an empty list.
        /// </summary>
        public static  List<PointAndElement> ConvertToList(List<XYZ> points)
        {
            try
            {
                if (!points.IsNullOrEmptyIList())
                {
                    List<PointAndElement> pointsAndElement = new List<PointAndElement>();
                    points.ForEach(p => {
                        pointsAndElement.Add(new PointAndElement(p, null));
                    });
                    return pointsAndElement;
                }
            }
            catch { }
            return null;
        }
       
    }
    /// <summary>
    /// Orders PointAndElement items by their Point alone, using XYZ_ByDirectionComparer built for
    /// the given direction.
    /// </summary>
    public class PointAndElementByDirectionComparer : System.Collections.Generic.IComparer<PointAndElement>
    {
        XYZ_ByDirectionComparer _xyzComparer;
        public PointAndElementByDirectionComparer(XYZ direction, Document doc = null)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }
        public int Compare(PointAndElement x, PointAndElement y)
        {
            try
            {
                // Any exception, such as a null item or null Point, makes the pair compare as
                // equal.
                return _xyzComparer.Compare(x.Point, y.Point);
            } catch { }
            return 0;
        }
    }

    public class PointAndFace
    {
        /// <summary>
        /// XYZ point data.
        /// </summary>
        public XYZ Point;

        /// <summary>
        /// The face of the point.
        /// </summary>
        public Face Face;

        /// <summary>
        /// XmlIgnore keeps Normal, Origin and Plane out of XmlSerializer output. Nothing in this
        /// type assigns them, so they stay null until a caller sets them.
        /// </summary>
        [XmlIgnore()]
        public XYZ Normal { get; set; }
        [XmlIgnore]
        public XYZ Origin { get; set; }
        [XmlIgnore]
        public Plane Plane { get; set; }
        public PointAndFace() { }
        /// <summary>
        /// Construct a new PointAndFace.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="face">The face it intersected.</param>
        public PointAndFace(XYZ point, Face face)
        {
            Point = point;
            Face = face;
        }

        /// <summary>
        /// Pairs each point from IntersectionUtils.GetIntersections with the face at the same
        /// index, relying on both lists being aligned. Any exception, including a face list shorter
        /// than the point list, makes the whole call return null instead of a partial list.
        /// </summary>
        public static List<PointAndFace> GetIntersections(Curve curve, Element element)
        {
            try
            {
                List<PointAndFace> pafs = new List<PointAndFace>();
                List<Face> oFaces = new List<Face>();
                List<XYZ> points = IntersectionUtils.GetIntersections(curve, element, ref oFaces);
                for (int i = 0; i < points.Count; i++)
                {
                    PointAndFace paf = new PointAndFace(points[i], oFaces[i]);
                    pafs.Add(paf);
                }
                return pafs;
            }
            catch (Exception) { }
            return null;
        }
    }

    /// <summary>
    /// Ties one point to the Edge it came from and to an index into that edge. Index 0 and 1 are
    /// the curve ends, and 2 is an arc midpoint or the whole-edge reference.
    /// </summary>
    public class PointAndItem
    {
        /// <summary>
        /// 0 or 1 selects an end reference, and 2 selects the edge's own Reference in
        /// GetEndPointReference.
        /// </summary>
        private int endPoint;
        private Edge item;
        private XYZ point;
        /// <summary>
        /// Stays null until it is assigned, which GetMostDistantPointsByDirection does for the two
        /// points it returns.
        /// </summary>
        public XYZ PlaneNormal = null;
        /// <summary>
        /// The edge curve as read by GetEdgesAndPoints. Point is transformed, but this curve is
        /// not.
        /// </summary>
        public Curve C = null;
        /// <summary>
        /// Default Constructor.
        /// </summary>
        /// <param name="point">The XYZ Point from the item.</param>
        /// <param name="item">The Edge of referene.</param>
        /// <param name="endPoint">The end point on the element.</param>
        public PointAndItem(XYZ point, Edge item, int endPoint, Curve c = null)
        {
            C = c;
            this.point = point;
            this.item = item;
            this.endPoint = endPoint;
        }

        /// <summary>
        /// Property for Edge.
        /// </summary>
        public Edge Item { get => item; set => item = value; }

        /// <summary>
        /// Property for XYZ.
        /// </summary>
        public XYZ Point { get => point; set => point = value; }
        /// <summary>
        /// A method to return a reference out of the item, based on the Curve endpoint.
        /// </summary>
        /// <returns>A Reference.</returns>
        public Reference GetEndPointReference()
        {
            try
            {
                // Edge.GetEndPointReference accepts only the end indexes 0 and 1, so index 2 falls
                // back to the Reference of the whole edge.
                if (endPoint == 2)
                {
                    return item.Reference;
                }
                return item.GetEndPointReference(endPoint);
            }
            catch { }
            // A null item or any API error returns null instead of throwing.
            return null;
        }

        public Plane GetPlane()
        {
            // Builds a plane through the stored point with PlaneNormal as its normal, so
            // PlaneNormal must be set first.
            return PlaneUtils.NewPlane(PlaneNormal, point);
        }
        /// <summary>
        /// Reads the edge curve's vector through GetVectorOfCurve. OfVector applies only rotation
        /// and scaling, so the transform's translation is ignored. A null transform returns the raw
        /// vector, and an error returns null.
        /// </summary>
        public XYZ GetVector(Transform transform)
        {
            try
            {
                XYZ vec = item.AsCurve().GetVectorOfCurve();
                if(transform != null)
                {
                    return transform.OfVector(vec);
                }
                return vec;
            }catch { }
            return null;
        }
        /// <summary>
        /// Collects candidate points from every edge of allFaces, sorts them with
        /// PointAndEdgeDirectionComaparer for vec, and takes the first and last as the two
        /// extremes. When several candidates sit at the same extreme point, a tie-break may swap in
        /// a different one. If there are no candidates, items.First() throws, the outer catch
        /// absorbs it, and both outputs stay null.
        /// </summary>
        public static void GetMostDistantPointsByDirection(List<Face> allFaces, XYZ vec, Transform t, out PointAndItem mdp0, out PointAndItem mdp1)
        {
            mdp0 = null;
            mdp1 = null;
            try
            {
                List<PointAndItem> items = GetEdgesAndPoints(FaceUtils.GetEdges(allFaces), t);
                LanmeNo.ElementUtils.Comparers.PointAndEdgeDirectionComaparer pe = new LanmeNo.ElementUtils.Comparers.PointAndEdgeDirectionComaparer(vec);
                // List.Sort is not stable, so candidates that rank equally can come out in any
                // order. The tie-breaks below settle which of the coincident ones is used.
                items.Sort(pe);
                mdp0 = items.First();
                mdp1 = items.Last();

                try
                {
                    PointAndItem mdp00 = items.First();
                    // The match uses IsAlmostEqualTo tolerance, and itemsLeft always contains
                    // mdp00 itself. A count above 1 therefore means another edge meets at the same
                    // point.
                    List<PointAndItem> itemsLeft = items.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));

                    if (itemsLeft.Count > 1)
                    {
                        Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                        try {
                            // Keeps the first Line edge whose vector changes when passed through
                            // VectorUtils.GetVectorOnPlane against a plane with normal vec. If
                            // none qualifies, mdp00 becomes null and the sorted choice stands.
                            mdp00 = itemsLeft.Where(x => x.C is Line).FirstOrDefault(x => !VectorUtils.GetVectorOnPlane((x.C).GetVectorOfCurve(), tstPlane).IsAlmostEqualTo((x.C).GetVectorOfCurve()));
                        }catch { }

                        if (mdp00 != null)
                        {
                            mdp0 = mdp00;
                        }
                    }
                }catch { }

                try
                {
                    // Same tie-break as above, applied to the other extreme.
                    PointAndItem mdp00 = items.Last();
                    List<PointAndItem> itemsLeft = items.FindAll(x => mdp00.Point.IsAlmostEqualTo(x.Point));

                    if (itemsLeft.Count > 1)
                    {
                        Plane tstPlane = PlaneUtils.NewPlane(vec, XYZ.Zero);
                        try
                        {
                            mdp00 = itemsLeft.Where(x => x.C is Line).FirstOrDefault(x => !VectorUtils.GetVectorOnPlane((x.C).GetVectorOfCurve(), tstPlane).IsAlmostEqualTo((x.C).GetVectorOfCurve()));
                        }
                        catch { }

                        if (mdp00 != null)
                        {
                            mdp1 = mdp00;
                        }
                    }
                }catch { }

                // Both results get vec as their normal, so GetPlane gives a plane with normal vec
                // through each extreme point.
                mdp0.PlaneNormal = vec;
                mdp1.PlaneNormal = vec;
            }
            catch { }

        }

        /// <summary>
        /// Each edge with a Reference and a curve adds its two ends as index 0 and 1, moved by t.
        /// An arc also adds its midpoint as index 2. A line edge therefore gives two items and an
        /// arc gives three. A null t is treated as identity, edges without a Reference are skipped,
        /// and an error mid-loop returns the items gathered so far.
        /// </summary>
        public static List<PointAndItem> GetEdgesAndPoints(List<Edge> edges, Transform t)
        {
            List<PointAndItem> pts = new List<PointAndItem>();
            try
            {
                if (edges != null)
                {
                    if (t == null)
                    {
                        t = Transform.Identity;
                    }
                    foreach (Edge e in edges)
                    {
                        if (e != null)
                        {
                            if (e.Reference != null)
                            {
                                Curve c = e.AsCurve();
                                if (c != null)
                                {
                                    pts.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(c, 0)), e, 0, c));
                                    pts.Add(new PointAndItem(t.OfPoint(CurveUtils.GetEndPoint(c, 1)), e, 1, c));
                                    if (c is Arc)
                                    {
                                        pts.Add(new PointAndItem(t.OfPoint(c.GetMiddlePointOfCurve()), e, 2, c));
                                    }
                                }
                            }
                        }
                    }
                }
            }catch { }
            return pts; 
        }
        /// <summary>
        /// Sets the Reference of a "Edge" to use its referece setting that represents the whole
        /// Curve instead of its ends
        /// </summary>
        public void SetUseEdgeReferenceNotEndPoint()
        {
            // The index changes only when the edge has a Reference. Otherwise the current end
            // index is kept.
            if(item != null)
            {
                if(item.Reference != null)
                {
                    endPoint = 2;
                }
            }
        }

    }
    /// <summary>
    /// Stores a point with the curve and element it belongs to. RecalulatedPoint is a separate slot
    /// that nothing here assigns.
    /// </summary>
    public class PointElementAndCurve
    {

        /// <summary>
        /// XYZ point data.
        /// </summary>
        public XYZ Point;

        public Curve oCurve;

        /// <summary>
        /// The element of the point.
        /// </summary>
        public Element Element;
        /// <summary>
        /// XYZ point data.
        /// </summary>
        public XYZ RecalulatedPoint;

        /// <summary>
        /// Construct a new PointElementAndCurve.
        /// </summary>
        public PointElementAndCurve() { }

        /// <summary>
        /// Construct a new PointElementAndCurve.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="curve">The curve of the point.</param>
        /// <param name="element">The element it intersected.</param>
        public PointElementAndCurve(XYZ point, Curve curve, Element element)
        {
            Point = point;
            oCurve = curve;
            Element = element;
        }
        /// <summary>
        /// Wraps each point with a null curve and null element. When IsNullOrEmptyIList is true, or
        /// on any error, it returns null rather than an empty list.
        /// </summary>
        public static List<PointElementAndCurve> ConvertToList(List<XYZ> points)
        {
            try
            {
                if (!points.IsNullOrEmptyIList())
                {
                    List<PointElementAndCurve> pointsAndElement = new List<PointElementAndCurve>();
                    points.ForEach(p =>
                    {
                        pointsAndElement.Add(new PointElementAndCurve(p, null, null));
                    });
                    return pointsAndElement;
                }
            }
            catch { }
            return null;
        }
    }


    /// <summary>
    /// Keeps a curve as XYZPoint values. Start and end are always stored, and the midpoint only for
    /// arcs, which is what GetArc needs.
    /// </summary>
    public class SerializableCurve
    {
        private XYZPoint startPoint;
        private XYZPoint endPoint;
        private XYZPoint midPoint;
        public XYZPoint StartPoint { get => startPoint; set => startPoint = value; }
        public XYZPoint EndPoint { get => endPoint; set => endPoint = value; }
        public XYZPoint MidPoint { get => midPoint; set => midPoint = value; }
        public SerializableCurve() { }
        public SerializableCurve(Curve curve)
        {
            // A null curve leaves all three points null. An error after startPoint is set leaves
            // the object partly filled.
            if (curve != null)
            {
                try
                {
                    startPoint = new XYZPoint(CurveUtils.GetEndPoint(curve, 0));
                    endPoint = new XYZPoint(CurveUtils.GetEndPoint(curve, 1));
                    if (curve is Arc)
                    {
                        midPoint = new XYZPoint(curve.GetMiddlePointOfCurve());
                    }
                } catch { }
            }
        }

        /// <summary>
        /// Describes a straight segment only, so MidPoint stays null.
        /// </summary>
        public SerializableCurve(XYZ start, XYZ end)
        {
            try { 
                startPoint = new XYZPoint(start);
                endPoint = new XYZPoint(end);
            }catch { }
        }

        /// <summary>
        /// Ignores the midpoint, so for an arc this is the chord. It returns null when either end
        /// is missing or the line cannot be built.
        /// </summary>
        public Line GetLine()
        {
            Line l = null;
            try
            {
                if (startPoint != null && endPoint != null)
                {
                    l = LineUtils.NewLineBound(startPoint.GetXYZ(), endPoint.GetXYZ());
                }
            }catch { }

            return l;
        }
        /// <summary>
        /// Stays the zero vector when either end is missing or VectorUtils.GetVector throws.
        /// </summary>
        public XYZ GetVector()
        {
            XYZ l = XYZ.Zero;
            try
            {
                if (startPoint != null && endPoint != null)
                {
                    l = VectorUtils.GetVector(startPoint.GetXYZ(), endPoint.GetXYZ());
                }
            }
            catch { }

            return l;
        }
        /// <summary>
        /// Straight distance between the ends, which for an arc is the chord length. Example:
        /// (0,0,0) to (3,4,0) gives 5. Any error, such as a missing point, gives 0.
        /// </summary>
        public double GetLength()
        {
            try
            {
                return StartPoint.GetXYZ().DistanceTo(EndPoint.GetXYZ());
            }
            catch { }
            return 0;
        }

        public SerializableCurve Clone()
        {
            // Copies the coordinates into new XYZPoint objects, so the clone shares no point
            // instances with this one. Start and end must be non-null.
            return new SerializableCurve(this.startPoint.GetXYZ(), this.endPoint.GetXYZ()) { MidPoint = this.midPoint != null ? new XYZPoint(this.midPoint.GetXYZ()) : null };
        }

        internal Arc GetArc()
        {
            // Arc.Create takes the start, the end and a point on the arc, so MidPoint must have
            // been set.
            return Arc.Create(this.StartPoint.GetXYZ(), this.EndPoint.GetXYZ(), this.MidPoint.GetXYZ());
        }
    }

    /// <summary>
    /// Arc-only counterpart of SerializableCurve. The midpoint is always captured, so GetCurve can
    /// rebuild the arc through three points.
    /// </summary>
    [Serializable]
    public class SerializableArc : ISerializableCurve
    {
        private XYZPoint startPoint;
        private XYZPoint endPoint;
        private XYZPoint midPoint;
        public XYZPoint StartPoint { get => startPoint; set => startPoint = value; }
        public XYZPoint EndPoint { get => endPoint; set => endPoint = value; }
        public XYZPoint MidPoint { get => midPoint; set => midPoint = value; }
        public SerializableArc() { }
        public SerializableArc(Arc curve)
        {
            if(curve == null) {
                // Null is refused at once, so a constructed instance always has all three points.
                throw new ArgumentNullException("Curve cannot be null");
            }
            startPoint = new XYZPoint(CurveUtils.GetEndPoint(curve, 0));
            endPoint = new XYZPoint(CurveUtils.GetEndPoint(curve, 1));
            midPoint = new XYZPoint(curve.GetMiddlePointOfCurve());
        }

        public Curve GetCurve()
        {
            return Arc.Create(this.StartPoint.GetXYZ(), this.EndPoint.GetXYZ(), this.MidPoint.GetXYZ());
        }
    }
    /// <summary>
    /// Covers unbound arcs, which have no end points, by storing centre, normal and radius instead.
    /// </summary>
    [Serializable]
    public class SerializableArcUnbound : ISerializableCurve
    {
        private XYZPoint center;
        private XYZPoint normal;
        private double radius;
        public XYZPoint Center { get => center; set => center = value; }
        public XYZPoint Normal { get => normal; set => normal = value; }
        public double Radius { get => radius; set => radius = value; }

        public SerializableArcUnbound() { }
        public SerializableArcUnbound(Arc curve)
        {
            // A null arc or a bound arc is refused, so this type only ever describes an unbound
            // arc.
            if (curve == null || curve.IsBound)
            {
                throw new ArgumentNullException("Curve cannot be null or bound");
            }
            this.Center = new XYZPoint(curve.Center);
            this.Normal = new XYZPoint(curve.Normal);
            this.Radius = curve.Radius;
        }

        public Curve GetCurve()
        {
            // Rebuilds the arc on a plane made from the stored normal and centre, sweeping
            // parameters 0 to 2π at the stored radius.
            return Arc.Create(PlaneUtils.NewPlane(Normal.GetXYZ(), Center.GetXYZ()), Radius, 0, Math.PI * 2);
        }
    }

}
