/*
 * Shows a dialog for beam start and end extensions, plus a checkbox that leaves them unchanged,
 * filled from and written back to a caller's dictionary keyed by control name. The two-argument
 * constructor stores the dictionary and calls init, which pairs each key with the control of the
 * same name. OK later passes that pairing to FormConfiguration.GetControlValues.
 */
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace LanmeNo.Revit.SortAndCope.Forms
{
	public class BeamConstructionParametersForm : Form, IF1Help
	{
		private Document _doc;

		public Document Doc { get => _doc; set => _doc = value; }

		private double _MaxValue;

		public double MaxValue { get => _MaxValue; set => _MaxValue = value; }

		private double _MinValue;

		public double MinValue { get => _MinValue; set => _MinValue = value; }

		/// <summary>
		/// Maps parameter keys to the controls that show them. It is built only by init and read on
		/// OK, so it stays null when the parameterless constructor is used alone.
		/// </summary>
		private Dictionary<string, System.Windows.Forms.Control> m_paramsCorrelation;

		public Dictionary<string, object> m_params;

		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.TextBox tbStartExtension;
		internal System.Windows.Forms.TextBox tbEndExtension;
		internal System.Windows.Forms.Label labelStartCutback;
		internal System.Windows.Forms.Label labelEndCutback;
		internal System.Windows.Forms.CheckBox checkBoxNotChange;
		internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
		internal System.Windows.Forms.Button buttonOK;
		internal System.Windows.Forms.Button buttonCancel;

		public BeamConstructionParametersForm()
		{
			InitializeComponent();
			if (!DesignMode)
			{
				Localization.SetControlsText(this);
				HelpRequested += OpenHelp;
			}
		}

		/// <summary>
		/// m_params keeps the caller's dictionary object, so values copied into it on OK reach the
		/// caller. The ±500 limits set here are read by CheckField.
		/// </summary>
		public BeamConstructionParametersForm(Document doc, ref Dictionary<string, object> paramsDictionary) : this()
		{
			_doc = doc;
			MinValue = -500;
			MaxValue = 500;
			m_params = paramsDictionary;
			init();
		}
		public void init()
		{
			m_paramsCorrelation = new Dictionary<string, System.Windows.Forms.Control>();
			foreach (var param in m_params)
			{
				// Controls[key] gives null for a key with no top-level control, so such keys are
				// skipped, as are keys naming other control types. A checkbox value must be
				// convertible by Convert.ToBoolean.
				if (Controls[param.Key] is System.Windows.Forms.TextBox)
				{
					var ctrl = Controls[param.Key] as System.Windows.Forms.TextBox;
					ctrl.Text = Convert.ToString(param.Value);
					m_paramsCorrelation[param.Key] = ctrl;
				}
				if (Controls[param.Key] is System.Windows.Forms.CheckBox)
				{
					var ctrl = Controls[param.Key] as System.Windows.Forms.CheckBox;
					// Setting Checked raises CheckedChanged, so a stored true disables both text
					// boxes as the dialog opens.
					ctrl.Checked = Convert.ToBoolean(param.Value);
					m_paramsCorrelation[param.Key] = ctrl;
				}
			}

			Extentions.Utilities.FormConfiguration.SetControlValues(m_params, m_paramsCorrelation);
			CheckFields(false);
		}

		private bool CheckFields(bool showError)
		{
			bool result = true;
			foreach (var ctrl in (ArrangedElementCollection)Controls)
			{
				if (ctrl is System.Windows.Forms.TextBox)
					if (!(result = CheckField((System.Windows.Forms.TextBox)ctrl, showError)))
						return result;
			}
			return result;

		}

		public bool CheckField(System.Windows.Forms.TextBox ctrl, bool showError)
		{
			// Hidden boxes always pass.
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

			// Each limit goes through DUT_MILLIMETERS_ToApi and Document_Length_DUT_FromApi for
			// _doc and is rounded to a whole number, so a converted 19.69 becomes 20. showError
			// selects TriState.True for MyGUI.CheckNumber; otherwise UseDefault is passed.
			return MyGUI.CheckNumber(ref ctrl, Math.Round(MinValue.DUT_MILLIMETERS_ToApi().Document_Length_DUT_FromApi(_doc, -1)), Math.Round(MaxValue.DUT_MILLIMETERS_ToApi().Document_Length_DUT_FromApi(_doc, -1)), State1, decimals);
		}

		private void checkBoxNotChange_CheckedChanged(object sender, EventArgs e)
		{
			tbEndExtension.Enabled = !checkBoxNotChange.Checked;
			tbStartExtension.Enabled = !checkBoxNotChange.Checked;
		}

		private void BeamConstructionParametersForm_Load(object sender, EventArgs e)
		{
			tbStartExtension.Select();
			tbEndExtension.Select();
			tbStartExtension.Select();
		}

		private void OK_Button_Click(object sender, EventArgs e)
		{
			if (!CheckFields(true))
			{
				return;
			}
			// Reached only when CheckFields(true) returns true; copies the edited control values
			// into m_params before OK is reported.
			FormConfiguration.GetControlValues(ref m_params, m_paramsCorrelation);
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void BeamConstructionParametersForm_Click(System.Object sender, System.EventArgs e)
		{
			buttonOK.Focus();
		}

		private void Cancel_Button_Click(object sender, EventArgs e)
		{
			// buttonCancel.DialogResult is Cancel, so closing here reports Cancel.
			Close();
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
		/// The Name strings set here are the keys init matches against m_params, so renaming a
		/// control breaks that pairing.
		/// </summary>
		private void InitializeComponent()
		{
			tbStartExtension = new System.Windows.Forms.TextBox();
			tbEndExtension = new System.Windows.Forms.TextBox();
			labelStartCutback = new System.Windows.Forms.Label();
			labelEndCutback = new System.Windows.Forms.Label();
			checkBoxNotChange = new System.Windows.Forms.CheckBox();
			TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			TableLayoutPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// tbStartExtension
			// 
			tbStartExtension.Location = new System.Drawing.Point(150, 27);
			tbStartExtension.Name = "tbStartExtension";
			tbStartExtension.Size = new System.Drawing.Size(75, 20);
			tbStartExtension.TabIndex = 0;
			// 
			// tbEndExtension
			// 
			tbEndExtension.Location = new System.Drawing.Point(150, 53);
			tbEndExtension.Name = "tbEndExtension";
			tbEndExtension.Size = new System.Drawing.Size(75, 20);
			tbEndExtension.TabIndex = 1;
			// 
			// labelStartCutback
			// 
			labelStartCutback.Location = new System.Drawing.Point(21, 30);
			labelStartCutback.Margin = new System.Windows.Forms.Padding(0);
			labelStartCutback.Name = "labelStartCutback";
			labelStartCutback.Size = new System.Drawing.Size(125, 13);
			labelStartCutback.TabIndex = 2;
			labelStartCutback.Text = "Start Extension";
			labelStartCutback.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelEndCutback
			// 
			labelEndCutback.Location = new System.Drawing.Point(21, 56);
			labelEndCutback.Margin = new System.Windows.Forms.Padding(0);
			labelEndCutback.Name = "labelEndCutback";
			labelEndCutback.Size = new System.Drawing.Size(125, 13);
			labelEndCutback.TabIndex = 2;
			labelEndCutback.Text = "End Extension";
			labelEndCutback.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkBoxNotChange
			// 
			checkBoxNotChange.AutoSize = true;
			checkBoxNotChange.Location = new System.Drawing.Point(24, 85);
			checkBoxNotChange.Name = "checkBoxNotChange";
			checkBoxNotChange.Size = new System.Drawing.Size(152, 17);
			checkBoxNotChange.TabIndex = 1000;
			checkBoxNotChange.Text = "Do not change parameters";
			checkBoxNotChange.UseVisualStyleBackColor = true;
			checkBoxNotChange.CheckedChanged += new System.EventHandler(checkBoxNotChange_CheckedChanged);
			// 
			// TableLayoutPanel1
			// 
			TableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			TableLayoutPanel1.ColumnCount = 2;
			TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			TableLayoutPanel1.Controls.Add(buttonOK, 0, 0);
			TableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
			TableLayoutPanel1.Location = new System.Drawing.Point(174, 152);
			TableLayoutPanel1.Name = "TableLayoutPanel1";
			TableLayoutPanel1.RowCount = 1;
			TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			TableLayoutPanel1.Size = new System.Drawing.Size(146, 29);
			TableLayoutPanel1.TabIndex = 1001;
			// 
			// buttonOK
			// 
			buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
			buttonOK.Location = new System.Drawing.Point(3, 3);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(67, 23);
			buttonOK.TabIndex = 0;
			buttonOK.Text = "OK";
			buttonOK.Click += new System.EventHandler(OK_Button_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(76, 3);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(67, 23);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			buttonCancel.Click += new System.EventHandler(Cancel_Button_Click);
			// 
			// BeamConstructionParametersForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(332, 193);
			Controls.Add(TableLayoutPanel1);
			Controls.Add(checkBoxNotChange);
			Controls.Add(labelEndCutback);
			Controls.Add(labelStartCutback);
			Controls.Add(tbEndExtension);
			Controls.Add(tbStartExtension);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Name = "BeamConstructionParametersForm";
			ShowIcon = false;
			Text = "Beam Construction Parameters";
			Load += new System.EventHandler(BeamConstructionParametersForm_Load);
			Click += new System.EventHandler(BeamConstructionParametersForm_Click);
			TableLayoutPanel1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}

}
