/*
 * Builds and evaluates a tree of connected MEP elements for a pipe or duct system, then calculates
 * pressure drops along it. When a straight MEP curve has connectors partway along it (taps), the
 * connector origins are projected onto the curve's axis, sorted by distance from a start point,
 * and grouped into ordered levels. Each level becomes an "invisible point" node, chained as
 * invisible point, then the curve segment, then the next invisible point, with branch trees hung
 * off each point by the recursive tree builder. The pressure-drop methods then walk the tree along
 * each node's first child, filling in velocity, per-fitting pressure drop and the sum of drops
 * further down the line.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System;
using LanmeNo.Geometry;
using System.Linq;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB.Mechanical;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB.Electrical;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.UI;
using LanmeNo.Common;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemManager
    {
        /// <summary>
        /// Creates the invisible point for the first group of tap origins in orderedConnectors and
        /// attaches every branch reached from te's connectors at those origins. The remaining
        /// groups are chained on through AddFictionalChilds. Returns null when the first group's
        /// list is null. Only this first group honours stopOnFirstRange, originsToOmit and the
        /// flow-direction filter. On return, lastInvisiblePoint holds the deepest chained point, or
        /// null when there is only one group.
        /// </summary>
        private SystemTreeElement BuildTreeWithInvisible(bool stopOnFirstRange, ref bool rangeFound, Dictionary<int, List<XYZ>> orderedConnectors, ConnectorManager cm, ref SystemTreeElement te, List<ElementId> visited, List<SystemTreeElement> elements, List<XYZ> originsToOmit, ref SystemTreeElement lastInvisiblePoint, bool checkSystemClasification, TreeWalkDirection d = null)
        {
            SystemTreeElement invisiblePoint = null;
            // ElementAt(0) throws on an empty dictionary, so callers must pass at least one group;
            // the grouping method returns null rather than an empty dictionary when nothing
            // qualifies.
            var first = orderedConnectors.ElementAt(0);
            // Reset here because AddFictionalChilds is the only place that sets it; with a single
            // group it stays null.
            lastInvisiblePoint = null;
            if (first.Value != null)
            {
                // The invisible point wraps no element. It stands for a spot on te's axis,
                // identified by a fresh Guid and by the group key as its order number.
                invisiblePoint = new SystemTreeElement();
                invisiblePoint.InvisiblePoint = true;
                invisiblePoint.invisiblePointId = Guid.NewGuid();
                invisiblePoint.directConnectionToPipe = true;
                invisiblePoint.orderNumber = first.Key;
                foreach (var o in first.Value)
                {
                    // After a range is found in stop mode, the remaining origins and connectors
                    // are skipped, but the point built so far is still returned.
                    if (!(stopOnFirstRange && rangeFound))
                    {
                        foreach (Connector cu in cm.Connectors)
                        {
                            // Connectors are matched to group origins by position, within 0.0001
                            // internal units, because the groups store only XYZ origins and not
                            // connectors.
                            if (!(stopOnFirstRange && rangeFound) && o.DistanceTo(cu.Origin) < 0.0001)
                            {
                                // A connector whose origin lies within 0.0001 of any omitted
                                // origin is skipped entirely, along with all of its references.
                                if (originsToOmit != null)
                                {
                                    bool omitted = false;
                                    foreach (var originToOmit in originsToOmit)
                                    {
                                        if (cu.Origin.DistanceTo(originToOmit) < 0.0001)
                                        {
                                            omitted = true;
                                            break;
                                        }
                                    }
                                    if (omitted)
                                        continue;
                                }

                                // Any exception while walking one connector's references is
                                // swallowed. Only that connector's remaining branches are lost;
                                // the other connectors are still processed.
                                try
                                {
                                    foreach (Connector con in cu.AllRefs)
                                    {
                                        // With a direction, only non-reference partner connectors
                                        // whose flow direction equals d.GetFlowIn() are followed.
                                        // With no direction, every partner passes here and the
                                        // next test drops reference connectors.
                                        if (d == null || (con.ConnectorType != ConnectorType.Reference && con.Direction == d.GetFlowIn()))
                                        {
                                            if (con.ConnectorType != ConnectorType.Reference && !(stopOnFirstRange && rangeFound))
                                            {
                                                SystemTreeElement child = new SystemTreeElement(con.Owner);

                                                SystemTreeElement lastInvisiblePointChild = null;
                                                try
                                                {
                                                    // The location is overwritten for each followed
                                                    // partner, so it ends as the perpendicular
                                                    // projection of the last partner's origin. The
                                                    // projection fails and is ignored when te has no
                                                    // line-shaped location curve.
                                                    invisiblePoint.InvisiblePointLocation = ProjectionUtils.GetPointProjectedPerpendicular(((te.Element.Location as LocationCurve).Curve as Line), con.Origin);
                                                }
                                                catch
                                                {
                                                }

                                                // The recursive builder fills child and may set
                                                // rangeFound. The child is attached only when the
                                                // builder returns true.
                                                if (BuildSystemTreeWithInvisiblePoints(stopOnFirstRange, ref rangeFound, con, child, visited, elements, false, ref lastInvisiblePointChild, checkSystemClasification, d))
                                                {
                                                    invisiblePoint.AddChild(child);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                }

                // Pipe fittings are moved ahead of other branches before the curve-continuation
                // child is appended, so Childs[0] is a branch, fittings first, and not the
                // continuation.
                if (invisiblePoint != null && invisiblePoint.Childs != null && invisiblePoint.Childs.Count > 0)
                {
                    ReorderChildForFittingsFirst(ref invisiblePoint);
                }

                // Groups from position 1 onward are chained under this point. In that chain, the
                // last invisible point is reported back through lastInvisiblePoint.
                if (orderedConnectors.Count > 1)
                {
                    AddFictionalChilds(te, ref invisiblePoint, 1, orderedConnectors, cm, visited, elements, ref lastInvisiblePoint, checkSystemClasification, d);
                }

            }
            return invisiblePoint;
        }

        /// <summary>
        /// Recursively appends, under invisiblePoint, a node for the curve element te followed by a
        /// new invisible point for the group at position startIndex. That point gets its own
        /// branches, and then the method recurses with startIndex + 1. For three groups the chain
        /// is P1 → te → P2 → te → P3. Any exception ends the chain silently at the depth reached.
        /// </summary>
        private void AddFictionalChilds(SystemTreeElement te, ref SystemTreeElement invisiblePoint, int startIndex, Dictionary<int, List<XYZ>> orderedOrigins, ConnectorManager cm, List<ElementId> visited, List<SystemTreeElement> elements, ref SystemTreeElement lastInvisiblePoint, bool checkSystemClasification, TreeWalkDirection d = null)
        {
            try
            {
                // The recursion ends once every group has been chained; startIndex counts groups
                // by position, not by key.
                if (startIndex < orderedOrigins.Count)
                {
                    // This node wraps the same curve element again, representing the stretch of
                    // curve between two tap levels.
                    SystemTreeElement newInvisiblePoint = new SystemTreeElement(te.Element);
                    invisiblePoint.AddChild(newInvisiblePoint);
                    SystemTreeElement actualChild = new SystemTreeElement();
                    actualChild.directConnectionToPipe = true;

                    actualChild.invisiblePointId = Guid.NewGuid();

                    // Order numbers are 1-based positions, so the group at position 1 becomes
                    // order 2, matching the 1-based keys produced by the grouping method.
                    actualChild.orderNumber = startIndex + 1;
                    actualChild.InvisiblePoint = true;
                    var origin = orderedOrigins.ElementAt(startIndex);
                    if (origin.Value != null)
                    {
                        foreach (var originItem in origin.Value)
                        {
                            foreach (Connector cu in cm.Connectors)
                            {
                                if (originItem.DistanceTo(cu.Origin) < 0.0001)
                                {
                                    try
                                    {
                                        foreach (Connector con in cu.AllRefs)
                                        {
                                            // Unlike the first group, branches here are not
                                            // filtered by flow direction, originsToOmit or stop
                                            // mode. Only reference connectors are excluded, though
                                            // d is still passed to the recursive builder.
                                            if (con.ConnectorType != ConnectorType.Reference)
                                            {
                                                SystemTreeElement child = new SystemTreeElement(con.Owner);

                                                SystemTreeElement lastInvisiblePointChild = null;

                                                try
                                                {
                                                    actualChild.InvisiblePointLocation = ProjectionUtils.GetPointProjectedPerpendicular(((te.Element.Location as LocationCurve).Curve as Line), con.Origin);
                                                }
                                                catch
                                                {
                                                }
                                                // Each branch gets a fresh flag, and stop mode is
                                                // off, so a range found in one branch never cuts
                                                // short the others or the first group's walk.
                                                bool rangeFound = false;
                                                if (BuildSystemTreeWithInvisiblePoints(false, ref rangeFound, con, child, visited, elements, false, ref lastInvisiblePointChild, checkSystemClasification, d))
                                                {
                                                    actualChild.AddChild(child);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }

                                }

                            }

                        }
                    }

                    // Same fitting-first ordering as the first group. It runs before the next
                    // segment node is appended, so that node ends up last among this point's
                    // children.
                    if (actualChild != null && actualChild.Childs != null && actualChild.Childs.Count > 0)
                    {
                        ReorderChildForFittingsFirst(ref actualChild);
                    }
                    startIndex++;
                    // Updated on every level, so after the recursion finishes it refers to the
                    // point for the farthest group.
                    lastInvisiblePoint = actualChild;

                    newInvisiblePoint.AddChild(actualChild);
                    AddFictionalChilds(te, ref actualChild, startIndex, orderedOrigins, cm, visited, elements, ref lastInvisiblePoint, checkSystemClasification, d);

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Rebuilds the children list with children whose category is pipe fitting first, then all
        /// others, keeping the relative order within each part. Duct fittings count as "other". If
        /// any child has no element or category, the exception is swallowed and the list is left as
        /// it was, because it is replaced only after the loop completes.
        /// </summary>
        private void ReorderChildForFittingsFirst(ref SystemTreeElement invisiblePoint)
        {
            try
            {
                List<SystemTreeElement> fittings = new List<SystemTreeElement>();
                List<SystemTreeElement> otherChilds = new List<SystemTreeElement>();
                List<int> indexesReordered = new List<int>();
                // The for loop visits every index on its first pass, so the while condition is met
                // after one pass.
                while (fittings.Count + otherChilds.Count != invisiblePoint.Childs.Count)
                {
                    for (int i = 0; i < invisiblePoint.Childs.Count; i++)
                    {
                        if (!indexesReordered.Contains(i))
                        {
                            // Children that are invisible points have no Element, so reaching one
                            // here throws and abandons the reordering.
                            if (invisiblePoint.Childs[i].Element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeFitting)
                            {
                                fittings.Add(invisiblePoint.Childs[i]);
                            }
                            else
                            {
                                otherChilds.Add(invisiblePoint.Childs[i]);
                            }
                            indexesReordered.Add(i);

                        }
                    }
                }

                // A new list replaces the old one, so anything holding the previous Childs list
                // keeps the old order.
                invisiblePoint.Childs = new List<SystemTreeElement>();
                invisiblePoint.Childs.AddRange(fittings);
                invisiblePoint.Childs.AddRange(otherChilds);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds the connectors of cm whose axis projection lies strictly inside the curve between
        /// startPoint and the end of lineFromStartToEndConnector, and groups them by distance from
        /// startPoint into levels keyed 1, 2, 3… in increasing distance. Connectors that pass the
        /// direction filter but not the position test are collected into connectorsToOmmitInFirst.
        /// Returns null when no connector qualifies, never an empty dictionary.
        /// </summary>
        private Dictionary<int, List<XYZ>> CollectAndGroupConnectorDictionaryWhichLieOnLineWithDirection(XYZ startPoint, ConnectorManager cm, Line lineFromStartToEndConnector, Curve locMepCurve, XYZ direction, ref Dictionary<XYZ, Connector> connectorsToOmmitInFirst, TreeWalkDirection d = null)
        {
            Dictionary<int, List<XYZ>> orderedConnectors = null;
            List<Connector> connectorsOnCurve = new List<Connector>();
            foreach (Connector co in cm.Connectors)
            {
                // With a direction, only non-reference piping or HVAC connectors whose flow equals
                // d.GetFlowOut() are considered. Without one, every connector of cm is considered.
                if (d == null || (co.ConnectorType != ConnectorType.Reference && (co.Domain == Domain.DomainPiping || co.Domain == Domain.DomainHvac) && co.Direction == d.GetFlowOut()))
                {
                    XYZ point = ProjectionUtils.GetPointProjectedPerpendicular((locMepCurve as Line), co.Origin);
                    // A connector qualifies only if its projection is more than 0.0001 from
                    // startPoint and from both curve ends, and lies on the bounding line within
                    // 0.001. The curve's own end connectors therefore never qualify.
                    if (point != null && startPoint.DistanceTo(point) > 0.0001 && point.DistanceTo(CurveUtils.GetEndPoint(locMepCurve, 0)) > 0.0001 && point.DistanceTo(CurveUtils.GetEndPoint(locMepCurve, 1)) > 0.0001 && CurveUtils.IsOnCurve(lineFromStartToEndConnector, point, 0.001))
                    {
                        connectorsOnCurve.Add(co);
                    }
                    else
                    {
                        // Rejected connectors are keyed by origin. Add throws on a duplicate key,
                        // which is swallowed, so the first connector stored for a key is kept.
                        if (connectorsToOmmitInFirst != null)
                        {
                            try
                            {
                                connectorsToOmmitInFirst.Add(co.Origin, co);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            // orderedConnectors stays null unless at least one connector qualified.
            if (connectorsOnCurve != null && connectorsOnCurve.Count > 0)
            {
                orderedConnectors = new Dictionary<int, List<XYZ>>();
                Dictionary<XYZ, double> coHelp = new Dictionary<XYZ, double>();

                foreach (Connector ec in connectorsOnCurve)
                {
                    XYZ point = ProjectionUtils.GetPointProjectedPerpendicular((locMepCurve as Line), ec.Origin);
                    // Keyed by connector origin. Unlike the omit list, a duplicate key here is not
                    // caught and the exception leaves the method.
                    coHelp.Add(ec.Origin, point.DistanceTo(startPoint));
                }
                if (coHelp != null && coHelp.Count > 0)
                {
                    // Sorting by projected distance makes the group keys below increase with
                    // distance from startPoint.
                    coHelp = coHelp.OrderBy(k => k.Value).ToDictionary(kv => kv.Key, kv => kv.Value);
                    orderedConnectors = new Dictionary<int, List<XYZ>>();
                    List<XYZ> orderedOrigins = new List<XYZ>();
                    int index = 1;
                    // Each origin not yet placed starts a new level and takes every other unplaced
                    // origin within 0.0001 of its distance. For example, distances 2.0, 3.5, 3.5
                    // and 5.0 give {1: [a], 2: [b, c], 3: [d]}.
                    foreach (var o in coHelp)
                    {
                        if (!CheckIfIsInserted(o.Key, orderedOrigins))
                        {
                            List<XYZ> oneLevelConnectors = new List<XYZ>();
                            oneLevelConnectors.Add(o.Key);
                            orderedOrigins.Add(o.Key);
                            foreach (var y in coHelp)
                            {
                                if (!CheckIfIsInserted(y.Key, oneLevelConnectors))
                                {
                                    if (!CheckIfIsInserted(y.Key, orderedOrigins))
                                    {
                                        // Distances are compared with the level's first origin,
                                        // not with the last one added, so the tolerance does not
                                        // accumulate.
                                        if (Math.Abs(o.Value - y.Value) < 0.0001)
                                        {
                                            oneLevelConnectors.Add(y.Key);
                                            orderedOrigins.Add(y.Key);
                                        }
                                    }
                                }

                            }
                            // Keys are consecutive from 1, one per distinct distance level.
                            orderedConnectors.Add(index, oneLevelConnectors);
                            index++;

                        }
                    }
                }
            }
            return orderedConnectors;
        }

        /// <summary>
        /// Chooses the end connector of a straight curve from which a walk starting at startPoint
        /// should proceed. If startPoint sits on an end, the choice is delegated to
        /// GetNearestConnectorToReferenceGlobalPoint. Otherwise the end lying in the direction of
        /// the nearest connector is taken, and it is swapped for the opposite end when that end is
        /// free and no connected tap lies between. connectorToGoFrom is left unchanged if no end
        /// matches.
        /// </summary>
        private void GetEndConnectorToGoFromByPointAndNearestTapConnector(Curve locCurve, ConnectorManager cm, ref Connector connectorToGoFrom, XYZ startPoint, Document document)
        {
            double minDist = double.MaxValue;
            Dictionary<XYZ, Connector> axis = new Dictionary<XYZ, Connector>();
            XYZ count = null;
            bool yepPointExist = false;

            foreach (Connector c in cm.Connectors)
            {
                if (c != null)
                {
                    // locCurve is treated as a Line; every connector, including taps on the pipe
                    // wall, is projected onto its axis.
                    XYZ point = ProjectionUtils.GetPointProjectedPerpendicular((locCurve as Line), c.Origin);

                    // Projections within 0.0001 of either curve end identify end connectors. For
                    // ends not at startPoint, the unit direction from startPoint to the end is
                    // stored in axis.
                    if (point.DistanceTo(CurveUtils.GetEndPoint(locCurve, 0)) < 0.0001 || point.DistanceTo(CurveUtils.GetEndPoint(locCurve, 1)) < 0.0001)
                    {
                        // When startPoint coincides with an end, the nearest-end rule for the
                        // owning curve decides, and the search stops at once.
                        if (point.DistanceTo(startPoint) < 0.0001)
                        {
                            yepPointExist = true;
                            connectorToGoFrom = connectorToGoFrom = GetNearestConnectorToReferenceGlobalPoint(c.Owner, startPoint, null, _uiApp.ActiveUIDocument);

                            break;
                        }
                        else
                            axis.Add((point - startPoint).Normalize(), c);
                    }
                    // Tracks the unit direction towards the connector, end or tap, whose
                    // projection is closest to startPoint.
                    if (startPoint.DistanceTo(point) < minDist)
                    {
                        count = (point - startPoint).Normalize();
                        minDist = startPoint.DistanceTo(point);
                    }
                }
            }
            if (!yepPointExist)
            {
                foreach (var dic in axis)
                {
                    // Picks the end lying in the same direction as the nearest connector. For a
                    // pipe from x=0 to x=10 with startPoint at x=4 and a tap at x=6, the nearest
                    // is the tap at distance 2, so the end at x=10 is chosen.
                    if (dic.Key.IsAlmostEqualTo(count))
                    {
                        connectorToGoFrom = dic.Value;
                        bool nearestFreeConnectorIsOnLine = true;
                        try
                        {
                            // Ends within 0.04 of startPoint skip the tap check, so
                            // nearestFreeConnectorIsOnLine stays true for them.
                            if (startPoint.DistanceTo(connectorToGoFrom.Origin) > 0.04)
                            {
                                Line lineFromStartPointToConnector = LineUtils.NewLineBound(startPoint, connectorToGoFrom.Origin);
                                Dictionary<XYZ, Connector> connectorsToOmmitInFirst = new Dictionary<XYZ, Connector>();
                                // Collects the tap connectors lying strictly between startPoint
                                // and the chosen end, using no direction filter.
                                var oderedOriginsToThis = CollectAndGroupConnectorDictionaryWhichLieOnLineWithDirection(startPoint, cm, lineFromStartPointToConnector, locCurve, (connectorToGoFrom.Origin - startPoint).Normalize(), ref connectorsToOmmitInFirst);
                                if (oderedOriginsToThis != null && oderedOriginsToThis.Count > 0)
                                {
                                    foreach (var orderKvp in oderedOriginsToThis)
                                    {
                                        if (orderKvp.Value != null)
                                        {
                                            List<XYZ> origins = orderKvp.Value;
                                            foreach (var origin in origins)
                                            {
                                                foreach (Connector co in cm.Connectors)
                                                {
                                                    if (origin.DistanceTo(co.Origin) < 0.0001)
                                                    {
                                                        // A single connected tap in between is enough to
                                                        // keep the chosen end.
                                                        if (co.IsConnected)
                                                            nearestFreeConnectorIsOnLine = false;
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
                        // When the chosen end is unconnected and nothing connected lies between,
                        // the walk is turned to the end in the opposite direction. In the example,
                        // an unconnected x=10 end with a free tap at x=6 switches to the end at
                        // x=0.
                        if (!connectorToGoFrom.IsConnected && nearestFreeConnectorIsOnLine)
                        {
                            count = -count;
                            foreach (var dic2 in axis)
                            {
                                if (dic2.Key.IsAlmostEqualTo(count))
                                {
                                    connectorToGoFrom = dic2.Value;
                                }
                            }
                        }
                        // Only the first axis entry that matches the nearest direction is
                        // considered.
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// For an MEPCurve, returns one of its end connectors related to referencePoint. It first
        /// takes the end closest to referencePoint. If that end has at most one reference, any end
        /// with more than one reference is preferred. If it has more and is unconnected, any
        /// connected end is preferred. Returns null on any exception or when no end connector is
        /// found. For other elements, nearestConnector is returned as passed.
        /// </summary>
        public static Connector GetNearestConnectorToReferenceGlobalPoint(Element eSystem, XYZ referencePoint, Connector nearestConnector, Autodesk.Revit.UI.UIDocument uiDocument)
        {
            // Non-curve elements skip all the logic, so the caller's nearestConnector comes
            // straight back.
            if (eSystem is MEPCurve)
            {
                try
                {
                    var mepCurve = eSystem as MEPCurve;
                    Curve curveOfElement = null;
                    if (mepCurve.Location != null)
                    {
                        curveOfElement = (mepCurve.Location as LocationCurve).Curve;
                    }

                    ConnectorManager cm = mepCurve.ConnectorManager;

                    double minimalDist = double.MaxValue;
                    if (cm != null)
                    {
                        Connector minConnector = null;
                        // Only connectors within 0.0001 of a curve end take part; taps along the
                        // curve are ignored throughout this method.
                        foreach (Connector co in cm.Connectors)
                        {
                            if (co.Origin.DistanceTo(CurveUtils.GetEndPoint(curveOfElement, 0)) < 0.0001 || co.Origin.DistanceTo(CurveUtils.GetEndPoint(curveOfElement, 1)) < 0.0001)
                            {
                                double distance = co.Origin.DistanceTo(referencePoint);
                                if (distance < minimalDist)
                                {
                                    minimalDist = distance;
                                    minConnector = co;
                                }
                            }
                        }
                        // This branch runs when the closest end has zero or one reference. A null
                        // minConnector falls to the else branch, where the result becomes null.
                        if (minConnector != null && (minConnector.AllRefs == null || (minConnector.AllRefs != null && minConnector.AllRefs.Size == 0) || (minConnector.AllRefs != null && minConnector.AllRefs.Size == 1)))
                        {
                            // The first end in connector order with more than one reference wins,
                            // even if it is the farther end.
                            foreach (Connector co in cm.Connectors)
                            {
                                if (co.Origin.DistanceTo(CurveUtils.GetEndPoint(curveOfElement, 0)) < 0.0001 || co.Origin.DistanceTo(CurveUtils.GetEndPoint(curveOfElement, 1)) < 0.0001)
                                {
                                    try
                                    {
                                        if (co.AllRefs != null && co.AllRefs.Size > 1)
                                        {
                                            nearestConnector = co;
                                            break;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            // A non-null value passed in by the caller is kept here instead of
                            // minConnector when no end has more than one reference.
                            if (nearestConnector == null)
                            {
                                nearestConnector = minConnector;
                            }
                        }
                        else
                        {
                            // The closest end has several references but is unconnected, so a
                            // connected end is looked for instead.
                            if (minConnector != null && !minConnector.IsConnected)
                            {
                                foreach (Connector co in cm.Connectors)
                                {
                                    if (co.Origin.DistanceTo(CurveUtils.GetEndPoint(curveOfElement, 0)) < 0.0001 || co.Origin.DistanceTo(CurveUtils.GetEndPoint(curveOfElement, 1)) < 0.0001)
                                    {
                                        if (co.IsConnected)
                                        {
                                            nearestConnector = co;
                                            break;
                                        }
                                    }
                                }
                                if (nearestConnector == null)
                                {
                                    nearestConnector = minConnector;
                                }
                            }
                            else
                            {
                                // A connected closest end, or a null one, is returned directly.
                                nearestConnector = minConnector;
                            }
                        }
                    }
                }
                catch
                {
                    // Exceptions, for example from an element whose location is not a curve, yield
                    // null rather than any partial choice.
                    return null;

                }
            }
            return nearestConnector;
        }
        /// <summary>
        /// Walks the supply line from te down its first-child chain. Velocity is passed down from
        /// parent to child before the child is visited, while total line drops are set on the way
        /// back up. As a result, each node's descendants already have their pressure drops when its
        /// total is summed. Branches other than Childs[0] are not visited, and recursion depth
        /// equals the length of that chain.
        /// </summary>
        public void CalculateSupplyLine(SystemTreeElement te, bool stop)
        {
            // A node without its own velocity takes its parent's. Because the parent is processed
            // first, the value can cascade down several levels; the root keeps 0 if it has none.
            if (te.Velocity == 0 && te.Parent != null)
            {
                te.Velocity = te.Parent.Velocity;
            }
            // Only nodes with no stored drop are calculated, so existing values are kept. Nodes
            // whose calculation gives 0 are recalculated on each call.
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

            // Runs after the recursive call, so every descendant's PressureDrop is already set
            // when it is summed.
            UpdateTotalLineDrop(te, stop);
        }

        /// <summary>
        /// Walks the return line in the same first-child order as the supply line. The only
        /// difference is that a missing velocity is taken from below, not from the parent.
        /// </summary>
        public void CalculateReturnLine(SystemTreeElement te, bool stop)
        {
            // Searches down the first-child chain for the first node with a nonzero velocity. For
            // example, te(0) → a(0) → b(1.2) gives te a velocity of 1.2. If the chain ends first,
            // the last node's value, possibly 0, is used.
            if (te.Velocity == 0)
            {
                var actCt = te;
                while (actCt.Velocity == 0)
                {
                    if (actCt.Childs.Count > 0)
                        actCt = actCt.Childs[0];
                    else
                        break;
                }
                te.Velocity = actCt.Velocity;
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
        /// Sets te.TotalLineDrop to the sum of PressureDrop over te's descendants along the
        /// first-child chain, not including te itself. With stop set, summing halts before the
        /// first descendant that has the PressureDropB parameter. For te → a(10) → b(5, with the
        /// parameter) → c(3), the result is 10 with stop and 18 without.
        /// </summary>
        public void UpdateTotalLineDrop(SystemTreeElement te, bool stop)
        {
            var actCt = te;
            double ld = 0;
            while (actCt.Childs.Count > 0)
            {
                actCt = actCt.Childs[0];
                // Invisible points have no element, so they are never stop points and their own
                // PressureDrop is always added.
                if (stop && actCt.Element != null)
                {
                    if (actCt.Element.GetParameter(SystemGlobalParameters.PressureDropB_ParameterName) != null)
                        break;
                }
                ld += actCt.PressureDrop;
            }
            te.TotalLineDrop = ld;
        }

        /// <summary>
        /// Sets te.PressureDrop for pipe fittings from a loss coefficient Kloss and the node's
        /// velocity. Kloss comes from the elbow radius-to-diameter ratio, the transition direction,
        /// or the tee's connector directions and angles. Nothing is done unless both ConnectorIn
        /// and ConnectorOut are set and the element is a FamilyInstance with a MechanicalFitting
        /// model.
        /// </summary>
        public void UpdatePressureDrop(SystemTreeElement te)
        {
            FamilyInstance fit = te.Element as FamilyInstance;
            if (te.ConnectorIn == null || te.ConnectorOut == null)
                return;
            if (fit != null)
            {
                MechanicalFitting mf = fit.MEPModel as MechanicalFitting;
                PipingSystem ps;
                if (te.ConnectorIn != null)
                    ps = te.ConnectorIn.MEPSystem as PipingSystem;
                else
                    ps = te.ConnectorOut.MEPSystem as PipingSystem;

                // Part types other than elbow, transition and tee, and tee layouts matching no
                // case below, keep Kloss at 0, giving a zero drop.
                double Kloss = 0;

                if (mf != null)
                {
                    if (mf.PartType == PartType.Elbow)
                    {

                        Parameter radius = fit.GetParameter(SystemGlobalParameters.CenterRadius_ParameterName);
                        Parameter diameter = fit.GetParameter(SystemGlobalParameters.NominalDiameter_ParameterName);
                        if (radius != null && diameter != null)
                        {
                            // The ratio is R/D times 10, truncated. For example, R = 1.5·D gives
                            // 15, which falls in the 15–24 band and gives Kloss 0.2.
                            int ratio = (int)((radius.AsDouble() / diameter.AsDouble()) * 10);
                            if (ratio <= 7)
                            {
                                Kloss = 1;
                            }
                            // A ratio of exactly 7 satisfies both this test and the one above;
                            // this later assignment wins, so only ratios up to 6 get 1.
                            if (ratio >= 7 && ratio < 15)
                            {
                                Kloss = 0.35;
                            }
                            if (ratio >= 15 && ratio < 25)
                            {
                                Kloss = 0.2;
                            }
                            if (ratio >= 25)
                            {
                                Kloss = 0.15;
                            }
                        }
                        else
                        {
                            // Used when either the centre-radius or nominal-diameter parameter is
                            // missing.
                            Kloss = 0.7;//average
                        }
                    }
                    // An outlet diameter smaller than the inlet's gives 0.5; equal or larger gives
                    // 1.0.
                    if (mf.PartType == PartType.Transition)
                    {
                        double diameterOut = GetDiameter(te.ConnectorOut);
                        double diameterIn = GetDiameter(te.ConnectorIn);
                        if (diameterOut < diameterIn)
                        {
                            Kloss = 0.5;
                            //Bendout, convergin
                        }
                        else
                        {
                            Kloss = 1.0;
                            //benddive,convergin

                        }
                    }
                    if (mf.PartType == PartType.Tee)
                    {

                        int numberOfDomainConnectorOut = 0;
                        int numberOfDomainConnectorIn = 0;

                        // Angles are scaled by 100 and truncated, so the value 157 below matches
                        // any Angle from 1.57 up to, but not including, 1.58.
                        int angleConnectorIn = (int)(te.ConnectorIn.Angle * 100);
                        int angleConnectorOut = (int)(te.ConnectorOut.Angle * 100);

                        Parameter radius = fit.GetParameter(SystemGlobalParameters.CenterRadius_ParameterName);
                        Parameter diameter = fit.GetParameter(SystemGlobalParameters.NominalDiameter_ParameterName);
                        // numberOfDomainConnectorOut counts piping connectors with direction In,
                        // and numberOfDomainConnectorIn counts those with direction Out. The cases
                        // below compare these counts as named.
                        foreach (Connector c in mf.ConnectorManager.Connectors)
                        {
                            if (c.Domain == Domain.DomainPiping)
                            {
                                if (c.Direction == FlowDirectionType.In)
                                {
                                    numberOfDomainConnectorOut++;
                                }
                                if (c.Direction == FlowDirectionType.Out)
                                {
                                    numberOfDomainConnectorIn++;
                                }
                            }
                        }

                        // Two coefficient tables are used: one when both the radius and diameter
                        // parameters exist, and a larger set of cases otherwise. Within a table
                        // the cases are mutually exclusive, so at most one assignment applies.
                        if (radius != null && diameter != null)
                        {
                            if (numberOfDomainConnectorOut == 1 && numberOfDomainConnectorIn == 2 && angleConnectorIn == 0 && angleConnectorOut == 157)
                            {

                                Kloss = 1.9;//DivergedOut

                            }
                            if (numberOfDomainConnectorOut == 2 && numberOfDomainConnectorIn == 1 && angleConnectorIn == 157 && angleConnectorOut == 0)
                            {

                                Kloss = 0.4;//DivergedIn

                            }
                            if (numberOfDomainConnectorOut == 1 && numberOfDomainConnectorIn == 2 && angleConnectorIn == 0 && angleConnectorOut == 0)
                            {

                                Kloss = 0.3;//convergedOut

                            }
                            if (numberOfDomainConnectorOut == 2 && numberOfDomainConnectorIn == 1 && angleConnectorIn == 0 && angleConnectorOut == 0)
                            {

                                Kloss = 0.2;//convergedIn

                            }

                        }
                        else
                        {
                            if (numberOfDomainConnectorOut == 1 && numberOfDomainConnectorIn == 2 && angleConnectorIn == 0 && angleConnectorOut == 157)
                            {
                                Kloss = 1.3;//DivergedOut
                            }
                            if (numberOfDomainConnectorOut == 2 && numberOfDomainConnectorIn == 1 && angleConnectorIn == 157 && angleConnectorOut == 0)
                            {
                                Kloss = 0.9;//DivergedIn
                            }
                            if (numberOfDomainConnectorOut == 1 && numberOfDomainConnectorIn == 2 && angleConnectorIn == 0 && angleConnectorOut == 0)
                            {
                                Kloss = 0.3;//convergedOut
                            }
                            if (numberOfDomainConnectorOut == 2 && numberOfDomainConnectorIn == 1 && angleConnectorIn == 0 && angleConnectorOut == 0)
                            {
                                Kloss = 0.6;//convergedIn
                            }
                            if (numberOfDomainConnectorOut == 2 && numberOfDomainConnectorIn == 1 && angleConnectorIn == 0 && angleConnectorOut == 157)
                            {
                                Kloss = 3;//straight
                            }
                            if (numberOfDomainConnectorOut == 1 && numberOfDomainConnectorIn == 2 && angleConnectorIn == 157 && angleConnectorOut == 0)
                            {
                                Kloss = 1.5;//straight reverse
                            }
                        }

                    }
                    // The fluid density is read from the piping system reached through
                    // ConnectorIn; a non-double value leaves rho at 0.
                    Parameter part1 = null;
                    if (ps != null)
                    {
                        part1 = ps.GetParameter(BuiltInParameter.RBS_PIPE_FLUID_DENSITY_PARAM);
                    }
                    double rho = 0;
                    if (part1 != null)
                    {
                        if (part1.StorageType == StorageType.Double)
                            rho = part1.AsDouble();
                    }
                    // A failed unit conversion sets rho to 0, which zeroes the drop in the system
                    // branch below.
                    try
                    {
                        rho = rho.DUT_KILOGRAMS_PER_CUBIC_METER_FromApi();
                    }
                    catch
                    {
                        rho = 0;
                    }
                    double pressureDrop = 0;
                    // Velocity is converted from internal units to metres per second before being
                    // squared.
                    var angularV = te.Velocity.DUT_METERS_PER_SECOND_FromApi();
                    if (ps != null)
                    {
                        // With a piping system, the drop is Kloss·v²·rho/2 in pascals. For
                        // example, Kloss 0.35, v = 2 m/s and rho = 1000 give 700 Pa.
                        pressureDrop = Kloss * Math.Pow(angularV, 2) / 2 * rho;
                    }
                    else
                    {
                        double g = 9.8;
                        // Without a system, the constant factors replace density. With Kloss 0.35
                        // and v = 2 m/s this gives 0.35·4/19.6·9807 ≈ 700.5 Pa.
                        pressureDrop = Kloss * Math.Pow(angularV, 2) / (2 * g) * 9807;
                    }

                    // The pascal value is converted back to internal units before being stored.
                    te.PressureDrop = pressureDrop.DUT_PASCALS_ToApi();
                }
            }
        }

        /// <summary>
        /// Duct counterpart of UpdatePressureDrop with the same guards. The work is handed to a
        /// helper per part type: elbow, transition or tee. Each helper call is wrapped so that a
        /// failure leaves te.PressureDrop as it was; other part types are left untouched.
        /// </summary>
        public void UpdatePressureDropForDuctFitting(SystemTreeElement te)
        {
            FamilyInstance fit = te.Element as FamilyInstance;
            if (te.ConnectorIn == null || te.ConnectorOut == null)
                return;
            if (fit != null)
            {
                MechanicalFitting mf = fit.MEPModel as MechanicalFitting;
                if (mf != null)
                {
                    // The same gravity value is passed to every helper.
                    double g = 9.8;
                    if (mf.PartType == PartType.Elbow)
                    {
                        try
                        {
                            CalculatePreasureDropForElbow(te, g);
                        }
                        catch
                        {

                        }

                    }
                    if (mf.PartType == PartType.Transition)
                    {
                        try
                        {
                            CalculatePreasureDropForTransition(te, g);
                        }
                        catch
                        {

                        }

                    }
                    // The tee helper also receives the fitting model and both connectors from te.
                    if (mf.PartType == PartType.Tee)
                    {
                        try
                        {
                            CalculatePreasureDropForTee(mf, te, te.ConnectorIn, te.ConnectorOut, g);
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
