/*
 * Builds the interference browser's tree for a document. Each element named in the relation table
 * is placed under a path of grouping nodes, then under a node for the element itself, with its
 * related rows hung beneath it as leaves. UpdateTree drives the build, calling CreateNode for the
 * grouping path and CreateInsatnceNode for the element node. Every node that stands for rows is
 * recorded in the browser's _treeRows map. All state lives on the shared bidBrowser, whose tree
 * and map are rebuilt from scratch on each call.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify3.Classes;
using LanmeNo.Revit.Extentions.Common.Controls.Modify3.Interfaces;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB.Mechanical;
using System;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable;

class SprinklerSystemIntersectTreeViewController : ITreeViewController
{
    /// <summary>
    /// Must be assigned before UpdateTree runs; every read and write goes through this browser's
    /// tree view, data table, relation table and node-to-row map.
    /// </summary>
    public BidBrowserModify2 bidBrowser;
    public void UpdateTree(List<string> groupFields)
    {
        // Both are cleared together because _treeRows is keyed by TreeNode instances, and nodes
        // removed from the tree would otherwise keep stale row lists.
        bidBrowser._treeRows.Clear();
        bidBrowser.treeView.Nodes.Clear();
        TreeNode rootNode;
        // The root shows the project name when a document with a non-empty project name is open,
        // and a localized generic caption otherwise.
        if (bidBrowser.DocH != null && bidBrowser.DocH.Doc != null && bidBrowser.DocH.Doc.ProjectInformation != null && !string.IsNullOrEmpty(bidBrowser.DocH.Doc.ProjectInformation.Name))
        {
            rootNode = bidBrowser.treeView.Nodes.Add(bidBrowser.DocH.Doc.ProjectInformation.Name);
        }
        else
        {
            rootNode = bidBrowser.treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));
        }
        // Start with the root node
        TreeNode currentNode = rootNode;

        // Track processed rows to avoid duplicates
        var processedRows = new HashSet<string>();

        // Iterate over relations
        foreach (DataRow relation in bidBrowser.ElementRelations.Rows)
        {
            // The ElementID value is both the de-duplication key and the unique id for the row
            // lookup, so an element named by several relation rows is built once, with all its
            // related rows gathered by GetRelatedRowsInterference.
            var element_id = relation["ElementID"].ToString();
            if (!processedRows.Contains(element_id))
            {
                processedRows.Add(element_id);
                // Add the parent node
                DataRow dr = bidBrowser.GetDataRowUniqueID(bidBrowser._dataTable, element_id);
                // Each element starts its grouping path from the root again; group nodes can still
                // be shared because CreateNode searches existing children before adding new ones.
                currentNode = rootNode;
                List<DataRow> joinsToRows = bidBrowser.GetRelatedRowsInterference(element_id, ref bidBrowser._dataTable);
                // With addToTreeRows false the grouping leaf gets a _treeRows entry but not this
                // row; the row is attached to the element node created next instead.
                currentNode = CreateNode(groupFields, currentNode, dr, false, element_id);
                // currentNode becomes the element node, or stays the grouping leaf when the row
                // carries no element, and the related rows below are added under whichever is
                // returned.
                currentNode = CreateInsatnceNode(currentNode, dr);

                // Add the joined row as a child node
                if (joinsToRows != null && joinsToRows.Count > 0)
                {
                    foreach (DataRow joinsToRow in joinsToRows)
                    {
                        TreeNode joinsToNode = null;
                        TreeViewTag nodeTag = null;
                        ElementInfoCS spatial = joinsToRow["ZALTEZAElementHid"] as ElementInfoCS;
                        if (spatial != null && spatial.Element != null)
                        {
                            string categoryName = "";
                            string familyName = "";
                            string familyTypeName = "";
                            Space space = null;
                            ElementInfoUtils.GetFamilyAndTypeInfo(spatial.Element, ref categoryName, ref familyName, ref familyTypeName, ref space, false);
                            // For a type named TypeA and element id 4021 the text reads "TypeA;
                            // ID : 4021"; rows without an element fall back to their unique id as
                            // text.
                            joinsToNode = currentNode.Nodes.Add(familyTypeName + ";  ID : " + spatial.Element.Id.IntOrLong().ToString()); // Child node text
                            nodeTag = new TreeViewTag(joinsToRow["UNIQUE_ID"].ToString(), joinsToRow["UNIQUE_ID"].ToString());
                        }
                        else
                        {
                            joinsToNode = currentNode.Nodes.Add(joinsToRow["UNIQUE_ID"].ToString()); // Child node text
                            nodeTag = new TreeViewTag(joinsToRow["UNIQUE_ID"].ToString(), joinsToRow["UNIQUE_ID"].ToString());
                        }
                        joinsToNode.Tag = nodeTag;
                        // Map the child node to its row
                        if (!bidBrowser._treeRows.ContainsKey(joinsToNode))
                        {
                            bidBrowser._treeRows.Add(joinsToNode, new List<DataRow>());
                        }
                        bidBrowser._treeRows[joinsToNode].Add(joinsToRow);
                    }
                }
            }
        }
        // Expand the node
        if (bidBrowser.treeView.Nodes != null && rootNode.Nodes.Count > 0)
        {
            // Expands the root and, when the first group under it has children, each top-level
            // group and its direct children, leaving deeper levels collapsed.
            bidBrowser.treeView.Nodes[0].Expand();
            if (bidBrowser.treeView.Nodes[0].Nodes != null && rootNode.Nodes[0].Nodes.Count > 0)
            {
                foreach (TreeNode subNode in bidBrowser.treeView.Nodes[0].Nodes)
                {
                    subNode.Expand();
                    if (subNode.Nodes != null && subNode.Nodes.Count > 0)
                    {
                        foreach (var subNode2 in subNode.Nodes)
                        {
                            ((TreeNode)subNode2).Expand();
                        }
                    }
                }
            }
            bidBrowser.treeView.SelectedNode = bidBrowser.treeView.Nodes[0];
        }
        if (bidBrowser.SortTreeView)
        {
            // With sorting enabled, the data table's default-view sort expression is cleared after
            // the rebuild.
            bidBrowser._dataTable.DefaultView.Sort = "";
        }
    }

    // Creates nested nodes based on grouping fields
    private TreeNode CreateNode(List<string> groupingFields, TreeNode parent, DataRow dr, bool addToTreeRows = true, string uid = "")
    {
        // A null row leaves parent untouched and registers nothing, so the caller's next step
        // hangs off the node it passed in. Otherwise one level is walked or created for each
        // grouping field that is a column of the data table; fields without a column are skipped,
        // so the depth equals the number of matching fields.
        if (dr != null)
        {
            foreach (string field in groupingFields)
            {
                if (bidBrowser._dataTable.Columns.Contains(field))
                {
                    var value = dr[field];
                    if (!string.IsNullOrEmpty(uid))
                    {
                        // When a uid is given, space and room name or number fields take their
                        // value from the spatial element found through the relation data for that
                        // uid; if none is found the row's own value stays.
                        if (field.Equals("Space Name") || field.Equals("Space Number") || field.Equals("Room Name") || field.Equals("Room Number"))
                        {
                            SpatialElement sp = bidBrowser.GetSpatialElementFromReletions(uid);
                            if (sp != null)
                            {
                                value = field.EndsWith("Number") ? sp.Number : sp.Name;
                            }
                        }
                    }
                    TreeNode node = null;

                    // Search parent.Nodes for existing node
                    foreach (TreeNode child in parent.Nodes)
                    {
                        var tt = child.Tag as TreeViewTag;
                        // Children are searched in order and the first whose tag's FieldValue
                        // equals the value is reused; children without a TreeViewTag are never
                        // matched.
                        if (tt != null) if (value.Equals(tt.FieldValue))
                        {
                            node = child;
                            break;
                        }
                    }
                    // Create a new node if needed
                    if (node == null)
                    {
                        TreeViewTag tvt = null;
                        string NodeHead = "";
                        System.Drawing.Color nodeColor = System.Drawing.Color.Black;
                        // DBNull cells also land here, since their ToString is empty, and get the
                        // localized empty caption while the tag keeps the raw value.
                        if (value == null || string.IsNullOrEmpty(value.ToString()))
                        {
                            node = parent.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                            tvt = new TreeViewTag(field, value, NodeHead, nodeColor);
                        }
                        else if (NodeHead !="")
                        {
                            node = parent.Nodes.Add(NodeHead);
                            tvt = new TreeViewTag(field, value, NodeHead, nodeColor);
                        }
                        else
                        {
                            node = parent.Nodes.Add(value.ToString());
                            tvt = new TreeViewTag(field, value, NodeHead, nodeColor);
                        }
                        node.Tag = tvt;
                        node.ForeColor = nodeColor;
                    }

                    parent = node; // Move deeper into the tree
                }
            }
            // Map the final leaf node to the row
            if (!bidBrowser._treeRows.ContainsKey(parent))
            {
                // The leaf is registered even when no row is added, so every grouping leaf reached
                // has an entry in the map.
                bidBrowser._treeRows.Add(parent, new List<DataRow>());
            }
            if (addToTreeRows)
            {
                bidBrowser._treeRows[parent].Add(dr);
            }
        }
        return parent;
    }
    /// <summary>
    /// Adds a node for the row's own element below parent, maps it to the row and returns it; when
    /// the hidden element cell holds no element, parent comes back unchanged. A null row or any
    /// other failure is swallowed, and the node reached so far is returned.
    /// </summary>
    private TreeNode CreateInsatnceNode(TreeNode parent, DataRow dr)
    {
        try
        {
            ElementInfoCS spatial = dr["ZALTEZAElementHid"] as ElementInfoCS;
            if (spatial != null)
            {
                if(spatial.Element != null)
                {
                    string categoryName = "";
                    string familyName = "";
                    string familyTypeName = "";
                    Space space = null;
                    ElementInfoUtils.GetFamilyAndTypeInfo(spatial.Element, ref categoryName, ref familyName, ref familyTypeName, ref space, false);
                    parent = parent.Nodes.Add(familyTypeName + ";  ID : " + spatial.Element.Id.IntOrLong().ToString());
                    parent.Tag = new TreeViewTag(dr["UNIQUE_ID"].ToString(), dr["UNIQUE_ID"].ToString());
                    if (!bidBrowser._treeRows.ContainsKey(parent))
                    {
                        bidBrowser._treeRows.Add(parent, new List<DataRow>());
                    }
                    bidBrowser._treeRows[parent].Add(dr);
                }
            }
        }
        catch
        {

        }
        return parent;
    }
}
