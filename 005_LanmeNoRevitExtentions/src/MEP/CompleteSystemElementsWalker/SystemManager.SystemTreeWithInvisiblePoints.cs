/*
 * Walks a Revit MEP network depth-first from a connector and builds a tree of SystemTreeElement
 * nodes. Each accepted element is also appended to a flat list in the order it is entered. The
 * recursive method screens an element (range-pipe stop, visited, system type, optional direction
 * text in the system name), records connector flow directions and pressure drop, then follows
 * connected connectors into neighbouring elements. Pipes with more than two connectors that are
 * entered between their ends are split at an invisible point node, and the taps on each half are
 * chained by BuildTreeWithInvisible. The visited list, the flat element list, the rangeFound flag
 * and the instance fields elementConnectors, firstPipeWithTapsId and
 * elementsToOmmitForRangePipeLeave are shared by the whole recursion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Mechanical;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemManager
    {
        /// <summary>
        /// Returns true when e was accepted and expanded. Returns false when e is rejected: null
        /// element, already visited, no system type, failing the name check, no connector manager,
        /// or a range pipe already found. In recursive calls connectorToGoFrom belongs to e's own
        /// element and is the one the walk arrived through. firstConnector marks the root call,
        /// which follows only the connector at that point. invisiblePointT receives a new
        /// invisible-point node when e is a tapped pipe entered between its ends. A null d turns
        /// off all direction and domain filtering of connectors.
        /// </summary>
        private bool BuildSystemTreeWithInvisiblePoints(bool stopOnFirstRange, ref bool rangeFound, Connector connectorToGoFrom, SystemTreeElement e, List<ElementId> visited, List<SystemTreeElement> elements, bool firstConnector, ref SystemTreeElement invisiblePointT, bool checkSystemClasification, TreeWalkDirection d = null)
        {
            // Cleared first so every early return leaves the caller with no invisible point, which
            // the caller's fitting != null test depends on.
            invisiblePointT = null;
            // This runs before the visited check, so reaching a range pipe along any path raises
            // the shared flag. The range pipe itself is then rejected by the next test and never
            // added to the tree.
            if (stopOnFirstRange && e.Element != null && e.Element is MEPCurve mepCurve1 && IsRangePipe(e.Element))
            {
                rangeFound = true;
            }

            // rangeFound is passed by ref through every recursive call, so once set, each later
            // call in any pending branch returns false at once. Nodes built before that moment
            // stay in the tree.
            if (rangeFound)
            {
                return false;
            }

            // Stops revisits, including the step straight back into the element the walk came
            // from, since that neighbour shows up among the current connectors' AllRefs.
            if (e.Element != null && visited.Contains(e.Id))
            {
                return false;
            }

            if (e.Element != null)
            {
                try
                {
                    // Duct system type is tried first and piping system type second; an element
                    // with neither is not treated as part of a system.
                    Parameter p = e.Element.GetParameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM) ?? e.Element.GetParameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM);

                    if (p == null)
                    {
                        return false;
                    }
                    else
                    {
                        if (checkSystemClasification)
                        {
                            // The display string of the system type is what gets tested, not an
                            // id.
                            string systemName = p.AsValueString();

                            // Rejects an empty name and any name that does not contain the text
                            // from d.GetDirection(). IndexOf is a substring search, so that text
                            // may sit anywhere in the name.
                            if (string.IsNullOrEmpty(systemName) || !string.IsNullOrEmpty(systemName) && systemName.IndexOf(d.GetDirection()) < 0)
                            {
                                return false;
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception while reading the parameter or its value rejects this element
                    // instead of ending the walk.
                    return false;
                }
            }

            ConnectorManager cm = null;

            if (e.Element != null)
            {
                // The element is marked visited before its connector manager is looked up, so an
                // element that turns out to have none is still never tried again.
                visited.Add(e.Id);

                if (e.Element is MEPCurve mepCurve)
                {
                    cm = mepCurve.ConnectorManager;
                }

                if (e.Element is FamilyInstance fi)
                {
                    // A family instance's connectors come from its MEPModel, while a curve element
                    // carries its own ConnectorManager.
                    cm = fi.MEPModel.ConnectorManager;
                }
            }

            if (cm == null)
            {
                // Also reached whenever e.Element is null, so a node without an element is always
                // rejected.
                return false;
            }

            // Flow-direction bookkeeping only happens on undirected walks. An owner that already
            // has an entry in elementConnectors is left unchanged.
            if (d == null)
            {
                // The map is keyed by the owner's numeric id.
                if (!elementConnectors.ContainsKey(connectorToGoFrom.Owner.Id.IntOrLong()) && cm != null)
                {
                    elementConnectors.Add(connectorToGoFrom.Owner.Id.IntOrLong(), new Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>());
                    // The arrival connector's origin is stored as OUT. Example: entering a
                    // two-ended pipe through end A, with end B elsewhere, gives {A: OUT, B: IN}.
                    elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].Add(connectorToGoFrom.Origin, SystemTypeEnumeration.ConnectorFlowDirection.OUT);
                    foreach (Connector connector in cm.Connectors)
                    {
                        // The 0.001 tolerance keeps the arrival point, and any connector at the
                        // same spot, from also being stored as IN.
                        if (connector.Origin.DistanceTo(connectorToGoFrom.Origin) > 0.001)
                        {
                            if (elementConnectors.ContainsKey(connectorToGoFrom.Owner.Id.IntOrLong()) && !elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].ContainsKey(connector.Origin))
                            {
                                elementConnectors[connectorToGoFrom.Owner.Id.IntOrLong()].Add(connector.Origin, SystemTypeEnumeration.ConnectorFlowDirection.IN);

                            }
                        }
                    }
                }
            }

            if (e.Element != null)
            {
                try
                {
                    // Pressure drop is optional. A missing parameter leaves e.PressureDrop as it
                    // was, and any read error is ignored.
                    Parameter p = e.Element.GetParameter(SystemGlobalParameters.PressureDrop_ParameterName);

                    if (p != null)
                    {
                        e.PressureDrop = p.AsDouble();
                    }
                }
                catch
                {

                }
            }

            // e is added before any child is explored, so the flat list comes out in pre-order.
            // From here on the method always returns true.
            elements.Add(e);
            // Stays true for the root and for ordinary elements. The tapped-pipe branches clear it
            // because they follow the pipe's connectors themselves.
            bool addDirectPipe = true;
            if (!firstConnector)
            {
                // Only a non-root curve element with more than two connectors takes the
                // tapped-pipe path. A plain two-ended pipe or duct falls through to the direct
                // loop at the end.
                if (e.Element != null && e.Element is MEPCurve pipe && cm.Connectors.Size > 2)
                {
                    Curve curve = null;

                    // Without a LocationCurve, curve stays null and the element uses the direct
                    // loop instead.
                    if (pipe.Location != null && pipe.Location is LocationCurve lc)
                    {
                        curve = lc.Curve;
                    }

                    if (curve != null)
                    {
                        // The arrival connector is projected onto the pipe's axis. If the
                        // projection yields nothing, the connector's own origin stands in as the
                        // position along the pipe.
                        XYZ projectedPointOnCurve = ProjectionUtils.GetPointProjectedPerpendicular(curve as Line, connectorToGoFrom.Origin);

                        if (projectedPointOnCurve == null)
                        {
                            projectedPointOnCurve = connectorToGoFrom.Origin;
                        }

                        // Being more than 0.0001 from both ends means the walk entered at a tap
                        // partway along the pipe. The pipe is then split there into a half toward
                        // end 0 and a half toward end 1, both under an invisible point node.
                        // Otherwise the else branch walks the whole pipe from the end it was
                        // entered at.
                        if (projectedPointOnCurve.DistanceTo(CurveUtils.GetEndPoint(curve, 0)) > 0.0001 && projectedPointOnCurve.DistanceTo(CurveUtils.GetEndPoint(curve, 1)) > 0.0001)
                        {
                            addDirectPipe = false;
                            // The invisible point carries no element; a fresh Guid identifies it,
                            // and the caller attaches it in place of e.
                            invisiblePointT = new SystemTreeElement();
                            invisiblePointT.invisiblePointId = Guid.NewGuid();
                            invisiblePointT.directConnectionToPipe = true;
                            invisiblePointT.InvisiblePoint = true;
                            Connector invConnectorFound = null;

                            // Searches for another qualifying connector at the same position along
                            // the pipe whose connected elements are not yet visited, i.e. a second
                            // tap at the entry point. The entry tap is normally passed over
                            // because the element the walk came from is already visited.
                            foreach (Connector c in cm.Connectors)
                            {
                                if (d == null || (c.ConnectorType != ConnectorType.Logical && (c.Domain == Domain.DomainPiping || c.Domain == Domain.DomainHvac) && c.Direction == d.GetFlowOut()))
                                {
                                    XYZ projectedPoint = ProjectionUtils.GetPointProjectedPerpendicular(curve as Line, c.Origin);

                                    // Two connectors count as the same position when their
                                    // projections on the axis lie within 0.0001 of each other.
                                    if (projectedPoint != null && projectedPointOnCurve.DistanceTo(projectedPoint) < 0.0001)
                                    {
                                        try
                                        {
                                            if (c.AllRefs != null && c.AllRefs.Size > 0)
                                            {
                                                bool hasVisited = false;

                                                foreach (Connector r in c.AllRefs)
                                                {
                                                    if (d == null || (r.ConnectorType != ConnectorType.Logical && r.Direction == d.GetFlowIn()))
                                                    {
                                                        if (r.Owner != null && r.Owner.Id != null && visited.Contains(r.Owner.Id))
                                                        {
                                                            hasVisited = true;
                                                        }
                                                    }
                                                }

                                                // A connector with any visited neighbour is skipped
                                                // entirely, and only the first connector that passes
                                                // is kept.
                                                if (!hasVisited)
                                                {
                                                    invConnectorFound = c;
                                                    break;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                }
                            }

                            // Neighbours reached through that second tap hang directly under the
                            // invisible point, beside the two halves of the pipe.
                            if (invConnectorFound != null)
                            {
                                try
                                {
                                    foreach (Connector cInvConnector in invConnectorFound.AllRefs)
                                    {
                                        if (d == null || (cInvConnector.ConnectorType != ConnectorType.Logical && cInvConnector.Direction == d.GetFlowIn()))
                                        {
                                            if (cInvConnector.ConnectorType != ConnectorType.Logical)
                                            {
                                                SystemTreeElement ceInv = new SystemTreeElement(cInvConnector.Owner);
                                                SystemTreeElement cInvInv = null;

                                                // A neighbour whose recursion fails is left out; an
                                                // exception anywhere in the loop ends it silently.
                                                if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, cInvConnector, ceInv, visited, elements, false, ref cInvInv, checkSystemClasification, d))
                                                {
                                                    invisiblePointT.AddChild(ceInv);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {

                                }
                            }

                            // First half: the segment from the entry position to end 0, handed to
                            // the collector together with the direction toward end 0.
                            Line line = LineUtils.NewLineBound(projectedPointOnCurve, CurveUtils.GetEndPoint(curve, 0));

                            {
                                Dictionary<XYZ, Connector> construct1Connectors = new Dictionary<XYZ, Connector>();

                                {
                                    // The collector returns the positions on that segment as
                                    // numbered groups and fills construct1Connectors through ref;
                                    // that map's keys are passed on to the chain builder.
                                    Dictionary<int, List<XYZ>> orderByLength1 = this.CollectAndGroupConnectorDictionaryWhichLieOnLineWithDirection(projectedPointOnCurve, cm, line, curve, (CurveUtils.GetEndPoint(curve, 0) - projectedPointOnCurve).Normalize(), ref construct1Connectors, d);

                                    // Drops a leading group that is only the entry point, so the
                                    // tap the walk came in through is not treated as a step of
                                    // this half.
                                    orderByLength1 = RemoveOrderItemIfItIsJustOneConnectorSameAsStartPoint(connectorToGoFrom.Origin, orderByLength1);

                                    // With groups left, a node for the same pipe under the
                                    // invisible point starts the chain that BuildTreeWithInvisible
                                    // extends. The end-0 neighbours then attach at the chain's
                                    // end.
                                    if (orderByLength1 != null && orderByLength1.Count > 0)
                                    {
                                        SystemTreeElement first = new SystemTreeElement(e.Element);
                                        invisiblePointT.AddChild(first);

                                        SystemTreeElement tmpFitting1 = null;
                                        // first is passed by ref and tmpFitting1 comes back by
                                        // ref. When tmpFitting1 is set, the end-0 neighbours
                                        // attach below it instead of below the returned end node.
                                        SystemTreeElement endElementFor = BuildTreeWithInvisible(stopOnFirstRange, ref rangeFound, orderByLength1, cm, ref first, visited, elements, construct1Connectors.Keys.ToList(), ref tmpFitting1, checkSystemClasification, d);

                                        first.AddChild(endElementFor);

                                        // Finds the qualifying connector lying within 0.0001 of
                                        // end 0; only the first match is used.
                                        Connector t = null;
                                        foreach (Connector c in cm.Connectors)
                                        {
                                            if (d == null || (c.ConnectorType != ConnectorType.Logical && (c.Domain == Domain.DomainPiping || c.Domain == Domain.DomainHvac) && c.Direction == d.GetFlowOut()))
                                            {
                                                if (c.Origin.DistanceTo(CurveUtils.GetEndPoint(curve, 0)) < 0.0001)
                                                {
                                                    t = c;
                                                    break;
                                                }
                                            }
                                        }

                                        // Each neighbour of that connector that builds
                                        // successfully is wrapped in a fresh node for the same
                                        // pipe element before being attached.
                                        if (t != null && t.ConnectorType != ConnectorType.Logical && (t.Domain == Domain.DomainPiping || t.Domain == Domain.DomainHvac))
                                        {
                                            try
                                            {
                                                foreach (Connector cFirst in t.AllRefs)
                                                {
                                                    if (d == null || (cFirst.ConnectorType != ConnectorType.Logical && cFirst.Direction == d.GetFlowIn()))
                                                    {
                                                        if (cFirst.ConnectorType != ConnectorType.Logical)
                                                        {
                                                            SystemTreeElement ce1 = new SystemTreeElement(cFirst.Owner);
                                                            SystemTreeElement ftt = null;
                                                            if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, cFirst, ce1, visited, elements, false, ref ftt, checkSystemClasification, d))
                                                            {
                                                                if (tmpFitting1 == null)
                                                                {
                                                                    SystemTreeElement first1Fitting = new SystemTreeElement(e.Element);
                                                                    endElementFor.AddChild(first1Fitting);

                                                                    first1Fitting.AddChild(ce1);
                                                                }
                                                                else
                                                                {
                                                                    SystemTreeElement first2Fitting = new SystemTreeElement(e.Element);
                                                                    tmpFitting1.AddChild(first2Fitting);
                                                                    first2Fitting.AddChild(ce1);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }
                                    }
                                    else
                                    {
                                        // No groups on this half: a single node for the pipe sits
                                        // under the invisible point, and the end-0 neighbours
                                        // attach straight to it.
                                        SystemTreeElement first = new SystemTreeElement(e.Element);
                                        invisiblePointT.AddChild(first);
                                        Connector t = null;
                                        foreach (Connector c in cm.Connectors)
                                        {
                                            if (d == null || (c.ConnectorType != ConnectorType.Logical && (c.Domain == Domain.DomainPiping || c.Domain == Domain.DomainHvac) && c.Direction == d.GetFlowOut()))
                                            {
                                                if (c.Origin.DistanceTo(CurveUtils.GetEndPoint(curve, 0)) < 0.0001)
                                                {
                                                    t = c;
                                                    break;
                                                }
                                            }
                                        }

                                        // Neighbours are followed only through a non-logical
                                        // piping or HVAC end connector.
                                        if (t != null && t.ConnectorType != ConnectorType.Logical)
                                        {
                                            if (t.Domain == Domain.DomainPiping || t.Domain == Domain.DomainHvac)
                                            {
                                                try
                                                {
                                                    foreach (Connector cFirst in t.AllRefs)
                                                    {
                                                        if (d == null || (cFirst.ConnectorType != ConnectorType.Logical && cFirst.Direction == d.GetFlowIn()))
                                                        {
                                                            if (cFirst.ConnectorType != ConnectorType.Logical)
                                                            {
                                                                SystemTreeElement ce1 = new SystemTreeElement(cFirst.Owner);
                                                                SystemTreeElement ftt = null;
                                                                if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, cFirst, ce1, visited, elements, false, ref ftt, checkSystemClasification, d))
                                                                {
                                                                    first.AddChild(ce1);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {

                                                }
                                            }
                                        }

                                    }
                                    {
                                        // Second half, built the same way toward end 1 with its
                                        // own connector map and tmpFitting2. It runs whether or
                                        // not the first half had groups.
                                        Line line2 = LineUtils.NewLineBound(projectedPointOnCurve, CurveUtils.GetEndPoint(curve, 1));

                                        {
                                            Dictionary<XYZ, Connector> construct2Connectors = new Dictionary<XYZ, Connector>();
                                            {
                                                Dictionary<int, List<XYZ>> orderByLength2 = this.CollectAndGroupConnectorDictionaryWhichLieOnLineWithDirection(projectedPointOnCurve, cm, line2, curve, (CurveUtils.GetEndPoint(curve, 1) - projectedPointOnCurve).Normalize(), ref construct2Connectors, d);

                                                // Same trimming of a leading entry-point-only group
                                                // as for end 0.
                                                orderByLength2 = RemoveOrderItemIfItIsJustOneConnectorSameAsStartPoint(connectorToGoFrom.Origin, orderByLength2);

                                                if (orderByLength2 != null && orderByLength2.Count > 0)
                                                {
                                                    SystemTreeElement second = new SystemTreeElement(e.Element);
                                                    invisiblePointT.AddChild(second);

                                                    SystemTreeElement tmpFitting2 = null;
                                                    // As for the first half, a non-null tmpFitting2
                                                    // redirects where the end-1 neighbours are attached.
                                                    SystemTreeElement endElementFor2 = BuildTreeWithInvisible(stopOnFirstRange, ref rangeFound, orderByLength2, cm, ref second, visited, elements, construct2Connectors.Keys.ToList(), ref tmpFitting2, checkSystemClasification, d);

                                                    second.AddChild(endElementFor2);

                                                    Connector t = null;
                                                    foreach (Connector c in cm.Connectors)
                                                    {
                                                        if (d == null || (c.ConnectorType != ConnectorType.Logical && (c.Domain == Domain.DomainPiping || c.Domain == Domain.DomainHvac) && c.Direction == d.GetFlowOut()))
                                                        {
                                                            // Only a connector within 0.0001 of end 1 qualifies
                                                            // as this half's end connector.
                                                            if (c.Origin.DistanceTo(CurveUtils.GetEndPoint(curve, 1)) < 0.0001)
                                                            {
                                                                t = c;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (t != null && t.ConnectorType != ConnectorType.Logical && (t.Domain == Domain.DomainPiping || t.Domain == Domain.DomainHvac))
                                                    {
                                                        try
                                                        {
                                                            foreach (Connector cFirst in t.AllRefs)
                                                            {
                                                                if (d == null || (cFirst.ConnectorType != ConnectorType.Logical && cFirst.Direction == d.GetFlowIn()))
                                                                {
                                                                    if (cFirst.ConnectorType != ConnectorType.Logical)
                                                                    {
                                                                        SystemTreeElement ce1 = new SystemTreeElement(cFirst.Owner);
                                                                        SystemTreeElement ftt = null;
                                                                        // Each successful neighbour again gets a fresh node
                                                                        // for the pipe between it and the chain.
                                                                        if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, cFirst, ce1, visited, elements, false, ref ftt, checkSystemClasification, d))
                                                                        {
                                                                            if (tmpFitting2 == null)
                                                                            {
                                                                                SystemTreeElement second2Fitting = new SystemTreeElement(e.Element);
                                                                                endElementFor2.AddChild(second2Fitting);

                                                                                second2Fitting.AddChild(ce1);
                                                                            }
                                                                            else
                                                                            {
                                                                                SystemTreeElement second2Fitting = new SystemTreeElement(e.Element);
                                                                                tmpFitting2.AddChild(second2Fitting);

                                                                                second2Fitting.AddChild(ce1);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {

                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Group-free second half: one node for the pipe
                                                    // under the invisible point, with end-1 neighbours
                                                    // attached directly.
                                                    SystemTreeElement first = new SystemTreeElement(e.Element);
                                                    invisiblePointT.AddChild(first);
                                                    Connector t = null;
                                                    foreach (Connector c in cm.Connectors)
                                                    {
                                                        if (d == null || (c.ConnectorType != ConnectorType.Logical && (c.Domain == Domain.DomainPiping || c.Domain == Domain.DomainHvac) && c.Direction == d.GetFlowOut()))
                                                        {
                                                            if (c.Origin.DistanceTo(CurveUtils.GetEndPoint(curve, 1)) < 0.0001)
                                                            {
                                                                t = c;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (t != null && t.ConnectorType != ConnectorType.Logical)
                                                    {
                                                        if (t.Domain == Domain.DomainPiping || t.Domain == Domain.DomainHvac)
                                                        {
                                                            try
                                                            {
                                                                foreach (Connector cFirst in t.AllRefs)
                                                                {
                                                                    if (d == null || (cFirst.ConnectorType != ConnectorType.Logical && cFirst.Direction == d.GetFlowIn()))
                                                                    {
                                                                        if (cFirst.ConnectorType != ConnectorType.Logical)
                                                                        {
                                                                            SystemTreeElement ce1 = new SystemTreeElement(cFirst.Owner);
                                                                            SystemTreeElement ftt = null;
                                                                            if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, cFirst, ce1, visited, elements, false, ref ftt, checkSystemClasification, d))
                                                                            {
                                                                                first.AddChild(ce1);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception ex)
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
                        }
                        else
                        {
                            // Entered at an end, so the whole pipe is one segment and its taps are
                            // chained starting from e itself. If the collector returns no groups,
                            // nothing is added and e keeps no children.
                            addDirectPipe = false;
                            Line line = LineUtils.NewLineBound(CurveUtils.GetEndPoint(curve, 0), CurveUtils.GetEndPoint(curve, 1));

                            Dictionary<XYZ, Connector> lineConnectors = new Dictionary<XYZ, Connector>();

                            // The direction is taken from the entry position toward end 0.
                            Dictionary<int, List<XYZ>> connectors = this.CollectAndGroupConnectorDictionaryWhichLieOnLineWithDirection(projectedPointOnCurve, cm, line, curve, (CurveUtils.GetEndPoint(curve, 0) - projectedPointOnCurve).Normalize(), ref lineConnectors, d);

                            if (connectors != null && connectors.Count > 0)
                            {
                                SystemTreeElement tmpFitting00 = null;
                                // e is passed by ref, so the rest of this branch works on whatever
                                // node e refers to after the chain builder returns.
                                SystemTreeElement endElementFor00 = BuildTreeWithInvisible(stopOnFirstRange, ref rangeFound, connectors, cm, ref e, visited, elements, lineConnectors.Keys.ToList(), ref tmpFitting00, checkSystemClasification, d);

                                if (endElementFor00 != null)
                                {
                                    // The chain's end node hangs under e, and the far-end
                                    // neighbours are attached from there.
                                    e.AddChild(endElementFor00);

                                    Connector tFirst00 = null;
                                    // The far end is the connector at either end of the pipe that
                                    // lies more than 0.001 from the entry connector; the first
                                    // qualifying one is used.
                                    foreach (Connector c in cm.Connectors)
                                    {
                                        if (d == null || (c.ConnectorType != ConnectorType.Logical && (c.Domain == Domain.DomainPiping || c.Domain == Domain.DomainHvac) && c.Direction == d.GetFlowOut()))
                                        {
                                            if (c.Origin.DistanceTo(CurveUtils.GetEndPoint(curve, 0)) < 0.0001 || c.Origin.DistanceTo(CurveUtils.GetEndPoint(curve, 1)) < 0.0001)
                                            {
                                                if (c.Origin.DistanceTo(connectorToGoFrom.Origin) > 0.001)
                                                {
                                                    tFirst00 = c;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (tFirst00 != null && tFirst00.ConnectorType != ConnectorType.Logical)
                                    {
                                        if (tFirst00.Domain == Domain.DomainPiping || tFirst00.Domain == Domain.DomainHvac)
                                        {
                                            try
                                            {

                                                bool hasVisited00 = false;

                                                foreach (Connector c in tFirst00.AllRefs)
                                                {
                                                    if (d == null || (c.ConnectorType != ConnectorType.Logical && c.Direction == d.GetFlowIn()))
                                                    {
                                                        // Neighbours owned by this same pipe are skipped.
                                                        // hasVisited00 records that at least one other
                                                        // neighbour was tried, whether or not its recursion
                                                        // succeeded.
                                                        if (c.ConnectorType != ConnectorType.Logical && (c.Owner.Id.IntOrLong() != e.Id.IntOrLong()))
                                                        {
                                                            hasVisited00 = true;

                                                            SystemTreeElement ce = new SystemTreeElement(c.Owner);
                                                            SystemTreeElement cefitting = null;
                                                            if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, c, ce, visited, elements, false, ref cefitting, checkSystemClasification, d))
                                                            {
                                                                // When the chain builder handed back tmpFitting00,
                                                                // the far-end neighbour attaches below it; otherwise
                                                                // below the chain's end node, in both cases through
                                                                // a fresh pipe node.
                                                                if (tmpFitting00 == null)
                                                                {
                                                                    SystemTreeElement e1Fitting = new SystemTreeElement(e.Element);
                                                                    endElementFor00.AddChild(e1Fitting);

                                                                    e1Fitting.AddChild(ce);
                                                                }
                                                                else
                                                                {
                                                                    SystemTreeElement e2Fitting = new SystemTreeElement(e.Element);
                                                                    tmpFitting00.AddChild(e2Fitting);

                                                                    e2Fitting.AddChild(ce);
                                                                }
                                                            }
                                                        }

                                                    }
                                                }

                                                // With no outside neighbour tried at the far end, a
                                                // bare node for the pipe is still appended, so the
                                                // chain ends on the pipe itself.
                                                if (!hasVisited00)
                                                {
                                                    SystemTreeElement leFitting = new SystemTreeElement(e.Element);
                                                    endElementFor00.AddChild(leFitting);
                                                }
                                            }
                                            catch (Exception ex)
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

            // Direct path: for each qualifying connector, follow every non-logical element it is
            // connected to. At the root only the connector at the start point is used, and the
            // loop stops after it.
            if (addDirectPipe)
            {
                foreach (Connector co in cm.Connectors)
                {
                    if (d == null || (co.ConnectorType != ConnectorType.Logical && (co.Domain == Domain.DomainPiping || co.Domain == Domain.DomainHvac) && co.Direction == d.GetFlowOut()))
                    {
                        // At the root this admits only a connector within 0.001 of
                        // connectorToGoFrom; elsewhere it admits every connector. Example: a root
                        // pipe started at end A follows only A's neighbours. A tee reached later
                        // follows all of its ports, and the port it came from is stopped by the
                        // visited check.
                        if ((firstConnector && !(co.Origin.DistanceTo(connectorToGoFrom.Origin) > 0.001)) || !firstConnector)
                        {
                            if (co.ConnectorType != ConnectorType.Logical)
                            {
                                if (co.Domain == Domain.DomainPiping || co.Domain == Domain.DomainHvac)
                                {
                                    try
                                    {
                                        foreach (Connector c in co.AllRefs)
                                        {
                                            if (d == null || (c.ConnectorType != ConnectorType.Logical && c.Direction == d.GetFlowIn()))
                                            {
                                                if (c.ConnectorType != ConnectorType.Logical)
                                                {
                                                    // Neighbours owned by the element in
                                                    // firstPipeWithTapsId, or listed in
                                                    // elementsToOmmitForRangePipeLeave, are never
                                                    // entered. A null or empty list switches off the
                                                    // second filter.
                                                    if (firstPipeWithTapsId == null || c.Owner == null || c.Owner.Id == null || c.Owner.Id.IntOrLong() != firstPipeWithTapsId.IntOrLong())
                                                    {
                                                        if (elementsToOmmitForRangePipeLeave == null || elementsToOmmitForRangePipeLeave.Count <= 0 || c.Owner == null || c.Owner.Id == null || !elementsToOmmitForRangePipeLeave.Contains(c.Owner.Id.IntOrLong()))
                                                        {
                                                            SystemTreeElement ce = new SystemTreeElement(c.Owner);
                                                            SystemTreeElement fitting = null;
                                                            // When the child was a tapped pipe entered partway
                                                            // along, the invisible point it returns is attached
                                                            // in place of the child's own node, keeping both
                                                            // halves under e.
                                                            if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, c, ce, visited, elements, false, ref fitting, checkSystemClasification, d))
                                                            {
                                                                if (fitting != null)
                                                                {
                                                                    e.AddChild(fitting);
                                                                }
                                                                else
                                                                {
                                                                    e.AddChild(ce);
                                                                }
                                                            }

                                                            // A pipe-fitting child that ended up with children
                                                            // has them reordered by
                                                            // ReorderChildForFittingsFirst. This runs even when
                                                            // the fitting's invisible point, not ce, was
                                                            // attached.
                                                            if (ce.Element != null && ce.Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting && ce.Childs != null && ce.Childs.Count > 0)
                                                            {
                                                                ReorderChildForFittingsFirst(ref ce);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {

                                    }

                                    // At the root the outer loop ends after the first piping or
                                    // HVAC connector that passed the tests, even if it led
                                    // nowhere.
                                    if (firstConnector)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Drops the first group when it holds a single point within 0.0001 of originToOmmit and at
        /// least one other group exists, shifting the remaining keys down by one. Example: {0:[S],
        /// 1:[A], 2:[B,C]} with S the start point gives {0:[A], 1:[B,C]}. In all other cases the
        /// same dictionary instance is returned unchanged. That includes null, an empty dictionary,
        /// and a one-group dictionary whose only group is the start point.
        /// </summary>
        private Dictionary<int, List<XYZ>> RemoveOrderItemIfItIsJustOneConnectorSameAsStartPoint(XYZ originToOmmit, Dictionary<int, List<XYZ>> orderedConnectors)
        {
            Dictionary<int, List<XYZ>> curOrderByLength = null;

            if (orderedConnectors != null && orderedConnectors.Count > 1)
            {
                // "First" means the first entry in the dictionary's enumeration order, not
                // necessarily the smallest key.
                var kv = orderedConnectors.ElementAt(0);

                if (kv.Value != null && kv.Value.Count == 1 && kv.Value[0].DistanceTo(originToOmmit) < 0.0001)
                {
                    curOrderByLength = new Dictionary<int, List<XYZ>>();

                    // Entries are copied in enumeration order. Each key is reduced by one, so
                    // contiguous keys starting at 1 become contiguous keys starting at 0.
                    for (int i = 1; i < orderedConnectors.Count; i++)
                    {
                        curOrderByLength.Add(orderedConnectors.ElementAt(i).Key - 1, orderedConnectors.ElementAt(i).Value);
                    }
                }
                else
                {
                    // The first group is a real branch point or holds several points, so nothing
                    // is removed.
                    curOrderByLength = orderedConnectors;
                }
            }
            else
            {
                curOrderByLength = orderedConnectors;
            }

            return curOrderByLength;
        }
    }
}
