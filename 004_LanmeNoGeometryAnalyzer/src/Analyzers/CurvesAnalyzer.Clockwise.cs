/*
 * Orders a closed set of curves as one loop that starts at its lowest left point and runs
 * clockwise, seen with leftToRight as x and bottomToTop as y (the frame's view of a profile).
 * The result is shorter than the input when not every curve could be joined into the loop.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public static partial class CurvesAnalyzer
    {
        /// <summary>The loop of curves joined end to end (within tolerance); the document is not read.</summary>
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPoint(Document doc, List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, double tolerance = 0.0001)
        {
            Curve start = StartAtLowestLeftPoint(curves, leftToRight, bottomToTop, tolerance);
            return start == null ? new List<Curve>() : Clockwise(start.FindContourLoop(curves, tolerance), leftToRight, bottomToTop);
        }

        /// <summary>
        /// As MakeCurvesGoClockwiseByLowestLeftPoint, but each next curve is the unused one whose end lies
        /// nearest the free end reached, so a gap between two curves doesn't end the loop.
        /// </summary>
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(Document doc, List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, double tolerance = 0.0001)
        {
            Curve start = StartAtLowestLeftPoint(curves, leftToRight, bottomToTop, tolerance);
            if (start == null) return new List<Curve>();
            List<Curve> left = curves.Where(c => !CurveUtils.IsCurvesEqualAnyDirection(c, start, tolerance)).ToList();
            List<Curve> loop = new List<Curve> { start };
            while (left.Count > 0)
            {
                XYZ end = loop[^1].GetEndPoint(1);
                Curve nearest = left.OrderBy(c => System.Math.Min(c.GetEndPoint(0).DistanceTo(end), c.GetEndPoint(1).DistanceTo(end))).First();
                left.Remove(nearest);
                loop.Add(nearest.GetEndPoint(0).DistanceTo(end) <= nearest.GetEndPoint(1).DistanceTo(end) ? nearest : nearest.CreateReversed());
            }
            return Clockwise(loop, leftToRight, bottomToTop);
        }

        /// <summary>A curve ending at the lowest (then leftmost) end point, turned to start there; null for no curves.</summary>
        private static Curve StartAtLowestLeftPoint(List<Curve> curves, XYZ leftToRight, XYZ bottomToTop, double tolerance)
        {
            if (curves == null || curves.Count == 0) return null;
            XYZ lowestLeft = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .OrderBy(p => System.Math.Round(p.DotProduct(bottomToTop) / tolerance))
                .ThenBy(p => p.DotProduct(leftToRight)).First();
            Curve start = curves.FirstOrDefault(c => c.GetEndPoint(0).IsTwoPointsEqualByDoubleComparison(lowestLeft, tolerance));
            return start ?? curves.First(c => c.GetEndPoint(1).IsTwoPointsEqualByDoubleComparison(lowestLeft, tolerance)).CreateReversed();
        }

        /// <summary>The loop as it is when it runs clockwise, else reversed so it still starts at the same point.</summary>
        private static List<Curve> Clockwise(List<Curve> loop, XYZ leftToRight, XYZ bottomToTop)
        {
            List<XYZ> points = loop.SelectMany(c => c is Line ? new[] { c.GetEndPoint(0) } : new[] { c.GetEndPoint(0), c.Evaluate(0.5, true) }).ToList();
            double twiceArea = 0;
            for (int i = 0; i < points.Count; i++)
            {
                XYZ a = points[i], b = points[(i + 1) % points.Count];
                twiceArea += a.DotProduct(leftToRight) * b.DotProduct(bottomToTop) - b.DotProduct(leftToRight) * a.DotProduct(bottomToTop);
            }
            if (twiceArea <= 0) return loop;
            // the last curve of a closed loop ends at the start point, so reversed it leaves from there
            return loop.Select(c => c.CreateReversed()).Reverse().ToList();
        }
    }
}
