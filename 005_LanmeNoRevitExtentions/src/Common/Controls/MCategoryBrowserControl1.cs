/*
 * Shows the element types of a Revit document as a three-level tree (category, family name, type)
 * and, for the selected node, a list of 128-pixel preview images whose item Tag carries the
 * element id that callers read back. One of the Init overloads must run first: it sets the
 * application and document, recreates the two DataTables, and fills the tree from one category,
 * from a set of category or family ids, or, in assembly mode, from selected window instances plus
 * a second list of assembly types. Selecting a tree node raises AfterSelect, which builds the
 * image list from the node's TreeNodeTagInfo, and selecting the first list item then sets
 * selectedElementId. Window and door types can show the preview and width-by-height text of the
 * type referenced by an assembly parameter. Types of the current Revit selection are matched
 * against leaf tags so those leaves get expanded and selected.
 */
using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using LanmeNo.ElementUtils;
using LanmeNo.MepUtils;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CollectionExtensions;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls;

/// <summary>
/// Tree nodes carry TreeNodeTagInfo tags in three shapes: a root holds only a category id, a family
/// node holds the category and the family id with no image, and a leaf holds the category, its type
/// id and a preview image. familyTree_AfterSelect chooses what to list from the node Level, not
/// from the tag shape, so every builder has to keep that three-level depth.
/// </summary>
public class MCategoryBrowserControl1 : UserControl {
	/// <summary>
	/// Static, so one value is shared by every instance of this control.
	/// </summary>
	public static SearchRequestManager _searchRequest;

	/// <summary>
	/// Set by each Init overload; the selection helpers read ActiveUIDocument from it.
	/// </summary>
	UIApplication _uiApp;
	/// <summary>
	/// All element lookups and collectors use this document. Most Init overloads take the active
	/// document, one accepts an explicit one, and CheckIfDocumentIsNotNull sets it to null when
	/// touching it throws.
	/// </summary>
	Document _document;

	/// <summary>
	/// When true, fillTreeViewFiltered puts families of categories that do not allow bound
	/// parameters and are not analytical under one shared root titled with the localized annotation
	/// caption.
	/// </summary>
	public bool GroupAnnotationSymbolsAsInRevit { get; set; }

	/// <summary>
	/// Ids handed to the hash-based Init overloads. fillTreeViewFiltered walks them as category
	/// ids, matching each against a family's FamilyCategory.Id, and SetFilteredFamilies uses a
	/// non-null value, when no category id is set, to choose the filtered tree.
	/// </summary>
	HashSet<ElementId> familyHash;
	/// <summary>
	/// Element id from the Tag of the single selected list item, or null when zero or several items
	/// are selected; ListViewImages_SelectedIndexChanged_1 keeps it current.
	/// </summary>
	private ElementId selectedElementId;

	#region curtain walls

	private List<int> _curtainWallIds;

	#endregion

	#region BID

	private System.Windows.Forms.Form _BIDForm;
	private EventHandler _handler;

	private bool onlyOneFamily = false;
	private bool onlySkylight = false;

	#endregion

	/// <summary>
	/// Makes the assembly list visible: the designer gives the second row of tableLayoutPanel3 an
	/// absolute height of 0, so swapping in an absolute 210-pixel first row and a 100 percent
	/// second row moves the type images into a fixed top strip and lets the docked assembly list
	/// fill the rest.
	/// </summary>
	public void AssemblyWindowVisible ()
	{
		assemblyListView.Dock = DockStyle.Fill;
		RowStyle row0 = new(SizeType.Absolute, 210F);
		RowStyle row1 = new(SizeType.Percent, 100F);
		_ = tableLayoutPanel3.RowStyles[0];
		_ = tableLayoutPanel3.RowStyles[1];
		tableLayoutPanel3.RowStyles[0] = row0;
		tableLayoutPanel3.RowStyles[1] = row1;
		this.Refresh();
	}

	/// <summary>
	/// Exposes the rows behind the tree. InitDataTable replaces the table object on every Init, so
	/// a reference read before a later Init keeps pointing at the old table, and a table assigned
	/// here is replaced by the next Init.
	/// </summary>
	public DataTable DataTable {
		get {
			return _dataTable;
		}
		set {
			_dataTable = value;
		}
	}

	/// <summary>
	/// Raised from ListViewImages_ItemDrag with the original ItemDragEventArgs passed as EventArgs,
	/// so handlers can cast back to reach the dragged item.
	/// </summary>
	public event EventHandler DragDropEvent;

	private DataTable _dataTable;
	/// <summary>
	/// Rows for the assembly types shown in assemblyListView; it has no InstanceID column and the
	/// tree builders read only _dataTable.
	/// </summary>
	private DataTable _dataTableAssemblies;
	/// <summary>
	/// Set only by the assembly Init overload; when true the list builders append the type's width
	/// and height and, if an assembly type is referenced, its family name and size on a second
	/// line.
	/// </summary>
	private bool assemblys = false;

	private bool showAllFamilySymbols = false;

	/// <summary>
	/// Setting the value clears the image list and reassigns the current node after clearing the
	/// selection, because TreeView raises AfterSelect only on a change; the list is thus rebuilt
	/// for the same node.
	/// </summary>
	public bool ShowAllFamilySymbols {
		get {
			return showAllFamilySymbols;
		}
		set {
			showAllFamilySymbols = value;
			ListViewImages.Clear();
			var node = familyTree.SelectedNode;
			familyTree.SelectedNode = null;
			familyTree.SelectedNode = node;
			ListViewImages.Refresh();
		}
	}

	/// <summary>
	/// When true, the family-level list builder adds just the symbol whose name equals
	/// oneElementName.
	/// </summary>
	private bool onlyOne = true;
	private string oneElementName = "";
	/// <summary>
	/// Decides what list items carry in Tag: with true the type id from the tree tag, with false
	/// the id of the element fetched for it; FamilyInstanceTag switches it to false.
	/// </summary>
	private bool fsTag = true;

	/// <summary>
	/// When true, window and door leaves take their preview from the assembly type found by
	/// GetAssemblyId instead of their own type; the assembly Init forces it on and
	/// changeTypeImagesWithAssemblies sets it.
	/// </summary>
	private bool changeImage = true;
	/// <summary>
	/// Category of the last category or assembly Init; removeFamilyFormDataTable and
	/// SetFilteredFamilies rebuild the tree from it, and nothing resets it, so once set
	/// SetFilteredFamilies always takes the category path.
	/// </summary>
	private ElementId _catId;

