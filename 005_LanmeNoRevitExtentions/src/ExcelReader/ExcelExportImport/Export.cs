/*
 * Exports a grid's data table to an Excel workbook (ClosedXML): a header row of the column names,
 * then a row each. Columns marked hidden (ExtendedProperties "Visible" false, as the element Id the
 * import reads back) are written and hidden in the sheet. A column "dgvc_<name>" that holds the
 * grid's cell gives the cell's background color to the value of <name> and is not written itself.
 * The workbook goes to a new file in the temp folder and is opened with the program the system
 * associates with .xlsx.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace LanmeNo.Revit.ExcelReader.ExcelExportImport
{
    public static class Export
    {
        public const string CellColumnPrefix = "dgvc_";

        public static void ExportToExcel(DataTable dataTable)
        {
            string fileName = Path.Combine(Path.GetTempPath(), "Export_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx");
            using (XLWorkbook workbook = new XLWorkbook())
            {
                WriteSheet(workbook.Worksheets.Add("Export"), dataTable);
                workbook.SaveAs(fileName);
            }
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        private static void WriteSheet(IXLWorksheet sheet, DataTable dataTable)
        {
            var columns = dataTable.Columns.Cast<DataColumn>().Where(c => !c.ColumnName.StartsWith(CellColumnPrefix)).ToList();
            for (int c = 0; c < columns.Count; c++)
            {
                sheet.Cell(1, c + 1).Value = columns[c].ColumnName;
                if (columns[c].ExtendedProperties["Visible"] is bool visible && !visible)
                {
                    sheet.Column(c + 1).Hide();
                }
            }
            int r = 2;
            foreach (DataRow row in dataTable.Rows)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    IXLCell cell = sheet.Cell(r, c + 1);
                    object value = row[columns[c]];
                    if (value is double || value is float || value is decimal || value is int || value is long || value is short)
                    {
                        cell.Value = Convert.ToDouble(value);
                    }
                    else
                    {
                        cell.Value = value == DBNull.Value ? "" : Convert.ToString(value);
                    }
                    string cellColumn = CellColumnPrefix + columns[c].ColumnName;
                    if (dataTable.Columns.Contains(cellColumn) && row[cellColumn] is DataGridViewCell gridCell && !gridCell.Style.BackColor.IsEmpty)
                    {
                        cell.Style.Fill.BackgroundColor = XLColor.FromColor(gridCell.Style.BackColor);
                    }
                }
                r++;
            }
            sheet.Row(1).Style.Font.Bold = true;
            sheet.Columns().AdjustToContents();
        }
    }
}
