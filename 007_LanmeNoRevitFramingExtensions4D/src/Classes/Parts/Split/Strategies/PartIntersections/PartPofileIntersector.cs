/*
 * Lays curves across a part's outer profile, in the plane of the part: how far a curve is to be
 * lengthened (or, where negative, shortened) at each end to reach the profile where it lies inside
 * it, and the split line a frame member with a split parameter gives the part.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    public class PartPofileIntersector
    {
        private readonly List<Curve> _partProfile = new List<Curve>();
        private readonly Plane _partPlane;

        public PartPofileIntersector(Part part, FrameVectorBase fv)
        {
            try
            {
                _partProfile = PartAnalyzer.GetPartProfile(part, fv) ?? new List<Curve>();
                if (_partProfile.Any())
                {
                    _partPlane = Plane.CreateByNormalAndOrigin(fv.Normal, _partProfile.First().GetEndPoint(0));
                }
            }
            catch
            {
                // a part without a readable profile lays no curves
            }
        }

        /// <summary>
        /// Whether the curve, taken in the part's plane, lies across the inside of the outer profile: the profile is
        /// crossed on both sides of the curve's middle. The lengths give how far each end is from the nearest crossing on
        /// its side.
        /// </summary>
        public bool IsCurveInsideProfile(Curve curve, out double lengthenStart, out double lengthenEnd)
        {
            lengthenStart = 0;
            lengthenEnd = 0;
            if (_partPlane == null || curve == null || !curve.IsBound)
            {
                return false;
            }

            if (!(ProjectionUtils.CurveProjectionOnPlane(curve, _partPlane) is Line line) || line.Length < 0.0001)
            {
                return false;
            }

            var direction = line.Direction;
            var origin = line.GetEndPoint(0);
            double start = 0;
            double end = line.Length;
            double middle = end / 2;
            var unbound = Line.CreateUnbound(origin, direction);
            var crossings = _partProfile
                .Select(x => IntersectionUtils.GetCurvesIntersectionPoint(unbound, x))
                .Where(x => x != null)
                .Select(x => (x - origin).DotProduct(direction))
                .ToList();
            var before = crossings.Where(t => t < middle).ToList();
            var after = crossings.Where(t => t > middle).ToList();
            if (!before.Any() || !after.Any())
            {
                return false;
            }

            lengthenStart = start - before.OrderBy(t => System.Math.Abs(t - start)).First();
            lengthenEnd = after.OrderBy(t => System.Math.Abs(t - end)).First() - end;
            return true;
        }

        /// <summary>
        /// The split line of a frame member: its location line in the part's plane, reaching the outer profile, and
        /// lengthened further at both ends by the additional distance of a sloped frame (when positive). Null when the
        /// member doesn't lie across the part.
        /// </summary>
        public SplittingCurve GetSplitingCurve(FamilyInstance beam, double slopedFrameAdditionalLengthenDistance)
        {
            var location = LocationUtils.GetLocationCurveCurve(beam);
            if (_partPlane == null || location == null || !IsCurveInsideProfile(location, out var lengthenStart, out var lengthenEnd))
            {
                return null;
            }

            var additional = slopedFrameAdditionalLengthenDistance > 0 ? slopedFrameAdditionalLengthenDistance : 0;
            var projected = ProjectionUtils.CurveProjectionOnPlane(location, _partPlane);
            var splitCurve = CurveUtils.LenthenCurve(projected, lengthenStart + additional, lengthenEnd + additional);
            return new SplittingCurve(splitCurve, location);
        }
    }
}
