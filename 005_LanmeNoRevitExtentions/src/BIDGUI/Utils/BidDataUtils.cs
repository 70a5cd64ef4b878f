using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using LanmeNo.Revit.Extentions.Utilities;
using System.Windows.Forms;
using Autodesk.Revit.DB.Architecture;
using static LanmeNo.ElementUtils.CollectorUtils;
using DataGridViewAutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode;
using Control = System.Windows.Forms.Control;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Keys = System.Windows.Forms.Keys;
using System.Windows.Media;
using System.Web;
using System.IO.Compression;
using System.Xml.Linq;
using LanmeNo.Wpf.Controls;
using Autodesk.Revit.UI;
using LanmeNo.Revit.Extentions.Common.Controls;
using System.ComponentModel;
using Path = System.Windows.Shapes.Path;
using Color = System.Drawing.Color;
using System.Windows;
using System.Collections.Concurrent;
using LanmeNo.Revit.Extentions.Common;
using System.Net.Http;
using System.Windows.Threading;


namespace LanmeNo.Revit.Extentions.BIDGUI.Utils
{
    public static class BidDataUtils
    {
        /// <summary>
        /// Retrieves an Autodesk.Revit.DB.Element from a DataGridViewRow based on its 'ZALTEZAElementHid' column value,
        /// with an optional fallback to query the Revit document if the initial retrieval fails.
        /// </summary>
        /// <param name="row">The DataGridViewRow containing the element reference.</param>
        /// <param name="doc">The Autodesk.Revit.DB.Document to query if the element is not found in the row.</param>
        /// <param name="tryToRetrieve">If true, attempts to retrieve the element from the document using its ID if not found in the row.</param>
        /// <returns>The Autodesk.Revit.DB.Element found, or null if not found or an error occurs.</returns>
        public static Element GetElementFromDataGridRow(DataGridViewRow row, Autodesk.Revit.DB.Document doc, bool tryToRetrieve = true, string columnName = "")
        {
            Element element = null;
            try
            {
                if (string.IsNullOrWhiteSpace(columnName))
                {
                    columnName = "ZALTEZAElementHid";
                }

                if (!(row.Cells[columnName].Value is DBNull))
                {
                    var elementObject = row.Cells[columnName].Value;
                    if (elementObject is Element)
                    {
                        element = elementObject as Element;
                    }
                    else if (elementObject is ElementInfoCS)
                    {
                        element = (elementObject as ElementInfoCS).Element;
                    }
                }
            }
            catch (Exception)
            {
            }

            if (element == null && tryToRetrieve)
            {
                try
                {
                    ElementId elementId = ElementIdWrapper.Create((int) row.Cells["Id"].Value);
                    element = GetElement(doc, elementId);
                }
                catch (Exception)
                {
                }
            }

            return element;
        }

        /// <summary>
        /// Retrieves an Autodesk.Revit.DB.Element from a DataRow based on its 'ZALTEZAElementHid' column value,
        /// with an optional fallback to query the Revit document if the initial retrieval fails.
        /// </summary>
        /// <param name="row">The DataRow containing the element reference.</param>
        /// <param name="doc">The Autodesk.Revit.DB.Document to query if the element is not found in the row.</param>
        /// <param name="tryToRetrieve">If true, attempts to retrieve the element from the document using its ID if not found in the row.</param>
        /// <returns>The Autodesk.Revit.DB.Element found, or null if not found or an error occurs.</returns>
        public static Element GetElementFromDataGridRow(DataRow row, Autodesk.Revit.DB.Document doc, bool tryToRetrieve = true)
        {
            Element element = null;
            try
            {
                var elementObject = row["ZALTEZAElementHid"];
                if (elementObject is Element)
                {
                    element = elementObject as Element;
                }
                else if (elementObject is ElementInfoCS)
                {
                    element = (elementObject as ElementInfoCS).Element;
                }
            }
            catch (Exception)
            {
            }

            if (element == null && tryToRetrieve)
            {
                try
                {
                    ElementId elementId = ElementIdWrapper.Create((int)row["Id"]);
                    element = GetElement(doc, elementId);
                }
                catch (Exception)
                {
                }
            }

            return element;
        }

