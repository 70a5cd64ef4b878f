using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.CalculateValue
{
    partial class CalculateValueWithFormulas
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
            this.components = new System.ComponentModel.Container();
            this.comboBoxParametersCalculateFormula = new System.Windows.Forms.ComboBox();
            this.buttonReadParameters = new System.Windows.Forms.Button();
            this.buttonCalculateFormula = new System.Windows.Forms.Button();
            this.buttonMathFunction = new System.Windows.Forms.Button();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxRecalculateOnModifyFormStart = new System.Windows.Forms.CheckBox();
            this.toolTipRecalculate = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanelButtons.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxParametersCalculateFormula
            // 
            this.comboBoxParametersCalculateFormula.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxParametersCalculateFormula.Location = new System.Drawing.Point(92, 8);
            this.comboBoxParametersCalculateFormula.Name = "comboBoxParametersCalculateFormula";
            this.comboBoxParametersCalculateFormula.Size = new System.Drawing.Size(462, 21);
            this.comboBoxParametersCalculateFormula.TabIndex = 0;
            // 
            // buttonReadParameters
            // 
            this.buttonReadParameters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonReadParameters.AutoSize = true;
            this.buttonReadParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonReadParameters.Location = new System.Drawing.Point(153, 4);
            this.buttonReadParameters.Name = "buttonReadParameters";
            this.buttonReadParameters.Size = new System.Drawing.Size(70, 23);
            this.buttonReadParameters.TabIndex = 1;
            this.buttonReadParameters.Text = "Parameters";
            this.buttonReadParameters.UseVisualStyleBackColor = true;
            this.buttonReadParameters.Click += new System.EventHandler(this.ButtonReadParameters_Click);
            // 
            // buttonCalculateFormula
            // 
            this.buttonCalculateFormula.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonCalculateFormula.AutoSize = true;
            this.buttonCalculateFormula.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCalculateFormula.Location = new System.Drawing.Point(229, 4);
            this.buttonCalculateFormula.Name = "buttonCalculateFormula";
            this.buttonCalculateFormula.Size = new System.Drawing.Size(61, 23);
            this.buttonCalculateFormula.TabIndex = 2;
            this.buttonCalculateFormula.Text = "Calculate";
            this.buttonCalculateFormula.UseVisualStyleBackColor = true;
            this.buttonCalculateFormula.Click += new System.EventHandler(this.ButtonCalculateFormula_Click);
            // 
            // buttonMathFunction
            // 
            this.buttonMathFunction.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonMathFunction.AutoSize = true;
            this.buttonMathFunction.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonMathFunction.Location = new System.Drawing.Point(89, 4);
            this.buttonMathFunction.Name = "buttonMathFunction";
            this.buttonMathFunction.Size = new System.Drawing.Size(58, 23);
            this.buttonMathFunction.TabIndex = 3;
            this.buttonMathFunction.Text = "Function";
            this.buttonMathFunction.UseVisualStyleBackColor = true;
            this.buttonMathFunction.Click += new System.EventHandler(this.ButtonMathFunction_Click);
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.AutoSize = true;
            this.tableLayoutPanelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelButtons.ColumnCount = 4;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelButtons.Controls.Add(this.buttonMathFunction, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonCalculateFormula, 3, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonReadParameters, 2, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonRemove, 0, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(560, 3);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(293, 32);
            this.tableLayoutPanelButtons.TabIndex = 4;
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonRemove.AutoSize = true;
            this.buttonRemove.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonRemove.Location = new System.Drawing.Point(3, 4);
            this.buttonRemove.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(80, 23);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelMain.Controls.Add(this.comboBoxParametersCalculateFormula, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelButtons, 2, 0);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxRecalculateOnModifyFormStart, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(856, 38);
            this.tableLayoutPanelMain.TabIndex = 5;
            // 
            // checkBoxRecalculateOnModifyFormStart
            // 
            this.checkBoxRecalculateOnModifyFormStart.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxRecalculateOnModifyFormStart.AutoSize = true;
            this.checkBoxRecalculateOnModifyFormStart.Location = new System.Drawing.Point(3, 10);
            this.checkBoxRecalculateOnModifyFormStart.Name = "checkBoxRecalculateOnModifyFormStart";
            this.checkBoxRecalculateOnModifyFormStart.Size = new System.Drawing.Size(83, 17);
            this.checkBoxRecalculateOnModifyFormStart.TabIndex = 5;
            this.checkBoxRecalculateOnModifyFormStart.Text = "Recalculate";
            this.checkBoxRecalculateOnModifyFormStart.UseVisualStyleBackColor = true;
            this.checkBoxRecalculateOnModifyFormStart.Visible = false;
            // 
            // toolTipRecalculate
            // 
            this.toolTipRecalculate.AutomaticDelay = 200;
            this.toolTipRecalculate.AutoPopDelay = 10000;
            this.toolTipRecalculate.InitialDelay = 200;
            this.toolTipRecalculate.ReshowDelay = 40;
            this.toolTipRecalculate.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // CalculateValueWithFormulas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(876, 58);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1500, 96);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 96);
            this.Name = "CalculateValueWithFormulas";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calculate Value";
            this.Load += new System.EventHandler(CalculateValue_Load);
            this.tableLayoutPanelButtons.ResumeLayout(false);
            this.tableLayoutPanelButtons.PerformLayout();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        public ComboBox comboBoxParametersCalculateFormula;
        private Button buttonReadParameters;
        private Button buttonCalculateFormula;
        private Button buttonMathFunction;
        private TableLayoutPanel tableLayoutPanelButtons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.ToolTip toolTipRecalculate;
        internal System.Windows.Forms.CheckBox checkBoxRecalculateOnModifyFormStart;
    }
}
