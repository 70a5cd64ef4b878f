using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using System.Collections;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// Represents a data transfer object for a measurement of an element's faces.
    /// </summary>
    public class FacesMeasurement : IEnumerable<Measurement>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FacesMeasurement"/> class with
        /// specified measurements.
        /// </summary>
        /// <param name="faceMeasurements">An enumerable collection of measurements.</param>
        public FacesMeasurement(IEnumerable<Measurement> faceMeasurements)
        {
            this.Measurements = faceMeasurements;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FacesMeasurement"/> class with
        /// specified measurements for each face and total horizontal and vertical measurements.
        /// </summary>
        /// <param name="faceMeasurements">An enumerable collection of measurements for element's faces.</param>
        /// <param name="totalHorizontal">The total horizontal measurement.</param>
        /// <param name="totalVertical">The total vertical measurement.</param>
        public FacesMeasurement(IEnumerable<Measurement> faceMeasurements, Measurement totalHorizontal, Measurement totalVertical)
            : this(faceMeasurements)
        {
            this.TotalHorizontal = totalHorizontal;
            this.TotalVertical = totalVertical;
        }

        public IEnumerable<Measurement> Measurements { get; set; }

        /// <summary>
        /// Gets the horizontal total measurement.
        /// </summary>
        /// <value>
        /// The horizontal total measurement.
        /// </value>
        public Measurement TotalHorizontal { get; private set; }

        /// <summary>
        /// Gets the vertical total measurement.
        /// </summary>
        /// <value>
        /// The vertical total measurement.
        /// </value>
        public Measurement TotalVertical { get; private set; }

        public IEnumerator<Measurement> GetEnumerator()
        {
            foreach (Measurement faceMeasurement in this.Measurements)
            {
                yield return faceMeasurement;
            }

            yield return this.TotalHorizontal;
            yield return this.TotalVertical;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
