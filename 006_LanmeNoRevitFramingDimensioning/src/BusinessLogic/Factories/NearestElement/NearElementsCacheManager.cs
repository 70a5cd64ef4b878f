/*
 * Finds, among the elements of a view, those lying near a main element, and caches both the
 * converted elements and their outline boxes so that repeated searches reuse them. The manager
 * wires two caches together. NearElementsCache filters the view's elements by category and
 * converts each one once through the supplied factory. NearElementIntersectsCache stores one
 * oriented box per element, keyed by UniqueId, and tests each box against the main element's box
 * widened by the search settings. Boxes are built from the view's right and up directions, and
 * OutlineBoxSearchDirectionsTransforms supplies the widening vectors passed through a transform
 * built from those directions.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;

/// <summary>
/// Represetns one who allows to search for near elements
/// Also this one caches shit
/// </summary>
public class NearElementsCacheManager
{
    NearElementsCache _nearElementsCache;
    NearElementIntersectsCache _intersectionCache;

    public NearElementsCacheManager(List<ElementOrLinkedElement> allElementsInView, System.Func<ElementOrLinkedElement, ElementWithFaceMeasure> factory, View view)
    {
        _nearElementsCache = new NearElementsCache(allElementsInView, factory);
        _intersectionCache = new NearElementIntersectsCache(view);
    }



    //Возвращает элементы, содержащиеся в заданных категориях searchForNearCategories и признанные значимыми ElementConverterHelper
    public List<ElementWithFaceMeasure> GetByCategories(ElementWithFaceMeasure mainElement, NearestElementMeasurementDetails settings, OutlineBoxSearchDirectionsTransforms transforms)
    {
        // Converted elements come back from the category cache. Adding them to the intersection
        // cache first is required, because GetIntersected looks up boxes only in that cache, and
        // an uncached element has no box.
        var all = _nearElementsCache.GetByCategories(settings.SearchForNearCategories);
        _intersectionCache.AddToCache(all);
        return _intersectionCache.GetIntersected(mainElement, transforms, settings.SearchingDistance, all);
    }
    

    

    
}

public class OutlineBoxSearchDirectionsTransforms
{
    /// <summary>
    /// Transform built from the view's right and up directions. Both public vectors are passed
    /// through it once, in the constructor.
    /// </summary>
    Transform T;
    public XYZ SearchDistanceVector;
    public List<XYZ> UnlimitedSearchSides;

    public OutlineBoxSearchDirectionsTransforms(XYZ viewRight,XYZ viewUp, XYZ searchDistanceVector, List<XYZ> unlimitedSearchSides)
    {
        T = TransformUtils.GetTransformToXYPlane(viewRight, viewUp);
        // OfVector ignores the transform's origin, so these directions are rotated without any
        // translation.
        SearchDistanceVector = T.OfVector(searchDistanceVector);
        UnlimitedSearchSides = unlimitedSearchSides.Select(x => T.OfVector(x)).ToList();
    }
}

public class NearElementIntersectsCache
{
    /// <summary>
    /// Keyed by element UniqueId. Each entry pairs the element with its box, which is null when the
    /// element has neither both curves nor a center.
    /// </summary>
    Dictionary<string, Tuple<ElementWithFaceMeasure, OrientedOutlineBox>> _cache;
    XYZ _rightDir;
    XYZ _upDir;
    public NearElementIntersectsCache(View view)
    {
        _cache = new Dictionary<string, Tuple<ElementWithFaceMeasure, OrientedOutlineBox>>();
        _rightDir= view.RightDirection;
        _upDir=view.UpDirection;
    }

    public void AddToCache(List<ElementWithFaceMeasure> allElements)
    {
        if (allElements != null)
        {
            foreach (var item in allElements)
            {
                AddToCache(item);
            }
        }
    }

    public void AddToCache(ElementWithFaceMeasure element)
    {
        string uniqueId = element?.Element?.Instance?.UniqueId;

        // The first element stored under a UniqueId wins, and later ones with the same id are
        // ignored. Elements without an id are never cached.
        if (uniqueId!=null&&!_cache.ContainsKey(uniqueId))
        {
            _cache.Add(uniqueId, new Tuple<ElementWithFaceMeasure, OrientedOutlineBox>(element,GetBoxxx(element)));
        }
    }

    public OrientedOutlineBox GetBoxxx(ElementWithFaceMeasure element)
    {
        // The box is built from the four curve endpoints only when both curves exist. An element
        // with a length curve but no width curve falls through to the center case.
        if (element?.LengthCurve != null)
        {
            if (element?.WidthCurve != null)
            {
                return new OrientedOutlineBox(new List<XYZ> { element.LengthCurve.GetEndPoint(0), element.LengthCurve.GetEndPoint(1), element.WidthCurve.GetEndPoint(0), element.WidthCurve.GetEndPoint(1) }, _rightDir, _upDir);
            }
        }
        if (element?.Center != null)
        {
            // A point-like element gets a tiny box reaching 0.01 from its center along each of the
            // view's right and up directions, so it can still be tested for intersection.
            return new OrientedOutlineBox(new List<XYZ> { element.Center + _rightDir * 0.01,element.Center + _rightDir.Negate() * 0.01, element.Center+_upDir * 0.01, element.Center+ _upDir.Negate() * 0.01 },_rightDir,_upDir);
        }
        return null;
    }

    public List<ElementWithFaceMeasure> GetIntersected(ElementWithFaceMeasure mainElement, OutlineBoxSearchDirectionsTransforms transforms, double settingsSearchingDistance, List<ElementWithFaceMeasure> searchWithin)
    {
        // The main element must be cached before GetBox runs, because GetBox only reads the cache.
        // If the main element yields no box, the result is an empty list.
        AddToCache(mainElement);
        var resultList = new List<ElementWithFaceMeasure>();
        var mainElementBox = GetBox(mainElement);
        if (mainElementBox != null)
        {
            mainElementBox = GetExtendedBox(mainElementBox, transforms, settingsSearchingDistance);

            foreach (var item in searchWithin)
            {
                // An item that is missing from the cache, or was cached without a box, gets null
                // here.
                var itemBox = GetBox(item);
                if (mainElementBox.IsIntersecting(itemBox))
                {
                    resultList.Add(item);
                }
                else if (itemBox == null && item.Element.Instance.IsElementOfCategory(BuiltInCategory.OST_Grids, BuiltInCategory.OST_Levels))
                {
                    // Grids and levels that have no box are still kept as candidates.
                    resultList.Add(item);
                }
            }
        }
        return resultList;
    }

    private OrientedOutlineBox GetBox(ElementWithFaceMeasure element)
    {
        string uniquieId = element?.Element?.Instance?.UniqueId;
        if (uniquieId!=null&&_cache.ContainsKey(uniquieId))
        {
            return _cache[uniquieId].Item2;
        }
        return null;
    }


    /// <summary>
    /// The first vector in UnlimitedSearchSides stretches the box from the minimum corner and every
    /// later one from the maximum corner, each by 300. The search distance then pads both ends
    /// along SearchDistanceVector, and Z gets 300 each way. Example: box (0,0,0)-(2,1,1), sides
    /// (-1,0,0) and (1,0,0), search vector (0,1,0), distance 5. The sides give
    /// (-300,0,0)-(302,1,1), the search step gives (-300,-5,0)-(302,6,1), and Z gives
    /// (-300,-5,-300)-(302,6,301).
    /// </summary>
    private OrientedOutlineBox GetExtendedBox(OrientedOutlineBox mainElementBox, OutlineBoxSearchDirectionsTransforms transforms, double settingsSearchingDistance)
    {
        // Extend the main element's outline by adding side points first
        var outline = new Outline(mainElementBox.Outline);
        bool leftHandled = false;
        foreach (var side in transforms.UnlimitedSearchSides)
        {
            if (!leftHandled)
            {
                outline.AddPoint(mainElementBox.Outline.MinimumPoint + side * 300);
                leftHandled = true;
            }
            else
            {
                outline.AddPoint(mainElementBox.Outline.MaximumPoint + side * 300);
            }
        }
        // Then extend the outline with the search distance and give unlimited
        // vertical extension to cover completely the minimum box of
        //  vertically infinite elements, such as structural columns
        outline.AddPoint(outline.MaximumPoint + transforms.SearchDistanceVector * settingsSearchingDistance);
        // This step and the following ones start from corners already grown by the earlier
        // AddPoint calls, not from the original box.
        outline.AddPoint(outline.MinimumPoint + transforms.SearchDistanceVector.Negate() * settingsSearchingDistance);
        outline.AddPoint(outline.MaximumPoint + XYZ.BasisZ * 300);
        outline.AddPoint(outline.MinimumPoint + XYZ.BasisZ.Negate() * 300);

        return new OrientedOutlineBox(outline);
    }

}

public class NearElementsCache
{
    /// <summary>
    /// Keyed by UniqueId. A null value records that the factory returned null for the element, so
    /// the factory runs at most once per element and such elements are skipped on later calls.
    /// </summary>
    readonly Dictionary<string, ElementWithFaceMeasure?>
       cached = new Dictionary<string, ElementWithFaceMeasure?>();
    private readonly List<ElementOrLinkedElement> _allElementsInView;
    private readonly System.Func<ElementOrLinkedElement, ElementWithFaceMeasure> _factory;

    public NearElementsCache(List<ElementOrLinkedElement> allElementsInView, System.Func<ElementOrLinkedElement, ElementWithFaceMeasure> factory)
    {
        _factory = factory;
        _allElementsInView = allElementsInView;
    }

    public List<ElementWithFaceMeasure> GetByCategories(List<BuiltInCategory> bics)
    {
        List<ElementWithFaceMeasure> list = new List<ElementWithFaceMeasure>();


        // Only elements whose category is among the requested built-in categories are considered.
        // Results follow the order of the view's element list.
        foreach (var item in _allElementsInView.FindAll(x => bics.Contains(x.Instance.Category.GetBuiltInCategory())))
        {
            var id = item.Instance.UniqueId;
            if (!cached.ContainsKey(id))
            {
                cached.Add(id, _factory(item));
            }
            var result = cached[id];
            if(result!=null)
            {
                list.Add(result);
            }
        }

        return list;
    }
}
