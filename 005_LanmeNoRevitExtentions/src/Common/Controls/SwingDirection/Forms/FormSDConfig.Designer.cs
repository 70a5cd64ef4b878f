using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Config;
using LanmeNo.Revit.Extentions.Common.FormSettings;
using LanmeNo.Revit.Extentions;

namespace LanmeNo.Revit.Extentions.Common.Controls.SwingDirection.Forms;

[DesignerGenerated()]
public class FormSDConfig : Form
{

    // Form overrides dispose to clean up the component list.

    
    
    
    // Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    
    internal TableLayoutPanel TableLayoutPanel1;
    internal Button buttonOK;
    internal Button buttonCancel;
    internal Label Label1;
    internal Button Button7;
    internal Button Button8;
    internal Button Button9;
    internal Button Button10;
    internal Label Label8;
    internal TableLayoutPanel TableLayoutPanel2;
    internal TableLayoutPanel TableLayoutPanel4;
    internal Label LabelCategory;
    internal Label LabelElements;
    internal Label LabelParameter;
    internal Label LabelSelectedCategory;
    internal Label LabelSelectedParameter;
    internal Label LabelSelectedElements;
    internal GroupBox GroupBoxConfiguration;
    internal TextBox TextBoxMarkLeft;
    internal TextBox TextBoxMarkRight;
    internal Label LabelMarkRight;
    internal Label LabelMarkLeft;
    internal RadioButton RadioButtonSwingDirectionStandard;
    internal RadioButton RadioButtonSwingDirectionInversed;
    internal Label LabelSwingDirectionStandards;
    internal PictureBox PictureBox2;
    internal GroupBox GroupBoxSelection;
    internal TableLayoutPanel TableLayoutPanel6;
    internal TableLayoutPanel TableLayoutPanelSwingDirectionStandard;
    internal TableLayoutPanel TableLayoutPanel7;
    internal TableLayoutPanel TableLayoutPanel5;

    private bool globalMode = true;

    public FormSDConfig(ref SDConfig config, bool globalMode, int elementCount, bool hideSwingDirectionStandard)
    {
        this.InitializeComponent();
        this.config = config;
        this.globalMode = globalMode;
        this.elementCount = elementCount;
        this.hideSwingDirectionStandard = hideSwingDirectionStandard;
        this.SetMultiLanguage();
    }

    private SDConfig config;

    private void FormSDConfig_Load(object sender, EventArgs e)
    {
        this.LabelSelectedCategory.Text = this.config.CategoryName;
        this.LabelSelectedParameter.Text = this.config.ParameterName;
        this.LabelSelectedElements.Text = this.globalMode ? Ac.Mui.Localization.GetString("FormSDConfig_LabelSelectedElements_All") : this.elementCount.ToString();
        this.RadioButtonSwingDirectionStandard.Checked = !this.config.InversedSwingDirection;
        this.RadioButtonSwingDirectionInversed.Checked = this.config.InversedSwingDirection;
        this.TableLayoutPanelSwingDirectionStandard.Visible = !this.hideSwingDirectionStandard;
        this.TextBoxMarkLeft.Text = this.config.MarkLeft;
        this.TextBoxMarkRight.Text = this.config.MarkRight;

        if (SetFormLocationByMouse)
        {
            MyGUI.SetFormLocationByMouse(this);
        }
        else
        {
            FormSettingsManagerSetSwingDirection.LoadFormData(this);
        }
    }

    public bool SetFormLocationByMouse;


    private int elementCount;

    private bool hideSwingDirectionStandard;

    private void FormSortAndMark_FormClosed(object sender, FormClosedEventArgs e)
    {
        FormSettingsManagerSetSwingDirection.SaveFormData(this);
    }

