/*
 * Hosts a BidBrowser grid that lists Revit elements as rows of parameter values, and each row
 * carries its Element in the ZALTEZAElementHid column. Init must run before the control is used. It
 * loads the saved column list from an XML file in application data, writing a default Mark-only
 * list when nothing loads, then appends the service columns and hooks the grid, tree and
 * context-menu events. Copy records cell references plus the top-left corner of the selection so
 * that Paste can replay them at an offset. Calculate Value sends every column's values to a dialog
 * and writes the results back into one selected column.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.Global;
using LanmeNo.Repository;
using LanmeNo.ElementUtils;
using Ac.Mui;
using LanmeNo.BimCore;
using LanmeNo.ElementExtentions;
using Autodesk.Revit.UI;
using System.Globalization;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB.Architecture;
using System.Collections;
using LanmeNo.Revit.UnitUtilities;
using ComboBox = System.Windows.Forms.ComboBox;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using LanmeNo.Revit.Extentions.CalculateValue;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Common;
using LanmeNo.Revit.Extentions.Common.Forms;
using Control = System.Windows.Forms.Control;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
   /// <summary>
   ///   Базовый класс для создания компактного диспетчера элементов Revit. Сами элементы не выводятся в списке,
   ///   только их данные об их параметрах.
   /// </summary>
   public partial class ElementBrowserCompact : UserControl
   {
      
      /// <summary>
      /// Elements whose rows survive the next tree selection. bidBrowser_TreeAfterSelect filters by
      /// this set once and then clears it, and SetSelectedElements refills it from the grid rows.
      /// </summary>
      public HashSet<Element> selectedElements = new HashSet<Element>();    // типыэлементов, выбранные в дереве
      /// <summary>
      /// Passed, together with commonParameters, to the column chooser dialog in
      /// GenericButton_Click. This class only reads it and returns it from GetAllParameters.
      /// </summary>
      public Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
      /// <summary>
      /// Each time the grid's data source changes, every column named here is hidden and every
      /// other column is shown.
      /// </summary>
      public HashSet<string> hiddenColumns = new HashSet<string>();
      public Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>();
      /// <summary>
      /// Set by the context menu's Opening handler, only when every element behind the selected
      /// rows is structural framing.
      /// </summary>
      private HashSet<Element> selectedElementsForDefineConnection { get; set; }
      public DataTable _dataTable = null;
      /// <summary>
      /// Names of the columns to show. Init fills it from the saved ParameterInfo list, and
      /// AddSpecialColumns then extends it with the two service columns.
      /// </summary>
      public List<string> selectedParameters = new List<string>();
      public BidBrowserElementManagerCompact _bem = null;
      protected List<Document> _allDocuments = null;
      protected List<Element> _allElements = null;
      protected List<Category> _selectedCategories = null;
      /// <summary>
      /// Cached copy of the saved column list. GenericButton_Click sets it to null, and
      /// SetGridMultiLanguage reloads it lazily to get header captions.
      /// </summary>
      protected List<ParameterInfo> _selectedParametersInfoList = null;
      /// <summary>
      /// When this is null or empty, save and load both use the shared file SelectedParameters.xml.
      /// </summary>
      private string _specifiedParametersFileName = null;
      public UIApplication uiApp;
      public bool AddBidGoupingParameters = true;
      public ElementInfoControler controler = null;
      protected bool ConfigureGroupingOK = false;
      protected ToolStripMenuItem miCalculateValue;
      protected ToolStripMenuItem miCopy;
      protected ToolStripMenuItem miDefineConnections;
      protected ToolStripMenuItem miPaste;
      private ToolStripMenuItem miCreateBluePrint;
      /// <summary>
      /// minRowIndex and minColumnIndex hold the top-left corner of the last copied selection, and
      /// cells holds the copied cells themselves. While cells is null nothing can be pasted, and a
      /// data source change sets it back to null.
      /// </summary>
      private int minRowIndex;
      private int minColumnIndex;
      private List<DataGridViewCell> cells = null;
      /// <summary>
      /// Snapshot of the grid's elements taken before reconfiguring. It is used afterwards to
      /// restore the same row filter.
      /// </summary>
      private HashSet<Element> selectedElementsFromCurrentGridView = null;

      public BidBrowser BidBrowser
      {
         get { return bidBrowser; }
      }
      public ElementBrowserCompact()
      {
         InitializeComponent();
         if (!DesignMode)
         {
            Localization.SetControlsText(this);
         }
      }

      /// <summary>
      /// Call once after construction. Each call adds the button, grid and menu handlers again and
      /// appends another set of menu items. The file name decides where the column choice is
      /// persisted.
      /// </summary>
      public virtual void Init(string specifiedParametersFileName)
      {
         _specifiedParametersFileName = specifiedParametersFileName;
         if (controler == null)
         {
            controler = new ElementInfoControler();
         }
         bidBrowser.GenericButton.Visible = true;
         bidBrowser.GenericButton.Text = Localization.GetString("globalCaptionSelectParameters");
         bidBrowser.GenericButton.Click += new EventHandler(GenericButton_Click);
         // The try/catch makes the second button optional: any failure while reaching it leaves
         // only the parameter button wired.
         try
         {
            if (bidBrowser.GenericButton1 != null)
            {
               bidBrowser.GenericButton1.Visible = true;
               bidBrowser.GenericButton1.Text = Localization.GetString("globalCaptionSelectCategories");
               bidBrowser.GenericButton1.Click += new EventHandler(GenericButton1_Click);
            }
         }
         catch
         { }
         bidBrowser.BeforeConfigure += new EventHandler(bidBrowser_BeforeConfigure);
         bidBrowser.AfterConfigure += new EventHandler(bidBrowser_AfterConfigure);

         // When nothing loads, the default list is saved at once, so the next load reads it back
         // instead of rebuilding it.
         _selectedParametersInfoList = LoadSelectedParameters();
         if (_selectedParametersInfoList != null)
         {
            selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
         }
         else
         {
            _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
            SaveSelectedParameters(_selectedParametersInfoList);
            selectedParameters = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
         }
         ((ToolStrip)bidBrowser.GridContextMenu).Items["menuItemChangeValue"].Text = Localization.GetString("menuItemChangeSelectedParameters");
         ((ToolStrip)bidBrowser.GridContextMenu).Items["menuItemDeleteRows"].Visible = false;

         // Runs after selectedParameters is built, so ZALTEZAElementHid and ZALTEZAElementHIDParameters
         // are always present whatever columns the user chose.
         AddSpecialColumns();
         bidBrowser.DataSourceChanged += new EventHandler(DataGridView_DataSourceChanged);
         bidBrowser.TreeAfterSelect += new EventHandler(bidBrowser_TreeAfterSelect);
         bidBrowser.RowDeleted += new DataRowChangeEventHandler(bidBrowser_RowDeleted);

         bidBrowser.DataGridView.CellValueChanged += new DataGridViewCellEventHandler(DataGridView_CellValueChanged);
         bidBrowser.DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(DataGridView_CellFormatting);
         // CellBeginEdit cancels every edit. Cell values therefore change only through Paste and
         // Calculate Value, which set Value directly.
         bidBrowser.DataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(DataGridView_CellBeginEdit);
         miCopy = new ToolStripMenuItem();
         miCopy.Name = "miCopy";
         miCopy.Size = new System.Drawing.Size(203, 22);
         miCopy.Text = "Copy";
         miCopy.Click += new EventHandler(miCopy_Click);
         miCopy.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
         ((ToolStrip)bidBrowser.GridContextMenu).Items.Add(miCopy);

         miCalculateValue = new ToolStripMenuItem();
         miCalculateValue.Name = "miCalculateValue";
         miCalculateValue.Tag = "miCalculateValue";
         miCalculateValue.Size = new System.Drawing.Size(203, 22);
         miCalculateValue.Text = Localization.GetString("menuItemCalculateValue");
         ((ToolStrip)bidBrowser.GridContextMenu).Items.Add(miCalculateValue);
         miCalculateValue.Click += new EventHandler(miCalculateValue_Click);

         miPaste = new ToolStripMenuItem();
         miPaste.Name = "miPaste";
         miPaste.Size = new System.Drawing.Size(203, 22);
         miPaste.Text = Localization.GetString("menuItemPaste");
         miPaste.Click += new EventHandler(miPaste_Click);
         miPaste.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
         ((ToolStrip)bidBrowser.GridContextMenu).Items.Add(miPaste);

         ((ToolStripDropDown)bidBrowser.GridContextMenu).Opening += new System.ComponentModel.CancelEventHandler(GridContextMenu_Opening);
      }

      /// <summary>
      /// если в выбранных элементах есть ебавшие категории, миДибайнконнекшнс становится неактивным
      /// </summary>
      /// <param name="selectedElements"></param>
      /// <returns> возвращает активность миДибайнконнектшнс</returns>
      private bool ManageDefineConnectionActivation(HashSet<Element> selectedElements)
      {
         // On the first element whose category is not structural framing, the method hides the
         // menu item and returns false. An empty set returns true. While miDefineConnections is
         // null the condition can never hold, so the method also returns true.
         for (int i = 0; i < selectedElements.Count; i++)
         {
            if (selectedElements.ElementAt(i).Category.Id.IntOrLong() != (int)BuiltInCategory.OST_StructuralFraming 
                        && miDefineConnections != null) 
            {
               miDefineConnections.Visible = false;
               return false;
            }
         }

         return true;
      }
      /// <summary>
      /// Pre-selects the rows of a FormShowData grid whose CategoryElement matches a remembered
      /// category by name and deselects the rest. Rows without a Category keep their state, and
      /// nothing happens when no categories are remembered.
      /// </summary>
      protected virtual void FormShowData_FormAfterShown(object sender, EventArgs e)
      {
         if (_selectedCategories != null && _selectedCategories.Count > 0)
         {
            FormShowData form = sender as FormShowData;
            if (form != null)
            {
               foreach (DataGridViewRow row in form.dataGrid.Rows)
               {
                  Category rowCategory = row.Cells["CategoryElement"].Value as Category;
                  if (rowCategory != null)
                  {
                     bool isSelected = false;
                     foreach (Category category in _selectedCategories)
                     {
                        if (category.Name == rowCategory.Name)
                        {
                           isSelected = true;
                           break;
                        }
                     }
                     if (isSelected)
                     {
                        row.Selected = true;
                     }
                     else
                     {
                        row.Selected = false;
                     }
                  }
               }
               form.Width = 300;
            }
         }
      }
      /// <summary>
      /// Reapplies the filter captured by bidBrowser_BeforeConfigure, so reconfiguring keeps the
      /// same elements in view. With an empty snapshot no filter is applied.
      /// </summary>
      protected virtual void bidBrowser_AfterConfigure(object sender, EventArgs e)
      {
         if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
         {
            bidBrowser.FilterRows(
                    delegate (object a)
                    {
                       // Rows are matched by the Element object stored in the hidden ZALTEZAElementHid
                       // column.
                       Element currentDataRowElement = (Element)((DataRow)a)["ZALTEZAElementHid"];
                       return selectedElementsFromCurrentGridView.Contains(currentDataRowElement);
                    });
         }
      }
      private void bidBrowser_BeforeConfigure(object sender, EventArgs e)
      {
         selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
      }

      /// <summary>
      /// меню открытия контекстного меню таблицы
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      protected virtual void GridContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
      {
         //---создать миДефайнКоннекшн объекты, если выбраны ихние категории
         if (miDefineConnections != null)
         {
            var selectedElements = GetSelectedElementInfoCSs();
            if (ManageDefineConnectionActivation(selectedElements))
            {
               selectedElementsForDefineConnection = selectedElements;
            }
         }

         // Paste needs exactly one target cell, which acts as the top-left anchor, and an earlier
         // Copy.
         if (bidBrowser.DataGridView.SelectedCells.Count != 1 || cells == null)
         {
            miPaste.Enabled = false;
         }
         else
         {
            miPaste.Enabled = true;
         }

         // Calculate Value is offered only when every selected cell is editable and all of them
         // lie in the first cell's column, and it stays disabled when nothing is selected.
         // Example: two editable cells in column 3 enable it, while cells in columns 3 and 4
         // disable it.
         bool bActivateCalculateValue = bidBrowser.DataGridView.SelectedCells.Count > 0;
         int currentColIndex = bActivateCalculateValue ? bidBrowser.DataGridView.SelectedCells[0].ColumnIndex : -1;
         foreach (DataGridViewCell cell in bidBrowser.DataGridView.SelectedCells)
         {
            if (cell.ReadOnly || currentColIndex != cell.ColumnIndex)
            {
               bActivateCalculateValue = false;
               break;
            }
         }

         if (!bActivateCalculateValue)
         {
            miCalculateValue.Enabled = false;
         }
         else
         {
            miCalculateValue.Enabled = true;
         }

      }

      private void miPaste_Click(object sender, EventArgs e)
      {
         if (bidBrowser.DataGridView.SelectedCells.Count == 1 && cells != null)
         {
            DataGridViewCell destCell = bidBrowser.DataGridView.SelectedCells[0];
            Dictionary<DataGridViewCell, object> copiedValues = cells.ToDictionary(c => c, c => c.Value);
            foreach (DataGridViewCell cell in cells)
            {
               // Each copied cell keeps its offset from the copied top-left corner. Example:
               // copied cells at (row 2, col 5) and (row 3, col 6) give a minimum of (2,5).
               // Pasting at (10,1) then writes them to (10,1) and (11,2).
               int newColIndex = destCell.ColumnIndex + cell.ColumnIndex - minColumnIndex;
               int newRowIndex = destCell.RowIndex + cell.RowIndex - minRowIndex;
               // Targets outside the grid are skipped and read-only targets are left unchanged, so
               // a paste can be partial.
               if (newColIndex >= 0 && newColIndex < bidBrowser.DataGridView.ColumnCount &&
                  newRowIndex < bidBrowser.DataGridView.RowCount && newRowIndex >= 0)
               {
                  DataGridViewCell destCellDiagram = bidBrowser.DataGridView.Rows[newRowIndex].Cells[newColIndex];
                  if (!destCellDiagram.ReadOnly)
                  {
                     // The value is read from the copied cell as it was when the paste began, not
                     // as it was at Copy time, because Copy stored only cell references.
                     destCellDiagram.Value = copiedValues[cell];
                  }
               }
            }
         }
      }

      private void miCopy_Click(object sender, EventArgs e)
      {
         // Int32.MaxValue seeds the minimum search. With an empty selection the minimums keep that
         // value and cells stays empty, so a later Paste writes nothing.
         cells = new List<DataGridViewCell>();
         minRowIndex = Int32.MaxValue;
         minColumnIndex = Int32.MaxValue;
         foreach (DataGridViewCell cell in bidBrowser.DataGridView.SelectedCells)
         {
            if (cell.ColumnIndex < minColumnIndex)
               minColumnIndex = cell.ColumnIndex;
            if (cell.RowIndex < minRowIndex)
               minRowIndex = cell.RowIndex;
            cells.Add(cell);
         }
      }
      /// <summary>
      /// Empty hook for the categories button, which derived classes can override.
      /// </summary>
      protected virtual void GenericButton1_Click(object sender, EventArgs e)
      {
      }
      /// <summary>
      /// Opens the column chooser with the saved list. On OK it saves the new choice and closes the
      /// host form with ExitCode Continue. The host form must be a
      /// FormModifyElementsGroupingByParametersCompact. Setting _selectedParametersInfoList to null
      /// makes SetGridMultiLanguage reload the saved list next time.
      /// </summary>
      protected virtual void GenericButton_Click(object sender, System.EventArgs e)
      {
         _selectedParametersInfoList = null;
         GetCurrentGridViewRows();
         using SelectElementsForm selectElementsForm = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
         selectElementsForm.ShowDialog();
         if (selectElementsForm.DialogResult == DialogResult.OK)
         {
            SaveSelectedParameters(selectElementsForm.SelectedParameters);
            FormModifyElementsGroupingByParametersCompact formShowData = FindForm() as FormModifyElementsGroupingByParametersCompact;
            formShowData.ExitCode = FormExitCodes.Continue;
            formShowData.Close();
         }//if (selectElementsForm.DialogResult == DialogResult.OK)
      }
      /// <summary>
      /// Acts only on the first tree selection. It keeps the rows whose element is in
      /// selectedElements, then unsubscribes itself and empties the set. The removal works because
      /// delegates built from the same method and target compare equal.
      /// </summary>
      protected virtual void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
      {
         bidBrowser.FilterRows(
                 delegate (object a)
                 {
                    Element currentDataRowElement = (Element)((DataRow)a)["ZALTEZAElementHid"];
                    return selectedElements.Contains(currentDataRowElement);
                 });
         bidBrowser.TreeAfterSelect -= new System.EventHandler(bidBrowser_TreeAfterSelect);
         selectedElements.Clear();
      }
      private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
      {
         e.Cancel = true;
      }

      public virtual void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
      {
      
      }

      /// <summary>
      /// Removing a DataTable row deletes its element from the active document. The row must hold
      /// an Element in ZALTEZAElementHid, and uiApp must be set.
      /// </summary>
      private void bidBrowser_RowDeleted(object sender, DataRowChangeEventArgs e)
      {
         Element type = (Element)e.Row["ZALTEZAElementHid"];
         DocumentUtils.DeleteElement(uiApp.ActiveUIDocument.Document, type);
      }

      private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
      {
         DataGridViewRow gridRow = null;
         // An index outside the rows, such as -1 for a header, throws inside the indexer; the
         // exception is caught and the handler returns.
         try
         {
            gridRow = bidBrowser.DataGridView.Rows[e.RowIndex];
         }
         catch { }
         if (gridRow == null)
            return;
         Element element = (Element)gridRow.Cells["ZALTEZAElementHid"].Value;
      }

      /// <summary>
      /// переименовывает разделы для перевода
      /// </summary>
      protected virtual void DataGridView_DataSourceChanged(object sender, EventArgs e)
      {
         // A new data source makes the copied cell references stale, so Paste stays disabled until
         // the next Copy.
         cells = null;

         foreach (DataGridViewColumn column in ((DataGridView)sender).Columns)
         {
            column.Visible = !hiddenColumns.Contains(column.Name);
         }

         SetGridMultiLanguage();
      }

      /// <summary>
      /// Builds one value list per column from all distinct selected rows, leaving out the new row,
      /// and passes those lists with the column names to the CalculateValue dialog. On OK, result i
      /// goes into the i-th selected cell of the target column.
      /// </summary>
      private void miCalculateValue_Click(object sender, EventArgs e)
      {
         IEnumerable<DataGridViewRow> selectedRows = bidBrowser.DataGridView.SelectedCells.Cast<DataGridViewCell>().Where(c => !c.OwningRow.IsNewRow).Select(c => c.OwningRow).Distinct();
         IEnumerable<KeyValuePair<string, object>> cols = bidBrowser.DataGridView.Columns.Cast<DataGridViewColumn>().Select(col => new KeyValuePair<string, object>(col.Name, new object()));
         List<List<object>> valuesList = new List<List<object>>();
         List<DataGridViewCell> selectedCells = new List<DataGridViewCell>();
         int selectedColIndex = -1;
         foreach (DataGridViewColumn col in bidBrowser.DataGridView.Columns)
         {
            List<object> valuesColumnList = new List<object>();
            foreach (DataGridViewRow row in selectedRows)
            {
               // Columns are scanned left to right, so the first column that holds any selected
               // cell becomes the target. The menu's Opening handler already enables this item
               // only for a single column.
               if (selectedColIndex == -1 && row.Cells[col.Index].Selected)
               {
                  selectedColIndex = col.Index;
               }
               if (selectedColIndex == col.Index)
               {
                  if (row.Cells[col.Index].Selected)
                  {
                     selectedCells.Add(row.Cells[col.Index]);
                  }
               }
               if (!row.IsNewRow)
               {
                  if (row.Cells[col.Index].Value != null)
                  {
                     double val = 0;
                     string value = row.Cells[col.Index].Value.ToString();
                     // When the group separator is a comma, commas are removed before parsing.
                     // Example: "1,250.5" becomes "1250.5" and parses to 1250.5.
                     if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator == ",")
                     {
                        value = value.Replace(",", "");
                     }


                     if (double.TryParse(value, out val))
                     {
                        valuesColumnList.Add(val);
                     }
                     else
                     {
                        // Text that does not parse is wrapped in double quotes, so abc becomes
                        // "abc". Null cells count as 0.
                        valuesColumnList.Add("\"" + value + "\"");
                     }
                  }
                  else
                  {
                     valuesColumnList.Add(0);
                  }
               }
            }
            valuesList.Add(valuesColumnList);
         }
         var newCalculateValueForm = new CalculateValue.CalculateValue(cols, valuesList, StorageType.Double);
         if (newCalculateValueForm.ShowDialog() == DialogResult.OK)
         {
            // Results are matched to selectedCells by position, so the dialog must return at least
            // one value per selected cell, in the order the rows were gathered.
            var ret = newCalculateValueForm.SelectedCalculatedValues;
            for (int i = 0; i < selectedCells.Count; i++)
            {
               selectedCells[i].Value = ret[i];
            }
         }
      }

      /// <summary>
      /// Ignores the argument and returns a new list that holds only the Mark parameter. Init saves
      /// this list when no saved column choice loads.
      /// </summary>
      public virtual List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
      {
         list = new List<ParameterInfo>();
         list.Add(ParameterInfo.GetMarkParameterInfo());
         return list;
      }

      /// <summary>
      /// Holds the same elements as GetSelectedElementInfoCSs, copied into a list in the set's
      /// enumeration order.
      /// </summary>
      public List<Element> GetSelectedElementInfoCSList()
      {
         HashSet<Element> elementSet = GetSelectedElementInfoCSs();
         List<Element> elements = new List<Element>();
         foreach (Element element in elementSet)
         {
            elements.Add(element);
         }
         return elements;
      }

      public List<DataGridViewColumn> GetSelectedColumns()
      {
         List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
         // A column appears once, however many of its cells are selected.
         foreach (DataGridViewColumn column in bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct())
         {
            columns.Add(column);
         }
         return columns;
      }

      public List<DataGridViewRow> GetSelectedRows()
      {
         return bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
      }

      /// <summary>
      /// Collects the distinct elements behind rows that have any selected cell. Rows whose
      /// ZALTEZAElementHid value is DBNull are skipped, and the result is empty when the grid has no
      /// such column.
      /// </summary>
      protected HashSet<Element> GetSelectedElementInfoCSs()
      {
         var rows = bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
         HashSet<Element> elements = new HashSet<Element>();
         foreach (DataGridViewRow row in rows)
         {
            if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid")
                && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
            {
               Element type = (Element)row.Cells["ZALTEZAElementHid"].Value;
               elements.Add(type);
            }
         }
         return elements;
      }

      /// <summary>
      /// выдает список ячеек из таблицы
      /// </summary>
      /// <returns></returns>
      public HashSet<Element> GetCurrentGridViewRows()
      {
         // Works like GetSelectedElementInfoCSs but over every grid row.
         // bidBrowser_BeforeConfigure uses it to snapshot the grid's elements before
         // reconfiguring.
         HashSet<Element> elements = new HashSet<Element>();
         foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
         {
            if (bidBrowser.dataGridView.Columns.Contains("ZALTEZAElementHid")
                && !(row.Cells["ZALTEZAElementHid"].Value is DBNull))
            {
               Element current = (Element)row.Cells["ZALTEZAElementHid"].Value;
               elements.Add(current);
            }
            
         }
         return elements;
      }
      /// <summary>
      /// добавляет служебные колонки, которые не выбраны, но нужны
      /// </summary>
      protected void AddSpecialColumns()
      {
         // The Contains checks keep repeated calls to one entry per service column.
         if (!selectedParameters.Contains("ZALTEZAElementHid"))
         {
            selectedParameters.Add("ZALTEZAElementHid");
         }
         if (!selectedParameters.Contains("ZALTEZAElementHIDParameters"))
         {
            selectedParameters.Add("ZALTEZAElementHIDParameters");
         }
      }

      /// <summary>
      /// сохряняет выбранные параметры ку
      /// </summary>
      /// <param name="selectedParameters"></param>
      protected void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
      {
         // Save and load follow the same file-name rule, so a list saved here is what
         // LoadSelectedParameters returns later.
         if (String.IsNullOrEmpty(_specifiedParametersFileName))
         {
            AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, "SelectedParameters.xml");
         }
         else
         {
            AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, _specifiedParametersFileName);
         }
      }

      /// <summary>
      /// достает параметры из сохраненной версии
      /// </summary>
      /// <returns></returns>
      public List<ParameterInfo> LoadSelectedParameters()
      {
         if (String.IsNullOrEmpty(_specifiedParametersFileName))
         {
            return (List<ParameterInfo>)AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), "SelectedParameters.xml");
         }
         else
         {
            return (List<ParameterInfo>)AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), _specifiedParametersFileName);
         }
      }
      /// <summary>
      /// то же самое, что сохранить параметры, только статик
      /// </summary>
      public static void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string fileName)
      {
         // Writes to the given file name and ignores any instance setting.
         AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, fileName);
      }



      /// <summary>
      /// для перевода
      /// </summary>
      public void SetGridMultiLanguage()
      {
         // Header captions come from each saved parameter's mlCode. A parameter without one, or
         // whose column is absent, leaves its header unchanged.
         var dataGridView = bidBrowser.dataGridView;

         if (_selectedParametersInfoList == null)
         {
            _selectedParametersInfoList = LoadSelectedParameters();
         }
         if (_selectedParametersInfoList != null)
         {
            foreach (ParameterInfo parameterInfo in _selectedParametersInfoList)
            {
               if (!String.IsNullOrEmpty(parameterInfo.mlCode) && dataGridView.Columns.Contains(parameterInfo.Name))
               {
                  dataGridView.Columns[parameterInfo.Name].HeaderText = Localization.GetString(parameterInfo.mlCode);
               }
            }
         }
      }

      public DataTable GetDataTable()
      {
         return _dataTable;
      }

      public void SetSelectedElements()
      {
         // Rebuilds selectedElements from every grid row. A cell value that is not an Element adds
         // null, and an exception on a row, for example from a missing ZALTEZAElementHid column, is
         // swallowed for that row.
         selectedElements = new HashSet<Element>();
         foreach (DataGridViewRow row in bidBrowser.dataGridView.Rows)
         {
            try
            {
               Element t = row.Cells["ZALTEZAElementHid"].Value as Element;
               selectedElements.Add(t);
            }
            catch (Exception)
            { }
         }
      }

      public Dictionary<string, ParameterInfo> GetAllParameters()
      {
         return allParameters;
      }

      public List<Element> GetAllElements()
      {
         return _allElements;
      }

   }

}
