using System.Collections.Generic;
using System.Windows.Forms;

namespace LanmeNo.Utilities.Extensions
{
    public static class DataGridViewExtensions
    {
        /// <summary>The rows holding a selected cell (or selected as a whole), each once, in grid order.</summary>
        public static List<DataGridViewRow> GetSelectedRows(this DataGridView dataGridView) => DgvUtils.GetSelectedRows(dataGridView);

        /// <summary>See DgvUtils.SetAutoColumnWidths.</summary>
        public static void SetAutoColumnWidths(this DataGridView dataGridView, Dictionary<string, int> columnWidths, int padding, bool includeHeaders) =>
            DgvUtils.SetAutoColumnWidths(dataGridView, columnWidths, padding, includeHeaders);
    }
}
