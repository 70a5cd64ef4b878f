/*
 * Shows the elements of one category in a parameter grid, either as a blocking dialog or as a
 * modeless window driven by the application's Idling event. ElementParametersInsert picks a
 * starting element and category, and PrepareElements builds the DataSet. That DataSet holds the
 * selected elements, the instance and type parameter lists, the chosen parameters with the
 * grouping fields first, and finally the Elements table filled by the viewer. Fields such as
 * _dsData, oCategory, oElement, categoriesAndGroups and rowFilter carry state between rebuilds, so
 * a new category, a new parameter set or a new grouping keeps the user's row filter. In modeless
 * mode revitApp_Idling shows the form, runs queued tasks in the API context, and calls
 * ElementParametersInsert again when the form asks for a change.
 */
using LanmeNo.Revit.Extentions.BID;
using LanmeNo.Revit.Extentions.BIDGUI.Forms;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using LanmeNo.Revit.Extentions.Common.StorageClasses;
using LanmeNo.Revit.Extentions.LevelSectionRowAddition;
using LanmeNo.Revit.Extentions.MEP;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Global;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Parameter = LanmeNo.Revit.Extentions.VB.PelreLiaSerialization.Parameter;
using ParameterType = LanmeNo.Revit.Extentions.VB.PelreLiaSerialization.ParameterType;
using Point = System.Drawing.Point;
using Form = System.Windows.Forms.Form;

namespace LanmeNo.Revit.Extentions.VB.InsertElements;

public class InsertElements
{
    /// <summary>
    /// When set, PrepareElements uses this list instead of the active document selection. It is
    /// rebuilt from SelectedElementsInfo when that is given, and ChooseCategory resets it to null
    /// once a category is picked.
    /// </summary>
    public List<Element> SelectedElements = null;

    /// <summary>
    /// When true, ElementParametersInsert hides the dialog-only buttons, subscribes to Idling and
    /// returns at once; revitApp_Idling shows the form later.
    /// </summary>
    public bool Modless = false;

    /// <summary>
    /// Copied onto the form's InsertElementsControler before each form is shown.
    /// </summary>
    public bool LeaveSelectedComponents = false;

    /// <summary>
    /// When non-null, its elements become the selection and the grouping is reset to defaults. In
    /// modeless mode the preselected columns and the source form are also published through
    /// AppDomain data.
    /// </summary>
    public List<ElementInfoCS> SelectedElementsInfo = null;

    public bool HideRelatedElementsTab = false;

    /// <summary>
    /// Read only when SelectedElementsInfo is set; each entry becomes one instance-parameter column
    /// of a viewer built from scratch.
    /// </summary>
    public List<ParameterInfo> ParameterInfoList = null;

    /// <summary>
    /// In modeless mode with SelectedElementsInfo, these columns are selected in the first grid
    /// row, and the first name becomes the current cell.
    /// </summary>
    public List<string> SelectedColumnsNames = null;

    /// <summary>
    /// Published under the AppDomain key for the selected form; when FormFromBidData is also set,
    /// it overwrites this because it is written second.
    /// </summary>
    public MODIFY2_TEST FormFrom = null;

    public FormBidData FormFromBidData = null;

    /// <summary>
    /// Forces the category shown. When no element of it can be found, PrepareElements shows a
    /// message and cancels instead of asking the user.
    /// </summary>
    public Category SelectedCategory = null;

    /// <summary>
    /// Applied only when greater than zero, so both -1 and 0 leave the form on its default tab.
    /// </summary>
    public int TabControlMainSelectedIndex = -1;

    public bool CloseForm = false;

    public FamilySymbolsData SelectedFamilySymbolsData = null;

    /// <summary>
    /// Holds the chosen categories and the grouping fields. It is loaded per category in
    /// PrepareElements, and its grouping fields become the leading "System" columns of
    /// SelectedParameters.
    /// </summary>
    internal zaltezaChoosedCategories categoriesAndGroups = null;

    /// <summary>
    /// When set, the next PrepareElements pass uses this viewer once instead of loading one from
    /// its XML file, then clears the field.
    /// </summary>
    internal zaltezaElementViewer elementViewer = null;

    /// <summary>
    /// Any mode other than Normal gives the viewer file name a ModifyEnergy suffix. The two energy
    /// modes also make ChooseCategory record no categories.
    /// </summary>
    internal FormElementsBid.WorkMode modifyParametersMode = FormElementsBid.WorkMode.Normal;

    /// <summary>
    /// Rebuilt on every PrepareElements pass and by RunConfig. Its tables are InstanceParameters,
    /// ParametersList, ParametersGroups, SelectedParameters and SelectedElements, plus Elements
    /// once the viewer has prepared data.
    /// </summary>
    internal DataSet _dsData;

    internal UIApplication _uiApp;

    /// <summary>
    /// Set once an element from the selection has been added to dtSelectedElements as a starting
    /// element.
    /// </summary>
    internal bool _selectQualifyed = false;

    internal string _transactionGroupName;

    internal HashSet<ElementInfo> elementSet = null;

    /// <summary>
    /// Remembers where the grouping dialog was last closed; it is reused whenever ConfigureGrouping
    /// is given positive center coordinates after the first show.
    /// </summary>
    internal Point groupingFormLocation;

    /// <summary>
    /// Replaced with a fresh root each time a new grouping is accepted.
    /// </summary>
    internal TreeNode groupingTreeRoot = null;

    /// <summary>
    /// Keeps the application whose Idling event was subscribed, so revitApp_Idling can unsubscribe
    /// from the same object.
    /// </summary>
    private UIApplication revitApp;

    /// <summary>
    /// One-shot flag: the first Idling tick that finds the modeless form hidden shows it and clears
    /// this flag.
    /// </summary>
    private bool CanShowForm = false;

    /// <summary>
    /// The modeless form; while null, revitApp_Idling does nothing.
    /// </summary>
    private Form modifyFormModless = null;

    /// <summary>
    /// Identifies the updater that MyTriger registers when the modeless form is first shown and
    /// unregisters when it closes; both calls must use this same id.
    /// </summary>
    private Guid updaterIDGuid = new Guid("D62915DF-0E1A-41BB-89E7-4CB411F2D2C0");

    /// <summary>
    /// Passed to every FormElementsBidInsert this class creates.
    /// </summary>
    private Dictionary<int, int> selectedComponentsIdList = null;

    private Category oCategory = null;

    private Element oElement = null;

    private zaltezaFormData oFormData = null;

    /// <summary>
    /// Row filter of the Elements view. It is saved when a dialog closes or before a modeless
    /// rebuild, and SetRowFilter applies it again to the rebuilt table.
    /// </summary>
    private string rowFilter = null;

    /// <summary>
    /// Set by PrepareElements to "ElementFiltering_&lt;category name&gt;_ChoosenCategories.xml";
    /// ConfigureGrouping saves the grouping to this file.
    /// </summary>
    private string groupingFileName = null;

    /// <summary>
    /// Two columns, Id and ElementObject. A copy of it goes into each freshly built DataSet.
    /// </summary>
    private DataTable dtSelectedElements = null;

    private bool bRunAgain = false;

    /// <summary>
    /// When true, PrepareElements opens the parameter chooser before building data. It is reset to
    /// false after the chooser runs and at the end of a successful build.
    /// </summary>
    private bool bForceElementParameters = false;

