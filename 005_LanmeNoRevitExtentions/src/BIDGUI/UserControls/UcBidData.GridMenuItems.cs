/*
 * Handles the data grid's context-menu actions: copying cells to the clipboard, selecting a
 * column, deleting rows with their Revit elements, showing distinct values, filtering, sorting,
 * sort-mark numbering, and copying or pasting parameter values. Actions that change the Revit
 * document run through TaskExecutor.ExecuteTaskModalOrModless with ModelessDomainName. They open a
 * transaction with StartTransaction, commit with EndTransaction(false) on success and call
 * EndTransaction(true) in finally; these calls reach DocumentHolder only in modeless mode. After a
 * write, AddToSelectedAndAllParametersIfNotExist makes sure the touched parameter has a column,
 * and RefreshDataLIGHT reloads only the changed elements for the named columns. ExecuteUpdater is
 * switched off while values are written. Filtering and sorting go through FilterAndSortControl,
 * which holds the row filter and a remembered cell position.
 */
#region namespaces

using Autodesk.Revit.DB;


using LanmeNo.Common;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;


using LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using ElementFilterSelected = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected;
using LanmeNo.Revit.Extentions.BIDGUI.Forms;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses;

using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;

using Au = Autodesk.Revit.DB.ElementId;

using System.Collections.Generic;
using System.Data;
using System.Linq;
using LanmeNo.Common.Excecutors;
using System.Windows.Forms;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.Extentions.Common;
using NamedParameter = LanmeNo.BimTreeCore.TreeObjectAd<string, Autodesk.Revit.DB.Parameter>;

#endregion

namespace LanmeNo.Revit.Extentions.BIDGUI.UserControls
{
    /// <summary>
    ///  Klasa User Control BidData 
    /// kontrolka ta jest uzywana w wielu miejscach, i tak to rozkminilem:
    ///  jest uzywana w trach poziomach :
    ///    01. ucBidData
    ///        zastosowanie: 
    ///      * koordynacja
    ///      * koszty
    ///      ** sortmark
    ///      - dodawanie type comments
    ///      - analiza parametrow    
    ///      - rysowanie map sprzedazowych
    ///      - raport instalacji gazowych
    ///      - raport wentylacji
    ///      - planer nadzoru autorskiego
    ///      - instalacje als        
    ///              
    ///        kontrola:                                 BidData_Form.cs
    ///                                                  FormKoordynacja.cs                     
    ///    02. UcFromData : ucBidData
    ///        zastosowanie:
    ///        ** add lineal                             UcTestowanieSortMark.cs          
    ///                                                  
    ///    03. UcVolumeCalculator : UcFromData
    ///        zastosowanie:
    ///        - objetosci miast
    ///        - dla danych ladowanych jako tabela
    /// </summary>
    public partial class UcBidData : System.Windows.Forms.UserControl
    {
        #region Events

        /// <summary>
        /// Raised by the select-column action immediately before and after it extends the grid
        /// selection; neither is raised when no cell is selected.
        /// </summary>
        public event System.EventHandler BeforeSelectColumns;
        public event System.EventHandler AfterSelectColumns;
        public event DataRowChangeEventHandler RowDeleted;

        #endregion

        #region Tagsn-transaction

        /// <summary>
        /// the current form is a part of transaction
        /// it needs to be executed otherwheer , at the current form is 
        /// is not enough to create a transaction 
        /// it has too fail
        /// 
        /// there for the followin code 
        /// 
        ///  create tag - create onely a linked dictionary with the tag + tagleader 
        ///  set tga leader position - this diffrent methos have different transaction from the form
        ///  form has a transaction which is trying toe exceute the transcionts together - 
        /// 
        ///  
        ///  so the strategy is following
        ///  1. each of the dataform has to implement none/single/part funcionality
        /// 
        /// a. none - executes all transactions at once
        /// b. single - executes ony transaction of the form 
        /// c. pert - pull a transaction information from form and executies all of them
        /// 
        /// d. fro this porpase BidFormInfoPersisyace form has transaction 
        ///    BidData has a transaction type atribute
        ///    + onitialized by initialization of settings 66
        ///    a. this part was resolved by simply persing false value to all transction starting below
        ///    
        ///    --create tag---------
        ///     TipzeUtils.cs
        ///     public static bool ExecuteCreateSetNewArrowTag   line 365     
        ///          cancele transaction - TagSettingsInfo.cs  line 685(new TransactionInfoSingle(this.DocumentHolder)))
        ///    
        ///    -position
        ///    PinWinUtils
        ///    BidData_Form.cs - TagDataStart
        ///    TagsSettingsInfo.cs - PositionMultipleTags
        ///    
        ///    ALL OTHER TRANSACTION SHOULD BE SEQUENCED
        ///    
        ///  
        /// </summary>
        public void StartTransaction(string transactionName)
        {
            // Only a modeless control asks DocumentHolder to open a transaction; in any other mode
            // this call does nothing, so the menu tasks below can call it unconditionally.
            if (IsModeless)
            {
                this.DocumentHolder.StartTransaction(transactionName, null, null);
            }
        }
        public void EndTransaction(bool rollback, bool dispose = false)
        {
            // Mirrors StartTransaction: rollback false commits, rollback true rolls back, and
            // outside modeless mode nothing happens. The tasks below call it with false after
            // their work and again with true in finally, so the finally call runs on every path,
            // including after a successful commit.
            if (this.IsModeless)
            {
                this.DocumentHolder.CommitTransaction(rollback, dispose);
            }
        }
        public void StartSubTransaction()
        {
            // Unlike the main transaction, sub-transactions go to DocumentHolder whatever the
            // mode.
            DocumentHolder.StartSubTransaction(null);
        }
        public void EndSubTransaction(bool rollback, bool dispose = false)
        {
            DocumentHolder.CommitSubTransaction(rollback, dispose);
        }

