/*
 * Adjusts the stud layout of a wall frame after a standard stud calculator has produced it, mainly
 * to keep studs clear of openings and wall corners. GetLeftRightStudGroups first takes the left
 * and right stud groups from the wrapped calculator and stores them in _leftStuds and _rightStuds.
 * When the opening setting is on, it pushes studs inside each opening's cripple zone, and inside
 * each gap between openings, at least a minimum distance away from the nearest side plane.
 * AdjustLCorners then resolves clashes with frame boxes and handles T joins, T-butt or free ends,
 * and internal and external L corners. Along the way it relocates studs or adds copied studs, and
 * marks each with a FrameSideForBridazo value. The static helpers read the same tool settings, so
 * other code can test whether this adjustment applies to a frame.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.WorkshopDrawings.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.TouchingWalls;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.Extentions.Calculate.Intersections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>
    /// Uses the base class's frame data and segment operations, and delegates the first stud layout
    /// to another IStudsCalculator.
    /// </summary>
    public class BridazoStudsCalculator : BySpacingStudCalculator, IStudsCalculator
    {
        /// <summary>
        /// Produces the first left and right stud groups, which this class then adjusts.
        /// </summary>
        readonly IStudsCalculator _standardStudCalculator;

        /// <summary>
        /// Clash boxes for the frame; may arrive null from the constructor, in which case it is
        /// filled lazily from the frame before the first clash check.
        /// </summary>
        FrameBoxes _frameBoxes;

        /// <summary>
        /// Minimum distance a stud's start point must keep from the nearest opening side plane
        /// inside a bound; read once from the tool settings at construction.
        /// </summary>
        readonly double _minAllowedDistanceFromSide;
        /// <summary>
        /// When true, a stud moved away from an opening edge may get an extra copied stud placed
        /// one SPLM back toward the edge.
        /// </summary>
        readonly bool _createNewStuds;

        /// <summary>
        /// Both groups are null until GetLeftRightStudGroups runs; every adjustment method reads or
        /// appends to them.
        /// </summary>
        VerticalFrameSegmentGroup _leftStuds;
        VerticalFrameSegmentGroup _rightStuds;

        /// <summary>
        /// Minimum distance kept between a corner or join origin and the studs on the frame's side
        /// of it; read once from the tool settings.
        /// </summary>
        readonly double _minDistanceOnInternalCornerSide;

        List<OpeningSideBounds> _openingBounds;

        /// <summary>
        /// Opening bounds are built on first access and cached for the life of the calculator, so
        /// the opening layout is read only once.
        /// </summary>
        List<OpeningSideBounds> OpeningBounds
        {
            get
            {
                if(_openingBounds == null)
                {
                    _openingBounds = GetOpeningAndCrippleBounds();
                }

                return _openingBounds;
            }
        }
        /// <summary>
        /// Reads the three distance and creation settings once here; changes to the tool settings
        /// afterwards do not reach this instance.
        /// </summary>
        public BridazoStudsCalculator(WallFramingManager frameManager, IStudsCalculator standardStudCalculator, FrameBoxes frameBoxes) : base(frameManager)
        {
            _standardStudCalculator = standardStudCalculator;
            _frameBoxes = frameBoxes;
            _minAllowedDistanceFromSide = dus.Frame.CommonWallFrameInfo.ToolsSettings.MinimumStudCrippleDistanceFromOpeningEdge;
            _minDistanceOnInternalCornerSide = dus.Frame.CommonWallFrameInfo.ToolsSettings.MinimumDistanceOnInternalCornerSideFromMostExternalPart;
            _createNewStuds = dus.Frame.CommonWallFrameInfo.ToolsSettings.CreateNewStudIfMovedByDistanceFromOpeningEdge;
        }

        /// <summary>
        /// Entry point. It must run before AdjustLCorners, because it stores the stud groups every
        /// later step works on.
        /// </summary>
        public void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup, out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
        {
            _standardStudCalculator.GetLeftRightStudGroups(out _leftStuds, out _rightStuds);

            leftVerticalSegmentGroup = _leftStuds;
            rightVerticalSegmentGroup = _rightStuds;

            // Gaps between openings are adjusted before the openings themselves, and both happen
            // before any corner adjustment.
            if (IsMinDistFromOpeningEdgeActive(dus.Frame))
            {
                AdjustInBounds(GetBetweenOpeningsBounds(OpeningBounds));
                AdjustInBounds(OpeningBounds);
            }
            
            AdjustLCorners();
        }

        /// <summary>
        /// Clash resolution runs first, so studs it cannot fix are marked Bottom and skipped by
        /// every corner step below, which reads only GetAllStudSegments.
        /// </summary>
        public void AdjustLCorners()
        {
            AdjustSegmentsByElementIntersectsBboxResolveType();

            // On the internal side, T joins go first, then T-butt or free ends, then internal L
            // corners. Each step measures the studs as the steps before it left them.
            if (IsAdjustInternalLCorners(dus.Frame))
            {
                AdjustOnInternalTSide();

                //left
                AdjustTButtOrFreeEnd(FrameSide.Left);

                //right
                AdjustTButtOrFreeEnd(FrameSide.Right);


                AdjustInternalLCorner(FrameSide.Left);
                AdjustInternalLCorner(FrameSide.Right);
            }
            
            if(IsAdjustExternalLCorners(dus.Frame))
            {
                AdjustExternalLCorner(FrameSide.Left);
                AdjustExternalLCorner(FrameSide.Right);
            }
        }

        /// <summary>
        /// For every T join, finds the outer planes of the collinear walls touching the connecting
        /// wall and adds studs near both planes. Any exception ends the pass without rethrowing.
        /// </summary>
        private void AdjustOnInternalTSide()
        {
            try
            {
                TJoinManager tJoinManager = dus.Frame.TJoinsManger;
                if (tJoinManager?.TJoins != null && tJoinManager.TJoins.Count > 0)
                {
                    foreach (var tJoin in tJoinManager.TJoins)
                    {
                        Wall wall = tJoin.GetConnectorWall(dus.FrameHost.Document);
                        LeftRightCureAndBounds<Wall> totalBound = new TouchingWallsDetectorCollinear().GetTotalBound(wall);

                        if (totalBound != null)
                        {
                            var tConnectorToMainWallVec = tJoin.GetConnectorToMainWallDirection(wall);

                            // The T join's centre segment start point is the reference from which
                            // the nearest bound plane on each side is looked up.
                            var origin = tJoin.CenterSegment.ProfileCurve.GetStartPoint();

                            List<XYZ> bounds = new List<XYZ>
                            {
                                totalBound.Plane1.Origin,
                                totalBound.Plane2.Origin
                            };

                            XYZ leftToRightVec = dus.Frame.CommonWallFrameInfo.FrameV.LeftToRight;

                            // Each closest point is paired with the opposite of the direction used
                            // to find it. AdjustInternalTCorner measures studs from that point
                            // along the paired direction.
                            XYZ closestPointForLeftDirecton = PointUtils.GetClosestPointByDirection(origin, leftToRightVec, bounds);
                            XYZ closestPointForRightDirecton = PointUtils.GetClosestPointByDirection(origin, leftToRightVec.Negate(), bounds);
                            AdjustInternalTCorner(closestPointForLeftDirecton, leftToRightVec.Negate(), tConnectorToMainWallVec);
                            AdjustInternalTCorner(closestPointForRightDirecton, leftToRightVec, tConnectorToMainWallVec);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// At a totally free end or T-butt join on the given side, slides any stud that lies closer
        /// than the internal corner minimum to the join origin. The stud is moved to exactly that
        /// minimum toward the frame centre.
        /// </summary>
        private void AdjustTButtOrFreeEnd(FrameSide side)
        {
            try
            {
                var wallConInfo = dus.WallConnectionInfo;
                if (wallConInfo == null)
                {
                    return;
                }

                WallJoinInfo joinInfoOnSide = wallConInfo.GetJoinInfoOnSide(side);
                if(joinInfoOnSide == null)
                {
                    return;
                }

                if(FramingJoins.JoinTypes.WallJoinTypeUtils.IsTotalyFreeEnd(joinInfoOnSide.Wall0JoinType) || FramingJoins.JoinTypes.WallJoinTypeUtils.IsTButt(joinInfoOnSide.Wall0JoinType))
                {
                    // Passing false picks the non-internal branch of GetOrigin: a T-butt origin
                    // moves inward by the touching-wall width, and a free end keeps the plain
                    // frame end origin.
                    var origin = GetOrigin(joinInfoOnSide, side, false);

                    var measureVec = dus.Frame.GetSideVectorToCenter(side);

                    // Distances are signed along the vector toward the centre. Only studs strictly
                    // between zero and the minimum are moved, so a stud exactly at the origin or
                    // exactly at the minimum stays.
                    var segments = GetAllStudSegments().Select(s =>
                                                new { Distance = PointUtils.GetDistanceInVerctorWithSign(origin, s.ProfileCurve.GetStartPoint(), measureVec), Segment = s })
                                                .Where(x => DoubleUtilities.IsMoreThenZeroAndLessThen(x.Distance, _minDistanceOnInternalCornerSide));
                    foreach (var studToClose in segments)
                    {
                        // Shifts by the missing distance. For example, with a minimum of 100 and a
                        // stud at 40, the line moves 60 toward the centre and ends at 100.
                        var newLine = LineUtils.MoveLine(studToClose.Segment.ProfileCurve.GetLine(), measureVec * (_minDistanceOnInternalCornerSide - studToClose.Distance));
                        Relocate(studToClose.Segment, newLine);
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// <paramref name="origin"/> is Closest Point From All Bounds By <paramref name="measureVec"/>
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="measureVec"></param>
        /// <param name="tConnectorToMainWallVec"></param>
        private void AdjustInternalTCorner(XYZ origin, XYZ measureVec, XYZ tConnectorToMainWallVec)
        {
            // The existing stud is left in place. A new copy is added one SPLM from the origin,
            // and the two are tagged with opposite sides.
            try
            {
                // Includes studs at exactly the minimum distance, unlike the T-butt and free end
                // check, which excludes that value.
                var segmentsFarFromCorner = GetAllStudSegments()
                                .Select(s =>
                                         new { Distance = PointUtils.GetDistanceInVerctorWithSign(origin, s.ProfileCurve.GetStartPoint(), measureVec), Segment = s })
                                        .Where(x => DoubleUtilities.IsMoreThenZeroAndLessOrEqual(x.Distance, _minDistanceOnInternalCornerSide));

                foreach (var studToClose in segmentsFarFromCorner)
                {
                    // Positions the copy SPLM from the origin. For example, with SPLM 45 and a
                    // stud at 30, the copy is shifted 15 further along measureVec.
                    var newLine = LineUtils.MoveLine(studToClose.Segment.ProfileCurve.GetLine(), measureVec * (dus.Frame.CommonWallFrameInfo.SPLM - studToClose.Distance));
                    studToClose.Segment.FrameSideForBridazo = FrameSide.Right;

                    // The stud is tagged Right unless the connector-to-main-wall direction fails
                    // to point toward the frame normal, in which case it is tagged Left.
                    if(!VectorUtils.IsVectorPointingToSide(tConnectorToMainWallVec, dus.Frame.CommonWallFrameInfo.FrameV.Normal))
                    {
                        studToClose.Segment.FrameSideForBridazo = FrameSide.Left;
                    }

                    AddNewStud(newLine, studToClose.Segment, studToClose.Segment.FrameSideForBridazo.GetOppositeFrameSide());
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// For each stud within the minimum distance of an internal L corner, tags it with a side.
        /// It adds a copy one SPLM from the corner unless other untagged or opposite-tagged studs
        /// already sit within two SPLM.
        /// </summary>
        private void AdjustInternalLCorner(FrameSide side)
        {
            try
            {
                var wallConInfo = dus.WallConnectionInfo;
                
                if (wallConInfo == null)
                {
                    return;
                }

                WallJoinInfo joinInfoOnSide = wallConInfo.GetJoinInfoOnSide(side);

                if(joinInfoOnSide == null)
                {
                    return;
                }

                if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsLOrLButt(joinInfoOnSide.Wall0JoinType))
                {
                    // Passing true selects the internal corner offsets of GetOrigin: touching-wall
                    // width for a butt L, plus the connecting layer width for other L joins.
                    var origin = GetOrigin(joinInfoOnSide, side, true);
                    

                    var measureVec = dus.Frame.GetSideVectorToCenter(side);

                    // A snapshot list, so studs added inside the loop are not counted by the later
                    // proximity checks. Side tags changed earlier in the loop are counted, because
                    // the queries below re-read each segment.
                    var allStudSegments = GetAllStudSegments();

                    foreach (var studToClose in allStudSegments
                                                .Select(s =>
                                                    new { Distance = PointUtils.GetDistanceInVerctorWithSign(origin, s.ProfileCurve.GetStartPoint(), measureVec), Segment = s })
                                                .Where(x => DoubleUtilities.IsMoreThenZeroAndLessOrEqual(x.Distance, _minDistanceOnInternalCornerSide)))
                    {
                        // The close stud's tag does not match its own Undefined or opposite-side
                        // filter, so the stud never counts itself in farEnough.
                        studToClose.Segment.FrameSideForBridazo = GetSideForTooCloseStudNearInternalCorner(side, joinInfoOnSide);

                        double measureDist = dus.Frame.CommonWallFrameInfo.SPLM * 2;
                        
                        var allSegementsFarFromCorner = allStudSegments

                                               .Select(s =>
                                               new { Distance = PointUtils.GetDistanceInVerctorWithSign(origin, s.ProfileCurve.GetStartPoint(), measureVec), Segment = s })
                                            .Where(x => DoubleUtilities.IsMoreThenZeroAndLessOrEqual(x.Distance, measureDist));
                        var farEnough = allSegementsFarFromCorner
                                            .Where(x => (x.Segment.FrameSideForBridazo == FrameSide.Undefined) ||
                                                        x.Segment.FrameSideForBridazo == studToClose.Segment.FrameSideForBridazo.GetOppositeFrameSide());

                        // A copy is added only when at most one qualifying stud lies within two
                        // SPLM of the corner. For example, with SPLM 45, studs at 20 and 70 tagged
                        // Undefined make two matches, and no copy is added.
                        if (farEnough.Count() <= 1)
                        {
                            var newLine = LineUtils.MoveLine(studToClose.Segment.ProfileCurve.GetLine(), measureVec * (dus.Frame.CommonWallFrameInfo.SPLM - studToClose.Distance));
                            AddNewStud(newLine, studToClose.Segment, studToClose.Segment.FrameSideForBridazo.GetOppositeFrameSide());
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Leaves out studs tagged Bottom, meaning studs whose clash with frame boxes could not be
        /// resolved, so corner logic neither measures nor copies them.
        /// </summary>
        private List<VerticalFrameSegment> GetAllStudSegments()
        {
            return _leftStuds.Segments
                                    .Concat(_rightStuds.Segments)
                                    .Where(x => x.FrameSideForBridazo != FrameSide.Bottom)
                                    .ToList();
        }

        /// <summary>
        /// At an L or L-butt join, adds one new stud one SPLM inside the external corner origin
        /// when at most one stud already lies within two SPLM of it.
        /// </summary>
        private void AdjustExternalLCorner(FrameSide side)
        {
            try
            {
                var wallConInfo = dus.WallConnectionInfo;
                if (wallConInfo == null)
                {
                    return;
                }
                WallJoinInfo joinInfoOnSide = wallConInfo.GetJoinInfoOnSide(side);

                if(joinInfoOnSide == null)
                {
                    return;
                }

                if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsLOrLButt(joinInfoOnSide.Wall0JoinType))
                {
                    var origin = GetOrigin(joinInfoOnSide, side, false);
                    

                    var measureVec = dus.Frame.GetSideVectorToCenter(side);

                    var allStudSegments = GetAllStudSegments();

                    double measureDist = dus.Frame.CommonWallFrameInfo.SPLM * 2;

                    var allSegementsFarFromCorner = allStudSegments
                                           .Select(s =>
                                            new { Distance = PointUtils.GetDistanceInVerctorWithSign(origin, s.ProfileCurve.GetStartPoint(), measureVec), Segment = s })
                                            .Where(x => DoubleUtilities.IsMoreThenZeroAndLessOrEqual(x.Distance, measureDist));

                    if (allSegementsFarFromCorner.Count() <= 1)
                    {
                        // Builds a vertical line two units tall starting at the corner origin. It
                        // is then shifted SPLM toward the frame centre and becomes the new stud's
                        // profile.
                        var profileline = LineUtils.NewLineBound(origin, origin + dus.Frame.CommonWallFrameInfo.FrameV.BottomToTop * 2);
                        var newLine = LineUtils.MoveLine(profileline, measureVec * dus.Frame.CommonWallFrameInfo.SPLM);
                        // The template segment is built from the new line with the join's side, so
                        // PickSegmentGroup places the stud in the right group only when that side
                        // is Right.
                        AddNewStud(newLine, new VerticalFrameSegment(newLine, 1, side), GetSideForTooCloseStudNearInternalCorner(side, joinInfoOnSide));
                    }
                }


            }
            catch { }
        }

        /// <summary>
        /// Internal L joins give Left and every other join type gives Right; the side argument does
        /// not affect the result.
        /// </summary>
        FrameSide GetSideForTooCloseStudNearInternalCorner(FrameSide side, WallJoinInfo joinInfo)
        {
            if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsInternalLJoins(joinInfo.Wall0JoinType))
            {
                return FrameSide.Left;
            }

            return FrameSide.Right;
        }

        /// <summary>
        /// Starts at the frame's left or right end origin and shifts it by the touching-wall widths
        /// reported for that side. Join types other than L, L-butt and T-butt return the end origin
        /// unchanged.
        /// </summary>
        XYZ GetOrigin(WallJoinInfo joinInfo, FrameSide side, bool internalCorner)
        {
            var origin = TotalFrameUtils.GetLeftRightOrigin(dus, side);

            var twcInfo = dus.WallConnectionInfo.GetJoinInfoTouchingWalls(side);

            XYZ vec = dus.Frame.GetSideVectorToCenter(side);

            if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsLOrLButt(joinInfo.Wall0JoinType))
            {
                
                // Internal corners move toward the frame centre. A butt L uses only the
                // touching-wall width; other L joins also add the connecting layer width.
                if (internalCorner)
                {
                    if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsButtLJoin(joinInfo.Wall0JoinType))
                    {
                        origin += vec * twcInfo.InternalCornerConnectedWallTouchingWallsWidth;
                    }
                    else
                    {
                        origin += vec * (twcInfo.ConnectingLayerWidth + twcInfo.InternalCornerConnectedWallTouchingWallsWidth);
                    }
                }
                else
                {
                    // For an external corner the origin moves away from the centre by the external
                    // touching-wall width, whichever L variant the join is.
                    if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsButtLJoin(joinInfo.Wall0JoinType))
                    {
                        origin += vec.Negate() * twcInfo.ExternalCornerConnectedWallTouchingWallsWidth;
                    }
                    else
                    {
                        origin += vec.Negate() * twcInfo.ExternalCornerConnectedWallTouchingWallsWidth;
                    }
                }
            }
            else if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsTButt(joinInfo.Wall0JoinType))
            {
                origin += vec * twcInfo.InternalCornerConnectedWallTouchingWallsWidth;
            }

            return origin;
        }

        /// <summary>
        /// Moves the frame end origin outward, away from the centre, by the external corner
        /// touching-wall width for either L variant.
        /// </summary>
        XYZ GetLCornerLongestPartOrigin(FrameSide side, WallJoinInfo joinInfo)
        {
            var origin = TotalFrameUtils.GetLeftRightOrigin(dus, side);

            var twcInfo = dus.WallConnectionInfo.GetJoinInfoTouchingWalls(side);
            
            if (FramingJoins.JoinTypes.WallJoinTypeUtils.IsButtLJoin(joinInfo.Wall0JoinType))
            {
                origin += dus.Frame.GetSideVectorToCenter(side).Negate() * twcInfo.ExternalCornerConnectedWallTouchingWallsWidth;
            }
            else
            {
                origin += dus.Frame.GetSideVectorToCenter(side).Negate() * twcInfo.ExternalCornerConnectedWallTouchingWallsWidth;
            }

            return origin;
        }

        /// <summary>
        /// Returns an element filter for a frame related to mainFrame. When new-stud or L-corner
        /// settings are on, it hides elements whose stud side tag belongs to the other side. In
        /// every other case, including any exception, it accepts all elements.
        /// </summary>
        public static Predicate<Element> GetBridazoFrameSidePredicate(TotalFrame frame, TotalFrame mainFrame)
        { 
            if(IsCreateNewStudSettingActive(mainFrame) || IsAdjustAnyLCorner(mainFrame)) 
            {
                try
                {
                    var xyz0 = mainFrame.GetSideSegment(FrameSide.Left).ProfileCurve.GetStartPoint();
                    var xyz1 = frame.GetSideSegment(FrameSide.Left).ProfileCurve.GetStartPoint();
                    // The offset from the main frame's left end to this frame's left end is
                    // compared with the main frame normal. If the picked vector equals the normal,
                    // elements tagged Left are excluded; otherwise elements tagged Right are
                    // excluded.
                    var left2RightThis = VectorUtils.PickVector(mainFrame.CommonWallFrameInfo.FrameV.Normal, VectorUtils.GetVector(xyz0, xyz1));
                    var skipSideToPick = FrameSide.Left;
                    if (VectorUtils.IsVectorsEqual(mainFrame.CommonWallFrameInfo.FrameV.Normal, left2RightThis))
                    {
                        skipSideToPick = FrameSide.Right;
                    }

                    var skipBeamsWithSide = skipSideToPick.GetOppositeFrameSide();


                    return new Predicate<Element>((x) => !VerticalFrameSegment.HasSide(x, skipBeamsWithSide));
                }
                catch
                {

                }
            }
            

            return new Predicate<Element>((x) => true);
        }

        /// <summary>
        /// True only for wall work, and only when either the opening-edge minimum distance or an
        /// L-corner adjustment is enabled.
        /// </summary>
        public static bool IsSettingsActive(TotalFrame frame)
        {
            return (IsMinDistFromOpeningEdgeActive(frame) || IsAdjustAnyLCorner(frame))
                && GLOBAL_STATE.IsWall();
        }

        /// <summary>
        /// Needs a positive minimum distance from the opening edge and the auto-align-cripples
        /// setting; a zero or negative distance turns it off.
        /// </summary>
        public static bool IsMinDistFromOpeningEdgeActive(TotalFrame frame)
        {
            if(frame.CommonWallFrameInfo.ToolsSettings.MinimumStudCrippleDistanceFromOpeningEdge.IsMoreThenZero())
            {
                return frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
            }

            return false;
        }

        /// <summary>
        /// Needs both auto-align-cripples and the setting to create a new stud when one is moved
        /// away from an opening edge.
        /// </summary>
        public static bool IsCreateNewStudSettingActive(TotalFrame frame)
        {
            return frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value && frame.CommonWallFrameInfo.ToolsSettings.CreateNewStudIfMovedByDistanceFromOpeningEdge;
        }
        public static bool IsAdjustAnyLCorner(TotalFrame frame)
        {
            return IsAdjustInternalLCorners(frame) || IsAdjustExternalLCorners(frame);
        }
        /// <summary>
        /// Needs a positive internal corner minimum distance and auto-align-cripples.
        /// </summary>
        public static bool IsAdjustInternalLCorners(TotalFrame frame)
        {
            if(frame.CommonWallFrameInfo.ToolsSettings.MinimumDistanceOnInternalCornerSideFromMostExternalPart.IsMoreThenZero())
            {
                return frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
            }

            return false;
        }
        /// <summary>
        /// Needs the external corner new-stud setting and auto-align-cripples.
        /// </summary>
        public static bool IsAdjustExternalLCorners(TotalFrame frame)
        {
            if (frame.CommonWallFrameInfo.ToolsSettings.CreateNewStudForMostExternalPartOnExternalCorner)
            {
                return frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
            }

            return false;
        }

        /// <summary>
        /// Same settings test as GetBridazoFrameSidePredicate, also limited to wall work.
        /// </summary>
        public static bool CopyFmNumberSettingActive(TotalFrame frame)
        {
            return GLOBAL_STATE.IsWall() && (IsCreateNewStudSettingActive(frame) || IsAdjustAnyLCorner(frame));
        }

        /// <summary>
        /// Pairs each frame opening's side bounds, aligned to its king sides, with its top cripple
        /// zone bounds. The result is sorted left to right by the first side plane, which
        /// GetBetweenOpeningsBounds relies on.
        /// </summary>
        private List<OpeningSideBounds> GetOpeningAndCrippleBounds()
        {
            List<OpeningSideBounds> res = new List<OpeningSideBounds>();

            HorizontalOpeningBoundsByTopCrippleZoneProvider crippleBoundsProvider = new HorizontalOpeningBoundsByTopCrippleZoneProvider(dus.Frame, dus.FrameHost.Document);
            HorizontalOpeningBoundsProvider sideBoundsProvider = new HorizontalOpeningBoundsProvider(dus.Frame, dus.FrameHost.Document, new StudsBetweenOpeningOptions() 
                                    { AlignmentType = BetweenOpeningsStudAlignmentType.AlignWithOpeningKingSides });
            foreach(var  opening in dus.Frame.FrameOpenings)
            {
                res.Add(new OpeningSideBounds(sideBoundsProvider.GetOpeningBound(opening), crippleBoundsProvider.GetOpeningBound(opening), opening));
            }

            res = res.OrderBy(x => x.SideBounds.Plane1.Origin, new XYZ_ByDirectionComparer(dus.Frame.CommonWallFrameInfo.FrameV.LeftToRight)).ToList();

            return res;
        }

        /// <summary>
        /// Builds the gaps around sorted openings: frame left end to the first opening, each
        /// opening to the next, and the last opening to the frame right end. For N openings this
        /// gives N+1 bounds, and zero openings give none. Each gap uses the same planes as both
        /// side and cripple bounds and has no opening.
        /// </summary>
        private List<OpeningSideBounds> GetBetweenOpeningsBounds(List<OpeningSideBounds> openingBounds)
        {
            var leftFrameBoundInfo = TotalFrameUtils.GetFrameEndPlane(dus, FrameSide.Left, false);
            var rightFrameBoundInfo = TotalFrameUtils.GetFrameEndPlane(dus, FrameSide.Right, false);

            List<OpeningSideBounds> res = new List<OpeningSideBounds>();

            for(int i = 0; i < openingBounds.Count; i++)
            {
                var op = openingBounds[i];
                // With one opening, index 0 is both first and last, so a left gap and a right gap
                // are both added.
                if (i == 0)
                {
                    var boundOnLeftVec = new TwoBoundingPlanes(leftFrameBoundInfo.Plane, op.SideBounds.Plane1)
                    {
                        Plane1IsBottomOfOriginal = true
                    };
                    res.Add(new OpeningSideBounds(boundOnLeftVec,
                                                                boundOnLeftVec,
                                                                null));
                }

                if (i == openingBounds.Count - 1)
                {
                    var boundOnRightVec = new TwoBoundingPlanes(op.SideBounds.Plane2, rightFrameBoundInfo.Plane)
                    {
                        Plane2IsTopOfOriginal = true
                    };
                    res.Add(new OpeningSideBounds(boundOnRightVec,
                                                                boundOnRightVec,
                                                                null));
                }
                else
                {
                    res.Add(new OpeningSideBounds(new TwoBoundingPlanes(op.SideBounds.Plane2, openingBounds[i + 1].SideBounds.Plane1),
                                                                new TwoBoundingPlanes(op.SideBounds.Plane2, openingBounds[i + 1].SideBounds.Plane1),
                                                                null));
                }
            }

            return res;
        }

        /// <summary>
        /// Moves each stud whose start point lies inside a bound's cripple zone so that it keeps
        /// the minimum distance from the nearest side plane.
        /// </summary>
        private void AdjustInBounds(List<OpeningSideBounds> adjustInBounds)
        {
            
            foreach (var bound in adjustInBounds)
            {
                foreach (var segInBound in GeSegmentsInBound(bound.CrippleBounds))
                {
                    var distInfo = bound.SideBounds.GetDistanceAndDirectionFromClosestPlane(segInBound.ProfileCurve.GetStartPoint());
                    double distToClosestInnerPlane = distInfo.Item1;
                    var directionFromSiedBoundToStud = distInfo.Item2;
                    var directionFromCrippleBoundToStud = bound.CrippleBounds.GetDistanceAndDirectionFromClosestPlane(segInBound.ProfileCurve.GetStartPoint()).Item2;

                    // When the side bound and the cripple bound give opposite directions, the stud
                    // lies beyond the side plane. The distance is negated and the cripple
                    // direction used, so the stud is pushed back inside.
                    if (!VectorUtils.IsVectorsEqual(directionFromSiedBoundToStud, directionFromCrippleBoundToStud))
                    {
                        directionFromSiedBoundToStud = directionFromCrippleBoundToStud;
                        distToClosestInnerPlane *= -1;
                    }

                    if (DoubleUtilities.IsLessAndNotEqual(distToClosestInnerPlane, _minAllowedDistanceFromSide))
                    {
                        // Moves by the shortfall. For example, with a minimum of 50, a stud at 20
                        // moves 30, and a flipped stud at -10 moves 60.
                        var vecToInsideOfBound = directionFromSiedBoundToStud * (_minAllowedDistanceFromSide - distToClosestInnerPlane);
                        var newLine = LineUtils.MoveLine(segInBound.ProfileCurve.GetLine(), vecToInsideOfBound);
                        // The move is dropped when it would carry the stud's start point out of
                        // the cripple zone, edges included.
                        if (bound.CrippleBounds.IsPointBetweenBounds(newLine.GetEndPoint(0), true))
                        {
                            Adjust(segInBound, newLine, directionFromSiedBoundToStud);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Relocates the stud first, so the new-stud check measures from its new place.
        /// </summary>
        private void Adjust(VerticalFrameSegment segInBound, Line newLine, XYZ vecToInsideOfBound)
        {
            Relocate(segInBound, newLine);
            AddNewStudIfNeeded(segInBound, newLine, vecToInsideOfBound); 
        }

        private void AddNewStudIfNeeded(VerticalFrameSegment originalSegment, Line newLine, XYZ vecToInsideOfBound)
        {
            if (_createNewStuds)
            {
                // The candidate copy sits one SPLM from the moved stud, back toward the plane it
                // was moved away from.
                var newStudLine = LineUtils.MoveLine(newLine, vecToInsideOfBound.Negate() * dus.Frame.CommonWallFrameInfo.SPLM);
                if(IsNewStudNeeded(newLine, vecToInsideOfBound, out FrameSide frameSideForBridazo))
                {
                    AddNewStud(newStudLine, originalSegment, frameSideForBridazo);
                }
            }
        }

        /// <summary>
        /// Places the new stud in the original segment's group and side, records the original's UID
        /// as its copy source, and tags it. Exceptions are swallowed.
        /// </summary>
        private void AddNewStud(Line newStudLine, VerticalFrameSegment originalSegment, FrameSide frameSideForBridazo = FrameSide.Undefined)
        {
            try
            {
                MoveStudIfIntersectsOtherElements(ref newStudLine);

                VerticalFrameSegment newSegment = AddNewSegment(newStudLine, PickSegmentGroup(originalSegment), originalSegment.Side);
                newSegment.ComputationalUidOfCopiedSource = originalSegment.UID;
                newSegment.FrameSideForBridazo = frameSideForBridazo;
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Checks the new line against the box of each existing stud in turn and lets the clash
        /// check shift it. It stops at the first check that returns a transform.
        /// </summary>
        void MoveStudIfIntersectsOtherElements(ref Line newStudLine)
        {
            try
            {
                var studSegments = _leftStuds.Segments.Concat(_rightStuds.Segments);

                foreach (var studSegment in studSegments)
                {
                    var boundingBox = GetSegmentBox(studSegment, OpeningBounds, out FamilySymbol fs);

                    OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(dus.Frame.Get180(), ref newStudLine, new List<OrientedBoundingBoxFromElements>() { boundingBox }, fs, ElementIntersectsBoundingBoxResolveType.Move, out Transform t);

                    if (t != null)
                    {
                        return;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// determins if the newStud is too close to other studs and it needs a new stud on other stud side first
        /// </summary>
        /// <param name="movedStudLine"></param>
        /// <param name="movedStudToSide"></param>
        /// <param name="frameSideForBridazo"></param>
        /// <returns></returns>
        bool IsNewStudNeeded(Line movedStudLine, XYZ movedStudToSide, out FrameSide frameSideForBridazo)
        {
            // Looks back from the moved stud toward the edge it left and collects positive
            // distances to studs and to both frame end planes.
            frameSideForBridazo = FrameSide.Undefined;
            
            var firstStud = dus.GetFirstStudData(dus.FrameHost.Document);

            StudBound framesideLeftBoundInfo = TotalFrameUtils.GetFrameEndPlane(dus, FrameSide.Left, true);

            StudBound framesideRightBoundInfo = TotalFrameUtils.GetFrameEndPlane(dus, FrameSide.Right, true);
            var studSegments = _leftStuds.Segments.Concat(_rightStuds.Segments);
            
            var distCheck = dus.Frame.CommonWallFrameInfo.SPLM * 2;
            var move = movedStudLine.GetEndPoint(0);

            var segmentDistances = studSegments
                .Select(s => new { Distance = PointUtils.GetDistanceInVerctorWithSign(move, s.ProfileCurve.GetStartPoint(), movedStudToSide.Negate()), FrameSide = FrameSide.Undefined})
                .Append(new { Distance = PointUtils.GetDistanceInVerctorWithSign(move, framesideLeftBoundInfo.Plane.Origin, movedStudToSide.Negate()), FrameSide = FrameSide.Left })
                .Append(new { Distance = PointUtils.GetDistanceInVerctorWithSign(move, framesideRightBoundInfo.Plane.Origin, movedStudToSide.Negate()), FrameSide = FrameSide.Right })
                .Where(x => x.Distance.IsMoreThenZero()).OrderBy(x => x.Distance).ToList();

            // More than one stud or frame end within two SPLM means the gap is too crowded and no
            // copy is made. For example, with SPLM 45, items at 30 and 80 block it, while a single
            // item at 60 allows it.
            var studIsTooClose = segmentDistances
                .Where(x => DoubleUtilities.IsMoreThenZeroAndLessOrEqual(x.Distance, distCheck)).Count() > 1;

            if (!studIsTooClose)
            {
                // When a copy is allowed and the nearest item in range is a frame end with join
                // info, the copy's side tag follows that end's join type; otherwise it stays
                // Undefined.
                var tooCloseToMinDistStudData = segmentDistances.LastOrDefault(x => DoubleUtilities.IsMoreThenZeroAndLessOrEqual(x.Distance, distCheck));
                var tooCloseJoinInfo = tooCloseToMinDistStudData != null && tooCloseToMinDistStudData.FrameSide != FrameSide.Undefined
                    ? dus.WallConnectionInfo?.GetJoinInfoOnSide(tooCloseToMinDistStudData.FrameSide)
                    : null;
                if(tooCloseJoinInfo != null)
                {
                    frameSideForBridazo = GetSideForTooCloseStudNearInternalCorner(tooCloseToMinDistStudData.FrameSide, tooCloseJoinInfo);
                }
            }

            return !studIsTooClose;
        }

        /// <summary>
        /// Uses the top cripple block's connection when the stud sits in the cripple zone of an
        /// opening that defines one, and the wall's stud block otherwise. The box is placed at the
        /// stud's start point.
        /// </summary>
        OrientedBoundingBoxFromElements GetSegmentBox(VerticalFrameSegment seg, List<OpeningSideBounds> openingBounds, out FamilySymbol fs)
        {
            CustomConnectionBase studCustomConnection = ElementBlockUtils.GetStudBlock(dus.Frame);

            var opBoundOfseg = openingBounds.FirstOrDefault(opBound => opBound.FOpening != null && IsSegmentInBound(seg, opBound.CrippleBounds));
            if(opBoundOfseg?.FOpening?.OpeningSettings?.TopCrippleBlock?.CustomConnection != null)
            {
                studCustomConnection = opBoundOfseg.FOpening.OpeningSettings.TopCrippleBlock.CustomConnection;
            }

            fs = studCustomConnection.Definition.GetFirstSymbolWithCount(dus.FrameHost.Document, dus.CurrentLayerWidth);

            OrientedXYZBox studBlocBox = studCustomConnection.GetBox(dus.Frame, dus.FrameHost.Document, seg.ProfileCurve.GetStartPoint());

            return new OrientedBoundingBoxFromElements(dus.Frame.CommonWallFrameInfo.FrameV)
            {
                mergedBox = studBlocBox
            };
        }

        /// <summary>
        /// Right-side segments go to the right group; every other side, including Undefined, goes
        /// to the left group.
        /// </summary>
        VerticalFrameSegmentGroup PickSegmentGroup(VerticalFrameSegment segInBound)
        {
            if(segInBound.Side == FrameSide.Right)
            {
                return _rightStuds;
            }

            return _leftStuds;
        }
        IEnumerable<VerticalFrameSegment> GeSegmentsInBound(TwoBoundingPlanes openingBound)
        {
            return _leftStuds.Segments.FindAll((VerticalFrameSegment seg) => IsSegmentInBound(seg, openingBound))
                    .Concat(_rightStuds.Segments.FindAll((VerticalFrameSegment seg) => IsSegmentInBound(seg, openingBound)));
        }
        /// <summary>
        /// A stud belongs to a bound when its profile start point lies between the two planes,
        /// tested with the lower flag off.
        /// </summary>
        public static bool IsSegmentInBound(VerticalFrameSegment seg, TwoBoundingPlanes openingBound)
        {
            Boolean isLower = false;
            return openingBound.IsPointBetweenBounds(seg.ProfileCurve.GetStartPoint(), isLower);
        }

        /// <summary>
        /// adjust all stud segment if it intersects with opening or corner stud etc 
        /// </summary>
        private void AdjustSegmentsByElementIntersectsBboxResolveType()
        {
            // Builds the frame boxes on first use when the constructor received none.
            if (_frameBoxes == null)
            {
                _frameBoxes  = FrameBoxes.GetBoxes(dus);
            }

            AdjustSegmentsByElementIntersectsBboxResolveType(_leftStuds);
            AdjustSegmentsByElementIntersectsBboxResolveType(_rightStuds);
        }

        /// <summary>
        /// adjust segemt if it intersects with opening or corner stud etc 
        /// </summary>
        /// <param name="segmentGroup"></param>
        private void AdjustSegmentsByElementIntersectsBboxResolveType(VerticalFrameSegmentGroup segmentGroup)
        {
            // Checks each stud against non-opening boxes using the frame's configured resolve
            // type. A stud that cannot be fixed is tagged Bottom, and a returned transform
            // relocates the stud to the adjusted line.
            try
            {
                var boxes = _frameBoxes.OpeningBoxesFromElements.Where(b => b.Tag != "Opening").ToList();  //they are already adjusted
                var fs = ElementBlockUtils.GetStudBlock(dus.Frame).Definition.GetFirstSymbolWithCount(dus.FrameHost.Document, dus.CurrentLayerWidth);

                foreach (var seg in segmentGroup.Segments)
                {
                    var totalLine = seg.ProfileCurve.GetLine();
                    if(OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(dus.Frame.Get180(), ref totalLine, boxes, fs, dus.Frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType, out Transform t))
                    {
                        seg.FrameSideForBridazo = FrameSide.Bottom;
                    }
                    if(t != null)
                    {
                        Relocate(seg, totalLine);
                    }
                }
            }
            catch
            { }
        }
    }
}
