namespace LanmeNo.Revit.Extentions.CalculateValue;

partial class CalculateValue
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

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
        this.TextBoxParametersCalculateFormula = new System.Windows.Forms.TextBox();
        this.buttonReadParameters = new System.Windows.Forms.Button();
        this.buttonCalculateFormula = new System.Windows.Forms.Button();
        this.buttonMathFunction = new System.Windows.Forms.Button();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
        this.tableLayoutPanel1.SuspendLayout();
        this.tableLayoutPanel2.SuspendLayout();
        this.SuspendLayout();
        // 
        // TextBoxParametersCalculateFormula
        // 
        this.TextBoxParametersCalculateFormula.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.TextBoxParametersCalculateFormula.Location = new System.Drawing.Point(3, 7);
        this.TextBoxParametersCalculateFormula.Name = "TextBoxParametersCalculateFormula";
        this.TextBoxParametersCalculateFormula.Size = new System.Drawing.Size(208, 20);
        this.TextBoxParametersCalculateFormula.TabIndex = 0;
        // 
        // buttonReadParameters
        // 
        this.buttonReadParameters.AutoSize = true;
        this.buttonReadParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.buttonReadParameters.Location = new System.Drawing.Point(67, 3);
        this.buttonReadParameters.Name = "buttonReadParameters";
        this.buttonReadParameters.Size = new System.Drawing.Size(70, 23);
        this.buttonReadParameters.TabIndex = 1;
        this.buttonReadParameters.Text = "Parameters";
        this.buttonReadParameters.UseVisualStyleBackColor = true;
        this.buttonReadParameters.Click += new System.EventHandler(this.ButtonReadParameters_Click);
        // 
        // buttonCalculateFormula
        // 
        this.buttonCalculateFormula.AutoSize = true;
        this.buttonCalculateFormula.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.buttonCalculateFormula.Location = new System.Drawing.Point(143, 3);
        this.buttonCalculateFormula.Name = "buttonCalculateFormula";
        this.buttonCalculateFormula.Size = new System.Drawing.Size(61, 23);
        this.buttonCalculateFormula.TabIndex = 2;
        this.buttonCalculateFormula.Text = "Calculate";
        this.buttonCalculateFormula.UseVisualStyleBackColor = true;
        this.buttonCalculateFormula.Click += new System.EventHandler(this.ButtonCalculateFormula_Click);
        // 
        // buttonMathFunction
        // 
        this.buttonMathFunction.AutoSize = true;
        this.buttonMathFunction.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.buttonMathFunction.Location = new System.Drawing.Point(3, 3);
        this.buttonMathFunction.Name = "buttonMathFunction";
        this.buttonMathFunction.Size = new System.Drawing.Size(58, 23);
        this.buttonMathFunction.TabIndex = 3;
        this.buttonMathFunction.Text = "Function";
        this.buttonMathFunction.UseVisualStyleBackColor = true;
        this.buttonMathFunction.Click += new System.EventHandler(this.ButtonMathFunction_Click);
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.AutoSize = true;
        this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.tableLayoutPanel1.ColumnCount = 3;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel1.Controls.Add(this.buttonMathFunction, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.buttonCalculateFormula, 2, 0);
        this.tableLayoutPanel1.Controls.Add(this.buttonReadParameters, 1, 0);
        this.tableLayoutPanel1.Location = new System.Drawing.Point(217, 3);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 1;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(207, 29);
        this.tableLayoutPanel1.TabIndex = 4;
        // 
        // tableLayoutPanel2
        // 
        this.tableLayoutPanel2.AutoSize = true;
        this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.tableLayoutPanel2.ColumnCount = 2;
        this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel2.Controls.Add(this.TextBoxParametersCalculateFormula, 0, 0);
        this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 1, 0);
        this.tableLayoutPanel2.Location = new System.Drawing.Point(10, 9);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        this.tableLayoutPanel2.RowCount = 1;
        this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel2.Size = new System.Drawing.Size(427, 35);
        this.tableLayoutPanel2.TabIndex = 5;
        // 
        // CalculateValue
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.ClientSize = new System.Drawing.Size(450, 58);
        this.Controls.Add(this.tableLayoutPanel2);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "CalculateValue";
        this.Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Calculate Value";
        this.Load += new System.EventHandler(this.CalculateValue_Load);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private System.Windows.Forms.Button buttonReadParameters;
    private System.Windows.Forms.Button buttonCalculateFormula;
    private System.Windows.Forms.Button buttonMathFunction;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    public System.Windows.Forms.TextBox TextBoxParametersCalculateFormula;
}
