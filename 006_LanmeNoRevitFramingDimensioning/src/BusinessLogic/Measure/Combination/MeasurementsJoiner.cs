/*
 * Collects groups of measurements and flattens them all into a single measurement. Callers add
 * groups first, then call GetJoined, which returns either an empty list or a list with exactly one
 * measurement.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
    public class MeasurementsJoiner
    {
        /// <summary>
        /// The list is public, so groups can also be added directly, not only through AddGroup.
        /// </summary>
        public List<ICollection<Measurement>> MeasurementsGroups;

        public MeasurementsJoiner()
        {
            MeasurementsGroups = new List<ICollection<Measurement>>();
        }

        public void AddGroup(ICollection<Measurement> measurmentGroup)
        {
            MeasurementsGroups.Add(measurmentGroup);
        }

     
        /// <summary>
        /// Groups are concatenated in the order they were added, and the first measurement of the
        /// first non-empty group supplies the joined settings.
        /// </summary>
        public IEnumerable<Measurement> GetJoined()
        {
            var joinedMeasurements = new List<Measurement>();

            var allMeasurements = new List<Measurement>();

            foreach (var measurementsGroup in MeasurementsGroups)
            {
                allMeasurements.AddRange(measurementsGroup);
            }

            if (allMeasurements.Count == 0)
            {
                return joinedMeasurements;
            }

            joinedMeasurements.Add(JoinMeasurements(allMeasurements));

            return joinedMeasurements;
        }

        private Measurement JoinMeasurements(List<Measurement> measurementsToJoin)
        {
            // A lone measurement is returned itself, not a copy, and keeps all its own settings.
            if (measurementsToJoin.Count == 1)
            {
                return measurementsToJoin.First();
            }

            // With several measurements, a new one takes its directions, total mode, dimension
            // type, tag type and split settings from the first. Every measurement, the first
            // included, is then added to it. Example: groups [a, b] and [c] give a new measurement
            // with a's settings containing a, b and c.
            var joinedMeasurement = new Measurement(measurementsToJoin[0].OrderDirection,
                measurementsToJoin[0].Direction);

            joinedMeasurement.AddTotalMeasurementsMode = measurementsToJoin[0].AddTotalMeasurementsMode;
            joinedMeasurement.DimensionType = measurementsToJoin[0].DimensionType;
            joinedMeasurement.TagType = measurementsToJoin[0].TagType;
            joinedMeasurement.SplitSettings = measurementsToJoin[0].SplitSettings;

            foreach (var measurement in measurementsToJoin)
            {
                joinedMeasurement.Add(measurement);
            }

            return joinedMeasurement;
        }
    }
}
