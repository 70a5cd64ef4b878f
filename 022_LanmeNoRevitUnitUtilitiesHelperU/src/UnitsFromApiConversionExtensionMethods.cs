/*
 * Turns values in Revit's internal units into a document's display unit or a named unit.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.UnitUtilities
{
    /// <summary>
    /// Every method turns a value from Revit's internal units with
    /// UnitUtils.ConvertFromInternalUnits: the Document_ methods into the unit the document's
    /// format options show for the spec, the DUT_ methods into one fixed unit whatever the document
    /// shows.
    /// </summary>
    public static class UnitsFromApiConversionExtensionMethods
    {
        /// <summary>
        /// A length in feet in the document's length display unit, rounded to <paramref name="decimals"/>
        /// digits when that is 0 or more (-1 leaves it unrounded).
        /// </summary>
        public static double Document_Length_DUT_FromApi(this double value, Document doc, int decimals = -1)
        {
            double result = FromDocument(value, doc, SpecTypeId.Length);
            // Any negative decimals, not just -1, leaves the value unrounded; for example, 3.14159
            // with decimals 2 gives 3.14.
            return decimals >= 0 ? Math.Round(result, decimals) : result;
        }

        /// <summary>A length in the document's length display unit, rounded to that unit's accuracy.</summary>
        public static double Document_Length_DUT_FromApiWithRounding(this double value, Document doc)
        {
            // The format options are read once, so the unit and the accuracy used below come from
            // the same settings.
            FormatOptions options = doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
            double result = UnitUtils.ConvertFromInternalUnits(value, options.GetUnitTypeId());
            // Rounds to the nearest multiple of the accuracy: with accuracy 5, the value 1237
            // gives Math.Round(247.4) = 247, times 5, which is 1235. An accuracy of 0 or less
            // returns the converted value unrounded.
            return options.Accuracy > 0 ? Math.Round(result / options.Accuracy) * options.Accuracy : result;
        }

        public static double Document_Area_DUT_FromApi(this double value, Document doc) => FromDocument(value, doc, SpecTypeId.Area);

        /// <summary>
        /// Pressure follows the display unit of the HVAC pressure spec, not any other pressure
        /// spec.
        /// </summary>
        public static double Document_Pressure_DUT_FromApi(this double value, Document doc) => FromDocument(value, doc, SpecTypeId.HvacPressure);

        public static double DUT_METERS_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Meters);

        public static double DUT_SQUARE_METERS_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.SquareMeters);

        public static double DUT_METERS_PER_SECOND_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.MetersPerSecond);

        public static double DUT_LITERS_PER_SECOND_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.LitersPerSecond);

        public static double DUT_WATTS_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Watts);

        /// <summary>
        /// Internal temperature is kelvin, so this conversion shifts the value as well as scaling
        /// it.
        /// </summary>
        public static double DUT_CELSIUS_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Celsius);

        public static double DUT_KILOGRAMS_PER_CUBIC_METER_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.KilogramsPerCubicMeter);

        public static double DUT_DEGREES_AND_MINUTES_FromApi(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.DegreesMinutes);

        /// <summary>
        /// Shared by the Document_ methods: it looks up the document's display unit for the given
        /// spec on every call.
        /// </summary>
        private static double FromDocument(double value, Document doc, ForgeTypeId specTypeId) =>
            UnitUtils.ConvertFromInternalUnits(value, doc.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId());
    }
}
