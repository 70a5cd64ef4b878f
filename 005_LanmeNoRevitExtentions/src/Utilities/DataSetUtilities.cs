using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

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

        /// <summary>The DataView Sort expression for the fields, in order: "[A], [B]".</summary>
        public static string GetSortString4DataView(List<string> fields)
        {
            return string.Join(", ", fields.Select(f => "[" + f.Replace("]", "\\]") + "]"));
        }

        /// <summary>The row's value of the column as a bool; false when the column is missing, empty or not a bool.</summary>
        public static bool GetValueBool(this DataRow row, string column)
        {
            if (row == null || !row.Table.Columns.Contains(column))
                return false;
            object value = row[column];
            if (value is bool b)
                return b;
            return value != null && value != DBNull.Value && bool.TryParse(value.ToString(), out bool parsed) && parsed;
        }
    }
}
