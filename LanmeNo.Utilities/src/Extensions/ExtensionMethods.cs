using System;
using System.Data;
using System.Linq;

namespace LanmeNo.Utilities.Extensions
{
    public static class ExtensionMethods
    {
        /// <summary>True when the table has a column of that name, compared with or without case.</summary>
        public static bool Contains(this DataColumnCollection columns, string columnName, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return columnName != null && columns.Cast<DataColumn>().Any(c => string.Equals(c.ColumnName, columnName, comparison));
        }
    }
}
