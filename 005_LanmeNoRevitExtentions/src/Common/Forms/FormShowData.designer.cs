namespace LanmeNo.Revit.Extentions.Common.Forms
{
	partial class FormShowData
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.TableLayoutPanel TableLayoutMain;

		public System.Windows.Forms.TableLayoutPanel TableLayoutBottomPart;
		public System.Windows.Forms.DataGridView dataGrid;
		public System.Windows.Forms.TableLayoutPanel TableLayoutBottomLeft;
		public System.Windows.Forms.Button buttonOK;
		public System.Windows.Forms.Button buttonCancel;
		public System.Windows.Forms.Label _msg;
		public System.Windows.Forms.TableLayoutPanel TableLayoutPanelOkCancel;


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
			this.TableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
			this.dataGrid = new System.Windows.Forms.DataGridView();
			this.TableLayoutBottomPart = new System.Windows.Forms.TableLayoutPanel();
			this.TableLayoutBottomLeft = new System.Windows.Forms.TableLayoutPanel();
			this._msg = new System.Windows.Forms.Label();
			this.TableLayoutPanelOkCancel = new System.Windows.Forms.TableLayoutPanel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.TableLayoutMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.TableLayoutBottomPart.SuspendLayout();
			this.TableLayoutBottomLeft.SuspendLayout();
			this.TableLayoutPanelOkCancel.SuspendLayout();
			this.SuspendLayout();
			// 
			// TableLayoutMain
			// 
			this.TableLayoutMain.AutoSize = true;
			this.TableLayoutMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.TableLayoutMain.ColumnCount = 1;
			this.TableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutMain.Controls.Add(this.dataGrid, 0, 1);
			this.TableLayoutMain.Controls.Add(this.TableLayoutBottomPart, 0, 2);
			this.TableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TableLayoutMain.Location = new System.Drawing.Point(0, 0);
			this.TableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
			this.TableLayoutMain.Name = "TableLayoutMain";
			this.TableLayoutMain.Padding = new System.Windows.Forms.Padding(10);
			this.TableLayoutMain.RowCount = 2;
			this.TableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.TableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayoutMain.Size = new System.Drawing.Size(513, 340);
			this.TableLayoutMain.TabIndex = 1;
			// 
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.Location = new System.Drawing.Point(20, 20);
			this.dataGrid.Margin = new System.Windows.Forms.Padding(10);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ReadOnly = true;
			this.dataGrid.Size = new System.Drawing.Size(473, 257);
			this.dataGrid.TabIndex = 3;
			this.dataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellDoubleClick);
			this.dataGrid.SelectionChanged += new System.EventHandler(this.dgData_SelectionChanged);
			this.dataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dataGrid_KeyPress);
			// 
			// TableLayoutBottomPart
			// 
			this.TableLayoutBottomPart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.TableLayoutBottomPart.AutoSize = true;
			this.TableLayoutBottomPart.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.TableLayoutBottomPart.ColumnCount = 3;
			this.TableLayoutBottomPart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutBottomPart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutBottomPart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutBottomPart.Controls.Add(this.TableLayoutBottomLeft, 0, 0);
			this.TableLayoutBottomPart.Controls.Add(this.TableLayoutPanelOkCancel, 2, 0);
			this.TableLayoutBottomPart.Location = new System.Drawing.Point(10, 297);
			this.TableLayoutBottomPart.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
			this.TableLayoutBottomPart.Name = "TableLayoutBottomPart";
			this.TableLayoutBottomPart.RowCount = 1;
			this.TableLayoutBottomPart.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayoutBottomPart.Size = new System.Drawing.Size(493, 33);
			this.TableLayoutBottomPart.TabIndex = 2;
			// 
			// TableLayoutBottomLeft
			// 
			this.TableLayoutBottomLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.TableLayoutBottomLeft.AutoSize = true;
			this.TableLayoutBottomLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.TableLayoutBottomLeft.ColumnCount = 3;
			this.TableLayoutBottomLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutBottomLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutBottomLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutBottomLeft.Controls.Add(this._msg, 0, 0);
			this.TableLayoutBottomLeft.Location = new System.Drawing.Point(4, 3);
			this.TableLayoutBottomLeft.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.TableLayoutBottomLeft.Name = "TableLayoutBottomLeft";
			this.TableLayoutBottomLeft.RowCount = 1;
			this.TableLayoutBottomLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.TableLayoutBottomLeft.Size = new System.Drawing.Size(43, 27);
			this.TableLayoutBottomLeft.TabIndex = 6;
			// 
			// _msg
			// 
			this._msg.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._msg.AutoSize = true;
			this._msg.Location = new System.Drawing.Point(4, 7);
			this._msg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this._msg.Name = "_msg";
			this._msg.Size = new System.Drawing.Size(35, 13);
			this._msg.TabIndex = 5;
			this._msg.Text = "label1";
			// 
			// TableLayoutPanelOkCancel
			// 
			this.TableLayoutPanelOkCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.TableLayoutPanelOkCancel.AutoSize = true;
			this.TableLayoutPanelOkCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.TableLayoutPanelOkCancel.ColumnCount = 2;
			this.TableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutPanelOkCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.TableLayoutPanelOkCancel.Controls.Add(this.buttonCancel, 1, 0);
			this.TableLayoutPanelOkCancel.Controls.Add(this.buttonOK, 0, 0);
			this.TableLayoutPanelOkCancel.Location = new System.Drawing.Point(337, 0);
			this.TableLayoutPanelOkCancel.Margin = new System.Windows.Forms.Padding(0);
			this.TableLayoutPanelOkCancel.Name = "TableLayoutPanelOkCancel";
			this.TableLayoutPanelOkCancel.RowCount = 1;
			this.TableLayoutPanelOkCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.TableLayoutPanelOkCancel.Size = new System.Drawing.Size(156, 33);
			this.TableLayoutPanelOkCancel.TabIndex = 4;
			// 
			// buttonCancel
			// 
			this.buttonCancel.AutoSize = true;
			this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonCancel.Location = new System.Drawing.Point(82, 3);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.buttonCancel.MinimumSize = new System.Drawing.Size(70, 27);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(70, 27);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.AutoSize = true;
			this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonOK.Location = new System.Drawing.Point(4, 3);
			this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.buttonOK.MinimumSize = new System.Drawing.Size(70, 27);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(70, 27);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// FormShowData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(513, 340);
			this.Controls.Add(this.TableLayoutMain);
			this.Name = "FormShowData";
			this.ShowIcon = false;
			this.Text = "ShowData";
			this.Load += new System.EventHandler(this.FormShowData_Load);
			this.Shown += new System.EventHandler(this.FormShowData_Shown);
			this.TableLayoutMain.ResumeLayout(false);
			this.TableLayoutMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.TableLayoutBottomPart.ResumeLayout(false);
			this.TableLayoutBottomPart.PerformLayout();
			this.TableLayoutBottomLeft.ResumeLayout(false);
			this.TableLayoutBottomLeft.PerformLayout();
			this.TableLayoutPanelOkCancel.ResumeLayout(false);
			this.TableLayoutPanelOkCancel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
