/*
 * Handlers for grids that list elements: when the selected rows of a logger grid
 * (LoggerByDataTable) change, the elements logged with them are selected in the model.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Common.EventHandlers
{
    public static class DataGridViewSelectionChangedEvents
    {
        /// <summary>
        /// Collects the elements logged in every selected row, from whichever of the element,
        /// element-array and element-list columns the table has, and selects all of them in the
        /// model; rows not bound to a DataRowView add nothing.
        /// </summary>
        public static void LoggerDataGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Any exception is swallowed, so a failed read or selection never reaches whatever
            // raised the grid event.
            try
            {
                if (sender is not DataGridView grid)
                    return;
                List<Element> elements = new List<Element>();
                foreach (DataGridViewRow row in grid.SelectedRows)
                {
                    if (row.DataBoundItem is not DataRowView rowView)
                        continue;
                    DataColumnCollection columns = rowView.Row.Table.Columns;
                    // Contains is checked first because indexing a row view by a column it lacks
                    // throws; a cell holding DBNull or another type fails the pattern match and is
                    // skipped.
                    if (columns.Contains(LoggerByDataTable.ColumnName_ElementObject) && rowView[LoggerByDataTable.ColumnName_ElementObject] is Element element)
                        elements.Add(element);
                    if (columns.Contains(LoggerByDataTable.ColumnName_ElementArray) && rowView[LoggerByDataTable.ColumnName_ElementArray] is Element[] array)
                        elements.AddRange(array);
                    if (columns.Contains(LoggerByDataTable.ColumnName_ElementList) && rowView[LoggerByDataTable.ColumnName_ElementList] is List<Element> list)
                        elements.AddRange(list);
                }
                // Null entries from arrays or lists are dropped here, before the Id projection
                // below reads them.
                elements.RemoveAll(x => x == null);
                // With nothing collected, the model's current selection is left as it was rather
                // than cleared.
                if (elements.Count > 0)
                {
                    // The UIDocument is taken from the first element's document, and every
                    // collected id is handed to its selection in one call.
                    new UIDocument(elements[0].Document).Selection.SetElementIds(elements.Select(x => x.Id).ToList());
                }
            }
            catch
            {
            }
        }
    }
}
