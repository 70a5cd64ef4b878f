using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.About
{
    public partial class FormAbout
    {
        //Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.TableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.LabelSolution = new Label();
            this.LabelDescription = new Label();
            this.TableLayoutPanel1 = new TableLayoutPanel();
            this.LabelWeb = new Label();
            this.LabelResellersUrl = new Label();
            this.LabelResellers = new Label();
            this.LabelSupportUrl = new Label();
            this.LabelWebUrl = new Label();
            this.LabelSupport = new Label();
            this.LabelEmail = new Label();
            this.LabelEmailUrl = new Label();
            this.ButtonOK = new Button();
            this.LabelComponentName = new Label();
            this.LabelPackageName = new Label();
            this.LabelPackageVersion = new Label();
            this.LabelComponentVersion = new Label();
            this.TableLayoutPanel2.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableLayoutPanel2
            // 
            this.TableLayoutPanel2.AutoSize = true;
            this.TableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel2.BackColor = Color.White;
            this.TableLayoutPanel2.ColumnCount = 3;
            this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 2, 0);
            this.TableLayoutPanel2.Controls.Add(this.LabelSolution, 0, 2);
            this.TableLayoutPanel2.Controls.Add(this.LabelDescription, 0, 3);
            this.TableLayoutPanel2.Controls.Add(this.TableLayoutPanel1, 0, 5);
            this.TableLayoutPanel2.Controls.Add(this.ButtonOK, 2, 7);
            this.TableLayoutPanel2.Controls.Add(this.LabelComponentName, 0, 0);
            this.TableLayoutPanel2.Controls.Add(this.LabelPackageName, 0, 1);
            this.TableLayoutPanel2.Controls.Add(this.LabelPackageVersion, 1, 1);
            this.TableLayoutPanel2.Controls.Add(this.LabelComponentVersion, 1, 0);
            this.TableLayoutPanel2.Location = new Point(12, 12);
            this.TableLayoutPanel2.Margin = new Padding(3, 3, 10, 10);
            this.TableLayoutPanel2.Name = "TableLayoutPanel2";
            this.TableLayoutPanel2.RowCount = 8;
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 5.0f));
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 5.0f));
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20.0f));
            this.TableLayoutPanel2.Size = new Size(368, 184);
            this.TableLayoutPanel2.TabIndex = 36;
            this.TableLayoutPanel2.Paint += new PaintEventHandler(this.TableLayoutPanel2_Paint);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.Dock = DockStyle.Top;
            this.tableLayoutPanel3.Location = new Point(225, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            TableLayoutPanel2.SetRowSpan(tableLayoutPanel3, 4);
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.Size = new Size(140, 32);
            this.tableLayoutPanel3.TabIndex = 39;
            // 
            // LabelSolution
            // 
            this.LabelSolution.Anchor = AnchorStyles.Left;
            this.LabelSolution.AutoSize = true;
            this.LabelSolution.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.LabelSolution.Location = new Point(3, 41);
            this.LabelSolution.Margin = new Padding(3);
            this.LabelSolution.Name = "LabelSolution";
            this.LabelSolution.Size = new Size(66, 13);
            this.LabelSolution.TabIndex = 37;
            this.LabelSolution.Text = "toolsuite";
            this.LabelSolution.Visible = false;
            // 
            // LabelDescription
            // 
            this.LabelDescription.Anchor = AnchorStyles.Left;
            this.LabelDescription.AutoSize = true;
            TableLayoutPanel2.SetColumnSpan(LabelDescription, 3);
            this.LabelDescription.Location = new Point(3, 67);
            this.LabelDescription.Margin = new Padding(3, 10, 3, 10);
            this.LabelDescription.MaximumSize = new Size(800, 100);
            this.LabelDescription.MinimumSize = new Size(300, 13);
            this.LabelDescription.Name = "LabelDescription";
            this.LabelDescription.Size = new Size(300, 13);
            this.LabelDescription.TabIndex = 3;
            this.LabelDescription.Text = "Component description self wraping text like multiline text used in descriptions.";
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.Anchor = AnchorStyles.Left;
            this.TableLayoutPanel1.AutoSize = true;
            this.TableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel1.ColumnCount = 2;
            TableLayoutPanel2.SetColumnSpan(TableLayoutPanel1, 2);
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel1.Controls.Add(this.LabelWeb, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.LabelResellersUrl, 1, 1);
            this.TableLayoutPanel1.Controls.Add(this.LabelResellers, 0, 1);
            this.TableLayoutPanel1.Controls.Add(this.LabelSupportUrl, 1, 3);
            this.TableLayoutPanel1.Controls.Add(this.LabelWebUrl, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.LabelSupport, 0, 3);
            this.TableLayoutPanel1.Controls.Add(this.LabelEmail, 0, 2);
            this.TableLayoutPanel1.Controls.Add(this.LabelEmailUrl, 1, 2);
            this.TableLayoutPanel1.Location = new Point(0, 62);
            this.TableLayoutPanel1.Margin = new Padding(0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 4;
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.Size = new Size(209, 68);
            this.TableLayoutPanel1.TabIndex = 34;
            this.TableLayoutPanel1.Visible = false;
            // 
            // LabelWeb
            // 
            this.LabelWeb.Anchor = AnchorStyles.Left;
            this.LabelWeb.AutoSize = true;
            this.LabelWeb.Location = new Point(2, 2);
            this.LabelWeb.Margin = new Padding(2);
            this.LabelWeb.Name = "LabelWeb";
            this.LabelWeb.Size = new Size(33, 13);
            this.LabelWeb.TabIndex = 29;
            this.LabelWeb.Text = "Web:";
            // 
            // LabelResellersUrl
            // 
            this.LabelResellersUrl.Anchor = AnchorStyles.Left;
            this.LabelResellersUrl.AutoSize = true;
            this.LabelResellersUrl.Cursor = Cursors.Hand;
            this.LabelResellersUrl.ForeColor = Color.MediumBlue;
            this.LabelResellersUrl.Location = new Point(59, 19);
            this.LabelResellersUrl.Margin = new Padding(2);
            this.LabelResellersUrl.Name = "LabelResellersUrl";
            this.LabelResellersUrl.Size = new Size(148, 13);
            this.LabelResellersUrl.TabIndex = 32;
            this.LabelResellersUrl.Text = "www.tools.example/resellers";
            this.LabelResellersUrl.Visible = false;
            this.LabelResellersUrl.Click += new System.EventHandler(this.LabelResellersUrl_Click);
            // 
            // LabelResellers
            // 
            this.LabelResellers.Anchor = AnchorStyles.Left;
            this.LabelResellers.AutoSize = true;
            this.LabelResellers.Location = new Point(2, 19);
            this.LabelResellers.Margin = new Padding(2);
            this.LabelResellers.Name = "LabelResellers";
            this.LabelResellers.Size = new Size(53, 13);
            this.LabelResellers.TabIndex = 33;
            this.LabelResellers.Text = "Resellers:";
            this.LabelResellers.Visible = false;
            // 
            // LabelSupportUrl
            // 
            this.LabelSupportUrl.Anchor = AnchorStyles.Left;
            this.LabelSupportUrl.AutoSize = true;
            this.LabelSupportUrl.Cursor = Cursors.Hand;
            this.LabelSupportUrl.ForeColor = Color.MediumBlue;
            this.LabelSupportUrl.Location = new Point(59, 53);
            this.LabelSupportUrl.Margin = new Padding(2);
            this.LabelSupportUrl.Name = "LabelSupportUrl";
            this.LabelSupportUrl.Size = new Size(124, 13);
            this.LabelSupportUrl.TabIndex = 28;
            this.LabelSupportUrl.Text = "support@tools.example";
            this.LabelSupportUrl.Click += new System.EventHandler(this.LabelSupportUrl_Click);
            // 
            // LabelWebUrl
            // 
            this.LabelWebUrl.Anchor = AnchorStyles.Left;
            this.LabelWebUrl.AutoSize = true;
            this.LabelWebUrl.Cursor = Cursors.Hand;
            this.LabelWebUrl.ForeColor = Color.MediumBlue;
            this.LabelWebUrl.Location = new Point(59, 2);
            this.LabelWebUrl.Margin = new Padding(2);
            this.LabelWebUrl.Name = "LabelWebUrl";
            this.LabelWebUrl.Size = new Size(105, 13);
            this.LabelWebUrl.TabIndex = 24;
            this.LabelWebUrl.Text = "www.tools.example";
            this.LabelWebUrl.Click += new System.EventHandler(this.LabelWebUrl_Click);
            // 
            // LabelSupport
            // 
            this.LabelSupport.Anchor = AnchorStyles.Left;
            this.LabelSupport.AutoSize = true;
            this.LabelSupport.Location = new Point(2, 53);
            this.LabelSupport.Margin = new Padding(2);
            this.LabelSupport.Name = "LabelSupport";
            this.LabelSupport.Size = new Size(47, 13);
            this.LabelSupport.TabIndex = 27;
            this.LabelSupport.Text = "Support:";
            // 
            // LabelEmail
            // 
            this.LabelEmail.Anchor = AnchorStyles.Left;
            this.LabelEmail.AutoSize = true;
            this.LabelEmail.Location = new Point(2, 36);
            this.LabelEmail.Margin = new Padding(2);
            this.LabelEmail.Name = "LabelEmail";
            this.LabelEmail.Size = new Size(38, 13);
            this.LabelEmail.TabIndex = 26;
            this.LabelEmail.Text = "E-mail:";
            // 
            // LabelEmailUrl
            // 
            this.LabelEmailUrl.Anchor = AnchorStyles.Left;
            this.LabelEmailUrl.AutoSize = true;
            this.LabelEmailUrl.Cursor = Cursors.Hand;
            this.LabelEmailUrl.ForeColor = Color.MediumBlue;
            this.LabelEmailUrl.Location = new Point(59, 36);
            this.LabelEmailUrl.Margin = new Padding(2);
            this.LabelEmailUrl.Name = "LabelEmailUrl";
            this.LabelEmailUrl.Size = new Size(106, 13);
            this.LabelEmailUrl.TabIndex = 25;
            this.LabelEmailUrl.Text = "info@tools.example";
            this.LabelEmailUrl.Click += new System.EventHandler(this.LabelEmailUrl_Click);
            // 
            // ButtonOK
            // 
            this.ButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonOK.BackColor = SystemColors.Control;
            this.ButtonOK.DialogResult = DialogResult.Cancel;
            this.ButtonOK.Location = new Point(295, 158);
            this.ButtonOK.Margin = new Padding(3, 23, 3, 3);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Padding = new Padding(10, 0, 10, 0);
            this.ButtonOK.Size = new Size(70, 23);
            this.ButtonOK.TabIndex = 0;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = false;
            // 
            // LabelComponentName
            // 
            this.LabelComponentName.Anchor = AnchorStyles.Left;
            this.LabelComponentName.AutoSize = true;
            this.LabelComponentName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.LabelComponentName.Location = new Point(3, 3);
            this.LabelComponentName.Margin = new Padding(3);
            this.LabelComponentName.Name = "LabelComponentName";
            this.LabelComponentName.Size = new Size(28, 13);
            this.LabelComponentName.TabIndex = 2;
            this.LabelComponentName.Text = "BID";
            // 
            // LabelPackageName
            // 
            this.LabelPackageName.Anchor = AnchorStyles.Left;
            this.LabelPackageName.AutoSize = true;
            this.LabelPackageName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.LabelPackageName.Location = new Point(3, 22);
            this.LabelPackageName.Margin = new Padding(3);
            this.LabelPackageName.Name = "LabelPackageName";
            this.LabelPackageName.Size = new Size(77, 13);
            this.LabelPackageName.TabIndex = 31;
            this.LabelPackageName.Text = "BID&&M 2011";
            // 
            // LabelPackageVersion
            // 
            this.LabelPackageVersion.Anchor = AnchorStyles.Left;
            this.LabelPackageVersion.AutoSize = true;
            this.LabelPackageVersion.Location = new Point(93, 22);
            this.LabelPackageVersion.Margin = new Padding(10, 3, 3, 3);
            this.LabelPackageVersion.Name = "LabelPackageVersion";
            this.LabelPackageVersion.Size = new Size(126, 13);
            this.LabelPackageVersion.TabIndex = 38;
            this.LabelPackageVersion.Text = "2011.1 (Build: 20100505)";
            // 
            // LabelComponentVersion
            // 
            this.LabelComponentVersion.Anchor = AnchorStyles.Left;
            this.LabelComponentVersion.AutoSize = true;
            this.LabelComponentVersion.Location = new Point(93, 3);
            this.LabelComponentVersion.Margin = new Padding(10, 3, 3, 3);
            this.LabelComponentVersion.Name = "LabelComponentVersion";
            this.LabelComponentVersion.Size = new Size(126, 13);
            this.LabelComponentVersion.TabIndex = 39;
            this.LabelComponentVersion.Text = "2011.1 (Build: 20100505)";
            // 
            // FormAbout
            // 
            this.AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.White;
            this.CancelButton = this.ButtonOK;
            this.ClientSize = new Size(475, 229);
            this.Controls.Add(this.TableLayoutPanel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About BID";
            this.Load += new System.EventHandler(this.FormAbout_Load);
            this.HelpRequested += new HelpEventHandler(this.FormAbout_HelpRequested);
            this.TableLayoutPanel2.ResumeLayout(false);
            this.TableLayoutPanel2.PerformLayout();
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        internal TableLayoutPanel TableLayoutPanel2;
        internal Label LabelComponentName;
        internal Label LabelDescription;
        internal Label LabelPackageName;
        internal TableLayoutPanel TableLayoutPanel1;
        internal Label LabelWeb;
        internal Label LabelResellersUrl;
        internal Label LabelResellers;
        internal Label LabelSupportUrl;
        internal Label LabelWebUrl;
        internal Label LabelSupport;
        internal Label LabelEmail;
        internal Label LabelEmailUrl;
        internal Button ButtonOK;
        private Label LabelPackageVersion;
        private Label LabelComponentVersion;
        internal Label LabelSolution;
        private TableLayoutPanel tableLayoutPanel3;
    }
}
