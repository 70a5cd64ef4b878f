/*
 * Shows a category by its name; any other value passes through.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueConverter;

namespace LanmeNo.BimCore.Services.Parameters.ValueConverter
{
    public class CategoryAsNameValueConverter : IValueConverter<object, object>
    {
        public object Convert(object val, bool appendUnitSymbol = true) => val is Category c ? c.Name : val;
    }
}
