/*
 * Builds profile models from planar Revit geometry and rebuilds them when openings, split curves
 * or a neighbouring profile change their shape. GetProfileByVectors is the core path: it flattens
 * the curves onto a plane, builds bounding planes from the position vectors, lets FindLoops sort
 * the curves into an outer contour plus inner loops, and classifies the outer contour into left,
 * right, bottom and top sides. The opening, splitting, joining and solid-extraction methods all
 * cut or extend curves, trace closed loops from the pieces, and feed each loop back through
 * GetProfileByVectors with the source profile's plane and vectors. Many methods change the lists
 * or the profile they receive, either through ref parameters or by rewriting InnerLoops and side
 * lists in place. Many also catch every exception and return null, an empty list, a partial result
 * or the unchanged profile, so a failure shows up as a missing result instead of a throw.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.Enums;
using System;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.ElementExtentions;

namespace LanmeNo.GeometryAnalyzer.Analyzers;

/// <summary>
/// Has no fields; every member is static, so all shared state lives in the ProfileByVectors objects
/// and curve lists that callers pass in.
/// </summary>
public static class ProfileByVectorsAnalyzer
{
    /// <summary>
    /// Takes the face's edges and a plane through the face centre, using the normal computed from
    /// its UV parameters, then calls the curve-list overload with projection left on. An edgeless
    /// face returns null before any plane is built.
    /// </summary>
    public static ProfileByVectors GetProfileByVectors(
        this Face face,
        PositionVectors pv
        , bool joinConnectedCollinearCurves = true
        , Document doc = null
        , bool checkForOnlyOnSideBoundingPlanes = false
        , double curvesTolerance = 0.0001)
    {
        List<Curve> curves = face.GetEdgesAsCurves().ToList();
        if (curves.IsNullOrEmptyIList())
            return null;
        var plane = face.GetFaceCenter().NewPlane(face.ComputeNormalByUV());
        return curves.GetProfileByVectors(plane, pv
            , joinConnectedCollinearCurves, doc
            , checkForOnlyOnSideBoundingPlanes
            , curvesTolerance);
    }

    /// <summary>
    /// Returns null when the list is empty, when no bounding planes can be built, when the first
    /// traced loop is not closed within 0.0001, when the outer contour cannot be split into sides,
    /// or when anything throws. The first loop from FindLoops is taken as the outer contour, and
    /// all later loops go into InnerLoops unchecked; InnerLoops stays null when there is only one
    /// loop.
    /// </summary>
    public static ProfileByVectors GetProfileByVectors(
        this List<Curve> curves
        , Plane curvesPlane
        , PositionVectors pv
        , bool joinConnectedCollinearCurves = true
        , Document doc = null
        , bool checkForOnlyOnSideBoundingPlanes = false
        , double curvesTolerance = 0.0001
        , bool shouldProjectCurves = true)
    {
        try
        {
            if (curves.IsEmpty())
                return null;
            // Loop tracing and bounding-plane checks compare endpoints with small tolerances, so
            // projecting first puts every curve in one plane before those comparisons. When
            // projection is off, the caller's own list is used as is.
            if(shouldProjectCurves)
                curves = curvesPlane.Project(curves);
            // The bounding planes come from the curves and the position vectors, and they are what
            // later sorts each contour curve into a side.
            var bp = BoundingPlanesUtils.CreateBoundingPlanes(curves, pv);
            if (bp != null && bp.NotEmpty)
            {
                List<Curve> notDefinedEdges = new List<Curve>();
                // FindLoops removes curves from the list it gets, so it receives a copy; this
                // leaves the caller's list, or the projected list, whole.
                var loops = FindLoops(bp, curves.Select(x => x).ToList(), ref notDefinedEdges
                    , joinConnectedCollinearCurves, doc
                    , checkForOnlyOnSideBoundingPlanes
                    , curvesTolerance);
                // Only the outer loop has to close. Inner loops are passed through as found, even
                // if they are open.
                if (loops.IsNotEmpty() && loops[0].IsClosedLoop(0.0001))
                {
                    var pcm = ProfileCurveUtils.GetProfileCurveModelByBoundingPlanes(loops[0], bp, curvesTolerance);
                    if (pcm != null)
                    {
                        List<List<Curve>> innerLoops = null;
                        if (loops.Count > 1)
                            innerLoops = loops.GetRange(1, loops.Count - 1);
                        return new ProfileByVectors()
                        {
                            P = curvesPlane,
                            BP = bp,
                            PV = pv,
                            Profile = pcm,
                            InnerLoops = innerLoops
                        };
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// Splits a flat curve set into loops, with the outer contour first. Steps: optionally merge
    /// connected collinear pieces, set aside dangling curves, trace the contour from a chosen start
    /// edge, then look for inner loops among contour curves that lie off the bounding planes and
    /// among leftover curves. Finally, full circles, pairs of arcs and closed spline chains are
    /// rebuilt from the set-aside curves. On an exception, whatever loops were already collected
    /// are returned.
    /// </summary>
    public static List<List<Curve>> FindLoops(
        BoundingPlanes bp
        , List<Curve> curves
        , ref List<Curve> notDefinedEdges
        , bool joinCollinearCurves = true
        , Document doc = null
        , bool checkForOnlyOnSideBoundingPlanes = false
        , double curvesTolerance = 0.0001)
    {
        List<List<Curve>> loops = new();
        try
        {
            if (joinCollinearCurves)
                curves = CurveArrayUtils.ConnectecConnectedParallelCurves(curves, null, null, doc);
            var notConnectedCurves = curves.FindAll(x =>
                 {
                     // A line, spline or bound arc counts as dangling when it has no neighbour, or
                     // only one, at its ends. An unbound arc (a full circle) has no endpoints, so
                     // it is always set aside here and later becomes a loop of its own.
                     if (x is not Arc || x.IsBound)
                     {
                         return curves.GetConnectedCurvesOnEndsOfCurve(x, curvesTolerance).IsNullOrEmptyIList()
                                || curves.GetConnectedCurvesOnEndsOfCurve(x, curvesTolerance).Count == 1;
                     }
                     return true;
                 });
            if (notConnectedCurves.IsNotEmpty())
            {
                // Removal uses geometric equality in either direction, not object identity, so
                // every copy of a dangling curve leaves the working list. The caller's
                // notDefinedEdges is replaced only when something dangles.
                curves.RemoveAll(x => notConnectedCurves.Any(nc => nc.AreEqualInAnyDirection(x)));
                notDefinedEdges = notConnectedCurves.ToList();
            }
            //we cant rely fully on PV when finding rigth and top edges
            var edgeNearestPVTop = bp.FindOuterCurveByPriority(curves); 
            if (edgeNearestPVTop == null)
            {
                edgeNearestPVTop = curves.FirstOrDefault();
            }

            if (edgeNearestPVTop == null)
                return loops;
            // FindContourLoop walks connected curves from the start edge, and its result becomes
            // the outer contour at index 0.
            var newLoop = CurvesAnalyzer.FindContourLoop(edgeNearestPVTop, curves, curvesTolerance);
            if (newLoop.IsEmpty())
                return loops;
            // The traced curves are removed using the caller's tolerance, so only curves outside
            // the contour are left for the inner-loop search.
            newLoop.ForEach(x => curves.RemoveAll(c => c.AreEqualInAnyDirection(x, curvesTolerance)));
            // Merging happens after the removal above, which matched the unmerged pieces still in
            // the working list. Only the stored loop holds merged curves.
            if (joinCollinearCurves)
                newLoop = CurveArrayUtils.ConnectecConnectedParallelCurves(newLoop, null, null, null);
            loops.Add(newLoop);
            List<List<Curve>> innerLoops2 = null;
            if (!checkForOnlyOnSideBoundingPlanes)
            {
                // Contour curves that lie on no bounding plane within 0.001 are tried as extra
                // loops. This needs at least two such curves, at least one of which LiesCompletely
                // rejects. Any loops found are added next to the outer loop, so these curves can
                // appear both in the contour and in an inner loop.
                var listForFillRegionLoップ = newLoop.FindAll(x => !bp.LiesOnAnyPlane(x, 0.001));
                if (listForFillRegionLoップ.Count >= 2 && listForFillRegionLoップ.Any(c => !bp.LiesCompletely(c, 0.001)))
                {
                    innerLoops2 = new List<List<Curve>>();
                    FindInnerLoops(bp, listForFillRegionLoップ, ref innerLoops2, joinCollinearCurves, curvesTolerance);
                    if (innerLoops2.IsNotEmpty())
                        if (innerLoops2.Any(x => x.IsNotEmpty()))
                            loops.AddRange(innerLoops2);
                }
            }
            else
            {
                // Same search as the other branch, but the test is made only against the side
                // bounding planes and uses those methods' own tolerance.
                var listForFillRegionLoップ = newLoop.FindAll(x => !bp.LiesOnAnySidePlane(x));
                if (listForFillRegionLoップ.Count >= 2 && listForFillRegionLoップ.Any(c => !bp.LiesCompletelyOnSidePlane(c)))
                {
                    innerLoops2 = new List<List<Curve>>();
                    FindInnerLoops(bp, listForFillRegionLoップ, ref innerLoops2, joinCollinearCurves, curvesTolerance);
                    if (innerLoops2.IsNotEmpty())
                        if (innerLoops2.Any(x => x.IsNotEmpty()))
                            loops.AddRange(innerLoops2);
                }
            }

            // Curves left after the contour was taken are grouped into loops that FindInnerLoops
            // adds straight to the result.
            if (curves.IsNotEmpty())
                FindInnerLoops(bp, curves, ref loops, joinCollinearCurves, curvesTolerance);

            if (notDefinedEdges.IsNotEmpty())
            {
                // Each full circle becomes a one-curve loop and leaves notDefinedEdges, so the
                // checks below see only curves that have endpoints.
                var objListForBounding = notDefinedEdges.FindAll(x => x is Arc && !x.IsBound);
                if (objListForBounding.IsNotEmpty())
                {
                    foreach (var item in objListForBounding)
                    {
                        notDefinedEdges.Remove(item);
                        loops.Add(new List<Curve>() { item });
                    }
                }

                if (notDefinedEdges.IsNotEmpty())
                {
                    // With two or more arcs left, only loops made of exactly two arcs are kept,
                    // such as two half circles. The method then returns at once, so the spline
                    // check below is skipped. When joining is off, FindInnerLoops removes the
                    // loops it finds from notDefinedEdges itself.
                    var detectivesArcNodeDefinedLoop = notDefinedEdges.FindAll(x => x is Arc);
                    if (detectivesArcNodeDefinedLoop.Count > 1)
                    {
                        List<List<Curve>> arcLoops = new();
                        FindInnerLoops(bp, notDefinedEdges, ref arcLoops, joinCollinearCurves, curvesTolerance);
                        if (arcLoops.IsNotEmpty())
                        {
                            foreach (var arcLoop in arcLoops)
                            {
                                if (arcLoop.Count == 2 && arcLoop.All(x => x is Arc))
                                    loops.Add(arcLoop);
                            }
                        }
                        return loops;
                    }

                    // Remaining curves form one extra loop only if there are at least two, they
                    // close within the tolerance, and all of them are Hermite splines. The list
                    // added is the notDefinedEdges object itself, so the caller's ref variable and
                    // this loop share one list.
                    if (notDefinedEdges.IsNotEmpty() && notDefinedEdges.Count > 1)
                    {
                        if (CurveUtils.CheckIfLoopIsClosed(notDefinedEdges, null, curvesTolerance))
                        {
                            if (notDefinedEdges.All(x => x is HermiteSpline))
                                loops.Add(notDefinedEdges);
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return loops;
    }

    /// <summary>
    /// Recursive function to divide Profile to avoid crossing of lines
    ///
    ///provide bounding plane
    ///get first edge that contact with bounding plane
    ///get contour loop by using first time node
    ///remove all edges that connected to loop
    ///while curves.any
    ///find first edge
    ///get contour loop  the list of loops
    ///repeat as above while there is edges which are not divided
    /// </summary>
    /// <param name="bp"></param>
    /// <param name="curves"></param>
    /// <param name="loops"></param>
    public static void FindInnerLoops(
        BoundingPlanes bp
        , List<Curve> curves
        , ref List<List<Curve>> loops
        , bool joinCollinearCurves
        , double curvesTolerance = 0.0001)
    {
        // When merging is on, the list is reassigned locally before any removal. When it is off,
        // the removals further down shrink the caller's list.
        if (joinCollinearCurves)
            curves = CurveArrayUtils.ConnectecConnectedParallelCurves(curves);
        // The fallback start point is picked from all curve endpoints by the right and top
        // bounding-plane normals. It is used only when no curve with exactly one neighbour exists.
        var finishPoint = PointUtils.FindPoint(CurveArrayUtils.GetAllPoints(curves, true, false), bp.Right.Normal, bp.Top.Normal, null);
        // The first curve with exactly one neighbour at its ends is preferred as the start. The
        // connection query runs twice for each curve tested.
        var startCurve = curves.FirstOrDefault(x => curves.GetConnectedCurvesOnEndsOfCurve(x, curvesTolerance).IsNotEmpty()
                                         && curves.GetConnectedCurvesOnEndsOfCurve(x, curvesTolerance).Count == 1);
        if (startCurve == null)
            startCurve = curves.GetCurveByEndPointEqualToPoint(finishPoint, curvesTolerance);
        // Two curves that include an arc and close on each other are taken as a loop without
        // tracing, for example two half arcs of one circle. This ends the recursion for that call.
        if (curves.Count == 2)
        {
            if (curves.Any(x => x is Arc) && CurveUtils.CheckIfLoopIsClosed(curves, null, curvesTolerance))
            {
                loops.Add(curves);
                return;
            }
        }

        var newLoop = CurvesAnalyzer.FindContourLoop(startCurve, curves, curvesTolerance);
        // && binds tighter than ||, so a loop is accepted when it has at least two curves or when
        // it contains any arc. A traced loop made of a single line is rejected; recursion then
        // stops and the remaining curves stay unassigned.
        if (newLoop.IsNotEmpty() && newLoop.Count >= 2 || newLoop.Any(x => x is Arc))
        {
            loops.Add(newLoop);
            // Each accepted loop is taken out of the working set with the tolerance before
            // recursing on what is left. Recursion ends when nothing is left or a trace is
            // rejected.
            newLoop.ForEach(x => curves.RemoveAll(c => c.AreEqualInAnyDirection(x, curvesTolerance)));
            if (curves.IsNotEmpty())
                FindInnerLoops(bp, curves, ref loops, joinCollinearCurves, curvesTolerance);
        }
    }

    /// <summary>
    /// Existing inner loops are dropped, not merged. The new set is exactly the opening loops that
    /// FindInnerOpenings places inside the contour.
    /// </summary>
    public static void AddAnyInsideOpeningLoops(ProfileByVectors profile, List<HostOpening> openings)
    {
        profile.InnerLoops.Clear();
        var filteredOpenings = FindInnerOpenings(profile, openings);
        if (filteredOpenings.IsNotEmpty())
            profile.InnerLoops.AddRange(filteredOpenings.Select(x => x.ProfileCurves).ToList());
    }

    /// <summary>
    /// Keeps openings whose curves are fully inside the outer contour or touch it by an endpoint.
    /// If the test throws, no openings are returned.
    /// </summary>
    public static List<HostOpening> FindInnerOpenings(
        ProfileByVectors profile
        , List<HostOpening> openings)
    {
        try
        {
            return openings.FindAll(x => x.ProfileCurves.IsLoopInsideLoopByCurveInsideCompletelyOrEndPoint(profile.ContourLoop));
        }
        catch
        { }
        return new();
    }

    /// <summary>
    /// Method is to makes profile or several profiles 
    /// of profile which are intersects by openings
    /// </summary>
    /// <param name="profile"></param>
    /// <param name="openings"></param>
    /// <param name="joinConnectedCollinearCurves"></param>
    /// <returns></returns>
    public static List<ProfileByVectors> AnalyzeProfileWithRespectToIntersectingOpenings(
        Document doc
        , ProfileByVectors profile
        , List<HostOpening> openings
        , bool joinConnectedCollinearCurves = false)
    {
        try
        {
            // Only openings that cross a contour curve take part; openings fully inside are
            // handled as inner loops by the caller.
            var filteredOpenings = FindIntersectingHostOpenings(profile, openings);
            if (filteredOpenings.IsNotEmpty())
            {
                List<Curve> allCurves = new List<Curve>();
                filteredOpenings.ForEach(x => allCurves.AddRange(x.ProfileCurves));
                allCurves.AddRange(profile.ContourLoop.Select(x => x).ToList());
                // The opening loops and the contour are pooled and cut at every mutual
                // intersection using the document's short-curve tolerance, so the pieces can then
                // be traced into new contours.
                var dividedLines = CurveArrayUtils.DivideCurvesByIntersections(allCurves, doc.Application.ShortCurveTolerance, doc);
                if (dividedLines.IsNotEmpty())
                {
                    //dividing creates many duplicates
                    dividedLines = CurveArrayUtils.Distinct(dividedLines);
                    // When deduplication leaves the same count as the input, the code treats the
                    // set as not split and falls through to return null.
                    if (dividedLines.IsNotEmpty() && dividedLines.Count != allCurves.Count)
                    {
                        //remove all curves outside profile
                        dividedLines.RemoveAll(c => profile.BP.AllPlanes.Any(p => p.IsCurveInFrontOfPlaneByAnyEndPoint(c, true)));
                        // Pieces lying inside an opening loop, completely or by an endpoint, are
                        // dropped so the holes are cut out of the host.
                        dividedLines.RemoveAll(c => filteredOpenings.Any(loop => CurveArrayUtils.IsCurveInsideLoopCompletelyOrEndPoint(c, loop.ProfileCurves, doc)));
                        // profileLines are the contour curves that lie on opening curves, meaning
                        // edges shared with an opening. They are passed as the second argument
                        // when collinear pieces are merged.
                        var profileLines = profile.ContourLoop.FindCurvesOnCurves(filteredOpenings.Select(x => x.ProfileCurves).ToList());
                        dividedLines = CurveArrayUtils.ConnectecConnectedParallelCurves(dividedLines, profileLines);
                        if (profileLines.IsNotEmpty())
                        {
                            foreach (var opening in filteredOpenings)
                            {
                                var listCurves = profile.ContourLoop.FindCurvesOnCurves(opening.ProfileCurves);
                                if (listCurves.IsNotEmpty())
                                {
                                    // Shared contour pieces are removed only for an opening none
                                    // of whose curves stands in front of any bounding plane, that
                                    // is, an opening that stays within the profile.
                                    if(opening.ProfileCurves.All(c => !profile.BP.AllPlanes.Any(p => p.IsCurveInFrontOfPlaneByAnyEndPoint(c, true))))
                                    {
                                        //The operation is critical, hence we have had to choose the side, 
                                        //in which is better not to touch host profile at all.
                                        dividedLines.RemoveAll(c => listCurves.Any(lc => c.AreEqualInAnyDirection(lc)));
                                    }

                                }
                            }
                        }
                        // Tracing starts at whatever piece is first, with a fixed 0.001 tolerance.
                        // An open first trace ends the whole analysis with null.
                        var newLoop = CurvesAnalyzer.FindContourLoop(dividedLines[0], dividedLines, 0.001);
                        if (newLoop.CheckIfLoopIsClosed())
                        {
                            List<List<Curve>> newLoops = new() { newLoop };
                            dividedLines.RemoveAll(c => newLoop.Any(lc => c.AreEqualInAnyDirection(lc)));
                            // The remaining pieces are peeled into further loops. The split is
                            // accepted only if every piece is used; any leftover gives null.
                            ProcessRemainingCurvesForContours(ref dividedLines, ref newLoops);
                            if (dividedLines.IsNullOrEmptyIList())
                            {
                                List<ProfileByVectors> returnList = new List<ProfileByVectors>();
                                foreach (var cc in newLoops)
                                {
                                    // Each loop is rebuilt with the original plane and vectors,
                                    // and joining is off by default. If one loop fails to rebuild,
                                    // the whole set is discarded and null is returned.
                                    var profileVector = cc.GetProfileByVectors(profile.P, profile.PV,
                                        joinConnectedCollinearCurves);
                                    if (profileVector != null)
                                        returnList.Add(profileVector);
                                    else
                                        return null;
                                }
                                return returnList;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return null;
    }

    /// <summary>
    /// An opening is listed once, at the first contour curve it intersects, because of the break.
    /// If something throws, the openings found up to that point are returned.
    /// </summary>
    public static List<HostOpening> FindIntersectingHostOpenings(ProfileByVectors profile, List<HostOpening> openings)
    {
        List<HostOpening> filteredOpenings = new List<HostOpening>();
        try
        {
            foreach (var item in openings)
            {
                for (int i = 0; i < profile.ContourLoop.Count; i++)
                {
                    var intersectionTypeAndCurveTuples = IntersectionUtils.GetIntersectionPointsAndCurvesWithCurve(
                        item.ProfileCurves, profile.ContourLoop[i], null);

                    if (intersectionTypeAndCurveTuples.IsNotEmpty())
                    {
                        filteredOpenings.Add(item);
                        break;
                    }
                }
            }
        }
        catch
        {
        }
        return filteredOpenings;
    }

    /// <summary>
    /// Peels closed loops off the front of dividedLines until it is empty or a trace fails to
    /// close. Curves that could not be placed stay in dividedLines, and the caller reads them as
    /// failure. An exception stops the peeling without undoing what was already moved.
    /// </summary>
    public static void ProcessRemainingCurvesForContours(ref List<Curve> dividedLines,
        ref List<List<Curve>> loops)
    {
        try
        {
            if (!dividedLines.IsNullOrEmptyIList())
            {

                var newLoop = CurvesAnalyzer.FindContourLoop(dividedLines[0], dividedLines, 0.001);
                if (newLoop.CheckIfLoopIsClosed())
                {
                    loops.Add(newLoop);
                    dividedLines.RemoveAll(c => newLoop.Any(lc => c.AreEqualInAnyDirection(lc)));
                    if (!dividedLines.IsNullOrEmptyIList())
                        ProcessRemainingCurvesForContours(ref dividedLines, ref loops);
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// The model overload changes the side lists in place and returns the same object, so this
    /// assignment keeps the same Profile instance.
    /// </summary>
    public static void MakeCurvesGoToRightAndTop(this ProfileByVectors pbv)
    {
        pbv.Profile = MakeCurvesGoToRightAndTop(pbv.Profile);
    }

    /// <summary>
    /// Each side is ordered against two neighbouring sides, and the order of these steps matters.
    /// Right uses the already reordered left side, bottom uses the new left and the original top,
    /// and top uses both the new left and the new bottom.
    /// </summary>
    public static ProfileCurveModel MakeCurvesGoToRightAndTop(this ProfileCurveModel profile)
    {
        if (profile.LeftSideCurves.IsNotEmpty())
            profile.LeftSideCurves = profile.LeftSideCurves.OrderedAndReversedCurves(profile.BottomCurves, profile.RightSideCurves);
        if (profile.RightSideCurves.IsNotEmpty())
            profile.RightSideCurves = profile.RightSideCurves.OrderedAndReversedCurves(profile.BottomCurves, profile.LeftSideCurves);
        if (profile.BottomCurves.IsNotEmpty())
            profile.BottomCurves = profile.BottomCurves.OrderedAndReversedCurves(profile.LeftSideCurves, profile.TopCurves);
        if (profile.TopCurves.IsNotEmpty())
            profile.TopCurves = profile.TopCurves.OrderedAndReversedCurves(profile.LeftSideCurves, profile.BottomCurves);
        return profile;
    }

    /// <summary>
    /// After reordering, the contour read from its left side gives one contiguous sequence. Each
    /// side then keeps only its curves that match that sequence, in sequence order. Closed inner
    /// loops are treated the same way when asked. The return value reflects only the outer contour.
    /// </summary>
    public static bool MakeCurvesContiguous(ProfileByVectors pbv, bool includeInnerClosedLoop = true)
    {
        MakeCurvesGoToRightAndTop(pbv);
        var contiguosCurves = pbv.ContourLoopStartingFromLeftSide.GetContiguosCurves();
        if (contiguosCurves.IsNotEmpty())
        {
            pbv.LeftSide = ReplaceCurvesByContiguousCurves(pbv.LeftSide, contiguosCurves);
            pbv.RightSide = ReplaceCurvesByContiguousCurves(pbv.RightSide, contiguosCurves);
            pbv.BottomSide = ReplaceCurvesByContiguousCurves(pbv.BottomSide, contiguosCurves);
            pbv.TopSide = ReplaceCurvesByContiguousCurves(pbv.TopSide, contiguosCurves);
        }

        if(includeInnerClosedLoop && pbv.InnerLoops.IsNotEmpty())
        {
            for (int i = 0; i < pbv.InnerLoops.Count; i++)
            {
                if (pbv.InnerLoops[i].CheckIfLoopIsClosed())
                {
                    var innerContiguosCurves = pbv.InnerLoops[i].GetContiguosCurves();
                    if (innerContiguosCurves.IsNotEmpty())
                    {
                        pbv.InnerLoops[i] = ReplaceCurvesByContiguousCurves(pbv.InnerLoops[i], innerContiguosCurves);
                    }
                }
            }
        }
        return contiguosCurves.IsNotEmpty();
    }

    /// <summary>
    /// The result follows the order of contiguousCurves but holds the side's own curve objects,
    /// matched by geometry in either direction. Side curves missing from the sequence are dropped.
    /// Example: side [A, B] with sequence [X, B', Y, A'] gives [B, A]. An empty or null side gives
    /// an empty list.
    /// </summary>
    private static List<Curve> ReplaceCurvesByContiguousCurves(List<Curve> sideCurves, List<Curve> contiguousCurves)
    {
        List<Curve> contiguousCurvesResult = new List<Curve>();
        if (!sideCurves.IsNullOrEmptyIList())
        {
            foreach (var item in contiguousCurves)
            {
                var originalSideCurve = sideCurves.Find(x => x.AreEqualInAnyDirection(item));
                if (originalSideCurve != null)
                    contiguousCurvesResult.Add(originalSideCurve);
            }
        }
        return contiguousCurvesResult;
    }

    /// <summary>
    /// Openings fully inside become inner loops. The rest are checked for crossing the contour, and
    /// if that produces replacement profiles, those are returned instead of the original. Otherwise
    /// a one-item list with the original profile is returned. In both cases the original profile's
    /// InnerLoops were already rewritten.
    /// </summary>
    public static List<ProfileByVectors> EvaluateOpeningsToIncludeOrRemakeProfileToGoInsideByOpening(
        ProfileByVectors profile
        , Document doc
        , List<HostOpening> openings)
    {
        if (openings.IsNotEmpty())
        {
            // Working on a copy lets openings already added as inner loops be removed without
            // touching the caller's list.
            List<HostOpening> openingsForAnalyzing = openings.Select(x => x).ToList();

            AddAnyInsideOpeningLoops(profile, openingsForAnalyzing);
            if (profile.InnerClosedLoops.IsNotEmpty())
            {
                //clean from already profile added ones
                openingsForAnalyzing.RemoveAll(ho => profile.InnerClosedLoops.Any(il => ho.ProfileCurves.AreEqual(il)));
            }

            //analizing loops

            if (openingsForAnalyzing.IsNotEmpty())
            {
                var replacingProfiles = AnalyzeProfileWithRespectToIntersectingOpenings(doc, profile, openingsForAnalyzing);
                if (replacingProfiles.IsNotEmpty())
                {
                    // Every replacement gets its inner loops from the full openings list, and
                    // FindInnerOpenings keeps only those inside its new contour. This happens only
                    // when the original profile had closed inner loops.
                    var orderedOpeningsForReAdding = openings.Select(x => x).ToList();
                    foreach (var pbv in replacingProfiles)
                    {
                        // ParentGuid links pieces to the original only when it was really split
                        // into two or more profiles.
                        if (replacingProfiles.Count > 1)
                            pbv.ParentGuid = profile.GUID;
                        if (profile.InnerClosedLoops.IsNotEmpty())
                        {
                            AddAnyInsideOpeningLoops(pbv, orderedOpeningsForReAdding);
                        }
                    }
                    return replacingProfiles;
                }
            }
        }
        return new List<ProfileByVectors>() { profile };
    }

    /// <summary>
    /// Cuts a profile into regions along split curves that cross its contour. The new profiles are
    /// returned only when every analysed piece ends up in a traced region. Otherwise, or on an
    /// exception, a one-item list with the unchanged profile is returned.
    /// </summary>
    public static List<ProfileByVectors> SplitProfileByCurves(
        ProfileByVectors profile,
        List<Curve> splitCurves,
        Document doc)
    {
        try
        {
            if (!splitCurves.IsNullOrEmptyIList())
            {
                // Split curves that never meet the contour are ignored; if none meet it, the
                // profile is returned unchanged.
                var intersectionCurvesList = splitCurves.FindAll(spc => IntersectionUtils.GetAllIntersectionPointsAndCurvesWithCurve(profile.ContourLoop, spc).Count > 0);
                if (!intersectionCurvesList.IsNullOrEmptyIList())
                {
                    List<Curve> allCurves = new();
                    allCurves.AddRange(intersectionCurvesList.Select(x => x).ToList());
                    allCurves.AddRange(profile.ContourLoop.Select(x => x).ToList());
                    var dividedLines = CurveArrayUtils.DivideCurvesByIntersections(allCurves, doc.Application.ShortCurveTolerance, doc);
                    if (!dividedLines.IsNullOrEmptyIList())
                    {
                        dividedLines = CurveArrayUtils.Distinct(dividedLines);
                        if (!dividedLines.IsNullOrEmptyIList())
                        {
                            // Pieces lying on the original contour are kept apart from the
                            // split-curve pieces. They are needed again when the regions are
                            // assembled.
                            var dividedProfileLines = dividedLines.FindAll(l => profile.ContourLoop.Any(pc => l.IsOnCurve(pc, 0.001)));
                            dividedLines.RemoveAll(c => dividedProfileLines.Any(x => c.AreEqualInAnyDirection(x)));
                            if (!dividedLines.IsNullOrEmptyIList())
                            {
                                // Split pieces that stand in front of any bounding plane by an
                                // endpoint lie outside the profile and are discarded.
                                dividedLines.RemoveAll(c => profile.BP.AllPlanes.Any(p => p.IsCurveInFrontOfPlaneByAnyEndPoint(c, true)));

                                // Lines that start on the contour and end inside it are dead ends.
                                // Each is removed and comes back only if it can be lengthened to
                                // its nearest contour intersection.
                                var curvesByOnePoint = dividedLines.FindAll(c =>
                                       CurveArrayUtils.IsInsideLoopByOneEndPointOnLoop(c, profile.ContourLoop)
                                       && c is Line);
                                if (!curvesByOnePoint.IsNullOrEmptyIList())
                                {
                                    dividedLines.RemoveAll(c => curvesByOnePoint.Any(x => c.AreEqualInAnyDirection(x)));
                                    foreach (var c1 in curvesByOnePoint)
                                    {
                                        XYZ pointOfCurve = null;
                                        var intersectionPoint = CurveArrayUtils.GetNearestIntersectingPointForPointInsideLoopByCurveBeingInsideWithOneEndPointOnLoop(c1, profile.ContourLoop, ref pointOfCurve);
                                        if (pointOfCurve != null && intersectionPoint != null)
                                        {
                                            var point1Projected = profile.LeftToRightLine.GetPointProjected(pointOfCurve);
                                            var point2Projected = profile.LeftToRightLine.GetPointProjected(intersectionPoint);
                                            if (point1Projected != null && point2Projected != null)
                                            {
                                                // The gap is measured after both points are
                                                // projected onto LeftToRightLine, and it may be at
                                                // most half that line's length. Example: for a
                                                // length of 10, a gap of 4 lengthens the line, while
                                                // a gap of 6 leaves it out.
                                                if (point1Projected.DistanceTo(point2Projected)
                                                        <= profile.LeftToRightLine.ApproximateLength / 2)
                                                {
                                                    var newLine = (c1 as Line).LengthenLineToPoint(intersectionPoint);
                                                    if (newLine != null)
                                                        dividedLines.Add(newLine);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Only pieces whose endpoints place them inside the contour remain
                                // as internal split lines.
                                dividedLines.RemoveAll(c => !CurveArrayUtils.IsCurveIsInsideLoopByEndPoints(c, profile.ContourLoop));
                                if (!dividedLines.IsNullOrEmptyIList())
                                {
                                    // Internal split lines and contour pieces are merged, cut at
                                    // intersections again and deduplicated, so every junction
                                    // becomes a shared endpoint for tracing.
                                    List<Curve> allCurvesForAnlyze = dividedLines.Select(x => x).ToList();
                                    allCurvesForAnlyze.AddRange(dividedProfileLines);
                                    allCurvesForAnlyze = CurveArrayUtils.ConnectecConnectedParallelCurves(allCurvesForAnlyze);
                                    allCurvesForAnlyze = CurveArrayUtils.DivideCurvesByIntersections(allCurvesForAnlyze, doc.Application.ShortCurveTolerance, doc);
                                    allCurvesForAnlyze = CurveArrayUtils.Distinct(allCurvesForAnlyze);

                                    List<ProfileByVectors> newContours = new List<ProfileByVectors>();

                                    FindAllPossibleProfilesByGoingToMaxAngleInJunctions(
                                                ref allCurvesForAnlyze
                                                , dividedLines
                                                , profile.P
                                                , profile.PV
                                                , ref newContours
                                                , doc);

                                    // The tracer removes every curve it used. Anything left means
                                    // part of the network was not enclosed, so the split is
                                    // abandoned.
                                    if (allCurvesForAnlyze.IsNullOrEmptyIList())
                                    {
                                        return newContours;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {

        }
        return new() { profile };
    }

    /// <summary>
    /// Traces regions one at a time and recurses on what is left. Recursion stops when the list is
    /// empty or holds only internal split lines, or when a trace does not close; in that last case
    /// the leftovers signal failure to the caller. startCurve applies only to the first call, since
    /// the recursive call does not pass it.
    /// </summary>
    public static void FindAllPossibleProfilesByGoingToMaxAngleInJunctions(
        ref List<Curve> allCurvesForAnlyze
        , List<Curve> internalSplitLines
        , Plane p
        , PositionVectors pV
        , ref List<ProfileByVectors> newContours
        , Document doc
        , Curve startCurve = null)
    {
        if (allCurvesForAnlyze.IsNotEmpty()
                && !allCurvesForAnlyze.All(x => internalSplitLines.Any(sp => x.AreEqualInAnyDirection(sp))))
        {
            // Curves are ordered along the top vector, and tracing starts from the first one
            // unless a start curve was given.
            allCurvesForAnlyze = CurveArrayUtils.OrderCurvesByDirection(allCurvesForAnlyze, pV.Top, false);
            Curve firstCurve = allCurvesForAnlyze[0];
            if (startCurve != null)
                firstCurve = startCurve;

            List<Curve> newLoop = new() { firstCurve };
            // The walk starts at the first curve's end 1 and must come back to its end 0 to form a
            // loop.
            CollectLinesInLoopByGoingToMaxAngle(p.Normal, allCurvesForAnlyze
                , firstCurve, firstCurve.GetEndPoint(1), newLoop
                , firstCurve.GetEndPoint(0), doc);

            if (newLoop.CheckIfLoopIsClosed())
            {
                var model = newLoop.Select(x => x).ToList().GetProfileByVectors(p, pV, false);
                if (model != null)
                    newContours.Add(model);
                // Internal split lines stay in the list because the region on their other side
                // still needs them. Contour pieces belong to one region only and are removed.
                allCurvesForAnlyze.RemoveAll(c => newLoop.Any(lc => c.AreEqualInAnyDirection(lc))
                                            && !internalSplitLines.Any(lc => c.AreEqualInAnyDirection(lc)));

                if (!allCurvesForAnlyze.IsNullOrEmptyIList())
                {
                    var tmp = allCurvesForAnlyze.Select(c => c).ToList();
                    // Curves left with fewer than two neighbours cannot close a loop. Example: a
                    // rectangle cut by one line loses both halves' contour pieces, and the lone
                    // split line then has no neighbours, so it goes here and the list empties.
                    allCurvesForAnlyze.RemoveAll(x => tmp.GetConnectedCurvesOnEndsOfCurve(x).IsNullOrEmptyIList()
                    || tmp.GetConnectedCurvesOnEndsOfCurve(x).Count == 1);
                }
                FindAllPossibleProfilesByGoingToMaxAngleInJunctions(
                            ref allCurvesForAnlyze
                            , internalSplitLines
                            , p
                            , pV
                            , ref newContours
                            , doc);
            }
        }
    }

    /// <summary>
    /// Extends profileCurves one curve per call from analyzePoint, until it reaches finishOnPoint
    /// or no candidate is left. Candidates are curves ending at the point, other than the current
    /// curve and curves already collected. The recursion is as deep as the loop is long, and the
    /// document argument is not used in the walk.
    /// </summary>
    private static void CollectLinesInLoopByGoingToMaxAngle(
        XYZ planeNormal
        , List<Curve> allCurves
        , Curve currentCurve
        , XYZ analyzePoint
        , List<Curve> profileCurves
        , XYZ finishOnPoint
        , Document doc)
    {
        var curvesList = allCurves.GetCurvesWithEndPoint(analyzePoint);
        if (!curvesList.IsNullOrEmptyIList())
        {
            curvesList.RemoveAll(x => x.IsCurvesEqual(currentCurve));
        }

        if (!curvesList.IsNullOrEmptyIList())
        {
            curvesList.RemoveAll(x => profileCurves.Any(c => c.IsCurvesEqual(x)));
        }

        if (!curvesList.IsNullOrEmptyIList())
        {
            // The reference direction is taken from the current curve at the junction. Candidates
            // are compared against it with Revit's AngleOnPlaneTo about the plane normal, which
            // gives counter-clockwise angles from 0 to 2π.
            XYZ vectorForComparision = currentCurve.GetVectorFromPoint(analyzePoint);
            Curve maxAngleCurve = null;
            if (curvesList.Count > 1)
            {
                // Получение противоположного направления
                curvesList.RemoveAll(x => x.GetVectorFromPoint(analyzePoint).IsTwoPointsEqualByDoubleComparison(vectorForComparision.Negate()));
                if (curvesList.Count > 1)
                {
                    double currentAngle = double.MinValue;
                    foreach (var c in curvesList)
                    {
                        double angle = vectorForComparision.AngleOnPlaneTo(c.GetVectorFromPoint(analyzePoint), planeNormal);
                        // IsMoreOrEqual lets a later candidate with the same angle replace an
                        // earlier one, so ties go to the last curve in the list.
                        if (angle.IsMoreOrEqual(currentAngle))
                        {
                            currentAngle = angle;
                            maxAngleCurve = c;
                        }
                    }
                }
                else
                    maxAngleCurve = curvesList[0];
            }
            else
                maxAngleCurve = curvesList[0];
            if (maxAngleCurve != null)
            {
                profileCurves.Add(maxAngleCurve);
                // The walk continues from the chosen curve's far end, whichever end that is,
                // because curves may be stored in either direction.
                var newAnalyzePoint = maxAngleCurve.GetEndPoint(0).IsTwoPointsEqualByDoubleComparison(analyzePoint) ? maxAngleCurve.GetEndPoint(1) : maxAngleCurve.GetEndPoint(0);
                if (!finishOnPoint.IsTwoPointsEqualByDoubleComparison(newAnalyzePoint))
                {
                    CollectLinesInLoopByGoingToMaxAngle(planeNormal, allCurves
                                , maxAngleCurve, newAnalyzePoint
                                , profileCurves, finishOnPoint, doc);
                }
            }
        }
    }

    /// <summary>
    /// All curves of both profiles are cut at intersections, so shared edges split into matching
    /// pieces. RemoveCurvesWithDuplicates then handles the repeated pieces before the set is
    /// rebuilt with profile1's plane and vectors. Null is returned if the rebuild fails or anything
    /// throws.
    /// </summary>
    public static ProfileByVectors JoinProfilesByCommonLines(ProfileByVectors profile1, ProfileByVectors profile2, double curvesTolerance = 0.0001)
    {
        ProfileByVectors pbv = null;
        try
        {
            List<Curve> allCurves = new();
            allCurves.AddRange(profile1.AllProfileCurves);
            allCurves.AddRange(profile2.AllProfileCurves);
            pbv = CurveArrayUtils.DivideCurvesByIntersections(allCurves, curvesTolerance)
                .RemoveCurvesWithDuplicates(curvesTolerance).GetProfileByVectors(profile1.P, profile1.PV, false, null, false, curvesTolerance);
            if (pbv != null)
                pbv.ConnectCurvesIfPossible();
        }
        catch
        {
        }
        return pbv;
    }

    /// <summary>
    /// Each profile is first stretched to the given plane, which closes the gap between them. The
    /// two curve sets are then cut, deduplicated, stripped of overlapping and unconnected curves,
    /// and rebuilt with profile1's plane and vectors. If either stretch gives nothing, the result
    /// is null.
    /// </summary>
    public static ProfileByVectors JoinProfilesWithGapToPlaneBetween(ProfileByVectors profile1,
        ProfileByVectors profile2,
        Plane plane,
        double shortCurveTolerance,
        DocumentContainer docH)
    {
        ProfileByVectors pbv = null;
        try
        {
            List<Curve> generationPlaneLoop1 = LengthenProfileCurvesToNewSidePlane(profile1, plane, shortCurveTolerance, docH);
            List<Curve> generationPlaneLoop2 = LengthenProfileCurvesToNewSidePlane(profile2, plane, shortCurveTolerance, docH);
            if (!generationPlaneLoop1.IsNullOrEmptyIList() && !generationPlaneLoop2.IsNullOrEmptyIList())
            {
                List<Curve> allCurves = new();
                allCurves.AddRange(generationPlaneLoop1);
                allCurves.AddRange(generationPlaneLoop2);
                pbv = allCurves.DivideCurvesByIntersections(shortCurveTolerance)
                         .RemoveCurvesWithDuplicates(shortCurveTolerance)
                         .RemoveCurvesIfAnyCurveTwoCurvesLieOneOnAnother(shortCurveTolerance)
                        .RemoveAllNotConnectedCurves(shortCurveTolerance)
                         .GetProfileByVectors(profile1.P, profile1.PV, false, null, false, shortCurveTolerance);
                if (pbv != null)
                {
                    pbv.ConnectCurvesIfPossible();
                }
            }
        }
        catch (Exception)
        {
        }
        return pbv;
    }

    /// <summary>
    /// Moves the profile side that faces the given plane onto that plane. It finds the nearest
    /// parallel bounding plane, extends every curve touching it to the target plane, and projects
    /// the edges lying on it across. It returns null when no parallel plane is found or an adjacent
    /// side is missing. A zero distance returns the profile's curves as they are.
    /// </summary>
    private static List<Curve> LengthenProfileCurvesToNewSidePlane(ProfileByVectors profile1,
        Plane plane,
        double shortCurveTolerance,
        DocumentContainer docH)
    {
        List<Curve> generationPlaneLoop = null;
        try
        {
            BoundingPlanePosition curvePlanePosition = BoundingPlanePosition.None;
            var nearestBoundingPlane = profile1.BP.FindNearestParallelPlaneToPlane(plane, ref curvePlanePosition);
            if (curvePlanePosition != BoundingPlanePosition.None)
            {
                var sideCurves = profile1.GetSideCurvesByBoundingPosition(curvePlanePosition);
                var sideCurvesOnPlane = sideCurves.FindAll(c => nearestBoundingPlane.IsOnPlane(c, shortCurveTolerance));
                if (Utilities.Extensions.DoubleExtensionMethods.IsDoubleEqual(nearestBoundingPlane.DistanceTo(plane), 0))
                {
                    generationPlaneLoop = profile1.AllProfileCurves;
                }
                else
                {
                    List<Curve> allCurves = profile1.AllProfileCurves;
                    allCurves.RemoveAll(c => sideCurvesOnPlane.Any(c1 => c.AreEqualInAnyDirection(c1)));
                    BoundingPlanePosition cbpp1 = BoundingPlanePosition.None;
                    BoundingPlanePosition cbpp2 = BoundingPlanePosition.None;
                    // The two sides next to the facing side hold the curves that have to grow
                    // toward the target plane.
                    profile1.GetBoundingSidesForBoundingPosition(
                        curvePlanePosition,
                        ref cbpp1,
                        ref cbpp2);
                    var bpSecondSide = profile1.BP.FindPlaneByBoundingPosition(cbpp1);
                    var bpThirdSide = profile1.BP.FindPlaneByBoundingPosition(cbpp2);
                    if (cbpp1 != BoundingPlanePosition.None && cbpp2 != BoundingPlanePosition.None)
                    {
                        sideCurves.RemoveAll(c => sideCurvesOnPlane.Any(c1 => c.AreEqualInAnyDirection(c1)));
                        var lengthenSideCurves1 = profile1.GetSideCurvesByBoundingPosition(cbpp1);
                        lengthenSideCurves1 = lengthenSideCurves1.FindAll(c =>
                            nearestBoundingPlane.IsOnPlane(c.GetEndPoint(0), 0.0001)
                            || nearestBoundingPlane.IsOnPlane(c.GetEndPoint(1), 0.0001));
                        var lengthenSideCurves2 = profile1.GetSideCurvesByBoundingPosition(cbpp2);
                        lengthenSideCurves2 = lengthenSideCurves2.FindAll(c =>
                            nearestBoundingPlane.IsOnPlane(c.GetEndPoint(0), 0.0001)
                            || nearestBoundingPlane.IsOnPlane(c.GetEndPoint(1), 0.0001));

                        List<Curve> curvesForLenghtening = new();
                        // Curves that touch the near bounding plane at an endpoint, from the
                        // facing side and both adjacent sides, are swapped for versions extended
                        // to the target plane.
                        curvesForLenghtening.AddRange(sideCurves.FindAll(c =>
                            nearestBoundingPlane.IsOnPlane(c.GetEndPoint(0), 0.0001)
                            || nearestBoundingPlane.IsOnPlane(c.GetEndPoint(1), 0.0001)));
                        curvesForLenghtening.AddRange(lengthenSideCurves1);
                        curvesForLenghtening.AddRange(lengthenSideCurves2);

                        allCurves.RemoveAll(c => curvesForLenghtening.Any(c1 => c.AreEqualInAnyDirection(c1)));

                        /* elongation rates to new side plane */
                        List<Tuple<Curve, Curve>> extendedCurvesOnPlane = new();
                        foreach (var curveForLenghtening in curvesForLenghtening)
                        {
                           {
                                var extendedCurve = curveForLenghtening.ExtendCurveToPlane(plane);
                                if (extendedCurve != null)
                                {
                                    allCurves.Add(extendedCurve);
                                    var curveOnPlane = sideCurvesOnPlane.Find(x => x.GetConnectionPoint(curveForLenghtening) != null);
                                    if (curveOnPlane != null)
                                    {
                                        if (curveOnPlane.GetConnectionPoint(curveForLenghtening) != null)
                                        {
                                            var endPoint = extendedCurve.EndPoints().Find(x => plane.IsOnPlane(x, 0.0001));
                                            if (endPoint != null)
                                            {
                                                // The moved edge is stretched to a plane through the
                                                // extended curve's end on the target plane, with
                                                // that plane's normal always taken from the first
                                                // adjacent side.
                                                var planeForLenghteningProjection = endPoint.NewPlane(bpSecondSide.Normal);
                                                var curveForLenghteningProjection = plane.Project(curveOnPlane);
                                                // An edge joined to two extended curves is stretched
                                                // twice. The second stretch starts from the first
                                                // result, and the older entry is replaced, so each
                                                // edge keeps one cumulative result.
                                                if (extendedCurvesOnPlane.Any(ex => ex.Item1.AreEqualInAnyDirection(curveOnPlane)))
                                                {
                                                    curveForLenghteningProjection = extendedCurvesOnPlane.Find(ex => ex.Item1.AreEqualInAnyDirection(curveOnPlane)).Item2;
                                                    extendedCurvesOnPlane.RemoveAll(ex => ex.Item1.AreEqualInAnyDirection(curveOnPlane));
                                                }
                                                var extendedCurveOnPlane =
                                                        curveForLenghteningProjection.ExtendCurveToPlane(planeForLenghteningProjection);
                                                if (extendedCurveOnPlane != null)
                                                {
                                                    extendedCurvesOnPlane.Add(new Tuple<Curve, Curve>(curveOnPlane, extendedCurveOnPlane));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        extendedCurvesOnPlane.ForEach(ex => allCurves.Add(ex.Item2));
                        sideCurvesOnPlane.RemoveAll(x => extendedCurvesOnPlane.Any(e => e.Item1.AreEqual(x))); /* these all curves have been divided already when a bit above they were extended  */

                        // Edges on the near plane that no extended curve touched are only
                        // projected onto the target plane.
                        foreach (var curveOnPlane in sideCurvesOnPlane)
                        {
                            var dividedCurveOnPlane = plane.Project(curveOnPlane);
                            if (dividedCurveOnPlane != null)
                            {
                                allCurves.Add(dividedCurveOnPlane);
                            }
                        }
                        generationPlaneLoop = allCurves;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return generationPlaneLoop;
    }

    /// <summary>
    /// Only faces whose normal equals pv.N and that lie on plane p within 0.0001 are used, so faces
    /// pointing the opposite way are skipped. Each face's edges may yield several profiles, and all
    /// are gathered into one list.
    /// </summary>
    public static List<ProfileByVectors> GetPosibleProfilesFromSolid(
        this Solid solid, Plane p, PositionVectors pv, double shortCurveTolerance
        , bool checkForOnlyOnSideBoundingPlanes = false
        , Document doc = null)
    {
        List<ProfileByVectors> allPosibleProfiles = new List<ProfileByVectors>();
        try
        {
            var faces = solid.GetFaces().FindAll(x => x.GetNormal().AreEqual(pv.N)
                                                && p.IsOnPlane(x, 0.0001));
            if (faces.IsEmpty())
                return allPosibleProfiles;
            foreach (var face in faces)
            {
                var extractedProfiles = face.GetEdgesAsCurves().ToList().ExtractPossibleProfiles(p, pv, checkForOnlyOnSideBoundingPlanes, doc);
                if (extractedProfiles.IsNotEmpty())
                {
                    allPosibleProfiles.AddRange(extractedProfiles);
                }
            }
        }
        catch (Exception)
        {
        }
        return allPosibleProfiles;
    }

    /// <summary>
    /// Builds one profile from the curves with joining on. Inner loops that share no curve with the
    /// profile's contour face are turned into separate profiles. These come first in the result and
    /// the outer profile is added last. If the outer build fails, the list is empty.
    /// </summary>
    public static List<ProfileByVectors> ExtractPossibleProfiles(this List<Curve> curves
        , Plane p, PositionVectors pv
        , bool checkForOnlyOnSideBoundingPlanes = false
        , Document doc = null)
    {
        List<ProfileByVectors> allPosibleProfiles = new List<ProfileByVectors>();
        try
        {
            var profileByVectors = curves.GetProfileByVectors(p, pv
                , true, null
                , checkForOnlyOnSideBoundingPlanes
                , 0.0001);
            if (profileByVectors != null)
            {
                if (!profileByVectors.InnerLoops.IsNullOrEmptyIList())
                {
                    var planarFace = profileByVectors.GetFaceForContour(false, doc);
                    if (planarFace != null)
                    {
                        for (int i = 0; i < profileByVectors.InnerLoops.Count; i++)
                        {
                            if (!profileByVectors.InnerLoops[i].Any(c => planarFace.IsOnFace(c)))
                            {
                                var innerProfileByVectors = profileByVectors.InnerLoops[i]
                                    .GetProfileByVectors(p, pv, true, null
                                    , checkForOnlyOnSideBoundingPlanes
                                    , 0.0001);
                                if (innerProfileByVectors != null)
                                {
                                    allPosibleProfiles.Add(innerProfileByVectors);
                                    // After RemoveAt, the next loop shifts into index i, and i--
                                    // makes it the next one checked. Inner loops that fail to
                                    // build stay in InnerLoops.
                                    profileByVectors.InnerLoops.RemoveAt(i); //we need to remove any matches between loops
                                    i--;
                                }
                            }
                        }
                    }
                }
                allPosibleProfiles.Add(profileByVectors);

            }
        }
        catch (Exception)
        {
        }
        return allPosibleProfiles;
    }
}
