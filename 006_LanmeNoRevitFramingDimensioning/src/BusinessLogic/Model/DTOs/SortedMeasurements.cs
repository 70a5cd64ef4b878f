using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// Represents a data transfer object for IGrouping (in CollectionExtensions) containing a list of
    /// Vertical and Horizontal measurements.
    /// </summary>
    public class SortedMeasurements
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SortedMeasurements"/> class.
        /// </summary>
        public SortedMeasurements()
        {
            this.Vertical = new List<DimensionMeasure>();
            this.Horizontal = new List<DimensionMeasure>();
            this.Diagonal = new List<DimensionMeasure>();
        }

        /// <summary>
        /// Gets the vertical measurements.
        /// </summary>
        /// <value>
        /// The vertical measurements.
        /// </value>
        public List<DimensionMeasure> Vertical { get; set; }

        /// <summary>
        /// Gets the horizontal measurements.
        /// </summary>
        /// <value>
        /// The horizontal measurements.
        /// </value>
        public List<DimensionMeasure> Horizontal { get; set; }

        public List<DimensionMeasure> Diagonal { get; set; }

        public IEnumerable<DimensionMeasure> GetAllMeasurements()
        {
            foreach (DimensionMeasure item in this.Horizontal)
            {
                yield return item;
            }

            foreach (DimensionMeasure item in this.Vertical)
            {
                yield return item;
            }

            foreach (DimensionMeasure item in this.Diagonal)
            {
                yield return item;
            }
        }
    }
}
