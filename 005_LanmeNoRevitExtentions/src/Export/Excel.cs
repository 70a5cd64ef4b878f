/*
 * Exports what a grid shows to an Excel workbook: the visible columns in display order with
 * their header texts, then the visible rows (numbers stay numbers, the rest is the shown text).
 * The workbook is written to a new file in the temp folder and opened with the program the
 * system associates with .xlsx.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ClosedXML.Excel;

namespace LanmeNo.Revit.Extentions.Export
{
    public static class Excel
    {
        public static void ExportToExcel(DataGridView dataGridView)
        {
            string fileName = Path.Combine(Path.GetTempPath(), "Export_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add("Export");
                var columns = dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.Cell(1, c + 1).Value = columns[c].HeaderText;
                }

                int r = 2;
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if (!row.Visible || row.IsNewRow)
                    {
                        continue;
                    }
                    for (int c = 0; c < columns.Count; c++)
                    {
                        DataGridViewCell cell = row.Cells[columns[c].Index];
                        object value = cell.Value;
                        if (value is double || value is float || value is decimal || value is int || value is long || value is short)
                        {
                            sheet.Cell(r, c + 1).Value = Convert.ToDouble(value);
                        }
                        else
                        {
                            sheet.Cell(r, c + 1).Value = Convert.ToString(cell.FormattedValue);
                        }
                    }
                    r++;
                }

                sheet.Row(1).Style.Font.Bold = true;
                sheet.Columns().AdjustToContents();
                workbook.SaveAs(fileName);
            }

            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }
    }
}
