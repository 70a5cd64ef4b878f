/*
 * The text an enum value is shown with, asked of the value itself (value.GetMultilanguageString()):
 * its Description, else its localized caption (LocalizationKey), else its name, as EnumHellper
 * gives it.
 */
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public static class EnumMultilanguageExtensions
    {
        public static string GetMultilanguageString(this Enum value) => value.GetDescription();
    }
}
