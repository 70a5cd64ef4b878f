/*
 * Finds elements clashing with a sprinkler, or with another element, searching only the candidates
 * stored for the element's space. RunInterferenceCheckForSelectedSprinkler aims its test cylinder
 * using the sprinkler's first connector. The cylinder starts at the connector origin, points
 * against the connector Z axis, and takes its length from the first face found along that axis, or
 * from the box height if none is found. RunInterferenceCheckForElement tests the element's own
 * solids, after first confirming that the mapped space id resolves to a SpatialElement. Both
 * methods exclude the element and its host, append each hit once to the caller's list, and swallow
 * all failures.
 */
using System;
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.General;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.Extentions.Utilities.InterferenceCheck;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun
{
    /// <summary>
    /// Interference strategy for sprinkler-system elements; results are only ever appended to the
    /// caller's list.
    /// </summary>
    public class SprinklerSystemInterferenceRun : IInterferenceRun
    {
        /// <summary>
        /// 500 millimetres converted to API length units by the helper; the methods below read
        /// their minimum radius from the defaultRadius argument instead.
        /// </summary>
        public double DefaultRadius = UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(500d);
        /// <summary>
        /// Requires a FamilyInstance with a point location, a bounding box and at least one
        /// connector; anything else leaves the list as it was.
        /// </summary>
        public void RunInterferenceCheckForSelectedSprinkler(Element element, ref List<Element> intersectingElements, double defaultRadius, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
        {
            HashSet<long> insertedElements = new HashSet<long>();
            try
            {
                if (element != null && element is FamilyInstance && element.Location != null && element.Location is LocationPoint)
                {
                    BoundingBoxXYZ elementBoundingBox = element.get_BoundingBox(null);
                    if (elementBoundingBox != null)
                    {
                        FamilyInstance familyInstance = element as FamilyInstance;
                        if (familyInstance != null)
                        {
                            // If MEPModel is null, this line throws and the outer catch absorbs
                            // it.
                            ConnectorManager connectorManager = familyInstance.MEPModel.ConnectorManager;
                            if (connectorManager != null && connectorManager.Connectors != null && connectorManager.Connectors.Size > 0)
                            {
                                // Only the first non-null connector is used; its origin and
                                // coordinate system set where the cylinder starts and which way it
                                // points.
                                Connector connectorOne = null;
                                foreach (Connector conn in connectorManager.Connectors)
                                {
                                    if (conn != null)
                                    {
                                        connectorOne = conn;
                                        break;
                                    }
                                }

                                if (connectorOne != null)
                                {
                                    // The space is looked up by the element's id; a missing key
                                    // throws and ends the check silently.
                                    long speceElementId = elementSpaceDictionary[element.Id.IntOrLong()];
                                    List<ElementId> elementIds = spaceElementsDictionary[speceElementId];
                                    if (elementIds != null && elementIds.Count > 0)
                                    {
                                        XYZ insertionPoint = (familyInstance.Location as LocationPoint).Point;

                                        XYZ min = elementBoundingBox.Min;
                                        XYZ max = elementBoundingBox.Max;

                                        // Get the max proximity
                                        double radius = new XYZ(max.X, max.Y, min.Z).DistanceTo(min);
                                        // Half the plan diagonal of the box, raised to
                                        // defaultRadius when smaller; a 0.6 by 0.8 box gives 0.5
                                        // before that minimum is applied.
                                        radius = radius / 2d;
                                        if (radius < defaultRadius)
                                        {
                                            radius = defaultRadius;
                                        }

                                        // Get the max height
                                        double height = new XYZ(min.X, min.Y, max.Z).DistanceTo(min);
                                        // Height starts as the full box height and may be replaced
                                        // by a connector-to-face distance below.
                                        List<Face> facesList = FaceUtils.GetFacesAll(familyInstance);
                                        if (facesList != null && facesList.Count > 0)
                                        {
                                            foreach (Face face in facesList)
                                            {
                                                // Projects the connector origin onto each face in
                                                // turn; faces with no projection are skipped.
                                                XYZ pointOnSprinklerFace = ProjectionUtils.GetPointProjected(face, connectorOne.Origin);
                                                if (pointOnSprinklerFace != null)
                                                {
                                                    double pointOnSprinklerFaceDistance = pointOnSprinklerFace.DistanceTo(connectorOne.Origin);
                                                    // Distances of 0.004 units or less are ignored, so a
                                                    // face passing through the connector itself does not
                                                    // set the height.
                                                    if (pointOnSprinklerFace != null && pointOnSprinklerFaceDistance > 0.004)
                                                    {
                                                        // The face counts only when the direction from the
                                                        // connector to the projected point matches the
                                                        // connector Z axis in either sense, within
                                                        // IsAlmostEqualTo's tolerance.
                                                        if ((pointOnSprinklerFace - connectorOne.Origin).Normalize().IsAlmostEqualTo(connectorOne.CoordinateSystem.BasisZ) || (pointOnSprinklerFace - connectorOne.Origin).Normalize().IsAlmostEqualTo(-connectorOne.CoordinateSystem.BasisZ))
                                                        {
                                                            // The first qualifying face in list order wins.
                                                            // Example: with the connector at z 10 and a face
                                                            // found straight along its axis at z 9.75, the
                                                            // height becomes 0.25 in place of the box height.
                                                            height = pointOnSprinklerFaceDistance;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        CurveLoop tempLoop1 = new CurveLoop();

                                        Document doc = familyInstance.Document;
                                        // A plane through the connector origin whose normal is the
                                        // reversed connector Z axis, so the circle lies across the
                                        // connector's axis.
                                        Plane plane = PlaneUtils.NewPlane(doc.Application.Create, -connectorOne.CoordinateSystem.BasisZ, connectorOne.Origin);
                                        Autodesk.Revit.ApplicationServices.Application application = doc.Application;

                                        // The two half-arcs on that plane, from 0 to π and from π
                                        // to 2π, close into one full circle of the chosen radius.
                                        Arc arc1 = LanmeNo.Geometry.CurveUtils.NewArc(plane, radius, 0, Math.PI);
                                        Arc arc2 = LanmeNo.Geometry.CurveUtils.NewArc(plane, radius, Math.PI, 2 * Math.PI);

                                        tempLoop1.Append(arc1);
                                        tempLoop1.Append(arc2);

                                        // Extrudes along the reversed connector Z axis, so the
                                        // cylinder starts at the connector and extends by height
                                        // in the direction opposite its Z axis.
                                        Solid proximitySolid =
                                            GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { tempLoop1 }, -connectorOne.CoordinateSystem.BasisZ, height);
                                        // Limited to the space's candidate ids rather than the
                                        // whole document.
                                        FilteredElementCollector intersectingElementsCollec = new FilteredElementCollector(familyInstance.Document, elementIds);
                                        List<ElementId> exludeExceptIDs = new List<ElementId>();
                                        try
                                        {
                                            // A failure to read host data is caught on its own, so
                                            // the check continues without excluding the host.
                                            ElementInfoCS elementInfoCS = ElementExtentions.ElementInfoCS.GetHostData(familyInstance);
                                            if (elementInfoCS != null && elementInfoCS.HostElement != null && elementInfoCS.HostElement.Id != null)
                                            {
                                                exludeExceptIDs.Add(elementInfoCS.HostElement.Id);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // The element itself is always excluded so it cannot clash
                                        // with its own geometry; Excluding narrows this same
                                        // collector in place.
                                        exludeExceptIDs.Add(familyInstance.Id);
                                        intersectingElementsCollec.Excluding(exludeExceptIDs);
                                        // The solid filter is created inline for this single
                                        // query.
                                        IList<Element> interferedElements = intersectingElementsCollec.WherePasses(new ElementIntersectsSolidFilter(proximitySolid)).ToElements();

                                        if (interferedElements != null && interferedElements.Count > 0)
                                        {
                                            // Created lazily so a caller may pass null.
                                            if (intersectingElements == null) intersectingElements = new List<Element>();
                                            foreach (Element clashingElement in interferedElements)
                                            {
                                                try
                                                {
                                                    // Skips the element's own id and ids already added
                                                    // in this call; an exception on one element skips
                                                    // only that element.
                                                    if (clashingElement != null && clashingElement.Id != null && clashingElement.Id.IntOrLong() != element.Id.IntOrLong() && insertedElements.Contains(clashingElement.Id.IntOrLong()) == false)
                                                    {
                                                        intersectingElements.Add(clashingElement);
                                                        insertedElements.Add(clashingElement.Id.IntOrLong());
                                                    }
                                                }
                                                catch { }
                                            }
                                            // Empties the returned list once its elements are
                                            // copied into the caller's list.
                                            interferedElements.Clear();
                                        }

                                        intersectingElementsCollec.Dispose();

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Works on any element, not only family instances. It returns at once when the dictionary
        /// is null or empty, or has no entry for the element.
        /// </summary>
        public void RunInterferenceCheckForElement(Element element, ref List<Element> intersectingElements, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
        {
            try
            {
                if (elementSpaceDictionary != null && elementSpaceDictionary.Count > 0 && elementSpaceDictionary.ContainsKey(element.Id.IntOrLong()))
                {
                    HashSet<long> insertedElements = new HashSet<long>();
                    // The mapped id must resolve to a SpatialElement such as a room, space or area
                    // before any query runs; the same lookup is read again on the next line.
                    if (CollectorUtils.GetElement(element.Document, elementSpaceDictionary[element.Id.IntOrLong()]) is SpatialElement)
                    {
                        long speceElementId = elementSpaceDictionary[element.Id.IntOrLong()];
                        // A space id missing from spaceElementsDictionary throws, and the outer
                        // catch ends the check silently.
                        List<ElementId> elementIds = spaceElementsDictionary[speceElementId];
                        if (elementIds != null && elementIds.Count > 0)
                        {
                            // The element's own solids are the test volumes; if there are none,
                            // nothing is queried.
                            List<Solid> proximitySolids = SolidUtilities.GetSolids(element, false);
                            if (proximitySolids != null && proximitySolids.Count > 0)
                            {
                                ElementInfoCS elementInfoCS = null;
                                try
                                {
                                    // A host lookup failure leaves elementInfoCS null, so only the
                                    // element itself is excluded.
                                    elementInfoCS = ElementExtentions.ElementInfoCS.GetHostData(element);
                                }
                                catch
                                {
                                }

                                // Built once and reused by every per-solid query.
                                List<ElementId> exludeExceptIDs = new List<ElementId>();
                                if (elementInfoCS != null && elementInfoCS.HostElement != null && elementInfoCS.HostElement.Id != null)
                                {
                                    exludeExceptIDs.Add(elementInfoCS.HostElement.Id);
                                }
                                exludeExceptIDs.Add(element.Id);

                                // One query per solid; insertedElements spans the loop, so an
                                // element hit by several solids is added once.
                                foreach (Solid proximitySolid in proximitySolids)
                                {
                                    if (proximitySolid != null)
                                    {
                                        ElementIntersectsSolidFilter elementIntersectsSolidFilter1 = new ElementIntersectsSolidFilter(proximitySolid);
                                        IList<Element> interferedElements = new FilteredElementCollector(element.Document, elementIds).Excluding(exludeExceptIDs).WherePasses(elementIntersectsSolidFilter1).ToElements();


                                        if (interferedElements != null && interferedElements.Count > 0)
                                        {
                                            if (intersectingElements == null) intersectingElements = new List<Element>();
                                            foreach (Element clashingElement in interferedElements)
                                            {
                                                try
                                                {
                                                    // No self-id test here because the collector already
                                                    // excludes the element.
                                                    if (clashingElement != null && clashingElement.Id != null && insertedElements.Contains(clashingElement.Id.IntOrLong()) == false)
                                                    {
                                                        intersectingElements.Add(clashingElement);
                                                        insertedElements.Add(clashingElement.Id.IntOrLong());
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                        // Each filter is disposed after its query, and the
                                        // returned list is emptied after its elements are copied.
                                        elementIntersectsSolidFilter1.Dispose();
                                        if (interferedElements != null)
                                            interferedElements.Clear();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch { }
        }

        #region Obsolete Code
        /// <summary>
        /// Builds a cylinder around a straight location curve: a circle at the start point, across
        /// the line, extruded along the line for its full length. Elements whose location curve is
        /// not a Line get null.
        /// </summary>
        private Solid GetProximilitySolidRound(RuleParameterSet ruleParameterSet, Element element)
        {
            // The radius comes from the rule parameter set, with 0 as the second argument.
            double radius = ruleParameterSet.GetValueDouble1(InterferenceCheckConstants.Radius_ParameterName, 0);

            if (LanmeNo.Geometry.LocationUtils.GetLocationCurveCurve(element) is Autodesk.Revit.DB.Line line)
            {
                XYZ startPoint = LanmeNo.Geometry.CurveUtils.GetEndPoint(line, 0);
                XYZ vectorOfLine = line.GetVectorOfCurve();
                // Both cross products are perpendicular to the line direction, and the second is
                // also perpendicular to the first, so together they span the circle's plane at the
                // start point.
                XYZ tempVector1 = vectorOfLine.CrossProduct(XYZ.BasisZ);
                XYZ tempVector2 = vectorOfLine.CrossProduct(tempVector1);
                return GeometryCreationUtilities.CreateExtrusionGeometry(element.Document.Application.GetCircle(startPoint, radius, tempVector1, tempVector2), vectorOfLine, line.Length);
            }
            return null;
        }
        /// <summary>
        /// Builds the same bounding-box cylinder around the insertion point as the sprinkler check,
        /// but the radius and height minimums come from rule parameters. The circle lies in the
        /// instance's X and Y plane and is extruded along its Z axis.
        /// </summary>
        private static Solid GetProximilitySolidRound(RuleParameterSet ruleParameterSet, BoundingBoxXYZ eBBox, Element familyInstance, Transform instanceTransform)
        {
            double radius = ruleParameterSet.GetValueDouble1(InterferenceCheckConstants.Radius_ParameterName, 0);
            double height = ruleParameterSet.GetValueDouble1(InterferenceCheckConstants.Height_ParameterName, 0);
            // The element must be point-based; otherwise point is null and the next line throws to
            // the caller, as nothing here catches it.
            LocationPoint point = familyInstance.Location as LocationPoint;
            XYZ insertionPoint = point.Point;
            XYZ min = eBBox.Min;
            XYZ max = eBBox.Max;

            // Get the max proximity
            double distanceRadius = new XYZ(max.X, max.Y, min.Z).DistanceTo(min);
            distanceRadius = distanceRadius / 2d;
            // Example: a half-diagonal of 0.3 against a rule radius of 0.5 becomes 0.5.
            if (distanceRadius < radius)
            {
                distanceRadius = radius;
            }

            // Get the max height
            double distanceHeight = new XYZ(min.X, min.Y, max.Z).DistanceTo(min);
            // Example: a box height of 0.4 against a rule height of 0.2 stays 0.4, because the
            // rule value is only a minimum.
            if (distanceHeight < height)
            {
                distanceHeight = height;
            }

            return GeometryCreationUtilities.CreateExtrusionGeometry(familyInstance.Document.Application.GetCircle(insertionPoint, distanceRadius, instanceTransform.BasisX, instanceTransform.BasisY), instanceTransform.BasisZ, distanceHeight);
        }
        /// <summary>
        /// Runs the clash query that the public methods write out inline: candidates limited to
        /// elementIds, element and host excluded, hits appended once. The caller supplies
        /// insertedElements, so repeated calls for several solids still add each element only once.
        /// </summary>
        private void GetIntersectElements(Element element, ref List<Element> intersectingElements, HashSet<long> insertedElements, Solid proximitySolid, List<ElementId> elementIds)
        {
            // Get the intersecting elements.
            FilteredElementCollector intersectingElementsCollec = new FilteredElementCollector(element.Document, elementIds);
            List<ElementId> exludeExceptIDs = new List<ElementId>();
            try
            {
                // A host lookup failure is caught here, so the query still runs with only the
                // element excluded.
                ElementInfoCS elementInfoCS = ElementExtentions.ElementInfoCS.GetHostData(element);
                if (elementInfoCS != null && elementInfoCS.HostElement != null && elementInfoCS.HostElement.Id != null)
                {
                    exludeExceptIDs.Add(elementInfoCS.HostElement.Id);
                }
            }
            catch
            {
            }
            exludeExceptIDs.Add(element.Id);
            // Excluding narrows this same collector, so its return value is not kept.
            intersectingElementsCollec.Excluding(exludeExceptIDs);
            IList<Element> interferedElements = intersectingElementsCollec.WherePasses(new ElementIntersectsSolidFilter(proximitySolid)).ToElements();
            if (interferedElements != null && interferedElements.Count > 0)
            {
                if (intersectingElements == null) intersectingElements = new List<Element>();
                foreach (Element clashingElement in interferedElements)
                {
                    try
                    {
                        // Skips the element's own id and ids already in the shared set; an
                        // exception on one element skips only that element.
                        if (clashingElement != null && clashingElement.Id != null && clashingElement.Id.IntOrLong() != element.Id.IntOrLong() && insertedElements.Contains(clashingElement.Id.IntOrLong()) == false)
                        {
                            intersectingElements.Add(clashingElement);
                            insertedElements.Add(clashingElement.Id.IntOrLong());
                        }
                    }
                    catch { }
                }
                interferedElements.Clear();
            }

            // Releases the collector after the hits are copied; the inline filter is not disposed
            // here.
            intersectingElementsCollec.Dispose();
        }
        #endregion
    }
}
