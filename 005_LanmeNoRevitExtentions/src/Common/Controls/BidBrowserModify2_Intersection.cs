/*
 * Builds the clash tree used when ElementsDictionary maps each main element to the elements it
 * clashes with. A checkbox picks one of two groupings. Its state is kept per component name in a
 * static dictionary, so every browser instance shares it. Both groupings reduce the clash data to
 * the same nested shape: spatial element id → category id → tree element → its clash partners.
 * CreateTree turns that shape into root, space, category, element and partner nodes, and records
 * in _treeRows the data row behind each element node. A space id stored in elementSpaceDictionary
 * always wins over the one found for the element itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;
using LanmeNo.Revit.UnitUtilities;
using Application = Autodesk.Revit.ApplicationServices.Application;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.Common.Controls.Modify3.Interfaces;
using System.ComponentModel;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class BidBrowserModify2 : UserControl
    {
        private CheckBox _checkBoxInverseTreeDependence;
        /// <summary>
        /// Static and keyed by component name, so the last choice is shared by all instances of the
        /// control and is read back by each new one.
        /// </summary>
        private static Dictionary<string, bool> _selectedClashDepenedence = null;

        public CheckBox CheckBoxInverseTreeDependence
        {
            get { return _checkBoxInverseTreeDependence; }
            set { _checkBoxInverseTreeDependence = value; }
        }
        public static Dictionary<string, bool> SelectedClashDepenedence
        {
            get
            {
                // Created on first access, so callers never see null.
                if (_selectedClashDepenedence == null)
                {
                    _selectedClashDepenedence = new Dictionary<string, bool>();
                }
                return _selectedClashDepenedence;
            }
        }
        /// <summary>
        /// Returns the stored choice for the current component. When none is stored, or the lookup
        /// throws, the inverse grouping (true) is the default.
        /// </summary>
        public bool GetClashDepenedenceSessionValue()
        {
            try
            {
                var componentName = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (SelectedClashDepenedence.ContainsKey(componentName))
                {
                    return SelectedClashDepenedence[componentName];
                }
            }
            catch { }
            return true;
        }
        /// <summary>
        /// Stores the checkbox state under the current component name and overwrites any earlier
        /// value. If the checkbox has not been created yet, reading Checked throws and the catch
        /// leaves the dictionary unchanged.
        /// </summary>
        public void SetClashDepenedenceSessionValue()
        {
            try
            {
                var componentName = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentName();
                if (SelectedClashDepenedence.ContainsKey(componentName))
                {
                    SelectedClashDepenedence[componentName] = _checkBoxInverseTreeDependence.Checked;
                }
                else
                {
                    SelectedClashDepenedence.Add(componentName, _checkBoxInverseTreeDependence.Checked);
                }
            }
            catch { }
        }

        /// <summary>
        /// Adds the grouping switch under the grouping button. Checked is set before the handler is
        /// attached, so restoring the session value does not start a tree rebuild. The panel is
        /// switched to auto size so the extra control fits.
        /// </summary>
        public void CreateSwitchForInterferenceCheckTreeManagement()
        {
            try
            {
                _checkBoxInverseTreeDependence = new CheckBox();
                _checkBoxInverseTreeDependence.Name = "checkBoxInverseTreeDependence";
                _checkBoxInverseTreeDependence.Text = Ac.Mui.Localization.GetString("checkBoxClashDepenedence");
                _checkBoxInverseTreeDependence.Checked = GetClashDepenedenceSessionValue();
                _checkBoxInverseTreeDependence.AutoSize = true;
                _checkBoxInverseTreeDependence.CheckedChanged += checkBoxInverseTreeDependence_CheckedChanged;
                this.tableLayoutPanelGrouping.AutoSize = true;
                this.tableLayoutPanelGrouping.Controls.Add(_checkBoxInverseTreeDependence);
            }
            catch { }
        }
        /// <summary>
        /// Rebuilds the tree in the chosen grouping each time the box is toggled. Saving the choice
        /// is left to SetClashDepenedenceSessionValue.
        /// </summary>
        private void checkBoxInverseTreeDependence_CheckedChanged(object sender, EventArgs e)
        {
            if (_checkBoxInverseTreeDependence != null)
            {
                if (_checkBoxInverseTreeDependence.Checked)
                {
                    CreateTreeByDocumentCategoryClashElementElement();
                }
                else
                {
                    CreateTreeByDocumentCategoryElementDependence();
                }
            }
        }

        /// <summary>
        /// Show Dependence by Clash Element => Space => Category => MEP Element
        /// </summary>
        private void CreateTreeByDocumentCategoryClashElementElement()
        {
            // A null or empty result leaves the current tree as it is instead of clearing it.
            var ElementsDictionaryCategory = FillElementsDictionaryWithSpatialeCategoryClashDependence();

            if (ElementsDictionaryCategory != null && ElementsDictionaryCategory.Count > 0)
            {
                CreateTree(ElementsDictionaryCategory);
            }
        }
        /// <summary>
        /// Inverts the clash data: each clashing partner becomes a tree element under the space of
        /// the main element it clashes with, and the main elements become its children. Example: A
        /// in space 10 clashes with B and C, and D in space 10 clashes with B. The result is 10 →
        /// category of B → B: [A, D] and 10 → category of C → C: [A]. Main elements without a space
        /// are dropped, and a partner met under two spaces appears under both.
        /// </summary>
        private Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> FillElementsDictionaryWithSpatialeCategoryClashDependence()
        {
            // Id → element index over every main element that has partners and over every partner,
            // keeping the first occurrence. The final step resolves ids back to elements through
            // it.
            Dictionary<long, Element> idElementDict = new Dictionary<long, Element>();
            foreach (KeyValuePair<Element, List<Element>> ds in ElementsDictionary)
            {
                try
                {
                    if (ds.Key.Id != null && ds.Value != null && ds.Value.Count > 0)
                    {
                        if (!idElementDict.ContainsKey(ds.Key.Id.IntOrLong()))
                        {
                            idElementDict.Add(ds.Key.Id.IntOrLong(), ds.Key);
                        }
                        foreach (var d in ds.Value)
                        {
                            try
                            {
                                if (!idElementDict.ContainsKey(d.Id.IntOrLong()))
                                {
                                    idElementDict.Add(d.Id.IntOrLong(), d);
                                }
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
            // Partner id → ids of all main elements clashing with it, regardless of space.
            // Example: A and D both clash with B, which gives B: [A, D].
            var elementIdsClashIds = new Dictionary<long, List<long>>();
            foreach (KeyValuePair<Element, List<Element>> ds in ElementsDictionary)
            {
                try
                {
                    if (ds.Key.Id != null && ds.Value != null && ds.Value.Count > 0)
                    {
                        foreach (var d in ds.Value)
                        {
                            try
                            {
                                if (!elementIdsClashIds.ContainsKey(d.Id.IntOrLong()))
                                {
                                    elementIdsClashIds.Add(d.Id.IntOrLong(), new List<long> { ds.Key.Id.IntOrLong() });
                                }
                                else
                                {
                                    elementIdsClashIds[d.Id.IntOrLong()].Add(ds.Key.Id.IntOrLong());
                                }
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
            // Space id → partner id → ids of main elements. These are the same pairs as above,
            // split by the space of the main element.
            var ClashIdElementIdsField = new Dictionary<long, Dictionary<long, List<long>>>();
            foreach (KeyValuePair<Element, List<Element>> ds in ElementsDictionary)
            {
                try
                {
                    if (ds.Key.Id != null && ds.Value != null && ds.Value.Count > 0)
                    {
                        // Space found for the main element itself; it is replaced below when a
                        // stored relationship exists.
                        var space = ElementInfoCS.GetSpatialElement(ds.Key, false);
                        //here we use stored relationships when they are available
                        if(elementSpaceDictionary!=null && elementSpaceDictionary.Count > 0 && elementSpaceDictionary.ContainsKey(ds.Key.Id.IntOrLong()))
                        {
                            try
                            {
                                // The stored id is resolved in the main element's own document. If
                                // it is not a SpatialElement, space becomes null and this main
                                // element is skipped.
                                space = CollectorUtils.GetElement(ds.Key.Document, elementSpaceDictionary[ds.Key.Id.IntOrLong()]) as SpatialElement;
                            }
                            catch { }
                        }
                        if (space != null)
                        {
                            var spaceId = ((Element)space).Id.IntOrLong();
                            foreach (var d in ds.Value)
                            {
                                try
                                {
                                    if (!ClashIdElementIdsField.ContainsKey(spaceId))
                                    {
                                        ClashIdElementIdsField.Add(spaceId, new Dictionary<long, List<long>>());
                                    }
                                    if (!ClashIdElementIdsField[spaceId].ContainsKey(d.Id.IntOrLong()))
                                    {
                                        ClashIdElementIdsField[spaceId].Add(d.Id.IntOrLong(), new List<long> { ds.Key.Id.IntOrLong() });
                                    }
                                    else
                                    {
                                        ClashIdElementIdsField[spaceId][d.Id.IntOrLong()].Add(ds.Key.Id.IntOrLong());
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch { }
            }
            // Returns null, not an empty dictionary, when no main element had a space.
            if (ClashIdElementIdsField != null && ClashIdElementIdsField.Count > 0)
            {
                return FillElementsDictionaryWithSpatialeCategoryDependence(ClashIdElementIdsField, idElementDict);
            }
            return null;
        }
        /// <summary>
        /// Turns the id-based space map into elements. The category of each partner picks the
        /// category level, the partner is the tree element, and the main elements are its children.
        /// An id missing from idElementDict throws KeyNotFoundException, and the catch skips only
        /// that partner entry.
        /// </summary>
        private Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> FillElementsDictionaryWithSpatialeCategoryDependence(Dictionary<long, Dictionary<long, List<long>>> spaceElementElements, Dictionary<long, Element> idElementDict)
        {

            Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryFinal = new Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>>();
            if (spaceElementElements != null && spaceElementElements.Count > 0 && idElementDict != null && idElementDict.Count > 0)
            {

                foreach (KeyValuePair<long, Dictionary<long, List<long>>> sgm in spaceElementElements)
                {
                    try
                    {
                        if (sgm.Value != null && sgm.Value.Count > 0)
                        {
                            long spaceIdLong = sgm.Key;
                            if (!ElementsDictionaryFinal.ContainsKey(spaceIdLong))
                            {
                                ElementsDictionaryFinal.Add(spaceIdLong, new Dictionary<long, Dictionary<Element, List<Element>>>());
                            }
                            foreach (KeyValuePair<long, List<long>> ds in sgm.Value)
                            {
                                try
                                {
                                    if (ds.Value != null && ds.Value.Count > 0)
                                    {
                                        long categoryId = idElementDict[ds.Key].Category.Id.IntOrLong();
                                        if (!ElementsDictionaryFinal[spaceIdLong].ContainsKey(categoryId))
                                        {
                                            ElementsDictionaryFinal[spaceIdLong].Add(categoryId, new Dictionary<Element, List<Element>>());
                                        }
                                        List<Element> categoryDepenedents = new List<Element>();
                                        foreach (var d in ds.Value)
                                        {
                                            categoryDepenedents.Add(idElementDict[d]);
                                        }
                                        if (!ElementsDictionaryFinal[spaceIdLong][categoryId].ContainsKey(idElementDict[ds.Key]))
                                        {
                                            ElementsDictionaryFinal[spaceIdLong][categoryId].Add(idElementDict[ds.Key], categoryDepenedents);
                                        }
                                        else
                                        {
                                            ElementsDictionaryFinal[spaceIdLong][categoryId][idElementDict[ds.Key]].AddRange(categoryDepenedents);
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                }
            }
            // Never null; it is empty when either input is empty.
            return ElementsDictionaryFinal;
        }
        /// <summary>
        /// Main element id → spatial element id stored with the clash run. It takes precedence over
        /// the space found for the element in both groupings.
        /// </summary>
        public Dictionary<long, long> elementSpaceDictionary;

        /// <summary>
        /// Show Dependence by Category => Spacial Element => MEP Element
        /// </summary>
        private void CreateTreeByDocumentCategoryElementDependence()
        {
            // Groups main elements by their own space, then by their own category, and keeps each
            // element's full list of partners.
            var ElementsDictionaryCategory = FillElementsDictionaryWithSpatialeCategoryDependence(ElementsDictionary);
            if (ElementsDictionaryCategory != null && ElementsDictionaryCategory.Count > 0)
            {
                CreateTree(ElementsDictionaryCategory);
            }
        }
        /// <summary>
        /// Space key for elements with no spatial element; CreateTree shows it as a node with the
        /// empty caption.
        /// </summary>
        const long emptySpatialElementId = -1234567890;
        /// <summary>
        /// Example: wall W in space 10 clashes with P, and pipe Q has no space and no partners. The
        /// result is 10 → Walls → W: [P] and the no-space key → Pipes → Q: []. Elements without a
        /// category are skipped. Empty partner lists are kept here and filtered out by CreateTree.
        /// </summary>
        private Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> FillElementsDictionaryWithSpatialeCategoryDependence(Dictionary<Element, List<Element>> elementsDictionary)
        {

            Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryFinal = new Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>>();
            if (elementsDictionary != null && elementsDictionary.Count > 0)
            {

                foreach (KeyValuePair<Element, List<Element>> ds in elementsDictionary)
                {
                    try
                    {
                        if (ds.Key.Id != null && ds.Key.Category != null && ds.Key.Category.Id != null)
                        {
                            var space = ElementInfoCS.GetSpatialElement(ds.Key, false);
                            // Starts at the no-space key, is overwritten by the found space, then
                            // by a stored one.
                            long spaceIdLong = emptySpatialElementId;
                            if (space != null)
                            {
                                spaceIdLong = ((Element)space).Id.IntOrLong();
                            }
                            //here we use stored relationships when they are available
                            if (elementSpaceDictionary != null && elementSpaceDictionary.Count > 0 && elementSpaceDictionary.ContainsKey(ds.Key.Id.IntOrLong()))
                            {
                                try
                                {
                                    // Unlike the inverse grouping, the stored id is used as is,
                                    // without resolving it here. CreateTree drops any space key it
                                    // cannot resolve.
                                    spaceIdLong = elementSpaceDictionary[ds.Key.Id.IntOrLong()];
                                }
                                catch { }
                            }

                            long categoryId = ds.Key.Category.Id.IntOrLong();
                            if (!ElementsDictionaryFinal.ContainsKey(spaceIdLong))
                            {
                                ElementsDictionaryFinal.Add(spaceIdLong, new Dictionary<long, Dictionary<Element, List<Element>>>());
                            }
                            if (!ElementsDictionaryFinal[spaceIdLong].ContainsKey(categoryId))
                            {
                                ElementsDictionaryFinal[spaceIdLong].Add(categoryId, new Dictionary<Element, List<Element>>());
                            }
                            if (!ElementsDictionaryFinal[spaceIdLong][categoryId].ContainsKey(ds.Key))
                            {
                                ElementsDictionaryFinal[spaceIdLong][categoryId].Add(ds.Key, ds.Value);
                            }
                        }
                    }
                    catch { }
                }
            }
            return ElementsDictionaryFinal;
        }
        /// <summary>
        /// Flat variant: one top-level node per main element that has a data row, labelled with
        /// family name and id, with its partners as child nodes. Elements with partners are shown
        /// red. Partners equal to the element itself, or without a data row, are left out. Nodes
        /// are added to the existing tree, which is not cleared first.
        /// </summary>
        private void CreateTreeByElementDependence()
        {
            foreach (KeyValuePair<Element, List<Element>> ds in ElementsDictionary)
            {
                if (ds.Key != null && ds.Key.Id != null)
                {
                    var row = GetDataRowByElementId(ds.Key.Id.IntOrLong());
                    if (row != null)
                    {
                        string hostName = string.Empty;
                        string typeName = string.Empty;
                        string familyName = string.Empty;
                        Space space = null;
                        // Only familyName is used from this call; the other ref values are
                        // discarded.
                        ElementInfoUtils.GetFamilyAndTypeInfo(ds.Key, ref hostName, ref typeName, ref familyName, ref space, false);
                        TreeNode tn = treeView.Nodes.Add(familyName + ";  ID : " + ds.Key.Id.IntOrLong().ToString());

                        if (!_treeRows.ContainsKey(tn))
                        {
                            _treeRows.Add(tn, new List<DataRow>());
                        }
                        _treeRows[tn].Add(row);

                        if (ds.Value != null && ds.Value.Count > 0)
                        {
                            tn.ForeColor = System.Drawing.Color.Red;
                            foreach (var dsds in ds.Value)
                            {
                                if (dsds != null && dsds.Id != null && dsds.Id.IntOrLong() != ds.Key.Id.IntOrLong())
                                {
                                    row = GetDataRowByElementId(dsds.Id.IntOrLong());
                                    if (row != null)
                                    {
                                        string hostName1 = string.Empty;
                                        string typeName1 = string.Empty;
                                        string familyName1 = string.Empty;
                                        Space space1 = null;
                                        ElementInfoUtils.GetFamilyAndTypeInfo(dsds, ref hostName1, ref typeName1, ref familyName1, ref space1, false);
                                        TreeNode tn1 = new TreeNode(familyName1 + ";  ID : " + dsds.Id.IntOrLong().ToString());
                                        tn.Nodes.Add(tn1);
                                        if (!_treeRows.ContainsKey(tn1))
                                        {
                                            _treeRows.Add(tn1, new List<DataRow>());
                                        }
                                        _treeRows[tn1].Add(row);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the tree from the nested space → category → element → partners map, clearing
        /// both the nodes and _treeRows first. A space key that does not resolve to a
        /// SpatialElement is skipped, except the no-space key, which gets a caption-only node.
        /// Element nodes are made only for elements with at least one partner and a row in the data
        /// table's default view, so rows hidden by the view's filter are missing from the tree.
        /// </summary>
        private void CreateTree(Dictionary<long, Dictionary<long, Dictionary<Element, List<Element>>>> ElementsDictionaryCategory)
        {
            _treeRows.Clear();
            treeView.Nodes.Clear();
            TreeNode rootNode = null;
            // Root caption is the project name, or the localized document caption when the name is
            // empty or unavailable.
            if (_docH != null && _docH.Doc != null && _docH.Doc.ProjectInformation != null && !string.IsNullOrEmpty(_docH.Doc.ProjectInformation.Name))
            {
                rootNode = treeView.Nodes.Add(_docH.Doc.ProjectInformation.Name);
            }
            else
            {
                rootNode = treeView.Nodes.Add(Ac.Mui.Localization.GetString("globalCaptionDocument"));
            }
            Categories categories = _docH.Doc.Settings.Categories;
            foreach (var ds in ElementsDictionaryCategory)
            {
                var space = CollectorUtils.GetElement(_docH.Doc, ds.Key) as SpatialElement;
                if ((space != null) || (space == null && ds.Key == emptySpatialElementId))
                {
                    bool atLeastOneCategory = false;
                    TreeNode spaceNode = null;
                    if (space != null)
                    {
                        // Fallback caption used when the room name parameter has no value or an
                        // empty one.
                        string spaceName = LanmeNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionEmptyPlus");
                        Parameter nameParameter = ParameterUtilsAc.GetParameter(space, BuiltInParameter.ROOM_NAME);
                        if (nameParameter != null && nameParameter.HasValue)
                        {
                            string spaceNameCandidate = nameParameter.AsString();
                            if (!string.IsNullOrEmpty(spaceNameCandidate))
                            {
                                spaceName = spaceNameCandidate;
                            }
                        }
                        // Label joins the space's category name, the name parameter's own label
                        // and the name, for example Rooms Name : Lobby.
                        spaceNode = new TreeNode(space.Category.Name + " " + nameParameter.Definition.Name + " : " + spaceName);
                    }
                    else
                    {
                        spaceNode = new TreeNode(LanmeNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionEmptyPlus"));
                    }
                    TreeNode treeNode = null;

                    foreach (var dd in ds.Value)
                    {
                        bool categoryHasElements = false;
                        // The category id key is cast back to BuiltInCategory to look the category
                        // up in the document settings.
                        var cat = categories[(BuiltInCategory)dd.Key];
                        if (cat != null)
                        {
                            string catName = LanmeNo.Revit.Extentions.Utilities.TranslationUtilities.GetMessageText("globalCaptionEmptyPlus");
                            if (!string.IsNullOrEmpty(cat.Name))
                            {
                                catName = cat.Name;
                            }
                            treeNode = new TreeNode(catName);
                            foreach (var dsds in dd.Value)
                            {
                                if (dsds.Key != null && dsds.Key.Id != null && dsds.Value != null && dsds.Value.Count > 0)
                                {
                                    // Set once for the whole space as soon as any element
                                    // qualifies. A space where no element qualifies is never
                                    // attached to the root.
                                    atLeastOneCategory = true;
                                    categoryHasElements = true;
                                    var row = GetDataRowByElementId(dsds.Key.Id.IntOrLong());
                                    if (row != null)
                                    {
                                        string hostName = string.Empty;
                                        string typeName = string.Empty;
                                        string familyName = string.Empty;
                                        Space space1 = null;
                                        ElementInfoUtils.GetFamilyAndTypeInfo(dsds.Key, ref hostName, ref typeName, ref familyName, ref space1, false);
                                        TreeNode tn = new TreeNode(familyName + ";  ID : " + dsds.Key.Id.IntOrLong().ToString());
                                        treeNode.Nodes.Add(tn);
                                        if (!_treeRows.ContainsKey(tn))
                                        {
                                            _treeRows.Add(tn, new List<DataRow>());
                                        }
                                        // Records the data row behind this node, so selecting it
                                        // shows that row in the grid.
                                        _treeRows[tn].Add(row);

                                        if (ds.Value != null && ds.Value.Count > 0)
                                        {
                                            // Red marks an element that has partners.
                                            tn.ForeColor = System.Drawing.Color.Red;
                                            foreach (var ddd in dsds.Value)
                                            {
                                                // A partner identical to the element is skipped, and
                                                // a partner without a data row gets no node.
                                                if (ddd != null && ddd.Id != null && ddd.Id.IntOrLong() != dsds.Key.Id.IntOrLong())
                                                {
                                                    row = GetDataRowByElementId(ddd.Id.IntOrLong());
                                                    if (row != null)
                                                    {
                                                        string hostName1 = string.Empty;
                                                        string typeName1 = string.Empty;
                                                        string familyName1 = string.Empty;
                                                        Space space2 = null;
                                                        ElementInfoUtils.GetFamilyAndTypeInfo(ddd, ref hostName1, ref typeName1, ref familyName1, ref space2, false);
                                                        TreeNode tn1 = new TreeNode(familyName1 + ";  ID : " + ddd.Id.IntOrLong().ToString());
                                                        tn.Nodes.Add(tn1);
                                                        if (!_treeRows.ContainsKey(tn1))
                                                        {
                                                            _treeRows.Add(tn1, new List<DataRow>());
                                                        }
                                                        _treeRows[tn1].Add(row);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (categoryHasElements)
                        {
                            spaceNode.Nodes.Add(treeNode);
                        }
                    }
                    if (atLeastOneCategory)
                    {
                        rootNode.Nodes.Add(spaceNode);
                    }
                }
            }
            // Expands the root, each space node and each category node, then selects the root.
            // Selecting it fires AfterSelect and fills the grid with every recorded row.
            if (treeView.Nodes != null && treeView.Nodes.Count > 0)
            {
                treeView.Nodes[0].Expand();
                if (treeView.Nodes[0].Nodes != null && treeView.Nodes[0].Nodes.Count > 0)
                {
                    foreach (TreeNode tn in treeView.Nodes[0].Nodes)
                    {
                        tn.Expand();
                        if (tn.Nodes != null && tn.Nodes.Count > 0)
                        {
                            foreach (var tn1 in tn.Nodes)
                            {
                                ((TreeNode)tn1).Expand();
                            }
                        }
                    }
                }
                treeView.SelectedNode = treeView.Nodes[0];
            }
        }
    }
}
