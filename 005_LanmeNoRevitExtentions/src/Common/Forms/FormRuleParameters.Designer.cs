using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Forms {
	partial class FormRuleParameters {
		private System.ComponentModel.IContainer components;
		internal TableLayoutPanel tlpCommands;
		internal Button buttonOK;
		internal Button buttonCancel;
		public DataGridView dgData;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			dgData = new DataGridView();
			tlpCommands = new TableLayoutPanel();
			buttonOK = new Button();
			buttonCancel = new Button();
			((System.ComponentModel.ISupportInitialize)dgData).BeginInit();
			tlpCommands.SuspendLayout();
			SuspendLayout();
			// 
			// dgData
			// 
			dgData.AllowUserToAddRows = false;
			dgData.AllowUserToDeleteRows = false;
			dgData.AllowUserToResizeRows = false;
			dgData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dgData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgData.Location = new System.Drawing.Point(12, 12);
			dgData.Name = "dgData";
			dgData.RowHeadersVisible = false;
			dgData.Size = new System.Drawing.Size(353, 278);
			dgData.TabIndex = 1;
			// 
			// tlpCommands
			// 
			tlpCommands.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			tlpCommands.AutoSize = true;
			tlpCommands.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tlpCommands.ColumnCount = 2;
			tlpCommands.ColumnStyles.Add(new ColumnStyle());
			tlpCommands.ColumnStyles.Add(new ColumnStyle());
			tlpCommands.Controls.Add(buttonOK, 0, 0);
			tlpCommands.Controls.Add(buttonCancel, 1, 0);
			tlpCommands.Location = new System.Drawing.Point(233, 296);
			tlpCommands.Name = "tlpCommands";
			tlpCommands.RowCount = 1;
			tlpCommands.RowStyles.Add(new RowStyle());
			tlpCommands.Size = new System.Drawing.Size(132, 29);
			tlpCommands.TabIndex = 5;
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
			buttonOK.Click += btOK_Click;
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
			buttonCancel.Click += btCancel_Click;
			// 
			// FormRuleParameters
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(377, 337);
			Controls.Add(tlpCommands);
			Controls.Add(dgData);
			Name = "FormRuleParameters";
			ShowIcon = false;
			Text = "FormRuleParameters";
			Load += FormRuleParameters_Load;
			((System.ComponentModel.ISupportInitialize)dgData).EndInit();
			tlpCommands.ResumeLayout(false);
			tlpCommands.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
