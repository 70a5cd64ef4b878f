using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    partial class FormShowEnterData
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
            TableLayoutPanel1 = new TableLayoutPanel();
            buttonCancel = new Button();
            buttonOK = new Button();
            dataGrid = new DataGridView();
            _msg = new Label();
            tableLayoutPanelContainer = new TableLayoutPanel();
            LabelValue = new Label();
            tableLayoutPanel2 = new TableLayoutPanel();
            textBox1 = new TextBox();
            LabelSelectValues = new Label();
            TableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGrid).BeginInit();
            tableLayoutPanelContainer.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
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
            TableLayoutPanel1.Location = new System.Drawing.Point(351, 311);
            TableLayoutPanel1.Name = "TableLayoutPanel1";
            TableLayoutPanel1.RowCount = 1;
            TableLayoutPanel1.RowStyles.Add(new RowStyle());
            TableLayoutPanel1.Size = new System.Drawing.Size(132, 29);
            TableLayoutPanel1.TabIndex = 4;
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
            // 
            // dataGrid
            // 
            dataGrid.AllowUserToAddRows = false;
            dataGrid.AllowUserToDeleteRows = false;
            dataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGrid.Location = new System.Drawing.Point(12, 59);
            dataGrid.Name = "dataGrid";
            dataGrid.ReadOnly = true;
            dataGrid.Size = new System.Drawing.Size(471, 246);
            dataGrid.TabIndex = 3;
            // 
            // _msg
            // 
           _msg.AutoSize = true;
            _msg.Dock = DockStyle.Bottom;
            _msg.Location = new System.Drawing.Point(3, 0);
           _msg.Name = "_msg";
            _msg.Size = new System.Drawing.Size(35, 13);
            _msg.TabIndex = 5;
            _msg.Text = "label1";
            // 
            // tableLayoutPanelContainer
            // 
            tableLayoutPanelContainer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            tableLayoutPanelContainer.AutoSize = true;
            tableLayoutPanelContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelContainer.ColumnCount = 3;
            tableLayoutPanelContainer.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelContainer.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelContainer.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanelContainer.Controls.Add(_msg, 0, 0);
            tableLayoutPanelContainer.Location = new System.Drawing.Point(12, 324);
            tableLayoutPanelContainer.Name = "tableLayoutPanelContainer";
            tableLayoutPanelContainer.RowCount = 1;
            tableLayoutPanelContainer.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelContainer.Size = new System.Drawing.Size(41, 13);
            tableLayoutPanelContainer.TabIndex = 6;
            // 
            // LabelValue
            // 
            LabelValue.Anchor = AnchorStyles.None;
            LabelValue.AutoSize = true;
            LabelValue.Location = new System.Drawing.Point(3, 7);
            LabelValue.Name = "LabelValue";
            LabelValue.Size = new System.Drawing.Size(37, 13);
            LabelValue.TabIndex = 7;
            LabelValue.Text = "Value:";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.Controls.Add(textBox1, 1, 0);
            tableLayoutPanel2.Controls.Add(LabelValue, 0, 0);
            tableLayoutPanel2.Location = new System.Drawing.Point(12, 12);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.Size = new System.Drawing.Size(468, 27);
            tableLayoutPanel2.TabIndex = 8;
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(46, 3);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(153, 20);
            textBox1.TabIndex = 8;
            // 
            // LabelSelectValues
            // 
            LabelSelectValues.AutoSize = true;
            LabelSelectValues.Location = new System.Drawing.Point(12, 42);
            LabelSelectValues.Name = "LabelSelectValues";
            LabelSelectValues.Size = new System.Drawing.Size(120, 13);
            LabelSelectValues.TabIndex = 9;
            LabelSelectValues.Text = "Select parameter group:";
            // 
            // FormShowEnterData
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(495, 352);
            Controls.Add(LabelSelectValues);
            Controls.Add(tableLayoutPanel2);
            Controls.Add(TableLayoutPanel1);
            Controls.Add(tableLayoutPanelContainer);
            Controls.Add(dataGrid);
            Name = "FormShowEnterData";
            ShowIcon = false;
            Text = "ShowData";
            TableLayoutPanel1.ResumeLayout(false);
            TableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGrid).EndInit();
            tableLayoutPanelContainer.ResumeLayout(false);
            tableLayoutPanelContainer.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        public DataGridView dataGrid;
        public TableLayoutPanel tableLayoutPanelContainer;
        internal TableLayoutPanel TableLayoutPanel1;
        internal Button buttonOK;
        internal Button buttonCancel;
        public Label _msg;
        private Label LabelValue;
        private TableLayoutPanel tableLayoutPanel2;
        private TextBox textBox1;
        private Label LabelSelectValues;
    }
}
