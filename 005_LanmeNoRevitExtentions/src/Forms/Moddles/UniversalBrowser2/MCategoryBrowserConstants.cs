/*
 * Holds two shared, reassignable column-name strings, Title and HashCode, as static fields.
 */
using System;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    public class MCategoryBrowserConstants
    {
        public static string ColumnName_Title = "Title";
        public static string ColumnName_HashCode = "HashCode";
    }
}
