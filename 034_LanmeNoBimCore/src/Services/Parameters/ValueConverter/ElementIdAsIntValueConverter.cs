/*
 * Shows an element id by its number; any other value passes through.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class ElementIdAsIntValueConverter : IValueConverter<object, object>
    {
        public object Convert(object val, bool appendUnitSymbol = true) => val is ElementId id ? id.IntOrLong() : val;
    }
}
