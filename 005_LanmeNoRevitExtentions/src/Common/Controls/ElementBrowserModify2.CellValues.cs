/*
 * Cell-level behaviour for the element browser grid: colouring and locking cells, writing edited
 * cell values back to Revit parameters, keeping the remembered parameter list and schedulable
 * fields current, and copying one parameter's values into another. Formatting greys out and locks
 * cells that the row's element cannot edit, and colours columns whose parameter is missing from
 * `_schedulableFields` or is listed as not filterable. Each edit and copy writes to the Revit
 * element, inside the code's own transaction when the form is modeless. Adding a parameter to
 * `allParameters` always refreshes `_schedulableFields` inside a transaction that is then rolled
 * back. After the copy command changes the elements, it calls `RefreshDataLIGHT` to update the
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Migrate2013.Schedules;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        #region DataGridView_CellFormattingSchedule

        /// <summary>
        /// Runs for every painted cell, so it only recolours and locks cells; any exception, such
        /// as a missing hidden column or a failed cast, is swallowed and the cell keeps its default
        /// style.
        /// </summary>
        public void DataGridView_CellFormattingSchedule(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                DataGridView dataGrid = (DataGridView)sender;

                // The hidden column holds the names of the parameters that this row's element has;
                // a column whose name is not in the set cannot be edited for this row.
                HashSet<string> ZALTEZAElementHIDParameters = (HashSet<string>)dataGrid.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;

                ElementInfoCS ZALTEZAElementHid = (ElementInfoCS)dataGrid.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;

                // A cell is locked when the element lacks that parameter or the whole element is
                // read-only, e.g. a row whose `ElementInfoCS.ReadOnly` is true gets every editable
                // column greyed.
                if (!ZALTEZAElementHIDParameters.Contains(dataGrid.Columns[e.ColumnIndex].Name) || ZALTEZAElementHid.ReadOnly)
                {
                    // Columns already read-only keep their own style; only cells that could
                    // otherwise be typed into are greyed and individually set read-only.
                    if (!dataGrid.Columns[e.ColumnIndex].ReadOnly)
                    {
                        e.CellStyle.BackColor = System.Drawing.Color.LightGray;

                        dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                        
                    }
                }

                try
                {
                    // Grouping columns are checked first, against `groupingParameters`, before the
                    // general check over the selected parameters below.
                    if (bidBrowser.GroupFields.Contains(dataGrid.Columns[e.ColumnIndex].Name))
                    {
                        try
                        {
                            foreach (KeyValuePair<string, ParameterInfo> kvp in groupingParameters)
                            {
                                if (kvp.Value.Name == dataGrid.Columns[e.ColumnIndex].Name)
                                {
                                    // Parameter ids are compared as numbers through `IntOrLong`;
                                    // fields with an invalid parameter id are ignored, so a
                                    // grouping parameter with no matching schedulable field gets
                                    // the not-schedulable colour.
                                    if (!_schedulableFields.Any(x => x.ParameterId != ElementId.InvalidElementId && x.ParameterId.IntOrLong() == kvp.Value.ParameterId))
                                    {
                                        e.CellStyle.BackColor = notSchedulableFieldColor;
                                        // Returning here means the first matching rule decides the
                                        // colour and later checks are not applied.
                                        return;
                                    }

                                    // A parameter that is schedulable but listed in
                                    // `ScheduleNoFiltersparameters` gets its own colour to show it
                                    // cannot be used as a schedule filter.
                                    if (GlobalConstantsBid.ScheduleNoFiltersparameters.Contains(kvp.Value.ParameterId))
                                    {
                                        e.CellStyle.BackColor = GlobalColorValues.NotFilterableSchedulaleFieldColor;
                                        return;
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }


                    // Applies the same schedulable-field test to every selected parameter, not
                    // only grouping ones; the inner `if` runs only for the parameter whose name
                    // matches the column.
                    foreach (ParameterInfo parInfo in SelectedParametersInfoList)
                    {
                        if (parInfo.Name == dataGrid.Columns[e.ColumnIndex].Name)
                        if (!_schedulableFields.Any(x => x.ParameterId != ElementId.InvalidElementId && x.ParameterId.IntOrLong() == parInfo.ParameterId))
                        {
                            e.CellStyle.BackColor = notSchedulableFieldColor;
                            return;
                        }
                    }
                }
                catch
                {
                    
                }



            }
            catch
            {

            }

        }

        #endregion

        #region AddToAllParametersIfNeeded
        /// <summary>
        /// добавляем в все запомненные параметры новый параметр
        /// </summary>
        /// <param name="parameterName"></param>
        public void AddToAllParametersIfNeeded(string parameterName, List<Element> elements)
        {
            // `allParameters` is keyed by parameter name, so a name already present is left
            // unchanged and the first `ParameterInfo` stored for it stays.
            if (!allParameters.Any(x => x.Key == parameterName))
            {
                // With an empty element list nothing is added, but the schedulable fields are
                // still refreshed below.
                if (elements.Count != 0)
                {
                    // The parameter is looked up on the first element only and taken as
                    // representative for all the elements passed in.
                    Parameter param = elements[0].GetParameter(parameterName);
                    if (param != null)
                    {
                        ParameterInfo parInfo = new ParameterInfo(param, true);
                        allParameters.Add(parameterName, parInfo);
                    }
                }
            }

            // Refreshes the schedulable fields so that a newly added parameter is coloured
            // correctly in `DataGridView_CellFormattingSchedule`.
            RefreshSchedulableFieldsIfNeeded();
        }

        public void AddToAllParametersIfNeeded(ParameterInfo parameterInfo)
        {
            if (!allParameters.Any(x => x.Key == parameterInfo.Name))
            { 
                allParameters.Add(parameterInfo.Name, parameterInfo);
            }

            // Refreshes even when the name was already present.
            RefreshSchedulableFieldsIfNeeded();
        }


        /// <summary>
        /// Reloads `_schedulableFields` for the current category selection, but only if it was
        /// loaded before; every failure is swallowed and leaves the previous list in place.
        /// </summary>
        private void RefreshSchedulableFieldsIfNeeded()
        {
            try
            {
                if (_schedulableFields != null)
                {
                    Transaction transactionForRefreshSchedulableFields = null;

                    try
                    {
                        // Starts and commits an empty transaction, then starts the same object
                        // again, so that a transaction is open while the fields are gathered and
                        // the rollback below can discard any change made during that work.
                        transactionForRefreshSchedulableFields = new Transaction(uiApp.ActiveUIDocument.Document, "rollback");
                        transactionForRefreshSchedulableFields.Start();
                        transactionForRefreshSchedulableFields.Commit();
                        transactionForRefreshSchedulableFields.Start();
                    }
                    catch
                    {

                    }

                    try
                    {
                        // With several selected categories, `InvalidElementId` is passed instead
                        // of a single category id.
                        if (SelectedCategories.Count > 1)
                        {
                            _schedulableFields = ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document,
                                ElementId.InvalidElementId);
                        }
                        else
                        {
                            // If `SelectedCategories` is empty, `First()` throws, the exception is
                            // swallowed and `_schedulableFields` keeps its old value.
                            _schedulableFields = ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document,
                                SelectedCategories.First().Id);
                        }
                    }
                    catch
                    {
                    }


                    try
                    {
                        // Undoes whatever the field lookup changed; if the transaction was never
                        // created, the call throws and is ignored.
                        transactionForRefreshSchedulableFields.RollBack();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {

            }

        }
        #endregion



        /// <summary>
        /// для DataGridView.CellValueChanged
        /// </summary>

        public void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // If `FindForm` returns null, the property access throws and the catch below runs the
            // task directly.
            try
            {
                if (!this.FindForm().Modal)
                {
                    // For a modeless form, the write goes through `TaskExecutor` rather than
                    // running inline in the event handler.
                    TaskExecutor.ExecuteTaskModalOrModless(() => DataGridView_CellValueChangedTask(sender, e));
                }
                else
                {
                    DataGridView_CellValueChangedTask(sender, e);
                }
            }
            catch
            {
                DataGridView_CellValueChangedTask(sender, e);
            }
        }

        public void DataGridView_CellValueChangedTask(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index, e.g. -1 for the header row, carries no element to write to.
            if (e.RowIndex < 0)
            {
                return;
            }
            DataGridViewRow row = null;

            try
            {
                // The row is re-read from `bidBrowser.DataGridView` rather than taken from
                // `sender`; an index out of range leaves `row` null and ends the method.
                row = bidBrowser.DataGridView.Rows[e.RowIndex];
            }
            catch
            { }

            if (row == null)
            {
                return;
            }


            // Every row carries its element in the hidden `ZALTEZAElementHid` column; read-only
            // elements are never written.
            ElementInfoCS elementInfoCs = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
            if (elementInfoCs.ReadOnly)
            {
                return;
            }

            Element element = elementInfoCs.Element;
            // Column names are parameter names, so the edited column selects the parameter to set.
            string parameterName = bidBrowser.DataGridView.Columns[e.ColumnIndex].Name;



            if (element != null)
            {
                Parameter param = element.GetParameter(parameterName);

                if (param != null)
                {
                    Transaction transaction = null;
                    System.Windows.Forms.Form form = this.FindForm();

                    // A transaction is opened only for a modeless form or when
                    // `TryToUseTransactionForChangeValue` is set, and only if the document is not
                    // already modifiable, i.e. no transaction is already running.
                    if (!form.Modal || TryToUseTransactionForChangeValue)
                    {
                        if (!uiApp.ActiveUIDocument.Document.IsModifiable)
                        {
                            transaction = TransactionUtilities.Start(uiApp.ActiveUIDocument.Document, form.Text);
                        }
                    }

                    try
                    {
                        // `DBNull` means the user cleared the cell; that case is handled by the
                        // `else` branch below.
                        if (!(row.Cells[e.ColumnIndex].Value is System.DBNull))
                        {
                            switch (param.StorageType)
                            {

                                case StorageType.Double:
                                    // The grid shows doubles in display units;
                                    // `Parameter_DUT_ToApi` converts the value to the parameter's
                                    // internal units before `Set`.
                                    double doubleValue = ((double)row.Cells[e.ColumnIndex].Value).Parameter_DUT_ToApi(param);
                                    param.Set(doubleValue);
                                    break;
                                case StorageType.Integer:
                                    // Yes/No parameters are stored as integers but shown as check
                                    // boxes, so the cell's `bool` becomes 1 or 0.
                                    if (param.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                    {
                                        param.Set(((bool)row.Cells[e.ColumnIndex].Value) ? 1 : 0);
                                    }
                                    else
                                    {
                                        param.Set((int)row.Cells[e.ColumnIndex].Value);
                                    }
                                    break;
                                case StorageType.String:
                                    param.Set((string)row.Cells[e.ColumnIndex].Value);
                                    break;
                            }
                        }
                        else
                        {
                            switch (param.StorageType)
                            {

                                case StorageType.Double:
                                    // A cleared numeric cell becomes 0, passed through the same
                                    // unit conversion.
                                    double doubleValue = (0.0).Parameter_DUT_ToApi(param);
                                    param.Set(doubleValue);
                                    break;
                                case StorageType.Integer:
                                    // A cleared Yes/No cell leaves the parameter unchanged; other
                                    // integer parameters are set to 0.
                                    if (param.Definition.GetDataType() != SpecTypeId.Boolean.YesNo)
                                    {
                                        param.Set(0);
                                    }
                                    break;
                                case StorageType.String:
                                    param.Set(string.Empty);
                                    break;
                            }

                           
                        }


                        // Regenerates and redraws the view before committing, so the change is
                        // visible right after the edit.
                        uiApp.ActiveUIDocument.RegenerateWithRefreshActiveView();

                        if (transaction != null)
                        {
                            TransactionUtilities.Commit(transaction);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception rolls back this method's own transaction; when no
                        // transaction was opened here, the error is swallowed and the work already
                        // done stays in the caller's transaction.
                        if (transaction != null)
                        {
                            TransactionUtilities.RollBack(transaction);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Always runs through `TaskExecutor`, whether the form is modal or modeless.
        /// </summary>
        public void menuItemCopyValue_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemCopyValue_ClickTask(sender, e));
        }

        public void menuItemCopyValue_ClickTask(object sender, EventArgs e)
        {
            // Modeless forms need their own transaction, which is opened here and committed in the
            // `finally` block, so it is also committed after the early `return` paths.
            bool isModless = !this.FindForm().Modal;

            Transaction transactionModless = null;


            try
            {
                if (isModless)
                {
                    try
                    {
                        // A failure to start is ignored and leaves `transactionModless` null; the
                        // later `RollBack` and `Commit` calls then throw inside their own empty
                        // catches.
                        transactionModless = new Transaction(uiApp.ActiveUIDocument.Document);
                        transactionModless.Start(Localization.GetString("menuItemCopyValue"));
                    }
                    catch
                    {

                    }
                }

                string selectedParameterName = null;

                List<Element> elements = null;

                DataGridView DataGridView = bidBrowser.DataGridView;

                bool forHead = false;

                Category elementCategory = null;

                // The helper fills in the category, the source parameter name and the elements
                // from the grid's current state; when it returns false, nothing is copied.
                if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(
                        out forHead, ref elementCategory, ref selectedParameterName, ref elements, ref DataGridView, uiApp.ActiveUIDocument.Document))
                {
                    if (forHead)
                    {
                        string captionText = Localization.GetString("globalCaptionSelectWhereToCopy");
                        // In the head case, the user picks the target from the visible, editable
                        // text parameters of the category; a cancelled pick gives an empty name.
                        selectedParameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(uiApp.ActiveUIDocument.Document,
                            elementCategory, "", SpecTypeId.String.Text, Localization.GetString("globalCaptionSelectWhereToCopy"));
                    }

                    // With no target parameter there is nothing to copy, so the transaction is
                    // rolled back before returning.
                    if (string.IsNullOrWhiteSpace(selectedParameterName))
                    {
                        if (isModless)
                        {
                            try
                            {
                                transactionModless.RollBack();
                            }
                            catch
                            {
                            }
                        }

                        return;
                    }

                    // Only selected rows that are not read-only receive values; the first of them
                    // supplies the element used to build the source list.
                    List<DataGridViewRow> notReadOnlyRows = GetSelectedRows().Where(r => !r.ReadOnly).ToList();

                    DataGridViewRow row = notReadOnlyRows.FirstOrDefault();

                    //копируем между элементами класса
                    if (elements.Count == 1)
                    {
                        // When the helper returned a single element, the copy is widened to every
                        // element of that category and every editable row in the grid.
                        elements = GetAllElementsAsElementsForCategory(elementCategory.Id.IntOrLong());
                        notReadOnlyRows = GetAllRows().Where(r => !r.ReadOnly).ToList();
                    }

                    // If no editable row was selected, `row` is null, this line throws, and the
                    // outer catch ends the command.
                    Element element = (GetBoundRow(row)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                    Parameter selectedParameter = element.GetParameter(selectedParameterName);

                    // Lists the visible columns as copy sources: all of them when the target is a
                    // string, since any value can be written as text, otherwise only columns whose
                    // parameter has the same storage type as the target.
                    DataTable dataTableSource = 
                        PrepareDataTable(bidBrowser.dataGridView.Columns.Cast<DataGridViewColumn>().Where((DataGridViewColumn col) => col.Visible).Select((DataGridViewColumn col) => new
                        {
                            Name = col.Name,
                            Param = element.GetParameter(col.Name)
                        }).Where(p => selectedParameter.StorageType == StorageType.String || p.Param != null && p.Param.StorageType == selectedParameter.StorageType)
                        .Select(p => new KeyValuePair<string, object>(p.Name, p.Param))
                        .ToList());   
            

                    string parameterNameCaption = Localization.GetString("globalCaptionParameter");
                    string caption = Localization.GetString("globalCaptionSelectToWhatToCopy");
                    // The user picks the source column in a dialog; `MultiSelect` is turned off
                    // below, so only one source row can be chosen.
                    FormShowData formShowData = new FormShowData(
                        dataTableSource.DefaultView, caption, DataGridViewSelectionMode.FullRowSelect,
                        new[] { true, false }, new[] { 300 }, new[]
                        {
                        Localization.GetString("globalCaptionParameterName")+ " [" +LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "]", parameterNameCaption
                        }, 0);

                    formShowData.ShowDataCellDoubleClick += InstaceTextParametersGetter.FormShowData_CellDoubleClick;

                    formShowData.dataGrid.MultiSelect = false;

                    if (formShowData.ShowDialog() == DialogResult.OK)
                    {
                        if (notReadOnlyRows.Count != 0)
                        {
                            // Registers the target parameter and adds it to the selected
                            // parameters, so it appears as a grid column once values are copied.
                            AddToAllParametersIfNeeded(selectedParameterName, new List<Element>() { (GetBoundRow(notReadOnlyRows[0])["ZALTEZAElementHid"] as ElementInfoCS).Element });
                            AddToSelectedParameters(selectedParameterName);
                        }
                        foreach (DataGridViewRow dataGridViewRow in formShowData.dataGrid.SelectedRows)
                        {
                            // The `Parameter Name` and `Parameter` columns are the ones built from
                            // the name/parameter pairs passed to `PrepareDataTable`.
                            string parameterTextGetFrom = dataGridViewRow.Cells["Parameter Name"].Value.ToString();
                            Parameter parameterGetFrom = dataGridViewRow.Cells["Parameter"].Value as Parameter;

                            foreach (var targetRow in notReadOnlyRows)
                            {
                                Element targetElement = (GetBoundRow(targetRow)["ZALTEZAElementHid"] as ElementInfoCS).Element;

                                try
                                {
                                    // Elements from linked documents are skipped because they
                                    // cannot be changed from the host document.
                                    if (targetElement != null && !DocumentUtils.IsElementLinked(targetElement, uiApp.ActiveUIDocument.Document))
                                    {
                                        selectedParameter = targetElement.GetParameter(selectedParameterName);

                                        // A text target receives the source cell's displayed
                                        // value, with `DBNull` becoming an empty string, e.g. a
                                        // length column shown as 1200 gives the text "1200".
                                        if (selectedParameter.StorageType == StorageType.String)
                                        {
                                            selectedParameter.Set(targetRow.Cells[parameterTextGetFrom].Value is System.DBNull ? string.Empty : Convert.ToString(targetRow.Cells[parameterTextGetFrom].Value));
                                        }
                                        else
                                        {
                                            // A non-text target is set from the same-named
                                            // parameter on the target element itself, copying the
                                            // raw internal value rather than the displayed cell
                                            // text.
                                            Parameter value = targetElement.GetParameter(parameterGetFrom.Definition.Name);
                                            switch (value.StorageType)
                                            {
                                                case StorageType.Double:
                                                    selectedParameter.Set((value.AsDouble()));
                                                    break;
                                                case StorageType.ElementId:
                                                    selectedParameter.Set(value.AsElementId());
                                                    break;
                                                case StorageType.Integer:
                                                    selectedParameter.Set(value.AsInteger());
                                                    break;
                                                case StorageType.String:
                                                    selectedParameter.Set(value.AsString());
                                                    break;
                                            }
                                        }

                                        try
                                        {
                                            // Mirrors the new value into the grid cell when the
                                            // target has a column; a missing column is ignored.
                                            targetRow.Cells[selectedParameter.Definition.Name].Value = targetRow.Cells[parameterTextGetFrom].Value;
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                catch

                                {
                                }
                            }
                        }

                        // Refreshes only the target parameter's column from the elements after all
                        // rows have been written.
                        RefreshDataLIGHT(selectedParameterName, null, true, true, false);
                    }
                }

                return;
            }
            catch
            {

            }
            finally
            {
                // Commits for modeless forms on every exit, including the early return after a
                // rollback, where the commit throws and is ignored.
                if (isModless)
                {
                    try
                    {
                        transactionModless.Commit();
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// копируем параметры элемента отверстия в текущее
        /// </summary>
        public void menuItemCopyValue_ClickCutOpening(object sender, EventArgs e)
        {
            // Copies an opening element's parameters into the current one, and like the other
            // commands runs through `TaskExecutor`.
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemCopyValue_ClickCutOpeningTask(sender, e));
        }
    }
}
