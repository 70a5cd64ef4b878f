/*
 * Frames the region between an opening's bottom curves and the sill's bottom segment with one or
 * more sill frames. The region is split where the opening bottom meets the sill line, and each
 * piece is flagged for ends that close in a triangle. The sill frame takes the first piece and its
 * child frames take the rest, with children created or deleted to match. Each frame then gets side
 * offsets, triangle plate fixes and studs, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    /// <summary>
    /// A piece from SplitInTriangles; the flags mark that it starts or ends where the opening
    /// bottom touches the sill line, so its leftmost or rightmost plates get the triangle fix.
    /// </summary>
    public class ProfileCurveModelWithTriangleData: ProfileCurveModel
    {
        public bool StartIsInTriangle = false;
        public bool EndIsInTriangle = false;

        public ProfileCurveModelWithTriangleData(List<Curve> bottomCurves, List<Curve> leftSideCurves, List<Curve> rightSideCurves, List<Curve> topCurves) : base(bottomCurves, leftSideCurves, rightSideCurves, topCurves)
        {

        }
    }
    public class SillFrameManager
    {
        private readonly WallFramingManager _framingManager;
        private readonly FrameOpening _fOpening;

        public SillFrameManager(WallFramingManager framingManager, FrameOpening fOpening)
        {
            _fOpening = fOpening;
            _framingManager = framingManager;
        }

        /// <summary>
        /// Does nothing without an opening profile; geometry comes from the fOpening argument,
        /// while the frames updated and the stud updater's opening come from the constructor's
        /// opening.
        /// </summary>
        public void FormHeaderFrameProfile(FrameOpening fOpening, ComplexSillUpdater headerFrameUpdater, RidgeBlock crippleRidgeBlock)
        {
            if (fOpening != null && fOpening.OpeningInfo != null && fOpening.OpeningInfo.ProfileOfOpening != null)
            {
                var doc = _framingManager.FrameHost.Document;
                var _fv = _framingManager.DatumPlane;
                var bottomCurves = fOpening.OpeningInfo.ProfileOfOpening.BottomCurves;
                bottomCurves = bottomCurves.Select(c => _framingManager.FrameHostProfile.ProfilePlane.PushCurveOnPlane(c, false)).ToList();
                var leftSideLine = fOpening.OpeningInfo.GetLeftLine(_fv);
                var rightSideLine = fOpening.OpeningInfo.GetRightLine(_fv);
                var topCurve = fOpening.OpeningSill.BottomSegment.ProfileCurve.GetCurve();
                // The sill's bottom segment curve becomes the profile bottom and the projected
                // opening bottom curves its top, so the framed region lies between them.
                ProfileCurveModel profile = new ProfileCurveModel
                    (
                        bottomCurves: new List<Curve> { topCurve },
                        leftSideCurves: new List<Curve> { leftSideLine },
                        rightSideCurves: new List<Curve> { rightSideLine },
                        topCurves: bottomCurves
                    );
                
                fOpening.GetOffsetInfoWithRecalculations().BottomOffset = 0;
                var sillProfiles = SplitInTriangles(fOpening, doc, bottomCurves, _fv, topCurve, profile);

                // Without a top sill beam the split is discarded and the whole region is one
                // piece; the same flag later replaces the stud group.
                var mostTopSillBeamExists = fOpening.OpeningSill.GetMostTopSillBeam(doc) != null;
                if (!mostTopSillBeamExists)
                {
                    sillProfiles = new List<ProfileCurveModelWithTriangleData> { new ProfileCurveModelWithTriangleData(profile.BottomCurves, profile.LeftSideCurves, profile.RightSideCurves, profile.TopCurves) };
                }

                var prevSillFrame = _fOpening.SillFrame;
                // The sill frame holds piece 0 and ChildFrames[k] holds piece k+1, so children are
                // reconciled toward sillProfiles.Count - 1 entries.
                if (sillProfiles.Count>=1)
                {
                    var prevFrames = prevSillFrame.GetSingleHeaderFrames();
                    if (sillProfiles.Count != prevFrames.Count)
                    {
                        if (prevFrames.Count < sillProfiles.Count)
                        {
                            if (prevSillFrame.ChildFrames == null)
                            {
                                prevSillFrame.ChildFrames = new List<OpeningHeaderFrame>();
                            }

                            // E.g. 1 child and 4 pieces adds indices 1 and 2, giving 3 children.
                            for (var j = prevSillFrame.ChildFrames.Count; j < sillProfiles.Count - 1; j++)
                            {
                                prevSillFrame.ChildFrames.Add(new OpeningHeaderFrame(sillProfiles[j], false));
                            }

                        }
                        else
                        {
                            // E.g. 4 children and 3 pieces deletes indices 3 and 2 from the
                            // document and the list, leaving 2.
                            for (var j = prevSillFrame.ChildFrames.Count - 1; j >= sillProfiles.Count - 1; j--)
                            {
                                FrameDeleter.Delete(prevSillFrame.ChildFrames[j], doc);
                                prevSillFrame.ChildFrames.RemoveAt(j);
                            }
                        }
                    }
                }


                for (var i = 0; i < sillProfiles.Count; i++)
                {
                    OpeningHeaderFrame oHeaderFrame;
                    if (i == 0)
                        oHeaderFrame = prevSillFrame;
                    else
                        oHeaderFrame = prevSillFrame.ChildFrames[i - 1];

                    // The first piece gets left offsets, the last right offsets, a lone piece
                    // both, and middle pieces null; for 3 pieces that is left, null, right, and
                    // the single-piece check comes last so it overrides.
                    Action<BottomProfileModel> action = null;
                    if (i == 0)
                        action = headerFrameUpdater.AddOpeningLeftSideOffsets;
                    if (i == sillProfiles.Count - 1)
                        action = headerFrameUpdater.AddOpeningRightSideOffsets;
                    if (sillProfiles.Count == 1)
                        action = headerFrameUpdater.AddOpeningLeftAndRightSideOffsets;

                    headerFrameUpdater.Update(oHeaderFrame, sillProfiles[i], action, crippleRidgeBlock);

                    // Runs after the frame update so it reads the rebuilt end segments; the left
                    // end is walked along LeftToRight, the right end along its negation.
                    var triangleUpdater = new HeaderFrameTopBottomTriangleManager(_framingManager);
                    if (sillProfiles[i].StartIsInTriangle)
                        triangleUpdater.FixTopBottomPlatesPositionsForTriangle(oHeaderFrame.GetMostLeftSegment(), fOpening.OpeningHeader.TopSegment, _fv.LeftToRight, true, false, true);
                    if (sillProfiles[i].EndIsInTriangle)
                        triangleUpdater.FixTopBottomPlatesPositionsForTriangle(oHeaderFrame.GetMostRightSegment(), fOpening.OpeningHeader.TopSegment, _fv.LeftToRight.Negate(), false, false, true);

                    // Studs use a makeshift profile rebuilt from the updated frame, whose
                    // FindJoinsToOnEnd tells the stud updater what stud ends join; any exception
                    // here is discarded, so later pieces still run.
                    try
                    {
                        var templateStudFsymbol = _framingManager.FramingSymbols.VerticalStudSymbol.Symbol;
                        var frameProfile = HeaderFrameProfileUtils.FormMakeshiftHeaderFrameProfile(_fOpening, _framingManager.FrameHost.Document, oHeaderFrame);
                        var vStudCalculator = new HeaderFrameStudsCalculatorAllignWithOpeningVerticals(
                            _framingManager,
                            templateStudFsymbol,
                            frameProfile
                            );
                        var group = vStudCalculator.GetNeededVerticalGroup(FrameSide.Left, fOpening);
                        if (!mostTopSillBeamExists)
                            group = new VerticalFrameSegmentGroup(FrameSide.Left, 0);

                        var studUpdater = new HeaderFrameStudUpdater(_framingManager, _fOpening, frameProfile.FindJoinsToOnEnd, oHeaderFrame);
                        studUpdater.Update(group);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Walks the bottom curves in order while trimming a clone of the sill bottom curve from
        /// its start, so each intersection is sought only in the unused part of the sill line. At
        /// each touch point the current piece gets the cut curve as top and the matching sill span
        /// as bottom.
        /// </summary>
        private static List<ProfileCurveModelWithTriangleData> SplitInTriangles(FrameOpening fOpening, Document _doc, List<Curve> bottomCurves, FrameDatumPlane _fv, Curve topCurve, ProfileCurveModel profile)
        {
            List<ProfileCurveModelWithTriangleData> result = new List<ProfileCurveModelWithTriangleData>();
            ProfileCurveModelWithTriangleData currSillProfile = new ProfileCurveModelWithTriangleData(new List<Curve>(), new List<Curve>(), new List<Curve>(), new List<Curve>());

            var topCurveOfHeaderFrame = fOpening.OpeningSill.BottomSegment.ProfileCurve.GetCurve().Clone();
            var topSillVector = topCurveOfHeaderFrame.GetVectorOfCurve();

            foreach (var bottomCurve in bottomCurves)
            {
                // Curves parallel to left-to-right never join a piece; one lying on the sill curve
                // restarts the remaining sill line at its furthest end point along the sill
                // direction.
                if (_fv.LeftToRight.IsVectorsEqualAnySide(bottomCurve.GetVectorOfCurve()))
                {
                    if (bottomCurve.IsCurvesSubsetOrEqual(topCurve))
                    {
                        var tpCurves = bottomCurve.GetEndPoints();
                        tpCurves.Sort(new global::LanmeNo.Geometry.Comparers.XYZ_ByDirectionComparer(topSillVector));
                        var lastPoint = tpCurves.LastOrDefault();
                        if (lastPoint != null)
                        {
                            topCurveOfHeaderFrame = LineUtils.NewLineBound(lastPoint, topCurveOfHeaderFrame.GetEndPoint(1));
                        }
                    }
                    continue;
                }

                var intersectionPoint = bottomCurve.GetCurvesIntersectionPoint(topCurveOfHeaderFrame);
                if (intersectionPoint != null)
                {
                    var isTriangleTop = false;

                    var bottomVector = bottomCurve.GetVectorOfCurve();

                    var bottomCurvePoint0 = bottomCurve.GetEndPoint(0);
                    var bottomCurvePoint1 = bottomCurve.GetEndPoint(1);
                    Line divideLine;
                    // If the intersection lies ahead of the curve's start, the part before it ends
                    // the piece, whose end is in a triangle; otherwise the part after it starts a
                    // piece beginning in a triangle.
                    if (bottomVector.IsVectorsEqual(bottomCurvePoint0.GetVector(intersectionPoint)))
                    {
                        divideLine = LineUtils.NewLineBound(bottomCurvePoint0, intersectionPoint);
                    }
                    else
                    {
                        divideLine = LineUtils.NewLineBound(intersectionPoint, bottomCurvePoint1);
                        isTriangleTop = true;
                    }
                    currSillProfile.StartIsInTriangle |= isTriangleTop;
                    currSillProfile.EndIsInTriangle |= !isTriangleTop;
                    var topCurvePoint0 = topCurveOfHeaderFrame.GetEndPoint(0);
                    var topCurvePoint1 = topCurveOfHeaderFrame.GetEndPoint(1);
                    Line secondDivideLine;
                    if (topSillVector.IsVectorsEqual(topCurvePoint0.GetVector(intersectionPoint)))
                    {
                        secondDivideLine = LineUtils.NewLineBound(topCurvePoint0, intersectionPoint);
                    }
                    else
                    {
                        secondDivideLine = LineUtils.NewLineBound(intersectionPoint, topCurvePoint1);
                    }

                    topCurveOfHeaderFrame = LineUtils.NewLineBound(intersectionPoint, topCurveOfHeaderFrame.GetEndPoint(1));
                    currSillProfile.TopCurves.Add(divideLine);
                    currSillProfile.BottomCurves.Add(secondDivideLine);

                    // The right side is replaced at every intersection and the left side where a
                    // piece starts in a triangle: an original side is reused only if the
                    // intersection lies on it, else a minimal-length BottomToTop line at the
                    // intersection is used. A piece closed without a left side keeps the original one.
                    currSillProfile.RightSideCurves.Clear();
                    if (isTriangleTop)
                    {
                        currSillProfile.LeftSideCurves.Clear();
                        if (profile.LeftSideCurves.FirstOrDefault().IsPointOnCurve(intersectionPoint))
                        {
                            currSillProfile.LeftSideCurves.Add(profile.LeftSideCurves.FirstOrDefault());
                        }
                        else
                        {
                            currSillProfile.LeftSideCurves.Add(_doc.GetLineOfMinimalLength(intersectionPoint, _fv.BottomToTop));
                        }
                    }
                    else if (!currSillProfile.LeftSideCurves.Any())
                    {
                        currSillProfile.LeftSideCurves.Add(profile.LeftSideCurves.FirstOrDefault());
                    }
                    if (profile.RightSideCurves.FirstOrDefault().IsPointOnCurve(intersectionPoint))
                    {
                        currSillProfile.RightSideCurves.Add(profile.RightSideCurves.FirstOrDefault());
                    }
                    else
                    {
                        currSillProfile.RightSideCurves.Add(_doc.GetLineOfMinimalLength(intersectionPoint, _fv.BottomToTop));
                    }
                    // Only a piece ending in a triangle is closed here; one starting in a triangle
                    // keeps collecting curves.
                    if (!isTriangleTop)
                    {
                        result.Add(currSillProfile);
                        currSillProfile = new ProfileCurveModelWithTriangleData(new List<Curve>(), new List<Curve>(), new List<Curve>(), new List<Curve>());
                    }
                    continue;
                }

                currSillProfile.TopCurves.Add(bottomCurve);
            }

            // The last open piece is kept only if it holds any curve.
            if (currSillProfile.AllCurves.Any())
                result.Add(currSillProfile);
            return result;
        }
    }
}
