/*
 * Holds the grid column names Title and HashCode as shared static strings.
 */
namespace LanmeNo.Revit.Extentions.Forms
{
    public class MCategoryBrowserConstants
    {
        public static string ColumnName_Title = "Title";
        public static string ColumnName_HashCode = "HashCode";
    }
}
