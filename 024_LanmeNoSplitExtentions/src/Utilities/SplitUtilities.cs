/*
 * Splits a layout curve into pieces by a spacing (the points between the pieces are where a
 * profile is split), and brings an end distance into the range one spacing allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;

namespace LanmeNo.SplitExtentions.Utilities
{
    public static class SplitUtilities
    {
        /// <summary>How many spacings an end distance may span when a bigger one is allowed.</summary>
        private const double AllowedSpacingCoef = 2;

        /// <summary>
        /// The end distance brought within one spacing: what is left of it over whole spacings,
        /// a full spacing instead of nothing. When allowed, a distance up to two spacings stays.
        /// </summary>
        public static double RecalculateDglrFromSpacing(double dglr, double spacingStep, bool allowDglrBiggerThenSpacing)
        {
            double val = dglr % spacingStep;
            if (dglr > spacingStep && allowDglrBiggerThenSpacing && dglr.IsLessOrEqual(AllowedSpacingCoef * spacingStep))
            {
                val = dglr;
            }
            if (val < 0)
            {
                val = 0;
            }
            if (val.IsDoublesEqual(0))
            {
                val = spacingStep;
            }
            return val;
        }

        /// <summary>Equal pieces, as few as leave none longer than the spacing.</summary>
        public static List<Curve> GetSplitedCurveByMaximalSpacing(Curve curve, double maxSpacing)
        {
            double length = curve.Length;
            int count = (int)Math.Ceiling(Math.Round(length / maxSpacing, 4));
            return SplitAtDistances(curve, Enumerable.Range(1, Math.Max(count, 1) - 1).Select(i => i * length / count));
        }

        /// <summary>The first piece as long as the end spacing, then pieces of the spacing; the rest is the last piece.</summary>
        public static List<Curve> GetSplitedCurveBySpacingFromStart(Curve curve, double studSpacing, double startSpacing) =>
            SplitAtDistances(curve, DistancesFrom(startSpacing, studSpacing, curve.Length));

        /// <summary>As from the start, measured from the end: the rest is the first piece.</summary>
        public static List<Curve> GetSplitedCurveBySpacingFromEnd(Curve curve, double studSpacing, double endSpacing) =>
            SplitAtDistances(curve, DistancesFrom(endSpacing, studSpacing, curve.Length).Select(d => curve.Length - d));

        /// <summary>From both ends alike, each up to the middle: the rest is the middle piece.</summary>
        public static List<Curve> GetSplitedCurveBySpacingFromBoth(Curve curve, double studSpacing, double endSpacing)
        {
            List<double> fromStart = DistancesFrom(endSpacing, studSpacing, curve.Length / 2).ToList();
            return SplitAtDistances(curve, fromStart.Concat(fromStart.Select(d => curve.Length - d)));
        }

        /// <summary>A split at the middle and every spacing from it both ways: the rests are the end pieces.</summary>
        public static List<Curve> GetSplitedCurveBySpacingFromMiddle(Curve curve, double studSpacing)
        {
            double half = curve.Length / 2;
            return SplitAtDistances(curve, DistancesFrom(0, studSpacing, half).SelectMany(d => new[] { half - d, half + d }));
        }

        /// <summary>A piece of the spacing centred on the middle, then pieces of the spacing both ways: the rests are the end pieces.</summary>
        public static List<Curve> GetSplitedCurveBySpacingInMiddle(Curve curve, double studSpacing)
        {
            double half = curve.Length / 2;
            return SplitAtDistances(curve, DistancesFrom(studSpacing / 2, studSpacing, half).SelectMany(d => new[] { half - d, half + d }));
        }

        /// <summary>first, first + step, ... while short of upTo (none for a step that isn't positive).</summary>
        private static IEnumerable<double> DistancesFrom(double first, double step, double upTo)
        {
            if (step <= 0)
                yield break;
            for (double d = first; d.IsLessAndNotEqual(upTo); d += step)
                yield return d;
        }

        /// <summary>The curve cut at the given distances from its start (those at or past its ends left out), in order.</summary>
        private static List<Curve> SplitAtDistances(Curve curve, IEnumerable<double> distances)
        {
            double length = curve.Length;
            List<double> bounds = new List<double> { 0 };
            foreach (double d in distances.Where(d => d.IsMoreAndNotEqual(0) && d.IsLessAndNotEqual(length)).OrderBy(d => d))
            {
                if (!d.IsDoublesEqual(bounds[bounds.Count - 1]))
                    bounds.Add(d);
            }
            bounds.Add(length);

            double p0 = curve.GetEndParameter(0);
            double p1 = curve.GetEndParameter(1);
            List<Curve> pieces = new List<Curve>();
            for (int i = 0; i + 1 < bounds.Count; i++)
            {
                Curve piece = curve.Clone();
                piece.MakeBound(p0 + (p1 - p0) * bounds[i] / length, p0 + (p1 - p0) * bounds[i + 1] / length);
                pieces.Add(piece);
            }
            return pieces;
        }
    }
}
