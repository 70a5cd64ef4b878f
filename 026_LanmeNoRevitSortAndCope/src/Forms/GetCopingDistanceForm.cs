/*
 * Shows a dialog for one coping distance, loaded from and written back to a caller's dictionary
 * keyed by name. The constructor only stores the document and the dictionary. The Load handler
 * then ties the key CopingDistanceTo to the text box, fills it through
 * FormConfiguration.SetControlValues and runs a silent check. OK repeats the check with errors
 * shown. Only if the check passes does it copy the value back and close with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Utilities;

using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Utilities.AppDomainUtils;
using Microsoft.VisualBasic;
using Autodesk.Revit.DB;
using Ac.Mui;

using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.SortAndCope.Forms
{
    public class GetCopingDistanceForm : Form, IF1Help
    {
        /// <summary>
        /// Built in the Load handler, so it exists only once the form has been shown.
        /// </summary>
        private Dictionary<string, System.Windows.Forms.Control> m_paramsCorrelation;
        public Dictionary<string, object> m_params;
        private Document _doc;
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        internal System.Windows.Forms.Button buttonOK;
        internal System.Windows.Forms.Button buttonCancel;
        internal System.Windows.Forms.TextBox tbCopingDistance;
        public GetCopingDistanceForm()
        {
            //This call is required by the designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call.

            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
        }

        public GetCopingDistanceForm(Document doc, ref Dictionary<string, object> paramsDictionary) : this()
        {
            _doc = doc;
            // m_params keeps the caller's dictionary object, so values copied into it on OK reach
            // the caller.
            m_params = paramsDictionary;
        }

        private void FormGetCopingDistance_Load(System.Object sender, System.EventArgs e)
        {
            m_paramsCorrelation = new Dictionary<string, System.Windows.Forms.Control>();
            m_paramsCorrelation["CopingDistanceTo"] = tbCopingDistance;

            Extentions.Utilities.FormConfiguration.SetControlValues(m_params, m_paramsCorrelation);


            CheckFields(false);
        }

        public bool CheckFields(bool showError)
        {
            return CheckField(tbCopingDistance, showError);
        }

        /// <summary>
        /// Only tbCopingDistance has a rule. Any other visible box gets an error message box and
        /// fails.
        /// </summary>
        private bool CheckField(System.Windows.Forms.TextBox ctrl, bool showError)
        {
            if (!ctrl.Visible)
            {
                return true;
            }
            TriState State1 = TriState.UseDefault;
            if (showError)
            {
                State1 = TriState.True;
            }
            var decimals = 2;

            if (ctrl.Name == "tbCopingDistance")
            {
                // The range runs from 0 up to 500, passed through DUT_MILLIMETERS_ToApi and
                // Document_Length_DUT_FromApi for _doc and rounded to a whole number, so negative
                // distances fail.
                return MyGUI.CheckNumber(ref ctrl, Math.Round(0d), Math.Round((500d.DUT_MILLIMETERS_ToApi()).Document_Length_DUT_FromApi(_doc, -1)), State1, decimals);
            }
            else
            {
                Interaction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported", MsgBoxStyle.Exclamation, "CheckFieldError");
                return false;
            }
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open for correction.
            if (!CheckField(tbCopingDistance, true))
            {
                return;
            }
            FormConfiguration.GetControlValues(ref m_params, m_paramsCorrelation);
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clicking empty form space moves focus to OK.
        /// </summary>
        private void FormGetCopingDistance_Click(System.Object sender, System.EventArgs e)
        {
            buttonOK.Focus();
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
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

        /// <summary>
        /// buttonCancel has no click handler here; its DialogResult of Cancel alone closes the
        /// dialog when it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            buttonOK = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            tbCopingDistance = new System.Windows.Forms.TextBox();
            TableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // TableLayoutPanel1
            // 
            TableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            TableLayoutPanel1.ColumnCount = 2;
            TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            TableLayoutPanel1.Controls.Add(buttonOK, 0, 0);
            TableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
            TableLayoutPanel1.Location = new System.Drawing.Point(271, 92);
            TableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            TableLayoutPanel1.Name = "TableLayoutPanel1";
            TableLayoutPanel1.RowCount = 1;
            TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            TableLayoutPanel1.Size = new System.Drawing.Size(219, 45);
            TableLayoutPanel1.TabIndex = 1;
            // 
            // buttonOK
            // 
            buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonOK.Location = new System.Drawing.Point(4, 5);
            buttonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(100, 35);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.Click += new System.EventHandler(OK_Button_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(114, 5);
            buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(100, 35);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            // 
            // tbCopingDistance
            // 
            tbCopingDistance.Location = new System.Drawing.Point(98, 18);
            tbCopingDistance.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            tbCopingDistance.Name = "tbCopingDistance";
            tbCopingDistance.Size = new System.Drawing.Size(66, 26);
            tbCopingDistance.TabIndex = 44;
            tbCopingDistance.Text = "000.00";
            tbCopingDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // GetCopingDistanceForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(508, 155);
            Controls.Add(tbCopingDistance);
            Controls.Add(TableLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "GetCopingDistanceForm";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Enter Coping Distance";
            Load += new System.EventHandler(FormGetCopingDistance_Load);
            Click += new System.EventHandler(FormGetCopingDistance_Click);
            TableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
