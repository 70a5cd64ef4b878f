using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// Rows a rule parameter picks its value from. The table itself (DataTableName in DataSet) is
    /// built from the document each time and not serialized; what is kept is the chosen row's
    /// display name (SelectedDisplayName) or, for a DataSet source, the display names of all
    /// chosen rows (ValueStrings), so a choice survives the rows being rebuilt in another order.
    /// </summary>
    public class RuleParameterDataSource
    {
        public DataSourceDataType DataSourceType;
        public string DataTableName;
        /// <summary>Column shown to the user, and by which choices are kept.</summary>
        public string DisplayName;
        /// <summary>Column a drop-down stores as the cell value.</summary>
        public string ValueName;
        /// <summary>Column the rows are sorted by.</summary>
        public string SortName;
        /// <summary>Column holding the object a row stands for (an element, a parameter info...).</summary>
        public string ObjectName;
        public string SelectedDisplayName;
        public List<string> ValueStrings = new List<string>();

        /// <summary>Holds DataTableName and, for a DataSet source, the Selected table.</summary>
        [XmlIgnore]
        public DataSet DataSet;

        [XmlIgnore]
        public DataTable DataTable => DataSet?.Tables[DataTableName];

        /// <summary>
        /// Puts a copy of the table (and an empty Selected table of the same columns, which the
        /// selection dialog fills) into a new DataSet, sorted by SortName. The rows chosen in
        /// ValueStrings are copied into the Selected table.
        /// </summary>
        public void SetData(DataTable table)
        {
            DataSet = new DataSet();
            if (table == null) return;
            var copy = table.Copy();
            copy.TableName = DataTableName;
            if (!string.IsNullOrEmpty(SortName) && copy.Columns.Contains(SortName)) copy.DefaultView.Sort = SortName;
            DataSet.Tables.Add(copy);
            if (DataSourceType != DataSourceDataType.DataSet) return;
            var selected = copy.Clone();
            selected.TableName = RuleParameterSet.Selected_TableName;
            foreach (DataRow row in copy.Rows)
            {
                if (ValueStrings != null && ValueStrings.Contains(row[DisplayName].ToString())) selected.ImportRow(row);
            }
            DataSet.Tables.Add(selected);
        }

        /// <summary>The chosen display names, one after the other, separated by "; ".</summary>
        public string ValueStrings_ToString()
        {
            return ValueStrings == null ? string.Empty : string.Join("; ", ValueStrings);
        }

        /// <summary>
        /// The ValueName text of the row shown as SelectedDisplayName, or null when no row has it.
        /// </summary>
        public string GetValueByDisplayName()
        {
            return FindRow(DisplayName, SelectedDisplayName)?[ValueName]?.ToString();
        }

        /// <summary>The display name of the row whose ValueName text is value, or null.</summary>
        public string GetDisplayNameByValue(string value)
        {
            return FindRow(ValueName, value)?[DisplayName]?.ToString();
        }

        public object GetObjectValueBySelectedDisplayName()
        {
            return GetObjectValueByName(SelectedDisplayName);
        }

        /// <summary>The object of the row shown as the given display name, or null.</summary>
        public object GetObjectValueByName(string displayName)
        {
            return FindRow(DisplayName, displayName)?[ObjectName];
        }

        /// <summary>The object of the row whose ValueName text is value, or null.</summary>
        public object GetObjectValueByValue(string value)
        {
            return FindRow(ValueName, value)?[ObjectName];
        }

        private DataRow FindRow(string columnName, string text)
        {
            var table = DataTable;
            if (table == null || text == null || !table.Columns.Contains(columnName)) return null;
            foreach (DataRow row in table.Rows)
            {
                if (row[columnName].ToString() == text) return row;
            }
            return null;
        }
    }
}