        /// <summary>
        /// Retrieves an ElementInfo object from a DataGridViewRow based on its 'ZALTEZAElementHid' column value,
        /// with an optional fallback to query the Revit document if the initial retrieval fails or converts an Element to ElementInfo.
        /// </summary>
        /// <param name="row">The DataGridViewRow containing the element reference.</param>
        /// <param name="doc">The Autodesk.Revit.DB.Document to query if the element is not found in the row.</param>
        /// <param name="tryToRetrieve">If true, attempts to retrieve the element from the document using its ID if not found in the row.</param>
        /// <returns>The ElementInfoCS object found, or null if not found or an error occurs.</returns>
        public static ElementInfoCS GetElementInfoFromDataGridRow(DataGridViewRow row, Autodesk.Revit.DB.Document doc, bool tryToRetrieve = true)
        {
            ElementInfoCS elementInfo = null;
            try
            {
                if (!(row.Cells["ZALTEZAElementHid"].Value is DBNull))
                {
                    var elementObject = row.Cells["ZALTEZAElementHid"].Value;
                    if (elementObject is ElementInfoCS)
                    {
                        elementInfo = elementObject as ElementInfoCS;
                    }
                    else if (elementObject is Element)
                    {
                        Element element = elementObject as Element;
                        if (element != null)
                        {
                            elementInfo = new ElementInfoCS(element, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            if (elementInfo == null && tryToRetrieve && doc != null)
            {
                try
                {
                    ElementId elementId = ElementIdWrapper.Create((int)row.Cells["Id"].Value);
                    Element element = GetElement(doc, elementId);
                    if (element != null)
                    {
                        elementInfo = new ElementInfoCS(element, true);
                    }
                }
                catch (Exception)
                {
                }
            }

            return elementInfo;
        }

        public static ElementInfoCS GetElementInfoFromDataGridRow(DataRow row, Autodesk.Revit.DB.Document doc, bool tryToRetrieve = true)
        {
            ElementInfoCS elementInfo = null;
            try
            {
                var elementObject = row["ZALTEZAElementHid"];
                if (elementObject is ElementInfoCS)
                {
                    elementInfo = elementObject as ElementInfoCS;
                }
                else if (elementObject is Element)
                {
                    Element element = elementObject as Element;
                    if (element != null)
                    {
                        elementInfo = new ElementInfoCS(element, true);
                    }
                }
            }
            catch (Exception)
            {
            }

            if (elementInfo == null && tryToRetrieve)
            {
                try
                {
                    ElementId elementId = ElementIdWrapper.Create((int)row["Id"]);
                    Element element = GetElement(doc, elementId);
                    if (element != null)
                    {
                        elementInfo = new ElementInfoCS(element, true);
                    }
                }
                catch (Exception)
                {
                }
            }

            return elementInfo;
        }

        /// <summary>
        /// Retrieves a list of selected Autodesk.Revit.DB.Element objects from a DataGridView
        /// based on the 'ZALTEZAElementHid' column value of the selected rows.
        /// </summary>
        /// <param name="dataGridView">The DataGridView containing the elements.</param>
        /// <returns>A list of selected Autodesk.Revit.DB.Element objects.</returns>
        /// <remarks>
        /// Assumes the 'ZALTEZAElementHid' column exists and contains valid element references or object.
        /// Handles exceptions during conversion, returning a partially populated list.
        /// </remarks>
        public static List<Element> GetSelectedElements(this DataGridView dataGridView)
        {
            List<Element> elements = new List<Element>();
            if (dataGridView.Columns.Contains("ZALTEZAElementHid"))
            {
                foreach (DataGridViewRow row in dataGridView.GetSelectedRows())
                {
                    try
                    {
                        Element element = GetElementFromDataGridRow(row, null, false);
                        if (element != null && element.Id != ElementId.InvalidElementId)
                        {
                            elements.Add(element);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return elements;
        }

        /// <summary>
        /// Prepares a copy of a <see cref="DataGridView"/>'s data source for cleaner export
        /// by removing internal processing columns (like 'ZALTEZAElementHid') while
        /// preserving the selected export-friendly columns include background color.
        /// </summary>
        /// <param name="dataGridView">The data grid view to prepare data from.</param>
        /// <returns>A new DataTable containing only the selected export-friendly columns.</returns>
        public static DataTable GetDataForExcel(DataGridView dataGridView)
        {
            DataTable originalData = (dataGridView.DataSource as DataTable ?? (dataGridView.DataSource as DataView)?.Table).Copy();
            // add hidden clm Id
            originalData.Columns.Add("Id", typeof(int));
            originalData.Columns["Id"].ExtendedProperties.Add("Visible", false);
            // copy id to data table by ZALTEZAElementHid
            foreach (DataRow dataRow in originalData.Rows)
            {
                if (originalData.Columns.Contains("ZALTEZAElementHid"))
                {
                    ElementInfoCS rowElementInfo = GetElementInfoFromDataGridRow(dataRow, null, false);
                    if (rowElementInfo != null)
                    {
                        dataRow["Id"] = rowElementInfo.Id;
                    }
                }
            }

            if (originalData.Columns.Contains("ParameterInfoList"))
            {
                originalData.Columns.Remove("ParameterInfoList");
            }

            if (originalData.Columns.Contains("ZALTEZAElementHid"))
            {
                originalData.Columns.Remove("ZALTEZAElementHid");
            }

            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (column.Name != "ParameterInfoList" && column.Name != "ZALTEZAElementHid")
                {
                    originalData.Columns.Add("dgvc_" + column.Name, typeof(DataGridViewCell));
                    originalData.Columns["dgvc_" + column.Name].ExtendedProperties.Add("Visible", false);
                }
            }
            Dictionary<Color, Color> transformationItems = new Dictionary<Color, Color>();
            transformationItems.Add(GlobalColorValues.GroupingParameter, GlobalColorValues.GroupingParameterExcel);
            transformationItems.Add(GlobalColorValues.Color_typeParameter, GlobalColorValues.Color_typeParameterExcel);
            transformationItems.Add(GlobalColorValues.Color_readOnlyValue, GlobalColorValues.Color_readOnlyValueExcel);
            transformationItems.Add(GlobalColorValues.Color_noParameter, GlobalColorValues.Color_noParameterExcel);
            transformationItems.Add(GlobalColorValues.Color_definedByFormula, GlobalColorValues.Color_definedByFormulaExcel);
            Transformation<Color> transformation = new Transformation<Color>() { TransformationItems = transformationItems };

            // add cell to table
            foreach (DataGridViewRow dgvRow in dataGridView.Rows)
            {
                try
                {
                    var filterExpression = "Id = " + (dgvRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS).Id.ToString();
                    var dataRow = originalData.Select(filterExpression).FirstOrDefault();
                    if (dataRow == null)
                    {
                        continue;
                    }

                    foreach (DataGridViewColumn column in dataGridView.Columns)
                    {
                        if (column.Name != "ParameterInfoList" && column.Name != "ZALTEZAElementHid")
                        {
                            DataGridViewCell customCell = (DataGridViewCell)dgvRow.Cells[column.Name].Clone();
                            customCell.Style.BackColor = transformation.Transform(dgvRow.Cells[column.Name].Style.BackColor);
                            dataRow["dgvc_" + column.Name] = customCell;
                        }
                    }
                }
                catch
                {
                }
            }

            originalData.ExtendedProperties.Add("ColorsIncluded", true);
            return originalData;
        }

        /// <summary>
        /// Retrieves a list of selected Autodesk.Revit.DB.Element objects from a DataGridView,
        /// filtered to include only walls with a WallKind of Curtain within the 'ZALTEZAElementHid' column.
        /// </summary>
        /// <param name="dataGridView">The DataGridView containing the elements.</param>
        /// <returns>A list of selected Autodesk.Revit.DB.Element objects representing curtain walls.</returns>
        /// <remarks>
        /// Assumes the 'ZALTEZAElementHid' column exists and contains valid element references or object.
        /// Filters for walls that are curtain walls (WallType.Kind == WallKind.Curtain).
        /// </remarks>
        public static List<Element> GetSelectedCurtainWallsElements(DataGridView dataGridView)
        {
            List<Element> elements = new List<Element>();
            if (dataGridView.Columns.Contains("ZALTEZAElementHid"))
            {
                foreach (DataGridViewRow row in dataGridView.GetSelectedRows())
                {
                    Element element = GetElementFromDataGridRow(row, null, false);
                    if (element != null && element is Wall)
                    {
                        var wall = element as Wall;
                        if (wall != null && wall.WallType.Kind == WallKind.Curtain)
                        {
                            elements.Add(element);
                        }
                    }
                }
            }
            return elements;
        }

        public static List<Element> GetSelectedElementsOfCategory(DataGridView dataGridView, long categoryId)
        {
            List<Element> elements = new List<Element>();
            if (dataGridView.Columns.Contains("ZALTEZAElementHid"))
            {
                foreach (DataGridViewRow row in dataGridView.GetSelectedRows())
                {
                    try
                    {
                        Element element = GetElementFromDataGridRow(row, null, false);
                        if (element != null && element.Category != null && element.Category.Id != ElementId.InvalidElementId && element.Category.Id.IntOrLong() == categoryId)
                        {
                            elements.Add(element);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return elements;
        }

        /// <summary>
        /// Retrieves a list of selected elements and their associated parameter info lists from a DataGridView.
        /// </summary>
        /// <param name="dataGridView">The DataGridView containing the selected elements and parameter info in its "ZALTEZAElementHid" and "ParameterInfoList" columns.</param>
        /// <returns>A list of ElementAndParameterInfoList objects, each containing an Autodesk.Revit.DB.Element and a list of ParameterInfo objects for selected rows.</returns>
        /// <remarks>
        /// Assumes the DataGridView contains columns named "ZALTEZAElementHid" (with valid Revit element references) and "ParameterInfoList" (with parameter info data).
        /// Skips rows where the element is missing or the parameter info list is null or empty. Relies on GetSelectedRows to retrieve selected rows from Utilities.DgvUtils.
        /// </remarks>
        public static List<ElementAndParameterInfoList> GetSelectedElementsAndReadParameters(DataGridView dataGridView)
        {
            List<ElementAndParameterInfoList> elementsAndParameters = new List<ElementAndParameterInfoList>();
            if (dataGridView.Columns.Contains("ZALTEZAElementHid") && dataGridView.Columns.Contains("ParameterInfoList"))
            {
                foreach (DataGridViewRow row in dataGridView.GetSelectedRows())
                {
                    Element element = GetElementFromDataGridRow(row, null, false);
                    List<ParameterInfo> list = row.Cells["ParameterInfoList"].Value as List<ParameterInfo>;

                    if (element != null && !list.IsNullOrEmpty())
                    {
                        elementsAndParameters.Add(new ElementAndParameterInfoList(element, list));
                    }
                }
            }
            return elementsAndParameters;
        }

        public static ElementAndParameterInfoList GetElementAndReadParameters(DataGridViewRow row)
        {
            try
            {
                if (row.DataGridView.Columns.Contains("ZALTEZAElementHid") && row.DataGridView.Columns.Contains("ParameterInfoList"))
                {
                    Element element = GetElementFromDataGridRow(row, null, false);
                    List<ParameterInfo> list = row.Cells["ParameterInfoList"].Value as List<ParameterInfo>;

                    if (element != null && list != null)
                    {
                        return new ElementAndParameterInfoList(element, list);
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Retrieves a list of selected ElementInfo objects from a DataGridView.
        /// </summary>
        /// <param name="dataGridView">The DataGridView containing the element data.</param>
        /// <returns>A list of selected ElementInfo objects.</returns>
        public static List<ElementInfoCS> GetSelectedElementInfos(DataGridView dataGridView)
        {
            List<ElementInfoCS> elementInfos = new List<ElementInfoCS>();
            if (dataGridView.Columns.Contains("ZALTEZAElementHid"))
            {
                foreach (DataGridViewRow row in dataGridView.GetSelectedRows())
                {
                    ElementInfoCS elementInfo = GetElementInfoFromDataGridRow(row, null, false);
                    if (elementInfo != null)
                    {
                        elementInfos.Add(elementInfo);
                    }
                }
            }
            return elementInfos;
        }


        public static List<Element> GetGridViewRowsElements(this DataGridView dataGridView, string columnName = "")
        {
            List<Element> elements = new List<Element>();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                Element element = GetElementFromDataGridRow(row, null, false, columnName);
                if (element != null)
                {
                    elements.Add(element);
                }
            }
            return elements;
        }

        public static List<Element> GetGridViewRowsElements(List<DataGridViewRow> dataGridViewRows)
        {
            List<Element> elements = new List<Element>();
            if (!dataGridViewRows.IsNullOrEmpty())
            {
                foreach (DataGridViewRow row in dataGridViewRows)
                {
                    Element element = GetElementFromDataGridRow(row, null, false);
                    if (element != null)
                    {
                        elements.Add(element);
                    }
                }
            }
           
            return elements;
        }

        public static List<ElementInfoCS> GetGridViewRowsElementInfos(List<DataGridViewRow> dataGridViewRows)
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            try
            {
                foreach (DataGridViewRow row in dataGridViewRows)
                {
                    ElementInfoCS element = GetElementInfoFromDataGridRow(row, null, false);
                    if (element != null)
                    {
                        elements.Add(element);
                    }
                }
            }
            catch
            {
            }
            return elements;
        }

        public static List<Element> GetDataTableRowsElements(DataTable dt)
        {
            List<Element> elements = new List<Element>();
            foreach (DataRow row in dt.Rows)
            {
                Element element = GetElementFromDataGridRow(row, null, false);
                if (element != null)
                {
                    elements.Add(element);
                }
            }
            return elements;
        }



        public static List<ElementAndParameterInfoList> GetGridViewRowsElementsAndParameterInfoList(DataGridView dataGridView)
        {
            List<ElementAndParameterInfoList> elementList = new List<ElementAndParameterInfoList>();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                Element element = GetElementFromDataGridRow(row, null, false);
                List<ParameterInfo> list = row.Cells["ParameterInfoList"].Value as List<ParameterInfo>;

                if (element != null && list != null)
                {
                    elementList.Add(new ElementAndParameterInfoList(element, list));
                }
            }
            return elementList;
        }

        /// <summary>
        /// Retrieves a list of ElementInfo objects from a DataGridView using the 'ZALTEZAElementHid' column values.
        /// Handles DBNull values by skipping the row.
        /// </summary>
        /// <param name="dataGridView">The DataGridView containing the elements.</param>
        /// <returns>A list of ElementInfo objects retrieved from the DataGridView.</returns>
        public static List<ElementInfoCS> GetGridViewRowsElementInfos(DataGridView dataGridView)
        {
            List<ElementInfoCS> elementList = new List<ElementInfoCS>();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                ElementInfoCS elementInfo = GetElementInfoFromDataGridRow(row, null, false);
                if (elementInfo != null)
                {
                    elementList.Add(elementInfo);
                }
            }
            return elementList;
        }

        /// <summary>
        /// Prepares a DataTable containing parameter names and their corresponding Parameter objects.
        /// The default view of the DataTable is sorted by the parameter name in ascending order.
        /// </summary>
        /// <param name="allParameters">A list of pairs where the keys are parameter names and the values are Parameter objects.</param>
        /// <returns>A DataTable with columns "Parameter Name" and "Parameter", containing the provided parameters, sorted by parameter name.</returns>
        public static DataTable PrepareDataTable(List<KeyValuePair<string, Parameter>> allParameters)
        {
            var paramTable = new DataTable();
            paramTable.Columns.Add("Parameter Name", typeof(string));
            paramTable.Columns.Add("Parameter", typeof(Parameter));
            foreach (var kvp in allParameters)
            {
                paramTable.Rows.Add(kvp.Key, kvp.Value);
            }
            paramTable.DefaultView.Sort = "Parameter Name";
            return paramTable;
        }

        /// <summary>
        /// Retrieves the selected elements from a DataGridView and creates a new DataTable with their IDs and element objects.
        /// </summary>
        /// <param name="dgv">The DataGridView containing the selected elements.</param>
        /// <returns>A DataTable containing the IDs and element objects of the selected elements, or null if no elements are selected.</returns>
        /// <remarks>
        /// Only rooms are added to the resulting DataTable.
        /// </remarks>
        public static DataTable GetSelectionIds(DataGridView dgv)
        {
            List<Element> elements = GetSelectedElements(dgv);
            if (elements == null || (elements != null && elements.Count == 0))
            {
                return null;
            }
            DataTable selectionDt = new DataTable("Selection");
            selectionDt.Columns.Add("Id");
            selectionDt.Columns.Add("ElementObject", typeof(Element));
            foreach (Element element in elements)
            {
              if (element != null && element is Autodesk.Revit.DB.Architecture.Room)
              {
                    try
                    {
                        selectionDt.Rows.Add(element.Id.IntOrLong(), element);
                    }
                    catch
                    { }
              }
            }

            return selectionDt;
        }
        public static DataTable PrepareDataTAbleForChangeMaterial(Autodesk.Revit.DB.Document doc)
        {
            var matElems = GetElementsOfCategory(doc, BuiltInCategory.OST_Materials);
            if (matElems != null &&  matElems.Count > 0)
            {
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("CategoryName", typeof(string));
                dataTable.Columns.Add("CategoryId", typeof(ElementId));
                foreach (Element element in matElems)
                {
                    dataTable.Rows.Add(element.Name, element.Id);
                }
                dataTable.DefaultView.Sort = "CategoryName";
                return dataTable;
            }
            return null;
        }

        public static void RemoveDataRowsFromGrid(DataGridView dataGridView, List<long> elementIdsForRemove)
        {
            try
            {
                DataTable dt = dataGridView.DataSource as DataTable;
                foreach (var id in elementIdsForRemove)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            ElementInfoCS elementInfo = row["ZALTEZAElementHid"] as ElementInfoCS;
                            if (elementInfo != null && id == elementInfo.Id)
                            {
                                dt.Rows.Remove(row);
                                break;
                            }
                        }
                        catch
                        { }

                    }
                }
            }
            catch
            { }
        }

        public static void UpdateValueInDataTableAndTreeRowsCollection(DataTable dt, DataGridViewRow dgvRow, string columnName,
                                                         object value, ref Dictionary<DataRow, DataRow> _newOldRows)
        {
            if (dgvRow != null)
            {
                BidDataUtils.UpdateValueInMainTableByRowGuid(dt, columnName, value, dgvRow.Cells["COPseudoUID"].Value.ToString());
                DataRowView data = dgvRow.DataBoundItem as DataRowView;
                if (data != null)
                {
                    DataRow row = data.Row;
                    if (row != null)
                    {
                        if (_newOldRows.ContainsKey(row))
                        {
                            DataRow oldRow = _newOldRows[row];
                            if (oldRow != null)
                            {
                                oldRow[columnName] = value;
                            }
                        }
                    }
                }
            }
        }

        public static void UpdateValueInMainTableByRowGuid(DataTable dt, string columnName,
                                                object value, string rowGuid)
        {
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    if (row["COPseudoUID"].ToString() == rowGuid)
                    {
                        row[columnName] = value;
                        break;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
