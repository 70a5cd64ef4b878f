/*
 * Keeps the bid grid, its shared backing DataTable and the grouping tree in step with the model's
 * elements. Formula recalculation runs every configured parameter formula over the elements behind
 * the shared table, then refreshes all data. New rows reach the grid's bound table only when they
 * pass the active filter, and the tree is extended by walking each row down the group fields.
 * Excel import hands a schema copy of the grid to the import routine, and ChangeValues writes each
 * editable column back to the same-named instance or type parameter inside one transaction before
 * a light refresh.
 */
#nullable disable
namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Common.Controls;
using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.Revit.ExcelReader.ExcelExportImport;
using ElementExtentions;
using System.IO;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Utilities;
using Ac.Mui;


public partial class UcBidData : UserControl
{
    /// <summary>
    /// Does nothing unless the shared table has rows and a ParameterInfoList column; an exception
    /// hides the progress window and is shown to the user.
    /// </summary>
    public void RecalculateAllFormulas()
    {
        try
        {
            if (BidDataHolder.DT != null &&
                BidDataHolder.DT.Rows != null &&
                BidDataHolder.DT.Rows.Count > 0 &&
                BidDataHolder.DT.Columns.Contains("ParameterInfoList"))
            {
                List<Element> treeDataElements = BidDataUtils.GetDataTableRowsElements(BidDataHolder.DT);
                if (treeDataElements != null && treeDataElements.Count > 0)
                {
                    ProgressUtilities.ShowProgress(Localization.GetString("messageRecalculatingParameterValuesByFormulas"), true, true);
                    // The check family is picked by display unit system: metric loads the M_ file,
                    // anything else loads the I_ file, both from LibraryLocation.
                    string formulaFamilyPath = Path.Combine(LibraryLocation, DocumentHolder.DisplayUnitSystem == DisplayUnit.METRIC ? "M_FormulaCheckFamily.rfa" : "I_FormulaCheckFamily.rfa");
                    // Cancellation is checked before and after each formula, so a cancel during a
                    // long calculation stops the loop without starting the next formula.
                    foreach (ParameterFormulas parameterFormula in FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas)
                    {
                        if(ProgressUtilities.WasTerminatedByUser())
                        {
                            break;
                        }
                        // Entries without a parameter, a current formula or non-blank formula text
                        // are skipped rather than ending the loop.
                        if (parameterFormula != null &&
                            parameterFormula.CurrentFormula != null &&
                            parameterFormula.Parameter != null &&
                            !string.IsNullOrWhiteSpace(parameterFormula.CurrentFormula.formulaTXT))
                        {
                            ProgressUtilities.SetStatus(string.Format(Localization.GetString("messageCalculatingFormula"), parameterFormula.CurrentFormula.formulaTXT));
                            parameterFormula.CurrentFormula.CalculateFormulaForElements(DocumentHolder.CurrentProjectDocument, treeDataElements, parameterFormula.Parameter, formulaFamilyPath, IsModeless);
                        }
                        if (ProgressUtilities.WasTerminatedByUser())
                        {
                            break;
                        }
                    }
                    ProgressUtilities.Hide();
                    // The refresh also runs after a cancel, so values written by the formulas that
                    // finished still appear in the grid.
                    RefreshAllDataByUpdatingInfoAndSavedParameters();
                }
            }
        }
        catch (Exception ex)
        {
            ProgressUtilities.Hide();
            MessageBox.Show(ex.Message);
        }
    }

    public void AddNewDataRowsToGrid(DataTable newDataTable)
    {
        try
        {
            // The grid may be bound to a DataTable directly or through a DataView; in the second
            // case rows go into the view's underlying table.
            var dataGridView = this.dataGridView as DataGridView;
            var bindingSource = dataGridView.DataSource as DataTable;
            if (bindingSource == null)
            {
                if(dataGridView.DataSource is DataView)
                {
                    bindingSource = (dataGridView.DataSource as DataView).Table;
                }
            }

            if (bindingSource != null && bindingSource.Columns != null)
            {

                foreach (DataRow newRow in newDataTable.Rows)
                {
                    // Rows that fail the current filter are not added at all.
                    if (FilterAndSortControl.CheckRowFilter(newRow, bindingSource))
                    {
                        DataRow row = bindingSource.NewRow();
                        // Cells are copied by column name; a column the new table lacks throws, is
                        // caught, and leaves that cell at its default, so one missing column never
                        // drops the row.
                        foreach (DataColumn column in bindingSource.Columns)
                        {
                            try
                            {
                                row[column.ColumnName] = newRow[column.ColumnName];
                            }
                            catch { }
                        }

                        bindingSource.Rows.Add(row);
                    }

                }

            }
        }
        catch (Exception ex)
        {
            
        }
    }
    public void RemoveDataRowsFromGrid(List<long> elementIdsForRemove)
    {
        BidDataUtils.RemoveDataRowsFromGrid(dataGridView, elementIdsForRemove);
    }

