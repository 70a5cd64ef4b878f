/*
 * Supplies localized strings to WPF in two ways. As a XAML markup extension, it looks up Key once
 * and appends Postfix. As a one-way value converter, it uses the bound value as the lookup key.
 * Both paths call Ac.Mui Localization, optionally with a fallback string passed alongside the key.
 */
using System;
using System.Text;
using Ac.Mui;

namespace LanmeNo.CncUtils.View.Converters
{
    public class TranslateExtension : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        private string _key;

        [System.Windows.Markup.ConstructorArgumentAttribute("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
        /// <summary>
        /// Starts as an empty string so that ProvideValue can append it without a null check.
        /// </summary>
        private string _postfix = "";
        private string _defaultValue;

        public TranslateExtension()
        {
        }
        public TranslateExtension(string key, string defaultValue)
        {
            this._key = key;
            _defaultValue = defaultValue;

        }
        [System.Windows.Markup.ConstructorArgumentAttribute("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        [System.Windows.Markup.ConstructorArgumentAttribute("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null DefaultValue selects the one-argument lookup; otherwise the default is passed
            // as the fallback.
            if (_defaultValue != null)
                return Localization.GetString(_key, _defaultValue) + _postfix;
            return Localization.GetString(_key) + _postfix;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null bound value yields null instead of a lookup. The converter parameter fills
            // the same second argument that DefaultValue fills in ProvideValue.
            if (value == null)
                return null;
            if (parameter == null)
                return Localization.GetString(value.ToString());
            return Localization.GetString(value.ToString(), parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
