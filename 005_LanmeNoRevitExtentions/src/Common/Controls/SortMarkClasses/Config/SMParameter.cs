using System.Globalization;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// A parameter elements are sorted or marked by: read from the element, or else from its type,
    /// under its internal name; Exists tells whether the elements to sort have it.
    /// </summary>
    public class SMParameter
    {
        public string InternalName;
        public string DisplayName;
        public bool Exists;

        public SMParameter() { }

        public SMParameter(string internalName, bool exists)
        {
            InternalName = internalName;
            DisplayName = internalName;
            Exists = exists;
        }

        [XmlIgnore]
        public SMParameterId Id => new SMParameterId(InternalName);

        /// <summary>The name the parameter is known by in the model.</summary>
        [XmlIgnore]
        public string InternalDisplayName => InternalName;

        /// <summary>The element's parameter, or its type's, of this name; null when neither has one.</summary>
        public Parameter Find(Element element)
        {
            return element.LookupParameter(InternalName) ?? element.Document?.GetElement(element.GetTypeId())?.LookupParameter(InternalName);
        }

        /// <summary>The value as text (a number in invariant form); empty when the element lacks the parameter.</summary>
        public string GetValue(Element element)
        {
            Parameter parameter = Find(element);
            if (parameter == null)
            {
                return string.Empty;
            }
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return parameter.AsDouble().ToString(CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return parameter.AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.String:
                    return parameter.AsString() ?? string.Empty;
                default:
                    return parameter.AsValueString() ?? string.Empty;
            }
        }
    }
}
