/*
 * Shows a modal grid for editing the parameter values of model elements, grouped by parameters,
 * and locks the cells that must not be edited. The parameterless constructor builds the layout,
 * localizes it and hooks up help; the controller constructor then initializes the browser and
 * swaps in this form's own cell-formatting rule. A ShowDialog overload with data lets the
 * controller load the browser, hides context-menu items and the dynamic section, and then shows
 * the form. Window settings are loaded on Load and saved on FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.Common.FormSettings;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Utilities;
using Color = System.Drawing.Color;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;
using ElementInfoControler4SelectedParameters = LanmeNo.Revit.Extentions.Common.Controls.ElementInfoControler4SelectedParameters;
using ElementInfoCS = LanmeNo.ElementExtentions.ElementInfoCS;

namespace LanmeNo.Revit.Extentions.Common.Controls;

public class FormModifyElementsGroupingByParameters : Form, IF1Help
{
	/// <summary>
	/// Set to true only after the browser data was loaded and the menus were hidden, just before
	/// the form is shown.
	/// </summary>
	public bool IsLoaded;
	/// <summary>
	/// Only the Adjust View button assigns this, to GotoDataManager; otherwise it keeps whatever
	/// value it already had.
	/// </summary>
	public FormExitCodes ExitCode;
	private UIApplication _uiApp;
	/// <summary>
	/// Cached parameter name of the view column; it stays null until some row's element yields that
	/// parameter.
	/// </summary>
	private string _viewName;
	private System.ComponentModel.IContainer components;
	private TableLayoutPanel tableLayoutPanelSuper;
	public ElementBrowserGroupingByParameters elementBrowser;
	private TableLayoutPanel tableLayoutPanelOKCancel;
	private Button buttonCancel;
	private Button buttonOK;
	private Button buttonAdjustView;

	public FormModifyElementsGroupingByParameters()
	{
		InitializeComponent();
		// Localization and the help hook run only at runtime, so the designer can still build the
		// form without them.
		if (!base.DesignMode) {
			Localization.SetControlsText(this);
			Localization.SetControlsText(elementBrowser.bidBrowser);
			base.HelpRequested += OpenHelp;
		}
	}

	public FormModifyElementsGroupingByParameters(UIApplication uiApp, string caption, ElementInfoControler4SelectedParameters controller) : this()
	{
		_uiApp = uiApp;
		elementBrowser.controler = controller;
		elementBrowser.Init(controller.ParametersFileName);
		// Removes the browser's default formatting handler so that only this form's locking rule
		// colours the cells.
		elementBrowser.bidBrowser.DataGridView.CellFormatting -= elementBrowser.DataGridView_CellFormatting;
		elementBrowser.bidBrowser.DataGridView.CellFormatting += DataGridView_CellFormatting;
		elementBrowser.bidBrowser.GenericButton1.Visible = false;
		Text = caption;
	}

	/// <summary>
	/// Greys and locks a cell when its column is not in the row's editable-parameter set or the
	/// row's element is read-only, as long as the column itself is not read-only. The view column
	/// is always locked. For example, a column missing from the row's set on an editable element
	/// turns grey and can no longer be edited.
	/// </summary>
	private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
	{
		// The lookup runs lazily. If nothing is found, it is tried again on every formatting call
		// and no column is taken for the view column.
		if (_viewName == null) {
			GetViewNameParameterNameForColumn();
		}
		DataGridView dataGridView = (DataGridView)sender;
		HashSet<string> hashSet = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
		ElementInfoCS elementInfoCS = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;
		if ((!hashSet.Contains(dataGridView.Columns[e.ColumnIndex].Name) || elementInfoCS.ReadOnly) && !dataGridView.Columns[e.ColumnIndex].ReadOnly || dataGridView.Columns[e.ColumnIndex].Name == _viewName) {
			// On the view column, a cell already coloured ARGB 255,255,255,128 keeps that colour;
			// it is still locked below.
			if (dataGridView.Columns[e.ColumnIndex].Name != _viewName || e.CellStyle.BackColor != Color.FromArgb(255, 255, 255, 128)) {
				e.CellStyle.BackColor = Color.LightGray;
			}
			dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
		}
	}

	private void GetViewNameParameterNameForColumn()
	{
		// The first row whose element has the parameter sets the name. Rows whose lookup throws
		// are skipped.
		foreach (DataRow row in elementBrowser.GetDataTable().Rows) {
			try {
				Parameter parameter = ParameterUtilsAc.GetParameter((row["ZALTEZAElementHid"] as ElementInfoCS).Element, (BuiltInParameter)(-1005112));
				if (parameter != null) {
					_viewName = parameter.Definition.Name;
					return;
				}
			} catch {
				// ignored
			}
		}
	}

	private void btOK_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		Close();
	}

	private void btCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	public DialogResult ShowDialog(bool RefreshDataNeeded)
	{
		elementBrowser.bidBrowser.RefreshDataNeeded = RefreshDataNeeded;
		return ShowDialog();
	}

	/// <summary>
	/// Stores the sort flag and then delegates to the three-argument overload.
	/// </summary>
	public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, bool sortTreeView)
	{
		elementBrowser.bidBrowser.SortTreeView = sortTreeView;
		return ShowDialog(allDocuments, elements, selectedElements);
	}

	/// <summary>
	/// If the data initialization fails, returns Cancel without ever showing the form. A controller
	/// that implements the proceeder interface replaces the browser's own Init.
	/// </summary>
	public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
	{
		if (elementBrowser.controler is IElementBrowserDataProceeder elementBrowserDataProceeder) {
			ElementBrowser browser = elementBrowser;
			if (!elementBrowserDataProceeder.InitElementBrowserData(this, _uiApp, allDocuments, elements, selectedElements, ref browser)) {
				return DialogResult.Cancel;
			}
		} else if (!elementBrowser.Init(this, _uiApp, allDocuments, elements, selectedElements)) {
			return DialogResult.Cancel;
		}
		// Context-menu items are looked up by name; these are hidden in this dialog.
		elementBrowser.bidBrowser.GridContextMenu.Items["menuItemUnhideHiddenElements"].Visible = false;
		elementBrowser.bidBrowser.GridContextMenu.Items["menuItemIsolateSelectedElementsInActiveView"].Visible = false;
		elementBrowser.bidBrowser.GridContextMenu.Items["menuItemShowElementById"].Visible = false;
		elementBrowser.bidBrowser.GridContextMenu.Items["menuItemSeparator"].Visible = false;
		elementBrowser.pnDynamicSection.Visible = false;
		// This optional controller hook runs after the data load and the menu changes, just before
		// the form is shown.
		if (elementBrowser.controler is IFormModifyElementsGroupingByParametersController formModifyElementsGroupingByParametersController) {
			ElementBrowser browser = elementBrowser;
			formModifyElementsGroupingByParametersController.InitController(ref browser);
		}
		IsLoaded = true;
		return ShowDialog();
	}

	private void buttonCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private void buttonOK_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
		Close();
	}

	/// <summary>
	/// Returns Cancel like the Cancel button; callers can tell the two apart only through ExitCode.
	/// </summary>
	private void buttonAdjustView_Click(object sender, EventArgs e)
	{
		ExitCode = FormExitCodes.GotoDataManager;
		DialogResult = DialogResult.Cancel;
		Close();
	}

	public ElementBrowserGroupingByParameters GetElementBrowser()
	{
		return elementBrowser;
	}

	public void OpenHelp(object sender, HelpEventArgs hlpevent)
	{
		AppDomainUtils.ConfigAppDomain.ShowHelp();
	}

	private void FormModifyElementsGroupingByParameters_Load(object sender, EventArgs e)
	{
		FormSettingsManager.LoadFormData(this);
	}

	private void FormModifyElementsGroupingByParameters_FormClosed(object sender, FormClosedEventArgs e)
	{
		FormSettingsManager.SaveFormData(this);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The OK/Cancel/Adjust View panel is placed in column 4 of the browser's own inner layout, not
	/// in this form's panel.
	/// </summary>
	private void InitializeComponent()
	{
		tableLayoutPanelSuper = new TableLayoutPanel();
		tableLayoutPanelOKCancel = new TableLayoutPanel();
		buttonCancel = new Button();
		buttonOK = new Button();
		buttonAdjustView = new Button();
		elementBrowser = new ElementBrowserGroupingByParameters();
		tableLayoutPanelSuper.SuspendLayout();
		tableLayoutPanelOKCancel.SuspendLayout();
		SuspendLayout();
		// tableLayoutPanelSuper
		tableLayoutPanelSuper.Dock = DockStyle.Fill;
		tableLayoutPanelSuper.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		tableLayoutPanelSuper.Padding = new Padding(10, 10, 10, 5);
		tableLayoutPanelSuper.ColumnCount = 1;
		tableLayoutPanelSuper.ColumnStyles.Add(new ColumnStyle());
		tableLayoutPanelSuper.Controls.Add(elementBrowser, 0, 0);
		tableLayoutPanelSuper.Location = new Point(547, 320);
		tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
		tableLayoutPanelSuper.RowCount = 1;
		tableLayoutPanelSuper.RowStyles.Add(new RowStyle());
		tableLayoutPanelSuper.Size = new Size(817, 361);
		tableLayoutPanelSuper.TabIndex = 6;
		// tableLayoutPanelOKCancel
		tableLayoutPanelOKCancel.Anchor = AnchorStyles.Right;
		tableLayoutPanelOKCancel.AutoSize = true;
		tableLayoutPanelOKCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		tableLayoutPanelOKCancel.ColumnCount = 3;
		tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
		tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
		tableLayoutPanelOKCancel.ColumnStyles.Add(new ColumnStyle());
		tableLayoutPanelOKCancel.Controls.Add(buttonCancel, 2, 0);
		tableLayoutPanelOKCancel.Controls.Add(buttonOK, 1, 0);
		tableLayoutPanelOKCancel.Controls.Add(buttonAdjustView, 0, 0);
		tableLayoutPanelOKCancel.Location = new Point(547, 320);
		tableLayoutPanelOKCancel.Name = "tableLayoutPanel4";
		tableLayoutPanelOKCancel.RowCount = 1;
		tableLayoutPanelOKCancel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
		tableLayoutPanelOKCancel.Size = new Size(258, 29);
		tableLayoutPanelOKCancel.TabIndex = 6;
		// buttonCancel
		buttonCancel.AutoSize = true;
		buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		buttonCancel.Location = new Point(175, 3);
		buttonCancel.MinimumSize = new Size(80, 0);
		buttonCancel.Name = "buttonCancel";
		buttonCancel.Size = new Size(80, 23);
		buttonCancel.TabIndex = 0;
		buttonCancel.Text = "Cancel";
		buttonCancel.UseVisualStyleBackColor = true;
		buttonCancel.Click += buttonCancel_Click;
		// buttonOK
		buttonOK.AutoSize = true;
		buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		buttonOK.Location = new Point(89, 3);
		buttonOK.MinimumSize = new Size(80, 0);
		buttonOK.Name = "buttonOK";
		buttonOK.Size = new Size(80, 23);
		buttonOK.TabIndex = 0;
		buttonOK.Text = "OK";
		buttonOK.UseVisualStyleBackColor = true;
		buttonOK.Click += buttonOK_Click;
		// buttonAdjustView
		buttonAdjustView.AutoSize = true;
		buttonAdjustView.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		buttonAdjustView.Location = new Point(3, 3);
		buttonAdjustView.MinimumSize = new Size(80, 0);
		buttonAdjustView.Name = "buttonAdjustView";
		buttonAdjustView.Size = new Size(80, 23);
		buttonAdjustView.TabIndex = 0;
		buttonAdjustView.Text = "Adjust View";
		buttonAdjustView.UseVisualStyleBackColor = true;
		buttonAdjustView.Click += buttonAdjustView_Click;
		// elementBrowser
		elementBrowser.Dock = DockStyle.Fill;
		elementBrowser.Location = new Point(3, 3);
		elementBrowser.bidBrowser.tableLayoutPanel4.Controls.Add(tableLayoutPanelOKCancel, 4, 0);
		elementBrowser.Margin = new Padding(0);
		elementBrowser.Name = "elementBrowser";
		elementBrowser.Size = new Size(5, 5);
		elementBrowser.TabIndex = 0;
		// FormModifyElementsGroupingByParameters
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(817, 361);
		Controls.Add(tableLayoutPanelSuper);
		Name = "FormModifyElementsGroupingByParameters";
		ShowIcon = false;
		Text = "Modify Elements";
		Load += FormModifyElementsGroupingByParameters_Load;
		FormClosed += FormModifyElementsGroupingByParameters_FormClosed;
		tableLayoutPanelOKCancel.ResumeLayout(false);
		tableLayoutPanelOKCancel.PerformLayout();
		tableLayoutPanelSuper.ResumeLayout(false);
		tableLayoutPanelSuper.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
