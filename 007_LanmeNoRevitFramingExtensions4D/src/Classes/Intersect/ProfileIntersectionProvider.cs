/*
 * IProfileIntersectionProvider over a frame's profile (its outline curves) in the frame's datum
 * plane: the point is pushed onto the plane and an unbound line through it is crossed with every
 * profile curve.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// Hits whose projection lies at or behind the origin, within this distance ahead, count as
    /// before rather than after.
    /// </summary>
    public class ProfileIntersectionProvider : IProfileIntersectionProvider
    {
        private const double Tolerance = 1e-6;

        private readonly CurveArray _profile;
        private readonly FrameDatumPlane _datumPlane;

        public ProfileIntersectionProvider(CurveArray profile, FrameDatumPlane datumPlane)
        {
            _profile = profile;
            _datumPlane = datumPlane;
        }

        public void ProvideIntersection(Document doc, XYZ point, XYZ direction, out XYZ before, out XYZ after)
        {
            // Both outputs stay null on missing input, a zero-length direction, or when no profile
            // curve is crossed on that side.
            before = null;
            after = null;
            if (_profile == null || point == null || direction == null || direction.IsZeroLength())
                return;
            // Normalizing makes the dot product below a signed distance along the line.
            XYZ dir = direction.Normalize();
            // Without a datum plane the point is used as given.
            XYZ origin = _datumPlane?.PushPointsOnPlane(point) ?? point;
            double bestBefore = double.MaxValue, bestAfter = double.MaxValue;
            foreach (XYZ p in Intersections(origin, dir))
            {
                // Signed distance from the origin: origin (0,0,0), dir (1,0,0) and hit (-2,0,0)
                // give t = -2, a before candidate at distance 2.
                double t = (p - origin).DotProduct(dir);
                // A hit at the origin itself goes to before, so after lies strictly ahead.
                if (t <= Tolerance)
                {
                    if (-t < bestBefore)
                    {
                        bestBefore = -t;
                        before = p;
                    }
                }
                else if (t < bestAfter)
                {
                    bestAfter = t;
                    after = p;
                }
            }
        }

        /// <summary>
        /// Gathers every point where a profile curve crosses the unbound line through origin.
        /// </summary>
        private List<XYZ> Intersections(XYZ origin, XYZ dir)
        {
            var result = new List<XYZ>();
            Line line = LineUtils.NewLineUnbound(origin, dir);
            foreach (Curve curve in _profile)
            {
                // Only point crossings reported as Overlap are gathered.
                if (curve.Intersect(line, out IntersectionResultArray results) != SetComparisonResult.Overlap || results == null)
                    continue;
                foreach (IntersectionResult r in results)
                    result.Add(r.XYZPoint);
            }
            return result;
        }
    }
}
