/*
 * A WinForms user control for editing rule configurations: a tree with a grouping button on the
 * left, and on the right a data grid beside a rule parameter panel above a row of load, save and
 * cancel buttons. Grid selection, edit and row-added events go to the shared Controller only once
 * the host sets IsLoaded, and the Save button hands the grid to Controller.Serialize. The host
 * must assign Controller before setting IsLoaded or letting Save be clicked.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Forms;

namespace LanmeNo.Revit.Extentions.Common.RulesConfiguration
{
    using System.CodeDom.Compiler;
    using System.Windows.Forms;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// This class represents a user interface control for configuring rules in a Revit project.
    /// It inherits from UserControl and implements custom functionality for managing and visualizing rule configurations.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class ConfigureRulesControl : UserControl
    {

        /// <summary>
        /// Gates the grid event forwarding, so events raised while the grid is being filled do not
        /// reach the controller.
        /// </summary>
        public bool IsLoaded;

        /// <summary>
        /// Receives forwarded grid events and performs saving; it is never set here, so the host
        /// must assign it.
        /// </summary>
        public RuleParameterConfigurationController Controller;
        
        /// <summary>
        /// Required by the Forms Designer.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The components container owns cmData, which was created with it, so disposing
                // the container also disposes the context menu.
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                // Runs in finally so the base control is disposed even if disposing the container
                // throws.
                base.Dispose(disposing);
            }
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgData = new System.Windows.Forms.DataGridView();
            this.cmData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tvFilterData = new System.Windows.Forms.TreeView();
            this.buttonConfigureGrouping = new System.Windows.Forms.Button();
            this.tableLayoutPanel4Tree = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanelConfigurationData = new System.Windows.Forms.TableLayoutPanel();
            this.ruleParameterSetControlMain = new LanmeNo.Revit.Extentions.Common.Forms.RuleParameterSetControl();
            this.TableLayoutPanelBottomControls = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonLoadFromFile = new System.Windows.Forms.Button();
            this.buttonLoadDefault = new System.Windows.Forms.Button();
            this.buttonSaveFile = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).BeginInit();
            this.cmData.SuspendLayout();
            this.tableLayoutPanel4Tree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.tableLayoutPanelConfigurationData.SuspendLayout();
            this.TableLayoutPanelBottomControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgData
            // 
            this.dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgData.Location = new System.Drawing.Point(3, 3);
            this.dgData.Name = "dgData";
            this.dgData.Size = new System.Drawing.Size(417, 247);
            this.dgData.TabIndex = 0;
            this.dgData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgData_CellValueChanged);
            this.dgData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgData_DataError);
            this.dgData.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgData_RowsAdded);
            this.dgData.SelectionChanged += new System.EventHandler(this.dgData_SelectionChanged);
            // 
            // cmData
            // 
            this.cmData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCopy,
            this.menuItemDelete});
            this.cmData.Name = "cmData";
            this.cmData.Size = new System.Drawing.Size(154, 48);
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Name = "menuItemCopy";
            this.menuItemCopy.Size = new System.Drawing.Size(153, 22);
            this.menuItemCopy.Text = "menuItemCopy";
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Name = "menuItemDelete";
            this.menuItemDelete.Size = new System.Drawing.Size(153, 22);
            this.menuItemDelete.Text = "menuItemDelete";
            // 
            // tvFilterData
            // 
            this.tvFilterData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFilterData.Location = new System.Drawing.Point(3, 3);
            this.tvFilterData.Name = "tvFilterData";
            this.tvFilterData.Size = new System.Drawing.Size(194, 256);
            this.tvFilterData.TabIndex = 1;
            // 
            // buttonConfigureGrouping
            // 
            this.buttonConfigureGrouping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonConfigureGrouping.AutoSize = true;
            this.buttonConfigureGrouping.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.buttonConfigureGrouping.Location = new System.Drawing.Point(3, 265);
            this.buttonConfigureGrouping.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonConfigureGrouping.Name = "buttonConfigureGrouping";
            this.buttonConfigureGrouping.Size = new System.Drawing.Size(108, 23);
            this.buttonConfigureGrouping.TabIndex = 2;
            this.buttonConfigureGrouping.Text = "Configure Grouping";
            this.buttonConfigureGrouping.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel4Tree
            // 
            this.tableLayoutPanel4Tree.AutoSize = true;
            this.tableLayoutPanel4Tree.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.tableLayoutPanel4Tree.ColumnCount = 1;
            this.tableLayoutPanel4Tree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4Tree.Controls.Add(this.buttonConfigureGrouping, 0, 1);
            this.tableLayoutPanel4Tree.Controls.Add(this.tvFilterData, 0, 0);
            this.tableLayoutPanel4Tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4Tree.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel4Tree.Name = "tableLayoutPanel4Tree";
            this.tableLayoutPanel4Tree.RowCount = 2;
            this.tableLayoutPanel4Tree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4Tree.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4Tree.Size = new System.Drawing.Size(200, 291);
            this.tableLayoutPanel4Tree.TabIndex = 3;
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 3);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.tableLayoutPanel4Tree);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.tableLayoutPanelConfigurationData);
            this.splitContainerMain.Panel2.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.splitContainerMain.Size = new System.Drawing.Size(779, 291);
            this.splitContainerMain.SplitterDistance = 200;
            this.splitContainerMain.TabIndex = 4;
            // 
            // tableLayoutPanelConfigurationData
            // 
            this.tableLayoutPanelConfigurationData.ColumnCount = 2;
            this.tableLayoutPanelConfigurationData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelConfigurationData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelConfigurationData.Controls.Add(this.dgData, 0, 0);
            this.tableLayoutPanelConfigurationData.Controls.Add(this.ruleParameterSetControlMain, 1, 0);
            this.tableLayoutPanelConfigurationData.Controls.Add(this.TableLayoutPanelBottomControls, 0, 1);
            this.tableLayoutPanelConfigurationData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelConfigurationData.Location = new System.Drawing.Point(0, 3);
            this.tableLayoutPanelConfigurationData.Name = "tableLayoutPanelConfigurationData";
            this.tableLayoutPanelConfigurationData.RowCount = 2;
            this.tableLayoutPanelConfigurationData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelConfigurationData.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelConfigurationData.Size = new System.Drawing.Size(575, 288);
            this.tableLayoutPanelConfigurationData.TabIndex = 1;
            // 
            // ruleParameterSetControlMain
            // 
            this.ruleParameterSetControlMain.Location = new System.Drawing.Point(426, 3);
            this.ruleParameterSetControlMain.Name = "ruleParameterSetControlMain";
            this.ruleParameterSetControlMain.Size = new System.Drawing.Size(146, 155);
            this.ruleParameterSetControlMain.TabIndex = 1;
            // 
            // TableLayoutPanelBottomControls
            // 
            this.TableLayoutPanelBottomControls.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.TableLayoutPanelBottomControls.AutoSize = true;
            this.TableLayoutPanelBottomControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.TableLayoutPanelBottomControls.ColumnCount = 5;
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanelBottomControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TableLayoutPanelBottomControls.Controls.Add(this.buttonCancel, 4, 0);
            this.TableLayoutPanelBottomControls.Controls.Add(this.buttonSave, 3, 0);
            this.TableLayoutPanelBottomControls.Controls.Add(this.buttonLoadFromFile, 1, 0);
            this.TableLayoutPanelBottomControls.Controls.Add(this.buttonLoadDefault, 0, 0);
            this.TableLayoutPanelBottomControls.Controls.Add(this.buttonSaveFile, 2, 0);
            this.TableLayoutPanelBottomControls.Location = new System.Drawing.Point(3, 256);
            this.TableLayoutPanelBottomControls.Name = "TableLayoutPanelBottomControls";
            this.TableLayoutPanelBottomControls.RowCount = 1;
            this.TableLayoutPanelBottomControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutPanelBottomControls.Size = new System.Drawing.Size(401, 29);
            this.TableLayoutPanelBottomControls.TabIndex = 3;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonCancel.Location = new System.Drawing.Point(328, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(70, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSave
            // 
            this.buttonSave.AutoSize = true;
            this.buttonSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.buttonSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSave.Location = new System.Drawing.Point(252, 3);
            this.buttonSave.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(70, 23);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonLoadFromFile
            // 
            this.buttonLoadFromFile.AutoSize = true;
            this.buttonLoadFromFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.buttonLoadFromFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonLoadFromFile.Location = new System.Drawing.Point(87, 3);
            this.buttonLoadFromFile.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonLoadFromFile.Name = "buttonLoadFromFile";
            this.buttonLoadFromFile.Size = new System.Drawing.Size(80, 23);
            this.buttonLoadFromFile.TabIndex = 1;
            this.buttonLoadFromFile.Text = "Load from file";
            this.buttonLoadFromFile.UseVisualStyleBackColor = true;
            // 
            // buttonLoadDefault
            // 
            this.buttonLoadDefault.AutoSize = true;
            this.buttonLoadDefault.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.buttonLoadDefault.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonLoadDefault.Location = new System.Drawing.Point(3, 3);
            this.buttonLoadDefault.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonLoadDefault.Name = "buttonLoadDefault";
            this.buttonLoadDefault.Size = new System.Drawing.Size(78, 23);
            this.buttonLoadDefault.TabIndex = 1;
            this.buttonLoadDefault.Text = "Load Default";
            this.buttonLoadDefault.UseVisualStyleBackColor = true;
            // 
            // buttonSaveFile
            // 
            this.buttonSaveFile.AutoSize = true;
            this.buttonSaveFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.buttonSaveFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSaveFile.Location = new System.Drawing.Point(173, 3);
            this.buttonSaveFile.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonSaveFile.Name = "buttonSaveFile";
            this.buttonSaveFile.Size = new System.Drawing.Size(73, 23);
            this.buttonSaveFile.TabIndex = 1;
            this.buttonSaveFile.Text = "Save to File";
            this.buttonSaveFile.UseVisualStyleBackColor = true;
            // 
            // ConfigureRulesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.Name = "ConfigureRulesControl";
            this.Size = new System.Drawing.Size(782, 297);
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).EndInit();
            this.cmData.ResumeLayout(false);
            this.tableLayoutPanel4Tree.ResumeLayout(false);
            this.tableLayoutPanel4Tree.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.tableLayoutPanelConfigurationData.ResumeLayout(false);
            this.tableLayoutPanelConfigurationData.PerformLayout();
            this.TableLayoutPanelBottomControls.ResumeLayout(false);
            this.TableLayoutPanelBottomControls.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Public and internal so outside code such as the controller can fill and read these
        /// controls directly.
        /// </summary>
        public DataGridView dgData;
        public TreeView tvFilterData;
        public ContextMenuStrip cmData;
        public ToolStripMenuItem menuItemCopy;
        public Button buttonConfigureGrouping;
        public ToolStripMenuItem menuItemDelete;
        public RuleParameterSetControl ruleParameterSetControlMain;
        public TableLayoutPanel tableLayoutPanel4Tree;
        public SplitContainer splitContainerMain;
        internal TableLayoutPanel TableLayoutPanelBottomControls;
        internal Button buttonCancel;
        internal Button buttonSave;
        internal Button buttonLoadFromFile;
        internal Button buttonLoadDefault;
        private TableLayoutPanel tableLayoutPanelConfigurationData;
        internal Button buttonSaveFile;


        public ConfigureRulesControl()
        {
 
            //This call is required by the Windows Form Designer.
            this.InitializeComponent();
            
        }
        
        private void dgData_SelectionChanged(object sender, EventArgs e)
        {
            // Events raised before loading is complete are dropped rather than forwarded.
            if (IsLoaded)
            {
                Controller.SelectionChanged(sender, e);
            }
        }
        
        private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (IsLoaded)
            {
                Controller.CellValueChanged(sender, e);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The grid itself is passed, so what gets saved is whatever the grid currently shows.
            Controller.Serialize(dgData, null);
        }

        private void dgData_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (IsLoaded)
            {
                Controller.RowsAdded(sender, e);
            }
        }

        /// <summary>
        /// Because a handler is attached, the grid no longer shows its default error dialog, and
        /// data errors are silently ignored.
        /// </summary>
        private void dgData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
    }
}
