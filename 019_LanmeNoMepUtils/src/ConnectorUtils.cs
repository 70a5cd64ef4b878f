/*
 * Static helpers for Revit MEP connectors. They collect the connectors of MEP curves and MEP
 * family instances, find connectors at or near a point, follow connections through AllRefs,
 * connect and disconnect elements, and compare connector shapes and sizes.
 * GetConnectors(ConnectorSet) turns sets into lists and GetConnectors(Element) picks the right
 * connector manager; most other methods build on these two or on the document-wide point search
 * GetConnectorsAtPoint(Document, XYZ). Nearly every method catches all exceptions and returns
 * null, an empty or partial list, false or a default, so callers must check results instead of
 * expecting exceptions. Connect and disconnect calls change the model.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.MepUtils
{
    using LanmeNo.ElementUtils;
    using LanmeNo.Geometry;
    using LanmeNo.Utilities;
    using LanmeNo.Utilities.Extensions;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;


    public static partial class ConnectorUtils
    {
        #region --------------------------- Static Methods --------------------------------
        /// <summary>
        /// Returns the connectors lying at this connector's origin that belong to other elements.
        /// It runs the document-level point search and drops every hit whose owner has the same
        /// UniqueId, which removes the connector itself and any other connector of its own element
        /// at that point. The search uses the same 0.01 preselection cube and 0.001 distance test
        /// as GetConnectorsAtPoint(Document, XYZ). Any exception, including a null search result
        /// reaching the foreach, returns null rather than an empty list.
        /// </summary>
        public static List<Connector> GetConnectorsAtOriginPoint(Connector connector)
        {
            try
            {
                List<Connector> outConnectors = new List<Connector>();
                var conns = GetConnectorsAtPoint(connector.Owner.Document, connector.Origin);
                foreach (var conn in conns)
                {
                    if (conn.Owner.UniqueId != connector.Owner.UniqueId)
                        outConnectors.Add(conn);
                }
                return outConnectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Extension that reads Origin inside a try, so a connector whose Origin getter throws
        /// gives null. GetConnectors(List&lt;Element&gt;, FlowDirectionType, bool) relies on this
        /// null to skip connectors that have no readable position.
        /// </summary>
        public static XYZ GetConnectorOrigin(this Connector connector)
        {
            try
            {
                return connector.Origin;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Central dispatcher used by most of this class. An MEPCurve is tried first, then a
        /// FamilyInstance through its MEPModel. Any other element type, or a null element, gives
        /// null without throwing, because the as-casts and the null-conditional chain absorb it. An
        /// element whose connector set is empty also gives null, because
        /// GetConnectors(ConnectorSet) returns null for size 0. Callers therefore get null, never
        /// an empty list, for elements without connectors.
        /// </summary>
        public static List<Connector> GetConnectors(Element element)
        {
            try
            {
                // For MEPCurve
                var mepCurve = element as MEPCurve;
                if (mepCurve != null)
                {
                    return GetConnectors(mepCurve.ConnectorManager.Connectors);
                }

                // For FamilyInstance
                var familyInstance = element as FamilyInstance;
                // The null-conditional chain lets a family instance with no MEP model, or with no
                // connector manager, fall through to the null result instead of raising.
                if (familyInstance?.MEPModel?.ConnectorManager?.Connectors != null)
                {
                    return GetConnectors(familyInstance.MEPModel.ConnectorManager.Connectors);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Extension with the same result as GetConnectors(Element) for a family instance: its
        /// non-null MEP connectors as a new list. It returns null when the instance is null, has no
        /// MEP model or manager, or has an empty connector set. Exceptions while reading the set
        /// are swallowed and also give null.
        /// </summary>
        public static List<Connector> GetElementsMepConnectors(this FamilyInstance element)
        {
            if (element != null)
            {
                try
                {
                    var familyInst = element;

                    if (familyInst != null && 
                        familyInst.MEPModel != null && 
                        familyInst.MEPModel.ConnectorManager != null && 
                        familyInst.MEPModel.ConnectorManager.Connectors != null && 
                        familyInst.MEPModel.ConnectorManager.Connectors.Size > 0)
                    {
                        var cm = familyInst.MEPModel.ConnectorManager;

                        List<Connector> connectors = new List<Connector>();
                        foreach (Connector conn in cm.Connectors)
                        {
                            if (conn != null)
                            {
                                connectors.Add(conn);
                            }
                        }

                        return connectors;
                    }
                }
                catch
                {
                }
            }

            return null;
        }

        /// <summary>
        /// MEPCurve counterpart of GetElementsMepConnectors. It returns the curve's non-null
        /// connectors, or null when the curve, its manager or its set is missing or empty, or when
        /// enumeration throws.
        /// </summary>
        public static List<Connector> GetMEPCurveConnectors(MEPCurve element)
        {
            try
            {
                if (element != null && 
                    element.ConnectorManager != null && 
                    element.ConnectorManager.Connectors != null && 
                    element.ConnectorManager.Connectors.Size > 0)
                {
                    var cm = element.ConnectorManager;

                    List<Connector> connectors = new List<Connector>();
                    foreach (Connector conn in cm.Connectors)
                    {
                        if (conn != null)
                        {
                            connectors.Add(conn);
                        }
                    }

                    return connectors;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        #region Processing Connector Types

        /// <summary>
        /// Basic conversion from a Revit ConnectorSet to a List. A null or empty set returns null
        /// rather than an empty list, and null entries are skipped. Every overload built on this
        /// one inherits the null-for-empty rule.
        /// </summary>
        public static List<Connector> GetConnectors(ConnectorSet connectorSet)
        {
            if (connectorSet != null && connectorSet.Size > 0)
            {
                try
                {
                    List<Connector> connectors = new List<Connector>();
                    foreach (Connector conn in connectorSet)
                    {
                        if (conn != null)
                        {
                            connectors.Add(conn);
                        }
                    }

                    return connectors;
                }
                catch (Exception)
                {
                }
            }

            return null;
        }

        /// <summary>
        /// Groups a family instance's connectors by whether their BasisZ axes are collinear, using
        /// VectorUtils.IsCollinearVectors with a tolerance of 1/1000. The first connector seeds the
        /// first group. Each later connector joins the first group that already holds a member
        /// collinear with it, or otherwise starts a new group. For three connectors where only the
        /// first two are judged collinear, the result is [[c0, c1], [c2]]. It returns null when the
        /// instance has no connectors or when anything throws.
        /// </summary>
        public static List<List<Connector>> GetConnectorsCollinear(FamilyInstance familyInstance)
        {
            try
            {
                List<List<Connector>> outListConnector = new List<List<Connector>>();
                var connectors = GetConnectors(familyInstance);

                if (connectors == null || connectors.Count == 0)
                    return null;

                List<Connector> connectors1 = new List<Connector>();
                connectors1.Add(connectors[0]);
                outListConnector.Add(connectors1);

                // Check which connectors are collinear
                for (int i = 1; i < connectors.Count; i++)
                {
                    // goStop marks that the current connector has been placed, so both nested
                    // loops stop and the connector is not added to a second group.
                    bool goStop = false;
                    Connector connector = connectors[i];
                    for (int j = 0; j < outListConnector.Count; j++)
                    {
                        List<Connector> outList = outListConnector[j];
                        foreach (Connector o in outList)
                        {
                            if (VectorUtils.IsCollinearVectors(o.CoordinateSystem.BasisZ,
                                connector.CoordinateSystem.BasisZ,
                                1.0 / 1000))
                            {
                                // The break that follows this Add is required. outList is being
                                // enumerated by the enclosing foreach, so letting that loop
                                // continue after the list has changed would throw.
                                outList.Add(connector);
                                goStop = true;
                            }

                            if (goStop)
                                break;
                        }

                        if (goStop)
                            break;
                    }

                    // No existing group matched, so the connector starts its own group and later
                    // connectors can join it.
                    if (!goStop)
                    {
                        var newList = new List<Connector>();
                        newList.Add(connector);
                        outListConnector.Add(newList);
                    }
                }

                return outListConnector;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Collects the neighbours of every connector of the element through
        /// GetConnectedElements(Connector, BuiltInCategory?), passing the optional category along.
        /// Results are not deduplicated, so a neighbour touching two connectors appears twice. Null
        /// entries are dropped. An exception, including the one raised when GetConnectors returns
        /// null, makes the whole call return null.
        /// </summary>
        public static List<Element> GetConnectedElements(Element element,
                                                         BuiltInCategory? checkCategory = null)
        {
            try
            {
                List<Element> elements = new List<Element>();

                var connectors = GetConnectors(element);
                foreach (var connector in connectors)
                {
                    var elementsItem = GetConnectedElements(connector, checkCategory);
                    if (elementsItem != null && elementsItem.Count > 0)
                    {
                        foreach (var elementItem in elementsItem)
                        {
                            if (elementItem != null)
                                elements.Add(elementItem);
                        }
                    }
                }

                return elements;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the owners of the connectors referenced by conn that are not conn's own element,
        /// compared by UniqueId. When a category is given and the connector has no references at
        /// all, it also queries a 0.001 cube around the origin for non-type elements of that
        /// category. A single hit is added, so an unconnected item sitting at the open end is still
        /// reported. The AllRefs loop then runs as usual and adds nothing for an empty set.
        /// </summary>
        public static List<Element> GetConnectedElements(Connector conn,
                                                         BuiltInCategory? checkCategory = null)
        {
            try
            {
                List<Element> elements = new List<Element>();
                var el = conn.Owner;

                if (checkCategory != null &&
                    conn.AllRefs.Size == 0)
                {
                    // Isolated Family found, check size
                    var fil = FilteredElementCollectorUtils.GetFilteredElementCollectorByPointCubic(el.Document, conn.Origin, 0.001);
                    // The cast from the nullable category is valid because it was checked for null
                    // above. Requiring exactly one hit means zero hits, or several ambiguous ones,
                    // add nothing.
                    var cc = fil.OfCategory((BuiltInCategory)checkCategory).WhereElementIsNotElementType().ToList();

                    if (cc.Count == 1)
                    {
                        elements.Add(cc[0]);

                    }
                }

                foreach (Connector cs in conn.AllRefs)
                {
                    var ele = cs.Owner;

                    if (el.UniqueId != ele.UniqueId)
                        elements.Add(ele);
                }

                return elements;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Orders a two-connector fitting's connectors under keys 0 and 1 using the fitting's
        /// location point. It needs at least two entries in fittingConnectors, because indexing
        /// throws otherwise and null is returned. The unit vector from connector 0's origin toward
        /// the location point is compared with connector 0's BasisZ. If they match, connector 0
        /// gets key 0; otherwise the order is swapped. Example: with the point at (0,0,0) and c0 at
        /// (-1,0,0) with BasisZ (1,0,0), vect1 is (1,0,0), which matches, so the result is {0: c0,
        /// 1: c1}. It returns null when the location is not a point or both connectors sit on it.
        /// </summary>
        public static Dictionary<int, Connector> GetInOutConnector(this FamilyInstance fittingInstance,
                                                                   List<Connector> fittingConnectors)
        {
            Dictionary<int, Connector> connectors = new Dictionary<int, Connector>();

            try
            {
                if (fittingInstance.Location is LocationPoint)
                {
                    var point = (fittingInstance.Location as LocationPoint).Point;
                    double dist1 = fittingConnectors[0].Origin.DistanceTo(point);
                    double dist2 = fittingConnectors[1].Origin.DistanceTo(point);
                    XYZ vect1 = null;
                    XYZ vect2 = null;
                    // Distances of 0.0001 or less are not normalized, because a near-zero vector
                    // has no usable direction. Such a connector then leaves its vector null and
                    // the other branch decides.
                    if (dist1 > 0.0001)
                        vect1 = (point - fittingConnectors[0].Origin).Normalize();
                    if (dist2 > 0.0001)
                        vect2 = (point - fittingConnectors[1].Origin).Normalize();
                    if (vect1 != null)
                    {
                        if (vect1.IsAlmostEqualTo(fittingConnectors[0].CoordinateSystem.BasisZ))
                        {
                            connectors.Add(0, fittingConnectors[0]);
                            connectors.Add(1, fittingConnectors[1]);
                        }
                        else
                        {
                            connectors.Add(0, fittingConnectors[1]);
                            connectors.Add(1, fittingConnectors[0]);
                        }

                        return connectors;
                    }
                    else if (vect2 != null)
                    {
                        if (vect2.IsAlmostEqualTo(fittingConnectors[1].CoordinateSystem.BasisZ))
                        {
                            connectors.Add(0, fittingConnectors[1]);
                            connectors.Add(1, fittingConnectors[0]);
                        }
                        else
                        {
                            connectors.Add(0, fittingConnectors[0]);
                            connectors.Add(1, fittingConnectors[1]);
                        }

                        return connectors;
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Connects c to the first fitting connector whose origin is within 0.005 of the given
        /// origin. The distance is measured from that origin, not from c.Origin. Only the first
        /// match is used, and no match leaves the model unchanged. This method has no try, so an
        /// exception from ConnectTo reaches the caller, unlike most methods in this class.
        /// </summary>
        public static void ConnectConnectorToNearestFittingConnector(Connector c, 
                                                                     XYZ origin, 
                                                                     List<Connector> fittingConnectors)
        {
            if (fittingConnectors != null &&
                fittingConnectors.Count > 0)
            {
                Connector insideConn = null;
                foreach (var conn in fittingConnectors)
                {
                    if (conn != null &&
                        conn.Origin.DistanceTo(origin) <= 0.005)
                    {
                        insideConn = conn;
                        break;
                    }
                }

                if (insideConn != null)
                {
                    insideConn.ConnectTo(c);
                }
            }
        }

        /// <summary>
        /// Returns the connector's Radius, or 0 when reading it throws. Callers cannot tell a
        /// failed read from a genuine zero.
        /// </summary>
        public static double GetRadius(Connector connector)
        {
            try
            {
                return connector.Radius;
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Returns the origin only for a family instance with exactly one connector, such as a
        /// single-connector terminal. Instances with zero or several connectors, or with no MEP
        /// model, give null.
        /// </summary>
        public static XYZ GetConnectorOrigin(FamilyInstance familyInstance)
        {
            try
            {
                if (familyInstance != null &&
                    familyInstance.MEPModel != null &&
                    familyInstance.MEPModel.ConnectorManager != null &&
                    familyInstance.MEPModel.ConnectorManager.Connectors != null &&
                    familyInstance.MEPModel.ConnectorManager.Connectors.Size == 1)
                {
                    foreach (Connector conn in familyInstance.MEPModel.ConnectorManager.Connectors)
                    {
                        if (conn != null)
                        {
                            return conn.Origin;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Same single-connector rule as GetConnectorOrigin(FamilyInstance), but it returns the
        /// connector's full coordinate system, whose BasisZ is the connector axis.
        /// </summary>
        public static Transform GetConnectorCoordinateSystem(FamilyInstance familyInstance)
        {
            try
            {
                if (familyInstance != null &&
                    familyInstance.MEPModel != null &&
                    familyInstance.MEPModel.ConnectorManager != null &&
                    familyInstance.MEPModel.ConnectorManager.Connectors != null &&
                    familyInstance.MEPModel.ConnectorManager.Connectors.Size == 1)
                {
                    foreach (Connector conn in familyInstance.MEPModel.ConnectorManager.Connectors)
                    {
                        if (conn != null)
                        {
                            return conn.CoordinateSystem;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Collects the connectors of the given MEP curves whose origins are within 0.001 of the
        /// point. There is no per-curve try, so one curve with a null manager or set throws and the
        /// whole call returns null, discarding the matches already found.
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(List<MEPCurve> mepCurves, XYZ point)
        {
            try
            {
                List<Connector> outConnectors = new List<Connector>();
                foreach (var duct in mepCurves)
                {
                    var connectors = GetConnectors(duct.ConnectorManager.Connectors);
                    if (connectors != null && connectors.Count > 0)
                    {
                        foreach (var conn in connectors)
                        {
                            if (conn != null &&
                                conn.Origin.DistanceTo(point) < 0.001)
                            {
                                outConnectors.Add(conn);
                            }
                        }
                    }
                }

                return outConnectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Document-wide search. GetFilteredElementCollectorByPointCubic with size 0.01 preselects
        /// non-type elements around the point, and the list overload then keeps only connectors
        /// within 0.001 of it. The collector only narrows the candidates; the distance test
        /// decides. The connect and disconnect helpers below rely on its count of results to
        /// recognize a joint of exactly two connectors.
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(this Document _document,
                                                                  XYZ point)
        {
            try
            {
                var eles = FilteredElementCollectorUtils.GetFilteredElementCollectorByPointCubic(_document, point, 0.01).WhereElementIsNotElementType().ToList();
                return GetConnectorsAtPoint(eles, point);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Filters the connectors of MEP curves and MEP family instances by a 0.001 distance to the
        /// point; other element kinds are ignored. The per-element try skips an element that throws
        /// while the search goes on with the rest. Several connectors of one element can be
        /// returned if they share the point.
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(List<Element> elements, XYZ point)
        {
            try
            {
                List<Connector> outConnectors = new List<Connector>();

                foreach (var ele in elements)
                {
                    try
                    {
                        var m = ele as MEPCurve;
                        if (m != null &&
                            m.ConnectorManager != null &&
                            m.ConnectorManager.Connectors != null)
                        {
                            var connectors = GetConnectors(m.ConnectorManager.Connectors);
                            if (connectors != null && connectors.Count > 0)
                            {
                                foreach (var conn in connectors)
                                {
                                    if (conn != null &&
                                        conn.Origin.DistanceTo(point) < 0.001)
                                    {
                                        outConnectors.Add(conn);
                                    }
                                }
                            }
                        }
                        else
                        {
                            var f = ele as FamilyInstance;
                            if (f != null &&
                                f.MEPModel != null &&
                                f.MEPModel.ConnectorManager != null &&
                                f.MEPModel.ConnectorManager.Connectors != null)
                            {
                                var connectors = GetConnectors(f.MEPModel.ConnectorManager.Connectors);
                                if (connectors != null && connectors.Count > 0)
                                {
                                    foreach (var conn in connectors)
                                    {
                                        if (conn != null &&
                                            conn.Origin.DistanceTo(point) < 0.001)
                                        {
                                            outConnectors.Add(conn);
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

                return outConnectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Single-curve version of the 0.001 point filter. It returns an empty list when no
        /// connector is near, and null only when reading the curve throws, for example on a null
        /// curve.
        /// </summary>
        public static List<Connector> GetConnectorsAtPoint(MEPCurve mepCurve, XYZ point)
        {
            try
            {
                List<Connector> outConnectors = new List<Connector>();
                var connectors = GetConnectors(mepCurve.ConnectorManager.Connectors);
                if (connectors != null && connectors.Count > 0)
                {
                    foreach (var conn in connectors)
                    {
                        if (conn != null &&
                            conn.Origin.DistanceTo(point) < 0.001)
                        {
                            outConnectors.Add(conn);
                        }
                    }
                }

                return outConnectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the element's connector only when it has exactly one. Elements with none, or
        /// with two or more, give null.
        /// </summary>
        public static Connector GetConnectorSingle(Element element)
        {
            try
            {
                var connectors = GetConnectors(element);
                if (connectors != null &&
                    connectors.Count == 1)
                {
                    return connectors[0];
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the BasisZ axis of a single-connector family instance's connector coordinate
        /// system, or null under the same conditions as GetConnectorCoordinateSystem.
        /// </summary>
        public static XYZ GetConnectorCoordinateSystemBasisZ(FamilyInstance familyInstance)
        {
            try
            {
                var transform = GetConnectorCoordinateSystem(familyInstance);
                if (transform != null)
                {
                    return transform.BasisZ;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Keeps only the family instances among the connector's neighbours. The one-argument call
        /// binds to the overload with the optional category, so no category search is made.
        /// </summary>
        public static List<FamilyInstance> GetConnectedFamilyInstances(Connector conn)
        {
            try
            {
                List<FamilyInstance> familyInstances = new List<FamilyInstance>();
                var connectedeles = GetConnectedElements(conn);
                foreach (var cele in connectedeles)
                {
                    var fi = cele as FamilyInstance;
                    if (fi != null)
                    {
                        familyInstances.Add(fi);
                    }
                }
                return familyInstances;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Variant of the neighbour lookup that also drops owners whose UniqueId is in excludeUIDs.
        /// A null set excludes nothing.
        /// </summary>
        public static List<Element> GetConnectedElements(Connector conn,
                                                         HashSet<string> excludeUIDs)
        {
            try
            {
                List<Element> elements = new List<Element>();
                var el = conn.Owner;

                foreach (Connector cs in conn.AllRefs)
                {
                    var ele = cs.Owner;

                    if (el.UniqueId != ele.UniqueId)
                    {
                        if (excludeUIDs == null ||
                            excludeUIDs != null &&
                            !excludeUIDs.Contains(ele.UniqueId))
                            elements.Add(ele);
                    }
                }

                return elements;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Finds the first connector in AllRefs that belongs to a different element. It writes that
        /// connector to the ref parameter and returns its owner. When there is none, it returns
        /// null and leaves the ref parameter unchanged, so callers should test the return value
        /// rather than the ref.
        /// </summary>
        public static Element GetConnectedElement(Connector conn, 
                                                  ref Connector connectedElementConnector)
        {
            try
            {
                if (conn.AllRefs != null)
                {
                    var el = conn.Owner;

                    foreach (Connector cs in conn.AllRefs)
                    {
                        var ele = cs.Owner;

                        if (el.UniqueId != ele.UniqueId)
                        {                               
                            connectedElementConnector = cs;                           
                            return ele;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// A call with only an element binds to this overload rather than the one with an optional
        /// category, because C# prefers a candidate that needs no default arguments. It passes the
        /// element's own UniqueId as the exclusion set for every connector. It always returns a
        /// list, never null, and the list may be partial if an exception stops it. Neighbours
        /// reached through several connectors are listed more than once.
        /// </summary>
        public static List<Element> GetConnectedElements(Element element)
        {
            List<Element> elements = new List<Element>();
            try
            {
                var connectors = GetConnectors(element);
                if (CollectionUtils.IsNullOrEmptyIList(connectors))
                    return elements;

                foreach (var connector in connectors)
                {
                    var els = GetConnectedElements(connector, new HashSet<string> { element.UniqueId });
                    if (!CollectionUtils.IsNullOrEmptyIList(els))
                    {
                        elements.AddRange(els);
                    }
                }
            }
            catch (Exception)
            {
            }

            return elements;
        }

        /// <summary>
        /// Connects the two connectors found at the point only when there are exactly two. Zero,
        /// one or three or more leave the model unchanged, and so does any failure, which is
        /// swallowed.
        /// </summary>
        public static void ConnectAtPoint(Document _document, XYZ point)
        {
            try
            {
                var connectors = GetConnectorsAtPoint(_document, point);
                if (connectors.Count == 2)
                {
                    connectors[0].ConnectTo(connectors[1]);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gathers connectors with the given flow direction from the elements that
        /// LevelUtils.GetLevel resolves to a level; elements without a level are skipped. A
        /// connector also needs a readable origin. With onlyHorizontalConnectors, a connector whose
        /// axis has a Z component above 0.0001 in magnitude is skipped: BasisZ (0.6, 0, 0.8) is
        /// dropped, while (1, 0, 0) is kept. The result is never null; it is empty or partial when
        /// nothing matches or something throws.
        /// </summary>
        public static List<Connector> GetConnectors(List<Element> elements,
                                                    FlowDirectionType direction,
                                                    bool onlyHorizontalConnectors)
        {
            List<Connector> outConnectors = new List<Connector>();
            if (elements != null && elements.Count > 0)
            {
                try
                {
                    foreach (var ele in elements)
                    {
                        if (ele != null && LevelUtils.GetLevel(ele) != null)
                        {
                            var connectors = GetConnectors(ele);
                            if (connectors != null && connectors.Count > 0)
                            {
                                foreach (var conn in connectors)
                                {
                                    if (conn != null &&
                                        conn.Direction == direction &&
                                        GetConnectorOrigin(conn) != null)
                                    {
                                        // The per-connector try makes a connector whose
                                        // CoordinateSystem read fails be skipped, while the
                                        // remaining connectors are still checked.
                                        try
                                        {
                                            // Procedura care la ConduitFitting da eroare
                                            var cs = conn.CoordinateSystem;
                                            var axis = cs.BasisZ;

                                            if (onlyHorizontalConnectors)
                                            {
                                                if (Math.Abs(axis.Z) > 0.0001)
                                                {
                                                    continue;
                                                }
                                            }

                                            outConnectors.Add(conn);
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
                catch
                {
                }
            }

            return outConnectors;
        }

        /// <summary>
        /// Returns the first pair of connectors whose axes are collinear within 1/1000 and whose
        /// origins are more than 0.00001 apart, as [connOne, connTwo]. The distance guard keeps a
        /// connector from pairing with itself. For a straight coupling with connectors at (0,0,0)
        /// and (2,0,0) along the X axis, the result is [c0, c1]. Only one pair is ever returned, an
        /// empty list means none was found, and a null connector list throws and gives null.
        /// </summary>
        public static List<Connector> GetConnectorsCollinear2(Element element)
        {
            try
            {
                List<Connector> outConnectors = new List<Connector>();
                var connectorList = GetConnectors(element);

                foreach (var connOne in connectorList)
                {
                    bool stopChecking = false;
                    foreach (var connTwo in connectorList)
                    {
                        // Check vectors origin if is not too close
                        if (connOne.Origin.DistanceTo(connTwo.Origin) > 0.00001 &&
                            VectorUtils.IsCollinearVectors(connOne.CoordinateSystem.BasisZ,
                                                           connTwo.CoordinateSystem.BasisZ,
                                                           1.0 / 1000))
                        {
                            outConnectors.Add(connOne);
                            outConnectors.Add(connTwo);
                            stopChecking = true;
                            break;
                        }
                    }

                    if (stopChecking)
                        break;
                }

                return outConnectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the profile shape shared by all of the instance's connectors. It gives Invalid
        /// when the shapes differ, when there are no connectors, or when anything throws, including
        /// a null list from GetConnectors. shapeBig is seeded from the first connector and each
        /// later one is compared with it.
        /// </summary>
        public static ConnectorProfileType GetShape(FamilyInstance mepInstance)
        {
            try
            {
                var connectors = GetConnectors(mepInstance);

                ConnectorProfileType? shapeBig = null;
                foreach (var conn in connectors)
                {
                    if (shapeBig == null)
                        shapeBig = conn.Shape;
                    if (conn.Shape != (ConnectorProfileType)shapeBig)
                        return ConnectorProfileType.Invalid;
                }

                if (shapeBig != null)
                    return (ConnectorProfileType)shapeBig;
            }
            catch (Exception)
            {
            }

            return ConnectorProfileType.Invalid;
        }

        /// <summary>
        /// MEPCurve version of the common-shape check. The call binds to GetConnectors(Element),
        /// and the same Invalid results apply.
        /// </summary>
        public static ConnectorProfileType GetShape(MEPCurve mepCurve)
        {
            try
            {
                var connectors = GetConnectors(mepCurve);

                ConnectorProfileType? shapeBig = null;
                foreach (var conn in connectors)
                {
                    if (shapeBig == null)
                        shapeBig = conn.Shape;
                    if (conn.Shape != (ConnectorProfileType)shapeBig)
                        return ConnectorProfileType.Invalid;
                }

                if (shapeBig != null)
                    return (ConnectorProfileType)shapeBig;
            }
            catch (Exception)
            {
            }

            return ConnectorProfileType.Invalid;
        }

        /// <summary>
        /// Reads connector shapes from the family definition rather than from a placed instance.
        /// The family is opened with EditFamily, its ConnectorElement items are collected, and the
        /// shared shape is returned, or Invalid when the shapes differ or none exist. The family
        /// document is closed without saving in a separate try, so it is closed even when reading
        /// fails.
        /// </summary>
        public static ConnectorProfileType GetShape(FamilySymbol familySymbol)
        {
            ConnectorProfileType outShape = ConnectorProfileType.Invalid;
            Document _documenteditfam = null;
            try
            {
                _documenteditfam = familySymbol.Document.EditFamily(familySymbol.Family);
                var eles = CollectorUtils.GetElementsOfCategory(_documenteditfam, BuiltInCategory.OST_Connector);

                if (eles != null &&
                    eles.Count > 0)
                {
                    ConnectorProfileType? shapeBig = null;
                    foreach (var ele in eles)
                    {
                        var c = ele as ConnectorElement;
                        if (c != null)
                        {
                            if (shapeBig == null)
                                shapeBig = c.Shape;
                            if (c.Shape != (ConnectorProfileType)shapeBig)
                            {
                                outShape = ConnectorProfileType.Invalid;
                                // Clearing shapeBig keeps the assignment after the loop from
                                // replacing the Invalid result with the first shape.
                                shapeBig = null;
                                break;
                            }
                        }
                    }

                    if (shapeBig != null)
                        outShape = (ConnectorProfileType)shapeBig;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                if (_documenteditfam != null)
                {
                    _documenteditfam.Close(false);
                }
            }
            catch { }

            return outShape;
        }

        /// <summary>
        /// Linear scan for the connector of an MEP curve nearest to the point. The strict
        /// comparison keeps the first connector on ties. Non-curve elements give null, as does any
        /// exception.
        /// </summary>
        public static Connector GetNearestConnector2Point(Element element,
                                                          XYZ point)
        {
            Connector outConnector = null;
            if (element is MEPCurve)
            {
                try
                {
                    var cm = (element as MEPCurve).ConnectorManager;
                    double dist = Double.MaxValue;
                    if (cm != null)
                    {
                        foreach (Connector conn in cm.Connectors)
                        {
                            double d = conn.Origin.DistanceTo(point);
                            if (d < dist)
                            {
                                dist = d;
                                outConnector = conn;
                            }
                        }
                    }
                }
                catch
                {
                    return null;
                }
            }
            return outConnector;
        }

        /// <summary>
        /// Uses the reference's GlobalPoint, such as a picked point, as the target of the
        /// nearest-connector search, so the reference must carry one.
        /// </summary>
        public static Connector GetNearestConnector2ReferenceGlobalPoint(Element element, Reference r)
        {
            return GetNearestConnector2Point(element, r.GlobalPoint);
        }

        /// <summary>
        /// Convenience overload that discards the list of disconnected pairs.
        /// </summary>
        public static void DisconnectElement(Element element,
                                             ref List<XYZ> points)
        {
            List<ConnectorsPair> conectedConnectors = new List<ConnectorsPair>();
            DisconnectElement(element, ref points, ref conectedConnectors);
        }

        /// <summary>
        /// For each connector of the element, searches the document at its origin and acts only
        /// when exactly two connectors are found there. It disconnects them, appends a new XYZ
        /// built from the origin's coordinates to points, and records the pair in the order the
        /// search returned them. points must be non-null, because an Add failure is caught per
        /// connector and that point is lost. conectedConnectors is created when null so the Add
        /// cannot fail.
        /// </summary>
        public static void DisconnectElement(Element element,
                                             ref List<XYZ> points,
                                             ref List<ConnectorsPair> conectedConnectors)
        {
            try
            {
                if (conectedConnectors == null)
                {
                    conectedConnectors = new List<ConnectorsPair>();
                }

                var doc = element.Document;
                var conns = GetConnectors(element);
                foreach (var conn in conns)
                {
                    var oc = GetConnectorsAtPoint(doc, conn.Origin);
                    if (oc != null && oc.Count == 2)
                    {
                        try
                        {
                            oc[0].DisconnectFrom(oc[1]);
                            var p = conn.Origin;
                            points.Add(new XYZ(p.X, p.Y, p.Z));
                            conectedConnectors.Add(new ConnectorsPair(oc[0], oc[1])); 
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disconnects each connector of the element from every other-element connector at its
        /// origin, with no requirement of exactly two at the point. The ref pair list is always
        /// replaced by a new one, discarding what the caller passed. The returned list gets both
        /// connectors of each disconnected pair, so one joint adds two entries. A failed disconnect
        /// is skipped, and a null neighbour search throws and makes the method return null.
        /// </summary>
        public static List<Connector> DisconnectElement(ref Element element,
                                                        ref List<ConnectorsPair> disconnectedConnectors)
        {
            try
            {
                disconnectedConnectors = new List<ConnectorsPair>();
                List<Connector> disconnectedConnectorsList = new List<Connector>();
                var connectors = GetConnectors(element);
                foreach (var conn in connectors)
                {
                    var connAtOrigin = GetConnectorsAtOriginPoint(conn);
                    foreach (var connOrigin in connAtOrigin)
                    {
                        try
                        {
                            conn.DisconnectFrom(connOrigin);
                            var p = conn.Origin;
                            disconnectedConnectorsList.Add(conn);
                            disconnectedConnectorsList.Add(connOrigin);
                            disconnectedConnectors.Add(new ConnectorsPair(conn, connOrigin));
                        }
                        catch
                        {
                        }
                    }
                }
                return disconnectedConnectorsList;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Projects the connected-element records to their elements and drops null ones. It returns
        /// null, not an empty list, when nothing is connected.
        /// </summary>
        public static List<Element> GetElementsByPointConnectorElement(Element mepElement)
        {
            var connectedEles = GetConnectedElementsByPointConnectorElement(mepElement);
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(connectedEles))
                {
                    return connectedEles.Where(x => x.element != null).Select(x => x.element).ToList();
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// For each connected connector of the element, records every referenced connector on
        /// another element together with its owner. Insulation or lining elements whose
        /// HostElementId equals this element's Id, compared through IntOrLong, are skipped, so the
        /// element's own insulation is not reported as a neighbour. It always returns a list, which
        /// is partial if an exception stops it.
        /// </summary>
        public static List<PointConnectorElement> GetConnectedElementsByPointConnectorElement(Element mepElement)
        {
            List<PointConnectorElement> outPoints = new List<PointConnectorElement>();

            try
            {
                var conns = GetConnectors(mepElement);
                if (conns != null)
                {

                    foreach (var conn in conns)
                    {
                        if (conn != null && conn.IsConnected)
                        {
                            foreach (Connector cs in conn.AllRefs)
                            {
                                var csOwner = cs.Owner;
                                if (mepElement.UniqueId != csOwner.UniqueId)
                                {
                                    if (csOwner is InsulationLiningBase)
                                    {
                                        var insulationLining = csOwner as InsulationLiningBase;
                                        if (insulationLining != null && insulationLining.HostElementId.IntOrLong() == mepElement.Id.IntOrLong())
                                        {
                                            continue;
                                        }
                                    }

                                    outPoints.Add(new PointConnectorElement(cs, csOwner));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return outPoints;
        }

        /// <summary>
        /// Pairs conn with each referenced connector that belongs to another element, with conn
        /// always first in each pair.
        /// </summary>
        public static List<ConnectorsPair> GetConnectedElementsConnectorsPairs(Connector conn)
        {
            try
            {
                List<ConnectorsPair> outConnectors = new List<ConnectorsPair>();
                var el = conn.Owner;

                foreach (Connector cs in conn.AllRefs)
                {
                    var ele = cs.Owner;

                    if (el.UniqueId != ele.UniqueId)
                    {
                        outConnectors.Add(new ConnectorsPair(conn, cs));
                    }
                }

                return outConnectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Calls ConnectTo unless each connector already reports being connected to the other.
        /// Checking both directions means a one-sided state still leads to a connect attempt, and
        /// an exception from that attempt is swallowed.
        /// </summary>
        public static void ConnectTo(Connector connector1,
                                     Connector connector2)
        {
            try
            {
                if (!connector1.IsConnectedTo(connector2) ||
                    !connector2.IsConnectedTo(connector1))
                {
                    connector1.ConnectTo(connector2);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each connector of el, runs the document point search at its origin and joins the
        /// pair when exactly two connectors are found. Both connectors of each pair are returned,
        /// so an element joined at both ends gives four entries. The ref parameter is read but
        /// never reassigned. A null search result throws and the whole result becomes null.
        /// </summary>
        public static List<Connector> ConnectElement(ref Element el)
        {
            try
            {
                List<Connector> outConnectors = new List<Connector>();

                var doc = el.Document;
                var conCurs = GetConnectors(el);
                foreach (var conn in conCurs)
                {
                    var onPoints = GetConnectorsAtPoint(doc, conn.Origin);
                    if (onPoints.Count == 2)
                    {
                        ConnectTo(onPoints[0], onPoints[1]);
                        outConnectors.Add(onPoints[0]);
                        outConnectors.Add(onPoints[1]);
                    }
                }

                return outConnectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Halves the diameter and writes the radius only when it differs from the current one by
        /// more than 0.001. With diameter 0.5 the radius is 0.25: a connector at 0.2505 is left
        /// alone, while one at 0.2 is set. The per-connector try lets a connector whose radius
        /// cannot be read or written be skipped without stopping the rest.
        /// </summary>
        public static void ChangeConnectorsRadiuses(double diameter,
                                                    List<Connector> connectors)
        {
            try
            {
                if (connectors != null && connectors.Count > 0)
                {
                    double radius = diameter / 2;
                    foreach (var connector in connectors)
                    {
                        try
                        {
                            if (Math.Abs(radius - connector.Radius) > 0.001)
                                connector.Radius = radius;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Nearest connector of one element to the point. A null connector list throws inside the
        /// sequence overload and yields null.
        /// </summary>
        public static Connector GetConnectorNearest(Element element, XYZ point)
        {
            try
            {
                var cons = GetConnectors(element);
                return GetConnectorNearest(cons, point);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Sorts by distance to the point and takes the first. OrderBy is stable, so ties keep the
        /// input order. An empty sequence gives null, and a null sequence throws and also gives
        /// null.
        /// </summary>
        public static Connector GetConnectorNearest(IEnumerable<Connector> conns, XYZ point)
        {
            try
            {
                return conns.Select(item => new { item, dist = point.DistanceTo(item.Origin) })
                    .OrderBy(c => c.dist)
                    .Select(c => c.item).FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Farthest connector of one element, with the same null handling as the nearest version.
        /// </summary>
        public static Connector GetConnectorFarthest(Element element, XYZ point)
        {
            try
            {
                var cons = GetConnectors(element);
                return GetConnectorFarthest(cons, point);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Takes the last item of the ascending distance order, which is the farthest. On ties it
        /// is the last tied connector in input order.
        /// </summary>
        public static Connector GetConnectorFarthest(List<Connector> conns, XYZ point)
        {
            try
            {
                return conns.Select(item => new { item, dist = point.DistanceTo(item.Origin) })
                    .OrderBy(c => c.dist)
                    .Select(c => c.item).LastOrDefault();
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Finds each element's nearest connector and keeps the overall closest. The strict
        /// less-than keeps the earlier element's connector on ties. Elements without connectors are
        /// passed over.
        /// </summary>
        public static Connector GetConnectorNearest(List<Element> elements, XYZ point)
        {
            try
            {
                Connector conn = null;
                foreach (var ele in elements)
                {
                    var c = GetConnectorNearest(ele, point);
                    if (c != null)
                    {
                        if (conn == null)
                        {
                            conn = c;
                        }
                        else
                        {
                            if (point.DistanceTo(c.Origin) < point.DistanceTo(conn.Origin))
                            {
                                conn = c;
                            }
                        }
                    }

                }

                return conn;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Lets callers ask for an empty list instead of null. The LINQ queries in
        /// GetConnectorSingle(List&lt;Element&gt;, XYZ, bool) need this, because SelectMany throws
        /// on a null collection.
        /// </summary>
        public static List<Connector> GetConnectors(Element element, bool notNullColection)
        {
            var outConnectors = GetConnectors(element);
            if (notNullColection && outConnectors == null)
            {
                return new List<Connector>();
            }
            return outConnectors;
        }

        /// <summary>
        /// Flattens the connectors of all elements and returns the farthest one when mostDistant is
        /// set, or otherwise the nearest. Both sorts are stable, so ties resolve to the first
        /// connector in element order. No connectors at all gives null.
        /// </summary>
        public static Connector GetConnectorSingle(List<Element> elements,
                                                  XYZ point,
                                                  bool mostDistant)
        {
            try
            {
                if (mostDistant)
                {
                    return elements.Select(element => new { element, conns = GetConnectors(element, true) })
                                            .SelectMany(c => c.conns, (c, connector) => new { c, connector })
                                            .Select(c => new { c, dist = point.DistanceTo(c.connector.Origin) })
                                            .OrderByDescending(c => c.dist)
                                            .Select(c => c.c.connector)
                                            .FirstOrDefault();
                }
                else
                {
                    return elements.Select(element => new { element, conns = GetConnectors(element, true) })
                                            .SelectMany(c => c.conns, (c, connector) => new { c, connector })
                                            .Select(c => new { c, dist = point.DistanceTo(c.connector.Origin) })
                                            .OrderBy(c => c.dist)
                                            .Select(c => c.c.connector)
                                            .FirstOrDefault();
                }

            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a bound line from startPoint to endPoint and handles each connector of the
        /// element whose origin CurveUtils.IsOnCurve places on that line within 0.001. It finds the
        /// connector nearest to that origin among the elements linked to the connector, disconnects
        /// the two, and records the neighbour's owner. The one-argument GetConnectedElements call
        /// returns a List&lt;Element&gt;, so the List&lt;Element&gt; overload of
        /// GetConnectorNearest is used. Connectors without neighbours are skipped.
        /// </summary>
        public static List<Element> DisconnectElements(Element element, XYZ startPoint, XYZ endPoint)
        {
            try
            {
                List<Element> outEles = new List<Element>();

                var doc = element.Document;
                var eleLine = LineUtils.NewLineBound(startPoint, endPoint);
                var conns = GetConnectors(element);
                foreach (var conn in conns)
                {
                    if (CurveUtils.IsOnCurve(eleLine, conn.Origin, 0.001))
                    {
                        var connOnpoint = GetConnectorNearest(GetConnectedElements(conn), conn.Origin);
                        if (connOnpoint == null)
                            continue;
                        DisconnectFrom(conn, connOnpoint);
                        outEles.Add(connOnpoint.Owner);
                    }
                }

                return outEles;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Reads the element's location line as tessellated points and continues only when there
        /// are exactly two. It chooses the point with the largest VectorUtils.GetDistanceByVector
        /// from startPoint along vector, then disconnects the connectors on the segment from
        /// startPoint to that point. The chosen distance must exceed 0.001, so a segment of
        /// near-zero length gives null, as does any other failure.
        /// </summary>
        public static List<Element> DisconnectElements(XYZ startPoint, XYZ vector, Element element)
        {
            try
            {
                var doc = element.Document;
                XYZ endPointDuct = null;
                var locationPoints = LocationUtils.GetPointsTessellatedOfLocationLine(element);
                if (locationPoints != null &&
                    locationPoints.Count == 2)
                {
                    var furthestPoint = locationPoints.Select(item => new
                    {
                        item,
                        dist = VectorUtils.GetDistanceByVector(startPoint, item, vector, -1)
                    }).OrderByDescending(c => c.dist)
                        .Select(c => new { c.dist, c.item }).FirstOrDefault();
                    if (furthestPoint != null &&
                        furthestPoint.dist > 0.001)
                    {
                        endPointDuct = furthestPoint.item;
                        return DisconnectElements(element, startPoint, endPointDuct);
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Wraps Connector.DisconnectFrom and reports success as true, or false when it throws.
        /// </summary>
        public static bool DisconnectFrom(Connector c, Connector c1)
        {
            try
            {
                c.DisconnectFrom(c1);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the connectors referenced by this one that belong to other elements. When
        /// excludeType is given, owners whose runtime type is exactly that type are left out. The
        /// exact GetType comparison does not exclude subclasses, and a null excludeType excludes
        /// nothing.
        /// </summary>
        public static List<Connector> GetConnectedConnector(Connector connector,
                                                                   Type excludeType = null)
        {
            try
            {
                List<Connector> list = new List<Connector>();
                var uid = connector.Owner.UniqueId;
                foreach (Connector ref1 in connector.AllRefs)
                {
                    if (uid != ref1.Owner.UniqueId)
                    {
                        if (!(ref1.Owner.GetType() == excludeType))
                        {
                            list.Add(ref1);
                        }
                    }
                }
                return list;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Concatenates the connectors of all elements; elements without connectors add nothing. A
        /// null input list throws and gives null.
        /// </summary>
        public static List<Connector> GetConnectors(List<Element> elements)
        {
            try
            {
                List<Connector> connectors = new List<Connector>();
                foreach (var element in elements)
                {
                    var c1 = GetConnectors(element);
                    if (c1 != null && c1.Count > 0)
                    {
                        foreach (var c in c1)
                        {
                            connectors.Add(c);
                        }
                    }
                }

                return connectors;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Joins the connector with the one other connector found at its origin, only when the
        /// point search finds exactly two.
        /// </summary>
        public static void ConnectAtConnectorOrigin(Connector connector)
        {
            try
            {
                var doc = connector.Owner.Document;
                var connectors = GetConnectorsAtPoint(doc, connector.Origin);
                if (connectors.Count == 2)
                {
                    connectors[0].ConnectTo(connectors[1]);
                }
            }
            catch (Exception)
            {
            }
        }    
        
        /// <summary>
        /// Handles a joint of exactly two connectors where one belongs to a Pipe and the other to a
        /// FamilyInstance. The instance connector's radius is set to the pipe's when they differ by
        /// more than 0.001, and only then are the two connected, so the sizes already match when
        /// they join. Two pipes, two instances or any other mix leave the model unchanged.
        /// </summary>
        public static void ConnectAtConnectorOriginWithPipeRadius(Connector connector)
        {
            try
            {
                var doc = connector.Owner.Document;
                var connectors = GetConnectorsAtPoint(doc, connector.Origin);
                if (connectors.Count == 2)
                {
                    Connector connPipe = null;
                    Connector connFamInst = null;
                    foreach (var conn in connectors)
                    {
                        if (conn.Owner is Pipe) 
                            connPipe = conn;
                        if (conn.Owner is FamilyInstance) 
                            connFamInst = conn;
                    }


                    if (connPipe != null && connFamInst != null)
                    {
                        if (Math.Abs(connPipe.Radius - connFamInst.Radius) > 0.001)
                        {
                            connFamInst.Radius = connPipe.Radius;
                        }
                        connPipe.ConnectTo(connFamInst);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates a transition fitting between the two connectors found at the point. When a
        /// vector is given and connector 0's axis is within 0.1 radians of it, the argument order
        /// is swapped. For example, with vector (1,0,0) and connector 0 along (1,0,0) the angle is
        /// 0, so the call is NewTransitionFitting(doc, c1, c0). It returns the new fitting, or null
        /// when the point does not hold exactly two connectors or creation fails.
        /// </summary>
        public static FamilyInstance ConnectAtPointWithTransition(Document _document, XYZ point, XYZ vector = null)
        {
            try
            {
                var connectors = GetConnectorsAtPoint(_document, point);
                if (connectors.Count == 2)
                {
                    if (vector != null &&
                        Math.Abs(connectors[0].CoordinateSystem.BasisZ.AngleTo(vector)) < 0.1)
                        return FittingUtils.NewTransitionFitting(_document, connectors[1], connectors[0]);
                    else
                        return FittingUtils.NewTransitionFitting(_document, connectors[0], connectors[1]);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Connects the two connectors at the point only when connector 0 has no references on
        /// other elements apart from owners whose type is exactly PipingSystem. A connector whose
        /// only reference is its piping system still counts as unconnected.
        /// </summary>
        public static void ConnectIfNotConnected(Document document, XYZ point)
        {
            try
            {
                var connectors = GetConnectorsAtPoint(document, point);
                if (connectors != null && connectors.Count == 2)
                {
                    var conns = ConnectorUtils.GetConnectedConnector(connectors[0], typeof(PipingSystem));
                    if (conns != null && conns.Count == 0)
                        ConnectorUtils.ConnectTo(connectors[0], connectors[1]);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the point-based ConnectIfNotConnected at each connector origin of the element.
        /// </summary>
        public static void ConnectIfNotConnected(Element element)
        {
            try
            {
                var document = element.Document;
                var mepConnectors = GetConnectors(element);
                foreach (var connector in mepConnectors)
                {
                    var point = GetConnectorOrigin(connector);
                    ConnectIfNotConnected(document, point);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Extension that copies the size of the given connector onto the same-shape connectors of
        /// the instance, and ignores the success result.
        /// </summary>
        public static void SetDimentionsByMepCurveConnector(this FamilyInstance mepElement, Connector connector)
        {
            try
            {
                var connectors = GetConnectors(mepElement);
                SetDimmensionsByMepCurveConnector(connector, connectors);
            }
            catch
            {
            }
        }

        /// <summary>
        /// For each connector with the same shape as the source, copies Radius for round profiles,
        /// or Height and Width for rectangular and oval ones; other shapes are ignored. It returns
        /// whether any connector was changed. An exception stops the loop, leaves earlier changes
        /// in place and still returns the flag as it stood.
        /// </summary>
        public static bool SetDimmensionsByMepCurveConnector(Connector connector, List<Connector> connectors)
        {
            bool hasBeenSet = false;

            try
            {
                if (connectors != null && connector != null)
                {
                    foreach (var conn in connectors)
                    {
                        if (conn.Shape == connector.Shape)
                        {
                            switch (connector.Shape)
                            {
                                case ConnectorProfileType.Round:
                                    conn.Radius = connector.Radius;
                                    hasBeenSet = true;
                                    break;
                                case ConnectorProfileType.Rectangular:
                                case ConnectorProfileType.Oval:
                                    conn.Height = connector.Height;
                                    conn.Width = connector.Width;
                                    hasBeenSet = true;
                                    break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return hasBeenSet;
        }

        /// <summary>
        /// Returns true when the instance's connectors match the source connector's size. An
        /// exception also gives true, and an instance without connectors passes null to the list
        /// overload, which then reports true as well.
        /// </summary>
        public static bool AreDimentionsEqualByMepCurveConnector(FamilyInstance mepElement, Connector connector)
        {
            try
            {
                var connectors = GetConnectors(mepElement);
                return AreDimentionsEqualByMepCurveConnector(connector, connectors);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Compares only the connectors that share the source connector's shape, using
        /// DoubleUtilities.IsDoublesEqual on radius, or on height and width. Connectors of other
        /// shapes, and null inputs, leave the result true. Any single mismatch makes it false.
        /// </summary>
        public static bool AreDimentionsEqualByMepCurveConnector(Connector connector, List<Connector> connectors)
        {
            bool areEqual = true;

            if (connectors != null && connector != null)
            {
                foreach (var conn in connectors)
                {
                    if (conn.Shape == connector.Shape)
                    {
                        switch (connector.Shape)
                        {
                            case ConnectorProfileType.Round:
                                if (!DoubleUtilities.IsDoublesEqual(conn.Radius, connector.Radius))
                                {
                                    areEqual = false;
                                }
                                break;
                            case ConnectorProfileType.Rectangular:
                            case ConnectorProfileType.Oval:
                                if (!DoubleUtilities.IsDoublesEqual(conn.Height, connector.Height) || !DoubleUtilities.IsDoublesEqual(conn.Width, connector.Width))
                                {
                                    areEqual = false;
                                }
                                break;
                        }
                    }
                }
            }

            return areEqual;
        }

        /// <summary>
        /// Pools the connectors of all connected elements and returns the one with the largest
        /// cross-section area, or null when none exist.
        /// </summary>
        public static Connector GetBiggestConnectorForSize(List<Element> connectedElements)
        {
            Connector connector = null;
            if (connectedElements != null)
            {
                List<Connector> allConnectors = new List<Connector>();
                foreach (var ele in connectedElements)
                {
                    var eleConnectors = GetConnectors(ele);
                    if (!CollectionUtils.IsNullOrEmptyIList(eleConnectors))
                    {
                        allConnectors.AddRange(eleConnectors);
                    }
                }

                if (allConnectors.Count > 0)
                {
                    connector = GetBiggestConnectorByArea(allConnectors);
                }
            }

            return connector;
        }
        /// <summary>
        /// Same as GetBiggestConnectorForSize but over MEP curves; each curve is passed to
        /// GetConnectors as an Element.
        /// </summary>
        public static Connector GetBiggestConnectorForSizeFromMepCurves(List<MEPCurve> connectedMepCurves)
        {
            Connector connector = null;
            if (connectedMepCurves != null)
            {
                List<Connector> allConnectors = new List<Connector>();
                foreach (var mepCurve in connectedMepCurves)
                {
                    var mepCurveConnectors = GetConnectors(mepCurve);
                    if (!CollectionUtils.IsNullOrEmptyIList(mepCurveConnectors))
                    {
                        allConnectors.AddRange(mepCurveConnectors);
                    }
                }

                if (allConnectors.Count > 0)
                {
                    connector = GetBiggestConnectorByArea(allConnectors);
                }
            }

            return connector;
        }

        /// <summary>
        /// Keeps the first connector and replaces it only when a later one is strictly larger, so
        /// the earliest connector wins ties in area.
        /// </summary>
        public static Connector GetBiggestConnectorByArea(List<Connector> allConnectors)
        {
            Connector connectorBigger = null;
            try
            {
                if (allConnectors != null && allConnectors.Count > 0)
                {
                    foreach (var connectorToCheck in allConnectors)
                    {
                        if (connectorBigger == null)
                        {
                            connectorBigger = connectorToCheck;
                            continue;
                        }

                        if (CheckIfIsBigger(connectorToCheck, connectorBigger))
                        {
                            connectorBigger = connectorToCheck;
                            continue;
                        }
                    }
                }
            }
            catch
            { 
            }
            return connectorBigger;
        }

        /// <summary>
        /// True only when the first connector's area is strictly greater. Equal areas, or a null
        /// argument, give false.
        /// </summary>
        public static bool CheckIfIsBigger(Connector connector, Connector connectorToCheckWith)
        {
            bool isBigger = false;
            try
            {
                if (connector != null && connectorToCheckWith != null)
                {
                    var area1 = GetConnectorArea(connector);
                    var area2 = GetConnectorArea(connectorToCheckWith);

                    if (area1 > area2)
                        isBigger = true;
                }
            }
            catch
            {
            }

            return isBigger;
        }

        /// <summary>
        /// Round profiles use π·r² and oval or rectangular ones use Height·Width, so an oval counts
        /// as its bounding rectangle. Other shapes, or a failed read, give 0. Example: a radius of
        /// 0.25 gives about 0.196, while a 0.5 by 0.4 rectangle gives 0.2 and is treated as the
        /// bigger one.
        /// </summary>
        public static double GetConnectorArea(Connector connector)
        {
            double area = 0;

            try
            {
                if (connector != null)
                {
                    switch (connector.Shape)
                    {
                        case ConnectorProfileType.Round:
                            area = Math.PI * Math.Pow(connector.Radius, 2);
                            break;
                        case ConnectorProfileType.Oval:
                        case ConnectorProfileType.Rectangular:
                            area = connector.Height * connector.Width;
                            break;
                    }
                }
            }
            catch
            {
            }
            

            return area;
        }

        /// <summary>
        /// Gets the connectors of an MEP curve or MEP family instance and builds a line only when
        /// there are exactly two. A family instance with no MEP model throws on the chained access
        /// and gives null.
        /// </summary>
        public static Line GetLineBetweenTwoConnector(Element element)
        {
            try
            {
                List<Connector> connectors = null;
                var mepE = element as MEPCurve;
                if (mepE != null)
                {
                    connectors = GetConnectors(mepE.ConnectorManager.Connectors);
                }

                var fE = element as FamilyInstance;
                if (fE != null)
                {
                    connectors = GetConnectors(fE.MEPModel.ConnectorManager.Connectors);
                }


                if (!CollectionUtils.IsNullOrEmptyIList(connectors) && connectors.Count == 2)
                {
                    return GetLineBetweenTwoConnector(connectors);
                }
            }
            catch(Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// List overload that requires exactly two connectors and otherwise returns null.
        /// </summary>
        public static Line GetLineBetweenTwoConnector(List<Connector> connectors)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(connectors) && connectors.Count == 2)
                {
                    return GetLineBetweenTwoConnector(connectors[0], connectors[1]);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Logical connectors are rejected, so only connectors with a physical position are used.
        /// When LineUtils.IsLineLengthValid accepts the distance between the two origins, the
        /// result is a bound line between them. Otherwise, for example when the origins coincide,
        /// it is an unbound line through connector1 along its BasisZ.
        /// </summary>
        public static Line GetLineBetweenTwoConnector(Connector connector1, Connector connector2)
        {
            try
            {
                if (connector1 != null && 
                    connector1.ConnectorType != ConnectorType.Logical &&
                    connector1.Origin != null &&
                    connector2 != null &&
                    connector2.ConnectorType != ConnectorType.Logical &&
                    connector2.Origin != null)
                {
                    var doc = connector1.Owner.Document;
                    if (LineUtils.IsLineLengthValid(doc.Application, connector1.Origin.DistanceTo(connector2.Origin)))
                    {
                        return LineUtils.NewLineBound(connector1.Origin, connector2.Origin);
                    }
                    else
                    {
                        return LineUtils.NewLineUnbound(connector1.Origin, connector1.CoordinateSystem.BasisZ);
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns an MEP curve's manager directly, or a family instance's manager through its
        /// MEPModel. Null is returned for any other element or for an instance with no MEP model.
        /// </summary>
        public static ConnectorManager GetConnectorManager(Element e)
        {
            try
            {
                if (e is MEPCurve)
                {
                    return (e as MEPCurve).ConnectorManager;
                }
                else
                {
                    if (e is FamilyInstance && (e as FamilyInstance).MEPModel != null)
                    {
                       return (e as FamilyInstance).MEPModel.ConnectorManager;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the element's connectors minus its unused ones, or null when the element has no
        /// connector manager.
        /// </summary>
        public static List<Connector> GetUsedConnectors(Element mepElement)
        {
            try
            {
                var cm = GetConnectorManager(mepElement);

                if (cm != null)
                {
                    return GetUsedConnectors(cm);
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Connectors listed in UnusedConnectors are removed by matching Id. Both lists come from
        /// the same manager, so the Ids refer to the same element's connectors. The manager must be
        /// non-null, which the public overload checks.
        /// </summary>
        private static List<Connector> GetUsedConnectors(ConnectorManager connectorManager)
        {
            var connectors = GeneralUtils.ConvertToList(connectorManager.Connectors);
            var unusedConnectors = GeneralUtils.ConvertToList(connectorManager.UnusedConnectors);
            connectors.RemoveAll(c => unusedConnectors.Any(uc => uc.Id == c.Id));
            return connectors;
        }

        #endregion
    }
}
