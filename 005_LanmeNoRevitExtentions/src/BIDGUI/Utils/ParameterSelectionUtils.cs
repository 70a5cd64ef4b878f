/*
 * Works out which Revit parameter, on which elements, a grid command should act on, starting from
 * the cells or rows selected in a WinForms DataGridView whose column names are used as parameter
 * names. The public entry points look up the parameter named by a single selected column first. If
 * that lookup fails, they fall back to a name from InstaceTextParametersGetter. Lookups go through
 * GetParameter or GetParameterElementsInfo. These scan the elements in order, and when a single
 * element lacks the parameter, they swap the caller's list for every element in the grid's rows.
 * Results come back through ref arguments, with the bool result saying whether a usable name and
 * parameter were both found.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.BIDGUI.Utils
{
    public class ParameterSelectionUtils
    {
        /// <summary>
        /// Returns true only when the final parameter is writable and stores a string. The caller's
        /// parameterName is the first candidate, and it is replaced by the column name when all
        /// selected cells share one column. Because elements is passed by value here, the list swap
        /// inside GetParameter changes only this method's copy. Later steps such as elements[0] see
        /// that swapped list, but the caller never does.
        /// </summary>
        public static bool GetParameterForSortMark(System.Windows.Forms.DataGridView dgv, Document doc, ref string parameterName, ref Parameter parameter, List<Element> elements)
        {
            if (elements != null && elements.Count > 0)
            {
                // Stays true, so the SortMark fallback runs, unless the name already in hand
                // resolves to a writable string parameter.
                bool GetAParameterToCopyTo = true;

                if (dgv.SelectedCells != null && dgv.SelectedCells.Count > 0 && LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameColumn(dgv.SelectedCells))
                {
                    parameterName = dgv.SelectedCells[0].OwningColumn.Name;
                }

                if (!string.IsNullOrWhiteSpace(parameterName))
                {
                    parameter = GetParameter(dgv, parameterName, ref elements);

                    if (parameter != null)
                    {
                        if (!parameter.IsReadOnly) 
                        {
                            if (parameter.StorageType == StorageType.String )
                            {
                                GetAParameterToCopyTo = false;
                            }
                        }
                    }
                }

                if (GetAParameterToCopyTo)
                {
                    // Uses the category of the first element, which after GetParameter's fallback
                    // may be the first grid row rather than the first selected element.
                    parameterName = InstaceTextParametersGetter.GetTextParameter(doc, elements[0].Category, "SortMark");
                }

                if (!string.IsNullOrWhiteSpace(parameterName))
                {
                    // Runs for whichever name survived, so the checks below always judge the
                    // parameter that matches the final name. If the fallback returned an empty
                    // name, the earlier parameter is left as is, but the empty-name test below
                    // still returns false.
                    parameter = GetParameter(dgv, parameterName, ref elements);
                }

                if (!string.IsNullOrWhiteSpace(parameterName) && parameter != null)
                {
                    if (!parameter.IsReadOnly)
                    {
                        if (parameter.StorageType == StorageType.String)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the sort-mark variant, this accepts any parameter found by column name, whatever
        /// its storage type or read-only state. elements and category are overwritten from the
        /// grid's selection, and both stay as set even when the method returns false. If nothing is
        /// selected, parameterName, parameter and category keep the caller's values.
        /// </summary>
        public static bool GetParameterNameFrom(System.Windows.Forms.DataGridView dgv, Document doc, ref string parameterName, ref Parameter parameter, ref List<Element> elements, ref Autodesk.Revit.DB.Category category)
        {
            elements = BidDataUtils.GetSelectedElements(dgv);

            if (elements != null && elements.Count > 0)
            {
                bool GetAParameterToCopyTo = true;

                // Taken before any lookup, so category reflects the original selection even if
                // GetParameter later replaces elements with all grid rows.
                category = elements[0].Category;

                if (dgv.SelectedCells != null && dgv.SelectedCells.Count > 0 && LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameColumn(dgv.SelectedCells))
                {
                    parameterName = dgv.SelectedCells[0].OwningColumn.Name;
                }

                if (!string.IsNullOrWhiteSpace(parameterName))
                {
                    parameter = GetParameter(dgv, parameterName, ref elements);

                    if (parameter != null)
                    {
                        GetAParameterToCopyTo = false;
                    }
                }

                if (GetAParameterToCopyTo)
                {
                   
                    // The fallback name is asked for with the first element's category, an empty
                    // third argument, the text spec type and a localized caption; an empty result
                    // leaves parameter null or unchanged and ends in false.
                    parameterName = 
                        InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(
                            doc, 
                            category, 
                            "",
                            SpecTypeId.String.Text,
                            Localization.GetString("globalCaptionSelectWhereToCopy"));

                    if (!string.IsNullOrWhiteSpace(parameterName))
                    {
                        parameter = GetParameter(dgv, parameterName, ref elements);
                    }
                }

                if (!string.IsNullOrWhiteSpace(parameterName) && parameter != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Convenience overload for callers that don't need to know whether the match was an
        /// instance or a type parameter.
        /// </summary>
        public static Parameter GetParameter(System.Windows.Forms.DataGridView dgv, string parameterName, ref List<Element> elements)
        {
            bool instance = false;

            return GetParameter(dgv, parameterName, ref elements, ref instance);
        }

        /// <summary>
        /// Returns the first parameter found by GetParameter_InstanceOrType across elements,
        /// setting instance to true when it is not a type parameter. When nothing matches, instance
        /// keeps the caller's value. Any exception, including one from a null elements list, is
        /// swallowed, and the parameter held at that point, possibly null, is returned.
        /// </summary>
        public static Parameter GetParameter(System.Windows.Forms.DataGridView dgv, string parameterName, ref List<Element> elements, ref bool instance)
        {
            Parameter parameter = null;

            try
            {
                foreach (Element element in elements)
                {
                    bool IsTypeParameter = false;

                    parameter = ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName, ref IsTypeParameter);

                    if (parameter != null)
                    {
                        instance = !IsTypeParameter;

                        break;
                    }
                }

                if (parameter == null)
                {
                    // A lone selected element may simply lack the parameter. For example, with 1
                    // selected element and 5 grid rows, elements becomes the 5-row list and the
                    // parameter comes from the first of those rows that has it.
                    if (elements.Count == 1)
                    {
                        // The caller's list is replaced here even if the second scan finds
                        // nothing, so afterwards it holds all row elements or null.
                        elements = BidDataUtils.GetGridViewRowsElements(dgv, "");

                        // A result of null or a single element is kept but not scanned again.
                        if (elements != null && elements.Count > 1)
                        {
                            foreach (Element element in elements)
                            {
                                bool IsTypeParameter = false;

                                parameter = ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName, ref IsTypeParameter);

                                if (parameter != null)
                                {
                                    instance = !IsTypeParameter;

                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return parameter;
        }

        /// <summary>
        /// Classifies the selection shape and fills elements, category and sometimes parameterName.
        /// elements always starts as a new empty list, but category does not start cleared, so a
        /// non-null category passed in becomes the one every element must match. Any exception ends
        /// in false.
        /// </summary>
        public static bool GetParameterNameBySelectionFromDgv(System.Windows.Forms.DataGridView dgv, Document doc, ref string parameterName, ref List<Element> elements, ref Category category)
        {
            try
            {
                Element element = null;
                Parameter parameter = null;
                elements = new List<Element>();

                // A single cell is tested first, so one selected cell never reaches the row or
                // column branches.
                if (dgv.SelectedCells.Count == 1)
                {
                    parameterName = dgv.SelectedCells[0].OwningColumn.Name;
                    element = BidDataUtils.GetElementFromDataGridRow(dgv.SelectedCells[0].OwningRow, doc, true, "");

                    // Returns true once the row's element resolves, whether or not it has the
                    // clicked column's parameter. category ends as element.Category, except when
                    // that is null and the parameter is valid, in which case the caller's category
                    // stays.
                    if (element != null)
                    {
                        parameter = ParameterUtilsAc.GetParameter(element, parameterName);
                        elements.Add(element);

                        if (!ParameterUtilsAc.IsParameterValid(parameter))
                        {
                            category = element.Category;
                        }

                        if (element.Category != null)
                        {
                            category = element.Category;
                        }

                        return true;
                    }
                }
                else if (dgv.SelectedRows.Count == 1 || LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameRow(dgv.SelectedCells))
                {
                    // Whole-row selections leave parameterName as the caller passed it, since no
                    // single column is implied.
                    element = BidDataUtils.GetElementFromDataGridRow(dgv.SelectedCells[0].OwningRow, doc, true, "");

                    if (element != null)
                    {
                        category = element.Category;
                        elements.Add(element);

                        return true;
                    }
                }
                else if (LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameColumn(dgv.SelectedCells))
                {
                    parameterName = dgv.SelectedCells[0].OwningColumn.Name;

                    foreach (System.Windows.Forms.DataGridViewRow row in LanmeNo.Utilities.DgvUtils.GetSelectedRows(dgv))
                    {
                        element = BidDataUtils.GetElementFromDataGridRow(row, doc, true, "");

                        if (element != null)
                        {
                            // Only rows whose element has the column's parameter are collected;
                            // rows without it are skipped rather than failing the call.
                            parameter = ParameterUtilsAc.GetParameter(element, parameterName);

                            if (parameter != null)
                            {
                                elements.Add(element);

                                if (category == null)
                                {
                                    category = element.Category;
                                }
                                else if (category.Id.IntOrLong() != element.Category.Id.IntOrLong())
                                {
                                    return false;
                                }

                                ParameterUtilsAc.IsParameterValid(parameter);
                            }
                        }
                    }

                    if (elements.Count > 0)
                    {
                        return true;
                    }
                }
                else if (dgv.SelectedRows.Count > 1 || !LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameRow(dgv.SelectedCells))
                {
                    foreach (System.Windows.Forms.DataGridViewRow row in LanmeNo.Utilities.DgvUtils.GetSelectedRows(dgv))
                    {
                        element = BidDataUtils.GetElementFromDataGridRow(row, doc, true, "");

                        if (element != null)
                        {
                            if (category == null)
                            {
                                category = element.Category;
                            }
                            else if (category.Id.IntOrLong() != element.Category.Id.IntOrLong())
                            {
                                return false;
                            }

                            elements.Add(element);
                        }
                    }

                    if (elements.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Same flow as the Element overload above, but over ElementInfoCS wrappers, taking
        /// category from the first wrapped Element. The instance flag from each lookup is
        /// discarded.
        /// </summary>
        public static bool GetParameterNameFrom(System.Windows.Forms.DataGridView dgv, Document doc, ref string parameterName, ref Parameter parameter, ref List<ElementInfoCS> elements, ref Autodesk.Revit.DB.Category category)
        {
            elements = BidDataUtils.GetSelectedElementInfos(dgv);

            if (elements != null && elements.Count > 0)
            {
                bool GetAParameterToCopyTo = true;

                category = elements[0].Element.Category;

                if (dgv.SelectedCells != null && dgv.SelectedCells.Count > 0 && LanmeNo.Utilities.DgvUtils.IsSelectedCellsOnSameColumn(dgv.SelectedCells))
                {
                    parameterName = dgv.SelectedCells[0].OwningColumn.Name;
                }

                if (!string.IsNullOrWhiteSpace(parameterName))
                {
                    bool instance = false;
                    parameter = GetParameterElementsInfo(dgv, parameterName, ref elements, ref instance);

                    if (parameter != null)
                    {
                        GetAParameterToCopyTo = false;
                    }
                }

                if (GetAParameterToCopyTo)
                {

                    parameterName = InstaceTextParametersGetter.GetAllVisibleNotReadOnlyParameters(
                            doc,
                            category,
                            "",
                            SpecTypeId.String.Text,
                            Localization.GetString("globalCaptionSelectWhereToCopy"));

                    if (!string.IsNullOrWhiteSpace(parameterName))
                    {
                        bool instance = false;
                        parameter = GetParameterElementsInfo(dgv, parameterName, ref elements, ref instance);
                    }
                }

                if (!string.IsNullOrWhiteSpace(parameterName) && parameter != null)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Mirrors GetParameter for ElementInfoCS lists. It reads each wrapped Element, and when a
        /// single entry lacks the parameter, it replaces the list with GetGridViewRowsElementInfos
        /// for the whole grid.
        /// </summary>
        public static Parameter GetParameterElementsInfo(System.Windows.Forms.DataGridView dgv, string parameterName, ref List<ElementInfoCS> elements, ref bool instance)
        {
            Parameter parameter = null;

            try
            {
                foreach (ElementInfoCS element in elements)
                {
                    bool IsTypeParameter = false;

                    parameter = ParameterUtilsAc.GetParameter_InstanceOrType(element.Element, parameterName, ref IsTypeParameter);

                    if (parameter != null)
                    {
                        instance = !IsTypeParameter;

                        break;
                    }
                }

                if (parameter == null)
                {
                    if (elements.Count == 1)
                    {
                        // As in GetParameter, the caller's list is replaced even when the rescan
                        // finds no parameter.
                        elements = BidDataUtils.GetGridViewRowsElementInfos(dgv);

                        if (elements != null && elements.Count > 1)
                        {
                            foreach (ElementInfoCS element in elements)
                            {
                                bool IsTypeParameter = false;

                                parameter = ParameterUtilsAc.GetParameter_InstanceOrType(element.Element, parameterName, ref IsTypeParameter);

                                if (parameter != null)
                                {
                                    instance = !IsTypeParameter;

                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return parameter;
        }
    }
}
