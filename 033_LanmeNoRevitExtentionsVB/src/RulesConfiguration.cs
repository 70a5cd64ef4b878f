/*
 * Loads, edits, saves and converts the rule set that drives inserting elements by category. init
 * reads the XML, falling back to the library default copied into application data, and stores the
 * UI application and library location; SetDataSource needs both to build its lookup tables and
 * unit-converted grid rows. Grid cells are added in the same order as the columns, and InitItem
 * reads them back by column name into item fields of the same name, turning lengths back into API
 * units. Serialize checks every row before it writes anything, and GetRulearameterSetFromRule
 * turns one item into display-ready rule parameters.
 */
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Serializations;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Common.StorageClasses;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LanmeNo.Revit.UnitUtilities;
using Ac.Mui;
using RulesConfigurationItem = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem;
using LayoutRule = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule;
using LayoutDirection = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection;
using DistributionBy = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy;
using DistributionOn = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn;
using HostType = LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType;
using Justification = LanmeNo.Revit.Extentions.InsertElements.InsertElements.Justification;
using SEExtensionOption = LanmeNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption;
using ElementInserRulesType = LanmeNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRulesType;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class RulesConfiguration
    {
        /// <summary>
        /// The loaded rules. When this is null, SetDataSource adds no rows and ToDataTable returns
        /// an empty table with the full column layout.
        /// </summary>
        public List<RulesConfigurationItem> Items;

        /// <summary>
        /// Lookup tables for the combo columns, each with an int Id and a display Name.
        /// SetDataSource fills them, and AddRow, SetDefaultValues and the category sort read them,
        /// so they stay null until SetDataSource has run.
        /// </summary>
        private DataTable dtRelatedCategories;
        private DataTable dtInsertFamilyType;
        private DataTable dtRules;
        private DataTable dtSEExtensionOptions;
        private DataTable dtDistributionBys;
        private DataTable dtDistributionOns;
        private DataTable dtLayoutDirections;
        private DataTable dtLayoutRules;
        private DataTable dtJustifications;

        /// <summary>
        /// _uiApp supplies the active document used for every unit conversion, and _libraryLocation
        /// is where the category list and the rule types are read from. init sets both.
        /// </summary>
        private UIApplication _uiApp;
        private string _libraryLocation;

        public RulesConfiguration()
        {

        }

        /// <summary>
        /// Returns a configuration that is ready for SetDataSource, or null. With no file name it
        /// reads the application-data copy, falling back to the library default. Any exception
        /// along the way also gives null.
        /// </summary>
        internal static RulesConfiguration init(UIApplication uiApp, string libraryLocation, string fileName = null)
        {
            try
            {
                RulesConfiguration deserialize = null;
                if (fileName == null)
                {
                    deserialize = DeserializeWithDefaultCheck(libraryLocation);
                }
                else
                {

                    // An explicit file gets no fallback: if it can't be read, the result is null
                    // rather than an empty configuration.
                    deserialize = RulesConfiguration.Deserialize(fileName);
                    if (deserialize == null) return null;
                }

                // Only the default path reaches this point with null; an empty configuration lets
                // the grid still be shown with no rows.
                if (deserialize == null) deserialize = new RulesConfiguration();
                deserialize.SetCommandData(uiApp);
                deserialize._libraryLocation = libraryLocation;
                return deserialize;
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Unit conversion in this class always goes through this application's active UI document,
        /// so one must be open when rows are built or read.
        /// </summary>
        internal void SetCommandData(UIApplication uiApp)
        {
            this._uiApp = uiApp;
        }

        /// <summary>
        /// Sets the datagridview datasource with the Rules Configuration
        /// </summary>
        /// <param name="dataGridView"></param>
        public void SetDataSource(ref DataGridView dataGridView)
        {

            // These tables must be filled before any AddRow. Each combo cell binds to its table,
            // and the category sort looks up names in dtRelatedCategories.
            dtRelatedCategories = GetRelatedCategories();
            dtInsertFamilyType = FamilyInstanceHost.GetHostTypes();
            dtRules = Rule.GetElementInserRulesTypes(_libraryLocation);
            dtSEExtensionOptions = GetSEExtensionOptions();
            dtDistributionBys = GetDistributionBys();
            dtDistributionOns = GetDistributionOns();
            dtLayoutDirections = GetLayoutDirections();
            dtLayoutRules = GetLayoutRules();
            dtJustifications = GetJustifications();


            // Columns are added in the exact order in which AddRow adds cells, because AddRow
            // places cells by position. The column names also match the item field names that
            // InitItem looks up.
            this.AddTextBoxColumn(ref dataGridView, "RuleUID", "Rule UID", typeof(Guid), -10);

            this.AddTextBoxColumn(ref dataGridView, "RuleName", Localization.GetString("labelRuleName"), typeof(string), 400);

            this.AddComboBoxColumn(ref dataGridView, "RelatedCategory", Localization.GetString("labelRelatedCategory"), typeof(int));
            this.AddComboBoxColumn(ref dataGridView, "InsertFamilyType", Localization.GetString("labelInsertFamilyType"), typeof(int));
            this.AddComboBoxColumn(ref dataGridView, "Rule", Localization.GetString("labelFunctionName"), typeof(int), 200);
            this.AddTextBoxColumn(ref dataGridView, "Elevation", Localization.GetString("labelElevation"), typeof(double), 75);
            this.AddTextBoxColumn(ref dataGridView, "Offset", Localization.GetString("labelSideOffset"), typeof(double), 75);
            this.AddTextBoxColumn(ref dataGridView, "SEExtension", Localization.GetString("labelSEExtension"), typeof(double));
            this.AddComboBoxColumn(ref dataGridView, "SEExtensionOption", Localization.GetString("labelSEExtensionOption"), typeof(int));
            this.AddComboBoxColumn(ref dataGridView, "DistributionBy", Localization.GetString("labelDistributionBy"), typeof(int));
            this.AddComboBoxColumn(ref dataGridView, "DistributionOn", Localization.GetString("labelDistributionOn"), typeof(int));
            this.AddComboBoxColumn(ref dataGridView, "LayoutDirection", Localization.GetString("labelLayoutDirection"), typeof(int));
            this.AddComboBoxColumn(ref dataGridView, "LayoutRule", Localization.GetString("labelLayoutRule"), typeof(int));
            this.AddTextBoxColumn(ref dataGridView, "LayoutRuleValue", Localization.GetString("labelLayoutValue"), typeof(double));
            this.AddComboBoxColumn(ref dataGridView, "Justification", Localization.GetString("labelJustification"), typeof(int));
            this.AddCheckBoxColumn(ref dataGridView, "Group", Localization.GetString("labelGroup"), 50);

            try
            {
                if (Items != null)
                {
                    // ToDataTable(true) adds the category display name, so rows are ordered by the
                    // name shown rather than by the stored Id. The item object itself is carried
                    // in ElementObject.
                    DataTable dt = ToDataTable(true);
                    dt.DefaultView.Sort = "RelatedCategorySort";
                    foreach (DataRowView row in dt.DefaultView)
                    {
                        RulesConfigurationItem item = (RulesConfigurationItem)row["ElementObject"];
                        AddRow(dataGridView, item);
                    }
                }

                // Column widths are then fitted to their text. An exception while adding rows
                // skips this step but keeps the rows added so far.
                MyGUI.SetDataGridViewColumnsWidthByText(ref dataGridView);
            }
            catch (Exception ex)
            {
            }
            try
            {
                // RuleUID stays in the grid so InitItem can read it back, but the user can neither
                // see nor edit it.
                dataGridView.Columns["RuleUID"].Visible = false;
                dataGridView.Columns["RuleUID"].ReadOnly = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The copy goes from grid to item (API units) and back to a new row (display units). It
        /// gets a fresh Guid so the two rules don't share a RuleUID.
        /// </summary>
        internal void CopyRow(DataGridViewRow row)
        {
            RulesConfigurationItem item = this.InitItem(ref row);
            item.RuleUID = Guid.NewGuid();
            int rowIndex = AddRow(row.DataGridView, item);
            // A failed AddRow returns -1. Only a new row at an index above 0 gets focus, on column
            // 1, which is RuleName.
            if (rowIndex > 0)
                row.DataGridView.CurrentCell = row.DataGridView[1, rowIndex];

        }
        /// <summary>
        /// Builds one row with its cells in column order, converting stored API lengths to display
        /// units. Returns the new row index, or -1 if anything throws.
        /// </summary>
        private int AddRow(DataGridView dataGridView, RulesConfigurationItem item)
        {
            try
            {

                DataGridViewRow row = new DataGridViewRow();
                SetDataGridViewTextBoxCell(ref row, item.RuleUID);
                SetDataGridViewTextBoxCell(ref row, item.RuleName);
                SetDataGridViewComboBoxCell(ref row, item.RelatedCategory, dtRelatedCategories);
                SetDataGridViewComboBoxCell(ref row, item.InsertFamilyType, dtInsertFamilyType);
                SetDataGridViewComboBoxCell(ref row, item.Rule, dtRules);
                SetDataGridViewTextBoxCell(ref row, item.Elevation, SpecTypeId.Length);
                SetDataGridViewTextBoxCell(ref row, item.Offset, SpecTypeId.Length);
                SetDataGridViewTextBoxCell(ref row, item.SEExtension, SpecTypeId.Length);
                SetDataGridViewComboBoxCell(ref row, item.SEExtensionOption, dtSEExtensionOptions);
                SetDataGridViewComboBoxCell(ref row, item.DistributionBy, dtDistributionBys);
                SetDataGridViewComboBoxCell(ref row, item.DistributionOn, dtDistributionOns);
                SetDataGridViewComboBoxCell(ref row, item.LayoutDirection, dtLayoutDirections);
                SetDataGridViewComboBoxCell(ref row, item.LayoutRule, dtLayoutRules);
                // Under FixedDistance the value is a length and is converted. Under Fixed and
                // MaximumSpacing it is a plain number and is shown as stored.
                switch (item.LayoutRule)
                {

                    case LayoutRule.FixedDistance:
                        SetDataGridViewTextBoxCell(ref row, item.LayoutRuleValue, SpecTypeId.Length);
                        break;

                    case LayoutRule.Fixed:
                    case LayoutRule.MaximumSpacing:
                        SetDataGridViewTextBoxCell(ref row, item.LayoutRuleValue);
                        break;

                }
                SetDataGridViewComboBoxCell(ref row, item.Justification, dtJustifications);
                SetDataGridViewCheckBoxCell(ref row, item.Group);
                int rowIndex = dataGridView.Rows.Add(row);
                // This runs after Rows.Add because it finds cells by column name, and that lookup
                // only works once the row belongs to the grid.
                this.SetDistributionBy(ref row);
                return rowIndex;
            }
            catch (Exception ex)
            {
            }
            return -1;
        }

        /// <summary>
        /// Each cell gets its own DataView over the shared table, sorted by Name. A RowFilter set
        /// on one cell's view (see SetDistributionBy) therefore narrows only that cell's list. The
        /// value is converted to int to match the int Id column, so an enum such as LayoutRule is
        /// stored as its number.
        /// </summary>
        private void SetDataGridViewComboBoxCell(ref DataGridViewRow row, object value, DataTable source)
        {
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            cell.DataSource = new DataView(source, "", "Name", DataViewRowState.CurrentRows);
            cell.DisplayMember = "Name";
            cell.ValueMember = "Id";
            cell.Value = Convert.ToInt32(value);
            row.Cells.Add(cell);
        }
        /// <summary>
        /// Same binding as above, for sources whose Id values are matched as strings.
        /// </summary>
        private void SetDataGridViewComboBoxCellString(ref DataGridViewRow row, object value, DataTable source)
        {
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            cell.DataSource = new DataView(source, "", "Name", DataViewRowState.CurrentRows);
            cell.DisplayMember = "Name";
            cell.ValueMember = "Id";
            cell.Value = Convert.ToString(value);
            row.Cells.Add(cell);
        }
        /// <summary>
        /// Converts an API-unit value into the active document's display units and rounds it to 3
        /// decimals, so 1.23456 becomes 1.235.
        /// </summary>
        private void SetDataGridViewTextBoxCell(ref DataGridViewRow row, object value, ForgeTypeId unitType)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = Math.Round(MyUnit.CovertFromAPI(_uiApp.ActiveUIDocument.Document, unitType, Convert.ToDouble(value)), 3);
            row.Cells.Add(cell);
        }
        private void SetDataGridViewTextBoxCell(ref DataGridViewRow row, object value)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = value;
            row.Cells.Add(cell);

        }
        private void SetDataGridViewCheckBoxCell(ref DataGridViewRow row, bool value)
        {
            DataGridViewCheckBoxCell cell = new DataGridViewCheckBoxCell();
            cell.Value = value;
            row.Cells.Add(cell);
        }
        /// <summary>
        /// Rebinds a combo cell to another view and keeps its value. The value is saved, and the
        /// cell is left empty while its list is swapped, then the saved value is put back. Any
        /// failure, such as a cell that isn't a combo, is swallowed and the cell is left as it is.
        /// </summary>
        private void SetCellDataSource(ref DataGridViewCell cell, DataView dv)
        {
            try
            {
                DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)cell;
                object value = cell.Value;
                comboBoxCell.Value = null;
                comboBoxCell.DataSource = null;
                comboBoxCell.DataSource = dv;
                comboBoxCell.DisplayMember = "Name";
                comboBoxCell.ValueMember = "Id";
                comboBoxCell.Value = value;
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// In all three column helpers, a width of 0 or less (the default is -10) keeps the grid's
        /// default width.
        /// </summary>
        private void AddCheckBoxColumn(ref DataGridView dataGridView, string name, string headerText, int width = -10)
        {
            DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            if (width > 0)
                column.Width = width;

            dataGridView.Columns.Add(column);
        }
        private void AddTextBoxColumn(ref DataGridView dataGridView, string name, string headerText, Type valueType, int width = -10)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.ValueType = valueType;
            if (width > 0)
                column.Width = width;

            dataGridView.Columns.Add(column);
        }
        private void AddComboBoxColumn(ref DataGridView dataGridView, string name, string headerText, Type valueType, int width = -10)
        {
            DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.ValueType = valueType;
            if (width > 0)
                column.Width = width;

            dataGridView.Columns.Add(column);
        }
        /// <summary>
        /// Reads the rules from the application-data copy of _RulesConfiguration.xml. The library's
        /// RulesConfiguration.xml is the source for creating or replacing that copy. Returns null
        /// when no library file exists or when two attempts fail.
        /// </summary>
        public static RulesConfiguration DeserializeWithDefaultCheck(string CoreLIBRARY_LOCATION)
        {
            try
            {

                int count = 0;
                while (true)
                {
                    RulesConfiguration deserialize = null;
                    // When no application-data copy exists, the library file is copied there
                    // first. If there is no library file either, the result is null.
                    if (!File.Exists(ApplicationData.GetFileName("_RulesConfiguration.xml", false)))
                    {
                        string fileName = System.IO.Path.Combine(CoreLIBRARY_LOCATION, "RulesConfiguration.xml");
                        if (!File.Exists(fileName)) return null;

                        string appData = ApplicationData.GetFileName("_RulesConfiguration.xml", true);

                        File.Copy(fileName, appData);

                    }
                    try
                    {
                        deserialize = (RulesConfiguration)ApplicationData.DeserializeXml(typeof(RulesConfiguration), "_RulesConfiguration.xml");
                        // A copy that reads as null or has no items is treated as unusable. It is
                        // replaced with the library default, which is then read again.
                        if (deserialize == null || deserialize.Items == null || deserialize.Items.Count == 0)
                        {
                            ApplicationData.GetFileName("_RulesConfiguration.xml", true);
                            string fileName = System.IO.Path.Combine(CoreLIBRARY_LOCATION, "RulesConfiguration.xml");
                            if (!File.Exists(fileName)) return null;

                            string appData = ApplicationData.GetFileName("_RulesConfiguration.xml", true);

                            File.Copy(fileName, appData);

                            deserialize = (RulesConfiguration)ApplicationData.DeserializeXml(typeof(RulesConfiguration), "_RulesConfiguration.xml");
                        }

                        return deserialize;
                    }
                    catch (Exception ex)
                    {
                        // The loop runs at most twice. The first exception increments count and
                        // repeats the whole sequence; a second exception returns whatever
                        // deserialize holds at that point.
                        if (count > 0)
                        {
                            return deserialize;
                        }
                        else
                        {
                            ApplicationData.GetFileName("_RulesConfiguration.xml", true);
                            count++;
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
        /// Reads any given XML file as a configuration. Any failure gives null.
        /// </summary>
        public static RulesConfiguration Deserialize(string fileName)
        {
            RulesConfiguration deserialize = null;
            try
            {
                deserialize = (RulesConfiguration)LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(typeof(RulesConfiguration), fileName);
                return deserialize;
            }
            catch (Exception ex)
            {
            }
            return deserialize;
        }
        /// <summary>
        /// Rebuilds a fresh configuration from the grid and writes it out. this.Items is not
        /// changed.
        /// </summary>
        internal void Serialize(DataGridView dgData, string fileName = null)
        {
            RulesConfiguration rc = new RulesConfiguration();
            rc.Items = new List<RulesConfigurationItem>();
            bool allCellsOK = true;
            for (int i = 0; i <= dgData.Rows.Count - 1; i++)
            {
                DataGridViewRow row = dgData.Rows[i];
                // The grid's placeholder row for new entries ends the scan.
                if (row.IsNewRow) { break; }
                // One incomplete row stops the whole save, so nothing is written. CheckRow has
                // already selected the empty cell for the user.
                if (!CheckRow(row))
                {
                    allCellsOK = false;
                    break;
                }

                RulesConfigurationItem item = this.InitItem(ref row);
                rc.Items.Add(item);
            }
            if (allCellsOK)
            {
                // Without a file name, the rules go to the application-data copy that
                // DeserializeWithDefaultCheck reads.
                if (fileName == null)
                {
                    ApplicationData.SerializeXml(rc, "_RulesConfiguration.xml");
                }
                else
                {
                    Serializer.SerializeXml(rc, fileName);
                }

            }

        }
        /// <summary>
        /// Reverses AddRow. For each public field of the item, it reads the cell in the column that
        /// has the field's name. Each field is set inside its own try, so a missing column or an
        /// unfitting value leaves only that field at its default.
        /// </summary>
        private RulesConfigurationItem InitItem(ref DataGridViewRow row)
        {
            RulesConfigurationItem item = new RulesConfigurationItem();
            FieldInfo[] fields = item.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                try
                {
                    if (field.IsPublic)
                    {
                        if (field.FieldType == typeof(double))
                        {
                            // Length fields are converted from display units back to API units,
                            // the inverse of SetDataGridViewTextBoxCell. Any other double field
                            // keeps its default.
                            switch (field.Name)
                            {
                                case "Elevation":
                                case "Offset":
                                case "SEExtension":
                                    {
                                        double value = Convert.ToDouble(row.Cells[field.Name].Value).Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                                        field.SetValue(item, value);
                                        break;
                                    }
                                case "LayoutRuleValue":
                                    {
                                        // A Fixed or MaximumSpacing value is a plain number and is
                                        // copied unchanged. Any other layout rule treats the value
                                        // as a length.
                                        if (item.LayoutRule == LayoutRule.Fixed || item.LayoutRule == LayoutRule.MaximumSpacing)
                                        {
                                            field.SetValue(item, row.Cells[field.Name].Value);
                                        }
                                        else //by distance
                                        {
                                            double value = Convert.ToDouble(row.Cells[field.Name].Value).Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                                            field.SetValue(item, value);
                                        }
                                        break;
                                    }

                                default:
                                    {
                                        break;
                                    }
                            }


                        }
                        else
                        {
                            // Every field that isn't a double takes the cell value as it is.
                            field.SetValue(item, row.Cells[field.Name].Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return item;
        }
        /// <summary>
        /// Rejects the row if any cell, hidden ones included, is null or DBNull. The first such
        /// cell becomes the only selected cell.
        /// </summary>
        public bool CheckRow(DataGridViewRow row)
        {
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Value == null || cell.Value is DBNull)
                {
                    foreach (DataGridViewCell cell2 in cell.DataGridView.SelectedCells)
                    {
                        cell2.Selected = false;
                    }
                    cell.Selected = true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the not assigned value cell with the defaults values.
        /// </summary>
        /// <param name="row"></param>
        public void SetDefaultValues(ref DataGridViewRow row)
        {
            foreach (DataGridViewCell cell in row.Cells)
            {

                // Only cells that are still null are filled: doubles get 0, bools get false and
                // Guid cells get a new Guid.
                if (cell.Value == null)
                {
                    if (cell.ValueType == typeof(double))
                    {
                        cell.Value = 0.0;
                    }
                    else if (cell.ValueType == typeof(bool))
                    {
                        cell.Value = false;
                    }
                    else if (cell.ValueType == typeof(Guid))
                    {
                        cell.Value = Guid.NewGuid();
                    }
                    else if (cell is DataGridViewComboBoxCell)
                    {
                        DataGridViewComboBoxCell c = (DataGridViewComboBoxCell)cell;
                        // Combo cells are bound to their table's DefaultView (DistributionOn to a
                        // view of its own) and set to the Id of its first row. RelatedCategory's
                        // view is sorted by Name, so the alphabetically first category is chosen.
                        // The tables built in this class otherwise give their first added entry,
                        // for example Clockwise for LayoutDirection.
                        switch (row.DataGridView.Columns[cell.ColumnIndex].Name)
                        {
                            case "RelatedCategory":
                                {
                                    c.DataSource = dtRelatedCategories.DefaultView;
                                    break;
                                }
                            case "SEExtensionOption":
                                {
                                    c.DataSource = dtSEExtensionOptions.DefaultView;
                                    break;
                                }
                            case "DistributionBy":
                                {
                                    c.DataSource = dtDistributionBys.DefaultView;
                                    break;
                                }
                            case "DistributionOn":
                                {
                                    c.DataSource = new DataView(dtDistributionOns);
                                    break;
                                }
                            case "InsertFamilyType":
                                {
                                    c.DataSource = dtInsertFamilyType.DefaultView;
                                    break;
                                }
                            case "Justification":
                                {
                                    c.DataSource = dtJustifications.DefaultView;
                                    break;
                                }
                            case "LayoutDirection":
                                {
                                    c.DataSource = dtLayoutDirections.DefaultView;
                                    break;
                                }
                            case "LayoutRule":
                                {
                                    c.DataSource = dtLayoutRules.DefaultView;
                                    break;
                                }
                            case "Rule":
                                {
                                    c.DataSource = dtRules.DefaultView;
                                    break;
                                }
                        }
                        cell.Value = ((DataView)c.DataSource)[0]["Id"];
                        c.ValueMember = "Id";
                        c.DisplayMember = "Name";
                    }
                }
            }
            // This runs last so that the DistributionOn list follows the DistributionBy value just
            // chosen.
            SetDistributionBy(ref row);
        }

        /// <summary>
        /// Each of these static tables maps an enum value, kept in the int Id column, to a
        /// localized Name. Because they are static, GetRulearameterSetFromRule can build fresh
        /// copies without an instance.
        /// </summary>
        public static DataTable GetLayoutDirections()
        {
            DataTable dt = new DataTable("LayoutDirections");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            dt.Rows.Add(new object[] { LayoutDirection.Clockwise, Localization.GetString("labelClockwise") });
            dt.Rows.Add(new object[] { LayoutDirection.Counterclockwise, Localization.GetString("labelCounterclockwise") });

            return dt;
        }
        public static DataTable GetJustifications()
        {
            DataTable dt = new DataTable("Justifications");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            dt.Rows.Add(new object[] { Justification.Start, Localization.GetString("labelStart") });
            dt.Rows.Add(new object[] { Justification.Center, Localization.GetString("labelCenter") });
            dt.Rows.Add(new object[] { Justification.End, Localization.GetString("labelEnd") });
            dt.Rows.Add(new object[] { Justification.StartEnd, Localization.GetString("labelStartEnd") });

            return dt;
        }
        public static DataTable GetLayoutRules()
        {
            DataTable dt = new DataTable("LayoutRules");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            dt.Rows.Add(new object[] { LayoutRule.FixedDistance, Localization.GetString("labelFixedDistance") });
            dt.Rows.Add(new object[] { LayoutRule.Fixed, Localization.GetString("labelFixedNumber") });

            return dt;
        }
        public static DataTable GetDistributionOns()
        {
            DataTable dt = new DataTable("DistributionOns");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            dt.Rows.Add(new object[] { DistributionOn.XAxis, Localization.GetString("labelXAxis") });
            dt.Rows.Add(new object[] { DistributionOn.YAxis, Localization.GetString("labelYAxis") });
            dt.Rows.Add(new object[] { DistributionOn.ZAxis, Localization.GetString("labelZAxis") });
            dt.Rows.Add(new object[] { DistributionOn.XYPlane, Localization.GetString("labelXYPlan") });
            dt.Rows.Add(new object[] { DistributionOn.XZPlane, Localization.GetString("labelXZPlan") });
            dt.Rows.Add(new object[] { DistributionOn.YZPlane, Localization.GetString("labelYZPlan") });


            return dt;
        }
        public static DataTable GetDistributionBys()
        {
            DataTable dt = new DataTable("DistributionBys");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            dt.Rows.Add(new object[] { DistributionBy.Line, Localization.GetString("labelLine") });
            dt.Rows.Add(new object[] { DistributionBy.Perimeter, Localization.GetString("labelPerimeter") });
            dt.Rows.Add(new object[] { DistributionBy.Point, Localization.GetString("labelPoint") });

            return dt;
        }
        /// <summary>
        /// BothEnds reuses the same label as Justification.StartEnd.
        /// </summary>
        public static DataTable GetSEExtensionOptions()
        {
            DataTable dt = new DataTable("SEExtensionOptions");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            dt.Rows.Add(new object[] { SEExtensionOption.None, Localization.GetString("globalCaptionNone") });
            dt.Rows.Add(new object[] { SEExtensionOption.BothEnds, Localization.GetString("labelStartEnd") });
            dt.Rows.Add(new object[] { SEExtensionOption.Start, Localization.GetString("labelStart") });
            dt.Rows.Add(new object[] { SEExtensionOption.End, Localization.GetString("labelEnd") });

            return dt;
        }
        /// <summary>
        /// Categories come from the category list in the library location. When none is returned,
        /// the built-in list below is used. The view is sorted by Name, which SetDefaultValues
        /// relies on when it picks a default.
        /// </summary>
        private DataTable GetRelatedCategories()
        {
            DataTable dt = new DataTable("RelatedCategories");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");
            CategoryList cl = Extentions.InsertElements.InsertElements.InsertElementsControler.GetCategoryList(_libraryLocation);
            if (cl != null)
            {
                foreach (BuiltInCategory item in cl.Categories)
                {
                    AddRelatedCategory(ref dt, item);
                }
            }
            else
            {
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Areas);
                AddRelatedCategory(ref dt, (BuiltInCategory)(-2005301));
                AddRelatedCategory(ref dt, BuiltInCategory.OST_CableTray);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_CableTrayFitting);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Casework);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Ceilings);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Columns);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Conduit);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_ConduitFitting);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_CommunicationDevices);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_CurtainWallPanels);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_CurtainWallMullions);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_DataDevices);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Doors);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_DuctAccessory);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_DuctFitting);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_DuctCurves);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_ElectricalEquipment);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_ElectricalFixtures);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Entourage);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_FireAlarmDevices);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_FlexDuctCurves);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_FlexPipeCurves);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Floors);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Furniture);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_FurnitureSystems);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_GenericModel);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_HVAC_Zones);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_LightingDevices);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_LightingFixtures);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Lines);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_MechanicalEquipment);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_PipeAccessory);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_PipeFitting);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_PipeCurves);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_PlumbingFixtures);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Roofs);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Rooms);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_MEPSpaces);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_SecurityDevices);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_SpecialityEquipment);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Sprinklers);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralFramingSystem);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralColumns);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_StructConnections);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralFoundation);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralFraming);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralStiffener);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralTruss);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_TelephoneDevices);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Walls);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Windows);
                AddRelatedCategory(ref dt, BuiltInCategory.OST_Wire);
            }
            dt.DefaultView.Sort = "Name";
            return dt;
        }

        /// <summary>
        /// Id is the category's enum number and Name is its enum identifier text, for example
        /// OST_Walls.
        /// </summary>
        private void AddRelatedCategory(ref DataTable dt, BuiltInCategory cat)
        {
            dt.Rows.Add(new object[] { cat, cat.ToString() });
        }
        /// <summary>
        /// Appends to dataTable the RuleUID, RuleName and item of every rule that matches the
        /// category and insert family type, narrowed to the symbol's rule types when these are
        /// given. It also writes the translated host type name into dataRow.
        /// </summary>
        internal void SetDefault(int relatedCategoryId, int insertFamilyType, DataRow dataRow, HostType hostType
            , ref DataTable dataTable, Category category = null, Element sampleElement = null, DataGridView dgElements = null, FamilySymbolsData symbolData = null)
        {
            dataRow["HostType"] = ElementInserRules.TranslateHostTypeName(hostType);

            // dgElements must be supplied, because it is read without a check. Its first row's
            // element replaces sampleElement.
            if (dgElements.Rows.Count > 0)
            {
                sampleElement = (Element)dgElements.Rows[0].Cells["ElementObject"].Value;
            }
            // ToDataTable(false) skips the sort column, so this works even before
            // dtRelatedCategories has been filled.
            DataTable dt = ToDataTable(false);
            // For category Id 5, family type 2 and rule types 3 and 7, the filter becomes
            // "RelatedCategory=5 AND InsertFamilyType=2 AND Rule IN(3,7)". Each type is appended
            // with a comma, and Substring then drops the last comma.
            string filter = "RelatedCategory=" + relatedCategoryId + " AND InsertFamilyType=" + insertFamilyType;
            string outputString;

            try
            {
                if (symbolData != null)
                {
                    if (symbolData.RuleTypes != null && symbolData.RuleTypes.Count > 0)
                    {
                        outputString = " AND Rule IN(";
                        foreach (ElementInserRulesType rt in symbolData.RuleTypes)
                        {
                            outputString = outputString + ((int)rt).ToString() + ",";
                        }
                        outputString = outputString.Substring(0, outputString.Length - 1);
                        outputString += ")";
                        filter += outputString;
                    }

                }
            }
            catch (Exception ex)
            {
            }
            DataView dv = new DataView(dt, filter, "", DataViewRowState.CurrentRows);

            foreach (DataRowView row in dv)
            {
                dataTable.Rows.Add(new object[] { row["RuleUID"], row["RuleName"], row["ElementObject"] });
            }
        }

        /// <summary>
        /// Converts the content of the datagrid view to a datatable.
        /// </summary>
        /// <returns></returns>
        internal DataTable ToDataTable(DataGridView dgData)
        {

            DataTable dt = new DataTable("RulesConfiguration");
            // __RowIndex keeps each row's grid index alongside its values.
            dt.Columns.Add("__RowIndex", typeof(int));

            foreach (DataGridViewColumn col in dgData.Columns)
            {
                DataColumn dataColumn = new DataColumn();
                dataColumn.ColumnName = col.Name;
                dt.Columns.Add(dataColumn);
            }
            // This covers every grid row, including the placeholder new row when the grid shows
            // one.
            foreach (DataGridViewRow row in dgData.Rows)
            {
                DataRow dr = dt.NewRow();
                dr["__RowIndex"] = row.Index;

                foreach (DataGridViewColumn col in dgData.Columns)
                {
                    // Every value is stored as displayed text, so combo columns hold the Name
                    // shown rather than the Id, and all columns are strings.
                    dr[col.Name] = row.Cells[col.Name].EditedFormattedValue.ToString();

                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        /// <summary>
        /// Builds one row per item, with a column typed like each public field, plus the item
        /// itself in ElementObject.
        /// </summary>
        private DataTable ToDataTable(bool addSortingData = false)
        {

            DataTable dt = new DataTable("RulesConfiguration");
            dt.Columns.Add("ElementObject", typeof(RulesConfigurationItem));
            FieldInfo[] fields = typeof(RulesConfigurationItem).GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                if (field.IsPublic)
                {
                    DataColumn dataColumn = new DataColumn();
                    dataColumn.ColumnName = field.Name;
                    dataColumn.DataType = field.FieldType;
                    dt.Columns.Add(dataColumn);
                }
            }
            if (Items != null)
            {
                foreach (RulesConfigurationItem item in Items)
                {
                    DataRow dr = dt.NewRow();
                    dr["ElementObject"] = item;
                    FieldInfo[] fields2 = typeof(RulesConfigurationItem).GetFields();
                    for (int i = 0; i < fields2.Length; i++)
                    {
                        FieldInfo field2 = fields2[i];
                        if (field2.IsPublic)
                        {
                            dr[field2.Name] = field2.GetValue(item);
                        }
                    }
                    dt.Rows.Add(dr);
                }
            }
            if (addSortingData)
            {
                // The sort column holds the category display name, so dtRelatedCategories must
                // already be filled by SetDataSource. A category Id not found there sorts under an
                // empty name.
                dt.Columns.Add("RelatedCategorySort");
                foreach (DataRow item in dt.Rows)
                {
                    item["RelatedCategorySort"] = GetRelatedCategoryName(Convert.ToInt32(item["RelatedCategory"]));
                }
            }

            return dt;
        }
        /// <summary>
        /// Exactly one match gives its Name. No match, or more than one, gives an empty string.
        /// </summary>
        private string GetRelatedCategoryName(int id)
        {
            DataView dv = new DataView(this.dtRelatedCategories, "Id=" + id, "", DataViewRowState.CurrentRows);
            if (dv.Count == 1) return dv[0]["Name"].ToString();

            return "";
        }


        /// <summary>
        /// Reads the selected Guid from a combo cell whose DataSource is a DataTable with a Guid Id
        /// column and a RulesConfigurationItem column. Returns the item of the last matching row. A
        /// null value is looked up as Guid.Empty, and any cast failure gives null.
        /// </summary>
        internal static RulesConfigurationItem GetItem(DataGridViewCell cell)
        {
            try
            {

                DataGridViewComboBoxCell c = (DataGridViewComboBoxCell)cell;
                RulesConfigurationItem ret = null;
                Guid uid = c.Value == null ? Guid.Empty : (Guid)c.Value;
                DataTable dt = (DataTable)c.DataSource;
                foreach (DataRow item in dt.Rows)
                {
                    if ((Guid)item["Id"] == uid)
                    {
                        ret = (RulesConfigurationItem)item["RulesConfigurationItem"];
                    }

                }
                return ret;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// When item is null, it is resolved from the cell and written back through the ref, so the
        /// caller keeps it. A cell that isn't a combo, or a Guid with no match, gives null.
        /// </summary>
        internal RuleParameterSet GetParameterSet(DataGridViewCell cell, ref RulesConfigurationItem item)
        {
            try
            {
                if (item == null)
                {
                    if (!(cell is DataGridViewComboBoxCell)) return null;
                    DataGridViewComboBoxCell c = (DataGridViewComboBoxCell)cell;
                    item = GetItem(cell);
                    if (item == null) return null;
                }
                return GetRulearameterSetFromRule(item, _uiApp.ActiveUIDocument.Document);
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Builds the parameter list shown for one rule. Lengths are converted from API units to
        /// display units and rounded. Enum settings are stored as their int text, with the matching
        /// lookup table as key/value choices, and Group is stored as bool text.
        /// </summary>
        public static RuleParameterSet GetRulearameterSetFromRule(RulesConfigurationItem item, Document doc)
        {
            RuleParameterSet result = new RuleParameterSet();
            result.RuleParameters = new List<RuleParameter>();
            AddRuleParameterDouble(ref result, "Elevation", Localization.GetString("labelElevation"), item.Elevation, SpecTypeId.Length, doc);
            AddRuleParameterDouble(ref result, "Offset", Localization.GetString("labelSideOffset"), item.Offset, SpecTypeId.Length, doc);
            AddRuleParameterDouble(ref result, "SEExtension", Localization.GetString("labelSEExtension"), item.SEExtension, SpecTypeId.Length, doc);

            AddRuleParameterWithKeyValues(ref result, "SEExtensionOption", Localization.GetString("labelSEExtensionOption")
                , Convert.ToString((int)item.SEExtensionOption), RulesConfiguration.GetSEExtensionOptions());
            AddRuleParameterWithKeyValues(ref result, "DistributionBy", Localization.GetString("labelDistributionBy")
                , Convert.ToString((int)item.DistributionBy), RulesConfiguration.GetDistributionBys());

            AddRuleParameterWithKeyValues(ref result, "DistributionOn", Localization.GetString("labelDistributionOn"),
                Convert.ToString((int)item.DistributionOn)
                , RulesConfiguration.GetDistributionOns());
            AddRuleParameterWithKeyValues(ref result, "LayoutDirection", Localization.GetString("labelLayoutDirection"), Convert.ToString((int)item.LayoutDirection), RulesConfiguration.GetLayoutDirections());
            AddRuleParameterWithKeyValues(ref result, "LayoutRule", Localization.GetString("labelLayoutRule"), Convert.ToString((int)item.LayoutRule), RulesConfiguration.GetLayoutRules());
            // Same split as in InitItem: Fixed and MaximumSpacing values are plain numbers, and
            // other layout rules treat the value as a length.
            if (item.LayoutRule == LayoutRule.Fixed || item.LayoutRule == LayoutRule.MaximumSpacing)
            {
                AddRuleParameterDouble(ref result, "LayoutRuleValue", Localization.GetString("labelLayoutValue"), item.LayoutRuleValue);
            }
            else
            {
                AddRuleParameterDouble(ref result, "LayoutRuleValue", Localization.GetString("labelLayoutValue"), item.LayoutRuleValue, SpecTypeId.Length, doc);
            }
            AddRuleParameterWithKeyValues(ref result, "Justification", Localization.GetString("labelJustification"), Convert.ToString((int)item.Justification), RulesConfiguration.GetJustifications());
            AddRuleParameterBoolean(ref result, "Group", Localization.GetString("labelGroup"), Convert.ToString(item.Group));

            result.CaptionWidth = 75;
            result.ValueWidth = 100;
            return result;
        }
        public static void AddRuleParameterBoolean(ref RuleParameterSet oRuleParameterSet, string name, string caption, string valueString)
        {
            RuleParameter ruleParameter = new RuleParameter();
            ruleParameter.Name = name;
            ruleParameter.Caption = caption;
            ruleParameter.ValueString = valueString;
            ruleParameter.SetDataType(typeof(bool));

            oRuleParameterSet.RuleParameters.Add(ruleParameter);
        }

        /// <summary>
        /// Converts from API units to the document's display units, then rounds to 3 decimals.
        /// ToString uses the current culture, so the decimal separator follows it.
        /// </summary>
        public static void AddRuleParameterDouble(ref RuleParameterSet oRuleParameterSet, string name, string caption, double value, ForgeTypeId unitType, Document document)
        {
            RuleParameter ruleParameter = new RuleParameter();
            ruleParameter.Name = name;
            ruleParameter.Caption = caption;
            double val = MyUnit.CovertFromAPI(document, unitType, value);
            ruleParameter.ValueString = Math.Round(val, 3).ToString();
            ruleParameter.SetDataType(typeof(double));
            oRuleParameterSet.RuleParameters.Add(ruleParameter);
        }
        /// <summary>
        /// For values that have no unit: rounded to 3 decimals only, with no conversion.
        /// </summary>
        public static void AddRuleParameterDouble(ref RuleParameterSet oRuleParameterSet, string name, string caption, double value)
        {
            RuleParameter ruleParameter = new RuleParameter();
            ruleParameter.Name = name;
            ruleParameter.Caption = caption;

            ruleParameter.ValueString = Math.Round(value, 3).ToString();
            ruleParameter.SetDataType(typeof(double));
            oRuleParameterSet.RuleParameters.Add(ruleParameter);
        }
        public static void AddRuleParameterWithKeyValues(ref RuleParameterSet oRuleParameterSet, string name, string caption, string valueString, DataTable source)
        {
            RuleParameter ruleParameter = new RuleParameter();
            ruleParameter.Name = name;
            ruleParameter.Caption = caption;
            ruleParameter.ValueString = valueString;
            ruleParameter.SetDataType(typeof(string));
            SetRuleParametersKeyValues(ref ruleParameter, source);
            oRuleParameterSet.RuleParameters.Add(ruleParameter);
        }

        /// <summary>
        /// Each lookup row becomes one choice, with its Id as the text key and its Name as the
        /// label, in table order.
        /// </summary>
        public static void SetRuleParametersKeyValues(ref RuleParameter ruleParameter, DataTable data)
        {

            foreach (DataRow row in data.Rows)
            {
                ruleParameter.AddKeyValue(row["Id"].ToString(), row["Name"].ToString());
            }
        }
        /// <summary>
        /// Narrows this row's DistributionOn list to the entries allowed for the chosen
        /// DistributionBy. Line keeps Ids 10 to 14, Perimeter and Point keep Ids 20 to 24, and any
        /// other value leaves the filter as it was. Only this row's list changes, since AddRow
        /// gives each cell its own DataView; the row must belong to the grid and the cell's source
        /// must be a DataView.
        /// </summary>
        internal void SetDistributionBy(ref DataGridViewRow row)
        {
            DistributionBy distributionByValue = (DistributionBy)Convert.ToInt32(row.Cells["DistributionBy"].Value);
            DataView dv = (DataView)((DataGridViewComboBoxCell)row.Cells["DistributionOn"]).DataSource;
            switch (distributionByValue)
            {
                case DistributionBy.Line:
                    dv.RowFilter = "Id>=10 AND Id<15";
                    break;
                case DistributionBy.Perimeter:
                case DistributionBy.Point:
                    dv.RowFilter = "Id>=20 AND Id<25";
                    break;
            }
        }
    }
}
