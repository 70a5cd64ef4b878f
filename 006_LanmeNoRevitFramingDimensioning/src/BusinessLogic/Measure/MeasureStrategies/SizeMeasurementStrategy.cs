/*
 * Builds one size measurement per element from a supplied provider and reduces it to its first
 * entry, its last entry or both, depending on the configured side.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public abstract class SizeMeasurementStrategy : IMeasurementStrategy
    {
        private MeasureSide _side;
        /// <summary>
        /// The provider builds the full measurement for one element and is called once per element,
        /// in input order.
        /// </summary>
        private Func<ElementMeasureBase, Measurement> _sizeProvider;

        public SizeMeasurementStrategy(MeasureSide side, Func<ElementMeasureBase, Measurement> sizeProvider)
        {
            _side = side;
            _sizeProvider = sizeProvider;
        }


        public virtual IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            return MeasureLength(measurables);
        }
        
        private IList<Measurement> MeasureLength(IEnumerable<ElementMeasureBase> measureElements)
        {
            List<Measurement> measurements = new List<Measurement>();

            foreach (var measureElement in measureElements)
            {
                var measurement = _sizeProvider(measureElement);
                // Elements whose measurement has no segments add nothing, so the result can be
                // shorter than the input or empty.
                if (measurement.TotalSegements > 0)
                {
                    measurements.Add(GetMeasurementBySide(measurement, _side));
                }
            }

            return measurements;
        }

        /// <summary>
        /// Only the Left and Right flags are usable; any of the other listed flags throws
        /// ArgumentException, even when combined with Left or Right.
        /// </summary>
        public Measurement GetMeasurementBySide(Measurement measurement, MeasureSide side)
        {
            if (side.HasFlag(MeasureSide.LocationLine))
            {
                throw new ArgumentException("Location Line is invalid choice");
            }

            if (side.HasFlag(MeasureSide.RebarCenter))
            {
                throw new ArgumentException("RebarCenter is invalid choice");
            }

            if (side.HasFlag(MeasureSide.ReferenceLines))
            {
                throw new ArgumentException("Location Line is invalid choice");
            }

            if (side.HasFlag(MeasureSide.MostOutsideReferencePlanes))
            {
                throw new ArgumentException("Location Line is invalid choice");
            }

            if (side.HasFlag(MeasureSide.CenterReferencePlanes))
            {
                throw new ArgumentException("CenterReferencePlanes is invalid choice");
            }

            // The result keeps the source's order direction and direction but starts empty, so a
            // side value carrying neither Left nor Right returns an empty measurement.
            var leftRightMeasurement = new Measurement(measurement.OrderDirection, measurement.Direction);

            // Left takes the first measure and Right takes the last, each with its stored value;
            // setting both flags gives two entries.
            if (side.HasFlag(MeasureSide.Left))
            {
                leftRightMeasurement.Add(measurement.FirstMeasure, measurement[measurement.FirstMeasure]);
            }

            if (side.HasFlag(MeasureSide.Right))
            {
                leftRightMeasurement.Add(measurement.LastMeasure, measurement[measurement.LastMeasure]);
            }
            return leftRightMeasurement;
        }
    }
}
