/*
 * Trims the sloped plates at a triangular end of a header frame so that the bottom plates and the
 * top plate meet at a point. It first writes the slope between the bottom segment and the top line
 * onto each bottom beam as a start or end brace angle. It then intersects every bottom line with
 * the first top beam's line, both lengthened a little. For each line, the intersection that the
 * outside-direction comparer orders last replaces the nearer end of its beam's location line, for
 * the bottom, the top or both.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class HeaderFrameTopBottomTriangleManager
    {
        private WallFramingManager _frameManager;
        private TotalFrame _totalWallFrame;

        public HeaderFrameTopBottomTriangleManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _totalWallFrame = _frameManager.Frame;
        }
        /// <summary>
        /// outsideVector orders the intersections, triangleIsAtStart picks the start or end slope
        /// parameter, and fixTop and fixBottom choose which plates are moved.
        /// </summary>
        public void FixTopBottomPlatesPositionsForTriangle(
             BottomProfileSegment bottomSegment,
             TopFrameOpeningSegment topSegment,
             XYZ outsideVector,
             bool triangleIsAtStart,
             bool fixTop = true,
             bool fixBottom = true)
        {
            try
            {
                //find all beams on segment bottom
                var beams = bottomSegment.GetAllBeams(_frameManager.FrameHost.Document);
                // Only the first top beam takes part, so at most one top line is matched against
                // the bottom lines.
                var topBeams = topSegment.GetAllBeams(_frameManager.FrameHost.Document).Take(1);
                // The top segment's line is wrapped as a bottom-left profile segment so that
                // GetSlopeBetweetTopAndBottomSegment can compare it with the bottom segment.
                var gsta = new BottomLeftProfileSegment(topSegment.ProfileCurve.GetLine(), 0, Frame.FrameSide.Left);
                //here uppdate slope for beams
                foreach (var beam in beams)
                {
                    var angle = 0.0;
                    LanmeNo.ElementUtils.DocumentRefreshUtils.RegenerateDocument(_frameManager.FrameHost.Document);
                    if (triangleIsAtStart)
                    {
                       
                        angle = WallFramingManager.GetSlopeBetweetTopAndBottomSegment(_totalWallFrame, true, bottomSegment, gsta);
                        Utils.FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, angle);
                    }
                    else
                    {
                        // At the end, the same slope is written negated, and it goes to the end
                        // angle of every bottom beam.
                        angle = -WallFramingManager.GetSlopeBetweetTopAndBottomSegment(_totalWallFrame, true, bottomSegment, gsta);
                        beams.ForEach(x =>
                        {
                            Utils.FramingParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, angle);
                        });
                    }
                }

                //here find right intersectiuon points for angles
                //collect all bottom lines and top line that should reconect
                var bottomLines = beams.Select(x => new bi<FamilyInstance, Line, List<XYZ>>(x, x.GetLocationCurveLineAsCopy(), new List<XYZ>())).ToList();
                var topLines = topBeams.Select(x => new bi<FamilyInstance, Line, List<XYZ>>(x, x.GetLocationCurveLineAsCopy(), new List<XYZ>())).ToList();

                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                {
                    // For non-wall hosts, a side with no beams is given a line with no beam, taken
                    // from the bottom segment or the top profile, so the other side can still find
                    // an intersection; such entries are never moved themselves.
                    if (!beams.Any())
                    {
                        FamilyInstance beama = null;
                        var lineAsSegment = TotalFrame.GetBottomSegmentLineForNoggingsNoBeams(_frameManager, _frameManager.FrameHost.Document, bottomSegment, _totalWallFrame, _frameManager.DatumPlane) as Line;
                        if (lineAsSegment != null)
                        {
                            bottomLines.Clear();
                            bottomLines.Add(new bi<FamilyInstance, Line, List<XYZ>>(beama, lineAsSegment, new List<XYZ>()));
                        }
                    }

                    if (!topBeams.Any())
                    {
                        FamilyInstance beama = null;
                        var lineAsSegment = topSegment.ProfileCurve.GetLine();
                        if (lineAsSegment != null)
                        {
                            topLines.Clear();
                            topLines.Add(new bi<FamilyInstance, Line, List<XYZ>>(beama, lineAsSegment, new List<XYZ>()));
                        }
                    }
                }
                foreach (var b in bottomLines)
                {
                    foreach (var t in topLines)
                    {
                        // Both lines are lengthened at both ends (arguments 1 and 1), so lines
                        // that stop short of one another can still meet.
                        var intersection = IntersectionUtils.GetCurvesIntersectionPoint(b.Line.LengthenLine(1, 1), t.Line.LengthenLine(1, 1));
                        if (intersection != null)
                        {
                            // Each point is recorded on both lines, so the top line gathers one
                            // point for each bottom line it meets.
                            b.Intersections.Add(intersection);
                            t.Intersections.Add(intersection);
                        }
                    }
                }
                //setup sorter and fix positions of beams
                var sorter = new XYZ_ByDirectionComparer(outsideVector);
                if (fixBottom)
                {
                    foreach (var bottomLine in bottomLines)
                    {
                        //get intersection
                        bottomLine.Intersections.Sort(sorter);
                        //get lowest one
                        var lowestOne = bottomLine.Intersections.LastOrDefault();
                        // A line with no intersection keeps its position.
                        if (lowestOne != null)
                        {
                            //get closest end
                            var index = bottomLine.Line.GetCurveEndIndexCloserToPoint(lowestOne);
                            //reposition start or end depending of closest end
                            if (bottomLine.Beam != null)
                            {
                                if (index == 0)
                                {
                                    bottomLine.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(lowestOne, bottomLine.Line.GetEndPoint(1)));
                                }
                                else
                                {
                                    bottomLine.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(bottomLine.Line.GetEndPoint(0), lowestOne));
                                }
                            }
                        }
                    }
                }
                if (fixTop)
                {
                    // The top line is trimmed the same way, using the point the comparer orders
                    // last among those it shares with the bottom lines.
                    foreach (var topLine in topLines)
                    {
                        //get intersection
                        topLine.Intersections.Sort(sorter);
                        //get lowest one
                        var lowestOne = topLine.Intersections.LastOrDefault();
                        if (lowestOne != null)
                        {
                            //get closest end
                            var index = topLine.Line.GetCurveEndIndexCloserToPoint(lowestOne);
                            //reposition start or end depending of closest end
                            if (topLine.Beam != null)
                            {
                                if (index == 0)
                                {
                                    topLine.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(lowestOne, topLine.Line.GetEndPoint(1)));
                                }
                                else
                                {
                                    topLine.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(topLine.Line.GetEndPoint(0), lowestOne));
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
           
    }
    
}
