/*
 * A partial WinForms user control that shows the bid data of Revit elements in a data grid. It
 * lets the user choose categories, parameters and grouping, export the grid to Excel, draw it as a
 * table, and edit parameter values directly in cells. Most button handlers first raise a public
 * event and use their built-in behaviour only when nobody has subscribed. The refresh methods
 * share one sequence: clear performColoring, store the filter state from FilterAndSortControl,
 * refill BidDataHolder, call UpdateTree, restore the filter state, then set performColoring again
 * and call ColorCells once. Cell editing goes through three events in a fixed order: begin-edit
 * sets AllowCellValueChanged, validation checks numbers, and value-changed writes the parameter
 * through TaskExecutor and resets the flag.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Repository;
using LanmeNo.Revit.Extentions.BID;
using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration;
using LanmeNo.Revit.Extentions.BIDGUI.CommandsController;
using LanmeNo.Revit.Extentions.BIDGUI.Forms;
using LanmeNo.Revit.Extentions.BIDGUI.UpdateTriggers;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.DrawDataTable;
using LanmeNo.Revit.UnitUtilities;
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.TreeListViewControl;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.ExcelReader.ExcelExportImport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.MessageBox;
using Binding = System.Windows.Data.Binding;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : UserControl
    {

        #region Methods

        /// <summary>
        /// Builds an empty table with the grouping columns, the selected parameter columns,
        /// the hidden columns and the additional visible columns of the bid data table.
        /// Grouping and hidden columns are read only.
        /// </summary>
        public virtual DataTable GetTmpTable()
        {
            // The new table copies only column names and data types from BidDataHolder.DT and has
            // no rows. Columns are added in this order: grouping, selected parameters, hidden,
            // then additional visible columns. That order is the left-to-right order of the grid
            // once the table is bound.
            DataTable tmpTable = new DataTable();

            // Only grouping names that exist in DT are added. A name already present is skipped,
            // so duplicates in _groupFields give a single column.
            if (!_groupFields.IsNullOrEmpty())
            {
                foreach (string gf in _groupFields)
                {
                    if (BidDataHolder.DT.Columns.Contains(gf) && !tmpTable.Columns.Contains(gf))
                    {
                        var col = tmpTable.Columns.Add(gf, BidDataHolder.DT.Columns[gf].DataType);
                        // Grouping columns are read only, so the grid refuses inline edits there.
                        // dataGridView_CellBeginEdit checks this flag when a row does not resolve
                        // to exactly one element.
                        col.ReadOnly = true;

                    }
                }
            }
            if (!BidDataHolder.SelectedParameters.IsNullOrEmpty())
            {
                foreach (LanmeNo.ElementExtentions.ParameterInfo pi in BidDataHolder.SelectedParameters)
                {
                    // The try covers one parameter at a time: any exception skips that parameter's
                    // column and the loop goes on with the next.
                    try
                    {
                        // A parameter that is also a grouping field is skipped, because its column
                        // was already added above.
                        if (!_groupFields.Contains(pi.Name) && BidDataHolder.DT.Columns.Contains(pi.Name, true) &&
                            !tmpTable.Columns.Contains(pi.Name, true))
                        {
                            tmpTable.Columns.Add(pi.Name, BidDataHolder.DT.Columns[pi.Name].DataType);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            #region building hidden columns
            // Hidden columns are copied as read only, like the grouping columns, and only when DT
            // has them and they are not yet in the table.
            if (!BidDataHolder.HiddenColumns.IsNullOrEmpty())
            {
                foreach (string hc in BidDataHolder.HiddenColumns)
                {
                    if (BidDataHolder.DT.Columns.Contains(hc) && !tmpTable.Columns.Contains(hc))
                    {
                        var col = tmpTable.Columns.Add(hc, BidDataHolder.DT.Columns[hc].DataType);
                        col.ReadOnly = true;
                    }
                }
            }
            // Additional visible columns are added without the read-only flag, so they stay
            // editable unless the cell checks refuse the edit.
            if (!BidDataHolder.AdditionalVisibleColumns.IsNullOrEmpty())
            {
                foreach (string auvc in BidDataHolder.AdditionalVisibleColumns)
                {
                    if (BidDataHolder.DT.Columns.Contains(auvc) && !tmpTable.Columns.Contains(auvc))
                    {
                        tmpTable.Columns.Add(auvc, BidDataHolder.DT.Columns[auvc].DataType);
                    }
                }
            }

            #endregion
            // Callers fill the rows and usually pass the table to ShowTmpTable.
            return tmpTable;
        }

        public virtual void ShowTmpTable(DataTable t)
        {
            // DataSource is cleared and a full garbage collection is forced before the new table
            // is bound, so the grid never holds two sources at once.
            dataGridView.DataSource = null;
            GC.Collect();
            dataGridView.DataSource = t;
            // Tooltips are applied only when ParameterData is set. They are reapplied on each
            // rebind because the grid builds its columns again from the new source.
            if (ParameterData != null)
            {
                ParameterData.SetToolTips(ref dataGridView);
            }
            if (DataSourceChanged != null)
            {
                // DataSourceChanged is raised with the grid as sender, after binding and tooltips,
                // so subscribers see the final columns.
                DataSourceChanged(dataGridView, new EventArgs());
            }
            // Colouring runs last, on the newly bound rows.
            ColorCells();
        }

        public virtual void buttonSelectCategories_Click(object sender, EventArgs e)
        {
            // A subscriber to SelectCategoriesClick replaces the whole built-in category dialog
            // below.
            if (SelectCategoriesClick != null)
            {
                SelectCategoriesClick(sender, e);
            }
            else
            {
                // The selector is preloaded with the current categories, the predefined category
                // ids and the multi-select flag from BidDataHolder.
                ModifyElementsCategories categorySelector = new ModifyElementsCategories(BidDataHolder.DocumentHolder);
                categorySelector.PreselectedCategories = BidDataHolder.Categories;
                categorySelector.CategoryIds = BidDataHolder.PredefinedCategories;
                categorySelector.MultiSelect = BidDataHolder.CategoryMultiSelect;
                // The control changes only when the dialog returns true and at least one category
                // is chosen. Otherwise, and when the chosen categories yield no elements, the
                // current data stays as it is.
                if (categorySelector.PromptSelectCategoryWithCategoryGroupingTabs() && categorySelector.SelectedCategories != null &&
                    categorySelector.SelectedCategories.Count > 0)
                {
                    List<ElementInfoCS> list = BidDataHolder.ExtractElemenentByCategories(categorySelector.SelectedCategories);
                    if (list != null && list.Count > 0)
                    {
                        RefreshBidControllWithData(categorySelector.SelectedCategories, list);
                        // In modeless mode the update trigger is registered again for the new
                        // categories, through TaskExecutor in ModelessDomainName, so model changes
                        // keep reaching this control.
                        if (IsModeless)
                        {

                            TaskExecutor.ExecuteTaskModalOrModless(() =>
                            {
                                BidDataFormModlessTriger.UpdateTriggerCategoriesHandler(
                                        DocumentHolder.UiApp.Application.ActiveAddInId,
                                        DocumentHolder.CurrentProjectDocument, categorySelector.SelectedCategories);
                            }, ModelessDomainName);
                        }
                    }
                }
            }
        }


        public virtual void RefreshBidControllWithData(List<Category> categories, List<ElementInfoCS> allDocsElementInfosCs)
        {
            // A null or empty element list leaves the control untouched, so the old categories and
            // table remain.
            if (allDocsElementInfosCs != null && allDocsElementInfosCs.Count > 0)
            {
                // Old categories, elements and parameter collections are cleared before the new
                // ones are assigned. This keeps stale parameters of the previous categories out of
                // the rebuilt table.
                BidDataHolder.ClearOutCategoriesAndElementCollections();
                BidDataHolder.ClearOutParametersCollections();
                BidDataHolder.Categories = categories;
                this.BidDataHolder.AllElements = allDocsElementInfosCs;
                // The first two flags tell the initializer whether a schedule colour controller
                // and a formulas controller exist right now. The other arguments are false and
                // empty strings.
                InitializeContentControllers(BidDataHolder.ScheduleColorController != null,
                                            FormMultiConfigurationController != null && FormMultiConfigurationController._formulasController != null,
                                            false,"","","");

                // The table is built only after categories and AllElements hold the new set. After
                // that come the form caption, the tree, the sort filter and hiding the commands.
                BidDataHolder.BuildTable(false, true);
                SetFormNameByCategories();
                UpdateTree();
                if (FormMultiConfigurationController != null)
                {
                    FormMultiConfigurationController.SetSortFilter();
                }
                if (CommandsController != null)
                {
                    CommandsController.HideCommands();
                }
            }
        }

        /// <summary>
        /// used mainly to keep the name relevant during single category grid 
        /// </summary>
        public void SetFormNameByCategories()
        {
            // The caption holds a base text and, for a single category, a " - " suffix with its
            // name. For example, "Bid Data" with only Walls becomes "Bid Data - Walls"; with two
            // categories, "Bid Data - Walls" goes back to "Bid Data". Everything after the first "
            // - " is replaced. Any exception is swallowed, for example when FindForm returns null
            // because the control is not on a form.
            try
            {
                var i = this.FindForm().Text.IndexOf(" - ");
                if (i != -1)
                {
                    if (BidDataHolder.Categories.Count == 1)
                    {
                        this.FindForm().Text = this.FindForm().Text.Substring(0, i) + " - " + BidDataHolder.Categories[0].Name;
                    }
                    else
                    {
                        this.FindForm().Text = this.FindForm().Text.Substring(0, i);
                    }
                }
                else if (BidDataHolder.Categories.Count == 1)
                {
                    this.FindForm().Text = this.FindForm().Text + " - " + BidDataHolder.Categories[0].Name;
                }
            }
            catch
            {
            }
        }



        private void buttonSelectParameters_Click(object sender, EventArgs e)
        {
            // A SelectParametersClick subscriber replaces the built-in dialog. The dialog gets all
            // parameters, the common parameters and the current selection, and the using
            // declaration disposes it when the method ends.
            if (this.SelectParametersClick != null)
                SelectParametersClick(sender, e);
            else
            {
                using SelectElementsForm sf =
                    new SelectElementsForm(this.BidDataHolder.AllParameters, this.BidDataHolder.CommonParameters,
                                         this.BidDataHolder.SelectedParameters);
                sf.Text = Localization.GetString("buttonSelectParameters");

                // Key presses in the available-parameters grid go to a DgvUtils handler keyed on
                // the "Description" column.
                DgvUtils dgvUtils = new DgvUtils();
                dgvUtils.KeyFieldName = "Description";
                sf.dgAvailable.KeyPress += new KeyPressEventHandler(dgvUtils.DataGridView_SetCurrentCell);

                sf.ShowDialog();
                if (sf.DialogResult == DialogResult.OK)
                {
                    // The selection is persisted through FormContentController before it is
                    // assigned to BidDataHolder. Cancelling the dialog changes nothing.
                    FormContentController.SaveSelectedParameters(sf.SelectedParameters);
                    this.BidDataHolder.SelectedParameters = sf.SelectedParameters;
                    if (AfterSelectParameters != null)
                    {
                        // An AfterSelectParameters subscriber takes over the refresh and is called
                        // with null sender and args.
                        AfterSelectParameters(null, null);
                    }
                    else
                    {
                        // The built-in refresh fills values for newly selected parameters and
                        // rebuilds the tree. The stored visible elements and filter UI data are
                        // put back afterwards, so the user's filter survives the rebuild.
                        FilterAndSortControl.TemporaryStoreVisibleElements();
                        FilterAndSortControl.CollectUiData();
                        this.BidDataHolder.AddMissingValues();
                        UpdateTree();
                        FilterAndSortControl.TemporaryRestoreSeenElements();
                        FilterAndSortControl.SetUiData();
                    }
                }
            }
        }

        public void RefreshBIDDataByReloadingSelectedParametersAndGrouping()
        {
            try
            {
                // The selection is reloaded from FormContentController's storage and the tree is
                // rebuilt. Nothing happens without a controller, and exceptions are swallowed.
                if (FormContentController != null)
                {
                    this.BidDataHolder.SelectedParameters = FormContentController.LoadSelectedParameters();
                    UpdateTree();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// used typically in connection with reaction to the update trigger commands in the event handler
        /// for property changed event 
        /// </summary>
        public void ResetInternalRowFilter()
        {
            try
            {
                // The row filter is replaced with an empty list, so the rebuilt tree is not
                // filtered by element key values. Nothing happens when FilterAndSortControl is
                // null.
                if (FilterAndSortControl != null)
                {
                    FilterAndSortControl.RowFilterForElements = new List<KeyValue>();
                    UpdateTree();
                }
            }
            catch
            {
            }
        }

        private void buttonDrawTable_Click(object sender, EventArgs e)
        {
            // A DrawTableClick subscriber replaces drawing. Otherwise the work runs through
            // TaskExecutor in ModelessDomainName.
            if (this.DrawTableClick != null)
                DrawTableClick(sender, e);
            else
            {
                TaskExecutor.ExecuteTaskModalOrModless(() =>
                {
                    buttonDrawTableTask_Click();
                }, ModelessDomainName);

            }
        }

        private void buttonDrawTableTask_Click()
        {
            // The control counts as modeless when its form exists and is not modal. Without a form
            // it counts as modal.
            bool modless = false;
            var form = this.FindForm();
            if (form != null && !form.Modal)
            {
                modless = true;
            }
            Action<Action> action = null;
            // AllowUserToAddRows is turned off before the grid is handed to TableDataFormatForm,
            // so the empty new-row line is not part of the drawn table. It stays off after the
            // dialog closes.
            dataGridView.AllowUserToAddRows = false;
            TableDataFormatForm tdf = new TableDataFormatForm(dataGridView, BidDataHolder.DocumentHolder.UiApp, action);
            // The formatting form is told whether it runs modeless through
            // initTransaction4Modless. A null action is passed in.
            tdf.initTransaction4Modless = modless;
            tdf.ShowDialog();
        }

        public virtual void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            // An Export2ExcelClick subscriber replaces the export, and the method returns right
            // after raising it.
            if (this.Export2ExcelClick != null)
            {
                Export2ExcelClick(sender, e);
                return;
            }
            // Export runs only when the grid has a data source. Any failure while preparing or
            // writing the data is shown in a message box instead of being thrown.
            if (dataGridView != null && dataGridView.DataSource != null)
            {
                try
                {
                    LanmeNo.Revit.ExcelReader.ExcelExportImport.Export.ExportToExcel(BidDataUtils.GetDataForExcel(dataGridView));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }



        public virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            // A ConfigureGroupingClick subscriber replaces the whole grouping flow. Otherwise
            // BeforeConfigure is raised before the grouping dialog opens.
            if (ConfigureGroupingClick != null)
            {
                ConfigureGroupingClick(sender, e);
                return;
            }
            if (BeforeConfigure != null)
            {
                BeforeConfigure(sender, e);
            }
            // The button caption is passed to the grouping selection, so sender must be a Button
            // or the cast throws. The tree is refreshed only when the selection returns true.
            bool result = FormContentController.InvokeGroupingSelection(((Button)sender).Text, null);
            if (result)
            {
                // Filter UI data and visible elements are captured before UpdateTree and put back
                // after it. AfterConfigure is raised before SetUiData writes the filter state back
                // to the UI.
                FilterAndSortControl.CollectUiData();
                FilterAndSortControl.TemporaryStoreVisibleElements();
                UpdateTree();
                FilterAndSortControl.TemporaryRestoreSeenElements();
                if (AfterConfigure != null)
                {
                    AfterConfigure(sender, e);
                }
                FilterAndSortControl.SetUiData();
            }

        }

        public void buttonOK_Click(object sender, EventArgs e)
        {
            // OK, Refresh and Cancel have no built-in behaviour. Without a subscriber to the
            // matching event the click does nothing.
            if (OKClick != null)
            {
                OKClick(sender, e);
            }
        }

        public void buttonRefreshClick(object sender, EventArgs e)
        {
            if (RefreshClick != null)
            {
                RefreshClick(sender, e);
            }

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (CancelClick != null)
            {
                CancelClick(sender, e);
            }
        }



        private void dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Adding and removing rows both go to dgvRowsChanged, so the count label and
            // RowCountChanged follow every row change.
            dgvRowsChanged(sender, e);
        }

        private void dataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            dgvRowsChanged(sender, e);
        }



        private void dgvRowsChanged(object sender, EventArgs e)
        {

            // RowCountChanged is raised before the label is updated.
            if (RowCountChanged != null)
                RowCountChanged(sender, e);


            if (dataGridView.Rows != null)
            {
                // Rows.Count is shown as is, so it includes the new-row placeholder while
                // AllowUserToAddRows is on. A count of 1 uses the singular caption; 5 formats the
                // plural caption with 5.
                labelSelectedItems.Text = dataGridView.Rows.Count == 1 ?
                    Localization.GetString("globalCaptionSelected1Item") :
                    string.Format(Localization.GetString("globalCaptionSelectedItems"), dataGridView.Rows.Count);
            }
            else
            {
                labelSelectedItems.Text = string.Format(Localization.GetString("globalCaptionSelectedItems"), 0);
            }

        }



        #endregion Methods

        /// <summary>
        /// only can be used, if 
        /// 1) doc holder was instantiated;
        /// 2)BidDataHolder is assigned;
        /// 3) BidDataHolder holds actual DataTable, which corresponds to the data grid
        /// </summary>
        /// <returns></returns>
        public bool AddToSelectedAndAllParametersIfNotExist(string parameterName, List<Element> elements)
        {
            // The parameter is looked up or added in the full parameter list for the given
            // elements. If no info comes back, nothing is selected and the result is false.
            bool changed = false;
            LanmeNo.ElementExtentions.ParameterInfo existingPInfo = BidDataHolder.AddToAllParametersIfNeeded(parameterName, elements);
            // The selection is persisted only when AddToSelectedParameters reports a real
            // addition. The method returns true only in that case, so an already selected
            // parameter gives false.
            if (existingPInfo != null && BidDataHolder.AddToSelectedParameters(existingPInfo))
            {
                FormContentController.SaveSelectedParameters(BidDataHolder.SelectedParameters);
                changed = true;
            }
            return changed;
        }
        /// <summary>
        /// works in connection with stored table in 
        /// DocumentHolder.CurrentProjectDocument and BidDataHolder.DT objects
        /// </summary>
        public bool AddToSelectedAndAllParametersIfNotExist(LanmeNo.ElementExtentions.ParameterInfo pI)
        {
            bool changed = false;
            // A null info returns false. Otherwise it is added to all parameters regardless of
            // outcome, and the selection is saved only when it really grew.
            if (pI != null)
            {
                BidDataHolder.AddToAllParametersIfNeeded(pI);

                if (BidDataHolder.AddToSelectedParameters(pI))
                {
                    FormContentController.SaveSelectedParameters(BidDataHolder.SelectedParameters);
                    changed = true;
                }

            }
            return changed;
        }

        /// <summary>
        /// reloads the elements of the current categories into the bid data holder and rebuilds the table;
        /// recalculates the formulas if available
        /// </summary>
        public void RefreshBidControllWithData()
        {
            // Colouring is turned off during the reload and turned on again before the single
            // ColorCells call at the end, which runs even if the reload threw.
            performColoring = false;
            try
            {
                //to refill the filter configuration settings, because all filter keyvalue entries will be deleted
                //when we call SortFilterController assignment method in the RefreshBidControllWithData below
                FilterAndSortControl.CollectUiData();
                // The elements of the current categories are read again from the model and the
                // full rebuild overload runs. If no elements are found, that overload leaves the
                // table as it was.
                RefreshBidControllWithData(this.BidDataHolder.Categories, ((this.BidDataHolder.ExtractElemenentByCategories(this.BidDataHolder.Categories))));

                // Formulas are recalculated through TaskExecutor only when RecalculateAvailable
                // reports true, after the table was rebuilt.
                if (RecalculateAvailable())
                {
                    TaskExecutor.ExecuteTaskModalOrModless(() =>
                    {
                        RecalculateAllFormulas();
                    }, ModelessDomainName);
                }

                // Filter UI data collected before the rebuild is written back.
                FilterAndSortControl.SetUiData();
            }         
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }



        public void RefreshDataTable(ref List<Element> proceedElements, List<string> proceedParameterNames)
        {
            performColoring = false;
            try
            {
                // Both lists must be non-empty. This method only refills table values; it does not
                // rebuild the tree or touch the filter UI.
                if (proceedElements != null && proceedElements.Count > 0 &&
                    proceedParameterNames != null && proceedParameterNames.Count > 0)
                {
                    BidDataHolder.CheckTableForRemovedItems();
                    // The list is passed by ref and may lose elements that no longer exist.
                    // UpdateBoundedTableRowValue reads the shrunken list afterwards to tell
                    // whether the edited element still exists.
                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);
                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        // Values are refilled only for the remaining elements and the named
                        // parameters.
                        BidDataHolder.RefillValues(proceedElements, proceedParameterNames);
                    }
                }
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        /// <summary>
        /// refresh Datatable values basing on the list of parameter names;
        /// if a new parameter was added, a type parameter is concerned or all elements are proceeded,
        /// the values of all elements are refilled, otherwise only those of the proceeded elements
        /// </summary>
        public void RefreshDataLIGHT(List<Element> proceedElements, List<string> proceedParameterNames, bool addedNewParameter)
        {
            performColoring = false;
            try
            {
                if (proceedElements != null && proceedElements.Count > 0 &&
                        proceedParameterNames != null && proceedParameterNames.Count > 0)
                {
                    // Visible elements and filter UI data are saved before the data changes and
                    // restored after UpdateTree, so the user keeps the same filtered view.
                    FilterAndSortControl.TemporaryStoreVisibleElements();
                    FilterAndSortControl.CollectUiData();
                    BidDataHolder.CheckTableForRemovedItems();
                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);

                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        bool isTypeMember = ParameterUtilsAc.ContainsTypeParameter(proceedParameterNames, proceedElements);
                        // Some changes cannot be limited to the given elements: a new parameter, a
                        // type parameter shared by many instances, or a list covering every
                        // element. Those refill all elements; anything else refills only the given
                        // ones. Example: 3 of 120 elements with instance parameters refill 3 rows,
                        // while the same 3 with a type parameter refill all 120.
                        if (addedNewParameter || isTypeMember || proceedElements.Count == BidDataHolder.AllElements.Count)
                        {
                            BidDataHolder.RefillAllElementsValues(proceedParameterNames);
                        }
                        else
                        {
                            BidDataHolder.RefillValues(proceedElements, proceedParameterNames);
                        }
                    }
                    UpdateTree();
                    FilterAndSortControl.TemporaryRestoreSeenElements();
                    FilterAndSortControl.SetUiData();

                }
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        /// <summary>
        /// update all element infos values of the proceeded elements and refreshes the tree
        /// </summary>
        /// <param name="proceedElements"></param>
        public void RefreshElementInfoCS(List<Element> proceedElements)
        {
            performColoring = false;
            try
            {
                // Only the element infos of the given elements are refilled. Unlike the methods
                // around it, there is no check for removed or destroyed elements.
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    FilterAndSortControl.TemporaryStoreVisibleElements();
                    FilterAndSortControl.CollectUiData();
                    BidDataHolder.RefillElementInfosValues(proceedElements);
                    UpdateTree();
                    FilterAndSortControl.TemporaryRestoreSeenElements();
                    FilterAndSortControl.SetUiData();
                }
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        /// <summary>
        /// removes the table entries of removed elements and refreshes the tree
        /// </summary>
        /// <param name="proceedElements"></param>
        public void CheckBidDataElementsForClean(List<Element> proceedElements)
        {
            performColoring = false;
            try
            {
                // The elements are only checked for being non-empty. Removed elements are dropped
                // from the whole table and the tree is rebuilt, but the visible-element store and
                // restore is not done here.
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    FilterAndSortControl.CollectUiData();
                    BidDataHolder.CheckTableForRemovedItems();
                    UpdateTree();

                    FilterAndSortControl.SetUiData();
                }
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        /// <summary>
        /// is needed for pan if input data has been read from the datagrid: here elementInfo collection is stored separately 
        /// </summary>
        public void RefreshDataLightByUpdatingInfoAndSavedParameters(List<Element> proceedElements)
        {
            performColoring = false;
            try
            {
                // Element infos and selected parameter values are refilled for the given elements
                // that still exist. The tree is rebuilt inside the saved and restored filter
                // state.
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    FilterAndSortControl.TemporaryStoreVisibleElements();
                    FilterAndSortControl.CollectUiData();
                    BidDataHolder.CheckTableForRemovedItems();
                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);
                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        BidDataHolder.RefillElementInfosAndSelectedParametersValues(proceedElements);
                    }
                    UpdateTree();
                    FilterAndSortControl.TemporaryRestoreSeenElements();
                    FilterAndSortControl.SetUiData();
                }
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        /// <summary>
        /// refreshes the values in the shown table and in the bid data holder without rebuilding the tree
        /// </summary>
        /// <param name="proceedElements"></param>
        public void RefreshDataLightByUpdatingInfoAndSavedParametersWithoutRefreshigTree(List<Element> proceedElements)
        {
            performColoring = false;
            try
            {
                if (proceedElements != null && proceedElements.Count > 0)
                {
                    // The table is taken from the grid itself, either bound directly or through a
                    // DataView. If the source is neither, the table is null, the loop below throws
                    // and the catch leaves everything unchanged.
                    DataTable dataTable = dataGridView.DataSource as DataTable;

                    if (dataTable == null && dataGridView.DataSource is DataView)
                    {
                        dataTable = (dataGridView.DataSource as DataView).Table;
                    }

                    // Read-only grouping and hidden columns are unlocked so the refill can write
                    // into them. Their names are kept so the flag can be put back afterwards.
                    HashSet<string> readOnlyColumns = new HashSet<string>();
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        if (dataColumn.ReadOnly)
                        {
                            dataColumn.ReadOnly = false;
                            readOnlyColumns.Add(dataColumn.ColumnName);
                        }
                    }
                    // Each step runs twice, first on the shown table and then on BidDataHolder's
                    // own table, so both stay in step without a tree rebuild.
                    BidDataHolder.CheckTableForRemovedItems(dataTable);
                    BidDataHolder.CheckTableForRemovedItems();
                    CollectorUtils.CheckElementListForDestroyesElements(ref proceedElements);
                    if (proceedElements != null && proceedElements.Count > 0)
                    {
                        BidDataHolder.RefillElementInfosAndSelectedParametersValues(proceedElements, dataTable);
                        BidDataHolder.RefillElementInfosAndSelectedParametersValues(proceedElements);
                    }
                    // The columns unlocked above get their read-only flag back.
                    if (readOnlyColumns != null && readOnlyColumns.Count > 0)
                    {
                        foreach (string str in readOnlyColumns)
                        {
                            dataTable.Columns[str].ReadOnly = true;
                        }
                    }
                }
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        public void RefreshAllDataByUpdatingInfoAndSavedParametersWithAdditionalData()
        {
            performColoring = false;
            try
            {
                FilterAndSortControl.TemporaryStoreVisibleElements();
                FilterAndSortControl.CollectUiData();
                BidDataHolder.CheckTableForRemovedItems();
                // Values are refilled, including additional data, only when DT has rows. The tree
                // is rebuilt and the filter state restored in any case.
                if (BidDataHolder.DT != null && BidDataHolder.DT.Rows != null && BidDataHolder.DT.Rows.Count > 0)
                {
                    BidDataHolder.RefillAllElementInfosAndSelectedParametersValuesWithAdditionalData();
                }
                UpdateTree();
                FilterAndSortControl.TemporaryRestoreSeenElements();
                FilterAndSortControl.SetUiData();
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        public void RefreshAllDataByUpdatingInfoAndSavedParameters()
        {
            performColoring = false;
            try
            {
                FilterAndSortControl.TemporaryStoreVisibleElements();
                FilterAndSortControl.CollectUiData();
                BidDataHolder.CheckTableForRemovedItems();
                // The same sequence as the method above, but without the additional data.
                if (BidDataHolder.DT != null && BidDataHolder.DT.Rows != null && BidDataHolder.DT.Rows.Count > 0)
                {
                    BidDataHolder.RefillAllElementInfosAndSelectedParametersValues();
                }
                UpdateTree();
                FilterAndSortControl.TemporaryRestoreSeenElements();
                FilterAndSortControl.SetUiData();
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        public void RefreshTreeByEliminatingDestryedElementsInMainTable()
        {
            performColoring = false;
            try
            {
                // Only removed elements are dropped and the tree is rebuilt within the saved
                // filter state. UpdateBoundedTableRowValue calls this when the edited element no
                // longer exists.
                FilterAndSortControl.TemporaryStoreVisibleElements();
                FilterAndSortControl.CollectUiData();
                BidDataHolder.CheckTableForRemovedItems();
                UpdateTree();
                FilterAndSortControl.TemporaryRestoreSeenElements();
                FilterAndSortControl.SetUiData();
            }
            catch
            {
            }
            performColoring = true;
            ColorCells();
        }

        /// <summary>
        /// returns the single category of the bid data holder, if there is only one;
        /// otherwise the categories available in the given elements
        /// </summary>
        public List<Category> ExtractAvailableCategoriesFromElements(List<Element> elements)
        {
            // With exactly one category, the holder's own list is returned, not a copy. Otherwise
            // the categories are derived from the given elements.
            if (BidDataHolder.Categories.Count == 1)
            {
                return BidDataHolder.Categories;
            }
            return CategoryUtils.ExtractAvailableCategoriesFromElements(elements);
        }

        protected virtual void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The change-value command opens only for a single element with a writable ElementId
            // parameter in an editable column, and only if the command is registered.
            // CellBeginEdit refuses those cells for inline editing.
            if (dataGridView.SelectedCells.Count > 0 && !dataGridView.SelectedCells[0].OwningColumn.ReadOnly
                && CommandsController != null && CommandsController._commandManager.Commands.ContainsKey(LanmeNo.BimTreeCore.GlobalConstants.menuItemChangeValue))
            {

                var value = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);
                if (value != null && value.Count == 1)
                {
                    var pI = value[0].GetParameterFromList(dataGridView.SelectedCells[0].OwningColumn.Name);
                    if (pI != null && !pI.IsReadOnly && pI.StorageType == StorageType.ElementId)
                    {
                        menuItemChangeValue_Click(sender, null);
                    }
                }
            }
        }

        protected virtual void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                var value = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);
                // Linked elements, ElementId parameters and read-only parameters cancel the edit.
                // When the column has no matching parameter info for the element, the edit is
                // allowed.
                if (value != null && value.Count == 1)//the cell belongs to the parameter assigned to one unique element
                {
                    if (DocumentUtils.IsElementLinked(value[0].Element,
                                                       DocumentHolder.CurrentProjectDocument))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        var pI = value[0].GetParameterFromList(dataGridView.SelectedCells[0].OwningColumn.Name);
                        if (pI != null && (pI.StorageType == StorageType.ElementId || pI.IsReadOnly))
                        {
                            e.Cancel = true;
                        }
                    }
                }
                else
                {
                    // the cell belongs to the parameter: no parameter info can be asssigned to one unique element;
                    // check the read only flag assigned in column
                    if (dataGridView.SelectedCells[0].OwningColumn.ReadOnly) e.Cancel = true;
                }
            }
            // Only an edit that was not cancelled raises CellBeginEdit and sets
            // AllowCellValueChanged. That flag gates the validating and value-changed handlers, so
            // value changes made in code are ignored there.
            if (e.Cancel == false)
            {
                if (CellBeginEdit != null)
                {
                    CellBeginEdit(sender, e);
                }
                AllowCellValueChanged = true;
            }
        }

        protected virtual void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (AllowCellValueChanged)
            {
                try
                {
                    // Empty or blank input passes, and so do parameters that are not Double. A
                    // Double value is first parsed as a plain number, then as a visible unit
                    // string using the document units and the parameter's data type. If both fail,
                    // the edit is cancelled and the user stays in the cell. The parsed number is
                    // discarded; the cell value is written later.
                    if (e.FormattedValue != null && !string.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                    {
                        var value = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);
                        if (value != null && value.Count == 1)//the cell belongs to the parameter assigned to one unique element
                        {
                            string dgvColumnName = dataGridView.Columns[e.ColumnIndex].Name;
                            var pI = value[0].GetParameterFromList(dgvColumnName);
                            if (pI != null && pI.StorageType == StorageType.Double)
                            {
                                bool fail = true;
                                Double d = 0;
                                if (DoubleUtilities.TryParse(e.FormattedValue.ToString(), ref d))
                                {
                                    fail = false;
                                }
                                else if (MyUnit.ConvertToApiFromVisibleStringValue(e.FormattedValue.ToString(), DocumentHolder.CurrentProjectDocument.GetUnits(), pI.P.Definition.GetDataType(), ref d))
                                {
                                    fail = false;
                                }

                                e.Cancel = fail;
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception during validation also keeps the user in the cell.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// modfies parameter value of the observed element, saved in the grid cell; changes the whole document and single element infoCS value too
        /// </summary>
        protected virtual void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (AllowCellValueChanged)
            {
                try
                {
                    // Header cells have negative indices and are ignored. Only a row that resolves
                    // to exactly one element with parameter info goes on to be written.
                    if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    {
                        List<ElementAndParameterInfoList> elementsAndParameters = BidDataUtils.GetSelectedElementsAndReadParameters(dataGridView);
                        if (elementsAndParameters != null && elementsAndParameters.Count == 1 &&
                            elementsAndParameters[0].ParameterInfoList != null && elementsAndParameters[0].ParameterInfoList.Count > 0)
                        {
                            string dgvColumnName = dataGridView.Columns[e.ColumnIndex].Name;
                            var pI = elementsAndParameters[0].GetParameterFromList(dgvColumnName);
                            if (pI != null)
                            {
                                // The parameter list is cut down to the one parameter of the
                                // edited column, because the task below accepts exactly one.
                                elementsAndParameters[0].ParameterInfoList = new List<LanmeNo.ElementExtentions.ParameterInfo>() { pI };
                                TaskExecutor.ExecuteTaskModalOrModless(() =>
                                {
                                    dataGridView_CellValueChanged_Task(elementsAndParameters, e);
                                }, ModelessDomainName);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                // The flag is reset after every attempt, written or not. A later value change then
                // needs a new begin-edit to reach the model.
                AllowCellValueChanged = false;
            }
        }

        private void dataGridView_CellValueChanged_Task(List<ElementAndParameterInfoList> elementsAndParameters, DataGridViewCellEventArgs e)
        {
            try
            {
                if (elementsAndParameters != null && elementsAndParameters.Count == 1 &&
                            elementsAndParameters[0].ParameterInfoList != null && elementsAndParameters[0].ParameterInfoList.Count == 1)
                {
                    var pI = elementsAndParameters[0].ParameterInfoList[0];

                    if (pI != null)
                    {
                        // The write runs inside a transaction named with the change-value caption.
                        // The cell's current value is passed on, and a value the helper refuses
                        // returns false and skips the regeneration and row update.
                        StartTransaction(Localization.GetString("menuItemChangeValue"));
                        //if the new value is not correct, SetParameterValueNonApi returns false
                        if (ParameterUtilsAc.SetParameterValueNonApi(DocumentHolder.CurrentProjectDocument, pI.P, dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
                        {
                            // element have been marked for ragenerating
                            DocumentRefreshUtils.RegenerateWithRefreshActiveView(DocumentHolder.ActiveUiDocument);
                            // After a successful write the view is regenerated and the transaction
                            // ended with false. Only then is the table row refreshed from the
                            // model.
                            EndTransaction(false);
                            UpdateBoundedTableRowValue(e, elementsAndParameters[0].Element, pI);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // EndTransaction(true) runs on every path: after a successful write, after a
                // refused value and after an exception, which is shown in a message box.
                EndTransaction(true);
            }
        }

        /// <summary>
        /// here the row value will be updated related to the revit document state after the cell has been changed 
        /// and parameters were refreshed
        /// </summary>

        public void UpdateBoundedTableRowValue(DataGridViewCellEventArgs e, Element element, LanmeNo.ElementExtentions.ParameterInfo pI)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // The edited element and parameter are refreshed through RefreshDataTable. If the
                // element was destroyed, the ref list comes back null or empty and the else branch
                // removes it from the tree.
                List<Element> processedElements = new List<Element>() { element };
                RefreshDataTable(ref processedElements, new List<string>() { pI.P.Definition.Name });
                if (processedElements != null && processedElements.Count > 0) //the document stays valid
                {
                    // The info's value is read back from the model, so the grid shows what the
                    // model accepted and not the raw typed text.
                    pI.Value = ParameterUtilsAc.GetParameterValueString(pI.P);
                    // The grid row must be bound to a DataRowView. _newOldRows maps the shown row
                    // to its source row, which receives the value in the column of the same name.
                    DataRow row = ((DataRowView)this.dataGridView.Rows[e.RowIndex].DataBoundItem).Row;
                    if (_newOldRows.ContainsKey(row))
                    {
                        DataRow orgDataRow = _newOldRows[row];
                        if (orgDataRow != null)
                        {
                            orgDataRow[dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].OwningColumn.Name] = pI.Value;
                        }
                    }
                }
                else
                {
                    RefreshTreeByEliminatingDestryedElementsInMainTable();
                }
            }
        }

        /// <summary>
        /// recolors the cells and refreshes the grid
        /// </summary>
        /// <param name="isChecked"></param>
        public void OnSchedulableFieldColorCheckBoxChanged(bool isChecked)
        {
            try
            {
                // Colouring is enabled and applied to the current rows. Refresh then repaints the
                // grid so the new colours show.
                performColoring = true;
                ColorCells();
                dataGridView.Refresh();
            }
            catch
            {
            }
        }
    }
}
