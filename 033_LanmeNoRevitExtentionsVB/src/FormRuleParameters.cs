/*
 * Shows a rule parameter set as an editable grid and writes accepted edits back to it. The
 * parameterized constructor turns the set into a DataTable, binds it to the grid and hides the
 * internal columns. The Load handler then replaces each row's Value cell with a check box or a
 * list-backed cell, according to the parameter at the same index. OK pushes the table back into
 * the set and saves it when a serialization name is set; Cancel only closes. ParameterSet must be
 * assigned before the form loads, because Load reads it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.VB
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal class FormRuleParameters : System.Windows.Forms.Form, Utilities.IF1Help
    {

        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container when managed resources are being
            // released; the finally block makes sure the base Dispose runs even if that call
            // throws.
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("dgData")]
        private DataGridView _dgData;
        [AccessedThroughProperty("buttonCancel")]
        private Button _buttonCancel;
        [AccessedThroughProperty("buttonOK")]
        private Button _buttonOK;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.dgData = new DataGridView();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)this.dgData).BeginInit();
            this.SuspendLayout();
            // 
            // dgData
            // 
            this.dgData.AllowUserToAddRows = false;
            this.dgData.AllowUserToDeleteRows = false;
            this.dgData.AllowUserToResizeRows = false;
            this.dgData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgData.Location = new System.Drawing.Point(12, 12);
            this.dgData.Name = "dgData";
            this.dgData.RowHeadersVisible = false;
            this.dgData.Size = new Size(336, 215);
            this.dgData.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new System.Drawing.Point(191, 233);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "gOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new System.Drawing.Point(272, 233);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "gCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormRuleParameters
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(360, 268);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.dgData);
            this.Location = new System.Drawing.Point(75, 75);
            this.Name = "FormRuleParameters";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Rule Parameters";
            ((System.ComponentModel.ISupportInitialize)this.dgData).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Replacing the grid through this property moves the CellValueChanged subscription from
        /// the old control to the new one, so only the current grid raises the handler; the two
        /// button properties below rewire Click the same way.
        /// </summary>
        internal virtual DataGridView dgData
        {
            get
            {
                return _dgData;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__dgData = _dgData;
                if (withEventsField__dgData is object)
                {
                    withEventsField__dgData.CellValueChanged -= dgData_CellValueChanged;
                }

                _dgData = value;
                withEventsField__dgData = _dgData;
                if (withEventsField__dgData is object)
                {
                    withEventsField__dgData.CellValueChanged += dgData_CellValueChanged;
                }
            }
        }

        internal virtual Button buttonCancel
        {
            get
            {
                return _buttonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__buttonCancel = _buttonCancel;
                if (withEventsField__buttonCancel is object)
                {
                    withEventsField__buttonCancel.Click -= gCancel_Click;
                }

                _buttonCancel = value;
                withEventsField__buttonCancel = _buttonCancel;
                if (withEventsField__buttonCancel is object)
                {
                    withEventsField__buttonCancel.Click += gCancel_Click;
                }
            }
        }

        internal virtual Button buttonOK
        {
            get
            {
                return _buttonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField__buttonOK = _buttonOK;
                if (withEventsField__buttonOK is object)
                {
                    withEventsField__buttonOK.Click -= gOK_Click;
                }

                _buttonOK = value;
                withEventsField__buttonOK = _buttonOK;
                if (withEventsField__buttonOK is object)
                {
                    withEventsField__buttonOK.Click += gOK_Click;
                }
            }
        }

        /// <summary>
        /// Load matches grid rows to RuleParameters by index, so this set must line up row for row
        /// with _data.
        /// </summary>
        public RuleParameterSet ParameterSet;
        protected bool _isLoaded;
        DataTable _data;
        /// <summary>
        /// Set in the constructor but applied only in Load, where it locks the list-backed Value
        /// cells.
        /// </summary>
        bool _keyValueReadOnly;

        public FormRuleParameters()
        {
            // The Load handler is attached before InitializeComponent, so it is in place when the
            // form is shown; localization and the F1 hookup are skipped in the designer.
            this.Load += new System.EventHandler(fRuleParameters_Load);
            _isLoaded = false;
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
        }

        public FormRuleParameters(RuleParameterSet oParameterSet, string formText = null, bool columnHeadersVisible = true, bool keyValueReadOnly = false) : this()
        {
            ParameterSet = oParameterSet;
            _data = ParameterSet.ToDataTable();
            dgData.DataSource = _data;
            // Name and RuleParameter stay in the table so Refresh can use them, but they are
            // hidden; only Caption (read-only) and Value (editable) remain visible.
            dgData.Columns["Name"].Visible = false;
            dgData.Columns["Name"].ReadOnly = true;
            dgData.Columns["RuleParameter"].Visible = false;
            dgData.Columns["RuleParameter"].ReadOnly = true;
            dgData.Columns["Caption"].ReadOnly = true;
            dgData.Columns["Value"].ReadOnly = false;
            dgData.ColumnHeadersVisible = columnHeadersVisible;
            // Widths of 10 or less keep the grid's default, so an unset width of 0 changes
            // nothing, while a width of 120 sets the column to 120 pixels.
            if (oParameterSet.CaptionWidth > 10)
            {
                dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
            }

            if (oParameterSet.ValueWidth > 10)
            {
                dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
            }

            {
                // Specific localized texts are applied after the generic control localization, and
                // a non-null formText then overrides the localized title.
                SetMultilanguage();
                if (!(formText is null))
                {
                    this.Text = formText;
                }

                _keyValueReadOnly = keyValueReadOnly;
            }
        }

        /// <summary>
        /// Failures here, such as a missing label or column, are swallowed so the dialog still
        /// opens with its default texts.
        /// </summary>
        private void SetMultilanguage()
        {
            try
            {
                Text = Localization.GetString("labelRuleParameters");
                dgData.Columns["Caption"].HeaderText = Localization.GetString("labelCaption");
                dgData.Columns["Value"].HeaderText = Localization.GetString("labelValue");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Closes without calling Refresh, so this path passes no grid edits to ParameterSet and
        /// saves nothing.
        /// </summary>
        private void gCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void gOK_Click(object sender, EventArgs e)
        {
            // Refresh copies the edited table into the set before saving, so the saved file holds
            // the new values; saving is skipped when SerializationName is null or empty.
            ParameterSet.Refresh(_data);
            if (ParameterSet.SerializationName is object & Operators.CompareString(ParameterSet.SerializationName, "", false) != 0)
            {
                ParameterSet.Serialize(ParameterSet.SerializationName);
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void fRuleParameters_Load(object sender, EventArgs e)
        {
            if (dgData.Rows.Count > 0)
            {
                dgData.CurrentCell = dgData.Rows[0].Cells["Value"];
            }

            // Row j is assumed to show RuleParameters[j], which relies on ToDataTable producing
            // its rows in RuleParameters order.
            for (int j = 0, loopTo = ParameterSet.RuleParameters.Count - 1; j <= loopTo; j++)
            {
                var oRuleParameter = ParameterSet.RuleParameters[j];
                if (oRuleParameter.DataType.Equals(typeof(bool)))
                {
                    var withBlock = dgData.Rows[j];
                    // The plain cell of a bool parameter is replaced with a check box cell so the
                    // value can be toggled.
                    withBlock.Cells["Value"] = new DataGridViewCheckBoxCell();
                }
                else if (oRuleParameter.KeyValues is object && oRuleParameter.KeyValues.Count > 0)
                {
                    {
                        var withBlock1 = dgData.Rows[j].Cells;
                        var argoCell = withBlock1["Value"];
                        // SetDataSource receives the cell by reference and may hand back a
                        // different one, so the result is written back into the row.
                        ParameterSet.RuleParameters[j].SetDataSource(ref argoCell);
                        withBlock1["Value"] = argoCell;
                        if (_keyValueReadOnly)
                        {
                            dgData.Rows[j].Cells["Value"].ReadOnly = true;
                        }
                    }
                }

                // A hidden parameter keeps its row, so the indexes still line up, but the row is
                // not shown.
                if (oRuleParameter.Hidden)
                {
                    dgData.Rows[j].Visible = false;
                }
            }

            // The form opens near the mouse pointer, and _isLoaded turns true only after every
            // cell has been set up.
            MyGUI.SetFormLocationByMouse(this);
            _isLoaded = true;
        }

        /// <summary>
        /// Does nothing here; because it is virtual, a derived form can override it to react to
        /// edits.
        /// </summary>
        protected virtual void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Runs when F1 is pressed and shows the add-in's help.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }
}
