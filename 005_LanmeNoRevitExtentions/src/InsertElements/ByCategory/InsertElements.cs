using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using LanmeNo.Global;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Utilities;

using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;

using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using Ac.Mui;

using LanmeNo.CollectionExtensions;
using LanmeNo.Utilities.Extensions;

using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;

namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory
{

    public partial class InsertElements: Form, IF1Help, IExitCodes
    {
        /// <summary>
        /// Placed between the base caption and the category names. SelectedCategoriesChanged cuts
        /// the caption at its first occurrence, so a base caption that already held it would be cut
        /// there.
        /// </summary>
        private string formCaptionSeparator = @" - ";

        private bool collectAssemblyCategories = false;
        //Window size and position parameters.
        private static int locationX = 0;
        /// <summary>
        /// These four are static, so a placement stored by one instance is reused by the next in
        /// the same process. SetPosition treats a locationX of 0 as no placement stored yet.
        /// </summary>
        private static int locationY = 0;
        private static int height = 0;
        private static int width = 0;

        /// <summary>
        /// Set by SetuiApp or by the show methods; CloseDataRefresh reads its active UIDocument, so
        /// it must be set before that call.
        /// </summary>
        private UIApplication uiApp;
        /// <summary>
        /// Filled by the single-category branch, by FormController through ref, or by
        /// elementBrowser.Init through ref, and then appended to the caption.
        /// </summary>
        private string selectedCategoriesName;

        /// <summary>
        /// Set only by the Data Reader constructors.
        /// </summary>
        public bool _createAdditionalMenuForDataReader = false;
        private bool _createUpdateRoomSpaceMenuItem = false;

        /// <summary>
        /// Stored by the four-argument constructor.
        /// </summary>
        private string _initialDirectory = string.Empty;
        private string _initialFile = string.Empty;

        /// <summary>
        /// When non-null, every category found must be listed here as its long id, or the show
        /// methods warn and stop; null means no restriction. It is also passed to FormController
        /// and to elementBrowser.Init.
        /// </summary>
        public HashSet<long> CategoryIds;
        /// <summary>
        /// Chooses whether Adjust View minimizes the form, which keeps it open, or closes it.
        /// </summary>
        public bool MinimizeFormOnAdjustView;
        /// <summary>
        /// Read on every activation; see OnActivated.
        /// </summary>
        public bool RefreshActiveViewAfterFormIsActivated;
        public string LibraryLocation;
        /// <summary>
        /// When null, each step builds its own ElementInfoControlerModify2 from the file name. When
        /// set, this one instance is re-initialised at each step and also decides the file name
        /// itself.
        /// </summary>
        public ElementInfoControlerModify2 FormController;
        /// <summary>
        /// When it already holds AllElements, the modal selection-based path replaces its collected
        /// lists with this controller's lists. CloseDataRefresh refills it for the next call.
        /// </summary>
        public MultiConfigurationController2 FormMultiConfigurationController;
        /// <summary>
        /// Non-null only when the Column Editor constructor received a non-empty list;
        /// GetAgregattedGroups copies it onto the controller.
        /// </summary>
        private List<ParameterInfo> FormDefaultParameters;
        /// <summary>
        /// Read when the form is shown, to ask the browser to restore its saved state.
        /// </summary>
        public bool RestoreState;

        /// <summary>
        /// Every other constructor chains here. The wiring below is skipped in design mode, so the
        /// designer can render the form without localization or browser setup.
        /// </summary>
        public InsertElements()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                // Runs after InitializeComponent because the controls whose texts it sets must
                // already exist.
                Ac.Mui.Localization.SetControlsText(this);

                //Интерфейс учета выбора категории
                elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;
                elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;

                // Load places the window and passes the main browser to the symbols browser.
                this.Load += MODIFY2_TEST_Load;

                buttonAdjustView.Click += buttonAdjustView_Click;
                buttonCancel.Click += buttonCancel_Click;
                buttonOK.Click += buttonOK_Click;

                //Defining Help
                this.HelpRequested += OpenHelp;

                // The symbols browser is prepared here, but it only receives its data from the
                // main browser in the Load handler.
                elementBrowserSymbols.InitControls();
            }
        }
        /// <summary>
        /// Runs every time the form gains focus, not just the first time, so with the flag set the
        /// browser's _bem repeats its project selection on each switch back to the form.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (RefreshActiveViewAfterFormIsActivated)
            {
                elementBrowser._bem.SelectElementsInProject(true);
            }
        }
        //constructor for Column Editor
        public InsertElements(List<ParameterInfo> defaultParameters)
            : this()
        {
            // A null or empty list leaves FormDefaultParameters null, so GetAgregattedGroups keeps
            // the controller's own defaults.
            if (defaultParameters != null && defaultParameters.Count > 0)
            {
                FormDefaultParameters = defaultParameters;
            }
        }
        private void cmGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        //constructor for Data Reader
        public InsertElements(bool createAdditionMenu)
            : this()
        {
            // Runs after the parameterless constructor, so the designer setup is done before the
            // flag is stored.
            _createAdditionalMenuForDataReader = createAdditionMenu;
        }
        /// <summary>
        /// Chains through the Data Reader constructor, so the menu flag is stored before these
        /// three values.
        /// </summary>
        public InsertElements(bool createAdditionMenu, bool createUpdateRoomSpaceMenuItem, string initialDirectory, string initialFile)
            : this(createAdditionMenu)
        {
            _createUpdateRoomSpaceMenuItem = createUpdateRoomSpaceMenuItem;
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
        }

        #region Methods

        /// <summary>
        /// The browser sends the category names as the sender string. For example, "Insert Elements
        /// - Walls" with "Doors" becomes "Insert Elements - Doors", and with a blank sender becomes
        /// "Insert Elements". A caption without the separator always gets the separator and the
        /// names appended. A sender that is not a string throws on the cast and is dropped by the
        /// catch.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            try
            {
                string categoriesName = (string)sender;
                int separatorIndex = this.Text.IndexOf(formCaptionSeparator);
                if (separatorIndex != -1)
                {
                    if(!string.IsNullOrWhiteSpace(categoriesName))
                        this.Text = this.Text.Substring(0, separatorIndex) + formCaptionSeparator + categoriesName;
                    else
                        this.Text = this.Text.Substring(0, separatorIndex);
                }
                else
                {
                    this.Text = this.Text + formCaptionSeparator + categoriesName;
                }
            }
            catch { } 
        }

        #region Declaration of collections and variables
        public bool insertion = true;
        #endregion

        /// <summary>
        /// Sets uiApp without showing the form, for callers that use CloseDataRefresh on an
        /// instance not opened through a show method.
        /// </summary>
        public void SetuiApp(UIApplication uiApp)
        {
            this.uiApp = uiApp;
        }

        /// <summary>
        /// Show the Element Browser in a modal dialog box.
        /// </summary>
        /// <param name="uiApp">The active UIApplication</param>
        /// <param name="showOnlyCategoryTypes">if checked then elements requested will be filtered by column category</param>
        /// <returns>
        /// The state the dialog was in when closed
        /// </returns>
        public DialogResult ShowDialog(UIApplication uiApp, bool showOnlyCategoryTypes, string CategorySelectedParameterXmlFile = "")
        {
            // Gives InitTypes an empty element list and a category set holding only walls, across
            // the active document and its links, then shows the form modally.
            List<ElementInfoCS> elements = new List<ElementInfoCS>();

            List<Document> allDocuments = LanmeNo.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            // Define the requested Revit category
            HashSet<long> columns = new HashSet<long>();
            // Stored as the long value of the BuiltInCategory enum, the same form CategoryIds
            // uses.
            columns.Add((long)BuiltInCategory.OST_Walls);

            elementBrowser.InitTypes(uiApp, allDocuments, elements, columns);

            return ShowDialog();
        }

        /// <summary>
        /// Show the Grid in a modal dialog box. Initialize and assign working parameters: active document and selection
        /// </summary>
        /// <param name="uiApp">The active UIApplication</param>
        /// <returns>
        /// The state the dialog was in when closed
        /// </returns>
        public DialogResult ShowDialog(UIApplication uiApp, string CategorySelectedParameterXmlFile = "")
        {
            // Modal entry point driven by the current Revit selection: the selection's categories
            // decide which elements are listed, and the selected elements are passed in as the
            // checked set.
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> allcategories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            // Only selected elements that have a category count. Each one is wrapped with true,
            // whereas the collected elements below are wrapped with false.
            List<Element> selection = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            foreach (Element element in selection)
            {
                if (element != null && element.Category != null)
                {
                    allcategories.Add(element.Category.Id);

                    selectedElements.Add(new ElementInfoCS(element, true));
                }
            }

            // Returns the active document together with its links, and each of them is searched
            // below.
            List<Document> allDocuments = LanmeNo.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            string categorySelectedParameterXmlFile = string.Empty;
            // A caller-supplied file name is used as given; otherwise it is resolved below.
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                categorySelectedParameterXmlFile = CategorySelectedParameterXmlFile;

            if(CategoryIds != null)
            {
                // Stops before any element is collected when a selected category is outside
                // CategoryIds.
                if (!CheckCategories(allcategories))
                {
                    var mes = Ac.Mui.Localization.GetString("messageCategoriesNotSupported");
                    MessageBoxUtilities.ShowText(mes, MessageBoxIcon.Warning);
                    return DialogResult.Cancel;
                }
            }

            // The single-category branch below takes its file name from the first element with a
            // category of this fresh read.
            selection = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (FormController == null)
            {
                // Define filter xslt to export data from documents and configuration file corresponding to the selected Revit category
                if (allcategories.Count == 1)
                {
                    // Exactly one category: for example, a selection whose first element has the
                    // category name Walls gives the file "sp_Walls.xml" and the caption name
                    // Walls.
                    foreach (Element element in selection)
                    {
                        if (element == null || element.Category == null) continue;
                        if (string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                            categorySelectedParameterXmlFile = "sp_" + element.Category.Name + ".xml";
                        //Для предопределенных категорий формы вводим название категории, чтобы вывести на экран в заголовке формы
                        this.selectedCategoriesName = element.Category.Name;

                        break;
                    }
                }
                else if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                {
                    // Zero or several categories share the default file and leave the caption name
                    // empty.
                    categorySelectedParameterXmlFile = "sp_Default.xml";
                    this.selectedCategoriesName = "";
                }
            }
            else
            {
                // The controller is asked for a file name only when the caller gave none. It may
                // also fill the caption name and a message through ref.
                string mes = null;
                if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                    categorySelectedParameterXmlFile = FormController.GetCategorySelectedParameterXmlFile(allcategories, selection, ref selectedCategoriesName, ref mes, uiApp, CategoryIds);
                // A null file name means the controller rejected the categories. Its message, if
                // any, is shown, and the dialog is not opened.
                if (categorySelectedParameterXmlFile == null)
                {
                    if (mes != null)
                        MessageBoxUtilities.ShowText(mes, MessageBoxIcon.Warning);
                    return DialogResult.Cancel;
                }
                else
                {
                    // On success, the controller's default configuration receives the full
                    // category set.
                    if (FormController.DefaultConfiguration != null)
                        FormController.DefaultConfiguration.SetCategoryData(allcategories);
                }
            }

            // Normalised before it is passed by ref to elementBrowser.Init and tested for
            // whitespace when the caption is extended.
            if (selectedCategoriesName == null)
                selectedCategoriesName = "";

            // Decides which parameter groups InitalizeFieldsByGroups reads for each collected
            // element.
            ElementFieldGroups fieldGroups = GetAgregattedGroups(categorySelectedParameterXmlFile);

            ElementInfoControlerModify2 controler = null;
            // Same rule as in GetAgregattedGroups and ShowDialog2: a new controller named
            // "grouping_" plus the file name, so "sp_Walls.xml" gives "grouping_sp_Walls.xml", or
            // the shared FormController re-initialised with those two names.
            if (FormController == null)
            {
                controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }
            else
            {
                controler = FormController;

                controler.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }

            ElementFilter selectedFilter;
            ElementFilterSelected chooserFilter;
            controler.GetFilter(out selectedFilter, out chooserFilter);

            // Collect all elements of requested category and assign Element Info for it. If requested element is selected in Revit then init it as Checked 
            foreach (ElementId category in allcategories)
            {
                // Category-major, then document: with 2 categories and 3 documents the collector
                // runs 6 times. Only instances are collected, not element types.
                foreach (Document document in allDocuments)
                {
                    // Collect all non-type based elements of selected category
                    FilteredElementCollector columnCollector = new FilteredElementCollector(document)
                            .OfCategoryId(category)
                            .WhereElementIsNotElementType();
                    foreach (Element element in columnCollector)
                    {
                        LanmeNo.ElementExtentions.ElementInfoCS elementInfo = new LanmeNo.ElementExtentions.ElementInfoCS(element, false);
                        elementInfo.InitalizeFieldsByGroups(element, allDocuments, false, fieldGroups);

                        // Elements are matched to the active document by path name. Those from a
                        // document with a different path, such as a link, become read-only.
                        if (uiApp.ActiveUIDocument.Document.PathName != document.PathName)
                        {
                            elementInfo.ReadOnly = true;
                        }

                        elements.Add(elementInfo);
                    }
                }
            }

            // When the multi-configuration controller already holds elements, both freshly built
            // lists are dropped in favour of its lists.
            if (FormMultiConfigurationController != null && FormMultiConfigurationController.AllElements != null)
            {
                elements = FormMultiConfigurationController.AllElements;
                selectedElements = FormMultiConfigurationController.SelectedElements;
            }

            return ShowDialog2(uiApp, allDocuments, elements, selectedElements, categorySelectedParameterXmlFile);
        }

        private bool CheckCategories(HashSet<ElementId> categories)
        { 
            if(CategoryIds == null)
                return true;
            foreach(ElementId category in categories)
            {
                bool res = false;
                foreach (long categoryId in CategoryIds)
                {
                    if (categoryId == category.IntOrLong())
                    { 
                        res = true;
                        break;
                    }
                }
                if(!res)
                    return false;

            }
            return true;
        }
        /// <summary>
        /// Show the Grid in a modal dialog box. Assign working parameters: input collection, active document and selection
        /// </summary>
        /// <param name="uiApp">The active UIApplication</param>
        /// <param name="allDocuments">Documents: active + links</param>
        /// <param name="elements">All elements of selected categories wrapped in IE info class</param>
        /// <param name="selectedElements">Selected elements wrapped in IE info class. Assigned to corresponding element of input collection (elements)</param>
        /// <returns>
        /// The state the dialog was in when closed
        /// </returns>
        public DialogResult ShowDialog2(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {
            // The progress window in marquee mode covers browser initialisation. It is hidden on
            // both the failure and the success path before the dialog appears.
            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();

            this.uiApp = uiApp;

            // The browser is initialised with the file name first. Its controller is assigned
            // next, and the full Init below runs only after that.
            elementBrowser.Init(categorySelectedParametersXmlFile);
            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;
                ElementInfoControlerModify2 controler2 = elementBrowser.controler as ElementInfoControlerModify2;
                if(controler2 != null)
                {
                    controler2.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }
            }
            // A false result cancels without showing the form. The last argument is false here,
            // while the modeless variant passes true.
            if (!elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, false))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                return DialogResult.Cancel;
            }
 
            if (!String.IsNullOrWhiteSpace(selectedCategoriesName))
                this.Text = this.Text + formCaptionSeparator + selectedCategoriesName;

            if (Progress.IsShown)
                Progress.Hide();

            // A controller that implements IModifyElementsController2 gets the browser by ref. The
            // multi-configuration controller is initialised after it.
            IModifyElementsController2 startContr = elementBrowser.controler as IModifyElementsController2;
            if (startContr != null)
            {
                startContr.InitController(ref elementBrowser);
            }

            if(FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }

            return base.ShowDialog();
        }

        public void ShowDialog(UIApplication uiApp, Dictionary<Element, List<Element>> elementsDictionary, Dictionary<long, long> elementSpaceDictionary, LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun.IInterferenceRun InterferenceRunManager, string CategorySelectedParameterXmlFile = "")
        {
            // Unlike the other entry points, nothing is collected from the documents. Each key
            // element and every element in its list becomes a checked entry in both lists, and
            // their categories form the category set.
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> allcategories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            foreach (KeyValuePair<Element, List<Element>> kvp in elementsDictionary)
            {
                // Each entry, and each element inside it, has its own try, so one element that
                // throws is skipped without stopping the loop.
                try
                {
                    if ((kvp.Key != null) && (kvp.Key.Category != null) && (kvp.Key.Category.Id != null))
                    {
                        allcategories.Add(kvp.Key.Category.Id);

                        ElementInfoCS ElementInfo = new ElementInfoCS(kvp.Key, true);
                        selectedElements.Add(ElementInfo);
                        elements.Add(ElementInfo);
                        if ((kvp.Value != null) && (kvp.Value.Count > 0))
                        {
                            foreach (Element element in kvp.Value)
                            {
                                try
                                {
                                    if ((element != null) && (element.Category != null) && (element.Category.Id != null))
                                    {
                                        allcategories.Add(element.Category.Id);

                                        ElementInfoCS ElementInfo2 = new ElementInfoCS(element, true);
                                        selectedElements.Add(ElementInfo2);
                                        elements.Add(ElementInfo2);
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
            }

            // The remaining steps follow the selection-based path, except that failures return
            // silently and the form is never shown here.
            List<Document> allDocuments = LanmeNo.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            string categorySelectedParameterXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                categorySelectedParameterXmlFile = CategorySelectedParameterXmlFile;

            if (CategoryIds != null)
            {
                if (!CheckCategories(allcategories))
                {
                    var mes = Ac.Mui.Localization.GetString("messageCategoriesNotSupported");
                    MessageBoxUtilities.ShowText(mes, MessageBoxIcon.Warning);
                    return;
                }
            }

            // The single-category file name comes from the dictionary elements.
            List<Element> selection = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (FormController == null)
            {
                // Define filter xslt to export data from documents and configuration file corresponding to the selected Revit category
                if (allcategories.Count == 1)
                {
                    foreach (Element element in elementsDictionary.Keys)
                    {
                        if (element == null || element.Category == null) continue;
                        if (string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                            categorySelectedParameterXmlFile = "sp_" + element.Category.Name + ".xml";
                        //Для предопределенных категорий формы вводим название категории, чтобы вывести на экран в заголовке формы
                        this.selectedCategoriesName = element.Category.Name;

                        break;
                    }
                }
                else
                {
                    // A caller-supplied file name is kept when there are several categories.
                    if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                    { 
                        categorySelectedParameterXmlFile = "sp_Default.xml";
                        this.selectedCategoriesName = "";
                    }
                }
            }
            else
            {
                string mes = null;
                if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                    categorySelectedParameterXmlFile = FormController.GetCategorySelectedParameterXmlFile(allcategories, selection, ref selectedCategoriesName, ref mes, uiApp, CategoryIds);
                if (categorySelectedParameterXmlFile == null)
                {
                    if (mes != null)
                        MessageBoxUtilities.ShowText(mes, MessageBoxIcon.Warning);
                    return;
                }
                else
                {
                    if (FormController.DefaultConfiguration != null)
                        FormController.DefaultConfiguration.SetCategoryData(allcategories);
                }
            }

            if (selectedCategoriesName == null)
                selectedCategoriesName = "";

            // getAllGroups is true, so any group named in the chooser filter turns on every field
            // group.
            ElementFieldGroups fieldGroups = GetAgregattedGroups(categorySelectedParameterXmlFile, true);

            ElementInfoControlerModify2 controler = null;
            if (FormController == null)
            {
                controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }
            else
            {
                controler = FormController;

                controler.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }

            ElementFilter selectedFilter;
            ElementFilterSelected chooserFilter;
            controler.GetFilter(out selectedFilter, out chooserFilter);

            // From here the steps mirror ShowDialog2, but Init receives the dictionary, the space
            // map and the interference run manager.
            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();

            this.uiApp = uiApp;

            elementBrowser.Init(categorySelectedParameterXmlFile);

            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;
                ElementInfoControlerModify2 controler2 = elementBrowser.controler as ElementInfoControlerModify2;
                if (controler2 != null)
                {
                    controler2.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
                }
            }

            // A false result hides the progress window and returns without initialising the
            // controllers.
            if (!elementBrowser.Init(uiApp, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, elementSpaceDictionary, InterferenceRunManager))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                return;
            }

            if (!String.IsNullOrWhiteSpace(selectedCategoriesName))
                this.Text = this.Text + formCaptionSeparator + selectedCategoriesName;

            if (Progress.IsShown)
                Progress.Hide();

            // After this the browser is ready, but the form has not been shown; showing it is left
            // to the caller.
            IModifyElementsController2 startContr = elementBrowser.controler as IModifyElementsController2;
            if (startContr != null)
            {
                startContr.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }
        }

        #region exit Groups
        /// <summary>
        /// Builds the field-group flags from the chooser filter of the controller, which is built
        /// or re-initialised just as in the show methods.
        /// </summary>
        public ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile, bool getAllGroups = false)
        {
            ElementInfoControlerModify2 controler = null;
            if (FormController == null)
            {
                controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                controler = FormController;

                controler.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            // Copied onto the controller before GetFilter is called.
            if(FormDefaultParameters !=  null && FormDefaultParameters.Count > 0)
            {
                controler.FormDefaultParameters = FormDefaultParameters;
            }

            ElementFilter selectedFilter;
            ElementFilterSelected chooserFilter;
            controler.GetFilter(out selectedFilter, out chooserFilter);

            ElementFieldGroups fieldGroups = ElementFieldGroups.Common;
            // Starts from Common and ORs in one flag per recognised group name, with "Costs"
            // mapping to Quantifying. For example, Groups [Host, Costs] gives
            // Common|Host|Quantifying. With getAllGroups, any non-empty list sets every flag, but
            // an empty list adds nothing. If the filter has no groups but has fields, the result
            // is replaced by the field-based one. An exception keeps whatever was set so far.
            try
            {
                if (chooserFilter != null)
                {
                    foreach (string group in chooserFilter.Groups)
                    {
                        if (group == "Architectural" || getAllGroups)
                            fieldGroups = fieldGroups | ElementFieldGroups.Architectural;
                        if (group == "Common")
                            fieldGroups = fieldGroups | ElementFieldGroups.Common;
                        if (group == "Host" || getAllGroups)
                            fieldGroups = fieldGroups | ElementFieldGroups.Host;
                        if (group == "Mechanical" || getAllGroups)
                            fieldGroups = fieldGroups | ElementFieldGroups.Mechanical;
                        if (group == "Costs" || getAllGroups)
                            fieldGroups = fieldGroups | ElementFieldGroups.Cost;
                        if (group == "Assembly" || getAllGroups)
                            fieldGroups = fieldGroups | ElementFieldGroups.Assembly;
                    }

                    if (chooserFilter.Groups.Count == 0 && chooserFilter.Fields.Count != 0)
                    {
                        fieldGroups = GroupUtils.GetAgregattedGroupsFromFields(chooserFilter, selectedFilter);
                    }
                }
            }
            catch { }
            return fieldGroups;
        }
        #endregion

        #region Button control events

        /// <summary>
        /// Disable GenericButton1 button 
        /// </summary>
        public void DissablePickCategoriesButton(bool destrouButton = false)
        {
            // false leaves the browser's first generic button visible but disabled, and true
            // disposes it. A missing button is left alone either way.
            if (elementBrowser.bidBrowser.GenericButton1 != null && !destrouButton)
            {
               elementBrowser.bidBrowser.GenericButton1.Visible = true;
                elementBrowser.bidBrowser.GenericButton1.Enabled = false;
            }

            if (elementBrowser.bidBrowser.GenericButton1 != null && destrouButton)
            {
                try
                {
                    elementBrowser.bidBrowser.GenericButton1.Dispose();
                }
                catch { }
            }
        }

        /// <summary>
        /// Asks the browser to restore its saved state only when RestoreState is set.
        /// </summary>
        private void MODIFY2_TEST_Shown(object sender, EventArgs e)
        {
            if (RestoreState)
            {
                elementBrowser.RestoreFormState();
            }
        }

        /// <summary>
        /// The saved placement is applied before WindowState is forced back to Normal. The sort
        /// filter is applied only when both controllers exist, and a failure while passing data to
        /// the symbols browser is ignored.
        /// </summary>
        private void MODIFY2_TEST_Load(object sender, EventArgs e)
        {
            SetPosition();
            WindowState = FormWindowState.Normal;

            if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
            {
                FormMultiConfigurationController.SetSortFilter();
            }

            try
            {
                elementBrowserSymbols.SetData(elementBrowser);
            }
            catch { }
        }

        /// <summary>
        /// Sets location and size for the dialog.
        /// </summary>
        private void SetPosition()
        {
            // No stored placement gives (100, 100) with the designer size; otherwise the stored
            // location and size are used. A stored X of exactly 0 looks the same as none and also
            // gives (100, 100).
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

        private void MODIFY2_TEST_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Copies the current location and size into the static fields that SetPosition reads.
            System.Drawing.Rectangle bounds = this.WindowState == FormWindowState.Minimized ? this.RestoreBounds : this.Bounds;
            locationX = bounds.X;
            locationY = bounds.Y;
            height = bounds.Height;
            width = bounds.Width;
        }

        /// <summary>
        /// The browser is told about the cancel before DialogResult is set and the form closes.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            elementBrowser.ButtonCancelClicked();
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Set to AdjustView by the Adjust View button and to Refresh by CloseDataRefresh. OK and
        /// Cancel leave it unchanged, so callers read it together with DialogResult.
        /// </summary>
        public FormExitCodes ExitCode;

        /// <summary>
        /// DialogResult is not set here, so a modal ShowDialog closed this way returns Cancel under
        /// Windows Forms rules, and ExitCode tells it apart from a real cancel.
        /// </summary>
        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            ExitCode = FormExitCodes.AdjustView;
            if (MinimizeFormOnAdjustView)
            {
                WindowState = FormWindowState.Minimized;
            }
            else
            {
                Close();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {

            foreach (ElementInfoCS elementInfoS in elementBrowser.selectedElements)
            {
                ElementInfoCS elementInfo = new ElementInfoCS(elementInfoS.Element, true);
            }

            // Set before Close, so a modal ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;

            Close();
        }

        /// <summary>
        /// When the grid is empty, the first child of the first tree node is selected, and the
        /// grid's elements are then selected in Revit. This needs uiApp and a tree with at least
        /// that node.
        /// </summary>
        public void CloseDataRefresh()
        {
            try
            {
                if (elementBrowser.bidBrowser.dataGridView.Rows.Count == 0)
                {
                    elementBrowser.bidBrowser.treeView.SelectedNode = elementBrowser.bidBrowser.treeView.Nodes[0].Nodes[0];

                    List<Element> elements = elementBrowser.GetGridViewElements();
                    LanmeNo.ElementUtils.SelectionUtils.SelectElements(uiApp.ActiveUIDocument, elements, true);
                }

                // Resets the multi-configuration controller with the browser's current elements.
                // The next modal selection-based show then takes its lists from it instead of
                // collecting again.
                if (FormMultiConfigurationController != null)
                {
                    FormMultiConfigurationController.IsLoaded = false;
                    FormMultiConfigurationController.AllElements = elementBrowser.GetAllElements();
                    FormMultiConfigurationController.InitSelectedElements();
                }

                // ExitCode becomes Refresh only when every step above succeeded. An exception
                // skips the rest, including Close.
                ExitCode = FormExitCodes.Refresh;
                Close();
            }
            catch (Exception e)
            {
            }
        }   
        #endregion

        /// <summary>
        /// Handles F1 through the HelpRequested event wired in the constructor.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Same steps as the modal selection-based ShowDialog, but it returns false instead of
        /// Cancel and never replaces its lists with the multi-configuration controller's elements.
        /// </summary>
        public bool ShowDialogModless(UIApplication uiApp, string CategorySelectedParameterXmlFile = "")
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> allcategories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            List<Element> selection = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            foreach (Element element in selection)
            {
                if (element != null && element.Category != null)
                {
                    allcategories.Add(element.Category.Id);

                    selectedElements.Add(new ElementInfoCS(element, true));
                }
            }

            List<Document> allDocuments = LanmeNo.ElementUtils.DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            string categorySelectedParameterXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                categorySelectedParameterXmlFile = CategorySelectedParameterXmlFile;


            if (CategoryIds != null)
            {
                if (!CheckCategories(allcategories))
                {
                    var mes = Ac.Mui.Localization.GetString("messageCategoriesNotSupported");
                    MessageBoxUtilities.ShowText(mes, MessageBoxIcon.Warning);
                    return false;
                }
            }

            selection = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (FormController == null)
            {
                // Define filter xslt to export data from documents and configuration file corresponding to the selected Revit category
                if (allcategories.Count == 1)
                {
                    foreach (Element element in selection)
                    {
                        if (element == null || element.Category == null) continue;
                        if (string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                            categorySelectedParameterXmlFile = "sp_" + element.Category.Name + ".xml";
                        //Для предопределенных категорий формы вводим название категории, чтобы вывести на экран в заголовке формы
                        this.selectedCategoriesName = element.Category.Name;

                        break;
                    }
                }
                else if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                {
                    categorySelectedParameterXmlFile = "sp_Default.xml";
                    this.selectedCategoriesName = "";
                }
            }
            else
            {
                string mes = null;
                if (string.IsNullOrEmpty(categorySelectedParameterXmlFile))
                    categorySelectedParameterXmlFile = FormController.GetCategorySelectedParameterXmlFile(allcategories, selection, ref selectedCategoriesName, ref mes, uiApp, CategoryIds);
                if (categorySelectedParameterXmlFile == null)
                {
                    if (mes != null)
                        MessageBoxUtilities.ShowText(mes, MessageBoxIcon.Warning);
                    return false;
                }
                else
                {
                    if (FormController.DefaultConfiguration != null)
                        FormController.DefaultConfiguration.SetCategoryData(allcategories);
                }
            }

            if (selectedCategoriesName == null)
                selectedCategoriesName = "";

            ElementFieldGroups fieldGroups = GetAgregattedGroups(categorySelectedParameterXmlFile);

            ElementInfoControlerModify2 controler = null;
            if (FormController == null)
            {
                controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }
            else
            {
                controler = FormController;

                controler.Init("grouping_" + categorySelectedParameterXmlFile, categorySelectedParameterXmlFile);
            }

            ElementFilter selectedFilter;
            ElementFilterSelected chooserFilter;
            controler.GetFilter(out selectedFilter, out chooserFilter);

            // Collect all elements of requested category and assign Element Info for it. If requested element is selected in Revit then init it as Checked 
            foreach (ElementId category in allcategories)
            {
                foreach (Document document in allDocuments)
                {
                    // Collect all non-type based elements of selected category
                    FilteredElementCollector columnCollector = new FilteredElementCollector(document)
                            .OfCategoryId(category)
                            .WhereElementIsNotElementType();
                    foreach (Element element in columnCollector)
                    {
                        LanmeNo.ElementExtentions.ElementInfoCS elementInfo = new LanmeNo.ElementExtentions.ElementInfoCS(element, false);
                        elementInfo.InitalizeFieldsByGroups(element, allDocuments, false, fieldGroups);

                        if (uiApp.ActiveUIDocument.Document.PathName != document.PathName)
                        {
                            elementInfo.ReadOnly = true;
                        }

                        elements.Add(elementInfo);
                    }
                }
            }

            // The lists are handed to the modeless variant, which prepares the browser without
            // showing the form.
            return ShowDialog2Modless(uiApp, allDocuments, elements, selectedElements, categorySelectedParameterXmlFile);
        }

        /// <summary>
        /// Same as ShowDialog2, but it passes true as the last Init argument and returns true
        /// instead of opening a modal dialog; false means initialisation failed.
        /// </summary>
        public bool ShowDialog2Modless(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {
            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();

            this.uiApp = uiApp;
            elementBrowser.Init(categorySelectedParametersXmlFile);
            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;
                ElementInfoControlerModify2 controler2 = elementBrowser.controler as ElementInfoControlerModify2;
                if(controler2 != null)
                {
                    controler2.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }
            }
            if (!elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true, ref selectedCategoriesName, true))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                return false;
            }

            if (!String.IsNullOrWhiteSpace(selectedCategoriesName))
                this.Text = this.Text + formCaptionSeparator + selectedCategoriesName;

            if (Progress.IsShown)
                Progress.Hide();

            IModifyElementsController2 startContr = elementBrowser.controler as IModifyElementsController2;
            if (startContr != null)
            {
                startContr.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }

            // Reached only after the browser and both controllers are initialised, so the caller
            // may show the form modelessly.
            return true;
        }

        #endregion

    }
}
