/*
 * Classifies the curves of a layer profile into top, bottom, left and right edges relative to a
 * left direction and the frame's bottom-to-top vector. When the shared flag is on,
 * ProfileCurveModelAnalyzer does the work. Otherwise the curves are sorted along the left
 * direction, and the first and last become side candidates. Their positions in profile loop order
 * decide the rest, with separate rules for three- and four-curve profiles that have slanted sides.
 * Top and bottom may then be swapped, cut against the profile with openings, and flipped to run
 * along the left direction. Any exception returns the model as filled so far.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public static class WallsProfileManager
    {
        /// <summary>
        /// Process-wide switch read on every call: while it is true the legacy classification below
        /// never runs, and changing it affects every caller.
        /// </summary>
        public static bool NewProfileAnalyzeSystem = true;

        public static ProfileCurveModel GetProfileCurveModel(HostObjectProfileInLayer wallsProfile, XYZ leftDir)
        {
            if (NewProfileAnalyzeSystem)
            {
                // The analyzer receives both profile variants and the BottomToTop vector, and its
                // result is returned unchanged.
                return ProfileCurveModelAnalyzer.GetProfileCurveModel(wallsProfile.Profile, wallsProfile.ProfileWithOpenings, leftDir, wallsProfile.FrameVectors.BottomToTop);
            }

            ProfileCurveModel curveModel = new ProfileCurveModel();
            CurveArray profile = wallsProfile.Profile;

            List<Curve> allCurves = new List<Curve>();
            try
            {
                Curve leftSide= null;
                Curve rightSide= null;
                XYZ_ByDirectionComparer comparerXYZ = new XYZ_ByDirectionComparer(wallsProfile.FrameVectors.BottomToTop);
                // comparer orders curves along leftDir for the side search and the final sorts;
                // comparerXYZ is handed to the flip step to compare along BottomToTop.
                CurveByDirectionComparer comparer = new CurveByDirectionComparer(leftDir);
                // allCurves keeps the profile's own loop order, which all the index arithmetic
                // below relies on; sorting happens on a separate copy so that order survives.
                allCurves = CurveArrayUtils.ToList(profile);
                List<Curve> tempByDirectionCurves = CurveArrayUtils.ToList(profile);
                tempByDirectionCurves.Sort(comparer);
                // First() throws on an empty profile, and the outer catch then returns an empty
                // model.
                leftSide = tempByDirectionCurves.First();
                rightSide = tempByDirectionCurves.Last();
                int indexOfLeftSideByDir = -1;
                int indexOfRightSideByDir = -1;
                if (leftSide != null)
                {
                    try
                    {
                        // The sorted side candidates are found again in loop order by curve
                        // equality within 0.0001; an index stays -1 when nothing matches or the
                        // comparison throws.
                        indexOfLeftSideByDir = allCurves.FindIndex(x => x.IsCurvesEqual(leftSide, 0.0001));
                    }
                    catch
                    {

                    }
                }

                if (rightSide != null)
                {
                    try
                    {
                        indexOfRightSideByDir = allCurves.FindIndex(x => x.IsCurvesEqual(rightSide, 0.0001));
                    }
                    catch
                    {

                    }
                }

                bool isConneceted = true;

                // Curves of the profile with openings, passed to every
                // RecalculateProfileBottomCurves call below.
                List<Curve> profileCrvs = BaseProfileManager.GetProfileCurveModel(
                    wallsProfile.ProfileWithOpenings,
                    wallsProfile.FrameVectors.LeftToRight, wallsProfile.FrameVectors.BottomToTop).AllCurves;

                // A side counts as slanted when its direction is not perpendicular to leftDir.
                // isPointingTriangle means four curves with at least one slanted side,
                // isPointingTriangle2 four curves with both slanted, and isPointingTriangle3 three
                // curves with both slanted.
                bool isPointingTriangle = profile.Size == 4 && (
                        !leftSide.GetVectorOfCurve().IsVectorsPerpendicular(leftDir)
                    || !rightSide.GetVectorOfCurve().IsVectorsPerpendicular(leftDir));

                bool isPointingTriangle2 = profile.Size == 4 && (
                        !leftSide.GetVectorOfCurve().IsVectorsPerpendicular(leftDir)
                    && !rightSide.GetVectorOfCurve().IsVectorsPerpendicular(leftDir));

                bool isPointingTriangle3 = profile.Size == 3 && (
                        !leftSide.GetVectorOfCurve().IsVectorsPerpendicular(leftDir)
                    && !rightSide.GetVectorOfCurve().IsVectorsPerpendicular(leftDir));

                bool isPointingTriangle4 = false;
                // Three-curve profiles and four-curve profiles with any slanted side take this
                // path; isPointingTriangle4 records that so the later list-order reversal is
                // skipped for them.
                if (profile.Size == 3 | isPointingTriangle ||
                    ((isPointingTriangle2) && isConneceted))
                {
                    isPointingTriangle4 = true;
                    // The left candidate anchors the split unless it was not found, or the right
                    // candidate is a line running along BottomToTop or its reverse; if reading
                    // that curve throws, isLeftFirst keeps its value.
                    bool isLeftFirst = indexOfLeftSideByDir != -1;
                    try
                    {
                        Line rightSideLine = profile[indexOfRightSideByDir] as Line;
                        if (rightSideLine != null)
                        {
                            if (rightSideLine.Direction.IsAlmostEqualTo(wallsProfile.FrameVectors.BottomToTop) || rightSideLine.Direction.IsAlmostEqualTo(wallsProfile.FrameVectors.BottomToTop.Negate()))
                            {
                                isLeftFirst = false;
                            }
                        }
                    }
                    catch { }

                    int firstIndex = indexOfLeftSideByDir;
                    if (!isLeftFirst)
                    {
                        firstIndex = indexOfRightSideByDir;
                    }

                    Curve crvToAddToLeftOrRight = null;

                    if (profile.Size == 3)
                    {
                        // With both sides slanted, curves whose direction points to the leftDir
                        // side go to top and all others go to bottom, so every curve is placed,
                        // sides included.
                        if (isPointingTriangle3)
                        {
                            curveModel.TopCurves = allCurves.FindAll(x => x.GetVectorOfCurve().IsVectorPointingToSide(leftDir, tolerance: 0));
                            curveModel.BottomCurves = allCurves.FindAll(x => !x.GetVectorOfCurve().IsVectorPointingToSide(leftDir, tolerance: 0));
                        }
                        else
                        {
                            // Otherwise the two curves other than firstIndex are kept, with the
                            // lower index as top and the higher as bottom. For example, firstIndex
                            // 1 gives top curve 0 and bottom curve 2. A firstIndex of -1 adds
                            // nothing.
                            if (firstIndex == 0)
                            {
                                curveModel.TopCurves.Add(allCurves[1]);
                                curveModel.BottomCurves.Add(allCurves[2]);
                            }
                            else if (firstIndex == 1)
                            {
                                curveModel.TopCurves.Add(allCurves[0]);
                                curveModel.BottomCurves.Add(allCurves[2]);
                            }
                            else if (firstIndex == 2)
                            {
                                curveModel.TopCurves.Add(allCurves[0]);
                                curveModel.BottomCurves.Add(allCurves[1]);
                            }
                        }
                    }
                    else if (profile.Size == 4)
                    {

                        if (isPointingTriangle2)
                        {
                            // Both sides slanted: start with curves 0 and 1 as top and curves 2
                            // and 3 as bottom, then test whether each pair joins validly.
                            curveModel.TopCurves.Add(allCurves[0]);
                            curveModel.TopCurves.Add(allCurves[1]);
                            curveModel.BottomCurves.Add(allCurves[2]);
                            curveModel.BottomCurves.Add(allCurves[3]);

                            bool isTop = IsConenctionPairValid(curveModel.TopCurves[0], curveModel.TopCurves[1]);
                            bool isBottom = IsConenctionPairValid(curveModel.BottomCurves[0], curveModel.BottomCurves[1]);
                            // If only the top pair is valid, the first bottom curve that forms a
                            // valid pair with a top curve is moved to top; the next branch mirrors
                            // this when only the bottom pair is valid.
                            if (isTop && !isBottom)
                            {

                                if (IsConenctionPairValid(curveModel.TopCurves[0], curveModel.BottomCurves[0]) ||
                                    IsConenctionPairValid(curveModel.TopCurves[1], curveModel.BottomCurves[0]))
                                {
                                    curveModel.TopCurves.Add(curveModel.BottomCurves[0]);
                                    curveModel.BottomCurves.RemoveAt(0);
                                }
                                else if (IsConenctionPairValid(curveModel.TopCurves[0], curveModel.BottomCurves[1]) ||
                                    IsConenctionPairValid(curveModel.TopCurves[1], curveModel.BottomCurves[1]))
                                {
                                    curveModel.TopCurves.Add(curveModel.BottomCurves[1]);
                                    curveModel.BottomCurves.RemoveAt(1);
                                }
                            }

                            else if (!isTop && isBottom)
                            {
                                if (IsConenctionPairValid(curveModel.BottomCurves[0], curveModel.TopCurves[0]) ||
                                    IsConenctionPairValid(curveModel.BottomCurves[1], curveModel.TopCurves[0]))
                                {
                                    curveModel.BottomCurves.Add(curveModel.TopCurves[0]);
                                    curveModel.TopCurves.RemoveAt(0);
                                }
                                else if (IsConenctionPairValid(curveModel.BottomCurves[0], curveModel.TopCurves[1]) ||
                                    IsConenctionPairValid(curveModel.BottomCurves[1], curveModel.TopCurves[1]))
                                {
                                    curveModel.BottomCurves.Add(curveModel.TopCurves[1]);
                                    curveModel.TopCurves.RemoveAt(1);
                                }
                            }

                            // When neither pair is valid, a bottom curve is first moved to top as
                            // above. Then a top curve that pairs validly with the first remaining
                            // bottom curve is moved to bottom, so the final counts depend on which
                            // tests pass.
                            if (!isTop && !isBottom)
                            {
                                if (IsConenctionPairValid(curveModel.TopCurves[0], curveModel.BottomCurves[0]) ||
                                    IsConenctionPairValid(curveModel.TopCurves[1], curveModel.BottomCurves[0]))
                                {
                                    curveModel.TopCurves.Add(curveModel.BottomCurves[0]);
                                    curveModel.BottomCurves.RemoveAt(0);
                                }
                                else if (IsConenctionPairValid(curveModel.TopCurves[0], curveModel.BottomCurves[1]) ||
                                    IsConenctionPairValid(curveModel.TopCurves[1], curveModel.BottomCurves[1]))
                                {
                                    curveModel.TopCurves.Add(curveModel.BottomCurves[1]);
                                    curveModel.BottomCurves.RemoveAt(1);
                                }


                                if (IsConenctionPairValid(curveModel.BottomCurves[0], curveModel.TopCurves[0]))
                                {
                                    curveModel.BottomCurves.Add(curveModel.TopCurves[0]);
                                    curveModel.TopCurves.RemoveAt(0);
                                }
                                else if (IsConenctionPairValid(curveModel.BottomCurves[0], curveModel.TopCurves[1]))
                                {
                                    curveModel.BottomCurves.Add(curveModel.TopCurves[1]);
                                    curveModel.TopCurves.RemoveAt(1);
                                }
                            }
                        }
                        else
                        {
                            // One slanted side: the curve before firstIndex in loop order becomes
                            // top, the one after it becomes bottom, and the one two after is held
                            // until top and bottom are settled. For firstIndex 0 with four curves,
                            // secondIndex wraps to 3, firstToKeep is 1 and secondToKeep is 2. A
                            // firstIndex of -1 makes allCurves[-2] throw, ending in the outer
                            // catch.
                            int secondIndex = firstIndex - 1;
                            if (secondIndex == -1)
                            {
                                secondIndex = profile.Size - 1;
                            }

                            int firstToKeep = (firstIndex + 1) % profile.Size;
                            int secondToKeep = (firstToKeep + 1) % profile.Size;

                            curveModel.TopCurves.Add(allCurves[secondIndex]);
                            curveModel.BottomCurves.Add(allCurves[firstToKeep]);
                            crvToAddToLeftOrRight = allCurves[secondToKeep];
                        }
                    }
                    else
                    {
                        if (firstIndex == 0)
                        {
                            curveModel.TopCurves.Add(allCurves[1]);
                            curveModel.BottomCurves.Add(allCurves[2]);
                            curveModel.BottomCurves.Add(allCurves[3]);
                        }
                        else if (firstIndex == 1)
                        {
                            curveModel.TopCurves.Add(allCurves[0]);
                            curveModel.BottomCurves.Add(allCurves[2]);
                            curveModel.BottomCurves.Add(allCurves[3]);
                        }
                        else if (firstIndex == 2)
                        {
                            curveModel.TopCurves.Add(allCurves[0]);
                            curveModel.TopCurves.Add(allCurves[1]);
                            curveModel.BottomCurves.Add(allCurves[3]);
                        }
                        else if (firstIndex == 3)
                        {
                            curveModel.TopCurves.Add(allCurves[0]);
                            curveModel.BottomCurves.Add(allCurves[1]);
                            curveModel.BottomCurves.Add(allCurves[2]);
                        }
                    }
                    // The flip runs before the held curve is placed, because that curve is tested
                    // against the first bottom curve as it stands after any swap.
                    ProfileCurveModelAnalyzer.FlipBottomWithTopIfNeeded(curveModel, comparerXYZ);
  
                    if (isConneceted)
                    {
                        if (crvToAddToLeftOrRight != null)
                        {
                            // The held curve goes to top only when it connects to the first bottom
                            // curve and that pair fails the test IsConenctionPairValid applies;
                            // otherwise, including when it is not connected, it goes to bottom.
                            CurveConnectionData newCrvConnData = crvToAddToLeftOrRight.GetCurvesConnectionData(curveModel.BottomCurves.FirstOrDefault());
                            if (newCrvConnData.IsConnected)
                            {
                                newCrvConnData.GetVectorsFromConnectionPoint(out XYZ v1, out XYZ conPoint);
                                if(!v1.IsVectorPointingToSide(conPoint,0))
                                {
                                    curveModel.BottomCurves.Add(crvToAddToLeftOrRight);
                                }
                                else
                                {
                                    curveModel.TopCurves.Add(crvToAddToLeftOrRight);
                                }
                            }
                            else
                            {
                                curveModel.BottomCurves.Add(crvToAddToLeftOrRight);
                            }

                        }
                        // Both lists are re-sorted along leftDir after additions so they follow
                        // the same order as the side search.
                        curveModel.TopCurves.Sort(comparer);
                        curveModel.BottomCurves.Sort(comparer);
                    }

                    else if(profile.Size==4&&curveModel.TopCurves.Count==2 && curveModel.BottomCurves.Count == 1)
                    {
                        int indexOfTopCrvToAdd = curveModel.TopCurves.FindIndex(x=> CurveUtils.AreConnected(x, curveModel.BottomCurves[0]));
                        if (indexOfTopCrvToAdd == -1)
                        {
                            indexOfTopCrvToAdd = 1;
                        }

                        curveModel.BottomCurves.Add(curveModel.TopCurves[indexOfTopCrvToAdd]);
                        curveModel.TopCurves.RemoveAt(indexOfTopCrvToAdd);
                        curveModel.TopCurves.Sort(comparer);
                        curveModel.BottomCurves.Sort(comparer);

                    }

                    // BottomCurvesUnCut keeps the list as classified before
                    // RecalculateProfileBottomCurves replaces BottomCurves using the profile with
                    // openings.
                    curveModel.BottomCurvesUnCut = curveModel.BottomCurves;
                    curveModel.BottomCurves = ProfileCurveModelAnalyzer.RecalculateProfileBottomCurves(curveModel.BottomCurves, profileCrvs, wallsProfile.Profile, wallsProfile.ProfileWithOpenings);

                    // Side curves are set only when at most one side is slanted, and only the
                    // anchoring side gets a curve, since every other curve already sits in top or
                    // bottom.
                    if (!isPointingTriangle2 && !isPointingTriangle3)
                    {
                        if (isLeftFirst)
                        {
                            curveModel.LeftSideCurves.Add(allCurves[indexOfLeftSideByDir]);
                        }
                        else
                        {
                            curveModel.RightSideCurves.Add(allCurves[indexOfRightSideByDir]);
                        }
                    }
                }

                else
                {
                    // Top takes the curves strictly between the left and right candidates going
                    // forward around the loop, and bottom takes those between right and left. With
                    // four curves, left 0 and right 2, top gets curve 1 and bottom gets curve 3.
                    // The walk is skipped only when both indices are 0.
                    if (indexOfLeftSideByDir != 0 || indexOfRightSideByDir != 0)
                    {

                        {
                            int distanceBetweenIndexesTop = GetDistanceBetweenIndexes(indexOfLeftSideByDir, indexOfRightSideByDir, allCurves.Count);
                            for (int i = indexOfLeftSideByDir; i < indexOfLeftSideByDir + distanceBetweenIndexesTop; i++)
                            {
                                int indexTemp = (i + 1) % allCurves.Count;
                                curveModel.TopCurves.Add(allCurves[indexTemp]);
                            }
                        }

                        {
                            int distanceBetweenIndexesBottom = GetDistanceBetweenIndexes(indexOfRightSideByDir, indexOfLeftSideByDir, allCurves.Count);
                            {
                                for (int i = indexOfRightSideByDir; i < indexOfRightSideByDir + distanceBetweenIndexesBottom; i++)
                                {
                                    int indexTemp = (i + 1) % allCurves.Count;
                                    curveModel.BottomCurves.Add(allCurves[indexTemp]);
                                }
                            }
                        }
                    }
                  // The vector from the left candidate's midpoint to the right one's decides the
                  // roles: if it points to the leftDir side they are kept, otherwise swapped. An
                  // index of -1 throws here and ends in the outer catch.
                  if(VectorUtils.GetVector(CurveUtils.GetMiddlePointOfCurve(allCurves[indexOfLeftSideByDir]),CurveUtils.GetMiddlePointOfCurve(allCurves[indexOfRightSideByDir])).IsVectorPointingToSide(leftDir,tolerance:0)) 
                    {
                        curveModel.LeftSideCurves.Add(allCurves[indexOfLeftSideByDir]);
                        curveModel.RightSideCurves.Add(allCurves[indexOfRightSideByDir]);
                    }
                    else
                    {
                        curveModel.LeftSideCurves.Add(allCurves[indexOfRightSideByDir]);
                        curveModel.RightSideCurves.Add(allCurves[indexOfLeftSideByDir]);
                    }
                }


                // Failures during the final flip, cutting or orientation are swallowed here,
                // leaving the model as it stood at that point.
                try
                {
                    ProfileCurveModelAnalyzer.FlipBottomWithTopIfNeeded(curveModel, comparerXYZ);
                    // The uncut lists are captured after the flip and before both lists are cut,
                    // except that the slanted-side path has already cut its bottom curves;
                    // top curves go through the same RecalculateProfileBottomCurves routine as
                    // bottom.
                    curveModel.TopCurvesUnCut = curveModel.TopCurves;
                    if (!isPointingTriangle4)
                    {
                        curveModel.BottomCurvesUnCut = curveModel.BottomCurves;
                        curveModel.BottomCurves = ProfileCurveModelAnalyzer.RecalculateProfileBottomCurves(curveModel.BottomCurves, profileCrvs, wallsProfile.Profile, wallsProfile.ProfileWithOpenings);
                    }
                    curveModel.TopCurves = ProfileCurveModelAnalyzer.RecalculateProfileBottomCurves(curveModel.TopCurves, profileCrvs, wallsProfile.Profile, wallsProfile.ProfileWithOpenings);
                    bool shouldReverseUnCuts = false;
                    // Each top curve running against leftDir (negative dot product) is reversed.
                    // Once one has been reversed, later curves perpendicular to leftDir are
                    // reversed too, while earlier perpendicular ones stay as they are. For dot
                    // products 0, -3, 0, the first curve stays and the second and third are
                    // reversed.
                    for (int i = 0; i < curveModel.TopCurves.Count; i++)
                    {
                        double crvDotProduct = curveModel.TopCurves[i].GetVectorOfCurve().DotProduct(leftDir);
                        if (crvDotProduct.IsDoublesEqual(0))
                        {
                            if (shouldReverseUnCuts)
                            {
                                curveModel.TopCurves[i] = curveModel.TopCurves[i].ReverseCurve();
                            }
                        }
                        else if (crvDotProduct < 0)
                        {
                            curveModel.TopCurves[i] = curveModel.TopCurves[i].ReverseCurve();
                            shouldReverseUnCuts = true;
                        }
                    }
                    // Profiles from the slanted-side path keep their list order. For the others,
                    // after any reversal the top chain's order is also reversed when
                    // IsGoingByDirection says it does not follow leftDir.
                    if (!isPointingTriangle4)
                    {
                        if (shouldReverseUnCuts && !ProfileCurveModelAnalyzer.IsGoingByDirection(curveModel.TopCurves, leftDir))
                        {
                            curveModel.TopCurves.Reverse();
                            curveModel.TopCurvesUnCut.Reverse();
                        }
                    }

                    // Whenever any top curve was reversed, every curve in TopCurvesUnCut is
                    // reversed, whatever its own direction.
                    if (shouldReverseUnCuts)
                    {
                        for (int i = 0; i < curveModel.TopCurvesUnCut.Count; i++)
                        {
                            curveModel.TopCurvesUnCut[i] = curveModel.TopCurvesUnCut[i].ReverseCurve();
                        }
                    }

                    // The flag is reset so that reversals in the top list do not carry over to the
                    // bottom list, which follows the same rule.
                    shouldReverseUnCuts = false;
                    for (int i = 0; i < curveModel.BottomCurves.Count; i++)
                    {
                        double crvDotProduct = curveModel.BottomCurves[i].GetVectorOfCurve().DotProduct(leftDir);
                        if (crvDotProduct.IsDoublesEqual(0))
                        {
                            if (shouldReverseUnCuts)
                            {
                                curveModel.BottomCurves[i] = curveModel.BottomCurves[i].ReverseCurve();
                            }
                        }
                        else if (crvDotProduct < 0)
                        {
                            curveModel.BottomCurves[i] = curveModel.BottomCurves[i].ReverseCurve();
                            shouldReverseUnCuts = true;
                        }
                    }
                    if (!isPointingTriangle4)
                    {
                        if (shouldReverseUnCuts && !ProfileCurveModelAnalyzer.IsGoingByDirection(curveModel.BottomCurves, leftDir))
                        {
                            curveModel.BottomCurves.Reverse();
                            curveModel.BottomCurvesUnCut.Reverse();
                        }
                    }

                    if (shouldReverseUnCuts)
                    {
                        for (int i = 0; i < curveModel.BottomCurvesUnCut.Count; i++)
                        {
                            curveModel.BottomCurvesUnCut[i] = curveModel.BottomCurvesUnCut[i].ReverseCurve();
                        }
                    }
                }
                catch { }
            }
            catch { }

            return curveModel;
        }

        /// <summary>
        /// Counts the indices strictly between startIndex and endIndex going forward around a loop
        /// of count items. Count 5, start 3, end 1 gives (5-1-3)+1 = 2, meaning indices 4 and 0;
        /// equal indices give count-1, every other item. Callers visit index i+1, so their walk
        /// starts just after startIndex.
        /// </summary>
        private static int GetDistanceBetweenIndexes(int startIndex, int endIndex, int count)
        {
            int distanceBetweenIndexes = 0;
            #region GetDistanceBetweenIndexes
            if (startIndex < endIndex)
            {
                distanceBetweenIndexes = endIndex - startIndex - 1;
            }
            else
            {
                int distanceBetweenIndexes1 = count - 1 - startIndex;
                int distanceBetweenIndexes2 = endIndex;
                distanceBetweenIndexes = distanceBetweenIndexes1 + distanceBetweenIndexes2;
            }
            #endregion

            return distanceBetweenIndexes;
        }

        /// <summary>
        /// A pair is valid only when the curves connect and the first vector from the connection
        /// point is not reported as pointing to the connection point's side at zero tolerance;
        /// unconnected curves are never valid.
        /// </summary>
        private static bool IsConenctionPairValid(Curve firstCurve, Curve secondCurve)
        {
            bool isPairValid = false;

            CurveConnectionData curveData =   firstCurve.GetCurvesConnectionData(secondCurve);
            if (curveData.IsConnected)
            {
                curveData.GetVectorsFromConnectionPoint(out XYZ v1, out XYZ connectionPoint);
                isPairValid = !v1.IsVectorPointingToSide(connectionPoint, tolerance: 0);
            }

            return isPairValid;
        }

        #region Profile Curve By Position
        /// <summary>
        /// Mean Z of the two endpoints, so Z values 2 and 6 give 4; a null curve, or one whose
        /// endpoints cannot be read, returns 0, the same as a true average of 0.
        /// </summary>
        public static double AverageZOfCurve(this Curve c)
        {
            try
            {
                if (c != null)
                {
                    return (CurveUtils.GetEndPoint(c, 0).Z + CurveUtils.GetEndPoint(c, 1).Z) / 2;
                }
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Tessellates every curve and tracks the lowest Z. Each strictly lower point adds an entry
        /// keyed by its Z, and a point at exactly that Z replaces the entry with its own curve and
        /// a one-point list, so later curves win ties. A null or empty profile, or any exception,
        /// returns the default pair with key 0 and a null value.
        /// </summary>
        public static KeyValuePair<double, Tuple<Curve, List<XYZ>>> GetMinZProfilePoints(CurveArray profile)
        {
            List<XYZ> tempProspectPoints = new List<XYZ>();
            try
            {
                double minP = double.MaxValue;
                Dictionary<double, Tuple<Curve, List<XYZ>>> bottomPoints = new Dictionary<double, Tuple<Curve, List<XYZ>>>();
                if (profile != null)
                {
                    foreach (Curve c in profile)
                    {
                        if (c != null)
                        {
                            try
                            {
                                // A curve that fails to tessellate is skipped without losing
                                // points already recorded.
                                foreach (XYZ t in c.Tessellate())
                                {
                                    if (t != null)
                                    {
                                        if (t.Z < minP)
                                        {
                                            minP = t.Z;
                                            bottomPoints.Add(t.Z, Tuple.Create(c, new List<XYZ>() { t }));
                                        }
                                        else if (t.Z == minP)
                                        {
                                            bottomPoints[t.Z] = Tuple.Create(c, new List<XYZ>() { t });
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }

                    if (bottomPoints.Count > 0)
                    {
                        // Entries are only added, never removed, and each new key is lower than
                        // every earlier one; the entry Last() yields is returned.
                        return bottomPoints.Last();
                    }
                }
            }
            catch { }
            return new KeyValuePair<double, Tuple<Curve, List<XYZ>>>();
        }
        #endregion

    }
}
