using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CheckBox = System.Windows.Forms.CheckBox;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class BidBrowserElementManager
    {
        protected BidBrowser _bidBrowser;
        protected string _objectColumnName;
        protected UIApplication _uiApp;
        protected Document _document;
        protected UIDocument _uidoc;
        protected List<Element> _selectedElements;
        protected List<Element> _hiddenElements;
        protected Form _form;
        protected bool _dynamicSectionBoxStatus;
        protected CheckBox _checkBoxDynamicSectionBox;
        protected BidBrowserDynamicSectionBoxCreator _dynamicSectionBox;
        protected bool _linkedFile;
        protected Panel _panel;//выводить селекторы и чекбоксы в панель
        protected TableLayoutPanel _tableLayoutPanelDynamicBox;//выводить селекторы и чекбоксы в панель
        protected bool _isLoaded;//для проверки загружены ли данные.

        protected int _x = 25;
        protected int _y = 25;

        public bool _deleteCompleted = true;

        public BidBrowserElementManager() { }

        public BidBrowserElementManager(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = _bidBrowser.Parent.FindForm();
        }
        protected void Init(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = _bidBrowser.Parent.FindForm();
        }

        public BidBrowserElementManager(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp, int dynamicSectionBoxX, int dynamicSectionBoxY)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = _bidBrowser.Parent.FindForm();
            _x = dynamicSectionBoxX;
            _y = dynamicSectionBoxY;
        }

        public BidBrowserElementManager(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp, Panel panel)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = _bidBrowser.Parent.FindForm();
            _panel = panel;
        }

        public BidBrowserElementManager(Form form, BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp, Panel panel)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = form;
            _panel = panel;
        }
        protected void Init(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp, int dynamicSectionBoxX, int dynamicSectionBoxY)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = _bidBrowser.Parent.FindForm();
            _x = dynamicSectionBoxX;
            _y = dynamicSectionBoxY;
        }
        public void SetDynamicSectionBoxVisible(bool visible)
        {
            if (_checkBoxDynamicSectionBox != null)
            {
                _checkBoxDynamicSectionBox.Visible = visible;
            }
        }
        public virtual void GenerateElementSelectionFunction()
        {
            _checkBoxDynamicSectionBox = new CheckBox();
            _checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
            _checkBoxDynamicSectionBox.Text = Ac.Mui.Localization.GetString("checkBoxDynamicSectionBox");
            _checkBoxDynamicSectionBox.AutoSize = true;
            if (_panel != null)
            {
                _panel.Controls.Add(_checkBoxDynamicSectionBox);
            }
            else if (_tableLayoutPanelDynamicBox != null)
            {
                _checkBoxDynamicSectionBox.Anchor = AnchorStyles.Bottom;
                _tableLayoutPanelDynamicBox.Controls.Add(_checkBoxDynamicSectionBox, 0, 0);
            }
            else
            {
                _checkBoxDynamicSectionBox.Location = new System.Drawing.Point(_x, _y);                // данные координаты отображаются при выборе элемента из списка 
                _form.Controls.Add(_checkBoxDynamicSectionBox);
            }

            _checkBoxDynamicSectionBox.BringToFront();

            _checkBoxDynamicSectionBox.CheckedChanged += checkBoxDynamicSectionBox_CheckedChanged;

            ToolStripMenuItem toolItem = new ToolStripMenuItem();
            toolItem.Name = "menuItemRefreshView";
            toolItem.Tag = "menuItemRefreshView";
            toolItem.Size = new System.Drawing.Size(203, 22);
            toolItem.Text = Ac.Mui.Localization.GetString("menuItemRefreshView");
            _bidBrowser.GridContextMenu.Items.Add(toolItem);
            toolItem.Click += new System.EventHandler(miRefreshView_Click);

            ToolStripSeparator toolSeparator = new ToolStripSeparator();
            toolSeparator.Size = new System.Drawing.Size(203, 6);
            toolSeparator.Name = "menuItemSeparator";
            _bidBrowser.GridContextMenu.Items.Add(toolSeparator);

            ToolStripMenuItem toolItem1 = new ToolStripMenuItem();
            toolItem1.Name = "menuItemShowElementById";
            toolItem1.Tag = "menuItemShowElementById";
            toolItem1.Size = new System.Drawing.Size(203, 22);
            toolItem1.Text = Ac.Mui.Localization.GetString("menuItemShowElementById");
            _bidBrowser.GridContextMenu.Items.Add(toolItem1);
            toolItem1.Click += new System.EventHandler(miShowElementById_Click);

            ToolStripMenuItem toolItem2 = new ToolStripMenuItem();
            toolItem2.Name = "menuItemIsolateSelectedElementsInActiveView";
            toolItem2.Tag = "menuItemIsolateSelectedElementsInActiveView";
            toolItem2.Size = new System.Drawing.Size(203, 22);
            toolItem2.Text = Ac.Mui.Localization.GetString("menuItemIsolateSelectedElementsInActiveView");
            _bidBrowser.GridContextMenu.Items.Add(toolItem2);
            toolItem2.Click += new System.EventHandler(miIsolateSelectedElementsInActiveView_Click);

            ToolStripMenuItem toolItem3 = new ToolStripMenuItem();
            toolItem3.Name = "menuItemUnhideHiddenElements";
            toolItem3.Tag = "menuItemUnhideHiddenElements";
            toolItem3.Size = new System.Drawing.Size(203, 22);
            toolItem3.Text = Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements");
            _bidBrowser.GridContextMenu.Items.Add(toolItem3);
            toolItem3.Click += new System.EventHandler(miUnhideHiddenElements_Click);

            _bidBrowser.dataGridView.SelectionChanged += new System.EventHandler(dataGridView_SelectionChanged);          //динамическое построение секционного бокса
            _bidBrowser.BeforeSelectColumns += new System.EventHandler(_bidBrowser_BeforeSelectColumns);
            _bidBrowser.AfterSelectColumns += new System.EventHandler(_bidBrowser_AfterSelectColumns);
            _bidBrowser.TreeAfterSelect += new System.EventHandler(_bidBrowser_TreeAfterSelect);
            _form.FormClosed += new FormClosedEventHandler(_form_FormClosed);

            _isLoaded = true;
        }

        private void _bidBrowser_AfterSelectColumns(object sender, EventArgs e)
        {
            try
            {
                _isLoaded = true;                                   //конец загрузки данных в таблицу            
                SelectElementsInProject();                          //выбор элементов в проекте
            }
            catch (Exception) { }
        }

        private void _bidBrowser_BeforeSelectColumns(object sender, EventArgs e)
        {
            _isLoaded = false;                                      //начало загрузки данных в таблицу 
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                SelectElementsInProject();  //метод выбора элементов на основе выбранных строк в таблице
            }
            catch (Exception) { }
        }

        private void SelectElementsInProject()
        {
            try
            {
                if (_isLoaded) //проверка загружены ли данные в таблицу
                {
                    if (_linkedFile == true)    //отключение компонент для файлов связи (связи REVIT)
                    {
                        DisableMenuItems();
                    }
                    else
                    {
                        EnableMenuItems();
                    }
                    RetrieveSelectedRows(); //метод, получения данных о выбранных строках
                }
            }
            catch (Exception) { }
        }

        private void RetrieveSelectedRows()//метод, получения данных о выбранных строках
        {
            _selectedElements = new List<Element>();
            try
            {
                if (_deleteCompleted) //проверка завершения функции для удаления элементов, в противном случае данный метод вызовет ошибку, при попытке получить выбранный элемент, которого фактически нет.
                {
                    SelectionUtils.ClearSelection(_uidoc); //отчистка выбранных элементов в проекте

                    var selectedRows = _bidBrowser.dataGridView.SelectedCells // получение выбранных строк в таблице
                    .Cast<DataGridViewCell>()
                    .Select(cell => cell.OwningRow)
                    .Distinct();

                    EnableMenuItems();
                    foreach (DataGridViewRow item in selectedRows)
                    {
                        if (item.DataGridView.Columns.Contains(_objectColumnName)) // поиск в таблице элемента с именем, указанным при инициализации формы
                        {
                            if (item.Cells[_objectColumnName].Value is  Element) //если столбец содержит объект REVIT, тогда отобразить его.
                            {
                                _selectedElements.Add(item.Cells[_objectColumnName].Value as Element);//добавление элемента в выбранную коллекцию.
                            }
                            if (item.Cells[_objectColumnName].Value is ElementInfoCS) //если столбец содержит объект REVIT, тогда отобразить его.
                            {
                                _selectedElements.Add(((ElementInfoCS)item.Cells[_objectColumnName].Value).Element);//добавление элемента в выбранную коллекцию.
                            }
                        }
                    }
                    bool elementIsNotNull = true;
                    foreach (Element item in _selectedElements)
                    {
                        if (item == null || _linkedFile == true) //если выбранный элемент пустой, тогда отключить все выбранные функции
                        {
                            DisableMenuItems();
                            elementIsNotNull = false;
                            break;
                        }
                    }

                    if (elementIsNotNull)
                    {
                        try
                        {
                            SelectionUtils.SelectElementsInDocument(_uidoc, _selectedElements, false); //Выбрать элементы в проекте
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (_checkBoxDynamicSectionBox != null)
                {
                    if (_checkBoxDynamicSectionBox.Checked)
                    {
                        _dynamicSectionBox = new BidBrowserDynamicSectionBoxCreator(_uidoc);
                        if (_dynamicSectionBox.cantCreate)
                        {
                            _checkBoxDynamicSectionBox.Checked = false;
                        }
                        _dynamicSectionBoxStatus = !_dynamicSectionBox.cantCreate;
                    }
                    else
                    {
                        _dynamicSectionBox.ResetSectionBox();
                        _uidoc.RefreshActiveView();
                        _dynamicSectionBoxStatus = false;
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void _bidBrowser_TreeAfterSelect(object sender, EventArgs e)
        {
            try
            {
                if (_dynamicSectionBoxStatus)//динамическое построение секционного бокса вида
                {
                    _dynamicSectionBox.BoxLevelsWithSelectedElements(_bidBrowser.dataGridView, _objectColumnName, _document);
                }
                else if (_dynamicSectionBox != null)
                {
                    _dynamicSectionBox.ResetSectionBox();
                    _uidoc.RefreshActiveView();
                }
            }
            catch (Exception)
            { }
        }

        private void miUnhideHiddenElements_Click(object sender, EventArgs e)  //вызов метода, для отображения скрытых элементов, которые ранее было скрыты
        {
            try
            {
                if (_hiddenElements.Count > 0) //если скрытые элементы есть в списке, вызвать метод их отображения
                {
                    UnhideHiddenElements(_hiddenElements);//метод, отображения скрытых элементов
                }
            }
            catch (Exception)
            { }
        }
        public void _form_FormClosed(object sender, FormClosedEventArgs e) //при закрытии формы, показать все скрытые элементы, если они есть в списке, а так же сбросить созданный секционный бокс
        {
            try
            {
                UnhideHiddenElements(_hiddenElements); //метод, отображения скрытых элементов

                if (_dynamicSectionBox != null)
                {
                    _dynamicSectionBox.ResetSectionBox();
                    _uidoc.RefreshActiveView();
                }
            }
            catch (Exception)
            { }
        }

        private void miIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e) //метод, для изоляции выбранных элементов
        {
            try
            {
                if (_selectedElements != null)
                {
                    _selectedElements.Clear(); //сбросить выбранные элементы
                }
                RetrieveSelectedRows(); //получить выбранные строки и элементы
                List<Element> elementsToIsolate = new List<Element>(); //коллекция элементов, которые будут изолированы

                foreach (Element item in _selectedElements) //перебор выбранных строк
                {
                    if (item != null && _linkedFile == false) //если элемент не пустой, и не является файлом связью, тогда добавить его в коллекцию изоляции элементов
                    {
                        elementsToIsolate.Add(item);
                    }
                }

                InitIsolateElements(elementsToIsolate); //метод, для вызова метода изоляции элементов с созданием транзакции, в который выбран активный вид
            }
            catch (Exception)
            { }
        }

        private void InitIsolateElements(List<Element> elementsToIsolate) //метод, для вызова метода изоляции элементов с созданием транзакции, в который выбран активный вид
        {
            try
            {
                View view = _document.ActiveView;
                IsolateElements(elementsToIsolate, view); //метод вызова изоляции элементов
            }
            catch (Exception)
            { }
        }

        private void IsolateElements(List<Element> elementsToIsolate, View view)//метод изоляции элементов
        {
            SubTransaction subTrans = null;
            try
            {
                if (_hiddenElements.Count > 0) //если скрытые элементы есть в списке, вызвать метод их отображения
                {
                    UnhideHiddenElements(_hiddenElements); //метод, отображения скрытых элементов
                }

                subTrans = new SubTransaction(_document);
                if (subTrans.Start() == TransactionStatus.Started) //если транзакция запустилась
                {
                    // поиск элементов, подходящих к критериям. Критерии основываются на неисключении элемента, а так же его виденостью.
                    foreach (Element element in new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType().ToElements())
                    {
                        if (!elementsToIsolate.Contains(element) && element.CanBeHidden(view) && !element.IsHidden(view))
                        {
                            _hiddenElements.Add(element);//ссылка на элемент, который выполняет условие критерии
                        }
                    }
                    try
                    {
                        ViewUtils.HideElements(view, _hiddenElements); //скрыть элементы, подходящие по критериям передав в метод активный вид, и созданный список, подходящих элементов.
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("ERROR: " + ex.Message);
                    }

                    _hiddenElements.RemoveAll((x) => x != null && x.IsHidden(view) == false); // удалить из списка скрытых элементов все, которые не скрыты.
                    elementsToIsolate.RemoveAll((x) => x != null && x.IsHidden(view)); //удалить из списка элементов, которые должны быть изолированы, все, которые скрыты.
                }

                subTrans.Commit(); //закрыть транзакцию
                _document.Regenerate(); //обновить проект
                _uidoc.RefreshActiveView(); //обновить активный вид
            }
            catch (Exception)
            {
                if (subTrans.GetStatus() == TransactionStatus.Started)  //если статус транзакции - запущена, закрыть с ошибкой транзакцию методом RollBack();
                    subTrans.RollBack();
            }
        }

        private void miShowElementById_Click(object sender, EventArgs e) //метод, для отображения (Show) выбранных элементов
        {
            try
            {
                RetrieveSelectedRows(); //метод, получающий выбранные строки и их значения в таблице
                ElementSet elementsToShow = new ElementSet();           // отображаемая коллекция элементов на основе класса ElementSet

                foreach (Element item in _selectedElements) //перебор выбранных элементов
                {
                    if (item != null && _linkedFile == false) //если элемент не пустой, и не является файлом связью, тогда добавить его в коллекцию отображения элементов
                    {
                        elementsToShow.Insert(item);
                    }
                }
                _form.Hide();//скрыть текущую форму
                _uiApp.ActiveUIDocument.ShowElements(elementsToShow); // вызвать у ActiveUIDocument, метод ShowElements, передав в него коллекцию элементов, для их отображения
            }
            catch (Exception)
            { }
        }

        private void miRefreshView_Click(object sender, EventArgs e) //обновить активный вид
        {
            try
            {
                _uidoc.RefreshActiveView(); //обновить активный вид
            }
            catch (Exception)
            { }
        }

        private void UnhideHiddenElements(List<Element> elements) //метод, для отображения ранее скрытых элементов
        {
            SubTransaction subTrans = null;
            try
            {
                if (elements.Count > 0)
                {
                    subTrans = new SubTransaction(_document); //создать транзакцию

                    if (subTrans.Start() == TransactionStatus.Started) //если транзакция запущена
                    {
                        foreach (Element item in elements) //перебрать список скрытых элементов
                        {
                            if (item != null && item.IsHidden(_document.ActiveView))  //если элемент не пустой и является скрытым
                            {
                                ViewUtils.UnHideElement(_document.ActiveView, item); //вызов метода отображения элемента, в котором передается активный вид, а так же ссылка на элемент, который будет отображен.
                            }
                        }
                        elements.Clear();  //после завершения перебора, очистка коллекции со скрытыми элементами

                        subTrans.Commit(); //завершить транзакцию
                        _document.Regenerate(); //обновить проект
                        _uidoc.RefreshActiveView(); //обновить активный вид
                    }
                }
            }
            catch (Exception)
            {
                if (subTrans.GetStatus() == TransactionStatus.Started)  //если статус транзакции - запущена, закрыть с ошибкой транзакцию методом RollBack(); 
                    subTrans.RollBack();
            }
        }
        public void DisableMenuItems() //метод, для отключения функций
        {
            _bidBrowser.GridContextMenu.Items["menuItemRefreshView"].Enabled = false;
            _bidBrowser.GridContextMenu.Items["menuItemShowElementById"].Enabled = false;
            _bidBrowser.GridContextMenu.Items["menuItemIsolateSelectedElementsInActiveView"].Enabled = false;
            _bidBrowser.GridContextMenu.Items["menuItemUnhideHiddenElements"].Enabled = false;
        }
        public void LinkedFile(bool yes) //метод, для определения, выбран ли элемент, который относится к внешней связи.
        {
            if (yes)
            {
                _linkedFile = true;
            }
            else
            {
                _linkedFile = false;
            }
        }
        public void EnableMenuItems()  //метод, для включения функций
        {
            _bidBrowser.GridContextMenu.Items["menuItemRefreshView"].Enabled = true;
            _bidBrowser.GridContextMenu.Items["menuItemShowElementById"].Enabled = true;
            _bidBrowser.GridContextMenu.Items["menuItemIsolateSelectedElementsInActiveView"].Enabled = true;
            _bidBrowser.GridContextMenu.Items["menuItemUnhideHiddenElements"].Enabled = true;
        }
    }
}
