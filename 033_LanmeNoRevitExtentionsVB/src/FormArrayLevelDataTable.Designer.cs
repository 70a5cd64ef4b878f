using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.FormSettings;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Parameter = Autodesk.Revit.DB.Parameter;

namespace LanmeNo.Revit.Extentions.VB;

[DesignerGenerated]
internal class FormArrayLevelDataTable : Form, IF1Help
{
	private IContainer components;

	[AccessedThroughProperty("buttonFamilyRight")]
	private Button _buttonFamilyRight;

	[AccessedThroughProperty("buttonQuantityDown")]
	private Button _buttonQuantityDown;

	[AccessedThroughProperty("buttonGroupingLeft")]
	private Button _buttonGroupingLeft;

	[AccessedThroughProperty("buttonOK")]
	private Button _buttonOK;

	[AccessedThroughProperty("buttonCancel")]
	private Button _buttonCancel;

	[AccessedThroughProperty("buttonAdjustView")]
	private Button _buttonAdjustView;

	[AccessedThroughProperty("groupBoxLegendData")]
	private GroupBox _groupBoxLegendData;

	[AccessedThroughProperty("labelCategoryCount")]
	private Label _labelCategoryCount;

	[AccessedThroughProperty("labelCategoryCountV")]
	private Label _labelCategoryCountV;

	[AccessedThroughProperty("labelElementCount")]
	private Label _labelElementCount;

	[AccessedThroughProperty("labelElementTypesCountV")]
	private Label _labelElementTypesCountV;

	[AccessedThroughProperty("labelElementCountV")]
	private Label _labelElementCountV;

	[AccessedThroughProperty("labelElementTypesCount")]
	private Label _labelElementTypesCount;

	[AccessedThroughProperty("groupBoxSelectAndArray")]
	private GroupBox _groupBoxSelectAndArray;

	[AccessedThroughProperty("comboBoxLegenComponentViews")]
	private ComboBox _comboBoxLegenComponentViews;

	[AccessedThroughProperty("labelLegendComponentView")]
	private Label _labelLegendComponentView;

	public string ExitCode;

	private zaltezaBidLegendBlock _legendBlock;

	private bool _loaded;

