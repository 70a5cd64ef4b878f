/*
 * Finds hosting relationships between Revit elements in both directions: the host of an instance,
 * opening, rebar or part, and the elements a host carries. Host lookups go through GetHost,
 * GetHostFromHostFace or GetElementHostSimple. The reverse searches do one of two things: ask a
 * HostObject for its inserts, or collect elements whose bounding box intersects the host's and
 * keep those whose resolved host id matches. The GetHostedElements methods recurse, breaking each
 * matched element into its lowest-level subcomponents and searching again with each subcomponent
 * as a host. Most methods catch every exception and return what they had gathered, so a failure
 * shows up as null, an empty list or a shorter list rather than as an exception.
 */
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils;

/// <summary>
/// Stateless static helpers; several are extension methods on Element, FamilySymbol, FamilyInstance
/// or List&lt;T&gt;.
/// </summary>
public static class HostUtils
{
    /// <summary>
    /// Returns the instance's Host, or null when the instance is null or reading Host throws.
    /// </summary>
    public static Element GetHost(FamilyInstance familyInstance)
    {
        try
        {
            if (familyInstance != null)
            {
                return familyInstance.Host;
            }
        }
        catch (Exception ex)
        {
        }

        return null;
    }

    /// <summary>
    /// Dispatches on runtime type. An Opening yields its own Host, a FamilyInstance goes to the
    /// overload above, and any other element type yields null.
    /// </summary>
    public static Element GetHost(Element openingOrInstance)
    {
        try
        {
            if (openingOrInstance is Opening)
            {
                return (openingOrInstance as Opening).Host;
            }

            if (openingOrInstance is FamilyInstance)
            {
                return GetHost(openingOrInstance as FamilyInstance);
            }
        }
        catch (Exception ex)
        {
        }

        return null;
    }

    /// <summary>
    /// Reads FAMILY_HOSTING_BEHAVIOR from the symbol's Family as an integer with -1 as the
    /// fallback. Only a non-negative value is cast to the enum, so a missing parameter or a read
    /// that throws leaves the result at None.
    /// </summary>
    public static FamilyHostingBehavior GetFamilyHostingBehavior(this FamilySymbol familySymbol)
    {
        var hostingBehavior = FamilyHostingBehavior.None;
        try
        {
            var intValue = ParameterUtilsAc.GetParameterValueAsInteger(
                familySymbol.Family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, -1);
            if (intValue >= 0) hostingBehavior = (FamilyHostingBehavior)intValue;
        }
        catch (Exception ex)
        {
        }

        return hostingBehavior;
    }

    /// <summary>
    /// Same reading as the FamilySymbol extension above, so a symbol and its family give the same
    /// answer.
    /// </summary>
    public static FamilyHostingBehavior GetFamilyHostingBehavior(Family family)
    {
        var hostingBehavior = FamilyHostingBehavior.None;
        try
        {
            var intValue = ParameterUtilsAc.GetParameterValueAsInteger(family, BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, -1);
            if (intValue >= 0) hostingBehavior = (FamilyHostingBehavior)intValue;
        }
        catch (Exception ex)
        {
        }

        return hostingBehavior;
    }

    /// <summary>
    /// Asks a HostObject for inserts with every FindInserts flag on: rectangular openings, shadows,
    /// embedded walls and shared embedded inserts. Each id is resolved to an element, and ids that
    /// resolve to null are dropped. A non-host element gives an empty list. A one-argument call
    /// binds here rather than to the overload below, because C# prefers the candidate that needs no
    /// default argument.
    /// </summary>
    public static List<Element> GetInserts(Element hostElement)
    {
        var inserts = new List<Element>();
        if (hostElement is HostObject)
        {
            var hostObject = hostElement as HostObject;
            var insertIds = hostObject.FindInserts(true, true, true, true);
            foreach (var item in insertIds)
            {
                var e = CollectorUtils.GetElement(hostObject.Document, item);
                if (e != null)
                {
                    inserts.Add(e);
                }
            }
        }

        return inserts;
    }

