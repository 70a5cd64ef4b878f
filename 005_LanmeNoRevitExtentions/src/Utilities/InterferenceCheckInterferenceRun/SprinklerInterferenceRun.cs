/*
 * Finds model elements that clash with a sprinkler family instance, searching only the elements
 * recorded for the sprinkler's space. Each method first reads the sprinkler's space id from
 * elementSpaceDictionary and then reads that space's candidate ids from spaceElementsDictionary.
 * It then builds one or more test solids and runs an ElementIntersectsSolidFilter over a collector
 * limited to those candidates, with the sprinkler and its host left out. Hits are appended to the
 * caller's list, which is created if it is null, and a local id set keeps each hit to one entry.
 * All exceptions are swallowed, so on failure the list keeps whatever was added before the error.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Utilities.InterferenceCheckInterferenceRun
{
    /// <summary>
    /// Interference strategy for sprinklers; both entry points only add to the list passed by ref
    /// and never remove from it.
    /// </summary>
    public class SprinklerInterferenceRun : IInterferenceRun
    {
        /// <summary>
        /// 500 millimetres converted to API length units by the helper; the methods below read
        /// their minimum radius from the defaultRadius argument instead.
        /// </summary>
        public double DefaultRadius = UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(500d);
        /// <summary>
        /// Builds a cylinder around the sprinkler's insertion point, sized from its bounding box,
        /// and collects same-space candidates that intersect it. The element must be a
        /// FamilyInstance with a point location and a bounding box; anything else returns without
        /// touching the list.
        /// </summary>
        public void RunInterferenceCheckForSelectedSprinkler(Element element, ref List<Element> intersectingElements, double defaultRadius, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
        {
            // Lives only for this call, so it prevents duplicates among the hits found here, not
            // against elements the list already held.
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
                            Transform instanceTransform = familyInstance.GetTransform();
                            if (instanceTransform != null && instanceTransform.BasisZ != null)
                            {
                                // A sprinkler or space missing from the dictionaries throws
                                // KeyNotFoundException here, and the outer catch turns that into a
                                // silent return.
                                long speceElementId = elementSpaceDictionary[familyInstance.Id.IntOrLong()];
                                List<ElementId> elementIds = spaceElementsDictionary[speceElementId];
                                if (elementIds != null && elementIds.Count > 0)
                                {
                                    XYZ insertionPoint = (familyInstance.Location as LocationPoint).Point;

                                    XYZ min = elementBoundingBox.Min;
                                    XYZ max = elementBoundingBox.Max;

                                    // Get the max proximity
                                    double radius = new XYZ(max.X, max.Y, min.Z).DistanceTo(min);
                                    // The line above measures the plan diagonal of the box, and
                                    // halving it gives the radius. Example: a 0.6 by 0.8 box has a
                                    // diagonal of 1.0, so the radius is 0.5; if defaultRadius is
                                    // larger it replaces that value, so the cylinder never drops
                                    // below the default.
                                    radius = radius / 2d;
                                    if (radius < defaultRadius)
                                    {
                                        radius = defaultRadius;
                                    }

                                    // Get the max height
                                    double height = new XYZ(min.X, min.Y, max.Z).DistanceTo(min);

                                    // The height above is max.Z minus min.Z, the full box height;
                                    // the profile below lies in the plane of the world X and Y
                                    // axes through the insertion point.
                                    CurveLoop tempLoop1 = new CurveLoop();

                                    Document doc = familyInstance.Document;
                                    Autodesk.Revit.ApplicationServices.Application application = doc.Application;

                                    // The half-arcs run from 0 to π and from π to 2π, so joined
                                    // end to end they close into one full circle of the chosen
                                    // radius, giving the extrusion a closed profile.
                                    Arc arc1 = LanmeNo.Geometry.CurveUtils.NewArc(insertionPoint, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY);
                                    Arc arc2 = LanmeNo.Geometry.CurveUtils.NewArc(insertionPoint, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY);

                                    tempLoop1.Append(arc1);
                                    tempLoop1.Append(arc2);

                                    // Extrudes the circle along the instance's own Z axis by the
                                    // box height, so the cylinder follows the family's orientation
                                    // from the insertion point.
                                    Solid proximitySolid =
                                        GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { tempLoop1 }, instanceTransform.BasisZ, height);
                                    // Passing the id list limits the collector to the space's
                                    // candidates rather than the whole document.
                                    FilteredElementCollector intersectingElementsCollec = new FilteredElementCollector(familyInstance.Document, elementIds);
                                    List<ElementId> exludeExceptIDs = new List<ElementId>();
                                    try
                                    {
                                        // A failure to read host data is caught here on its own,
                                        // so the sprinkler is still checked, just without its host
                                        // being excluded.
                                        LanmeNo.ElementExtentions.ElementInfoCS elementInfoCS = ElementExtentions.ElementInfoCS.GetHostData(familyInstance);
                                        if (elementInfoCS != null && elementInfoCS.HostElement != null && elementInfoCS.HostElement.Id != null)
                                        {
                                            exludeExceptIDs.Add(elementInfoCS.HostElement.Id);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // The sprinkler itself is always excluded, so its own geometry
                                    // never counts as a clash.
                                    exludeExceptIDs.Add(familyInstance.Id);
                                    // Excluding narrows this same collector, so its return value
                                    // does not need to be kept.
                                    intersectingElementsCollec.Excluding(exludeExceptIDs);
                                    ElementIntersectsSolidFilter proximityFilter = new ElementIntersectsSolidFilter(proximitySolid);
                                    IList<Element> interferedElements = intersectingElementsCollec.WherePasses(proximityFilter).ToElements();

                                    if (interferedElements != null && interferedElements.Count > 0)
                                    {
                                        // Created lazily so a caller may pass null and still
                                        // receive results.
                                        if (intersectingElements == null) intersectingElements = new List<Element>();
                                        foreach (Element clashingElement in interferedElements)
                                        {
                                            try
                                            {
                                                // Repeats the self check and skips ids already added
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
                                    }

                                    // Releases the native Revit objects once the hits are copied;
                                    // these lines are not reached if anything above throws.
                                    intersectingElementsCollec.Dispose();
                                    proximityFilter.Dispose();
                                    proximitySolid.Dispose();
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Uses the element's own solids as the test volumes instead of a generated cylinder, so
        /// only elements overlapping the family's real geometry are reported. The element must be a
        /// FamilyInstance with entries in both dictionaries.
        /// </summary>
        public void RunInterferenceCheckForElement(Element element, ref List<Element> intersectingElements, Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
        {

            HashSet<long> insertedElements = new HashSet<long>();
            try
            {
                if (element != null && element is FamilyInstance)
                {
                    FamilyInstance familyInstance = element as FamilyInstance;
                    if (familyInstance != null)
                    {
                        long speceElementId = elementSpaceDictionary[familyInstance.Id.IntOrLong()];
                        List<ElementId> elementIds = spaceElementsDictionary[speceElementId];
                        if (elementIds != null && elementIds.Count > 0)
                        {
                            // With no solids there is nothing to test, and the list is left
                            // untouched.
                            List<Solid> proximitySolids = SolidUtilities.GetSolids(familyInstance, false);
                            if (proximitySolids != null && proximitySolids.Count > 0)
                            {
                                ElementInfoCS elementInfoCS = null;
                                try
                                {
                                    elementInfoCS = ElementExtentions.ElementInfoCS.GetHostData(familyInstance);
                                }
                                catch
                                {
                                }

                                // Built once and shared by every per-solid query.
                                List<ElementId> exludeExceptIDs = new List<ElementId>();
                                if (elementInfoCS != null && elementInfoCS.HostElement != null && elementInfoCS.HostElement.Id != null)
                                {
                                    exludeExceptIDs.Add(elementInfoCS.HostElement.Id);
                                }
                                exludeExceptIDs.Add(familyInstance.Id);

                                // One query per solid; an element touching several solids is
                                // returned several times but added once, because insertedElements
                                // spans the whole loop.
                                foreach (Solid proximitySolid in proximitySolids)
                                {
                                    if (proximitySolid != null)
                                    {
                                        ElementIntersectsSolidFilter elementIntersectsSolidFilter1 = new ElementIntersectsSolidFilter(proximitySolid);
                                        IList<Element> interferedElements = new FilteredElementCollector(familyInstance.Document, elementIds).Excluding(exludeExceptIDs).WherePasses(elementIntersectsSolidFilter1).ToElements();


                                        if (interferedElements != null && interferedElements.Count > 0)
                                        {
                                            if (intersectingElements == null) intersectingElements = new List<Element>();
                                            foreach (Element clashingElement in interferedElements)
                                            {
                                                try
                                                {
                                                    // No self-id test is needed here because the
                                                    // collector already excludes the element.
                                                    if (clashingElement != null && clashingElement.Id != null && insertedElements.Contains(clashingElement.Id.IntOrLong()) == false)
                                                    {
                                                        intersectingElements.Add(clashingElement);
                                                        insertedElements.Add(clashingElement.Id.IntOrLong());
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                        // Each solid's filter is disposed before the next one is
                                        // made, and the returned list is emptied after its
                                        // elements have been copied.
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
    }//class
}
