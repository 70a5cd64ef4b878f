/*
 * Builds the reverse form of the interference tree, where each branch is keyed on the
 * JoinsToElementID side of a relation. UpdateTree chooses between two sources. Normally it walks
 * the relation table; when a space or room field is among the grouping fields, it first asks
 * FillElementsDictionaryWithSpatialeCategoryClashDependence for a map from spatial element id to
 * related element to key elements, and builds branches per space from that. In both modes the
 * CreateNode overloads lay out grouping nodes, CreateInsatnceNode adds the element's node, and the
 * related rows become leaves, each recorded in the browser's _treeRows map.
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

class SprinklerSystemIntersectTreeView_ReverseSpace_Controller : ITreeViewController
{
    /// <summary>
    /// Must be assigned before UpdateTree runs; every read and write goes through this browser's
    /// tree view, data tables, element dictionaries and node-to-row map.
    /// </summary>
    public BidBrowserModify2 bidBrowser;
    public void UpdateTree(List<string> groupFields)
    {
        // Cleared together because _treeRows is keyed by TreeNode instances that the tree clear
        // discards.
        bidBrowser._treeRows.Clear();
        bidBrowser.treeView.Nodes.Clear();
        TreeNode rootNode;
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

        // Any one of the four space or room fields switches to the per-space mode; the other
        // grouping fields play no part in the choice.
        bool isspaceNumber = false;
        foreach (var field in groupFields)
        {
            if (field.Equals("Space Name") || field.Equals("Space Number") || field.Equals("Room Name") || field.Equals("Room Number"))
            {
                isspaceNumber = true;
            }
        }
        Dictionary<long, Dictionary<Element, List<Element>>> ElementsDictionarywithSpatialID = null;
        if(isspaceNumber)
        {
            // A null or empty map, which includes any failure while building it, falls back to the
            // relation-table mode, where space and room fields are resolved through the uid-based
            // CreateNode overload instead.
            ElementsDictionarywithSpatialID = FillElementsDictionaryWithSpatialeCategoryClashDependence();
            if (ElementsDictionarywithSpatialID == null || (ElementsDictionarywithSpatialID != null && ElementsDictionarywithSpatialID.Count == 0))
            {
                isspaceNumber = false;
            }
        }
        if (!isspaceNumber)
        {
            foreach (DataRow relation in bidBrowser.ElementRelations.Rows)
            {
                // Each JoinsToElementID is built once even when several relation rows name it; its
                // related rows are gathered by GetRelatedRowsInterferenceReverse.
                var joinsToElementID = relation["JoinsToElementID"].ToString();
                if (!processedRows.Contains(joinsToElementID))
                {
                    processedRows.Add(joinsToElementID);
                    // Add the parent node
                    DataRow dr = bidBrowser.GetDataRowUniqueID(bidBrowser._dataTable, joinsToElementID);
                    // Each branch starts from the root again; shared group nodes are still found
                    // by CreateNode's child search.
                    currentNode = rootNode;
                    List<DataRow> joinsToRows = bidBrowser.GetRelatedRowsInterferenceReverse(joinsToElementID, ref bidBrowser._dataTable);
                    // With addToTreeRows false the grouping leaf gets a map entry but not this
                    // row; the row goes on the element node created next.
                    currentNode = CreateNode(groupFields, currentNode, dr, false, joinsToElementID);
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
                                // For a type named TypeA and element id 4021 the text reads
                                // "TypeA;  ID : 4021"; rows without an element show their unique
                                // id.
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
        }
        else
        {
            // Per-space mode: one pass per spatial id and, inside it, per related element. No
            // de-duplication is done here, so an element whose key elements lie in two spaces
            // appears once under each space's group path.
            foreach (KeyValuePair<long, Dictionary<Element, List<Element>>> entry in ElementsDictionarywithSpatialID)
            {
                if (entry.Value != null && entry.Value.Count > 0)
                {
                    foreach (KeyValuePair<Element, List<Element>> innerEntry in entry.Value)
                    {
                        // A failure anywhere in one entry is swallowed and the loop moves to the
                        // next; nodes already added for that entry stay in the tree.
                        try
                        {
                            // An entry whose key elements were all dropped while the map was built
                            // has an empty list and is skipped.
                            if (innerEntry.Key != null && innerEntry.Value.Count > 0)
                            {

                                // If no row matches this unique id, CreateNode returns the root
                                // unchanged and CreateInsatnceNode fails quietly on the null row,
                                // so the leaves below are added directly under the root.
                                var dr = bidBrowser.GetDataRowUniqueID(bidBrowser._dataTable, innerEntry.Key.UniqueId);
                                currentNode = rootNode;
                                List<DataRow> joinsToRows = new List<DataRow>();
                                foreach (var el in innerEntry.Value)
                                {
                                    // Elements with no row in the data table are left out of the
                                    // leaves.
                                    var dt = bidBrowser.GetRowByUNIQUEID(el.UniqueId, ref bidBrowser._dataTable);
                                    if (dt != null)
                                    {
                                        joinsToRows.Add(dt);
                                    }
                                }
                                // The spatial-id overload takes space and room values from the
                                // space this entry belongs to, so one element lands under a
                                // different group path for each space it is listed under.
                                currentNode = CreateNode(groupFields, currentNode, dr, entry.Key, false);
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
                        catch
                        {

                        }

                    }
                }
            }
        }
        // Expand the node
        if (bidBrowser.treeView.Nodes != null && rootNode.Nodes.Count > 0)
        {
            // Expands the root and, when its first group has children, each top-level group and
            // its direct children; deeper levels stay collapsed.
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
        // The root is selected even when it has no children.
        bidBrowser.treeView.SelectedNode = rootNode;
        if (bidBrowser.SortTreeView)
        {
            // With sorting enabled, the data table's default-view sort expression is cleared after
            // the rebuild.
            bidBrowser._dataTable.DefaultView.Sort = "";
        }
    }
    /// <summary>
    /// Used by the relation-table mode. A null row returns parent unchanged and registers nothing;
    /// otherwise one level is walked or created per grouping field that is a data-table column,
    /// with space and room fields resolved from the relation data for uid only when uid is
    /// non-empty.
    /// </summary>
    private TreeNode CreateNode(List<string> groupingFields, TreeNode parent, DataRow dr, bool addToTreeRows = true, string uid = "")
    {
        if (dr != null)
        {
            foreach (string field in groupingFields)
            {
                if (bidBrowser._dataTable.Columns.Contains(field))
                {
                    var value = dr[field];
                    if (!string.IsNullOrEmpty(uid))
                    {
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
                        // The first child whose tag's FieldValue equals the value is reused;
                        // children without a TreeViewTag are never matched.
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
                        else if (NodeHead != "")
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
    /// Used by the per-space mode; walks or creates one level per grouping field found in the data
    /// table, like the uid overload, but resolves space and room fields from spatialID whenever
    /// such a field occurs. Example: with fields Level and Space Number and spatialID naming a
    /// space numbered 101, a row on level L1 ends under root &gt; L1 &gt; 101. If no spatial
    /// element is found for the id, the row's own value is used.
    /// </summary>
    private TreeNode CreateNode(List<string> groupingFields, TreeNode parent, DataRow dr, long spatialID, bool addToTreeRows = true)
    {
        if (dr != null)
        {
            foreach (string field in groupingFields)
            {
                if (bidBrowser._dataTable.Columns.Contains(field))
                {
                    var value = dr[field];
                    if (field.Equals("Space Name") || field.Equals("Space Number") || field.Equals("Room Name") || field.Equals("Room Number"))
                    {
                        SpatialElement sp = bidBrowser.GetSpatialElement(spatialID);
                        if (sp != null)
                        {
                            value = field.EndsWith("Number") ? sp.Number : sp.Name;
                        }
                    }
                    TreeNode node = null;

                    // Search parent.Nodes for existing node
                    foreach (TreeNode child in parent.Nodes)
                    {
                        var tt = child.Tag as TreeViewTag;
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
                        // DBNull and empty values get the localized empty caption; the tag keeps
                        // the raw value.
                        if (value == null || string.IsNullOrEmpty(value.ToString()))
                        {
                            node = parent.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                            tvt = new TreeViewTag(field, value, NodeHead, nodeColor);
                        }
                        else if (NodeHead != "")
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
                // The leaf gets a map entry even when the row itself is not added.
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
                if (spatial.Element != null)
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
    /// <summary>
    /// Regroups the browser's ElementsDictionary, which maps each key element to a list of related
    /// elements, first by the space of the key element and then by the related element. Example:
    /// with A (id 10) mapped to [P (id 7)], B (id 11) mapped to [P], and A and B both in space S
    /// (id 500), the result is {500: {P: [A, B]}}, so UpdateTree makes P one element node under S's
    /// group path with A and B as its leaves. Any failure outside the inner handlers returns null.
    /// </summary>
    private Dictionary<long, Dictionary<Element, List<Element>>> FillElementsDictionaryWithSpatialeCategoryClashDependence()
    {
        try
        {
            // First pass: an id-to-element lookup over every key and every related element, taken
            // only from entries with a non-empty related list; the first element seen for an id
            // wins, and entries that throw are skipped.
            Dictionary<long, Element> elementsbyLongId = new Dictionary<long, Element>();
            foreach (var kvp in bidBrowser.ElementsDictionary)
            {
                try
                {
                    if (kvp.Key.Id != null && kvp.Value != null && kvp.Value.Count > 0)
                    {
                        if (!elementsbyLongId.ContainsKey(kvp.Key.Id.IntOrLong()))
                        {
                            elementsbyLongId.Add(kvp.Key.Id.IntOrLong(), (Element)kvp.Key);
                        }
                        foreach (var Element_elem in kvp.Value)
                        {
                            try
                            {
                                if (!elementsbyLongId.ContainsKey(Element_elem.Id.IntOrLong()))
                                {
                                    elementsbyLongId.Add(Element_elem.Id.IntOrLong(), (Element)Element_elem);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                catch
                {

                }
            }
            Dictionary<long, List<long>> elementID_spatialIDs = new Dictionary<long, List<long>>();
            foreach (var kvp in bidBrowser.ElementsDictionary)
            {
                try
                {
                    if (kvp.Key.Id != null && kvp.Value != null && kvp.Value.Count > 0)
                    {
                        foreach (var Element_elem in kvp.Value)
                        {
                            try
                            {
                                if (!elementID_spatialIDs.ContainsKey(Element_elem.Id.IntOrLong()))
                                {
                                    elementID_spatialIDs.Add(Element_elem.Id.IntOrLong(), new List<long>() { kvp.Key.Id.IntOrLong() });
                                }
                                else
                                {
                                    elementID_spatialIDs[Element_elem.Id.IntOrLong()].Add(kvp.Key.Id.IntOrLong());
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                catch
                {

                }
            }

            // Builds space id to related element id to list of key ids; a key whose space cannot
            // be resolved contributes nothing.
            Dictionary<long, Dictionary<long, List<long>>> spatialIDswCategoryaClashIDs = new Dictionary<long, Dictionary<long, List<long>>>();
            foreach (var kvp in bidBrowser.ElementsDictionary)
            {
                try
                {
                    if (kvp.Key.Id != null && kvp.Value != null && kvp.Value.Count > 0)
                    {
                        // The key's space comes from ElementInfoCS by default; an entry for the
                        // key in elementSpaceDictionary overrides it. If that lookup throws, the
                        // default stays, and an element that is not a SpatialElement gives null.
                        SpatialElement spatialElement = ElementInfoCS.GetSpatialElement(kvp.Key);
                        if (bidBrowser.elementSpaceDictionary != null && bidBrowser.elementSpaceDictionary.Count > 0 && bidBrowser.elementSpaceDictionary.ContainsKey(kvp.Key.Id.IntOrLong()))
                        {
                            try { spatialElement = CollectorUtils.GetElement(kvp.Key.Document, bidBrowser.elementSpaceDictionary[kvp.Key.Id.IntOrLong()]) as SpatialElement; } catch { }
                        }
                        if (spatialElement != null)
                        {
                            long spatialElement_id_long = spatialElement.Id.IntOrLong();
                            foreach (var Element_elem in kvp.Value)
                            {
                                try
                                {
                                    if (!spatialIDswCategoryaClashIDs.ContainsKey(spatialElement_id_long))
                                    {
                                        spatialIDswCategoryaClashIDs.Add(spatialElement_id_long, new Dictionary<long, List<long>>());
                                    }
                                    if (!spatialIDswCategoryaClashIDs[spatialElement_id_long].ContainsKey(Element_elem.Id.IntOrLong()))
                                    {
                                        // The list starts with the current key id, and later keys
                                        // in the same space related to the same element are
                                        // appended, giving the [A, B] list of the example.
                                        spatialIDswCategoryaClashIDs[spatialElement_id_long].Add(Element_elem.Id.IntOrLong(), new List<long>() { kvp.Key.Id.IntOrLong() });
                                    }
                                    else
                                    {
                                        spatialIDswCategoryaClashIDs[spatialElement_id_long][Element_elem.Id.IntOrLong()].Add(kvp.Key.Id.IntOrLong());
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            // Final pass turns the id map back into elements through the first-pass lookup.
            Dictionary<long, Dictionary<Element, List<Element>>> spatialIDswClashCategoryaClashString = new Dictionary<long, Dictionary<Element, List<Element>>>();
            foreach (var kvp in spatialIDswCategoryaClashIDs)
            {
                if (kvp.Value != null && kvp.Value.Count > 0)
                {
                    // A space is added before its inner entries are checked, so it can end up with
                    // an empty inner map, which UpdateTree skips.
                    spatialIDswClashCategoryaClashString.Add(kvp.Key, new Dictionary<Element, List<Element>>());
                    foreach (var kvp2 in kvp.Value)
                    {
                        List<Element> Elements = new List<Element>();
                        foreach (var el_id in kvp2.Value)
                        {
                            // Key ids missing from the lookup are dropped, which can leave an
                            // empty list.
                            if (elementsbyLongId.ContainsKey(el_id))
                            {
                                Elements.Add(elementsbyLongId[el_id]);
                            }
                        }
                        Element elem_esop1 = null;
                        if (elementsbyLongId.ContainsKey(kvp2.Key))
                        {
                            elem_esop1 = elementsbyLongId[kvp2.Key];
                        }
                        // A related element id missing from the lookup drops the whole inner
                        // entry.
                        if (elem_esop1 != null)
                        {
                            spatialIDswClashCategoryaClashString[kvp.Key].Add(elem_esop1, Elements);
                        }
                    }
                }
            }
            return spatialIDswClashCategoryaClashString;
        }
        catch
        {
            // Null makes UpdateTree fall back to the relation-table mode.
            return null;
        }
    }
}
