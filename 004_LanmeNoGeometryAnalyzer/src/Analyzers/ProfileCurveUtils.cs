/*
 * Sorts the edges of a planar face outline or closed curve loop into left, right, top and bottom
 * groups, and finds closed sub-loops cut off by a reference line. The face overloads build a
 * profile through BaseProfileManager. GetProfileCurveModelByBoundingPlanes instead tests each
 * curve against four bounding planes and removes every claimed curve from the working list, so
 * each later side sees only what is left. The door and corner cut-out routines walk an ordered
 * loop with an inside/outside flag that changes as curves meet the cutting line, and gather the
 * curves in between into loops. The line helpers turn a contour's extreme points into a reference
 * line, and OrderedAndReversedCurves chains one side starting from where it meets a neighbouring
 * side.
 */
using Autodesk.Revit.DB;

using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;

using System;
using System.Collections.Generic;
using System.Linq;

using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;


namespace LanmeNo.GeometryAnalyzer.Analyzers;

public static class ProfileCurveUtils {
  #region ProfileCurveModel Getter
  public static ProfileCurveModel GetFaceProfileModel(PlanarFace face, XYZ leftDir,
    XYZ topDir, bool fixTopBottomDirections = true) {

    return GetFaceProfileModel(face, leftDir, topDir, out _, fixTopBottomDirections);
  }

  /// <summary>
  /// A null face gives null for both the model and the out profile; otherwise the computed profile
  /// is also returned so callers can reuse it without recomputing it.
  /// </summary>
  public static ProfileCurveModel GetFaceProfileModel(PlanarFace face, XYZ leftDir, XYZ topDir,
    out CurveArray faceProfile, bool fixTopBottomDirections = true) {

    faceProfile = null;
    ProfileCurveModel resultCurveModel = null;
    if(face != null) {
      faceProfile = BaseProfileManager.CalculateProfileFromFace(face);
      resultCurveModel = BaseProfileManager.GetProfileCurveModel(faceProfile, leftDir,
        topDir, fixTopBottomDirections);
    }
    return resultCurveModel;
  }

  /// <summary>
  /// A null or empty profile gives null rather than an empty model.
  /// </summary>
  public static ProfileCurveModel GetFaceProfileModel(CurveArray profile, XYZ leftDir, XYZ topDir) {
    ProfileCurveModel resultCurveModel = null;
    if(profile != null && profile.Size > 0) {
      resultCurveModel = BaseProfileManager.GetProfileCurveModel(profile, leftDir, topDir);
    }
    return resultCurveModel;
  }
  #endregion

  #region CalculateDoorVirtualClosedLoops
  /// <summary>
  /// Only the model's bottom curves are searched; a null model gives an empty list.
  /// </summary>
  public static List<List<Curve>> CalculateDoorVirtualClosedLoops(ProfileCurveModel partProfileModel,
  XYZ bottomToTopDirection = null,bool tryToCutWithMostBottom = true) {
    if(partProfileModel != null) {
      return CalculateDoorVirtualClosedLoops(partProfileModel.BottomCurves,
        bottomToTopDirection, tryToCutWithMostBottom);
    }
    return new List<List<Curve>>();
  }

  /// <summary>
  /// The first try cuts along the unbounded line through the first side curve; any exception, such
  /// as First on an empty list, is swallowed and an empty list returned.
  /// </summary>
  public static List<List<Curve>> CalculateDoorVirtualClosedLoops(List<Curve> sideCurves,
  XYZ cutsInsideDirection = null, bool tryToCutWithMostBottom = false) {

    try {
      var firstCurve = sideCurves.First() as Line;

      var unboundLine = LineUtils.MakeLineUnbound(firstCurve);
      var result = CalculateDoorVirtualClosedLoops(sideCurves, unboundLine, cutsInsideDirection);
      if(result.Count == 0 & tryToCutWithMostBottom) {
        // Fallback when the first cut found nothing: the curve ordered first by
        // CurveByDirectionComparer along cutsInsideDirection becomes the cutting line.
        unboundLine = LineUtils.MakeLineUnbound(sideCurves
          .OrderBy(x => x, new CurveByDirectionComparer(cutsInsideDirection, false))
            .First() as Line);

        result = CalculateDoorVirtualClosedLoops(sideCurves, unboundLine, cutsInsideDirection);

      }
      return result;
    } catch { }
    return new List<List<Curve>>();
  }

