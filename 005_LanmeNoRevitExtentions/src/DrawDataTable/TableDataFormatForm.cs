using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using LanmeNo.BimCore;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using Form = System.Windows.Forms.Form;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    /// <summary>
    /// Dialog state lives in parallel collections indexed the same way: ListBoxFields items,
    /// _formatingContent entries and the positions in each _rowData row, with index 0 always the
    /// row-number field. Anything that adds or removes a field must keep these three aligned.
    /// </summary>
    public class TableDataFormatForm : Form
    {
        /// <summary>
        /// When true, ButtonDraw_ClickTask opens its own transaction around creating the new
        /// drafting view, and the flag is also passed on to InitializeTable.DrawDataTable. When
        /// false, NewViewDrafting is called without opening a transaction here.
        /// </summary>
        public bool initTransaction4Modless = false;
        /// <summary>
        /// Chains to the main constructor, which in turn runs the parameterless one, so the caption
        /// assigned here replaces both the designer title and any localized title set earlier.
        /// </summary>
        public TableDataFormatForm(DataGridView dataGridElements, UIApplication uiApp, string caption, Action<Action> registerTaskForModeless)
            : this(dataGridElements, uiApp, registerTaskForModeless)
        {
            Text=caption;
        }
        /// <summary>
        /// Snapshots the grid once. Each visible column of each row becomes a string, null cells
        /// become empty strings, and the 1-based row number is prepended, so row 0 with visible
        /// values "A" and null becomes ["1", "A", ""]. Columns with Visible false are skipped here
        /// and in PopulateListBox alike, which keeps each row aligned with the field settings.
        /// </summary>
        public TableDataFormatForm(DataGridView dataGridElements, UIApplication uiApp, Action<Action> registerTaskForModeless)
            : this()
        {
            // Null means ButtonDraw_Click draws immediately inside the click handler instead of
            // handing the work over.
            _registerTaskForModeless = registerTaskForModeless;
            _elements = dataGridElements;
            // Graphics taken from the source grid, passed to
            // FindColumnsWidths.calculateTableDimmensions on every recalculation to measure text.
            _g = _elements.CreateGraphics();
            _uiApp = uiApp;
            // Counts are captured once. Later edits to the grid do not reach the dialog, and every
            // loop in the form uses these counts rather than the live grid.
            _columnCount = _elements.Columns.Count;
            _rowCount = _elements.Rows.Count;

            // Get data row by row
            for (var index = 0; index < _rowCount; index++)
            {
                // Initialize the list containing the column data for a row
                var rowData = new List<string>();

                // First value is the "Row number"
                // Add it to the row data
                rowData.Add((index + 1).ToString());

                // For all the other cells
                for (var i = 0; i < _columnCount; i++)
                {
                    // Only if the column is visible
                    if (_elements.Columns[i].Visible)
                    {
                        // Only if the cell has a value
                        if (_elements.Rows[index].Cells[i].Value != null)
                        {
                            // Add the cell value to the row data
                            rowData.Add(_elements.Rows[index].Cells[i].Value.ToString());
                        }
                        // If the value is null
                        else
                        {
                            // Add an empty string
                            rowData.Add("");
                        }
                    }
                }
                // Add the row data to the data list
                _rowData.Add(rowData);
            }
            // Load needs this document for the text-type and drafting-view collectors, so the form
            // must be built through this constructor, not the parameterless one, before it is
            // shown.
            _document = uiApp.ActiveUIDocument.Document;

            // Disable compatible text rendering to control font sizes
            PelreLia.Gui.GuiDisableCompatibleTextRendering.Run(this);
        }

        #region Variables declaration
        #region Class objects declaration
        /// <summary>
        /// Active document of the UI application: the source of text types and drafting views and
        /// the target of new drafting views.
        /// </summary>
        private Document _document;
        // List containing all the Text types in the model
        private List<TextNoteType> _textTypes = new List<TextNoteType>();

        // List containing the drafting views that hold a group with the view's name
        private List<View> _availableDraftingViews = new List<View>();

        // List containing all the existing drafting views in the model
        private List<View> _allDraftingViews = new List<View>();

        // Class containing the selected Text types to be used for the Table items
        private TableTextTypes _tableTextTypes = new TableTextTypes(null, null, null);

        // Class containing the currently selected index for different drop down menus
        private SelectedFieldIndexes _selectedIndexes = new SelectedFieldIndexes(0, 0, 0, 0, 0, 0, 0);
        #endregion

        #region Collections declaration
        // List used to store the alignment of contents under each field
        private List<int> _alignmentSet = new List<int>();

        // List used to store the text alignment of contents under each field
        private List<int> _alignmentTextSet = new List<int>();

        // List used for rounding the sum of contents under "Calculate Total" checked field
        private List<int> _roundingSet = new List<int>();

        // List used to store all rows data from data table
        private List<List<string>> _data = new List<List<string>>();

        // List used to process user input settings
        private List<DataFormattingSettings> _formatingContent = new List<DataFormattingSettings>();

        // List containing all rows data
        private List<List<string>> _rowData = new List<List<string>>();
        #endregion

        #region UI Elements declaration
        /// <summary>
        /// Source grid, read in the constructor and in PopulateListBox for column visibility,
        /// names, header text and the first row's value types.
        /// </summary>
        private DataGridView _elements;
        #endregion

        //Variable used to store selected drafting view in the drop down list
        private View _view;           

        // UIApplication object
        private UIApplication _uiApp;                     
                                      
        // Number of columns
        private int _columnCount;      
                                       
        // Number of rows
        private int _rowCount;         
                                       
        // Graphics object
        private Graphics _g;           
                                       
        // Table dimension
        private TableDimensions _tableDimensions;
        /// <summary>
        /// Receives the drawing work as an Action in modeless use. ButtonDraw_Click closes the form
        /// right after handing the work to it.
        /// </summary>
        private Action<Action> _registerTaskForModeless;
        /// <summary>
        /// Designer container, disposed by Dispose(bool) when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the controls and applies localized texts, skipping localization at design time so
        /// the designer shows the literal texts. The other constructors run this first, so their
        /// own assignments override anything set here.
        /// </summary>
        public TableDataFormatForm()
        {
            // Initialize the form
            InitializeComponent();
            // Set text for localization (skip if we are in the MainWindow designer)
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
            }
        }
        #endregion

        #region Public methods
        // Localization 
        public static string align_Center = Localization.GetString("globalCaptionCenter");
        /// <summary>
        /// These captions are read once, when the type is first used. Alignment choices are stored
        /// in _formatingContent as these display strings, not as indexes, and
        /// PopulateAlignmentSettings turns them into numbers when drawing.
        /// </summary>
        public static string align_Left = Localization.GetString("globalCaptionLeft");
        public static string align_Right = Localization.GetString("globalCaptionRight");
        /// <summary>
        /// Rounding captions are added to ComboBoxRounding in this order, so the combo index stored
        /// in roundingNumber runs 0 to 3 in step with them; for example, roundingNumber 1 shows
        /// rounding_1.
        /// </summary>
        public static string rounding_0 = Localization.GetString("globalCaptionRounding0");
        public static string rounding_1 = Localization.GetString("globalCaptionRounding1");
        public static string rounding_2 = Localization.GetString("globalCaptionRounding2");
        public static string rounding_3 = Localization.GetString("globalCaptionRounding3");
        #endregion

        #region Events
        /// <summary>
        /// Event thrown when form is loaded
        /// </summary>
        private void TableDataFormatForm_Load(object sender, EventArgs e)
        {
            // Adding alignment types values
            ComboBoxAlignment.Items.Add(align_Center);
            // Both alignment combos must be filled before PopulateListBox, which copies their
            // first item into every field's default settings.
            ComboBoxAlignment.Items.Add(align_Left);
            ComboBoxAlignment.Items.Add(align_Right);

            ComboBoxTextAlignment.Items.Add(align_Center);
            ComboBoxTextAlignment.Items.Add(align_Left);
            ComboBoxTextAlignment.Items.Add(align_Right);

            // Adding rounding types values
            ComboBoxRounding.Items.Add(rounding_0);
            // Filled before CheckForCalculateTotalCheckBox further down, which indexes these items
            // by a field's roundingNumber.
            ComboBoxRounding.Items.Add(rounding_1);
            ComboBoxRounding.Items.Add(rounding_2);
            ComboBoxRounding.Items.Add(rounding_3);

            // Starts at the data row count. CheckForFooterTypeAvailability raises it by one
            // whenever a totals row will be added.
            labelNumberOfRows.Text = _rowCount.ToString();
            // Dimension labels stay blank until the first recalculation fills them.
            LabelHeightDimension.Text = "";
            LabelWidthDimension.Text = "";
            LabelWidthDimensionRows.Text = "";
            LabelMaximumNumberOfRowsHeight.Text = "0";


            // Setting default states
            radioButtonCreate.Checked = true;

            // Acquire existing drafting views names populated in the Drafting views ComboBox
            PopulateComboBoxDraftingViews();
            // If there are existing drafting views
            if (ComboBoxDraftingViews.Items.Count > 0)
            {
                // Assigning Text to a drop-down list selects the matching item. That fires
                // ComboBoxDraftingViews_SelectedIndexChanged and sets selectedDraftingViewIndex to
                // 0.
                ComboBoxDraftingViews.Text = ComboBoxDraftingViews.Items[0].ToString();
            }
            // If there are no drafting views, disable update radio button
            else
            {
                // With no updatable view the update mode cannot be chosen, so
                // _availableDraftingViews is only indexed when it holds at least one view.
                radioButtonUpdate.Enabled = false;
            }
            // Stays disabled until the update radio button is checked, through
            // RadioButtonUpdate_CheckedChanged.
            ComboBoxDraftingViews.Enabled = false;


            //Adding text types to the drop-down menus
            PopulateTextTypes();

            // Adding items for selecting to the list box
            PopulateListBox();

            // Assumes the model has at least one text type; with none, these Items[0] reads and
            // _textTypes[0] below would throw. PopulateTextTypes runs before PopulateListBox
            // because selecting the first field triggers a dimension recalculation that indexes
            // _textTypes.
            ComboBoxTextType.Text = ComboBoxTextType.Items[0].ToString();
            ComboBoxHeaderType.Text = ComboBoxHeaderType.Items[0].ToString();
            ComboBoxFooterType.Text = ComboBoxFooterType.Items[0].ToString();

            // All three roles start on the first text type. The combo handlers replace them as the
            // user picks others.
            _tableTextTypes = new TableTextTypes(_textTypes[0], _textTypes[0], _textTypes[0]);

            // Selecting by text fires ComboBoxAlignment_SelectedIndexChanged, which writes the
            // caption back into the current field's settings.
            ComboBoxAlignment.Text = ComboBoxAlignment.Items[0].ToString();
            // selectedIndex is 0 here, set when PopulateListBox selected the row-number field, so
            // this shows the first alignment caption.
            ComboBoxTextAlignment.Text = ComboBoxTextAlignment.Items[_selectedIndexes.selectedIndex].ToString();

            // Setting the state of "Calculate Total" and "Rounding" fields 
            CheckForCalculateTotalCheckBox(_selectedIndexes.selectedIndex);
            // No field is totalled yet, so this disables the footer combo and leaves the row count
            // label at the data row count.
            CheckForFooterTypeAvailability();

            //Setting default value for row height factor
            TextBoxRowHeightFactor.Text = "2"+ CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator+"0";

            // Disable "Maximum number of rows" textbox
            checkBoxMaximumNumberOfRows.Checked = false;
            // The row height factor was just set to 2 with the culture's decimal separator, for
            // example "2,0" under a comma culture, so double.TryParse in the current culture
            // accepts it; that assignment also fired a recalculation. The per-page box stays
            // disabled until its checkbox is ticked.
            TextBoxMaximumNumberOfRows.Enabled = false;
        }

        /// <summary>
        /// Populate the ListBox with a row number index and the list of header cells
        /// </summary>
        private void PopulateListBox()
        {
            // Adding a row number index
            ListBoxFields.Items.Add(Localization.GetString("globalCaptionRowNumber"));

            // The row-number field gets its settings first so that index 0 of _formatingContent
            // matches item 0 of ListBoxFields and the prepended row number in every _rowData row.
            // It can never be totalled, and its roundingNumber of -1 marks that no rounding
            // caption applies.
            bool hidden = false;
            bool calculateTotalCheckboxEnabled = false;
            int roundingNumber = -1;
            DataFormattingSettings formatingSettingsIndex = new DataFormattingSettings(false,
                                                                                        false,
                                                                                        Localization.GetString("globalCaptionRowNumber"),
                                                                                        Localization.GetString("globalCaptionHorizontal"),
                                                                                        ComboBoxAlignment.Items[0].ToString(),
                                                                                        ComboBoxTextAlignment.Items[0].ToString(),
                                                                                        hidden,
                                                                                        false,
                                                                                        calculateTotalCheckboxEnabled,
                                                                                        roundingNumber);
            _formatingContent.Add(formatingSettingsIndex);

            // Adding all the cells headers to the list box
            for (int columnsIndex = 0; columnsIndex < _columnCount; columnsIndex++)
            {
                // Only visible columns get a list entry, matching the constructor's row snapshot,
                // so hidden grid columns leave no gap in either list.
                if (_elements.Columns[columnsIndex].Visible)
                {
                    // Use the Name by default
                    string cellHeader = _elements.Columns[columnsIndex].Name;
                    // Use the HeaderText instead if it is not empty and not the same as the Name
                    if (cellHeader != _elements.Columns[columnsIndex].HeaderText && !string.IsNullOrEmpty(_elements.Columns[columnsIndex].HeaderText))
                    {
                        // Example: a column named "colArea" with HeaderText "Area" is listed as
                        // "Area". An empty HeaderText, or one equal to the Name, keeps the Name.
                        cellHeader = _elements.Columns[columnsIndex].HeaderText;
                    }
                    ListBoxFields.Items.Add(cellHeader);

                    //Determine value type of the cells in the current column to be used for enabling/disabling "Calculate Total" check box
                    string cellType = _elements.Rows[0].Cells[columnsIndex].ValueType.Name;

                    // Reset for every column so a previous numeric column's values do not carry
                    // over.
                    hidden = false;
                    calculateTotalCheckboxEnabled = false;
                    roundingNumber = -1;

                    // Setting state of Calculate total Check box according to the data type of cells in the first row
                    if (cellType == "Double")
                    {
                        // The value type of the first row's cell decides summability for the whole
                        // column. A Double column may be totalled and starts at rounding index 1,
                        // which is the rounding_1 caption; any other type keeps totals disabled.
                        // Reading Rows[0] requires the grid to hold at least one row.
                        hidden = false;
                        calculateTotalCheckboxEnabled = true;
                        roundingNumber = 1;
                    }

                    formatingSettingsIndex = new DataFormattingSettings(false,
                                                                        false,
                                                                        cellHeader,
                                                                        Localization.GetString("globalCaptionHorizontal"),
                                                                        ComboBoxAlignment.Items[0].ToString(),
                                                                        ComboBoxTextAlignment.Items[0].ToString(),
                                                                        hidden,
                                                                        false,
                                                                        calculateTotalCheckboxEnabled,
                                                                        roundingNumber);
                    // Appended in the same order as the list box items, keeping both indexes
                    // aligned.
                    _formatingContent.Add(formatingSettingsIndex);
                    
                }
            }
            // Highlight the first item
            ListBoxFields.SetSelected(0, true);
        }

        /// <summary>
        /// Event thrown when ListBoxFields selection is changed
        /// </summary>
        private void ListBoxFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            initListBoxFields();
        }

        /// <summary>
        /// Method intern for if we need it from other Methods
        /// </summary>
        private void initListBoxFields()
        {
            // Get current selected index
            _selectedIndexes.selectedIndex = ListBoxFields.SelectedIndex;

            // Update various fields to be consistent with data
            TextBoxHeadingName.Text = _formatingContent[_selectedIndexes.selectedIndex].columnHeaderName;
            // Setting the header text just before this fires TextBoxHeadingName_TextChanged when
            // the text actually changes. That handler stores the same name and unchecks the wrap
            // box, and the wrap box is restored from the stored flag below, so that assignment
            // must stay first. These combo assignments fire their handlers, which write the same
            // captions back.
            ComboBoxAlignment.Text = _formatingContent[_selectedIndexes.selectedIndex].alignment;
            ComboBoxTextAlignment.Text = _formatingContent[_selectedIndexes.selectedIndex].alignmentText;
            
            if (_formatingContent[_selectedIndexes.selectedIndex].wrapHeaderName)
            {
                checkBoxHeadingWrap.Checked = true;
            }
            else
            {
                checkBoxHeadingWrap.Checked = false;
            }
            // Wrap availability depends on the header name just loaded.
            CheckIfWrapIsAvailable();
            // Runs before the checkboxes are restored so the rounding combo reflects whether this
            // field can be totalled.
            CheckForCalculateTotalCheckBox(_selectedIndexes.selectedIndex);

            // Update the Checkboxes
            // Hidden
            if (_formatingContent[_selectedIndexes.selectedIndex].hidden)
            {
                // checkBoxHidden and checkBoxCalculateTotal react to CheckedChanged, so these
                // assignments store the same value again and trigger recalculations. The two wrap
                // checkboxes react to Click, so their stored flags are not written back.
                checkBoxHidden.Checked = true;
            }
            else
            {
                checkBoxHidden.Checked = false;
            }
            // Calculate total
            if (_formatingContent[_selectedIndexes.selectedIndex].calculateTotal)
            {
                checkBoxCalculateTotal.Checked = true;
            }
            else
            {
                checkBoxCalculateTotal.Checked = false;
            }
            // Wrap text
            if (_formatingContent[_selectedIndexes.selectedIndex].wrapText)
            {
                checkBoxWrapText.Checked = true;
            }
            else
            {
                checkBoxWrapText.Checked = false;
            }

            // Enabling follows the per-field flag set from the first row's value type, so
            // non-numeric fields cannot be ticked for totals.
            checkBoxCalculateTotal.Enabled = _formatingContent[_selectedIndexes.selectedIndex].calculateTotalCheckBoxEnabled;

            // Runs last so the dimension labels reflect every value restored above.
            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Method to check if headers content can be wrapped
        /// </summary>
        private void CheckIfWrapIsAvailable()
        {
            // A header can only wrap at a space. "Room Name" enables the box, while " Area " trims
            // to "Area" and disables it.
            if (_formatingContent[_selectedIndexes.selectedIndex].columnHeaderName.Trim().IndexOf(' ') < 0)
            {
                checkBoxHeadingWrap.Enabled = false;
            }
            else
            {
                checkBoxHeadingWrap.Enabled = true;
            }
        }

        /// <summary>
        /// Method to determine if calculate total field is enabled 
        /// </summary>
        /// <param name="selectedIndex">List box index of a field</param>
        private bool CheckForCalculateTotalCheckBox(int selectedIndex)
        {
            bool calculatableTotalCheckBoxEnabled = false;
            // Callers pass the current list index, so the flag check and the rounding lookup refer
            // to the same field.
            if (_formatingContent[_selectedIndexes.selectedIndex].calculateTotalCheckBoxEnabled)
            {
                ComboBoxRounding.Enabled = true;
                // roundingNumber is the rounding combo index, so 1 selects rounding_1. The
                // resulting SelectedIndexChanged stores the same index back.
                ComboBoxRounding.Text = ComboBoxRounding.Items[_formatingContent[selectedIndex].roundingNumber].ToString();
                calculatableTotalCheckBoxEnabled = true;
            }
            else
            {
                ComboBoxRounding.Enabled = false;
                // Clearing the selection fires ComboBoxRounding_SelectedIndexChanged with index
                // -1. That handler ignores it for fields that cannot be totalled, so their
                // roundingNumber stays -1.
                ComboBoxRounding.SelectedIndex = -1;
            }

            return calculatableTotalCheckBoxEnabled;
        }


        /// <summary>
        /// Method to populate Text types
        /// </summary>
        private void PopulateTextTypes()
        {
            //Acquiring all the text types in project
            List<TextNoteType> allTextTypes = CollectorUtils.CollectAllTextNoteTypes(_document);

            // If there are text types in the models
            if (!CollectionUtils.IsNullOrEmptyIList(allTextTypes))
            {
                // _textTypes and the three combos are filled in one pass in the same order, so a
                // combo's SelectedIndex is also the index into _textTypes used by every handler. A
                // null or empty collection leaves all four empty.
                foreach (var textType in allTextTypes)
                {
                    _textTypes.Add(textType);
                    ComboBoxHeaderType.Items.Add(textType.Name);
                    ComboBoxTextType.Items.Add(textType.Name);
                    ComboBoxFooterType.Items.Add(textType.Name);
                }
                if (ComboBoxHeaderType.Items != null && ComboBoxHeaderType.Items.Count > 0)
                {
                    // Each SelectedIndex assignment fires that combo's handler, which stores the
                    // index and recomputes the dimensions.
                    ComboBoxHeaderType.SelectedIndex = 0;
                }
                if (ComboBoxTextType.Items != null && ComboBoxTextType.Items.Count > 0)
                {
                    ComboBoxTextType.SelectedIndex = 0;
                }
                if (ComboBoxFooterType.Items != null && ComboBoxFooterType.Items.Count > 0)
                {
                    ComboBoxFooterType.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Populate the drafting views combo box
        /// </summary>
        private void PopulateComboBoxDraftingViews()
        {
            //Acquire all the drafting views in the project
            FilteredElementCollector collector
                = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            collector.OfClass(typeof(ViewDrafting));
            // For each drafting view acquired
            foreach (View draftingView in collector.ToElements())
            {
                // Every drafting view goes into this list for the duplicate-name check in
                // ValidateFormInput, whether or not it can be updated.
                _allDraftingViews.Add(draftingView);
                // Acquire all groups owned by the current drafting view
                ElementOwnerViewFilter OwnerViewFilter = new ElementOwnerViewFilter(draftingView.Id);
                // Groups owned by this view. One whose name equals the view's name marks the view
                // as updatable.
                var viewGroups = new FilteredElementCollector(_document)
                    .WherePasses(OwnerViewFilter)
                    .OfClass(typeof(Group))
                    .ToElements();

                // Keep the drafting views that hold a group with the same name as the view
                foreach (Element viewGroup in viewGroups)
                {
                    if (viewGroup.Name == draftingView.Name)
                    {
                        // ... grab the parent drafting view
                        ComboBoxDraftingViews.Items.Add(draftingView.Name);
                        // Combo items and _availableDraftingViews grow together, so
                        // ComboBoxDraftingViews.SelectedIndex indexes this list directly.
                        _availableDraftingViews.Add(draftingView);
                    }
                }
            }
        }

        /// <summary>
        /// Event thrown when "Draw" button is clicked, initiates process of drawing the table
        /// </summary>
        private void ButtonDraw_Click(object sender, EventArgs e)
        {
            bool update = false;
            double rowHeightFactor = 0;
            // Validation runs while the form is still open so messages can be shown.
            // ButtonDraw_ClickTask reads the mode and the row height factor again from the
            // controls when it runs.
            if (ValidateFormInput(out update, out rowHeightFactor))
            {
                if (_registerTaskForModeless != null)
                {
                    // In modeless use the work is queued as a closure over this form, and the form
                    // closes at once. The queued task reads this form's controls and fields
                    // whenever it runs.
                    _registerTaskForModeless(()=> ButtonDraw_ClickTask(sender, e));
                    this.Close();
                }
                else
                {
                    // Without a registrar the drawing runs synchronously inside the click handler.
                    ButtonDraw_ClickTask(sender, e);
                }
            }         
        }
        private void ButtonDraw_ClickTask(object sender, EventArgs e)
        {
            // Indicates if we are in the process of updating the selected drafting view
            bool update = false;

            // Create a new drafting view
            if (radioButtonCreate.Checked)
            {
                // Same blank-name rule as ValidateFormInput; with a blank name, _view is not set
                // in create mode.
                if (TextBoxDraftingName.Text != "" && TextBoxDraftingName.Text != " ")
                {
                    ViewDrafting draftView = null;
                    if (this.initTransaction4Modless)
                    {
                        // When this form owns the transaction, the view is created and committed
                        // on its own before DrawTable runs.
                        using (Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document))
                        {
                            try
                            {
                                transaction.Start("Drawing table");
                            }
                            catch { }
                            draftView = ViewUtils.NewViewDrafting(_document);
                            try
                            {
                                transaction.Commit();
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        draftView = ViewUtils.NewViewDrafting(_document);
                    }
                    // The new view becomes the drawing target. TextBoxDraftingName.Text is passed
                    // separately to InitializeTable.DrawDataTable.
                    _view = draftView;
                    
                }
            }
            //Update Existing Drafting View
            else if (radioButtonUpdate.Checked)
            {
                update = true;
        
                // The index comes from the drafting-view combo, whose items line up with
                // _availableDraftingViews.
                _view = _availableDraftingViews[_selectedIndexes.selectedDraftingViewIndex];
            }
            double rowHeightFactor = 0;
            // validate row height factor
            double userFactor = 0;
            // Parsed with the current culture, as in ValidateFormInput. If parsing failed, the
            // factor would stay 0.
            if (double.TryParse(TextBoxRowHeightFactor.Text, out userFactor) && TextBoxRowHeightFactor.Text.Length > 0)
            {
                rowHeightFactor = userFactor;
            }

            // Close the form
            Close();
            // Call the class which is responsible for drawing the table
            DrawTable(update, rowHeightFactor);
        }

        /// <summary>
        /// Validate the user Input from the form
        /// </summary>
        private bool ValidateFormInput(out bool update, out double rowHeightFactor)
        {
            // Both outputs start at defaults so every return path has assigned them.
            update = false;
            rowHeightFactor=0;

            try
            {
                // Create a new drafting view
                if (radioButtonCreate.Checked)
                {
                    // Only an empty string or a single space counts as blank here.
                    if (TextBoxDraftingName.Text == "" || TextBoxDraftingName.Text == " ")
                    {
                        MessageBox.Show(Localization.GetString("messageEnterDraftingName"), "Revit");
                        return false;
                    }

                    // Checking for duplicate drafting view names
                    foreach (View availableDraftingView in _allDraftingViews)
                    {
                        // Names are compared with exact, case-sensitive equality against every
                        // drafting view in the model, not only the updatable ones.
                        if (availableDraftingView.Name == TextBoxDraftingName.Text)
                        {
                            MessageBox.Show(Localization.GetString("messageEnterDraftingName"), "Revit");
                            return false;
                        }
                    }                                                                                                                                                                                      

                    // Any one of these characters rejects the name; for example, "Table{1}" or
                    // "A:B" is refused.
                    char[] invalidSymbols = new char[] { '\\', ':', ';', '{', '}', '[', ']', '|', '<', '>', '?', '\'', '~' };
                    if (TextBoxDraftingName.Text.IndexOfAny(invalidSymbols) >= 0)
                    {
                        MessageBox.Show(Localization.GetString("messageValidSymbols"), "Revit");
                        return false;
                    }
                }
                //Update Existing drafting View
                else if (radioButtonUpdate.Checked)
                {
                    update = true;
                    // Sets _view during validation as well, so the target is known before the
                    // drawing task runs.
                    _view = _availableDraftingViews[_selectedIndexes.selectedDraftingViewIndex];
                }

                // validate row height factor
                double userFactor = 0;
                // double.TryParse uses the current culture, so the decimal separator accepted here
                // is the same one Load used to build the default "2" followed by the separator and
                // "0".
                if (double.TryParse(TextBoxRowHeightFactor.Text, out userFactor) && TextBoxRowHeightFactor.Text.Length > 0)
                {
                    rowHeightFactor = userFactor;
                }
                else
                {
                    MessageBox.Show(Localization.GetString("messageValidRowHeightFactor"), "Revit");
                    return false;
                }

                // validate number of rows per page
                if (checkBoxMaximumNumberOfRows.Checked && !TryGetRowsPerPage(out _))
                {
                    return false;
                }
            }
            catch
            {

            }

            return true;
        }

        /// <summary>
        /// Initiate process of drawing table table
        /// </summary>
        private void DrawTable(bool update, double rowHeightFactor)
        {
            
            // Populate values for Alignment property in DataCellMember class
            _alignmentSet = PopulateAlignmentSettings.PopulateAlignmentSettingsForHeaders(_formatingContent);
            // Alignment captions stored per field are turned into numeric settings, one list for
            // headers and one for data text.
            _alignmentTextSet = PopulateAlignmentSettings.PopulateAlignmentSettingsForText(_formatingContent);


            // Checking for if wrapping is enabled for any of the headers
            bool wrapHeaders = false;
            // A single field asking for header wrapping switches wrapping on for the header row
            // passed to the drawing routine.
            for (int i = 0; i < _formatingContent.Count; i++)
            {
                if (_formatingContent[i].wrapHeaderName)
                {
                    wrapHeaders = true;
                }
            }

            // Acquire number of rows
            int maximumNumberOfRows = _data.Count;
            // By default one page holds every entry of _data, header and totals rows included.
            // With the per-page box ticked, its number is used instead.
            if (checkBoxMaximumNumberOfRows.Checked)
            {
                // ValidateFormInput has checked that the box holds a count from 1 to the entries
                // after the header.
                maximumNumberOfRows = System.Convert.ToInt32(TextBoxMaximumNumberOfRows.Text);
            }

            // Populate footer cells text type
            if (ComboBoxFooterType.Enabled)
            {
                // The footer uses the footer combo's type only while a totals row exists.
                // Otherwise it falls back to the data text type.
                _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexFooter];
            }
            else
            {
                _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexText];
            }

            // Call the class where table drawing process runs
            InitializeTable.DrawDataTable(_uiApp,
                                            update,         
                                            _view,          
                                            TextBoxDraftingName.Text, 
                                            _data,           
                                            _alignmentSet,   
                                            _alignmentTextSet,
                                            _tableTextTypes, 
                                            wrapHeaders,
                                            rowHeightFactor,
                                            maximumNumberOfRows,
                                            _tableDimensions,
                                            _formatingContent,
                                            initTransaction4Modless);
                                         
            // The _tableDimensions passed above comes from the last CalCulateTableWidthAndHeight
            // run, so it matches _data as shown in the labels. The shared progress bar is hidden
            // if it is still shown.
            if (LanmeNo.ProgressBar.Progress.IsShown)
                LanmeNo.ProgressBar.Progress.Hide();     
            Close();                                   
        }                                              

        // Add calculatedSum row to the end of the table if neccessary
        private void AddCalculatedSumRow()
        {
            // Indicates if at least one of the column should be calculated
            bool calculateRow = false;

            // Go through _formatingContent to see if we should calculate a field
            for (int i = 0; i < _formatingContent.Count; i++)
            {
                // If a field is visible and should be calculated
                if (!_formatingContent[i].hidden && _formatingContent[i].calculateTotal)
                {
                    // We should calculate
                    calculateRow = true;
                }
            }

            // Initialize the list of the sum of each column
            var sumRow = new List<string>();

            // If we should calculate the sum of at least one column
            if (calculateRow)
            {
                // Calculate the sum
                sumRow = CalculateColumnSum.CalculateSum(_rowData, _formatingContent);
                // Totals are computed from _rowData, the raw strings including the row-number
                // position, not from the formatted rows in _data. They are appended as the last
                // entry of _data, and no row is added when no visible field totals.
                _data.Add(sumRow);
            }
        }

        // Show "Calculate Total" checkbox availability for columns that can be summed and enable text type button for footer
        private void CheckForFooterTypeAvailability()
        {
            bool footerRequired = false;

            // Hidden fields never require a footer, even when their total flag is set.
            int limitVal = _formatingContent.Count;
            for(int i=0;i < limitVal ;i++ )
            {
                if (!_formatingContent[i].hidden && _formatingContent[i].calculateTotal)
                {
                    footerRequired = true;
                }
            }

            if (footerRequired)
            {
                // Example: 12 data rows plus a totals row shows 13.
                labelNumberOfRows.Text = (_rowCount + 1).ToString();
                ComboBoxFooterType.Enabled = true;
            }
            else
            {
                ComboBoxFooterType.Enabled = false;
                labelNumberOfRows.Text = _rowCount.ToString();
            }
        }

        /// <summary>
        /// Event thrown when "Hidden field" checkbox value is changed
        /// </summary>
        private void CheckBoxHidden_CheckedChanged(object sender, EventArgs e)
        {

            if (checkBoxHidden.Checked)
            {
                _formatingContent[_selectedIndexes.selectedIndex].hidden = true;
            }
            else
            {
                _formatingContent[_selectedIndexes.selectedIndex].hidden = false;
            }
            // Rebuilding _data is what removes or restores the column in the previewed dimensions.
            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when "Calculate Total" checkbox value is changed
        /// </summary>
        private void CheckBoxCalculateTotal_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxCalculateTotal.Checked)
            {
                _formatingContent[_selectedIndexes.selectedIndex].calculateTotal = true;
            }
            else
            {
                _formatingContent[_selectedIndexes.selectedIndex].calculateTotal = false;
            }
            // Must run before the recalculation, which reads ComboBoxFooterType.Enabled to choose
            // the footer text type.
            CheckForFooterTypeAvailability();
            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when text in the "Header name" text box is changed
        /// </summary>
        private void TextBoxHeadingName_TextChanged(object sender, EventArgs e)
        {
            // Stores on every keystroke; an empty name is accepted.
            if (_formatingContent[_selectedIndexes.selectedIndex].columnHeaderName != TextBoxHeadingName.Text)
            {
                _formatingContent[_selectedIndexes.selectedIndex].wrapHeaderName = false;
            }
            _formatingContent[_selectedIndexes.selectedIndex].columnHeaderName = TextBoxHeadingName.Text;
            // checkBoxHeadingWrap reacts to Click, so unchecking it here does not change the
            // stored wrapHeaderName flag; a changed name has reset that flag above.
            checkBoxHeadingWrap.Checked = false;
            // The new name may gain or lose its only space, which decides whether wrapping is
            // allowed.
            CheckIfWrapIsAvailable();

            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when value in the "Header text type" combo box is changed
        /// </summary>
        private void ComboBoxHeaderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedIndexes.selectedIndexHeader = ComboBoxHeaderType.SelectedIndex;
            // SelectedIndex equals the _textTypes index because PopulateTextTypes filled both in
            // the same order.
            _tableTextTypes.headerType = _textTypes[_selectedIndexes.selectedIndexHeader];

            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when value in the "Data text type" combo box is changed
        /// </summary>
        private void ComboBoxTextType_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedIndexes.selectedIndexText = ComboBoxTextType.SelectedIndex;
            _tableTextTypes.textType = _textTypes[_selectedIndexes.selectedIndexText];

            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when value in the "Footer text type" combo box is changed
        /// </summary>
        private void ComboBoxFooterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is stored even while the combo is disabled, so an earlier choice takes
            // effect once a totals row appears.
            _selectedIndexes.selectedIndexFooter = ComboBoxFooterType.SelectedIndex;

            if (ComboBoxFooterType.Enabled)
            {
                _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexFooter];
            }
            else
            {
                _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexText];
            }

            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when "Cancel" button is clicked, closes the form
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Close the form
            Close();
        }

        /// <summary>
        /// Event thrown when value in the "Header alignment" combo box is changed
        /// </summary>
        private void ComboBoxAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedIndexes.selectedAlignmentIndex = ComboBoxAlignment.SelectedIndex;
            // Writes into the field currently selected in ListBoxFields, so a field must be loaded
            // by initListBoxFields before this combo changes.
            _formatingContent[_selectedIndexes.selectedIndex].alignment = ComboBoxAlignment.Items[_selectedIndexes.selectedAlignmentIndex].ToString();
            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when value in the "Text alignment" combo box is changed
        /// </summary>
        private void ComboBoxTextAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            _selectedIndexes.selectedTextAlignmentIndex = ComboBoxTextAlignment.SelectedIndex;
            // Unlike header alignment, this change does not trigger a recalculation.
            _formatingContent[_selectedIndexes.selectedIndex].alignmentText = ComboBoxTextAlignment.Items[_selectedIndexes.selectedTextAlignmentIndex].ToString();
        }

        /// <summary>
        /// Event thrown when "Wrap header text" check box value is changed
        /// </summary>
        private void CheckBoxHeadingWrapClick(object sender, EventArgs e)
        {
            // Runs on Click, after the checkbox has toggled, so Checked already holds the new
            // state. Assignments to Checked in code never reach here.
            if(checkBoxHeadingWrap.Checked)
            {
                _formatingContent[_selectedIndexes.selectedIndex].wrapHeaderName = true;
            }
            else
            {
                _formatingContent[_selectedIndexes.selectedIndex].wrapHeaderName = false;
            }
            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when "Wrap text" check box value is changed
        /// </summary>
        private void CheckBoxWrapText_CheckedChanged(object sender, EventArgs e)

        {
            // Also wired to Click, so only user clicks store the flag.
            if (checkBoxWrapText.Checked)
            {
                _formatingContent[_selectedIndexes.selectedIndex].wrapText = true;
            }
            else
            {
                _formatingContent[_selectedIndexes.selectedIndex].wrapText = false;
            }
     
            CalCulateTableWidthAndHeight();
 
        }

        /// <summary>
        /// Event thrown when "Create Table in new Drafting view" radio button value is changed
        /// </summary>
        private void RadioButtonCreate_CheckedChanged(object sender, EventArgs e)
        {
            // Checking for if radioButtonCreate is checked and not if it has been unchecked
            if (radioButtonCreate.Checked)
            {
                // The name box is editable only in create mode.
                TextBoxDraftingName.Enabled = true;
            }
            else
            {
                TextBoxDraftingName.Enabled = false;
            }
        }

        /// <summary>
        /// Event thrown when "Update table in selected Drafting view" radio button value is changed
        /// </summary>
        private void RadioButtonUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonUpdate.Checked)
            {
                ComboBoxDraftingViews.Enabled = true;
            }
            else
            {
                ComboBoxDraftingViews.Enabled = false;
            }
        }

        /// <summary>
        /// Event thrown when value in the "Drafting view" combo box is changed
        /// </summary>
        private void ComboBoxDraftingViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index lines up with _availableDraftingViews, which ButtonDraw_ClickTask and
            // ValidateFormInput index with it.
            _selectedIndexes.selectedDraftingViewIndex = ComboBoxDraftingViews.SelectedIndex;
        }

        /// <summary>
        /// Event thrown when value in the "Rounding" combo box is changed
        /// </summary>
        private void ComboBoxRounding_SelectedIndexChanged(object sender, EventArgs e)
        {
            var index = ComboBoxRounding.SelectedIndex;
            if (_formatingContent[_selectedIndexes.selectedIndex].calculateTotalCheckBoxEnabled)
            {
                // Stores 0 to 3 for fields that can be totalled; other fields keep their -1.
                _formatingContent[_selectedIndexes.selectedIndex].roundingNumber = index;
            }
        }

        /// <summary>
        /// Reads the per-page row count. Valid counts run from 1 to the number of entries after
        /// the header, for example 1 to 11 when _data holds 12 entries. Text that is not an
        /// integer shows messageRealNumber, a count out of range shows messageToBigNumber, and
        /// both return false.
        /// </summary>
        private bool TryGetRowsPerPage(out int rows)
        {
            if (!int.TryParse(TextBoxMaximumNumberOfRows.Text, out rows))
            {
                MessageBox.Show(Localization.GetString("messageRealNumber"), "Revit");
                return false;
            }
            if (rows <= 0 || rows > (_data.Count - 1))
            {
                MessageBox.Show(Localization.GetString("messageToBigNumber"), "Revit");
                return false;
            }
            return true;
        }

        // Rebuild the table data and calculate the table dimensions
        private void CalCulateTableWidthAndHeight()
        {
            // _data is rebuilt from scratch each time: one header row from the field settings, one
            // formatted row per data row, then the optional totals row. For example, 10 data rows
            // with a total give 12 entries.
            _data.Clear();
            _data.Add(TextAndHeaderDataWrapProcessing.PopulateHeaderData(_formatingContent));

            for (int rowIndex = 0; rowIndex < _rowCount; rowIndex++)
            {
                _data.Add(TextAndHeaderDataWrapProcessing.PopulateTextData(_rowData, rowIndex, _formatingContent));

            }

            AddCalculatedSumRow();

            //Populating selected text types
            _tableTextTypes.headerType = _textTypes[_selectedIndexes.selectedIndexHeader];
            // Text types are reassigned from the stored indexes so the measurement uses the
            // current choices, whichever handler ran last.
            _tableTextTypes.textType = _textTypes[_selectedIndexes.selectedIndexText];

            // The footer falls back to the data text type when no totals row exists, as in
            // DrawTable.
            if (ComboBoxFooterType.Enabled)
            {
                _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexFooter];
            }
            else
            {
                _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexText];
            }

            
            //Calculate Table dimensions
            int maximumNumberOfRows = _data.Count();
            int numberOfSeparatedRows = 0;
            bool calculateSeparatedHeight = false;
            if (checkBoxMaximumNumberOfRows.Checked)
            {
                // A count that is not valid, or an empty row height factor (which gets the
                // not-a-number message as well), shows a message and returns, leaving every label
                // and _tableDimensions as they were.
                if (TextBoxRowHeightFactor.Text.Length == 0)
                {
                    MessageBox.Show(Localization.GetString("messageRealNumber"), "Revit");
                    return;
                }
                if (!TryGetRowsPerPage(out numberOfSeparatedRows))
                {
                    return;
                }
                calculateSeparatedHeight = true;

                // Measures with the per-page count and the separated-height flag set. Only
                // heightRows of this result is used, shown next to the per-page count.
                TableDimensions tableDimensionsForHeight =FindColumnsWidths.calculateTableDimmensions(_document,_g,_data, _tableTextTypes, TextBoxRowHeightFactor.Text, numberOfSeparatedRows, calculateSeparatedHeight, _formatingContent);
                LabelMaximumNumberOfRowsHeight.Text = tableDimensionsForHeight.heightRows.ToString();
            }

            // The full measurement always runs without the per-page split, and its result is what
            // DrawTable passes to the drawing routine. The row height factor is handed over as raw
            // text.
            calculateSeparatedHeight = false;
            _tableDimensions = FindColumnsWidths.calculateTableDimmensions(_document, _g, _data, _tableTextTypes, TextBoxRowHeightFactor.Text, maximumNumberOfRows, calculateSeparatedHeight, _formatingContent);


            LabelWidthDimension.Text = _tableDimensions.tableWidth.ToString();
            // Width does not depend on how rows are split into pages, so the same width fills both
            // label rows.
            LabelWidthDimensionRows.Text = _tableDimensions.tableWidth.ToString();
            LabelHeightDimension.Text = _tableDimensions.tableHeight.ToString();
        }

        /// <summary>
        /// Event thrown when "Row Height Factor" text box value is changed
        /// </summary>
        private void TextBoxRowHeightFactor_TextChanged(object sender, EventArgs e)
        {
            // Recomputes on every edit of the factor text.
            CalCulateTableWidthAndHeight();
        }

        /// <summary>
        /// Event thrown when "Maximum number of rows" check box value is changed
        /// </summary>
        private void CheckBoxMaximumNumberOfRows_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxMaximumNumberOfRows.Checked)
            {
                TextBoxMaximumNumberOfRows.Enabled = true;
                // Prefills the largest allowed count, for example 11 when _data holds a header, 10
                // rows and a totals row. Setting Text fires
                // TextBoxMaximumNumberOfRows_TextChanged, which already recalculates before the
                // explicit call below.
                TextBoxMaximumNumberOfRows.Text = (_data.Count - 1).ToString();
                CalCulateTableWidthAndHeight();
            }
            else
            {
                TextBoxMaximumNumberOfRows.Enabled = false;
            }

        }

        /// <summary>
        /// Event thrown when "Maximum number of rows" text box value is changed
        /// </summary>
        private void TextBoxMaximumNumberOfRows_TextChanged(object sender, EventArgs e)
        {
            string textFieldContent = TextBoxMaximumNumberOfRows.Text.Trim();
            int rowsUse = 0;
            // Blank or non-integer text is ignored while typing, so no message appears mid-edit.
            // An integer out of range still reaches the range message in
            // CalCulateTableWidthAndHeight.
            if (textFieldContent.Length > 0 && int.TryParse(TextBoxMaximumNumberOfRows.Text, out rowsUse))
            {
                CalCulateTableWidthAndHeight();
            }
        }
        #endregion

        /// <summary>
        /// Releases the designer container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (_g != null))
            {
                _g.Dispose();
                _g = null;
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout as nested table layout panels in an auto-sizing, fixed-border form
        /// placed at 100,100. Event wiring matters here. Both wrap checkboxes use Click, while the
        /// hidden and total checkboxes use CheckedChanged, so only the latter respond to
        /// assignments in code. The drafting name box has no handler.
        /// </summary>
        private void InitializeComponent()
        {
            ListBoxFields = new System.Windows.Forms.ListBox();
            groupBoxFormating = new System.Windows.Forms.GroupBox();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            checkBoxHeadingWrap = new System.Windows.Forms.CheckBox();
            labelHeading = new System.Windows.Forms.Label();
            TextBoxHeadingName = new System.Windows.Forms.TextBox();
            labelHeaderTextAlignment = new System.Windows.Forms.Label();
            ComboBoxAlignment = new System.Windows.Forms.ComboBox();
            checkBoxWrapText = new System.Windows.Forms.CheckBox();
            labelTextAlignment = new System.Windows.Forms.Label();
            ComboBoxTextAlignment = new System.Windows.Forms.ComboBox();
            labelRound = new System.Windows.Forms.Label();
            ComboBoxRounding = new System.Windows.Forms.ComboBox();
            checkBoxCalculateTotal = new System.Windows.Forms.CheckBox();
            checkBoxHidden = new System.Windows.Forms.CheckBox();
            buttonOK = new System.Windows.Forms.Button();
            ComboBoxHeaderType = new System.Windows.Forms.ComboBox();
            ComboBoxTextType = new System.Windows.Forms.ComboBox();
            labelTextType = new System.Windows.Forms.Label();
            labelHeaderTextType = new System.Windows.Forms.Label();
            buttonCancel = new System.Windows.Forms.Button();
            groupBoxTableAppearanceSettings = new System.Windows.Forms.GroupBox();
            tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            TextBoxRowHeightFactor = new System.Windows.Forms.TextBox();
            labelRowHeightFactor = new System.Windows.Forms.Label();
            ComboBoxFooterType = new System.Windows.Forms.ComboBox();
            labelFooterType = new System.Windows.Forms.Label();
            labelDrafting = new System.Windows.Forms.Label();
            radioButtonCreate = new System.Windows.Forms.RadioButton();
            TextBoxDraftingName = new System.Windows.Forms.TextBox();
            radioButtonUpdate = new System.Windows.Forms.RadioButton();
            ComboBoxDraftingViews = new System.Windows.Forms.ComboBox();
            labelSelectDraftingView = new System.Windows.Forms.Label();
            groupBoxTableCreationSettings = new System.Windows.Forms.GroupBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            groupBoxTableFieldsSettings = new System.Windows.Forms.GroupBox();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            groupBoxTableDimensions = new System.Windows.Forms.GroupBox();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            LabelMaximumNumberOfRowsHeight = new System.Windows.Forms.Label();
            LabelWidthDimensionRows = new System.Windows.Forms.Label();
            labelRowsHeight = new System.Windows.Forms.Label();
            labelRowNumber = new System.Windows.Forms.Label();
            labelTableWidthSeparated = new System.Windows.Forms.Label();
            labelNumberOfRows = new System.Windows.Forms.Label();
            labelTableWidth = new System.Windows.Forms.Label();
            LabelWidthDimension = new System.Windows.Forms.Label();
            TextBoxMaximumNumberOfRows = new System.Windows.Forms.TextBox();
            checkBoxMaximumNumberOfRows = new System.Windows.Forms.CheckBox();
            labelTableHeight = new System.Windows.Forms.Label();
            LabelHeightDimension = new System.Windows.Forms.Label();
            tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            groupBoxFormating.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            groupBoxTableAppearanceSettings.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            groupBoxTableCreationSettings.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            groupBoxTableFieldsSettings.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBoxTableDimensions.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            SuspendLayout();
            // 
            // ListBoxFields
            // 
            ListBoxFields.FormattingEnabled = true;
            ListBoxFields.Location = new System.Drawing.Point(3, 3);
            ListBoxFields.MinimumSize = new System.Drawing.Size(175, 4);
            ListBoxFields.Name = "ListBoxFields";
            ListBoxFields.Size = new System.Drawing.Size(233, 238);
            ListBoxFields.TabIndex = 0;
            ListBoxFields.SelectedIndexChanged += ListBoxFields_SelectedIndexChanged;
            // 
            // groupBoxFormating
            // 
            groupBoxFormating.AutoSize = true;
            groupBoxFormating.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBoxFormating.Controls.Add(tableLayoutPanel3);
            groupBoxFormating.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxFormating.Location = new System.Drawing.Point(242, 3);
            groupBoxFormating.Name = "groupBoxFormating";
            groupBoxFormating.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            groupBoxFormating.Size = new System.Drawing.Size(239, 238);
            groupBoxFormating.TabIndex = 2;
            groupBoxFormating.TabStop = false;
            groupBoxFormating.Text = "Field settings";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.AutoSize = true;
            tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel3.Controls.Add(checkBoxHeadingWrap, 0, 0);
            tableLayoutPanel3.Controls.Add(labelHeading, 0, 1);
            tableLayoutPanel3.Controls.Add(TextBoxHeadingName, 1, 1);
            tableLayoutPanel3.Controls.Add(labelHeaderTextAlignment, 0, 2);
            tableLayoutPanel3.Controls.Add(ComboBoxAlignment, 1, 2);
            tableLayoutPanel3.Controls.Add(checkBoxWrapText, 0, 3);
            tableLayoutPanel3.Controls.Add(labelTextAlignment, 0, 4);
            tableLayoutPanel3.Controls.Add(ComboBoxTextAlignment, 1, 4);
            tableLayoutPanel3.Controls.Add(labelRound, 0, 5);
            tableLayoutPanel3.Controls.Add(ComboBoxRounding, 1, 5);
            tableLayoutPanel3.Controls.Add(checkBoxCalculateTotal, 0, 6);
            tableLayoutPanel3.Controls.Add(checkBoxHidden, 0, 7);
            tableLayoutPanel3.Location = new System.Drawing.Point(6, 19);
            tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 8;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel3.Size = new System.Drawing.Size(227, 199);
            tableLayoutPanel3.TabIndex = 21;
            // 
            // checkBoxHeadingWrap
            // 
            checkBoxHeadingWrap.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxHeadingWrap.AutoSize = true;
            tableLayoutPanel3.SetColumnSpan(checkBoxHeadingWrap, 2);
            checkBoxHeadingWrap.Location = new System.Drawing.Point(3, 3);
            checkBoxHeadingWrap.Name = "checkBoxHeadingWrap";
            checkBoxHeadingWrap.Size = new System.Drawing.Size(117, 17);
            checkBoxHeadingWrap.TabIndex = 8;
            checkBoxHeadingWrap.Text = "Wrap header name";
            checkBoxHeadingWrap.UseVisualStyleBackColor = true;
            checkBoxHeadingWrap.Click += CheckBoxHeadingWrapClick;
            // 
            // labelHeading
            // 
            labelHeading.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelHeading.AutoSize = true;
            labelHeading.Location = new System.Drawing.Point(3, 29);
            labelHeading.Name = "labelHeading";
            labelHeading.Size = new System.Drawing.Size(71, 13);
            labelHeading.TabIndex = 0;
            labelHeading.Text = "Header name";
            // 
            // TextBoxHeadingName
            // 
            TextBoxHeadingName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            TextBoxHeadingName.Location = new System.Drawing.Point(99, 26);
            TextBoxHeadingName.Name = "TextBoxHeadingName";
            TextBoxHeadingName.Size = new System.Drawing.Size(125, 20);
            TextBoxHeadingName.TabIndex = 5;
            TextBoxHeadingName.TextChanged += TextBoxHeadingName_TextChanged;
            // 
            // labelHeaderTextAlignment
            // 
            labelHeaderTextAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelHeaderTextAlignment.AutoSize = true;
            labelHeaderTextAlignment.Location = new System.Drawing.Point(3, 56);
            labelHeaderTextAlignment.Name = "labelHeaderTextAlignment";
            labelHeaderTextAlignment.Size = new System.Drawing.Size(90, 13);
            labelHeaderTextAlignment.TabIndex = 2;
            labelHeaderTextAlignment.Text = "Header alignment";
            // 
            // ComboBoxAlignment
            // 
            ComboBoxAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ComboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxAlignment.FormattingEnabled = true;
            ComboBoxAlignment.Location = new System.Drawing.Point(99, 52);
            ComboBoxAlignment.Name = "ComboBoxAlignment";
            ComboBoxAlignment.Size = new System.Drawing.Size(125, 21);
            ComboBoxAlignment.TabIndex = 7;
            ComboBoxAlignment.SelectedIndexChanged += ComboBoxAlignment_SelectedIndexChanged;
            // 
            // checkBoxWrapText
            // 
            checkBoxWrapText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxWrapText.AutoSize = true;
            tableLayoutPanel3.SetColumnSpan(checkBoxWrapText, 2);
            checkBoxWrapText.Location = new System.Drawing.Point(3, 79);
            checkBoxWrapText.Name = "checkBoxWrapText";
            checkBoxWrapText.Size = new System.Drawing.Size(72, 17);
            checkBoxWrapText.TabIndex = 13;
            checkBoxWrapText.Text = "Wrap text";
            checkBoxWrapText.UseVisualStyleBackColor = true;
            checkBoxWrapText.Click += CheckBoxWrapText_CheckedChanged;
            // 
            // labelTextAlignment
            // 
            labelTextAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelTextAlignment.AutoSize = true;
            labelTextAlignment.Location = new System.Drawing.Point(3, 106);
            labelTextAlignment.Name = "labelTextAlignment";
            labelTextAlignment.Size = new System.Drawing.Size(76, 13);
            labelTextAlignment.TabIndex = 9;
            labelTextAlignment.Text = "Text alignment";
            // 
            // ComboBoxTextAlignment
            // 
            ComboBoxTextAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ComboBoxTextAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxTextAlignment.FormattingEnabled = true;
            ComboBoxTextAlignment.Location = new System.Drawing.Point(99, 102);
            ComboBoxTextAlignment.Name = "ComboBoxTextAlignment";
            ComboBoxTextAlignment.Size = new System.Drawing.Size(125, 21);
            ComboBoxTextAlignment.TabIndex = 10;
            ComboBoxTextAlignment.SelectedIndexChanged += ComboBoxTextAlignment_SelectedIndexChanged;
            // 
            // labelRound
            // 
            labelRound.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelRound.AutoSize = true;
            labelRound.Location = new System.Drawing.Point(3, 133);
            labelRound.Name = "labelRound";
            labelRound.Size = new System.Drawing.Size(53, 13);
            labelRound.TabIndex = 11;
            labelRound.Text = "Rounding";
            // 
            // ComboBoxRounding
            // 
            ComboBoxRounding.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ComboBoxRounding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxRounding.FormattingEnabled = true;
            ComboBoxRounding.Location = new System.Drawing.Point(99, 129);
            ComboBoxRounding.Name = "ComboBoxRounding";
            ComboBoxRounding.Size = new System.Drawing.Size(125, 21);
            ComboBoxRounding.TabIndex = 12;
            ComboBoxRounding.SelectedIndexChanged += ComboBoxRounding_SelectedIndexChanged;
            // 
            // checkBoxCalculateTotal
            // 
            checkBoxCalculateTotal.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxCalculateTotal.AutoSize = true;
            tableLayoutPanel3.SetColumnSpan(checkBoxCalculateTotal, 2);
            checkBoxCalculateTotal.Location = new System.Drawing.Point(3, 156);
            checkBoxCalculateTotal.Name = "checkBoxCalculateTotal";
            checkBoxCalculateTotal.Size = new System.Drawing.Size(97, 17);
            checkBoxCalculateTotal.TabIndex = 3;
            checkBoxCalculateTotal.Text = "Calculate Total";
            checkBoxCalculateTotal.UseVisualStyleBackColor = true;
            checkBoxCalculateTotal.CheckedChanged += CheckBoxCalculateTotal_CheckedChanged;
            // 
            // checkBoxHidden
            // 
            checkBoxHidden.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxHidden.AutoSize = true;
            tableLayoutPanel3.SetColumnSpan(checkBoxHidden, 2);
            checkBoxHidden.Location = new System.Drawing.Point(3, 179);
            checkBoxHidden.Name = "checkBoxHidden";
            checkBoxHidden.Size = new System.Drawing.Size(82, 17);
            checkBoxHidden.TabIndex = 4;
            checkBoxHidden.Text = "Hidden field";
            checkBoxHidden.UseVisualStyleBackColor = true;
            checkBoxHidden.CheckedChanged += CheckBoxHidden_CheckedChanged;
            // 
            // buttonOK
            // 
            buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonOK.AutoSize = true;
            buttonOK.Location = new System.Drawing.Point(3, 3);
            buttonOK.MinimumSize = new System.Drawing.Size(75, 23);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 9;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += ButtonDraw_Click;
            // 
            // ComboBoxHeaderType
            // 
            ComboBoxHeaderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxHeaderType.FormattingEnabled = true;
            ComboBoxHeaderType.Location = new System.Drawing.Point(105, 3);
            ComboBoxHeaderType.MinimumSize = new System.Drawing.Size(368, 0);
            ComboBoxHeaderType.Name = "ComboBoxHeaderType";
            ComboBoxHeaderType.Size = new System.Drawing.Size(368, 21);
            ComboBoxHeaderType.TabIndex = 10;
            ComboBoxHeaderType.SelectedIndexChanged += ComboBoxHeaderType_SelectedIndexChanged;
            // 
            // ComboBoxTextType
            // 
            ComboBoxTextType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxTextType.FormattingEnabled = true;
            ComboBoxTextType.Location = new System.Drawing.Point(105, 30);
            ComboBoxTextType.MinimumSize = new System.Drawing.Size(368, 0);
            ComboBoxTextType.Name = "ComboBoxTextType";
            ComboBoxTextType.Size = new System.Drawing.Size(368, 21);
            ComboBoxTextType.TabIndex = 11;
            ComboBoxTextType.SelectedIndexChanged += ComboBoxTextType_SelectedIndexChanged;
            // 
            // labelTextType
            // 
            labelTextType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelTextType.AutoSize = true;
            labelTextType.Location = new System.Drawing.Point(3, 34);
            labelTextType.Name = "labelTextType";
            labelTextType.Size = new System.Drawing.Size(73, 13);
            labelTextType.TabIndex = 12;
            labelTextType.Text = "Data text type";
            // 
            // labelHeaderTextType
            // 
            labelHeaderTextType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelHeaderTextType.AutoSize = true;
            labelHeaderTextType.Location = new System.Drawing.Point(3, 7);
            labelHeaderTextType.Name = "labelHeaderTextType";
            labelHeaderTextType.Size = new System.Drawing.Size(85, 13);
            labelHeaderTextType.TabIndex = 13;
            labelHeaderTextType.Text = "Header text type";
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            buttonCancel.AutoSize = true;
            buttonCancel.Location = new System.Drawing.Point(84, 3);
            buttonCancel.MinimumSize = new System.Drawing.Size(75, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 14;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += ButtonCancel_Click;
            // 
            // groupBoxTableAppearanceSettings
            // 
            groupBoxTableAppearanceSettings.AutoSize = true;
            groupBoxTableAppearanceSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBoxTableAppearanceSettings.Controls.Add(tableLayoutPanel4);
            groupBoxTableAppearanceSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxTableAppearanceSettings.Location = new System.Drawing.Point(3, 401);
            groupBoxTableAppearanceSettings.MinimumSize = new System.Drawing.Size(374, 0);
            groupBoxTableAppearanceSettings.Name = "groupBoxTableAppearanceSettings";
            groupBoxTableAppearanceSettings.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            groupBoxTableAppearanceSettings.Size = new System.Drawing.Size(490, 136);
            groupBoxTableAppearanceSettings.TabIndex = 15;
            groupBoxTableAppearanceSettings.TabStop = false;
            groupBoxTableAppearanceSettings.Text = "Table appearance settings";
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.AutoSize = true;
            tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel4.Controls.Add(TextBoxRowHeightFactor, 1, 3);
            tableLayoutPanel4.Controls.Add(labelHeaderTextType, 0, 0);
            tableLayoutPanel4.Controls.Add(labelRowHeightFactor, 0, 3);
            tableLayoutPanel4.Controls.Add(ComboBoxHeaderType, 1, 0);
            tableLayoutPanel4.Controls.Add(ComboBoxFooterType, 1, 2);
            tableLayoutPanel4.Controls.Add(labelTextType, 0, 1);
            tableLayoutPanel4.Controls.Add(labelFooterType, 0, 2);
            tableLayoutPanel4.Controls.Add(ComboBoxTextType, 1, 1);
            tableLayoutPanel4.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 4;
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel4.Size = new System.Drawing.Size(476, 107);
            tableLayoutPanel4.TabIndex = 21;
            // 
            // TextBoxRowHeightFactor
            // 
            TextBoxRowHeightFactor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            TextBoxRowHeightFactor.Location = new System.Drawing.Point(105, 84);
            TextBoxRowHeightFactor.MaximumSize = new System.Drawing.Size(50, 20);
            TextBoxRowHeightFactor.MinimumSize = new System.Drawing.Size(50, 20);
            TextBoxRowHeightFactor.Name = "TextBoxRowHeightFactor";
            TextBoxRowHeightFactor.Size = new System.Drawing.Size(50, 20);
            TextBoxRowHeightFactor.TabIndex = 19;
            TextBoxRowHeightFactor.TextChanged += TextBoxRowHeightFactor_TextChanged;
            // 
            // labelRowHeightFactor
            // 
            labelRowHeightFactor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelRowHeightFactor.AutoSize = true;
            labelRowHeightFactor.Location = new System.Drawing.Point(3, 87);
            labelRowHeightFactor.Name = "labelRowHeightFactor";
            labelRowHeightFactor.Size = new System.Drawing.Size(96, 13);
            labelRowHeightFactor.TabIndex = 16;
            labelRowHeightFactor.Text = "Row Height Factor";
            // 
            // ComboBoxFooterType
            // 
            ComboBoxFooterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxFooterType.FormattingEnabled = true;
            ComboBoxFooterType.Location = new System.Drawing.Point(105, 57);
            ComboBoxFooterType.MinimumSize = new System.Drawing.Size(368, 0);
            ComboBoxFooterType.Name = "ComboBoxFooterType";
            ComboBoxFooterType.Size = new System.Drawing.Size(368, 21);
            ComboBoxFooterType.TabIndex = 14;
            ComboBoxFooterType.SelectedIndexChanged += ComboBoxFooterType_SelectedIndexChanged;
            // 
            // labelFooterType
            // 
            labelFooterType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelFooterType.AutoSize = true;
            labelFooterType.Location = new System.Drawing.Point(3, 61);
            labelFooterType.Name = "labelFooterType";
            labelFooterType.Size = new System.Drawing.Size(80, 13);
            labelFooterType.TabIndex = 15;
            labelFooterType.Text = "Footer text type";
            // 
            // labelDrafting
            // 
            labelDrafting.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelDrafting.AutoSize = true;
            labelDrafting.Location = new System.Drawing.Point(3, 29);
            labelDrafting.Name = "labelDrafting";
            labelDrafting.Size = new System.Drawing.Size(101, 13);
            labelDrafting.TabIndex = 16;
            labelDrafting.Text = "Drafting view name:";
            // 
            // radioButtonCreate
            // 
            radioButtonCreate.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(radioButtonCreate, 2);
            radioButtonCreate.Location = new System.Drawing.Point(3, 3);
            radioButtonCreate.Name = "radioButtonCreate";
            radioButtonCreate.Size = new System.Drawing.Size(282, 17);
            radioButtonCreate.TabIndex = 0;
            radioButtonCreate.TabStop = true;
            radioButtonCreate.Text = "Create table in the new drafting view with default scale";
            radioButtonCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            radioButtonCreate.UseVisualStyleBackColor = true;
            radioButtonCreate.CheckedChanged += RadioButtonCreate_CheckedChanged;
            // 
            // TextBoxDraftingName
            // 
            TextBoxDraftingName.Dock = System.Windows.Forms.DockStyle.Fill;
            TextBoxDraftingName.Location = new System.Drawing.Point(110, 26);
            TextBoxDraftingName.MinimumSize = new System.Drawing.Size(175, 4);
            TextBoxDraftingName.Name = "TextBoxDraftingName";
            TextBoxDraftingName.Size = new System.Drawing.Size(371, 20);
            TextBoxDraftingName.TabIndex = 17;
            // 
            // radioButtonUpdate
            // 
            radioButtonUpdate.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(radioButtonUpdate, 2);
            radioButtonUpdate.Location = new System.Drawing.Point(3, 57);
            radioButtonUpdate.Name = "radioButtonUpdate";
            radioButtonUpdate.Size = new System.Drawing.Size(203, 17);
            radioButtonUpdate.TabIndex = 1;
            radioButtonUpdate.TabStop = true;
            radioButtonUpdate.Text = "Update table in selected drafting view";
            radioButtonUpdate.UseVisualStyleBackColor = true;
            radioButtonUpdate.CheckedChanged += RadioButtonUpdate_CheckedChanged;
            // 
            // ComboBoxDraftingViews
            // 
            ComboBoxDraftingViews.Dock = System.Windows.Forms.DockStyle.Fill;
            ComboBoxDraftingViews.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ComboBoxDraftingViews.FormattingEnabled = true;
            ComboBoxDraftingViews.Location = new System.Drawing.Point(110, 80);
            ComboBoxDraftingViews.MinimumSize = new System.Drawing.Size(200, 0);
            ComboBoxDraftingViews.Name = "ComboBoxDraftingViews";
            ComboBoxDraftingViews.Size = new System.Drawing.Size(371, 21);
            ComboBoxDraftingViews.TabIndex = 11;
            ComboBoxDraftingViews.SelectedIndexChanged += ComboBoxDraftingViews_SelectedIndexChanged;
            // 
            // labelSelectDraftingView
            // 
            labelSelectDraftingView.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelSelectDraftingView.AutoSize = true;
            labelSelectDraftingView.Location = new System.Drawing.Point(3, 84);
            labelSelectDraftingView.Name = "labelSelectDraftingView";
            labelSelectDraftingView.Size = new System.Drawing.Size(75, 13);
            labelSelectDraftingView.TabIndex = 18;
            labelSelectDraftingView.Text = "Drafting view :";
            // 
            // groupBoxTableCreationSettings
            // 
            groupBoxTableCreationSettings.AutoSize = true;
            groupBoxTableCreationSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBoxTableCreationSettings.Controls.Add(tableLayoutPanel1);
            groupBoxTableCreationSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxTableCreationSettings.Location = new System.Drawing.Point(3, 3);
            groupBoxTableCreationSettings.MinimumSize = new System.Drawing.Size(374, 0);
            groupBoxTableCreationSettings.Name = "groupBoxTableCreationSettings";
            groupBoxTableCreationSettings.Size = new System.Drawing.Size(490, 123);
            groupBoxTableCreationSettings.TabIndex = 18;
            groupBoxTableCreationSettings.TabStop = false;
            groupBoxTableCreationSettings.Text = "Table creation settings";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(labelSelectDraftingView, 0, 4);
            tableLayoutPanel1.Controls.Add(radioButtonCreate, 0, 0);
            tableLayoutPanel1.Controls.Add(labelDrafting, 0, 1);
            tableLayoutPanel1.Controls.Add(radioButtonUpdate, 0, 3);
            tableLayoutPanel1.Controls.Add(ComboBoxDraftingViews, 1, 4);
            tableLayoutPanel1.Controls.Add(TextBoxDraftingName, 1, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(484, 104);
            tableLayoutPanel1.TabIndex = 21;
            // 
            // groupBoxTableFieldsSettings
            // 
            groupBoxTableFieldsSettings.AutoSize = true;
            groupBoxTableFieldsSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBoxTableFieldsSettings.Controls.Add(tableLayoutPanel2);
            groupBoxTableFieldsSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxTableFieldsSettings.Location = new System.Drawing.Point(3, 132);
            groupBoxTableFieldsSettings.MinimumSize = new System.Drawing.Size(374, 0);
            groupBoxTableFieldsSettings.Name = "groupBoxTableFieldsSettings";
            groupBoxTableFieldsSettings.Size = new System.Drawing.Size(490, 263);
            groupBoxTableFieldsSettings.TabIndex = 19;
            groupBoxTableFieldsSettings.TabStop = false;
            groupBoxTableFieldsSettings.Text = "Table fields settings";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel2.Controls.Add(groupBoxFormating, 1, 0);
            tableLayoutPanel2.Controls.Add(ListBoxFields, 0, 0);
            tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.Size = new System.Drawing.Size(484, 244);
            tableLayoutPanel2.TabIndex = 21;
            // 
            // groupBoxTableDimensions
            // 
            groupBoxTableDimensions.AutoSize = true;
            groupBoxTableDimensions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            groupBoxTableDimensions.Controls.Add(tableLayoutPanel5);
            groupBoxTableDimensions.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxTableDimensions.Location = new System.Drawing.Point(3, 543);
            groupBoxTableDimensions.MinimumSize = new System.Drawing.Size(374, 0);
            groupBoxTableDimensions.Name = "groupBoxTableDimensions";
            groupBoxTableDimensions.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            groupBoxTableDimensions.Size = new System.Drawing.Size(490, 71);
            groupBoxTableDimensions.TabIndex = 20;
            groupBoxTableDimensions.TabStop = false;
            groupBoxTableDimensions.Text = "Table Dimensions";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.AutoSize = true;
            tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel5.ColumnCount = 8;
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel5.Controls.Add(LabelMaximumNumberOfRowsHeight, 7, 1);
            tableLayoutPanel5.Controls.Add(LabelWidthDimensionRows, 4, 1);
            tableLayoutPanel5.Controls.Add(labelRowsHeight, 6, 1);
            tableLayoutPanel5.Controls.Add(labelRowNumber, 0, 0);
            tableLayoutPanel5.Controls.Add(labelTableWidthSeparated, 3, 1);
            tableLayoutPanel5.Controls.Add(labelNumberOfRows, 1, 0);
            tableLayoutPanel5.Controls.Add(labelTableWidth, 3, 0);
            tableLayoutPanel5.Controls.Add(LabelWidthDimension, 4, 0);
            tableLayoutPanel5.Controls.Add(TextBoxMaximumNumberOfRows, 1, 1);
            tableLayoutPanel5.Controls.Add(checkBoxMaximumNumberOfRows, 0, 1);
            tableLayoutPanel5.Controls.Add(labelTableHeight, 6, 0);
            tableLayoutPanel5.Controls.Add(LabelHeightDimension, 7, 0);
            tableLayoutPanel5.Location = new System.Drawing.Point(6, 19);
            tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 2;
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel5.Size = new System.Drawing.Size(478, 39);
            tableLayoutPanel5.TabIndex = 21;
            // 
            // LabelMaximumNumberOfRowsHeight
            // 
            LabelMaximumNumberOfRowsHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            LabelMaximumNumberOfRowsHeight.AutoSize = true;
            LabelMaximumNumberOfRowsHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
            LabelMaximumNumberOfRowsHeight.Location = new System.Drawing.Point(433, 19);
            LabelMaximumNumberOfRowsHeight.Name = "LabelMaximumNumberOfRowsHeight";
            LabelMaximumNumberOfRowsHeight.Size = new System.Drawing.Size(42, 13);
            LabelMaximumNumberOfRowsHeight.TabIndex = 10;
            LabelMaximumNumberOfRowsHeight.Text = "height";
            // 
            // LabelWidthDimensionRows
            // 
            LabelWidthDimensionRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
            LabelWidthDimensionRows.AutoSize = true;
            LabelWidthDimensionRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
            LabelWidthDimensionRows.Location = new System.Drawing.Point(277, 19);
            LabelWidthDimensionRows.Name = "LabelWidthDimensionRows";
            LabelWidthDimensionRows.Size = new System.Drawing.Size(37, 13);
            LabelWidthDimensionRows.TabIndex = 12;
            LabelWidthDimensionRows.Text = "width";
            // 
            // labelRowsHeight
            // 
            labelRowsHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelRowsHeight.AutoSize = true;
            labelRowsHeight.Location = new System.Drawing.Point(380, 19);
            labelRowsHeight.Name = "labelRowsHeight";
            labelRowsHeight.Size = new System.Drawing.Size(47, 13);
            labelRowsHeight.TabIndex = 9;
            labelRowsHeight.Text = "Height =";
            // 
            // labelRowNumber
            // 
            labelRowNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelRowNumber.AutoSize = true;
            labelRowNumber.Location = new System.Drawing.Point(3, 0);
            labelRowNumber.Name = "labelRowNumber";
            labelRowNumber.Size = new System.Drawing.Size(114, 13);
            labelRowNumber.TabIndex = 4;
            labelRowNumber.Text = "Number of data rows =";
            // 
            // labelTableWidthSeparated
            // 
            labelTableWidthSeparated.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelTableWidthSeparated.AutoSize = true;
            labelTableWidthSeparated.Location = new System.Drawing.Point(227, 19);
            labelTableWidthSeparated.Name = "labelTableWidthSeparated";
            labelTableWidthSeparated.Size = new System.Drawing.Size(44, 13);
            labelTableWidthSeparated.TabIndex = 11;
            labelTableWidthSeparated.Text = "Width =";
            // 
            // labelNumberOfRows
            // 
            labelNumberOfRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelNumberOfRows.AutoSize = true;
            labelNumberOfRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
            labelNumberOfRows.Location = new System.Drawing.Point(123, 0);
            labelNumberOfRows.Name = "labelNumberOfRows";
            labelNumberOfRows.Size = new System.Drawing.Size(38, 13);
            labelNumberOfRows.TabIndex = 5;
            labelNumberOfRows.Text = "Rows";
            // 
            // labelTableWidth
            // 
            labelTableWidth.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelTableWidth.AutoSize = true;
            labelTableWidth.Location = new System.Drawing.Point(227, 0);
            labelTableWidth.Name = "labelTableWidth";
            labelTableWidth.Size = new System.Drawing.Size(44, 13);
            labelTableWidth.TabIndex = 0;
            labelTableWidth.Text = "Width =";
            // 
            // LabelWidthDimension
            // 
            LabelWidthDimension.Anchor = System.Windows.Forms.AnchorStyles.Left;
            LabelWidthDimension.AutoSize = true;
            LabelWidthDimension.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
            LabelWidthDimension.Location = new System.Drawing.Point(277, 0);
            LabelWidthDimension.Name = "LabelWidthDimension";
            LabelWidthDimension.Size = new System.Drawing.Size(37, 13);
            LabelWidthDimension.TabIndex = 2;
            LabelWidthDimension.Text = "width";
            // 
            // TextBoxMaximumNumberOfRows
            // 
            TextBoxMaximumNumberOfRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
            TextBoxMaximumNumberOfRows.Location = new System.Drawing.Point(123, 16);
            TextBoxMaximumNumberOfRows.Name = "TextBoxMaximumNumberOfRows";
            TextBoxMaximumNumberOfRows.Size = new System.Drawing.Size(38, 20);
            TextBoxMaximumNumberOfRows.TabIndex = 7;
            TextBoxMaximumNumberOfRows.TextChanged += TextBoxMaximumNumberOfRows_TextChanged;
            // 
            // checkBoxMaximumNumberOfRows
            // 
            checkBoxMaximumNumberOfRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
            checkBoxMaximumNumberOfRows.AutoSize = true;
            checkBoxMaximumNumberOfRows.Location = new System.Drawing.Point(3, 17);
            checkBoxMaximumNumberOfRows.Name = "checkBoxMaximumNumberOfRows";
            checkBoxMaximumNumberOfRows.Size = new System.Drawing.Size(108, 17);
            checkBoxMaximumNumberOfRows.TabIndex = 8;
            checkBoxMaximumNumberOfRows.Text = "Number per page";
            checkBoxMaximumNumberOfRows.UseVisualStyleBackColor = true;
            checkBoxMaximumNumberOfRows.CheckedChanged += CheckBoxMaximumNumberOfRows_CheckedChanged;
            // 
            // labelTableHeight
            // 
            labelTableHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            labelTableHeight.AutoSize = true;
            labelTableHeight.Location = new System.Drawing.Point(380, 0);
            labelTableHeight.Name = "labelTableHeight";
            labelTableHeight.Size = new System.Drawing.Size(47, 13);
            labelTableHeight.TabIndex = 1;
            labelTableHeight.Text = "Height =";
            // 
            // LabelHeightDimension
            // 
            LabelHeightDimension.Anchor = System.Windows.Forms.AnchorStyles.Left;
            LabelHeightDimension.AutoSize = true;
            LabelHeightDimension.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
            LabelHeightDimension.Location = new System.Drawing.Point(433, 0);
            LabelHeightDimension.Name = "LabelHeightDimension";
            LabelHeightDimension.Size = new System.Drawing.Size(42, 13);
            LabelHeightDimension.TabIndex = 3;
            LabelHeightDimension.Text = "height";
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanel6.AutoSize = true;
            tableLayoutPanel6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel6.Controls.Add(buttonOK, 0, 0);
            tableLayoutPanel6.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanel6.Location = new System.Drawing.Point(331, 620);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 1;
            tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel6.Size = new System.Drawing.Size(162, 29);
            tableLayoutPanel6.TabIndex = 21;
            // 
            // tableLayoutPanel7
            // 
            tableLayoutPanel7.AutoSize = true;
            tableLayoutPanel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel7.ColumnCount = 1;
            tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel7.Controls.Add(groupBoxTableCreationSettings, 0, 0);
            tableLayoutPanel7.Controls.Add(tableLayoutPanel6, 0, 4);
            tableLayoutPanel7.Controls.Add(groupBoxTableFieldsSettings, 0, 1);
            tableLayoutPanel7.Controls.Add(groupBoxTableDimensions, 0, 3);
            tableLayoutPanel7.Controls.Add(groupBoxTableAppearanceSettings, 0, 2);
            tableLayoutPanel7.Location = new System.Drawing.Point(12, 12);
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 5;
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel7.Size = new System.Drawing.Size(496, 652);
            tableLayoutPanel7.TabIndex = 22;
            // 
            // TableDataFormatForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ClientSize = new System.Drawing.Size(524, 670);
            Controls.Add(tableLayoutPanel7);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Location = new System.Drawing.Point(100, 100);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TableDataFormatForm";
            Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Creat Data Table";
            Load += TableDataFormatForm_Load;
            groupBoxFormating.ResumeLayout(false);
            groupBoxFormating.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            groupBoxTableAppearanceSettings.ResumeLayout(false);
            groupBoxTableAppearanceSettings.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            groupBoxTableCreationSettings.ResumeLayout(false);
            groupBoxTableCreationSettings.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            groupBoxTableFieldsSettings.ResumeLayout(false);
            groupBoxTableFieldsSettings.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupBoxTableDimensions.ResumeLayout(false);
            groupBoxTableDimensions.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            tableLayoutPanel7.ResumeLayout(false);
            tableLayoutPanel7.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        /// <summary>
        /// Item index equals the _formatingContent index; item 0 is the row-number field.
        /// </summary>
        private System.Windows.Forms.ListBox ListBoxFields;
        private System.Windows.Forms.GroupBox groupBoxFormating;
        private System.Windows.Forms.Label labelHeading;
        private System.Windows.Forms.TextBox TextBoxHeadingName;
        private System.Windows.Forms.CheckBox checkBoxCalculateTotal;
        private System.Windows.Forms.Label labelHeaderTextAlignment;
        private System.Windows.Forms.ComboBox ComboBoxAlignment;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ComboBox ComboBoxHeaderType;
        private System.Windows.Forms.ComboBox ComboBoxTextType;
        private System.Windows.Forms.Label labelTextType;
        private System.Windows.Forms.Label labelHeaderTextType;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxTableAppearanceSettings;
        private System.Windows.Forms.ComboBox ComboBoxFooterType;
        private System.Windows.Forms.Label labelFooterType;
        private System.Windows.Forms.ComboBox ComboBoxTextAlignment;
        private System.Windows.Forms.Label labelTextAlignment;
        private System.Windows.Forms.Label labelDrafting;
        private System.Windows.Forms.RadioButton radioButtonCreate;
        private System.Windows.Forms.TextBox TextBoxDraftingName;
        private System.Windows.Forms.RadioButton radioButtonUpdate;
        /// <summary>
        /// Lists updatable drafting views by name, in the order of _availableDraftingViews.
        /// </summary>
        private System.Windows.Forms.ComboBox ComboBoxDraftingViews;
        private System.Windows.Forms.Label labelSelectDraftingView;
        private System.Windows.Forms.GroupBox groupBoxTableCreationSettings;
        private System.Windows.Forms.GroupBox groupBoxTableFieldsSettings;
        private System.Windows.Forms.TextBox TextBoxRowHeightFactor;
        private System.Windows.Forms.Label labelRowHeightFactor;
        /// <summary>
        /// Items are the four rounding captions, and SelectedIndex is stored as roundingNumber.
        /// </summary>
        private System.Windows.Forms.ComboBox ComboBoxRounding;
        private System.Windows.Forms.Label labelRound;
        private System.Windows.Forms.GroupBox groupBoxTableDimensions;
        private System.Windows.Forms.Label labelTableHeight;
        private System.Windows.Forms.Label labelTableWidth;
        private System.Windows.Forms.Label labelNumberOfRows;
        private System.Windows.Forms.Label labelRowNumber;
        private System.Windows.Forms.Label LabelHeightDimension;
        private System.Windows.Forms.Label LabelWidthDimension;
        /// <summary>
        /// Per-page row count, read by TryGetRowsPerPage and parsed with Convert.ToInt32 in
        /// DrawTable.
        /// </summary>
        private System.Windows.Forms.TextBox TextBoxMaximumNumberOfRows;
        private System.Windows.Forms.CheckBox checkBoxMaximumNumberOfRows;
        private System.Windows.Forms.Label LabelMaximumNumberOfRowsHeight;
        private System.Windows.Forms.Label labelRowsHeight;
        private System.Windows.Forms.Label LabelWidthDimensionRows;
        private System.Windows.Forms.Label labelTableWidthSeparated;
        private System.Windows.Forms.CheckBox checkBoxWrapText;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.CheckBox checkBoxHidden;
        private System.Windows.Forms.CheckBox checkBoxHeadingWrap;
    }
}
