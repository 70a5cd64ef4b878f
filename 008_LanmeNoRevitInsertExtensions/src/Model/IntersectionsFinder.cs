/*
 * Finds the places where other model elements meet a host element under a smart-detail rule, and
 * returns insertion points for details at those places. Each query first picks the host's length
 * or width curve and gets matching lists of host face planes and search directions. It then pulls
 * candidate elements from the element searcher and maps them into the host's coordinates.
 * Candidates are kept only when they fall within the rule's minimal and maximal searching distance
 * and pass side and bounds checks. FindIntersectionsOnPlane chooses between point-based,
 * virtual-line and real-intersection matching by the connection type. FindConnection,
 * FindParallelBelowOrAbove and FindIntersectionsWithArroundElements run other searches over the
 * same settings and the comparers built at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.MepUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.EqualityComparers;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Revit.InsertExtensions.Common.Shapes;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Intersections;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.Connection;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Revit.InsertExtensions.Model.Interfaces;
using LanmeNo.Revit.InsertExtensions.Searching.ElementSearchers;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.InsertExtensions.Model;

/// <summary>
/// Its fields are assigned only during construction. Each query method builds its own planes, lists
/// and result sets, so it can be called repeatedly on the same instance.
/// </summary>
public class IntersectionsFinder : IIntersectionsFinder
{
    private readonly ElementHost _elementHost;
    private readonly ConnTypeSettings _connectionSettings;
    private readonly DetailSettings _detailSettings;
    private readonly XAxisSettings _xAxisSettings;
    private readonly SDRule _rule;
    /// <summary>
    /// Not readonly because Initialize assigns it, and C# allows readonly fields to be assigned
    /// only inside the constructor body or an initializer, not in a method the constructor calls.
    /// </summary>
    private IEqualityComparer<XYZ> _pointEqualityComparer;
    /// <summary>
    /// Compares (point, element) pairs, points through PointEqualityComparer and elements through
    /// the default comparer. It backs the result set in FindIntersectionsOnPlane, so a pair found
    /// again under another search direction is not yielded twice.
    /// </summary>
    private IEqualityComparer<Tuple<XYZ, Element>> _connectionEqualityComparer;
    private readonly IElementSearcher _elementSearcher;
    public bool isIntersectionMode = true;

    public IntersectionsFinder(
        ElementHost elementHost,
        SDRule rule,
        IElementSearcher elementSearcher)
    {
        // Only host and rule are checked here, because the settings below are read from the rule
        // and every query reads the host.
        if (elementHost == null || rule == null)
        {
            throw new ArgumentNullException();
        }

        // The settings are kept as references to the rule's objects. Later changes to those
        // objects are seen here, but replacing them on the rule afterwards is not.
        _connectionSettings = rule.ConnTypeSettings;
        _xAxisSettings = rule.XAxis;
        _detailSettings = rule.DetailSettings;
        _elementHost = elementHost;
        _rule = rule;
        _elementSearcher = elementSearcher;
        // Must run before any query: the comparers stay null until Initialize sets them, and the
        // result set in FindIntersectionsOnPlane is built with one of them.
        Initialize();
    }

    /// <summary>
    /// Builds the point comparer first, because the tuple comparer wraps it for its XYZ component.
    /// </summary>
    private void Initialize()
    {
        _pointEqualityComparer = new PointEqualityComparer();
        _connectionEqualityComparer =
            new TupleEqualityComparer<XYZ, Element>(_pointEqualityComparer,
                new DefaultEqualityComparer<Element>());
    }

    /// <summary>
    /// Lazily yields (insert point, found element, element transform, side validator, distance to
    /// the element's nearest face, other element's location line). Nothing is computed until the
    /// result is enumerated, and each enumeration repeats the whole search. The connection type
    /// selects the point-based branch or the line-based branch. In the line-based branch the rule
    /// can further switch to real-intersection matching.
    /// </summary>
    public IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double, Line>>
        FindIntersectionsOnPlane()
    {
        // elementPlanes and intersectionSearchDirections are parallel lists: index i in both
        // refers to the same host face. The loops below index both with the same i.
        var intersectionLine = GetIntersectionData(out var elementPlanes, out var intersectionSearchDirections);
        // One plane per search direction, with the direction as its normal, placed through the
        // lowest point of the host curve.
        var intersectionPlanes =
            intersectionSearchDirections.Select(v =>
                    PlaneUtils.NewPlane(v, LineUtils.GetLowestPoint(intersectionLine)))
                .ToList();
        // For start/end connection directions the planes are rebuilt through the middle of the
        // curve instead of its lowest point.
        if (_connectionSettings.ConnectionDirection.IsStartEndFull())
        {
            intersectionPlanes = intersectionSearchDirections.Select(v =>
                    PlaneUtils.NewPlane(v, LineUtils.GetLineMiddle(intersectionLine)))
                .ToList();
        }

        // Each candidate arrives as (element, transform, location line before transform, optional
        // location point, height curve). Item4 is set only for point-based elements allowed by the
        // global settings.
        var intersectionElements =
            GetIntesectingElements(intersectionLine, elementPlanes, intersectionSearchDirections);
        // Every accepted (point, element) pair is added here before it is yielded. A failed Add
        // means the pair was already returned under another direction, and it is skipped.
        var result = new HashSet<Tuple<XYZ, Element>>(_connectionEqualityComparer);
        // Point-based branch: the candidate's location point, not a line, is matched against the
        // host.
        if (_connectionSettings.ConnectionType.IsConnectedByIntersectionPointBased())
        {
            var hostBoundingPlanes = _elementHost.GetBoundingPlanes();
            // Candidates without a location point are dropped, so line-only elements yield nothing
            // in this branch.
            intersectionElements = from x in intersectionElements where x.Item4 != null select x;
            if (intersectionElements.Any())
            {
                foreach (var elementTuple in intersectionElements)
                {
                    // Maps the candidate's location line through its transform into the host's
                    // coordinate space before projection.
                    var transformedTuple = Tuple.Create(elementTuple.Item1,
                        elementTuple.Item2.OfLine(elementTuple.Item3),
                        elementTuple.Item2.OfPoint(
                            elementTuple.Item2.OfPoint(elementTuple.Item4)));
                    // The same candidate is tested against every host face direction. Each
                    // direction builds its own validator from intersectionSearchDirections[i].
                    for (var i = 0; i < intersectionSearchDirections.Count; i++)
                    {
                        // Nested mode accepts only elements whose host element is this host's
                        // instance. It uses their stored location point directly, with no
                        // projection and no distance-range check.
                        if (_connectionSettings.ConnectionType.IsOwnNestedConnection())
                        {
                            // Because of && short-circuiting, Add runs only after the host test
                            // passes, so a rejected element does not take a slot in the result
                            // set.
                            if (ElementCompareUtils.IsEqual(_elementHost.Element.Instance,
                                    elementTuple.Item1.GetHostElement()) &&
                                result.Add(Tuple.Create(elementTuple.Item4, elementTuple.Item1)))
                            {
                                var distanceToConnectedElement =
                                    GetDistanceToConnectedElement(elementTuple.Item4, elementTuple);
                                yield return new Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double,
                                    Line>(elementTuple.Item4, elementTuple.Item1, elementTuple.Item2,
                                    new ConnectedElementToSideInsertFaceValidator(
                                        intersectionSearchDirections[i],
                                        _rule),
                                    distanceToConnectedElement, null);
                            }
                        }
                        else
                        {
                            // Projects the candidate's point and applies the distance and bounds
                            // rules. The call returns null when any rule rejects it.
                            var pnt = GetProjectionsWithPointBasedElements(hostBoundingPlanes,
                                intersectionLine, transformedTuple,
                                elementPlanes[i], intersectionPlanes[i], intersectionSearchDirections[i],
                                _xAxisSettings.Location);
                            // The opposite of the nested case: elements hosted by this host's own
                            // instance are excluded here.
                            if (pnt != null && !ElementCompareUtils.IsEqual(_elementHost.Element.Instance,
                                    elementTuple.Item1.GetHostElement()) &&
                                result.Add(Tuple.Create(pnt, elementTuple.Item1)))
                            {
                                var distanceToConnectedElement = GetDistanceToConnectedElement(pnt, elementTuple);
                                yield return new Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double,
                                    Line>(pnt,
                                    elementTuple.Item1,
                                    elementTuple.Item2,
                                    new ConnectedElementToSideInsertFaceValidator(
                                        intersectionSearchDirections[i],
                                        _rule),
                                    distanceToConnectedElement, null);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Line-based branch. The host curve is projected onto the first intersection plane.
            // When that projection yields null, the iteration ends without results.
            var projectedLocationLine =
                ProjectionUtils.LineProjectationOnPlane(intersectionPlanes.FirstOrDefault(), intersectionLine);
            if (projectedLocationLine == null)
            {
                yield break;
            }

            // Bounding planes are computed only for real-intersection rules, the only path that
            // reads them here.
            SixBoundingPlanes hostBoundingPlanes = null;
            if (_rule.IsRealIntersection())
            {
                hostBoundingPlanes = _elementHost.GetBoundingPlanes();
            }


            foreach (var elementTuple in intersectionElements)
            {
                // Location line and height line are both moved by the element's transform. Item3,
                // the optional point, is carried over unchanged.
                var transformedTuple = Tuple.Create(elementTuple.Item1,
                    elementTuple.Item2.OfLine(elementTuple.Item3), elementTuple.Item4,
                    elementTuple.Item2.OfLine(elementTuple.Item5));
                for (var i = 0; i < intersectionSearchDirections.Count(); i++)
                {
                    // Stays null outside real-intersection mode, so only real-intersection results
                    // carry the other element's line as their last item.
                    Line otherElementhostLocationLine = null;
                    // The virtual intersection is always computed first. In real-intersection mode
                    // this value is overwritten just below.
                    var intersectionPoint =
                        GetIntersectionWithElement(intersectionLine, projectedLocationLine, transformedTuple,
                            elementPlanes[i],
                            intersectionPlanes[i],
                            intersectionSearchDirections[i]);
                    if (_rule.IsRealIntersection())
                    {
                        // The final flag lets RealIntersectionProject accept points reached by
                        // extending the other element's line. The other real-intersection types
                        // require a real crossing.
                        intersectionPoint = GetRealHostElementAndFoundElementIntersection(intersectionLine,
                            projectedLocationLine, transformedTuple,
                            elementPlanes[i], intersectionPlanes[i],
                            intersectionSearchDirections[i], hostBoundingPlanes,
                            _rule.ConnTypeSettings.ConnectionType == ConnectionType.RealIntersectionProject);
                        otherElementhostLocationLine = transformedTuple.Item2;
                    }

                    if (intersectionPoint != null)
                    {
                        // The distance is computed before the host and duplicate checks below, so
                        // it is also computed for candidates that are then skipped.
                        var distanceToConnectedElement =
                            GetDistanceToConnectedElement(intersectionPoint, elementTuple);
                        // Elements hosted by this host's own instance are skipped, and so is any
                        // pair already in the result set.
                        if (!ElementCompareUtils.IsEqual(_elementHost.Element.Instance,
                                elementTuple.Item1.GetHostElement()) &&
                            result.Add(Tuple.Create(intersectionPoint, elementTuple.Item1)))
                        {
                            yield return new Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double, Line>(
                                intersectionPoint,
                                elementTuple.Item1,
                                elementTuple.Item2,
                                new ConnectedElementToSideInsertFaceValidator(
                                    intersectionSearchDirections[i],
                                    _rule),
                                distanceToConnectedElement, otherElementhostLocationLine);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Intersects the other element's transformed location line with a plane through the
    /// intersection plane's origin. That plane's normal is the host's first face searching
    /// direction for the X-axis location. Without projection, a point lying inside both the
    /// start/end and left/right bounds is kept only if the line really crosses a bounding plane
    /// parallel to that direction. A point outside those bounds is returned as is. With projection,
    /// the endpoint tests below decide instead.
    /// </summary>
    private XYZ GetRealHostElementAndFoundElementIntersection(Line intersectionLine,
        Line projectedMainElementLengthLine,
        Tuple<Element, Line, XYZ, Line> elementTuple,
        Plane elementPlane, Plane intersectionPlane,
        XYZ intersectionSearchDirection, SixBoundingPlanes hostBoundingPlanes, bool allowProjection)
    {
        var otherElementVirtualLocationLine =
            elementTuple.Item2;
        var searchDir = _elementHost.GetFaceSearchingDirections(_rule.XAxis.Location, _rule).FirstOrDefault();
        var foundIntersectionPoint =
            IntersectionUtils.LinePlaneIntersection(
                Plane.CreateByNormalAndOrigin(searchDir,
                    intersectionPlane.Origin),
                otherElementVirtualLocationLine);
        // Strict mode: the point is tested against the host's side bounds.
        if (foundIntersectionPoint != null && !allowProjection)
        {
            // Both pairs must contain the point for the extra crossing test to apply. Otherwise
            // the found point is returned unchanged.
            var isOnRightMin = new TwoBoundingPlanes(hostBoundingPlanes.Start, hostBoundingPlanes.End)
                .IsPointBetweenBounds(foundIntersectionPoint);
            var isOnLeftMin = new TwoBoundingPlanes(hostBoundingPlanes.Left, hostBoundingPlanes.Right)
                .IsPointBetweenBounds(foundIntersectionPoint);
            if (isOnRightMin && isOnLeftMin)
            {
                // Uses a real crossing, not an extended-line one, against planes whose normal
                // matches the search direction in either sense. If no such plane is crossed, the
                // point is rejected.
                if (!hostBoundingPlanes.GetAllPlanes()
                        .Where(x => VectorUtils.IsVectorsEqualAnySide(x.Normal, searchDir)).Any(p =>
                            IntersectionUtils.LinePlaneIntersectionRealNotProjection(p,
                                otherElementVirtualLocationLine) != null))
                {
                    return null;
                }
            }
        }
        else if (foundIntersectionPoint != null && allowProjection && otherElementVirtualLocationLine != null)
        {
            // At least one endpoint of the other line must lie toward the search direction as seen
            // from the found point. If neither does, the element lies entirely behind the host
            // face and the point is rejected.
            if (!(VectorUtils.IsVectorPointingToSide(
                      VectorUtils.GetVector(foundIntersectionPoint,
                          otherElementVirtualLocationLine.GetEndPoint(0)),
                      intersectionSearchDirection, 0) ||
                  VectorUtils.IsVectorPointingToSide(
                      VectorUtils.GetVector(foundIntersectionPoint,
                          otherElementVirtualLocationLine.GetEndPoint(1)),
                      intersectionSearchDirection, 0)))
            {
                // Clearing the point here makes the method return null for this direction.
                foundIntersectionPoint = null;
            }
            else if (!(VectorUtils.IsVectorsEqual(
                         VectorUtils.GetVector(foundIntersectionPoint,
                             otherElementVirtualLocationLine.GetEndPoint(0)),
                         VectorUtils.GetVector(foundIntersectionPoint,
                             otherElementVirtualLocationLine.GetEndPoint(1)))) &&
                     hostBoundingPlanes != null)
            {
                //Чтобы не было наклоненых балок
                var endPlane = hostBoundingPlanes.GetAllPlanes()
                    .FirstOrDefault(x => VectorUtils.IsVectorsEqual(x.Normal, intersectionSearchDirection));
                // If no bounding plane faces the search direction, the point is kept without this
                // check.
                if (endPlane != null)
                {
                    var endElementIntersectionPoint = IntersectionUtils.LinePlaneIntersectionRealNotProjection(
                        endPlane,
                        otherElementVirtualLocationLine);
                    if (endElementIntersectionPoint == null)
                    {
                        foundIntersectionPoint = null;
                    }
                }
            }
        }

        return foundIntersectionPoint;
    }

    /// <summary>
    /// Yields elements whose location line runs parallel to the host curve in plan. Their ends must
    /// lie within the searching distance from a host face, and the line must lie between the host's
    /// left and right planes. Tuples are (element, transformed location line, point, transformed
    /// height line, transform). No set removes repeats, so an element passing for several
    /// directions is yielded once per direction.
    /// </summary>
    public IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>> FindParallelBelowOrAbove()
    {
        var intersectionLine = GetIntersectionData(out var elementPlanes, out var intersectionSearchDirections);
        var intersectionElements =
            GetIntesectingElements(intersectionLine, elementPlanes, intersectionSearchDirections);
        // The horizontal plane through the origin. Both lines are flattened onto it, so
        // parallelism is judged in plan only.
        var someFace = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
        var projectionIntersectionLine = ProjectionUtils.LineProjectationOnPlane(someFace, intersectionLine);
        // When the host curve cannot be projected onto this plane, nothing is yielded.
        if (projectionIntersectionLine == null)
        {
            yield break;
        }

        foreach (var element in intersectionElements)
        {
            var tuple = Tuple.Create(element.Item1, element.Item2.OfLine(element.Item3), element.Item4,
                element.Item2.OfLine(element.Item5),
                element.Item2);
            for (var i = 0;
                 i <
                 intersectionSearchDirections.Count;
                 i++)
            {
                // Does not depend on i, but is recomputed for each direction.
                var projectedlocationline = ProjectionUtils.LineProjectationOnPlane(someFace, tuple.Item2);
                if (!LineUtils.IsLinesParallel(projectionIntersectionLine, projectedlocationline) ||
                    !IsParallelMinMaxDistanceValid(elementPlanes[i],
                        intersectionSearchDirections[i],
                        tuple.Item2))
                {
                    continue;
                }

                // Left and right bounds come from fresh bounding planes for each candidate that
                // passed the distance test.
                var hostBoundingPlanes = _elementHost.GetBoundingPlanes();
                var bounds = new TwoBoundingPlanes(hostBoundingPlanes.Left, hostBoundingPlanes.Right);
                var s = false;
                if (!bounds.IsLineBetweenBounds(tuple.Item2, ref s, false))
                {
                    continue;
                }

                yield return tuple;
            }
        }
    }

    /// <summary>
    /// Shifts the host face plane from the host centre to the face chosen by placementLocation.
    /// With null it goes to the end of the matching dimension line. The result is true when either
    /// endpoint of the other line lies within the range at that shifted plane. Example: min 0, max
    /// 0.5 and endpoint distances 0.3 and 2.0 give true, because the first endpoint qualifies.
    /// </summary>
    private bool IsParallelMinMaxDistanceValid(Plane mainElementPlane, XYZ intersectionSearchDirection,
        Line otherElementVirtualLocationLine, Location? placementLocation = null)
    {
        // The direction is passed by ref and can be negated when a placement location is given.
        // The shifted origin then moves along the possibly flipped direction.
        var moveVectorForSearchPlane = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(mainElementPlane,
            placementLocation, ref intersectionSearchDirection);
        var moveElementPlaneToDesiredPlace = Plane.CreateByNormalAndOrigin(mainElementPlane.Normal,
            mainElementPlane.Origin + intersectionSearchDirection * moveVectorForSearchPlane);
        var distToEndPoint1 =
            PlaneUtils.DistanceToPlane(moveElementPlaneToDesiredPlace,
                otherElementVirtualLocationLine.GetEndPoint(0));
        var distToEndPoint2 =
            PlaneUtils.DistanceToPlane(moveElementPlaneToDesiredPlace,
                otherElementVirtualLocationLine.GetEndPoint(1));
        return DoubleUtilities.IsBetween(distToEndPoint1, _connectionSettings.MinimalSearchingDistance,
                   _connectionSettings.MaximalSearchingDistance) ||
               DoubleUtilities.IsBetween(distToEndPoint2, _connectionSettings.MinimalSearchingDistance,
                   _connectionSettings.MaximalSearchingDistance);
    }

    /// <summary>
    /// Measures from the insertion point along the host's connection direction to the closest face
    /// of the found element, using that element's transform. Any exception is caught and the
    /// distance becomes 1, so callers always get a number.
    /// </summary>
    private double GetDistanceToConnectedElement(XYZ intersectionPoint,
        Tuple<Element, Transform, Line, XYZ, Line> elementTuple)
    {
        var distanceToMaxElement = 0.0;
        try
        {
            var searchDir = ConnectionToElement.GetConnectionDirection(_elementHost, null, _connectionSettings.ConnectionType);
            distanceToMaxElement = ConnectionToElement.GetClosestDistanceToFace(intersectionPoint, searchDir,
                elementTuple.Item1,
                elementTuple.Item2, null);
        }
        catch
        {
            distanceToMaxElement = 1;
        }

        return distanceToMaxElement;
    }

    /// <summary>
    /// WidthIntersection searches along the host's width curve and every other connection type
    /// along its length curve. A direction unknown to GetIntersectionsSearchDirection puts null
    /// entries into the directions list.
    /// </summary>
    private Line GetIntersectionData(out List<Plane> elementPlanes, out List<XYZ> intersectionSearchDirections)
    {
        var curveLine = _elementHost.LengthCurve;
        if (_connectionSettings.ConnectionType == ConnectionType.WidthIntersection)
        {
            curveLine = _elementHost.WidthCurve;
        }

        elementPlanes = _elementHost.GetElementPlane(_connectionSettings.ConnectionDirection);
        intersectionSearchDirections = elementPlanes
            .Select(ep => GetIntersectionsSearchDirection(_connectionSettings.ConnectionDirection, ep.Normal))
            .ToList();
        return curveLine;
    }

    /// <summary>
    /// Virtual so a subclass can supply its own candidates. The lambda runs per searcher hit and
    /// reads intersectionSearchDirections[0], so that list must not be empty when the searcher
    /// invokes it. A point-based element's location is stored through the inverse transform. The
    /// later OfPoint with the same transform then maps it back.
    /// </summary>
    protected virtual IEnumerable<Tuple<Element, Transform, Line, XYZ, Line>>
        GetIntesectingElements(Line intersectionLine, List<Plane> elementPlanes,
            List<XYZ> intersectionSearchDirections)
    {
        return _elementSearcher.GetIntersectingElements((e, t) =>
        {
            var elementHost = ElementHost.GetObjectHost(e);
            return Tuple.Create(e, t,
                GetElementLocationLine(e, elementHost,
                    intersectionSearchDirections[0].CrossProduct(intersectionLine.Direction)),
                SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(e) ? t.Inverse.OfPoint(LocationUtils.GetLocationPointPoint(e)) : null,
                elementHost?.HeightCurve);
        });
    }

    /// <summary>
    /// Same searcher without building location data. FindConnection needs only element and
    /// transform because it works on faces.
    /// </summary>
    protected virtual IEnumerable<Tuple<Element, Transform>> GetIntersectingElementsLight()
    {
        return _elementSearcher.GetIntersectingElements((e, t) => Tuple.Create(e, t));
    }

    /// <summary>
    /// For each host face plane, the plane is moved from the host centre to that face. A line is
    /// cast from the insert point along the plane normal, and the nearest crossed face of each
    /// candidate within the distance range is recorded. Overall the smallest distance wins, and
    /// ties keep the first recorded entry because OrderBy is stable. Returns null when no candidate
    /// qualifies.
    /// </summary>
    public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection(XYZ fromInsertPoint)
    {
        // Only the planes are needed; the search directions are discarded.
        GetIntersectionData(out var elementPlanes, out var _);
        var elements = GetIntersectingElementsLight();

        var distanceList = new List<Tuple<double, Tuple<Element, Transform>, XYZ, XYZ>>();
        foreach (var searchPlane in elementPlanes)
        {
            // Passed by ref but stays null. With a null placementLocation the helper never tries
            // to negate it.
            XYZ vectorFromCenterToPlaceLocation = null;
            var moveVectorForSearchPlane =
                GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(searchPlane, null,
                    ref vectorFromCenterToPlaceLocation);
            var searchPlaneMoved = PlaneUtils.NewPlane(searchPlane.Normal,
                searchPlane.Origin + searchPlane.Normal * moveVectorForSearchPlane);
            foreach (var item in elements)
            {
                var faces = item.Item1.GetFacesAll();
                // Built in the element's local coordinates, since its faces are read from its own
                // geometry. The insert point and the normal are mapped through the inverse
                // transform.
                var testLine = Line.CreateUnbound(item.Item2.Inverse.OfPoint(fromInsertPoint),
                    item.Item2.Inverse.OfVector(searchPlane.Normal));
                // Faces the cast line does not cross are removed before distances are measured.
                faces = faces.Where(x => ConnectionToElement.IntersectionsWithElementFacesByFaceSearchingLine(x.OfOneExt(), testLine) ?.Count > 0).ToList();
                var closestFaceInfo = SmallestDistanceToFacesByIntersection(faces, testLine, searchPlaneMoved, item.Item2);
                // A null face means no crossing gave a distance, and the distance is then positive
                // infinity. Candidates whose nearest distance falls outside the min/max range are
                // also skipped.
                if (closestFaceInfo.Item2 == null ||
                    !closestFaceInfo.Item1.IsBetween(_connectionSettings.MinimalSearchingDistance,
                        _connectionSettings.MaximalSearchingDistance))
                {
                    continue;
                }

                // The fallback sample point is the start of the face's first edge, used when the
                // cast line gives no hit on this face.
                var line = closestFaceInfo.Item2.GetFaceEdges().FirstOrDefault();
                if (line == null)
                {
                    continue;
                }
                var pt = item.Item2.OfPoint(line.GetEndPoint(0));
                var sideForOwnElement = PlaneUtils.PointSideOfPlane(searchPlaneMoved, pt);
                var testIntersection = IntersectionUtils.GetIntersections(testLine, closestFaceInfo.Item2).FirstOrDefault();
                if (testIntersection != null)
                {
                    // A real hit on the face replaces the edge point, and the side is re-evaluated
                    // from it.
                    pt = item.Item2.OfPoint(testIntersection);
                    sideForOwnElement = PlaneUtils.PointSideOfPlane(searchPlaneMoved, pt);
                }

                // A side value of -1 relative to the moved plane excludes the element.
                if (sideForOwnElement == -1)
                {
                    continue;
                }
                XYZ bestDirection = null;
                // Only MEP hosts compute a preferred direction. For other hosts it stays null in
                // the validator.
                if (_elementHost is MepHost)
                {
                    bestDirection = (_elementHost as MepHost).CalculateDirectionToConnectedElement(item.Item1, closestFaceInfo.Item2, item.Item2);
                }
                distanceList.Add(new Tuple<double, Tuple<Element, Transform>, XYZ, XYZ>(closestFaceInfo.Item1, item, bestDirection, searchPlaneMoved.Normal));
            }
        }

        var closestTuple = distanceList.OrderBy(x => x.Item1).FirstOrDefault();
        if (closestTuple != null)
        {
            var app = closestTuple.Item2;
            // The validator gets the moved plane's normal as its side direction together with the
            // MEP direction.
            return new Tuple<Element, Transform, IPlaceOnHostSideValidator>(app.Item1, app.Item2, new ConnectedElementToSideInsertFaceValidator(closestTuple.Item4, _rule, closestTuple.Item3));
        }

        return null;
    }

    /// <summary>
    /// Requires the host to implement IPerimeterMeasurable; otherwise the cast throws
    /// InvalidCastException. Each perimeter line is flattened onto a plane through the host centre,
    /// normal to the height curve. It is paired with a vertical plane containing it. Each
    /// surrounding element with a straight location curve is matched to the pair whose intersection
    /// lies closest to its line. A point insertion is yielded when that distance is in range and
    /// the element has faces.
    /// </summary>
    public IEnumerable<InsertInfo> FindIntersectionsWithArroundElements()
    {
        var host = (IPerimeterMeasurable)_elementHost;
        var plane =
            PlaneUtils.NewPlane(_elementHost.HeightCurve.Direction, _elementHost.Center);
        // A deferred LINQ query: the projections and planes are rebuilt each time it is
        // enumerated, once per element below.
        var LinePlanePairs = from l in host.GetPerimeterLines()
            select new
            {
                Line = ProjectionUtils.LineProjectationOnPlane(plane, l),
                Plane = PlaneUtils.NewPlane(l.Direction.CrossProduct(_elementHost.HeightCurve.Direction),
                    l.GetCenter())
            };
        var elements = GetAroundCurveElements(_connectionSettings);
        foreach (var element in elements)
        {

            var elementLinePair = new { Element = element, Line = LocationUtils.GetLocationCurveCurve(element) as Line };
            // Elements located by a point, or by a curve that is not a Line, are skipped.
            if (elementLinePair.Line == null)
            {
                continue;
            }

            // Pairs where the element line is parallel to the pair's plane normal or to the
            // perimeter line are excluded before intersecting, since no single intersection point
            // exists there.
            var closestPair =
                from p in LinePlanePairs
                where !(elementLinePair.Line.Direction.IsParallel(p.Plane.Normal)
                    || elementLinePair.Line.Direction.IsParallel(p.Line.Direction))
                select
                    new
                    {
                        Intersection = IntersectionUtils.GetLinesIntersectionPointOnPlane(p.Plane, p.Line,
                            elementLinePair.Line),
                        OtherLine = elementLinePair.Line,
                        Direction = p.Plane.Normal,
                        LayoutLine = p.Line
                    }
                into p
                where p.Intersection != null
                select p;

            // Item1 is the chosen pair and Item2 its distance from the element line to the
            // intersection point. The result is null when no pair produced an intersection.
            var closestPairsWithMinDist = closestPair.GetMin(p => p.OtherLine.Distance(p.Intersection));
            if (closestPairsWithMinDist != null &&
                closestPairsWithMinDist.Item2.IsBetween(_connectionSettings.MinimalSearchingDistance,
                    _connectionSettings.MaximalSearchingDistance) && element.HasFaces())
            {
                yield return new InsertInfo
                {
                    Insertion = new PointDetailInsertion(closestPairsWithMinDist.Item1.Intersection,
                        _connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists)
                    { DefaultSearchingDirection = closestPairsWithMinDist.Item1.Direction },
                    LayoutLine = closestPairsWithMinDist.Item1.LayoutLine
                };
            }
        }
    }

    /// <summary>
    /// Vertical and start/end directions use the face normal as is. Left/right directions also do,
    /// unless ReverseBeam is set: then the direction becomes vertical, with its sign taken from the
    /// normal's Z. Example: normal (0, 1, 0) has Z = 0 and gives +Z, while (0, 0.2, -0.98) gives
    /// -Z. Any other direction returns null.
    /// </summary>
    private XYZ GetIntersectionsSearchDirection(ConnectionDirection connectionDirection, XYZ normal)
    {
        switch (connectionDirection)
        {
            case ConnectionDirection.UpDown:
            case ConnectionDirection.DownUp:
            case ConnectionDirection.DownDown:
            {
                return normal;
            }
            case ConnectionDirection.LeftRight:
            case ConnectionDirection.RightLeft:
            case ConnectionDirection.RightRight:
            {
                if (_detailSettings.ReverseBeam)
                {
                    return normal.Z.IsMoreOrEqual(0) == false ? -XYZ.BasisZ : XYZ.BasisZ;
                }

                return normal;
            }
            case ConnectionDirection.StartEnd:
            case ConnectionDirection.EndStart:
            case ConnectionDirection.EndEnd:
                return normal;
            default:
                return null;
        }
    }

    private Line GetElementLocationLine(Element element, ElementHost host, XYZ lineDirectionForPointBased)
    {
        if (element.Location is LocationCurve lCurve)
        {
            return lCurve.Curve as Line;
        }

        if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(element))
        {
            var pt = LocationUtils.GetLocationPointPoint(element);
            if (pt != null)
            {
                return LineUtils.NewLineBound(pt + lineDirectionForPointBased.Negate() * 100, pt + lineDirectionForPointBased * 100);
            }
        }

        if (host == null)
        {
            return null;
        }

        return host.GetLocationLine();
    }

    /// <summary>
    /// Collects ids around the host curve for each configured category, then filters them with the
    /// rule's predicate.
    /// </summary>
    private IEnumerable<Element> GetAroundCurveElements(ConnTypeSettings settings)
    {
        var elements = from category in settings.Categories
            from elementId in _elementHost.GetAroundCurveElements(category)
            select elementId;
        return GetAroundElements(elements, _elementHost.CurrentProjectDocument, settings);
    }

    /// <summary>
    /// Deferred: elements are fetched from the document and tested only when the result is
    /// enumerated.
    /// </summary>
    public static IEnumerable<Element> GetAroundElements(IEnumerable<ElementId> elements,
        Document doc, ConnTypeSettings settings)
    {
        var isValidElementChecker = GetValidAroundElementPredicate(settings, doc);

        return from element in elements
            let revitElement = doc.GetElement(element)
            where isValidElementChecker(revitElement)
            select revitElement;
    }

    /// <summary>
    /// The family name is resolved once, outside the predicate. A FamilySymbolId of -1 means no
    /// type restriction, so only the host filter applies. With the family-only option and a
    /// non-blank family name, family names are compared. If the name is blank, the check falls back
    /// to an exact type id match.
    /// </summary>
    public static Func<Element, bool> GetValidAroundElementPredicate(ConnTypeSettings settings, Document doc)
    {
        var familyName = string.Empty;
        if (settings.UseOnlyIntersectionFamilyNotType &&
            settings.FamilySymbolId.IntOrLong() != -1)
        {
            familyName = ElementInfoUtils.GetFamilyNameFromElementType(
                CollectorUtils.GetElement(doc, settings.FamilySymbolId.IntOrLong()));
        }
        List<IFilterBy<Element, Parameter, object>> availableFilters = null;
        // A failure while collecting filters is swallowed, leaving availableFilters null when it
        // reaches HostFilter.Allow.
        try
        {
            if (settings.HostFilter.HasFilters())
            {
                availableFilters = settings.CollectFrameElementAvailableFilters(new UIApplication(doc.Application));
            }
        }
        catch
        {

        }
        // The closure captures familyName and availableFilters, so the returned predicate can be
        // applied to many elements without querying the document again.
        var predicate = new Func<Element, bool>(x =>
        {
            if (settings.HostFilter.HasFilters() && !settings.HostFilter.Allow(x, availableFilters))
            {
                return false;
            }

            if (settings.FamilySymbolId.IntOrLong() != -1)
            {
                if (settings.UseOnlyIntersectionFamilyNotType)
                {
                    if (string.IsNullOrWhiteSpace(familyName) == false)
                    {
                        return familyName == ElementInfoUtils.GetFamilyNameFromElementType(x);
                    }
                }

                return ElementInfoUtils.GetElementTypeId(x) == settings.FamilySymbolId;
            }

            return true;
        });
        return predicate;
    }

    /// <summary>
    /// The height line is kept only for structural column hosts. For other elements only the
    /// location line is intersected.
    /// </summary>
    private XYZ GetIntersectionWithElement(Line mainElementLine, Line projectedMainElementLine,
        Tuple<Element, Line, XYZ, Line> elementTuple, Plane mainElementPlane,
        Plane intersectionPlane, XYZ intersectionSearchDirection)
    {
        var otherElementVirtualLocationLine =
            elementTuple.Item2;
        var otherElementVirtualHeightLine =
            elementTuple.Item4;
        if (!ElementHost.IsStrColumnHostSmartDetails(elementTuple.Item1))
        {
            otherElementVirtualHeightLine = null;
        }

        var intersectionPoint = FindIntersectionPointUsingRect(intersectionPlane,
            projectedMainElementLine,
            otherElementVirtualLocationLine, otherElementVirtualHeightLine);
        return CheckIntersectionPointForAgainstDistanceRules(mainElementLine,
            projectedMainElementLine,
            elementTuple, mainElementPlane, intersectionSearchDirection,
            intersectionPoint, otherElementVirtualLocationLine, placementLocation: null, otherElementVirtualHeightLine);
    }

    /// <summary>
    /// Accepts the point only when the other line lies on side 0 or 1 of the host face plane. The
    /// point projected on the host line is moved out to the face, and its distance to the unbound
    /// other line must fall in range, or to the height line if the first test fails. Example: face
    /// 0.5 from centre along +Y moves (2, 0, 0) to (2, 0.5, 0); a vertical line through (2, 0.8, 0)
    /// is 0.3 away, accepted for min 0 and max 0.5.
    /// </summary>
    private XYZ CheckIntersectionPointForAgainstDistanceRules(Line mainElementLine,
        Line projectedMainElementLength,
        Tuple<Element, Line, XYZ, Line> elementTuple, Plane mainElementPlane,
        XYZ intersectionSearchDirection,
        XYZ intersectionPoint, Line otherElementVirtualLocationLine, Location? placementLocation,
        Line otherElementVirtualHeightLine)
    {
        if (intersectionPoint == null)
        {
            return null;
        }

        var side = PlaneUtils.LineSideOfPlane(mainElementPlane, otherElementVirtualLocationLine);
        if (side == 0 || side == 1)
        {
            var mainElementLineProjectionPoint =
                ProjectionUtils.GetPointProjected(mainElementLine, intersectionPoint);
            // With a null placement location the direction is not flipped; the move goes to the
            // face along the given direction.
            var moveVectorForSearchPlane = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(mainElementPlane,
                placementLocation, ref intersectionSearchDirection);
            var movedIntersectionPointWithReverseVector =
                mainElementLineProjectionPoint + intersectionSearchDirection * moveVectorForSearchPlane;
            var isInside =
                DoubleUtilities.IsBetween(
                    LineUtils.MakeLineUnbound(otherElementVirtualLocationLine).Distance(
                        movedIntersectionPointWithReverseVector), _connectionSettings.MinimalSearchingDistance,
                    _connectionSettings.MaximalSearchingDistance);
            if (!isInside && otherElementVirtualHeightLine != null)
            {
                isInside = DoubleUtilities.IsBetween(
                    LineUtils.MakeLineUnbound(otherElementVirtualHeightLine).Distance(
                        movedIntersectionPointWithReverseVector),
                    _connectionSettings.MinimalSearchingDistance,
                    _connectionSettings.MaximalSearchingDistance);
            }

            if (isInside)
            {
                // The result is projected onto the length curve even when the search ran along the
                // width curve.
                return ProjectionUtils.GetPointProjected(_elementHost.LengthCurve, intersectionPoint);
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a plane normal to the search direction through the host-line point moved out to the
    /// face. The element's location point must lie within the distance range of that plane, and on
    /// side 0 or 1 of it. It must also sit inside, or just outside, each bounding-plane pair that
    /// does not bound along the move direction. Callers use the result only as a null/non-null
    /// signal.
    /// </summary>
    private XYZ CheckIntersectionPointForAgainstDistanceRulesPointBased(SixBoundingPlanes hostBoundingPlanes,
        Line mainElementLine, Plane mainElementPlane,
        XYZ intersectionSearchDirection, XYZ intersectionPointOnSearchPlane,
        Line otherElementLine, Location? placementLocation, XYZ otherElementLocationPoint)
    {
        if (intersectionPointOnSearchPlane == null)
        {
            return null;
        }

        var mainElementLineProjectionPoint = ProjectionUtils.GetPointProjected(mainElementLine,
            intersectionPointOnSearchPlane);
        // A copy, so a flip by the helper affects only the move. The test plane below keeps the
        // original search direction as its normal.
        var vectorFromCenterToPlaceLocation = intersectionSearchDirection;
        var moveVectorForSearchPlane = GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(mainElementPlane,
            placementLocation, ref vectorFromCenterToPlaceLocation);
        var movedIntersectionPointWithReverseVector =
            mainElementLineProjectionPoint + vectorFromCenterToPlaceLocation * moveVectorForSearchPlane;
        var plane = Plane.CreateByNormalAndOrigin(intersectionSearchDirection,
            movedIntersectionPointWithReverseVector);
        var isInside = DoubleUtilities.IsBetween(
            ProjectionUtils.PointProjectionOnPlane(plane, otherElementLocationPoint)
                .DistanceTo(otherElementLocationPoint),
            _connectionSettings.MinimalSearchingDistance, _connectionSettings.MaximalSearchingDistance);
        if (isInside &&
            hostBoundingPlanes.GetPlanePairs().Where(planePair =>
                    !planePair.IsBoundingDirection(vectorFromCenterToPlaceLocation)).ToList()
                .All(boundingPlanePair => IsPointAllowedInPlanePair(otherElementLocationPoint, boundingPlanePair)))
        {
            var side = PlaneUtils.PointSideOfPlane(plane, otherElementLocationPoint);
            if (side == 0 || side == 1)
            {
                return ProjectionUtils.GetPointProjected(_elementHost.LengthCurve, intersectionPointOnSearchPlane);
            }
        }

        return null;
    }

    /// <summary>
    /// True when the point lies between the pair's planes. It is also true when its signed distance
    /// to either plane counts as above zero and below 0.2 under IsMoreThenZeroAndLessThen. Example:
    /// a signed distance of 0.1 to Plane1 is allowed, while 0.3 or -0.1 to both planes is not.
    /// </summary>
    private static bool IsPointAllowedInPlanePair(XYZ otherElementLocationPoint, TwoBoundingPlanes boundingPlanePair)
    {
        if (boundingPlanePair.IsPointBetweenBounds(otherElementLocationPoint))
        {
            return true;
        }

        double epsidistanceToPlane = 0.2;
        if (
            PointUtils.GetDistanceToPlaneWithSign(boundingPlanePair.Plane1, otherElementLocationPoint)
                .IsMoreThenZeroAndLessThen(epsidistanceToPlane) ||
            PointUtils.GetDistanceToPlaneWithSign(boundingPlanePair.Plane2, otherElementLocationPoint)
                .IsMoreThenZeroAndLessThen(epsidistanceToPlane))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the length of the vector from the host centre to the target face, or 0 when
    /// GetMoveVector finds none. With a placement location, the ref direction is negated when that
    /// vector does not point to its side. Example: move vector (0, -0.5, 0) and direction (0, 1, 0)
    /// give direction (0, -1, 0) and a result of 0.5.
    /// </summary>
    private double GetLengthToAddToMoveOnDesiredElementPlaneFromCenter(Plane mainElementPlane,
        Location? placementLocation, ref XYZ intersectionSearchDirection)
    {
        var vectorFromCenterToPlaceLocation = GetMoveVector(mainElementPlane.Normal, placementLocation);
        if (placementLocation != null && vectorFromCenterToPlaceLocation != null && !VectorUtils.IsVectorPointingToSide(vectorFromCenterToPlaceLocation.Normalize(),
                intersectionSearchDirection))
        {
            intersectionSearchDirection = intersectionSearchDirection.Negate();
        }
        if (vectorFromCenterToPlaceLocation == null)
        {
            return 0;
        }

        return vectorFromCenterToPlaceLocation.GetLength();
    }

    /// <summary>
    /// When the connection direction and the X-axis location belong to the same family (left/right,
    /// top/bottom or start/end), the element point is projected onto the intersection plane.
    /// Otherwise it is projected onto a plane through that plane's origin, normal to the first face
    /// searching direction. An exception there falls back to the intersection plane. The projected
    /// point is returned only if the distance and bounds rules accept it.
    /// </summary>
    private XYZ GetProjectionsWithPointBasedElements(SixBoundingPlanes hostBoundingPlanes,
        Line mainElementLine, Tuple<Element, Line, XYZ> elementTuple, Plane mainElementPlane,
        Plane intersectionPlane, XYZ intersectionSearchDirection, Location placementLocation)
    {
        var otherElementhostLocationPoint = elementTuple.Item3;
        XYZ projectedMainElementLengthPoint = null;
        var isPlaneProjectionNecessary =
            _connectionSettings.ConnectionDirection.IsLeftRightFull() && _rule.XAxis.Location.IsLeftRightFull() ||
            _connectionSettings.ConnectionDirection.IsTopBottomFull() && _rule.XAxis.Location.IsTopBottomFull() ||
            _connectionSettings.ConnectionDirection.IsStartEndFull() && _rule.XAxis.Location.IsStartEndFull();
        if (isPlaneProjectionNecessary)
        {
            projectedMainElementLengthPoint =
                ProjectionUtils.PointProjectionOnPlane(intersectionPlane, otherElementhostLocationPoint);
        }
        else
        {
            try
            {
                projectedMainElementLengthPoint = ProjectionUtils.PointProjectionOnPlane(
                    Plane.CreateByNormalAndOrigin(_elementHost
                        .GetFaceSearchingDirections(_rule.XAxis.Location, _rule).FirstOrDefault(),
                        intersectionPlane.Origin),
                    otherElementhostLocationPoint);
            }
            catch
            {
                projectedMainElementLengthPoint = ProjectionUtils.PointProjectionOnPlane(intersectionPlane,
                    otherElementhostLocationPoint);
            }
        }

        var intersectionPoint = CheckIntersectionPointForAgainstDistanceRulesPointBased(hostBoundingPlanes,
            mainElementLine,
            mainElementPlane,
            intersectionSearchDirection, projectedMainElementLengthPoint,
            elementTuple.Item2, placementLocation, otherElementhostLocationPoint);
        // Returns the projected point, not the length-curve point that the check computes.
        return intersectionPoint == null ? null : projectedMainElementLengthPoint;
    }

    /// <summary>
    /// Intersects the host line with the other element's location line, then with its height line,
    /// inside the intersection plane. If both fail, it retries at most once (searchDetph 0 to 1)
    /// with unbound lines flattened onto the plane. Any exception makes the result null.
    /// </summary>
    private XYZ FindIntersectionPointUsingRect(Plane intersectionPlane,
        Line projectedMainElementLengthLine,
        Line otherElementVirtualLocationLine, Line otherElementVirtualHeightLine, int searchDetph = 0)
    {
        try
        {
            var isHorVer = _connectionSettings?.ConnectionType.IsHorizontalOrVerticalIntersectionVirtualConnectionType() == true;
            XYZ foundIntersectionPoint =
                IntersectionUtils.GetLinesIntersectionPointOnPlane(intersectionPlane,
                    projectedMainElementLengthLine,
                    otherElementVirtualLocationLine);
            // For horizontal/vertical virtual connection types, lines parallel within a 0.01
            // tolerance do not count as intersecting.
            if (isHorVer && foundIntersectionPoint != null)
            {
                if (projectedMainElementLengthLine.AreParallel(otherElementVirtualLocationLine, 0.01))
                {
                    foundIntersectionPoint = null;
                }
            }

            if (foundIntersectionPoint != null)
            {
                return foundIntersectionPoint;
            }

            if (otherElementVirtualHeightLine != null)
            {
                foundIntersectionPoint = IntersectionUtils.GetLinesIntersectionPointOnPlane(intersectionPlane,
                    projectedMainElementLengthLine,
                    otherElementVirtualHeightLine);
                if (foundIntersectionPoint != null)
                {
                    return foundIntersectionPoint;
                }
            }

            // The second level returns here, which bounds the recursion to one retry.
            if (searchDetph >= 1)
            {
                return null;
            }

            // The host's extents along the plane's X and Y axes. Without both of them no retry is
            // made.
            var xDimensionLine = _elementHost.GetDimensionLine(intersectionPlane.XVec);
            var yDimensionLine = _elementHost.GetDimensionLine(intersectionPlane.YVec);
            if (xDimensionLine == null || yDimensionLine == null)
            {
                return null;
            }

            var projectedVirtualLocationLine =
                ProjectionUtils.LineProjectationOnPlane(intersectionPlane,
                    otherElementVirtualLocationLine);
            // Elements with a height line retry directly with both lines unbound, skipping the
            // rectangle test.
            if (otherElementVirtualHeightLine != null)
            {
                return FindIntersectionPointUsingRect(intersectionPlane,
                    projectedMainElementLengthLine,
                    Line.CreateUnbound(projectedVirtualLocationLine.Origin,
                        projectedVirtualLocationLine.Direction),
                    LineUtils.MakeLineUnbound(otherElementVirtualHeightLine), ++searchDetph);
            }

            {
                // Otherwise the retry happens only if the flattened line crosses the host's
                // footprint rectangle and is not parallel to the host line.
                var offsetRectangle = new IntersectionRectangle(xDimensionLine,
                    yDimensionLine);

                if (projectedVirtualLocationLine == null ||
                    projectedVirtualLocationLine.Direction.IsParallel(
                        projectedMainElementLengthLine.Direction) ||
                    offsetRectangle.IsIntersecting(projectedVirtualLocationLine) == false)
                {
                    return null;
                }

                return FindIntersectionPointUsingRect(intersectionPlane,
                    projectedMainElementLengthLine,
                    Line.CreateUnbound(projectedVirtualLocationLine.Origin,
                        projectedVirtualLocationLine.Direction),
                    LineUtils.MakeLineUnbound(otherElementVirtualHeightLine), ++searchDetph);
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Returns the vector from the centre of the length curve to the end of whichever host
    /// dimension line is parallel to direction. The default is the X-axis location line. With no
    /// placement location, end 1 is used when direction matches the line and end 0 when it is
    /// opposite, and null otherwise. Example: length curve (0,0,0) to (10,0,0) with direction +X
    /// gives (10,0,0) minus (5,0,0), which is (5,0,0).
    /// </summary>
    private XYZ GetMoveVector(XYZ direction, Location? placementLocation)
    {
        XYZ moveVectorOfSearchPlane = null;
        var centerPoint = LineUtils.GetCenter(_elementHost.LengthCurve);
        var dimensionLine = _elementHost.GetDimensionLine(_xAxisSettings.Location);
        if (direction.AreParallel(_elementHost.LengthCurve.Direction))
        {
            dimensionLine = _elementHost.LengthCurve;
        }
        else if (direction.AreParallel(_elementHost.WidthCurve.Direction))
        {
            dimensionLine = _elementHost.WidthCurve;
        }
        else if (direction.AreParallel(_elementHost.HeightCurve.Direction))
        {
            dimensionLine = _elementHost.HeightCurve;
        }

        if (placementLocation == null)
        {
            if (direction.IsAlmostEqualTo(dimensionLine.Direction))
            {
                moveVectorOfSearchPlane = dimensionLine.GetEndPoint(1) - centerPoint;
            }
            else if ((-direction).IsAlmostEqualTo(dimensionLine.Direction))
            {
                moveVectorOfSearchPlane = dimensionLine.GetEndPoint(0) - centerPoint;
            }
        }
        else
        {
            // Maps each placement location to an endpoint index. A location missing from this
            // table throws KeyNotFoundException at the lookup below.
            var locationPointIndexAccordingRuleLocation = new Dictionary<Location, int>
            {
                { Location.Left, 0 },
                { Location.Right, 1 },
                { Location.LeftAxis, 1 },
                { Location.Start, 0 },
                { Location.End, 1 },
                { Location.EndAxis, 1 },
                { Location.Top, 0 },
                { Location.Bottom, 1 },
                { Location.BottomAxis, 1 }
            };
            var location = placementLocation.Value;
            // Axis locations are resolved to a concrete side depending on whether the dimension
            // line runs in the same direction as direction.
            if (placementLocation
                .Value
                .IsDoubleSidedLocation())
            {
                var isDirectionSame =
                    dimensionLine.Direction.IsVectorsEqual(direction);
                if (placementLocation.Value == Location.EndAxis)
                {
                    if (isDirectionSame)
                    {
                        location = Location.End;
                    }
                    else
                    {
                        location = Location.Start;
                    }
                }

                if (placementLocation.Value == Location.LeftAxis)
                {
                    if (isDirectionSame)
                    {
                        location = Location.Right;
                    }
                    else
                    {
                        location = Location.Left;
                    }
                }

                if (placementLocation.Value == Location.BottomAxis)
                {
                    if (isDirectionSame)
                    {
                        location = Location.Bottom;
                    }
                    else
                    {
                        location = Location.Top;
                    }
                }
            }

            moveVectorOfSearchPlane =
                dimensionLine.GetEndPoint(locationPointIndexAccordingRuleLocation[location]) -
                centerPoint;
        }

        return moveVectorOfSearchPlane;
    }

    /// <summary>
    /// Projects both endpoints of line onto mainLine and returns the smaller distance from line to
    /// either projection.
    /// </summary>
    private double GetDistance(Curve mainLine, Line line)
    {
        var firstPointOnLineProjectionToMainLineLine =
            ProjectionUtils.GetPointProjected(mainLine, line.GetEndPoint(0));
        var secondPointOnLineProjectionToMainLineLine =
            ProjectionUtils.GetPointProjected(mainLine, line.GetEndPoint(1));
        return Math.Min(line.Distance(firstPointOnLineProjectionToMainLineLine),
            line.Distance(secondPointOnLineProjectionToMainLineLine));
    }

    /// <summary>
    /// Returns positive infinity with a null face when no face gives a distance. Because the
    /// comparison is &lt;=, a later face with an equal distance replaces an earlier one.
    /// </summary>
    private Tuple<double, Face> SmallestDistanceToFacesByIntersection(IEnumerable<Face> faces, Line searchingLine, Plane measureFromPlane, Transform t)
    {
        var smallestDistance = double.PositiveInfinity;
        Face smallestDistanceFace = null;
        foreach (var face in faces)
        {
            var cDist = DistanceToFaceByIntersection(face, searchingLine, measureFromPlane, t);
            if (cDist.HasValue && cDist <= smallestDistance)
            {
                smallestDistance = cDist.Value;
                smallestDistanceFace = face;
            }
        }

        return new Tuple<double, Face>(smallestDistance, smallestDistanceFace);
    }

    /// <summary>
    /// Intersection points come in the face's local coordinates, so they are mapped through t
    /// before measuring distance to the plane. The nearest one is returned, or null when the line
    /// misses the face.
    /// </summary>
    private double? DistanceToFaceByIntersection(Face face, Line line, Plane measureFromPlane, Transform t)
    {
        var interSecs = IntersectionUtils.GetIntersections(line, face);
        if (interSecs != null && interSecs.Any())
        {
            var distances = interSecs
                .Select(x => new { Distance = PlaneUtils.DistanceToPlane(measureFromPlane, t.OfPoint(x)) })
                ?.OrderBy(x => x.Distance)
                ?.FirstOrDefault()
                ?.Distance;
            return distances;
        }
        return null;
    }

    /// <summary>
    /// Same tie rule as the intersection-based version, but every face gets a distance, so the
    /// result can be finite even without a crossing.
    /// </summary>
    private Tuple<double, Face> SmallestDistanceToFaces(IEnumerable<Face> faces, Line searchingLine)
    {
        var smallestDistance = double.PositiveInfinity;
        Face smallestDistanceFace = null;
        foreach (var face in faces)
        {
            var cDist = DistanceToFace(face, searchingLine);
            if (cDist <= smallestDistance)
            {
                smallestDistance = cDist;
                smallestDistanceFace = face;
            }
        }

        return new Tuple<double, Face>(smallestDistance, smallestDistanceFace);
    }

    /// <summary>
    /// Projects the line's endpoints onto the face and returns the smallest distance from the line
    /// to a projection that exists. When neither endpoint projects, it falls back to the closest
    /// face edge through GetDistance, and gives positive infinity for a face without edges.
    /// </summary>
    private double DistanceToFace(Face face, Line line)
    {
        var pt1 = ProjectionUtils.GetPointProjected(face, line.GetEndPoint(0));
        var pt2 = ProjectionUtils.GetPointProjected(face, line.GetEndPoint(1));
        if (pt1 != null && pt2 != null)
        {
            return Math.Min(line.Distance(pt1), line.Distance(pt2));
        }

        if (pt1 != null)
        {
            return line.Distance(pt1);
        }

        if (pt2 != null)
        {
            return line.Distance(pt2);
        }

        var smallestDistance = double.PositiveInfinity;
        var edges = face.GetFaceEdges();
        foreach (var edge in edges)
        {
            var cDist = GetDistance(edge, line);
            if (cDist < smallestDistance)
            {
                smallestDistance = cDist;
            }
        }

        return smallestDistance;
    }
}
