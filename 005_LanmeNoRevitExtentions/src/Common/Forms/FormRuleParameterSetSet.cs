/*
 * Shows each item of RuleParameterSetSet in one of three designer RuleParameterSetControl panels,
 * below a saved-configuration control. On Load, item i fills and shows the control named
 * "ruleParameterSetControl" + i. OK closes only if every item refreshes from the control at its
 * index. The form opens at PrevLocation when its X is positive, otherwise near the mouse.
 */
using System;
using Ac.Mui;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Forms {
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public partial class FormRuleParameterSetSet : Form, IExitCodes, IF1Help {
		/// <summary>
		/// Only CloseDataRefresh sets this, to DataRefresh.
		/// </summary>
		public FormExitCodes ExitCode;
		public RuleParameterSetSet RuleParameterSetSet;
		public System.Drawing.Point PrevLocation;

		private List<RuleParameterSetControl> _ruleParameterSetControls;
		private Document _document;


		private FormRuleParameterSetSet() {
			InitializeComponent();

			if (!DesignMode) {
				Localization.SetControlsText(this);
				HelpRequested += OpenHelp;
			}
		}

		public FormRuleParameterSetSet(string formCaption, RuleParameterSetSet ruleParameterSetSet, Document document)
			: this() {
			Text = formCaption;
			_ruleParameterSetControls = new List<RuleParameterSetControl>();
			RuleParameterSetSet = ruleParameterSetSet;
			_document = document;
		}

		private void SetRuleParameterSetSetData() {
			for (var i = 0; i < RuleParameterSetSet.Items.Count; i++) {
				// Items from index 3 on find no control and are skipped, so
				// _ruleParameterSetControls can be shorter than Items.
				var control = GuiControlUtils.GetControlByName(tableLayoutPanelParameterSets, "ruleParameterSetControl" + i.ToString());

				if (control != null) {
					var paramSetControl = control as RuleParameterSetControl;
					if (paramSetControl != null) {
						control.Visible = true;
						paramSetControl.Init(RuleParameterSetSet.Items[i]);
						paramSetControl.SetData();
						_ruleParameterSetControls.Add(paramSetControl);
					}
				}
			}
		}

		private void buttonOK_Click(object sender, EventArgs e) {
			if (RefreshSets()) {
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// A false from any item, or any exception such as an index past the control list, returns
		/// false and keeps the dialog open.
		/// </summary>
		public bool RefreshSets() {
			try {
				for (var i = 0; i < RuleParameterSetSet.Items.Count; i++) {
					if (!RuleParameterSetSet.Items[i].Refresh(_ruleParameterSetControls[i], _document)) return false;
				}
				return true;
			} catch (Exception) {
				// ignored
			}
			return false;
		}

		private void buttonCancel_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		public void OpenHelp(object sender, HelpEventArgs hlpevent) {
			ConfigAppDomain.ShowHelp();
		}

		private void FormRuleParameterSetSet_Load(object sender, EventArgs e) {
			if (!DesignMode) {
				SetRuleParameterSetSetData();

				if (PrevLocation.X > 0) {
					Location = PrevLocation;
					return;
				}

				MyGUI.SetFormLocationByMouse(this);
			}
		}

		public void CloseDataRefresh() {
			ExitCode = FormExitCodes.DataRefresh;
			Close();
		}

		/// <summary>
		/// The control and its combo box grow by the same delta; deltas of 10 or less are ignored.
		/// </summary>
		public void SetControlMulticonfigurationWidth(int delta) {
			if (delta > 10) {
				controlMulticonfiguration.Width = controlMulticonfiguration.Width + delta;
				controlMulticonfiguration._comboBoxSavedConfiguration.Width = controlMulticonfiguration._comboBoxSavedConfiguration.Width + delta;
			}
		}
	}
}
