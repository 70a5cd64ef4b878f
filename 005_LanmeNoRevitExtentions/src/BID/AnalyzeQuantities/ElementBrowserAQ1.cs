/*
 * Builds a grouped quantity table from Revit elements and shows it in a read-only grid. InitNew or
 * the form-based Init gathers elements, or asks for categories when none are passed. InitData then
 * turns every element into one row of a flat table, adding type-id and nest-level columns.
 * Agregate groups those rows by the fields the controller has configured, counts each group, and
 * fills the selected parameters with a sum, the single shared value or a localized "varies" text.
 * The button, configuration and refresh handlers all run Agregate again on the stored flat table.
 * Cell formatting colours grouping and selected columns whose parameter is not among the
 * schedulable fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.BID.AnalyzeQuantities
{
    public class ElementBrowserAQ1 : ElementBrowserModify2
    {
        /// <summary>
        /// Static, so every instance shares it; cell formatting paints a column this colour when
        /// its parameter id matches no entry of _schedulableFields.
        /// </summary>
        public static System.Drawing.Color notSchedulableFieldColor = GlobalColorValues.GetNotSchedulableFieldColor();
        /// <summary>
        /// Flat table with one row per element, built by InitData and rebuilt by
        /// bidBrowser_AfterConfigureParameter; Agregate reads it but never replaces it, so repeated
        /// aggregations start from the same element rows.
        /// </summary>
        public DataTable _allElementsTable;
        /// <summary>
        /// Searched by parameter id in DataGridView_CellFormatting; it must be assigned before the
        /// grid formats cells, because no code here fills it.
        /// </summary>
        public IList<SchedulableField> _schedulableFields;
        /// <summary>
        /// Agregate runs many times, but the element manager's menu must be generated only once;
        /// this flag stays true after the first run.
        /// </summary>
        private bool _isMenuGenerated;
        /// <summary>
        /// When true, InitNew creates _bem once and keeps it across later calls.
        /// </summary>
        public bool IncludeElementManager;
        /// <summary>
        /// Copied to the grid's grouping button on every Agregate, so a change takes effect at the
        /// next aggregation.
        /// </summary>
        public bool ButtonConfigureGroupingEnabled = true;
        public string selectedParametersFilePreffix = "spap_";
        public string groupingFilePreffix = "groupingap_";

        public event EventHandler SelectedCategoriesChanged;

        public ElementBrowserAQ1()
        {
        }

        /// <summary>
        /// Subscribes to quantity reconfiguration so that new parameter groups refill the flat
        /// table, then delegates the whole setup to InitNew.
        /// </summary>
        public override bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements)
        {
            bidBrowser.AfterConfigureQuantity += bidBrowser_AfterConfigureParameter;
            return InitNew(uiApp, allDocuments, elements, selectedElements);
        }

        /// <summary>
        /// Resets the parameter collections and fixes the category list: from a dialog when
        /// elements is empty, otherwise from the elements' own categories. It returns false only
        /// when that dialog is cancelled, and otherwise returns InitData's result.
        /// </summary>
        public override bool InitNew(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            _allDocuments = allDocuments;
            _selectedCategories = new List<Category>();
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            // Copied from the empty dictionary created just above, so it starts empty.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            if (elements.Count == 0)
            {
                // The progress window is hidden while the modal category dialog is open, and
                // Show(false) brings it back once a choice is made.
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                // A cancelled dialog stops initialization before any table is built.
                if (!InitFromEmptySelection(allDocuments, ref elements))
                {
                    return false;
                }

                Progress.Show(false);
            }
            else
            {
                // Keeps only elements with a category and a non-zero category id, and yields each
                // id once; for example, three walls and one door give two codes.
                var distinctCats = elements
                    .Select(eli => new
                    {
                        eli,
                        elem = eli.Element
                    })
                    .Select(a => new
                    {
                        a,
                        cat = a.elem.Category == null ? null : a.elem.Category
                    })
                    .Select(a => new
                    {
                        a,
                        code = a.cat == null ? 0 : a.a.elem.Category.Id.IntOrLong()
                    })
                    .Where(a => a.a.cat != null && a.code != 0)
                    .Select(a => a.code)
                    .Distinct();
                _selectedCategories = new List<Category>();
                foreach (long code in distinctCats)
                {
                    // The id is cast to BuiltInCategory and looked up in the active document's
                    // categories, so the code relies on category ids being built-in values.
                    var bic = (BuiltInCategory) code;
                    Category cat = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(bic);
                    _selectedCategories.Add(cat);
                }
            }

            _allElements = elements;
            // Grid sort requests go to SortData, which sorts numerically.
            bidBrowser.SortDataEvent += SortData;
            if (IncludeElementManager && _bem == null)
            {
                // "ZALTEZAElementHid" is the hidden column holding each row's ElementInfoCS; the
                // manager uses it to map grid rows back to elements.
                _bem = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return InitData(elements, allDocuments);
        }

        /// <summary>
        /// Opens the multi-select category picker with the current categories preselected. On OK it
        /// replaces _selectedCategories and resets elements to an empty list, returning true even
        /// when nothing was picked. Cancel returns false and leaves both unchanged.
        /// </summary>
        protected override bool InitFromEmptySelection(List<Document> allDocuments, ref List<ElementInfoCS> elements)
        {
            GC.Collect();
            var form = new ModifyElementsCategories(new DocumentContainer(uiApp, false, true));
            form.PreselectedCategories = _selectedCategories;
            form.MultiSelect = true;
            if (form.PromptSelectCategory())
            {
                List<Category> selectedCategories = form.SelectedCategories;
                _selectedCategories = new List<Category>();
                elements = new List<ElementInfoCS>();
                if (selectedCategories != null && selectedCategories.Count > 0)
                {
                    foreach (Category category in selectedCategories)
                    {
                        try
                        {
                            _selectedCategories.Add(category);
                        }
                        catch
                        {
                        }
                    }

                    return true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// On an empty list it shows the given dialog, or creates a new one when null, and adds
        /// each returned element to selectedElements. Unlike InitNew, it neither subscribes to
        /// reconfiguration nor sets _selectedCategories.
        /// </summary>
        public override bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, SelectCategoryModify2 form)
        {
            this.uiApp = uiApp;
            this.selectedElements = selectedElements;
            if (elements.Count == 0)
            {
                if (form == null)
                {
                    form = new SelectCategoryModify2(uiApp);
                }

                form.ShowDialog();
                if (form.DialogResult == DialogResult.OK)
                {
                    elements = form.CategoryElements;
                    foreach (ElementInfoCS eli in elements)
                    {
                        selectedElements.Add(eli);
                    }
                }
                else
                {
                    return false;
                }
            }

            return InitData(elements, allDocuments);
        }

        /// <summary>
        /// Rebuilds the parameter dictionaries, which BuildTable fills by ref, and creates the flat
        /// element table. It adds result columns and then aggregates; it always returns true once
        /// the table is built.
        /// </summary>
        public bool InitData(List<ElementInfoCS> elements, List<Document> allDocuments)
        {
            if (allDocuments != null)
            {
                _allDocuments = allDocuments;
            }

            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();
            // allParameters, commonParameters and groupingParameters are passed by ref, so after
            // BuildTable they describe the columns of the new table.
            var eTable = new ElementsToDataTable(false);
            GC.Collect();
            _allElementsTable = eTable.BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters,
                _allDocuments, false,
                true, ref groupingParameters);
            _allElementsTable.TableName = "Main";
            GC.Collect();
            // Agregate uses res_ElementTypeFullId to tell whether all elements of a group share
            // one type, and res_NestLevel stores each element's nest level.
            _allElementsTable.Columns.Add("res_ElementTypeFullId");
            _allElementsTable.Columns.Add("res_NestLevel", typeof(int));
            _allElementsTable.Columns.Add("res_Quantity", typeof(int));
            foreach (DataRow row in _allElementsTable.Rows)
            {
                // A row whose element or type lookup throws keeps DBNull in the new columns; the
                // exception is ignored so the other rows are still filled.
                try
                {
                    var eli1 = row["ZALTEZAElementHid"] as ElementInfoCS;
                    var eli =
                        new ElementInfoCS(ElementInfoUtils.GetObjectTypeAsElement(eli1.Element), false);
                    eli.SetFullId();
                    row["res_ElementTypeFullId"] = eli.FullId;
                    row["res_NestLevel"] = SubComponentsUtils.GetNestLevel(eli1.Element);
                }
                catch
                {
                }
            }

            Agregate(_allElementsTable);
            return true;
        }

        /// <summary>
        /// Gets the grouping fields and sort from the controller, and builds one grouped row for
        /// each distinct combination of them. Each grouped row gets the matching element count and
        /// the aggregated selected parameters. The grouped table is stored in _dataTable and bound
        /// to the grid.
        /// </summary>
        private void Agregate(DataTable dtAllElements)
        {
            GC.Collect();
            bool x = false;
            string[] fields;
            // Retry loop: an empty sort ends it, and a sort that throws IndexOutOfRangeException
            // deletes the controller's file once and tries again. A second failure returns without
            // rebuilding the grid.
            while (true)
            {
                string sort = "";
                // With exactly one category, the default configuration is switched to that
                // category before the fields are read, so the grouping used matches it.
                if (_selectedCategories != null && _selectedCategories.Count == 1)
                {
                    var newController = controler as ElementInfoControlerModify2;
                    if (newController != null && newController.DefaultConfiguration != null)
                    {
                        newController.DefaultConfiguration.SetCategoryData(
                            _selectedCategories[0].Id.IntOrLong());
                    }
                }

                fields = controler.GetFilterSelectedFields(out sort, dtAllElements);
                if (sort == "")
                {
                    break;
                }

                try
                {
                    dtAllElements.DefaultView.Sort = sort;
                }
                catch (IndexOutOfRangeException ex)
                {
                    if (!x)
                    {
                        string message = ex.Message;
                        var newController = controler as ElementInfoControlerAQ1;
                        if (newController == null)
                        {
                            // Without the AQ1 controller there is no file to delete, so the loop
                            // ends and the fields already read are used.
                            break;
                        }

                        newController.DeleteFile();
                        x = true;
                    }
                    else
                    {
                        return;
                    }

                    continue;
                }

                break;
            }

            // Distinct rows over the grouping fields, in sorted order, become the groups; for
            // example, fields Type and Level over walls (A,L1),(A,L1),(B,L2) give two group rows.
            var dtGroup = dtAllElements.DefaultView.ToTable(true, fields);
            dtGroup.TableName = "Groups";
            // Null means no saved selection could be loaded; the selection is refreshed from the
            // file name and loaded again.
            List<ParameterInfo> selectedParameterInfos = LoadSelectedParameters();
            if (selectedParameterInfos == null)
            {
                RefreshSelectedParameters(_specifiedParametersFileName);
                selectedParameterInfos = LoadSelectedParameters();
            }

            dtGroup.Columns.Add("res_Quantity", typeof(int));
            // The quantity and nest-level entries are added only if missing, so repeated
            // aggregations don't throw on duplicate keys.
            if (!allParameters.ContainsKey("res_Quantity"))
            {
                allParameters.Add("res_Quantity", ParameterInfo.GetQuantityParameterInfo());
            }

            if (!allParameters.ContainsKey("res_NestLevel"))
            {
                allParameters.Add("res_NestLevel",
                    new ParameterInfo("res_NestLevel", StorageType.Integer, "globalCaptionNestLevel"));
            }

            if (!dtGroup.Columns.Contains("ZALTEZAElementHid"))
            {
                dtGroup.Columns.Add("ZALTEZAElementHid", typeof(ElementInfoCS));
            }

            // Each selected parameter not already a grouping field gets a string column; a summed
            // double is therefore stored as text in that column.
            foreach (ParameterInfo parameterInfo in selectedParameterInfos)
            {
                if ((object)parameterInfo != null &&
                    !dtGroup.Columns.Contains(parameterInfo.Name))
                {
                    dtGroup.Columns.Add(parameterInfo.Name);
                }
            }

            DataView dv = null;
            DataTable dtTemp = null;
            // Localized caption written into a cell when the group's elements hold more than one
            // distinct value.
            string totalString = Ac.Mui.Localization.GetString("globalCaptionVaries");
            foreach (DataRow rowGroup in dtGroup.Rows)
            {
                string rowFilter = "";
                foreach (string field in fields)
                {
                    // Each field adds " AND " plus the clause from GetString4RowFilter, and the
                    // leading five characters are then removed; for example, " AND a AND b"
                    // becomes "a AND b".
                    rowFilter = rowFilter + " AND " + DataSetUtilities.GetString4RowFilter(field,
                        rowGroup[field]);
                }

                rowFilter = rowFilter.Length > 0 ? rowFilter.Substring(5) : rowFilter;
                dv = new DataView(dtAllElements, rowFilter, "", DataViewRowState.CurrentRows);
                // Every flat row matching the group's field values is counted, so the group's
                // quantity is its element count.
                rowGroup["res_Quantity"] = dv.Count;
                foreach (ParameterInfo par in selectedParameterInfos)
                {
                    // The quantity parameter is skipped because the count was stored just above,
                    // and so is a parameter with no column in the flat table.
                    if ((object)par != null && par.mlCode != "globalCaptionQuantity" &&
                        dv.Table.Columns.Contains(par.Name))
                    {
                        // With the "Total" flag set, values are summed as doubles, and any that
                        // fail conversion (DBNull, text) are skipped; for example, 2.5, 3.0 and an
                        // empty cell give 5.5.
                        if (KeyValue.GetItemValueAsBoolean(par.KeyValueList, "Total"))
                        {
                            double dSum = 0.0;
                            foreach (DataRowView rowV in dv)
                            {
                                try
                                {
                                    dSum += Convert.ToDouble(rowV[par.Name]);
                                }
                                catch
                                {
                                }
                            }

                            rowGroup[par.Name] = dSum;
                        }
                        else
                        {
                            // Without "Total", the distinct values are taken: exactly one is
                            // written as is, and any other count is written as the "varies"
                            // caption.
                            dtTemp = dv.ToTable(true, new string[1]
                            {
                                par.Name
                            });
                            if (dtTemp.Rows.Count == 1)
                            {
                                rowGroup[par.Name] = dtTemp.Rows[0][par.Name];
                            }
                            else
                            {
                                rowGroup[par.Name] = totalString;
                            }
                        }
                    }
                }

                // Only when every row of the group has the same type id does the hidden column get
                // that element type; dv[0] is safe because a count of one distinct value implies
                // at least one row.
                dtTemp = dv.ToTable(true, new string[1]
                {
                    "res_ElementTypeFullId"
                });
                if (dtTemp.Rows.Count == 1)
                {
                    ElementType objectTypeAsElementType =
                        ElementInfoUtils.GetObjectTypeAsElementType(
                            (dv[0]["ZALTEZAElementHid"] as ElementInfoCS).Element);
                    // The type must belong to the active document; otherwise the group's hidden
                    // element stays empty.
                    if (objectTypeAsElementType != null &&
                        DocumentUtils.IsActiveUIDocument(uiApp, objectTypeAsElementType.Document))
                    {
                        rowGroup["ZALTEZAElementHid"] = new ElementInfoCS(objectTypeAsElementType, true);
                    }
                }
            }

            _dataTable = dtGroup;
            if (_dataTable == null)
            {
                return;
            }

            // The order of the selected parameters sets the column order passed to the grid.
            selectedParameters = new List<string>();

            foreach (ParameterInfo cc in selectedParameterInfos)
            {
                selectedParameters.Add(cc.Name);
            }

            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler);
            bidBrowser.buttonConfigureGrouping.Enabled = ButtonConfigureGroupingEnabled;
            bidBrowser.dataGridView.ReadOnly = true;
            // A new manager is made on each aggregation, but the context menu is generated only on
            // the first one, guarded by _isMenuGenerated.
            var elementManager = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", uiApp,
                pnDynamicSection);
            if (!_isMenuGenerated)
            {
                elementManager.GenerateMenuDl();
                _isMenuGenerated = true;
            }

            GC.Collect();
        }

        /// <summary>
        /// Runs after quantities are configured. When the selected filter adds field groups the
        /// flat table lacks, the table is refilled with those groups for all stored elements, and
        /// then the data is aggregated again. Any exception still ends in an aggregation of the
        /// current flat table.
        /// </summary>
        public void bidBrowser_AfterConfigureParameter(object sender, EventArgs e)
        {
            try
            {
                bidBrowser._controler.GetFilter(out _, out ElementFilterSelected selected);
                ElementFieldGroups newGroups = this.bidBrowser.GetNewlyAddedGroups(selected.Groups);
                if (newGroups != ElementFieldGroups.None)
                {
                    var converter = new ElementsToDataTable(false);
                    var newAllParameters = new Dictionary<string, ParameterInfo>();
                    var hiddenColumnsNew = new HashSet<string>();
                    // These dictionaries are local and are not merged into allParameters or
                    // commonParameters.
                    var commonParametersNew = new Dictionary<string, ParameterInfo>(newAllParameters);
                    var newParameters = new List<ParameterInfo>();
                    _allElementsTable = converter.RefillDataTable(_allElements, hiddenColumnsNew, ref newAllParameters,
                        ref commonParametersNew,
                        _allDocuments, true, _allElementsTable, newGroups, _allDocuments);
                }

                Agregate(_allElementsTable);
            }
            catch (Exception e1)
            {
                Agregate(_allElementsTable);
            }
        }

        /// <summary>
        /// Ignores the incoming list and always returns quantity then mark.
        /// </summary>
        public override List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            list = new List<ParameterInfo>();
            list.Add(ParameterInfo.GetQuantityParameterInfo());
            list.Add(ParameterInfo.GetMarkParameterInfo());
            return list;
        }

        /// <summary>
        /// The controller is created before base initialization. The change-value menu is hidden
        /// because the grid shows aggregated, read-only values.
        /// </summary>
        public override void Init(string specifiedParametersFileName)
        {
            controler = new ElementInfoControlerModify2();
            base.Init(specifiedParametersFileName);
            bidBrowser.GridContextMenu.Items["menuItemChangeValue"].Visible = false;
            bidBrowser.DataUpdate += bidBrowser_DataUpdate;
        }

        private void bidBrowser_DataUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Saves the UI state and runs the parameter dialog; only when the dialog is accepted is
        /// the data re-aggregated and the UI state restored.
        /// </summary>
        public override void GenericButton_Click(object sender, EventArgs e)
        {
            bool needRefreshData = false;
            bidBrowser.CollectUiData();
            RunGeneric(ref needRefreshData);
            if (needRefreshData)
            {
                Agregate(_allElementsTable);
                bidBrowser.SetUiData();
            }
        }

        /// <summary>
        /// Shows the parameter selection dialog over the flat table. On OK it rebuilds the selected
        /// parameter list with its "Total" flags and saves it for Agregate to load. It then rebinds
        /// the grid, reapplies the rows that were visible, and drops grouping fields that are no
        /// longer selected.
        /// </summary>
        private void RunGeneric(ref bool needRefreshData)
        {
            SelectedParametersInfoList = null;
            HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
            var selectElementsForm =
                new SelectElementsForm4Agregation(allParameters, commonParameters, LoadSelectedParameters(),
                    ref _allElementsTable);
            var du = new DgvUtils();
            du.KeyFieldName = "Description";
            // Key presses in the available-parameters grid move the current cell using the
            // "Description" column as the key.
            selectElementsForm.dgAvailable.KeyPress += du.DataGridView_SetCurrentCell;
            selectElementsForm.ShowDialog();
            if (selectElementsForm.DialogResult == DialogResult.OK)
            {
                needRefreshData = true;
                var list = new List<ParameterInfo>();
                foreach (DataGridViewRow row in (IEnumerable)selectElementsForm.dgSelected.Rows)
                {
                    var parameterInfo = row.Cells["ParameterInfo"].Value as ParameterInfo;
                    // Quantity is always marked as a total; for other parameters a DBNull checkbox
                    // counts as false.
                    if (parameterInfo.Name == "res_Quantity")
                    {
                        var keyValues = new List<KeyValue>();
                        KeyValue.AddItem(ref keyValues, "Total", true.ToString());
                        parameterInfo.KeyValueList = keyValues;
                    }
                    else
                    {
                        var keyValues = new List<KeyValue>();
                        var total = false;
                        if (!(row.Cells["Total"].Value is DBNull))
                        {
                            total = (bool)row.Cells["Total"].Value;
                        }

                        KeyValue.AddItem(ref keyValues, "Total", total.ToString());
                        parameterInfo.KeyValueList = keyValues;
                    }

                    list.Add(parameterInfo);
                }

                // Saved so the next LoadSelectedParameters in Agregate returns this list;
                // SelectedParametersInfoList also enables colouring of the selected columns.
                SaveSelectedParameters(list);
                SelectedParametersInfoList = list;

                selectedParameters = new List<string>(list.Select(x => x.Name));

                AddSpecialColumns();
                // Rebinds the current grouped table with the new columns. The caller aggregates
                // again afterwards, because needRefreshData is already true.
                bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler);
                if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
                {
                    try
                    {
                        // Keeps only grid rows whose hidden element was visible before the dialog;
                        // any failure leaves the grid unfiltered.
                        bidBrowser.FilterRows(gridRow =>
                            selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)gridRow)["ZALTEZAElementHid"]));
                    }
                    catch
                    {
                    }
                }

                var newController = controler as ElementInfoControlerAQ1;
                if (newController == null)
                {
                    return;
                }

                // Grouping fields the controller reports against the new selection are removed
                // from the saved grouping, and the remaining fields keep their order.
                List<string> fieldsToDelete = newController.CheckFilterSelected4Delete(list);
                if (fieldsToDelete.Count <= 0)
                {
                    return;
                }

                string[] fields = newController.GetFilterSelectedFields(out string _, null);
                var keptFields = new List<string>();
                foreach (string keyField in fields)
                {
                    if (!fieldsToDelete.Contains(keyField))
                    {
                        keptFields.Add(keyField);
                    }
                }

                ElementInfoControlerAQ1.SerializeSelected(keptFields);
            }
        }

        public override void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
            // The handler unsubscribes itself, so only the first tree selection clears
            // selectedElements.
            bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;
            selectedElements.Clear();
        }

        /// <summary>
        /// Asks for categories again, and does nothing on cancel. Inside FormAnalyseQuantities1 it
        /// selects those categories' elements in Revit and closes the form with RefreshData, so the
        /// caller rebuilds the data. Otherwise it rebuilds here from _allElements, which the dialog
        /// has reset to an empty list.
        /// </summary>
        public override void GenericButton1_Click(object sender, EventArgs e)
        {
            bidBrowser.CollectUiData();
            if (!InitFromEmptySelection(_allDocuments, ref _allElements))
            {
                return;
            }

            var fm = FindForm() as FormAnalyseQuantities1;

            if (fm != null)
            {
                SelectionUtils.SelectElementsInDocument(uiApp.ActiveUIDocument, _selectedCategories, true);
                fm.ExitCode = FormAnalyseQuantities1.ExitCodes.RefreshData;
                fm.Close();
                return;
            }

            InitData(_allElements, _allDocuments);
            bidBrowser.SetUiData();
        }

        private void SortData(object sender, BidBrowserSortDataEventArgs e)
        {
            Utilities.Utilities.SortDataNumeric(this, e);
        }

        public override void SelectAllElementsInRevit()
        {
        }

        public override void SelectGridViewElementsInRevit()
        {
        }

        /// <summary>
        /// Re-aggregates first so that the base refresh works on the current grouped table.
        /// </summary>
        public override void RefreshConfiguration()
        {
            Agregate(_allElementsTable);
            base.RefreshConfiguration();
        }

        /// <summary>
        ///     Задаёт выделение цветом несоответствия параметров спецификации расчётных
        ///     параметров
        /// </summary>
        public override void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Grouping columns are checked against groupingParameters: one that matches no
                // schedulable field is coloured, and one whose parameter is in
                // ScheduleNoFiltersparameters gets the not-filterable colour.
                if (bidBrowser.GroupFields.Contains(bidBrowser.DataGridView.Columns[e.ColumnIndex].Name))
                {
                    try
                    {
                        foreach (KeyValuePair<string, ParameterInfo> kvp in groupingParameters)
                        {
                            if (kvp.Value.Name == bidBrowser.DataGridView.Columns[e.ColumnIndex].Name)
                            {
                                if (!_schedulableFields.Any(x =>
                                        x.ParameterId != ElementId.InvalidElementId && x.ParameterId.IntOrLong() ==
                                        kvp.Value.ParameterId))
                                {
                                    // A parameter id of -181818 is left uncoloured, but the method
                                    // still returns here.
                                    if (kvp.Value.ParameterId != -181818)
                                    {
                                        e.CellStyle.BackColor = notSchedulableFieldColor;
                                    }

                                    return;
                                }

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

                // Non-grouping columns are checked only after RunGeneric has set
                // SelectedParametersInfoList.
                if (SelectedParametersInfoList == null || SelectedParametersInfoList.Count <= 0)
                {
                    return;
                }

                foreach (ParameterInfo parInfo in SelectedParametersInfoList)
                {
                    // Skips parameters for other columns and those matching a schedulable field;
                    // the first unmatched parameter for this column colours it and ends the
                    // search.
                    if (parInfo.Name != bidBrowser.DataGridView.Columns[e.ColumnIndex].Name ||
                        _schedulableFields.Any(x =>
                            x.ParameterId != ElementId.InvalidElementId &&
                            x.ParameterId.IntOrLong() == parInfo.ParameterId))
                    {
                        continue;
                    }

                    if (parInfo.ParameterId != -181818)
                    {
                        e.CellStyle.BackColor = notSchedulableFieldColor;
                    }

                    break;
                }
            }
            catch
            {
            }
        }
    }
}