    private string _libraryLocation;

    /// <summary>
    /// Handed to every viewer PrepareElements uses; the default accepts all elements. XmlIgnore
    /// keeps the delegate out of XML serialization of this class.
    /// </summary>
    [XmlIgnore]
    public Predicate<Element> AllowElementFilter = (Element x) => true;

    /// <summary>
    /// Only stores its arguments; libraryLocation and TransactionGroupName are passed on to every
    /// FormElementsBidInsert.
    /// </summary>
    public InsertElements(UIApplication uiApp, string TransactionGroupName, string libraryLocation = "")
    {
        _uiApp = uiApp;
        _transactionGroupName = TransactionGroupName;
        _libraryLocation = libraryLocation;
    }

    /// <summary>
    /// Builds the data, then shows the grid. In dialog mode it loops until the user ends it,
    /// rebuilding the data for category, configuration and grouping requests. In modeless mode it
    /// returns Cancelled as soon as the form is set up.
    /// </summary>
    public Result ElementParametersInsert(bool expandAllNodes = false)
    {
        // With a forced category, the start is any element of that category. The first currently
        // selected element, if there is one, replaces it; a failure to read the selection is
        // ignored.
        if (SelectedCategory != null)
        {
            oCategory = SelectedCategory;
            oElement = CollectorUtils.GetElementSingleOfCategory(_uiApp.ActiveUIDocument.Document, oCategory);
            try
            {
                List<Element> selectedElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
                if (selectedElements.Count > 0)
                {
                    oElement = selectedElements[0];
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }
        // The empty WorkMode makes this first build clear the saved element filter and re-read the
        // selection.
        Result result = PrepareElements(ref bForceElementParameters, ref oCategory, ref bRunAgain, ref oElement, ref oFormData, ref rowFilter, ref groupingFileName, ref dtSelectedElements, "");
        // Each pass creates a new form over the freshly built _dsData. The loop stops as soon as a
        // build leaves no Elements table.
        while (result == Result.Succeeded && _dsData!.Tables.Contains("Elements"))
        {
            // The grouping field names are passed so the form can group on the same fields that
            // PrepareElements put first in SelectedParameters.
            FormElementsBidInsert modifyForm = new FormElementsBidInsert(_uiApp, _dsData, oCategory, bRunAgain, oElement, categoriesAndGroups.GroupingFields.Select((zaltezaChoosedCategoryGroupingField f) => f.FieldName), _libraryLocation, _transactionGroupName, this, oFormData, selectedComponentsIdList, expandAllNodes);
            try
            {
                // Titles the related-elements tab with the category name; any failure is ignored.
                modifyForm.TabPageRelatedElements.Text = oCategory.Name;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
            modifyForm.ControlInsertElements.InsertElementsControler.CloseForm = CloseForm;
            modifyForm.ControlInsertElements.InsertElementsControler.LeaveSelectedComponents = LeaveSelectedComponents;
            // Applies the filter saved from the previous form to the rebuilt table, dropping
            // clauses whose columns no longer exist.
            SetRowFilter();
            // The inner loop repeats only for AdjustView, which shows the same form again without
            // rebuilding. Every other exit code leaves it, either to rebuild or to return.
            while (true)
            {
                // Clears both AppDomain keys so values from an earlier run are not seen by this
                // form.
                AppDomain.CurrentDomain.SetData("AppConfig.InsertElementsSelectedFields.", null);
                AppDomain.CurrentDomain.SetData("AppConfig.InsertElementsSelectedForm.", null);
                if (HideRelatedElementsTab)
                {
                    modifyForm.TabControlMain.TabPages.Remove(modifyForm.TabPageRelatedElements);
                }
                try
                {
                    if (TabControlMainSelectedIndex > 0)
                    {
                        modifyForm.TabControlMain.SelectedIndex = TabControlMainSelectedIndex;
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    ProjectData.ClearProjectError();
                }
                // Modeless set-up: the form is not shown here. The Idling handler shows it on the
                // next idle tick, so this call returns before the user works in it.
                if (Modless)
                {
                    revitApp = _uiApp;
                    try
                    {
                        revitApp.Idling -= revitApp_Idling;
                        revitApp.Idling += revitApp_Idling;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception ex2 = ex;
                        ProjectData.ClearProjectError();
                    }
                    int onlyOne = 1;
                    modifyFormModless = modifyForm;
                    // The adjust-view, category, OK and view-related menu items are hidden in
                    // modeless mode, and Cancel becomes a localized Close button.
                    modifyForm.buttonAdjustView.Visible = false;
                    modifyForm.buttonSelectCategory.Visible = false;
                    modifyForm.buttonOK.Visible = false;
                    modifyForm.buttonCancel.Text = Localization.GetString("buttonClose");
                    modifyForm.menuItemRefreshView.Visible = false;
                    modifyForm.ToolStripSeparator1.Visible = false;
                    modifyForm.menuItemShowElementById.Visible = false;
                    modifyForm.menuItemIsolateSelectedElementsInActiveView.Visible = false;
                    modifyForm.menuItemUnhideHiddenElements.Visible = false;
                    // Adds a filter menu entry that limits the grid to currently selected
                    // elements. Both inserts use index 0, so the entry ends up above its
                    // separator.
                    ToolStripMenuItem showSelectedElements = new ToolStripMenuItem();
                    showSelectedElements.Name = "miFilterSelected";
                    showSelectedElements.Text = "Show Selected Elements";
                    showSelectedElements.Click += miFilterSelected_Click;
                    modifyForm.cmFilter.Items.Insert(0, new ToolStripSeparator());
                    modifyForm.cmFilter.Items.Insert(0, showSelectedElements);
                    // Lets the first Idling tick show the form.
                    if (onlyOne != 0)
                    {
                        CanShowForm = true;
                    }
                    else
                    {
                        CanShowForm = false;
                    }
                    // The first row's cells for the requested columns are selected, the first one
                    // made current. A missing column is skipped silently.
                    if (SelectedElementsInfo != null)
                    {
                        try
                        {
                            AppDomain.CurrentDomain.SetData("AppConfig.InsertElementsSelectedFields.", null);
                            if (SelectedColumnsNames != null && SelectedColumnsNames.Count > 0)
                            {
                                try
                                {
                                    modifyForm.dgElements.CurrentCell = modifyForm.dgElements.Rows[0].Cells[SelectedColumnsNames[0]];
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    Exception ex2 = ex;
                                    ProjectData.ClearProjectError();
                                }
                                foreach (string columnName in SelectedColumnsNames)
                                {
                                    try
                                    {
                                        modifyForm.dgElements.Rows[0].Cells[columnName].Selected = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        Exception ex2 = ex;
                                        ProjectData.ClearProjectError();
                                    }
                                }
                            }
                            if (FormFrom != null)
                            {
                                AppDomain.CurrentDomain.SetData("AppConfig.InsertElementsSelectedForm.", FormFrom);
                            }
                            if (FormFromBidData != null)
                            {
                                AppDomain.CurrentDomain.SetData("AppConfig.InsertElementsSelectedForm.", FormFromBidData);
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            Exception ex2 = ex;
                            ProjectData.ClearProjectError();
                        }
                    }
                    // With a forced category, the grid opens already filtered to the selected
                    // elements of that category.
                    if (SelectedCategory != null)
                    {
                        miFilterSelected_Click(null, null);
                    }
                    // Cancelled is returned because the modeless form lives on and its outcome is
                    // handled in revitApp_Idling.
                    return Result.Cancelled;
                }
                modifyForm.ShowDialog();
                // The filter is saved before any rebuild, so the next form can restore it.
                rowFilter = _dsData!.Tables["Elements"]!.DefaultView.RowFilter;
                // Selected cells are mapped to their distinct owning rows in row order; for
                // example, cells in rows 3, 1 and 3 give rows 1 and 3. Each row's ID cell is
                // converted to an int.
                IEnumerable<DataGridViewCell> cellsSelected = from cell in modifyForm.dgElements.SelectedCells.Cast<object>()
                                                              select (DataGridViewCell)cell;
                IEnumerable<DataGridViewCell> cellsSelectedSorted = from cell in cellsSelected
                                                                    orderby cell.OwningRow.Index
                                                                    select cell;
                IEnumerable<DataGridViewRow> rowsSelected = (from cell in cellsSelectedSorted
                                                             select cell.OwningRow).Distinct();
                IEnumerable<DataGridViewColumn> columnsSelected = (from cell in modifyForm.dgElements.SelectedCells.Cast<object>()
                                                                   select (DataGridViewCell)cell).Where((DataGridViewCell cell) => cell.OwningColumn.Visible)
                                                                  .Select((DataGridViewCell cell) => cell.OwningColumn)
                                                                  .Distinct();
                List<int> idsSelected = new List<int>();
                modifyForm.GetSelectedElements();
                foreach (DataGridViewRow rowSelected in rowsSelected)
                {
                    idsSelected.Add(Conversions.ToInteger(rowSelected.Cells["ID"].Value));
                }
                FormElementsBid.ExitCodes exitCode = modifyForm.ExitCode;
                // AdjustView lets the user pick one element in the model, then resets the exit
                // code. RefreshData is turned off so the same form is shown again without
                // reloading.
                if (exitCode == FormElementsBid.ExitCodes.AdjustView)
                {
                    SelectionUtils.PickOne(_uiApp.ActiveUIDocument);
                    modifyForm.RefreshData = false;
                    modifyForm.ExitCode = FormElementsBid.ExitCodes.None;
                    continue;
                }
                switch (exitCode)
                {
                    // When the category dialog is cancelled, the old element and category are
                    // kept, but the data is still rebuilt.
                    case FormElementsBid.ExitCodes.ChooseCategory:
                        {
                            Dictionary<string, object> listCatDic = null;
                            Element oElementTmp = null;
                            oElementTmp = ChooseCategory(null, ref listCatDic, true, false, Localization.GetString("labelSelectCategoryRelatedObject"));
                            if (oElementTmp != null)
                            {
                                oElement = oElementTmp;
                                oCategory = oElementTmp.Category;
                            }
                            // RunAgain redoes the selection and grouping set-up but keeps the
                            // element filter stored in AppDomain data.
                            PrepareElements(ref bForceElementParameters, ref oCategory, ref bRunAgain, ref oElement, ref oFormData, ref rowFilter, ref groupingFileName, ref dtSelectedElements, "RunAgain");
                            break;
                        }
                    case FormElementsBid.ExitCodes.ConfigureGrouping:
                        ConfigureGrouping(0, 0, groupingFileName);
                        PrepareElements(ref bForceElementParameters, ref oCategory, ref bRunAgain, ref oElement, ref oFormData, ref rowFilter, ref groupingFileName, ref dtSelectedElements, "RunAgain");
                        break;
                    // The current form state is captured in oFormData and the parameter chooser is
                    // forced. RunConfiguration skips the selection and grouping steps and goes
                    // straight to the parameter loop.
                    case FormElementsBid.ExitCodes.Configuration:
                        oFormData = new zaltezaFormData(modifyForm);
                        modifyForm = null;
                        bForceElementParameters = true;
                        PrepareElements(ref bForceElementParameters, ref oCategory, ref bRunAgain, ref oElement, ref oFormData, ref rowFilter, ref groupingFileName, ref dtSelectedElements, "RunConfiguration");
                        break;
                    // Any other exit ends the run and resets the section box; only an OK dialog
                    // result counts as success.
                    default:
                        DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
                        if (modifyForm.DialogResult == DialogResult.OK)
                        {
                            return Result.Succeeded;
                        }
                        return Result.Cancelled;
                }
                // Leaves the inner loop so the outer loop creates a new form over the rebuilt
                // data.
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Builds an "Id IN (...)" filter from the selected elements whose category matches oCategory.
    /// For ids 12 and 34 the text ", 12, 34" loses its first character, giving "Id IN ( 12, 34)".
    /// With no matches the filter is left unchanged, and any failure is ignored.
    /// </summary>
    private void miFilterSelected_Click(object sender, EventArgs e)
    {
        try
        {
            List<Element> elements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
            // The checked cast throws for an id outside the int range; the outer catch then leaves
            // the filter unchanged.
            int selectedCategoryId = checked((int)oCategory.Id.IntOrLong());
            string selectedIds = "";
            foreach (Element element in elements)
            {
                try
                {
                    // An element without a category throws here, and that element alone is
                    // skipped.
                    if (element.Category.Id.IntOrLong() == selectedCategoryId)
                    {
                        selectedIds = selectedIds + ", " + element.Id.IntOrLong();
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    ProjectData.ClearProjectError();
                }
            }
            if (!string.IsNullOrEmpty(selectedIds))
            {
                selectedIds = selectedIds.Substring(1);
                selectedIds = "Id IN (" + selectedIds + ")";
                _dsData.Tables["Elements"]!.DefaultView.RowFilter = selectedIds;
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// WorkMode selects the steps. "ShowElements" returns at once, and "RunConfiguration" skips the
    /// selection and grouping set-up. "RunAgain" redoes them but keeps the AppDomain element
    /// filter, and any other value also clears that filter. The result is Succeeded only when a
    /// non-empty Elements table was built.
    /// </summary>
    private Result PrepareElements(ref bool bForceElementParameters, ref Category oCategory, ref bool bRunAgain, ref Element oElement, ref zaltezaFormData oFormData, ref string rowFilter, ref string groupingFileName, ref DataTable? dtSelectedElements, string WorkMode = "")
    {
        if (WorkMode == "ShowElements")
        {
            bForceElementParameters = false;
            return Result.Succeeded;
        }
        if (WorkMode != "RunConfiguration")
        {
            if (WorkMode != "RunAgain")
            {
                AppDomain.CurrentDomain.SetData("PelreLiaRevitBid.elementFilter", null);
            }
            // A fresh selected-elements table is made on every mode except RunConfiguration, which
            // reuses the existing one.
            dtSelectedElements = new DataTable("SelectedElements");
            dtSelectedElements.Columns.Add("Id", typeof(int));
            dtSelectedElements.Columns.Add("ElementObject", typeof(Element));
            // A deleted or invalid starting element is replaced by another element of the same
            // category, or cleared.
            Check4BrokenElement(ref oElement, ref oCategory);
            // The selection is consulted only when the category or the element is still unknown.
            if (oCategory == null || oElement == null)
            {
                if (SelectedElementsInfo != null)
                {
                    SelectedElements = new List<Element>();
                    foreach (ElementInfoCS elementInfo in SelectedElementsInfo)
                    {
                        if (elementInfo.Element != null)
                        {
                            SelectedElements.Add(elementInfo.Element);
                        }
                    }
                }
                List<Element> selection = null;
                // An explicit SelectedElements list wins over the document selection.
                selection = (SelectedElements == null ? SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument) : SelectedElements);
                // All selected elements must share one category. If the first is a wall and a
                // later one is a door, the user gets a message and the build is cancelled.
                foreach (Element selElement in selection)
                {
                    if (selElement != null)
                    {
                        oElement = selElement;
                        if (oCategory == null)
                        {
                            oCategory = oElement.Category;
                        }
                        else if (oCategory.Id.IntOrLong() != oElement.Category.Id.IntOrLong())
                        {
                            DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
                            UtilitiesVB.ShowMessage("messageMultipleCategoriesSelected");
                            return Result.Cancelled;
                        }
                        dtSelectedElements.Rows.Add(oElement.Id.IntOrLong(), oElement);
                        _selectQualifyed = true;
                    }
                }
            }
            // With no element at all: a forced category ends with a message, otherwise the user
            // chooses a category.
            if (oElement == null)
            {
                if (SelectedCategory != null)
                {
                    UtilitiesVB.ShowMessage("messageNoElementsOfCategoryFound", SelectedCategory.Name);
                    DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
                    return Result.Cancelled;
                }
                Dictionary<string, object> listCatDic = null;
                oElement = ChooseCategory(null, ref listCatDic, true, false, Localization.GetString("labelSelectCategoryRelatedObject"));
                if (oElement != null)
                {
                    oCategory = oElement.Category;
                }
                else
                {
                    DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
                    return Result.Cancelled;
                }
            }
            if (oCategory == null)
            {
                DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
                return Result.Cancelled;
            }
            // Grouping is stored per category name. When no saved grouping loads, the defaults are
            // used without the "Category" field, since only one category is shown.
            groupingFileName = "ElementFiltering_" + oCategory.Name + "_ChoosenCategories.xml";
            categoriesAndGroups = zaltezaChoosedCategories.init(groupingFileName);
            if (categoriesAndGroups == null)
            {
                categoriesAndGroups = zaltezaChoosedCategories.DefaultValue;
                zaltezaChoosedCategoryGroupingField sys_category = categoriesAndGroups.GroupingFields.Where((zaltezaChoosedCategoryGroupingField field) => field.FieldName == "Category").Select((zaltezaChoosedCategoryGroupingField field) => field).SingleOrDefault();
                if (sys_category != null)
                {
                    categoriesAndGroups.GroupingFields.Remove(sys_category);
                }
            }
        }
        zaltezaElementViewer view = null;
        string fileName = string.Empty;
        // Runs once normally. A second pass happens only after the parameter chooser ran because
        // it was forced or because the viewer had no parameters, and it loads the viewer again.
        while (true)
        {
            // A DataTable can belong to only one DataSet, so a copy of the selected elements goes
            // into each new DataSet.
            _dsData = new DataSet("Data");
            if (!_dsData.Tables.Contains("SelectedElements"))
            {
                _dsData.Tables.Add(dtSelectedElements.Copy());
            }
            fileName = string.Empty;
            // The file name is "<category>.xml" in Normal mode, for example "Walls.xml", and
            // "Walls_ModifyEnergy.xml" in any other mode.
            if (elementViewer == null)
            {
                if (modifyParametersMode == FormElementsBid.WorkMode.Normal)
                {
                    fileName = oCategory.Name + ".xml";
                }
                else
                {
                    fileName = oCategory.Name + "_" + FormElementsBid.WorkMode.ModifyEnergy.ToString() + ".xml";
                }
                File.Exists(ApplicationData.GetFileName(fileName));
                view = zaltezaElementViewer.init(fileName);
            }
            else
            {
                view = elementViewer!;
                elementViewer = null;
            }
            try
            {
                view.AllowElementFilter = AllowElementFilter;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
            // With SelectedElementsInfo, the default grouping is used. When ParameterInfoList is
            // also given, a blank viewer gets exactly those parameters as instance parameters.
            if (SelectedElementsInfo != null)
            {
                categoriesAndGroups = zaltezaChoosedCategories.DefaultValue;
                if (ParameterInfoList != null)
                {
                    view = zaltezaElementViewer.init("");
                    view.Elements = new ElementsViewer();
                    view.Elements.Parameters = new List<Parameter>();
                    foreach (ParameterInfo parameterInfo in ParameterInfoList)
                    {
                        view.Elements.Parameters.Add(new Parameter(parameterInfo.Name, false, ParameterType.Instance, parameterInfo.ParameterGroup.ToString(), false, parameterInfo.DisplayUnitType.ToString(), parameterInfo.StorageType.ToString()));
                    }
                }
            }
            // A viewer without parameters falls back to Mark. Name is added as well when the
            // element has no Mark parameter.
            if (view.Elements == null || view.Elements.Parameters == null || view.Elements.Parameters.Count == 0)
            {
                if (view.Elements == null)
                {
                    view.Elements = new ElementsViewer();
                }
                if (view.Elements.Parameters == null)
                {
                    view.Elements.Parameters = new List<Parameter>();
                }
                view.Elements.Parameters.Add(new Parameter("Mark", false, ParameterType.Instance, "", false, "", ""));
                if (ParameterUtilsAc.GetParameter(oElement, "Mark") == null)
                {
                    view.Elements.Parameters.Add(new Parameter("Name", false, ParameterType.Instance, "", false, "", ""));
                }
            }
            InitParameters("InstanceParameters");
            InitParameters("TypeParameters");
            bool runConfig = false;
            // With an empty selection, the starting element is added for a moment so parameter
            // discovery has something to read, then removed so the selection stays empty.
            if (dtSelectedElements.Rows.Count == 0)
            {
                dtSelectedElements.Rows.Add(oElement.Id.IntOrLong(), oElement);
                runConfig = true;
            }
            bool gotParameters = GetParameters(oElement, oCategory, dtSelectedElements);
            if (runConfig)
            {
                dtSelectedElements.Rows.Clear();
            }
            // Any failure during parameter discovery cancels the build.
            if (!gotParameters)
            {
                DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
                return Result.Cancelled;
            }
            // Asks for a grouping when none exists yet.
            if (categoriesAndGroups == null || categoriesAndGroups.GroupingFields == null || categoriesAndGroups.GroupingFields.Count == 0)
            {
                ConfigureGrouping(0, 0, groupingFileName);
            }
            string title;
            // The normal exit: the viewer fills the DataSet from its parameters. Otherwise the
            // chooser dialog runs with a caption such as "<label> - Walls", and the loop repeats.
            if (!bForceElementParameters && view.Elements != null && view.Elements.Parameters != null)
            {
                view.PrepareParameters(ref _dsData);
                break;
            }
            title = Localization.GetString("labelSelectParameters") + " - " + oCategory.Name;
            RunConfig(oElement, dtSelectedElements, "", true, title, fileName);
            bForceElementParameters = false;
        }
        _ = _dsData!.Tables["SelectedParameters"];
        // Parameters that share a name with a grouping field are removed, with an exact
        // case-sensitive compare. j is stepped back after each removal so the row that moves into
        // slot j is still checked.
        for (int j = 0; j <= _dsData.Tables["SelectedParameters"].Rows.Count - 1; j++)
        {
            DataRow row = _dsData.Tables["SelectedParameters"].Rows[j];
            if (categoriesAndGroups.GroupingFields.Any((zaltezaChoosedCategoryGroupingField g) => Operators.ConditionalCompareObjectEqual(g.FieldName, row["Name"], TextCompare: false)))
            {
                _dsData.Tables["SelectedParameters"].Rows.Remove(row);
                j = checked(j - 1);
            }
        }
        List<Parameter> parametersList = new List<Parameter>();
        // Each grouping field is inserted in order at the front as a "System" parameter. Fields
        // Level and Type become rows 0 and 1, ahead of all chosen parameters; a field that fails
        // is skipped.
        for (int i = 0; i <= checked(categoriesAndGroups.GroupingFields.Count - 1); i = checked(i + 1))
        {
            try
            {
                DataRow row2 = _dsData.Tables["SelectedParameters"].NewRow();
                zaltezaChoosedCategoryGroupingField field = categoriesAndGroups.GroupingFields[i];
                row2["Name"] = field.FieldName;
                row2["ParameterType"] = "System";
                row2["ParameterGroup"] = field.FieldName;
                Parameter param = new Parameter(row2);
                parametersList.Add(param);
                _dsData.Tables["SelectedParameters"]!.Rows.InsertAt(row2, i);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                ProjectData.ClearProjectError();
            }
        }
        // The viewer builds the Elements table for the category from the prepared parameters.
        view.PrepareData(_uiApp, oCategory, ref _dsData, parametersList, fileName, _uiApp, SelectedElementsInfo);
        // A missing or empty Elements table cancels the build.
        if (_dsData!.Tables.Contains("Elements"))
        {
            if (_dsData!.Tables["Elements"].Rows.Count == 0)
            {
                DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
                return Result.Cancelled;
            }
        }
        else
        {
            DynamicSectionBox.ResetSectionBox(_uiApp.ActiveUIDocument);
            return Result.Cancelled;
        }
        // Filters and sorts on Elements compare text case-sensitively from here on.
        _dsData!.Tables["Elements"].CaseSensitive = true;
        // Grouping by LevelSection needs the extra rows that AddLevelSelectionRows adds to
        // Elements.
        if (categoriesAndGroups.GetGroupingFieldsFieldNames().Contains("LevelSection"))
        {
            DataTable elements = _dsData!.Tables["Elements"];
            LevelSectionRowAddition.LevelSectionRowAddition.AddLevelSelectionRows(ref elements, _uiApp);
        }
        bForceElementParameters = false;
        return Result.Succeeded;
    }

    /// <summary>
    /// Creates an empty parameter table in _dsData. ParameterGroupEnum holds the ForgeTypeId object
    /// itself, so ProceedParametersTables can later look up group labels from it.
    /// </summary>
    private void InitParameters(string TableName)
    {
        DataTable dataTable = new DataTable(TableName);
        dataTable.Columns.Add("Name");
        dataTable.Columns.Add("ParameterGroup");
        dataTable.Columns.Add("ParameterGroupEnum", typeof(ForgeTypeId));
        dataTable.Columns.Add("DisplayUnitType");
        dataTable.Columns.Add("StorageType");
        dataTable.Columns.Add("IsReadOnly", typeof(bool));
        _dsData.Tables.Add(dataTable);
    }

    /// <summary>
    /// Turns any exception from parameter discovery into false, which PrepareElements treats as a
    /// reason to cancel.
    /// </summary>
    private bool GetParameters(Element oElement, Category oCategory, DataTable dtSelectedElements)
    {
        try
        {
            GetParametersElement(dtSelectedElements);
            return true;
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            ProjectData.ClearProjectError();
        }
        return false;
    }

    /// <summary>
    /// Collects the union of instance parameters of all selected elements, and the union of their
    /// types' parameters, one row per name. Then ProceedParametersTables builds the derived tables.
    /// </summary>
    private void GetParametersElement(DataTable dtSelectedElements)
    {
        DataTable instanceParameters = _dsData!.Tables["InstanceParameters"];
        DataTable typeParameters = _dsData!.Tables["TypeParameters"];
        Element element = null;
        IEnumerator enumerator = default(IEnumerator);
        try
        {
            enumerator = dtSelectedElements.Rows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                element = (Element)((DataRow)enumerator.Current)["ElementObject"];
                IEnumerator enumerator2 = element.ParametersSet().GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    Autodesk.Revit.DB.Parameter parameter = (Autodesk.Revit.DB.Parameter)enumerator2.Current;
                    ProceedParameterRow(parameter, ref instanceParameters);
                }
                Element typeElement = element.GetObjectTypeAsElement();
                if (typeElement != null)
                {
                    enumerator2 = typeElement.ParametersSet().GetEnumerator();
                    while (enumerator2.MoveNext())
                    {
                        Autodesk.Revit.DB.Parameter parameterType = (Autodesk.Revit.DB.Parameter)enumerator2.Current;
                        ProceedParameterRow(parameterType, ref typeParameters);
                    }
                }
                // Family instances also get a pseudo "Type" row in the type table.
                AddPropertiesToParameters(typeParameters, element);
            }
        }
        finally
        {
            if (enumerator is IDisposable)
            {
                (enumerator as IDisposable).Dispose();
            }
        }
        ProceedParametersTables();
    }

    /// <summary>
    /// Adds a parameter to the table only if no row with the same name exists; the check uses the
    /// DefaultView filter. Parameters without a definition are ignored.
    /// </summary>
    private void ProceedParameterRow(Autodesk.Revit.DB.Parameter oParameter, ref DataTable oDataTable)
    {
        if (oParameter.Definition != null)
        {
            // The name goes through SqlEncode before it is quoted in the filter. The filter is
            // left set afterwards, which ProceedParametersTables clears.
            oDataTable.DefaultView.RowFilter = "Name='" + oParameter.Definition.Name.SqlEncode() + "'";
            if (oDataTable.DefaultView.Count == 0)
            {
                DataRow oDtrInstance = oDataTable.NewRow();
                oDtrInstance["Name"] = oParameter.Definition.Name;
                oDtrInstance["ParameterGroup"] = ParameterUtilsAc.GetParameterGroupForgeId(oParameter.Definition);
                oDtrInstance["ParameterGroupEnum"] = ParameterUtilsAc.GetParameterGroupForgeId(oParameter.Definition);
                // For Double storage the display unit id is stored. If it cannot be read, the
                // parameter is left out entirely, since the method returns before adding the row.
                if (oParameter.StorageType == StorageType.Double)
                {
                    try
                    {
                        oDtrInstance["DisplayUnitType"] = oParameter.GetUnitTypeId().TypeId;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                        return;
                    }
                }
                // For Integer storage the definition's data type id goes into DisplayUnitType;
                // other storage types leave that column empty.
                if (oParameter.StorageType == StorageType.Integer)
                {
                    oDtrInstance["DisplayUnitType"] = oParameter.Definition.GetDataType().TypeId;
                }
                oDtrInstance["IsReadOnly"] = oParameter.IsReadOnly;
                oDtrInstance["StorageType"] = oParameter.StorageType.ToString();
                oDataTable.Rows.Add(oDtrInstance);
            }
        }
    }

    /// <summary>
    /// Derives the grouped views of the parameter tables. It builds distinct group tables with
    /// labels, tags each row as Instance, Type or System, merges instance and type rows into
    /// ParametersList keyed by Name, and adds an empty SelectedParameters table with the same
    /// schema.
    /// </summary>
    private void ProceedParametersTables()
    {
        DataTable dtR = _dsData!.Tables["InstanceParameters"];
        DataTable dtT = _dsData!.Tables["TypeParameters"];
        // Filters left by ProceedParameterRow are cleared first; otherwise the views used below
        // would hold a single row.
        dtR.DefaultView.RowFilter = "";
        dtT.DefaultView.RowFilter = "";
        // ToTable with distinct set to true gives one row per ParameterGroupEnum value.
        DataTable dtRg = dtR.DefaultView.ToTable(true, "ParameterGroupEnum");
        dtRg.TableName = "InstanceParametersGroups";
        _dsData.Tables.Add(dtRg);
        DataTable dtTg = dtT.DefaultView.ToTable(true, "ParameterGroupEnum");
        dtTg.TableName = "TypeParametersGroups";
        _dsData.Tables.Add(dtTg);
        dtRg.Columns.Add("ParameterGroup");
        dtTg.Columns.Add("ParameterGroup");
        dtRg.Columns.Add("Description");
        dtTg.Columns.Add("Description");
        dtRg.Columns.Add("ParameterType");
        dtTg.Columns.Add("ParameterType");
        IEnumerator enumerator = default(IEnumerator);
        try
        {
            enumerator = dtRg.Rows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                DataRow row = (DataRow)enumerator.Current;
                ForgeTypeId forgeTypeId = (ForgeTypeId)row["ParameterGroupEnum"];
                row["Description"] = LabelUtils.GetLabelForGroup(forgeTypeId);
                row["ParameterGroup"] = forgeTypeId.ToString();
                row["ParameterType"] = "Instance";
            }
        }
        finally
        {
            if (enumerator is IDisposable)
            {
                (enumerator as IDisposable).Dispose();
            }
        }
        IEnumerator enumerator2 = default(IEnumerator);
        try
        {
            enumerator2 = dtTg.Rows.GetEnumerator();
            while (enumerator2.MoveNext())
            {
                DataRow dataRow = (DataRow)enumerator2.Current;
                ForgeTypeId forgeTypeId2 = (ForgeTypeId)dataRow["ParameterGroupEnum"];
                dataRow["Description"] = LabelUtils.GetLabelForGroup(forgeTypeId2);
                dataRow["ParameterGroup"] = forgeTypeId2.ToString();
                dataRow["ParameterType"] = "Type";
            }
        }
        finally
        {
            if (enumerator2 is IDisposable)
            {
                (enumerator2 as IDisposable).Dispose();
            }
        }
        dtR.Columns.Add("Description");
        dtT.Columns.Add("Description");
        dtR.Columns.Add("ParameterType");
        dtT.Columns.Add("ParameterType");
        IEnumerator enumerator3 = default(IEnumerator);
        try
        {
            enumerator3 = dtR.Rows.GetEnumerator();
            while (enumerator3.MoveNext())
            {
                DataRow row2 = (DataRow)enumerator3.Current;
                ForgeTypeId forgeTypeId3 = (ForgeTypeId)row2["ParameterGroupEnum"];
                row2["Description"] = LabelUtils.GetLabelForGroup(forgeTypeId3);
                row2["ParameterType"] = "Instance";
            }
        }
        finally
        {
            if (enumerator3 is IDisposable)
            {
                (enumerator3 as IDisposable).Dispose();
            }
        }
        IEnumerator enumerator4 = default(IEnumerator);
        try
        {
            enumerator4 = dtT.Rows.GetEnumerator();
            while (enumerator4.MoveNext())
            {
                DataRow row3 = (DataRow)enumerator4.Current;
                ForgeTypeId forgeTypeId4 = (ForgeTypeId)row3["ParameterGroupEnum"];
                row3["Description"] = LabelUtils.GetLabelForGroup(forgeTypeId4);
                // Type rows without a StorageType, such as the pseudo "Type" row, are classed as
                // System; all others are classed as Type.
                if (row3["StorageType"] is DBNull)
                {
                    row3["ParameterType"] = "System";
                }
                else
                {
                    row3["ParameterType"] = "Type";
                }
            }
        }
        finally
        {
            if (enumerator4 is IDisposable)
            {
                (enumerator4 as IDisposable).Dispose();
            }
        }
        // Merge matches rows on the Name key, so a name present on both an instance and its type
        // keeps the type row's values, including ParameterType "Type".
        DataTable dtParameters = dtR.Copy();
        dtParameters.PrimaryKey = new DataColumn[1] { dtParameters.Columns["Name"] };
        dtParameters.TableName = "ParametersList";
        dtParameters.Merge(dtT);
        _dsData.Tables.Add(dtParameters);
        dtParameters.DefaultView.Sort = "ParameterType, Description, Name";
        // ParametersGroups has no key, so a group present in both tables appears twice, once as
        // Instance and once as Type.
        DataTable dtGroups = dtRg.Copy();
        dtGroups.TableName = "ParametersGroups";
        dtGroups.Merge(dtTg);
        dtGroups.DefaultView.Sort = "ParameterType, Description";
        _dsData.Tables.Add(dtGroups);
        DataTable dtSelectedParameters = dtParameters.Clone();
        dtSelectedParameters.TableName = "SelectedParameters";
        _dsData.Tables.Add(dtSelectedParameters);
        // Only the working copies are dropped; InstanceParameters stays in the DataSet.
        // AcceptChanges then marks every row unchanged.
        _dsData.Tables.Remove(dtT);
        _dsData.Tables.Remove(dtRg);
        _dsData.Tables.Remove(dtTg);
        _dsData.AcceptChanges();
    }

    /// <summary>
    /// Family instances get a read-only "Type" row with an empty ForgeTypeId and no StorageType,
    /// which later classes it as System.
    /// </summary>
    private void AddPropertiesToParameters(DataTable parameterTable, Element element)
    {
        if (element is FamilyInstance)
        {
            DataRow dataRow = parameterTable.NewRow();
            dataRow["Name"] = "Type";
            dataRow["ParameterGroup"] = "Type";
            dataRow["ParameterGroupEnum"] = new ForgeTypeId();
            dataRow["IsReadOnly"] = true;
            parameterTable.Rows.Add(dataRow);
        }
    }

    /// <summary>
    /// Scans every category of every document from GetAllDocuments and keeps the first
    /// model-category element found as a sample for each category id, with category names in
    /// listCatDic. It then shows the category picker, preselected from categoriesAndGroups. It
    /// returns the sample element of the chosen category, or null when openForm is false or nothing
    /// valid is picked.
    /// </summary>
    public Element ChooseCategory(
        [Optional][DefaultParameterValue(null)] string formText,
        [Optional][DefaultParameterValue(null)] ref Dictionary<string, object> listCatDic,
        bool openForm = true,
        bool multiSelect = false,
        string caption = null)
    {
        Element chosenElement = null;
        List<Document> allDocuments = _uiApp.ActiveUIDocument.Document.GetAllDocuments();
        listCatDic = new Dictionary<string, object>();
        Dictionary<int, object> listCatDicElem = new Dictionary<int, object>();
        foreach (Document document in allDocuments)
        {
            Categories categories = document.Settings.Categories;
            foreach (Category item in categories)
            {
                // The scan of a category stops at its first qualifying element. In the energy
                // modes nothing qualifies, so each category is scanned in full and nothing is
                // recorded.
                TypedEnumerable<Element> typedEnumerable = new TypedEnumerable<Element>(new FilteredElementCollector(document).WherePasses(new ElementCategoryFilter(item.Id)).GetEnumerator());
                foreach (Element elem in typedEnumerable)
                {
                    if (elem == null)
                    {
                        continue;
                    }
                    bool breakAll = false;
                    if (elem.Category != null && elem != null && elem.IsElementOfModelCategory(elem.Document.Settings.Categories) && modifyParametersMode != FormElementsBid.WorkMode.FromAnalyseEnergy && modifyParametersMode != FormElementsBid.WorkMode.ModifyEnergy)
                    {
                        if (!listCatDic.ContainsKey(elem.Category.Name))
                        {
                            listCatDic.Add(elem.Category.Name, elem.Category);
                            listCatDicElem.Add(checked((int)elem.Category.Id.IntOrLong()), elem);
                        }
                        breakAll = true;
                    }
                    if (breakAll)
                    {
                        break;
                    }
                }
            }
        }
        if (!openForm)
        {
            return null;
        }
        _ = Localization.GetString("buttonSelectCategory");
        List<Category> categoriesList = new List<Category>();
        ModifyElementsCategories modelCatForm = new ModifyElementsCategories(new LanmeNo.ElementExtentions.DocumentContainer(_uiApp, false, true))
        {
            PreselectedCategories = GetPreselectedCategories(),
            MultiSelect = multiSelect
        };
        bool result = modelCatForm.PromptSelectCategory();
        categoriesList = modelCatForm.SelectedCategories;
        if (result)
        {
            if (categoriesAndGroups == null)
            {
                categoriesAndGroups = new zaltezaChoosedCategories();
            }
            // Single selection needs exactly one category. Multi-selection uses the first
            // category's sample element and records every chosen category.
            if (!multiSelect)
            {
                if (categoriesList != null && categoriesList.Count == 1)
                {
                    Category selectedCategory = categoriesList[0];
                    SelectedElements = null;
                    chosenElement = (Element)listCatDicElem[checked((int)selectedCategory.Id.IntOrLong())];
                    categoriesAndGroups.Categories = null;
                    categoriesAndGroups.AddCategory(checked((int)selectedCategory.Id.IntOrLong()), selectedCategory.Name);
                }
            }
            else if (categoriesList != null && categoriesList.Count > 0)
            {
                Category target = categoriesList[0];
                SelectedElements = null;
                chosenElement = (Element)listCatDicElem[checked((int)target.Id.IntOrLong())];
                categoriesAndGroups.Categories = null;
                foreach (Category category in categoriesList)
                {
                    categoriesAndGroups.AddCategory(checked((int)category.Id.IntOrLong()), category.Name);
                }
            }
        }
        return chosenElement;
    }

    /// <summary>
    /// Reading the Id of a deleted element throws; the checked cast also throws for ids outside the
    /// int range. In either case the first non-type element of the category replaces it, or null if
    /// there is none.
    /// </summary>
    private void Check4BrokenElement(ref Element oElement, ref Category oCategory)
    {
        try
        {
            if (oElement != null)
            {
                _ = checked((int)oElement.Id.IntOrLong());
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            _ = ex;
            oElement = null;
            if (oCategory != null)
            {
                IEnumerator enumerator = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).WherePasses(new ElementCategoryFilter(oCategory.Id)).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Element element = (Element)enumerator.Current;
                    if (!(element is ElementType))
                    {
                        oElement = element;
                        break;
                    }
                }
            }
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Shows the grouping dialog with the current grouping fields. On OK it replaces the fields,
    /// resets groupingTreeRoot and saves to saveFileName, or to the default file when that is
    /// empty. It returns true only on OK; cancel or any exception gives false.
    /// </summary>
    internal bool ConfigureGrouping(int centerX = 0, int centerY = 0, string saveFileName = "", IEnumerable<string> hiddenCategories = null)
    {
        try
        {
            if (hiddenCategories == null)
            {
                hiddenCategories = new List<string>();
            }
            List<string> functionsList = new List<string>();
            if (categoriesAndGroups != null && categoriesAndGroups.GroupingFields != null)
            {
                foreach (zaltezaChoosedCategoryGroupingField groupingField in categoriesAndGroups.GroupingFields)
                {
                    functionsList.Add(groupingField.FieldName);
                }
            }
            else if (categoriesAndGroups == null)
            {
                categoriesAndGroups = new zaltezaChoosedCategories();
            }
            FormConfgirueFilter filterForm = new FormConfgirueFilter(functionsList, hiddenCategories);
            // Positions are used only when both centers are positive. The first time, the left
            // edge sits at centerX and the form is centered vertically, so centerY 500 with height
            // 300 gives y 350; after that the last location is reused.
            if (centerX > 0 && centerY > 0)
            {
                if (groupingFormLocation == Point.Empty)
                {
                    filterForm.Location = new Point(centerX, (int)Math.Round(unchecked((double)checked(centerY) - (double)filterForm.Height / 2.0)));
                }
                else
                {
                    filterForm.Location = groupingFormLocation;
                }
            }
            filterForm.ShowDialog();
            groupingFormLocation = filterForm.Location;
            if (filterForm.DialogResult == DialogResult.OK)
            {
                categoriesAndGroups.GroupingFields.Clear();
                foreach (string filterData in filterForm.FilterData)
                {
                    categoriesAndGroups.AddGroupingField(filterData);
                }
                groupingTreeRoot = new TreeNode("All elements");
                _ = elementSet?.Count;
                if (string.IsNullOrEmpty(saveFileName))
                {
                    categoriesAndGroups.Serialize();
                }
                else
                {
                    categoriesAndGroups.Serialize(saveFileName);
                }
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            _ = ex;
            ProjectData.ClearProjectError();
            return false;
        }
    }

    /// <summary>
    /// Rebuilds _dsData around dtSelectedElements, discovers parameters and shows the parameter
    /// chooser for the viewer loaded from fileName. On OK it prepares data for the element. With
    /// ShowDialog false, the result is set to OK without any UI.
    /// </summary>
    public bool RunConfig(Element oSelectedElement, DataTable dtSelectedElements, string mlCode = "", bool ShowDialog = true, string FormCaption = "", string fileName = null)
    {
        _dsData = new DataSet("Data");
        // A DataTable can belong to only one DataSet, so the table is detached from its previous
        // one first.
        if (dtSelectedElements.DataSet != null)
        {
            dtSelectedElements.DataSet.Tables.Remove(dtSelectedElements);
        }
        _dsData.Tables.Add(dtSelectedElements);
        InitParameters("InstanceParameters");
        InitParameters("TypeParameters");
        bool runConfig = false;
        // The same temporary-row step as in PrepareElements: discovery needs at least one element,
        // and the table is emptied afterwards.
        if (dtSelectedElements.Rows.Count == 0)
        {
            runConfig = true;
            dtSelectedElements.Rows.Add(oSelectedElement.Id.IntOrLong(), oSelectedElement);
        }
        GetParametersElement(dtSelectedElements);
        if (runConfig)
        {
            dtSelectedElements.Rows.Clear();
        }
        // Without a file name, "<category>.xml" of the element is used, the same default as in
        // Normal mode.
        if (string.IsNullOrEmpty(fileName))
        {
            fileName = oSelectedElement.Category.Name + ".xml";
        }
        zaltezaElementViewer view = zaltezaElementViewer.init(fileName);
        FormElementParameters formElementParameters = new FormElementParameters(_dsData, ref view, ref oSelectedElement);
        formElementParameters.Text = FormCaption;
        DgvUtils dgvUt = new DgvUtils();
        dgvUt.KeyFieldName = "Name";
        // Key presses in the available-parameters grid go to DgvUtils, set up to use the Name
        // column as its key.
        formElementParameters.dgAvailableParameters.KeyPress += dgvUt.DataGridView_SetCurrentCell;
        if (ShowDialog)
        {
            formElementParameters.ShowDialog();
        }
        else
        {
            formElementParameters.DialogResult = DialogResult.OK;
            formElementParameters.Close();
        }
        if (formElementParameters.DialogResult == DialogResult.OK)
        {
            view.PrepareDataElement(ref _dsData, oSelectedElement, CollectElementsType.None, fileName);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps the stored category names to the document's categories. Names the document does not
    /// know are skipped, and null is returned when the stored categories cannot be read at all.
    /// </summary>
    private List<Category> GetPreselectedCategories()
    {
        try
        {
            Categories documentCategories = _uiApp.ActiveUIDocument.Document.Settings.Categories;
            List<Category> preselectedCategories = new List<Category>();
            foreach (zaltezaChoosedCategory category in categoriesAndGroups.Categories)
            {
                try
                {
                    Category cat = documentCategories[category.Name];
                    preselectedCategories.Add(cat);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    ProjectData.ClearProjectError();
                }
            }
            return preselectedCategories;
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            ProjectData.ClearProjectError();
        }
        return null;
    }

    /// <summary>
    /// Runs in the API context on each idle tick, so queued tasks may change the model here. A
    /// hidden form is shown once, or handled as a request from the form, or torn down. A visible
    /// form only has one queued task run per tick.
    /// </summary>
    private void revitApp_Idling(object sender, IdlingEventArgs e)
    {
        if (modifyFormModless != null)
        {
            if (!modifyFormModless.Visible)
            {
                // The first show after set-up gives the form a FormWrapper owner and registers the
                // updater with this form.
                if (CanShowForm)
                {
                    CanShowForm = false;
                    modifyFormModless.Show(new FormWrapper());
                    new MyTriger().RegisterUpdater(_uiApp, updaterIDGuid, modifyFormModless);
                    return;
                }
                try
                {
                    // The task queue is locked while one task is dequeued and run, so other
                    // threads cannot touch the queue mid-operation; a failing task is dropped.
                    lock (LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.Runner.Tasks)
                    {
                        if (LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.Runner.Tasks.Count > 0)
                        {
                            LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.Runner.Tasks.Dequeue()();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    ProjectData.ClearProjectError();
                }
                bool modelessChange = false;
                if (modifyFormModless is FormElementsBidInsert)
                {
                    FormElementsBidInsert modifyForm = (FormElementsBidInsert)modifyFormModless;
                    switch (modifyForm.ExitCode)
                    {
                        // A cancelled category dialog leaves modelessChange false, so the form is
                        // torn down below.
                        case FormElementsBid.ExitCodes.ChooseCategory:
                            {
                                Element oElementTmp = null;
                                Dictionary<string, object> listCatDic = null;
                                oElementTmp = ChooseCategory(null, ref listCatDic, true, false, Localization.GetString("labelSelectCategoryRelatedObject"));
                                if (oElementTmp != null)
                                {
                                    oElement = oElementTmp;
                                    oCategory = oElementTmp.Category;
                                    modelessChange = true;
                                    break;
                                }
                                break;
                            }
                        case FormElementsBid.ExitCodes.Configuration:
                            oFormData = new zaltezaFormData(modifyForm);
                            modifyForm = null;
                            bForceElementParameters = true;
                            try
                            {
                                // The filter is saved before the rebuild, and SetRowFilter applies
                                // it again to the new Elements table.
                                rowFilter = _dsData!.Tables["Elements"]!.DefaultView.RowFilter;
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                _ = ex;
                                ProjectData.ClearProjectError();
                            }
                            PrepareElements(ref bForceElementParameters, ref oCategory, ref bRunAgain, ref oElement, ref oFormData, ref rowFilter, ref groupingFileName, ref dtSelectedElements, "RunConfiguration");
                            SetRowFilter();
                            modelessChange = true;
                            break;
                        case FormElementsBid.ExitCodes.ConfigureGrouping:
                            ConfigureGrouping(0, 0, groupingFileName);
                            modelessChange = true;
                            break;
                    }
                }
                // ElementParametersInsert runs again with Modless still set. It builds a new form
                // and stores it in modifyFormModless, so the Show below shows that new form.
                if (modelessChange)
                {
                    try
                    {
                        rowFilter = _dsData!.Tables["Elements"]!.DefaultView.RowFilter;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        _ = ex;
                        ProjectData.ClearProjectError();
                    }
                    ElementParametersInsert();
                    modifyFormModless.Show(new FormWrapper());
                    return;
                }
                // Teardown clears the form and filter so a later run starts fresh, then stops the
                // Idling handler and unregisters the updater under the same id.
                modifyFormModless = null;
                rowFilter = null;
                revitApp.Idling -= revitApp_Idling;
                if (_uiApp != null)
                {
                    try
                    {
                        MyTriger.UnregisterUpdater(_uiApp.Application.ActiveAddInId, updaterIDGuid);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
            }
            else
            {
                try
                {
                    lock (LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.Runner.Tasks)
                    {
                        if (LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.Runner.Tasks.Count > 0)
                        {
                            LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls.Runner.Tasks.Dequeue()();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    ProjectData.ClearProjectError();
                }
            }
        }
    }

    /// <summary>
    /// Applies the saved filter after removing clauses that name columns absent from Elements. If
    /// the result still cannot be applied, the filter is cleared, and an empty saved filter changes
    /// nothing.
    /// </summary>
    private void SetRowFilter()
    {
        try
        {
            if (!string.IsNullOrEmpty(rowFilter))
            {
                try
                {
                    _dsData!.Tables["Elements"]!.DefaultView.RowFilter = MyDataSet.RemoveMissingColumnsFromFilterCaseSensitive(rowFilter, _dsData.Tables["Elements"]!);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    _dsData!.Tables["Elements"]!.DefaultView.RowFilter = "";
                    ProjectData.ClearProjectError();
                }
            }
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            ProjectData.ClearProjectError();
        }
    }
}
