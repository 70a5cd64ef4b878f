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
            string folder = Path.Combine(libraryLocation ?? string.Empty, GetLibraryName(displayUnit))
                .TrimEnd(Path.DirectorySeparatorChar);
            return withSeparator ? folder + Path.DirectorySeparatorChar : folder;
        }

        /// <summary>The library's folder name for the unit system.</summary>
        public static string GetLibraryName(DisplayUnit displayUnit) => displayUnit == DisplayUnit.METRIC ? "Metric" : "Imperial";

        /// <summary>
        /// Where the library the package names is installed: its location with environment variables
        /// expanded, as a full path (empty when the package names none).
        /// </summary>
        public static string GetInstalledLibraryLocation(string libraryLocation) =>
            string.IsNullOrEmpty(libraryLocation) ? string.Empty : Path.GetFullPath(System.Environment.ExpandEnvironmentVariables(libraryLocation));
    }
}
