/*
 * Finds where a walk over range pipes (pipes for which IsRangePipe is true) should start, and
 * builds its tree. BuildLineTreeWithInvisiblePointsForRange takes the clicked pipe's nearest end,
 * and GetConnectorToGoFromForRangePipe tests both ends with CheckConnector. When the ends alone do
 * not decide, it follows connected range pipes with MoveToLastRangePipeInLeave to reach a fitting
 * with distribution or an open end. If the start is a fitting, CountRangesAndDistributions
 * classifies the junction as sided or centred. The tree is then built by
 * BuildSystemTreeWithInvisiblePoints, which shares firstPipeWithTapsId and
 * elementsToOmmitForRangePipeLeave with this code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using System.Windows.Forms;
using Autodesk.Revit.DB.Electrical;
using Element = Autodesk.Revit.DB.Element;
using MessageBox = System.Windows.Forms.MessageBox;
using LanmeNo.Utilities.Extensions;
using System.Drawing;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemManager
    {
        /// <summary>
        /// Depth-first numbering of elements whose additional info has FittingType.Range. Each
        /// newly found one is set to 1, and every one already in rangeNumberElements is
        /// incremented. A range element thus ends with 1 plus the number of range elements found
        /// after it anywhere in the traversal, because the list is shared across siblings and never
        /// shrinks. Example: finding A, then B, then C gives A=3, B=2, C=1.
        /// </summary>
        public static void CountRangeNumber(ref SystemTreeElement systemTreeElement, ref List<SystemTreeElement> rangeNumberElements)
        {
            if (systemTreeElement.SystemTreeElementAdditionalInfo != null
                && systemTreeElement.SystemTreeElementAdditionalInfo.FittingType == FittingType.Range)
            {
                foreach (SystemTreeElement previousElement in rangeNumberElements)
                {
                    previousElement.SystemTreeElementAdditionalInfo.RangeNumber++;
                }

                systemTreeElement.SystemTreeElementAdditionalInfo.RNCounted = true;
                systemTreeElement.SystemTreeElementAdditionalInfo.RangeNumber = 1;

                rangeNumberElements.Add(systemTreeElement);
            }

            if (systemTreeElement.Childs != null)
            {
                foreach (SystemTreeElement child in systemTreeElement.Childs)
                {
                    // The traversal stops at children that are range pipes (pipe category and
                    // IsRangePipe). Children with no element, or any other element, are recursed
                    // into.
                    if (child.Element == null || child.Element.Category.Id.IntOrLong() != (int)BuiltInCategory.OST_PipeCurves ||
                          (!IsRangePipe(child.Element)))
                    {
                        SystemTreeElement childElement = child;
                        SystemManager.CountRangeNumber(ref childElement, ref rangeNumberElements);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the curve lacks a location curve or connector manager, or when no
        /// start connector is found. Otherwise the root is the start fitting or, when there is
        /// none, an invisible point at the start connector. junctionConnetion and junctionWasSet
        /// are written only when a start fitting exists. eSystem is cast straight to MEPCurve.
        /// </summary>
        public SystemTreeElement BuildLineTreeWithInvisiblePointsForRange(Element eSystem, Reference r, ref RangeConnectionType junctionConnetion, ref bool junctionWasSet, XYZ startPointP = null, TreeWalkDirection.Direction direction = TreeWalkDirection.Direction.Bidirectional)
        {
            SystemTreeElement sysEl = null;
            
            MEPCurve line = (MEPCurve)eSystem;
            Curve locCurve = null;
            ConnectorManager connectorManager = line.ConnectorManager;

            if (line.Location != null && (line.Location as LocationCurve) != null)
            { 
                locCurve = (line.Location as LocationCurve).Curve;
            }

            if (locCurve != null && connectorManager != null)
            {
                XYZ startPoint = null;

                if (r == null) // if startPointP is specified (only for simulation)
                {
                    startPoint = startPointP;
                }
                else{ // if startPointP is not specified (PickPoint)
                    startPoint = r.GlobalPoint;
                }

                // Which end is chosen depends on its distance from this projection; see
                // GetConnectorToGoFromForRangePipe.
                XYZ pointProjectedPerpendicularNew = ProjectionUtils.GetPointProjectedPerpendicular(locCurve as Line, startPoint);

                Element fitting = null; Element pipeWithTaps = null;
                Connector connectorToGoFromPipe = GetConnectorToGoFromForRangePipe(locCurve, pointProjectedPerpendicularNew, connectorManager.Connectors, ref fitting, ref pipeWithTaps);

                if (connectorToGoFromPipe != null)
                {
                    sysEl = new SystemTreeElement(eSystem);

                    List<ElementId> visited = new List<ElementId>();
                    List<SystemTreeElement> visitedInvisiblePoints = new List<SystemTreeElement>();

                    // set System Ellement Type
                    SetSystemTypeEnumeration(eSystem);

                    if (fitting != null)
                    {
                        sysEl = new SystemTreeElement(fitting);
                    }
                    else
                    { //add invisible point as first element if pipe is not connected to family instance
                        sysEl = new SystemTreeElement();
                        sysEl.InvisiblePoint = true;
                        sysEl.invisiblePointId = Guid.NewGuid();
                        sysEl.InvisiblePointLocation = connectorToGoFromPipe.Origin;
                        sysEl.InvisiblePointPoints = new List<XYZ>() { connectorToGoFromPipe.Origin };
                    }

                    // The walk starts from the pipe reported by the start search when it found
                    // one, else from the clicked curve. The root stays separate and receives the
                    // walk's result as a child.
                    SystemTreeElement treeStart = null;

                    if (pipeWithTaps == null)
                    {
                        treeStart = new SystemTreeElement(eSystem);
                    }
                    else
                    {
                        treeStart = new SystemTreeElement(pipeWithTaps);
                    }

                    SystemTreeElement stop = null;
                    bool datasetReturned = false; 

                    if (fitting != null)
                    {
                        // Shared field read during the walk and reset to null once the build ends.
                        firstPipeWithTapsId = fitting.Id;
                    }

                    if (fitting != null)
                    {
                        visited.Add(fitting.Id);

                        // tapBlockersCount starts at 1 and gains one for each range pipe on the
                        // fitting's other connectors. distribInTapCount gains one for each other
                        // pipe whose inner walk returns a dataset.
                        int tapBlockersCount = 1;
                        int distribInTapCount = 0;

                        //check if distribution
                        DefineJunctionTypeForFitting(fitting, connectorToGoFromPipe, ref tapBlockersCount, ref distribInTapCount);

                        // Sided means no other range pipe and at most two distributions. Centred
                        // means one other range pipe with one distribution, or equal range and
                        // distribution counts above 1. Example: counts 3 and 3 give Centerd.
                        // Counts 1 and 3 match neither, so junctionConnetion keeps the caller's
                        // value while junctionWasSet still becomes true.
                        if (((tapBlockersCount) == 1) && ((distribInTapCount == 0) || (distribInTapCount == 1) || (distribInTapCount == 2)))
                        {
                            junctionConnetion = RangeConnectionType.Sided;
                        }
                        else if (((tapBlockersCount == 2) && ((distribInTapCount == 1))) || ((tapBlockersCount > 1) && (tapBlockersCount == distribInTapCount)))
                        {
                            junctionConnetion = RangeConnectionType.Centerd;
                        }

                        junctionWasSet = true;

                        if (sysEl.SystemTreeElementAdditionalInfo == null)
                        {
                            sysEl.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                        }

                        sysEl.SystemTreeElementAdditionalInfo.RangeConnectionType = junctionConnetion;
                    }

                    // Cleared so this top-level walk omits nothing. CountRangesAndDistributions
                    // sets the list only around its inner walks.
                    elementsToOmmitForRangePipeLeave = null;

                    // The builder reports whether it produced anything. When it also sets stop,
                    // that element is attached to the root instead of treeStart.
                    var changed = BuildSystemTreeWithInvisiblePoints(false, ref datasetReturned, connectorToGoFromPipe, treeStart, visited, visitedInvisiblePoints, false, ref stop, false);

                    if (changed)
                    {

                        if (stop != null)
                        {
                            sysEl.AddChild(stop);
                        }
                        else
                        {
                            sysEl.AddChild(treeStart);
                        }
                    }

                    firstPipeWithTapsId = null;
                }
            }

            return sysEl;
        }

        /// <summary>
        /// Counts range pipes and distributions at the start fitting. Any exception, including a
        /// fitting that is not a FamilyInstance, leaves both counts as they were.
        /// </summary>
        private void DefineJunctionTypeForFitting(Element startFitting, Connector connectorToGoFrom, ref int rangeCount, ref int distributionCount)
        {
            try
            {
                ConnectorManager connectorManager = (startFitting as FamilyInstance).MEPModel.ConnectorManager;

                if (connectorManager != null)
                {
                    CountRangesAndDistributions(connectorToGoFrom, connectorManager.Connectors, ref rangeCount, ref distributionCount);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Visits each fitting connector that is not at parentConnector's origin and each
        /// other-element MEPCurve connected there. A range pipe adds one to rangeCount. Any other
        /// pipe gets an inner walk with isInnerWalk true, which adds one to distributionCount if it
        /// reports a dataset. An exception on one connector skips only that connector.
        /// </summary>
        private void CountRangesAndDistributions(Connector parentConnector, ConnectorSet connectorSet, ref int rangeCount, ref int distributionCount)
        {
            try
            {
                int notConnectedConnectorsCount = 0;

                foreach (Connector connectorFrom in connectorSet)
                {
                    if (!connectorFrom.IsConnected)
                    {
                        notConnectedConnectorsCount++;
                    }

                    if (connectorFrom.Origin.DistanceTo(parentConnector.Origin) > 0.0001)
                    {
                        try
                        {
                            if (connectorFrom.AllRefs != null && connectorFrom.AllRefs.Size > 0)
                            {
                                foreach (Connector connector in connectorFrom.AllRefs)
                                {
                                    if (connector.Owner != null && connector.Owner.Id != parentConnector.Owner.Id && connector.Owner is MEPCurve && !IsRangePipe(connector.Owner))
                                    {
                                        List<ElementId> visited = new List<ElementId>();
                                        List<SystemTreeElement> visitedInvisiblePoints = new List<SystemTreeElement>();

                                        SystemTreeElement treeStart = new SystemTreeElement(connector.Owner);
                                        SystemTreeElement stop = null;

                                        // The inner walk omits the starting pipe, the branch pipe
                                        // and the fitting. This list and firstPipeWithTapsId are
                                        // shared with the other walks, so both are reset as soon
                                        // as the walk returns.
                                        elementsToOmmitForRangePipeLeave = new List<long> { parentConnector.Owner.Id.IntOrLong(), connector.Owner.Id.IntOrLong(), connectorFrom.Owner.Id.IntOrLong() };
                                        bool datasetReturned = false; 

                                        BuildSystemTreeWithInvisiblePoints(true, ref datasetReturned, connector, treeStart, visited, visitedInvisiblePoints, false, ref stop, false);

                                        firstPipeWithTapsId = null;

                                        elementsToOmmitForRangePipeLeave = null;

                                        if (datasetReturned)
                                        {
                                            distributionCount = distributionCount + 1;
                                        }
                                    }
                                    else if (connector.Owner != null && connector.Owner.Id != parentConnector.Owner.Id && connector.Owner is MEPCurve && IsRangePipe(connector.Owner))
                                    {
                                        rangeCount = rangeCount + 1;
                                    }
                                }
                            }
                        }
                        catch (Exception) 
                        { }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns the connector a range walk starts from and reports the start fitting and pipe
        /// through the refs. Returns null after a message when neither end can be chosen, and null
        /// on any exception. Preference order: an end CheckConnector finds on a fitting with
        /// distribution; then one open end against an ending fitting; then the same kinds of tests
        /// after following range pipes from each end.
        /// </summary>
        private Connector GetConnectorToGoFromForRangePipe(Curve locCurve, XYZ startPoint, ConnectorSet connectorSet, ref Element startFitting, ref Element startPipe)
        {
            Connector connector = null;

            try
            {
                List<Tuple<Connector, ConnectionStatus, Element>> startPipeConnectionStatuses = new List<Tuple<Connector, ConnectionStatus, Element>>();

                // The end nearest the point goes first, so it is tested first in every later
                // check.
                Connector startPointConnector = GetNearestEndConnectorToPoint(startPoint, locCurve, connectorSet);

                List<Connector> connectors = new List<Connector>();
                connectors.Add(startPointConnector);

                // add all but one connector 
                foreach (Connector co in connectorSet)
                {
                    // Taps and other connectors off the curve ends are left out. The 0.001 gap
                    // keeps the first connector from being added twice.
                    if (co != null && co.Origin.DistanceTo(startPointConnector.Origin) > 0.001)
                    {
                        if (co.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 0)) < 0.0001 || co.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 1)) < 0.0001)
                        {
                            connectors.Add(co);
                        }
                    }
                }

                // add that connector from pipe that is connected to fitting which goes out - check if for both connectors of a pipe
                foreach (Connector co in connectors)
                {
                    ConnectionStatus connectionStatus = ConnectionStatus.Empty;
                    Element fittingStart = null;
                    CheckConnector(co, ref connectionStatus, ref fittingStart, null);

                    if (connectionStatus == ConnectionStatus.ConnectedToFittingWithDistribution)
                    {
                        startFitting = fittingStart;
                        return co;
                    }
                    else
                    {
                        startPipeConnectionStatuses.Add(new Tuple<Connector, ConnectionStatus, Element>(co, connectionStatus, fittingStart));
                    }
                }

                // Both ends are indexed, which assumes two were collected. With fewer, the
                // resulting exception is caught below and null is returned.
                if ((startPipeConnectionStatuses[0].Item2 == ConnectionStatus.Empty && startPipeConnectionStatuses[1].Item2 == ConnectionStatus.Empty) ||
                    (startPipeConnectionStatuses[0].Item2 == ConnectionStatus.EndingFitting && startPipeConnectionStatuses[1].Item2 == ConnectionStatus.EndingFitting))
                {
                    MessageBoxUtilities.ShowMessage("messageRangePipeNotRecognized", MessageBoxIcon.Information);

                    return null;
                }
                else if (startPipeConnectionStatuses[1].Item2 == ConnectionStatus.Empty && startPipeConnectionStatuses[0].Item2 == ConnectionStatus.EndingFitting)
                {
                    startPipe = startPipeConnectionStatuses[1].Item1.Owner;
                    startFitting = startPipeConnectionStatuses[1].Item3;

                    // With no fitting on that end, the first unconnected end connector of the pipe
                    // is returned. If every end is connected, the recorded connector is used. The
                    // same rule repeats for each case below.
                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }

                    return startPipeConnectionStatuses[1].Item1;
                }
                else if (startPipeConnectionStatuses[0].Item2 == ConnectionStatus.Empty && startPipeConnectionStatuses[1].Item2 == ConnectionStatus.EndingFitting)
                {
                    startPipe = startPipeConnectionStatuses[0].Item1.Owner;
                    startFitting = startPipeConnectionStatuses[0].Item3;

                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }

                                }
                            }
                        }
                        catch
                        {}
                    }

                    return startPipeConnectionStatuses[0].Item1;
                }

                // Neither end decides directly, so each end is followed along connected range
                // pipes. The first walk that reaches a fitting with distribution wins at once.
                List<Tuple<ConnectionStatus, Connector, Element, Element>> endPipeConnectionStatuses = new List<Tuple<ConnectionStatus, Connector, Element, Element>>();
                int counter = 0;

                foreach (Tuple<Connector, ConnectionStatus, Element> connectorConnectionStatus in startPipeConnectionStatuses)
                {
                    ConnectionStatus connectionStatus = ConnectionStatus.Empty;

                    Element lastFitting = null;
                    Element lastPipe = null;
                    bool changed = false;

                    Connector lastConnector = null;
                    List<ElementId> visited = new List<ElementId>();
                    
                    // A fresh visited list per end keeps the two walks from blocking each other.
                    MoveToLastRangePipeInLeave(ref changed, true, visited, connectorConnectionStatus.Item1, ref connectionStatus, ref lastFitting, ref lastPipe, ref lastConnector);

                    if (changed && connectionStatus == ConnectionStatus.ConnectedToFittingWithDistribution)
                    {
                        startPipe = lastPipe;
                        startFitting = lastFitting;

                        return lastConnector;
                    }
                    else
                    {
                        // When the walk found no range pipe, the end's own pipe is used. An open
                        // end that produced no connector keeps its starting connector.
                        if (lastPipe == null)
                        {
                            lastPipe = connectorConnectionStatus.Item1.Owner;
                        }

                        if (connectionStatus == ConnectionStatus.Empty && lastConnector == null)
                        {
                            lastConnector = connectorConnectionStatus.Item1;
                        }
                    }

                    endPipeConnectionStatuses.Add(new Tuple<ConnectionStatus, Connector, Element, Element>(connectionStatus, lastConnector, lastPipe, lastFitting));

                    counter++;
                }

                // Pairs are tried in this order: open against closing fitting, open against
                // fitting with range, open against ending fitting. In each pair the open side
                // supplies the start pipe, fitting and connector.
                if (endPipeConnectionStatuses[0].Item1 == ConnectionStatus.Empty && endPipeConnectionStatuses[1].Item1 == ConnectionStatus.ConnectedToClosingFitting)
                {
                    startPipe = endPipeConnectionStatuses[0].Item3;
                    startFitting = endPipeConnectionStatuses[0].Item4;

                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }

                    return endPipeConnectionStatuses[0].Item2;
                }
                else if (endPipeConnectionStatuses[1].Item1 == ConnectionStatus.Empty && endPipeConnectionStatuses[0].Item1 == ConnectionStatus.ConnectedToClosingFitting)
                {
                    startPipe = endPipeConnectionStatuses[1].Item3;
                    startFitting = endPipeConnectionStatuses[1].Item4;

                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }
                                }
                            }
                        }
                        catch
                        {}
                    }

                    return endPipeConnectionStatuses[1].Item2;
                }

                if (endPipeConnectionStatuses[0].Item1 == ConnectionStatus.Empty && endPipeConnectionStatuses[1].Item1 == ConnectionStatus.ConnectedToFittingWithRange)
                {
                    startPipe = endPipeConnectionStatuses[0].Item3;
                    startFitting = endPipeConnectionStatuses[0].Item4;

                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }
                                }
                            }
                        }
                        catch
                        {}
                    }

                    return endPipeConnectionStatuses[0].Item2;
                }
                else if (endPipeConnectionStatuses[1].Item1 == ConnectionStatus.Empty && endPipeConnectionStatuses[0].Item1 == ConnectionStatus.ConnectedToFittingWithRange)
                {
                    startPipe = endPipeConnectionStatuses[1].Item3;
                    startFitting = endPipeConnectionStatuses[1].Item4;

                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }
                                }
                            }
                        }
                        catch
                        {}
                    }

                    return endPipeConnectionStatuses[1].Item2;
                }

                if (endPipeConnectionStatuses[0].Item1 == ConnectionStatus.Empty && endPipeConnectionStatuses[1].Item1 == ConnectionStatus.EndingFitting)
                {
                    startPipe = endPipeConnectionStatuses[0].Item3;
                    startFitting = endPipeConnectionStatuses[0].Item4;

                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }
                                }
                            }
                        }
                        catch
                        {}
                    }

                    return endPipeConnectionStatuses[0].Item2;
                }
                else if (endPipeConnectionStatuses[1].Item1 == ConnectionStatus.Empty && endPipeConnectionStatuses[0].Item1 == ConnectionStatus.EndingFitting)
                {
                    startPipe = endPipeConnectionStatuses[1].Item3;
                    startFitting = endPipeConnectionStatuses[1].Item4;

                    if (startFitting == null && startPipe != null)
                    {
                        try
                        {
                            MEPCurve line = (MEPCurve)startPipe;
                            ConnectorManager connectorManager = line.ConnectorManager;
                            Curve locCurve1 = (line.Location as LocationCurve).Curve;

                            foreach (Connector connector1 in connectorManager.Connectors)
                            {
                                if (connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 0)) < 0.0001 || connector1.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve1, 1)) < 0.0001)
                                {
                                    if (!connector1.IsConnected)
                                    {
                                        return connector1;
                                    }
                                }
                            }
                        }
                        catch
                        {}
                    }

                    return endPipeConnectionStatuses[1].Item2;
                }

                // Results that match on both ends (both open, both closing or both ending) cannot
                // pick a side. Any other unmatched combination falls through and returns null
                // without a message.
                if ((endPipeConnectionStatuses[0].Item1 == ConnectionStatus.Empty && endPipeConnectionStatuses[1].Item1 == ConnectionStatus.Empty) ||
                    (endPipeConnectionStatuses[0].Item1 == ConnectionStatus.ConnectedToClosingFitting && endPipeConnectionStatuses[1].Item1 == ConnectionStatus.ConnectedToClosingFitting) ||
                    (endPipeConnectionStatuses[0].Item1 == ConnectionStatus.EndingFitting && endPipeConnectionStatuses[1].Item1 == ConnectionStatus.EndingFitting)
                    ) 
                {
                    MessageBoxUtilities.ShowMessage("messageRangePipeNotRecognized", MessageBoxIcon.Information);

                    return null;
                }
            }
            catch
            {}

            return connector;
        }

        /// <summary>
        /// Depth-first walk from parentConnector through connected range pipes and pipe fittings
        /// until a fitting gives a deciding status. At that point it sets changed, which turns
        /// every later call into a no-op. first limits the first step to the connector at
        /// parentConnector's origin, so the walk leaves by that end only. visited is shared across
        /// the recursion to stop loops.
        /// </summary>
        private void MoveToLastRangePipeInLeave(ref bool changed, bool first, List<ElementId> visited, Connector parentConnector, ref ConnectionStatus connectionStatus, ref Element lastFitting, ref Element lastPipe, ref Connector lastConnector)
        {
            if (!changed)
            {
                if (visited.Contains(parentConnector.Owner.Id))
                {
                    return;
                }

                Curve locCurve = null;
                ConnectorManager cm = null;

                visited.Add(parentConnector.Owner.Id);

                if (parentConnector.Owner is MEPCurve)
                {
                    MEPCurve line = (MEPCurve)parentConnector.Owner;
                    cm = line.ConnectorManager;

                    if (line.Location != null && (line.Location as LocationCurve) != null)
                    {
                        locCurve = (line.Location as LocationCurve).Curve;
                    }
                }
                else if (parentConnector.Owner is FamilyInstance)
                {
                    cm = ((FamilyInstance)parentConnector.Owner).MEPModel.ConnectorManager;
                }

                if (cm != null)
                {
                    foreach (Connector connector in cm.Connectors)
                    {
                        if (first && connector.Origin.DistanceTo(parentConnector.Origin) > 0.0001)
                        {
                            continue;
                        }

                        // On a curve only end connectors (within 0.001) are followed, so taps
                        // along the pipe are ignored.
                        if (locCurve != null && connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 0)) > 0.001 && connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 1)) > 0.001)
                        {
                            continue;
                        }

                        try
                        {
                            foreach (Connector c in connector.AllRefs)
                            {
                                if (c.Owner == null || c.Owner is MEPCurve || c.Owner is FamilyInstance)
                                {
                                    if (c.Owner != null && visited.Contains(c.Owner.Id))
                                    {
                                        continue;
                                    }

                                    // A non-range pipe ends this path. A range pipe is recorded as
                                    // lastPipe before its own ends are explored.
                                    if (c.Owner != null && c.Owner.Id != parentConnector.Owner.Id)
                                    {
                                        if ((c.Owner is MEPCurve && !IsRangePipe(c.Owner)))
                                        {
                                            continue;
                                        }

                                        if (c.Owner is MEPCurve && IsRangePipe(c.Owner))
                                        {
                                            lastPipe = c.Owner;
                                        }

                                        // At a pipe fitting, CheckConnector runs on the current
                                        // element's connector. Distribution records the fitting
                                        // and this connector. Open or ending records the status,
                                        // the fitting if it is a family instance, the current pipe
                                        // if it is a curve, and the fitting's connector. Closing
                                        // records only the status. Any other status lets the walk
                                        // continue through the fitting.
                                        if (c.Owner.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                                        {
                                            ConnectionStatus ConnectionStatus = ConnectionStatus.Empty;

                                            Element fittingStart = null;
                                            CheckConnector(connector, ref ConnectionStatus, ref fittingStart, visited);

                                            if (ConnectionStatus == ConnectionStatus.ConnectedToFittingWithDistribution || ConnectionStatus == ConnectionStatus.Empty
                                                || ConnectionStatus == ConnectionStatus.ConnectedToClosingFitting
                                                || ConnectionStatus == ConnectionStatus.EndingFitting)
                                            {
                                                changed = true;

                                                if (ConnectionStatus == ConnectionStatus.ConnectedToFittingWithDistribution)
                                                {
                                                    connectionStatus = ConnectionStatus;
                                                    lastFitting = fittingStart;
                                                    lastConnector = connector;
                                                }
                                                else if (ConnectionStatus == ConnectionStatus.Empty || ConnectionStatus == ConnectionStatus.EndingFitting)
                                                {
                                                    connectionStatus = ConnectionStatus;

                                                    if (c.Owner != null && c.Owner is FamilyInstance)
                                                    {
                                                        lastFitting = c.Owner;
                                                    }

                                                    if (locCurve != null)
                                                    {
                                                        lastPipe = parentConnector.Owner;
                                                    }

                                                    lastConnector = c;
                                                }
                                                else if (ConnectionStatus == ConnectionStatus.ConnectedToClosingFitting)
                                                {
                                                    connectionStatus = ConnectionStatus;
                                                }

                                                return;
                                            }
                                        }

                                        // lastConnector tracks the connector just left through, so
                                        // a walk with no deciding status still reports where it
                                        // last stepped.
                                        lastConnector = connector;
                                        MoveToLastRangePipeInLeave(ref changed, false, visited, c, ref connectionStatus, ref lastFitting, ref lastPipe, ref lastConnector);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
        }

        

        /// <summary>
        /// Returns the connector nearest the point among those at an end of the curve (within
        /// 0.0001). A tie keeps the first found, and null is returned when no connector lies at an
        /// end. Example: ends at x=0 and x=10 with a point at x=3 give distances 3 and 7, so the
        /// x=0 end wins.
        /// </summary>
        private Connector GetNearestEndConnectorToPoint(XYZ startPoint, Curve locCurve, ConnectorSet connectorSet)
        {
            double distanceToClosestConnector = Double.MaxValue;
            Connector closestConnector = null;

            foreach (Connector connector in connectorSet)
            {
                if (connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 0)) < 0.0001 || connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 1)) < 0.0001)
                {
                    double distanceCon = connector.Origin.DistanceTo(startPoint);

                    if (distanceCon < distanceToClosestConnector)
                    {
                        distanceToClosestConnector = distanceCon;
                        closestConnector = connector;
                    }
                }
            }

            return closestConnector;
        }

        /// <summary>
        /// Classifies what c is connected to. No connection or no references gives Empty. Otherwise
        /// the first pipe fitting of another element decides: one connector gives
        /// ConnectedToClosingFitting, two defer to CheckFittingForConnection, and more defer to
        /// CheckIfGoesOnlyToRange. If c is null, connects only to non-fittings, or throws,
        /// connectionStatus keeps its incoming value, which both callers here set to Empty.
        /// </summary>
        private void CheckConnector(Connector c, ref ConnectionStatus connectionStatus, ref Element startFitting, List<ElementId> visited)
        {
            if (c != null)
            {
                try
                {
                    if (c.IsConnected && c.AllRefs != null && c.AllRefs.Size > 0)
                    {
                        foreach (Connector connector in c.AllRefs)
                        {                           
                            if (connector.Owner != null && connector.Owner.Id != c.Owner.Id && connector.Owner.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                            {
                                FamilyInstance fittingStart = connector.Owner as FamilyInstance;
                                ConnectorManager connectorManager = fittingStart.MEPModel.ConnectorManager;

                                if (connectorManager.Connectors != null && connectorManager.Connectors.Size == 1)
                                {
                                    connectionStatus = ConnectionStatus.ConnectedToClosingFitting;

                                    return;
                                }
                                else if (connectorManager.Connectors != null && connectorManager.Connectors.Size == 2)
                                {
                                    Element startFitting1 = null;
                                    CheckFittingForConnection(c, connectorManager.Connectors, ref connectionStatus, ref startFitting1, visited);

                                    // For a two-connector fitting, the fitting itself is reported
                                    // only with distribution; otherwise startFitting takes what
                                    // CheckFittingForConnection found.
                                    if (connectionStatus == ConnectionStatus.ConnectedToFittingWithDistribution)
                                    {
                                        startFitting = fittingStart;
                                    }
                                    else
                                    {
                                        startFitting = startFitting1;
                                    }

                                    return;
                                }
                                else if (connectorManager.Connectors != null && connectorManager.Connectors.Size > 2)
                                {
                                    CheckIfGoesOnlyToRange(c, connectorManager.Connectors, ref connectionStatus, visited);

                                   // A fitting with more than two connectors is reported as the
                                   // start fitting whatever status results.
                                   startFitting = fittingStart;

                                    return;
                                }
                            }
                        }
                    }
                    else if (!c.IsConnected || c.AllRefs == null || (c.AllRefs != null && c.AllRefs.Size == 0))
                    {
                        connectionStatus = ConnectionStatus.Empty;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
