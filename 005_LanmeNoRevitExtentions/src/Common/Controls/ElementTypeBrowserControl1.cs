/*
 * Builds a Windows Forms user control that shows a model's element types in a tree and, beside it,
 * a large-icon list of their preview images, plus a second list of assembly types that starts
 * hidden. Most trees have a category root, a node per family and a leaf per type; the filtered
 * variant puts types directly under the category. Each Init overload first recreates the backing
 * DataTables, then reads the active document, either into rows that fillTreeView groups into nodes
 * or straight from collectors into nodes. Every node's Tag is a TreeNodeTagInfo carrying a
 * category id, an id and an optional preview bitmap. Selecting a node refills the image list
 * according to the node's depth, and selecting a list item records its Tag as the chosen id. An
 * Init overload must run before any other method that reads _uiApp or the tables.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;

using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Forms;
using System.Collections;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Common;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class ElementTypeBrowserControl1 : System.Windows.Forms.UserControl
    {


        #region fields
        /// <summary>
        /// Built-in parameter whose string value becomes the caption of every item in the image
        /// list and the assembly list; it is read through ParameterUtilsAc.GetParameterValue and
        /// cast to string.
        /// </summary>
        private const Autodesk.Revit.DB.BuiltInParameter TypeMarkParameter = (Autodesk.Revit.DB.BuiltInParameter)(-1002003);
        /// <summary>
        /// Read as an int from a window Family. getSkylightFamilies, FillWithOneFamily and
        /// excludingSkylights compare it with 4 to take or drop a whole family.
        /// </summary>
        private const Autodesk.Revit.DB.BuiltInParameter WindowKindParameter = (Autodesk.Revit.DB.BuiltInParameter)(-1012843);
        /// <summary>
        /// One of the category ids FillCategories adds to the set that FillWithFamilies walks when
        /// showAll is true.
        /// </summary>
        private const Autodesk.Revit.DB.BuiltInCategory AdditionalFamilyCategory = (Autodesk.Revit.DB.BuiltInCategory)(-2005301);

        /// <summary>
        /// Static, so one value is shared by every instance of this control in the process.
        /// </summary>
        public static SearchRequestManager _searchRequest;
        /// <summary>
        /// Set by every Init overload. All collector and element lookups go through its
        /// ActiveUIDocument, so those methods need an Init call first.
        /// </summary>
        UIApplication _uiApp = null;

        bool onlyOneFamily = false;
        bool onlySkylight = false;

        private bool showAllFamilySymbols = false;


        /// <summary>
        /// A hash containing the categories to be added to the tree
        /// </summary>
        HashSet<ElementId> familyHash = null;
        /// <summary>
        /// Updated by ListViewImages_SelectedIndexChanged_1 from the Tag of the single selected
        /// image item. It holds the type id, or the element id the item was given when fsTag is
        /// false.
        /// </summary>
        ElementId selectedElementId = null;

        /// <summary>
        /// Category passed to the category-based Init overloads. removeFamilyFormDataTable rebuilds
        /// the tree for it after deleting rows.
        /// </summary>
        ElementId _catId = null;

        List<int> _curtainWallIds = null;

        /// <summary>
        /// Holds CategoryID, CategoryName, FamilyID, FamilyName, TypeID, TypeName and InstanceID
        /// columns built by InitDataTable. fillTreeView and the family filter methods read it back
        /// to rebuild the tree.
        /// </summary>
        System.Data.DataTable _dataTable;
        /// <summary>
        /// Same columns without InstanceID. It gets one row per type listed in assemblyListView.
        /// </summary>
        System.Data.DataTable _dataTableAssemblies;
        System.Windows.Forms.Form _BIDForm;
        /// <summary>
        /// Stored by okButtonCallback.
        /// </summary>
        System.EventHandler _handler;
        /// <summary>
        /// When true, addTypeImagesToListView(ElementId) lists only the family symbol whose name
        /// equals oneElementName; when false it lists every symbol of the family.
        /// </summary>
        bool onlyOne = true;
        string oneElementName = "";
        /// <summary>
        /// True makes image-list items carry the type id in Tag. FamilyInstanceTag switches it off,
        /// after which items carry the looked-up element's id, and the single-family listing leaves
        /// Tag unset.
        /// </summary>
        bool fsTag = true;
        /// <summary>
        /// When true, window and door type leaves show the preview of the assembly type that
        /// GetAssemblyId finds, and fall back to the type's own preview when there is none.
        /// </summary>
        bool changeImage = true;
        /// <summary>
        /// Set by the assembly Init overload. When set, every list caption also shows width x
        /// height and, when an assembly exists, the assembly family name and its size.
        /// </summary>
        private bool assemblys = false;
        /// <summary>
        /// Lets Init(uiApp, familiesHash) skip re-selecting tree nodes from the current model
        /// selection; changed through SetReselectLeavesForWindowsCase.
        /// </summary>
        private bool _reselectLeavesForWindowsCase = true;
        #endregion

        #region constructors
        /// <summary>
        /// Raised from ListViewImages_ItemDrag. The sender is the image list and the args are the
        /// ItemDragEventArgs whose Item is the dragged ListViewItem, so handlers read the id from
        /// that item's Tag.
        /// </summary>
        public event EventHandler DragDropEvent;

        /// <summary>
        /// The designer gives row 0 (ListViewImages) 100 percent and row 1 (assemblyListView) an
        /// absolute 0 pixels, which hides the assembly list. This method swaps them so the image
        /// list gets a fixed 210 pixels and the assembly list fills the rest.
        /// </summary>
        public void AssemblyWindowVisible()
        {
            // Docking to Fill lets the assembly list take whatever size its row gets; the designer
            // left it at 0 by 0 pixels.
            assemblyListView.Dock = System.Windows.Forms.DockStyle.Fill;
            RowStyle rowStyle1 = new RowStyle(SizeType.Absolute, 210F);
            RowStyle rowStyle2 = new RowStyle(SizeType.Percent, 100F);
            RowStyle rowStyle3 = tableLayoutPanel3.RowStyles[0];

            RowStyle asssemblyListViewStyle = tableLayoutPanel3.RowStyles[1];
            // Replacing both styles by index keeps the row count at two. If only one were
            // replaced, the other row would keep its old size and the two rows would compete.
            tableLayoutPanel3.RowStyles[0] = rowStyle1; tableLayoutPanel3.RowStyles[1] = rowStyle2;

            this.Refresh();
        }

        /// <summary>
        /// Only builds the child controls. The tables, _uiApp and the tree stay empty until an Init
        /// overload runs.
        /// </summary>
        public ElementTypeBrowserControl1()
        {
            InitializeComponent();
        }

        #endregion

        #region properties
        /// <summary>
        /// A table set here is replaced by the next Init call, because InitDataTable always assigns
        /// a new one.
        /// </summary>
        public System.Data.DataTable DataTable
        {
            get { return _dataTable; }
            set { _dataTable = value; }
        }

        /// <summary>
        /// Setting the flag clears the image list and reselects the current tree node so the list
        /// is rebuilt for it.
        /// </summary>
        public bool ShowAllFamilySymbols
        {
            get { return showAllFamilySymbols; }
            set
            {
                showAllFamilySymbols = value;
                ListViewImages.Clear();
                TreeNode selected = this.familyTree.SelectedNode;
                // TreeView raises AfterSelect only when SelectedNode changes, so the node is set
                // to null and then back, which makes familyTree_AfterSelect refill ListViewImages
                // for the same node. If nothing was selected, no event fires and the list stays
                // cleared.
                this.familyTree.SelectedNode = null;
                this.familyTree.SelectedNode = selected;
                this.ListViewImages.Refresh();
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds the tree for one category and selects a node whose type is used by the given
        /// elements. When initialSelectedElements is null, the FamilyInstances of the current model
        /// selection are used instead. An empty list, or one without any FamilyInstance, ends on
        /// the root node.
        /// </summary>
        public void Init(UIApplication uiApp, ElementId categoryId, List<Element> initialSelectedElements = null)
        {
            // The tables must exist before FillDataTable adds rows to them.
            InitDataTable();
            HashSet<long> intialElementsTypeId = null;
            // Any failure while reading the selection is swallowed, and initialSelectedElements
            // keeps the value that was passed in.
            try
            {
                //get elements from selection
                List<Element> initialSelectedElements1 = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
                if (initialSelectedElements == null)
                {
                    if (uiApp is not null && uiApp is not null && uiApp.ActiveUIDocument is not null
                        && !CollectionUtils.IsNullOrEmptyIList(initialSelectedElements1))
                    {
                        //create the ist of initial selected elemnets based on selection
                        initialSelectedElements = new List<Element>();
                        foreach (Element item in initialSelectedElements1)
                        {
                            if (item is not null)
                            {
                                if (item is FamilyInstance)
                                {
                                    initialSelectedElements.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Collects the distinct type ids, as long through IntOrLong, of the FamilyInstances.
            // Other element kinds are ignored, so a list holding only walls gives an empty set.
            if (initialSelectedElements is not null && initialSelectedElements.Count > 0)
            {
                //build the hashset for initial selected elements based on selection
                intialElementsTypeId = new HashSet<long>();
                foreach (Element item in initialSelectedElements)
                {
                    if (item is FamilyInstance)
                    {
                        try
                        {
                            Autodesk.Revit.DB.FamilySymbol elementFs = (item as FamilyInstance).Symbol;
                            if (elementFs is not null)
                            {
                                if (elementFs.Id != null && !intialElementsTypeId.Contains((elementFs.Id).IntOrLong()))
                                {
                                    intialElementsTypeId.Add((elementFs.Id).IntOrLong());
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // _catId and _uiApp must be set before FillDataTable and fillTreeView, which both read
            // them.
            this._catId = categoryId;
            _uiApp = uiApp;
            // FillDataTable adds one row per FamilySymbol of the category, and fillTreeView turns
            // those rows into the category/family/type tree and selects its root.
            FillDataTable(categoryId);
            fillTreeView(categoryId);
            // Reset so SetExpandedNode selects the first matching node it meets in depth-first
            // order.
            _nodeSelected = false;
            if (initialSelectedElements is null)
            {
                SelectFirstNode();
                return;
            }
            else
            {
                if (initialSelectedElements is not null && initialSelectedElements.Count == 0)
                {
                    SelectFirstNode();
                    return;
                }
                else
                {
                    //initialSelectedElements is not null and it has elements.
                    if (intialElementsTypeId is not null && intialElementsTypeId.Count == 0)
                    {
                        SelectFirstNode();
                        return;
                    }
                    else
                    {
                        //here the hashset contains selected elements, so only expanded the nodes
                        if (this.familyTree.Nodes.Count > 0)
                        {
                            // Example: two selected windows of type id 512 give the set {512}. The
                            // walk expands the leaf tagged 512 and all its ancestors and selects
                            // that leaf, and a second leaf with the same id would only be
                            // expanded.
                            foreach (TreeNode fNode in this.familyTree.Nodes)
                            {
                                SetExpandedNode(fNode, intialElementsTypeId);
                            }
                            // No node matched any selected type, so the code falls back to the
                            // root.
                            if (!_nodeSelected)
                            {
                                SelectFirstNode();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects and expands the first root, which raises familyTree_AfterSelect and fills the
        /// image list; on an empty tree nothing happens.
        /// </summary>
        private void SelectFirstNode()
        {
            if (this.familyTree.Nodes.Count > 0)
            {
                this.familyTree.SelectedNode = this.familyTree.Nodes[0];
                this.familyTree.SelectedNode.Expand();
            }
        }

        /// <summary>
        /// Walks depth-first from node. Every node whose tag TypeId is in the set is expanded
        /// together with all its ancestors, and the first such node becomes SelectedNode while
        /// _nodeSelected is false.
        /// </summary>
        private void SetExpandedNode(TreeNode node, HashSet<long> intialElementsTypeId)
        {
            if (node is not null)
            {
                if (node.Tag is not null)
                {
                    try
                    {
                        // A Tag that is not a TreeNodeTagInfo becomes null through as and is
                        // skipped. Any exception in this block is swallowed and the walk still
                        // goes on to the children.
                        TreeNodeTagInfo tagInfo = node.Tag as TreeNodeTagInfo;
                        if (tagInfo is not null && tagInfo.TypeId is not null)
                        {
                            if (intialElementsTypeId.Contains(tagInfo.TypeId.IntOrLong()))
                            {
                                node.Expand(); //this is expanded for initial selected elements
                                if (!_nodeSelected)
                                {
                                    this.familyTree.SelectedNode = node;
                                    _nodeSelected = true;
                                }
                                if (node.Parent is not null)
                                {
                                    bool continueP = true;
                                    TreeNode parentP = node.Parent;

                                    // Climbs parent by parent to the root so the matching node is
                                    // visible; expanding an already open node leaves it open.
                                    while (continueP)
                                    {
                                        parentP.Expand();//expand all nodes from root to last expanding
                                        parentP = parentP.Parent;
                                        if (parentP is null)
                                        {
                                            continueP = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Children are visited even when this node did not match, so matches at any depth
                // are found.
                foreach (TreeNode child in node.Nodes)
                {
                    SetExpandedNode(child, intialElementsTypeId);
                }
            }
        }
        /// <summary>
        /// Builds the tree only from the types used by the given instance ids, and fills
        /// assemblyListView with every type of the assembly families found under the Windows
        /// category. changeImage and assemblys are switched on, so tree previews prefer assembly
        /// images and list captions carry sizes.
        /// </summary>
        public void Init(UIApplication uiApp, Autodesk.Revit.DB.ElementId categoryId, List<int> selectedElementsIds, bool showAssembies)
        {
            changeImage = true;
            assemblys = true;
            InitDataTable();
            this._catId = categoryId;
            _uiApp = uiApp;

            // Fills _dataTableAssemblies and assemblyListView. It must follow InitDataTable, which
            // recreates that table.
            FillDataTableAssembliesForReplace(categoryId);

            // These rows carry InstanceID, which fillTreeView uses to find an assembly through the
            // instance when the type itself has none.
            FillDataTableAssemblies(categoryId, selectedElementsIds);
            fillTreeView(categoryId);
        }
        /// <summary>
        /// Builds one root per category in familiesHash, each with family and type nodes, and fills
        /// _dataTable from the same collectors. Unless this is turned off, it then selects the
        /// nodes of the types used by the current model selection.
        /// </summary>
        public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash)
        {
            InitDataTable();
            this.familyHash = familiesHash;
            this._uiApp = uiApp;
            FillDataTable(familiesHash);
            if (_reselectLeavesForWindowsCase)
            {
                ReselectLeavesForWindowsCase();
            }
        }
        /// <summary>
        /// familyHash must be assigned before SetFilteredElementTypes, which rebuilds the tree only
        /// when that field is non-null. Sort then orders roots and children alphabetically by Text,
        /// since the roots were added in hash set order.
        /// </summary>
        public void Init(UIApplication uiApp, HashSet<ElementId> categoryHash, HashSet<ElementId> filteredElementTypes, bool filteredFamilies)
        {
            _uiApp = uiApp;
            familyHash = categoryHash;
            SetFilteredElementTypes(filteredElementTypes);
            this.familyTree.Sort();
        }

        /// <summary>
        /// Rebuilds _dataTable from the given type ids. When a category set is known, it also
        /// clears the tree and rebuilds it with a root per category and the matching types directly
        /// beneath it.
        /// </summary>
        public void SetFilteredElementTypes(HashSet<ElementId> filteredElementTypes)
        {
            InitDataTable();
            FillDataTableFromElementTypesIdList(filteredElementTypes);
            if (familyHash is not null)
            {
                this.familyTree.Nodes.Clear();
                // Clearing first keeps a repeated call from stacking duplicate roots.
                fillTreeViewFilteredElementTypes(filteredElementTypes);
            }
        }

        /// <summary>
        /// Rows from here fill only the category and type columns. The family columns stay DBNull,
        /// so grouping these rows by FamilyName would put them all in one group keyed by null.
        /// </summary>
        private void FillDataTableFromElementTypesIdList(HashSet<ElementId> filteredElementTypes)
        {
            foreach (var item in filteredElementTypes)
            {
                Autodesk.Revit.DB.Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, item);
                // Ids that do not resolve to an ElementType are skipped without notice.
                if (element is ElementType)
                {
                    ElementType elementF = element as ElementType;

                    System.Data.DataRow dr = DataTable.NewRow();
                    dr["CategoryID"] = elementF.Category.Id;
                    dr["CategoryName"] = elementF.Category.Name;

                    dr["TypeID"] = elementF.Id;
                    dr["TypeName"] = elementF.Name;

                    _dataTable.Rows.Add(dr);
                }
            }
        }

        /// <summary>
        /// Must be called before the tree is built; leaves that already exist keep the image they
        /// were given.
        /// </summary>
        public void changeTypeImagesWithAssemblies(bool value)
        {
            changeImage = value;
        }

        /// <summary>
        /// Rebuilds the tree from _dataTable as one root, with a node per family name in ascending
        /// order and a leaf per type row. Each leaf's tag holds the category, the type id and a
        /// 128x128 preview. For windows and doors with changeImage set, that preview comes from the
        /// assembly type.
        /// </summary>
        private void fillTreeView(Autodesk.Revit.DB.ElementId catId)
        {
            DataTable familiesTable = _dataTable;
            // Each row is paired with itself and then grouped by the FamilyName column; the
            // pairing adds nothing beyond the grouping.
            var families = from myRow in familiesTable.AsEnumerable()
                           select new { myRow = myRow, fs = myRow };

            var q = from f in families
                    group f.fs by f.myRow.Field<string>("FamilyName") into g
                    orderby g.Key
                    select g;

            familyTree.Nodes.Clear();
            // The root has no text until the first type row supplies its category name.
            bool firstTime = false;

            TreeNode rootNode = new TreeNode();
            TreeNodeTagInfo tagInfo = new TreeNodeTagInfo(catId, null, null);
            rootNode.Tag = tagInfo;

            foreach (var gp in q)
            {
                TreeNode node = new TreeNode(gp.Key.ToString());
                Autodesk.Revit.DB.FamilySymbol elementFs = null;
                foreach (var item in gp)
                {
                    TreeNode typeNode = new TreeNode(item["TypeName"].ToString());
                    // The row is read as "TypeId" although the column is named "TypeID". DataRow
                    // lookup by name falls back to a case-insensitive match, so it resolves to
                    // that column.
                    Autodesk.Revit.DB.ElementId id = (Autodesk.Revit.DB.ElementId)item["TypeId"];
                    Autodesk.Revit.DB.Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, id);

                    if (firstTime == false)
                    {
                        rootNode.Text = element.Category.Name;
                        firstTime = true;
                    }

                    // The cast expects every row to come from a FamilySymbol. The last type seen
                    // in a group supplies the family id for the family node.
                    elementFs = (Autodesk.Revit.DB.FamilySymbol)element;
                    TreeNodeTagInfo typeTagInfo = null;

                    if (changeImage)
                    {
                        Autodesk.Revit.DB.ElementId assemblyId = null;
                        // Windows and doors both look for an assembly on the type first.
                        if ((catId).IntOrLong() == (long)BuiltInCategory.OST_Windows)
                        {
                            assemblyId = GetAssemblyId(element);
                        }
                        else if ((catId).IntOrLong() == (long)BuiltInCategory.OST_Doors)
                        {
                            assemblyId = GetAssemblyId(element);
                        }
                        // When the type has no assembly, the InstanceID column is tried; only
                        // FillDataTableAssemblies fills it. A DBNull value fails the cast and the
                        // exception is swallowed, so rows without an instance keep the type's own
                        // preview.
                        if (assemblyId is null)
                        {
                            try
                            {
                                Autodesk.Revit.DB.ElementId instanceId = (Autodesk.Revit.DB.ElementId)item["InstanceId"];
                                if (instanceId is not null)
                                {
                                    Autodesk.Revit.DB.Element instanceElem = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, instanceId);
                                    assemblyId = GetAssemblyId(instanceElem);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // The assembly type's preview replaces the window or door type's image,
                        // while the tag still keeps the window or door type id.
                        if (assemblyId is not null)
                        {
                            Autodesk.Revit.DB.FamilySymbol assemblyElementFs = (Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId);
                            typeTagInfo = new TreeNodeTagInfo(catId, (Autodesk.Revit.DB.ElementId)item["TypeId"], assemblyElementFs.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        }
                        else
                        {
                            typeTagInfo = new TreeNodeTagInfo(catId, (Autodesk.Revit.DB.ElementId)item["TypeId"], elementFs.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        }
                    }
                    else
                    {
                        typeTagInfo = new TreeNodeTagInfo(catId, (Autodesk.Revit.DB.ElementId)item["TypeId"], elementFs.GetPreviewImage(new System.Drawing.Size(128, 128)));
                    }

                    typeNode.Tag = typeTagInfo;
                    node.Nodes.Add(typeNode);
                }

                // The family node's tag carries the family id in the position where leaves carry a
                // type id, and it has no image.
                TreeNodeTagInfo tagInfoF = new TreeNodeTagInfo(catId, elementFs.Family.Id, null);
                node.Tag = tagInfoF;
                rootNode.Nodes.Add(node);
            }

            familyTree.Nodes.Add(rootNode);
            if (familyTree.Nodes.Count != 0)
            {
                // Moving the selection from null to the root always raises AfterSelect, so the
                // image list is rebuilt for the root even if the root was already selected.
                familyTree.SelectedNode = null;
                familyTree.SelectedNode = familyTree.Nodes[0];
                this.ListViewImages.Refresh();
            }
            else
            {
                ListViewImages.Clear();
            }
        }

        /// <summary>
        /// Reads the parameter named by WindowsAssemblyName.AssemblyParameterName as an ElementId,
        /// once from the instance and once from its type; for a FamilySymbol, both reads go to the
        /// same element. An id found in only one place is returned. If both are found, they must
        /// compare equal to be returned; otherwise, or when neither is set, the result is null.
        /// </summary>
        public Autodesk.Revit.DB.ElementId GetAssemblyId(Autodesk.Revit.DB.Element window)
        {
            Autodesk.Revit.DB.ElementId assemblyIdInstance = null;
            Autodesk.Revit.DB.ElementId assemblyIdSymbol = null;

            if (window is FamilyInstance)
            {
                FamilyInstance windowI = window as FamilyInstance;
                assemblyIdSymbol = (Autodesk.Revit.DB.ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue(windowI, WindowsAssemblyName.AssemblyParameterName);
                assemblyIdInstance = (Autodesk.Revit.DB.ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue(windowI.Symbol, WindowsAssemblyName.AssemblyParameterName);
            }
            else if (window is FamilySymbol)
            {
                assemblyIdSymbol = (Autodesk.Revit.DB.ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue(window, WindowsAssemblyName.AssemblyParameterName);
                assemblyIdInstance = (Autodesk.Revit.DB.ElementId)ElementUtils.ParameterUtilsAc.GetParameterValue((FamilySymbol)window, WindowsAssemblyName.AssemblyParameterName);

            }
            // Example: instance value null and type value 345 returns 345; 345 on both returns
            // 345; 345 and 346 returns null.
            if (assemblyIdSymbol is not null && assemblyIdInstance is null)
            {
                return assemblyIdSymbol;
            }
            else if (assemblyIdSymbol is null && assemblyIdInstance is not null)
            {
                return assemblyIdInstance;
            }
            else if (assemblyIdSymbol is not null && assemblyIdInstance is not null && assemblyIdSymbol == assemblyIdInstance)
            {
                return assemblyIdInstance;
            }
            return null;
        }

        /// <summary>
        /// Adds a root for each category in familyHash, holding the given types of that category
        /// with no family level; a category without a matching type gets no root. Because types sit
        /// at level 1 here, selecting one shows just that type. Each type id is resolved again for
        /// every category, so the work grows as categories times types. Any exception stops the
        /// build and is swallowed, leaving the roots added so far.
        /// </summary>
        private void fillTreeViewFilteredElementTypes(HashSet<ElementId> filteredElementTypes)
        {
            try
            {
                foreach (var item in familyHash)
                {
                    TreeNode rootNode = null;
                    foreach (var t in filteredElementTypes)
                    {
                        Autodesk.Revit.DB.Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, t);
                        if (element is ElementType)
                        {
                            ElementType elementT = element as ElementType;
                            if (elementT.Category.Id == item)
                            {
                                if (rootNode is null)
                                {
                                    rootNode = new TreeNode(elementT.Category.Name);
                                    TreeNodeTagInfo tagInfo = new TreeNodeTagInfo(item, null, null);
                                    rootNode.Tag = tagInfo;
                                }

                                TreeNode typeNode = new TreeNode(elementT.Name);
                                TreeNodeTagInfo typeTagInfo = new TreeNodeTagInfo(item, elementT.Id, elementT.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                typeNode.Tag = typeTagInfo;

                                rootNode.Nodes.Add(typeNode);
                            }
                        }
                    }

                    if (rootNode is not null)
                    {
                        this.familyTree.Nodes.Add(rootNode);
                    }
                }

                // Moving the selection from null to the first root raises AfterSelect, so the list
                // shows every type under that root.
                if (familyTree.Nodes.Count != 0)
                {
                    familyTree.SelectedNode = null;
                    familyTree.SelectedNode = familyTree.Nodes[0];
                    this.ListViewImages.Refresh();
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
        /// Builds the same category/family/type roots as FillDataTable(HashSet&lt;ElementId&gt;)
        /// from familyHash, but swaps in assembly previews for window and door types when
        /// changeImage is set. It neither clears the tree nor touches _dataTable.
        /// </summary>
        private void fillTreeView()
        {
            foreach (ElementId item in familyHash)
            {
                FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                collector.OfCategoryId(item);
                collector.WhereElementIsElementType();
                IList<Element> elements = collector.ToElements();
                if (elements.Count != 0)
                {
                    // Collector results that are not FamilySymbols are dropped, and the rest are
                    // grouped by family name in ascending order.
                    var families = from a in elements.Select(e => new
                    {
                        element = e,
                        family = e as FamilySymbol
                    }).Where(a => a.family is not null)
                                   group a.family by a.family.Family.Name into g
                                   orderby g.Key
                                   select g;

                    // The root is named after the category of the first collected element, which
                    // is category item.
                    TreeNode rootNode = new TreeNode(elements[0].Category.Name);

                    TreeNodeTagInfo tagInfoC = new TreeNodeTagInfo(item, null, null);
                    rootNode.Tag = tagInfoC;

                    foreach (var gp in families)
                    {
                        TreeNode node = new TreeNode(gp.Key.ToString());
                        Autodesk.Revit.DB.FamilySymbol elementFs = null;
                        foreach (var familySymbol in gp)
                        {
                            TreeNode typeNode = new TreeNode(familySymbol.Name);
                            elementFs = familySymbol;
                            TreeNodeTagInfo typeTagInfo = null;
                            if (changeImage)
                            {
                                Autodesk.Revit.DB.ElementId assemblyId = null;
                                if ((item).IntOrLong() == (long)BuiltInCategory.OST_Windows)
                                {
                                    assemblyId = GetAssemblyId(familySymbol);
                                }
                                else if ((item).IntOrLong() == (long)BuiltInCategory.OST_Doors)
                                {
                                    assemblyId = GetAssemblyId(familySymbol);
                                }
                                // Unlike fillTreeView(ElementId), there is no fallback through an
                                // instance, since these types come from a collector rather than
                                // from rows with an InstanceID.
                                if (assemblyId is not null)
                                {
                                    Autodesk.Revit.DB.FamilySymbol assemblyElementFs = (Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId);
                                    typeTagInfo = new TreeNodeTagInfo(item, familySymbol.Id, assemblyElementFs.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                }
                                else
                                {
                                    typeTagInfo = new TreeNodeTagInfo(item, familySymbol.Id, familySymbol.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                }
                            }
                            else
                            {
                                typeTagInfo = new TreeNodeTagInfo(item, familySymbol.Id, familySymbol.GetPreviewImage(new System.Drawing.Size(128, 128)));
                            }
                            typeNode.Tag = typeTagInfo;

                            node.Nodes.Add(typeNode);

                        }

                        // Every group holds at least one type, so elementFs has been set by the
                        // loop above.
                        TreeNodeTagInfo tagInfoF = new TreeNodeTagInfo(item, elementFs.Family.Id, null);
                        node.Tag = tagInfoF;
                        rootNode.Nodes.Add(node);
                    }

                    this.familyTree.Nodes.Add(rootNode);
                }
            }
        }

        /// <summary>
        /// Appends one row per FamilySymbol of the category to _dataTable. InstanceID stays DBNull,
        /// and element types in the category that are not FamilySymbols are skipped.
        /// </summary>
        private void FillDataTable(ElementId categoryId)
        {
            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            collector.OfCategoryId(categoryId);
            collector.WhereElementIsElementType();
            IList<Element> elements = collector.ToElements();

            foreach (Element e in elements)
            {
                if (e is FamilySymbol)
                {

                    FamilySymbol elementFs = (FamilySymbol)e;

                    System.Data.DataRow dr = DataTable.NewRow();
                    dr["CategoryID"] = elementFs.Category.Id;
                    dr["CategoryName"] = elementFs.Category.Name;

                    dr["FamilyID"] = elementFs.Family.Id;
                    dr["FamilyName"] = elementFs.Family.Name;

                    dr["TypeID"] = elementFs.Id;
                    dr["TypeName"] = elementFs.Name;

                    _dataTable.Rows.Add(dr);
                }
            }

        }

        /// <summary>
        /// Adds one row per family of the selected instances: the type its first selected instance
        /// uses, found by name among the family's symbols, with that instance id stored in InstanceID.
        /// </summary>
        private void FillDataTableAssemblies(ElementId categoryId, List<int> selectedElementsIds)
        {
            Dictionary<Autodesk.Revit.DB.Family, string> dictFaliesTypeNames = new Dictionary<Autodesk.Revit.DB.Family, string>();
            List<Autodesk.Revit.DB.Family> fam = new List<Autodesk.Revit.DB.Family>();
            List<string> curtainWallTypeNames = new List<string>();

            List<FamilyInstance> selFamInsts = new List<FamilyInstance>();
            foreach (int elementId in selectedElementsIds)
            {
                // The cast throws if an id does not name a FamilyInstance; the int id is widened
                // to long for the lookup.
                Autodesk.Revit.DB.FamilyInstance element = (Autodesk.Revit.DB.FamilyInstance)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, (long)elementId);
                // A later instance of a family already listed is skipped.
                if (dictFaliesTypeNames.Keys.Any(f => f.Id == element.Symbol.Family.Id))
                {
                    continue;
                }
                selFamInsts.Add(element);
                curtainWallTypeNames.Add(element.Symbol.Name);
                fam.Add(element.Symbol.Family);
                dictFaliesTypeNames.Add(element.Symbol.Family, element.Symbol.Name);
            }

            int i = 0;

            // Entry i is paired with instance i. The pairing holds only while the dictionary
            // returns entries in the order they were added.
            foreach (var item in dictFaliesTypeNames)
            {
                Autodesk.Revit.DB.FamilyInstance curSelective = selFamInsts[i];
                i = i + 1;
                foreach (var elementFs in ElementInfoUtils.Symbols(item.Key))
                {
                    // Only the first symbol with the stored name gets a row, because break ends
                    // the search.
                    if (elementFs.Name == item.Value)
                    {
                        System.Data.DataRow dr = DataTable.NewRow();
                        dr["CategoryID"] = elementFs.Category.Id;
                        dr["CategoryName"] = elementFs.Category.Name;

                        dr["FamilyID"] = item.Key.Id;
                        dr["FamilyName"] = item.Key.Name;

                        dr["TypeID"] = elementFs.Id;
                        dr["TypeName"] = elementFs.Name;

                        dr["InstanceID"] = curSelective.Id;

                        _dataTable.Rows.Add(dr);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Collects each family under the Windows category whose name contains the prefix. The
        /// collector is not limited to types, so both instances and types contribute. Each symbol
        /// of those families then becomes a row of _dataTableAssemblies and an item of
        /// assemblyListView.
        /// </summary>
        private void FillDataTableAssembliesForReplace(ElementId categoryId)
        {
            string typenamePrefix = "";
            // Windows and doors get the same prefix, WindowsAssemblyName.AssemblyNameConst.
            if ((categoryId).IntOrLong() == (long)BuiltInCategory.OST_Windows)
            {
                typenamePrefix = WindowsAssemblyName.AssemblyNameConst;
            }
            else if ((categoryId).IntOrLong() == (long)BuiltInCategory.OST_Doors)
            {
                typenamePrefix = WindowsAssemblyName.AssemblyNameConst;
            }

            //collect all assemblies from the document
            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            // The Windows category is collected whatever categoryId was passed.
            collector.OfCategory(BuiltInCategory.OST_Windows);

            IList<Element> elements = collector.ToElements();
            Dictionary<Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.Family> dict = new Dictionary<Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.Family>();

            foreach (Element e in elements)
            {
                if (e is FamilyInstance)
                {
                    FamilyInstance window = (FamilyInstance)e;
                    // The dictionary is keyed by family id, so a family reached through several
                    // instances or types is kept once.
                    if (isPrefixInStartOfFamilyName(window.Symbol.Family.Name, typenamePrefix) && (!dict.Keys.Contains(window.Symbol.Family.Id)))
                    {
                        dict.Add(window.Symbol.Family.Id, window.Symbol.Family);
                    }
                }
                else if (e is FamilySymbol)
                {
                    FamilySymbol window = (FamilySymbol)e;
                    if (isPrefixInStartOfFamilyName(window.Family.Name, typenamePrefix) && (!dict.Keys.Contains(window.Family.Id)))
                    {
                        dict.Add(window.Family.Id, window.Family);
                    }
                }
            }

            // Items and images from an earlier fill are removed so a repeated Init lists each type once.
            this.imageListAssemblies.Images.Clear();
            this.assemblyListView.Items.Clear();

            foreach (var item in dict)
            {
                foreach (var elementFs in ElementInfoUtils.Symbols(item.Value))
                {
                    System.Data.DataRow dr = _dataTableAssemblies.NewRow();
                    dr["CategoryID"] = elementFs.Category.Id;
                    dr["CategoryName"] = elementFs.Category.Name;

                    dr["FamilyID"] = item.Key;
                    dr["FamilyName"] = item.Value.Name;

                    dr["TypeID"] = elementFs.Id;
                    dr["TypeName"] = elementFs.Name;
                    _dataTableAssemblies.Rows.Add(dr);

                    // Each item shows the type mark, keys its image by the type id as a string and
                    // carries the ElementId in Tag. A missing preview is replaced by a blank
                    // 128x128 bitmap so the image key always resolves.
                    System.Windows.Forms.ListViewItem ass = new System.Windows.Forms.ListViewItem();
                    Bitmap map = elementFs.GetPreviewImage(new System.Drawing.Size(128, 128));
                    if (map is null)
                    {
                        map = new System.Drawing.Bitmap(128, 128);
                    }
                    this.imageListAssemblies.Images.Add((elementFs.Id).IntOrLong().ToString(), map);
                    // The symbol is fetched again by id to read its type mark.
                    Autodesk.Revit.DB.FamilySymbol symbol = (Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementFs.Id);
                    ass.Text = (string)ParameterUtilsAc.GetParameterValue(symbol, TypeMarkParameter);
                    ass.ImageKey = (elementFs.Id).IntOrLong().ToString();
                    ass.Tag = elementFs.Id;
                    this.assemblyListView.Items.Add(ass);
                }
            }
            this.assemblyListView.Refresh();
        }
        /// <summary>
        /// Replaces the assembly list contents. For each id, a Family contributes all of its
        /// symbols, a FamilySymbol contributes itself, and other element kinds are skipped. Rows,
        /// image keys and item tags follow the same scheme as FillDataTableAssembliesForReplace.
        /// </summary>
        public void FillDataTableAssembliesForReplaceFiltered(HashSet<ElementId> filteredFamilies)
        {
            //collect all assemblies from the document
            ElementUtils.DocumentUtils.GetAllDocuments(_uiApp.ActiveUIDocument.Document);
            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            collector.OfCategory(BuiltInCategory.OST_Windows);

            IList<Element> elements = collector.ToElements();

            // The table, the image list and the list view are all emptied so no row, key or item
            // from an earlier fill remains; Clear on the list view removes its columns as well.
            this._dataTableAssemblies.Clear();
            this.imageListAssemblies.Images.Clear();
            this.assemblyListView.Clear();



            foreach (var item in filteredFamilies)
            {
                Autodesk.Revit.DB.Element element = (Autodesk.Revit.DB.Element)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, item);
                if (element is Autodesk.Revit.DB.Family)
                {
                    Autodesk.Revit.DB.Family family = element as Autodesk.Revit.DB.Family;

                    foreach (var elementFs in ElementInfoUtils.Symbols(family))
                    {
                        System.Data.DataRow dr = _dataTableAssemblies.NewRow();
                        dr["CategoryID"] = elementFs.Category.Id;
                        dr["CategoryName"] = elementFs.Category.Name;

                        dr["FamilyID"] = family.Id;
                        dr["FamilyName"] = family.Name;

                        dr["TypeID"] = elementFs.Id;
                        dr["TypeName"] = elementFs.Name;
                        _dataTableAssemblies.Rows.Add(dr);

                        System.Windows.Forms.ListViewItem ass = new System.Windows.Forms.ListViewItem();
                        Bitmap map = elementFs.GetPreviewImage(new System.Drawing.Size(128, 128));
                        if (map is null)
                        {
                            map = new System.Drawing.Bitmap(128, 128);
                        }
                        this.imageListAssemblies.Images.Add((elementFs.Id).IntOrLong().ToString(), map);
                        ass.Text = (string)ParameterUtilsAc.GetParameterValue(elementFs, TypeMarkParameter);
                        ass.ImageKey = (elementFs.Id).IntOrLong().ToString();
                        ass.Tag = elementFs.Id;
                        this.assemblyListView.Items.Add(ass);
                    }
                }
                else if (element is Autodesk.Revit.DB.FamilySymbol)
                {
                    Autodesk.Revit.DB.FamilySymbol elementFs = element as Autodesk.Revit.DB.FamilySymbol;
                    System.Data.DataRow dr = _dataTableAssemblies.NewRow();
                    dr["CategoryID"] = elementFs.Category.Id;
                    dr["CategoryName"] = elementFs.Category.Name;

                    dr["FamilyID"] = elementFs.Family.Id;
                    dr["FamilyName"] = elementFs.Family.Name;

                    dr["TypeID"] = elementFs.Id;
                    dr["TypeName"] = elementFs.Name;
                    _dataTableAssemblies.Rows.Add(dr);

                    System.Windows.Forms.ListViewItem ass = new System.Windows.Forms.ListViewItem();
                    Bitmap map = elementFs.GetPreviewImage(new System.Drawing.Size(128, 128));
                    if (map is null)
                    {
                        map = new System.Drawing.Bitmap(128, 128);
                    }
                    this.imageListAssemblies.Images.Add((elementFs.Id).IntOrLong().ToString(), map);
                    ass.Text = (string)ParameterUtilsAc.GetParameterValue(elementFs, TypeMarkParameter);
                    ass.ImageKey = (elementFs.Id).IntOrLong().ToString();
                    ass.Tag = elementFs.Id;
                    this.assemblyListView.Items.Add(ass);
                }

            }
            this.assemblyListView.Refresh();
        }

        /// <summary>
        /// Returns true when prefix occurs anywhere in name, not only at its start; String.Contains
        /// throws on a null argument.
        /// </summary>
        public bool isPrefixInStartOfFamilyName(String name, String prefix)
        {
            return name.Contains(prefix);
        }

        /// <summary>
        /// Clears the tree, then for each category id builds a root with family and type nodes
        /// straight from a collector and appends a row per FamilySymbol to _dataTable. A category
        /// without element types adds neither nodes nor rows. Previews here are always the type's
        /// own, whatever changeImage holds.
        /// </summary>
        private void FillDataTable(HashSet<ElementId> familiesHash)
        {
            this.familyTree.Nodes.Clear();
            foreach (ElementId item in familiesHash)
            {
                FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                collector.OfCategoryId(item);
                collector.WhereElementIsElementType();
                IList<Element> elements = collector.ToElements();
                if (elements.Count != 0)
                {
                    var families = from a in elements.Select(e => new
                    {
                        element = e,
                        family = e as FamilySymbol
                    }).Where(a => a.family is not null)
                                   group a.family by a.family.Family.Name into g
                                   orderby g.Key
                                   select g;

                    TreeNode rootNode = new TreeNode(elements[0].Category.Name);

                    TreeNodeTagInfo tagInfoC = new TreeNodeTagInfo(item, null, null);
                    rootNode.Tag = tagInfoC;

                    foreach (var gp in families)
                    {
                        TreeNode node = new TreeNode(gp.Key.ToString());
                        Autodesk.Revit.DB.FamilySymbol elementFs = null;
                        foreach (var familySymbol in gp)
                        {
                            TreeNode typeNode = new TreeNode(familySymbol.Name);
                            elementFs = familySymbol;
                            TreeNodeTagInfo typeTagInfo = new TreeNodeTagInfo(item, familySymbol.Id, familySymbol.GetPreviewImage(new System.Drawing.Size(128, 128)));
                            typeNode.Tag = typeTagInfo;

                            node.Nodes.Add(typeNode);

                        }

                        // The family node takes the family of the last type in its group.
                        TreeNodeTagInfo tagInfoF = new TreeNodeTagInfo(item, elementFs.Family.Id, null);
                        node.Tag = tagInfoF;
                        rootNode.Nodes.Add(node);
                    }

                    this.familyTree.Nodes.Add(rootNode);

                    // Rows are written after the nodes, in collector order rather than the sorted
                    // family order.
                    foreach (var elementF in elements)
                    {
                        if (elementF is FamilySymbol)
                        {
                            FamilySymbol elementFs = (FamilySymbol)elementF;

                            System.Data.DataRow dr = DataTable.NewRow();
                            dr["CategoryID"] = elementFs.Category.Id;
                            dr["CategoryName"] = elementFs.Category.Name;

                            dr["FamilyID"] = elementFs.Family.Id;
                            dr["FamilyName"] = elementFs.Family.Name;

                            dr["TypeID"] = elementFs.Id;
                            dr["TypeName"] = elementFs.Name;

                            _dataTable.Rows.Add(dr);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Afterwards, list items take the id of the element looked up for their type instead of
        /// the tag's type id, and the single-family listing leaves Tag unset.
        /// </summary>
        public void FamilyInstanceTag()
        {
            this.fsTag = false;
        }

        /// <summary>
        /// Replaces both tables with new empty ones, so every Init overload starts from no rows and
        /// the DataTable property returns the new table.
        /// </summary>
        private void InitDataTable()
        {
            _dataTable = new System.Data.DataTable("Elements");
            _dataTable.Columns.Add("CategoryID", typeof(Autodesk.Revit.DB.ElementId));
            _dataTable.Columns.Add("CategoryName", typeof(String));
            _dataTable.Columns.Add("FamilyID", typeof(Autodesk.Revit.DB.ElementId));
            _dataTable.Columns.Add("FamilyName", typeof(String));
            _dataTable.Columns.Add("TypeID", typeof(Autodesk.Revit.DB.ElementId));
            _dataTable.Columns.Add("TypeName", typeof(String));
            _dataTable.Columns.Add("InstanceID", typeof(Autodesk.Revit.DB.ElementId));

            _dataTableAssemblies = new System.Data.DataTable("Elements");
            _dataTableAssemblies.Columns.Add("CategoryID", typeof(Autodesk.Revit.DB.ElementId));
            _dataTableAssemblies.Columns.Add("CategoryName", typeof(String));
            _dataTableAssemblies.Columns.Add("FamilyID", typeof(Autodesk.Revit.DB.ElementId));
            _dataTableAssemblies.Columns.Add("FamilyName", typeof(String));
            _dataTableAssemblies.Columns.Add("TypeID", typeof(Autodesk.Revit.DB.ElementId));
            _dataTableAssemblies.Columns.Add("TypeName", typeof(System.String));
        }

        /// <summary>
        /// Removes from _dataTable, and so from the tree, every family whose own built-in parameter
        /// equals parameterValue. The family is found through the first type row of each
        /// family-name group. parameterValue must box exactly the CLR type that st implies (double,
        /// int or string), or the unboxing cast throws. StorageType.None and the remaining storage
        /// types remove nothing, and the tree is rebuilt for _catId.
        /// </summary>
        public void ExcludeCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, Autodesk.Revit.DB.StorageType st, object parameterValue)
        {
            DataTable familiesTable = _dataTable;
            var families = from myRow in familiesTable.AsEnumerable()
                           select new { myRow = myRow, fs = myRow };

            // OrderBy buffers the whole grouping before the first group is returned, so rows
            // deleted inside the loop do not disturb this enumeration.
            var q = from f in families
                    group f.fs by f.myRow.Field<string>("FamilyName") into g
                    orderby g.Key
                    select g;

            foreach (var gp in q)
            {
                Autodesk.Revit.DB.Family family = null;
                foreach (var item in gp)
                {
                    Autodesk.Revit.DB.ElementId id = (Autodesk.Revit.DB.ElementId)item["TypeId"];
                    family = ((Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, id)).Family;
                    break;
                }
                if (family is not null)
                {
                    switch (st)
                    {
                        case Autodesk.Revit.DB.StorageType.None:
                            break;
                        case Autodesk.Revit.DB.StorageType.Double:
                            {
                                // Example with Integer and parameterValue 1: a family whose value
                                // is 1 is removed and the tree rebuilt, while a family with 0 hits
                                // continue and the loop moves on to the next group.
                                if ((double)ParameterUtilsAc.GetParameterValue(family, parameter) != (double)parameterValue)
                                {
                                    continue;
                                }
                                removeFamilyFormDataTable(family);
                            }
                            break;
                        case Autodesk.Revit.DB.StorageType.Integer:
                            {
                                if ((int)ParameterUtilsAc.GetParameterValue(family, parameter) != (int)parameterValue)
                                {
                                    continue;
                                }
                                removeFamilyFormDataTable(family);
                            }
                            break;
                        case Autodesk.Revit.DB.StorageType.String:
                            {
                                if ((string)ParameterUtilsAc.GetParameterValue(family, parameter) != (string)parameterValue)
                                {
                                    continue;
                                }
                                removeFamilyFormDataTable(family);
                            }
                            break;
                        default:
                            // Any other storage type moves on to the next family without removing
                            // it.
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only the families whose built-in parameter equals parameterValue, removing the
        /// rest through removeFamilyFormDataTable, then reselects tree nodes from the current model
        /// selection. The same boxing rule holds: parameterValue must be a double, int or string
        /// matching st.
        /// </summary>
        public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, Autodesk.Revit.DB.StorageType st, object parameterValue)
        {
            DataTable familiesTable = _dataTable;
            var families = from myRow in familiesTable.AsEnumerable()
                           select new { myRow = myRow, fs = myRow };

            var q = from f in families
                    group f.fs by f.myRow.Field<string>("FamilyName") into g
                    orderby g.Key
                    select g;

            foreach (var gp in q)
            {
                Autodesk.Revit.DB.Family family = null;
                foreach (var item in gp)
                {
                    Autodesk.Revit.DB.ElementId id = (Autodesk.Revit.DB.ElementId)item["TypeId"];
                    family = ((Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, id)).Family;
                    break;
                }
                if (family is not null)
                {
                    switch (st)
                    {
                        case Autodesk.Revit.DB.StorageType.None:
                            break;
                        case Autodesk.Revit.DB.StorageType.Double:
                            {
                                // A matching value keeps the family, and continue skips to the
                                // next group.
                                if ((double)ParameterUtilsAc.GetParameterValue(family, parameter) == (double)parameterValue)
                                {
                                    continue;
                                }
                                removeFamilyFormDataTable(family);
                            }
                            break;
                        case Autodesk.Revit.DB.StorageType.Integer:
                            {
                                if ((int)ParameterUtilsAc.GetParameterValue(family, parameter) == (int)parameterValue)
                                {
                                    continue;
                                }
                                removeFamilyFormDataTable(family);
                            }
                            break;
                        case Autodesk.Revit.DB.StorageType.String:
                            {
                                // The string case tests the inverse instead of using continue,
                                // with the same effect: only differing families are removed.
                                if ((string)ParameterUtilsAc.GetParameterValue(family, parameter) != (string)parameterValue)
                                {
                                    removeFamilyFormDataTable(family);
                                }
                            }
                            break;
                        default:
                            continue;
                    }
                }
            }
            // Each removal rebuilt the tree and selected its root, so the selection is restored
            // from the model selection afterwards.
            ReselectLeavesForWindowsCase();
        }
        /// <summary>
        /// Expands and selects the tree nodes whose type is used by a FamilyInstance in the current
        /// model selection, and falls back to the first root when none matches. With an empty model
        /// selection, or an empty tree, the selection is left as it is. Errors are swallowed.
        /// </summary>
        private void ReselectLeavesForWindowsCase()
        {
            try
            {
                HashSet<long> intialElementsTypeId = null;

                List<Element> initialSelectedElements1 = null;
                // Passing null means an empty or failing selection comes back as null, which skips
                // the rest.
                initialSelectedElements1 = GetElementsFromSelection(initialSelectedElements1);

                if (initialSelectedElements1 is not null && initialSelectedElements1.Count > 0)
                {
                    //add these details to hashset
                    intialElementsTypeId = GetElementsTypeIds(intialElementsTypeId, initialSelectedElements1);
                    if (familyTree.Nodes.Count > 0)
                    {
                        if (intialElementsTypeId is not null && intialElementsTypeId.Count > 0)
                        {
                            // Reset so the first match in depth-first order becomes the selected
                            // node.
                            _nodeSelected = false;
                            foreach (TreeNode fNode in this.familyTree.Nodes)
                            {
                                SetExpandedNode(fNode, intialElementsTypeId);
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
        /// Returns the distinct type ids, as long, of the FamilyInstances in the list; the incoming
        /// set is ignored and replaced by a new one. Instances whose type cannot be read are
        /// skipped, and a failure outside the loop returns null.
        /// </summary>
        private static HashSet<long> GetElementsTypeIds(HashSet<long> intialElementsTypeId, List<Element> initialSelectedElements1)
        {
            try
            {
                intialElementsTypeId = new HashSet<long>();
                foreach (Element item in initialSelectedElements1)
                {
                    if (item is FamilyInstance)
                    {
                        try
                        {
                            Autodesk.Revit.DB.FamilySymbol elementFs = (item as FamilyInstance).Symbol;
                            if (elementFs is not null)
                            {
                                if (elementFs.Id != null && !intialElementsTypeId.Contains((elementFs.Id).IntOrLong()))
                                {
                                    intialElementsTypeId.Add((elementFs.Id).IntOrLong());
                                }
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
        /// Returns a new list of the FamilyInstances in the active document's selection, or the
        /// argument unchanged when the selection is empty; any exception returns null.
        /// </summary>
        private List<Element> GetElementsFromSelection(List<Element> initialSelectedElements)
        {
            try
            {
                //get elements from selection
                List<Element> initialSelectedElements1 = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
                if (_uiApp is not null && _uiApp is not null && _uiApp.ActiveUIDocument is not null
                    && !CollectionUtils.IsNullOrEmptyIList(initialSelectedElements1))
                {
                    //create the ist of initial selected elemnets based on selection
                    initialSelectedElements = new List<Element>();
                    foreach (Element item in initialSelectedElements1)
                    {
                        if (item is not null)
                        {
                            if (item is FamilyInstance)
                            {
                                initialSelectedElements.Add(item);
                            }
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
        /// Deletes every _dataTable row whose FamilyID equals the family's id, then rebuilds the
        /// tree for _catId, which also selects its root.
        /// </summary>
        private void removeFamilyFormDataTable(Autodesk.Revit.DB.Family fam)
        {
            // Rows are gathered first and deleted afterwards, since deleting while enumerating
            // Rows could change the collection being walked.
            List<DataRow> trList = new List<DataRow>();
            foreach (System.Data.DataRow drI in _dataTable.Rows)
            {
                if ((Autodesk.Revit.DB.ElementId)drI["FamilyId"] == fam.Id)
                {
                    trList.Add(drI);
                    _dataTable.AcceptChanges();

                }
            }

            foreach (var trow in trList)
            {
                trow.Delete();
            }
            // AcceptChanges removes the rows marked Deleted from the table, so the rebuilt tree no
            // longer sees them.
            _dataTable.AcceptChanges();

            // Each removed family costs a full tree rebuild and leaves the root selected.
            fillTreeView(_catId);
        }

        /// <summary>
        /// Returns each window family, in family-name order, whose WindowKindParameter value is 4.
        /// A family appears once, because the inner loop stops at the first type that qualifies.
        /// </summary>
        private List<Autodesk.Revit.DB.Family> getSkylightFamilies()
        {
            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            collector.OfCategory(BuiltInCategory.OST_Windows);
            collector.WhereElementIsElementType();
            IList<Element> elements = collector.ToElements();


            var families = from a in elements.Select(e => new
            {
                element = e,
                family = e as FamilySymbol
            }).Where(a => a.family is not null)
                           group a.family by a.family.Family.Name into g
                           orderby g.Key
                           select g;


            List<Autodesk.Revit.DB.Family> skyLightFamis = new List<Autodesk.Revit.DB.Family>();

            foreach (var gp in families)
            {
                foreach (var item in gp)
                {
                    // The value comes from the Family, so every type in a group gives the same
                    // answer; the unboxing cast requires it to be an int.
                    int value = (int)ParameterUtilsAc.GetParameterValue(item.Family, WindowKindParameter);
                    if (value == 4)
                    {
                        skyLightFamis.Add(item.Family);
                        break;
                    }
                }
            }
            return skyLightFamis;
        }

        /// <summary>
        /// familyId is passed to OfCategoryId, so it selects a category. Its types are grouped by
        /// family, and only families whose WindowKindParameter equals 4 go under a new root, with
        /// one leaf for every symbol of each such family. If no family qualifies, no root is added.
        /// </summary>
        private void FillWithOneFamily(ElementId familyId)
        {
            FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            collector.OfCategoryId(familyId);
            collector.WhereElementIsElementType();
            IList<Element> elements = collector.ToElements();

            if (elements.Count == 0)
            {
                return;
            }

            var families = from a in elements.Select(e => new
            {
                element = e,
                family = e as FamilySymbol
            }).Where(a => a.family is not null)
                           group a.family by a.family.Family.Name into g
                           orderby g.Key
                           select g;


            TreeNode rootNode = new TreeNode(elements[0].Category.Name);

            TreeNodeTagInfo tagInfoC = new TreeNodeTagInfo(familyId, null, null);
            rootNode.Tag = tagInfoC;
            List<Autodesk.Revit.DB.Family> skyLightFamis = new List<Autodesk.Revit.DB.Family>();

            foreach (var gp in families)
            {
                foreach (var item in gp)
                {
                    int value = (int)ParameterUtilsAc.GetParameterValue(item.Family, WindowKindParameter);
                    if (value == 4)
                    {
                        skyLightFamis.Add(item.Family);
                        break;
                    }
                }
            }
            // With no qualifying family, the tree is left unchanged.
            if (skyLightFamis.Count != 0)
            {
                foreach (var item in skyLightFamis)
                {
                    TreeNode nodeF = new TreeNode(item.Name);

                    foreach (var elementFs in ElementInfoUtils.Symbols(item))
                    {
                        TreeNode nodeS = new TreeNode(elementFs.Name);

                        // Leaves store the family id in the category position of their tag, and
                        // the family node below stores a null category.
                        TreeNodeTagInfo tagInfoT = new TreeNodeTagInfo(item.Id, elementFs.Id, elementFs.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        nodeS.Tag = tagInfoT;
                        nodeF.Nodes.Add(nodeS);
                    }
                    TreeNodeTagInfo tagInfoF = new TreeNodeTagInfo(null, item.Id, null);
                    nodeF.Tag = tagInfoF;
                    rootNode.Nodes.Add(nodeF);
                }
                this.familyTree.Nodes.Add(rootNode);
            }
        }

        /// <summary>
        /// Adds a root for the category holding every family whose WindowKindParameter is not 4.
        /// The first type decides for the whole family, since the value comes from the Family. The
        /// root is added even when every family was skipped.
        /// </summary>
        public void excludingSkylights(ElementId categoryId)
        {
            FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            collector.OfCategoryId(categoryId);
            collector.WhereElementIsElementType();
            IList<Element> elements = collector.ToElements();

            if (elements.Count == 0)
            {
                return;
            }

            var families = from a in elements.Select(e => new
            {
                element = e,
                family = e as FamilySymbol
            }).Where(a => a.family is not null)
                           group a.family by a.family.Family.Name into g
                           orderby g.Key
                           select g;

            TreeNode rootNode = new TreeNode(elements[0].Category.Name);

            TreeNodeTagInfo tagInfoC = new TreeNodeTagInfo(categoryId, null, null);
            rootNode.Tag = tagInfoC;

            foreach (var gp in families)
            {
                TreeNode node = new TreeNode(gp.Key.ToString());
                Autodesk.Revit.DB.FamilySymbol elementFs = null;
                bool skipFamily = false;
                foreach (var item in gp)
                {
                    int skylight = (int)ParameterUtilsAc.GetParameterValue(item.Family, WindowKindParameter);

                    // Example: family A returns 4 on its first type, so skipFamily is set and none
                    // of its types reach the tree; family B returns 0, so each of its types
                    // becomes a leaf.
                    if (skylight == 4)
                    {
                        skipFamily = true;
                        break;
                    }
                    else
                    {
                        TreeNode typeNode = new TreeNode(item.Name);
                        elementFs = item;
                        TreeNodeTagInfo typeTagInfo = new TreeNodeTagInfo(categoryId, item.Id, item.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        typeNode.Tag = typeTagInfo;

                        node.Nodes.Add(typeNode);
                    }
                }
                if (!skipFamily)
                {
                    // elementFs is set whenever the family was not skipped, because its first type
                    // either skips it or becomes a leaf.
                    TreeNodeTagInfo tagInfoF = new TreeNodeTagInfo(categoryId, elementFs.Family.Id, null);
                    node.Tag = tagInfoF;
                    rootNode.Nodes.Add(node);
                }
            }



            this.familyTree.Nodes.Add(rootNode);
        }

        /// <summary>
        /// Appends roots to the tree without clearing it. With showAll, it adds one root per
        /// category from FillCategories that has element types; otherwise it adds one root for
        /// categoryId, or none if that category has no types.
        /// </summary>
        public void FillWithFamilies(ElementId categoryId, bool showAll)
        {
            if (showAll)
            {
                // This local set hides the field of the same name, so the field stays unchanged.
                HashSet<ElementId> familyHash = new HashSet<ElementId>();

                // Passed by ref because FillCategories assigns a new set to the parameter.
                FillCategories(_uiApp.ActiveUIDocument.Document, ref familyHash);

                foreach (ElementId item in familyHash)
                {
                    FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                    collector.OfCategoryId(item);
                    collector.WhereElementIsElementType();
                    IList<Element> elements = collector.ToElements();
                    if (elements.Count != 0)
                    {
                        var families = from a in elements.Select(e => new
                        {
                            element = e,
                            family = e as FamilySymbol
                        }).Where(a => a.family is not null)
                                       group a.family by a.family.Family.Name into g
                                       orderby g.Key
                                       select g;

                        TreeNode rootNode = new TreeNode(elements[0].Category.Name);

                        TreeNodeTagInfo tagInfoC = new TreeNodeTagInfo(item, null, null);
                        rootNode.Tag = tagInfoC;

                        foreach (var gp in families)
                        {
                            TreeNode node = new TreeNode(gp.Key.ToString());
                            Autodesk.Revit.DB.FamilySymbol elementFs = null;
                            foreach (var familySymbol in gp)
                            {
                                TreeNode typeNode = new TreeNode(familySymbol.Name);
                                elementFs = familySymbol;
                                TreeNodeTagInfo typeTagInfo = new TreeNodeTagInfo(item, familySymbol.Id, familySymbol.GetPreviewImage(new System.Drawing.Size(128, 128)));
                                typeNode.Tag = typeTagInfo;

                                node.Nodes.Add(typeNode);
                            }

                            TreeNodeTagInfo tagInfoF = new TreeNodeTagInfo(item, elementFs.Family.Id, null);
                            node.Tag = tagInfoF;
                            rootNode.Nodes.Add(node);
                        }
                        this.familyTree.Nodes.Add(rootNode);
                    }
                }

            }
            else
            {
                FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                collector.OfCategoryId(categoryId);
                collector.WhereElementIsElementType();
                IList<Element> elements = collector.ToElements();

                if (elements.Count == 0)
                {
                    return;
                }
                var families = from a in elements.Select(e => new
                {
                    element = e,
                    family = e as FamilySymbol
                }).Where(a => a.family is not null)
                               group a.family by a.family.Family.Name into g
                               orderby g.Key
                               select g;


                TreeNode rootNode1 = new TreeNode(elements[0].Category.Name);

                TreeNodeTagInfo tagInfoC1 = new TreeNodeTagInfo(categoryId, null, null);
                rootNode1.Tag = tagInfoC1;

                foreach (var gp in families)
                {
                    TreeNode node = new TreeNode(gp.Key.ToString());
                    Autodesk.Revit.DB.FamilySymbol elementFs = null;
                    foreach (var familySymbol in gp)
                    {
                        TreeNode typeNode = new TreeNode(familySymbol.Name);
                        elementFs = familySymbol;
                        TreeNodeTagInfo typeTagInfo = new TreeNodeTagInfo(categoryId, familySymbol.Id, familySymbol.GetPreviewImage(new System.Drawing.Size(128, 128)));
                        typeNode.Tag = typeTagInfo;

                        node.Nodes.Add(typeNode);
                    }

                    TreeNodeTagInfo tagInfoF = new TreeNodeTagInfo(categoryId, elementFs.Family.Id, null);
                    node.Tag = tagInfoF;
                    rootNode1.Nodes.Add(node);


                }
                this.familyTree.Nodes.Add(rootNode1);
            }
        }

        /// <summary>
        /// Rebuilds ListViewImages from the selected node's depth. A root lists one item per direct
        /// child (the types beneath it for a family child), a level-1 type node lists itself, a
        /// level-1 family node lists its types, and a level-2 node lists its type. A node without a
        /// tag leaves the list as it is.
        /// </summary>
        private void familyTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNodeTagInfo tagInfo = (TreeNodeTagInfo)e.Node.Tag;

            if (tagInfo is null)
            {
                return;
            }
            ImageListImagesLarge.Images.Clear();

            // Scrollable is switched on because a root can list many children.
            if (e.Node.Level == 0)
            {
                ListViewImages.Clear();
                ListViewImages.Scrollable = true;

                addCategoryImagesToListView(tagInfo.CategoryId, e.Node);
                this.ListViewImages.Refresh();
            }

            // In the category/family/type trees, level 1 is a family node; in the tree from
            // fillTreeViewFilteredElementTypes, it is a type.
            if (e.Node.Level == 1)
            {
                ListViewImages.Clear();

                addTypeImagesToListView(tagInfo.TypeId, e.Node);
            }

            // Leaves of the category/family/type trees sit at level 2 and carry a type id.
            if (e.Node.Level == 2)
            {
                ListViewImages.Clear();
                addCTypeImagesToListView(tagInfo.TypeId);
            }
        }

        /// <summary>
        /// Turns each direct child of the node into one list item from the child's tag; a family
        /// child instead lists the types beneath it. The image
        /// goes into ImageListImagesLarge under the id as a string, and the caption is the type
        /// mark of the element with that id. In assembly mode, the size and the assembly's family
        /// name and size are appended. The first item is then selected, which raises
        /// SelectedIndexChanged and sets selectedElementId.
        /// </summary>
        private void addCategoryImagesToListView(Autodesk.Revit.DB.ElementId catId, TreeNode rootNode)
        {
            List<System.Windows.Forms.ListViewItem> itemsAll = new List<System.Windows.Forms.ListViewItem>();
            foreach (TreeNode child in rootNode.Nodes)
            {
                TreeNodeTagInfo typeTagInfo = (TreeNodeTagInfo)child.Tag;
                // A child without a preview gets a blank 128x128 bitmap, stored back on its tag so
                // later selections reuse it.
                if (typeTagInfo.PreviewImage is null)
                    typeTagInfo.PreviewImage = new System.Drawing.Bitmap(128, 128);

                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                this.ImageListImagesLarge.Images.Add((typeTagInfo.TypeId).IntOrLong().ToString(), typeTagInfo.PreviewImage);

                Autodesk.Revit.DB.Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, typeTagInfo.TypeId);
                // A family child lists the types beneath it instead of itself.
                if (!(element is ElementType))
                {
                    addCategoryImagesToListView(catId, child);
                    continue;
                }
                // The cast requires the child's id to name an ElementType.
                ElementType symbol = (ElementType)element;
                item.Text = (string)ParameterUtilsAc.GetParameterValue(symbol, TypeMarkParameter);

                if (assemblys)
                {
                    // Example caption in assembly mode: type mark W1 of size 900x1200 with an
                    // assembly family F of 1000x1300 gives "W1 / 900x1200", then a line break,
                    // then "F : 1000x1300".
                    string wxH = " / " + getWxH(symbol);
                    item.Text = item.Text + wxH;


                    Autodesk.Revit.DB.ElementId assemblyId = GetAssemblyId(symbol);
                    if (assemblyId is not null)
                    {
                        Autodesk.Revit.DB.FamilySymbol assemblyElementFs = (Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId);
                        item.Text = item.Text + "\n" + assemblyElementFs.Family.Name + " : " + getWxH(assemblyElementFs);
                    }
                }

                item.ImageKey = (typeTagInfo.TypeId).IntOrLong().ToString();
                if (fsTag)
                {
                    item.Tag = typeTagInfo.TypeId;
                }
                else
                    item.Tag = element.Id;
                itemsAll.Add(item);
            }
            if (itemsAll != null)
                ListViewImages.Items.AddRange(itemsAll.ToArray());
            if (ListViewImages.Items.Count >= 1)
                ListViewImages.Items[0].Selected = true;
        }

        /// <summary>
        /// Returns " / " followed by the assembly type's size as built by FormatDefaultName. It
        /// returns an empty string when there is no assembly or the id is not a FamilySymbol.
        /// </summary>
        private string GetAssemblysWidthHeightAsString(FamilySymbol fs)
        {
            string wisthHeightString = string.Empty;
            if (GetAssemblyId(fs) != null)
            {
                ElementId assemblyId = GetAssemblyId(fs);
                Element assemblyElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId);
                if (assemblyElement is Autodesk.Revit.DB.FamilySymbol)
                {
                    FamilySymbol wsFS = (FamilySymbol)assemblyElement;
                    string assemblySize = FormatDefaultName(wsFS);
                    wisthHeightString = " / " + assemblySize;
                }
            }
            return wisthHeightString;
        }

        /// <summary>
        /// Builds a single item from the tag of the selected node itself rather than from its
        /// children; a family node lists its child types instead. Captions, image keys and tags follow the same rules as
        /// addCategoryImagesToListView.
        /// </summary>
        private void addTypeImagesToListView(Autodesk.Revit.DB.ElementId elementId, TreeNode rootNode)
        {
            List<System.Windows.Forms.ListViewItem> itemsAll = new List<System.Windows.Forms.ListViewItem>();
            TreeNodeTagInfo typeTagInfo = (TreeNodeTagInfo)rootNode.Tag;
            if (typeTagInfo.PreviewImage is null)
                typeTagInfo.PreviewImage = new System.Drawing.Bitmap(128, 128);

            System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
            this.ImageListImagesLarge.Images.Add((typeTagInfo.TypeId).IntOrLong().ToString(), typeTagInfo.PreviewImage);

            Autodesk.Revit.DB.Element element = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, typeTagInfo.TypeId);
            if (!(element is ElementType))
            {
                addCategoryImagesToListView(typeTagInfo.CategoryId, rootNode);
                return;
            }
            ElementType symbol = (ElementType)element;
            item.Text = (string)ParameterUtilsAc.GetParameterValue(symbol, TypeMarkParameter);

            if (assemblys)
            {
                string wxH = " / " + getWxH(symbol);
                item.Text = item.Text + wxH;


                Autodesk.Revit.DB.ElementId assemblyId = GetAssemblyId(symbol);
                if (assemblyId is not null)
                {
                    Autodesk.Revit.DB.FamilySymbol assemblyElementFs = (Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId);
                    item.Text = item.Text + "\n" + assemblyElementFs.Family.Name + " : " + getWxH(assemblyElementFs);
                }
            }

            item.ImageKey = (typeTagInfo.TypeId).IntOrLong().ToString();
            if (fsTag)
            {
                item.Tag = typeTagInfo.TypeId;
            }
            else
                item.Tag = element.Id;
            itemsAll.Add(item);

            if (itemsAll != null)
                ListViewImages.Items.AddRange(itemsAll.ToArray());
            if (ListViewImages.Items.Count >= 1)
                ListViewImages.Items[0].Selected = true;
        }

        /// <summary>
        /// Lists the symbols of the family with this id, each with its preview keyed by the type id
        /// as a string (blank when missing). With onlyOne set, only the symbol named oneElementName
        /// is shown, and its Tag stays unset when fsTag is false; otherwise every symbol is shown
        /// with its id as Tag.
        /// </summary>
        private void addTypeImagesToListView(Autodesk.Revit.DB.ElementId elementId)
        {

            foreach (FamilySymbol elementFs in ElementInfoUtils.Symbols((Autodesk.Revit.DB.Family)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementId)))
            {
                if (onlyOne)
                {
                    if (elementFs.Name == oneElementName)
                    {
                        Bitmap map = elementFs.GetPreviewImage(new System.Drawing.Size(128, 128));
                        if (map is null)
                        {
                            map = new System.Drawing.Bitmap(128, 128);
                        }
                        this.ImageListImagesLarge.Images.Add((elementFs.Id).IntOrLong().ToString(), map);

                        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                        item.Name = elementFs.Name;
                        item.Text = (string)ParameterUtilsAc.GetParameterValue(elementFs, TypeMarkParameter);
                        item.ImageKey = (elementFs.Id).IntOrLong().ToString();
                        if (fsTag)
                        {
                            item.Tag = elementFs.Id;
                        }

                        ListViewImages.Items.Add(item);
                    }
                }
                else
                {
                    Bitmap map = elementFs.GetPreviewImage(new System.Drawing.Size(128, 128));
                    if (map is null)
                    {
                        map = new System.Drawing.Bitmap(128, 128);
                    }
                    this.ImageListImagesLarge.Images.Add((elementFs.Id).IntOrLong().ToString(), map);

                    System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                    item.Name = elementFs.Name;
                    item.Text = (string)ParameterUtilsAc.GetParameterValue(elementFs, TypeMarkParameter);
                    item.ImageKey = (elementFs.Id).IntOrLong().ToString();
                    item.Tag = elementFs.Id;

                    ListViewImages.Items.Add(item);
                }
            }
            if (ListViewImages.Items.Count >= 1)
                ListViewImages.Items[0].Selected = true;
        }
        /// <summary>
        /// Lists the single type the leaf points at and adds a sub-item drawn white on blue. It
        /// then selects and focuses that item, so selectedElementId is set and keyboard input goes
        /// to the list. The list was just cleared, so the new item is at index 0.
        /// </summary>
        private void addCTypeImagesToListView(Autodesk.Revit.DB.ElementId elementId)
        {
            Autodesk.Revit.DB.Element curElem = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementId);
            ElementType elementFs = (ElementType)curElem;
            Bitmap map = elementFs.GetPreviewImage(new System.Drawing.Size(128, 128));
            if (map is null)
            {
                map = new System.Drawing.Bitmap(128, 128);
            }
            this.ImageListImagesLarge.Images.Add((elementFs.Id).IntOrLong().ToString(), map);

            System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
            item.Name = elementFs.Name;
            item.Text = (string)ParameterUtilsAc.GetParameterValue(elementFs, TypeMarkParameter);
            if (assemblys)
            {
                string wxH = " / " + getWxH(elementFs);
                item.Text = item.Text + wxH;


                Autodesk.Revit.DB.ElementId assemblyId = GetAssemblyId(elementFs);
                if (assemblyId is not null)
                {
                    Autodesk.Revit.DB.FamilySymbol assemblyElementFs = (Autodesk.Revit.DB.FamilySymbol)CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, assemblyId);
                    item.Text = item.Text + "\n" + assemblyElementFs.Family.Name + " : " + getWxH(assemblyElementFs);
                }
            }

            item.ImageKey = (elementFs.Id).IntOrLong().ToString();
            if (fsTag)
            {
                item.Tag = elementFs.Id;
            }
            else
                item.Tag = curElem.Id;

            // Needed so the sub-item keeps its own colors instead of taking the item's style.
            item.UseItemStyleForSubItems = false;
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, "subitem", System.Drawing.Color.White, System.Drawing.Color.Blue, item.Font)); //name of the action
            ListViewImages.Items.Add(item);

            ListViewImages.Items[0].Selected = true;
            ListViewImages.Items[0].Focused = true;
            this.ListViewImages.Focus();
        }

        /// <summary>
        /// With MultiSelect off, one item or none is selected. The event also fires when the
        /// selection is cleared, and in that case the previously stored id is kept.
        /// </summary>
        private void ListViewImages_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (ListViewImages.SelectedItems.Count == 1)
                selectedElementId = (Autodesk.Revit.DB.ElementId)ListViewImages.SelectedItems[0].Tag;
        }

        private void selectAssemblyInListView(Autodesk.Revit.DB.ElementId assemblyId)
        {
        }

        /// <summary>
        /// SplitterDistance is the tree pane's width in pixels. Panel1 is fixed, so resizing the
        /// control keeps this width.
        /// </summary>
        public void setSplitterDistance(int dist)
        {
            this.splitContainer1.SplitterDistance = dist;
        }

        /// <summary>
        /// Lets a host save the tree width and restore it later through setSplitterDistance.
        /// </summary>
        public int getSplitterDistance()
        {
            return this.splitContainer1.SplitterDistance;
        }

        public void okButtonCallback(EventHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// Adds the handler to the image list's SelectedIndexChanged. Each call adds it again, and
        /// nothing here removes it.
        /// </summary>
        public void selectedItemChangedCallBack(EventHandler handler)
        {
            this.ListViewImages.SelectedIndexChanged += handler.Invoke;
        }

        public void selectedItemAssemblyChangedCallBack(EventHandler handler)
        {
            this.assemblyListView.SelectedIndexChanged += handler.Invoke;
        }

        /// <summary>
        /// The EventHandler is wrapped in a TreeViewEventHandler, which works because
        /// TreeViewEventArgs derives from EventArgs. It runs in addition to familyTree_AfterSelect.
        /// </summary>
        public void treeAfterSelectCallBack(EventHandler handler)
        {
            this.familyTree.AfterSelect += new TreeViewEventHandler(handler.Invoke);
        }

        /// <summary>
        /// Subscribes to the same event as selectedItemAssemblyChangedCallBack.
        /// </summary>
        public void AssemblySelectionChangedCallback(EventHandler handler)
        {
            assemblyListView.SelectedIndexChanged += handler.Invoke;
        }

        /// <summary>
        /// Replaces the ref set with a new one holding the ids of a fixed list of model categories,
        /// looked up in the document's category settings. The set ignores a repeated id.
        /// </summary>
        private static void FillCategories(Autodesk.Revit.DB.Document oDocument, ref HashSet<ElementId> familyHash)
        {
            Categories categories = oDocument.Settings.Categories;
            Category category = null;

            familyHash = new HashSet<ElementId>();

            category = categories[BuiltInCategory.OST_DuctTerminal];
            familyHash.Add(category.Id);

            category = categories[AdditionalFamilyCategory];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_CableTrayFitting];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Casework];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Columns];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_CommunicationDevices];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_ConduitFitting];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_DataDevices];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Doors];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_DuctAccessory];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_DuctFitting];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_ElectricalEquipment];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_ElectricalFixtures];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Entourage];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_FireAlarmDevices];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Furniture];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_FurnitureSystems];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_GenericModel];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_LightingDevices];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_LightingFixtures];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Mass];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_MechanicalEquipment];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_NurseCallDevices];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Parking];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_PipeAccessory];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_PipeFitting];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Planting];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_PlumbingFixtures];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_SecurityDevices];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Site];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_SpecialityEquipment];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Sprinklers];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_StructuralColumns];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_StructConnections];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_StructuralFoundation];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_StructuralFraming];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_StructuralStiffener];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_TelephoneDevices];
            familyHash.Add(category.Id);

            category = categories[BuiltInCategory.OST_Windows];
            familyHash.Add(category.Id);

        }

        private void assemblyListView_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a size label from the type's generic width and height display strings, shortened
        /// by getWithoutEmptyDecimals, using the separator and text that findUnitNameAddin finds in
        /// the type name. Example: width "900.0" and height "1200.0" with the name "Door 900 x 1200
        /// mm" give "900 x 1200 mm"; a name without that pattern gives "900x1200".
        /// </summary>
        private string FormatDefaultName(FamilySymbol elementFs)
        {
            string text = string.Empty;
            string middleTextTemp = string.Empty;
            string rightText = string.Empty;

            // The doubles go only to getWithoutEmptyDecimals; the display strings carry the
            // document's unit formatting and are what end up in the label.
            double fsValueDoubleHorT = (double)ParameterUtilsAc.GetParameter(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_HEIGHT).AsDouble();
            double fsValueDoubleWidthT = (double)ParameterUtilsAc.GetParameter(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_WIDTH).AsDouble();
            string fsValueStringHeight = ParameterUtilsAc.GetParameter(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_HEIGHT).AsValueString();
            string fsValueStringWidth = ParameterUtilsAc.GetParameter(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_WIDTH).AsValueString();

            getWithoutEmptyDecimals(fsValueDoubleWidthT, fsValueDoubleHorT, ref fsValueStringWidth, ref fsValueStringHeight);
            findUnitNameAddin(elementFs.Name, ref text, ref rightText, ref middleTextTemp);
            string formattedName = string.Empty;

            // When no separator was found in the name, a plain x is used.
            if (middleTextTemp == "")
            {
                middleTextTemp = "x";
            }

            // Text made only of spaces collapses to one space, which is then placed on both sides
            // of the separator. Other text such as "mm" is kept without spaces and placed before
            // the separator only, so "900mm x 1200mm" gives "900mmx1200mm" from the same sizes.
            if (text.Length > 0)
            {
                text = text.Replace(" ", "");
                if (text == "")
                {
                    text = " ";
                }
            }
            if (text == " ")
            {
                formattedName = fsValueStringWidth + text + middleTextTemp + text + fsValueStringHeight + rightText;
            }
            else
            {
                formattedName = fsValueStringWidth + text + middleTextTemp + fsValueStringHeight + rightText;
            }
            return formattedName;
        }

        /// <summary>
        /// Matches digits, any text, an x or X, optional spaces, digits and trailing text. The
        /// greedy first group makes the split fall at the last x that is followed by digits.
        /// Example: "Window 900 x 1200 mm" gives first " ", separator "x" and second " mm". Each
        /// match overwrites the outputs, and with no match they keep their incoming values.
        /// </summary>
        public static void findUnitNameAddin(string input, ref string first, ref string second, ref string separatorX)
        {
            Regex regex = new Regex(@"(\d+)(?<first>(.*)(\s*))" +
                         @"((?<separator>[xX]))(\s*)" +
                         @"(\d+)(?<second>(.*)(\s*)(\w*))");
            foreach (Match m in regex.Matches(input))
            {
                first = m.Groups["first"].Value;
                second = m.Groups["second"].Value;
                separatorX = m.Groups["separator"].Value;
            }
        }
        /// <summary>
        /// Cuts both strings at their last comma when both contain one, or else at their last dot
        /// when both contain one. A string is cut only when its digits after the separator are all
        /// zeros, and then any unit text goes too, so "1200,5" and "1500,0" become "1200,5" and
        /// "1500". If only one string has a separator, both stay as they are.
        /// </summary>
        public void getWithoutEmptyDecimals(double number1, double number2, ref string stringNumber1, ref string stringNumber2)
        {
            string fullWidthString = number1.ToString();
            string fullHeightString = number2.ToString();
            int decimalPointIndexComma = fullWidthString.Length;
            int decimalPointIndexCommaHeight = fullHeightString.Length;
            int decimalPointIndex = fullWidthString.Length;
            int decimalPointIndexHeight = fullHeightString.Length;

            decimalPointIndexComma = stringNumber1.LastIndexOf(",");
            decimalPointIndexCommaHeight = stringNumber2.LastIndexOf(",");

            decimalPointIndex = stringNumber1.LastIndexOf(".");
            decimalPointIndexHeight = stringNumber2.LastIndexOf(".");

            if (decimalPointIndexComma != -1 && decimalPointIndexCommaHeight != -1)
            {
                if (stringNumber1.HasOnlyZeroDigitsAfter(decimalPointIndexComma))
                    stringNumber1 = stringNumber1.Substring(0, decimalPointIndexComma);
                if (stringNumber2.HasOnlyZeroDigitsAfter(decimalPointIndexCommaHeight))
                    stringNumber2 = stringNumber2.Substring(0, decimalPointIndexCommaHeight);
            }
            else
            {
                if (decimalPointIndex != -1 && decimalPointIndexHeight != -1)
                {
                    if (stringNumber1.HasOnlyZeroDigitsAfter(decimalPointIndex))
                        stringNumber1 = stringNumber1.Substring(0, decimalPointIndex);
                    if (stringNumber2.HasOnlyZeroDigitsAfter(decimalPointIndexHeight))
                        stringNumber2 = stringNumber2.Substring(0, decimalPointIndexHeight);
                }
            }
        }

        /// <summary>
        /// Returns width x height for a window type or instance. The instance's own GENERIC_WIDTH
        /// and GENERIC_HEIGHT are used when they are not both zero, and the type's otherwise; for a
        /// FamilySymbol, both reads go to the same element. The display strings are chosen by a
        /// separate test on whether the instance width string is "0.0" or "0,0", and are then
        /// shortened by getWithoutEmptyDecimals.
        /// </summary>
        public string getWxH(Autodesk.Revit.DB.Element windowElement)
        {
            Autodesk.Revit.DB.FamilySymbol elementFs = null;
            if (windowElement is Autodesk.Revit.DB.FamilySymbol)
            {
                elementFs = (Autodesk.Revit.DB.FamilySymbol)windowElement;
            }
            if (windowElement is Autodesk.Revit.DB.FamilyInstance)
            {
                elementFs = (windowElement as Autodesk.Revit.DB.FamilyInstance).Symbol;
            }

            double doubleInstancePanelText = (double)ParameterUtilsAc.GetParameterValue(windowElement, Autodesk.Revit.DB.BuiltInParameter.GENERIC_WIDTH);
            double doubleInstancePanelHeightT = (double)ParameterUtilsAc.GetParameterValue(windowElement, Autodesk.Revit.DB.BuiltInParameter.GENERIC_HEIGHT);
            double doubleSymbolPanelText = (double)ParameterUtilsAc.GetParameterValue(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_WIDTH);

            double doubleSymbolPanelHeightT = (double)ParameterUtilsAc.GetParameterValue(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_HEIGHT);

            double doubleItemWidth;
            double doubleItemHeight;
            // When both instance values are exactly 0.0, the type values are used.
            if (doubleInstancePanelText == 0.0 && doubleInstancePanelHeightT == 0.0)
            {
                doubleItemWidth = doubleSymbolPanelText;
                doubleItemHeight = doubleSymbolPanelHeightT;
            }
            else
            {
                doubleItemWidth = doubleInstancePanelText; doubleItemHeight = doubleInstancePanelHeightT;
            }


            string fsValueStringWidthInstance = ParameterUtilsAc.GetParameter(windowElement, Autodesk.Revit.DB.BuiltInParameter.GENERIC_WIDTH).AsValueString();
            string fsValueStringHeightInstance = ParameterUtilsAc.GetParameter(windowElement, Autodesk.Revit.DB.BuiltInParameter.GENERIC_HEIGHT).AsValueString();
            string fsValueStringWidth = ParameterUtilsAc.GetParameter(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_WIDTH).AsValueString();
            string fsValueStringHeight = ParameterUtilsAc.GetParameter(elementFs, Autodesk.Revit.DB.BuiltInParameter.GENERIC_HEIGHT).AsValueString();
            string doubleItemWidthAsString;
            string doubleItemHeightAsString;


            // Example: an instance width string of "0,0" selects the type strings "900,0" and
            // "1200,0", which become "900" and "1200" and return "900x1200".
            if (fsValueStringWidthInstance == "0.0" || fsValueStringWidthInstance == "0,0")
            {
                doubleItemWidthAsString = fsValueStringWidth;
                doubleItemHeightAsString = fsValueStringHeight;
            }
            else
            {
                doubleItemWidthAsString = fsValueStringWidthInstance; doubleItemHeightAsString = fsValueStringHeightInstance;
            }
            getWithoutEmptyDecimals(doubleItemWidth,
                doubleItemHeight, ref doubleItemWidthAsString, ref doubleItemHeightAsString);

            return doubleItemWidthAsString + "x" + doubleItemHeightAsString;
        }

        /// <summary>
        /// Forwards the drag only when a handler is attached; this control itself never calls
        /// DoDragDrop.
        /// </summary>
        private void ListViewImages_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (DragDropEvent is not null)
            {
                DragDropEvent.Invoke(sender, e);
            }
        }
        /// <summary>
        /// Takes effect only if called before Init(uiApp, familiesHash), the overload that reads
        /// the flag.
        /// </summary>
        public void SetReselectLeavesForWindowsCase(bool p)
        {
            _reselectLeavesForWindowsCase = p;
        }
        #endregion

        #region fields

        /// <summary>
        /// Set by SetExpandedNode once it selects a matching node, so later matches are only
        /// expanded; callers reset it before each walk.
        /// </summary>
        private bool _nodeSelected;
        #endregion

        #region Windows Designer control code
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// components holds the two ImageLists created in InitializeComponent, so disposing it
        /// releases their images.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TreeView familyTree;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        internal System.Windows.Forms.ListView ListViewImages;
        private System.Windows.Forms.ImageList ImageListImagesLarge;
        private System.Windows.Forms.ListView assemblyListView;
        private ImageList imageListAssemblies;
        private ListView listView1;

        /// <summary>
        /// Puts the tree on the left of splitContainer1 and, on the right, ListViewImages above
        /// assemblyListView. The lower rows of both table panels start at 0 pixels, so only the
        /// tree and the image list show until AssemblyWindowVisible runs. The large image list
        /// starts from an image stream stored in the resources of the CategoryBrowserControl1 type,
        /// and preview images are then added to it by type-id key.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanmeNo.Revit.Extentions.Common.Controls.CategoryBrowserControl1));
            this.familyTree = new System.Windows.Forms.TreeView();
            this.ImageListImagesLarge = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.assemblyListView = new System.Windows.Forms.ListView();
            this.imageListAssemblies = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.ListViewImages = new System.Windows.Forms.ListView();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();

            this.familyTree.Dock = System.Windows.Forms.DockStyle.Fill;

            this.familyTree.Location = new System.Drawing.Point(3, 3);

            this.familyTree.Name = "familyTree";
            this.familyTree.Size = new System.Drawing.Size(214, 441);
            this.familyTree.TabIndex = 0;
            this.familyTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.familyTree_AfterSelect);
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
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(3, 450);
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.Size = new System.Drawing.Size(0, 0);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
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
            // CategoryBrowserControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "CategoryBrowserControl1";
            this.Size = new System.Drawing.Size(360, 447);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
