/*
 * Fills a WinForms tree with a model's family types, read either by category or from a given set
 * of family and type ids, and shows preview images for the chosen node in a large-icon list beside
 * it. Each Init overload resets or keeps the backing DataTable, points _document at a model and
 * builds the tree through one of the fill methods. The AfterSelect handler turns the depth of the
 * chosen node into a set of type leaves whose cached previews and labels become list items. Leaf
 * tags carry a category id, a type id and a 128x128 preview, which for two category ids may come
 * from a linked assembly type found by GetAssemblyId. The active selection's family instances are
 * mapped to type ids so matching leaves are expanded and the first one selected, and filters over
 * the DataTable delete a family's rows and rebuild the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    /// <summary>
    /// The tree, the image list, the assembly list and both tables stay empty until one of the Init
    /// overloads runs; hosts then attach through the callback methods and DragDropEvent and read
    /// the chosen type id from the selected list item's Tag.
    /// </summary>
    public class MUniversalTypeBrowser : UserControl
    {
        /// <summary>
        /// Takes a name and returns the first custom grouping label. FillDataTable and
        /// FillDataTableFromFamilyIdList pass it a type name and store the result in the
        /// CustomGroupingField column, while fillTreeViewFiltered passes a family name (the
        /// subgroup key) and skips families whose label is an empty string. Those calls throw while
        /// it is still null, so it must be assigned before them.
        /// </summary>
        public Func<string, string> _getCustomGroupingFieldFromTypeName = null;
        /// <summary>
        /// Second grouping function, applied to a whole FamilySymbol to give the outer grouping
        /// node directly under the category in fillTreeViewFiltered. If it is still null when that
        /// method reaches a type id, it is set to TMP, so the type's description, or "-Empty-",
        /// becomes the outer group and stays set for later builds.
        /// </summary>
        public Func<FamilySymbol, string> _getCustomGroupingField2FromTypeName = null;
        public static SearchRequestManager _searchRequest;

        private UIApplication _uiApp;
        private Document _document;
        /// <summary>
        /// Set handed to the HashSet Init overloads. fillTreeView() reads each entry as a category
        /// id to collect types, and the Family branch of fillTreeViewFiltered compares each entry
        /// with a family's category id, so the same field is read as category ids in those places.
        /// </summary>
        private HashSet<ElementId> familyHash;
        private ElementId selectedElementId = null;
        private List<int> _curtainWallIds;
        private System.Windows.Forms.Form _BIDForm;

        private EventHandler _handler;
        private bool onlyOneFamily = false;
        private bool onlySkylight = false;
        private bool showAllFamilySymbols = false;
        /// <summary>
        /// Category id given to the first two Init overloads; removeFamilyFormDataTable passes it
        /// back to fillTreeView so the rebuilt tree gets the same root tag. Overloads that don't
        /// assign it leave whatever value an earlier call stored.
        /// </summary>
        private ElementId _catId;
        /// <summary>
        /// One row per type with category, family and type ids and names, plus InstanceID for rows
        /// made from a selected instance and CustomGroupingField for rows made with a grouping
        /// function. fillTreeView and the include/exclude filters read it, and InitDataTable
        /// replaces it with an empty table.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Same six columns as _dataTable without InstanceID and CustomGroupingField; only the two
        /// assembly-list fill methods write to it, one row for every item they add to
        /// assemblyListView.
        /// </summary>
        private DataTable _dataTableAssemblies;
        /// <summary>
        /// Set only by the assembly Init overload. When true, every list label gets " / WxH" from
        /// getWxH and, when GetAssemblyId finds a linked assembly type, a second line with that
        /// assembly's family name and size.
        /// </summary>
        private bool assemblys;
        /// <summary>
        /// Shared by the recursive SetExpandedNode walk and its callers: the first matching leaf
        /// sets it, so later matches are only expanded, not selected. Callers reset it to false
        /// before a walk and test it afterwards to fall back to SelectFirstNode.
        /// </summary>
        private bool _nodeSelected = false;
        private IContainer components;
        internal SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        internal ListView ListViewImages;
        /// <summary>
        /// Images for ListViewImages, keyed by the type id written as decimal text; each list item
        /// points to its picture through ImageKey with that same text.
        /// </summary>
        private ImageList ImageListImagesLarge;
        private ListView assemblyListView;
        /// <summary>
        /// Images for assemblyListView, keyed like ImageListImagesLarge by type id text; the
        /// designer sets them to 128x128 at 8-bit colour depth.
        /// </summary>
        private ImageList imageListAssemblies;
        public TreeView familyTree;
        /// <summary>
        /// Raised with the list's sender and the ItemDragEventArgs when the user starts dragging an
        /// item in the image list; with no subscriber the null-conditional call does nothing.
        /// </summary>
        public event EventHandler DragDropEvent;

        /// <summary>
        /// The designer gives row 0 (type images) 100% of the height and row 1 (assembly list) 0
        /// px, which hides the assembly list. Here row 0 becomes a fixed 210 px and row 1 takes all
        /// remaining height, so in the designer's 447 px tall panel the assembly list gets about
        /// 237 px less padding. Docking it Fill lets it stretch into that row, since the designer
        /// left its size at 0x0.
        /// </summary>
        public void AssemblyWindowVisible()
        {
            assemblyListView.Dock = DockStyle.Fill;
            var rowStyle1 = new RowStyle(SizeType.Absolute, 210F);
            var rowStyle2 = new RowStyle(SizeType.Percent, 100F);
            tableLayoutPanel3.RowStyles[0] = rowStyle1;
            tableLayoutPanel3.RowStyles[1] = rowStyle2;
            Refresh();
        }

        /// <summary>
        /// Exposes the same table the fill methods write to. A table assigned here must have the
        /// InitDataTable columns, since the fill methods set them by name, and the next
        /// InitDataTable call replaces it.
        /// </summary>
        public DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; }
        }

        /// <summary>
        /// Read only by addTypeImagesToListView(ElementId): while onlyOne is true that method adds
        /// just the types whose name equals oneElementName and skips every other type of the
        /// family.
        /// </summary>
        private bool onlyOne = true;
        private string oneElementName = "";

        /// <summary>
        /// Stores the flag, empties the image list and then sets the tree selection to null and
        /// back to the same node. The TreeView raises AfterSelect only when the selection changes,
        /// so this round trip makes familyTree_AfterSelect run again and rebuild the list for the
        /// current node; if nothing was selected the list stays empty.
        /// </summary>
        public bool ShowAllFamilySymbols
        {
            get { return showAllFamilySymbols; }
            set
            {
                showAllFamilySymbols = value;
                ListViewImages.Clear();
                var test = familyTree.SelectedNode;
                familyTree.SelectedNode = null;
                familyTree.SelectedNode = test;
                // SelectedNode stays null when nothing was selected before, so Expand is only
                // reached when a node was restored.
                if (familyTree.SelectedNode != null)
                    familyTree.SelectedNode.Expand();

                ListViewImages.Refresh();
            }
        }

        /// <summary>
        /// When true, list items carry the type id from the leaf tag. FamilyInstanceTag sets it
        /// false; most builders then tag with the fetched element's id, and
        /// addTypeImagesToListView(ElementId) leaves its single-name items untagged, so selecting
        /// one sets selectedElementId to null.
        /// </summary>
        private bool fsTag = true;
        /// <summary>
        /// When true, the fill methods may replace a type's own preview with the preview of its
        /// linked assembly type; changeTypeImagesWithAssemblies sets it and the assembly Init
        /// overload forces it on. Previews are captured at build time, so a change affects only
        /// trees built afterwards.
        /// </summary>
        private bool changeImage = true;

        /// <summary>
        /// InitializeComponent has to run before any Init call because every fill method writes
        /// into the controls it creates.
        /// </summary>
        public MUniversalTypeBrowser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitDataTable must come first because FillDataTable writes through the DataTable
        /// property, and _document must be assigned before FillDataTable queries it. When the
        /// caller passes no elements, the family instances of the active selection are used
        /// instead. With no type ids at all the first root is selected; otherwise the whole tree is
        /// searched, the first matching leaf is selected and the root is used when nothing matches.
        /// </summary>
        public void Init(UIApplication uiApp, ElementId categoryId, List<Element> initialSelectedElements = null)
        {
            InitDataTable();

            var intialElementsTypeId = new HashSet<long>();
            // Any failure while reading the active selection is swallowed and leaves
            // initialSelectedElements as the caller passed it, so Init still goes on to build the
            // tree.
            try
            {
                var currentSelection = uiApp.ActiveUIDocument.GetSelectionElements();
                // Only a null argument triggers the lookup; an explicit empty list from the caller
                // is kept and ends in SelectFirstNode.
                if (initialSelectedElements == null && uiApp != null && uiApp?.ActiveUIDocument != null &&
                    !currentSelection.IsNullOrEmptyIList())
                {
                    initialSelectedElements = new  List<Element>();
                    foreach (var element in currentSelection)
                    {
                        // Only a FamilyInstance exposes Symbol, whose type id is what gets matched
                        // against leaf tags, so every other element kind is dropped here.
                        if (element != null && element is FamilyInstance)
                        {
                            initialSelectedElements.Add(element);
                        }
                    }
                }
            }
            catch
            {
            }

            if (initialSelectedElements != null && initialSelectedElements.Count > 0)
            {
                // The set keeps distinct type ids: three selected instances of types 101, 101 and
                // 205 give {101, 205}.
                intialElementsTypeId = new HashSet<long>();
                foreach (var element in initialSelectedElements)
                {
                    if (element is FamilyInstance)
                    {
                        // A failure reading one instance's type is swallowed so the other
                        // instances still contribute their ids.
                        try
                        {
                            var elementFs = ((FamilyInstance) element).Symbol;
                            if (elementFs != null && elementFs.Id != null && !intialElementsTypeId.Contains((int) elementFs.Id.IntOrLong()))
                            {
                                intialElementsTypeId.Add(elementFs.Id.IntOrLong());
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            _catId = categoryId;
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
            // fillTreeView builds from the rows FillDataTable has just added, so these two calls
            // cannot swap.
            FillDataTable(categoryId);
            fillTreeView(categoryId);

            // Reset before the walk so SetExpandedNode can select the first match it meets.
            _nodeSelected = false;
            // Falls back to the first root when the caller gave nothing or none of the elements
            // yielded a type id; SetExpandedNode would find nothing to match in that case.
            if (initialSelectedElements == null || (initialSelectedElements != null && initialSelectedElements.Count == 0) ||
                (intialElementsTypeId == null || (intialElementsTypeId != null && intialElementsTypeId.Count == 0)))
            {
                SelectFirstNode();
                return;
            }

            // Each root is walked depth-first; matching leaves anywhere below are expanded with
            // their ancestors and the first one met becomes the selected node.
            if (familyTree.Nodes.Count > 0)
            {
                foreach (TreeNode node in familyTree.Nodes)
                {
                    SetExpandedNode(node, intialElementsTypeId);
                }

                if (!_nodeSelected)
                {
                    SelectFirstNode();
                }
            }
        }

        /// <summary>
        /// Selects and expands the first root. When this changes the selection, AfterSelect runs
        /// for a level-0 node and fills the image list; on an empty tree nothing happens.
        /// </summary>
        private void SelectFirstNode()
        {
            if (familyTree.Nodes.Count > 0)
            {
                familyTree.SelectedNode = familyTree.Nodes[0];
                if (familyTree.SelectedNode != null)
                    familyTree.SelectedNode.Expand();
            }
        }

        /// <summary>
        /// Recursive pre-order walk over the node and all its descendants. A node matches when its
        /// tag is a TreeNodeTagInfo whose TypeId, as a number, is in the set; the match and every
        /// ancestor up to its root are expanded so it is visible. Only the first match in walk
        /// order is selected, guarded by _nodeSelected, so with types 101 and 205 selected both
        /// leaves open but only the earlier one becomes SelectedNode. Errors while reading a tag
        /// are swallowed and the walk still descends.
        /// </summary>
        private void SetExpandedNode(TreeNode node, HashSet<long> intialElementsTypeId)
        {
            if (node != null)
            {
                if (node.Tag != null)
                {
                    try
                    {
                        var tagInfo = node.Tag as TreeNodeTagInfo;
                        if (tagInfo != null && tagInfo.TypeId != null && intialElementsTypeId.Contains((int) tagInfo.TypeId.IntOrLong()))
                        {
                            node.Expand();
                            if (!_nodeSelected)
                            {
                                familyTree.SelectedNode = node;
                                _nodeSelected = true;
                            }

                            if (node.Parent != null)
                            {
                                // Climbs the parent chain one node at a time; a root's Parent is
                                // null, which ends the loop after the root has been expanded.
                                var loop = true;
                                var parentNode = node.Parent;
                                while (loop)
                                {
                                    parentNode.Expand();
                                    parentNode = parentNode.Parent;

                                    if (parentNode == null)
                                    {
                                        loop = false;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                }

                // Children are visited even when this node matched, so matches nested below it are
                // still expanded.
                foreach (TreeNode treeNode in node.Nodes)
                {
                    SetExpandedNode(treeNode, intialElementsTypeId);
                }
            }
        }

        /// <summary>
        /// Turns on assembly previews and size labels, then fills the assembly list with every
        /// eligible assembly type in the model and fills the DataTable with only the types of the
        /// selected instances, each row remembering its instance id. fillTreeView later reads the
        /// assembly from that instance when the type itself names none. No selection-based
        /// preselect runs here; fillTreeView selects the root.
        /// </summary>
        public void Init(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, bool showAssembies)
        {
            changeImage = true;
            assemblys = true;
            InitDataTable();
            _catId = categoryId;
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
            FillDataTableAssembliesForReplace(categoryId);
            FillDataTableAssemblies(categoryId, selectedElementsIds);
            fillTreeView(categoryId);
        }

        /// <summary>
        /// Treats each id in the set as a category id: FillDataTable builds one root per category
        /// that has types and adds rows whose grouping field comes from
        /// _getCustomGroupingFieldFromTypeName, which must be assigned beforehand. Unless
        /// SetReselectLeavesForWindowsCase(false) was called, the active selection's types are then
        /// preselected.
        /// </summary>
        public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash)
        {
            InitDataTable();
            familyHash = familiesHash;
            _uiApp = uiApp;
            _document = uiApp.ActiveUIDocument.Document;
            FillDataTable(familiesHash, _getCustomGroupingFieldFromTypeName);
            if (_reselectLeavesForWindowsCase)
            {
                ReselectLeavesForWindowsCase();
            }
        }

        /// <summary>
        /// Same as the overload above but reads types from the given document; the selection used
        /// for preselecting still comes from uiApp's active UI document and is matched by type id
        /// against the tree built from that document.
        /// </summary>
        public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash, Document document)
        {
            InitDataTable();
            familyHash = familiesHash;
            _uiApp = uiApp;
            _document = document;
            FillDataTable(familiesHash, _getCustomGroupingFieldFromTypeName);
            if (_reselectLeavesForWindowsCase)
            {
                ReselectLeavesForWindowsCase();
            }
        }

        /// <summary>
        /// Stores both grouping functions and the document, then SetFilteredFamilies turns the
        /// given family or type ids into the five-level grouped tree; the DataTable is not touched
        /// on this path. Preselection always runs here regardless of _reselectLeavesForWindowsCase,
        /// and SelectFirstNode then moves the selection to the first root, so matching leaves stay
        /// expanded while the root is the selected node.
        /// </summary>
        public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash, bool filteredFamilies, Func<string, string> getCustomGroupingFieldFromTypeName,
            Document document = null, Func<FamilySymbol, string> getCustomGroupingField2FromTypeName = null)
        {
            _getCustomGroupingFieldFromTypeName = getCustomGroupingFieldFromTypeName;
            _getCustomGroupingField2FromTypeName = getCustomGroupingField2FromTypeName;
            _uiApp = uiApp;
            if (document == null)
            {
                _document = uiApp.ActiveUIDocument.Document;
            }
            else
            {
                _document = document;
            }

            familyHash = familiesHash;
            SetFilteredFamilies(familiesHash);

            ReselectLeavesForWindowsCase();
            SelectFirstNode();

            // TreeView.Sort orders the nodes of every level by their text; an exception is
            // swallowed and leaves the tree as built.
            try
            {
                familyTree.Sort();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expands each family id into the ids of all its types and keeps type ids as they are; ids
        /// resolving to neither, such as deleted elements, are dropped. For {family F with types 11
        /// and 12, type 30} the result is {11, 12, 30}, and a type given both alone and through its
        /// family appears once. _document must already be set; the result replaces the whole tree
        /// through fillTreeViewFiltered.
        /// </summary>
        public void SetFilteredFamilies(HashSet<ElementId> filteredFamilies)
        {
            var filteredFamiliesTypes = new HashSet<ElementId>();
            foreach (var id in filteredFamilies)
            {
                var family = CollectorUtils.GetElement(_document, id) as Family;
                if (family != null)
                {
                    foreach (var fs in family.Symbols())
                    {
                        filteredFamiliesTypes.Add(fs.Id);
                    }
                }
                else
                {
                    var familySymbol = CollectorUtils.GetElement(_document, id) as FamilySymbol;
                    if (familySymbol != null)
                    {
                        filteredFamiliesTypes.Add(familySymbol.Id);
                    }
                }
            }

            fillTreeViewFiltered(filteredFamiliesTypes);
        }

        /// <summary>
        /// Adds one DataTable row per type of each family id, or one row for a type id, with
        /// CustomGroupingField from the first grouping function applied to the type name. It needs
        /// InitDataTable and a non-null _getCustomGroupingFieldFromTypeName beforehand, and a type
        /// listed both alone and through its family gets two rows since nothing checks.
        /// </summary>
        private void FillDataTableFromFamilyIdList(HashSet<ElementId> filteredFamilies)
        {
            foreach (var id in filteredFamilies)
            {
                var element = CollectorUtils.GetElement(_document, id);
                if (element is Family)
                {
                    foreach (var fs in (element as Family).Symbols())
                    {
                        var row = DataTable.NewRow();
                        row["CategoryID"] = fs.Category.Id;
                        row["CategoryName"] = fs.Category.Name;
                        row["FamilyID"] = fs.Family.Id;
                        row["FamilyName"] = fs.Family.Name;
                        row["TypeID"] = fs.Id;
                        row["TypeName"] = fs.Name;
                        row["CustomGroupingField"] = _getCustomGroupingFieldFromTypeName(fs.Name);
                        _dataTable.Rows.Add(row);
                    }
                }
                else if (element is FamilySymbol)
                {
                    var fs = element as FamilySymbol;
                    var row = DataTable.NewRow();
                    row["CategoryID"] = fs.Category.Id;
                    row["CategoryName"] = fs.Category.Name;
                    row["FamilyID"] = fs.Family.Id;
                    row["FamilyName"] = fs.Family.Name;
                    row["TypeID"] = fs.Id;
                    row["TypeName"] = fs.Name;
                    row["CustomGroupingField"] = _getCustomGroupingFieldFromTypeName(fs.Name);
                    _dataTable.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Sets changeImage; previews are captured into leaf tags when a tree is built, so this
        /// affects only trees built after the call.
        /// </summary>
        public void changeTypeImagesWithAssemblies(bool value)
        {
            this.changeImage = value;
        }

        /// <summary>
        /// Rebuilds the tree as one root holding a node per distinct FamilyName, sorted by name,
        /// with one leaf per row. The root's text is the category name of the first type read and
        /// its tag carries catId; each leaf tag stores catId, the row's type id and a 128x128
        /// preview captured now. Every row's type id must resolve to an element in _document, since
        /// a missing element makes the Category access throw.
        /// </summary>
        private void fillTreeView(ElementId catId)
        {
            // Grouping is by name, so two families with the same name would share one family node.
            var group = _dataTable.AsEnumerable()
                .Select(myRow => new {fs = myRow, myRow})
                .GroupBy(a => a.myRow.Field<string>("FamilyName"), a => a.fs)
                .OrderBy(g => g.Key);

            familyTree.Nodes.Clear();
            bool updated = false;
            TreeNode rootNode = new TreeNode();
            // The root tag has no type id, so SetExpandedNode never matches the root itself.
            rootNode.Tag = new TreeNodeTagInfo(catId, null, null);
            foreach (var pair in group)
            {
                TreeNode node = new TreeNode(pair.Key.ToString());
                FamilySymbol lastElementFs = null;
                foreach (var dataRow in pair)
                {
                    var tblRow = new TreeNode(dataRow["TypeName"].ToString());
                    var type_id = (ElementId) dataRow["TypeId"];
                    var element = CollectorUtils.GetElement(_document, type_id);
                    if (!updated)
                    {
                        rootNode.Text = element.Category.Name;
                        updated = true;
                    }

                    lastElementFs = (FamilySymbol) element;
                    TreeNodeTagInfo tagInfo;
                    if (changeImage == true)
                    {
                        ElementId assemblyId = null;
                        // The assembly lookup runs only for these two category ids; every other
                        // category always shows the type's own preview.
                        if (catId.IntOrLong() == -2000014)
                        {
                            assemblyId = this.GetAssemblyId(element);
                        }
                        else if (catId.IntOrLong() == -2000023)
                        {
                            assemblyId = this.GetAssemblyId(element);
                        }

                        // When the type names no assembly, the row's InstanceID is tried, which
                        // only FillDataTableAssemblies fills. For other rows the value is DBNull,
                        // the cast to ElementId throws InvalidCastException, and the catch leaves
                        // assemblyId null so the type's own preview is used.
                        if (assemblyId is null)
                        {
                            try
                            {
                                ElementId assemblyWindowId = (ElementId) dataRow["InstanceId"];
                                if (assemblyWindowId != null)
                                {
                                    Element window = CollectorUtils.GetElement(_document, assemblyWindowId);
                                    assemblyId = this.GetAssemblyId(window);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // The element found for the assembly id must be a FamilySymbol; any other
                        // kind makes this cast throw, and nothing in fillTreeView catches it.
                        if (assemblyId != null)
                        {
                            var assemblyFs = (FamilySymbol) CollectorUtils.GetElement(_document, assemblyId);
                            tagInfo = new TreeNodeTagInfo(catId, (ElementId) dataRow["TypeId"],
                                assemblyFs.GetPreviewImage(new Size(128, 128)));
                        }
                        else
                        {
                            tagInfo = new TreeNodeTagInfo(catId, (ElementId) dataRow["TypeId"],
                                lastElementFs.GetPreviewImage(new Size(128, 128)));
                        }
                    }
                    else
                    {
                        tagInfo = new TreeNodeTagInfo(catId, (ElementId) dataRow["TypeId"],
                            lastElementFs.GetPreviewImage(new Size(128, 128)));
                    }


                    tblRow.Tag = tagInfo;
                    node.Nodes.Add(tblRow);
                }

                // Every group has at least one row, so lastElementFs is set by the time the family
                // node is tagged with catId and that type's family id.
                node.Tag = new TreeNodeTagInfo(catId, lastElementFs.Family.Id, null);
                rootNode.Nodes.Add(node);
            }

            // The root is added even when the table has no rows; it then has empty text and no
            // children.
            familyTree.Nodes.Add(rootNode);
            if (familyTree.Nodes.Count != 0)
            {
                // Clearing SelectedNode before assigning the root makes the assignment a change,
                // so AfterSelect runs and rebuilds the image list for the new root.
                familyTree.SelectedNode = null;
                familyTree.SelectedNode = familyTree.Nodes[0];
                if (familyTree.SelectedNode != null)
                    familyTree.SelectedNode.Expand();
                ListViewImages.Refresh();
            }
            else
            {
                ListViewImages.Clear();
            }
        }

        /// <summary>
        /// Reads the assembly parameter from the element and from its type: for an instance, id2 is
        /// the instance's value and id1 its type's; for a type both reads hit the same element. The
        /// result is the one value set when only one is set, the shared value when both are set and
        /// compare equal, and null when neither is set or they differ. Instance 500 with an empty
        /// type gives 500; instance 500 with type 600 gives null. Other element kinds give null.
        /// </summary>
        public ElementId GetAssemblyId(Element window)
        {
            ElementId id1 = null;
            ElementId id2 = null;
            if (window is FamilyInstance)
            {
                FamilyInstance window2 = window as FamilyInstance;
                id2 = (ElementId) window2.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
                id1 = (ElementId) window2.Symbol.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
            }
            else if (window is Autodesk.Revit.DB.FamilySymbol)
            {
                id2 = (ElementId) window.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
                id1 = (ElementId) (window as Autodesk.Revit.DB.FamilySymbol).GetParameterValue
                    (WindowsAssemblyName.AssemblyParameterName);
            }


            if (id1 != null && id2 == null) return id1;
            if (id1 == null && id2 != null) return id2;
            if (id1 != null && id2 != null && id1 == id2) return id2;
            return null;
        }

        /// <summary>
        /// Builds the grouped tree from a set of type ids; all errors are swallowed, which can
        /// leave a partly built tree. The outer loop over familyHash and the inner loop over the
        /// ids let the first id pick the branch: a Family id builds a category/family/type tree for
        /// families whose category id equals the current familyHash entry, while a FamilySymbol id
        /// turns group2 into five levels and ends both loops. SetFilteredFamilies passes only type
        /// ids, so from there the five-level branch is the one taken.
        /// </summary>
        private void fillTreeViewFiltered(HashSet<ElementId> filteredFamilies)
        {
            familyTree.Nodes.Clear();

            try
            {
                // Resolves each id once into a FamilySymbol, drops the rest, and groups by
                // category name and, inside each category, by family name; this grouping drives
                // the five-level branch below.
                var group2 = filteredFamilies
                    .Select(e => new {e, fs = CollectorUtils.GetElement(_document, e) as FamilySymbol})
                    .Where(a => a.fs != null)
                    .GroupBy(a => a.fs.Category.Name, a => a.fs)
                    .Select(g => new {CategoryName = g.Key, SubGroups = g.GroupBy(c => c.Family.Name).Select(g2 => g2)});


                bool updated = false;
                // Each pass starts with no root, so the Family branch adds at most one root per
                // familyHash entry, and only when some family matched it.
                foreach (var familyId in familyHash)
                {
                    TreeNode rootNode = null;
                    foreach (var fsId in filteredFamilies)
                    {
                        var element = CollectorUtils.GetElement(_document, fsId);
                        // Family branch: a family's types become leaves under a family node,
                        // previews chosen as in fillTreeView, under a root created the first time
                        // a family of this category appears.
                        if (element is Family)
                        {
                            var fs = element as Family;
                            if (fs.FamilyCategory.Id == familyId)
                            {
                                if (rootNode == null)
                                {
                                    rootNode = new TreeNode(fs.FamilyCategory.Name);
                                    rootNode.Tag = new TreeNodeTagInfo(familyId, null, null);
                                }

                                TreeNode node = new TreeNode(fs.Name);
                                foreach (FamilySymbol gs in fs.Symbols())
                                {
                                    var tblRow = new TreeNode(gs.Name);
                                    TreeNodeTagInfo tagInfo;
                                    if (changeImage == true)
                                    {
                                        ElementId assemblyId = null;
                                        if (familyId.IntOrLong() == -2000014)
                                        {
                                            assemblyId = this.GetAssemblyId(gs);
                                        }
                                        else if (familyId.IntOrLong() == -2000023)
                                        {
                                            assemblyId = this.GetAssemblyId(gs);
                                        }

                                        if (assemblyId != null)
                                        {
                                            var assemblyFs =
                                                (Autodesk.Revit.DB.FamilySymbol) CollectorUtils.GetElement(_document, assemblyId);
                                            tagInfo = new TreeNodeTagInfo(familyId, gs.Id,
                                                assemblyFs.GetPreviewImage(new Size(128, 128)));
                                        }
                                        else
                                        {
                                            tagInfo = new TreeNodeTagInfo(familyId, gs.Id,
                                                gs.GetPreviewImage(new Size(128, 128)));
                                        }
                                    }
                                    else
                                    {
                                        tagInfo = new TreeNodeTagInfo(familyId, gs.Id,
                                            gs.GetPreviewImage(new Size(128, 128)));
                                    }

                                    tblRow.Tag = tagInfo;
                                    node.Nodes.Add(tblRow);
                                }

                                node.Tag = new TreeNodeTagInfo(familyId, fs.Id, null);
                                rootNode.Nodes.Add(node);
                            }
                        }
                        else if (element is FamilySymbol)
                        {
                            // FamilySymbol branch: the five levels are category root, second
                            // grouping value, first grouping value, family and type. A type "W1"
                            // of family "F" in category "C", whose description is "D" and whose
                            // family name maps to "G", lands at C > D > G > F > W1.
                            if (_getCustomGroupingField2FromTypeName == null)
                            {
                                _getCustomGroupingField2FromTypeName = TMP;
                            }

                            foreach (var pair in group2)
                            {
                                // Each category group starts with no root, so a category whose
                                // families are all skipped adds nothing.
                                rootNode = null;
                                TreeNode Node3 = null;
                                TreeNode node = null;
                                foreach (var pair2 in pair.SubGroups)
                                {
                                    // The first grouping function gets the family name here;
                                    // families for which it returns an empty string are left out
                                    // of the tree entirely.
                                    if (_getCustomGroupingFieldFromTypeName(pair2.Key) != "")
                                    {
                                        TreeNode Node2 = null;
                                        FamilySymbol lastElementFs = null;
                                        foreach (var dataRow in pair2)
                                        {
                                            // The root is created with the first kept type of the
                                            // category and tagged with the category id.
                                            if (rootNode == null)
                                            {
                                                rootNode = new TreeNode(dataRow.Category.Name);
                                                rootNode.Tag = new TreeNodeTagInfo(dataRow.Category.Id, null, null);
                                            }

                                            // The search covers every descendant of the root, so
                                            // an outer group node with this text is reused
                                            // wherever it sits; a new one gets a -1 id and no type
                                            // id, so SetExpandedNode never matches it.
                                            node = FindCreateCustomGroupingNode(_getCustomGroupingField2FromTypeName(dataRow), rootNode);
                                            if (node == null)
                                            {
                                                node = new TreeNode(_getCustomGroupingField2FromTypeName(dataRow));
                                                node.Tag = new TreeNodeTagInfo(ElementIdWrapper.Create(-1), null, null);
                                            }

                                            // The inner group node is looked up below the outer
                                            // group, so the same inner label under two outer
                                            // groups gives two separate nodes.
                                            Node3 = FindCreateCustomGroupingNode(_getCustomGroupingFieldFromTypeName(pair2.Key), node);
                                            if (Node3 == null)
                                            {
                                                Node3 = new TreeNode(_getCustomGroupingFieldFromTypeName(pair2.Key));
                                                Node3.Tag = new TreeNodeTagInfo(ElementIdWrapper.Create(-1), null, null);
                                            }

                                            // The family node is looked up anywhere below the
                                            // outer group, so a family already placed under one
                                            // inner group of this outer group is reused; a new
                                            // family node gets its tag after its first type.
                                            Node2 = FindCreateCustomGroupingNode(pair2.Key.ToString(), node);
                                            if (Node2 == null)
                                            {
                                                Node2 = new TreeNode(pair2.Key.ToString());
                                            }

                                            var FsNode = new TreeNode(((Element)dataRow).Name);
                                            lastElementFs = dataRow;

                                            TreeNodeTagInfo tagInfo;
                                            // Preview choice as in fillTreeView, but here the
                                            // category comes from the type itself; the assembly
                                            // case tags the leaf with the current familyHash entry
                                            // instead of the type's category id.
                                            if (changeImage == true)
                                            {
                                                ElementId assemblyId = null;
                                                if (lastElementFs.Category.Id.IntOrLong() == -2000014)
                                                {
                                                    assemblyId = this.GetAssemblyId(dataRow);
                                                }
                                                else if (lastElementFs.Category.Id.IntOrLong() == -2000023)
                                                {
                                                    assemblyId = this.GetAssemblyId(dataRow);
                                                }

                                                if (assemblyId != null)
                                                {
                                                    var assemblyFs = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
                                                    tagInfo = new TreeNodeTagInfo(familyId, dataRow.Id,
                                                        assemblyFs.GetPreviewImage(new Size(128, 128)));
                                                }
                                                else
                                                {
                                                    tagInfo = new TreeNodeTagInfo(dataRow.Category.Id, dataRow.Id,
                                                        dataRow.GetPreviewImage(new Size(128, 128)));
                                                }
                                            }
                                            else
                                            {
                                                tagInfo = new TreeNodeTagInfo(dataRow.Category.Id, dataRow.Id,
                                                    dataRow.GetPreviewImage(new Size(128, 128)));
                                            }

                                            FsNode.Tag = tagInfo;
                                            Node2.Nodes.Add(FsNode);
                                            // The family node's tag is rewritten after every type
                                            // with the same category and family ids.
                                            Node2.Tag = new TreeNodeTagInfo(dataRow.Category.Id, lastElementFs.Family.Id,
                                                null);

                                            // Attachment runs after each type: the family node
                                            // goes into the inner group, the inner group into the
                                            // outer one and the outer one into the root, each only
                                            // when no node with the same text already exists below
                                            // its target. Types added to an existing family node
                                            // therefore need no reattachment.
                                            if (Node2 != null && Node2.Nodes.Count > 0)
                                            {
                                                if (FindCreateCustomGroupingNode(Node2.Text, Node3) == null)
                                                {
                                                    Node3.Nodes.Add(Node2);
                                                }
                                            }

                                            if (Node3 != null && Node3.Nodes.Count > 0)
                                            {
                                                if (FindCreateCustomGroupingNode(Node3.Text, node) == null)
                                                {
                                                    node.Nodes.Add(Node3);
                                                    if (FindCreateCustomGroupingNode(node.Text, rootNode) == null)
                                                    {
                                                        rootNode.Nodes.Add(node);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // A category root is added only when it holds at least one group.
                                if (rootNode != null && rootNode.Nodes.Count > 0)
                                {
                                    familyTree.Nodes.Add(rootNode);
                                }
                            }
                            // One pass over group2 already covers every id in the set, so the
                            // inner loop stops after the first type id.
                            updated = true;
                            break;
                        }
                    }

                    // updated ends the outer loop once the grouped branch has run; otherwise the
                    // root built by the Family branch, if any, is added for this familyHash entry.
                    if (updated == true)
                    {
                        break;
                    }
                    else if (rootNode != null)
                    {
                        familyTree.Nodes.Add(rootNode);
                    }
                }


                // Clearing and reassigning SelectedNode makes AfterSelect run for the first root,
                // and Sort then orders each level by text; a failing sort is ignored.
                if (familyTree.Nodes.Count != 0)
                {
                    familyTree.SelectedNode = null;
                    familyTree.SelectedNode = familyTree.Nodes[0];
                    if (familyTree.SelectedNode != null)
                        familyTree.SelectedNode.Expand();
                    try
                    {
                        familyTree.Sort();
                    }
                    catch
                    {
                    }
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

        /// <summary>
        /// Outer grouping label for a type: its ALL_MODEL_DESCRIPTION when that holds
        /// non-whitespace text, otherwise "-Empty-". Null types and read errors also give
        /// "-Empty-", so every type without a description gathers under one "-Empty-" node.
        /// </summary>
        public string TMP(FamilySymbol fs)
        {
            try
            {
                if (fs != null)
                {
                    string result = fs.GetParameterValueString(BuiltInParameter.ALL_MODEL_DESCRIPTION);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        return result;
                    }
                }
            }
            catch
            {
            }
            return "-Empty-";
        }

        /// <summary>
        /// Never creates a node: it searches pre-order and depth-first through all descendants of
        /// rootNode, not rootNode itself, for the first node whose Text equals name by ordinal,
        /// case-sensitive comparison. It returns null when nothing matches and when rootNode is
        /// null, since that exception is caught.
        /// </summary>
        private TreeNode FindCreateCustomGroupingNode(string name, TreeNode rootNode)
        {
            try
            {
                foreach (TreeNode node in rootNode.Nodes)
                {
                    if (node.Text == name)
                        return node;

                    var foundNode = FindCreateCustomGroupingNode(name, node);
                    if (foundNode != null)
                    {
                        return foundNode;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Appends, without clearing, one root per familyHash entry read as a category id that has
        /// types, in the set's enumeration order, with families sorted by name inside each root.
        /// Leaf tags and assembly previews follow fillTreeView(catId), but types are read straight
        /// from the model instead of the DataTable.
        /// </summary>
        private void fillTreeView()
        {
            foreach (ElementId familyId in familyHash)
            {
                var fec = new FilteredElementCollector(_document);
                var elements = fec.OfCategoryId(familyId).WhereElementIsElementType().ToElements();
                if (elements.Count != 0)
                {
                    var group = elements
                        .Select(e => new {e, fs = e as FamilySymbol})
                        .Where(a => a.fs != null)
                        .GroupBy(a => a.fs.Family.Name, a => a.fs)
                        .OrderBy(g => g.Key);

                    // The root text comes from the first type collected; when none of the
                    // category's types is a FamilySymbol the root is still added, with no
                    // children.
                    TreeNode rootNode = new TreeNode(elements[0].Category.Name);
                    rootNode.Tag = new TreeNodeTagInfo(familyId, null, null);
                    foreach (var pair in group)
                    {
                        TreeNode node = new TreeNode(pair.Key.ToString());
                        FamilySymbol lastElementFs = null;
                        foreach (var dataRow in pair)
                        {
                            var tblRow = new TreeNode(dataRow.Name);
                            lastElementFs = dataRow;
                            TreeNodeTagInfo tagInfo;
                            if (changeImage == true)
                            {
                                ElementId assemblyId = null;
                                if (familyId.IntOrLong() == -2000014)
                                {
                                    assemblyId = this.GetAssemblyId(dataRow);
                                }
                                else if (familyId.IntOrLong() == -2000023)
                                {
                                    assemblyId = this.GetAssemblyId(dataRow);
                                }

                                if (assemblyId != null)
                                {
                                    var assemblyFs = (FamilySymbol) CollectorUtils.GetElement(_document, assemblyId);
                                    tagInfo = new TreeNodeTagInfo(familyId, dataRow.Id,
                                        assemblyFs.GetPreviewImage(new Size(128, 128)));
                                }
                                else
                                {
                                    tagInfo = new TreeNodeTagInfo(familyId, dataRow.Id,
                                        dataRow.GetPreviewImage(new Size(128, 128)));
                                }
                            }
                            else
                            {
                                tagInfo = new TreeNodeTagInfo(familyId, dataRow.Id,
                                    dataRow.GetPreviewImage(new Size(128, 128)));
                            }

                            tblRow.Tag = tagInfo;
                            node.Nodes.Add(tblRow);
                        }

                        node.Tag = new TreeNodeTagInfo(familyId, lastElementFs.Family.Id, null);
                        rootNode.Nodes.Add(node);
                    }

                    familyTree.Nodes.Add(rootNode);
                }
            }
        }

        /// <summary>
        /// Appends one row per FamilySymbol of the category; other ElementType kinds are skipped
        /// because they have no Family. InstanceID and CustomGroupingField stay DBNull, and the
        /// table must already hold the InitDataTable columns.
        /// </summary>
        private void FillDataTable(ElementId categoryId)
        {
            var fec = new FilteredElementCollector(_document);
            var elements = fec.OfCategoryId(categoryId).WhereElementIsElementType().ToElements();
            foreach (var element in elements)
            {
                if (element is FamilySymbol)
                {
                    var fs = (FamilySymbol) element;
                    var row = DataTable.NewRow();
                    row["CategoryID"] = fs.Category.Id;
                    row["CategoryName"] = fs.Category.Name;
                    row["FamilyID"] = fs.Family.Id;
                    row["FamilyName"] = fs.Family.Name;
                    row["TypeID"] = fs.Id;
                    row["TypeName"] = fs.Name;
                    _dataTable.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Adds one row per selected instance of a new family, holding that instance's own type and
        /// its InstanceID, so fillTreeView can read the assembly from the instance. Every id must be
        /// a FamilyInstance, since the cast throws otherwise, and a later instance of a family that
        /// is already listed is skipped.
        /// The counter pairs each dictionary entry with the instance at the same position in the
        /// selection list.
        /// </summary>
        private void FillDataTableAssemblies(ElementId categoryId, List<int> selectedElementsIds)
        {
            var fams = new Dictionary<Family, string>();
            var elementNames = new List<Family>();
            var selectedWindows = new List<string>();
            var selectedWindows2 = new List<FamilyInstance>();

            foreach (var id in selectedElementsIds)
            {
                var fi = (FamilyInstance) CollectorUtils.GetElement(_document, (long) id);
                if (fams.Keys.Any(f => f.Id == fi.Symbol.Family.Id))
                {
                    continue;
                }

                selectedWindows2.Add(fi);
                selectedWindows.Add(fi.Symbol.Name);
                elementNames.Add(fi.Symbol.Family);
                fams.Add(fi.Symbol.Family, fi.Symbol.Name);
            }

            int i = 0;
            foreach (var pair in fams)
            {
                var instance = selectedWindows2[i];
                i++;
                foreach (FamilySymbol fs in pair.Key.Symbols())
                {
                    // Types are matched by name within the family; the break keeps one row per
                    // family.
                    if (fs.Name == pair.Value)
                    {
                        var row = DataTable.NewRow();
                        row["CategoryID"] = fs.Category.Id;
                        row["CategoryName"] = fs.Category.Name;
                        row["FamilyID"] = pair.Key.Id;
                        row["FamilyName"] = pair.Key.Name;
                        row["TypeID"] = fs.Id;
                        row["TypeName"] = fs.Name;
                        row["InstanceID"] = instance.Id;
                        _dataTable.Rows.Add(row);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Lists every type of every qualifying assembly family in the assembly list, with a row in
        /// _dataTableAssemblies for each. Families qualify when their name contains
        /// WindowsAssemblyName.AssemblyNameConst, which is used for both category ids.
        /// </summary>
        private void FillDataTableAssembliesForReplace(ElementId categoryId)
        {
            string assemblyPrefix = "";
            if (categoryId.IntOrLong() == -2000014)
            {
                assemblyPrefix = WindowsAssemblyName.AssemblyNameConst;
            }
            else if (categoryId.IntOrLong() == -2000023)
            {
                assemblyPrefix = WindowsAssemblyName.AssemblyNameConst;
            }
            // The windows built-in category is collected whatever categoryId is, and without
            // WhereElementIsElementType, so both placed instances and types are scanned and either
            // kind brings in its family once.
            IList<Element> allFamilies = new FilteredElementCollector(_document)
                .OfCategory(BuiltInCategory.OST_Windows)
                .ToElements();

            var fams = new Dictionary<ElementId, Family>();
            foreach (var element in allFamilies)
            {
                if (element is FamilyInstance)
                {
                    var fi = (FamilyInstance) element;
                    if (isPrefixInStartOfFamilyName(fi.Symbol.Family.Name, assemblyPrefix) &&
                        !fams.Keys.Contains(fi.Symbol.Family.Id))
                    {
                        fams.Add(fi.Symbol.Family.Id, fi.Symbol.Family);
                    }
                }

                if (element is FamilySymbol)
                {
                    var fs = (FamilySymbol) element;
                    if (isPrefixInStartOfFamilyName(fs.Family.Name, assemblyPrefix) &&
                        !fams.Keys.Contains(fs.Family.Id))
                    {
                        fams.Add(fs.Family.Id, fs.Family);
                    }
                }
            }

            imageListAssemblies.Images.Clear();
            assemblyListView.Items.Clear();

            // All types of each family are listed, including types that have no placed instance.
            foreach (var pair in fams)
            {
                foreach (FamilySymbol fs in pair.Value.Symbols())
                {
                    var row = _dataTableAssemblies.NewRow();
                    row["CategoryID"] = fs.Category.Id;
                    row["CategoryName"] = fs.Category.Name;
                    row["FamilyID"] = pair.Key;
                    row["FamilyName"] = pair.Value.Name;
                    row["TypeID"] = fs.Id;
                    row["TypeName"] = fs.Name;
                    _dataTableAssemblies.Rows.Add(row);

                    var item = new ListViewItem();
                    // A type with no preview gets an empty 128x128 bitmap so the item still has an
                    // image under its key.
                    var preview = fs.GetPreviewImage(new Size(128, 128));
                    if (preview == null)
                    {
                        preview = new Bitmap(128, 128);
                    }

                    imageListAssemblies.Images.Add(fs.Id.IntOrLong().ToString(), preview);
                    var fetchedType = (FamilySymbol) CollectorUtils.GetElement(_document, fs.Id);
                    // The item label is the type's family-name parameter and the Tag holds the
                    // type id, which selection handlers on assemblyListView read.
                    item.Text = (string) fetchedType.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                    item.ImageKey = fs.Id.IntOrLong().ToString();
                    item.Tag = fs.Id;
                    assemblyListView.Items.Add(item);
                }
            }

            assemblyListView.Refresh();
        }

        /// <summary>
        /// Clears the table, the image list and the items first, so each call replaces what an
        /// earlier call showed. Family ids add all their types and type ids add themselves; other
        /// ids are ignored. _document must already be set.
        /// </summary>
        public void FillDataTableAssembliesForReplaceFiltered(HashSet<ElementId> filteredFamilies)
        {
            _dataTableAssemblies.Clear();
            imageListAssemblies.Images.Clear();
            assemblyListView.Clear();

            foreach (var id in filteredFamilies)
            {
                var element = CollectorUtils.GetElement(_document, id);
                if (element is Family)
                {
                    var fam = element as Family;
                    foreach (var fs in fam.Symbols())
                    {
                        var row = _dataTableAssemblies.NewRow();
                        row["CategoryID"] = fs.Category.Id;
                        row["CategoryName"] = fs.Category.Name;
                        row["FamilyID"] = fam.Id;
                        row["FamilyName"] = fam.Name;
                        row["TypeID"] = fs.Id;
                        row["TypeName"] = fs.Name;
                        _dataTableAssemblies.Rows.Add(row);

                        var item = new ListViewItem();
                        var preview = fs.GetPreviewImage(new Size(128, 128));
                        if (preview == null)
                        {
                            preview = new Bitmap(128, 128);
                        }

                        imageListAssemblies.Images.Add(fs.Id.IntOrLong().ToString(), preview);
                        item.Text = (string) fs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                        item.ImageKey = fs.Id.IntOrLong().ToString();
                        item.Tag = fs.Id;
                        assemblyListView.Items.Add(item);
                    }
                }
                else if (element is FamilySymbol)
                {
                    var fs = element as FamilySymbol;
                    var row = _dataTableAssemblies.NewRow();
                    row["CategoryID"] = fs.Category.Id;
                    row["CategoryName"] = fs.Category.Name;
                    row["FamilyID"] = fs.Family.Id;
                    row["FamilyName"] = fs.Family.Name;
                    row["TypeID"] = fs.Id;
                    row["TypeName"] = fs.Name;
                    _dataTableAssemblies.Rows.Add(row);

                    var item = new ListViewItem();
                    var preview = fs.GetPreviewImage(new Size(128, 128));
                    if (preview == null)
                    {
                        preview = new Bitmap(128, 128);
                    }

                    imageListAssemblies.Images.Add(fs.Id.IntOrLong().ToString(), preview);
                    item.Text = (string) fs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                    item.ImageKey = fs.Id.IntOrLong().ToString();
                    item.Tag = fs.Id;
                    assemblyListView.Items.Add(item);
                }
            }

            assemblyListView.Refresh();
        }

        /// <summary>
        /// Returns true when prefix occurs anywhere in name, using the ordinal, case-sensitive
        /// String.Contains; a null name throws.
        /// </summary>
        public bool isPrefixInStartOfFamilyName(string name, string prefix)
        {
            return name.Contains(prefix);
        }


        /// <summary>
        /// Builds the tree and the DataTable rows together, one category root per id that has
        /// types. The tree is cleared first but _dataTable is not, so callers run InitDataTable
        /// beforehand, as the Init overloads do. Leaves always show the type's own preview, and the
        /// grouping function must be non-null once a category has a FamilySymbol.
        /// </summary>
        private void FillDataTable(HashSet<ElementId> familiesHash, Func<string, string> getCustomGroupingFieldFromTypeName)
        {
            familyTree.Nodes.Clear();
            foreach (ElementId familyId in familiesHash)
            {
                var fec = new FilteredElementCollector(_document);
                var elements = fec.OfCategoryId(familyId).WhereElementIsElementType().ToElements();
                if (elements.Count != 0)
                {
                    var group = elements
                        .Select(e => new {e, fs = e as FamilySymbol})
                        .Where(a => a.fs != null)
                        .GroupBy(a => a.fs.Family.Name, a => a.fs)
                        .OrderBy(g => g.Key);

                    TreeNode rootNode = new TreeNode(elements[0].Category.Name);
                    rootNode.Tag = new TreeNodeTagInfo(familyId, null, null);
                    foreach (var pair in group)
                    {
                        TreeNode node = new TreeNode(pair.Key.ToString());
                        FamilySymbol lastElementFs = null;
                        foreach (var dataRow in pair)
                        {
                            var tblRow = new TreeNode(dataRow.Name);
                            lastElementFs = dataRow;
                            var tagInfo = new TreeNodeTagInfo(familyId, dataRow.Id,
                                dataRow.GetPreviewImage(new Size(128, 128)));
                            tblRow.Tag = tagInfo;
                            node.Nodes.Add(tblRow);
                        }

                        node.Tag = new TreeNodeTagInfo(familyId, lastElementFs.Family.Id, null);
                        rootNode.Nodes.Add(node);
                    }

                    familyTree.Nodes.Add(rootNode);
                    foreach (var element in elements)
                    {
                        if (element is FamilySymbol)
                        {
                            var fs = (FamilySymbol) element;
                            var row = DataTable.NewRow();
                            row["CategoryID"] = fs.Category.Id;
                            row["CategoryName"] = fs.Category.Name;
                            row["FamilyID"] = fs.Family.Id;
                            row["FamilyName"] = fs.Family.Name;
                            row["TypeID"] = fs.Id;
                            row["TypeName"] = fs.Name;
                            row["CustomGroupingField"] = getCustomGroupingFieldFromTypeName(fs.Name);
                            _dataTable.Rows.Add(row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the table and tree, then gathers the types of the given family ids and the given
        /// type ids into one root named after the first element's category, even when they span
        /// several categories. Root, family and leaf tags carry a null category id. With nothing
        /// resolvable it returns with an empty tree and table.
        /// </summary>
        private void FillDataTableFamily(HashSet<ElementId> familiesHash, Func<string, string> getCustomGroupingFieldFromTypeName)
        {
            InitDataTable();
            familyTree.Nodes.Clear();
            IList<Element> elements = new List<Element>();
            foreach (ElementId familyId in familiesHash)
            {
                var fam = CollectorUtils.GetElement(_document, familyId) as Family;
                if (fam != null)
                {
                    foreach (var fs in fam.Symbols())
                    {
                        elements.Add(fs);
                    }
                }
                else
                {
                    var fs = CollectorUtils.GetElement(_document, familyId) as FamilySymbol;
                    if (fs != null)
                    {
                        elements.Add(fs);
                    }
                }
            }

            if (elements.Count == 0)
                return;

            var group = elements
                .Select(e => new {e, fs = e as FamilySymbol})
                .Where(a => a.fs != null)
                .GroupBy(a => a.fs.Family.Name, a => a.fs)
                .OrderBy(g => g.Key);

            TreeNode rootNode = new TreeNode(elements[0].Category.Name);
            rootNode.Tag = new TreeNodeTagInfo(null, null, null);
            foreach (var pair in group)
            {
                TreeNode node = new TreeNode(pair.Key.ToString());
                FamilySymbol lastElementFs = null;

                foreach (var dataRow in pair)
                {
                    var tblRow = new TreeNode(dataRow.Name);
                    lastElementFs = dataRow;
                    var tagInfo = new TreeNodeTagInfo(null, dataRow.Id,
                        dataRow.GetPreviewImage(new Size(128, 128)));
                    tblRow.Tag = tagInfo;
                    node.Nodes.Add(tblRow);
                }

                node.Tag = new TreeNodeTagInfo(null, lastElementFs.Family.Id, null);
                rootNode.Nodes.Add(node);
            }

            familyTree.Nodes.Add(rootNode);
            foreach (var element in elements)
            {
                if (element is FamilySymbol)
                {
                    var fs = (FamilySymbol) element;
                    var row = DataTable.NewRow();
                    row["CategoryID"] = fs.Category.Id;
                    row["CategoryName"] = fs.Category.Name;
                    row["FamilyID"] = fs.Family.Id;
                    row["FamilyName"] = fs.Family.Name;
                    row["TypeID"] = fs.Id;
                    row["TypeName"] = fs.Name;
                    row["CustomGroupingField"] = getCustomGroupingFieldFromTypeName(fs.Name);
                    _dataTable.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Sets fsTag to false; only list items built after the call take the element-id tagging.
        /// </summary>
        public void FamilyInstanceTag()
        {
            fsTag = false;
        }

        /// <summary>
        /// Creates both tables afresh, discarding earlier rows. Other methods read "TypeId",
        /// "FamilyId" and "InstanceId"; DataTable resolves those by its case-insensitive column
        /// lookup, so adding a column whose name differs only in case would break those reads.
        /// </summary>
        private void InitDataTable()
        {
            _dataTable = new DataTable("Elements");
            _dataTable.Columns.Add("CategoryID", typeof(ElementId));
            _dataTable.Columns.Add("CategoryName", typeof(string));
            _dataTable.Columns.Add("FamilyID", typeof(ElementId));
            _dataTable.Columns.Add("FamilyName", typeof(string));
            _dataTable.Columns.Add("TypeID", typeof(ElementId));
            _dataTable.Columns.Add("TypeName", typeof(string));
            _dataTable.Columns.Add("InstanceID", typeof(ElementId));
            _dataTable.Columns.Add("CustomGroupingField", typeof(string));

            _dataTableAssemblies = new DataTable("Elements");
            _dataTableAssemblies.Columns.Add("CategoryID", typeof(ElementId));
            _dataTableAssemblies.Columns.Add("CategoryName", typeof(string));
            _dataTableAssemblies.Columns.Add("FamilyID", typeof(ElementId));
            _dataTableAssemblies.Columns.Add("FamilyName", typeof(string));
            _dataTableAssemblies.Columns.Add("TypeID", typeof(ElementId));
            _dataTableAssemblies.Columns.Add("TypeName", typeof(string));
        }

        /// <summary>
        /// For each family in the table, reads a family parameter and removes the family's rows,
        /// then rebuilds the tree, when the value equals parameterValue. With StorageType.Integer
        /// and value 4, a family holding 4 is removed and one holding 3 stays.
        /// StorageType.ElementId compares nothing and removes nothing.
        /// </summary>
        public void ExcludeCategoryFamilyHavingBuiltinParameter
            (ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            var group = _dataTable.AsEnumerable()
                .Select(myRow => new {fs = myRow, myRow})
                .GroupBy(a => a.myRow.Field<string>("FamilyName"), a => a.fs)
                .OrderBy(g => g.Key);

            // groupBy familyName:
            foreach (var pair in group)
            {
                // Rows are grouped by family name and only the first row is read, since the tested
                // parameter belongs to the Family that every type in the group points to.
                Family lastElementFs = null;
                foreach (var dataRow in pair)
                {
                    var type_id = (ElementId) dataRow["TypeId"];
                    var element = CollectorUtils.GetElement(_document, type_id);
                    lastElementFs = ((FamilySymbol) element).Family;
                    break;
                }

                if (lastElementFs != null)
                {
                    switch (st)
                    {
                        case StorageType.ElementId:

                            break;

                        case StorageType.Double:
                        {
                            // parameterValue must box the matching type, a double for Double or an
                            // int for Integer; passing int 4 with StorageType.Double makes the
                            // unboxing cast throw InvalidCastException.
                            var val = (double) lastElementFs.GetParameterValue(parameter);
                            if (val == (double) parameterValue)
                            {
                                // Each removal rebuilds the whole tree through fillTreeView, so
                                // removing three families rebuilds it three times. OrderBy buffers
                                // the grouped rows before yielding the first group, so deleting
                                // rows inside this loop does not disturb the iteration.
                                removeFamilyFormDataTable(lastElementFs);
                            }
                        }
                            break;

                        case StorageType.Integer:
                        {
                            var val = (int) lastElementFs.GetParameterValue(parameter);
                            if (val == (int) parameterValue)
                            {
                                removeFamilyFormDataTable(lastElementFs);
                            }
                        }
                            break;

                        case StorageType.String:
                        {
                            var val = (string) lastElementFs.GetParameterValue(parameter);
                            if (val == (string) parameterValue)
                            {
                                removeFamilyFormDataTable(lastElementFs);
                            }
                        }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The inverse of the exclude filter: families whose parameter differs from parameterValue
        /// are removed, so Integer value 4 keeps the families holding 4 and drops the rest. The
        /// same boxing rule applies, and StorageType.ElementId again removes nothing. After
        /// filtering, the selection's types are preselected in the rebuilt tree.
        /// </summary>
        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter
            (ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
        {
            var group = _dataTable.AsEnumerable()
                .Select(myRow => new {fs = myRow, myRow})
                .GroupBy(a => a.myRow.Field<string>("FamilyName"), a => a.fs)
                .OrderBy(g => g.Key);

            // groupBy familyName:
            foreach (var pair in group)
            {
                Family lastElementFs = null;
                foreach (var dataRow in pair)
                {
                    var type_id = (ElementId) dataRow["TypeId"];
                    var element = CollectorUtils.GetElement(_document, type_id);
                    lastElementFs = ((FamilySymbol) element).Family;
                    break;
                }

                if (lastElementFs != null)
                {
                    switch (st)
                    {
                        case StorageType.ElementId:

                            break;

                        case StorageType.Double:
                        {
                            var val = (double) lastElementFs.GetParameterValue(parameter);
                            if (val != (double) parameterValue)
                            {
                                removeFamilyFormDataTable(lastElementFs);
                            }
                        }
                            break;

                        case StorageType.Integer:
                        {
                            var val = (int) lastElementFs.GetParameterValue(parameter);
                            if (val != (int) parameterValue)
                            {
                                removeFamilyFormDataTable(lastElementFs);
                            }
                        }
                            break;

                        case StorageType.String:
                        {
                            // String values are compared with ordinal equality, so a case
                            // difference counts as a mismatch and removes the family.
                            var val = (string) lastElementFs.GetParameterValue(parameter);
                            if (val != (string) parameterValue)
                            {
                                removeFamilyFormDataTable(lastElementFs);
                            }
                        }
                            break;
                        default:
                            break;
                    }
                }
            }

            ReselectLeavesForWindowsCase();
        }

        /// <summary>
        /// Reads the active selection again and preselects its types: the first matching leaf is
        /// selected and every match is expanded, and the first root is selected when no leaf
        /// matches or no type id is found. An empty selection or an empty tree leaves the tree
        /// untouched, and any exception is swallowed.
        /// </summary>
        private void ReselectLeavesForWindowsCase()
        {
            try
            {
                var intialElementsTypeId = new HashSet<long>();

                List<Element> initialSelectedElements = null;
                initialSelectedElements = GetElementsFromSelection(initialSelectedElements);
                if (initialSelectedElements != null && initialSelectedElements.Count > 0)
                {
                    intialElementsTypeId = GetElementsTypeIds(intialElementsTypeId, initialSelectedElements);

                    if (familyTree.Nodes.Count > 0)
                    {
                        if (intialElementsTypeId != null && intialElementsTypeId.Count > 0)
                        {
                            _nodeSelected = false;
                            foreach (TreeNode node in familyTree.Nodes)
                            {
                                SetExpandedNode(node, intialElementsTypeId);
                            }

                            if (!_nodeSelected)
                            {
                                SelectFirstNode();
                            }

                        }
                        else
                        {
                            SelectFirstNode();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The incoming set is ignored and replaced by a new one holding the distinct type ids of
        /// the family instances in the list; any failure outside the per-element catch returns
        /// null.
        /// </summary>
        private static HashSet<long> GetElementsTypeIds(HashSet<long> intialElementsTypeId, List<Element> initialSelectedElements)
        {
            try
            {
                intialElementsTypeId = new HashSet<long>();
                foreach (var element in initialSelectedElements)
                {
                    if (element is FamilyInstance)
                    {
                        try
                        {
                            var elementFs = ((FamilyInstance) element).Symbol;
                            if (elementFs != null && elementFs.Id != null && !intialElementsTypeId.Contains((int) elementFs.Id.IntOrLong()))
                            {
                                intialElementsTypeId.Add(elementFs.Id.IntOrLong());
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                return intialElementsTypeId;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a new list of the family instances in the active selection when it is non-empty;
        /// otherwise the argument comes back unchanged. Any exception, including a null _uiApp,
        /// returns null.
        /// </summary>
        private List<Element> GetElementsFromSelection(List<Element> initialSelectedElements)
        {
            try
            {
                var currentSelection = _uiApp.ActiveUIDocument.GetSelectionElements();
                if (_uiApp != null && _uiApp != null && _uiApp.ActiveUIDocument != null &&
                    !currentSelection.IsNullOrEmptyIList())
                {
                    initialSelectedElements = new List<Element>();
                    foreach (var element in currentSelection)
                    {
                        if (element != null && element is FamilyInstance)
                        {
                            initialSelectedElements.Add(element);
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

        /// <summary>
        /// Gathers the rows of the family first and deletes them after the scan, since deleting
        /// while enumerating Rows would change the collection being walked. The final AcceptChanges
        /// drops rows marked deleted, and fillTreeView then rebuilds the tree from what is left
        /// under _catId.
        /// </summary>
        private void removeFamilyFormDataTable(Family fam)
        {
            List<DataRow> list = new List<DataRow>();
            foreach (var dataRow in _dataTable.Rows)
            {
                if ((ElementId) (((DataRow) dataRow)["FamilyId"]) == fam.Id)
                {
                    list.Add((DataRow) dataRow);
                    _dataTable.AcceptChanges();
                }
            }

            foreach (var dataRow in list)
            {
                ((DataRow) dataRow).Delete();
            }

            _dataTable.AcceptChanges();
            fillTreeView(_catId);
        }

        /// <summary>
        /// Returns the families of window-category types whose FAMILY_WINDOW_TYPE_PARAM equals 4,
        /// in family-name order. The break stops after the first matching type, so each family is
        /// added at most once.
        /// </summary>
        private List<Family> getSkylightFamilies()
        {
            IList<Element> allFamilies = new FilteredElementCollector(_document)
                .OfCategory(BuiltInCategory.OST_Windows)
                .WhereElementIsElementType()
                .ToElements();

            var group = allFamilies
                .Select(e => new {e, fs = e as FamilySymbol})
                .Where(a => a.fs != null)
                .GroupBy(a => a.fs.Family.Name, a => a.fs)
                .OrderBy(g => g.Key);

            var skylightFamilies = new List<Family>();
            foreach (var pair in group)
            {
                foreach (var fs1 in pair)
                {
                    if ((int) (fs1.Family.GetParameterValue(BuiltInParameter.FAMILY_WINDOW_TYPE_PARAM)) == 4)
                    {
                        skylightFamilies.Add(fs1.Family);
                        break;
                    }
                }
            }

            return skylightFamilies;
        }

        /// <summary>
        /// Appends a root for the category that holds only the families whose
        /// FAMILY_WINDOW_TYPE_PARAM equals 4, each with all its types as leaves. The root is added
        /// only when at least one such family exists. Leaf tags start with the family's id where
        /// other builders put a category id.
        /// </summary>
        private void FillWithOneFamily(ElementId familyId)
        {
            var fec = new FilteredElementCollector(_document).OfCategoryId(familyId).WhereElementIsElementType();
            var elements = fec.ToElements();
            if (elements.Count == 0)
            {
                return;
            }

            var group = elements
                .Select(e => new {e, fs = e as FamilySymbol})
                .Where(a => a.fs != null)
                .GroupBy(a => a.fs.Family.Name, a => a.fs)
                .OrderBy(g => g.Key);

            TreeNode rootNode = new TreeNode(elements[0].Category.Name);
            rootNode.Tag = new TreeNodeTagInfo(familyId, null, null);
            List<Family> skylightFamilies = new List<Family>();
            foreach (var pair in group)
            {
                foreach (var fs1 in pair)
                {
                    if ((int) (fs1.Family.GetParameterValue(BuiltInParameter.FAMILY_WINDOW_TYPE_PARAM)) == 4)
                    {
                        skylightFamilies.Add(fs1.Family);
                        break;
                    }
                }
            }

            if (skylightFamilies.Count != 0)
            {
                foreach (var fs in skylightFamilies)
                {
                    TreeNode node = new TreeNode(fs.Name);
                    foreach (var fs1 in fs.Symbols())
                    {
                        var tblRow = new TreeNode(fs1.Name);
                        var tagInfo = new TreeNodeTagInfo(fs.Id, fs1.Id,
                            fs1.GetPreviewImage(new Size(128, 128)));
                        tblRow.Tag = tagInfo;
                        node.Nodes.Add(tblRow);
                    }

                    node.Tag = new TreeNodeTagInfo(null, fs.Id, null);
                    rootNode.Nodes.Add(node);
                }

                familyTree.Nodes.Add(rootNode);
            }
        }

        /// <summary>
        /// Appends, without clearing, a root for the category with every family whose
        /// FAMILY_WINDOW_TYPE_PARAM is not 4. The root is added even when every family was dropped.
        /// </summary>
        public void excludingSkylights(ElementId categoryId)
        {
            var fec = new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType();
            var elements = fec.ToElements();
            if (elements.Count == 0)
            {
                return;
            }

            var group = elements
                .Select(e => new {e, fs = e as FamilySymbol})
                .Where(a => a.fs != null)
                .GroupBy(a => a.fs.Family.Name, a => a.fs)
                .OrderBy(g => g.Key);

            TreeNode rootNode = new TreeNode(elements[0].Category.Name);
            rootNode.Tag = new TreeNodeTagInfo(categoryId, null, null);
            foreach (var pair in group)
            {
                TreeNode node = new TreeNode(pair.Key.ToString());
                FamilySymbol lastElementFs = null;
                bool isSkyLight = false;
                foreach (var dataRow in pair)
                {
                    // The value belongs to the family, so the first type decides: a match breaks
                    // out before any leaf is used and the whole family node is discarded.
                    if ((int) (dataRow.Family.GetParameterValue(BuiltInParameter.FAMILY_WINDOW_TYPE_PARAM)) == 4)
                    {
                        isSkyLight = true;
                        break;
                    }

                    var tblRow = new TreeNode(dataRow.Name);
                    lastElementFs = dataRow;
                    var tagInfo = new TreeNodeTagInfo(categoryId, dataRow.Id,
                        dataRow.GetPreviewImage(new Size(128, 128)));
                    tblRow.Tag = tagInfo;
                    node.Nodes.Add(tblRow);
                }

                if (!isSkyLight)
                {
                    // No type of this family matched, so every type was added and lastElementFs is
                    // set.
                    node.Tag = new TreeNodeTagInfo(categoryId, lastElementFs.Family.Id, null);
                    rootNode.Nodes.Add(node);
                }
            }

            familyTree.Nodes.Add(rootNode);
        }

        /// <summary>
        /// Appends, without clearing, category/family/type roots: with showAll one root per
        /// category from FillCategories that has types, otherwise one for categoryId, returning
        /// early when it has none. Leaves always show the type's own preview.
        /// </summary>
        public void FillWithFamilies(ElementId categoryId, bool showAll)
        {
            if (showAll)
            {
                // The local set shadows the familyHash field, so the field keeps its earlier
                // value.
                HashSet<ElementId> familyHash = new HashSet<ElementId>();
                FillCategories(_document, ref familyHash);
                foreach (ElementId familyId in familyHash)
                {
                    var fec = new FilteredElementCollector(_document);
                    var elements = fec.OfCategoryId(familyId).WhereElementIsElementType().ToElements();
                    if (elements.Count != 0)
                    {
                        var group = elements
                            .Select(e => new {e, fs = e as FamilySymbol})
                            .Where(a => a.fs != null)
                            .GroupBy(a => a.fs.Family.Name, a => a.fs)
                            .OrderBy(g => g.Key);

                        TreeNode rootNode = new TreeNode(elements[0].Category.Name);
                        rootNode.Tag = new TreeNodeTagInfo(familyId, null, null);
                        foreach (var pair in group)
                        {
                            TreeNode node = new TreeNode(pair.Key.ToString());
                            FamilySymbol lastElementFs = null;
                            foreach (var dataRow in pair)
                            {
                                var tblRow = new TreeNode(dataRow.Name);
                                lastElementFs = dataRow;
                                var tagInfo = new TreeNodeTagInfo(familyId, dataRow.Id,
                                    dataRow.GetPreviewImage(new Size(128, 128)));
                                tblRow.Tag = tagInfo;
                                node.Nodes.Add(tblRow);
                            }

                            node.Tag = new TreeNodeTagInfo(familyId, lastElementFs.Family.Id, null);
                            rootNode.Nodes.Add(node);
                        }

                        familyTree.Nodes.Add(rootNode);
                    }
                }
            }
            else
            {
                var fec = new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType();
                var elements = fec.ToElements();
                if (elements.Count == 0)
                {
                    return;
                }

                var group = elements
                    .Select(e => new {e, fs = e as FamilySymbol})
                    .Where(a => a.fs != null)
                    .GroupBy(a => a.fs.Family.Name, a => a.fs)
                    .OrderBy(g => g.Key);

                TreeNode rootNode = new TreeNode(elements[0].Category.Name);
                rootNode.Tag = new TreeNodeTagInfo(categoryId, null, null);
                foreach (var pair in group)
                {
                    TreeNode node = new TreeNode(pair.Key.ToString());
                    FamilySymbol lastElementFs = null;
                    foreach (var dataRow in pair)
                    {
                        var tblRow = new TreeNode(dataRow.Name);
                        lastElementFs = dataRow;
                        var tagInfo = new TreeNodeTagInfo(categoryId, dataRow.Id,
                            dataRow.GetPreviewImage(new Size(128, 128)));
                        tblRow.Tag = tagInfo;
                        node.Nodes.Add(tblRow);
                    }

                    node.Tag = new TreeNodeTagInfo(categoryId, lastElementFs.Family.Id, null);
                    rootNode.Nodes.Add(node);
                }

                familyTree.Nodes.Add(rootNode);
            }
        }


        /// <summary>
        /// The node's depth, shifted so that the tree's type leaves count as depth 4 as in
        /// fillTreeViewFiltered, selects a builder, and each builder reaches exactly those leaves:
        /// level 0 walks four levels down, level 1 three, level 2 two, level 3 its children and
        /// level 4 shows the node's own type.
        /// A tag that is not a TreeNodeTagInfo makes the cast throw; a null tag shows nothing and
        /// leaves the list as it was.
        /// </summary>
        private void familyTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var tagInfo = (TreeNodeTagInfo) e.Node.Tag;
            if (tagInfo == null)
            {
                return;
            }
            ImageListImagesLarge.Images.Clear();

            int level = e.Node.Level;
            int leafDepth = GetLeafDepth(e.Node);
            if (leafDepth > 0 && leafDepth < 4)
            {
                level += 4 - leafDepth;
            }

            if (level == 0)
            {
                ListViewImages.Clear();
                ListViewImages.Scrollable = true;
                addCategoryImagesToListView(tagInfo.CategoryId, e.Node);
                ListViewImages.Refresh();
            }

            if (level == 1)
            {
                ListViewImages.Clear();
                ListViewImages.Scrollable = true;
                addCategoryImagesToListView2(tagInfo.CategoryId, e.Node);
                ListViewImages.Refresh();
            }

            if (level == 2)
            {
                ListViewImages.Clear();
                addTypeImagesToListViewXXX(tagInfo.TypeId, e.Node);
            }

            if (level == 3)
            {
                ListViewImages.Clear();
                addTypeImagesToListView(tagInfo.TypeId, e.Node);
            }

            if (level == 4)
            {
                ListViewImages.Clear();
                addCTypeImagesToListView(tagInfo.TypeId);
            }
        }

        private static int GetLeafDepth(TreeNode node)
        {
            while (node.Parent != null)
            {
                node = node.Parent;
            }

            int depth = 0;
            while (node.Nodes.Count > 0)
            {
                node = node.Nodes[0];
                depth++;
            }

            return depth;
        }


        /// <summary>
        /// Collects the leaves four levels below the selected root, builds one item per type and
        /// adds them with one AddRange, then selects the first item. Each leaf's failure is
        /// swallowed separately, so one bad leaf drops only its own item. With no document the tree
        /// and list are cleared instead.
        /// </summary>
        private void addCategoryImagesToListView(ElementId catId, TreeNode rootNode)
        {
            CheckIfDocumentIsNotNull();

            if (_document != null)
            {
                List<ListViewItem> itemList = new List<ListViewItem>();
                foreach (var treeLvl1 in rootNode.Nodes)
                {
                    foreach (var treeLvl2 in ((TreeNode) treeLvl1).Nodes)
                    {
                        foreach (var treeLvl3 in ((TreeNode) treeLvl2).Nodes)
                        {
                            foreach (var subNode in (treeLvl3 as TreeNode).Nodes)
                            {
                                try
                                {
                                    TreeNodeTagInfo ti = (TreeNodeTagInfo)((TreeNode)subNode).Tag;
                                    Element typeElement = CollectorUtils.GetElement(_document, ti.TypeId);
                                    if (typeElement != null)
                                    {
                                        // A missing preview is replaced on the tag itself, so
                                        // later selections of the same leaf reuse the empty
                                        // bitmap.
                                        if (ti.PreviewImage == null)
                                        {
                                            ti.PreviewImage = new Bitmap(128, 128);
                                        }

                                        if (ti.TypeId != null)
                                        {
                                            FamilySymbol typeFs = typeElement as FamilySymbol;
                                            if (typeFs != null)
                                            {
                                                var item = new ListViewItem();
                                                ImageListImagesLarge.Images.Add(ti.TypeId.IntOrLong().ToString(), ti.PreviewImage);
                                                item.Text = (string)typeFs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                                                // With assemblys on, a type of 1200x1500 linked to
                                                // an assembly whose family is "A" gets "name /
                                                // 1200x1500" followed by a line "A : WxH" of the
                                                // assembly.
                                                if (assemblys == true)
                                                {
                                                    var DimenssionAddin = " / " + getWxH(typeFs);
                                                    item.Text = item.Text + DimenssionAddin;
                                                    var assemblyId = GetAssemblyId(typeFs);
                                                    if (assemblyId != null)
                                                    {
                                                        var assemblyFamilySymbol = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
                                                        item.Text = item.Text + "\n" + assemblyFamilySymbol.Family.Name + " : " +
                                                            this.getWxH(assemblyFamilySymbol);
                                                    }
                                                }


                                                // fsTag picks the Tag; both choices hold the type's
                                                // id, since typeElement was fetched by ti.TypeId.
                                                item.ImageKey = ti.TypeId.IntOrLong().ToString();
                                                if (fsTag == true)
                                                {
                                                    item.Tag = ti.TypeId;
                                                }
                                                else
                                                {
                                                    item.Tag = typeElement.Id;
                                                }

                                                itemList.Add(item);
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                if (itemList != null)
                {
                    ListViewImages.Items.AddRange(itemList.ToArray());
                }

                // Selecting the first item raises SelectedIndexChanged, so selectedElementId and
                // any host handler get the first type straight away.
                if (ListViewImages.Items.Count >= 1)
                {
                    ListViewImages.Items[0].Selected = true;
                }
            }
            else
            {
                ClearItems();
            }
        }

        /// <summary>
        /// Same item building as addCategoryImagesToListView, but starting one level lower: it
        /// collects the leaves three levels below the selected node.
        /// </summary>
        private void addCategoryImagesToListView2(ElementId catId, TreeNode rootNode)
        {
            CheckIfDocumentIsNotNull();

            if (_document != null)
            {
                List<ListViewItem> itemList = new List<ListViewItem>();
                foreach (var treeLvl1 in rootNode.Nodes)
                {
                    foreach (var treeLvl2 in ((TreeNode) treeLvl1).Nodes)
                    {
                        foreach (var subNode in (treeLvl2 as TreeNode).Nodes)
                        {
                            try
                            {
                                TreeNodeTagInfo ti = (TreeNodeTagInfo)((TreeNode)subNode).Tag;
                                Element typeElement = CollectorUtils.GetElement(_document, ti.TypeId);
                                if (typeElement != null)
                                {
                                    if (ti.PreviewImage == null)
                                    {
                                        ti.PreviewImage = new Bitmap(128, 128);
                                    }

                                    if (ti.TypeId != null)
                                    {
                                        FamilySymbol typeFs = typeElement as FamilySymbol;
                                        if (typeFs != null)
                                        {
                                            var item = new ListViewItem();
                                            ImageListImagesLarge.Images.Add(ti.TypeId.IntOrLong().ToString(), ti.PreviewImage);
                                            item.Text = (string)typeFs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                                            if (assemblys == true)
                                            {
                                                var DimenssionAddin = " / " + getWxH(typeFs);
                                                item.Text = item.Text + DimenssionAddin;
                                                var assemblyId = GetAssemblyId(typeFs);
                                                if (assemblyId != null)
                                                {
                                                    var assemblyFamilySymbol = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
                                                    item.Text = item.Text + "\n" + assemblyFamilySymbol.Family.Name + " : " +
                                                        this.getWxH(assemblyFamilySymbol);
                                                }
                                            }


                                            item.ImageKey = ti.TypeId.IntOrLong().ToString();
                                            if (fsTag == true)
                                            {
                                                item.Tag = ti.TypeId;
                                            }
                                            else
                                            {
                                                item.Tag = typeElement.Id;
                                            }

                                            itemList.Add(item);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                if (itemList != null)
                {
                    ListViewImages.Items.AddRange(itemList.ToArray());
                }

                if (ListViewImages.Items.Count >= 1)
                {
                    ListViewImages.Items[0].Selected = true;
                }
            }
            else
            {
                ClearItems();
            }
        }

        /// <summary>
        /// Any exception from GetHashCode, including the one a null _document throws, sets
        /// _document to null; callers then take their ClearItems branch.
        /// </summary>
        private void CheckIfDocumentIsNotNull()
        {
            try
            {
                _document.GetHashCode();
            }
            catch (Exception)
            {
                _document = null;
            }
        }

        /// <summary>
        /// Returns " / " plus the assembly's size from FormatDefaultName when the type links to an
        /// assembly type, otherwise an empty string. The id is looked up twice, and the text is
        /// added only when it resolves to a FamilySymbol.
        /// </summary>
        private string GetAssemblysWidthHeightAsString(FamilySymbol fs)
        {
            string width = string.Empty;
            if (GetAssemblyId(fs) != null)
            {
                var assemblyid = GetAssemblyId(fs);
                var el = CollectorUtils.GetElement(_document, assemblyid);
                if (el is FamilySymbol)
                {
                    FamilySymbol assemblyFs = el as FamilySymbol;
                    var wh = FormatDefaultName(assemblyFs);
                    width = " / " + wh;
                }
            }

            return width;
        }


        /// <summary>
        /// Builds one item per child of the given node, using each child's tag for the type id and
        /// preview, then selects the first item; at level 3 these children are the type leaves.
        /// Labels, assembly lines and tags follow addCategoryImagesToListView, and each child's
        /// failure is swallowed separately.
        /// </summary>
        private void addTypeImagesToListView(ElementId elementId, TreeNode rootNode)
        {
            CheckIfDocumentIsNotNull();

            if (_document != null)
            {
                List<ListViewItem> itemList = new List<ListViewItem>();
                foreach (var tblRowFs in rootNode.Nodes)
                {
                    try
                    {
                        if (tblRowFs != null)
                        {
                            TreeNodeTagInfo ti = (TreeNodeTagInfo) ((TreeNode)tblRowFs).Tag;
                            if (ti != null && ti.TypeId != null)
                            {
                                var typeElement = CollectorUtils.GetElement(_document, ti.TypeId);
                                if (typeElement != null)
                                {
                                    var typeFs = typeElement as FamilySymbol;
                                    if (typeFs != null)
                                    {
                                        if (ti.PreviewImage == null)
                                        {
                                            ti.PreviewImage = new Bitmap(128, 128);
                                        }

                                        var item = new ListViewItem();
                                        ImageListImagesLarge.Images.Add(ti.TypeId.IntOrLong().ToString(), ti.PreviewImage);
                                        item.Text = (string) typeFs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                                        if (assemblys == true)
                                        {
                                            var DimenssionAddin = " / " + getWxH(typeFs);
                                            item.Text = item.Text + DimenssionAddin;
                                            var assemblyId = GetAssemblyId(typeFs);
                                            if (assemblyId != null)
                                            {
                                                var assemblyFamilySymbol =
                                                    (FamilySymbol) CollectorUtils.GetElement(_document, assemblyId);
                                                item.Text = item.Text + "\n" + assemblyFamilySymbol.Family.Name + " : " +
                                                            this.getWxH(assemblyFamilySymbol);
                                            }
                                        }


                                        item.ImageKey = ti.TypeId.IntOrLong().ToString();
                                        if (fsTag == true)
                                        {
                                            item.Tag = ti.TypeId;
                                        }
                                        else
                                        {
                                            item.Tag = typeElement.Id;
                                        }

                                        itemList.Add(item);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (itemList != null)
                {
                    ListViewImages.Items.AddRange(itemList.ToArray());
                }

                if (ListViewImages.Items.Count >= 1)
                {
                    ListViewImages.Items[0].Selected = true;
                }
            }
            else
            {
                ClearItems();
            }
        }

        /// <summary>
        /// Builds items from the grandchildren of the given node, the leaves two levels below it,
        /// with the same labels, tags and empty-preview handling as the other builders, then
        /// selects the first item.
        /// </summary>
        private void addTypeImagesToListViewXXX(ElementId elementId, TreeNode rootNode)
        {
            CheckIfDocumentIsNotNull();

            if (_document != null)
            {
                List<ListViewItem> itemList = new List<ListViewItem>();
                foreach (var treeLvl1 in rootNode.Nodes)
                {
                    foreach (var tblRowFs in ((TreeNode) treeLvl1).Nodes)
                    {
                        try
                        {
                            if (tblRowFs != null)
                            {
                                TreeNodeTagInfo ti = (TreeNodeTagInfo) ((TreeNode)tblRowFs).Tag;
                                if (ti != null && ti.TypeId != null)
                                {
                                    var typeElement = CollectorUtils.GetElement(_document, ti.TypeId);
                                    if (typeElement != null)
                                    {
                                        var typeFs = typeElement as FamilySymbol;
                                        if (typeFs != null)
                                        {
                                            if (ti.PreviewImage == null)
                                            {
                                                ti.PreviewImage = new Bitmap(128, 128);
                                            }

                                            var item = new ListViewItem();
                                            ImageListImagesLarge.Images.Add(ti.TypeId.IntOrLong().ToString(), ti.PreviewImage);
                                            item.Text = (string) typeFs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                                            if (assemblys == true)
                                            {
                                                var DimenssionAddin = " / " + getWxH(typeFs);
                                                item.Text = item.Text + DimenssionAddin;
                                                var assemblyId = GetAssemblyId(typeFs);
                                                if (assemblyId != null)
                                                {
                                                    var assemblyFamilySymbol =
                                                        (FamilySymbol) CollectorUtils.GetElement(_document, assemblyId);
                                                    item.Text = item.Text + "\n" + assemblyFamilySymbol.Family.Name + " : " +
                                                                this.getWxH(assemblyFamilySymbol);
                                                }
                                            }


                                            item.ImageKey = ti.TypeId.IntOrLong().ToString();
                                            if (fsTag == true)
                                            {
                                                item.Tag = ti.TypeId;
                                            }
                                            else
                                            {
                                                item.Tag = typeElement.Id;
                                            }

                                            itemList.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                if (itemList != null)
                {
                    ListViewImages.Items.AddRange(itemList.ToArray());
                }

                if (ListViewImages.Items.Count >= 1)
                {
                    ListViewImages.Items[0].Selected = true;
                }
            }
            else
            {
                ClearItems();
            }
        }

        /// <summary>
        /// Empties the tree and the image list; reached when the document is gone, and any
        /// exception is swallowed.
        /// </summary>
        public void ClearItems()
        {
            try
            {
                if (familyTree != null && familyTree.Nodes != null)
                {
                    familyTree.Nodes.Clear();
                }

                if (ListViewImages != null && ListViewImages.Items != null)
                {
                    ListViewImages.Items.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lists the types of one family id straight from the model instead of from tags, fetching
        /// a fresh preview for each. While onlyOne is set only types named oneElementName are
        /// added, and those get a Tag only when fsTag is true; otherwise every type is added with
        /// its id as Tag. An id that is not a Family adds nothing, and any error ends the loop
        /// quietly.
        /// </summary>
        private void addTypeImagesToListView(ElementId elementId)
        {
            CheckIfDocumentIsNotNull();

            if (_document != null)
            {
                try
                {
                    var element = CollectorUtils.GetElement(_document, elementId);
                    if (element != null)
                    {
                        var fs = element as Family;
                        if (fs != null)
                        {
                            foreach (Autodesk.Revit.DB.FamilySymbol gs in fs.Symbols())
                            {
                                if (gs != null)
                                {
                                    if (onlyOne)
                                    {
                                        if (gs.Name == oneElementName)
                                        {
                                            var preview = gs.GetPreviewImage(new Size(128, 128));
                                            if (preview == null)
                                            {
                                                preview = new Bitmap(128, 128);
                                            }

                                            ImageListImagesLarge.Images.Add(gs.Id.IntOrLong().ToString(), preview);
                                            ListViewItem item = new ListViewItem();
                                            item.Name = gs.Name;
                                            item.Text = (string) gs.GetParameterValue(BuiltInParameter
                                                .ALL_MODEL_FAMILY_NAME);
                                            item.ImageKey = gs.Id.IntOrLong().ToString();
                                            if (fsTag == true)
                                            {
                                                item.Tag = gs.Id;
                                            }

                                            ListViewImages.Items.Add(item);
                                        }
                                    }
                                    else
                                    {
                                        var preview = gs.GetPreviewImage(new Size(128, 128));
                                        if (preview == null)
                                        {
                                            preview = new Bitmap(128, 128);
                                        }

                                        ImageListImagesLarge.Images.Add(gs.Id.IntOrLong().ToString(), preview);
                                        ListViewItem item = new ListViewItem();
                                        item.Name = gs.Name;
                                        item.Text = (string) gs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);
                                        item.ImageKey = gs.Id.IntOrLong().ToString();
                                        item.Tag = gs.Id;
                                        ListViewImages.Items.Add(item);
                                    }
                                }
                            }

                            if (ListViewImages.Items.Count >= 1)
                            {
                                ListViewImages.Items[0].Selected = true;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                ClearItems();
            }
        }

        /// <summary>
        /// Shows the single type of a level-4 leaf with a fresh preview, the same label and
        /// assembly text as the other builders, then selects and focuses it so keyboard input goes
        /// to the list. Errors while building the item are swallowed.
        /// </summary>
        private void addCTypeImagesToListView(ElementId elementId)
        {
            CheckIfDocumentIsNotNull();

            if (_document != null)
            {
                var element = CollectorUtils.GetElement(_document, elementId);
                if (element != null)
                {
                    FamilySymbol gs = element as FamilySymbol;
                    if (gs != null)
                    {
                        try
                        {
                            var preview = gs.GetPreviewImage(new Size(128, 128));
                            if (preview == null)
                            {
                                preview = new Bitmap(128, 128);
                            }

                            ImageListImagesLarge.Images.Add(gs.Id.IntOrLong().ToString(), preview);
                            ListViewItem item = new ListViewItem();
                            item.Name = gs.Name;
                            item.Text = (string) gs.GetParameterValue(BuiltInParameter.ALL_MODEL_FAMILY_NAME);

                            if (assemblys == true)
                            {
                                var DimenssionAddin = " / " + getWxH(gs);
                                item.Text = item.Text + DimenssionAddin;
                                var assemblyId = GetAssemblyId(gs);
                                if (assemblyId != null)
                                {
                                    var assemblyFamilySymbol = (FamilySymbol) CollectorUtils.GetElement(_document, assemblyId);
                                    item.Text = item.Text + "\n" + assemblyFamilySymbol.Family.Name + " : " +
                                                this.getWxH(assemblyFamilySymbol);
                                }
                            }

                            item.ImageKey = gs.Id.IntOrLong().ToString();
                            if (fsTag == true)
                            {
                                item.Tag = gs.Id;
                            }
                            else
                            {
                                item.Tag = element.Id;
                            }

                            // UseItemStyleForSubItems false lets the sub-item keep its own
                            // white-on-blue colours; ListView shows sub-items only in Details
                            // view.
                            item.UseItemStyleForSubItems = false;
                            item.SubItems.Add(new ListViewItem.ListViewSubItem
                                (item, "subitem", System.Drawing.Color.White, System.Drawing.Color.Blue, item.Font));
                            ListViewImages.Items.Add(item);

                            ListViewImages.Items[0].Selected = true;
                            ListViewImages.Items[0].Focused = true;
                            ListViewImages.Focus();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else
            {
                ClearItems();
            }
        }

        /// <summary>
        /// MultiSelect is off, so at most one item is selected; clearing the list, or any state
        /// other than exactly one selected item, leaves selectedElementId null.
        /// </summary>
        private void ListViewImages_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            selectedElementId = null;
            if (ListViewImages.SelectedItems.Count == 1)
            {
                selectedElementId = (ElementId) ListViewImages.SelectedItems[0].Tag;
            }
        }

        private void selectAssemblyInListView(ElementId assemblyId)
        {
        }

        /// <summary>
        /// SplitContainer throws ArgumentOutOfRangeException when the distance is below
        /// Panel1MinSize or leaves less than Panel2MinSize for the second panel.
        /// </summary>
        public void setSplitterDistance(int dist)
        {
            splitContainer1.SplitterDistance = dist;
        }

        public int getSplitterDistance()
        {
            return splitContainer1.SplitterDistance;
        }

        /// <summary>
        /// Only stores the handler in _handler; calling it again replaces the earlier one.
        /// </summary>
        public void okButtonCallback(EventHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// Each call adds another subscriber, so registering the same handler twice runs it twice
        /// per change.
        /// </summary>
        public void selectedItemChangedCallBack(EventHandler handler)
        {
            ListViewImages.SelectedIndexChanged += handler;
        }

        /// <summary>
        /// Subscribes to the same assemblyListView event as AssemblySelectionChangedCallback; each
        /// call adds a subscriber.
        /// </summary>
        public void selectedItemAssemblyChangedCallBack(EventHandler handler)
        {
            assemblyListView.SelectedIndexChanged += handler;
        }

        /// <summary>
        /// Wraps the handler's Invoke as a TreeViewEventHandler, which works because
        /// TreeViewEventArgs derives from EventArgs; each call adds another subscription that
        /// cannot be removed through the original handler.
        /// </summary>
        public void treeAfterSelectCallBack(EventHandler handler)
        {
            familyTree.AfterSelect += new TreeViewEventHandler(handler.Invoke);
        }

        public void AssemblySelectionChangedCallback(EventHandler handler)
        {
            assemblyListView.SelectedIndexChanged += handler;
        }

        /// <summary>
        /// Replaces the caller's set with a new one holding the ids of 39 fixed built-in model
        /// categories taken from the document's settings; HashSet ignores a repeated id.
        /// </summary>
        private static void FillCategories(Document oDocument, ref HashSet<ElementId> familyHash)
        {
            Categories categories = oDocument.Settings.Categories;
            Category category = null;
            familyHash = new HashSet<ElementId>();
            category = categories.get_Item(BuiltInCategory.OST_DuctTerminal);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_AudioVisualDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_CableTrayFitting);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Casework);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Columns);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_CommunicationDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_ConduitFitting);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_DataDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Doors);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_DuctAccessory);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_DuctFitting);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_ElectricalEquipment);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_ElectricalFixtures);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Entourage);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_FireAlarmDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Furniture);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_FurnitureSystems);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_GenericModel);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_LightingDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_LightingFixtures);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Mass);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_MechanicalEquipment);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_NurseCallDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Parking);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_PipeAccessory);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_PipeFitting);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Planting);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_PlumbingFixtures);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_SecurityDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Site);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_SpecialityEquipment);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Sprinklers);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_StructuralColumns);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_StructConnections);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_StructuralFoundation);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_StructuralFraming);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_StructuralStiffener);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_TelephoneDevices);
            familyHash.Add(category.Id);
            category = categories.get_Item(BuiltInCategory.OST_Windows);
            familyHash.Add(category.Id);
        }

        private void assemblyListView_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a "WxH" label from the type's CASEWORK_WIDTH and CASEWORK_HEIGHT value strings,
        /// without zero-only decimals, and from unit text found in the type name. For "60 cm x
        /// 90 cm" with values 60 and 90 it gives "60cmx90 cm"; for "60 x 90" it gives "60 x 90"; a
        /// name with no match gives "60x90".
        /// </summary>
        private string FormatDefaultName(FamilySymbol elementFs)
        {
            string first = string.Empty;
            string second = string.Empty;
            string sepX = string.Empty;
            var width = elementFs.GetParameter(BuiltInParameter.CASEWORK_WIDTH).AsDouble();
            var height = elementFs.GetParameter(BuiltInParameter.CASEWORK_HEIGHT).AsDouble();
            var widthText = elementFs.GetParameter(BuiltInParameter.CASEWORK_WIDTH).AsValueString();
            var heightText = elementFs.GetParameter(BuiltInParameter.CASEWORK_HEIGHT).AsValueString();
            this.getWithoutEmptyDecimals(width, height, ref widthText, ref heightText);
            MUniversalTypeBrowser.findUnitNameAddin(elementFs.Name, ref first, ref second, ref sepX);
            string defaultName = string.Empty;
            if (sepX == "")
            {
                sepX = "x";
            }

            // Unit text made only of spaces shrinks to nothing here and is then set to one space,
            // which the next branch places on both sides of the separator.
            if (first.Length > 0)
            {
                first = first.Replace(" ", "");
                if (first == "")
                {
                    first = " ";
                }
            }

            if (first == " ")
            {
                defaultName = widthText + first + sepX + first + heightText + second;
            }
            else
            {
                defaultName = widthText + first + sepX + heightText + second;
            }

            return defaultName;
        }

        /// <summary>
        /// Matches digits, any text, an x or X, optional spaces, digits and the rest. "first" gets
        /// the text between the first number and the separator, "separator" the letter and "second"
        /// everything after the second number, so "60 cm x 90 cm" gives " cm ", "x" and " cm". The
        /// loop keeps the last match; with none the ref values stay as passed.
        /// </summary>
        public static void findUnitNameAddin(string input, ref string first, ref string second, ref string separatorX)
        {
            var regex = new System.Text.RegularExpressions.Regex(@"(\d+)(?<first>(.*)(\s*))((?<separator>[xX]))(\s*)(\d+)(?<second>(.*)(\s*)(\w*))");

            foreach (System.Text.RegularExpressions.Match match in regex.Matches(input))
            {
                first = match.Groups["first"].Value;
                second = match.Groups["second"].Value;
                separatorX = match.Groups["separator"].Value;
            }
        }

        /// <summary>
        /// Cuts value strings at their decimal separator when only zero digits follow it; the
        /// result depends only on the two strings. When both contain a comma, both are checked at
        /// their last comma: "1200,5" and "900,0" give "1200,5" and "900". Otherwise each is
        /// checked at its last dot if it has one, so "1200,0" with "900.0" gives "1200,0" and "900".
        /// </summary>
        public void getWithoutEmptyDecimals
            (double number1, double number2, ref string stringNumber1, ref string stringNumber2)
        {
            string str1 = number1.ToString();
            string str2 = number2.ToString();
            int index1 = str1.Length;
            int index2 = str2.Length;
            index1 = stringNumber1.LastIndexOf(",");
            if (index1 != -1)
            {
                index2 = stringNumber2.LastIndexOf(",");
                if (index2 != -1)
                {
                    if (stringNumber1.HasOnlyZeroDigitsAfter(index1))
                        stringNumber1 = stringNumber1.Substring(0, index1);
                    if (stringNumber2.HasOnlyZeroDigitsAfter(index2))
                        stringNumber2 = stringNumber2.Substring(0, index2);
                    return;
                }
            }

            int dotIndex1 = stringNumber1.LastIndexOf(".");
            int dotIndex2 = stringNumber2.LastIndexOf(".");
            if (dotIndex1 != -1 && stringNumber1.HasOnlyZeroDigitsAfter(dotIndex1))
            {
                stringNumber1 = stringNumber1.Substring(0, dotIndex1);
            }

            if (dotIndex2 != -1 && stringNumber2.HasOnlyZeroDigitsAfter(dotIndex2))
            {
                stringNumber2 = stringNumber2.Substring(0, dotIndex2);
            }
        }

        /// <summary>
        /// Returns the window width and height as "WxH", taking the instance's value strings unless
        /// its width string reads "0.0" or "0,0", in which case the type's strings are used.
        /// Instance strings "0,0"/"0,0" with type strings "1200,0"/"1500,0" give "1200x1500". For a
        /// type both reads hit the same element, and any element that is neither a FamilySymbol nor
        /// a FamilyInstance leaves elementFs null, so reading its parameters throws.
        /// </summary>
        public string getWxH(Element windowElement)
        {
            Autodesk.Revit.DB.FamilySymbol elementFs = null;
            if (windowElement is Autodesk.Revit.DB.FamilySymbol)
            {
                elementFs = windowElement as Autodesk.Revit.DB.FamilySymbol;
            }

            if (windowElement is FamilyInstance)
            {
                elementFs = (windowElement as FamilyInstance).Symbol;
            }

            double instanceWidth = (double) windowElement.GetParameterValue(BuiltInParameter.WINDOW_WIDTH);
            double instanceHeight = (double) windowElement.GetParameterValue(BuiltInParameter.WINDOW_HEIGHT);
            double typeWidth = (double) elementFs.GetParameterValue(BuiltInParameter.WINDOW_WIDTH);
            double typeHeight = (double) elementFs.GetParameterValue(BuiltInParameter.WINDOW_HEIGHT);
            double width;
            double height;
            if (instanceWidth == 0.0 && instanceHeight == 0.0)
            {
                width = typeWidth;
                height = typeHeight;
            }
            else
            {
                width = instanceWidth;
                height = instanceHeight;
            }

            string stringNumber1 = windowElement.GetParameter(BuiltInParameter.WINDOW_WIDTH).AsValueString();
            string stringNumber2 = windowElement.GetParameter(BuiltInParameter.WINDOW_HEIGHT).AsValueString();
            string typeWidthText = elementFs.GetParameter(BuiltInParameter.WINDOW_WIDTH).AsValueString();
            string typeHeightText = elementFs.GetParameter(BuiltInParameter.WINDOW_HEIGHT).AsValueString();
            string number1;
            string number2;
            if (stringNumber1 == "0.0" || stringNumber1 == "0,0")
            {
                number1 = typeWidthText;
                number2 = typeHeightText;
            }
            else
            {
                number1 = stringNumber1;
                number2 = stringNumber2;
            }

            this.getWithoutEmptyDecimals(width, height, ref number1, ref number2);
            return number1 + "x" + number2;
        }
        
        /// <summary>
        /// Forwards the ListView's ItemDrag to DragDropEvent unchanged, so the host starts any
        /// drag-and-drop itself.
        /// </summary>
        private void ListViewImages_ItemDrag(object sender, ItemDragEventArgs e)
        {
            DragDropEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Defaults to true, so the two plain HashSet Init overloads preselect the current
        /// selection unless SetReselectLeavesForWindowsCase(false) runs before them; the filtered
        /// Init and IncludeOnlyCategoryFamilyHavingBuiltinParameter ignore it.
        /// </summary>
        private bool _reselectLeavesForWindowsCase = true;

        public void SetReselectLeavesForWindowsCase(bool p)
        {
            _reselectLeavesForWindowsCase = p;
        }

        private void ListViewImages_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer's component container, which owns both image lists, before the
        /// base control disposes its child controls.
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
        /// Lays out a split container whose left panel, fixed at 220 px when the control resizes,
        /// holds the tree and whose right panel is a two-row table: the image list fills row 0 and
        /// the assembly list sits in row 1 at 0 px until AssemblyWindowVisible resizes the rows.
        /// The large image list starts from images in the resource stream, to which the builders
        /// add previews keyed by type id. The tree's AfterSelect and the list's ItemDrag and
        /// SelectedIndexChanged events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MUniversalTypeBrowser));
            splitContainer1 = new SplitContainer();
            tableLayoutPanel2 = new TableLayoutPanel();
            familyTree = new TreeView();
            tableLayoutPanel3 = new TableLayoutPanel();
            ListViewImages = new ListView();
            ImageListImagesLarge = new ImageList(components);
            assemblyListView = new ListView();
            imageListAssemblies = new ImageList(components);
            ((ISupportInitialize) splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(tableLayoutPanel2);
            splitContainer1.Panel2.Controls.Add(tableLayoutPanel3);
            splitContainer1.Size = new Size(360, 447);
            splitContainer1.SplitterDistance = 220;
            splitContainer1.TabIndex = 40;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(familyTree, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new Size(220, 447);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // familyTree
            // 
            familyTree.Dock = DockStyle.Fill;
            familyTree.Location = new System.Drawing.Point(3, 3);
            familyTree.Name = "familyTree";
            familyTree.Size = new Size(214, 441);
            familyTree.TabIndex = 0;
            familyTree.AfterSelect += new TreeViewEventHandler(familyTree_AfterSelect);
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(ListViewImages, 0, 0);
            tableLayoutPanel3.Controls.Add(assemblyListView, 0, 1);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 2;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            tableLayoutPanel3.Size = new Size(136, 447);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // ListViewImages
            // 
            ListViewImages.Dock = DockStyle.Fill;
            ListViewImages.HideSelection = false;
            ListViewImages.LargeImageList = ImageListImagesLarge;
            ListViewImages.Location = new System.Drawing.Point(3, 3);
            ListViewImages.MultiSelect = false;
            ListViewImages.Name = "ListViewImages";
            ListViewImages.Size = new Size(130, 441);
            ListViewImages.TabIndex = 3;
            ListViewImages.UseCompatibleStateImageBehavior = false;
            ListViewImages.DrawItem += new DrawListViewItemEventHandler(ListViewImages_DrawItem);
            ListViewImages.ItemDrag += new ItemDragEventHandler(ListViewImages_ItemDrag);
            ListViewImages.SelectedIndexChanged += new EventHandler(ListViewImages_SelectedIndexChanged_1);
            // 
            // ImageListImagesLarge
            // 
            ImageListImagesLarge.ImageStream = (ImageListStreamer) resources.GetObject("ImageListImagesLarge.ImageStream");
            ImageListImagesLarge.TransparentColor = System.Drawing.Color.Transparent;
            ImageListImagesLarge.Images.SetKeyName(0, "Blue hills.jpg");
            ImageListImagesLarge.Images.SetKeyName(1, "Sunset.jpg");
            ImageListImagesLarge.Images.SetKeyName(2, "Water lilies.jpg");
            ImageListImagesLarge.Images.SetKeyName(3, "Winter.jpg");
            // 
            // assemblyListView
            // 
            assemblyListView.LargeImageList = imageListAssemblies;
            assemblyListView.Location = new System.Drawing.Point(3, 450);
            assemblyListView.Name = "assemblyListView";
            assemblyListView.Size = new Size(0, 0);
            assemblyListView.TabIndex = 4;
            assemblyListView.UseCompatibleStateImageBehavior = false;
            assemblyListView.SelectedIndexChanged += new EventHandler(assemblyListView_SelectedIndexChanged);
            // 
            // imageListAssemblies
            // 
            imageListAssemblies.ColorDepth = ColorDepth.Depth8Bit;
            imageListAssemblies.ImageSize = new Size(128, 128);
            imageListAssemblies.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // MUniversalTypeBrowser
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer1);
            Name = "MUniversalTypeBrowser";
            Size = new Size(360, 447);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize) splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
