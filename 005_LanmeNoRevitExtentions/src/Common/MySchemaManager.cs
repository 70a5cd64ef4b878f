/*
 * Lists every schema that Revit's Schema.ListSchemas returns in a grid dialog and lets the user
 * delete the selected ones. ManageSchemas stores the document, fills a DataTable with one row per
 * schema and shows FormShowData. Once the form reports it has been shown, a Delete Schemas item is
 * added to its grid context menu. Clicking that item erases each selected schema and all its
 * entities in the stored document, looked up by the GUID column.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;
using LanmeNo.Revit.Extentions.Common.Forms;
using System;

namespace LanmeNo.Revit.Extentions.Common
{
    public class MySchemaManager
    {
        private Document _doc;
        public void ManageSchemas(Document doc)
        {
            // Stored first because the menu click handler later erases schemas in this document.
            _doc = doc;
            IList<Schema> schemas = Schema.ListSchemas();
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("SchemaName");
            dataTable.Columns.Add("Documentation");
            dataTable.Columns.Add("VendorId");
            dataTable.Columns.Add("WriteAccessLevel");
            dataTable.Columns.Add("GUID", typeof(Guid));

            foreach (Schema schema in schemas)
            {
                dataTable.Rows.Add(new object[] { schema.SchemaName, schema.Documentation, schema.VendorId, schema.WriteAccessLevel.ToString(), schema.GUID });
            }
            FormShowData frm = new FormShowData(dataTable.DefaultView, "Schema Manager", DataGridViewSelectionMode.FullRowSelect, null, null, null, -1, new System.Drawing.Size(550, 300), null);
            frm.InitGridContextMenuStrip(frm);
            // The delete item is added in the after-shown handler, so it appears only once the
            // form is on screen.
            frm.ShowDataAfterShown += CheckParametersValuesAll_ShowDataAfterShown;
            frm.ShowDialog();
            return;
        }
        private void CheckParametersValuesAll_ShowDataAfterShown(object sender, EventArgs e)
        {
            if (sender is FormShowData shownForm)
            {
                var miDeleteSchemas = new ToolStripMenuItem
                {
                    Name = "miDeleteSchemas",
                    Text = "Delete Schemas"
                };
                miDeleteSchemas.Click += miDeleteSchemas_Click;
                shownForm.GridContextMenuStrip.Items.Add(miDeleteSchemas);
            }
        }
        private void miDeleteSchemas_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem tsmi)
            {
                // Walks from the menu item to its strip, then to the control the menu was opened
                // on, then to that control's form. A null at any step means nothing is deleted.
                FormShowData formShowData = (tsmi.GetCurrentParent() as ContextMenuStrip)?.SourceControl?.FindForm() as FormShowData;
                if (formShowData != null)
                {
                    foreach (DataGridViewRow data_row in formShowData.dataGrid.SelectedRows)
                    {
                        SchemaUtils.EraseSchemaAndAllEntities(data_row.Cells["GUID"].Value.ToString(), _doc);
                    }
                }
            }
        }
    }
}
