/*
 * Builds a Windows Forms browser over a Revit document's family types. Element types are read into
 * a DataTable, or straight into the tree, and grouped by family name under a category root in
 * familyTree, where each leaf carries a TreeNodeTagInfo with the type id and a 128×128 preview.
 * Selecting a node runs familyTree_AfterSelect, which copies the previews of that node's types
 * into ListViewImages, and picking an item stores its ElementId in selectedElementId. For windows
 * and doors a leaf can show the preview of the type named by the assembly parameter instead, and
 * in assembly mode item labels gain width × height text from getWxH. An Init overload must run
 * first, because it creates the tables, sets _uiApp and builds the tree; the parameter filters
 * then prune table rows and rebuild the tree from the rows left.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Represents the control to show the different Revit categories.
    /// </summary>
    public class CategoryBrowserControl1 : UserControl
    {
        #region Fields

        /// <summary>
        /// Gets and sets the Search Request Manager
        /// </summary>
        public static SearchRequestManager _searchRequest;

        /// <summary>
        /// External UIApplication for the control.
        /// </summary>
        private UIApplication _uiApp;

        /// <summary>
        /// Gets and sets the family hashset of the control.
        /// </summary>
        private HashSet<ElementId> familyHash;

        /// <summary>
        /// Gets and sets the selected ElementId of the control..
        /// </summary>
        private ElementId selectedElementId;

        /// <summary>
        /// Gets or sets the list of Ids of elements of Curtain Walls.
        /// </summary>
        private List<int> _curtainWallIds;

        /// <summary>
        /// Gets or sets the form of BID forms.
        /// </summary>
        private Form _BIDForm;

        /// <summary>
        /// Handler for the OK button click.
        /// </summary>
        private EventHandler _handler = null;

        /// <summary>
        /// The boolean value for one family.
        /// </summary>
        private bool onlyOneFamily = false;

        /// <summary>
        /// The boolean value for the skylight.
        /// </summary>
        private bool onlySkylight = false;

        /// <summary>
        /// The boolean value to show alt family symbols or not.
        /// </summary>
        private bool showAllFamilySymbols = false;

        /// <summary>
        /// The element id.
        /// </summary>
        private ElementId _catId = null;

        /// <summary>
        /// The data table.
        /// </summary>
        private DataTable? _dataTable;

        /// <summary>
        /// The data table for the assemblies.
        /// </summary>
        private DataTable? _dataTableAssemblies;

        /// <summary>
        /// The boolean value for assemblies.
        /// </summary>
        private bool assemblys;

        /// <summary>
        /// The boolean value for the selected node.
        /// </summary>
        private bool _nodeSelected = false;

        /// <summary>
        /// Designer container that owns the two ImageLists created with it, so Dispose releases
        /// them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Left panel holds the tree and right panel holds the image lists; getSplitterDistance and
        /// setSplitterDistance read and write the divider position.
        /// </summary>
        internal SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Every fill path builds three levels: category root, family nodes and type leaves.
        /// familyTree_AfterSelect picks what to list by the selected node's Level.
        /// </summary>
        private TreeView familyTree;
        private TableLayoutPanel tableLayoutPanel3;
        /// <summary>
        /// Large-icon list with one item per type; an item's Tag normally holds the type ElementId,
        /// which ListViewImages_SelectedIndexChanged_1 copies into selectedElementId.
        /// </summary>
        internal ListView ListViewImages;
        /// <summary>
        /// Images are keyed by the type id's numeric text, so an item's ImageKey finds the preview
        /// added for that type.
        /// </summary>
        private ImageList ImageListImagesLarge;
        /// <summary>
        /// Lists the assembly types gathered by the assembly fill methods; it starts in a
        /// zero-height row and shows only after AssemblyWindowVisible changes the row styles.
        /// </summary>
        private ListView assemblyListView;
        /// <summary>
        /// 128×128 images keyed by the type id's numeric text, like ImageListImagesLarge.
        /// </summary>
        private ImageList imageListAssemblies;
        /// <summary>
        /// Starts at zero size in the zero-height second row of tableLayoutPanel2.
        /// </summary>
        private ListView listView1;

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the Data table of the control.
        /// </summary>
        public DataTable? DataTable
        {
            // Returns the live table, so rows a caller changes here also change what later filters
            // and tree rebuilds see.
            get { return _dataTable; }
            set { _dataTable = value; }
        }

        /// <summary>
        /// Gets and sets whether the control show alternate instance or not.
        /// </summary>
        public bool ShowAllFamilySymbols
        {
            get { return showAllFamilySymbols; }
            set
            {
                // Stores the flag, then reselects the current node so the image list is rebuilt
                // for it.
                showAllFamilySymbols = value;
                // Clearing first leaves the list empty even when no node is selected.
                ListViewImages.Clear();
                var node = familyTree.SelectedNode;
                // Clearing the selection first makes the next assignment a real change, so
                // familyTree_AfterSelect runs again even though the same node ends up selected.
                familyTree.SelectedNode = null;
                familyTree.SelectedNode = node;
                ListViewImages.Refresh();
            }
        }

        #endregion

        /// <summary>
        /// When true, the one-argument addTypeImagesToListView adds only the family's types whose
        /// Name equals oneElementName.
        /// </summary>
        private bool onlyOne = true;

        /// <summary>
        /// Type name matched by the one-argument addTypeImagesToListView while onlyOne is true.
        /// </summary>
        private string oneElementName = "";

        /// <summary>
        /// True tags list items with the type id; FamilyInstanceTag sets it false, and then the
        /// list methods tag with the looked-up element's id, or not at all in onlyOne mode.
        /// </summary>
        private bool fsTag = true;

        /// <summary>
        /// When true, tree fills for windows and doors store the assembly type's preview on a leaf
        /// instead of the type's own; it is read only while the tree is built.
        /// </summary>
        private bool changeImage = true;
        /// <summary>
        /// Read by the two Init overloads that take a set of category ids, to decide whether the
        /// Revit selection is highlighted after the tree is built.
        /// </summary>
        private bool _reselectLeavesForWindowsCase = true;

        #region Constructor

        /// <summary>
        /// Only builds the child controls; the tree and tables stay empty until an Init overload
        /// runs.
        /// </summary>
        public CategoryBrowserControl1()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Initializes the control by filling the data tables and setting the fields.
        /// </summary>
        /// <param name="uiApp">Gets or sets the UIApplication of the control.</param>
        /// <param name="categoryId">Gets or sets the categoryId element.</param>
        public void Init(UIApplication uiApp, ElementId categoryId, List<Element> initialSelectedElements = null)
        {
            // Both tables are recreated first, so rows from an earlier Init are dropped and
            // FillDataTable below writes into fresh tables.
            InitDataTable();
            HashSet<long> intialElementsTypeId = null;
            try
            {
                // Reads the current Revit selection; when the caller passed no list, its family
                // instances become the elements to highlight in the tree. Any exception here is
                // swallowed, leaving the argument as passed.
                var initialSelectedElementsInEditor = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                if(initialSelectedElements == null && uiApp != null && uiApp != null && uiApp.ActiveUIDocument != null && LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(initialSelectedElementsInEditor) == false)
                {
                    initialSelectedElements = new List<Element>();
                    foreach (var item in initialSelectedElementsInEditor)
                    {
                        // Only family instances are kept, because only they have a type (Symbol)
                        // that can match a leaf.
                        if(item != null && item is FamilyInstance)
                        {
                            initialSelectedElements.Add(item);
                        }
                    }
                }
            }
            catch
            {
            }
            // Collects the distinct type ids of the chosen instances as longs; e.g. three selected
            // windows of two types give a set of two ids.
            if (initialSelectedElements != null && initialSelectedElements.Count > 0)
            {
                intialElementsTypeId = new HashSet<long>();
                foreach (var element in initialSelectedElements)
                {
                    try
                    {
                        if (element is FamilyInstance)
                        {
                            FamilySymbol elmentType = ((FamilyInstance)element).Symbol;
                            if (elmentType != null && elmentType.Id != null)
                            {
                                if (intialElementsTypeId.Contains(elmentType.Id.IntOrLong()) == false)
                                {
                                    intialElementsTypeId.Add(elmentType.Id.IntOrLong());
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    
                }
            }
            // The category and application are stored before FillDataTable, which reads _uiApp;
            // _catId is reused later when filters rebuild the tree.
            _catId = categoryId;
            _uiApp = uiApp;
            // Adds one row per family type of the category; the tree is then built from these
            // rows.
            FillDataTable(categoryId);
            // Rebuilds the tree from the table and selects its root, which loads the images of
            // every type in the category.
            fillTreeView(categoryId);
            // Reset so SetExpandedNode selects the first matching leaf it meets instead of
            // assuming an earlier pass already did.
            _nodeSelected = false;
            // Without usable type ids the root is selected and expanded; otherwise every root is
            // searched for matching leaves.
            if (initialSelectedElements == null || (initialSelectedElements != null && initialSelectedElements.Count == 0) || intialElementsTypeId == null || (intialElementsTypeId != null && intialElementsTypeId.Count == 0))
            {
                SelectFirstNode();
            }
            else
            {
                if (familyTree.Nodes.Count > 0)
                {
                    foreach (TreeNode node in familyTree.Nodes)
                    {
                        SetExpandedNode(node, intialElementsTypeId);
                    }
                    // No leaf matched any selected type, so the root is used instead.
                    if(_nodeSelected == false)
                    {
                        SelectFirstNode();
                    }
                }
            }
        }
        private void SelectFirstNode()
        {
            if (familyTree.Nodes.Count > 0)
            {
                // Assigning SelectedNode raises AfterSelect, which fills ListViewImages with all
                // types under the root; Expand then shows its family nodes.
                familyTree.SelectedNode=familyTree.Nodes[0];
                familyTree.SelectedNode.Expand();
            }
        }

        /// <summary>
        /// Expands the node and its parents when its type is one of the given type ids, and selects the first such node.
        /// </summary>
        /// <param name="node">The node to check, together with its child nodes.</param>
        /// <param name="intialElementsTypeId">The ids of the types to expand.</param>
        private void SetExpandedNode(TreeNode node, HashSet<long> intialElementsTypeId)
        {
            if (node == null)
            {
                return;
            }
            if (node.Tag != null)
            {
                try
                {
                    // Type leaves store the type id in TypeId; family nodes store the family id
                    // there and category roots store null, so only leaves can match a type id.
                    TreeNodeTagInfo info = node.Tag as TreeNodeTagInfo;
                    if (info != null && info.TypeId != null && intialElementsTypeId.Contains(info.TypeId.IntOrLong()))
                    {
                        node.Expand();
                        // _nodeSelected is shared by the calls made for each root, so only the
                        // first match in depth-first order becomes selected; later matches are
                        // only expanded.
                        if (_nodeSelected == false)
                        {
                            familyTree.SelectedNode = node;
                            _nodeSelected = true;
                        }
                        if (node.Parent != null)
                        {
                            // Walks up to the root, expanding each ancestor so the matched leaf is
                            // visible; the loop ends when Parent returns null.
                            bool goOn = true;
                            TreeNode parent = node.Parent;
                            while (goOn)
                            {
                                parent.Expand();
                                parent = parent.Parent;
                                if (parent == null)
                                {
                                    goOn = false;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Recursion goes on after a match, so every leaf whose type is in the set is expanded,
            // not only the selected one.
            foreach (TreeNode child in node.Nodes)
            {
                SetExpandedNode(child, intialElementsTypeId);
            }
        }

        /// <summary>
        /// Initializes the control by filling the data tables and setting the fields.
        /// </summary>
        /// <param name="uiApp">Gets or sets the UIApplication of the control.</param>
        /// <param name="categoryId">Gets or sets the categoryId element.</param>
        public void Init(UIApplication uiApp, ElementId categoryId, List<long> selectedElementsIds, bool showAssembies)
        {
            // Switches the control into assembly mode: changeImage makes window and door leaves
            // use assembly previews, and assemblys adds size text to list labels.
            changeImage = true;
            assemblys = true;
            InitDataTable();
            _catId = categoryId;
            _uiApp = uiApp;
            // Fills assemblyListView and _dataTableAssemblies from window families whose name
            // contains the assembly name constant.
            FillDataTableAssembliesForReplace(categoryId);
            // Adds one row per selected instance, carrying the instance id in InstanceID, which
            // fillTreeView uses as a second place to look for an assembly id.
            FillDataTableAssemblies(categoryId, selectedElementsIds);
            // The tree is built only from the rows of the selected instances, not from every type
            // of the category.
            fillTreeView(categoryId);
        }
        public void AssemblyWindowVisible()
        {
            // The list must fill its cell before the rows are resized, because the designer gave
            // it zero size.
            assemblyListView.Dock = DockStyle.Fill;
            // Row 0 (ListViewImages) gets a fixed 210 pixels and row 1 (assemblyListView) takes
            // the rest, reversing the designer layout where row 1 had an absolute height of 0.
            RowStyle row = new RowStyle(SizeType.Absolute, 210);
            RowStyle row1 = new RowStyle(SizeType.Percent, 100);
            RowStyle temp1 = tableLayoutPanel3.RowStyles[0];
            RowStyle temp2 = tableLayoutPanel3.RowStyles[1];
            tableLayoutPanel3.RowStyles[0] = row;
            tableLayoutPanel3.RowStyles[1] = row1;
            Refresh();
        }

        /// <summary>
        /// Initializes the control, filling the data table from a hashset of families and fills the tree view.
        /// </summary>
        /// <param name="uiApp">Gets or sets the UIApplication of the control.</param>
        /// <param name="familiesHash">Gets or sets the hashset of Families.</param>
        public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash)
        {
            // Here familiesHash holds category ids: FillDataTable builds one root per category
            // that has types and fills the table in the same pass.
            InitDataTable();
            // Kept in familyHash so SetFilteredFamilies can later rebuild the tree per category.
            familyHash = familiesHash;
            _uiApp = uiApp;
            FillDataTable(familiesHash);
            // Optionally highlights the types of the instances selected in Revit;
            // SetReselectLeavesForWindowsCase(false) turns this off.
            if(_reselectLeavesForWindowsCase == true)
            {
                ReselectLeavesForWindowsCase();
            }
            
        }

        /// <summary>
        /// Initializes the control by taking a hashset of families, a placement type and filling the datatable.
        /// </summary>
        /// <param name="uiApp">Gets or sets the UIApplication of the control.</param>
        /// <param name="familiesHash">Gets or sets the hashset of families.</param>
        /// <param name="placementTypes">Gets or sets the FamilyPlacementType.</param>
        public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash, List<FamilyPlacementType> placementTypes, Predicate<FamilySymbol> additionalFilter = null)
        {
            InitDataTable();
            familyHash = familiesHash;
            _uiApp = uiApp;
            // Same as the category-set overload, but only families whose placement type is listed
            // and whose types pass additionalFilter reach the tree.
            FillDataTable(familiesHash, placementTypes, additionalFilter);
            if (_reselectLeavesForWindowsCase == true)
            {
                ReselectLeavesForWindowsCase();
            }
        }

        /// <summary>
        /// Initializes the control and fills the tree view with filtered families.
        /// </summary>
        /// <param name="uiApp">Gets or sets the UIApplication of the control.</param>
        /// <param name="familiesHash">Gets or sets a hashset of families Ids.</param>
        /// <param name="filteredFamilies">Gets or sets a boolean value for filtered families.</param>
        public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash, bool filteredFamilies)
        {
            // Stores the category set, builds from the given ids, then always tries to highlight
            // the Revit selection, whatever _reselectLeavesForWindowsCase holds.
            _uiApp = uiApp;
            familyHash = familiesHash;
            SetFilteredFamilies(familiesHash);
            ReselectLeavesForWindowsCase();
        }

        /// <summary>
        /// Sets the filtered families in a HashSet.
        /// </summary>
        /// <param name="filteredFamilies">Gets or sets a hashset of families Ids.</param>
        public void SetFilteredFamilies(HashSet<ElementId> filteredFamilies)
        {
            // Recreates the tables, so afterwards they hold only rows for the given ids.
            InitDataTable();
            FillDataTableFromFamilyIdList(filteredFamilies);
            // When an Init overload set _catId, a single-category tree is built from the table;
            // otherwise, when familyHash is known, a multi-category tree is built straight from
            // the ids.
            if (_catId != null)
            {
                fillTreeView(_catId);
            }
            else
            {
                if (familyHash != null)
                {
                    // fillTreeViewFiltered only appends nodes, so the old ones are removed first.
                    familyTree.Nodes.Clear();
                    fillTreeViewFiltered(filteredFamilies);
                }
            }
        }
        
        private void FillDataTableFromFamilyIdList(HashSet<ElementId> filteredFamilies)
        {
            // An id naming a family adds one row per type of that family, an id naming a type adds
            // one row, and ids of other elements add nothing; InstanceID stays DBNull.
            foreach (ElementId fid in filteredFamilies)
            {
                Element ele = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, fid);
                if (ele is Family)
                {
                    foreach (FamilySymbol subEle in (ele as Family).Symbols())
                    {
                        DataRow row = DataTable.NewRow();
                        row["CategoryID"] = subEle.Category.Id;
                        row["CategoryName"] = subEle.Category.Name;
                        row["FamilyID"] = subEle.Family.Id;
                        row["FamilyName"] = subEle.Family.Name;
                        row["TypeID"] = subEle.Id;
                        row["TypeName"] = subEle.Name;
                        _dataTable.Rows.Add(row);
                    }

                }
                else if (ele is FamilySymbol)
                {
                    FamilySymbol subEle = ele as FamilySymbol;
                    DataRow row = DataTable.NewRow();
                    row["CategoryID"] = subEle.Category.Id;
                    row["CategoryName"] = subEle.Category.Name;
                    row["FamilyID"] = subEle.Family.Id;
                    row["FamilyName"] = subEle.Family.Name;
                    row["TypeID"] = subEle.Id;
                    row["TypeName"] = subEle.Name;
                    _dataTable.Rows.Add(row);
                }
            }
        }
        /// <summary>
        /// Changes the type images with Assemblies.
        /// </summary>
        /// <param name="value">Gets or sets a boolean value.</param>
        public void changeTypeImagesWithAssemblies(bool value)
        {
            // Previews are stored in the node tags when the tree is built, so the flag only
            // affects trees built after this call.
            changeImage = value;
        }

        private void fillTreeView(ElementId catId)
        {
            // Groups the table rows by family name in ascending order; each group becomes one
            // family node with one leaf per row.
            var query = from myRow in _dataTable.AsEnumerable()
                        let fs = myRow
                        group fs by fs.Field<string>("FamilyName") into g
                        orderby g.Key
                        select g;
            // Clears the tree, so this replaces whatever was shown.
            familyTree.Nodes.Clear();
            bool gotCategory = false;
            // The root's category id comes from the argument, while its text is taken from the
            // category of the first type met.
            TreeNode catNode = new TreeNode();
            catNode.Tag = new TreeNodeTagInfo(catId, null, null);

            foreach (var item in query)
            {
                TreeNode node = new TreeNode(item.Key.ToString());
                FamilySymbol famSymbol = null;
                foreach (var subItem in item)
                {
                    TreeNode subNode = new TreeNode(subItem["TypeName"].ToString());
                    // DataRow falls back to a case-insensitive column lookup when there is no
                    // exact match, so "TypeId" reads the "TypeID" column.
                    ElementId elemSubItemId = (ElementId)subItem["TypeId"];
                    Element elem = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elemSubItemId);

                    if (!gotCategory)
                    {
                        catNode.Text = elem.Category.Name;
                        gotCategory = true;
                    }

                    // Rows must hold family type ids; the cast throws for any other element.
                    famSymbol = (FamilySymbol)elem;
                    TreeNodeTagInfo ft = null;
                    if (changeImage)
                    {
                        ElementId assId = null;

                        // Only windows and doors consult the assembly parameter; e.g. a window
                        // type whose parameter names an assembly type gets a leaf showing that
                        // assembly type's preview.
                        if (catId.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                        {
                            assId = GetAssemblyId(elem);
                        }
                        else if (catId.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                        {
                            assId = GetAssemblyId(elem);
                        }
                        // When the type has no assembly id, the instance stored in the row is
                        // asked instead; rows without an instance hold DBNull and are skipped, and
                        // any failure leaves assId null.
                        if (assId == null)
                        {
                            try
                            {
                                if (subItem["InstanceId"] != System.DBNull.Value)
                                {
                                    ElementId instId = (ElementId)subItem["InstanceId"];
                                    if (instId != null)
                                    {
                                        Element fs = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, instId);
                                        assId = GetAssemblyId(fs);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (assId != null)
                        {
                            FamilySymbol assFs = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assId);
                            // The leaf keeps its own type id but the assembly type's image, so
                            // selecting it still yields the real type.
                            ft = new TreeNodeTagInfo(catId, (ElementId)subItem["TypeId"], assFs.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        }
                        else
                        {
                            ft = new TreeNodeTagInfo(catId, (ElementId)subItem["TypeId"], famSymbol.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        }
                    }
                    else
                    {
                        ft = new TreeNodeTagInfo(catId, (ElementId)subItem["TypeId"], famSymbol.GetPreviewImage(new System.Drawing.Size(128, 128)));
                    }
                    subNode.Tag = ft;
                    node.Nodes.Add(subNode);
                }
                // The family node's tag puts the family id in the type slot, taken from the last
                // type of the group.
                node.Tag = new TreeNodeTagInfo(catId, famSymbol.Family.Id, null);
                catNode.Nodes.Add(node);
            }

            familyTree.Nodes.Add(catNode);
            if (familyTree.Nodes.Count != 0)
            {
                // Clearing first forces AfterSelect to run even if the root was already selected,
                // so the image list is refilled from the new tree.
                familyTree.SelectedNode = null;
                familyTree.SelectedNode = familyTree.Nodes[0];
                ListViewImages.Refresh();
            }
            else
            {
                ListViewImages.Clear();
            }
        }

        public ElementId GetAssemblyId(Element window)
        {
            // Reads the assembly parameter from the element and from its type, and returns an id
            // only when the two do not conflict.
            ElementId windowassembly = null;
            ElementId famAssembly = null;
            if (window is FamilyInstance)
            {
                // For an instance, famAssembly is the instance's value and windowassembly the
                // value of its type.
                FamilyInstance fs = window as FamilyInstance;
                // The result is cast to ElementId, so the parameter must hold an element id or
                // come back null.
                famAssembly = (ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, WindowsAssemblyName.AssemblyParameterName);
                windowassembly = (ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue(fs.Symbol, WindowsAssemblyName.AssemblyParameterName);
            }
            else if (window is FamilySymbol)
            {
                // For a type, both reads hit the same element, so the two values are either both
                // null or the same id.
                famAssembly = (ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue(window, WindowsAssemblyName.AssemblyParameterName);
                windowassembly = (ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue((FamilySymbol)window, WindowsAssemblyName.AssemblyParameterName);
            }
            // One value set gives that id; both set and equal gives the id; both set but
            // different, or none set, gives null. E.g. 5001 and null give 5001, while 5001 and
            // 5002 give null. Elements of other kinds also give null.
            if (windowassembly != null && famAssembly == null)
            {
                return windowassembly;
            }
            else if (windowassembly == null && famAssembly != null)
            {
                return famAssembly;
            }
            else if (windowassembly != null && famAssembly != null)
            {
                if (windowassembly == famAssembly)
                {
                    return famAssembly;
                }
            }
            return null;
        }

        private void fillTreeViewFiltered(HashSet<ElementId> filteredFamilies)
        {
            try
            {
                // Groups the ids that resolve to types by category name, then by family name; the
                // query is lazy and runs only when a type id is met below.
                var queryWithSubGroups = from e in filteredFamilies
                                         let fs = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, e) as FamilySymbol
                                         where fs != null
                                         group fs by fs.Category.Name into g
                                         select new
                                         {
                                             BaseGroupKey = g.Key,
                                             SubGroups = from g2 in g
                                                         group g2 by g2.Family.Name into cg
                                                         select cg
                                         };

                bool familiesTree = false;
                // familyHash is read as category ids; each pass gathers the families of one
                // category under one root.
                foreach (var catId in familyHash)
                {
                    TreeNode? catNode = null;
                    #region Category nesting
                    foreach (var fid in filteredFamilies)
                    {
                        var ele = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, fid);

                        if (ele is Family)
                        {
                            var fam = ele as Family;
                            // Families join the current category by their FamilyCategory id;
                            // families of other categories are added on their own pass.
                            if (fam.FamilyCategory.Id == catId)
                            {
                                // The root is made only on the first matching family, so a
                                // category without families adds no node.
                                if (catNode == null)
                                {
                                    catNode = new TreeNode(fam.FamilyCategory.Name);
                                    catNode.Tag = new TreeNodeTagInfo(catId, null, null);
                                }
                                TreeNode node = new TreeNode(fam.Name);
                                foreach (var subEle in fam.Symbols())
                                {
                                    TreeNode subNode = new TreeNode(subEle.Name);
                                    TreeNodeTagInfo ft;
                                    if (changeImage)
                                    {
                                        ElementId assId = null;
                                        if (catId.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                                        {
                                            assId = GetAssemblyId(subEle);

                                        }
                                        else if (catId.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                                        {
                                            assId = GetAssemblyId(subEle);
                                        }
                                        // As in fillTreeView, a window or door type naming an
                                        // assembly type gets the assembly type's preview while
                                        // keeping its own id.
                                        if (assId != null)
                                        {
                                            var asStB = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assId);
                                            FamilySymbol assF = (FamilySymbol)asStB;
                                            ft = new TreeNodeTagInfo(catId, subEle.Id, assF.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                        }
                                        else
                                        {
                                            ft = new TreeNodeTagInfo(catId, subEle.Id, subEle.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                        }
                                    }
                                    else
                                    {
                                        ft = new TreeNodeTagInfo(catId, subEle.Id, subEle.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                    }
                                    subNode.Tag = ft;
                                    node.Nodes.Add(subNode);
                                }
                                node.Tag = new TreeNodeTagInfo(catId, fam.Id, null);
                                catNode.Nodes.Add(node);
                            }
                        }
                        else if (ele is FamilySymbol)
                        {
                            // A root already built from family ids for this category is kept.
                            if (catNode != null)
                            {
                                familyTree.Nodes.Add(catNode);
                            }
                            // On the first type id, every type in the set is laid out across all
                            // categories at once and both loops stop, so the remaining ids and
                            // categories are not visited.
                            foreach (var item in queryWithSubGroups)
                            {
                                // A fresh root is started for each category group.
                                catNode = null;
                                foreach (var familyNameGroup in item.SubGroups)
                                {
                                    TreeNode node = null;
                                    FamilySymbol? fs = null;
                                    foreach (var familyType in familyNameGroup)
                                    {
                                        if (catNode == null)
                                        {
                                            catNode = new TreeNode(familyType.Category.Name);
                                            catNode.Tag = new TreeNodeTagInfo(familyType.Category.Id, null, null);
                                        }
                                        if (node == null)
                                        {
                                            node = new TreeNode(familyNameGroup.Key.ToString());
                                        }
                                        TreeNode subNode = new TreeNode(familyType.Name);
                                        fs = familyType;
                                        TreeNodeTagInfo ft;
                                        if (changeImage)
                                        {
                                            ElementId assId = null;
                                            if (fs.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                                            {
                                                assId = GetAssemblyId(familyType);

                                            }
                                            else if (fs.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                                            {
                                                assId = GetAssemblyId(familyType);
                                            }

                                            if (assId != null)
                                            {
                                                FamilySymbol assF = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assId);
                                                ft = new TreeNodeTagInfo(catId, familyType.Id, assF.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                            }
                                            else
                                            {
                                                ft = new TreeNodeTagInfo(familyType.Category.Id, familyType.Id, familyType.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                            }
                                        }
                                        else
                                        {
                                            ft = new TreeNodeTagInfo(familyType.Category.Id, familyType.Id, familyType.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                        }
                                        subNode.Tag = ft;
                                        node.Nodes.Add(subNode);
                                        // Set for every type, so the family node ends up tagged
                                        // with the last type's family id.
                                        node.Tag = new TreeNodeTagInfo(familyType.Category.Id, fs.Family.Id, null);
                                    }
                                    // Empty family nodes and, further down, empty category roots
                                    // are left out.
                                    if (node != null && node.Nodes.Count > 0)
                                    {
                                        catNode.Nodes.Add(node);
                                    }

                                }
                                if (catNode != null && catNode.Nodes.Count > 0)
                                {
                                    familyTree.Nodes.Add(catNode);
                                }
                            }
                            familiesTree = true;

                            break;
                        }
                    }
                    if (familiesTree == true)
                    {
                        break;
                    }
                    #endregion
                    // Adds the root built from families for this category.
                    if (catNode != null)
                    {
                        familyTree.Nodes.Add(catNode);
                    }

                }

                // Clearing first makes AfterSelect run for the first root and refill the image
                // list.
                if (familyTree.Nodes.Count != 0)
                {
                    familyTree.SelectedNode = null;
                    familyTree.SelectedNode = familyTree.Nodes[0];
                    ListViewImages.Refresh();
                }
                else
                {
                    ListViewImages.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        #region DataFiller
        private void fillTreeView()
        {
            // Adds one root per category id in familyHash without clearing the tree or selecting a
            // node; categories without element types add nothing.
            foreach (ElementId categoryId in familyHash)
            {
                IList<Element> eleList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();
                if (eleList.Count != 0)
                {
                    // The as-cast drops element types that are not family types; families are
                    // sorted by name before grouping.
                    var query = from e in eleList
                                let fs = e as FamilySymbol
                                where fs != null
                                orderby fs.Family.Name ascending
                                group fs by fs.Family.Name into g
                                select g;
                    TreeNode catNode = new TreeNode(eleList[0].Category.Name);
                    catNode.Tag = new TreeNodeTagInfo(categoryId, null, null);

                    foreach (var item in query)
                    {
                        TreeNode node = new TreeNode(item.Key.ToString());
                        FamilySymbol famSymbol = null;
                        foreach (var subItem in item)
                        {
                            TreeNode subNode = new TreeNode(subItem.Name);
                            famSymbol = subItem;
                            TreeNodeTagInfo ft;
                            if (changeImage)
                            {
                                ElementId assId = null;

                                if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Windows)
                                {
                                    assId = GetAssemblyId(subItem);

                                }
                                else if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                                {
                                    assId = GetAssemblyId(subItem);
                                }

                                if (assId != null)
                                {
                                    FamilySymbol assF = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assId);
                                    ft = new TreeNodeTagInfo(categoryId, subItem.Id, assF.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                }
                                else
                                {
                                    ft = new TreeNodeTagInfo(categoryId, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                }
                            }
                            else
                            {
                                ft = new TreeNodeTagInfo(categoryId, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                            }
                            subNode.Tag = ft;
                            node.Nodes.Add(subNode);
                        }
                        node.Tag = new TreeNodeTagInfo(categoryId, famSymbol.Family.Id, null);
                        catNode.Nodes.Add(node);
                    }
                    familyTree.Nodes.Add(catNode);
                }
            }
        }

        private void FillDataTable(ElementId categoryId)
        {
            // Adds one row per family type of the category; other element types add nothing and
            // InstanceID stays DBNull.
            foreach (Element ele in new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements())
            {
                if (ele is FamilySymbol)
                {
                    FamilySymbol eleSym = ele as FamilySymbol;

                    DataRow row = DataTable.NewRow();
                    row["CategoryID"] = eleSym.Category.Id;
                    row["CategoryName"] = eleSym.Category.Name;
                    row["FamilyID"] = eleSym.Family.Id;
                    row["FamilyName"] = eleSym.Family.Name;
                    row["TypeID"] = eleSym.Id;
                    row["TypeName"] = eleSym.Name;
                    _dataTable.Rows.Add(row);
                }
            }
        }

        private void FillDataTableAssemblies(ElementId categoryId, List<long> selectedElementsIds)
        {
             Dictionary<Family, string> familyNamesHashSet = new Dictionary<Family, string>();
             Dictionary<string, FamilyInstance> typeNamesHashSet = new Dictionary<string, FamilyInstance>();
             List<Family> families = new List<Family>();
             List<string> names = new List<string>();
            List<FamilyInstance> fsList = new List<FamilyInstance>();

            foreach (long item in selectedElementsIds)
            {
               // Each id must name a family instance; the cast throws otherwise.
               FamilyInstance fs = (FamilyInstance)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, item);
               // A later instance of a family already listed is skipped.
               if (familyNamesHashSet.Keys.Any(f => f.Id == fs.Symbol.Family.Id))
               {
                   continue;
               }
               fsList.Add(fs);
               names.Add(fs.Symbol.Name);
               families.Add(fs.Symbol.Family);
               // Maps each instance's family to its type name.
               familyNamesHashSet.Add(fs.Symbol.Family, fs.Symbol.Name);
            }
             // i pairs the k-th dictionary entry with the k-th selected instance, so the row's
             // InstanceID comes from fsList by position.
             int i = 0;
             foreach (var o in familyNamesHashSet)
             {
               var fs= fsList[i];
                i++;

                foreach (FamilySymbol sym in (o.Key).Symbols())
                 {
                    // Picks the family's type with the instance's type name; break keeps only the
                    // first, so each entry adds at most one row.
                    if (sym.Name == o.Value)
                    {


                        DataRow row = DataTable.NewRow();
                        row["CategoryID"] = sym.Category.Id;
                        row["CategoryName"] = sym.Category.Name;
                        row["FamilyID"] = o.Key.Id;
                        row["FamilyName"] = o.Key.Name;
                        row["TypeID"] = sym.Id;
                        row["TypeName"] = sym.Name;
                        row["InstanceID"] = fs.Id;

                        DataTable.Rows.Add(row);
                        break;
                    }

                 }

             }
        }

        private void FillDataTableAssembliesForReplace(ElementId categoryId)
        {
            string assPrefix = "";
            // For windows and doors the name filter is the assembly name constant.
            if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Windows)
            {
                assPrefix = WindowsAssemblyName.AssemblyNameConst;
            }
            else if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Doors)
            {
                assPrefix = WindowsAssemblyName.AssemblyNameConst;
            }

            // Collects window-category instances and types alike, whatever categoryId is; an
            // instance contributes the family of its type.
            var elementsAssembly = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Windows).ToElements();
            Dictionary<ElementId, Family> elementAssemblyIdsList = new Dictionary<ElementId, Family>();

            foreach (Element ele in elementsAssembly)
            {
                if (ele is FamilyInstance)
                {
                    FamilyInstance eleSym = ele as FamilyInstance;
                    // Families are deduplicated by id, so many instances of one family add it
                    // once.
                    if (isPrefixInStartOfFamilyName(eleSym.Symbol.Family.Name, assPrefix) && !elementAssemblyIdsList.Keys.Contains(eleSym.Symbol.Family.Id))
                    {
                        elementAssemblyIdsList.Add(eleSym.Symbol.Family.Id, eleSym.Symbol.Family);
                    }
                }
                else if (ele is FamilySymbol)
                {
                    FamilySymbol eleSym = ele as FamilySymbol;
                    if (isPrefixInStartOfFamilyName(eleSym.Family.Name, assPrefix) && !elementAssemblyIdsList.Keys.Contains(eleSym.Family.Id))
                    {
                        elementAssemblyIdsList.Add(eleSym.Family.Id, eleSym.Family);
                    }
                }
            }

            imageListAssemblies.Images.Clear();
            assemblyListView.Items.Clear();

            foreach (KeyValuePair<ElementId, Family> item in elementAssemblyIdsList)
            {
                // Every type of each collected family becomes a row in _dataTableAssemblies and an
                // item in assemblyListView.
                foreach (FamilySymbol sym in (item.Value).Symbols())
                {
                    DataRow row = _dataTableAssemblies.NewRow();
                    row["CategoryID"] = sym.Category.Id;
                    row["CategoryName"] = sym.Category.Name;
                    row["FamilyID"] = item.Key;
                    row["FamilyName"] = item.Value.Name;
                    row["TypeID"] = sym.Id;
                    row["TypeName"] = sym.Name;
                    _dataTableAssemblies.Rows.Add(row);
                    ListViewItem itemList = new ListViewItem();
                    System.Drawing.Bitmap bm = sym.GetPreviewImage(new System.Drawing.Size(128, 128));
                    // Types without a preview get a blank 128×128 bitmap, so every item finds an
                    // image under its key.
                    if (bm == null)
                    {
                        bm = new Bitmap(128, 128);
                    }
                    // The key is the type id as text, e.g. id 345678 gives "345678", and ImageKey
                    // uses the same string.
                    imageListAssemblies.Images.Add(sym.Id.IntOrLong().ToString(), bm);
                    var ee = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, sym.Id);
                    FamilySymbol fsN = ee as FamilySymbol;
                    // The label is the type's family name parameter, and the Tag keeps the type id
                    // for selection handlers.
                    itemList.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(fsN, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                    itemList.ImageKey = sym.Id.IntOrLong().ToString();
                    itemList.Tag =sym.Id;
                    assemblyListView.Items.Add(itemList);
                }
            }
            assemblyListView.Refresh();
        }
        public void FillDataTableAssembliesForReplaceFiltered(HashSet<ElementId> filteredFamilies)
        {
            LanmeNo.ElementUtils.DocumentUtils.GetAllDocuments(_uiApp.ActiveUIDocument.Document);
            var elementsAssembly = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Windows).ToElements();
            // Clears table, images and list so only the given ids remain; _dataTableAssemblies
            // must already exist, which InitDataTable ensures.
            _dataTableAssemblies.Clear();
            imageListAssemblies.Images.Clear();
            assemblyListView.Clear();
            // A family id adds every type of the family, a type id adds just that type, and other
            // ids add nothing.
            foreach (var b in filteredFamilies)
            {
                Element ele = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, b);
                if (ele is Family)
                {
                    var fam = ele as Family;
                    foreach (FamilySymbol sym in fam.Symbols())
                    {
                        DataRow row = _dataTableAssemblies.NewRow();
                        row["CategoryID"] = sym.Category.Id;
                        row["CategoryName"] = sym.Category.Name;
                        row["FamilyID"] = fam.Id;
                        row["FamilyName"] = fam.Name;
                        row["TypeID"] = sym.Id;
                        row["TypeName"] = sym.Name;
                        _dataTableAssemblies.Rows.Add(row);
                        ListViewItem item = new ListViewItem();
                        System.Drawing.Bitmap bm = sym.GetPreviewImage(new System.Drawing.Size(128, 128));
                        if (bm == null)
                        {
                            bm = new Bitmap(128, 128);
                        }
                        imageListAssemblies.Images.Add(sym.Id.IntOrLong().ToString(), bm);
                        item.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(sym, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                        item.ImageKey = sym.Id.IntOrLong().ToString();
                        item.Tag = sym.Id;
                        assemblyListView.Items.Add(item);
                    }
                }
                else if (ele is FamilySymbol)
                {
                    FamilySymbol eleSym = ele as FamilySymbol;
                    DataRow row = _dataTableAssemblies.NewRow();
                    row["CategoryID"] = eleSym.Category.Id;
                    row["CategoryName"] = eleSym.Category.Name;
                    row["FamilyID"] = eleSym.Family.Id;
                    row["FamilyName"] = eleSym.Family.Name;
                    row["TypeID"] = eleSym.Id;
                    row["TypeName"] = eleSym.Name;
                    _dataTableAssemblies.Rows.Add(row);
                    ListViewItem item = new ListViewItem();
                    System.Drawing.Bitmap bm = eleSym.GetPreviewImage(new System.Drawing.Size(128, 128));
                    if (bm == null)
                    {
                        bm = new Bitmap(128, 128);
                    }
                    imageListAssemblies.Images.Add(eleSym.Id.IntOrLong().ToString(), bm);
                    item.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(eleSym, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                    item.ImageKey = eleSym.Id.IntOrLong().ToString();
                    item.Tag = eleSym.Id;
                    assemblyListView.Items.Add(item);
                }

            }
            assemblyListView.Refresh();
        }

        public bool isPrefixInStartOfFamilyName(string name, string prefix)
        {
            // Checks for prefix anywhere in name, not only at its start; e.g. name "Door-ABC" with
            // prefix "ABC" gives true. A null name throws.
            return name.Contains(prefix);
        }

        private void FillDataTable(HashSet<ElementId> familiesHash)
        {
            // Builds the tree straight from the collector rather than from the table, and clears
            // it first.
            familyTree.Nodes.Clear();
            foreach (ElementId categoryId in familiesHash)
            {
                IList<Element> eleList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();
                if (eleList.Count != 0)
                {
                    var query = from e in eleList
                                let fs = e as FamilySymbol
                                where fs != null
                                orderby fs.Family.Name ascending
                                group fs by fs.Family.Name into g
                                select g;
                    // The root text comes from the first element type's category; a category whose
                    // element types include no family types still gets an empty root.
                    TreeNode catNode = new TreeNode(eleList[0].Category.Name);
                    catNode.Tag = new TreeNodeTagInfo(categoryId, null, null);

                    foreach (var item in query)
                    {
                        TreeNode node = new TreeNode(item.Key.ToString());
                        FamilySymbol famSymbol = null;
                        foreach (var subItem in item)
                        {
                            TreeNode subNode = new TreeNode(subItem.Name);
                            famSymbol = subItem;
                            // Uses the type's own preview; no assembly lookup is done on this
                            // path.
                            TreeNodeTagInfo ft = new TreeNodeTagInfo(categoryId, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                            subNode.Tag = ft;
                            node.Nodes.Add(subNode);
                        }
                        node.Tag = new TreeNodeTagInfo(categoryId, famSymbol.Family.Id, null);
                        catNode.Nodes.Add(node);
                    }
                    familyTree.Nodes.Add(catNode);
                    // The same types then go into the table, so filters and
                    // removeFamilyFormDataTable can work on them.
                    foreach (Element ele in eleList)
                    {
                        if (ele is FamilySymbol)
                        {
                            FamilySymbol eleSym = ele as FamilySymbol;
                            DataRow row = DataTable.NewRow();
                            row["CategoryID"] = eleSym.Category.Id;
                            row["CategoryName"] = eleSym.Category.Name;
                            row["FamilyID"] = eleSym.Family.Id;
                            row["FamilyName"] = eleSym.Family.Name;
                            row["TypeID"] = eleSym.Id;
                            row["TypeName"] = eleSym.Name;
                            _dataTable.Rows.Add(row);
                        }
                    }
                }
            }
        }
        private void FillDataTable(HashSet<ElementId> familiesHash, List<FamilyPlacementType> placementTypes, Predicate<FamilySymbol> additionalFilter = null)
        {
            familyTree.Nodes.Clear();
            if (additionalFilter == null)
            {
                // A null filter becomes one that accepts every type.
                additionalFilter = (x) => true;
            }
            foreach (ElementId categoryId in familiesHash)
            {
                IList<Element> eleList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();
                if (eleList.Count != 0)
                {
                    // Placement type and additionalFilter decide which types reach the tree; a
                    // family whose placement type is not listed is left out entirely.
                    var query = from e in eleList
                                let fs = e as FamilySymbol
                                where fs != null
                                where placementTypes.Contains(fs.Family.FamilyPlacementType) && additionalFilter(fs)
                                orderby fs.Family.Name ascending
                                group fs by fs.Family.Name into g
                                select g;
                    TreeNode catNode = new TreeNode(eleList[0].Category.Name);
                    catNode.Tag = new TreeNodeTagInfo(categoryId, null, null);

                    foreach (var item in query)
                    {
                        TreeNode node = new TreeNode(item.Key.ToString());
                        FamilySymbol famSymbol = null;
                        foreach (var subItem in item)
                        {
                            TreeNode subNode = new TreeNode(subItem.Name);
                            famSymbol = subItem;
                            TreeNodeTagInfo ft = new TreeNodeTagInfo(categoryId, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                            subNode.Tag = ft;
                            node.Nodes.Add(subNode);
                        }
                        node.Tag = new TreeNodeTagInfo(categoryId, famSymbol.Family.Id, null);
                        catNode.Nodes.Add(node);
                    }
                    familyTree.Nodes.Add(catNode);
                    // The rows are added for every family type of the category, without the
                    // placement or additionalFilter test, so the table can hold types the tree
                    // does not show.
                    foreach (Element ele in eleList)
                    {
                        if (ele is FamilySymbol)
                        {
                            FamilySymbol eleSym = ele as FamilySymbol;
                            DataRow row = DataTable.NewRow();
                            row["CategoryID"] = eleSym.Category.Id;
                            row["CategoryName"] = eleSym.Category.Name;
                            row["FamilyID"] = eleSym.Family.Id;
                            row["FamilyName"] = eleSym.Family.Name;
                            row["TypeID"] = eleSym.Id;
                            row["TypeName"] = eleSym.Name;
                            _dataTable.Rows.Add(row);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Sets a flag for the Family Instance tag.
        /// </summary>
        public void FamilyInstanceTag()
        {
            // With fsTag false, items built from tree nodes are tagged with the looked-up
            // element's id, and items added by the one-argument addTypeImagesToListView in onlyOne
            // mode get no Tag.
            fsTag = false;
        }

        private void InitDataTable()
        {
            // _dataTable carries InstanceID for the assembly-mode rows; the id columns hold
            // ElementId objects, so reads cast them back to ElementId.
            _dataTable = new DataTable("Elements");
            _dataTable.Columns.Add("CategoryID", typeof(ElementId));
            _dataTable.Columns.Add("CategoryName", typeof(string));
            _dataTable.Columns.Add("FamilyID", typeof(ElementId));
            _dataTable.Columns.Add("FamilyName", typeof(string));
            _dataTable.Columns.Add("TypeID", typeof(ElementId));
            _dataTable.Columns.Add("TypeName", typeof(string));
            _dataTable.Columns.Add("InstanceID", typeof(ElementId));

            // The assembly table has the same columns except InstanceID and is filled only by the
            // assembly fill methods.
            _dataTableAssemblies = new DataTable("Elements");
            _dataTableAssemblies.Columns.Add("CategoryID", typeof(ElementId));
            _dataTableAssemblies.Columns.Add("CategoryName", typeof(string));
            _dataTableAssemblies.Columns.Add("FamilyID", typeof(ElementId));
            _dataTableAssemblies.Columns.Add("FamilyName", typeof(string));
            _dataTableAssemblies.Columns.Add("TypeID", typeof(ElementId));
            _dataTableAssemblies.Columns.Add("TypeName", typeof(string));
        }

        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            // Groups all rows by family name in name order; GroupBy and OrderBy read every row
            // before the first group is returned, so rows removed inside the loop do not disturb
            // the iteration.
            foreach (var row in _dataTable.AsEnumerable()
            .Select(myRow => new { myRow, fs = myRow })
            .GroupBy(a => a.myRow.Field<string>("FamilyName"), a => a.fs)
            .OrderBy(g => g.Key))
            {
                Family fam = null;
                foreach (DataRow rowInner in row)
                {
                    // The family is taken from the first row's type, then the loop breaks.
                    ElementId elemSubItemId = (ElementId)rowInner["TypeId"];
                    FamilySymbol fsX = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elemSubItemId);
                    fam = fsX.Family;
                    break;
                }

                if (fam != null)
                {
                    // Only Integer, Double and String are compared; None and ElementId leave the
                    // family in place.
                    switch (st)
                    {
                        case StorageType.None:

                            break;
                        case StorageType.Integer:
                            {
                                // parameterValue must box exactly the matching type; e.g. a boxed
                                // long for Integer throws InvalidCastException when unboxed to
                                // int.
                                if ((int)ElementUtils.ParameterUtilsAc.GetParameterValue(fam, parameter) == (int)parameterValue)
                                {
                                    // Each removal rebuilds the tree at once from the remaining
                                    // rows.
                                    removeFamilyFormDataTable(fam);
                                }
                                break;
                            }
                        case StorageType.Double:
                            {
                                // Doubles are compared exactly, so 0.5 matches a stored 0.5 but
                                // not 0.5000001.
                                if ((double)ElementUtils.ParameterUtilsAc.GetParameterValue(fam, parameter) == (double)parameterValue)
                                {
                                    removeFamilyFormDataTable(fam);

                                }
                                break;
                            }
                        case StorageType.String:
                            {
                                if ((string)ElementUtils.ParameterUtilsAc.GetParameterValue(fam, parameter) == (string)parameterValue)
                                {
                                    removeFamilyFormDataTable(fam);

                                }
                                break;
                            }
                        case StorageType.ElementId:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            // Same grouping as the exclude filter, but families whose value differs from
            // parameterValue are removed, so only matching families stay.
            foreach (var row in _dataTable.AsEnumerable()
            .Select(myRow => new { myRow, fs = myRow })
            .GroupBy(a => a.myRow.Field<string>("FamilyName"), a=>a.fs)
            .OrderBy(g => g.Key))
            {
                Family fam = null;
                foreach (DataRow rowInner in row)
                {
                    ElementId elemSubItemId = (ElementId)rowInner["TypeId"];
                    FamilySymbol fsX = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elemSubItemId);
                    fam = fsX.Family;
                    break;
                }

                if (fam != null)
                {
                    switch (st)
                    {
                        case StorageType.None:

                            break;
                        case StorageType.Integer:
                            {
                                if ((int)ElementUtils.ParameterUtilsAc.GetParameterValue(fam, parameter) == (int)parameterValue)
                                {

                                }
                                else
                                {
                                    // A family whose value differs is dropped; e.g. with
                                    // parameterValue 1, families reading 0 or 2 are removed and
                                    // those reading 1 stay.
                                    removeFamilyFormDataTable(fam);
                                }
                                break;
                            }
                        case StorageType.Double:
                            {
                                if ((double)ElementUtils.ParameterUtilsAc.GetParameterValue(fam, parameter) == (double)parameterValue)
                                {

                                }
                                else
                                {
                                    removeFamilyFormDataTable(fam);

                                }
                                break;
                            }
                        case StorageType.String:
                            {
                                if ((string)ElementUtils.ParameterUtilsAc.GetParameterValue(fam, parameter) == (string)parameterValue)
                                {

                                }
                                else
                                {
                                    removeFamilyFormDataTable(fam);

                                }
                                break;
                            }
                        case StorageType.ElementId:
                            break;
                        default:
                            break;
                    }
                }
            }
            // Unlike the exclude filter, the Revit selection is highlighted again in the rebuilt
            // tree.
            ReselectLeavesForWindowsCase();
        }

        private void ReselectLeavesForWindowsCase()
        {

            try
            {
                // Rereads the current Revit selection each time, so it reflects what is selected
                // now rather than at Init.
                HashSet<long> intialElementsTypeId = null;
                List<Element> initialSelectedElements = null;
                initialSelectedElements = GetElementsFromSelection(initialSelectedElements);
                // With no family instances selected, the tree selection is left as it is.
                if (initialSelectedElements != null && initialSelectedElements.Count > 0)
                {
                    intialElementsTypeId = GetElementsTypeIds(intialElementsTypeId, initialSelectedElements);
                    if (familyTree.Nodes.Count > 0)
                    {
                        if (intialElementsTypeId != null && intialElementsTypeId.Count > 0)
                        {
                            // Reset so a match in the rebuilt tree can take the selection.
                            _nodeSelected = false;
                            foreach (TreeNode node in familyTree.Nodes)
                            {
                                SetExpandedNode(node, intialElementsTypeId);
                            }
                            if (_nodeSelected == false)
                            {
                                SelectFirstNode();
                            }
                        }
                        else
                        {
                            // The selected instances gave no readable type ids, so the root is
                            // chosen.
                            SelectFirstNode();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private static HashSet<long> GetElementsTypeIds(HashSet<long> intialElementsTypeId, List<Element> initialSelectedElements)
        {
            try
            {
                // The incoming set is replaced by a new one; the argument serves only as the
                // variable returned.
                intialElementsTypeId = new HashSet<long>();
                foreach (var element in initialSelectedElements)
                {
                    // A failure on one element skips that element; the outer catch returns null
                    // only when the loop itself fails.
                    try
                    {
                        if (element is FamilyInstance)
                        {
                            FamilySymbol elmentType = ((FamilyInstance)element).Symbol;
                            if (elmentType != null && elmentType.Id != null)
                            {
                                if (intialElementsTypeId.Contains(elmentType.Id.IntOrLong()) == false)
                                {
                                    intialElementsTypeId.Add(elmentType.Id.IntOrLong());
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                }
                return intialElementsTypeId;
            }
            catch
            {

                return null;
            }
            
        }

        private List<Element> GetElementsFromSelection(List<Element> initialSelectedElements)
        {
            try
            {
                // Returns the argument unchanged when the selection is empty, otherwise a new list
                // of its family instances; null when reading the selection throws.
                var initialSelectedElementsInEditor = LanmeNo.ElementUtils.SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
                if (_uiApp != null && _uiApp != null && _uiApp.ActiveUIDocument != null && LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(initialSelectedElementsInEditor) == false)
                {
                    initialSelectedElements = new List<Element>();
                    foreach (var item in initialSelectedElementsInEditor)
                    {
                        if (item != null && item is FamilyInstance)
                        {
                            initialSelectedElements.Add(item);
                        }
                    }
                }

                return initialSelectedElements;
            }
            catch
            {

                return null;
            }
            
        }

        private void removeFamilyFormDataTable(Family fam)
        {
            // Rows are collected first and deleted afterwards, because deleting while enumerating
            // Rows would change the collection under the loop.
            List<DataRow> rowsToRemove = new List<DataRow>();
            foreach (DataRow row1 in this._dataTable.Rows)
            {
                // "FamilyId" reaches the "FamilyID" column through DataRow's case-insensitive
                // lookup.
                if ((ElementId)row1["FamilyId"] == fam.Id)
                {
                    rowsToRemove.Add(row1);
                    _dataTable.AcceptChanges();
                }
            }
            foreach (DataRow rowR in rowsToRemove)
            {
                // Delete only marks a row; the AcceptChanges that follows removes the marked rows
                // from the table.
                rowR.Delete();
            }
            _dataTable.AcceptChanges();
            // Rebuilds the tree for _catId, the category stored by the single-category Init
            // overloads.
            if (_catId != null)
            {
                fillTreeView(_catId);
            }
            else
            {
                // Without a single category, the family's nodes are removed from the shown tree.
                foreach (TreeNode catNode in familyTree.Nodes)
                {
                    foreach (TreeNode node in catNode.Nodes.Cast<TreeNode>().ToList())
                    {
                        TreeNodeTagInfo info = node.Tag as TreeNodeTagInfo;
                        if (info != null && info.TypeId == fam.Id)
                        {
                            node.Remove();
                        }
                    }
                }
                ListViewImages.Clear();
                familyTree.SelectedNode = null;
                SelectFirstNode();
            }
        }
        private List<Family> getSkylightFamilies()
        {
            // Groups all window types of the document by family name.
            var query = from e in new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategory(BuiltInCategory.OST_Windows).WhereElementIsElementType().ToElements()
                        let fs = e as FamilySymbol
                        where fs != null
                        orderby fs.Family.Name ascending
                        group fs by fs.Family.Name into g
                        select g;
            List<Family> skylightFamilies = new List<Family>();

            foreach (var a in query)
            {
                foreach (FamilySymbol fs in a)
                {
                    // A family is added when its FAMILY_WINDOW_TYPE_PARAM integer equals 4; break
                    // adds each family once per group, even though all its types would pass.
                    if ((int)ElementUtils.ParameterUtilsAc.GetParameterValue(fs.Family, BuiltInParameter.FAMILY_WINDOW_TYPE_PARAM) == 4)
                    {
                        skylightFamilies.Add(fs.Family);
                        break;
                    }
                }
            }
            return skylightFamilies;
        }

        /// <summary>
        /// Fills the family data with one family.
        /// </summary>
        /// <param name="familyId">Gets or sets the ElementId of the family.</param>
        private void FillWithOneFamily(ElementId familyId)
        {
            // familyId is used as a category id for the collector, so it must name a category.
            IList<Element> eleList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(familyId).WhereElementIsElementType().ToElements();
            if (eleList.Count == 0)
            {
                return;
            }

            var query = from e in eleList
                        let fs = e as FamilySymbol
                        where fs != null
                        orderby fs.Family.Name ascending
                        group fs by fs.Family.Name into g
                        select g;
            TreeNode catNode = new TreeNode(eleList[0].Category.Name);
            // Tags differ from the other fill methods: the root puts familyId in the category
            // slot, leaves carry the family's id there, and family nodes carry null.
            catNode.Tag = new TreeNodeTagInfo(familyId, null, null);
            List<Family> families = new List<Family>();
            foreach (var a in query)
            {
                foreach (FamilySymbol fs in a)
                {
                    // Keeps only families whose FAMILY_WINDOW_TYPE_PARAM integer equals 4, adding
                    // each once through break.
                    if ((int)ElementUtils.ParameterUtilsAc.GetParameterValue(fs.Family, BuiltInParameter.FAMILY_WINDOW_TYPE_PARAM) == 4)
                    {
                        families.Add(fs.Family);
                        break;
                    }
                }
            }
            if (families.Count != 0)
            {
                foreach (Family famSymbol in families)
                {

                    TreeNode node = new TreeNode(famSymbol.Name);
                    foreach (FamilySymbol subItem in famSymbol.Symbols())
                    {
                        TreeNode subNode = new TreeNode(subItem.Name);
                        TreeNodeTagInfo ft = new TreeNodeTagInfo(famSymbol.Id, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        subNode.Tag = ft;
                        node.Nodes.Add(subNode);
                    }
                    node.Tag = new TreeNodeTagInfo(null, famSymbol.Id, null);
                    catNode.Nodes.Add(node);
                }
                // Appends the root only when at least one family passed, and never clears the
                // tree.
                familyTree.Nodes.Add(catNode);
            }
        }
        public void excludingSkylights(ElementId categoryId)
        {
            IList<Element> eleList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();
            if (eleList.Count == 0)
            {
                return;
            }

            var query = from e in eleList
                        let fs = e as FamilySymbol
                        where fs != null
                        orderby fs.Family.Name ascending
                        group fs by fs.Family.Name into g
                        select g;
            TreeNode catNode = new TreeNode(eleList[0].Category.Name);
            catNode.Tag = new TreeNodeTagInfo(categoryId, null, null);

            foreach (var item in query)
            {
                TreeNode node = new TreeNode(item.Key.ToString());
                FamilySymbol famSymbol = null;
                bool isSkylight = false;
                foreach (FamilySymbol subItem in item)
                {
                    // All types of a group share one family, so the first type decides; a matching
                    // family breaks out before any leaf is added and the family node is dropped.
                    if ((int)ElementUtils.ParameterUtilsAc.GetParameterValue(subItem.Family, BuiltInParameter.FAMILY_WINDOW_TYPE_PARAM) == 4)
                    {
                        isSkylight = true;
                        break;
                    }
                    TreeNode subNode = new TreeNode(subItem.Name);
                    famSymbol = subItem;
                    TreeNodeTagInfo ft = new TreeNodeTagInfo(categoryId, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                    subNode.Tag = ft;
                    node.Nodes.Add(subNode);
                }
                if (!isSkylight)
                {
                    node.Tag = new TreeNodeTagInfo(categoryId, famSymbol.Family.Id, null);
                    catNode.Nodes.Add(node);
                }
            }
            // The root is appended even when every family was excluded, and existing nodes are
            // kept.
            familyTree.Nodes.Add(catNode);

        }
        /// <summary>
        /// Fills the tree view with the families.
        /// </summary>
        /// <param name="categoryId">Gets or sets the ElementId of the category to fill in the tree view.</param>
        /// <param name="showAll">Gets or sets a boolean value for whether to show all families or not.</param>
        public void FillWithFamilies(ElementId categoryId, bool showAll)
        {
            if (showAll)
            {
                // This local set hides the familyHash field, so the field keeps its value.
                HashSet<ElementId> familyHash = new HashSet<ElementId>();
                // FillCategories replaces the set with a fixed list of model categories; only
                // those with element types get a root.
                FillCategories(_uiApp.ActiveUIDocument.Document, ref familyHash);

                foreach (ElementId catId in familyHash)
                {
                    IList<Element> eleList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(catId).WhereElementIsElementType().ToElements();
                    if (eleList.Count != 0)
                    {
                        var query = from e in eleList
                                    let fs = e as FamilySymbol
                                    where fs != null
                                    orderby fs.Family.Name ascending
                                    group fs by fs.Family.Name into g
                                    select g;
                        TreeNode catNode = new TreeNode(eleList[0].Category.Name);
                        catNode.Tag = new TreeNodeTagInfo(catId, null, null);

                        foreach (var item in query)
                        {
                            TreeNode node = new TreeNode(item.Key.ToString());
                            FamilySymbol famSymbol = null;
                            foreach (FamilySymbol subItem in item)
                            {
                                TreeNode subNode = new TreeNode(subItem.Name);
                                famSymbol = subItem;
                                TreeNodeTagInfo ft = new TreeNodeTagInfo(catId, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                subNode.Tag = ft;
                                node.Nodes.Add(subNode);
                            }
                            node.Tag = new TreeNodeTagInfo(catId, famSymbol.Family.Id, null);
                            catNode.Nodes.Add(node);
                        }
                        familyTree.Nodes.Add(catNode);
                    }
                }
            }
            else
            {
                // A single category without element types adds nothing; neither branch clears the
                // tree or selects a node.
                IList<Element> eleList = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();
                if (eleList.Count == 0)
                {
                    return;
                }

                var query = from e in eleList
                            let fs = e as FamilySymbol
                            where fs != null
                            orderby fs.Family.Name ascending
                            group fs by fs.Family.Name into g
                            select g;
                TreeNode catNode = new TreeNode(eleList[0].Category.Name);
                catNode.Tag = new TreeNodeTagInfo(categoryId, null, null);

                foreach (var item in query)
                {
                    TreeNode node = new TreeNode(item.Key.ToString());
                    FamilySymbol famSymbol = null;
                    foreach (FamilySymbol subItem in item)
                    {
                        TreeNode subNode = new TreeNode(subItem.Name);
                        famSymbol = subItem;
                        TreeNodeTagInfo ft = new TreeNodeTagInfo(categoryId, subItem.Id, subItem.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        subNode.Tag = ft;
                        node.Nodes.Add(subNode);
                    }
                    node.Tag = new TreeNodeTagInfo(categoryId, famSymbol.Family.Id, null);
                    catNode.Nodes.Add(node);
                }
                familyTree.Nodes.Add(catNode);
            }
        }
        private void familyTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes without a tag are ignored; every node built by the fill methods has one.
            TreeNodeTagInfo treeNodeTagInfo = (TreeNodeTagInfo)e.Node.Tag;
            if (treeNodeTagInfo == null)
            {
                return;
            }
            ImageListImagesLarge.Images.Clear();
            // Level 0 is a category root: the list shows every type under all of its families.
            if (e.Node.Level == 0)
            {
                ListViewImages.Clear();
                ListViewImages.Scrollable = true;
                addCategoryImagesToListView(treeNodeTagInfo.CategoryId, e.Node);
                ListViewImages.Refresh();
            }
            // Level 1 is a family node: the list shows its direct type leaves.
            if (e.Node.Level == 1)
            {
                ListViewImages.Clear();
                addTypeImagesToListView(treeNodeTagInfo.TypeId, e.Node);
            }
            // Level 2 is a type leaf: the list shows one item, looked up again from the document.
            if (e.Node.Level == 2)
            {
                ListViewImages.Clear();
                addCTypeImagesToListView(treeNodeTagInfo.TypeId);
            }
        }

        private void addCategoryImagesToListView(ElementId catId, TreeNode rootNode)
        {
            List<ListViewItem> items = new List<ListViewItem>();
            foreach (TreeNode node in rootNode.Nodes)
            {
                foreach (TreeNode subNode in node.Nodes)
                {
                    TreeNodeTagInfo info = (TreeNodeTagInfo)subNode.Tag;
                    // A missing preview is replaced by a blank bitmap and written back into the
                    // tag, so later selections reuse it.
                    if (info.PreviewImage == null)
                    {
                        info.PreviewImage = new Bitmap(128, 128);
                    }
                    ListViewItem item = new ListViewItem();
                    // The image key and the item's ImageKey are both the type id's numeric text,
                    // which links the item to its picture.
                    ImageListImagesLarge.Images.Add(info.TypeId.IntOrLong().ToString(), info.PreviewImage);

                    var ele = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, info.TypeId);
                    FamilySymbol fs = ele as FamilySymbol;
                    item.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                    // In assembly mode the label becomes e.g. "Window / 1200x1500", plus a second
                    // line "AssemblyFamily : 1400x1700" when the type names an assembly type.
                    if (assemblys)
                    {
                        string assSize = " / " + getWxH(fs);

                        item.Text += assSize;
                        ElementId dr = GetAssemblyId(fs);
                        if (dr != null)
                        {
                            FamilySymbol assFs = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, dr);
                            item.Text += "\n" + assFs.Family.Name + " : " + getWxH(assFs);
                        }
                    }

                    item.ImageKey = info.TypeId.IntOrLong().ToString();
                    if (fsTag)
                    {
                        item.Tag = info.TypeId;
                    }
                    else
                    {
                        item.Tag = ele.Id;
                    }
                    items.Add(item);
                }
            }
            if (items != null)
            {
                ListViewImages.Items.AddRange(items.ToArray());
            }
            // Selecting the first item raises SelectedIndexChanged, so selectedElementId follows
            // the new list at once.
            if (ListViewImages.Items.Count >= 1)
            {
                ListViewImages.Items[0].Selected = true;
            }
        }

        private string GetAssemblysWidthHeightAsString(FamilySymbol fs)
        {
            string assSize = string.Empty;
            // Returns " / " plus the assembly type's size text from FormatDefaultName, e.g. " /
            // 1200x1500", or an empty string when the type has no assembly id or the id is not a
            // type.
            if (GetAssemblyId(fs) != null)
            {
                ElementId ids = GetAssemblyId(fs);
                Element e = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, ids);
                if (e is FamilySymbol)
                {
                    FamilySymbol assFs = (FamilySymbol)e;
                    string assStr = FormatDefaultName(assFs);
                    assSize = " / " + assStr;
                }
            }

            return assSize;
        }

        private void addTypeImagesToListView(ElementId elementId, TreeNode rootNode)
        {
            List<ListViewItem> items = new List<ListViewItem>();
            // Same labels as the category view, but only for the family node's direct children.
            foreach (TreeNode node in rootNode.Nodes)
            {
                TreeNodeTagInfo info = (TreeNodeTagInfo)node.Tag;
                if (info.PreviewImage == null)
                {
                    info.PreviewImage = new Bitmap(128, 128);
                }
                ListViewItem item = new ListViewItem();
                ImageListImagesLarge.Images.Add(info.TypeId.IntOrLong().ToString(), info.PreviewImage);
                var ele = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, info.TypeId);
                FamilySymbol fs = ele as FamilySymbol;
                item.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                if(assemblys)
                {
                    string assSize = " / " + getWxH(fs);
                    item.Text += assSize;
                    ElementId dr = GetAssemblyId(fs);
                    if (dr != null)
                    {
                        FamilySymbol assFs = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, dr);
                        item.Text += "\n" + assFs.Family.Name + " : " + getWxH(assFs);
                    }
                }
                
                item.ImageKey = info.TypeId.IntOrLong().ToString();
                if (fsTag)
                {
                    item.Tag = info.TypeId;
                }
                else
                {
                    item.Tag = ele.Id;
                }
                items.Add(item);
            }
            if (items != null)
            {
                ListViewImages.Items.AddRange(items.ToArray());
            }
            if (ListViewImages.Items.Count >= 1)
            {
                ListViewImages.Items[0].Selected = true;
            }
        }

        private void addTypeImagesToListView(ElementId elementId)
        {
            // elementId must name a family; the cast throws for any other element.
            foreach (FamilySymbol fs in ((Family)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementId)).Symbols())
            {
                {
                    // In onlyOne mode only types whose Name equals oneElementName are listed;
                    // otherwise every type of the family is.
                    if (onlyOne)
                    {
                        if (fs.Name == oneElementName)
                        {
                            System.Drawing.Bitmap bm = fs.GetPreviewImage(new System.Drawing.Size(128, 128));
                            if (bm == null)
                            {
                                bm = new Bitmap(128, 128);
                            }
                            ImageListImagesLarge.Images.Add(fs.Id.IntOrLong().ToString(), bm);

                            ListViewItem item = new ListViewItem();
                            item.Name = fs.Name;
                            item.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                            item.ImageKey = fs.Id.IntOrLong().ToString();
                            if (fsTag)
                            {
                                item.Tag = fs.Id;
                            }
                            ListViewImages.Items.Add(item);
                        }
                    }
                    else
                    {
                        System.Drawing.Bitmap bm = fs.GetPreviewImage(new System.Drawing.Size(128, 128));
                        if (bm == null)
                        {
                            bm = new Bitmap(128, 128);
                        }
                        ImageListImagesLarge.Images.Add(fs.Id.IntOrLong().ToString(), bm);

                        ListViewItem item = new ListViewItem();
                        item.Name = fs.Name;
                        item.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                        item.ImageKey = fs.Id.IntOrLong().ToString();
                        item.Tag = fs.Id;
                        ListViewImages.Items.Add(item);
                    }

                }

            }
            if (ListViewImages.Items.Count >= 1)
            {
                ListViewImages.Items[0].Selected = true;
            }
        }

        private void addCTypeImagesToListView(ElementId elementId)
        {
            var ele = ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementId);
            // The id must resolve to a family type; the preview comes straight from the document,
            // not from the leaf tag, so no assembly preview is used here.
            FamilySymbol fs = ele as FamilySymbol;
            {
                System.Drawing.Bitmap bm = fs.GetPreviewImage(new System.Drawing.Size(128, 128));
                if (bm == null)
                {
                    bm = new Bitmap(128, 128);
                }
                ImageListImagesLarge.Images.Add(fs.Id.IntOrLong().ToString(), bm);
            }

            ListViewItem item = new ListViewItem();
            item.Name = fs.Name;
            item.Text = (string)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.ALL_MODEL_FAMILY_NAME);
            if (assemblys)
            {
                string assSize = " / " + getWxH(fs);

                item.Text += assSize;
                ElementId dr = GetAssemblyId(fs);
                if (dr != null)
                {
                    FamilySymbol assFs = (FamilySymbol)ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, dr);
                    item.Text += "\n" + assFs.Family.Name + " : " + getWxH(assFs);
                }
            }
            item.ImageKey = fs.Id.IntOrLong().ToString();
            if (fsTag)
            {
                item.Tag = fs.Id;
            }
            else
            {
                item.Tag = ele.Id;
            }
            // Subitem colours apply only while UseItemStyleForSubItems is false; otherwise the
            // item's own style overrides them.
            item.UseItemStyleForSubItems = false;
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, "subitem",
                System.Drawing.Color.White, System.Drawing.Color.Blue, item.Font));
            ListViewImages.Items.Add(item);
            // Selecting and focusing the new item raises SelectedIndexChanged and moves keyboard
            // focus to the list.
            ListViewImages.Items[0].Selected = true;
            ListViewImages.Items[0].Focused = true;
            ListViewImages.Focus();
        }

        private void ListViewImages_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one item is selected; an empty selection while the
            // list is cleared changes nothing.
            if (ListViewImages.SelectedItems.Count == 1)
            {
                selectedElementId = (ElementId)ListViewImages.SelectedItems[0].Tag;
                // Reads the type's "assembly" parameter and passes it on; the item Tag must be the
                // ElementId of a family type.
                ElementId assemblyId = (ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue(ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, selectedElementId) as FamilySymbol, "assembly");
                selectAssemblyInListView(assemblyId);
            }
        }

        private void selectAssemblyInListView(ElementId assemblyId)
        {
        }

        public void setSplitterDistance(int dist)
        {
            // WinForms throws when dist lies outside the range allowed by the panel sizes and
            // their minimums.
            splitContainer1.SplitterDistance = dist;
        }


        public int getSplitterDistance()
        {
            return splitContainer1.SplitterDistance;
        }




        /// <summary>
        /// Calls handler on Ok Button clicked in light window.
        /// </summary>
        /// <param name="handler">Gets or sets the EventHandler in case of Ok button clicked.</param>
        public void okButtonCallback(EventHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// Gets or sets the action for the handler in case of selected index changed in light window.
        /// </summary>
        /// <param name="handler">Sets the EventHandler for selected index change.</param>
        public void selectedItemChangedCallBack(EventHandler handler)
        {
            // Runs after the control's own handler, so selectedElementId is already updated; each
            // call adds one more subscription.
            ListViewImages.SelectedIndexChanged += handler;
        }

        /// <summary>
        /// Calls the handler in case of assembly index is changed in light window.
        /// </summary>
        /// <param name="handler">Gets or sets the EventHandler for assembly selected index changed.</param>
        public void selectedItemAssemblyChangedCallBack(EventHandler handler)
        {
            // Subscribes to the same event as AssemblySelectionChangedCallback.
            assemblyListView.SelectedIndexChanged += handler;
        }

        /// <summary>
        /// Calls a handler for a tree view after event select.
        /// </summary>
        /// <param name="handler">Gets or sets Event Handler for the tree view after event selected.</param>
        public void treeAfterSelectCallBack(EventHandler handler)
        {
            // The handler is wrapped as a TreeViewEventHandler and runs after
            // familyTree_AfterSelect has refilled the image list.
            familyTree.AfterSelect += new TreeViewEventHandler(handler);
        }

        /// <summary>
        /// Calls the event handler for assembly if assembly index is changed.
        /// </summary>
        /// <param name="handler">Gets or sets Event Handler for the assembly selected index changed.</param>
        public void AssemblySelectionChangedCallback(EventHandler handler)
        {
            assemblyListView.SelectedIndexChanged += handler;
        }

        /// <summary>
        /// Gets and sets the Revit Categories.
        /// </summary>
        /// <param name="oDocument">Gets or sets the document of the control.</param>
        /// <param name="familyHash">Gets or sets the hashset of family.</param>
        private static void FillCategories(Document oDocument, ref HashSet<ElementId> familyHash)
        {
            Categories temp = oDocument.Settings.Categories;
            Category cate = null;
            // The ref set is replaced, so the caller's variable ends up holding the new set; each
            // category is looked up in the document's settings by its built-in category.
            familyHash = new HashSet<ElementId>();
            cate = temp[BuiltInCategory.OST_DuctTerminal];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_AudioVisualDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_CableTrayFitting];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Casework];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Columns];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_CommunicationDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_ConduitFitting];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_DataDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Doors];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_DuctAccessory];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_DuctFitting];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_ElectricalEquipment];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_ElectricalFixtures];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Entourage];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_FireAlarmDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Furniture];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_FurnitureSystems];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_GenericModel];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_LightingDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_LightingFixtures];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Mass];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_MechanicalEquipment];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_NurseCallDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Parking];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_PipeAccessory];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_PipeFitting];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Planting];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_PlumbingFixtures];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_SecurityDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Site];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_SpecialityEquipment];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Sprinklers];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_StructuralColumns];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_StructConnections];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_StructuralFoundation];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_StructuralFraming];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_StructuralStiffener];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_TelephoneDevices];
            familyHash.Add(cate.Id);
            cate = temp[BuiltInCategory.OST_Windows];
            familyHash.Add(cate.Id);
        }

        private void assemblyListView_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private string FormatDefaultName(FamilySymbol elementFs)
        {
            string first = string.Empty;
            string second = string.Empty;
            string separatorX = string.Empty;

            // Reads width and height both as numbers and as display strings from the type's
            // DOOR_WIDTH and DOOR_HEIGHT parameters; the trimming below decides by the strings.
            var width = ElementUtils.ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_WIDTH).AsDouble();
            var height = ElementUtils.ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_HEIGHT).AsDouble();
            string sizeX = ElementUtils.ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_WIDTH).AsValueString();
            string sizeY = ElementUtils.ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_HEIGHT).AsValueString();
            // Drops zero-only decimals from the display strings, e.g. "1200.0" becomes "1200".
            getWithoutEmptyDecimals(width, height, ref sizeX, ref sizeY);
            // Takes from the type name the text between the first number and the separator, the
            // separator itself and the text after the second number.
            findUnitNameAddin(elementFs.Name, ref first, ref second, ref separatorX);
            string name = string.Empty;
            // No match in the name leaves separatorX empty, so the default "x" is used.
            if (separatorX == "")
            {
                separatorX = "x";
            }
            if (first.Length > 0)
            {
                // Text made only of spaces becomes a single space, which later puts a space on
                // both sides of the separator.
                first = first.Replace(" ", "");
                if (first == "")
                {
                    first = " ";
                }
            }

            // E.g. name "1200 x 1500 mm" gives first " ", separator "x" and second " mm", so sizes
            // 1200 and 1500 give "1200 x 1500 mm"; name "1200x1500" gives "1200x1500".
            if (first == " ")
            {
                name = sizeX + first + separatorX + first + sizeY + second;
            }
            else
            {
                // Other text in first stays only on the left; e.g. "1200 mm x 1500 mm" gives first
                // "mm" and second " mm", so the result is "1200mmx1500 mm".
                name = sizeX + first + separatorX + sizeY + second;
            }
            return name;
        }

        public static void findUnitNameAddin(string input, ref string first, ref string second, ref string separatorX)
        {
            // first is everything between the first number and the separator, spaces included, and
            // second is everything after the second number; the greedy .* makes the last x or X
            // followed by digits the separator.
            Regex regex = new Regex(@"(\d+)(?<first>(.*)(\s*))((?<separator>[xX]))(\s*)(\d+)(?<second>(.*)(\s*)(\w*))");
            // When several matches occur the last one wins; with no match the ref arguments keep
            // their values.
            foreach (Match item in regex.Matches(input))
            {
                first = item.Groups["first"].Value;
                second = item.Groups["second"].Value;
                separatorX = item.Groups["separator"].Value;
            }
        }

        public void getWithoutEmptyDecimals(double number1, double number2, ref string stringNumber1, ref string stringNumber2)
        {
            string str1 = number1.ToString();
            string str2 = number2.ToString();
            int commaIndex1 = str1.Length;
            int commaIndex2 = str2.Length;
            int dotIndex1 = str1.Length;
            int dotIndex2 = str2.Length;
            commaIndex1 = stringNumber1.LastIndexOf(",");
            commaIndex2 = stringNumber2.LastIndexOf(",");
            dotIndex1 = stringNumber1.LastIndexOf(".");
            dotIndex2 = stringNumber2.LastIndexOf(".");
            // Both strings with a comma are cut at their last comma, else both with a dot at their
            // last dot, else both stay as they are; a string is cut only when its digits after the
            // separator are all zeros. E.g. "1200,0"/"1500,0" become "1200"/"1500",
            // while "1200.5"/"1500" stay unchanged since only one has a dot.
            if (commaIndex1 != -1 && commaIndex2 != -1)
            {
                if (stringNumber1.HasOnlyZeroDigitsAfter(commaIndex1))
                    stringNumber1 = stringNumber1.Substring(0, commaIndex1);
                if (stringNumber2.HasOnlyZeroDigitsAfter(commaIndex2))
                    stringNumber2 = stringNumber2.Substring(0, commaIndex2);
            }
            else
            {
                if (dotIndex1 == -1 || dotIndex2 == -1)
                    return;
                if (stringNumber1.HasOnlyZeroDigitsAfter(dotIndex1))
                    stringNumber1 = stringNumber1.Substring(0, dotIndex1);
                if (stringNumber2.HasOnlyZeroDigitsAfter(dotIndex2))
                    stringNumber2 = stringNumber2.Substring(0, dotIndex2);
            }
        }

        public string getWxH(Element windowElement)
        {
            FamilySymbol fs = null;
            // fs is the type: the element itself for a type, its Symbol for an instance.
            if (windowElement is FamilySymbol)
            {
                fs = windowElement as FamilySymbol;
            }
            if (windowElement is FamilyInstance)
            {
                fs = ((FamilyInstance)windowElement).Symbol;
            }
            // The results are cast to double, so these calls must return boxed doubles.
            double w = (double)ElementUtils.ParameterUtilsAc.GetParameterValue(windowElement, BuiltInParameter.DOOR_WIDTH);
            double h = (double)ElementUtils.ParameterUtilsAc.GetParameterValue(windowElement, BuiltInParameter.DOOR_HEIGHT);
            double fsW = (double)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.DOOR_WIDTH);
            double fsH = (double)ElementUtils.ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.DOOR_HEIGHT);
            double wx, hx;
            // When the element reads 0 for both, the type's size is used; e.g. an instance reading
            // 0 and 0 with a type of 1200 by 1500 uses 1200 and 1500.
            if (w == 0 && h == 0)
            {
                wx = fsW;
                hx = fsH;
            }
            else
            {
                wx = w;
                hx = h;
            }
            string sizeX = ElementUtils.ParameterUtilsAc.GetParameter(windowElement, BuiltInParameter.DOOR_WIDTH).AsValueString();
            string sizeY = ElementUtils.ParameterUtilsAc.GetParameter(windowElement, BuiltInParameter.DOOR_HEIGHT).AsValueString();
            string fsSizeX = ElementUtils.ParameterUtilsAc.GetParameter(fs, BuiltInParameter.DOOR_WIDTH).AsValueString();
            string fsSizeY = ElementUtils.ParameterUtilsAc.GetParameter(fs, BuiltInParameter.DOOR_HEIGHT).AsValueString();
            string str2X, str2Y;
            // The display strings switch to the type's when the element's width string reads "0.0"
            // or "0,0"; only the width string is tested.
            if (sizeX == "0.0" || sizeX == "0,0")
            {
                str2X = fsSizeX;
                str2Y = fsSizeY;
            }
            else
            {
                str2X = sizeX;
                str2Y = sizeY;
            }
            // Trims both strings and joins them with "x", e.g. "1200.0" and "1500.0" give
            // "1200x1500".
            getWithoutEmptyDecimals(wx, hx, ref str2X, ref str2Y);
            return str2X + "x" + str2Y;
        }

        private void ListViewImages_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Passes the drag start on to DragDropEvent subscribers with the original
            // ItemDragEventArgs; without subscribers nothing happens.
            if (DragDropEvent != null)
            {
                DragDropEvent(sender, e);
            }
        }

        /// <summary>
        /// Raised when an image item is dragged; handlers receive ListViewImages as sender.
        /// </summary>
        public event EventHandler DragDropEvent;

        public void SetReselectLeavesForWindowsCase(bool p)
        {
            // Read only by the two Init overloads that take a set of category ids; the other paths
            // decide on their own.
            _reselectLeavesForWindowsCase = p;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the two ImageLists, so disposing it releases their images;
            // base.Dispose disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out a split container with the tree on the left and ListViewImages on the right,
        /// each with a second list in a zero-height row; ImageListImagesLarge starts with images
        /// from the resource stream, and the tree and list events are wired to the handlers of this
        /// class.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryBrowserControl1));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.familyTree = new System.Windows.Forms.TreeView();
            this.listView1 = new System.Windows.Forms.ListView();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.ListViewImages = new System.Windows.Forms.ListView();
            this.ImageListImagesLarge = new System.Windows.Forms.ImageList(this.components);
            this.assemblyListView = new System.Windows.Forms.ListView();
            this.imageListAssemblies = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel3);
            this.splitContainer1.Size = new System.Drawing.Size(360, 447);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer1.TabIndex = 40;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.familyTree, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.listView1, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(220, 447);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // familyTree
            // 
            this.familyTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.familyTree.Location = new System.Drawing.Point(3, 3);
            this.familyTree.Name = "familyTree";
            this.familyTree.Size = new System.Drawing.Size(214, 441);
            this.familyTree.TabIndex = 0;
            this.familyTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.familyTree_AfterSelect);
            // 
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(3, 450);
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.Size = new System.Drawing.Size(0, 0);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.ListViewImages, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.assemblyListView, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(136, 447);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // ListViewImages
            // 
            this.ListViewImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListViewImages.HideSelection = false;
            this.ListViewImages.LargeImageList = this.ImageListImagesLarge;
            this.ListViewImages.Location = new System.Drawing.Point(3, 3);
            this.ListViewImages.MultiSelect = false;
            this.ListViewImages.Name = "ListViewImages";
            this.ListViewImages.Size = new System.Drawing.Size(130, 441);
            this.ListViewImages.TabIndex = 3;
            this.ListViewImages.UseCompatibleStateImageBehavior = false;
            this.ListViewImages.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ListViewImages_ItemDrag);
            this.ListViewImages.SelectedIndexChanged += new System.EventHandler(this.ListViewImages_SelectedIndexChanged_1);
            // 
            // ImageListImagesLarge
            // 
            this.ImageListImagesLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageListImagesLarge.ImageStream")));
            this.ImageListImagesLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageListImagesLarge.Images.SetKeyName(0, "Blue hills.jpg");
            this.ImageListImagesLarge.Images.SetKeyName(1, "Sunset.jpg");
            this.ImageListImagesLarge.Images.SetKeyName(2, "Water lilies.jpg");
            this.ImageListImagesLarge.Images.SetKeyName(3, "Winter.jpg");
            // 
            // assemblyListView
            // 
            this.assemblyListView.LargeImageList = this.imageListAssemblies;
            this.assemblyListView.Location = new System.Drawing.Point(3, 450);
            this.assemblyListView.Name = "assemblyListView";
            this.assemblyListView.Size = new System.Drawing.Size(0, 0);
            this.assemblyListView.TabIndex = 4;
            this.assemblyListView.UseCompatibleStateImageBehavior = false;
            this.assemblyListView.SelectedIndexChanged += new System.EventHandler(this.assemblyListView_SelectedIndexChanged);
            // 
            // imageListAssemblies
            // 
            this.imageListAssemblies.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListAssemblies.ImageSize = new System.Drawing.Size(128, 128);
            this.imageListAssemblies.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CategoryBrowserControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "CategoryBrowserControl1";
            this.Size = new System.Drawing.Size(360, 447);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
