/*
 * Turns values a user or a settings file gives (in a document's display unit, a parameter's unit,
 * or a named unit) into Revit's internal units.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.UnitUtilities
{
    public static class UnitsToApiConversionExtensionMethods
    {
        /// <summary>A length in the document's length display unit, in feet.</summary>
        public static double Document_Length_DUT_ToApi(this double value, Document doc) =>
            UnitUtils.ConvertToInternalUnits(value, doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId());

        public static double Document_Angle_DUT_ToApi(this double value, Document doc) =>
            UnitUtils.ConvertToInternalUnits(value, doc.GetUnits().GetFormatOptions(SpecTypeId.Angle).GetUnitTypeId());

        /// <summary>A value in the unit the parameter is shown in; unchanged when the parameter has no unit.</summary>
        public static double Parameter_DUT_ToApi(this double value, Parameter parameter)
        {
            ForgeTypeId unit = parameter?.GetUnitTypeId();
            return MyUnit.IsValidForgeId(unit) ? UnitUtils.ConvertToInternalUnits(value, unit) : value;
        }

        public static double DUT_MILLIMETERS_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Millimeters);

        public static double DUT_METERS_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Meters);

        public static double DUT_SQUARE_METERS_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.SquareMeters);

        public static double DUT_PASCALS_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Pascals);

        public static double DUT_WATTS_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Watts);

        public static double DUT_CELSIUS_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Celsius);

        public static double DUT_LITERS_PER_SECOND_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.LitersPerSecond);

        public static double DUT_KILOGRAMS_MASS_ToApi(this double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Kilograms);
    }
}
