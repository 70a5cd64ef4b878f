/*
 * Builds a SystemTreeElement tree for an MEP system, starting from a picked pipe or duct.
 * BuildLineTreeWithInvisiblePoints first chooses the connector to start from: by flow direction,
 * by the nearest tap, or by the picked point. For a bidirectional walk it records the start
 * curve's end connectors as OUT or IN in the shared elementConnectors map. It walks any taps
 * between the picked point and the start end first, then hands the rest of the walk to
 * BuildSystemTreeWithInvisiblePoints. BuildLine recursively links elements registered in
 * elementConnectors through matching IN and OUT connectors, matching positions by distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.MEP;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker;

public partial class SystemManager
{
	/// <summary>
	/// Recursively attaches to e every neighbour reached from e's IN connectors through a connector
	/// the neighbour has registered as OUT, and returns true once e itself qualifies. e qualifies
	/// only if it is not in visited, has an elementConnectors entry and has a system abbreviation.
	/// It is added to visited before its connector manager is checked, so an element without a
	/// manager is still marked and never retried. visited is shared by the whole recursion and
	/// stops cycles.
	/// </summary>
	private bool BuildLine(SystemTreeElement e, List<ElementId> visited)
	{
		if (visited.Contains(e.Id))
		{
			return false;
		}
		if (!elementConnectors.ContainsKey(e.Id.IntOrLong()))
		{
			return false;
		}
		if (ElementUtils.ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM)?.AsString() == null)
		{
			return false;
		}
		ConnectorManager connectorManager = null;
		visited.Add(e.Id);
		if (e.Element is MEPCurve)
		{
			connectorManager = (e.Element as MEPCurve).ConnectorManager;
		}
		if (e.Element is FamilyInstance)
		{
			connectorManager = (e.Element as FamilyInstance).MEPModel.ConnectorManager;
		}
		if (connectorManager == null)
		{
			return false;
		}
		// Pressure drop and velocity are copied only when the parameter exists, otherwise the
		// element keeps its current values. Velocity tries the pipe parameter before the duct one.
		Parameter parameter = ElementUtils.ParameterUtilsAc.GetParameter(e.Element, SystemGlobalParameters.PressureDrop_ParameterName);
		if (parameter != null)
		{
			e.PressureDrop = parameter.AsDouble();
		}
		parameter = ElementUtils.ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PIPE_VELOCITY_PARAM);
		if (parameter == null)
		{
			parameter = ElementUtils.ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_DUCT_VELOCITY_PARAM);
		}
		if (parameter != null)
		{
			e.Velocity = parameter.AsDouble();
		}
		foreach (Connector connector in connectorManager.Connectors)
		{
			// A descent starts only from a non-curve piping or HVAC connector whose origin is
			// registered as IN for this element. ContainsOrigin already excludes NONE, and the
			// last clause narrows the match to IN.
			if (connector.ConnectorType != ConnectorType.Curve && ContainsOrigin(connector, elementConnectors[connector.Owner.Id.IntOrLong()]) && (connector.Domain == Domain.DomainPiping || connector.Domain == Domain.DomainHvac) && GetConnectorsDirection(connector, elementConnectors[connector.Owner.Id.IntOrLong()]) == SystemTypeEnumeration.ConnectorFlowDirection.IN)
			{
				if (GetConnectorsDirection(connector, elementConnectors[connector.Owner.Id.IntOrLong()]) == SystemTypeEnumeration.ConnectorFlowDirection.IN)
				{
					e.ConnectorIn = connector;
				}
				else
				{
					e.ConnectorOut = connector;
				}
				// The connected connector's owner needs its own elementConnectors entry, and the
				// connector must sit at one of that owner's registered points and be marked OUT
				// there. The walk therefore only follows OUT-to-IN links between registered
				// elements.
				foreach (Connector allRef in connector.AllRefs)
				{
					if (allRef.ConnectorType == ConnectorType.Curve || !elementConnectors.ContainsKey(allRef.Owner.Id.IntOrLong()) || !ContainsOrigin(allRef, elementConnectors[allRef.Owner.Id.IntOrLong()]) || (allRef.Domain != Domain.DomainPiping && allRef.Domain != Domain.DomainHvac))
					{
						continue;
					}
					if (GetConnectorsDirection(allRef, elementConnectors[allRef.Owner.Id.IntOrLong()]) != SystemTypeEnumeration.ConnectorFlowDirection.OUT)
					{
						continue;
					}
					SystemTreeElement systemTreeElement = new SystemTreeElement(allRef.Owner);
					if (GetConnectorsDirection(allRef, elementConnectors[allRef.Owner.Id.IntOrLong()]) == SystemTypeEnumeration.ConnectorFlowDirection.OUT)
					{
						systemTreeElement.ConnectorOut = allRef;
					}
					else
					{
						systemTreeElement.ConnectorIn = allRef;
					}
					if (systemTreeElement.ConnectorOut != null)
					{
						// A neighbour becomes a child only if its own BuildLine passes the same
						// checks, including not being visited yet.
						if (BuildLine(systemTreeElement, visited))
						{
							e.AddChild(systemTreeElement);
						}
					}
					else if (systemTreeElement.ConnectorIn != null && BuildLine(systemTreeElement, visited))
					{
						e.AddChild(systemTreeElement);
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// True when c's origin is within 0.0001 of a point registered for its element with any
	/// direction other than NONE.
	/// </summary>
	private bool ContainsOrigin(Connector c, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection> cElementConnectors)
	{
		if (GetConnectorsDirection(c, cElementConnectors) == SystemTypeEnumeration.ConnectorFlowDirection.NONE)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the direction of the first registered point within 0.0001 of c's origin, or NONE if
	/// no point is that close. A distance test lets points that differ only by rounding still
	/// match, which an exact key lookup would not.
	/// </summary>
	private SystemTypeEnumeration.ConnectorFlowDirection GetConnectorsDirection(Connector c, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection> cElementConnectors)
	{
		foreach (KeyValuePair<XYZ, SystemTypeEnumeration.ConnectorFlowDirection> cElementConnector in cElementConnectors)
		{
			if (cElementConnector.Key.DistanceTo(c.Origin) < 0.0001)
			{
				return cElementConnector.Value;
			}
		}
		return SystemTypeEnumeration.ConnectorFlowDirection.NONE;
	}

	/// <summary>
	/// Returns the root element for eSystem, or null when eSystem has no location curve or no
	/// connector manager. eSystem is cast straight to MEPCurve. In a directional walk, the system
	/// abbreviation is searched for the supply and return markers, and the resulting flag is passed
	/// to the tree builders.
	/// </summary>
	public SystemTreeElement BuildLineTreeWithInvisiblePoints(Element eSystem, Reference r, XYZ startPointP = null, TreeWalkDirection.Direction direction = TreeWalkDirection.Direction.Bidirectional)
	{
		SystemTreeElement systemTreeElement = null;
		List<ElementId> visited = new List<ElementId>();
		List<SystemTreeElement> treeElements = new List<SystemTreeElement>();
		SetSystemTypeEnumeration(eSystem);
		bool isSupplyOrReturn = false;
		TreeWalkDirection treeWalkDirection = null;
		if (direction != TreeWalkDirection.Direction.Bidirectional)
		{
			treeWalkDirection = new TreeWalkDirection(direction);
			Parameter parameter = ElementUtils.ParameterUtilsAc.GetParameter(eSystem, BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM);
			if (parameter != null && parameter.AsString() != null && (parameter.AsString().IndexOf(SystemGlobalParameters.returnDirection) >= 0 || parameter.AsString().IndexOf(SystemGlobalParameters.supplyDirection) >= 0))
			{
				isSupplyOrReturn = true;
			}
		}
		MEPCurve mepCurve = (MEPCurve)eSystem;
		Curve locationCurve = null;
		ConnectorManager connectorManager = mepCurve.ConnectorManager;
		if (mepCurve.Location != null && mepCurve.Location is LocationCurve)
		{
			locationCurve = (mepCurve.Location as LocationCurve).Curve;
		}
		if (locationCurve != null && connectorManager != null)
		{
			Connector connectorToGoFrom = null;
			SystemTreeElement branchTree = null;
			SystemTreeElement continuationElement = null;
			systemTreeElement = new SystemTreeElement(eSystem);
			XYZ pickedPoint = null;
			// The reference's global point is used when r is set, otherwise startPointP. The point
			// is then projected onto the location curve taken as a Line.
			pickedPoint = ((r != null) ? r.GlobalPoint : startPointP);
			XYZ pointProjectedPerpendicular = ProjectionUtils.GetPointProjectedPerpendicular(locationCurve as Line, pickedPoint);
			// Start connector: in a directional walk, the end whose flow direction matches the
			// walk. On a curve with more than two connectors (taps), the end chosen from the point
			// and the nearest tap. Otherwise, the connector nearest the picked point.
			if (treeWalkDirection != null)
			{
				GetConnectorToGoFromForDirectionalMepCurve(treeWalkDirection, connectorManager, ref connectorToGoFrom, locationCurve);
			}
			else if (connectorManager.Connectors.Size > 2)
			{
				GetEndConnectorToGoFromByPointAndNearestTapConnector(locationCurve, connectorManager, ref connectorToGoFrom, pointProjectedPerpendicular, _uiApp.ActiveUIDocument.Document);
			}
			else
			{
				connectorToGoFrom = GetNearestConnectorToReferenceGlobalPoint(eSystem, pickedPoint, connectorToGoFrom, _uiApp.ActiveUIDocument);
			}
			// The start curve registers its start connector as OUT and every other end connector
			// more than 0.001 away as IN, so the direction lookups treat it like any other
			// element. Dictionary.Add throws if the curve already has an entry.
			if (direction == TreeWalkDirection.Direction.Bidirectional)
			{
				elementConnectors.Add(eSystem.Id.IntOrLong(), new Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>());
				elementConnectors[eSystem.Id.IntOrLong()].Add(connectorToGoFrom.Origin, SystemTypeEnumeration.ConnectorFlowDirection.OUT);
				foreach (Connector connector in connectorManager.Connectors)
				{
					if (connector.Origin.DistanceTo(connectorToGoFrom.Origin) > 0.001 && (connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locationCurve, 0)) < 0.0001 || connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locationCurve, 1)) < 0.0001) && elementConnectors.ContainsKey(eSystem.Id.IntOrLong()) && !elementConnectors[eSystem.Id.IntOrLong()].ContainsKey(connector.Origin))
					{
						elementConnectors[eSystem.Id.IntOrLong()].Add(connector.Origin, SystemTypeEnumeration.ConnectorFlowDirection.IN);
					}
				}
			}
			bool isInnerWalk = false;
			bool isLinked = false;
			// Taps are walked first only when the projected point is more than 0.04 from the start
			// connector. Example: on a 10-long pipe starting at one end, a pick at 4 is 4 away, so
			// taps on that stretch are grouped along the direction toward the start end.
			if (connectorManager.Connectors.Size > 2 && pointProjectedPerpendicular.DistanceTo(connectorToGoFrom.Origin) > 0.04)
			{
				SystemTreeElement lastBranchLeaf = null;
				Line l = LineUtils.NewLineBound(pointProjectedPerpendicular, connectorToGoFrom.Origin);
				Dictionary<XYZ, Connector> connectorDictToCreatePath = new Dictionary<XYZ, Connector>();
				Dictionary<int, List<XYZ>> connectorsWhichLieOnLineWithDirection = CollectAndGroupConnectorDictionaryWhichLieOnLineWithDirection(pointProjectedPerpendicular, connectorManager, l, locationCurve, (connectorToGoFrom.Origin - pointProjectedPerpendicular).Normalize(), ref connectorDictToCreatePath, treeWalkDirection);
				if (connectorsWhichLieOnLineWithDirection != null && connectorsWhichLieOnLineWithDirection.Count > 0)
				{
					// firstPipeWithTapsId is shared state that the branch build reads; it is reset
					// to null afterwards.
					firstPipeWithTapsId = systemTreeElement.Element.Id;
					lastBranchLeaf = null;
					branchTree = BuildTreeWithInvisible(isInnerWalk, ref isLinked, connectorsWhichLieOnLineWithDirection, connectorManager, ref systemTreeElement, visited, treeElements, connectorDictToCreatePath.Keys.ToList(), ref lastBranchLeaf, isSupplyOrReturn, treeWalkDirection);
					if (branchTree != null)
					{
						systemTreeElement.AddChild(branchTree);
						// A second element for the same curve carries the main walk. It hangs
						// under the last branch leaf when one was returned, otherwise under the
						// branch root, so the tap branch sits between the root and the rest of the
						// line.
						continuationElement = new SystemTreeElement(systemTreeElement.Element);
						if (lastBranchLeaf == null)
						{
							branchTree.AddChild(continuationElement);
						}
						else
						{
							lastBranchLeaf.AddChild(continuationElement);
						}
					}
					firstPipeWithTapsId = null;
				}
			}
			// The main walk always begins at connectorToGoFrom. It starts from the continuation
			// element when a tap branch was built, otherwise from the root.
			if (continuationElement != null)
			{
				SystemTreeElement chosenLeafSystemTreeElementtoLinkTheTree = null;
				BuildSystemTreeWithInvisiblePoints(isInnerWalk, ref isLinked, connectorToGoFrom, continuationElement, visited, treeElements, true, ref chosenLeafSystemTreeElementtoLinkTheTree, isSupplyOrReturn, treeWalkDirection);
			}
			else
			{
				SystemTreeElement chosenLeafSystemTreeElementtoLinkTheTree2 = null;
				BuildSystemTreeWithInvisiblePoints(isInnerWalk, ref isLinked, connectorToGoFrom, systemTreeElement, visited, treeElements, true, ref chosenLeafSystemTreeElementtoLinkTheTree2, isSupplyOrReturn, treeWalkDirection);
			}
		}
		return systemTreeElement;
	}

	/// <summary>
	/// Sets connectorToGoFrom to the first non-curve piping or HVAC connector at either end of the
	/// curve (within 0.0001) whose Direction equals the walk's flow-out direction. If none matches,
	/// the ref keeps its incoming value.
	/// </summary>
	private void GetConnectorToGoFromForDirectionalMepCurve(TreeWalkDirection d, ConnectorManager cm, ref Connector connectorToGoFrom, Curve locCurve)
	{
		foreach (Connector connector in cm.Connectors)
		{
			if (connector.ConnectorType != ConnectorType.Curve && (connector.Domain == Domain.DomainPiping || connector.Domain == Domain.DomainHvac) && connector.Direction == d.GetFlowOut() && (connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 0)) < 0.0001 || connector.Origin.DistanceTo(CurveUtils.GetEndPoint(locCurve, 1)) < 0.0001))
			{
				connectorToGoFrom = connector;
				break;
			}
		}
	}
}
