using System.ComponentModel;
using System.Windows.Forms;
using System;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.BID.AnalyzeQuantities
{
	partial class FormAnalyseQuantities1
    {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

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
			this.tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
			this.elementBrowser = new LanmeNo.Revit.Extentions.BID.AnalyzeQuantities.ElementBrowserAQ1();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAdjustView = new System.Windows.Forms.Button();
			this.tableLayoutPanel4.SuspendLayout();
			this.tableLayoutPanelOKCancel.SuspendLayout();
			this.SuspendLayout();
			// 
			// elementBrowser
			// 
			this.elementBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementBrowser.bidBrowser.tableLayoutPanelButtons.Controls.Add(this.tableLayoutPanelOKCancel, 4, 0);
			this.elementBrowser.Location = new System.Drawing.Point(9, 9);
			this.elementBrowser.Margin = new System.Windows.Forms.Padding(0);
			this.elementBrowser.Name = "elementBrowser";
			this.elementBrowser.Size = new System.Drawing.Size(824, 376);
			this.elementBrowser.TabIndex = 0;
			// 
			// tableLayoutPanel4
			// 
			this.tableLayoutPanel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.tableLayoutPanel4.AutoSize = true;
			this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel4.ColumnCount = 3;
			this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel4.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanel4.Controls.Add(this.buttonOK, 1, 0);
			this.tableLayoutPanel4.Controls.Add(this.buttonAdjustView, 0, 0);
			this.tableLayoutPanel4.Location = new System.Drawing.Point(572, 353);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.RowCount = 1;
			this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel4.Size = new System.Drawing.Size(258, 29);
			this.tableLayoutPanel4.TabIndex = 5;
			// 
			// tableLayoutPanelOKCancel
			// 
			this.tableLayoutPanelOKCancel.Anchor = AnchorStyles.Right;
			this.tableLayoutPanelOKCancel.AutoSize = true;
			this.tableLayoutPanelOKCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanelOKCancel.ColumnCount = 3;
			this.tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanelOKCancel.Controls.Add(this.buttonAdjustView, 0, 0);
			this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 2, 0);
			this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 1, 0);
			this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(626, 383);
			this.tableLayoutPanelOKCancel.Name = "tableLayoutPanel4";
			this.tableLayoutPanelOKCancel.RowCount = 1;
			this.tableLayoutPanelOKCancel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(170, 29);
			this.tableLayoutPanelOKCancel.TabIndex = 4;
			// 
			// buttonCancel
			// 
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonCancel.Location = new System.Drawing.Point(175, 3);
			this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.AutoSize = true;
			this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonOK.Location = new System.Drawing.Point(89, 3);
			this.buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 23);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Visible = false;
			// 
			// buttonAdjustView
			// 
			this.buttonAdjustView.AutoSize = true;
			this.buttonAdjustView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonAdjustView.Location = new System.Drawing.Point(3, 3);
			this.buttonAdjustView.MinimumSize = new System.Drawing.Size(80, 0);
			this.buttonAdjustView.Name = "buttonAdjustView";
			this.buttonAdjustView.Size = new System.Drawing.Size(80, 23);
			this.buttonAdjustView.TabIndex = 0;
			this.buttonAdjustView.Text = "Adjust View";
			this.buttonAdjustView.UseVisualStyleBackColor = true;
			this.buttonAdjustView.Click += new System.EventHandler(this.buttonAdjustView_Click);
			// 
			// FormAnalyseQuantities1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(842, 394);
			this.Controls.Add(this.tableLayoutPanel4);
			this.Controls.Add(this.elementBrowser);
			this.Name = "FormAnalyseQuantities1";
			this.ShowIcon = false;
			this.Text = "Analyse Quantities 1";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAnalyseQuantities1_FormClosing);
			this.Load += new System.EventHandler(this.FormAnalyseQuantities1_Load);
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.tableLayoutPanelOKCancel.ResumeLayout(false);
			this.tableLayoutPanelOKCancel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		public ElementBrowserAQ1 elementBrowser;
		private TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAdjustView;
		private TableLayoutPanel tableLayoutPanelOKCancel;
	}
}
