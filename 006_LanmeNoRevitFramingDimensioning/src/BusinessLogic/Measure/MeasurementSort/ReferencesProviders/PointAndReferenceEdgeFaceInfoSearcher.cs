/*
 * Chooses dimension anchor points from a fixed set of point, edge and face references. Candidates
 * are projected onto a line through the origin along a distance direction, grouped by projected
 * position and sorted along it. The first and last groups, or every group, each yield one
 * reference by a priority rule. FindFarestReferences caches its results per direction pair.
 * FindNonIterferingReferences first drops candidates whose ray along the perpendicular direction
 * crosses other edges. Exceptions are swallowed everywhere, so failures surface as empty or
 * partial lists.
 */
using Autodesk.Revit.Creation;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.ReferencesProviders
{
    public class PointAndReferenceEdgeFaceInfoSearcher
    {
        private DocumentContainer _docH;
        /// <summary>
        /// Kept as the given enumerable and enumerated again by every projection and plane search.
        /// </summary>
        private IEnumerable<PointAndReferenceEdgeFaceInfo> _allReferences { get; set; }

        /// <summary>
        /// Outer key is a distance direction, shared with its negation; inner key is the
        /// perpendicular direction; both are compared with XYZEqualityComparer.
        /// </summary>
        private Dictionary<XYZ, Dictionary<XYZ, List<PointAndReference>>> _cachedMostDistantReferencesByDirections;
        /// <summary>
        /// Keyed by the exact distance direction without folding its sign, so a direction and its
        /// negation are projected and sorted separately.
        /// </summary>
        private Dictionary<XYZ, Dictionary<XYZ, List<PointAndReferenceEdgeFaceInfo>>> _cachedProjectedByDir;

        public PointAndReferenceEdgeFaceInfoSearcher(DocumentContainer docH, IEnumerable<PointAndReferenceEdgeFaceInfo> references)
        {
            _docH = docH;
            _allReferences = references;
            _cachedMostDistantReferencesByDirections = new Dictionary<XYZ, Dictionary<XYZ, List<PointAndReference>>>(new XYZEqualityComparer());
            _cachedProjectedByDir = new Dictionary<XYZ, Dictionary<XYZ, List<PointAndReferenceEdgeFaceInfo>>>(new XYZEqualityComparer());
        }

        public List<PointAndReference> FindFarestReferences(XYZ distanceDir, XYZ perpendicularDir)
        {
            var result = new List<PointAndReference>();
            try
            {
                // Reuses the entry of the negated direction if that one was cached first. The
                // stored list was computed with whichever sign was requested first, so the order
                // of its two references follows that sign.
                var d = _cachedMostDistantReferencesByDirections.ContainsKey(distanceDir.Negate()) ? distanceDir.Negate() : distanceDir;
                if (!_cachedMostDistantReferencesByDirections.ContainsKey(d))
                {
                    _cachedMostDistantReferencesByDirections[d] = new Dictionary<XYZ, List<PointAndReference>>(new XYZEqualityComparer());
                }
                // An empty cached list counts as missing, so directions that produced nothing are
                // recomputed on every call.
                if (_cachedMostDistantReferencesByDirections[d].ContainsKey(perpendicularDir) == false || CollectionUtils.IsNullOrEmptyIList(_cachedMostDistantReferencesByDirections[d][perpendicularDir]))
                {
                    _cachedMostDistantReferencesByDirections[d][perpendicularDir] = FindFarestReferencesByPriority(distanceDir, perpendicularDir);
                }
                result = _cachedMostDistantReferencesByDirections[d][perpendicularDir];
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns at most two references, one from each end group along distanceDir, or an empty
        /// list when fewer than two distinct projected positions exist.
        /// </summary>
        private List<PointAndReference> FindFarestReferencesByPriority(XYZ distanceDir, XYZ perpendicularDir)
        {
            var result = new List<PointAndReference>();
            try
            {
                if (_cachedProjectedByDir.ContainsKey(distanceDir) == false || CollectionUtils.IsEmpty(_cachedProjectedByDir[distanceDir]))
                {
                    _cachedProjectedByDir[distanceDir] = ProjectReferencesOnDistanceUnboundLine(distanceDir, _allReferences);
                }
                // With one projected position, first and last would be the same group, so nothing
                // is returned.
                if (!CollectionUtils.IsEmpty(_cachedProjectedByDir[distanceDir]) && _cachedProjectedByDir[distanceDir].Count > 1)
                {
                    // FirstOrDefault and LastOrDefault rely on the dictionary enumerating in the
                    // sorted order its pairs were inserted in
                    // ProjectReferencesOnDistanceUnboundLine.
                    var firstRef = FindReferenceByDirAndPrioriry(perpendicularDir, _cachedProjectedByDir[distanceDir].FirstOrDefault().Value);

                    if (firstRef != null)
                    {
                        result.Add(firstRef);
                    }
                    var lastRef = FindReferenceByDirAndPrioriry(perpendicularDir, _cachedProjectedByDir[distanceDir].LastOrDefault().Value);

                    if (lastRef != null)
                    {
                        result.Add(lastRef);
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Priority within one group: a face whose direction is parallel or opposite to
        /// perpendicularDir within 0.0001, then a straight edge with that direction, then any
        /// point. Among edges and points the last one in XYZ_ByDirectionComparer order along
        /// perpendicularDir wins.
        /// </summary>
        private PointAndReference FindReferenceByDirAndPrioriry(XYZ perpendicularDir, List<PointAndReferenceEdgeFaceInfo> references)
        {
            XYZ point = null;
            Reference reference = null;
            var re = references.Find(x => x.ReferenceType == ReferenceLocation.Face && x.Dir.AreEqualInAnyDirection(perpendicularDir, 0.0001));
            if (re == null)
            {
                //засечка на расстояние от грани

                var edgeReferences = references.FindAll(x => x.E != null && x.E.AsCurve() is Line && x.Dir.AreEqualInAnyDirection(perpendicularDir, 0.0001));
                if (!CollectionUtils.IsNullOrEmptyIList(edgeReferences))
                {
                    // Ranks edges by the middle point of their curve, not by their reference
                    // point, but returns the reference point of the chosen edge.
                    re = edgeReferences.OrderBy(x => x.E.AsCurve().GetMiddlePointOfCurve(), new XYZ_ByDirectionComparer(perpendicularDir)).LastOrDefault();
                    if (re != null)
                    {
                        point = re.PointReference.Point;
                        reference = re.R;
                    }
                }
                if (re == null)
                {
                    // The fallback returns the stored PointReference as is, bypassing the null
                    // checks below; an empty group gives null.
                    var lastPoint = references.OrderBy(x => x.PointReference.Point, new XYZ_ByDirectionComparer(perpendicularDir)).LastOrDefault();
                    return lastPoint?.PointReference;
                }
            }
            else
            {
                //засечка по торцу и тд

                point = re.PointReference.Point;
                reference = re.R;
            }
            if (reference != null && point != null)
            {
                return new PointAndReference(point, reference);
            }

            return null;
        }

        /// <summary>
        /// Groups references whose projections are equal under XYZEqualityComparer. For example,
        /// with distanceDir (1,0,0), points (2,5,0) and (2,-3,1) both map to key (2,0,0), and
        /// (7,1,0) maps to (7,0,0).
        /// </summary>
        private Dictionary<XYZ, List<PointAndReferenceEdgeFaceInfo>> ProjectReferencesOnDistanceUnboundLine(XYZ distanceDir, IEnumerable<PointAndReferenceEdgeFaceInfo> references)
        {
            var result = new Dictionary<XYZ, List<PointAndReferenceEdgeFaceInfo>>(new XYZEqualityComparer());
            try
            {
                var originLine = LineUtils.NewLineUnbound(XYZ.Zero, distanceDir);
                //proj points to distance
                foreach (var pInfo in references)
                {
                    var p = originLine.GetPointProjected(pInfo.PointReference.Point);
                    if (result.ContainsKey(p) == false)
                    {
                        result[p] = new List<PointAndReferenceEdgeFaceInfo>();
                    }
                    result[p].Add(pInfo);
                }
                // Sorting happens after grouping, so each group keeps its references in input
                // order.
                result = result.OrderBy(x => x.Key, new XYZ_ByDirectionComparer(distanceDir)).ToDictionary(x => x.Key, y => y.Value);
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// Returns only edge references whose curve lies on the plane within 0.0001; faces are
        /// skipped because their E is null.
        /// </summary>
        public List<PointAndReferenceEdgeFaceInfo> FindEdgesOnPlane(Plane p)
        {
            var lines = _allReferences.FindAllExt(x => x.E != null && PlaneUtils.IsCurveOnPlane(p, x.E.AsCurve(), 0.0001));
            if (lines == null)
            {
                return null;
            }
            return lines.ToList();
        }

        /// <summary>
        /// Keeps a candidate only if its ray along perpendicularDir is clear of the edges in
        /// interferenceCheck, then picks one reference per projected position as in
        /// FindFarestReferencesByPriority.
        /// </summary>
        public List<PointAndReference> FindNonIterferingReferences(XYZ distanceDir, XYZ perpendicularDir, List<PointAndReferenceEdgeFaceInfo> searchInReferences, List<PointAndReferenceEdgeFaceInfo> interferenceCheck, bool onlyFarest)
        {
            var result = new List<PointAndReference>();
            try
            {
                // Only edge references can block a ray; face and point entries in
                // interferenceCheck are ignored.
                var curvesToCheck = interferenceCheck.Where(x => x.E != null).Select(x => x.E.AsCurve()).ToList();
                var curvesEps = curvesToCheck.GetEndPoints(true);
                var beforeRayProj = new List<PointAndReferenceEdgeFaceInfo>();
                foreach (var reference in searchInReferences)
                {
                    // The ray is a bound segment of length 1000000 in the positive
                    // perpendicularDir only, so edges on the opposite side never block.
                    var hitTestLine = LineUtils.NewLineBound(reference.PointReference.Point, reference.PointReference.Point + (perpendicularDir * 1000000.0));
                    var intersPointAndCurvesForCurrentRef = curvesToCheck.GetIntersectionPointsAndCurvesWithCurve(hitTestLine, null);//все точки пересечения со всеми кривыми из перенчня
                    // Drops a hit at the ray's start point, where the candidate touches its own
                    // edge.
                    intersPointAndCurvesForCurrentRef.RemoveAll(x => x.Item1.IsTwoPointsEqualByDoubleComparison(reference.PointReference.Point, 0.0001));//удалим - та сама точка
                    // Hits at any curve endpoint are ignored, so a ray passing exactly through a
                    // vertex is not treated as blocked.
                    intersPointAndCurvesForCurrentRef.RemoveAll(x => curvesEps.Any(ep => x.Item1.IsTwoPointsEqualByDoubleComparison(ep, 0.0001)));
                    if (CollectionUtils.IsNullOrEmptyIList(intersPointAndCurvesForCurrentRef))
                    {
                        //пересечений нету - зона видимости чиста
                        beforeRayProj.Add(reference);
                    }
                    else if (intersPointAndCurvesForCurrentRef.Count == 1)
                    {
                        //одна точка пересечения - возможно – луч коснулся арочной кривой
                        if (intersPointAndCurvesForCurrentRef[0].Item2.All(c => c is Arc) && intersPointAndCurvesForCurrentRef[0].Item2.All(c => (c as Arc).OnlyTouchesArc(hitTestLine, new List<XYZ>() { reference.PointReference.Point })))
                        {
                            // A single hit counts as clear only when every curve at that point is
                            // an arc the ray merely touches; two or more hits always reject the
                            // candidate.
                            beforeRayProj.Add(reference);
                        }
                    }
                }

                if (!CollectionUtils.IsNullOrEmptyIList(beforeRayProj))
                {
                    var projectedDistance = ProjectReferencesOnDistanceUnboundLine(distanceDir, beforeRayProj);
                    if (!CollectionUtils.IsEmpty(projectedDistance))
                    {
                        // When onlyFarest is set but there is just one projected position, this
                        // falls to the else branch and still returns that group's reference.
                        if (onlyFarest && projectedDistance.Count > 1)
                        {
                            // если надо самые крайние значения - то так
                            var firstRef = FindReferenceByDirAndPrioriry(perpendicularDir, projectedDistance.FirstOrDefault().Value);
                            if (firstRef != null)
                            {
                                result.Add(firstRef);
                            }
                            var lastRef = FindReferenceByDirAndPrioriry(perpendicularDir, projectedDistance.LastOrDefault().Value);
                            if (lastRef != null)
                            {
                                result.Add(lastRef);
                            }
                        }
                        else
                        {
                            // если надо вообще всё значения по ссортировке
                            foreach (var kvp in projectedDistance)
                            {
                                // Groups whose selection yields null are skipped, so the result
                                // can have fewer entries than projected positions.
                                var someRef = FindReferenceByDirAndPrioriry(perpendicularDir, kvp.Value);
                                if (someRef != null)
                                {
                                    result.Add(someRef);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }
    }

}
