/*
 * Shows element types in a grid with a preview picture and inserts the selected family types into
 * the model by applying insert rules against elements chosen in a second, related browser.
 * InitControls places the management control and hooks the grid events. InitData creates the
 * FamilySymbolController and builds an empty table through Init, and SetData links the related
 * browser, hands its single category to the controller and hides the tools not used here.
 * SetRowData fills each symbol row with its hosting behavior and first matching rule, and
 * GenericButton_Click runs a RulesMain for each selected symbol, so the calls must come in that
 * order.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.UI;
    using LanmeNo.ElementExtentions;
    using LanmeNo.ElementUtils;
    using LanmeNo.MepUtils;
    using LanmeNo.ProgressBar;

    using LanmeNo.Revit.Extentions.Common.Controls;
    using LanmeNo.Utilities.Extensions;
    using System.Windows;
    using LanmeNo.CollectionExtensions;
    #region
    using LanmeNo.Revit.Extentions.Utilities;
    using LanmeNo.Revit.Extentions.InsertElements.ByCategory.Rules;
    #endregion

    public class ElementBrowser4Symbols : ElementBrowserModify2
    {
        public FamilySymbolController controler4FamilySymbol;
        FamilySymbolManagementControl familySymbolManagementControl1;
        /// <summary>
        /// Browser holding the elements the symbols are inserted against; SetData sets it and
        /// GenericButton_Click reads it, so the insert button needs SetData first.
        /// </summary>
        ElementBrowserModify2 _elementBrowser4RelatedElements;

        /// <summary>
        /// Puts the management control in cell (0,0) of the browser layout and subscribes the grid
        /// handlers. It must run before InitData, which calls Init on that control, and only once,
        /// as each call adds another control and another pair of handlers.
        /// </summary>
        public void InitControls()
        {
            this.familySymbolManagementControl1 = new FamilySymbolManagementControl();
            this.familySymbolManagementControl1.Location = new System.Drawing.Point(0, 0);
            this.familySymbolManagementControl1.Name = "familySymbolManagementControl1";
            this.familySymbolManagementControl1.Size = new System.Drawing.Size(104, 187);
            this.familySymbolManagementControl1.TabIndex = 0;
            this.bidBrowser.tableLayoutPanel1.Controls.Add(familySymbolManagementControl1, 0, 0);
            this.bidBrowser.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
            this.bidBrowser.dataGridView.DoubleClick += new System.EventHandler(this.dataGridView_DoubleClick);
        }
        /// <summary>
        /// Each selected symbol gets its own RulesMain built from the same related selection. A
        /// false result from InsertElements stops the loop, so with three symbols selected and the
        /// second failing, the third is never tried. Exceptions are caught and dropped, so a
        /// failure ends the click without a message.
        /// </summary>
        public override void GenericButton_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedRelatedElementsInfo = this._elementBrowser4RelatedElements.GetSelectedElementInfoCSList(true);
                // With no related elements selected nothing is inserted, and the symbol selection
                // is not even read.
                if ((selectedRelatedElementsInfo == null) || (selectedRelatedElementsInfo.Count <= 0))
                {
                    MessageBoxUtilities.ShowMessage("messageNoRelatedElements", MessageBoxIcon.Warning);
                    return;
                }
                var selected = this.GetSelectedElementInfoCSList();
                if ((selected != null) && (selected.Count > 0))
                {
                    foreach (var symbolInfo in selected)
                    {
                        var rulesMain = new RulesMain(symbolInfo, selectedRelatedElementsInfo);
                        if (rulesMain.InsertElements() == false) break;
                    }
                }
                else
                {
                    MessageBoxUtilities.ShowMessage("messageNoRules", MessageBoxIcon.Warning);
                }
            }
            catch (Exception)
            {

            }
        }
        void dataGridView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                DataGridView dgv = sender as DataGridView;
                if (dgv != null)
                {
                    var col = dgv.CurrentCell.OwningColumn.Name;
                    if (col == FamilySymbolController.InsertRule_ParameterName)
                    {
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Reads the ElementInfoCS from the hidden column of the current row and, when its element
        /// is an ElementType, draws an 88 by 88 preview into the picture box. Rows with other
        /// elements leave the previous picture in place, and a missing current cell throws inside
        /// the try and is ignored.
        /// </summary>
        void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                DataGridView dgv = sender as DataGridView;
                if (dgv != null)
                {
                    var dataRow1 = dgv.CurrentCell.OwningRow;
                    var ei = dataRow1.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                    var fs = ei.Element as ElementType;
                    if (fs != null)
                    {
                        var bmp = fs.GetPreviewImage(new System.Drawing.Size(88, 88));
                        this.familySymbolManagementControl1.pictureBoxPicture.Image = bmp;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resets the browser state and builds the grid: columns are loaded, the table is built,
        /// the browser is initialised, the first tree node is selected and the element manager is
        /// created once. It returns false only when the table builder returns null; other
        /// exceptions reach the caller.
        /// </summary>
        public override bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, HashSet<long> categoryIds, bool temp, ref string selectedCategory, bool useModlessBem = false)
        {
            {
                _selectedCategories = new List<Category>();
                _allElements = elements;
                _allDocuments = allDocuments;
                this.uiApp = uiApp;
                this.selectedElements = selectedElements;

                allParameters = new Dictionary<string, ParameterInfo>();
                hiddenColumns = new HashSet<string>();
                commonParameters = new Dictionary<string, ParameterInfo>(allParameters);
                groupingParameters = new Dictionary<string, ParameterInfo>();

                ElementsToDataTable4Symbols elementsToData2Table = new ElementsToDataTable4Symbols(false);
                if (Progress.IsShown == true) Progress.Hide();

                // A category is looked up only when exactly one id is given, by casting it to
                // BuiltInCategory; with null, as InitData passes, or with several ids, the
                // selected categories stay empty.
                if (categoryIds != null)
                {
                    if (categoryIds.Count == 1)
                    {
                        long catId = categoryIds.FirstOrDefault();
                        _selectedCategories.Add(uiApp.ActiveUIDocument.Document.Settings.Categories[(BuiltInCategory)catId]);
                    }
                }

                this.bidBrowser._controler = this.controler;
                bidBrowser.GetSelectedGroups();
                // When no saved column selection exists, defaults are created and saved at once,
                // so the next Init finds them through LoadSelectedParameters.
                SelectedParametersInfoList = LoadSelectedParameters();
                if (SelectedParametersInfoList != null)
                {
                    this.selectedParameters = new List<string>(SelectedParametersInfoList.Select(x => x.Name));
                }
                else
                {
                    SelectedParametersInfoList = DefaultColumnsInitialization(SelectedParametersInfoList);
                    SaveSelectedParameters(SelectedParametersInfoList);
                    this.selectedParameters = new List<string>(SelectedParametersInfoList.Select(x => x.Name));
                }

                AddSpecialColumns();

                // The builder is ElementsToDataTable4Symbols, so the table also gets the host type
                // and insert rule columns that SetRowData fills.
                _dataTable = elementsToData2Table.BuildTable(elements, hiddenColumns, ref allParameters,
                    ref commonParameters, allDocuments, false, true, ref groupingParameters);
                if (_dataTable == null) return (false);
                bidBrowser.Init(uiApp, _dataTable, this.selectedParameters, (BidBrowserControler)controler, elements, allDocuments);

                bidBrowser.AfterConfigure += new EventHandler(bidBrowser.FillMoreElementInfoIfNeeded);
                TreeViewEventArgs tArgs = new TreeViewEventArgs(bidBrowser.treeView.Nodes[0]);
                bidBrowser.treeView_AfterSelect(null, tArgs);

                // Built only once and kept across later Init calls; the manager finds each row's
                // ElementInfoCS through the hidden column name.
                if (_bem == null)
                {
                    if (useModlessBem == false)
                    {
                        _bem = new BidBrowserElementManagerModify2(bidBrowser, "ZALTEZAElementHid", uiApp, pnDynamicSection);
                    }
                    _bem.GenerateElementSelectionFunction();
                }
                return (true);
            }
        }
        /// <summary>
        /// Creates the controller and builds an empty grid for the active document. The grouping
        /// file uses the parameter file name with the grouping_ prefix, and Init then runs with no
        /// elements and no categories. InitControls must come first, as the first line uses the
        /// control it creates.
        /// </summary>
        public void InitData(UIApplication uiApp)
        {

            this.uiApp = uiApp;
            familySymbolManagementControl1.Init(uiApp, this);

            this.controler = new FamilySymbolController();
            this.controler4FamilySymbol = (FamilySymbolController)controler;

            string message = null;
            string selectedCategoriesName = "";
            // The controller ignores these arguments and returns its fixed file name, so nulls are
            // passed.
            string categoryXmlFileName = this.controler4FamilySymbol.GetCategorySelectedParameterXmlFile(null, null, ref selectedCategoriesName, ref message);
            this.controler4FamilySymbol.GetAgregattedGroups(categoryXmlFileName, false, this.controler4FamilySymbol, "grouping_");
            this.controler4FamilySymbol.Init("grouping_" + categoryXmlFileName, categoryXmlFileName);

            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter elementFilter;
            LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilterSelected elementFilterSelected;
            this.controler4FamilySymbol.GetFilter(out elementFilter, out elementFilterSelected);

            var test1 = categoryXmlFileName as string;
            this.Init(test1);

            this.bidBrowser.TreeAfterSelect -= new EventHandler(this.bidBrowser_TreeAfterSelect);

            var allDocuments = new List<Document>() { uiApp.ActiveUIDocument.Document };
            List<ElementInfoCS> elements = new List<ElementInfoCS>();
            HashSet<long> categoryIds = null;
            this.Init(uiApp, allDocuments, elements, this.selectedElements, categoryIds, true, ref selectedCategoriesName, false);

        }
        /// <summary>
        /// Links the related browser and reshapes the grid for insertion. When the related elements
        /// span exactly one category, it becomes the controller's RelatedCategory, which selects
        /// the rules in SetRowData. The tree, grouping panel, context menu and unused buttons are
        /// hidden, and the insert rule column is widened.
        /// </summary>
        public void SetData(ElementBrowserModify2 elementBrowser4RelatedElements)
        {
            try
            {
                var categories = elementBrowser4RelatedElements.GetAllElementsCategories();
                // Set only after the categories are read, so if that call throws, the related
                // browser stays unlinked.
                _elementBrowser4RelatedElements = elementBrowser4RelatedElements;
                if ((categories != null) && (categories.Count == 1))
                {
                    this.controler4FamilySymbol.RelatedCategory = categories.FirstOrDefault().Value;
                }

                pnDynamicSection123.Visible = false;
                this.bidBrowser.treeView.Visible = false;
                this.bidBrowser.tableLayoutPanelGrouping.Visible = false;
                this.bidBrowser.dataGridView.ContextMenuStrip = null;
                this.bidBrowser.buttonExport2Excel.Visible = false;
                this.bidBrowser.buttonImportFromExcel.Visible = false;
                this.bidBrowser.buttonDrawTable.Visible = false;
                this.bidBrowser.btGeneric1.Visible = false;
                // Throws if the insert rule column is missing; the exception is caught, and the
                // button label below then stays unchanged.
                this.bidBrowser.dataGridView.Columns[FamilySymbolController.InsertRule_ParameterName].Width = 350;
                this.bidBrowser.btGeneric.Text = Ac.Mui.Localization.GetString("buttonInsert2Model");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds a new row of this table, not yet added to it, from a source row. For a
        /// FamilySymbol it stores the hosting behavior, asks the controller for rules for
        /// RelatedCategory and that behavior, and takes the first one: with rules [A, B] the column
        /// shows A and A is stored as selected. A symbol with no rules, or any exception, gives
        /// null.
        /// </summary>
        public DataRow SetRowData(DataRow row)
        {
            try
            {
                var rowModel = _dataTable.NewRow();
                ElementInfoCS ei = row["ZALTEZAElementHid"] as ElementInfoCS;
                if (ei != null)
                {
                    var fs = ei.Element as FamilySymbol;

                    if (fs != null)
                    {
                        var familyHostingBehavior = HostUtils.GetFamilyHostingBehavior(fs);

                        ei.AddOrRefreshAdditionalProperty("FamilyHostingBehavior", familyHostingBehavior);
                        // Written into the source row; these values reach the new row through the
                        // copy loop below.
                        row[FamilySymbolController.HostType_ParameterName] = familyHostingBehavior.ToString();
                        controler4FamilySymbol.SetRulesConfiguration(ref ei, familyHostingBehavior);
                        var rulesList = ei.AdditionalProperties.GetValue(FamilySymbolController.ConfigurationRulesList_ParameterName)
                            as List<LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem>;
                        if ((rulesList != null) && (rulesList.Count > 0))
                        {
                            row[FamilySymbolController.InsertRule_ParameterName] = rulesList[0].RuleName;
                            ei.AddOrRefreshAdditionalProperty(FamilySymbolController.SelectedConfigurationRule_ParameterName, rulesList[0]);
                        }
                        else
                            return null;
                    }
                }
                // Copies by column name; a column the source row lacks throws and is skipped
                // alone, leaving that cell at its default.
                foreach (DataColumn dc in this._dataTable.Columns)
                {
                    try
                    {
                        rowModel[dc.ColumnName] = row[dc.ColumnName];
                    }
                    catch { }
                }
                return (rowModel);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Narrows the rows to those whose ElementInfoCS is in the set picked from the current grid
        /// view; with no such set the rows are left as they are, and filter errors are ignored.
        /// </summary>
        protected override void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            if ((this.selectedElementsFromCurrentGridView != null) && (this.selectedElementsFromCurrentGridView.Count > 0))
            {
                try
                {
                    this.bidBrowser.FilterRows((a) =>
                     {
                         return (this.selectedElementsFromCurrentGridView.Contains((ElementInfoCS)((DataRow)a)["ZALTEZAElementHid"]));
                     });
                }
                catch { }
            }
        }
    }
}
