/*
 * Shows each chosen field of a data table as a grid column listing that field's distinct non-blank
 * values, and turns the user's selected cells into a row filter on the table's default view. The
 * parameterized constructor keeps a reference to the caller's table and builds the grid. The Apply
 * button's click handler groups the selected cells by column into OR clauses joined by AND, sets
 * that filter on the same table and closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Ac.Mui;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Common.Controls;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.VB;


[DesignerGenerated()]
internal class MyFormFilterDistinct : Form
{
    // Form overrides Dispose to clean up the component list.
    [DebuggerNonUserCode()]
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

    // Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The caller's table, assigned only by the parameterized constructor. The click handler writes
    /// its filter to this table's DefaultView, so the filter stays on the caller's table after the
    /// dialog closes.
    /// </summary>
    private DataTable dtMain;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.
    // Do not modify it using the code editor.
    [DebuggerStepThrough()]
    private void InitializeComponent()
    {
        dgData = new DataGridView();
        Panel1 = new Panel();
        btApplyFilter = new Button();
        ((ISupportInitialize)(dgData)).BeginInit();
        Panel1.SuspendLayout();
        SuspendLayout();
        // 
        // dgData
        // 
        dgData.AllowUserToAddRows = false;
        dgData.AllowUserToDeleteRows = false;
        dgData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dgData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgData.Location = new Point(12, 12);
        dgData.Name = "dgData";
        dgData.ReadOnly = true;
        dgData.Size = new Size(400, 248);
        dgData.TabIndex = 0;
        // 
        // Panel1
        // 
        Panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        Panel1.Controls.Add(btApplyFilter);
        Panel1.Location = new Point(279, 271);
        Panel1.Name = "Panel1";
        Panel1.Size = new Size(133, 29);
        Panel1.TabIndex = 1;
        // 
        // btApplyFilter
        // 
        btApplyFilter.Location = new Point(3, 3);
        btApplyFilter.Name = "btApplyFilter";
        btApplyFilter.Size = new Size(124, 23);
        btApplyFilter.TabIndex = 0;
        btApplyFilter.Text = "Apply Filter";
        btApplyFilter.UseVisualStyleBackColor = true;
        // 
        // MyFormFilterDistinct
        // 
        AutoScaleDimensions = new SizeF(6.0f, 13.0f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(424, 312);
        Controls.Add(Panel1);
        Controls.Add(dgData);
        Name = "MyFormFilterDistinct";
        ShowIcon = false;
        Text = "Filter Distinct";
        ((ISupportInitialize)(dgData)).EndInit();
        Panel1.ResumeLayout(false);
        ResumeLayout(false);

    }

    private DataGridView _dgData;

    internal virtual DataGridView dgData
    {
        get
        {
            return _dgData;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _dgData = value;
        }
    }

    private Panel _Panel1;

    internal virtual Panel Panel1
    {
        get
        {
            return _Panel1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Panel1 = value;
        }
    }

    private Button _btApplyFilter;

    internal virtual Button btApplyFilter
    {
        get
        {
            return _btApplyFilter;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // The setter moves the Click handler from the old button to the new one, so the
            // handler is attached when InitializeComponent assigns the button.
            EventHandler value2 = btApplyFilter_Click;
            var tempButton = _btApplyFilter;
            if (tempButton is not null)
            {
                tempButton.Click -= value2;
            }

            _btApplyFilter = value;
            tempButton = _btApplyFilter;
            if (tempButton is not null)
            {
                tempButton.Click += value2;
            }
        }
    }

    public MyFormFilterDistinct()
    {
        Load += MyFormFilterDistinct_Load;
        // This call is required by the Windows Form Designer.
        InitializeComponent();
        // Replaces the designer's caption with the localized "buttonOK" string.
        btApplyFilter.Text = Ac.Mui.Localization.GetString("buttonOK");
    }

    public MyFormFilterDistinct(ref DataTable dtMain, Dictionary<string, string> saFields) : this()
    {
        this.dtMain = dtMain;
        var i = default(int);
        var dt = new DataTable("Data");
        // An empty filter and sort with CurrentRows means every non-deleted row of the caller's
        // table is read.
        var dv = new DataView(dtMain, "", "", DataViewRowState.CurrentRows);
        foreach (var sa in saFields)
        {
            // Each field fills its column from the top again, so the columns are independent
            // sorted lists that share row indexes. If field A has x, y, z and field B has only p,
            // the rows are (x, p), (y, empty), (z, empty).
            i = -1;
            dt.Columns.Add(sa.Key);
            // Takes the distinct values of this one field and renames the column, so the sort and
            // blank check below need not know the field name.
            var dtNew = dv.ToTable(true, sa.Key);
            dtNew.Columns[0].ColumnName = "FieldValue";
            var dvNew = dtNew.DefaultView;
            dvNew.Sort = "FieldValue";
            int loopTo = checked(dvNew.Count - 1);
            for (int j = 0, loopTo1 = loopTo; j <= loopTo1; j = checked(j + 1))
            {
                if (!Operators.CompareString(dvNew[j]["FieldValue"].ToString().Trim(), "", false).Equals(0))
                {
                    i = checked(i + 1);
                    // A row is added only when this field has more values than every earlier
                    // field; otherwise the existing row's cell is filled.
                    if (i >= dt.Rows.Count)
                    {
                        var dr = dt.NewRow();
                        dr[sa.Key] = dvNew[j]["FieldValue"].ToString();
                        dt.Rows.Add(dr);
                    }
                    else
                    {
                        dt.Rows[i][sa.Key] = dvNew[j]["FieldValue"].ToString();
                    }
                }
            }
        }

        // Dictionary keys become the grid's column names, which the click handler uses as field
        // names in the filter; the values are only shown as header text.
        dgData.DataSource = dt;
        foreach (var sa in saFields)
        {
            try
            {
                dgData.Columns[sa.Key].HeaderText = sa.Value;
            }
            catch (Exception ex)
            {
            }
        }
    }

    private void btApplyFilter_Click(object sender, EventArgs e)
    {
        // With no selected cells the click does nothing and the dialog stays open.
        if (!dgData.SelectedCells.Count.Equals(0))
        {
            var strFilter = "";
            var dt = DataSetUtilities.createFilterTable();
            foreach (var item in dgData.SelectedCells)
            {
                var cell = (DataGridViewCell)item;
                string strFieldName = cell.DataGridView.Columns[cell.ColumnIndex].Name;
                // A padding cell holds DBNull and is skipped, so it adds no clause to the filter.
                if (cell.Value is null or DBNull)
                {
                    continue;
                }
                string strFieldValue = cell.Value.ToString();
                dt.Rows.Add(strFieldName, strFieldValue);
            }

            if (dt.Rows.Count.Equals(0))
            {
                return;
            }

            DataView dv = dt.DefaultView;
            string strRowFilter = "";
            // One pass per distinct column: selecting A=x, A=y and B=p yields ([A]='x' OR [A]='y')
            // AND ([B]='p').
            var dtFields = dt.DefaultView.ToTable(true, "Name");
            foreach (DataRow drField in dtFields.Rows)
            {
                {
                    var withBlock = dv;
                    withBlock.RowFilter = $"Name='{DataSetUtilities.SqlEncode(Conversions.ToString(drField["Name"]))}'";
                    strRowFilter = "";
                    int loopTo = checked(withBlock.Count - 1);
                    for (int i = 0, loopTo1 = loopTo; i <= loopTo1; i = checked(i + 1))
                        strRowFilter = Conversions.ToString(Operators.AddObject(strRowFilter, Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.AddObject(Operators.AddObject(" OR ", Operators.AddObject(Operators.AddObject("[", withBlock[i]["Name"]), "]")), "='"), DataSetUtilities.SqlEncode(Conversions.ToString(withBlock[i]["Value"]))), "'")));
                    // Substring(4) drops the leading " OR " of the first clause, and Substring(5)
                    // below likewise drops the leading " AND " of the first group.
                    strRowFilter = "(" + strRowFilter.Substring(4) + ")";
                    strFilter = $"{strFilter} AND {strRowFilter}";
                }
            }

            strFilter = strFilter.Substring(5);
            dtMain.DefaultView.RowFilter = strFilter;
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    private void MyFormFilterDistinct_Load(object sender, EventArgs e)
    {
        MyGUI.SetFormLocationByMouse(this);
    }
}
