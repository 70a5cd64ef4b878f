/*
 * Where lines cross a frame host's profile: the points where stud lines (unbound, through given points) meet
 * the profile's curves, sorted along the line, with the profile's straight curves lengthened by a tolerance
 * when asked so that a line through a corner still hits. Written from the stud and frame-end calculators'
 * calls.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Intersect
{
    public class IntersectManager
    {
        private const double SamePointTolerance = 0.0001;

        private readonly List<Curve> _profileCurves;
        private readonly FrameDatumPlane _datumPlane;

        public IntersectManager(CurveArray profile, FrameDatumPlane datumPlane)
        {
            _profileCurves = profile?.Cast<Curve>().ToList() ?? new List<Curve>();
            _datumPlane = datumPlane;
        }

        /// <summary>
        /// The points where the line crosses the profile, in the line's direction; null when it misses.
        /// </summary>
        public List<XYZ> Intersect(Line line, double lengthenDist = 0)
        {
            if (line == null) return null;
            var points = new List<XYZ>();
            foreach (var curve in _profileCurves)
            {
                var c = Lengthen(curve, lengthenDist);
                foreach (var p in IntersectionUtils.GetIntersectPointsReal(c, line) ?? new List<XYZ>())
                {
                    if (!points.Any(x => x.IsAlmostEqualTo(p, SamePointTolerance))) points.Add(p);
                }
            }
            if (!points.Any()) return null;
            var dir = line.Direction;
            return points.OrderBy(p => p.DotProduct(dir)).ToList();
        }

        /// <summary>
        /// The crossings of count lines along lineDirection, the first through the start point and each next one
        /// step further along direction on the layer's surface.
        /// </summary>
        public List<List<XYZ>> Intersect(int count, double step, XYZ start, XYZ direction, FrameDatumPlane plane, XYZ lineDirection, double lengthenDist)
        {
            var result = new List<List<XYZ>>();
            var surface = plane ?? _datumPlane;
            for (int i = 0; i < count; i++)
            {
                var point = i == 0 ? start : surface.OffsetPointOnLayerSurface(start, direction, step * i, false, true);
                var points = Intersect(LineUtils.NewLineUnbound(point, lineDirection), lengthenDist);
                if (points != null) result.Add(points);
            }
            return result;
        }

        /// <summary>
        /// The crossings of the unbound line through the given line's start along the direction, ordered along it;
        /// empty when it misses.
        /// </summary>
        public List<XYZ> GetIntersectionsFromUnboundLine(Line line, XYZ direction, double lengthenDist = 0)
        {
            var unbound = LineUtils.NewLineUnbound(line.GetEndPoint(0), direction);
            var points = Intersect(unbound, lengthenDist) ?? new List<XYZ>();
            return points.OrderBy(p => p.DotProduct(direction)).ToList();
        }

        /// <summary>
        /// A stud line that crosses the profile more than twice (a notch, or a vertex counted twice) keeps its
        /// first span: its first two distinct points, in the order given.
        /// </summary>
        public static void FixMoreThenTwoPointsInStud(List<XYZ> points)
        {
            if (points == null || points.Count <= 2) return;
            for (int i = points.Count - 1; i > 0; i--)
            {
                if (points[i].IsAlmostEqualTo(points[i - 1], SamePointTolerance)) points.RemoveAt(i);
            }
            if (points.Count > 2) points.RemoveRange(2, points.Count - 2);
        }

        private static Curve Lengthen(Curve curve, double lengthenDist)
        {
            if (lengthenDist <= 0 || curve is not Line line || !line.IsBound) return curve;
            var d = line.Direction;
            return Line.CreateBound(line.GetEndPoint(0) - d * lengthenDist, line.GetEndPoint(1) + d * lengthenDist);
        }
    }
}
