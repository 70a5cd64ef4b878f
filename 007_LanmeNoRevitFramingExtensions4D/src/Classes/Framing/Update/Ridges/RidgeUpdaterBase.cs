/*
 * What the updaters of one ridge share: the frame, its document, vectors, level and layer width,
 * the opening boxes the ridge members must keep clear of, and the geometry of a ridge member: its
 * line runs along the ridge and ends on the profile segment it stands at (top ridges end under the
 * top segment, bottom ridges start on the bottom segment), it is kept on that segment when it is
 * pushed to a side, and it is turned to face the outside of the frame when asked.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly TotalFrame _frame;
        protected readonly Document _doc;
        protected readonly FrameVectors _fv;
        protected readonly Level _frameLevel;
        protected readonly double _currentLayerWidth;
        /// <summary>A copy of the caller's list, so later changes to that list don't reach this updater.</summary>
        protected readonly List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();

        public RidgeUpdaterBase(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _doc = frameManager.FrameHost.Document;
            _fv = frameManager.FrameHost.Fv;
            _frameLevel = frameManager.FrameHostLevel;
            _currentLayerWidth = frameManager.CurrentLayerWidth;
            if (openingBoxes != null)
            {
                _openingBoxes.AddRange(openingBoxes);
            }
        }

        /// <summary>
        /// The ridge's line with its bottom end raised or lowered to the segment's end at the ridge.
        /// neededEndPoint is that end of the segment (0 its start, 1 its end).
        /// </summary>
        protected Line GetInsertCurve(Ridge ridge, BottomProfileNode profileNode, ProfileSegment segment, XYZ leftToRight, out int neededEndPoint)
        {
            GetBottomTop(ridge, out XYZ bottom, out XYZ top);
            XYZ onSegment = GetSegmentEndAtRidge(segment, bottom, out neededEndPoint);
            return Line.CreateBound(MoveAlongRidge(bottom, onSegment), top);
        }

        /// <summary>
        /// The ridge's line with its top end raised or lowered to the segment's end at the ridge.
        /// </summary>
        protected Line GetInsertCurve(Ridge ridge, TopProfileNode profileNode, ProfileSegment segment, XYZ leftToRight, out int neededEndPoint)
        {
            GetBottomTop(ridge, out XYZ bottom, out XYZ top);
            XYZ onSegment = GetSegmentEndAtRidge(segment, top, out neededEndPoint);
            return Line.CreateBound(bottom, MoveAlongRidge(top, onSegment));
        }

        protected Curve GetBottomSegmentCurve(ProfileSegment segment) => segment?.ProfileCurve?.GetCurve();

        protected Curve GetTopSegmentCurve(ProfileSegment segment) => segment?.ProfileCurve?.GetCurve();

        /// <summary>
        /// A member pushed sideways off the ridge starts where its vertical meets the bottom segment, so it
        /// still stands on a sloped segment.
        /// </summary>
        protected Line FixBottomRidgeCurveWhenPushedToSide(Line insertLine, Curve segmentCurve, Ridge ridge)
        {
            GetBottomTop(insertLine, out XYZ bottom, out XYZ top);
            XYZ onSegment = GetPointAboveOrUnder(segmentCurve, bottom);
            return onSegment == null || onSegment.IsAlmostEqualTo(top) ? insertLine : Line.CreateBound(onSegment, top);
        }

        /// <summary>
        /// A member pushed sideways off the ridge ends where its vertical meets the top segment.
        /// </summary>
        protected Line FixTopRidgeCurveWhenPushedToSide(Line insertLine, Curve segmentCurve, Ridge ridge)
        {
            GetBottomTop(insertLine, out XYZ bottom, out XYZ top);
            XYZ onSegment = GetPointAboveOrUnder(segmentCurve, top);
            return onSegment == null || onSegment.IsAlmostEqualTo(bottom) ? insertLine : Line.CreateBound(bottom, onSegment);
        }

        /// <summary>Whether the end of the segment at the ridge is where an opening cuts the profile.</summary>
        protected bool IsRidgeOnCutByOpeningProfileEnds(ProfileSegment segment, int neededEndPoint)
        {
            if (segment == null)
            {
                return false;
            }

            return neededEndPoint == 0 ? segment.StartIsCuttedByOpening : segment.EndIsCuttedByOpening;
        }

        /// <summary>
        /// Turns the member to face the outside of the frame: the left side for a node of the frame's
        /// left half, the right side for one of its right half. Returns whether it was turned.
        /// </summary>
        protected bool RotateRidge(ProfileNode profileNode, FamilyInstance beam)
        {
            XYZ outside;
            if (profileNode is TopLeftProfileNode || profileNode is BottomLeftProfileNode)
            {
                outside = _fv.LeftToRight.Negate();
            }
            else if (profileNode is TopRightProfileNode || profileNode is BottomRightProfileNode)
            {
                outside = _fv.LeftToRight;
            }
            else
            {
                return false;
            }

            CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, outside, false, null);
            return true;
        }

        private void GetBottomTop(Ridge ridge, out XYZ bottom, out XYZ top) => GetBottomTop(ridge.ProfileCurve.GetLine(), out bottom, out top);

        private void GetBottomTop(Line line, out XYZ bottom, out XYZ top)
        {
            XYZ p0 = line.GetEndPoint(0);
            XYZ p1 = line.GetEndPoint(1);
            bool p0IsLower = p1.Subtract(p0).DotProduct(_fv.BottomToTop) >= 0;
            bottom = p0IsLower ? p0 : p1;
            top = p0IsLower ? p1 : p0;
        }

        /// <summary>The end of the segment closest to the point; neededEndPoint tells which one it is.</summary>
        private static XYZ GetSegmentEndAtRidge(ProfileSegment segment, XYZ point, out int neededEndPoint)
        {
            XYZ start = segment.ProfileCurve.GetStartPoint();
            XYZ end = segment.ProfileCurve.GetEndPoint();
            neededEndPoint = start.DistanceTo(point) <= end.DistanceTo(point) ? 0 : 1;
            return neededEndPoint == 0 ? start : end;
        }

        /// <summary>The point moved along the frame's bottom-to-top to the height of the target.</summary>
        private XYZ MoveAlongRidge(XYZ point, XYZ target)
        {
            return point.Add(_fv.BottomToTop.Multiply(target.Subtract(point).DotProduct(_fv.BottomToTop)));
        }

        /// <summary>
        /// The point of a straight segment lying straight above or under the point (along bottom-to-top);
        /// null where the segment is no line, runs vertically, or doesn't reach over the point.
        /// </summary>
        private XYZ GetPointAboveOrUnder(Curve segmentCurve, XYZ point)
        {
            if (!(segmentCurve is Line segmentLine))
            {
                return null;
            }

            XYZ p0 = segmentLine.GetEndPoint(0);
            XYZ along = segmentLine.GetEndPoint(1).Subtract(p0);
            double across = along.DotProduct(_fv.LeftToRight);
            if (System.Math.Abs(across) < 1e-9)
            {
                return null;
            }

            double t = point.Subtract(p0).DotProduct(_fv.LeftToRight) / across;
            if (t < 0 || t > 1)
            {
                return null;
            }

            XYZ onSegment = p0.Add(along.Multiply(t));
            return MoveAlongRidge(point, onSegment);
        }
    }
}
