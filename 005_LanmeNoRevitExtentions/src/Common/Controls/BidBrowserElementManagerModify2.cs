using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using View = Autodesk.Revit.DB.View;
using Point = System.Drawing.Point;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>BidBrowserElementManager a partir esta clase se maneja la herramienta de Bid dentro de Revit
    /// <para> Version: 1.0.0.0</para>
    /// <para>Fecha: 20/11/2015 </para>
    /// <para>Nombre: BidBrowserElementManager</para>
    /// <para>Requerimientos: BidBrowser, Autodesk.Revit.DB, Autodesk.Revit.UI (System.Windows.Forms) </para>
    /// </summary> 
    public class BidBrowserElementManagerModify2
    {
        

        #region Propiedades
        protected BidBrowserModify2 _bidBrowser;
        protected string _objectColumnName;
        protected UIApplication _uiApp;
        protected Document _document;
        protected UIDocument _uidoc;
        protected List<Element> _selectedElements;
        protected List<Element> _hiddenElements;
        private View _hiddenElementsView;
        public bool _modellesForm;
        protected Form _form;
        protected bool _dynamicSectionBoxStatus;
        protected CheckBox _checkBoxDynamicSectionBox;
        protected BidBrowserDynamicSectionBoxCreator _dynamicSectionBox;
        protected bool _linkedFile;
        protected Panel _panel;
        public bool _isLoaded;

        /// <summary>
        /// CheckBox que se creará al arrancar el modeless y que permitirá fijar el Section Box
        /// </summary>
        public CheckBox CheckBoxDynamicSectionBox
        {
            get
            {
                return _checkBoxDynamicSectionBox;
            }
        }

        /// <summary>
        /// Panel que se utilizará para añadir el panel de selección dinámica de alcance del Section Box
        /// </summary>
        public Panel PanelForDynamicSectionBox
        {
            get
            {
                return _panel;
            }
            set
            {
                _panel = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Inicializamos el constructor de la clase para establecer las funcionalidades de clic derecho del modeless.
        /// </summary>
        /// <param name="formBidBrowser"> _bidBrowser</param>
        /// <param name="elementObjectColumnName">Nombre de la columna principal. Contendrá el ElementID </param>
        /// <param name="uiApp">Autodesk.Revit.UI.UIApplication </param>
        public BidBrowserElementManagerModify2(BidBrowserModify2 formBidBrowser, string elementObjectColumnName, UIApplication uiApp)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = _bidBrowser.Parent.FindForm();
        }

        /// <summary>
        /// Inicializamos el constructor de la clase para establecer las funcionalidades de clic derecho del modeless.
        /// </summary>
        /// <param name="formBidBrowser">_bidBrowser</param>
        /// <param name="elementObjectColumnName">Nombre de la columna principal. Contendrá el ElementID </param>
        /// <param name="uiApp">Autodesk.Revit.UI.UIApplication </param>
        protected void Init(BidBrowserModify2 formBidBrowser, string elementObjectColumnName, UIApplication uiApp)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            _form = _bidBrowser.Parent.FindForm();
        }

        /// <summary>
        /// Inicializamos el constructor de la clase para establecer las funcionalidades de clic derecho del modeless.
        /// </summary>
        /// <param name="formBidBrowser"> _bidBrowser</param>
        /// <param name="elementObjectColumnName">Nombre de la columna principal. Contendrá el ElementID </param>
        /// <param name="uiApp">Autodesk.Revit.UI.UIApplication </param>
        /// <param name="dynamicSectionBoxX">Posición x del CheckBox de DynamicSectionBox</param>
        /// <param name="dynamicSectionBoxY">Posición y dle CheckBox de DynamicSectionBox</param>
        public BidBrowserElementManagerModify2(BidBrowserModify2 formBidBrowser, string elementObjectColumnName, UIApplication uiApp, int dynamicSectionBoxX, int dynamicSectionBoxY)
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

        /// <summary>
        /// Inicializamos el constructor de la clase para establecer las funcionalidades de clic derecho del modeless.
        /// </summary>
        /// <param name="formBidBrowser">_bidBrowser</param>
        /// <param name="elementObjectColumnName">Nombre de la columna principal. Contendrá el ElementID </param>
        /// <param name="uiApp"> Autodesk.Revit.UI.UIApplication </param>
        /// <param name="panel">Panel que contendrá el panel de gestión del DynamicSectionBox</param>
        public BidBrowserElementManagerModify2(BidBrowserModify2 formBidBrowser, string elementObjectColumnName, UIApplication uiApp, Panel panel)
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

        /// <summary>
        /// Inicializamos el constructor de la clase para establecer las funcionalidades de clic derecho del modeless.
        /// </summary>
        /// <param name="form">Formulario donde se cargarán los elementos</param>
        /// <param name="formBidBrowser"> _bidBrowser</param>
        /// <param name="elementObjectColumnName">Nombre de la columna principal. Contendrá el ElementID </param>
        /// <param name="uiApp">Autodesk.Revit.UI.UIApplication </param>

        public BidBrowserElementManagerModify2(Form form, BidBrowserModify2 formBidBrowser, string elementObjectColumnName, UIApplication uiApp, Panel panel)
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

        /// <summary>
        /// Inicializamos el constructor de la clase para establecer las funcionalidades de clic derecho del modeless.
        /// </summary>
        /// <param name="formBidBrowser"> _bidBrowser</param>
        /// <param name="elementObjectColumnName">Nombre de la columna principal. Contendrá el ElementID </param>
        /// <param name="uiApp">Autodesk.Revit.UI.UIApplication </param>
        /// <param name="dynamicSectionBoxX">Posición x del CheckBox de DynamicSectionBox</param>
        /// <param name="dynamicSectionBoxY">Posición y dle CheckBox de DynamicSectionBox</param>
        protected void Init(BidBrowserModify2 formBidBrowser, string elementObjectColumnName, UIApplication uiApp, int dynamicSectionBoxX, int dynamicSectionBoxY)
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

        /// <summary>
        /// Método principal de la clase donde se establecen las configuraciones del modeless al clicar en menú contextual y por tanto las opciones para seleccionar filtrar y aislar en la vista elementos
        /// </summary>
        public virtual void GenerateElementSelectionFunction()
        {
            #region Modeless shortcuts
            _checkBoxDynamicSectionBox = new CheckBox();
            _checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
            _checkBoxDynamicSectionBox.Text = Localization.GetString("checkBoxDynamicSectionBox");
            _checkBoxDynamicSectionBox.AutoSize = true;
            if (_panel != null)
            {
                _panel.Controls.Add(_checkBoxDynamicSectionBox);
            }
            else
            {
                _checkBoxDynamicSectionBox.Location = new Point(_x, _y);
                _form.Controls.Add(_checkBoxDynamicSectionBox);
            }

            _checkBoxDynamicSectionBox.BringToFront();
            _checkBoxDynamicSectionBox.CheckedChanged += checkBoxDynamicSectionBox_CheckedChanged;
            ToolStripSeparator miSeparator = new ToolStripSeparator();
            miSeparator.Size = new Size(203, 6);
            miSeparator.Name = "miSeparator";
            _bidBrowser.GridContextMenu.Items.Add(miSeparator);

            ToolStripMenuItem miRefreshView = new ToolStripMenuItem();
            miRefreshView.Name = "menuItemRefreshView";
            miRefreshView.Tag = "menuItemRefreshView";
            miRefreshView.Size = new Size(203, 22);
            miRefreshView.Text = Localization.GetString("menuItemRefreshView");
            _bidBrowser.GridContextMenu.Items.Add(miRefreshView);
            miRefreshView.Click += new EventHandler(miRefreshView_Click);

            ToolStripMenuItem miShowElementById = new ToolStripMenuItem();
            miShowElementById.Name = "menuItemShowElementById";
            miShowElementById.Tag = "menuItemShowElementById";
            miShowElementById.Size = new Size(203, 22);
            miShowElementById.Text = Localization.GetString("menuItemShowElementById");
            _bidBrowser.GridContextMenu.Items.Add(miShowElementById);
            miShowElementById.Click += new EventHandler(miShowElementById_Click);

            ToolStripMenuItem miIsolateSelectedInView = new ToolStripMenuItem();
            miIsolateSelectedInView.Name = "menuItemIsolateSelectedElementsInActiveView";
            miIsolateSelectedInView.Tag = "menuItemIsolateSelectedElementsInActiveView";
            miIsolateSelectedInView.Size = new Size(203, 22);
            miIsolateSelectedInView.Text = Localization.GetString("menuItemIsolateSelectedElementsInActiveView");
            _bidBrowser.GridContextMenu.Items.Add(miIsolateSelectedInView);
            miIsolateSelectedInView.Click += new EventHandler(miIsolateSelectedElementsInActiveView_Click);

            ToolStripMenuItem miUnhideHiddenElements = new ToolStripMenuItem();
            miUnhideHiddenElements.Name = "menuItemUnhideHiddenElements";
            miUnhideHiddenElements.Tag = "menuItemUnhideHiddenElements";
            miUnhideHiddenElements.Size = new Size(203, 22);
            miUnhideHiddenElements.Text = Localization.GetString("menuItemUnhideHiddenElements");
            _bidBrowser.GridContextMenu.Items.Add(miUnhideHiddenElements);
            miUnhideHiddenElements.Click += new EventHandler(miUnhideHiddenElements_Click);
            #endregion

            #region Suscribing to BidBrowser events
            _bidBrowser.dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);
            _bidBrowser.BeforeSelectColumns += new EventHandler(_bidBrowser_BeforeSelectColumns);
            _bidBrowser.AfterSelectColumns += new EventHandler(_bidBrowser_AfterSelectColumns);
            _bidBrowser.TreeAfterSelect += new EventHandler(_bidBrowser_TreeAfterSelect);
            #endregion

            #region Suscribe to the Modeless Form Closing
            try
            {
                if (_form != null)
                {
                    if (_form.Modal == false)
                    {
                        _modellesForm = true;
                    }
                }
            }
            catch { }

            _form.FormClosed += new FormClosedEventHandler(_form_FormClosed);
            _isLoaded = true;
            GetDynamicSectionBoxSessionValue();
            #endregion
        }

        /// <summary>
        /// Dispara el método SeleccionarElementosEnProyecto
        /// </summary>
        public void _bidBrowser_AfterSelectColumns(object sender, EventArgs e)
        {
            try
            {
                _isLoaded = true;
                SelectElementsInProject();
            }
            catch { }
        }

        /// <summary>
        /// Marca el modeless como no cargado antes de seleccionar columnas
        /// </summary>
        private void _bidBrowser_BeforeSelectColumns(object sender, EventArgs e)
        {
            _isLoaded = false;
        }

        /// <summary>
        /// Dispara el método SeleccionarElementosEnProyecto
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                SelectElementsInProject();
            }
            catch { }
        }

        /// <summary>
        /// Selecciona uno o más elementos de las filas seleccionadas en el DataGridView
        /// </summary>
        /// <param name="refresh"> Sirve para refrescar la vista activa tras seleccionar elementos</param>
        public void SelectElementsInProject(bool refresh = false)
        {
            try
            {
                if(_isLoaded)
                {
                    #region Al no ser elementos linkados descarta filas y limpia selección previa. Retrieve Selected Rows
                    if (_linkedFile)
                    {
                        this.DisableMenuItems();
                    }
                    else
                    {
                        this.EnableMenuItems();
                    }

                    RetrieveSelectedRows();
                    #endregion
                    #region Refrescamos la vista actual para visualizar los elementos seleccionados y si no lo hemos impedido
                    if (refresh)
                    {
                        if (_uidoc != null)
                        {
                            _uidoc.RefreshActiveView();
                        }
                    }
                    #endregion
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Método virtual que podrá reescribirse para no denostar elementos según la tabla o no
        /// </summary>
        /// <param name="elements">Lista de Elements</param>
        /// <param name="enableMenu">Habilitar el menú o no en casos específicos</param>
        public virtual void ManageSelectedElements(List<Element> elements, bool enableMenu)
        {
            _selectedElements = new List<Element>();
            try
            {
                SelectionUtils.ClearSelection(_uidoc);
                if (enableMenu)
                {
                    this.EnableMenuItems();
                }
                else
                {
                    this.DisableMenuItems();
                }

                if (elements != null)
                {
                    if (elements.Count > 0)
                    {
                        foreach (Element element in elements)
                        {
                            try
                            {
                                _ = element.Id;

                                _selectedElements.Add(element);
                                LanmeNo.ElementUtils.SelectionUtils.SelectElementsInDocument(_uidoc, _selectedElements, false);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Recupera filas seleccionadas de la base de datos y por tanto los elementos a seleccionar
        /// </summary>
        public virtual void RetrieveSelectedRows()
        {
            #region Resetea lista de elementos a seleccionar
            _selectedElements = new List<Element>();
            #endregion

            try
            {
                if (_deleteCompleted != false)
                {
                    #region Resetea lista de elementos a seleccionar. Desmarca elementos seleccionados
                    _selectedElements = new List<Element>();
                    SelectionUtils.ClearSelection(_uidoc);
                    #endregion

                    #region Obtiene la lista de filas seleccionadas
                    var rows = _bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
                    #endregion

                    this.EnableMenuItems();
                    bool hasNotSelectableElements = false;
                    List<Element> elementSet;

                    #region Por cada fila seleccionada recupera el elemento de la columna principal
                    foreach (DataGridViewRow row in rows)
                    {
                        if (row.DataGridView.Columns.Contains(_objectColumnName))
                        {
                            object cellValue = row.Cells[_objectColumnName].Value;

                            if (cellValue is Element)
                            {
                                Element element = cellValue as Element;
                                if (DocumentUtils.IsElementLinked(element, _uidoc) == false)
                                {
                                    _selectedElements.Add(element);
                                }
                                else
                                {
                                    hasNotSelectableElements = true;
                                }
                            }

                            if (cellValue is ElementInfoCS)
                            {
                                ElementInfoCS elementInfo = (ElementInfoCS)cellValue;
                                if (elementInfo.ReadOnly || elementInfo.Element == null)
                                {
                                    hasNotSelectableElements = true;
                                }
                                else
                                {
                                    _selectedElements.Add(elementInfo.Element);
                                }
                            }
                        }

                        if (hasNotSelectableElements)
                        {
                            this.DisableMenuItems();
                        }
                    }
                    #endregion

                    #region Descarta elementos nulos, linkados o no válidos
                    elementSet = new List<Element>();
                    foreach (Element element in _selectedElements)
                    {
                        if (element == null || _linkedFile)
                        {
                            this.DisableMenuItems();
                            break;
                        }

                        bool isValid = true;
                        try
                        {
                            _ = element.Id;
                        }
                        catch
                        {
                            isValid = false;
                        }

                        if (isValid)
                        {
                            elementSet.Add(element);
                        }
                    }
                    #endregion

                    #region Selecciona elementos
                    try
                    {
                        if (elementSet != null && elementSet.Count > 0)
                        {
                            LanmeNo.ElementUtils.SelectionUtils.SelectElementsInDocument(_uidoc, elementSet, false);
                            elementSet = null;

                            try
                            {
                                _uidoc.RefreshActiveView();
                            }
                            catch { }
                        }
                    }
                    catch { }
                    #endregion
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Desenmascara, muestra de nuevo elementos ocultos y altera el valor de la variable del BidBrowserElementManager que corresponde al Section Box dinamico
        /// </summary>
        public virtual void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e)
        {
            CreateDynamicSectionBox();
        }

        /// <summary>
        /// Crea la caja de seccion dinámica a partir de la selección en el modeless
        /// </summary>
        public virtual void CreateDynamicSectionBox()
        {
            try
            {
                #region Unhide Hidden Elements and switch SectionBox boolean value.
                if (_checkBoxDynamicSectionBox != null)
                {
                    if (_checkBoxDynamicSectionBox.Checked)
                    {
                        _dynamicSectionBox = new BidBrowserDynamicSectionBoxCreator(_uidoc);
                        if (_dynamicSectionBox.cantCreate)
                        {
                            _checkBoxDynamicSectionBox.Checked = false;
                            return;
                        }
                        _dynamicSectionBoxStatus = true;
                        #region If the datagridview do not get populated do not create section box
                        try
                        {
                            if (_bidBrowser != null)
                            {
                                if (_bidBrowser.TreeView != null)
                                {
                                    if (_bidBrowser.TreeView.Nodes != null)
                                    {
                                        if (_bidBrowser.TreeView.Nodes.Count == 0)
                                        {
                                            _checkBoxDynamicSectionBox.Checked = false;
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                        #endregion
                    }
                    else
                    {
                        _dynamicSectionBox.ResetSectionBox();
                        _uidoc.RefreshActiveView();
                        _dynamicSectionBoxStatus = false;
                    }
                }
                #endregion
            }
            catch { }
        }


        /// <summary>
        /// Crea o reinicia los límites del section box en el modeless cuando se expande o se reduce el árbol.
        /// </summary>
        public virtual void _bidBrowser_TreeAfterSelect(object sender, EventArgs e)
        {
            try
            {
                if (_dynamicSectionBoxStatus)
                {
                    _dynamicSectionBox.BoxLevelsWithSelectedElements(_bidBrowser.dataGridView, _objectColumnName, _document);
                }
                else if (_dynamicSectionBox != null)
                {
                    _dynamicSectionBox.ResetSectionBox();
                    _uidoc.RefreshActiveView();
                }
            }
            catch { }
        }

        /// <summary>
        /// Crea o reinicia los límites del section box en el modeless cuando se seleccionan o deselecciona elementos en el modeless.
        /// </summary>
        public virtual void _bidBrowser_ElementAfterSelect(List<Element> elements)
        {
            try
            {
                if (_dynamicSectionBoxStatus)
                {
                    if (_deleteCompleted)
                    {
                        #region Tries to remove linked elements to the current project
                        try
                        {
                            elements.RemoveAll(x => DocumentUtils.IsElementLinked(x, _uidoc));
                        }
                        catch { }
                        #endregion
                        _dynamicSectionBox.BoxLevelsWithSelectedElement222(elements, _document);
                    }
                }
                else if (_dynamicSectionBox != null)
                {
                    _dynamicSectionBox.ResetSectionBox();
                    _uidoc.RefreshActiveView();
                }
            }
            catch { }
        }

        /// <summary>
        /// Desactiva la caja de seccion dinamica del modeless y restaura su estado inicial
        /// </summary>
        public void ResetDynamicSectionBox()
        {
            try
            {
                if (_dynamicSectionBox != null)
                {
                    _dynamicSectionBox.ResetSectionBox();
                }
            }
            catch { }
        }

        /// <summary>
        /// Punto de extensión para elementos linkados seleccionados en el modeless. No realiza ninguna acción por defecto.
        /// </summary>
        public virtual void _bidBrowser_ElementAfterSelectCutOpeningLinked(Element linkedElement, Element host, XYZ point, Level level = null)
        {
        }

        /// <summary>
        /// Método para llamar desde fuera y desenmascara elementos
        /// </summary>
        private void miUnhideHiddenElements_Click(object sender, EventArgs e)
        {
            UnhideHiddenElemens();
        }

        /// <summary>
        /// Método para llamar desde fuera y desenmascara elementos
        /// </summary>
        public void UnhideHiddenElemens()
        {
            try
            {
                if (_hiddenElements.Count > 0)
                {
                    UnhideHiddenElements(_hiddenElements);
                }
            }
            catch { }
        }

        /// <summary>
        /// Al cerrar el formulario guardamos el estado del Section Box dinámico, desenmascaramos los elementos y liberamos la caja de sección
        /// </summary>
        public virtual void _form_FormClosed(object sender, FormClosedEventArgs e)
        {
            bool modeless = true;
            #region Si el formulario se ha aceptado o es modeless, guardamos el estado del Section Box dinámico
            try
            {
                {
                    if (((Form)sender).DialogResult == DialogResult.OK || _modellesForm == true)
                    {
                        #region Guardamos el estado del Section Box dinámico
                        this.SetDynamicSectionBoxSessionValue();
                        #endregion
                    }
                }
            }
            catch
            {

            }
            #endregion
            #region Restauramos la vista
            try
            {
                if (modeless == true)
                {
                    #region Desenmascaramos los elementos originales
                    UnhideHiddenElements(_hiddenElements);
                    #endregion

                    #region Liberamos la caja de sección por defecto si antes se ha creado
                    if (_dynamicSectionBox != null)
                    {
                        _dynamicSectionBox.ResetSectionBox();
                        _uidoc.RefreshActiveView();
                    }
                    #endregion
                }
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// Método para llamar desde fuera y aislar por filtrado de vista Gráficos por Filtro
        /// </summary>
        public virtual void miIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e)
        {
            IsoleteSelectedElementsInDataGrid();
        }

        /// <summary>
        /// Método para llamar desde fuera y aislar por filtrado de vista Gráficos por Filtro que recupera la selección de celdas del Datagridview
        /// </summary>
        public void IsoleteSelectedElementsInDataGrid()
        {
            try
            {
                if (_selectedElements != null)
                {
                    _selectedElements.Clear();
                }

                RetrieveSelectedRows();
                List<Element> filterableElements = new List<Element>();
                if (_selectedElements != null)
                {
                    foreach (Element element in _selectedElements)
                    {
                        if (element != null && _linkedFile == false)
                        {
                            filterableElements.Add(element);
                        }
                    }
                    if (filterableElements != null)
                    {
                        if (filterableElements.Count > 0)
                        {
                            InitIsolateElements(filterableElements);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Método para llamar desde fuera y aislar por filtrado de vista Gráficos por Filtro
        /// </summary>
        public virtual void InitIsolateElements(List<Element> elementsToIsolate)
        {
            try
            {
                View view = _document.ActiveView;
                IsolateElements(elementsToIsolate, view);
            }
            catch { }
        }

        /// <summary>
        /// Método para implementar el aislamiento de elementos
        /// </summary>
        public virtual void IsolateElements(List<Element> elementsToIsolate, View view)
        {
            SubTransaction transactionIsolate = null;
            try
            {
                if (_hiddenElements.Count > 0)
                {
                    UnhideHiddenElements(_hiddenElements);
                }

                _hiddenElementsView = view;
                transactionIsolate = new SubTransaction(_document);
                TransactionStatus ts = transactionIsolate.Start();

                if (ts == TransactionStatus.Started)
                {
                    IList<Element> elementsInView = new FilteredElementCollector(view.Document, view.Id).
                   WhereElementIsNotElementType().ToElements();

                    foreach (Element elementInView in elementsInView)
                    {
                        if (!elementsToIsolate.Contains(elementInView) && elementInView.CanBeHidden(view))
                        {
                            if (elementInView.IsHidden(view) == false)
                            {
                                _hiddenElements.Add(elementInView);
                            }
                        }
                    }

                    try
                    {
                        ViewUtils.HideElements(view, _hiddenElements);
                    }
                    catch (Exception e)
                    {
                        //Se produjo error
                        System.Windows.Forms.MessageBox.Show("ERROR: " + e.Message);
                    }

                    _hiddenElements.RemoveAll(x => x != null && x.IsHidden(view) == false);
                    elementsToIsolate.RemoveAll(x => x != null && x.IsHidden(view));
                }
                transactionIsolate.Commit();
                _document.Regenerate();
                _uidoc.RefreshActiveView();
            }
            catch
            {
                if (transactionIsolate.GetStatus() == TransactionStatus.Started)
                {
                    transactionIsolate.RollBack();
                }
            }
            finally
            {
                if (transactionIsolate != null)
                {
                    transactionIsolate.Dispose();
                }
            }
        }

    /// <summary>
    /// Método para llamar desde fuera y mostrar elemento en vista por Id del elemento
    /// </summary>
    public virtual void miShowElementById_Click(object sender, EventArgs e)
        {
            ShowElement();
        }

        /// <summary>
        /// Método para llamar desde fuera y mostrar elemento en vista por Id del elemento
        /// </summary>
        public virtual void ShowElement()
        {
            try
            {
                RetrieveSelectedRows();
                ElementSet elementos = new ElementSet();

                foreach (Element element in _selectedElements)
                {
                    if (element != null && _linkedFile == false)
                    {
                        elementos.Insert(element);
                    }
                }
                _uiApp.ActiveUIDocument.ShowElements(elementos);
            }
            catch { }
        }

        /// <summary>
        /// Refresca la vista activa
        /// </summary>
        private void miRefreshView_Click(object sender, EventArgs e)
        {
            try
            {
                _uidoc.RefreshActiveView();
            }
            catch { }
        }


        /// <summary>
        /// Sirve para desenmascarar múltiples elementos ocultos desde la herramienta de seguimiento BIM
        /// </summary>
        public virtual void UnhideHiddenElements(List<Element> elements)
        {
            SubTransaction transactionUnhide = null;
            try
            {
                if (elements.Count > 0)
                {
                    transactionUnhide = new SubTransaction(_document);
                    var ts = transactionUnhide.Start();

                    if (ts == TransactionStatus.Started)
                    {
                        //Unhides the elements
                        View hiddenView = (elements == _hiddenElements && _hiddenElementsView != null) ? _hiddenElementsView : _document.ActiveView;
                        foreach (Element hiddenElement in elements)
                        {
                            if (hiddenElement != null)
                            {
                                if (hiddenElement.IsHidden(hiddenView))
                                {
                                    ViewUtils.UnHideElement(hiddenView, hiddenElement);
                                }
                            }
                        }
                        elements.Clear();
                        transactionUnhide.Commit();
                        _document.Regenerate();
                        _uidoc.RefreshActiveView();
                    }
                }
            }
            catch
            {
                if (transactionUnhide.GetStatus() == TransactionStatus.Started)
                {
                    transactionUnhide.RollBack();
                }
            }
            finally
            {
                if (transactionUnhide != null)
                {
                    transactionUnhide.Dispose();
                }
            }
        }

        /// <summary>
        /// Método para llamar desde fuera y deshabilitar el menú
        /// </summary>
        public void DisableMenuItems()
        {
            this._bidBrowser.GridContextMenu.Items["menuItemRefreshView"].Enabled = false;
            this._bidBrowser.GridContextMenu.Items["menuItemShowElementById"].Enabled = false;
            this._bidBrowser.GridContextMenu.Items["menuItemIsolateSelectedElementsInActiveView"].Enabled = false;
            this._bidBrowser.GridContextMenu.Items["menuItemUnhideHiddenElements"].Enabled = false;
        }

        /// <summary>
        /// Método para autoistablecer el valor de linkedFile
        /// </summary>
        public void LinkedFile(bool yes)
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
        
        /// <summary>
        /// Método para llamar desde fuera en caso de que hayan sido desabilitadas y se necesite reestablecer la configuración inicial
        /// </summary>
        public void EnableMenuItems()
        {
            this._bidBrowser.GridContextMenu.Items["menuItemRefreshView"].Enabled = true;
            this._bidBrowser.GridContextMenu.Items["menuItemShowElementById"].Enabled = true;
            this._bidBrowser.GridContextMenu.Items["menuItemIsolateSelectedElementsInActiveView"].Enabled = true;
            this._bidBrowser.GridContextMenu.Items["menuItemUnhideHiddenElements"].Enabled = true;
        }
        #endregion

        #region Temporal modeless lifehack para generar las opciones del modeless a través de un botón y no al clicar con el clic derecho
        /// <summary>
        /// Método llamado por fuera que marca el modeless como cargado al hacer clic en el botón de la ventana Modeless
        /// </summary>
        public void GenerateMenuDl()
        {
            _isLoaded = true;
        }
        #endregion


        #region Section Box Persistence

        protected int _x = 25;

        protected int _y = 25;

        /// <summary>
        /// Mantiene la condición de activación de la caja de sección dinámica entre sesiones en el modeless. No persistente por reinicio de Revit.
        /// </summary>
        private static Dictionary<string, bool> _dynCheckboxpersistance;

        /// <summary>
        /// Estado del CheckBox del Section Box dinámico guardado por componente
        /// </summary>
        public static Dictionary<string, bool> DynCheckboxpersistance
        {
            get
            {
                if (_dynCheckboxpersistance == null)
                {
                    _dynCheckboxpersistance = new Dictionary<string, bool>();
                }

                return _dynCheckboxpersistance;
            }
        }

        /// <summary>
        /// Indica si se pueden procesar las filas seleccionadas del modeless.
        /// </summary>
        public bool _deleteCompleted = true;

        /// <summary>
        /// Recupera cual es el estado del CheckBox del Section Box dinámico antes de que cerrara el modeless en la sesión actual del dll.
        /// </summary>
        public void GetDynamicSectionBoxSessionValue()
        {
            try
            {
                var checkStateChecked = false;
                string docThreadkey = AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(docThreadkey))
                {
                    checkStateChecked = DynCheckboxpersistance[docThreadkey];
                }
                if (checkStateChecked)
                {
                    this.CheckBoxDynamicSectionBox.Checked = checkStateChecked;
                }
            }
            catch { }
        }

        /// <summary>
        /// Comprueba si la bandera está en memoria para el checkbox de Section Box dinámico
        /// </summary>
        public bool IsDynamicSectionBoxSessionValueAvailable()
        {
            try
            {
                string docThreadkey = AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(docThreadkey))
                {
                    return true; ;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Guarda el estado del CheckBox actual al activar o desactivar el Section Box dinamico
        /// </summary>
        public void SetDynamicSectionBoxSessionValue()
        {
            try
            {
                string docThreadkey = AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (DynCheckboxpersistance.ContainsKey(docThreadkey))
                {
                    DynCheckboxpersistance[docThreadkey] = this.CheckBoxDynamicSectionBox.Checked;
                }
                else
                {
                    DynCheckboxpersistance.Add(docThreadkey, this.CheckBoxDynamicSectionBox.Checked);
                }
            }
            catch { }
        }

        /// <summary>
        /// Código con el que se identifica el estado guardado del Section Box dinámico.
        /// </summary>
        private string checkStateSavingCode = "DynamicSectionBoxChecked";
        #endregion
    }
}
