/*
 * Shows an element by its name; any other value passes through.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueConverter;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class ElementAsNameValueConverter : IValueConverter<object, object>
    {
        public object Convert(object val, bool appendUnitSymbol = true) => val is Element e ? e.Name : val;
    }
}
