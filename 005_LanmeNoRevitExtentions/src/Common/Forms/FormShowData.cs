/*
 * Shows a DataView in a grid so the user can pick rows, and closes with DialogResult.OK or Cancel.
 * Every constructor chains down to one that binds the view, applies the column arrays and sets up
 * fill sizing. Public flags and event handlers must be set before showing, because Load and Shown
 * read them. On OK, a caller-supplied validator runs first, then an exact row-count rule, and both
 * must pass before the form closes. The bottom label shows a row count that is recalculated on
 * selection changes, but only after Shown has set _isLoded.
 */
using LanmeNo.Utilities;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Forms
{

	public partial class FormShowData : Form, Utilities.IF1Help
	{
		/// <summary>
		/// Raised at the start of Shown, before the first count is written, so a handler can
		/// preselect rows and have them counted.
		/// </summary>
		public event System.EventHandler ShowDataAfterShown = null;
		/// <summary>
		/// Raised on OK. The handler must set OkValidated to true for the dialog to close, and it
		/// may set OkValidationMessage to show a warning.
		/// </summary>
		public event System.EventHandler ShowDataOkValidator = null;
		/// <summary>
		/// Invoked from the grid's cell double-click. It is null by default, so double-click does
		/// nothing until a handler is assigned or EnableDoubleClick is called.
		/// </summary>
		public event System.Windows.Forms.DataGridViewCellEventHandler ShowDataCellDoubleClick = null;
		/// <summary>
		/// When assigned, this replaces the built-in count text in SetStatistics.
		/// </summary>
		public event System.EventHandler SetStatisticsEvent = null;
		/// <summary>
		/// Read in Load. The constructor overloads that take hideCancelButton set the button's
		/// visibility directly instead.
		/// </summary>
		public bool HideCancelButton = false;
		public bool HideMessage = false;
		/// <summary>
		/// Only read by this form, so once a validator sets it to true, later OK clicks pass unless
		/// a handler sets it back to false.
		/// </summary>
		public bool OkValidated = false;
		/// <summary>
		/// Cleared after it is shown, so the same warning does not repeat on a later failed OK when
		/// the validator sets no new one.
		/// </summary>
		public string OkValidationMessage = null;
		/// <summary>
		/// Set to true at the end of Shown. Until then, selection changes do not update the count
		/// label.
		/// </summary>
		public bool _isLoded = false;
		/// <summary>
		/// When true, the explanation text overwrites any count written by SetStatistics and
		/// unhides the label panel.
		/// </summary>
		public bool ShowSelectionExplanation = false;
		public bool Multiselect = true;
		public bool SetFormLocationByMouse = true;
		public ContextMenuStrip GridContextMenuStrip;
		#region Private variables

		/// <summary>
		/// Localized prefix for the remaining-rows count, used when _maxCount is positive.
		/// </summary>
		public string _rowsLeft = "";
		public string _rowsSelected = "";
		/// <summary>
		/// The exact number of rows that must be selected. A value of 0 or less, such as the
		/// default -1, turns off both the OK check and the remaining-count label.
		/// </summary>
		private int _maxCount = -1;
		/// <summary>
		/// A resource key that, when set, overrides every other text for the count-mismatch
		/// warning.
		/// </summary>
		private string _mlCodeRowsLeft = null;
		/// <summary>
		/// Optional format text for the count-mismatch warning. It receives the required count and
		/// the selected count as arguments.
		/// </summary>
		public string FormatedMessage;

		private bool _setSelectionColumnWidth = false;
		#endregion
		#region Contructors and Destructors

		/// <summary>
		/// Every overload chains here. Localization and help wiring are skipped in design mode, and
		/// the captions read here feed SetStatistics.
		/// </summary>
		public FormShowData()
		{
			this.InitializeComponent();
			if (!this.DesignMode)
			{
				Ac.Mui.Localization.SetControlsText(this);
				this.HelpRequested += new HelpEventHandler(OpenHelp);

				_rowsSelected = Ac.Mui.Localization.GetString("globalCaptionItemsSelected");
				_rowsLeft = Ac.Mui.Localization.GetString("globalCaptionItemsLeft");
			}

		}

		/// <summary>
		/// Binds the view before column setup, because the column arrays index the columns that the
		/// binding creates.
		/// </summary>
		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode,
			bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix, bool columnHeadersVisible) : this()
		{


			this.Text = capture;
			this.dataGrid.DataSource = dataView;
			dataGrid.SelectionMode = selectionMode;
			InitalizeDataGrid(columnsVisibilityMatrix, columnsWidthsMatrix, columnsHeaderTextsMatrix, columnHeadersVisible);
		}
		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode,
			bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix) : this(dataView, capture, selectionMode, columnsVisibilityMatrix, columnsWidthsMatrix, columnsHeaderTextsMatrix, true)
		{

		}
		/// <summary>
		/// Builds the form with column headers shown, then fixes its width at 290.
		/// </summary>
		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode,
			bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix, double x) : this(dataView, capture, selectionMode, columnsVisibilityMatrix, columnsWidthsMatrix, columnsHeaderTextsMatrix, true)
		{
			this.Width = 290;
		}

		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode) : this(dataView, capture, selectionMode, null, null, null)
		{
		}
		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode, bool[] columnsVisibilityMatrix) : this(dataView, capture, selectionMode, columnsVisibilityMatrix, null, null)
		{

		}
		/// <summary>
		/// Sets Cancel visibility right after construction. The HideCancelButton field is checked
		/// separately at Load and can still hide the button.
		/// </summary>
		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode, bool hideCancelButton, bool[] columnsVisibilityMatrix) : this(dataView, capture, selectionMode, columnsVisibilityMatrix, null, null)
		{

			this.buttonCancel.Visible = !hideCancelButton;

		}




		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode, bool hideCancelButton) : this(dataView, capture, selectionMode)
		{

			this.buttonCancel.Visible = !hideCancelButton;

		}


		/// <summary>
		/// A positive maxCount makes OK require exactly that many selected rows. For example, with
		/// maxCount 2 and 3 rows selected, OK shows a warning and keeps the form open.
		/// </summary>
		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode,
			bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix, int maxCount) : this(dataView, capture, selectionMode, columnsVisibilityMatrix, columnsWidthsMatrix, columnsHeaderTextsMatrix)
		{

			_maxCount = maxCount;
		}
		/// <summary>
		/// A null mlCodeRowsLeft keeps the default warning text.
		/// </summary>
		public FormShowData(System.Data.DataView dataView, string capture, System.Windows.Forms.DataGridViewSelectionMode selectionMode,
			bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix, int maxCount, System.Drawing.Size formSize, string mlCodeRowsLeft) :
			this(dataView, capture, selectionMode, columnsVisibilityMatrix, columnsWidthsMatrix, columnsHeaderTextsMatrix, maxCount)
		{
			this.Size = formSize;
			if (mlCodeRowsLeft != null)
			{
				_mlCodeRowsLeft = mlCodeRowsLeft;
			}
		}


		#endregion

		#region Methods

		/// <summary>
		/// Each array maps by position to grid columns, starting at 0. A shorter array leaves the
		/// later columns untouched. A longer one throws at the first missing index; the surrounding
		/// try block swallows this, so the entries already applied stay and the other settings
		/// still run.
		/// </summary>
		protected virtual void InitalizeDataGrid(bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix, bool columnHeadersVisible)
		{

			try
			{
				if (columnsVisibilityMatrix != null)
				{
					for (int i = 0; i < columnsVisibilityMatrix.Length; i++)
					{
						dataGrid.Columns[i].Visible = columnsVisibilityMatrix[i];
					}
				}
			}
			catch (System.Exception e1)
			{

			}
			try
			{
				if (columnsWidthsMatrix != null)
				{
					for (int i = 0; i < columnsWidthsMatrix.Length; i++)
					{
						dataGrid.Columns[i].Width = columnsWidthsMatrix[i];
					}
				}
			}
			catch (System.Exception e2)
			{

			}
			try
			{

				if (columnsHeaderTextsMatrix != null)
				{
					for (int i = 0; i < columnsHeaderTextsMatrix.Length; i++)
					{
						dataGrid.Columns[i].HeaderText = columnsHeaderTextsMatrix[i];
					}
				}
			}
			catch (System.Exception e3)
			{

			}

			if (_setSelectionColumnWidth)
			{
				try
				{
					foreach (DataGridViewColumn column in dataGrid.Columns)
					{
						if (string.IsNullOrWhiteSpace(column.HeaderText) && column.ValueType == typeof(bool))
						{
							column.Width = 50;
						}
						else if (column.Name == "Category")
						{
							column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
						}
					}
				}
				catch { }
			}

			// When whole rows are selected, the row header column is hidden.
			if (dataGrid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
			{
				dataGrid.RowHeadersVisible = false;
			}

			// A single visible column fills the grid width. With several, only the last one
			// stretches to take the leftover space.
			var visibleColumns = GetVisibleColumns();
			if (visibleColumns.Count == 1)
			{
				this.dataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			}
			else
			{
				visibleColumns.Last().AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
			dataGrid.ColumnHeadersVisible = columnHeadersVisible;


		}
		/// <summary>
		/// Keeps the order of the grid's column collection, so Last() is the visible column with
		/// the highest index.
		/// </summary>
		private List<DataGridViewColumn> GetVisibleColumns()
		{
			List<DataGridViewColumn> visibleColumns = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn column in dataGrid.Columns)
			{
				if (column.Visible)
				{
					visibleColumns.Add(column); 
				}
			}

			return visibleColumns;
		}
		/// <summary>
		/// The validator runs first, then the count check. If either fails, the method returns
		/// without setting DialogResult, so the dialog stays open.
		/// </summary>
		protected virtual void btOK_Click(object sender, System.EventArgs e)
		{


			if (ShowDataOkValidator != null)
			{

				ShowDataOkValidator(this, e);
				if (!OkValidated)
				{
					if (OkValidationMessage != null)
					{
						LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(OkValidationMessage,
							System.Windows.Forms.MessageBoxIcon.Warning);
						OkValidationMessage = null;
					}

					return;

				}
			}

			// This requires an exact match, not a maximum: with _maxCount 3, selecting 2 rows or 4
			// rows both block. The warning text is FormatedMessage if set, otherwise the
			// message050 resource, and _mlCodeRowsLeft overrides both.
			if (_maxCount > 0 && (_maxCount - dataGrid.SelectedRows.Count != 0))
			{
				var message = Ac.Mui.Localization.GetString("message050", _maxCount.ToString(), dataGrid.SelectedRows.Count.ToString());
				if (string.IsNullOrEmpty(FormatedMessage))
				{
					message = Ac.Mui.Localization.GetString("message050", _maxCount.ToString(), dataGrid.SelectedRows.Count.ToString());

				}
				else
				{
					message = StringUtils.FormatText(FormatedMessage, _maxCount.ToString(), dataGrid.SelectedRows.Count.ToString());

				}
				if (_mlCodeRowsLeft != null)
				{
					message = Ac.Mui.Localization.GetString(_mlCodeRowsLeft, _maxCount.ToString(), dataGrid.SelectedRows.Count.ToString());
				}
				LanmeNo.Revit.Extentions.Utilities.MessageBoxUtilities.ShowText(message, MessageBoxIcon.Warning);
				return;
			}
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();



		}

		/// <summary>
		/// Cancel always closes with DialogResult.Cancel and runs no validation.
		/// </summary>
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();



		}

		/// <summary>
		/// Counting runs only in full-row selection mode, because SetStatistics counts SelectedRows
		/// rather than cells.
		/// </summary>
		private void dgData_SelectionChanged(object sender, System.EventArgs e)
		{
			if (this._isLoded && dataGrid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
			{
				SetStatistics();

			}
		}
		/// <summary>
		/// Hidden rows are not counted. With _maxCount 3 and one visible row selected, the label
		/// reads the rows-left caption followed by 2. With no maximum, one selected row gives the
		/// selected caption followed by 1. Selecting more rows than the maximum shows a negative
		/// remainder.
		/// </summary>
		private void SetStatistics()
		{
			if (SetStatisticsEvent != null)
			{
				SetStatisticsEvent(this, null);
			}
			else
			{
				int result = 0;
				foreach (DataGridViewRow row in dataGrid.SelectedRows)
				{
					if (row != null)
					{
						if (row.Visible)
						{

							result++;
						}
					}
				}
				if (_maxCount > 0)
				{
					this._msg.Text = _rowsLeft + " - " + (_maxCount - result).ToString();
				}
				else
				{
					this._msg.Text = _rowsSelected + " - " + result.ToString();

				}
			}
			// Runs after the count text is written, so the explanation replaces it.
			if (ShowSelectionExplanation)
			{
				TableLayoutBottomLeft.Visible = true;
				_msg.Visible = true;
				_msg.Text = Ac.Mui.Localization.GetString("labelSelectExplanation");
			}

		}

		/// <summary>
		/// Load applies the public flags, so they must be set before the form is shown.
		/// </summary>
		private void FormShowData_Load(object sender, System.EventArgs e)
		{
			if (this.HideMessage)
			{
				this._msg.Visible = false;
			}
			if (!Multiselect)
			{
				dataGrid.MultiSelect = false;
			}
			if (HideCancelButton)
			{
				buttonCancel.Visible = false;
			}

			if (!this.DesignMode && SetFormLocationByMouse)
			{
				Common.Controls.MyGUI.SetFormLocationByMouse(this);
			}
			// Form settings are bound to a settings file only when this app-domain configuration
			// check passes.
			if (LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
			{
				LanmeNo.Common.UI.ConfigurabelFormSettingsAutomatic.BindFormSettingsToFile(this, "FormShowData.xml");

			}
		}
		/// <summary>
		/// ShowDataAfterShown runs first so its preselection is included in the first count.
		/// _isLoded is set only afterwards, so those selection changes do not each trigger
		/// SetStatistics.
		/// </summary>
		private void FormShowData_Shown(object sender, System.EventArgs e)
		{
			if (ShowDataAfterShown != null)
			{
				ShowDataAfterShown(sender, e);
			}
			this.SetStatistics();

			this._isLoded = true;
			if (ShowSelectionExplanation)
			{
				TableLayoutBottomLeft.Visible = true;
				_msg.Visible = true;
				_msg.Text = Ac.Mui.Localization.GetString("labelSelectExplanation");
			}

		}


		/// <summary>
		/// Makes double-click accept the dialog, replacing any handler previously assigned to
		/// ShowDataCellDoubleClick.
		/// </summary>
		public void EnableDoubleClick()
		{
			ShowDataCellDoubleClick = new DataGridViewCellEventHandler(FormShowData_CellDoubleClick);

		}
		/// <summary>
		/// Closes with OK directly, skipping the validator and the row-count check in btOK_Click.
		/// </summary>
		public void FormShowData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();

		}

		private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (ShowDataCellDoubleClick != null)
			{
				ShowDataCellDoubleClick(sender, e);
			}
		}



		/// <summary>
		/// Acts only when exactly one column is visible and it is read-only, and only for
		/// characters at or above '0'. The key is compared, ignoring case, with the first character
		/// of each visible row's cell text. The search starts below the row of the first selected
		/// cell and wraps to the top, so repeated presses cycle through the matches. For example,
		/// with rows Alpha, Beta and Bravo and Beta selected, pressing 'b' moves to Bravo, and
		/// pressing it again moves back to Beta. Any exception ends the search without changing the
		/// current cell.
		/// </summary>
		public void dataGrid_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{

				if (e.KeyChar >= '0')
				{
					char ch = e.KeyChar.ToString().ToUpper()[0];

					var visibleColumns = GetVisibleColumns();
					if (visibleColumns.Count == 1)
					{
						var column = visibleColumns[0];
						var columnName = column.Name;
						if (column.ReadOnly)
						{
							int selectedIndex = dataGrid.SelectedCells[0].RowIndex;
							int rowCount = dataGrid.RowCount;
							for (int i = selectedIndex + 1; i < rowCount; i++)
							{
								if (dataGrid.Rows[i].Visible)
								{
									if (dataGrid.Rows[i].Cells[columnName].Value.ToString().ToUpper()[0] == ch)
									{
										dataGrid.CurrentCell = dataGrid.Rows[i].Cells[columnName];

										return;
									}

								}
							}
							// This second pass starts again from the first row, so the current row
							// is reached last.
							for (int i = 0; i < rowCount; i++)
							{
								if (dataGrid.Rows[i].Visible)
								{
									if (dataGrid.Rows[i].Cells[columnName].Value.ToString().ToUpper()[0] == ch)
									{
										dataGrid.CurrentCell = dataGrid.Rows[i].Cells[columnName];

										return;
									}

								}
							}

						}

					}

				}
			}
			catch (System.Exception ex)
			{
			}
		}


		public void OpenHelp(object sender, HelpEventArgs hlpevent)
		{
			LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();

		}

		/// <summary>
		/// Replaces any earlier menu and attaches it to the grid. The tag value travels with the
		/// menu, and the menu is returned empty for the caller to fill with items.
		/// </summary>
		public ContextMenuStrip InitGridContextMenuStrip(object tagValue = null)
		{
			this.GridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
			this.GridContextMenuStrip.SuspendLayout();
			//
			// GridContextMenuStrip
			//
			this.GridContextMenuStrip.Name = "GridContextMenuStrip";
			this.GridContextMenuStrip.Size = new System.Drawing.Size(119, 26);
			this.GridContextMenuStrip.Tag = tagValue;
			this.dataGrid.ContextMenuStrip = GridContextMenuStrip;
			this.GridContextMenuStrip.ResumeLayout(false);
			return GridContextMenuStrip;
		}

		/// <summary>
		/// Reads the first entry of SelectedRows. It returns null when no row is selected or the
		/// field name is not a column.
		/// </summary>
		public object GetSelectedValue(string fieldName)
		{

			try
			{
				return this.dataGrid.SelectedRows[0].Cells[fieldName].Value;

			}
			catch (System.Exception exception)
			{

			}
			return null;
		}
		/// <summary>
		/// Moves the current cell to the first row whose field text equals fieldValue exactly, case
		/// included. Rows with a null value are skipped, and if nothing matches the current cell
		/// stays as it is.
		/// </summary>
		public void SetSelectedRow(string fieldName, string fieldValue)
		{
			try
			{
				if (this.dataGrid.Rows.Count > 0)
				{
					foreach (DataGridViewRow row in this.dataGrid.Rows)
					{
						try
						{
							if (row.Cells[fieldName].Value != null && row.Cells[fieldName].Value.ToString() == fieldValue)
							{
								dataGrid.CurrentCell = row.Cells[fieldName];
								break;
							}
						}
						catch
						{
						}
					}
				}
			}
			catch { }
		}
		#endregion
	}
}
