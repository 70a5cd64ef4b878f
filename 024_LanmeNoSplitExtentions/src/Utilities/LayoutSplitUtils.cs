/*
 * Computes where a Revit layout curve is split for framing, returning LayoutSplitPoint lists built
 * from a point and a FrameSide tag, plus a split line for boundary splits. Spacing-driven layouts
 * either pass the curve to SplitUtilities splitters and take the ordered piece endpoints, or count
 * studs from each end toward the curve's centre; in that second case the left pass's remainder
 * feeds the right pass. Boundary splits start where bottom or top curves meet each other or the
 * side curves. From there a line runs along the frame's bottom-to-top direction (reversed for the
 * top) to the opposite boundary, and its start is projected onto the layout curve. Opening splits
 * project each opening profile onto the curve and emit a left and right point pair widened by an
 * offset. All members are static and share no state, and several swallow exceptions and return
 * whatever they had gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;

namespace LanmeNo.SplitExtentions.Utilities
{
    /// <summary>
    /// Holds only static members and no fields, so every call works solely on its arguments.
    /// </summary>
    public class LayoutSplitUtils
    {
        /// <summary>
        /// Returns split points for layoutC according to spacingType and reports the end gaps
        /// through calculatedDGL and calculatedDGR. MaximalSpacing evens out the spacing and leaves
        /// both gaps at 0. Both, Start and End take their points from SplitUtilities pieces. Every
        /// other type builds its points from the two ends toward centerPoint, or toward the curve's
        /// middle when centerPoint is null. studSpacing and leftRightSpacing are ref, so the
        /// MaximalSpacing change reaches the caller.
        /// </summary>
        public static List<LayoutSplitPoint> CalculateLayoutPointsForLeftAndRightSidesOfLayoutCurve(Curve layoutC, SpacingType spacingType, ref double studSpacing, ref double leftRightSpacing, XYZ leftDir, XYZ rightDir, out double calculatedDGL, out double calculatedDGR, LayoutSplitOptions splitOptions = null, double dgl = 0, double dgr = 0, double LeftOffset = 0, double RightOffset = 0, XYZ centerPoint = null)
        {
            // Defaulting here lets the later reads of AllowDglrBiggerThenStudSpacing and
            // AllowCenterForFreeBoth go ahead when no options are passed.
            if (splitOptions == null)
                splitOptions = new LayoutSplitOptions();

            List<LayoutSplitPoint> layoutPoints = new List<LayoutSplitPoint>();
            double newDGL = 0;
            double newDGR = 0;
            // For MaximalSpacing the spacing is shrunk until it divides the length evenly, and the
            // edge spacing takes the same value, so all pieces are alike; the gaps are not
            // recomputed for this type.
            if (spacingType == SpacingType.MaximalSpacing)
            {
                studSpacing = RecalculateStudSpacing(layoutC.Length, studSpacing);
                leftRightSpacing = studSpacing;
            }
            else if (dgl.IsDoublesEqual(0) && dgr.IsDoublesEqual(0))
                                RecalculateDGLandDGR(spacingType, layoutC.Length, studSpacing, leftRightSpacing, out newDGL, out newDGR, splitOptions.AllowDglrBiggerThenStudSpacing, LeftOffset, RightOffset);
            else
            {
                // The gaps are recomputed only when both dgl and dgr are zero; if either is
                // non-zero, both are taken as given, a zero one included.
                newDGL = dgl;
                newDGR = dgr;
            }
            // Assigning the out values here covers every branch; Start and End overwrite them
            // below from the measured piece lengths once their split succeeds.
            calculatedDGL = newDGL;
            calculatedDGR = newDGR;
            if (spacingType == SpacingType.MaximalSpacing)
            {
                // The pieces are cleared of nulls, ordered along rightDir and reduced to their
                // points, so the points follow rightDir whatever the curve's own start and end;
                // each point is tagged Distance.
                List<Curve> arrayPieces = SplitUtilities.GetSplitedCurveByMaximalSpacing(layoutC, studSpacing);
                if (!arrayPieces.IsNullOrEmptyIList())
                {
                    // The second emptiness check catches a list that held only nulls.
                    arrayPieces.RemoveAll(x => x == null);
                    if (!arrayPieces.IsNullOrEmptyIList())
                    {
                        arrayPieces = CurveArrayUtils.OrderCurvesByDirection(arrayPieces, rightDir);
                        List<XYZ> linearPoints = CurveArrayUtils.GetAllPoints(arrayPieces, true);
                        if (!linearPoints.IsNullOrEmptyIList())
                            linearPoints.ForEach(x =>
                                layoutPoints.Add(new LayoutSplitPoint(FrameSide.Distance, x)));
                    }
                }
            }
            else if (spacingType == SpacingType.Both)
            {
                // Same steps as the MaximalSpacing branch, with the edge spacing kept at both
                // ends; the points are tagged LeftAndRight.
                List<Curve> arrayPieces = SplitUtilities.GetSplitedCurveBySpacingFromBoth(layoutC, studSpacing, leftRightSpacing);
                if (!arrayPieces.IsNullOrEmptyIList())
                {
                    arrayPieces.RemoveAll(x => x == null);
                    if (!arrayPieces.IsNullOrEmptyIList())
                    {
                        arrayPieces = CurveArrayUtils.OrderCurvesByDirection(arrayPieces, rightDir);
                        List<XYZ> linearPoints = CurveArrayUtils.GetAllPoints(arrayPieces, true);
                        if (!linearPoints.IsNullOrEmptyIList())
                            linearPoints.ForEach(x =>
                                layoutPoints.Add(new LayoutSplitPoint(FrameSide.LeftAndRight, x)));
                    }
                }
            }
            else if (spacingType == SpacingType.Start)
            {
                // Start spacing: the points are tagged Left, and the gaps are then read back from
                // the first and last ordered pieces.
                List<Curve> arrayPieces = SplitUtilities.GetSplitedCurveBySpacingFromStart(layoutC, studSpacing, leftRightSpacing);
                if (!arrayPieces.IsNullOrEmptyIList())
                {
                    arrayPieces.RemoveAll(x => x == null);
                    if (!arrayPieces.IsNullOrEmptyIList())
                    {
                        arrayPieces = CurveArrayUtils.OrderCurvesByDirection(arrayPieces, rightDir);
                        List<XYZ> linearPoints = CurveArrayUtils.GetAllPoints(arrayPieces, true);
                        if (!linearPoints.IsNullOrEmptyIList())
                            linearPoints.ForEach(x =>
                                layoutPoints.Add(new LayoutSplitPoint(FrameSide.Left, x)));

                        // A single piece means the whole curve is one gap, reported on the left
                        // with 0 on the right; with more pieces the last ordered piece gives
                        // calculatedDGL and the first gives calculatedDGR.
                        if (arrayPieces.Count == 1) //for single
                        {
                            calculatedDGL = arrayPieces.First().ApproximateLength;
                            calculatedDGR = 0;
                        }
                        else
                        {
                            calculatedDGL = arrayPieces.Last().ApproximateLength;
                            calculatedDGR = arrayPieces.First().ApproximateLength;
                        }
                    }
                }
            }
            else if (spacingType == SpacingType.End)
            {
                // Mirror of the Start branch using the end-based splitter; its points are also
                // tagged Left.
                List<Curve> arrayPieces = SplitUtilities.GetSplitedCurveBySpacingFromEnd(layoutC, studSpacing, leftRightSpacing);
                if (!arrayPieces.IsNullOrEmptyIList())
                {
                    arrayPieces.RemoveAll(x => x == null);
                    if (!arrayPieces.IsNullOrEmptyIList())
                    {
                        arrayPieces = CurveArrayUtils.OrderCurvesByDirection(arrayPieces, rightDir);
                        List<XYZ> linearPoints = CurveArrayUtils.GetAllPoints(arrayPieces, true);
                        if (!linearPoints.IsNullOrEmptyIList())
                            linearPoints.ForEach(x =>
                                layoutPoints.Add(new LayoutSplitPoint(FrameSide.Left, x)));

                        // With a single piece the whole length is reported as the right gap and
                        // the left gap is 0; with more pieces the assignment matches the Start
                        // branch.
                        if (arrayPieces.Count == 1) //for single
                        {
                            calculatedDGL = 0;
                            calculatedDGR = arrayPieces.First().ApproximateLength;
                        }
                        else
                        {
                            calculatedDGL = arrayPieces.Last().ApproximateLength;
                            calculatedDGR = arrayPieces.First().ApproximateLength;
                        }
                    }
                }
            }
            else
            {
                //center stud
                double leftLeftover;
                // Any other spacing type, such as FreeBoth, places studs from each end toward the
                // centre, with newDGL and newDGR as the first stud's offset from each end. The
                // left pass must run first, because its out leftover is what the right pass uses
                // to shift its distance to the centre and adjust its count.
                List<XYZ> leftPoints = GetLeftInsertPoints(layoutC, leftDir, spacingType, studSpacing, newDGL, newDGR, out leftLeftover, splitOptions.AllowCenterForFreeBoth, centerPoint: centerPoint);
                if (!leftPoints.IsNullOrEmptyIList())
                    leftPoints.ForEach(x =>
                        layoutPoints.Add(new LayoutSplitPoint(FrameSide.Left, x)));

                // The right-side points are appended after the left ones and after any centre
                // point, so the list does not run in one direction along the curve.
                List<XYZ> rightPoints = GetRightInsertPoints(layoutC, rightDir, spacingType, studSpacing, newDGR, leftLeftover, centerPoint);
                if (!rightPoints.IsNullOrEmptyIList())
                    rightPoints.ForEach(x =>
                        layoutPoints.Add(new LayoutSplitPoint(FrameSide.Right, x)));
            }
            return layoutPoints;
        }

        /// <summary>
        /// Splits the curve from the middle with SplitUtilities and tags every point Center. The
        /// gaps stay 0 unless there are more than two pieces, in which case they are the first and
        /// last ordered piece lengths. Any exception is swallowed, and the points gathered so far,
        /// possibly none, are returned.
        /// </summary>
        internal static List<LayoutSplitPoint> CalculateLayoutPointsByArrayFromMidleOfLayoutCurve(
            Curve leftToRightLine,
            ref double studSpacing, ref double leftRightSpacing, XYZ leftToRight, XYZ rightDir,
            out double calculatedDGL, out double calculatedDGR)
        {
            List<LayoutSplitPoint> layoutPoints = new List<LayoutSplitPoint>();

            calculatedDGL = 0;
            calculatedDGR = 0;
            try
            {
                List<Curve> arrayPieces = SplitUtilities.GetSplitedCurveBySpacingFromMiddle(leftToRightLine, studSpacing);
                if (!arrayPieces.IsNullOrEmptyIList())
                {
                    arrayPieces.RemoveAll(x => x == null);
                    if (!arrayPieces.IsNullOrEmptyIList())
                    {
                        arrayPieces = CurveArrayUtils.OrderCurvesByDirection(arrayPieces, rightDir);

                        if (arrayPieces.Count > 2)
                        {
                            calculatedDGL = arrayPieces.First().ApproximateLength;
                            calculatedDGR = arrayPieces.Last().ApproximateLength;
                        }

                        List<XYZ> linearPoints = CurveArrayUtils.GetAllPoints(arrayPieces, true);
                        if (!linearPoints.IsNullOrEmptyIList())
                            linearPoints.ForEach(x =>
                                layoutPoints.Add(new LayoutSplitPoint(FrameSide.Center, x)));
                    }
                }
            }
            catch
            {
            }

            return layoutPoints;
        }

        /// <summary>
        /// Like the middle split above, but uses the in-middle splitter and always sets the gaps to
        /// the first and last piece lengths; with a single piece both gaps report that piece's
        /// length.
        /// </summary>
        internal static List<LayoutSplitPoint> CalculateLayoutPointsByMidleAndArrayOfLayoutCurve(
            Curve leftToRightLine,
            ref double studSpacing, ref double leftRightSpacing, XYZ leftToRight, XYZ rightDir,
            out double calculatedDGL, out double calculatedDGR)
        {
            List<LayoutSplitPoint> layoutPoints = new List<LayoutSplitPoint>();

            calculatedDGL = 0;
            calculatedDGR = 0;
            try
            {
                List<Curve> arrayPieces = SplitUtilities.GetSplitedCurveBySpacingInMiddle(leftToRightLine, studSpacing);
                if (!arrayPieces.IsNullOrEmptyIList())
                {
                    arrayPieces.RemoveAll(x => x == null);
                    if (!arrayPieces.IsNullOrEmptyIList())
                    {
                        arrayPieces = CurveArrayUtils.OrderCurvesByDirection(arrayPieces, rightDir);
                        calculatedDGL = arrayPieces.First().ApproximateLength;
                        calculatedDGR = arrayPieces.Last().ApproximateLength;
                        List<XYZ> linearPoints = CurveArrayUtils.GetAllPoints(arrayPieces, true);
                        if (!linearPoints.IsNullOrEmptyIList())
                            linearPoints.ForEach(x =>
                                layoutPoints.Add(new LayoutSplitPoint(FrameSide.Center, x)));
                    }
                }
            }
            catch
            {
            }

            return layoutPoints;
        }

        /// <summary>
        /// Returns the length itself when it is shorter than maxSpacing, so the whole curve is one
        /// piece. Otherwise the quotient length/maxSpacing passes through RoundTruncate and then
        /// Math.Ceiling, and the length is divided by that count to give equal pieces. For length 9
        /// and maxSpacing 3 the count is 3 and the result is 3. A quotient that stays above a whole
        /// number after rounding, such as 10/3, rises to the next count, 4, which gives 2.5.
        /// </summary>
        public static double RecalculateStudSpacing(double layoutLenght, double maxSpacing)
        {
            if (layoutLenght < maxSpacing)
                return layoutLenght;
            else
            {
                double division = layoutLenght / maxSpacing;
                division = DoubleUtilities.RoundTruncate(division);
                return layoutLenght / Math.Ceiling(division);
            }
        }

        /// <summary>
        /// Derives the left and right gaps with SplitUtilities.RecalculateDglrFromSpacing. A
        /// default pair is computed first: the left gap from leftRightSpacing, and the right gap
        /// from what remains of the length after both offsets and the left gap. Start, Both and End
        /// then replace both values, while other types keep the default. Exceptions are swallowed,
        /// leaving 0 or whatever had been assigned before the failure.
        /// </summary>
        public static void RecalculateDGLandDGR(SpacingType studSpacingType, double layoutLength,
            double studSpacing, double leftRightSpacing, out double newDGL1, out double newDGR1, bool allowDglrBiggerThenStudSpacing,double LeftOffset = 0,double RightOffset=0)
        {
            newDGL1 = 0;
            newDGR1 = 0;
            try
            {
                newDGL1 = SplitUtilities.RecalculateDglrFromSpacing(leftRightSpacing, studSpacing, allowDglrBiggerThenStudSpacing);
                double recalculatedDLR = SplitUtilities.RecalculateDglrFromSpacing(layoutLength - LeftOffset - RightOffset - newDGL1, studSpacing, allowDglrBiggerThenStudSpacing);
                // A zero result for the remainder gap is replaced by a full studSpacing.
                if (recalculatedDLR.IsDoublesEqual(0))
                    newDGR1 = studSpacing;
                else
                    newDGR1 = recalculatedDLR;

                double spacing = studSpacing;
                switch (studSpacingType)
                {
                    // Start: the left gap comes from leftRightSpacing, and the right gap from the
                    // length left after the offsets and the raw leftRightSpacing, not the
                    // recalculated left gap.
                    case SpacingType.Start:
                        newDGR1 = SplitUtilities.RecalculateDglrFromSpacing(layoutLength - LeftOffset - RightOffset - leftRightSpacing, spacing, allowDglrBiggerThenStudSpacing);
                        newDGL1 = SplitUtilities.RecalculateDglrFromSpacing(leftRightSpacing, spacing, allowDglrBiggerThenStudSpacing);
                        break;
                    // Both: the same recalculated edge spacing is used at both ends.
                    case SpacingType.Both:
                        newDGR1 = SplitUtilities.RecalculateDglrFromSpacing(leftRightSpacing, spacing, allowDglrBiggerThenStudSpacing);
                        newDGL1 = newDGR1;
                        break;
                    // End: the right gap is computed first from leftRightSpacing, and the left gap
                    // from the remainder after it; the order matters because the second call reads
                    // newDGR1.
                    case SpacingType.End:
                        newDGR1 = SplitUtilities.RecalculateDglrFromSpacing(leftRightSpacing, spacing, allowDglrBiggerThenStudSpacing);
                        newDGL1 = SplitUtilities.RecalculateDglrFromSpacing(layoutLength - LeftOffset - RightOffset - newDGR1, spacing, allowDglrBiggerThenStudSpacing);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the points from the curve start toward the centre. It counts the studs that fit
        /// between offsetLeft and the centre at distanceBetween spacing, places them from the start
        /// along leftDir, and appends centerPoint when a centre stud is needed. leftOver returns
        /// the remainder past the last stud for GetRightInsertPoints. Returns null for a null
        /// curve.
        /// </summary>
        static List<XYZ> GetLeftInsertPoints(Curve layoutC, XYZ leftDir,
            SpacingType spacingType, double distanceBetween,
            double offsetLeft, double offsetRight, out double leftOver, bool allowCenterForFreeBoth,
            bool ifSingleStudPlaceFromRight = false, XYZ centerPoint = null)
        {
            leftOver = 0;
            if (layoutC != null)
            {
                if (centerPoint == null)
                    centerPoint = layoutC.GetMiddlePointOfCurve();

                double distanceBetwenLinear = distanceBetween;
                // For an Arc, the spacing and offsets go through GetDistanceOnArc for counting,
                // while the step used to place points comes back through
                // GetLinearDistanceFromArDistance, so counting and placing use different measures.
                if (layoutC is Arc)
                {
                    distanceBetween = (layoutC as Arc).GetDistanceOnArc(distanceBetween);
                    offsetLeft = (layoutC as Arc).GetDistanceOnArc(offsetLeft);
                    offsetRight = (layoutC as Arc).GetDistanceOnArc(offsetRight);

                    distanceBetwenLinear = (layoutC as Arc).GetLinearDistanceFromArDistance(distanceBetween);

                }
                XYZ startP = layoutC.GetEndPoint(0);
                var endP = layoutC.GetEndPoint(1);
                // distance spans the whole curve and distanceToMidle runs from the start to the
                // centre; both are measured with GetDistanceOnSurface.
                double distance = layoutC.GetDistanceOnSurface(startP, endP);
                double distanceToMidle = layoutC.GetDistanceOnSurface(startP, centerPoint);
                bool isCenterOfFrame = IsStudInCenterNeeded(distanceBetween, spacingType, distance, offsetLeft, offsetRight, allowCenterForFreeBoth);
                int nrStuds = CalculateNumberOfStudsLeft(distanceBetween, offsetLeft, spacingType, ref leftOver, isCenterOfFrame, distanceToMidle);
                // If no stud fits before the centre, there is no centre stud and the curve is
                // longer than one spacing, one stud is still forced so the left side is not left
                // bare.
                if (nrStuds == 0)
                    if ((distanceToMidle < distanceBetween) && (!isCenterOfFrame && distance > distanceBetween))
                    {
                        // With ifSingleStudPlaceFromRight set, leftOver becomes the whole
                        // start-to-centre distance that is handed to the right pass.
                        if (nrStuds == 0 && ifSingleStudPlaceFromRight)
                            leftOver = distanceToMidle;
                        nrStuds = 1;
                    }
                var retVal = LayoutPoints(layoutC, nrStuds, offsetLeft, distanceBetwenLinear, startP, leftDir);

                // The centre point goes last in the left list, so it is emitted once and carries
                // the Left tag.
                if (isCenterOfFrame)
                    retVal.Add(centerPoint);

                return retVal;
            }
            return null;
        }

        /// <summary>
        /// Counts left studs from offsetFromStart to the centre as floor((leftToCenter -
        /// offsetFromStart) / distanceBetween + 1). For leftToCenter 10, offset 1 and spacing 3
        /// that gives 4 studs, at 1, 4, 7 and 10, with a leftover of 0. The fourth stud lands on
        /// the centre, so it is dropped when a centre stud is added, leaving 3.
        /// </summary>
        static int CalculateNumberOfStudsLeft(double distanceBetween, double offsetFromStart,
            SpacingType spacingType, ref double leftOver, bool addOnCenter, double leftToCenter)
        {
            int retVal = (int)Math.Floor(((leftToCenter - offsetFromStart) / distanceBetween + 1));
            leftOver = (leftToCenter - offsetFromStart) % distanceBetween;

            if ((offsetFromStart + (retVal - 1) * distanceBetween).IsDoublesEqual(leftToCenter) && addOnCenter)
                retVal--;

            // A leftover within tolerance of 0 or of a full spacing is floating-point residue of
            // the modulo and is snapped to 0.
            if ((((leftOver - distanceBetween).IsDoublesEqual(0)) || leftOver.IsDoublesEqual(0)))
                leftOver = 0;

            // For Both and FreeBoth without a centre stud, a leftover over half a spacing adds one
            // stud past the centre and makes leftOver negative. For example, leftToCenter 12,
            // offset 1 and spacing 4 gives 3 studs with leftover 3, which becomes 4 studs and -1.
            // For other types, a ratio within IsDoublesEqual tolerance just under its ceiling,
            // such as 3.9999999 flooring to 3, is raised to 4.
            if (spacingType == SpacingType.Both || spacingType == SpacingType.FreeBoth)
            {
                leftOver = (leftToCenter - offsetFromStart) % distanceBetween;

                if (((leftOver - distanceBetween).IsDoublesEqual(0)) || leftOver.IsDoublesEqual(0))
                    leftOver = 0;

                if (!addOnCenter && leftOver > distanceBetween / 2)
                {
                    retVal++;
                    leftOver = leftOver - distanceBetween;
                }
            }
            else if (((double)(int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1)).IsDoublesEqual((leftToCenter - offsetFromStart) / distanceBetween + 1) &&
                     retVal != (int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1))
                retVal++;

            // A spacing within 100 of int.MaxValue forces a count of 0.
            if (int.MaxValue - distanceBetween < 100)
                retVal = 0;

            return retVal;
        }

        /// <summary>
        /// Decides whether a stud goes exactly on the centre: only Both, and FreeBoth when
        /// allowCenterForFreeBoth is true, can need one; every other type returns false.
        /// </summary>
        private static bool IsStudInCenterNeeded(double distanceBetween, SpacingType spacingType, 
            double distance, double offsetLeft, double offsetRight, bool allowCenterForFreeBoth)
        {
            if (spacingType == SpacingType.FreeBoth)
            {
                if (allowCenterForFreeBoth == true)
                    return IsAddStudOnCenter(distanceBetween, distance, offsetLeft, offsetRight);
                else
                    return false;              
            }
            else if (spacingType == SpacingType.Both)
                return IsAddStudOnCenter(distanceBetween, distance, offsetLeft, offsetRight);
            else
                return false;
        }

        /// <summary>
        /// Divides the free span between the offsets by the spacing, rounds it to three decimals,
        /// takes the ceiling and adds one to count the studs across the span; an odd count puts a
        /// stud on the centre. Span 8 with spacing 4 gives 3 studs, so true, while spacing 8/3
        /// gives 4, so false. The rounding stops a ratio like 2.0000001 from ceiling to 3. A zero
        /// span gives 1 and true, and a negative span gives false.
        /// </summary>
        static bool IsAddStudOnCenter(double distanceBetween, double distance, double offsetLeft, double offsetRight)
        {
            bool addOnCenter = false;
            int NBetweenStuds;
            var distanceBetweenStuds = (distance - offsetLeft - offsetRight);
            if (distanceBetweenStuds < 0)
                NBetweenStuds = 0;
            else
            {
                NBetweenStuds = (int)Math.Ceiling(Math.Round(distanceBetweenStuds / distanceBetween, 3)) + 1;
            }
            
            if (NBetweenStuds == 0 || NBetweenStuds % 2 == 1)
                addOnCenter = true;
            // This check comes after the parity test and overrides the NBetweenStuds == 0 case,
            // which only a negative span produces.
            if (distanceBetweenStuds < 0)
                addOnCenter = false;
            return addOnCenter;
        }

        /// <summary>
        /// Mirror of GetLeftInsertPoints measured from the curve end along rightDir, with
        /// offsetRight as the first stud's distance from the end and leftLeftover shifting the
        /// centre distance. It returns null both for a null curve and when no stud fits.
        /// </summary>
        static List<XYZ> GetRightInsertPoints(Curve layoutC, XYZ rightDir,
            SpacingType spacingType, double distanceBetween, double offsetRight, double leftLeftover,
            XYZ centerPoint = null)
        {
            if (layoutC != null)
            {
                if (centerPoint == null)
                    centerPoint = layoutC.GetMiddlePointOfCurve();

                double distanceBetwenLinear = distanceBetween;
                // Only the spacing and offsetRight are converted for an Arc, since this side has
                // no left offset.
                if (layoutC is Arc)
                {
                    distanceBetween = (layoutC as Arc).GetDistanceOnArc(distanceBetween);
                     offsetRight = (layoutC as Arc).GetDistanceOnArc(offsetRight);

                    distanceBetwenLinear = (layoutC as Arc).GetLinearDistanceFromArDistance(distanceBetween);

                }

                XYZ startP = layoutC.GetEndPoint(0);
                var endP = layoutC.GetEndPoint(1);
                double distance = layoutC.GetDistanceOnSurface(startP, endP);
                // rightToCenter is measured from the end, which is where the right studs start.
                double rightToCenter = layoutC.GetDistanceOnSurface(endP, centerPoint);
                int nrStuds = CalculateNumberOfStudsRight(distanceBetween, offsetRight, spacingType, leftLeftover, ref rightToCenter);
                if (nrStuds > 0)
                    return LayoutPoints(layoutC, nrStuds, offsetRight, distanceBetwenLinear, endP, rightDir);
            }
            return null;
        }

        /// <summary>
        /// Counts right studs toward the centre using the distance before the left leftover is
        /// added, then tests the last stud against the shifted centre. For rightToCenter 10, offset
        /// 1, spacing 3 and leftover 0 there are 4 studs, at 1, 4, 7 and 10. The last one lands on
        /// the centre and is dropped, leaving 3. Both and FreeBoth keep such a stud when the
        /// leftover, rounded to three decimals, is positive. rightToCenter is ref and comes back
        /// shifted.
        /// </summary>
        static int CalculateNumberOfStudsRight(double distanceBetween, double offsetFromStart, SpacingType spacingType, double leftLeftover, ref double rightToCenter)
        {
            int retVal = (int)Math.Floor((rightToCenter-offsetFromStart) / distanceBetween + 1);
            rightToCenter = rightToCenter + leftLeftover;

            // A spacing of exactly int.MaxValue gives 0 here, and the within-100 check below
            // covers values close to it.
            if (distanceBetween == int.MaxValue)
                retVal = 0;

            if ((((retVal - 1) * distanceBetween) + offsetFromStart).IsDoublesEqual(rightToCenter))
            {
                retVal--;
                if (spacingType == SpacingType.Both || spacingType == SpacingType.FreeBoth)
                    if (Math.Round(leftLeftover,3) > 0)
                        retVal++;
            }

            // When the left leftover exceeds half a spacing, a last stud lying exactly (spacing -
            // leftover) short of the shifted centre is also dropped.
            if (leftLeftover > (distanceBetween / 2) && (((retVal - 1) * distanceBetween + offsetFromStart)).IsDoublesEqual(rightToCenter - (distanceBetween - leftLeftover)))
                retVal--;

            if (int.MaxValue - distanceBetween < 100)
                retVal = 0;


            // If the shifted centre distance is shorter than the offset, which a negative leftover
            // from the left pass can cause, no right studs are placed.
            if (rightToCenter - offsetFromStart < 0)
                retVal = 0;

            return retVal;
        }

        /// <summary>
        /// Places points along layoutC from startPoint in pushDir. The first sits at
        /// offsetFromStart, and each later one sits at i * offset from that first point, not from
        /// the previous one; with offsetFromStart 1, offset 3 and nr 3 they lie 1, 4 and 7 from the
        /// start. The first point is added for any nr, so an nr of 0 or 1 yields one point. An
        /// exception stops placement and returns the points made so far.
        /// </summary>
        static List<XYZ> LayoutPoints(Curve layoutC, int nr, double offsetFromStart, double offset, XYZ startPoint, XYZ pushDir)
        {
            List<XYZ> retVal = new List<XYZ>();
            try
            {
                var firstP = layoutC.OffsetPointOnCurve(startPoint, pushDir, offsetFromStart);
                retVal.Add(firstP);
                if (nr > 1)
                {
                    for (int i = 1; i < nr; i++)
                    {
                        var currP = layoutC.OffsetPointOnCurve(firstP, pushDir, (i * offset));
                        retVal.Add(currP);
                    }
                }
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Builds split lines that rise from the bottom boundary. Several bottom curves go to
        /// SplitByConnectionsBetweenRidges. A single bottom curve with top curves present splits
        /// where the left and right curves join it. With no bottom curves, touching left and right
        /// sides split the triangle at their apex. Any other combination returns an empty list.
        /// </summary>
        public static List<LayoutSplitPoint> SplitByBottomSegmentConnectionPoints(Document doc, Curve layoutC,
            FrameVectorBase frameVectors, List<Curve> LeftSideCurves, List<Curve> RightSideCurves,
            List<Curve> BottomCurves, List<Curve> TopCurves)
        {
            List<LayoutSplitPoint> retVal = new List<LayoutSplitPoint>();

            // The split lines are cast toward these curves, so the bottom curves are left out of
            // the targets.
            List<Curve> oposideCurves = new List<Curve>();
            if (!LeftSideCurves.IsNullOrEmptyIList())
                oposideCurves.AddRange(LeftSideCurves);
            if (!RightSideCurves.IsNullOrEmptyIList())
                oposideCurves.AddRange(RightSideCurves);
            if (!TopCurves.IsNullOrEmptyIList())
                oposideCurves.AddRange(TopCurves);

            

            if (!LeftSideCurves.IsNullOrEmptyIList() &&
                    !RightSideCurves.IsNullOrEmptyIList() &&
                    !BottomCurves.IsNullOrEmptyIList() && BottomCurves.Count > 1)
            {
                retVal = SplitByConnectionsBetweenRidges(doc, layoutC,
                                        BottomCurves,
                                        frameVectors.BottomToTop,
                                        oposideCurves,
                                        SplitBy.BottomIntersection);
            }
            else if (!LeftSideCurves.IsNullOrEmptyIList() &&
                    !RightSideCurves.IsNullOrEmptyIList() &&
                    !BottomCurves.IsNullOrEmptyIList() &&
                    !TopCurves.IsNullOrEmptyIList() && BottomCurves.Count == 1)
            {
                Curve bottomCurve = BottomCurves[0];
                if (bottomCurve != null)
                {
                    // On each side only the first side curve connected to the bottom curve is
                    // used.
                    Curve leftCurve = LeftSideCurves.Find(lC => lC.AreConnected(bottomCurve));
                    Curve rightCurve = RightSideCurves.Find(rC => rC.AreConnected(bottomCurve));
                    if (leftCurve != null)
                    {
                        XYZ conPoint = leftCurve.GetConnectionPoint(bottomCurve);
                        // A line from the joint along BottomToTop is intersected with the opposite
                        // curves, and the split runs from the joint to that hit.
                        XYZ curveIntersection = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(conPoint, frameVectors.BottomToTop, false),
                        oposideCurves, conPoint);
                        if (curveIntersection != null)
                        {
                            Line splitLine = LineUtils.NewLine(curveIntersection, conPoint);
                            // A split line that coincides, in either direction, with an existing
                            // boundary curve adds nothing and is skipped.
                            if (!oposideCurves.Any(x => x.AreEqualInAnyDirection(splitLine)))
                            {
                                LayoutSplitPoint lSPoint = new LayoutSplitPoint();
                                lSPoint.L = splitLine;
                                // P is the joint projected perpendicularly onto layoutC.
                                lSPoint.P = (layoutC as Line).GetPointProjectedPerpendicular(conPoint);

                                lSPoint.SplitBy = SplitBy.BottomIntersection;
                                lSPoint.Side = FrameSide.Left;
                                lSPoint.SplitPointIntersectingCurves.Add(leftCurve);
                                lSPoint.SplitPointIntersectingCurves.Add(bottomCurve);
                                retVal.Add(lSPoint);
                            }
                        }
                    }
                    // The right side repeats the left-side steps with the curve joined to the
                    // bottom on the right and the Right tag, so one call can produce two points.
                    if (rightCurve != null)
                    {
                        XYZ conPoint = rightCurve.GetConnectionPoint(bottomCurve);
                        XYZ curveIntersection = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(conPoint, frameVectors.BottomToTop, false),
                         oposideCurves, conPoint);
                        if (curveIntersection != null)
                        {
                            Line splitLine = LineUtils.NewLine(curveIntersection, conPoint);
                            if (!oposideCurves.Any(x => x.AreEqualInAnyDirection(splitLine)))
                            {
                                LayoutSplitPoint lSPoint = new LayoutSplitPoint();
                                lSPoint.L = splitLine;
                                lSPoint.P = (layoutC as Line).GetPointProjectedPerpendicular(conPoint);
                                lSPoint.SplitBy = SplitBy.BottomIntersection;
                                lSPoint.Side = FrameSide.Right;
                                lSPoint.SplitPointIntersectingCurves.Add(rightCurve);
                                lSPoint.SplitPointIntersectingCurves.Add(bottomCurve);
                                retVal.Add(lSPoint);
                            }
                        }
                    }

                }
            }
            else if (BottomCurves.IsNullOrEmptyIList() &&
                    (!LeftSideCurves.IsNullOrEmptyIList() && !RightSideCurves.IsNullOrEmptyIList()) &&
                    LeftSideCurves.Any(lC => RightSideCurves.Any(rC => lC.AreConnected(rC))))
            {
                retVal = SplitTriangleByLeftRightSidesConnectionPoint(doc, layoutC,
                                                    LeftSideCurves,
                                                    RightSideCurves,
                                                    TopCurves,
                                                    frameVectors.BottomToTop,
                                                    SplitBy.BottomIntersection);
            }


            return retVal;
        }

        /// <summary>
        /// Mirror of SplitByBottomSegmentConnectionPoints for the top boundary, casting along the
        /// reversed BottomToTop and targeting the left, right and bottom curves. In the single-top
        /// case the skip test compares the split line only with the side curve it starts from, and
        /// no intersecting curves are recorded.
        /// </summary>
        public static List<LayoutSplitPoint> SplitByTopSegmentConnectionPoints(Document doc, Curve layoutC, 
            FrameVectorBase frameVectors, List<Curve> LeftSideCurves, List<Curve> RightSideCurves, 
            List<Curve> BottomCurves, List<Curve> TopCurves)
        {
            List<LayoutSplitPoint> retVal = new List<LayoutSplitPoint>();

            List<Curve> oposideCurves = new List<Curve>();
            if (!LeftSideCurves.IsNullOrEmptyIList())
                oposideCurves.AddRange(LeftSideCurves);
            if (!RightSideCurves.IsNullOrEmptyIList())
                oposideCurves.AddRange(RightSideCurves);
            if (!BottomCurves.IsNullOrEmptyIList())
                oposideCurves.AddRange(BottomCurves);

            

            if (!LeftSideCurves.IsNullOrEmptyIList() &&
                !RightSideCurves.IsNullOrEmptyIList() &&
                !TopCurves.IsNullOrEmptyIList() && TopCurves.Count > 1)
            {
                retVal = SplitByConnectionsBetweenRidges(doc, layoutC,
                                        TopCurves,
                                        frameVectors.BottomToTop.Negate(),
                                        oposideCurves,
                                        SplitBy.TopIntersection);
            }
            else if (!LeftSideCurves.IsNullOrEmptyIList() &&
                    !RightSideCurves.IsNullOrEmptyIList() &&
                    !TopCurves.IsNullOrEmptyIList() &&
                    !BottomCurves.IsNullOrEmptyIList() && TopCurves.Count == 1)
            {
                Curve topCurve = TopCurves[0];
                if (topCurve != null)
                {
                    Curve leftCurve = LeftSideCurves.Find(lC => lC.AreConnected(topCurve));
                    Curve rightCurve = RightSideCurves.Find(rC => rC.AreConnected(topCurve));
                    if (leftCurve != null)
                    {
                        XYZ conPoint = leftCurve.GetConnectionPoint(topCurve);
                        XYZ curveIntersection = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(conPoint, frameVectors.BottomToTop.Negate(), false),
                        oposideCurves, conPoint);
                        if (curveIntersection != null)
                        {
                            Line splitLine = LineUtils.NewLine(curveIntersection, conPoint);
                            if (!leftCurve.AreEqualInAnyDirection(splitLine))
                            {
                                LayoutSplitPoint lSPoint = new LayoutSplitPoint();
                                lSPoint.L = splitLine;
                                lSPoint.P = (layoutC as Line).GetPointProjectedPerpendicular(conPoint);
                                lSPoint.SplitBy = SplitBy.TopIntersection;
                                lSPoint.Side = FrameSide.Left;
                                retVal.Add(lSPoint);
                            }
                        }
                    }
                    if (rightCurve != null)
                    {
                        XYZ conPoint = rightCurve.GetConnectionPoint(topCurve);
                        XYZ curveIntersection = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(conPoint, frameVectors.BottomToTop.Negate(), false),
                         oposideCurves, conPoint);
                        if (curveIntersection != null)
                        {
                            Line splitLine = LineUtils.NewLine(curveIntersection, conPoint);
                            if (!rightCurve.AreEqualInAnyDirection(splitLine))
                            {
                                LayoutSplitPoint lSPoint = new LayoutSplitPoint();
                                lSPoint.L = splitLine;
                                lSPoint.P = (layoutC as Line).GetPointProjectedPerpendicular(conPoint);
                                lSPoint.SplitBy = SplitBy.TopIntersection;
                                lSPoint.Side = FrameSide.Right;
                                retVal.Add(lSPoint);
                            }
                        }
                    }

                }
            }
            else if (TopCurves.IsNullOrEmptyIList() &&
                    (!LeftSideCurves.IsNullOrEmptyIList() && !RightSideCurves.IsNullOrEmptyIList()) &&
                    LeftSideCurves.Any(lC => RightSideCurves.Any(rC => lC.AreConnected(rC))))
            {
                retVal = SplitTriangleByLeftRightSidesConnectionPoint(doc, layoutC,
                                                    LeftSideCurves,
                                                    RightSideCurves,
                                                    BottomCurves,
                                                    frameVectors.BottomToTop.Negate(),
                                                    SplitBy.TopIntersection);

            }


            return retVal;
        }

        /// <summary>
        /// Makes two passes over the ridge curves. The first visits each distinct ridge curve,
        /// marks it analysed, and splits where it joins each non-parallel, not yet analysed ridge
        /// curve. Because a curve is marked before its neighbours are searched, each joint between
        /// two ridge curves is met once. The second pass splits where a ridge curve meets a curve
        /// from opositeCurves, taking the first non-parallel, unanalysed one per ridge curve.
        /// </summary>
        static List<LayoutSplitPoint> SplitByConnectionsBetweenRidges(Document doc, Curve layoutC, 
            List<Curve> ridgeCurves, XYZ splitLineDir,List<Curve> opositeCurves, SplitBy splitBy)
        {
            List<LayoutSplitPoint> retVal = new List<LayoutSplitPoint>();

            List<Curve> analisedCurves = new List<Curve>();
            foreach (Curve rC in ridgeCurves)
            {
                if (!analisedCurves.Any(c => c.IsCurvesEqual(rC)))
                {
                    analisedCurves.Add(rC);
                    List<Curve> cCurves = ridgeCurves.FindAll(bC => !analisedCurves.Any(c => c.IsCurvesEqual(bC)) && bC.AreConnected(rC));
                    if (!cCurves.IsNullOrEmptyIList())
                        foreach (Curve cC in cCurves)
                            if (!analisedCurves.Any(c => c.IsCurvesEqual(cC)) && !rC.AreParallel(cC,0.01))
                            {
                                LayoutSplitPoint splitPoint = CalculatSplitPoint(
                                        cC.GetConnectionPoint(rC),
                                        layoutC,
                                        splitLineDir,
                                        opositeCurves,
                                        splitBy
                                        );

                                if (splitPoint != null)
                                {
                                    // Points from this pass record both ridge curves; points from
                                    // the second pass record none and keep Side Undefined.
                                    splitPoint.SplitPointIntersectingCurves.Add(rC);
                                    splitPoint.SplitPointIntersectingCurves.Add(cC);
                                    retVal.Add(splitPoint);
                                }

                            }
                }
            }
            foreach (Curve rC in ridgeCurves)
            {
                // Every boundary curve used here is added to the analysed list, so one boundary
                // curve serves at most one ridge curve.
                Curve cC = opositeCurves.Find(bC => !analisedCurves.Any(c => c.IsCurvesEqual(bC)) && bC.AreConnected(rC));
                if (cC != null && ! rC.AreParallel(cC,0.01))
                {
                    analisedCurves.Add(cC);
                    XYZ conPoint = cC.GetConnectionPoint(rC);
                    XYZ curveIntersection = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(conPoint, splitLineDir, false),
                     opositeCurves, conPoint);
                    if (curveIntersection != null)
                    {
                        Line splitLine = LineUtils.NewLine(curveIntersection, conPoint);
                        if (!opositeCurves.Any(x => x.AreEqualInAnyDirection(splitLine)))
                        {
                            LayoutSplitPoint lSPoint = new LayoutSplitPoint();
                            lSPoint.L = splitLine;
                            lSPoint.P = (layoutC as Line).GetPointProjectedPerpendicular(conPoint);
                            lSPoint.SplitBy = splitBy;
                            lSPoint.Side = FrameSide.Undefined;

                            retVal.Add(lSPoint);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Casts a line from point along splitLineDir, intersects it with opositeCurves, and
        /// returns a split point whose line runs from the hit back to point, with P projected onto
        /// layoutC and Side Undefined. Returns null when nothing is hit or when the split line
        /// matches an existing opposite curve.
        /// </summary>
        public static LayoutSplitPoint CalculatSplitPoint(XYZ point , Curve layoutC,XYZ splitLineDir, List<Curve> opositeCurves, SplitBy splitBy)
        {
            XYZ curveIntersection = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(point, splitLineDir, false),
                         opositeCurves, point);
            if (curveIntersection != null)
            {
                Line splitLine = LineUtils.NewLine(curveIntersection, point);
                if (!opositeCurves.Any(x => x.AreEqualInAnyDirection(splitLine)))
                {
                    LayoutSplitPoint lSPoint = new LayoutSplitPoint();
                    lSPoint.L = splitLine;
                    lSPoint.P = (layoutC as Line).GetPointProjectedPerpendicular(point);
                    lSPoint.SplitBy = splitBy;
                    lSPoint.Side = FrameSide.Undefined;

                    return lSPoint;
                }
            }
            return null;
        }


        /// <summary>
        /// Handles a frame with no bottom, or no top, where the left and right sides meet.
        /// CurveUtils.FindConnectedCurves picks a touching pair, and a line from their joint along
        /// splitLineDir is cut at the boundary on the far side. The single point is tagged Center,
        /// and unlike the other splitters it is not checked against existing curves. Returns an
        /// empty list when no pair or no hit is found.
        /// </summary>
        static List<LayoutSplitPoint> SplitTriangleByLeftRightSidesConnectionPoint(Document doc, Curve layoutC, 
            List<Curve> leftSideCurves, List<Curve> rightSideCurves, List<Curve> oposideSideCurves, 
            XYZ splitLineDir, SplitBy splitBy)
        {
            List<LayoutSplitPoint> retVal = new List<LayoutSplitPoint>();
            Curve leftCurveMin = null;
            Curve rightCurveMin = null;

            if (CurveUtils.FindConnectedCurves(leftSideCurves, rightSideCurves, ref leftCurveMin, ref rightCurveMin))
            {
                XYZ conPoint = leftCurveMin.GetConnectionPoint(rightCurveMin);
                // null is passed as the reference point here, where the other calls pass the joint
                // itself.
                var curveIntersection = IntersectionUtils.FindIntersectionReal(LineUtils.NewLine(conPoint, splitLineDir, false), oposideSideCurves, null);
                if (curveIntersection != null)
                {
                    Line splitLine = LineUtils.NewLine(curveIntersection, conPoint);
                    LayoutSplitPoint lSPoint = new LayoutSplitPoint();
                    lSPoint.L = splitLine;
                    lSPoint.P = (layoutC as Line).GetPointProjectedPerpendicular(conPoint);
                    lSPoint.SplitBy = splitBy;
                    lSPoint.Side = FrameSide.Center;
                    retVal.Add(lSPoint);
                }
            }

            return retVal;
        }

        /// <summary>
        /// For each opening, projects its profile points onto layoutC, removes nulls and
        /// duplicates, sorts them along LeftToRight, and takes the first and last as the opening's
        /// extent. That extent is widened by the opening's Offset on each side and emitted as a
        /// Left point and a Right point that share a fresh GUID, so the pair can be matched later.
        /// An opening whose extent collapses to one point is skipped. An exception, including one
        /// from a null list, ends the loop and returns the pairs collected so far.
        /// </summary>
        internal static List<LayoutSplitPoint> SplitByOpenings(Document document, Curve layoutC,
            FrameVectorBase frameVectors, List<HostOpeningWithOffset> openings)
        {
            List<LayoutSplitPoint> splitPoints = new List<LayoutSplitPoint>();

            try
            {
                 // Sorting with a comparer built on LeftToRight is what lets the first and last
                 // points serve as the two ends of the opening.
                 XYZ_ByDirectionComparer dComparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);
                foreach (HostOpeningWithOffset opening in openings)
                {
                    if (opening != null &&
                        !opening.Opening.ProfileCurves.IsNullOrEmptyIList())
                    {
                        List<XYZ> points = CurveUtils.GetPointsOfCurves(opening.Opening.ProfileCurves);
                        if (!points.IsNullOrEmptyIList())
                        {
                            List<XYZ> pointsProjected = ProjectionUtils.GetPointsProjectedPerpendicular(layoutC, points);
                            if (!pointsProjected.IsNullOrEmptyIList())
                            {
                                pointsProjected.RemoveAll(p => p == null);
                                if (!pointsProjected.IsNullOrEmptyIList())
                                {
                                    pointsProjected = PointUtils.GetDistinctPoints(pointsProjected);
                                    if (!pointsProjected.IsNullOrEmptyIList())
                                    {
                                        pointsProjected.Sort(dComparer);
                                        XYZ begin = pointsProjected.FirstOrDefault();
                                        XYZ end = pointsProjected.LastOrDefault();
                                        if (begin != null && end != null && !begin.IsAlmostEqualTo(end))
                                        {
                                            // begin moves against LeftToRight and end moves along
                                            // it, so a positive offset widens the split around the
                                            // opening.
                                            begin += (opening.Offset * frameVectors.LeftToRight.Negate());
                                            string guid = Guid.NewGuid().ToString();
                                            LayoutSplitPoint splitPointBegin = new LayoutSplitPoint();
                                            splitPointBegin.P = begin;
                                            splitPointBegin.SplitBy = SplitBy.Opening;
                                            splitPointBegin.Side = FrameSide.Left;
                                            splitPointBegin.SplitGuid = guid;

                                            end += (opening.Offset * frameVectors.LeftToRight);
                                            LayoutSplitPoint splitPointEnd = new LayoutSplitPoint();
                                            splitPointEnd.P = end;
                                            splitPointEnd.SplitBy = SplitBy.Opening;
                                            splitPointEnd.Side = FrameSide.Right;
                                            splitPointEnd.SplitGuid = guid;

                                            splitPoints.Add(splitPointBegin);
                                            splitPoints.Add(splitPointEnd);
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

            return splitPoints;
        }
        /// <summary>
        /// Same as the overload above, but takes SimpleProfileModel profiles and applies one offset
        /// to every opening.
        /// </summary>
        internal static List<LayoutSplitPoint> SplitByOpenings(Document document, Curve layoutC,
            FrameVectorBase frameVectors, List<SimpleProfileModel> openingProfiles, double offset ) 
        {
            List<LayoutSplitPoint> splitPoints = new List<LayoutSplitPoint>();

            try
            {
                XYZ_ByDirectionComparer dComparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);
                foreach (SimpleProfileModel opening in openingProfiles)
                {
                    if (opening != null &&
                        !opening.Profile.IsNullOrEmptyIList())
                    {
                        List<XYZ> points = CurveUtils.GetPointsOfCurves(opening.Profile);
                        if (!points.IsNullOrEmptyIList())
                        {
                            List<XYZ> pointsProjected = ProjectionUtils.GetPointsProjectedPerpendicular(layoutC, points);
                            if (!pointsProjected.IsNullOrEmptyIList())
                            {
                                pointsProjected.RemoveAll(p => p == null);
                                if (!pointsProjected.IsNullOrEmptyIList())
                                {
                                    pointsProjected = PointUtils.GetDistinctPoints(pointsProjected);
                                    if (!pointsProjected.IsNullOrEmptyIList())
                                    {
                                        pointsProjected.Sort(dComparer);
                                        XYZ begin = pointsProjected.FirstOrDefault();
                                        XYZ end = pointsProjected.LastOrDefault();
                                        if (begin != null && end != null && !begin.IsAlmostEqualTo(end))
                                        {
                                            begin += (offset * frameVectors.LeftToRight.Negate());
                                            string guid = Guid.NewGuid().ToString();
                                            LayoutSplitPoint splitPointBegin = new LayoutSplitPoint();
                                            splitPointBegin.P = begin;
                                            splitPointBegin.SplitBy = SplitBy.Opening;
                                            splitPointBegin.Side = FrameSide.Left;
                                            splitPointBegin.SplitGuid = guid;

                                            end += (offset * frameVectors.LeftToRight);
                                            LayoutSplitPoint splitPointEnd = new LayoutSplitPoint();
                                            splitPointEnd.P = end;
                                            splitPointEnd.SplitBy = SplitBy.Opening;
                                            splitPointEnd.Side = FrameSide.Right;
                                            splitPointEnd.SplitGuid = guid;

                                            splitPoints.Add(splitPointBegin);
                                            splitPoints.Add(splitPointEnd);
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

            return splitPoints;
        }

        /// <summary>
        /// Derives the gaps at both ends of a frame of width frameWidth from a stud start point.
        /// For each end, the distance to studStartPOnPlane is scaled by the absolute dot product of
        /// GetVector with leftToRightV and reduced by that end's offset. The larger start value
        /// sets isCloserToStart to false, and a tie counts as closer to the start.
        /// </summary>
        public static void GetDLRs(Curve layoutCurve, XYZ leftToRightV,double frameWidth,double studSpacing, XYZ studStartPOnPlane,out bool isCloserToStart,
            out double newStartDLR, out double newEndDLR, bool allowDglrBiggerThenStudSpacing,
            double startOffset=0, double endOffset=0)
        {
            XYZ startPoint = layoutCurve.GetEndPoint(0);
            XYZ endPoint = layoutCurve.GetEndPoint(1);
            isCloserToStart = true;
            XYZ startLPVector = VectorUtils.GetVector(studStartPOnPlane, startPoint);
            double xPart = Math.Abs(startLPVector.DotProduct(leftToRightV));
            XYZ endLPVector = VectorUtils.GetVector(studStartPOnPlane, endPoint);
            double xPart2 = Math.Abs(endLPVector.DotProduct(leftToRightV));

            double distFromBegining = (studStartPOnPlane.DistanceTo(startPoint) * xPart) - startOffset;
            double distFromEnd= (studStartPOnPlane.DistanceTo(endPoint) * xPart2) - endOffset;
            if (distFromBegining > distFromEnd)
                isCloserToStart = false;

            
            // closestDistance uses the plain, unscaled distance to the end; the end gap computed
            // from it is replaced in both branches below.
            double closestDistance = studStartPOnPlane.DistanceTo(endPoint) - endOffset;
            newStartDLR = SplitUtilities.RecalculateDglrFromSpacing(distFromBegining, studSpacing, allowDglrBiggerThenStudSpacing);
            newEndDLR = SplitUtilities.RecalculateDglrFromSpacing(closestDistance, studSpacing, allowDglrBiggerThenStudSpacing);

            // When the vector to the start point has a positive component along leftToRightV, the
            // start gap is complemented against the spacing, so a recalculated 6 with spacing 16
            // becomes 10. In both branches the end gap is what RecalculateDglrFromSpacing makes of
            // the frame width left after both offsets and the start gap.
            if (startLPVector.DotProduct(leftToRightV) > 0)
            {
                newStartDLR = studSpacing - newStartDLR;
                newEndDLR = SplitUtilities.RecalculateDglrFromSpacing(frameWidth - startOffset - endOffset - newStartDLR, studSpacing, allowDglrBiggerThenStudSpacing);
            }
            else
                newEndDLR = SplitUtilities.RecalculateDglrFromSpacing(frameWidth - startOffset - endOffset - newStartDLR, studSpacing, allowDglrBiggerThenStudSpacing);

        }
    }
}
