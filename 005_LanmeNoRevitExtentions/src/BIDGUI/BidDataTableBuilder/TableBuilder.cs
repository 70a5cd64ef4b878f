/*
 * Builds and maintains the bid data table (BidDataHolder.DT): the element browsers' table
 * (ElementsToDataTable: a row per element, a column per parameter, the hidden ElementInfoCS and
 * grouping columns) plus the "ParameterInfoList" column, each row's parameters as ParameterInfo
 * (read by BidDataUtils.GetSelectedElementsAndReadParameters when a cell is edited). The static
 * Refill* methods read the values of changed elements again; the maintenance methods drop the
 * rows of deleted elements.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataTableBuilder
{
    public class TableBuilder : ElementsToDataTable
    {
        public const string ParameterInfoListColumnName = "ParameterInfoList";

        public bool AddBidGoupingParameters = true;

        public TableBuilder(bool showProgress) : base(showProgress)
        {
        }

        /// <summary>
        /// The table of the elements with the columns of the selected parameters; allParameters and
        /// commonParameters receive every parameter found and those all elements own, hiddenColumns
        /// the columns the grid hides. Linked elements are rows like any other (the flag is not read).
        /// </summary>
        public DataTable BuildTableBySelectedParametersWithAllParametersExtraction(List<ElementInfoCS> elements, List<ParameterInfo> selectedParameters,
            ref List<ParameterInfo> allParameters, ref List<ParameterInfo> commonParameters, DocumentContainer documentHolder,
            ref List<string> hiddenColumns, bool differentiateLinkedElements)
        {
            var all = new Dictionary<string, ParameterInfo>();
            var common = new Dictionary<string, ParameterInfo>();
            var groupingFields = new Dictionary<string, ParameterInfo>();
            var hidden = new HashSet<string>(hiddenColumns ?? new List<string>());
            var documents = new List<Document>();
            if (documentHolder?.CurrentProjectDocument != null)
            {
                documents.Add(documentHolder.CurrentProjectDocument);
            }

            DataTable dataTable = BuildTableBySelectedParametersWithAllParametersExtraction(elements ?? new List<ElementInfoCS>(), selectedParameters,
                hidden, null, ref all, ref common, documents, AddBidGoupingParameters, false, ref groupingFields);
            dataTable.Columns.Add(ParameterInfoListColumnName, typeof(List<ParameterInfo>));
            hidden.Add(ParameterInfoListColumnName);
            foreach (DataRow row in dataTable.Rows)
            {
                row[ParameterInfoListColumnName] = ReadParameterInfos((row[ElementColumnName] as ElementInfoCS)?.Element);
            }

            allParameters = all.Values.ToList();
            commonParameters = common.Values.ToList();
            hiddenColumns = hidden.ToList();
            return dataTable;
        }

        /// <summary>Reads the named parameters of the given elements again.</summary>
        public static void RefillValues(List<Element> elements, List<string> parameterNames, ref DataTable dataTable)
        {
            Refill(dataTable, elements, parameterNames, false);
        }

        /// <summary>Reads the named parameters of every row's element again.</summary>
        public static void RefillAllElementsValues(List<string> parameterNames, ref DataTable dataTable)
        {
            Refill(dataTable, null, parameterNames, false);
        }

        /// <summary>Reads the element information (the grouping fields) of the given elements again.</summary>
        public static void RefillElementInfoCSValues(List<Element> elements, ref DataTable dataTable)
        {
            Refill(dataTable, elements, new List<string>(), true);
        }

        /// <summary>Reads the element information and every parameter column of the given elements again.</summary>
        public static void RefillElementInfosAndSelectedParametersValues(List<Element> elements, ref DataTable dataTable)
        {
            Refill(dataTable, elements, null, true);
        }

        public static void RefillAllElementInfosAndSelectedParametersValues(ref DataTable dataTable)
        {
            Refill(dataTable, null, null, true);
        }

        /// <summary>As RefillAllElementInfosAndSelectedParametersValues, the additional columns included.</summary>
        public static void RefillAllElementInfosAndSelectedParametersValuesWithAdditionalData(ref DataTable dataTable)
        {
            Refill(dataTable, null, null, true);
        }

        /// <summary>Removes the rows whose element was deleted from its document.</summary>
        public static void CheckTableForRemovedItems(ref DataTable dataTable)
        {
            foreach (DataRow row in Rows(dataTable).ToList())
            {
                Element element = (row[ElementColumnName] as ElementInfoCS)?.Element;
                if (element == null || !element.IsValidObject || element.Document?.GetElement(element.Id) == null)
                {
                    dataTable.Rows.Remove(row);
                }
            }
        }

        public static void RemoveItemsFromDataTable(ref DataTable dataTable, List<long> elementIds)
        {
            var ids = new HashSet<long>(elementIds ?? new List<long>());
            foreach (DataRow row in Rows(dataTable).Where(r => r[ElementColumnName] is ElementInfoCS info && ids.Contains(info.Id)).ToList())
            {
                dataTable.Rows.Remove(row);
            }
        }

        /// <summary>
        /// For the rows of the given elements (all rows when null): with elementInfos a new
        /// ElementInfoCS and its grouping fields; the named parameter columns (every column that
        /// names a parameter when null); and the row's parameter list.
        /// </summary>
        private static void Refill(DataTable dataTable, List<Element> elements, List<string> parameterNames, bool elementInfos)
        {
            HashSet<long> ids = elements == null ? null : new HashSet<long>(elements.Where(e => e != null).Select(e => e.Id.Value));
            foreach (DataRow row in Rows(dataTable).ToList())
            {
                ElementInfoCS info = row[ElementColumnName] as ElementInfoCS;
                Element element = info?.Element;
                if (element == null || (ids != null && !ids.Contains(element.Id.Value)))
                {
                    continue;
                }

                if (elementInfos)
                {
                    ElementInfoCS newInfo = new ElementInfoCS(element, true);
                    SetCell(row, ElementColumnName, newInfo);
                    foreach (string field in dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => typeof(ElementInfoCS).GetField(n) != null))
                    {
                        object value = typeof(ElementInfoCS).GetField(field).GetValue(newInfo);
                        SetCell(row, field, value == null ? System.DBNull.Value : value.ToString());
                    }
                }

                List<ParameterInfo> parameters = ReadParameterInfos(element);
                foreach (ParameterInfo parameter in parameters.Where(p => dataTable.Columns.Contains(p.Name) && (parameterNames == null || parameterNames.Contains(p.Name))))
                {
                    SetCell(row, parameter.Name, parameter.P != null ? ValueOf(parameter.P) : System.DBNull.Value);
                }

                if (dataTable.Columns.Contains(ParameterInfoListColumnName))
                {
                    SetCell(row, ParameterInfoListColumnName, parameters);
                }
            }
        }

        /// <summary>The element's and its type's parameters.</summary>
        private static List<ParameterInfo> ReadParameterInfos(Element element)
        {
            return element == null ? new List<ParameterInfo>() : ParameterInfo.ExtractParametersFromElements(new List<Element> { element }, true, false);
        }

        private static IEnumerable<DataRow> Rows(DataTable dataTable)
        {
            return dataTable == null || !dataTable.Columns.Contains(ElementColumnName) ? Enumerable.Empty<DataRow>() : dataTable.Rows.Cast<DataRow>();
        }
    }
}
