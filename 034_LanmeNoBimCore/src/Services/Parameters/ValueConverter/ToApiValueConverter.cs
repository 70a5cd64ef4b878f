/*
 * Turns a number the user entered (or its text, in the current culture) from the unit the document
 * shows the spec in into Revit's internal unit. A value that is not a number passes through; a
 * spec the document shows without a unit keeps the number as entered.
 */
using System;
using System.Globalization;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueConverter;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class ToApiValueConverter : IValueConverter<object, object>
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _spec;

        public ToApiValueConverter(Document doc, ForgeTypeId spec)
        {
            _doc = doc;
            _spec = spec;
        }

        public object Convert(object val, bool appendUnitSymbol = true)
        {
            if (!TryGetNumber(val, out double number)) { return val; }
            ForgeTypeId unit = FromApiValueConverter.GetDisplayUnit(_doc, _spec);
            return unit == null ? number : UnitUtils.ConvertToInternalUnits(number, unit);
        }

        internal static bool TryGetNumber(object val, out double number)
        {
            number = 0;
            if (val is string s) { return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out number); }
            try
            {
                if (val is IConvertible c) { number = c.ToDouble(CultureInfo.CurrentCulture); return true; }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
