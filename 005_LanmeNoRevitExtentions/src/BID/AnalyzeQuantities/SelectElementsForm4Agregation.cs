using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.BID.AnalyzeQuantities
{
    /// <summary>
    /// The parameter choice of the quantity analysis: the chosen parameters get a "Total" check
    /// box, set from their "Total" key, that says whether the grouped rows sum them. A parameter
    /// whose values in the analysed table are not all numbers can't be totalled.
    /// </summary>
    public class SelectElementsForm4Agregation : SelectElementsForm
    {
        public const string TotalColumn = "Total";

        private readonly DataTable _allElementsTable;

        public SelectElementsForm4Agregation(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters,
            List<ParameterInfo> selectedParameters, ref DataTable allElementsTable)
            : base(allParameters, commonParameters, new List<ParameterInfo>())
        {
            _allElementsTable = allElementsTable;
            dgSelected.ReadOnly = false;
            dgSelected.Columns.Add(new DataGridViewCheckBoxColumn { Name = TotalColumn, HeaderText = Ac.Mui.Localization.GetString("globalCaptionTotal", "Total"), FillWeight = 30 });
            foreach (ParameterInfo parameter in selectedParameters ?? new List<ParameterInfo>())
            {
                if (parameter != null)
                {
                    AddRow(dgSelected, parameter);
                }
            }
            FillAvailable();
        }

        protected override int AddRow(DataGridView grid, ParameterInfo parameter)
        {
            int index = base.AddRow(grid, parameter);
            if (grid == dgSelected && grid.Columns.Contains(TotalColumn))
            {
                DataGridViewCell cell = grid.Rows[index].Cells[TotalColumn];
                cell.Value = KeyValue.GetItemValueAsBoolean(parameter.KeyValueList, TotalColumn);
                cell.ReadOnly = !IsNumeric(parameter.Name);
            }
            return index;
        }

        /// <summary>True when every value of the parameter's column in the analysed table is a number.</summary>
        private bool IsNumeric(string name)
        {
            if (_allElementsTable == null || !_allElementsTable.Columns.Contains(name))
            {
                return false;
            }
            foreach (DataRow row in _allElementsTable.Rows)
            {
                object value = row[name];
                if (!(value is System.DBNull) && !double.TryParse(value.ToString(), out _))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
