/*
 * Shows a yes/no integer as a bool (any non-zero number is yes); a value that is not a number passes
 * through.
 */
using System;
using LanmeNo.Common.ValueConverter;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class IntAsBoolValueConverter : IValueConverter<object, object>
    {
        public object Convert(object val, bool appendUnitSymbol = true)
        {
            try
            {
                if (val is IConvertible c && !(val is string)) { return c.ToInt32(null) != 0; }
            }
            catch (Exception)
            {
            }
            return val;
        }
    }
}
