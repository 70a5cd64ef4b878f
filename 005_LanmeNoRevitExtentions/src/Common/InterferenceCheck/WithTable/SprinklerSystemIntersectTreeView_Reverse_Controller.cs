/*
 * Builds the reverse interference tree for the browser control. Each distinct element in the
 * JoinsToElementID column of ElementRelations becomes a branch, grouped under the chosen fields,
 * with a node for that element and leaves for the rows related to it. UpdateTree drives the pass,
 * CreateNode walks or creates one grouping level per field, and CreateInsatnceNode adds the
 * element's own node. All three share bidBrowser's tree view, its _dataTable and the _treeRows map
 * from tree node to its data rows, which is cleared and rebuilt on each call. bidBrowser must be
 * assigned before UpdateTree runs.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.Modify3.Classes;
using LanmeNo.Revit.Extentions.Common.Controls.Modify3.Interfaces;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    internal class SprinklerSystemIntersectTreeView_Reverse_Controller : ITreeViewController
    {
        public Controls.BidBrowserModify2 bidBrowser;

        public void UpdateTree(List<string> groupFields)
        {
            bidBrowser._treeRows.Clear(); bidBrowser.treeView.Nodes.Clear();
            TreeNode node = null;
            // The root label is the project name when a document with a non-empty name is
            // available; otherwise it is a localized generic caption.
            if (bidBrowser.DocH != null
                && bidBrowser.DocH.Doc != null
                && bidBrowser.DocH.Doc.ProjectInformation != null
                && !string.IsNullOrEmpty(bidBrowser.DocH.Doc.ProjectInformation.Name))
            {
                node = bidBrowser.treeView.Nodes.Add(bidBrowser.DocH.Doc.ProjectInformation.Name);
            }
            else
            {
                node = bidBrowser.treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));
            }
            TreeNode tempNode = node;
            // Holds the unique ids already turned into branches. ElementRelations can hold several
            // rows for the same element, and only the first of them creates nodes.
            HashSet<string> checkeds = new HashSet<string>();
            foreach (DataRow dataRow in bidBrowser.ElementRelations.Rows)
            {
                var sprinklerUniqueId = dataRow["JoinsToElementID"].ToString();
                if (!checkeds.Contains(sprinklerUniqueId))
                {
                    checkeds.Add(sprinklerUniqueId);
                    DataRow parent = bidBrowser.GetDataRowUniqueID(bidBrowser._dataTable, sprinklerUniqueId);
                    // Grouping restarts from the root for each element, so branches with equal
                    // field values merge under shared nodes instead of nesting under the previous
                    // branch.
                    tempNode = node;
                    List<DataRow> childDataRows = bidBrowser.GetRelatedRowsInterferenceReverse(sprinklerUniqueId, ref bidBrowser._dataTable);
                    // With addToTreeRows false, the grouping node gets an empty _treeRows entry
                    // and the element's row is attached to its instance node instead. Passing uid
                    // lets space and room fields be read from the relations.
                    tempNode = CreateNode(groupFields, tempNode, parent, false, sprinklerUniqueId);
                    // When the row has no element info, or the lookup throws before a node is
                    // added, this returns tempNode itself, and the related rows below hang
                    // directly off the deepest grouping node.
                    var childNode = CreateInsatnceNode(tempNode, parent);
                    if (childDataRows != null && childDataRows.Count > 0)
                    {
                        foreach (DataRow dr in childDataRows)
                        {
                            TreeNode subNode = null;
                            TreeViewTag nodeTag = null;
                            // The leaf label is the type name plus element id when element info is
                            // present, otherwise the bare unique id. Both forms tag the node with
                            // the unique id in both tag slots.
                            var instanceinfo = dr["ZALTEZAElementHid"] as ElementInfoCS;
                            if (instanceinfo != null && instanceinfo.Element != null)
                            {
                                string catname = "";
                                string famName = "";
                                string typeName = "";
                                Autodesk.Revit.DB.Mechanical.Space space = null;
                                ElementUtils.ElementInfoUtils.GetFamilyAndTypeInfo(instanceinfo.Element, ref catname, ref famName, ref typeName, ref space);
                                subNode = childNode.Nodes.Add(typeName + ";  ID : " + instanceinfo.Element.Id.IntOrLong().ToString());
                                nodeTag = new TreeViewTag(dr["UNIQUE_ID"].ToString(), dr["UNIQUE_ID"].ToString());
                            }
                            else
                            {
                                subNode = childNode.Nodes.Add(dr["UNIQUE_ID"].ToString());
                                nodeTag = new TreeViewTag(dr["UNIQUE_ID"].ToString(), dr["UNIQUE_ID"].ToString());
                            }
                            subNode.Tag = nodeTag;
                            if (!bidBrowser._treeRows.ContainsKey(subNode)) bidBrowser._treeRows.Add(subNode, new List<DataRow>());
                            bidBrowser._treeRows[subNode].Add(dr);
                        }
                    }
                }
            }
            node.Expand();
            // With a single branch under the root, that branch is expanded too, one level only.
            if (node.Nodes.Count == 1) node.Nodes[0].Expand();
            bidBrowser.treeView.SelectedNode = node;
            if (bidBrowser.SortTreeView)
            {
                bidBrowser._dataTable.DefaultView.Sort = ""; //this is useful for a weird situation when the datatable's default view appears to be sorted, which causes performance issues with the Select command
            }
        }

        /// <summary>
        /// Walks one tree level per grouping field that exists as a column of _dataTable, reusing a
        /// child whose tag FieldValue equals the row's value or creating one, and returns the
        /// deepest node reached. Example: fields ["Level", "Space Name"] with values "L1" and
        /// "Office" give root &gt; L1 &gt; Office, and a second row with the same values returns
        /// the same Office node. A null dr returns parent unchanged, with no _treeRows entry.
        /// </summary>
        private TreeNode CreateNode(List<string> groupingFields, TreeNode parent, DataRow dr, bool addToTreeRows = true, string uid = "")
        {
            Debug.Assert(parent != null, "The root node was not specified.");

            if (dr != null)
            {
                for (int i = 0; i < groupingFields.Count; i++)
                {
                    if (bidBrowser._dataTable.Columns.Contains(groupingFields[i]))
                    {
                        object nodeValue = dr[groupingFields[i]];
                        // When a uid is given, space and room name or number fields come from the
                        // spatial element found through the relations rather than from the row. A
                        // field ending in "Number" takes Number and the others take Name; if no
                        // spatial element is found, the row's value stays.
                        if (!string.IsNullOrEmpty(uid))
                        {
                            if (groupingFields[i].Equals("Space Name") || groupingFields[i].Equals("Space Number") || groupingFields[i].Equals("Room Name") || groupingFields[i].Equals("Room Number"))
                            {
                                var spatial = bidBrowser.GetSpatialElementFromReletions(uid);
                                if (spatial != null)
                                {
                                    nodeValue = groupingFields[i].EndsWith("Number") ? spatial.Number : spatial.Name;
                                }
                            }
                        }
                        TreeNode child = null;
                        foreach (TreeNode node in parent.Nodes)
                        {
                            TreeViewTag tag = node.Tag as TreeViewTag;
                            if (tag != null)
                            {
                                if (nodeValue.Equals(tag.FieldValue))
                                {
                                    child = node;
                                    break;
                                }
                            }
                        }
                        if (child == null)
                        {
                            TreeViewTag tag = null;
                            string customText = "";
                            Color customColor = Color.Black;
                            // A DBNull cell lands here as well, because its ToString is empty.
                            // Such groups show the localized empty caption but keep the raw value
                            // in the tag for later matching.
                            if (nodeValue == null || string.IsNullOrEmpty(nodeValue.ToString()))
                            {
                                child = parent.Nodes.Add(TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                                tag = new TreeViewTag(groupingFields[i], nodeValue, customText, customColor);
                            }
                            else if (customText != "")
                            {
                                child = parent.Nodes.Add(customText);
                                tag = new TreeViewTag(groupingFields[i], nodeValue, customText, customColor);
                            }
                            else
                            {
                                child = parent.Nodes.Add(nodeValue.ToString());
                                tag = new TreeViewTag(groupingFields[i], nodeValue, customText, customColor);
                            }
                            child.Tag = tag;
                            child.ForeColor = customColor;
                        }
                        parent = child;
                    }
                }
                // The deepest node always gets a _treeRows list, even when the row itself is not
                // added.
                if (!bidBrowser._treeRows.ContainsKey(parent)) bidBrowser._treeRows.Add(parent, new List<DataRow>());
                if (addToTreeRows) bidBrowser._treeRows[parent].Add(dr);
            }

            return parent;
        }

        /// <summary>
        /// Adds one child under parent for the row's element, labeled with its type name and
        /// element id, tagged with the row's unique id and mapped to the row in _treeRows. Returns
        /// the new node, or parent when the row has no element info. Any exception is swallowed and
        /// the node reached so far is returned.
        /// </summary>
        private TreeNode CreateInsatnceNode(TreeNode parent, DataRow dr)
        {
            try
            {

                var instanceinfo = dr["ZALTEZAElementHid"] as ElementInfoCS;
                if (instanceinfo != null)
                {
                    if (instanceinfo.Element != null)
                    {
                        string catname = "";
                        string famName = "";
                        string typeName = "";
                        Autodesk.Revit.DB.Mechanical.Space space = null;
                        ElementUtils.ElementInfoUtils.GetFamilyAndTypeInfo(instanceinfo.Element, ref catname, ref famName, ref typeName, ref space);
                        parent = parent.Nodes.Add(typeName + ";  ID : " + instanceinfo.Element.Id.IntOrLong());
                        parent.Tag = new TreeViewTag(dr["UNIQUE_ID"].ToString(), dr["UNIQUE_ID"].ToString());
                        if (!bidBrowser._treeRows.ContainsKey(parent)) bidBrowser._treeRows.Add(parent, new List<DataRow>());
                        bidBrowser._treeRows[parent].Add(dr);
                    }
                }
            }
            catch { }
            return parent;
        }
    }
}