        #endregion
                
        #region CopyToClipBoardEvent

        /// <summary>
        /// Copy selected cells.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemCopyToClipboard_Click(object sender, System.EventArgs e)
        {
            // The clipboard is cleared on every call, so with no cell selected the menu leaves it
            // empty rather than keeping older content.
            Clipboard.Clear();
            if (dataGridView.SelectedCells.Count > 0)
            {
                // GetClipboardContent packs the selected cells in the formats set by the grid's
                // ClipboardCopyMode.
                Clipboard.SetDataObject(dataGridView.GetClipboardContent());
            }
        }

        /// <summary>
        /// Select Current Column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemSelectColumn_Click(object sender, System.EventArgs e)
        {
            if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
            {
                if (this.BeforeSelectColumns != null)
                {
                    this.BeforeSelectColumns.Invoke(sender, e);
                }
                                        
                // The column comes from the first entry of SelectedCells; when cells in several
                // columns are selected, only that one column is filled.
                int index = dataGridView.SelectedCells[0].OwningColumn.Index;
                
                // Cells are added to the existing selection, which is not cleared, so earlier
                // selected cells stay selected alongside the whole column.
                foreach(DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[index].Selected = true;
                }

                if (this.AfterSelectColumns != null)
                {
                    this.AfterSelectColumns.Invoke(sender, e);
                }
            }
        }
        #endregion

        #region DeleteRowsEvents