  /// <summary>
  /// Walks sideCurves in order. Every curve that overlaps the cutting line toggles the flag, and
  /// the curves from one crossing to the next are collected, crossing curves included. Example: A
  /// overlaps, B, C, D overlaps gives [A,B,C,D], and the flag is off again. Fewer than four input
  /// curves always gives an empty result.
  /// </summary>
  public static List<List<Curve>> CalculateDoorVirtualClosedLoops(List<Curve> sideCurves,
    Curve cutWith, XYZ cutsInsideDirection = null) {

    var result = new List<List<Curve>>();
    try {

      if(sideCurves.Count > 3) {
        var curvesWithNewStartPoint = new List<Curve>();
        var onSameSideAsStartPoint = false;
        foreach(var curve in sideCurves) {
          var setComparison = curve.Intersect(cutWith);
          if(setComparison == SetComparisonResult.Overlap) {
            curvesWithNewStartPoint.Add(curve);
            onSameSideAsStartPoint = !onSameSideAsStartPoint;
            // The second crossing closes the span; a span of only the two crossing curves encloses
            // nothing and is dropped.
            if(curvesWithNewStartPoint.Count > 0 && !onSameSideAsStartPoint) {
              if(curvesWithNewStartPoint.Count > 2) {
                // A copy is passed so the span list can be replaced independently of the loop
                // being built.
                var cornerCurves = curvesWithNewStartPoint.ToList().TryToCloseLoopByOneMissing();
                var addClosedLoop = true;
                if(cutsInsideDirection != null) {
                  var cutWithMid = cutWith.Evaluate(0.5, false);
                  // Majority vote: the loop is kept only when more than half its curves have
                  // midpoints lying toward cutsInsideDirection from the cutting line's point at
                  // raw parameter 0.5. With 5 curves, 5/2 is 2 in integer division, so at least 3
                  // must point inside.
                  addClosedLoop = cornerCurves.Count(x => VectorUtils.IsVectorPointingToSide(
                    VectorUtils.GetVector(cutWithMid, CurveUtils.GetMiddlePointOfCurve(x)),
                      cutsInsideDirection)) > cornerCurves.Count / 2;
                }
                if(addClosedLoop) {
                  result.Add(CurveUtils.GetContiguosCurves(cornerCurves));
                }
              }
              curvesWithNewStartPoint = new List<Curve>();
            }
          } else {
            // A curve lying within the cutting line runs along it rather than crossing it, so
            // collection and the flag both restart.
            if(setComparison == SetComparisonResult.Subset) {
              curvesWithNewStartPoint = new List<Curve>();
              onSameSideAsStartPoint = false;
            }
            if(onSameSideAsStartPoint) {
              curvesWithNewStartPoint.Add(curve);
            }
          }
        }
      }
    } catch { }
    return result;
  }

