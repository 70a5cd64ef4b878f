/*
 * The text an enum value is shown with in lists: the translation of the key its Localized
 * attribute names, else the attribute's description, else the value's name. Written from its
 * callers (the combobox view models that list enum values).
 */
using System;
using System.Reflection;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public static class MultilangEnumerationConv
    {
        public static string GetMultilanguageString(object enumValue)
        {
            if (enumValue == null)
                return string.Empty;
            var name = enumValue.ToString();
            FieldInfo field = enumValue.GetType().GetField(name);
            if (field?.GetCustomAttribute(typeof(LocalizedAttribute), false) is LocalizedAttribute attribute)
            {
                if (!string.IsNullOrWhiteSpace(attribute.Key) && Localization.GetString(attribute.Key) is string translated && !string.IsNullOrWhiteSpace(translated))
                    return translated;
                if (!string.IsNullOrEmpty(attribute.Description))
                    return attribute.Description;
            }
            return name;
        }
    }
}
