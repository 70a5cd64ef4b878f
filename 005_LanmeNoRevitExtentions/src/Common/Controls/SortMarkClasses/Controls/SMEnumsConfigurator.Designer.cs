using Microsoft.VisualBasic.CompilerServices;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;

[DesignerGenerated]
partial class SMEnumsConfigurator
{
	private global::System.ComponentModel.IContainer components;
	internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel2;
	internal global::System.Windows.Forms.Label LabelEnums;
	internal global::System.Windows.Forms.DataGridView DataGridViewEnumMarks;
	internal global::System.Windows.Forms.Label LabelEnumMarks;
	internal global::System.Windows.Forms.ListBox ListBoxEnums;
	internal global::System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnEnumValue;
	internal global::System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnEnumName;
	internal global::System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnEnumMark;

	[global::System.Diagnostics.DebuggerNonUserCode]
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

	[global::System.Diagnostics.DebuggerStepThrough]
	private void InitializeComponent()
	{
		TableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
		LabelEnums = new global::System.Windows.Forms.Label();
		DataGridViewEnumMarks = new global::System.Windows.Forms.DataGridView();
		DataGridViewTextBoxColumnEnumValue = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
		DataGridViewTextBoxColumnEnumName = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
		DataGridViewTextBoxColumnEnumMark = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
		LabelEnumMarks = new global::System.Windows.Forms.Label();
		ListBoxEnums = new global::System.Windows.Forms.ListBox();
		TableLayoutPanel2.SuspendLayout();
		((global::System.ComponentModel.ISupportInitialize)DataGridViewEnumMarks).BeginInit();
		SuspendLayout();
		// 
		// TableLayoutPanel2
		// 
		TableLayoutPanel2.ColumnCount = 2;
		TableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50f));
		TableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50f));
		TableLayoutPanel2.Controls.Add(LabelEnums, 0, 0);
		TableLayoutPanel2.Controls.Add(DataGridViewEnumMarks, 1, 1);
		TableLayoutPanel2.Controls.Add(LabelEnumMarks, 1, 0);
		TableLayoutPanel2.Controls.Add(ListBoxEnums, 0, 1);
		TableLayoutPanel2.Dock = global::System.Windows.Forms.DockStyle.Fill;
		TableLayoutPanel2.Location = new global::System.Drawing.Point(0, 0);
		TableLayoutPanel2.Name = "TableLayoutPanel2";
		TableLayoutPanel2.RowCount = 2;
		TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
		TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100f));
		TableLayoutPanel2.Size = new global::System.Drawing.Size(400, 200);
		TableLayoutPanel2.TabIndex = 6;
		// 
		// LabelEnums
		// 
		LabelEnums.AutoSize = true;
		LabelEnums.Location = new global::System.Drawing.Point(3, 0);
		LabelEnums.Name = "LabelEnums";
		LabelEnums.Size = new global::System.Drawing.Size(63, 13);
		LabelEnums.TabIndex = 3;
		LabelEnums.Text = "Parameters:";
		// 
		// DataGridViewEnumMarks
		// 
		DataGridViewEnumMarks.AllowUserToAddRows = false;
		DataGridViewEnumMarks.AllowUserToDeleteRows = false;
		DataGridViewEnumMarks.AllowUserToResizeRows = false;
		DataGridViewEnumMarks.Anchor = global::System.Windows.Forms.AnchorStyles.Top
			| global::System.Windows.Forms.AnchorStyles.Bottom
			| global::System.Windows.Forms.AnchorStyles.Left
			| global::System.Windows.Forms.AnchorStyles.Right;
		DataGridViewEnumMarks.AutoSizeColumnsMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
		DataGridViewEnumMarks.BackgroundColor = global::System.Drawing.SystemColors.Window;
		DataGridViewEnumMarks.ColumnHeadersHeight = 21;
		DataGridViewEnumMarks.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
		DataGridViewEnumMarks.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[]
		{
			DataGridViewTextBoxColumnEnumValue,
			DataGridViewTextBoxColumnEnumName,
			DataGridViewTextBoxColumnEnumMark
		});
		DataGridViewEnumMarks.EditMode = global::System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
		DataGridViewEnumMarks.Location = new global::System.Drawing.Point(203, 16);
		DataGridViewEnumMarks.MultiSelect = false;
		DataGridViewEnumMarks.Name = "DataGridViewEnumMarks";
		DataGridViewEnumMarks.RowHeadersVisible = false;
		DataGridViewEnumMarks.RowTemplate.Height = 18;
		DataGridViewEnumMarks.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
		DataGridViewEnumMarks.ShowCellToolTips = false;
		DataGridViewEnumMarks.Size = new global::System.Drawing.Size(194, 181);
		DataGridViewEnumMarks.TabIndex = 2;
		DataGridViewEnumMarks.CellEndEdit += DataGridViewEnumMarks_CellEndEdit;
		// 
		// DataGridViewTextBoxColumnEnumValue
		// 
		DataGridViewTextBoxColumnEnumValue.DataPropertyName = "EnumValue";
		DataGridViewTextBoxColumnEnumValue.HeaderText = "ColumnEnumValue";
		DataGridViewTextBoxColumnEnumValue.Name = "DataGridViewTextBoxColumnEnumValue";
		DataGridViewTextBoxColumnEnumValue.Visible = false;
		// 
		// DataGridViewTextBoxColumnEnumName
		// 
		DataGridViewTextBoxColumnEnumName.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		DataGridViewTextBoxColumnEnumName.DataPropertyName = "EnumName";
		DataGridViewTextBoxColumnEnumName.HeaderText = "Value";
		DataGridViewTextBoxColumnEnumName.Name = "DataGridViewTextBoxColumnEnumName";
		DataGridViewTextBoxColumnEnumName.ReadOnly = true;
		DataGridViewTextBoxColumnEnumName.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
		DataGridViewTextBoxColumnEnumName.Width = 40;
		// 
		// DataGridViewTextBoxColumnEnumMark
		// 
		DataGridViewTextBoxColumnEnumMark.DataPropertyName = "EnumMark";
		DataGridViewTextBoxColumnEnumMark.HeaderText = "Mark";
		DataGridViewTextBoxColumnEnumMark.Name = "DataGridViewTextBoxColumnEnumMark";
		DataGridViewTextBoxColumnEnumMark.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
		// 
		// LabelEnumMarks
		// 
		LabelEnumMarks.AutoSize = true;
		LabelEnumMarks.Location = new global::System.Drawing.Point(203, 0);
		LabelEnumMarks.Name = "LabelEnumMarks";
		LabelEnumMarks.Size = new global::System.Drawing.Size(39, 13);
		LabelEnumMarks.TabIndex = 4;
		LabelEnumMarks.Text = "Marks:";
		// 
		// ListBoxEnums
		// 
		ListBoxEnums.Anchor = global::System.Windows.Forms.AnchorStyles.Top
			| global::System.Windows.Forms.AnchorStyles.Bottom
			| global::System.Windows.Forms.AnchorStyles.Left
			| global::System.Windows.Forms.AnchorStyles.Right;
		ListBoxEnums.FormattingEnabled = true;
		ListBoxEnums.IntegralHeight = false;
		ListBoxEnums.Location = new global::System.Drawing.Point(3, 16);
		ListBoxEnums.Name = "ListBoxEnums";
		ListBoxEnums.Size = new global::System.Drawing.Size(194, 181);
		ListBoxEnums.TabIndex = 1;
		ListBoxEnums.SelectedIndexChanged += ListBoxEnums_SelectedIndexChanged;
		// 
		// SMEnumsConfigurator
		// 
		AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add(TableLayoutPanel2);
		Name = "SMEnumsConfigurator";
		Size = new global::System.Drawing.Size(400, 200);
		Load += SMEnumsConfigurator_Load;
		TableLayoutPanel2.ResumeLayout(false);
		TableLayoutPanel2.PerformLayout();
		((global::System.ComponentModel.ISupportInitialize)DataGridViewEnumMarks).EndInit();
		ResumeLayout(false);
	}
}
