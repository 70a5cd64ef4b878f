/*
 * Extends the common grid commands for the interference element browser. It hooks the existing
 * calculate-value grid item and gives the browser's tree view its own context menu. That menu
 * re-runs the interference check for one element or for all, and shows, isolates or unhides
 * elements. Every refresh path reads and rewrites the browser's shared ElementsDictionary, which
 * maps each checked element to the elements it intersects, then calls RegenerateTree(false) so the
 * tree shows the new map. InitalizeMenuCommands must run before any handler fires, because it
 * creates the items that the Opening handler enables or disables. An element counts as usable only
 * when reading its Id does not throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Utilities;

using Ac.Mui;

using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Override Modify2CommonCommandsCntroller for using it in the select elements in interference dialog.
    /// </summary>
    public class Modify2CommonCommandsForInterference : Modify2CommonCommandsCntroller
    {
        private System.Windows.Forms.ToolStripMenuItem menuItemRefreshElementInterference;
        private System.Windows.Forms.ToolStripMenuItem menuItemRefreshAllInterference;
        /// <summary>
        /// Tree-menu item that re-runs the check for the element behind the selected node; its
        /// Enabled state is recalculated each time the menu opens.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuItemRefreshElementInterferenceInTree;
        private System.Windows.Forms.ToolStripMenuItem menuItemRefreshAllInterferenceInTree;

        private System.Windows.Forms.ToolStripMenuItem menuItemShowElementById;
        private System.Windows.Forms.ToolStripMenuItem menuItemIsolateSelectedElementsInActiveView;
        private System.Windows.Forms.ToolStripMenuItem menuItemUnhideHiddenElements;

        public Modify2CommonCommandsForInterference()
        {
        }

        /// <summary>
        /// Overriden to handle the specific commands for interference check for elements.
        /// </summary>
        public override void InitalizeMenuCommands()
        {
            try
            {
                // The calculate-value item lives on the grid menu owned by the base controller;
                // when no item of that name exists, nothing is hooked and the tree menu below is
                // still built.
                var menuItem = GuiControlUtils.GetToolStripMenuItemByName(GridContextMenu.Items, "miCalculateValue");
                if (menuItem != null)
                {
                    menuItem.Click += new EventHandler(this.menuItemCalculateValue_Click);
                }

                try
                {
                    // A fresh ContextMenuStrip replaces whatever menu the tree view had, so the
                    // tree shows only these five items and one separator.
                    var cms = new System.Windows.Forms.ContextMenuStrip();

                    menuItemRefreshElementInterferenceInTree = new System.Windows.Forms.ToolStripMenuItem();
                    menuItemRefreshElementInterferenceInTree.Name = "menuItemRefreshElementInterferenceInTree";
                    menuItemRefreshElementInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    menuItemRefreshElementInterferenceInTree.Text = Localization.GetString("menuItemRefreshElementInterference");
                    menuItemRefreshElementInterferenceInTree.Click += new EventHandler(this.menuItemRefreshElementInterferenceInTree_Click);
                    cms.Items.Add(menuItemRefreshElementInterferenceInTree);

                    menuItemRefreshAllInterferenceInTree = new System.Windows.Forms.ToolStripMenuItem();
                    menuItemRefreshAllInterferenceInTree.Name = "menuItemRefreshAllInterferenceInTree";
                    menuItemRefreshAllInterferenceInTree.Size = new System.Drawing.Size(203, 22);
                    menuItemRefreshAllInterferenceInTree.Text = Localization.GetString("menuItemRefreshAllInterference");
                    menuItemRefreshAllInterferenceInTree.Click += new EventHandler(this.menuItemRefreshAllInterferenceInTree_Click);
                    cms.Items.Add(menuItemRefreshAllInterferenceInTree);

                    cms.Items.Add(new System.Windows.Forms.ToolStripSeparator());

                    menuItemShowElementById = new System.Windows.Forms.ToolStripMenuItem();
                    menuItemShowElementById.Name = "menuItemShowElementById";
                    menuItemShowElementById.Tag = "menuItemShowElementById";
                    menuItemShowElementById.Size = new System.Drawing.Size(203, 22);
                    menuItemShowElementById.Text = Localization.GetString("menuItemShowElementById");
                    menuItemShowElementById.Click += new EventHandler(menuItemShowElementById_Click);
                    cms.Items.Add(menuItemShowElementById);

                    menuItemIsolateSelectedElementsInActiveView = new System.Windows.Forms.ToolStripMenuItem();
                    menuItemIsolateSelectedElementsInActiveView.Name = "menuItemIsolateSelectedElementsInActiveView";
                    menuItemIsolateSelectedElementsInActiveView.Tag = "menuItemIsolateSelectedElementsInActiveView";
                    menuItemIsolateSelectedElementsInActiveView.Size = new System.Drawing.Size(203, 22);
                    menuItemIsolateSelectedElementsInActiveView.Text = Localization.GetString("menuItemIsolateSelectedElementsInActiveView");
                    menuItemIsolateSelectedElementsInActiveView.Click += new EventHandler(menuItemIsolateSelectedElementsInActiveView_Click);
                    cms.Items.Add(menuItemIsolateSelectedElementsInActiveView);

                    menuItemUnhideHiddenElements = new System.Windows.Forms.ToolStripMenuItem();
                    menuItemUnhideHiddenElements.Name = "menuItemUnhideHiddenElements";
                    menuItemUnhideHiddenElements.Tag = "menuItemUnhideHiddenElements";
                    menuItemUnhideHiddenElements.Size = new System.Drawing.Size(203, 22);
                    menuItemUnhideHiddenElements.Text = Localization.GetString("menuItemUnhideHiddenElements");
                    menuItemUnhideHiddenElements.Click += new EventHandler(menuItemUnhideHiddenElements_Click);
                    cms.Items.Add(menuItemUnhideHiddenElements);

                    _elementBrowser.bidBrowser.TreeView.ContextMenuStrip = cms;
                    // Opening fires each time the menu is about to appear, so the element-refresh
                    // item is enabled or disabled against the selection current at that moment.
                    _elementBrowser.bidBrowser.TreeView.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
                }
                catch
                { }
            }
            catch
            { }
        }

        /// <summary>
        /// Rebuilds the tree from the current ElementsDictionary without running the interference
        /// check again.
        /// </summary>
        private void menuItemCalculateValue_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                _elementBrowser.RegenerateTree(false);
            }
            catch
            { }
        }

        /// <summary>
        /// The show, isolate and unhide commands delegate to the browser's _bem and do nothing
        /// while it is null.
        /// </summary>
        void menuItemShowElementById_Click(object sender, EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.ShowElement();
            }
        }

        void menuItemIsolateSelectedElementsInActiveView_Click(object sender, EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.IsoleteSelectedElementsInDataGrid();
            }
        }

        void menuItemUnhideHiddenElements_Click(object sender, EventArgs e)
        {
            if (_elementBrowser._bem != null)
            {
                _elementBrowser._bem.UnhideHiddenElemens();
            }
        }

        /// <summary>
        /// Resets both refresh items to enabled, then narrows the single-element refresh. With no
        /// selection it is disabled and the handler returns, leaving refresh-all enabled. Otherwise
        /// it stays enabled only when the node the refresh resolves to (the parent of a child node,
        /// or a root node itself) is a key in _treeRows.
        /// </summary>
        void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (menuItemRefreshElementInterferenceInTree != null && menuItemRefreshAllInterferenceInTree != null)
            {
                menuItemRefreshElementInterferenceInTree.Enabled = true;
                menuItemRefreshAllInterferenceInTree.Enabled = true;

                if (_elementBrowser.bidBrowser.TreeView.SelectedNode == null)
                {
                    menuItemRefreshElementInterferenceInTree.Enabled = false;
                    return;
                }
                bool value = true;
                System.Windows.Forms.TreeNode node = _elementBrowser.bidBrowser.TreeView.SelectedNode;
                if (node.Parent != null)
                {
                    node = node.Parent;
                }
                // The node checked here is the one the refresh resolves to before its own lookup.
                if (_elementBrowser.bidBrowser._treeRows.ContainsKey(node) == false)
                {
                    value = false;
                }

                menuItemRefreshElementInterferenceInTree.Enabled = value;
            }
        }

        void menuItemRefreshAllInterferenceInTree_Click(object sender, EventArgs e)
        {
            RefreshAllInterferenceData();
        }

        /// <summary>
        /// The tree-menu refresh items call the same shared refresh methods as the grid handlers.
        /// </summary>
        void menuItemRefreshElementInterferenceInTree_Click(object sender, EventArgs e)
        {
            RefreshSelectedElementsInterferenceCheckData();
        }

        void menuItemRefreshAllInterference_Click(System.Object sender, System.EventArgs e)
        {
            RefreshAllInterferenceData();
        }

        /// <summary>
        /// Re-runs the interference check for every element in the browser, plus any main check
        /// element not yet listed, and replaces ElementsDictionary with the result. Nothing happens
        /// while ElementsDictionary is null or empty, even if main check elements exist.
        /// </summary>
        public void RefreshAllInterferenceData()
        {
            try
            {
                if (_elementBrowser.bidBrowser.ElementsDictionary != null && _elementBrowser.bidBrowser.ElementsDictionary.Count > 0)
                {
                    List<Element> listOfElements = new List<Element>(_elementBrowser.bidBrowser.ElementsDictionary.Count);

                    foreach (KeyValuePair<Element, List<Element>> keyAndValuePair in _elementBrowser.bidBrowser.ElementsDictionary)
                    {
                        if (keyAndValuePair.Key != null)
                        {
                            bool isValid = true;
                            // Reading Id serves as a validity probe: an element whose Id cannot be
                            // read is left out of the run.
                            try
                            {
                                ElementId elementId = keyAndValuePair.Key.Id;
                            }
                            catch
                            {
                                isValid = false;
                            }
                            if (isValid == true)
                            {
                                listOfElements.Add(keyAndValuePair.Key);
                            }
                        }
                    }
                    if (_elementBrowser.bidBrowser.mainInterferenceCheckElements != null && _elementBrowser.bidBrowser.mainInterferenceCheckElements.Count > 0)
                    {
                        foreach (KeyValuePair<long, Element> KeyAndElementPair in _elementBrowser.bidBrowser.mainInterferenceCheckElements)
                        {
                            bool isValid = true;
                            try
                            {
                                // Elements that are already keys of ElementsDictionary are skipped
                                // so they are not listed twice; a null value makes this lookup or
                                // the Id read throw, which also skips it.
                                if (_elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(KeyAndElementPair.Value))
                                {
                                    isValid = false;
                                }
                                ElementId elementId = KeyAndElementPair.Value.Id;
                            }
                            catch
                            {
                                isValid = false;
                            }
                            if (isValid == true)
                            {
                                listOfElements.Add(KeyAndElementPair.Value);
                            }
                        }
                    }
                    if (listOfElements != null && listOfElements.Count > 0)
                    {
                        // The check is given the collected elements together with the browser's
                        // space dictionary and run manager. It is then run and pruned by
                        // EliminateRedundantInterferenceElements(true) before its result is read.
                        InterferenceCheckUtilities icu = new InterferenceCheckUtilities(_elementBrowser.uiApp);
                        icu.SetSelectedFamilyInstance = listOfElements;
                        icu.elementSpaceDictionary = _elementBrowser.bidBrowser.elementSpaceDictionary;
                        icu.InterferenceRunManager = _elementBrowser.bidBrowser.InterferenceRunManager;

                        icu.InvokeInterferenceCheck();

                        icu.EliminateRedundantInterferenceElements(true);

                        // A null or empty result leaves the existing dictionary and tree untouched
                        // rather than clearing them.
                        if (icu.GetElementIntersectionDictionary != null && icu.GetElementIntersectionDictionary.Count > 0)
                        {
                            // The map is replaced wholesale by the check's result, not merged into
                            // the old one.
                            _elementBrowser.bidBrowser.ElementsDictionary = icu.GetElementIntersectionDictionary;

                            _elementBrowser.RegenerateTree(false);
                        }
                    }
                    else
                    {
                        // Reached only when every key failed the Id probe and no main check
                        // element qualified; the browser is then emptied and redrawn.
                        _elementBrowser.bidBrowser.ElementsDictionary.Clear();

                        _elementBrowser.RegenerateTree(false);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
                
        void menuItemRefreshElementInterference_Click(System.Object sender, System.EventArgs e)
        {
            RefreshSelectedElementsInterferenceCheckData();
        }

        /// <summary>
        /// Re-runs the check for the single element behind the selected tree node and merges the
        /// result into that element's entry. When that element can no longer be read, it instead
        /// prunes unreadable elements from the whole dictionary.
        /// </summary>
        void RefreshSelectedElementsInterferenceCheckData()
        {
            try
            {
                if (_elementBrowser.bidBrowser.TreeView.SelectedNode != null && 
                    _elementBrowser.bidBrowser.ElementsDictionary != null && _elementBrowser.bidBrowser.ElementsDictionary.Count > 0 && 
                    _elementBrowser.bidBrowser._treeRows != null && _elementBrowser.bidBrowser._treeRows.Count > 0)
                {
                    System.Windows.Forms.TreeNode cn = _elementBrowser.bidBrowser.TreeView.SelectedNode;
                    // A child node is mapped to its parent, one level only, so the rows looked up
                    // belong to the parent group; a root node is used as it is.
                    if (cn != null && cn.Parent != null)
                    {
                        cn = cn.Parent;
                    }
                    // A node missing from _treeRows makes this lookup throw, which ends the
                    // refresh in the outer catch with nothing changed.
                    List<System.Data.DataRow> lisOfDataRows = _elementBrowser.bidBrowser._treeRows[cn];
                    if (lisOfDataRows != null && lisOfDataRows.Count > 0)
                    {
                        // Only the first row of the group is read; its ZALTEZAElementHid column holds
                        // the ElementInfoCS whose element is checked again.
                        ElementInfoCS elementInfo = lisOfDataRows[0]["ZALTEZAElementHid"] as ElementInfoCS;
                        if (elementInfo != null && elementInfo.Element != null)
                        {
                            List<Element> listOfElements = new List<Element>(1);
                            bool isValid = true;
                            try
                            {
                                ElementId elementId = elementInfo.Element.Id;
                            }
                            catch
                            {
                                isValid = false;
                            }
                            if (isValid == true)
                            {
                                listOfElements.Add(elementInfo.Element);
                            }
                            // The list holds at most the one selected element, so a non-zero count
                            // means that element passed the Id probe.
                            if (listOfElements != null && listOfElements.Count > 0)
                            {
                                InterferenceCheckUtilities icu = new InterferenceCheckUtilities(_elementBrowser.uiApp);
                                icu.SetSelectedFamilyInstance = listOfElements;
                                icu.elementSpaceDictionary = _elementBrowser.bidBrowser.elementSpaceDictionary;
                                icu.InterferenceRunManager = _elementBrowser.bidBrowser.InterferenceRunManager;

                                icu.InvokeInterferenceCheck();

                                icu.EliminateRedundantInterferenceElements(true);

                                // The merge needs a non-empty result and the element to be a key
                                // already; otherwise nothing changes and the tree is not redrawn.
                                if (icu.GetElementIntersectionDictionary != null && icu.GetElementIntersectionDictionary.Count > 0 && _elementBrowser.bidBrowser.ElementsDictionary.ContainsKey(elementInfo.Element))
                                {
                                    if (_elementBrowser.bidBrowser.ElementsDictionary[elementInfo.Element] != null)
                                    {
                                        _elementBrowser.bidBrowser.ElementsDictionary[elementInfo.Element].Clear();
                                    }
                                    else
                                    {
                                        _elementBrowser.bidBrowser.ElementsDictionary[elementInfo.Element] = new List<Element>();
                                    }

                                    // Intersecting elements from every entry of the result are
                                    // appended to the selected element's list, whatever their key.
                                    // For example, a result of A→[B, C] and D→[E] leaves the list
                                    // as [B, C, E].
                                    foreach (KeyValuePair<Element, List<Element>> keyAndValuePair in icu.GetElementIntersectionDictionary)
                                    {
                                        if (keyAndValuePair.Key != null && keyAndValuePair.Value != null)
                                        {
                                            foreach (Element e in keyAndValuePair.Value)
                                            {
                                                _elementBrowser.bidBrowser.ElementsDictionary[elementInfo.Element].Add(e);
                                            }
                                        }
                                    }

                                    _elementBrowser.RegenerateTree(false);
                                }
                            }
                            else
                            {
                                // Runs when the selected element's Id cannot be read. It rebuilds
                                // the dictionary keeping only readable keys and, under each key,
                                // only readable intersecting elements; a null list becomes an
                                // empty one.
                                Dictionary<Element, List<Element>> newElementsDictionary = new Dictionary<Element, List<Element>>();
                                foreach (KeyValuePair<Element, List<Element>> keyAndValuePair in _elementBrowser.bidBrowser.ElementsDictionary)
                                {
                                    if (keyAndValuePair.Key != null)
                                    {
                                        bool isKeyValid = true;
                                        try
                                        {
                                            ElementId elementId = keyAndValuePair.Key.Id;
                                        }
                                        catch
                                        {
                                            isKeyValid = false;
                                        }
                                        if (isKeyValid == true)
                                        {
                                            List<Element> newValue = new List<Element>();
                                            if (keyAndValuePair.Value != null)
                                            {
                                                foreach (Element e in keyAndValuePair.Value)
                                                {
                                                    bool isValueValid = true;
                                                    try
                                                    {
                                                        ElementId elementId = e.Id;
                                                    }
                                                    catch
                                                    {
                                                        isValueValid = false;
                                                    }
                                                    if (isValueValid == true)
                                                    {
                                                        newValue.Add(e);
                                                    }
                                                }
                                            }
                                            newElementsDictionary.Add(keyAndValuePair.Key, newValue);
                                        }
                                    }
                                }
                                if (_elementBrowser.bidBrowser.ElementsDictionary != null)
                                {
                                    // The new dictionary holds its own lists, so clearing the old
                                    // one here does not empty the entries just copied.
                                    _elementBrowser.bidBrowser.ElementsDictionary.Clear();
                                }

                                _elementBrowser.bidBrowser.ElementsDictionary = newElementsDictionary;
                                _elementBrowser.RegenerateTree(false);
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
