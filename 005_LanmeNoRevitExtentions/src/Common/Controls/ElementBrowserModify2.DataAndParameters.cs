/*
 * Builds and maintains the data behind a Revit element browser grid, and handles moving MEP spaces
 * between zones. RefreshAllData can optionally re-collect elements from every open document, then
 * builds a DataTable of parameters and hands it to bidBrowser for display. The element list, the
 * parameter dictionaries and the cached zone list are shared state that the other methods read or
 * change. Each grid row keeps its ElementInfoCS in the hidden "ZALTEZAElementHid" column, which is
 * how row lookups and zone changes find the Revit element. Selected-parameter choices are saved to
 * XML so they last between sessions.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Ac.Mui;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using LanmeNo.CommonControls;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Repository;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Preload;
using Microsoft.VisualBasic.Devices;
using Microsoft.VisualBasic.FileIO;
using Prism;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using Task = System.Threading.Tasks.Task;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementBrowserModify2 : UserControl
    {
        /// <summary>
        /// Parameter id that the string overload of ChangeSpaceZone reads from a space as an
        /// ElementId and resolves to the Phase used when it creates a zone.
        /// </summary>
        private const BuiltInParameter SpacePhaseParameter = (BuiltInParameter)(-1012113);

        /// <summary>
        /// Writes the list as XML under the application data folder, using the given file name.
        /// </summary>
        public static void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string fileName)
        {
            AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, fileName);
        }

        /// <summary>
        /// Sets column headers from the saved selected parameters first, then from the grouping
        /// parameters. A parameter with an mlCode gets its localized string. Without one, a known
        /// prefix is removed from its trimmed name. Columns not in the grid are skipped.
        /// </summary>
        public void SetGridMultiLanguage()
        {
            var dataGridView = bidBrowser.dataGridView;

            // The selected-parameter list is loaded lazily, so the first call here may read it
            // from storage.
            if (_selectedParametersInfoList == null)
                _selectedParametersInfoList = LoadSelectedParameters();

            if (_selectedParametersInfoList != null)
            {
                foreach (var pm in _selectedParametersInfoList)
                {
                    // A localization code takes priority over the name-prefix rule below.
                    if (!string.IsNullOrEmpty(pm.mlCode))
                    {
                        if (dataGridView.Columns.Contains(pm.Name))
                        {
                            dataGridView.Columns[pm.Name].HeaderText = Localization.GetString(pm.mlCode);
                        }
                    }
                    else
                    {
                        // Any failure while renaming one header is swallowed, so the remaining
                        // columns still get processed.
                        try
                        {
                            if (dataGridView.Columns.Contains(pm.Name))
                            {
                                // "CCSSpace" is tested before "CCS" because it also starts with
                                // "CCS". For example "CCSSpaceArea" (12 chars) gives Substring(8,
                                // 4) = "Area", while "CCSFlow" gives "Flow".
                                if (pm.Name.Trim().StartsWith("CCSSpace"))
                                {

                                    dataGridView.Columns[pm.Name].HeaderText = pm.Name.Trim().Substring(8, pm.Name.Trim().Length - 8);
                                }
                                else if (pm.Name.Trim().StartsWith("CCS"))
                                {

                                    dataGridView.Columns[pm.Name].HeaderText = pm.Name.Trim().Substring(3, pm.Name.Trim().Length - 3);
                                }
                            }
                        }
                        catch { }
                    }
                }
            }

            if (groupingParameters != null)
            {
                // An empty grouping dictionary is filled with the hidden grouping-field
                // parameters, so their headers get translated as well.
                if (groupingParameters.Count == 0)
                {
                    ElementsToDataTable et = new ElementsToDataTable(false);
                    groupingParameters = et.GetHidenGroupingFieldParameterInfoRefactor();
                }

                foreach (var pm in groupingParameters)
                {
                    // Entries with a null ParameterInfo value are ignored.
                    if (pm.Value != null)
                    {
                        if (!string.IsNullOrEmpty(pm.Value.mlCode))
                        {
                            if (dataGridView.Columns.Contains(pm.Value.Name))
                            {
                                dataGridView.Columns[pm.Value.Name].HeaderText = Localization.GetString(pm.Value.mlCode);
                            }
                        }
                        else
                        {
                            try
                            {
                                if (dataGridView.Columns.Contains(pm.Value.Name))
                                {
                                    if (pm.Value.Name.Trim().StartsWith("CCSSpace"))
                                    {
                                        dataGridView.Columns[pm.Value.Name].HeaderText = pm.Value.Name.Trim().Substring(8, pm.Value.Name.Trim().Length - 8);
                                    }
                                    else if (pm.Value.Name.Trim().StartsWith("CCS"))
                                    {
                                        dataGridView.Columns[pm.Value.Name].HeaderText = pm.Value.Name.Trim().Substring(3, pm.Value.Name.Trim().Length - 3);
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the table built by the most recent successful RefreshAllData, or null before the
        /// first build.
        /// </summary>
        public DataTable GetDataTable()
        {
            return _dataTable;
        }

        /// <summary>
        /// Linear scan of the grid that matches on FullId. It returns the first matching row, or
        /// null if nothing matches.
        /// </summary>
        public DataGridViewRow GetRow(ElementInfoCS elementInfo)
        {
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                ElementInfoCS element = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (element != null && element.FullId == elementInfo.FullId)
                {

                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as the FullId overload, but it matches on the Revit element's UniqueId.
        /// </summary>
        public DataGridViewRow GetRow(Element element)
        {
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                ElementInfoCS ele = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (ele != null && element.UniqueId == ele.Element.UniqueId)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the set from every row in the grid, not only the highlighted rows. Rows whose
        /// cell cannot be read are skipped.
        /// </summary>
        public void SetSelectedElements()
        {
            selectedElements = new HashSet<ElementInfoCS>();
            foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
            {
                try
                {
                    ElementInfoCS element = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    selectedElements.Add(element);
                }
                catch (Exception)
                {

                }
            }
        }

        public Dictionary<string, ParameterInfo> GetAllParameters()
        {
            return allParameters;
        }
        public List<ElementInfoCS> GetAllElements()
        {
            return _allElements;
        }

        /// <summary>
        /// Groups the loaded elements' categories by numeric id. Elements with no category throw
        /// inside the inner try and are skipped. Null is returned only if the outer enumeration
        /// fails.
        /// </summary>
        public Dictionary<long, Category> GetAllElementsCategories()
        {
            try
            {
                Dictionary<long, Category> categories = new Dictionary<long, Category>();
                List<ElementInfoCS> allElements = GetAllElements();
                foreach (var item in allElements)
                {
                    try
                    {
                        if (!categories.ContainsKey(item.Element.Category.Id.IntOrLong()))
                        {
                            categories.Add(item.Element.Category.Id.IntOrLong(), item.Element.Category);
                        }
                    }
                    catch { }
                }
                return categories;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Has the shape of an event handler. The sender is expected to be a boxed int row count,
        /// and any other value leaves the label unchanged.
        /// </summary>
        public void SetRowsCountCallBack(object rowCount, EventArgs e)
        {
            try
            {
                labelNumberOfRowsValue.Text = ((int)rowCount).ToString();
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the whole grid. The steps are: re-collect elements if asked, reset the
        /// parameter dictionaries, add special columns, record category names, build the table,
        /// then add extra columns, remove duplicate rows and initialize the browser. Returns false
        /// only when the table builder returns null.
        /// </summary>
        public virtual bool RefreshAllData(bool extractNewElements = false)
        {
            if (extractNewElements)
            {
                // Re-collection replaces _allElements, so it must happen before the category names
                // and the table are built from that list.
                ExtractNewElementsForUpdate();
            }
            // The dictionaries are recreated so that BuildTable can fill them by ref with this
            // build's parameters.
            allParameters = new Dictionary<string, ParameterInfo>();
            hiddenColumns = new HashSet<string>();
            commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
            groupingParameters = new Dictionary<string, ParameterInfo>();
            ElementsToDataTable etd = new ElementsToDataTable(false);

            AddSpecialColumns();

            for (int i = 0; i < _allElements.Count; i++)
            {
                if (!CategoryNames.Contains(_allElements[i].Category))
                {
                    CategoryNames.Add(_allElements[i].Category);
                }
            }

            // With one category, e.g. "Spaces", CategoryName becomes " - Spaces" and the grid is
            // treated as single-category. With no categories, both fields keep their previous
            // values.
            if (CategoryNames.Count == 1)
            {//Set CategoryName if there is only one category in list
                CategoryName = " - " + CategoryNames.ElementAt(0);
                _isMultipleCategories = false;
            }
            else if (CategoryNames.Count > 1)
            {
                CategoryName = "";
                _isMultipleCategories = true;
            }

            // Either every parameter of the elements becomes a column, or only the saved selected
            // parameters do. In both cases allParameters is still fully populated.
            if (!useCreateTableBySelectedParameters)
            {
                this._dataTable = etd.BuildTable(_allElements, hiddenColumns, ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);

            }
            else
            {
                this._dataTable = etd.BuildTableBySelectedParametersWithAllParametersExtraction(_allElements, _selectedParametersInfoList, hiddenColumns, new HashSet<string>(), ref allParameters, ref commonParameters, _allDocuments, false, true, ref groupingParameters);
            }

            if (_dataTable == null)
                return false;


            if (AdditionalSpecialColumns != null)
            {
                AddAdditionalSpectialColumnsForTable();
            }

            // Duplicate rows are removed only when a tree view controller is present, and this
            // runs before Init so the browser never sees the duplicates.
            if (bidBrowser != null && bidBrowser.treeViewController != null)
            {
                AddUniqueIDandRemoveDublicatedRows(ref _dataTable);
            }


            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler, _allElements, _allDocuments);
            bidBrowser.AfterConfigure += bidBrowser.FillMoreElementInfoIfNeeded;
            // The element manager is created once and reused by later refreshes. It is tied to the
            // hidden element column so it can map rows back to elements.
            if (_bem == null)
            {
                _bem = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                _bem.GenerateElementSelectionFunction();
            }

            return true;
        }

        /// <summary>
        /// Re-collects elements for the categories currently shown, across all documents in
        /// _allDocuments. Categories are keyed by name, taken from the existing elements, and fall
        /// back to _selectedCategories when none are found. Exceptions are swallowed, which can
        /// leave the list partly rebuilt.
        /// </summary>
        private void ExtractNewElementsForUpdate()
        {
            try
            {
                if (selectedCategories == null)
                {
                    selectedCategories = new Dictionary<string, Category>();
                }
                foreach (var item in _allElements)
                {
                    try
                    {
                        if (item != null && item.Element != null)
                        {
                            if (item.Element.Category != null && item.Element.Category.Id != null)
                            {
                                if (!selectedCategories.ContainsKey(item.Element.Category.Name))
                                {
                                    selectedCategories.Add(item.Element.Category.Name, item.Element.Category);
                                }
                            }
                        }
                    }
                    catch { }
                }

                // The fallback applies only when the current elements gave no categories, for
                // example when the list was empty.
                if (selectedCategories == null || (selectedCategories != null && selectedCategories.Count == 0))
                {
                    if (_selectedCategories != null && _selectedCategories.Count > 0)
                    {
                        if (selectedCategories == null)
                        {
                            selectedCategories = new Dictionary<string, Category>();
                        }
                        try
                        {
                            foreach (var item in _selectedCategories)
                            {
                                if (!selectedCategories.ContainsKey(item.Name))
                                {
                                    selectedCategories.Add(item.Name, item);
                                }
                            }
                        }
                        catch { }
                    }

                }
                if (selectedCategories != null)
                {
                    if (selectedCategories.Count > 0)
                    {
                        // The old list is cleared only when at least one category is known.
                        // Otherwise the current elements are kept.
                        _allElements.Clear();

                        foreach (var item in selectedCategories)
                        {
                            if (item.Value != null)
                            {
                                if (item.Value.Id != null)
                                {
                                    foreach (var doc in _allDocuments)
                                    {
                                        // Only instances are collected, because
                                        // WhereElementIsNotElementType excludes types. The
                                        // optional FilterElementFunction can drop further
                                        // elements.
                                        FilteredElementCollector elements = new(doc);
                                        foreach (var e in elements.OfCategoryId(item.Value.Id).WhereElementIsNotElementType())
                                        {
                                            if (FilterElementFunction == null || FilterElementFunction(e))
                                            {
                                                ElementInfoCS eics = new ElementInfoCS(e, true);
                                                if (CollectAdditionalInfoForElement != null)
                                                {
                                                    CollectAdditionalInfoForElement(eics);
                                                }

                                                // Elements whose document path differs from the
                                                // active document's path come from another document
                                                // and are marked read-only.
                                                if (uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                                                {
                                                    eics.ReadOnly = true;
                                                }
                                                _allElements.Add(eics);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Cleared so that the next call derives the categories again from the
                        // newly collected elements.
                        selectedCategories.Clear();
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Moves every space in the selected rows into the given zone. Each space is first removed
        /// from its current zone one at a time, then all are added together. Old non-default zones
        /// left empty are deleted, and the grid's zone columns are updated.
        /// </summary>
        private bool ChangeSpaceZone(Zone zone)
        {
            // A row with several selected cells appears only once after Distinct.
            List<DataGridViewRow> SelectedRows = this.bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
            List<Zone> OldZones = new List<Zone>();
            Autodesk.Revit.DB.Mechanical.SpaceSet spaceset1 = new Autodesk.Revit.DB.Mechanical.SpaceSet();
            foreach (DataGridViewRow SelectedRow in SelectedRows)
            {
                Space space = null;
                // Rows whose element cell is DBNull, or whose element is not a Space, are left out
                // of the move.
                if (this.bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(SelectedRow.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                {
                    ElementInfoCS elei = (ElementInfoCS)SelectedRow.Cells["ZALTEZAElementHid"].Value;


                    if (elei.Element != null)
                    {
                        space = elei.Element as Autodesk.Revit.DB.Mechanical.Space;
                    }
                }

                if (space != null)
                {
                    spaceset1.Insert(space);
                    Autodesk.Revit.DB.Mechanical.SpaceSet spaceset2 = new Autodesk.Revit.DB.Mechanical.SpaceSet();
                    spaceset2.Insert(space);
                    try
                    {
                        // Old zones are deduplicated with ElementComparer, so a zone holding
                        // several moved spaces is checked only once later.
                        if (!OldZones.Contains(space.Zone, ElementComparer<Zone>.Instance))
                        {
                            OldZones.Add(space.Zone);
                        }
                        // Removal failures, such as a space with no zone, are swallowed and the
                        // space is still added to the target set.
                        space.Zone.RemoveSpaces(spaceset2);
                    }
                    catch
                    {
                    }
                }
            }

            // If Revit rejects the addition, false is returned. By then the spaces have already
            // been removed from their old zones, and no cleanup or grid update takes place.
            try
            {
                zone.AddSpaces(spaceset1);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                return false;

            }

            foreach (Zone z in OldZones.Select(zn => zn))
            {
                if (z != null)
                {
                    // Default zones are never deleted. For any other empty zone, the cached Zones
                    // entry is removed before the element is deleted from the document.
                    if (z.Spaces.Size == 0 && !z.IsDefaultZone)
                    {
                        Zone localZ = z;
                        Zone rz = Zones.Where(zn => zn.Id.IntOrLong() == localZ.Id.IntOrLong()).Single();
                        Zones.Remove(rz);
                        DocumentUtils.DeleteElement(uiApp.ActiveUIDocument.Document, z);

                    }

                }
            }


            // The grid change is made in the bound DataTable rather than in the grid cells, and
            // only when a zone column exists.
            DataTable dt = (this.bidBrowser.dataGridView.DataSource) as DataTable;
            if (dt.Columns.Contains("Zone Name") || dt.Columns.Contains("Zone"))
            {

                List<System.Data.DataRow> DTRows = new List<System.Data.DataRow>();
                foreach (DataGridViewRow SelectedRow in SelectedRows)
                {
                    System.Data.DataRow dr = null;
                    // A bound row may be a DataRow or a DataRowView, so both forms are unwrapped
                    // to the underlying DataRow.
                    if (SelectedRow.DataBoundItem is System.Data.DataRow)
                    {
                        dr = SelectedRow.DataBoundItem as System.Data.DataRow;
                    }
                    else
                    {
                        dr = (SelectedRow.DataBoundItem as System.Data.DataRowView).Row;
                    }
                    DTRows.Add(dr);
                }

                bool IsAllowEditZoneName = false;
                bool IsAllowEditZone = false;
                {
                    // Zone columns may be read-only, so they are unlocked before the new zone name
                    // is written into each selected row.
                    if (dt.Columns.Contains("Zone Name"))
                    {
                        dt.Columns["Zone Name"].ReadOnly = false;
                        IsAllowEditZoneName = true;
                    }
                    if (dt.Columns.Contains("Zone"))
                    {
                        dt.Columns["Zone"].ReadOnly = false;
                        IsAllowEditZone = true;
                    }

                    try
                    {
                        foreach (System.Data.DataRow row in DTRows)
                        {
                            if (dt.Columns.Contains("Zone Name"))
                            {

                                row.SetField("Zone Name", zone.Name);
                            }
                            if (dt.Columns.Contains("Zone"))
                            {

                                row.SetField("Zone", zone.Name);
                            }
                        }
                    }
                    catch { }
                    // "Zone Name" is locked again after the write.
                    if (dt.Columns.Contains("Zone Name"))
                    {

                        if (IsAllowEditZoneName)
                        {
                            dt.Columns["Zone Name"].ReadOnly = true;
                        }
                    }
                    if (dt.Columns.Contains("Zone"))
                    {

                        if (IsAllowEditZone)
                        {
                            dt.Columns["Zone"].ReadOnly = false;
                        }
                    }
                }
            }
            // AcceptChanges makes the written values the table's current state, so they are not
            // treated as pending edits. The table is then bound to the grid again.
            dt.AcceptChanges();
            bidBrowser.dataGridView.DataSource = dt;
            return true;

        }

        /// <summary>
        /// Creates a new zone named newZoneName and moves the selected spaces into it. Only the
        /// first selected row supplies the level and phase. The move itself is done by the Zone
        /// overload and covers all selected rows.
        /// </summary>
        private void ChangeSpaceZone(string newZoneName)
        {
            List<DataGridViewRow> SelectedRows = this.bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
            if (SelectedRows.Count > 0)
            {
                DataGridViewRow SelectedRow = SelectedRows.First();
                {
                    ElementId phid = null;
                    Space space = null;
                    if (this.bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid") && !(SelectedRow.Cells["ZALTEZAElementHid"].Value is System.DBNull))
                    {
                        ElementInfoCS elei = (ElementInfoCS)SelectedRow.Cells["ZALTEZAElementHid"].Value;

                        if (elei.Element != null)
                        {
                            space = elei.Element as Autodesk.Revit.DB.Mechanical.Space;
                        }

                    }


                    if (space != null)
                    {
                        // The phase is read through SpacePhaseParameter. If the id does not
                        // resolve to a Phase, null is passed to NewZone.
                        phid = ParameterUtilsAc.GetParameter(space, SpacePhaseParameter).AsElementId();
                        Phase phase = null;
                        phase = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, phid) as Phase;

                        Level sl = LevelUtils.Level(space);
                        var newzone = uiApp.ActiveUIDocument.Document.Create.NewZone(sl, phase);
                        newzone.Name = newZoneName;
                        // The new zone is added to the cache, so the Zones getter does not need to
                        // query the document again.
                        if (!Zones.Any(x => x.Id == newzone.Id))
                            Zones.Add(newzone);
                        // A false result means Revit refused to add the spaces to the new zone.
                        if (!ChangeSpaceZone(newzone))
                        {
                            MessageBox.Show("Unexpected Error Ocuured. Pleas try again.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily caches all non-default zones of the active document. The query runs again only
        /// when the cache is empty, for example after every cached zone has been deleted by
        /// ChangeSpaceZone.
        /// </summary>
        public List<Zone> Zones
        {
            get
            {
                if (_zones.Count == 0)
                {
                    FilteredElementCollector fec = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);
                    ElementClassFilter zoneFilter = new ElementClassFilter(typeof(Zone));

                    _zones.Clear();

                    foreach (var z in fec.WherePasses(zoneFilter).ToElements())
                    {
                        if ((z as Zone) != null)
                        {
                            var zz = z as Zone;
                            if (zz.IsDefaultZone == false)
                                _zones.Add(zz);
                        }
                    }
                }
                return _zones;
            }
        }

        /// <summary>
        /// Reports whether a handler is assigned to AfterSelectParameters.
        /// </summary>
        public bool IsAfterSelectParametersDefined()
        {
            if (AfterSelectParameters == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Filters the loaded elements by numeric category id. Elements whose category lookup
        /// throws are skipped.
        /// </summary>
        public List<Element> GetAllElementsAsElementsForCategory(long catId)
        {

            List<Element> allElements = new List<Element>();
            foreach (var item in _allElements)
            {
                if (item != null && item.Element != null)
                {
                    try
                    {
                        if (item.Element.Category != null && item.Element.Category.Id.IntOrLong() == catId)
                            allElements.Add(item.Element);
                    }
                    catch { }
                }
            }
            return allElements;
        }

        /// <summary>
        /// Same category filter as above, applied to the currently selected elements instead of all
        /// loaded ones.
        /// </summary>
        public List<Element> GetSelectedElementsCategory(long catId)
        {

            List<Element> allEle = GetSelectedElements();
            List<Element> allElements = new List<Element>();
            foreach (var item in allEle)
            {
                if (item.Category != null && item.Category.Id.IntOrLong() == catId)
                    allElements.Add(item);
            }
            return allElements;
        }

        /// <summary>
        /// Unwraps the ElementInfoCS list to Revit elements, skipping null entries and entries
        /// without an element.
        /// </summary>
        public List<Element> GetAllElementsAsElements()
        {
            List<Element> allElements = new List<Element>();
            foreach (var item in _allElements)
            {
                if (item != null && item.Element != null)
                {
                    allElements.Add(item.Element);
                }
            }
            return allElements;
        }

        /// <summary>
        /// Adds a parameter to the visible selection and saves it. Nothing happens if
        /// selectedParameters is null or already has the name.
        /// </summary>
        public void AddToSelectedParameters(ParameterInfo p)
        {
            if (selectedParameters != null && !selectedParameters.Any(x => x == p.Name))
            {
                selectedParameters.Add(p.Name);
                // The stored list is reloaded and extended here, rather than the in-memory list
                // being saved. If loading returns null, the name stays in selectedParameters but
                // nothing is saved.
                List<ParameterInfo> allSelectedParameters = LoadSelectedParameters();
                if (allSelectedParameters != null)
                {
                    allSelectedParameters.Add(p);

                    AddToSelectedParametersInfoList(p);
                    SaveSelectedParameters(allSelectedParameters);
                    if (_addedSelectedParametersByCommans == null)
                    {
                        _addedSelectedParametersByCommans = new List<string>();
                    }
                    // Records which names were added through this method, with no duplicates.
                    if (_addedSelectedParametersByCommans.Any(x => x == p.Name) == false)
                    {
                        _addedSelectedParametersByCommans.Add(p.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Name-based variant: the name must be a key in allParameters from the last refresh, and
        /// unknown names are ignored.
        /// </summary>
        public void AddToSelectedParameters(string parameterName)
        {
            if (selectedParameters != null && !selectedParameters.Any(x => x == parameterName))
            {
                KeyValuePair<string, ParameterInfo> pair = allParameters.FirstOrDefault(x => x.Key == parameterName);
                if (pair.Value != null)
                {
                    selectedParameters.Add(parameterName);
                    List<ParameterInfo> allSelectedParameters = LoadSelectedParameters();
                    if (allSelectedParameters != null)
                    {
                        allSelectedParameters.Add(pair.Value);
                        AddToSelectedParametersInfoList(pair.Value);
                        SaveSelectedParameters(allSelectedParameters);
                        if (_addedSelectedParametersByCommans == null)
                        {
                            _addedSelectedParametersByCommans = new List<string>();
                        }
                        if (_addedSelectedParametersByCommans.Any(x => x == parameterName) == false)
                        {
                            _addedSelectedParametersByCommans.Add(parameterName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds to the in-memory selected list unless a parameter with the same Name is already
        /// there. A null list throws, and the exception is swallowed.
        /// </summary>
        public void AddToSelectedParametersInfoList(ParameterInfo p)
        {
            try
            {
                if (!_selectedParametersInfoList.Any(x => x.Name == p.Name))
                {
                    _selectedParametersInfoList.Add(p);
                }
            }
            catch { }
        }
    }
}
