/*
 * Provides a WPF markup extension that lists an enum's values with display texts, sorted
 * alphabetically by those texts. Each text comes from a DescriptionAttribute if one is present,
 * otherwise from LocalizedEnum, and otherwise from the value's name.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    using System;
    using System.Linq;
    using System.Windows.Markup;

    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public EnumerationExtension(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            this.EnumType = enumType;
        }

        public Type EnumType
        {
            get { return this._enumType; }
            private set
            {
                if (this._enumType == value)
                    return;

                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum.");

                this._enumType = value;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var enumValues = Enum.GetValues(Nullable.GetUnderlyingType(this.EnumType) ?? this.EnumType);

            // Sorting uses the default string comparison of the descriptions, so the list follows
            // the displayed text rather than the underlying values. GetDescription runs twice per
            // value: once for the sort key and once for the member.
            return (
              from object enumValue in enumValues
              orderby this.GetDescription(enumValue) ascending
              select new LanmeNo.Wpf.Extensions.Enums.EnumerationMember
              {
                  Value = enumValue,
                  Description = GetDescription(enumValue),
              }).ToArray();
        }

        /// <summary>
        /// Gets description for enumeration
        /// </summary>
        private string GetDescription(object enumValue)
        {
            var descriptionAttribute = enumValue.GetType().GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                      .FirstOrDefault() as System.ComponentModel.DescriptionAttribute;

            // A DescriptionAttribute takes precedence over localization, so a described value is
            // never localized here.
            if (descriptionAttribute != null)
            {
                return descriptionAttribute.Description;
            }

            // LocalizedEnum is built from the value's runtime type. A null or empty result from it
            // falls through to the plain name.
            var localizedEnumerationAttributes = new LocalizedEnum(enumValue.GetType());

            var locString = localizedEnumerationAttributes.GetMultilanguageString(enumValue);

            if (!string.IsNullOrEmpty(locString))
            {
                return locString;
            }

            return enumValue.ToString();
        }
    }
}
