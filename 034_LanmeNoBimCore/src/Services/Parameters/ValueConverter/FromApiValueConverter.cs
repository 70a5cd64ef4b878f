/*
 * Turns a number in Revit's internal unit into the unit the document shows the spec in. A value that
 * is not a number passes through; a spec the document shows without a unit keeps the number. The
 * result is a number: no unit symbol is added.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueConverter;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class FromApiValueConverter : IValueConverter<object, object>
    {
        private readonly Document _doc;
        private readonly ForgeTypeId _spec;

        public FromApiValueConverter(Document doc, ForgeTypeId spec)
        {
            _doc = doc;
            _spec = spec;
        }

        public object Convert(object val, bool appendUnitSymbol = true)
        {
            if (val is string || !(val is IConvertible c)) { return val; }
            double number = c.ToDouble(null);
            ForgeTypeId unit = GetDisplayUnit(_doc, _spec);
            return unit == null ? number : UnitUtils.ConvertFromInternalUnits(number, unit);
        }

        /// <summary>The unit the document shows the spec in; null when it names none.</summary>
        internal static ForgeTypeId GetDisplayUnit(Document doc, ForgeTypeId spec)
        {
            try
            {
                ForgeTypeId unit = doc?.GetUnits().GetFormatOptions(spec).GetUnitTypeId();
                return unit == null || unit.Empty() ? null : unit;
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