	private AnalyzeQuantities _core;

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		try
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			FormSettingsManager.SaveFormData(this);
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		buttonCancel = new System.Windows.Forms.Button();
		comboBoxLegenComponentViews = new System.Windows.Forms.ComboBox();
		labelLegendComponentView = new System.Windows.Forms.Label();
		groupBoxSelectAndArray = new System.Windows.Forms.GroupBox();
		buttonGroupingLeft = new System.Windows.Forms.Button();
		buttonFamilyRight = new System.Windows.Forms.Button();
		buttonQuantityDown = new System.Windows.Forms.Button();
		groupBoxLegendData = new System.Windows.Forms.GroupBox();
		labelCategoryCount = new System.Windows.Forms.Label();
		labelCategoryCountV = new System.Windows.Forms.Label();
		labelElementCount = new System.Windows.Forms.Label();
		labelElementTypesCountV = new System.Windows.Forms.Label();
		labelElementCountV = new System.Windows.Forms.Label();
		labelElementTypesCount = new System.Windows.Forms.Label();
		buttonAdjustView = new System.Windows.Forms.Button();
		buttonOK = new System.Windows.Forms.Button();
		groupBoxSelectAndArray.SuspendLayout();
		groupBoxLegendData.SuspendLayout();
		SuspendLayout();
		buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		buttonCancel.Location = new System.Drawing.Point(274, 344);
		buttonCancel.Name = "buttonCancel";
		buttonCancel.Size = new System.Drawing.Size(81, 23);
		buttonCancel.TabIndex = 9;
		buttonCancel.Text = "Cancel";
		comboBoxLegenComponentViews.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		comboBoxLegenComponentViews.FormattingEnabled = true;
		comboBoxLegenComponentViews.Location = new System.Drawing.Point(217, 169);
		comboBoxLegenComponentViews.Name = "comboBoxLegenComponentViews";
		comboBoxLegenComponentViews.Size = new System.Drawing.Size(135, 21);
		comboBoxLegenComponentViews.TabIndex = 2007;
		labelLegendComponentView.AutoSize = true;
		labelLegendComponentView.Location = new System.Drawing.Point(29, 172);
		labelLegendComponentView.Name = "labelLegendComponentView";
		labelLegendComponentView.Size = new System.Drawing.Size(126, 13);
		labelLegendComponentView.TabIndex = 2006;
		labelLegendComponentView.Text = "Legend Component View";
		groupBoxSelectAndArray.Controls.Add(buttonGroupingLeft);
		groupBoxSelectAndArray.Controls.Add(buttonFamilyRight);
		groupBoxSelectAndArray.Controls.Add(buttonQuantityDown);
		groupBoxSelectAndArray.Location = new System.Drawing.Point(32, 202);
		groupBoxSelectAndArray.Name = "groupBoxSelectAndArray";
		groupBoxSelectAndArray.Size = new System.Drawing.Size(323, 107);
		groupBoxSelectAndArray.TabIndex = 2005;
		groupBoxSelectAndArray.TabStop = false;
		groupBoxSelectAndArray.Text = "Legend and Model Data";
		buttonGroupingLeft.Location = new System.Drawing.Point(6, 41);
		buttonGroupingLeft.Name = "buttonGroupingLeft";
		buttonGroupingLeft.Size = new System.Drawing.Size(150, 23);
		buttonGroupingLeft.TabIndex = 0;
		buttonGroupingLeft.Text = "buttonGroupingLeft";
		buttonGroupingLeft.UseVisualStyleBackColor = true;
		buttonFamilyRight.Location = new System.Drawing.Point(167, 41);
		buttonFamilyRight.Name = "buttonFamilyRight";
		buttonFamilyRight.Size = new System.Drawing.Size(150, 23);
		buttonFamilyRight.TabIndex = 0;
		buttonFamilyRight.Text = "buttonFamilyRight";
		buttonFamilyRight.UseVisualStyleBackColor = true;
		buttonQuantityDown.Location = new System.Drawing.Point(6, 70);
		buttonQuantityDown.Name = "buttonQuantityDown";
		buttonQuantityDown.Size = new System.Drawing.Size(311, 23);
		buttonQuantityDown.TabIndex = 0;
		buttonQuantityDown.Text = "buttonQuantityDown";
		buttonQuantityDown.UseVisualStyleBackColor = true;
		groupBoxLegendData.Controls.Add(labelCategoryCount);
		groupBoxLegendData.Controls.Add(labelCategoryCountV);
		groupBoxLegendData.Controls.Add(labelElementCount);
		groupBoxLegendData.Controls.Add(labelElementTypesCountV);
		groupBoxLegendData.Controls.Add(labelElementCountV);
		groupBoxLegendData.Controls.Add(labelElementTypesCount);
		groupBoxLegendData.Location = new System.Drawing.Point(32, 23);
		groupBoxLegendData.Name = "groupBoxLegendData";
		groupBoxLegendData.Size = new System.Drawing.Size(323, 131);
		groupBoxLegendData.TabIndex = 2005;
		groupBoxLegendData.TabStop = false;
		groupBoxLegendData.Text = "Legend and Model Data";
		labelCategoryCount.AutoSize = true;
		labelCategoryCount.Location = new System.Drawing.Point(15, 29);
		labelCategoryCount.Name = "labelCategoryCount";
		labelCategoryCount.Size = new System.Drawing.Size(49, 13);
		labelCategoryCount.TabIndex = 0;
		labelCategoryCount.Text = "Category";
		labelCategoryCountV.AutoSize = true;
		labelCategoryCountV.Location = new System.Drawing.Point(200, 29);
		labelCategoryCountV.Name = "labelCategoryCountV";
		labelCategoryCountV.Size = new System.Drawing.Size(27, 13);
		labelCategoryCountV.TabIndex = 0;
		labelCategoryCountV.Text = "N/A";
		labelElementCount.AutoSize = true;
		labelElementCount.Location = new System.Drawing.Point(15, 73);
		labelElementCount.Name = "labelElementCount";
		labelElementCount.Size = new System.Drawing.Size(76, 13);
		labelElementCount.TabIndex = 0;
		labelElementCount.Text = "Element Count";
		labelElementTypesCountV.AutoSize = true;
		labelElementTypesCountV.Location = new System.Drawing.Point(200, 51);
		labelElementTypesCountV.Name = "labelElementTypesCountV";
		labelElementTypesCountV.Size = new System.Drawing.Size(27, 13);
		labelElementTypesCountV.TabIndex = 0;
		labelElementTypesCountV.Text = "N/A";
		labelElementCountV.AutoSize = true;
		labelElementCountV.Location = new System.Drawing.Point(200, 73);
		labelElementCountV.Name = "labelElementCountV";
		labelElementCountV.Size = new System.Drawing.Size(27, 13);
		labelElementCountV.TabIndex = 0;
		labelElementCountV.Text = "N/A";
		labelElementTypesCount.AutoSize = true;
		labelElementTypesCount.Location = new System.Drawing.Point(15, 51);
		labelElementTypesCount.Name = "labelElementTypesCount";
		labelElementTypesCount.Size = new System.Drawing.Size(108, 13);
		labelElementTypesCount.TabIndex = 0;
		labelElementTypesCount.Text = "Element Types Count";
		buttonAdjustView.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		buttonAdjustView.Location = new System.Drawing.Point(32, 344);
		buttonAdjustView.Name = "buttonAdjustView";
		buttonAdjustView.Size = new System.Drawing.Size(117, 23);
		buttonAdjustView.TabIndex = 10;
		buttonAdjustView.Text = "Adjust View";
		buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		buttonOK.Location = new System.Drawing.Point(187, 344);
		buttonOK.Name = "buttonOK";
		buttonOK.Size = new System.Drawing.Size(81, 23);
		buttonOK.TabIndex = 8;
		buttonOK.Text = "OK";
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(394, 379);
		base.Controls.Add(comboBoxLegenComponentViews);
		base.Controls.Add(labelLegendComponentView);
		base.Controls.Add(groupBoxSelectAndArray);
		base.Controls.Add(groupBoxLegendData);
		base.Controls.Add(buttonAdjustView);
		base.Controls.Add(buttonOK);
		base.Controls.Add(buttonCancel);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		base.Location = new System.Drawing.Point(75, 75);
		base.Name = "FormArrayLevelDataTable";
		base.ShowIcon = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = "Form1";
		groupBoxSelectAndArray.ResumeLayout(false);
		groupBoxLegendData.ResumeLayout(false);
		groupBoxLegendData.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	internal virtual Button buttonFamilyRight
	{
		get
		{
			return _buttonFamilyRight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btHorizontal_Click;
			Button buttonFamilyRight = _buttonFamilyRight;
			if (buttonFamilyRight != null)
			{
				buttonFamilyRight.Click -= eventHandler;
			}
			_buttonFamilyRight = value;
			buttonFamilyRight = _buttonFamilyRight;
			if (buttonFamilyRight != null)
			{
				buttonFamilyRight.Click += eventHandler;
			}
		}
	}

