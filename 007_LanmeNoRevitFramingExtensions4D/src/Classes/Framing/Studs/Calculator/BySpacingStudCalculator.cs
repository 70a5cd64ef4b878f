/*
 * Computes where vertical studs go on a wall frame and turns them into segments linked to the top
 * and bottom plates. GetLeftRightStudGroups is the entry point. It works out the start and end
 * offsets, fills the left group by stepping from the start towards the centre, then fills the
 * right group by stepping from the end back towards it. The left pass hands its leftover distance
 * to the right pass so the two sets meet at the centre. The static counting methods decide how
 * many studs each side gets, intersection with the host profile gives their positions, and
 * AddSegments trims and tags them. Curtain walls skip all of this and take their groups from the
 * curtain wall model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

public class BySpacingStudCalculator : IStudsCalculator {
    /// <summary>
    /// The framing manager. Frame settings, datum plane, host profile and wall connection data are
    /// all read through it.
    /// </summary>
    protected readonly WallFramingManager dus;
    protected WallFramingManager FrameManager => dus;
    /// <summary>
    /// Built once with no lengthening. AddSegments resets its tolerance on every call, so later
    /// lookups, including those in Reconnect, use the last tolerance set.
    /// </summary>
    protected readonly ConnectsToTopBottomProfileHelper _connectedSegmentsHelper;
    private readonly TotalFrame _frame;

    public BySpacingStudCalculator(WallFramingManager frameManager) {
        dus = frameManager;
        _frame = dus.Frame;


        _connectedSegmentsHelper = ConnectsToTopBottomProfileHelper.GetFromFrame(frameManager.Frame);
    }


    public void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup) {
        // The L-corner recalculation runs before any spacing is worked out. Whether it succeeded
        // decides whether the left pass leaves a lone stud for the right side to place.
        bool isRecalculateLEnabled = false;
        if (RecalculateLCorners.IsRecalculateLCornersEnabled(dus.Frame)) {
            RecalculateLCorners recalculateLCorners = new RecalculateLCorners(dus);
            if (recalculateLCorners.RecalculateLExternalJoinFreeSpacing()) {
                isRecalculateLEnabled = true;
            }
        }


        // With studs switched off both groups come back empty, but the L-corner step above has
        // already run.
        if (!dus.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds) {
            leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
            rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);
            return;
        }

        if (CurtainWallAnalyzer.IsCurtainWall(dus.FrameHost)) {
            dus.CurtainWallModel.GetVerticalSegmentGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);

            var topBottomProfileDetector = ConnectsToTopBottomProfileHelper.GetFromFrame(dus.Frame);

            // Curtain wall studs come with their geometry, so only the plate links are added: the
            // top plate is looked up at each stud's end point and the bottom plate at its start
            // point.
            foreach (VerticalFrameSegment segment in leftVerticalSegmentGroup.Segments) {
                segment.TopUID =
                    topBottomProfileDetector.GetConnectedTopSegmentUid(segment.ProfileCurve.GetEndPoint());
                segment.BottomUID =
                    topBottomProfileDetector.GetConnectedBottomSegmentUid(segment.ProfileCurve.GetStartPoint());
            }
        }
        else {
            var common = dus.Frame.CommonWallFrameInfo;

            // Start offset is DGL1 plus the left side offset, e.g. 2 + 0.5 = 2.5. Where the
            // spacing type allows a first-stud rule, measuring from the side's centre adds half
            // the start stud width. Measuring from the host edge subtracts the distance to the
            // connecting wall's exterior instead.
            var offsetFromStart = common.DGL1 + dus.Frame.GetSideOffset(FrameSide.Left);

            if (_frame.CommonWallFrameInfo.StudSpacingType.IsSpacingFromStartValidForFirstStudSpacing()) {
                if (dus.Frame.CommonWallFrameInfo.IsFirstStudSpacingFromSidesCenter()) {
                    offsetFromStart += dus.Frame.GetStartSideStudHalfWidth(dus.FrameHost.Document);
                }
                else {
                    if (dus.Frame.CommonWallFrameInfo.IsFirstStudSpacingFromHostEdge()) {
                        var distToConnectingWall = dus.WallConnectionInfo.CoreStartDistanceToConnectingWallsExterior.DistanceToConnectingWallExterior;
                        offsetFromStart -= distToConnectingWall;
                    }
                }
            }

            // The left pass reports how far its last stud sits from the centre. The right pass
            // needs that value so it does not repeat a stud the left already placed.
            leftVerticalSegmentGroup = GetLeftStudsInsertPoints(offsetFromStart, out var leftOver, isRecalculateLEnabled);
            // Mirror of the start offset, built from DGR1, the right side offset and the end-side
            // first-stud rules.
            var offsetFromEnd =
                common.DGR1 + dus.Frame.GetSideOffset(FrameSide.Right);
            if (_frame.CommonWallFrameInfo.StudSpacingType.IsSpacingFromEndValidForFirstStudSpacing()) {
                if (dus.Frame.CommonWallFrameInfo.IsFirstStudSpacingFromSidesCenter()) {
                    offsetFromEnd += dus.Frame.GetEndSideStudHalfWidth(dus.FrameHost.Document);
                }
                else {
                    if (dus.Frame.CommonWallFrameInfo.IsFirstStudSpacingFromHostEdge()) {
                        var distToConnectingWall = dus.WallConnectionInfo.CoreEndDistanceToConnectingWallsExterior.DistanceToConnectingWallExterior;
                        offsetFromEnd -= distToConnectingWall;
                    }
                }
            }

            rightVerticalSegmentGroup = GetRightStudsInsertPoints(offsetFromEnd, leftOver);
        }
    }

    /// <summary>
    /// Places studs from the start point towards the wall centre and reports in leftOver how far
    /// the last stud sits from the centre. The value is negative when an extra stud was placed past
    /// the centre. When ifSingleStudPlaceFromRight is true and only a lone stud would fit, nothing
    /// is placed here and leftOver carries the whole distance, so the right side places that stud.
    /// </summary>
    private VerticalFrameSegmentGroup GetLeftStudsInsertPoints(double offsetFromStart, out double leftOver,bool ifSingleStudPlaceFromRight=false) {
        leftOver = 0;

        VerticalFrameSegmentGroup verticalSegmentGroup = new(FrameSide.Left, 0);

        XYZ leftToRight = dus.DatumPlane.BottomToTop;
        dus.Init(out var bottomToTop, out var topToBottom);
        var startToEndDir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

        XYZ? pointOnBottomProfile = null;
        XYZ? pointOnTopProfile = null;

        var xyzDirComparer = new XYZ_ByDirectionComparer(leftToRight);
        dus.GetStartEndPointsForVerticalStudPlacement(_frame, startToEndDir, ref pointOnBottomProfile,
            ref pointOnTopProfile);

        // Any exception is caught, and the group is returned with whatever segments were added
        // before it.
        try {
            var dist = dus.Frame.CommonWallFrameInfo.SPLM;
            var dist2 = dist;

            // On a curved wall the spacing becomes a distance on the arc, offset by the distance
            // from the layer centre to the outer sheathing. dist2 becomes the straight-line length
            // for that arc distance, so studs are counted along the arc but stepped as chords.
            if (dus.DatumPlane.CurrentArc != null) {
                dist = dus.DatumPlane.CurrentArc.GetDistanceOnArc(dist,
                    WallFramingManager.GetDistanceFromCurentLayerCenterToExternalArcLastSheating(dus.FrameHostProfile));
                dist2 = dus.DatumPlane.CurrentArc.GetLinearDistanceFromArDistance(dist);
            }


            var distanceToCenter =
                dus.DatumPlane.GetDistanceOnSurface(pointOnBottomProfile, pointOnTopProfile,
                    _frame.CommonWallFrameInfo.FrameV.LeftToRight);

            var addStudOnCenter = dus.IsStudInCenterNeeded(dist, _frame, distanceToCenter);

            Curve line = dus.DatumPlane.GetUnboundCurveOnSurface(pointOnBottomProfile, startToEndDir);

            // pointOnTop is where the line through the recalculated top-centre point, running
            // leftToRight, crosses the placement line from the bottom profile point, i.e. the
            // centre on that line. distOnTopSurface is the start-to-centre distance used for
            // counting.
            XYZ pointOnTop =
                LineUtils.NewLineUnbound(dus.GetProfileTopCenterRecalculated(pointOnBottomProfile, startToEndDir),
                        leftToRight)
                    .GetIntersectPointsReal(line)
                    .First();

            var distOnTopSurface = dus.DatumPlane.GetDistanceOnSurface(pointOnBottomProfile,
                pointOnTop, _frame.CommonWallFrameInfo.FrameV.LeftToRight);

            var studGroupSize =
                CalculateNumberOfStudsLeft(dist, dus.DatumPlane.GetDistanceOnSurface(offsetFromStart), _frame,
                    out leftOver, addStudOnCenter, distOnTopSurface);

            IntersectManager intersector = new(TopBottomProfileDetector.GetFrameFrameHostProfileForStuds(dus), dus.DatumPlane);

            // This case has no stud counted, a centre closer than one spacing, no centre stud, and
            // a full distance longer than a spacing. A single stud is still needed: it is either
            // deferred to the right side or placed here, with leftOver reduced by the offset.
            if (studGroupSize == 0 && distOnTopSurface<dist && !addStudOnCenter && distanceToCenter>dist) {
                if (ifSingleStudPlaceFromRight) {
                    leftOver = distOnTopSurface;
                    return verticalSegmentGroup;
                }
                studGroupSize = 1;
                leftOver -= offsetFromStart;
            }



            // The first stud sits offsetFromStart along the wall from the bottom profile point.
            // lengthenDist is how far the intersection lines are extended, and it also becomes the
            // plate lookup tolerance.
            XYZ offsetedPointOnBottomProfile =dus.DatumPlane. OffsetPointOnLayerSurface(pointOnBottomProfile, startToEndDir,
                offsetFromStart, false, true);

            var lengthenDist =GetLengthenIntersectionDistance( pointOnBottomProfile, offsetedPointOnBottomProfile);

            var resultPoints = intersector.Intersect(studGroupSize, dist2, offsetedPointOnBottomProfile,
                 startToEndDir, dus.FrameHostProfile.ProfilePlane, leftToRight, lengthenDist);

            AddSegments(verticalSegmentGroup, resultPoints, xyzDirComparer,lengthenDist, FrameSide.Left);

            // The centre stud is intersected on its own at the centre point with no lengthening,
            // though AddSegments still sets the tolerance to the left lengthenDist.
            if (addStudOnCenter) {
                resultPoints = intersector.Intersect(1, dist2, pointOnTop,
                    startToEndDir, dus.FrameHostProfile.ProfilePlane, leftToRight, 0);

                AddSegments(verticalSegmentGroup, resultPoints, xyzDirComparer,lengthenDist, FrameSide.Left);
            }
        }
        catch {
        }

        return verticalSegmentGroup;
    }

    /// <summary>
    /// Same steps as the left pass, but working from the end point in the topToBottom direction.
    /// offsetFromStart here is the end offset. leftLeftover goes into the count so the right set
    /// stops where the left set finished.
    /// </summary>
    private VerticalFrameSegmentGroup GetRightStudsInsertPoints(double offsetFromStart,
        double leftLeftover) {
        VerticalFrameSegmentGroup verticalSegmentGroup = new(FrameSide.Right, 0);
        try {
            var dist = dus.Frame.CommonWallFrameInfo.SPLM;
            XYZ leftToRight = dus.DatumPlane.BottomToTop;
            dus.Init(out var bottomToTop, out var topToBottom);

            XYZ? pointOnBottomProfile = null;
            XYZ? pointOnTopProfile = null;
            // startToEndDir is the bottomToTop vector from Init. It is used only to find the
            // placement points and the top centre.
            var startToEndDir =bottomToTop;
            var xyzDirComparer = new XYZ_ByDirectionComparer(leftToRight);


            dus.GetStartEndPointsForVerticalStudPlacement(_frame, startToEndDir, ref pointOnBottomProfile,
                ref pointOnTopProfile);


            // Here the centre is found on a line from the end point, and distOnTopSurface is the
            // end-to-centre distance. The counting call raises distOnTopSurface by leftLeftover
            // through ref.
            Curve lineTop = dus.DatumPlane.GetUnboundCurveOnSurface(pointOnTopProfile, topToBottom);

            XYZ pointOnTop = LineUtils.NewLineUnbound(dus.GetProfileTopCenterRecalculated(pointOnBottomProfile, startToEndDir), leftToRight)
                    .GetIntersectPointsReal(
                        lineTop).First();
            var distOnTopSurface =
                dus.DatumPlane.GetDistanceOnSurface(pointOnTopProfile, pointOnTop, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
            var dist2 = dist;
            if (dus.DatumPlane.CurrentArc != null) {
                dist = dus.DatumPlane.CurrentArc.GetDistanceOnArc(dist,
                    WallFramingManager.GetDistanceFromCurentLayerCenterToExternalArcLastSheating(dus.FrameHostProfile));
                dist2 = dus.DatumPlane.CurrentArc.GetLinearDistanceFromArDistance(dist);
            }

          var  studGroupSize =
                CalculateNumberOfStudsRight(dist, dus.DatumPlane.GetDistanceOnSurface(offsetFromStart), _frame,
                    leftLeftover, ref distOnTopSurface);


            var intersector = new IntersectManager(dus.FrameHostProfile.Profile, dus.DatumPlane);

            // The first right stud point is offsetFromStart from the end point, moving towards the
            // start.
            XYZ offsetedPointBottomProfile = dus.DatumPlane.OffsetPointOnLayerSurface(pointOnTopProfile, topToBottom,
                offsetFromStart,
                false, true);

            var lengthenDist = GetLengthenIntersectionDistance( pointOnTopProfile, offsetedPointBottomProfile);

            var resultPoints = intersector.Intersect(studGroupSize, dist2, offsetedPointBottomProfile,
                   topToBottom, dus.FrameHostProfile.ProfilePlane,leftToRight, lengthenDist);

            AddSegments(verticalSegmentGroup, resultPoints, xyzDirComparer, lengthenDist, FrameSide.Right);
        }
        catch {
        }

        return verticalSegmentGroup;
    }

    /// <summary>
    /// Counts studs from the offset to the centre at the given spacing and returns the remainder in
    /// leftOver. Example with spacing 16, offset 2 and leftToCenter 50: floor(48/16 + 1) = 4 studs
    /// at 2, 18, 34 and 50, remainder 0. With a centre stud the one at 50 is dropped, giving 3.
    /// </summary>
    private static int CalculateNumberOfStudsLeft(double distanceBetween, double offsetFromStart, TotalFrame frame,
        out double leftOver, bool addStudOnCenter, double leftToCenter) {
        int studsCount = (int)Math.Floor((leftToCenter - offsetFromStart) /
                                            distanceBetween + 1);
        // C# % keeps the dividend's sign, so a centre nearer than the offset gives a negative
        // remainder. The next step replaces it with the whole distance to the centre.
        leftOver = (leftToCenter - offsetFromStart) % distanceBetween;

        if (leftToCenter - offsetFromStart < 0 &&
            !DoubleUtilities.IsDoublesEqual(leftToCenter - offsetFromStart, 0)) {
            leftOver = leftToCenter;
        }

        // A last stud landing on the centre is dropped when the centre stud is added separately.
        if (DoubleUtilities.IsDoublesEqual(offsetFromStart + (studsCount - 1) * distanceBetween, leftToCenter) &
            addStudOnCenter) {
            studsCount--;
        }


        // A remainder within tolerance of 0 or of a whole spacing counts as exact, so it leaves no
        // leftover.
        if (DoubleUtilities.IsDoublesEqual(leftOver - distanceBetween, 0) ||
            DoubleUtilities.IsDoublesEqual(leftOver, 0)) {
            leftOver = 0;
        }

        // For Both and FreeBoth with no centre stud, a remainder over half a spacing adds a stud
        // just past the centre and makes leftOver negative. Example with spacing 16, offset 2 and
        // centre 60: 4 studs with remainder 10. Since 10 > 8 the count becomes 5, the last stud at
        // 66, and leftOver is -6.
        if (frame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both ||
            frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth) {
            leftOver = (leftToCenter - offsetFromStart) % distanceBetween;

            if (DoubleUtilities.IsDoublesEqual(leftOver - distanceBetween, 0) ||
                DoubleUtilities.IsDoublesEqual(leftOver, 0)) {
                leftOver = 0;
            }

            if (!addStudOnCenter) {
                if (leftOver > distanceBetween / 2) {
                    studsCount++;
                    leftOver = leftOver - distanceBetween;
                }
                else {
                    // If the ratio plus one is a whole number within tolerance but floating error
                    // left it just below, Floor lost a stud. For example, 4.9999999 floors to 4
                    // but ceils to 5, so the count becomes 5.
                    if (DoubleUtilities.IsDoublesEqual((int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1),
                            (leftToCenter - offsetFromStart) / distanceBetween + 1)) {
                        if (studsCount != (int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1)) {
                            studsCount++;
                        }
                    }
                }
            }
        }
        else {
            // Same floating-error recovery as above, for the other spacing types.
            if (DoubleUtilities.IsDoublesEqual((int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween + 1),
                    (leftToCenter - offsetFromStart) / distanceBetween + 1)) {
                if (studsCount != (int)Math.Ceiling((leftToCenter - offsetFromStart) / distanceBetween +1)) {
                    studsCount++;
                }
            }
        }

        // A spacing within 100 of int.MaxValue yields no studs.
        if (int.MaxValue - distanceBetween<100) {
            studsCount = 0;
        }

        return studsCount;
    }

    /// <summary>
    /// Counts right studs from the end offset to the centre. rightToCenter is raised by
    /// leftLeftover and written back to the caller, and the checks below compare against that
    /// raised value. Example with spacing 16, offset 2, rightToCenter 50 and leftLeftover 0: 4
    /// studs, the last at 50 equals the centre, so 3 remain and the left pass covers the centre.
    /// </summary>
    private static int CalculateNumberOfStudsRight(double distanceBetween, double offsetFromStart, TotalFrame frame,
        double leftLeftover, ref double rightToCenter) {

        int studsCount = (int)Math.Floor((rightToCenter - offsetFromStart) / distanceBetween + 1);
        rightToCenter = rightToCenter + leftLeftover;


        if (distanceBetween==int.MaxValue) {
            studsCount = 0;
        }

        // The stud landing exactly on the adjusted centre is dropped. For Both and FreeBoth it is
        // restored when the left remainder, rounded to 3 places, is positive.
        if (DoubleUtilities.IsDoublesEqual((studsCount - 1) * distanceBetween + offsetFromStart,
                rightToCenter)) {
            studsCount -= 1;
            if (frame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both ||
                frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth) {

                if (Math.Round(leftLeftover, 3) > 0) {
                    studsCount++;
                }
            }
        }


        // With a left remainder over half a spacing, the last right stud is dropped if it lands a
        // spacing minus that remainder short of the adjusted centre.
        if (leftLeftover > distanceBetween / 2) {
            if (DoubleUtilities.IsDoublesEqual((studsCount - 1) * distanceBetween + offsetFromStart,
                    rightToCenter - (distanceBetween - leftLeftover))) {
                studsCount--;
            }
        }

        if (int.MaxValue - distanceBetween<100) {
            studsCount = 0;
        }


        // No studs when the adjusted distance plus leftLeftover again is below the offset.
        if (rightToCenter + leftLeftover - offsetFromStart<0) {
            studsCount = 0;
        }

        return studsCount;
    }

    /// <summary>
    /// Takes the 2D distance from the profile point nearest the reference point to the first stud
    /// point, plus 0.01. This lets the intersection lines reach past the profile edge and gives the
    /// plate lookups a matching tolerance.
    /// </summary>
    private double GetLengthenIntersectionDistance(XYZ rightP,XYZ firstPoint) {
        return ProfileUtilities.GetClosestPoint(dus.FrameHostProfile.Profile, rightP, true).Get2DDistance(firstPoint) + 0.01;
    }

    /// <summary>
    /// Turns intersection point lists into segments numbered from 0 on each call and returns how
    /// many were made. Lists with fewer than two points give no stud.
    /// </summary>
    protected int AddSegments(VerticalFrameSegmentGroup result, List<List<XYZ>> resultPoints,
        XYZ_ByDirectionComparer xyzDirComparer,double lengthenDist, FrameSide side) {
        int stud = 0;

        _connectedSegmentsHelper.SetTolerance(lengthenDist);
        
        foreach (List<XYZ> points in resultPoints) {
            if (points == null || points.Count < 2) {
                continue;
            }

            // Points are sorted along the comparer's direction so the first is the bottom end and
            // the last the top end. The plate lookups below depend on that order.
            points.Sort(xyzDirComparer);
            IntersectManager.FixMoreThenTwoPointsInStud(points);


            VerticalFrameSegment studItem = new(LineUtils.NewLineBound(points.First(), points.Last()), stud++,
                side) {
                TopUID = _connectedSegmentsHelper.GetConnectedTopSegmentUid(points.Last()),
                BottomUID = _connectedSegmentsHelper.GetConnectedBottomSegmentUid(points.First())
            };
            result.Segments.Add(studItem);
        }

        return stud;
    }

    /// <summary>
    /// Adds the line as a segment numbered one above the group's highest, then Reconnect trims it
    /// to the profile and links its plates.
    /// </summary>
    protected VerticalFrameSegment AddNewSegment(Line line, VerticalFrameSegmentGroup segmentGroup, FrameSide side) {
        int segmentNumber = GetNumber(segmentGroup);
        VerticalFrameSegment verticalFrameSegment = new VerticalFrameSegment(line, segmentNumber, side);
        segmentGroup.Segments.Add(verticalFrameSegment);
        Reconnect(verticalFrameSegment);
        return verticalFrameSegment;
    }

    protected void Relocate(VerticalFrameSegment segment, Line newLine) {
        segment?.ProfileCurve?.SetCurve(newLine);
        Reconnect(segment);
    }

    /// <summary>
    /// Intersects the segment's unbound line, along BottomToTop with no lengthening, with the stud
    /// profile and trims the segment to the outermost hits. With fewer than two hits the segment
    /// keeps its curve and links, and exceptions are swallowed.
    /// </summary>
    protected void Reconnect(VerticalFrameSegment segment) {
        try {
            IntersectManager intersector = new(TopBottomProfileDetector.GetFrameFrameHostProfileForStuds(dus), dus.DatumPlane);
            Line line = segment.ProfileCurve.GetLine();

            double lengthenDist = 0;
          var  points = intersector.GetIntersectionsFromUnboundLine(line, dus.Frame.CommonWallFrameInfo.FrameV.BottomToTop,
                lengthenDist);
            if (points.Count >= 2) {
                var curve = LineUtils.NewLineBound(points.First(), points.Last());
                segment.ProfileCurve.SetCurve(curve);
                segment.TopUID = _connectedSegmentsHelper.GetConnectedTopSegmentUid(segment.ProfileCurve.GetEndPoint());
                segment.BottomUID =_connectedSegmentsHelper.GetConnectedBottomSegmentUid(segment.ProfileCurve.GetStartPoint());
            }
        }
        catch {
        }
    }


    /// <summary>
    /// Returns the highest existing number plus one, or 0 for an empty group or when the lookup
    /// throws.
    /// </summary>
    protected static int GetNumber(VerticalFrameSegmentGroup segmentGroup) {
        var nextNumber = 0;
        try {
            if (segmentGroup.Segments.Any()) {
                nextNumber = segmentGroup.Segments.Max(x => x.Number) + 1;
            }
        }
        catch {
        }

        return nextNumber;
    }
}
