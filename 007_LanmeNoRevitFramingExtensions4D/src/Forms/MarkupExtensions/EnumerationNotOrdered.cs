/*
 * Provides a WPF markup extension that turns an enum type into an array of value and description
 * pairs for binding, such as a combo box's items. The values keep the order Enum.GetValues
 * returns.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    using System;
    using System.Linq;
    using System.Windows.Markup;


    public class EnumerationNotOrdered : MarkupExtension
    {
        private Type _enumType;

        /// <summary>
        /// Null is rejected here, before the setter's enum check, so callers get an
        /// ArgumentNullException instead of a failure inside the setter.
        /// </summary>
        public EnumerationNotOrdered(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            this.EnumType = enumType;
        }

        public Type EnumType
        {
            get { return this._enumType; }
            // A nullable enum passes the check through its underlying type, but the type is stored
            // exactly as given.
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

        /// <summary>
        /// Example: a value marked [Description("Left side")] gives a member showing "Left side",
        /// and an unmarked value shows its name. Enum.GetValues returns the values sorted by their
        /// underlying value, and that order is kept.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var enumValues = Enum.GetValues(Nullable.GetUnderlyingType(this.EnumType) ?? this.EnumType);

            return (
              from object enumValue in enumValues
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
            // Looks up the public field named after the value and uses only the first
            // DescriptionAttribute declared on it.
            var descriptionAttribute = enumValue.GetType().GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                      .FirstOrDefault() as System.ComponentModel.DescriptionAttribute;

            return descriptionAttribute != null
                ? descriptionAttribute.Description
                : enumValue.ToString();
        }
    }
}