	internal virtual Button buttonQuantityDown
	{
		get
		{
			return _buttonQuantityDown;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btVertical_Click;
			Button buttonQuantityDown = _buttonQuantityDown;
			if (buttonQuantityDown != null)
			{
				buttonQuantityDown.Click -= eventHandler;
			}
			_buttonQuantityDown = value;
			buttonQuantityDown = _buttonQuantityDown;
			if (buttonQuantityDown != null)
			{
				buttonQuantityDown.Click += eventHandler;
			}
		}
	}

	internal virtual Button buttonGroupingLeft
	{
		get
		{
			return _buttonGroupingLeft;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btHorizontalGrouping_Click;
			Button buttonGroupingLeft = _buttonGroupingLeft;
			if (buttonGroupingLeft != null)
			{
				buttonGroupingLeft.Click -= eventHandler;
			}
			_buttonGroupingLeft = value;
			buttonGroupingLeft = _buttonGroupingLeft;
			if (buttonGroupingLeft != null)
			{
				buttonGroupingLeft.Click += eventHandler;
			}
		}
	}

	internal virtual Button buttonOK
	{
		get
		{
			return _buttonOK;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btOk_Click;
			Button buttonOK = _buttonOK;
			if (buttonOK != null)
			{
				buttonOK.Click -= eventHandler;
			}
			_buttonOK = value;
			buttonOK = _buttonOK;
			if (buttonOK != null)
			{
				buttonOK.Click += eventHandler;
			}
		}
	}

