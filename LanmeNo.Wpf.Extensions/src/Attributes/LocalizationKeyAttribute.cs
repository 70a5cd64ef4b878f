/*
 * Tags an enum member with the localization key of its caption and the text shown when the key
 * has no translation.
 */
using System;

namespace LanmeNo.Wpf.Extensions.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationKeyAttribute : Attribute
    {
        public LocalizationKeyAttribute(string key, string defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }

        public string Key { get; }

        public string DefaultValue { get; }
    }
}
