/*
 * Moves the edges of a ProfileCurveModel outward by per-side offsets and re-trims them so the
 * corners meet again, changing the model's lists in place. Non-arc curves are translated first,
 * and then the side curves are turned to run along BottomToTop. Unless OnlyOffsetCurves is set,
 * unbounded extensions of the side curves are then intersected with the first and last top and
 * bottom curves, and those curves are rebuilt to end at the intersections. Each stage catches its
 * own exceptions, so a failing stage can leave the model partly updated.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileCurveModelOffseter
    {
        public static void OffsetProfileCurveModel(ProfileCurveModel profileModel,  OpeningOffsets offsetInfo, FrameVectorBase frameV)
        {
            OffsetProfile(profileModel, offsetInfo, frameV);
        }

        static void OffsetProfile(ProfileCurveModel profileModel, OpeningOffsets offsetInfo, FrameVectorBase frameV)
        {
            OffsetAllProfileLines(profileModel, offsetInfo, frameV);

            // Trimming relies on this order: it keeps a side curve's start as its bottom end and
            // replaces its end with the top corner.
            FixLeftRightSideCurvesToGoUp(profileModel, frameV);

            if (offsetInfo.OnlyOffsetCurves)
            {
                return;
            }

            try
            {
                // Left corners use TopCurves[0] and BottomCurves[0]. These are read inside the
                // loop, so a second left curve is trimmed against the already rebuilt first
                // curves.
                for (int i = 0; i < profileModel.LeftSideCurves.Count; i++)
                {
                    Curve topCurve = profileModel.TopCurves[0];
                    Curve bottomCurve = profileModel.BottomCurves[0];


                    // Unbounded copies let the intersection be found even after the offset has
                    // moved the segment ends apart.
                    Curve unboundLeftCurve = CurveUtils.MakeUnbound(profileModel.LeftSideCurves[i]);
                    Curve unboundTopCurve = CurveUtils.MakeUnbound(topCurve);
                    Curve unboundBottomCurve = CurveUtils.MakeUnbound(bottomCurve);

                    XYZ leftTopIntersection = IntersectionUtils.GetCurvesIntersectionPoint(unboundLeftCurve, unboundTopCurve, null);

                    if (leftTopIntersection != null)
                    {
                        profileModel.LeftSideCurves[i] = ChangeCurve(profileModel.LeftSideCurves[i].GetEndPoint(0), leftTopIntersection, profileModel.LeftSideCurves[i]);
                        // The first top curve keeps its end point and gets the corner as its new
                        // start.
                        profileModel.TopCurves[0] = ChangeCurve(leftTopIntersection, profileModel.TopCurves[0].GetEndPoint(1), profileModel.TopCurves[0]);
                    }

                    XYZ leftBottomintersection = IntersectionUtils.GetCurvesIntersectionPoint(unboundLeftCurve, unboundBottomCurve, null);
                    if (leftBottomintersection != null)
                    {

                        profileModel.LeftSideCurves[i] = ChangeCurve(leftBottomintersection, profileModel.LeftSideCurves[i].GetEndPoint(1), profileModel.LeftSideCurves[i]);
                        profileModel.BottomCurves[0] = ChangeCurve(leftBottomintersection, profileModel.BottomCurves[0].GetEndPoint(1), profileModel.BottomCurves[0]);
                    }
                }

                // Without a left side, the first top and bottom curves are joined directly: both
                // get their start moved to their mutual intersection.
                if (profileModel.LeftSideCurves.Count == 0)
                {
                    XYZ leftTopIntersection = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(profileModel.TopCurves[0]), CurveUtils.MakeUnbound(profileModel.BottomCurves[0]), null);
                    if (leftTopIntersection != null)
                    {

                        profileModel.BottomCurves[0] = ChangeCurve(leftTopIntersection, profileModel.BottomCurves[0].GetEndPoint(1), profileModel.BottomCurves[0]);
                        profileModel.TopCurves[0] = ChangeCurve(leftTopIntersection, profileModel.TopCurves[0].GetEndPoint(1), profileModel.TopCurves[0]);
                    }

                }
            }
            catch
            {

            }

            try
            {
                // This mirrors the left pass on the last top and bottom curves, whose end points
                // are replaced by the corner.
                for (int j = 0; j < profileModel.RightSideCurves.Count; j++)
                {
                    Curve topCurve = profileModel.TopCurves[profileModel.TopCurves.Count - 1];
                    Curve bottomCurve = profileModel.BottomCurves[profileModel.BottomCurves.Count - 1];


                    Curve unboundRightCurve = CurveUtils.MakeUnbound(profileModel.RightSideCurves[j]);
                    Curve unboundTopCurve = CurveUtils.MakeUnbound(topCurve);
                    Curve unboundBottomCurve = CurveUtils.MakeUnbound(bottomCurve);

                    XYZ rightTopIntersection = IntersectionUtils.GetCurvesIntersectionPoint(unboundRightCurve, unboundTopCurve, null);

                    if (rightTopIntersection != null)
                    {
                        // The right side keeps its start and takes the top corner as its end, so
                        // it keeps running along BottomToTop.
                        profileModel.RightSideCurves[j] = ChangeCurve(profileModel.RightSideCurves[j].GetEndPoint(0), rightTopIntersection, profileModel.RightSideCurves[j]);
                        profileModel.TopCurves[profileModel.TopCurves.Count - 1] = ChangeCurve(profileModel.TopCurves[profileModel.TopCurves.Count - 1].GetEndPoint(0), rightTopIntersection, profileModel.TopCurves[profileModel.TopCurves.Count - 1]);

                    }

                    XYZ rightBottomintersection = IntersectionUtils.GetCurvesIntersectionPoint(unboundRightCurve, unboundBottomCurve, null);
                    if (rightBottomintersection != null)
                    {
                        profileModel.RightSideCurves[j] = ChangeCurve(rightBottomintersection, profileModel.RightSideCurves[j].GetEndPoint(1), profileModel.RightSideCurves[j]);
                        profileModel.BottomCurves[profileModel.BottomCurves.Count - 1] = ChangeCurve(profileModel.BottomCurves[profileModel.BottomCurves.Count - 1].GetEndPoint(0), rightBottomintersection, profileModel.BottomCurves[profileModel.BottomCurves.Count - 1]);
                    }
                }

                // Without a right side, the last top and bottom curves get their ends moved to the
                // point where they meet.
                if (profileModel.RightSideCurves.Count == 0)
                {
                    XYZ rightTopIntersection = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(profileModel.TopCurves[profileModel.TopCurves.Count - 1]),
                        CurveUtils.MakeUnbound(profileModel.BottomCurves[profileModel.BottomCurves.Count - 1]), null);

                    if (rightTopIntersection != null)
                    {
                        profileModel.TopCurves[profileModel.TopCurves.Count - 1] = ChangeCurve(profileModel.TopCurves[profileModel.TopCurves.Count - 1].GetEndPoint(0), rightTopIntersection, profileModel.TopCurves[profileModel.TopCurves.Count - 1]);
                        profileModel.BottomCurves[profileModel.BottomCurves.Count - 1] = ChangeCurve(profileModel.BottomCurves[profileModel.BottomCurves.Count - 1].GetEndPoint(0), rightTopIntersection, profileModel.BottomCurves[profileModel.BottomCurves.Count - 1]);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// An arc is rebuilt through the two new ends and the old arc's middle point; any other
        /// curve becomes a straight bound line.
        /// </summary>
        static Curve ChangeCurve(XYZ startPoint, XYZ endPoint, Curve curve)
        {
            if (curve is Arc)
            {
                return CurveUtils.NewArc(startPoint, endPoint, curve.GetMiddlePointOfCurve());
            }
            else
            {
                return LineUtils.NewLineBound(startPoint, endPoint);
            }
        }

        static void OffsetAllProfileLines(ProfileCurveModel profileOfOpening, OpeningOffsets offsetInfo, FrameVectorBase frameV)
        {
            try
            {
                // For example, a TopOffset of 0.5 moves each non-arc top curve 0.5 along
                // BottomToTop, and a negative value moves it inward.
                Transform transformTop = Transform.CreateTranslation(frameV.BottomToTop * offsetInfo.TopOffset);
                for (int i = 0; i < profileOfOpening.TopCurves.Count; i++)
                {
                    if (AllowToOffset(profileOfOpening.TopCurves[i]))
                    {
                        profileOfOpening.TopCurves[i] = profileOfOpening.TopCurves[i].CreateTransformed(transformTop);
                    }
                }
            }
            catch
            {

            }
           
            try
            {
                // The direction is negated so that a positive BottomOffset moves the bottom edge
                // away from the top.
                Transform transformBottom = Transform.CreateTranslation(frameV.BottomToTop.Negate() * offsetInfo.BottomOffset);
                for (int j = 0; j < profileOfOpening.BottomCurves.Count; j++)
                {
                    if (AllowToOffset(profileOfOpening.BottomCurves[j]))
                    {
                        profileOfOpening.BottomCurves[j] = profileOfOpening.BottomCurves[j].CreateTransformed(transformBottom);
                    }
                }
            }
            catch
            {

            }
            
            try
            {
                // Left curves move against LeftToRight, so a positive LeftOffset widens the
                // profile to the left.
                Transform transformLeft = Transform.CreateTranslation(frameV.LeftToRight.Negate() * offsetInfo.LeftOffset);
                for (int k = 0; k < profileOfOpening.LeftSideCurves.Count; k++)
                {
                    if (AllowToOffset(profileOfOpening.LeftSideCurves[k]))
                    {
                        profileOfOpening.LeftSideCurves[k] = profileOfOpening.LeftSideCurves[k].CreateTransformed(transformLeft);
                    }
                }
            }
            catch
            {

            }
            
            try
            {
                Transform transformRight = Transform.CreateTranslation(frameV.LeftToRight * offsetInfo.RightOffset);
                for (int l = 0; l < profileOfOpening.RightSideCurves.Count; l++)
                {
                    if (AllowToOffset(profileOfOpening.RightSideCurves[l]))
                    {
                        profileOfOpening.RightSideCurves[l] = profileOfOpening.RightSideCurves[l].CreateTransformed(transformRight);
                    }
                }
            }
            catch
            {

            }
        }
       
        /// <summary>
        /// Arcs are never translated; they change only when trimming rebuilds them through new
        /// ends.
        /// </summary>
        static bool AllowToOffset(Curve curve)
        {
            return !(curve is Arc);
        }

        /// <summary>
        /// Each side curve is turned so it runs along BottomToTop. An exception stops the remaining
        /// curves from being turned.
        /// </summary>
        static void FixLeftRightSideCurvesToGoUp(ProfileCurveModel profileOfOpening, FrameVectorBase frameV)
        {
            try
            {
                for (int i = 0; i < profileOfOpening.LeftSideCurves.Count; i++)
                {
                    profileOfOpening.LeftSideCurves[i] = profileOfOpening.LeftSideCurves[i].MakeCurveGoDirection(frameV.BottomToTop);
                }
                for (int i = 0; i < profileOfOpening.RightSideCurves.Count; i++)
                {
                    profileOfOpening.RightSideCurves[i] = profileOfOpening.RightSideCurves[i].MakeCurveGoDirection(frameV.BottomToTop);
                }
            }
            catch
            {

            }
        }


    }
}
