/*
 * Reads an Excel workbook the user picks into a data table of the grid's columns: the first sheet's
 * first row names the columns, each further row becomes a table row. Cells go to the table's
 * column of the same name (as text, or converted to the column's type); sheet columns the table
 * lacks are ignored, and an empty cell leaves its value empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace LanmeNo.Revit.ExcelReader.ExcelExportImport
{
    public static class Import
    {
        public static void ImportFromExcel(ref DataTable dataTable)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Excel (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ReadWorkbook(dialog.FileName, dataTable);
                }
            }
        }

        /// <summary>Adds the first sheet's rows to the table, matched to its columns by the header row.</summary>
        public static void ReadWorkbook(string path, DataTable dataTable)
        {
            using (XLWorkbook workbook = new XLWorkbook(path))
            {
                IXLRange range = workbook.Worksheets.First().RangeUsed();
                if (range == null)
                {
                    return;
                }
                var header = range.FirstRow().Cells().Select(c => c.GetFormattedString()).ToList();
                foreach (IXLRangeRow sheetRow in range.Rows().Skip(1))
                {
                    DataRow row = dataTable.NewRow();
                    for (int c = 0; c < header.Count; c++)
                    {
                        if (!dataTable.Columns.Contains(header[c]))
                        {
                            continue;
                        }
                        DataColumn column = dataTable.Columns[header[c]];
                        string text = sheetRow.Cell(c + 1).GetFormattedString();
                        if (!string.IsNullOrEmpty(text))
                        {
                            row[column] = column.DataType == typeof(string) || column.DataType == typeof(object)
                                ? text
                                : Convert.ChangeType(text, column.DataType, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    dataTable.Rows.Add(row);
                }
            }
        }
    }
}
