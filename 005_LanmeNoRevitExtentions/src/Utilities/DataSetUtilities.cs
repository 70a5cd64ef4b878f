using System;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Helpers for DataTable/DataView work: the row-filter expressions the browsers and persistence
    /// classes build.
    /// </summary>
    public static class DataSetUtilities
    {
        /// <summary>
        /// A DataView RowFilter term that keeps the rows whose <paramref name="field"/> equals
        /// <paramref name="value"/>; a null or DBNull value keeps the rows where the field is empty.
        /// </summary>
        public static string GetString4RowFilter(string field, object value)
        {
            string column = "[" + field.Replace("\\", "\\\\").Replace("]", "\\]") + "]";
            if (value == null || value == DBNull.Value)
                return column + " IS NULL";
            return column + " = '" + Convert.ToString(value).Replace("'", "''") + "'";
        }
    }
}
