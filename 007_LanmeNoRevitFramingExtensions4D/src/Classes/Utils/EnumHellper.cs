/*
 * The caption of an enum member as the user reads it: its Description if it has one, else its
 * localized caption (LocalizationKey, with the attribute's text where the key has no translation),
 * else its name.
 */
using System.ComponentModel;
using System.Reflection;
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class EnumHellper
    {
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();
            var description = field.GetCustomAttribute<DescriptionAttribute>(false);
            if (description != null)
                return description.Description;
            var key = field.GetCustomAttribute<LocalizationKeyAttribute>(false);
            if (key != null)
                return Ac.Mui.Localization.GetString(value.GetType().Assembly, key.Key, key.DefaultValue);
            return value.ToString();
        }
    }
}