    /// <summary>
    /// Extends the tree instead of rebuilding it. With group fields Level and Category, a row with
    /// L1 and Walls lands under root &gt; L1 &gt; Walls, and a later row with the same values
    /// reuses those nodes.
    /// </summary>
    public void AddNewDataRowentryToTreeView()
    {
        treeView.BeginUpdate();
        TreeNode treeNode = null;
        // The first existing root is reused; only an empty tree gets a new root named after the
        // project information, or a generic caption when that name is blank.
        if (treeView.Nodes == null || treeView.Nodes.Count == 0)
        {
            if (!string.IsNullOrWhiteSpace(BidDataHolder.DocumentHolder.ProjectInformationName))
            {
                treeNode = treeView.Nodes.Add(BidDataHolder.DocumentHolder.ProjectInformationName);
            }
            else 
            {
                treeNode = treeView.Nodes.Add(Localization.GetString("globalCaptionDocument"));
            }
        }
        else
        {
            treeNode = treeView.Nodes[0];
        }

        foreach (DataRow dr in BidDataHolder.DT.Rows)
        {
            TreeNode parentNode = treeNode;
            foreach (var fieldName in _groupFields)
            {
                // Group fields missing from the table are skipped, so the row sits one level
                // higher instead of failing.
                if (BidDataHolder.DT.Columns.Contains(fieldName))
                {
                    var currentValue = dr[fieldName];
                    TreeNode childrenTreeNode = null;
                    foreach (TreeNode n in parentNode.Nodes)
                    {
                        var tag = n.Tag as BidBrowserTreeViewTag;
                        // Matching uses the tag's stored raw value, not the node text, so an empty
                        // value shown with its caption still matches later empty values.
                        if (currentValue.Equals(tag.FieldValue))
                        {
                            childrenTreeNode = n;
                            break;
                        }
                    }
                    if (childrenTreeNode == null)
                    {
                        if(currentValue == null || string.IsNullOrEmpty(currentValue.ToString()))
                        {
                            childrenTreeNode = parentNode.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                        }
                        else
                        {
                            childrenTreeNode = parentNode.Nodes.Add(currentValue.ToString());
                        }
                        childrenTreeNode.Tag = new BidBrowserTreeViewTag(fieldName, currentValue, null);
                    }
                    parentNode = childrenTreeNode;
                }
            }
            // _treeRows maps each leaf node to its rows; the Contains check keeps a row from being
            // listed twice when the whole table is walked again.
            if (!_treeRows.ContainsKey(parentNode))
                _treeRows.Add(parentNode, new List<DataRow>());
            if (!_treeRows[parentNode].Contains(dr))
                _treeRows[parentNode].Add(dr);
        }


        treeView.EndUpdate();
    }


    #region Import
    private void buttonImportFromExcel_Click(object sender, EventArgs e)
    {
        // An attached ImportFromExcelClick handler fully replaces the built-in import.
        if(ImportFromExcelClick != null)
        {
            ImportFromExcelClick.Invoke(sender, e);
            return;
        }

        if(dataGridView != null && dataGridView.DataSource != null)
        {
            try
            {
                // Clone copies only the column schema, so the import works with the grid's
                // columns.
                var sourceTable = dataGridView.DataSource as DataTable ?? (dataGridView.DataSource as DataView)?.Table;
                var tbl = sourceTable.Clone();
                tbl.Columns.Add("Id", typeof(int));
                // The Visible flag in ExtendedProperties marks Id as a hidden column for the
                // import.
                tbl.Columns["Id"].ExtendedProperties.Add("Visible", false);
                foreach (DataRow row in tbl.Rows)
                {
                    var element = row["ZALTEZAElementHid"] as ElementInfoCS;
                    row["Id"] = element.Id;
                }
                // The parameter list and element object columns are dropped, so only value columns
                // and Id reach the import.
                tbl.Columns.Remove("ParameterInfoList");
                tbl.Columns.Remove("ZALTEZAElementHid");
                Import.ImportFromExcel(ref tbl);
                ChangeValues(tbl);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

    
    /// <summary>
    /// Row Id 1234 with column Mark set to A1 writes A1 to element 1234's Mark parameter. The
    /// element is added once per changed parameter, and Mark is recorded once however many rows
    /// change it.
    /// </summary>
    public void ChangeValues(DataTable dtForExcel)
    {
        try
        {
            if (dtForExcel != null && dtForExcel.Rows.Count > 0)
            {
                List<Element> changedelements = new List<Element>();
                List<string> changedParametersNames = new List<string>();
                StartTransaction(Localization.GetString("menuItemChangeValue"));

                foreach (DataRow row in dtForExcel.Rows)
                {
                    // Every row needs an Id column that parses as an int; a parse failure goes to
                    // the catch and ends the whole import.
                    string id = row["Id"].ToString();
                    if (id != null)
                    {
                        var element = DocumentHolder.CurrentProjectDocument.GetElement(ElementIdWrapper.Create(int.Parse(id)));
                        foreach (DataColumn dc in dtForExcel.Columns)
                        {
                            var parameterName = dc.ColumnName;
                            var param = ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName);
                            if (param != null)
                            {
                                // ReadOnly columns and Id itself are never written, even when a
                                // parameter with that name exists.
                                if (!dc.ReadOnly && parameterName != "Id")
                                {
                                    var paramValue = row[parameterName];
                                    if (ParameterUtilsAc.SetParameterValueNonApi(DocumentHolder.CurrentProjectDocument, param, paramValue))
                                    {
                                        changedelements.Add(element);
                                        if (!changedParametersNames.Any(x => x == parameterName))
                                        {
                                            changedParametersNames.Add(parameterName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Only a batch with at least one successful write is committed and refreshed, and
                // only the changed elements and parameter names are refreshed.
                if (changedelements.Count > 0 && changedParametersNames.Count > 0)
                {
                    EndTransaction(false);
                    RefreshDataLIGHT(changedelements, changedParametersNames, false);
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
        finally
        {
            // This runs on every path: after the commit above, when nothing changed, and after an
            // exception.
            EndTransaction(true);
        }
        // Set to true whatever the outcome of the import.
        ExecuteUpdater = true;
    }

    #endregion

    #region dispose
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion
}
