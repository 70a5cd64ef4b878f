/*
 * Shows Revit elements and their parameters in an embedded element browser. The constructor trims
 * the browser's menu and the ShowDialog overload that takes documents and elements picks a
 * controller, loads the browser, wires the optional multi-configuration controller and
 * schedulable-field colouring, then shows the form modally. ShowDialog(bool) collects the
 * browser's UI data and hands it back on the first tree selection, which also sets ClearSelect for
 * SetRowFilter. Window position and size are kept in static fields, written on closing and read on
 * load, and ExitCode tells the caller whether the user chose to adjust the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ProgressBar;

using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Migrate2013.Schedules;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

using Ac.Mui;


namespace LanmeNo.Revit.Extentions.BID.AnalyzeQuantities
{
	public partial class FormAnalyseQuantities1 : System.Windows.Forms.Form, IBidBrowserForm, IF1Help, IExitCodes
	{
		/// <summary>
		/// Static, so every later instance in the same process reopens where the last one closed; a
		/// locationX of 0 is read by SetPosition as "nothing saved yet".
		/// </summary>
		private static int locationX;
		private static int locationY;
		private static int height;
		private static int width;
		private AnalyseQuantities1 _caller;
		private Autodesk.Revit.UI.UIApplication _uiApp;

		private Document _dbDocument;
		public ExitCodes ExitCode = ExitCodes.Undefined;

		public bool ClearSelect;

		public MultiConfigurationController2 FormMultiConfigurationController;

		/// <summary>
		/// Show Select categories
		/// default must be set to true
		/// </summary>
		public bool ShowSelectCategories = true;

		/// <summary>
		/// Check parameter selected from Schedule Columns
		/// </summary>
		public bool CheckForScheduleColumns;

		public FormAnalyseQuantities1()
		{
			InitializeComponent();

			if (!DesignMode)
			{
				Localization.SetControlsText(this);
				HelpRequested += OpenHelp;
				// The Cancel button is given the "buttonOK" text, and its click sets
				// DialogResult.OK, while buttonOK itself is hidden in the designer.
				buttonCancel.Text = Localization.GetString("buttonOK");
				buttonAdjustView.Text = Localization.GetString("buttonAdjustView");
				elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;
			}
		}

		public void SelectedCategoriesChanged(object sender, EventArgs e)
		{
			try
			{
				// The sender is the string of selected category names, not a control. For "Walls,
				// Doors" the title becomes the localized form name plus " - Walls, Doors". A
				// failed cast or any other exception is swallowed and the title stays unchanged.
				var strCatNms = (string)sender;
				if (!String.IsNullOrWhiteSpace(strCatNms))
				{
					Text = Localization.GetString(Name) + " - " + strCatNms;
				}
				else
				{
					Text = Localization.GetString(Name);
				}
			}
			catch
			{ }
		}

		public FormAnalyseQuantities1(
			UIApplication uiApp,
			AnalyseQuantities1 caller,
			string selectedParametersXmlFile)
			: this()
		{
			// This allows calling Form's instance Method
			// from AnalyseQuantities1 Instance Method
			_caller = caller;
			_uiApp = uiApp;
			_dbDocument = _uiApp.ActiveUIDocument.Document;
			try
			{
				// Any exception while hiding these actions is ignored, so Init below still runs.
				elementBrowser.IncludeCalculateValue = false;
				elementBrowser.IncludeCopy = false;
				elementBrowser.IncludePaste = false;
				elementBrowser.IncludeCopyValue = false;
				elementBrowser.bidBrowser.menuItemDeleteRows.Visible = false;
			}
			catch
			{ }

			elementBrowser.Init(selectedParametersXmlFile);
		}

		public DialogResult ShowDialog(bool setUiData)
		{
			if (setUiData)
			{
				elementBrowser.bidBrowser.CollectUiData();
				ClearSelect = false;
				// The handler removes itself on its first call, so only the first tree selection
				// after showing hands the collected UI data back and turns ClearSelect on.
				elementBrowser.bidBrowser.TreeAfterSelect += bidBrowser_TreeAfterSelect;
			}

			return ShowDialog();
		}

		private void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
		{
			elementBrowser.bidBrowser.TreeAfterSelect -= bidBrowser_TreeAfterSelect;

			elementBrowser.bidBrowser.SetUiData();

			ClearSelect = true;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// ExitCode is left Undefined here, which is how the caller can tell a plain close from
			// Adjust View.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonAdjustView_Click(object sender, EventArgs e)
		{
			// DialogResult is not set, so the modal dialog returns Cancel and the caller has to
			// read ExitCode AdjustView instead.
			ExitCode = ExitCodes.AdjustView;
			Close();
		}

		public void SetRowFilter(TreeNode node)
		{
			// ClearSelect stays false until the first tree selection following ShowDialog(true).
			Utilities.Utilities.SetRowFilter(elementBrowser, node, ClearSelect);
		}

		public void OpenHelp(
			Object sender,
			HelpEventArgs hlpevent)
		{
			ConfigAppDomain.ShowHelp();
		}

		private void FormAnalyseQuantities1_Load(object sender, EventArgs e)
		{
			SetPosition();

			#region Adjust Size or other stuff for Form Multi-Configuration
			if (FormMultiConfigurationController != null)
			{
				elementBrowser.bidBrowser.GenericButton1.Visible = false;
				if (ShowSelectCategories)
				{
					elementBrowser.bidBrowser.GenericButton1.Visible = true;
				}
				if (FormMultiConfigurationController.SortFilterController != null)
				{
					// Add Sort by parameter Enable
					FormMultiConfigurationController.SetSortFilter();
				}
			}
			#endregion
		}

		private void SetPosition()
		{
			// When a position was saved, the saved size is applied too. Because Load runs inside
			// ShowDialog, this overrides any widening done earlier in the elements overload. With
			// nothing saved, the form opens at 100,100 with its designer size.
			if (locationX != 0)
			{
				Location = new System.Drawing.Point(locationX, locationY);
				Size = new System.Drawing.Size(width, height);
			}
			else
			{
				Location = new System.Drawing.Point(100, 100);
			}
		}

		private void FormAnalyseQuantities1_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Recorded on every close, whatever the exit path.
			locationX = Location.X;
			locationY = Location.Y;
			height = Height;
			width = Width;
		}

		public void CloseDataRefresh()
		{
			elementBrowser.RefreshConfiguration();
			if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
			{
				// Add Sort by parameter Enable
				FormMultiConfigurationController.SetSortFilter();
			}
		}

		public DialogResult ShowDialog(
			List<Document> allDocuments,
			List<ElementInfoCS> elements,
			HashSet<ElementInfoCS> selectedElements,
			string categorySelectedParametersXmlFile,
			ElementInfoControler controller)
		{
			Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
			Progress.ProgressMargue();

			if (controller == null)
			{
				// Without a controller, a new one is keyed by "groupingap_" followed by the
				// parameter XML file name, for example "groupingap_walls.xml".
				elementBrowser.controler = new ElementInfoControlerModify2(
					"groupingap_" + categorySelectedParametersXmlFile,
					categorySelectedParametersXmlFile,
					null);
			}
			else
			{
				elementBrowser.controler = controller;
			}

			if (!elementBrowser.Init(_uiApp, allDocuments, elements, selectedElements))
			{
				// If Init returns false, the dialog is never shown.
				if (Progress.IsShown)
				{
					Progress.Hide();
				}
				return DialogResult.Cancel;
			}

			#region Ext: Main procedure
			// Only controllers that implement IModifyElementsController2 get the browser handed to
			// them by ref.
			var iModifyControlerModify2 = elementBrowser.controler as IModifyElementsController2;
			if (iModifyControlerModify2 != null)
			{
				ElementBrowserModify2 modifyControler2 = this.elementBrowser;
				iModifyControlerModify2.InitController(ref modifyControler2);
			}

			if (FormMultiConfigurationController != null)
			{
				ElementBrowserModify2 elementsBrowserBase = this.elementBrowser;

				if (elementsBrowserBase != null)
				{
					// because we want enable calculate formulas chackbox.
					FormMultiConfigurationController.ForceDisableCalculateFormulasRefreshCheckBox = true;
					FormMultiConfigurationController.InitController(ref elementsBrowserBase, true);
				}
			}
			try
			{
				if (FormMultiConfigurationController != null)
				{
					if (FormMultiConfigurationController._checkBoxUpdateParametersByFormulas != null)
					{
						// Widens the form by the checkbox width, so the extra control fits without
						// shrinking the grid.
						this.Width = this.Width + FormMultiConfigurationController._checkBoxUpdateParametersByFormulas.Width;
					}
				}
			}
			catch
			{ }

			if (Progress.IsShown)
			{
				Progress.Hide();
			}

			if (CheckForScheduleColumns && elementBrowser.SelectedCategories != null)
			{
				if(FormMultiConfigurationController != null)
				{
					// The colour controller reports checkbox changes to
					// OnSchedulableFieldColorCheckBoxChanged. Calling OnCheckChanged with nulls
					// right away applies its initial state before the form is shown.
					var schedulableFieldColorController = new SchedulableFieldColorController(OnSchedulableFieldColorCheckBoxChanged);
					FormMultiConfigurationController._refreshControls = schedulableFieldColorController.RefreshControls;
					FormMultiConfigurationController.RefreshCustomControls();
					schedulableFieldColorController.OnCheckChanged(null, null);
					this.Width = this.Width + schedulableFieldColorController.GetWidth();
				}
				// With several categories, schedulable fields are fetched for InvalidElementId.
				// With exactly one, they use that category's Id. An empty but non-null set reaches
				// First(), which throws outside any catch.
				if (elementBrowser.SelectedCategories.Count > 1)
				{
					elementBrowser._schedulableFields = ScheduleManager.GetCategorySchedulableFields(_uiApp.ActiveUIDocument.Document, ElementId.InvalidElementId);
				}
				else
				{
					elementBrowser._schedulableFields = ScheduleManager.GetCategorySchedulableFields(_uiApp.ActiveUIDocument.Document, elementBrowser.SelectedCategories.First().Id);
				}
			}
			return ShowDialog();
			#endregion
		}

		public void OnSchedulableFieldColorCheckBoxChanged(bool isChecked)
		{
			try
			{
				try
				{
					// Removing first keeps at most one subscription, because removing a delegate
					// that is not attached does nothing. Toggling on twice therefore still formats
					// each cell once.
					elementBrowser.bidBrowser.DataGridView.CellFormatting -= new DataGridViewCellFormattingEventHandler(elementBrowser.DataGridView_CellFormatting);
				}
				catch
				{ }
				if (isChecked)
				{
					this.elementBrowser.bidBrowser.DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(this.elementBrowser.DataGridView_CellFormatting);
				}
				else
				{
					try
					{
						elementBrowser.bidBrowser.DataGridView.CellFormatting -= new DataGridViewCellFormattingEventHandler(this.elementBrowser.DataGridView_CellFormatting);
					}
					catch
					{ }
				}
				// Forces a repaint so that the colouring appears or disappears at once.
				elementBrowser.bidBrowser.DataGridView.Refresh();
			}
			catch
			{ }
		}

		/// <summary>
		/// Undefined is the value until the user acts. AdjustView is set by its button, and
		/// RefreshData is not set anywhere in this form.
		/// </summary>
		public enum ExitCodes
		{
			Undefined = 0,
			RefreshData = 1,
			AdjustView = 2
		}
	}
}
