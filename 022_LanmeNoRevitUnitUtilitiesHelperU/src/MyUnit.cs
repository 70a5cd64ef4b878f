/*
 * Converts values between Revit's internal units (feet for lengths) and the units a user or a
 * machine file reads, and answers questions about the spec ids that say what a value measures.
 * A length shown "with rounding" follows the document's unit system: millimetres to one decimal in
 * a metric document, inches to three decimals in an imperial one.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.UnitUtilities
{
    public static class MyUnit
    {
        private const string FamilyTypeSpecPrefix = "autodesk.revit.category.family";

        public static double CovertFromAPI(ForgeTypeId unitTypeId, double value) =>
            UnitUtils.ConvertFromInternalUnits(value, unitTypeId);

        /// <summary>The value in the unit the document shows the spec (length, area, ...) in.</summary>
        public static double CovertFromAPI(Document doc, ForgeTypeId specTypeId, double value) =>
            UnitUtils.ConvertFromInternalUnits(value, doc.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId());

        /// <summary>The value floored to a whole number when the document shows lengths in millimetres; otherwise as it is.</summary>
        /// <summary>A value given in the unit the document shows the spec in, in internal units.</summary>
        public static double CovertToAPI(double value, Document doc, ForgeTypeId specTypeId) =>
            UnitUtils.ConvertToInternalUnits(value, doc.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId());

        /// <summary>A value given in the unit, in internal units.</summary>
        public static double CovertToAPI(double value, ForgeTypeId unitTypeId) => UnitUtils.ConvertToInternalUnits(value, unitTypeId);

        public static double FloorValueIfMillimeters(Document doc, double value) =>
            doc != null && doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId() == UnitTypeId.Millimeters ? Math.Floor(value) : value;

        public static double CovertFromApiWithRoundingLengthOnly(double value, Document doc) =>
            doc != null && doc.DisplayUnitSystem == DisplayUnit.IMPERIAL
                ? Math.Round(UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Inches), 3)
                : Math.Round(UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Millimeters), 1);

        /// <summary>
        /// A double parameter's value in the unit it is shown in, rounded to three decimals; with
        /// floorIfMillimeters floored as FloorValueIfMillimeters does.
        /// </summary>
        public static double CovertFromApiWithRounding(this Parameter parameter, bool floorIfMillimeters = false)
        {
            ForgeTypeId unitTypeId = parameter.GetUnitTypeId();
            double value = IsValidForgeId(unitTypeId) ? UnitUtils.ConvertFromInternalUnits(parameter.AsDouble(), unitTypeId) : parameter.AsDouble();
            value = Math.Round(value, 3);
            return floorIfMillimeters ? FloorValueIfMillimeters(parameter.Element?.Document, value) : value;
        }

        /// <summary>
        /// A pipe size as the user reads it, rounded as above: "15 mm" in a metric document, 0.5" in an imperial one.
        /// </summary>
        public static string ConvertPipeSizeFromApiToVisibleStringValue(double value, Document doc) =>
            CovertFromApiWithRoundingLengthOnly(value, doc).ToString(System.Globalization.CultureInfo.InvariantCulture)
            + (doc != null && doc.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "\"" : " mm");

        public static double ConvertFromInternalUnitsToDecimalInches(double value) =>
            UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Inches);

        /// <summary>
        /// A spec id that names something, as opposed to the empty id of "no spec".
        /// </summary>
        public static bool IsValidForgeId(ForgeTypeId forgeTypeId) => forgeTypeId != null && !forgeTypeId.Empty();

        /// <summary>
        /// A spec whose values carry a unit (length, area, angle, number ...), as opposed to text, yes/no, integers or references.
        /// </summary>
        public static bool IsValidUnitType(ForgeTypeId specTypeId) => IsValidForgeId(specTypeId) && UnitUtils.IsMeasurableSpec(specTypeId);

        /// <summary>
        /// The unit the parameter's value is shown in.
        /// </summary>
        public static ForgeTypeId GetDisplayUnitTypeId(this Parameter parameter) => parameter.GetUnitTypeId();

        /// <summary>
        /// The data type of a family type parameter is the id of the family category it takes types from.
        /// </summary>
        public static bool IsFamilyTypeForgeId(this ForgeTypeId forgeTypeId) =>
            IsValidForgeId(forgeTypeId) && forgeTypeId.TypeId.StartsWith(FamilyTypeSpecPrefix, StringComparison.Ordinal);

        /// <summary>A force in kilonewtons in internal units.</summary>
        public static double ConvertToInternalUnitsKilonewtons(double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Kilonewtons);

        /// <summary>A value in the parameter's display unit in internal units; unchanged when the parameter has no unit.</summary>
        public static double ConvertToInternalUnitsParameter(double value, Parameter parameter)
        {
            ForgeTypeId unit = parameter?.GetUnitTypeId();
            return IsValidForgeId(unit) ? UnitUtils.ConvertToInternalUnits(value, unit) : value;
        }

        public static double ConvertToInternalUnitsParameter(double value, FamilyParameter familyParameter)
        {
            ForgeTypeId unit = familyParameter?.GetUnitTypeId();
            return IsValidForgeId(unit) ? UnitUtils.ConvertToInternalUnits(value, unit) : value;
        }

        /// <summary>Whether values of the spec are shown in a unit.</summary>
        public static bool HasDisplayUnitType(this ForgeTypeId specTypeId) => IsValidUnitType(specTypeId);

        /// <summary>
        /// Reads a number the user typed (with a decimal point or comma, and an optional unit symbol after it) in
        /// the unit the document shows the spec in, as an internal value; false when the text is no number.
        /// </summary>
        public static bool ConvertToApiFromVisibleStringValue(string value, Units units, ForgeTypeId specTypeId, ref double result)
        {
            string number = System.Text.RegularExpressions.Regex.Match(value ?? string.Empty, @"^\s*[-+]?[0-9]*[.,]?[0-9]+").Value.Trim();
            if (!double.TryParse(number.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double parsed))
                return false;
            ForgeTypeId unit = units?.GetFormatOptions(specTypeId).GetUnitTypeId();
            result = IsValidForgeId(unit) ? UnitUtils.ConvertToInternalUnits(parsed, unit) : parsed;
            return true;
        }

        public static double ConvertToApiFromVisibleStringValue(string value, Document doc, ForgeTypeId specTypeId, ref bool isValid)
        {
            double result = 0;
            isValid = ConvertToApiFromVisibleStringValue(value, doc?.GetUnits(), specTypeId, ref result);
            return result;
        }

        /// <summary>A length as the document shows it, in internal units; isValid tells whether the text was a length.</summary>
        public static double ConvertLengthToApiFromVisibleStringValue(this string value, Document doc, ref bool isValid) =>
            ConvertToApiFromVisibleStringValue(value, doc, SpecTypeId.Length, ref isValid);

        /// <summary>
        /// An internal value as the user reads it: in the unit of the format options (or else the parameter's),
        /// rounded to their accuracy, with the unit symbol when asked for.
        /// </summary>
        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, FamilyParameter familyParameter, bool withUnitSymbol, FormatOptions formatOptions)
        {
            ForgeTypeId unit = formatOptions?.GetUnitTypeId();
            if (!IsValidForgeId(unit))
                unit = familyParameter?.GetUnitTypeId();
            double shown = IsValidForgeId(unit) ? UnitUtils.ConvertFromInternalUnits(value, unit) : value;
            double accuracy = formatOptions?.Accuracy ?? 0.01;
            int decimals = accuracy > 0 ? Math.Max(0, (int)Math.Round(-Math.Log10(accuracy))) : 2;
            string text = Math.Round(shown, decimals).ToString("0." + new string('#', decimals), System.Globalization.CultureInfo.InvariantCulture);
            return withUnitSymbol && IsValidForgeId(unit) ? text + " " + GetLenghtUnitsSymbol(unit) : text;
        }

        /// <summary>An internal value of the spec as the document shows it: in its display unit, rounded to its accuracy, without the unit symbol.</summary>
        public static string ConvertFromApiToVisibleStringValue(double value, Document doc, ForgeTypeId specTypeId)
        {
            FormatOptions options = doc != null && IsValidForgeId(specTypeId) && UnitUtils.IsMeasurableSpec(specTypeId) ? doc.GetUnits().GetFormatOptions(specTypeId) : null;
            return ConvertFromApiToVisibleStringValue(value, doc, null, false, options);
        }

        /// <summary>An area as the document shows it, with its unit: "12.5 m²" or "134.55 ft²".</summary>
        public static string ConvertAreaFromApiToVisibleStringValue(double value, Document doc)
        {
            bool imperial = doc != null && doc.DisplayUnitSystem == DisplayUnit.IMPERIAL;
            double shown = UnitUtils.ConvertFromInternalUnits(value, imperial ? UnitTypeId.SquareFeet : UnitTypeId.SquareMeters);
            return Math.Round(shown, 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + (imperial ? " ft²" : " m²");
        }

        /// <summary>The symbol of a length unit (mm, cm, m, ft, in); empty for other units.</summary>
        public static string GetLenghtUnitsSymbol(ForgeTypeId unitTypeId)
        {
            if (unitTypeId == UnitTypeId.Millimeters) return "mm";
            if (unitTypeId == UnitTypeId.Centimeters) return "cm";
            if (unitTypeId == UnitTypeId.Decimeters) return "dm";
            if (unitTypeId == UnitTypeId.Meters || unitTypeId == UnitTypeId.MetersCentimeters) return "m";
            if (unitTypeId == UnitTypeId.Feet || unitTypeId == UnitTypeId.FeetFractionalInches) return "ft";
            if (unitTypeId == UnitTypeId.Inches || unitTypeId == UnitTypeId.FractionalInches) return "in";
            return string.Empty;
        }

        /// <summary>Whether the parameter's values are shown in a unit.</summary>
        public static bool HasDisplayUnitType(this Parameter parameter) => parameter?.Definition != null && HasDisplayUnitType(parameter.Definition.GetDataType());

        /// <summary>An internal value in the unit the parameter is shown in; unchanged when the parameter has no unit.</summary>
        public static double To_Parameter_Dut(this double value, Parameter parameter)
        {
            ForgeTypeId unit = parameter?.GetUnitTypeId();
            return IsValidForgeId(unit) ? UnitUtils.ConvertFromInternalUnits(value, unit) : value;
        }

        /// <summary>A value in the unit the parameter is shown in, converted to watts.</summary>
        public static double Parameter_Dut_To_DUT_WATTS(this double value, Parameter parameter) =>
            UnitsFromApiConversionExtensionMethods.DUT_WATTS_FromApi(UnitsToApiConversionExtensionMethods.Parameter_DUT_ToApi(value, parameter));

        /// <summary>A value in liters per second, converted to the unit the parameter is shown in.</summary>
        public static double DUT_LITERS_PER_SECOND_To_Parameter_Dut(this double value, Parameter parameter) =>
            UnitsToApiConversionExtensionMethods.DUT_LITERS_PER_SECOND_ToApi(value).To_Parameter_Dut(parameter);

        public static double ConvertFromInternalUnitsToMillimeters(this double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Millimeters);

        public static double ConvertFromInternalUnitsToSQUAREMILLIMETERS(double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.SquareMillimeters);

        public static double ConvertFromInternalUnitsToCUBICMILLIMETERS(double value) => UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.CubicMillimeters);

        /// <summary>
        /// Whether the text is a number an imperial user may type: a decimal ("2.5"), a fraction
        /// ("3/4") or a whole number and a fraction ("1 1/2"), optionally negative; a fraction's
        /// denominator must not be zero.
        /// </summary>
        public static bool CheckStringForFractions(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;
            var match = System.Text.RegularExpressions.Regex.Match(value.Trim(), @"^-?(?:(\d+(?:[.,]\d+)?)|(?:(\d+)\s+)?(\d+)/(\d+))$");
            return match.Success && (!match.Groups[4].Success || long.Parse(match.Groups[4].Value) != 0);
        }

        /// <summary>
        /// An angle in radians as decimal degrees, rounded to two decimals. The document is not read: degrees
        /// show the same in every unit system. With roundToWhole the degrees are rounded to a whole number;
        /// with positive an angle below zero is turned into its positive equivalent (adding 360).
        /// </summary>
        public static double ConvertToDecimalDegreesFromApiWithRounding(this double value, Document doc, bool roundToWhole = false, bool positive = false)
        {
            double degrees = Math.Round(value * 180.0 / Math.PI, roundToWhole ? 0 : 2);
            return positive && degrees < 0 ? degrees + 360.0 : degrees;
        }

        /// <summary>An angle in radians as decimal degrees, rounded to the given number of decimals.</summary>
        public static double ConvertToDecimalDegreesFromApiWithRoundingSpecified(this double value, Document doc, int decimals = 2) =>
            Math.Round(value * 180.0 / Math.PI, decimals);

        /// <summary>
        /// A length in internal units as millimetres, rounded to two decimals, whatever unit the document shows
        /// lengths in. With roundToWhole it is rounded to a whole millimetre; with positive a negative length
        /// is turned into its magnitude.
        /// </summary>
        public static double ConvertToMillimetersFromApiWithRounding(this double value, Document doc, bool roundToWhole = false, bool positive = false)
        {
            double millimeters = Math.Round(ConvertFromInternalUnitsToMillimeters(value), roundToWhole ? 0 : 2);
            return positive ? Math.Abs(millimeters) : millimeters;
        }

        /// <summary>A length in internal units as millimetres, rounded to the given number of decimals.</summary>
        public static double ConvertToMillimetersFromApiWithRoundingSpecified(this double value, Document doc, int decimals = 2) =>
            Math.Round(ConvertFromInternalUnitsToMillimeters(value), decimals);

        /// <summary>As ConvertToMillimetersFromApiWithRoundingSpecified: the precision is the number of decimals.</summary>
        public static double ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(this double value, Document doc, int precision) =>
            ConvertToMillimetersFromApiWithRoundingSpecified(value, doc, precision);

        /// <summary>A length in internal units as decimal inches, rounded to the given number of decimals.</summary>
        public static double ConvertToDecimalInchesFromApiWithRoundingSpecified(this double value, Document doc, int decimals) =>
            Math.Round(UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Inches), decimals);

        /// <summary>A length as the document shows it, rounded (CovertFromApiWithRoundingLengthOnly), with its unit: "1219.2 mm" or "48\"".</summary>
        public static string ConvertLengthFromApiToVisibleStringValue(double value, Document doc) => ConvertPipeSizeFromApiToVisibleStringValue(value, doc);

        /// <summary>How many decimals the document shows for values of the spec (from its display accuracy: 0.01 gives 2, 1 gives 0).</summary>
        public static int GetDisplayUnitRounding(ForgeTypeId specTypeId, Document doc)
        {
            double accuracy = doc.GetUnits().GetFormatOptions(specTypeId).Accuracy;
            return accuracy > 0 && accuracy < 1 ? (int)Math.Ceiling(-Math.Log10(accuracy) - 1e-9) : 0;
        }
    }
}
