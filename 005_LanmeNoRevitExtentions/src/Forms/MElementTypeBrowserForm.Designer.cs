namespace LanmeNo.Revit.Extentions.Forms
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using Ac.Mui;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using LanmeNo.ElementUtils;
    using LanmeNo.Revit.Extentions.Utilities;
    using LanmeNo.Utilities.Extensions;
    using LanmeNo.Revit.Extentions.Common.Controls;
    using LanmeNo.Revit.Extentions.Properties;
    using LanmeNo.Utilities;
    using LanmeNo.ProgressBar;
    using LanmeNo.CollectionExtensions;
    using Panel = System.Windows.Forms.Panel;

    public partial class MElementTypeBrowserForm : Form, IF1Help
    {
        private System.ComponentModel.IContainer components = null;
        private Button buttonEditFamily;
        private Button buttonTypeNameConfiguration;
        private Button button1;
        private Button buttonOK;

        internal Panel topPanel;
        private Button buttonCancel;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private CheckBox checkBoxKeepOldDimensions;
        private LanmeNo.Revit.Extentions.Common.Controls.MElementTypeBrowserControl1 catBrowser;
        private MElementTypeSearchControl1 familySearchControl;


        public TableLayoutPanel tableLayoutPanel5;
        public RadioButton radioButtonMaleConnection;
        private TableLayoutPanel tableLayoutPanelSuper;
        private TableLayoutPanel tableLayoutPanel3;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
                
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonEditFamily = new System.Windows.Forms.Button();
            this.buttonTypeNameConfiguration = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxKeepOldDimensions = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonFemaleConnection = new System.Windows.Forms.RadioButton();
            this.radioButtonMaleConnection = new System.Windows.Forms.RadioButton();
            this.buttonLoadType = new System.Windows.Forms.Button();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.familySearchControl = new MElementTypeSearchControl1();
            this.catBrowser = new LanmeNo.Revit.Extentions.Common.Controls.MElementTypeBrowserControl1();
            this.tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanelSuper.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonEditFamily
            // 
            this.buttonEditFamily.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonEditFamily.AutoSize = true;
            this.buttonEditFamily.Enabled = false;
            this.buttonEditFamily.Location = new System.Drawing.Point(465, 3);
            this.buttonEditFamily.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonEditFamily.Name = "buttonEditFamily";
            this.buttonEditFamily.Size = new System.Drawing.Size(80, 23);
            this.buttonEditFamily.TabIndex = 1;
            this.buttonEditFamily.Text = "Edit Family";
            this.buttonEditFamily.UseVisualStyleBackColor = true;
            this.buttonEditFamily.Visible = false;
            this.buttonEditFamily.Click += new System.EventHandler(this.buttonEditFamily_Click);


            // 
            // buttonTypeNameConfiguration
            // 
            this.buttonTypeNameConfiguration.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonTypeNameConfiguration.AutoSize = true;
            this.buttonTypeNameConfiguration.Enabled = false;
            this.buttonTypeNameConfiguration.Location = new System.Drawing.Point(236, 3);
            this.buttonTypeNameConfiguration.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonTypeNameConfiguration.Name = "buttonTypeNameConfiguration";
            this.buttonTypeNameConfiguration.Size = new System.Drawing.Size(137, 23);
            this.buttonTypeNameConfiguration.TabIndex = 3;
            this.buttonTypeNameConfiguration.Text = "Type Name Configuration";
            this.buttonTypeNameConfiguration.UseVisualStyleBackColor = true;
            this.buttonTypeNameConfiguration.Visible = false;
            this.buttonTypeNameConfiguration.Click += new System.EventHandler(this.buttonTypeNameConfiguration_Click);
            // 
            // okButton
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonOK.AutoSize = true;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(551, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Ok";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.okButton_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.Location = new System.Drawing.Point(637, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // checkBoxKeepOldDimensions
            // 
            this.checkBoxKeepOldDimensions.AutoSize = true;
            this.checkBoxKeepOldDimensions.Checked = true;
            this.checkBoxKeepOldDimensions.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxKeepOldDimensions.Location = new System.Drawing.Point(6, 3);
            this.checkBoxKeepOldDimensions.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.checkBoxKeepOldDimensions.Name = "checkBoxKeepOldDimensions";
            this.checkBoxKeepOldDimensions.Size = new System.Drawing.Size(123, 17);
            this.checkBoxKeepOldDimensions.TabIndex = 0;
            this.checkBoxKeepOldDimensions.Text = "Keep old dimensions";
            this.checkBoxKeepOldDimensions.UseVisualStyleBackColor = true;
            this.checkBoxKeepOldDimensions.CheckedChanged += new System.EventHandler(this.cbKeepOldDimensions_CheckedChanged);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 7;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.Controls.Add(this.buttonTypeNameConfiguration, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.buttonEditFamily, 4, 0);
            this.tableLayoutPanel5.Controls.Add(this.radioButtonFemaleConnection, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.radioButtonMaleConnection, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.buttonCancel, 6, 0);
            this.tableLayoutPanel5.Controls.Add(this.buttonOK, 5, 0);
            this.tableLayoutPanel5.Controls.Add(this.buttonLoadType, 3, 0);
            this.tableLayoutPanel5.Location = new System.Drawing.Point(227, 615);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.Size = new System.Drawing.Size(494, 29);
            this.tableLayoutPanel5.TabIndex = 43;
            // 
            // radioButtonFemaleConnection
            // 
            this.radioButtonFemaleConnection.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.radioButtonFemaleConnection.AutoSize = true;
            this.radioButtonFemaleConnection.Location = new System.Drawing.Point(114, 6);
            this.radioButtonFemaleConnection.Name = "radioButtonFemaleConnection";
            this.radioButtonFemaleConnection.Size = new System.Drawing.Size(116, 17);
            this.radioButtonFemaleConnection.TabIndex = 4;
            this.radioButtonFemaleConnection.Text = "Female Connection";
            this.radioButtonFemaleConnection.UseVisualStyleBackColor = true;
            this.radioButtonFemaleConnection.Visible = false;
            // 
            // radioButtonMaleConnection
            // 
            this.radioButtonMaleConnection.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.radioButtonMaleConnection.AutoSize = true;
            this.radioButtonMaleConnection.Checked = true;
            this.radioButtonMaleConnection.Location = new System.Drawing.Point(3, 6);
            this.radioButtonMaleConnection.Name = "radioButtonMaleConnection";
            this.radioButtonMaleConnection.Size = new System.Drawing.Size(105, 17);
            this.radioButtonMaleConnection.TabIndex = 5;
            this.radioButtonMaleConnection.TabStop = true;
            this.radioButtonMaleConnection.Text = "Male Connection";
            this.radioButtonMaleConnection.UseVisualStyleBackColor = true;
            this.radioButtonMaleConnection.Visible = false;

            // 
            // buttonLoadType
            // 
            this.buttonLoadType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonLoadType.AutoSize = true;
            this.buttonLoadType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonLoadType.Location = new System.Drawing.Point(379, 3);
            this.buttonLoadType.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonLoadType.Name = "buttonLoadType";
            this.buttonLoadType.Size = new System.Drawing.Size(80, 23);
            this.buttonLoadType.TabIndex = 6;
            this.buttonLoadType.Text = "Load Type";
            this.buttonLoadType.UseVisualStyleBackColor = true;
            this.buttonLoadType.Click += new System.EventHandler(this.buttonLoadType_Click);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.catBrowser, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel5, 1, 2);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxKeepOldDimensions, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(11, 11);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(724, 647);
            this.tableLayoutPanelMain.TabIndex = 44;
            //
            // tableLayoutPanel3
            //
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.familySearchControl, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 510);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(218, 134);
            this.tableLayoutPanel3.TabIndex = 46;

            // 
            // familySearchControl
            // 
            this.familySearchControl.AutoSize = true;
            this.familySearchControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.familySearchControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.familySearchControl.FilterAssemblys = false;
            this.familySearchControl.Location = new System.Drawing.Point(3, 3);
            this.familySearchControl.Name = "familySearchControl";
            this.familySearchControl.SearchCondition = null;
            this.familySearchControl.SearchTypes = null;
            this.familySearchControl.Size = new System.Drawing.Size(212, 128);
            this.familySearchControl.TabIndex = 42;
            
            //
            // catBrowser
            //
            this.tableLayoutPanelMain.SetColumnSpan(this.catBrowser, 2);
            this.catBrowser.DataTable = null;
            this.catBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.catBrowser.Location = new System.Drawing.Point(3, 26);
            this.catBrowser.Name = "catBrowser";
            this.catBrowser.ShowAllFamilySymbols = false;
            this.catBrowser.Size = new System.Drawing.Size(718, 478);
            this.catBrowser.TabIndex = 0;
            this.catBrowser.Load += new System.EventHandler(this.catBrowser_Load);

            // 
            // tableLayoutPanelSuper
            // 
            this.tableLayoutPanelSuper.ColumnCount = 1;
            this.tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelSuper.Controls.Add(this.tableLayoutPanelMain, 0, 0);
            this.tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSuper.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            this.tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(8, 8, 8, 4);
            this.tableLayoutPanelSuper.RowCount = 1;
            this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelSuper.Size = new System.Drawing.Size(746, 665);
            this.tableLayoutPanelSuper.TabIndex = 45;

            // 
            // CategoryBrowserForm
            // 
            this.ClientSize = new System.Drawing.Size(746, 665);
            this.Controls.Add(this.tableLayoutPanelSuper);
            this.Name = "MCategoryBrowserFormElementType";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Category Browser";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form2_FormClosing);
            this.Load += new System.EventHandler(this.CategoryBrowserForm_Load);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanelSuper.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        public TableLayoutPanel tableLayoutPanelMain;
        public RadioButton radioButtonFemaleConnection;
        public Button buttonLoadType;
    }
}
