/*
 * Shows a DataView in a grid, lets the user pick rows and reports the choice through DialogResult.
 * The constructors chain from the parameterless one, which loads localized captions, through the
 * full one, which binds the data and applies per-column settings, to overloads that add a required
 * row count, a form size or a custom message key. A caller may hook ShowDataAfterShown, which runs
 * on Shown before the status label is first filled, and ShowDataOkValidator, which must set
 * OkValidated before OK can close the form. Selection changes refresh the status label only after
 * Shown has set _isLoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;
using Ac.Mui;

using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    public partial class FormShowEnterData : Form, IF1Help
    {
        /// <summary>
        /// Required number of selected rows. Zero or less means OK accepts any count, and the
        /// status label shows a selected count instead of a remaining count.
        /// </summary>
        private int _maxCount = -1;

        /// <summary>
        /// Set by a ShowDataOkValidator handler while OK is handled; if it is false after the
        /// handler runs, the form stays open. Nothing resets it between clicks, so a handler should
        /// set it every time.
        /// </summary>
        public bool OkValidated;
        /// <summary>
        /// Optional warning shown when validation fails. It is cleared once shown, so a later
        /// failure with no new message shows nothing.
        /// </summary>
        public string OkValidationMessage;

        /// <summary>
        /// When true, Load places the form at the mouse pointer, so it must be set before the form
        /// is shown.
        /// </summary>
        public bool SetFormLocationByMouse = true;

        /// <summary>
        /// Label prefixes loaded from localization in the constructor and used by SetStatistics.
        /// </summary>
        private string _rowsSelected = "";
        private string _rowsLeft = "";
        /// <summary>
        /// Stays false until Shown, so SelectionChanged events raised while the grid binds and
        /// makes its first selection don't refresh the label early.
        /// </summary>
        private bool _isLoded;
        /// <summary>
        /// Localization key used instead of message050 for the wrong-count warning; null keeps the
        /// default.
        /// </summary>
        private string _mlCodeRowsLeft;

        public event EventHandler ShowDataAfterShown;
        public event EventHandler ShowDataOkValidator;
        public event DataGridViewCellEventHandler ShowDataCellDoubleClick;


        public FormShowEnterData()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
                _rowsSelected = Localization.GetString("globalCaptionItemsSelected");
                _rowsLeft = Localization.GetString("globalCaptionItemsLeft");
            }
        }
        public FormShowEnterData(DataView dataView, string capture,
            DataGridViewSelectionMode selectionMode,
             bool[] columnsVisibilityMatrix,
             int[] columnsWidthsMatrix,
             string[] columnsHeaderTextsMatrix,
                bool columnHeadersVisible) : this()
        {
            Text = capture;

            dataGrid.DataSource = dataView;

            dataGrid.SelectionMode = selectionMode;

            // Each settings array is applied by column index from 0. If an array is longer than
            // the column count, the indexer throws; the catch keeps the entries already applied
            // and skips the rest.
            try
            {
                if (columnsVisibilityMatrix != null)
                {
                    for (int ic = 0; ic < columnsVisibilityMatrix.Length; ic++)
                    {
                        dataGrid.Columns[ic].Visible = columnsVisibilityMatrix[ic];
                    }
                }
            }
            catch (Exception) {}

            try
            {
                if (columnsWidthsMatrix != null)
                {
                    for (int ic = 0; ic < columnsWidthsMatrix.Length; ic++)
                    {
                        dataGrid.Columns[ic].Width = columnsWidthsMatrix[ic];
                    }
                }
            }
            catch (Exception) { }

            try
            {
                if (columnsHeaderTextsMatrix != null)
                {
                    for (int ic = 0; ic < columnsHeaderTextsMatrix.Length; ic++)
                    {
                        dataGrid.Columns[ic].HeaderText = columnsHeaderTextsMatrix[ic];
                    }
                }
            }
            catch (Exception) { }

            // In full-row mode the row header column is hidden.
            if (dataGrid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
            {
                dataGrid.RowHeadersVisible = false;
            }


            // A single visible column is stretched to the grid width. This is also the only case
            // in which dataGrid_KeyPress searches by typed letter.
            if (GetVisibleColumns().Count == 1)
            {
                dataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            }

            dataGrid.ColumnHeadersVisible = columnHeadersVisible;

        }

        public FormShowEnterData(DataView dataView, string capture,
            DataGridViewSelectionMode selectionMode,
             bool[] columnsVisibilityMatrix,
             int[] columnsWidthsMatrix,
             string[] columnsHeaderTextsMatrix)
            : this(dataView, capture,
                selectionMode,
                columnsVisibilityMatrix,
                columnsWidthsMatrix,
                columnsHeaderTextsMatrix, true)
        {
        }

        public FormShowEnterData(DataView dataView, string capture,
            DataGridViewSelectionMode selectionMode,
             bool[] columnsVisibilityMatrix,
             int[] columnsWidthsMatrix,
             string[] columnsHeaderTextsMatrix, double x)
            : this(dataView, capture,
                selectionMode,
                columnsVisibilityMatrix,
                columnsWidthsMatrix,
                columnsHeaderTextsMatrix, true)
        {
            // Applied after the chained constructor has run, so it overrides the designer width.
            Width = 290;
        }

        public FormShowEnterData(DataView dataView, string capture, DataGridViewSelectionMode selectionMode)
            : this(dataView, capture, selectionMode, null, null, null)
        {
        }

        /// <summary>
        ///     Конструктор показа таблицы данных без кнопки отмены
        /// </summary>
        /// <param name="dataView"></param>
        /// <param name="capture"></param>
        /// <param name="selectionMode"></param>
        /// <param name="hideCancelButton"></param>
        public FormShowEnterData(DataView dataView, string capture, DataGridViewSelectionMode selectionMode,
            bool hideCancelButton)
            : this(dataView, capture, selectionMode)
        {
            // Runs after the chained setup, so only the Cancel button's visibility differs from
            // the plain overload.
            buttonCancel.Visible = !hideCancelButton;
        }


        public FormShowEnterData(DataView dataView, string capture,
            DataGridViewSelectionMode selectionMode,
             bool[] columnsVisibilityMatrix,
             int[] columnsWidthsMatrix,
             string[] columnsHeaderTextsMatrix,
             int maxCount)
            : this(dataView, capture,
                selectionMode,
                columnsVisibilityMatrix,
                columnsWidthsMatrix,
                columnsHeaderTextsMatrix)
        {
            // Stored after the chained constructor, which leaves the value at -1, meaning no
            // required count.
            _maxCount = maxCount;
        }

        public FormShowEnterData(DataView dataView, string capture,
            DataGridViewSelectionMode selectionMode,
             bool[] columnsVisibilityMatrix,
             int[] columnsWidthsMatrix,
             string[] columnsHeaderTextsMatrix,
             int maxCount, Size formSize, string mlCodeRowsLeft)
            : this(dataView, capture,
                selectionMode,
                columnsVisibilityMatrix,
                columnsWidthsMatrix,
                columnsHeaderTextsMatrix,
                maxCount)
        {
            Size = formSize;
            // A null key keeps the default message050 warning.
            if (mlCodeRowsLeft != null)
            {
                _mlCodeRowsLeft = mlCodeRowsLeft;
            }
        }

        private List<DataGridViewColumn> GetVisibleColumns()
        {
            var visibleColumnList = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in dataGrid.Columns)
            {
                if (column.Visible)
                {
                    visibleColumnList.Add(column);
                }
            }

            return visibleColumnList;
        }

        /// <summary>
        /// OK closes the form only if the validator, when one is hooked, passes, and, when a count
        /// is required, exactly that many rows are selected. For example, with _maxCount 3 and 2
        /// rows selected, the warning is formatted with 3 and 2 and the form stays open.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            if (ShowDataOkValidator != null)
            {
                ShowDataOkValidator(this, e);
                if (!OkValidated)
                {
                    if (OkValidationMessage != null)
                    {
                        MessageBoxUtilities.ShowText(OkValidationMessage, MessageBoxIcon.Warning);
                        OkValidationMessage = null;
                    }
                    return;
                }
            }

            // A required count must be matched exactly; selecting more rows fails just like
            // selecting fewer.
            if (_maxCount <= 0 || (_maxCount - dataGrid.SelectedRows.Count) == 0)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            var outMess = Localization.GetString("message050", _maxCount.ToString(), dataGrid.SelectedRows.Count.ToString());
            if(_mlCodeRowsLeft != null)
            {
                 outMess = Localization.GetString(_mlCodeRowsLeft, _maxCount.ToString(), dataGrid.SelectedRows.Count.ToString());
            }
            MessageBox.Show(outMess, Localization.GetString("messageBoxCaptionWarning"));
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void dgData_SelectionChanged(object sender, EventArgs e)
        {
            // Statistics are kept only in full-row mode, because SelectedRows counts only whole
            // selected rows.
            if (_isLoded && dataGrid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
            {
                SetStatistics();
            }

        }

        /// <summary>
        /// With a required count, the label shows rows still needed. For example, _maxCount 5 with
        /// 2 selected gives 3, and selecting 6 gives -1. Otherwise it shows the selected count.
        /// </summary>
        private void SetStatistics()
        {

            if (_maxCount >0)
            {
                _msg.Text = _rowsLeft + " - " + (_maxCount - dataGrid.SelectedRows.Count);
                return;
            }
            _msg.Text = _rowsSelected + " - " + dataGrid.SelectedRows.Count;
        }

        private void FormShowData_Load(object sender, EventArgs e)
        {
            if (!DesignMode && SetFormLocationByMouse)
            {
                MyGUI.SetFormLocationByMouse(this);
            }
        }

        /// <summary>
        /// The event runs before SetStatistics, so rows that a handler preselects appear in the
        /// first label text. Setting _isLoded afterwards turns on updates from SelectionChanged.
        /// </summary>
        private void FormShowData_Shown(object sender, EventArgs e)
        {
            if (ShowDataAfterShown != null)
            {
                ShowDataAfterShown(sender, e);
            }
            SetStatistics();
            _isLoded = true;
        }

        private void dataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ShowDataCellDoubleClick != null)
            {
                ShowDataCellDoubleClick(sender, e);
            }
        }

        /// <summary>
        /// Jumps to the next visible row whose value in the single visible read-only column starts
        /// with the typed character, ignoring case. Keys with codes below 48, such as space, Enter
        /// and Backspace, are ignored. Any exception leaves the current cell unchanged.
        /// </summary>
        private void dataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar >= 48) //'0'
                {
                    List<DataGridViewColumn> visibleColumnList = GetVisibleColumns();
                    // Если выводиться только одна колонка, то реализуем поиск по этой колонке
                    if (visibleColumnList.Count == 1)
                    {
                        var column = visibleColumnList.First();
                        string columnName = column.Name;
                        if (column.ReadOnly)
                        {
                            char ch = e.KeyChar.ToString().ToUpper()[0];
                            // The search starts below the row of the first selected cell. With no
                            // selected cell this throws, and the key is ignored.
                            int currentRowIndex = dataGrid.SelectedCells[0].RowIndex;
                            int RowCount = dataGrid.RowCount;
                            for (int i = currentRowIndex + 1; i < RowCount; i++)
                            {
                                // Hidden rows, such as those filtered out, are skipped. A null
                                // value or empty text throws, which ends the search at that row.
                                if (dataGrid.Rows[i].Visible && (dataGrid.Rows[i].Cells[columnName].Value.ToString().ToUpper()[0] == ch))
                                {
                                    dataGrid.CurrentCell = dataGrid.Rows[i].Cells[columnName];
                                    return;
                                }
                            }
                            // The search wraps to the top, so the current row is found again when
                            // it is the only match.
                            for (int i = 0; i < RowCount; i++)
                            {
                                if (dataGrid.Rows[i].Visible &&
                                    dataGrid.Rows[i].Cells[columnName].Value.ToString().ToUpper()[0] == ch)
                                {
                                    dataGrid.CurrentCell = dataGrid.Rows[i].Cells[columnName];
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles F1 through HelpRequested, which is attached only outside design mode.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
        }
    }
}
