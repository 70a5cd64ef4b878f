using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls;

partial class FormGetValueComboBoxEPPx3
{
    private System.ComponentModel.IContainer components = null;

    private TableLayoutPanel tableLayoutPanel1;
    private Button buttonOK;
    private Button buttonCancel;
    public ComboBox comboBoxValues;
    public Label labelValueSelectComboBox;
    public Label labelValue;
    internal TextBox tbValue;
    internal CheckBox checkBoxValue;
    public ComboBox comboBoxValues1;
    public Label labelValueSelectComboBox1;
    public ComboBox comboBoxValues2;
    public Label labelValueSelectComboBox2;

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
        tableLayoutPanel1 = new TableLayoutPanel();
        buttonOK = new Button();
        buttonCancel = new Button();
        comboBoxValues = new ComboBox();
        labelValueSelectComboBox = new Label();
        labelValue = new Label();
        tbValue = new TextBox();
        checkBoxValue = new CheckBox();
        comboBoxValues1 = new ComboBox();
        labelValueSelectComboBox1 = new Label();
        comboBoxValues2 = new ComboBox();
        labelValueSelectComboBox2 = new Label();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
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
        tableLayoutPanel1.Location = new Point(91, 157);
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
        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Location = new Point(79, 3);
        buttonCancel.MinimumSize = new Size(70, 23);
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Size = new Size(70, 23);
        buttonCancel.TabIndex = 0;
        buttonCancel.Text = "Cancel";
        buttonCancel.UseVisualStyleBackColor = true;
        buttonCancel.Click += buttonCancel_Click;
        // 
        // comboBoxValues
        // 
        comboBoxValues.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        comboBoxValues.DropDownHeight = 200;
        comboBoxValues.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxValues.FormattingEnabled = true;
        comboBoxValues.IntegralHeight = false;
        comboBoxValues.Location = new Point(16, 32);
        comboBoxValues.Name = "comboBoxValues";
        comboBoxValues.Size = new Size(224, 21);
        comboBoxValues.TabIndex = 10;
        // 
        // labelValueSelectComboBox
        // 
        labelValueSelectComboBox.Location = new Point(12, 9);
        labelValueSelectComboBox.Name = "labelValueSelectComboBox";
        labelValueSelectComboBox.Size = new Size(173, 20);
        labelValueSelectComboBox.TabIndex = 11;
        labelValueSelectComboBox.Text = "Shared parameter group:";
        labelValueSelectComboBox.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // labelValue
        // 
        labelValue.Location = new Point(14, 217);
        labelValue.Name = "labelValue";
        labelValue.Size = new Size(173, 20);
        labelValue.TabIndex = 7;
        labelValue.Text = "Label1";
        labelValue.TextAlign = ContentAlignment.MiddleLeft;
        labelValue.Visible = false;
        // 
        // tbValue
        // 
        tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        tbValue.Location = new Point(16, 240);
        tbValue.Name = "tbValue";
        tbValue.Size = new Size(226, 20);
        tbValue.TabIndex = 8;
        tbValue.Visible = false;
        tbValue.Leave += tbValue_Leave;
        // 
        // checkBoxValue
        // 
        checkBoxValue.AutoSize = true;
        checkBoxValue.Location = new Point(18, 241);
        checkBoxValue.Name = "checkBoxValue";
        checkBoxValue.Size = new Size(81, 17);
        checkBoxValue.TabIndex = 6;
        checkBoxValue.Text = "CheckBox1";
        checkBoxValue.UseVisualStyleBackColor = true;
        checkBoxValue.Visible = false;
        // 
        // comboBoxValues1
        // 
        comboBoxValues1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        comboBoxValues1.DropDownHeight = 200;
        comboBoxValues1.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxValues1.FormattingEnabled = true;
        comboBoxValues1.IntegralHeight = false;
        comboBoxValues1.Location = new Point(16, 80);
        comboBoxValues1.Name = "comboBoxValues1";
        comboBoxValues1.Size = new Size(224, 21);
        comboBoxValues1.TabIndex = 10;
        // 
        // labelValueSelectComboBox1
        // 
        labelValueSelectComboBox1.Location = new Point(12, 57);
        labelValueSelectComboBox1.Name = "labelValueSelectComboBox1";
        labelValueSelectComboBox1.Size = new Size(173, 20);
        labelValueSelectComboBox1.TabIndex = 11;
        labelValueSelectComboBox1.Text = "Shared parameter group:";
        labelValueSelectComboBox1.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // comboBoxValues2
        // 
        comboBoxValues2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        comboBoxValues2.DropDownHeight = 200;
        comboBoxValues2.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxValues2.FormattingEnabled = true;
        comboBoxValues2.IntegralHeight = false;
        comboBoxValues2.Location = new Point(16, 126);
        comboBoxValues2.Name = "comboBoxValues2";
        comboBoxValues2.Size = new Size(224, 21);
        comboBoxValues2.TabIndex = 10;
        // 
        // labelValueSelectComboBox2
        // 
        labelValueSelectComboBox2.Location = new Point(12, 103);
        labelValueSelectComboBox2.Name = "labelValueSelectComboBox2";
        labelValueSelectComboBox2.Size = new Size(173, 20);
        labelValueSelectComboBox2.TabIndex = 11;
        labelValueSelectComboBox2.Text = "Shared parameter group:";
        labelValueSelectComboBox2.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // FormGetValueComboBoxEPPx3
        // 
        AcceptButton = buttonOK;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        CancelButton = buttonCancel;
        ClientSize = new Size(255, 193);
        Controls.Add(labelValueSelectComboBox2);
        Controls.Add(labelValueSelectComboBox1);
        Controls.Add(labelValueSelectComboBox);
        Controls.Add(comboBoxValues2);
        Controls.Add(comboBoxValues1);
        Controls.Add(comboBoxValues);
        Controls.Add(tableLayoutPanel1);
        Controls.Add(checkBoxValue);
        Controls.Add(tbValue);
        Controls.Add(labelValue);
        Name = "FormGetValueComboBoxEPPx3";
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
