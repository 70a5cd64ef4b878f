/*
 * A user control for editing the mark string of each enum value, per parameter. Assigning Params
 * or Enums rebuilds the left list from the enums whose parameter exists. Choosing an entry loads
 * its names and marks into a DataTable shown in the grid. Each finished cell edit writes every
 * row's trimmed mark back into the Marks of the enum last loaded, so the SMEnum objects are edited
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;


internal partial class SMEnumsConfigurator : global::System.Windows.Forms.UserControl
{
    private SMParameters? _params;
    /// <summary>
    /// Enums are keyed by parameter id; only ids that Params resolves to an existing parameter are
    /// shown.
    /// </summary>
    private SMEnums? _enums;
    private bool _nonCompactNumbering;
    /// <summary>
    /// Row of ListBoxEnums whose enum the grid holds, or -1 before any enum has been loaded;
    /// SaveEnum writes back to this row.
    /// </summary>
    private int _lastSelectedEnumIndex = -1;

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
        System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public SMParameters? Params
    {
        get => _params;
        set
        {
            _params = value;
            RefreshEnumsList();
        }
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibility(
        System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    public SMEnums? Enums
    {
        get => _enums;
        set
        {
            _enums = value;
            RefreshEnumsList();
        }
    }
    public bool NonCompactNumbering
    {
        get => _nonCompactNumbering;
        set => _nonCompactNumbering = value;
    }

    public SMEnumsConfigurator()
    {
        InitializeComponent();
        Load += SMEnumsConfigurator_Load;
    }

    /// <summary>
    /// Replaces the designer's fallback label and header texts with localized ones.
    /// </summary>
    private void SMEnumsConfigurator_Load(object sender, System.EventArgs e)
    {
        SetMultiLanguage();
    }

    private void RefreshEnumsList()
    {
        // With either source missing, the list is not rebuilt and LoadEnum only refreshes the grid
        // from whatever entry is selected, or empties it.
        if (_enums is null | (_params == null))
        {
            LoadEnum();
            return;
        }
        ListBoxEnums.Items.Clear();
        MyListBoxItems items = new();
        foreach (var smEnum in (IEnumerable<KeyValuePair<SMParameterId, SMEnum>>)_enums)
        {
            SMParameter? param = _params.GetItem(smEnum.Key);
            if (param != null && param.Exists)
            {
                items.Add(smEnum.Value, param.DisplayName);
            }
        }
        items.ToListBoxItems(ListBoxEnums.Items);
        if (ListBoxEnums.Items.Count > 0)
        {
            // Clearing the list leaves no selection, so setting index 0 raises
            // SelectedIndexChanged and loads the first enum before the explicit LoadEnum call
            // below.
            ListBoxEnums.SelectedIndex = 0;
        }
        LoadEnum();
    }

    private void LoadEnum()
    {
        if (ListBoxEnums.SelectedItem == null)
        {
            DataGridViewEnumMarks.DataSource = null;
            return;
        }
        SMEnum selectedEnum = (SMEnum)((MyListBoxItem)ListBoxEnums.SelectedItem).Key;
        _lastSelectedEnumIndex = ListBoxEnums.SelectedIndex;
        DataTable table = new("table");
        table.Columns.Add("EnumValue", typeof(string));
        table.Columns.Add("EnumName", typeof(string));
        table.Columns.Add("EnumMark", typeof(string));
        // Each name becomes one row, e.g. Names {2: "Steel"} with Marks {2: "S"} gives the row
        // "2", "Steel", "S"; the hidden EnumValue column keeps the key for SaveEnum.
        foreach (var enumName in selectedEnum.Names)
        {
            DataRow row = table.NewRow();
            row["EnumValue"] = enumName.Key;
            row["EnumName"] = enumName.Value;
            row["EnumMark"] = selectedEnum.Marks[enumName.Key];
            table.Rows.Add(row);
        }
        DataGridViewEnumMarks.AutoGenerateColumns = false;
        DataGridViewEnumMarks.DataSource = table;
        // The read-only name column selects with the grid's background and foreground colours, so
        // only the editable mark column looks highlighted.
        DataGridViewEnumMarks.Columns[DataGridViewTextBoxColumnEnumName.Name].DefaultCellStyle.SelectionBackColor =
            DataGridViewEnumMarks.BackgroundColor;
        DataGridViewEnumMarks.Columns[DataGridViewTextBoxColumnEnumName.Name].DefaultCellStyle.SelectionForeColor =
            DataGridViewEnumMarks.ForeColor;
    }

    private void SaveEnum()
    {
        if (_lastSelectedEnumIndex < 0)
        {
            return;
        }
        SMEnum selectedEnum = (SMEnum)((MyListBoxItem)ListBoxEnums.Items[_lastSelectedEnumIndex]).Key;
        // Every row is written back on each edit, not only the edited cell.
        foreach (DataRow row in ((DataTable)DataGridViewEnumMarks.DataSource).Rows)
        {
            // EnumValue holds the integer key as text, so it parses back to the Marks key, e.g.
            // "2" becomes 2.
            int value = int.Parse(row["EnumValue"].ToString());
            // A null or DBNull cell reads as an empty mark; " S " is stored as "S".
            string mark = row["EnumMark"] as string ?? string.Empty;
            selectedEnum.Marks[value] = mark.Trim();
        }
    }

    private void ListBoxEnums_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        LoadEnum();
    }

    private void DataGridViewEnumMarks_CellEndEdit(object sender,
        System.Windows.Forms.DataGridViewCellEventArgs e)
    {
        SaveEnum();
    }
    
    private void SetMultiLanguage()
    {
        LabelEnums.Text = Localization.GetString(key: "SMEnumsConfigurator_LabelEnums");
        LabelEnumMarks.Text = Localization.GetString(key: "SMEnumsConfigurator_LabelEnumMarks");
        DataGridViewTextBoxColumnEnumName.HeaderText = Localization.GetString(key:"SMEnumsConfigurator_DataGridViewTextBoxColumnEnumName");
        DataGridViewTextBoxColumnEnumMark.HeaderText = Localization.GetString(key:"SMEnumsConfigurator_DataGridViewTextBoxColumnEnumMark");
    }
}
