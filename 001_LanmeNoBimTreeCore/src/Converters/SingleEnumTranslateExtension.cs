/*
 * Turns a collection into a list of EnumerationMember items for display. Each item becomes the
 * Value, and its Description comes from the supplied translate function, or from the item's
 * ToString when none is given. Null and unset inputs are returned unchanged. The conversion runs
 * one way only, so ConvertBack throws.
 */
using System.Collections.Generic;
using System;
using System.Windows.Markup;
using LanmeNo.Wpf.Extensions.Enums;
using System.Windows;
using System.Windows.Data;
using System.Collections;
using System.Globalization;

namespace LanmeNo.BimTreeCore.Converters
{
    public class SingleEnumTranslateExtension : MarkupExtension, IValueConverter
    {
        private Func<object, string> _translate;

        private SingleEnumTranslateExtension()
        {
        }
        public SingleEnumTranslateExtension(Func<object, string> translate)
        {
            _translate = translate;
        }

        // Assume we are receiving an enum
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null && !ReferenceEquals(value, DependencyProperty.UnsetValue))
                {
                    IEnumerable enumerables =  value as IEnumerable;
                    var enumeration = new List<EnumerationMember>();
                    // A value that is not enumerable makes the cast yield null, so the loop throws
                    // and the catch returns the original value.
                    foreach (var item in enumerables)
                    {
                        enumeration.Add(new EnumerationMember { Description = _translate != null ? _translate(item) : item.ToString(), Value = item });
                    }
                    return enumeration;
                }
            }
            catch (Exception e)
            {

            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