    private void OK_Button_Click(object sender, EventArgs e)
    {
        this.config.InversedSwingDirection = this.RadioButtonSwingDirectionInversed.Checked;
        this.config.MarkLeft = this.TextBoxMarkLeft.Text;
        this.config.MarkRight = this.TextBoxMarkRight.Text;

        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void Cancel_Button_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    private void SetMultiLanguage()
    {
        this.Text = Ac.Mui.Localization.GetString("FormSDConfig");

        this.GroupBoxConfiguration.Text = Ac.Mui.Localization.GetString("FormSDConfig_GroupConfiguration");
        this.GroupBoxSelection.Text = Ac.Mui.Localization.GetString("FormSDConfig_GroupSelection");

        this.LabelCategory.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelCategory");
        this.LabelParameter.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelParameter");
        this.LabelElements.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelElements");

        this.LabelMarkLeft.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkLeft");
        this.LabelMarkRight.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkRight");

        this.RadioButtonSwingDirectionInversed.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkLeft");
        this.RadioButtonSwingDirectionStandard.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkRight");

        this.LabelSwingDirectionStandards.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelSwingDirectionStandards");

        this.LabelMarkLeft.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkLeft");
        this.LabelMarkRight.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkRight");

        this.buttonOK.Text = Ac.Mui.Localization.GetString("buttonOK");
        this.buttonCancel.Text = Ac.Mui.Localization.GetString("buttonCancel");
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.buttonOK = new System.Windows.Forms.Button();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.Label8 = new System.Windows.Forms.Label();
        this.TableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
        this.GroupBoxSelection = new System.Windows.Forms.GroupBox();
        this.TableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
        this.LabelCategory = new System.Windows.Forms.Label();
        this.LabelSelectedCategory = new System.Windows.Forms.Label();
        this.LabelParameter = new System.Windows.Forms.Label();
        this.LabelSelectedParameter = new System.Windows.Forms.Label();
        this.LabelElements = new System.Windows.Forms.Label();
        this.LabelSelectedElements = new System.Windows.Forms.Label();
        this.GroupBoxConfiguration = new System.Windows.Forms.GroupBox();
        this.TableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
        this.TableLayoutPanelSwingDirectionStandard = new System.Windows.Forms.TableLayoutPanel();
        this.TableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
        this.LabelSwingDirectionStandards = new System.Windows.Forms.Label();
        this.RadioButtonSwingDirectionStandard = new System.Windows.Forms.RadioButton();
        this.RadioButtonSwingDirectionInversed = new System.Windows.Forms.RadioButton();
        this.PictureBox2 = new System.Windows.Forms.PictureBox();
        this.TableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
        this.LabelMarkLeft = new System.Windows.Forms.Label();
        this.TextBoxMarkLeft = new System.Windows.Forms.TextBox();
        this.TextBoxMarkRight = new System.Windows.Forms.TextBox();
        this.LabelMarkRight = new System.Windows.Forms.Label();
        this.TableLayoutPanel1.SuspendLayout();
        this.TableLayoutPanel2.SuspendLayout();
        this.GroupBoxSelection.SuspendLayout();
        this.TableLayoutPanel4.SuspendLayout();
        this.GroupBoxConfiguration.SuspendLayout();
        this.TableLayoutPanel6.SuspendLayout();
        this.TableLayoutPanelSwingDirectionStandard.SuspendLayout();
        this.TableLayoutPanel7.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.PictureBox2).BeginInit();
        this.TableLayoutPanel5.SuspendLayout();
        this.SuspendLayout();
        // 
        // TableLayoutPanel1
        // 
        this.TableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.TableLayoutPanel1.ColumnCount = 2;
        this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.0f));
        this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.0f));
        this.TableLayoutPanel1.Controls.Add(this.buttonOK, 0, 0);
        this.TableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
        this.TableLayoutPanel1.Location = new System.Drawing.Point(539, 242);
        this.TableLayoutPanel1.Name = "TableLayoutPanel1";
        this.TableLayoutPanel1.RowCount = 1;
        this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.0f));
        this.TableLayoutPanel1.Size = new System.Drawing.Size(146, 29);
        this.TableLayoutPanel1.TabIndex = 0;
        // 
        // buttonOK
        // 
        this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.buttonOK.Location = new System.Drawing.Point(3, 3);
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.Size = new System.Drawing.Size(67, 23);
        this.buttonOK.TabIndex = 0;
        this.buttonOK.Text = "OK";
        this.buttonOK.Click += new System.EventHandler(this.OK_Button_Click);
        // 
        // buttonCancel
        // 
        this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.Location = new System.Drawing.Point(76, 3);
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Size = new System.Drawing.Size(67, 23);
        this.buttonCancel.TabIndex = 1;
        this.buttonCancel.Text = "Cancel";
        this.buttonCancel.Click += new System.EventHandler(this.Cancel_Button_Click);
        // 
        // Label8
        // 
        this.Label8.AutoSize = true;
        this.Label8.Location = new System.Drawing.Point(6, 16);
        this.Label8.Name = "Label8";
        this.Label8.Size = new System.Drawing.Size(194, 13);
        this.Label8.TabIndex = 1;
        this.Label8.Text = "Select parameters to use for numbering.";
        // 
        // TableLayoutPanel2
        // 
        this.TableLayoutPanel2.AutoSize = true;
        this.TableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.TableLayoutPanel2.ColumnCount = 1;
        this.TableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel2.Controls.Add(this.GroupBoxSelection, 0, 0);
        this.TableLayoutPanel2.Controls.Add(this.GroupBoxConfiguration, 0, 1);
        this.TableLayoutPanel2.Controls.Add(this.TableLayoutPanel1, 0, 2);
        this.TableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
        this.TableLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 3, 10, 10);
        this.TableLayoutPanel2.Name = "TableLayoutPanel2";
        this.TableLayoutPanel2.RowCount = 3;
        this.TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel2.Size = new System.Drawing.Size(688, 274);
        this.TableLayoutPanel2.TabIndex = 26;
        // 
        // GroupBoxSelection
        // 
        this.GroupBoxSelection.AutoSize = true;
        this.GroupBoxSelection.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.GroupBoxSelection.Controls.Add(this.TableLayoutPanel4);
        this.GroupBoxSelection.Location = new System.Drawing.Point(3, 3);
        this.GroupBoxSelection.Name = "GroupBoxSelection";
        this.GroupBoxSelection.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
        this.GroupBoxSelection.Size = new System.Drawing.Size(682, 45);
        this.GroupBoxSelection.TabIndex = 27;
        this.GroupBoxSelection.TabStop = false;
        this.GroupBoxSelection.Text = "Selection";
        // 
        // TableLayoutPanel4
        // 
        this.TableLayoutPanel4.AutoSize = true;
        this.TableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.TableLayoutPanel4.ColumnCount = 8;
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel4.Controls.Add(this.LabelCategory, 0, 0);
        this.TableLayoutPanel4.Controls.Add(this.LabelSelectedCategory, 1, 0);
        this.TableLayoutPanel4.Controls.Add(this.LabelParameter, 3, 0);
        this.TableLayoutPanel4.Controls.Add(this.LabelSelectedParameter, 4, 0);
        this.TableLayoutPanel4.Controls.Add(this.LabelElements, 6, 0);
        this.TableLayoutPanel4.Controls.Add(this.LabelSelectedElements, 7, 0);
        this.TableLayoutPanel4.Location = new System.Drawing.Point(6, 19);
        this.TableLayoutPanel4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
        this.TableLayoutPanel4.Name = "TableLayoutPanel4";
        this.TableLayoutPanel4.RowCount = 1;
        this.TableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel4.Size = new System.Drawing.Size(670, 13);
        this.TableLayoutPanel4.TabIndex = 0;
        // 
        // LabelCategory
        // 
        this.LabelCategory.AutoSize = true;
        this.LabelCategory.Location = new System.Drawing.Point(3, 0);
        this.LabelCategory.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.LabelCategory.Name = "LabelCategory";
        this.LabelCategory.Size = new System.Drawing.Size(52, 13);
        this.LabelCategory.TabIndex = 1;
        this.LabelCategory.Text = "Category:";
        // 
        // LabelSelectedCategory
        // 
        this.LabelSelectedCategory.AutoSize = true;
        this.LabelSelectedCategory.Location = new System.Drawing.Point(55, 0);
        this.LabelSelectedCategory.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.LabelSelectedCategory.Name = "LabelSelectedCategory";
        this.LabelSelectedCategory.Size = new System.Drawing.Size(118, 13);
        this.LabelSelectedCategory.TabIndex = 3;
        this.LabelSelectedCategory.Text = "LabelSortMarkCategory";
        // 
        // LabelParameter
        // 
        this.LabelParameter.AutoSize = true;
        this.LabelParameter.Location = new System.Drawing.Point(199, 0);
        this.LabelParameter.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.LabelParameter.Name = "LabelParameter";
        this.LabelParameter.Size = new System.Drawing.Size(102, 13);
        this.LabelParameter.TabIndex = 2;
        this.LabelParameter.Text = "Selected parameter:";
        // 
        // LabelSelectedParameter
        // 
        this.LabelSelectedParameter.AutoSize = true;
        this.LabelSelectedParameter.Location = new System.Drawing.Point(301, 0);
        this.LabelSelectedParameter.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.LabelSelectedParameter.Name = "LabelSelectedParameter";
        this.LabelSelectedParameter.Size = new System.Drawing.Size(124, 13);
        this.LabelSelectedParameter.TabIndex = 4;
        this.LabelSelectedParameter.Text = "LabelSortMarkParameter";
        // 
        // LabelElements
        // 
        this.LabelElements.AutoSize = true;
        this.LabelElements.Location = new System.Drawing.Point(451, 0);
        this.LabelElements.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.LabelElements.Name = "LabelElements";
        this.LabelElements.Size = new System.Drawing.Size(97, 13);
        this.LabelElements.TabIndex = 0;
        this.LabelElements.Text = "Selected elements:";
        // 
        // LabelSelectedElements
        // 
        this.LabelSelectedElements.AutoSize = true;
        this.LabelSelectedElements.Location = new System.Drawing.Point(548, 0);
        this.LabelSelectedElements.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
        this.LabelSelectedElements.Name = "LabelSelectedElements";
        this.LabelSelectedElements.Size = new System.Drawing.Size(119, 13);
        this.LabelSelectedElements.TabIndex = 5;
        this.LabelSelectedElements.Text = "LabelSortMarkElements";
        // 
        // GroupBoxConfiguration
        // 
        this.GroupBoxConfiguration.AutoSize = true;
        this.GroupBoxConfiguration.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.GroupBoxConfiguration.Controls.Add(this.TableLayoutPanel6);
        this.GroupBoxConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
        this.GroupBoxConfiguration.Location = new System.Drawing.Point(3, 54);
        this.GroupBoxConfiguration.Name = "GroupBoxConfiguration";
        this.GroupBoxConfiguration.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
        this.GroupBoxConfiguration.Size = new System.Drawing.Size(682, 182);
        this.GroupBoxConfiguration.TabIndex = 27;
        this.GroupBoxConfiguration.TabStop = false;
        this.GroupBoxConfiguration.Text = "Configuration";
        // 
        // TableLayoutPanel6
        // 
        this.TableLayoutPanel6.AutoSize = true;
        this.TableLayoutPanel6.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.TableLayoutPanel6.ColumnCount = 1;
        this.TableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel6.Controls.Add(this.TableLayoutPanelSwingDirectionStandard, 0, 0);
        this.TableLayoutPanel6.Controls.Add(this.TableLayoutPanel5, 0, 2);
        this.TableLayoutPanel6.Location = new System.Drawing.Point(9, 19);
        this.TableLayoutPanel6.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
        this.TableLayoutPanel6.Name = "TableLayoutPanel6";
        this.TableLayoutPanel6.RowCount = 3;
        this.TableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
        this.TableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel6.Size = new System.Drawing.Size(369, 150);
        this.TableLayoutPanel6.TabIndex = 55;
        // 
        // TableLayoutPanelSwingDirectionStandard
        // 
        this.TableLayoutPanelSwingDirectionStandard.AutoSize = true;
        this.TableLayoutPanelSwingDirectionStandard.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.TableLayoutPanelSwingDirectionStandard.ColumnCount = 2;
        this.TableLayoutPanelSwingDirectionStandard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanelSwingDirectionStandard.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanelSwingDirectionStandard.Controls.Add(this.TableLayoutPanel7, 0, 0);
        this.TableLayoutPanelSwingDirectionStandard.Controls.Add(this.PictureBox2, 1, 0);
        this.TableLayoutPanelSwingDirectionStandard.Location = new System.Drawing.Point(3, 3);
        this.TableLayoutPanelSwingDirectionStandard.Name = "TableLayoutPanelSwingDirectionStandard";
        this.TableLayoutPanelSwingDirectionStandard.RowCount = 1;
        this.TableLayoutPanelSwingDirectionStandard.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanelSwingDirectionStandard.Size = new System.Drawing.Size(353, 92);
        this.TableLayoutPanelSwingDirectionStandard.TabIndex = 53;
        // 
        // TableLayoutPanel7
        // 
        this.TableLayoutPanel7.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.TableLayoutPanel7.AutoSize = true;
        this.TableLayoutPanel7.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.TableLayoutPanel7.ColumnCount = 3;
        this.TableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
        this.TableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel7.Controls.Add(this.LabelSwingDirectionStandards, 0, 0);
        this.TableLayoutPanel7.Controls.Add(this.RadioButtonSwingDirectionStandard, 2, 1);
        this.TableLayoutPanel7.Controls.Add(this.RadioButtonSwingDirectionInversed, 1, 1);
        this.TableLayoutPanel7.Location = new System.Drawing.Point(3, 28);
        this.TableLayoutPanel7.Name = "TableLayoutPanel7";
        this.TableLayoutPanel7.RowCount = 2;
        this.TableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.TableLayoutPanel7.Size = new System.Drawing.Size(208, 36);
        this.TableLayoutPanel7.TabIndex = 56;
        // 
        // LabelSwingDirectionStandards
        // 
        this.LabelSwingDirectionStandards.AutoSize = true;
        this.TableLayoutPanel7.SetColumnSpan(this.LabelSwingDirectionStandards, 3);
        this.LabelSwingDirectionStandards.Location = new System.Drawing.Point(3, 0);
        this.LabelSwingDirectionStandards.Name = "LabelSwingDirectionStandards";
        this.LabelSwingDirectionStandards.Size = new System.Drawing.Size(202, 13);
        this.LabelSwingDirectionStandards.TabIndex = 50;
        this.LabelSwingDirectionStandards.Text = "Your standards define this type of door as";
        this.LabelSwingDirectionStandards.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // RadioButtonSwingDirectionStandard
        // 
        this.RadioButtonSwingDirectionStandard.AutoSize = true;
        this.RadioButtonSwingDirectionStandard.Checked = true;
        this.RadioButtonSwingDirectionStandard.Location = new System.Drawing.Point(148, 16);
        this.RadioButtonSwingDirectionStandard.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
        this.RadioButtonSwingDirectionStandard.Name = "RadioButtonSwingDirectionStandard";
        this.RadioButtonSwingDirectionStandard.Size = new System.Drawing.Size(50, 17);
        this.RadioButtonSwingDirectionStandard.TabIndex = 46;
        this.RadioButtonSwingDirectionStandard.TabStop = true;
        this.RadioButtonSwingDirectionStandard.Text = "Right";
        this.RadioButtonSwingDirectionStandard.UseVisualStyleBackColor = true;
        // 
        // RadioButtonSwingDirectionInversed
        // 
        this.RadioButtonSwingDirectionInversed.AutoSize = true;
        this.RadioButtonSwingDirectionInversed.Location = new System.Drawing.Point(92, 16);
        this.RadioButtonSwingDirectionInversed.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
        this.RadioButtonSwingDirectionInversed.Name = "RadioButtonSwingDirectionInversed";
        this.RadioButtonSwingDirectionInversed.Size = new System.Drawing.Size(43, 17);
        this.RadioButtonSwingDirectionInversed.TabIndex = 45;
        this.RadioButtonSwingDirectionInversed.Text = "Left";
        this.RadioButtonSwingDirectionInversed.UseVisualStyleBackColor = true;
        // 
        // PictureBox2
        // 
        this.PictureBox2.Image = global::LanmeNo.Revit.Extentions.Properties.Resources.PictureBox2_Image;
        this.PictureBox2.Location = new System.Drawing.Point(217, 3);
        this.PictureBox2.Name = "PictureBox2";
        this.PictureBox2.Size = new System.Drawing.Size(133, 86);
        this.PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.PictureBox2.TabIndex = 49;
        this.PictureBox2.TabStop = false;
        // 
        // TableLayoutPanel5
        // 
        this.TableLayoutPanel5.AutoSize = true;
        this.TableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.TableLayoutPanel5.ColumnCount = 5;
        this.TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20.0f));
        this.TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.TableLayoutPanel5.Controls.Add(this.LabelMarkLeft, 0, 0);
        this.TableLayoutPanel5.Controls.Add(this.TextBoxMarkLeft, 1, 0);
        this.TableLayoutPanel5.Controls.Add(this.TextBoxMarkRight, 4, 0);
        this.TableLayoutPanel5.Controls.Add(this.LabelMarkRight, 3, 0);
        this.TableLayoutPanel5.Location = new System.Drawing.Point(3, 121);
        this.TableLayoutPanel5.Name = "TableLayoutPanel5";
        this.TableLayoutPanel5.RowCount = 1;
        this.TableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
        this.TableLayoutPanel5.Size = new System.Drawing.Size(363, 26);
        this.TableLayoutPanel5.TabIndex = 54;
        // 
        // LabelMarkLeft
        // 
        this.LabelMarkLeft.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.LabelMarkLeft.AutoSize = true;
        this.LabelMarkLeft.Location = new System.Drawing.Point(0, 6);
        this.LabelMarkLeft.Margin = new System.Windows.Forms.Padding(0);
        this.LabelMarkLeft.Name = "LabelMarkLeft";
        this.LabelMarkLeft.Size = new System.Drawing.Size(62, 13);
        this.LabelMarkLeft.TabIndex = 52;
        this.LabelMarkLeft.Text = "Mark \"Left\"";
        this.LabelMarkLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // TextBoxMarkLeft
        // 
        this.TextBoxMarkLeft.Anchor = AnchorStyles.Left;
        this.TextBoxMarkLeft.Location = new System.Drawing.Point(65, 3);
        this.TextBoxMarkLeft.Name = "TextBoxMarkLeft";
        this.TextBoxMarkLeft.Size = new System.Drawing.Size(100, 20);
        this.TextBoxMarkLeft.TabIndex = 47;
        this.TextBoxMarkLeft.Text = "L";
        // 
        // TextBoxMarkRight
        // 
        this.TextBoxMarkRight.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.TextBoxMarkRight.Location = new System.Drawing.Point(260, 3);
        this.TextBoxMarkRight.Name = "TextBoxMarkRight";
        this.TextBoxMarkRight.Size = new System.Drawing.Size(100, 20);
        this.TextBoxMarkRight.TabIndex = 48;
        this.TextBoxMarkRight.Text = "R";
        // 
        // LabelMarkRight
        // 
        this.LabelMarkRight.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.LabelMarkRight.AutoSize = true;
        this.LabelMarkRight.Location = new System.Drawing.Point(188, 6);
        this.LabelMarkRight.Margin = new System.Windows.Forms.Padding(0);
        this.LabelMarkRight.Name = "LabelMarkRight";
        this.LabelMarkRight.Size = new System.Drawing.Size(69, 13);
        this.LabelMarkRight.TabIndex = 51;
        this.LabelMarkRight.Text = "Mark \"Right\"";
        this.LabelMarkRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // FormSDConfig
        // 
        this.AcceptButton = this.buttonOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.CancelButton = this.buttonCancel;
        this.ClientSize = new System.Drawing.Size(731, 325);
        this.Controls.Add(this.TableLayoutPanel2);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormSDConfig";
        this.ShowIcon = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Write Swing Direction";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormSortAndMark_FormClosed);
        this.Load += new System.EventHandler(this.FormSDConfig_Load);
        this.TableLayoutPanel1.ResumeLayout(false);
        this.TableLayoutPanel2.ResumeLayout(false);
        this.TableLayoutPanel2.PerformLayout();
        this.GroupBoxSelection.ResumeLayout(false);
        this.GroupBoxSelection.PerformLayout();
        this.TableLayoutPanel4.ResumeLayout(false);
        this.TableLayoutPanel4.PerformLayout();
        this.GroupBoxConfiguration.ResumeLayout(false);
        this.GroupBoxConfiguration.PerformLayout();
        this.TableLayoutPanel6.ResumeLayout(false);
        this.TableLayoutPanel6.PerformLayout();
        this.TableLayoutPanelSwingDirectionStandard.ResumeLayout(false);
        this.TableLayoutPanelSwingDirectionStandard.PerformLayout();
        this.TableLayoutPanel7.ResumeLayout(false);
        this.TableLayoutPanel7.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.PictureBox2).EndInit();
        this.TableLayoutPanel5.ResumeLayout(false);
        this.TableLayoutPanel5.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
