/*
 * Builds trees of MEP elements by following Revit connectors and computes, for each branch, the
 * extra pressure drop it needs so that every path through the system matches the worst one.
 * BuildBalancingTrees must run first: it walks a supply tree and a return tree from two start
 * elements, records every visited element and every leaf, splices out elements without the
 * balancing parameter, and fills in line drops. BalanceSystem and BalanceSystem2 then read those
 * trees and leaf dictionaries and write the result into each element's PressureDropB property and
 * parameter. BuildLineTree is a separate walk from one connector in any direction that records
 * connector flow directions in elementConnectors and numbers the taps along a pipe in distance
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using static LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker.SystemTypeEnumeration;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemManager
    {
        private ElementId firstPipeWithTapsId;
        private List<long> elementsToOmmitForRangePipeLeave;
        /// <summary>
        /// Roots of the supply and return trees; BuildBalancingTrees replaces both on every call,
        /// and the getters return null before the first call.
        /// </summary>
        private SystemTreeElement teSupply;
        private SystemTreeElement teReturn;
        /// <summary>
        /// Every element accepted by the supply or return walk, kept in visiting order; the pruning
        /// and line-drop passes iterate these flat lists instead of recursing through the trees.
        /// </summary>
        private List<SystemTreeElement> elementsSupply;
        private List<SystemTreeElement> elementsReturn;
        private UIApplication _uiApp;
        private Autodesk.Revit.Creation.Application _appCreation;
        private Autodesk.Revit.ApplicationServices.Application _applicationServices;
        private UIDocument _uidoc;
        /// <summary>
        /// Elements with no accepted children, keyed by element id. The same terminal element is
        /// expected to be a leaf in both trees, so a supply leaf's id is used to find its return
        /// counterpart.
        /// </summary>
        private Dictionary<ElementId, SystemTreeElement> leavesSupply;
        private Dictionary<ElementId, SystemTreeElement> leavesReturn;

        public SystemTreeElement GetBalanceTreeReturn()
        {
            return teReturn;
        }

        public SystemTreeElement GetBalanceTreeSuply()
        {
            return teSupply;
        }

        /// <summary>
        /// Balances leaf-to-leaf: each terminal's loop drop is its own PressureDrop plus its supply
        /// and return line drops, and it gets PressureDropB equal to the gap to the largest loop.
        /// Common parts of sibling groups are then moved up to their parent.
        /// </summary>
        public void BalanceSystem2()
        {
            var leavesSupplyList = new List<SystemTreeElement>();
            var limitsReturnList = new List<SystemTreeElement>();

            leavesSupplyList.AddRange(leavesSupply.Values);
            // These two passes run before the sums below, which read TotalLineDrop on both leaf
            // sets.
            SetLineDrop(leavesSupplyList, new TreeWalkDirection(TreeWalkDirection.Direction.Supply));

            limitsReturnList.AddRange(leavesReturn.Values);
            SetLineDrop(limitsReturnList, new TreeWalkDirection(TreeWalkDirection.Direction.Return));

            double maxPressureDrop = 0.0;

            // Example: leaf A with 2 + 3 + 1 = 6 and leaf B with 1 + 1 + 1 = 3 give
            // maxPressureDrop 6, so A later gets PressureDropB 0 and B gets 3.
            foreach (var leaveSupply in leavesSupply.Values)
            {
                // Indexing by the supply leaf's id requires the same element to be a return leaf
                // too; otherwise the dictionary throws KeyNotFoundException.
                SystemTreeElement leaveReturn = leavesReturn[leaveSupply.Id];
                double pressureDrop = leaveSupply.PressureDrop + leaveSupply.TotalLineDrop
                                    + leaveReturn.TotalLineDrop;

                if (pressureDrop > maxPressureDrop)
                    maxPressureDrop = pressureDrop;
            }

            foreach (var leaveSupply in leavesSupply.Values)
            {
                SystemTreeElement leaveReturn = leavesReturn[leaveSupply.Id];
                Parameter param = ParameterUtilsAc.GetParameter(leaveSupply.Element, SystemGlobalParameters.PressureDropB_ParameterName);
                Parameter paramB = ParameterUtilsAc.GetParameter(leaveReturn.Element, SystemGlobalParameters.PressureDropB_ParameterName);
                double pressureDrop = leaveSupply.PressureDrop + leaveSupply.TotalLineDrop
                                    + leaveReturn.TotalLineDrop;

                // The supply and return copies of a terminal get the same value, and the leaf on
                // the worst loop gets zero.
                leaveSupply.PressureDropB = maxPressureDrop - pressureDrop;
                leaveReturn.PressureDropB = maxPressureDrop - pressureDrop;

                leaveSupply.Balanced = true;
                leaveReturn.Balanced = true;
                // Optimized is cleared here so every leaf is eligible for the sibling pass further
                // down.
                leaveSupply.Optimized = false;
                leaveReturn.Optimized = false;

                if (param != null)
                {
                    param.Set(maxPressureDrop - pressureDrop);
                    paramB.Set(maxPressureDrop - pressureDrop);
                }
            }

            // Groups leaves by the id of their parent so each group is the set of terminals
            // sharing one branch point; a leaf with a null Parent would throw here.
            var leaveSupplyParentList = new Dictionary<ElementId, List<SystemTreeElement>>();
            foreach (var leaveSupply in leavesSupply.Values)
            {
                SystemTreeElement parent = leaveSupply.Parent;
                if (!leaveSupplyParentList.ContainsKey(parent.Id))
                    leaveSupplyParentList.Add(parent.Id, new List<SystemTreeElement>());

                leaveSupplyParentList[parent.Id].Add(leaveSupply);
            }

            var leaveReturnParentList = new Dictionary<ElementId, List<SystemTreeElement>>();
            foreach (var leaveReturn in leavesReturn.Values)
            {
                SystemTreeElement parent = leaveReturn.Parent;
                if (!leaveReturnParentList.ContainsKey(parent.Id))
                    leaveReturnParentList.Add(parent.Id, new List<SystemTreeElement>());

                leaveReturnParentList[parent.Id].Add(leaveReturn);
            }

            // Each leaf's supply group and return group are looked up, and one of them is passed
            // to BalanceSet unless one side of that leaf is already marked Optimized.
            foreach (var leaveSupply in leavesSupply.Values)
            {
                List<SystemTreeElement> leaveSupplyParentSet = leaveSupplyParentList[leaveSupply.Parent.Id];
                SystemTreeElement leaveReturn = leavesReturn[leaveSupply.Id];

                List<SystemTreeElement> leaveReturnParentSet = leaveReturnParentList[leaveReturn.Parent.Id];

                // BalanceSet marks only the members of the set it receives, so once either side of
                // a terminal has been handled the pair is skipped on later iterations.
                if (!leaveSupply.Optimized && !leaveReturn.Optimized)
                {
                    // The smaller group is balanced; on equal counts the return group is used.
                    if (leaveSupplyParentSet.Count < leaveReturnParentSet.Count)
                        BalanceSet(leaveSupplyParentSet);
                    else
                        BalanceSet(leaveReturnParentSet);
                }
            }
        }

        /// <summary>
        /// Moves the shared part of a sibling group's balancing drop to the parent: the lowest
        /// PressureDropB is subtracted from every member and assigned to the parent. Example:
        /// siblings with 3 and 5 become 0 and 2, and the parent gets 3. The set must not be empty.
        /// </summary>
        private void BalanceSet(List<SystemTreeElement> set)
        {
            double lowestPressureDrop = double.MaxValue;

            // All members were grouped by parent id, so the first member's parent stands for the
            // whole set.
            SystemTreeElement balancingElement = set[0].Parent;

            foreach (SystemTreeElement item in set)
            {
                if (item.PressureDropB < lowestPressureDrop)
                    lowestPressureDrop = item.PressureDropB;
            }

            foreach (SystemTreeElement item in set)
            {
                Parameter param = ParameterUtilsAc.GetParameter(item.Element, SystemGlobalParameters.PressureDropB_ParameterName);

                item.PressureDropB = item.PressureDropB - lowestPressureDrop;
                if (param != null)
                    param.Set(item.PressureDropB);
                item.Optimized = true;
            }

            Parameter paramBalance = ParameterUtilsAc.GetParameter(balancingElement.Element, SystemGlobalParameters.PressureDropB_ParameterName);

            balancingElement.Balanced = true;
            balancingElement.PressureDropB = lowestPressureDrop;
            if (paramBalance != null)
                paramBalance.Set(lowestPressureDrop);
        }

        /// <summary>
        /// Resets all per-run state and rebuilds both trees. The order matters: trees first, then
        /// pruning, then line drops for the pruned structure.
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

            _ = BuildTree(new TreeWalkDirection(TreeWalkDirection.Direction.Supply), teSupply, visited, elementsSupply, leavesSupply);
            // Clearing visited between the walks lets the same element, such as a terminal with
            // supply and return connectors, appear in both trees.
            visited.Clear();
            _ = BuildTree(new TreeWalkDirection(TreeWalkDirection.Direction.Return), teReturn, visited, elementsReturn, leavesReturn);

            // Elements without the PressureDropB parameter are spliced out and marked Balanced
            // before line drops are computed.
            BuildBalancingTree(elementsSupply);
            BuildBalancingTree(elementsReturn);

            SetLineDropBalanced(elementsSupply, new TreeWalkDirection(TreeWalkDirection.Direction.Supply));
            SetLineDropBalanced(elementsReturn, new TreeWalkDirection(TreeWalkDirection.Direction.Return));
        }

        /// <summary>
        /// Recomputes TotalLineDrop only for elements that carry the PressureDropB parameter, using
        /// the supply or return calculation that matches the walk direction.
        /// </summary>
        public void SetLineDropBalanced(List<SystemTreeElement> elements, TreeWalkDirection direction)
        {
            foreach (var b in elements)
            {
                Parameter param = ParameterUtilsAc.GetParameter(b.Element, SystemGlobalParameters.PressureDropB_ParameterName);
                if (param != null)
                {
                    var te = BuildLine(b.Element, direction);

                    if (direction.WalkDirection == TreeWalkDirection.Direction.Supply)
                        CalculateSupplyLine(te, true);
                    else
                        CalculateReturnLine(te, true);
                    b.TotalLineDrop = te.TotalLineDrop;
                }
            }
        }

        /// <summary>
        /// Runs up to 10 passes over both trees. A node can stay unbalanced in one pass while its
        /// branches do not yet end at a common point, so later passes pick up work that earlier
        /// passes had to skip.
        /// </summary>
        public void BalanceSystem()
        {
            bool isBalanced = false;
            for (int i = 0; i < 10 && !isBalanced; i++)
            {
                isBalanced = BalanceSystem(teSupply, new TreeWalkDirection(TreeWalkDirection.Direction.Supply));
                // The &= operator does not short-circuit, so the return tree is processed in every
                // pass even when the supply pass reported false.
                isBalanced &= BalanceSystem(teReturn, new TreeWalkDirection(TreeWalkDirection.Direction.Return));
            }
        }

        /// <summary>
        /// Post-order recursion: all unbalanced children are handled first, and this node's
        /// children are compared only when every subtree reported success.
        /// </summary>
        private bool BalanceSystem(SystemTreeElement tree, TreeWalkDirection direction)
        {
            bool balanced = true;
            foreach (SystemTreeElement teChild in tree.Childs)
            {
                if (teChild.Balanced)
                    continue;

                balanced &= BalanceSystem(teChild, direction);
            }

            // One unfinished subtree postpones this level to a later pass.
            if (!balanced)
                return balanced;

            // With zero or one child there is nothing to compare against, so the child is accepted
            // as balanced with no PressureDropB change.
            if (tree.Childs.Count < 2)
            {
                foreach (SystemTreeElement child in tree.Childs)
                {
                    child.Balanced = true;
                    SetLeavesBalanced(child);
                }

                return true;
            }

            double maxPressureDrop = 0;
            ElementId lastId = null;
            // Each child's path is measured until it meets an unbalanced element; all children
            // must stop at the same element id, or the comparison is postponed by returning false.
            foreach (SystemTreeElement teChild in tree.Childs)
            {
                GetSectionResult result = GetSectionPressureDrop(teChild, direction);
                double pressureDrop = teChild.PressureDrop + teChild.TotalLineDrop + result.sectionDrop;

                if (lastId == null)
                    lastId = result.lastId;
                else if (lastId != result.lastId)
                    return false;

                if (pressureDrop > maxPressureDrop)
                    maxPressureDrop = pressureDrop;
            }

            // Second pass over the same children: each gets the gap to the largest path. Example:
            // paths of 4 and 7 give PressureDropB 3 and 0.
            foreach (SystemTreeElement child in tree.Childs)
            {
                GetSectionResult result = GetSectionPressureDrop(child, direction);
                double pressureDrop = child.PressureDrop + child.TotalLineDrop + result.sectionDrop;
                Parameter param = ParameterUtilsAc.GetParameter(child.Element, SystemGlobalParameters.PressureDropB_ParameterName);

                param.Set(maxPressureDrop - pressureDrop);
                child.PressureDropB = maxPressureDrop - pressureDrop;
                child.Balanced = true;
                SetLeavesBalanced(child);
            }

            return true;
        }

        /// <summary>
        /// Marks the leaf entries that share this element's id in both dictionaries, keeping the
        /// supply and return copies of a terminal in step.
        /// </summary>
        private void SetLeavesBalanced(SystemTreeElement e)
        {
            if (leavesSupply.ContainsKey(e.Id)) leavesSupply[e.Id].Balanced = true;
            if (leavesReturn.ContainsKey(e.Id)) leavesReturn[e.Id].Balanced = true;
        }

        /// <summary>
        /// Follows a branch down to a terminal, crosses to the same terminal in the opposite tree,
        /// and climbs back toward its root. The total drop is summed until the first unbalanced
        /// element, whose id is returned; if none is met, the topmost element reached is returned.
        /// </summary>
        private GetSectionResult GetSectionPressureDrop(SystemTreeElement e, TreeWalkDirection direction)
        {
            SystemTreeElement teWalk = e;
            double pressureDrop = 0;

            // Only the first child is followed at each level. Line drop is added before the
            // Balanced check, but the element's own TotalPressureDrop only after it.
            while (teWalk.Childs.Count > 0)
            {
                teWalk = teWalk.Childs[0];
                pressureDrop += teWalk.TotalLineDrop;
                if (!teWalk.Balanced)
                    return new GetSectionResult(teWalk.Id, pressureDrop);

                pressureDrop += teWalk.TotalPressureDrop;
            }

            // The terminal reached here must exist as a leaf in the opposite tree under the same
            // id.
            if (direction.WalkDirection == TreeWalkDirection.Direction.Supply)
                teWalk = leavesReturn[teWalk.Id];
            else
                teWalk = leavesSupply[teWalk.Id];

            // Only the line drop of the opposite-side terminal is added; the climb then starts at
            // its parent.
            pressureDrop += teWalk.TotalLineDrop;
            teWalk = teWalk.Parent;
            SystemTreeElement goodParent = teWalk;
            while (teWalk != null)
            {
                pressureDrop += teWalk.TotalLineDrop;
                if (!teWalk.Balanced)
                    return new GetSectionResult(teWalk.Id, pressureDrop);

                pressureDrop += teWalk.TotalPressureDrop;
                goodParent = teWalk;
                teWalk = teWalk.Parent;
            }

            // goodParent is the last balanced element passed on the way up, the opposite tree's
            // root when every element was balanced.
            return new GetSectionResult(goodParent.Id, pressureDrop);
        }

        /// <summary>
        /// Elements without the PressureDropB parameter cannot hold a result. One that has both a
        /// parent and children is removed, and its children are attached to its parent. All such
        /// elements are marked Balanced so the balancing passes skip them.
        /// </summary>
        private void BuildBalancingTree(List<SystemTreeElement> elements)
        {
            foreach (SystemTreeElement e in elements)
            {
                var param = ParameterUtilsAc.GetParameter(e.Element, SystemGlobalParameters.PressureDropB_ParameterName);
                if (param == null)
                {
                    if (e.Parent != null && e.Childs.Count != 0)
                    {
                        e.Parent.RemoveChild(e);
                        foreach (SystemTreeElement child in e.Childs)
                            e.Parent.AddChild(child);
                    }

                    e.Balanced = true;
                }
            }
        }

        /// <summary>
        /// Recursive flow-direction walk used for the balancing trees. It returns true when the
        /// element is accepted, and the caller then attaches it as a child.
        /// </summary>
        private bool BuildTree(TreeWalkDirection d, SystemTreeElement e, List<ElementId> visited,
                               List<SystemTreeElement> elements, Dictionary<ElementId, SystemTreeElement> leaves)
        {
            // The shared visited list stops cycles and keeps each element in only one place in the
            // tree.
            if (visited.Contains(e.Id))
                return false;

            Parameter param = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            if (param != null)
            {
                string exp = param.AsString();
                // An element whose system classification text does not contain the walk's
                // direction string belongs to the other side and is rejected; an empty or missing
                // classification is allowed through.
                if (!string.IsNullOrEmpty(exp) && exp.IndexOf(d.GetDirection()) < 0)
                    return false;
            }

            ConnectorManager cm = null;
            // Marked visited only after the classification check, so an element rejected above can
            // still be accepted by a later visit. One rejected below for lacking a connector
            // manager stays visited.
            visited.Add(e.Id);
            if (e.Element is MEPCurve)
                cm = ((MEPCurve)e.Element).ConnectorManager;
            if (e.Element is FamilyInstance)
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;

            if (cm == null)
                return false;

            GetElementsPreasureDrop(d, e, cm);

            elements.Add(e);
            // Every accepted element starts as a leaf and is removed from leaves as soon as it
            // gains a child.
            leaves.Add(e.Id, e);

            foreach (Connector connector in cm.Connectors)
            {
                // Only piping connectors flowing out in the walk direction are followed, and only
                // into connectors flowing in, so the tree follows the flow.
                if (connector.ConnectorType != ConnectorType.Reference &&
                    connector.Domain == Domain.DomainPiping &&
                    connector.Direction == d.GetFlowOut())
                {
                    foreach (Connector other in connector.AllRefs)
                    {
                        if (other.ConnectorType != ConnectorType.Reference &&
                            other.Direction == d.GetFlowIn())
                        {
                            SystemTreeElement c = new SystemTreeElement(other.Owner);
                            bool ret = BuildTree(d, c, visited, elements, leaves);
                            if (ret)
                            {
                                e.AddChild(c);
                                leaves.Remove(e.Id);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the line walk at the element that owns the given connector.
        /// </summary>
        public SystemTreeElement BuildLineTree(Connector conectorToGoFrom, bool SelectOnlyInModel = false)
        {
            Element eSystem = conectorToGoFrom.Owner;

            return (BuildLineTree(eSystem, conectorToGoFrom, SelectOnlyInModel));
        }

        /// <summary>
        /// Walks the whole connected network from one connector and returns the root. With either
        /// flag set, the line-drop pass is skipped, so only the structure is built.
        /// </summary>
        public SystemTreeElement BuildLineTree(Element eSystem, Connector conectorToGoFrom, bool SelectOnlyInModel = false, bool DesingPointMode = false)
        {
            SetSystemTypeEnumeration(eSystem);

            List<ElementId> visited = new List<ElementId>();
            Dictionary<ElementId, SystemTreeElement> leaves = new Dictionary<ElementId, SystemTreeElement>();
            SystemTreeElement systemTreeElement = new SystemTreeElement(eSystem);
            List<SystemTreeElement> elements = new List<SystemTreeElement>();

            // The start element's own connector is recorded as OUT. Dictionary.Add throws if
            // elementConnectors already holds an entry for this element id.
            elementConnectors.Add(eSystem.Id.IntOrLong(), new Dictionary<XYZ, ConnectorFlowDirection>());
            elementConnectors[eSystem.Id.IntOrLong()].Add(conectorToGoFrom.Origin, ConnectorFlowDirection.OUT);

            if (eSystem is MEPCurve mepCurve)
            {
                ConnectorManager cm = mepCurve.ConnectorManager;
                if (cm != null)
                {
                    foreach (Connector connector in cm.Connectors)
                    {
                        // Pipe connectors more than 0.001 internal length units away from the
                        // start point are the other ends or taps and are recorded as IN.
                        if (connector.Origin.DistanceTo(conectorToGoFrom.Origin) > .001)
                        {
                            if (elementConnectors.ContainsKey(eSystem.Id.IntOrLong()))
                                if (!elementConnectors[eSystem.Id.IntOrLong()].ContainsKey(connector.Origin))
                                    elementConnectors[eSystem.Id.IntOrLong()].Add(connector.Origin, ConnectorFlowDirection.IN);
                        }
                    }
                }
            }

            // firstConnector is true only for this top-level call and changes which connectors of
            // the start element are followed.
            _ = BuildSystemTree(conectorToGoFrom, systemTreeElement, visited, elements, leaves, true);

            if (!SelectOnlyInModel && !DesingPointMode)
                SetLineDrop(elements);

            return systemTreeElement;
        }

        /// <summary>
        /// Recursive walk of any connected piping or HVAC element, with no flow-direction filter;
        /// connectorToGoFrom is the connector through which this element was reached.
        /// </summary>
        private bool BuildSystemTree(Connector connectorToGoFrom, SystemTreeElement e, List<ElementId> visited,
                              List<SystemTreeElement> elements, Dictionary<ElementId, SystemTreeElement> leaves, bool firstConnector)
        {
            // The optional handler can veto an element. It runs before the visited check, so it is
            // also called for elements met again.
            if (ElementValidationHandler != null)
            {
                CancelEventArgs ev = new CancelEventArgs();
                ElementValidationHandler(e, ev);

                if (ev.Cancel)
                    return false;
            }

            if (visited.Contains(e.Id))
                return false;

            Parameter param = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM);
            // Elements without a system classification parameter are rejected.
            if (param == null)
                return false;

            ConnectorManager cm = null;
            visited.Add(e.Id);
            if (e.Element is MEPCurve)
                cm = ((MEPCurve)e.Element).ConnectorManager;
            if (e.Element is FamilyInstance)
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;

            if (cm == null)
                return false;

            // For each element reached, the entry connector is stored as OUT and every connector
            // more than 0.001 away as IN. An existing entry is left unchanged, which keeps the
            // start element's directions from BuildLineTree.
            if (!elementConnectors.ContainsKey(connectorToGoFrom.Owner.Id.IntOrLong()))
                if (cm != null)
                {
                    elementConnectors.Add(connectorToGoFrom.Owner.Id.IntOrLong(), new Dictionary<XYZ, ConnectorFlowDirection>());
                    elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].Add(connectorToGoFrom.Origin, ConnectorFlowDirection.OUT);
                    foreach (Connector connector in cm.Connectors)
                    {
                        if (connector.Origin.DistanceTo(connectorToGoFrom.Origin) > .001)
                        {
                            if (elementConnectors.ContainsKey(connectorToGoFrom.Owner.Id.IntOrLong()))
                                if (!elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].ContainsKey(connector.Origin))
                                    elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].Add(connector.Origin, ConnectorFlowDirection.IN);
                        }
                    }
                }

            // Elements without the pressure drop parameter keep their existing PressureDrop value.
            param = ParameterUtilsAc.GetParameter(e.Element, SystemGlobalParameters.PressureDrop_ParameterName);
            if (param != null)
                e.PressureDrop = param.AsDouble();

            elements.Add(e);
            leaves.Add(e.Id, e);

            Dictionary<int, List<XYZ>> nextOrderedNodes = null;
            // A pipe with more than two connectors has taps. Their order along the pipe is
            // computed here so children attached at a tap can be numbered.
            if (e.Element is MEPCurve && cm != null && cm.Connectors.Size > 2)
            {
                // Any exception in this block, such as a duplicate connector origin in
                // nodesParsed, is swallowed and the walk continues without tap numbering for
                // children.
                try
                {
                    Curve mainElementCurve = ((LocationCurve)e.Element.Location).Curve;
                    double lengthAlongTheCurve = mainElementCurve.Length;

                    Dictionary<XYZ, double> nodesParsed = new Dictionary<XYZ, double>();
                    XYZ sharedNodeConnectionPipe = connectorToGoFrom.Origin;
                    // On the start pipe, distances are measured from the connector roughly one
                    // full curve length away from the start point, that is, from the opposite end.
                    if (firstConnector)
                    {
                        foreach (Connector connector in cm.Connectors)
                        {
                            if ((lengthAlongTheCurve - connector.Origin.DistanceTo(connectorToGoFrom.Origin)) < .0001)
                                sharedNodeConnectionPipe = connector.Origin;
                        }
                    }

                    foreach (Connector pointToCheck in cm.Connectors)
                    {
                        // Each connector origin is projected onto the pipe axis, and its distance
                        // from the reference end is kept only when it lies strictly inside the
                        // pipe.
                        XYZ linePoint = ProjectionUtils.GetPointProjectedPerpendicular(mainElementCurve as Line, pointToCheck.Origin);

                        if (linePoint.DistanceTo(sharedNodeConnectionPipe) > .001 && linePoint.DistanceTo(sharedNodeConnectionPipe) < lengthAlongTheCurve)
                            nodesParsed.Add(pointToCheck.Origin, linePoint.DistanceTo(sharedNodeConnectionPipe));
                    }

                    if (nodesParsed != null && nodesParsed.Count > 0)
                    {
                        // Sorting by distance makes the order numbers below count from the
                        // reference end.
                        nodesParsed = nodesParsed.OrderBy((KeyValuePair<XYZ, double> k) => { return k.Value; }).ToDictionary(kv => kv.Key, kv => kv.Value);

                        nextOrderedNodes = new Dictionary<int, List<XYZ>>();
                        List<XYZ> insertedNodes = new List<XYZ>();
                        int markOrder = 1;
                        // Connectors whose distances differ by less than 0.0001 share one order
                        // number, which starts at 1. Example: taps at 2.0, 2.0 and 5.0 give {1:
                        // [a, b], 2: [c]}.
                        foreach (var firstNode in nodesParsed)
                        {
                            if (!CheckIfIsInserted(firstNode.Key, insertedNodes))
                            {
                                List<XYZ> nodesNextToOnePoint = new List<XYZ>();
                                nodesNextToOnePoint.Add(firstNode.Key);
                                insertedNodes.Add(firstNode.Key);
                                foreach (var secondNode in nodesParsed)
                                {
                                    if (!CheckIfIsInserted(secondNode.Key, nodesNextToOnePoint) &&
                                        !CheckIfIsInserted(secondNode.Key, insertedNodes) &&
                                        Math.Abs(firstNode.Value - secondNode.Value) < .0001)
                                    {
                                        nodesNextToOnePoint.Add(secondNode.Key);
                                        insertedNodes.Add(secondNode.Key);
                                    }
                                }

                                nextOrderedNodes.Add(markOrder, nodesNextToOnePoint);
                                markOrder++;
                            }
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }

            // Only on the start element are connectors followed that lie more than 0.001 from the
            // start point and closer than the element's curve length, which covers taps along a
            // start pipe. A non-pipe start element has length 0, so nothing qualifies.
            if (firstConnector)
            {
                double lengthAlongElementAxis = 0;

                if (e.Element is MEPCurve)
                    lengthAlongElementAxis = ((LocationCurve)e.Element.Location).Curve.Length;

                foreach (Connector connector in cm.Connectors)
                {
                    if (firstConnector && connector.Origin.DistanceTo(connectorToGoFrom.Origin) > .001 && connector.Origin.DistanceTo(connectorToGoFrom.Origin) < lengthAlongElementAxis)
                    {
                        if (connector.ConnectorType != ConnectorType.Reference && (connector.Domain == Domain.DomainPiping || connector.Domain == Domain.DomainHvac))
                        {
                            foreach (Connector other in connector.AllRefs)
                            {
                                if (other.ConnectorType != ConnectorType.Reference)
                                {
                                    SystemTreeElement c = new SystemTreeElement(other.Owner);
                                    // Children always recurse with firstConnector false, so the
                                    // special handling applies only at the start element.
                                    bool ret = BuildSystemTree(other, c, visited, elements, leaves, false);
                                    if (ret)
                                    {
                                        if (nextOrderedNodes != null)
                                            SetAdditionalInfoForTreeElement(connector, ref c, nextOrderedNodes);

                                        e.AddChild(c);
                                        leaves.Remove(e.Id);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // For every element but the start one, all connectors are followed; the visited list
            // rejects the connector leading back to the parent. On the start element, only
            // connectors at the start point itself pass the test.
            foreach (Connector connector in cm.Connectors)
            {
                if (!firstConnector || !(connector.Origin.DistanceTo(connectorToGoFrom.Origin) > .001))
                {
                    if (connector.ConnectorType != ConnectorType.Reference &&
                    (connector.Domain == Domain.DomainPiping || connector.Domain == Domain.DomainHvac))
                    {
                        foreach (Connector other in connector.AllRefs)
                        {
                            if (other.ConnectorType != ConnectorType.Reference)
                            {
                                SystemTreeElement c = new SystemTreeElement(other.Owner);
                                bool ret = BuildSystemTree(other, c, visited, elements, leaves, false);
                                if (ret)
                                {

                                    if (nextOrderedNodes != null)
                                    {
                                        SetAdditionalInfoForTreeElement(connector, ref c, nextOrderedNodes);
                                    }

                                    e.AddChild(c);
                                    leaves.Remove(e.Id);
                                }
                            }
                        }

                        // On the start element, the walk stops after the first piping or HVAC
                        // connector at the start point has been processed.
                        if (firstConnector)
                            break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Marks a child as attached directly to the pipe and gives it the order number of the tap
        /// group containing a point within 0.001 of the pipe's connector. If several groups match,
        /// the last one wins; errors are swallowed.
        /// </summary>
        public void SetAdditionalInfoForTreeElement(Connector c, ref SystemTreeElement child, Dictionary<int, List<XYZ>> orderedOrigins)
        {
            try
            {
                foreach (var parsedNodeOrderedList in orderedOrigins)
                {
                    if (parsedNodeOrderedList.Value != null)
                    {
                        foreach (var parsedNode in parsedNodeOrderedList.Value)
                            if (parsedNode.DistanceTo(c.Origin) < .001)
                            {
                                child.directConnectionToPipe = true;
                                child.orderNumber = parsedNodeOrderedList.Key;
                            }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Two points count as the same when their GetHashCode results are equal. The whole list is
        /// scanned even after a match.
        /// </summary>
        private bool CheckIfIsInserted(XYZ origin, List<XYZ> alreadyInserted)
        {
            bool isAlreadyInserted = false;

            foreach (var parsedOrigin in alreadyInserted)
            {
                if (parsedOrigin.GetHashCode() == origin.GetHashCode())
                    isAlreadyInserted = true;
            }
            return isAlreadyInserted;
        }

        /// <summary>
        /// Computes TotalLineDrop for each element of a line walk, always with the supply
        /// calculation and the non-balanced mode.
        /// </summary>
        public void SetLineDrop(List<SystemTreeElement> elements)
        {
            foreach (var b in elements)
            {
                var te = BuildLine(b.Element);
                // Elements whose line has neither an in nor an out connector keep their previous
                // TotalLineDrop.
                if (te.ConnectorIn != null || te.ConnectorOut != null)
                {
                    CalculateSupplyLine(te, false);
                    b.TotalLineDrop = te.TotalLineDrop;
                }
            }
        }

        /// <summary>
        /// Wraps the element in a fresh tree element and visited list so that each call builds its
        /// line independently.
        /// </summary>
        public SystemTreeElement BuildLine(Element eSystem)
        {
            List<ElementId> visited = new List<ElementId>();
            SystemTreeElement systemTreeElement = new SystemTreeElement(eSystem);
            BuildLine(systemTreeElement, visited);

            return systemTreeElement;
        }
    }
}
