/*
 * Loads formula definitions from an XML file and adds two entries to a grid's context menu. One
 * entry recomputes a column's value for the selected rows from a formula stored on each element;
 * the other lets the user edit the normative inputs stored on those elements. Both click handlers
 * find the grid through the menu's SourceControl and go on only when the selected cells lie in one
 * column that matches exactly one FormulaData by ParameterName. SetNormatives serializes the
 * edited inputs into each element, and Calculate later reads them back to evaluate the formula.
 * The class keeps shared state: _document is used for project-level parameters, _changedValue
 * passes a value from cell validation to the validated handler, and _currentFormula passes the
 * formula to the dialog's shown handler.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.Extentions.Common.FormulaCalculator
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// The public methods all read FormulaDataList, so it must be filled, either by Init or by the
    /// caller, before any of them runs.
    /// </summary>
    public class FormulaCalculator
    {
        public FormulaCalculator() { }

        /// <summary>
        /// Resolves the file name against the program-data folder and deserializes the whole
        /// calculator from it. Any exception, such as a missing file or bad XML, is swallowed and
        /// gives null, so callers must check for null.
        /// </summary>
        private static FormulaCalculator Init(string FileName)
        {
            try
            {
                var fullPath = Utilities.ProgramData.GetFullPath(FileName);

                var _FormulaCalculator = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(FormulaCalculator), fullPath, false, false) as FormulaCalculator;

                return _FormulaCalculator;
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// When loading fails this returns null and leaves the menu untouched. SetuiApp reads
        /// ActiveUIDocument.Document, so a document must be open when this is called.
        /// </summary>
        public static FormulaCalculator Init(UIApplication uiApp, string FileName, ref ContextMenuStrip contextMenuStrip)
        {
            var _FormulaCalculator = Init(FileName);

            if (_FormulaCalculator != null)
            {
                _FormulaCalculator.SetContextMenuStrip(ref contextMenuStrip);
                _FormulaCalculator.SetuiApp(uiApp);
            }

            return _FormulaCalculator;
        }

        /// <summary>
        /// Each entry's ParameterName is matched against grid column names and is the parameter
        /// that receives the computed value. Its FormulaDataParameterName names the element
        /// parameter that holds the serialized FormulaData string.
        /// </summary>
        public List<FormulaData> FormulaDataList;

        /// <summary>
        /// The document is captured once, at call time. GetParameter uses it for Project-source
        /// items, so switching the active document afterwards is not followed.
        /// </summary>
        public void SetuiApp(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Each Insert(0, ...) pushes the earlier items down. The final order from the top is
        /// SetNormatives, Calculate, the separator, and then the menu's existing items. The item
        /// names equal the constants that SetContextOpening uses to find them again.
        /// </summary>
        public void SetContextMenuStrip(ref ContextMenuStrip contextMenuStrip)
        {
            ToolStripSeparator separator = new ToolStripSeparator();

            separator.Name = "miFormulaCalculatorSeparator";

            contextMenuStrip.Items.Insert(0, separator);


            ToolStripMenuItem miFormulaCalculatorCalculate = new ToolStripMenuItem();

            miFormulaCalculatorCalculate.Name = miFormulaCalculatorCalculate_Name;
            miFormulaCalculatorCalculate.Text = miFormulaCalculatorCalculate_Name;
            miFormulaCalculatorCalculate.Click += miFormulaCalculatorCalculate_Click;

            contextMenuStrip.Items.Insert(0, miFormulaCalculatorCalculate);


            ToolStripMenuItem miFormulaCalculatorSetNormatives = new ToolStripMenuItem();

            miFormulaCalculatorSetNormatives.Name = miFormulaCalculatorSetNormatives_Name;
            miFormulaCalculatorSetNormatives.Text = miFormulaCalculatorSetNormatives_Name;
            miFormulaCalculatorSetNormatives.Click += miFormulaCalculatorSetNormatives_Click;

            contextMenuStrip.Items.Insert(0, miFormulaCalculatorSetNormatives);
        }

        /// <summary>
        /// Runs only when the selected cells sit in one column and that column name matches exactly
        /// one FormulaData. Every other case returns silently.
        /// </summary>
        private void miFormulaCalculatorCalculate_Click(object sender, EventArgs e)
        {
            //this is need be return ToolStripMenuItem
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

            if (toolStripMenuItem != null)
            {
                var contextMenuStrip = toolStripMenuItem.GetCurrentParent() as ContextMenuStrip;
                if (contextMenuStrip != null)
                {
                    //"to select grid so we can select the Element"
                    var dataGridView = contextMenuStrip.SourceControl as DataGridView;
                    if (dataGridView != null)
                    {
                        // Column duplicates are removed. For example, three cells in column A give
                        // a count of 1, cells in columns A and B give 2, and an empty selection
                        // gives 0. Only a count of 1 passes.
                        var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().ToList();

                        if (columns.Count != 1)
                        {
                            //selection is not allowed
                            return;
                        }

                        var columnName = columns[0].Name;

                        var formulaDataItems = GetFormulaData(columnName);

                        // A column with no definition, or with more than one, is refused.
                        if (formulaDataItems.Count != 1)
                        {
                            //selection is not allowed
                            return;
                        }

                        //Calculate

                        Calculate(columnName, dataGridView);
                    }
                }
            }
        }

        /// <summary>
        /// For each selected row, this reads the FormulaData string stored on the element,
        /// deserializes it, and fills the formula's variables from that stored data. It evaluates
        /// the formula and writes the single result to the ParameterName recorded in the stored
        /// data. The formula text comes from the element, not from the loaded definition.
        /// </summary>
        private void Calculate(string columnName, DataGridView dataGridView)
        {
            //we need formulaItem with this columnName!
            var createdFormulaData = GetFormulaDataSingle(columnName);

            if (createdFormulaData == null)
            {
                //not found - do nothing
                return;
            }

            //name of parameter containing last calculated formula parameter
            var parameterName = createdFormulaData.FormulaDataParameterName;

            // Rows are deduplicated, so selecting several cells in one row processes that element
            // once.
            var selectedRows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(p => p.OwningRow).Distinct().ToList();

            foreach (var item in selectedRows)
            {
                Element element = GetElement(item);

                string formulaDataString = ParameterUtilsAc.GetParameterValueString(element, parameterName);

                // An element whose stored string is empty has never had its normatives set, so it
                // is skipped.
                if (!string.IsNullOrEmpty(formulaDataString))
                {
                    //this is still not deserialized string - FormulaData item
                    //deserialize for calculating new value
                    FormulaData formulaData = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(formulaDataString, typeof(FormulaData), true) as FormulaData;

                    if (formulaData != null)
                    {
                        // The two collections run in parallel, in item order. The dictionary holds
                        // the variable names and data holds one single-value list per variable.
                        // Example: item A is Element-source with the parameter giving 3.0 in
                        // display units, and item B is Normative with Value 2.5. This gives names
                        // {A, B} and data [[3.0], [2.5]].
                        Dictionary<string, object> normativeDataItemNames = new Dictionary<string, object>();
                        List<List<object>> data = new List<List<object>>();

                        foreach (var normativeDataItem in formulaData.NormativeData.NormativeDataItems)
                        {
                            // Dictionary.Add throws if two items share a name, and that exception
                            // is not caught in this method.
                            normativeDataItemNames.Add(normativeDataItem.Name, null);

                            List<object> dataSingle = new List<object>();
                            double value = 0;
                            // Element and Project items are always read live from the model,
                            // because SetNormatives stores them with a null Value. Other items use
                            // the value stored on the element.
                            if (normativeDataItem.Source == NormativeDataItemSource.Element || normativeDataItem.Source == NormativeDataItemSource.Project)
                            {
                                var parameter = GetParameter(normativeDataItem, element);
                                // A missing or non-double parameter clears data and leaves the
                                // loop, which skips this whole element rather than evaluating with
                                // a gap.
                                if (parameter == null || parameter.StorageType != StorageType.Double)
                                {
                                    //required parameter not available - skip element
                                    data = null;
                                    break;
                                }

                                // The value is converted from the API's internal units to the
                                // item's calculation display unit, so the formula works in the
                                // same units the user saw in the dialog.
                                value = MyUnit.CovertFromAPI(normativeDataItem.CalculationDisplayUnitType, parameter.AsDouble());
                            }
                            else
                            {
                                // Casting the nullable to double throws if it is null.
                                // Normatyve_ValidateOK refuses OK while any row of another source
                                // has an empty Value, so values saved through that dialog are set.
                                value = (double)normativeDataItem.Value;
                            }

                            dataSingle.Add(value);

                            data.Add(dataSingle);
                        }

                        if (data == null)
                        {
                            continue;
                        }

                        // The evaluator receives the variable names, their values and the double
                        // storage type. The formula goes in through its text box before Calculate
                        // is called.
                        CalculateValue.CalculateValue calculateValue = new CalculateValue.CalculateValue(normativeDataItemNames, data, StorageType.Double);

                        calculateValue.TextBoxParametersCalculateFormula.Text = formulaData.Formula;
                        calculateValue.Calculate();

                        var result = calculateValue.SelectedCalculatedValues;

                        // A value is written only when exactly one result comes back. Any other
                        // count leaves the parameter as it was.
                        if (result.Count == 1)
                        {
                            double valueNew = Convert.ToDouble(result[0]);

                            ParameterUtilsAc.SetParameterValue(element, formulaData.ParameterName, valueNew);
                        }
                    }
                }
            }

            // The hosting form is refreshed only if it implements IFormFormulaCalculator.
            var form = dataGridView.FindForm() as IFormFormulaCalculator;
            if (form != null)
            {
                form.RefreshFormulaCalculatorForm();
            }
        }

        /// <summary>
        /// Uses the same grid and selection checks as the Calculate handler, then passes the single
        /// matching definition to SetNormatives as the template.
        /// </summary>
        private void miFormulaCalculatorSetNormatives_Click(object sender, EventArgs e)
        {
            //this is need be return ToolStripMenuItem
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

            if (toolStripMenuItem != null)
            {
                var contextMenuStrip = toolStripMenuItem.GetCurrentParent() as ContextMenuStrip;
                if (contextMenuStrip != null)
                {
                    //"to select grid so we can select the Element"
                    var dataGridView = contextMenuStrip.SourceControl as DataGridView;
                    if (dataGridView != null)
                    {
                        var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().ToList();

                        if (columns.Count != 1)
                        {
                            //selection is not allowed
                            return;
                        }

                        var columnName = columns[0].Name;

                        var formulaDataItems = GetFormulaData(columnName);

                        if (formulaDataItems.Count != 1)
                        {
                            //selection is not allowed
                            return;
                        }

                        //set Normatives

                        var item = formulaDataItems[0];

                        SetNormatives(item, dataGridView);
                    }
                }
            }
        }

        /// <summary>
        /// With a null element, this checks the template's Project-source items against project
        /// information; otherwise it checks the Element-source items against the element. It
        /// returns true when the template has no items of that source. It fails on a missing
        /// parameter, a non-double parameter, or a value too close to zero. Each passing item is
        /// cloned with its value in display units and appended to the shared list. Items that
        /// passed before a failure stay in the list. Exceptions give false.
        /// </summary>
        private bool CheckParameters(FormulaData templateFormulaData, Element element, ref List<NormativeDataItem> foundNormativeDataItems)
        {
            try
            {
                NormativeDataItemSource normativeDataItemSource = NormativeDataItemSource.Undefined;

                if (element == null)
                {
                    normativeDataItemSource = NormativeDataItemSource.Project;
                }
                else
                {
                    normativeDataItemSource = NormativeDataItemSource.Element;
                }

                var ndis = templateFormulaData.NormativeData.NormativeDataItems
                         .Where(item => item.Source == normativeDataItemSource);
                if (ndis.Count() == 0)
                {
                    //not required parameters - success
                    return true;
                }

                foreach (var item in ndis)
                {
                    Parameter parameter = GetParameter(item, element);

                    if (parameter == null)
                    {
                        //parameter not found
                        return false;
                    }

                    if (parameter.StorageType != StorageType.Double)
                    {
                        //unexpected storage type
                        return false;
                    }

                    // The tolerance is applied to the raw API value. A length of 0 or 0.0005
                    // fails, so zero is treated as not set.
                    if (Math.Abs(parameter.AsDouble()) < 0.001)
                    {
                        //below tolerance
                        return false;
                    }

                    if (item != null)
                    {
                        var itemFound = item.Clone();
                        var unitType = item.CalculationDisplayUnitType;
                        itemFound.Value = MyUnit.CovertFromAPI(unitType, parameter.AsDouble());

                        foundNormativeDataItems.Add(itemFound);
                    }
                }

                return true;
            }
            catch (System.Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// For Project-source items the element argument is replaced by the cached project
        /// information, so a null element is acceptable for them. The lookup uses BuiltInParameter
        /// when it is set and the item Name otherwise. Exceptions give null.
        /// </summary>
        private Parameter GetParameter(NormativeDataItem normativeDataItem, Element element)
        {
            Parameter parameter = null;

            try
            {
                if (normativeDataItem.Source == NormativeDataItemSource.Project)
                {
                    element = _document.ProjectInformation;
                }

                if (!normativeDataItem.BuiltInParameter.HasValue)
                {
                    parameter = ParameterUtilsAc.GetParameter(element, normativeDataItem.Name);
                }
                else
                {
                    var builtInParameter = normativeDataItem.BuiltInParameter.Value;
                    parameter = ParameterUtilsAc.GetParameter(element, builtInParameter);
                }
            }
            catch (System.Exception ex)
            {
            }

            return parameter;
        }

        /// <summary>
        /// The menu item names also serve as their visible text and as the title of the normatives
        /// dialog.
        /// </summary>
        const string miFormulaCalculatorCalculate_Name = "miFormulaCalculatorCalculate";
        const string miFormulaCalculatorSetNormatives_Name = "miFormulaCalculatorSetNormatives";
        /// <summary>
        /// Names the grid column that carries the NormativeDataItem object itself, so the OK
        /// handler and the cell handlers can get back to the item behind each row.
        /// </summary>
        const string NormativeDataItem_ColumnName = "NormativeDataItem";

        /// <summary>
        /// Checks that the project and every selected element supply the required values, then
        /// prefills an editing table from values already stored or from live parameters. It shows
        /// the table modally, and on OK serializes one new FormulaData into every selected element
        /// and regenerates the affected documents.
        /// </summary>
        private void SetNormatives(FormulaData templateFormulaData, DataGridView dataGridView)
        {
            List<NormativeDataItem> foundNormativeDataItems = new List<NormativeDataItem>();
            // The project-level check runs first. If project information lacks a required value,
            // the dialog never opens and no message is shown.
            if (!CheckParameters(templateFormulaData, null, ref foundNormativeDataItems))
            {
                return;
            }

            //to select grid so we can select the Element
            var selectedRows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(p => p.OwningRow).Distinct().ToList();

            List<FormulaData> foundFormulaData = new List<FormulaData>();

            foreach (var row in selectedRows)
            {
                Element element = GetElement(row);

                // One element missing a required value aborts the whole operation. The found items
                // build up across the project and all rows, so one name can appear many times in
                // the list.
                if (!CheckParameters(templateFormulaData, element, ref foundNormativeDataItems))
                {
                    return;
                }

                // Existing stored data is collected, and elements without any contribute nothing
                // here.
                FormulaData foundItem = FormulaData.Deserialize(element, templateFormulaData.FormulaDataParameterName);

                if (foundItem != null)
                {
                    foundFormulaData.Add(foundItem);
                }
            }

            // The prefilled values below are written into the object returned by this Clone call.
            templateFormulaData = templateFormulaData.Clone(true);

            // If even one selected element already has stored data, the stored values are used for
            // the prefill and the live values found above are ignored.
            if (foundFormulaData.Count > 0)
            {
                ResetTemplateFormulaData(ref templateFormulaData, foundFormulaData);
            }
            else
            {
                ResetTemplateFormulaData(ref templateFormulaData, foundNormativeDataItems);
            }

            // The Value column is typed double, so a missing value shows as an empty cell through
            // DBNull.
            DataTable datatable = new DataTable();
            datatable.Columns.Add(NormativeDataItem_ColumnName, typeof(NormativeDataItem));
            datatable.Columns.Add("Name");
            datatable.Columns.Add("CalculationUnit");
            datatable.Columns.Add("Source");
            datatable.Columns.Add("Value", typeof(double));

            var item = templateFormulaData;

            foreach (var normativeDataItem in item.NormativeData.NormativeDataItems)
            {
                DataRow datarow = datatable.NewRow();
                datarow[NormativeDataItem_ColumnName] = normativeDataItem;
                datarow["Name"] = normativeDataItem.Name;
                // A null value means the elements disagreed or no value was found. The empty cell
                // then forces the user to enter a value for editable rows.
                if (!normativeDataItem.Value.HasValue)
                {
                    datarow["Value"] = DBNull.Value;
                }
                else
                {
                    datarow["Value"] = normativeDataItem.Value;
                }
                datarow["Source"] = normativeDataItem.Source.ToString();
                datarow["CalculationUnit"] = normativeDataItem.CalculationUnit;

                datatable.Rows.Add(datarow);
            }

            string title = miFormulaCalculatorSetNormatives_Name;

            DataGridViewSelectionMode selectionMode = DataGridViewSelectionMode.CellSelect;
            bool[] mergedCells = new bool[1];
            int[] mergedCellsCount = new int[]
            {
               10
            };
            string[] columnNames = new []
            {
               NormativeDataItem_ColumnName,
               "Name",
               "CalculationUnit",
               "Source",
               "Value"
            };


            FormShowData form = new FormShowData(datatable.DefaultView, title, selectionMode, mergedCells, mergedCellsCount, columnNames);

            // The formula is kept in a field because Normatyve_FormShowData, which runs after the
            // form is shown, displays it and has no other way to reach it. All handlers are
            // attached before ShowDialog.
            _currentFormula = item.Formula;

            form.ShowDataAfterShown += Normatyve_FormShowData;
            form.ShowDataOkValidator += Normatyve_ValidateOK;
            form.ShowDataCellDoubleClick += Normatyve_CellDoubleClick;

            // The Validating and Validated pair lets a comma typed as a decimal separator be
            // parsed and then written back into the cell.
            form.dataGrid.CellValidating += Normatyve_CellValidating;
            form.dataGrid.CellValidated += Normatyve_CellValidated;

            var dialogResult = form.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                // This copy keeps everything from the definition except NormativeData, which is
                // rebuilt from the grid rows.
                FormulaData template = item.Clone(false);

                template.NormativeData = new NormativeData();
                template.NormativeData.NormativeDataItems = new List<NormativeDataItem>();
                foreach (DataGridViewRow row in form.dataGrid.Rows)
                {
                    NormativeDataItem normativeDataItem = row.Cells[NormativeDataItem_ColumnName].Value as NormativeDataItem;

                    if (normativeDataItem != null)
                    {
                        var normativeDataItemNew = normativeDataItem.Clone();

                        if (normativeDataItemNew.Source == NormativeDataItemSource.Element || normativeDataItemNew.Source == NormativeDataItemSource.Project)
                        {
                            //cell value is not editable, so it is null, value must be retrieved when required
                            normativeDataItemNew.Value = null;
                        }
                        else
                        {
                            //cell value is editable
                            normativeDataItemNew.Value = Convert.ToDouble(row.Cells["Value"].Value);
                        }

                        template.NormativeData.NormativeDataItems.Add(normativeDataItemNew);
                    }
                }

                // The set ensures each document is regenerated only once, however many of its
                // elements were updated.
                var documents = new HashSet<Document>();

                foreach (var row in selectedRows)
                {
                    Element element = GetElement(row);

                    // Every selected element receives the same data, which overwrites any
                    // differing values stored on it before.
                    template.Serialize(element);

                    documents.Add(element.Document);
                }

                foreach (var document in documents)
                {
                    DocumentRefreshUtils.RegenerateDocument(document);
                }

                // The grid is recolored so it shows which elements now hold stored data.
                SetGridCellsColors(dataGridView);
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // after its grid has been read.
            form.Dispose();
        }

        /// <summary>
        /// Values come from the first stored FormulaData, matched by name. Each later one blanks
        /// any value that differs by more than 0.001. Example: first A=2.0, second A=2.0005 keeps
        /// 2.0, then third A=2.5 sets it to null. Items absent from the first stored data keep the
        /// template's own value, and a later entry that lacks the item or has it null leaves the
        /// value alone.
        /// </summary>
        private void ResetTemplateFormulaData(ref FormulaData templateFormulaData, List<FormulaData> foundFormulaData)
        {
            //Copy values from first item to templateFormulaData items
            var formulaDataDefault = foundFormulaData[0];
            foreach (var ndi in templateFormulaData.NormativeData.NormativeDataItems)
            {
                var item = formulaDataDefault.GetItem(ndi.Name);
                if (item != null)
                {
                    ndi.Value = item.Value;
                }
            }

            //if item equals templateFormulaData item value
            //then do not modify value on template else set null
            for (int i = 1; i < foundFormulaData.Count; i++)
            {
                foreach (var ndi in templateFormulaData.NormativeData.NormativeDataItems)
                {
                    if (ndi.Value.HasValue)
                    {
                        var ndiItem = foundFormulaData[i].GetItem(ndi.Name);
                        if (ndiItem != null && ndiItem.Value.HasValue && Math.Abs(ndi.Value.Value - ndiItem.Value.Value) > 0.001)
                        {
                            //value are different - set null to template
                            ndi.Value = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Found items are grouped by name. The template gets the first item's value, and the first
        /// later item that differs by more than 0.001 clears it and ends the comparison for that
        /// name. Example: two elements give E as 3.0 and 3.0, so E is 3.0. If they give 3.0 and
        /// 4.0, E becomes null.
        /// </summary>
        private void ResetTemplateFormulaData(ref FormulaData templateFormulaData, List<NormativeDataItem> foundNormativeDataItems)
        {
            foreach (var name in foundNormativeDataItems.Cast<NormativeDataItem>().Select(item => item.Name).Distinct().ToList())
            {
                var itemsForChanges = foundNormativeDataItems.Cast<NormativeDataItem>().Where(item => item.Name == name).ToList();

                if (itemsForChanges.Count > 0)
                {
                    var firstItem = itemsForChanges[0];

                    templateFormulaData.GetItem(firstItem.Name).Value = firstItem.Value;

                    for (int i = 1; i < itemsForChanges.Count; i++)
                    {
                        var item = itemsForChanges[i];

                        var templateItem = templateFormulaData.GetItem(item.Name);

                        if (Math.Abs(item.Value.Value - templateItem.Value.Value) > 0.001)
                        {
                            //value is not same, clear value found by first item
                            templateItem.Value = null;

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Elements are taken only from a column named ElementObject. The result is null when that
        /// column is absent or its cell does not hold an Element.
        /// </summary>
        private Element GetElement(DataGridViewRow row)
        {
            Element element = null;

            if (row.DataGridView.Columns.Contains("ElementObject"))
            {
                element = row.Cells["ElementObject"].Value as Element;
            }

            return element;
        }

        /// <summary>
        /// Applies a comma-parsed value from the Validating handler to the cell, then clears it so
        /// it cannot leak into another cell.
        /// </summary>
        private void Normatyve_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            //this is need be return "DataGridView"
            if (_changedValue.HasValue)
            {
                DataGridView dataGridView = sender as DataGridView;
                if (dataGridView != null)
                {
                    dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _changedValue;

                    _changedValue = null;
                }
            }
        }

        /// <summary>
        /// Only the Value column is handled. Text containing a comma is parsed with the comma
        /// replaced by a dot under the invariant culture, so "2,5" gives 2.5. If parsing fails, the
        /// field is set to null and the cell keeps the grid's own value. Validation is never
        /// cancelled.
        /// </summary>
        private void Normatyve_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            //this is need be return "DataGridView"
            DataGridView dataGridView = sender as DataGridView;
            if (dataGridView != null)
            {
                if (dataGridView.Columns[e.ColumnIndex].Name == "Value")
                {
                    var str = e.FormattedValue.ToString();

                    //have to made manually - automatic (and wrong) already changed
                    if (str.LastIndexOf(",") > -1)
                    {
                        try
                        {
                            _changedValue = Convert.ToDouble(str.Replace(",", "."), CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            _changedValue = null;
                        }
                    }
                }
            }

            e.Cancel = false;
        }

        /// <summary>
        /// Double-clicking the Value cell of a Normative row that has a FileName opens that file
        /// through the program-data helper.
        /// </summary>
        private void Normatyve_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;

            if (dataGridView != null)
            {
                if (dataGridView.Columns[e.ColumnIndex].Name == "Value")
                {
                    var normativeDataItem = dataGridView.Rows[e.RowIndex].Cells[NormativeDataItem_ColumnName].Value as NormativeDataItem;

                    if (normativeDataItem != null)
                    {
                        if (normativeDataItem.Source == NormativeDataItemSource.Normative && !string.IsNullOrEmpty(normativeDataItem.FileName))
                        {
                            Utilities.ProgramData.OpenFile(normativeDataItem.FileName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OK is refused as soon as a row with an empty Value belongs to a source other than
        /// Element or Project, or carries no item. Empty values are allowed only for rows that are
        /// read live from the model.
        /// </summary>
        private void Normatyve_ValidateOK(object sender, EventArgs e)
        {
            FormShowData form = sender as FormShowData;

            if (form != null)
            {
                foreach (DataGridViewRow row in form.dataGrid.Rows)
                {
                    if (row.Cells["Value"].Value is DBNull)
                    {
                        NormativeDataItem normativeDataItem = row.Cells[NormativeDataItem_ColumnName].Value as NormativeDataItem;

                        if (normativeDataItem == null || (normativeDataItem.Source != NormativeDataItemSource.Element && normativeDataItem.Source != NormativeDataItemSource.Project))
                        {
                            form.OkValidated = false;

                            form.OkValidationMessage = "vz Test";

                            return;
                        }
                    }
                }
            }

            form.OkValidated = true;
        }

        /// <summary>
        /// Makes only the Value column editable, then locks and greys the Value cells of Element
        /// and Project rows, whose values come from the model. It hides the form's standard message
        /// and shows the current formula in a label at column 1, row 0 of the bottom-left layout.
        /// </summary>
        private void Normatyve_FormShowData(object sender, EventArgs e)
        {
            FormShowData form = sender as FormShowData;


            if (form != null)
            {
                form.dataGrid.ReadOnly = false;
                form.dataGrid.RowHeadersVisible = false;

                foreach (DataGridViewColumn column in form.dataGrid.Columns)
                {
                    column.ReadOnly = true;
                }
                form.dataGrid.Columns["Value"].ReadOnly = false;

                foreach (DataGridViewRow row in form.dataGrid.Rows)
                {
                    NormativeDataItem normativeDataItem = row.Cells[NormativeDataItem_ColumnName].Value as NormativeDataItem;
                    if (normativeDataItem != null)
                    {
                        if (normativeDataItem.Source == NormativeDataItemSource.Element || normativeDataItem.Source == NormativeDataItemSource.Project)
                        {
                            row.Cells["Value"].ReadOnly = true;
                            foreach (DataGridViewCell cell in row.Cells)
                            {
                                cell.Style.BackColor = System.Drawing.Color.LightGray;
                            }
                        }
                    }
                }

                form._msg.Visible = false;

                Label formulaMessageLabel = new Label();

                formulaMessageLabel.AutoSize = true;
                formulaMessageLabel.Dock = DockStyle.Right;
                formulaMessageLabel.Location = new System.Drawing.Point(3, 0);
                formulaMessageLabel.Name = "formulaMessageLabel";
                formulaMessageLabel.Size = new System.Drawing.Size(35, 13);
                formulaMessageLabel.TabIndex = 5;
                formulaMessageLabel.Text = _currentFormula;

                form.TableLayoutBottomLeft.Controls.Add(formulaMessageLabel, 1, 0);
            }
        }







        private UIApplication _uiApp;
        private Document _document;

        /// <summary>
        /// This is set by Normatyve_CellValidating only when a comma value parses.
        /// Normatyve_CellValidated consumes it and clears it back to null.
        /// </summary>
        private double? _changedValue;
        /// <summary>
        /// Set by SetNormatives before the dialog opens and read by the dialog's shown handler.
        /// </summary>
        private string _currentFormula;
        private List<Element> _elements;

        /// <summary>
        /// The match on ParameterName is exact and case-sensitive. FormulaDataList must already be
        /// set.
        /// </summary>
        public List<FormulaData> GetFormulaData(string parameterName)
        {
            return FormulaDataList.Where(item => item.ParameterName == parameterName).ToList();
        }

        /// <summary>
        /// Returns null when no definition or more than one definition matches.
        /// </summary>
        public FormulaData GetFormulaDataSingle(string parameterName)
        {
            var formulaDataItems = GetFormulaData(parameterName);

            if (formulaDataItems.Count == 1)
            {
                return formulaDataItems[0];
            }

            return null;
        }

        /// <summary>
        /// Implemented by forms that host the grid, so that Calculate can ask them to reload after
        /// writing values.
        /// </summary>
        public interface IFormFormulaCalculator
        {
            void RefreshFormulaCalculatorForm();
        }

        /// <summary>
        /// Colors the cells in formula columns light pink when the element's stored FormulaData
        /// string is empty and light green when it is set. Rows without an element, or whose
        /// element lacks the parameter, are left as they are. When isElement is false, no element
        /// is read and nothing is colored. Any exception stops the loop silently.
        /// </summary>
        public void SetGridCellsColors(string elementColumnName, bool isElement, DataGridView dataGridView)
        {
            try
            {
                foreach (var item in FormulaDataList)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (dataGridView.Columns.Contains(item.ParameterName))
                        {
                            Element element = null;
                            if (isElement)
                            {
                                element = row.Cells[elementColumnName].Value as Element;
                            }

                            if (element != null)
                            {
                                var parameter = ParameterUtilsAc.GetParameter(element, item.FormulaDataParameterName);

                                if (parameter != null)
                                {
                                    if (string.IsNullOrEmpty(parameter.AsString()))
                                    {
                                        row.Cells[item.ParameterName].Style.BackColor = System.Drawing.Color.LightPink;
                                    }
                                    else
                                    {
                                        row.Cells[item.ParameterName].Style.BackColor = System.Drawing.Color.LightGreen;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Works the same as the other overload, but gets elements through GetElement, which reads
        /// the ElementObject column.
        /// </summary>
        public void SetGridCellsColors(DataGridView dataGridView)
        {
            try
            {
                foreach (var item in FormulaDataList)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        if (dataGridView.Columns.Contains(item.ParameterName))
                        {
                            Element element = GetElement(row);

                            if (element != null)
                            {
                                var parameter = ParameterUtilsAc.GetParameter(element, item.FormulaDataParameterName);

                                if (parameter != null)
                                {
                                    if (string.IsNullOrEmpty(parameter.AsString()))
                                    {
                                        row.Cells[item.ParameterName].Style.BackColor = System.Drawing.Color.LightPink;
                                    }
                                    else
                                    {
                                        row.Cells[item.ParameterName].Style.BackColor = System.Drawing.Color.LightGreen;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Each item is set in its own try block, so an item that cannot be found does not stop the
        /// other from being updated.
        /// </summary>
        public void SetContextOpening(ref ContextMenuStrip contextMenuStrip, bool enabled)
        {
            try
            {
                contextMenuStrip.Items[miFormulaCalculatorCalculate_Name].Enabled = enabled;
            }
            catch (Exception ex)
            {
            }

            try
            {
                contextMenuStrip.Items[miFormulaCalculatorSetNormatives_Name].Enabled = enabled;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Both items are enabled only when some loaded definition has this ParameterName, such as
        /// the column under the cursor, and both are disabled otherwise.
        /// </summary>
        public void SetContextOpening(ref ContextMenuStrip contextMenuStrip, string parameterName)
        {
            bool enabled = false;

            foreach (var item in FormulaDataList)
            {
                if (item.ParameterName == parameterName)
                {
                    enabled = true;

                    break;
                }
            }

            try
            {
                contextMenuStrip.Items[miFormulaCalculatorCalculate_Name].Enabled = enabled;
            }
            catch (Exception ex)
            {
            }

            try
            {
                contextMenuStrip.Items[miFormulaCalculatorSetNormatives_Name].Enabled = enabled;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
