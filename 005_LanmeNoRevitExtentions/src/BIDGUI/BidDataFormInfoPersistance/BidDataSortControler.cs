/*
 * Describes a DataGridView for layout storage, writing to a fixed XML file name. Every visible
 * column becomes a field with its name and header text. The columns of the selected cells become
 * the chosen fields.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.SerializationUtils;
using Ac.Mui;
using System.Xml.Serialization;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    public class BidDataSortControler : Common.Controls.ElementInfoControler
    {
        DataGridView _dataGridView;
        public BidDataSortControler()
        {
        }
        /// <summary>
        /// Only this constructor sets the grid, and GetFilter reads it, so GetFilter needs an
        /// instance built this way.
        /// </summary>
        public BidDataSortControler(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
        }
        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = new ElementFilter();
            filter.Fields = new List<Field>();

            filter.SerializationName = "_BidDataSortControler.xml";

            foreach (DataGridViewColumn column in _dataGridView.Columns)
            {
                if (column.Visible)
                {
                    Field f = new Field();
                    f.Name= column.Name;
                    f.Caption = column.HeaderText;
                    filter.Fields.Add(f);
                }
            }

            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Groups = new List<string>();

            // A column is listed once however many of its cells are selected, in the order
            // SelectedCells returns them. Groups stay empty and Indexes stays null.
            foreach (DataGridViewCell cell in _dataGridView.SelectedCells)
            {
                if (!filterSelected.Fields.Contains(cell.OwningColumn.Name))
                {
                    filterSelected.Fields.Add(cell.OwningColumn.Name);
                }
            }
        }
    }
}
