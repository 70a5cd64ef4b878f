using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Shows the boundary segments of the selected rooms (the RoomCurves table RoomWalls fills),
    /// one row a segment. Columns holding Revit objects stay hidden. A double click on a row
    /// selects its room in Revit. (selectionIds, the selection the table was built from, is not
    /// needed to show it.)
    /// </summary>
    public class FormShowRoomsData : System.Windows.Forms.Form
    {
        private readonly DataTable _roomCurves;
        private readonly UIApplication _uiApp;
        private readonly DataGridView _grid;

        /// <summary>Set by a modeless host: changes made from here need a transaction of their own. This view changes nothing.</summary>
        public bool initTransaction4Modless;

        public FormShowRoomsData(DataTable roomCurves, DataTable selectionIds, UIApplication uiApp, string configurationName)
        {
            _roomCurves = roomCurves;
            _uiApp = uiApp;
            Name = configurationName;
            Text = Ac.Mui.Localization.GetString("menuItemShowRoomsData");
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                DataSource = roomCurves,
            };
            _grid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in _grid.Columns)
                {
                    column.Visible = column.ValueType == null || column.ValueType.IsPrimitive || column.ValueType == typeof(string) || column.ValueType == typeof(decimal);
                }
            };
            _grid.CellDoubleClick += Grid_CellDoubleClick;
            Controls.Add(_grid);
            ClientSize = new Size(800, 500);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || !(_grid.Rows[e.RowIndex].DataBoundItem is DataRowView row) || !_roomCurves.Columns.Contains("RoomElement"))
            {
                return;
            }
            if (row["RoomElement"] is Element room && _uiApp?.ActiveUIDocument != null)
            {
                _uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { room.Id });
            }
        }
    }
}
