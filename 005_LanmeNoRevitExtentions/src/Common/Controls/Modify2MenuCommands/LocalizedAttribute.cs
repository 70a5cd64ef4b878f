/*
 * Captions an enum member: the ml code of its localized text and the text to show where the code
 * has no translation. Readers look the key up and fall back to the description.
 */
using System;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedAttribute : Attribute
    {
        public LocalizedAttribute(string key, string description)
        {
            Key = key;
            Description = description;
        }

        public string Key { get; }

        public string Description { get; }
    }
}
