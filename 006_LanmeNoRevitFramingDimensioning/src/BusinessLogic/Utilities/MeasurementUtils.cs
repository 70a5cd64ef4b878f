/*
 * Merges and filters dimension measurements: grouping by measure line, folding a sequence into
 * one, dropping measurements contained in others and collapsing equal ones, and extending each
 * measurement to the outer sides of a whole system. All of it builds or mutates Measurement
 * objects through Measurement.Add; JoinAllMeasurements and JoinMeasurementsToWholeSystem call
 * First, so they throw on an empty sequence.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using System.Collections.Generic;
using System.Linq;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Utilities
{
    public static class MeasurementUtils
    {
        private static IEqualityComparer<Measurement> _measurmentEqualityComparer;

        static MeasurementUtils()
        {
            _measurmentEqualityComparer = new MeasurementEqualityComparer();
        }

        public static IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements,
            IEqualityComparer<Line> uniquenessComparer)
        {
            // Lazy: the source is grouped only when the result is first enumerated; each group of
            // measurements whose lines the comparer deems equal becomes one new Measurement
            // holding all of them in order.
            foreach (var measurementGroup in measurements.GroupBy(m => m.MeasureLine, uniquenessComparer))
            {
                var newMeasurement = new Measurement(measurementGroup.Key.Direction, measurementGroup.First().Direction);
                newMeasurement.Add(measurementGroup.First());

                foreach (var measurement in measurementGroup.Skip(1))
                {
                    newMeasurement.Add(measurement);
                }

                yield return newMeasurement;
            }
        }

        public static Measurement JoinAllMeasurements(IEnumerable<Measurement> measurements)
        {
            // The first measurement itself is returned and receives the others, so the caller's
            // object is changed rather than a new one built.
            var newMeasurement = measurements.First();

            foreach (var measurement in measurements.Skip(1))
            {
                newMeasurement.Add(measurement);
            }

            return newMeasurement;
        }

        public static IEnumerable<Measurement> FilterUniqueMeasurements(IEnumerable<Measurement> measurements)
        {
            var measurements4Dictionary = new Dictionary<Measurement, Measurement>(_measurmentEqualityComparer);

            foreach (var measurement in measurements)
            {
                // A measurement is dropped when it is a subset of any other entry it is not bound
                // to; the whole sequence is rescanned for each item, so the input should be a
                // materialized collection.
                if (!measurements.Where(m => m != measurement && !measurement.IsBound(m)).Any(measurement.IsSubSetOf))
                {
                    if (measurements4Dictionary.ContainsKey(measurement))
                    {
                        // An equal measurement is already kept: the stored one is marked Unique
                        // and this duplicate is not added.
                        measurements4Dictionary[measurement].MeasurementState = MeasurementState.Unique;
                    }
                    else
                    {
                        measurements4Dictionary.Add(measurement, measurement);
                    }
                }
            }

            return measurements4Dictionary.Keys;
        }

        public static void JoinMeasurementsToWholeSystem(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem)
        {
            var direction = measurements.First().OrderDirection;

            if (wholeSystem.ParallelDimensionLineToDirection(direction) is null)
            {
                return;
            }

            var systemLine = wholeSystem.ParallelDimensionLineToDirection(direction);
            var farestDown = wholeSystem.GetFarestSide(-direction);
            var farestUp = wholeSystem.GetFarestSide(direction);

            var facesUp = farestDown.FacesMeasure;
            var facesDown = farestUp.FacesMeasure;

            foreach (var measurement in measurements)
            {
                // Each measurement gets two extra points: the system line start tied to the face
                // reference on the side farthest against the order direction, and its end tied to
                // the side farthest along it.
                var downReference = facesUp.GetReference(facesUp.GetFarestSide(-direction), measurement.Direction);
                var upReference = facesDown.GetReference(facesDown.GetFarestSide(direction), measurement.Direction);

                measurement.Add(systemLine.GetEndPoint(0), downReference);
                measurement.Add(systemLine.GetEndPoint(1), upReference);
            }
        }
    }
}
