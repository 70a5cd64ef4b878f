/*
 * Accepts a value that can be turned into Revit's internal unit for the spec, as ToApiValueConverter
 * does with the document's units: a number, or text that reads as one.
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.Common.ValueChecking;

namespace LanmeNo.BimCore.Services.Parameters.ValueChecking
{
    public class ApiValueChecker : IValueCheckForObject
    {
        private readonly ToApiValueConverter _converter;

        public string CheckMessage { get; set; } = Ac.Mui.Localization.GetString("globalMessageEnterNumber", "Enter a number.");

        public ApiValueChecker(Document doc, ForgeTypeId spec)
        {
            _converter = new ToApiValueConverter(doc, spec);
        }

        /// <summary>False also when the document's unit for the spec can't be converted.</summary>
        public bool CheckValue(object val)
        {
            try
            {
                return ToApiValueConverter.TryGetNumber(val, out _) && _converter.Convert(val) is double;
            }
            catch (System.Exception)
            {
            }
            return false;
        }
    }
}
