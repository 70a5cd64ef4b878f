/*
 * Runs the element parameter chooser. The data constructor binds the DataSet's ParametersList and
 * SelectedParameters tables to the left and right grids, adds a translated TypeMl column to each,
 * and copies parameters from the viewer's elements into the selected table. The user then moves
 * rows between the tables with Add and Remove, reorders the selected table with Move Up and Move
 * Down, and closes with Run (OK) or Cancel. The fields hold references to the DataSet's own
 * tables, so every edit is visible through the DataSet that was passed in. init must run first,
 * because init2 and initSystemProperties1 both use the table fields it assigns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;
using LanmeNo.Utilities.AppDomainUtils;
 using System.Data;

namespace LanmeNo.Revit.Extentions.VB;

 partial class FormElementParameters : IF1Help
    {
    /// <summary>
    /// InitializeComponent must come first, because the code below reads the controls it creates.
    /// </summary>
    public FormElementParameters() 
    {
        //This call is required by the Windows Form Designer.
        InitializeComponent();
        if (!DesignMode)
        {
            // This runs after InitializeComponent, so any text it sets replaces the designer
            // captions. The group box title is cleared afterwards.
            Ac.Mui.Localization.SetControlsText(this);
            groupBoxMain.Text = "";
            // Pressing F1 raises HelpRequested, which routes to OpenHelp.
            HelpRequested += OpenHelp;
        }
    }

    /// <summary>
    /// The ref parameters are only read: the viewer is stored and the element supplies the window
    /// title. oElement.Category must be non-null, or setting the title throws.
    /// </summary>
    public FormElementParameters(DataSet oDataSet, ref zaltezaElementViewer _elementViewer,
        ref Autodesk.Revit.DB.Element oElement)
        : this()
    {
        _data = oDataSet;
        this._elementViewer = _elementViewer;
        // The order matters. init binds the tables to the grids, init2 adds the TypeMl columns
        // that initSystemProperties1 fills at its end, and initSystemProperties1 saves and
        // restores the filter on the table that init assigned.
        init();
        init2();
        initSystemProperties1();
        Text = oElement.Category.Name;
        StartPosition = FormStartPosition.Manual;
        // SetControls runs after the preselection, which temporarily changed the available list's
        // filter.
        SetControls();
    }

    private DataSet _data;
    private DataTable _availableParameters;
    private DataTable _selectedParameters;
    private zaltezaElementViewer _elementViewer;

    /// <summary>
    /// Sorting by Name, then Description, then ParameterType keeps entries that share a name
    /// grouped by group and type.
    /// </summary>
    private void SetControls()
    {
        _availableParameters.DefaultView.RowFilter = "";
        _availableParameters.DefaultView.Sort = "Name, Description, ParameterType";
    }

    /// <summary>
    /// For each qualifying parameter of the viewer's elements, this filters the available view on
    /// name and type. Exactly one hit is moved across with MoveDataRow. No hit, or several hits,
    /// make a fresh row built from the parameter itself. Example: a name like Top's Offset produces
    /// the filter Name = 'Top''s Offset' AND ParameterType='&lt;type text&gt;'.
    /// </summary>
    protected void initSystemProperties1()
    {
        // The current filter is saved so it can be restored after the per-parameter filters below.
        string aFilterList = _availableParameters.DefaultView.RowFilter;
        string aFilterNameAndType = "";
        if (_elementViewer.Elements != null && _elementViewer.Elements.Parameters != null)
            foreach (Parameter parameter in _elementViewer.Elements.Parameters)
            {
                // Non-system parameters always qualify. A system parameter qualifies only if
                // Rows.Contains finds its name, and that lookup uses the table's primary key and
                // throws when the table has none.
                if (!parameter.IsSystem || _availableParameters.Rows.Contains(parameter.Name))
                {
                    // Single quotes are doubled so that names containing an apostrophe stay valid
                    // filter literals.
                    aFilterNameAndType = "Name = '" + parameter.Name?.Replace("'", "''") + "' AND ParameterType='" +
                                         parameter.ParameterType.ToString() + "'";
                    _availableParameters.DefaultView.RowFilter = aFilterNameAndType;
                    // Only an unambiguous match is moved. Zero or several matches fall through to
                    // building a new row.
                    if (_availableParameters.DefaultView.Count == 1)
                    {
                        var selectedRow = _availableParameters.DefaultView[0].Row;
                        MyDataSet.MoveDataRow(ref selectedRow, ref _selectedParameters);
                    }
                    else
                    {
                        DataRow newRow = _selectedParameters.NewRow();
                        // System-type parameters get only a name, a type, and the name repeated as
                        // the group. Other types also copy units, storage type and read-only
                        // state, and write the group to both ParameterGroup and Description.
                        if (parameter.ParameterType == ParameterType.System)
                        {
                            newRow["Name"] = parameter.Name;
                            newRow["ParameterGroup"] = parameter.Name;
                            newRow["ParameterType"] = parameter.ParameterType;
                        }
                        else
                        {
                            newRow["Name"] = parameter.Name;
                            newRow["ParameterGroup"] = parameter.ParameterGroup;
                            newRow["DisplayUnitType"] = parameter.DisplayUnitType;
                            newRow["StorageType"] = parameter.StorageType;
                            newRow["IsReadOnly"] = parameter.IsReadOnly;
                            newRow["ParameterType"] = parameter.ParameterType;
                            newRow["Description"] = parameter.ParameterGroup;
                        }

                        _selectedParameters.Rows.Add(newRow);
                    }
                }
            }

        // Restoring the saved filter undoes the last name filter. TypeMl is then filled for the
        // selected table, including the rows just added.
        _availableParameters.DefaultView.RowFilter = aFilterList;
        MyDataSet.TranslateColumnValues(ref _selectedParameters, "label", ["Instance", "Type", "System"],
            "ParameterType", "TypeMl");
    }

    /// <summary>
    /// Binds the two named tables to their grids. The column settings need the columns the grid
    /// generates from its DataSource, so they must follow the binding. A missing table or column
    /// name makes these lookups fail.
    /// </summary>
    protected void init()
    {
        _availableParameters = _data.Tables["ParametersList"];
        dgAvailableParameters.DataSource = _availableParameters;
        dgAvailableParameters.Columns["ParameterGroup"].Visible = false;

        _selectedParameters = _data.Tables["SelectedParameters"];
        dgSelectedParameters.DataSource = _selectedParameters;

        dgSelectedParameters.Columns["ParameterGroup"].Visible = false;
        dgAvailableParameters.Columns["Description"].HeaderText = "Group";
        dgAvailableParameters.Columns["ParameterType"].HeaderText = "Type";
        dgSelectedParameters.Columns["Description"].HeaderText = "Group";
        dgSelectedParameters.Columns["ParameterType"].HeaderText = "Type";

        // Move Up and Move Down use grid row indexes as table row indexes, which only line up
        // while this grid stays unsorted.
        dgSelectedParameters.Columns["Name"].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgSelectedParameters.Columns["ParameterGroup"].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgSelectedParameters.Columns["Description"].SortMode = DataGridViewColumnSortMode.NotSortable;
        dgSelectedParameters.Columns["ParameterType"].SortMode = DataGridViewColumnSortMode.NotSortable;
    }

    /// <summary>
    /// Adds a TypeMl column to each table and fills it by translating ParameterType. The available
    /// list translates Instance and Type, and the selected list also translates System. Each grid
    /// then shows only the name, the group and the translated type, with localized headers that
    /// replace the fixed ones set in init.
    /// </summary>
    protected void init2()
    {
        _availableParameters.Columns.Add("TypeMl");
        MyDataSet.TranslateColumnValues(ref _availableParameters, "label", ["Instance", "Type"], "ParameterType",
            "TypeMl");
        dgAvailableParameters.Columns["Name"].HeaderText = Ac.Mui.Localization.GetString("labelName");
        dgAvailableParameters.Columns["Description"].HeaderText = Ac.Mui.Localization.GetString("labelGroup");
        dgAvailableParameters.Columns["TypeMl"].HeaderText = Ac.Mui.Localization.GetString("labelType");

        dgAvailableParameters.Columns["ParameterType"].Visible = false;
        dgAvailableParameters.Columns["ParameterGroup"].Visible = false;
        dgAvailableParameters.Columns["ParameterGroupEnum"].Visible = false;
        dgAvailableParameters.Columns["DisplayUnitType"].Visible = false;
        dgAvailableParameters.Columns["StorageType"].Visible = false;
        dgAvailableParameters.Columns["IsReadOnly"].Visible = false;

        _selectedParameters.Columns.Add("TypeMl");
        MyDataSet.TranslateColumnValues(ref _selectedParameters, "label", ["Instance", "Type", "System"],
            "ParameterType", "TypeMl");
        dgSelectedParameters.Columns["Name"].HeaderText = Ac.Mui.Localization.GetString("labelName");
        dgSelectedParameters.Columns["Description"].HeaderText = Ac.Mui.Localization.GetString("labelGroup");
        dgSelectedParameters.Columns["TypeMl"].HeaderText = Ac.Mui.Localization.GetString("labelType");

        dgSelectedParameters.Columns["ParameterType"].Visible = false;
        dgSelectedParameters.Columns["ParameterGroup"].Visible = false;
        dgSelectedParameters.Columns["ParameterGroupEnum"].Visible = false;
        dgSelectedParameters.Columns["DisplayUnitType"].Visible = false;
        dgSelectedParameters.Columns["StorageType"].Visible = false;
        dgSelectedParameters.Columns["IsReadOnly"].Visible = false;
    }

    /// <summary>
    /// Writes ForWork into the Selected cell of every selected row in the available grid. The grid
    /// must have a column named Selected.
    /// </summary>
    private void ForWorkToolStripMenuItem_Click(object sender, EventArgs e)
    {
        for (int i = 0, loopTo = dgAvailableParameters.SelectedRows.Count - 1; i <= loopTo; i++)
            dgAvailableParameters.SelectedRows[i].Cells["Selected"].Value = "ForWork";
    }

    private void ForInfoToolStripMenuItem_Click(object sender, EventArgs e)
    {
        for (int i = 0, loopTo = dgAvailableParameters.SelectedRows.Count - 1; i <= loopTo; i++)
            dgAvailableParameters.SelectedRows[i].Cells["Selected"].Value = "ForInfo";
    }

    private void NotSelectedToolStripMenuItem_Click(object sender, EventArgs e)
    {
        for (int i = 0, loopTo = dgAvailableParameters.SelectedRows.Count - 1; i <= loopTo; i++)
            dgAvailableParameters.SelectedRows[i].Cells["Selected"].Value = "NotSelected";
    }

    /// <summary>
    /// Virtual, so a subclass can validate or act before the dialog closes with OK.
    /// </summary>
    protected virtual void btRun_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// Add is enabled exactly when the available grid has at least one selected row.
    /// </summary>
    protected void dgInstanceParameters_SelectionChanged(object sender, EventArgs e)
    {
        if (dgAvailableParameters.SelectedRows.Count > 0)
            buttonAddPlus1.Enabled = true;
        else
            buttonAddPlus1.Enabled = false;
    }

    /// <summary>
    /// With a selection, Remove is always enabled, while each Move button depends on where the
    /// selected rows sit.
    /// </summary>
    private void dgSelectedParameters_SelectionChanged(object sender, EventArgs e)
    {
        if (dgSelectedParameters.SelectedRows.Count > 0)
        {
            buttonRemovePlus.Enabled = true;
            buttonMoveDown.Enabled = CanMoveDown();
            buttonMoveUp.Enabled = CanMoveUp();
        }
        else
        {
            buttonRemovePlus.Enabled = false;
            buttonMoveDown.Enabled = false;
            buttonMoveUp.Enabled = false;
        }
    }

    /// <summary>
    /// Move Up is refused if any selected row is already at index 0, so the handler's i - 1 never
    /// goes negative.
    /// </summary>
    private bool CanMoveUp()
    {
        foreach (DataGridViewRow row in dgSelectedParameters.SelectedRows)
            if (row.Index == 0)
                return false;
        return true;
    }

    /// <summary>
    /// downLimit is the last row index. With 5 rows, downLimit is 4: selecting row 4 disables Move
    /// Down, while rows 0 to 3 allow it.
    /// </summary>
    private bool CanMoveDown()
    {
        int downLimit = dgSelectedParameters.RowCount - 1;
        foreach (DataGridViewRow row in dgSelectedParameters.SelectedRows)
            if (row.Index >= downLimit)
                return false;
        return true;
    }

    /// <summary>
    /// Each selected available row is checked against the selected table by filtering that table's
    /// view on the row's first column. The row is moved only when no match exists, so duplicates
    /// are skipped. The filter is cleared at the end so the grid shows all rows again.
    /// </summary>
    protected virtual void btAdd_Click(object sender, EventArgs e)
    {
        foreach (DataGridViewRow row in dgAvailableParameters.SelectedRows)
        {
            var rowView = (DataRowView)row.DataBoundItem;
            var view = _selectedParameters.DefaultView;
            var oRow = rowView.Row;
            view.RowFilter = "Name = '" + oRow[0].ToString().Replace("'", "''") + "'";
            if (view.Count == 0)
                MyDataSet.MoveDataRow(ref oRow, ref _selectedParameters);
        }

        _selectedParameters.DefaultView.RowFilter = "";
    }

    /// <summary>
    /// Moves every selected row back to the available table, with no duplicate check in that
    /// direction.
    /// </summary>
    protected virtual void btRemove_Click(object sender, EventArgs e)
    {
        foreach (DataGridViewRow row in dgSelectedParameters.SelectedRows)
        {
            DataRow oRow = ((DataRowView)row.DataBoundItem).Row;
            MyDataSet.MoveDataRow(ref oRow, ref _availableParameters);
        }
    }

    /// <summary>
    /// Rows added at the end change which rows are last, so the Move buttons are rechecked.
    /// </summary>
    private void dgSelectedParameters_RowsAdded(object sender,
        DataGridViewRowsAddedEventArgs e)
    {
        buttonMoveDown.Enabled = CanMoveDown();
        buttonMoveUp.Enabled = CanMoveUp();
    }

    /// <summary>
    /// Collects the selected indexes and finds the smallest one for scrolling. Each row is copied
    /// into a new row, the original is deleted, and the copy is inserted one position higher.
    /// Handling the indexes in ascending order moves each row into the slot above it before the
    /// next selected row is handled.
    /// </summary>
    private void btMoveUp_Click(object sender, EventArgs e)
    {
        var rowIndexList = new List<int>();
        foreach (DataGridViewRow row in dgSelectedParameters.SelectedRows)
        {
            int rowIndex = row.Index;
            rowIndexList.Add(rowIndex);
        }

        // The loop below finds the lowest selected index, because the SelectedRows order is not
        // guaranteed to be ascending.
        var firstSelectedRow = dgSelectedParameters.SelectedRows[0].Index;
        for (int i = 0, loopTo = dgSelectedParameters.SelectedRows.Count - 1; i <= loopTo; i++)
            if (firstSelectedRow > dgSelectedParameters.SelectedRows[i].Index)
                firstSelectedRow = dgSelectedParameters.SelectedRows[i].Index;

        //sort ascending
        rowIndexList.Sort();
        foreach (int i in rowIndexList)
        {
            var oRow = _selectedParameters.Rows[i];
            var newDataRow = _selectedParameters.NewRow();
            foreach (DataColumn dc in oRow.Table.Columns)
                newDataRow[dc.ColumnName] = oRow[dc.ColumnName];
            oRow.Delete();
            _selectedParameters.Rows.InsertAt(newDataRow, i - 1);
        }

        // The selection is rebuilt one row higher so it follows the moved rows.
        dgSelectedParameters.ClearSelection();
        foreach (int dr in rowIndexList)
            dgSelectedParameters.Rows[dr - 1].Selected = true;
        // Scrolls so that the topmost moved row, now at firstSelectedRow - 1, is the first row
        // shown.
        dgSelectedParameters.FirstDisplayedScrollingRowIndex = firstSelectedRow - 1;
    }

    /// <summary>
    /// Mirrors btMoveUp_Click, but works from the highest index downward. A row moving down
    /// therefore never lands in a slot that still holds a selected row that has not been moved yet.
    /// </summary>
    private void btMoveDown_Click(object sender, EventArgs e)
    {
        var rowIndexList = new List<int>();
        foreach (DataGridViewRow row in dgSelectedParameters.SelectedRows)
        {
            int rowIndex = row.Index;
            rowIndexList.Add(rowIndex);
        }

        var firstSelectedRow = dgSelectedParameters.SelectedRows[0].Index;
        for (int i = 0, loopTo = dgSelectedParameters.SelectedRows.Count - 1; i <= loopTo; i++)
            if (firstSelectedRow > dgSelectedParameters.SelectedRows[i].Index)
                firstSelectedRow = dgSelectedParameters.SelectedRows[i].Index;

        //sort ascending
        rowIndexList.Sort();
        //move them down from bottom
        for (int i = rowIndexList.Count - 1; i >= 0; i = i + -1)
        {
            var oRow = _selectedParameters.Rows[rowIndexList[i]];
            var newDataRow = _selectedParameters.NewRow();
            foreach (DataColumn dc in oRow.Table.Columns)
                newDataRow[dc.ColumnName] = oRow[dc.ColumnName];
            oRow.Delete();
            // Inserting at the old index plus one places the copy directly below the row that
            // followed it.
            _selectedParameters.Rows.InsertAt(newDataRow, rowIndexList[i] + 1);
        }

        dgSelectedParameters.ClearSelection();
        foreach (int dr in rowIndexList)
            dgSelectedParameters.Rows[dr + 1].Selected = true;
        // Scrolls so that the original topmost selected row's new position, one lower, is the
        // first row shown.
        dgSelectedParameters.FirstDisplayedScrollingRowIndex = firstSelectedRow + 1;
    }

    /// <summary>
    /// Opens the help through ConfigAppDomain.ShowHelp.
    /// </summary>
    public void OpenHelp(object sender, HelpEventArgs hlpevent)
    {
        ConfigAppDomain.ShowHelp();
    }
}
