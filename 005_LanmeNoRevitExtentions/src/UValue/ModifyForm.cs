/*
 * Shows a modal dialog that wraps an element browser grid. It highlights every row whose category,
 * family and type match an entry read from the model, and restores the window's last position and
 * size within the process. The caller builds the form with the five-argument constructor, then
 * calls the ShowDialog overload. That overload fills the browser and only shows the form if
 * filling succeeds. On load, the form reads the model's category, family and type entries and
 * colors the grid. It colors the grid again after each sort or data source change. OK and Cancel
 * set the result returned to the caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.UValue.ElementBrowserInh;
using LanmeNo.Revit.Extentions.UValue.Utils;
using ElementCategoryFamilyType = LanmeNo.Revit.Extentions.UValue.Utils.ElementCategoryFamilyType;

namespace LanmeNo.Revit.Extentions.UValue {
  public partial class ModifyForm : Form, IF1Help
  {
    private UIApplication _uiApp;
    private Document _document;
    private UIDocument _uidoc;
    private ToolStripMenuItem commandCalculateUValue;
    private ToolStripMenuItem commandConfigureUValue;

    // List of selected elements in grid
    private List<Element> _selectedElementsInGrid;
    // List of environments with categories, families and types
    private List<ElementCategoryFamilyType> _modelElements;
    // List of document environments
    private List<Document> _allDocuments;
    /// <summary>
    /// Must be set before InitializeComponent runs, because the designer passes it to the
    /// ElementBrowserCalculateUVALUEInh constructor.
    /// </summary>
    private string _selectedParameterFileName;


    /// <summary>
    /// Localizes the control texts after the controls exist. Any failure while localizing the OK
    /// and Cancel captions is swallowed, so the designer's default captions stay.
    /// </summary>
    public ModifyForm(string selectedParameterFileName) {
      _selectedParameterFileName = selectedParameterFileName;
      InitializeComponent();
      Ac.Mui.Localization.SetControlsText(this);
      Ac.Mui.Localization.SetControlText(elementBrowser2.bidBrowser);

      try {
        buttonOk.Text = Ac.Mui.Localization.GetString("buttonOK");
        buttonCancel.Text = Ac.Mui.Localization.GetString("buttonCancel");
      } catch {
      }
    }

    /// <summary>
    /// Chains to the file-name constructor first, so the controls are already built when the
    /// application and document fields are stored.
    /// </summary>
    public ModifyForm(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string selectedParameterFileName) : this(selectedParameterFileName) {
      _allDocuments = allDocuments;
      _uiApp = uiApp;
      // The document comes from the active UI document, so an active document must exist when the
      // form is built.
      _document = uiApp.ActiveUIDocument.Document;
      _uidoc = new UIDocument(_document);
    }

    /// <summary>
    /// Hides Form.ShowDialog. If the browser's Init returns false, the form is never shown and
    /// Cancel is returned, so callers treat a failed fill as a cancel.
    /// </summary>
    public new DialogResult ShowDialog(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, UValueElementInfoControler valueElementInfoControler, BuiltInCategory predefinedCategoty = BuiltInCategory.INVALID, bool sortTreeView = false, bool enabledElements = false) {
      var command = new SelectCategoryInh(uiApp, null);
      // enabledElements gives the browser its element panel (select/show the rows' elements in the model).
      if (!elementBrowser2.Init(uiApp, allDocuments, elements, selectedElements, command, valueElementInfoControler, enabledElements, true, sortTreeView))
        return DialogResult.Cancel;

      return base.ShowDialog();
    }

    /// <summary>
    /// Hide the Export-To-Excel and Configure-Grouping buttons.
    /// </summary>
    public void HideExportoExcelButton() {
      // Exceptions are ignored, so a browser without these buttons does not stop the dialog.
      try {
        elementBrowser2.bidBrowser.buttonExportToExcel.Visible = false;
        elementBrowser2.bidBrowser.buttonConfigureGrouping.Visible = false;
      } catch {
      }
    }

    /// <summary>
    /// The saved position is applied before the form appears. The model entries are loaded before
    /// the first SetColors call, because SetColors does nothing while that list is null or empty.
    /// </summary>
    private void ModifyForm_Load(object sender, EventArgs e) {
      Text += elementBrowser2.CategoryName;
      SetPosition();
      try {
        elementBrowser2.bidBrowser.btGeneric1.Visible = false;
        elementBrowser2.bidBrowser.btGeneric1.Enabled = false;
      } catch {
      }

      // Row colors are rewritten after every sort or data source change, so the highlight follows
      // rows that were reordered or replaced.
      elementBrowser2.bidBrowser.dataGridView.Sorted += dataGridView_Sorted;
      elementBrowser2.bidBrowser.dataGridView.DataSourceChanged += dataGridView_DataSourceChanged;

      _modelElements = ElementGetter.GetAllModelCategoriesFamiliesAndTypes(_uiApp);
      SetColors();
    }

    /// <summary>
    /// Returns the index of the first separator. It returns 0 both when item 0 is a separator and
    /// when there is no separator.
    /// </summary>
    internal int GetFirstMenuSeparatorIndex(ToolStripItemCollection toolStripItemCollection) {
      for (var i = 0; i < toolStripItemCollection.Count; i++) {
        if (toolStripItemCollection[i] is ToolStripSeparator)
          return i;
      }
      return 0;
    }

    // Helper function for DataSourceChanged event, for rows was removed
    private void dataGridView_DataSourceChanged(object sender, EventArgs e) {
      SetColors();
    }

    // Helper function for Sorted event, for when grid is sorted
    private void dataGridView_Sorted(object sender, EventArgs e) {
      SetColors();
    }

    /// <summary>
    /// Setting DialogResult before Close makes ShowDialog return OK to the caller.
    /// </summary>
    private void buttonOk_Click(object sender, EventArgs e) {
      DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonClose_Click(object sender, EventArgs e) {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Эта процедура заново инициализирует браузер элементами таблицы и оставляет только строки, которые видны в гриде
    /// </summary>
    private void FilterData() {
      var selectedElements = new HashSet<ElementInfoCS>();
      foreach (DataGridViewRow rowView in elementBrowser2.BidBrowser.DataGridView.Rows) {
        var g = rowView.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
        selectedElements.Add(g);
      }
      var unitems = new List<ElementInfoCS>();
      for (var i = 0; i < elementBrowser2.BidBrowser.DataTable.Rows.Count; i++) {
        var elementInfoRow = elementBrowser2.BidBrowser.DataTable.Rows[i]["ZALTEZAElementHid"] as ElementInfoCS;
        unitems.Add(elementInfoRow);
      }
      elementBrowser2.Init(_uiApp, _allDocuments, unitems, selectedElements);

      elementBrowser2.BidBrowser.FilterRows(o => selectedElements.Contains((ElementInfoCS)((DataRow)o)["ZALTEZAElementHid"]));
    }

    /// <summary>
    /// Позиция формы, сохраняемая при ее закрытии
    /// </summary>
    private static int locationX;
    /// <summary>
    /// Paired with locationX and only read when locationX is non-zero.
    /// </summary>
    private static int locationY;

    /// <summary>
    /// Высота формы, сохраняемая при ее закрытии
    /// </summary>
    private static int formHeight;

    /// <summary>
    /// Ширина формы, сохраняемая при ее закрытии
    /// </summary>
    private static int formWidth;

    /// <summary>
    /// The values go into static fields, so the next instance opened in the same process reuses
    /// them.
    /// </summary>
    private void ModifyForm_FormClosing(object sender, EventArgs e) {
      locationX = Location.X;
      locationY = Location.Y;
      formHeight = Height;
      formWidth = Width;
    }

    /// <summary>
    /// Это событие происходит, когда форму загружают, восстанавливается ее прошлая позиция, высота и ширина. Если это первый раз, когда появляется  форма
    /// она появляется в точке (100, 100)
    /// </summary>
    private void SetPosition() {
      // A zero X counts as never saved. A window closed at X equal to 0 is treated like a first
      // opening, and only the location is set.
      if (locationX != 0) {
        Location = new System.Drawing.Point(locationX, locationY);
        Size = new System.Drawing.Size(formWidth, formHeight);
      } else
        Location = new System.Drawing.Point(100, 100);
    }

    /// <summary>
    /// When the user requests help, we show the help.
    /// </summary>
    public void OpenHelp(object sender, HelpEventArgs hlpevent) {
      // Runs on HelpRequested, which the designer wires, so pressing F1 opens the add-in's help.
      ConfigAppDomain.ShowHelp();
    }

    private void SetColors() {
      // Returns early when there are no model entries, when the grid is not yet built, or when the
      // grid has no rows.
      if (_modelElements == null || _modelElements.Count <= 0 || elementBrowser2?.bidBrowser?.dataGridView == null || elementBrowser2.bidBrowser.dataGridView.Rows.Count <= 0)
        return;

      foreach (DataGridViewRow rowView in elementBrowser2.bidBrowser.DataGridView.Rows) {
        if (elementBrowser2.bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid")) {
          var inList = false;
          // Rows whose hidden cell does not hold an ElementInfoCS, or that lack a category, family
          // or type, are never highlighted.
          if (rowView.Cells["ZALTEZAElementHid"].Value is ElementInfoCS) {

            var item = (ElementInfoCS)rowView.Cells["ZALTEZAElementHid"].Value;

            // verifica se um elemento do grid está dentro da lista de elementos do ambiente
            if (item != null && !string.IsNullOrEmpty(item.Category) && !string.IsNullOrEmpty(item.Family) && !string.IsNullOrEmpty(item.Type)) {
              for (var i = 0; i < _modelElements.Count; i++) {
                if (_modelElements[i] == null) continue;
                // The comparison ignores case. For example, Walls, Basic Wall and Generic match a
                // model entry of walls, basic wall and generic. The loop keeps scanning after a
                // match, but a match alone decides the result.
                if (item.Category.ToLower().Equals(_modelElements[i].elementCategory.ToLower()) &&
                   item.Family.ToLower().Equals(_modelElements[i].familyName.ToLower()) &&
                   item.Type.ToLower().Equals(_modelElements[i].familyType.ToLower()))
                  inList = true;
              }
            }
          }
          // Only matching rows get a color. Rows that do not match keep whatever style they
          // already had.
          if (inList) {
            foreach (DataGridViewCell cell in rowView.Cells)
              if (!elementBrowser2.bidBrowser.GroupFields.Contains(cell.OwningColumn.Name)) {
                // Grouping columns are skipped, so only the data cells of a matching row get the
                // fixed background color.
                cell.Style.BackColor = System.Drawing.Color.FromArgb(255, 220, 231, 163);
              }
          }
        }
      }
    }
  }
}
