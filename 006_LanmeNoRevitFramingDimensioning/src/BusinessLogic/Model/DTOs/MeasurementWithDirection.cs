using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasurementWithDirection
    {
        public MeasurementWithDirection(Measurement measurement, XYZ direction)
        {
            this.Measurement = measurement;
            this.Direction = direction;
        }

        /// <summary>
        /// Gets the measurement.
        /// </summary>
        /// <value>
        /// The measurement.
        /// </value>
        public Measurement Measurement { get; private set; }

        /// <summary>
        /// Gets the direction.
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        public XYZ Direction { get; private set; }
    }
}
