/*
 * Links a BidBrowser grid to the active Revit document: selecting grid rows selects the matching
 * Revit elements, and a grid context menu can refresh the view, show elements, isolate them in the
 * active view or unhide them again. A constructor or Init stores the browser, the object column
 * name and the application, and GenerateElementSelectionFunction must then run once to add the
 * dynamic section box check box, the menu items and every event subscription. The _isLoaded flag
 * is cleared before the browser re-chooses columns and set again afterwards, so selection changes
 * in between are ignored. Elements hidden by isolation are kept in _hiddenElements and shown again
 * on unhide, on the next isolate, or when the form closes. Linked-file mode, set through
 * LinkedFile, keeps grid rows from being selected in Revit.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Panel = System.Windows.Forms.Panel;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class BidBrowserElementManagerCompact
    {
        #region FIELDS

        /// <summary>
        /// Grid host whose dataGridView, GridContextMenu and select events drive this manager.
        /// </summary>
        protected BidBrowser _bidBrowser;
        /// <summary>
        /// Name of the grid column whose cells hold either an Element or an ElementInfoCS for each
        /// row.
        /// </summary>
        protected string _objectColumnName;
        protected UIApplication _uiApp;
        protected Document _document;
        /// <summary>
        /// UIDocument built over _document, used for selecting elements and refreshing the active
        /// view.
        /// </summary>
        protected UIDocument _uidoc;
        /// <summary>
        /// Rebuilt by every RetrieveSelectedRows call; null until the first call.
        /// </summary>
        protected List<Element> _selectedElements;
        /// <summary>
        /// Elements hidden by the last isolate, recorded only if they were visible before it;
        /// UnhideHiddenElements empties this list in place.
        /// </summary>
        protected List<Element> _hiddenElements;
        /// <summary>
        /// Form that hosts the check box when _panel is null, and whose closing restores hidden
        /// elements and the section box.
        /// </summary>
        protected Form _form;

        /// <summary>
        /// True while the check box is checked, meaning tree selection resizes the section box.
        /// </summary>
        protected bool _dynamicSectionBoxStatus;
        protected CheckBox _checkBoxDynamicSectionBox;
        /// <summary>
        /// Created anew on each check of the check box; null until the first check.
        /// </summary>
        protected BidBrowserDynamicSectionBoxCreator _dynamicSectionBox;

        /// <summary>
        /// Set through LinkedFile.
        /// </summary>
        protected bool _linkedFile;
        /// <summary>
        /// Optional container; when set, the check box goes here and its position is left to the
        /// panel.
        /// </summary>
        protected Panel _panel;
        /// <summary>
        /// Gate for SelectElementsInProject.
        /// </summary>
        protected bool _isLoaded;

        /// <summary>
        /// сместить по оси Х для отображения флажка динамического сечения
        /// </summary>
        protected int _x = 25;

        /// <summary>
        /// сместить по оси У для отображения флажка динамического сечения
        /// </summary>
        protected int _y = 25;

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// Leaves every field unset, so Init must run before GenerateElementSelectionFunction,
        /// which otherwise reaches a null _form.
        /// </summary>
        public BidBrowserElementManagerCompact()
        {
        }

        public BidBrowserElementManagerCompact(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp)
        {
            _objectColumnName = elementObjectColumnName;
            _uiApp = uiApp;
            _bidBrowser = formBidBrowser;
            // The document is taken from the active UI document once, here; a later switch of
            // active document is not followed.
            _document = _uiApp.ActiveUIDocument.Document;
            _uidoc = new UIDocument(_document);
            _hiddenElements = new List<Element>();
            // Requires the browser to have a parent already, since the hosting form is found
            // through it.
            _form = _bidBrowser.Parent.FindForm();
        }

        /// <summary>
        /// Does the same as the three-argument constructor, for objects made with the parameterless
        /// one.
        /// </summary>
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

        /// <summary>
        /// These offsets replace the default (25, 25) and are used only when no panel is given.
        /// </summary>
        public BidBrowserElementManagerCompact(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp, int dynamicSectionBoxX, int dynamicSectionBoxY)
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

        public BidBrowserElementManagerCompact(BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp, Panel panel)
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
        /// The form is passed in, so the browser does not need a parent at construction time.
        /// </summary>
        public BidBrowserElementManagerCompact(Form form, BidBrowser formBidBrowser, string elementObjectColumnName, UIApplication uiApp, Panel panel)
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
        /// Init counterpart of the constructor that takes check box offsets.
        /// </summary>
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

        #endregion CONSTRUCTORS

        #region METHODS

        /// <summary>
        /// Перегружаемая функция.
        /// Дает возможность добавлять функционал в менеджер выбора элементов. Создание дополнительных кнопок,
        /// добавление строк в стандартное контекстное меню и так далее.
        /// </summary>
        public virtual void GenerateElementSelectionFunction()
        {
            // Each call adds another check box, another set of menu items and another subscription
            // to every event, so repeated calls duplicate them.
            _checkBoxDynamicSectionBox = new CheckBox();
            _checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
            // Caption comes from a localization resource key.
            _checkBoxDynamicSectionBox.Text = Ac.Mui.Localization.GetString("checkBoxDynamicSectionBox");
            _checkBoxDynamicSectionBox.AutoSize = true;

            // With a panel the location is not set here; without one the check box sits at (_x,
            // _y) on the form, (25, 25) unless a constructor changed it.
            if (_panel != null)
            {
                _panel.Controls.Add(_checkBoxDynamicSectionBox);
            }
            else
            {
                _checkBoxDynamicSectionBox.Location = new System.Drawing.Point(_x, _y);
                _form.Controls.Add(_checkBoxDynamicSectionBox);
            }

            // Brought to the front so it is drawn above other form controls at the same spot.
            _checkBoxDynamicSectionBox.BringToFront();
            _checkBoxDynamicSectionBox.CheckedChanged += checkBoxDynamicSectionBox_CheckedChanged;

            #region Контекстное меню

            // Each item's Name is the key that EnableMenuItems and DisableMenuItems look up, so
            // these names must match those methods.
            var miRefreshView = new ToolStripMenuItem();
            miRefreshView.Name = "miRefreshView";
            miRefreshView.Tag = "miRefreshView";
            miRefreshView.Size = new System.Drawing.Size(203, 22);
            miRefreshView.Text = "Refresh View";
            _bidBrowser.GridContextMenu.Items.Add(miRefreshView);
            miRefreshView.Click += miRefreshView_Click;

            var miSeparator = new ToolStripSeparator();
            miSeparator.Size = new System.Drawing.Size(203, 6);
            miSeparator.Name = "miSeparator";
            _bidBrowser.GridContextMenu.Items.Add(miSeparator);

            var miShowElementById = new ToolStripMenuItem();
            miShowElementById.Name = "miShowElementById";
            miShowElementById.Tag = "miShowElementById";
            miShowElementById.Size = new System.Drawing.Size(203, 22);
            miShowElementById.Text = "Show Element By ID";
            _bidBrowser.GridContextMenu.Items.Add(miShowElementById);
            miShowElementById.Click += miShowElementById_Click;

            var miIsolateSelectedElementsInActiveView = new ToolStripMenuItem();
            miIsolateSelectedElementsInActiveView.Name = "miIsolateSelectedElementsInActiveView";
            miIsolateSelectedElementsInActiveView.Tag = "miIsolateSelectedElementsInActiveView";
            miIsolateSelectedElementsInActiveView.Size = new System.Drawing.Size(203, 22);
            miIsolateSelectedElementsInActiveView.Text = "Isolate Selected Elements In Active View";
            _bidBrowser.GridContextMenu.Items.Add(miIsolateSelectedElementsInActiveView);
            miIsolateSelectedElementsInActiveView.Click += miIsolateSelectedElementsInActiveView_Click;

            var miUnhideHiddenElements = new ToolStripMenuItem();
            miUnhideHiddenElements.Name = "miUnhideHiddenElements";
            miUnhideHiddenElements.Tag = "miUnhideHiddenElements";
            miUnhideHiddenElements.Size = new System.Drawing.Size(203, 22);
            miUnhideHiddenElements.Text = "Unhide Hidden Elements";
            _bidBrowser.GridContextMenu.Items.Add(miUnhideHiddenElements);
            miUnhideHiddenElements.Click += miUnhideHiddenElements_Click;

            #endregion Контекстное меню

            // Grid selection drives Revit selection; the column events pause and resume it; tree
            // selection drives the section box.
            _bidBrowser.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            _bidBrowser.BeforeSelectColumns += _bidBrowser_BeforeSelectColumns;
            _bidBrowser.AfterSelectColumns += _bidBrowser_AfterSelectColumns;
            _bidBrowser.TreeAfterSelect += _bidBrowser_TreeAfterSelect;
            // Closing the form restores hidden elements and resets the section box, so neither
            // outlives the form.
            _form.FormClosed += _form_FormClosed;
            // Selection sync is allowed only once all controls and handlers exist.
            _isLoaded = true;
        }

        /// <summary>
        /// Re-syncs once after the column rebuild, because SelectionChanged events raised during it
        /// were ignored.
        /// </summary>
        private void _bidBrowser_AfterSelectColumns(object sender, EventArgs e)
        {
            _isLoaded = true;
            SelectElementsInProject();
        }

        /// <summary>
        /// Pauses sync while columns are rebuilt.
        /// </summary>
        private void _bidBrowser_BeforeSelectColumns(object sender, EventArgs e)
        {
            _isLoaded = false;
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            SelectElementsInProject();
        }

        /// <summary>
        /// Does nothing while _isLoaded is false.
        /// </summary>
        private void SelectElementsInProject()
        {
            if (_isLoaded)
            {
                // Menu state is set from the linked-file flag before rows are read.
                if (_linkedFile)
                {
                    DisableMenuItems();
                }
                else
                {
                    EnableMenuItems();
                }
                RetrieveSelectedRows();
            }
        }

        /// <summary>
        /// Reads the rows behind the selected cells, takes each row's object cell, and selects the
        /// matching elements in Revit.
        /// </summary>
        private void RetrieveSelectedRows()
        {
            _selectedElements = new List<Element>();

            // Cells are reduced to distinct rows, e.g. three selected cells spread over two rows
            // give two rows.
            IEnumerable<DataGridViewRow> rows = _bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();

            // Items are enabled first; the loop further down disables them when it meets a null
            // element or linked-file mode.
            EnableMenuItems();

            foreach (var row in rows)
            {
                // If the grid has no such column, no element is collected and Revit selection is
                // left unchanged.
                if (row.DataGridView.Columns.Contains(_objectColumnName))
                {
                    if (row.Cells[_objectColumnName].Value is Element)
                    {
                        _selectedElements.Add(row.Cells[_objectColumnName].Value as Element);
                    }

                    // For an ElementInfoCS the wrapped Element is taken.
                    if (row.Cells[_objectColumnName].Value is LanmeNo.ElementExtentions.ElementInfoCS)
                    {
                        _selectedElements.Add((row.Cells[_objectColumnName].Value as LanmeNo.ElementExtentions.ElementInfoCS).Element);
                    }
                }
            }
            List<ElementId> elementIdsToSelect = new List<ElementId>();

            foreach (Element element in _selectedElements)
            {
                try
                {
                    // The first null element, or linked-file mode, ends the loop; ids gathered
                    // before it are kept, e.g. [A, null, B] selects only A.
                    if (element == null || _linkedFile)
                    {
                        DisableMenuItems();
                        break;
                    }

                    // Elements with InvalidElementId are skipped.
                    if ((element != null) && (element.Id != ElementId.InvalidElementId) && (!_linkedFile))
                    {
                        elementIdsToSelect.Add(element.Id);
                    }
                }
                catch
                { }
            }
            // An empty id list leaves the Revit selection as it was.
            if (!CollectionUtils.IsNullOrEmptyIList(elementIdsToSelect))
            {
                SelectionUtils.SelectElements(_uidoc, elementIdsToSelect, true);
            }
        }

        /// <summary>
        /// On check a new creator is built; if it reports cantCreate the check box is unchecked,
        /// which re-enters this handler on the else path and resets the box just made.
        /// </summary>
        private void checkBoxDynamicSectionBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_checkBoxDynamicSectionBox != null)
            {
                if (_checkBoxDynamicSectionBox.Checked)
                {
                    _dynamicSectionBox = new BidBrowserDynamicSectionBoxCreator(_uidoc);
                    _dynamicSectionBoxStatus = true;

                    if (_dynamicSectionBox.cantCreate)
                    {
                        _checkBoxDynamicSectionBox.Checked = false;
                    }
                }
                else
                {
                    // Unchecking can only follow a check, so _dynamicSectionBox is already set
                    // here.
                    _dynamicSectionBox.ResetSectionBox();
                    _uidoc.RefreshActiveView();
                    _dynamicSectionBoxStatus = false;
                }
            }
        }

        /// <summary>
        /// While the box is active it is fitted to the grid's object column; otherwise any existing
        /// box is reset.
        /// </summary>
        private void _bidBrowser_TreeAfterSelect(object sender, EventArgs e)
        {
            if (_dynamicSectionBoxStatus)
            {
                _dynamicSectionBox.BoxLevelsWithSelectedElements(_bidBrowser.dataGridView, _objectColumnName, _document);
            }
            else
            {
                if (_dynamicSectionBox != null)
                {
                    _dynamicSectionBox.ResetSectionBox();
                    _uidoc.RefreshActiveView();
                }
            }
        }

        /// <summary>
        /// Runs the unhide only when isolation has hidden something.
        /// </summary>
        private void miUnhideHiddenElements_Click(object sender, EventArgs e)
        {
            if (_hiddenElements.Count > 0)
            {
                UnhideHiddenElements(_hiddenElements);
            }
        }

        private void _form_FormClosed(object sender, FormClosedEventArgs e)
        {
            UnhideHiddenElements(_hiddenElements);
            if (_dynamicSectionBox != null)
            {
                _dynamicSectionBox.ResetSectionBox();
                _uidoc.RefreshActiveView();
            }
        }

        /// <summary>
        /// Re-reads the grid selection, which also selects those elements in Revit, then isolates
        /// the non-null ones.
        /// </summary>
        private void miIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e)
        {
            // RetrieveSelectedRows replaces the list anyway; this only empties the old one first.
            _selectedElements?.Clear();
            RetrieveSelectedRows();
            List<Element> elementsToIsolate = new List<Element>();
            foreach (Element element in _selectedElements)
            {
                if ((element != null) && (!_linkedFile))
                {
                    elementsToIsolate.Add(element);
                }
            }
            InitIsolateElements(elementsToIsolate);
        }

        /// <summary>
        /// Isolation always targets the document's current active view.
        /// </summary>
        private void InitIsolateElements(List<Element> elementsToIsolate)
        {
            Autodesk.Revit.DB.View view = _document.ActiveView;
            IsolateElements(elementsToIsolate, view);
        }

        /// <summary>
        /// Undoes any earlier isolation first so isolations do not stack, then hides each non-type
        /// element in the view that is not in the list, can be hidden and is still visible.
        /// </summary>
        private void IsolateElements(List<Element> elementsToIsolate, Autodesk.Revit.DB.View view)
        {
            if (_hiddenElements.Count > 0)
            {
                UnhideHiddenElements(_hiddenElements);
            }

            SubTransaction subTransaction = new SubTransaction(_document);
            if (subTransaction.Start() == TransactionStatus.Started)
            {
                // The collector scoped to the view id returns the elements visible in that view.
                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(view.Document, view.Id);
                List<Element> elements = filteredElementCollector.WhereElementIsNotElementType().ToElements().ToList();
                foreach (Element element in elements)
                {
                    if (!elementsToIsolate.Contains(element))
                    {
                        if (element.CanBeHidden(view))
                        {
                            // Elements already hidden are not recorded, so a later unhide will not
                            // reveal them.
                            if (!element.IsHidden(view))
                            {
                                _hiddenElements.Add(element);
                            }
                        }
                    }
                }

                try
                {
                    ViewUtils.HideElements(view, _hiddenElements);
                }
                catch (Exception e)
                {
                    // A hide failure is reported in a message box and the pruning below still
                    // runs.
                    System.Windows.Forms.MessageBox.Show("ERROR: " + e.Message);
                }

                // Keeps only elements that really ended up hidden, so a later unhide touches just
                // these.
                _hiddenElements.RemoveAll(x => x != null && !x.IsHidden(view));
                elementsToIsolate.RemoveAll(x => x != null && x.IsHidden(view));
            }

            subTransaction.Commit();
            // Regenerate and refresh make the view show the change at once.
            _document.Regenerate();
            _uidoc.RefreshActiveView();
        }

        /// <summary>
        /// Re-reads the grid selection, hides this form so the Revit view can be seen, and asks
        /// Revit to show the collected elements.
        /// </summary>
        private void miShowElementById_Click(object sender, EventArgs e)
        {
            RetrieveSelectedRows();
            ElementSet elementSetToShow = new ElementSet();
            foreach (Element element in _selectedElements)
            {
                if ((element != null) && (!_linkedFile))
                {
                    elementSetToShow.Insert(element);
                }
            }
            _form.Hide();
            _uiApp.ActiveUIDocument.ShowElements(elementSetToShow);
        }

        private void miRefreshView_Click(object sender, EventArgs e)
        {
            _uidoc.RefreshActiveView();
        }

        /// <summary>
        /// Unhides each non-null element that is still hidden in the active view at call time,
        /// which may differ from the view it was hidden in.
        /// </summary>
        private void UnhideHiddenElements(List<Element> elements)
        {
            if (elements.Count > 0)
            {
                SubTransaction subTransaction = new SubTransaction(_document);
                if (subTransaction.Start() == TransactionStatus.Started)
                {
                    foreach (var element in elements)
                    {
                        if (element != null)
                        {
                            if (element.IsHidden(_document.ActiveView))
                            {
                                ViewUtils.UnHideElement(_document.ActiveView, element);
                            }
                        }
                    }
                    // Clears the list passed in, so given _hiddenElements it empties that field.
                    elements.Clear();
                    subTransaction.Commit();
                    _document.Regenerate();
                    _uidoc.RefreshActiveView();
                }
            }
        }

        /// <summary>
        /// Before GenerateElementSelectionFunction has added the items, the name lookups return
        /// null and these lines throw.
        /// </summary>
        public void DisableMenuItems()
        {
            _bidBrowser.GridContextMenu.Items["miRefreshView"].Enabled = false;
            _bidBrowser.GridContextMenu.Items["miShowElementById"].Enabled = false;
            _bidBrowser.GridContextMenu.Items["miIsolateSelectedElementsInActiveView"].Enabled = false;
            _bidBrowser.GridContextMenu.Items["miUnhideHiddenElements"].Enabled = false;
        }

        /// <summary>
        /// Only stores the flag; it takes effect on the next selection change.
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
        /// Uses the same item names as DisableMenuItems.
        /// </summary>
        public void EnableMenuItems()
        {
            _bidBrowser.GridContextMenu.Items["miRefreshView"].Enabled = true;
            _bidBrowser.GridContextMenu.Items["miShowElementById"].Enabled = true;
            _bidBrowser.GridContextMenu.Items["miIsolateSelectedElementsInActiveView"].Enabled = true;
            _bidBrowser.GridContextMenu.Items["miUnhideHiddenElements"].Enabled = true;
        }
        #endregion METHODS
    }
}
