/*
 * Gathers what a sort-mark command needs from the browser grid's selection, builds the framing
 * location mark submenu, and carries out the grid's change-value, change-material and
 * change-family-type commands on the selected elements. Each row's element is read from the hidden
 * "ZALTEZAElementHid" cell, which holds either an Element or an ElementInfoCS wrapping one. Menu
 * click handlers pass their work to TaskExecutor.ExecuteTaskModalOrModless; the task shows a
 * picker (FormGetValue or FormShowData), writes parameter values or type ids, then reloads the
 * grid with RefreshDataLIGHT or RefreshDataHEAVY. The change-value task runs between
 * StartTransactionForModeless and CommitModelessTransaction, while the change-type path starts its
 * own transaction only when the browser's form is not modal.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
		#region Sort Marks
		/// <summary>
		/// Fills category, parameterName and elements from the grid selection, choosing by its
		/// shape: a single cell, one row (or cells all on one row), cells all in one column, or
		/// cells spread over several rows and columns. It returns false when no category is found,
		/// when the selected rows mix categories, or when anything throws. When the chosen column
		/// cannot take the mark directly, parameterName is swapped for the category's text
		/// parameter looked up for "SortMark". Example: a single cell in a "Mark" column of a wall
		/// whose Mark is a writable string gives category Walls, elements [wall], parameterName
		/// "Mark" and true.
		/// </summary>
		bool ToolStripMenuItemSortMarkGetData(ref Category category, ref string parameterName, ref List<Element> elements) 
        {
            // Any exception from reading the grid or the elements ends in a false result rather
            // than propagating to the menu handler.
            try
            {
                // Single-cell case: the selected cell's column name is taken as the parameter to
                // write.
                if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count == 1)
                {
                    // Set when the column's parameter cannot hold the mark as is: it is missing,
                    // not string-stored, read-only, or of a different storage type.
                    bool isReadOnly_OrNotOfTheSameDataType = false;

                    Element oElement = null;
                    elements = new List<Autodesk.Revit.DB.Element>();
                    parameterName = _elementBrowser.bidBrowser.dataGridView.Columns[_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ColumnIndex].Name;

                    int rowIndex = _elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningRow.Index;

                    // The hidden cell holds the row's object; an ElementInfoCS is unwrapped to its
                    // Element, an Element is used directly.
                    object oElementType = _elementBrowser.bidBrowser.dataGridView.Rows[rowIndex].Cells["ZALTEZAElementHid"].Value;

                    if (oElementType is Element)
                    {
                        oElement = oElementType as Element;
                    }
                    else if (oElementType is ElementInfoCS)
                    {
                        oElement = (oElementType as ElementInfoCS).Element;
                    }

                    if (oElement.Category != null)
                    {
                        category = oElement.Category;
                    }

                    var prevStore = StorageType.None;
                    if (oElement != null)
                    {
                        // Looks the column name up as a parameter on the element itself.
                        Parameter par = oElement.GetParameter(parameterName);
                        if (par != null)
                        {
                            // A number, id or other non-string parameter cannot hold a text mark,
                            // so the substitute text parameter will be used instead.
                            if (par.StorageType != StorageType.String)
                            {
                                isReadOnly_OrNotOfTheSameDataType = true;
                            }
                            if (prevStore == StorageType.None)
                            {
                                prevStore = par.StorageType;
                            }
                            if (par.StorageType != prevStore)
                            {
                                isReadOnly_OrNotOfTheSameDataType = true;
                            }
                            // A writable parameter keeps the column as the target; a read-only one
                            // still adds the element, but flags the swap to the category's
                            // sort-mark parameter.
                            if (!par.IsReadOnly)
                            {
                                category = oElement.Category;
                                elements.Add(oElement);
                            }
                            else
                            {
                                elements.Add(oElement);
                                isReadOnly_OrNotOfTheSameDataType = true;
                            }
                        }
                        else
                        {
                            // The element has no parameter named after the column, so it is not
                            // added and the swap is flagged.
                            isReadOnly_OrNotOfTheSameDataType = true;
                        }
                    }

                    // A category is needed for the "SortMark" lookup; without one the command gets
                    // false.
                    if (category != null)
                    {
                        if (isReadOnly_OrNotOfTheSameDataType)
                        {
                            // Both branches return true; they differ only in whether parameterName
                            // is replaced by the category's "SortMark" text parameter.
                            parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
                            return true;
                        }
                        return true;
                    }
                    return false;
                }
                // Whole-row case: one selected row, or several cells on the same row. The column
                // is ignored and the category's "SortMark" text parameter is always used; the
                // elements list is returned empty here.
                if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    Element oElement = null;

                    elements = new List<Element>();

                    // The row is taken from the first selected cell, which lies on the single
                    // selected row.
                    int rowIndex = _elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningRow.Index;

                    object oElementType = _elementBrowser.bidBrowser.dataGridView.Rows[rowIndex].Cells["ZALTEZAElementHid"].Value;

                    if (oElementType is Element)
                    {
                        oElement = oElementType as Element;
                    }
                    else if (oElementType is ElementInfoCS)
                    {
                        oElement = (oElementType as ElementInfoCS).Element;
                    }

                    if (oElement.Category != null)
                    {
                        category = oElement.Category;
                    }

                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
                        return true;
                    }
                    return false;
                }
                else if (DgvUtils.IsSelectedCellsOnSameColumn(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    Element oElement = null;

                    bool isReadOnly_OrNotOfTheSameDataType = false;

                    elements = new List<Autodesk.Revit.DB.Element>();
                    parameterName = _elementBrowser.bidBrowser.dataGridView.Columns[_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ColumnIndex].Name;
                
                    // GetSelectedRows yields each row touched by the selection, so several cells
                    // on one row count once.
                    foreach (DataGridViewRow sRow in _elementBrowser.GetSelectedRows())
                    {
                        object oElementType = sRow.Cells["ZALTEZAElementHid"].Value;

                        if (oElementType is Element)
                        {
                            oElement = oElementType as Element;
                        }
                        else if (oElementType is ElementInfoCS)
                        {
                            oElement = (oElementType as ElementInfoCS).Element;
                        }

                        // All rows must share one category id; the first row of another category
                        // returns false at once. Example: two walls and a floor in the same column
                        // give false.
                        if (oElement.Category != null)
                        {
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (category.Id != oElement.Category.Id)
                            {
                                return false;
                            }
                        }

                        var prevStore = StorageType.None;
                        if (oElement != null)
                        {
                            Parameter par = oElement.GetParameter(parameterName);
                            if (par != null)
                            {
                                if (par.StorageType != StorageType.String)
                                {
                                    isReadOnly_OrNotOfTheSameDataType = true;
                                }
                                if (prevStore == StorageType.None)
                                {
                                    prevStore = par.StorageType;
                                }
                                if (par.StorageType != prevStore)
                                {
                                    isReadOnly_OrNotOfTheSameDataType = true;
                                }
                                // Same rule as the single-cell case: writable and read-only
                                // elements are both collected, and a read-only one flags the swap
                                // to the "SortMark" parameter.
                                if (!par.IsReadOnly)
                                {
                                    category = oElement.Category;
                                    elements.Add(oElement);
                                }
                                else
                                {
                                    elements.Add(oElement);
                                    isReadOnly_OrNotOfTheSameDataType = true;
                                }
                            }
                        }
                    }

                    // With a common category found the result is true, and parameterName is
                    // replaced only when some row flagged it.
                    if (category != null)
                    {
                        if (isReadOnly_OrNotOfTheSameDataType)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
                            return true;
                        }
                        return true;
                    }

                    return false;
                }
                else if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count > 1 || !DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
                {
                    Element oElement = null;

                    elements = new List<Element>();

                    foreach (DataGridViewRow sRow in _elementBrowser.GetSelectedRows())
                    {
                        var oElementType = sRow.Cells["ZALTEZAElementHid"].Value;

                        if (oElementType is Element)
                        {
                            oElement = oElementType as Element;
                        }
                        else if (oElementType is ElementInfoCS)
                        {
                            oElement = (oElementType as ElementInfoCS).Element;
                        }

                        // Only rows whose element has a category are collected; a category id that
                        // differs from the first one returns false.
                        if (oElement.Category != null)
                        {
                            elements.Add(oElement);
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (category.Id != oElement.Category.Id)
                            {
                                return false;
                            }
                        }
                    }
#pragma warning disable CS0618 // Type or member is obsolete
                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
                        return true;
                    }
#pragma warning restore CS0618 // Type or member is obsolete

                    return false;
                }
            }

            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Shows or hides the parent item and its three children together, so the submenu never
        /// appears partly visible.
        /// </summary>
        void SetSetFramingLocationMarkMenu(bool visible) 
        {
            GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMark, visible);
            GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMarkStart, visible);
            GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMarkLocation, visible);
            GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMarkEnd, visible);
        }

        /// <summary>
        /// Creates the framing location mark submenu with Start, Location and End children, gives
        /// each localized text, and inserts the parent into GridContextMenu at index. The four
        /// fields it assigns are the ones SetSetFramingLocationMarkMenu toggles.
        /// </summary>
        void InitalizeSetFramingLocationMarkMenuItem(int index)
        {
            this.menuItemSetFramingLocationMarkStart = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSetFramingLocationMarkStart.Name = "menuItemSetFramingLocationMarkStart";
            this.menuItemSetFramingLocationMarkStart.Size = new System.Drawing.Size(203, 22);
            this.menuItemSetFramingLocationMarkStart.Text = Ac.Mui.Localization.GetString("menuItemSetFramingLocationMarkStart");
            // Start and End have handlers of their own, while the Location child is wired to
            // menuItemSetFramingLocationMark_Click.
            this.menuItemSetFramingLocationMarkStart.Click += new System.EventHandler(this.menuItemSetFramingLocationMarkStart_Click);
            // menuItemSetFramingLocationMarkLocation
            this.menuItemSetFramingLocationMarkLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSetFramingLocationMarkLocation.Name = "menuItemSetFramingLocationMarkLocation";
            this.menuItemSetFramingLocationMarkLocation.Size = new System.Drawing.Size(203, 22);
            this.menuItemSetFramingLocationMarkLocation.Text = Ac.Mui.Localization.GetString("menuItemSetFramingLocationMarkLocation");
            this.menuItemSetFramingLocationMarkLocation.Click += new System.EventHandler(this.menuItemSetFramingLocationMark_Click);
            // menuItemSetFramingLocationMarkEnd
            this.menuItemSetFramingLocationMarkEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSetFramingLocationMarkEnd.Name = "menuItemSetFramingLocationMarkEnd";
            this.menuItemSetFramingLocationMarkEnd.Size = new System.Drawing.Size(203, 22);
            this.menuItemSetFramingLocationMarkEnd.Text = Ac.Mui.Localization.GetString("menuItemSetFramingLocationMarkEnd");
            this.menuItemSetFramingLocationMarkEnd.Click += new System.EventHandler(this.menuItemSetFramingLocationMarkEnd_Click);
            // menuItemSetFramingLocationMark
            this.menuItemSetFramingLocationMark = new System.Windows.Forms.ToolStripMenuItem();
            // Children are attached before the parent goes into the grid's context menu, so it is
            // inserted complete.
            this.menuItemSetFramingLocationMark.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemSetFramingLocationMarkStart,
            this.menuItemSetFramingLocationMarkLocation,
            this.menuItemSetFramingLocationMarkEnd});
            this.menuItemSetFramingLocationMark.Name = "menuItemSetFramingLocationMark";
            this.menuItemSetFramingLocationMark.Size = new System.Drawing.Size(203, 22);
            this.menuItemSetFramingLocationMark.Text = Ac.Mui.Localization.GetString("menuItemSetFramingLocationMark");
            // GridContextMenu
            this.GridContextMenu.Items.Insert(index, this.menuItemSetFramingLocationMark);
        }
        #endregion

        /// <summary>
        /// Sorts the grids of the active document through SortGrids.Sort, then fully reloads the
        /// browser, since the change touches elements beyond the edited cells; it runs directly,
        /// not through the task executor.
        /// </summary>
        private void menuItemSortGrids_Click(object sender, EventArgs e)
        {
            SortGrids.Sort(_uiApp.ActiveUIDocument.Document, true);
            _elementBrowser.RefreshDataHEAVY(false, false);
        }

        /// <summary>
        /// The work goes through TaskExecutor.ExecuteTaskModalOrModless with an empty name; the
        /// dialogs and parameter writes are in menuItemChangeValue_ClickTask.
        /// </summary>
        private void menuItemChangeValue_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(()=> { menuItemChangeValue_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Picks one way of changing the selected cells, tried in order: a browser-wide custom
        /// handler; direct writes when every selected element has the first column as a
        /// non-ElementId parameter; a material picker; the type-parameter command; a registered
        /// custom subroutine whose availability check passes; and finally grid-cell editing.
        /// Exceptions are swallowed and the modeless transaction is always committed in finally.
        /// </summary>
        private void menuItemChangeValue_ClickTask(object sender, EventArgs e)
        {
            try
            {
                // The transaction is started before the branch is chosen and committed in finally,
                // so every branch, the custom handler included, runs inside it.
                StartTransactionForModeless(Localization.GetString("menuItemChangeValue"));
                if (_elementBrowser.bidBrowser.changeValueCustom == null)
                {
                    List<Element> elements = _elementBrowser.GetSelectedElements();

                    var columns = _elementBrowser.GetSelectedColumns();

                    // Example: two walls with a string "Comments" column pass this check; a column
                    // holding an ElementId parameter such as a material fails it and falls to
                    // Check4Material.
                    if (Check4ChangeParametersVisible(elements, columns[0].Name))
                    {
                        // A modeless browser writes the values here; a modal one hands the edit to
                        // the browser's own change-value handler.
                        if (isModlessForm)
                        {
                            try
                            {
                                // The dialog is seeded from the first selected cell, and its
                                // single result is applied to every selected element.
                                if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0)
                                {
                                    FormGetValue dlg = new FormGetValue(Localization.GetString("menuItemChangeValue"), _elementBrowser.bidBrowser.dataGridView.SelectedCells[0]);
                                    dlg.ShowDialog();

                                    try
                                    {
                                        if (dlg.DialogResult == DialogResult.OK)
                                        {
                                            // The browser's updater is off while parameters are
                                            // written and is set back on after the light refresh.
                                            _elementBrowser.ExecuteUpdater = false;
                                            // The parameter name comes from the first selected
                                            // cell's column, which names the parameter on each
                                            // element.
                                            var name = _elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningColumn.Name;
                                            foreach (Element el in elements)
                                            {
                                                try
                                                {
                                                    if (el != null)
                                                    {
                                                        // Elements from linked documents are skipped; only
                                                        // the host document's elements are written.
                                                        if (!el.IsElementLinked(_document))
                                                        {
                                                            Parameter par = el.GetParameter(name);
                                                            if (par != null)
                                                            {
                                                                // Each storage type takes the dialog result in its
                                                                // own form: doubles are converted with
                                                                // Parameter_DUT_ToApi against this parameter before
                                                                // Set, Yes/No integers turn true into 1 and false
                                                                // into 0, other integers are cast, strings take the
                                                                // dialog text, and ElementId or None are left alone.
                                                                switch (par.StorageType)
                                                                {
                                                                    case StorageType.Double:
                                                                        var convertUnits2ApiUnitsValue = ((double)dlg.ReturnValueObject).Parameter_DUT_ToApi(par);
                                                                        par.Set(convertUnits2ApiUnitsValue);
                                                                        break;
                                                                    case StorageType.Integer:
                                                                        if (par.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                                                        {
                                                                            par.Set((bool)dlg.ReturnValueObject ? 1 : 0);
                                                                        }
                                                                        else par.Set((int)dlg.ReturnValueObject);
                                                                        break;
                                                                    case StorageType.String:
                                                                        par.Set(dlg.ReturnValue);
                                                                        break;
                                                                    default:
                                                                        break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
#region Refresh
                                            // Only the edited column is refreshed, not the whole
                                            // grid.
                                            _elementBrowser.RefreshDataLIGHT(name, null, true, true, false);
                                            _elementBrowser.ExecuteUpdater = true;
#endregion
                                        }
                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            // The modal path calls the browser's own handler and refreshes only
                            // when the hosting form is not modal.
                            _elementBrowser.bidBrowser.miChangeValue_Click(null, null);
                            try
                            {
                                if (!_elementBrowser.FindForm().Modal)
                                {
                                    _elementBrowser.RefreshDataLIGHT("", null, true, true, false);
                                }
                            }
                            catch { }
                        }
                    }
                    else if (Check4Material(elements[0]))
                    {
                        // ChangeMaterial returns the chosen material's name, or an empty string
                        // when nothing was chosen or applied; only a non-empty name refreshes the
                        // column and writes that name into each selected row's cell.
                        string elName = ChangeMaterial(elements[0], _elementBrowser.GetSelectedColumns()[0], elements);
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(elName))
                            {
                                _elementBrowser.RefreshDataLIGHT(_elementBrowser.GetSelectedColumns()[0].Name, null, true, true, false);
                                foreach (DataGridViewRow ro in _elementBrowser.GetSelectedRows())
                                {
                                    ro.Cells[_elementBrowser.GetSelectedColumns()[0].Name].Value = elName;
                                }
                            }
                        }
                        catch { }

                    }
                    else if (CheckForTypeParameters(_uiApp))
                    {
                        menuItemChangeTypeParameterValue_Click(null, null);
                        if (!_elementBrowser.FindForm().Modal)
                        {
                            _elementBrowser.RefreshDataLIGHT("", null, true, true, false);
                        }
                    }
                    else if (ChangeValueCustomSubRoutine != null && ChangeValueCustomSubRoutineCheckAvailability != null && ChangeValueCustomSubRoutineCheckAvailability.Invoke(elements, columns[0].Name))
                    {
                        ChangeValueCustomSubRoutine.Invoke(elements, columns[0].Name, _elementBrowser.uiApp);
                    }
                    else
                    {
                        // Fallback: ChangeValue edits the grid cells and sets executeUpdater only
                        // when it wrote a type parameter, which is the one case that triggers a
                        // refresh here.
                        bool executeUpdater = false;
                        ChangeValue(_elementBrowser.bidBrowser.dataGridView, ref executeUpdater);
                        if (executeUpdater)
                        {
                            string colName = "";

                            // A column name is passed only for a single selected column; otherwise
                            // an empty name goes to RefreshDataLIGHT.
                            if (columns.Count == 1)
                            {
                                colName = columns[0].Name;
                            }

                            _elementBrowser.RefreshDataLIGHT(colName, null, true, true, false);
                        }
                    }
                }
                else
                {
                    // A custom change handler set on the browser replaces the whole chain above.
                    _elementBrowser.bidBrowser.changeValueCustom.Invoke(_elementBrowser.bidBrowser.dataGridView);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on success and after a swallowed exception alike, so the transaction opened
                // at the top is always committed.
                CommitModelessTransaction(false);
            }
        }

        /// <summary>
        /// Asks for one value from a dialog seeded by the first selected cell and applies it to
        /// each selected cell. Type parameters are written to the model and their cells updated;
        /// for instance parameters, or cells whose parameter is not found, only the cell value is
        /// set when the cell is not read-only. refreshNeeded becomes true only when a type
        /// parameter was written.
        /// </summary>
        private void ChangeValue(DataGridView dataGridView, ref bool refreshNeeded)
        {
            if (dataGridView.SelectedCells.Count > 0)
            {
                FormGetValue dlg = new FormGetValue(Localization.GetString("menuItemChangeValue"), dataGridView.SelectedCells[0]);
                dlg.ShowDialog();
                if (dlg.DialogResult == DialogResult.OK)
                {
                    #region Remove & restore Sorting if sorting is present
                    string sortColumn = "";
                    List<Tuple<DataRow, string>> modifiedRows = new List<Tuple<DataRow, string>>();
                    // The sort column and the rows it affects are captured before the edits and
                    // passed to IfColumnSortedAfterChange once all cells are written.
                    Controls.BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out sortColumn, out modifiedRows);
                    #endregion

                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        ElementInfoCS oEl = cell.OwningRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                        bool isTypeParameter = false;
                        // GetParameter_InstanceOrType sets isTypeParameter to true when the name
                        // is found on the element's type rather than on the element.
                        var parameter = oEl.Element.GetParameter_InstanceOrType(cell.OwningColumn.Name, ref isTypeParameter);
                        // Only writable String or Double type parameters are written; the dialog's
                        // text goes through SetParameterValueString, so a value such as "2500"
                        // into a double parameter is parsed there rather than here.
                        if (parameter != null && isTypeParameter)
                        {
                            if (!parameter.IsReadOnly && (parameter.StorageType == StorageType.String ||
                                                          parameter.StorageType == StorageType.Double))
                            {
                                ParameterUtilsAc.SetParameterValueString(parameter, dlg.ReturnValue);
                                cell.Value = dlg.ReturnValue;
                                refreshNeeded = true;
                            }
                        }
                        else if (!cell.ReadOnly && !isTypeParameter)
                        {
                            cell.Value = dlg.ReturnValue;
                        }
                    }

                    #region Restore Sorting of sorting is present
                    Controls.BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, sortColumn, modifiedRows);
                    #endregion

                    // Focus is moved onto the export button once editing ends.
                    _elementBrowser.bidBrowser.buttonExport2Excel.Focus();
                }
            }
        }

        /// <summary>
        /// True when every element has the named parameter and none of them stores an ElementId;
        /// the first element that lacks it or holds an ElementId gives false. An empty list gives
        /// true.
        /// </summary>
        private bool Check4ChangeParametersVisible(List<Element> selectedElements, string parameterNames)
        {
            foreach (var el in selectedElements)
            {
                var param = el.GetParameter(parameterNames);
                if (param != null)
                {
                    if (param.StorageType != StorageType.ElementId)
                    {
                        continue;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test as Check4ChangeParametersVisible, but made on each element's type; an element
        /// without a type gives false.
        /// </summary>
        private bool Check4ChangeTypeParametersVisible(List<Element> selectedElements, string parameterNames)
        {
            foreach (var el in selectedElements)
            {
                var type = el.GetObjectTypeAsElement();
                if (type != null)
                {
                    var param = type.GetParameter(parameterNames);
                    if (param != null)
                    {
                        if (param.StorageType != StorageType.ElementId)
                        {
                            continue;
                        }
                    }
                }
                return false;
            }
            return true;
        }


        /// <summary>
        /// True only when the first selected column names a writable, ElementId-stored parameter of
        /// the material data type on the element or its type. A null element or any exception gives
        /// false.
        /// </summary>
        private bool Check4Material(Element oElement)
        {
            try
            {
                if (oElement != null)
                {
                    bool isTypeParameter = false;
                    Parameter par = oElement.GetParameter_InstanceOrType(_elementBrowser.GetSelectedColumns()[0].Name, ref isTypeParameter);
                    if (par != null &&
                        !par.IsReadOnly &&
                        par.StorageType == StorageType.ElementId &&
                        par.Definition.GetDataType() == SpecTypeId.Reference.Material)
                    {
                        return true;
                    }
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Lets the user pick a material and writes its id to the column's parameter on every
        /// element in elementsToChange, instance or type alike. The picker opens only when the
        /// first element's parameter is writable, ElementId-stored and either points at a
        /// material-category element or is of the material data type. It returns the chosen
        /// material's name, or an empty string when the dialog is cancelled or no material is
        /// found.
        /// </summary>
        private string ChangeMaterial(Element element, DataGridViewColumn dataGridViewColumn, List<Element> elementsToChange)
        {
            string retElementName = string.Empty;
            bool isTypeParameter = false;

            Parameter par = element.GetParameter_InstanceOrType(dataGridViewColumn.Name, ref isTypeParameter);
            #region valid Cell to get Data from
            if (par != null && !par.IsReadOnly && par.StorageType == StorageType.ElementId)
            {
                // The element the parameter currently points to; it is null when the id refers to
                // no element.
                Element el = CollectorUtils.GetElement(element.Document, par.AsElementId());
                // An empty material slot gives no element, so the second test, by the parameter's
                // data type, still lets an unset material parameter open the picker.
                if ((el != null && el.Category != null && el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Materials) || (par.Definition.GetDataType() == SpecTypeId.Reference.Material && (element.GetParameter(par.Definition) != null)))
                {
                    #region Dataset to show in form
                    // The picker is filled from the current material's category, or from all
                    // materials when no current material is found.
                    DataTable dt = PrepareDataTAbleForChangeMaterial(element, el);
                    #endregion

                    #region DataSet For Change Material
                    FormShowData dlg = new FormShowData(dt.DefaultView, "Change Material", DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { "Material", "" });

                    dlg.Width = 300;
                    dlg.EnableDoubleClick();
                    dlg.dataGrid.MultiSelect = false;

                    // MultiSelect is off, so the loop below reads only the first selected row's
                    // id.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        var rows = dlg.dataGrid.SelectedRows;
                        ElementId matId = null;
                        foreach (DataGridViewRow ro in rows)
                        {
                            matId = (ElementId)ro.Cells["CategoryId"].Value;
                            break;
                        }

                        if (matId != null)
                        {
                            Element mat = CollectorUtils.GetElement(element.Document, matId);
                            if (mat != null)
                            {
                                // A type parameter written here changes the value on the type,
                                // which every instance of that type shares; a failure on one
                                // element is ignored so the rest are still written.
                                foreach (Element el1 in elementsToChange)
                                {
                                    try
                                    {
                                        isTypeParameter = false;
                                        par = el1.GetParameter_InstanceOrType(dataGridViewColumn.Name, ref isTypeParameter);
                                        if (par != null)
                                        {
                                            par.Set(matId);
                                        }
                                    }
                                    catch { }
                                }
                                retElementName = mat.Name;
                            }
                        }
                    }
                    #endregion
                }
            }
            #endregion
            return retElementName;
        }

        /// <summary>
        /// Collects the non-type elements of the current material's category, or of the Materials
        /// category when there is no current material, and returns a table of name and id whose
        /// default view is sorted by name. The columns are named CategoryName and CategoryId, and
        /// ChangeMaterial reads the chosen id from CategoryId.
        /// </summary>
        private static DataTable PrepareDataTAbleForChangeMaterial(Element element, Element elMaterial)
        {
            FilteredElementCollector fec = new FilteredElementCollector(element.Document);
            List<Element> lEl = new List<Element>();
            if (elMaterial != null && elMaterial.Category != null)
            {
                lEl = fec.OfCategoryId(elMaterial.Category.Id).WhereElementIsNotElementType().ToElements() as List<Element>;
            }
            else
            {
                lEl = fec.OfCategory(BuiltInCategory.OST_Materials).WhereElementIsNotElementType().ToElements() as List<Element>;
            }

            DataTable dt = new DataTable();
            dt.Columns.Add("CategoryName", typeof(string));
            dt.Columns.Add("CategoryId", typeof(ElementId));
            foreach (var el in lEl)
            {
                dt.Rows.Add(el.Name, el.Id);
            }
            dt.DefaultView.Sort = "CategoryName";
            return dt;
        }

        /// <summary>
        /// True only when every element is a FamilyInstance that can have a type assigned and all
        /// their symbols belong to one family, which is returned in fam. An empty list gives true
        /// with fam left null. Example: two doors of the same family give true with that family; a
        /// door with a window gives false.
        /// </summary>
        public bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements, out Family fam)
        {
            fam = null;
            foreach (Element el in selectedElements)
            {
                if (el is FamilyInstance)
                {
                    var famInstTemp = el as FamilyInstance;
                    if (!famInstTemp.CanHaveTypeAssigned())
                    {
                        return false;
                    }
                    else 
                    {
                        if (fam == null) 
                        {
                            fam = famInstTemp.Symbol.Family;
                            continue;
                        }
                        if (fam.Id == famInstTemp.Symbol.Family.Id)
                        {
                            continue;
                        }
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test without the single-family rule: every element must be a FamilyInstance that
        /// can have a type assigned.
        /// </summary>
        public bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements)
        {
            foreach (Element el in selectedElements)
            {
                if (el is FamilyInstance)
                {
                    if (!(el as FamilyInstance).CanHaveTypeAssigned())
                    {
                        return false;
                    }
                    continue;
                }
                return false;
            }
            return true;
        }



        /// <summary>
        /// Lists the types of the selected instances' common family, lets the user pick one and
        /// applies it with ChangeTypeId to each instance not already of that type. A transaction is
        /// started here only when the hosting form is not modal, and it is rolled back on any
        /// exception. The grid is fully reloaded when at least one element changed.
        /// </summary>
        void ChangeFamilyTypeEPP()
        {
            List<Element> elements = _elementBrowser.GetSelectedElements();
            Family fam = null;
            // The fam check also stops an empty selection, for which the availability check
            // returns true without a family.
            if (!CheckIfChangeTypeIsAvailable(elements, out fam) || fam == null)
            {
                return;
            }

            DataTable dt = new DataTable();
            dt.Columns.Add("FamilySymbolName", typeof(string));
            dt.Columns.Add("FamilySymbolId", typeof(ElementId));

            foreach (FamilySymbol fs in fam.Symbols())
            {
                dt.Rows.Add(fs.Name, fs.Id);
            }

            // Types are listed by name through the table's default view.
            dt.DefaultView.Sort = "FamilySymbolName";

            FormShowData dlg = new FormShowData(dt.DefaultView, "Change Family Type", DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { "Family Type", "" });

            dlg.EnableDoubleClick();
            dlg.dataGrid.MultiSelect = false;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                var rows = dlg.dataGrid.SelectedRows;
                // Holds the chosen family type's id, despite its name; MultiSelect is off, so only
                // the first selected row is read.
                ElementId matId = null;
                foreach (DataGridViewRow ro in rows)
                {
                    matId = (ElementId)ro.Cells["FamilySymbolId"].Value;
                    break;
                }

                bool ifChanged = false;
                if (matId != null)
                {
                    
                    Transaction t = null;
                    var frm = _elementBrowser.FindForm();
                    // No transaction is started when the form is modal; the type change then runs
                    // without one of its own.
                    if (!frm.Modal)
                    {
                        t = TransactionUtilities.Start(_document, frm.Text);
                    }
                    try
                    {
                        foreach (var el in elements)
                        {
                            // Instances already of the chosen type are skipped, so ifChanged is
                            // true only when at least one ChangeTypeId call was made.
                            if (el is FamilyInstance fi && fi.Symbol.Id != matId)
                            {
                                el.ChangeTypeId(matId);
                                ifChanged = true;
                            }
                        }
                        if (t != null)
                        {
                            TransactionUtilities.Commit(t);
                        }
                    }
                    catch
                    {
                        if (t != null)
                        {
                            TransactionUtilities.RollBack(t);
                        }
                    }
                }

                // A type change can alter many columns, so the whole grid is reloaded rather than
                // one column.
                if (ifChanged)
                {
                    _elementBrowser.RefreshDataHEAVY(false, false);
                }
            }
        }

        /// <summary>
        /// Replacing the family type runs through the task executor with an empty name, like the
        /// other commands here.
        /// </summary>
        private void menuItemReplaceType_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemReplaceType_ClickTask(sender, e); }, "");
        }

        private void menuItemReplaceType_ClickTask(object sender, EventArgs e)
        {
            ReplaceFamilyType();
        }

        /// <summary>
        /// The change-type command also runs through the task executor, which calls
        /// ChangeFamilyTypeEPP.
        /// </summary>
        private void menuItemChangeType_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemChangeType_ClickTask(sender, e); }, "");
        }

        private void menuItemChangeType_ClickTask(object sender, EventArgs e)
        {
            ChangeFamilyTypeEPP();
        }
    }
}