	/// <summary>
	/// Drops from _dataTable every family whose built-in parameter equals parameterValue,
	/// rebuilding the tree after each removal. parameterValue must be boxed as the type matching st
	/// (double, int or string), because it is unboxed with a direct cast. Each family is tested
	/// once, through the family of the first type row in its name group.
	/// </summary>
	public void ExcludeCategoryFamilyHavingBuiltinParameter (ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
	{
		// The orderby and group operators read all rows before yielding the first group, so
		// deleting a family's rows inside the loop does not disturb the enumeration.
		foreach (var sons in from DataRow myRow in _dataTable.AsEnumerable() orderby myRow.Field<string>("FamilyName") group myRow by myRow.Field<string>("FamilyName") into g select g) {
			Family fam = null;
			foreach (DataRow myRow in sons) {
				// The column was created as TypeID; DataRow lookup by name falls back to a
				// case-insensitive match when no exact one exists, so TypeId reaches it.
				ElementId typeId = (ElementId)myRow["TypeId"];
				var fs = (FamilySymbol)CollectorUtils.GetElement(_document, typeId);
				fam = fs.Family;

				// One row is enough because every row in the group shares the family name; the
				// family object is taken from its type.
				break;
			}

			if (fam == null) {
				continue;
			}

			// ElementId and None values are not compared, so such a filter leaves the table
			// unchanged.
			switch (st) {
				case StorageType.None:
				case StorageType.ElementId:
					continue;
				case StorageType.Double:
					// Exact equality: a stored value that differs from parameterValue even in its
					// last digit keeps the family.
					double p1 = (double)fam.GetParameterValue(parameter);
					if (p1 != (double)parameterValue) {
						continue;
					}

					// removeFamilyFormDataTable also rebuilds the tree from _catId, so removing
					// three families rebuilds the tree three times.
					this.removeFamilyFormDataTable(fam);
					break;
				case StorageType.Integer:
					int p2 = (int)fam.GetParameterValue(parameter);
					if (p2 != (int)parameterValue) {
						continue;
					}

					this.removeFamilyFormDataTable(fam);
					break;
				case StorageType.String:
					if ((string)fam.GetParameterValue(parameter) != (string)parameterValue) {
						continue;
					}

					this.removeFamilyFormDataTable(fam);
					break;
			}
		}
	}

	/// <summary>
	/// Inverse of the exclude filter: keeps only families whose parameter equals parameterValue and
	/// removes the rest, then restores the selection from the current Revit selection because each
	/// removal rebuilt the tree and selected its root.
	/// </summary>
	public void IncludeOnlyCategoryFamilyHavingBuiltinParameter (ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
	{
		foreach (var sons in from DataRow myRow in _dataTable.AsEnumerable() orderby myRow.Field<string>("FamilyName") group myRow by myRow.Field<string>("FamilyName") into g select g) {
			Family fam = null;
			foreach (DataRow myRow in sons) {
				ElementId typeId = (ElementId)myRow["TypeId"];
				var fs = (FamilySymbol)CollectorUtils.GetElement(_document, typeId);
				fam = fs.Family;

				break;
			}

			if (fam == null) {
				continue;
			}

			switch (st) {
				case StorageType.None:
				case StorageType.ElementId:
					continue;
				case StorageType.Double:
					double p1 = (double)fam.GetParameterValue(parameter);
					if (p1 == (double)parameterValue) {
						continue;
					}

					this.removeFamilyFormDataTable(fam);
					break;
				case StorageType.Integer:
					int p2 = (int)fam.GetParameterValue(parameter);
					if (p2 == (int)parameterValue) {
						continue;
					}

					this.removeFamilyFormDataTable(fam);
					break;
				case StorageType.String:
					// For strings the mismatch test removes the family directly; an equal value
					// falls through to the break and keeps it.
					if ((string)fam.GetParameterValue(parameter) != (string)parameterValue) {
						this.removeFamilyFormDataTable(fam);
					}

					break;
			}
		}

		ReselectLeavesForWindowsCase();
	}

	/// <summary>
	/// Re-applies the Revit selection to the rebuilt tree: collects the types of selected family
	/// instances, expands and selects matching leaves, and falls back to the first root when none
	/// match. Nothing happens when the selection holds no family instances, and any exception is
	/// swallowed so a failed lookup leaves the tree as it is.
	/// </summary>
	private void ReselectLeavesForWindowsCase ()
	{
		try
		{
			HashSet<long> intialElementsTypeId = null;
			List<Element> initialSelectedElements = null;

			// The null argument is only a placeholder; the helper builds and returns its own list,
			// or null.
			initialSelectedElements = GetElementsFromSelection(initialSelectedElements);

			if (initialSelectedElements != null && initialSelectedElements.Count > 0)
			{
				intialElementsTypeId = GetElementsTypeIds(intialElementsTypeId, initialSelectedElements);

				if (familyTree.Nodes.Count > 0)
				{
					if (intialElementsTypeId != null && intialElementsTypeId.Count > 0)
					{
						// Must be reset before the walk, since SetExpandedNode selects only the
						// first match while the flag is false.
						_nodeSelected = false;
						foreach (var item in familyTree.Nodes)
						{
							this.SetExpandedNode((TreeNode)item, intialElementsTypeId);
						}

						// No leaf matched, for example when the selected instances belong to
						// families the filter removed.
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
			//ignore
		}
	}

	/// <summary>
	/// Returns the distinct type ids, as numbers via IntOrLong, of the family instances in the
	/// list; other elements are skipped. The incoming set is replaced, a failure on one element is
	/// ignored, and a failure outside the per-element guard yields null.
	/// </summary>
	private static HashSet<long> GetElementsTypeIds (HashSet<long> intialElementsTypeId
, List<Element> initialSelectedElements)
	{
		try
		{
			intialElementsTypeId = new HashSet<long>();

			foreach (Element eng in initialSelectedElements)
			{
				if (eng is FamilyInstance)
				{
					try
					{
						var fi = ((FamilyInstance)eng).Symbol;
						if (fi != null && fi.Id != null && !intialElementsTypeId.Contains(fi.Id.IntOrLong()))
						{
							intialElementsTypeId.Add(fi.Id.IntOrLong());
						}
					}
					catch
					{
						//ignore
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
	/// Returns the family instances in the active selection, or the passed value unchanged when the
	/// selection is empty. SelectionUtils is called before the null checks, so a missing
	/// application or active document throws and the catch returns null.
	/// </summary>
	private List<Element> GetElementsFromSelection (List<Element> initialSelectedElements)
	{
		try
		{
			var selectionElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);

			if (_uiApp != null
				&& _uiApp.ActiveUIDocument != null
				&& !CollectionUtils.IsNullOrEmptyIList(selectionElements))
			{
				initialSelectedElements = new List<Element>();

				foreach (var element in selectionElements)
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
	/// Only builds the child controls; the tree stays empty until an Init overload runs.
	/// </summary>
	public MCategoryBrowserControl1 ()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Initialize for categories. fills all categories based on  given category id.
	/// </summary>
	/// <param name="uiApp"></param>
	/// <param name="categoryId"></param>
	public void Init (UIApplication uiApp, ElementId categoryId, List<Element> initialSelectedElements = null)
	{
		// Fresh tables are created before anything else, so rows from a previous Init never mix
		// with this one.
		InitDataTable();

		HashSet<long> intialElementsTypeId = null;

		try
		{
			// The caller's list wins; the Revit selection is read only when
			// initialSelectedElements is null, and only its family instances are kept.
			var initialElements = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);

			//Do not clear windows if it have windows on initialSelectedElements even if it is not null!
			if (initialSelectedElements == null
				&& uiApp != null
				&& uiApp.ActiveUIDocument != null
				&& !CollectionUtils.IsNullOrEmptyIList(initialElements))
			{
				initialSelectedElements = new List<Element>();

				foreach (var element in initialElements)
				{
					if (element != null
						&& element is FamilyInstance)
					{
						initialSelectedElements.Add(element);
					}
				}
			}
		}
		catch
		{
			//ignore
		}

		// Types are matched by their numeric id so they can be compared with the TypeId of each
		// leaf tag in SetExpandedNode.
		if (initialSelectedElements != null && initialSelectedElements.Count > 0)
		{
			intialElementsTypeId = new HashSet<long>();

			foreach (Element eng in initialSelectedElements)
			{
				if (eng is FamilyInstance)
				{
					try
					{
						var ft = ((FamilyInstance)eng).Symbol;
						if (ft != null && ft.Id != null && !intialElementsTypeId.Contains(ft.Id.IntOrLong()))
						{
							intialElementsTypeId.Add(ft.Id.IntOrLong());
						}
					}
					catch
					{
						//ignore
					}
				}
			}
		}

		// These fields must be set before FillDataTable and fillTreeView, which collect and
		// resolve elements through _document.
		_catId = categoryId;
		_uiApp = uiApp;
		_document = uiApp.ActiveUIDocument.Document;
		// Rows are filled first because fillTreeView builds the tree only from _dataTable.
		this.FillDataTable(categoryId);

		this.fillTreeView(categoryId);

		_nodeSelected = false;

		// Any of these conditions means there is nothing to match; for example, a selection
		// holding only walls yields the empty list built above, so the first root is selected.
		if (initialSelectedElements == null
			|| (initialSelectedElements != null && initialSelectedElements.Count == 0
			|| intialElementsTypeId == null
			|| intialElementsTypeId != null && intialElementsTypeId.Count == 0))
		{
			this.SelectFirstNode();
		}
		else if (familyTree.Nodes.Count > 0)
		{
			// Walks every root; all matching leaves and their ancestors are expanded, but only the
			// first match becomes the selection.
			foreach (var item in familyTree.Nodes)
			{
				this.SetExpandedNode((TreeNode)item, intialElementsTypeId);
			}

			if (!_nodeSelected)
			{
				SelectFirstNode();
			}
		}
	}

	/// <summary>
	/// Selects and expands the first root; the selection change raises AfterSelect, which fills the
	/// image list.
	/// </summary>
	private void SelectFirstNode ()
	{
		if (familyTree.Nodes.Count > 0)
		{
			familyTree.SelectedNode = familyTree.Nodes[0];

			familyTree.SelectedNode.Expand();
		}
	}

	/// <summary>
	/// Shared across the recursive SetExpandedNode calls so the first match in the whole walk wins;
	/// each caller resets it first.
	/// </summary>
	private bool _nodeSelected = false;

	/// <summary>
	/// Depth-first over the node and its children. A node whose tag TypeId is in the set is
	/// expanded, becomes the selection if none was made yet, and has every ancestor expanded up to
	/// the root so it is visible. Family nodes are tested too, but their tag holds a family id, so
	/// they match only if that number is among the type ids. Tag errors are ignored per node.
	/// </summary>
	private void SetExpandedNode (TreeNode node, HashSet<long> intialElementsTypeId)
	{
		if (node != null)
		{
			if (node.Tag != null)
			{
				try
				{
					var treeNodeTag = node.Tag as TreeNodeTagInfo;
					if (treeNodeTag != null)
					{
						if (treeNodeTag.TypeId != null && intialElementsTypeId.Contains(treeNodeTag.TypeId.IntOrLong()))
						{
							node.Expand();

							if (!_nodeSelected)
							{
								familyTree.SelectedNode = node;
								_nodeSelected = true;
							}

							if (node.Parent != null)
							{
								bool hasParent = true;

								TreeNode p = node.Parent;

								while (hasParent)
								{
									p.Expand();
									p = p.Parent;
									if (p == null)
										hasParent = false;
								}
							}
						}
					}
				}
				catch
				{
					//ignore
				}
			}

			// Children are visited even when the node itself matched or had no tag, so roots
			// without a TypeId still lead to their leaves.
			foreach (TreeNode nodechild in node.Nodes)
			{
				this.SetExpandedNode(nodechild, intialElementsTypeId);
			}
		}
	}

	/// <summary>
	/// Assembly mode: fills the assembly list from the windows of the document and the tree from
	/// the instances in selectedElementsIds, turning on size text and assembly previews. Unlike the
	/// other category overload it neither reads the Revit selection nor selects a matching leaf;
	/// fillTreeView selects the root.
	/// </summary>
	public void Init (UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, bool showAssembies)
	{
		changeImage = true;
		assemblys = true;

		InitDataTable();
		_catId = categoryId;
		_uiApp = uiApp;
		_document = uiApp.ActiveUIDocument.Document;

		// The replacement list is filled first; both fill methods need _document, which is set
		// just above.
		this.FillDataTableAssembliesForReplace(categoryId);
		this.FillDataTableAssemblies(categoryId, selectedElementsIds);

		this.fillTreeView(categoryId);
	}

	/// <summary>
	/// Initialize for a hash based parametric filter.
	/// </summary>
	/// <param name="uiApp"></param>
	/// <param name="familiesHash"></param>
	public void Init (UIApplication uiApp, HashSet<ElementId> familiesHash)
	{
		InitDataTable();
		this.familyHash = familiesHash;
		_uiApp = uiApp;
		_document = uiApp.ActiveUIDocument.Document;

		// This overload builds the tree while filling the table, one root per category id, and
		// sorts it, so no separate fillTreeView call is needed.
		this.FillDataTable(familiesHash);

		// Re-selection is on by default; SetReselectLeavesForWindowsCase can turn it off.
		if (_reselectLeavesForWindowsCase)
		{
			ReselectLeavesForWindowsCase();
		}
	}

	/// <summary>
	/// Same as the previous overload but resolves elements in the given document, while the
	/// selection helpers still read the active UI document of uiApp.
	/// </summary>
	public void Init (UIApplication uiApp, HashSet<ElementId> familiesHash, Document document)
	{
		InitDataTable();

		this.familyHash = familiesHash;
		_uiApp = uiApp;
		_document = document;

		this.FillDataTable(familiesHash);

		if (_reselectLeavesForWindowsCase)
		{
			ReselectLeavesForWindowsCase();
		}
	}

	/// <summary>
	/// Rebuilds from a list of family or type ids instead of categories. It does not set _document,
	/// so an earlier Init must have done so.
	/// </summary>
	public void Init (UIApplication uiApp, HashSet<ElementId> familiesHash, bool filteredFamilies)
	{
		_uiApp = uiApp;
		familyHash = familiesHash;

		SetFilteredFamilies(familiesHash);

		ReselectLeavesForWindowsCase();
	}

	/// <summary>
	/// Replaces the table with rows for the given families or types, then rebuilds the tree: from
	/// _catId when a category Init ran before, otherwise as the filtered multi-category tree when a
	/// hash Init set familyHash. With neither set, only the table changes.
	/// </summary>
	public void SetFilteredFamilies (HashSet<ElementId> filteredFamilies)
	{
		InitDataTable();
		this.FillDataTableFromFamilyIdList(filteredFamilies);
		if (_catId != null)
		{
			this.fillTreeView(_catId);
		}
		else if (this.familyHash != null)
		{
			this.familyTree.Nodes.Clear();
			this.fillTreeViewFiltered(filteredFamilies);
		}
	}

	/// <summary>
	/// A Family contributes one row per type, a FamilySymbol one row; any other element is ignored.
	/// InstanceID stays empty in these rows.
	/// </summary>
	private void FillDataTableFromFamilyIdList (HashSet<ElementId> filteredFamilies)
	{
		foreach (ElementId eid in filteredFamilies)
		{
			var element = CollectorUtils.GetElement(_document, eid);
			if (element is Family)
			{
				foreach (var symbol in ((Family)element).Symbols())
				{
					var newRow = _dataTable.NewRow();
					newRow["CategoryID"] = symbol.Category.Id;
					newRow["CategoryName"] = symbol.Category.Name;
					newRow["FamilyID"] = symbol.Family.Id;
					newRow["FamilyName"] = symbol.Family.Name;
					newRow["TypeID"] = symbol.Id;
					newRow["TypeName"] = symbol.Name;
					this._dataTable.Rows.Add(newRow);
				}
			}
			else if (element is FamilySymbol)
			{
				FamilySymbol symbol = (FamilySymbol)element;
				var newRow = _dataTable.NewRow();
				newRow["CategoryID"] = symbol.Category.Id;
				newRow["CategoryName"] = symbol.Category.Name;
				newRow["FamilyID"] = symbol.Family.Id;
				newRow["FamilyName"] = symbol.Family.Name;
				newRow["TypeID"] = symbol.Id;
				newRow["TypeName"] = symbol.Name;
				this._dataTable.Rows.Add(newRow);
			}
		}
	}

	/// <summary>
	/// Takes effect only on trees built afterwards; existing node images stay as they are.
	/// </summary>
	public void changeTypeImagesWithAssemblies (bool value)
	{
		this.changeImage = value;
	}

	/// <summary>
	/// Fill tree view based on the category selection.
	/// </summary>
	private void fillTreeView (ElementId catId)
	{
		// Rows grouped by family name in name order; each group becomes a family node whose leaves
		// are its types in row order.
		var groupOnFamilyName = from myRow in this._dataTable.AsEnumerable() orderby myRow.Field<string>("FamilyName") group myRow by myRow.Field<string>("FamilyName") into g select g;
		this.familyTree.Nodes.Clear();

		bool flagNameCategory = false;
		// The root text is taken from the category of the first type met, so with an empty table
		// the root is added without text but still carries the category id.
		var s0 = new TreeNode();
		s0.Tag = new TreeNodeTagInfo(catId);
		foreach (var grouping in groupOnFamilyName) {
			TreeNode nodeA = new TreeNode(grouping.Key.ToString());
			FamilySymbol fs = null;
			foreach (DataRow myRow in grouping) {
				TreeNode nodeB = new TreeNode(myRow["TypeName"].ToString());
				ElementId typeId = (ElementId)myRow["TypeId"];
				Element element = CollectorUtils.GetElement(this._document, typeId);

				if (!flagNameCategory) {
					s0.Text = element.Category.Name;
					flagNameCategory = true;
				}

				fs = (FamilySymbol)element;

				TreeNodeTagInfo treeNodeTagInfo = null;

				// Windows and doors first try the assembly parameter on the type itself.
				if (this.changeImage == true) {
					ElementId assemblyId = null;

					if (catId.IntOrLong() == (long)BuiltInCategory.OST_Windows) {
						assemblyId = this.GetAssemblyId(element);
					}
					else if (catId.IntOrLong() == (long)BuiltInCategory.OST_Doors) {
						assemblyId = this.GetAssemblyId(element);
					}

					// Falls back to the instance stored with assembly-mode rows. Rows without an
					// instance hold DBNull in InstanceID, so the cast throws and the catch leaves
					// assemblyId null.
					if (assemblyId == null) {
						try {
							ElementId instanceId = (ElementId)myRow["InstanceId"];
							if (instanceId != null) {
								var instance = CollectorUtils.GetElement(this._document, instanceId);

								assemblyId = this.GetAssemblyId(instance);
							}
						}
						catch (Exception)
						{
							//ignore
						}
					}

					// With an assembly found, the leaf shows that assembly type's preview, while
					// its TypeId stays the leaf's own type.
					if (assemblyId != null) {
						FamilySymbol fs1 = (FamilySymbol)CollectorUtils.GetElement(this._document, assemblyId);

						treeNodeTagInfo = new TreeNodeTagInfo(catId, (ElementId)myRow["TypeId"], fs1.GetPreviewImage(new Size(128, 128)));
					}
					else {
						treeNodeTagInfo = new TreeNodeTagInfo(catId, (ElementId)myRow["TypeId"], fs.GetPreviewImage(new Size(128, 128)));
					}
				}
				else {
					treeNodeTagInfo = new TreeNodeTagInfo(catId, (ElementId)myRow["TypeId"], fs.GetPreviewImage(new Size(128, 128)));
				}

				nodeB.Tag = treeNodeTagInfo;
				nodeA.Nodes.Add(nodeB);
			}
			// fs is the last type of the group and supplies the family id; every group holds at
			// least one row, so fs is set here.
			nodeA.Tag = new TreeNodeTagInfo(catId, fs.Family.Id, null);
			s0.Nodes.Add(nodeA);
		}
		this.familyTree.Nodes.Add(s0);

		// Clearing the selection first makes AfterSelect fire even when the root was already
		// selected, so the image list is rebuilt.
		if (this.familyTree.Nodes.Count != 0) {
			this.familyTree.SelectedNode = null;
			this.familyTree.SelectedNode = this.familyTree.Nodes[0];

			ListViewImages.Refresh();
		}
		else {
			ListViewImages.Clear();
		}
	}

	/// <summary>
	/// Returns the assembly type id read from the assembly parameter, checking the instance value
	/// and its type's value. A single set value is returned; two set values are returned only when
	/// == finds them equal; otherwise the result is null. For example, an instance with no value
	/// whose type holds one gives the type's value. A type reads the same element twice, and any
	/// other element yields null.
	/// </summary>
	public ElementId GetAssemblyId (Element window)
	{
		ElementId zeta = null;
		ElementId eta = null;

		if (window is FamilyInstance) {
			FamilyInstance fi = (FamilyInstance)window;
			eta = (ElementId)fi.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
			zeta = (ElementId)fi.Symbol.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
		}
		else if (window is FamilySymbol) {
			eta = (ElementId)window.GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
			zeta = (ElementId)((FamilySymbol)window).GetParameterValue(WindowsAssemblyName.AssemblyParameterName);
		}

		if (zeta != null && eta == null)
			return zeta;
		else if (zeta == null && eta != null)
			return eta;
		else if (zeta != null && eta != null && zeta == eta)
			return eta;
		else
			return null;
	}

	/// <summary>
	/// Fill tree view based on the filtered family list.
	/// </summary>
	/// <param name="filteredFamilies"></param>
	private void fillTreeViewFiltered (HashSet<ElementId> filteredFamilies)
	{
		try
		{
			// familyGroup groups only the FamilySymbol entries, by category name and then family
			// name; it is used once a type id, not a family id, appears in the list.
			var familiesSymbols = from e in filteredFamilies select new { e, fs = CollectorUtils.GetElement(_document, e) as FamilySymbol };
			var familyGroup = from c in familiesSymbols where c.fs != null group c.fs by c.fs.Category.Name into g select new { Key = g.Key, SubGroups = from c in g group c by c.Family.Name };
			bool typesGrouped = false;
			// Each id here is treated as a category; its root collects every Family in the
			// filtered list whose category matches.
			foreach (var elementId in this.familyHash) {
				TreeNode rootNode = null;
				bool isRoot = true;
				foreach (var e in filteredFamilies) {
					var element = CollectorUtils.GetElement(_document, e);
					if (element is Family) {
						var fs = element as Family;
						if (fs.FamilyCategory.Id == elementId) {
							if (rootNode == null) {
								bool isToAddRootNode = true;

								// With grouping on, families of categories that do not allow bound
								// parameters and are not analytical share one root titled with the
								// localized annotation caption; an existing root with that text is
								// reused and not added a second time.
								if (this.GroupAnnotationSymbolsAsInRevit
									&& !fs.FamilyCategory.AllowsBoundParameters
									&& !CategoryUtils.analyticalCategoryIds.Contains(fs.FamilyCategory.Id.IntOrLong()))
								{
									foreach (TreeNode item in this.familyTree.Nodes)
									{
										if (item.Text == Ac.Mui.Localization.GetString("globalCaptionAnnotationSymbols"))
										{
											rootNode = item;
											isToAddRootNode = false;
											isRoot = false;
											break;
										}
									}

									if (rootNode == null)
									{
										rootNode = new TreeNode(Ac.Mui.Localization.GetString("globalCaptionAnnotationSymbols"));
									}
								}
								else
								{
									rootNode = new TreeNode(fs.FamilyCategory.Name);
								}

								// Only a newly created root gets a category tag; a reused
								// annotation root keeps the tag of the category that created it.
								if (isToAddRootNode)
								{
									rootNode.Tag = new TreeNodeTagInfo(elementId);
								}
							}

							var node1 = new TreeNode(((Family)element).Name);
							var symbols = ((Family)element).Symbols();

							foreach (var fs1 in symbols) {
								TreeNode node2 = new TreeNode(fs1.Name);
								TreeNodeTagInfo tagInfo;

								if (this.changeImage == true) {
									ElementId assemblyId = null;

									if (elementId.IntOrLong() == (long)BuiltInCategory.OST_Windows) {
										assemblyId = this.GetAssemblyId(fs1);
									}
									else if (elementId.IntOrLong() == (long)BuiltInCategory.OST_Doors) {
										assemblyId = this.GetAssemblyId(fs1);
									}

									if (assemblyId != null) {
										var fs2 = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);

										tagInfo = new TreeNodeTagInfo(elementId, fs1.Id, fs2.GetPreviewImage(new Size(128, 128)));
									}
									else {
										tagInfo = new TreeNodeTagInfo(elementId, fs1.Id, fs1.GetPreviewImage(new Size(128, 128)));
									}
								}
								else {
									tagInfo = new TreeNodeTagInfo(elementId, fs1.Id, fs1.GetPreviewImage(new Size(128, 128)));
								}

								node2.Tag = tagInfo;
								node1.Nodes.Add(node2);
							}
							node1.Tag = new TreeNodeTagInfo(elementId, ((Family)element).Id, null);
							rootNode.Nodes.Add(node1);
						}
					}
					else if (element is FamilySymbol) {
						// The first type id switches to grouped mode: every type in the list is
						// placed under roots per category and family, and typesGrouped then ends both
						// loops, so no further category ids are processed.
						foreach (var ks in familyGroup) {
							rootNode = null;
							foreach (var sons in ks.SubGroups) {
								TreeNode b = null;
								FamilySymbol lastFs = null;
								foreach (var fs in sons) {
									if (rootNode == null) {
										rootNode = new TreeNode(((Element)fs).Category.Name);
										rootNode.Tag = new TreeNodeTagInfo(((Element)fs).Category.Id);
									}

									if (b == null) {
										b = new TreeNode(sons.Key.ToString());
									}

									TreeNode node2 = new TreeNode(((Element)fs).Name);
									lastFs = fs;
									TreeNodeTagInfo tagInfo;

									if (this.changeImage == true) {
										ElementId assemblyId = null;

										if (((Element)lastFs).Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows) {
											assemblyId = this.GetAssemblyId(fs);
										}
										else if (((Element)lastFs).Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors) {
											assemblyId = this.GetAssemblyId(fs);
										}

										if (assemblyId != null) {
											var fs2 = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);

											tagInfo = new TreeNodeTagInfo(elementId, ((Element)fs).Id, fs2.GetPreviewImage(new Size(128, 128)));
										}
										else {
											tagInfo = new TreeNodeTagInfo(((Element)fs).Category.Id, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
										}
									}
									else {
										tagInfo = new TreeNodeTagInfo(((Element)fs).Category.Id, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
									}

									node2.Tag = tagInfo;

									b.Nodes.Add(node2);
									// The family tag is rewritten for each type, so the one from
									// the last type remains.
									b.Tag = new TreeNodeTagInfo(((Element)fs).Category.Id, ((Element)lastFs.Family).Id);
								}
								if (b != null && b.Nodes.Count > 0) {
									rootNode.Nodes.Add(b);
								}
							}
							if (rootNode != null && rootNode.Nodes.Count > 0) {
								this.familyTree.Nodes.Add(rootNode);
							}
						}
						typesGrouped = true;
						break;
					}
				}

				if (typesGrouped)
					break;

				// isRoot is false for a reused annotation root, which is already in the tree.
				if (isRoot && rootNode != null) {
					this.familyTree.Nodes.Add(rootNode);
				}
			}
			// Nodes are sorted by text and the first root is selected after clearing the
			// selection, so AfterSelect always runs. An exception anywhere abandons the build
			// silently, keeping whatever nodes were added.
			if (this.familyTree.Nodes.Count != 0) {
				this.familyTree.Sort();
				this.familyTree.SelectedNode = null;
				this.familyTree.SelectedNode = this.familyTree.Nodes[0];
				ListViewImages.Refresh();
			}
			else {
				ListViewImages.Clear();
			}
		}
		catch (Exception) {
			//ignore
		}
	}

	/// <summary>
	/// Builds one root per id in familyHash straight from the document's element types without
	/// touching _dataTable; categories with no types get no root, and roots are appended to the
	/// existing tree.
	/// </summary>
	private void fillTreeView ()
	{
		foreach (var elementId in this.familyHash) {
			IList<Element> lf = (from element in new FilteredElementCollector(_document).OfCategoryId(elementId).WhereElementIsElementType().ToElements() select element).ToList();
			if (lf.Count != 0) {
				var familyEnum = from e in lf select new { e, fs = e as FamilySymbol };
				// Only FamilySymbol types are grouped; other element types still count toward the
				// check above and supply the root name.
				var familyGroup = from c in familyEnum where c.fs != null group c.fs by c.fs.Family.Name into g orderby g.Key select g;
				TreeNode rootNode = new TreeNode(lf[0].Category.Name);
				rootNode.Tag = new TreeNodeTagInfo(elementId);
				foreach (var sons in familyGroup) {
					TreeNode b = new TreeNode(sons.Key.ToString());
					FamilySymbol lastFs = null;
					foreach (FamilySymbol fs in sons) {
						TreeNode node2 = new TreeNode(((Element)fs).Name);
						lastFs = fs;
						TreeNodeTagInfo tagInfo;

						if (this.changeImage == true) {
							ElementId assemblyId = null;

							if (elementId.IntOrLong() == (long)BuiltInCategory.OST_Windows) {
								assemblyId = this.GetAssemblyId(fs);
							}
							else if (elementId.IntOrLong() == (long)BuiltInCategory.OST_Doors) {
								assemblyId = this.GetAssemblyId(fs);
							}

							if (assemblyId != null) {
								var fs2 = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);

								tagInfo = new TreeNodeTagInfo(elementId, ((Element)fs).Id, fs2.GetPreviewImage(new Size(128, 128)));
							}
							else {
								tagInfo = new TreeNodeTagInfo(elementId, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
							}
						}
						else {
							tagInfo = new TreeNodeTagInfo(elementId, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
						}

						node2.Tag = tagInfo;
						b.Nodes.Add(node2);
					}
					b.Tag = new TreeNodeTagInfo(elementId, ((Element)lastFs.Family).Id);
					rootNode.Nodes.Add(b);
				}
				this.familyTree.Nodes.Add(rootNode);
			}
		}
	}

	/// <summary>
	/// Initialze data table.
	/// </summary>
	private void FillDataTable (ElementId categoryId)
	{
		// Only FamilySymbol types of the category become rows; InstanceID stays empty, so
		// fillTreeView later uses the type-level assembly value only.
		IList<Element> familyCollection = (from element in new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements() select element).ToList();
		foreach (var element in familyCollection) {
			if (element is FamilySymbol) {
				var familySymbol = (FamilySymbol)element;
				var newRow = _dataTable.NewRow();
				newRow["CategoryID"] = familySymbol.Category.Id;
				newRow["CategoryName"] = familySymbol.Category.Name;
				newRow["FamilyID"] = familySymbol.Family.Id;
				newRow["FamilyName"] = familySymbol.Family.Name;
				newRow["TypeID"] = familySymbol.Id;
				newRow["TypeName"] = familySymbol.Name;
				this._dataTable.Rows.Add(newRow);
			}
		}
	}

	/// <summary>
	/// Initialze data table for assemblies.
	/// </summary>
	private void FillDataTableAssemblies (ElementId categoryId, List<int> selectedElementsIds)
	{
		//Collection of family
		Dictionary<Family, string> collectionView = new Dictionary<Family, string>();
		List<Family> familiesFromSelection = new List<Family>();
		List<string> assembliesNames = new List<string>();
		List<FamilyInstance> familyInstances = new List<FamilyInstance>();

		// Each id must belong to a family instance, since the cast is unchecked. Only the first
		// instance of a family is kept; a later one of the same family is skipped.
		// Each family is paired with the type name of its selected instance.
		foreach (int idInt in selectedElementsIds) {
			var fInst = (FamilyInstance)CollectorUtils.GetElement(_document, (long)idInt);
			if (collectionView.Keys.Any(f => f.Id == fInst.Symbol.Family.Id)) {
				continue;
			}

			familyInstances.Add(fInst);
			assembliesNames.Add(fInst.Symbol.Name);
			familiesFromSelection.Add(fInst.Symbol.Family);

			collectionView.Add(fInst.Symbol.Family, fInst.Symbol.Name);
		}

		// idx pairs the nth dictionary entry with the nth instance, relying on entries being
		// enumerated in the order they were added.
		int idx = 0;
		foreach (var kvp in collectionView) {
			FamilyInstance famInst = familyInstances[idx];
			idx++;

			foreach (FamilySymbol fs in kvp.Key.Symbols()) {
				// The family's type with the instance's type name is added once, keeping the
				// instance id so fillTreeView can read the assembly value from the instance.
				if (((Element)fs).Name == kvp.Value) {
					var newRow = _dataTable.NewRow();
					newRow["CategoryID"] = fs.Category.Id;
					newRow["CategoryName"] = fs.Category.Name;
					newRow["FamilyID"] = kvp.Key.Id;
					newRow["FamilyName"] = ((Element)kvp.Key).Name;
					newRow["TypeID"] = ((Element)fs).Id;
					newRow["TypeName"] = ((Element)fs).Name;
					newRow["InstanceID"] = ((Element)famInst).Id;

					this._dataTable.Rows.Add(newRow);

					break;
				}
			}
		}
	}

	/// <summary>
	/// Initialze data table for replacement assemblies.
	/// </summary>
	private void FillDataTableAssembliesForReplace (ElementId categoryId)
	{
		// Windows and doors use the same family name filter; other categories leave it unset.
		string filterName = "";

		if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Windows) {
			filterName = WindowsAssemblyName.AssemblyNameConst;
			_= WindowsAssemblyName.AssemblyNameConst;
		}
		else if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Doors) {
			filterName = WindowsAssemblyName.AssemblyNameConst;
			_= WindowsAssemblyName.AssemblyNameConst;
		}

		// Instances and types of the Windows category are collected whatever categoryId is, and
		// each family whose name passes the filter is recorded once by id.
		IList<Element> insts = (from element in new FilteredElementCollector(_document).OfCategory(BuiltInCategory.OST_Windows).ToElements() select element).ToList();

		Dictionary<ElementId, Family> ids = new Dictionary<ElementId, Family>();
		foreach (Element element in insts) {
			if (element is FamilyInstance) {
				FamilyInstance inst = (FamilyInstance)element;
				if (this.isPrefixInStartOfFamilyName(((Family)inst.Symbol.Family).Name, filterName)) {

					if (!ids.Keys.Contains(((Family)inst.Symbol.Family).Id)) {
						ids.Add(((Family)inst.Symbol.Family).Id, inst.Symbol.Family);
					}
				}
			}
			else if (element is FamilySymbol) {
				FamilySymbol fs = (FamilySymbol)element;
				if (this.isPrefixInStartOfFamilyName(((Family)fs.Family).Name, filterName)) {

					if (!ids.Keys.Contains(((Family)fs.Family).Id)) {
						ids.Add(((Family)fs.Family).Id, fs.Family);
					}
				}
			}
		}
		this.imageListAssemblies.Images.Clear();
		this.assemblyListView.Items.Clear();
		// Every type of each recorded family becomes a row in _dataTableAssemblies and an item in
		// assemblyListView keyed by its numeric type id.
		foreach (KeyValuePair<ElementId, Family> kvp in ids) {
			foreach (FamilySymbol fs in ((Family)kvp.Value).Symbols()) {
				var newRow = _dataTableAssemblies.NewRow();
				newRow["CategoryID"] = ((Element)fs).Category.Id;
				newRow["CategoryName"] = ((Element)fs).Category.Name;
				newRow["FamilyID"] = kvp.Key;
				newRow["FamilyName"] = ((Element)kvp.Value).Name;
				newRow["TypeID"] = ((Element)fs).Id;
				newRow["TypeName"] = ((Element)fs).Name;
				this._dataTableAssemblies.Rows.Add(newRow);

				var image = new System.Windows.Forms.ListViewItem();
				var revitImage = ((ElementType)fs).GetPreviewImage(new Size(128, 128));
				// A missing preview is replaced by a blank 128 by 128 bitmap so the image key
				// always exists.
				if (revitImage == null)
				{
					revitImage = new Bitmap(128, 128);
				}
				this.imageListAssemblies.Images.Add(((Element)fs).Id.IntOrLong().ToString(), revitImage);

				var famSymbol = (FamilySymbol)CollectorUtils.GetElement(_document, ((Element)fs).Id);

				image.Text = (string)famSymbol.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
				image.ImageKey = ((Element)fs).Id.IntOrLong().ToString();
				image.Tag = ((Element)fs).Id;

				this.assemblyListView.Items.Add(image);
			}
		}
		this.assemblyListView.Refresh();
	}

	/// <summary>
	/// Replaces the assembly list with the given families or types: a family adds all its types, a
	/// single type adds only itself.
	/// </summary>
	public void FillDataTableAssembliesForReplaceFiltered (HashSet<ElementId> filteredFamilies)
	{
		// Clearing the table, image list and ListView together keeps image keys and items in step;
		// ListView.Clear also removes its columns.
		this._dataTableAssemblies.Clear();
		this.imageListAssemblies.Images.Clear();
		this.assemblyListView.Clear();

		foreach (ElementId eId in filteredFamilies) {
			var element = CollectorUtils.GetElement(_document, eId);
			if (element is Family) {
				var fs = element as Family;
				foreach (FamilySymbol familySymbol in fs.Symbols()) {
					var newRow = _dataTableAssemblies.NewRow();
					newRow["CategoryID"] = familySymbol.Category.Id;
					newRow["CategoryName"] = familySymbol.Category.Name;
					newRow["FamilyID"] = ((Element)fs).Id;
					newRow["FamilyName"] = ((Element)fs).Name;
					newRow["TypeID"] = ((Element)familySymbol).Id;
					newRow["TypeName"] = ((Element)familySymbol).Name;
					this._dataTableAssemblies.Rows.Add(newRow);

					var image = new System.Windows.Forms.ListViewItem();
					var revitImage = ((ElementType)familySymbol).GetPreviewImage(new Size(128, 128));
					if (revitImage == null) {
						revitImage = new Bitmap(128, 128);
					}
					this.imageListAssemblies.Images.Add(((Element)familySymbol).Id.IntOrLong().ToString(), revitImage);

					image.Text = (string)familySymbol.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
					image.ImageKey = ((Element)familySymbol).Id.IntOrLong().ToString();
					image.Tag = ((Element)familySymbol).Id;

					this.assemblyListView.Items.Add(image);
				}
			}
			else if (element is FamilySymbol) {
				FamilySymbol fs = element as FamilySymbol;
				var newRow = _dataTableAssemblies.NewRow();
				newRow["CategoryID"] = fs.Category.Id;
				newRow["CategoryName"] = fs.Category.Name;
				newRow["FamilyID"] = fs.Family.Id;
				newRow["FamilyName"] = ((Element)fs.Family).Name;
				newRow["TypeID"] = ((Element)fs).Id;
				newRow["TypeName"] = ((Element)fs).Name;
				this._dataTableAssemblies.Rows.Add(newRow);

				var image = new System.Windows.Forms.ListViewItem();
				var revitImage = ((ElementType)fs).GetPreviewImage(new Size(128, 128));
				if (revitImage == null) {
					revitImage = new Bitmap(128, 128);
				}
				this.imageListAssemblies.Images.Add(((Element)fs).Id.IntOrLong().ToString(), revitImage);

				image.Text = (string)fs.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
				image.ImageKey = ((Element)fs).Id.IntOrLong().ToString();
				image.Tag = ((Element)fs).Id;

				this.assemblyListView.Items.Add(image);
			}
		}
		this.assemblyListView.Refresh();
	}

	/// <summary>
	/// True when prefix occurs anywhere in name, including its middle or end; the comparison is
	/// ordinal and case-sensitive.
	/// </summary>
	public bool isPrefixInStartOfFamilyName (string name, string prefix)
	{
		return name.Contains(prefix);
	}

	/// <summary>
	/// Initialze data table based on the hash of categories.
	/// </summary>
	private void FillDataTable (HashSet<ElementId> familiesHash)
	{
		// Tree and table are built together; the tree is cleared here, but _dataTable is empty
		// only because every caller runs InitDataTable first.
		this.familyTree.Nodes.Clear();
		foreach (var catId in familiesHash) {
			IList<Element> familyCollection = (from element in new FilteredElementCollector(_document).OfCategoryId(catId).WhereElementIsElementType().ToElements() select element).ToList();
			if (familyCollection.Count != 0) {
				// Only FamilySymbol types, grouped by family name in name order.
				IOrderedEnumerable<IGrouping<string, FamilySymbol>> groupOnFamilyName = from e in familyCollection select new { e, fs = e as FamilySymbol } into a where a.fs != null group a.fs by a.fs.Family.Name into g orderby g.Key select g;
				var rootNode = new TreeNode(familyCollection[0].Category.Name);
				rootNode.Tag = new TreeNodeTagInfo(catId);
				foreach (var grouping in groupOnFamilyName) {
					var nodeA = new TreeNode(grouping.Key.ToString());
					FamilySymbol lastFamilySymbol = null;
					foreach (var fs in grouping) {
						var node = new TreeNode(fs.Name);
						lastFamilySymbol = fs;
						var tagInfo = new TreeNodeTagInfo(catId, fs.Id, fs.GetPreviewImage(new Size(128, 128)));
						node.Tag = tagInfo;
						nodeA.Nodes.Add(node);
					}
					nodeA.Tag = new TreeNodeTagInfo(catId, lastFamilySymbol.Family.Id);
					rootNode.Nodes.Add(nodeA);
				}
				this.familyTree.Nodes.Add(rootNode);
				// Rows are added for every type of the category in collector order, mirroring the
				// leaves just built.
				foreach (Element element in familyCollection) {
					if (element is FamilySymbol) {
						var familySymbol = (FamilySymbol)element;
						var newRow = _dataTable.NewRow();
						newRow["CategoryID"] = familySymbol.Category.Id;
						newRow["CategoryName"] = familySymbol.Category.Name;
						newRow["FamilyID"] = familySymbol.Family.Id;
						newRow["FamilyName"] = familySymbol.Family.Name;
						newRow["TypeID"] = familySymbol.Id;
						newRow["TypeName"] = familySymbol.Name;
						this._dataTable.Rows.Add(newRow);
					}
				}
			}
		}

		// TreeView.Sort orders nodes at every level by text; a failure while sorting is ignored.
		try
		{
			if (familyTree.Nodes != null && familyTree.Nodes.Count > 0)
			{
				familyTree.Sort();
			}
		}
		catch
		{
			//ignore
		}
	}
	/// <summary>
	/// Call if family instance is set to be the tag.
	/// </summary>

	public void FamilyInstanceTag ()
	{
		// Affects only list items built afterwards.
		fsTag = false;
	}
	/// <summary>
	/// Creates both tables afresh with ElementId and name columns; only _dataTable has InstanceID.
	/// Every Init reaches this first, so old rows and table references are dropped.
	/// </summary>
	private void InitDataTable ()
	{
		this._dataTable = new DataTable("Elements");
		this._dataTable.Columns.Add("CategoryID", typeof(ElementId));
		this._dataTable.Columns.Add("CategoryName", typeof(string));
		this._dataTable.Columns.Add("FamilyID", typeof(ElementId));
		this._dataTable.Columns.Add("FamilyName", typeof(string));
		this._dataTable.Columns.Add("TypeID", typeof(ElementId));
		this._dataTable.Columns.Add("TypeName", typeof(string));
		this._dataTable.Columns.Add("InstanceID", typeof(ElementId));


		this._dataTableAssemblies = new DataTable("Elements");
		this._dataTableAssemblies.Columns.Add("CategoryID", typeof(ElementId));
		this._dataTableAssemblies.Columns.Add("CategoryName", typeof(string));
		this._dataTableAssemblies.Columns.Add("FamilyID", typeof(ElementId));
		this._dataTableAssemblies.Columns.Add("FamilyName", typeof(string));
		this._dataTableAssemblies.Columns.Add("TypeID", typeof(ElementId));
		this._dataTableAssemblies.Columns.Add("TypeName", typeof(string));
	}

	/// <summary>
	/// Removes every row of the family from _dataTable and rebuilds the tree for _catId. Rows are
	/// collected first and deleted afterwards because deleting while enumerating Rows would change
	/// the collection being walked; the final AcceptChanges commits the deletions so the rows
	/// disappear.
	/// </summary>
	private void removeFamilyFormDataTable (Family fam)
	{
		var allFamilies = new List<DataRow>();
		foreach (DataRow row in _dataTable.Rows) {
			if ((ElementId)row["FamilyId"] == fam.Id) {
				allFamilies.Add(row);
				_dataTable.AcceptChanges();
			}
		}

		foreach (DataRow row in allFamilies) {
			row.Delete();
		}
		_dataTable.AcceptChanges();
		this.fillTreeView(this._catId);
	}

	/// <summary>
	/// Returns each window family having a type whose family part type parameter equals 4; the
	/// break keeps one entry per family name.
	/// </summary>
	private List<Family> getSkylightFamilies ()
	{
		var s0 = from e in new FilteredElementCollector(_document).OfCategory(BuiltInCategory.OST_Windows).WhereElementIsElementType().ToElements() select new { e, fs = e as FamilySymbol } into a where a.fs != null group a.fs by a.fs.Family.Name into g orderby g.Key select g;

		List<Family> skylightFam = new List<Family>();
		foreach (var sons in s0) {
			foreach (var fs in sons) {
				if (((int)fs.Family.GetParameterValue(BuiltInParameter.FAMILY_CONTENT_PART_TYPE)) == 4) {
					skylightFam.Add(fs.Family);
					break;
				}
			}
		}
		return skylightFam;
	}

	/// <summary>
	/// Appends a root for the given category holding only families whose part type parameter equals
	/// 4, each with all its types, and adds it only if at least one such family exists. Leaves
	/// carry the family id where other builders put a category id, and family nodes carry no
	/// category.
	/// </summary>
	private void FillWithOneFamily (ElementId familyId)
	{
		IList<Element> familyCollection = (from element in new FilteredElementCollector(_document).OfCategoryId(familyId).WhereElementIsElementType().ToElements() select element).ToList();
		if (familyCollection.Count == 0) {
			return;
		}

		var s0 = from e in familyCollection select new { e, fs = e as FamilySymbol } into a where a.fs != null group a.fs by a.fs.Family.Name into g orderby g.Key select g;
		var rootNode = new TreeNode((familyCollection)[0].Category.Name);
		rootNode.Tag = new TreeNodeTagInfo(familyId);
		List<Family> skylightFam = new List<Family>();
		foreach (var sons in s0) {
			foreach (var fs in sons) {
				if (((int)fs.Family.GetParameterValue(BuiltInParameter.FAMILY_CONTENT_PART_TYPE)) == 4) {
					skylightFam.Add(fs.Family);
					break;
				}
			}
		}
		if (skylightFam.Count != 0) {
			foreach (var family in skylightFam) {
				var nodeA = new TreeNode(((Element)family).Name);
				foreach (FamilySymbol fs in family.Symbols()) {
					TreeNode node = new TreeNode(((Element)fs).Name);
					TreeNodeTagInfo tagInfo = new TreeNodeTagInfo(((Element)family).Id, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
					node.Tag = tagInfo;
					nodeA.Nodes.Add(node);
				}
				nodeA.Tag = new TreeNodeTagInfo(null, ((Element)family).Id);
				rootNode.Nodes.Add(nodeA);
			}
			this.familyTree.Nodes.Add(rootNode);
		}
	}

	/// <summary>
	/// For Skylights. 
	/// </summary>

	public void excludingSkylights (ElementId categoryId)
	{
		IList<Element> familyCollection = (from element in new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements() select element).ToList();
		if (familyCollection.Count == 0) {
			return;
		}

		IOrderedEnumerable<IGrouping<string, FamilySymbol>> groupOnFamilyName = from e in familyCollection select new { e, fs = e as FamilySymbol } into a where a.fs != null group a.fs by a.fs.Family.Name into g orderby g.Key select g;
		var rootNode = new TreeNode((familyCollection)[0].Category.Name);
		rootNode.Tag = new TreeNodeTagInfo(categoryId);

		foreach (var grouping in groupOnFamilyName) {
			var nodeA = new TreeNode(grouping.Key.ToString());
			FamilySymbol lastVal = null;
			bool isSkylightMember = false;

			// The part type belongs to the family, so the first type decides; a family with value
			// 4 stops at its first type and its node is discarded.
			foreach (FamilySymbol fs in grouping) {
				if (((int)fs.Family.GetParameterValue(BuiltInParameter.FAMILY_CONTENT_PART_TYPE)) == 4) {
					isSkylightMember = true;
					break;
				}

				var node = new TreeNode(((Element)fs).Name);
				lastVal = fs;
				var tagInfo = new TreeNodeTagInfo(categoryId, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
				node.Tag = tagInfo;
				nodeA.Nodes.Add(node);
			}

			// Reaching here means the first type passed, so lastVal is set and supplies the family
			// id.
			if (!isSkylightMember) {
				nodeA.Tag = new TreeNodeTagInfo(categoryId, lastVal.Family.Id);
				rootNode.Nodes.Add(nodeA);
			}
		}

		this.familyTree.Nodes.Add(rootNode);
	}

	/// <summary>
	/// Appends roots without clearing the tree. With showAll, one root per category of the fixed
	/// list in FillCategories that has types; otherwise one root for categoryId, or nothing when it
	/// has no types.
	/// </summary>
	public void FillWithFamilies (ElementId categoryId, bool showAll)
	{
		if (showAll) {
			// Local set shadowing the familyHash field; FillCategories replaces it through the ref
			// parameter.
			HashSet<ElementId> familyHash = new HashSet<ElementId>();
			FillCategories(this._document, ref familyHash);

			foreach (var key in familyHash) {
				IList<Element> familyCollection = (from element in new FilteredElementCollector(_document).OfCategoryId(key).WhereElementIsElementType().ToElements() select element).ToList();

				if (familyCollection.Count != 0) {
					var familyScope = from e in familyCollection select new { e, fs = e as FamilySymbol };
					var familyGroup = from c in familyScope where c.fs != null group c.fs by c.fs.Family.Name into g orderby g.Key select g;

					var rootNode = new TreeNode(familyCollection[0].Category.Name);
					rootNode.Tag = new TreeNodeTagInfo(key);

					foreach (var sons in familyGroup) {
						var nodeA = new TreeNode(sons.Key.ToString());
						FamilySymbol lastFs = null;
						foreach (var fs in sons) {
							TreeNode node = new TreeNode(((Element)fs).Name);
							lastFs = fs;
							TreeNodeTagInfo tagInfo = new TreeNodeTagInfo(key, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
							node.Tag = tagInfo;
							nodeA.Nodes.Add(node);
						}
						nodeA.Tag = new TreeNodeTagInfo(key, lastFs.Family.Id);
						rootNode.Nodes.Add(nodeA);
					}
					this.familyTree.Nodes.Add(rootNode);
				}
			}
		}
		else {
			IList<Element> familyCollection = (from element in new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements() select element).ToList();
			if (familyCollection.Count == 0) {
				return;
			}

			var familyScope = from e in familyCollection select new { e, fs = e as FamilySymbol };
			var familyGroup = from c in familyScope where c.fs != null group c.fs by c.fs.Family.Name into g orderby g.Key select g;

			var rootNode = new TreeNode((familyCollection)[0].Category.Name);
			rootNode.Tag = new TreeNodeTagInfo(categoryId);

			foreach (var sons in familyGroup) {
				TreeNode nodeA = new TreeNode(sons.Key.ToString());
				FamilySymbol lastFs = null;
				foreach (FamilySymbol fs in sons) {
					TreeNode node = new TreeNode(((Element)fs).Name);
					lastFs = fs;
					TreeNodeTagInfo tagInfo = new TreeNodeTagInfo(categoryId, ((Element)fs).Id, fs.GetPreviewImage(new Size(128, 128)));
					node.Tag = tagInfo;
					nodeA.Nodes.Add(node);
				}
				nodeA.Tag = new TreeNodeTagInfo(categoryId, lastFs.Family.Id);
				rootNode.Nodes.Add(nodeA);
			}
			this.familyTree.Nodes.Add(rootNode);
		}
	}

	/// <summary>
	/// Dispatches on tree depth: a root lists all types of its families, a family node lists its
	/// leaves, a leaf lists itself. A node without a tag is ignored, and the list is cleared first
	/// in each case.
	/// </summary>
	private void familyTree_AfterSelect (object sender, TreeViewEventArgs e)
	{
		TreeNodeTagInfo tagInfo = (TreeNodeTagInfo)e.Node.Tag;
		if (tagInfo == null)
			return;
		ImageListImagesLarge.Images.Clear();

		if (e.Node.Level == 0) {
			ListViewImages.Clear();
			ListViewImages.Scrollable = true;
			addCategoryImagesToListView(tagInfo.CategoryId, e.Node);
			ListViewImages.Refresh();

		}
		if (e.Node.Level == 1) {
			ListViewImages.Clear();
			// The tag id is passed, but this overload builds from the node's children.
			addTypeImagesToListView(tagInfo.TypeId, e.Node);
		}
		if (e.Node.Level == 2) {
			ListViewImages.Clear();
			addCTypeImagesToListView(tagInfo.TypeId);
		}
	}

	/// <summary>
	/// Builds one item per leaf under the root from the leaf tags. Missing previews are replaced by
	/// blank bitmaps stored back into the tag and marked NoImage, so later selections reuse them; a
	/// failing leaf is skipped. Items are added in one AddRange, and if every item lacks a preview
	/// the view switches to List.
	/// </summary>
	private void addCategoryImagesToListView (ElementId catId, TreeNode rootNode)
	{
		CheckIfDocumentIsNotNull();

		if (_document != null)
		{
			var list = new List<ListViewItem>();
			int countListViewItemsWithoutPreviewImage = 0;

			ListViewImages.View = System.Windows.Forms.View.LargeIcon;

			foreach (var item in rootNode.Nodes)
			{
				foreach (TreeNode node in ((TreeNode)item).Nodes)
				{
					try
					{
						TreeNodeTagInfo ouputNode = ((TreeNodeTagInfo)(node.Tag));

						var element = CollectorUtils.GetElement(_document, ouputNode.TypeId);

						if (element != null)
						{
							if (ouputNode.PreviewImage == null)
							{
								ouputNode.PreviewImage = new Bitmap(128, 128);
								ouputNode.NoImage = true;
							}

							if (ouputNode.TypeId != null)
							{
								FamilySymbol fs = (FamilySymbol)element;
								if (fs != null)
								{
									ListViewItem newItem = new ListViewItem();
									ImageListImagesLarge.Images.Add(ouputNode.TypeId.IntOrLong().ToString(), ouputNode.PreviewImage);
									newItem.Text = (string)fs.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);

									// In assembly mode the text gains the type size, such as "Name
									// / 1200x800", and, when an assembly type is referenced, a
									// second line with its family name and size.
									if (assemblys)
									{
										string widthXheight = " / " + getWxH(fs);
										newItem.Text += widthXheight;

										ElementId assemblyId = this.GetAssemblyId(fs);
										if (assemblyId != null)
										{
											FamilySymbol fsAssemblies = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
											newItem.Text += "\n" + fsAssemblies.Family.Name + " : " + getWxH(fsAssemblies);
										}
									}

									newItem.ImageKey = ouputNode.TypeId.IntOrLong().ToString();

									if (fsTag)
									{
										newItem.Tag = ouputNode.TypeId;
									}
									else
									{
										newItem.Tag = element.Id;
									}

									if (ouputNode.NoImage)
									{
										countListViewItemsWithoutPreviewImage++;
									}

									list.Add(newItem);
								}
							}
						}
					}
					catch
					{
						//ignore
					}
				}
			}

			if (list != null)
				ListViewImages.Items.AddRange(list.ToArray());

			// Example: three items all without previews switch the view to List; if even one has a
			// preview, LargeIcon stays.
			if (countListViewItemsWithoutPreviewImage > 0 && countListViewItemsWithoutPreviewImage == list.Count)
			{
				ListViewImages.View = System.Windows.Forms.View.List;
			}

			// Selecting the first item raises SelectedIndexChanged, which sets selectedElementId.
			if (ListViewImages.Items.Count >= 1)
			{
				ListViewImages.Items[0].Selected = true;
			}
		}
		else
		{
			this.ClearItems();
		}
	}

	/// <summary>
	/// Probes the document by calling a method on it; if that throws, the reference is dropped so
	/// the list builders clear the control instead of using it.
	/// </summary>
	private void CheckIfDocumentIsNotNull ()
	{
		try
		{
			if (_document != null)
				_document.GetHashCode();
		}
		catch
		{
			_document = null;
		}
	}

	/// <summary>
	/// Returns " / " followed by the formatted size of the referenced assembly type, or an empty
	/// string when there is none or it is not a FamilySymbol.
	/// </summary>
	private string GetAssemblysWidthHeightAsString (FamilySymbol elementFs)
	{
		string finalName = string.Empty;

		if (this.GetAssemblyId(elementFs) != null) {
			ElementId assemblyId = this.GetAssemblyId(elementFs);

			var element = CollectorUtils.GetElement(_document, assemblyId);

			if (element is FamilySymbol) {
				FamilySymbol fs = (FamilySymbol)element;

				string defaultName = FormatDefaultName(fs);

				finalName = " / " + defaultName;
			}
		}

		return finalName;
	}

	private void addTypeImagesToListView (ElementId elementId, TreeNode rootNode)
	{
		CheckIfDocumentIsNotNull();

		if (_document != null)
		{
			var list = new List<ListViewItem>();
			int countListViewItemsWithoutPreviewImage = 0;

			ListViewImages.View = System.Windows.Forms.View.LargeIcon;

			// Iterates the family node's leaves in tree order; a failing leaf is skipped.
			foreach (TreeNode node in rootNode.Nodes)
			{
				try
				{
					if (node != null)
					{
						TreeNodeTagInfo output = ((TreeNodeTagInfo)(node.Tag));

						if (output != null && output.TypeId != null)
						{
							var element = CollectorUtils.GetElement(_document, output.TypeId);

							if (element != null)
							{
								var fs = (FamilySymbol)element;

								if (fs != null)
								{
									if (output.PreviewImage == null)
									{
										output.PreviewImage = new Bitmap(128, 128);
										output.NoImage = true;
									}

									System.Windows.Forms.ListViewItem image = new System.Windows.Forms.ListViewItem();
									// The image key and the item's ImageKey both come from the
									// leaf's TypeId, so each item finds its own preview.
									ImageListImagesLarge.Images.Add(((TreeNodeTagInfo)(node.Tag)).TypeId.IntOrLong().ToString(), output.PreviewImage);
									image.Text = (string)fs.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);

									if (assemblys)
									{
										string widthXheight = " / " + getWxH(fs);
										image.Text += widthXheight;

										ElementId assemblyId = this.GetAssemblyId(fs);
										if (assemblyId != null)
										{
											FamilySymbol windowAssemblies = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
											image.Text += "\n" + windowAssemblies.Family.Name + " : " + getWxH(windowAssemblies);
										}
									}

									image.ImageKey = ((TreeNodeTagInfo)(node.Tag)).TypeId.IntOrLong().ToString();

									if (fsTag == true)
									{
										image.Tag = output.TypeId;
									}
									else
									{
										image.Tag = element.Id;
									}

									if (output.NoImage)
									{
										countListViewItemsWithoutPreviewImage++;
									}

									list.Add(image);
								}
							}
						}
					}
				}
				catch
				{
					//ignore
				}
			}

			if (list != null)
				ListViewImages.Items.AddRange(list.ToArray());

			if (countListViewItemsWithoutPreviewImage > 0 && countListViewItemsWithoutPreviewImage == list.Count)
			{
				ListViewImages.View = System.Windows.Forms.View.List;
			}

			if (ListViewImages.Items.Count >= 1)
			{
				ListViewImages.Items[0].Selected = true;
			}
		}
		else
		{
			this.ClearItems();
		}
	}

	/// <summary>
	/// Empties the tree and the image list; errors are ignored.
	/// </summary>
	public void ClearItems ()
	{
		try
		{
			if (familyTree != null && familyTree.Nodes != null)
			{
				familyTree.Nodes.Clear();
			}
			if (ListViewImages != null && ListViewImages.Items != null) ListViewImages.Items.Clear();
		}
		catch
		{
			//ignore
		}
	}

	/// <summary>
	/// Lists the types of a Family straight from the document rather than from tree tags. In
	/// onlyOne mode only the type named oneElementName is added, and its Tag stays unset when fsTag
	/// is false; otherwise every type is added with its type id as Tag. An exception ends the loop
	/// silently.
	/// </summary>
	private void addTypeImagesToListView (ElementId elementId)
	{
		CheckIfDocumentIsNotNull();

		if (_document != null)
		{
			try
			{
				Element element = CollectorUtils.GetElement(_document, elementId);
				if (element != null)
				{
					Family fam = (Family)element;
					if (fam != null)
					{
						foreach (var symbol in fam.Symbols())
						{
							if (symbol != null)
							{
								if (onlyOne)
								{
									if (((Element)symbol).Name == oneElementName)
									{
										var revitImage = symbol.GetPreviewImage(new Size(128, 128));
										if (revitImage == null)
											revitImage = new Bitmap(128, 128);

										ImageListImagesLarge.Images.Add(((Element)symbol).Id.IntOrLong().ToString(), revitImage);
										ListViewItem newItem = new ListViewItem();
										newItem.Name = ((Element)symbol).Name;
										newItem.Text = (string)symbol.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
										newItem.ImageKey = ((Element)symbol).Id.IntOrLong().ToString();

										if (fsTag == true)
										{
											newItem.Tag = symbol.Id;
										}

										ListViewImages.Items.Add(newItem);
									}
								}
								else
								{
									var revitImage = symbol.GetPreviewImage(new Size(128, 128));
									if (revitImage != null)
									{
										revitImage = new Bitmap(128, 128);
									}
									ImageListImagesLarge.Images.Add(((Element)symbol).Id.IntOrLong().ToString(), revitImage);

									ListViewItem newItem = new ListViewItem();
									newItem.Name = ((Element)symbol).Name;
									newItem.Text = (string)symbol.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);
									newItem.ImageKey = ((Element)symbol).Id.IntOrLong().ToString();
									newItem.Tag = symbol.Id;

									ListViewImages.Items.Add(newItem);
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
				//ignore
			}
		}
		else
		{
			this.ClearItems();
		}
	}

	/// <summary>
	/// Lists a single type with its preview, size text in assembly mode and one sub-item, then
	/// selects and focuses it so the selection handler sets selectedElementId at once.
	/// </summary>
	private void addCTypeImagesToListView (ElementId elementId)
	{
		CheckIfDocumentIsNotNull();

		if (_document != null)
		{
			var element = CollectorUtils.GetElement(_document, elementId);

			ListViewImages.View = System.Windows.Forms.View.LargeIcon;

			bool previewMissing = false;

			if (element != null)
			{
				var fs = (FamilySymbol)element;
				if (fs != null)
				{
					try
					{
						// A missing preview becomes a blank bitmap and sets previewMissing, which switches
						// the view to List below.
						var revitImage = fs.GetPreviewImage(new Size(128, 128));
						if (revitImage == null)
						{
							revitImage = new Bitmap(128, 128);
							previewMissing = true;
						}

						ImageListImagesLarge.Images.Add(((Element)fs).Id.IntOrLong().ToString(), revitImage);
						ListViewItem newItem = new ListViewItem();
						newItem.Name = ((Element)fs).Name;
						newItem.Text = (string)fs.GetParameterValue(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM);

						if (assemblys)
						{
							string widthXheight = " / " + getWxH(fs);
							newItem.Text += widthXheight;

							ElementId assemblyId = this.GetAssemblyId(fs);
							if (assemblyId != null)
							{
								FamilySymbol windowAssemblies = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
								newItem.Text += "\n" + windowAssemblies.Family.Name + " : " + getWxH(windowAssemblies);
							}
						}

						newItem.ImageKey = ((Element)fs).Id.IntOrLong().ToString();

						if (fsTag == true)
						{
							newItem.Tag = ((Element)fs).Id;
						}
						else
						{
							newItem.Tag = element.Id;
						}

						// Lets the sub-item keep its own colours instead of the item's style.
						newItem.UseItemStyleForSubItems = false;
						ListViewItem.ListViewSubItem subItem1 = new ListViewItem.ListViewSubItem(newItem, "subitem", System.Drawing.Color.White, System.Drawing.Color.Blue, newItem.Font);
						newItem.SubItems.Add(subItem1);

						ListViewImages.Items.Add(newItem);

						if (previewMissing == true)
						{
							ListViewImages.View = System.Windows.Forms.View.List;
						}

						// Index 0 exists because the list was cleared before this call and one
						// item was just added.
						ListViewImages.Items[0].Selected = true;
						ListViewImages.Items[0].Focused = true;
						ListViewImages.Focus();
					}
					catch
					{
						//ignore
					}
				}
			}
		}
		else
		{
			this.ClearItems();
		}
	}

	/// <summary>
	/// MultiSelect is off in the designer, so at most one item is selected; during a change the
	/// count can be zero and the id then stays null.
	/// </summary>
	private void ListViewImages_SelectedIndexChanged_1 (object sender, EventArgs e)
	{
		selectedElementId = null;
		if (this.ListViewImages.SelectedItems.Count == 1) {
			this.selectedElementId = (ElementId)this.ListViewImages.SelectedItems[0].Tag;
		}

	}


	private void selectAssemblyInListView (ElementId assemblyId)
	{
	}

	/// <summary>
	/// Width of the tree pane in pixels; the designer starts it at 220.
	/// </summary>
	public void setSplitterDistance (int dist)
	{
		this.splitContainer1.SplitterDistance = dist;
	}

	public int getSplitterDistance ()
	{
		return this.splitContainer1.SplitterDistance;
	}

	/// <summary>
	/// Only stores the handler in _handler.
	/// </summary>
	public void okButtonCallback (EventHandler handler)
	{
		this._handler = handler;
	}

	/// <summary>
	/// Each call adds one more subscription; nothing here removes it.
	/// </summary>
	public void selectedItemChangedCallBack (EventHandler handler)
	{
		this.ListViewImages.SelectedIndexChanged += handler;
	}

	/// <summary>
	/// This and AssemblySelectionChangedCallback subscribe to the same event, so a handler
	/// registered through both runs twice.
	/// </summary>
	public void selectedItemAssemblyChangedCallBack (EventHandler handler)
	{
		this.assemblyListView.SelectedIndexChanged += handler;
	}

	/// <summary>
	/// EventHandler.Invoke converts to a TreeViewEventHandler because TreeViewEventArgs derives
	/// from EventArgs; the handler receives the TreeViewEventArgs typed as EventArgs.
	/// </summary>
	public void treeAfterSelectCallBack (EventHandler handler)
	{
		this.familyTree.AfterSelect += handler.Invoke;
	}

	public void AssemblySelectionChangedCallback (EventHandler handler)
	{
		assemblyListView.SelectedIndexChanged += handler;
	}

	#region Fill families and types from document

	/// <summary>
	/// Fills a new set with the ids of a fixed list of model categories, read by FillWithFamilies
	/// when showAll is true. A set passed in through ref is discarded and replaced.
	/// </summary>
	private static void FillCategories (Document oDocument, ref HashSet<ElementId> familyHash)
	{
		var categories = oDocument.Settings.Categories;
		Category cat = null;
		familyHash = new HashSet<ElementId>();

		//Air Terminals
		cat = categories[BuiltInCategory.OST_DuctTerminal];
		familyHash.Add(cat.Id);

		//Audio Visual Devices
		cat = categories[BuiltInCategory.OST_AudioVisualDevices];
		familyHash.Add(cat.Id);

		//Cable Tray Fittings
		cat = categories[BuiltInCategory.OST_CableTrayFitting];
		familyHash.Add(cat.Id);

		//Casework
		cat = categories[BuiltInCategory.OST_Casework];
		familyHash.Add(cat.Id);

		//Columns
		cat = categories[BuiltInCategory.OST_Columns];
		familyHash.Add(cat.Id);

		//Communication Devices
		cat = categories[BuiltInCategory.OST_CommunicationDevices];
		familyHash.Add(cat.Id);

		//Conduit Fittings
		cat = categories[BuiltInCategory.OST_ConduitFitting];
		familyHash.Add(cat.Id);

		//Data Devices
		cat = categories[BuiltInCategory.OST_DataDevices];
		familyHash.Add(cat.Id);

		//Doors
		cat = categories[BuiltInCategory.OST_Doors];
		familyHash.Add(cat.Id);

		//Duct Accessories
		cat = categories[BuiltInCategory.OST_DuctAccessory];
		familyHash.Add(cat.Id);

		//Duct Fittings
		cat = categories[BuiltInCategory.OST_DuctFitting];
		familyHash.Add(cat.Id);

		//Electrical Equipment
		cat = categories[BuiltInCategory.OST_ElectricalEquipment];
		familyHash.Add(cat.Id);

		//Electrical Fixtures
		cat = categories[BuiltInCategory.OST_ElectricalFixtures];
		familyHash.Add(cat.Id);

		//Entourage
		cat = categories[BuiltInCategory.OST_Entourage];
		familyHash.Add(cat.Id);

		//Fire Alarm Devices
		cat = categories[BuiltInCategory.OST_FireAlarmDevices];
		familyHash.Add(cat.Id);

		//Furniture
		cat = categories[BuiltInCategory.OST_Furniture];
		familyHash.Add(cat.Id);

		//Furniture Systems
		cat = categories[BuiltInCategory.OST_FurnitureSystems];
		familyHash.Add(cat.Id);

		//Generic Models
		cat = categories[BuiltInCategory.OST_GenericModel];
		familyHash.Add(cat.Id);

		//Lighting Devices
		cat = categories[BuiltInCategory.OST_LightingDevices];
		familyHash.Add(cat.Id);

		//Lighting Fixtures
		cat = categories[BuiltInCategory.OST_LightingFixtures];
		familyHash.Add(cat.Id);

		//Mass
		cat = categories[BuiltInCategory.OST_Mass];
		familyHash.Add(cat.Id);

		//Mechanical Equipment
		cat = categories[BuiltInCategory.OST_MechanicalEquipment];
		familyHash.Add(cat.Id);

		//Nurse Call Devices
		cat = categories[BuiltInCategory.OST_NurseCallDevices];
		familyHash.Add(cat.Id);

		//Parking
		cat = categories[BuiltInCategory.OST_Parking];
		familyHash.Add(cat.Id);

		//Pipe Accessories
		cat = categories[BuiltInCategory.OST_PipeAccessory];
		familyHash.Add(cat.Id);

		//Pipe Fittings
		cat = categories[BuiltInCategory.OST_PipeFitting];
		familyHash.Add(cat.Id);

		//Planting
		cat = categories[BuiltInCategory.OST_Planting];
		familyHash.Add(cat.Id);

		//Plumbing Fixtures
		cat = categories[BuiltInCategory.OST_PlumbingFixtures];
		familyHash.Add(cat.Id);

		//Security Devices
		cat = categories[BuiltInCategory.OST_SecurityDevices];
		familyHash.Add(cat.Id);

		//Site
		cat = categories[BuiltInCategory.OST_Site];
		familyHash.Add(cat.Id);

		//Specialty Equipment
		cat = categories[BuiltInCategory.OST_SpecialityEquipment];
		familyHash.Add(cat.Id);

		//Sprinklers
		cat = categories[BuiltInCategory.OST_Sprinklers];
		familyHash.Add(cat.Id);

		//Structural Columns
		cat = categories[BuiltInCategory.OST_StructuralColumns];
		familyHash.Add(cat.Id);

		//Structural Connections
		cat = categories[BuiltInCategory.OST_StructConnections];
		familyHash.Add(cat.Id);

		//Structural Foundations
		cat = categories[BuiltInCategory.OST_StructuralFoundation];
		familyHash.Add(cat.Id);

		//Structural Framing
		cat = categories[BuiltInCategory.OST_StructuralFraming];
		familyHash.Add(cat.Id);

		//Structural Stiffeners
		cat = categories[BuiltInCategory.OST_StructuralStiffener];
		familyHash.Add(cat.Id);

		//Telephone Devices
		cat = categories[BuiltInCategory.OST_TelephoneDevices];
		familyHash.Add(cat.Id);

		//Windows
		cat = categories[BuiltInCategory.OST_Windows];
		familyHash.Add(cat.Id);
	}

	#endregion

	private void assemblyListView_SelectedIndexChanged (object sender, EventArgs e) { }

	/// <summary>
	/// Builds a size label from the type's width and height, stripped of zero-only decimals, joined by the
	/// separator and unit text parsed from its name. Example: name "1200 x 800 mm" with width
	/// "1200,0" and height "800,0" gives first " ", separator "x", second " mm", and the result
	/// "1200 x 800 mm".
	/// </summary>
	private string FormatDefaultName (FamilySymbol elementFs)
	{
		string first = string.Empty, second = string.Empty, separatorX = string.Empty;

		double doubleWd = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FURNITURE_WIDTH).AsDouble();
		double doubleHd = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FURNITURE_HEIGHT).AsDouble();

		string wd = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FURNITURE_WIDTH).AsValueString();
		string hd = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.FURNITURE_HEIGHT).AsValueString();

		// Decimals are cut only when both strings contain the same separator.
		getWithoutEmptyDecimals(doubleWd, doubleHd, ref wd, ref hd);
		findUnitNameAddin(elementFs.Name, ref first, ref second, ref separatorX);

		string finalName = string.Empty;
		// When the name does not match the pattern the parts stay unset, "x" is used and the label
		// is width, "x", height, e.g. "1200x800".
		if (separatorX == "")
			separatorX = "x";

		// Spaces in first are removed; text made only of spaces becomes one space, which is then
		// placed on both sides of the separator. Text like "mm " becomes "mm" and goes only before
		// it, so a name "1200mm x 800mm" gives "1200mmx800mm".
		if (first.Length > 0)
		{
			first = first.Replace(" ", "");
			if (first == "")
				first = " ";
		}

		if (first == " ")
			finalName = wd + first + separatorX + first + hd + second;
		else
			finalName = wd + first + separatorX + hd + second;

		return finalName;
	}

	/// <summary>
	/// Parses a type name shaped as number, text, x or X, number, text into the text before the
	/// separator, the separator and the trailing text. The greedy middle part runs to the last x or
	/// X followed by digits. When several matches occur the last one wins; with no match the ref
	/// values are left unchanged.
	/// </summary>
	public static void findUnitNameAddin (string input, ref string first, ref string second, ref string separatorX)
	{
		Regex myRegex = new Regex("(\\d+)(?<first>(.*)(\\s*))((?<separator>[xX]))(\\s*)(\\d+)(?<second>(.*)(\\s*)(\\w*))");

		MatchCollection myCollection = myRegex.Matches(input);
		foreach (Match myMatch in myCollection)
		{
			first = myMatch.Groups["first"].Value;
			second = myMatch.Groups["second"].Value;
			separatorX = myMatch.Groups["separator"].Value;
		}
	}

	/// <summary>
	/// Cuts each size string at its last comma, or, when not both have a comma, at its last period,
	/// dropping the decimal part and anything after it when its digits are all zeros. Example:
	/// "1200.5" and "800.0" become "1200.5" and "800", "1200,0 mm" loses " mm" too, while "1200,0"
	/// paired with "800" stays unchanged.
	/// </summary>
	public void getWithoutEmptyDecimals (double number1, double number2, ref string stringNumber1, ref string stringNumber2)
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

		if (commaIndex1 != -1 && commaIndex2 != -1) {
			if (stringNumber1.HasOnlyZeroDigitsAfter(commaIndex1))
				stringNumber1 = stringNumber1.Substring(0, commaIndex1);
			if (stringNumber2.HasOnlyZeroDigitsAfter(commaIndex2))
				stringNumber2 = stringNumber2.Substring(0, commaIndex2);
		}
		else if (dotIndex1 != -1 && dotIndex2 != -1) {
			if (stringNumber1.HasOnlyZeroDigitsAfter(dotIndex1))
				stringNumber1 = stringNumber1.Substring(0, dotIndex1);
			if (stringNumber2.HasOnlyZeroDigitsAfter(dotIndex2))
				stringNumber2 = stringNumber2.Substring(0, dotIndex2);
		}
	}

	/// <summary>
	/// Returns "WxH" for an instance or a type, using the instance's own values unless they read as
	/// zero, in which case its type's are used. Example: an instance whose width text is "0,0" and
	/// whose type shows "900,0" and "2100,0" yields "900x2100".
	/// </summary>
	public string getWxH (Element windowElement)
	{
		FamilySymbol fs = null;
		if (windowElement is FamilySymbol) fs = (FamilySymbol)windowElement;
		if (windowElement is FamilyInstance) fs = ((FamilyInstance)windowElement).Symbol;

		double doubleW = (double)windowElement.GetParameterValue(BuiltInParameter.FURNITURE_WIDTH),
			doubleH = (double)windowElement.GetParameterValue(BuiltInParameter.FURNITURE_HEIGHT);

		double doubleWfs = (double)fs.GetParameterValue(BuiltInParameter.FURNITURE_WIDTH),
			doubleHfs = (double)fs.GetParameterValue(BuiltInParameter.FURNITURE_HEIGHT),

			wd, hd;

		if (doubleW == 0 && doubleH == 0)
		{
			wd = doubleWfs;
			hd = doubleHfs;
		}
		else
		{
			wd = doubleW;
			hd = doubleH;
		}

		string widthWindows = ParameterUtilsAc.GetParameter(windowElement, BuiltInParameter.FURNITURE_WIDTH).AsValueString();
		string heightWindows = ParameterUtilsAc.GetParameter(windowElement, BuiltInParameter.FURNITURE_HEIGHT).AsValueString();

		//Type
		string widthWindows2 = ParameterUtilsAc.GetParameter(fs, BuiltInParameter.FURNITURE_WIDTH).AsValueString();
		string heightWindows2 = ParameterUtilsAc.GetParameter(fs, BuiltInParameter.FURNITURE_HEIGHT).AsValueString();

		string wV, hV;

		// Only the exact texts "0.0" and "0,0" select the type's strings; for a type both sources
		// are the same element.
		if (widthWindows == "0.0" || widthWindows == "0,0")
		{
			wV = widthWindows2;
			hV = heightWindows2;
		}
		else
		{
			wV = widthWindows;
			hV = heightWindows;
		}

		getWithoutEmptyDecimals(wd, hd, ref wV, ref hV);

		return wV + "x" + hV;
	}

	private void ListViewImages_ItemDrag (object sender, ItemDragEventArgs e)
	{
		if (this.DragDropEvent != null)
			this.DragDropEvent.Invoke(sender, (EventArgs)e);
	}

	/// <summary>
	/// Default true: the hash-based Init overloads then re-apply the Revit selection after building
	/// the tree.
	/// </summary>
	bool _reselectLeavesForWindowsCase = true;

	public void SetReselectLeavesForWindowsCase (bool value)
	{
		_reselectLeavesForWindowsCase = value;

	}

	#region Designer

	private System.ComponentModel.IContainer components;
	internal System.Windows.Forms.SplitContainer splitContainer1;
	private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
	private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
	internal System.Windows.Forms.ListView ListViewImages;
	private System.Windows.Forms.ImageList ImageListImagesLarge;
	private System.Windows.Forms.ListView assemblyListView;
	private System.Windows.Forms.ImageList imageListAssemblies;
	public System.Windows.Forms.TreeView familyTree;

	/// <summary>
	/// components owns the two ImageLists created with it, so disposing it releases them.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent ()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MCategoryBrowserControl1));
		this.splitContainer1 = new System.Windows.Forms.SplitContainer();
		this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
		this.familyTree = new System.Windows.Forms.TreeView();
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
		this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
		// Panel1 is fixed, so resizing the control changes only the image pane's width.
		this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
		this.splitContainer1.Location = new System.Drawing.Point(0, 0);
		this.splitContainer1.Name = "splitContainer1";
		this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel2);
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
		this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
		this.tableLayoutPanel2.Name = "tableLayoutPanel2";
		this.tableLayoutPanel2.RowCount = 1;
		this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
		this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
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
		// The second row starts at an absolute 0 height, hiding assemblyListView until
		// AssemblyWindowVisible resizes the rows.
		this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
		this.tableLayoutPanel3.Size = new System.Drawing.Size(136, 447);
		this.tableLayoutPanel3.TabIndex = 0;
		// 
		// ListViewImages
		// 
		this.ListViewImages.Dock = System.Windows.Forms.DockStyle.Fill;
		// Keeps the selected item highlighted when the list loses focus.
		this.ListViewImages.HideSelection = false;
		this.ListViewImages.LargeImageList = this.ImageListImagesLarge;
		this.ListViewImages.Location = new System.Drawing.Point(3, 3);
		// Single selection keeps selectedElementId to one element.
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
		// Not docked and of zero size until AssemblyWindowVisible docks it to fill its row.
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
		// Assembly previews are shown at 128 by 128 pixels, the size at which they are requested,
		// with 8-bit colour.
		this.imageListAssemblies.ImageSize = new System.Drawing.Size(128, 128);
		this.imageListAssemblies.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// MCategoryBrowserControl1
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.splitContainer1);
		this.Name = "MCategoryBrowserControl1";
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