        public void menuItemDeleteRows_Click(object sender, System.EventArgs e)
        {
            // The deletion runs as a task through TaskExecutor.ExecuteTaskModalOrModless with
            // ModelessDomainName, the same pattern every document-changing menu action in this
            // class uses.
            TaskExecutor.ExecuteTaskModalOrModless(() => meuItemDeleteRows_ClickTask(sender, e), this.ModelessDomainName);
            
        }
        /// <summary>
        /// Deletes the selected rows and the elements they hold.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meuItemDeleteRows_ClickTask(object sender, System.EventArgs e)
        {
            // Deletion is driven by whole selected rows; with only single cells selected
            // SelectedRows is empty, and the task just hides the progress window.
            if (this.dataGridView.SelectedRows.Count > 0)
            {
                // Records whether AfterDelete already fired inside the loop, so the finally block
                // raises it once on a failure path and not a second time on success.
                bool afterDeleteRaised = false;
                try
                {
                    // The transaction is named after the sender's text and is opened before
                    // BeforeDelete is raised, so anything a BeforeDelete handler changes happens
                    // after it is opened.
                    this.StartTransaction(sender.ToString());
                    if (this.BeforeDelete != null)
                    {
                        this.BeforeDelete.Invoke(sender, e);
                    }

                    // The rows are collected first, so the deletion loop below does not walk
                    // SelectedRows while rows are being removed from the grid.
                    System.Collections.Generic.List<DataRow> rowsToDelete = new System.Collections.Generic.List<DataRow>(this.dataGridView.SelectedRows.Count);
                    ElementSet elementSetForDelete = new ElementSet();
                    foreach (DataGridViewRow row in this.dataGridView.SelectedRows)
                    {
                        // Each grid row is expected to be bound to a DataRowView; the underlying
                        // DataRow is what gets deleted.
                        rowsToDelete.Add(((DataRowView)row.DataBoundItem).Row);
                        // Revit elements are only gathered when the grid has the ZALTEZAElementHid
                        // column; otherwise only table rows are removed and the model is left
                        // unchanged.
                        if (row.DataGridView.Columns.Contains("ZALTEZAElementHid"))
                        {
                            this.ExtractElementForDelete(elementSetForDelete, row);
                        }
                    }

                    Progress.Show(Ac.Mui.Localization.GetString("messageBoxCaptionDeletingElements"), true, false);
                    Progress.ProgressMargue();

                    // count and all both hold the number of rows; count decides the last iteration
                    // and all is the total passed to the progress comment.
                    int count = rowsToDelete.Count;
                    int all = rowsToDelete.Count;

                    for (int i = 0; i < rowsToDelete.Count; i++)
                    {
                        // Example: with 3 rows the comment is formatted with 1, 2 and 3 against a
                        // total of 3.
                        Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("messageDeletingElement"), (i + 1).ToString(), all));
                        // Each displayed row has a partner row in _newOldRows; the partner is
                        // looked up, its entry removed, and both rows are deleted with
                        // DataRow.Delete so the two tables stay in step.
                        DataRow oldRow = this._newOldRows[rowsToDelete[i]];
                        this._newOldRows.Remove(rowsToDelete[i]);
                        oldRow.Delete();
                        rowsToDelete[i].Delete();
                        // AfterDelete fires on the last iteration, after all table rows are
                        // deleted but before any Revit element is. Example: with 3 rows it fires
                        // when i is 2.
                        if (count - 1 == i)
                        {
                            if (this.AfterDelete != null)
                            {
                                if (this.AfterDelete != null)
                                {
                                    this.AfterDelete.Invoke(sender, e);
                                    afterDeleteRaised = true;
                                }
                            }
                        }
                    }

                    // Elements are deleted only after the table rows; when BidDataHolder supplies
                    // a FilterElementsForDelete delegate, its returned set replaces the collected
                    // one before DeleteElements runs.
                    if (elementSetForDelete != null && elementSetForDelete.Size > 0)
                    {
                        if (this.BidDataHolder.FilterElementsForDelete != null)
                        {
                            elementSetForDelete = this.BidDataHolder.FilterElementsForDelete(elementSetForDelete);
                        }
                        this.DeleteElements(elementSetForDelete);
                    }

                    // AfterDeletedAllOfSelected is raised only after both rows and elements are
                    // deleted, unlike AfterDelete.
                    if (this.AfterDeletedAllOfSelected != null)
                    {
                        this.AfterDeletedAllOfSelected.Invoke(sender, e);
                    }

                    ProgressUtilities.Hide();
                    // The tree is rebuilt before the commit, while the transaction is still open.
                    UpdateTree();
                    this.EndTransaction(false, false);
                }
                catch (System.Exception ex)
                {
                    // On any failure the exception text is shown with the sender's text as
                    // caption, and the finally block then calls EndTransaction with rollback.
                    ProgressUtilities.Hide();
                    System.Windows.Forms.MessageBox.Show(ex.Message, sender.ToString(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                finally
                {
                    this.EndTransaction(true, false);
                    // Makes sure AfterDelete subscribers are notified even when the loop did not
                    // reach its last row, for example when BeforeDelete or a row lookup threw.
                    if (!afterDeleteRaised && this.AfterDelete != null)
                    {
                        this.AfterDelete.Invoke(sender, e);
                    }
                }
            }
            // Runs whether or not rows were selected, so no progress window is left open.
            ProgressUtilities.Hide();
        }
        /// <summary>
        /// the row in the datagridview has an element id is the elementid is not alinked element
        /// 'ZALTEZAElementHid' column
        /// </summary>
        /// <param name="elementSetForDelete"></param>
        /// <param name="row"></param>
        protected void ExtractElementForDelete(ElementSet elementSetForDelete, DataGridViewRow row)
        {
            // first aproach
            if (row.Cells["ZALTEZAElementHid"].Value is Autodesk.Revit.DB.Element)
            {
                // The cell may hold a Revit Element directly; it is inserted into the set, and any
                // exception from Insert is swallowed so one element cannot stop the rest.
                Autodesk.Revit.DB.Element element = row.Cells["ZALTEZAElementHid"].Value as Autodesk.Revit.DB.Element;
                try
                {
                    elementSetForDelete.Insert(element);
                }
                catch
                {
                }          
            }

            // this clause is applied during the isellement based resualt
            if (row.Cells["ZALTEZAElementHid"].Value is ElementInfoCS)
            {
                // Results based on element info wrap the element in ElementInfoCS; a wrapper
                // without an element is skipped, and insert failures are swallowed as above.
                ElementInfoCS element = row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                if (element != null && element.Element != null)
                {
                    try
                    {
                        elementSetForDelete.Insert(element.Element);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// deleting elements check
        /// check document active utility
        /// then document holder
        /// both documentholder and document ulitiy uses same method = there for it should have worked
        /// as well the mehond consider linked property of the document
        /// </summary>
        /// <param name="elementSetForDelete"></param>
        protected void DeleteElements(ElementSet elementSetForDelete)
        {
            try
            {
                // Null or empty sets are ignored; otherwise the whole set is deleted from
                // DocumentHolder.CurrentProjectDocument in one DocumentUtils.DeleteElement call.
                if (elementSetForDelete != null && elementSetForDelete.Size > 0)
                {
                    DocumentUtils.DeleteElement(DocumentHolder.CurrentProjectDocument, elementSetForDelete);
                }
            }
            catch
            {
                // Exceptions are rethrown unchanged, so the delete task's catch reports them and
                // its finally block ends the transaction with rollback.
                throw;
            }
        }
        #endregion

        #region DistinctValues

        public void menuItemDistinctValues_Click(object sender, System.EventArgs e)
        {
            // columns is a lazy query yielding, once each, every visible column that owns at least
            // one selected cell; it is re-run by each Contains and foreach below.
            System.Collections.Generic.IEnumerable<DataGridViewColumn> columns =
                (from DataGridViewCell cell in this.dataGridView.SelectedCells
                where cell.OwningColumn.Visible
                select cell.OwningColumn).Distinct();

            // dt gets one DataColumn per chosen grid column, with the grid column's name and value
            // type, while collection maps each name to its header text for the form.
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Collections.Generic.Dictionary<string, string> collection = new System.Collections.Generic.Dictionary<string, string>();

            // Walking dataGridView.Columns instead of columns keeps the table's columns in the
            // grid's column index order.
            foreach (DataGridViewColumn column in this.dataGridView.Columns)
            {
                if (columns.Contains(column))
                {
                    if (dt.Columns.Contains(column.Name, true) == false)
                    {
                        dt.Columns.Add(column.Name, column.ValueType);
                        collection.Add(column.Name, column.HeaderText);
                    }
                }
            }

            foreach (DataGridViewColumn column in columns)
            {
                // For each column, the values of visible rows are collected, DBNull cells dropped,
                // and the rest sorted and made distinct, so rows with Visible false contribute
                // nothing.
                System.Collections.Generic.IEnumerable<object> valuswCells =                
                    (from DataGridViewRow row in this.dataGridView.Rows
                     where row.Visible == true && (row.Cells[column.Index].Value != System.DBNull.Value)
                     orderby row.Cells[column.Index].Value
                     select row.Cells[column.Index].Value).Distinct();

                // Each column fills the table from the top on its own: x reuses rows created for
                // earlier columns and appends rows only when this column has more values. Example:
                // A with 3 distinct values and B with 5 give 5 rows, with A empty in the last two.
                int x = 0;
                foreach (object value in valuswCells)
                {
                    System.Data.DataRow row;
                    if (x < dt.Rows.Count)
                    {
                        row = dt.Rows[x];
                    }
                    else
                    {
                        row = dt.NewRow();
                        dt.Rows.Add(row);
                    }
                    row[column.Name] = value;
                    x++;
                }
            }

            var form = new Common.Controls.DistinctValuesForm(dt, collection);

            // The form gets 120 pixels per column, but only when that is above 300 and below this
            // control's width. Example: 4 columns give 480, applied if the control is wider; 2
            // columns give 240, so the form keeps its own width.
            var W = dt.Columns.Count * 120;
            if (W < this.Width && W > 300)
            {
                form.Width = (int)W;
            }

            form.ShowDialog();            
            
            if (form.DialogResult == DialogResult.OK)
            {
                // For each value picked in the form, the grid is scanned for the first row whose
                // cell in the same-named column equals it, and only that one grid cell is
                // collected.
                System.Collections.Generic.List<System.Windows.Forms.DataGridViewCell> cells = new System.Collections.Generic.List<DataGridViewCell>();
                foreach (System.Windows.Forms.DataGridViewCell cell in form.SelectedCells)
                {
                    foreach (System.Windows.Forms.DataGridViewRow row in this.dataGridView.Rows)
                    {
                        if (cell.Value.Equals(row.Cells[cell.OwningColumn.Name].Value) == true)
                        {
                            cells.Add(row.Cells[cell.OwningColumn.Name]);
                            break;
                        }
                    }
                }
                // The collected grid cells become the filter control's row filter and the grid is
                // filtered by them; when nothing was picked, an empty list is passed on.
                this.FilterAndSortControl.RowFilterGrid = this.FilterAndSortControl.GetDictionary(cells); 
                this.FilterAndSortControl.FilterByCells(cells);
            }
            // The form is disposed after any result, once its selected cells have been read.
            form.Dispose();
        }

        #endregion

        #region Filtering + Sorting

        /// <summary>
        /// Filter all the elements in poject
        /// it needs to work globaly and for tree as well
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemFilterSelectedEleemnts_Click(object sender, System.EventArgs e)
        {
            // Any exception in the chain below is caught and ignored, so a failed lookup leaves
            // the grid unchanged without a message.
            try
            {
                // Runs only once categories are set on BidDataHolder; the active UI document's
                // selection is narrowed to those category ids.
                if(this.BidDataHolder.CategoriesAreSet() == true)
                {
                    System.Collections.Generic.List<long> categories = this.BidDataHolder.CategoriesId;
                    if (null != categories && categories.Count > 0)
                    {
                        System.Collections.Generic.List<Element> elementsFromSelection =
                            SelectionUtils.GetElementsFromSelection(BidDataHolder.DocumentHolder.ActiveUiDocument, categories, null);

                        if (null != elementsFromSelection && elementsFromSelection.Count > 0)
                        {
                            // The matching elements are converted to ElementInfoCS and handed to
                            // the filter control to show; an empty result at any step leaves the
                            // grid as it is.
                            System.Collections.Generic.List<ElementInfoCS> elementsInfo =
                                this.BidDataHolder.ConvertElementsToElementInfo(elementsFromSelection);

                            if (null != elementsInfo && elementsInfo.Count > 0)
                            {                                
                                FilterAndSortControl.ShowSelectedElements(elementsInfo);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Filter by selected data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemFilterBySelectedData_Click(object sender, System.EventArgs e)
        {     
            // The selected cells replace any earlier list in the selected field and are turned
            // into the row filter dictionary; filtering then uses that dictionary, while the
            // distinct-values path passes the cell list instead.
            this.selected = new System.Collections.Generic.List<DataGridViewCell>();
            foreach (DataGridViewCell cel in dataGridView.SelectedCells)
            {
                this.selected.Add(cel);
            }
            this.FilterAndSortControl.RowFilterGrid = this.FilterAndSortControl.GetDictionary(this.selected);
            this.FilterAndSortControl.FilterByCells(this.FilterAndSortControl.RowFilterGrid);            
        }

        /// <summary>
        /// Sort
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemSort_Click(object sender, System.EventArgs e)
        {
            // BidDataSortControler builds an ElementFilter and an ElementFilterSelected from the
            // grid; the same filter instance goes to the sort form, and its selected fields are
            // read back after OK.
            var sortCol = new BidDataSortControler(this.dataGridView);
            Common.Controls.DataSerializations.ElementFilter elemfilter;
            ElementFilterSelected elemSelected;
            sortCol.GetFilter(out elemfilter, out elemSelected);
            try
            {
                // The current position is taken from the first selected cell; with nothing
                // selected, SelectedCells[0] throws and both indices become -1, which later skips
                // restoring the current cell.
                this.FilterAndSortControl.ColumnIndex = this.dataGridView.SelectedCells[0].ColumnIndex;
                this.FilterAndSortControl.RowIndex = this.dataGridView.SelectedCells[0].RowIndex;
            }
            catch
            {
                this.FilterAndSortControl.ColumnIndex = -1;
                this.FilterAndSortControl.RowIndex = -1;
            }
            
            var form = new FormSortDgv(elemfilter, elemSelected, Ac.Mui.Localization.GetString("message052"));
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                try
                {                   
                   //elemfilter is passed by reference not data have been changed at this point
                          
                    System.Collections.Generic.List<string> _selectedSortStrings = elemfilter.DeserializeSelected().Fields;
                    // The grid is sorted by the field list deserialized from elemfilter, in the
                    // order it returns.
                    this.FilterAndSortControl.SortDataGridView(_selectedSortStrings);
                    // The remembered indices are reused after sorting, so the current cell lands
                    // on the same row and column position, which may now show a different row; a
                    // failing assignment is ignored.
                    if (this.FilterAndSortControl.ColumnIndex >= 0 && this.FilterAndSortControl.RowIndex >= 0)
                    {
                        try
                        {
                            this.dataGridView.CurrentCell =
                                this.dataGridView.Rows[this.FilterAndSortControl.RowIndex].Cells[this.FilterAndSortControl.ColumnIndex];
                        }
                        catch
                        {
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }

            // Both indices are reset to -1 whatever the dialog result, so the filter control does
            // not keep this sort's position.
            this.FilterAndSortControl.ColumnIndex = -1;
            this.FilterAndSortControl.RowIndex = -1;
        }
        #endregion

        #region SortMarking

        /// <summary>
        /// Sort mark
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemSortMark_Click(object sender, System.EventArgs e)
        {
            // Runs the sort-mark task through TaskExecutor like the other document-changing
            // actions.
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemSortMark_ClickTask(sender, e), this.ModelessDomainName);            
        }        
        /// <summary>
        /// 1. get selected parameter
        ///     * not parameters implused in document
        /// 2. get elements 
        /// 2. execute operation
        /// 3. refresh selected palce
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemSortMark_ClickTask(object sender, System.EventArgs e)
        {
            try
            {
                string letter = null;
                // Zero or one selected element counts as no real selection, and the list falls
                // back to the elements of all grid rows. Example: two selected rows keep just
                // those two elements.
                List<Element> list = BidDataUtils.GetSelectedElements(this.dataGridView);
                if (null == list || (null != list && (list.Count ==0 || list.Count == 1)))
                {
                    list = BidDataUtils.GetGridViewRowsElements(this.dataGridView, "");
                }
                if (null != list && list.Count > 0)
                {
                    // The transaction opens before categories are read; every path ends in the
                    // finally rollback call, and only a completed sort commits before it.
                    this.StartTransaction(Ac.Mui.Localization.GetString("FormSortMark_TabPageSortMark"));
                    List<Autodesk.Revit.DB.Category> allCategories = this.ExtractAvailableCategoriesFromElements(list);
                    
                    // When every element is in the single category OST_Grids, the list is replaced
                    // by all elements of that category from BidDataHolder, not just those in the
                    // grid.
                    if(allCategories.Count == 1 && allCategories[0].Id.IntOrLong() == ((long)BuiltInCategory.OST_Grids))
                    {
                        list = this.BidDataHolder.GetAllElementsAsElementsForCategory(allCategories[0].Id.IntOrLong());
                        if (null != list && list.Count > 0)
                        {
                            // The grids are sorted in CurrentProjectDocument, and the transaction
                            // is committed before columns are added and the grid refreshed.
                            SortGrids.Sort(
                                    this.DocumentHolder.CurrentProjectDocument,
                                    true,                                    
                                    null,
                                    list    
                                    );
                            this.EndTransaction(false, false);
                            // The refreshed column is "Name" unless Revit gives a non-blank label
                            // for DATUM_TEXT; a failing lookup keeps "Name".
                            letter = "Name";

                            try
                            {
                                string labelForName = LabelUtils.GetLabelFor(BuiltInParameter.DATUM_TEXT);
                                if (false == string.IsNullOrWhiteSpace(labelForName))
                                {
                                    letter = labelForName;
                                }
                            }
                            catch { }

                            // Both the name and the Type columns are added if missing; the |
                            // passes true to RefreshDataLIGHT when either call added a column.
                            bool name = this.AddToSelectedAndAllParametersIfNotExist(letter, list);
                            bool type = this.AddToSelectedAndAllParametersIfNotExist(
                                ElementExtentions.ParameterInfo.GetTypeParameterInfo());

                            this.RefreshDataLIGHT(list, new System.Collections.Generic.List<string> { letter, "Type" }, name | type);
                        }
                    }
                    else
                    {
                        // Outside the grid case a parameter is picked through
                        // ParameterSelectionUtils; letter comes back through ref and names the
                        // column that is then filled.
                        Parameter chosenParamter = null;
                        if (ParameterSelectionUtils.GetParameterForSortMark(this.dataGridView, this.DocumentHolder.CurrentProjectDocument, ref letter, ref chosenParamter, list) == true)
                        {
                            System.Collections.Generic.List<Element> errorElements;

                            // All elements are sorted under the category of the first element in
                            // list; letter and list may be changed by the call, and errorElements
                            // receives the elements that are then added to the column and
                            // refreshed.
                            if (
                              Common.Controls.SortMarkClasses.SortMarkFunctions.Sort(
                              this.DocumentHolder.UiApp,
                              list[0].Category,
                              ref letter,
                              ref list,                          
                              out errorElements,
                              this.LibraryLocation,
                              "",                          
                              false,
                              true,
                              false,
                              "") == Global.FormExitCodes.OK)
                            {
                                // Only a return of FormExitCodes.OK leads to the commit; a
                                // declined parameter choice or another exit code leaves the
                                // transaction to the finally rollback call.
                                bool updateNeeded = this.AddToSelectedAndAllParametersIfNotExist(letter, errorElements);
                                this.EndTransaction(false, false);
                                this.RefreshDataLIGHT(errorElements, new System.Collections.Generic.List<string> { letter }, updateNeeded);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, sender.ToString(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                this.EndTransaction(true, false);
            }
            // Hides any progress window left by the sort, on every path.
            Progress.Hide();
        }
        #endregion

        #region RemoveFilter (SortFilter)

        public void menuItemRemoveFilter_Click(object sender, System.EventArgs e)
        {
            // The filter is reset by raising _resetRowFilterGrid on the filter control and
            // replaying treeView_AfterSelect for the current tree node, so the grid is rebuilt for
            // the same node with the flag set.
            System.Windows.Forms.TreeViewEventArgs ev = new System.Windows.Forms.TreeViewEventArgs(this.treeView.SelectedNode);
            this.FilterAndSortControl._resetRowFilterGrid = true;
            treeView_AfterSelect(sender, ev);
        }
        #endregion

        #region CopyParameterValue
        /// <summary>
        /// Copy Selected Parameter Value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            // cellValues is replaced on every copy, and emptied again if the copy fails.
            this.cellValues = new System.Collections.Generic.List<object>();
            System.Collections.Generic.Dictionary<int, object> Dict = new System.Collections.Generic.Dictionary<int, object>();

            try
            {
                foreach (DataGridViewCell cel in this.dataGridView.SelectedCells)
                {
                    // Keyed by row index: two selected cells in one row make Add throw, and the
                    // catch turns that into an empty copy, so copying works on cells of a single
                    // column.
                    Dict.Add(cel.RowIndex, cel.Value);
                }
                if (null != Dict && Dict.Count > 0)
                {
                    // Values are stored in ascending row order, whatever order the cells were
                    // selected in. Example: cells selected in rows 5, 2 and 7 are copied as the
                    // values of rows 2, 5 and 7.
                    this.cellValues.AddRange(
                        Dict.OrderBy(
                        x => x.Key).ToDictionary(
                        k => k.Key, v => v.Value).Values);
                }
            }
            catch
            {
                this.cellValues = new System.Collections.Generic.List<object>();
            }
        }
        /// <summary>
        /// Paste copied value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            // Pasting needs exactly one target cell; the copied values are laid down from its row
            // downward, one row per value, in its column.
            if (this.dataGridView.SelectedCells.Count == 1 && null != this.cellValues)
            {
                DataGridViewCell selectedCell = this.dataGridView.SelectedCells[0];
                int rowIndex = selectedCell.RowIndex;
                System.Collections.Generic.List<ElementParameterAndObject> elementsToModify = new System.Collections.Generic.List<ElementParameterAndObject>();
                                
                foreach (object v in this.cellValues)
                {
                    // Values running past the last grid row are dropped. Example: 3 values pasted
                    // at row 8 of a 10-row grid fill rows 8 and 9 only.
                    if (rowIndex < this.dataGridView.Rows.Count)
                    {
                        ElementAndParameterInfoList el = BidDataUtils.GetElementAndReadParameters(this.dataGridView.Rows[rowIndex]);
                        if(null != el)
                        {
                            // The target parameter is found by the column's name among the
                            // parameters read for that row; rows without an element or without
                            // that parameter are skipped, but rowIndex still advances so later
                            // values stay aligned.
                            ParameterInfo parameterInfo = el.GetParameterFromList(selectedCell.OwningColumn.Name, StorageType.None);
                            if (null != parameterInfo)
                            {
                                elementsToModify.Add(
                                    new ElementParameterAndObject(el.Element, parameterInfo.P, v));
                            }
                        }
                    }
                    rowIndex++;
                }

                if(null != elementsToModify && elementsToModify.Count > 0)
                {
                    // The writing runs as a separate task through TaskExecutor, after all targets
                    // have been gathered from the grid.
                    TaskExecutor.ExecuteTaskModalOrModless(() => this.SetValuesForElementsAndParameter_Task(selectedCell.OwningColumn.Name, elementsToModify), this.ModelessDomainName);
                }
            }
        }

        public void SetValuesForElementsAndParameter_Task(string parameterName, System.Collections.Generic.List<ElementParameterAndObject > elementsToModify)
        {
            // case if bid data control has custom column which is added whe nit is intialized 
            // it responds to cellvaluechanaged therefor a mehtod from cellvalue changed
            // is executed which should be the _updater
            this.ExecuteUpdater = false;
            try
            {
                if (null != elementsToModify && elementsToModify.Count > 0)
                {
                    this.StartTransaction(Ac.Mui.Localization.GetString("menuItemCopyValue"));
                    List<Element> elementsList = new List<Element>();
                    foreach(var x in elementsToModify)
                    {
                        if(null != x && null != x.Element && null != x.Param)
                        {
                            // Each value is written with ParameterUtilsAc.SetParameterValueNonApi,
                            // and only elements whose write reports success are collected.
                            if (ParameterUtilsAc.SetParameterValueNonApi(this.DocumentHolder.CurrentProjectDocument, x.Param, x.Value))
                            {
                                elementsList.Add(x.Element);
                            }
                        }
                    }
                    // The commit and refresh happen only when at least one value was written; just
                    // those elements are refreshed for this column, with false because no column
                    // was added here.
                    if (null != elementsList && elementsList.Count > 0)
                    {
                        this.EndTransaction(false, false);
                        this.RefreshDataLIGHT(elementsList, new List<string>() { parameterName }, false);
                    }
                }
            }            
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("menuItemCopyValue"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                this.EndTransaction(true, false);
            }
            // ExecuteUpdater is switched back on only after the finally block, so cell changes
            // raised during RefreshDataLIGHT still see it off.
            this.ExecuteUpdater = true;
        }
        #endregion

        #region CopyParameterFrom Another Parameter

        /// <summary>
        /// Copy Parameter Value from another parameter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemCopyValue_Click(object sender, System.EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemCopyValue_ClickTask(sender, e), this.ModelessDomainName);
        }

        /// <summary>
        /// task to be executed 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void menuItemCopyValue_ClickTask(object sender, System.EventArgs e)
        {
            // ExecuteUpdater stays off for the whole copy and is restored only at the end, as in
            // the paste task.
            this.ExecuteUpdater = false;
            try
            {
                string parameterName = null;
                Autodesk.Revit.DB.Parameter parameter = null;
                System.Collections.Generic.List<Autodesk.Revit.DB.Element> elements = null;
                Autodesk.Revit.DB.Category cat = null;
 
                // GetParameterNameFrom supplies the target parameter name, the parameter, the
                // elements and their category through ref arguments; when it returns false nothing
                // is copied.
                if (ParameterSelectionUtils.GetParameterNameFrom(
                    this.dataGridView,
                    this.DocumentHolder.CurrentProjectDocument,
                    ref parameterName,
                    ref parameter,
                    ref elements,
                    ref cat) == true)
                {
                    if (elements != null && elements.Count > 0 && false == string.IsNullOrWhiteSpace(parameterName))
                    {
                       // Candidates are the visible grid columns other than the target, each
                       // mapped to the parameter of that name on the first element; only
                       // parameters stored as strings or with the target's storage type remain,
                       // and PrepareDataTable turns the name-parameter pairs into the table shown.
                       System.Data.DataTable dataTable =
                            this.dataGridView.Columns.
                            Cast<System.Windows.Forms.DataGridViewColumn>().
                            Where(col => col.Visible && col.Name != parameterName).
                            Select(
                            col =>
                            new NamedParameter(
                            col.Name,
                          ParameterUtilsAc.GetParameter(elements[0], col.Name))).
                            Where(p =>
                                ((null != p.Param && p.Param.StorageType == StorageType.String) || (null != p.Param && p.Param.StorageType == parameter.StorageType))).
                            Select(p =>
                                new KeyValuePair<string, Autodesk.Revit.DB.Parameter>(
                                p.Name,
                                p.Param)).
                            ToList().
                            PrepareDataTable();
                        string CapOfName = Ac.Mui.Localization.GetString("globalCaptionParameter");                        
                        string messageSelectParameter = Ac.Mui.Localization.GetString("globalCaptionSelectToWhatToCopy");                       
                        // The chooser shows the candidates with full-row selection, its header
                        // built from a localized caption and Revit's label for the text spec.
                        Common.Forms.FormShowData formSelecintToTransfer = new
                            Common.Forms.FormShowData(
                                dataTable.DefaultView,
                                messageSelectParameter,
                                System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect,
                                new bool[] { true, false },
                                new int[] { 300 },
                                new string[] { Ac.Mui.Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "]", CapOfName },
                                0.0    
                                );

                        formSelecintToTransfer.ShowDataCellDoubleClick += new DataGridViewCellEventHandler(Common.Controls.SortMarkClasses.InstaceTextParametersGetter.FormShowData_CellDoubleClick);
                        // With MultiSelect off, at most one source parameter can be chosen.
                        formSelecintToTransfer.dataGrid.MultiSelect = false;
                        if (formSelecintToTransfer.ShowDialog() == DialogResult.OK && null != formSelecintToTransfer.dataGrid.SelectedRows && formSelecintToTransfer.dataGrid.SelectedRows.Count > 0)
                        {
                            // A single element from the selection widens the copy to the elements
                            // of every grid row, as in the sort-mark task.
                            if (elements.Count == 1)
                            {
                                elements = BidDataUtils.GetGridViewRowsElements(dataGridView, "");
                            }
                            if (null != elements && elements.Count > 0)
                            {
                                // The target column is added first if missing; the result later
                                // tells RefreshDataLIGHT whether a new column appeared.
                                bool addedNewParameter = this.AddToSelectedAndAllParametersIfNotExist(parameterName, elements);
                                System.Windows.Forms.DataGridViewSelectedRowCollection selectedRows = formSelecintToTransfer.dataGrid.SelectedRows;
                                System.Collections.Generic.List<Element> changedElements = new System.Collections.Generic.List<Element>();
                                this.StartTransaction(Ac.Mui.Localization.GetString("menuItemCopyValue"));
                                foreach (DataGridViewRow row in selectedRows)
                                {
                                    // The source parameter comes from the Parameter cell of the
                                    // chosen row, and its definition name is what values are
                                    // copied from.
                                    Parameter item =
                                        row.Cells["Parameter"].Value as
                                        Autodesk.Revit.DB.Parameter;
                                    foreach (Autodesk.Revit.DB.Element element in elements)
                                    {
                                        try
                                        {
                                            // Elements from a linked document are skipped, and a
                                            // failure on one element is swallowed so the rest are
                                            // still processed.
                                            if (null != element && false == DocumentUtils.IsElementLinked(element, this.DocumentHolder.CurrentProjectDocument)
                                                && ParameterUtilsAc.CopyParameterInstanceOrType(element, item.Definition.Name, parameterName))
                                            {
                                                changedElements.Add(element);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // The break stops after the first selected row.
                                    break;
                                }
                                // The commit and refresh happen only when at least one element
                                // changed; otherwise the finally rollback call ends the
                                // transaction.
                                if (changedElements.Count > 0)
                                {
                                    this.EndTransaction(false, false);
                                    this.RefreshDataLIGHT(
                                    changedElements,
                                    new System.Collections.Generic.List<string>() { parameterName },
                                    addedNewParameter
                                    );
                                }
                            }
                        }
                        formSelecintToTransfer.Dispose();
                    }
                }
                // The message also shows when elements is still null or empty after the selection
                // step, including when that step returned false without filling it.
                if (null == elements || (null != elements && elements.Count == 0))
                {
                    System.Windows.Forms.MessageBox.Show(Ac.Mui.Localization.GetString("messageNoSelectedElementsInTable"), sender.ToString(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, sender.ToString(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                this.EndTransaction(true, false);
            }
            this.ExecuteUpdater = true;
        }
        #endregion

        #region Change Value Event

        /// <summary>
        /// Change value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void menuItemChangeValue_Click(object sender, System.EventArgs e)
        {
            // Virtual, so a derived control can replace the change-value action; this version runs
            // menuItemChangeValue_ClickTask through TaskExecutor.
            TaskExecutor.ExecuteTaskModalOrModless(() => menuItemChangeValue_ClickTask(sender, e), this.ModelessDomainName);
        }
        #endregion
    }
}
