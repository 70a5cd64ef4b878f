/*
 * Holds one horizontal and one vertical Measurement, set once in the constructor and read-only
 * afterwards; either may be null, since nothing checks them.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasurementPair
    {
        public MeasurementPair(Measurement horizontal, Measurement vertical)
        {
            this.Horizontal = horizontal;
            this.Vertical = vertical;
        }

        public Measurement Horizontal { get; private set; }

        public Measurement Vertical { get; private set; }
    }
}
