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

        /// <summary>
        /// The text made safe to stand inside a quoted literal of a DataView/DataTable filter:
        /// each single quote is doubled, so O'Neil gives O''Neil.
        /// </summary>
        public static string SqlEncode(this string text) => text?.Replace("'", "''");

        /// <summary>
        /// An empty table of filter terms, one row a (Name, Value) pair: the column filtered on and
        /// the value it must have.
        /// </summary>
        public static DataTable createFilterTable()
        {
            DataTable table = new DataTable("Filter");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Value", typeof(string));
            return table;
        }

        /// <summary>The DataView Sort expression for the fields, in order: "[A], [B]".</summary>
        public static string GetSortString4DataView(List<string> fields)
        {
            return string.Join(", ", fields.Select(f => "[" + f.Replace("]", "\\]") + "]"));
        }

        /// <summary>
        /// Copies each source row's <paramref name="sourceColumn"/> into <paramref name="targetColumn"/> of the
        /// target rows with the same <paramref name="keyColumn"/> value (the two tables hold paired rows). With
        /// digits of 0 or more a double is rounded to that many decimals; -1 copies it as it is.
        /// </summary>
        public static void UpdateAllDoubleRows(ref DataTable source, ref DataTable target, string keyColumn, string sourceColumn, string targetColumn, int digits)
        {
            foreach (DataRow row in source.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row[keyColumn] == DBNull.Value)
                    continue;
                object value = row[sourceColumn];
                if (digits >= 0 && value is double d)
                    value = Math.Round(d, digits);
                foreach (DataRowView paired in new DataView(target, "[" + keyColumn + "]=" + Convert.ToString(row[keyColumn], System.Globalization.CultureInfo.InvariantCulture), "", DataViewRowState.CurrentRows))
                    paired[targetColumn] = value;
            }
        }

        /// <summary>
        /// Relates parentColumn of parentTable to childColumn of childTable under relationName; the
        /// relation's foreign key constraint on the child table carries the same name.
        /// </summary>
        public static void AddRelation(ref DataSet dataSet, string relationName, string parentTable, string parentColumn, string childTable, string childColumn) =>
            dataSet.Relations.Add(relationName, dataSet.Tables[parentTable].Columns[parentColumn], dataSet.Tables[childTable].Columns[childColumn]);

        /// <summary>The value as text; defaultValue when it is null or DBNull.</summary>
        public static string GetStringValue(object value, string defaultValue) =>
            value == null || value == DBNull.Value ? defaultValue : value.ToString();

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
