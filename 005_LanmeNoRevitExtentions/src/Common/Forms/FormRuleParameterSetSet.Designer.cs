using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Common.Forms {
	partial class FormRuleParameterSetSet {
		private System.ComponentModel.IContainer components;
		public TableLayoutPanel tableLayoutPanelMain;
		public TableLayoutPanel TableLayoutPanel1;
		public Button buttonCancel;
		public Button buttonOK;
		public TableLayoutPanel tableLayoutPanelParameterSets;
		public RuleParameterSetControl ruleParameterSetControl0;
		public RuleParameterSetControl ruleParameterSetControl1;
		public RuleParameterSetControl ruleParameterSetControl2;
		public ControlMulticonfiguration controlMulticonfiguration;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			tableLayoutPanelMain = new TableLayoutPanel();
			TableLayoutPanel1 = new TableLayoutPanel();
			buttonCancel = new Button();
			buttonOK = new Button();
			tableLayoutPanelParameterSets = new TableLayoutPanel();
			ruleParameterSetControl0 = new RuleParameterSetControl();
			ruleParameterSetControl1 = new RuleParameterSetControl();
			ruleParameterSetControl2 = new RuleParameterSetControl();
			controlMulticonfiguration = new ControlMulticonfiguration();
			tableLayoutPanelMain.SuspendLayout();
			TableLayoutPanel1.SuspendLayout();
			tableLayoutPanelParameterSets.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			tableLayoutPanelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanelMain.AutoSize = true;
			tableLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanelMain.ColumnCount = 1;
			tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanelMain.Controls.Add(TableLayoutPanel1, 0, 2);
			tableLayoutPanelMain.Controls.Add(tableLayoutPanelParameterSets, 0, 1);
			tableLayoutPanelMain.Controls.Add(controlMulticonfiguration, 0, 0);
			tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			tableLayoutPanelMain.RowCount = 3;
			tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanelMain.RowStyles.Add(new RowStyle());
			tableLayoutPanelMain.Size = new System.Drawing.Size(549, 545);
			tableLayoutPanelMain.TabIndex = 0;
			// 
			// TableLayoutPanel1
			// 
			TableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			TableLayoutPanel1.AutoSize = true;
			TableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel1.ColumnCount = 2;
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
			TableLayoutPanel1.Controls.Add(buttonOK, 0, 0);
			TableLayoutPanel1.Location = new System.Drawing.Point(414, 513);
			TableLayoutPanel1.Name = "TableLayoutPanel1";
			TableLayoutPanel1.RowCount = 1;
			TableLayoutPanel1.RowStyles.Add(new RowStyle());
			TableLayoutPanel1.Size = new System.Drawing.Size(132, 29);
			TableLayoutPanel1.TabIndex = 5;
			// 
			// buttonCancel
			// 
			buttonCancel.AutoSize = true;
			buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonCancel.Location = new System.Drawing.Point(69, 3);
			buttonCancel.MinimumSize = new System.Drawing.Size(60, 23);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(60, 23);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += buttonCancel_Click;
			// 
			// buttonOK
			// 
			buttonOK.AutoSize = true;
			buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonOK.Location = new System.Drawing.Point(3, 3);
			buttonOK.MinimumSize = new System.Drawing.Size(60, 23);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(60, 23);
			buttonOK.TabIndex = 1;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += buttonOK_Click;
			// 
			// tableLayoutPanelParameterSets
			// 
			tableLayoutPanelParameterSets.AutoSize = true;
			tableLayoutPanelParameterSets.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanelParameterSets.ColumnCount = 1;
			tableLayoutPanelParameterSets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanelParameterSets.Controls.Add(ruleParameterSetControl0, 0, 0);
			tableLayoutPanelParameterSets.Controls.Add(ruleParameterSetControl1, 0, 1);
			tableLayoutPanelParameterSets.Controls.Add(ruleParameterSetControl2, 0, 2);
			tableLayoutPanelParameterSets.Dock = DockStyle.Fill;
			tableLayoutPanelParameterSets.Location = new System.Drawing.Point(3, 39);
			tableLayoutPanelParameterSets.Name = "tableLayoutPanelParameterSets";
			tableLayoutPanelParameterSets.RowCount = 3;
			tableLayoutPanelParameterSets.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanelParameterSets.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33334F));
			tableLayoutPanelParameterSets.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanelParameterSets.Size = new System.Drawing.Size(543, 468);
			tableLayoutPanelParameterSets.TabIndex = 6;
			// 
			// ruleParameterSetControl0
			// 
			ruleParameterSetControl0.AutoSize = true;
			ruleParameterSetControl0.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ruleParameterSetControl0.Dock = DockStyle.Fill;
			ruleParameterSetControl0.Location = new System.Drawing.Point(3, 3);
			ruleParameterSetControl0.Name = "ruleParameterSetControl0";
			ruleParameterSetControl0.Size = new System.Drawing.Size(537, 149);
			ruleParameterSetControl0.TabIndex = 0;
			ruleParameterSetControl0.Visible = false;
			// 
			// ruleParameterSetControl1
			// 
			ruleParameterSetControl1.AutoSize = true;
			ruleParameterSetControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ruleParameterSetControl1.Dock = DockStyle.Fill;
			ruleParameterSetControl1.Location = new System.Drawing.Point(3, 158);
			ruleParameterSetControl1.Name = "ruleParameterSetControl1";
			ruleParameterSetControl1.Size = new System.Drawing.Size(537, 150);
			ruleParameterSetControl1.TabIndex = 1;
			ruleParameterSetControl1.Visible = false;
			// 
			// ruleParameterSetControl2
			// 
			ruleParameterSetControl2.AutoSize = true;
			ruleParameterSetControl2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ruleParameterSetControl2.Dock = DockStyle.Fill;
			ruleParameterSetControl2.Location = new System.Drawing.Point(3, 314);
			ruleParameterSetControl2.Name = "ruleParameterSetControl2";
			ruleParameterSetControl2.Size = new System.Drawing.Size(537, 151);
			ruleParameterSetControl2.TabIndex = 2;
			ruleParameterSetControl2.Visible = false;
			// 
			// controlMulticonfiguration
			// 
			controlMulticonfiguration.Dock = DockStyle.Fill;
			controlMulticonfiguration.Location = new System.Drawing.Point(3, 3);
			controlMulticonfiguration.Name = "controlMulticonfiguration";
			controlMulticonfiguration.Size = new System.Drawing.Size(543, 30);
			controlMulticonfiguration.TabIndex = 7;
			// 
			// FormRuleParameterSetSet
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(557, 548);
			Controls.Add(tableLayoutPanelMain);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Name = "FormRuleParameterSetSet";
			ShowIcon = false;
			Text = "FormRuleParameterSetSet";
			Load += FormRuleParameterSetSet_Load;
			tableLayoutPanelMain.ResumeLayout(false);
			tableLayoutPanelMain.PerformLayout();
			TableLayoutPanel1.ResumeLayout(false);
			TableLayoutPanel1.PerformLayout();
			tableLayoutPanelParameterSets.ResumeLayout(false);
			tableLayoutPanelParameterSets.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