    /// <summary>
    /// Unlike the overload above, this one leaves shadows out when includeShadows is false. It also
    /// drops any insert whose own resolved host is a different element.
    /// </summary>
    public static List<Element> GetInserts(Element hostElement, bool includeShadows = true)
    {
        var inserts = new List<Element>();
        var hostObject = hostElement as HostObject;
        if (hostObject != null)
        {
            ICollection<ElementId> insertIds;
            insertIds = hostObject.FindInserts(true, includeShadows, true, true);

            foreach (var item in insertIds)
            {
                var e = CollectorUtils.GetElement(hostObject.Document, item);
                // Inserts whose host cannot be resolved are kept, since HasOtherHostThan only
                // objects to a known, different host.
                if (e != null && !HasOtherHostThan(e, hostElement)) inserts.Add(e);
            }
        }

        return inserts;
    }

    /// <summary>
    /// True only when a host is found and its id differs from testHost's; a null host counts as no
    /// conflict.
    /// </summary>
    static bool HasOtherHostThan(Element element, Element testHost)
    {
        var host = GetHost(element);
        return host != null && host.Id != testHost.Id;
    }


    /// <summary>
    /// Only the shadows flag of FindInserts is true, so rectangular openings, embedded walls and
    /// shared embedded inserts are left out.
    /// </summary>
    public static List<Element> GetShadowInserts(this Element hostElement)
    {
        var inserts = new List<Element>();
        var hostObject = hostElement as HostObject;
        if (hostObject != null)
        {
            ICollection<ElementId> insertIds;

            insertIds = hostObject.FindInserts(false, true, false, false);

            foreach (var item in insertIds)
            {
                var e = CollectorUtils.GetElement(hostObject.Document, item);
                if (e != null) inserts.Add(e);
            }
        }

        return inserts;
    }

    /// <summary>
    /// A face-hosted instance names its host through the HostFace reference, whose ElementId is
    /// resolved first. Host is the fallback when there is no face reference or the reference points
    /// to InvalidElementId. A null instance or an API exception yields null.
    /// </summary>
    public static Element GetHostFromHostFace(this FamilyInstance familyInstance)
    {
        try
        {
            if (familyInstance.HostFace != null && familyInstance.HostFace.ElementId != ElementId.InvalidElementId)
            {
                return CollectorUtils.GetElement(familyInstance.Document, familyInstance.HostFace.ElementId);
            }

            return familyInstance.Host;
        }
        catch (Exception ex)
        {
        }

        return null;
    }

    /// <summary>
    /// Candidates are curve-driven, non-type family instances whose bounding box intersects the
    /// host's outline. Of those, only instances whose Host has the host's id are kept. A null
    /// outline returns null, while an exception returns the instances gathered so far.
    /// </summary>
    public static List<FamilyInstance> GetHostedFamilyInstanceElementsSimple(Element hostElement)
    {
        var instances = new List<FamilyInstance>();
        try
        {
            var outline = hostElement.get_BoundingBox(null).GetOutline();
            if (outline == null) return null;
            var filter = new BoundingBoxIntersectsFilter(outline);
            var fec = new FilteredElementCollector(hostElement.Document).OfClass(typeof(FamilyInstance))
                .WhereElementIsCurveDriven().WhereElementIsNotElementType();
            fec.WherePasses(filter);
            foreach (var item in fec)
            {
                try
                {
                    var fi = item as FamilyInstance;
                    if (fi?.Host != null && fi.Host.Id == hostElement.Id) instances.Add(fi);
                }
                catch
                {
                }
            }
        }
        catch
        {
        }

        return instances;
    }

