/*
 * Walks sets of curves: the chain of curves joined end to end from a start curve, the curves that
 * link curves of one group, and the outermost curve in a direction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public static partial class CurvesAnalyzer
    {
        /// <summary>
        /// The chain that starts with startCurve and goes on, from the free end of the last curve,
        /// through the curves that begin or end there (each reversed as needed to run on). It stops
        /// when no unused curve joins, or when it comes back to the start. The document is not read.
        /// </summary>
        public static List<Curve> FindContourLoop(this Curve startCurve, List<Curve> curves, double tolerance = 0.0001, Document doc = null)
        {
            List<Curve> loop = new List<Curve>();
            if (startCurve == null || curves == null) return loop;
            List<Curve> left = curves.Where(c => !CurveUtils.IsCurvesEqualAnyDirection(c, startCurve, tolerance)).ToList();
            loop.Add(startCurve);
            XYZ start = startCurve.GetEndPoint(0);
            XYZ end = startCurve.GetEndPoint(1);
            while (!end.IsTwoPointsEqualByDoubleComparison(start, tolerance))
            {
                Curve next = left.FirstOrDefault(c => c.GetEndPoint(0).IsTwoPointsEqualByDoubleComparison(end, tolerance))
                    ?? left.FirstOrDefault(c => c.GetEndPoint(1).IsTwoPointsEqualByDoubleComparison(end, tolerance))?.CreateReversed();
                if (next == null) break;
                left.RemoveAll(c => CurveUtils.IsCurvesEqualAnyDirection(c, next, tolerance));
                loop.Add(next);
                end = next.GetEndPoint(1);
            }
            return loop;
        }

        /// <summary>The curves (from candidates) that touch two different curves of the group at their two ends.</summary>
        public static List<Curve> FindCurvesBetween(List<Curve> group, List<Curve> candidates, double tolerance = 0.0001)
        {
            bool Touches(Curve g, XYZ p) => g.GetEndPoint(0).IsTwoPointsEqualByDoubleComparison(p, tolerance) || g.GetEndPoint(1).IsTwoPointsEqualByDoubleComparison(p, tolerance);
            return candidates.FindAll(c =>
            {
                Curve a = group.FirstOrDefault(g => Touches(g, c.GetEndPoint(0)));
                Curve b = group.FirstOrDefault(g => Touches(g, c.GetEndPoint(1)));
                return a != null && b != null && !ReferenceEquals(a, b);
            });
        }

        /// <summary>
        /// Of the curves not parallel to the primary direction, the one lying furthest against it
        /// (then furthest against the secondary direction); the given curve is skipped.
        /// </summary>
        public static Curve FindCurveByTwoDirectionsNotParallelToPrimaryDirection(Curve except, List<Curve> curves, XYZ primaryDirection, XYZ secondaryDirection)
        {
            return curves
                .Where(c => !ReferenceEquals(c, except) && !(c is Line l && VectorUtils.AreParallel(l.Direction, primaryDirection)))
                .OrderBy(c => c.GetMiddlePointOfCurve().DotProduct(primaryDirection))
                .ThenBy(c => c.GetMiddlePointOfCurve().DotProduct(secondaryDirection))
                .FirstOrDefault();
        }
    }
}
