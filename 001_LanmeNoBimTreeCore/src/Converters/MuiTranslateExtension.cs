/*
 * Resolves a localized string once, when the XAML is loaded: Key is looked up through
 * Localization.GetString and Postfix is appended. When DefaultValue is set it goes to the
 * two-argument lookup as the fallback; otherwise the single-argument overload is used. Postfix
 * starts as an empty string, so it adds nothing when it is not given.
 */
using Ac.Mui;
using System.ComponentModel;
using System.Windows.Markup;
using System;

namespace LanmeNo.BimTreeCore.Converters
{
    public class MuiTranslateExtension : MarkupExtension
    {
        private string _key;

        private string _defaultValue;

        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get => _defaultValue;
            set => _defaultValue = value;
        }

        private string _postfix = "";
        
        public MuiTranslateExtension()
        {
        }

        public MuiTranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key
        {
            get => _key;
            set => _key = value;
        }
        
        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get => _postfix;
            set => _postfix = value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if(_defaultValue != null)
                return Localization.GetString(_key, _defaultValue) + _postfix;
            
            return Localization.GetString(_key) + _postfix;
        }
    }
}
