/*
 * Builds the browser table from a table the caller already filled: row i shows elements[i]. The
 * result is a copy of that table with the two hidden columns of ElementsToDataTable added; a row's
 * parameter-name set holds only the names in notReadOnlySpecificParameters that its element owns,
 * so only those cells can be edited.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class ElementsToDataTableSpecific : ElementsToDataTable
    {
        public ElementsToDataTableSpecific(bool showProgressBar)
            : base(showProgressBar)
        {
        }

        /// <summary>
        /// allParameters receives every data column, commonParameters those every element owns.
        /// Null when the table does not hold one row per element.
        /// </summary>
        public DataTable BuildTable(List<ElementInfoCS> elements, HashSet<string> hiddenColumns, Dictionary<string, ParameterInfo> allParameters,
            Dictionary<string, ParameterInfo> commonParameters, List<Document> allDocuments, DataTable dataTable, HashSet<string> notReadOnlySpecificParameters)
        {
            if (dataTable == null || dataTable.Rows.Count != elements.Count)
            {
                return null;
            }

            DataTable result = dataTable.Copy();
            List<string> columns = result.Columns.Cast<DataColumn>().Select(c => c.ColumnName)
                .Where(n => n != ElementColumnName && n != ParametersColumnName).ToList();
            if (!result.Columns.Contains(ElementColumnName))
            {
                result.Columns.Add(ElementColumnName, typeof(ElementInfoCS));
            }

            if (!result.Columns.Contains(ParametersColumnName))
            {
                result.Columns.Add(ParametersColumnName, typeof(HashSet<string>));
            }

            hiddenColumns.Add(ElementColumnName);
            hiddenColumns.Add(ParametersColumnName);

            var common = new HashSet<string>(columns);
            for (int i = 0; i < elements.Count; i++)
            {
                Element element = elements[i].Element;
                var owned = new HashSet<string>();
                foreach (string name in columns)
                {
                    Parameter parameter = element?.LookupParameter(name);
                    if (parameter != null)
                    {
                        owned.Add(name);
                        if (!allParameters.ContainsKey(name))
                        {
                            allParameters.Add(name, new ParameterInfo(parameter));
                        }
                    }
                }

                common.IntersectWith(owned);
                result.Rows[i][ElementColumnName] = elements[i];
                result.Rows[i][ParametersColumnName] = new HashSet<string>(owned.Where(n => notReadOnlySpecificParameters != null && notReadOnlySpecificParameters.Contains(n)));
            }

            foreach (string name in columns)
            {
                if (!allParameters.ContainsKey(name))
                {
                    allParameters.Add(name, new ParameterInfo(name, StorageType.String));
                }

                if (common.Contains(name))
                {
                    commonParameters[name] = allParameters[name];
                }
            }

            return result;
        }
    }
}
