/*
 * Lists model elements in an editable grid hosted by elementBrowser, either for the current
 * selection or for elements the caller passes in. Every show path does the same steps in order:
 * gather categories and rows, check them against CategoryIds, resolve the per-category parameter
 * XML file name, derive field groups, give a controller to elementBrowser, then either block in
 * ShowDialog or return so the caller can show the form modelessly. Static fields carry the last
 * window position, size and splitter distance from one instance to the next; FormClosing writes
 * them and Load reads them. The Shown handler and the Adjust View button can rerun every formula
 * over the grid's elements while the browser's updater is switched off.
 */
#region

using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Windows.Forms;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Common.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.Extentions.Common.Interfaces;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using LanmeNo.ProgressBar;
using System.Data;
using LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable;
using LanmeNo.Revit.Extentions.Migrate2013.Schedules;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;


#endregion

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Callers set the public fields below before calling one of the show methods, because those
    /// methods read them while they build the controller and the browser.
    /// </summary>
    public class MODIFY2_TEST : Form, IF1Help, IExitCodes
    {
        private bool collectAssemblyCategories;
        /// <summary>
        /// Static, so every instance of the form shares it. FormClosing writes it and SetPosition
        /// reads it. A value of zero makes SetPosition use the default placement.
        /// </summary>
        private static int locationX;
        private static int locationY;
        /// <summary>
        /// Last closed height, public and static; SetPosition applies it together with width only
        /// when a nonzero locationX was stored.
        /// </summary>
        public static int height;
        public static int width;
        /// <summary>
        /// Last splitter distance of the browser's split container, stored on closing and reapplied
        /// by SetPosition when a position exists.
        /// </summary>
        private static int splitterDistance;
        /// <summary>
        /// Set by every show path and by SetuiApp. RecalculateAllFormulas reads its active document
        /// for the unit system and as the calculation target, so it must be set before the Shown
        /// handler or Adjust View can recalculate.
        /// </summary>
        private UIApplication uiApp;
        /// <summary>
        /// Caption suffix. It is filled from the single selected category's name or by the
        /// controller through a ref argument, and it is set to empty when null before the browser
        /// receives it by ref.
        /// </summary>
        private string selectedCategoriesName;

        public bool
            _createAdditionalMenuForDataReader;

        private bool _createUpdateRoomSpaceMenuItem;

        /// <summary>
        /// Allowed category ids as raw numbers. When null, CheckCategories accepts any selection.
        /// Otherwise every selected category must appear here. The set is also passed to the
        /// controller's file resolution and to elementBrowser.Init.
        /// </summary>
        public HashSet<long> CategoryIds;

        /// <summary>
        /// Read only in the modal branch of buttonAdjustView_Click, where true minimizes the dialog
        /// instead of closing it.
        /// </summary>
        public bool MinimizeFormOnAdjustView = false;

        //if true, when the form becomes activated, will select the elements in the project
        public bool RefreshActiveViewAfterFormIsActivated = false;

        //if true, will not use the calculate value option for the all formulas as completely deactiavated
        public bool ExcludeFormulasForCalculatingValue = false;

        public string LibraryLocation;

        //an own implemented form controller (for registering in the checkboxes or grouping form)
        public ElementInfoControlerModify2 FormController;

        //an own implemented multi controller (for registering in the checkboxes or grouping form of the mulit configuraiton controlers)
        public MultiConfigurationController2 FormMultiConfigurationController;

        //default parameters for the form
        public List<ParameterInfo> FormDefaultParameters;

        //default grouping for the form
        public Dictionary<string, List<string>> FormDefaultGrouping;

        //bid library location
        public string BidLibraryLocation;

        //exit code for checking
        public FormExitCodes ExitCode;

        /// <summary>
        /// When true, the Shown handler asks elementBrowser to restore its saved form state before
        /// any formula recalculation.
        /// </summary>
        public bool RestoreState = false;
        /// <summary>
        /// When true, the Load handler does nothing: no stored position, no Normal state, no sort
        /// filter and no settings binding.
        /// </summary>
        public bool AdjustViewMode;

        //will be executed, if the form targets the cutopening forms and changes have occured, which might have change the cutopening properties
        private Action<bool> RefreshChangesCutOpening;

        /// <summary>
        /// Optional predicate read only by ShowDialogModless, for picked elements and for collected
        /// elements alike. Null admits every element.
        /// </summary>
        public Func<Element, bool> FilterElementFunction;

        /// <summary>
        /// Optional callback run by ShowDialogModless on each new ElementInfoCS before it is added
        /// to the picked set or the row list.
        /// </summary>
        public Action<ElementInfoCS> CollectAdditionalInfoForElement;
        /// <summary>
        /// When true, ShowDialog2 and ShowDialog2Modless load schedulable fields into
        /// elementBrowser after the controllers are set up.
        /// </summary>
        public bool CheckForScheduleColumns = false;
        /// <summary>
        /// Makes buttonAdjustView_Click refresh in place even when the form is shown modally,
        /// instead of closing with the AdjustView exit code.
        /// </summary>
        public bool ModalFormAsModeless = false;

        public string _initialDirectory = string.Empty;
        public string _initialFile = string.Empty;

        public bool insertion = true;
        /// <summary>
        /// Passed as the last argument of elementBrowser.Init only in ShowDialog2Modless.
        /// ShowDialog2 always passes false there.
        /// </summary>
        public bool UseModelessBEM = true;
        private IContainer components;
        public Button buttonAdjustView;
        public Button buttonCancel;
        public Button buttonOK;
        public TableLayoutPanel tableLayoutPanel1;
        public TableLayoutPanel tableLayoutPanelSuper;
        /// <summary>
        /// Fills the single cell of tableLayoutPanelSuper. InitializeComponent also places
        /// tableLayoutPanel1, with the three buttons, into this browser's own button row.
        /// </summary>
        public ElementBrowserModify2 elementBrowser;

        /// <summary>
        /// Builds the controls first. In the designer it returns early, so only the layout exists
        /// there. At runtime it localizes all texts and subscribes to the browser's category change
        /// and grid menu events.
        /// </summary>
        public MODIFY2_TEST()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            // Localization needs the controls to exist, so it runs after InitializeComponent. The
            // three buttons are then set again from their own resource keys, which replaces
            // whatever the general pass gave them.
            Ac.Mui.Localization.SetControlsText(this);

            Ac.Mui.Localization.SetControlsText(elementBrowser.bidBrowser);


            buttonAdjustView.Text = Ac.Mui.Localization.GetString("buttonAdjustView");
            buttonCancel.Text = Ac.Mui.Localization.GetString("buttonCancel");
            buttonOK.Text = Ac.Mui.Localization.GetString("buttonOK");

            // Keeps the caption suffix in step when the user picks other categories inside the
            // browser after the form is open.
            elementBrowser.SelectedCategoriesChanged += SelectedCategoriesChanged;

            // cmGrid opening
            elementBrowser.bidBrowser.cmGrid.Opening += cmGrid_Opening;
        }

        /// <summary>
        /// Base runs first so other Activated handlers still fire. Then, if requested, the browser
        /// reselects its elements in the project each time the window gains focus.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            if (RefreshActiveViewAfterFormIsActivated)
            {
                elementBrowser._bem.SelectElementsInProject(true);
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor. A null or empty list leaves
        /// FormDefaultParameters null, so GetAgregattedGroups does not overwrite the controller's
        /// own defaults.
        /// </summary>
        public MODIFY2_TEST(List<ParameterInfo> defaultParameters) : this()
        {
            if (defaultParameters != null && defaultParameters.Count > 0)
            {
                FormDefaultParameters = defaultParameters;
            }
        }

        private void cmGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, so every control exists before the flag is
        /// stored.
        /// </summary>
        public MODIFY2_TEST(bool createAdditionMenu) : this()
        {
            _createAdditionalMenuForDataReader = createAdditionMenu;
        }

        /// <summary>
        /// Chains through the one-flag constructor, so the parameterless setup runs exactly once.
        /// Then it stores the extra menu flag and the initial directory and file values.
        /// </summary>
        public MODIFY2_TEST(bool createAdditionMenu, bool createUpdateRoomSpaceMenuItem, string initialDirectory,
            string initialFile) : this(createAdditionMenu)
        {
            _createUpdateRoomSpaceMenuItem = createUpdateRoomSpaceMenuItem;
            _initialDirectory = initialDirectory;
            _initialFile = initialFile;
        }

        /// <summary>
        /// Expects the sender to be the category string and rewrites the caption suffix after the
        /// first " - ". For example, "Edit - Walls" with "Doors" becomes "Edit - Doors", and with a
        /// blank string it becomes "Edit". With no separator, a nonblank string is appended. A
        /// sender that is not a string fails the cast, and the caption stays as it was.
        /// </summary>
        public void SelectedCategoriesChanged(object sender, EventArgs e)
        {
            // add dialog caption
            try
            {
                string categories = (string) sender;

                int index = Text.IndexOf(" - ");
                if (index != -1)
                {
                    if (!string.IsNullOrWhiteSpace(categories))
                    {
                        Text = Text.Substring(0, index) + " - " + categories;
                    }
                    else
                    {
                        Text = Text.Substring(0, index);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(categories))
                {
                    Text = Text + " - " + categories;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets callers that build and show the form themselves supply the application that formula
        /// recalculation reads.
        /// </summary>
        public void SetuiApp(UIApplication uiApp)
        {
            this.uiApp = uiApp;
        }

        /// <summary>
        /// Starts the browser in type mode with an empty row list and one preset category id, then
        /// shows the form modally. No selection, category check or controller setup happens on this
        /// path.
        /// </summary>
        public DialogResult ShowDialog(UIApplication uiApp, bool showOnlyCategoryTypes,
            string CategorySelectedParameterXmlFile = "")
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();

            // list of documents in UIApplication
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

            HashSet<long> categoryIds = new HashSet<long> {-2000011}; // walls by default

            elementBrowser.InitTypes(uiApp, allDocuments, elements, categoryIds);

            return ShowDialog();
        }

        /// <summary>
        /// Modal entry for the current selection. It takes categories from the picked elements,
        /// rejects categories outside CategoryIds, resolves the parameter XML file, collects every
        /// non-type element of those categories from all documents, and hands everything to
        /// ShowDialog2. It returns Cancel without showing when the check fails or the controller
        /// gives no file.
        /// </summary>
        public DialogResult ShowDialog(UIApplication uiApp, string CategorySelectedParameterXmlFile = "")
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> selectedCategories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            // map selected element IDs to Element objects
            List<Element> selectedElementsInDoc = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            // store element IDs of the selected categories
            if (selectedElementsInDoc != null)
            {
                foreach (Element elem in selectedElementsInDoc)
                {
                    // Elements without a category are skipped, because the category id is the key
                    // for collecting rows later.
                    if (elem == null || elem.Category == null) continue;
                    selectedCategories.Add(elem.Category.Id);
                    // Picked elements are wrapped with true as the second argument, while the rows
                    // collected below use false.
                    ElementInfoCS eic = new ElementInfoCS(elem, true);
                    selectedElements.Add(eic);
                }
            }

            // list of documents in UIApplication
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            // A file name from the caller is used as given. Otherwise the name stays empty and is
            // resolved below.
            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            // Runs before any file resolution, so a selection with a disallowed category only
            // shows a warning and cancels.
            if (!CheckCategories(selectedCategories))
            {
                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"),
                    MessageBoxIcon.Warning);
                return DialogResult.Cancel;
            }

            if (FormController == null)
            {
                // With no FormController and no file from the caller, the file name depends only on
                // the category count. Exactly one category gives "sp_" plus its name, so a Walls selection gives
                // "sp_Walls.xml". Several categories, or none, give "sp_Default.xml" with an empty
                // caption suffix.
                if (selectedCategories.Count == 1)
                {
                    // map selected element IDs to Element objects
                    selectedElementsInDoc = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                    // store element IDs of the selected categories
                    foreach (Element elem in selectedElementsInDoc)
                    {
                        // Only the first element with a category is read, and the loop breaks at once. With one
                        // category, every picked element shares that category name.
                        if (elem == null || elem.Category == null) continue;
                        if (string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                            categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }
                }
                else if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                // When no file was given, the controller decides the file and the caption suffix.
                // A null result rejects the selection, and customErrorMessage, if the controller
                // set it, is shown to explain why.
                string customErrorMessage = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    selectedElementsInDoc = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(
                        selectedCategories, selectedElementsInDoc, ref selectedCategoriesName, ref customErrorMessage,
                        uiApp, CategoryIds);
                }

                if (categorySelectedParametersXmlFile == null)
                {
                    if (customErrorMessage != null)
                    {
                        MessageBoxUtilities.ShowText(customErrorMessage, MessageBoxIcon.Warning);
                    }

                    return DialogResult.Cancel;
                }


                // The controller's default configuration receives the category set before the
                // groups and rows are derived from the file.
                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(selectedCategories);
                }
            }

            // Set to empty so the caption code and the browser's ref parameter never receive null.
            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            // Groups are derived before collection because each collected element initializes only
            // the fields that belong to these groups.
            ElementFieldGroups groups = GetAgregattedGroups(categorySelectedParametersXmlFile);

            //formController can be null if automatic category attribute mode is used (form is used as listing management of fields)
            ElementInfoControlerModify2 controller = null;
            // Init on an existing FormController resets it to the names derived from the resolved
            // file. For example, "sp_Walls.xml" gives "grouping_sp_Walls.xml" and "sp_Walls.xml".
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            controller.GetFilter(out var filter, out var filterselected);

            // the elements of the selected categories
            foreach (ElementId categoryId in selectedCategories)
            {
                // Every document returned for the active one is queried for each category, so
                // linked files also add rows. Those rows are made read-only just below.
                foreach (Document document in allDocuments)
                {
                    foreach (Element revitElement in
                        new FilteredElementCollector(document).OfCategoryId(categoryId).WhereElementIsNotElementType())
                    {
                        ElementInfoCS ei = new ElementInfoCS(revitElement, false);
                        ei.InitalizeFieldsByGroups(revitElement, allDocuments, false, groups);

                        if (uiApp.ActiveUIDocument.Document.PathName !=
                            document.PathName) //element is from a linked document - mark it as read only
                        {
                            ei.ReadOnly = true;
                        }

                        elements.Add(ei);
                    }
                }
            }

            // A multi-configuration controller that already holds an element list replaces both
            // the rows collected above and the picked set.
            if (FormMultiConfigurationController != null && FormMultiConfigurationController.AllElements != null)
            {
                elements = FormMultiConfigurationController.AllElements;
                selectedElements = FormMultiConfigurationController.SelectedElements;
            }

            // Tells the browser the active categories and documents before ShowDialog2 initializes
            // it with the rows.
            elementBrowser.SetSelectedCategories(allDocuments, selectedCategories);

            return ShowDialog2(uiApp, allDocuments, elements, selectedElements,
                categorySelectedParametersXmlFile);
        }

        /// <summary>
        /// Returns true when CategoryIds is null or every id in the set appears in CategoryIds. Ids
        /// are compared as raw numbers through IntOrLong. An empty set passes. For example, with
        /// CategoryIds {5, 7}, the selection {5} passes and {5, 9} fails at 9.
        /// </summary>
        private bool CheckCategories(HashSet<ElementId> categories)
        {
            if (CategoryIds == null)
            {
                return true;
            }

            foreach (ElementId id in categories)
            {
                bool found = false;
                foreach (long catid in CategoryIds)
                {
                    if (catid == id.IntOrLong())
                    {
                        found = true;
                        break;
                    }
                }

                if (!found) return false;
            }

            return true;
        }

        /// <summary>
        /// Prepares the form for elements that the caller supplies as a dictionary. Each key and
        /// its children become picked rows, and nothing else is collected. The browser also
        /// receives the dictionary, the space map and the run manager. It never calls ShowDialog,
        /// so the caller displays the form afterwards. When any check fails it returns before the
        /// browser is initialized.
        /// </summary>
        public void ShowDialog(UIApplication uiApp, Dictionary<Element, List<Element>> elementsDictionary,
            Dictionary<long, long> elementSpaceDictionary, LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun.IInterferenceRun InterferenceRunManager,
            string CategorySelectedParameterXmlFile = "")
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> selectedCategories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            // Each key and each child is wrapped once and added to both the picked set and the row
            // list. An exception while handling one entry skips only that entry.
            foreach (var dictElement in elementsDictionary)
            {
                try
                {
                    if (dictElement.Key != null && dictElement.Key.Category != null &&
                        dictElement.Key.Category.Id != null)
                    {
                        selectedCategories.Add(dictElement.Key.Category.Id);
                        ElementInfoCS eic = new ElementInfoCS(dictElement.Key, true);
                        selectedElements.Add(eic);
                        elements.Add(eic);
                        if (dictElement.Value != null && dictElement.Value.Count > 0)
                        {
                            foreach (Element childElement in dictElement.Value)
                            {
                                try
                                {
                                    if (childElement != null && childElement.Category != null &&
                                        childElement.Category.Id != null)
                                    {
                                        selectedCategories.Add(childElement.Category.Id);
                                        ElementInfoCS childCeic = new ElementInfoCS(childElement, true);
                                        selectedElements.Add(childCeic);
                                        elements.Add(childCeic);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // list of documents in UIApplication
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            if (!CheckCategories(selectedCategories))
            {
                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"),
                    MessageBoxIcon.Warning);

                return;
            }

            // Read only for the controller's file resolution. The
            // rows themselves come from the dictionary.
            List<Element> selectedElementsInDoc = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (FormController == null)
            {
                // The single-category name comes from the dictionary's first key that has a
                // category.
                if (selectedCategories.Count == 1)
                {
                    // store element IDs of the selected categories
                    foreach (Element elem in elementsDictionary.Keys)
                    {
                        if (elem == null || elem.Category == null) continue;
                        if (string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                            categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }
                }
                else if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string customErrorMessage = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(
                        selectedCategories, selectedElementsInDoc, ref selectedCategoriesName, ref customErrorMessage,
                        uiApp, CategoryIds);
                }

                if (categorySelectedParametersXmlFile == null)
                {
                    if (customErrorMessage != null)
                    {
                        MessageBoxUtilities.ShowText(customErrorMessage, MessageBoxIcon.Warning);
                    }

                    return;
                }


                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(selectedCategories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            ElementFieldGroups groups = GetAgregattedGroups(categorySelectedParametersXmlFile, true);

            //formController can be null if automatic category attribute mode is used (form is used as listing management of fields)
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            controller.GetFilter(out var filter, out var filterselected);

            // A marquee progress window covers browser initialization. It is hidden on both the
            // failure path and the success path below.
            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();


            // Stored before browser setup so that later formula recalculation and Adjust View have
            // the application.
            this.uiApp = uiApp;

            // Setup runs in three stages: Init with the file name here, then the controller is
            // assigned, then Init with the full data. The controller Init is repeated because the
            // browser keeps that controller instance.
            elementBrowser.Init(categorySelectedParametersXmlFile);

            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;

                ElementInfoControlerModify2 elementInfoControler = elementBrowser.controler as ElementInfoControlerModify2;
                if (elementInfoControler != null)
                    elementInfoControler.Init("grouping_" + categorySelectedParametersXmlFile,
                        categorySelectedParametersXmlFile);
            }

            // A false result ends the method after progress is hidden. The caption and the
            // controller wiring are left untouched.
            if (!elementBrowser.Init(uiApp, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds,
                    true,
                    ref selectedCategoriesName, elementSpaceDictionary, InterferenceRunManager))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                return;
            }

            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                // Uses the same " - " separator that SelectedCategoriesChanged later searches for
                // and replaces.
                Text = Text + " - " + selectedCategoriesName;
            }

            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            // A controller that implements IModifyElementsController2 receives the browser by
            // reference only after the browser holds its data.
            IModifyElementsController2 icontroller =
                elementBrowser.controler as IModifyElementsController2;
            if (icontroller != null)
            {
                icontroller.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                // Copied before InitController so that the multi-configuration controller sees it
                // during setup. Only this dictionary overload copies it.
                FormMultiConfigurationController.ForceDisableCalculateFormulasRefreshCheckBox =
                    ExcludeFormulasForCalculatingValue;
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }
        }

        /// <summary>
        /// Follows the same flow as the previous dictionary overload and also passes the relation
        /// and extra-info tables to elementBrowser.Init. It does not copy
        /// ExcludeFormulasForCalculatingValue to the multi-configuration controller.
        /// </summary>
        public void ShowDialog(UIApplication uiApp, Dictionary<Element, List<Element>> elementsDictionary,
            Dictionary<long, long> elementSpaceDictionary, IInterferenceRun InterferenceRunManager,
            string CategorySelectedParameterXmlFile, DataTable ElementRelations, DataTable AditionalInfo)
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> selectedCategories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            foreach (var dictElement in elementsDictionary)
            {
                try
                {
                    if (dictElement.Key != null && dictElement.Key.Category != null &&
                        dictElement.Key.Category.Id != null)
                    {
                        selectedCategories.Add(dictElement.Key.Category.Id);
                        ElementInfoCS eic = new ElementInfoCS(dictElement.Key, true);
                        selectedElements.Add(eic);
                        elements.Add(eic);
                        if (dictElement.Value != null && dictElement.Value.Count > 0)
                        {
                            foreach (Element childElement in dictElement.Value)
                            {
                                try
                                {
                                    if (childElement != null && childElement.Category != null &&
                                        childElement.Category.Id != null)
                                    {
                                        selectedCategories.Add(childElement.Category.Id);
                                        ElementInfoCS childCeic = new ElementInfoCS(childElement, true);
                                        selectedElements.Add(childCeic);
                                        elements.Add(childCeic);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // list of documents in UIApplication
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            if (!CheckCategories(selectedCategories))
            {
                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"),
                    MessageBoxIcon.Warning);

                return;
            }

            List<Element> selectedElementsInDoc = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            if (FormController == null)
            {
                if (selectedCategories.Count == 1)
                {
                    // store element IDs of the selected categories
                    foreach (Element elem in elementsDictionary.Keys)
                    {
                        if (elem == null || elem.Category == null) continue;
                        if (string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                            categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }
                }
                else if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string customErrorMessage = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(
                        selectedCategories, selectedElementsInDoc, ref selectedCategoriesName, ref customErrorMessage,
                        uiApp, CategoryIds);
                }

                if (categorySelectedParametersXmlFile == null)
                {
                    if (customErrorMessage != null)
                    {
                        MessageBoxUtilities.ShowText(customErrorMessage, MessageBoxIcon.Warning);
                    }

                    return;
                }


                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(selectedCategories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }

            ElementFieldGroups groups = GetAgregattedGroups(categorySelectedParametersXmlFile, true);

            //formController can be null if automatic category attribute mode is used (form is used as listing management of fields)
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            controller.GetFilter(out var filter, out var filterselected);

            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();


            this.uiApp = uiApp;

            elementBrowser.Init(categorySelectedParametersXmlFile);

            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;

                ElementInfoControlerModify2 elementInfoControler = elementBrowser.controler as ElementInfoControlerModify2;
                if (elementInfoControler != null)
                    elementInfoControler.Init("grouping_" + categorySelectedParametersXmlFile,
                        categorySelectedParametersXmlFile);
            }

            if (!elementBrowser.Init(uiApp, elementsDictionary, allDocuments, elements, selectedElements, CategoryIds, true,
                    ref selectedCategoriesName, elementSpaceDictionary, InterferenceRunManager, ElementRelations,
                    AditionalInfo))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                return;
            }

            if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
            {
                Text = Text + " - " + selectedCategoriesName;
            }

            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            IModifyElementsController2 icontroller =
                elementBrowser.controler as IModifyElementsController2;
            if (icontroller != null)
            {
                icontroller.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);
            }
        }

        /// <summary>
        /// Invokes the cut-opening callback with true when one is set, then rebuilds the browser
        /// tree. Any exception is caught, so the method always returns true.
        /// </summary>
        public bool RefreshCutOpeningStructuralData(string fileName)
        {
            try
            {
                if (RefreshChangesCutOpening != null)
                {
                    RefreshChangesCutOpening(true);
                }

                elementBrowser.bidBrowser.UpdateTree();
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Builds the field-group flags from the controller's selected filter, starting from
        /// Common. Each listed group name adds its flag. With getAllGroups, any listed entry adds
        /// Architectural, Host, Mechanical, Costs and Assembly. For example, ["Host"] gives
        /// Common|Host, and ["Common"] with getAllGroups gives every flag. When no group is listed
        /// but fields are, the result is computed from those fields and replaces Common.
        /// </summary>
        public ElementFieldGroups GetAgregattedGroups(string categorySelectedParametersXmlFile,
            bool getAllGroups = false)
        {
            //formController can be null if automatic category attribute mode is used (form is used as listing management of fields)
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            // Only non-empty defaults overwrite the controller's values, and they are set before
            // GetFilter reads the filter.
            if (FormDefaultParameters != null && FormDefaultParameters.Count > 0)
            {
                controller.FormDefaultParameters = FormDefaultParameters;
            }

            if (FormDefaultGrouping != null && FormDefaultGrouping.Count > 0)
            {
                controller.FormDefaultGrouping = FormDefaultGrouping;
            }

            controller.GetFilter(out var filter, out var filterselected);
            ElementFieldGroups groups = ElementFieldGroups.Common;
            try
            {
                if (filterselected != null)
                {
                    foreach (string group in filterselected.Groups)
                    {
                        // The non-short-circuit | evaluates both sides. With two plain booleans
                        // the result is the same as ||.
                        if (group == "Architectural" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Architectural;
                        }

                        if (group == "Common")
                        {
                            groups = groups | ElementFieldGroups.Common;
                        }

                        if (group == "Host" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Host;
                        }

                        if (group == "Mechanical" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Mechanical;
                        }

                        if (group == "Costs" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Cost;
                        }

                        if (group == "Assembly" | getAllGroups)
                        {
                            groups = groups | ElementFieldGroups.Assembly;
                        }
                    }

                    // Field-level selection applies only when no group names were chosen, and its
                    // result replaces the starting Common flag instead of adding to it.
                    if (filterselected.Groups.Count == 0 && filterselected.Fields.Count != 0)
                    {
                        groups = GroupUtils.GetAgregattedGroupsFromFields(filterselected, filter);
                    }
                }
            }
            catch
            {
            }

            return groups;
        }

        /// <summary>
        /// With false, keeps the pick-categories button visible but disabled. With true, disposes
        /// the button, which also removes it from its parent control. Does nothing when the button
        /// is null.
        /// </summary>
        public void DissablePickCategoriesButton(bool destrouButton = false)
        {
            if (elementBrowser.bidBrowser.GenericButton1 != null && !destrouButton)
            {
                elementBrowser.bidBrowser.GenericButton1.Visible = true;
                elementBrowser.bidBrowser.GenericButton1.Enabled = false;
            }
            else if (elementBrowser.bidBrowser.GenericButton1 != null && destrouButton)
            {
                try
                {
                    elementBrowser.bidBrowser.GenericButton1.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs once after the first display. It restores browser state when RestoreState is set.
        /// Then, if formulas exist and are marked for recalculation on load, it recalculates them
        /// directly when modal, or through TaskExecutor otherwise.
        /// </summary>
        private void MODIFY2_TEST_Shown(object sender, EventArgs e)
        {
            if (RestoreState)
            {
                elementBrowser.RestoreFormState();
            }

            if (FormMultiConfigurationController != null
                && FormMultiConfigurationController._formulasController != null
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters != null
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas != null
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas.Count > 0
                && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.automaticRecalculateOnLoad)
            {
                if (Modal)
                {
                    RecalculateAllFormulas();
                }
                else
                {
                    TaskExecutor.ExecuteTaskModalOrModless(() => { RecalculateAllFormulas(); }, "");
                }
            }
        }

        /// <summary>
        /// Turns the browser's updater off for the whole run. The run needs at least one row and
        /// the hidden-parameters column. For each formula that has text and a parameter, it
        /// calculates values on all browser elements using a check family chosen by unit system.
        /// The user can stop between formulas, and at the end the grid is fully refreshed.
        /// </summary>
        private void RecalculateAllFormulas()
        {
            elementBrowser.ExecuteUpdater = false;
            try
            {
                if (elementBrowser._dataTable != null
                    && elementBrowser._dataTable.Rows != null
                    && elementBrowser._dataTable.Rows.Count > 0
                    && elementBrowser._dataTable.Columns.Contains("ZALTEZAElementHIDParameters"))
                {
                    List<Element> elements = elementBrowser.GetAllElementsAsElements();
                    if (elements != null && elements.Count > 0)
                    {
                        ProgressUtilities.ShowProgress(
                            Ac.Mui.Localization.GetString("messageRecalculatingParameterValuesByFormulas"),
                            true, true);

                        // A metric document uses the M_ family and any other unit system uses the
                        // I_ family, both under BidLibraryLocation. A null BidLibraryLocation
                        // makes Path.Combine throw, and the catch below then ends the run.
                        string familyLocation = Path.Combine(BidLibraryLocation,
                            uiApp.ActiveUIDocument.Document.DisplayUnitSystem == DisplayUnit.METRIC
                                ? "M_FormulaCheckFamily.rfa"
                                : "I_FormulaCheckFamily.rfa");

                        foreach (var parameterFormula in FormMultiConfigurationController._formulasController
                            .AvailableFormulasForParameters.Formulas)
                        {
                            // Checked before and after each formula, so a stop request never
                            // starts another calculation.
                            if (ProgressUtilities.WasTerminatedByUser())
                                break;

                            if (parameterFormula != null
                                && parameterFormula.CurrentFormula != null
                                && parameterFormula.Parameter != null
                                && !string.IsNullOrWhiteSpace(parameterFormula.CurrentFormula.formulaTXT))
                            {
                                ProgressUtilities.SetStatus(string.Format(
                                    Ac.Mui.Localization.GetString("messageCalculatingFormula"),
                                    parameterFormula.CurrentFormula.formulaTXT));

                                // The last argument is true when the form is not modal. FindForm
                                // called on a form returns that form itself.
                                parameterFormula.CurrentFormula.CalculateFormulaForElements(
                                    uiApp.ActiveUIDocument.Document,
                                    elements,
                                    parameterFormula.Parameter,
                                    familyLocation, !FindForm().Modal);
                            }

                            if (ProgressUtilities.WasTerminatedByUser())
                                break;
                        }

                        // Progress is hidden and the grid fully refreshed only after all formulas
                        // have run, so the calculated values appear in one pass.
                        ProgressUtilities.Hide();
                        elementBrowser.RefreshDataHEAVY(false, true);
                    }
                }
            }
            catch
            {
                ProgressUtilities.Hide();
                try
                {
                    elementBrowser.RefreshDataHEAVY(false, true);
                }
                catch
                {
                }
            }

            // Placed after the catch, so the updater is turned back on whether the run finished,
            // stopped early or failed.
            elementBrowser.ExecuteUpdater = true;
        }

        /// <summary>
        /// Does nothing in AdjustViewMode. Otherwise it applies the stored placement, forces the
        /// Normal state, applies the sort filter when one exists, and binds the form settings to a
        /// file for certain configurations.
        /// </summary>
        private void MODIFY2_TEST_Load(object sender, EventArgs e)
        {
            if (!AdjustViewMode)
            {
                SetPosition();
                WindowState = FormWindowState.Normal;


                if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
                {
                    FormMultiConfigurationController.SetSortFilter();
                }

                if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    ConfigurabelFormSettingsAutomatic.BindFormSettingsToFile(this, "SelectElementForAssembly.xml");
                }
            }
        }

        /// <summary>
        /// Reads the static values stored by the last FormClosing. A nonzero X also restores Y, the
        /// size and the splitter. Otherwise the form goes to 100,100 with its designed size. A form
        /// last closed at exactly X = 0 also gets the default placement.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                Location = new Point(locationX, locationY);
                Size = new Size(width, height); // size _after_ location

                try
                {
                    // SplitterDistance throws when the value does not fit the current size, and
                    // the catch then keeps the designed splitter.
                    elementBrowser.bidBrowser.splitContainer1.SplitterDistance = splitterDistance;
                }
                catch
                {
                }
            }
            else
            {
                Location = new Point(100, 100);
            }
        }

        /// <summary>
        /// Stores position, size and splitter in the static fields on every close, whatever the
        /// dialog result. This is why SetPosition can restore them on the next instance.
        /// </summary>
        private void MODIFY2_TEST_FormClosing(object sender, FormClosingEventArgs e)
        {
            // store the form's last known position, for restore
            System.Drawing.Rectangle bounds = WindowState == FormWindowState.Minimized ? RestoreBounds : Bounds;
            locationX = bounds.X;
            locationY = bounds.Y;
            height = bounds.Height;
            width = bounds.Width;
            try
            {
                splitterDistance = elementBrowser.bidBrowser.splitContainer1.SplitterDistance;
            }
            catch
            {
            }

            // store the form's last known dynamic section box checkbox state
            if (elementBrowser != null && elementBrowser._bem != null &&
                elementBrowser._bem.CheckBoxDynamicSectionBox != null && DialogResult == DialogResult.OK)
            {
                // Kept in a static of ElementBrowserModify2, so the value outlives this form. It
                // is stored only when the dialog closes with OK.
                ElementBrowserModify2.dynamicCheckboxCheckedSessionVar =
                    elementBrowser._bem.CheckBoxDynamicSectionBox.Checked;
            }

            try
            {
                // Saved on every close when the checkbox exists, unlike the section box state
                // above.
                if (elementBrowser != null && elementBrowser.bidBrowser != null &&
                    elementBrowser.bidBrowser.CheckBoxInverseTreeDependence != null)
                    elementBrowser.bidBrowser.SetClashDepenedenceSessionValue();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The browser handles cancellation only when the form is modal. Both modes then set Cancel
        /// and close.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (Modal)
                {
                    elementBrowser.ButtonCancelClicked();
                }
            }
            catch
            {
            }

            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// A modeless form, or a modal one flagged ModalFormAsModeless, refreshes the grid in place
        /// and reruns formulas when they are marked for recalculation on load. A plain modal form
        /// instead sets ExitCode to AdjustView, then closes or minimizes, so the caller tells this
        /// exit apart through ExitCode.
        /// </summary>
        public void buttonAdjustView_Click(object sender, EventArgs e)
        {
            if (this.Modal == false || ModalFormAsModeless)
            {
                elementBrowser.RefreshDataHEAVY(false, true);

                try
                {
                    if (FormMultiConfigurationController != null
                        && FormMultiConfigurationController._formulasController != null
                        && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters != null
                        && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters
                            .Formulas != null
                        && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas
                            .Count > 0
                        && FormMultiConfigurationController._formulasController.AvailableFormulasForParameters
                            .automaticRecalculateOnLoad)
                    {
                        TaskExecutor.ExecuteTaskModalOrModless(() => { RecalculateAllFormulas(); }, "");
                    }
                }
                catch
                {
                }
            }
            else
            {
                ExitCode = FormExitCodes.AdjustView;

                if (MinimizeFormOnAdjustView == false)
                {
                    Close();
                }
                else
                {
                    // Minimizing keeps the modal dialog open, so ShowDialog does not return here.
                    WindowState = FormWindowState.Minimized;
                }
            }
        }

        /// <summary>
        /// DialogResult is set before Close so that FormClosing sees OK and stores the section box
        /// state.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Reloads the browser configuration and reapplies the sort filter when one exists. Any
        /// failure is caught, and the grid is left as it was.
        /// </summary>
        public void CloseDataRefresh()
        {
            try
            {
                elementBrowser.RefreshConfiguration();

                if (FormMultiConfigurationController != null && FormMultiConfigurationController.SortFilterController != null)
                {
                    FormMultiConfigurationController.SetSortFilter();
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Bound to HelpRequested in InitializeComponent, so F1 anywhere on the form opens the same
        /// help, whichever control has focus.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Modeless counterpart of the selection-based ShowDialog, with the same file resolution.
        /// It also applies FilterElementFunction and CollectAdditionalInfoForElement. With
        /// onlySelected, it lists only the picked elements and disposes the pick-categories button.
        /// It returns false when categories are rejected, no file is resolved or setup fails. True
        /// means the form is ready for the caller to show.
        /// </summary>
        public bool ShowDialogModless(UIApplication uiApp, string CategorySelectedParameterXmlFile = "",
            bool onlySelected = false)
        {
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<ElementId> selectedCategories = new HashSet<ElementId>();
            HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();

            // map selected element IDs to Element objects
            List<Element> selectedElementsInDoc = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

            // store element IDs of the selected categories
            if (selectedElementsInDoc != null)
            {
                foreach (Element elem in selectedElementsInDoc)
                {
                    if (elem != null && elem.Category != null)
                    {
                        // A picked element that fails the filter also adds no category, so it
                        // never widens the set of collected categories.
                        if (FilterElementFunction == null || FilterElementFunction(elem))
                        {
                            selectedCategories.Add(elem.Category.Id);
                            ElementInfoCS eic = new ElementInfoCS(elem, true);
                            if (CollectAdditionalInfoForElement != null)
                            {
                                CollectAdditionalInfoForElement(eic);
                            }

                            selectedElements.Add(eic);
                        }
                    }
                }
            }

            // list of documents in UIApplication
            List<Document> allDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            string categorySelectedParametersXmlFile = string.Empty;
            if (!string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
            {
                categorySelectedParametersXmlFile = CategorySelectedParameterXmlFile;
            }

            if (!CheckCategories(selectedCategories))
            {
                MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageCategoriesNotSupported"),
                    MessageBoxIcon.Warning);

                return false;
            }

            // The selection is read again here for the controller's resolution and for naming a
            // single category.
            selectedElementsInDoc = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
            if (FormController == null)
            {
                if (selectedCategories.Count == 1)
                {
                    // store element IDs of the selected categories
                    foreach (Element elem in selectedElementsInDoc)
                    {
                        if (elem == null || elem.Category == null ||
                            (FilterElementFunction != null && !FilterElementFunction(elem)))
                            continue;
                        if (string.IsNullOrEmpty(CategorySelectedParameterXmlFile))
                            categorySelectedParametersXmlFile = "sp_" + elem.Category.Name + ".xml";
                        selectedCategoriesName = elem.Category.Name;
                        break;
                    }
                }
                else if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = "sp_Default.xml";
                    selectedCategoriesName = "";
                }
            }
            else
            {
                string customErrorMessage = null;
                if (string.IsNullOrEmpty(categorySelectedParametersXmlFile))
                {
                    categorySelectedParametersXmlFile = FormController.GetCategorySelectedParameterXmlFile(
                        selectedCategories, selectedElementsInDoc, ref selectedCategoriesName, ref customErrorMessage,
                        uiApp, CategoryIds);
                }

                if (categorySelectedParametersXmlFile == null)
                {
                    if (customErrorMessage != null)
                    {
                        MessageBoxUtilities.ShowText(customErrorMessage, MessageBoxIcon.Warning);
                    }

                    return false;
                }

                if (FormController.DefaultConfiguration != null)
                {
                    FormController.DefaultConfiguration.SetCategoryData(selectedCategories);
                }
            }

            if (selectedCategoriesName == null)
            {
                selectedCategoriesName = "";
            }


            ElementFieldGroups groups = GetAgregattedGroups(categorySelectedParametersXmlFile);

            //formController can be null if automatic category attribute mode is used (form is used as listing management of fields)
            ElementInfoControlerModify2 controller = null;
            if (FormController == null)
            {
                controller = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                controller = FormController;
                controller.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
            }

            controller.GetFilter(out var filter, out var filterselected);

            // Full collection applies the filter and the extra-info callback to every non-type
            // element of every selected category in every document.
            if (!onlySelected)
            {
                // the elements of the selected categories
                foreach (ElementId categoryId in selectedCategories)
                {
                    foreach (Document document in allDocuments)
                    {
                        foreach (Element revitElement in new FilteredElementCollector(document).OfCategoryId(categoryId)
                            .WhereElementIsNotElementType())
                        {
                            if (this.FilterElementFunction == null || this.FilterElementFunction(revitElement))
                            {
                                ElementInfoCS ei = new ElementInfoCS(revitElement, false);
                                ei.InitalizeFieldsByGroups(revitElement, allDocuments, false, groups);
                                if (CollectAdditionalInfoForElement != null)
                                {
                                    CollectAdditionalInfoForElement(ei);
                                }

                                if (uiApp.ActiveUIDocument.Document.PathName !=
                                    document.PathName) //element is from a linked document - mark it as read only
                                {
                                    ei.ReadOnly = true;
                                }

                                elements.Add(ei);
                            }
                        }
                    }
                }
            }
            else
            {
                // Disposes the pick-categories button, because the rows are exactly the picked
                // elements added on the next line.
                this.DissablePickCategoriesButton(true);
                elements.AddRange(selectedElements);
            }

            elementBrowser.SetSelectedCategories(allDocuments, selectedCategories);

            return ShowDialog2Modless(uiApp, allDocuments, elements, selectedElements,
                categorySelectedParametersXmlFile);
        }

        /// <summary>
        /// Final modal stage used by ShowDialog. It initializes the browser with file, controller
        /// and data, sets the caption, and wires the controllers. It optionally widens the form for
        /// the formulas checkbox, loads schedulable fields, restores the menu separators, and then
        /// blocks in ShowDialog. It returns Cancel without showing when the browser's Init fails.
        /// </summary>
        public DialogResult ShowDialog2(UIApplication uiApp, List<Document> allDocuments,
            List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, string categorySelectedParametersXmlFile)
        {
            Progress.Show(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();

            this.uiApp = uiApp;

            elementBrowser.Init(categorySelectedParametersXmlFile);
            // Copied to the browser before the full Init.
            elementBrowser.BidLibraryLocation = BidLibraryLocation;

            if (FormController == null)
            {
                elementBrowser.controler = new ElementInfoControlerModify2("grouping_" + categorySelectedParametersXmlFile,
                    categorySelectedParametersXmlFile);
            }
            else
            {
                elementBrowser.controler = FormController;

                ElementInfoControlerModify2 elementInfoControler = elementBrowser.controler as ElementInfoControlerModify2;
                if (elementInfoControler != null)
                    elementInfoControler.Init("grouping_" + categorySelectedParametersXmlFile,
                        categorySelectedParametersXmlFile);
            }

            if (!elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true,
                    ref selectedCategoriesName, false))
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }

                return DialogResult.Cancel;
            }

            // A category name of "Default" is not added to the caption. The modeless path adds any
            // nonblank name.
            if (!string.IsNullOrWhiteSpace(selectedCategoriesName) &&
                selectedCategoriesName != "Default")
            {
                // add dialog caption

                Text = Text + " - " + selectedCategoriesName;
            }

            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            IModifyElementsController2 icontroller =
                elementBrowser.controler as IModifyElementsController2;
            if (icontroller != null)
            {
                icontroller.InitController(ref elementBrowser);
            }

            if (FormMultiConfigurationController != null)
            {
                FormMultiConfigurationController.InitController(ref elementBrowser, true);

                try
                {
                    if (MultiConfigurationController2.includeFormulasForCalculatingValue
                        && this.FormMultiConfigurationController._formulasController != null)
                    {
                        this.FormMultiConfigurationController.OpenFormulasByCurrentSelectedParametersFile();
                        // After the formulas file is opened, the form grows by exactly the width
                        // of the formulas checkbox.
                        this.Width += this.FormMultiConfigurationController._checkBoxUpdateParametersByFormulas.Width;
                    }
                }
                catch
                {
                }
            }

            // With several categories, the schedulable fields are requested with InvalidElementId.
            // With one category, they are requested with that category's id. Nothing is loaded
            // when SelectedCategories is null.
            if (CheckForScheduleColumns)
            {
                if (elementBrowser.SelectedCategories != null)
                {
                    if (elementBrowser.SelectedCategories.Count > 1)
                    {
                        elementBrowser._schedulableFields =
                            ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document,
                                ElementId.InvalidElementId);
                    }
                    else
                    {
                        elementBrowser._schedulableFields = ScheduleManager.GetCategorySchedulableFields(
                            uiApp.ActiveUIDocument.Document, elementBrowser.SelectedCategories.First().Id);
                    }
                }
            }

            try
            {
                FixGridContextMenuItems(elementBrowser.bidBrowser.GridContextMenu);
            }
            catch
            {
            }

            // The dialog is shown only after all setup is done. The Shown handler may then restore
            // state and recalculate formulas.
            return ShowDialog();
        }

        /// <summary>
        /// Makes sure a visible separator directly follows the delete-rows item and the
        /// calculate-value item. A separator is inserted when the next item is not one, and a
        /// hidden separator is made visible. When an item is last, indexing past it throws, and
        /// that item is skipped. Each item has its own try, so a failure on one still lets the
        /// other be handled.
        /// </summary>
        private void FixGridContextMenuItems(ContextMenuStrip contextMenuStrip)
        {
            // Steps for the checking if "Delete Row" lost the separator->
            // find the index of the "Delete Row" menu item
            // check item after it. If it is not separator -> add the separator after it.
            // Also The calculate Value item!
            try
            {
                int menuItemDeletePos = contextMenuStrip.Items.IndexOfKey("menuItemDeleteRows");
                if (!(contextMenuStrip.Items[menuItemDeletePos + 1] is ToolStripSeparator))
                {
                    contextMenuStrip.Items.Insert(menuItemDeletePos + 1, new ToolStripSeparator());
                }
                else
                {
                    if (!contextMenuStrip.Items[menuItemDeletePos + 1].Visible)
                    {
                        contextMenuStrip.Items[menuItemDeletePos + 1].Visible = true;
                    }
                }
            }
            catch
            {
            }

            try
            {
                int menuItemCalculateVAlue = contextMenuStrip.Items.IndexOfKey("miCalculateValue");
                if (!(contextMenuStrip.Items[menuItemCalculateVAlue + 1] is ToolStripSeparator))
                {
                    contextMenuStrip.Items.Insert(menuItemCalculateVAlue + 1, new ToolStripSeparator());
                }
                else
                {
                    if (!contextMenuStrip.Items[menuItemCalculateVAlue + 1].Visible)
                    {
                        contextMenuStrip.Items[menuItemCalculateVAlue + 1].Visible = true;
                    }
                }
            }
            catch
            { }

        }

        /// <summary>
        /// Modeless counterpart of ShowDialog2. It does the same setup but skips the menu fix and
        /// does not show the form. A progress window that is already open is reused. The finally
        /// block hides progress on every path, and any exception returns false.
        /// </summary>
        public bool ShowDialog2Modless(UIApplication uiApp, List<Document> allDocuments,
            List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements,
            string categorySelectedParametersXmlFile)
        {
            try
            {
                if (!ProgressUtilities.IsShown())
                {
                    ProgressUtilities.ShowProgress(Ac.Mui.Localization.GetString("globalCaptionProceedingData"), true,
                        false);
                }

                this.uiApp = uiApp;

                this.elementBrowser.Init(categorySelectedParametersXmlFile);

                if (FormController == null)
                {
                    elementBrowser.controler = new ElementInfoControlerModify2(
                        "grouping_" + categorySelectedParametersXmlFile,
                        categorySelectedParametersXmlFile);
                }
                else
                {
                    elementBrowser.controler = FormController;

                    ElementInfoControlerModify2 elementInfoControler =
                        elementBrowser.controler as ElementInfoControlerModify2;
                    if (elementInfoControler != null)
                        elementInfoControler.Init("grouping_" + categorySelectedParametersXmlFile, categorySelectedParametersXmlFile);
                }


                // UseModelessBEM is passed only here. A false result hides progress and returns
                // false before the caption or the controllers change.
                if (!this.elementBrowser.Init(uiApp, allDocuments, elements, selectedElements, CategoryIds, true,
                        ref selectedCategoriesName, UseModelessBEM))
                {
                    ProgressUtilities.Hide();
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(selectedCategoriesName))
                {
                    // add dialog caption
                    this.Text = this.Text + " - " + selectedCategoriesName;
                }

                ProgressUtilities.Hide();

                IModifyElementsController2 icontroller =
                    this.elementBrowser.controler as IModifyElementsController2;
                if (icontroller != null)
                {
                    icontroller.InitController(ref elementBrowser);
                }

                if (this.FormMultiConfigurationController != null)
                {
                    this.FormMultiConfigurationController.InitController(ref elementBrowser, true);

                    try
                    {
                        if (MultiConfigurationController2.includeFormulasForCalculatingValue
                            && this.FormMultiConfigurationController._formulasController != null)
                        {
                            this.FormMultiConfigurationController.OpenFormulasByCurrentSelectedParametersFile();
                            this.Width += this.FormMultiConfigurationController._checkBoxUpdateParametersByFormulas.Width;
                        }
                    }
                    catch
                    {
                    }
                }

                if (this.CheckForScheduleColumns)
                {
                    if (elementBrowser.SelectedCategories != null)
                    {
                        if (elementBrowser.SelectedCategories.Count > 1)
                        {
                            elementBrowser._schedulableFields =
                                ScheduleManager.GetCategorySchedulableFields(uiApp.ActiveUIDocument.Document,
                                    ElementId.InvalidElementId);
                        }
                        else
                        {
                            elementBrowser._schedulableFields = ScheduleManager.GetCategorySchedulableFields(
                                uiApp.ActiveUIDocument.Document, elementBrowser.SelectedCategories.First().Id);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                return false;
            }
            finally
            {
                if (ProgressUtilities.IsShown())
                    ProgressUtilities.Hide();
            }

            return true;
        }

        /// <summary>
        /// Adds or removes the schedule cell-formatting handler, then repaints the grid so the
        /// colors change at once. Each true call adds one subscription, and each false call removes
        /// one.
        /// </summary>
        public void OnSchedulableFieldColorCheckBoxChanged(bool isChecked)
        {
            try
            {
                if (isChecked)
                {
                    elementBrowser.CellFormatting += elementBrowser.DataGridView_CellFormattingSchedule;
                }
                else
                {
                    try
                    {
                        elementBrowser.CellFormatting -= elementBrowser.DataGridView_CellFormattingSchedule;
                    }
                    catch
                    {
                    }
                }

                elementBrowser.bidBrowser.DataGridView.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base form dispose its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a single-cell layout that holds the browser. It then moves the button panel into
        /// the browser's own button row at column 4. The button panel runs right to left, so Cancel
        /// in column 0 appears rightmost, followed by OK and then Adjust View. Layout is suspended
        /// during setup and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            buttonOK = new System.Windows.Forms.Button();
            elementBrowser = new ElementBrowserModify2();
            buttonCancel = new System.Windows.Forms.Button();
            buttonAdjustView = new System.Windows.Forms.Button();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanelSuper.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            //
            // buttonOK
            //
            buttonOK.AutoSize = true;
            buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonOK.Location = new System.Drawing.Point(3, 3);
            buttonOK.MinimumSize = new System.Drawing.Size(75, 23);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 1;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new System.EventHandler(buttonOK_Click);
            //
            // elementBrowser
            //
            elementBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            elementBrowser.Location = new System.Drawing.Point(9, 9);


            elementBrowser.bidBrowser.tableLayoutPanelButtons.Controls.Add(this.tableLayoutPanel1, 4, 0);

            elementBrowser.Margin = new System.Windows.Forms.Padding(0);
            elementBrowser.Name = "elementBrowser";
            elementBrowser.Size = new System.Drawing.Size(10, 10);
            elementBrowser.TabIndex = 0;
            //
            // buttonCancel
            //
            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonCancel.Location = new System.Drawing.Point(84, 3);
            buttonCancel.MinimumSize = new System.Drawing.Size(75, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 0;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            //
            // buttonAdjustView
            //
            buttonAdjustView.AutoSize = true;
            buttonAdjustView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonAdjustView.Location = new System.Drawing.Point(84, 3);
            buttonAdjustView.MinimumSize = new System.Drawing.Size(75, 23);
            buttonAdjustView.Name = "buttonAdjustView";
            buttonAdjustView.Size = new System.Drawing.Size(75, 23);
            buttonAdjustView.TabIndex = 0;
            buttonAdjustView.Text = "Adjust View";
            buttonAdjustView.UseVisualStyleBackColor = true;
            buttonAdjustView.Click += new System.EventHandler(buttonAdjustView_Click);
            //
            // tableLayoutPanelSuper
            //
            tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(8, 8, 8, 4);
            tableLayoutPanelSuper.AutoSize = true;
            tableLayoutPanelSuper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanelSuper.ColumnCount = 1;
            tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(
                System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelSuper.Controls.Add(elementBrowser, 0, 0);
            tableLayoutPanelSuper.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            tableLayoutPanelSuper.RowCount = 1;
            tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelSuper.Size = new System.Drawing.Size(10, 10);
            tableLayoutPanelSuper.TabIndex = 10;
            //
            // tableLayoutPanel1
            //
            tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Right;

            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 0);
            tableLayoutPanel1.Controls.Add(this.buttonOK, 1, 0);
            tableLayoutPanel1.Controls.Add(this.buttonAdjustView, 2, 0);

            tableLayoutPanel1.Location = new System.Drawing.Point(745, 326);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(
                System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new System.Drawing.Size(162, 29);
            tableLayoutPanel1.TabIndex = 2;
            //
            // MODIFY2_TEST
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            MinimumSize = new System.Drawing.Size(620, 184);
            ClientSize = new System.Drawing.Size(950, 377);
            Controls.Add(tableLayoutPanelSuper);
            Name = "MODIFY2_TEST";
            ShowIcon = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            Text = "MODIFY2_TEST";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(MODIFY2_TEST_FormClosing);
            Load += new System.EventHandler(MODIFY2_TEST_Load);
            Shown += new System.EventHandler(MODIFY2_TEST_Shown);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(OpenHelp);
            tableLayoutPanelSuper.ResumeLayout(false);
            tableLayoutPanelSuper.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
