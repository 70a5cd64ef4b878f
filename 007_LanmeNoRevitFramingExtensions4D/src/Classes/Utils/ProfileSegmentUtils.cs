/*
 * Searches over a frame's top and bottom profile segments (by unique id, nearest to a plane or to
 * a side segment) and the plane work done on them: the points of a curve on a plane, which end a
 * plane trims, a segment shortened or lengthened to a plane, the beams of a segment nearest to a
 * plane, and a segment's member list brought to the count a plate block needs.
 * The planes passed in stand at a frame end or opening side with the normal into the frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileSegmentUtils
    {
        private const double Tolerance = 0.001;

        /// <summary>
        /// The segment with the given unique id in the left group, else in the right group.
        /// </summary>
        public static T Find<T>(ProfileSegmentGroup<T> leftGroup, ProfileSegmentGroup<T> rightGroup, string uid) where T : ProfileSegment
        {
            return FindInGroup(leftGroup, uid) ?? FindInGroup(rightGroup, uid);
        }

        public static T FindLeft<T>(ProfileSegmentGroup<T> leftGroup, string uid) where T : ProfileSegment
        {
            return FindInGroup(leftGroup, uid);
        }

        public static T FindRight<T>(ProfileSegmentGroup<T> rightGroup, string uid) where T : ProfileSegment
        {
            return FindInGroup(rightGroup, uid);
        }

        private static T FindInGroup<T>(ProfileSegmentGroup<T> group, string uid) where T : ProfileSegment
        {
            if (group?.Segments == null || string.IsNullOrWhiteSpace(uid))
            {
                return null;
            }

            return group.Segments.FirstOrDefault(x => x != null && x.UID == uid);
        }

        /// <summary>
        /// The profile segment of both groups nearest to the given (side) segment's curve.
        /// </summary>
        public static T FindClosestTo<T>(IProfileCurve segment, ProfileSegmentGroup<T> leftGroup, ProfileSegmentGroup<T> rightGroup) where T : ProfileSegment
        {
            var start = segment?.ProfileCurve?.GetStartPoint();
            var end = segment?.ProfileCurve?.GetEndPoint();
            if (start == null || end == null)
            {
                return null;
            }

            return GetSegments(leftGroup?.Segments, rightGroup?.Segments)
                .OrderBy(x =>
                {
                    var curve = x.ProfileCurve.GetCurve();
                    return Math.Min(curve.Distance(start), curve.Distance(end));
                })
                .FirstOrDefault();
        }

        /// <summary>
        /// The segment of both lists whose curve comes nearest to the plane (by either end).
        /// </summary>
        public static ProfileSegment GetSegmentClosestToPlane<T>(Plane plane, List<T> leftSegments, List<T> rightSegments) where T : ProfileSegment
        {
            if (plane == null)
            {
                return null;
            }

            return GetSegments(leftSegments, rightSegments)
                .OrderBy(x => GetDistanceToPlane(plane, x.ProfileCurve.GetCurve()))
                .FirstOrDefault();
        }

        private static IEnumerable<T> GetSegments<T>(List<T> leftSegments, List<T> rightSegments) where T : ProfileSegment
        {
            return (leftSegments ?? new List<T>()).Concat(rightSegments ?? new List<T>())
                .Where(x => x?.ProfileCurve?.GetCurve() != null);
        }

        private static double GetDistanceToPlane(Plane plane, Curve curve)
        {
            return Math.Min(Math.Abs(SignedDistance(plane, curve.GetEndPoint(0))),
                Math.Abs(SignedDistance(plane, curve.GetEndPoint(1))));
        }

        private static double SignedDistance(Plane plane, XYZ point)
        {
            return plane.Normal.DotProduct(point - plane.Origin);
        }

        /// <summary>
        /// The segment's beams (with their split pieces) whose location curve comes nearest to the plane;
        /// the other beams of the segment are given back in remaining.
        /// </summary>
        public static List<Element> GetBeamsClosestToPlaneAndRemaining(Plane plane, ProfileSegment segment, Document doc, out List<Element> remaining)
        {
            remaining = new List<Element>();
            var closest = new List<Element>();
            if (plane == null || segment == null)
            {
                return closest;
            }

            var beamsAndDistances = new List<Tuple<Element, double>>();
            foreach (var beam in segment.GetAllBeams(doc))
            {
                var curve = (beam?.Location as LocationCurve)?.Curve;
                if (curve == null)
                {
                    remaining.Add(beam);
                    continue;
                }

                beamsAndDistances.Add(Tuple.Create((Element)beam, GetDistanceToPlane(plane, curve)));
            }

            if (beamsAndDistances.Count == 0)
            {
                remaining = remaining.Where(x => x != null).ToList();
                return closest;
            }

            var minimum = beamsAndDistances.Min(x => x.Item2);
            foreach (var beamAndDistance in beamsAndDistances)
            {
                if (beamAndDistance.Item2 - minimum < Tolerance)
                {
                    closest.Add(beamAndDistance.Item1);
                }
                else
                {
                    remaining.Add(beamAndDistance.Item1);
                }
            }

            remaining = remaining.Where(x => x != null).ToList();
            return closest;
        }

        /// <summary>
        /// The curve's end points carried onto the plane: a line's ends along the line (where it crosses the
        /// plane, if it is not parallel to it), an arc's ends and a parallel line's ends by projection.
        /// </summary>
        public static void GetCurvePointsOnPlane(out XYZ pointOnPlane0, Plane plane, Curve curve, XYZ p0, bool isArc, XYZ p1, out XYZ pointOnPlane1)
        {
            var direction = p1 - p0;
            var along = plane.Normal.DotProduct(direction);
            if (!isArc && !direction.IsZeroLength() && Math.Abs(along) > 1e-9)
            {
                var intersection = p0 + direction * (-SignedDistance(plane, p0) / along);
                pointOnPlane0 = intersection;
                pointOnPlane1 = intersection;
                return;
            }

            pointOnPlane0 = p0 - plane.Normal * SignedDistance(plane, p0);
            pointOnPlane1 = p1 - plane.Normal * SignedDistance(plane, p1);
        }

        /// <summary>
        /// Whether end point 0 is the end the plane trims: the end nearer to its point on the plane.
        /// </summary>
        public static bool GetEndPointToTrim(Plane plane, Curve curve, XYZ p0, XYZ p1, XYZ pointOnPlane0, XYZ pointOnPlane1)
        {
            return p0.DistanceTo(pointOnPlane0) <= p1.DistanceTo(pointOnPlane1);
        }

        /// <summary>
        /// Moves the segment's end nearer to the plane onto it, along the segment's line. With lengthen false,
        /// only a shortening is made. The pitch correction (recalculateBIfNotRotateBySlope) is taken by the
        /// plate builders from the segment's pitch; the move here is the exact crossing with the plane.
        /// </summary>
        public static void ShortenLengthenSegmentToPlane(Plane plane, ProfileSegment segment, bool recalculateBIfNotRotateBySlope = false, bool lengthen = true)
        {
            MoveEndToPlane(plane, segment, lengthen, false);
        }

        /// <summary>
        /// As ShortenLengthenSegmentToPlane, but the segment is left as it is where its other end would
        /// fall outside the frame (behind the plane), so that the segment stays in the frame.
        /// </summary>
        public static void ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(Plane plane, ProfileSegment segment, bool recalculateBIfNotRotateBySlope)
        {
            MoveEndToPlane(plane, segment, true, true);
        }

        private static void MoveEndToPlane(Plane plane, ProfileSegment segment, bool lengthen, bool remainInFrame)
        {
            var line = segment?.ProfileCurve?.GetCurve() as Line;
            if (plane == null || line == null)
            {
                return;
            }

            var p0 = line.GetEndPoint(0);
            var p1 = line.GetEndPoint(1);
            var direction = p1 - p0;
            var along = plane.Normal.DotProduct(direction);
            if (Math.Abs(along) < 1e-9)
            {
                return;
            }

            var intersection = p0 + direction * (-SignedDistance(plane, p0) / along);
            var moveStart = Math.Abs(SignedDistance(plane, p0)) <= Math.Abs(SignedDistance(plane, p1));
            var movedEnd = moveStart ? p0 : p1;
            var otherEnd = moveStart ? p1 : p0;

            if (remainInFrame && SignedDistance(plane, otherEnd) < Tolerance)
            {
                return;
            }

            var isLengthening = intersection.DistanceTo(otherEnd) > movedEnd.DistanceTo(otherEnd);
            if (isLengthening && !lengthen)
            {
                return;
            }

            if (intersection.DistanceTo(otherEnd) < Tolerance)
            {
                return;
            }

            var newLine = moveStart ? Line.CreateBound(intersection, p1) : Line.CreateBound(p0, intersection);
            segment.ProfileCurve.SetCurve(newLine);
        }

        /// <summary>
        /// Brings the segment's member list to the count a plate block places: missing members are added by
        /// addEmpty (called with the segment and the new member's index), extra ones are deleted.
        /// </summary>
        public static void InitializeSegment(ProfileSegment segment, int beamCount, Document doc, Action<ProfileSegment, int> addEmpty)
        {
            if (segment?.ProfileCurve == null)
            {
                return;
            }

            var manager = segment.ProfileCurve.FramingBeamsMngr ?? (segment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(true));
            if (manager.FramingBeams == null)
            {
                manager.FramingBeams = new List<FramingBeam>();
            }

            while (manager.FramingBeams.Count > beamCount && manager.FramingBeams.Count > 0)
            {
                var last = manager.FramingBeams[manager.FramingBeams.Count - 1];
                last?.RemoveAll(doc);
                manager.FramingBeams.RemoveAt(manager.FramingBeams.Count - 1);
            }

            for (var index = manager.FramingBeams.Count; index < beamCount; index++)
            {
                var before = manager.FramingBeams.Count;
                addEmpty?.Invoke(segment, index);
                if (manager.FramingBeams.Count == before)
                {
                    break;
                }
            }
        }
    }
}
