/*
 * Files the add-in keeps for all users of the machine (formula definitions, normative documents),
 * in its folder under the common program data.
 */
using LanmeNo.Utilities;
using System;
using System.IO;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public static class ProgramData
    {
        /// <summary>The path of a file in the add-in's program data folder; a rooted path is taken as it is.</summary>
        public static string GetFullPath(string fileName) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LanmeNo", fileName);

        /// <summary>Opens a file of the program data folder with the program the system associates with it.</summary>
        public static void OpenFile(string fileName) => InputOutputUtilities.RunFile(GetFullPath(fileName));
    }
}
