/*
 * Adds interference-check commands to an element browser that shows check results as a grid and a
 * tree, and keeps the browser's result state current when those commands run.
 * InitalizeMenuCommands hooks the grid's calculate item and builds the tree's context menu, whose
 * Opening handler decides whether the per-node refresh is offered. A full refresh gathers every
 * element still readable from the browser's ElementsDictionary and main-element list, reruns
 * InterferenceCheckUtilities and replaces the browser's dictionary, relations table and info
 * table. A node refresh reruns the check only for that node's main elements and merges the results
 * into those same structures. Both paths first remap the browser's element-to-space dictionary
 * through the static helpers, which match elements to spatial elements by bounding box, and both
 * finish by regenerating the tree.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    public class Modify2CommonCommandsForInterference : Modify2CommonCommandsCntroller
    {
        ToolStripMenuItem menuItemRefreshElementInterference;
        ToolStripMenuItem menuItemRefreshAllInterference;

        ToolStripMenuItem menuItemRefreshElementInterferenceInTree;
        ToolStripMenuItem menuItemRefreshAllInterferenceInTree;
        ToolStripMenuItem menuItemShowElementById;
        ToolStripMenuItem menuItemIsolateSelectedElementsInActiveView;
        ToolStripMenuItem menuItemUnhideHiddenElements;
        ToolStripMenuItem menuItemReverseOrdering;

        /// <summary>
        /// Toggled by the reverse-ordering menu item. It is true while the reverse-space tree
        /// controller is installed on the browser, and false (the start value) while the standard
        /// one is.
        /// </summary>
        public bool reversedSorting;

        public Modify2CommonCommandsForInterference()
            : base()
        {

        }

        /// <summary>
        /// Calls the base first so GridContextMenu and the browser exist, then wires the grid's
        /// "miCalculateValue" item if one is found and gives the tree view a new context menu.
        /// Every exception is swallowed. A failure in the grid lookup skips the tree menu as well,
        /// while a failure while building the tree menu keeps the grid hook and leaves the tree
        /// without this menu.
        /// </summary>
        public override void InitalizeMenuCommands()
        {
            base.InitalizeMenuCommands();
            try
            {
                ToolStripMenuItem menuItemCalculateValue = LanmeNo.Utilities.GuiControlUtils.GetToolStripMenuItemByName(this.GridContextMenu.Items, "miCalculateValue");
                if (menuItemCalculateValue != null)
                {
                    menuItemCalculateValue.Click += new System.EventHandler(this.menuItemCalculateValue_Click);
                }

                try
                {
                    // A fresh strip is built here and assigned to the tree view below, so whatever
                    // context menu the tree had before is replaced rather than extended.
                    ContextMenuStrip trvContextMenu = new ContextMenuStrip();
                    this.menuItemReverseOrdering = new System.Windows.Forms.ToolStripMenuItem();

                    this.menuItemReverseOrdering.Name = "menuItemReverseOrdering";
                    this.menuItemReverseOrdering.Size = new System.Drawing.Size(203, 22);
                    this.menuItemReverseOrdering.Text = Ac.Mui.Localization.GetString("menuItemReverseOrdering");
                    this.menuItemReverseOrdering.Click += new System.EventHandler(this.menuItemReverseOrdering_Click);
                    trvContextMenu.Items.Add(this.menuItemReverseOrdering);

                    // Separators split the menu into three groups: ordering, interference refresh,
                    // and view commands for the selected elements.
                    trvContextMenu.Items.Add(new System.Windows.Forms.ToolStripSeparator());


                    this.menuItemRefreshElementInterferenceInTree = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuItemRefreshElementInterferenceInTree.Name = "menuItemRefreshElementInterferenceInTree";
                    this.menuItemRefreshElementInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    this.menuItemRefreshElementInterferenceInTree.Text = Ac.Mui.Localization.GetString("menuItemRefreshElementInterference");
                    this.menuItemRefreshElementInterferenceInTree.Click += new System.EventHandler(this.menuItemRefreshElementInterferenceInTree_Click);
                    trvContextMenu.Items.Add(this.menuItemRefreshElementInterferenceInTree);

                    this.menuItemRefreshAllInterferenceInTree = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuItemRefreshAllInterferenceInTree.Name = "menuItemRefreshAllInterferenceInTree";
                    this.menuItemRefreshAllInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    this.menuItemRefreshAllInterferenceInTree.Text = Ac.Mui.Localization.GetString("menuItemRefreshAllInterference");
                    this.menuItemRefreshAllInterferenceInTree.Click += new System.EventHandler(this.menuItemRefreshAllInterferenceInTree_Click);
                    trvContextMenu.Items.Add(this.menuItemRefreshAllInterferenceInTree);

                    trvContextMenu.Items.Add(new System.Windows.Forms.ToolStripSeparator());

                    this.menuItemShowElementById = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuItemShowElementById.Name = "menuItemShowElementById";
                    this.menuItemShowElementById.Tag = "menuItemShowElementById";
                    this.menuItemShowElementById.Size = new System.Drawing.Size(203, 22);
                    this.menuItemShowElementById.Text = Ac.Mui.Localization.GetString("menuItemShowElementById");
                    this.menuItemShowElementById.Click += new System.EventHandler(this.menuItemShowElementById_Click);
                    trvContextMenu.Items.Add(this.menuItemShowElementById);

                    this.menuItemIsolateSelectedElementsInActiveView = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuItemIsolateSelectedElementsInActiveView.Name = "menuItemIsolateSelectedElementsInActiveView";
                    this.menuItemIsolateSelectedElementsInActiveView.Tag = "menuItemIsolateSelectedElementsInActiveView";
                    this.menuItemIsolateSelectedElementsInActiveView.Size = new System.Drawing.Size(203, 22);
                    this.menuItemIsolateSelectedElementsInActiveView.Text = Ac.Mui.Localization.GetString("menuItemIsolateSelectedElementsInActiveView");
                    this.menuItemIsolateSelectedElementsInActiveView.Click += new System.EventHandler(this.menuItemIsolateSelectedElementsInActiveView_Click);
                    trvContextMenu.Items.Add(this.menuItemIsolateSelectedElementsInActiveView);


                    this.menuItemUnhideHiddenElements = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuItemUnhideHiddenElements.Name = "menuItemUnhideHiddenElements";
                    this.menuItemUnhideHiddenElements.Tag = "menuItemUnhideHiddenElements";
                    this.menuItemUnhideHiddenElements.Size = new System.Drawing.Size(203, 22);
                    this.menuItemUnhideHiddenElements.Text = Ac.Mui.Localization.GetString("menuItemUnhideHiddenElements");
                    this.menuItemUnhideHiddenElements.Click += new System.EventHandler(this.menuItemUnhideHiddenElements_Click);
                    trvContextMenu.Items.Add(this.menuItemUnhideHiddenElements);



                    this._elementBrowser.bidBrowser.TreeView.ContextMenuStrip = trvContextMenu;

                    // The handler runs each time the menu is about to show, so the per-node
                    // refresh item's Enabled state follows the node selected at that moment.
                    this._elementBrowser.bidBrowser.TreeView.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
                }
                catch
                {

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each click flips reversedSorting and installs a newly built tree controller that matches
        /// the new value, then rebuilds the tree. Starting from false, the first click installs the
        /// reverse-space controller and the second installs a new standard one; no earlier
        /// controller instance is reused.
        /// </summary>
        void menuItemReverseOrdering_Click(object sender, System.EventArgs e)
        {
            this.reversedSorting = !this.reversedSorting;

            if (this.reversedSorting == true)
            {
                // The controller gets the browser reference before it is assigned as the browser's
                // controller and UpdateTree runs.
                var treeViewController = new SprinklerSystemIntersectTreeView_ReverseSpace_Controller();
                treeViewController.bidBrowser = this._elementBrowser.bidBrowser;
                this._elementBrowser.bidBrowser.treeViewController = treeViewController;

                this._elementBrowser.bidBrowser.UpdateTree();
            }
            else
            {
                var treeViewController = new SprinklerSystemIntersectTreeViewController();
                treeViewController.bidBrowser = this._elementBrowser.bidBrowser;
                this._elementBrowser.bidBrowser.treeViewController = treeViewController;

                this._elementBrowser.bidBrowser.UpdateTree();
            }
        }

        /// <summary>
        /// Rebuilds the tree after the grid's calculate command by calling RegenerateTree with
        /// false; any exception is dropped, so the click never reports an error.
        /// </summary>
        void menuItemCalculateValue_Click(object sender, System.EventArgs e)
        {
            try
            {
                this._elementBrowser.RegenerateTree(false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The view commands delegate to the browser's _bem object and do nothing while it is null.
        /// </summary>
        void menuItemShowElementById_Click(object sender, System.EventArgs e)
        {
            if (this._elementBrowser._bem != null)
            {
                this._elementBrowser._bem.ShowElement();
            }
        }

        private void menuItemIsolateSelectedElementsInActiveView_Click(object sender, System.EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.IsoleteSelectedElementsInDataGrid();
            }
        }

        private void menuItemUnhideHiddenElements_Click(object sender, System.EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.UnhideHiddenElemens();
            }
        }

        /// <summary>
        /// Refresh-all in the tree is always enabled. Refresh-element is enabled only for a
        /// selected node whose rows include at least one main element, meaning a row whose
        /// UNIQUE_ID appears in the ElementID column of the browser's ElementRelations table.
        /// Nothing changes if either item was never created.
        /// </summary>
        void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.menuItemRefreshElementInterferenceInTree != null && this.menuItemRefreshAllInterferenceInTree != null)
            {
                this.menuItemRefreshElementInterferenceInTree.Enabled = true;
                this.menuItemRefreshAllInterferenceInTree.Enabled = true;

                // With no selection there is no node to refresh, so only the per-node item is
                // disabled.
                if (this._elementBrowser.bidBrowser.TreeView.SelectedNode == null)
                {
                    this.menuItemRefreshElementInterferenceInTree.Enabled = false;
                }
                else
                {
                    // The parent, child-node and _treeRows checks below each clear the flag. When
                    // the node has a _treeRows entry, the row scan assigns the flag again, so the
                    // final value then depends only on that scan; a node without an entry ends
                    // disabled.
                    bool enableTheMenuCommand = true;

                    if (this._elementBrowser.bidBrowser.TreeView.SelectedNode.Parent == null)
                    {
                        enableTheMenuCommand = false;
                    }

                    if (this._elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes == null)
                    {
                        enableTheMenuCommand = false;
                    }
                    else
                    {
                        if (this._elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes != null && this._elementBrowser.bidBrowser.TreeView.SelectedNode.Nodes.Count == 0)
                        {
                            enableTheMenuCommand = false;
                        }
                    }

                    if (this._elementBrowser.bidBrowser._treeRows.ContainsKey(this._elementBrowser.bidBrowser.TreeView.SelectedNode) == false)
                    {
                        enableTheMenuCommand = false;
                    }
                    if (this._elementBrowser.bidBrowser.TreeView.SelectedNode != null)
                    {
                        if (this._elementBrowser.bidBrowser._treeRows.ContainsKey(this._elementBrowser.bidBrowser.TreeView.SelectedNode) == true)
                        {
                            var rows = this._elementBrowser.bidBrowser._treeRows[this._elementBrowser.bidBrowser.TreeView.SelectedNode];

                            if (rows != null && rows.Count > 0)
                            {
                                // The flag starts disabled and turns on at the first main element.
                                // Example: for rows with UNIQUE_IDs "a", "b", "c" where only "b"
                                // is an ElementID in ElementRelations, "a" leaves the flag false,
                                // "b" sets it true and the loop stops before "c".
                                enableTheMenuCommand = false;

                                foreach (System.Data.DataRow row in rows)
                                {
                                    // A row with no UNIQUE_ID column throws and is skipped, and a
                                    // non-string or empty value is ignored, so one bad row never
                                    // stops the scan.
                                    try
                                    {
                                        string selectedElementUniqueId = row["UNIQUE_ID"] as string;
                                        if (!string.IsNullOrEmpty(selectedElementUniqueId))
                                        {
                                            bool isMainElement = CheckIfElementIsMainElement(this._elementBrowser.bidBrowser.ElementRelations, selectedElementUniqueId);

                                            if (isMainElement)
                                            {
                                                enableTheMenuCommand = true;
                                                break;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            else
                            {
                                // A node whose entry holds no rows has nothing to refresh.
                                enableTheMenuCommand = false;
                            }
                        }
                    }

                    this.menuItemRefreshElementInterferenceInTree.Enabled = enableTheMenuCommand;
                }
            }
        }

        /// <summary>
        /// The tree and grid variants of each refresh command call the same shared method.
        /// </summary>
        void menuItemRefreshAllInterferenceInTree_Click(object sender, System.EventArgs e)
        {
            this.RefreshAllInterferenceData();
        }

        void menuItemRefreshElementInterferenceInTree_Click(object sender, System.EventArgs e)
        {
            this.RefreshSelectedElementsInterferenceCheckData();
        }

        void menuItemRefreshAllInterference_Click(object sender, System.EventArgs e)
        {
            this.RefreshAllInterferenceData();
        }

        /// <summary>
        /// Runs a fresh interference check over every element the browser still knows about and
        /// replaces the browser's results with the outcome. Elements come from the keys of
        /// ElementsDictionary plus the values of mainInterferenceCheckElements that are not already
        /// keys; any element whose Id cannot be read is treated as gone and left out. Nothing
        /// happens when ElementsDictionary is null. Any exception is shown in a message box instead
        /// of being swallowed.
        /// </summary>
        public void RefreshAllInterferenceData()
        {
            try
            {
                if (this._elementBrowser.bidBrowser.ElementsDictionary != null)
                {
                    // Capacity is sized for the dictionary keys; main elements appended later may
                    // grow the list.
                    List<Autodesk.Revit.DB.Element> allAvailableElements = new List<Autodesk.Revit.DB.Element>(this._elementBrowser.bidBrowser.ElementsDictionary.Count);

                    foreach (KeyValuePair<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>> keyValue in this._elementBrowser.bidBrowser.ElementsDictionary)
                    {
                        if (keyValue.Key != null)
                        {
                            bool exists = true;

                            try
                            {
                                // The Id is read only to probe the element. If the read throws,
                                // the element no longer exists for the check.
                                var elId = keyValue.Key.Id;
                            }
                            catch
                            {
                                exists = false;
                            }

                            if (exists == true)
                            {
                                allAvailableElements.Add(keyValue.Key);
                            }
                        }
                    }

                    if (this._elementBrowser.bidBrowser.mainInterferenceCheckElements != null && this._elementBrowser.bidBrowser.mainInterferenceCheckElements.Count > 0)
                    {
                        foreach (KeyValuePair<long, Autodesk.Revit.DB.Element> keyValue in this._elementBrowser.bidBrowser.mainInterferenceCheckElements)
                        {
                            bool exists = true;

                            try
                            {
                                // Elements already taken from the dictionary keys are skipped so
                                // each is checked once. A throw from the lookup or the Id read
                                // also skips the element.
                                if (this._elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(keyValue.Value))
                                {
                                    exists = false;
                                }
                                else
                                {
                                    var elId = keyValue.Value.Id;
                                }
                            }
                            catch
                            {
                                exists = false;
                            }

                            if (exists == true)
                            {
                                allAvailableElements.Add(keyValue.Value);
                            }
                        }
                    }

                    // An empty list means every known element is gone, so the results are cleared
                    // instead of running a check on nothing.
                    if (allAvailableElements != null && allAvailableElements.Count > 0)
                    {
                        // The local refers to the browser's own dictionary.
                        // UpdateSpaceDependenceOfElemenets only overwrites values in it and never
                        // reassigns it, so the browser's element-to-space map changes in place
                        // even when the check yields no intersections.
                        Dictionary<long, long> elementSpaceDictionary = this._elementBrowser.bidBrowser.elementSpaceDictionary;

                        UpdateSpaceDependenceOfElemenets(ref elementSpaceDictionary, this._elementBrowser.uiApp);

                        // The utility gets the elements, the browser's run-manager table and the
                        // updated space map before InvokeInterferenceCheck. Redundant results are
                        // eliminated before the intersection dictionary is read.
                        InterferenceCheckUtilities interferenceCheckUtilities = new InterferenceCheckUtilities(this._elementBrowser.uiApp);
                        interferenceCheckUtilities.SetSelectedFamilyInstance = allAvailableElements;
                        interferenceCheckUtilities.InterferenceRunManager = this._elementBrowser.bidBrowser.InterferenceRunManagerTable;
                        interferenceCheckUtilities.elementSpaceDictionary = elementSpaceDictionary;
                        interferenceCheckUtilities.InvokeInterferenceCheck();

                        interferenceCheckUtilities.EliminateRedundantInterferenceElements(true);

                        if (interferenceCheckUtilities.GetElementIntersectionDictionary != null && interferenceCheckUtilities.GetElementIntersectionDictionary.Count > 0)
                        {
                            // GenerateTables runs before ElementRelations and AditionalInfo are
                            // read. All four browser fields are replaced together, so the tree is
                            // rebuilt from one run.
                            interferenceCheckUtilities.GenerateTables();
                            this._elementBrowser.bidBrowser.elementSpaceDictionary = elementSpaceDictionary;
                            this._elementBrowser.bidBrowser.ElementsDictionary = interferenceCheckUtilities.GetElementIntersectionDictionary;
                            this._elementBrowser.bidBrowser.ElementRelations = interferenceCheckUtilities.ElementRelations;
                            this._elementBrowser.bidBrowser.AdditionalInfo = interferenceCheckUtilities.AditionalInfo;

                            this._elementBrowser.RegenerateTreeInterferenceWithTable(false);
                        }
                        else
                        {
                            // With no intersections, only the element dictionary is emptied; the
                            // relations and info tables keep their previous rows when the tree is
                            // rebuilt.
                            this._elementBrowser.bidBrowser.ElementsDictionary.Clear();

                            this._elementBrowser.RegenerateTreeInterferenceWithTable(false);
                        }
                    }
                    else
                    {
                        this._elementBrowser.bidBrowser.ElementsDictionary.Clear();

                        this._elementBrowser.RegenerateTreeInterferenceWithTable(false);
                    }


                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        void menuItemRefreshElementInterference_Click(object sender, System.EventArgs e)
        {
            this.RefreshSelectedElementsInterferenceCheckData();
        }

        /// <summary>
        /// Reruns the check only for the main elements listed under the selected tree node and
        /// merges the outcome into the browser's existing results. It needs a selected node, a
        /// non-empty ElementsDictionary and a non-empty _treeRows. A node missing from _treeRows
        /// makes the indexer throw, and that exception, like every other here, is swallowed, so the
        /// command silently does nothing. Rows whose element is not a main element, or whose
        /// "ZALTEZAElementHid" column holds no ElementInfoCS with an element, contribute nothing.
        /// </summary>
        private void RefreshSelectedElementsInterferenceCheckData()
        {
            try
            {
                if (this._elementBrowser.bidBrowser.TreeView.SelectedNode != null && this._elementBrowser.bidBrowser.ElementsDictionary != null &&
                    this._elementBrowser.bidBrowser.ElementsDictionary.Count > 0 && this._elementBrowser.bidBrowser._treeRows != null && this._elementBrowser.bidBrowser._treeRows.Count > 0)
                {
                    var selectedNode = this._elementBrowser.bidBrowser.TreeView.SelectedNode;
                    var rows = this._elementBrowser.bidBrowser._treeRows[selectedNode];
                    // Collects the UNIQUE_IDs of the main elements found. They are later passed on
                    // so those elements' old relation rows can be removed before new ones are
                    // added.
                    HashSet<string> initialElementUids = new HashSet<string>();


                    if (rows != null && rows.Count > 0)
                    {
                        List<Autodesk.Revit.DB.Element> initialSelectedElements = new List<Autodesk.Revit.DB.Element>();

                        foreach (System.Data.DataRow row in rows)
                        {
                            try
                            {
                                string selectedElementUniqueId = row["UNIQUE_ID"] as string;
                                if (!string.IsNullOrEmpty(selectedElementUniqueId))
                                {
                                    bool isMainElement = CheckIfElementIsMainElement(this._elementBrowser.bidBrowser.ElementRelations, selectedElementUniqueId);

                                    if (isMainElement)
                                    {
                                        var dataCS = row["ZALTEZAElementHid"] as LanmeNo.ElementExtentions.ElementInfoCS;
                                        if (dataCS != null && dataCS.Element != null)
                                        {
                                            initialSelectedElements.Add(dataCS.Element);

                                            if (!initialElementUids.Contains(selectedElementUniqueId))
                                            {
                                                initialElementUids.Add(selectedElementUniqueId);
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }

                        }

                        // If no row yields a main element, nothing is refreshed and the tree is
                        // left as it is.
                        if (initialSelectedElements != null && initialSelectedElements.Count > 0)
                        {
                            List<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>(1);

                            // Elements whose Id can no longer be read are dropped. If none remain,
                            // the stored results are pruned instead of rechecked.
                            foreach (Autodesk.Revit.DB.Element el in initialSelectedElements)
                            {
                                bool exists = true;

                                try
                                {
                                    var elId = el.Id;
                                }
                                catch
                                {
                                    exists = false;
                                }

                                if (exists == true)
                                {
                                    elements.Add(el);
                                }

                            }

                            if (elements != null && elements.Count > 0)
                            {
                                this.UpdateElementsIntersections(initialElementUids, elements);

                                this._elementBrowser.RegenerateTreeInterferenceWithTable(false);
                            }
                            else
                            {
                                this.CleanElementsIntersections();

                                this._elementBrowser.RegenerateTreeInterferenceWithTable(false);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Drops deleted elements from the stored results without running a new check. It rebuilds
        /// ElementsDictionary keeping only keys whose Id can be read and filters each value list
        /// the same way; a null list becomes an empty one. It then remaps spaces and regenerates
        /// the relations and info tables from that pruned dictionary. Example: {A: [B, C]} where C
        /// was deleted becomes {A: [B]}; if A was deleted, the whole entry goes. ElementsDictionary
        /// must be non-null, which the per-node refresh checks before calling.
        /// </summary>
        private void CleanElementsIntersections()
        {
            Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>> elementsDictionary = new Dictionary<Autodesk.Revit.DB.Element, List<Autodesk.Revit.DB.Element>>();

            foreach (var key in this._elementBrowser.bidBrowser.ElementsDictionary)
            {
                if (key.Key != null)
                {
                    bool exists = true;

                    try
                    {
                        var elId = key.Key.Id;
                    }
                    catch
                    {
                        exists = false;
                    }

                    if (exists == true)
                    {
                        List<Autodesk.Revit.DB.Element> dependectElements = new List<Autodesk.Revit.DB.Element>();

                        if (key.Value != null)
                        {
                            foreach (var v in key.Value)
                            {
                                bool exists2 = true;

                                try
                                {
                                    var elId = v.Id;
                                }
                                catch
                                {
                                    exists2 = false;
                                }

                                if (exists2 == true)
                                {
                                    dependectElements.Add(v);
                                }
                            }
                        }

                        elementsDictionary.Add(key.Key, dependectElements);
                    }

                }
            }

            if (this._elementBrowser.bidBrowser.ElementsDictionary != null)
            {
                // The old dictionary instance is emptied before the new one takes its place, so
                // any other holder of the old instance sees it empty.
                this._elementBrowser.bidBrowser.ElementsDictionary.Clear();

            }
            this._elementBrowser.bidBrowser.ElementsDictionary = elementsDictionary;

            Dictionary<long, long> elementSpaceDictionary = this._elementBrowser.bidBrowser.elementSpaceDictionary;

            UpdateSpaceDependenceOfElemenets(ref elementSpaceDictionary, this._elementBrowser.uiApp);

            InterferenceCheckUtilities interferenceCheckUtilities = new InterferenceCheckUtilities(this._elementBrowser.uiApp);

            interferenceCheckUtilities.elementSpaceDictionary = elementSpaceDictionary;
            // The utility is handed the pruned dictionary as its intersection result instead of
            // running InvokeInterferenceCheck, so GenerateTables works only from what survived.
            interferenceCheckUtilities.GetElementIntersectionDictionary = this._elementBrowser.bidBrowser.ElementsDictionary;
            interferenceCheckUtilities.GenerateTables();

            this._elementBrowser.bidBrowser.ElementRelations = interferenceCheckUtilities.ElementRelations;
            this._elementBrowser.bidBrowser.AdditionalInfo = interferenceCheckUtilities.AditionalInfo;
        }


        /// <summary>
        /// Replaces the stored results of the given elements with a fresh check of just those
        /// elements. The check runs first. Then the elements' old relation rows are removed by
        /// UNIQUE_ID and their keys are dropped from ElementsDictionary, so if the new run finds no
        /// intersections they simply disappear from the results. Otherwise the new relation and
        /// info rows are appended to the browser's tables and the new dictionary entries are merged
        /// in.
        /// </summary>
        private void UpdateElementsIntersections(HashSet<string> initialElementUids, List<Autodesk.Revit.DB.Element> initialSelectedElements)
        {
            Dictionary<long, long> elementSpaceDictionary = this._elementBrowser.bidBrowser.elementSpaceDictionary;

            UpdateSpaceDependenceOfElemenets(ref elementSpaceDictionary, this._elementBrowser.uiApp);

            InterferenceCheckUtilities interferenceCheckUtilities = new InterferenceCheckUtilities(this._elementBrowser.uiApp);
            interferenceCheckUtilities.SetSelectedFamilyInstance = initialSelectedElements;
            interferenceCheckUtilities.elementSpaceDictionary = elementSpaceDictionary;
            interferenceCheckUtilities.InterferenceRunManager = this._elementBrowser.bidBrowser.InterferenceRunManagerTable;
            interferenceCheckUtilities.InvokeInterferenceCheck();
            interferenceCheckUtilities.EliminateRedundantInterferenceElements(true);

            this._elementBrowser.bidBrowser.RemoveRowsFromRelatedElement(initialElementUids);
            foreach (var el in initialSelectedElements)
            {
                if (this._elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(el) == true)
                {
                    this._elementBrowser.bidBrowser.ElementsDictionary.Remove(el);
                }
            }

            if (interferenceCheckUtilities.GetElementIntersectionDictionary != null && interferenceCheckUtilities.GetElementIntersectionDictionary.Count > 0)
            {
                interferenceCheckUtilities.GenerateTables();

                if (interferenceCheckUtilities.ElementRelations != null)
                {
                    // Only ElementID and JoinsToElementID are copied into new rows of the
                    // browser's own table; a row that fails to be added is skipped.
                    foreach (System.Data.DataRow newRow in interferenceCheckUtilities.ElementRelations.Rows)
                    {
                        try
                        {
                            System.Data.DataRow rowData = this._elementBrowser.bidBrowser.ElementRelations.NewRow();
                            rowData["ElementID"] = newRow["ElementID"];
                            rowData["JoinsToElementID"] = newRow["JoinsToElementID"];
                            this._elementBrowser.bidBrowser.ElementRelations.Rows.Add(rowData);
                        }
                        catch
                        {
                        }
                    }
                }

                if (interferenceCheckUtilities.AditionalInfo != null)
                {
                    // Info rows are appended the same way, copying UNIQUE_ID and SpatialElementId.
                    foreach (System.Data.DataRow newRow in interferenceCheckUtilities.AditionalInfo.Rows)
                    {
                        try
                        {
                            System.Data.DataRow rowData = this._elementBrowser.bidBrowser.AdditionalInfo.NewRow();
                            rowData["UNIQUE_ID"] = newRow["UNIQUE_ID"];
                            rowData["SpatialElementId"] = newRow["SpatialElementId"];
                            this._elementBrowser.bidBrowser.AdditionalInfo.Rows.Add(rowData);
                        }
                        catch
                        {
                        }
                    }
                }

                // Keys the browser already has get the union of their old and new lists through
                // Enumerable.Union, which drops duplicates by the elements' default equality; new
                // keys are added with the utility's list. Example: existing [A, B] and new [B, C]
                // give [A, B, C]. A null existing list is treated as empty.
                foreach (var keyValue in interferenceCheckUtilities.GetElementIntersectionDictionary)
                {
                    if (keyValue.Key != null && keyValue.Value != null && keyValue.Value != null)
                    {
                        if (this._elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(keyValue.Key))
                        {
                            var existing = this._elementBrowser.bidBrowser.ElementsDictionary[keyValue.Key] ?? new List<Autodesk.Revit.DB.Element>();
                            this._elementBrowser.bidBrowser.ElementsDictionary[keyValue.Key] = existing.Union(keyValue.Value).ToList();
                        }
                        else
                        {
                            this._elementBrowser.bidBrowser.ElementsDictionary.Add(keyValue.Key, keyValue.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when relationsTable has at least one row whose ElementID equals uid. Single
        /// quotes in uid are doubled so they stay inside the filter's string literal: uid "a'b"
        /// gives the filter "[ElementID] = 'a''b'". A null uid yields "[ElementID] = ''". A null
        /// table or a missing column throws inside the try and gives false.
        /// </summary>
        public static bool CheckIfElementIsMainElement(System.Data.DataTable relationsTable, string uid)
        {
            bool isMainElement = false;

            try
            {
                string aux = "[ElementID] = '" + uid?.Replace("'", "''") + "'";
                System.Data.DataRow[] dataRows = relationsTable.Select(aux);
                if (dataRows != null)
                {
                    if (dataRows.Count() > 0)
                    {
                        isMainElement = true;
                    }
                }
            }
            catch
            {

            }

            return isMainElement;
        }

        /// <summary>
        /// Moves elements in the element-to-space map to the spatial elements whose bounding boxes
        /// they intersect. The distinct space ids already used as values are collected, and each
        /// space's intersecting elements are looked up. Every such element that is already a key
        /// gets that space as its value; no keys are added, and elements not found keep their
        /// value. When an element meets several boxes, the space visited last wins. Example: {10:
        /// 500, 11: 600, 12: 500} where only space 600's box contains element 12 becomes {10: 500,
        /// 11: 600, 12: 600}. A null or empty map is left alone, and a failure partway keeps the
        /// changes made before it.
        /// </summary>
        public static void UpdateSpaceDependenceOfElemenets(ref Dictionary<long, long> elementSpaceDic, Autodesk.Revit.UI.UIApplication uiApp)
        {
            if (elementSpaceDic != null && elementSpaceDic.Count > 0)
            {
                try
                {
                    var distingtSpatialIds = elementSpaceDic.Values.Distinct().ToList();

                    if (distingtSpatialIds != null && distingtSpatialIds.Count > 0)
                    {
                        Dictionary<long, List<long>> spaceElements = new Dictionary<long, List<long>>();
                        GetSpatialElementInsideElements(uiApp, distingtSpatialIds, spaceElements);

                        if (spaceElements != null && spaceElements.Count > 0)
                        {
                            foreach (KeyValuePair<long, List<long>> keyValue in spaceElements)
                            {
                                if (keyValue.Value != null && keyValue.Value.Count > 0)
                                {
                                    foreach (Int64 elId in keyValue.Value)
                                    {
                                        try
                                        {
                                            if (elementSpaceDic.ContainsKey(elId))
                                            {
                                                elementSpaceDic[elId] = keyValue.Key;
                                            }
                                        }
                                        catch
                                        {

                                        }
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
        }

        /// <summary>
        /// For each space id, fills spaceElements with the ids of all non-type, view-independent
        /// elements whose bounding box intersects the spatial element's model bounding box, taken
        /// with a null view. This is a box test, so an element outside an irregular space but
        /// inside its box is included. Ids that are not spatial elements, have no box or match
        /// nothing get no entry, and a failure for one id skips only that id. The ids must be
        /// distinct, since each is added as a key once.
        /// </summary>
        private static void GetSpatialElementInsideElements(Autodesk.Revit.UI.UIApplication uiApp, List<long> distingtSpatialIds, Dictionary<long, List<long>> spaceElements)
        {
            foreach (var id in distingtSpatialIds)
            {
                try
                {
                    var spatialElement = LanmeNo.ElementUtils.CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, id) as Autodesk.Revit.DB.SpatialElement;
                    if (spatialElement != null)
                    {
                        var box = spatialElement.get_BoundingBox(null);
                        if (box != null)
                        {
                            var outline = new Autodesk.Revit.DB.Outline(box.Min, box.Max);
                            if (outline != null)
                            {
                                Autodesk.Revit.DB.BoundingBoxIntersectsFilter boxFilter = new Autodesk.Revit.DB.BoundingBoxIntersectsFilter(outline);
                                if (boxFilter != null)
                                {
                                    var elementIdsInsideTheSpatialElement = new Autodesk.Revit.DB.FilteredElementCollector(uiApp.ActiveUIDocument.Document).WherePasses(boxFilter).WhereElementIsNotElementType().WhereElementIsViewIndependent().ToElementIds();
                                    if (elementIdsInsideTheSpatialElement != null)
                                    {
                                        if (elementIdsInsideTheSpatialElement.Count > 0)
                                        {
                                            spaceElements.Add(id, new List<Int64>());

                                            foreach (var elId in elementIdsInsideTheSpatialElement)
                                            {
                                                try
                                                {
                                                    if (elId != null)
                                                    {
                                                        spaceElements[id].Add(elId.IntOrLong());
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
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
        }
    }
}
