/*
 * Computes an opening area for Revit rooms from their doors and windows, and a top and a rough
 * floor elevation from the floors near them, then writes both into room parameters picked in a
 * stored rule set. Each command first calls LoadConfigurationData, which scans rooms into
 * RelatedElementsList entries tagged with the door, window or floor category and fills the shared
 * dataTables DataSet with candidate materials and room parameters. Only after that is the rule set
 * deserialized against those tables and the calculation run. Configuration loads candidates from
 * the whole document instead, opens the rule editor whose grid handlers colour and lock dependent
 * rows, and saves the set on OK.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Global;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Common.StorageClasses;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Calculate.Areas
{

    /// <summary>
    /// Drives the area and floor-elevation commands and the rule-set editor for one document, taken
    /// from the active UI document when the object is built. Implements
    /// IMulticonfigurationController, so the serialization name and library folder below are
    /// exposed through that interface.
    /// </summary>
    public class AreasCalculator : IMulticonfigurationController
    {

        /// <summary>
        /// These string values, not the field names, are what rows and tables are matched by in
        /// this class: GetRow and GetRuleParameter compare rule parameter names against them, and
        /// LoadConfigurationData names each DataTable with the same value so InitDefaultSet can
        /// find it with dataTables.Tables[name].
        /// </summary>
        public static string DoorsMaterial_RuleParameterName = "DoorsMaterial";
        public static string FloorsMaterial_RuleParameterName = "FloorsMaterial";
        public static string IncludedDoors_RuleParameterName = "IncludedDoors";
        public static string IncludedWindows_RuleParameterName = "IncludedWindows";
        public static string RoomsNameExcluded_RuleParameterName = "RoomsNameExcluded";
        public static string RoomParameter_RuleParameterName = "RoomParameter";
        /// <summary>
        /// The value differs from the field name; code here only ever uses the value, so it is the
        /// string itself that has to stay in step with the table name and the stored rule name.
        /// </summary>
        public static string RoomParameter4FloorAltitudeTop_RuleParameterName = "RoomParameter4FloorAltitude";
        public static string RoomParameter4FloorAltitudeRough_RuleParameterName = "RoomParameter4FloorAltitudeRough";
        public static string WidthHeightDoors_RuleParameterName = "WidthHeightDoors";
        public static string WidthHeightWindows_RuleParameterName = "WidthHeightWindows";

        public static string WindowsMaterial_RuleParameterName = "WindowsMaterial";
        private UIApplication _uiApp;
        private Document _document;
        private FormRuleParameterSetSet _formRuleParameterSetSet;
        /// <summary>
        /// Filled by LoadConfigurationData and read by InitDefaultSet, DeserializeRuleParameterSet
        /// and DeserializeRuleParameterSetSet, so every one of these needs a successful load first;
        /// until then it is null.
        /// </summary>
        private DataSet dataTables;
        private string _transactionName;
        /// <summary>
        /// Base name handed to RuleParameterSet and RuleParameterSetSet for both loading and
        /// saving; the commands also check for this name with ".xml" appended before they start.
        /// </summary>
        private string _serializationName = "_AreasCalculator5";
        /// <summary>
        /// Folder name returned by GetLibraryLocation for the multi-configuration library.
        /// </summary>
        private string _multiconfigurationFolder = "AC5";

        /// <summary>
        /// Keeps the UI application for selection and reads the document once, so the instance
        /// stays bound to the document that was active when it was built.
        /// </summary>
        public AreasCalculator(UIApplication uiApp, string transactionName)
        {
            _transactionName = transactionName;
            _uiApp = uiApp;
            _document = _uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Writes the summed door and window area into each processed room. Selected rooms are used
        /// when there are any, otherwise all rooms. Returns Succeeded only when the stored set
        /// loads, rooms and tables load, the set binds to the fresh tables and an area parameter is
        /// chosen; every other path shows a message and returns Cancelled.
        /// </summary>
        public Result CommandUpdateArea()
        {
            try
            {
                // This first load only serves as a gate: if no stored set can be read, the command
                // stops before the slower room scan. Its result is thrown away at the reload
                // below.
                var ruleParameterSet = RuleParameterSet.Deserialize(_serializationName + ".xml");
                if (ruleParameterSet == null)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageCannotLoadConfigurationData"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                List<RelatedElementsList> relatedElementsList = null;
                var canceled = false;
                // trySelected is true, so a room selection is preferred. When the load fails
                // because the user stopped the progress or an error was already shown, canceled is
                // true and the extra "no data" warning is not shown.
                if (LoadConfigurationData(ref relatedElementsList, true, ref canceled) != Result.Succeeded)
                {
                    if (!canceled)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoDataToProcess"), MessageBoxIcon.Warning);
                    }
                    return Result.Cancelled;
                }
                // The set is reloaded here because binding its data sources needs the dataTables
                // just built from the current rooms and materials.
                ruleParameterSet = DeserializeRuleParameterSet();
                if (ruleParameterSet == null)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageCannotLoadConfigurationData"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                // CalculateArea returns silently when no area parameter is chosen, so this check
                // is what gives the user a warning in that case.
                if (!(ruleParameterSet.GetRuleParameter(RoomParameter_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() is ParameterInfo pInfoArea))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoRoomParameterForArea"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }

                CalculateArea(relatedElementsList, ruleParameterSet);

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error);
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Writes the top and rough floor elevations into each processed room. It follows the same
        /// gate, load and rebind order as CommandUpdateArea, then requires both elevation
        /// parameters before CalculateFloors, which reads their names without a null check.
        /// </summary>
        public Result CommandUpdateFloorElevations()
        {
            try
            {
                var ruleParameterSet = RuleParameterSet.Deserialize(_serializationName + ".xml");
                if (ruleParameterSet == null)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageCannotLoadConfigurationData"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                List<RelatedElementsList> relatedElementsList = null;
                var canceled = false;
                if (LoadConfigurationData(ref relatedElementsList, true, ref canceled) != Result.Succeeded)
                {
                    if (!canceled)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoDataToProcess"), MessageBoxIcon.Warning);
                    }
                    return Result.Cancelled;
                }
                ruleParameterSet = DeserializeRuleParameterSet();
                if (ruleParameterSet == null)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageCannotLoadConfigurationData"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                // Both elevation parameters have to resolve to a ParameterInfo here, because
                // CalculateFloors dereferences pInfoFATop and pInfoFARough directly and would
                // otherwise throw.
                if (!(ruleParameterSet.GetRuleParameter(RoomParameter4FloorAltitudeTop_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() is ParameterInfo pInfoFATop))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoRoomParameterForFloorAltitude"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                if (!(ruleParameterSet.GetRuleParameter(RoomParameter4FloorAltitudeRough_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() is ParameterInfo pInfoFARough))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoRoomParameterForFloorRoughAltitude"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }

                CalculateFloors(relatedElementsList, ruleParameterSet);

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error);
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Edits and saves the rule set. Candidates for every picker come from the whole document,
        /// not from selected rooms. Returns Succeeded only when the editor is closed with OK; any
        /// exception is swallowed and reported as Cancelled.
        /// </summary>
        public Result Configuration()
        {
            try
            {
                List<RelatedElementsList> relatedElementsList = null;
                var canceled = false;
                // config is true, so no room scan runs and canceled is never read here. A failed
                // load simply ends the command without a message of its own.
                if (LoadConfigurationData(ref relatedElementsList, false, ref canceled, true) != Result.Succeeded)
                {
                    return Result.Cancelled;
                }

                var position = new System.Drawing.Point(0, 0);
                RuleParameterSet ruleParameterSet = null;
                FormExtendedRuleParameters form = null;
                // Loops so that the editor can be reopened with a freshly loaded set when it
                // reports a changed configuration; any other exit leaves the loop with the last
                // form still open for reading.
                while (true)
                {
                    ruleParameterSet = DeserializeRuleParameterSet();
                    if (ruleParameterSet == null)
                    {
                        // When nothing is stored, or it does not load against the current tables,
                        // a default set is built and saved at once so that later loads find it.
                        ruleParameterSet = InitDefaultSet();
                        ruleParameterSet.Serialize(_serializationName);
                    }
                    form = new FormExtendedRuleParameters(ruleParameterSet, _transactionName, false, _document);
                    form.HideButtons();
                    form.LocateOnMousePoint = true;
                    form.Height = 420;

                    // The click handler opens the material and room-name pickers, the validator
                    // stops the form from closing until all three room parameters are chosen, and
                    // the formatting handler reapplies row colours and locks whenever a cell is
                    // formatted.
                    form.ExternalCellClickEventHandler += new DataGridViewCellEventHandler(dgData_CellClick);
                    form.ExternalFormValidator += new CancelEventHandler(ValidateRuleParameterSet);
                    form.dgData.CellFormatting += new DataGridViewCellFormattingEventHandler(dgData_CellFormatting);

                    Progress.Hide();
                    form.ShowDialog();
                    // A ConfigurationChanged exit disposes the form and restarts the loop, which
                    // deserializes the set again before showing a new form.
                    if (form.ExitCode == FormExitCodes.ConfigurationChanged)
                    {
                        form.Dispose();
                        position = _formRuleParameterSetSet.Location;
                        _formRuleParameterSetSet = null;
                        continue;
                    }
                    break;
                }

                // DialogResult is read before Dispose, and the set is saved only on OK, so Cancel
                // keeps the previously stored set.
                var dialogResult = form.DialogResult;
                form.Dispose();
                if (dialogResult == DialogResult.OK)
                {
                    ruleParameterSet.Serialize(_serializationName);
                    return Result.Succeeded;
                }

                return Result.Cancelled;
            }
            catch (Exception ex)
            {
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Runs on every cell format, which keeps colours and read-only flags current after any
        /// boolean value is toggled.
        /// </summary>
        private void dgData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var dataGridView = sender as DataGridView;
            SetGridApearance(ref dataGridView);
        }

        private void f_Shown(object sender, EventArgs e)
        {
            if (!(sender is FormExtendedRuleParameters form))
            {
                return;
            }

            SetGridApearance(ref form.dgData);
        }

        /// <summary>
        /// Applies three visual states per opening kind from the Included and WidthxHeight values.
        /// Any failure, such as a missing row making GetRow return null, is swallowed and leaves
        /// the grid unchanged.
        /// </summary>
        private void SetGridApearance(ref DataGridView dataGridView)
        {
            try
            {
                // Doors: included with WidthxHeight on leaves WidthxHeight editable and white with
                // the material row pink; included with it off makes both white; not included makes
                // both pink and locks WidthxHeight. The material row is only coloured here, and
                // dgData_CellClick is what stops its picker in the pink states.
                var drIncludedDoors = GetRow(dataGridView, IncludedDoors_RuleParameterName);
                var drWidthHeightDoors = GetRow(dataGridView, WidthHeightDoors_RuleParameterName);
                var drDoorsMaterial = GetRow(dataGridView, DoorsMaterial_RuleParameterName);

                // Windows follow exactly the same three states as doors, using their own three
                // rows.
                var drIncludedWindows = GetRow(dataGridView, IncludedWindows_RuleParameterName);
                var drWidthHeightWindows = GetRow(dataGridView, WidthHeightWindows_RuleParameterName);
                var drWindowsMaterial = GetRow(dataGridView, WindowsMaterial_RuleParameterName);
                //if incedded doors
                if (Convert.ToBoolean(drIncludedDoors.Cells["Value"].Value) && Convert.ToBoolean(drWidthHeightDoors.Cells["Value"].Value))
                {
                    drWidthHeightDoors.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                    drWidthHeightDoors.Cells["Value"].ReadOnly = false;
                    drDoorsMaterial.DefaultCellStyle.BackColor = System.Drawing.Color.LightPink;
                }
                else if (Convert.ToBoolean(drIncludedDoors.Cells["Value"].Value))
                {
                    drWidthHeightDoors.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                    drWidthHeightDoors.Cells["Value"].ReadOnly = false;
                    drDoorsMaterial.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    drWidthHeightDoors.DefaultCellStyle.BackColor = System.Drawing.Color.LightPink;
                    drWidthHeightDoors.Cells["Value"].ReadOnly = true;
                    drDoorsMaterial.DefaultCellStyle.BackColor = System.Drawing.Color.LightPink;
                }

                //if incedded windows
                if (Convert.ToBoolean(drIncludedWindows.Cells["Value"].Value) && Convert.ToBoolean(drWidthHeightWindows.Cells["Value"].Value))
                {
                    drWidthHeightWindows.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                    drWidthHeightWindows.Cells["Value"].ReadOnly = false;
                    drWindowsMaterial.DefaultCellStyle.BackColor = System.Drawing.Color.LightPink;
                }
                else if (Convert.ToBoolean(drIncludedWindows.Cells["Value"].Value))
                {
                    drWidthHeightWindows.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                    drWidthHeightWindows.Cells["Value"].ReadOnly = false;
                    drWindowsMaterial.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    drWidthHeightWindows.DefaultCellStyle.BackColor = System.Drawing.Color.LightPink;
                    drWidthHeightWindows.Cells["Value"].ReadOnly = true;
                    drWindowsMaterial.DefaultCellStyle.BackColor = System.Drawing.Color.LightPink;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens a list picker for a rule parameter backed by a DataSet, such as the door, window
        /// and floor materials or the excluded room names, and stores the chosen names back into
        /// the parameter and its grid cell. Errors are swallowed, leaving the previous value in
        /// place.
        /// </summary>
        private void dgData_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                var dgData = sender as DataGridView;
                if (dgData == null)
                {
                    return;
                }
                var dataGridViewRow = dgData.CurrentCell.OwningRow;
                var ruleParameter = dataGridViewRow.Cells["RuleParameter"].Value as RuleParameter;
                // Separators, booleans and any row without a DataSet source end here, so clicking
                // them opens nothing.
                if (ruleParameter == null || ruleParameter.DataSource == null || ruleParameter.DataSource.DataSourceType != DataSourceDataType.DataSet)
                {
                    return;
                }

                // The door material picker only opens when doors are included and WidthxHeight is
                // off, which is the state SetGridApearance shows in white. For example, Included =
                // true with WidthxHeight = true returns at the second check.
                if (ruleParameter.Name == DoorsMaterial_RuleParameterName)
                {
                    var drIncludedDoors = GetRow(dgData, IncludedDoors_RuleParameterName);
                    var drWidthHeightDoors = GetRow(dgData, WidthHeightDoors_RuleParameterName);
                    var drDoorsMaterial = GetRow(dgData, DoorsMaterial_RuleParameterName);
                    //if incedded doors
                    if (!Convert.ToBoolean(drIncludedDoors.Cells["Value"].Value))
                    {
                        return;
                    }
                    if (Convert.ToBoolean(drWidthHeightDoors.Cells["Value"].Value))
                    {
                        return;
                    }
                }

                // Windows get the same rule: the picker opens only when windows are included and
                // WidthxHeight is off.
                if (ruleParameter.Name == WindowsMaterial_RuleParameterName)
                {
                    var drIncludedWindows = GetRow(dgData, IncludedWindows_RuleParameterName);
                    var drWidthHeightWindows = GetRow(dgData, WidthHeightWindows_RuleParameterName);
                    var drWindowsMaterial = GetRow(dgData, WindowsMaterial_RuleParameterName);
                    //if incedded windows
                    if (!Convert.ToBoolean(drIncludedWindows.Cells["Value"].Value))
                    {
                        return;
                    }
                    if (Convert.ToBoolean(drWidthHeightWindows.Cells["Value"].Value))
                    {
                        return;
                    }
                }

                // The picker works on the parameter's own DataSet passed by ref and puts the
                // chosen rows into the table named RuleParameterSet.Selected_TableName, which is
                // read back below. The using declaration disposes it when the method ends.
                using var formSel = new LanmeNo.Revit.Extentions.Common.Controls.SelectForm(ref ruleParameter.DataSource.DataSet, ruleParameter.DataSource.DataTableName, RuleParameterSet.Selected_TableName);
                var col4Caption = "Material";
                // Only the single visible column's header changes, to "Room Name" for the
                // excluded-rooms table; every other table is labelled "Material".
                if (ruleParameter.DataSource.DataTableName == RoomsNameExcluded_RuleParameterName)
                {
                    col4Caption = "Room Name";
                }
                formSel.VisibleColumns = new string[] { "FamilyTypeName" };
                formSel.VisibleColumnsHeaders = new string[] { col4Caption };
                formSel.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                formSel.HidePanelMove();
                if (formSel.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // The list is rebuilt from scratch, so the new choice replaces the old one. A
                // cancelled picker returns earlier and keeps the previous list.
                ruleParameter.DataSource.ValueStrings = new List<string>();
                foreach (DataRow dataRow in ruleParameter.DataSource.DataSet.Tables[RuleParameterSet.Selected_TableName].Rows)
                {
                    ruleParameter.DataSource.ValueStrings.Add(dataRow[ruleParameter.DataSource.DisplayName].ToString());
                }
                // The parameter value and the grid cell are both updated, so the grid shows the
                // new text without being reloaded.
                ruleParameter.ValueString = ruleParameter.DataSource.ValueStrings_ToString();
                dgData.CurrentCell.OwningRow.Cells["Value"].Value = ruleParameter.ValueString;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Looks a row up by the Name of the RuleParameter in its "RuleParameter" cell and returns
        /// the first match. Returns null when no row matches, and also when any row visited before
        /// a match holds no RuleParameter, because the resulting exception ends the whole search.
        /// </summary>
        private DataGridViewRow GetRow(DataGridView dataGridView, string rpName)
        {
            try
            {
                foreach (DataGridViewRow dataGridViewRow in dataGridView.Rows)
                {
                    if ((dataGridViewRow.Cells["RuleParameter"].Value as RuleParameter).Name == rpName)
                    {
                        return dataGridViewRow;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Builds the default rows in display order: doors, windows, common and floors, each group
        /// under a read-only separator row. Both Included flags and both WidthxHeight flags start
        /// as true. Every picker row takes its table from dataTables by the same name, so this
        /// needs a completed LoadConfigurationData, and it throws while dataTables is null.
        /// </summary>
        private RuleParameterSet InitDefaultSet()
        {
            // The collection expression starts RuleParameters empty, so rows appear in the order
            // they are added below.
            var defaultSet = new RuleParameterSet() { CaptionWidth = 200, RuleParameters = [] };

            var rpSD001 = new RuleParameter();
            rpSD001.Name = "separatorDoors";
            rpSD001.Caption = Localization.GetString("labelDoors");
            rpSD001.ValueString = "";
            rpSD001.SetDataType(typeof(string));
            rpSD001.ReadOnly = true;
            rpSD001.Separtator = true;
            defaultSet.RuleParameters.Add(rpSD001);

            var rp001 = new RuleParameter();
            rp001.Name = IncludedDoors_RuleParameterName;
            rp001.Caption = Localization.GetString("labelIncluded");
            rp001.SetDataType(typeof(bool));
            rp001.ValueString = true.ToString();
            defaultSet.RuleParameters.Add(rp001);

            var rp002 = new RuleParameter();
            rp002.Name = WidthHeightDoors_RuleParameterName;
            rp002.Caption = Localization.GetString("globalCaptionWidthxHeight");
            rp002.SetDataType(typeof(bool));
            rp002.ValueString = true.ToString();
            defaultSet.RuleParameters.Add(rp002);

            // Rows later read as lists through DataSource.ValueStrings (door, window and floor
            // materials, excluded room names) are added with AddRuleParameter1. Rows read as one
            // selected ParameterInfo through GetObjectValueBySelectedDisplayName (area, top and
            // rough elevation) use AddRuleParameter.
            defaultSet.AddRuleParameter1(DoorsMaterial_RuleParameterName, Localization.GetString("labelDoorsMaterials"), dataTables.Tables[DoorsMaterial_RuleParameterName], "FamilyTypeName", "Index", "FamilyTypeName", "Element");

            var rpSW = new RuleParameter();
            rpSW.Name = "separatorWindows";
            rpSW.Caption = Localization.GetString("labelWindows");
            rpSW.ValueString = "";
            rpSW.SetDataType(typeof(string));
            rpSW.ReadOnly = true;
            rpSW.Separtator = true;
            defaultSet.RuleParameters.Add(rpSW);

            var rp004 = new RuleParameter();
            rp004.Name = IncludedWindows_RuleParameterName;
            rp004.Caption = Localization.GetString("labelIncluded");
            rp004.SetDataType(typeof(bool));
            rp004.ValueString = true.ToString();
            defaultSet.RuleParameters.Add(rp004);

            var rp005 = new RuleParameter();
            rp005.Name = WidthHeightWindows_RuleParameterName;
            rp005.Caption = Localization.GetString("globalCaptionWidthxHeight");
            rp005.SetDataType(typeof(bool));
            rp005.ValueString = true.ToString();
            defaultSet.RuleParameters.Add(rp005);

            defaultSet.AddRuleParameter1(WindowsMaterial_RuleParameterName, Localization.GetString("labelWindowsMaterial"), dataTables.Tables[WindowsMaterial_RuleParameterName], "FamilyTypeName", "Index", "FamilyTypeName", "Element");

            var rpSC = new RuleParameter();
            rpSC.Name = "separatorCommon";
            rpSC.Caption = Localization.GetString("labelCommonDoorsWindows");
            rpSC.ValueString = "";
            rpSC.SetDataType(typeof(string));
            rpSC.ReadOnly = true;
            rpSC.Separtator = true;
            defaultSet.RuleParameters.Add(rpSC);

            // The area target offers only room parameters of the Area spec, because
            // LoadConfigurationData builds this table from that query.
            defaultSet.AddRuleParameter(RoomParameter_RuleParameterName, Localization.GetString("labelRoomParameterArea"), dataTables.Tables[RoomParameter_RuleParameterName], "FamilyTypeName", "Index", "FamilyTypeName", "Element");

            defaultSet.AddRuleParameter1(RoomsNameExcluded_RuleParameterName, Localization.GetString("labelExcludeRoomsNames"), dataTables.Tables[RoomsNameExcluded_RuleParameterName], "FamilyTypeName", "Index", "FamilyTypeName", "Element");

            var rpSF = new RuleParameter();
            rpSF.Name = "separatorFloors";
            rpSF.Caption = Localization.GetString("labelFloors");
            rpSF.ValueString = "";
            rpSF.SetDataType(typeof(string));
            rpSF.ReadOnly = true;
            rpSF.Separtator = true;
            defaultSet.RuleParameters.Add(rpSF);

            defaultSet.AddRuleParameter(RoomParameter4FloorAltitudeTop_RuleParameterName, Localization.GetString("labelRoomParameterFloorAltitude"), dataTables.Tables[RoomParameter4FloorAltitudeTop_RuleParameterName], "FamilyTypeName", "Index", "FamilyTypeName", "Element");

            defaultSet.AddRuleParameter(RoomParameter4FloorAltitudeRough_RuleParameterName, Localization.GetString("labelRoomParameterFloorAltitudeRough"), dataTables.Tables[RoomParameter4FloorAltitudeRough_RuleParameterName], "FamilyTypeName", "Index", "FamilyTypeName", "Element");

            defaultSet.AddRuleParameter1(FloorsMaterial_RuleParameterName, Localization.GetString("labelFloorsMaterial"), dataTables.Tables[FloorsMaterial_RuleParameterName], "FamilyTypeName", "Index", "FamilyTypeName", "Element");

            return defaultSet;
        }

        /// <summary>
        /// Binds the stored set to the current dataTables and document, so it has to follow
        /// LoadConfigurationData. A null result is taken by every caller to mean no usable
        /// configuration.
        /// </summary>
        private RuleParameterSet DeserializeRuleParameterSet()
        {
            return RuleParameterSet.Deserialize(_serializationName, null, dataTables, _document);
        }

        /// <summary>
        /// Loads the multi-configuration set against the current tables, forwarding the optional
        /// rpss unchanged, and returns null when nothing could be loaded.
        /// </summary>
        public RuleParameterSetSet DeserializeRuleParameterSetSet(RuleParameterSetSet rpss = null)
        {
            RuleParameterSetSet ruleParameterSetSet = null;

            ruleParameterSetSet = RuleParameterSetSet.Deserialize(_serializationName, null, dataTables, _document, rpss);

            if (ruleParameterSetSet == null)
            {
                return null;
            }

            return ruleParameterSetSet;
        }

        /// <summary>
        /// Refreshes the editor's sets, renames the whole set and saves it under the serialization
        /// name at once. Returns false on any exception, including when no set editor form is
        /// currently held.
        /// </summary>
        public bool ChangeConfigurationName(string newName)
        {
            try
            {
                _formRuleParameterSetSet.RefreshSets();
                var ruleParameterSetSet = _formRuleParameterSetSet.RuleParameterSetSet;
                ruleParameterSetSet.Name = newName;
                ruleParameterSetSet.Serialize(_serializationName);
                return true;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the current set name, or an empty string when no set editor form is held or
        /// reading fails.
        /// </summary>
        public string GetConfigurationName()
        {
            try
            {
                return _formRuleParameterSetSet.RuleParameterSetSet.Name;
            }
            catch (Exception ex)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Fills rel (in command mode) and rebuilds dataTables with seven tables: excluded room
        /// names, door, window and floor materials, top and rough elevation parameters, and area
        /// parameters. Returns Cancelled when no rooms are found, when the rooms have no visible
        /// Length or Area parameters, or on error; canceled is set only for a user stop during the
        /// room scan or for an exception.
        /// </summary>
        public Result LoadConfigurationData(ref List<RelatedElementsList> rel, bool trySelected, ref bool canceled, bool config = false)
        {
            try
            {
                ProgressUtilities.ShowByCode("messgeUpdatingProject");
                List<Material> lDoorMaterials = null;
                List<Material> lWindowMaterials = null;
                List<Material> lFloorMaterials = null;
                List<string> roomNames = null;
                // In config mode candidates come from the whole document (every door, window and
                // floor, and every room name), so the picker lists are full even for rooms not yet
                // scanned.
                if (config)
                {
                    lDoorMaterials = GetMaterialsFromFaces(BuiltInCategory.OST_Doors);
                    lWindowMaterials = GetMaterialsFromFaces(BuiltInCategory.OST_Windows);
                    lFloorMaterials = GetMaterialsFromFloors();
                    roomNames = GetRoomNames();
                }
                else
                {
                    // In command mode only rooms from GetRoomsData count, and material candidates
                    // are limited to elements found near those rooms.
                    rel = GetRoomsData(trySelected, ref canceled);
                    if (rel == null || rel.Count == 0)
                    {
                        return Result.Cancelled;
                    }

                    // Each entry's AdditionalObject holds the category GetRoomsData tagged it
                    // with, and the entries are split by it. Only door and window entries feed
                    // face materials, and only floor entries feed layer materials.
                    var relDoorsLL = rel.Select(item => new { item, bic = (BuiltInCategory)item.AdditionalObject }).Where(a => a.bic == BuiltInCategory.OST_Doors)
                                .Select(a => a.item).ToList();

                    lDoorMaterials = GetMaterialsFromFaces(relDoorsLL);

                    var relFloorsLL = rel.Select(item => new { item, bic = (BuiltInCategory)item.AdditionalObject }).Where(a => a.bic == BuiltInCategory.OST_Floors)
                                .Select(a => a.item).ToList();

                    lFloorMaterials = GetMaterialsFromFloors(relFloorsLL);


                    var relWindowsLL = rel.Select(item => new { item, bic = (BuiltInCategory)item.AdditionalObject }).Where(a => a.bic == BuiltInCategory.OST_Windows)
                               .Select(a => a.item).ToList();

                    lWindowMaterials = GetMaterialsFromFaces(relWindowsLL);
                }

                // A new DataSet replaces the old one on every load, so sets bound earlier keep
                // referring to the previous tables.
                dataTables = new DataSet();

                // Rows for excluded room names are added only in config mode; in command mode this
                // table has no rows.
                var dtExcludedRooms = ElementInfoCS.GetElementsDataStructure();
                dtExcludedRooms.TableName = RoomsNameExcluded_RuleParameterName;
                if (roomNames != null)
                {
                    // Room-name rows are numbered from 0: the names ["Bath", "Hall"] give rows (0,
                    // null, "Bath", "Bath", "Bath") and (1, null, "Hall", "Hall", "Hall"). The
                    // parameter tables below are numbered from 1 instead.
                    var idx = -1;
                    foreach (var name in roomNames)
                    {
                        idx++;
                        dtExcludedRooms.Rows.Add(idx, null, name, name, name);
                    }
                }
                dataTables.Tables.Add(dtExcludedRooms);

                var doorMaterials = ElementInfoCS.GetElementsData(lDoorMaterials.Cast<Element>().ToList(), true);
                doorMaterials.TableName = DoorsMaterial_RuleParameterName;
                dataTables.Tables.Add(doorMaterials);

                var windowMaterials = ElementInfoCS.GetElementsData(lWindowMaterials.Cast<Element>().ToList(), true);
                windowMaterials.TableName = WindowsMaterial_RuleParameterName;
                dataTables.Tables.Add(windowMaterials);

                var floorMaterials = ElementInfoCS.GetElementsData(lFloorMaterials.Cast<Element>().ToList(), true);
                floorMaterials.TableName = FloorsMaterial_RuleParameterName;
                dataTables.Tables.Add(floorMaterials);


                var cat = CategoryUtils.GetCategory(_document, BuiltInCategory.OST_Rooms);
                // Lists the visible room instance parameters of the Length spec, which are the
                // candidates for both elevation targets.
                var instParam = InstaceTextParametersGetter.GetAllVisibleInstanceParameters(_document, cat, SpecTypeId.Length, false, true, false);
                if (instParam == null || instParam.Count == 0)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMissingParametersRoomsCategory"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                // Each row holds a running index starting at 1, the value of the dictionary pair
                // and its key three times, in the column layout that
                // ParameterInfo.GetElementsDataStructure4ParameterInfo provides.
                var instParam_Table_Lenght = ParameterInfo.GetElementsDataStructure4ParameterInfo();
                instParam_Table_Lenght.TableName = RoomParameter4FloorAltitudeTop_RuleParameterName;
                var idx2 = 0;
                foreach (var pair in instParam)
                {
                    idx2++;
                    instParam_Table_Lenght.Rows.Add(idx2, pair.Value, pair.Key, pair.Key, pair.Key);
                }
                dataTables.Tables.Add(instParam_Table_Lenght);

                // A copy is added instead of the same table because a DataTable instance cannot be
                // added twice; the copy also lets the rough choice be made on its own table.
                var instParam_Table_Lenght_Rough = instParam_Table_Lenght.Copy();
                instParam_Table_Lenght_Rough.TableName = RoomParameter4FloorAltitudeRough_RuleParameterName;
                dataTables.Tables.Add(instParam_Table_Lenght_Rough);

                cat = CategoryUtils.GetCategory(_document, BuiltInCategory.OST_Rooms);
                // A second query for room parameters of the Area spec feeds the area target table.
                // Finding none cancels the whole load even if Length parameters were found.
                instParam = InstaceTextParametersGetter.GetAllVisibleInstanceParameters(_document, cat, SpecTypeId.Area, false, true, false);
                if (instParam == null || instParam.Count == 0)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMissingParametersRoomsCategory"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                var instParam_Table_Area = ParameterInfo.GetElementsDataStructure4ParameterInfo();
                instParam_Table_Area.TableName = RoomParameter_RuleParameterName;
                var idx3 = 0;
                foreach (var pair in instParam)
                {
                    idx3++;
                    instParam_Table_Area.Rows.Add(idx3, pair.Value, pair.Key, pair.Key, pair.Key);
                }
                dataTables.Tables.Add(instParam_Table_Area);

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Setting canceled keeps the calling commands from adding a second "no data"
                // warning after this error message.
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error);
                canceled = true;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Collects the distinct materials of the compound layers of every floor type used by
        /// floors in the document, in the order they are first met. Returns null instead of a
        /// partial list if anything throws.
        /// </summary>
        private List<Material> GetMaterialsFromFloors()
        {
            try
            {
                List<Element> elements = CollectorUtils.GetElementsOfCategory(_document, BuiltInCategory.OST_Floors);
                List<Material> materials = new List<Material>();
                List<ElementId> listMaterialId = new List<ElementId>();

                foreach (Element element in elements)
                {
                    if (element is Floor floor)
                    {
                        List<CompoundStructureLayer> layers = CompoundStructureLayerUtils.GetCompoundStructureLayers(floor.FloorType);
                        foreach (CompoundStructureLayer layer in layers)
                        {
                            // Layers with no material carry InvalidElementId and are skipped;
                            // Contains keeps each id once, so a material shared by many floor
                            // types appears only once.
                            if (layer.MaterialId != ElementId.InvalidElementId && !listMaterialId.Contains(layer.MaterialId))
                            {
                                listMaterialId.Add(layer.MaterialId);
                            }
                        }
                    }
                }

                if (listMaterialId.Count > 0)
                {
                    foreach (var id in listMaterialId)
                    {
                        // Ids that do not resolve to a Material element are dropped silently.
                        var material = CollectorUtils.GetElement(_document, id) as Material;
                        if (material != null)
                        {
                            materials.Add(material);
                        }
                    }
                }

                return materials;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Collects the distinct materials painted on or assigned to any face of every element of
        /// the given category in the document, in first-met order; the config-mode candidates for
        /// doors and windows come from here.
        /// </summary>
        private List<Material> GetMaterialsFromFaces(BuiltInCategory builtInCategory)
        {
            try
            {
                List<Element> elements = CollectorUtils.GetElementsOfCategory(_document, builtInCategory);
                List<Material> materials = new List<Material>();
                List<ElementId> listMaterialId = new List<ElementId>();

                foreach (Element element in elements)
                {
                    // Faces without a material report InvalidElementId and are skipped by the
                    // check below.
                    List<Face> faces = FaceUtils.GetFacesAll(element);
                    foreach (Face face in faces)
                    {
                        if (face.MaterialElementId != ElementId.InvalidElementId && !listMaterialId.Contains(face.MaterialElementId))
                        {
                            listMaterialId.Add(face.MaterialElementId);
                        }
                    }
                }

                if (listMaterialId.Count > 0)
                {
                    foreach (var id in listMaterialId)
                    {
                        var material = CollectorUtils.GetElement(_document, id) as Material;
                        if (material != null)
                        {
                            materials.Add(material);
                        }
                    }
                }

                return materials;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Same layer-material collection as the document-wide overload, but limited to the floors
        /// held in the given related lists. Elements that are not Floor instances are skipped.
        /// </summary>
        private List<Material> GetMaterialsFromFloors(List<RelatedElementsList> relDoorsL)
        {
            try
            {
                List<Material> materials = new List<Material>();
                List<ElementId> listMaterialId = new List<ElementId>();

                // Flattens every entry's RelatedElements into one sequence, so a floor shared by
                // two rooms is read twice but its materials are still added once.
                foreach (var element in relDoorsL.SelectMany(rel => rel.RelatedElements, (rel, o) => o))
                {
                    if (element is Floor floor)
                    {
                        List<CompoundStructureLayer> layers = CompoundStructureLayerUtils.GetCompoundStructureLayers(floor.FloorType);
                        foreach (CompoundStructureLayer layer in layers)
                        {
                            if (layer.MaterialId != ElementId.InvalidElementId && !listMaterialId.Contains(layer.MaterialId))
                            {
                                listMaterialId.Add(layer.MaterialId);
                            }
                        }
                    }
                }

                if (listMaterialId.Count > 0)
                {
                    foreach (var id in listMaterialId)
                    {
                        var material = CollectorUtils.GetElement(_document, id) as Material;
                        if (material != null)
                        {
                            materials.Add(material);
                        }
                    }
                }

                return materials;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Same face-material collection as the category overload, but over the related elements of
        /// the given lists, which LoadConfigurationData fills with the door or window entries of
        /// the scanned rooms.
        /// </summary>
        private List<Material> GetMaterialsFromFaces(List<RelatedElementsList> relDoorsL)
        {
            try
            {
                List<Material> materials = new List<Material>();
                List<ElementId> listMaterialId = new List<ElementId>();

                foreach (var element in relDoorsL.SelectMany(rel => rel.RelatedElements, (rel, o) => o))
                {
                    List<Face> faces = FaceUtils.GetFacesAll(element);
                    foreach (Face face in faces)
                    {
                        if (face.MaterialElementId != ElementId.InvalidElementId && !listMaterialId.Contains(face.MaterialElementId))
                        {
                            listMaterialId.Add(face.MaterialElementId);
                        }
                    }
                }

                if (listMaterialId.Count > 0)
                {
                    foreach (var id in listMaterialId)
                    {
                        var material = CollectorUtils.GetElement(_document, id) as Material;
                        if (material != null)
                        {
                            materials.Add(material);
                        }
                    }
                }

                return materials;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// For each room it sums door and window contributions and writes the total into the chosen
        /// area parameter. A contribution is width times height in WidthxHeight mode, otherwise the
        /// largest face of each chosen material on each solid. Floor entries are never counted
        /// because the category check only accepts doors and windows.
        /// </summary>
        private void CalculateArea(List<RelatedElementsList> relatedElementsList, RuleParameterSet ruleParameterSet)
        {
            var pInfoArea = ruleParameterSet.GetRuleParameter(RoomParameter_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() as ParameterInfo;
            if (pInfoArea == null)
            {
                return;
            }
            var pParameterName = pInfoArea.Name;

            var includedDoors = ruleParameterSet.GetValueBoolean(IncludedDoors_RuleParameterName);
            var includedWindows = ruleParameterSet.GetValueBoolean(IncludedWindows_RuleParameterName);

            var whDoors = ruleParameterSet.GetValueBoolean(WidthHeightDoors_RuleParameterName);
            var whWindows = ruleParameterSet.GetValueBoolean(WidthHeightWindows_RuleParameterName);

            var rpDoorMaterials = ruleParameterSet.GetRuleParameter(DoorsMaterial_RuleParameterName);
            var rpWindowMaterials = ruleParameterSet.GetRuleParameter(WindowsMaterial_RuleParameterName);

            RuleParameter rpRoomsNameExcluded = ruleParameterSet.GetRuleParameter(RoomsNameExcluded_RuleParameterName);


            // Builds the distinct room ids: entries [A doors, A windows, A floors, B windows] give
            // ["A", "B"], so each room is written once however many entries it has.
            var roomUids = relatedElementsList.Select(item => new { item, uid = item.MainElement.UniqueId }).Select(a => a.uid).Distinct().ToList();
            foreach (var uidR in roomUids)
            {

                // Gathers all entries for this room; FirstOrDefault is never null here because the
                // id came from these same entries.
                var relatedList = relatedElementsList.Select(item => new { item, uid = item.MainElement.UniqueId }).Where(a => a.uid == uidR)
                                .Select(a => a.item);
                var room = relatedList.FirstOrDefault().MainElement;
                var area = 0.0;
                foreach (var rel in relatedList) //rel - data for one room
                {
                    // Skips a whole door or window entry when its category is switched off, and
                    // always skips floor entries.
                    if (!IsIncluedInCalculations(rel, includedDoors, includedWindows))
                    {
                        continue;
                    }
                    foreach (var element in rel.RelatedElements)
                    {
                        var familyInstance = element as FamilyInstance;
                        // An opening counts only if it touches this room on its to or from side
                        // and at least one side is a room whose name is not excluded.
                        if (familyInstance == null || !IsIncluedInCalculations(familyInstance, rpRoomsNameExcluded, room as Room))
                        {
                            continue;
                        }


                        // WidthxHeight is chosen per category: for a door 0.9 wide and 2.1 high,
                        // 0.9 × 2.1 = 1.89 is added to the room total.
                        if (CalculateWH(rel, whDoors, whWindows))
                        {
                            var width = 0.0;
                            var height = 0.0;
                            RoomWalls.GetWidthAndHeight(familyInstance, ref width, ref height);
                            area += width * height;
                        }
                        else
                        {
                            // In material mode the chosen names for the entry's category are used.
                            // A null list adds nothing for this element, while an empty list adds
                            // zero.
                            var materialsValueStrings = GetMaterialsValueStrings(rel, rpDoorMaterials, rpWindowMaterials);
                            if (materialsValueStrings != null)
                            {
                                List<Solid> solids = new List<Solid>();
                                ElementUtils.GeometryUtils.SolidExtensionUtils.GetSolids(element, ref solids, true);

                                foreach (var matName in materialsValueStrings)
                                {
                                    foreach (var solid in solids)
                                    {
                                        var area1 = 0.0;
                                        // Keeps the faces whose material name equals matName,
                                        // sorted by area descending, so that First below is the
                                        // largest. Faces of 1.2, 1.2 and 0.05 with that material
                                        // give 1.2, so only one of two equal opposite faces is
                                        // counted.
                                        var tmpComp = FaceUtils.GetFacesAll(solid).Select(item => new { item, matName = ElementInfoUtils.GetFaceMaterialName(_document, item) })
                                            .Select(a => new { a, area1 = a.item.Area }).OrderByDescending(a => a.area1).Where(a => a.a.matName == matName)
                                            .Select(a => new { area1 = a.area1, item1 = a.a.item }).ToList();
                                        if (tmpComp.Count() > 0)
                                        {
                                            area1 = tmpComp.First().area1;
                                        }
                                        // Adds zero when the solid has no face of this material.
                                        // Each chosen material is summed separately over every
                                        // solid of the element.
                                        area += (double)area1;
                                    }
                                }
                            }
                        }
                    }
                }

                // Written for every room with at least one entry, so a room whose openings are all
                // excluded or all skipped gets 0.
                ElementUtils.ParameterUtilsAc.SetParameterValue(room, pParameterName, area);
            }
        }

        /// <summary>
        /// Decides whether an opening counts for room. It answers false when room is null, when
        /// room's own name is excluded, or when the opening's to and from rooms both differ from
        /// room. Otherwise it answers true when at least one of the opening's to or from rooms
        /// exists and does not carry an excluded name. Exceptions give false.
        /// </summary>
        private bool IsIncluedInCalculations(FamilyInstance familyInstance, RuleParameter rpRoomsNameExcluded, Room room)
        {
            try
            {
                if (room == null)
                {
                    return false;
                }
                var roomUid = room.UniqueId;
                var toFromOrToFrom = false;
                var rooToIsIncluded = true;
                var rooFromIsIncluded = true;
                List<string> valueStrings = rpRoomsNameExcluded.DataSource.ValueStrings;
                // An excluded current room rejects every opening at once, before any to or from
                // lookup.
                var roomName = ParameterUtilsAc.GetParameterValueString(room, BuiltInParameter.ROOM_NAME);
                foreach (var roomN in valueStrings)
                {
                    if (roomN == roomName)
                    {
                        return false;
                    }
                }

                Room roomTo = null;
                Room roomFrom = null;
                // A two-room result is read as index 0 to and index 1 from. Any other count leaves
                // both null, and the point tests below then try to match each side to the current
                // room.
                var rooms = SpatialElementUtils.GetRoomToFrom(familyInstance);
                if (rooms != null && rooms.Count == 2)
                {
                    roomTo = rooms[0];
                    roomFrom = rooms[1];
                }
                // The point tests can only fill an empty side with the current room, never with
                // its neighbour.
                if (roomTo == null && SpatialElementUtils.IsRoomToBySpatialPoint(familyInstance, room))
                {
                    roomTo = room;
                }
                if (roomFrom == null && SpatialElementUtils.IsRoomFromBySpatialPoint(familyInstance, room))
                {
                    roomFrom = room;
                }

                // A missing side can never count, and a side equal to the current room marks the
                // opening as belonging to it.
                if (roomFrom == null)
                {
                    rooFromIsIncluded = false;
                }
                else if (roomFrom.UniqueId == roomUid)
                {
                    toFromOrToFrom = true;
                }


                if (roomTo == null)
                {
                    rooToIsIncluded = false;
                }
                else if (roomTo.UniqueId == roomUid)
                {
                    toFromOrToFrom = true;
                }

                // For example, a door between Hall and Corridor, checked from Kitchen, has neither
                // side equal to Kitchen and is rejected here.
                if (!toFromOrToFrom)
                {
                    return false;
                }

                // The name checks read the instance's FromRoom and ToRoom properties. For a door
                // between Kitchen and an excluded Corridor, the Corridor side is dropped, the
                // Kitchen side remains, and the door counts for Kitchen.
                if (rooFromIsIncluded)
                {
                    var roomNameFrom = ParameterUtilsAc.GetParameterValueString(familyInstance.FromRoom, BuiltInParameter.ROOM_NAME);
                    foreach (var roomN in valueStrings)
                    {
                        if (roomN == roomNameFrom)
                        {
                            rooFromIsIncluded = false;
                            break;
                        }
                    }
                }

                if (rooToIsIncluded)
                {
                    var roomNameTo = ParameterUtilsAc.GetParameterValueString(familyInstance.ToRoom, BuiltInParameter.ROOM_NAME);
                    foreach (var roomN in valueStrings)
                    {
                        if (roomN == roomNameTo)
                        {
                            rooToIsIncluded = false;
                            break;
                        }
                    }
                }

                // True when at least one side survives the name exclusion.
                return rooToIsIncluded || rooFromIsIncluded;
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// For each room with a floor entry, takes the highest face height from the floor faces
        /// found to be along Z as the top elevation. Then, walking the floors top-down, it uses the
        /// first floor that contains a chosen floor material to derive the rough elevation as that
        /// floor's top minus the layer thickness above the material.
        /// </summary>
        private void CalculateFloors(List<RelatedElementsList> relatedElementsList, RuleParameterSet ruleParameterSet)
        {
            var rpFloorsMaterial = ruleParameterSet.GetRuleParameter(FloorsMaterial_RuleParameterName);
            var pInfoFATop = ruleParameterSet.GetRuleParameter(RoomParameter4FloorAltitudeTop_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() as ParameterInfo;
            var pInfoFARough = ruleParameterSet.GetRuleParameter(RoomParameter4FloorAltitudeRough_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() as ParameterInfo;

            // Read without a null check; CommandUpdateFloorElevations confirms both parameters
            // before calling, and other callers have to do the same.
            var pParameterNameFATop = pInfoFATop.Name;
            var pParameterNameFARough = pInfoFARough.Name;

            // Rooms are grouped by UniqueId exactly as in CalculateArea, so each room is written
            // at most once per floor entry.
            var roomUids = relatedElementsList.Select(item => new { item, uid = item.MainElement.UniqueId }).Select(a => a.uid).Distinct().ToList();
            foreach (var uidR in roomUids)
            {
                var relatedList = relatedElementsList.Select(item => new { item, uid = item.MainElement.UniqueId }).Where(a => a.uid == uidR).Select(a => a.item);
                var room = relatedList.FirstOrDefault().MainElement;
                var pointAndElementAll = new List<PointAndElement>();
                foreach (var rel in relatedList) //rel - data for one room
                {
                    // GetRoomsData adds at most one floor entry per room, so this block runs at
                    // most once for each room.
                    if ((BuiltInCategory)rel.AdditionalObject == BuiltInCategory.OST_Floors)
                    {
                        foreach (var element in rel.RelatedElements)
                        {
                            // Keeps planar faces whose normal the collinearity check accepts
                            // against the Z axis within 0.001, pairing each face origin with its
                            // floor. On such a face the origin's Z is the face height.
                            var pointAndElementAll1 = FaceUtils.GetFacesAll(element).Select(item => new { item, pf = item as PlanarFace })
                            .Where(a => a.pf != null && VectorUtils.IsCollinearVectors(a.pf.FaceNormal, XYZ.BasisZ, 0.001))
                            .Select(a => new PointAndElement(a.pf.Origin, element));
                            pointAndElementAll.AddRange(pointAndElementAll1);
                        }

                        // Sorts all kept faces from highest to lowest, so the first one gives the
                        // top elevation and each floor is first met at its highest face.
                        var pointAndElementUp = pointAndElementAll.AsEnumerable().OrderByDescending(item => item.Point.Z)
                                        .Select(a => new { item = a, z = a.Point.Z }).Select(a => a.item);

                        var dictF = new Dictionary<string, double>();
                        if (pointAndElementUp.Count() > 0)
                        {
                            // zTop comes from the highest face of any floor in range, even one
                            // that holds none of the chosen materials.
                            var fFloorUp = pointAndElementUp.FirstOrDefault();
                            var zTop = fFloorUp.Point.Z;
                            var zRough = fFloorUp.Point.Z;
                            var thickness = 0.0;
                            var datas = new List<double>();

                            // Each floor is handled once, at its highest face; dictF records which
                            // floors were seen so that lower faces of the same floor are skipped.
                            foreach (var item in pointAndElementUp.ToList())
                            {
                                var floor = item.Element as Floor;
                                // zRough is moved to this floor's top face and datas is cleared,
                                // so the result always belongs to one floor.
                                if (!dictF.ContainsKey(floor.UniqueId))
                                {
                                    datas = new List<double>();
                                    zRough = item.Point.Z;
                                    dictF.Add(floor.UniqueId, item.Point.Z);
                                    //get material only
                                    var dataTT = rpFloorsMaterial.DataSource.ValueStrings;
                                    foreach (var vs in dataTT)
                                    {
                                        var material = rpFloorsMaterial.DataSource.GetObjectValueByName(vs) as Material;
                                        if (material != null && floor != null)
                                        {
                                            // For each chosen material, adds up the layer widths
                                            // in the order GetCompoundStructureLayers returns them
                                            // until the first layer with that material. Tile 0.02,
                                            // Screed 0.06, Concrete 0.2 with Concrete chosen gives
                                            // 0.08; a material that is not present adds nothing.
                                            thickness = 0.0;
                                            var materialIDInt = material.Id.IntOrLong();
                                            var strCompountLayers = CompoundStructureLayerUtils.GetCompoundStructureLayers(floor.FloorType);
                                            if (strCompountLayers != null && strCompountLayers.Count > 0)
                                            {
                                                foreach (var sl in strCompountLayers)
                                                {
                                                    if (sl.MaterialId.IntOrLong() == materialIDInt)
                                                    {
                                                        datas.Add(thickness);
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        thickness += sl.Width;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Stops at the first floor that yields any depth, so lower
                                    // floors are ignored once a chosen material is found.
                                    if (datas.Count > 0)
                                    { break; }
                                }
                            }

                            // With several chosen materials the smallest depth wins: Screed at
                            // 0.02 and Concrete at 0.08 give 0.02.
                            var dataInt = datas.OrderBy(item => item);
                            if (dataInt != null && dataInt.Count() > 0)
                            {
                                // With top face 10.0 and depth 0.08, rough = 10.0 − 0.08 = 9.92.
                                // When no floor holds a chosen material, rough is left unwritten
                                // and only top is set.
                                ElementUtils.ParameterUtilsAc.SetParameterValue(room, pParameterNameFARough, zRough - dataInt.First());
                            }
                            ElementUtils.ParameterUtilsAc.SetParameterValue(room, pParameterNameFATop, zTop);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for a door entry with door WidthxHeight on or a window entry with window
        /// WidthxHeight on. A floor entry is never true.
        /// </summary>
        private bool CalculateWH(RelatedElementsList rel, bool whDoors, bool whWindows)
        {
            switch ((BuiltInCategory)rel.AdditionalObject)
            {
                case BuiltInCategory.OST_Doors:
                    {
                        if (whDoors)
                        {
                            return true;
                        }
                        break;
                    }
                case BuiltInCategory.OST_Windows:
                    {
                        if (whWindows)
                        {
                            return true;
                        }
                        break;
                    }
            }

            return false;
        }

        private double GetFactor(RelatedElementsList rel, double fDoors, double fWindows)
        {
            switch ((BuiltInCategory)rel.AdditionalObject)
            {
                case BuiltInCategory.OST_Doors:
                    {
                        return fDoors;
                    }
                case BuiltInCategory.OST_Windows:
                    {
                        return fWindows;
                    }
            }

            return 0.0;
        }

        /// <summary>
        /// The category gate used by CalculateArea: doors and windows pass according to their
        /// Included flag, and every other category, floors included, is rejected.
        /// </summary>
        private bool IsIncluedInCalculations(RelatedElementsList rel, bool includeDoors, bool includeWindows)
        {
            switch ((BuiltInCategory)rel.AdditionalObject)
            {
                case BuiltInCategory.OST_Doors:
                    {
                        if (includeDoors)
                        {
                            return true;
                        }
                        break;
                    }
                case BuiltInCategory.OST_Windows:
                    {
                        if (includeWindows)
                        {
                            return true;
                        }
                        break;
                    }
            }

            return false;
        }

        private Material GetMaterial(RelatedElementsList rel, RuleParameter rpDoorMaterials, RuleParameter rpWindowMaterials, string materialName)
        {
            try
            {
                switch ((BuiltInCategory)rel.AdditionalObject)
                {
                    case BuiltInCategory.OST_Doors:
                        {
                            return rpDoorMaterials.DataSource.GetObjectValueByName(materialName) as Material;
                        }
                    case BuiltInCategory.OST_Windows:
                        {
                            return rpWindowMaterials.DataSource.GetObjectValueByName(materialName) as Material;
                        }
                }
            }
            catch (Exception ex)
            { }
            return null;
        }

        /// <summary>
        /// Builds the related lists for each valid room: at most one door entry, one window entry
        /// and one floor entry, each added only when non-empty and tagged with its category in
        /// AdditionalObject. Returns null when no rooms exist, when the user cancels, or on error.
        /// </summary>
        private List<RelatedElementsList> GetRoomsData(bool trySelected, ref bool canceled)
        {
            try
            {
                List<Element> elements = null;
                // A selection is tried only when asked; an empty or missing selection falls back
                // to every Room among the document's spatial elements.
                if (trySelected)
                {
                    elements = SelectionUtils.GetElementsSelected(_uiApp, BuiltInCategory.OST_Rooms, typeof(Room));
                }
                if (elements == null || elements.Count == 0)
                {
                    elements = CollectorUtils.GetElementsOfClass(_document, typeof(SpatialElement)).Where(item => item is Room).ToList();
                }
                if (elements == null || elements.Count == 0)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoRelatedElements", Utilities.Utilities.GetLabelFor(_document, BuiltInCategory.OST_Rooms)), MessageBoxIcon.Warning);
                    return null;
                }
                var rel = new List<RelatedElementsList>();
                var iMax = elements.Count;
                var sMax = iMax.ToString();
                Progress.ShowCancelButton();
                var i = 0;
                Progress.ProgressInit(iMax);
                foreach (var element in elements)
                {
                    i++;
                    Progress.ProgressNext();
                    Progress.SetComment(i.ToString() + " / " + sMax);
                    // A user stop returns null with canceled set, which LoadConfigurationData
                    // passes on so the commands show no further warning.
                    if (Progress.WasTerminatedByUser)
                    {
                        canceled = true;
                        rel = null;
                        return null;
                    }

                    // Rooms with an area of 0.001 or less are skipped, which drops unplaced or
                    // unenclosed rooms since they report zero area.
                    if (element is Room room && room.Area > 0.001)
                    {
                        try
                        {
                            var locPoint = LocationUtils.GetLocationPointPoint(room);
                            var rlpz = locPoint.Z;
                            // Doors and windows are the family instances caught by collectors
                            // built from the room's bounding box, each limited to its category.
                            var fecElements = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(room, true);
                            fecElements.OfCategory(BuiltInCategory.OST_Doors);
                            //doors
                            var rlDoors = new RelatedElementsList(room);
                            rlDoors.AdditionalObject = BuiltInCategory.OST_Doors;
                            foreach (var o in fecElements)
                            {
                                if (o is FamilyInstance)
                                {
                                    rlDoors.AddRelatedElement(o);
                                }
                            }
                            if (rlDoors.RelatedElements.Count > 0)
                            {
                                rel.Add(rlDoors);
                            }
                            //Windows
                            var fecWindows = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(room, true);
                            fecWindows.OfCategory(BuiltInCategory.OST_Windows);
                            var rlWindows = new RelatedElementsList(room);
                            rlWindows.AdditionalObject = BuiltInCategory.OST_Windows;
                            foreach (var o in fecWindows)
                            {
                                if (o is FamilyInstance)
                                {
                                    rlWindows.AddRelatedElement(o);
                                }
                            }
                            if (rlWindows.RelatedElements.Count > 0)
                            {
                                rel.Add(rlWindows);
                            }
                            //Floors
                            var bb = new XYZ(locPoint.X, locPoint.Y, locPoint.Z - 3.50);
                            var tt = new XYZ(locPoint.X, locPoint.Y, locPoint.Z + 2.0);
                            // Floors are searched in a box that is only a vertical segment at the
                            // room's location point, from 3.5 below to 2.0 above it in document
                            // units.
                            var fecFloors = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(_document, bb, tt, true);
                            fecFloors.OfCategory(BuiltInCategory.OST_Floors).OfClass(typeof(Floor));
                            var rlFlors = new RelatedElementsList(room);
                            rlFlors.AdditionalObject = BuiltInCategory.OST_Floors;
                            foreach (var o in fecFloors)
                            {
                                if (o is Floor floor)
                                {
                                    // A floor is kept when any planar face origin lies within 2.0
                                    // of the room point's height. Non-planar faces get −99000 so
                                    // they never match: for a room at Z = 0, a face at −0.1 passes
                                    // and one at −3.0 fails.
                                    var pfo = FaceUtils.GetFacesAll(floor).Select(item => new { item, pf = item as PlanarFace })
                                        .Select(a => new { a, pfo = (a.pf == null) ? (XYZ)null : a.pf.Origin })
                                        .Select(a => new { a, pfoZ = (a.pfo == null) ? -99000.0 : a.pfo.Z })
                                        .Select(a => new { a, dist = Math.Abs(rlpz - a.pfoZ) })
                                        .Where(a => a.dist < 2.0).Select(a => a.a.a.a.item).ToList();
                                    if (pfo.Count() > 0)
                                    {
                                        rlFlors.AddRelatedElement(o);
                                    }
                                }
                            }
                            if (rlFlors.RelatedElements.Count > 0)
                            {
                                rel.Add(rlFlors);
                            }
                        }
                        catch
                        {

                        }
                    }

                }

                ProgressUtilities.SetProgressMargue(true, true);
                return rel;

            }
            catch (Exception ex)
            {
            }
            Progress.ProgressMargue();
            return null;
        }

        /// <summary>
        /// Blocks closing the editor until area, top-elevation and rough-elevation parameters are
        /// all chosen, warning about the first one missing. A sender that is not a RuleParameterSet
        /// throws inside the try, and that also cancels.
        /// </summary>
        private void ValidateRuleParameterSet(object sender, CancelEventArgs e)
        {
            try
            {
                var ruleParameterSet = sender as RuleParameterSet;
                if (!(ruleParameterSet.GetRuleParameter(RoomParameter_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() is ParameterInfo pInfoArea))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoRoomParameterForArea"), MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
                if (!(ruleParameterSet.GetRuleParameter(RoomParameter4FloorAltitudeTop_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() is ParameterInfo pInfoFATop))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoRoomParameterForFloorAltitude"), MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
                if (!(ruleParameterSet.GetRuleParameter(RoomParameter4FloorAltitudeRough_RuleParameterName).DataSource.GetObjectValueBySelectedDisplayName() is ParameterInfo pInfoFARough))
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageNoRoomParameterForFloorRoughAltitude"), MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }

                e.Cancel = false;
            }
            catch (Exception ex)
            {
                e.Cancel = true;
            }
        }

        private List<string> GetRoomNames()
        {
            try
            {
                // Returns the distinct non-empty room names in alphabetical order, or null on
                // error; LoadConfigurationData uses them as the excluded-room candidates in config
                // mode.
                return CollectorUtils.GetElementsOfCategory(_document, BuiltInCategory.OST_Rooms).Select(item => new { item, name = ParameterUtilsAc.GetParameterValueString(item, BuiltInParameter.ROOM_NAME) })
                    .OrderBy(a => a.name).Where(a => !string.IsNullOrEmpty(a.name)).Select(a => a.name).Distinct().ToList();
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the chosen material names for a door or window entry, and null for any other
        /// category or on error; CalculateArea treats null as nothing to add.
        /// </summary>
        private List<string> GetMaterialsValueStrings(RelatedElementsList rel, RuleParameter rpDoorMaterials, RuleParameter rpWindowMaterials)
        {
            try
            {
                switch ((BuiltInCategory)rel.AdditionalObject)
                {
                    case BuiltInCategory.OST_Doors:
                        {
                            return rpDoorMaterials.DataSource.ValueStrings;
                        }
                    case BuiltInCategory.OST_Windows:
                        {
                            return rpWindowMaterials.DataSource.ValueStrings;
                        }
                }
            }
            catch (Exception ex)
            { }
            return null;
        }

        /// <summary>
        /// The multi-configuration folder, fixed as "AC5" for this calculator.
        /// </summary>
        public string GetLibraryLocation()
        {
            return _multiconfigurationFolder;
        }

        /// <summary>
        /// The base name used for every load and save of this calculator's rule sets.
        /// </summary>
        public string GetSerializationName()
        {
            return _serializationName;
        }

        /// <summary>
        /// Supplied from outside through the controller interface; nothing in this class reads or
        /// sets it.
        /// </summary>
        public IDefaultConfigurationControler DefaultConfiguration { get; set; }
    }
}
