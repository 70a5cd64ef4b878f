namespace LanmeNo.Revit.Extentions.Utilities
{
    public static class StringSqlExtensions
    {
        /// <summary>
        /// The text made safe to stand inside a quoted literal of a DataView/DataTable filter:
        /// each single quote is doubled, so O'Neil gives O''Neil.
        /// </summary>
        public static string SqlEncode(this string text) => text?.Replace("'", "''");
    }
}
