using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using Point = System.Drawing.Point;
using Panel = System.Windows.Forms.Panel;
namespace LanmeNo.Revit.Extentions.Forms
{
    public partial class CategoryBrowserFormAssemblyForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            catBrowser = new CategoryBrowserControl1();
            tableLayoutPanel4 = new TableLayoutPanel();
            buttonTypeNameConfiguration = new Button();
            buttonEditFamily = new Button();
            buttonOK = new Button();
            buttonCancel = new Button();
            checkBoxKeepOldDimensions = new CheckBox();
            familySearchControl = new FamilySearchControl1();
            tableLayoutPanelMain = new TableLayoutPanel();
            tableLayoutPanelSuper = new TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanelMain.SuspendLayout();
            tableLayoutPanelSuper.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // catBrowser
            // 
            tableLayoutPanelMain.SetColumnSpan(catBrowser, 2);
            catBrowser.DataTable = null;
            catBrowser.Dock = DockStyle.Fill;
            catBrowser.Location = new Point(3, 26);
            catBrowser.Name = "catBrowser";
            catBrowser.ShowAllFamilySymbols = false;
            catBrowser.Size = new Size(669, 421);
            catBrowser.TabIndex = 0;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            tableLayoutPanel4.AutoSize = true;
            tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel4.ColumnCount = 4;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel4.Controls.Add(buttonTypeNameConfiguration, 3, 0);
            tableLayoutPanel4.Controls.Add(buttonEditFamily, 2, 0);
            tableLayoutPanel4.Controls.Add(buttonOK, 1, 0);
            tableLayoutPanel4.Controls.Add(buttonCancel, 0, 0);
            tableLayoutPanel4.Location = new Point(286, 552);
            tableLayoutPanel4.Margin = new Padding(3, 3, 3, 9);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RightToLeft = RightToLeft.Yes;
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel4.Size = new Size(386, 29);
            tableLayoutPanel4.TabIndex = 1;
            // 
            // buttonTypeNameConfiguration
            // 
            buttonTypeNameConfiguration.AutoSize = true;
            buttonTypeNameConfiguration.Enabled = false;
            buttonTypeNameConfiguration.Location = new Point(3, 3);
            buttonTypeNameConfiguration.Name = "buttonTypeNameConfiguration";
            buttonTypeNameConfiguration.Size = new Size(137, 23);
            buttonTypeNameConfiguration.TabIndex = 42;
            buttonTypeNameConfiguration.Text = "Type Name Configuration";
            buttonTypeNameConfiguration.UseVisualStyleBackColor = true;
            buttonTypeNameConfiguration.Click += new EventHandler(buttonTypeNameConfiguration_Click);
            // 
            // buttonEditFamily
            // 
            buttonEditFamily.Enabled = false;
            buttonEditFamily.Location = new Point(146, 3);
            buttonEditFamily.Name = "buttonEditFamily";
            buttonEditFamily.Size = new Size(75, 23);
            buttonEditFamily.TabIndex = 1;
            buttonEditFamily.Text = "Edit Family";
            buttonEditFamily.UseVisualStyleBackColor = true;
            buttonEditFamily.Visible = false;
            buttonEditFamily.Click += new EventHandler(buttonEditFamily_Click);
            // 
            // buttonOK
            // 
            buttonOK.Location = new Point(227, 3);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "Ok";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(okButton_Click);
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new Point(308, 3);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonClose_Click);
            // 
            // checkBoxKeepOldDimensions
            // 
            checkBoxKeepOldDimensions.Anchor = AnchorStyles.Left;
            checkBoxKeepOldDimensions.AutoSize = true;
            checkBoxKeepOldDimensions.Checked = true;
            checkBoxKeepOldDimensions.CheckState = CheckState.Checked;
            tableLayoutPanelMain.SetColumnSpan(checkBoxKeepOldDimensions, 2);
            checkBoxKeepOldDimensions.Location = new Point(6, 3);
            checkBoxKeepOldDimensions.Margin = new Padding(6, 3, 3, 3);
            checkBoxKeepOldDimensions.Name = "checkBoxKeepOldDimensions";
            checkBoxKeepOldDimensions.Size = new Size(123, 17);
            checkBoxKeepOldDimensions.TabIndex = 0;
            checkBoxKeepOldDimensions.Text = "Keep old dimensions";
            checkBoxKeepOldDimensions.UseVisualStyleBackColor = true;
            checkBoxKeepOldDimensions.CheckedChanged += new EventHandler(cbKeepOldDimensions_CheckedChanged);
            // 
            // familySearchControl
            // 
            familySearchControl.AutoSize = true;
            familySearchControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            familySearchControl.Dock = DockStyle.Fill;
            familySearchControl.FilterAssemblys = false;
            familySearchControl.Location = new Point(3, 3);
            familySearchControl.Name = "familySearchControl";
            familySearchControl.SearchCondition = null;
            familySearchControl.SearchTypes = null;
            familySearchControl.Size = new Size(212, 128);
            familySearchControl.TabIndex = 42;
            // 
            // tableLayoutPanelMain
            // 
            tableLayoutPanelMain.ColumnCount = 2;
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelMain.Controls.Add(tableLayoutPanel3, 0, 2);
            tableLayoutPanelMain.Controls.Add(checkBoxKeepOldDimensions, 0, 0);
            tableLayoutPanelMain.Controls.Add(catBrowser, 0, 1);
            tableLayoutPanelMain.Controls.Add(tableLayoutPanel4, 1, 2);
            tableLayoutPanelMain.Dock = DockStyle.Fill;
            tableLayoutPanelMain.Location = new Point(11, 11);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 3;
            tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            tableLayoutPanelMain.Size = new Size(675, 590);
            tableLayoutPanelMain.TabIndex = 43;
            // 
            // tableLayoutPanelSuper
            // 
            tableLayoutPanelSuper.ColumnCount = 1;
            tableLayoutPanelSuper.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanelSuper.Controls.Add(tableLayoutPanelMain, 0, 0);
            tableLayoutPanelSuper.Dock = DockStyle.Fill;
            tableLayoutPanelSuper.Location = new Point(0, 0);
            tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            tableLayoutPanelSuper.Padding = new Padding(8, 8, 8, 4);
            tableLayoutPanelSuper.RowCount = 1;
            tableLayoutPanelSuper.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanelSuper.Size = new Size(697, 608);
            tableLayoutPanelSuper.TabIndex = 44;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(familySearchControl, 0, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(3, 453);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.Size = new Size(218, 134);
            tableLayoutPanel3.TabIndex = 45;
            // 
            // CategoryBrowserFormAssembly
            // 
            ClientSize = new Size(697, 608);
            Controls.Add(tableLayoutPanelSuper);
            Name = "CategoryBrowserFormAssemblyForm";
            ShowIcon = false;
            SizeGripStyle = SizeGripStyle.Show;
            Text = "Modify Window";
            FormClosing += new FormClosingEventHandler(Form2_FormClosing);
            Load += new EventHandler(CategoryBrowserFormAssembly_Load);
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            tableLayoutPanelSuper.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Button button1;
        internal Panel topPanel;
        private CategoryBrowserControl1 catBrowser;
        private TableLayoutPanel tableLayoutPanel4;
        private CheckBox checkBoxKeepOldDimensions;
        private Button buttonOK;
        private Button buttonEditFamily;
        private Button buttonCancel;
        private Button buttonTypeNameConfiguration;
        private FamilySearchControl1 familySearchControl;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelSuper;
        private TableLayoutPanel tableLayoutPanel3;
    }
}
