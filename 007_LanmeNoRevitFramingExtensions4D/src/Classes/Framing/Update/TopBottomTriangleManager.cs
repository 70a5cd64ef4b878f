/*
 * Trims the beams of the top and bottom plate segments at triangular end segments of a wall frame,
 * so that each plate beam ends at a crossing with a beam of the opposite plate. For each end of
 * the frame, a plane through the start of the end profile curve selects the top and bottom
 * segments closest to it. The main plates, the bottom pad and the top cover are then handled in
 * turn, each in its own try block. The public overload first collects all crossings from the
 * unchanged location lines and only then rewrites beam location curves and start or end data.
 * Every failure is swallowed by empty catch blocks, so callers never see an error.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Represents a class for updating triangles between top and bottom plate profiles
    /// </summary>
    public class TopBottomTriangleManager
    {
        #region ---FIELDS---

        /// <summary>
        /// Kept to reach the frame host document when beams are fetched.
        /// </summary>
        private WallFramingManager _framingManager;
        /// <summary>
        /// Read once from the manager in the constructor; a later change to the manager's Frame is
        /// not seen here.
        /// </summary>
        private TotalFrame _frame;

        #endregion

        #region ---CONSTRUCTORS ---

        public TopBottomTriangleManager(WallFramingManager framingManager) 
        {
            // A null framingManager throws on the next line when Frame is read.
            _framingManager = framingManager;
            _frame = _framingManager.Frame;
        }

        #endregion

        #region ---METHODS---

        /// <summary>
        /// Fixes the top bottom plates positions for triangle cases
        /// </summary>
        public void FixTopBottomPlatesPositionsForTriangle()
        {
            // Both ends share one try, so an exception on the left end also skips the right end.
            try
            {
                FixTopBottomPlatesPositionsForTriangle(_frame.GetLeftEndFrameSegment());
                FixTopBottomPlatesPositionsForTriangle(_frame.GetRightEndFrameSegment());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fixes the top bottom plates positions for the triangle case of an end frame segment
        /// </summary>
        /// <param name="endFrameSegment"></param>
        private void FixTopBottomPlatesPositionsForTriangle(
            EndFrameSegment endFrameSegment)
        {
            try
            {
                // Ends that are missing or not triangles are left untouched.
                if (endFrameSegment != null &&
                    endFrameSegment.IsTriangle())
                {
                    // The plane normal is LeftToRight on the left end and its negation on the
                    // right end; the outsideVector passed below is the opposite of this normal, so
                    // it is the negation of LeftToRight for the left end and LeftToRight itself
                    // for the right end.
                    var outsideNormal = PlaneUtils.NewPlane(
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                        endFrameSegment.ProfileCurve.GetStartPoint());

                    if (endFrameSegment.Side == FrameSide.Right)
                    {
                        outsideNormal = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(),
                            endFrameSegment.ProfileCurve.GetStartPoint());
                    }

                    var leftBott = _frame.BottomLeftProfileSegmentGroup;
                    var rightBott = _frame.BottomRightProfileSegmentGroup;

                    // Searches the left and right bottom groups together for the segment nearest
                    // the plane; the as cast gives null when the result is not a
                    // BottomProfileSegment, which skips the main-plate fix.
                    var bottomSegment = ProfileSegmentUtils.GetSegmentClosestToPlane
                    (outsideNormal, leftBott.Segments, rightBott.Segments) as BottomProfileSegment;

                    var leftTop = _frame.TopLeftProfileSegmentGroup;
                    var rightTop = _frame.TopRightProfileSegmentGroup;

                    var topSegment = ProfileSegmentUtils.GetSegmentClosestToPlane
                    (outsideNormal, leftTop.Segments, rightTop.Segments) as TopProfileSegment;


                    if (bottomSegment != null &&
                        topSegment != null)
                    {
                        // Main plates: both the bottom and the top beams are trimmed.
                        FixTopBottomPlatesPositionsForTriangle(bottomSegment, topSegment,
                            outsideNormal.Normal.Negate(), true, true);
                    }

                    // --- bottom pad
                    try
                    {
                        // Both variables hold the same BottomPad, whose left and right groups are
                        // searched together; if BottomPad is null the member access throws and
                        // only this block is skipped.
                        var leftBottomPadPoints = _frame.BottomPad;
                        var rightBottomPadPoints = _frame.BottomPad;

                        var bottomSegment2 = ProfileSegmentUtils.GetSegmentClosestToPlane
                        (outsideNormal, leftBottomPadPoints.LeftSegmentGroup.Segments,
                        rightBottomPadPoints.RightSegmentGroup.Segments) as BottomProfileSegment;

                        if (bottomSegment2 != null &&
                            topSegment != null)
                        {
                            // Bottom pad: fixTop is false, so only the pad beams are trimmed
                            // against the main top plate and the top plate is not moved a second
                            // time.
                            FixTopBottomPlatesPositionsForTriangle(bottomSegment2, topSegment,
                                outsideNormal.Normal.Negate(), false, true);
                        }
                    }
                    catch
                    {

                    }

                    // --- top cover
                    try
                    {
                        // Same search over the TopCover groups; a failure here leaves the earlier
                        // blocks' changes in place.
                        var leftBottomPadPoints = _frame.TopCover;
                        var rightBottomPadPoints = _frame.TopCover;

                        var topSegment2 = ProfileSegmentUtils.GetSegmentClosestToPlane
                        (outsideNormal, leftBottomPadPoints.LeftSegmentGroup.Segments,
                        rightBottomPadPoints.RightSegmentGroup.Segments) as TopProfileSegment;

                        if (bottomSegment != null &&
                            topSegment2 != null)
                        {
                            // Top cover: fixBottom is false, so only the cover beams are trimmed
                            // against the main bottom plate.
                            FixTopBottomPlatesPositionsForTriangle(bottomSegment, topSegment2,
                                outsideNormal.Normal.Negate(), true, false);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fixes the top bottom plates positions for triangle
        /// </summary>
        /// <param name="bottomSegment"></param>
        /// <param name="topSegment"></param>
        /// <param name="outsideVector"></param>
        public void FixTopBottomPlatesPositionsForTriangle(
            BottomProfileSegment bottomSegment, TopProfileSegment topSegment,
            XYZ outsideVector, bool fixTop = true, bool fixBottom = true)
        {
            try
            {
                // Beams of both segments are fetched from the frame host document.
                var bottomBeams = bottomSegment.GetAllBeams(_framingManager.FrameHost.Document);
                var topBeams = topSegment.GetAllBeams(_framingManager.FrameHost.Document);

                // Pairs each beam with a copy of its location line and an empty list for crossing
                // point and crossing beam entries; the copied lines keep the original geometry
                // while beams are moved later.
                var bottomBeamCutboxLines = bottomBeams.Select(x =>
                new bi<FamilyInstance, Line, List<Tuple<XYZ, Element>>>(x,
                LocationUtils.GetLocationCurveLineAsCopy(x), new List<Tuple<XYZ,
                    Element>>())).ToList();


                var topBeamCutboxLines = topBeams.Select(x =>
                new bi<FamilyInstance, Line, List<Tuple<XYZ, Element>>>(x,
                LocationUtils.GetLocationCurveLineAsCopy(x), new List<Tuple<XYZ,
                    Element>>())).ToList();

                var hostType = GLOBAL_STATE.FRAME_HOST_TYPE;

                // Every bottom and top pair is tested, so a beam can collect several crossings;
                // all crossings are gathered before any beam changes, so the trims below do not
                // depend on each other's order.
                foreach (var bottomBeamCutBox in bottomBeamCutboxLines)
                {
                    foreach (var topBeamCutBox in topBeamCutboxLines)
                    {
                        // The test uses the lines after LineUtils.LengthenLine with 1, not the raw
                        // location lines.
                        var intersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(
                            LineUtils.LengthenLine(bottomBeamCutBox.Line, 1), 
                            LineUtils.LengthenLine(topBeamCutBox.Line, 1), null);

                        // A crossing is recorded on both beams, each with the other beam as its
                        // element.
                        if(intersectionPoint != null)
                        {
                            bottomBeamCutBox.Intersections.Add(new Tuple<XYZ, Element>
                            (intersectionPoint, topBeamCutBox.Beam));

                            topBeamCutBox.Intersections.Add(new Tuple<XYZ, Element>
                            (intersectionPoint, bottomBeamCutBox.Beam));
                        }
                    }
                }

                // One comparer built from outsideVector orders the crossings of both the bottom
                // and the top beams.
                var bottomXYZEndComparer = new XYZ_ByDirectionComparer(outsideVector);

                if (fixBottom)
                {
                    foreach (var bottomBeamCutBox in bottomBeamCutboxLines)
                    {
                        // The last crossing in the comparer's order is taken; with no crossings
                        // LastOrDefault returns null and the beam keeps its curve.
                        var outsiderIntersection = bottomBeamCutBox.Intersections.OrderBy(x => x.Item1, bottomXYZEndComparer).LastOrDefault();

                        if (outsiderIntersection != null)
                        {
                            // The beam end nearer the crossing is moved onto it; the other end is
                            // kept from the copied line.
                            var checkIntEnd = PointUtils.GetCurveEndIndexCloserToPoint
                                (bottomBeamCutBox.Line, outsiderIntersection.Item1);

                            if (bottomBeamCutBox.Beam != null)
                            {
                                // Example: for a line from (0,0,0) to (10,0,0) and a crossing at
                                // (1,0,0) with end 0 nearer, the new curve runs from (1,0,0) to
                                // (10,0,0) and the crossing beam becomes the start data.
                                if (checkIntEnd == 0)
                                {
                                    LocationUtils.SetLocationCurveCurve(bottomBeamCutBox.Beam,
                                    LineUtils.NewLineBound(outsiderIntersection.Item1,
                                    bottomBeamCutBox.Line.GetEndPoint(1)));

                                    // The crossing element is always one of the fetched beams of
                                    // the opposite segment, so the FamilyInstance cast keeps it.
                                    BeamCreator.SetStartData(bottomBeamCutBox.Beam,
                                    outsiderIntersection.Item2 as FamilyInstance);
                                }
                                else
                                {
                                    // Otherwise end 1 is moved to the crossing and the crossing
                                    // beam is set as end data.
                                    LocationUtils.SetLocationCurveCurve(bottomBeamCutBox.Beam,
                                    LineUtils.NewLineBound(bottomBeamCutBox.Line.GetEndPoint(0),
                                    outsiderIntersection.Item1));

                                    BeamCreator.SetEndData(bottomBeamCutBox.Beam,
                                    outsiderIntersection.Item2 as FamilyInstance);
                                }
                            }
                        }

                    }
                }

               

                // Top beams follow the same rule with the same comparer, so both plates are cut at
                // the crossing that is last in the same order.
                if (fixTop)
                {
                    foreach (var topBeamCutBox in topBeamCutboxLines)
                    {
                        var outsiderIntersection = topBeamCutBox.
                            Intersections.OrderBy(x => x.Item1, bottomXYZEndComparer)
                            .LastOrDefault();

                        if (outsiderIntersection != null)
                        {
                            var checkIntEnd = PointUtils.GetCurveEndIndexCloserToPoint
                                (topBeamCutBox.Line, outsiderIntersection.Item1);

                            if (topBeamCutBox.Beam != null)
                            {
                                if (checkIntEnd == 0)
                                {
                                    LocationUtils.SetLocationCurveCurve(topBeamCutBox.Beam,
                                    LineUtils.NewLineBound(outsiderIntersection.Item1,
                                    topBeamCutBox.Line.GetEndPoint(1)));

                                    BeamCreator.SetStartData(topBeamCutBox.Beam,
                                        outsiderIntersection.Item2 as FamilyInstance);
                                }
                                else
                                {
                                    LocationUtils.SetLocationCurveCurve(topBeamCutBox.Beam,
                                    LineUtils.NewLineBound(topBeamCutBox.Line.GetEndPoint(0),
                                    outsiderIntersection.Item1));

                                    BeamCreator.SetEndData(topBeamCutBox.Beam,
                                    outsiderIntersection.Item2 as FamilyInstance);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

    }
}
