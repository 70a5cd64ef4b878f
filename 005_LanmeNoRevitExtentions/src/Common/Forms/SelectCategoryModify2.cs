/*
 * A Windows Forms dialog that lets the user pick one or several Revit categories and then gathers
 * the elements of those categories. On load it gets categories from CategoryUtils.ChooseCategory.
 * It narrows them to CategoryIds when that set is filled, sorts them by name and binds them to the
 * grid. If none remain, it cancels and closes. OK copies the chosen rows into _selectedCategories.
 * Reading CategoryElements then either filters _elements or collects instances of each selected
 * category from every document DocumentUtils.GetAllDocuments returns. Window position and size
 * live in static fields, so later dialogs in the same process reopen where the last one closed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementUtils;
using Ac.Mui;
using LanmeNo.ElementExtentions;

using LanmeNo.Utilities.Extensions; 

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// Summary description for SelectCategoryModify2.
    /// </summary>
    public class SelectCategoryModify2 : FormShowData
    {
        #region Fields

        /// <summary>
        /// Defaults to false, so the private constructor always starts in single-select mode; only
        /// the constructors taking multiSelect turn it back on.
        /// </summary>
        protected bool _multiSelect;

        protected UIApplication _uiApp;
        protected Document _dbDocument;
        /// <summary>
        /// Categories keyed by name, filled by GetAllCategories and read by btOK_Click; null or
        /// empty here makes Load cancel the dialog.
        /// </summary>
        protected Dictionary<string, Category> _categories;
        /// <summary>
        /// Rebuilt on each OK click, keyed by Category.Name; stays null until OK is clicked.
        /// </summary>
        Dictionary<string, Category> _selectedCategories;

        /// <summary>
        /// When non-empty, CategoryElements filters these elements by category instead of querying
        /// the documents.
        /// </summary>
        List<Element> _elements;
        /// <summary>
        /// Cleared and refilled on every read of CategoryElements, so earlier results are lost.
        /// </summary>
        protected List<ElementInfoCS> _categoryElements;
        List<Document> _allDocuments;

        private IContainer components;
        #endregion Fields

        #region Properties

        public Dictionary<string, Category> SelectedCategories
        {
            get { return _selectedCategories; }
            set { _selectedCategories = value; }
        }

        public List<Element> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }

        /// <summary>
        /// Recomputes on each read, running document collectors again unless _elements holds picked
        /// elements.
        /// </summary>
        public List<ElementInfoCS> CategoryElements
        {
            get {
                if (_elements != null && _elements.Count > 0)
                {
                    GetCategoryElementsFromPickedElements();
                }
                else
                {
                    GetCategoryElements();
                }
                return _categoryElements;
            }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Set to the name of the last row handled in btOK_Click.
        /// </summary>
        private string _categoryName;

        /// <summary>
        /// If set and non-empty before Load, only categories whose id is in this set are offered;
        /// ids are compared through IntOrLong().
        /// </summary>
        public HashSet<long> CategoryIds;

        /// <summary>
        /// Static, so shared by all instances; X equal to 0 means nothing has been saved yet.
        /// </summary>
        private static int locationX = 0, locationY = 0;
        private static int height = 0, width = 0;

        /// <summary>
        /// Runs InitializeComponent and sets the single-select title; the DesignMode check skips
        /// localization when the designer creates the form.
        /// </summary>
        private SelectCategoryModify2()
        {
            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();
            if (!DesignMode)
            {
                this.Text = Localization.GetString("SelectCategoryForm");
                if (!_multiSelect)
                {
                    this.dataGrid.MultiSelect = false;
                    this.Text = Localization.GetString("SelectCategoryFormSingle");
                }
            }
        }

        /// <summary>
        /// Choose category and set List of category elements;
        /// </summary>
        /// <param name="uiApp"></param>
        public SelectCategoryModify2(UIApplication uiApp) : this()
        {
            // Needs an active UI document; its document becomes the source for categories and
            // element queries.
            _uiApp = uiApp;
            _dbDocument = _uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Choose category and set List of category elements;
        /// </summary>
        /// <param name="document"></param>
        public SelectCategoryModify2(Document document) : this()
        {
            // Leaves _uiApp null; GetCategoryElements then compares document paths against this
            // document instead.
            _dbDocument = document;
        }
        /// <summary>
        /// Choose category and set List of category elements;
        /// </summary>
        /// <param name="document"></param>
        public SelectCategoryModify2(Document document, bool multiSelect) : this(document)
        {
            // Switches the grid back to multi-select and restores the plural title that the
            // chained constructor replaced.
            _multiSelect = multiSelect;
            if (_multiSelect)
            {
                this.dataGrid.MultiSelect = true;
                this.Text = Localization.GetString("SelectCategoryForm");
            }
        }
        /// <summary>
        /// Choose category and set List of category elements;
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="multiSelect"></param>
        public SelectCategoryModify2(UIApplication uiApp, bool multiSelect) : this()
        {
            _uiApp = uiApp;
            _dbDocument = _uiApp.ActiveUIDocument.Document;
            // Same as the document-plus-flag overload, but takes the document from the active UI
            // document.
            _multiSelect = multiSelect;
            if (_multiSelect)
            {
                this.dataGrid.MultiSelect = true;
                this.Text = Localization.GetString("SelectCategoryForm");
            }
           
        }

        #endregion Constructors

     

        #region Methods
        #region Public
        /// <summary>
        /// Returns null until OK has been clicked.
        /// </summary>
        public Dictionary<string, Category> GetSelectedCategories()
        {
            return _selectedCategories;
        }

        /// <summary>
        /// Hook for subclasses, called last in Load, after the grid is filled and positioned.
        /// </summary>
        protected virtual void SetDefaultItems() {
        }
        /// <summary>
        /// Fills _categories; CategoryIds, when non-empty, filters the result, and an empty match
        /// shows a message and leaves the dictionary empty.
        /// </summary>
        public virtual void GetAllCategories()
        {
            _allDocuments = DocumentUtils.GetAllDocuments(_dbDocument);
            _categories = new Dictionary<string, Category>();
            _elements = new List<Element>(); 
            // ChooseCategory fills _elements through the ref parameter as well as returning the
            // categories.
            _categories = CategoryUtils.ChooseCategory(_uiApp, ref _elements);
            // After this, _elements is an empty list, so CategoryElements collects from documents
            // unless Elements is assigned later.
            _elements = new List<Element>();
            if (_categories != null && _categories.Count > 0 && CategoryIds !=null && CategoryIds.Count>0)
            {
                Dictionary<string, Category> filteredCats = new Dictionary<string, Category>();
                foreach (var cat in _categories)
                {
                    // Skips entries with a null category or id before testing membership in
                    // CategoryIds.
                    if (cat.Value!=null && cat.Value.Id != null && CategoryIds.Contains(cat.Value.Id.IntOrLong()))
                    {
                        filteredCats.Add(cat.Key, cat.Value);
                    }
                }
                if (filteredCats != null && filteredCats.Count > 0)
                {
                    _categories.Clear();
                    _categories = filteredCats;

                }
                else
                {
                    // Builds one line per requested id in the form " - <BuiltInCategory name>"
                    // plus a newline, for the message below.
                    string catNames = string.Empty;
                    foreach (var cat in CategoryIds)
                    {
                        BuiltInCategory c = (BuiltInCategory)cat;
                        catNames = catNames + ' ' +'-'+ ' '+c.ToString()+'\n';
                    }
                    MessageBox.Show(string.Format(Localization.GetString("messageMissingCategories"), catNames),
                        Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Emptying the dictionary makes Load cancel and close the dialog.
                    _categories.Clear();
                }
            }
            if (_categories != null && _categories.Count > 0)
            {
                // Sorts by name with the default string comparison; the grid view sorts by the
                // same column as well.
                _categories = _categories.OrderBy(kv => kv.Key).ToDictionary(k => k.Key, k => k.Value);
            }
        }
        #endregion

        #region Protected
        /// <summary>
        /// Binds categories to the grid: a hidden column holds the Category object for btOK_Click
        /// to read back, and a visible column shows its name.
        /// </summary>
        protected void PopulateCategoryList(Dictionary<string, Category> categories)
        {
            if (categories != null)
            {
                DataTable categoriesTable = new DataTable();
                categoriesTable.Columns.Add("CategoryElement", typeof(Category));
                categoriesTable.Columns.Add("Category");
                categoriesTable.DefaultView.Sort = "Category";
                foreach (var cat in categories)
                {
                    categoriesTable.Rows.Add(cat.Value, cat.Key);
                }
              
                // Binds the DefaultView rather than the table so that the "Category" sort applies.
                this.dataGrid.DataSource = categoriesTable.DefaultView;
                this.dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                string[] headerTexts = new string[] { "CategoryElement", Localization.GetString("globalCaptionCategory") };
                bool[] colVisibility = new bool[] { false, true };
                int[] colWidths = new int[] { 10, 300 };

                // Each array holds one entry per column in table order: the hidden object column,
                // then the visible name column.
                InitalizeDataGrid(colVisibility, colWidths, headerTexts, true);
                // SetPosition runs after this in Load and replaces the size when one was saved.
                this.Width = 300;

            }
           
        }
        protected void SetPosition()
        {
            // Only X is tested, so a saved window whose left edge was exactly 0 is placed at
            // 100,100 with its default size.
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(width, height);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }
        }
        #endregion
        #endregion Methods

        #region Events

        /// <summary>
        /// Saves location and size into the static fields for the next instance.
        /// </summary>
        protected virtual void SelectCategoryModify2_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
           
        }

        /// <summary>
        /// Order matters: categories must be loaded before the grid is filled, and SetDefaultItems
        /// sees the populated grid.
        /// </summary>
        protected virtual void SelectCategoryModify2_Load(object sender, System.EventArgs e)
        {
            GetAllCategories();
            if (_categories != null && _categories.Count > 0)
            {
                PopulateCategoryList(_categories);
            }
            else
            {
                // Closing from inside Load still lets SetPosition and SetDefaultItems run
                // afterwards.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            SetPosition();
            SetDefaultItems();
        }

     

        /// <summary>
        /// Turns the selected grid rows into _selectedCategories and ends the dialog with OK.
        /// </summary>
        protected override void btOK_Click(object sender, System.EventArgs e)
        {
            DataGridViewSelectedRowCollection selectedRows = dataGrid.SelectedRows;
            if (selectedRows != null)
            {
                this._categoryElements = new List<ElementInfoCS>();
                this._selectedCategories = new Dictionary<string, Category>();
                Category _cat = null;
                // _elements is non-null after GetAllCategories, so in practice this depends on
                // categories having loaded.
                if (_categories != null && _categories.Count > 0 && _elements != null)
                {

                    foreach (DataGridViewRow row in selectedRows)
                    {
                        try
                        {
                            // Reads the Category object from the hidden column; a null value makes
                            // the next line throw, and the catch skips that row.
                            _cat = row.Cells["CategoryElement"].Value as Category; 
                            var category = new KeyValuePair<string, Category>(_cat.Name, _cat);
                            
                            // Both modes record the row the same way; single-select differs only
                            // in the grid allowing one selected row.
                            if (_multiSelect)
                            {
                               
                                _categoryName = category.Key;
                                _selectedCategories.Add(category.Key, category.Value);
                            }
                            else
                            {
                                _categoryName = category.Key;
                                _selectedCategories.Add(category.Key, category.Value);

                            }
                            // OK is set only after a row was added, so if every row fails, the
                            // dialog result stays unchanged.
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects non-type elements of one category from each document and marks those whose path
        /// differs from the active document as read-only.
        /// </summary>
        private void SetCategoryElements(KeyValuePair<string, Category> category)
        {
            if (_dbDocument!=null)
            {
                _allDocuments = DocumentUtils.GetAllDocuments(_dbDocument);
            }
            else if (_uiApp != null)
            {
                _allDocuments = DocumentUtils.GetAllDocuments(_uiApp.ActiveUIDocument.Document);
            }
            if (_allDocuments != null)
            {
                foreach (Document doc in _allDocuments)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(doc);
                    IList<Element> unsortedOpenings = collector.OfCategoryId(category.Value.Id)
                        .WhereElementIsNotElementType().ToElements();
                    foreach (Element elem in unsortedOpenings)
                    {
                        ElementInfoCS el = new ElementInfoCS(elem, true);
                        if (_uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                        {
                            el.ReadOnly = true;
                        }
                        this._categoryElements.Add(el);

                    }
                }
            }
        }

        /// <summary>
        /// Refills _categoryElements with instances of every selected category from all documents,
        /// so the same category is queried once per document.
        /// </summary>
        private void GetCategoryElements()
        {
            if (this._categoryElements == null)
            {
                this._categoryElements = new List<ElementInfoCS>();
            }
            else
            {
                this._categoryElements.Clear();
            }
            if (_dbDocument != null)
            {
                _allDocuments = DocumentUtils.GetAllDocuments(_dbDocument);
            }
            else if (_uiApp != null)
            {
                _allDocuments = DocumentUtils.GetAllDocuments(_uiApp.ActiveUIDocument.Document);
            }
            if (_allDocuments != null)
            {
                if (_selectedCategories != null)
                {
                    foreach (var category in _selectedCategories)
                    {
                        foreach (Document doc in _allDocuments)
                        {
                            FilteredElementCollector collector = new FilteredElementCollector(doc);
                            IList<Element> unsortedOpenings = collector.OfCategoryId(category.Value.Id)
                                .WhereElementIsNotElementType().ToElements();
                            foreach (Element elem in unsortedOpenings)
                            {
                                ElementInfoCS el = new ElementInfoCS(elem, true);
                                // Elements from a document whose PathName differs from the current
                                // one are marked read-only; with _uiApp null, _dbDocument is the
                                // reference.
                                if ((_uiApp != null ? _uiApp.ActiveUIDocument.Document : _dbDocument).PathName != doc.PathName)
                                {
                                    el.ReadOnly = true;
                                }
                                this._categoryElements.Add(el);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters _elements down to those whose category is selected, matching by category id;
        /// these entries are never marked read-only.
        /// </summary>
        private void GetCategoryElementsFromPickedElements()
        {
            if (this._categoryElements == null)
            {
                this._categoryElements = new List<ElementInfoCS>();
            }
            else
            {
                this._categoryElements.Clear();
            }
           
            if (_selectedCategories != null)
            {
                foreach (var item in _selectedCategories)
                {
                    var kvp = item;
                    var filteredElements =
                        from Element elem in _elements
                        where (elem.Category.Id == kvp.Value.Id)
                        select elem;
                    foreach (Element elem in filteredElements)
                    {
                        ElementInfoCS el = new ElementInfoCS(elem, true);
                        this._categoryElements.Add(el);

                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Disposes the designer container before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Sets the form size and names, and wires the Load and FormClosing handlers that drive the
        /// dialog; the grid itself comes from FormShowData.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // SelectCategoryModify2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 352);
            this.Name = "SelectCategoryModify2";
            this.Text = "SelectCategoryModify2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectCategoryModify2_FormClosing);
            this.Load += new System.EventHandler(this.SelectCategoryModify2_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
