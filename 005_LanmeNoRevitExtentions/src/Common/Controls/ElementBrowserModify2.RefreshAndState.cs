/*
 * Refreshes a grid browser of Revit elements and keeps its view state (row filters, sort order,
 * grid-level filters, visible rows and the grid layout captured by DataGridViewState) across
 * rebuilds. The light refresh refills columns in the existing table, and the heavy refresh
 * rebuilds all data through RefreshAllData. Both take a snapshot before re-initialising the
 * browser, reapply it afterwards, then raise AfterSelectParameters. StoreFormState and
 * RestoreFormState save the same kind of snapshot into _formState and reapply it later, so
 * StoreFormState has to run first. InitTypes prepares the fields, the parameter list, the
 * DataTable and the browser. The remaining methods add, remove and update rows per element and
 * answer category queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Global;
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.MepUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        /// <summary>
        /// Refills one column (parameterName), or each name in parameterNames, in the browser's
        /// existing table without collecting elements again. With resetFilter false it returns
        /// right after the refill. That early return also skips AfterSelectParameters and the final
        /// grid Refresh.
        /// </summary>
        public void RefreshDataLIGHT(string parameterName = "",
                                         List<string> parameterNames = null,
                                         bool regenerate = true,
                                         bool resetFilter = true,
                                         bool getParameterFromType = false)
        {
            try
            {
                if (regenerate)
                {
                    // Runs before any column is refilled, so the refill reads the document as it
                    // stands after this step.
                    DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
                }
                // Captures the grid layout before Init rebuilds the grid. It is restored near the
                // end of the method.
                DataGridViewState DGSTATE = new DataGridViewState(bidBrowser.dataGridView);
                // RefillColumn takes this table by ref, so DATA may point to another instance
                // afterwards. Init receives DATA, not the browser's old field.
                DataTable DATA = bidBrowser._dataTable;

                // A null or empty list falls back to the single name. For example, parameterNames
                // = [] with parameterName "Mark" refills only "Mark".
                if (parameterNames == null || (parameterNames != null && parameterNames.Count == 0))
                {
                    ElementsToDataTable.RefillColumn(ref DATA, parameterName, getParameterFromType);
                }
                else
                {
                    foreach (var parName in parameterNames)
                    {
                        // A failure on one name is swallowed, so the remaining names are still
                        // refilled.
                        try
                        {
                            ElementsToDataTable.RefillColumn(ref DATA, parName, getParameterFromType);
                        }
                        catch (Exception)
                        { }
                    }
                }

                if (!resetFilter)
                {
                    return;
                }

                // The filter, sort and grid-filter lists are copied into new lists before Init.
                // This lets the values in effect before re-initialisation be assigned back after
                // it.
                List<KeyValue> rowFilter = new List<KeyValue>();
                if (bidBrowser.RowFilter != null)
                { 
                    rowFilter.AddRange(bidBrowser.RowFilter); 
                }

                List<string> sort = new List<string>();
                if (bidBrowser.Sort != null)
                { 
                    sort.AddRange(bidBrowser.Sort); 
                }

                List<KeyValue> rowFilterGrid = new List<KeyValue>();
                if (bidBrowser.RowFilterGrid != null)
                { 
                    rowFilterGrid.AddRange(bidBrowser.RowFilterGrid); 
                }

                // Read before Init so it reflects the rows visible before the rebuild.
                HashSet<ElementInfoCS> selected = GetCurrentGridViewRows();

                bidBrowser.Init(uiApp, DATA, selectedParameters, (BidBrowserControler)controler, _allElements, _allDocuments);
                bidBrowser.RowCountChanged += SetRowsCountCallBack;
                bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;

                // The element manager is created only once per control. Its hidden column name,
                // "ZALTEZAElementHid", is the column that holds each row's ElementInfoCS, and the
                // filters below read it.
                if (_bem == null)
                {
                    _bem = new BidBrowserElementManagerModify2(this.bidBrowser, "ZALTEZAElementHid", this.uiApp, pnDynamicSection);
                    _bem.GenerateElementSelectionFunction();
                }

                // Limits the rebuilt grid to the elements that were visible before. An empty or
                // null set leaves all rows in place.
                if (selected != null && selected.Count > 0)
                {
                    bidBrowser.FilterRows(a => selected.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
                }

                SetRowsCountCallBack(bidBrowser.dataGridView.Rows.Count, null);

                // The lists are assigned back before CollectUiData and SetUiData, so those calls
                // see the restored filters and sort.
                bidBrowser.Sort = sort;
                bidBrowser.RowFilter = rowFilter;
                bidBrowser.RowFilterGrid = rowFilterGrid;
                bidBrowser.CollectUiData();
                bidBrowser.SetUiData();

                try
                {
                    // The flag stays false only while the layout is restored. It is set true again
                    // before the column-selection handler runs.
                    _bem._deleteCompleted = false;
                    DGSTATE.RestoreState(bidBrowser.dataGridView);
                    _bem._deleteCompleted = true;
                    _bem._bidBrowser_AfterSelectColumns(null, null);
                }
                catch
                {
                }

            }
            catch
            {
            }

            // This still runs when the refresh above failed, because the outer catch swallows
            // every exception.
            try
            {
                if (AfterSelectParameters != null)
                {
                    AfterSelectParameters(null, null);
                }
            }
            catch
            {
            }

            bidBrowser.dataGridView.Refresh();
        }

        /// <summary>
        /// Rebuilds all data through RefreshAllData under a progress window, then reapplies the
        /// snapshot the same way the light refresh does. With newElementsCreated true the previous
        /// visible-row set is not applied, so newly added elements are not filtered out. The
        /// progress window is hidden at the end whether the work succeeded or not.
        /// </summary>
        public void RefreshDataHEAVY(bool newElementsCreated = false, bool refreshElementInfo = false)
        {


            Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
            try
            {
                // Taken before RefreshAllData replaces the rows.
                HashSet<ElementInfoCS> selected = GetCurrentGridViewRows();

                DataGridViewState DGSTATE = new DataGridViewState(bidBrowser.dataGridView);

                List<KeyValue> rowFilter = new List<KeyValue>();
                if (bidBrowser.RowFilter != null)
                {
                    rowFilter.AddRange(bidBrowser.RowFilter);
                }
                List<string> sort = new List<string>();
                if (bidBrowser.Sort != null)
                {
                    sort.AddRange(bidBrowser.Sort);
                }

                List<KeyValue> rowFilterGrid = new List<KeyValue>();
                if (bidBrowser.RowFilterGrid != null)
                {
                    rowFilterGrid.AddRange(bidBrowser.RowFilterGrid);
                }

                bool IHaveMadeEmptyFilter = false;

                // Runs at most two passes. If filtering by the old visible rows leaves the grid
                // empty (for example, all of them were deleted), the set is cleared and the data
                // rebuilt once more without that filter. A grid with rows, or a finished second
                // pass, ends the loop.
                while (true)
                {
                    RefreshAllData(refreshElementInfo);

                    if (!newElementsCreated && selected != null && selected.Count > 0)
                    {
                        bidBrowser.FilterRows(a => selected.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
                    }

                    if (IHaveMadeEmptyFilter || bidBrowser.dataGridView.RowCount != 0)
                        break;
                    IHaveMadeEmptyFilter = true;
                    // Clearing the set makes the second pass skip the row filter, because the
                    // check above requires Count > 0.
                    selected.Clear();
                }

                SetRowsCountCallBack(bidBrowser.dataGridView.Rows.Count, null);

                bidBrowser.Sort = sort;
                bidBrowser.RowFilter = rowFilter;
                bidBrowser.RowFilterGrid = rowFilterGrid;
                bidBrowser.CollectUiData();
                bidBrowser.SetUiData();

                try
                {
                    _bem._deleteCompleted = false;
                    DGSTATE.RestoreState(bidBrowser.dataGridView);
                    _bem._deleteCompleted = true;
                    _bem._bidBrowser_AfterSelectColumns(null, null);
                }
                catch { }

                bidBrowser.dataGridView.Refresh();
            }
            catch
            { }

            try
            {
                if (AfterSelectParameters != null)
                {
                    AfterSelectParameters(null, null);
                }
            }
            catch
            { }

            if (Progress.IsShown)
            {
                Progress.Hide();
            }
        }

        /// <summary>
        /// Replaces _formState with a new snapshot of visible rows, layout, row filter, grid filter
        /// and sort. The lists are new copies, so later changes to the browser's own lists do not
        /// alter the snapshot.
        /// </summary>
        public void StoreFormState()
        {
            _formState = new Modify2State();
            HashSet<ElementInfoCS> selected = GetCurrentGridViewRows();
            DataGridViewState DGSTATE = new DataGridViewState(bidBrowser.dataGridView);

            List<KeyValue> rowFilter = new List<KeyValue>();
            if (bidBrowser.RowFilter != null)
            {
                rowFilter.AddRange(bidBrowser.RowFilter);
            }
            List<string> sort = new List<string>();
            if (bidBrowser.Sort != null)
            {
                sort.AddRange(bidBrowser.Sort);
            }

            List<KeyValue> rowFilterGrid = new List<KeyValue>();
            if (bidBrowser.RowFilterGrid != null)
            {
                rowFilterGrid.AddRange(bidBrowser.RowFilterGrid);
            }

            _formState.dgState = DGSTATE;
            _formState.RowFilter = rowFilter;
            _formState.RowFilterGrid = rowFilterGrid;
            _formState.selectedElementsFromCurrentGridView = selected;
            _formState.Sort = sort;
        }

        /// <summary>
        /// Reapplies the snapshot to the current data without rebuilding it. The stored list
        /// objects are assigned directly, so the browser and _formState share them afterwards. Any
        /// failure is swallowed, including a _formState that StoreFormState never set.
        /// </summary>
        public void RestoreFormState()
        {
            try
            {
                if (_formState.selectedElementsFromCurrentGridView != null && _formState.selectedElementsFromCurrentGridView.Count > 0)
                {
                    bidBrowser.FilterRows(a => _formState.selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
                }

                SetRowsCountCallBack(bidBrowser.dataGridView.Rows.Count, null);

                bidBrowser.Sort = _formState.Sort;
                bidBrowser.RowFilter = _formState.RowFilter;
                bidBrowser.RowFilterGrid = _formState.RowFilterGrid;
                bidBrowser.CollectUiData();
                bidBrowser.SetUiData();
                // The layout is restored last, after the filters and sort have reshaped the rows.
                _formState.dgState.RestoreState(bidBrowser.dataGridView);
                bidBrowser.dataGridView.Refresh();
            }
            catch
            { }
        }

        /// <summary>
        /// Collects the distinct category names of _allElements in the order they first appear. An
        /// exception returns whatever was gathered so far, possibly an empty list.
        /// </summary>
        public List<string> GetAllElementsCategoriesNames()
        {
            List<string> result = new List<string>();
            try
            {
                var distinctCategories = _allElements.Select(item => item.Category).Distinct();
                foreach (var distCategory in distinctCategories)
                {
                    result.Add(distCategory);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns the internal list itself, not a copy. Callers that modify it change this
        /// control's state.
        /// </summary>
        public List<Category> GetSelectedCategories()
        {
            return _selectedCategories;
        }

        /// <summary>
        /// Replaces the reference only. Elements of any category are accepted despite the parameter
        /// name.
        /// </summary>
        public void SetAllElememts(List<ElementInfoCS> newWallElements)
        {
            _allElements = newWallElements;
        }


        /// <summary>
        /// Rolls back parameters that commands added. Each one still in selectedParameters and
        /// present in allParameters is removed from selectedParameters and from the saved list, and
        /// the saved list is then written back.
        /// </summary>
        internal void ButtonCancelClicked()
        {
            if (_addedSelectedParametersByCommans != null && _addedSelectedParametersByCommans.Count > 0)
            {
                var tmp = LoadSelectedParameters();
                foreach (string parameterName in _addedSelectedParametersByCommans)
                {
                    if (selectedParameters != null && selectedParameters.Any(x => x == parameterName))
                    {
                        // FirstOrDefault on a dictionary yields a default pair with a null Value
                        // when the key is missing, so the null check below covers absent
                        // parameters.
                        var foundParameterKeyPair = allParameters.FirstOrDefault(x => x.Key == parameterName);
                        if (foundParameterKeyPair.Value != null)
                        {
                            selectedParameters.Remove(parameterName);
                            if (tmp != null)
                            {
                                // Finds the index of the first saved entry with this name. The
                                // flag prevents RemoveAt from hitting the last index when no entry
                                // matched.
                                int index = -1;
                                bool b = false;
                                foreach (var sp in tmp)
                                {
                                    index++;
                                    if (sp.Name == parameterName)
                                    {
                                        b = true;
                                        break;
                                    }
                                }
                                if (b)
                                {
                                    tmp.RemoveAt(index);
                                }
                            }
                        }
                    }
                }
                SaveSelectedParameters(tmp);
            }
        }

        /// <summary>
        /// Returns each column that owns at least one selected cell, once, in the order
        /// SelectedCells enumerates them.
        /// </summary>
        internal List<string> GetSelectedColumnsNames()
        {
            var result = new List<string>();
            foreach (DataGridViewColumn column in bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct())
            {
                result.Add(column.Name);
            }
            return result;
        }

        /// <summary>
        /// Re-collects every non-type element of the category from all documents into _allElements.
        /// Elements from documents whose PathName differs from the active document's are marked
        /// read-only. The heavy refresh then runs with newElementsCreated true, so the old
        /// visible-row filter is not applied.
        /// </summary>
        public void RefreshData(Category category)
        {
            GetCurrentGridViewRows();
            // Clears the list in place. Any holder of the same instance, such as the list
            // InitTypes received, sees it emptied.
            _allElements.Clear();

            foreach (var d in _allDocuments)
            {
                var elems = new FilteredElementCollector(d).OfCategoryId(category.Id).WhereElementIsNotElementType();
                foreach (var el in elems)
                {
                    var elCs = new ElementInfoCS(el, true);
                    if (uiApp.ActiveUIDocument.Document.PathName != d.PathName)
                    {
                        elCs.ReadOnly = true;
                    }
                    _allElements.Add(elCs);
                }
            }
            RefreshDataHEAVY(true, false);
        }

        /// <summary>
        /// Stores the arguments, resets the parameter collections, builds the DataTable and
        /// initialises the browser. When the passed list is empty, the method collects the elements
        /// itself. It returns false only when BuildTable returns null.
        /// </summary>
        internal bool InitTypes(Autodesk.Revit.UI.UIApplication uiApp, 
                                List<Document> allDocuments, 
                                List<ElementInfoCS> elements, 
                                HashSet<long> categoryIds)
        {
            _selectedCategories = new List<Category>();

            this._allElements = elements;
            this._allDocuments = allDocuments;
            this.uiApp = uiApp;

            selectedElements = new HashSet<ElementInfoCS>();
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();

            // Starts as an empty copy of the just-reset allParameters, but as a separate instance
            // that BuildTable receives alongside it.
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);

            groupingParameters = new Dictionary<string, ParameterInfo>();

            ElementsToDataTableSpecific etd = new ElementsToDataTableSpecific(false);

            // Collected elements are appended to the caller's list, so the caller sees them after
            // the call.
            if (elements.Count == 0)
            {
                bidBrowser._controler = controler;
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                string categoryType = string.Empty;
                // Only the first id in categoryIds is used. The list always holds exactly one
                // entry, so both count checks below pass.
                var categories = new List<Category>{uiApp.ActiveUIDocument.Document.Settings.Categories[(BuiltInCategory)categoryIds.FirstOrDefault()]};
                if (categories.Count == 1)
                {
                      Category c = categories.First();
                      categoryType = c.Name;
                      _selectedCategories.Add(c);
                }

                if (categories.Count > 0)
                {
                    // The controller's two file names are built from the category name. For a
                    // category named "Walls", the grouping file is groupingFilePreffix +
                    // selectedParametersFilePreffix + "Walls.xml" and the parameter file is
                    // selectedParametersFilePreffix + "Walls.xml". An existing controller of the
                    // right type is re-initialised rather than replaced.
                    var controlerP2 = controler as ElementInfoControlerModify2;
                    if (controlerP2 == null)
                    {
                        controler = new ElementInfoControlerModify2(groupingFilePreffix + selectedParametersFilePreffix + categoryType + ".xml",
                                                                    selectedParametersFilePreffix + categoryType + ".xml");
                    }
                    else
                    {
                        controlerP2.Init(groupingFilePreffix + selectedParametersFilePreffix + categoryType + ".xml",
                                                                    selectedParametersFilePreffix + categoryType + ".xml");
                    }
                    bidBrowser._controler = controler;


                    // The groups are read after the new controller is assigned to the browser, and
                    // every collected element is initialised with them.
                    var groups = bidBrowser.GetSelectedGroups();
                    foreach (var category in categories)
                    {
                        foreach (Document d in allDocuments)
                        {
                            var elems = new FilteredElementCollector(d).OfCategoryId(category.Id).WhereElementIsNotElementType();
                            foreach (var el in elems)
                            {
                                ElementInfoCS elCs = new ElementInfoCS(el, false);
                                elCs.InitalizeFieldsByGroups(el, allDocuments, false, groups);
                                if (uiApp.ActiveUIDocument.Document.PathName != d.PathName)
                                {
                                    elCs.ReadOnly = true;
                                }
                                elements.Add(elCs);
                            }
                        }
                    }
                    RefreshSelectedParameters(selectedParametersFilePreffix + categoryType + ".xml");
                    foreach (ElementInfoCS elCs in elements)
                    {
                        selectedElements.Add(elCs);
                    }
                }
                // Shows the progress window again after it was hidden before collection.
                Progress.Show(false, false);
            }
            // A null result means there is no saved list. Defaults are built and saved so the next
            // load finds a list.
            _selectedParametersInfoList = LoadSelectedParameters();
            if (_selectedParametersInfoList != null)
            {
                selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            }
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                SaveSelectedParameters(_selectedParametersInfoList);
                selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            }

            AddSpecialColumns();


            // CategoryName gets " - " plus the name when exactly one entry is present, and an
            // empty string when there are more. With no entries, both fields keep their previous
            // values.
            for (int i = 0; i < elements.Count; i++)
            {
                CategoryNames.Add(elements[i].Category);
            }

            if (CategoryNames.Count == 1)
            {
                CategoryName = " - " + CategoryNames.ElementAt(0);
                _isMultipleCategories = false;
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
                _isMultipleCategories = true;
            }

            // The localised "Selected" caption is passed as a column that BuildTable skips.
            var skipColumns = new HashSet<string>();
            skipColumns.Add(Localization.GetString("globalCaptionSelected"));

            // The table starts with a GAPDISTANCE string column. BuildTable's return value
            // replaces the field, and a null result makes InitTypes return false.
            this._dataTable = new DataTable();
            this._dataTable.Columns.Add("GAPDISTANCE", typeof(string));

            this._dataTable = etd.BuildTable(elements,
                                            hiddenColumns,
                                            allParameters,
                                            commonParameters,
                                            allDocuments,
                                            _dataTable,
                                            skipColumns);

            if (this._dataTable == null)
            {
                return false;
            }
            else
            {
                bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler, elements, _allDocuments);
                bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;

                // Created only the first time, as in the light refresh.
                if (_bem == null)
                {
                    _bem = new BidBrowserElementManagerModify2(this.bidBrowser, "ZALTEZAElementHid", this.uiApp, pnDynamicSection);
                    _bem.GenerateElementSelectionFunction();
                }
                return true;
            }
        }
        /// <summary>
        /// Copies each row of newDataTable that passes the browser's row filter into the table
        /// bound to the grid, matching columns by name. A column missing from the source row is
        /// skipped by the inner catch and keeps its default value. Nothing happens when the grid is
        /// not bound to a DataTable.
        /// </summary>
        public void AddNewDataRowsToGrid(DataTable newDataTable)
        {
            try
            {
                var dt = this.bidBrowser.dataGridView.DataSource as DataTable;
                if (dt != null && dt.Columns != null)
                {
                    foreach (DataRow row in newDataTable.Rows)
                    {
                        if (bidBrowser.CheckRowFilter(row))
                        {
                            var newRow = dt.NewRow();
                            foreach (DataColumn column in dt.Columns)
                            {
                                try
                                {
                                    newRow[column.ColumnName] = row[column.ColumnName];
                                }
                                catch
                                { }
                            }
                            dt.Rows.Add(newRow);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Removes, for each id, the first bound row whose hidden ElementInfoCS has that Id. This
        /// scans the rows once per id, so the cost is ids times rows.
        /// </summary>
        public void RemoveDataRowsFromGrid(HashSet<long> elementIdsForRemove)
        {
            try
            {
                var dt = this.bidBrowser.dataGridView.DataSource as DataTable;

                foreach (var removingId in elementIdsForRemove)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            var el = row["ZALTEZAElementHid"] as ElementInfoCS;
                            if (el != null && removingId == el.Id)
                            {
                                dt.Rows.Remove(row);
                                // Breaking right after Remove is required, because continuing the
                                // foreach over a modified Rows collection would throw.
                                break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only for a non-null, non-type element with a category whose id is among the
        /// keys of GetAllElementsCategories. Every other case, including an exception, returns
        /// false.
        /// </summary>
        public bool Check(Element element)
        {
            try
            {
                if (element is ElementType)
                {
                    return false;
                }


                if (element == null)
                {
                    return false;
                }

                if (element.Category == null)
                {
                    return false;
                }

                var checkCategory = element.Category.Id.IntOrLong();
                var allElementsCategories = GetAllElementsCategories();
                var isWithMe = false;
                foreach (var category in allElementsCategories)
                {
                    if (checkCategory == category.Key)
                    {
                        isWithMe = true;
                        break;
                    }
                }

                if (isWithMe == false)
                {
                    return false;
                }
                return true;

            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the Category only when exactly one category key exists, otherwise null.
        /// </summary>
        public Category GetSingleCategory()
        {
            try
            {
                var allElementsCategories = GetAllElementsCategories();
                if (allElementsCategories.Count == 1)
                {
                    var firstPair = allElementsCategories.FirstOrDefault();
                    return firstPair.Value;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Adds a row for the element to _dataTable only if no row already carries its UniqueId, so
        /// repeated calls for the same element add one row. HiddenParameters is created on first
        /// use.
        /// </summary>
        internal void MAIN_DATATABLE_Add(Element el)
        {
            var NewDataTable = _dataTable;
            var row = bidBrowser.GetDataRowUniqueID(NewDataTable, el.UniqueId);

            if (row == null)
            {
                Dictionary<string, Parameter> AVAILABLE_PARAMETERS = new Dictionary<string, Parameter>();
                var EIC_ELEMENT = new ElementInfoCS(el, true);
                if (HiddenParameters == null)
                 { 
                    HiddenParameters = new HashSet<string>(); 
                 }

                var P = ElementsToDataTable.GetParameterNamesAndValuesTEMP(HiddenParameters, AVAILABLE_PARAMETERS, EIC_ELEMENT);
                DataRow ADD_ROW = NewDataTable.NewRow();
                ElementsToDataTable.NewMethodOpeningsRow(true, AVAILABLE_PARAMETERS, EIC_ELEMENT, P, ADD_ROW);

                ADD_ROW["UNIQUE_ID"] = el.UniqueId;
                
                // Set inside try because the table may lack this column. In that case the row is
                // added without it.
                try 
                {
                    ADD_ROW["IS_VIRTUAL_ROW"] = false; 
                }
                catch 
                { }
                
                NewDataTable.Rows.Add(ADD_ROW);
            }
        }

        /// <summary>
        /// With the flag false, returns the selected elements. With the flag true, returns every
        /// grid element when no whole row is selected (for example, only single cells are
        /// selected), otherwise the selected rows' elements. Returns null on an exception.
        /// </summary>
        public List<ElementInfoCS> GetSelectedElementInfoCSList(bool allGridDataIf1CellSetected)
        {
            try
            {
                if (allGridDataIf1CellSetected == false)
                {
                    return GetSelectedElementInfoCSList();
                }
                else
                {
                if ((bidBrowser.dataGridView.SelectedRows == null) || (bidBrowser.dataGridView.SelectedRows.Count == 0))
                {
                    return GetGridViewElementInfos();
                }
                else
                {
                    if (bidBrowser.dataGridView.SelectedRows.Count > 0)
                    {
                        return GetSelectedElementInfoCSList();
                    }
                }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Walks every grid row and keeps the ElementInfoCS whose Element is non-null. Rows holding
        /// DBNull in the hidden column, and rows that throw, are skipped.
        /// </summary>
        public List<ElementInfoCS> GetGridViewElementInfos()
        {
            var elements = new List<ElementInfoCS>();
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                try
                {
                    if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(row.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                    {
                        var elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
                        if (elementInfo.Element != null)
                        {
                            elements.Add(elementInfo);
                        }
                    }
                }
                catch
                {
                }
            }
            return elements;
        }



        /// <summary>
        /// Fills _selectedCategories only while it is still null, resolving each id through the
        /// first document's category settings. After InitTypes has set the list, this does nothing.
        /// Ids that fail to resolve are skipped.
        /// </summary>
        public void SetSelectedCategories(List<Document> allDocuments, HashSet<ElementId> categories)
        {
            try
            {
                if (allDocuments != null && allDocuments.Count > 0
                    && categories != null && categories.Count > 0
                    && _selectedCategories == null)
                {
                    Document document = allDocuments[0];
                    _selectedCategories = new List<Category>();
                    foreach (ElementId id in categories)
                    {
                        try
                        {
                            var categ = document.Settings.Categories[(BuiltInCategory)id.IntOrLong()];
                            _selectedCategories.Add(categ);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloads the saved parameter list, replaces shared entries with their live counterparts,
        /// rebuilds selectedParameters and re-initialises the browser on the current _dataTable,
        /// without the element and document arguments.
        /// </summary>
        public virtual void RefreshConfiguration()
        {
            _selectedParametersInfoList = LoadSelectedParameters();
            RefreshParameterInfoForSharedParameters(_selectedParametersInfoList);
            selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            AddSpecialColumns();
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)controler);
        }

        /// <summary>
        /// Replaces each selected entry with the allParameters entry that has the same name, is
        /// shared on both sides, has the same GUID and has a ParameterId other than -1. For
        /// example, a saved shared entry whose live match has ParameterId 123 is swapped for that
        /// live entry. Failures leave the entry unchanged.
        /// </summary>
        private void RefreshParameterInfoForSharedParameters(List<ParameterInfo> selectedParametersInfoList)
        {
            try
            {
                List<ParameterInfo> allParametersInfos = allParameters.Values.ToList();
                if (allParameters != null)
                {
                    for (int i = 0; i < selectedParametersInfoList.Count; i++)
                    {
                        try
                        {
                            ParameterInfo selectedInfo = selectedParametersInfoList[i];
                            if (selectedInfo != null)
                            {
                                ParameterInfo found = allParametersInfos.Find(x => ParameterInfo.GetParameterInfoName(x) == selectedInfo.Name &&
                                                                          x.IsShared == true && selectedInfo.IsShared == true &&
                                                                          x.SharedGUID == selectedInfo.SharedGUID);
                                if (found != null && found.ParameterId != -1)
                                {
                                    selectedParametersInfoList[i] = found;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Matches the element's category id against _selectedCategories. A null category or list
        /// throws inside try, which yields false.
        /// </summary>
        public bool IsElementInSelectedCategories(Element element)
        {
            try
            {
                var categoryId = element.Category.Id.IntOrLong();
                foreach (var category in _selectedCategories)
                {
                    if (category.Id.IntOrLong() == categoryId)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Writes the element's current values first into _dataTable and then into the table bound
        /// to the grid. The mode flag picks between the full update and the update limited to the
        /// selected parameter list.
        /// </summary>
        public void UpdateData(Element el)
        {
            try
            {

                if (useCreateTableBySelectedParameters == false)
                {
                    ElementsToDataTable.UpdateData(el, ref _dataTable, CollectAdditionalInfoForElement);
                }
                else
                {
                    ElementsToDataTable.UpdateDataBySelectedParametersList(el, _selectedParametersInfoList, ref _dataTable, CollectAdditionalInfoForElement);
                }

                DataTable dt = bidBrowser.dataGridView.DataSource as DataTable;

                // Read-only columns are unlocked so the update can write to them. Only the columns
                // unlocked here are locked again afterwards, so columns that were already writable
                // keep their state.
                HashSet<string> changedColumnsList = new HashSet<string>();
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.ReadOnly == true)
                    {
                        column.ReadOnly = false;
                        changedColumnsList.Add(column.ColumnName);
                    }
                }
                if (useCreateTableBySelectedParameters == false)
                {
                    ElementsToDataTable.UpdateData(el, ref dt, CollectAdditionalInfoForElement);
                }
                else
                {
                    ElementsToDataTable.UpdateDataBySelectedParametersList(el, _selectedParametersInfoList, ref dt, CollectAdditionalInfoForElement);
                }
                foreach (string column in changedColumnsList)
                {
                    dt.Columns[column].ReadOnly = true;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
