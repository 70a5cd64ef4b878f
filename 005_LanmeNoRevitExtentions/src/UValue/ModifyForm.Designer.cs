namespace LanmeNo.Revit.Extentions.UValue {
  partial class ModifyForm
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSuper;
    private LanmeNo.Revit.Extentions.Common.Controls.ElementBrowser elementBrowser2;

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
      this.buttonOk = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.elementBrowser2 = new LanmeNo.Revit.Extentions.UValue.ElementBrowserInh.ElementBrowserCalculateUVALUEInh(_selectedParameterFileName);
      this.tableLayoutPanel1.SuspendLayout();
      this.tableLayoutPanelSuper.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanelSuper
      // 
      this.tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(8, 8, 8, 4);
      this.tableLayoutPanelSuper.AutoSize = true;
      this.tableLayoutPanelSuper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanelSuper.ColumnCount = 1;
      this.tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelSuper.Controls.Add(this.elementBrowser2, 0, 0);
      this.tableLayoutPanelSuper.Location = new System.Drawing.Point(3, 3);
      this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
      this.tableLayoutPanelSuper.RowCount = 1;
      this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanelSuper.Size = new System.Drawing.Size(1140, 415);
      this.tableLayoutPanelSuper.TabIndex = 10;
      // 
      // buttonOk
      // 
      this.buttonOk.Location = new System.Drawing.Point(3, 3);
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Size = new System.Drawing.Size(75, 23);
      this.buttonOk.TabIndex = 1;
      this.buttonOk.Text = "OK";
      this.buttonOk.UseVisualStyleBackColor = true;
      this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Location = new System.Drawing.Point(87, 3);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 2;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Controls.Add(this.buttonOk, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(712, 399);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(168, 30);
      this.tableLayoutPanel1.TabIndex = 3;
      // 
      // elementBrowser2
      // 
      this.elementBrowser2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementBrowser2.Location = new System.Drawing.Point(12, 12);
      this.elementBrowser2.bidBrowser.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel1, 4, 0);
      this.elementBrowser2.Margin = new System.Windows.Forms.Padding(0);
      this.elementBrowser2.Name = "elementBrowser2";
      this.elementBrowser2.Size = new System.Drawing.Size(868, 419);
      this.elementBrowser2.TabIndex = 4;
      // 
      // ModifyForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(892, 438);
      this.Controls.Add(this.tableLayoutPanelSuper);
      this.MinimumSize = new System.Drawing.Size(215, 125);
      this.Name = "FormModifyElementsGroupingByParameters";
      this.ShowIcon = false;
      this.Text = Ac.Mui.Localization.GetString("FormModifyElementsGroupingByParameters");
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
      this.Load += new System.EventHandler(this.ModifyForm_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModifyForm_FormClosing);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanelSuper.ResumeLayout(false);
      this.tableLayoutPanelSuper.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
