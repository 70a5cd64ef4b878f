/*
 * Builds a fixed dialog: a horizontal split shows one browser above, and a second browser with a
 * three-button row below. The constructor runs InitializeComponent once, which suspends layout
 * during setup so sizing runs once at the end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls;


namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory
{
    public class InsertElements_Layout : Form
    {
        private IContainer components;
        private BidBrowser elementBrowser;
        private SplitContainer splitContainerMain;
        /// <summary>
        /// Public, so code outside the form can reach the lower browser directly.
        /// </summary>
        public BidBrowser elementBrowserSymbols;
        private TableLayoutPanel tableLayoutPanelFormControls;
        private Button buttonAdjustView;
        private Button buttonOK;
        private Button buttonCancel;

        public InsertElements_Layout()
        {
            InitializeComponent();
        }

        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button row starts at x 804-168 = 636, and its width of 258 brings it to 894, the
        /// panel's right edge; its bottom-right anchor keeps it there on resize.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            tableLayoutPanelFormControls = new TableLayoutPanel();
            buttonAdjustView = new Button();
            buttonOK = new Button();
            buttonCancel = new Button();
            elementBrowser = new Common.Controls.BidBrowser();
            elementBrowserSymbols = new Common.Controls.BidBrowser();


            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            tableLayoutPanelFormControls.SuspendLayout();
            this.SuspendLayout();

            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = DockStyle.Fill;
            this.splitContainerMain.Location =
              new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation =
              System.Windows.Forms.Orientation.Horizontal;
            this.splitContainerMain.Panel1.Controls.Add(this.elementBrowser);
            this.splitContainerMain.Panel2.Controls.Add(this.tableLayoutPanelFormControls);
            this.splitContainerMain.Panel2.Controls.Add(this.elementBrowserSymbols);

            this.splitContainerMain.Size = new System.Drawing.Size(894, 483);
            this.splitContainerMain.SplitterDistance = 290;
            this.splitContainerMain.TabIndex = 2;

            tableLayoutPanelFormControls.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            tableLayoutPanelFormControls.Location = new System.Drawing.Point(804-168, 157);
            tableLayoutPanelFormControls.Name = "tableLayoutPanelFormControls";
            tableLayoutPanelFormControls.Size = new System.Drawing.Size(258, 29);
            tableLayoutPanelFormControls.ColumnCount = 3;
            tableLayoutPanelFormControls.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelFormControls.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelFormControls.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelFormControls.AutoSize = true;
            tableLayoutPanelFormControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            tableLayoutPanelFormControls.Controls.Add(buttonAdjustView, 0, 0);
            tableLayoutPanelFormControls.Controls.Add(buttonOK, 1, 0);
            tableLayoutPanelFormControls.Controls.Add(buttonCancel, 2, 0);

            tableLayoutPanelFormControls.TabIndex = 38;
            tableLayoutPanelFormControls.RowCount = 1;
            tableLayoutPanelFormControls.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));


            buttonAdjustView.AutoSize = true;
            buttonAdjustView.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonAdjustView.Location = new System.Drawing.Point(3, 3);
            buttonAdjustView.MinimumSize = new System.Drawing.Size(80, 0);
            buttonAdjustView.Name = "buttonAdjustView";
            buttonAdjustView.Size = new System.Drawing.Size(80, 23);
            buttonAdjustView.TabIndex = 0;
            buttonAdjustView.Text = "Adjust View";
            buttonAdjustView.UseVisualStyleBackColor = true;
            buttonAdjustView.Click += new System.EventHandler(this.buttonAdjustView_Click);
            


            buttonOK.AutoSize = true;
            buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonOK.Location = new System.Drawing.Point(89, 3);
            buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(80, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.DialogResult = DialogResult.OK;

            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonCancel.Location = new System.Drawing.Point(175, 3);
            buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(80, 23);
            buttonCancel.TabIndex = 0;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.DialogResult = DialogResult.Cancel;

            
            //
            // elementBrowser
            // 
            this.elementBrowser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.elementBrowser.DataTable = null;
            this.elementBrowser.Dock = DockStyle.Fill;
            this.elementBrowser.Location = new System.Drawing.Point(0, 0);
            this.elementBrowser.Name = "elementBrowser";
            this.elementBrowser.Size = new System.Drawing.Size(894, 290);
            this.elementBrowser.TabIndex = 0;

            //
            // elementBrowserSymbols
            // 
            this.elementBrowserSymbols.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.elementBrowserSymbols.DataTable = null;
            this.elementBrowserSymbols.Dock = DockStyle.Fill;
            this.elementBrowserSymbols.Location = new System.Drawing.Point(0, 0);
            this.elementBrowserSymbols.Name = "elementBrowserSymbols";
            this.elementBrowserSymbols.Size = new System.Drawing.Size(894, 189);
            this.elementBrowserSymbols.TabIndex = 1;


            // 
            // InsertElements_Layout
            //

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(894, 483);
            this.Controls.Add(this.splitContainerMain);
            this.Name = "InsertElements_Layout";
            this.ShowIcon = false;
            this.Text = "Insert Elements";
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;

            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);

            tableLayoutPanelFormControls.ResumeLayout(false);
            tableLayoutPanelFormControls.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
