/*
 * Turns a list of ElementInfoCS into the DataTable the element browsers show: one row per element,
 * one string column per parameter name found on the elements (instance parameters first, then
 * those of the element's type), and two hidden columns: "ZALTEZAElementHid" holds the row's
 * ElementInfoCS and "ZALTEZAElementHIDParameters" the set of parameter names that element owns.
 * With grouping enabled, the ElementInfoCS fields the tree groups by (Category, Family, Level ...)
 * become hidden string columns too. RefillDataTable fills the fields of newly chosen field groups
 * into an existing table.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Global;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class ElementsToDataTable
    {
        public const string ElementColumnName = "ZALTEZAElementHid";
        public const string ParametersColumnName = "ZALTEZAElementHIDParameters";

        /// <summary>
        /// The ElementInfoCS fields each field group initializes (see ElementInfoCS.InitializeGroups),
        /// which are the fields the tree can group by.
        /// </summary>
        private static readonly Dictionary<ElementFieldGroups, string[]> GroupFields = new Dictionary<ElementFieldGroups, string[]>
        {
            { ElementFieldGroups.Common, new[] { "Category", "Family", "Type", "FamilyTypeName", "TypeMark", "Level", "Phase", "Document", "Mark" } },
            { ElementFieldGroups.Architectural, new[] { "Department", "RoomNumber", "RoomName" } },
            { ElementFieldGroups.Mechanical, new[] { "SpaceNumber", "SpaceName", "ZoneName", "SystemName", "SystemType" } },
            { ElementFieldGroups.BID, new[] { "BID_Phase", "BID_Keynote" } },
            { ElementFieldGroups.Host, new[] { "HostMark", "HostTypeMark", "HostTypeKeyNote", "HostComments", "HostType", "HostFamily", "HostCategory" } },
            { ElementFieldGroups.Assembly, new[] { "AssemblyMark", "AssemblyType", "AssemblyFamily", "AssemblyCategory" } },
        };

        // Whether the caller asked for a progress display; the table is built the same either way.
        protected readonly bool _showProgressBar;

        private Dictionary<string, ParameterInfo> _groupingFields = new Dictionary<string, ParameterInfo>();

        public ElementsToDataTable(bool showProgressBar)
        {
            _showProgressBar = showProgressBar;
        }

        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments)
        {
            return BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, true);
        }

        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping)
        {
            var groupingFields = new Dictionary<string, ParameterInfo>();
            return BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, addBidGouping, false, ref groupingFields);
        }

        /// <summary>
        /// As the overload without hiddenParameters; the columns of the named parameters are built
        /// but listed in hiddenColumns.
        /// </summary>
        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, HashSet<string> hiddenParameters,
            ref Dictionary<string, ParameterInfo> allParameters, ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping)
        {
            DataTable dataTable = BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, addBidGouping);
            if (hiddenParameters != null)
            {
                foreach (string name in hiddenParameters)
                {
                    if (dataTable.Columns.Contains(name))
                    {
                        hiddenColumns.Add(name);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Builds the table. allParameters receives every parameter found, commonParameters those
        /// every element owns, hiddenColumns the hidden column names and groupingFields the grouping
        /// field columns (when addBidGouping). The temp flag is not read.
        /// </summary>
        public virtual DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping, bool temp,
            ref Dictionary<string, ParameterInfo> groupingFields)
        {
            DataTable dataTable = new DataTable("Elements");
            dataTable.Columns.Add(ElementColumnName, typeof(ElementInfoCS));
            dataTable.Columns.Add(ParametersColumnName, typeof(HashSet<string>));
            hiddenColumns.Add(ElementColumnName);
            hiddenColumns.Add(ParametersColumnName);

            if (groupingFields == null)
            {
                groupingFields = new Dictionary<string, ParameterInfo>();
            }

            if (addBidGouping)
            {
                foreach (string field in GroupFields.Values.SelectMany(x => x))
                {
                    AddFieldColumn(dataTable, field, groupingFields);
                    hiddenColumns.Add(field);
                }
            }

            // First every element's parameters and the columns they need, then the rows.
            var elementParameters = elements.Select(e => GetParameters(e.Element)).ToList();
            foreach (var pair in elementParameters.SelectMany(x => x))
            {
                if (!allParameters.ContainsKey(pair.Key))
                {
                    allParameters.Add(pair.Key, new ParameterInfo(pair.Value));
                }

                if (!dataTable.Columns.Contains(pair.Key))
                {
                    dataTable.Columns.Add(pair.Key, typeof(string));
                }
            }

            HashSet<string> common = null;
            for (int i = 0; i < elements.Count; i++)
            {
                ElementInfoCS elementInfo = elements[i];
                Dictionary<string, Parameter> parameters = elementParameters[i];
                var names = new HashSet<string>(parameters.Keys);
                common = common == null ? new HashSet<string>(names) : new HashSet<string>(common.Intersect(names));

                DataRow row = dataTable.NewRow();
                row[ElementColumnName] = elementInfo;
                row[ParametersColumnName] = names;
                if (addBidGouping)
                {
                    SetFieldValues(row, elementInfo, groupingFields.Keys);
                }

                foreach (var pair in parameters)
                {
                    row[pair.Key] = ValueOf(pair.Value);
                }

                dataTable.Rows.Add(row);
            }

            if (common != null)
            {
                foreach (string name in common)
                {
                    commonParameters[name] = allParameters[name];
                }
            }

            // A field named like a parameter (Mark, Level ...) shares the parameter's visible column.
            hiddenColumns.ExceptWith(allParameters.Keys);
            _groupingFields = groupingFields;
            return dataTable;
        }

        /// <summary>
        /// As BuildTable, reading every parameter into allParameters and commonParameters, but the
        /// table keeps only the columns of the selected parameters (and the hidden and grouping
        /// columns); the columns of hiddenParameters are listed in hiddenColumns.
        /// </summary>
        public DataTable BuildTableBySelectedParametersWithAllParametersExtraction(List<ElementInfoCS> elements, List<ParameterInfo> selectedParameters,
            HashSet<string> hiddenColumns, HashSet<string> hiddenParameters, ref Dictionary<string, ParameterInfo> allParameters,
            ref Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, bool addBidGouping, bool temp,
            ref Dictionary<string, ParameterInfo> groupingFields)
        {
            DataTable dataTable = BuildTable(elements, hiddenColumns, ref allParameters, ref commonParameters, allDocuments, addBidGouping, temp, ref groupingFields);
            var selected = new HashSet<string>((selectedParameters ?? new List<ParameterInfo>()).Where(p => p != null).Select(p => p.Name));
            selected.UnionWith(groupingFields.Keys);
            foreach (string name in allParameters.Keys.Where(n => !selected.Contains(n)))
            {
                if (dataTable.Columns.Contains(name))
                {
                    dataTable.Columns.Remove(name);
                }
            }

            if (hiddenParameters != null)
            {
                hiddenColumns.UnionWith(hiddenParameters.Where(n => dataTable.Columns.Contains(n)));
            }

            return dataTable;
        }

        /// <summary>
        /// Adds the columns of selected parameters the table lacks, filled from each row's element.
        /// </summary>
        public static void AddMissingValues(List<ParameterInfo> selectedParameters, ref DataTable dataTable)
        {
            if (selectedParameters == null || dataTable == null)
            {
                return;
            }

            foreach (ParameterInfo parameter in selectedParameters.Where(p => p != null && !string.IsNullOrEmpty(p.Name)))
            {
                if (!dataTable.Columns.Contains(parameter.Name))
                {
                    dataTable.Columns.Add(parameter.Name, typeof(string));
                    RefillColumn(ref dataTable, parameter.Name, false);
                }
            }
        }

        /// <summary>
        /// Reads the parameter again into its column (added when missing) for every row: from the
        /// element or else its type, or with getParameterFromType from the type only. An empty
        /// name reads every column again that names a parameter of the row's element.
        /// </summary>
        public static void RefillColumn(ref DataTable dataTable, string parameterName, bool getParameterFromType)
        {
            DataTable table = dataTable;
            if (!string.IsNullOrEmpty(parameterName) && !table.Columns.Contains(parameterName))
            {
                table.Columns.Add(parameterName, typeof(string));
            }

            foreach (DataRow row in table.Rows)
            {
                if (row[ElementColumnName] is ElementInfoCS elementInfo && elementInfo.Element != null)
                {
                    Element owner = getParameterFromType ? elementInfo.Element.Document?.GetElement(elementInfo.Element.GetTypeId()) : elementInfo.Element;
                    Dictionary<string, Parameter> parameters = GetParameters(owner);
                    if (string.IsNullOrEmpty(parameterName))
                    {
                        foreach (var pair in parameters.Where(p => table.Columns.Contains(p.Key)))
                        {
                            SetCell(row, pair.Key, ValueOf(pair.Value));
                        }
                    }
                    else
                    {
                        SetCell(row, parameterName, parameters.TryGetValue(parameterName, out Parameter parameter) ? ValueOf(parameter) : System.DBNull.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Fills availableParameters with the element's parameters, except the hidden ones, and
        /// returns their names (the set a row keeps in its parameters column).
        /// </summary>
        public static HashSet<string> GetParameterNamesAndValuesTEMP(HashSet<string> hiddenParameters, Dictionary<string, Parameter> availableParameters, ElementInfoCS elementInfo)
        {
            foreach (var pair in GetParameters(elementInfo.Element))
            {
                if (hiddenParameters == null || !hiddenParameters.Contains(pair.Key))
                {
                    availableParameters[pair.Key] = pair.Value;
                }
            }

            return new HashSet<string>(availableParameters.Keys);
        }

        /// <summary>
        /// Fills a new row for the element: its ElementInfoCS, its parameter names, the values of
        /// the parameters whose columns the table has and, with addBidGouping, its grouping fields.
        /// </summary>
        public static void NewMethodOpeningsRow(bool addBidGouping, Dictionary<string, Parameter> availableParameters, ElementInfoCS elementInfo,
            HashSet<string> parameterNames, DataRow row)
        {
            DataTable table = row.Table;
            row[ElementColumnName] = elementInfo;
            row[ParametersColumnName] = parameterNames;
            foreach (var pair in availableParameters.Where(p => table.Columns.Contains(p.Key)))
            {
                row[pair.Key] = ValueOf(pair.Value);
            }

            if (addBidGouping)
            {
                SetFieldValues(row, elementInfo, GroupFields.Values.SelectMany(x => x).Where(f => table.Columns.Contains(f)));
            }
        }

        /// <summary>
        /// Reads the element's parameters again into every row that shows it, then hands each
        /// row's ElementInfoCS to collectAdditionalInfo.
        /// </summary>
        public static void UpdateData(Element element, ref DataTable dataTable, System.Action<ElementInfoCS> collectAdditionalInfo)
        {
            UpdateRows(element, dataTable, null, collectAdditionalInfo);
        }

        /// <summary>As UpdateData, for the columns of the selected parameters only.</summary>
        public static void UpdateDataBySelectedParametersList(Element element, List<ParameterInfo> selectedParameters, ref DataTable dataTable,
            System.Action<ElementInfoCS> collectAdditionalInfo)
        {
            UpdateRows(element, dataTable, new HashSet<string>((selectedParameters ?? new List<ParameterInfo>()).Where(p => p != null).Select(p => p.Name)), collectAdditionalInfo);
        }

        private static void UpdateRows(Element element, DataTable dataTable, HashSet<string> columns, System.Action<ElementInfoCS> collectAdditionalInfo)
        {
            if (element == null || dataTable == null || !dataTable.Columns.Contains(ElementColumnName))
            {
                return;
            }

            Dictionary<string, Parameter> parameters = GetParameters(element);
            foreach (DataRow row in dataTable.Rows)
            {
                if (!(row[ElementColumnName] is ElementInfoCS elementInfo) || elementInfo.Element == null || elementInfo.Element.Id != element.Id
                    || !ReferenceEquals(elementInfo.Element.Document, element.Document))
                {
                    continue;
                }

                foreach (var pair in parameters.Where(p => dataTable.Columns.Contains(p.Key) && (columns == null || columns.Contains(p.Key))))
                {
                    SetCell(row, pair.Key, ValueOf(pair.Value));
                }

                collectAdditionalInfo?.Invoke(elementInfo);
            }
        }

        /// <summary>Writes a cell, of a read-only column too.</summary>
        protected static void SetCell(DataRow row, string column, object value)
        {
            DataColumn dataColumn = row.Table.Columns[column];
            bool readOnly = dataColumn.ReadOnly;
            dataColumn.ReadOnly = false;
            row[column] = value;
            dataColumn.ReadOnly = readOnly;
        }

        /// <summary>A cell's value: the parameter's value as shown, or DBNull when it has none.</summary>
        protected static object ValueOf(Parameter parameter)
        {
            return parameter.HasValue ? (object)(parameter.AsValueString() ?? parameter.AsString() ?? string.Empty) : System.DBNull.Value;
        }

        /// <summary>
        /// The grouping field columns of the last BuildTable, by name.
        /// </summary>
        public Dictionary<string, ParameterInfo> GetHidenGroupingFieldParameterInfoRefactor()
        {
            return _groupingFields;
        }

        /// <summary>
        /// Initializes the given field groups on every element and writes their fields into the
        /// element's row of dataTable, adding the field columns it lacks (named in additionalFields,
        /// commonParameters and customFields). Without a table a new one is built first.
        /// </summary>
        public DataTable RefillDataTable(List<ElementInfoCS> elements, HashSet<string> additionalFields, ref Dictionary<string, ParameterInfo> commonParameters,
            ref Dictionary<string, ParameterInfo> customFields, List<Document> allDocuments, bool addBidGouping, DataTable dataTable,
            ElementFieldGroups groups, List<Document> linkedDocuments)
        {
            if (dataTable == null)
            {
                var allParameters = new Dictionary<string, ParameterInfo>();
                dataTable = BuildTable(elements, new HashSet<string>(), ref allParameters, ref commonParameters, allDocuments, addBidGouping);
            }

            var fields = new Dictionary<string, ParameterInfo>();
            foreach (var pair in GroupFields)
            {
                if (groups.HasFlag(pair.Key))
                {
                    foreach (string field in pair.Value)
                    {
                        if (AddFieldColumn(dataTable, field, fields))
                        {
                            additionalFields.Add(field);
                        }
                    }
                }
            }

            foreach (var pair in fields)
            {
                commonParameters[pair.Key] = pair.Value;
                customFields[pair.Key] = pair.Value;
            }

            var rows = dataTable.Rows.Cast<DataRow>().Where(r => r[ElementColumnName] is ElementInfoCS)
                .GroupBy(r => (ElementInfoCS)r[ElementColumnName]).ToDictionary(g => g.Key, g => g.ToList());
            foreach (ElementInfoCS elementInfo in elements)
            {
                elementInfo.InitializeGroups(linkedDocuments, groups);
                if (rows.TryGetValue(elementInfo, out List<DataRow> elementRows))
                {
                    foreach (DataRow row in elementRows)
                    {
                        SetFieldValues(row, elementInfo, fields.Keys);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Adds a string column for an ElementInfoCS field if the table lacks it; true when added.
        /// </summary>
        private static bool AddFieldColumn(DataTable dataTable, string field, Dictionary<string, ParameterInfo> fields)
        {
            fields[field] = new ParameterInfo(field, StorageType.String);
            if (dataTable.Columns.Contains(field))
            {
                return false;
            }

            dataTable.Columns.Add(field, typeof(string));
            return true;
        }

        private static void SetFieldValues(DataRow row, ElementInfoCS elementInfo, IEnumerable<string> fields)
        {
            foreach (string field in fields)
            {
                object value = typeof(ElementInfoCS).GetField(field)?.GetValue(elementInfo);
                row[field] = value == null ? System.DBNull.Value : (object)value.ToString();
            }
        }

        /// <summary>
        /// The element's parameters by name: its own first, then those of its type that it lacks.
        /// </summary>
        private static Dictionary<string, Parameter> GetParameters(Element element)
        {
            var parameters = new Dictionary<string, Parameter>();
            if (element == null)
            {
                return parameters;
            }

            Element type = element.Document?.GetElement(element.GetTypeId());
            foreach (Element owner in new[] { element, type })
            {
                if (owner == null)
                {
                    continue;
                }

                foreach (Parameter parameter in owner.Parameters)
                {
                    string name = parameter.Definition?.Name;
                    if (!string.IsNullOrEmpty(name) && !parameters.ContainsKey(name))
                    {
                        parameters.Add(name, parameter);
                    }
                }
            }

            return parameters;
        }
    }
}
