using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Interfaces;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The display of the interference (openings) browser. Its display table keeps, beside the
    /// grouping and visible columns, the columns that tie a row to its element (UNIQUE_ID and the
    /// hidden element columns), so related rows can be found from the rows shown; the grid hides
    /// them. It binds every time it is asked.
    /// </summary>
    public class ShowDataTableOpenings : IDislapayDataTable
    {
        private static readonly string[] KeyColumns = { "UNIQUE_ID", ElementsToDataTable.ElementColumnName, ElementsToDataTable.ParametersColumnName };

        public DataTable GetTmpTable(DataTable dataTable, List<string> groupFields, List<string> visibleColumns)
        {
            var tmpTable = new DataTable();
            foreach (string field in groupFields ?? new List<string>())
            {
                if (dataTable.Columns.Contains(field) && !tmpTable.Columns.Contains(field))
                {
                    tmpTable.Columns.Add(field, dataTable.Columns[field].DataType).ReadOnly = true;
                }
            }
            IEnumerable<string> columns = visibleColumns ?? dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName);
            foreach (string column in columns.Concat(KeyColumns))
            {
                if (dataTable.Columns.Contains(column) && !tmpTable.Columns.Contains(column))
                {
                    tmpTable.Columns.Add(column, dataTable.Columns[column].DataType);
                }
            }
            return tmpTable;
        }

        public void ShowTmpTable(DataTable t, bool refreshDataNeeded, DataGridView dataGridView, List<string> groupFields, DataTable dataTable,
            ParameterDataManager parameterData, EventHandler dataSourceChanged, Dictionary<string, int> columnsWidths)
        {
            dataGridView.DataSource = null;
            dataGridView.DataSource = t;
            foreach (string column in KeyColumns.Where(c => dataGridView.Columns.Contains(c)))
            {
                dataGridView.Columns[column].Visible = false;
            }
            parameterData?.SetToolTips(ref dataGridView);
            foreach (string field in (groupFields ?? new List<string>()).Where(f => dataGridView.Columns.Contains(f)))
            {
                dataGridView.Columns[field].DefaultCellStyle.BackColor = GlobalColorValues.GroupingParameter;
            }
            dataSourceChanged?.Invoke(dataGridView, EventArgs.Empty);
        }
    }
}
