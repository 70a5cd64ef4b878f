using Autodesk.Revit.DB;
using System;

namespace LanmeNo.ElementUtils.ElementNameUtils
{
    /// <summary>
    /// Static class containing helper methods for working with Revit element names
    /// </summary>
    public static class RevitElementNameUtils
    {

        /// <summary>
        /// Array of characters that are not valid for Revit element names.
        /// </summary>
        public static readonly char[] InvalidRevitElementNameCharacters = new char[]
        {
            '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '\'', '~'
        };

        /// <summary>
        /// Checks if a given name contains any invalid characters for Revit element names.
        /// </summary>
        /// <param name="name">The name to be checked.</param>
        /// <returns>True if the name contains any invalid character, false otherwise.</returns>
        public static bool IsContainingInvalidRevitNameCharacters(string name)
        {
            return name?.IndexOfAny(InvalidRevitElementNameCharacters) >= 0;
        }
    }
}
