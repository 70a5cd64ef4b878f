/*
 * Splits a floor layer's profile loop into top, bottom and side curves of a ProfileCurveModel.
 * GetProfileCurveModel projects each curve's midpoint onto an unbound line along the profile
 * plane's left-to-right direction and takes the farthest curve on each side of the projections'
 * centre as the side candidates. The remaining curves become top or bottom by where their index
 * falls relative to those sides. A three-curve profile takes its own branch, which keeps one side
 * and orders top and bottom by Z. RecalculateProfileBottomCurves then swaps in the matching curves
 * from the profile with openings whenever openings change the profile.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Holds static helpers only, so no instance state is shared between calls.
    /// </summary>
    public class FloorProfileManager : BaseProfileManager
    {

            /// <summary>
            /// Returns a model whose top and bottom lists are chosen by index order in the profile
            /// loop, so it relies on the profile curves being in loop order; leftDir only drives
            /// the final sorting and reversing of top and bottom curves in the four-or-more-curve
            /// branch.
            /// </summary>
            public static ProfileCurveModel GetProfileCurveModel(Document doc, CeilingAndFloor floor, HostObjectProfileInLayer floorsProfile, XYZ leftDir)
            {
                var returnResult = new ProfileCurveModel();

                var curves = floorsProfile.Profile;
                // Filled in the same order as curves, so an index into curvesCache is also an
                // index into curves.
                var curvesCache = new List<Curve>();
                var lcDir = floorsProfile.ProfilePlane.LeftToRight;
                // All side tests project midpoints onto this line through the origin, so only the
                // position along lcDir matters, not distance from the plane's origin.
                var line = LineUtils.NewLineUnbound(XYZ.Zero, lcDir);
                var middlePoint = LocationUtils.GetLocationCurveCurve(floor).GetMiddlePointOfCurve();

                //make middle point projected
                var getAllProjectedPoint = new List<XYZ>();
                foreach (var c in curves)
                {
                    var pp = line.GetPointProjected(c.GetMiddlePointOfCurve());
                    if (pp is not null)
                        getAllProjectedPoint.Add(pp);
                }

                // Distance from a point 1000 units back along lcDir grows with position along
                // lcDir while every projection lies past that point, so this sorts projections
                // from first to last along lcDir.
                getAllProjectedPoint = getAllProjectedPoint.OrderBy(x => x.DistanceTo(XYZ.Zero + (lcDir * -1000))).ToList();
                // Replaces the location-curve midpoint with the centre of the extreme projections,
                // e.g. projections at 2, 5 and 9 along lcDir give 5.5; First throws if no midpoint
                // projected.
                middlePoint = getAllProjectedPoint.First().GetMiddlePoint(getAllProjectedPoint.Last());

                var maxdinst = double.MinValue;
                var maxdinst1 = double.MinValue;
                Curve leftSide = null;
                Curve rightSide = null;
                foreach (var c in curves)
                {
                    curvesCache.Add(c);
                    var pp = line.GetPointProjected(c.GetMiddlePointOfCurve());
                    if (pp is null)
                        continue;
                    var vector = VectorUtils.GetVector(middlePoint, pp);
                    // A projection lying along lcDir from the centre makes its curve a leftSide
                    // candidate; every other projection, including one on the centre itself, feeds
                    // rightSide.
                    if (vector.IsAlmostEqualTo(line.Direction))
                    {
                        // Using >= means a later curve at an equal distance replaces an earlier
                        // one.
                        if (middlePoint.DistanceTo(pp) >= maxdinst)
                        {
                            maxdinst = middlePoint.DistanceTo(pp);
                            leftSide = c;
                        }
                    }
                    else
                    {
                        if (middlePoint.DistanceTo(pp) >= maxdinst1)
                        {
                            maxdinst1 = middlePoint.DistanceTo(pp);
                            rightSide = c;
                        }
                    }
                }

                // With three curves there is only one real side, so just one of the two candidates
                // is kept as LeftSideCurves and the other two curves become top and bottom.
                if (curves.Size == 3) //if there is three layers not four, then one of the sides will be wrong, aither left or right.
                {
                    var indexLeft = -1;
                    var indexRight = -1;
                    if (leftSide != null)
                    {
                        // A failed comparison leaves the index at -1, which the checks below treat
                        // as not found.
                        try
                        {
                            indexLeft = curvesCache.FindIndex(x => IsCurvesEqual(x, leftSide));
                        }
                        catch
                        {
                        }
                    }

                    if (rightSide != null)
                    {
                        try
                        {
                            indexRight = curvesCache.FindIndex(x => IsCurvesEqual(x, rightSide));
                        }
                        catch
                        {
                        }
                    }


                    var checkIndex = true;
                    if (indexLeft == -1)
                        checkIndex = false;

                    // If the right candidate is a vertical line it is the side curve, so it is
                    // used instead of the left candidate; any exception here, such as from a -1
                    // index, leaves checkIndex as it was.
                    try
                    {
                        var line2 = curves[indexRight] as Line;
                        if (line2 != null)
                        {
                            var direction = line2.Direction;
                            if (direction.IsAlmostEqualTo(XYZ.BasisZ) ||
                                direction.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                                checkIndex = false;
                        }
                    }
                    catch
                    {
                    }

                    var correctIndex = indexLeft;
                    if (!checkIndex)
                        correctIndex = indexRight;
                    // The two indices other than the side are taken in loop order, e.g. side 1
                    // gives top 0 and bottom 2, which the Z check below may swap.
                    if (correctIndex == 0) //top ordered base on face direction
                    {
                        returnResult.TopCurves.Add(curvesCache[1]);
                        returnResult.BottomCurves.Add(curvesCache[2]);
                    }
                    else if (correctIndex == 1)
                    {
                        returnResult.TopCurves.Add(curvesCache[0]);
                        returnResult.BottomCurves.Add(curvesCache[2]);
                    }
                    else if (correctIndex == 2)
                    {
                        returnResult.TopCurves.Add(curvesCache[0]);
                        returnResult.BottomCurves.Add(curvesCache[1]);
                    }


                    // Summed average Z of each one-curve list decides which one is actually
                    // higher, e.g. top at -0.5 and bottom at 0.5 are swapped.
                    var zTop = returnResult.TopCurves.Sum(x => x.AverageZOfCurve());
                    var zBottom = returnResult.BottomCurves.Sum(x => x.AverageZOfCurve());
                    if (zTop < zBottom)
                    {
                        var cacheTop = returnResult.TopCurves;
                        returnResult.TopCurves = returnResult.BottomCurves;
                        returnResult.BottomCurves = cacheTop;
                    }

                    // Keeps the bottom curves before openings are applied; when the profile is
                    // unchanged, the recalculation returns this same list instance.
                    returnResult.BottomCurvesUnCut = returnResult.BottomCurves;
                    returnResult.BottomCurves = RecalculateProfileBottomCurves(floorsProfile, returnResult.BottomCurves, doc);
                    returnResult.LeftSideCurves.Add(curvesCache[correctIndex]);
                }
                else
                {

                    var indexLeft = curvesCache.FindIndex(x => IsCurvesEqual(x, leftSide));
                    var indexRight = curvesCache.FindIndex(x => IsCurvesEqual(x, rightSide));

                    // Top and bottom are only filled when at least one side index is non-zero.
                    if (indexLeft != 0 || indexRight != 0)
                    {
                        for (var i = 0; i < curvesCache.Count; i++)
                        {
                            if (i != indexLeft && i != indexRight)
                            {
                                // Indices outside the span between the two sides go to top and
                                // those inside go to bottom; e.g. four curves with left 1 and
                                // right 3 give top {0} and bottom {2}, while left 3 and right 1
                                // give bottom {0} and top {2}.
                                if (indexRight > indexLeft)
                                {
                                    if (i > indexRight || i < indexLeft)
                                        returnResult.TopCurves.Add(curvesCache[i]);
                                    else if (i > indexLeft || i < indexRight)
                                        returnResult.BottomCurves.Add(curvesCache[i]);
                                }
                                else
                                {
                                    if (i > indexLeft || i < indexRight)
                                        returnResult.BottomCurves.Add(curvesCache[i]);
                                    else if (i > indexRight || i < indexLeft)
                                        returnResult.TopCurves.Add(curvesCache[i]);
                                }
                            }
                        }
                    }

                    var vComparer = new XYZ_ByDirectionComparer(floorsProfile.ProfilePlane.BottomToTop);
                    // Only the first curve of each list is compared; if the comparer ranks the top
                    // start point below the bottom one along BottomToTop, the lists are swapped.
                    if (vComparer.Compare(returnResult.TopCurves[0].GetEndPoint(0),
                            returnResult.BottomCurves[0].GetEndPoint(0)) == -1)
                    {
                        var cache = returnResult.TopCurves;
                        returnResult.TopCurves = returnResult.BottomCurves;
                        returnResult.BottomCurves = cache;
                    }

                    returnResult.BottomCurvesUnCut = returnResult.BottomCurves;
                    returnResult.TopCurvesUnCut = returnResult.TopCurves;
                    var line2 = LineUtils.NewLineUnbound(XYZ.Zero, lcDir);
                    var c1 = curvesCache[indexLeft];
                    var c2 = curvesCache[indexRight];
                    var p1 = line2.GetPointProjected(c1.GetMiddlePointOfCurve());
                    var p2 = line2.GetPointProjected(c2.GetMiddlePointOfCurve());
                    // The side whose projection comes first along lcDir goes into LeftSideCurves:
                    // when p1 to p2 points along lcDir the left candidate stays left, otherwise
                    // the two are exchanged.
                    var cross = VectorUtils.GetVector(p1, p2);
                    //make list same shape to have left side, and right side curves, change for each if needed.
                    if (cross.IsAlmostEqualTo(lcDir))
                    {
                        returnResult.LeftSideCurves.Add(curvesCache[indexLeft]);
                        returnResult.RightSideCurves.Add(curvesCache[indexRight]);
                    }
                    else
                    {
                        returnResult.LeftSideCurves.Add(curvesCache[indexRight]);
                        returnResult.RightSideCurves.Add(curvesCache[indexLeft]);
                    }

                    returnResult.BottomCurves = RecalculateProfileBottomCurves(floorsProfile
                        , returnResult.BottomCurves, doc);
                    // The same opening-aware replacement used for bottom curves is also applied to
                    // top curves.
                    returnResult.TopCurves =
                        RecalculateProfileBottomCurves(floorsProfile
                            , returnResult.TopCurves, doc);
                    var sort = new CurveByDirectionComparer(leftDir, false);
                    returnResult.TopCurves.Sort(sort);
                    returnResult.BottomCurves.Sort(sort);

                    // Set once a curve is reversed for pointing against leftDir, so later curves
                    // perpendicular to leftDir are reversed too and follow that orientation; a
                    // later curve pointing along leftDir does not reset it.
                    var dir = false;
                    for (var i = 0; i < returnResult.TopCurves.Count; i++)
                    {
                        var dot = returnResult.TopCurves[i].GetVectorOfCurve().DotProduct(leftDir);
                        if (DoubleUtilities.IsDoublesEqual(dot, 0))
                        {
                            if (dir)
                                returnResult.TopCurves[i] = returnResult.TopCurves[i].ReverseCurve();
                        }
                        else if (dot < 0)
                        {
                            returnResult.TopCurves[i] = returnResult.TopCurves[i].ReverseCurve();
                            dir = true;
                        }
                    }

                    dir = false;
                    // Orients bottom curves with the same rule as top curves, starting again with
                    // no reversal.
                    for (var i = 0; i < returnResult.BottomCurves.Count; i++)
                    {
                        var dot = returnResult.BottomCurves[i].GetVectorOfCurve().DotProduct(leftDir);
                        if (DoubleUtilities.IsDoublesEqual(dot, 0))
                        {
                            if (dir)
                                returnResult.BottomCurves[i] =
                                    returnResult.BottomCurves[i].ReverseCurve();
                        }
                        else if (dot < 0)
                        {
                            returnResult.BottomCurves[i] = returnResult.BottomCurves[i].ReverseCurve();
                            dir = true;
                        }
                    }
                }

                return returnResult;

        }

        /// <summary>
        /// Used for both top and bottom curves despite its name; when the profile and the profile
        /// with openings have the same curve count, the input list itself is returned unchanged.
        /// </summary>
        public static List<Curve> RecalculateProfileBottomCurves(HostObjectProfileInLayer wallsProfile,
            List<Curve> bottomCurves, Document doc)
        {
            var returnResult = bottomCurves;
            try
            {
                // A different curve count means openings split or altered the edges, so the given
                // curves are replaced by the curves of the profile with openings.
                if (wallsProfile.Profile.Size != wallsProfile.ProfileWithOpenings.Size)
                {
                    returnResult = new List<Curve>();
                    // Keeps each curve of the profile with openings that overlaps a given curve or
                    // matches it in either direction within 0.0001; a curve matching several given
                    // curves is added once for each match.
                    foreach (var c in wallsProfile.ProfileWithOpenings)
                    foreach (var c1 in bottomCurves)
                        if (c.Intersect(c1) == SetComparisonResult.Overlap ||
                            c.AreEqualInAnyDirection(c1, 0.0001))
                            returnResult.Add(c);
                }
            }
            catch
            {
            }

            return returnResult;
        }
    }



    
}
