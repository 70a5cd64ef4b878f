/*
 * Places header-frame studs at a fixed step, starting one step to the right of the profile's
 * leftmost point. A vertical line through that point is pushed onto the datum plane and shifted by
 * the step for each candidate. Every candidate that meets both the profile's top and bottom lines
 * becomes a bottom-to-top VerticalFrameSegment, tagged with the UIDs of the profile lines it
 * meets. Like the alignment calculator, it returns a group for HeaderFrameStudUpdater.Update.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using System;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class HeaderFrameStudsCalculatorSpacingFromLeft : HeaderFrameStudsCalculatorBase
    {
        /// <summary>
        /// Step between studs along LeftToRight, in Revit's internal length units.
        /// </summary>
        private double _spacing = 0.492125984;
        public HeaderFrameStudsCalculatorSpacingFromLeft(WallFramingManager framingManager, FamilySymbol verticalSymbol, MakeshiftHeaderFrameProfile profile) : base(framingManager, verticalSymbol, profile)
        {
        }

        public VerticalFrameSegmentGroup GetNeededVerticalGroup(Frame.FrameSide frameSide)
        {
            var group = new VerticalFrameSegmentGroup(frameSide, 0);
              
            var xv = _framingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;
            HeaderFrameProfileUtils.GetLeftRightPointsOfFrameProfile(_profile, xv, out var left, out var right);
            if (left != null && right != null)
            {
                // The number of candidates is the left-to-right distance divided by the step,
                // rounded up. For a distance of 1.0 that is ceil(1.0 / 0.492125984) = 3, which
                // gives candidates about 0.49, 0.98 and 1.48 from the left point; the last one
                // is kept only if it still meets both top and bottom.
                int candidateCount = (int)Math.Ceiling(PointUtils.GetDistance(left, right, xv) / _spacing);
                Transform trans = Transform.CreateTranslation(xv * _spacing);
                Line line = LineUtils.NewLineUnbound(left, _framingManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                line = _framingManager.DatumPlane.PushCurveOnPlane(line, false) as Line;

                // The line is shifted once before the loop, so no stud sits on the left point
                // itself and the first one is a full step in.
                line = line.CreateTransformed(trans) as Line;
                int segmentIndex = 0;
                for (int i = 0; i < candidateCount; i++)
                {
                    var t = HeaderFrameProfileUtils.GetIntersectionPoint(_profile.Top, line, out var topLine);
                    var b = HeaderFrameProfileUtils.GetIntersectionPoint(_profile.Bottom, line, out var bottomLine);
                    if (b != null && t != null)
                    {
                        var insertLine = LineUtils.NewLineBound(b, t);
                        if (insertLine != null)
                        {
                            var studSegment = new VerticalFrameSegment(CurveUtils.MakeCurveGoDirection(_framingManager.DatumPlane.PushCurveOnPlane(insertLine, false), _framingManager.DatumPlane.BottomToTop) as Line, segmentIndex++, frameSide);
                            studSegment.TopUID = topLine.SegmentUID;
                            studSegment.BottomUID = bottomLine.SegmentUID;
                            group.Segments.Add(studSegment);
                        }
                    }
                    // The shift happens for every candidate, kept or not, so the spacing stays
                    // even across skipped positions.
                    line = line.CreateTransformed(trans) as Line;
                }
            }
            return group;
        }
    }
   
}
