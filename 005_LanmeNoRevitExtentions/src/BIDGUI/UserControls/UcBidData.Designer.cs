namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : System.Windows.Forms.UserControl
    {
        void InitializeComponent()
        {
            this.splitContainerTreeAndDataGridView = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelTree = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelGrouping = new System.Windows.Forms.TableLayoutPanel();
            this.buttonConfigureGrouping = new System.Windows.Forms.Button();
            this.buttonSelectCategories = new System.Windows.Forms.Button();
            this.treeView = new System.Windows.Forms.TreeView();
            this.tableLayoutPanelLeftSide = new System.Windows.Forms.TableLayoutPanel();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonImportFromExcel = new System.Windows.Forms.Button();
            this.buttonExporttoExcel = new System.Windows.Forms.Button();
            this.buttonDrawTable = new System.Windows.Forms.Button();
            this.buttonSelectElementParameters = new System.Windows.Forms.Button();
            this.tableLayoutPanelMainControl = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelBottomStrip = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelSelectedItems = new System.Windows.Forms.Label();
            this.tableLayoutPanelDynamic = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeAndDataGridView)).BeginInit();
            this.splitContainerTreeAndDataGridView.Panel1.SuspendLayout();
            this.splitContainerTreeAndDataGridView.Panel2.SuspendLayout();
            this.splitContainerTreeAndDataGridView.SuspendLayout();
            this.tableLayoutPanelTree.SuspendLayout();
            this.tableLayoutPanelGrouping.SuspendLayout();
            this.tableLayoutPanelLeftSide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.tableLayoutPanelButtons.SuspendLayout();
            this.tableLayoutPanelMainControl.SuspendLayout();
            this.tableLayoutPanelBottomStrip.SuspendLayout();
            this.tableLayoutPanelOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerTreeAndDataGridView
            // 
            this.splitContainerTreeAndDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTreeAndDataGridView.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerTreeAndDataGridView.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTreeAndDataGridView.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainerTreeAndDataGridView.Name = "splitContainerTreeAndDataGridView";
            // 
            // splitContainerTreeAndDataGridView.Panel1
            // 
            this.splitContainerTreeAndDataGridView.Panel1.Controls.Add(this.tableLayoutPanelTree);
            // 
            // splitContainerTreeAndDataGridView.Panel2
            // 
            this.splitContainerTreeAndDataGridView.Panel2.Controls.Add(this.tableLayoutPanelLeftSide);
            this.splitContainerTreeAndDataGridView.Size = new System.Drawing.Size(748, 342);
            this.splitContainerTreeAndDataGridView.SplitterDistance = 230;
            this.splitContainerTreeAndDataGridView.TabIndex = 0;
            // 
            // tableLayoutPanelTree
            // 
            this.tableLayoutPanelTree.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelTree.ColumnCount = 1;
            this.tableLayoutPanelTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelTree.Controls.Add(this.tableLayoutPanelGrouping, 0, 1);
            this.tableLayoutPanelTree.Controls.Add(this.treeView, 0, 0);
            this.tableLayoutPanelTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelTree.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelTree.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelTree.Name = "tableLayoutPanelTree";
            this.tableLayoutPanelTree.RowCount = 2;
            this.tableLayoutPanelTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelTree.Size = new System.Drawing.Size(230, 342);
            this.tableLayoutPanelTree.TabIndex = 0;
            // 
            // tableLayoutPanelGrouping
            // 
            this.tableLayoutPanelGrouping.AutoSize = true;
            this.tableLayoutPanelGrouping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelGrouping.ColumnCount = 2;
            this.tableLayoutPanelGrouping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelGrouping.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrouping.Controls.Add(this.buttonConfigureGrouping, 0, 0);
            this.tableLayoutPanelGrouping.Controls.Add(this.buttonSelectCategories, 1, 0);
            this.tableLayoutPanelGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGrouping.Location = new System.Drawing.Point(0, 313);
            this.tableLayoutPanelGrouping.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelGrouping.Name = "tableLayoutPanelGrouping";
            this.tableLayoutPanelGrouping.RowCount = 1;
            this.tableLayoutPanelGrouping.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGrouping.Size = new System.Drawing.Size(230, 29);
            this.tableLayoutPanelGrouping.TabIndex = 0;
            // 
            // buttonConfigureGrouping
            // 
            this.buttonConfigureGrouping.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonConfigureGrouping.AutoSize = true;
            this.buttonConfigureGrouping.Location = new System.Drawing.Point(3, 3);
            this.buttonConfigureGrouping.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonConfigureGrouping.Name = "buttonConfigureGrouping";
            this.buttonConfigureGrouping.Size = new System.Drawing.Size(108, 23);
            this.buttonConfigureGrouping.TabIndex = 0;
            this.buttonConfigureGrouping.Text = "Configure Grouping";
            this.buttonConfigureGrouping.UseVisualStyleBackColor = true;
            this.buttonConfigureGrouping.Click += new System.EventHandler(this.buttonConfigureGrouping_Click);
            // 
            // buttonSelectCategories
            // 
            this.buttonSelectCategories.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonSelectCategories.AutoSize = true;
            this.buttonSelectCategories.Location = new System.Drawing.Point(122, 3);
            this.buttonSelectCategories.MinimumSize = new System.Drawing.Size(105, 23);
            this.buttonSelectCategories.Name = "buttonSelectCategories";
            this.buttonSelectCategories.Size = new System.Drawing.Size(105, 23);
            this.buttonSelectCategories.TabIndex = 1;
            this.buttonSelectCategories.Text = "Select Categories";
            this.buttonSelectCategories.UseVisualStyleBackColor = true;
            this.buttonSelectCategories.Click += new System.EventHandler(this.buttonSelectCategories_Click);
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(3, 3);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(224, 307);
            this.treeView.TabIndex = 1;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseClick);
            // 
            // tableLayoutPanelLeftSide
            // 
            this.tableLayoutPanelLeftSide.ColumnCount = 2;
            this.tableLayoutPanelLeftSide.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLeftSide.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelLeftSide.Controls.Add(this.dataGridView, 0, 0);
            this.tableLayoutPanelLeftSide.Controls.Add(this.tableLayoutPanelButtons, 0, 1);
            this.tableLayoutPanelLeftSide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelLeftSide.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelLeftSide.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelLeftSide.Name = "tableLayoutPanelLeftSide";
            this.tableLayoutPanelLeftSide.RowCount = 2;
            this.tableLayoutPanelLeftSide.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelLeftSide.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelLeftSide.Size = new System.Drawing.Size(514, 342);
            this.tableLayoutPanelLeftSide.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(3, 3);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(508, 307);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.DataSourceChanged += new System.EventHandler(this.dataGridView_DataSourceChanged);
            this.dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView_CellBeginEdit);
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_CellValidating);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            this.dataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView_RowsAdded);
            this.dataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridView_RowsRemoved);
            this.dataGridView.Sorted += new System.EventHandler(this.dataGridView_Sorted);
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.AutoSize = true;
            this.tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelButtons.ColumnCount = 5;
            this.tableLayoutPanelLeftSide.SetColumnSpan(this.tableLayoutPanelButtons, 2);
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Controls.Add(this.buttonImportFromExcel, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonExporttoExcel, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonDrawTable, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonSelectElementParameters, 2, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 313);
            this.tableLayoutPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(514, 29);
            this.tableLayoutPanelButtons.TabIndex = 0;
            // 
            // buttonImportFromExcel
            // 
            this.buttonImportFromExcel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonImportFromExcel.AutoSize = true;
            this.buttonImportFromExcel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonImportFromExcel.Image = global::LanmeNo.Revit.Extentions.Properties.Resources.ImportfromExcel16;
            this.buttonImportFromExcel.Location = new System.Drawing.Point(32, 3);
            this.buttonImportFromExcel.MinimumSize = new System.Drawing.Size(23, 23);
            this.buttonImportFromExcel.Name = "buttonImportFromExcel";
            this.buttonImportFromExcel.Size = new System.Drawing.Size(23, 23);
            this.buttonImportFromExcel.TabIndex = 2;
            this.buttonImportFromExcel.UseVisualStyleBackColor = true;
            this.buttonImportFromExcel.Click += new System.EventHandler(this.buttonImportFromExcel_Click);
            // 
            // buttonExporttoExcel
            // 
            this.buttonExporttoExcel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonExporttoExcel.AutoSize = true;
            this.buttonExporttoExcel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonExporttoExcel.Image = global::LanmeNo.Revit.Extentions.Properties.Resources.ExporttoExcel16;
            this.buttonExporttoExcel.Location = new System.Drawing.Point(3, 3);
            this.buttonExporttoExcel.MinimumSize = new System.Drawing.Size(23, 23);
            this.buttonExporttoExcel.Name = "buttonExporttoExcel";
            this.buttonExporttoExcel.Size = new System.Drawing.Size(23, 23);
            this.buttonExporttoExcel.TabIndex = 0;
            this.buttonExporttoExcel.UseVisualStyleBackColor = true;
            this.buttonExporttoExcel.Click += new System.EventHandler(this.buttonExport2Excel_Click);
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(61, 3);
            this.buttonDrawTable.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonDrawTable.Name = "buttonDrawTable";
            this.buttonDrawTable.Size = new System.Drawing.Size(80, 23);
            this.buttonDrawTable.TabIndex = 0;
            this.buttonDrawTable.Text = "Draw Table";
            this.buttonDrawTable.UseVisualStyleBackColor = true;
            this.buttonDrawTable.Click += new System.EventHandler(this.buttonDrawTable_Click);
            // 
            // buttonSelectElementParameters
            // 
            this.buttonSelectElementParameters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonSelectElementParameters.AutoSize = true;
            this.buttonSelectElementParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonSelectElementParameters.Image = global::LanmeNo.Revit.Extentions.Properties.Resources.AddRemoveColumns16;
            this.buttonSelectElementParameters.Location = new System.Drawing.Point(147, 3);
            this.buttonSelectElementParameters.MinimumSize = new System.Drawing.Size(23, 23);
            this.buttonSelectElementParameters.Name = "buttonSelectElementParameters";
            this.buttonSelectElementParameters.Size = new System.Drawing.Size(23, 23);
            this.buttonSelectElementParameters.TabIndex = 1;
            this.buttonSelectElementParameters.UseVisualStyleBackColor = true;
            this.buttonSelectElementParameters.Click += new System.EventHandler(this.buttonSelectParameters_Click);
            // 
            // tableLayoutPanelMainControl
            // 
            this.tableLayoutPanelMainControl.ColumnCount = 1;
            this.tableLayoutPanelMainControl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMainControl.Controls.Add(this.splitContainerTreeAndDataGridView, 0, 2);
            this.tableLayoutPanelMainControl.Controls.Add(this.tableLayoutPanelBottomStrip, 0, 3);
            this.tableLayoutPanelMainControl.Controls.Add(this.tableLayoutPanelDynamic, 0, 1);
            this.tableLayoutPanelMainControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMainControl.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMainControl.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMainControl.Name = "tableLayoutPanelMainControl";
            this.tableLayoutPanelMainControl.RowCount = 4;
            this.tableLayoutPanelMainControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMainControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMainControl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMainControl.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMainControl.Size = new System.Drawing.Size(748, 371);
            this.tableLayoutPanelMainControl.TabIndex = 1;
            // 
            // tableLayoutPanelBottomStrip
            // 
            this.tableLayoutPanelBottomStrip.AutoSize = true;
            this.tableLayoutPanelBottomStrip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelBottomStrip.ColumnCount = 3;
            this.tableLayoutPanelBottomStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelBottomStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBottomStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelBottomStrip.Controls.Add(this.tableLayoutPanelOKCancel, 2, 0);
            this.tableLayoutPanelBottomStrip.Controls.Add(this.labelSelectedItems, 0, 0);
            this.tableLayoutPanelBottomStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelBottomStrip.Location = new System.Drawing.Point(0, 342);
            this.tableLayoutPanelBottomStrip.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelBottomStrip.Name = "tableLayoutPanelBottomStrip";
            this.tableLayoutPanelBottomStrip.RowCount = 1;
            this.tableLayoutPanelBottomStrip.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBottomStrip.Size = new System.Drawing.Size(748, 29);
            this.tableLayoutPanelBottomStrip.TabIndex = 1;
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelOKCancel.ColumnCount = 2;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(576, 0);
            this.tableLayoutPanelOKCancel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanelOKCancel";
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(172, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(89, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelSelectedItems
            // 
            this.labelSelectedItems.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSelectedItems.AutoSize = true;
            this.labelSelectedItems.Location = new System.Drawing.Point(3, 8);
            this.labelSelectedItems.Name = "labelSelectedItems";
            this.labelSelectedItems.Size = new System.Drawing.Size(40, 13);
            this.labelSelectedItems.TabIndex = 0;
            this.labelSelectedItems.Text = "0 items";
            this.labelSelectedItems.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanelDynamic
            // 
            this.tableLayoutPanelDynamic.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanelDynamic.AutoSize = true;
            this.tableLayoutPanelDynamic.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelDynamic.ColumnCount = 1;
            this.tableLayoutPanelDynamic.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelDynamic.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelDynamic.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelDynamic.Name = "tableLayoutPanelDynamic";
            this.tableLayoutPanelDynamic.RowCount = 1;
            this.tableLayoutPanelDynamic.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelDynamic.Size = new System.Drawing.Size(0, 0);
            this.tableLayoutPanelDynamic.TabIndex = 2;
            // 
            // UcBidData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMainControl);
            this.Name = "UcBidData";
            this.Size = new System.Drawing.Size(748, 371);
            this.splitContainerTreeAndDataGridView.Panel1.ResumeLayout(false);
            this.splitContainerTreeAndDataGridView.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTreeAndDataGridView)).EndInit();
            this.splitContainerTreeAndDataGridView.ResumeLayout(false);
            this.tableLayoutPanelTree.ResumeLayout(false);
            this.tableLayoutPanelTree.PerformLayout();
            this.tableLayoutPanelGrouping.ResumeLayout(false);
            this.tableLayoutPanelGrouping.PerformLayout();
            this.tableLayoutPanelLeftSide.ResumeLayout(false);
            this.tableLayoutPanelLeftSide.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelButtons.PerformLayout();
            this.tableLayoutPanelMainControl.ResumeLayout(false);
            this.tableLayoutPanelMainControl.PerformLayout();
            this.tableLayoutPanelBottomStrip.ResumeLayout(false);
            this.tableLayoutPanelBottomStrip.PerformLayout();
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
