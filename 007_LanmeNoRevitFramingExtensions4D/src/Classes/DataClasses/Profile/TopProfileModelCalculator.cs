/*
 * Builds the top edge of a frame profile. The profile's cut top curves are split into a left group
 * and a right group around the profile's top center point. The length and pitch of each segment
 * are recorded in a FrameInfo math model, and the segments are linked through node objects.
 * GetTopProfileModel drives the sequence: FillFrameInfoTop walks the curves forward for the left
 * side and backward for the right side, appending to the FrameInfo lists and the segment list in
 * matching order. SetTopProfileSegmentGroupParametersGetNodes then reads those lists by index to
 * number segments, wire node and segment UIDs and flag perpendicular joints, and
 * FilterOut90DegreeNodes marks some nodes Deleted. Most steps swallow exceptions, so a failure
 * leaves partly filled results instead of stopping the build.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Top-side calculator: the shared inputs (datum plane, center point, frame, host, core layer)
    /// live in ProfileModelCalculatorBase, and this class adds the top-specific split, node linking
    /// and node filtering.
    /// </summary>
    public class TopProfileModelCalculator : ProfileModelCalculatorBase
    {
        /// <summary>
        /// Holds the isOpeningProfile argument of the latest GetTopProfileModel call; each call
        /// overwrites it, so the instance carries this state from one call to the next.
        /// </summary>
        private bool _isOpeningProfile;

        /// <summary>
        /// Only forwards to the base constructor; the base takes coreLayerInfo as its last
        /// argument, while this constructor takes it second.
        /// </summary>
        public TopProfileModelCalculator(FrameDatumPlane datumPlane, XYZ profileCenterPoint, CompoundStructureLayerInfo coreLayerInfo, TotalFrame frame, FramingHost frameHost, double coreLayerWidth, ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo) : base(datumPlane, profileCenterPoint, frame, frameHost, coreLayerWidth, profileCurvesWithJoinedSlopedFaceInfo, coreLayerInfo)
        {
        }

        /// <summary>
        /// The order of steps is fixed: the FrameInfo lists must be filled before nodes are built
        /// from them, nodes must exist before FillUncutInfo receives them, and the face-plane
        /// filler runs last on the finished model. tmpFrameCenter becomes the math model center,
        /// and profileModel supplies both the cut and the uncut top curves.
        /// </summary>
        public TopProfileModel GetTopProfileModel(ProfileCurveModel profileModel, XYZ tmpFrameCenter, bool isOpeningProfile = false)
        {
            _isOpeningProfile = isOpeningProfile;

            // Left is the datum plane's left-to-right direction and Right is its negation, so each
            // side measures pitch along the direction it is walked. Example: a flat curve running
            // left to right gives pitch 0 on the left side, and 0 on the right side too, because
            // the right pass negates the curve vector before comparing it with Right.
            TopProfileModel topProfileModel = new TopProfileModel
            {
                MathModel = new FrameInfo(disableL: false)
                {
                    DisableDLRCalculation = IsDlrCalculationDisabled(_frame),
                    Left = DatumPlane.LeftToRight,
                    Right = DatumPlane.LeftToRight.Negate(),
                    Center = tmpFrameCenter
                }
            };

            // Fills L_L/L_R, PitchL/PitchR and their Z-plane variants on MathModel, and returns
            // segments whose Side decides their group; left segments come first, then right ones
            // ordered from the far end toward the center.
            List<TopProfileSegment> topCutSegmentsSortedLeftToRight = FillFrameInfoTop(profileModel.TopCurves, topProfileModel.MathModel);

            topProfileModel.UnCutSegmentGroup.Segments = new List<TopProfileSegment>();

            // Uncut curves skip the left/right split: each becomes a segment with counter 0 and
            // side Left and goes straight into the uncut group.
            foreach (Curve splitedTopCurveUnCut in profileModel.TopCurvesUnCut)
            {
                TopProfileSegment topUnCutSegment = new TopProfileSegment(splitedTopCurveUnCut, 0, FrameSide.Left);

                // Pushed with false as the second argument, unlike the cut segments below, which
                // use PushCurveOnPlane's default.
                topUnCutSegment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(topUnCutSegment.ProfileCurve.GetCurve(), false));

                topProfileModel.UnCutSegmentGroup.Segments.Add(topUnCutSegment);
            }

            // Sloped face info is attached to the cut segments before the loop below pushes their
            // curves onto the plane, while the uncut segments already hold pushed curves here.
            SetSegmentSlopedFaceInfo(topCutSegmentsSortedLeftToRight);

            SetSegmentSlopedFaceInfo(topProfileModel.UnCutSegmentGroup.Segments);

            foreach (TopProfileSegment topProfileSegment in topCutSegmentsSortedLeftToRight)
            {
                // Null entries are skipped, and a segment whose Side is neither Left nor Right
                // joins no group.
                if (topProfileSegment != null)
                {
                    topProfileSegment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(topProfileSegment.ProfileCurve.GetCurve()));

                    if (topProfileSegment.Side == FrameSide.Left)
                    {
                        topProfileModel.LeftSegmentGroup.Segments.Add(topProfileSegment);
                    }
                    else if (topProfileSegment.Side == FrameSide.Right)
                    {
                        topProfileModel.RightSegmentGroup.Segments.Add(topProfileSegment);
                    }
                }
            }

            // Relies on each group's segment list lining up index by index with the FrameInfo
            // lists; this holds because FillFrameInfoTop appends each length, pitch and segment
            // together, and the loop above keeps their order within each side.
            topProfileModel.ProfileNodes = SetTopProfileSegmentGroupParametersGetNodes(topProfileModel.LeftSegmentGroup,
                topProfileModel.RightSegmentGroup, topProfileModel.MathModel,DatumPlane.BottomToTop);

            // Attached-roof slopes are filled only when the host's parent is a wall and the center
            // split is in use, the only case in which the left and right groups are divided at the
            // center.
            if ((DatumPlane.FrameHost.ParentHost is Wall) && UseCenterAnSplitToLeftRightSegmnetGroups)
            {
                AttachedToRoofHelper attachedToRoofHelper = new AttachedToRoofHelper(_frameHost, _coreLayerInfo, topSide: true);

                attachedToRoofHelper.FillSlopeForAttachedTopWall((DatumPlane.FrameHost.ParentHost as Wall), topProfileModel.LeftSegmentGroup, topProfileModel.RightSegmentGroup,
                    _frame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostTopIsAttachedExteriorWall,
                    _frame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostTopIsAttachedInteriorWall);
            }

            //Plate Cut (trim ends)

            LeftProfileSegmentGroup<TopProfileSegment> topUnCutSegmentGroup = topProfileModel.UnCutSegmentGroup;
            LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup = topProfileModel.LeftSegmentGroup;
            RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup = topProfileModel.RightSegmentGroup;
            List<TopProfileNode> topProfileNodes = topProfileModel.ProfileNodes;

            // Asks WallFramingManager whether differing sloped horizontal offsets, or a bottom/top
            // rotation by slope, call for a recalculation; the answer and a tools setting are both
            // passed to FillUncutInfo.
            bool needRecalculatingProfile =
                WallFramingManager.IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(
                    profileModel, _frame);

            // Runs after node creation because it takes the node list, along with the uncut, left
            // and right segments and the frame's openings.
            FillUncutInfo(DatumPlane.FrameHost.Document, _frame.FrameOpenings, topUnCutSegmentGroup.Segments,
                topLeftSegmentGroup.Segments, topRightSegmentGroup.Segments, topProfileNodes,
                _frame.CommonWallFrameInfo.ToolsSettings.PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset, needRecalculatingProfile);

            TopProfileSegmentsFacePlaneFiller topProfileSegmentsFacePlaceFiller = new TopProfileSegmentsFacePlaneFiller(_frame);

            // Last step: face plane data is filled on the complete model, after segments, nodes
            // and slope info are all set.
            topProfileSegmentsFacePlaceFiller.Fill(topProfileModel);

            return topProfileModel;
        }


        /// <summary>
        /// Static, so it can be called without a calculator. It returns true when the CalculateDL
        /// tool setting is off, and here it sets DisableDLRCalculation on the math model.
        /// </summary>
        public static bool IsDlrCalculationDisabled(TotalFrame totalWallFrame)
        {
            return !totalWallFrame.CommonWallFrameInfo.ToolsSettings.CalculateDL; 
        }
      

        /// <summary>
        /// The curve list is treated as ordered left to right: the left pass walks forward from
        /// index 0 and stops after the center curve, and the right pass walks backward from the
        /// last index down to where the left pass stopped. An exception keeps whatever was appended
        /// so far.
        /// </summary>
        private List<TopProfileSegment> FillFrameInfoTop(List<Curve> topCurves, FrameInfo topFrame)
        {
            List<TopProfileSegment> topCutSegmentsSortedLeftToRight = new List<TopProfileSegment>();

            try
            {
                List<Curve> centerCurves = new List<Curve>();

                if (UseCenterAnSplitToLeftRightSegmnetGroups)
                {
                    centerCurves = GeCenterCurves(topCurves);
                }
                else
                {
                    // Clearing the center point turns off the center-curve checks in both fill
                    // passes, since they test it for null first.
                    ProfileTopCenterPoint = null;
                }

                // && binds tighter than ||, so filling goes ahead when no center split is wanted,
                // or when it is wanted and at least one center curve was found; otherwise the
                // returned list stays empty.
                if (UseCenterAnSplitToLeftRightSegmnetGroups && centerCurves.Count >= 1 || !UseCenterAnSplitToLeftRightSegmnetGroups)
                {
                    int innerIterationLeft, innerIterationRight;

                    // Example: curves c0 to c3 with a ridge where c1 and c2 meet at the center
                    // point. GeCenterCurves returns [c1, c2], so the single-center-curve branch is
                    // skipped. The left pass adds c0 and c1 and, if IsCurvesEqual matches c1 to
                    // the center curves, returns 2. The right pass then walks i = 3, 2 and adds c3
                    // and then c2.
                    int iterLeft = FillTopLeftFrameInfo(topCurves, centerCurves, ref topCutSegmentsSortedLeftToRight,
                        out innerIterationLeft, indexToStartFrom: 0, topFrame, ProfileTopCenterPoint);

                    // Starts at the left pass's stop index and at counter innerIterationLeft. That
                    // counter is 1 when the left pass ended on a curve containing the center point
                    // and 0 otherwise, so right counters start after that shared curve.
                    FillTopRightFrameInfo(topCurves, centerCurves, ref topCutSegmentsSortedLeftToRight,
                        out innerIterationRight, iterLeft, topFrame, ProfileTopCenterPoint,
                        inversed: true, innerIterationLeft);
                }
            }
            catch { }

            return topCutSegmentsSortedLeftToRight;
        }

        /// <summary>
        /// Finds the curves at the top center point in three passes, each looser than the last: an
        /// exact 3D match, then a match after projecting onto the frame plane, then simply the
        /// curve with the nearest endpoint. It returns two curves when the center is a vertex
        /// shared by two curves and one when the center lies inside a curve. It can return empty if
        /// topCurves is empty or an exception is swallowed.
        /// </summary>
        private List<Curve> GeCenterCurves(List<Curve> topCurves)
        {
            List<Curve> result = new List<Curve>();

            try
            {
                foreach (Curve curve in topCurves)
                {
                    // An endpoint on the center adds the curve and keeps looking, so the neighbour
                    // that shares that vertex is collected as well.
                    if (CurveUtils.GetEndPoint(curve, 0).IsAlmostEqualTo(ProfileTopCenterPoint) || CurveUtils.GetEndPoint(curve, 1).IsAlmostEqualTo(ProfileTopCenterPoint))
                    {
                        result.Add(curve);
                    }
                    else if(curve.GetPointProjected(ProfileTopCenterPoint).IsAlmostEqualTo(ProfileTopCenterPoint))
                    {
                        // The center point projects onto this curve as itself, so the curve holds
                        // the center inside it and is taken as the only center curve.
                        result.Add(curve);
                        break;
                    }
                }

                // Fallback for points slightly off the frame plane: the same two tests are
                // repeated on projections onto the frame plane.
                if (result.Count == 0)
                {
                    try
                    {
                        foreach (Curve curve in topCurves)
                        {
                            if (DatumPlane.FramePlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(curve, 0)).IsAlmostEqualTo(ProfileTopCenterPoint) || DatumPlane.FramePlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(curve, 1)).IsAlmostEqualTo(ProfileTopCenterPoint))
                            {
                                result.Add(curve);
                            }
                            else if (DatumPlane.FramePlane.PointProjectionOnPlane(curve.GetPointProjected(ProfileTopCenterPoint)).IsAlmostEqualTo(ProfileTopCenterPoint))
                            {
                                result.Add(curve);
                                break;
                            }
                        }
                    }
                    catch { }
                }

                // Last resort: picks the one curve whose nearer endpoint is closest to the center
                // point; First throws on an empty list, and the outer catch absorbs that.
                if (result.Count == 0)
                {
                    result.Add(topCurves.Select(curve => new { curve, p0 = CurveUtils.GetEndPoint(curve, 0) }).Select(a => new { a, p1 = CurveUtils.GetEndPoint(a.curve, 1) })
                        .Select(a => new { a, distance1 = ProfileTopCenterPoint.DistanceTo(a.a.p0), dsitance2 = ProfileTopCenterPoint.DistanceTo(a.p1) })
                        .Select(a => new { a, minDistance = Math.Min(a.distance1, a.dsitance2) }).OrderBy(a => a.minDistance)
                        .Select(a => a.a.a.a.curve).First());
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Appends left segments to result and their length and pitch entries to TopFrame in the
        /// same order. Forward mode, which FillFrameInfoTop uses, returns the index after the
        /// stopping curve, or topCurves.Count when no curve stops it. Backward mode walks from the
        /// end down to indexToStartFrom. inversedStartCounter becomes 1 only when the pass ends on
        /// a curve that contains the center point.
        /// </summary>
        public int FillTopLeftFrameInfo(List<Curve> topCurves, List<Curve> centerCurves,
            ref List<TopProfileSegment> result, out int inversedStartCounter, int indexToStartFrom, FrameInfo TopFrame, XYZ centerPointOfSegments, bool inversed = false, int startCounter = 0)
        {
            inversedStartCounter = 0; int iter = 0;

            try
            {
                XYZ zAxis = XYZ.BasisZ;

                if (!inversed)
                {
                    for (int i = indexToStartFrom; i < topCurves.Count; i++)
                    {
                        Curve topCurve = topCurves[i];

                        // When projecting the center point onto this curve gives the center point
                        // back and there is exactly one center curve, the whole curve goes to this
                        // side and the pass ends here.
                        if (centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments)
                            && centerCurves.Count == 1)
                        {
                            TopFrame.L_L.Add(topCurve.ApproximateLength);
                            // Pitch is the angle from TopFrame.Left to the curve direction about
                            // the datum plane normal; PitchLonZplane measures the same angle about
                            // the global Z axis.
                            TopFrame.PitchL.Add(TopFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), DatumPlane.Normal));
                            TopFrame.PitchLonZplane.Add(TopFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zAxis));
                            LeftTopProfileSegment topLeftProfileSegment = new LeftTopProfileSegment(topCurve, startCounter++, FrameSide.Left);
                            result.Add(topLeftProfileSegment);
                            inversedStartCounter = 1;
                            return i + 1;
                        }

                        XYZ vector = topCurve.GetVectorOfCurve();

                        double pitch = TopFrame.Left.AngleOnPlaneTo(vector, DatumPlane.Normal);
                        TopFrame.PitchL.Add(pitch);
                        TopFrame.PitchLonZplane.Add(TopFrame.Left.AngleOnPlaneTo(vector, zAxis));

                        TopFrame.L_L.Add(topCurve.ApproximateLength);

                        LeftTopProfileSegment topLeftProfileSegment2 = new LeftTopProfileSegment(topCurve, startCounter++, FrameSide.Left);
                        result.Add(topLeftProfileSegment2);

                        // Stops after the curve that IsCurvesEqual matches to the center curves,
                        // so that curve stays on the left side.
                        if (!inversed && topCurve.IsCurvesEqual(centerCurves))
                        {
                            return i + 1;
                        }
                    }

                    // When no curve stopped the walk, every curve went left, and returning Count
                    // makes the right pass's backward loop run zero times.
                    iter = topCurves.Count;
                }
                else
                {
                    // Backward walk for callers that pass inversed: true; iter stays 0 here, so a
                    // walk that completes returns 0.
                    for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
                    {
                        var topCurve = topCurves[i];

                        if (centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments)
                            && centerCurves.Count == 1)
                        {
                            TopFrame.L_L.Add(topCurve.ApproximateLength);
                            TopFrame.PitchL.Add(TopFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), DatumPlane.Normal));
                            TopFrame.PitchLonZplane.Add(TopFrame.Left.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zAxis));
                            LeftTopProfileSegment topLeftProfileSegment = new LeftTopProfileSegment(topCurve, startCounter++, FrameSide.Left);
                            result.Add(topLeftProfileSegment);
                            inversedStartCounter = 1;
                            return i + 1;
                        }

                        var vector = topCurve.GetVectorOfCurve();
                        if (inversed)
                        {
                            // Walking backward, the curve direction is reversed so that the pitch
                            // follows the direction of the walk.
                            vector = vector.Negate();
                        }

                        double pitch = TopFrame.Left.AngleOnPlaneTo(vector, DatumPlane.Normal);
                        TopFrame.PitchL.Add(pitch);
                        TopFrame.PitchLonZplane.Add(TopFrame.Left.AngleOnPlaneTo(vector, zAxis));

                        TopFrame.L_L.Add(topCurve.ApproximateLength);

                        LeftTopProfileSegment topLeftProfileSegment2 = new LeftTopProfileSegment(topCurve, startCounter++, FrameSide.Left);
                        result.Add(topLeftProfileSegment2);
                    }
                }
            }
            catch { }

            return iter;
        }

        /// <summary>
        /// Mirror of FillTopLeftFrameInfo, writing to L_R, PitchR and PitchRonZplane and measuring
        /// from TopFrame.Right. FillFrameInfoTop calls it in backward mode, so right segments are
        /// stored from the far end toward the center.
        /// </summary>
        public int FillTopRightFrameInfo(List<Curve> topCurves, List<Curve> centerCurves, ref List<TopProfileSegment> result, out int inversedStartCounter, int indexToStartFrom, FrameInfo TopFrame, XYZ centerPointOfSegments, bool inversed = false, int startCounter = 0)
        {
            inversedStartCounter = 0; int iter = 0;

            try
            {
                XYZ zAxis = XYZ.BasisZ;

                if (!inversed)
                {
                    for (int i = indexToStartFrom; i < topCurves.Count; i++)
                    {
                        Curve topCurve = topCurves[i];

                        if (centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments)
                            && centerCurves.Count == 1)
                        {
                            TopFrame.L_R.Add(topCurve.ApproximateLength);
                            TopFrame.PitchR.Add(TopFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), DatumPlane.Normal));
                            TopFrame.PitchRonZplane.Add(TopFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zAxis));
                            RightTopProfileSegment topRightProfileSegment = new RightTopProfileSegment(topCurve, startCounter++, FrameSide.Right);
                            result.Add(topRightProfileSegment);
                            inversedStartCounter = 1;
                            return i + 1;
                        }

                        XYZ vector = topCurve.GetVectorOfCurve();

                        double pitch = TopFrame.Right.AngleOnPlaneTo(vector, DatumPlane.Normal);
                        TopFrame.PitchR.Add(pitch);
                        TopFrame.PitchRonZplane.Add(TopFrame.Right.AngleOnPlaneTo(vector, zAxis));

                        var topLength = topCurve.ApproximateLength;
                        TopFrame.L_R.Add(topLength);

                        RightTopProfileSegment topRightProfileSegment2 = new RightTopProfileSegment(topCurve, startCounter++, FrameSide.Right);
                        result.Add(topRightProfileSegment2);

                        // In forward mode, the pass stops after the curve matching the center
                        // curves, as the left pass does.
                        if (!inversed && topCurve.IsCurvesEqual(centerCurves))
                        {
                            return i + 1;
                        }
                    }
                }
                else
                {
                    // Example: with four curves and indexToStartFrom 2, i runs 3 and then 2, so
                    // curve 3 gets counter startCounter and curve 2 gets startCounter + 1.
                    for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
                    {
                        var topCurve = topCurves[i];

                        if (centerPointOfSegments != null && topCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments)
                            && centerCurves.Count == 1)
                        {
                            TopFrame.L_R.Add(topCurve.ApproximateLength);
                            TopFrame.PitchR.Add(TopFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), DatumPlane.Normal));
                            TopFrame.PitchRonZplane.Add(TopFrame.Right.AngleOnPlaneTo(topCurve.GetVectorOfCurve(), zAxis));
                            RightTopProfileSegment topRightProfileSegment = new RightTopProfileSegment(topCurve, startCounter++, FrameSide.Right);
                            result.Add(topRightProfileSegment);
                            inversedStartCounter = 1;
                            return i + 1;
                        }

                        var vector = topCurve.GetVectorOfCurve();
                        if (inversed)
                        {
                            // Negating makes a flat left-to-right curve point along
                            // TopFrame.Right, which gives pitch 0, the same as on the left side.
                            vector = vector.Negate();
                        }

                        double pitch = TopFrame.Right.AngleOnPlaneTo(vector, DatumPlane.Normal);
                        TopFrame.PitchR.Add(pitch);
                        TopFrame.PitchRonZplane.Add(TopFrame.Right.AngleOnPlaneTo(vector, zAxis));

                        var topLength = topCurve.ApproximateLength;
                        TopFrame.L_R.Add(topLength);

                        RightTopProfileSegment topRightProfileSegment2 = new RightTopProfileSegment(topCurve, startCounter++, FrameSide.Right);
                        result.Add(topRightProfileSegment2);
                    }
                }
            }
            catch { }

            return iter;
        }


        /// <summary>
        /// Builds one node per segment and links nodes and segments by UID. Left nodes sit at the
        /// right end of their segment and right nodes at the left end, so each chain runs from an
        /// outer end toward the center. Each group's Segments must be index-aligned with L_L or L_R
        /// and at least as long. Number, Length and Pitch set here overwrite the values the segment
        /// constructors received.
        /// </summary>
        private List<TopProfileNode> SetTopProfileSegmentGroupParametersGetNodes(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup,
            RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, FrameInfo TopFrame, XYZ frameBottomToTopDirection)
        {
            List<TopProfileNode> nodes = new List<TopProfileNode>();

            for (int i = 0; i < TopFrame.L_L.Count; i++)
            {
                // Example with two left segments s0 and s1: node 0 has s0 on its left and s1 on
                // its right, and node 1 has s1 on its left and nothing on its right, because it is
                // the innermost left node.
                TopLeftProfileNode topLeftProfileNode = new TopLeftProfileNode(0, i);
                topLeftProfileNode.HalfPitchForVertical = TopFrame.HalfPitchForVerticalL[i];
                nodes.Add(topLeftProfileNode);
                topLeftSegmentGroup.Segments[i].RightNodeUID = topLeftProfileNode.UID;
                topLeftProfileNode.LeftSegmentUID = topLeftSegmentGroup.Segments[i].UID;

                if (i != 0)
                {
                    topLeftSegmentGroup.Segments[i].LeftNodeUID = nodes[i - 1].UID;
                }

                if (i + 1 != TopFrame.L_L.Count)
                {
                    topLeftProfileNode.RightSegmentUID = topLeftSegmentGroup.Segments[i + 1].UID;
                }

                topLeftSegmentGroup.Segments[i].Length = TopFrame.L_L[i];
                topLeftSegmentGroup.Segments[i].Number = i;
                topLeftSegmentGroup.Segments[i].Pitch = TopFrame.PitchL[i];

                topLeftSegmentGroup.Segments[i].PitchOnZPlane = TopFrame.PitchLonZplane[i];

                // AngleOnPlaneTo returns values in the 0 to 2π range, so a pitch equal to 2π
                // within tolerance is set to 0.
                if (DoubleUtilities.IsDoublesEqual(topLeftSegmentGroup.Segments[i].Pitch, Math.PI * 2))
                {
                    topLeftSegmentGroup.Segments[i].Pitch = 0;
                }

                // Whether a vertical stud is needed is decided from the raw pitch list, not from
                // the adjusted segment Pitch.
                topLeftProfileNode.NeedsVerticalStud = TopFrame.IsPerpendicular(TopFrame.PitchL[i]);
            }

            // Right nodes are appended after the left ones, so this offset turns a right index
            // into a position in nodes.
            int rightNodeBeginIndex = nodes.Count;
            for (int i = 0; i < TopFrame.L_R.Count; i++)
            {
                TopRightProfileNode topRightProfileNode = new TopRightProfileNode(0, i);
                topRightProfileNode.HalfPitchForVertical = TopFrame.HalfPitchForVerticalR[i];
                nodes.Add(topRightProfileNode);

                // Right segment i has this node at its left end; from the second node on, its
                // right end links to the previous right node, which lies further out.
                topRightSegmentGroup.Segments[i].LeftNodeUID = topRightProfileNode.UID;
                topRightProfileNode.RightSegmentUID = topRightSegmentGroup.Segments[i].UID;

                if (i != 0)
                {
                    topRightSegmentGroup.Segments[i].RightNodeUID = nodes[rightNodeBeginIndex + (i - 1)].UID;
                }

                if (i + 1 != TopFrame.L_R.Count)
                {
                    topRightProfileNode.LeftSegmentUID = topRightSegmentGroup.Segments[i + 1].UID;
                }

                topRightSegmentGroup.Segments[i].Length = TopFrame.L_R[i];
                topRightSegmentGroup.Segments[i].Number = i;
                topRightSegmentGroup.Segments[i].Pitch = TopFrame.PitchR[i];

                topRightSegmentGroup.Segments[i].PitchOnZPlane = TopFrame.PitchRonZplane[i];

                if (DoubleUtilities.IsDoublesEqual(topRightSegmentGroup.Segments[i].Pitch, Math.PI * 2))
                {
                    topRightSegmentGroup.Segments[i].Pitch = 0;
                }

                topRightProfileNode.NeedsVerticalStud = TopFrame.IsPerpendicular(TopFrame.PitchR[i]);
            }

            try //Now we setup perpendicular info
            {
                // Second pass over all nodes, left and right, to mark joints that touch a
                // perpendicular segment.
                for (int i = 0; i < nodes.Count; i++)
                {
                    // Always false in this method, so IsAngle90 is always called with
                    // mitterSegmentGroup false.
                    bool is90InsteadPerpendicular = false;

                    var node = nodes[i];
                    var leftSegment = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, node.LeftSegmentUID); 
                    var rightSegment = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, node.RightSegmentUID);

                    //Bugfix when one of the segment of node doesnt exist --start
                    if (rightSegment == null && string.IsNullOrWhiteSpace(node.RightSegmentUID))
                    {
                        // The innermost left node has no right segment and the innermost right
                        // node has no left segment, so each borrows across the center. With left
                        // nodes L0, L1 and right nodes R0, R1, L1 takes R1's right segment, and R1
                        // takes L1's left segment.
                        var suitableNode = nodes.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.LeftSegmentUID));

                        if (suitableNode != null)
                        {
                            rightSegment =
                                    ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, suitableNode.RightSegmentUID);
                        }
                    }

                    if (leftSegment == null && string.IsNullOrWhiteSpace(node.LeftSegmentUID))
                    {
                        var suitableNode = nodes.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.RightSegmentUID));
                        if (suitableNode != null)
                        {
                            leftSegment =
                                    ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, suitableNode.LeftSegmentUID);
                        }
                    }
                    //--end

                    if (leftSegment != null && rightSegment != null)
                    {
                        // Pitches are evaluated against the frame's bottom-to-top direction. A
                        // perpendicular pitch that IsAngle90 accepts sets
                        // LeftSegmentMustRemainUnshorthened to false, and any other perpendicular
                        // pitch sets it to true.
                        if(ProfileSegment.CurrentPitchIsPerpendicular(leftSegment.GetRealPitch(isInverse: false, frameBottomToTopDirection)))
                        {
                            if (MitterByParameters.IsAngle90(leftSegment.GetRealPitch(isInverse: false, frameBottomToTopDirection), mitterSegmentGroup: is90InsteadPerpendicular))
                            {
                                node.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = false  };
                            }
                            else
                            {
                                node.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = true };
                            }

                            node.PerpendicularInfo.LeftSegmentIsPerpendicular = true; 
                        }

                        if (ProfileSegment.CurrentPitchIsPerpendicular(rightSegment.GetRealPitch(isInverse: false, frameBottomToTopDirection)))
                        {
                            if (MitterByParameters.IsAngle90(rightSegment.GetRealPitch(isInverse: false, frameBottomToTopDirection), mitterSegmentGroup: is90InsteadPerpendicular))
                            {
                                // ?? keeps the info already created for a perpendicular left
                                // segment, so when both sides are perpendicular, the left side's
                                // LeftSegmentMustRemainUnshorthened value stands.
                                node.PerpendicularInfo = node.PerpendicularInfo ?? new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = false };
                            }
                            else
                            {
                                node.PerpendicularInfo = node.PerpendicularInfo ?? new PerpendicularSegmentsProfileNodeData() { LeftSegmentMustRemainUnshorthened = true };
                            }

                            node.PerpendicularInfo.RightSegmentIsPerpendicular = true;
                        }
                    }
                }
            }
            catch { }

            // An exception in the perpendicular loop only stops the flagging; filtering still runs
            // over every node.
            return FilterOut90DegreeNodes(nodes, topLeftSegmentGroup, topRightSegmentGroup, frameBottomToTopDirection);
        }

        /// <summary>
        /// Marks nodes Deleted instead of removing them, and returns the input list. After the
        /// nodes are sorted left to right, a vertical step between neighbouring node points deletes
        /// the lower node, and coincident points carry a deletion forward. When both sides have
        /// nodes, the last left node is always deleted.
        /// </summary>
        static List<TopProfileNode> FilterOut90DegreeNodes(List<TopProfileNode> topProfileNodes, LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup,
            RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, XYZ frameBottomToTopDirection)
        {
            try
            {
                List<TopProfileNode> sortedFromLeftToRightNodes = topProfileNodes.SortFromLeftToRight();

                if (sortedFromLeftToRightNodes.Count > 1)
                {
                    for (int i = 0; i < sortedFromLeftToRightNodes.Count - 1; i++)
                    {
                        XYZ firstBottomNodePoint = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRightNodes, i);
                        XYZ secondBottomNodePoint = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRightNodes, i + 1);

                        if (firstBottomNodePoint != null && secondBottomNodePoint != null)
                        {
                            var vector = firstBottomNodePoint.GetVector(secondBottomNodePoint);

                            // Example: if the next node's point lies straight above the current
                            // one, the vector equals bottom-to-top and the current, lower node is
                            // deleted; if it lies straight below, the next node is deleted.
                            if (vector.IsVectorsEqualAnySide(frameBottomToTopDirection))
                            {
                                if (vector.IsVectorsEqual(frameBottomToTopDirection))
                                {
                                    sortedFromLeftToRightNodes[i].Deleted = true;
                                }
                                else
                                {
                                    sortedFromLeftToRightNodes[i + 1].Deleted = true;
                                }
                            }
                            else if (vector.IsVectorsEqualAnySide(XYZ.Zero) && sortedFromLeftToRightNodes[i].Deleted)
                            {
                                // A vector that IsVectorsEqualAnySide matches to XYZ.Zero places
                                // both points together, so the first node's deletion carries over
                                // to the second.
                                sortedFromLeftToRightNodes[i + 1].Deleted = true;
                            }
                        }
                    }

                    // In sorted order, the last left node and the first right node are the pair
                    // that meet at the center.
                    var lastTopLeftNode = sortedFromLeftToRightNodes.LastOrDefault(x => x is TopLeftProfileNode);
                    var firstTopRightNode = sortedFromLeftToRightNodes.FirstOrDefault(x => x is TopRightProfileNode);

                    if (lastTopLeftNode != null && firstTopRightNode != null)
                    {
                        // If neither of the two is deleted yet, only the left one is deleted; if
                        // either already is, both end up deleted.
                        if (!lastTopLeftNode.Deleted && !firstTopRightNode.Deleted  )
                        {
                            lastTopLeftNode.Deleted = true;
                        }
                        else
                        {
                            lastTopLeftNode.Deleted = true;
                            firstTopRightNode.Deleted = true;
                        }
                    }

                    // With right nodes only, or left nodes only in the next check, the last node
                    // in sorted order is deleted.
                    if (lastTopLeftNode == null && sortedFromLeftToRightNodes.Any())
                    {
                        sortedFromLeftToRightNodes.LastOrDefault().Deleted = true;
                    }

                    if (firstTopRightNode == null && sortedFromLeftToRightNodes.Any())
                    {
                        sortedFromLeftToRightNodes.LastOrDefault().Deleted = true;
                    }

                }
                else if(sortedFromLeftToRightNodes.Any())
                {
                    // A lone node is always deleted.
                    sortedFromLeftToRightNodes.FirstOrDefault().Deleted = true;
                }
            }
            catch { }

            return topProfileNodes;
        }

        /// <summary>
        /// Returns where the node sits: the end point of the segment on its left or, when it has
        /// none, the start point of the segment on its right. It returns null when neither segment
        /// is found, because the resulting exception is caught.
        /// </summary>
        static XYZ GetBottomProfileNodePoint(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup,
            List<TopProfileNode> sortedFromLeftToRight, int i)
        {
            try
            {
                var node = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].LeftSegmentUID);

                if (node == null)
                {
                    node = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].RightSegmentUID);

                    return node.ProfileCurve.GetStartPoint();
                }

                return node.ProfileCurve.GetEndPoint();
            }
            catch { }

            return null;
        }

    }
}
