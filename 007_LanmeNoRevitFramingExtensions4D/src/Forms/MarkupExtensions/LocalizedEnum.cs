namespace LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    using System;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

    /// <summary>
    /// The translated texts of an enum's values, kept in the add-in's resources under "enum", the enum's
    /// name and the value's name (FrameLayerType.Batting under enumFrameLayerTypeBatting).
    /// </summary>
    public class LocalizedEnum
    {
        private readonly Type _enumType;

        public LocalizedEnum(Type enumType)
        {
            _enumType = enumType ?? throw new ArgumentNullException(nameof(enumType));
        }

        /// <summary>
        /// The value's translated text; null when the resources hold none.
        /// </summary>
        public string GetMultilanguageString(object value)
        {
            if (value == null)
                return null;
            string key = "enum" + _enumType.Name + Enum.GetName(_enumType, value);
            string text = FramingLocalizationUtils.GetString(key, null);
            // A key the resources do not hold comes back as the key itself.
            return text == key ? null : text;
        }
    }
}