  /// <summary>
  /// Needs more than four curves. An unbounded clone of the cutting curve is used, so the caller's
  /// curve is not changed while every collinear edge still matches.
  /// </summary>
  public static List<List<Curve>> CalculateCornerCutOutLoops(List<Curve> allCurves,
  Curve cutWithCurve, Plane topPlane, Plane bottomPlane, XYZ cutsInsideDirection = null) {

    List<List<Curve>> result = new List<List<Curve>>();
    try {
      if(allCurves.Count > 4) {
        var cutWith = cutWithCurve.Clone();
        cutWith.MakeUnbound();
        var idx = allCurves.FindIndex((Curve c) => c.IsCurvesSubsetOrEqual(cutWith));
        // Rotates the loop so the first curve on the cutting line leads. Example: six curves with
        // idx 2 give the order 2,3,4,5,0,1. With idx 0 the order already fits, and with -1 (no
        // match) it is left as is.
        if(idx > 0) {
          var storedCurves = new List<Curve>();
          storedCurves.AddRange(allCurves.GetRange(idx, allCurves.Count - idx));
          var subst = allCurves.GetRange(0, idx);
          storedCurves.AddRange(subst);
          allCurves = storedCurves;
        }
        var curvesWithNewStartPoint = new List<Curve>();
        var onSameSideAsStartPoint = false;
        foreach(var curve in allCurves) {
          // iSubsetE marks a span start: a cutting-line curve while not collecting. stopHere marks
          // a span end: either a second cutting-line curve while collecting, or a top-plane curve
          // that is not itself a start.
          var iSubsetE = !onSameSideAsStartPoint && curve.IsCurvesSubsetOrEqual(cutWith);
          var onTopPlane = topPlane.IsCurveOnPlane(curve);
          var stopHere = onSameSideAsStartPoint && curve.IsCurvesSubsetOrEqual(cutWith) ||
            onTopPlane && !iSubsetE;

          // Any curve on the bottom plane ends the search and returns the loops found so far.
          if(bottomPlane.IsCurveOnPlane(curve)) {
            return result;
          }

          // Meeting the cutting line again while collecting throws away the gathered curves and
          // treats this curve as a fresh start.
          if(onSameSideAsStartPoint && curve.IsCurvesSubsetOrEqual(cutWith)) {
            onSameSideAsStartPoint = false;
            curvesWithNewStartPoint.Clear();
            iSubsetE = true;
            stopHere = false;
          }

          if(iSubsetE || stopHere) {
            onSameSideAsStartPoint = iSubsetE;
            if(stopHere) {
              onSameSideAsStartPoint = false;
            }
            // A loop is made only when a span ends on the top plane with at least two gathered
            // curves between the boundary curves, which are not included. The method returns after
            // that first loop.
            if(stopHere && curvesWithNewStartPoint.Count > 1 && onTopPlane) {
              var cornerCurves = curvesWithNewStartPoint.ToList().CloseLoop();
              result.Add(cornerCurves);
              curvesWithNewStartPoint = new List<Curve>();
              if(onTopPlane)
                return result;
              continue;
            }
            continue;
          } 
          if(onSameSideAsStartPoint) {
            // Only curves strictly between a start and an end are gathered.
            curvesWithNewStartPoint.Add(curve);
          }
        }
      }
    } catch { }
    return result;
  }

  #endregion

  #region CalculateLeftToRightLineByFaceOriginAndCurves
  /// <summary>
  /// Sorts the contour's points along pv.Right to take the two extremes. It then projects both onto
  /// a line through the first point in pv.Top order, running along pv.Right, so the result spans
  /// the full width at one edge. An empty contour or an empty point list gives null.
  /// </summary>
  public static Line CalculateLeftToRightLineByFaceOriginAndCurves(List<Curve> contour, PositionVectors pv) {

    Line result = null;
    if(!contour.IsNullOrEmptyIList()) {
      var xyzList = CurveUtils.GetPointsOfCurves(contour, false);
      if(!xyzList.IsNullOrEmptyIList()) {
        var comparer = new XYZ_ByDirectionComparer(pv.Right);
        xyzList.Sort(comparer);
        var startPoint = xyzList.First();
        var endPoint = xyzList.Last();

        comparer = new XYZ_ByDirectionComparer(pv.Top);
        xyzList.Sort(comparer); ;
        var vert = LineUtils.NewLine(xyzList.First(), pv.Right, false);
        startPoint = ProjectionUtils.GetPointProjectedWith90Deg(vert, startPoint);
        endPoint = ProjectionUtils.GetPointProjectedWith90Deg(vert, endPoint);

        result = LineUtils.NewLine(startPoint, endPoint);
      }
    }
    return result;
  }

  /// <summary>
  /// Mirror of the left-to-right helper: the extremes are taken along pv.Top and projected onto a
  /// line along pv.Top through the first point in pv.Right order.
  /// </summary>
  public static Line CalculateBottomToTopLineByFaceOriginAndCurves(List<Curve> contour, PositionVectors pv) {

    Line result = null;
    if(!contour.IsNullOrEmptyIList()) {
      var xyzList = CurveUtils.GetPointsOfCurves(contour, false);
      if(!xyzList.IsNullOrEmptyIList()) {
        var comparer = new XYZ_ByDirectionComparer(pv.Top);
        xyzList.Sort(comparer);
        var startPoint = xyzList.First();
        var endPoint = xyzList.Last();

        comparer = new XYZ_ByDirectionComparer(pv.Right);
        xyzList.Sort(comparer); ;
        var vert = LineUtils.NewLine(xyzList.First(), pv.Top, false);
        startPoint = ProjectionUtils.GetPointProjectedWith90Deg(vert, startPoint);
        endPoint = ProjectionUtils.GetPointProjectedWith90Deg(vert, endPoint);

        result = LineUtils.NewLine(startPoint, endPoint);
      }
    }
    return result;
  }
  #endregion

