/*
 * Commands that let the user write new values into one Revit parameter across the elements behind
 * the grid's rows, either by copying another column's value or by computing values in a
 * calculate-value dialog. Each command first gets the target parameter, category and elements from
 * CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED. When only one
 * element comes back, it widens the work to every element of that category. The results are then
 * written to the elements in list order, and the grid is reloaded for that parameter through
 * RefreshDataLIGHT. A Revit transaction is opened only when the host form is not modal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
//-----------
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementBrowserModify2
    {
        /// <summary>
        /// Copies the value of a column the user picks into the chosen target parameter, for every
        /// editable selected row. It writes both to the Revit element and to the grid cell.
        /// </summary>
        public void menuItemCopyValue_ClickCutOpeningTask(object sender, EventArgs e)
        {
            // Form.Modal is true only for a form shown with ShowDialog, so a transaction is
            // started here only when the browser sits in a modeless window. A modal host is left
            // to whatever transaction the caller holds.
            bool needToRunInNewTransaction = !FindForm().Modal;
            Transaction transaction = null;
            try
            {
                if (needToRunInNewTransaction)
                {
                    try
                    {
                        // A failure to create or start the transaction is swallowed, which leaves
                        // transaction null. The Commit and Dispose calls in the finally block then
                        // receive that null.
                        transaction = new Transaction(uiApp.ActiveUIDocument.Document);
                        transaction.Start(Ac.Mui.Localization.GetString("menuItemCopyValue"));
                    }
                    catch { }
                }
                #region ===

                {
                    #region REFACTORED
                    {
                        string parameterName = null;
                        List<Element> elements = null;
                        DataGridView DataGridViewForBid = bidBrowser.DataGridView;
                        bool isInstanceParameter = false;
                        Category category = null;
                        // Fills category, parameterName and elements by reference from the grid
                        // and the document. It returns false when there is nothing to work on, and
                        // then the command does nothing.
                        if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isInstanceParameter, ref category, ref parameterName, ref elements, ref DataGridViewForBid, uiApp.ActiveUIDocument.Document, true))
                        {
                            // When the helper reports this case, the user picks the target text
                            // parameter in a dialog. This replaces whatever name the helper
                            // returned.
                            if (isInstanceParameter)
                            {
                                parameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(
                                    uiApp.ActiveUIDocument.Document, category, "", SpecTypeId.String.Text, Ac.Mui.Localization.GetString("globalCaptionSelectWhereToCopy"));
                            }

                            // An empty or whitespace name means the parameter dialog was cancelled
                            // or no parameter was found, so the command stops before any change is
                            // made.
                            if (string.IsNullOrWhiteSpace(parameterName))
                                return;

                            // Read-only rows are dropped, so values are never written to rows the
                            // grid marks as not editable.
                            List<DataGridViewRow> selectedRows = GetSelectedRows().Where(r => !r.ReadOnly).ToList();

                            // The first editable selected row is the template element. Its
                            // parameter decides which source columns are offered and which
                            // parameter is written.
                            System.Windows.Forms.DataGridViewRow exmpl = selectedRows.FirstOrDefault();
                            // A single selected element is treated as "apply to all": the element
                            // list becomes every element of that category, and the rows become
                            // every editable row in the grid. For example, one selected wall row
                            // among twelve wall rows widens the copy to all twelve.
                            if (elements.Count == 1)
                            {
                                elements = GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
                                selectedRows = GetAllRows().Where(r => !r.ReadOnly).ToList();
                            }
                            // The hidden ZALTEZAElementHid column of the bound data row holds the
                            // ElementInfoCS that links a grid row to its Revit element.
                            Element elementFrom = (GetBoundRow(exmpl)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                            // The target is looked up on the instance first and then on its type,
                            // so a type parameter can also be the copy target.
                            Parameter ParamForm = elementFrom.GetParameter_InstanceOrType(parameterName);

                            // Offers only the visible columns. When the target stores a string,
                            // every visible column is listed, even one with no matching parameter
                            // on the template element, because any value can be turned into text.
                            // Otherwise a column is listed only if the template element has a
                            // parameter of that name with the same storage type.
                            DataTable dataTable = PrepareDataTable(bidBrowser.dataGridView.Columns.Cast<DataGridViewColumn>()
                                .Where(col => col.Visible)
                                .Select(col => new { Name = col.Name, Param = elementFrom.GetParameter(col.Name) })
                                .Where(p => ParamForm.StorageType == StorageType.String || p.Param != null && p.Param.StorageType == ParamForm.StorageType)
                                .Select(p => new KeyValuePair<string, object>(p.Name, p.Param))
                                .ToList());

                            string captionForm = Ac.Mui.Localization.GetString("globalCaptionParameter");
                            string capt_sel = Ac.Mui.Localization.GetString("globalCaptionSelectToWhatToCopy");
                            // Shows the candidate columns in a full-row picker. MultiSelect is
                            // switched off just below, so the loop over SelectedRows handles a
                            // single source column.
                            FormShowData f = new FormShowData(dataTable.DefaultView, capt_sel, DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, (new int[] { 300 }), (new string[] { Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "]", captionForm }), 0d);
                            f.ShowDataCellDoubleClick += new DataGridViewCellEventHandler(InstaceTextParametersGetter.FormShowData_CellDoubleClick);
                            f.dataGrid.MultiSelect = false;
                            if (f.ShowDialog() == DialogResult.OK)
                            {
                                if (selectedRows.Count != 0)
                                {
                                    // Registers the target parameter as a shown grid column before
                                    // values are written, so the refresh at the end has a column
                                    // to fill.
                                    AddToAllParametersIfNeeded(parameterName, new List<Element>() { elements.First() });
                                    AddToSelectedParameters(parameterName);
                                }
                                foreach (DataGridViewRow row in f.dataGrid.SelectedRows)
                                {
                                    // The picker's "Parameter Name" cell holds the grid column
                                    // name. That name is used both as the cell key in the browser
                                    // grid and as the parameter name on each element.
                                    String pName = row.Cells["Parameter Name"].Value.ToString();
                                    foreach (DataGridViewRow selectedRow in selectedRows)
                                    {
                                        Element elementTo = (GetBoundRow(selectedRow)["ZALTEZAElementHid"] as ElementInfoCS).Element;
                                        //--------------------
                                        if (ParamForm != null)
                                        {
                                            try
                                            {
                                                // The target is found again on each destination
                                                // element by its definition name, because every row
                                                // has its own parameter instance.
                                                var pTo = elementTo.GetParameter_InstanceOrType(ParamForm.Definition.Name);
                                                if (pTo != null)
                                                {
                                                    if (pTo.StorageType == StorageType.String)
                                                    {
                                                        // For a text target, the grid cell is the source:
                                                        // DBNull becomes an empty string, and any other
                                                        // value is converted with Convert.ToString.
                                                        pTo.Set(selectedRow.Cells[pName].Value is System.DBNull
                                                            ? string.Empty
                                                            : System.Convert.ToString(selectedRow.Cells[pName].Value));
                                                    }
                                                    else
                                                    {
                                                        // For a non-text target, the value is read from the
                                                        // element's own source parameter, not from the grid
                                                        // cell. This keeps the internal units instead of the
                                                        // displayed text. Each Set call matches the source's
                                                        // storage type; a failed or mismatched set is caught
                                                        // and skipped.
                                                        var pFrom = elementTo.GetParameter(pName);
                                                        switch (pFrom.StorageType)
                                                        {
                                                            case StorageType.Double:
                                                                pTo.Set(pFrom.AsDouble());
                                                                break;
                                                            case StorageType.ElementId:
                                                                pTo.Set(pFrom.AsElementId());
                                                                break;
                                                            case StorageType.Integer:
                                                                pTo.Set(pFrom.AsInteger());
                                                                break;
                                                            case StorageType.String:
                                                                pTo.Set(pFrom.AsString());
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                        }
                                        try
                                        {
                                            // Mirrors the copied value into the target's grid cell
                                            // so the grid matches before the refresh. The cell is
                                            // skipped silently when the target has no column in
                                            // the grid.
                                            var col = selectedRow.Cells[ParamForm.Definition.Name];
                                            col.Value = selectedRow.Cells[pName].Value;
                                        }
                                        catch { }
                                    }
                                }
                                // Reloads the grid data for the target parameter. The three
                                // boolean arguments are the same ones the calculate path passes.
                                RefreshDataLIGHT(parameterName, null, true, true, false);
                            }
                        }
                    }

                    #endregion
                }
                #endregion ===
            }
            catch (Exception ex)
            {
                // On any exception the transaction is handed to RollBack before the message is
                // shown. The finally block still passes the same transaction to Commit.
                TransactionUtilities.RollBack(transaction);
                MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    // Commit runs on every exit path, including the early return after a cancelled
                    // parameter choice. That is why it is wrapped in a catch of its own.
                    TransactionUtilities.Commit(transaction);
                }
                catch { }
                if (transaction != null)
                    transaction.Dispose();
            }
        }

        #region CALCULATE VALUE
        /// <summary>
        /// Computes new values for one parameter in the standard calculate-value dialog, inside its
        /// own transaction when the host form is modeless. It finds the target parameter and then
        /// hands off to CalculateValueStandardForm.
        /// </summary>
        private void miCalculateValue_Click_NEW(object sender, EventArgs e)
        {
            bool needToRunInNewTransaction = !FindForm().Modal;
            Transaction transaction = null;
            try
            {
                if (needToRunInNewTransaction)
                {
                    try
                    {
                        transaction = new Transaction(uiApp.ActiveUIDocument.Document);
                        transaction.Start(Ac.Mui.Localization.GetString("menuItemCalculateValue"));
                    }
                    catch { }
                }

                #region REFACTORED
                {
                    string parameterName = null;
                    List<Element> elements = null;
                    DataGridView DataGridViewForBid = bidBrowser.DataGridView;
                    bool isInstanceParameter = false;
                    Category category = null;
                    if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isInstanceParameter, ref category, ref parameterName, ref elements, ref DataGridViewForBid, uiApp.ActiveUIDocument.Document, true))
                    {
                        if (isInstanceParameter)
                        {
                            // The picker's caption differs from the copy command's, but the
                            // selection rule is the same: an empty result ends the command.
                            parameterName =
                                InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(
                                    uiApp.ActiveUIDocument.Document, category, "", SpecTypeId.String.Text,
                                    Ac.Mui.Localization.GetString("SelectParameterForm"));
                        }

                        if (string.IsNullOrWhiteSpace(parameterName))
                            return;

                        if (elements.Count == 1)
                        {
                            // As in the copy command, a single element widens the run to all
                            // elements of its category. Here only the element list is replaced,
                            // because this path works from elements rather than from grid rows.
                            elements = GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
                        }

                        if (elements != null)
                        {
                            try
                            {
                                // The first element is the template. Its parameter, or failing
                                // that its type's parameter, decides the storage type the dialog
                                // calculates in.
                                var element = elements[0];
                                var selectedParameter = element.GetParameter(parameterName);
                                var selectedParameterOriginal = element.GetParameter(parameterName);

                                Element objectElemetType = ElementInfoUtils.GetObjectTypeAsElement(element, null);
                                // Falls back to the element type when the instance has no
                                // parameter of that name. Type parameters can then be calculated,
                                // and their storage type comes from the type.
                                if (selectedParameter == null && objectElemetType != null)
                                {
                                    selectedParameter = objectElemetType.GetParameter(parameterName);
                                    selectedParameterOriginal = objectElemetType.GetParameter(parameterName);
                                }

                                if (objectElemetType != null)
                                {
                                    try
                                    {
                                        if (objectElemetType.GetParameter(parameterName) != null)
                                        {
                                            var t1 = objectElemetType.GetParameter(parameterName).StorageType;
                                            var t2 = objectElemetType.GetParameter(parameterName).StorageType;
                                        }
                                    }
                                    catch { }
                                }
                                if (selectedParameter != null)
                                {
                                    CalculateValueStandardForm(parameterName, category, elements, element, selectedParameterOriginal, selectedParameter);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Hides any progress display and rolls the transaction back before
                                // reporting the error. The outer finally still reaches Commit
                                // afterwards.
                                ProgressUtilities.Hide();
                                TransactionUtilities.RollBack(transaction);
                                MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                TransactionUtilities.RollBack(transaction);
                MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                try
                {
                    TransactionUtilities.Commit(transaction);
                }
                catch { }
                if (transaction != null)
                    transaction.Dispose();
            }
        }

        /// <summary>
        /// Builds a value table for the calculate dialog and writes the chosen results back. The
        /// table has one inner list per candidate parameter, and each inner list holds one value
        /// per element in element order. For example, 3 parameters and 4 elements give 3 lists of 4
        /// values.
        /// </summary>
        private void CalculateValueStandardForm(string parameterName, Category category, List<Element> elements, Element element, Parameter selectedParameterOriginal, Parameter selectedParameter)
        {
            List<List<object>> CalcalcalcList = new List<List<object>>();
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            if (category != null)
            {
                // The candidate parameters come from the category and are filtered by the target's
                // storage type. The element's own category is used only when the grid supplied
                // none.
                list = InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(
                    uiApp.ActiveUIDocument.Document, category, selectedParameterOriginal.StorageType, true);
            }
            else
            {
                list = InstaceTextParametersGetter.GetAllVisibleInstanceParametersCalculateValue(
                    uiApp.ActiveUIDocument.Document, element.Category, selectedParameterOriginal.StorageType, true);
            }
            object val = null;
            for (int i = 0; i < list.Count; i++)
            {
                List<object> CalcList = new List<object>();
                foreach (var elem in elements)
                {
                    val = null;
                    // This reuses selectedParameter as a scratch variable. Each lookup tries the
                    // instance first and then the element type, so columns for type parameters are
                    // filled too.
                    selectedParameter = elem.GetParameter(list[i].Key);
                    if (selectedParameter == null)
                    {
                        selectedParameter = ElementInfoUtils.GetObjectTypeAsElement(elem, null)?.GetParameter(list[i].Key);
                    }

                    if (selectedParameter != null)
                    {

                        if (selectedParameter.StorageType == StorageType.Double)
                        {
                            // Double values go through a unit conversion with rounding, so the
                            // dialog works with the converted number rather than the raw internal
                            // API value.
                            val = MyUnit.CovertFromApiWithRounding(selectedParameter, false);
                        }
                        else
                        {
                            val = ParameterUtilsAc.GetParameterValue(selectedParameter);
                        }
                    }

                    // Missing parameters and null values become DBNull. Every inner list then
                    // keeps exactly one entry per element, which holds the table rectangular.
                    if (val == null)
                    {
                        val = System.DBNull.Value;
                    }
                    CalcList.Add(val);
                }

                CalcalcalcList.Add(CalcList);
            }

            LanmeNo.Revit.Extentions.CalculateValue.CalculateValue form = new LanmeNo.Revit.Extentions.CalculateValue.CalculateValue(list, CalcalcalcList, selectedParameterOriginal.StorageType);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The target column is added to the grid and to the selected parameter set only
                // after OK. A cancelled dialog leaves the grid layout unchanged.
                AddToAllParametersIfNeeded(parameterName, new List<Element>() { element });
                AddToSelectedParameters(parameterName);
                var ItemsArray = form.SelectedCalculatedValues;
                AssignCalculatedValuesAndRefreshDataGrid(parameterName, elements, ItemsArray);
            }
        }

        /// <summary>
        /// A variant that uses stored formulas. It runs the formula dialog directly when the host
        /// form is modal and through TaskExecutor otherwise. This method opens no transaction of
        /// its own; CalculateValueWithFormulasForm does that when it applies results.
        /// </summary>
        private void miCalculateValue_Click_WithFormulasPersistance(object sender, EventArgs e)
        {
            bool isInstance;
            #region REFACTORED
            {
                string parameterName = null;
                List<Element> elements = null;
                DataGridView DataGridViewForBid = bidBrowser.DataGridView;
                bool isInstanceParameter = false;
                Category category = null;
                if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isInstanceParameter, ref category, ref parameterName, ref elements, ref DataGridViewForBid, uiApp.ActiveUIDocument.Document, true))
                {
                    if (isInstanceParameter)
                    {
                        parameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(
                            uiApp.ActiveUIDocument.Document, category, "", SpecTypeId.String.Text, Ac.Mui.Localization.GetString("SelectParameterForm"));
                    }

                    if (string.IsNullOrWhiteSpace(parameterName))
                        return;

                    if (elements.Count == 1)
                    {
                        elements = GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
                    }

                    if (elements != null)
                    {
                        try
                        {
                            var element = elements[0];
                            var selectedParameter = element.GetParameter(parameterName);

                            Element objectElemetType = ElementInfoUtils.GetObjectTypeAsElement(element, null);
                            // isInstance stays true unless the parameter is missing on the
                            // instance and present on its type. It feeds the ParameterInfo used to
                            // look up saved formulas.
                            isInstance = true;
                            if (selectedParameter == null && objectElemetType != null)
                            {
                                selectedParameter = objectElemetType.GetParameter(parameterName);
                                if (objectElemetType.GetParameter(parameterName) != null) isInstance = false;
                            }

                            if (objectElemetType != null)
                            {
                                try
                                {
                                    if (objectElemetType.GetParameter(parameterName) != null)
                                    {
                                        var t1 = objectElemetType.GetParameter(parameterName).StorageType;
                                        var t2 = objectElemetType.GetParameter(parameterName).StorageType;
                                    }
                                }
                                catch { }
                            }
                            if (selectedParameter != null)
                            {
                                if (!FindForm().Modal)
                                {
                                    LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
                                    {
                                        CalculateValueWithFormulasForm(category, elements, element, selectedParameter,
                                            isInstance);
                                    }, "");
                                }
                                else
                                {
                                    CalculateValueWithFormulasForm(category, elements, element, selectedParameter,
                                        isInstance);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ProgressUtilities.Hide();
                            MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            #endregion
        }


        /// <summary>
        /// Shows the formula-based calculate dialog for the target parameter. It starts with any
        /// formulas saved for that parameter and applies the results only to the elements the
        /// dialog returns. Changed formulas are then saved even if the user cancelled value
        /// assignment.
        /// </summary>
        private void CalculateValueWithFormulasForm(Category category, List<Element> elements, Element element, Parameter selectedParameter, bool selectedParameterIsInstance)
        {
            ParameterFormulas parameterFormulas = null;
            ParameterInfo parameterInfo = new ParameterInfo(selectedParameter, selectedParameterIsInstance);

            // Saved formulas are looked up only when the configuration controller, its formulas
            // controller and a non-empty formula collection all exist. Otherwise the dialog opens
            // with parameterFormulas null.
            if (FormMultiConfigurationController != null && FormMultiConfigurationController._formulasController != null &&
                FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas != null &&
                FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas.Count > 0)
            {
                parameterFormulas = FormMultiConfigurationController._formulasController.GetFormulasForParameter(parameterInfo);
            }

            // Picks the metric or imperial formula-check family from the bid library folder by the
            // document's display unit system.
            string pathFormulaCheckFamily = Path.Combine(BidLibraryLocation, uiApp.ActiveUIDocument.Document.DisplayUnitSystem == (DisplayUnit.METRIC) ? @"M_FormulaCheckFamily.rfa" : @"I_FormulaCheckFamily.rfa");

            Dictionary<string, ParameterInfo> list = new Dictionary<string, ParameterInfo>();
            if (category != null)
            {
                list = InstaceTextParametersGetter.GetAllVisibleParametersInfoForCalculateValue(
                    uiApp.ActiveUIDocument.Document, category, selectedParameter.StorageType, true);
            }
            else
            {
                list = InstaceTextParametersGetter.GetAllVisibleParametersInfoForCalculateValue(
                    uiApp.ActiveUIDocument.Document, element.Category, selectedParameter.StorageType, true);
            }
            LanmeNo.Revit.Extentions.CalculateValue.CalculateValueWithFormulas form =
                new LanmeNo.Revit.Extentions.CalculateValue.CalculateValueWithFormulas(uiApp.ActiveUIDocument.Document, list, elements, parameterInfo, parameterFormulas);

            try
            {
                // The dialog gets the family path only if that file exists, and an empty path
                // otherwise. Any exception from the check is ignored.
                form.PathForFormulaCheckFamily = File.Exists(pathFormulaCheckFamily) ? pathFormulaCheckFamily : string.Empty;
            }
            catch
            {
                
            }

            if (form.ShowDialog() == DialogResult.OK)
            {
                // The dialog's ElementsAfterCalculation list decides which elements are written,
                // not the elements passed in. An empty or null list means nothing is assigned.
                if (form.ElementsAfterCalculation != null && form.ElementsAfterCalculation.Count > 0)
                {
                    var resultValues = form.SelectedCalculatedValues;

                    // ExecuteUpdater is held false while values are written and set back to true
                    // in the finally block, whether or not assignment throws.
                    ExecuteUpdater = false;
                    Transaction transaction = null;
                    try
                    {
                        // The transaction is opened only from a modeless host form, which matches
                        // the rule in the other commands. Under a modal form the values are set in
                        // whatever transaction is already active.
                        if (!FindForm().Modal)
                        {
                            transaction = new Transaction(uiApp.ActiveUIDocument.Document);
                            transaction.Start(Ac.Mui.Localization.GetString("menuItemCalculateValue"));
                        }
                        AssignCalculatedValuesAndRefreshDataGrid(selectedParameter.Definition.Name, form.ElementsAfterCalculation, resultValues);

                        // Commits only while the transaction is still in the Started state. An
                        // exception skips this commit, and the finally block then passes the
                        // still-open transaction to RollBack.
                        if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                        {
                            transaction.Commit();
                        }
                    }
                    finally
                    {
                        if (transaction != null)
                        {
                            TransactionUtilities.RollBack(transaction);
                            transaction.Dispose();
                        }
                        ExecuteUpdater = true;
                    }

                }
            }

            // UpdateFormulas is checked after the value block and outside it. Edited formulas are
            // therefore stored and written to the current parameters file even when values were
            // not applied.
            if (form.UpdateFormulas && FormMultiConfigurationController != null && FormMultiConfigurationController._formulasController != null)
            {
                FormMultiConfigurationController._formulasController.AddUpdateFormulas(form.FormulasForParameter);
                FormMultiConfigurationController.SaveFormulasByCurrentSelectedParametersFile();
            }
        }

        /// <summary>
        /// Writes result values to elements by position: element k receives result[k]. The counter
        /// advances even for elements without the parameter, so positions stay aligned. For
        /// example, with elements A, B and C where B lacks the parameter, A gets result[0] and C
        /// gets result[2]. The result list must have at least as many entries as there are
        /// elements.
        /// </summary>
        private void AssignCalculatedValuesAndRefreshDataGrid(string parameterName, List<Element> elements, List<object> result)
        {
            int toA = 0;
            foreach (var elem in elements)
            {
                // Only the instance parameter is looked up here, with no fallback to the element
                // type. An element whose parameter sits only on its type is skipped.
                Parameter toparam = elem.GetParameter(parameterName);
                if (toparam != null)
                {
                    toparam.SetParameterValue(result[toA]);
                }
                toA++;
            }
            // Refreshes the grid for the written parameter once, after all elements are updated,
            // rather than once per element.
            RefreshDataLIGHT(parameterName, null, true, true, false);

        }

        /// <summary>
        /// Menu handler that hands the zone-setting work to TaskExecutor.ExecuteTaskModalOrModless,
        /// passing the original sender and event arguments through to menuItemSetZone_ClickTask.
        /// </summary>
        public void menuItemSetZone_Click(object sender, EventArgs e)
        {
            LanmeNo.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
             {
                 menuItemSetZone_ClickTask(sender, e);
             }, "");
        }
        #endregion
    }
}
