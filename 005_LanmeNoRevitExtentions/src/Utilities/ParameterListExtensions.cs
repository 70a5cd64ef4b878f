using System.Collections.Generic;
using System.Data;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public static class ParameterListExtensions
    {
        /// <summary>
        /// A table to pick a parameter from: its "Parameter Name" and the "Parameter" itself a row,
        /// shown sorted by name (the modify browser's copy-value list in the same form).
        /// </summary>
        public static DataTable PrepareDataTable(this List<KeyValuePair<string, Parameter>> parameters)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Parameter Name", typeof(string));
            dataTable.Columns.Add("Parameter", typeof(Parameter));
            foreach (KeyValuePair<string, Parameter> parameter in parameters)
            {
                dataTable.Rows.Add(parameter.Key, parameter.Value);
            }
            dataTable.DefaultView.Sort = "Parameter Name";
            return dataTable;
        }
    }
}
