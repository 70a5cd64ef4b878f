/*
 * Shows a rule parameter set as editable rows in a grid dialog and writes edits back into the set
 * when the user confirms. BindData turns the set into a DataTable and binds it, and
 * InitalizeGridLook then swaps each row's Value cell for a checkbox, button, lookup or read-only
 * style according to its parameter; both run again whenever a cell change or a grid recalculation
 * produces a new set. Cell events check numbers through a supplied check function, commit checkbox
 * and combo edits at once, and track pending changes through the Apply button and applyPerformed.
 * Lock state lives in the virtual grid manager and is reapplied after every layout pass. Window
 * position and size are kept in static fields shared by all instances and are also handed to
 * FormSettingsManager on close.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Drawing;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.FormSettings;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.SerializationUtils;
using AG = LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Global;

using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.Properties;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    public partial class FormExtendedRuleParameters:Form, ISettingsProvider,IF1Help
    {
        /// <summary>
        /// Exposes only the caption column width; if the grid has no Caption column, the lookup
        /// failure is swallowed and the getter returns an empty dictionary.
        /// </summary>
        SerializableDictionary<string, object> ISettingsProvider.Settings
        {
            get
            {
                SerializableDictionary<string, object> oSettings = new SerializableDictionary<string, object>();

                try
                {
                    oSettings.Add("CaptionWidth", dgData.Columns["Caption"].Width);
                }
                catch { }

                return oSettings;
            }
            set
            {
                try
                {
                    if (value != null && value.ContainsKey("CaptionWidth"))
                    {
                        // The stored value must unbox as int; any other type makes the cast throw,
                        // and the width stays as it is.
                        dgData.Columns["Caption"].Width = (int)value["CaptionWidth"];
                    }
                }
                catch
                {
                }
            }
        }

        /// <exclude/>
        System.Func<string, double, bool> _checkValuesFunc;

        

        /// <exclude/>
        public RuleParameterSet ParameterSet;

        /// <exclude/>
        protected bool _isLoaded = false;
       
        /// <summary>
        /// Table bound to the grid; ParameterSet.Refresh reads edits back from it, so it must be
        /// the table currently shown.
        /// </summary>
        System.Data.DataTable _data;
        /// <exclude/>
        public Document _doc;
        /// <summary>
        /// Tells the caller why the dialog closed when DialogResult alone cannot, since Adjust View
        /// and value selection both close with Cancel.
        /// </summary>
        public FormExitCodes ExitCode;

        /// <summary>
        /// Static, so the position and size of the last closed instance carry over to the next one
        /// opened in the same process; all zero until one closes.
        /// </summary>
        static int locationX, locationY, formHeight, formWidth;

        #region LocationHandling

        void SetPosition()
        {
            // A zero X means no instance has closed yet, so the current position is kept; a window
            // that was closed at exactly X 0 is treated the same way.
            if (locationX != 0)
            {
                this.Location = new Point(locationX, locationY);
                this.Size = new Size(formWidth, formHeight);
            }
        }

        #endregion LocationHandling

        #region VirtualGrid
        /// <summary>
        /// Grid type copied into the temporary grid built by the spacing button.
        /// </summary>
        VirtualGridType gridType;
        /// <summary>
        /// Holds the lock state and the current grid; it is null with the five-argument
        /// constructor, where lock and recalculation actions end in their catch blocks.
        /// </summary>
        IVirtualGridManager vgManager;

        /// <summary>
        /// When set, Load places the window at the mouse instead of at the fixed start position.
        /// </summary>
        public bool LocateOnMousePoint;

        /// <summary>
        /// When set, replaces the built-in lookup dialog opened by CellClick.
        /// </summary>
        public DataGridViewCellEventHandler ExternalCellClickEventHandler;
        /// <summary>
        /// When set, replaces the built-in Calculate_Array_Distance checkbox handling; the changed
        /// flag and the Apply button are still updated.
        /// </summary>
        public DataGridViewCellEventHandler ExternalCellValueChangedEventHandler;
        /// <summary>
        /// Called by OK after the set is refreshed and serialized; setting Cancel keeps the dialog
        /// open.
        /// </summary>
        public System.ComponentModel.CancelEventHandler ExternalFormValidator;

        /// <summary>
        /// Called at the end of BindData and of Load; since it can only be assigned after
        /// construction, the BindData call made by the constructor never reaches it.
        /// </summary>
        public Action<FormExtendedRuleParameters> ExternalBindDataCallback;

        #endregion VirtualGrid


        /// <exclude/>
        public FormExtendedRuleParameters()
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                // F1 on the dialog opens the application help through OpenHelp.
                this.HelpRequested += new HelpEventHandler(OpenHelp);
                this.Disposed += (s, ev) => { if (separatorFont != null) { separatorFont.Dispose(); separatorFont = null; } };
            }
        }

        /// <summary>
        /// Only the seven-argument constructor sets this, so only that path loads saved form
        /// settings in Load.
        /// </summary>
        private bool PersistSizeAndLocation;

        /// <exclude/>
        public FormExtendedRuleParameters(
            RuleParameterSet oParameterSet, 
            string formText, 
            bool columnHeadersVisible, 
            Document doc, 
            System.Func<string, double, bool>checkValuesFunc, 
            VirtualGridType gridType, 
            IVirtualGridManager vgManager):this()
        {
            this.PersistSizeAndLocation = true;

            this.vgManager = vgManager;
            this.gridType = gridType;

            _checkValuesFunc = checkValuesFunc;
            // Assigned before BindData because ToDataTable receives the document.
            this._doc = doc;

            ParameterSet = oParameterSet;

            // Binding has to come before the width changes below, since the Caption and Value
            // columns only exist once the table is bound.
            BindData(ParameterSet);

            dgData.ColumnHeadersVisible = columnHeadersVisible;

            // Widths of 10 or less count as unset and keep the bound column's default; for example
            // 8 is ignored and 120 is applied.
            if(oParameterSet.CaptionWidth >10)
            {
                try 
                { 
                    if (dgData.Columns.Contains("Caption"))
                    {
                        dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
                    }
                }catch {}
            }

            if (oParameterSet.ValueWidth > 10)
            {
                try 
                {
                    if(dgData.Columns.Contains("Value"))
                    {
                        dgData.Columns["Value"].Width = oParameterSet.ValueWidth; 
                    }
                 }catch {}
            }


            // A null title keeps the designer text.
            if (formText != null)
            {
                this.Text = formText;
            }



        }

        /// <summary>
        /// Same setup without a grid manager; the lock button becomes a labelled Delete button, and
        /// size persistence stays off.
        /// </summary>
        /// <summary>Same setup with no check of typed numbers: every value is accepted.</summary>
        public FormExtendedRuleParameters(RuleParameterSet oParameterSet, string formText, bool columnHeadersVisible, Document doc)
            : this(oParameterSet, formText, columnHeadersVisible, doc, (name, value) => true)
        {
        }

        public FormExtendedRuleParameters(RuleParameterSet oParameterSet, string formText, bool columnHeadersVisible, Document doc, System.Func<string, double, bool> checkValuesFunc):this()
        {
           
            // Reapplies the designer layout and renames the control buttonDelete; its Click and
            // MouseMove handlers are still the lock handlers.
            this.buttonLock.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonLock.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonLock.Location = new System.Drawing.Point(3, 3);
            this.buttonLock.MaximumSize = new System.Drawing.Size(60, 40);
            this.buttonLock.MinimumSize = new System.Drawing.Size(26, 23);
            this.buttonLock.Name = "buttonDelete";
            this.buttonLock.Size = new System.Drawing.Size(60, 23);
            this.buttonLock.TabIndex = 25;
            this.buttonLock.UseVisualStyleBackColor = false;
            this.buttonLock.Text = Ac.Mui.Localization.GetString("globalCaptionDelete");
            this.buttonLock.Refresh();
            this.Refresh();

            _checkValuesFunc = checkValuesFunc;
            this._doc = doc;
            this.ParameterSet = oParameterSet;

            this.BindData(this.ParameterSet);
            this.dgData.ColumnHeadersVisible = columnHeadersVisible;

            if (oParameterSet.CaptionWidth > 10)
            {
                // Unlike the other constructor, a missing column is handled only by the catch.
                try { dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth; }
                catch { }
            }

            if (oParameterSet.ValueWidth > 10)
            {
                try
                {
                    dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
                }
                catch { }
            }

            if (formText != null)
            {
                this.Text = formText;
            }
        }
        /// <exclude/>
        public void BindData(RuleParameterSet oParameterSet)
        {
            // Replaces the current set, which is how a recalculated set from the spacing button
            // takes over the dialog.
            ParameterSet = oParameterSet;
            try
            {
                // Every call rewrites the parsed boolean of Calculate_Array_Distance as True or
                // False before the table is built, so the checkbox shows the stored value; a missing
                // parameter or a value that does not parse as a boolean is left alone.
                RuleParameter _parameter = ParameterSet.GetRuleParameter("Calculate_Array_Distance");

                if (_parameter != null)
                {
                    bool _value = false;
                    if (bool.TryParse(_parameter.ValueString, out _value))
                    {
                        _parameter.ValueString = _value.ToString();
                    }
                }
            }
            catch { }

            // The table is rebuilt from the set on every call, so grid edits not yet pushed by
            // RefreshParameterSet are lost.
            _data = oParameterSet.ToDataTable(_doc);
            // IsValueChanged marks rows edited in the Value column; Group is filled per row by
            // InitalizeGridLook.
            _data.Columns.Add("IsValueChanged", typeof(bool));
            _data.Columns.Add("Group", typeof(string));

           
                // Assigning the data source regenerates the bound columns, so the visibility and
                // read-only settings below have to follow it.
                dgData.DataSource = _data;
          

          
                
                // Name and the RuleParameter object column stay bound but hidden; CellClick reads
                // the parameter object from the RuleParameter cell.
                dgData.Columns["Name"].Visible = false;
                dgData.Columns["Name"].ReadOnly = true;

                dgData.Columns["RuleParameter"].Visible = false;
                dgData.Columns["RuleParameter"].ReadOnly = true;

                dgData.Columns["Caption"].ReadOnly = true;
                dgData.Columns["Value"].ReadOnly = false;

                // Value takes up whatever width the other visible columns leave.
                dgData.Columns["Value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                dgData.Columns["IsValueChanged"].Visible = false;

                dgData.Columns["Group"].Visible = false;

                // Format is an unbound hidden column that InitalizeGridLook fills with each
                // parameter's format string and CellFormatting reads.
                if (!dgData.Columns.Contains("Format"))
                {
                    dgData.Columns.Add("Format", "FormatHeader");
                    dgData.Columns["Format"].Visible = false;
                }

                if (!dgData.Columns.Contains("Group"))
                {
                    dgData.Columns.Add("Group", "GroupHeader");
                    dgData.Columns["Group"].Visible = false;
                }

            // Runs after every rebind, including the ones caused by cell changes and
            // recalculation.
            if(this.ExternalBindDataCallback != null)
            {
                this.ExternalBindDataCallback(this);
            }



        }



        /// <exclude/>
        void btCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // A pending edit in a checkbox cell is dropped before the dialog closes.
                if (dgData.IsCurrentCellDirty && dgData.CurrentCell is DataGridViewDisabledCheckBoxCell)
                {
                    dgData.CancelEdit();
                }
            }
            catch { }

            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <exclude/>
        void btOK_Click(object sender, EventArgs e)
        {
            // Edits are pushed into the set first, so that serialization and the validator see
            // them.
            RefreshParameterSet();

            // Only sets with a serialization name are written; this happens before the validator
            // runs, so the set is written even when the validator keeps the dialog open.
            if (this.ParameterSet.SerializationName != null && !string.IsNullOrEmpty(this.ParameterSet.SerializationName))
            {
                ParameterSet.Serialize(ParameterSet.SerializationName);
            }

            if(this.ExternalFormValidator != null)
            {
                // The validator receives the parameter set as sender, not the form.
                System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs(false);
                this.ExternalFormValidator(this.ParameterSet, args);

                if(args.Cancel)
                    return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        /// <exclude/>
        public void RefreshParameterSet()
        {
            // Copies values from the bound table back into the set, using the current document.
            ParameterSet.Refresh(_data, _doc);
        }

        /// <exclude/>
        private void FormRuleParameters_Load(object sender, EventArgs e)
        {
            // Selects the first row's Value cell so that typing starts there; an empty set skips
            // this.
            if (this.dgData.Rows.Count > 0)
            {
                try
                {
                    dgData.CurrentCell = dgData.Rows[0].Cells["Value"];
                }
                catch
                {
                }
            }


            // Cell styling first happens here, since the constructors only bind the table.
            InitalizeGridLook();

            if (LocateOnMousePoint)
            {
                LanmeNo.Revit.Extentions.Common.Controls.MyGUI.SetFormLocationByMouse(this);

                 // Reapplies the stored caption width after repositioning.
                 if (ParameterSet.CaptionWidth > 10)
                 {
                     dgData.Columns["Caption"].Width = ParameterSet.CaptionWidth;
                 }
            }
            else
            {
                
                // Without mouse placement, the window starts at 150,150 with a height of 627, and
                // SetPosition may then replace both with the values of the last closed instance.
                this.Location = new Point(150, 150);

                this.Height = 627;
                int captionWidth = dgData.Columns["Caption"].Width;

                int valueWidth = dgData.Columns["Value"].Width;

                // Part of the grid's width that lies outside its client area. Example: a 373-pixel
                // grid with a 371-pixel client area gives 2, so the form becomes 373 + 2 + 33 =
                // 408 pixels wide.
                int heightExtent = this.dgData.Bounds.Width - this.dgData.ClientSize.Width;

                int width = dgData.Width + heightExtent + 33;

                this.Width = width;
                
                // wird überschrieben wenn FormSettings geladen werden;
                SetPosition();
            }

            _isLoaded = true;

            // Runs after styling, so the callback sees the final cells.
            if (this.ExternalBindDataCallback != null)
            {
                this.ExternalBindDataCallback(this);
            }

            if (this.PersistSizeAndLocation)
            {
                FormSettingsManager.LoadFormData(this);
            }

        }

        /// <exclude/>
        public void PostAdjustView()
        {
            // Rebinds through BindData, so the extra columns and the hidden-column setup are
            // applied, then restyles. The bound set already holds the shown
            // Calculate_Array_Distance, which BindData keeps.
            BindData(ParameterSet);
            InitalizeGridLook();
        }

        /// <exclude/>
        public void InitalizeGridLook()
        {
            try
            {
                // Row i is styled from RuleParameters[i], so this relies on ToDataTable emitting
                // one row per parameter in the same order; any exception ends the loop and the
                // lock step through the outer catch, while Apply is still disabled at the end.
                for (int i = 0; i <= ParameterSet.RuleParameters.Count - 1; i++)
                {
                    dgData.Rows[i].Cells["Format"].Value = ParameterSet.RuleParameters[i].Format;
                    // The parameter name in the Value cell's Tag is what CellValidating passes to
                    // the check function; replacement checkbox cells copy it, while replacement
                    // button cells carry none and so skip validation.
                    dgData.Rows[i].Cells["Value"].Tag = ParameterSet.RuleParameters[i].Name;
                    
                    try
                    {
                        dgData.Rows[i].Cells["Group"].Value = ParameterSet.RuleParameters[i].Group;
                    }
                    catch { }

                  
                    // Checkbox rows keep the default height; all other rows are fixed at 20
                    // pixels.
                    if (!ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                    {
                        dgData.Rows[i].Height = 20;
                    }

                    // Boolean parameters get a checkbox cell carrying the parameter name, which
                    // CellValueChanged reads.
                    if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                    {
                        DataGridViewDisabledCheckBoxCell dgDCell = new DataGridViewDisabledCheckBoxCell();
                        dgDCell.Tag = ParameterSet.RuleParameters[i].Name;

                        dgData.Rows[i].Cells["Value"] = dgDCell;
                    }

                    else if (ParameterSet.RuleParameters[i].KeyValues != null)
                    {
                        // Lookup lists with at least one key replace the cell through
                        // SetDataSource; an empty list leaves the text cell in place.
                        if (ParameterSet.RuleParameters[i].KeyValues.Count > 0)
                        {
                            var _cell = dgData.Rows[i].Cells["Value"];
                            ParameterSet.RuleParameters[i].SetDataSource(ref _cell);
                            dgData.Rows[i].Cells["Value"] = _cell;
                        }
                    }
                    else if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(System.Windows.Forms.DataGridViewButtonCell)))
                    {
                        DataGridViewDisableButtonCell btnCell = new DataGridViewDisableButtonCell();

                        if (ParameterSet.RuleParameters[i].ReadOnly)
                        {
                            btnCell.Enabled = false;
                        }

                        dgData.Rows[i].Cells["Value"] = btnCell;
                        btnCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        // The Tag becomes a click code read by CellMouseClick: 15 recalculates the
                        // grid from the spacing values, and 10 closes the dialog for value
                        // selection.
                        if (ParameterSet.RuleParameters[i].Name == "calculateBySpacingButton")
                        {
                            dgData.Rows[i].Tag = 15;
                        }
                        else
                        {
                            dgData.Rows[i].Tag = 10;
                        }

                       
                    }

                    // A DataSet source is edited through the selection dialog in CellClick, so its
                    // cell is only configured in place; other sources get a replacement cell
                    // showing the value for the display name.
                    if (ParameterSet.RuleParameters[i].DataSource != null)
                    {
                        if (ParameterSet.RuleParameters[i].DataSource.DataSourceType == DataSourceDataType.DataSet)
                        {
                            var _cell = dgData.Rows[i].Cells["Value"];
                            ParameterSet.RuleParameters[i].SetDataSource2(ref _cell);
                        }
                        else
                        {
                            var _cell = dgData.Rows[i].Cells["Value"];
                            ParameterSet.RuleParameters[i].SetDataSource1(ref _cell);
                            dgData.Rows[i].Cells["Value"] = _cell;

                           

                            try
                            {
                                dgData.Rows[i].Cells["Value"].Value = ParameterSet.RuleParameters[i].DataSource.GetValueByDisplayName();
                            }
                            catch { }

                        }
                    }

                    // Read-only rows are greyed, or drawn as bold grey separators, and skip the
                    // special cases below.
                    if (ParameterSet.RuleParameters[i].ReadOnly)
                    {
                        dgData.Rows[i].ReadOnly = true;

                        if (ParameterSet.RuleParameters[i].Separtator)
                        {
                            DataGridViewCellStyle style = new DataGridViewCellStyle();

                            style.BackColor = Color.LightGray;
                            style.SelectionBackColor = Color.LightGray;
                            style.SelectionForeColor = Color.Black;

                            if (separatorFont == null)
                            {
                                separatorFont = new Font(this.dgData.Font, FontStyle.Bold);
                            }
                            style.Font = separatorFont;

                            dgData.Rows[i].DefaultCellStyle = style;
                            // The string True overrides any button code and tells CellPainting to
                            // drop the right border, so the separator row reads as one band.
                            dgData.Rows[i].Tag = true.ToString();

                            dgData.Rows[i].Height = 22;


                        }
                        else
                        {
                            DataGridViewCellStyle style = new DataGridViewCellStyle();
                            style.ForeColor = Color.Gray;

                            dgData.Rows[i].DefaultCellStyle = style;
                        }

                        // Each cell is marked read-only as well as the row.
                        foreach (DataGridViewCell _c in dgData.Rows[i].Cells)
                        {
                            _c.ReadOnly = true;
                        }

                       
                        continue;

                    }

                    // These two counts are always shown read-only and grey, even in rows that can
                    // be edited.
                    if(ParameterSet.RuleParameters[i].Name == "Calculater_Nr_Of_X" || ParameterSet.RuleParameters[i].Name == "Calculater_Nr_Of_Y")
                    {
                        dgData.Rows[i].Cells["Value"].ReadOnly = true;
                        dgData.Rows[i].Cells["Value"].Style.ForeColor = Color.Gray;
                        continue;
                    }

                    
                }

                // Rebuilt cells come back enabled, so the lock state of a locked manager is
                // reapplied after every layout pass.
                if (this.vgManager!= null &&  this.vgManager.IsLocked)
                {
                    this.Lock();
                    this.buttonLock.BackgroundImage = Properties.Resources.LockIcon24x24;
                }
                else if(this.vgManager!= null)
                {
                    this.buttonLock.BackgroundImage = Properties.Resources.UnLockIcon24x30;
                }

            }

            catch { }

            // Setting Format, Group and Value cells above raises CellValueChanged, which enables
            // Apply; disabling it last leaves a fresh layout with nothing pending.
            this.buttonApply.Enabled = false;
        }

        public void OpenHelp(Object sender, HelpEventArgs hlpevent)
        {

            ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// The set is not refreshed here; only ExitCode marks the request.
        /// </summary>
        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            ExitCode = FormExitCodes.AdjustView;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// True while no change is pending; cell edits, recalculation, locking and unlocking set it
        /// to false, and only the Apply button sets it to true.
        /// </summary>
        public bool applyPerformed = true;

        /// <summary>
        /// Changes only the pending-state flag and the button.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            this.buttonApply.Enabled = false;
            this.applyPerformed = true;
        }

        private void dgData_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                bool tagVal = false;

                // A null row Tag parses as false, which leaves default painting; the separator Tag
                // True removes the right border.
                if (bool.TryParse(dgData.Rows[e.RowIndex].Tag != null ? dgData.Rows[e.RowIndex].Tag.ToString() : "false", out tagVal))
                {
                    if (tagVal == true)
                    {
                        e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                        e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                        e.Handled = true; 
                    }
                }
                else if (dgData.Columns[e.ColumnIndex] is DataGridViewImageColumn)
                {
                    // Reached only when the row Tag is not a boolean string, such as the numeric
                    // button codes, and then only in image columns.
                    e.AdvancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }

        private void dgData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
        }

        private void FormExtendedRuleParameters_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Always saved, even when PersistSizeAndLocation is off; the static values feed
            // SetPosition for the next instance.
            locationX = this.Location.X;
            locationY = this.Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;
            FormSettingsManager.SaveFormData(this);
        }

        private void dgData_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header clicks carry -1 indexes and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            // Value cells in tagged rows hold click codes; the True tag of separator rows fails
            // the integer parse and does nothing.
            if (e.ColumnIndex == this.dgData.Columns["Value"].Index && this.dgData.Rows[e.RowIndex].Tag != null)
            {
                try
                {
                    int code = 0;


                    // Rows marked read-only ignore the code.
                    if (int.TryParse(this.dgData.Rows[e.RowIndex].Tag.ToString(), out code)
                       && this.dgData.Rows[e.RowIndex].ReadOnly == false)
                    {
                        if (code == 10)
                        {
                            // The caller sees Cancel together with the SelectValues exit code.
                            this.ExitCode = FormExitCodes.SelectValues;
                            this.DialogResult = DialogResult.Cancel;
                            this.Close();
                        }
                        else if (code == 15)
                        {
                            // Pushes current edits into the set before the grid is recalculated
                            // from it.
                            this.RefreshParameterSet();
                          
                            VirtualGridInfo tmpGrid = new VirtualGridInfo();
                            tmpGrid.GridType = this.gridType;
                            tmpGrid.UpdateFromRuleParameters(this._doc, this.ParameterSet);
                            bool oldValueCalculateArrayDistance = tmpGrid.Calculate_Array_Distance;

                            // The temporary grid derives its counts from the spacing values while
                            // keeping the manager's current origin and axes.
                            tmpGrid.Use_Predefined_Number = false;

                            tmpGrid.Origin = this.vgManager.GridInfo.Origin;
                            tmpGrid.XVec = this.vgManager.GridInfo.XVec;
                            tmpGrid.YVec = this.vgManager.GridInfo.YVec;

                            this.vgManager.VGrid.SetInfo(tmpGrid);

                            this.vgManager.GridInfo.UpdateFromRuleParameters(this._doc, this.ParameterSet);

                            this.vgManager.GridInfo.Use_Predefined_Number = true;
                            
                            // The manager's info is then switched to fixed counts, taken from the
                            // result of the temporary grid rather than from the entered values.
                            this.vgManager.GridInfo.Number_X = this.vgManager.VGrid.GridInfo.X_Number_True;
                            this.vgManager.GridInfo.Number_Y = this.vgManager.VGrid.GridInfo.Y_Number_True;

                            this.vgManager.GridInfo.Calculate_Array_Distance = oldValueCalculateArrayDistance;

                            // The new set replaces the one shown, and the change counts as
                            // pending.
                            RuleParameterSet set = this.vgManager.GridInfo.CreateRuleParameterSet(this._doc, this.vgManager.Space, this.vgManager);

                            this.BindData(set);

                            this.InitalizeGridLook();

                            this.applyPerformed = false;
                            this.buttonApply.Enabled = true;
                        }
                    }
                }
                catch { }
            }
            else if (dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
            {
                // A single click starts editing, and it opens the dropdown when the combo cell is
                // already selected.
                this.dgData.BeginEdit(true);

                DataGridViewComboBoxCell cmb = this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewComboBoxCell;

                if (cmb != null && cmb.Selected)
                {
                    DataGridViewComboBoxEditingControl editor = this.dgData.EditingControl as DataGridViewComboBoxEditingControl;

                    if (editor != null)
                    {
                        editor.DroppedDown = true;
                    }
                }
            }
            
        }

        private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.ExternalCellValueChangedEventHandler != null)
            {
                this.ExternalCellValueChangedEventHandler(sender, e);
            }
            else if (this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex]
                is DataGridViewDisabledCheckBoxCell)
            {
                DataGridViewDisabledCheckBoxCell _checkBox 
                    = this.dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] 
                    as DataGridViewDisabledCheckBoxCell;

                bool validatedValue = false;

                // The Tag holds the parameter name set by InitalizeGridLook.
                if (_checkBox.Tag.ToString() == "Calculate_Array_Distance")
                {
                    
                    if (bool.TryParse(_checkBox.Value.ToString(), out validatedValue))
                    {
                        // The toggle is pushed into the set first, so that the other edits survive
                        // the rebind below.
                        RefreshParameterSet();

                        // Checking makes Distance_X and Distance_Y read-only, since the distances
                        // are then calculated; unchecking makes them editable.
                        if (validatedValue == false)
                        {

                            // Stores the unchecked state, which BindData shows when it rebinds
                            // below.
                            RuleParameter _distSelector = this.ParameterSet.GetRuleParameter("Calculate_Array_Distance");
                            if (_distSelector != null)
                            {
                                _distSelector.ValueString = false.ToString();
                            }

                            RuleParameter _sizeX = this.ParameterSet.GetRuleParameter("Distance_X");
                            if (_sizeX != null)
                            {
                                _sizeX.ReadOnly = false;
                            }

                            RuleParameter _sizeY = this.ParameterSet.GetRuleParameter("Distance_Y");
                            if (_sizeY != null)
                            {
                                _sizeY.ReadOnly = false;
                            }
                        }
                        else
                        {
                            RuleParameter _distSelector = this.ParameterSet.GetRuleParameter("Calculate_Array_Distance");
                            if (_distSelector != null)
                            {
                                _distSelector.ValueString = true.ToString();
                            }

                            RuleParameter _sizeX = this.ParameterSet.GetRuleParameter("Distance_X");
                            if (_sizeX != null)
                            {
                                _sizeX.ReadOnly = true;
                            }

                            RuleParameter _sizeY = this.ParameterSet.GetRuleParameter("Distance_Y");
                            if (_sizeY != null)
                            {
                                _sizeY.ReadOnly = true;
                            }
                        }


                    }

                    // Rebinding and restyling apply the new read-only flags; a value that is not a
                    // boolean string skips the set update but still rebinds.
                    BindData(this.ParameterSet);
                    InitalizeGridLook();

                }
            }

                // Runs for every change, whether or not an external handler took it.
                try
                {
                    if (e.ColumnIndex == this.dgData.Columns["Value"].Index)
                    {
                        this.dgData.Rows[e.RowIndex].Cells["IsValueChanged"].Value = true;
                    }
                }
                catch
                {

                }

            // Any cell change, including the ones raised by the layout code, counts as pending.
            this.buttonApply.Enabled = true;
            applyPerformed = false;
        }

        private void dgData_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Checkbox and combo edits are committed as soon as they become dirty, so
                // CellValueChanged fires on each toggle or pick instead of when the cell is left.
                if (dgData.IsCurrentCellDirty
                    && dgData.CurrentCell is DataGridViewDisabledCheckBoxCell)
                {
                    this.dgData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
                else if (dgData.IsCurrentCellDirty
                    && dgData.CurrentCell is DataGridViewComboBoxCell)
                {
                    this.dgData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch { }
        }

        private void dgData_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
         }

        
        /// <summary>
        /// Column and row of the last rejected cell, shared by all instances.
        /// </summary>
        private static int cValidating = -1, rValidating = -1;
        private void dgData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Only cells carrying a parameter name in Tag are checked, which InitalizeGridLook
                // sets on Value cells.
                if (dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag != null)
                {
                string _name = dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag.ToString();
                double _value = 0;


                // Don't try to validate the 'new row' until finished 
                // editing since there
                // is not any point in validating its initial value.
                if (dgData.Rows[e.RowIndex].IsNewRow) { return; }
                // Cells that are not in edit mode pass unchecked.
                if (dgData[e.ColumnIndex, e.RowIndex].IsInEditMode)
                {
                    if (!String.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                    {
                        // Numbers go to the supplied check function together with the parameter
                        // name; for example, Distance_X with 2.5 is rejected whenever the function
                        // returns false.
                        if (double.TryParse(e.FormattedValue.ToString(), out _value))
                        {
                            if (!_checkValuesFunc(_name, _value))
                            {
                                // A rejection keeps the cell from being left, drops the typed text
                                // and colours the editor red.
                                cValidating = e.ColumnIndex; rValidating = e.RowIndex;
                                e.Cancel = true;

                                if (dgData.IsCurrentCellDirty)
                                {
                                    dgData.CancelEdit();
                                }

                                try
                                {
                                    dgData.EditingControl.BackColor = Color.Red;
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            bool bool_value = false;

                            // Non-numeric text is accepted only if it parses as a boolean, such as
                            // True or false; anything else shows the positive-number warning.
                            if (!bool.TryParse(e.FormattedValue.ToString(), out bool_value))
                            {
                                MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning, true, false);
                                cValidating = e.ColumnIndex; rValidating = e.RowIndex;
                                e.Cancel = true;

                                if (dgData.IsCurrentCellDirty)
                                {
                                    dgData.CancelEdit();
                                }

                                try
                                {
                                    dgData.EditingControl.BackColor = Color.Red;
                                }
                                catch { }
                            }
                        }
                    }
                    else
                    {
                        // Empty or whitespace-only input is rejected with the same warning.
                        MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning, true, false);
                        cValidating = e.ColumnIndex; rValidating = e.RowIndex;
                        e.Cancel = true;

                        if (dgData.IsCurrentCellDirty)
                        {
                            dgData.CancelEdit();
                        }

                        try
                        {
                            dgData.EditingControl.BackColor = Color.Red;
                        }
                        catch { }
                    }
                }

                }
            }
            catch { }
            
        }

        private void dgData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            double _value;

            if (e.ColumnIndex == dgData.Columns["Value"].Index)
            {
                if (e.RowIndex != this.dgData.NewRowIndex && e.Value != null)
                {
                    // Numeric Value cells are shown through their row's format string; with a
                    // Format of {0:0.00}, 2.5 displays as 2.50. A missing format throws inside the
                    // try, and the raw value is shown.
                    if (double.TryParse(e.Value.ToString(), out _value))
                    {
                        try
                        {
                            string _format = dgData.Rows[e.RowIndex].Cells["Format"].Value.ToString();

                            e.Value = string.Format(_format, _value);

                            e.FormattingApplied = true;
                        }
                        catch { }
                    }
                }
            }
        }

        string format = "{0:0.##}";

        /// <summary>
        /// Bold font shared by all separator rows; released when the form is disposed.
        /// </summary>
        private Font separatorFont;

        private void buttonLock_Click(object sender, EventArgs e)
        {
            try
            {
                // Focus moves to Cancel first so the grid leaves any active cell before its
                // read-only state changes.
                this.buttonCancel.Focus();

                // Acts as a toggle on the manager's lock state.
                if (vgManager.IsLocked)
                {
                    UnLock();
                   
                    return;
                }

                // Locking first clicks Apply, which disables it and marks the state as applied,
                // before Lock disables it again and marks a pending state.
                buttonApply.PerformClick();

                Lock();
                
            }
            catch
            {
            }
        }

        private void Lock()
        {
            // Locking makes the whole grid read-only and grey, disables button cells and makes
            // checkbox cells read-only.
            this.vgManager.IsLocked = true;
            this.dgData.ReadOnly = true;
            this.dgData.ForeColor = Color.Gray;
            this.DisableButtonAndCheckboxCells(false);

            this.applyPerformed = false;
            this.buttonApply.Enabled = false;

            this.buttonLock.BackgroundImage = Properties.Resources.LockIcon24x24;
        }
        private void UnLock()
        {
            try
            {
                
                // Unlocking enables Apply and reruns the layout, so that read-only and separator
                // styling are restored row by row.
                this.vgManager.IsLocked = false;

                this.dgData.ReadOnly = false;
                this.applyPerformed = false;
                this.buttonApply.Enabled = true;

                this.dgData.ForeColor = System.Drawing.SystemColors.ControlText;

                this.DisableButtonAndCheckboxCells(true);

                this.InitalizeGridLook();

                this.buttonLock.BackgroundImage = Properties.Resources.UnLockIcon24x30;
            }
            catch { }
        }

        /// <exclude/>
        public void DisableButtonAndCheckboxCells(bool enable)
        {
            try
            {
                foreach (DataGridViewRow row in this.dgData.Rows)
                {
                    // With enable false, button cells are disabled and checkbox cells made
                    // read-only; true reverses both, and other cell types are untouched.
                    if (row.Cells["Value"] is DataGridViewDisableButtonCell)
                    {
                        (row.Cells["Value"] as DataGridViewDisableButtonCell).Enabled = enable;
                    }
                    else if (row.Cells["Value"] is DataGridViewDisabledCheckBoxCell)
                    {
                        (row.Cells["Value"] as DataGridViewDisabledCheckBoxCell).ReadOnly = !enable;
                    }
                }

            }
            catch { }
        }
        private void buttonLock_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The tooltip names the action a click would take: unlock when locked, lock
                // otherwise.
                if (vgManager.IsLocked)
                {
                    toolTip.SetToolTip(sender as Control, Ac.Mui.Localization.GetString("globalCaptionUnLockPlacementPar"));
                }
                else
                {
                    toolTip.SetToolTip(sender as Control, Ac.Mui.Localization.GetString("globalCaptionLockPlacementPar"));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Hides the grid-related commands and leaves OK and Cancel.
        /// </summary>
        public void HideButtons()
        {
            this.buttonLock.Visible = false;
            this.buttonAdjustView.Visible = false;
            this.buttonApply.Visible = false;
        }
        private void dgData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            
            try
            {
                // An external handler replaces the built-in lookup entirely.
                if (this.ExternalCellClickEventHandler != null)
                {
                    this.ExternalCellClickEventHandler.Invoke(sender, e);
                }
                else
                { 
                    // The hidden RuleParameter column holds the parameter object for the clicked
                    // row; a missing current cell throws into the catch.
                    RuleParameter _parameter= this.dgData.CurrentCell.OwningRow.Cells["RuleParameter"].Value as RuleParameter ;

                    if (_parameter!= null && _parameter.DataSource != null)
                    {
                        if(_parameter.DataSource.DataSourceType == LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters.DataSourceDataType.DataSet)
                        {
                            
                            // Only DataSet sources open the selection dialog, which edits the
                            // dataset by reference and lists rows of the named table with the
                            // FamilyTypeName column under a Material header.
                            using (AG.SelectForm _selectForm = new AG.SelectForm(ref _parameter.DataSource.DataSet, _parameter.DataSource.DataTableName, LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet.Selected_TableName))
                            {

                                _selectForm.VisibleColumns = new string[]{"FamilyTypeName"};
                                _selectForm.VisibleColumnsHeaders = new string[]{"Material"};
                                _selectForm.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;            

                                _selectForm.HidePanelMove();

                                if (_selectForm.ShowDialog() == DialogResult.OK)
                                {
                                    // On OK the selection is rebuilt from the Selected_TableName
                                    // table: each row's display-name column becomes one entry, and the
                                    // joined string becomes both the parameter value and the cell
                                    // text.
                                    _parameter.DataSource.ValueStrings = new System.Collections.Generic.List<string>();

                                    foreach (System.Data.DataRow _row in _parameter.DataSource.DataSet.Tables[RuleParameterSet.Selected_TableName].Rows)
                                    {
                                        _parameter.DataSource.ValueStrings .Add (_row[_parameter.DataSource.DisplayName].ToString ());
                                    }

                                    _parameter.ValueString = _parameter.DataSource.ValueStrings_ToString();
                                    this.dgData.CurrentCell.OwningRow.Cells["Value"].Value = _parameter.ValueString;
                                }
                            }

                        }
                    }
                }
            }
            catch(Exception)
            {
            }
        }
    }
}
