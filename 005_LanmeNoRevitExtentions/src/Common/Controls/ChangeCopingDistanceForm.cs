/*
 * Shows a dialog where the user picks whether to act on the selected elements or on the whole
 * project, and enters a from/to coping distance range or ticks all distances. On load, values from
 * the caller's parameter dictionary are pushed into the controls through a key-to-control map. On
 * OK, both distance boxes are validated; if they pass, the control values are written back into
 * the same dictionary and the dialog closes with OK. Validation also runs when a distance box
 * loses focus, and once without showError after loading.
 */
using LanmeNo.Revit.UnitUtilities;

using Ac.Mui;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;

using Microsoft.VisualBasic;

using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class ChangeCopingDistanceForm : System.Windows.Forms.Form, IF1Help
    {
        /// <summary>
        /// Shared with the caller: it is read into the controls on load and overwritten from them
        /// on OK, so the caller reads the results from the dictionary it passed in.
        /// </summary>
        public Dictionary<string, object> m_params;
        private Dictionary<string, System.Windows.Forms.Control> m_paramsCorrelation;
        private Dictionary<string, object> m_config;

        private Document _doc;

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        internal System.Windows.Forms.Button buttonOK;
        internal System.Windows.Forms.Button buttonCancel;
        internal System.Windows.Forms.TextBox TextBoxCopingDistanceTo;
        internal System.Windows.Forms.Label labelCopingDistanceTo;
        internal System.Windows.Forms.Label labelCopingDistance;
        internal System.Windows.Forms.TextBox TextBoxCopingDistanceFrom;
        internal System.Windows.Forms.CheckBox checkBoxAll;
        private System.Windows.Forms.GroupBox groupBoxChangeScope;
        private System.Windows.Forms.RadioButton radioButtonInAllProject;
        private System.Windows.Forms.RadioButton radioButtonInSelectedElements;
        private System.Windows.Forms.GroupBox groupBoxChangeCopingDistance;


        public ChangeCopingDistanceForm(Document doc)
        {
            _doc = doc;
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            }
        }

        /// <summary>
        /// Chains to the document constructor first, so the controls exist and are localized before
        /// the dictionaries are stored; the one-argument constructor leaves both dictionaries null.
        /// </summary>
        public ChangeCopingDistanceForm(Document doc, Dictionary<string, object> paramsDictionary, Dictionary<string, object> config) 
            : this(doc)
        {
            m_params = paramsDictionary;
            m_config = config;
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            if (!CheckFields(true))
                return;

            // Uses the map built in the Load handler, so only the five keys listed there are
            // written back.
            FormConfiguration.GetControlValues(ref m_params, m_paramsCorrelation);

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private bool CheckFields(bool showError)
        {
            bool ok = true;
            // The non-short-circuiting &= runs both checks, so the second field is still checked
            // when the first fails.
            ok &= CheckField(this.TextBoxCopingDistanceFrom, showError, false);
            ok &= CheckField(this.TextBoxCopingDistanceTo, showError, false);
            return ok;
        }

        private bool CheckField(System.Windows.Forms.TextBox ctrl, bool showError, bool forCalc)
        {
            forCalc = false;

            // A hidden box, or one made read-only by the all-distances box, is treated as valid.
            if (!ctrl.Visible || ctrl.ReadOnly)
                return true;

            TriState triState = TriState.UseDefault;
            if (forCalc)
                triState = TriState.False;
            // When showError is set, TriState.True is passed to CheckNumber; otherwise UseDefault
            // is passed.
            if (showError)
                triState = TriState.True;

            int digitsAfterComma = 2;

            switch (ctrl.Name)
            {
                case "TextBoxCopingDistanceFrom":
                case "TextBoxCopingDistanceTo":
                    // The allowed range runs from 0 up to 500 passed through DUT_MILLIMETERS_ToApi
                    // and Document_Length_DUT_FromApi, then rounded to a whole number; two digits
                    // after the comma are allowed, and the box goes to CheckNumber by ref.
                    return MyGUI.CheckNumber(
                        ref ctrl,
                        Math.Round(0.0),
                        Math.Round(500.0.DUT_MILLIMETERS_ToApi().Document_Length_DUT_FromApi(_doc)), 
                        triState,
                        digitsAfterComma);
                default:
                    // Only the two distance boxes are handled; any other box shows a message and
                    // counts as invalid.
                    Interaction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported", MsgBoxStyle.Exclamation, "CheckFieldError");
                    return false;
            }
        }

        private void RefreshTextBoxes()
        {
            // Ticking all distances makes both the From and the To box read-only.
            MyGUI.ReadOnlyField(ref TextBoxCopingDistanceFrom, checkBoxAll.Checked);
            MyGUI.ReadOnlyField(ref TextBoxCopingDistanceTo, checkBoxAll.Checked);
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void TextBoxCopingDistanceFrom_Leave(object sender, EventArgs e)
        {
            // Checks the value on leaving the box, without showError.
            CheckField(TextBoxCopingDistanceFrom, false, false);
        }

        private void TextBoxCopingDistanceTo_Leave(object sender, EventArgs e)
        {
            CheckField(TextBoxCopingDistanceTo, false, false);
        }

        private void CheckBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            RefreshTextBoxes();
        }

        private void ChangeCopingDistance_Load(object sender, EventArgs e)
        {
            // These keys link m_params entries to controls for both SetControlValues and
            // GetControlValues, so a new parameter needs an entry here to take part in either
            // step.
            m_paramsCorrelation = new Dictionary<string, System.Windows.Forms.Control>();
            m_paramsCorrelation["CopingDistanceFrom"] = TextBoxCopingDistanceFrom;
            m_paramsCorrelation["CopingDistanceTo"] = TextBoxCopingDistanceTo;
            m_paramsCorrelation["CopingDistanceAll"] = checkBoxAll;
            m_paramsCorrelation["CopingInAllProject"] = radioButtonInAllProject;
            m_paramsCorrelation["CopingInSelectedElements"] = radioButtonInSelectedElements;

            FormConfiguration.SetControlValues(m_params, m_paramsCorrelation);

            // Validates the loaded values without showError.
            CheckFields(false);
        }

        public void OpenHelp(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.TextBoxCopingDistanceTo = new System.Windows.Forms.TextBox();
            this.labelCopingDistanceTo = new System.Windows.Forms.Label();
            this.labelCopingDistance = new System.Windows.Forms.Label();
            this.TextBoxCopingDistanceFrom = new System.Windows.Forms.TextBox();
            this.checkBoxAll = new System.Windows.Forms.CheckBox();
            this.groupBoxChangeScope = new System.Windows.Forms.GroupBox();
            this.radioButtonInAllProject = new System.Windows.Forms.RadioButton();
            this.radioButtonInSelectedElements = new System.Windows.Forms.RadioButton();
            this.groupBoxChangeCopingDistance = new System.Windows.Forms.GroupBox();
            this.TableLayoutPanel1.SuspendLayout();
            this.groupBoxChangeScope.SuspendLayout();
            this.groupBoxChangeCopingDistance.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TableLayoutPanel1.ColumnCount = 2;
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TableLayoutPanel1.Controls.Add(this.buttonOK, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
            this.TableLayoutPanel1.Location = new System.Drawing.Point(140, 229);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 1;
            this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.TableLayoutPanel1.Size = new System.Drawing.Size(146, 29);
            this.TableLayoutPanel1.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(67, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.OK_Button_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(76, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(67, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.Cancel_Button_Click);
            // 
            // TextBoxCopingDistanceTo
            // 
            this.TextBoxCopingDistanceTo.Location = new System.Drawing.Point(118, 54);
            this.TextBoxCopingDistanceTo.Name = "TextBoxCopingDistanceTo";
            this.TextBoxCopingDistanceTo.Size = new System.Drawing.Size(45, 20);
            this.TextBoxCopingDistanceTo.TabIndex = 43;
            this.TextBoxCopingDistanceTo.Text = "000.00";
            this.TextBoxCopingDistanceTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TextBoxCopingDistanceTo.Leave += new System.EventHandler(this.TextBoxCopingDistanceTo_Leave);
            // 
            // labelCopingDistanceTo
            // 
            this.labelCopingDistanceTo.AutoSize = true;
            this.labelCopingDistanceTo.Location = new System.Drawing.Point(6, 57);
            this.labelCopingDistanceTo.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.labelCopingDistanceTo.Name = "labelCopingDistanceTo";
            this.labelCopingDistanceTo.Size = new System.Drawing.Size(16, 13);
            this.labelCopingDistanceTo.TabIndex = 44;
            this.labelCopingDistanceTo.Text = "to";
            // 
            // labelCopingDistance
            // 
            this.labelCopingDistance.AutoSize = true;
            this.labelCopingDistance.Location = new System.Drawing.Point(6, 29);
            this.labelCopingDistance.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.labelCopingDistance.Name = "labelCopingDistance";
            this.labelCopingDistance.Size = new System.Drawing.Size(27, 13);
            this.labelCopingDistance.TabIndex = 44;
            this.labelCopingDistance.Text = "from";
            // 
            // TextBoxCopingDistanceFrom
            // 
            this.TextBoxCopingDistanceFrom.Location = new System.Drawing.Point(118, 26);
            this.TextBoxCopingDistanceFrom.Name = "TextBoxCopingDistanceFrom";
            this.TextBoxCopingDistanceFrom.Size = new System.Drawing.Size(45, 20);
            this.TextBoxCopingDistanceFrom.TabIndex = 43;
            this.TextBoxCopingDistanceFrom.Text = "000.00";
            this.TextBoxCopingDistanceFrom.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TextBoxCopingDistanceFrom.Leave += new System.EventHandler(this.TextBoxCopingDistanceFrom_Leave);
            // 
            // checkBoxAll
            // 
            this.checkBoxAll.AutoSize = true;
            this.checkBoxAll.Location = new System.Drawing.Point(178, 28);
            this.checkBoxAll.Name = "checkBoxAll";
            this.checkBoxAll.Size = new System.Drawing.Size(85, 17);
            this.checkBoxAll.TabIndex = 46;
            this.checkBoxAll.Text = "All distances";
            this.checkBoxAll.UseVisualStyleBackColor = true;
            this.checkBoxAll.CheckedChanged += new System.EventHandler(this.CheckBoxAll_CheckedChanged);
            // 
            // groupBoxChangeScope
            // 
            this.groupBoxChangeScope.Controls.Add(this.radioButtonInAllProject);
            this.groupBoxChangeScope.Controls.Add(this.radioButtonInSelectedElements);
            this.groupBoxChangeScope.Location = new System.Drawing.Point(12, 12);
            this.groupBoxChangeScope.Name = "groupBoxChangeScope";
            this.groupBoxChangeScope.Size = new System.Drawing.Size(274, 82);
            this.groupBoxChangeScope.TabIndex = 47;
            this.groupBoxChangeScope.TabStop = false;
            this.groupBoxChangeScope.Text = "Defined ";
            // 
            // radioButtonInAllProject
            // 
            this.radioButtonInAllProject.AutoSize = true;
            this.radioButtonInAllProject.Location = new System.Drawing.Point(6, 47);
            this.radioButtonInAllProject.Name = "radioButtonInAllProject";
            this.radioButtonInAllProject.Size = new System.Drawing.Size(81, 17);
            this.radioButtonInAllProject.TabIndex = 0;
            this.radioButtonInAllProject.TabStop = true;
            this.radioButtonInAllProject.Text = "in all project";
            this.radioButtonInAllProject.UseVisualStyleBackColor = true;
            // 
            // radioButtonInSelectedElements
            // 
            this.radioButtonInSelectedElements.AutoSize = true;
            this.radioButtonInSelectedElements.Location = new System.Drawing.Point(7, 24);
            this.radioButtonInSelectedElements.Name = "radioButtonInSelectedElements";
            this.radioButtonInSelectedElements.Size = new System.Drawing.Size(121, 17);
            this.radioButtonInSelectedElements.TabIndex = 0;
            this.radioButtonInSelectedElements.TabStop = true;
            this.radioButtonInSelectedElements.Text = "in selected elements";
            this.radioButtonInSelectedElements.UseVisualStyleBackColor = true;
            // 
            // groupBoxChangeCopingDistance
            // 
            this.groupBoxChangeCopingDistance.Controls.Add(this.labelCopingDistance);
            this.groupBoxChangeCopingDistance.Controls.Add(this.labelCopingDistanceTo);
            this.groupBoxChangeCopingDistance.Controls.Add(this.checkBoxAll);
            this.groupBoxChangeCopingDistance.Controls.Add(this.TextBoxCopingDistanceTo);
            this.groupBoxChangeCopingDistance.Controls.Add(this.TextBoxCopingDistanceFrom);
            this.groupBoxChangeCopingDistance.Location = new System.Drawing.Point(12, 100);
            this.groupBoxChangeCopingDistance.Name = "groupBoxChangeCopingDistance";
            this.groupBoxChangeCopingDistance.Size = new System.Drawing.Size(274, 100);
            this.groupBoxChangeCopingDistance.TabIndex = 48;
            this.groupBoxChangeCopingDistance.TabStop = false;
            this.groupBoxChangeCopingDistance.Text = "Change coping distance";
            // 
            // ChangeCopingDistanceForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(298, 270);
            this.Controls.Add(this.groupBoxChangeCopingDistance);
            this.Controls.Add(this.groupBoxChangeScope);
            this.Controls.Add(this.TableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeCopingDistanceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Change Coping Distance";
            this.Load += new System.EventHandler(this.ChangeCopingDistance_Load);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.groupBoxChangeScope.ResumeLayout(false);
            this.groupBoxChangeScope.PerformLayout();
            this.groupBoxChangeCopingDistance.ResumeLayout(false);
            this.groupBoxChangeCopingDistance.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
