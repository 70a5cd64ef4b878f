/*
 * One user attribute of the CNC export: the Revit parameter whose value is copied and the name of
 * the attribute it is written under. The value is the element's parameter (instance, else type)
 * as text; a parameter the element lacks gives an empty text.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class UserAttributeByText
    {
        public string Uid { get; set; }

        public string SourceParameterName { get; set; }

        public string UserAttributeName { get; set; }

        public static UserAttributeByText Create(string uid, string sourceParameterName, string userAttributeName) =>
            new UserAttributeByText { Uid = uid, SourceParameterName = sourceParameterName, UserAttributeName = userAttributeName };

        public string GetValue(Element element)
        {
            if (element == null || string.IsNullOrWhiteSpace(SourceParameterName))
                return string.Empty;

            var value = element.GetParameterValueString(SourceParameterName);
            if (string.IsNullOrEmpty(value))
                value = ParameterUtilsAc.GetTypeParameterValueString(element, SourceParameterName);
            return value ?? string.Empty;
        }
    }
}
