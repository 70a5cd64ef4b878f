using System.ComponentModel;
using System.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Form = System.Windows.Forms.Form;
using Document = Autodesk.Revit.DB.Document;
using System.Text.RegularExpressions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
	/// <summary>
	/// The tree uses three levels: level 0 holds categories, level 1 holds families (or types, in
	/// the filtered element type layout) and level 2 holds types. Every node's Tag is a
	/// TreeNodeTagInfo, and familyTree_AfterSelect picks how to fill the list view from the node's
	/// level.
	/// </summary>
	public class MElementTypeBrowserControl1 : UserControl
	{
		/// <summary>
		/// Static, so a single value is shared by every instance of this control in the process.
		/// </summary>
		public static SearchRequestManager _searchRequest;
		private UIApplication _uiApp;

		/// <summary>
		/// Raised from ListViewImages_ItemDrag with the list view as sender and the
		/// ItemDragEventArgs, so subscribers get the dragged ListViewItem in e.Item and must start
		/// the drag themselves.
		/// </summary>
		public event EventHandler DragDropEvent;

		/// <summary>
		/// Every element lookup reads from this document. Init sets it, and
		/// CheckIfDocumentIsNotNull sets it to null when it can't be used, which makes the list
		/// fillers clear the control.
		/// </summary>
		private Document _document;
		/// <summary>
		/// Set of category ids that drives the multi-category tree builders.
		/// SetFilteredElementTypes rebuilds the tree only when this is not null.
		/// </summary>
		private HashSet<ElementId> familyHash;
		/// <summary>
		/// Holds the Tag of the single selected list view item, or null when no item is selected.
		/// </summary>
		private ElementId selectedElementId;

		private List<int> _curtainWallIds;

		private Form _BIDForm;
		private EventHandler _handler;
		private bool onlyOneFamily;
		private bool onlySkylight;
		private bool showAllFamilySymbols;
		/// <summary>
		/// The category used when removeFamilyFormDataTable rebuilds the tree after rows are
		/// deleted.
		/// </summary>
		private ElementId _catId;

		/// <summary>
		/// One row per element type, with the columns defined in InitDataTable. Every Init call
		/// replaces it with a new, empty table before filling it.
		/// </summary>
		private DataTable _dataTable;
		private IContainer components;
		internal SplitContainer splitContainer1;
		private TableLayoutPanel tableLayoutPanel2;
		public TreeView familyTree;
		private TableLayoutPanel tableLayoutPanel3;
		internal ListView ListViewImages;
		private ImageList ImageListImagesLarge;
		/// <summary>
		/// Rows for the assembly types shown in assemblyListView. Same columns as _dataTable, minus
		/// InstanceID.
		/// </summary>
		private DataTable _dataTableAssemblies;
		private ListView assemblyListView;
		/// <summary>
		/// Set only by the assembly Init. While true, list labels get a width x height suffix and a
		/// second line naming the assembly family and its size.
		/// </summary>
		private bool assemblys;
		private ImageList imageListAssemblies;

		/// <summary>
		/// The designer gives row 1 of tableLayoutPanel3 an absolute height of 0, which hides
		/// assemblyListView. This swaps in a fixed 210 pixel row for the image list and lets the
		/// assembly list take the remaining 100 percent of the height.
		/// </summary>
		public void AssemblyWindowVisible()
		{
			assemblyListView.Dock = DockStyle.Fill;
			var row0Style = new RowStyle(SizeType.Absolute, 210.0f);
			var row1Style = new RowStyle(SizeType.Percent, 100.0f);
			// Reading the old styles before replacing them has no effect on the new layout.
			var r0 = tableLayoutPanel3.RowStyles[0];
			var r1 = tableLayoutPanel3.RowStyles[1];
			tableLayoutPanel3.RowStyles[0] = row0Style;
			tableLayoutPanel3.RowStyles[1] = row1Style;
			Refresh();
		}

		/// <summary>
		/// Exposes the same table that the fill methods write through both this property and
		/// _dataTable, so assigning a new table changes where later rows go.
		/// </summary>
		public DataTable DataTable
		{
			get => _dataTable;
			set => _dataTable = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether show all family symbols.
		/// </summary>
		///
		/// <value>
		/// True if show all family symbols, false if not.
		/// </value>
		public bool ShowAllFamilySymbols
		{
			get => showAllFamilySymbols;
			set
			{
				showAllFamilySymbols = value;
				// Clearing the list first makes sure no stale items stay visible if the node can't
				// be selected again.
				ListViewImages.Clear();
				var selectedNode = familyTree.SelectedNode;
				// Assigning the node that is already selected does not raise AfterSelect, so the
				// selection goes through null first to force the list view to be rebuilt. When
				// nothing was selected, the list simply stays empty.
				familyTree.SelectedNode = null;
				familyTree.SelectedNode = selectedNode;
				ListViewImages.Refresh();
			}
		}

		/// <summary>
		/// While true, the one-argument addTypeImagesToListView adds only the type whose Name
		/// equals oneElementName, and skips every other type of the family.
		/// </summary>
		private bool onlyOne = true;
		private string oneElementName = "";
		/// <summary>
		/// True means list items carry the type id taken from the tree tag. FamilyInstanceTag sets
		/// it to false, and the item Tag then comes from the fetched element.
		/// </summary>
		private bool fsTag = true;
		/// <summary>
		/// When true, window and door type nodes get the preview of the type referenced by the
		/// assembly parameter instead of their own preview. The assembly Init forces it to true.
		/// </summary>
		private bool changeImage = true;
		/// <summary>
		/// Read by the two family-set Init overloads to decide whether to reselect tree nodes from
		/// the current Revit selection.
		/// </summary>
		private bool _reselectLeavesForWindowsCase = true;

		/// <summary>
		/// Only builds the child controls. _document and the tables stay null until an Init
		/// overload runs, so none of the fill methods can be used before that.
		/// </summary>
		public MElementTypeBrowserControl1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Single-category setup: fills the table with every FamilySymbol of categoryId, builds one
		/// category root with family and type children, then selects the type node that matches a
		/// selected instance. When initialSelectedElements is null, the list is taken from the
		/// current Revit selection, keeping only FamilyInstance elements.
		/// </summary>
		public void Init(UIApplication uiApp, ElementId categoryId, List<Element> initialSelectedElements = null)
		{
			InitDataTable();

			HashSet<long> intialElementsTypeId = null;
			try
			{
				// The selection is read before uiApp is checked, so a null uiApp throws inside the
				// try. The empty catch then leaves initialSelectedElements as it was.
				var selectedElements = SelectionUtils.GetSelectionElements(uiApp.ActiveUIDocument);
				if ((initialSelectedElements == null)
					&& (uiApp != null)
					&& (uiApp != null)
					&& (uiApp.ActiveUIDocument != null)
					&& (!CollectionUtils.IsNullOrEmptyIList(selectedElements)))
				{
					initialSelectedElements = new List<Element>();
					foreach (var el in selectedElements)
					{
						if ((el != null) && (el is FamilyInstance))
						{
							initialSelectedElements.Add(el);
						}
					}
				}
			}
			catch
			{
			}

			if ((initialSelectedElements != null) && (initialSelectedElements.Count > 0))
			{
				// Type ids are stored as long values from IntOrLong so they can be matched against
				// TreeNodeTagInfo.TypeId in SetExpandedNode. A failure on one instance skips only
				// that instance.
				intialElementsTypeId = new HashSet<long>();
				foreach (var el in initialSelectedElements)
				{
					if (el is FamilyInstance)
					{
						try
						{
							var symbol = ((FamilyInstance)el).Symbol;
							if (symbol != null)
							{
								if (symbol.Id != null)
								{
									if (!intialElementsTypeId.Contains(symbol.Id.IntOrLong()))
									{
										intialElementsTypeId.Add((symbol.Id).IntOrLong());
									}
								}
							}
						}
						catch
						{ }
					}
				}
			}

			// _document must be set before FillDataTable, which collects from it. fillTreeView
			// must run after FillDataTable because it groups the table rows.
			_catId = categoryId;
			_uiApp = uiApp;
			_document = uiApp.ActiveUIDocument.Document;
			FillDataTable(categoryId);
			fillTreeView(categoryId);

			// Reset so that SetExpandedNode selects only the first matching node it meets.
			_nodeSelected = false;
			// Falls back to the first root when there is no initial element or none of them gave a
			// type id. Otherwise every matching type node is expanded, and the first root is
			// selected only if no match was selected.
			if ((initialSelectedElements == null) || ((initialSelectedElements != null) && (initialSelectedElements.Count == 0)) || ((intialElementsTypeId == null) || ((intialElementsTypeId != null) && (intialElementsTypeId.Count == 0))))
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
					if (!_nodeSelected)
					{
						SelectFirstNode();
					}
				}
			}
		}

		/// <summary>
		/// Selecting the first root raises AfterSelect, which for a level 0 node fills the list
		/// with the types under it. Does nothing on an empty tree.
		/// </summary>
		private void SelectFirstNode()
		{
			if (familyTree.Nodes.Count > 0)
			{
				familyTree.SelectedNode = familyTree.Nodes[0];
				familyTree.SelectedNode.Expand();
			}
		}

		/// <summary>
		/// Depth-first walk. A node whose tag TypeId is in the set is expanded, becomes the
		/// selection if it is the first match, and has all its ancestors expanded so it is visible.
		/// For example, a selection of instances of types A and B expands both type nodes and their
		/// parents, but only the one met first in tree order is selected.
		/// </summary>
		private void SetExpandedNode(TreeNode node, HashSet<long> intialElementsTypeId)
		{
			if (node != null)
			{
				if (node.Tag != null)
				{
					try
					{
						var tag = node.Tag as TreeNodeTagInfo;
						// Nodes whose Tag is not a TreeNodeTagInfo, or whose TypeId is null, are
						// passed over, but their children are still visited below.
						if ((tag != null) && (tag.TypeId != null) && intialElementsTypeId.Contains(tag.TypeId.IntOrLong()))
						{
							node.Expand();
							if (!_nodeSelected)
							{
								familyTree.SelectedNode = node;
								_nodeSelected = true;
							}                          
                            // Climbs to the root, expanding each ancestor, so a match deep in the
                            // tree becomes visible.
                            if (node.Parent != null)
							{
								var loop = true;
								var parent = node.Parent;
								while (loop)
								{
									parent.Expand();
									parent = parent.Parent;
									if (parent == null)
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

				// The walk goes on after a match, so every matching node in the tree is expanded,
				// not just the selected one.
				foreach (TreeNode childNode in node.Nodes)
				{
					SetExpandedNode(childNode, intialElementsTypeId);
				}
			}
		}


		/// <summary>
		/// Assembly setup: builds the assembly list from window families that match the assembly
		/// name, adds one row for each given instance id, and builds the single-category tree. It
		/// does no reselection from the Revit selection; fillTreeView ends by selecting the first
		/// root.
		/// </summary>
		public void Init(UIApplication uiApp, ElementId categoryId, List<int> selectedElementsIds, bool showAssembies)
		{
			// Both flags are set before filling because fillTreeView reads changeImage, and the
			// list fillers read assemblys when AfterSelect fires.
			changeImage = true;
			assemblys = true;
			InitDataTable();

			_catId = categoryId;
			_uiApp = uiApp;
			_document = uiApp.ActiveUIDocument.Document;
			// InitDataTable must run first, because both fill calls write into the tables it
			// creates.
			FillDataTableAssembliesForReplace(categoryId);
			FillDataTableAssemblies(categoryId, selectedElementsIds);
			fillTreeView(categoryId);
		}

		/// <summary>
		/// Multi-category setup for the active document: FillDataTable(HashSet) builds the tree and
		/// the table rows in one pass for each category id in familiesHash. Tree nodes are
		/// reselected from the Revit selection only while _reselectLeavesForWindowsCase is true.
		/// </summary>
		public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash)
		{
			InitDataTable();
			familyHash = familiesHash;
			_uiApp = uiApp;
			_document = uiApp.ActiveUIDocument.Document;
			FillDataTable(familiesHash);
			if (_reselectLeavesForWindowsCase)
			{
				ReselectLeavesForWindowsCase();
			}
		}

		/// <summary>
		/// Same as the overload above, but all lookups go to the given document instead of the
		/// active one.
		/// </summary>
		public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash, Autodesk.Revit.DB.Document document)
		{
			InitDataTable();
			familyHash = familiesHash;
			_uiApp = uiApp;
			_document = document;
			FillDataTable(familiesHash);
			if (_reselectLeavesForWindowsCase)
			{
				ReselectLeavesForWindowsCase();
			}
		}

		/// <summary>
		/// Builds a tree of the given element types grouped under the categories in categoryHash,
		/// then sorts the nodes with TreeView.Sort. With no TreeViewNodeSorter set, that sort is
		/// alphabetical by node text.
		/// </summary>
		public void Init(UIApplication uiApp, Document doc, HashSet<ElementId> categoryHash, HashSet<ElementId> filteredElementTypes, bool filteredFamilies)
		{
			_uiApp = uiApp;
			_document = doc;
			familyHash = categoryHash;
			SetFilteredElementTypes(filteredElementTypes);
			familyTree.Sort();
		}

		/// <summary>
		/// The same set serves both as familyHash and as the type id list passed on. _document is
		/// not assigned here, so it keeps the value from an earlier Init.
		/// </summary>
		public void Init(UIApplication uiApp, HashSet<ElementId> familiesHash, bool filteredFamilies)
		{
			_uiApp = uiApp;
			familyHash = familiesHash;
			SetFilteredElementTypes(familiesHash);
			ReselectLeavesForWindowsCase();
		}

		/// <summary>
		/// Replaces both tables, then adds a row for each id that resolves to an ElementType. The
		/// tree is cleared and rebuilt only when familyHash is set; otherwise the old tree stays
		/// while the table changes.
		/// </summary>
		public void SetFilteredElementTypes(HashSet<ElementId> filteredElementTypes)
		{
			InitDataTable();
			FillDataTableFromElementTypesIdList(filteredElementTypes);

			if (familyHash != null)
			{
				familyTree.Nodes.Clear();
				fillTreeViewFilteredElementTypes(filteredElementTypes);
			}
		}


		/// <summary>
		/// For each category id in familyHash, scans every filtered type and gathers those of that
		/// category under one root node, created when the first match is found. Categories without
		/// a match get no node. Here types hang directly under the category, so they sit at level 1
		/// and AfterSelect shows each one through addTypeImagesToListView.
		/// </summary>
		private void fillTreeViewFilteredElementTypes(HashSet<ElementId> filteredElementTypes)
		{
		
			try
			{
				var familyElement = filteredElementTypes.Select(e => new
				{
					e,
					fs = CollectorUtils.GetElement(_document, e) as ElementType
				}).Where(a => a.fs != null)
				  .GroupBy(a => a.fs.Category.Name, a => a.fs)
				  .OrderBy(g => g.Key);

                var previewImage = filteredElementTypes.Select(e => new
                {
                    e,
                    fs = CollectorUtils.GetElement(_document, e) as ElementType
                }).Where(a => a.fs != null)
                  .GroupBy(a => a.fs.Category.Name, a => a.fs)
                  .Select(
                    g => new
                    {
                        Key = g.Key,
                        SubGroups = g.GroupBy(c => c.Name).Select(g2 => g2)
                    });

                // The break below runs only when done is true.
                bool done = false;
				foreach (var ft in familyHash)
				{
					TreeNode categoryNode = null;
					foreach (var filteredElementType in filteredElementTypes)
					{
						var el = CollectorUtils.GetElement(_document, filteredElementType);
						if (el is ElementType)
						{
							var familyType = el as ElementType;
							if (familyType.Category.Id == ft)
							{
								if (categoryNode == null)
								{
									categoryNode = new TreeNode(familyType.Category.Name);
									categoryNode.Tag = new TreeNodeTagInfo(ft, null, null);
								}

                                var typenode = new TreeNode(familyType.Name);
                                // The preview is requested at 128x128 and may be null.
                                // addCategoryImagesToListView and addTypeImagesToListView replace
                                // a null preview with a blank bitmap when it is displayed.
                                typenode.Tag = new TreeNodeTagInfo(ft, familyType.Id, familyType.GetPreviewImage(new Size(128, 128)));
                                categoryNode.Nodes.Add(typenode);
                            }
						}
                    }

                    if (done)
                    {
                        break;
                    }
                    if (categoryNode != null)
                    {
                        familyTree.Nodes.Add(categoryNode);
                    }
                }

                // Going through null forces AfterSelect even when the first root was already
                // selected, so the image list matches the new tree.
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
			{ }
		}

		//this method fill the table with the filtered elementTypes
		private void FillDataTableFromElementTypesIdList(HashSet<ElementId> filteredElementTypes)
		{
			foreach (var filteredElementType in filteredElementTypes)
			{
				var el = CollectorUtils.GetElement(_document, filteredElementType);
				if (el is ElementType)
				{
					var familyType = el as ElementType;
					try
					{
						var myRow = DataTable.NewRow();
						myRow["CategoryID"] = familyType.Category.Id;
						myRow["CategoryName"] = familyType.Category.Name;
						myRow["TypeID"] = familyType.Id;
						myRow["TypeName"] = familyType.Name;
						_dataTable.Rows.Add(myRow);
					}
					catch
					{ }
				}
			}
		}

		//this method fill the table with the filtered family
		private void FillDataTableFromFamilyIdList(HashSet<ElementId> filteredFamilies)
		{
			// Accepts a mix of family and type ids: a Family adds one row per type that Symbols()
			// returns, a FamilySymbol adds one row, and any other element is ignored.
			foreach (var filteredFamily in filteredFamilies)
			{
				var el = CollectorUtils.GetElement(_document, filteredFamily);
				if (el is Family)
				{
					foreach (var fs in (el as Family).Symbols())
					{
						var myRow = DataTable.NewRow();
						myRow["CategoryID"] = fs.Category.Id;
						myRow["CategoryName"] = fs.Category.Name;
						myRow["FamilyID"] = fs.Family.Id;
						myRow["FamilyName"] = fs.Family.Name;
						myRow["TypeID"] = fs.Id;
						myRow["TypeName"] = fs.Name;
						_dataTable.Rows.Add(myRow);
					}
				}
				else
				if (el is Autodesk.Revit.DB.FamilySymbol)
				{
					var fs = el as FamilySymbol;
					var myRow = DataTable.NewRow();
					myRow["CategoryID"] = fs.Category.Id;
					myRow["CategoryName"] = fs.Category.Name;
					myRow["FamilyID"] = fs.Family.Id;
					myRow["FamilyName"] = fs.Family.Name;
					myRow["TypeID"] = fs.Id;
					myRow["TypeName"] = fs.Name;
					_dataTable.Rows.Add(myRow);
				}
			}
		}

		/// <summary>
		/// Affects only trees built after the call, because changeImage is read while nodes are
		/// created.
		/// </summary>
		public void changeTypeImagesWithAssemblies(bool value)
		{
			changeImage = value;
		}

		/// <summary>
		/// Groups the table rows by FamilyName in ascending order and builds one root for catId,
		/// with a family node per group and its type nodes below. For example, rows for family A
		/// with types 1 and 2 and for family B with type 3 give root → A(1, 2), B(3). The root's
		/// text is the category name of the first type read, so an empty table leaves a root with
		/// no text and no children.
		/// </summary>
		private void fillTreeView(ElementId catId)
		{
			var result =
				_dataTable.AsEnumerable().Select(myRow => new
				{
					myRow,
					fs = myRow
				}).GroupBy(a => a.myRow.Field<string>("FamilyName"), a => a.fs).OrderBy(g => g.Key);

			familyTree.Nodes.Clear();
			var needSetText = false;

			var categoryNode = new TreeNode();
			categoryNode.Tag = new TreeNodeTagInfo(catId, null, null);

			foreach (var grp in result)
			{
				var familyTypes = new TreeNode(grp.Key.ToString());
				FamilySymbol familySymbol = null;
				foreach (DataRow row in grp)
				{
					var typenode = new TreeNode(row["TypeName"].ToString());
					// row["TypeId"] finds the TypeID column because DataTable column lookup falls
					// back to a case-insensitive match when there is no exact one.
					var typeId = (ElementId)row["TypeId"];
					var fs = CollectorUtils.GetElement(_document, typeId);

					if (!needSetText)
					{
						categoryNode.Text = fs.Category.Name;
						needSetText = true;
					}

					familySymbol = (FamilySymbol)fs;

					TreeNodeTagInfo nodeTag = null;
					// For windows and doors, the type is first asked for an assembly id. If it has
					// none, the instance stored in the row is tried. Rows without an instance hold
					// DBNull; casting it throws, the catch swallows it and assemblyId stays null.
					if (changeImage)
					{
						ElementId assemblyId = null;
						if (catId.IntOrLong() == (long)BuiltInCategory.OST_Windows)
						{
							assemblyId = GetAssemblyId(fs);
						}
						else if (catId.IntOrLong() == (long)BuiltInCategory.OST_Doors)
						{
							assemblyId = GetAssemblyId(fs);
						}

						if (assemblyId == null)
						{
							try
							{
								var instanceId = ((ElementId)row["InstanceId"]);
								if (instanceId != null)
								{
									var element = CollectorUtils.GetElement(_document, instanceId);
									assemblyId = GetAssemblyId(element);
								}
							}
							catch (Exception)
							{ }
						}

						if (assemblyId != null)
						{
							// The assembly id must resolve to a FamilySymbol, because its preview
							// replaces the type's own preview on the node.
							var elementf = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
							nodeTag = new TreeNodeTagInfo(catId, (ElementId)row["TypeId"], elementf.GetPreviewImage(new Size(128, 128)));
						}
						else
						{
							nodeTag = new TreeNodeTagInfo(catId, (ElementId)row["TypeId"], familySymbol.GetPreviewImage(new Size(128, 128)));
						}
					}
					else
					{
						nodeTag = new TreeNodeTagInfo(catId, (ElementId)row["TypeId"], familySymbol.GetPreviewImage(new Size(128, 128)));
					}
					typenode.Tag = nodeTag;
					familyTypes.Nodes.Add(typenode);
				}

				// The family node's tag carries the family id, taken from the last type in the
				// group, in the same position where type nodes carry a type id.
				familyTypes.Tag = new TreeNodeTagInfo(catId, familySymbol.Family.Id, null);

				categoryNode.Nodes.Add(familyTypes);
			}
			familyTree.Nodes.Add(categoryNode);

			// Going through null forces AfterSelect, so the list view shows the types under the
			// new root.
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

		/// <summary>
		/// Reads the assembly parameter as an ElementId from an instance and from its type. Returns
		/// whichever is set, or the common value when both are set and equal, and null when neither
		/// is set or they differ. For example, instance 123 with type unset gives 123, and instance
		/// 123 with type 456 gives null. For a FamilySymbol both reads hit the same element, so its
		/// own value is returned. Any other element gives null.
		/// </summary>
		public ElementId GetAssemblyId(Element window)
		{
			ElementId ms1 = null;
			ElementId ms = null;
			if (window is FamilyInstance)
			{
				var window1 = window as FamilyInstance;
				ms = (ElementId)ParameterUtilsAc.GetParameterValue(window1, LanmeNo.Revit.Extentions.Forms.WindowsAssemblyName.AssemblyParameterName);
				ms1 = (ElementId)ParameterUtilsAc.GetParameterValue(window1.Symbol, LanmeNo.Revit.Extentions.Forms.WindowsAssemblyName.AssemblyParameterName);
			}
			else if (window is FamilySymbol)
			{
				ms = (ElementId)ParameterUtilsAc.GetParameterValue(((window as FamilySymbol)), WindowsAssemblyName.AssemblyParameterName);
				ms1 = (ElementId)ParameterUtilsAc.GetParameterValue(window as FamilySymbol, WindowsAssemblyName.AssemblyParameterName);
			}

			if ((ms1 != null) && ms == null)
			{
				return ms1;
			}
			else if ((ms1 == null) && ms != null)
			{
				return ms;
			}
			else if ((ms1 != null) && (ms != null) && (ms1 == ms))
			{
				return ms;
			}
			return null;
		}

		/// <summary>
		/// Builds one root per category id in familyHash from a mix of family and type ids. A
		/// Family whose FamilyCategory matches gets a family node holding all its types. The first
		/// FamilySymbol met switches to building trees for all type ids, grouped by category and
		/// family name, adds them, and stops both loops through done.
		/// </summary>
		private void fillTreeViewFiltered(HashSet<ElementId> filteredFamilies)
		{
			try
			{
				var familyElement = filteredFamilies.Select(e => new
				{
					e,
					fs = CollectorUtils.GetElement(_document, e) as FamilySymbol
				}).Where(a => a.fs != null)
				  .GroupBy(a => a.fs.Category.Name, a => a.fs)
				  .OrderBy(g => g.Key);

                // Groups the type ids by category name and then by family name. The query is
                // deferred, so every enumeration runs GetElement again for each id.
                var typeElement = filteredFamilies.Select(e => new
                {
                    e,
                    fs = CollectorUtils.GetElement(_document, e) as FamilySymbol
                }).Where(a => a.fs != null)
                  .GroupBy(a => a.fs.Category.Name, a => a.fs)
                  .Select(
                    g => new
                    {
                        Key = g.Key,
                        SubGroups = g.GroupBy(c => c.Family.Name).Select(g2 => g2)
                    });

                bool done = false;
				foreach (var item in familyHash)
				{
					TreeNode categoryNode = null;
					foreach (var filteredFamily in filteredFamilies)
					{
						Element el = CollectorUtils.GetElement(_document, filteredFamily);
						if (el is Family)
						{
							Family family = el as Family;
							if (family.FamilyCategory.Id == item)
							{
								if (categoryNode == null)
								{
									categoryNode = new TreeNode(family.FamilyCategory.Name);
									categoryNode.Tag = new TreeNodeTagInfo(item, null, null);
								}
								var typeNames = new TreeNode(family.Name);

								foreach (FamilySymbol type in family.Symbols())
								{
									var typenode = new TreeNode(type.Name);

									TreeNodeTagInfo nodeTag;
									if (changeImage)
									{
										ElementId assemblyId = null;
										if (item.IntOrLong() == (long)BuiltInCategory.OST_Windows)
										{
											assemblyId = GetAssemblyId(type);
										}
										else if (item.IntOrLong() == (long)BuiltInCategory.OST_Doors)
										{
											assemblyId = GetAssemblyId(type);
										}

										if (assemblyId != null)
										{
											var fs = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
											nodeTag = new TreeNodeTagInfo(item, type.Id, fs.GetPreviewImage(new Size(128, 128)));
										}
										else
										{
											nodeTag = new TreeNodeTagInfo(item, type.Id, type.GetPreviewImage(new Size(128, 128)));
										}
									}
									else
									{
										nodeTag = new TreeNodeTagInfo(item, type.Id, type.GetPreviewImage(new Size(128, 128)));
									}
									typenode.Tag = nodeTag;
									typeNames.Nodes.Add(typenode);
								}
								typeNames.Tag = new TreeNodeTagInfo(item, family.Id, null);
								categoryNode.Nodes.Add(typeNames);
							}
						}
						else
						if (el is FamilySymbol)
						{
							// Each category group from typeElement becomes its own root with
							// family-name nodes below. Empty family or category nodes are not
							// added.
							foreach (var type in typeElement)
							{
								categoryNode = null;
								foreach (var familyNameGroup in type.SubGroups)
								{

									TreeNode typeNames = null;
									FamilySymbol familyType = null;
									foreach (var family in familyNameGroup)
									{
										if (categoryNode == null)
										{
											categoryNode = new TreeNode(family.Category.Name);
											categoryNode.Tag = new TreeNodeTagInfo(family.Category.Id, null, null);
										}
										if (typeNames == null)
										{
											typeNames = new TreeNode(familyNameGroup.Key.ToString());
										}
										var typenode = new TreeNode(family.Name);
										familyType = family;
										TreeNodeTagInfo nodeTag;
										if (changeImage)
										{
											ElementId assemblyId = null;
											if (familyType.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows)
											{
												assemblyId = GetAssemblyId(family);
											}
											else if (familyType.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
											{
												assemblyId = GetAssemblyId(family);
											}

											if (assemblyId != null)
											{
												var fs = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
												nodeTag = new TreeNodeTagInfo(item, family.Id, fs.GetPreviewImage(new Size(128, 128)));
											}
											else
											{
												nodeTag = new TreeNodeTagInfo(family.Category.Id, family.Id, family.GetPreviewImage(new Size(128, 128)));
											}
										}
										else
										{
											nodeTag = new TreeNodeTagInfo(family.Category.Id, family.Id, family.GetPreviewImage(new Size(128, 128)));
										}
										typenode.Tag = nodeTag;
										typeNames.Nodes.Add(typenode);
										typeNames.Tag = new TreeNodeTagInfo(family.Category.Id, familyType.Family.Id, null);
									}
									if (typeNames != null && typeNames.Nodes.Count > 0)
									{
										categoryNode.Nodes.Add(typeNames);
									}
								}
								if (categoryNode != null && categoryNode.Nodes.Count > 0)
								{
									familyTree.Nodes.Add(categoryNode);
								}
							}
							// Setting done makes the outer familyHash loop stop too, so the roots
							// above are the only ones added for type ids.
							done = true;
							break;
						}

					}

					if (done)
					{
						break;
					}
					if (categoryNode != null)
					{
						familyTree.Nodes.Add(categoryNode);
					}
				}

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
			{ }
		}

		/// <summary>
		/// Appends one root per category in familyHash with its FamilySymbols grouped by family
		/// name in ascending order. It neither clears the existing nodes nor selects one, and
		/// categories with no element types are skipped. The root's text comes from the first
		/// collected element, even when that element is not a FamilySymbol.
		/// </summary>
		private void fillTreeView()
		{
			foreach (var item in familyHash)
			{
				IList<Element> collector = new FilteredElementCollector(_document).OfCategoryId(item).WhereElementIsElementType().ToElements();

				if (collector.Count != 0)
				{
					var result = collector.Select(e => new
					{
						e,
						r1 = e as FamilySymbol
					}).Where(a => a.r1 != null).Select(
						 a => a.r1)
					  .GroupBy(g => g.Family.Name)
					  .OrderBy(g => g.Key);

					var categoryNode = new TreeNode(collector[0].Category.Name);
					categoryNode.Tag = new TreeNodeTagInfo(item, null, null);

					foreach (var grp in result)
					{
						var familyTypes = new TreeNode(grp.Key.ToString());
						FamilySymbol familySymbol = null;
						foreach (FamilySymbol type in grp)
						{
							var typenode = new TreeNode(type.Name);
							familySymbol = type;
							TreeNodeTagInfo tiClass;
							if (changeImage)
							{
								ElementId assemblyId = null;
								if (item.IntOrLong() == (long)BuiltInCategory.OST_Windows)
								{
									assemblyId = GetAssemblyId(type);
								}
								else if (item.IntOrLong() == (long)BuiltInCategory.OST_Doors)
								{
									assemblyId = GetAssemblyId(type);
								}

								if (assemblyId != null)
								{
									var fs = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
									tiClass = new TreeNodeTagInfo(item, type.Id, fs.GetPreviewImage(new Size(128, 128)));
								}
								else
								{
									tiClass = new TreeNodeTagInfo(item, type.Id, type.GetPreviewImage(new Size(128, 128)));
								}
							}
							else
							{
								tiClass = new TreeNodeTagInfo(item, type.Id, type.GetPreviewImage(new Size(128, 128)));
							}
							typenode.Tag = tiClass;
							familyTypes.Nodes.Add(typenode);
						}
						// familySymbol holds the last type of the group, and a group always has at
						// least one type, so the family id can be read here.
						familyTypes.Tag = new TreeNodeTagInfo(item, familySymbol.Family.Id, null);
						categoryNode.Nodes.Add(familyTypes);
					}
					familyTree.Nodes.Add(categoryNode);
				}
			}
		}

		/// <summary>
		/// Adds a row for each FamilySymbol of the category and skips other element types.
		/// InstanceID stays empty.
		/// </summary>
		private void FillDataTable(ElementId categoryId)
		{
			var coll = new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();

			foreach (var obj in coll)
			{
				if (obj is FamilySymbol)
				{
					FamilySymbol type = (FamilySymbol)obj;
					DataRow myRow = DataTable.NewRow();
					myRow["CategoryID"] = type.Category.Id;
					myRow["CategoryName"] = type.Category.Name;
					myRow["FamilyID"] = type.Family.Id;
					myRow["FamilyName"] = type.Family.Name;
					myRow["TypeID"] = type.Id;
					myRow["TypeName"] = type.Name;
					_dataTable.Rows.Add(myRow);
				}
			}
		}

		/// <summary>
		/// Maps each instance's family to its type name, then walks the dictionary and pairs entry
		/// i with famInst[i], so both must stay in the order they were added. For each family, the
		/// type whose name matches gets a row that also stores the instance. For example, ids 10
		/// and 20 of families F1 (type T1) and F2 (type T2) give rows (F1, T1, 10) and (F2, T2,
		/// 20). A second instance of a family already seen is skipped.
		/// </summary>
		private void FillDataTableAssemblies(ElementId categoryId, List<int> selectedElementsIds)
		{
			var d = new Dictionary<Family, string>();

			var ass = new Dictionary<string, FamilyInstance>();

			var fams = new List<Family>();

			var famsNames = new List<string>();

			var famInst = new List<FamilyInstance>();

			foreach (var idx in selectedElementsIds)
			{
				// Casting to FamilyInstance throws for any id that is not a family instance. The
				// caller does not catch this.
				var famil = (FamilyInstance)CollectorUtils.GetElement(_document, (long)idx);
				if (d.ContainsKey(famil.Symbol.Family))
				{
					continue;
				}
				famInst.Add(famil);
				famsNames.Add(famil.Symbol.Name);
				fams.Add(famil.Symbol.Family);
				d.Add(famil.Symbol.Family, famil.Symbol.Name);
			}

			int countFams = 0;
			foreach (var kvp in d)
			{
				var curtainInst = famInst[countFams];
				countFams++;
				foreach (var symbol in kvp.Key.Symbols())
				{
					// Only the first type with the matching name is used, and the break stops the
					// search.
					if (symbol.Name == kvp.Value)
					{
						DataRow myRow = DataTable.NewRow();
						myRow["CategoryID"] = symbol.Category.Id;
						myRow["CategoryName"] = symbol.Category.Name;
						myRow["FamilyID"] = kvp.Key.Id;
						myRow["FamilyName"] = kvp.Key.Name;
						myRow["TypeID"] = symbol.Id;
						myRow["TypeName"] = symbol.Name;
						myRow["InstanceID"] = curtainInst.Id;
						_dataTable.Rows.Add(myRow);
						break;
					}
				}
			}
		}


		/// <summary>
		/// Chooses the name pattern from WindowsAssemblyName for window and door categories, keeps
		/// the families whose names contain it, and lists every type of those families in
		/// _dataTableAssemblies and assemblyListView. Each preview is stored in imageListAssemblies
		/// under the type id's string, which the item's ImageKey points to.
		/// </summary>
		private void FillDataTableAssembliesForReplace(ElementId categoryId)
		{
			string matchEliments = "";
			if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Windows)
			{
				var anyelement = WindowsAssemblyName.AssemblyNameConst;
				matchEliments = LanmeNo.Revit.Extentions.Forms.WindowsAssemblyName.AssemblyNameConst;
			}
			else if (categoryId.IntOrLong() == (long)BuiltInCategory.OST_Doors)
			{
				var anyelement = WindowsAssemblyName.AssemblyNameConst;
				matchEliments = LanmeNo.Revit.Extentions.Forms.WindowsAssemblyName.AssemblyNameConst;
			}
			// Collects from the Windows category whichever categoryId was passed, taking both
			// instances and types, so families are found even when they have no placed instance.
			var windowElements = new FilteredElementCollector(_document).OfCategory(BuiltInCategory.OST_Windows).ToElements();

			var elementHash = new Dictionary<ElementId, Family>();

			foreach (var element in windowElements)
			{
				if (element is FamilyInstance)
				{
					var i = (FamilyInstance)element;
					if (isPrefixInStartOfFamilyName(i.Symbol.Family.Name, matchEliments))
					{
						// Keying by family id keeps each family once, even when many instances and
						// types point to it.
						if (!elementHash.Keys.Contains(i.Symbol.Family.Id))
						{
							elementHash.Add(i.Symbol.Family.Id, i.Symbol.Family);
						}
					}
				}
				else if (element is FamilySymbol)
				{
					var fs = (FamilySymbol)element;
					if (isPrefixInStartOfFamilyName(fs.Family.Name, matchEliments))
					{
						if (!elementHash.Keys.Contains(fs.Family.Id))
						{
							elementHash.Add(fs.Family.Id, fs.Family);
						}
					}
				}
			}

			imageListAssemblies.Images.Clear();
			assemblyListView.Items.Clear();

			foreach (var item in elementHash)
			{
				foreach (var symbol in item.Value.Symbols())
				{
					var myRow = _dataTableAssemblies.NewRow();
					myRow["CategoryID"] = symbol.Category.Id;
					myRow["CategoryName"] = symbol.Category.Name;
					myRow["FamilyID"] = item.Key;
					myRow["FamilyName"] = item.Value.Name;
					myRow["TypeID"] = symbol.Id;
					myRow["TypeName"] = symbol.Name;
					_dataTableAssemblies.Rows.Add(myRow);

					var assemblyTypeItem = new ListViewItem();
					// A missing preview becomes a blank 128x128 bitmap, so every item has an image
					// under its key.
					var previewImage = symbol.GetPreviewImage(new Size(128, 128)) ?? new Bitmap(128, 128);
					imageListAssemblies.Images.Add((symbol.Id).IntOrLong().ToString(), previewImage);

					var sym = (FamilySymbol)CollectorUtils.GetElement(_document, symbol.Id);
					// The label is the type's ALL_MODEL_TYPE_NAME value, read from the element
					// fetched again by its id.
					var param = (string)ParameterUtilsAc.GetParameterValue(sym, BuiltInParameter.ALL_MODEL_TYPE_NAME);
					assemblyTypeItem.Text = param;
					assemblyTypeItem.ImageKey = (symbol.Id).IntOrLong().ToString();
					assemblyTypeItem.Tag = symbol.Id;
					assemblyListView.Items.Add(assemblyTypeItem);
				}
			}
			assemblyListView.Refresh();
		}

		/// <summary>
		/// Replaces the assembly table, the images and the list with entries for the given ids: a
		/// Family adds all its types and a FamilySymbol adds one entry. ListView.Clear also removes
		/// any columns.
		/// </summary>
		public void FillDataTableAssembliesForReplaceFiltered(HashSet<ElementId> filteredFamilies)
		{
			var docs = LanmeNo.ElementUtils.DocumentUtils.GetAllDocuments(_document);
			var windowElements = new FilteredElementCollector(_document).OfCategory(BuiltInCategory.OST_Windows).ToElements();

			_dataTableAssemblies.Clear();
			imageListAssemblies.Images.Clear();
			assemblyListView.Clear();

			foreach (var filteredFamily in filteredFamilies)
			{
				Element el = CollectorUtils.GetElement(_document, filteredFamily);
				if (el is Family)
				{
					Family family = el as Family;
					foreach (var symbol in (family).Symbols())
					{
						var myRow = _dataTableAssemblies.NewRow();
						myRow["CategoryID"] = symbol.Category.Id;
						myRow["CategoryName"] = symbol.Category.Name;
						myRow["FamilyID"] = family.Id;
						myRow["FamilyName"] = family.Name;
						myRow["TypeID"] = symbol.Id;
						myRow["TypeName"] = symbol.Name;
						_dataTableAssemblies.Rows.Add(myRow);

						var item = new ListViewItem();
						var previewImage = symbol.GetPreviewImage(new Size(128, 128)) ?? new Bitmap(128, 128);
						imageListAssemblies.Images.Add((symbol.Id).IntOrLong().ToString(), previewImage);

						item.Text = (string)ParameterUtilsAc.GetParameterValue(symbol, BuiltInParameter.ALL_MODEL_TYPE_NAME);
						item.ImageKey = (symbol.Id).IntOrLong().ToString();
						item.Tag = symbol.Id;
						assemblyListView.Items.Add(item);
					}
				}
				else if (el is FamilySymbol)
				{
					FamilySymbol fs = el as FamilySymbol;
					var myRow = _dataTableAssemblies.NewRow();
					myRow["CategoryID"] = fs.Category.Id;
					myRow["CategoryName"] = fs.Category.Name;
					myRow["FamilyID"] = fs.Family.Id;
					myRow["FamilyName"] = fs.Family.Name;
					myRow["TypeID"] = fs.Id;
					myRow["TypeName"] = fs.Name;
					_dataTableAssemblies.Rows.Add(myRow);

					var item = new ListViewItem();
					var previewImage = fs.GetPreviewImage(new Size(128, 128)) ?? new Bitmap(128, 128);
					imageListAssemblies.Images.Add((fs.Id).IntOrLong().ToString(), previewImage);

					item.Text = (string)ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.ALL_MODEL_TYPE_NAME);
					item.ImageKey = (fs.Id).IntOrLong().ToString();
					item.Tag = fs.Id;
					assemblyListView.Items.Add(item);
				}
			}
			assemblyListView.Refresh();
		}

		/// <summary>
		/// Uses String.Contains, which is ordinal and case-sensitive, so the pattern can appear
		/// anywhere in the name. For example, name "W-ABC" and pattern "ABC" give true.
		/// </summary>
		public bool isPrefixInStartOfFamilyName(string name, string prefix)
		{
			return name.Contains(prefix);
		}

		/// <summary>
		/// Clears the tree, then for each category id builds the root, family and type nodes and
		/// the table rows from the same collector. No node is selected here; the family-set Init
		/// overloads call ReselectLeavesForWindowsCase for that when it is enabled. This builder
		/// ignores changeImage and always uses each type's own preview.
		/// </summary>
		private void FillDataTable(HashSet<ElementId> familiesHash)
		{
			familyTree.Nodes.Clear();
			foreach (var item in familiesHash)
			{
				IList<Element> collector = new FilteredElementCollector(_document).OfCategoryId(item).WhereElementIsElementType().ToElements();

				if (collector.Count != 0)
				{
					var result = collector.Select(e => new
					{
						e,
						r1 = e as FamilySymbol
					}).Where(a => a.r1 != null).Select(
						 a => a.r1)
					  .GroupBy(g => g.Family.Name)
					  .OrderBy(g => g.Key);

					var categoryNode = new TreeNode(collector[0].Category.Name);
					categoryNode.Tag = new TreeNodeTagInfo(item, null, null);

					foreach (var grp in result)
					{
						var familyTypes = new TreeNode(grp.Key.ToString());
						FamilySymbol familySymbol = null;
						foreach (FamilySymbol type in grp)
						{
							var typenode = new TreeNode(type.Name);
							familySymbol = type;
							var tiClass = new TreeNodeTagInfo(item, type.Id, type.GetPreviewImage(new Size(128, 128)));
							typenode.Tag = tiClass;
							familyTypes.Nodes.Add(typenode);
						}
						familyTypes.Tag = new TreeNodeTagInfo(item, familySymbol.Family.Id, null);
						categoryNode.Nodes.Add(familyTypes);
					}
					familyTree.Nodes.Add(categoryNode);

					foreach (Element element in collector)
					{
						if (element is FamilySymbol)
						{
							FamilySymbol type = (FamilySymbol)element;
							DataRow myRow = DataTable.NewRow();
							myRow["CategoryID"] = type.Category.Id;
							myRow["CategoryName"] = type.Category.Name;
							myRow["FamilyID"] = type.Family.Id;
							myRow["FamilyName"] = type.Family.Name;
							myRow["TypeID"] = type.Id;
							myRow["TypeName"] = type.Name;
							_dataTable.Rows.Add(myRow);
						}
					}
				}
			}
		}

		/// <summary>
		/// After this call, the list fillers take the item Tag from the fetched element instead of
		/// the tree tag. The name-filtered branch of the one-argument addTypeImagesToListView then
		/// leaves Tag unset.
		/// </summary>
		public void FamilyInstanceTag()
		{
			fsTag = false;
		}

		/// <summary>
		/// Each call replaces both tables, so rows from an earlier Init are dropped, while the tree
		/// and the image lists are left as they are. The ElementId columns keep Revit ids directly,
		/// so rows can be matched without parsing.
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
			// Groups rows by family name. Only the first row of each group is used, to find the
			// family that owns its type.
			var result =
				_dataTable.AsEnumerable().Select(myRow => new
				{
					myRow,
					fs = myRow
				}).GroupBy(a => a.myRow.Field<string>("FamilyName"), a => a.fs).OrderBy(g => g.Key);
			// A family whose family-level parameter equals parameterValue loses all its rows. Each
			// removal rebuilds the tree right away through removeFamilyFormDataTable. The None and
			// ElementId storage types remove nothing.
			foreach (var grp in result)
			{

				Family fam = null;
				foreach (var row in grp)
				{
					var typeId = (ElementId)row["TypeId"];
					var fs = ((FamilySymbol)CollectorUtils.GetElement(_document, typeId));
					fam = fs.Family;
					break;
				}
				if (fam != null)
				{
					switch (st)
					{
						case StorageType.None:
							break;
						case StorageType.Integer:
							// parameterValue must box the exact type that matches st. For example,
							// an int 1 passed with StorageType.Double can't be unboxed as double
							// and throws InvalidCastException.
							var parameter1 = (int)ParameterUtilsAc.GetParameterValue(fam, parameter);
							if (parameter1 == (int)parameterValue)
							{
								removeFamilyFormDataTable(fam);
							}
							break;
						case StorageType.Double:
							var parameter2 = (double)ParameterUtilsAc.GetParameterValue(fam, parameter);
							if (parameter2 == (double)parameterValue)
							{
								removeFamilyFormDataTable(fam);
							}
							break;
						case StorageType.String:
							var parameter3 = (string)ParameterUtilsAc.GetParameterValue(fam, parameter);
							if (parameter3 == (string)parameterValue)
							{
								removeFamilyFormDataTable(fam);
							}
							break;
						case StorageType.ElementId:
							break;
					}
				}
			}
		}

		/// <summary>
		/// The reverse of the exclude method: keeps only families whose parameter equals
		/// parameterValue and removes the rest, then reselects tree nodes from the current Revit
		/// selection. String values are compared with ==, which is ordinal and case-sensitive.
		/// </summary>
		public void IncludeOnlyCategoryFamilyHavingBuiltinParameter(ElementId catId, BuiltInParameter parameter, StorageType st, object parameterValue)
		{
			var result =
				_dataTable.AsEnumerable().Select(myRow => new
				{
					myRow,
					fs = myRow
				}).GroupBy(a => a.myRow.Field<string>("FamilyName"), a => a.fs).OrderBy(g => g.Key);
			foreach (var grp in result)
			{
				Family fam = null;
				foreach (var row in grp)
				{
					var typeId = (ElementId)row["TypeId"];
					var fs = ((FamilySymbol)CollectorUtils.GetElement(_document, typeId));
					fam = fs.Family;
					break;
				}
				if (fam != null)
				{
					switch (st)
					{
						case StorageType.None:
							break;
						case StorageType.Integer:
							var parameter1 = (int)ParameterUtilsAc.GetParameterValue(fam, parameter);
							if (parameter1 != (int)parameterValue)
							{
								removeFamilyFormDataTable(fam);
							}
							break;
						case StorageType.Double:
							var parameter2 = (double)ParameterUtilsAc.GetParameterValue(fam, parameter);
							if (parameter2 != (double)parameterValue)
							{
								removeFamilyFormDataTable(fam);
							}
							break;
						case StorageType.String:
							var parameter3 = (string)ParameterUtilsAc.GetParameterValue(fam, parameter);
							if (parameter3 != (string)parameterValue)
							{
								removeFamilyFormDataTable(fam);
							}
							break;
						case StorageType.ElementId:
							break;
					}
				}
			}
			ReselectLeavesForWindowsCase();
		}
		/// <summary>
		/// Shared by SetExpandedNode and its callers, so that only the first matching node becomes
		/// the selection in one pass.
		/// </summary>
		private bool _nodeSelected;

		/// <summary>
		/// Reselects tree nodes from the current Revit selection: matching type nodes are expanded
		/// and the first one is selected, otherwise the first root is selected. When the selection
		/// holds no family instances, nothing is selected at all. Any exception is swallowed.
		/// </summary>
		private void ReselectLeavesForWindowsCase()
		{
			try
			{
				HashSet<long> intialElementsTypeId = null;
				List<Element> initialSelectedElements = null;
				initialSelectedElements = GetElementsFromSelection(initialSelectedElements);

				if ((initialSelectedElements != null) && (initialSelectedElements.Count > 0))
				{
					intialElementsTypeId = GetElementsTypeIds(intialElementsTypeId, initialSelectedElements);
					if (familyTree.Nodes.Count > 0)
					{
						if ((intialElementsTypeId != null) && ((intialElementsTypeId != null) && (intialElementsTypeId.Count > 0)))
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
		/// The incoming set is ignored and a new one is always returned; it holds each selected
		/// instance's type id once. Returns null if the loop throws.
		/// </summary>
		private static HashSet<long> GetElementsTypeIds(HashSet<long> intialElementsTypeId, List<Element> initialSelectedElements)
		{
			try
			{
				intialElementsTypeId = new HashSet<long>();
				foreach (var el in initialSelectedElements)
				{
					if (el is FamilyInstance)
					{
						try
						{
							var symbol = ((FamilyInstance)el).Symbol;
							if (symbol != null)
							{
								if (symbol.Id != null)
								{
									if (!intialElementsTypeId.Contains(symbol.Id.IntOrLong()))
									{
										intialElementsTypeId.Add((symbol.Id).IntOrLong());
									}
								}
							}
						}
						catch
						{ }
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
		/// Returns the argument unchanged when the selection is empty, and null on an exception. A
		/// null _uiApp throws before the checks below run, so it also ends as null.
		/// </summary>
		private List<Element> GetElementsFromSelection(List<Element> initialSelectedElements)
		{
			try
			{
				var selectedElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
				if ((_uiApp != null)
					&& (_uiApp != null)
					&& (_uiApp.ActiveUIDocument != null)
					&& (!CollectionUtils.IsNullOrEmptyIList(selectedElements)))
				{
					initialSelectedElements = new List<Element>();
					foreach (var el in selectedElements)
					{
						if ((el != null) && (el is FamilyInstance))
						{
							initialSelectedElements.Add(el);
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
		/// Matching rows are collected first and deleted afterwards, because deleting while
		/// iterating Rows would change the collection under the loop. Delete followed by
		/// AcceptChanges takes the rows out of the table. The tree is then rebuilt in the
		/// single-category layout for _catId, whatever layout it had before.
		/// </summary>
		private void removeFamilyFormDataTable(Family fam)
		{
			var remove = new List<DataRow>();
			foreach (DataRow row in _dataTable.Rows)
			{
				if ((ElementId)row["FamilyId"] == fam.Id)
				{
					remove.Add(row);
					_dataTable.AcceptChanges();
				}
			}

			foreach (var ro in remove)
			{
				ro.Delete();
			}
			_dataTable.AcceptChanges();

			fillTreeView(_catId);
		}

		/// <summary>
		/// Returns each window family, once, whose FAMILY_HOSTING_BEHAVIOR value equals 4. The
		/// parameter is read from the family, so the first type of a family decides, and break
		/// skips the rest of that family's types.
		/// </summary>
		private List<Family> getSkylightFamilies()
		{
			var result = new FilteredElementCollector(_document)
				.OfCategory(BuiltInCategory.OST_Windows)
				.WhereElementIsElementType()
				.ToElements()
				.Select(e => new
				{
					e,
					r1 = e as FamilySymbol
				}).Where(a => a.r1 != null).Select(
					 a => a.r1)
				  .GroupBy(g => g.Family.Name)
				  .OrderBy(g => g.Key);
			var fams = new List<Family>();
			foreach (var fs in result)
			{
				foreach (var fi in fs)
				{
					var family = fi.Family;
					var hostingBehavior = ParameterUtilsAc.GetParameterValue(family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
					if ((int)hostingBehavior == 4)
					{
						fams.Add(fi.Family);
						break;
					}
				}
			}

			return fams;
		}

		/// <summary>
		/// Uses familyId as a category filter and adds a root holding only the families whose
		/// FAMILY_HOSTING_BEHAVIOR equals 4, each with all its types. No root is added when no
		/// family qualifies. Family node tags have a null category, and type node tags carry the
		/// family id in the category position.
		/// </summary>
		private void FillWithOneFamily(ElementId familyId)
		{
			var collector = new FilteredElementCollector(_document).OfCategoryId(familyId).WhereElementIsElementType().ToElements();

			if (collector.Count == 0)
			{
				return;
			}

			var result = collector.Select(e => new
			{
				e,
				r1 = e as FamilySymbol
			}).Where(a => a.r1 != null).Select(
					a => a.r1)
				.GroupBy(g => g.Family.Name)
				.OrderBy(g => g.Key);

			var categoryNode = new TreeNode(collector[0].Category.Name);
			categoryNode.Tag = new TreeNodeTagInfo(familyId, null, null);

			var fams = new List<Family>();
			foreach (var grp in result)
			{
				foreach (var fi in grp)
				{
					var fs = (Family)fi.Family;
					var hostingBehavior = ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
					if ((int)hostingBehavior == 4)
					{
						fams.Add(fi.Family);
						break;
					}
				}
			}
			if (fams.Count != 0)
			{
				foreach (var grp in fams)
				{
					var familyTypes = new TreeNode(grp.Name);
					foreach (FamilySymbol type in grp.Symbols())
					{
						var typenode = new TreeNode(type.Name);
						var nodeTag = new TreeNodeTagInfo(grp.Id, type.Id, type.GetPreviewImage(new Size(128, 128)));
						typenode.Tag = nodeTag;
						familyTypes.Nodes.Add(typenode);
					}
					familyTypes.Tag = new TreeNodeTagInfo(null, grp.Id, null);
					categoryNode.Nodes.Add(familyTypes);
				}
				familyTree.Nodes.Add(categoryNode);
			}
		}

		/// <summary>
		/// Appends, without clearing, a root for the category that holds only the families whose
		/// FAMILY_HOSTING_BEHAVIOR is not 4. Because the value belongs to the family, the first
		/// type decides for the whole group. The root is added even when every family was skipped.
		/// </summary>
		public void excludingSkylights(ElementId categoryId)
		{
			var collector = new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();

			if (collector.Count == 0)
			{
				return;
			}

			var result = collector.Select(e => new
			{
				e,
				r1 = e as FamilySymbol
			}).Where(a => a.r1 != null).Select(
					a => a.r1)
				.GroupBy(g => g.Family.Name)
				.OrderBy(g => g.Key);

			var categoryNode = new TreeNode(collector[0].Category.Name);
			categoryNode.Tag = new TreeNodeTagInfo(categoryId, null, null);

			foreach (var grp in result)
			{
				var familyTypes = new TreeNode(grp.Key.ToString());
				FamilySymbol familySymbol = null;
				// Set when the first type shows the excluded value. The family node built so far
				// is then dropped, so familySymbol is never read while still null.
				var stopInternal = false;
				foreach (FamilySymbol type in grp)
				{
					var fs = (Family)type.Family;
					var manparam = ParameterUtilsAc.GetParameterValue(fs, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
					if ((int)manparam == 4)
					{
						stopInternal = true;
						break;
					}
					var typenode = new TreeNode(type.Name);
					familySymbol = type;
					var nodeTag = new TreeNodeTagInfo(categoryId, type.Id, type.GetPreviewImage(new Size(128, 128)));
					typenode.Tag = nodeTag;
					familyTypes.Nodes.Add(typenode);
				}

				if (!stopInternal)
				{
					familyTypes.Tag = new TreeNodeTagInfo(categoryId, familySymbol.Family.Id, null);
					categoryNode.Nodes.Add(familyTypes);
				}
			}
			familyTree.Nodes.Add(categoryNode);
		}

		/// <summary>
		/// With showAll, builds a root for each category that FillCategories returns and that has
		/// element types. Otherwise it builds a single root for categoryId, and returns early when
		/// that category has no element types. Nodes are appended without clearing the tree or
		/// selecting one.
		/// </summary>
		public void FillWithFamilies(ElementId categoryId, bool showAll)
		{
			if (showAll)
			{
				var catHas = new HashSet<ElementId>();
				FillCategories(_document, ref catHas);
				foreach (var item in catHas)
				{
					IList<Element> collector = new FilteredElementCollector(_document).OfCategoryId(item).WhereElementIsElementType().ToElements();
					if (collector.Count != 0)
					{
						var result = collector.Select(e => new
						{
							e,
							r1 = e as FamilySymbol
						}).Where(a => a.r1 != null).Select(
							 a => a.r1)
						  .GroupBy(g => g.Family.Name)
						  .OrderBy(g => g.Key);

						var categoryNode = new TreeNode(collector[0].Category.Name);
						categoryNode.Tag = new TreeNodeTagInfo(item, null, null);

						foreach (var grp in result)
						{
							var familyTypes = new TreeNode(grp.Key.ToString());
							FamilySymbol familySymbol = null;
							foreach (FamilySymbol type in grp)
							{
								var typenode = new TreeNode(type.Name);
								familySymbol = type;
								var nodeTag = new TreeNodeTagInfo(item, type.Id, type.GetPreviewImage(new Size(128, 128)));
								typenode.Tag = nodeTag;
								familyTypes.Nodes.Add(typenode);
							}
							familyTypes.Tag = new TreeNodeTagInfo(item, familySymbol.Family.Id, null);
							categoryNode.Nodes.Add(familyTypes);
						}
						familyTree.Nodes.Add(categoryNode);
					}
				}
			}
			else
			{
				IList<Element> collector = new FilteredElementCollector(_document).OfCategoryId(categoryId).WhereElementIsElementType().ToElements();

				if (collector.Count == 0)
				{
					return;
				}

				var result = collector.Select(e => new
				{
					e,
					r1 = e as FamilySymbol
				}).Where(a => a.r1 != null).Select(
						a => a.r1)
					.GroupBy(g => g.Family.Name)
					.OrderBy(g => g.Key);

				var categoryNode = new TreeNode(collector[0].Category.Name);
				categoryNode.Tag = new TreeNodeTagInfo(categoryId, null, null);

				foreach (var grp in result)
				{
					var familyTypes = new TreeNode(grp.Key.ToString());
					FamilySymbol familySymbol = null;
					foreach (FamilySymbol type in grp)
					{
						var typenode = new TreeNode(type.Name);
						familySymbol = type;
						var nodeTag = new TreeNodeTagInfo(categoryId, type.Id, type.GetPreviewImage(new Size(128, 128)));
						typenode.Tag = nodeTag;
						familyTypes.Nodes.Add(typenode);
					}
					familyTypes.Tag = new TreeNodeTagInfo(categoryId, familySymbol.Family.Id, null);
					categoryNode.Nodes.Add(familyTypes);
				}
				familyTree.Nodes.Add(categoryNode);
			}
		}

		/// <summary>
		/// Chooses the list content by the selected node's level: at level 0, one item for each
		/// type child, or for each type of a family child; at level 1, one item for a type node,
		/// or one for each type of a family node; at level 2, the type from its tag.
		/// Nodes without a tag are ignored. The list view and its image list are cleared first.
		/// </summary>
		private void familyTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			var currTag = (TreeNodeTagInfo)e.Node.Tag;
			if (currTag == null)
			{
				return;
			}
			ImageListImagesLarge.Images.Clear();

			if (e.Node.Level == 0)
			{
				ListViewImages.Clear();
				ListViewImages.Scrollable = true;
				addCategoryImagesToListView(currTag.CategoryId, e.Node);
				ListViewImages.Refresh();
			}
			if (e.Node.Level == 1)
			{
				ListViewImages.Clear();
				addTypeImagesToListView(currTag.TypeId, e.Node);
			}
			if (e.Node.Level == 2)
			{
				ListViewImages.Clear();
				addCTypeImagesToListView(currTag.TypeId);
			}
		}

		/// <summary>
		/// Makes one item per child of the root, from the id in the child's tag; a family child
		/// instead lists the types beneath it. A null preview is replaced by a blank 128x128 bitmap
		/// stored back in the tag, so later selections reuse it. With assemblys set, a label might
		/// read "T1 / 900x1200", followed by a line with the assembly family name and its size.
		/// </summary>
		private void addCategoryImagesToListView(ElementId catId, TreeNode rootNode)
		{
			CheckIfDocumentIsNotNull();

			if (_document != null)
			{
				List<ListViewItem> images = new List<ListViewItem>();
				foreach (var obj in rootNode.Nodes)
				{
					var node = (TreeNode)obj;
					TreeNodeTagInfo tag = (TreeNodeTagInfo)node.Tag;
					if (tag.PreviewImage == null)
					{
						tag.PreviewImage = new Bitmap(128, 128);
					}
					ListViewItem item = new ListViewItem();
					this.ImageListImagesLarge.Images.Add((tag.TypeId).IntOrLong().ToString(), tag.PreviewImage);
					var el = CollectorUtils.GetElement(_document, tag.TypeId);
					var elementType = el as ElementType;
					// A family child lists the types beneath it instead of itself.
					if (elementType == null)
					{
						addCategoryImagesToListView(catId, node);
						continue;
					}
					item.Text = (string)ParameterUtilsAc.GetParameterValue(elementType, BuiltInParameter.ALL_MODEL_TYPE_NAME);
					if (assemblys)
					{
						var sizeSuffix = " / " + getWxH(elementType);
						item.Text += sizeSuffix;
						var assemblyId = GetAssemblyId(elementType);
						if (assemblyId != null)
						{
							var assemblyType = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
							item.Text += "\n" + assemblyType.Family.Name + " : " + getWxH(assemblyType);
						}
					}
					item.ImageKey = (tag.TypeId).IntOrLong().ToString();
					if (fsTag)
					{
						item.Tag = tag.TypeId;
					}
					else
					{
						item.Tag = el.Id;
					}

					images.Add(item);
				}
				if (images != null)
				{
					this.ListViewImages.Items.AddRange(images.ToArray());
				}
				// Selecting the first item raises SelectedIndexChanged, so selectedElementId is
				// set without a click.
				if (this.ListViewImages.Items.Count >= 1)
				{
					this.ListViewImages.Items[0].Selected = true;
				}
			}
			else
			{
				ClearItems();
			}
		}

		/// <summary>
		/// Touches the document with GetHashCode. Any exception sets _document to null, and the
		/// callers then clear the tree and the list instead of filling them.
		/// </summary>
		private void CheckIfDocumentIsNotNull()
		{
			try
			{
				var hashCode = _document.GetHashCode();
			}
			catch
			{
				_document = null;
			}
		}

		/// <summary>
		/// Returns " / " followed by the assembly type's size from FormatDefaultName, or an empty
		/// string when there is no assembly id or it does not resolve to a FamilySymbol.
		/// </summary>
		private string GetAssemblysWidthHeightAsString(FamilySymbol fs)
		{
			var text = String.Empty;
			if (GetAssemblyId(fs) != null)
			{
				var assemblyId = GetAssemblyId(fs);
				var a = CollectorUtils.GetElement(_document, assemblyId);
				if (a is FamilySymbol)
				{
					var fss = a as FamilySymbol;
					var assemblySize = FormatDefaultName(fss);
					text = " / " + assemblySize;
				}
			}
			return text;
		}

		/// <summary>
		/// Builds one item from the node's own tag; the elementId argument is not read. A family
		/// node lists its child types instead. Any other failure while building the item leaves
		/// the list empty, because the whole build is inside the try.
		/// </summary>
		private void addTypeImagesToListView(ElementId elementId, TreeNode rootNode)
		{
			CheckIfDocumentIsNotNull();

			if (_document != null)
			{
				var images = new List<ListViewItem>();
				try
				{
					var tag = (TreeNodeTagInfo)rootNode.Tag;
					if (tag.PreviewImage == null)
					{
						tag.PreviewImage = new Bitmap(128, 128);
					}
					var item = new ListViewItem();
					this.ImageListImagesLarge.Images.Add((tag.TypeId).IntOrLong().ToString(), tag.PreviewImage);
					var el = CollectorUtils.GetElement(_document, tag.TypeId);
					var elementType = el as ElementType;
					// A family node lists its child types instead.
					if (elementType == null)
					{
						addCategoryImagesToListView(tag.CategoryId, rootNode);
						return;
					}
					item.Text = (string)ParameterUtilsAc.GetParameterValue(elementType, BuiltInParameter.ALL_MODEL_TYPE_NAME);

					if (assemblys)
					{
						string sizeSuffix = " / " + getWxH(elementType);
						item.Text += sizeSuffix;
						var assemblyId = GetAssemblyId(elementType);
						if (assemblyId != null)
						{
							var assemblyType = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
							item.Text += "\n" + assemblyType.Family.Name + " : " + getWxH(assemblyType);
						}
					}

					item.ImageKey = (tag.TypeId).IntOrLong().ToString();
					if (fsTag)
					{
						item.Tag = tag.TypeId;
					}
					else
					{
						item.Tag = el.Id;
					}

					images.Add(item);
				}
				catch
				{
				}

				if (images != null)
				{
					this.ListViewImages.Items.AddRange(images.ToArray());
				}

				if (this.ListViewImages.Items.Count >= 1)
				{
					this.ListViewImages.Items[0].Selected = true;
				}
			}
			else
			{
				ClearItems();
			}
		}

		/// <summary>
		/// Empties both the tree and the list view. Runs when the document can't be used, so no
		/// stale entries remain.
		/// </summary>
		public void ClearItems()
		{
			try
			{
				if ((familyTree != null) && (familyTree.Nodes != null))
				{
					familyTree.Nodes.Clear();
				}

				if ((ListViewImages != null) && (ListViewImages.Items) != null)
				{
					ListViewImages.Items.Clear();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Treats the id as a Family. Any other element makes the cast throw, which the catch
		/// swallows, leaving the list empty. While onlyOne is set, only the type whose Name matches
		/// oneElementName is added, and its Tag is set only when fsTag is true.
		/// </summary>
		private void addTypeImagesToListView(ElementId elementId)
		{
			CheckIfDocumentIsNotNull();

			if (_document != null)
			{
				try
				{
					var temp = CollectorUtils.GetElement(_document, elementId);
					if (temp != null)
					{
						var family = (Family)temp;
						if (family != null)
						{
							foreach (FamilySymbol type in family.Symbols())
							{
								if (type != null)
								{
									if (onlyOne)
									{
										if (type.Name == oneElementName)
										{
											var previewImage = type.GetPreviewImage(new Size(128, 128)) ?? new Bitmap(128, 128);
											this.ImageListImagesLarge.Images.Add((type.Id).IntOrLong().ToString(), previewImage);
											var lviItem = new ListViewItem();
											lviItem.Name = type.Name;
											lviItem.Text = (string)ParameterUtilsAc.GetParameterValue(type, BuiltInParameter.ALL_MODEL_TYPE_NAME);
											lviItem.ImageKey = (type.Id).IntOrLong().ToString();
											if (fsTag)
											{
												lviItem.Tag = type.Id;
											}
											this.ListViewImages.Items.Add(lviItem);
										}
									}
									else
									{
										var previewImage = type.GetPreviewImage(new Size(128, 128)) ?? new Bitmap(128, 128);
										this.ImageListImagesLarge.Images.Add((type.Id).IntOrLong().ToString(), previewImage);
										var lviItem = new ListViewItem();
										lviItem.Name = type.Name;
										lviItem.Text = (String)ParameterUtilsAc.GetParameterValue(type, BuiltInParameter.ALL_MODEL_TYPE_NAME);
										lviItem.ImageKey = (type.Id).IntOrLong().ToString();
										lviItem.Tag = type.Id;

										this.ListViewImages.Items.Add(lviItem);
									}
								}
							}
							if (this.ListViewImages.Items.Count >= 1)
							{
								this.ListViewImages.Items[0].Selected = true;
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
		/// Shows the single type from a level 2 node. The cast to FamilySymbol runs outside the
		/// try, so an id that is not a type throws out of AfterSelect.
		/// </summary>
		private void addCTypeImagesToListView(ElementId elementId)
		{
			CheckIfDocumentIsNotNull();

			if (_document != null)
			{
				var temp = CollectorUtils.GetElement(_document, elementId);
				if (temp != null)
				{
					var type = (FamilySymbol)temp;
					if (type != null)
					{
						try
						{
							var previewImage = type.GetPreviewImage(new Size(128, 128)) ?? new Bitmap(128, 128);
							this.ImageListImagesLarge.Images.Add((type.Id).IntOrLong().ToString(), previewImage);
							var lviItem = new ListViewItem();
							lviItem.Name = type.Name;
							lviItem.Text = (String)ParameterUtilsAc.GetParameterValue(type, BuiltInParameter.ALL_MODEL_TYPE_NAME);
							if (assemblys)
							{
								string sizeSuffix = " / " + getWxH(type);
								lviItem.Text += sizeSuffix;
								var assemblyId = GetAssemblyId(type);
								if (assemblyId != null)
								{
									var assemblyType = (FamilySymbol)CollectorUtils.GetElement(_document, assemblyId);
									lviItem.Text += "\n" + assemblyType.Family.Name + " : " + getWxH(assemblyType);
								}
							}
							lviItem.ImageKey = (type.Id).IntOrLong().ToString();
							if (fsTag)
							{
								lviItem.Tag = type.Id;
							}
							else
							{
								lviItem.Tag = temp.Id;
							}

							// Subitem colours apply only when UseItemStyleForSubItems is false.
							// Subitems are drawn only in Details view, and the designer leaves
							// View at its default.
							lviItem.UseItemStyleForSubItems = false;
							lviItem.SubItems.Add(new ListViewItem.ListViewSubItem(lviItem, "subitem", System.Drawing.Color.White, System.Drawing.Color.Blue, lviItem.Font));
							this.ListViewImages.Items.Add(lviItem);

							// Selects and focuses the item and gives the list keyboard focus, so
							// the arrow keys and the SelectedIndexChanged handler work at once.
							this.ListViewImages.Items[0].Selected = true;
							this.ListViewImages.Items[0].Focused = true;
							this.ListViewImages.Focus();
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
		/// MultiSelect is false, so the count is zero or one. An item without a Tag sets
		/// selectedElementId to null.
		/// </summary>
		private void ListViewImages_SelectedIndexChanged_1(object sender, EventArgs e)
		{
			selectedElementId = null;

			if (this.ListViewImages.SelectedItems.Count == 1)
			{
				selectedElementId = (ElementId)this.ListViewImages.SelectedItems[0].Tag;
			}
		}

		private void selectAssemblyInListView(ElementId assemblyId)
		{
		}

		/// <summary>
		/// Panel1 is fixed, so the distance is the tree's width in pixels; the designer starts it
		/// at 220.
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
		/// Keeps the handler in _handler and replaces any handler set before.
		/// </summary>
		public void okButtonCallback(EventHandler handler)
		{
			_handler = handler;
		}

		/// <summary>
		/// Registered after the designer's own handler, so selectedElementId is already updated
		/// when this handler runs.
		/// </summary>
		public void selectedItemChangedCallBack(EventHandler handler)
		{
			ListViewImages.SelectedIndexChanged += handler;
		}

		/// <summary>
		/// This and AssemblySelectionChangedCallback subscribe to the same event, so calling both
		/// makes the handler run twice per change.
		/// </summary>
		public void selectedItemAssemblyChangedCallBack(EventHandler handler)
		{
			assemblyListView.SelectedIndexChanged += handler;
		}

		/// <summary>
		/// Runs after familyTree_AfterSelect, so the list view already shows the new node's items
		/// when the handler is called.
		/// </summary>
		public void treeAfterSelectCallBack(EventHandler handler)
		{
			familyTree.AfterSelect += handler.Invoke;
		}

		public void AssemblySelectionChangedCallback(EventHandler handler)
		{
			assemblyListView.SelectedIndexChanged += handler;
		}

		/// <summary>
		/// Replaces the ref set with a new set of fixed model categories looked up in the
		/// document's category list. The HashSet keeps each id once.
		/// </summary>
		private static void FillCategories(Autodesk.Revit.DB.Document oDocument, ref HashSet<ElementId> familyHash)
		{
			var cats = oDocument.Settings.Categories;

			var c = (Category)null;
			familyHash = new HashSet<ElementId>();
			c = cats[BuiltInCategory.OST_DuctTerminal];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_AudioVisualDevices];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_CableTrayFitting];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Casework];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Columns];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_CommunicationDevices];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_ConduitFitting];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_DataDevices];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Doors];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_DuctAccessory];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_DuctFitting];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_ElectricalEquipment];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_ElectricalFixtures];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Entourage];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_FireAlarmDevices];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Furniture];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_FurnitureSystems];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_GenericModel];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_LightingDevices];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_LightingFixtures];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Mass];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_MechanicalEquipment];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_NurseCallDevices];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Parking];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_PipeAccessory];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_PipeFitting];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Planting];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_PlumbingFixtures];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_SecurityDevices];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Site];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_SpecialityEquipment];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Sprinklers];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_StructuralColumns];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_StructConnections];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_StructuralFoundation];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_StructuralFraming];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_StructuralStiffener];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_TelephoneDevice];
			familyHash.Add(c.Id);

			c = cats[BuiltInCategory.OST_Windows];
			familyHash.Add(c.Id);
		}

		#region methods

		private void assemblyListView_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Builds "W&lt;separator&gt;H&lt;suffix&gt;" from the value strings of DOOR_WIDTH and
		/// DOOR_HEIGHT, without zero-only decimals, and takes the spacing, separator and suffix from
		/// the type name. For example, name "90 x 120 cm" gives a spacing of " ", separator "x" and
		/// suffix " cm". With values "900.00" and "1200.00" the result is "900 x 1200 cm".
		/// </summary>
		private string FormatDefaultName(FamilySymbol elementFs)
		{
			var ot = string.Empty;
			string prefix = string.Empty;
			string max = string.Empty;
			var ghei = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_WIDTH).AsDouble();
			var gwid = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_HEIGHT).AsDouble();

			var frsStr = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_WIDTH).AsValueString();
			var scdStr = ParameterUtilsAc.GetParameter(elementFs, BuiltInParameter.DOOR_HEIGHT).AsValueString();

			getWithoutEmptyDecimals(ghei, gwid, ref frsStr, ref scdStr);

			findUnitNameAddin(elementFs.Name, ref ot, ref prefix, ref max);

			string nnHei = string.Empty;

			// With no match in the name, the separator defaults to "x" and spacing and suffix stay
			// empty, so "900.00" and "1200.00" give "900x1200".
			if (max == "")
			{
				max = "x";
			}
			// Spacing made only of spaces collapses to a single space, which is then put on both
			// sides of the separator. Any other spacing goes only before it.
			if (ot.Length > 0)
			{
				ot = ot.Replace(" ", "");

				if (ot == "")
				{
					ot = " ";
				}
			}
			if (ot == " ")
			{
				nnHei = frsStr + ot + max + ot + scdStr + prefix;
			}
			else
			{
				nnHei = frsStr + ot + max + scdStr + prefix;
			}

			return nnHei;
		}

		/// <summary>
		/// Scans the name for digits, then any text, an x or X, optional spaces, digits and a tail.
		/// The named groups return the text before the separator, the separator itself and the
		/// tail. For example, "90 x 120 cm" gives first " ", separator "x" and second " cm". When
		/// there are several matches the last one wins, and without a match the ref values keep
		/// what they had.
		/// </summary>
		public static void findUnitNameAddin(string input, ref string first, ref string second, ref string separatorX)
		{
			var rx = new Regex(@"(\d+)(?<first>(.*)(\s*))((?<separator>[xX]))(\s*)(\d+)(?<second>(.*)(\s*)(\w*))");

			foreach (Match match in rx.Matches(input))
			{
				first = match.Groups["first"].Value;
				second = match.Groups["second"].Value;
				separatorX = match.Groups["separator"].Value;
			}
		}

		/// <summary>
		/// Only the two strings are changed; the numeric arguments do not affect the result. When
		/// both strings contain a comma, each is cut at its last comma; otherwise, when both
		/// contain a dot, each is cut at its last dot. A string is cut only when its digits after
		/// the mark are all zeros, so "900.00" becomes "900" and "900.50" stays.
		/// </summary>
		public void getWithoutEmptyDecimals(double number1, double number2, ref string stringNumber1, ref string stringNumber2)
		{
			var gge = number1.ToString();
			var sdc = number2.ToString();
			var firsPointIndexComma = gge.Length;
			var scdPointIndexComma = sdc.Length;
			var firsPointIndexDot = gge.Length;
			var scdPointIndexDot = sdc.Length;
			firsPointIndexComma = stringNumber1.LastIndexOf(",");
			scdPointIndexComma = stringNumber2.LastIndexOf(",");

			firsPointIndexDot = stringNumber1.LastIndexOf(".");
			scdPointIndexDot = stringNumber2.LastIndexOf(".");
			if ((firsPointIndexComma != -1) && (scdPointIndexComma != -1))
			{
				if (stringNumber1.HasOnlyZeroDigitsAfter(firsPointIndexComma))
					stringNumber1 = stringNumber1.Substring(0, firsPointIndexComma);
				if (stringNumber2.HasOnlyZeroDigitsAfter(scdPointIndexComma))
					stringNumber2 = stringNumber2.Substring(0, scdPointIndexComma);
			}
			else
			{
				if ((firsPointIndexDot != -1) && (scdPointIndexDot != -1))
				{
					if (stringNumber1.HasOnlyZeroDigitsAfter(firsPointIndexDot))
						stringNumber1 = stringNumber1.Substring(0, firsPointIndexDot);
					if (stringNumber2.HasOnlyZeroDigitsAfter(scdPointIndexDot))
						stringNumber2 = stringNumber2.Substring(0, scdPointIndexDot);
				}
			}
		}

		/// <summary>
		/// Uses the element's own width and height unless both are zero, and then falls back to its
		/// type's values. The strings follow the same choice, switching to the type when the width
		/// string is "0.0" or "0,0". For example, an instance with "0.0" and a type with "900.00"
		/// and "1200.00" gives "900x1200". For a FamilySymbol, the element and its type are the
		/// same, so both paths agree.
		/// </summary>
		public string getWxH(Element windowElement)
		{
			FamilySymbol windowType = null;
			if (windowElement is FamilySymbol)
			{
				windowType = (FamilySymbol)windowElement;
			}

			if (windowElement is FamilyInstance)
			{
				windowType = ((FamilyInstance)windowElement).Symbol;
			}

			var manufacuterInstanceWidth = (double)ParameterUtilsAc.GetParameterValue(windowElement, BuiltInParameter.DOOR_WIDTH);
			var manufacuterInstanceHeight = (double)ParameterUtilsAc.GetParameterValue(windowElement, BuiltInParameter.DOOR_HEIGHT);

			var manufacuterTypeWidth = (double)ParameterUtilsAc.GetParameterValue(windowType, BuiltInParameter.DOOR_WIDTH);
			var manufacuterTypeHeight = (double)ParameterUtilsAc.GetParameterValue(windowType, BuiltInParameter.DOOR_HEIGHT);

			double widthForAssembly;
			double heightForAssembly;
			if ((manufacuterInstanceWidth == 0) && (manufacuterInstanceHeight == 0))
			{
				widthForAssembly = manufacuterTypeWidth;
				heightForAssembly = manufacuterTypeHeight;
			}
			else
			{
				widthForAssembly = manufacuterInstanceWidth;
				heightForAssembly = manufacuterInstanceHeight;
			}



			var wi = ParameterUtilsAc.GetParameter(windowElement, BuiltInParameter.DOOR_WIDTH).AsValueString();
			var hi = ParameterUtilsAc.GetParameter(windowElement, BuiltInParameter.DOOR_HEIGHT).AsValueString();

			var wt = ParameterUtilsAc.GetParameter(windowType, BuiltInParameter.DOOR_WIDTH).AsValueString();
			var ht = ParameterUtilsAc.GetParameter(windowType, BuiltInParameter.DOOR_HEIGHT).AsValueString();

			string widthForAssemblyAsString;
			string heightForAssemblyAsString;

			if (wi == "0.0" || wi == "0,0")
			{
				widthForAssemblyAsString = wt;
				heightForAssemblyAsString = ht;
			}
			else
			{
				widthForAssemblyAsString = wi;
				heightForAssemblyAsString = hi;
			}

			getWithoutEmptyDecimals(widthForAssembly, heightForAssembly, ref widthForAssemblyAsString, ref heightForAssemblyAsString);

			return widthForAssemblyAsString + "x" + heightForAssemblyAsString;
		}

		#endregion methods

		/// <summary>
		/// Only forwards the drag. No DoDragDrop is started here, so a subscriber has to start the
		/// drag.
		/// </summary>
		private void ListViewImages_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (DragDropEvent != null)
			{
				DragDropEvent(sender, e);
			}
		}

		/// <summary>
		/// when you call init two times or more you usually need to turn off the function reselect elements. To doo use this funcion
		/// </summary>
		/// <param name="p"></param>
		public void SetReselectLeavesForWindowsCase(bool p)
		{
			// Read only by the two family-set Init overloads. The overload with the bool
			// filteredFamilies argument always reselects.
			_reselectLeavesForWindowsCase = p;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposing the container also disposes the two image lists created with it in
		/// InitializeComponent.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The assembly list starts as a 0x0 control in a row of absolute height 0, so it stays
		/// hidden until AssemblyWindowVisible changes the row styles. Only the tree's AfterSelect
		/// and the list views' events are connected here.
		/// </summary>
		private void InitializeComponent()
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

		#endregion Windows Form Designer generated code
	}
}
