/*
 * Finds closed cut-out loops in a framing member's outline. Side cut-outs are found from one side
 * curve, and top or bottom cut-outs from every outline curve that runs parallel to the frame's
 * bottom-to-top direction. In both cases the outline curves that lie on the line of a boundary
 * curve are sorted along the frame, and each neighbouring pair is passed to GetInnerClosedProfile.
 * That method takes the shorter run of outline curves between the pair, and CloseLoop then closes
 * it with a connecting line. SideCutOutProfileProtectorFromTopBottomPlateChanges runs the side
 * search once when it is built and then answers whether a given curve belongs to one of those
 * loops.
 */
namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    using LanmeNo.Geometry;
    using LanmeNo.Geometry.Comparers;
    using LanmeNo.Geometry.Extensions;
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SideCutOutAnalyzer
    {
        /// <summary>
        /// Cut outs from the side of a plate., that is where the plate structure would normaly cut to house another mem stud.
        /// </summary>
        public List<List<Curve>> CalculateSideCutOutLoops(List<Curve> allCurves, Curve cutWithCurve, XYZ frameBottomToTopDirection)
        {
            var result = new List<List<Curve>>();
            try
            {
                // Outlines of three or fewer curves are skipped, and the result stays empty.
                if (allCurves.Count > 3)
                {
                    // The clone keeps the caller's curve unchanged while MakeUnbound turns it into
                    // an infinite curve, so outline curves are tested against the whole line of
                    // the side and not just its bounded segment.
                    var cutWith = cutWithCurve.Clone();
                    cutWith.MakeUnbound();
                    var subsetOrEqualCurves = allCurves.FindAll(c => IntersectionUtils.IsCurvesSubsetOrEqual(c, cutWith));
                    // At least two such curves are needed, because each loop lies between a
                    // neighbouring pair of them.
                    if (subsetOrEqualCurves.Count >= 2)
                    {
                        // Sorting along the frame direction makes consecutive entries neighbours
                        // along the side, so pieces A, B and C give the pairs (A,B) and (B,C), and
                        // at most one loop comes from each pair.
                        subsetOrEqualCurves.Sort(new CurveByDirectionComparer(frameBottomToTopDirection, false));
                        for (int i = 0; i < subsetOrEqualCurves.Count - 1; i++)
                        {
                            var profile = GetInnerClosedProfile(allCurves, subsetOrEqualCurves[i], subsetOrEqualCurves[i + 1]);
                            if (profile.Any())
                            {
                                result.Add(profile);
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            // Any exception above is passed on to the caller, so no partial list is returned.
            return result;
        }

        /// <param name="isCurveIsValidToFormCutOut">Defines if a curve could be taken as a valid curve to form a profile
        /// by plugging it to the end of beams</param>
        public List<List<Curve>> CalculateTopBottomCutOutLoops(List<Curve> allCurves, XYZ frameBottomToTopDirection, Func<Curve, List<List<Curve>>, bool> isCurveIsValidToFormCutOut)
        {
            var result = new List<List<Curve>>();
            try
            {
                if (allCurves.Count > 3)
                {
                    // Candidates are curves whose direction matches the frame direction in either
                    // sense, within the vector utility's tolerance.
                    var topBottomCandidateCurves = allCurves.FindAll(c =>
                        VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(c), frameBottomToTopDirection));

                    foreach (var c in topBottomCandidateCurves)
                    {
                        // The callback receives the loops found so far, so its decision for a
                        // later curve can depend on earlier results.
                        if (isCurveIsValidToFormCutOut(c, result))
                        {
                            var cutWith = c.Clone();
                            cutWith.MakeUnbound();
                            var subsetOrEqualCurves = allCurves.FindAll(c => IntersectionUtils.IsCurvesSubsetOrEqual(c, cutWith));
                            if (subsetOrEqualCurves.Count >= 2)
                            {
                                subsetOrEqualCurves.Sort(new CurveByDirectionComparer(frameBottomToTopDirection, false));
                                for (int i = 0; i < subsetOrEqualCurves.Count - 1; i++)
                                {
                                    var profile = GetInnerClosedProfile(allCurves, subsetOrEqualCurves[i], subsetOrEqualCurves[i + 1]);
                                    if (profile.Any())
                                    {
                                        result.Add(profile);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Get the profile between the two curves.
        /// </summary>
        private List<Curve> GetInnerClosedProfile(List<Curve> allCurves, Curve sideTouchingCurve1, Curve sideTouchingCurve2)
        {
            // Both boundary curves are located in allCurves with a tolerance of 0.0001 in either
            // direction, and neither boundary is copied into the result. For example, with 8
            // curves, index1 = 2 and index2 = 5, the first group is curves 3 and 4, and the second
            // group wraps around as curves 6, 7, 0 and 1. If the first group is shorter it wins,
            // but with only two curves it is then cleared.
            var result = new List<Curve>();
            var index1 = allCurves.FindIndex(c => c.AreEqualInAnyDirection(sideTouchingCurve1, 0.0001));
            var index2 = allCurves.FindIndex(c => c.AreEqualInAnyDirection(sideTouchingCurve2, 0.0001));
            if (index1 != -1 && index2 != -1 && index1 != index2)
            {
                if (index1 > index2)
                {
                    // The swap makes index1 the lower index, so both loops below walk forward
                    // through the list.
                    SwapUtills.Swap(ref index1, ref index2);
                }
                // 1. Loop on all curves betwween index1 and index2 and add them all to one group.
                // 2. Loop on all curves between index2 and index1 ( loop around the list as necessary)
                //    and add all them to the second group.
                // 3. Return the group with the smaller length.
                var curvesGroup = new List<Curve>();
                for (int i = index1 + 1; i < index2; i++)
                {
                    curvesGroup.Add(allCurves[i]);
                }
                var curvesGroup2 = new List<Curve>();
                for (int i = index2 + 1; i < allCurves.Count; i++)
                {
                    curvesGroup2.Add(allCurves[i]);
                }
                for (int i = 0; i < index1; i++)
                {
                    curvesGroup2.Add(allCurves[i]);
                }
                // When the two lengths are equal, the wrapping second group is used.
                if (curvesGroup.Sum(x => x.ApproximateLength) < curvesGroup2.Sum(x => x.ApproximateLength))
                {
                    result = curvesGroup;
                }
                else
                {
                    result = curvesGroup2;
                }
                // Fewer than three curves cannot form a closed profile, so an empty list tells
                // callers to skip this pair.
                if (result.Count < 3)
                {
                    result.Clear();
                }
                else
                {
                    result = CloseLoop(result);
                }
            }
            return result;
        }

        /// <summary>
        /// Collects only the curves strictly between startIndex and endIndex, without wrapping
        /// around the list. It returns an empty list when either index is -1, when the indices are
        /// equal, or when fewer than three curves lie between them.
        /// </summary>
        private List<Curve> GetClosedProfile(List<Curve> allCurves, int startIndex, int endIndex, bool iterateFromEndIndexToEndOfListAndToStart)
        {
            var result = new List<Curve>();
            if (startIndex != -1 && endIndex != -1 && startIndex != endIndex)
            {
                for (int i = startIndex + 1; i < endIndex; i++)
                {
                    result.Add(allCurves[i]);
                }
                if (result.Count < 3)
                {
                    result.Clear();
                }
            }
            return result;
        }


        /// <summary>
        /// Changes the given list in place and also returns it. A connector is added from the end
        /// point of the last curve to the start point of the first curve, so for curves P0→P1,
        /// P1→P2 and P2→P3, the added line is P3→P0.
        /// </summary>
        public static List<Curve> CloseLoop(List<Curve> unclosedLoop)
        {
            try
            {
                var startCurve = unclosedLoop.First();
                var endCurve = unclosedLoop.Last();
                var lineConnector = LineUtils.NewLineBound(endCurve.GetEndPoint(1), startCurve.GetEndPoint(0));
                // For exactly two curves, if no connector was produced, the opposite pair of ends
                // is joined instead.
                if (unclosedLoop.Count == 2 && lineConnector == null)
                {
                    lineConnector = LineUtils.NewLineBound(endCurve.GetEndPoint(0), startCurve.GetEndPoint(1));
                }
                unclosedLoop.Add(lineConnector);
            }
            catch
            {
            }
            // If an exception occurs, for example when First is called on an empty list, the list
            // is returned unchanged.
            return unclosedLoop;
        }
    }

    /// <summary>
    /// The constructor computes side cut-out loops immediately for each side curve that is not
    /// null, and the queries afterwards only read that cached list. Changing _allCurves later does
    /// not refresh the loops.
    /// </summary>
    public class SideCutOutProfileProtectorFromTopBottomPlateChanges
    {
        private readonly List<Curve> _allCurves;
        private readonly Curve? _leftSideCurve;
        private readonly Curve? _rightSideCurve;
        private readonly XYZ _bottomToTopDirection;
        private readonly List<List<Curve>> _protectedSideCutOutCurves = new List<List<Curve>>();
        public SideCutOutProfileProtectorFromTopBottomPlateChanges(List<Curve> allCurves, Curve? leftSideCurve, Curve? rightSideCurve, XYZ bottomToTopDirection)
        {
            _allCurves = allCurves;
            _leftSideCurve = leftSideCurve;
            _rightSideCurve = rightSideCurve;
            _bottomToTopDirection = bottomToTopDirection;
            Analyze();
        }

        private void Analyze()
        {
            AddProtectedCutOuts(_leftSideCurve);
            AddProtectedCutOuts(_rightSideCurve);
        }

        private void AddProtectedCutOuts(Curve? sideCurve)
        {
            if (sideCurve != null)
            {
                var finder = new SideCutOutAnalyzer();
                _protectedSideCutOutCurves.AddRange(
                    finder.CalculateSideCutOutLoops(_allCurves, sideCurve, _bottomToTopDirection));
            }
        }

        public bool IsCurveProtectedSideCutOutCurve(Curve c)
        {
            // Returns true when the curve matches any curve of any protected loop, in either
            // direction, within 0.0001.
            return _protectedSideCutOutCurves
                .Any(loop => loop.Any(loopCurve => loopCurve.AreEqualInAnyDirection(c, 0.0001)));
        }
    }
}
