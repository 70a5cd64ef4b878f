/*
 * Combines several shapes into one composite occluder. A line counts as hidden when the intervals
 * each inner shape covers along it, found by projecting that shape's corners onto the line, merge
 * into one span from parameter 0 to 1; a point counts as hidden when any inner shape hides it.
 * Points and edges are the inner shapes' ones, concatenated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Shapes
{
    public class Shape : IShape
    {
        private List<IShape> _innerShapes;

        public Shape() : this([]) { }

        public Shape(IEnumerable<IShape> shapes)
        {
            _innerShapes = shapes.ToList();
        }

        public void Add(IShape shape)
        {
            _innerShapes.Add(shape);
        }

        public void Remove(IShape shape)
        {
            _innerShapes.Remove(shape);
        }

        public bool IsHiding(IShape shape)
        {
            // Another shape is hidden when each of its edges is.
            return shape.GetEdges().All(p => IsHiding(p));
        }

        public bool IsHiding(Line line)
        {
            // Inner shapes that hide both line ends on their own contribute the whole interval here.
            var parts = _innerShapes.Select(s => GetHidingPart(line, s)).Where(t => t != null).ToList();
            var joinedParts = JoinParts(parts);

            // Hidden only if the merged boundaries form a single interval from 0 to 1; an empty
            // list, a gap or a partial span gives false.
            return joinedParts.Count == 2 && DoubleUtilities.IsDoublesEqual(joinedParts[0], 0)
                && DoubleUtilities.IsDoublesEqual(joinedParts[1], 1);
        }

        public bool IsHiding(XYZ point)
        {
            return _innerShapes.Any(s => s.IsHiding(point));
        }

        public IEnumerator<XYZ> GetEnumerator()
        {
            foreach (var shape in _innerShapes)
            {
                foreach (var point in shape)
                {
                    yield return point;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerable<Line> GetEdges()
        {
            foreach (var shape in _innerShapes)
            {
                foreach (var edge in shape.GetEdges())
                {
                    yield return edge;
                }
            }
        }

        private Tuple<double, double> GetHidingPart(Line line, IShape shape)
        {
            List<double> TKs = new List<double>();

            if (shape.IsHiding(line.GetEndPoint(0)) && shape.IsHiding(line.GetEndPoint(1)))
            {
                return Tuple.Create(0.0, 1.0);
            }

            // The covered interval runs from the smallest to the largest parameter of the shape's
            // corners projected onto the line, e.g. corners projecting to 0.2, 0.5 and 0.9 give
            // (0.2, 0.9).
            foreach (var point in shape)
            {
                var projectedPoint = line.GetPointProjected(point);

                TKs.Add(line.EvaluatePoint(projectedPoint));
            }

            return Tuple.Create(TKs.Min(), TKs.Max());
        }

        /// <summary>
        /// Keeps a flat sorted list of interval boundaries, start, end, start, end, and merges each
        /// new pair into it; upperIndex is the first boundary at or above the new start, lowerIndex
        /// the last at or below the new end.
        /// </summary>
        private IList<double> JoinParts(IList<Tuple<double, double>> parts)
        {
            var calculatedParts = new List<double>();

            foreach (var pair in parts)
            {
                if (calculatedParts.Count == 0)
                {
                    calculatedParts.Add(pair.Item1);
                    calculatedParts.Add(pair.Item2);
                }
                else
                {
                    var upperIndex = calculatedParts.Count;
                    var lowerIndex = -1;

                    for (int i = 0; i < calculatedParts.Count; i++)
                    {
                        if (DoubleUtilities.IsLessOrEqual(pair.Item1, calculatedParts[i]))
                        {
                            upperIndex = i;
                            break;
                        }
                    }

                    for (int i = calculatedParts.Count - 1; i >= 0; i--)
                    {
                        if (DoubleUtilities.IsMoreOrEqual(pair.Item2, calculatedParts[i]))
                        {
                            lowerIndex = i;
                            break;
                        }
                    }

                    var lengthBefore = calculatedParts.Count;

                    // An even upperIndex puts the new start in a gap, so it is inserted there
                    // or appended; an odd lowerIndex, or -1, puts the new end in a gap, so it is
                    // inserted after that boundary, e.g. [0,0.4] with (0.3,0.8) gives indexes 1
                    // and 1 and becomes [0,0.8].
                    if (upperIndex % 2 == 0)
                    {
                        if (upperIndex == lengthBefore)
                        {
                            calculatedParts.Add(pair.Item1);
                        }
                        else
                        {
                            calculatedParts.Insert(upperIndex, pair.Item1);
                        }
                    }

                    if (lowerIndex % 2 != 0)
                    {
                        if (lowerIndex == -1)
                        {
                            calculatedParts.Insert(1, pair.Item2);
                        }
                        else
                        {
                            calculatedParts.Insert(lowerIndex + 2 - upperIndex % 2, pair.Item2);
                        }
                    }

                    // Boundaries from upperIndex through lowerIndex are swallowed by the new
                    // interval: [0,0.3,0.6,1] with (0.2,0.7) gives upperIndex 1 and lowerIndex 2,
                    // removing 0.3 and 0.6 to leave [0,1].
                    if (lowerIndex - upperIndex >= 0)
                    {
                        calculatedParts.RemoveRange(upperIndex + 1 - upperIndex % 2, lowerIndex - upperIndex + 1);
                    }
                }
            }

            return calculatedParts;
        }
    }
}
