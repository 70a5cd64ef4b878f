/*
 * Classifies the nodes of a piping system tree into range and sprinkler roles, then writes the
 * results back to the Revit elements as parameters. CollectAdditionalInformation walks the tree
 * and sends tee, elbow and BreaksInto fittings to FittingCheck, which marks range fittings and
 * registers sprinkler branches in the shared SystemTreeSpecificElements. JunctionCheck is a second
 * classifier for branching nodes; it calls CheckChildsForDistributionFittings, which calls
 * JunctionCheck again on the fittings below. CountRangeNumber reads the FittingType and RNCounted
 * values these passes leave in each node's SystemTreeElementAdditionalInfo, so it must run after
 * them. Many methods wrap their work in empty catch blocks, so a failure silently ends that step
 * and keeps whatever was already written.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemManager
    {
        /// <summary>
        /// Decides whether a branching node is a Range fitting, a Sprinkler fitting or neither. It
        /// counts range and non-range pipes at the nearest pipe above and at the pipes reached
        /// below, then sets FittingType, RangeConnectionType and RangeSprinklerCount on the node.
        /// The ref parameter is never reassigned, so the caller's reference always points at the
        /// same node. The whole body sits in one try, so an exception leaves whatever had been set
        /// up to that point.
        /// </summary>
        private static void JunctionCheck(ref SystemTreeElement systemTreeElement, Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation)
        {
            try
            {
                // Nodes that are null or have no children are left untouched; there is no split to
                // classify.
                if (systemTreeElement != null && systemTreeElement.Childs != null && systemTreeElement.Childs.Count > 0)
                {
                    // Later steps write FittingType through this object without checking it again,
                    // so it has to exist before anything else runs.
                    if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
                    {
                        systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                    }

                    bool ranged = false;

                    // Both helper walks increment these two counters: the first counts range pipes
                    // and the second counts non-range pipes, not what their names suggest. For
                    // example, a non-range pipe above and one range plus one non-range pipe below
                    // give 1 and 2.
                    int onlyOneRangeChilds = 0;
                    int onlyOneRangeChildsToMatch = 0;

                    // True when the nearest pipe above this node is a range pipe.
                    bool parentRange = false;

                    if (systemTreeElement.Parent != null)
                    {
                        // Climbs through fittings and invisible points to the first pipe only, so
                        // exactly one pipe above is counted, or none if the walk reaches the root
                        // first.
                        CheckIfParentIsRangePipe(systemTreeElement.Parent, ref parentRange, ref onlyOneRangeChilds, ref onlyOneRangeChildsToMatch);
                    }

                    bool childsRanged = false;
                    bool ifBelowRangesNotDistributionFitting = true;
                    int childsAreRange = 0;

                    if (systemTreeElement.Childs != null)
                    {
                        bool stop = false;
                        // CheckChildsForRange passes through non-pipe children that have exactly
                        // one child. For that reason childsAreRange can be larger than the number
                        // of direct children.
                        CheckChildsForRange(systemTreeElement, ref stop, ref childsAreRange, ref onlyOneRangeChilds, ref onlyOneRangeChildsToMatch);

                        if (childsAreRange > 0)
                            childsRanged = true;

                        // A range pipe above and range pipes on every direct child make this a
                        // junction inside a range, not the start of one. For example, with a range
                        // parent and two range-pipe children, childsAreRange is 2, which equals
                        // Childs.Count of 2, so the node is not ranged.
                        if (childsRanged && parentRange && childsAreRange == systemTreeElement.Childs.Count)
                        {
                            ranged = false;
                            ifBelowRangesNotDistributionFitting = false;
                        }

                    }

                    // At this point, a range pipe either above or below is enough to make the node
                    // a candidate Range fitting.
                    if (ifBelowRangesNotDistributionFitting && (childsRanged | parentRange))
                    {
                        ranged = true;
                    }


                    bool childContainsDistributionFitting = false;
                    // With a range pipe above, the node keeps its Range role only if a branching
                    // fitting further down classifies as Range on its own trial run.
                    if (parentRange)
                        if (systemTreeElement.Childs != null && childsAreRange >= 1)
                        {
                            // The accepted shapes are 1 range with 2 non-range, 1 with 1, 2 with
                            // 1, or equal counts above 1. For any other shape the search is
                            // skipped, the flag stays false and ranged is cleared below.
                            if (onlyOneRangeChilds == 1 && onlyOneRangeChildsToMatch == 2 || (onlyOneRangeChilds == 1 && onlyOneRangeChildsToMatch == 1 || (onlyOneRangeChilds == 2 && onlyOneRangeChildsToMatch == 1 || onlyOneRangeChilds > 1 && onlyOneRangeChilds == onlyOneRangeChildsToMatch)))
                            {
                                // Runs trial JunctionCheck calls on the tee, elbow, BreaksInto and
                                // invisible-point nodes below, and stops at the first one classed
                                // as Range.
                                CheckChildsForDistributionFittings(systemTreeElement, ref childContainsDistributionFitting);
                            }

                            if (childContainsDistributionFitting == false)
                            {
                                ranged = false;
                            }
                        }
                        else if (systemTreeElement.Childs != null && childsAreRange == 0)
                        {
                            // Range pipe above but none below. The same shape filter decides
                            // whether it is worth searching for a Range fitting further down.
                            if (onlyOneRangeChilds == 1 && onlyOneRangeChildsToMatch == 2 || (onlyOneRangeChilds == 1 && onlyOneRangeChildsToMatch == 1 || (onlyOneRangeChilds == 2 && onlyOneRangeChildsToMatch == 1 || onlyOneRangeChilds > 1 && onlyOneRangeChilds == onlyOneRangeChildsToMatch)))
                            {
                                CheckChildsForDistributionFittings(systemTreeElement, ref childContainsDistributionFitting);
                            }

                            // No Range fitting was found below, so this node is treated as sitting
                            // downstream of a range. It becomes a Sprinkler fitting, and each
                            // child whose subtree reaches a sprinkler head is marked along with
                            // its descendants.
                            if (childContainsDistributionFitting == false)
                            {
                                ranged = false;

                                if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
                                {
                                    systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                                }
                                systemTreeElement.SystemTreeElementAdditionalInfo.FittingType = FittingType.Sprinkler;
                                SetChildsForSprinklerPipes(systemTreeElement);
                            }
                        }


                    if (ranged)
                    {
                        try
                        {
                            systemTreeElement.SystemTreeElementAdditionalInfo.FittingType = FittingType.Range;
                            // Traced through the counts: 1 and 2 give Sided, 2 and 1 give Centerd,
                            // 3 and 3 give Centerd, and 0 and 2 fall through to Unknown.
                            if (onlyOneRangeChilds == 1 && onlyOneRangeChildsToMatch == 2 || (onlyOneRangeChilds == 1 && onlyOneRangeChildsToMatch == 1))
                            {
                                systemTreeElement.SystemTreeElementAdditionalInfo.RangeConnectionType = RangeConnectionType.Sided;
                            }
                            else if (onlyOneRangeChilds == 2 && onlyOneRangeChildsToMatch == 1 || (onlyOneRangeChilds > 1 && onlyOneRangeChilds == onlyOneRangeChildsToMatch))
                            {
                                systemTreeElement.SystemTreeElementAdditionalInfo.RangeConnectionType = RangeConnectionType.Centerd;
                            }
                            else
                            {
                                systemTreeElement.SystemTreeElementAdditionalInfo.RangeConnectionType = RangeConnectionType.Unknown;
                            }

                            try
                            {
                                if (parentRange)
                                {
                                    // When the range comes from above, the count is the SK value
                                    // in the direct parent node's PipeFixtureInformation, not a
                                    // value looked up in the dictionary.
                                    systemTreeElement.SystemTreeElementAdditionalInfo.RangeSprinklerCount = systemTreeElement.Parent.PipeFixtureInformation.SK;
                                }
                                else
                                {
                                    // Otherwise the count is summed from below. A range-pipe child
                                    // adds its own SK from the dictionary, and a fitting child
                                    // adds whatever CountDistributionRange finds beneath it. For
                                    // example, a range pipe with SK 4 and a fitting leading to a
                                    // range pipe with SK 3 give 7.
                                    int dist = 0;
                                    int rangeCur = 0;
                                    int count = 0;
                                    if (systemTreeElement.Childs != null)
                                    {
                                        foreach (SystemTreeElement te in systemTreeElement.Childs)
                                        {
                                            if (te.Element != null)
                                            {
                                                // Fittings are not measured directly;
                                                // CountDistributionRange descends until it reaches a
                                                // pipe.
                                                if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                                                {
                                                    bool stop = false;
                                                    CountDistributionRange(ref stop, te, ref dist, ref rangeCur, ref count, ref elementsPipeFixtureInformation);
                                                }
                                                else if (IsRangePipe(te.Element) == false)
                                                    dist++;
                                                else
                                                {
                                                    // A range pipe whose id string is missing from the
                                                    // dictionary is still counted in rangeCur but adds
                                                    // nothing to count.
                                                    if (elementsPipeFixtureInformation != null)
                                                    {
                                                        if (elementsPipeFixtureInformation.ContainsKey(te.Element.Id.IntOrLong().ToString()))
                                                        {
                                                            count += elementsPipeFixtureInformation[te.Element.Id.IntOrLong().ToString()].SK;
                                                        }
                                                    }
                                                    rangeCur++;
                                                }
                                            }
                                            // A fitting with a single continuation is checked for
                                            // a single-child chain that ends in a range pipe; if
                                            // it finds one, the fitting's FittingType becomes
                                            // OnRange.
                                            if (te.Element != null && te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                                            {
                                                if (te.Childs != null && te.Childs.Count == 1)
                                                    CheckFittingIfIsOfTypeOnRange(te, te);
                                            }

                                        }
                                    }
                                    // Stored even when it is 0, for example when no child id was
                                    // found in the dictionary.
                                    systemTreeElement.SystemTreeElementAdditionalInfo.RangeSprinklerCount = count;
                                }
                            }
                            catch
                            {

                            }
                        }
                        catch
                        {
                        }
                    }


                    try
                    {


                        if (systemTreeElement.SystemTreeElementAdditionalInfo.FittingType != FittingType.Range & childsRanged & childsAreRange > 0)
                            if (parentRange)
                            {
                                if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
                                {
                                    systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                                }
                                systemTreeElement.SystemTreeElementAdditionalInfo.FittingType = FittingType.Sprinkler;

                                // Range-pipe children are skipped, so only fittings and non-range
                                // pipes receive the Sprinkler marks.
                                foreach (SystemTreeElement te in systemTreeElement.Childs)
                                {
                                    if (te.Element != null)
                                    {
                                        if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting || (te.Element is MEPCurve && IsRangePipe(te.Element) == false))
                                        {
                                            // Both branches apply the same PipeAssignedType and
                                            // the same descendant marking.
                                            if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting && te.Childs.Count == 1 && te.Childs[0].Element != null && te.Childs[0].Element is MEPCurve && IsRangePipe(te.Childs[0].Element) == false)
                                            {
                                                if (te.SystemTreeElementAdditionalInfo == null)
                                                {
                                                    te.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                                                }
                                                te.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Sprinkler;
                                                // Marks only the descendants; te itself was set on
                                                // the line above.
                                                SetAsSprinklerTypeAllLeaveas(te);
                                            }
                                            else
                                            {
                                                if (te.SystemTreeElementAdditionalInfo == null)
                                                {
                                                    te.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                                                }
                                                te.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Sprinkler;
                                                SetAsSprinklerTypeAllLeaveas(te);
                                            }

                                            // Fittings also get FittingType Sprinkler, beyond the
                                            // pipe-assignment mark every branch receives.
                                            if (te.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                                            {
                                                if (te.SystemTreeElementAdditionalInfo == null)
                                                {
                                                    te.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                                                }
                                                te.SystemTreeElementAdditionalInfo.FittingType = FittingType.Sprinkler;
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
            catch
            {
            }
        }

        /// <summary>
        /// Follows a chain of single-child nodes below child and marks parent as OnRange at the
        /// first range pipe reached. A fitting whose only child is a range pipe counts as a hit one
        /// level early. The walk stops without marking anything at a node with no children or with
        /// more than one child.
        /// </summary>
        private static void CheckFittingIfIsOfTypeOnRange(SystemTreeElement parent, SystemTreeElement child)
        {
            if (child.Element != null)
            {
                // This handles a fitting that sits directly on a range pipe.
                if (child.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting && child.Childs != null && child.Childs.Count == 1)
                {
                    if (child.Childs[0].Element != null)
                    {
                        if (child.Childs[0].Element is MEPCurve && IsRangePipe(child.Childs[0].Element))
                        {
                            if (parent.SystemTreeElementAdditionalInfo == null)
                            {
                                parent.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                            }
                            parent.SystemTreeElementAdditionalInfo.FittingType = FittingType.OnRange;
                            return;
                        }
                    }
                }
                else if (child.Element is MEPCurve && IsRangePipe(child.Element))
                {
                    // The child itself is a range pipe.
                    if (parent.SystemTreeElementAdditionalInfo == null)
                    {
                        parent.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                    }
                    parent.SystemTreeElementAdditionalInfo.FittingType = FittingType.OnRange;
                    return;
                }
            }
            // The chain is followed only while each node has exactly one child; any branching ends
            // the search.
            if (child.Childs != null && child.Childs.Count == 1)
            {
                CheckFittingIfIsOfTypeOnRange(parent, child.Childs[0]);
            }
        }

        /// <summary>
        /// For each direct child, searches its subtree for a sprinkler head. Every child that leads
        /// to one is marked Sprinkler together with all of its descendants. Returns true if at
        /// least one child was marked. A null Childs list throws, and the catch turns that into a
        /// false result.
        /// </summary>
        private static bool SetChildsForSprinklerPipes(SystemTreeElement systemTreeElement)
        {
            bool result = false;
            try
            {
                foreach (SystemTreeElement te in systemTreeElement.Childs)
                {
                    bool spinkerFound = false;
                    // The flag is reset for each child so each branch is judged on its own.
                    CheckIfSystemtTreeElemetnGoesToSprinkler(te, ref spinkerFound);
                    if (spinkerFound)
                    {
                        if (te.SystemTreeElementAdditionalInfo == null)
                        {
                            te.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                        }
                        te.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Sprinkler;
                        SetAsSprinklerTypeAllLeaveas(te);
                        result = true;
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Depth-first search for any node in the OST_Sprinklers category. It sets the shared ref
        /// flag and unwinds as soon as one is found.
        /// </summary>
        private static void CheckIfSystemtTreeElemetnGoesToSprinkler(SystemTreeElement systemTreeElement, ref bool sprinklerFound)
        {
            // Once the flag is true, every remaining call returns without looking further.
            if (sprinklerFound == false)
            {
                if (systemTreeElement.Element != null && systemTreeElement.Element.Category != null && systemTreeElement.Element.Category.Id != null && systemTreeElement.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Sprinklers)
                {
                    sprinklerFound = true;
                }


                if (sprinklerFound == false)
                {
                    if (systemTreeElement.Childs != null && systemTreeElement.Childs.Count > 0)
                    {
                        foreach (SystemTreeElement subSystemTreeElement in systemTreeElement.Childs)
                        {
                            CheckIfSystemtTreeElemetnGoesToSprinkler(subSystemTreeElement, ref sprinklerFound);
                            if (sprinklerFound)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches below a node for a branching fitting or invisible point that JunctionCheck
        /// would classify as Range. It sets the ref flag and returns at the first one found.
        /// Together with JunctionCheck this forms a mutual recursion that ends at leaves, because
        /// each call moves one level down.
        /// </summary>
        private static void CheckChildsForDistributionFittings(SystemTreeElement systemTreeElement, ref bool childContainsDistributionFitting)
        {
            try
            {
                if (childContainsDistributionFitting)
                {
                    return;
                }

                if (systemTreeElement.Childs != null)
                {


                    foreach (SystemTreeElement child in systemTreeElement.Childs)
                    {
                        // A range-pipe child is neither tested nor descended into, so the search
                        // never crosses a range pipe.
                        if (child.Element == null || !(child.Element is MEPCurve) || IsRangePipe(child.Element) == false)
                        {
                            if (child.InvisiblePoint || (child.Element != null && child.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting))
                            {
                                SystemTreeElement subSystemTreeElement = child;

                                if (child.Element is FamilyInstance)
                                {
                                    MechanicalFitting mechanicalFitting = ((FamilyInstance)child.Element).MEPModel as MechanicalFitting;
                                    if (mechanicalFitting.PartType == PartType.Tee || mechanicalFitting.PartType == PartType.Elbow || mechanicalFitting.PartType == PartType.BreaksInto)
                                    {
                                        // The fresh empty dictionary means the trial run finds no
                                        // SK values; only the pipe layout decides the outcome.
                                        JunctionCheck(ref subSystemTreeElement, new Dictionary<string, PipeFixtureInformation>());
                                    }
                                }
                                else if (child.InvisiblePoint)
                                {
                                    JunctionCheck(ref subSystemTreeElement, new Dictionary<string, PipeFixtureInformation>());
                                }

                                // The trial verdict is read here, before it is discarded on the
                                // next line.
                                if (subSystemTreeElement.SystemTreeElementAdditionalInfo != null && subSystemTreeElement.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                                {
                                    childContainsDistributionFitting = true;
                                }

                                // Replaces this child's own info with a fresh object, even if no
                                // trial run happened, so earlier marks on the child are cleared
                                // too. Marks that the trial wrote further down the subtree are not
                                // reset.
                                subSystemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();

                                if (childContainsDistributionFitting)
                                { 
                                    return; 
                                }
                            }

                            // The search continues downward through children that were not
                            // fittings or did not classify as Range.
                            if (childContainsDistributionFitting == false)
                            {
                                if (child.Childs != null && child.Childs.Count > 0)
                                {
                                    CheckChildsForDistributionFittings(child, ref childContainsDistributionFitting);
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

        /// <summary>
        /// Recursively sets PipeAssignedType Sprinkler on every descendant of child, but not on
        /// child itself. Fittings and invisible points also get FittingType Sprinkler. A node whose
        /// Childs is null throws, and the catch ends that level of the walk.
        /// </summary>
        private static void SetAsSprinklerTypeAllLeaveas(SystemTreeElement child)
        {
            try
            {
                foreach (SystemTreeElement subChild in child.Childs)
                {
                    if (subChild.SystemTreeElementAdditionalInfo == null)
                    {
                        subChild.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                    }
                    subChild.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Sprinkler;

                    // Only junction-like nodes carry a FittingType; pipes get just the assignment.
                    if (subChild.InvisiblePoint || (subChild.Element != null && subChild.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting))
                    {
                        subChild.SystemTreeElementAdditionalInfo.FittingType = FittingType.Sprinkler;
                    }
                    if (subChild.Childs != null && subChild.Childs.Count > 0)
                    {
                        SetAsSprinklerTypeAllLeaveas(subChild);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Counts the pipes met directly below a node. Range pipes increment both childsAreRange
        /// and rangeCountGeneral, while other pipes increment distributionCountGeneral. A non-pipe
        /// child with exactly one child is passed through to what lies under it. Non-pipe children
        /// with zero or several children add nothing.
        /// </summary>
        private static void CheckChildsForRange(SystemTreeElement systemTreeElement, ref bool stop, ref int childsAreRange, ref int rangeCountGeneral, ref int distributionCountGeneral)
        {
            try
            {
                foreach (SystemTreeElement child in systemTreeElement.Childs)
                {
                    if (child.Element != null && child.Element is MEPCurve)
                    {
                        if (IsRangePipe(child.Element))
                        {
                            childsAreRange++;
                            rangeCountGeneral++;
                        }
                        else
                        {
                            distributionCountGeneral++;
                        }
                    }
                    else if (child.Childs != null && child.Childs.Count == 1)
                    {
                        // Passing through single-child fittings lets a pipe behind an elbow count
                        // as a direct branch of this node.
                        CheckChildsForRange(child, ref stop, ref childsAreRange, ref rangeCountGeneral, ref distributionCountGeneral);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Walks up from the given node to the first pipe. A range pipe sets parentIsRange and adds
        /// to rangeCountGeneral; any other pipe adds to distributionCountGeneral. If the root is
        /// reached without finding a pipe, nothing changes.
        /// </summary>
        private static void CheckIfParentIsRangePipe(SystemTreeElement systemTreeElement, ref bool parentIsRange, ref int rangeCountGeneral, ref int distributionCountGeneral)
        {
            try
            {
                if (systemTreeElement.Element != null && systemTreeElement.Element is MEPCurve)
                {
                    if (IsRangePipe(systemTreeElement.Element))
                    {
                        parentIsRange = true;
                        rangeCountGeneral++;
                    }
                    else
                    {
                        distributionCountGeneral++;
                    }
                }
                else if (systemTreeElement.Parent != null)
                {
                    // Non-pipe nodes such as fittings and invisible points are skipped on the way
                    // up.
                    CheckIfParentIsRangePipe(systemTreeElement.Parent, ref parentIsRange, ref rangeCountGeneral, ref distributionCountGeneral);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Despite the name, this looks at the given node and what lies below it, not at its
        /// parents. The result is true for a range pipe, or for a fitting or invisible point whose
        /// every child is itself true by this same rule. A flag that is already true is left
        /// unchanged.
        /// </summary>
        private static void CheckParentForRange(SystemTreeElement parent, ref bool parentOnlyRange)
        {
            if (!parentOnlyRange)
            {
                if (parent.Element != null && parent.Element is MEPCurve)
                {
                    if (IsRangePipe(parent.Element))
                    {
                        parentOnlyRange = true;
                    }
                }
                else if (parent.Element != null && parent.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting || parent.InvisiblePoint)
                {
                    // A fitting or invisible point with no children stays false.
                    if (parent.Childs != null && parent.Childs.Count > 0)
                    {
                        int numOfOnlyRangeChilds = 0;

                        foreach (SystemTreeElement child in parent.Childs)
                        {
                            bool childOnlyRange = false;
                            // Each child gets its own flag so one range branch cannot stand in for
                            // its siblings.
                            CheckParentForRange(child, ref childOnlyRange);

                            if (childOnlyRange)
                            {
                                numOfOnlyRangeChilds++;
                            }
                        }

                        // For example, a tee whose children are a range pipe and an elbow leading
                        // to a range pipe gives 2 of 2, so the result is true; a non-range pipe
                        // among the children makes it false.
                        if (numOfOnlyRangeChilds == parent.Childs.Count)
                        {
                            parentOnlyRange = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks below a fitting and tallies the pipes it reaches. For a range pipe it adds the SK
        /// value from the dictionary. The shared stop flag is set by the first pipe reached and is
        /// never reset. Every loop that checks stop after that point breaks, which cuts the walk
        /// short once a pipe has been counted.
        /// </summary>
        private static void CountDistributionRange(ref bool stop, SystemTreeElement te, ref int distributionCount, ref int rangeCount, ref int count, ref Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation)
        {
            if (te != null)
            {
                if (te.Childs != null)
                {
                    foreach (SystemTreeElement child in te.Childs)
                    {
                        if (child.Element != null)
                        {
                            if (child.Element is MEPCurve)
                            {
                                if (IsRangePipe(child.Element) == false)
                                {
                                    distributionCount++;
                                }
                                else
                                {
                                    // A range pipe whose id string is not a key still counts in
                                    // rangeCount but adds no SK.
                                    if (elementsPipeFixtureInformation.ContainsKey(child.Element.Id.IntOrLong().ToString()))
                                    {
                                        count += elementsPipeFixtureInformation[child.Element.Id.IntOrLong().ToString()].SK;
                                    }
                                    rangeCount++;

                                }
                                // Any pipe ends the descent along this path, whether or not it is
                                // a range pipe.
                                stop = true;
                            }

                            else
                            {
                                CountDistributionRange(ref stop, child, ref distributionCount, ref rangeCount, ref count, ref elementsPipeFixtureInformation);
                            }
                        }

                        if (stop)
                        {
                            break;
                        }

                        // This second call also walks children whose Element is null, such as
                        // invisible points, which the branch above skips.
                        CountDistributionRange(ref stop, child, ref distributionCount, ref rangeCount, ref count, ref elementsPipeFixtureInformation);
                    }
                }
            }
        }

        public static void CollectAdditionalInformation(ref SystemTreeElement systemTreeElement, Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation, ref SystemTreeSpecificElements systemTreeSpecificElements)
        {
            // FittingCheck on an upstream fitting registers whole sprinkler branches in
            // sprinklerLeaves before the walk reaches them. Returning here, before the recursion,
            // therefore skips each registered node and its entire subtree.
            if (systemTreeElement.Element != null && systemTreeSpecificElements.sprinklerLeaves.Contains(systemTreeElement.Id.IntOrLong()))
            {
                return;
            }

            if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
            {
                systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
            }

            if (systemTreeElement.Element != null)
            {
                if (systemTreeElement.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                {
                    if (systemTreeElement.Element is FamilyInstance)
                    {
                        FamilyInstance fittingsSeperator = (FamilyInstance)systemTreeElement.Element;
                        MechanicalFitting mechanicalFitting = fittingsSeperator.MEPModel as MechanicalFitting;
                        // Other part types, such as couplings or caps, are not classified here.
                        if (mechanicalFitting.PartType == PartType.Tee || mechanicalFitting.PartType == PartType.Elbow || mechanicalFitting.PartType == PartType.BreaksInto)
                        {
                            ConnectorManager connectorManager = fittingsSeperator.MEPModel.ConnectorManager;

                            if (connectorManager != null)
                            {
                                FittingCheck(ref systemTreeElement, fittingsSeperator, connectorManager, elementsPipeFixtureInformation, ref systemTreeSpecificElements);
                            }
                        }
                    }
                }
                else if (systemTreeElement.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                {
                    if (IsRangePipe(systemTreeElement.Element))
                    {
                        systemTreeElement.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Range;
                        // The Contains check keeps each range pipe id in the collection only once.
                        if (!systemTreeSpecificElements.rangePipes.Contains(systemTreeElement.Id.IntOrLong()))
                        {
                            systemTreeSpecificElements.rangePipes.Add(systemTreeElement.Id.IntOrLong());
                        }
                    }
                }
            }

            if (systemTreeElement.Childs != null && systemTreeElement.Childs.Count > 0)
            {
                foreach (SystemTreeElement child in systemTreeElement.Childs)
                {
                    // A foreach variable cannot be passed by ref, so each child is copied into a
                    // local first.
                    SystemTreeElement childL = child;
                    CollectAdditionalInformation(ref childL, elementsPipeFixtureInformation, ref systemTreeSpecificElements);
                }
            }
        }

        /// <summary>
        /// Classifies one tee, elbow or BreaksInto fitting from the pipes attached to its
        /// connectors. Non-range pipes whose SK is 1 are registered as sprinkler branches. A
        /// fitting touching a range pipe then becomes a Range fitting, with a connection type and a
        /// sprinkler total, unless a sprinkler branch hangs below it or everything above it is
        /// range piping.
        /// </summary>
        private static void FittingCheck(ref SystemTreeElement systemTreeElement, FamilyInstance fi, ConnectorManager cm, Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation, ref SystemTreeSpecificElements systemTreeSpecificElements)
        {
            try
            {
                if (systemTreeElement != null && fi != null && cm != null)
                {
                    if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
                    {
                        systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                    }

                    bool ranged = false;

                    foreach (Connector cur in cm.Connectors)
                    {
                        // Only connectors joined to exactly one other connector are read, and the
                        // owner of that other connector is the neighbouring element.
                        if (cur != null && cur.AllRefs != null && cur.AllRefs.Size == 1)
                        {
                            foreach (Connector othercon in cur.AllRefs)
                            {
                                if (othercon != null && othercon.Owner != null)
                                {
                                    if (othercon.Owner.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                                    {
                                        // Touching any range pipe makes the fitting a Range
                                        // candidate.
                                        if (IsRangePipe(othercon.Owner))
                                        {
                                            ranged = true;
                                        }

                                        if (IsRangePipe(othercon.Owner) == false)
                                        {
                                            if (elementsPipeFixtureInformation != null)
                                            {
                                                if (elementsPipeFixtureInformation.ContainsKey(othercon.Owner.Id.IntOrLong().ToString()))
                                                {
                                                    // Only non-range pipes whose SK value is exactly 1
                                                    // start a sprinkler branch.
                                                    if (elementsPipeFixtureInformation[othercon.Owner.Id.IntOrLong().ToString()].SK == 1)
                                                    {
                                                        if (systemTreeElement.Childs != null)
                                                        {
                                                            // The pipe this fitting hangs from is excluded, so
                                                            // only downstream branches are marked.
                                                            if (systemTreeElement.Parent == null || (systemTreeElement.Parent != null && systemTreeElement.Parent.Id.IntOrLong() != othercon.Owner.Id.IntOrLong()))
                                                            {
                                                                foreach (SystemTreeElement dist in systemTreeElement.Childs)
                                                                {
                                                                    if (dist.Id.IntOrLong() == othercon.Owner.Id.IntOrLong())
                                                                    {
                                                                        SystemTreeElement childL = dist;

                                                                        if (dist.SystemTreeElementAdditionalInfo == null)
                                                                        {
                                                                            dist.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                                                                        }
                                                                        dist.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Sprinkler;
                                                                        // Registering the id makes
                                                                        // CollectAdditionalInformation skip this branch
                                                                        // later; the descendants are registered by the next
                                                                        // call.
                                                                        systemTreeSpecificElements.sprinklerLeaves.Add(dist.Id.IntOrLong());
                                                                        SetSprinklerPipeTypeForChildren(ref childL, ref systemTreeSpecificElements);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // upper stays true only while no child carries a Sprinkler assignment, whether
                    // set just now or by an earlier pass.
                    bool upper = true;

                    if (systemTreeElement.Childs != null)
                    {
                        foreach (SystemTreeElement dist in systemTreeElement.Childs)
                        {
                            if (dist.SystemTreeElementAdditionalInfo != null && dist.SystemTreeElementAdditionalInfo.PipeAssignedType == PipeAssignedType.Sprinkler)
                            {
                                ranged = false;
                                upper = false;
                            }
                        }
                    }


                    bool parentOnlyRange = false;
                    if (systemTreeElement.Parent != null)
                    {
                        // The parent is tested together with what lies under it: a range pipe, or
                        // a fitting whose branches all end in range pipes.
                        CheckParentForRange(systemTreeElement.Parent, ref parentOnlyRange);
                    }

                    // A fitting whose parent side is pure range piping sits inside a range rather
                    // than at its start, so it is not ranged.
                    if (parentOnlyRange && upper)
                    {
                        ranged = false;
                    }

                    if (ranged)
                    {
                        try
                        {

                            systemTreeElement.SystemTreeElementAdditionalInfo.FittingType = FittingType.Range;

                            int sprinklerCount = 0;

                            int rangeCount = 0;
                            int distributionCount = 0;
                            // The parent side counts as one pipe. A range parent pipe counts as
                            // range, while a non-range pipe, a non-pipe parent or no parent all
                            // count as distribution.
                            if (systemTreeElement.Parent != null && systemTreeElement.Parent.Element != null && systemTreeElement.Parent.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                            {
                                if (IsRangePipe(systemTreeElement.Parent.Element) == false)
                                {
                                    distributionCount++;
                                }
                                else
                                {
                                    rangeCount++;

                                }
                            }
                            else
                            {
                                distributionCount++;
                            }

                            if (systemTreeElement.Childs != null)
                            {
                                foreach (SystemTreeElement dist in systemTreeElement.Childs)
                                {
                                    // IsRangePipe is false for non-pipe elements, so fitting
                                    // children also count as distribution.
                                    if (IsRangePipe(dist.Element) == false)
                                    {
                                        distributionCount++;
                                    }
                                    else
                                    {
                                        // Only range-pipe children add SK to the sprinkler total.
                                        // For example, a non-range parent pipe with range children
                                        // of SK 2 and 3 gives 2 range, 1 distribution and a total
                                        // of 5.
                                        if (elementsPipeFixtureInformation.ContainsKey(dist.Element.Id.IntOrLong().ToString()))
                                        {
                                            sprinklerCount += elementsPipeFixtureInformation[dist.Element.Id.IntOrLong().ToString()].SK;
                                        }

                                        rangeCount++;

                                    }
                                }
                            }

                            systemTreeElement.SystemTreeElementAdditionalInfo.RangeSprinklerCount = sprinklerCount;

                            // For example, 1 range with 2 distribution gives Sided and 2 with 1
                            // gives Centerd. There is no Unknown fallback here, so other shapes
                            // keep the connection type already stored.
                            if (rangeCount == 1 && distributionCount == 2 || (rangeCount == 1 && distributionCount == 1))
                            {
                                systemTreeElement.SystemTreeElementAdditionalInfo.RangeConnectionType = RangeConnectionType.Sided;
                            }
                            else if (rangeCount == 2 && distributionCount == 1 || (rangeCount > 1 && rangeCount == distributionCount))
                            {
                                systemTreeElement.SystemTreeElementAdditionalInfo.RangeConnectionType = RangeConnectionType.Centerd;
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

        /// <summary>
        /// Recursively registers every descendant id in sprinklerLeaves, whatever its category.
        /// Only pipe descendants also get PipeAssignedType Sprinkler. The starting node itself is
        /// neither registered nor marked here.
        /// </summary>
        private static void SetSprinklerPipeTypeForChildren(ref SystemTreeElement systemTreeElement, ref SystemTreeSpecificElements systemTreeSpecificElements)
        {
            if (systemTreeElement != null)
            {
                if (systemTreeElement.Childs != null)
                {
                    foreach (SystemTreeElement dist in systemTreeElement.Childs)
                    {
                        if (dist.Element != null && dist.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                        {
                            if (dist.SystemTreeElementAdditionalInfo == null)
                            {
                                dist.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                            }
                            dist.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Sprinkler;
                        }
                        // Fittings and invisible points are registered too, so
                        // CollectAdditionalInformation skips them as well.
                        systemTreeSpecificElements.sprinklerLeaves.Add(dist.Id.IntOrLong());
                        if (dist.Childs != null)
                        {
                            SystemTreeElement childL = dist;
                            SetSprinklerPipeTypeForChildren(ref childL, ref systemTreeSpecificElements);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for an element in the pipe category that has a Yes/No parameter named "Range
        /// Pipe" set to yes. Null input, another category, a missing parameter, a different data
        /// type or any exception all give false.
        /// </summary>
        public static bool IsRangePipe(Element e)
        {
            try
            {
                if (e != null && e.Category != null && e.Category.Id != null && e.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                {
                    Parameter parameterIfUniqueRange = ParameterUtilsAc.GetParameter(e, "Range Pipe");
                    // A Yes/No parameter stores yes as the integer 1.
                    if (parameterIfUniqueRange != null && parameterIfUniqueRange.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                    {
                        if (parameterIfUniqueRange.AsInteger() == 1)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Pre-order walk of the whole tree. Each Range fitting not yet numbered gets RangeNumber 1
        /// and has its parameters written, via the overload below. Children are visited even below
        /// a Range fitting.
        /// </summary>
        public static void CountRangeNumber(ref SystemTreeElement systemTreeElement, bool begining, Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation)
        {
            if (systemTreeElement.SystemTreeElementAdditionalInfo != null)
            {
                if (systemTreeElement.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
                {
                    // RNCounted keeps a Range fitting from being processed twice when the walk
                    // meets it again.
                    if (systemTreeElement.SystemTreeElementAdditionalInfo.RNCounted == false)
                    {
                        CountRangeNumber(ref systemTreeElement, elementsPipeFixtureInformation);
                    }
                }
            }

            if (systemTreeElement.Childs != null && systemTreeElement.Childs.Count > 0)
            {
                foreach (SystemTreeElement child in systemTreeElement.Childs)
                {
                    SystemTreeElement childL = child;
                    CountRangeNumber(ref childL, true, elementsPipeFixtureInformation);
                }
            }
        }

        /// <summary>
        /// Marks the given node as counted, sets its RangeNumber to 1 and collects it together with
        /// the non-range-pipe nodes below it. It then writes parameters for every collected
        /// element. It modifies the Revit model, so it has to run inside an open transaction.
        /// </summary>
        public static void CountRangeNumber(ref SystemTreeElement systemTreeElement, Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation)
        {
            List<SystemTreeElement> rangeNumberElements = new List<SystemTreeElement>();
            if(systemTreeElement.SystemTreeElementAdditionalInfo == null)
            {
                systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
            }
            // The node is flagged before its children are visited, so any path that comes back to
            // it is skipped by the walker above.
            systemTreeElement.SystemTreeElementAdditionalInfo.RNCounted = true;
            systemTreeElement.SystemTreeElementAdditionalInfo.RangeNumber = 1;
            rangeNumberElements.Add(systemTreeElement);
            if (systemTreeElement.Childs != null)
            {
                foreach (SystemTreeElement child in systemTreeElement.Childs)
                {
                    // Range-pipe children are not passed on; every other child, including those
                    // without an element, goes to the list-collecting overload.
                    if (child.Element == null || child.Element.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_PipeCurves || !IsRangePipe(child.Element))
                    {
                        SystemTreeElement childL = child;
                        CountRangeNumber(ref childL, ref rangeNumberElements);
                    }
                }
            }

            if (rangeNumberElements != null && rangeNumberElements.Count > 0)
            {
                SetParametersForDistributionFittings(rangeNumberElements, elementsPipeFixtureInformation);
            }
        }

        /// <summary>
        /// Writes the computed values into each collected element's parameters, looked up by the
        /// names in SystemGlobalParameters. A parameter is set only when it exists with the
        /// expected storage type: string for the connection type and integer for the other three.
        /// Otherwise it is skipped without error. Nodes without an element or additional info are
        /// skipped.
        /// </summary>
        static void SetParametersForDistributionFittings(List<SystemTreeElement> rangeNumberElements, Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation)
        {

            foreach (SystemTreeElement systemTreeElement in rangeNumberElements)
            {
                if (systemTreeElement != null)
                {
                    if (systemTreeElement.Element != null)
                    {
                        if (systemTreeElement.SystemTreeElementAdditionalInfo != null)
                        {
                            Parameter parameterRangeConnectionType = ParameterUtilsAc.GetParameter(systemTreeElement.Element, SystemGlobalParameters.ParameterName_RangeConnectionType);
                            if (parameterRangeConnectionType != null && parameterRangeConnectionType.StorageType == StorageType.String)
                            {
                                // The enum member's name is written as text, for example "Sided"
                                // or "Centerd".
                                parameterRangeConnectionType.Set(systemTreeElement.SystemTreeElementAdditionalInfo.RangeConnectionType.ToString());
                            }

                            if (elementsPipeFixtureInformation != null)
                            {
                                // The NPF parameter is written only for elements whose id string
                                // is a dictionary key, and it takes that entry's SK value.
                                if (elementsPipeFixtureInformation.ContainsKey(systemTreeElement.Element.Id.IntOrLong().ToString()))
                                {
                                    Parameter parameterNPF = ParameterUtilsAc.GetParameter(systemTreeElement.Element, SystemGlobalParameters.ParameterName_NPF);

                                    if (parameterNPF != null && parameterNPF.StorageType == StorageType.Integer)
                                    {
                                        parameterNPF.Set(elementsPipeFixtureInformation[systemTreeElement.Element.Id.IntOrLong().ToString()].SK);
                                    }
                                }
                            }

                            // RangeSprinklerCount is written as stored, so elements never
                            // classified as Range receive whatever default their info object
                            // holds.
                            Parameter parameterRangeSprinklersCount = ParameterUtilsAc.GetParameter(systemTreeElement.Element, SystemGlobalParameters.ParameterName_RangeSprinklersCount);
                            if (parameterRangeSprinklersCount != null && parameterRangeSprinklersCount.StorageType == StorageType.Integer)
                            {
                                parameterRangeSprinklersCount.Set(systemTreeElement.SystemTreeElementAdditionalInfo.RangeSprinklerCount);
                            }

                            // RangeNumber is written the same way; the overload above sets it to 1
                            // only on the Range fitting it starts from.
                            Parameter parameterRangrNumber = ParameterUtilsAc.GetParameter(systemTreeElement.Element, SystemGlobalParameters.ParameterName_RangeNumber);
                            if (parameterRangrNumber != null && parameterRangrNumber.StorageType == StorageType.Integer)
                            {
                                parameterRangrNumber.Set(systemTreeElement.SystemTreeElementAdditionalInfo.RangeNumber);
                            }
                        }
                    }
                }
            }
        }
    }
}
