using System.IO;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// The installed family library keeps one folder per unit system.
    /// </summary>
    public static class LibraryUtilities
    {
        /// <summary>
        /// The folder of the library for the unit system, ending with a separator so file names can
        /// be appended (without one when withSeparator is false).
        /// </summary>
        public static string GetLibraryLocation(DisplayUnit displayUnit, string libraryLocation, bool withSeparator = true)
        {
            string folder = Path.Combine(libraryLocation ?? string.Empty, displayUnit == DisplayUnit.METRIC ? "Metric" : "Imperial")
                .TrimEnd(Path.DirectorySeparatorChar);
            return withSeparator ? folder + Path.DirectorySeparatorChar : folder;
        }
    }
}
