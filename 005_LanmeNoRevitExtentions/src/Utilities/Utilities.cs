using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>Small helpers the commands share.</summary>
    public static class Utilities
    {
        /// <summary>
        /// The name a built-in category shows in the document; Revit's label for it where the
        /// document has no such category.
        /// </summary>
        public static string GetLabelFor(Document document, BuiltInCategory category)
        {
            Category cat = null;
            try
            {
                cat = document == null ? null : Category.GetCategory(document, category);
            }
            catch
            {
            }
            return cat != null ? cat.Name : LabelUtils.GetLabelFor(category);
        }

        /// <summary>
        /// A browser's SortDataEvent handler: copies the source rows into the temporary table
        /// ordered by the sort fields, numbers by value (so 9 comes before 10) and other text
        /// alphabetically, and maps each copy to its source row.
        /// </summary>
        public static void SortDataNumeric(object sender, BidBrowserSortDataEventArgs e)
        {
            List<string> fields = (e.Fields ?? new List<string>()).Where(f => e.Source.Columns.Contains(f)).ToList();
            // OrderBy is stable: rows that compare equal keep their source order.
            List<DataRow> rows = e.Source.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                .OrderBy(r => r, Comparer<DataRow>.Create((a, b) => fields.Select(f => CompareValues(a[f], b[f])).FirstOrDefault(c => c != 0)))
                .ToList();
            foreach (DataRow row in rows)
            {
                DataRow copy = e.Temporary.NewRow();
                foreach (DataColumn column in e.Temporary.Columns)
                {
                    if (e.Source.Columns.Contains(column.ColumnName))
                    {
                        copy[column.ColumnName] = row[column.ColumnName];
                    }
                }
                e.Temporary.Rows.Add(copy);
                e.NewOldRows[copy] = row;
            }
        }

        /// <summary>
        /// Orders two cell values: empty ones first, two numbers by value, a number before text,
        /// two texts alphabetically (ignoring case).
        /// </summary>
        public static int CompareValues(object a, object b)
        {
            string x = a == null || a is DBNull ? "" : a.ToString();
            string y = b == null || b is DBNull ? "" : b.ToString();
            if (x.Length == 0 || y.Length == 0)
            {
                return (x.Length == 0 ? 0 : 1) - (y.Length == 0 ? 0 : 1);
            }
            bool xIsNumber = TryParseNumber(x, out double dx);
            bool yIsNumber = TryParseNumber(y, out double dy);
            if (xIsNumber && yIsNumber)
            {
                return dx.CompareTo(dy);
            }
            if (xIsNumber != yIsNumber)
            {
                return xIsNumber ? -1 : 1;
            }
            return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
        }

        private static bool TryParseNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// The browser's row filter becomes the node's tree path, as SortFilterController2 works it
        /// out; with clearSelect the grid's selection is cleared too.
        /// </summary>
        public static void SetRowFilter(ElementBrowserModify2 elementBrowser, TreeNode node, bool clearSelect)
        {
            new SortFilterController2(null).SetRowFilter(elementBrowser.bidBrowser, node);
            if (clearSelect)
            {
                elementBrowser.bidBrowser.dataGridView.ClearSelection();
            }
        }
    }
}