  /// <summary>
  /// Three-curve loops use the endpoint-based variant; other sizes use FillProfileSides. Both
  /// remove claimed curves from contourLoop, so the caller's list is changed in place. An empty
  /// loop or any exception gives null.
  /// </summary>
  public static ProfileCurveModel GetProfileCurveModelByBoundingPlanes(List<Curve> contourLoop,
    BoundingPlanes BP, double curvesTolerance = 0.0001, Document doc = null) {

    try {
      if(contourLoop.IsEmpty())
        return null;

      if(contourLoop.Count == 3) {
        return FillProfileSidesByBoundingPlanesFor3SidesLoop(BP, contourLoop, curvesTolerance);
      } else {
        return FillProfileSides(BP, contourLoop, curvesTolerance, doc);
      }
    } catch { }
    return null;
  }

  private static ProfileCurveModel FillProfileSidesByBoundingPlanesFor3SidesLoop(BoundingPlanes BP,
    List<Curve> curves, double curvesTolerance = 0.0001) {

    if(curves.IsEmpty() || curves.Count != 3) {
      return null;
    }
    ProfileCurveModel pcm = new ProfileCurveModel();
    // A curve lying on the left plane wins. Failing that, for a slanted triangle edge, a curve
    // qualifies if it touches the left plane and also the top or bottom plane at an endpoint, but
    // does not lie in either of those.
    pcm.LeftSideCurves = curves.FindAll(x => BP.Left.IsCurveOnPlane(x));
    if(pcm.LeftSideCurves.IsNullOrEmptyIList()) {
      pcm.LeftSideCurves = curves.FindAll(x => BP.Left.IsCurveOnPlaneByAtleasOneEndPoint(x) &&
        (BP.Bottom.IsCurveOnPlaneByAtleasOneEndPoint(x) || BP.Top.IsCurveOnPlaneByAtleasOneEndPoint(x)) &&
          !BP.Bottom.IsCurveOnPlane(x) && !BP.Top.IsCurveOnPlane(x));
    }
    curves.RemoveAll(x => pcm.LeftSideCurves.Any(
      c => c.AreEqualInAnyDirection(x, curvesTolerance)));

    pcm.RightSideCurves = curves.FindAll(x => BP.Right.IsCurveOnPlane(x));
    if(pcm.RightSideCurves.IsNullOrEmptyIList()) {
      pcm.RightSideCurves = curves.FindAll(x => BP.Right.IsCurveOnPlaneByAtleasOneEndPoint(x) &&
        (BP.Bottom.IsCurveOnPlaneByAtleasOneEndPoint(x) || BP.Top.IsCurveOnPlaneByAtleasOneEndPoint(x)) &&
          !BP.Bottom.IsCurveOnPlane(x) && !BP.Top.IsCurveOnPlane(x));
    }
    curves.RemoveAll(x => pcm.RightSideCurves.Any(
      c => c.AreEqualInAnyDirection(x, curvesTolerance)));

    // Whatever is left goes to BottomCurves if any of it touches the bottom plane at an endpoint,
    // otherwise to TopCurves.
    if(curves.Any(x => BP.Bottom.IsCurveOnPlaneByAtleasOneEndPoint(x))) {
      pcm.BottomCurves = curves.Select(x => x).ToList();
    } else {
      pcm.TopCurves = curves.Select(x => x).ToList();
    }

    return pcm;
  }

