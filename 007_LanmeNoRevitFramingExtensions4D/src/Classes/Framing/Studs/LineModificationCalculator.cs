/*
 * Cuts a stud line where solids stand across it. A solid is given by the two points where the line
 * enters and leaves it; what remains of the line are the free pieces between the solids. Written
 * from its caller StudLineModifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class LineModificationCalculator
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Each key and each of its values bound one solid span. The longest free piece of the line
        /// is returned; the line as passed when no span crosses it or nothing is left free.
        /// </summary>
        public static Line SolidLineWithPointsRecalculator(Line line, Dictionary<XYZ, List<XYZ>> points)
        {
            if (line == null || points == null || points.Count == 0)
            {
                return line;
            }
            var spans = points.SelectMany(x => (x.Value ?? new List<XYZ>()).Where(v => v != null).Select(v => GetSpan(line, x.Key, v))).ToList();
            var pieces = GetFreePieces(line, spans);
            return pieces.Count == 0 ? line : ToLine(line, pieces.OrderByDescending(x => x.Item2 - x.Item1).First());
        }

        /// <summary>
        /// Cuts the span between the two points out of the line: with keepLongerPart the longer
        /// remaining piece is returned, otherwise the piece at the line's start (or, if there is
        /// none, the one at its end).
        /// </summary>
        public static Line SolidLineByPointsRecalculator(Line line, XYZ first, XYZ second, bool keepLongerPart)
        {
            if (line == null || first == null || second == null)
            {
                return line;
            }
            var pieces = GetFreePieces(line, new List<Tuple<double, double>> { GetSpan(line, first, second) });
            if (pieces.Count == 0)
            {
                return line;
            }
            var piece = keepLongerPart ? pieces.OrderByDescending(x => x.Item2 - x.Item1).First() : pieces.First();
            return ToLine(line, piece);
        }

        private static Tuple<double, double> GetSpan(Line line, XYZ a, XYZ b)
        {
            double ta = Parameter(line, a), tb = Parameter(line, b);
            return Tuple.Create(Math.Min(ta, tb), Math.Max(ta, tb));
        }

        /// <summary>The pieces of [0, length] not covered by any span, longer than the tolerance, in order.</summary>
        private static List<Tuple<double, double>> GetFreePieces(Line line, List<Tuple<double, double>> spans)
        {
            var length = line.Length;
            var pieces = new List<Tuple<double, double>>();
            var position = 0.0;
            foreach (var span in spans.OrderBy(x => x.Item1))
            {
                if (span.Item1 - position > Tolerance)
                {
                    pieces.Add(Tuple.Create(position, Math.Min(span.Item1, length)));
                }
                position = Math.Max(position, span.Item2);
                if (position >= length)
                {
                    break;
                }
            }
            if (length - position > Tolerance)
            {
                pieces.Add(Tuple.Create(position, length));
            }
            return pieces.Where(x => x.Item2 - x.Item1 > Tolerance).ToList();
        }

        private static Line ToLine(Line line, Tuple<double, double> piece)
        {
            var start = line.GetEndPoint(0);
            return Line.CreateBound(start + line.Direction * piece.Item1, start + line.Direction * piece.Item2);
        }

        private static double Parameter(Line line, XYZ point)
        {
            return (point - line.GetEndPoint(0)).DotProduct(line.Direction);
        }
    }
}
