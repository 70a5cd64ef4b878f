/*
 * The sill layouts (OpeningSillType) offered for openings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class OpeningSillTypeUtils
    {
        public static List<OpeningSillType> GetOpeningSillTypes() =>
            Enum.GetValues(typeof(OpeningSillType)).Cast<OpeningSillType>().ToList();

        /// <summary>Every coded sill layout is offered; the custom sill type is made as a custom join, not chosen here.</summary>
        public static bool IsConfigurationAllowed(OpeningSillType sillType) => sillType != OpeningSillType.CustomSillType;
    }
}
