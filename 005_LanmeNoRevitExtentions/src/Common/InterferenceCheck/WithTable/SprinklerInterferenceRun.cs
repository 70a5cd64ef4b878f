/*
 * Finds the elements that clash with a given element, searching only among the elements recorded
 * for the space that holds it. Two lookup tables drive every search: one maps an element id to its
 * host space id, and the other maps a space id to the element ids in that space. The
 * selected-sprinkler check builds a flat cylinder around the element's location point and tests it
 * against those candidates. The element check instead tests each of the element's own solids. Both
 * checks leave out the element and its host, and append each hit once to a list supplied by the
 * caller.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.SpfApplication;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable{

public class SprinklerInterferenceRun:IInterferenceRun
{
    /// <summary>
    /// Search radius of 500 mm, converted by the unit extension into API length units; the
    /// selected-sprinkler check takes its radius from its own defaultRadius argument instead.
    /// </summary>
    public double DefaultRadius = 500.0.DUT_MILLIMETERS_ToApi();

    public SprinklerInterferenceRun()
    {
    }
    
    /// <summary>
    /// Tests a cylinder centred on the element's location point against the elements of its host
    /// space. The radius is half the plan diagonal of the bounding box, but never less than
    /// defaultRadius, and the height is the box height. Any exception stops the check quietly, so
    /// the caller only sees hits gathered before the failure.
    /// </summary>
    public void RunInterferenceCheckForSelectedSprinkler(Autodesk.Revit.DB.Element element,
        [AllowNull] ref List<Autodesk.Revit.DB.Element> intersectingElements,double defaultRadius,
        Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
    {
        // The set is new on each call, so it stops repeats within this call only, not against
        // entries the caller's list already holds.
        var totalIntersectingElementsNames = new HashSet<long>();
        try
        {
            // The cylinder is centred on a location point, so elements without a LocationPoint
            // (for example, curve-based ones) are skipped here.
            if (element != null && element is FamilyInstance && element.Location != null && element.Location

                    is LocationPoint)
            {
                // Passing a null view returns the model-space bounding box, which is used below
                // for both the radius and the extrusion height.
                var boundingBoxXYZ = element.get_BoundingBox(null);
                if (boundingBoxXYZ != null)
                {
                    var instance = element as FamilyInstance;
                    if (instance != null)
                    {
                        // BasisZ of the instance transform sets the extrusion direction, so the
                        // cylinder follows the instance's own up axis even when it is tilted.
                        var transform = instance.GetTransform();
                        if (transform != null && transform.BasisZ != null)
                        {
                            //STEP-0 
                            var hostSpaceId = elementSpaceDictionary[instance.Id.IntOrLong()];

                            // Both lookups use the dictionary indexer, so an element or space
                            // missing from a table throws; the outer catch swallows this and
                            // nothing is added.
                            var searchElements = spaceElementsDictionary[hostSpaceId];

                            if (searchElements != null && searchElements.Count > 0)
                            {
                                var xyz2 = (instance.Location as LocationPoint).Point;
                                var min = boundingBoxXYZ.Min;
                                var max = boundingBoxXYZ.Max;
                                // Distance from min to (max.X, max.Y, min.Z) is the plan diagonal;
                                // for min (0,0,0) and max (4,3,2) it is 5, halved to 2.5, and is
                                // then raised to defaultRadius only if it falls below that.
                                var distanceTo = new XYZ(max.X, max.Y, min.Z).DistanceTo(min);
                                distanceTo /= 2.0;
                                if (distanceTo < defaultRadius)
                                {
                                    distanceTo = defaultRadius;
                                }
                                // Box height from min to (min.X, min.Y, max.Z); for the example
                                // box above this is 2, used as the extrusion distance.
                                var distanceTo2 = new XYZ(min.X, min.Y, max.Z).DistanceTo(min);
                                var curveLoop = new CurveLoop();
                                var application = instance.Document.Application;
                                // Two half-arcs, from 0 to π and from π to 2π in the world XY
                                // directions, join into one closed circle through the location
                                // point, which the CurveLoop needs to form a profile.
                                var arc = CurveUtils.NewArc(xyz2, distanceTo, 0.0, 3.141592653589793, 
                                    XYZ.BasisX, 
                                XYZ.BasisY);
                                var arc2 = CurveUtils.NewArc(xyz2, distanceTo, 3.141592653589793,
                                    6.283185307179586, XYZ.BasisX,
                                    XYZ.BasisY);
                                curveLoop.Append((Curve)arc);
                                curveLoop.Append((Curve)arc2);
                                // Extrudes the circle from the plane of the location point along
                                // BasisZ by the box height, giving the solid used as the clash
                                // volume.
                                var doModifyDirectShapeData = GeometryCreationUtilities.CreateExtrusionGeometry((IList<CurveLoop>)new List<CurveLoop>
                                        { curveLoop }, transform.BasisZ, distanceTo2);
                                //STEP-3 
                                var hostElementIDs = new List<ElementId>();

                                // Built on the id list, this collector only considers the
                                // candidates of the host space rather than the whole document.
                                var filteredElementCollector =
                                    new FilteredElementCollector(instance.Document, searchElements);
                                try
                                {
                                    // The host lookup may throw or find nothing; either way the
                                    // search goes on without excluding a host.
                                    var ifcElementInfo = ElementInfoCS.GetHostData(instance);
                                    if (ifcElementInfo != null && ifcElementInfo.HostElement != null 
                                                               && ifcElementInfo.HostElement.Id
                                                               !=
                                                               ElementId.InvalidElementId)
                                    {
                                        hostElementIDs.Add(ifcElementInfo.HostElement.Id);
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
                                // The instance's own id is always added, so the exclusion list is
                                // never empty.
                                hostElementIDs.Add(instance.Id);
                                
                                // Keeps the sprinkler and its host from reporting themselves as
                                // clashes, since both normally touch the cylinder.
                                filteredElementCollector.Excluding(hostElementIDs);

                                var solidFilter = new ElementIntersectsSolidFilter(doModifyDirectShapeData);
                                var filteredList = filteredElementCollector.WherePasses
                                    (solidFilter).ToElements();
                                if (filteredList != null && filteredList.Count > 0)
                                {
                                    // The caller's list is created only when there is at least one
                                    // hit; if the caller passed null and nothing clashes, it stays
                                    // null.
                                    if (intersectingElements == null)
                                    {
                                        intersectingElements = new List<Autodesk.Revit.DB.Element>();
                                    }

                                    foreach (var ele in filteredList)
                                    {
                                        try
                                        {
                                            // Skips invalid ids, the source element and ids
                                            // already added; each element's failure is caught on
                                            // its own, so one bad element does not stop the rest.
                                            if (ele != null && ele.Id != ElementId.InvalidElementId
                                                            && ele.Id.IntOrLong() != element.Id.IntOrLong()
                                                            && !totalIntersectingElementsNames.Contains(ele.Id.IntOrLong()
                                                            ))
                                            {
                                                intersectingElements.Add(ele);
                                                totalIntersectingElementsNames.Add(ele.Id.IntOrLong());
                                            }
                                        }
                                        catch
                                        {
                                            //Ignored
                                        }

                                    }
                                }

                                // Releases the collector, filter and solid once the hits are
                                // copied; these lines run only when no exception occurs earlier.
                                filteredElementCollector.Dispose();
                                solidFilter.Dispose();
                                doModifyDirectShapeData.Dispose();
                            }
                        }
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
    /// Same host-space search as above, but uses the instance's actual solids instead of a
    /// generated cylinder. It queries one collector for each solid and merges the hits, with no
    /// duplicates within the call.
    /// </summary>
    public void RunInterferenceCheckForElement(Element element,
        [AllowNull] ref List<Element> intersectingElements,
        Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary)
    {
        var totalIntersectingElementsNames = new HashSet<long>();
        try
        {
            if (element != null && element is FamilyInstance)
            {
                var instance = element as FamilyInstance;
                if (instance != null)
                {
                    //STEP-0 
                    var hostSpaceId = elementSpaceDictionary[instance.Id.IntOrLong()];

                    var searchElements = spaceElementsDictionary[hostSpaceId];

                    if (searchElements != null && searchElements.Count > 0)
                    {
                        // Non-opaque solids are requested, so transparent geometry also takes part
                        // in the clash test.
                        var solids = instance.GetSolids(isOpaque: false);
                        if (solids != null && solids.Count > 0)
                        {
                            //STEP-3 
                            var hostElementIDs = new List<ElementId>();
                            // A failed host lookup leaves ifcElementInfo null, so only the
                            // instance itself is excluded.
                            ElementInfoCS ifcElementInfo = null;
                            try
                            {
                                ifcElementInfo = ElementInfoCS.GetHostData(instance);
                            }
                            catch
                            {
                                // ignored
                            }

                            if (ifcElementInfo != null && ifcElementInfo.HostElement != null
                                                       && ifcElementInfo.HostElement.Id != null)
                            {
                                hostElementIDs.Add(ifcElementInfo.HostElement.Id);
                            }

                            hostElementIDs.Add(instance.Id);

                            // ElementIntersectsSolidFilter takes a single solid, so each solid
                            // needs its own filter and collector; a collector cannot be reused
                            // after it has been filtered.
                            foreach (var solid in solids)
                            {
                                if (solid != null)
                                {
                                    var intersectsSolidFilter = new ElementIntersectsSolidFilter(solid);
                                    var filteredList = new FilteredElementCollector(instance.Document, searchElements)
                                        .Excluding(hostElementIDs).WherePasses
                                    (intersectsSolidFilter).ToElements();
                                    if (filteredList != null && filteredList.Count > 0)
                                    {
                                        if (intersectingElements == null)
                                        {
                                            intersectingElements = new List<Autodesk.Revit.DB.Element>();
                                        }

                                        foreach (var ele in filteredList)
                                        {
                                            try
                                            {
                                                // The shared set means an element that meets several
                                                // solids of the instance is added only once.
                                                if (ele != null && ele.Id != null
                                                                && !totalIntersectingElementsNames.Contains(ele.Id
                                                                    .IntOrLong()))
                                                {
                                                    intersectingElements.Add(ele);
                                                    totalIntersectingElementsNames.Add(ele.Id.IntOrLong());
                                                }
                                            }
                                            catch
                                            {
                                                // ignored
                                            }
                                        }
                                    }

                                    // Disposes each filter once its solid has been processed, and
                                    // clears the returned list so it holds no references.
                                    intersectsSolidFilter.Dispose();
                                    if (filteredList != null)
                                    {
                                        filteredList.Clear();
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
            // ignored
        }

    }
}

}
