using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The settings of one tool as an ordered list of rule parameters, shown and edited as a
    /// two-column grid (caption, value) and kept as XML in the application data folder. Values are
    /// text; numbers with units are kept in the document's display units and converted back to
    /// API units when read (GetLenghtValueDouble and the like).
    /// </summary>
    public class RuleParameterSet
    {
        /// <summary>Table of a DataSet source that holds the rows the user picked.</summary>
        public const string Selected_TableName = "Selected";

        public string Caption;
        /// <summary>When set, the rule parameter forms save the set under this name on OK.</summary>
        public string SerializationName;
        public int CaptionWidth;
        public int ValueWidth;
        public List<RuleParameter> RuleParameters = new List<RuleParameter>();
        public VisualisationSize VisualisationSize;
        /// <summary>Order in which the group pictures are offered.</summary>
        public List<string> PictureSort;

        [XmlIgnore]
        public RuleParameterSetResourceManager Resource;

        public List<string> GetPictureSort() => PictureSort;

        public System.Drawing.Size GetSize() => new System.Drawing.Size(VisualisationSize.Width, VisualisationSize.Height);

        /// <summary>An empty table of choices: Id (the key stored) and Name (the text shown).</summary>
        public static DataTable GetKeyValuesDataTable()
        {
            var table = new DataTable("KeyValues");
            table.Columns.Add("Id", typeof(string));
            table.Columns.Add("Name", typeof(string));
            return table;
        }

        public RuleParameter GetRuleParameter(string name) => RuleParameters?.Find(x => x.Name == name);

        #region values

        /// <summary>The value text, or null when there is no such parameter.</summary>
        public string GetValueString(string name) => GetRuleParameter(name)?.ValueString;

        /// <summary>
        /// The value read as a number in the current culture, else in the invariant one; the
        /// default when the parameter is missing or its text is no number.
        /// </summary>
        public double GetValueDouble(string name, double defaultValue = 0)
        {
            string valueText = GetValueString(name);
            if (double.TryParse(valueText, NumberStyles.Float, CultureInfo.CurrentCulture, out double value)) return value;
            if (double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return value;
            return defaultValue;
        }

        /// <summary>
        /// The value read as a number whichever of comma or point it has as decimal separator
        /// (no thousands separators); the default when missing or no number.
        /// </summary>
        public double GetValueDouble1(string name, double defaultValue)
        {
            string valueText = GetValueString(name)?.Replace(',', '.');
            return double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : defaultValue;
        }

        /// <summary>True only for a value reading "True" (any case).</summary>
        public bool GetValueBoolean(string name) => bool.TryParse(GetValueString(name), out bool value) && value;

        public int GetValueInteger(string name, int defaultValue) =>
            int.TryParse(GetValueString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;

        /// <summary>A length kept in display units, in API units; the default when missing or no number.</summary>
        public double GetLenghtValueDouble(Document doc, string name, double defaultValue) => GetApiValueDouble(doc, SpecTypeId.Length, name, defaultValue);

        /// <summary>An HVAC velocity kept in display units, in API units; the default when missing or no number.</summary>
        public double GetHVAC_VelocityValueDouble(Document doc, string name, double defaultValue) => GetApiValueDouble(doc, SpecTypeId.HvacVelocity, name, defaultValue);

        private double GetApiValueDouble(Document doc, ForgeTypeId specTypeId, string name, double defaultValue)
        {
            double value = GetValueDouble(name, double.NaN);
            if (double.IsNaN(value)) return defaultValue;
            ForgeTypeId unit = GetDisplayUnit(doc, specTypeId);
            return unit == null ? value : UnitUtils.ConvertToInternalUnits(value, unit);
        }

        private static ForgeTypeId GetDisplayUnit(Document doc, ForgeTypeId specTypeId)
        {
            ForgeTypeId unit = doc?.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId();
            return unit == null || unit.Empty() ? null : unit;
        }

        #endregion

        #region building

        /// <summary>
        /// Adds a number given in API units, kept in the document's display units for the spec and
        /// written with format (such as "0.00"; none gives the plain number).
        /// </summary>
        public RuleParameter AddRuleParameter(Document doc, string name, string caption, ForgeTypeId specTypeId, double value, string format, bool hidden, bool readOnly)
        {
            ForgeTypeId unit = GetDisplayUnit(doc, specTypeId);
            double displayValue = unit == null ? value : UnitUtils.ConvertFromInternalUnits(value, unit);
            var ruleParameter = new RuleParameter { Name = name, Caption = caption, Format = format, Hidden = hidden, ReadOnly = readOnly };
            ruleParameter.ValueString = string.IsNullOrEmpty(format) ? displayValue.ToString() : displayValue.ToString(format);
            ruleParameter.SetDataType(typeof(double));
            RuleParameters.Add(ruleParameter);
            return ruleParameter;
        }

        /// <summary>
        /// Adds a number given in API units, kept in display units and rounded to 3 decimals. The
        /// shared parameter it may stand for (isShared, guid) is not kept by the set.
        /// </summary>
        public RuleParameter AddRuleParameter(Document doc, string name, string caption, ForgeTypeId specTypeId, double value, bool editable, bool isShared, string guid)
        {
            ForgeTypeId unit = GetDisplayUnit(doc, specTypeId);
            double displayValue = unit == null ? value : UnitUtils.ConvertFromInternalUnits(value, unit);
            return AddRuleParameterDouble(name, caption, displayValue, !editable);
        }

        /// <summary>Adds a choice of one row of the table, made in a drop-down.</summary>
        public void AddRuleParameter(string name, string caption, DataTable table, string displayName, string valueName, string sortName, string objectName)
        {
            AddDataSourceParameter(DataSourceDataType.DataTable, name, caption, table, displayName, valueName, sortName, objectName);
        }

        /// <summary>Adds a choice of several rows of the table, made in the selection dialog.</summary>
        public void AddRuleParameter1(string name, string caption, DataTable table, string displayName, string valueName, string sortName, string objectName)
        {
            AddDataSourceParameter(DataSourceDataType.DataSet, name, caption, table, displayName, valueName, sortName, objectName);
        }

        private void AddDataSourceParameter(DataSourceDataType type, string name, string caption, DataTable table, string displayName, string valueName, string sortName, string objectName)
        {
            var ruleParameter = new RuleParameter { Name = name, Caption = caption };
            ruleParameter.SetDataType(typeof(string));
            ruleParameter.DataSource = new RuleParameterDataSource
            {
                DataSourceType = type,
                DataTableName = table?.TableName,
                DisplayName = displayName,
                ValueName = valueName,
                SortName = sortName,
                ObjectName = objectName
            };
            ruleParameter.DataSource.SetData(table);
            if (type == DataSourceDataType.DataSet) ruleParameter.ValueString = string.Empty;
            RuleParameters.Add(ruleParameter);
        }

        /// <summary>Adds a plain number, rounded to 3 decimals.</summary>
        public RuleParameter AddRuleParameterDouble(string name, string caption, double value, bool readOnly = false)
        {
            var ruleParameter = new RuleParameter { Name = name, Caption = caption, ReadOnly = readOnly };
            ruleParameter.ValueString = Math.Round(value, 3).ToString();
            ruleParameter.SetDataType(typeof(double));
            RuleParameters.Add(ruleParameter);
            return ruleParameter;
        }

        /// <summary>
        /// Adds a text value chosen from the Id/Name rows of source, taken in the order of its
        /// default view when useDefaultView is set (else in row order).
        /// </summary>
        public RuleParameter AddRuleParameterWithKeyValues(string name, string caption, string valueString, DataTable source, bool useDefaultView)
        {
            var ruleParameter = new RuleParameter { Name = name, Caption = caption, ValueString = valueString };
            ruleParameter.SetDataType(typeof(string));
            IEnumerable<DataRow> rows = useDefaultView ? source.DefaultView.Cast<DataRowView>().Select(x => x.Row) : source.Rows.Cast<DataRow>();
            foreach (DataRow row in rows)
            {
                ruleParameter.AddKeyValue(row["Id"].ToString(), row["Name"].ToString());
            }
            RuleParameters.Add(ruleParameter);
            return ruleParameter;
        }

        public void RemoveRuleParameter(string name) => RuleParameters.RemoveAll(x => x.Name == name);

        public void SetHidden(string name)
        {
            var ruleParameter = GetRuleParameter(name);
            if (ruleParameter != null) ruleParameter.Hidden = true;
        }

        public void SetCaption(string name, string caption)
        {
            var ruleParameter = GetRuleParameter(name);
            if (ruleParameter != null) ruleParameter.Caption = caption;
        }

        public void SetToolTip(string name, string toolTip)
        {
            var ruleParameter = GetRuleParameter(name);
            if (ruleParameter != null) ruleParameter.ToolTipDescription = toolTip;
        }

        /// <summary>
        /// Puts the named parameters first, in the given order; the others follow in their order.
        /// </summary>
        public void SetRulesOrder(List<string> names)
        {
            var ordered = names.Select(GetRuleParameter).Where(x => x != null).Distinct().ToList();
            ordered.AddRange(RuleParameters.Where(x => !ordered.Contains(x)));
            RuleParameters = ordered;
        }

        #endregion

        #region grid

        /// <summary>
        /// One row per parameter, in order: Name, Caption, Value (a bool for boolean parameters,
        /// else the text, DBNull when there is none) and RuleParameter (the parameter itself). The
        /// document is not read: values are display text already.
        /// </summary>
        public DataTable ToDataTable(Document doc = null)
        {
            var table = new DataTable("RuleParameters");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Caption", typeof(string));
            table.Columns.Add("Value", typeof(object));
            table.Columns.Add("RuleParameter", typeof(object));
            foreach (var ruleParameter in RuleParameters)
            {
                object value = ruleParameter.ValueString == null ? DBNull.Value : ruleParameter.ValueString;
                if (ruleParameter.DataType == typeof(bool)) value = bool.TryParse(ruleParameter.ValueString, out bool b) && b;
                table.Rows.Add(ruleParameter.Name, ruleParameter.Caption, value, ruleParameter);
            }
            return table;
        }

        /// <summary>
        /// Takes the values back from a table made by ToDataTable, matching rows by Name. A value
        /// picked from a drop-down data source also records the display name of its row.
        /// </summary>
        public void Refresh(DataTable data, Document doc = null)
        {
            foreach (DataRow row in data.Rows)
            {
                var ruleParameter = GetRuleParameter(row["Name"].ToString());
                if (ruleParameter == null) continue;
                ruleParameter.ValueString = row["Value"] is DBNull ? null : Convert.ToString(row["Value"]);
                var dataSource = ruleParameter.DataSource;
                if (dataSource != null && dataSource.DataSourceType == DataSourceDataType.DataTable)
                {
                    dataSource.SelectedDisplayName = dataSource.GetDisplayNameByValue(ruleParameter.ValueString) ?? dataSource.SelectedDisplayName;
                }
            }
        }

        /// <summary>Takes the values back from the control's grid; false when it shows no table.</summary>
        public bool Refresh(RuleParameterSetControl control, Document doc)
        {
            control.dataGrid.EndEdit();
            if (!(control.dataGrid.DataSource is DataTable data)) return false;
            Refresh(data, doc);
            return true;
        }

        #endregion

        #region serialization

        /// <summary>Writes the set to name (".xml" added when it has no extension) in the application data folder.</summary>
        public void Serialize(string name)
        {
            ApplicationData.SerializeXml(this, GetFileName(name, ".xml"));
        }

        /// <summary>
        /// Reads a set written by Serialize, from path or else the application data folder; null
        /// when there is no such file or it holds no set. With dataTables, each data source gets
        /// its rows again (and a drop-down value follows its display name to the rebuilt rows).
        /// </summary>
        public static RuleParameterSet Deserialize(string name, string path = null, DataSet dataTables = null, Document doc = null)
        {
            var set = Read(typeof(RuleParameterSet), GetFileName(name, ".xml"), path) as RuleParameterSet;
            set?.SetDataTables(dataTables);
            return set;
        }

        internal static string GetFileName(string name, string extension) => Path.HasExtension(name) ? name : name + extension;

        internal static object Read(Type type, string fileName, string path)
        {
            try
            {
                return ApplicationData.DeserializeXmlFromPath(type, path == null ? ApplicationData.GetFileName(fileName) : Path.Combine(path, fileName), true);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        internal void SetDataTables(DataSet dataTables)
        {
            if (dataTables == null) return;
            foreach (var ruleParameter in RuleParameters)
            {
                var dataSource = ruleParameter.DataSource;
                if (dataSource == null) continue;
                dataSource.SetData(dataTables.Tables[dataSource.DataTableName]);
                if (dataSource.DataSourceType == DataSourceDataType.DataTable)
                {
                    ruleParameter.ValueString = dataSource.GetValueByDisplayName() ?? ruleParameter.ValueString;
                }
            }
        }

        #endregion

        /// <summary>The shown values, as "Caption: Value" separated by "; ".</summary>
        public override string ToString()
        {
            return string.Join("; ", RuleParameters.Where(x => !x.Hidden && !x.Separtator).Select(x => x.Caption + ": " + x.ValueString));
        }
    }
}