	internal virtual Button buttonCancel
	{
		get
		{
			return _buttonCancel;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = Cancel_Button_Click;
			Button buttonCancel = _buttonCancel;
			if (buttonCancel != null)
			{
				buttonCancel.Click -= eventHandler;
			}
			_buttonCancel = value;
			buttonCancel = _buttonCancel;
			if (buttonCancel != null)
			{
				buttonCancel.Click += eventHandler;
			}
		}
	}

	internal virtual Button buttonAdjustView
	{
		get
		{
			return _buttonAdjustView;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = btAdjustView_Click;
			Button buttonAdjustView = _buttonAdjustView;
			if (buttonAdjustView != null)
			{
				buttonAdjustView.Click -= eventHandler;
			}
			_buttonAdjustView = value;
			buttonAdjustView = _buttonAdjustView;
			if (buttonAdjustView != null)
			{
				buttonAdjustView.Click += eventHandler;
			}
		}
	}

	protected virtual GroupBox groupBoxLegendData
	{
		get
		{
			return _groupBoxLegendData;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_groupBoxLegendData = value;
		}
	}

	internal virtual Label labelCategoryCount
	{
		get
		{
			return _labelCategoryCount;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_labelCategoryCount = value;
		}
	}

	public virtual Label labelCategoryCountV
	{
		get
		{
			return _labelCategoryCountV;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_labelCategoryCountV = value;
		}
	}

	internal virtual Label labelElementCount
	{
		get
		{
			return _labelElementCount;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_labelElementCount = value;
		}
	}

	protected virtual Label labelElementTypesCountV
	{
		get
		{
			return _labelElementTypesCountV;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_labelElementTypesCountV = value;
		}
	}

	protected virtual Label labelElementCountV
	{
		get
		{
			return _labelElementCountV;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_labelElementCountV = value;
		}
	}

	internal virtual Label labelElementTypesCount
	{
		get
		{
			return _labelElementTypesCount;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_labelElementTypesCount = value;
		}
	}

	protected virtual GroupBox groupBoxSelectAndArray
	{
		get
		{
			return _groupBoxSelectAndArray;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_groupBoxSelectAndArray = value;
		}
	}

	protected virtual ComboBox comboBoxLegenComponentViews
	{
		get
		{
			return _comboBoxLegenComponentViews;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = cbLegenComponentViews_SelectedIndexChanged;
			ComboBox comboBoxLegenComponentViews = _comboBoxLegenComponentViews;
			if (comboBoxLegenComponentViews != null)
			{
				comboBoxLegenComponentViews.SelectedIndexChanged -= eventHandler;
			}
			_comboBoxLegenComponentViews = value;
			comboBoxLegenComponentViews = _comboBoxLegenComponentViews;
			if (comboBoxLegenComponentViews != null)
			{
				comboBoxLegenComponentViews.SelectedIndexChanged += eventHandler;
			}
		}
	}

	internal virtual Label labelLegendComponentView
	{
		get
		{
			return _labelLegendComponentView;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_labelLegendComponentView = value;
		}
	}

	public FormArrayLevelDataTable()
	{
		base.Load += fArrayLevelDataTable_Load;
		ExitCode = "";
		_loaded = false;
		InitializeComponent();
		if (!base.DesignMode)
		{
			Localization.SetControlsText(this);
			base.HelpRequested += OpenHelp;
		}
	}

	public FormArrayLevelDataTable(AnalyzeQuantities oCore, string caption, ref zaltezaBidLegendBlock oLegendBlock, int categorieCount, int ElementGroupCount, int ElementCount)
		: this()
	{
		FormSettingsManager.LoadFormData(this);
		Text = caption;
		_legendBlock = oLegendBlock;
		_core = oCore;
		labelCategoryCountV.Text = categorieCount.ToString();
		labelElementTypesCountV.Text = ElementGroupCount.ToString();
		labelElementCountV.Text = ElementCount.ToString();
		comboBoxLegenComponentViews.DataSource = LegendUtilities.GetLegenComponentViews();
		comboBoxLegenComponentViews.ValueMember = "Value";
		comboBoxLegenComponentViews.DisplayMember = "Name";
		int num = -1;
		int num2 = -8;
		Document document = _core._uiApp.ActiveUIDocument.Document;
		ElementSet elements = _legendBlock.Family.GetElementSet(_core._uiApp.ActiveUIDocument.Document, true);
		long num3 = num;
		LegendUtilities.GetLegendComponentCategoryData(document, elements, ref num3, ref num2);
		num = checked((int)num3);
		try
		{
			comboBoxLegenComponentViews.SelectedValue = num2;
		}
		catch (Exception projectError)
		{
			ProjectData.SetProjectError(projectError);
			ProjectData.ClearProjectError();
		}
	}

