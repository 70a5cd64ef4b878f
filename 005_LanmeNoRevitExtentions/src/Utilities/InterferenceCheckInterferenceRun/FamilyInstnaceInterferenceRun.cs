/*
 * Finds the model elements that clash with a given family instance, using one of two checks. Both
 * checks look up which space the instance belongs to and test only the element ids listed for that
 * space. They exclude the instance itself and, where it can be read, its host. The results are
 * appended to the caller's list without repeats within one call. The general check intersects each
 * of the instance's own solids. The sprinkler check builds a circular extrusion at the first
 * connector and intersects that instead. Any exception ends a call quietly, and the list keeps
 * whatever was added before it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun
{
    public class FamilyInstnaceInterferenceRun : IInterferenceRun, LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable.IInterferenceRun
    {
        /// <summary>
        /// Holds 500 passed through DUT_MILLIMETERS_ToApi. The sprinkler check does not read this
        /// field; it uses its own defaultRadius argument as the minimum radius.
        /// </summary>
        public double DefaultRadius = UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(500);

        /// <summary>
        /// Each non-null solid of the instance is tested separately against the elements of its
        /// space, and hits are merged into intersectingElements. The list is created when it is
        /// null. Nothing is cleared, so results from earlier calls stay in it.
        /// </summary>
        public void RunInterferenceCheckForElement(Element element, ref List<Element> intersectingElements, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
        {
            // Duplicates are filtered only against ids added during this call, because one element
            // can intersect several solids. Elements already in intersectingElements from an
            // earlier call are not checked.
            HashSet<long> hashInsertedIntersectingElements = new HashSet<long>();

            try
            {
                if (element is not null && element is FamilyInstance)
                {
                    if (element is FamilyInstance familyInstance)
                    {
                        // The indexer throws when the instance has no space entry. The outer catch
                        // then ends the method with no results.
                        long spaceId = elementSpaceDictionary[familyInstance.Id.IntOrLong()];

                        List<ElementId> elementsInSpaceId = spaceElementsDictionary[spaceId];

                        // The Count check keeps an empty id set from ever reaching the
                        // FilteredElementCollector built from it.
                        if (elementsInSpaceId is not null && elementsInSpaceId.Count > 0)
                        {
                            List<Solid> solids = SolidUtilities.GetSolids(familyInstance, false);

                            if (solids is not null && solids.Count > 0)
                            {
                                ElementInfoCS hostElementData = null;

                                // If the host lookup fails, hostElementData stays null and only
                                // the instance itself is excluded.
                                try
                                {
                                    hostElementData = ElementInfoCS.GetHostData(familyInstance);
                                }
                                catch
                                {
                                }

                                foreach (Solid solid in solids)
                                {
                                    if (solid != null)
                                    {
                                        // A new collector is built for every solid because
                                        // WherePasses narrows a collector in place. Reusing one
                                        // would stack the solid filters of earlier iterations.
                                        FilteredElementCollector filterCollector = new FilteredElementCollector(familyInstance.Document, elementsInSpaceId);

                                        List<ElementId> excludedIds = new List<ElementId>();

                                        if (hostElementData is not null && hostElementData.HostElement is not null && hostElementData.HostElement.Id != null)
                                        {
                                            excludedIds.Add(hostElementData.HostElement.Id);
                                        }

                                        // Without this exclusion the instance would always
                                        // intersect its own solid.
                                        excludedIds.Add(familyInstance.Id);

                                        filterCollector.Excluding(excludedIds);

                                        ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(solid);

                                        IList<Element> elements = filterCollector.WherePasses(filter).ToElements();

                                        if (elements is not null && elements.Count > 0)
                                        {
                                            if (intersectingElements is null)
                                            {
                                                intersectingElements = new List<Element>();
                                            }

                                            foreach (Element elem in elements)
                                            {
                                                try
                                                {
                                                    // A failure while reading one result is caught here,
                                                    // so only that element is skipped and the loop goes
                                                    // on.
                                                    if (elem is not null && elem.Id != null && !hashInsertedIntersectingElements.Contains(elem.Id.IntOrLong()))
                                                    {
                                                        intersectingElements.Add(elem);
                                                        hashInsertedIntersectingElements.Add(elem.Id.IntOrLong());
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }

                                        // The collector and filter are disposed at the end of each
                                        // solid's pass. An exception earlier in the pass skips
                                        // this and goes straight to the outer catch.
                                        filterCollector.Dispose();
                                        filter.Dispose();

                                        if (elements is not null)
                                        {
                                            elements.Clear();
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
        }

        /// <summary>
        /// Builds a circular extrusion at the instance's first connector and collects the elements
        /// in the same space that intersect it. The element must be a FamilyInstance with a
        /// LocationPoint and a bounding box. The radius comes from the bounding box and is never
        /// smaller than defaultRadius. The depth is the distance to the nearest face found along
        /// the connector axis, or else the box height.
        /// </summary>
        public void RunInterferenceCheckForSelectedSprinkler(Element element, ref List<Element> intersectingElements, double defaultRadius, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
        {
            HashSet<long> hashInsertedIntersectingElements = new HashSet<long>();
            try
            {
                if (element is not null && element is FamilyInstance && element.Location is not null && element.Location is LocationPoint)
                {
                    // Passing null asks for the model bounding box instead of one tied to a view.
                    BoundingBoxXYZ bboxXYZ = element.get_BoundingBox(null);

                    if (bboxXYZ is not null)
                    {
                        FamilyInstance familyInstance = element as FamilyInstance;

                        if (familyInstance is not null)
                        {
                            // If MEPModel is null this line throws, and the outer catch ends the
                            // method with no results.
                            ConnectorManager ductMepManager = familyInstance.MEPModel.ConnectorManager;

                            if (ductMepManager is not null && ductMepManager.Connectors is not null && ductMepManager.Connectors.Size > 0)
                            {
                                Connector connector = null;

                                // Only the first non-null connector is used. Every later step
                                // takes its axis and origin from it.
                                foreach (Connector connectors in ductMepManager.Connectors)
                                {
                                    if (connectors is not null)
                                    {
                                        connector = connectors;
                                        break;
                                    }
                                }

                                if (connector is not null)
                                {
                                    long spaceId = elementSpaceDictionary[familyInstance.Id.IntOrLong()];

                                    List<ElementId> elementsInSpaceId = spaceElementsDictionary[spaceId];

                                    if (elementsInSpaceId is not null && elementsInSpaceId.Count > 0)
                                    {
                                        XYZ elementLocation = (familyInstance.Location as LocationPoint).Point;

                                        XYZ min = bboxXYZ.Min;
                                        XYZ max = bboxXYZ.Max;

                                        // The distance from min to (max.X, max.Y, min.Z) is the
                                        // box's diagonal in plan. For a 0.6 by 0.8 box it is 1.0,
                                        // so the radius becomes 0.5, unless defaultRadius is
                                        // larger.
                                        double radius = new XYZ(max.X, max.Y, min.Z).DistanceTo(min);
                                        radius = radius / 2;
                                        if (radius < defaultRadius)
                                        {
                                            radius = defaultRadius;
                                        }

                                        // This is the distance from min to (min.X, min.Y, max.Z),
                                        // which is the box height. It serves as the extrusion
                                        // depth when no face qualifies below.
                                        double distance = new XYZ(min.X, min.Y, max.Z).DistanceTo(min);

                                        List<Face> facesList = FaceUtils.GetFacesAll(familyInstance);

                                        if (facesList is not null && facesList.Count > 0)
                                        {
                                            foreach (Face face in facesList)
                                            {
                                                // The connector origin is projected onto each face
                                                // in turn, and the first face that passes both tests
                                                // below sets the depth.
                                                XYZ point = ProjectionUtils.GetPointProjected(face, connector.Origin);

                                                if (point is not null)
                                                {
                                                    double distance1 = point.DistanceTo(connector.Origin);

                                                    // Projections within 0.004 of the origin are
                                                    // skipped. These are faces the connector origin
                                                    // already lies on, which would give a near-zero
                                                    // depth.
                                                    if (point is not null && distance1 > 0.004)
                                                    {
                                                        // A face qualifies only if the offset to it runs
                                                        // parallel or antiparallel to the connector's Z
                                                        // axis, so the depth is measured along that axis.
                                                        if ((point - connector.Origin).Normalize().IsAlmostEqualTo(connector.CoordinateSystem.BasisZ) || (point - connector.Origin).Normalize().IsAlmostEqualTo(-connector.CoordinateSystem.BasisZ))
                                                        {
                                                            distance = distance1;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        CurveLoop curveLoop = new CurveLoop();

                                        _ = familyInstance.Document.Application;

                                        // The plane is built from the reversed connector Z axis
                                        // and the connector origin, so the circle is centred on
                                        // the connector.
                                        Plane plane = LanmeNo.Geometry.PlaneUtils.NewPlane(familyInstance.Document.Application.Create, -connector.CoordinateSystem.BasisZ, connector.Origin);

                                        // Two half arcs, from 0 to π and from π to 2π, are joined
                                        // into one closed circle. The CurveLoop is built from
                                        // these two pieces.
                                        Autodesk.Revit.DB.Arc arcNew = LanmeNo.Geometry.CurveUtils.NewArc(plane, radius, 0.0, Math.PI);
                                        Autodesk.Revit.DB.Arc arcNew1 = LanmeNo.Geometry.CurveUtils.NewArc(plane, radius, Math.PI, Math.PI + Math.PI);

                                        curveLoop.Append(arcNew);

                                        curveLoop.Append(arcNew1);

                                        // Extruding the circle along the reversed connector axis
                                        // by distance gives a cylinder of the chosen radius. It
                                        // reaches from the connector to the face found above, or
                                        // as deep as the box height.
                                        Solid solidSphere = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>
                                        {
                                            curveLoop
                                        }, -connector.CoordinateSystem.BasisZ, distance);

                                        FilteredElementCollector filterCollector = new FilteredElementCollector(familyInstance.Document, elementsInSpaceId);

                                        List<ElementId> excludedIds = new List<ElementId>();

                                        try
                                        {
                                            ElementInfoCS hostElementData = ElementInfoCS.GetHostData(familyInstance);

                                            // The host is excluded only when its id is valid. A
                                            // failed host lookup is swallowed and leaves only the
                                            // instance excluded.
                                            if (hostElementData is not null && hostElementData.HostElement is not null && hostElementData.HostElement.Id != ElementId.InvalidElementId)
                                            {
                                                excludedIds.Add(hostElementData.HostElement.Id);
                                            }
                                        }
                                        catch
                                        {
                                        }


                                        excludedIds.Add(familyInstance.Id);

                                        filterCollector.Excluding(excludedIds);

                                        ElementIntersectsSolidFilter filter = new ElementIntersectsSolidFilter(solidSphere);

                                        IList<Element> elements = filterCollector.WherePasses(filter).ToElements();

                                        if (elements is not null && elements.Count > 0)
                                        {
                                            if (intersectingElements is null)
                                            {
                                                intersectingElements = new List<Element>();
                                            }

                                            foreach (Element elem in elements)
                                            {
                                                try
                                                {
                                                    // The instance's own id is checked again here as
                                                    // well as through the collector exclusion. Invalid
                                                    // ids and ids already added in this call are
                                                    // dropped.
                                                    if (elem is not null && elem.Id is not null && elem.Id != ElementId.InvalidElementId && elem.Id.IntOrLong() != element.Id.IntOrLong() && !hashInsertedIntersectingElements.Contains(elem.Id.IntOrLong()))
                                                    {
                                                        intersectingElements.Add(elem);
                                                        hashInsertedIntersectingElements.Add(elem.Id.IntOrLong());
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }

                                        // The extrusion solid is disposed together with the
                                        // collector and filter. An earlier exception skips all
                                        // three disposals.
                                        filterCollector.Dispose();
                                        filter.Dispose();
                                        solidSphere.Dispose();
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
    }
}
