/*
 * Supplies a XAML property with a translated string by passing the key, plus an optional fallback
 * text, to Ac.Mui.Localization.GetString, then appending the postfix and optionally upper-casing
 * the result. ProvideValue returns a plain string, so the text is fixed once the markup is
 * evaluated.
 */
using System;
using System.Windows.Markup;

namespace LanmeNo.SmartBrowser.Mui.Converters
{
    public class TranslateExtension : MarkupExtension
    {
        private string _key;
        private string _defaultValue;
        [ConstructorArgument("defaultValue")]

        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Starts empty so the concatenation in ProvideValue adds nothing when no postfix is set.
        /// </summary>
        private string _postfix = "";

        public TranslateExtension()
        {

        }

        public TranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }

        public bool ToUpper { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null DefaultValue selects the one-argument GetString overload. For example, Key
            // "Save" with Postfix ":" yields the lookup result followed by ":".
            var value = _defaultValue == null ? Ac.Mui.Localization.GetString(_key) + _postfix : Ac.Mui.Localization.GetString(_key, _defaultValue) + _postfix;
            if (ToUpper)
            {
                // Applied after the postfix, so the postfix is upper-cased too, using the current
                // culture's casing rules.
                value = value.ToUpper();
            }
            return value;
        }
    }
}
