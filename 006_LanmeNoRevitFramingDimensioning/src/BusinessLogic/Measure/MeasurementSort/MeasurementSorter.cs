/*
 * Places dimension lines beside a side, one row after another. Distances are counted in the
 * dimension type's snap distance and scaled by the view scale: the first row lies the base offset
 * away from the side, each next row the row step further out. Shorter dimension lines take the
 * rows nearer to the side. A measurement whose offset is to be made separately keeps the first row
 * for itself, so dimensions placed by their own measurement do not push each other out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort
{
    public class MeasurementSorter
    {
        private readonly double _baseOffset;
        private readonly double _rowStep;
        private readonly double _viewScale;

        public MeasurementSorter(double baseOffset, double rowStep, double viewScale)
        {
            _baseOffset = baseOffset;
            _rowStep = rowStep;
            _viewScale = viewScale;
        }

        public void MoveToSide(IEnumerable<Measurement> measurements,
            double snapDistance,
            IMeasurementSideProvider sideProvider,
            Func<XYZ, Measurement, Offset> offsetProvider)
        {
            var rowsByDirection = new List<KeyValuePair<XYZ, int>>();
            foreach (var measurement in measurements.Where(m => m.MeasureLine != null).OrderBy(GetLength).ToList())
            {
                var side = sideProvider.Provide(measurement);
                if (side == null)
                {
                    continue;
                }

                var offset = offsetProvider(side, measurement);
                var row = offset.OffsetSeparately ? 0 : NextRow(rowsByDirection, offset.Direction);
                var distance = (_baseOffset + row * _rowStep) * snapDistance * _viewScale;
                measurement.Move(GetAcrossLine(measurement.MeasureLine, side) + offset.Direction * distance);
            }
        }

        private static double GetLength(Measurement measurement)
        {
            return measurement.FirstMeasure.DistanceTo(measurement.LastMeasure);
        }

        /// <summary>The row the next dimension line going this way takes: 0, then 1, 2 and so on.</summary>
        private static int NextRow(List<KeyValuePair<XYZ, int>> rowsByDirection, XYZ direction)
        {
            var index = rowsByDirection.FindIndex(r => r.Key.IsAlmostEqualTo(direction));
            if (index < 0)
            {
                rowsByDirection.Add(new KeyValuePair<XYZ, int>(direction, 1));
                return 0;
            }

            var row = rowsByDirection[index].Value;
            rowsByDirection[index] = new KeyValuePair<XYZ, int>(direction, row + 1);
            return row;
        }

        /// <summary>The move across the line (not along it) that brings the line through the point.</summary>
        private static XYZ GetAcrossLine(Line line, XYZ point)
        {
            var vector = point - line.Origin;
            var direction = line.Direction.Normalize();
            return vector - direction * vector.DotProduct(direction);
        }
    }
}
