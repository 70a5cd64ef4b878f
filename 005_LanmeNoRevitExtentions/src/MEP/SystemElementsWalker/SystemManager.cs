/*
 * Walks Revit duct and pipe networks connector by connector into trees of SystemTreeElement nodes,
 * sums pressure drops along lines of those trees, and writes balancing pressure drops into the
 * PressureDropB parameter. There are two kinds of walk. Direction walks (BuildTree and the
 * TreeWalkDirection overloads) follow connectors whose flow direction matches the supply or return
 * walk. Connector walks (the Connector overloads) ignore flow direction and instead record in
 * elementConnectors which connector of each element was entered (OUT) and which were not (IN), for
 * BuildLine to reuse later. BuildBalancingTrees must run before BalanceSystem or BalanceSystem2,
 * because it fills teSupply, teReturn and both leaf dictionaries they read. Line drops come from
 * BuildLine followed by CalculateSupplyLine or CalculateReturnLine, which fill in missing fitting
 * drops from loss coefficients; _systemTypeEnum, set by the BuildLineTree overloads, chooses the
 * pipe or the duct formulas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;

using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.MEP.SystemElementsWalker
{
    /// <summary>
    /// One instance keeps state between calls: elementConnectors is only added to in the code
    /// shown, and the balancing fields are replaced as a whole on each BuildBalancingTrees call, so
    /// later calls see what earlier ones recorded.
    /// </summary>
    public class SystemManager
    {
        #region PUBLIC Members
        /// <summary>
        /// Raised by the connector walk BuildSystemTree(Connector, ...) before each node is
        /// visited, with the SystemTreeElement as sender; setting Cancel rejects that node, so
        /// neither it nor anything reached only through it enters the tree. The direction walks
        /// never raise it.
        /// </summary>
        public event CancelEventHandler ElementValidationHandler;

        /// <summary>
        /// Keyed by element id (via IntOrLong), each inner map ties a connector origin to OUT (the
        /// connector the walk entered through, or the start connector) or IN (every other connector
        /// of that element). It is filled by BuildLineTree(Element, Connector, ...) and
        /// BuildSystemTree(Connector, ...), and read by the connector-based BuildLine and
        /// GetVelocityFromAnyNearestElementToInConnector. Origins are matched by distance in
        /// GetConnectorsDirection, while the ContainsKey checks on the inner map rely on XYZ key
        /// equality.
        /// </summary>
        public Dictionary<long, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>> elementConnectors = new Dictionary<long, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>>();

        #endregion PUBLIC Members

        #region PRIVATE Members

        /// <summary>
        /// Pipes makes CalculateSupplyLine and CalculateReturnLine use UpdatePressureDrop, and
        /// Ducts makes them use UpdatePressureDropForDuctFitting. With Other, nodes whose
        /// PressureDrop is zero get no computed drop. Only SetSystemTypeEnumeration changes it, so
        /// BuildBalancingTrees works with whatever value an earlier BuildLineTree call left.
        /// </summary>
        private SystemTypeEnumeration.SystemType _systemTypeEnum = SystemTypeEnumeration.SystemType.Other;
        public bool calculatePreasuseDrop = true;
        public bool calculateFittingsPreasureDrop = true;

        /// <summary>
        /// Roots of the supply and return balancing trees; both stay null until BuildBalancingTrees
        /// runs.
        /// </summary>
        private SystemTreeElement teSupply;
        private SystemTreeElement teReturn;

        /// <summary>
        /// Every node BuildTree accepted, in the depth-first order it visited them, including nodes
        /// that BuildBalancingTree later splices out of the tree.
        /// </summary>
        private List<SystemTreeElement> elementsSupply;
        private List<SystemTreeElement> elementsReturn;

        /// <summary>
        /// Set only by the UIApplication constructor; the other constructors leave these four
        /// fields null.
        /// </summary>
        private UIApplication _uiApp;
        private Autodesk.Revit.Creation.Application _appCreation;
        private Autodesk.Revit.ApplicationServices.Application _applicationServices;
        private UIDocument _uidoc;

        /// <summary>
        /// Nodes that ended up with no accepted child, keyed by element id. BalanceSystem2 and
        /// GetSectionPressureDrop pair a supply leaf with the return leaf of the same ElementId
        /// through the indexer, so every leaf looked up that way must be present in the other
        /// dictionary, or a KeyNotFoundException follows.
        /// </summary>
        private Dictionary<ElementId, SystemTreeElement> leavesSupply;
        private Dictionary<ElementId, SystemTreeElement> leavesReturn;

        #endregion PRIVATE Members

        #region PUBLIC Methodes
        /// <summary>
        /// Returns null until BuildBalancingTrees has run.
        /// </summary>
        public SystemTreeElement GetBalanceTreeReturn()
        {
            return teReturn;
        }

        public SystemTreeElement GetBalanceTreeSuply()
        {
            return teSupply;
        }
        /// <summary>
        /// Balances the system from its terminal leaves. Each circuit's total is the leaf's own
        /// PressureDrop plus its supply and return line drops. Every leaf pair gets PressureDropB
        /// equal to the largest total minus its own total, then shared amounts are moved up to
        /// parents by BalanceSet. Example: totals 10, 6 and 4 give PressureDropB values of 0, 4 and
        /// 6. Requires BuildBalancingTrees first.
        /// </summary>
        public void BalanceSystem2()
        {
            List<SystemTreeElement> suplyEnd = new List<SystemTreeElement>();
            List<SystemTreeElement> returnEnd = new List<SystemTreeElement>();

            // stop is false inside SetLineDrop, so each leaf's TotalLineDrop is summed along the
            // whole first-child chain of its line, not just up to the next balancing element.
            suplyEnd.AddRange(leavesSupply.Values);
            SetLineDrop(suplyEnd, new TreeWalkDirection(TreeWalkDirection.Direction.Supply));
            returnEnd.AddRange(leavesReturn.Values);
            SetLineDrop(returnEnd, new TreeWalkDirection(TreeWalkDirection.Direction.Return));

            // Starts at zero, so with no supply leaves the loops below do nothing, and a circuit
            // with a negative total never raises the maximum.
            double maxPresureDrop = 0;

            foreach (var l in leavesSupply.Values)
            {
                // Pairs the supply leaf with the return leaf of the same element; a supply leaf
                // with no return counterpart throws here.
                SystemTreeElement returnLeaf = leavesReturn[l.Id];
                double pd = l.PressureDrop + l.TotalLineDrop + returnLeaf.TotalLineDrop;
                if (pd > maxPresureDrop)
                {
                    maxPresureDrop = pd;
                }
            }
            foreach (var l in leavesSupply.Values)
            {
                SystemTreeElement returnLeaf = leavesReturn[l.Id];

                var PressureDropBPar = ParameterUtilsAc.GetParameter(l.Element, SystemGlobalParameters.PressureDropB_ParameterName);
                var PressureDropBParR = ParameterUtilsAc.GetParameter(returnLeaf.Element, SystemGlobalParameters.PressureDropB_ParameterName);

                // The same total as in the first pass, recomputed so that the difference to the
                // maximum can be stored; the circuit with the largest total gets 0.
                double pd = l.PressureDrop + l.TotalLineDrop + returnLeaf.TotalLineDrop;

                l.PressureDropB = maxPresureDrop - pd;
                returnLeaf.PressureDropB = maxPresureDrop - pd;

                l.Balanced = true;
                returnLeaf.Balanced = true;

                // Cleared so that the grouping pass at the end can choose sets whose members are
                // not yet optimized.
                l.Optimized = false; returnLeaf.Optimized = false;
                // The parameter is written only when the supply leaf carries it; the return leaf's
                // value is then written alongside it.
                if (PressureDropBPar != null)
                {
                    PressureDropBPar.Set(maxPresureDrop - pd); PressureDropBParR.Set(maxPresureDrop - pd);
                }
            }

            // Groups the supply leaves by the id of their parent; sp.Id is read directly, so every
            // leaf is expected to have a Parent.
            Dictionary<ElementId, List<SystemTreeElement>> dictSupply = new Dictionary<ElementId, List<SystemTreeElement>>();
            foreach (var l in leavesSupply.Values)
            {
                SystemTreeElement sp = l.Parent;
                if (!dictSupply.ContainsKey(sp.Id))
                {
                    dictSupply.Add(sp.Id, new List<SystemTreeElement>());
                }
                dictSupply[sp.Id].Add(l);
            }

            // Same grouping for the return leaves, giving the sibling sets that BalanceSet can
            // work on.
            Dictionary<ElementId, List<SystemTreeElement>> dictReturn = new Dictionary<ElementId, List<SystemTreeElement>>();
            foreach (var r in leavesReturn.Values)
            {
                SystemTreeElement sp = r.Parent;
                if (!dictReturn.ContainsKey(sp.Id))
                {
                    dictReturn.Add(sp.Id, new List<SystemTreeElement>());
                }
                dictReturn[sp.Id].Add(r);
            }

            // For each leaf pair not yet optimized, balances the smaller of the two sibling sets.
            // Ties go to the return set. Example: a supply parent with 3 leaves and a return
            // parent with 2 leaves means the return set is balanced. BalanceSet marks that set's
            // members Optimized, so later leaves paired with them are skipped.
            foreach (var l in leavesSupply.Values)
            {
                List<SystemTreeElement> suplySet = dictSupply[l.Parent.Id];
                SystemTreeElement returnLeaf = leavesReturn[l.Id];
                List<SystemTreeElement> returnSet = dictReturn[returnLeaf.Parent.Id];
                if (!l.Optimized && !returnLeaf.Optimized)
                {
                    if (suplySet.Count < returnSet.Count)
                    {
                        BalanceSet(suplySet);
                    }
                    else
                    {
                        BalanceSet(returnSet);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the common part of the siblings' PressureDropB up to their parent. The smallest
        /// value in the set is subtracted from each member and assigned to the parent. Example: [3,
        /// 5] becomes [0, 2] and the parent gets 3. The parent is read from set[0], which holds
        /// because callers group sets by parent, and the grouping never yields an empty set.
        /// </summary>
        private void BalanceSet(List<SystemTreeElement> set)
        {
            double minPressureDrop = Double.MaxValue;

            SystemTreeElement parent = set[0].Parent;

            foreach (var el in set)
            {
                if (el.PressureDropB < minPressureDrop)
                {
                    minPressureDrop = el.PressureDropB;
                }
            }

            // Each member's field and, where present, its PressureDropB parameter are lowered by
            // the minimum, and the member is marked Optimized so BalanceSystem2 does not balance
            // it again.
            foreach (var el in set)
            {
                var PressureDropBPar = ParameterUtilsAc.GetParameter(el.Element, SystemGlobalParameters.PressureDropB_ParameterName);
                el.PressureDropB = el.PressureDropB - minPressureDrop;
                if (PressureDropBPar != null) { PressureDropBPar.Set(el.PressureDropB); }
                el.Optimized = true;
            }

            // The parent's own PressureDropB is replaced by the minimum rather than added to it.
            var PressureDropBParParent = ParameterUtilsAc.GetParameter(parent.Element, SystemGlobalParameters.PressureDropB_ParameterName);
            parent.Balanced = true;
            parent.PressureDropB = minPressureDrop;
            if (PressureDropBParParent != null) { PressureDropBParParent.Set(minPressureDrop); }
        }

        /// <summary>
        /// Builds the supply tree from eSupply and the return tree from eReturn with direction
        /// walks. BuildBalancingTree then splices out nodes that have no PressureDropB parameter,
        /// and SetLineDropBalanced gives each remaining balancing node its line drop up to the next
        /// balancing node. The leaf dictionaries and roots filled here are what the balancing
        /// methods read.
        /// </summary>
        public void BuildBalancingTrees(Element eSupply, Element eReturn)
        {
            elementsSupply = new List<SystemTreeElement>();
            elementsReturn = new List<SystemTreeElement>();
            leavesSupply = new Dictionary<ElementId, SystemTreeElement>();
            leavesReturn = new Dictionary<ElementId, SystemTreeElement>();

            List<ElementId> visited = new List<ElementId>();

            teSupply = new SystemTreeElement(eSupply);
            teReturn = new SystemTreeElement(eReturn);

            BuildTree(new TreeWalkDirection(TreeWalkDirection.Direction.Supply), teSupply, visited, elementsSupply, leavesSupply);

            // Cleared so that the return walk may revisit elements already taken by the supply
            // walk; elements shared by both trees then appear in both leaf dictionaries, which
            // BalanceSystem2 relies on.
            visited.Clear();

            BuildTree(new TreeWalkDirection(TreeWalkDirection.Direction.Return), teReturn, visited, elementsReturn, leavesReturn);

            BuildBalancingTree(elementsSupply);
            BuildBalancingTree(elementsReturn);

            SetLineDropBalanced(elementsSupply, new TreeWalkDirection(TreeWalkDirection.Direction.Supply));
            SetLineDropBalanced(elementsReturn, new TreeWalkDirection(TreeWalkDirection.Direction.Return));
        }

        /// <summary>
        /// Only elements carrying the PressureDropB parameter get a line drop. With stop set to
        /// true, UpdateTotalLineDrop stops before the next node on the line that carries
        /// PressureDropB. Each balancing element therefore covers only the stretch up to the next
        /// one, and nothing is counted twice when sections are chained in GetSectionPressureDrop.
        /// </summary>
        public void SetLineDropBalanced(List<SystemTreeElement> elements, TreeWalkDirection direction)
        {
            foreach (SystemTreeElement e in elements)
            {
                Parameter PressureDropBPar = ParameterUtilsAc.GetParameter(e.Element, SystemGlobalParameters.PressureDropB_ParameterName);

                if (PressureDropBPar != null)
                {
                    SystemTreeElement line = BuildLine(e.Element, direction);
                    if (direction.WalkDirection == TreeWalkDirection.Direction.Supply)
                    {
                        CalculateSupplyLine(line, true);
                    }
                    else
                    {
                        CalculateReturnLine(line, true);
                    }
                    e.TotalLineDrop = line.TotalLineDrop;
                }
            }
        }

        /// <summary>
        /// Runs balancing passes over both trees until one pass reports both as finished, or 10
        /// passes have run. &amp;= on bool does not short-circuit, so the return tree is processed
        /// in every pass even when the supply tree is not yet balanced.
        /// </summary>
        public void BalanceSystem()
        {
            bool balanced = false;
            for (int i = 0; !balanced; i++)
            {
                if (i >= 10) { break; }
                balanced = BalanceSystem(teSupply, new TreeWalkDirection(TreeWalkDirection.Direction.Supply));
                balanced &= BalanceSystem(teReturn, new TreeWalkDirection(TreeWalkDirection.Direction.Return));
            }
        }

        #endregion PUBLIC Methodes

        #region PRIVATE Members

        /// <summary>
        /// Works bottom-up. Unbalanced children are balanced first, and this node waits (returns
        /// false) if any of them could not finish in this pass. A node with fewer than two children
        /// has nothing to compare: its child is marked balanced. Otherwise every child's path drop
        /// is compared and each child gets the gap to the largest as its PressureDropB.
        /// </summary>
        private bool BalanceSystem(SystemTreeElement tree, TreeWalkDirection direction)
        {
            bool verified = true;
            foreach (SystemTreeElement c in tree.Childs)
            {
                if (c.Balanced)
                {
                    continue;
                }

                verified &= BalanceSystem(c, direction);
            }

            if (!verified)
            {
                return verified;
            }

            // Zero or one child: no sibling to balance against, so the only child is accepted with
            // its current PressureDropB.
            if (tree.Childs.Count < 2)
            {
                foreach (SystemTreeElement s in tree.Childs)
                {
                    s.Balanced = true;
                    SetLeavesBalanced(s);
                }
                return true;
            }

            // Each child's drop is its own PressureDrop, its line drop and the drop over the
            // section up to the next unbalanced element. Example: drops 12, 8 and 5 give
            // PressureDropB values 0, 4 and 7. All sections must end at the same element (lastId),
            // because drops measured to different points cannot be compared.
            double maxPressureDrop = 0;
            ElementId lastId = null;
            foreach (SystemTreeElement c in tree.Childs)
            {
                GetSectionResult secR = GetSectionPressureDrop(c, direction);
                double pd = c.PressureDrop + c.TotalLineDrop + secR.sectionDrop;
                if (lastId == null)
                {
                    lastId = secR.lastId;
                }
                else
                {
                    if (lastId != secR.lastId)
                    {
                        //nu mai face operatii daca apare o deosebire intre sectiuni
                        return false;
                    }
                }
                if (pd > maxPressureDrop)
                {
                    maxPressureDrop = pd;
                }
            }


            // The section drop is recomputed for each child, because the first loop keeps only the
            // maximum.
            foreach (SystemTreeElement c in tree.Childs)
            {
                GetSectionResult secR = GetSectionPressureDrop(c, direction);
                double pd = c.PressureDrop + c.TotalLineDrop + secR.sectionDrop;
                Parameter par = ParameterUtilsAc.GetParameter(c.Element, SystemGlobalParameters.PressureDropB_ParameterName);
                par.Set(maxPressureDrop - pd);
                c.PressureDropB = maxPressureDrop - pd;
                c.Balanced = true;
                SetLeavesBalanced(c);
            }

            return true;
        }

        /// <summary>
        /// Supply and return trees hold separate SystemTreeElement objects for the same element, so
        /// the Balanced flag is copied to the leaf of that id in both trees; GetSectionPressureDrop
        /// reads the other tree's leaves when it crosses over.
        /// </summary>
        private void SetLeavesBalanced(SystemTreeElement e)
        {
            if (leavesSupply.ContainsKey(e.Id))
            {
                leavesSupply[e.Id].Balanced = true;
            }
            if (leavesReturn.ContainsKey(e.Id))
            {
                leavesReturn[e.Id].Balanced = true;
            }
        }

        /// <summary>
        /// The element where a section walk stopped, and the drop summed up to that point.
        /// </summary>
        private class GetSectionResult
        {
            public ElementId lastId;
            public double sectionDrop;
            public GetSectionResult(ElementId lastId, double sectionDrop) { this.lastId = lastId; this.sectionDrop = sectionDrop; }
        }
        /// <summary>
        /// Sums the drop along the circuit from child e. It follows the first-child chain down to a
        /// leaf, crosses into the other tree at the leaf of the same id, and climbs Parent links
        /// back up. Each step adds the node's TotalLineDrop, and balanced nodes also add their
        /// TotalPressureDrop. The walk stops at the first unbalanced node and returns its id, so
        /// siblings can tell whether their sections end at the same place.
        /// </summary>
        private GetSectionResult GetSectionPressureDrop(SystemTreeElement e, TreeWalkDirection direction)
        {
            SystemTreeElement currentE = e;
            double pd = 0;

            while (currentE.Childs.Count > 0)
            {
                currentE = currentE.Childs[0];
                pd += currentE.TotalLineDrop;
                if (!currentE.Balanced)
                {
                    return new GetSectionResult(currentE.Id, pd);
                }
                pd += currentE.TotalPressureDrop;
            }

            // At a leaf, a supply walk continues in the return tree and a return walk continues in
            // the supply tree; the leaf must exist in the other dictionary.
            if (direction.WalkDirection == TreeWalkDirection.Direction.Supply)
            {
                currentE = leavesReturn[currentE.Id];
            }
            else
            {
                currentE = leavesSupply[currentE.Id];
            }

            pd += currentE.TotalLineDrop;
            currentE = currentE.Parent;

            // last keeps the most recent balanced node, so that when the climb runs past the root,
            // the root's id ends the section.
            SystemTreeElement last = currentE;

            while (currentE != null)
            {
                pd += currentE.TotalLineDrop;
                if (!currentE.Balanced)
                {
                    return new GetSectionResult(currentE.Id, pd);
                }
                pd += currentE.TotalPressureDrop;
                last = currentE;

                currentE = currentE.Parent;
            }

            return new GetSectionResult(last.Id, pd);
        }

        /// <summary>
        /// For each node without a PressureDropB parameter that has both a parent and children, the
        /// node is taken out and its children are reattached to its parent. Example: root, then
        /// pipe (no parameter), then valve (parameter) becomes root, then valve. Every node without
        /// the parameter is marked Balanced, so balancing passes skip it. The elements list still
        /// holds spliced nodes.
        /// </summary>
        private void BuildBalancingTree(List<SystemTreeElement> elements)
        {
            foreach (SystemTreeElement element in elements)
            {
                Parameter PressureDropBPar = ParameterUtilsAc.GetParameter(element.Element, SystemGlobalParameters.PressureDropB_ParameterName);

                if (PressureDropBPar == null)
                {
                    if (element.Parent != null && element.Childs.Count > 0)
                    {
                        element.Parent.RemoveChild(element);
                        foreach (SystemTreeElement child in element.Childs)
                        {
                            element.Parent.AddChild(child);
                        }
                    }
                    element.Balanced = true;
                }
            }
        }

        /// <summary>
        /// Depth-first direction walk that returns whether e was accepted. It rejects visited
        /// elements, elements whose non-empty system classification lacks the direction text, and
        /// elements with no ConnectorManager. It only follows piping-domain connectors, from this
        /// element's GetFlowOut connectors to neighbours' GetFlowIn connectors. An empty or missing
        /// classification is accepted.
        /// </summary>
        private bool BuildTree(TreeWalkDirection d, SystemTreeElement e, List<ElementId> visited, List<SystemTreeElement> elements, Dictionary<ElementId, SystemTreeElement> leaves)
        {
            if (visited.Contains(e.Id))
                return false;

            Parameter parDir = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);

            if (parDir != null)
            {
                string val = parDir.AsString();
                if (!string.IsNullOrEmpty(val))
                {
                    if (val.IndexOf(d.GetDirection()) < 0)
                    {
                        return false;
                    }
                }
            }

            ConnectorManager cm = null;
            // Marked visited before recursion so that loops in the network end; this happens
            // before the ConnectorManager check, so a rejected element stays marked.
            visited.Add(e.Id);

            if (e.Element is MEPCurve)
            {
                cm = ((MEPCurve)e.Element).ConnectorManager;
            }

            if (e.Element is FamilyInstance)
            {
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;
            }

            if (cm == null)
            {
                return false;
            }

            GetElementsPreasureDrop(d, e, cm);


            // Every accepted node starts as a leaf and is removed from leaves once any child is
            // accepted. Dictionary.Add would throw on a repeat, which the visited check prevents
            // within one walk.
            elements.Add(e);
            leaves.Add(e.Id, e);
            foreach (Connector c in cm.Connectors)
            {
                if (c.ConnectorType == ConnectorType.Reference)
                {
                    continue;
                }
                if (c.Domain != Domain.DomainPiping)
                {
                    continue;
                }
                if (c.Direction == d.GetFlowOut())
                {
                    foreach (Connector cr in c.AllRefs)
                    {
                        if (cr.ConnectorType == ConnectorType.Reference)
                        {
                            continue;
                        }
                        if (cr.Direction == d.GetFlowIn())
                        {
                            SystemTreeElement nextE = new SystemTreeElement(cr.Owner);
                            if (BuildTree(d, nextE, visited, elements, leaves))
                            {
                                e.AddChild(nextE);
                                leaves.Remove(e.Id);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sets e.PressureDrop for the element. The pipe pressure-drop parameter is tried first,
        /// then the generic one. Fittings (pipe, duct, cable tray, conduit) ignore the parameter,
        /// leaving their drop for the ksi formulas. Terminals, equipment, accessories, plumbing
        /// fixtures and sprinklers take the drop from their first non-reference GetFlowIn
        /// connector. A parameter found last overrides the connector value. Exceptions are
        /// swallowed, and e.PressureDrop keeps its previous value.
        /// </summary>
        private static void GetElementsPreasureDrop(TreeWalkDirection d, SystemTreeElement e, ConnectorManager cm)
        {
            Parameter pressureDropPar = null;
            try
            {
                pressureDropPar = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PIPE_PRESSUREDROP_PARAM);
                if (pressureDropPar == null)
                {
                    pressureDropPar = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PRESSURE_DROP);
                }
            }
            catch
            {
                pressureDropPar = null;
            }

            HashSet<long> fittingCategories = new HashSet<long>();
            fittingCategories.Add((int)BuiltInCategory.OST_PipeFitting);
            fittingCategories.Add((int)BuiltInCategory.OST_DuctFitting);
            fittingCategories.Add((int)BuiltInCategory.OST_CableTrayFitting);
            fittingCategories.Add((int)BuiltInCategory.OST_ConduitFitting);

            // Category ids are compared as long values from IntOrLong against the enum values cast
            // to int, so both sets hold plain numbers.
            if (e.Element != null && e.Element.Category != null && e.Element.Category.Id != null
                && fittingCategories.Contains(e.Element.Category.Id.IntOrLong()))
            {
                pressureDropPar = null;
            }

            HashSet<long> connectorDropCategories = new HashSet<long>();
            connectorDropCategories.Add((int)BuiltInCategory.OST_DuctTerminal);
            connectorDropCategories.Add((int)BuiltInCategory.OST_MechanicalEquipment);
            connectorDropCategories.Add((int)BuiltInCategory.OST_DuctAccessory);
            connectorDropCategories.Add((int)BuiltInCategory.OST_PipeAccessory);
            connectorDropCategories.Add((int)BuiltInCategory.OST_PlumbingFixtures);
            connectorDropCategories.Add((int)BuiltInCategory.OST_Sprinklers);

            try
            {
                if (e.Element != null && e.Element.Category != null && e.Element.Category.Id != null
                    && connectorDropCategories.Contains(e.Element.Category.Id.IntOrLong()))
                {
                    foreach (Connector c in cm.Connectors)
                    {
                        if (c != null && c.ConnectorType != ConnectorType.Reference && c.Direction == d.GetFlowIn())
                        {
                            e.PressureDrop = c.PressureDrop;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            // Runs after the connector read, so for a connector-drop category that also has the
            // parameter, the parameter value is what remains.
            if (pressureDropPar != null)
            {
                e.PressureDrop = pressureDropPar.AsDouble();
            }
        }
        #endregion PRIVATE Methodes

        #region PUBLIC Methodes

        public SystemManager()
        {
        }

        /// <summary>
        /// Requires an active document; a new UIDocument wrapper is made for it, and the creation
        /// and application-services objects are taken from that document's application.
        /// </summary>
        public SystemManager(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _uidoc = new UIDocument(uiApp.ActiveUIDocument.Document);
            _appCreation = uiApp.ActiveUIDocument.Document.Application.Create;
            _applicationServices = _uidoc.Application.Application;
        }

        /// <summary>
        /// Only stores the two flags; the UIApplication-related fields stay null.
        /// </summary>
        public SystemManager(bool calculatePreasuseDrop, bool calculateFittingsPreasureDrop)
        {
            this.calculatePreasuseDrop = calculatePreasuseDrop;
            this.calculateFittingsPreasureDrop = calculateFittingsPreasureDrop;
        }

        /// <summary>
        /// Starts the connector walk at the connector's owner element, so the start element and the
        /// start connector always belong together.
        /// </summary>
        public SystemTreeElement BuildLineTree(Connector conectorToGoFrom, bool SelectOnlyInModel = false)
        {
            Element eSystem = conectorToGoFrom.Owner;
            SystemTreeElement result = BuildLineTree(eSystem, conectorToGoFrom, SelectOnlyInModel);

            return result;
        }

        #region setSystemEnum
        /// <summary>
        /// Duct, flex duct and placeholder-duct categories give Ducts, and the three pipe
        /// counterparts give Pipes. Any other category leaves the field unchanged. An exception,
        /// such as from a null Category, resets it to Other.
        /// </summary>
        private void SetSystemTypeEnumeration(Element eSystem)
        {
            try
            {
                if (eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_DuctCurves
                    || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_FlexDuctCurves
                    || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PlaceHolderDucts)
                {
                    _systemTypeEnum = SystemTypeEnumeration.SystemType.Ducts;
                }
                else if (eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves
                    || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_FlexPipeCurves
                    || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PlaceHolderPipes)
                {
                    _systemTypeEnum = SystemTypeEnumeration.SystemType.Pipes;
                }
            }
            catch
            {
                _systemTypeEnum = SystemTypeEnumeration.SystemType.Other;
            }
        }
        #endregion

        /// <summary>
        /// Records the start element's connectors in elementConnectors: the start connector as OUT
        /// and, for an MEPCurve, every other connector more than 0.001 away as IN. It then runs the
        /// connector walk from the start connector and, unless SelectOnlyInModel or DesingPointMode
        /// is set, computes each visited element's line drop. Dictionary.Add throws if this start
        /// element is already a key, so one instance accepts a given start element once.
        /// </summary>
        public SystemTreeElement BuildLineTree(Element eSystem, Connector conectorToGoFrom, bool SelectOnlyInModel = false, bool DesingPointMode = false)
        {
            SetSystemTypeEnumeration(eSystem);
            List<ElementId> visited = new List<ElementId>();
            Dictionary<ElementId, SystemTreeElement> leaves = new Dictionary<ElementId, SystemTreeElement>();

            SystemTreeElement result = new SystemTreeElement(eSystem);
            List<SystemTreeElement> elements = new List<SystemTreeElement>();

            elementConnectors.Add(eSystem.Id.IntOrLong(), new Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>());
            elementConnectors[eSystem.Id.IntOrLong()].Add(conectorToGoFrom.Origin, SystemTypeEnumeration.ConnectorFlowDirection.OUT);
            if (eSystem is MEPCurve)
            {
                var eSysCM = ((MEPCurve)eSystem).ConnectorManager;
                if (eSysCM != null)
                {
                    foreach (Connector connector in eSysCM.Connectors)
                    {
                        if (connector.Origin.DistanceTo(conectorToGoFrom.Origin) > 0.001
                            && !elementConnectors[eSystem.Id.IntOrLong()].ContainsKey(connector.Origin)
                            && elementConnectors.ContainsKey(eSystem.Id.IntOrLong()))
                        {
                            elementConnectors[eSystem.Id.IntOrLong()].Add(connector.Origin, SystemTypeEnumeration.ConnectorFlowDirection.IN);
                        }
                    }
                }
            }

            BuildSystemTree(conectorToGoFrom, result, visited, elements, leaves, true);
            if (!SelectOnlyInModel)
            {
                if (!DesingPointMode)
                {
                    SetLineDrop(elements);
                }
            }
            return result;
        }

        /// <summary>
        /// Compares points by GetHashCode rather than by distance, so a point counts as inserted
        /// only when its hash code equals that of a listed point.
        /// </summary>
        private bool CheckIfIsInserted(XYZ origin, List<XYZ> alreadyInserted)
        {
            bool isInserted = false;
            foreach (XYZ xyz in alreadyInserted)
            {
                if (xyz.GetHashCode() == origin.GetHashCode())
                {
                    isInserted = true;
                }
            }
            return isInserted;
        }

        /// <summary>
        /// Depth-first connector walk that ignores flow direction and returns whether e was
        /// accepted. Elements must pass the validation event, be unvisited, have a system
        /// classification parameter (any value) and have a ConnectorManager. Each element's
        /// connectors are recorded with the entered connector as OUT. On the first element only the
        /// start connector and taps between it and the far end are followed; on later elements
        /// every HVAC or piping connector is followed.
        /// </summary>
        private bool BuildSystemTree(Connector connectorToGoFrom, SystemTreeElement e, List<ElementId> visited, List<SystemTreeElement> elements, Dictionary<ElementId, SystemTreeElement> leaves, bool firstConnector)
        {
            if (ElementValidationHandler != null)
            {
                System.ComponentModel.CancelEventArgs args = new CancelEventArgs(false);
                ElementValidationHandler(e, args);

                if (args.Cancel)
                {
                    return false;
                }
            }

            if (visited.Contains(e.Id))
            {
                return false;
            }

            if (ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM) == null)
            {
                return false;
            }

            ConnectorManager cm = null;
            visited.Add(e.Id);

            if (e.Element is MEPCurve)
            {
                cm = ((MEPCurve)e.Element).ConnectorManager;
            }

            if (e.Element is FamilyInstance)
            {
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;
            }

            if (cm == null)
            {
                return false;
            }

            // Records this element once: the connector the walk arrived through as OUT and every
            // connector more than 0.001 from it as IN. The start element was already recorded by
            // BuildLineTree, so this block skips it.
            if (!elementConnectors.ContainsKey(connectorToGoFrom.Owner.Id.IntOrLong()) && cm != null)
            {
                elementConnectors.Add(connectorToGoFrom.Owner.Id.IntOrLong(), new Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>());
                elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].Add(connectorToGoFrom.Origin, SystemTypeEnumeration.ConnectorFlowDirection.OUT);
                foreach (Connector connector in cm.Connectors)
                {
                    if (connector.Origin.DistanceTo(connectorToGoFrom.Origin) > 0.001
                        && !elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].ContainsKey(connector.Origin)
                        && elementConnectors.ContainsKey(connectorToGoFrom.Owner.Id.IntOrLong()))
                    {
                        elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].Add(connector.Origin, SystemTypeEnumeration.ConnectorFlowDirection.IN);
                    }
                }
            }

            // Reads the custom pressure-drop parameter named in SystemGlobalParameters, not the
            // built-in ones used by GetElementsPreasureDrop.
            Parameter pressureDropPar = ParameterUtilsAc.GetParameter(e.Element, SystemGlobalParameters.PressureDrop_ParameterName);

            if (pressureDropPar != null)
            {
                e.PressureDrop = pressureDropPar.AsDouble();
            }

            // Provisional leaf, removed again as soon as a child is accepted.
            elements.Add(e);
            leaves.Add(e.Id, e);
            Dictionary<int, List<XYZ>> orderedOrigins = null;
            // A curve with more than two connectors has side taps. Their positions are numbered by
            // distance along the curve so that children can be given an orderNumber. Any exception
            // here leaves orderedOrigins null or partly filled, and the walk goes on without
            // numbering.
            if (e.Element is MEPCurve && cm != null && cm.Connectors.Size > 2)
            {
                try
                {
                    var transitionpoint = ((MEPCurve)e.Element).Location as LocationCurve;
                    double length = transitionpoint.Curve.Length;
                    var originDistDict = new Dictionary<XYZ, double>();
                    XYZ connctorOriginToCalculate = connectorToGoFrom.Origin;

                    // On the first element, distances are measured from the connector that lies a
                    // full curve length from the start connector, that is, the far end, instead of
                    // from the start connector.
                    if (firstConnector)
                    {
                        foreach (Connector c in cm.Connectors)
                        {
                            if (length - c.Origin.DistanceTo(connectorToGoFrom.Origin) < 0.0001)
                            {
                                connctorOriginToCalculate = c.Origin;
                            }
                        }
                    }

                    // Each connector is projected perpendicularly onto the curve's line and kept
                    // only if its projection lies strictly between 0.001 and the curve length from
                    // the reference point, which drops both end connectors.
                    foreach (Connector c in cm.Connectors)
                    {
                        XYZ dividingPoint = ProjectionUtils.GetPointProjectedPerpendicular(transitionpoint.Curve as Line, c.Origin);

                        if (dividingPoint.DistanceTo(connctorOriginToCalculate) > 0.001 && dividingPoint.DistanceTo(connctorOriginToCalculate) < length)
                        {
                            originDistDict.Add(c.Origin, dividingPoint.DistanceTo(connctorOriginToCalculate));
                        }
                    }
                    if (originDistDict != null && originDistDict.Count > 0)
                    {
                        // Sorted by distance and grouped, so that connectors within 0.0001 of each
                        // other share a number, counted from 1. Example: taps at 2.0, 2.0 and 5.5
                        // give {1: [a, b], 2: [c]}.
                        originDistDict = (from entry in originDistDict orderby entry.Value ascending select entry).ToDictionary(kv => kv.Key, kv => kv.Value);

                        orderedOrigins = new Dictionary<int, List<XYZ>>();
                        List<XYZ> insertedList = new List<XYZ>();
                        int index = 1;
                        foreach (KeyValuePair<XYZ, double> item in originDistDict)
                        {
                            if (!CheckIfIsInserted(item.Key, insertedList))
                            {
                                List<XYZ> tmp = new List<XYZ>();
                                tmp.Add(item.Key);
                                insertedList.Add(item.Key);
                                foreach (KeyValuePair<XYZ, double> item2 in originDistDict)
                                {
                                    if (!CheckIfIsInserted(item2.Key, tmp)
                                        && !CheckIfIsInserted(item2.Key, insertedList)
                                        && Math.Abs(item.Value - item2.Value) < 0.0001)
                                    {
                                        tmp.Add(item2.Key);
                                        insertedList.Add(item2.Key);
                                    }
                                }
                                orderedOrigins.Add(index, tmp);
                                index++;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // First element only: taps strictly between the start connector and the far end are
            // followed here. A FamilyInstance has length 0, so nothing qualifies for it, and the
            // far-end connector itself is never followed.
            if (firstConnector)
            {
                double eleLenght = 0;
                if (e.Element is MEPCurve)
                {
                    eleLenght = ((e.Element as MEPCurve).Location as LocationCurve).Curve.Length;
                }
                foreach (Connector c in cm.Connectors)
                {
                    if (firstConnector && c.Origin.DistanceTo(connectorToGoFrom.Origin) > 0.001 && c.Origin.DistanceTo(connectorToGoFrom.Origin) < eleLenght
                        && c.ConnectorType != ConnectorType.Reference)
                    {
                        if (c.Domain == Domain.DomainHvac || c.Domain == Domain.DomainPiping)
                        {
                            foreach (Connector cr in c.AllRefs)
                            {
                                if (cr.ConnectorType == ConnectorType.Reference)
                                {
                                    continue;
                                }
                                SystemTreeElement nextE = new SystemTreeElement(cr.Owner);
                                if (BuildSystemTree(cr, nextE, visited, elements, leaves, false))
                                {
                                    if (orderedOrigins != null)
                                    {
                                        SetAdditionalInfoForTreeElement(c, ref nextE, orderedOrigins);
                                    }
                                    e.AddChild(nextE);
                                    leaves.Remove(e.Id);
                                }
                            }
                        }
                    }
                }
            }

            // On the first element, every connector more than 0.001 from the start connector is
            // skipped, and the loop breaks after the start connector has been handled, so the walk
            // leaves through the start connector. On later elements every connector is followed;
            // refs back into visited elements are rejected by the visited check.
            foreach (Connector c in cm.Connectors)
            {
                if (firstConnector && c.Origin.DistanceTo(connectorToGoFrom.Origin) > 0.001)
                {
                    continue;
                }
                if (c.ConnectorType == ConnectorType.Reference)
                {
                    continue;
                }
                if (c.Domain != Domain.DomainHvac && c.Domain != Domain.DomainPiping)
                {
                    continue;
                }
                foreach (Connector cr in c.AllRefs)
                {
                    if (cr.ConnectorType == ConnectorType.Reference)
                    {
                        continue;
                    }
                    SystemTreeElement nextE = new SystemTreeElement(cr.Owner);
                    if (BuildSystemTree(cr, nextE, visited, elements, leaves, false))
                    {
                        if (orderedOrigins != null)
                        {
                            SetAdditionalInfoForTreeElement(c, ref nextE, orderedOrigins);
                        }
                        e.AddChild(nextE);
                        leaves.Remove(e.Id);
                    }
                }
                if (firstConnector)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// If the parent's connector c lies within 0.001 of a point in one of the numbered groups,
        /// the child is marked as connected directly to the pipe and given that group's number. If
        /// several groups match, the last one wins. Errors are swallowed, leaving the child
        /// unchanged.
        /// </summary>
        public void SetAdditionalInfoForTreeElement(Connector c, ref SystemTreeElement child, Dictionary<int, List<XYZ>> orderedOrigins)
        {
            try
            {
                foreach (KeyValuePair<int, List<XYZ>> item in orderedOrigins)
                {
                    if (item.Value != null)
                    {
                        foreach (XYZ o in item.Value)
                        {
                            if (o.DistanceTo(c.Origin) < 0.001)
                            {
                                child.directConnectionToPipe = true;
                                child.orderNumber = item.Key;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// For each element of a connector walk, a line is built from the recorded connector
        /// directions and its drops are summed with stop set to false. The connector-based
        /// BuildLine only sets ConnectorIn on the root, so elements that found no IN connector keep
        /// their TotalLineDrop.
        /// </summary>
        public void SetLineDrop(List<SystemTreeElement> elements)
        {
            foreach (SystemTreeElement e in elements)
            {
                SystemTreeElement line = BuildLine(e.Element);
                if (line.ConnectorIn != null || line.ConnectorOut != null)
                {
                    CalculateSupplyLine(line, false);
                    e.TotalLineDrop = line.TotalLineDrop;
                }
            }
        }

        public SystemTreeElement BuildLine(Element eSystem)
        {
            List<ElementId> visited = new List<ElementId>();

            SystemTreeElement result = new SystemTreeElement(eSystem);

            BuildLine(result, visited);

            return result;
        }

        /// <summary>
        /// Builds the line for the connector walk. Only elements recorded in elementConnectors
        /// qualify, and their classification value must be non-null. The element reads its custom
        /// pressure drop and its velocity (pipe first, then generic). For each of its connectors
        /// recorded as IN, it follows neighbouring connectors recorded as OUT on their owners and
        /// recurses. The last IN connector found becomes ConnectorIn.
        /// </summary>
        private bool BuildLine(SystemTreeElement e, List<ElementId> visited)
        {
            if (visited.Contains(e.Id))
                return false;

            if (!elementConnectors.ContainsKey(e.Id.IntOrLong()))
            {
                return false;
            }

            var ff = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            string name = ff.AsString();
            if (name == null)
            {
                return false;
            }

            ConnectorManager cm = null;
            visited.Add(e.Id);

            if (e.Element is MEPCurve)
            {
                cm = ((MEPCurve)e.Element).ConnectorManager;
            }

            if (e.Element is FamilyInstance)
            {
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;
            }

            if (cm == null)
            {
                return false;
            }

            Parameter pressureDropPar = ParameterUtilsAc.GetParameter(e.Element, SystemGlobalParameters.PressureDrop_ParameterName);

            if (pressureDropPar != null)
            {
                e.PressureDrop = pressureDropPar.AsDouble();
            }

            Parameter velocityPar = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PIPE_VELOCITY_PARAM);

            if (velocityPar == null)
            {
                velocityPar = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_VELOCITY);
            }

            if (velocityPar != null)
            {
                e.Velocity = velocityPar.AsDouble();
            }

            foreach (Connector c in cm.Connectors)
            {
                if (c.ConnectorType == ConnectorType.Reference)
                {
                    continue;
                }
                // c.Owner is this element, whose key was checked above, so this indexer lookup is
                // covered.
                if (!ContainsOrigin(c, elementConnectors[c.Owner.Id.IntOrLong()]))
                {
                    continue;
                }
                if (c.Domain != Domain.DomainHvac && c.Domain != Domain.DomainPiping)
                {
                    continue;
                }
                SystemTypeEnumeration.ConnectorFlowDirection cDirection = GetConnectorsDirection(c, elementConnectors[c.Owner.Id.IntOrLong()]);

                if (cDirection != SystemTypeEnumeration.ConnectorFlowDirection.IN)
                {
                    continue;
                }

                e.ConnectorIn = c;

                foreach (Connector cr in c.AllRefs)
                {
                    if (cr.ConnectorType == ConnectorType.Reference)
                    {
                        continue;
                    }
                    // A neighbour that no connector walk reached has no entry and cannot be part
                    // of the line.
                    if (!elementConnectors.ContainsKey(cr.Owner.Id.IntOrLong()))
                    {
                        continue;
                    }

                    if (!ContainsOrigin(cr, elementConnectors[cr.Owner.Id.IntOrLong()]))
                    {
                        continue;
                    }
                    if (cr.Domain != Domain.DomainHvac && cr.Domain != Domain.DomainPiping)
                    {
                        continue;
                    }
                    SystemTypeEnumeration.ConnectorFlowDirection crDirection = GetConnectorsDirection(cr, elementConnectors[cr.Owner.Id.IntOrLong()]);

                    // Only neighbours entered through this connection during the connector walk
                    // are followed; the neighbour node keeps that connector as its ConnectorOut.
                    if (crDirection == SystemTypeEnumeration.ConnectorFlowDirection.OUT)
                    {
                        SystemTreeElement nextE = new SystemTreeElement(cr.Owner);
                        SystemTypeEnumeration.ConnectorFlowDirection nextEDirection = GetConnectorsDirection(cr, elementConnectors[cr.Owner.Id.IntOrLong()]);
                        if (nextEDirection == SystemTypeEnumeration.ConnectorFlowDirection.OUT)
                        {
                            nextE.ConnectorOut = cr;
                        }
                        else
                        {
                            nextE.ConnectorIn = cr;
                        }
                        if (nextE.ConnectorOut != null)
                        {
                            if (BuildLine(nextE, visited))
                            {
                                e.AddChild(nextE);
                            }
                        }
                        else
                        {
                            if (nextE.ConnectorIn != null)
                            {
                                if (BuildLine(nextE, visited))
                                {
                                    e.AddChild(nextE);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when the connector's origin matches any recorded origin within 0.0001.
        /// </summary>
        private bool ContainsOrigin(Autodesk.Revit.DB.Connector c, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection> cElementConnectors)
        {
            SystemTypeEnumeration.ConnectorFlowDirection direction = GetConnectorsDirection(c, cElementConnectors);
            if (direction == SystemTypeEnumeration.ConnectorFlowDirection.NONE)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scans the recorded origins and matches by distance below 0.0001 instead of by key, so an
        /// origin read from a different Connector object still matches. The first match wins, and
        /// NONE is returned when nothing is close enough.
        /// </summary>
        private SystemTypeEnumeration.ConnectorFlowDirection GetConnectorsDirection(Autodesk.Revit.DB.Connector c, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection> cElementConnectors)
        {
            foreach (KeyValuePair<XYZ, SystemTypeEnumeration.ConnectorFlowDirection> item in cElementConnectors)
            {
                if (item.Key.DistanceTo(c.Origin) < 0.0001)
                {
                    return item.Value;
                }
            }
            return SystemTypeEnumeration.ConnectorFlowDirection.NONE;
        }

        /// <summary>
        /// Works down the first-child chain only. A zero velocity is copied from the parent, which
        /// was already filled because the parent is handled before recursing. A zero PressureDrop
        /// is computed from the fitting formulas chosen by _systemTypeEnum. The total is summed
        /// after recursion, so the drops of nodes further down are already computed.
        /// </summary>
        public void CalculateSupplyLine(SystemTreeElement te, bool stop)
        {
            if (te.Velocity == 0 && te.Parent != null)
            {
                te.Velocity = te.Parent.Velocity;
            }
            if (te.PressureDrop == 0)
            {
                if (_systemTypeEnum == SystemTypeEnumeration.SystemType.Pipes)
                {
                    UpdatePressureDrop(te);
                }
                else if (_systemTypeEnum == SystemTypeEnumeration.SystemType.Ducts)
                {
                    UpdatePressureDropForDuctFitting(te);
                }
            }
            if (te.Childs.Count > 0)
            {
                CalculateSupplyLine(te.Childs[0], stop);
            }

            UpdateTotalLineDrop(te, stop);
        }

        /// <summary>
        /// Differs from the supply case only in velocity: a zero velocity is taken from the first
        /// non-zero velocity down the first-child chain. If none is found, it stays 0.
        /// </summary>
        public void CalculateReturnLine(SystemTreeElement te, bool stop)
        {
            if (te.Velocity == 0)
            {
                SystemTreeElement tmp = te;
                while (tmp.Velocity == 0)
                {
                    if (tmp.Childs.Count > 0)
                    {
                        tmp = tmp.Childs[0];
                    }
                    else
                    {
                        break;
                    }
                }
                te.Velocity = tmp.Velocity;
            }
            if (te.PressureDrop == 0)
            {
                if (_systemTypeEnum == SystemTypeEnumeration.SystemType.Pipes)
                {
                    UpdatePressureDrop(te);
                }
                else if (_systemTypeEnum == SystemTypeEnumeration.SystemType.Ducts)
                {
                    UpdatePressureDropForDuctFitting(te);
                }
            }
            if (te.Childs.Count > 0)
            {
                CalculateReturnLine(te.Childs[0], stop);
            }

            UpdateTotalLineDrop(te, stop);

        }

        /// <summary>
        /// Sums PressureDrop over the nodes below te on the first-child chain, leaving out te's own
        /// drop. With stop, summing ends before the first node carrying PressureDropB. Example: te,
        /// a(2), b(3, has PressureDropB), c(4) gives 2 with stop and 9 without.
        /// </summary>
        public void UpdateTotalLineDrop(SystemTreeElement te, bool stop)
        {
            SystemTreeElement tmp = te;
            double sum = 0;

            while (tmp.Childs.Count > 0)
            {
                tmp = tmp.Childs[0];
                if (stop && tmp.Element != null && ParameterUtilsAc.GetParameter(tmp.Element, SystemGlobalParameters.PressureDropB_ParameterName) != null)
                {
                    break;
                }
                sum += tmp.PressureDrop;
            }
            te.TotalLineDrop = sum;
        }

        /// <summary>
        /// Pipe fitting drop: only family instances whose MEPModel is a MechanicalFitting and that
        /// have both connectors set get a value. The loss coefficient ksi comes from the part type;
        /// other part types keep 0. With a piping system, DP = ksi·v²/2·ρ in pascals. Example: ksi
        /// 0.35, v 2 m/s, ρ 1000 kg/m³ gives 700 Pa. Without one, DP = ksi·v²/(2g)·9807.
        /// </summary>
        public void UpdatePressureDrop(SystemTreeElement te)
        {
            FamilyInstance fi = te.Element as FamilyInstance;

            if (te.ConnectorIn == null || te.ConnectorOut == null)
                return;

            if ((fi != null))
            {
                MechanicalFitting mf = fi.MEPModel as MechanicalFitting;

                // After the early return ConnectorIn is always set, so the piping system is taken
                // from ConnectorIn.
                PipingSystem ps;
                if (te.ConnectorIn != null)
                {
                    ps = te.ConnectorIn.MEPSystem as PipingSystem;
                }
                else
                {
                    ps = te.ConnectorOut.MEPSystem as PipingSystem;
                }

                double ksi = 0;
                if (mf != null)
                {
                    if (mf.PartType == PartType.Elbow)
                    {
                        Parameter centerlineRadiusPar = ParameterUtilsAc.GetParameter(fi, SystemGlobalParameters.CenterRadius_ParameterName);
                        Parameter nDiameterPar = ParameterUtilsAc.GetParameter(fi, SystemGlobalParameters.NominalDiameter_ParameterName);
                        if (centerlineRadiusPar != null && nDiameterPar != null)
                        {
                            // The bend radius to diameter ratio is kept in tenths and truncated:
                            // R/D = 1.2 gives 12. Because 7 matches both the first and the second
                            // test and the second is applied later, ratios from 0.7 up to under
                            // 1.5 get 0.35, and only ratios below 0.7 get 1.
                            int rapport = (int)(centerlineRadiusPar.AsDouble() / nDiameterPar.AsDouble() * 10);
                            if (rapport <= 7)
                            {
                                ksi = 1;
                            }
                            if (rapport >= 7 && rapport < 15)
                            {
                                ksi = 0.35;
                            }
                            if (rapport >= 15 && rapport < 25)
                            {
                                ksi = 0.2;
                            }
                            if (rapport >= 25)
                            {
                                ksi = 0.15;
                            }
                        }
                        else
                        {
                            ksi = 0.7;
                        }
                    }
                    // ksi is 0.5 when ConnectorOut's diameter is smaller than ConnectorIn's, and 1
                    // otherwise, including equal diameters.
                    if (mf.PartType == PartType.Transition)
                    {
                        double inletD = GetDiameter(te.ConnectorOut);
                        double outletD = GetDiameter(te.ConnectorIn);
                        if (inletD < outletD)
                        {
                            ksi = 0.5;
                        }
                        else
                        {
                            ksi = 1;
                        }
                    }
                    if (mf.PartType == PartType.Tee)
                    {
                        int CountDomainHvacFlowDirectionIn = 0;
                        int CountDomainHvacFlowDirectionOut = 0;

                        // Connector angles in radians are scaled by 100 and truncated, so a right
                        // angle (about 1.5708) becomes 157 and a straight connection becomes 0.
                        // Other angles match none of the cases, and ksi stays 0.
                        int CeotaInput = (int)(te.ConnectorIn.Angle * 100);
                        int CeotaOut = (int)(te.ConnectorOut.Angle * 100);

                        Parameter centerlineRadiusPar = ParameterUtilsAc.GetParameter(fi, SystemGlobalParameters.CenterRadius_ParameterName);
                        Parameter nDiameterPar = ParameterUtilsAc.GetParameter(fi, SystemGlobalParameters.NominalDiameter_ParameterName);
                        // Counts the tee's piping connectors by flow direction, giving the pattern
                        // 1 in and 2 out or 2 in and 1 out that the tables below use.
                        foreach (Connector con in mf.ConnectorManager.Connectors)
                        {
                            if (con.Domain == Domain.DomainPiping)
                            {
                                if (con.Direction == FlowDirectionType.In)
                                {
                                    CountDomainHvacFlowDirectionIn++;
                                }
                                if (con.Direction == FlowDirectionType.Out)
                                {
                                    CountDomainHvacFlowDirectionOut++;
                                }
                            }
                        }

                        // The parameter-present and parameter-absent tables assign different
                        // coefficients to the same connector patterns; within each table the
                        // conditions are distinct, so at most one applies.
                        if (centerlineRadiusPar != null && nDiameterPar != null)
                        {
                            if (CountDomainHvacFlowDirectionIn == 1 && CountDomainHvacFlowDirectionOut == 2 && CeotaInput == 0 && CeotaOut == 157)
                            {
                                ksi = 1.9;
                            }
                            if (CountDomainHvacFlowDirectionIn == 2 && CountDomainHvacFlowDirectionOut == 1 && CeotaInput == 157 && CeotaOut == 0)
                            {
                                ksi = 0.4;
                            }
                            if (CountDomainHvacFlowDirectionIn == 1 && CountDomainHvacFlowDirectionOut == 2 && CeotaInput == 0 && CeotaOut == 0)
                            {
                                ksi = 0.3;
                            }
                            if (CountDomainHvacFlowDirectionIn == 2 && CountDomainHvacFlowDirectionOut == 1 && CeotaInput == 0 && CeotaOut == 0)
                            {
                                ksi = 0.2;
                            }
                        }
                        else
                        {
                            if (CountDomainHvacFlowDirectionIn == 1 && CountDomainHvacFlowDirectionOut == 2 && CeotaInput == 0 && CeotaOut == 157)
                            {
                                ksi = 1.3;
                            }
                            if (CountDomainHvacFlowDirectionIn == 2 && CountDomainHvacFlowDirectionOut == 1 && CeotaInput == 157 && CeotaOut == 0)
                            {
                                ksi = 0.9;
                            }
                            if (CountDomainHvacFlowDirectionIn == 1 && CountDomainHvacFlowDirectionOut == 2 && CeotaInput == 0 && CeotaOut == 0)
                            {
                                ksi = 0.3;
                            }
                            if (CountDomainHvacFlowDirectionIn == 2 && CountDomainHvacFlowDirectionOut == 1 && CeotaInput == 0 && CeotaOut == 0)
                            {
                                ksi = 0.6;
                            }
                            if (CountDomainHvacFlowDirectionIn == 2 && CountDomainHvacFlowDirectionOut == 1 && CeotaInput == 0 && CeotaOut == 157)
                            {
                                ksi = 3.0;
                            }
                            if (CountDomainHvacFlowDirectionIn == 1 && CountDomainHvacFlowDirectionOut == 2 && CeotaInput == 157 && CeotaOut == 0)
                            {
                                ksi = 1.5;
                            }
                        }
                    }


                    // Density of fluid in the pipe.
                    Parameter fluidDensity = null;
                    if (ps != null)
                    {
                        fluidDensity = ParameterUtilsAc.GetParameter(ps, BuiltInParameter.RBS_PIPE_FLUID_DENSITY_PARAM);
                    }
                    double rho = 0;
                    // Only a double-valued density is used. Otherwise, or if the unit conversion
                    // throws, ρ is 0, and the piping-system formula then gives a zero drop.
                    if (fluidDensity != null)
                    {
                        if (fluidDensity.StorageType == StorageType.Double)
                        {
                            rho = fluidDensity.AsDouble();
                        }
                    }
                    try
                    {
                        rho = UnitsFromApiConversionExtensionMethods.DUT_KILOGRAMS_PER_CUBIC_METER_FromApi(rho);
                    }
                    catch
                    {
                        rho = 0;
                    }
                    double DP = 0;

                    // Convert Internal Velocity to [m/s].
                    double velocity = UnitsFromApiConversionExtensionMethods.DUT_METERS_PER_SECOND_FromApi(te.Velocity);
                    // Solve for k*(v*v*rho*0.5).
                    if (ps != null)
                    {
                        DP = ksi * Math.Pow(velocity, 2) / 2 * rho;
                    }
                    else
                    {
                        double g = 9.8;
                        DP = ksi * Math.Pow(velocity, 2) / (2 * g) * 9807;
                    }

                    // DP is in pascals and is converted back to internal units before it is
                    // stored.
                    te.PressureDrop = UnitsToApiConversionExtensionMethods.DUT_PASCALS_ToApi(DP);
                }
            }
        }

        /// <summary>
        /// Duct fitting drop: dispatches on part type to the elbow, transition or tee calculation
        /// with g = 9.8. Each call's exceptions are swallowed, so a failing calculation leaves
        /// PressureDrop as it was. Both connectors must be set.
        /// </summary>
        public void UpdatePressureDropForDuctFitting(SystemTreeElement te)
        {

            FamilyInstance fi = te.Element as FamilyInstance;

            if (te.ConnectorIn == null || te.ConnectorOut == null)
                return;

            if ((fi != null))
            {
                MechanicalFitting mf = fi.MEPModel as MechanicalFitting;
                double g = 9.8;
                if (mf != null)
                {
                    if (mf.PartType == PartType.Elbow)
                    {
                        try
                        {
                            this.CalculatePreasureDropForElbow(te, g);
                        }
                        catch
                        {
                        }
                    }

                    if (mf.PartType == PartType.Transition)
                    {
                        try
                        {
                            this.CalculatePreasureDropForTransition(te, g);
                        }
                        catch
                        {
                        }
                    }
                    if (mf.PartType == PartType.Tee)
                    {
                        try
                        {
                            this.CalculatePreasureDropForTee(mf, te, te.ConnectorIn, te.ConnectorOut, g);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each connector's X axis is extended 5 units into a line; the lines are unbound and
        /// intersected. L, the distance from the inlet connector to the intersection, serves as the
        /// bend radius, over the outlet diameter D. ksi = k90/(L/D)² scaled by the inlet angle over
        /// a right angle. Example: L = D at 90 degrees gives ksi 0.2758.
        /// </summary>
        private void CalculatePreasureDropForElbow(SystemTreeElement te, double g)
        {
            var connIn = te.ConnectorIn;
            var connOut = te.ConnectorOut;
            if (connIn != null && connOut != null)
            {
                var basis = 5;
                var basisExtendedX = basis * connIn.CoordinateSystem.BasisX;
                var basisExtendedY = basis * connOut.CoordinateSystem.BasisX;
                if (basisExtendedX != null && basisExtendedY != null)
                {
                    var basisExtendedXV = connIn.CoordinateSystem.Origin + basisExtendedX;
                    var basisExtendedYV = connOut.CoordinateSystem.Origin + -basisExtendedY;
                    Line lineX = LineUtils.NewLineBound(basisExtendedXV, connIn.CoordinateSystem.Origin);
                    Line lineY = LineUtils.NewLineBound(basisExtendedYV, connOut.CoordinateSystem.Origin);
                    Line newBoundLineX = LineUtils.MakeLineUnbound(lineX);
                    Line newBoundLineY = LineUtils.MakeLineUnbound(lineY);
                    XYZ intersectionPointElem = IntersectionUtils.GetLinesIntersectionPoint(newBoundLineX, newBoundLineY);
                    double L = 0;
                    if (intersectionPointElem != null)
                    {
                        L = intersectionPointElem.DistanceTo(connIn.CoordinateSystem.Origin);
                    }
                    var R = GetDiameter(connIn);
                    var D = GetDiameter(connOut);
                    var R_slashD = L / D; // REF Perry's chemical engineers’ handbook, Seventh Edition Robert H. Perry . Page:6-19
                    var k90 = 0.2758; // REF Perry's chemical engineers’ handbook, Seventh Edition Robert H. Perry . Page:6-19
                    var ksi = k90 / System.Math.Pow(R_slashD, 2) * ((connIn.Angle) / (System.Math.PI / 2) );

                    double velocity = UnitsFromApiConversionExtensionMethods.DUT_METERS_PER_SECOND_FromApi(te.Velocity);

                    double DP = ksi * Math.Pow(velocity, 2) / (2 * g) * 9807;

                    te.PressureDrop = UnitsToApiConversionExtensionMethods.DUT_PASCALS_ToApi(DP);
                }
            }
        }

        /// <summary>
        /// Transition drop from the velocity ratio R = V1/V2. The angle defaults to a right angle
        /// and becomes atan(half the diameter difference over the connector distance) when that
        /// half difference exceeds 0.001. An abrupt step uses 0.415·ln R − 0.0099; R = 2 gives
        /// about 0.278. A tapered one uses the log10 polynomial. R within 0.001 of 1 forces k = 1.
        /// Nothing is stored unless both velocities are positive.
        /// </summary>
        private void CalculatePreasureDropForTransition(SystemTreeElement te, double g)
        {
            if (te.ConnectorIn != null && te.ConnectorOut != null)
            {
                var teElementId = te.Id.IntOrLong();
                var diameter1 = GetDiameter(te.ConnectorIn);
                var diameter2 = GetDiameter(te.ConnectorOut);
                var teta = Math.PI / 2; // tapered transition
                var L = te.ConnectorIn.Origin.DistanceTo(te.ConnectorOut.Origin);

                var delta = Math.Abs(diameter1 - diameter2) / 2;

                if (delta > 0.001)
                {
                    teta = Math.Atan(delta / L);
                }

                double D = 0;
                double V1 = 0;
                double V2 = 0;

                double k = 0;

                // V1 comes from the nearest ancestor with a velocity; failing that, it is searched
                // through the connected elements at the inlet connector.
                V1 = this.GetVelocityFromNearesParent(te);

                if (V1 < 0.0001)
                {
                    V1 = this.GetVelocityFromAnyNearestElementToInConnector(te.ConnectorIn);
                }

                if (te.Childs != null && te.Childs.Count > 0)
                {
                    V2 = this.GetVelocityFromNearesChild(te.Childs[0]);
                }

                if (V1 > 0 && V2 > 0)
                {
                    var R = V1 / V2;
                    if (Math.Abs(teta - Math.PI / 2) < 0.0010)
                    {
                        k = (0.415 * Math.Log(R) - 0.0099);
                    }
                    else
                    {
                        k = (-0.58038182760732 * Math.Pow(Math.Log10(R), 2) + 0.68996565826337 * Math.Log10(R) - 0.0002862281611 * teta); // REF: Hydraulica @ Academia Tehnica Militara;
                    }
                    if (Math.Abs(R - 1) < 0.0010)
                    {
                        k = 1;
                    }

                    // The velocity ratio only selects k; the drop itself uses this node's own
                    // velocity.
                    double velocity = UnitsFromApiConversionExtensionMethods.DUT_METERS_PER_SECOND_FromApi(te.Velocity);
                    double DP = k * Math.Pow(velocity, 2) / (2 * g) * 9807;
                    te.PressureDrop = UnitsToApiConversionExtensionMethods.DUT_PASCALS_ToApi(DP);
                }

            }
        }
        /// <summary>
        /// Returns the connector owner's velocity if it is at least 0.001. Otherwise it recurses
        /// through each connected connector on another element that counts as an outlet: by its
        /// flow direction when elementConnectors is empty, or by its recorded OUT direction
        /// otherwise. The first velocity above 0.001 is returned. Exceptions end the search with
        /// the value found so far.
        /// </summary>
        private double GetVelocityFromAnyNearestElementToInConnector(Autodesk.Revit.DB.Connector connector)
        {
            double V = 0;
            try
            {
                if (connector.Owner != null)
                {
                    Parameter velocityPar = ParameterUtilsAc.GetParameter(connector.Owner, BuiltInParameter.RBS_PIPE_VELOCITY_PARAM);

                    if (velocityPar == null)
                    {
                        velocityPar = ParameterUtilsAc.GetParameter(connector.Owner, BuiltInParameter.RBS_VELOCITY);
                    }
                    if (velocityPar != null)
                    {
                        V = velocityPar.AsDouble();
                    }

                    if (V < 0.001)
                    {
                        if (connector.AllRefs != null && connector.AllRefs.Size > 0)
                        {
                            foreach (Connector cr in connector.AllRefs)
                            {
                                if (cr.Owner != null)
                                {
                                    if (cr.Owner.Id.IntOrLong() != connector.Owner.Id.IntOrLong())
                                    {
                                        Connector conectorOut = null;
                                        if (this.elementConnectors == null || (this.elementConnectors != null && this.elementConnectors.Count == 0))
                                        {
                                            if (cr.Direction == FlowDirectionType.Out)
                                            {
                                                conectorOut = cr;
                                            }
                                        }
                                        else if (this.elementConnectors != null && this.elementConnectors.Count > 0)
                                        {
                                            if (this.elementConnectors.ContainsKey(cr.Owner.Id.IntOrLong()))
                                            {
                                                if (this.ContainsOrigin(cr, this.elementConnectors[cr.Owner.Id.IntOrLong()]))
                                                {
                                                    if (this.GetConnectorsDirection(cr, this.elementConnectors[cr.Owner.Id.IntOrLong()]) == SystemTypeEnumeration.ConnectorFlowDirection.OUT)
                                                    {
                                                        conectorOut = cr;
                                                    }
                                                }
                                            }
                                        }

                                        if (conectorOut != null)
                                        {
                                            V = this.GetVelocityFromAnyNearestElementToInConnector(cr);
                                            if (V > 0.001)
                                            {
                                                return V;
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
            return V;
        }
        /// <summary>
        /// Climbs Parent links until a positive velocity is found; returns 0 if the root is reached
        /// without one.
        /// </summary>
        private double GetVelocityFromNearesParent(SystemTreeElement te)
        {
            double V = 0;
            if (te.Velocity > 0)
            {
                return te.Velocity;
            }
            else
            {
                if (te != null && te.Parent != null)
                {
                    V = this.GetVelocityFromNearesParent(te.Parent);
                }
            }
            return V;
        }
        /// <summary>
        /// Searches the subtree depth-first, in child order, and returns the first positive
        /// velocity; 0 if none is found.
        /// </summary>
        private double GetVelocityFromNearesChild(SystemTreeElement te)
        {
            double V = 0;
            if (te.Velocity > 0)
            {
                return te.Velocity;
            }
            else
            {
                if (te != null && te.Childs != null && te.Childs.Count > 0)
                {
                    foreach (SystemTreeElement ch in te.Childs)
                    {
                        V = this.GetVelocityFromNearesChild(ch);
                        if (V > 0)
                        {
                            break;
                        }
                    }
                }
            }
            return V;
        }
        /// <summary>
        /// Duct tee drop: counts HVAC and piping connectors by flow direction, and ksi is 1 for
        /// either one in and two out or two in and one out, else 0, giving DP = ksi·v²/(2g)·9807.
        /// </summary>
        private void CalculatePreasureDropForTee(MechanicalFitting mf, SystemTreeElement te, Connector inC, Connector outC, double g)
        {
            int CountDomainHvacFlowDirectionIn = 0;
            int CountDomainHvacFlowDirectionOut = 0;

            double CeotaInput = te.ConnectorIn.Angle;
            double CeotaOut = te.ConnectorOut.Angle;


            foreach (Connector con in mf.ConnectorManager.Connectors)
            {
                if (con.Domain == Domain.DomainHvac || con.Domain == Domain.DomainPiping)
                {
                    if (con.Direction == FlowDirectionType.In)
                    {
                        CountDomainHvacFlowDirectionIn++;
                    }
                    if (con.Direction == FlowDirectionType.Out)
                    {
                        CountDomainHvacFlowDirectionOut++;
                    }
                }
            }
            double ksi;
            ksi = 0;
            if (CountDomainHvacFlowDirectionIn == 1 && CountDomainHvacFlowDirectionOut == 2)
            {
                ksi = 1; // cuplu 
            }
            if (CountDomainHvacFlowDirectionIn == 2 && CountDomainHvacFlowDirectionOut == 1)
            {
                ksi = 1; // ramificatie
            }
            double DP = 0;

            double velocity = UnitsFromApiConversionExtensionMethods.DUT_METERS_PER_SECOND_FromApi(te.Velocity);
            DP = ksi * Math.Pow(velocity, 2) / (2 * g) * 9807;

            te.PressureDrop = UnitsToApiConversionExtensionMethods.DUT_PASCALS_ToApi(DP);
        }
        /// <summary>
        /// Round connectors use twice the radius, and rectangular and oval ones use an equivalent
        /// diameter from width and height. Any other shape, or a null connector, gives 0.
        /// </summary>
        public double GetDiameter(Connector c)
        {
            double diameter = 0;

            if (c != null)
            {
                // Rectangular connector
                if (c.Shape == ConnectorProfileType.Rectangular)
                {
                    double eqD = 0;
                    GetEquivalentDiameterRec(c.Width, c.Height, ref eqD);
                    diameter = eqD;
                }
                // Round Connector
                else if (c.Shape == ConnectorProfileType.Round)
                {
                    diameter = ((c.Radius) * 2);
                }
                // Oval Connector
                else if (c.Shape == ConnectorProfileType.Oval)
                {
                    double eqD = 0;
                    GetEquivalentDiameterOval(c.Width, c.Height, ref eqD);
                    diameter = eqD;
                }
            }

            return diameter;
        }
        /// <summary>
        /// Equivalent diameter 1.3·(w·h)^0.625/(w+h)^0.25; a 1 by 1 section gives about 1.093.
        /// </summary>
        public static void GetEquivalentDiameterRec(double w, double h, ref double eqD)
        {
            try
            {
                eqD = 1.3 * (System.Math.Pow((w * h), 0.625) / System.Math.Pow((w + h), 0.25));
            }
            catch
            {
                eqD = 0;
            }
        }

        /// <summary>
        /// The perimeter is approximated as 2π·√((a²+b²)/2) with half-axes a = w/2 and b = h/2, and
        /// the area is π·w·h/4. The result is 1.55·S^0.625/p^0.2; a 1 by 1 oval (a circle) gives
        /// about 1.06.
        /// </summary>
        public static void GetEquivalentDiameterOval(double w, double h, ref double eqD)
        {
            try
            {
                double p = 2 * Math.PI * Math.Pow((0.5 * (Math.Pow((w / 2), 2) + Math.Pow((h / 2), 2))), 0.5);
                double S = (Math.PI * (w * h)) / 4;


                eqD = 1.55 * Math.Pow((S), 0.625) / System.Math.Pow(p, 0.2);
            }
            catch
            {
                eqD = 0;
            }
        }

        /// <summary>
        /// Flattens the tree in pre-order into ElementInfoCS entries; nodes without an Element are
        /// skipped, but their children are still visited.
        /// </summary>
        public void CollectElements(List<ElementInfoCS> elements, SystemTreeElement e)
        {
            if (e.Element != null)
            {
                elements.Add(new ElementInfoCS(e.Element, true));
            }
            foreach (SystemTreeElement ch in e.Childs)
            {
                CollectElements(elements, ch);
            }
        }
        #endregion PUBLIC Methodes

        #region PUBLIC Methodes
        /// <summary>
        /// Direction walk from a single element. Classification filtering is switched on only when
        /// the start element's classification contains the supply or return marker from
        /// SystemGlobalParameters; otherwise elements are accepted whatever their classification.
        /// Unless SelectOnlyInModel or DesignPointMode is set, line drops follow. This overload
        /// leaves elementConnectors untouched.
        /// </summary>
        public SystemTreeElement BuildLineTree(Element eSystem, TreeWalkDirection.Direction direction, bool SelectOnlyInModel, bool DesignPointMode = false)
        {
            List<ElementId> visited = new List<ElementId>();
            Dictionary<ElementId, SystemTreeElement> leaves = new Dictionary<ElementId, SystemTreeElement>();

            SystemTreeElement result = new SystemTreeElement(eSystem);
            List<SystemTreeElement> elements = new List<SystemTreeElement>();

            Parameter parDir = ParameterUtilsAc.GetParameter(eSystem, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            SetSystemTypeEnumeration(eSystem);
            bool checkSystemClasification = false;
            if (parDir != null)
            {
                if (parDir.AsString().IndexOf(SystemGlobalParameters.returnDirection) >= 0 || parDir.AsString().IndexOf(SystemGlobalParameters.supplyDirection) >= 0)
                {
                    checkSystemClasification = true;
                }
            }

            BuildSystemTree(new TreeWalkDirection(direction), result, visited, elements, leaves, checkSystemClasification);
            if (!SelectOnlyInModel)
            {
                if (!DesignPointMode)
                {
                    SetLineDrop(elements, new TreeWalkDirection(direction));
                }
            }
            return result;
        }
        /// <summary>
        /// Like BuildTree, but an element without a classification parameter is always rejected.
        /// When filtering is on, an empty classification is rejected as well. HVAC connectors are
        /// followed as well as piping ones.
        /// </summary>
        private bool BuildSystemTree(TreeWalkDirection d, SystemTreeElement e, List<ElementId> visited, List<SystemTreeElement> elements, Dictionary<ElementId, SystemTreeElement> leaves, bool checkSystemClasification)
        {
            if (visited.Contains(e.Id))
                return false;

            Parameter parDir = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);

            if (parDir == null)
            {
                return false;
            }

            if (checkSystemClasification)
            {
                string val = parDir.AsString();
                if (string.IsNullOrEmpty(val))
                {
                    return false;
                }
                else
                {
                    if (val.IndexOf(d.GetDirection()) < 0)
                    {
                        return false;
                    }
                }
            }

            ConnectorManager cm = null;
            visited.Add(e.Id);

            if (e.Element is MEPCurve)
            {
                cm = ((MEPCurve)e.Element).ConnectorManager;
            }

            if (e.Element is FamilyInstance)
            {
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;
            }

            if (cm == null)
            {
                return false;
            }

            // Sets the element's own drop from its parameters or inlet connector before it joins
            // the tree, so SetLineDrop later sums filled values.
            GetElementsPreasureDrop(d, e, cm);

            elements.Add(e);
            leaves.Add(e.Id, e);
            foreach (Connector c in cm.Connectors)
            {
                if (c.ConnectorType == ConnectorType.Reference)
                {
                    continue;
                }
                if (c.Domain != Domain.DomainHvac && c.Domain != Domain.DomainPiping)
                {
                    continue;
                }
                if (c.Direction == d.GetFlowOut())
                {
                    foreach (Connector cr in c.AllRefs)
                    {
                        if (cr.ConnectorType == ConnectorType.Reference)
                        {
                            continue;
                        }
                        if (cr.Direction == d.GetFlowIn())
                        {
                            SystemTreeElement nextE = new SystemTreeElement(cr.Owner);
                            if (BuildSystemTree(d, nextE, visited, elements, leaves, checkSystemClasification))
                            {
                                e.AddChild(nextE);
                                leaves.Remove(e.Id);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// For each node of a direction walk, builds a line the opposite way to the walk and sums
        /// its drops with stop set to false, using the supply or return calculation to match the
        /// direction.
        /// </summary>
        public void SetLineDrop(List<SystemTreeElement> elements, TreeWalkDirection direction)
        {
            foreach (SystemTreeElement e in elements)
            {
                SystemTreeElement line = BuildLine(e.Element, direction);
                if (line.ConnectorIn != null || line.ConnectorOut != null)
                {
                    if (direction.WalkDirection == TreeWalkDirection.Direction.Supply)
                    {
                        CalculateSupplyLine(line, false);
                    }
                    else
                    {
                        CalculateReturnLine(line, false);
                    }
                    e.TotalLineDrop = line.TotalLineDrop;
                }
            }
        }

        public SystemTreeElement BuildLine(Element eSystem, TreeWalkDirection direction)
        {
            List<ElementId> visited = new List<ElementId>();

            SystemTreeElement result = new SystemTreeElement(eSystem);

            BuildLine(result, visited, direction);

            return result;
        }

        /// <summary>
        /// Builds a line by following this element's GetFlowIn connectors to neighbours' GetFlowOut
        /// connectors, the reverse of the edges BuildTree follows, so from a tree node it runs back
        /// toward the walk's start. Unlike BuildTree, a non-empty classification must contain the
        /// direction text. Connectors are recorded so that nodes past the first get both
        /// ConnectorIn and ConnectorOut.
        /// </summary>
        private bool BuildLine(SystemTreeElement e, List<ElementId> visited, TreeWalkDirection direction)
        {
            if (visited.Contains(e.Id))
                return false;

            Parameter parDir = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            if (parDir == null)
            {
                return false;
            }
            string val = parDir.AsString();
            if (!string.IsNullOrEmpty(val))
            {
                if (val.IndexOf(direction.GetDirection()) < 0)
                {
                    return false;
                }
            }

            ConnectorManager cm = null;
            visited.Add(e.Id);

            if (e.Element is MEPCurve)
            {
                cm = ((MEPCurve)e.Element).ConnectorManager;
            }

            if (e.Element is FamilyInstance)
            {
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;
            }

            if (cm == null)
            {
                return false;
            }

            GetElementsPreasureDrop(direction, e, cm);

            Parameter velocityPar = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PIPE_VELOCITY_PARAM);

            if (velocityPar == null)
            {
                velocityPar = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_VELOCITY);
            }

            if (velocityPar != null)
            {
                e.Velocity = velocityPar.AsDouble();
            }

            foreach (Connector c in cm.Connectors)
            {
                if (c.ConnectorType == ConnectorType.Reference)
                {
                    continue;
                }
                if (c.Domain != Domain.DomainHvac && c.Domain != Domain.DomainPiping)
                {
                    continue;
                }
                // Supply stores the entry side as ConnectorIn and return stores it as
                // ConnectorOut; the neighbour gets the opposite side below, and sets its own entry
                // side when it recurses, so UpdatePressureDrop finds both set on every node except
                // the first.
                if (c.Direction == direction.GetFlowIn())
                {
                    if (direction.WalkDirection == TreeWalkDirection.Direction.Supply)
                    {
                        e.ConnectorIn = c;
                    }
                    else
                    {
                        e.ConnectorOut = c;
                    }
                    foreach (Connector cr in c.AllRefs)
                    {
                        if (cr.ConnectorType == ConnectorType.Reference)
                        {
                            continue;
                        }
                        if (cr.Domain != Domain.DomainHvac && cr.Domain != Domain.DomainPiping)
                        {
                            continue;
                        }
                        if (cr.Direction == direction.GetFlowOut())
                        {
                            SystemTreeElement nextE = new SystemTreeElement(cr.Owner);

                            if (direction.WalkDirection == TreeWalkDirection.Direction.Supply)
                            {
                                nextE.ConnectorOut = cr;
                            }
                            else
                            {
                                nextE.ConnectorIn = cr;
                            }

                            if (BuildLine(nextE, visited, direction))
                            {
                                e.AddChild(nextE);
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
