/*
 * Split lines of a part taken from frame members: a member's line is lengthened across the part
 * as far as the part's outer profile; where it doesn't reach the outer profile on both sides it
 * stays as it is and is marked so, and within a row of the part such a line is drawn from the row's
 * one bound to the other.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplitLinesGenerator
    {
        private readonly List<Curve> _outerProfile;

        public SplitLinesGenerator(Part part, FrameVectorBase frameVectors)
        {
            try
            {
                _outerProfile = PartAnalyzer.GetPartProfile(part, frameVectors) ?? new List<Curve>();
            }
            catch
            {
                _outerProfile = new List<Curve>();
            }
        }

        /// <summary>
        /// For each member line, the line lengthened to where it crosses the part's outer profile on both sides
        /// (IntersectsOuterProfile), or the member's line itself where it doesn't.
        /// </summary>
        public List<SplittingCurve> GenerateLengthenIfIntersectsOuterProfile(List<LineBeamAndSegmentUID> members)
        {
            var result = new List<SplittingCurve>();
            foreach (var member in members.Where(x => x?.SegmentLine != null))
            {
                var line = member.SegmentLine;
                var lengthened = LengthenToOuterProfile(line);
                result.Add(lengthened != null
                    ? new SplittingCurve(lengthened, string.Empty, false, true, line)
                    : new SplittingCurve(line, string.Empty, false, false, line));
            }

            return result;
        }

        /// <summary>
        /// The split lines within the bounds: a line that crosses the outer profile stays, any other is drawn from the
        /// one bound to the other through its start.
        /// </summary>
        public List<SplittingCurve> Generate(TwoBoundingPlanes bounds, List<SplittingCurve> curves)
        {
            return curves.Select(x => x.IntersectsOuterProfile
                ? x
                : new SplittingCurve(bounds.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0)), x.Tag, x.IsInnerSplittingCurve, false, x.SegmentBeamLocationCurve)).ToList();
        }

        // The line between the outermost points where the unbound line crosses the outer profile, when the member's
        // line lies between them; null when the profile isn't crossed on both sides.
        private Line LengthenToOuterProfile(Line line)
        {
            var direction = line.Direction;
            var unbound = Line.CreateUnbound(line.GetEndPoint(0), direction);
            var crossings = _outerProfile
                .Select(x => IntersectionUtils.GetCurvesIntersectionPoint(unbound, x))
                .Where(x => x != null)
                .OrderBy(x => x.DotProduct(direction))
                .ToList();
            if (crossings.Count < 2)
            {
                return null;
            }

            var first = crossings.First();
            var last = crossings.Last();
            if (first.DistanceTo(last) < 0.0001)
            {
                return null;
            }

            var start = line.GetEndPoint(0).DotProduct(direction);
            var end = line.GetEndPoint(1).DotProduct(direction);
            var low = System.Math.Min(start, end);
            var high = System.Math.Max(start, end);
            if (first.DotProduct(direction) > low + 0.0001 || last.DotProduct(direction) < high - 0.0001)
            {
                return null;
            }

            return Line.CreateBound(first, last);
        }
    }
}
