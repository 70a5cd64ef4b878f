/*
 * Drives a grid editor for rule-parameter configurations. Init binds the user control, loads the
 * configuration and builds the data sources and columns. Its restore step copies the library file
 * once when loading fails or the version differs, then it falls back to SetDefaultConfiguration.
 * Serialize reads the grid rows back into a "Data" table, where fields marked Serialize are stored
 * as XML in "_S" columns, and writes it to a file. GetFieldValue later reads one stored value by
 * key. Many members are virtual hooks with empty or null base bodies for derived controllers.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Common.RulesConfiguration
{
    public partial class RuleParameterConfigurationController
    {
        /// <summary>
        /// Returns true only when a configuration was loaded with a matching version, or supplied
        /// by SetDefaultConfiguration, and SetFieldDataSources produced a non-null DataSet. Any
        /// exception gives false.
        /// </summary>
        public bool Init(UIApplication uiApp, ConfigureRulesControl ucConfigureRules, string libraryLocation)
        {
            try
            {
                RulesControl = ucConfigureRules;
                RulesControl.Controller = this;
                // Runs after Controller is assigned, so an override can reach this controller
                // through the control.
                SetRulesControlExternalCellValidating();

                RulesControl.dgData.Rows.Clear();
                RulesControl.dgData.Columns.Clear();

                _uiApp = uiApp;
                _document = uiApp.ActiveUIDocument.Document;
                _libraryLocation = libraryLocation;

                bool restored = false;
                // Runs at most twice. If the first load is null or its version differs, the
                // library file is copied to the "_"-prefixed application-data file name and loaded
                // again; the restored flag ends the loop on the second pass. For example, a stored
                // Version 1 against Version 2 triggers one copy and one reload.
                while (true)
                {
                    RulesConfiguration = RuleParameterConfiguration.InitFromApplicationData(RulesConfigurationFileName);
                    if (restored || (RulesConfiguration != null && (Version == RulesConfiguration.Version))) break;

                    restored = true;

                    string userFileName = ApplicationData.GetFileName("_" + RulesConfigurationFileName, ApplicationData.FileExistsAction.Overwrite);
                    // If the copy throws, the outer catch makes Init return false.
                    System.IO.File.Copy(System.IO.Path.Combine(_libraryLocation, RulesConfigurationFileName), userFileName);
                }

                // A version that still differs after the restore is discarded so the default
                // configuration is used.
                if (RulesConfiguration != null && Version != RulesConfiguration.Version)
                {
                    RulesConfiguration = null;
                }

                //Restore default configuration
                if (RulesConfiguration == null)
                {
                    // The base hook returns null, so without an override Init returns false here.
                    RulesConfiguration = SetDefaultConfiguration();
                }

                if (RulesConfiguration == null)
                {
                    return false;
                }

                SetFieldDataSources();
                if (RulesConfiguration.FieldDataSources == null)
                {
                    return false;
                }

                SetFields();

                SetFieldsData();

                //Hide rule parameter set panel
                RulesControl.ruleParameterSetControlMain.Visible = false;

                return true;
            }
            catch (Exception ex)
            {

            }

            return false;
        }

        public virtual void SetFieldsData()
        {
            
        }

        public virtual void SetRulesControlExternalCellValidating()
        {
            
        }

        /// <summary>
        /// Adds one grid column per configured field by its type. A field type outside the switch
        /// adds no column, so its Hidden flag has no effect.
        /// </summary>
        public virtual void SetFields()
        {
            foreach (RuleParameterConfigurationField f in RulesConfiguration.Fields.Fields)
            {
                DataGridViewColumn newColumn = null;
                switch (f.FieldType)
                {
                    case RuleParameterConfigurationFieldType.Text:
                        newColumn = AddTextBoxColumn(f);
                        break;
                    case RuleParameterConfigurationFieldType.ComboBox:
                        newColumn = AddComboBoxColumn(f, true);
                        break;
                    case RuleParameterConfigurationFieldType.ComboBoxCell:
                        newColumn = AddComboBoxColumn(f, false);
                        break;
                    case RuleParameterConfigurationFieldType.Boolean:
                        newColumn = AddBooleanColumn(f);
                        break;

                }

                if (f.Hidden && newColumn != null)
                {
                    newColumn.Visible = false;
                }
            }
        }

        private DataGridViewColumn AddTextBoxColumn(RuleParameterConfigurationField f)
        {
            DataGridView grd = RulesControl.dgData;
            DataGridViewTextBoxColumn dg = new DataGridViewTextBoxColumn();
            dg.Name = f.Name;
            dg.HeaderText = f.Caption;
            dg.ValueType = typeof(string);

            grd.Columns.Add(dg);

            return dg;
        }

        private DataGridViewColumn AddBooleanColumn(RuleParameterConfigurationField f)
        {
            DataGridView grd = RulesControl.dgData;
            DataGridViewCheckBoxColumn dg = new DataGridViewCheckBoxColumn();
            dg.Name = f.Name;
            dg.HeaderText = f.Caption;
            dg.ValueType = typeof(bool);
            grd.Columns.Add(dg);
            return dg;
        }

        private DataGridViewColumn AddComboBoxColumn(RuleParameterConfigurationField f, bool initData)
        {
            DataGridView grd = RulesControl.dgData;
            DataGridViewComboBoxColumn dg = new DataGridViewComboBoxColumn();
            dg.Name = f.Name;
            dg.HeaderText = f.Caption;

            // The lookup table must be named after the field and have an "Id" column; otherwise
            // this throws out of SetFields.
            DataTable dt = RulesConfiguration.FieldDataSources.Tables[f.Name];

            dg.ValueType = dt.Columns["Id"].DataType;

            // With initData, the whole column is bound to the table, storing Id and showing Name.
            // Without it, no data source is bound at column level.
            if (initData)
            {
                dg.DataSource = dt.DefaultView;
                dg.ValueMember = "Id";
                dg.DisplayMember = "Name";
            }

            grd.Columns.Add(dg);
            return dg;
        }

        public virtual void SetFieldDataSources()
        {
            RulesConfiguration.FieldDataSources = new DataSet();
        }

        /// <summary>
        /// Builds an empty table with an int "Id" and a string "Name" column, the shape
        /// AddComboBoxColumn reads.
        /// </summary>
        public DataTable GetDataTableStructureInt(string tableName)
        {
            DataTable dt = new DataTable(tableName);
            dt.Columns.Add(new DataColumn("Id", typeof(int)));
            dt.Columns.Add("Name");
            return dt;
        }

        public virtual RuleParameterConfiguration SetDefaultConfiguration()
        {
            return null;
        }

        /// <summary>
        /// Hides the rule-parameter set panel whenever the selection changes.
        /// </summary>
        public virtual void SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                RulesControl.ruleParameterSetControlMain.Visible = false;
            }
            catch (Exception ex)
            {

            }
        }

        public virtual void CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        /// <summary>
        /// Writes only when every grid row converts. A row with an empty cell leaves the target
        /// file untouched. A null fileName saves to application data under the "_"-prefixed name.
        /// </summary>
        public virtual void Serialize(DataGridView dgData, string fileName = null)
        {
            try
            {
                RuleParameterConfiguration rificonFrameDefinition = new RuleParameterConfiguration();
                rificonFrameDefinition.Version = Version;
                rificonFrameDefinition.Fields = RulesConfiguration.Fields;

                rificonFrameDefinition.Data = new DataSet(Data_FieldName);

                DataTable data = new DataTable(Data_FieldName);
                rificonFrameDefinition.Data.Tables.Add(data);

                SetDataFields(ref data, dgData);

                bool ok = true;
                for (int i = 0; i <= dgData.Rows.Count - 1; i++)
                {
                    DataGridViewRow row = dgData.Rows[i];
                    // The new-row placeholder is the grid's last row, so stopping here skips only
                    // that row.
                    if (row.IsNewRow) break;
                    if (!AddRow(row, data))
                    {
                        ok = false;
                        break;
                    }
                }

                if (ok)
                {
                    if (fileName == null)
                    {
                        ApplicationData.SerializeXml(rificonFrameDefinition, "_" + RulesConfigurationFileName);
                    }
                    else
                    {
                        Serializer.SerializeXml(rificonFrameDefinition, fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false at the first null or DBNull cell, after making it the only selected cell.
        /// A field with Serialize set is stored as XML under its name plus the postfix; for
        /// example, a field "Rule" goes to "Rule_S". The row is added only after all cells pass.
        /// </summary>
        public virtual bool AddRow(DataGridViewRow row, DataTable dt)
        {
            try
            {
                DataRow dtRow = dt.NewRow();

                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.Value == null || cell.Value is DBNull)
                    {
                        foreach (DataGridViewCell selectedCell in cell.DataGridView.SelectedCells)
                        {
                            selectedCell.Selected = false;
                        }

                        cell.Selected = true;

                        return false;
                    }

                    if (RulesConfiguration.Fields.GetField(cell.OwningColumn.Name).Serialize)
                    {
                        string val = Serializer.SerializeXml(cell.Value);
                        dtRow[cell.OwningColumn.Name + Serialize_Postfix] = val;
                    }
                    else
                    {
                        dtRow[cell.OwningColumn.Name] = cell.Value;
                    }
                }

                dt.Rows.Add(dtRow);

                return true;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Serialized fields get an untyped column with the postfix; other fields take the grid
        /// column's ValueType. A field that fails, such as a duplicate name or a missing grid
        /// column, is skipped.
        /// </summary>
        public virtual void SetDataFields(ref DataTable dt, DataGridView dgData)
        {
            try
            {
                foreach (RuleParameterConfigurationField field in RulesConfiguration.Fields.Fields)
                {
                    try
                    {
                        if (field.Serialize)
                        {
                            dt.Columns.Add(field.Name + Serialize_Postfix);
                        }
                        else
                        {
                            dt.Columns.Add(field.Name, dgData.Columns[field.Name].ValueType);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        public virtual void RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {

        }

        /// <summary>
        /// Reloads from application data with no version check, restore or default fallback.
        /// </summary>
        public virtual void InitRuleParameterConfiguration()
        {
            RulesConfiguration = RuleParameterConfiguration.InitFromApplicationData(RulesConfigurationFileName);
        }

        /// <summary>
        /// Scans the first data table in order and uses the first row whose key field text equals
        /// key. Serialized fields are passed through DeserializeValue, which returns null in the
        /// base class. No match or any error also gives null.
        /// </summary>
        public object GetFieldValue(string key, string fieldName)
        {
            try
            {
                RuleParameterConfigurationField field = RulesConfiguration.Fields.GetField(fieldName);

                foreach (DataRow row in RulesConfiguration.Data.Tables[0].Rows)
                {
                    if (row[RulesConfiguration.Fields.KeyFieldName].ToString() == key)
                    {
                        if (field.Serialize)
                        {
                            var strVal = row[fieldName + Serialize_Postfix].ToString();
                            return DeserializeValue(fieldName, strVal);
                        }
                        else
                        {
                            return row[fieldName];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Hook for turning a "_S" XML string back into a value; the base class returns null.
        /// </summary>
        public virtual object DeserializeValue(string fieldName, string val)
        {
            return null;
        }
    }
}
