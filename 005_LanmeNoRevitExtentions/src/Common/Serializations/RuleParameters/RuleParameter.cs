using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One row of a rule parameter set: a named value kept as text (numbers in display units), with
    /// its caption, its data type and, optionally, a list of key/value choices or a data source to
    /// pick it from. The type is serialized by name and resolved again when read.
    /// </summary>
    public class RuleParameter
    {
        public string Name;
        public string Caption;
        public string ValueString;
        /// <summary>The value as a number in API units, set by a rule that converts ValueString; not serialized.</summary>
        [XmlIgnore]
        public double ValueDouble;
        /// <summary>Display name ("Family : Type") of the element whose id ValueString holds; not serialized.</summary>
        [XmlIgnore]
        public string ObjectDisplayName;
        /// <summary>Number format the grid shows the value with, such as "0.00".</summary>
        public string Format;
        public string Group;
        public string ToolTipDescription;
        public bool ReadOnly;
        public bool Separtator;
        public bool Hidden;
        /// <summary>Set for parameters a controller adds to a set besides the rule's own ones.</summary>
        public bool ManualyAdded;
        /// <summary>Null unless AddKeyValue gave choices.</summary>
        public List<RuleParameterKeyValue> KeyValues;
        public RuleParameterDataSource DataSource;
        /// <summary>Assembly-qualified name of DataType, which is what gets serialized.</summary>
        public string DataTypeName;

        private Type _dataType;

        [XmlIgnore]
        public Type DataType
        {
            get
            {
                if (_dataType == null && !string.IsNullOrEmpty(DataTypeName)) SetDataType();
                return _dataType;
            }
        }

        public void SetDataType(Type type)
        {
            _dataType = type;
            DataTypeName = type?.AssemblyQualifiedName;
        }

        /// <summary>Resolves DataType again from DataTypeName, as after reading a set back.</summary>
        public void SetDataType()
        {
            _dataType = string.IsNullOrEmpty(DataTypeName) ? null : Type.GetType(DataTypeName, false);
        }

        public void AddKeyValue(string key, string value)
        {
            if (KeyValues == null) KeyValues = new List<RuleParameterKeyValue>();
            KeyValues.Add(new RuleParameterKeyValue { Key = key, Value = value });
        }

        /// <summary>
        /// Replaces the cell with a drop-down of the KeyValues choices: it shows each Value and
        /// stores the Key, starting at ValueString.
        /// </summary>
        public void SetDataSource(ref DataGridViewCell cell)
        {
            var table = RuleParameterSet.GetKeyValuesDataTable();
            foreach (var keyValue in KeyValues)
            {
                table.Rows.Add(keyValue.Key, keyValue.Value);
            }
            var comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.DataSource = table;
            comboBoxCell.ValueMember = "Id";
            comboBoxCell.DisplayMember = "Name";
            comboBoxCell.Value = ValueString;
            cell = comboBoxCell;
        }

        /// <summary>
        /// Replaces the cell with a drop-down of the data source rows (sorted by SortName): it shows
        /// DisplayName and stores ValueName.
        /// </summary>
        public void SetDataSource1(ref DataGridViewCell cell)
        {
            var comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.DataSource = DataSource.DataTable.DefaultView;
            comboBoxCell.DisplayMember = DataSource.DisplayName;
            comboBoxCell.ValueMember = DataSource.ValueName;
            cell = comboBoxCell;
        }

        /// <summary>
        /// Keeps the cell: it shows the chosen display names as read-only text, since a DataSet
        /// source is edited through the selection dialog.
        /// </summary>
        public void SetDataSource2(ref DataGridViewCell cell)
        {
            cell.Value = DataSource.ValueStrings_ToString();
            cell.ReadOnly = true;
        }

        /// <summary>
        /// The object behind a value picked from the data source, or null without a data source
        /// or a row holding that value.
        /// </summary>
        public object GetValueObject(string value)
        {
            return DataSource?.GetObjectValueByValue(value);
        }
    }
}
