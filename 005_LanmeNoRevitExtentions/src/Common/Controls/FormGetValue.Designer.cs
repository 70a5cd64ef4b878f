namespace LanmeNo.Revit.Extentions.Common.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class FormGetValue
    {
        private IContainer components;
        public CheckBox checkBoxValue;
        internal TextBox tbValue;
        public Label labelValue;
        private TableLayoutPanel tableLayoutPanel1;
        private Button buttonOK;
        private Button buttonCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            checkBoxValue = new CheckBox();
            tbValue = new TextBox();
            labelValue = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            buttonOK = new Button();
            buttonCancel = new Button();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            //
            // checkBoxValue
            //
            checkBoxValue.AutoSize = true;
            checkBoxValue.Location = new Point(16, 33);
            checkBoxValue.Name = "checkBoxValue";
            checkBoxValue.Size = new Size(81, 17);
            checkBoxValue.TabIndex = 6;
            checkBoxValue.Text = "CheckBox1";
            checkBoxValue.UseVisualStyleBackColor = true;
            checkBoxValue.Visible = false;
            //
            // tbValue
            //
            tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbValue.Location = new Point(14, 32);
            tbValue.Name = "tbValue";
            tbValue.Size = new Size(250, 20);
            tbValue.TabIndex = 8;
            tbValue.Visible = false;
            tbValue.Leave += tbValue_Leave;
            //
            // labelValue
            //
            labelValue.Location = new Point(12, 9);
            labelValue.Name = "labelValue";
            labelValue.Size = new Size(192, 20);
            labelValue.TabIndex = 7;
            labelValue.Text = "Label1";
            labelValue.TextAlign = ContentAlignment.MiddleLeft;
            labelValue.Visible = false;
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(buttonOK, 0, 0);
            tableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanel1.Location = new Point(112, 62);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(152, 29);
            tableLayoutPanel1.TabIndex = 9;
            //
            // buttonOK
            //
            buttonOK.AutoSize = true;
            buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonOK.Location = new Point(3, 3);
            buttonOK.MinimumSize = new Size(70, 23);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(70, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            //
            // buttonCancel
            //
            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonCancel.Location = new Point(79, 3);
            buttonCancel.MinimumSize = new Size(70, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(70, 23);
            buttonCancel.TabIndex = 0;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            //
            // FormGetValue
            //
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(276, 103);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(checkBoxValue);
            Controls.Add(tbValue);
            Controls.Add(labelValue);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "FormGetValue";
            ShowIcon = false;
            Text = "FormGetValue";
            Load += FormGetValue_Load;
            HelpRequested += OpenHelp;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
