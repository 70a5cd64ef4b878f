/*
 * Serves XAML as a markup extension that turns an enum type into an array of EnumerationMember
 * items, each holding a value and its display text. The text for each value comes from
 * GetMultilanguageString, which reads the LocalizedAttribute on the enum field. It tries a
 * localized string by the attribute's Key, then falls back to the attribute's Description, then to
 * an empty string. SkipItemsWithNoTranslation drops values whose text is blank, and nullable enum
 * types are accepted by using their underlying enum.
 */
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using LanmeNo.Wpf.Extensions.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Markup;

namespace LanmeNo.CncWood.UI.Converters
{
    public class MultilangEnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public bool SkipItemsWithNoTranslation { get; set; }

        public bool TryToGetLocalTranslation { get; set; } = true;

        /// <summary>
        /// A null type throws ArgumentNullException before the setter's checks run.
        /// </summary>
        public MultilangEnumerationExtension(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }
            EnumType = enumType;
        }

        public Type EnumType
        {
            get { return _enumType; }
            private set
            {
                if (_enumType == value)
                    return;

                // A nullable enum passes the check through its underlying type but is stored as
                // given; any non-enum type throws.
                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum.");

                this._enumType = value;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply its own text for each value.
        /// </summary>
        public virtual string GetMultilanguageString(object enumValue)
        {
            if (enumValue != null)
            {
                string memberName = enumValue.ToString();
                // The field is found by the value's name; a value with no single named member,
                // such as an undefined number or combined flags, finds no field and yields an
                // empty string.
                FieldInfo info = enumValue.GetType().GetField(memberName);
                if (info != null)
                {
                    // Only the first LocalizedAttribute is used; the local lookup is tried only
                    // when TryToGetLocalTranslation is set and it returns non-blank text.
                    var attributes = (LocalizedAttribute[])info.GetCustomAttributes(typeof(LocalizedAttribute), false);

                    if (attributes.Length > 0 && TryToGetLocalTranslation && Localization.GetString(attributes[0].Key) is string l && !string.IsNullOrWhiteSpace(l))
                    {
                        return l;
                    }

                    // Return the description of the first instance 
                    if (attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
                    {
                        return string.Empty;
                    }
                    return attributes[0].Description;
                }
            }
            return string.Empty;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Enum.GetValues needs the enum itself, so a nullable type is unwrapped first.
            var enumValues = Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType);
            var items = new List<EnumerationMember>();

            foreach (var enumValue in enumValues)
            {
                var value = this.GetMultilanguageString(enumValue);
                if (this.SkipItemsWithNoTranslation && string.IsNullOrWhiteSpace(value))
                    continue;

                // The description is computed again here, with the same lookup used for the skip
                // check above.
                items.Add(new EnumerationMember { Value = enumValue, Description = this.GetMultilanguageString(enumValue) });
            }

            // Return an array of the values
            return items.ToArray();
        }
    }
}
