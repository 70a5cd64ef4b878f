/*
 * Builds a list of closed loops on a planar face, each paired with a polygon laid out in the
 * face's X and Y vectors, and then answers which loop holds a given point. Analyze must run before
 * the lookups. It adds, in order, the face's inner loops, then (only when there are no sweeps or
 * reveals) top/bottom, left, right and corner cut-out loops, and last any door loops not already
 * covered. Corner cut-outs come from opening curves projected onto the face plane. A
 * caller-supplied callback can swap in new frame profiles once side cut-outs are known. Both
 * lookup methods scan the shared _closedLoopsOfFace list in insertion order, so the earliest
 * matching loop wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Profile;

/// <summary>
/// Takes a face and divides it by the openings.
/// </summary>
public class FaceClosedLoopsAnalyzer
{
    /// <summary>
    /// Only stores the inputs; no geometry is read until Analyze runs. Face and Vectors can still
    /// be replaced through their setters, and Analyze uses whatever they hold at call time.
    /// </summary>
    public FaceClosedLoopsAnalyzer(PlanarFace face, FrameVectors frameVectors, bool hasSweepsOrReveals)
    {
        _hasSweepsOrReveals = hasSweepsOrReveals;
        try
        {
            _face = face;
            _frameVectors = frameVectors;
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers see every loop Analyze appends. Nothing
    /// in this class clears it, so each further Analyze call appends to the earlier results.
    /// </summary>
    public List<Tuple<SimpleProfileModel, AcPolygon>> ClosedLoopsOfFace => _closedLoopsOfFace;

    public PlanarFace Face
    {
        get => _face;
        set => _face = value;
    }

    public FrameVectors Vectors
    {
        get => _frameVectors;
        set => _frameVectors = value;
    }

    protected PlanarFace _face;

    /// <summary>
    /// Set by Analyze from the face and the frame vectors; its top and bottom curves filter mixed
    /// cut-outs, and it seeds the door-loop search.
    /// </summary>
    protected ProfileCurveModel faceProfileModel;

    protected FrameVectors _frameVectors;

    protected List<Tuple<SimpleProfileModel, AcPolygon>> _closedLoopsOfFace = new();

    private bool _hasSweepsOrReveals;

    /// <summary>
    /// frameProfileModel supplies the left, right, top and bottom frame boundaries.
    /// frameWithOpeningsProfileModel supplies the curves searched for cut-outs. The callback
    /// receives all detected side and top/bottom cut-out loops; a non-null result replaces both the
    /// boundaries and the searched curves before the corner search.
    /// </summary>
    public virtual void Analyze(ProfileCurveModel frameProfileModel,
        bool allowCornerAndSideCutOutAnalysis,
        ProfileCurveModel frameWithOpeningsProfileModel,
        Func<IEnumerable<List<Curve>>,
            Tuple<ProfileCurveModel, ProfileCurveModel>> sideCutOutOpeningsDetectedRecalulateFrameProfileIfNeeded)
    {
        try
        {
            // With no face, the list stays as it was and nothing else runs.
            if (_face != null)
            {
                // Inner loops go in first, so a point inside an opening resolves to that opening
                // before any cut-out or door loop.
                foreach (var closedLoop in BaseProfileManager.CalculateInnerLoopsFromFace(_face))
                {
                    _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(
                        new SimpleProfileModel(closedLoop, "SimpleClosedLoop"),
                        new AcPolygon(closedLoop, _face.XVector, _face.YVector)));
                }

                // curveArray is an out value here but is reassigned later from the callback
                // result, so it is only meaningful in that branch.
                faceProfileModel = ProfileCurveUtils
                    .GetFaceProfileModel(_face, _frameVectors.LeftToRight, _frameVectors.BottomToTop,
                        out var curveArray, true);
                // The curves come out in the same continuous order a CurveArray would hold. Later
                // corner and side searches depend on that order, which is why a reversed copy is
                // also built.
                var allCurvesWithOpenings = frameWithOpeningsProfileModel.GetAllCurvesInContiniousManerLikeInCurveArray()
                    .ConvertToArray();
                try
                {
                    if (!_hasSweepsOrReveals)
                    {
                        // All curves are projected onto the face plane first, so the 0.0001
                        // equality checks compare curves lying in one plane.
                        var facePlane = PlaneUtils.NewPlane(_face.GetNormal(), _face.Origin);
                        var allCurves = allCurvesWithOpenings.ToList()
                            .Select(x => ProjectionUtils.CurveProjectionOnPlane(x, facePlane)).ToList();
                        var bottomCurvesProjected = faceProfileModel.BottomCurves
                            .Select(x => ProjectionUtils.CurveProjectionOnPlane(x, facePlane)).ToList();
                        var topCurvesProjected = faceProfileModel.TopCurves
                            .Select(x => ProjectionUtils.CurveProjectionOnPlane(x, facePlane)).ToList();

                        // A reversed copy lets the corner search walk the profile in both
                        // directions; both lists hold the same curves.
                        var allCurvesReversed = allCurves.ToList();

                        allCurvesReversed.Reverse();

                        // Each corner needs both a top and a bottom plane on its side, so all four
                        // planes are produced together with the two side curves.
                        GetBoundariesOfFrameProfile(frameProfileModel, facePlane, out var leftSide, out var rightSide,
                            out var topLeftPlane, out var bottomLeftPlane, out var topRightPlane,
                            out var bottomRightPlane);
                        var sideCutOutAnalyzer = new SideCutOutAnalyzer();
                        var leftSideCutOuts =
                            sideCutOutAnalyzer.CalculateSideCutOutLoops(allCurves, leftSide, _frameVectors.BottomToTop);
                        var rightSideCutOuts =
                            sideCutOutAnalyzer.CalculateSideCutOutLoops(allCurves, rightSide,
                                _frameVectors.BottomToTop);

                        var leftRightSideCutOuts = leftSideCutOuts.Concat(rightSideCutOuts).ToList();
                        // The callback is true only when no curve of any left/right loop, and no
                        // curve of the top/bottom loops found so far, lies on the unbounded line
                        // of the cutting curve. A cutting curve already used by another loop is
                        // reported false.
                        var topBottomPlateCutOuts = sideCutOutAnalyzer.CalculateTopBottomCutOutLoops(allCurves,
                            _frameVectors.BottomToTop,
                            (cuttingCurve, topBottomCutOuts) =>
                                IsCurveAlreadyMadeACutOut(cuttingCurve, leftRightSideCutOuts, topBottomCutOuts));
                        // Drops loops that touch both a top plate curve and a bottom plate curve
                        // before they are recorded or passed on.
                        topBottomPlateCutOuts =
                            DoNotAllowCutOutsWhichAreMixedTopBottomPlates(topBottomPlateCutOuts,
                                bottomCurvesProjected, topCurvesProjected);

                        // leftRightSideCutOuts was made with ToList, so adding here leaves
                        // leftSideCutOuts unchanged. The combined list is what the callback
                        // receives.
                        leftRightSideCutOuts.AddRange(topBottomPlateCutOuts);

                        // Top/bottom loops are appended before the left and right ones, so point
                        // lookups check them first.
                        foreach (var sideLoopCurvesList in topBottomPlateCutOuts)
                        {
                            var sideLoop = new SimpleProfileModel(sideLoopCurvesList,
                                "LeftSideCutOutOpeningTopBottomSideCutOutOpening");
                            _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(sideLoop,
                                new AcPolygon(sideLoopCurvesList, _face.XVector, _face.YVector)));
                        }

                        foreach (var sideLoopCurvesList in leftSideCutOuts)
                        {
                            var sideLoop = new SimpleProfileModel(sideLoopCurvesList, "LeftSideCutOutOpening");
                            _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(sideLoop,
                                new AcPolygon(sideLoopCurvesList, _face.XVector, _face.YVector)));
                        }

                        foreach (var sideLoopCurvesList in rightSideCutOuts)
                        {
                            var sideLoop = new SimpleProfileModel(sideLoopCurvesList, "RightSideCutOutOpening");
                            _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(sideLoop,
                                new AcPolygon(sideLoopCurvesList, _face.XVector, _face.YVector)));
                        }

                        // Item1 is used as the new frame profile for the boundaries. Item2 gives
                        // the curves that replace allCurves and its reversed copy.
                        var sideCutOutOpenings = sideCutOutOpeningsDetectedRecalulateFrameProfileIfNeeded(
                            leftRightSideCutOuts);

                        if (sideCutOutOpenings != null)
                        {
                            GetBoundariesOfFrameProfile(sideCutOutOpenings.Item1, facePlane, out leftSide,
                                out rightSide, out topLeftPlane, out bottomLeftPlane, out topRightPlane,
                                out bottomRightPlane);
                            curveArray = sideCutOutOpenings.Item2.GetAllCurvesInContiniousManerLikeInCurveArray()
                                .ConvertToArray();
                            allCurves = curveArray.ToList().Select(x => ProjectionUtils.CurveProjectionOnPlane(x,
                                facePlane)).ToList();
                            allCurvesReversed = allCurves.ToList();
                            allCurvesReversed.Reverse();
                        }

                        // Runs after the callback, so corners are found against the recalculated
                        // boundaries when the callback supplied them.
                        AnalyzeCornerOpenings(allCurves, allCurvesReversed, leftSide, rightSide, topLeftPlane,
                            bottomLeftPlane, topRightPlane, bottomRightPlane);
                    }
                }
                catch
                {
                    throw;
                }

                // A door loop is skipped only when every one of its curves equals, in either
                // direction within 0.0001, some curve of some existing loop. For example, a
                // three-curve door loop with two curves shared with a side cut-out and one
                // unmatched curve is still added.
                foreach (var closedLoopCurves in ProfileCurveUtils
                             .CalculateDoorVirtualClosedLoops(faceProfileModel, _frameVectors.BottomToTop, true))
                {
                    if (!closedLoopCurves.All(loopCurve => _closedLoopsOfFace.Any(sideLoop =>
                            sideLoop.Item1.Profile.Any(sideLoopCurve => loopCurve.AreEqualInAnyDirection(
                                sideLoopCurve, 0.0001)))))
                    {
                        _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(
                            new SimpleProfileModel(closedLoopCurves, "DoorLoop"),
                            new AcPolygon(closedLoopCurves, _face.XVector, _face.YVector)));
                    }
                }
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Removes in place and returns the same list. A loop is dropped only when at least one of its
    /// curves matches a top curve and at least one matches a bottom curve. For example, a loop
    /// holding bottom curve B1 and top curve T2 is removed, while a loop touching only B1 is kept.
    /// </summary>
    private List<List<Curve>> DoNotAllowCutOutsWhichAreMixedTopBottomPlates(List<List<Curve>> topBottomPlateCutOuts,
        List<Curve> allBottomCurves,
        List<Curve> allTopCurves)
    {
        // An exception in the filter leaves the list as far as RemoveAll had taken it, and that
        // list is returned.
        try
        {
            topBottomPlateCutOuts.RemoveAll(cutOut =>
            {
                var bottomCut = false;
                var topCut = false;
                foreach (var curve in cutOut)
                {
                    bottomCut = bottomCut || allBottomCurves.Any(bc => curve.AreEqualInAnyDirection(bc, 0.0001));
                    topCut = topCut || allTopCurves.Any(tc => curve.AreEqualInAnyDirection(tc, 0.0001));
                }

                return topCut && bottomCut;
            });
        }
        catch
        {
            // ignored
        }

        return topBottomPlateCutOuts;
    }

    /// <summary>
    /// Returns true when neither list contains a loop with a curve lying on the cutting curve's
    /// infinite line. Otherwise it returns false.
    /// </summary>
    private bool IsCurveAlreadyMadeACutOut(Curve cuttingCurve, List<List<Curve>> leftRightSideCutOuts,
        List<List<Curve>> topBottomCutOuts)
    {
        // Unbounding the cutting curve makes an existing loop edge match even when it is shorter
        // than, or offset along, the cutting curve but on the same line.
        var cuttingCurveUnbound = CurveUtils.MakeUnbound(cuttingCurve);
        return !leftRightSideCutOuts.Any(loop =>
                   loop.Any(curve => IntersectionUtils.IsCurvesSubsetOrEqual(curve, cuttingCurveUnbound)))
               && !topBottomCutOuts.Any(loop =>
                   loop.Any(curve => IntersectionUtils.IsCurvesSubsetOrEqual(curve, cuttingCurveUnbound)));
    }

    /// <summary>
    /// Only the first left and the first right frame curve are taken as side boundaries, projected
    /// onto the face plane.
    /// </summary>
    private void GetBoundariesOfFrameProfile(ProfileCurveModel frameProfileModel, Plane plane, out Curve leftSide,
        out Curve rightSide, out Plane topLeftPlane, out Plane bottomLeftPlane, out Plane topRightPlane,
        out Plane bottomRightPlane)
    {
        leftSide = ProjectionUtils
            .CurveProjectionOnPlane(frameProfileModel.LeftSideCurves.FirstOrDefault(), plane);
        rightSide = ProjectionUtils.CurveProjectionOnPlane(frameProfileModel.RightSideCurves.FirstOrDefault(), plane);
        GetTopBottomBoundingPlanes(frameProfileModel, plane, out topLeftPlane, out bottomLeftPlane, out topRightPlane,
            out bottomRightPlane);
    }

    /// <summary>
    /// Runs eight searches, two per corner: forward and reversed curves for top-left, bottom-left,
    /// top-right and bottom-right. A bottom corner reuses the top-corner call with the two plane
    /// arguments swapped. All found loops are appended grouped by corner, in that same order.
    /// </summary>
    private void AnalyzeCornerOpenings(List<Curve> allCurves, List<Curve> allCurvesReversed, Curve leftSide,
        Curve rightSide, Plane topLeftPlane, Plane bottomLeftPlane, Plane topRightPlane, Plane bottomRightPlane)
    {
        var cutOutCorners = ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurves, leftSide, topLeftPlane, bottomLeftPlane,
                _frameVectors.LeftToRight);
        cutOutCorners.AddRange(ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurvesReversed, leftSide, topLeftPlane, bottomLeftPlane,
                _frameVectors.LeftToRight));
        var cutOutCornersBTM = ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurves, leftSide, bottomLeftPlane, topLeftPlane,
                _frameVectors.LeftToRight);
        cutOutCornersBTM.AddRange(ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurvesReversed, leftSide, bottomLeftPlane,
                topLeftPlane, _frameVectors.LeftToRight));

        var cutOutCorners2 = ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurves, rightSide, topRightPlane, bottomRightPlane,
                _frameVectors.LeftToRight);
        cutOutCorners2.AddRange(ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurvesReversed, rightSide, topRightPlane, bottomRightPlane,
                _frameVectors.LeftToRight));
        var cutOutCorners2BTM = ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurves, rightSide, bottomRightPlane, topRightPlane,
                _frameVectors.LeftToRight);
        cutOutCorners2BTM.AddRange(ProfileCurveUtils
            .CalculateCornerCutOutLoops(allCurvesReversed, rightSide, bottomRightPlane, topRightPlane,
                _frameVectors.LeftToRight));

        foreach (var sideLoopCurvesList in cutOutCorners)
        {
            var sideLoop = new SimpleProfileModel(sideLoopCurvesList, "LeftSideCutOutOpeningCornerTopLeft");
            _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(sideLoop,
                new AcPolygon(sideLoopCurvesList, _face.XVector, _face.YVector)));
        }

        foreach (var sideLoopCurvesList in cutOutCornersBTM)
        {
            var sideLoop = new SimpleProfileModel(sideLoopCurvesList, "LeftSideCutOutOpeningCornerBottomLeft");
            _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(sideLoop,
                new AcPolygon(sideLoopCurvesList, _face.XVector, _face.YVector)));
        }

        foreach (var sideLoopCurvesList in cutOutCorners2)
        {
            var sideLoop = new SimpleProfileModel(sideLoopCurvesList, "RightSideCutOutOpeningCornerTopRight");
            _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(sideLoop,
                new AcPolygon(sideLoopCurvesList, _face.XVector, _face.YVector)));
        }

        foreach (var sideLoopCurvesList in cutOutCorners2BTM)
        {
            var sideLoop = new SimpleProfileModel(sideLoopCurvesList, "RightSideCutOutOpeningCornerBottomRight");
            _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(sideLoop,
                new AcPolygon(sideLoopCurvesList, _face.XVector, _face.YVector)));
        }
    }

    /// <summary>
    /// The left planes come from the first top and bottom curves and the right planes from the
    /// last. With a single top curve, both top planes are built from the same curve. A plane stays
    /// null when its source curve is null.
    /// </summary>
    private void GetTopBottomBoundingPlanes(ProfileCurveModel frameProfileModel, Plane plane, out Plane topLeftPlane,
        out Plane bottomLeftPlane, out Plane topRightPlane, out Plane bottomRightPlane)
    {
        var topFaceCurve = ProjectionUtils
            .CurveProjectionOnPlane(frameProfileModel.TopCurves.FirstOrDefault(), plane);
        var topFaceCurveRight = ProjectionUtils
            .CurveProjectionOnPlane(frameProfileModel.TopCurves.LastOrDefault(), plane);
        var bottomFaceCurve = ProjectionUtils
            .CurveProjectionOnPlane(frameProfileModel.BottomCurves.FirstOrDefault(), plane);
        var bottomFaceCurveRight = ProjectionUtils
            .CurveProjectionOnPlane(frameProfileModel.BottomCurves.LastOrDefault(), plane);

        topLeftPlane = null;
        bottomLeftPlane = null;
        topRightPlane = null;
        bottomRightPlane = null;

        if (topFaceCurve != null)
        {
            // The normal is the curve direction crossed with the frame normal, so the plane stands
            // perpendicular to the face and contains the top edge through its start point.
            topLeftPlane = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(topFaceCurve).CrossProduct(_frameVectors.Normal),
                topFaceCurve.GetEndPoint(0));
        }

        if (bottomFaceCurve != null)
        {
            bottomLeftPlane = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(bottomFaceCurve).CrossProduct(_frameVectors.Normal),
                bottomFaceCurve.GetEndPoint(0));
        }

        if (topFaceCurveRight != null)
        {
            topRightPlane = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(topFaceCurveRight).CrossProduct(_frameVectors.Normal),
                topFaceCurveRight.GetEndPoint(0));
        }

        if (bottomFaceCurveRight != null)
        {
            bottomRightPlane =
                PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(bottomFaceCurveRight).CrossProduct(_frameVectors.Normal),
                    bottomFaceCurveRight.GetEndPoint(0));
        }
    }

    /// <summary>
    /// Uses the exact loop polygon and returns the first loop in list order that contains the
    /// point, or null if there is none.
    /// </summary>
    public SimpleProfileModel FindLoopContainingPoint(XYZ point)
    {
        if (point != null && _closedLoopsOfFace != null)
        {
            var foundLoop = _closedLoopsOfFace.Find(loop => loop.Item2.IsPointInPolygon(point));
            if (foundLoop != null)
            {
                return foundLoop.Item1;
            }
        }

        return null;
    }

    /// <summary>
    /// Tests each loop's bounding rectangle instead of its exact outline, so points in notches of
    /// an irregular loop still match. The first rectangle that contains the point wins.
    /// </summary>
    internal SimpleProfileModel FindLoopBoxedContainingPoint(XYZ point)
    {
        if (point != null && _closedLoopsOfFace != null)
        {
            foreach (var item in _closedLoopsOfFace)
            {
                var rectangle = GetRectanglePolygon(item.Item2);
                // A null rectangle comes from a failed GetRectanglePolygon; that loop is skipped
                // rather than stopping the search.
                if (rectangle != null && rectangle.IsPointInPolygon(point, true, true, false))
                {
                    return item.Item1;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Takes the two extremes of the points along BottomToTop and draws lines through them along
    /// LeftToRight. It then projects the two extremes along LeftToRight onto both lines to get the
    /// four corners. For points (0,0), (4,1), (2,3) with X as LeftToRight and Y as BottomToTop, the
    /// lines are y=0 and y=3, and the corners come out as (0,0), (0,3), (4,3), (4,0).
    /// </summary>
    public AcPolygon GetRectanglePolygon(AcPolygon polygon)
    {
        try
        {
            var list = polygon.PointsInModel.ToList();
            list.Sort(new XYZ_ByDirectionComparer(Vectors.BottomToTop));
            var pointUP = list.First();
            var pointDOWN = list.Last();
            var leftLine = LineUtils.NewLineUnbound(pointUP, Vectors.LeftToRight);
            var rightLine = LineUtils.NewLineUnbound(pointDOWN, Vectors.LeftToRight);
            list.Sort(new XYZ_ByDirectionComparer(Vectors.LeftToRight));
            var p1 = ProjectionUtils.GetPointProjected(leftLine, list.First());
            var p2 = ProjectionUtils.GetPointProjected(leftLine, list.Last());
            var p3 = ProjectionUtils.GetPointProjected(rightLine, list.First());
            var p4 = ProjectionUtils.GetPointProjected(rightLine, list.Last());
            // The order p1, p3, p4, p2 walks around the rectangle instead of across its diagonal.
            return new AcPolygon(new List<XYZ>() { p1, p3, p4, p2 }, Vectors.LeftToRight, Vectors.BottomToTop);
        }
        catch
        {
            // ignored
        }

        // Reached only when an exception was raised, for example by an empty point list in First.
        return null;
    }
}
