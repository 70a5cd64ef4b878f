/*
 * Tags an enum member with the localization key of its caption and the text shown when the key
 * has no translation, and optionally the key and text of its tool tip.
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

        public LocalizationKeyAttribute(string key, string defaultValue, string toolTipKey, string toolTipDefaultValue) : this(key, defaultValue)
        {
            ToolTipKey = toolTipKey;
            ToolTipDefaultValue = toolTipDefaultValue;
        }

        public string Key { get; }

        public string DefaultValue { get; }

        public string ToolTipKey { get; }

        public string ToolTipDefaultValue { get; }
    }
}
