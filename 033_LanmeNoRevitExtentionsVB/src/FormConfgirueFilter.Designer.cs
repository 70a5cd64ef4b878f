using LanmeNo.Revit.Extentions.Common.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.VB
{
    partial class FormConfgirueFilter : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            this.ElementFilterControl1 = new ElementFilterControl();
            this.SuspendLayout();
            // 
            // ElementFilterControl1
            // 
            this.ElementFilterControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ElementFilterControl1.CancelButtonText = "Cancel";
            this.ElementFilterControl1.CancelButtonVisible = true;
            this.ElementFilterControl1.Location = new Point(0, 0);
            this.ElementFilterControl1.Name = "ElementFilterControl1";
            this.ElementFilterControl1.OkButtonText = "OK";
            this.ElementFilterControl1.Size = new Size(176, 297);
            this.ElementFilterControl1.TabIndex = 0;
            this.ElementFilterControl1.OkClicked += new EventHandler(this.ElementFilterControl1_OkClicked);
            this.ElementFilterControl1.CancelClicked += new EventHandler(this.ElementFilterControl1_CancelClicked);
            // 
            // FormConfgirueFilter
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new Size(175, 295);
            this.Controls.Add(this.ElementFilterControl1);
            this.Location = new Point(50, 50);
            this.MinimumSize = new Size(183, 322);
            this.Name = "FormConfgirueFilter";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Configure Filter";
            this.ResumeLayout(false);
        }

        internal ElementFilterControl ElementFilterControl1;
    }
}
