/*
 * Splits a closed profile loop into top, bottom, left-side and right-side curves and orients each
 * run. GetProfileCurveModel rotates the loop so it starts at the curve whose start point comes
 * first under the leftDir comparer. It then cuts the loop into two runs at the curve that reaches
 * an end of the last-ordered curve. GetVerticalSidePretenders and GetVerticalSideCurves take
 * perpendicular end curves out of those runs as side curves, and FlipBottomWithTopIfNeeded decides
 * which run is the top. When a profile with openings is given, its curves replace overlapping top
 * and bottom curves, and uncut copies are kept aligned with them.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileCurveModelAnalyzer
    {
        public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, CurveArray profileWithOpenings, XYZ leftDir, XYZ bottomToTopDir, bool fixTopBottomDirections = true)
        {
            ProfileCurveModel curveModel = new ProfileCurveModel();
            // Each curve is wrapped with its end points, keeping the loop order of the CurveArray
            // so consecutive entries stay connected.
            List<CurveAndEndPoints> groupedCurves = CurveArrayUtils.ToList(profile).Select(curve => new CurveAndEndPoints(curve)).ToList();
            // A sorted copy is used only to find the extremes: the first entry's start point
            // becomes the left anchor and the last entry's start point becomes the right anchor.
            List<CurveAndEndPoints> startPoints = groupedCurves.OrderBy(curveAndEndPoints => curveAndEndPoints.StartPoint, new XYZ_ByDirectionComparer(leftDir)).ToList();

            CurveAndEndPoints mostLeft = startPoints.FirstOrDefault();
            CurveAndEndPoints mostRight = startPoints.LastOrDefault();

            ///start with most left, to make the curves go clockwise
            int indexOfMostLeftPoint = groupedCurves.FindIndex(x => PointUtils.IsTwoPointsEqual(mostLeft.StartPoint, x.StartPoint));
            // Rotates the loop without reordering it. For example, with four curves and the anchor
            // at index 2, the order becomes 2, 3, 0, 1.
            List<CurveAndEndPoints> orderedGroupedCurves = new List<CurveAndEndPoints>();
            orderedGroupedCurves.AddRange(groupedCurves.GetRange(indexOfMostLeftPoint, groupedCurves.Count - indexOfMostLeftPoint));
            // When the anchor is already at index 0, the first range holds the whole list and
            // nothing is appended.
            if (indexOfMostLeftPoint > 0)
            {
                orderedGroupedCurves.AddRange(groupedCurves.GetRange(0, indexOfMostLeftPoint));
            }

            List<CurveAndEndPoints> groupOne = new List<CurveAndEndPoints>();
            List<CurveAndEndPoints> groupTwo = new List<CurveAndEndPoints>();

            // The flag flips once and never flips back. Every curve up to and including the one
            // ending at the right anchor goes to groupOne, and every later curve goes to groupTwo.
            bool groupOneActive = true;

            foreach (CurveAndEndPoints curveAndEndPoint in orderedGroupedCurves)
            {
                if (groupOneActive)
                {
                    groupOne.Add(curveAndEndPoint);
                }
                else
                {
                    groupTwo.Add(curveAndEndPoint);
                }
                // Both ends of the right-anchor curve are accepted, so the split happens at
                // whichever of its points the run reaches first.
                if (PointUtils.IsTwoPointsEqual(curveAndEndPoint.EndPoint, mostRight.StartPoint) || PointUtils.IsTwoPointsEqual(curveAndEndPoint.EndPoint, mostRight.EndPoint))
                {
                    groupOneActive = false;
                }
            }

            // This must run before the groups are copied into the model, because it removes the
            // chosen side curves from the ends of groupOne and groupTwo.
            GetVerticalSideCurves(leftDir, groupOne, groupTwo, mostRight, mostLeft, out Curve leftSide, out Curve rightSide);

            groupOne.ForEach(x => curveModel.TopCurves.Add(x.Curve));
            groupTwo.ForEach(x => curveModel.BottomCurves.Add(x.Curve));
            // A side stays empty when no perpendicular end curve joins the matching anchor point.
            if (leftSide != null)
            {
                curveModel.LeftSideCurves.Add(leftSide);
            }
            if (rightSide != null)
            {
                curveModel.RightSideCurves.Add(rightSide);
            }
            XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(bottomToTopDir);

            // groupOne is not always the upper run. The swap is decided by comparing the runs'
            // midpoints along bottomToTopDir.
            FlipBottomWithTopIfNeeded(curveModel, comparer);


            if (profileWithOpenings != null)
            {
                // The opening-cut profile is analysed the same way, and its full curve list
                // becomes the pool that replacement curves are taken from.
                List<Curve> allCurves = BaseProfileManager.GetProfileCurveModel(profileWithOpenings, leftDir, bottomToTopDir, true).AllCurvesStartingFromLeftSide;
                // The copies are taken before replacement, so the UnCut lists keep the boundary as
                // it was before openings were cut.
                curveModel.BottomCurvesUnCut = curveModel.BottomCurves.ToList();
                curveModel.BottomCurves = RecalculateProfileBottomCurves(curveModel.BottomCurves, allCurves, profile, profileWithOpenings);

                curveModel.TopCurvesUnCut = curveModel.TopCurves.ToList();
                curveModel.TopCurves = RecalculateProfileBottomCurves(curveModel.TopCurves, allCurves, profile, profileWithOpenings);

                // If the first replacement curve points differently from the first uncut curve,
                // the uncut list is reversed, and with fixTopBottomDirections each curve is also
                // flipped, so both lists run the same way.
                if (curveModel.TopCurvesUnCut.Any() && curveModel.TopCurves.Any() && 
                    !VectorUtils.IsVectorsEqual(curveModel.TopCurvesUnCut.FirstOrDefault().GetVectorOfCurve(), curveModel.TopCurves.FirstOrDefault().GetVectorOfCurve()))
                {
                    curveModel.TopCurvesUnCut.Reverse();
                    if (fixTopBottomDirections)
                    {
                        ReverseCurves(curveModel.TopCurvesUnCut);
                    }
                }

                if (curveModel.BottomCurvesUnCut.Any() && curveModel.BottomCurves.Any() && 
                    !VectorUtils.IsVectorsEqual(curveModel.BottomCurvesUnCut.FirstOrDefault().GetVectorOfCurve(), curveModel.BottomCurves.FirstOrDefault().GetVectorOfCurve()))
                {
                    curveModel.BottomCurvesUnCut.Reverse();
                    if (fixTopBottomDirections)
                    {
                        ReverseCurves(curveModel.BottomCurvesUnCut);
                    }
                }
            }

            // Direction is judged from the first curve of each run only, with zero tolerance.
            bool bottomIsGoingLeft = !VectorUtils.IsVectorPointingToSide(curveModel.BottomCurves.FirstOrDefault().GetVectorOfCurve(), leftDir, 0d);
            bool topIsGoingLeft = !VectorUtils.IsVectorPointingToSide(curveModel.TopCurves.FirstOrDefault().GetVectorOfCurve(), leftDir, 0d);

            if (bottomIsGoingLeft)
            {
                curveModel.BottomCurves.Reverse();
                if (fixTopBottomDirections)
                {
                    ReverseCurves(curveModel.BottomCurves);
                }
                // The uncut list gets the same reversal as the cut list so the two stay aligned.
                curveModel.BottomCurvesUnCut.Reverse();
                if (fixTopBottomDirections)
                {
                    ReverseCurves(curveModel.BottomCurvesUnCut);
                }
            }
            if (topIsGoingLeft)
            {
                curveModel.TopCurves.Reverse();
                if (fixTopBottomDirections)
                {
                    ReverseCurves(curveModel.TopCurves);
                }
                curveModel.TopCurvesUnCut.Reverse();
                if (fixTopBottomDirections)
                {
                    ReverseCurves(curveModel.TopCurvesUnCut);
                }
            }

            

            return curveModel;
        }

        /// <summary>
        /// Only the geometry of each element is flipped; the list order is unchanged, so callers
        /// reverse the list separately.
        /// </summary>
        private static void ReverseCurves(List<Curve> curves)
        {
            for (int i = 0; i < curves.Count; i++)
            {
                curves[i] = curves[i].ReverseCurve();
            }
        }

        /// <summary>
        /// Up to four candidates arrive in the order: groupOne first, groupOne last, groupTwo
        /// first, groupTwo last. Only the first and the last candidate are tested against the
        /// anchors. If one candidate touches both anchors, it becomes leftSide because that check
        /// runs second. Candidates that match neither anchor are already removed from the groups,
        /// so they end up in no list of the model.
        /// </summary>
        private static void GetVerticalSideCurves(XYZ leftDir, 
            List<CurveAndEndPoints> groupOne, List<CurveAndEndPoints> groupTwo, 
            CurveAndEndPoints mostRight, CurveAndEndPoints mostLeft, out Curve leftSide, out Curve rightSide)
        {
            leftSide = null;
            rightSide = null;
            List<CurveAndEndPoints> pretenders = GetVerticalSidePretenders(leftDir, groupOne, groupTwo);
            if (pretenders.Any())
            {
                bool removeFirst = false;
                if (pretenders.FirstOrDefault().JoinsToPoint(mostRight.StartPoint))
                {
                    rightSide = pretenders.FirstOrDefault().Curve;
                    removeFirst = true;
                }
                if (pretenders.FirstOrDefault().JoinsToPoint(mostLeft.StartPoint))
                {
                    leftSide = pretenders.FirstOrDefault().Curve;
                    removeFirst = true;
                }
                if (removeFirst)
                {
                    pretenders.RemoveAt(0);
                    removeFirst = false;
                }
                if (pretenders.Count > 0)
                {
                    if (pretenders.LastOrDefault().JoinsToPoint(mostRight.StartPoint))
                    {
                        rightSide = pretenders.LastOrDefault().Curve;
                        removeFirst = true;
                    }
                    if (pretenders.LastOrDefault().JoinsToPoint(mostLeft.StartPoint))
                    {
                        leftSide = pretenders.LastOrDefault().Curve;
                        removeFirst = true;
                    }
                }

                if (removeFirst)
                {
                    pretenders.RemoveAt(pretenders.Count - 1);
                }
            }

        }

        /// <summary>
        /// The last-curve check needs at least two curves left after the first check. For example,
        /// three curves with both ends perpendicular to leftDir leave one curve, while two such
        /// curves lose only the first.
        /// </summary>
        private static List<CurveAndEndPoints> GetVerticalSidePretenders(XYZ leftDir, List<CurveAndEndPoints> groupOne, List<CurveAndEndPoints> groupTwo)
        {
            List<CurveAndEndPoints> pretenders = new List<CurveAndEndPoints>();

            if (groupOne.Count > 0)
            {
                if (VectorUtils.IsVectorsPerpendicular(leftDir, groupOne.FirstOrDefault().Curve.GetVectorOfCurve()))
                {
                    pretenders.Add(groupOne.FirstOrDefault());
                    groupOne.RemoveAt(0);
                }
                if (groupOne.Count > 1 && VectorUtils.IsVectorsPerpendicular(leftDir, groupOne.LastOrDefault().Curve.GetVectorOfCurve()))
                {
                    pretenders.Add(groupOne.LastOrDefault());
                    groupOne.RemoveAt(groupOne.Count - 1);
                }
            }

            if (groupTwo.Count > 0)
            {
                if (VectorUtils.IsVectorsPerpendicular(leftDir, groupTwo.FirstOrDefault().Curve.GetVectorOfCurve()))
                {
                    pretenders.Add(groupTwo.FirstOrDefault());
                    groupTwo.RemoveAt(0);
                }
                if (groupTwo.Count > 1 && VectorUtils.IsVectorsPerpendicular(leftDir, groupTwo.LastOrDefault().Curve.GetVectorOfCurve()))
                {
                    pretenders.Add(groupTwo.LastOrDefault());
                    groupTwo.RemoveAt(groupTwo.Count - 1);
                }
            }

            return pretenders;
        }

        /// <summary>
        /// Each run is reduced to the midpoint of its end points. The lists are swapped when the
        /// bottom midpoint ranks higher along the given direction.
        /// </summary>
        public static void FlipBottomWithTopIfNeeded(ProfileCurveModel curveModel, XYZ_ByDirectionComparer bottomTopComparer)
        {
            XYZ topCurve = PointUtils.GetMiddlePoint(curveModel.TopCurves.GetEndPoints(true));
            XYZ bottomCurve = PointUtils.GetMiddlePoint(curveModel.BottomCurves.GetEndPoints(true));

            if (bottomTopComparer.IsGreater(bottomCurve, topCurve))
            {
                List<Curve> tempCurve = curveModel.TopCurves;
                curveModel.TopCurves = curveModel.BottomCurves;
                curveModel.BottomCurves = tempCurve;
            }
        }

        /// <summary>
        /// When both arrays have the same Size, the input list is returned as it is. Otherwise,
        /// every curve of allCurves that overlaps or equals (within 0.0001) an input curve is
        /// collected, in allCurves order, once per matching input curve. An exception returns
        /// whatever was collected so far.
        /// </summary>
        public static List<Curve> RecalculateProfileBottomCurves(List<Curve> profileBottomCurves, List<Curve> allCurves, CurveArray profile, CurveArray profileWithOpenings)
        {
            List<Curve> result = profileBottomCurves;
            try
            {
                if (profile.Size != profileWithOpenings.Size)
                {
                    result = new List<Curve>();
                    foreach (Curve curve in allCurves)
                    {
                        foreach (Curve curve2 in profileBottomCurves)
                        {
                            if (curve.Intersect(curve2) == SetComparisonResult.Overlap || curve.AreEqualInAnyDirection(curve2, 0.0001))
                            {
                                result.Add(curve);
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

        /// <summary>
        /// Uses the same test as RecalculateProfileBottomCurves, but the outer loop runs over the
        /// input curves, so the result follows their order instead of allCurves order.
        /// </summary>
        public static List<Curve> RecalculateProfileBottomCurvesOther(List<Curve> profileBottomCurves, List<Curve> allCurves, CurveArray profile, CurveArray profileWithOpenings)
        {
            List<Curve> result = profileBottomCurves;
            try
            {
                if (profile.Size != profileWithOpenings.Size)
                {
                    result = new List<Curve>();
                    foreach (Curve curve in profileBottomCurves)
                    {
                        foreach (Curve curve2 in allCurves)
                        {
                            if (curve2.Intersect(curve) == SetComparisonResult.Overlap || curve2.AreEqualInAnyDirection(curve, 0.0001))
                            {
                                result.Add(curve2);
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



        /// <summary>
        /// With two or more curves, only the join of the first curve's end to the second curve's
        /// start (within 0.0001) is checked, and direction plays no part. A single curve is checked
        /// against direction. A null or empty list, or an exception, gives false.
        /// </summary>
        public static bool IsGoingByDirection(List<Curve> curves, XYZ direction)
        {
            try
            {
                if (curves != null)
                {
                    if (curves.Count > 1)
                    {
                        return curves.FirstOrDefault().GetEndPoint(1).IsTwoPointsEqualByDoubleComparison(curves[1].GetEndPoint(0), 0.0001);
                    }
                    else if (curves.Count == 1)
                    {
                        return curves[0].GetVectorOfCurve().IsVectorPointingToSide(direction, 0d);
                    }
                }
            }
            catch 
            { 
            }
            return false;
        }

    }
}
