using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    partial class FormGetValueComboBoxEPP
   {
      //Required by the Windows Form Designer
      private System.ComponentModel.IContainer components;

      //NOTE: The following procedure is required by the Windows Form Designer
      //It can be modified using the Windows Form Designer.  
      //Do not modify it using the code editor.
      internal TextBox tbValue;
      internal CheckBox checkBoxValue;
      private TableLayoutPanel tableLayoutPanel1;
      private Button buttonOK;
      private Button buttonCancel;
      public ComboBox comboBoxValues;
      public Label labelValueSelectComboBox;
      public Label labelValue;

      private void InitializeComponent()
      {
         this.tableLayoutPanel1 = new TableLayoutPanel();
         this.buttonOK = new Button();
         this.buttonCancel = new Button();
         this.comboBoxValues = new ComboBox();
         this.labelValueSelectComboBox = new Label();
         this.labelValue = new Label();
         this.tbValue = new TextBox();
         this.checkBoxValue = new CheckBox();
         this.tableLayoutPanel1.SuspendLayout();
         SuspendLayout();


         this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
         this.tableLayoutPanel1.AutoSize = true;
         this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.tableLayoutPanel1.ColumnCount = 2;
         this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
         this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
         this.tableLayoutPanel1.Controls.Add(this.buttonOK, 0, 0);
         this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
         this.tableLayoutPanel1.Location = new Point(38, 70);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.RowCount = 1;
         this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
         this.tableLayoutPanel1.Size = new Size(152, 36);
         this.tableLayoutPanel1.TabIndex = 9;
         //'
         //'buttonOK
         //'
         this.buttonOK.AutoSize = true;
         this.buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.buttonOK.Location = new Point(3, 3);
         this.buttonOK.MinimumSize = new Size(70, 23);
         this.buttonOK.Name = "buttonOK";
         this.buttonOK.Size = new Size(70, 30);
         this.buttonOK.TabIndex = 0;
         this.buttonOK.Text = "OK";
         this.buttonOK.UseVisualStyleBackColor = true;
         this.buttonOK.Click += this.buttonOK_Click;
         //'
         //'buttonCancel
         //'
         this.buttonCancel.AutoSize = true;
         this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.buttonCancel.DialogResult = DialogResult.Cancel;
         this.buttonCancel.Location = new Point(79, 3);
         this.buttonCancel.MinimumSize = new Size(70, 23);
         this.buttonCancel.Name = "buttonCancel";
         this.buttonCancel.Size = new Size(70, 30);
         this.buttonCancel.TabIndex = 0;
         this.buttonCancel.Text = "Cancel";
         this.buttonCancel.UseVisualStyleBackColor = true;
         this.buttonCancel.Click += this.buttonCancel_Click;
         //'comboBoxValues
         //'
         this.comboBoxValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
         this.comboBoxValues.DropDownHeight = 200;
         this.comboBoxValues.DropDownStyle = ComboBoxStyle.DropDownList;
         this.comboBoxValues.FormattingEnabled = true;
         this.comboBoxValues.IntegralHeight = false;
         this.comboBoxValues.Location = new Point(16, 34);
         this.comboBoxValues.Name = "comboBoxValues";
         this.comboBoxValues.Size = new Size(171, 28);
         this.comboBoxValues.TabIndex = 10;
         //'
         //'labelValueSelectComboBox
         //'
         this.labelValueSelectComboBox.AutoSize = true;
         this.labelValueSelectComboBox.Location = new Point(12, 9);
         this.labelValueSelectComboBox.Name = "labelValueSelectComboBox";
         this.labelValueSelectComboBox.Size = new Size(187, 20);
         this.labelValueSelectComboBox.TabIndex = 11;
         this.labelValueSelectComboBox.Text = "Shared parameter group:";
         this.labelValueSelectComboBox.TextAlign = ContentAlignment.MiddleLeft;
         //'
         //'labelValue
         //'
         this.labelValue.Location = new Point(14, 217);
         this.labelValue.Name = "labelValue";
         this.labelValue.Size = new Size(173, 20);
         this.labelValue.TabIndex = 7;
         this.labelValue.Text = "Label1";
         this.labelValue.TextAlign = ContentAlignment.MiddleLeft;
         this.labelValue.Visible = false;
         //'
         //'tbValue
         //'
         this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                        | AnchorStyles.Right)));
         this.tbValue.Location = new Point(16, 240);
         this.tbValue.Name = "tbValue";
         this.tbValue.Size = new Size(173, 26);
         this.tbValue.TabIndex = 8;
         this.tbValue.Visible = false;
         this.tbValue.Leave += this.tbValue_Leave;
         //'
         //'checkBoxValue
         //'
         this.checkBoxValue.AutoSize = true;
         this.checkBoxValue.Location = new Point(18, 241);
         this.checkBoxValue.Name = "checkBoxValue";
         this.checkBoxValue.Size = new Size(116, 24);
         this.checkBoxValue.TabIndex = 6;
         this.checkBoxValue.Text = "CheckBox1";
         this.checkBoxValue.UseVisualStyleBackColor = true;
         this.checkBoxValue.Visible = false;
         //'
         //'FormGetValue
         //'
         this.AcceptButton = this.buttonOK;
         this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         this.CancelButton = this.buttonCancel;
         this.ClientSize = new Size(202, 113);
         this.Controls.Add(this.labelValueSelectComboBox);
         this.Controls.Add(this.comboBoxValues);
         this.Controls.Add(this.tableLayoutPanel1);
         this.Controls.Add(this.checkBoxValue);
         this.Controls.Add(this.tbValue);
         this.Controls.Add(this.labelValue);
         this.Name = "FormGetValueComboBoxEPP";
         this.ShowIcon = false;
         this.Text = "FormGetValue";

         this.Load += this.FormGetValue_Load;
         this.HelpRequested += this.OpenHelp;
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         ResumeLayout(false);
         PerformLayout();
      }
   }
}
