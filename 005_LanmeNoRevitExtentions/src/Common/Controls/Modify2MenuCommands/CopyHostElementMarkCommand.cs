/*
 * Copies a Revit element's host Mark into a named parameter, and works out from a WinForms grid
 * selection which elements, category and parameter such a copy should target. The grid readers
 * turn rows into elements with BidDataUtils.GetElementFromDataGridRow and branch on the shape of
 * the selection: one cell, one row, several cells in one column, or anything else. Their results
 * go back through ref and out arguments, and the bool they return only says whether the selection
 * is usable. A one-cell or one-column selection takes that column's Name as the parameter; the
 * other shapes leave the parameter open, either by setting chooseNewParameter or by taking a name
 * from InstaceTextParametersGetter. SetCopyHostElementMarkMenu reports whether every element is in
 * the active document and has a host, and CopyHostElementMark performs the writes.
 */
using Ac.Mui;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Stateless static helpers; nothing is kept between calls, so each result depends only on the
    /// arguments and the grid's current selection.
    /// </summary>
    public class CopyHostElementMarkCommand
    {
        /// <summary>
        /// Returns true when at least one element had the parameter and a non-empty host mark to
        /// write. An empty list, or one where no element qualifies, returns false.
        /// </summary>
        public static bool CopyHostElementMark(string parameterName, List<Element> elements)
        {
            bool isDone = false;
            foreach (Element oElement in elements)
            {
                // Each element has its own try, so any exception while reading the host or writing
                // the parameter skips only that element and the loop goes on.
                try
                {
                    string sHostElementMark = null;
                    // The host is looked up only when the element has the named parameter;
                    // otherwise the mark stays null and the element is passed over below.
                    Parameter oParameter = oElement.GetParameter(parameterName);
                    if (oParameter != null)
                    {
                        // Reads the host element's built-in Mark (ALL_MODEL_MARK) as a string.
                        sHostElementMark = ElementInfoCS.GetHostData(oElement).HostElement.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK);
                    }
                    // A null or empty host mark is never written, so an existing value in the
                    // target parameter is not cleared by a host without a mark.
                    if (!string.IsNullOrEmpty(sHostElementMark))
                    {
                        oParameter.Set(sHostElementMark);
                        // Records that at least one element was written; later elements cannot
                        // reset it.
                        isDone = true;
                    }
                }
                catch (Exception)
                {
                }
            }
            if (isDone)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Fills category, parameterName and elements from the grid selection and returns true when
        /// a category could be settled; any exception gives false. The incoming elements list is
        /// replaced, but the incoming category is kept: in the multi-row branches it is compared
        /// against each row, so a non-null category passed in limits the selection to that
        /// category. When the chosen column cannot be used as it is, parameterName is replaced by
        /// the text parameter that InstaceTextParametersGetter returns for the category with the
        /// "BID" argument.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGrid(ref Autodesk.Revit.DB.Category category, ref string parameterName, ref List<Autodesk.Revit.DB.Element> elements, ref System.Windows.Forms.DataGridView dg, Document doc)
        {
            try
            {
              
                bool isAnyReadOnly = false;
                Element oElement = null;
                elements = new List<Element>();

                // A single cell: its column's Name is the parameter to copy into, and NewMethod
                // checks that parameter on the row's element.
                if (dg.SelectedCells.Count == 1) //Selected parameter is to be copied
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true,"");
                    NewMethod(ref category, parameterName, elements, ref isAnyReadOnly, oElement);
                    if (category != null)
                    {
                        // An empty list means the element lacks the column's parameter, so it is
                        // handled like a read-only one and a text parameter is picked instead.
                        if(elements.Count==0) isAnyReadOnly = true;
                        // Both paths return true; they differ only in whether parameterName was
                        // replaced.
                        if (isAnyReadOnly)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category,"BID");
                            return true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                   
                }
                else if (dg.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    // A whole row, or cells all on one row, names no single column. The row's
                    // element becomes the only target and the parameter always comes from
                    // InstaceTextParametersGetter.
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true,"");
                    // An element with no category is not added, and the result then depends on the
                    // category the caller passed in.
                    if (oElement.Category != null)
                    {
                        elements.Add(oElement);
                        category = oElement.Category;
                    }
                    if (category != null)
                    {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category,"BID");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (DgvUtils.IsSelectedCellsOnSameColumn(dg.SelectedCells)) //Selected parameter is to be copied
                {
                    // Cells in one column: the column's Name is the parameter, and every selected
                    // row's element is checked against it.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true,"");
                        if (oElement != null && oElement.Category != null)
                        {
                            // The first element with a category sets the category unless one was
                            // passed in. A later row of a different category makes the whole call
                            // return false.
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (category.Id != oElement.Category.Id)
                            {
                                return false;
                            }
                        }
                        var neededStorageType = StorageType.None;
                        if (oElement != null)
                        {
                            var oParameter = oElement.GetParameter(parameterName);
                            if (oParameter != null)
                            {
                                // A parameter that is not a string, or that is read-only, sets
                                // isAnyReadOnly, and that later swaps parameterName for a text
                                // parameter. Read-only elements are still added. Elements that
                                // lack the parameter are left out.
                                if (oParameter.StorageType != StorageType.String) isAnyReadOnly = true;
                                if (neededStorageType == StorageType.None) { neededStorageType = oParameter.StorageType; }
                                if (oParameter.StorageType != neededStorageType) isAnyReadOnly = true;
                                // Writable parameters re-assign category from their own element;
                                // after the check above this is the same category unless the
                                // element has none.
                                if (!oParameter.IsReadOnly)
                                {
                                    category = oElement.Category;
                                    elements.Add(oElement);
                                }
                                else
                                {
                                    elements.Add(oElement);
                                    isAnyReadOnly = true;
                                }
                            }

                        }
                    }

                    if (category != null)
                    {
                        // If no row had the column's parameter, the list is empty and a text
                        // parameter is picked for the category.
                        if (elements.Count == 0) isAnyReadOnly = true;
                        if (isAnyReadOnly)
                        {
                            parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category,"BID");
                            return true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else  //Selected parameter is to not be copied
                {
                    // Any other selection, such as several rows or scattered cells: every selected
                    // row's element that has a category is collected, all of them must share one
                    // category, and the parameter comes from InstaceTextParametersGetter.
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true,"");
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
                    if (category != null)
                     {
                        parameterName = InstaceTextParametersGetter.GetTextParameter(doc, category, "BID");
                        return true;
                    }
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
        /// Handles the selection the same way but does not pick a replacement parameter itself. It
        /// sets chooseNewParameter when the caller must choose one: always for row or scattered
        /// selections, and for one-cell or one-column selections when an element lacks the column's
        /// parameter, has it read-only, or stores it as something other than neededStorageType.
        /// Returns false for an empty result, a category mismatch or any exception.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool chooseNewParameter,ref Autodesk.Revit.DB.Category category, ref string parameterName, ref List<Autodesk.Revit.DB.Element> elements, ref System.Windows.Forms.DataGridView dg, Document doc,StorageType neededStorageType)
        {
            try
            {
                
                // chooseNewParameter is an out argument, so it is assigned at the start and again
                // in the catch to satisfy definite assignment on every path.
                chooseNewParameter = false;
                Element oElement = null;
                Autodesk.Revit.DB.Parameter oParameter=null;
                elements = new List<Element>();

                if (dg.SelectedCells.Count == 1) //Selected parameter is to be copied
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    if (oElement != null)
                    {
                        oParameter = oElement.GetParameter(parameterName);
                        elements.Add(oElement);
                        // IsParameterValid fails for a missing, read-only or wrongly stored
                        // parameter. The element is still returned as the single target, and the
                        // caller is told to pick another parameter.
                        if (!IsParameterValid(oParameter, neededStorageType))
                        {
                            category = oElement.Category;
                            chooseNewParameter = true;
                        }
                        // When the parameter was valid, a null element category leaves the
                        // caller's category unchanged.
                        if(oElement.Category!=null) category = oElement.Category;
                        return true;
                    }
                    return false;

                }
                else if (dg.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    // A row selection never names a column, so chooseNewParameter is always true
                    // and category is taken from the element as it is.
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    if (oElement != null)
                    {
                        category = oElement.Category;
                        elements.Add(oElement);
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
                else if (DgvUtils.IsSelectedCellsOnSameColumn(dg.SelectedCells)) //Selected parameter is to be copied
                {
                    // Each row that resolves to an element is added. The first sets category when
                    // none was passed in, a later one of another category (compared through
                    // IntOrLong() ids) aborts with false, and a single failed parameter check asks
                    // for a new parameter for the whole set.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true, "");
                        if (oElement != null)
                        {
                            oParameter = oElement.GetParameter(parameterName);
                            elements.Add(oElement);
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (category.Id.IntOrLong() != oElement.Category.Id.IntOrLong())
                            {
                                return false;
                            }
                            if (!IsParameterValid(oParameter, neededStorageType))
                            {
                                chooseNewParameter= true;
                            }

                        }
                    }

                    // False only when no selected row resolved to an element.
                    if (elements.Count == 0)return false;      
                    return true;
                }
                else  //Selected parameter is to not be copied
                {
                    // Same category rule as the column branch; every element found is kept, and a
                    // new parameter is always requested.
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true,"");
                        if (oElement != null)
                        {
                             if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (category.Id.IntOrLong() != oElement.Category.Id.IntOrLong())
                            {
                                return false;
                            }                                
                                elements.Add(oElement);

                          
                        }
                    }
                    if (elements.Count != 0)
                    {
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;

                }

            }
            catch(Exception ex)
            {
                chooseNewParameter = false;
                return false;
            }
            return false;
        }
        /// <summary>
        /// Like the StorageType overload but checks against a ForgeTypeId data type, with two
        /// switches. checkForSingleCategory=false lets rows of different categories through and
        /// leaves category as the first row's. checkForTypeParameters=true falls back to the
        /// element's type parameter when the instance has none of that name.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool chooseNewParameter, ref Autodesk.Revit.DB.Category category, ref string parameterName, ref List<Autodesk.Revit.DB.Element> elements, ref System.Windows.Forms.DataGridView dg, Document doc, ForgeTypeId neededParameterType,bool checkForSingleCategory=true,bool checkForTypeParameters=false)
        {
            try
            {

                chooseNewParameter = false;
                Element oElement = null;
                Autodesk.Revit.DB.Parameter oParameter = null;
                elements = new List<Element>();

                if (dg.SelectedCells.Count == 1) //Selected parameter is to be copied
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    if (oElement != null)
                    {
                        oParameter = oElement.GetParameter(parameterName);
                        // The type-parameter lookup runs only when the instance lookup found
                        // nothing and the caller asked for it.
                        if (oParameter == null && checkForTypeParameters)oParameter= oElement.GetTypeParameter(parameterName);
                        elements.Add(oElement);
                        if (!IsParameterValid(oParameter, neededParameterType))
                        {
                            category = oElement.Category;
                            chooseNewParameter = true;
                        }
                        if (oElement.Category != null) category = oElement.Category;
                        return true;
                    }
                    return false;

                }
                else if (dg.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    if (oElement != null)
                    {
                        category = oElement.Category;
                        elements.Add(oElement);
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
                else if (DgvUtils.IsSelectedCellsOnSameColumn(dg.SelectedCells)) //Selected parameter is to be copied
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true, "");
                        if (oElement != null)
                        {
                            oParameter = oElement.GetParameter(parameterName);
                             if (oParameter == null && checkForTypeParameters) oParameter = oElement.GetTypeParameter(parameterName);
                            elements.Add(oElement);
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (checkForSingleCategory && category.Id.IntOrLong() != oElement.Category.Id.IntOrLong())
                            {
                                return false;
                            }
                            if (!IsParameterValid(oParameter, neededParameterType))
                            {
                                chooseNewParameter = true;
                            }

                        }
                    }

                    if (elements.Count == 0) return false;
                    return true;
                }
                else  //Selected parameter is to not be copied
                {
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true, "");
                        if (oElement != null)
                        {
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (checkForSingleCategory && category.Id.IntOrLong() != oElement.Category.Id.IntOrLong())
                            {
                                return false;
                            }
                            elements.Add(oElement);


                        }
                    }
                    // A non-empty scattered selection always asks the caller for a new parameter.
                    if (elements.Count != 0)
                    {
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;

                }

            }
            catch (Exception ex)
            {
                chooseNewParameter = false;
                return false;
            }
            return false;
        }
        /// <summary>
        /// Variant with no required data type: ParameterUtilsAc.IsParameterValid alone decides
        /// validity. In the column branch, rows whose element lacks the column's parameter are
        /// skipped instead of forcing a new parameter.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool chooseNewParameter, ref Autodesk.Revit.DB.Category category, ref string parameterName, ref List<Autodesk.Revit.DB.Element> elements, ref System.Windows.Forms.DataGridView dg, Document doc,bool checkForSingleCategory=true)
        {
            try
            {

                chooseNewParameter = false;
                Element oElement = null;
                Autodesk.Revit.DB.Parameter oParameter = null;
                elements = new List<Element>();

                if (dg.SelectedCells.Count == 1) //Selected parameter is to be copied
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    if (oElement != null)
                    {
                        oParameter = oElement.GetParameter(parameterName);
                        elements.Add(oElement);
                        if (!ParameterUtilsAc.IsParameterValid(oParameter))
                        {
                            category = oElement.Category;
                            chooseNewParameter = true;
                        }
                        if (oElement.Category != null) category = oElement.Category;
                        return true;
                    }
                    return false;

                }
                else if (dg.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    if (oElement != null)
                    {
                        category = oElement.Category;
                        elements.Add(oElement);
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
                else if (DgvUtils.IsSelectedCellsOnSameColumn(dg.SelectedCells)) //Selected parameter is to be copied
                {
                   
                    // Only rows that carry the column's parameter take part, both in the category
                    // check and in the validity check.
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true, "");
                        if (oElement != null)
                        {
                            oParameter = oElement.GetParameter(parameterName);
                            if (oParameter!=null)
                            {
                                elements.Add(oElement);
                                if (category == null)
                                {
                                    category = oElement.Category;
                                }
                                else if (checkForSingleCategory && category.Id.IntOrLong() != oElement.Category.Id.IntOrLong())
                                {
                                    return false;
                                }
                                if (!ParameterUtilsAc.IsParameterValid(oParameter))
                                {
                                    chooseNewParameter = true;
                                }

                            }
                         
                        }
                    }

                    // If no row has the column's parameter, the list stays empty and the call
                    // fails instead of asking for a new parameter.
                    if (elements.Count == 0) return false;
                    return true;
                }
                else  //Selected parameter is to not be copied
                {
                    
                    // Here checkForSingleCategory alone decides whether mixed categories abort.
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true, "");
                        if (oElement != null)
                        {
                            if (category == null)
                            {
                                category = oElement.Category;
                            }
                            else if (checkForSingleCategory && category.Id.IntOrLong() != oElement.Category.Id.IntOrLong())
                            {
                                return false;
                            }
                            elements.Add(oElement);


                        }
                    }
                    if (elements.Count != 0)
                    {
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;

                }

            }
            catch (Exception ex)
            {
                chooseNewParameter = false;
                return false;
            }
            return false;
        }
        /// <summary>
        /// Variant that takes category by value as a filter instead of filling it in. Rows whose
        /// element is missing, has no category or belongs to another category are skipped rather
        /// than aborting, and the call fails only when nothing matches. A null category makes any
        /// row with a categorised element throw, and the catch turns that into false.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTOREDaa(out bool chooseNewParameter, Autodesk.Revit.DB.Category category, ref string parameterName, ref List<Autodesk.Revit.DB.Element> elements, ref System.Windows.Forms.DataGridView dg, Document doc, ForgeTypeId neededParameterType,bool checkForSingleCategory = true)
        {
            try
            {

                chooseNewParameter = false;
                Element oElement = null;
                elements = new List<Element>();

                if (dg.SelectedCells.Count == 1) //Selected parameter is to be copied
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    // In the single-cell and single-row branches, an element that does not match
                    // the filter means false.
                    if (oElement != null && oElement.Category != null && oElement.Category.Id == category.Id)
                    {
                        var oParameter = oElement.GetParameter(parameterName);
                        elements.Add(oElement);
                        if (!IsParameterValid(oParameter, neededParameterType))
                        {
                            chooseNewParameter = true;
                        }
                        return true;
                    }
                    return false;

                }
                else if (dg.SelectedRows.Count == 1 || DgvUtils.IsSelectedCellsOnSameRow(dg.SelectedCells))
                {
                    oElement = BidDataUtils.GetElementFromDataGridRow(dg.Rows[dg.SelectedCells[0].RowIndex], doc, true, "");
                    if (oElement != null && oElement.Category != null && oElement.Category.Id == category.Id)
                    {
                        elements.Add(oElement);
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;
                }
                else if (DgvUtils.IsSelectedCellsOnSameColumn(dg.SelectedCells)) //Selected parameter is to be copied
                {
                    parameterName = dg.Columns[dg.SelectedCells[0].ColumnIndex].Name;
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true, "");
                        if (oElement != null && oElement.Category != null && oElement.Category.Id == category.Id)
                        {
                            var oParameter = oElement.GetParameter(parameterName);
                            elements.Add(oElement);
                            if (!IsParameterValid(oParameter, neededParameterType))
                            {
                                chooseNewParameter = true;
                            }

                        }
                    }
                     if (elements.Count == 0) return false;
                    return true;
                }
                else  //Selected parameter is to not be copied
                {
                    foreach (DataGridViewRow cell in DgvUtils.GetSelectedRows(dg))
                    {
                        oElement = BidDataUtils.GetElementFromDataGridRow(cell, doc, true, "");
                        if (oElement != null && oElement.Category != null && oElement.Category.Id == category.Id)
                        {
                            elements.Add(oElement);
                          }
                    }
                    if (elements.Count != 0)
                    {
                        chooseNewParameter = true;
                        return true;
                    }
                    return false;

                }

            }
            catch(Exception ex)
            {
                chooseNewParameter = false;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Single-cell helper for CopyHostElementMarkGetDataFromDataGrid. It sets category from the
        /// element and adds the element only when it has the named parameter. It raises
        /// isAnyReadOnly when that parameter is not a string or is read-only; a missing parameter
        /// adds nothing, and the caller treats that as needing a text parameter.
        /// </summary>
        private static void NewMethod(ref Category category, string parameterName, List<Element> elements, ref bool isAnyReadOnly, Element oElement)
        {
            if (oElement.Category != null)
            {
                category = oElement.Category;
            }
            var neededStorageType = StorageType.None;
            if (oElement != null)
            {
                var oParameter = oElement.GetParameter(parameterName);
                if (oParameter != null)
                {
                    if (oParameter.StorageType != StorageType.String)isAnyReadOnly = true;
                    if (neededStorageType == StorageType.None) { neededStorageType = oParameter.StorageType; }
                    if (oParameter.StorageType != neededStorageType)
                    {
                        elements.Add(oElement);
                        isAnyReadOnly = true;
                    }
                    if (!oParameter.IsReadOnly)
                    {
                        category = oElement.Category;
                        elements.Add(oElement);
                        return;
                    }
                    else
                    {
                        elements.Add(oElement);
                        isAnyReadOnly = true;
                    }
                }

            }
            return;
        }


        /// <summary>
        /// A parameter counts as usable only when it exists, has exactly the requested StorageType
        /// and is not read-only. For example, a writable Double parameter checked against
        /// StorageType.String fails.
        /// </summary>
        private static bool IsParameterValid(Autodesk.Revit.DB.Parameter oParameter, StorageType needeStorageType)
        {
            if (oParameter != null)
            {
                if (oParameter.StorageType != needeStorageType) return false;
                if (!oParameter.IsReadOnly)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        
        /// <summary>
        /// Needs an existing, writable parameter whose definition data type equals the requested
        /// ForgeTypeId. When MyUnit.IsFamilyTypeForgeId accepts the requested id, the parameter's
        /// data type must pass that test as well.
        /// </summary>
        private static bool IsParameterValid(Autodesk.Revit.DB.Parameter oParameter, ForgeTypeId needeParameterType)
        {
            if (oParameter != null)
            {
                if(MyUnit.IsFamilyTypeForgeId(needeParameterType) && !MyUnit.IsFamilyTypeForgeId(oParameter.Definition.GetDataType())) return false;

                if (oParameter.Definition.GetDataType() != needeParameterType) return false;
                
                if (!oParameter.IsReadOnly)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        
        
        /// <summary>
        /// Returns false at the first element that is outside the active UI document, has no host
        /// data, or whose HostID is null. Otherwise it returns true, and that includes an empty
        /// list.
        /// </summary>
        public static bool SetCopyHostElementMarkMenu(List<Element> elements, UIApplication uiApp)
        {
            foreach (Element oElement in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oElement.Document))
                {
                    return false;
                }
                var oElementerInfo = ElementInfoCS.GetHostData(oElement);
                if (oElementerInfo == null)
                {
                    return false;
                }
                if (oElementerInfo.HostID == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
