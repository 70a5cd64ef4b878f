/*
 * Drives the element-insertion dialog. It loads the project's family types and model group types
 * into one table and shows them as a category / family / type tree that is built on demand. Chosen
 * rows move into a selected-components grid, where each row gets a placement rule and a rule
 * parameter set. Selecting a tree node sets a row filter on the available table, and Add1 moves
 * whatever that filter shows; Remove, Refresh and insertion move rows back. Parameter edits are
 * saved per rule through RulesConfigurationChanges and take precedence over the rule configuration
 * when a set is built. Init or New_130202 must run first, then ReadInsertFamiliesSymbols, before
 * any tree, add or insert call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic.CompilerServices;

using LanmeNo;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.BIDGUI.Forms;
using LanmeNo.Revit.Extentions.BIDGUI.UserControls;
using LanmeNo.Revit.Extentions.Common.StorageClasses;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Common.Excecutors;
using AppDomainBasedStatic = LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// Extends the shared InsertElementsControler with the dialog's data tables and handlers. The
    /// base class supplies members used here, such as tvComponents, dgElements, dtElements,
    /// RulesSelection, CloseForm, SelectedFamilySymbolsData, SetButtonsEnabled, SetControls1 and
    /// GetConnect2CategoryData.
    /// </summary>
    public partial class InsertElementsControler : LanmeNo.Revit.Extentions.InsertElements.InsertElements.InsertElementsControler
    {
        /// <summary>
        /// When true, ReadInsertFamiliesSymbols and RefreshNodes expand the whole tree and select
        /// the first child node of the first category without a user click.
        /// </summary>
        public bool ExpandAllNodes = false;
        internal bool AdjustView = false;
        /// <summary>
        /// Name given to the transaction that Insert2Model_new starts when the dialog is not modal.
        /// </summary>
        internal string TransactionGroupName = "Insert Elements";
        /// <summary>
        /// Rule definitions loaded by InitRulesConfiguration; Configure reloads them so rule
        /// lookups see edits made in the configuration form.
        /// </summary>
        internal RulesConfiguration _rulesConfiguration;
        /// <summary>
        /// When true, Insert2Model_new keeps the selected rows after inserting instead of moving
        /// them back to the available table.
        /// </summary>
        internal bool LeaveSelectedComponents;
        
        private InsertElementsControl _mainControl;
        /// <summary>
        /// Set to Configuration by Add1, after which both tables hold rule ids as Guid values.
        /// </summary>
        private InsertType _insertType = InsertType.Undefined;
        /// <summary>
        /// Every family type and group type of the project, one row each. Its DefaultView row
        /// filter decides which rows Add1 moves, and the filter "1=2" keeps that view empty.
        /// </summary>
        private DataTable _availableComponents;
        /// <summary>
        /// Distinct CategoryName, CategoryId, Family and Type rows taken from _availableComponents;
        /// the tree uses column index 2 for the family level and 3 for the type level.
        /// </summary>
        private DataTable _availableComponentsGroupingFields;
        /// <summary>
        /// Rows chosen for insertion and bound to the selected-components grid; created as a
        /// column-only clone of _availableComponents plus the rule columns.
        /// </summary>
        private DataTable _selectedComponents;
        /// <summary>
        /// Categories (Id, Name) that become the root nodes of the tree, sorted by name and limited
        /// to categories with at least one available component.
        /// </summary>
        private DataTable _components;
        private UIApplication _uiApp;
        private ElementInserRules _inserRules;
        private Category _category;
        /// <summary>
        /// Receives the preview image of the first component under the selected tree node.
        /// </summary>
        private System.Windows.Forms.PictureBox _pictureBox;
        private string _formProgressTitle;
        /// <summary>
        /// Result of the last insertion; its item count is shown in lbInsertedElements.
        /// </summary>
        LanmeNo.ElementExtentions.StorageClasses.InsertedElementData _insertedElementSet;
        /// <summary>
        /// Parameter control whose grid edits are saved per rule when the grid validates.
        /// </summary>
        private UserControlRuleParameters _ruleParametersData;
        /// <summary>
        /// Saved per-rule parameter edits; InitParameterSet prefers them over the rule
        /// configuration when a rule item is given.
        /// </summary>
        private RulesConfigurationChanges _configurationChanges;
        internal InsertType ControlerInsertType
        {
            get { return _insertType; }
        }

        public Category Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Binds the controller to the dialog's controls and loads the rule configuration; the body
        /// matches Init. _uiApp must be set before InitRulesConfiguration reads it. dgElements must
        /// be bound to a DataTable, or to nothing, because its DataSource is cast to one.
        /// SetControls subscribes the event handlers, so every call adds them again.
        /// </summary>
        public void New_130202(UIApplication uiApp, ref InsertElementsControl mainControl, ref Button btRemovePlus,
            ref Category category, ref Label lbInsertedElements, ref Label labelElementsInserted,
            ref DataGridView dgElements, ref System.Windows.Forms.PictureBox pictureBox, string libraryLocation)
        {
            _mainControl = mainControl;
            _uiApp = uiApp;
            _category = category;
            _pictureBox = pictureBox;
            InitRulesConfiguration(libraryLocation);
            tvComponents = _mainControl.tvComponents;
            _dataGridViewSelectedComponents = _mainControl.dataGridViewSelectedComponents;
            _dataGridViewRules = _mainControl.dataGridViewRules;
            _ruleParametersData = _mainControl.userControlRuleParametersData;
            _dataGridViewParameters = _mainControl.userControlRuleParametersData.dgData;
            this.btRemovePlus = btRemovePlus;
            _formProgressTitle = _formProgressTitle;
            this.lbInsertedElements = lbInsertedElements;
            this.labelElementsInserted = labelElementsInserted;
            this.dgElements = dgElements;
            // dtElements is the elements grid's table; Add1 reads its first row as the element
            // that hosts new family instances.
            dtElements = (DataTable)dgElements.DataSource;
            // Saved parameter changes are read here and read again after every save in the
            // parameter grid's Validating handler.
            _configurationChanges = RulesConfigurationChanges.Deserialize();
            SetControls();
            Rules_HeaderText = Ac.Mui.Localization.GetString("labelRules");
        }

        /// <summary>
        /// Internal counterpart of New_130202 with the same binding steps in the same order; each
        /// call also subscribes the grid handlers again.
        /// </summary>
        internal void Init(UIApplication uiApp, ref InsertElementsControl mainControl, ref Button btRemovePlus, ref Category category, ref Label lbInsertedElements, ref Label labelElementsInserted, ref DataGridView dgElements, ref System.Windows.Forms.PictureBox pictureBox, string libraryLocation)
        {
            _mainControl = mainControl;
            _uiApp = uiApp;
            _category = category;
            _pictureBox = pictureBox;
            InitRulesConfiguration(libraryLocation);
            tvComponents = _mainControl.tvComponents;
            _dataGridViewSelectedComponents = _mainControl.dataGridViewSelectedComponents;
            _dataGridViewRules = _mainControl.dataGridViewRules;
            _ruleParametersData = _mainControl.userControlRuleParametersData;
            _dataGridViewParameters = _mainControl.userControlRuleParametersData.dgData;
            this.btRemovePlus = btRemovePlus;
            _formProgressTitle = _formProgressTitle;
            this.lbInsertedElements = lbInsertedElements;
            this.labelElementsInserted = labelElementsInserted;
            this.dgElements = dgElements;
            dtElements = (DataTable)dgElements.DataSource;
            _configurationChanges = RulesConfigurationChanges.Deserialize();
            SetControls();
            Rules_HeaderText = Ac.Mui.Localization.GetString("labelRules");
        }

        /// <summary>
        /// Loads the rules configuration for the given library location from the current
        /// application; it runs on binding and again after Configure.
        /// </summary>
        internal void InitRulesConfiguration(string libraryLocation)
        {
            _rulesConfiguration = RulesConfiguration.init(_uiApp, libraryLocation, null);
        }

        /// <summary>
        /// Rebuilds the root level of the tree from _components in its sorted name order. Each root
        /// gets a Filter command such as "CategoryId=7" and a GetChildFields command holding 2, the
        /// Family column of _availableComponentsGroupingFields, so the first expansion lists
        /// families. The "*****" child is a placeholder that makes the node expandable until
        /// BeforeExpand replaces it.
        /// </summary>
        public void RefreshNodes()
        {
            tvComponents.Nodes.Clear();
            DataView dv = _components.DefaultView;
            foreach (DataRowView drv in dv)
            {
                TreeNode treeNode = tvComponents.Nodes.Add(Conversions.ToString(drv.Row["Name"]));
                // The filter and the field index are kept in object variables because
                // TreeViewNodeCommands and AddCommand take them by reference.
                object filter = $"CategoryId={drv.Row["Id"].ToString()}";
                TreeViewNodeCommands tvnc = new TreeViewNodeCommands(TreeViewNodeCommandType.Filter, ref filter);
                object childFieldIndex = 2;
                tvnc.AddCommand(TreeViewNodeCommandType.GetChildFields, ref childFieldIndex);
                treeNode.Tag = tvnc;
                treeNode.Nodes.Add("*****");
            }

            // Failures while expanding or selecting are swallowed, so the tree is still shown.
            try
            {
                if (ExpandAllNodes)
                {
                    tvComponents.ExpandAll();
                    if(tvComponents.Nodes.Count>0 && tvComponents.Nodes[0].Nodes.Count > 0)
                    {
                        tvComponents.SelectedNode = tvComponents.Nodes[0].Nodes[0];
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Loads the components and categories, builds the tree and prepares the
        /// selected-components grid; call it once after binding. Group types are added as extra
        /// rows under one shared category id. Categories without any component are dropped, and the
        /// grid's Rule column is replaced by a combo box column.
        /// </summary>
        public void ReadInsertFamiliesSymbols()
        {
            // Model group types use the model groups built-in category id and shared family and
            // category captions, so they form their own branch of the tree.
            int id = (int)BuiltInCategory.OST_IOSModelGroups;
            string s = Ac.Mui.Localization.GetString("labelGroups");
            string bclName = Ac.Mui.Localization.GetString("labelModel");
            _availableComponents = MyBid.GetFamilies(_uiApp, SelectedFamilySymbolsData);

            // Get groups
            HashSet<Element> groupTypes = new HashSet<Element>();
            // Group types are collected only when no family symbol selection restricts the list;
            // otherwise groupTypes stays empty and no group rows are added.
            if (SelectedFamilySymbolsData == null)
                groupTypes = CollectorUtils.GetElementsByTypeAndCategory(_uiApp.ActiveUIDocument.Document, typeof(Autodesk.Revit.DB.GroupType), BuiltInCategory.OST_IOSModelGroups);
            foreach(GroupType groupType in groupTypes)
            {
                DataRow row = _availableComponents.NewRow();
                row["Id"] = groupType.Id.IntOrLong();
                row["Family"] = bclName;
                row["Type"] = groupType.Name;
                row["CategoryId"] = id;
                row["CategoryName"] = s;
                _availableComponents.Rows.Add(row);
            }

            // Without a restriction every insertable category is loaded. With one, the category of
            // each restricting item is looked up in the document's categories and added once, and
            // items whose lookup throws are skipped.
            if (SelectedFamilySymbolsData == null)
            {
                _components = MyCategories.GetCategories4ElementInsert(_uiApp.ActiveUIDocument.Document, false, false);
            }
            else
            {
                _components = MyCategories.GetCategories4ElementInsert(_uiApp.ActiveUIDocument.Document, false, true);
                Categories categories = _uiApp.ActiveUIDocument.Document.Settings.Categories;
                foreach (FamilySymbolsDataItem item in SelectedFamilySymbolsData.Items)
                {
                    try
                    {
                        Category c = categories[item.Category];
                        if (_components.Select("Id=" + c.Id.IntOrLong()).Length == 0)
                            _components.Rows.Add(new object[] {c.Id.IntOrLong(), c.Name});
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e1 = ex;
                        ProjectData.ClearProjectError();
                    }
                }
            }
            // The groups category is always added so group rows have a root node; the pruning
            // below removes it again when no group rows exist.
            _components.Rows.Add(new object[]{id, s});

            // Any category row whose Id equals -2005301 is deleted before the empty categories are
            // pruned.
            DataView dv = new DataView(_components, string.Concat("Id=", "-2005301"), "", DataViewRowState.CurrentRows);
            foreach (DataRowView dataRowView in dv)
            {
                dataRowView.Delete();
            }
            // Committing here makes every row Unchanged. The Delete calls in the next loop then
            // only mark rows instead of removing them while Rows is enumerated, and the
            // AcceptChanges after the loop removes them.
            _components.AcceptChanges();
            _components.DefaultView.Sort = "Name";

            // Reuses the available table's default view as a probe: a category keeps its row only
            // if the filter "CategoryId=<id>" matches at least one component.
            DataView dv2 = _availableComponents.DefaultView;
            foreach (DataRow row in _components.Rows)
            {
                dv2.RowFilter = "CategoryId=" + row["Id"];
                if (dv2.Count == 0)
                    row.Delete();
            }
            _components.AcceptChanges();


            // Sorting before the distinct copy keeps the grouping table in category, family and
            // type order, which is the order of the children in the tree.
            DataView dv3 = new DataView(_availableComponents, "", "CategoryName, Family, Type", DataViewRowState.CurrentRows);
            _availableComponentsGroupingFields = dv3.ToTable(true, new[] {"CategoryName", "CategoryId", "Family","Type"});

            this.RefreshNodes();
            // An always-false filter leaves the available view empty until a tree leaf is
            // selected, so Add1 has nothing to move.
            _availableComponents.DefaultView.RowFilter = "1=2";
            // Clone copies only the columns, so the selected table starts empty with the same
            // schema as the available one.
            _selectedComponents = _availableComponents.Clone();
            _selectedComponents.TableName = "SelectedComponets";
            _inserRules = ElementInserRules.init(_uiApp, this);
            // This rule list feeds the column-wide combo box; Add1 later gives each new cell its
            // own list.
            DataTable insertingRules = _inserRules.GetElementInserRulesTypes();
            // The int Rule column is bound to the grid. Its generated text column is then replaced
            // by a combo box column that is bound to the same field through DataPropertyName and
            // shows rule names for rule ids.
            _selectedComponents.Columns.Add("Rule", typeof(int));
            _dataGridViewSelectedComponents.DataSource = _selectedComponents;
            _dataGridViewSelectedComponents.Columns.Remove("Rule");
            DataGridViewComboBoxColumn c1 = new DataGridViewComboBoxColumn();
            c1.Name = "Rule";
            c1.HeaderText = "Rule";
            c1.DataPropertyName = "Rule";
            c1.DataSource = insertingRules;
            c1.DisplayMember = "Name";
            c1.ValueMember = "Id";
            _dataGridViewSelectedComponents.Columns.Add(c1);
            // Rule, RuleParameters and RuleParametersObject are added to both tables, so rows
            // moving between them find the same columns on either side.
            _selectedComponents.Columns.Add("RuleParameters");
            _selectedComponents.Columns.Add("RuleParametersObject", typeof(RuleParameterSet));
            _availableComponents.Columns.Add("Rule", typeof(int));
            _availableComponents.Columns.Add("RuleParameters");
            _availableComponents.Columns.Add("RuleParametersObject", typeof(RuleParameterSet));
            // Ids, category fields, the rule column and both parameter columns are hidden from the
            // user.
            _dataGridViewSelectedComponents.Columns["Id"].Visible = false;
            _dataGridViewSelectedComponents.Columns["CategoryId"].Visible = false;
            _dataGridViewSelectedComponents.Columns["CategoryName"].Visible = false;
            _dataGridViewSelectedComponents.Columns["RuleParametersObject"].Visible = false;
            _dataGridViewSelectedComponents.Columns["Rule"].Visible = false;
            _dataGridViewSelectedComponents.Columns["RuleParameters"].Visible = false;
            // The grid stays editable, but every column is made read-only and unsortable and then
            // Rule alone is reopened, so the rule is the only value a user changes. With sorting
            // off, the last grid row stays the last table row, which Add1 relies on.
            _dataGridViewSelectedComponents.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _dataGridViewSelectedComponents.ReadOnly = false;
            foreach (DataGridViewColumn dataGridViewColumn in _dataGridViewSelectedComponents.Columns)
            {
                dataGridViewColumn.ReadOnly = true;
                dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            _dataGridViewSelectedComponents.Columns["Rule"].ReadOnly = false;
            _dataGridViewSelectedComponents.Columns["Rule"].Width = 400;
            _dataGridViewSelectedComponents.Columns["RuleParameters"].Width = 200;
            // Columns are looked up by name. If TypeMark or HostType is absent, the lookup yields
            // null, the assignment throws, and the headers after it keep their current text.
            try
            {
                _dataGridViewSelectedComponents.Columns["Family"].HeaderText =
                    Ac.Mui.Localization.GetString("globalCaptionFamily");
                _dataGridViewSelectedComponents.Columns["Type"].HeaderText =
                    Ac.Mui.Localization.GetString("globalCaptionType");
                _dataGridViewSelectedComponents.Columns["TypeMark"].HeaderText =
                    Ac.Mui.Localization.GetString("globalCaptionTypeMark");
                _dataGridViewSelectedComponents.Columns["HostType"].HeaderText =
                    Ac.Mui.Localization.GetString("globalCaptionHostType");
                _dataGridViewSelectedComponents.Columns["Rule"].HeaderText = 
                    Ac.Mui.Localization.GetString("labelRules");
                _dataGridViewSelectedComponents.Columns["RuleParameters"].HeaderText =
                    Ac.Mui.Localization.GetString("labelRuleParameters");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                ProjectData.ClearProjectError();
            }

            try
            {
                // Opens the first category and each of its family nodes, running AfterSelect on
                // every family so its preview is loaded, then expands everything and selects the
                // first family.
                if (ExpandAllNodes)
                {
                    TreeNode firstNode = tvComponents.Nodes[0];
                    BeforeExpand(ref firstNode);
                    tvComponents.Nodes[0] = firstNode;
                    foreach (object node in tvComponents.Nodes[0].Nodes)
                    {
                        TreeNode tn = (TreeNode)node;
                        BeforeExpand(ref tn);
                        AfterSelect(tn);
                    }

                    tvComponents.ExpandAll();
                    if (tvComponents.Nodes.Count > 0 && tvComponents.Nodes[0].Nodes.Count > 0)
                    {
                        tvComponents.SelectedNode = tvComponents.Nodes[0].Nodes[0];
                        AfterSelect(tvComponents.Nodes[0].Nodes[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e2 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Builds a node's children the first time it expands. It keeps the grouping rows that
        /// match the node's Filter and adds one child per distinct value of the column named by
        /// GetChildFields. Each child's filter is the parent filter joined by AND with its own
        /// value; for example, "CategoryId=7" plus a Family value gives that family's filter.
        /// Children above the last column get the next GetChildFields index and a placeholder, and
        /// children on the last column get ShowChildFieldsData. Nodes without commands are left as
        /// they are.
        /// </summary>
        public void BeforeExpand(ref TreeNode oTreeNode)
        {
            TreeViewNodeCommands tvnc;
            if (oTreeNode.Tag != null && oTreeNode.Tag is TreeViewNodeCommands)
            {
                tvnc = ((TreeViewNodeCommands)oTreeNode.Tag);
                if (tvnc.Commands != null)
                {
                    string parentFilter = "";
                    TreeViewNodeCommand tvc = tvnc.GetCommand(TreeViewNodeCommandType.Filter);
                    if (tvc != null)
                        parentFilter = Conversions.ToString(tvc.Value);
                    TreeViewNodeCommand childFields = tvnc.GetCommand(TreeViewNodeCommandType.GetChildFields);
                    //If the Tag property of current node has GetChildFields then we replace current node childs
                    if (childFields != null)
                    {
                        // we filter _availableComponentsGroupingFields data by parentFilter
                        DataView dv = new DataView(_availableComponentsGroupingFields, parentFilter, "", DataViewRowState.CurrentRows);
                        // Drops the "*****" placeholder, or any earlier children, before the real
                        // children are added.
                        oTreeNode.Nodes.Clear();
                        // we get distinct column name by column field
                        // i read the column field in the Value property of the command
                        int fieldIndex = Conversions.ToInteger(childFields.Value);
                        string fieldName = _availableComponentsGroupingFields.Columns[fieldIndex].ColumnName;
                        DataTable dt = dv.ToTable(true, fieldName);

                        // we Loop trough the rows of dt 
                        foreach (DataRow dr in dt.Rows)
                        {
                            // we create the filter for the child node
                            string newFilterExtension = MyDataSet.GetString4RowFilter(fieldName, dr[fieldName]);
                            dv.RowFilter = newFilterExtension;
                            // we add the child node
                            string strValue;
                            // A DBNull value is shown as "<Empty>", while the filter is still
                            // built from the null value by GetString4RowFilter.
                            if (dr[fieldName] is DBNull)
                                strValue = "<Empty>";
                            else
                                strValue = Conversions.ToString(dr[fieldName]);
                            string filter;
                            filter = parentFilter;
                            // An empty parent filter means this is the first condition, so no AND
                            // is written.
                            if (!(string.Compare(parentFilter, "", false) == 0))
                                filter += " AND ";
                            filter += newFilterExtension;
                            TreeNode newNode = oTreeNode.Nodes.Add(strValue);
                            object filterValue = filter;
                            TreeViewNodeCommands tvnc2 = new TreeViewNodeCommands(TreeViewNodeCommandType.Filter,
                                ref filterValue);
                            filter = Conversions.ToString(filterValue);
                            // With four grouping columns the last index is 3. A family child made
                            // from index 2 gets GetChildFields 3 and a placeholder; a type child
                            // made from index 3 becomes a leaf marked ShowChildFieldsData.
                            if (fieldIndex < _availableComponentsGroupingFields.Columns.Count - 1)
                            {
                                TreeViewNodeCommands tvnc3 = tvnc2;
                                object temp = fieldIndex + 1;
                                tvnc3.AddCommand(TreeViewNodeCommandType.GetChildFields, ref temp);
                                newNode.Nodes.Add("*****");
                            }
                            else
                            {
                                TreeViewNodeCommands tvnc3 = tvnc2;
                                object temp = true;
                                tvnc3.AddCommand(TreeViewNodeCommandType.ShowChildFieldsData, ref temp);
                            }

                            newNode.Tag = tvnc2;
                        }

                        // Removing GetChildFields makes later expansions skip the rebuild and keep
                        // the children built here.
                        tvnc.RemoveCommand(childFields);
                        oTreeNode.ExpandAll();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the preview and the available view for the chosen node. For category and family
        /// nodes it filters the available table only long enough to find the first matching
        /// component for a 128 by 128 preview. It then resets the filter to "1=2", so nothing can
        /// be added. For type leaves (ShowChildFieldsData) the node's filter stays in place, so
        /// Add1 moves exactly that type's rows. Button states are refreshed in both cases.
        /// </summary>
        public void AfterSelect(TreeNode oTreeNode)
        {
            // Cleared first, so a node without a preview never shows the previous image.
            _pictureBox.Image = null;
            TreeViewNodeCommands tvnc;
            if (oTreeNode.Tag != null && oTreeNode.Tag is TreeViewNodeCommands)
            {
                tvnc = (TreeViewNodeCommands)oTreeNode.Tag;
                if (tvnc.Commands != null)
                {
                    if (tvnc.GetCommand(TreeViewNodeCommandType.ShowChildFieldsData) == null)
                    {
                        // The view is emptied before the button refresh, so the buttons reflect
                        // that a non-leaf node offers no rows.
                        _availableComponents.DefaultView.RowFilter = "1=2";
                        SetButtonsEnabled();
                        foreach (TreeViewNodeCommand c in tvnc.Commands)
                        {
                            TreeViewNodeCommand oCommand = c;
                            if (oCommand.Type == TreeViewNodeCommandType.Filter)
                            {
                                _availableComponents.DefaultView.RowFilter =
                                    Conversions.ToString(oCommand.Value);
                                try
                                {
                                    if (_availableComponents.DefaultView.Count > 0)
                                    {
                                        DataRowView dvr;
                                        // CollectorUtils.GetElement is called through late binding
                                        // with copy-back requested for the id argument. When the
                                        // runtime reports that the argument was copied back, the
                                        // value is written into the row's ID column.
                                        object[] arg = new object[]
                                        {
                                            _uiApp.ActiveUIDocument.Document,
                                            (dvr = _availableComponents.DefaultView[0])["ID"]
                                        };
                                        object[] paramsarray = arg;
                                        bool[] CopyBack = new[]
                                        {
                                            false,
                                            true
                                        };
                                        bool[] array = CopyBack;
                                        object obj = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
                                            arg, null, null, CopyBack);
                                        if (array[1])
                                            dvr["ID"] = RuntimeHelpers.GetObjectValue(paramsarray[1]);

                                        // A group type is not a FamilySymbol, so the cast throws
                                        // and the catch leaves the picture empty; a lookup that
                                        // finds no element also throws at GetPreviewImage.
                                        System.Drawing.Bitmap bitmap =
                                            ((FamilySymbol)obj).GetPreviewImage(new System.Drawing.Size(128, 128));
                                        _pictureBox.Image = bitmap;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    Exception e1 = ex;
                                    ProjectData.ClearProjectError();
                                }
                            }
                        }

                        // Reset so category and family nodes never leave rows in the view for
                        // Add1.
                        _availableComponents.DefaultView.RowFilter = "1=2";

                        return;
                    }

                    // Leaf node: after the preview is loaded, the Filter command stays on the
                    // available view.
                    foreach (TreeViewNodeCommand c in tvnc.Commands)
                    {
                        TreeViewNodeCommand oCommand = c;
                        if (oCommand.Type == TreeViewNodeCommandType.Filter)
                        {
                            _availableComponents.DefaultView.RowFilter =
                                Conversions.ToString(oCommand.Value);
                            try
                            {
                                if (_availableComponents.DefaultView.Count > 0)
                                {
                                    DataRowView drv;
                                    object[] arg = new object[]
                                    {
                                        _uiApp.ActiveUIDocument.Document,
                                        (drv = _availableComponents.DefaultView[0])["ID"]
                                    };
                                    object[] paramsarray = arg;
                                    bool[] CopyBack = new[]
                                    {
                                        false,
                                        true
                                    };
                                    bool[] array = CopyBack;
                                    object obj = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement", arg, null, null,
                                        CopyBack);
                                    if (array[1])
                                        drv["ID"] = RuntimeHelpers.GetObjectValue(paramsarray[1]);

                                    // Same preview lookup as for non-leaf nodes, except that the
                                    // filtered view is not reset afterwards.
                                    System.Drawing.Bitmap bitmap =
                                        ((FamilySymbol)obj).GetPreviewImage(new System.Drawing.Size(128, 128));
                                    _pictureBox.Image = bitmap;
                                }
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                Exception e1 = ex;
                                ProjectData.ClearProjectError();
                            }
                        }
                    }
                }
            }

            SetButtonsEnabled();
        }

        /// <summary>
        /// Reports whether the plan view's area scheme is the gross building scheme; any exception
        /// while reading it gives false.
        /// </summary>
        internal static bool IsGrossBuilding(ViewPlan viewPlan)
        {
            bool isGrossBuilding;
            try
            {
                isGrossBuilding = viewPlan.AreaScheme.IsGrossBuildingArea;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
                return false;
            }

            return isGrossBuilding;
        }

        public void ShowDataError()
        {
            if (_showDataError)
                _showDataError = false;
        }

        /// <summary>
        /// Moves every row of the available view into the selected table and gives each row a rule
        /// and a parameter set. Rule columns are switched to Guid first. For each row, SetDefault
        /// fills a per-row table t with the rules that apply, and the new grid row's Rule combo is
        /// bound to t. The earlier rule choice is restored, or else the first rule in t is taken.
        /// The rule's parameter set is built, stored in the hidden columns and shown as text, and
        /// related elements are rechecked. A failing row is skipped and the rest are still
        /// processed.
        /// </summary>
        public void Add1()
        {
            _insertType = InsertType.Configuration;
            _showDataError = true;
            // Rule ids are Guids from here on; replacing the available table's column discards any
            // int values it held.
            if (_availableComponents.Columns["Rule"].DataType != typeof(Guid))
            {
                _availableComponents.Columns.Remove("Rule");
                _availableComponents.Columns.Add("Rule", typeof(Guid));
                _availableComponents.AcceptChanges();
            }

            if (_selectedComponents.Columns["Rule"].DataType != typeof(Guid))
            {
                _selectedComponents.Columns["Rule"].DataType = typeof(Guid);
            }

            foreach (DataRowView arg in _availableComponents.DefaultView)
            {
                try
                {
                    DataRow row = arg.Row;
                    HostType hostType = HostType.NotHostElement;
                    // Guid of Selected Rule. If not Guid.Empty we must add Select it in last added row of dgvSelectedComponents
                    Guid selectedRuleGuid=Guid.Empty;
                    // A DBNull rule means there was no earlier choice, so the first rule in t is
                    // used.
                    if (!(row["Rule"] is DBNull))
                        selectedRuleGuid = (Guid)row["Rule"];

                    // Per-row rule list with Id, Name and the configuration item. SetDefault fills
                    // it by reference, and it becomes the DataSource of this row's combo cell
                    // only.
                    DataTable t = new DataTable("ElementInserRulesTypes");
                    t.Columns.Add("Id", typeof(Guid));
                    t.Columns.Add("Name");
                    t.Columns.Add("RulesConfigurationItem", typeof(RulesConfigurationItem));
                    // Rows with a positive Id are looked up as elements; all other rows get
                    // defaults without an element.
                    if (Conversions.ToInteger(row["Id"]) > 0)
                    {
                        Element elem = (Element)NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
                            new object[]
                            {
                                _uiApp.ActiveUIDocument.Document,
                                (row = arg.Row)["Id"]
                            }, null, null,
                            new bool[]
                            {
                                false,
                                true
                            });
                        // For a family symbol, the host type of its family and the first element
                        // of dtElements decide the rules. When dtElements is null or empty,
                        // SetDefault is not called and t stays empty, so no rule is preselected
                        // below.
                        if (elem is FamilySymbol)
                        {
                            FamilySymbol var = (FamilySymbol)elem;
                            if (var.Family != null)
                            {
                                hostType = FamilyInstanceHost.GetFamilyHostType(_uiApp.ActiveUIDocument.Document, var);
                                if (dtElements != null && dtElements.Rows.Count > 0)
                                {
                                    Element elementToHost = (Element)dtElements.Rows[0]["ElementObject"];
                                    _rulesConfiguration.SetDefault(checked((int)_category.Id.IntOrLong()), (int)hostType,
                                        row, hostType, ref t, _category, elementToHost, dgElements, SelectedFamilySymbolsData);
                                    // No rule fits the first element. The message is shown and the
                                    // whole Add1 call ends, leaving this row and all later rows in
                                    // the available table.
                                    if (t.Rows.Count == 0)
                                    {
                                        UtilitiesVB.ShowMessage("labeNoRules");
                                        return;
                                    }
                                }
                            }
                        }
                        else if (elem is GroupType)
                        {
                            // A group type is passed itself as the element in place of a selected
                            // host element, and hostType stays NotHostElement.
                            _rulesConfiguration.SetDefault(checked((int)_category.Id.IntOrLong()), (int)hostType,
                                row, hostType, ref t, _category, elem, dgElements, null);
                        }
                    }
                    else
                    {
                        // Rows whose Id is zero or negative get defaults with no element and no
                        // family symbol selection.
                        _rulesConfiguration.SetDefault(checked((int)_category.Id.IntOrLong()), (int)hostType,
                            row, hostType, ref t, _category, null, dgElements, null);
                    }

                    // After the move the row is the last row of _selectedComponents, and with
                    // sorting off also the last grid row; the steps below address it by index
                    // Count - 1.
                    MyDataSet.MoveDataRow(ref row, ref _selectedComponents);
                    DataGridViewComboBoxCell c1 =
                        (DataGridViewComboBoxCell)_dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"];
                    // Giving the cell its own DataSource limits this row's choices to the rules in
                    // t, in place of the column-wide list.
                    c1.DataSource = t;
                    c1.DisplayMember = "Name";
                    c1.ValueMember = "Id";
                    try
                    {
                        // When t is empty, t.Rows[0] throws and the catch leaves the cell without
                        // a value.
                        if (selectedRuleGuid == Guid.Empty)
                            _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"].Value = RuntimeHelpers.GetObjectValue(t.Rows[0]["Id"]);
                        else
                            _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"].Value = selectedRuleGuid;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }

                    // GetParameterSet reads the rule from the cell and returns the matching
                    // configuration item through rci, which RefreshInsertRules needs.
                    RulesConfigurationItem rci = null;
                    RuleParameterSet oParameterSet = _rulesConfiguration.GetParameterSet(
                        _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["Rule"], ref rci);
                    int familySymbolId = Conversions.ToInteger(_dataGridViewSelectedComponents
                        .Rows[_selectedComponents.Rows.Count - 1].Cells["ID"].Value);
                    // Extra rule-specific parameters are added only when ShowAdditionalParameters
                    // is on.
                    if (GlobalConstantsIE.ShowAdditionalParameters)
                    {
                        RefreshInsertRules(rci, familySymbolId,
                            ref oParameterSet, _uiApp.ActiveUIDocument.Document);
                    }

                    // The object column keeps the set for insertion, and the text column holds its
                    // ToString for display.
                    _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["RuleParametersObject"].Value = oParameterSet;
                    _dataGridViewSelectedComponents.Rows[_selectedComponents.Rows.Count - 1].Cells["RuleParameters"].Value = oParameterSet.ToString();
                    // Related elements are rechecked after every added row, against the whole
                    // selected table.
                    _inserRules.CheckRelatedElements(_selectedComponents, ref dgElements, _uiApp);
                    try
                    {
                        // Moving the current cell to the new row's Family column and then raising
                        // SelectedComponents_SelectionChanged shows that row's rule and
                        // parameters.
                        _dataGridViewSelectedComponents.CurrentCell =
                            _dataGridViewSelectedComponents.Rows[_dataGridViewSelectedComponents.Rows.Count - 1].Cells["Family"];
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }

                    SelectedComponents_SelectionChanged();
                }
                catch (Exception ex1)
                {
                    ProjectData.SetProjectError(ex1);
                    Exception e1 = ex1;
                    ProjectData.ClearProjectError();
                }
            }

            try
            {
                SetButtonsEnabled();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Rebuilds rules and parameter sets of all selected rows against the current rule
        /// configuration. All grid rows are first moved back to the available table, with their ids
        /// kept in grid order. Each id is then applied as the filter "ID = &lt;id&gt;", and Add1
        /// moves the matching rows in again with fresh defaults. The filter of the last id is left
        /// on the available view.
        /// </summary>
        public void Refresh()
        {
            try
            {
                Dictionary<int, DataGridViewRow> dic = new Dictionary<int, DataGridViewRow>();
                List<int> elementIdList = new List<int>();
                foreach (DataGridViewRow row in _dataGridViewSelectedComponents.Rows)
                {
                    // The Index key stops the same row from being collected twice.
                    if (!dic.Keys.Contains(row.Index))
                    {
                        DataGridViewRow selectedRow = _dataGridViewSelectedComponents.Rows[row.Index];
                        dic.Add(row.Index, selectedRow);
                        elementIdList.Add(Conversions.ToInteger(selectedRow.Cells["ID"].Value));
                    }
                }

                foreach (DataGridViewRow row in dic.Values)
                {
                    DataRow dr = ((DataRowView)row.DataBoundItem).Row;
                    MyDataSet.MoveDataRow(ref dr, ref _availableComponents);
                }

                foreach (int item in elementIdList)
                {
                    _availableComponents.DefaultView.RowFilter = $"ID = {item}";
                    Add1();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                ProjectData.ClearProjectError();
            }

            SetButtonsEnabled();
        }

        /// <summary>
        /// Moves grid rows back to the available table: all rows when removeAll is true, otherwise
        /// every row with at least one selected cell. Rows are first gathered in a dictionary keyed
        /// by index, so a row with several selected cells moves once and the grid is not changed
        /// while its selection is read.
        /// </summary>
        public void Remove(bool removeAll=false)
        {
            try
            {
            Dictionary<int, DataGridViewRow> dic = new Dictionary<int, DataGridViewRow>();
                if (removeAll)
                {
                    foreach (DataGridViewRow row in _dataGridViewSelectedComponents.Rows)
                    {
                        dic.Add(row.Index, row);
                    }
                }
                else
                {
                    foreach (DataGridViewCell cell in _dataGridViewSelectedComponents.SelectedCells)
                    {
                        if (!dic.Keys.Contains(cell.RowIndex))
                        {
                            DataGridViewRow selectedRow = _dataGridViewSelectedComponents.Rows[cell.RowIndex];
                            dic.Add(cell.RowIndex, selectedRow);
                        }
                    }
                }

                foreach (DataGridViewRow row in dic.Values)
                {
                    DataRow dr = ((DataRowView) row.DataBoundItem).Row;
                    MyDataSet.MoveDataRow(ref dr, ref _availableComponents);
                }

                SetButtonsEnabled();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Handles a change in the selected-components grid. Only a Rule cell on a real row (index
        /// 0 or more) that holds a Guid triggers a rebuild. The new rule's parameter set is then
        /// built without saved changes and written to both hidden parameter columns. Other cells
        /// only refresh the buttons.
        /// </summary>
        public void CellValueChanged(int ColumnIndex, int RowIndex)
        {
            try
            {
                _showDataError = true;
                if (string.Compare(_dataGridViewSelectedComponents.Columns[ColumnIndex].Name, "Rule", false) == 0
                    && RowIndex >= 0
                    && _dataGridViewSelectedComponents.Rows[RowIndex].Cells[ColumnIndex].Value is Guid)
                {
                    RuleParameterSet oParameterSet=null;
                    InitParameterSet(ref oParameterSet, ColumnIndex, RowIndex);
                    _dataGridViewSelectedComponents.Rows[RowIndex].Cells["RuleParametersObject"].Value = oParameterSet;
                    _dataGridViewSelectedComponents.Rows[RowIndex].Cells["RuleParameters"].Value = oParameterSet.ToString();
                }

                SetButtonsEnabled();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Runs the insertion through the task executor, modal or modeless. The ref parameter is
        /// copied into a local because an anonymous method cannot capture a ref parameter, so a
        /// reassignment inside Insert2Model_new reaches the local and not the caller's variable.
        /// </summary>
        public void Insert2Model(ref DataGridView Elements)
        {
            DataGridView elements = Elements;
            AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(delegate()
            {
                Insert2Model_new(ref elements);

            }, "");
        }

        /// <summary>
        /// Inserts the selected components into the model. When the form is not modal, it starts a
        /// transaction named TransactionGroupName, commits it at the end and rolls it back if
        /// anything throws; a modal form opens no transaction here. CheckExternalData may first
        /// rebind Elements to elements chosen in another form. The inserted count goes to
        /// lbInsertedElements, and with CloseForm set the form is hidden and closed.
        /// </summary>
        public void Insert2Model_new(ref DataGridView Elements)
        {
            Transaction oTransaction = null;
            lbInsertedElements.Text = "0";
            try
            {
                try
                {
                    // Modless is derived from the hosting form and passed to the insertion rules
                    // before the transaction decision.
                    _inserRules.Modless = !(_dataGridViewSelectedComponents.FindForm()).Modal;
                    if (_inserRules.Modless)
                    {
                        oTransaction = new Transaction(_uiApp.ActiveUIDocument.Document);
                        oTransaction.Start(TransactionGroupName);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception e1 = ex;
                    ProjectData.ClearProjectError();
                }

                // An empty selection shows a message and returns before the progress display or
                // any insertion.
                if (_selectedComponents.Rows.Count == 0)
                {
                    UtilitiesVB.ShowMessage("messageNoElementsSelected");
                    if (oTransaction != null && oTransaction.GetStatus() == TransactionStatus.Started)
                        oTransaction.RollBack();
                    return;
                }

                UtilitiesVB.ShowProgress("messgeUpdatingProject");
                if (_inserRules != null)
                {
                    CheckExternalData(ref Elements);
                    _insertedElementSet = _inserRules.InsetElements_new(_dataGridViewSelectedComponents, ref Elements, _uiApp);
                }
                // Walking from the last index down keeps the remaining indices valid when each
                // move takes a row out of _selectedComponents.
                int i = _selectedComponents.Rows.Count - 1;
                if (!LeaveSelectedComponents)
                {
                    for (int j = i; j >= 0; j += -1)
                    {
                        DataRow dataRow = _selectedComponents.Rows[j];
                        MyDataSet.MoveDataRow(ref dataRow, ref _availableComponents);
                    }
                }

                SetButtonsEnabled();
                // Reset to 0, so the label shows zero when the insertion returned no result set.
                lbInsertedElements.Text = "0";
                try
                {
                    if (_insertedElementSet != null)
                        lbInsertedElements.Text = _insertedElementSet.Items.Count.ToString();
                }
                catch (Exception ex)
                {
                    Exception ex1 = ex;
                    ProjectData.SetProjectError(ex1);
                    Exception e1 = ex1;
                    ProjectData.ClearProjectError();
                }

                // Commits only a transaction that this method started and that is still open.
                if (oTransaction != null && oTransaction.GetStatus() == TransactionStatus.Started)
                {
                    oTransaction.Commit();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                // On failure an open transaction is rolled back, so a partial insertion is not
                // kept.
                if (oTransaction != null && (oTransaction.GetStatus() == TransactionStatus.Started))
                    oTransaction.RollBack();
                MessageBox.Show(ex.Message);
                ProjectData.ClearProjectError();
            }

            UtilitiesVB.HideProgress();
            if (CloseForm)
            {
                try
                {
                    try
                    {
                        // Hide and Close are tried separately, so a failing Hide does not prevent
                        // Close.
                        _dataGridViewSelectedComponents.FindForm().Hide();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e1 = ex;
                        ProjectData.ClearProjectError();
                    }
                    _dataGridViewSelectedComponents.FindForm().Close();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception e = ex;
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Adds or removes parameters of a rule's set according to the rule type and changes
        /// oParameterSet in place. Line rules get the connection and intersection parameters, and
        /// line-based placement gets Rotation 0.0 if it is missing. Area- and mass-based placement
        /// lose the distribution and layout parameters and gain PowerParameter and MinimalWidth.
        /// Other rule types are unchanged. Any exception, including one from a null item, leaves
        /// the set as far as it got.
        /// </summary>
        public static void RefreshInsertRules(RulesConfigurationItem item, int familySymbolId,
            ref RuleParameterSet oParameterSet, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                switch (item.Rule)
                {
                    case ElementInserRulesType.UnconnectedLine:
                    case ElementInserRulesType.ConnectorLine:
                    case ElementInserRulesType.ConnectedLine:
                        RefreshParameters4LocationLine(oParameterSet, doc);
                        break;
                    case ElementInserRulesType.LineBasedPlacement:
                        if (oParameterSet.GetRuleParameter("Rotation") == null)
                            oParameterSet.AddRuleParameterDouble("Rotation", "Rotation", 0.0);
                        break;
                    case ElementInserRulesType.AreaBasedPlacement:
                    case ElementInserRulesType.MassBasedPlacement:
                        oParameterSet.RemoveRuleParameter("DistributionBy");
                        oParameterSet.RemoveRuleParameter("DistributionOn");
                        oParameterSet.RemoveRuleParameter("LayoutDirection");
                        oParameterSet.RemoveRuleParameter("LayoutRule");
                        oParameterSet.RemoveRuleParameter("LayoutRuleValue");
                        oParameterSet.RemoveRuleParameter("Group");
                        try
                        {
                            // Offset is removed for wall-hosted families; a lookup that fails or
                            // returns another element type leaves Offset in place.
                            if (
                                HostUtils.GetFamilyHostingBehavior(
                                (FamilySymbol)CollectorUtils.GetElement(doc, (long)familySymbolId)) ==
                                FamilyHostingBehavior.Wall)
                                oParameterSet.RemoveRuleParameter("Offset");
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            Exception e = ex;
                            ProjectData.ClearProjectError();
                        }

                        // PowerParameter is offered only when the family has parameters of the
                        // HVAC power spec type. The choices are their names, sorted, and the
                        // default is the first sorted name; for Load, Heat and Power the default
                        // is Heat.
                        if (oParameterSet.GetRuleParameter("PowerParameter") == null)
                        {
                            List<Parameter> l = ParameterUtilsAc.GetElementParameters(CollectorUtils.GetElement(doc, (long)familySymbolId),
                                SpecTypeId.HvacPower);
                            if (l != null && l.Count>0)
                            {
                                DataTable dt= RuleParameterSet.GetKeyValuesDataTable();
                                foreach (Parameter p in l)
                                {
                                    dt.Rows.Add(p.Definition.Name, p.Definition.Name);
                                }

                                dt.DefaultView.Sort = "Name";
                                RuleParameter rp0 = oParameterSet.AddRuleParameterWithKeyValues("PowerParameter",
                                    Ac.Mui.Localization.GetString("labelPowerParameterName"),
                                    dt.DefaultView[0][0].ToString(), dt, true);
                                rp0.ManualyAdded = true;
                            }
                        }

                        // MinimalWidth starts at 0.75. For mass-based placement it is set to -100
                        // and hidden, and an existing SEExtension is set to 0 and hidden. These
                        // changes happen only when MinimalWidth was missing, so a set that already
                        // has it keeps its values.
                        if (oParameterSet.GetRuleParameter("MinimalWidth") == null)
                        {
                            RuleParameter rp = oParameterSet.AddRuleParameterDouble("MinimalWidth",
                                Ac.Mui.Localization.GetString("labelMinimalRatio"), 0.75);
                            rp.ManualyAdded = true;
                            if (item.Rule == ElementInserRulesType.MassBasedPlacement)
                            {
                                rp.ValueString = "-100";
                                rp.Hidden = true;
                                RuleParameter rp2 = oParameterSet.GetRuleParameter("SEExtension");
                                if (rp2 != null)
                                {
                                    rp2.ValueString = "0";
                                    rp2.Hidden = true;
                                }
                            }
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception exception = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Returns direction choices for a connection mode. V gives keys T and B, H gives A, R and
        /// L, and any other mode gives an empty table. The document argument is not read.
        /// </summary>
        internal static DataTable GetConnectionDirection(Document doc, string mode)
        {
            DataTable dt = RuleParameterSet.GetKeyValuesDataTable();
            switch (mode)
            {
                case "V":
                    dt.Rows.Add("T", Ac.Mui.Localization.GetString("labelTop"));
                    dt.Rows.Add("B", Ac.Mui.Localization.GetString("labelBottom"));
                    break;
                case "H":
                    dt.Rows.Add("A", Ac.Mui.Localization.GetString("labelBoth"));
                    dt.Rows.Add("R", Ac.Mui.Localization.GetString("labelRight"));
                    dt.Rows.Add("L", Ac.Mui.Localization.GetString("labelLeft"));
                    break;
            }

            return dt;
        }

        /// <summary>
        /// Builds the choices for a line style list. A None entry with key -1 always comes first,
        /// and with onlyNone it is the only entry. Otherwise the style of every model line is
        /// collected once by style id, and the styles follow None in name order. Any failure
        /// returns null.
        /// </summary>
        private static DataTable GetLineStyles(Autodesk.Revit.DB.Document document, bool onlyNone = false)
        {
            try
            {
                DataTable dt = RuleParameterSet.GetKeyValuesDataTable();
                dt.Rows.Add(Conversions.ToString(-1), TranslationUtilities.GetMessageText("globalCaptionNone"));
                if (onlyNone)
                    return dt;
                FilteredElementCollector elements = FilteredElementCollectorUtils.GetFilteredElementCollectorByClass(document, typeof(CurveElement));
                
                // Keyed by the id text, so a style used by many lines is listed once.
                Dictionary<string, string> hs = new Dictionary<string, string>();
                foreach (Element elem in elements)
                {
                    if(elem is ModelLine)
                    {
                        ModelLine line = (ModelLine)elem;
                        if (line.LineStyle != null)
                        {
                            if (!hs.ContainsKey(line.LineStyle.Id.IntOrLong().ToString()))
                                hs.Add(line.LineStyle.Id.IntOrLong().ToString(), line.LineStyle.Name);
                        }
                    }
                }
                
                DataTable dt2 = RuleParameterSet.GetKeyValuesDataTable();
                foreach (var v in hs)
                {
                    dt2.Rows.Add(v.Key, v.Value);
                }
                dt2.DefaultView.Sort = "Name";
                // The sorted rows are appended after the None entry, so None stays first whatever
                // the names are.
                foreach (object drv in dt2.DefaultView)
                {
                    dt.Rows.Add(NewLateBinding.LateIndexGet(drv, new object[]
                    {
                        0
                    }, null), NewLateBinding.LateIndexGet(drv, new object[]
                    {
                        1
                    }, null));
                }

                return dt;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Returns the parent category id of a graphics style's category. It gives -1 when the
        /// style, its category or the parent is null, when the style is view-specific, or on any
        /// exception. The checked cast throws for an id outside the int range, and the catch turns
        /// that into -1 too.
        /// </summary>
        public int GetGraphicsStyleCategoryParentId(GraphicsStyle gs)
        {
            try
            {
                if (gs == null)
                    return -1;
                if (gs.GraphicsStyleCategory == null)
                    return -1;
                if (gs.GraphicsStyleCategory.Parent == null)
                    return -1;
                if (gs.ViewSpecific)
                    return -1;
                return checked((int)gs.GraphicsStyleCategory.Parent.Id.IntOrLong());
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return -1;
        }

        /// <summary>
        /// Returns the element as a ModelLine when it is one, and null otherwise.
        /// </summary>
        private ModelLine GetModelLine(Element elem)
        {
            try
            {
                if (elem is ModelLine)
                    return (ModelLine) elem;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex1 = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Replaces the rows of Elements with elements chosen in another open form registered in
        /// the app domain data slot. A MODIFY2_TEST form supplies its element browser's grid;
        /// otherwise a FormBidData form supplies its data grid. Each source row's ElementInfoCS in
        /// column ZALTEZAElementHid gives the Id and ElementObject of a new row, and rows where that
        /// fails are skipped. Elements is then detached, hidden, rebound and added back to the
        /// dialog's form. With neither form present, Elements is not touched.
        /// </summary>
        private void CheckExternalData(ref DataGridView Elements)
        {
            MODIFY2_TEST frm = null;
            try
            {
                // If the slot holds a FormBidData, this cast throws, frm stays null and the
                // FormBidData branch below is tried.
                frm = (MODIFY2_TEST)AppDomain.CurrentDomain.GetData("AppConfig.InsertElementsSelectedForm.");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            if (frm != null)
            {
                ElementBrowserModify2 eb = frm.elementBrowser;
                eb.GetSelectedColumns();
                DataTable dtMod2 = (DataTable)eb.GetBidBrowser().GetDataGridView().DataSource;
                // Clone gives an empty table with Elements' columns, so the rebound grid keeps the
                // same columns with only the chosen elements as rows.
                DataTable dtBid2 = ((DataTable)Elements.DataSource).Clone();
                dtBid2.Rows.Clear();
                dtBid2.AcceptChanges();
                foreach (DataRow row in dtMod2.Rows)
                {
                    try
                    {
                        ElementInfoCS elementInfo = (ElementInfoCS)row["ZALTEZAElementHid"];
                        DataRow rowBid2 = dtBid2.NewRow();
                        rowBid2["Id"] = elementInfo.Element.Id.IntOrLong();
                        rowBid2["ElementObject"] = elementInfo.Element;
                        dtBid2.Rows.Add(rowBid2);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }

                dtBid2.AcceptChanges();
                System.Windows.Forms.Form f = _dataGridViewSelectedComponents.FindForm();
                // Layout is suspended while the grid is removed from its parent, hidden, given the
                // new table and added under the dialog's form again.
                f.SuspendLayout();
                Elements.Parent = null;
                Elements.Visible = false;
                Elements.DataSource = null;
                Elements.DataSource = dtBid2;
                f.Controls.Add(Elements);
                f.ResumeLayout();
            }
            else
            {
                FormBidData frmb = null;
                try
                {
                    frmb = (FormBidData)AppDomain.CurrentDomain.GetData("AppConfig.InsertElementsSelectedForm.");
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception e = ex;
                    ProjectData.ClearProjectError();
                }
                if (frmb != null)
                {
                    UcBidData ucbd = frmb.bidData;
                    // Selected columns are gathered from the data grid before its table is read,
                    // matching the browser branch above.
                    DgvUtils.GetSelectedColumns(ucbd.dataGridView);
                    DataTable dtMod2 = (DataTable)ucbd.dataGridView.DataSource;
                    DataTable dtBid2 = ((DataTable) Elements.DataSource).Clone();
                    dtBid2.Rows.Clear();
                    dtBid2.AcceptChanges();
                    foreach (DataRow row in dtMod2.Rows)
                    {
                        try
                        {
                            ElementInfoCS elementInfo = (ElementInfoCS)row["ZALTEZAElementHid"];
                            DataRow rowBid2 = dtBid2.NewRow();
                            rowBid2["Id"] = elementInfo.Element.Id.IntOrLong();
                            rowBid2["ElementObject"] = elementInfo.Element;
                            dtBid2.Rows.Add(rowBid2);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            Exception e = ex;
                            ProjectData.ClearProjectError();
                        }
                    }
                    dtBid2.AcceptChanges();
                    System.Windows.Forms.Form f = _dataGridViewSelectedComponents.FindForm();
                    f.SuspendLayout();
                    Elements.Parent = null;
                    Elements.Visible = false;
                    Elements.DataSource = null;
                    Elements.DataSource = dtBid2;
                    f.Controls.Add(Elements);
                    f.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Reacts to an edit in the rule parameter grid. A ConnectionType change to H or V reloads
        /// the connection lists for that mode, an empty value makes the connection and intersection
        /// choices read-only, and any other value changes nothing. An IntersectionCategory change
        /// reloads the IntersectionFamilyType list. Colors are reapplied after every change on a
        /// real row.
        /// </summary>
        internal void ParameterCellValueChanged(DataGridView dgv, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0)
                {
                    DataGridViewRow dgvRow = dgv.Rows[e.RowIndex];
                    string returnValue = Conversions.ToString(dgvRow.Cells["Name"].Value);
                    if (string.Compare(returnValue, "ConnectionType", false) == 0)
                    {
                        // A null Value throws here, and the outer catch ends the handler before
                        // the colors are reapplied.
                        string tag = dgv.Rows[e.RowIndex].Cells["Value"].Value.ToString();
                        if (string.Compare(tag, "H", false) != 0)
                        {
                            if (string.Compare(tag, "V", false) == 0)
                            {
                                SetData(ref dgv, "V");
                            }
                            else if (string.Compare(tag, "", false) == 0)
                            {
                                SetDataReadOnly(ref dgv);
                            }
                        }
                        else
                        {
                            SetData(ref dgv, "H");
                        }
                    }

                    if (string.Compare(returnValue, "IntersectionCategory", false) == 0)
                    {
                        SetDataIntersectionCategory(dgvRow);
                    }

                    SetParametersFormating(dgv);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Disables the four connection and intersection combo cells and hides their drop-down
        /// buttons; a cell that is not a combo box makes the cast throw and is left as it is.
        /// </summary>
        private void SetDataReadOnly(ref DataGridView dgv)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string returnValue = row.Cells["Name"].Value.ToString();
                if (string.Compare(returnValue, "ConnectionDirection", false) == 0
                    || string.Compare(returnValue, "Connect2Category", false) == 0
                    || string.Compare(returnValue, "IntersectionCategory", false) == 0
                    || string.Compare(returnValue, "IntersectionFamilyType", false) == 0)
                {
                    try
                    {
                        DataGridViewComboBoxCell c1 = (DataGridViewComboBoxCell)row.Cells["Value"];
                        c1.ReadOnly = true;
                        c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }
            }
        }

        /// <summary>
        /// Enables and refills the connection choices for mode V or H. ConnectionDirection and
        /// Connect2Category get the mode's list and default to its first key, then take the saved
        /// RuleParameter value if that key is in the list. For V, a saved B stays B, while a saved
        /// R falls back to T. IntersectionFamilyType is enabled, and IntersectionCategory is
        /// enabled and its dependent list reloaded.
        /// </summary>
        private void SetData(ref DataGridView dgv, string mode)
        {
            // Both lists are built once for the mode and shared by all cells filled below.
            DataTable connectionDirection = GetConnectionDirection(_uiApp.ActiveUIDocument.Document, mode);
            DataTable connnect2Category = InsertElementsControler.GetConnect2CategoryData(_uiApp.ActiveUIDocument.Document, mode);
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string cellValue = row.Cells["Name"].Value.ToString();
                if (string.Compare(cellValue, "ConnectionDirection", false) == 0)
                {
                    DataGridViewComboBoxCell c1 = (DataGridViewComboBoxCell) row.Cells["Value"];
                    c1.ReadOnly = false;
                    c1.DataSource = null;
                    c1.DataSource = connectionDirection;
                    c1.ValueMember = "Id";
                    c1.DisplayMember = "Name";
                    c1.Value = RuntimeHelpers.GetObjectValue(connectionDirection.Rows[0][0]);
                    c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;

                    try
                    {
                        // The saved value is in the hidden RuleParameter cell; if it is missing,
                        // the cast or read throws and the default key stays.
                        RuleParameter rp = (RuleParameter)row.Cells["RuleParameter"].Value;
                        if (!string.IsNullOrEmpty(rp.ValueString))
                        {

                            foreach (object Item in connectionDirection.Rows)
                            {
                                if (string.Compare(
                                    NewLateBinding.LateIndexGet(Item, new object[]
                                    {
                                        "Id"
                                    }, null).ToString(), rp.ValueString, false) == 0)
                                {
                                    c1.Value = RuntimeHelpers.GetObjectValue(NewLateBinding.LateIndexGet(Item,
                                        new object[]
                                        {
                                            "Id"
                                        }, null));
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }
                else if (string.Compare(cellValue, "Connect2Category", false) == 0)
                {
                    DataGridViewComboBoxCell c1 = (DataGridViewComboBoxCell) row.Cells["Value"];
                    c1.ReadOnly = false;
                    c1.DataSource = null;
                    c1.DataSource = connnect2Category;
                    c1.ValueMember = "Id";
                    c1.DisplayMember = "Name";
                    c1.Value = RuntimeHelpers.GetObjectValue(connnect2Category.Rows[0][0]);
                    c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    try
                    {
                        RuleParameter rp = (RuleParameter)row.Cells["RuleParameter"].Value;
                        if (!string.IsNullOrEmpty(rp.ValueString))
                        {
                            foreach (object Item in connnect2Category.Rows)
                            {
                                if (string.Compare(
                                    NewLateBinding.LateIndexGet(Item, new object[]
                                    {
                                        "Id"
                                    }, null).ToString(), rp.ValueString, false) == 0)
                                {
                                    c1.Value = RuntimeHelpers.GetObjectValue(NewLateBinding.LateIndexGet(Item,
                                        new object[]
                                        {
                                            "Id"
                                        }, null));
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }
                else if (string.Compare(
                    cellValue, "IntersectionFamilyType", false) == 0)
                {
                    try
                    {
                        DataGridViewComboBoxCell c1 = (DataGridViewComboBoxCell)row.Cells["Value"];
                        c1.ReadOnly = false;
                        c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }
                else if (string.Compare(cellValue, "IntersectionCategory", false) == 0)
                {
                    try
                    {
                        DataGridViewComboBoxCell c1 = (DataGridViewComboBoxCell)row.Cells["Value"];
                        c1.ReadOnly = false;
                        c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        SetDataIntersectionCategory(row);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }
            }

            // A second pass repeats the IntersectionCategory step after every row has been handled
            // by the first pass.
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string cellValue = row.Cells["Name"].Value.ToString();
                if (string.Compare(cellValue, "IntersectionCategory", false) == 0)
                {
                    try
                    {
                        DataGridViewComboBoxCell c1 = (DataGridViewComboBoxCell) row.Cells["Value"];
                        c1.ReadOnly = false;
                        c1.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        SetDataIntersectionCategory(row);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }
            }
        }

        /// <summary>
        /// Grays the Caption and Value cells of read-only parameter rows and shows those of
        /// editable rows in black, so read-only choices look disabled.
        /// </summary>
        internal void SetParametersFormating(DataGridView dgv)
        {
            try
            {
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    if (row.Cells["Value"].ReadOnly)
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (string.Compare(
                                cell.OwningColumn.Name, "Caption", false) == 0
                                || string.Compare(
                                    cell.OwningColumn.Name, "Value", false) == 0)
                                cell.Style.ForeColor = System.Drawing.Color.Gray;
                        }
                    }
                    else
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            if (string.Compare(
                                cell.OwningColumn.Name, "Caption", false) == 0 || string.Compare(
                                    cell.OwningColumn.Name, "Value", false) == 0)
                                cell.Style.ForeColor = System.Drawing.Color.Black;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Builds the intersection category choices: None with key -1 first, then Lines and
        /// Structural Framing keyed by category id and sorted by name. If anything fails, null is
        /// returned.
        /// </summary>
        private static DataTable GetIntersectCategories(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                DataTable dt = RuleParameterSet.GetKeyValuesDataTable();
                dt.Rows.Add(Conversions.ToString(-1), TranslationUtilities.GetMessageText("globalCaptionNone"));
                DataTable dt2 = RuleParameterSet.GetKeyValuesDataTable();
                Category cat = CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Lines);
                dt2.Rows.Add(Conversions.ToString(cat.Id.IntOrLong()), cat.Name);
                cat = CategoryUtils.GetCategory(doc, BuiltInCategory.OST_StructuralFraming);
                dt2.Rows.Add(Conversions.ToString(cat.Id.IntOrLong()), cat.Name);
                dt2.DefaultView.Sort = "Name";
                foreach (object drv in dt2.DefaultView)
                {
                    dt.Rows.Add(NewLateBinding.LateIndexGet(drv, new object[]
                    {
                        0
                    }, null), NewLateBinding.LateIndexGet(drv, new object[]
                    {
                        1
                    }, null));
                }

                return dt;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Adds each line-rule parameter that the set lacks and marks it ManualyAdded; parameters
        /// already present keep their values. Defaults come from row 0 of each list: ConnectionType
        /// None (empty key), ConnectionDirection T from the V list, Connect2Category the first V
        /// entry, and IntersectionCategory None (-1). IntersectionFamilyType gets None, and its
        /// list holds only that entry until a category is picked.
        /// </summary>
        private static void RefreshParameters4LocationLine(RuleParameterSet oParameterSet, Autodesk.Revit.DB.Document doc)
        {
            RuleParameter rp0;
            if (oParameterSet.GetRuleParameter("ConnectionType") == null)
            {
                DataTable dt = RuleParameterSet.GetKeyValuesDataTable();
                dt.Rows.Add("", TranslationUtilities.GetMessageText("globalCaptionNone"));
                dt.Rows.Add("V", TranslationUtilities.GetMessageText("globalCaptionVertical"));
                dt.Rows.Add("H", TranslationUtilities.GetMessageText("globalCaptionHorizontal"));
                rp0 = oParameterSet.AddRuleParameterWithKeyValues("ConnectionType",
                    Ac.Mui.Localization.GetString("labelConnectionType"),
                    dt.DefaultView[0][0].ToString(), dt, false);
                rp0.ManualyAdded = true;
            }

            if (oParameterSet.GetRuleParameter("ConnectionDirection") == null)
            {
                DataTable dt = GetConnectionDirection(doc, "V");
                rp0 = oParameterSet.AddRuleParameterWithKeyValues("ConnectionDirection",
                    Ac.Mui.Localization.GetString("labelConnectionDirection"),
                    dt.DefaultView[0][0].ToString(), dt, false);
                rp0.ManualyAdded = true;
            }

            if (oParameterSet.GetRuleParameter("Connect2Category") == null)
            {
                DataTable dt = GetConnect2CategoryData(doc, "V");
                rp0 = oParameterSet.AddRuleParameterWithKeyValues("Connect2Category",
                    Ac.Mui.Localization.GetString("labelConnect2Category"), dt.DefaultView[0][0].ToString(), dt, false);
                rp0.ManualyAdded = true;
            }

            if (oParameterSet.GetRuleParameter("IntersectionCategory") == null)
            {
                DataTable dt = GetIntersectCategories(doc);
                rp0 = oParameterSet.AddRuleParameterWithKeyValues("IntersectionCategory",
                    Ac.Mui.Localization.GetString("labelIntersectionCategory"), dt.DefaultView[0][0].ToString(), dt, false);
                rp0.ManualyAdded = true;
            }

            if (oParameterSet.GetRuleParameter("IntersectionFamilyType") == null)
            {
                DataTable dt = GetLineStyles(doc, true);
                rp0 = oParameterSet.AddRuleParameterWithKeyValues("IntersectionFamilyType",
                    Ac.Mui.Localization.GetString("labelIntersectionFamilyType"), dt.DefaultView[0][0].ToString(), dt, false);
                rp0.ManualyAdded = true;
            }
            // IntersectionMaxDistance depends on the document's display unit system and on
            // IsSmartHangers. Metric documents get 10000 or 3000, imperial ones 32.808399 or 10.0
            // internal feet converted by Document_Length_DUT_FromApi, and any other unit system
            // gets 0.
            if (oParameterSet.GetRuleParameter("IntersectionMaxDistance") == null)
            {
                double maxDistance = 0;
                switch (doc.DisplayUnitSystem)
                {
                    case DisplayUnit.METRIC:
                        if (GlobalConstantsIE.IsSmartHangers)
                            maxDistance = 10000.0; // In millimeters
                        else
                            maxDistance = 3000.0;
                        break;
                    case DisplayUnit.IMPERIAL:
                        // in internal feet
                        if (GlobalConstantsIE.IsSmartHangers)
                        {
                            maxDistance = UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(32.808399, doc,-1);
                        }
                        else
                        {
                            maxDistance = UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(10.0, doc, -1);
                        }
                        break;
                }
                rp0 = oParameterSet.AddRuleParameterDouble("IntersectionMaxDistance",
                    Ac.Mui.Localization.GetString("labelIntersectionMaxDistance"), maxDistance);
                rp0.ManualyAdded = true;
            }
        }

        /// <summary>
        /// Fills the IntersectionFamilyType combo from the IntersectionCategory value in the same
        /// grid. Key -1 (None) disables it and hides its button. The Lines category id loads line
        /// styles, and any other id is cast to a BuiltInCategory whose types are loaded. The list
        /// defaults to None, then to the entry whose Name equals the saved ObjectDisplayName. If no
        /// IntersectionFamilyType row exists, GetRow returns null and the outer catch ends the
        /// method.
        /// </summary>
        private void SetDataIntersectionCategory(DataGridViewRow row)
        {
            try
            {
                DataGridView dg = row.DataGridView;
                string value = Conversions.ToString(row.Cells["Value"].Value);
                DataGridViewRow interFamTyp = GetRow(dg, "IntersectionFamilyType");
                if (string.Compare(value, "-1", false) == 0)
                {
                    DataGridViewCell c = interFamTyp.Cells["Value"] as DataGridViewCell;
                    c.ReadOnly = true;
                    try
                    {
                        ((DataGridViewComboBoxCell)interFamTyp.Cells["Value"]).DisplayStyle =
                            DataGridViewComboBoxDisplayStyle.Nothing;
                        return;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception exception = ex;
                        ProjectData.ClearProjectError();
                        return;
                    }
                }

                interFamTyp.Cells["Value"].ReadOnly = false;
                DataTable dt = null;
                // A value that is not an integer throws here and is swallowed by the outer catch.
                int catId = Conversions.ToInteger(value);
                DataGridViewComboBoxCell c1;
                if (catId == GlobalConstantsCategories.Lines)
                {
                    dt = GetLineStyles(_uiApp.ActiveUIDocument.Document);
                }
                else
                {
                    BuiltInCategory bic = (BuiltInCategory)catId;
                    dt = GetFamilyTypes(bic);
                }

                c1 =
                    (DataGridViewComboBoxCell)interFamTyp.Cells["Value"];
                c1.ReadOnly = false;
                c1.DataSource = null;
                c1.DataSource = dt;
                c1.ValueMember = "Id";
                c1.DisplayMember = "Name";
                c1.Value =
                    RuntimeHelpers.GetObjectValue(dt.Rows[0][0]);
                c1.DisplayStyle =
                    DataGridViewComboBoxDisplayStyle.DropDownButton;
                // Trying to put value from RuleParameter(set at the beginning)
                try
                {
                    RuleParameter rp =
                        (RuleParameter)interFamTyp.Cells["RuleParameter"].Value; 
                    // Names from GetFamilyTypes are built by GetFamilyType, the same text
                    // UpdateElementsData stores in ObjectDisplayName, so a saved family type is
                    // found again by its text.
                    if (!string.IsNullOrEmpty(rp.ObjectDisplayName))
                    {
                        foreach (object Item in dt.Rows)
                        {
                            if (string.Compare(
                                NewLateBinding.LateIndexGet(Item, new object[]
                                {
                                    "Name"
                                }, null).ToString(), rp.ObjectDisplayName, false) == 0)
                            {
                                c1.Value = RuntimeHelpers.GetObjectValue(NewLateBinding.LateIndexGet(Item,
                                    new object[]
                                    {
                                        "Id"
                                    }, null));
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception e = ex;
                    ProjectData.ClearProjectError();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Finds the row whose hidden RuleParameter cell holds a parameter with the given name,
        /// compared case-sensitively. Rows without such a parameter are skipped, and null means no
        /// match.
        /// </summary>
        private DataGridViewRow GetRow(DataGridView dataGridView, string name)
        {
            try
            {
                foreach (object item in dataGridView.Rows)
                {
                    DataGridViewRow row = (DataGridViewRow) item;
                    try
                    {
                        if (string.Compare(
                                ((RuleParameter) (row.Cells["RuleParameter"].Value)).Name,
                                name, false) == 0)
                            return row;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Builds the family type choices for a category: None with key -1 first, then each
        /// distinct type of the category's elements. Types are keyed by type id, labeled "Family :
        /// Type" by GetFamilyType and sorted by label. Elements whose type cannot be read are
        /// skipped; any other failure returns null.
        /// </summary>
        private DataTable GetFamilyTypes(BuiltInCategory bic)
        {
            try
            {
                DataTable dt = RuleParameterSet.GetKeyValuesDataTable();
                dt.Rows.Add(Conversions.ToString(-1), TranslationUtilities.GetMessageText("globalCaptionNone"));
                List<Element> lst = CollectorUtils.GetElementsOfCategory(_uiApp.ActiveUIDocument.Document, bic);
                Dictionary<string, string> hs = new Dictionary<string, string>();
                foreach (Element v in lst)
                {
                    try
                    {
                        ElementType elemType = ElementInfoUtils.GetObjectTypeAsElementType(v);
                        if (!hs.ContainsKey(elemType.Id.IntOrLong().ToString()))
                        {
                            string s = GetFamilyType(v);
                            hs.Add(elemType.Id.IntOrLong().ToString(), s);
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception e = ex;
                        ProjectData.ClearProjectError();
                    }
                }

                DataTable dt2 = RuleParameterSet.GetKeyValuesDataTable();
                foreach (var v in hs)
                {
                    dt2.Rows.Add(v.Key, v.Value);
                }
                
                dt2.DefaultView.Sort = "Name";
                foreach (object drv in dt2.DefaultView)
                {
                    dt.Rows.Add(NewLateBinding.LateIndexGet(drv, new object[]
                    {
                        0
                    }, null), NewLateBinding.LateIndexGet(drv, new object[]
                    {
                        1
                    }, null));
                }

                return dt;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Wires the rule grid, the parameter grid and its combo handling to this controller, then
        /// runs SetControls1.
        /// </summary>
        private void SetControls()
        {
            _dataGridViewRules.SelectionChanged += _dataGridViewRules_SelectionChanged0;
            _dataGridViewParameters.Validating += _dataGridViewParameters_Validating;
            _ruleParametersData.dgData.CellValueChanged += FormRuleParameters_CellValueChanged;
            _ruleParametersData.dgData.CellClick += DgvUtils.DataGridViewComboBox_CellClick;
            _ruleParametersData.dgData.CurrentCellDirtyStateChanged += DgvUtils.DataGridViewComboBox_CurrentCellDirtyStateChanged;
            _ruleParametersData.dgData.CellFormatting += FormRuleParameters_CellFormatting;
            SetControls1();
        }

        /// <summary>
        /// When another rule row is chosen, builds that rule's parameter set for the current
        /// selected-components cell, with saved changes first, and loads it into the parameter
        /// control before the base handler runs. Without a current cell in the rule grid the cast
        /// throws, and nothing runs, not even the base handler.
        /// </summary>
        private void _dataGridViewRules_SelectionChanged0(object sender, EventArgs e)
        {
            RulesConfigurationItem ruleItem;
            try
            {
                ruleItem =  (RulesConfigurationItem) _dataGridViewRules.CurrentCell.OwningRow.Cells["RulesConfigurationItem"].Value;
                DataGridViewCell c = _dataGridViewSelectedComponents.CurrentCell;
                if (c != null)
                {
                    int columnIndex = c.ColumnIndex;
                    int rowIndex = c.RowIndex;
                    RuleParameterSet oParameterSet = null;
                    InitParameterSet(ref oParameterSet, columnIndex, rowIndex, ruleItem);
                    _ruleParametersData.Init(oParameterSet, this,null,true, true);
                }

                base._dataGridViewRules_SelectionChanged(sender, e);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e1 = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Builds the parameter set for a grid cell. With rci given, a saved change for that rule
        /// is returned, with only the SmartHangers adjustments and no RefreshInsertRules. Otherwise
        /// the set comes from the rule configuration for the cell's rule, which may replace rci,
        /// and gets the additional parameters for the row's component. With IsSmartHangers on, both
        /// paths set captions, hide Elevation, apply the SmartHangers order, show
        /// IntersectionMaxDistance and attach the SmartHangers resources.
        /// </summary>
        private void InitParameterSet(ref RuleParameterSet oParameterSet, int ColumnIndex, int RowIndex, RulesConfigurationItem rci=null)
        {
            int familySymbolId;
            if (rci!=null)
            {
                oParameterSet = _configurationChanges.GetParameterSet(rci);
                if (oParameterSet != null)
                {
                    if (GlobalConstantsIE.IsSmartHangers)
                    {
                        SetParameterSetTranslations(ref oParameterSet);
                        oParameterSet.SetHidden("Elevation");
                        oParameterSet.SetRulesOrder(GlobalConstantsIE.SmartHangersRulesOrder);
                        RuleParameter rp3 = oParameterSet.GetRuleParameter("IntersectionMaxDistance");
                        if (rp3 != null)
                            rp3.Hidden = false;
                        oParameterSet.Resource = new RuleParameterSetResourceManager("test", new System.Resources.ResourceManager(typeof(My.Resources.SmartHangers)));
                    }
                    return;
                }
            }

            oParameterSet = _rulesConfiguration.GetParameterSet(
                _dataGridViewSelectedComponents.Rows[RowIndex].Cells[ColumnIndex], ref rci);
            familySymbolId = Conversions.ToInteger(_dataGridViewSelectedComponents.Rows[RowIndex].Cells["ID"]
                .Value);
            if (GlobalConstantsIE.ShowAdditionalParameters)
            {
                RefreshInsertRules(rci, familySymbolId,
                    ref oParameterSet, _uiApp.ActiveUIDocument.Document);
            }

            if (GlobalConstantsIE.IsSmartHangers)
            {
                SetParameterSetTranslations(ref oParameterSet);
                oParameterSet.SetHidden("Elevation");
                oParameterSet.SetRulesOrder(GlobalConstantsIE.SmartHangersRulesOrder);
                RuleParameter rp3 = oParameterSet.GetRuleParameter("IntersectionMaxDistance");
                if (rp3 != null)
                    rp3.Hidden = false;
                oParameterSet.Resource = new RuleParameterSetResourceManager("test", new System.Resources.ResourceManager(typeof(My.Resources.SmartHangers)));
            }
        }

        /// <summary>
        /// Sets captions and tooltips for the known parameter names; the first failure skips the
        /// remaining ones.
        /// </summary>
        internal void SetParameterSetTranslations(ref RuleParameterSet oParameterSet)
        {
            try
            {
                oParameterSet.SetCaption("Elevation", Ac.Mui.Localization.GetString("labelElevation"));
                oParameterSet.SetCaption("Offset", Ac.Mui.Localization.GetString("labelSideOffset"));
                oParameterSet.SetCaption("SEExtension", Ac.Mui.Localization.GetString("labelSEExtension"));
                oParameterSet.SetCaption("SEExtensionOption", Ac.Mui.Localization.GetString("labelSEExtensionOption"));
                oParameterSet.SetCaption("DistributionBy", Ac.Mui.Localization.GetString("labelDistributionBy"));
                oParameterSet.SetCaption("DistributionOn", Ac.Mui.Localization.GetString("labelDistributionOn"));
                oParameterSet.SetCaption("LayoutDirection", Ac.Mui.Localization.GetString("labelElevation"));
                oParameterSet.SetCaption("LayoutRule", Ac.Mui.Localization.GetString("labelLayoutRule"));
                oParameterSet.SetCaption("LayoutRuleValue", Ac.Mui.Localization.GetString("labelLayoutValue"));
                oParameterSet.SetCaption("Justification", Ac.Mui.Localization.GetString("labelJustification"));
                oParameterSet.SetCaption("IntersectionFamilyType", Ac.Mui.Localization.GetString("labelIntersectionFamilyType"));
                oParameterSet.SetToolTip("Offset", Ac.Mui.Localization.GetString("tpSideOffset"));
                oParameterSet.SetToolTip("SEExtension", Ac.Mui.Localization.GetString("tpStartEndExtension"));
                oParameterSet.SetToolTip("SEExtensionOption", Ac.Mui.Localization.GetString("tpInsertAtStartEnd"));
                oParameterSet.SetToolTip("LayoutRule", Ac.Mui.Localization.GetString("tpLayoutRule"));
                oParameterSet.SetToolTip("LayoutRuleValue", Ac.Mui.Localization.GetString("tpLayoutValue"));
                oParameterSet.SetToolTip("Justification", Ac.Mui.Localization.GetString("tpJustification"));
                oParameterSet.SetToolTip("ConnectionType", Ac.Mui.Localization.GetString("tpConnectionType"));
                oParameterSet.SetToolTip("ConnectionDirection", Ac.Mui.Localization.GetString("tpConnectionDirection"));
                oParameterSet.SetToolTip("Connect2Category", Ac.Mui.Localization.GetString("tpConnectToCategory"));
                oParameterSet.SetToolTip("IntersectionCategory", Ac.Mui.Localization.GetString("tpIntersectionCategory"));
                oParameterSet.SetToolTip("IntersectionFamilyType", Ac.Mui.Localization.GetString("tpIntersectionFamilyType"));
                oParameterSet.SetToolTip("IntersectionMaxDistance", Ac.Mui.Localization.GetString("tpIntersectionMaximalDistance"));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }
        }

		/// <summary>
		/// Forwards a value change in the parameter grid to ParameterCellValueChanged, using the
		/// sending grid.
		/// </summary>
		internal void FormRuleParameters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
                DataGridView dgv = (DataGridView) sender;
                if (dgv != null)
                {
                    ParameterCellValueChanged(dgv, e);
                }
            }
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception e2 = ex;
				ProjectData.ClearProjectError();
            }
		}

        internal void FormRuleParameters_CellFormatting(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs when the parameter grid validates, and the order of steps matters. The control's
        /// edits are first read into its ParameterSet, then IntersectionFamilyType's display text
        /// is filled in. The set is then saved for the current rule, and the saved changes are read
        /// back, so later InitParameterSet calls see the edit.
        /// </summary>
        private void _dataGridViewParameters_Validating(object sender, CancelEventArgs e)
        {
            _ruleParametersData.RefreshParameterSet();
            RulesConfigurationItem rci = (RulesConfigurationItem)_dataGridViewRules.CurrentCell.OwningRow.Cells["RulesConfigurationItem"].Value;
            UpdateElementsData(ref _ruleParametersData.ParameterSet);
            _configurationChanges.Update(_ruleParametersData.ParameterSet, rci);
            _configurationChanges = RulesConfigurationChanges.Deserialize();
        }

        /// <summary>
        /// Stores the display text of the chosen IntersectionFamilyType element, looked up by the
        /// id in ValueString, so SetDataIntersectionCategory can reselect it by name. When no
        /// element is found, the text becomes null.
        /// </summary>
        private void UpdateElementsData(ref RuleParameterSet ParameterSet)
        {
            RuleParameter rp = ParameterSet.GetRuleParameter("IntersectionFamilyType");
            if (rp != null)
            {
                Element v1 = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, (long)Conversions.ToInteger(rp.ValueString));
                rp.ObjectDisplayName =
                    GetFamilyType(v1);
            }
        }

        /// <summary>
        /// Returns "Family : Type" from ElementInfoCS for an element, or null for a null element or
        /// on failure.
        /// </summary>
        private string GetFamilyType(Element elem)
        {
            try
            {
                if (elem != null)
                {
                    ElementInfoCS ei = new ElementInfoCS(elem, true);
                    return ei.Family + " : " + ei.Type;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Builds the parameter set for a rule item, with saved changes first. Without a saved
        /// change it falls back to cell 0 of row 0 of the selected-components grid, so with an
        /// empty grid the index throws and null is returned.
        /// </summary>
        public RuleParameterSet GetParameterSetFromRulesConfiguration(RulesConfigurationItem item)
        {
            try
            {
                int columnIndex = 0;
                int rowIndex = 0;
                RuleParameterSet oParameterSet = null;
                InitParameterSet(ref oParameterSet, columnIndex, rowIndex, item);
                return oParameterSet;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Maps an id through RulesSelection to a rule Guid and returns the single configuration
        /// item with that RuleUID. No item, more than one, or a failing lookup gives null.
        /// </summary>
        public RulesConfigurationItem GetRulesConfigurationItem(int id)
        {
            try
            {
                Guid uid = RulesSelection[id];
                List<RulesConfigurationItem> items = _rulesConfiguration.Items.Where(item => item.RuleUID==uid).Select(item =>  item).ToList();
                if (items.Count == 1)
                    return items[0];
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Opens the rule configuration form modally, then reloads the configuration. If any saved
        /// parameter change fails Check against the reloaded rules, every selected component is
        /// moved back to the available table; one failure is enough.
        /// </summary>
        public void Configure(string libraryLocation)
        {
            string formCaption = Ac.Mui.Localization.GetString("buttonConfigureRules");
            new ConfigureRulesForm(_uiApp, formCaption, libraryLocation)
                .ShowDialog();
            InitRulesConfiguration(libraryLocation);
            // Checking selected components rules and removing them if necessary
            try
            {
                foreach (RulesConfigurationChangesItem item in _configurationChanges.Items)
                {
                    if (!item.Check(_rulesConfiguration))
                    {
                        Remove(true);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Insertion mode of the controller; only Add1 changes it, and only to Configuration.
        /// </summary>
        internal enum InsertType
        {
            Undefined = 0,
            Configuration = 2,
        }
    }
}
