/*
 * Collects the measurable points of a framing member, each mapped to a Revit Reference, together
 * with the straight edges that meet at each point, in a frame built from the view's right and up
 * directions. Initialize must run after construction. It builds plane-based comparers, fills three
 * point-to-reference maps from GetAllReferences, maps edge endpoints to their edges by direction,
 * and then finds the six extreme points kept in the base side properties. GetReference prefers an
 * edge that runs along a requested direction at a point and falls back to the point's own
 * reference. GetFarestPoint picks, among the six side points, the one that lies furthest along a
 * direction.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.Common.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    /// <summary>
    /// Subclasses supply the point references and edges, while this class owns the maps and the
    /// lookups built from them; none of the maps exist until Initialize has run.
    /// </summary>
    public abstract class FaceMeasureBase : MeasureBase<XYZ>
    {
        /// <summary>
        /// Built in Initialize from WidthPlane and LengthPlane and used as the key comparer of
        /// _lengthPointReferences, so these planes decide which points that map treats as
        /// duplicates.
        /// </summary>
        protected PointOnPlanesEqualityComparer _lengthPointOnPlanesEqualityComparer;
        /// <summary>
        /// Same role for _heightPointReferences, built from WidthPlane and HeightPlane instead.
        /// </summary>
        protected PointOnPlanesEqualityComparer _heightPointOnPlanesEqualityComparer;
        protected Dictionary<XYZ, Reference> _lengthPointReferences;
        protected Dictionary<XYZ, Reference> _heightPointReferences;
        /// <summary>
        /// Outer key is a point compared with _pointEqualityComparer, and the inner key is an edge
        /// direction compared with _parallelVectorEqualityComparer.
        /// </summary>
        protected Dictionary<XYZ, Dictionary<XYZ, EdgeOrVirtualEdge>> _pointEdges;
        protected Dictionary<XYZ, Reference> _allReferences;

        protected abstract IEnumerable<System.Tuple<XYZ, Reference>> GetLengthPointReferences();
        protected abstract IEnumerable<System.Tuple<XYZ, Reference>> GetHeightPointReferences();
        /// <summary>
        /// This is the only source for all three reference maps filled in MapEdgePointsReferences.
        /// </summary>
        protected abstract IEnumerable<System.Tuple<XYZ, Reference>> GetAllReferences();
        public abstract Measurement GetLengthMeasurement();
        public abstract IEnumerable<Measurement> GetJoinedLengthMeasurement(IMeasureJoinRule joinRule);
        public abstract IEnumerable<EdgeWithTransform> GetEdgesWithTransform();

        /// <summary>
        /// Counts entries of _lengthPointReferences, which is null until Initialize runs, so
        /// reading Count earlier throws.
        /// </summary>
        public int Count => _lengthPointReferences.Count;
        /// <summary>
        /// These read-only views are assigned at the end of Initialize and stay null before that.
        /// </summary>
        public IReadOnlyDictionary<XYZ, Reference> LengthPointReferences { get; private set; }
        public IReadOnlyDictionary<XYZ, Reference> HeightPointReferences { get; private set; }
        public IReadOnlyDictionary<XYZ, Reference> AllReferences { get; private set; }
        public IReadOnlyDictionary<XYZ, Dictionary<XYZ, EdgeOrVirtualEdge>> PointEdges { get; private set; }

        public FaceMeasureBase(XYZ viewX, XYZ viewY) : base(viewX, viewY)
        {
        }

        /// <summary>
        /// A null direction skips the edge search entirely, and the result is null when the point
        /// has neither a matching edge nor an entry in _allReferences.
        /// </summary>
        public virtual Reference GetReference(XYZ point, XYZ direction = null)
        {
            if (direction is null)
                return GetPointReference(point);

            Reference edgeReference = GetEdgeReference(point, direction);
            if (!(edgeReference is null)) return edgeReference;
            return GetPointReference(point);
        }

        public Reference GetPointReference(XYZ point)
        {
            return GetReference(_allReferences, point);
        }

        /// <summary>
        /// First looks for an edge along direction at the exact point. If there is none, it
        /// searches other mapped points that lie on the plane through the point whose normal is
        /// ViewDirection × direction, which is the plane holding the view direction and the
        /// requested direction. Any exception inside the lookup is swallowed, so the method then
        /// returns whatever was found so far, normally null. A point absent from _pointEdges
        /// returns null at once.
        /// </summary>
        public virtual Reference GetEdgeReference(XYZ point, XYZ direction)
        {
            Dictionary<XYZ, EdgeOrVirtualEdge> edgesByDirection = null;
            if (!_pointEdges.TryGetValue(point, out edgesByDirection)) return null;

            EdgeOrVirtualEdge edgeOrVirtualEdge = null;

            try
            {
                if (!edgesByDirection.TryGetValue(direction, out edgeOrVirtualEdge))
                {
                    Plane lookupPlane = Plane.CreateByNormalAndOrigin
                    (
                        ViewDirection.CrossProduct(direction).Normalize(),
                        point
                    );

                    // Dictionary enumeration order decides which point wins when several points on
                    // the plane have a matching edge.
                    foreach
                    (KeyValuePair<XYZ, Dictionary<XYZ, EdgeOrVirtualEdge>> pointEdge
                        in _pointEdges)
                    {
                        // A failed TryGetValue resets edgeOrVirtualEdge to null, so a match is
                        // only kept when the loop breaks.
                        if (lookupPlane.IsOnPlane(pointEdge.Key, 0.0001)
                            && _pointEdges.TryGetValue(pointEdge.Key, out edgesByDirection)
                            && edgesByDirection.TryGetValue(direction, out edgeOrVirtualEdge))
                        {
                            break;
                        }
                    }
                }
            }
            catch { }

            if (edgeOrVirtualEdge is null) return null;
            return edgeOrVirtualEdge.Reference;
        }

        /// <summary>
        /// Projects each side point onto an unbound line through Left along direction and keeps the
        /// one whose projection PointOrderComparer ranks highest. Only a strictly greater
        /// comparison replaces the current result, so on a tie the earlier point in GetSideElements
        /// order wins, and Left wins if nothing ranks above it. Left must already be set by
        /// SetMeasurements.
        /// </summary>
        public override XYZ GetFarestPoint(XYZ direction)
        {
            IComparer<XYZ> comparer = new PointOrderComparer(direction);
            Line line = Line.CreateUnbound(Left, direction);
            XYZ farestResult = Left;
            XYZ farestProjectionPoint = ProjectionUtils.GetPointProjected(line, farestResult);
            foreach (XYZ point in GetSideElements())
            {
                var projectionPoint = ProjectionUtils.GetPointProjected(line, point);
                int comparisonResult = comparer.Compare(projectionPoint, farestProjectionPoint);
                if (comparisonResult > 0)
                {
                    farestResult = point;
                    farestProjectionPoint = projectionPoint;
                }
            }
            return farestResult;
        }

        /// <summary>
        /// Keeps only the reference points that lie on the side of point given by direction, with
        /// zero tolerance, and returns the nearest of them by straight distance. When no point
        /// qualifies, it falls back to the extreme side point along direction.
        /// </summary>
        public XYZ GetClosestToPoint(XYZ point, XYZ direction)
        {
            XYZ result = _allReferences.Keys
                .Where(x => VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(point, x), direction, 0d))
                .OrderBy(x => x.DistanceTo(point))
                .ToList()
                .FirstOrDefault();
            if (!(result is null)) return result;
            else
                return GetFarestPoint(direction);
        }

        public override XYZ GetFarestSide(XYZ direction)
        {
            return GetFarestPoint(direction);
        }

        /// <summary>
        /// The two directions are independent: direction chooses the extreme point, and
        /// referenceDirection chooses which edge at that point supplies the reference. A null
        /// referenceDirection gives the point's own reference.
        /// </summary>
        public override Reference GetFarestReference(XYZ direction, XYZ referenceDirection)
        {
            return GetReference(GetFarestPoint(direction), referenceDirection);
        }

        /// <summary>
        /// Marks only Left and Right, at size 0.05, as a visual check of the length extremes.
        /// </summary>
        public void DrawSidePoints(Document doc)
        {
            DrawUtils.DrawPoint(doc, Left, 0.05);
            DrawUtils.DrawPoint(doc, Right, 0.05);
        }

        /// <summary>
        /// The order of these steps matters. The comparers must exist before
        /// MapEdgePointsReferences creates dictionaries keyed by them, and SetMeasurements reads
        /// _allReferences. When GetAllReferences yields nothing, SetMeasurements is skipped and all
        /// six side properties keep their default values. The read-only properties wrap the live
        /// dictionaries rather than copies of them.
        /// </summary>
        public void Initialize()
        {
            _lengthPointOnPlanesEqualityComparer = new PointOnPlanesEqualityComparer
            (
                new Plane[]
                {
                    WidthPlane,
                    LengthPlane
                }
            );
            _heightPointOnPlanesEqualityComparer = new PointOnPlanesEqualityComparer
            (
                new Plane[]
                {
                    WidthPlane,
                    HeightPlane
                }
            );
            MapEdgePointsReferences();
            _pointEdges = MapEdgePoints(GetEdgesWithTransform());
            if (_allReferences.Count > 0)
            {
                SetMeasurements();
            }
            PointEdges = new ReadOnlyDictionary<XYZ, Dictionary<XYZ, EdgeOrVirtualEdge>>(_pointEdges);
            LengthPointReferences = new ReadOnlyDictionary<XYZ, Reference>(_lengthPointReferences);
            HeightPointReferences = new ReadOnlyDictionary<XYZ, Reference>(_heightPointReferences);
            AllReferences = new ReadOnlyDictionary<XYZ, Reference>(_allReferences);
        }

        /// <summary>
        /// Every tuple starts as the first reference point on both ends, so a member with a single
        /// point gets that point on all six sides. With two or more points,
        /// PointUtilities.GetFarestPoints finds the extreme pair along RightDirection, UpDirection
        /// and ViewDirection, each measured within the two planes passed with it. Item1 becomes
        /// Left, Bottom or Down and Item2 becomes Right, Top or Up. The stored value is Original,
        /// the unprojected point.
        /// </summary>
        protected void SetMeasurements()
        {
            XYZ point = _allReferences.First().Key;
            var farestlengthPoints = System.Tuple.Create
            (
                 new ProjectionPointPair(point, point),
                 new ProjectionPointPair(point, point)
            );
            var farestWidthPoints = System.Tuple.Create
            (
                 new ProjectionPointPair(point, point),
                 new ProjectionPointPair(point, point)
            );
            var farestHeightPoints = System.Tuple.Create
            (
                 new ProjectionPointPair(point, point),
                 new ProjectionPointPair(point, point)
            );
            if (_allReferences.Count > 1)
            {
                farestlengthPoints = PointUtilities.GetFarestPoints(LengthPlane, WidthPlane, RightDirection, _allReferences.Keys);
                farestWidthPoints = PointUtilities.GetFarestPoints(WidthPlane, HeightPlane, UpDirection, _allReferences.Keys);
                farestHeightPoints = PointUtilities.GetFarestPoints(LengthPlane, HeightPlane, ViewDirection, _allReferences.Keys);
            }
            Left = farestlengthPoints.Item1.Original;
            Right = farestlengthPoints.Item2.Original;
            Bottom = farestWidthPoints.Item1.Original;
            Top = farestWidthPoints.Item2.Original;
            Down = farestHeightPoints.Item1.Original;
            Up = farestHeightPoints.Item2.Original;
        }

        /// <summary>
        /// Walks GetAllReferences once and fills three maps that differ only in their key comparer.
        /// In each map the first reference for a key wins, so the length and height maps can merge
        /// points that _allReferences keeps apart.
        /// </summary>
        protected void MapEdgePointsReferences()
        {
            _lengthPointReferences = new Dictionary<XYZ, Reference>(_lengthPointOnPlanesEqualityComparer);
            _heightPointReferences = new Dictionary<XYZ, Reference>(_heightPointOnPlanesEqualityComparer);
            _allReferences = new Dictionary<XYZ, Reference>(_pointEqualityComparer);

            foreach (var reference in GetAllReferences())
            {
                if (!_lengthPointReferences.ContainsKey(reference.Item1))
                {
                    _lengthPointReferences.Add(reference.Item1, reference.Item2);
                }
                if (!_heightPointReferences.ContainsKey(reference.Item1))
                {
                    _heightPointReferences.Add(reference.Item1, reference.Item2);
                }
                if (!_allReferences.ContainsKey(reference.Item1))
                {
                    _allReferences.Add(reference.Item1, reference.Item2);
                }
            }
        }

        /// <summary>
        /// Only straight edges are used, and any other curve is skipped. Both endpoints and the
        /// direction are moved into model space by the edge's own transform, and each endpoint is
        /// registered with the edge under that direction. A later edge at the same point with a
        /// direction the parallel comparer treats as equal overwrites the earlier one.
        /// </summary>
        protected Dictionary<XYZ, Dictionary<XYZ, EdgeOrVirtualEdge>> MapEdgePoints(IEnumerable<EdgeWithTransform> edges)
        {
            Dictionary<XYZ, Dictionary<XYZ, EdgeOrVirtualEdge>> pointEdges = new Dictionary<XYZ, Dictionary<XYZ, EdgeOrVirtualEdge>>(_pointEqualityComparer);

            foreach (EdgeWithTransform edge in edges)
            {
                Line line = edge.Edge.AsCurve() as Line;
                if (line == null) continue;
                XYZ startPoint = edge.Transform.OfPoint(line.GetEndPoint(0));
                XYZ endPoint = edge.Transform.OfPoint(line.GetEndPoint(1));
                XYZ direction = edge.Transform.OfVector(line.Direction);
                if (!pointEdges.ContainsKey(startPoint))
                {
                    pointEdges.Add(startPoint, new Dictionary<XYZ, EdgeOrVirtualEdge>(_parallelVectorEqualityComparer));
                }
                pointEdges[startPoint][direction] = edge.Edge;
                if (!pointEdges.ContainsKey(endPoint))
                {
                    pointEdges.Add(endPoint, new Dictionary<XYZ, EdgeOrVirtualEdge>(_parallelVectorEqualityComparer));
                }
                pointEdges[endPoint][direction] = edge.Edge;
            }

            return pointEdges;
        }

        /// <summary>
        /// Returns null for a missing key, because TryGetValue leaves result at its default;
        /// matching uses whatever comparer the given dictionary was built with.
        /// </summary>
        public Reference GetReference(IDictionary<XYZ, Reference> references, XYZ point)
        {
            Reference result;

            references.TryGetValue(point, out result);

            return result;
        }
    }
}
