/*
 * Which segment of a frame's top or bottom profile a stud standing at a point runs into: a line
 * through the point along the search direction (bottom to top) is crossed with every segment of
 * the left and right groups, each segment lengthened at its ends by the tolerance, and the crossing
 * nearest the point wins.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    public class ConnectsToProfileHelper<T> where T : ProfileSegment
    {
        private readonly List<T> _segments;
        private readonly XYZ _direction;
        private double _tolerance;

        public ConnectsToProfileHelper(LeftProfileSegmentGroup<T> left, RightProfileSegmentGroup<T> right, XYZ direction, double lengthenDist)
        {
            _segments = (left?.Segments ?? Enumerable.Empty<T>()).Concat(right?.Segments ?? Enumerable.Empty<T>()).Where(x => x != null).ToList();
            _direction = direction;
            _tolerance = lengthenDist;
        }

        /// <summary>The frame's top plate segments, searched along its bottom-to-top direction.</summary>
        public static ConnectsToProfileHelper<TopProfileSegment> GetTopFromFrame(TotalFrame frame, double lengthenDist)
        {
            return new ConnectsToProfileHelper<TopProfileSegment>(frame.TopLeftProfileSegmentGroup, frame.TopRightProfileSegmentGroup,
                frame.CommonWallFrameInfo.FrameV.BottomToTop, lengthenDist);
        }

        /// <summary>The frame's bottom plate segments, searched along its bottom-to-top direction.</summary>
        public static ConnectsToProfileHelper<BottomProfileSegment> GetBottomFromFrame(TotalFrame frame)
        {
            return new ConnectsToProfileHelper<BottomProfileSegment>(frame.BottomLeftProfileSegmentGroup, frame.BottomRightProfileSegmentGroup,
                frame.CommonWallFrameInfo.FrameV.BottomToTop, 0.0);
        }

        /// <summary>How far past its ends a segment still counts as met.</summary>
        public void SetTolerance(double tolerance) => _tolerance = tolerance;

        public string GetConnectedSegmentUid(XYZ point) => GetConnectedSegment(point, out _)?.UID;

        public string GetConnectedSegmentUid(XYZ point, out XYZ intersectionPoint) => GetConnectedSegment(point, out intersectionPoint)?.UID;

        /// <summary>The segment met nearest the point, or null (and no point) where none is met.</summary>
        public T GetConnectedSegment(XYZ point, out XYZ intersectionPoint)
        {
            intersectionPoint = null;
            if (point == null || _direction == null || _direction.IsZeroLength())
                return null;
            Line line = LineUtils.NewLineUnbound(point, _direction.Normalize());
            T best = null;
            double bestDistance = double.MaxValue;
            foreach (T segment in _segments)
            {
                Curve curve = segment.ProfileCurve?.GetCurve();
                if (curve == null)
                    continue;
                if (_tolerance > 0)
                    curve = CurveUtils.LenthenCurve(curve, _tolerance, _tolerance);
                if (curve.Intersect(line, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null)
                    continue;
                foreach (IntersectionResult result in results)
                {
                    double distance = result.XYZPoint.DistanceTo(point);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = segment;
                        intersectionPoint = result.XYZPoint;
                    }
                }
            }
            return best;
        }
    }
}
