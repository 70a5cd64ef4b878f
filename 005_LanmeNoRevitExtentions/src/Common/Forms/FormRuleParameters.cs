/*
 * Shows one RuleParameterSet as an editable grid and writes the edits back on OK. The constructor
 * converts the set into a DataTable bound to dgData, with only the Value column editable. On Load,
 * each row's Value cell becomes a checkbox or drop-down, and read-only, separator and tooltip
 * styling is applied. All of this is matched by row index, so grid rows must follow RuleParameters
 * in order. OK refreshes the set from the table and serializes it when SerializationName is
 * non-empty; Cancel leaves the set untouched.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;


namespace LanmeNo.Revit.Extentions.Common.Forms {
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public partial class FormRuleParameters : Form, IF1Help {

		public RuleParameterSet ParameterSet;
		protected bool _isLoaded;
		private DataTable _data;
		private Document _document;

		public FormRuleParameters() {
			InitializeComponent();

			if (!DesignMode) {
				Localization.SetControlsText(this);
				HelpRequested += OpenHelp;

			}
		}

		/// <summary>
		/// Widths of 10 or less, and a null formText or icon, keep the designer defaults.
		/// </summary>
		public FormRuleParameters(RuleParameterSet oParameterSet, string formText, bool columnHeadersVisible, Document document = null, System.Drawing.Icon icon = null)
			: this() {
			_document = document;
			ParameterSet = oParameterSet;
			// btOK_Click reads values back from _data, so this same table must stay bound to the
			// grid.
			_data = ParameterSet.ToDataTable(_document);

			dgData.DataSource = _data;

			dgData.Columns["Name"].Visible = false;
			dgData.Columns["Name"].ReadOnly = true;
			dgData.Columns["RuleParameter"].Visible = false;
			dgData.Columns["RuleParameter"].ReadOnly = true;
			dgData.Columns["Caption"].ReadOnly = true;
			dgData.Columns["Value"].ReadOnly = false;

			dgData.ColumnHeadersVisible = columnHeadersVisible;
			if (oParameterSet.CaptionWidth > 10) {
				dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
			}
			if (oParameterSet.ValueWidth > 10) {
				dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
			}

			if (formText != null) {
				Text = formText;
			}

			if (icon != null) {
				Icon = icon;
				ShowIcon = true;
			}
		}

		private void btCancel_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void btOK_Click(object sender, EventArgs e) {
			// The set is refreshed before serializing, so the saved file holds the edited values.
			ParameterSet.Refresh(_data, _document);
			if (ParameterSet.SerializationName != null) {
				if (!string.IsNullOrEmpty(ParameterSet.SerializationName)) ParameterSet.Serialize(ParameterSet.SerializationName);
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void FormRuleParameters_Load(object sender, EventArgs e) {
			if (dgData.Rows.Count > 0) {
				try {
					// Any exception from focusing the first Value cell is swallowed so the rest of
					// the load still runs.
					dgData.CurrentCell = dgData.Rows[0].Cells["Value"];
				} catch (Exception) {
					// ignored
				}
			}

			// The else-if chain takes the first match: a bool DataType beats KeyValues, and
			// non-null KeyValues, even when empty, beats DataSource.
			for (int i = 0; i <= ParameterSet.RuleParameters.Count - 1; i++) {
				if (ParameterSet.RuleParameters[i].DataType != null && ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool))) {
					dgData.Rows[i].Cells["Value"] = new DataGridViewCheckBoxCell();
				} else if (ParameterSet.RuleParameters[i].KeyValues != null) {
					if (ParameterSet.RuleParameters[i].KeyValues.Count > 0) {
						var cell = dgData.Rows[i].Cells["Value"];
						// The cell is passed by ref and may be replaced, so the result is written
						// back into the row.
						ParameterSet.RuleParameters[i].SetDataSource(ref cell);
						dgData.Rows[i].Cells["Value"] = cell;
					}
				} else if (ParameterSet.RuleParameters[i].DataSource != null) {
					var cell = dgData.Rows[i].Cells["Value"];
					ParameterSet.RuleParameters[i].SetDataSource1(ref cell);
					dgData.Rows[i].Cells["Value"] = cell;

					try {
						// A DBNull value takes the first default-view row's ValueName column; an
						// empty view throws and the value stays DBNull.
						if (dgData.Rows[i].Cells["Value"].Value is DBNull) {
							dgData.Rows[i].Cells["Value"].Value = ParameterSet.RuleParameters[i].DataSource.DataTable.DefaultView[0][ParameterSet.RuleParameters[i].DataSource.ValueName];
						}
					} catch (Exception) {
						// ignored
					}

				}


				// Separator rows are light grey and bold and keep that look when selected; other
				// read-only rows get grey text.
				if (ParameterSet.RuleParameters[i].ReadOnly) {
					dgData.Rows[i].ReadOnly = true;
					if (ParameterSet.RuleParameters[i].Separtator) {
						var cellStyle0 = new DataGridViewCellStyle();
						cellStyle0.BackColor = System.Drawing.Color.LightGray;
						cellStyle0.SelectionBackColor = System.Drawing.Color.LightGray;
						cellStyle0.SelectionForeColor = System.Drawing.Color.Black;
						cellStyle0.Font = new System.Drawing.Font(dgData.Font, System.Drawing.FontStyle.Bold);
						dgData.Rows[i].DefaultCellStyle = cellStyle0;
					} else {
						var cellStyle0 = new DataGridViewCellStyle();
						cellStyle0.ForeColor = System.Drawing.Color.Gray;
						dgData.Rows[i].DefaultCellStyle = cellStyle0;
					}
					foreach (DataGridViewCell cell in dgData.Rows[i].Cells) {
						cell.ReadOnly = true;
					}
				}

				// toopTip for row Value 
				if (!String.IsNullOrWhiteSpace(ParameterSet.RuleParameters[i].ToolTipDescription)) {
					// Only visible cells get the tooltip, so the hidden Name and RuleParameter
					// cells are skipped.
					foreach (DataGridViewCell cell in dgData.Rows[i].Cells) {
						if (cell.OwningColumn.Visible) {
							cell.ToolTipText = ParameterSet.RuleParameters[i].ToolTipDescription;
						}
					}//foreach;
				}

			}


			MyGUI.SetFormLocationByMouse(this);
			_isLoaded = true;
		}

		public void OpenHelp(object sender, HelpEventArgs hlpevent) {
			ConfigAppDomain.ShowHelp();
		}
	}
}
