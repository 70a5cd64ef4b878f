/*
 * Covers the grid and tree side of the element browser: copy and paste of cell blocks, buttons
 * that load elements or choose parameter columns, and rebuilding the table and tree from the
 * interference dictionary while restoring the previously selected tree node. The rebuild path
 * resets the shared allParameters, commonParameters, hiddenColumns, allElements and
 * selectedElements, refills them through ElementsToDataTable.BuildTable, and hands _dataTable to
 * bidBrowser.Init or InitIntersection. Editing is gated per row by the HashSet stored in the
 * "ZALTEZAElementHIDParameters" cell and by the row element's ReadOnly flag. Edited cells are
 * written back to Revit parameters, and deleting a row deletes its element. Paste depends on a
 * prior copy, and rebinding the grid clears the copied cells.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.MepUtils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls;
using Autodesk.Revit.UI;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.BimTreeCore;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementBrowserModify2 : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Filled by miCopy_Click in the same order as cells; miPaste_Click reads them by matching
        /// position.
        /// </summary>
        private List<object> copiedValues;

        /// <summary>
        /// mi - менюитем.
        /// Вставка скопированных ячеек, начиная с выделенной ячейки.
        /// Ячейки только для чтения не изменяются.
        /// </summary>
        private void miPaste_Click(object sender, EventArgs e)
        {
            // Paste needs exactly one target cell and a prior copy. cells becomes null whenever
            // the data source changes, which disables paste until the next copy.
            if (this.bidBrowser.DataGridView.SelectedCells.Count == 1 && this.cells != null)
            {
                DataGridViewCell dataGridViewCell = this.bidBrowser.DataGridView.SelectedCells[0];
                int index = 0;
                foreach (DataGridViewCell item in this.cells)
                {
                    object value = this.copiedValues[index];
                    index++;
                    // Each copied cell keeps its offset from the top-left of the copied block.
                    // Example: copied cells at (row 3, col 2) and (row 4, col 5) give minimums (3,
                    // 2); pasting at (10, 1) writes them to (10, 1) and (11, 4).
                    int columnIndex = dataGridViewCell.ColumnIndex + item.ColumnIndex - this.minColumnIndex;
                    int rowIndex = dataGridViewCell.RowIndex + item.RowIndex - this.minRowIndex;
                    // Targets falling outside the grid are skipped one by one; the remaining cells
                    // are still pasted.
                    if (columnIndex < 0 || columnIndex >= this.bidBrowser.DataGridView.ColumnCount || rowIndex >= this.bidBrowser.DataGridView.RowCount || rowIndex < 0)
                    {
                        continue;
                    }
                    DataGridViewCell targetCell = this.bidBrowser.DataGridView.Rows[rowIndex].Cells[columnIndex];
                    // A read-only target keeps its value, but its copied value is still consumed,
                    // so the later cells stay aligned.
                    if (!targetCell.ReadOnly)
                    {
                        targetCell.Value = value;
                    }
                }
            }
        }
        /// <summary>
        /// Взятие выделенных клеток со всех выделенных строк.
        /// Запоминаются минимальные индексы строки и столбца для последующей вставки.
        /// </summary>
        private void miCopy_Click(object sender, EventArgs e)
        {
            cells = new List<DataGridViewCell>();
            copiedValues = new List<object>();
            // Starting at int.MaxValue lets the first selected cell set both minimums. With no
            // selection the lists stay empty and a later paste writes nothing.
            minRowIndex = int.MaxValue;
            minColumnIndex = int.MaxValue;
            // SelectedCells is not guaranteed to be in row or column order. The offset arithmetic
            // in paste works for any order.
            foreach (DataGridViewCell selectedCell in bidBrowser.DataGridView.SelectedCells)
            {
                if (selectedCell.ColumnIndex < minColumnIndex)
                {
                    minColumnIndex = selectedCell.ColumnIndex;
                }
                if (selectedCell.RowIndex < minRowIndex)
                {
                    minRowIndex = selectedCell.RowIndex;
                }
                cells.Add(selectedCell);
                copiedValues.Add(selectedCell.Value);
            }
        }

        /// <summary>
        /// Инициализация, сбор и упорядочивание данных, внутренних свойств элемента управления в соответствии с установленными передварительно параметрами/условиями поиска
        /// -Если форма модальная, выделить объекты в модели и закрыть форму.
        /// -Иначе обновить триггер и вывести все данные.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргумент.</param>
        public virtual void GenericButton1_Click(object sender, EventArgs e)
        {
            // InitFromEmptySelection fills _allElements by reference; when it returns false the
            // method does nothing further.
            List<Document> documents = this._allDocuments;
            bool initialized = this.InitFromEmptySelection(documents, ref this._allElements);
            if (initialized)
            {
                // The modal/modeless branching applies only when the parent form is MODIFY2_TEST;
                // any other host goes straight to InitData.
                MODIFY2_TEST modify = base.FindForm() as MODIFY2_TEST;
                if (modify != null)
                {
                    // Modal path: elements of the chosen categories are selected in the model and
                    // the form closes with a selection exit code, so InitData is never reached.
                    if (modify.Modal)
                    {
                        //выделить в документе объекты выбранных категорий
                        SelectionUtils.SelectElementsInDocument(uiApp.ActiveUIDocument, _selectedCategories, true);
                        modify.ExitCode = LanmeNo.Global.FormExitCodes.CloseForSelectionInModel;
                        modify.Close();
                        return;
                    }
                    else
                    {
                        // Modeless path: the trigger categories are updated through TaskExecutor,
                        // then execution falls through to InitData.
                        TaskExecutor.ExecuteTaskModalOrModless(() =>
                        {
                            ModifyModlessTriger.UpdateTriggerCategoriesHandler(uiApp.ActiveAddInId, uiApp.ActiveUIDocument.Document, _selectedCategories);            
                        }, "");                       
                    }
                }
                InitData();
                // Failures while reinitializing the multi-configuration controller are swallowed,
                // leaving the grid with what InitData produced.
                try
                {
                    if(FormMultiConfigurationController!=null)
                    {
                        ElementBrowserModify2 elementBrowser = this;
                        // A local copy is needed because `this` cannot be passed by ref in a
                        // class.
                        FormMultiConfigurationController.InitController(ref elementBrowser, false);
                        if (FormMultiConfigurationController.SortFilterController != null)
                        {
                            FormMultiConfigurationController.CloseDataRefresh();
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Загружает интересующие параметры на основе заранее сохраненного списка выбранных пользователем параметров/
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public virtual void GenericButton_Click(object sender, EventArgs e)
        {
            // Reset first, so a cancelled dialog leaves the list null.
            _selectedParametersInfoList = null;
            //Собрать информацию о объектах что были в таблице
            HashSet<ElementInfoCS> currentGridViewRows = GetCurrentGridViewRows();
            // Records whether interference tree data existed before the dialog, which decides
            // whether the tree is regenerated below.
            bool ignoreTreeNotClear = false;
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
            {
                ignoreTreeNotClear = true;
            }
            SelectElementsForm form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            // The helper is hooked to key presses in the available-parameters grid and uses
            // "Description" as its key column.
            DgvUtils dgvUtils = new DgvUtils();
            dgvUtils.KeyFieldName = "Description";

            form.dgAvailable.KeyPress+= dgvUtils.DataGridView_SetCurrentCell;
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                //сохранение выбранных параметров
                this.SaveSelectedParameters(form.SelectedParameters);
                _selectedParametersInfoList = form.SelectedParameters;
                this.selectedParameters = form.SelectedParameters.Select((ParameterInfo x) => x.Name).ToList();
                
                AddSpecialColumns();//Добавить служебные столбцы
                // When a handler is attached to AfterSelectParameters, it takes over the whole
                // refresh and the grid is not rebuilt here.
                if (this.AfterSelectParameters == null)
                {
                    // Paired with SetUiData after Init, bracketing the rebuild.
                    bidBrowser.CollectUiData();
                    if (useCreateTableBySelectedParameters)
                    {
                        // Columns for newly chosen parameters are added to _dataTable only when
                        // table creation by selected parameters is enabled.
                        ElementsToDataTable.AddMissingValues(this._selectedParametersInfoList, ref this._dataTable);
                    }
                    if (bidBrowser.treeViewController != null && bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
                    {
                        bidBrowser.Init(uiApp, this._dataTable, this.selectedParameters, (BidBrowserControler)(object)this.controler);
                    }
                    else
                    {
                        bidBrowser.Init(uiApp, this._dataTable, this.selectedParameters, (BidBrowserControler)(object)this.controler);
                        // RegenerateTree runs only if the interference dictionary had entries
                        // before the dialog.
                        if (ignoreTreeNotClear)
                        {
                            RegenerateTree(ignoreTreeNotClear);
                        }
                    }
                    bidBrowser.SetUiData();                   
                }
                else
                {
                    AfterSelectParameters(null, null);
                }
            }
            // Disposed on both OK and cancel.
            form.Dispose();
        }

        /// <summary>
        /// Reads the elements.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void GenericButtonReadElements_Clickxx(object sender, EventArgs e)
        {
            // Same flow as GenericButton_Click, but with no UI data bracketing and no
            // missing-value columns; instead it reapplies a row filter built from the rows shown
            // before.
            _selectedParametersInfoList = null;
            HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = GetCurrentGridViewRows();
            bool ignoreTreeNotClear = false;
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
            {
                ignoreTreeNotClear = true;
            }
            SelectElementsForm form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                SaveSelectedParameters(form.SelectedParameters);
                _selectedParametersInfoList = form.SelectedParameters;
                selectedParameters = form.SelectedParameters.Select((ParameterInfo x) => x.Name).ToList();
                AddSpecialColumns();
                // Cleared in the tree branch, so the previous grid rows are re-filtered only when
                // no tree was shown.
                bool refreshDataFilter=true;
                if (AfterSelectParameters == null)
                {
                    if (bidBrowser.treeViewController != null && bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count > 0)
                    {
                        bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)(object)controler);
                        refreshDataFilter = false;
                    }
                    else
                    {
                        bidBrowser.Init(uiApp, _dataTable, selectedParameters, (BidBrowserControler)(object)controler);
                        if (ignoreTreeNotClear)
                        {
                            RegenerateTree(ignoreTreeNotClear);
                        }
                    }
                    
                    if (refreshDataFilter && (selectedElementsFromCurrentGridView != null) && (selectedElementsFromCurrentGridView.Count > 0))
                    {
                        // A row is kept when its ZALTEZAElementHid cell holds an ElementInfoCS
                        // equal to one from the earlier grid, using HashSet equality.
                        this.bidBrowser.FilterRows((object a) => selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
                    }
                }
                else
                {
                    AfterSelectParameters(null, null);
                }
            }

        }
           /// <summary>
        /// Reloads the selected parameter and refresh bid browser.
        /// Перезагрузить выбранный параметр и обновить браузер интерференции.
        /// </summary>
        /// <returns>System.Void.</returns>
        public void ReloadSelectedParameterAndRefreshBidBrowser()
        {
            // Uses the saved parameter list without a dialog, and always calls Init;
            // AfterSelectParameters is not consulted.
            _selectedParametersInfoList = null;
            HashSet<ElementInfoCS> selectedElementsFromCurrentGridView = this.GetCurrentGridViewRows();
           
            // Set selected parameters for data table
            this._selectedParametersInfoList = LoadSelectedParameters();
            //первый запуск окна сформироать базовые знаения параметров
            if (_selectedParametersInfoList != null)
            {
                this.selectedParameters = this._selectedParametersInfoList.Select((ParameterInfo x) => x.Name).ToList();
            }
            else
            {
                _selectedParametersInfoList = DefaultColumnsInitialization(_selectedParametersInfoList);
                this.SaveSelectedParameters(_selectedParametersInfoList);
                this.selectedParameters = _selectedParametersInfoList.Select((ParameterInfo x) => x.Name).ToList();
            }
            AddSpecialColumns();
            
            this.bidBrowser.Init(this.uiApp, this._dataTable, this.selectedParameters, (BidBrowserControler)(object)this.controler);
            // Rows that were visible before the reload stay the only visible rows; an empty
            // earlier grid leaves all rows visible.
            if (selectedElementsFromCurrentGridView != null && selectedElementsFromCurrentGridView.Count > 0)
            {
                this.bidBrowser.FilterRows((object a) => selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
            }
        }
        /// <summary>
        /// Перестраивает таблицу и дерево по результату интерференции.
        /// </summary>
        /// <param name="reselectTreeNode">Восстановить выбранный узел дерева.</param>
        public void RegenerateTree(bool reselectTreeNode = false)
        {
            //Если отображался результат интерференции с помощью дерева
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count>0)
            {
                    // Every parameter, column and element collection is replaced. commonParameters
                    // starts as an empty copy of the just-emptied allParameters, and BuildTable
                    // refills both by reference.
                    allParameters = new Dictionary<string, ParameterInfo>();
                    hiddenColumns = new HashSet<string>();
                    commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
                    ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);
                    allElements = new List<ElementInfoCS>();
                    selectedElements = new HashSet<ElementInfoCS>();
                    
                    //Извлечение объектов из результата расчета
                    foreach (KeyValuePair<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>> ener in bidBrowser.ElementsDictionary)
                    {
                        // A failure on one key abandons the rest of that key's values, but the
                        // loop continues with the next key.
                        try
                        {
                            // A key without a category is skipped together with all of its values.
                            if(ener.Key!=null &&
                                ener.Key.Category != null && ener.Key.Category.Id != null)
                            {
                                ElementInfoCS resultElement = new ElementInfoCS(ener.Key, true);
                                selectedElements.Add(resultElement);
                                allElements.Add(resultElement);
                                if (ener.Value != null && ener.Value.Count > 0)
                                {
                                    foreach (Autodesk.Revit.DB.Element elementSource in ener.Value)
                                    {
                                        try
                                        {
                                            if (elementSource != null &&
                                                elementSource.Category != null && elementSource.Category.Id != null)
                                            {
                                                // Only the values are probed this way; a key whose
                                                // Id getter throws lands in the outer catch.
                                                bool isValidId = true;
                                                try
                                                {
                                                    //break here if an exception is thrown for revit delete elements and others
                                                    ElementId idRevitElement = elementSource.Id;
                                                }
                                                catch
                                                {
                                                    isValidId = false;
                                                }
                                                if (isValidId)
                                                {
                                                    ElementInfoCS elementSourceInfo = new ElementInfoCS(elementSource, true);
                                                    selectedElements.Add(elementSourceInfo);
                                                    // allElements is a List, so an element listed under
                                                    // several keys is added once per occurrence.
                                                    allElements.Add(elementSourceInfo);
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                
                try
                {
                    // The selected node's path is captured before the tree is cleared, because the
                    // node objects are replaced by the rebuild.
                    var selectedTreeNode = bidBrowser.TreeView.SelectedNode;
                    List<int> pathsTree2Node = new List<int>();
                    if (selectedTreeNode != null)
                    {
                        pathsTree2Node = new List<int>();
                        // Collected leaf first and then reversed to root first. Example: node
                        // index 2, parent index 0, root index 4 gives [2, 0, 4] and then [4, 0,
                        // 2].
                        FindAllParentNodes(selectedTreeNode, ref pathsTree2Node);
                        try
                        {
                            pathsTree2Node.Reverse(0, pathsTree2Node.Count);
                        }
                        catch { }
                    }
                    // Also fills groupingParameters by reference.
                    var result = elementsToDataTable.BuildTable(allElements, hiddenColumns, ref allParameters,
                      ref commonParameters, _allDocuments, false, true, ref groupingParameters);
                    // A null or empty result leaves the old table and tree untouched.
                    if (result != null && result.Rows.Count > 0)
                    {
                        // Layout stays suspended while the tree is cleared and rebuilt; the catch
                        // block resumes it as well.
                        bidBrowser.dataGridView.SuspendLayout();
                        bidBrowser.treeView.SuspendLayout();

                        this._dataTable = result;
                        // Both the cached tree rows and the nodes are cleared, so Init builds the
                        // tree from the new table only.
                        bidBrowser._treeRows.Clear();
                        bidBrowser.TreeView.Nodes.Clear();
                        bidBrowser.Init(uiApp, this._dataTable, selectedParameters, (BidBrowserControler)(object)controler);
                        bidBrowser.dataGridView.ResumeLayout();
                        bidBrowser.treeView.ResumeLayout();
                        //Восстановление выбранного узла
                        try
                        {
                            // Restoration matches nodes by index position rather than by text, so
                            // it lands on the same node only if the rebuilt tree has the same
                            // shape.
                            if (reselectTreeNode && selectedTreeNode!=null && pathsTree2Node!=null && pathsTree2Node.Count>0)
                            {
                                // The root whose Index equals the first path entry is expanded and
                                // selected, and ReselectTreeViewNode descends from there.
                                foreach (TreeNode elementTreeNode in bidBrowser.treeView.Nodes)
                                {
                                    if (pathsTree2Node[0] == elementTreeNode.Index)
                                    {
                                        elementTreeNode.Expand();
                                        bidBrowser.treeView.SelectedNode = elementTreeNode;
                                        if (pathsTree2Node.Count > 1 && elementTreeNode.Nodes!=null && elementTreeNode.Nodes.Count>0)
                                        {
                                            ReselectTreeViewNode(elementTreeNode, 1, pathsTree2Node);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch (Exception ex)
                {
                    // Resumed here too, so an exception after SuspendLayout does not leave the
                    // controls suspended.
                    bidBrowser.dataGridView.ResumeLayout();
                    bidBrowser.treeView.ResumeLayout();
                    System.Windows.Forms.MessageBox.Show(ex.Message, Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // With no interference, the grid is unbound and the tree cleared, but _dataTable
                // is kept and the form stays open.
                Form form = this.Parent.FindForm();
                if (form != null)
                {
                    bidBrowser.dataGridView.DataSource = null;
                    bidBrowser.TreeView.Nodes.Clear();
                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messageNoInterference"), Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

        }

        /// <summary>
        /// Collects elements exactly like RegenerateTree. It differs in removing duplicate rows
        /// before binding, building through InitIntersection with the interference dictionaries,
        /// swallowing errors without a message, and, when there is no interference, emptying
        /// _dataTable and closing the form.
        /// </summary>
        public void RegenerateTreeInterferenceWithTable(bool reselectTreeNode = false)
        {
            //Если отображался результат интерференции с помощью дерева
            if (bidBrowser.ElementsDictionary != null && bidBrowser.ElementsDictionary.Count>0)
            {
                    allParameters = new Dictionary<string, ParameterInfo>();
                    hiddenColumns = new HashSet<string>();
                    commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
                    ElementsToDataTable elementsToDataTable = new ElementsToDataTable(false);
                    allElements = new List<ElementInfoCS>();
                    selectedElements = new HashSet<ElementInfoCS>();
                    
                    //Извлечение объектов из результата расчета
                    foreach (KeyValuePair<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>> ener in bidBrowser.ElementsDictionary)
                    {
                        try
                        {
                            if(ener.Key!=null &&
                                ener.Key.Category != null && ener.Key.Category.Id != null)
                            {
                                ElementInfoCS resultElement = new ElementInfoCS(ener.Key, true);
                                selectedElements.Add(resultElement);
                                allElements.Add(resultElement);
                                if (ener.Value != null && ener.Value.Count > 0)
                                {
                                    foreach (Autodesk.Revit.DB.Element elementSource in ener.Value)
                                    {
                                        try
                                        {
                                            if (elementSource != null &&
                                                elementSource.Category != null && elementSource.Category.Id != null)
                                            {
                                                bool isValidId = true;
                                                try
                                                {
                                                    //break here if an exception is thrown for revit delete elements and others
                                                    ElementId idRevitElement = elementSource.Id;
                                                }
                                                catch
                                                {
                                                    isValidId = false;
                                                }
                                                if (isValidId)
                                                {
                                                    ElementInfoCS elementSourceInfo = new ElementInfoCS(elementSource, true);
                                                    selectedElements.Add(elementSourceInfo);
                                                    allElements.Add(elementSourceInfo);
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                
                try
                {
                    var selectedTreeNode = bidBrowser.TreeView.SelectedNode;
                    List<int> pathsTree2Node = new List<int>();
                    if (selectedTreeNode != null)
                    {
                        pathsTree2Node = new List<int>();
                        FindAllParentNodes(selectedTreeNode, ref pathsTree2Node);
                        try
                        {
                            pathsTree2Node.Reverse(0, pathsTree2Node.Count);
                        }
                        catch { }
                    }
                    var result = elementsToDataTable.BuildTable(allElements, hiddenColumns, ref allParameters,
                      ref commonParameters, _allDocuments, false, true, ref groupingParameters);
                    if (result != null && result.Rows.Count > 0)
                    {
                        // Applied by reference before binding, so rows from elements listed under
                        // several keys are reduced first.
                        AddUniqueIDandRemoveDublicatedRows(ref result);
                        
                        bidBrowser.dataGridView.SuspendLayout();
                        bidBrowser.treeView.SuspendLayout();

                        this._dataTable = result;
                        bidBrowser._treeRows.Clear();
                        bidBrowser.TreeView.Nodes.Clear();
                        // Receives the element and space dictionaries, the run table and the tree
                        // controller, so the tree is built from the interference results rather
                        // than from the table alone.
                        bidBrowser.InitIntersection(uiApp, _dataTable, selectedParameters, controler, uiApp.ActiveUIDocument.Document, null, bidBrowser.ElementsDictionary,bidBrowser.elementSpaceDictionary,bidBrowser.InterferenceRunManagerTable, bidBrowser.treeViewController);
                        bidBrowser.dataGridView.ResumeLayout();
                        bidBrowser.treeView.ResumeLayout();
                        //Восстановление выбранного узла
                        try
                        {
                            if (reselectTreeNode && selectedTreeNode!=null && pathsTree2Node!=null && pathsTree2Node.Count>0)
                            {
                                foreach (TreeNode elementTreeNode in bidBrowser.treeView.Nodes)
                                {
                                    if (pathsTree2Node[0] == elementTreeNode.Index)
                                    {
                                        elementTreeNode.Expand();
                                        bidBrowser.treeView.SelectedNode = elementTreeNode;
                                        if (pathsTree2Node.Count > 1 && elementTreeNode.Nodes!=null && elementTreeNode.Nodes.Count>0)
                                        {
                                            ReselectTreeViewNode(elementTreeNode, 1, pathsTree2Node);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }
            }
            else
            {
                Form form = this.Parent.FindForm();
                if (form != null)
                {
                    // A fresh empty table replaces the old one before the form is closed.
                    this._dataTable = new DataTable();
                    
                    bidBrowser.dataGridView.DataSource = null;
                    bidBrowser._treeRows.Clear();
                    bidBrowser.TreeView.Nodes.Clear();
                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messageNoInterference"), Localization.GetString("commandInterferenceCheck"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    form.Close();
                }
            }

        }
        
        /// <summary>
        /// At each level, the child whose Index equals the next path entry is expanded and
        /// selected, then the search recurses one level deeper. The deepest matched node ends up
        /// selected; if no child matches, the last matched ancestor stays selected. The bounds
        /// check stops the descent once the path is used up.
        /// </summary>
        private void ReselectTreeViewNode(TreeNode node, int indexInPaths, List<int> pathToReselectNode)
        {
            foreach (TreeNode insideNode in node.Nodes)
            {
                if (indexInPaths < pathToReselectNode.Count && pathToReselectNode[indexInPaths] == insideNode.Index)
                {
                    insideNode.Expand();
                    bidBrowser.treeView.SelectedNode = insideNode;
                    if (insideNode.Nodes != null && insideNode.Nodes.Count > 0)
                    {
                        ReselectTreeViewNode(insideNode, indexInPaths+1, pathToReselectNode);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the node's own index, then each ancestor's, up to a root, giving a leaf-first
        /// list. A null node adds nothing.
        /// </summary>
        private void FindAllParentNodes(TreeNode node, ref List<int> parentIndexes)
        {
            if (node != null)
            {
                parentIndexes.Add(node.Index);
                if (node.Parent != null)
                {
                    FindAllParentNodes(node.Parent, ref parentIndexes);
                }
            }
        }

        /// <summary>
        /// The first tree selection after selectedElements is filled filters rows to those
        /// elements, then unsubscribes this handler and empties the set, so it runs only once. With
        /// an empty set it only makes sure the set is non-null.
        /// </summary>
        public virtual void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
            if (selectedElements != null && selectedElements.Count > 0)
            {
                bidBrowser.FilterRows((a) => selectedElements.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
                this.bidBrowser.TreeAfterSelect -= this.bidBrowser_TreeAfterSelect;
                selectedElements.Clear();
            }
            else
            {
                selectedElements = new HashSet<ElementInfoCS>();
            }
        }

        /// <summary>
        /// DataGridView_CellBeginEdit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // An attached CellBeginEdit handler replaces the default rule entirely.
            if (this.CellBeginEdit != null)
            {
                this.CellBeginEdit(sender, e);
                return;
            }

            DataGridView dataGridView = (DataGridView)sender;
            // The hidden per-row cell holds the parameter names editable for that element. Editing
            // is cancelled when the column isn't one of them or when the element is read-only.
            HashSet<string> parameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
            if (!parameters.Contains(dataGridView.Columns[e.ColumnIndex].Name) ||
                ((ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value).ReadOnly)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// DataGridView_CellFormatting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Same override pattern as CellBeginEdit; exceptions from the external handler are
            // ignored.
            if (this.CellFormatting != null)
            {
                try
                {
                    this.CellFormatting(sender, e);
                }
                catch
                { }
                return;
            }
            try
            {
                DataGridView dataGridView = (DataGridView)sender;
                HashSet<string> parameters = (HashSet<string>)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;
                ElementInfoCS ElementInfo = (ElementInfoCS)dataGridView.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;
                // Besides colouring, this marks the cell itself ReadOnly during formatting, so it
                // stays read-only afterwards. Columns that are already read-only keep their own
                // style.
                if (!parameters.Contains(dataGridView.Columns[e.ColumnIndex].Name) || ElementInfo.ReadOnly)
                {
                    if (!dataGridView.Columns[e.ColumnIndex].ReadOnly)
                    {
                        e.CellStyle.BackColor = GlobalColorValues.ReadOnlyAndType;
                        dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Элементы удаляются из документа при удалении строки
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргумент.</param>
        private void bidBrowser_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Deleting a data row deletes the element it holds from the active document.
            ElementInfoCS element = (ElementInfoCS)e.Row["ZALTEZAElementHid"];
            DocumentUtils.DeleteElement(this.uiApp.ActiveUIDocument.Document, element.Element);
        }
        /// <summary>
        /// Отменяет события, связанные с ошибкой данных..
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргумент.</param>
        private void DataGridView_DataEror(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError at all keeps the grid's default error dialog from appearing.
            e.Cancel = true;
        }
        /// <summary>
        /// Задание параметра с определенным наименованием и типом
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргумент.</param>
        public void DataGridView_CellValueChangedTypeParam(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = null;
            try
            {
                // An index with no row, such as the -1 raised for header changes, throws here and
                // ends the method through the null check.
                row = this.bidBrowser.DataGridView.Rows[e.RowIndex];
            }
            catch
            {

            }
            if (row == null)
            {
                return;
            }
            ElementInfoCS elementInfo = (ElementInfoCS)row.Cells["ZALTEZAElementHid"].Value;
            if (elementInfo.ReadOnly)
            {
                return;
            }
            //Извелчение Autodesk.Revit.DB.Element из ElementInfoCS
            Element element = elementInfo.Element;
            //Имя параметра по имени столбца
            string paramName = this.bidBrowser.DataGridView.Columns[e.ColumnIndex].Name;
            //Получение типа элемента
            element = ElementInfoUtils.GetObjectTypeAsElement(element,null);
            if (element == null)
            {
                return;
            }
            // The parameter is found by the column name; when none is found, nothing is written.
            Parameter param = ParameterUtilsAc.GetParameter(element, paramName);
            if (param != null)
            {
                try
                {
                    if (!(row.Cells[e.ColumnIndex].Value is DBNull))
                    {
                        switch (param.StorageType)
                        {
                            case StorageType.Double:
                                // Cell values are in display units and are converted to API units
                                // before Set. The cell must hold a boxed double for this cast.
                                double digit=UnitsToApiConversionExtensionMethods.Parameter_DUT_ToApi((double)row.Cells[e.ColumnIndex].Value, param);
                                param.Set(digit);
                                break;
                            case StorageType.Integer:
                                // Yes/No parameters are stored as Integer, so a bool cell becomes
                                // 1 or 0.
                                if (param.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                {
                                    param.Set((bool)row.Cells[e.ColumnIndex].Value == true ? 1 : 0);
                                }
                                else
                                {
                                    param.Set((int)row.Cells[e.ColumnIndex].Value);
                                }
                                break;
                            case StorageType.String:
                                param.Set((string)row.Cells[e.ColumnIndex].Value);
                                break;
                        }
                    }
                    //если пустая ячейка
                    else
                    {
                        // An empty cell writes zero for a double, zero for a non-Yes/No integer
                        // and an empty string for text. Yes/No and other storage types are left
                        // unchanged.
                        switch (param.StorageType)
                        {
                            case StorageType.Double:
                                double digit = UnitsToApiConversionExtensionMethods.Parameter_DUT_ToApi(0, param);
                                param.Set(digit);
                                break;
                            case StorageType.Integer:
                                if (param.Definition.GetDataType() != SpecTypeId.Boolean.YesNo)
                                {
                                    param.Set(0);
                                }
                                break;
                            case StorageType.String:
                                param.Set("");
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a cast of an unexpected cell type, is reported with
                    // the parameter name as the caption.
                    System.Windows.Forms.MessageBox.Show(ex.Message, paramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        protected virtual void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            // Clearing the copied cells disables paste after rebinding, since row and column
            // positions may no longer match.
            this.cells = null;
            foreach (DataGridViewColumn column in ((DataGridView)sender).Columns)
            {
                // A column is hidden if it appears in hiddenColumns, or, when that set is present,
                // in hiddenColumns4BimTree.
                column.Visible = !this.hiddenColumns.Contains(column.Name);
                if (column.Visible && this.hiddenColumns4BimTree != null)
                {
                    column.Visible = !this.hiddenColumns4BimTree.Contains(column.Name);
                }
            }
            // Localization runs after visibility is set, on the rebound columns.
            SetGridMultiLanguage();
        }
        /// <summary>
        /// Bound rows!=table.Rows
        /// https://stackoverflow.com/questions/35173164/datarow-versions-after-loadfromdatatable
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public DataRow GetBoundRow(DataGridViewRow row)
        {
            //if our data table is the source, just return the bound row
            if (row.DataBoundItem is DataRow)
                return row.DataBoundItem as DataRow;

            //if our datatable is wrapped in a DataView we need to do some more work.
            if (row.DataBoundItem is DataRowView)
            {
                var dataRowView = row.DataBoundItem as DataRowView;
                if (dataRowView != null)
                    return dataRowView.Row;
            }
            // Null when the row has no bound item or the item is of another type.
            return null;
        }

        /// <summary>
        /// Builds a name/Parameter table; a value that isn't a Parameter is added as null. The sort
        /// applies to DefaultView only, so Rows keeps insertion order.
        /// </summary>
        private static DataTable PrepareDataTable(List<KeyValuePair<string, object>> allParameters)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Parameter Name", typeof(string));
            dataTable.Columns.Add("Parameter", typeof(Parameter));
            foreach (KeyValuePair<string, object> allParameter in allParameters)
            {
                dataTable.Rows.Add(allParameter.Key, allParameter.Value as Parameter);
            }
            dataTable.DefaultView.Sort = "Parameter Name";
            return dataTable;
        }

    }
}
