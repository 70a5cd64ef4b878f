/*
 * Passes the value through unchanged.
 */
using LanmeNo.Common.ValueConverter;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class EmptyValueConverter : IValueConverter<object, object>
    {
        /// <summary>
        /// Returns val itself, null included; appendUnitSymbol is ignored, so no unit symbol is
        /// ever added.
        /// </summary>
        public object Convert(object val, bool appendUnitSymbol = true) => val;
    }
}
