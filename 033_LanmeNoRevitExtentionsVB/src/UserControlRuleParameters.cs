/*
 * Shows a rule parameter set as an editable grid of captions and values, swapping in checkbox or
 * list cells per parameter and attaching illustrated tooltips. Init binds the set's DataTable,
 * sizes and localizes the columns, and then calls InitData to build the per-row cells. It then
 * calls FormRuleParameters_Shown, which hides fixed rows and lets the InsertElementsControler
 * react to the ConnectionType and IntersectionCategory rows. Edits stay in the DataTable until
 * RefreshParameterSet copies them back into ParameterSet.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Elsehemy;
using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.VB;

[DesignerGenerated]
internal class UserControlRuleParameters : UserControl
{
    private IContainer components;

    [AccessedThroughProperty("dgData")]
    private DataGridView _dgData;

    [AccessedThroughProperty("sToolTip")]
    private SuperToolTip _sToolTip;

    public RuleParameterSet ParameterSet;

    protected bool _isLoaded;

    /// <summary>
    /// Table built from ParameterSet in Init; it is the grid's data source and the table
    /// RefreshParameterSet reads back from.
    /// </summary>
    private DataTable _data;

    /// <summary>
    /// When true, InitData makes list-valued cells read-only, though FormRuleParameters_Shown makes
    /// any row whose parameter is ManualyAdded editable again.
    /// </summary>
    private bool _keyValueReadOnly;

    internal InsertElementsControler InsertElementsControler;

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Anchors the grid on all sides so it resizes with the control, and hands the grid to the
    /// tooltip component through SetDG so per-cell tooltips can be attached later.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new Container();
        SuperToolTipInfoWrapper superToolTipWrapper = new SuperToolTipInfoWrapper();
        dgData = new DataGridView();
        sToolTip = new SuperToolTip(components);
        ((ISupportInitialize)dgData).BeginInit();
        SuspendLayout();
        dgData.AllowUserToAddRows = false;
        dgData.AllowUserToDeleteRows = false;
        dgData.AllowUserToResizeRows = false;
        dgData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dgData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgData.Location = new Point(0, 0);
        dgData.Name = "dgData";
        dgData.RowHeadersVisible = false;
        dgData.Size = new Size(285, 300);
        dgData.TabIndex = 0;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(dgData);
        Location = new Point(75, 75);
        Name = "UserControlRuleParameters";
        Size = new Size(285, 300);
        superToolTipWrapper.SuperToolTipInfo = null;
        sToolTip.SetDG(dgData);
        ((ISupportInitialize)dgData).EndInit();
        ResumeLayout(performLayout: false);
    }

    /// <summary>
    /// The setter moves the CellValueChanged, DataError and MouseMove handlers from the previous
    /// grid to the new one, so assigning the grid in InitializeComponent is what wires these
    /// events.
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
            DataGridViewCellEventHandler value2 = dgData_CellValueChanged;
            DataGridViewDataErrorEventHandler value3 = dgData_DataError;
            MouseEventHandler value4 = dgData_MouseMove;
            DataGridView dgData = _dgData;
            if (dgData != null)
            {
                dgData.CellValueChanged -= value2;
                dgData.DataError -= value3;
                dgData.MouseMove -= value4;
            }
            _dgData = value;
            dgData = _dgData;
            if (dgData != null)
            {
                dgData.CellValueChanged += value2;
                dgData.DataError += value3;
                dgData.MouseMove += value4;
            }
        }
    }

    internal virtual SuperToolTip sToolTip
    {
        get
        {
            return _sToolTip;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _sToolTip = value;
        }
    }

    public UserControlRuleParameters()
    {
        _isLoaded = false;
        InitializeComponent();
    }

    /// <summary>
    /// Must be called before the control is used. It assumes ToDataTable yields columns named Name,
    /// RuleParameter, Caption and Value, because a missing column makes the column lookups below
    /// throw. Only Value stays editable.
    /// </summary>
    public void Init(RuleParameterSet oParameterSet, InsertElementsControler controler, string formText = null, bool columnHeadersVisible = true, bool keyValueReadOnly = false)
    {
        InsertElementsControler = controler;
        ParameterSet = oParameterSet;
        _data = ParameterSet.ToDataTable(null);
        dgData.DataSource = null;
        dgData.DataSource = _data;
        dgData.Columns["Name"].Visible = false;
        dgData.Columns["Name"].ReadOnly = true;
        dgData.Columns["RuleParameter"].Visible = false;
        dgData.Columns["RuleParameter"].ReadOnly = true;
        dgData.Columns["Caption"].ReadOnly = true;
        dgData.Columns["Value"].ReadOnly = false;
        dgData.ColumnHeadersVisible = columnHeadersVisible;
        // Stored widths are applied only when they are above 10, and they are set while
        // auto-sizing is off; the grid then switches back to Fill.
        dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        if (oParameterSet.CaptionWidth > 10)
        {
            dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
        }
        if (oParameterSet.ValueWidth > 10)
        {
            dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
        }
        dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        SetMultilanguage();
        // formText is applied after SetMultilanguage, so a title passed in by the caller overrides
        // the localized one.
        if (formText != null)
        {
            base.Text = formText;
        }
        _keyValueReadOnly = keyValueReadOnly;
        InitData();
        FormRuleParameters_Shown();
    }

    /// <summary>
    /// Failed lookups of localized strings are swallowed, which leaves the earlier texts in place.
    /// </summary>
    private void SetMultilanguage()
    {
        try
        {
            base.Text = Ac.Mui.Localization.GetString("labelRuleParameters");
            dgData.Columns["Caption"].HeaderText = Ac.Mui.Localization.GetString("labelRuleParameter");
            dgData.Columns["Value"].HeaderText = Ac.Mui.Localization.GetString("labelValue");
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            Exception ex2 = ex;
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Copies edits held in the DataTable back into ParameterSet; call it before reading
    /// ParameterSet after the user has edited values.
    /// </summary>
    internal void RefreshParameterSet()
    {
        ParameterSet.Refresh(_data, null);
    }

    /// <summary>
    /// Assumes grid row i shows RuleParameters[i]. If the grid has fewer rows than there are
    /// parameters, the row index throws out of Init.
    /// </summary>
    private void InitData()
    {
        if (dgData.Rows.Count > 0)
        {
            dgData.CurrentCell = dgData.Rows[0].Cells["Value"];
        }
        int lastParameter = ParameterSet.RuleParameters.Count - 1;
        for (int i = 0; i <= lastParameter; i++)
        {
            ParameterSet.RuleParameters[i].SetDataType();
            if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
            {
                dgData.Rows[i].Cells["Value"] = new DataGridViewCheckBoxCell();
            }
            else if (ParameterSet.RuleParameters[i].KeyValues != null && ParameterSet.RuleParameters[i].KeyValues.Count > 0)
            {
                RuleParameter ruleParameter = ParameterSet.RuleParameters[i];
                DataGridViewCellCollection cells = dgData.Rows[i].Cells;
                DataGridViewCell dataGridViewCell = cells["Value"];
                // The parameter may replace the cell, which is why the cell is passed by ref and
                // written back into the row. The cast below handles both a combo box and any other
                // cell type.
                ruleParameter.SetDataSource(ref dataGridViewCell);
                cells["Value"] = dataGridViewCell;
                if (_keyValueReadOnly)
                {
                    dgData.Rows[i].Cells["Value"].ReadOnly = true;
                }
                try
                {
                    DataGridViewComboBoxCell dataGridViewComboBoxCell = dgData.Rows[i].Cells["Value"] as DataGridViewComboBoxCell;
                    if (dataGridViewComboBoxCell != null)
                    {
                        // Manually added parameters show a drop-down button, and the others show
                        // none.
                        if (ParameterSet.RuleParameters[i].ManualyAdded)
                        {
                            dataGridViewComboBoxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        }
                        else
                        {
                            dataGridViewComboBoxCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    ProjectData.ClearProjectError();
                }
            }
            if (ParameterSet.RuleParameters[i].Hidden)
            {
                // Selection and the current cell are cleared first because DataGridView refuses to
                // hide the row that holds the current cell.
                dgData.ClearSelection();
                dgData.CurrentCell = null;
                dgData.Rows[i].Visible = false;
            }
            if (string.IsNullOrWhiteSpace(ParameterSet.RuleParameters[i].ToolTipDescription))
            {
                continue;
            }
            foreach (DataGridViewCell item in dgData.Rows[i].Cells)
            {
                // Tooltips are attached only to the visible Caption cell, and only when
                // GlobalConstantsIE.IsSmartHangers is set.
                if (!item.OwningColumn.Visible || (Operators.CompareString(item.OwningColumn.Name, "Caption", false) != 0) || !GlobalConstantsIE.IsSmartHangers)
                {
                    continue;
                }

                new SuperToolTipInfoWrapper();
                SuperToolTipInfoWrapper toolTipWrapper = new SuperToolTipInfoWrapper();

                SuperToolTipInfo superToolTipInfo = new SuperToolTipInfo();
                superToolTipInfo.BodyText = ParameterSet.RuleParameters[i].ToolTipDescription;
                superToolTipInfo.BodyFont = dgData.Font;
                toolTipWrapper.SuperToolTipInfo = superToolTipInfo;
                toolTipWrapper.UseSuperToolTip = true;
                // The footer picture is chosen by parameter name. Names other than these six get a
                // text-only tooltip.
                string name = ParameterSet.RuleParameters[i].Name;
                if (!Operators.CompareString(name, "IntersectionCategory", false).Equals(0))
                {
                    if (Operators.CompareString(name, "LayoutRule", false).Equals(0))
                    {
                        superToolTipInfo.FooterImage = My.Resources.SmartHangers.Layout;
                        superToolTipInfo.ShowFooter = true;
                    }
                    else if (Operators.CompareString(name, "Offset", false).Equals(0))
                    {
                        superToolTipInfo.FooterImage = My.Resources.SmartHangers.SideOffset;
                        superToolTipInfo.ShowFooter = true;
                    }
                    else if (Operators.CompareString(name, "SEExtension", false).Equals(0))
                    {
                        superToolTipInfo.FooterImage = My.Resources.SmartHangers.SEExtension;
                        superToolTipInfo.ShowFooter = true;
                    }
                    else if (Operators.CompareString(name, "SEExtensionOption", false).Equals(0))
                    {
                        superToolTipInfo.FooterImage = My.Resources.SmartHangers.StartEnd;
                        superToolTipInfo.ShowFooter = true;
                    }
                    else if (Operators.CompareString(name, "ConnectionType", false).Equals(0))
                    {
                        superToolTipInfo.FooterImage = My.Resources.SmartHangers.ConnectionType;
                        superToolTipInfo.ShowFooter = true;
                    }
                }
                else
                {
                    superToolTipInfo.FooterImage = My.Resources.SmartHangers.IntersectionCategory;
                    superToolTipInfo.ShowFooter = true;
                }

                sToolTip.SetSuperStuff(item, toolTipWrapper);
            }
        }

        _isLoaded = true;
    }

    /// <summary>
    /// Empty here but virtual, so a derived control can react to edits; the dgData setter
    /// subscribes it.
    /// </summary>
    protected virtual void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Runs after InitData, so making ManualyAdded rows editable overrides the _keyValueReadOnly
    /// setting. Rows for DistributionBy, DistributionOn, LayoutDirection and Group are hidden. The
    /// indexes of the ConnectionType and IntersectionCategory rows are recorded, and the last one
    /// wins if a name repeats. After the scan, each index goes to the controller as if column 0 of
    /// that row had changed, ConnectionType first, and then the controller formats the grid.
    /// </summary>
    private void FormRuleParameters_Shown()
    {
        try
        {
            dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            int connectionTypeRow = -1;
            int intersectionCategoryRow = -1;
            IEnumerator enumerator = null;
            try
            {
                enumerator = ((IEnumerable)dgData.Rows).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DataGridViewRow dataGridViewRow = (DataGridViewRow)enumerator.Current;
                    // A row whose RuleParameter cell does not hold a RuleParameter throws on the
                    // cast, and only that row is skipped.
                    try
                    {
                        RuleParameter ruleParameter = (RuleParameter)dataGridViewRow.Cells["RuleParameter"].Value;
                        if (ruleParameter.ManualyAdded)
                        {
                            dataGridViewRow.Cells["Value"].ReadOnly = false;
                        }
                        string name = ruleParameter.Name;
                        if (!Operators.CompareString(name, "DistributionBy", false).Equals(0) && !Operators.CompareString(name, "DistributionOn", false).Equals(0) && !Operators.CompareString(name, "LayoutDirection", false).Equals(0) && !Operators.CompareString(name, "Group", false).Equals(0))
                        {
                            if (Operators.CompareString(name, "ConnectionType", false).Equals(0))
                            {
                                connectionTypeRow = dataGridViewRow.Index;
                            }
                            else if (Operators.CompareString(name, "IntersectionCategory", false).Equals(0))
                            {
                                intersectionCategoryRow = dataGridViewRow.Index;
                            }
                        }
                        else
                        {
                            dataGridViewRow.Visible = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception ex2 = ex;
                        ProjectData.ClearProjectError();
                    }
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
            if (connectionTypeRow >= 0)
            {
                DataGridViewCellEventArgs eventArgs = new DataGridViewCellEventArgs(0, connectionTypeRow);
                InsertElementsControler.ParameterCellValueChanged(dgData, eventArgs);
            }
            if (intersectionCategoryRow >= 0)
            {
                DataGridViewCellEventArgs eventArgs2 = new DataGridViewCellEventArgs(0, intersectionCategoryRow);
                InsertElementsControler.ParameterCellValueChanged(dgData, eventArgs2);
            }
            InsertElementsControler.SetParametersFormating(dgData);
        }
        catch (Exception ex3)
        {
            ProjectData.SetProjectError(ex3);
            Exception ex4 = ex3;
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Handling DataError, even with an empty body, stops DataGridView from showing its default
    /// error dialog for values that fail to convert.
    /// </summary>
    private void dgData_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    private void dgData_MouseMove(object sender, MouseEventArgs e)
    {
    }
}
