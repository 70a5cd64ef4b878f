using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// Takes over how a browser builds its display table and binds it to the grid.
    /// </summary>
    public interface IDislapayDataTable
    {
        /// <summary>Binds the display table t to the grid; dataTable is the browser's full table.</summary>
        void ShowTmpTable(DataTable t, bool refreshDataNeeded, DataGridView dataGridView, List<string> groupFields, DataTable dataTable,
            ParameterDataManager parameterData, EventHandler dataSourceChanged, Dictionary<string, int> columnsWidths);

        /// <summary>The empty display table (its columns) for the browser's full table.</summary>
        DataTable GetTmpTable(DataTable dataTable, List<string> groupFields, List<string> visibleColumns);
    }
}
