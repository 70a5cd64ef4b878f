/*
 * Turns the current selection in a DataGridView into the inputs for copying a parameter value,
 * which are a category, a parameter name and a list of Revit elements, all passed back through ref
 * arguments. Each grid row is mapped to an element through its "Id" cell. The selection is tested
 * in a fixed order: a single cell, then a single row or cells on one row, then cells in one
 * column, then several rows or columns. The first test that matches decides the result. When the
 * chosen column cannot be written, or no column applies, the parameter name is replaced by the
 * string that InstaceTextParametersGetter returns for the category. The method returns true once a
 * category has been settled, and any exception gives false.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Utilities;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public class CopyValue
    {
        /// <summary>
        /// The category argument is read as well as written, so a non-null category from the caller
        /// becomes the reference that mixed-category checks compare against and may be returned
        /// unchanged.
        /// </summary>
        public static bool CopyValueGetDataFromDataGrid(ref Category category, ref string parameterName, ref List<Element> elements, ref DataGridView dg, Document doc)
        {
            try
            {
                // This test runs first because a lone cell would also pass the same-row test
                // below.
                if (dg.SelectedCells.Count == 1)
                {
                    //Si solo uno esta seleccionado
                    bool pickWritableParameter = false;
                    Element elm = null;
                    elements = new List<Element>();
                    // The column's Name, not its header text, is taken as the parameter name.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    // The Id cell value is unboxed as int and then widened to long, so the cell
                    // must hold a boxed int; any other type throws and the catch returns false.
                    elm = CollectorUtils.GetElement(doc, (long)(int)dg.Rows[dg.SelectedCells[0].RowIndex].Cells["Id"].Value);
                    if (elm != null && elm.Category != null) category = elm.Category;
                    if (elm != null)
                    {
                        Parameter par = ParameterUtilsAc.GetParameter(elm, parameterName);
                        if (par != null)
                        {
                            if (!par.IsReadOnly)
                            {
                                category = elm.Category;
                                elements.Add(elm);
                            }
                            else
                            {
                                elements.Add(elm);
                                pickWritableParameter = true;
                            }
                        }
                    }

                    if (category != null)
                    {
                        if (elements.Count == 0) pickWritableParameter = true;
                        if (pickWritableParameter)
                        {
                            parameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(doc, category, "BID", null, "");
                        }
                        return true;
                    }
                    return false;
                }
                if (dg.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    //Si solo uno esta seleccionado, se ha podido hacer click o seleccionar varias celdas seguidas de la misma fila
                    //Si esta seleccionada la fila
                    Element elm = null;
                    elements = new List<Element>();
                    // In this branch, the category of the first selected row's element is used and
                    // elements is returned empty.
                    elm = CollectorUtils.GetElement(doc, (long)(int)dg.Rows[dg.SelectedCells[0].RowIndex].Cells["Id"].Value);
                    if (elm.Category != null) category = elm.Category;
                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(doc, category, "BID", null, "");
                        return true;
                    }
                    return false;
                }
                // A vertical run of cells in one column keeps that column as the parameter,
                // provided all the rows share one category.
                if (DgvUtils.IsSelectedCellsOnSameColumn(dg.SelectedCells))
                {
                    //Si esta seleccionado una medida de varias filas
                    //Si esta seleccionado varias columnas de varias filas
                    Element elm = null;
                    bool pickWritableParameter = false;
                    elements = new List<Element>();
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    foreach (var row in DgvUtils.GetSelectedRows(dg))
                    {
                        elm = CollectorUtils.GetElement(doc, (long)(int)row.Cells["Id"].Value);
                        if (elm != null && elm.Category != null)
                        {
                            // For example, if rows for walls and a door are selected, the door's
                            // category Id differs from the wall category and the method returns
                            // false straight away.
                            if (category == null) category = elm.Category;
                            else if (category.Id != elm.Category.Id)
                            {
                                return false;
                            }
                        }
                        if (elm != null)
                        {
                            Parameter par = ParameterUtilsAc.GetParameter(elm, parameterName);
                            if (par != null)
                            {
                                // With three rows where two hold a writable parameter and one a
                                // read-only one, all three elements are added.
                                // pickWritableParameter then becomes true, so the column name is
                                // replaced.
                                if (!par.IsReadOnly)
                                {
                                    // The category is overwritten by this element's own category,
                                    // which matches it after the check above.
                                    category = elm.Category;
                                    elements.Add(elm);
                                }
                                else
                                {
                                    elements.Add(elm);
                                    pickWritableParameter = true;
                                }
                            }
                        }
                    }
                    if (category != null)
                    {
                        if (elements.Count == 0) pickWritableParameter = true;
                        if (pickWritableParameter)
                        {
                            parameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(doc, category, "BID", null, "");
                        }
                        return true;
                    }
                    return false;
                }
                // Rows whose element has no category are left out of elements and are not part of
                // the category check.
                if (dg.SelectedRows.Count > 1 || !DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    //Si hay varias filas seleccionadas
                    //Si hay varias columnas seleccionadas
                    Element elm = null;
                    elements = new List<Element>();
                    foreach (var row in DgvUtils.GetSelectedRows(dg))
                    {
                        elm = CollectorUtils.GetElement(doc, (long)(int)row.Cells["Id"].Value);
                        if (elm.Category != null)
                        {
                            elements.Add(elm);
                            if (category == null) category = elm.Category;
                            else if (category.Id != elm.Category.Id) return false;
                        }
                    }

                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(doc, category, "BID", null, "");
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
                return false;
            }
            // This is reached only when none of the four selection tests match.
            return false;
        }
    }
}