    /// <summary>
    /// Matches against a caller-supplied element list instead of a bounding-box search; an element
    /// counts as hosted when its host is any element of hostElements. The list is walked from the
    /// last index down. Windows and doors can be skipped by category, and openings are always
    /// skipped. Rebar matches through GetHostId, family instances through Host, parts through their
    /// part host, slab edges through a shared edge with a host floor, and anything else through
    /// getHostElementCS.
    /// </summary>
    public static List<Element> GetHostedElements<T>(
        this List<T> hostElements,
        Func<Element, Element> getHostElementCS,
        bool skipParts,
        bool skipWindowsDoors,
        IList<Element> allElements)
        where T : Element
    {
        var rebars = new List<Element>();
        try
        {
            for (var i = allElements.Count - 1; i >= 0; i--)
            {
                var el = allElements[i];
                try
                {
                    if (skipWindowsDoors && el.Category != null)
                    {
                        if (el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows ||
                            el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors) continue;
                    }

                    // Rebar subcomponents go straight into the result through the ref list, with
                    // no recursive pass below them.
                    if (el is Rebar)
                    {
                        var rebar = el as Rebar;
                        var rebarHostId = rebar.GetHostId();
                        if (hostElements.Any(h => h.Id == rebarHostId))
                            SubComponentsUtils.GetAllLowestLevelSubcomonents(rebar, ref rebars);
                    }
                    else if (el is FamilyInstance)
                    {
                        var fi = el as FamilyInstance;
                        // Each instance's subcomponent list is added to the result and is also
                        // passed back in as the new host list. This way, elements hosted by nested
                        // components are found at any depth, still drawn only from allElements.
                        if (fi.Host != null && hostElements.Any(h => h.Id == fi.Host.Id))
                        {
                            var familyInstanceSubcomponents = new List<Element>();
                            SubComponentsUtils.GetAllLowestLevelSubcomonents(fi,
                                ref familyInstanceSubcomponents);
                            rebars.AddRange(familyInstanceSubcomponents);
                            rebars.AddRange(GetHostedElements(familyInstanceSubcomponents, getHostElementCS, skipParts,
                                skipWindowsDoors, allElements));
                        }
                    }
                    else
                    {
                        if (el is Opening) continue;
                        // Starts true so that non-part elements pass the final check. For a part
                        // it becomes false when IsPartSplit reports true, and such a part is then
                        // given no host and is not collected.
                        var isElementPart = true;
                        Element host = null;
                        if (el.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Parts)
                        {
                            if (skipParts) continue;
                            var part = el as Part;
                            isElementPart = !PartUtilities.PartUtilities.IsPartSplit(part);

                            if (isElementPart) host = PartUtilities.PartUtilities.GetPartsHost(part);
                        }
                        else if (el is SlabEdge)
                        {
                            // Slab edges get no host lookup here. The first Floor among the hosts
                            // that shares an edge curve with the slab edge is taken as its host.
                            var hostSlabEdge = hostElements.Find(x =>
                                x is Floor && IsSlabEdgeHostebByElement(el, x));
                            if (hostSlabEdge != null) host = hostSlabEdge;
                        }
                        else
                        {
                            // Every remaining element type is resolved by the caller's function,
                            // which decides what counts as the host of those elements.
                            host = getHostElementCS(el);
                        }

                        if (host != null && hostElements.Any(h => h.Id == host.Id))
                            if (isElementPart)
                            {
                                var partSubcomponents = new List<Element>();
                                SubComponentsUtils.GetAllLowestLevelSubcomonents(el, ref partSubcomponents);
                                rebars.AddRange(partSubcomponents);
                                rebars.AddRange(GetHostedElements(partSubcomponents, getHostElementCS, skipParts,
                                    skipWindowsDoors, allElements));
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

        return rebars;
    }


    /// <summary>
    /// Same matching as the list-based overload, but for a single host. Candidates come from a
    /// bounding-box intersection with the host's outline, using a tolerance of 0.1 in Revit
    /// internal units. Cameras are filtered out. Recursion calls this same method with each
    /// subcomponent as the host, so every level runs a fresh collector query around that
    /// subcomponent's box. A null outline returns null.
    /// </summary>
    public static List<Element> GetHostedElements(this Element hostElement, Func<Element, Element> getHostElementCS,
        bool skipParts, bool skipWindowsDoors)
    {
        var rebars = new List<Element>();
        try
        {
            var outline = hostElement.get_BoundingBox(null).GetOutline();
            if (outline == null) return null;
            var filter = new BoundingBoxIntersectsFilter(outline, 0.1);
            var fec = new FilteredElementCollector(hostElement.Document).WhereElementIsNotElementType()
                .WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Cameras, true));

            // The second argument makes this an inverted category filter. When the host is itself
            // a part, all other parts are excluded from the candidates.
            if (hostElement.IsElementOfCategory(BuiltInCategory.OST_Parts))
                fec.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Parts, true));

            fec.WherePasses(filter);

            foreach (var item in fec)
            {
                try
                {
                    if (skipWindowsDoors && item.Category != null)
                    {
                        if (item.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows ||
                            item.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors) continue;
                    }

                    if (item is Rebar)
                    {
                        var rebar = item as Rebar;
                        // Rebar matches only when GetHostId equals this host's id, and its
                        // subcomponents are added without recursion.
                        if (rebar.GetHostId() == hostElement.Id)
                            SubComponentsUtils.GetAllLowestLevelSubcomonents(rebar, ref rebars);
                    }
                    else if (item is FamilyInstance)
                    {
                        var fi = item as FamilyInstance;
                        if (fi.Host != null && fi.Host.Id == hostElement.Id)
                        {
                            var familyInstanceSubcomponents = new List<Element>();
                            SubComponentsUtils.GetAllLowestLevelSubcomonents(fi,
                                ref familyInstanceSubcomponents);
                            rebars.AddRange(familyInstanceSubcomponents);
                            familyInstanceSubcomponents.ForEach(x =>
                            {
                                var hostedElements1 = GetHostedElements(x, getHostElementCS, skipParts,
                                    skipWindowsDoors);
                                rebars.AddRange(hostedElements1);
                            });
                        }
                    }
                    else
                    {
                        if (item is Opening) continue;
                        var isElementPart = true;
                        Element host = null;

                        if (item.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Parts)
                        {
                            if (skipParts) continue;
                            var part = item as Part;
                            isElementPart = !PartUtilities.PartUtilities.IsPartSplit(part);

                            if (isElementPart) host = PartUtilities.PartUtilities.GetPartsHost(part);
                        }
                        else if (item is SlabEdge)
                        {
                            // A slab edge counts as hosted when it shares at least one edge curve
                            // with this host, tested directly against the host instead of
                            // searching a list.
                            if (IsSlabEdgeHostebByElement(item, hostElement)) host = hostElement;
                        }
                        else
                        {
                            host = getHostElementCS(item);
                        }

                        // A split part reaches here with isElementPart false and no host, so it is
                        // dropped. A matched element's subcomponents are added, and each is then
                        // searched as a host in its own right.
                        if (host != null && host.Id == hostElement.Id && isElementPart)
                        {
                            var childSubcomponents = new List<Element>();
                            SubComponentsUtils.GetAllLowestLevelSubcomonents(item, ref childSubcomponents);
                            rebars.AddRange(childSubcomponents);
                            childSubcomponents.ForEach(x =>
                            {
                                var hostedElements1 = GetHostedElements(x, getHostElementCS, skipParts,
                                    skipWindowsDoors);
                                rebars.AddRange(hostedElements1);
                            });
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

        return rebars;
    }

    /// <summary>
    /// Two-argument form: skipWindowsDoors is fixed to true, so windows and doors are never
    /// returned through this overload.
    /// </summary>
    public static List<Element> GetHostedElements(this Element hostElement, Func<Element, Element> getHostElementCS,
        bool skipParts = false)
    {
        return GetHostedElements(hostElement, getHostElementCS, skipParts, true);
    }

    /// <summary>
    /// Wraps the single host in a list and calls the list-based overload with windows and doors
    /// skipped. Candidates come only from allElements, so no collector query runs at any depth.
    /// </summary>
    public static List<Element> GetHostedElements(Element hostElement, List<Element> allElements,
        Func<Element, Element> getHostElementCS, bool skipParts = false)
    {
        return GetHostedElements(new List<Element>() { hostElement }, getHostElementCS, skipParts, true, allElements);
    }

    /// <summary>
    /// Collects SlabEdge elements whose bounding box meets the element's outline within 0.1 and
    /// that share an edge curve with it. A null outline returns null, and an exception returns the
    /// edges found so far.
    /// </summary>
    static List<Element> GetSlabEdgesFromElement( Element el)
    {
        var list = new List<Element>();
        try
        {
            var outline = el.get_BoundingBox(null).GetOutline();
            if (outline == null) return null;
            var filter = new BoundingBoxIntersectsFilter(outline, 0.1);
            var fec = new FilteredElementCollector(el.Document).WhereElementIsNotElementType()
                .OfClass(typeof(SlabEdge));
            fec.WherePasses(filter);
            foreach (var item in fec)
            {
                if (IsSlabEdgeHostebByElement(item, el)) list.Add(item);
            }
        }
        catch
        {
        }

        return list;
    }

    /// <summary>
    /// Extracts the edges of both elements as curves and returns true when any slab-edge curve
    /// equals any curve of the other element within 0.0001. The same element passed twice, a null
    /// argument or a geometry exception gives false. The test compares every pair, so its cost
    /// grows with the product of the two curve counts.
    /// </summary>
    static bool IsSlabEdgeHostebByElement(Element slabEdge, Element el)
    {
        try
        {
            if (slabEdge != null && el != null && slabEdge.Id != el.Id)
            {
                var slabEdgeCurves = GeometryUtils.EdgeExtensionUtils.GetEdgesAsCurves(slabEdge, false);
                var elCurves = GeometryUtils.EdgeExtensionUtils.GetEdgesAsCurves(el, false);
                return slabEdgeCurves.Any(x => elCurves.Any(y => CurveUtils.IsCurvesEqual(x, y, 0.0001)));
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Reads the host's geometry as seen in view v and keeps the symbol element of each
    /// GeometryInstance whose category is Cornices. An exception, including one from a symbol with
    /// no category, ends the scan and returns the matches found before it.
    /// </summary>
    public static List<Element> GetSweeps(HostObject host, View v)
    {
        var list = new List<Element>();

        try
        {
            var opt = new Options();
            opt.View = v;
            var geoms = host.get_Geometry(opt).Where(x => x is GeometryInstance);
            foreach (var geom in geoms)
            {
                var instance = geom as GeometryInstance;
                // The symbol id from the instance geometry is looked up in the instance's own
                // document.
                var elSym = instance.GetDocument().GetElement(instance.GetSymbolGeometryId().SymbolId);
                if (elSym != null && elSym.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Cornices)
                    list.Add(elSym);
            }
        }
        catch
        {
        }


        return list;
    }

    /// <summary>
    /// Adds to the caller's dictionary the category of each element that meets this element's
    /// bounding box and whose resolved host is this element, keyed by category name. Dictionary.Add
    /// throws on a name already present, and the throw is caught. The first entry for a name
    /// therefore stays, and earlier contents are left in place.
    /// </summary>
    public static void FindWhatCategoriesElementHosts(Element element,
        ref Dictionary<string, Category> hostedCategories)
    {
        var boundingBox = element.get_BoundingBox(null);
        if (boundingBox != null)
        {
            // The outline is built from an enabled box, so a disabled box is switched on before
            // its Min and Max are read.
            if (!boundingBox.Enabled) boundingBox.Enabled = true;
            if (boundingBox.Enabled)
            {
                var outline = default(Outline);
                try
                {
                    outline = new(boundingBox.Min, boundingBox.Max);
                }
                catch
                {
                }

                var filter = new BoundingBoxIntersectsFilter(outline);
                var referenceElements =
                    new FilteredElementCollector(element.Document).WherePasses(filter).ToElements();
                var elementId = element.Id;
                foreach (var referenceElement in referenceElements)
                    if (IsElementHostedByOtherElement(referenceElement, elementId))
                    {
                        var elementCategory = referenceElement.Category;
                        if (elementCategory != null)
                            try
                            {
                                hostedCategories.Add(elementCategory.Name, elementCategory);
                            }
                            catch
                            {
                            }
                    }
            }
        }
    }

    /// <summary>
    /// List variant of the method above. Categories are compared by Id rather than by name, so a
    /// category already present is skipped by the check instead of by a caught throw.
    /// </summary>
    public static void FindWhatCategoriesElementHosts(Element element,
        ref List<Category> hostedCategories)
    {
        var boundingBox = element.get_BoundingBox(null);
        if (boundingBox != null)
        {
            if (!boundingBox.Enabled) boundingBox.Enabled = true;
            if (boundingBox.Enabled)
            {
                var outline = default(Outline);
                try
                {
                    outline = new(boundingBox.Min, boundingBox.Max);
                }
                catch
                {
                }

                var filter = new BoundingBoxIntersectsFilter(outline);
                var referenceElements =
                    new FilteredElementCollector(element.Document).WherePasses(filter).ToElements();
                var elementId = element.Id;
                foreach (var referenceElement in referenceElements)
                    if (IsElementHostedByOtherElement(referenceElement, elementId))
                    {
                        var elementCategory = referenceElement.Category;
                        if (elementCategory != null)
                            try
                            {
                                if (!hostedCategories.Any(x => x.Id == elementCategory.Id))
                                    hostedCategories.Add(elementCategory);
                            }
                            catch
                            {
                            }
                    }
            }
        }
    }

    /// <summary>
    /// Returns every element that meets this element's bounding box and whose host, as resolved by
    /// GetElementHostSimple, is this element. Candidates are collected from doc rather than from
    /// element.Document. With no bounding box the result is empty, and an exception returns the
    /// matches found so far.
    /// </summary>
    public static List<Element> FindElementsHostetByElement(this Element element, Document doc)
    {
        var list = new List<Element>();
        try
        {
            var boundingBox = element.get_BoundingBox(null);
            if (boundingBox != null)
            {
                if (!boundingBox.Enabled) boundingBox.Enabled = true;
                if (boundingBox.Enabled)
                {
                    var outline = default(Outline);
                    try
                    {
                        outline = new(boundingBox.Min, boundingBox.Max);
                    }
                    catch
                    {
                    }

                    var filter = new BoundingBoxIntersectsFilter(outline);
                    var referenceElements =
                        new FilteredElementCollector(doc).WherePasses(filter).ToElements();
                    var elementId = element.Id;
                    foreach (var referenceElement in referenceElements)
                        if (IsElementHostedByOtherElement(referenceElement, elementId))
                            list.Add(referenceElement);

                    return list;
                }
            }
        }
        catch
        {
        }

        return list;
    }

    /// <summary>
    /// Compares by id only; an element with no resolvable host is never a match.
    /// </summary>
    static bool IsElementHostedByOtherElement(Element element, ElementId neededHostId)
    {
        var host = GetElementHostSimple(element);
        return host != null && host.Id == neededHostId;
    }

    /// <summary>
    /// Tries HOST_ID_PARAM first and returns its element when the id resolves. Otherwise it falls
    /// back by type: a FamilyInstance's Host, then its SuperComponent when that is a
    /// FamilyInstance; an Opening's or DividedSurface's Host; or a Rebar's GetHost. Nested family
    /// components therefore count as hosted by their parent instance. Any other type, or no result,
    /// gives null.
    /// </summary>
    public static Element GetElementHostSimple(Element element)
    {
        try
        {
            Element host;
            var hostParameter = element.GetParameter(BuiltInParameter.HOST_ID_PARAM);
            if (hostParameter != null)
            {
                host = CollectorUtils.GetElement(element.Document, hostParameter.AsElementId());
                if (host != null) return host;
            }

            try
            {
                if (element is FamilyInstance)
                {
                    var fi = element as FamilyInstance;
                    if (fi.Host != null) return fi.Host;
                    if (fi.SuperComponent != null)
                    {
                        var sc = fi.SuperComponent;
                        if (sc is FamilyInstance) return sc;
                    }
                }
                else if (element is Opening)
                {
                    var op = element as Opening;
                    if (op.Host != null) return op.Host;
                }
                else if (element is DividedSurface)
                {
                    var ds = element as DividedSurface;
                    if (ds.Host != null) return ds.Host;
                }
                else if (element is Rebar)
                {
                    host = (element as Rebar).GetHost();
                    if (host != null) return host;
                }
            }
            catch
            {
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Matches by host face instead of by Host. Each curve-driven instance with a HostFace
    /// reference is kept when Document.GetElement on that reference yields the host's id. tolerance
    /// is passed to the bounding-box filter and defaults to 0. A null outline returns null.
    /// </summary>
    public static List<FamilyInstance> GetHostedByFaceFamilyInstanceElementsSimple(Element hostElement,
        double tolerance = 0)
    {
        var instances = new List<FamilyInstance>();
        try
        {
            var outline = hostElement.get_BoundingBox(null).GetOutline();
            if (outline == null) return null;
            var filter = new BoundingBoxIntersectsFilter(outline, tolerance);
            var fec = new FilteredElementCollector(hostElement.Document).OfClass(typeof(FamilyInstance))
                .WhereElementIsCurveDriven().WhereElementIsNotElementType();
            fec.WherePasses(filter);
            foreach (var item in fec)
                try
                {
                    var fi = item as FamilyInstance;
                    if (fi?.HostFace != null)
                        if (hostElement.Document.GetElement(fi.HostFace)?.Id == hostElement.Id)
                            instances.Add(fi);
                }
                catch
                {
                }
        }
        catch
        {
        }

        return instances;
    }
}