	private void btHorizontal_Click(object sender, EventArgs e)
	{
		_loaded = false;
		ExitCode = "Horizontal";
		Close();
	}

	private void btVertical_Click(object sender, EventArgs e)
	{
		_loaded = false;
		ExitCode = "Vertical";
		Close();
	}

	private void btHorizontalGrouping_Click(object sender, EventArgs e)
	{
		_loaded = false;
		ExitCode = "HorizontalGrouping";
		Close();
	}

	private void fArrayLevelDataTable_Load(object sender, EventArgs e)
	{
		SetControls();
		_loaded = true;
	}

	private void btAdjustView_Click(object sender, EventArgs e)
	{
		_loaded = false;
		ExitCode = "AdjustView";
		Close();
	}

	private void Cancel_Button_Click(object sender, EventArgs e)
	{
		_loaded = false;
		ExitCode = "Cancel";
		Close();
	}

	private void btOk_Click(object sender, EventArgs e)
	{
		_loaded = false;
		ExitCode = "OK";
		Close();
	}

	private void cbLegenComponentViews_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (_loaded)
		{
			ElementSet elementSet = new ElementSet();
			if (unchecked(_legendBlock.Family.Arrayed.Count) > 0)
			{
				elementSet = _legendBlock.Family.GetElementSet(_core._uiApp.ActiveUIDocument.Document, false);
			}
			else
			{
				elementSet = _legendBlock.Family.GetElementSet(_core._uiApp.ActiveUIDocument.Document, true);
			}
			SubTransaction subTransaction = new SubTransaction(_core._uiApp.ActiveUIDocument.Document);
			if (subTransaction.Start() == TransactionStatus.Started)
			{
				IEnumerator enumerator = elementSet.GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Current is Element)
					{
						Element element = (Element)enumerator.Current;
						Parameter parameter = element.get_Parameter(BuiltInParameter.LEGEND_COMPONENT);
						if (parameter != null && CollectorUtils.GetElement(_core._uiApp.ActiveUIDocument.Document, parameter.AsElementId()) != null)
						{
							Parameter parameter2 = element.get_Parameter(BuiltInParameter.LEGEND_COMPONENT_VIEW);
							if (parameter2 != null)
							{
								ParameterUtilsAc.SetParameterValue(parameter2, RuntimeHelpers.GetObjectValue(comboBoxLegenComponentViews.SelectedValue));
							}
						}
					}
				}
				subTransaction.Commit();
				_core._uiApp.ActiveUIDocument.RefreshActiveView();
			}
		}
	}

	private void SetControls()
	{
		if (unchecked(_legendBlock.Grouping.Selected.Count) > 0)
		{
			buttonGroupingLeft.Enabled = false;
		}
		else
		{
			buttonGroupingLeft.Enabled = true;
		}
		if (unchecked(_legendBlock.Family.Selected.Count) > 0)
		{
			buttonFamilyRight.Enabled = false;
			comboBoxLegenComponentViews.Enabled = true;
		}
		else
		{
			buttonFamilyRight.Enabled = true;
			comboBoxLegenComponentViews.Enabled = false;
		}
		if (unchecked(_legendBlock.Grouping.Selected.Count) == 0 || unchecked(_legendBlock.Family.Selected.Count) == 0)
		{
			buttonQuantityDown.Enabled = false;
		}
		else
		{
			buttonQuantityDown.Enabled = true;
		}
		if (unchecked(_legendBlock.Quantity.Selected.Count) > 0)
		{
			buttonQuantityDown.Enabled = false;
		}
	}

	public void OpenHelp(object sender, HelpEventArgs hlpevent)
	{
		ConfigAppDomain.ShowHelp();
	}
}
