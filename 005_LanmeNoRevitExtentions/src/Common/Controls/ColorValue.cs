/*
 * Shows a small colour square beside a text value in a two-column, auto-sizing layout, with an
 * optional tooltip on the text.
 */
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class ColorValue : UserControl
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanelMain;
        private Panel panelColor;
        private Label labelValue;
        private ToolTip toolTip;

        public ColorValue()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the parameterless constructor first so that the controls exist; a null, empty or
        /// whitespace tooltip sets no tooltip.
        /// </summary>
        public ColorValue(System.Drawing.Color color, string value, string tooltip = "")
            : this ()
        {
            panelColor.BackColor = color;
            labelValue.Text = value;
            if (!string.IsNullOrWhiteSpace(tooltip))
                toolTip.SetToolTip(labelValue, tooltip);
        }

        private void toolTip_Popup(object sender, PopupEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tooltip is created with the components container, so Dispose releases it together
        /// with the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.panelColor = new Panel();
            this.labelValue = new Label();
            this.toolTip = new ToolTip(this.components);
            this.tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.panelColor, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelValue, 1, 0);
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(59, 18);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // panelColor
            // 
            this.panelColor.Anchor = AnchorStyles.None;
            this.panelColor.Location = new System.Drawing.Point(3, 3);
            this.panelColor.Name = "panelColor";
            this.panelColor.Size = new System.Drawing.Size(12, 12);
            this.panelColor.TabIndex = 0;
            // 
            // labelValue
            // 
            this.labelValue.Anchor = AnchorStyles.Left;
            this.labelValue.AutoSize = true;
            this.labelValue.Location = new System.Drawing.Point(21, 2);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(35, 13);
            this.labelValue.TabIndex = 1;
            this.labelValue.Text = "label1";
            // 
            // toolTip
            // 
            this.toolTip.Popup += new PopupEventHandler(this.toolTip_Popup);
            // 
            // ColorValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "ColorValue";
            this.Size = new System.Drawing.Size(59, 18);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
