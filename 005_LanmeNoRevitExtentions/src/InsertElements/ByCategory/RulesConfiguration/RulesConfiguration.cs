/*
 * Holds a list of element-insertion rules and moves them between XML, DataTables and WinForms
 * DataGridView rows. init loads the rules either from a given file or from the default
 * application-data file through Deserialize, then stores the UIApplication. The lookup tables
 * supply Id/Name pairs to combo box cells in AddRow and SetDefaultValues, and to
 * GetRelatedCategoryName. Those tables must be filled before these methods run. GetRules is the
 * query side: it picks the items that apply to one category and hosting behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Utilities.SerializationUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;
using System.Runtime.CompilerServices;

namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    public class RulesConfiguration
    {
        /// <summary>
        /// The rule list that GetRules filters and that the reflective ToDataTable copies row by
        /// row.
        /// </summary>
        public List<RulesConfigurationItem> Items = new List<RulesConfigurationItem>();

        /// <summary>
        /// Lookup tables with an int Id column and a Name column, the layout GetRelatedCategories
        /// builds. Combo cells bind Id as the value and Name as the display text.
        /// </summary>
        DataTable dtRelatedCategories;
        DataTable dtInsertFamilyType;
        DataTable dtRules;
        DataTable dtDistributionBys;
        DataTable dtDistributionOns;
        DataTable dtLayoutDirections;
        DataTable dtLayoutRules;
        DataTable dtJustifications;

        /// <summary>
        /// Set only through SetuiApp, which init calls after loading.
        /// </summary>
        UIApplication _uiApp;
        public RulesConfiguration()
        {

        }
        /// <summary>
        /// With no file name, the default file is read, and a null result becomes a new empty
        /// configuration. With an explicit file, a null result returns null instead, so callers can
        /// tell that load failed. Any exception also returns null.
        /// </summary>
        internal static RulesConfiguration init(UIApplication uiApp, string fileName = null)
        {
            try
            {
                RulesConfiguration oRulesConfiguration = null;

                if (fileName == null)
                {
                    oRulesConfiguration = RulesConfiguration.Deserialize();
                }
                else
                { 
                    oRulesConfiguration = SerializationUtils.Serializer.DeserializeXml(typeof(RulesConfiguration), fileName, false, false) as RulesConfiguration;
                    if(oRulesConfiguration == null)
                    { 
                        return null;
                    }
                }

                // Only the default-file path can still be null here. That happens when the default
                // file does not exist.
                if (oRulesConfiguration == null)
                    oRulesConfiguration = new RulesConfiguration();

                oRulesConfiguration.SetuiApp(uiApp);
                return oRulesConfiguration;
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        internal void SetuiApp(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }



        /// <summary>
        /// Builds one grid row with its cells in column order: UID, name, category combo, three
        /// blank cells, four combos, the layout value cell, the justification combo and the group
        /// check box. The cell order must match the grid's column order. Returns the new row index,
        /// or -1 if anything throws, for example when a lookup table is not set.
        /// </summary>
        private int AddRow(DataGridView dataGridView, RulesConfigurationItem item)
        {
            try
            {
                DataGridViewRow row = new DataGridViewRow();
                SetDataGridViewTextBoxCell(ref row, item.RuleUID);
                SetDataGridViewTextBoxCell(ref row, item.RuleName);
                SetDataGridViewComboBoxCell(ref row, item.RelatedCategory, dtRelatedCategories);

                // These blank cells still take their column positions, so the cells added later
                // line up with their columns.
                SetDataGridViewTextBoxCellVoid(ref row);
                SetDataGridViewTextBoxCellVoid(ref row);
                SetDataGridViewTextBoxCellVoid(ref row);

                SetDataGridViewComboBoxCell(ref row, item.DistributionBy, dtDistributionBys);
                SetDataGridViewComboBoxCell(ref row, item.DistributionOn, dtDistributionOns);
                SetDataGridViewComboBoxCell(ref row, item.LayoutDirection, dtLayoutDirections);
                SetDataGridViewComboBoxCell(ref row, item.LayoutRule, dtLayoutRules);

                // With FixedDistance the layout value cell is left blank. With Undefined or
                // FixedNumber it shows LayoutRuleValue.
                switch (item.LayoutRule)
                {
                    case LayoutRule.FixedDistance:

                        SetDataGridViewTextBoxCellVoid(ref row);
                        break;

                    case LayoutRule.Undefined:
                    case LayoutRule.FixedNumber:
                        SetDataGridViewTextBoxCell(ref row, item.LayoutRuleValue);
                        break;
                }


                SetDataGridViewComboBoxCell(ref row, item.Justification, dtJustifications);
                SetDataGridViewCheckBoxCell(ref row, Convert.ToBoolean(item.Group));

                return dataGridView.Rows.Add(row);
            }
            catch (Exception ex) { return -1; }
        }

        /// <summary>
        /// Each combo gets its own DataView over the current rows, sorted by Name. Convert.ToInt32
        /// turns the boxed enum into its underlying integer, so it matches the int Id column. For
        /// example, a LayoutRule value selects the row whose Id equals that enum's integer.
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
        /// Adds an empty cell whose only job is to keep the following cells in their columns.
        /// </summary>
        private void SetDataGridViewTextBoxCellVoid(ref DataGridViewRow row)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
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
        /// Swaps a combo cell's list while keeping its selection. The old value is saved, the value
        /// and source are cleared, and then the value is restored after rebinding, so the same Id
        /// stays selected when the new view contains it. If the cell is not a combo, comboCell is
        /// null and the resulting exception is swallowed, leaving the cell unchanged.
        /// </summary>
        private void SetCellDataSource(
            ref DataGridViewCell cell,
            DataView dv)
        {
            try
            {
                DataGridViewComboBoxCell comboCell = cell as DataGridViewComboBoxCell;
                object oldValue = cell.Value;

                comboCell.Value = null;
                comboCell.DataSource = null;
                comboCell.DataSource = dv;
                comboCell.DisplayMember = "Name";
                comboCell.ValueMember = "Id";

                comboCell.Value = oldValue;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The default width of -10 means no width is set, and the grid's own default applies. Only
        /// positive widths are applied, here and in the two column helpers below.
        /// </summary>
        private void AddCheckBoxColumn(
            ref DataGridView dataGridView,
            string name,
            string headerText,
            int width = -10)
        {
            DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            if (width > 0) { column.Width = width; }
            
            dataGridView.Columns.Add(column);
        }

        private void AddTextBoxColumn(
            ref DataGridView dataGridView,
            string name,
            string headerText,
            Type valueType,
            int width = -10)
        {

            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.ValueType = valueType;
            if (width > 0) { column.Width = width; }
            
            dataGridView.Columns.Add(column);
        }

        private void AddComboBoxColumn(
            ref DataGridView dataGridView,
            string name,
            string headerText,
            Type valueType,
            int width = -10)
        {

            DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.ValueType = valueType;
            if (width > 0) { column.Width = width; }

            dataGridView.Columns.Add(column);
        }

        /// <summary>
        /// Reads the default rules file, whose path comes from ApplicationData and
        /// FamilySymbolController.RulesConfigurationFileName. If deserialising throws and the file
        /// exists, the error is shown and an empty configuration is returned. If the file is
        /// missing, null is returned, and init turns that into an empty configuration.
        /// </summary>
        public static RulesConfiguration Deserialize()
        {
            try
            {
                RulesConfiguration? oRulesConfiguration = null;

                string filePath = ApplicationData.GetFileName(FamilySymbolController.RulesConfigurationFileName, false);

                try
                {
                    oRulesConfiguration = SerializationUtils.Serializer.DeserializeXml(typeof(RulesConfiguration), filePath, false, false) as RulesConfiguration;
                }
                catch (Exception ex)
                {
                    // This check separates an unreadable file, which is reported, from a missing
                    // one, which is silently left as null.
                    if (System.IO.File.Exists(filePath))
                    {
                        MessageBox.Show(ex.Message);
                        oRulesConfiguration = new RulesConfiguration();
                    }
                }

                return oRulesConfiguration;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Fills only cells that are still null. Cells typed double get 0.0, bool gets false and
        /// Guid gets a fresh Guid, so a new row's RuleUID cell receives a new identifier. Remaining
        /// combo cells get the lookup table chosen by column name. The type checks come first, so a
        /// combo cell whose ValueType is double gets 0.0 and no list.
        /// </summary>
        public void SetDefaultValues(ref DataGridViewRow row)
        {
            string columnName;
            foreach (DataGridViewCell cell in row.Cells)
            {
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
                    else if (cell is DataGridViewComboBoxCell comboCell)
                    {
                        // The table is chosen by the column's Name, not its header text. Column
                        // names must therefore match these case labels exactly.
                        columnName = row.DataGridView.Columns[cell.ColumnIndex].Name;

                        switch (columnName)
                        {
                            case "RelatedCategory":
                                comboCell.DataSource = dtRelatedCategories.DefaultView;
                                break;

                            case "DistributionBy":
                                comboCell.DataSource = dtDistributionBys.DefaultView;
                                break;

                            case "DistributionOn":
                                comboCell.DataSource = dtDistributionOns.DefaultView;
                                break;

                            case "InsertFamilyType":
                                comboCell.DataSource = dtInsertFamilyType.DefaultView;
                                break;

                            case "Justification":
                                comboCell.DataSource = dtJustifications.DefaultView;
                                break;

                            case "LayoutDirection":
                                comboCell.DataSource = dtLayoutDirections.DefaultView;
                                break;

                            case "LayoutRule":
                                comboCell.DataSource = dtLayoutRules.DefaultView;
                                break;
                            case "Rule":
                                comboCell.DataSource = dtRules.DefaultView;
                                break;
                        }


                        // These are set even when no case matched, in which case the cell keeps
                        // whatever data source it already had.
                        comboCell.ValueMember = "Id";
                        comboCell.DisplayMember = "Name";
                    }
                }
            }
        }



        /// <summary>
        /// Builds the category lookup table, with the enum value as Id and the enum name as Name.
        /// Sorting DefaultView by Name means combos bound to DefaultView list the categories
        /// alphabetically. The DataView that AddRow creates sorts by Name itself.
        /// </summary>
        public static DataTable GetRelatedCategories()
        {
            DataTable dt = new DataTable("RelatedCategories");
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name");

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
            AddRelatedCategory(ref dt, BuiltInCategory.OST_DuctTerminal);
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
            AddRelatedCategory(ref dt, BuiltInCategory.OST_MEPSpaces);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_SpecialityEquipment);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_Sprinklers);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralFramingSystem);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralColumns);
            AddRelatedCategory(ref dt, (BuiltInCategory)(-2009030));
            AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralFoundation);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralFraming);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralStiffener);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_StructuralTruss);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_TelephoneDevices);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_Walls);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_Windows);
            AddRelatedCategory(ref dt, BuiltInCategory.OST_Wire);

            dt.DefaultView.Sort = "Name";

            return dt;
        }

        /// <summary>
        /// Adds one row, using the category for Id and the category's enum name for Name.
        /// </summary>
        private static void AddRelatedCategory(ref DataTable dt, BuiltInCategory cat)
        {
            dt.Rows.Add(cat, cat.ToString());
        }


        /// <summary>
        /// Copies the grid as the user sees it. A __RowIndex column comes first, then one text
        /// column per grid column, named after the column's Name. Each cell's EditedFormattedValue
        /// is stored as a string, so uncommitted edits are included and combos contribute their
        /// display name. For example, a category combo yields "OST_Walls" rather than its Id.
        /// </summary>
        internal DataTable ToDataTable(DataGridView dgData)
        {
            #region Set the DataSource of the DataGridView

            DataTable dt = new DataTable("RulesConfiguration");
            dt.Columns.Add("__RowIndex", typeof(int));

            foreach (DataGridViewColumn dgvc in dgData.Columns)
            {
                DataColumn dc = new DataColumn();
                dc.ColumnName = dgvc.Name;
                dt.Columns.Add(dc);
            }
            // We set the DataSource for the DataGridView
            foreach (DataGridViewRow dgvRow in dgData.Rows)
            {
                DataRow NewRow = dt.NewRow();
                // Keeps the source grid row index, so a row can be traced back to the grid after
                // the table is sorted or filtered.
                NewRow["__RowIndex"] = dgvRow.Index;
                foreach (DataGridViewColumn dgvc in dgData.Columns)
                {
                    NewRow[dgvc.Name] = dgvRow.Cells[dgvc.Name].EditedFormattedValue.ToString();
                }
                dt.Rows.Add(NewRow);
            }

            #endregion

            return dt;
        }

        /// <summary>
        /// Builds a typed table straight from Items using reflection. There is one column per
        /// public field of RulesConfigurationItem, plus ElementObject holding the item itself. With
        /// addSortingData, a RelatedCategorySort text column is added that holds the category name,
        /// so rows can be sorted by name instead of by numeric id.
        /// </summary>
        private DataTable ToDataTable(bool addSortingData = false)
        {
            #region Set the DataSource of the DataGridView

            DataTable dt = new DataTable("RulesConfiguration");

            // We insert a column to internally manage the object through the DataTable
            dt.Columns.Add("ElementObject", typeof(RulesConfigurationItem));

            // We add the columns
            foreach (FieldInfo fi in typeof(RulesConfigurationItem).GetFields())
            {
                if (fi.IsPublic)
                {
                    DataColumn dc = new DataColumn();
                    dc.ColumnName = fi.Name;
                    dc.DataType = fi.FieldType;
                    dt.Columns.Add(dc);
                }
            }

            // We set the DataSource for the DataGridView
            foreach (RulesConfigurationItem item in Items)
            {
                DataRow NewRow = dt.NewRow();
                // Storing the object lets a row lead back to the exact item it came from.
                NewRow["ElementObject"] = item;
                foreach (FieldInfo fi in typeof(RulesConfigurationItem).GetFields())
                {
                    if (fi.IsPublic)
                    {
                        NewRow[fi.Name] = fi.GetValue(item);
                    }
                }
                dt.Rows.Add(NewRow);
            }

            #endregion
            if (addSortingData)
            {
                dt.Columns.Add("RelatedCategorySort");
                foreach (DataRow dr in dt.Rows)
                {
                    // The enum stored in the RelatedCategory column is converted to its integer to
                    // look up its name in dtRelatedCategories.
                    dr["RelatedCategorySort"] = GetRelatedCategoryName(Convert.ToInt32(dr["RelatedCategory"]));
                }
            }

            return dt;
        }

        /// <summary>
        /// Filters the lookup table on "Id=&lt;id&gt;". Exactly one match returns its Name. No
        /// match, or more than one, returns an empty string. For example, the id of OST_Walls gives
        /// "OST_Walls" when the table came from GetRelatedCategories.
        /// </summary>
        private string GetRelatedCategoryName(int id)
        {
            DataView dv = new DataView(dtRelatedCategories, "Id=" + id.ToString(), "", DataViewRowState.CurrentRows);
            if (dv.Count == 1)
                return dv[0]["Name"].ToString();
            else
                return "";
        }


        /// <summary>
        /// Creates a RuleParameter with type bool from the given text value and appends it to the
        /// set's RuleParameters list.
        /// </summary>
        private void AddRuleParameterBoolean(ref RuleParameterSet oRuleParameterSet, string name, string caption, string valueString)
        {
            RuleParameter oRuleParameter = new RuleParameter();
            oRuleParameter.Name = name;
            oRuleParameter.Caption = caption;
            oRuleParameter.ValueString = valueString;
            oRuleParameter.SetDataType(typeof(bool));

            oRuleParameterSet.RuleParameters.Add(oRuleParameter);
        }

        /// <summary>
        /// Returns the items whose hosting behaviour equals the given one and whose RelatedCategory
        /// integer equals the category id. The result is an empty list when nothing matches. For
        /// example, a walls category with a given hosting behaviour returns only the OST_Walls
        /// rules that have that behaviour. category must not be null.
        /// </summary>
        public List<RulesConfigurationItem> GetRules(global::Autodesk.Revit.DB.Category category, FamilyHostingBehavior familyHostingBehavior)
        {
            long iCat = category.Id.IntOrLong();
            return Items.Where(item => familyHostingBehavior == item.HostingBehavior && iCat == (int) item.RelatedCategory).ToList();
        }
    }

    /// <summary>
    /// One insertion rule. Every public field here becomes a column in the reflective ToDataTable,
    /// so adding a public field adds a column there.
    /// </summary>
    public class RulesConfigurationItem
    {
        public Guid RuleUID;
        public string RuleName;
        public BuiltInCategory RelatedCategory;
        /// <summary>
        /// Together with RelatedCategory, this is the key that GetRules matches on.
        /// </summary>
        public global::Autodesk.Revit.DB.FamilyHostingBehavior HostingBehavior;
        public ElementInserRulesType Rule;
        public double Elevation;
        public double Offset;
        public double SEExtension;
        public DistributionBy DistributionBy;
        public DistributionOn DistributionOn;
        public LayoutDirection LayoutDirection;
        public LayoutRule LayoutRule;
        /// <summary>
        /// Shown in the grid only when LayoutRule is Undefined or FixedNumber.
        /// </summary>
        public double LayoutRuleValue;
        public Justification Justification;
        public bool Group;

        public RuleParameterSet RuleParameters;
        public SEExtensionOption SEExtensionOption;


        public HostType InsertFamilyType;


        public RulesConfigurationItem()
        {

        }
    }
}