  private static ProfileCurveModel FillProfileSides(BoundingPlanes BP,
      List<Curve> curves, double curvesTolerance = 0.0001, Document doc = null) {
    if(curves.IsEmpty())
      return null;

    ProfileCurveModel pcm = new ProfileCurveModel();
    // When no curve lies on the left plane, a single curve is chosen by the two-direction search
    // using the right and top normals.
    pcm.LeftSideCurves = curves.FindAll(x => BP.Left.IsOnPlane(x));
    if(pcm.LeftSideCurves.IsEmpty()) {
      pcm.LeftSideCurves.Add(CurvesAnalyzer.FindCurveByTwoDirectionsNotParallelToPrimaryDirection(
        null, curves, BP.Right.Normal, BP.Top.Normal));
    }
    curves.RemoveAll(x => pcm.LeftSideCurves.Any(
      c => c.AreEqualInAnyDirection(x, curvesTolerance)));
    // When a side has several curves, the curves linking them, such as a short step between two
    // left-plane segments, are also claimed for that side.
    if(pcm.LeftSideCurves.Count > 1) {
      var connectedCurves = CurvesAnalyzer.FindCurvesBetween(
        pcm.LeftSideCurves, curves, curvesTolerance);
      if(connectedCurves.IsNotEmpty()) {
        pcm.LeftSideCurves.AddRange(connectedCurves);
        curves.RemoveAll(x => pcm.LeftSideCurves.Any(
          c => c.AreEqualInAnyDirection(x, curvesTolerance)));
      }
    }

    pcm.RightSideCurves = curves.FindAll(x => BP.Right.IsOnPlane(x));
    if(pcm.RightSideCurves.IsEmpty()) {
      pcm.RightSideCurves.Add(CurvesAnalyzer.FindCurveByTwoDirectionsNotParallelToPrimaryDirection(
        null, curves, BP.Left.Normal, BP.Top.Normal));
    }
    curves.RemoveAll(x => pcm.RightSideCurves.Any(
      c => c.AreEqualInAnyDirection(x, curvesTolerance)));
    if(pcm.RightSideCurves.Count > 1) {
      var connectedCurves = CurvesAnalyzer.FindCurvesBetween(
        pcm.RightSideCurves, curves, curvesTolerance);
      if(connectedCurves.IsNotEmpty()) {
        pcm.RightSideCurves.AddRange(connectedCurves);
        curves.RemoveAll(x => pcm.RightSideCurves.Any(
          c => c.AreEqualInAnyDirection(x, curvesTolerance)));
      }
    }

    // The last point when ordered along BP.Top.Normal among the left-side points is used as the
    // anchor. The remaining curve ending there starts the chain that FindContourLoop traces, and
    // that chain becomes TopCurves.
    var allPoints = CurveUtils.GetPointsOfCurves(pcm.LeftSideCurves);

    var comparer = new XYZ_ByDirectionComparer(
      BP.Top.Normal);
    allPoints.Sort(comparer);
    var bottomPoint = allPoints.Last();

    var bottomCurve = CurveUtils.GetCurveByEndPointEqualToPoint(curves, bottomPoint, curvesTolerance);

    pcm.TopCurves = CurvesAnalyzer.FindContourLoop(bottomCurve, curves, curvesTolerance, doc);
    if(!pcm.TopCurves.IsNullOrEmptyIList()) {
      pcm.TopCurves.ForEach(x => {
        curves.RemoveAll(
          c => c.AreEqualInAnyDirection(x, curvesTolerance));
      });
    }
    // Only bound curves among those still left become BottomCurves.
    pcm.BottomCurves = curves.Where(x => x.IsBound).Select(x => x).ToList();

    return pcm;
  }

  /// <summary>
  /// Returns a copy of sideToReorder. It is reordered only when a junction with the primary side,
  /// or failing that the secondary side, is found and the traced chain keeps every curve. Otherwise
  /// the input order is kept.
  /// </summary>
  public static List<Curve> OrderedAndReversedCurves(this List<Curve> sideToReorder,
    List<Curve> primarySideFrom, List<Curve> secondarySideFrom) {

    List<Curve> result = sideToReorder.Select(x => x).ToList();
    Curve curveFrom = null;
    Curve curveTo = null;
    CurveUtils.FindConnectedCurves(sideToReorder, primarySideFrom, ref curveFrom, ref curveTo);
    if(curveFrom == null && curveTo == null) {
      CurveUtils.FindConnectedCurves(sideToReorder, secondarySideFrom, ref curveFrom, ref curveTo);
    }
    if(curveFrom != null && curveTo != null) {
      var connectionPoint = CurveUtils.GetConnectionPoint(curveFrom, curveTo);
      // The start curve is reversed when needed so it begins at the junction, making
      // FindContourLoop walk away from the neighbouring side.
      if(!CurveUtils.GetEndPoint(curveFrom, 0).IsTwoPointsEqualByDoubleComparison(connectionPoint)) {
        curveFrom = curveFrom.ReverseCurve();
      }
      var orederedLoop = CurvesAnalyzer.FindContourLoop(curveFrom, sideToReorder);
      if(orederedLoop != null && orederedLoop.Count == result.Count) {
        result = orederedLoop;
      }
    }

    return result;
  }

}
