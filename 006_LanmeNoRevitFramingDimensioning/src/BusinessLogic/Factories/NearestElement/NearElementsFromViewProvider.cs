/*
 * Collects the elements near a measured element in a view. These are model elements whose bounding
 * boxes meet the element's outline grown by the search distance, plus grids and levels from their
 * own providers. GetNearElements stores the settings, view, orientation and document in fields and
 * then runs GetIntersectingElements, so that method depends on GetNearElements having been called
 * first. Each result is wrapped together with its own document.
 */
using LanmeNo.ElementExtentions;
using System;
using Autodesk.Revit.DB;
using System.Linq;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.BimCore;
using LanmeNo.Geometry.DataClasses;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;

/// <summary>
/// 
/// This one class is responsible for finding near neighbours for an element.
/// One instance per one item whose measurements in the list.
/// </summary>
public class NearElementsFromViewProvider
{
    Transform _documentTransform = Transform.Identity;
    private Document _doc;
    private NearestElementMeasurementDetails _settings;
    private View _view;
    private bool _isVertical;
    private NearElementsCache _nearCache;


    public NearElementsFromViewProvider(NearElementsCache nearCache)
    {
        _nearCache = nearCache;
    }

    public List<ElementOrLinkedElement> GetNearElements(NearestElementMeasurementDetails details, Element measuredElement, ElementWithFaceMeasure hostF, View view, bool isVertical)
    {
        _isVertical = isVertical;
        _view = view;
        _settings = details;
        // The view's document replaces the measured element's document, so the search runs in the
        // document that owns the view.
        _doc = measuredElement.Document;
        _doc = view.Document;
        return GetIntersectingElements(measuredElement, hostF).Select(x => new ElementOrLinkedElement(x, x.Document)).ToList();
        
    }

    // Obtain list of elements intersecting this one.       
    /// <summary>
    /// Gets all elements intersecting this one: initial filtering step using an element bounding
    /// box.
    /// </summary>
    public List<Element> GetIntersectingElements(Element host, ElementWithFaceMeasure hostF)
    {
        try
        {
            if (_doc != null)
            {
                //Caching
                _nearCache.GetByCategories(_settings.SearchForNearCategories);

                Outline bbox = host.GetOutline();
                // The host outline's corners are mapped through the inverse of the document
                // transform. With the identity transform set on the field, they stay where they
                // are.
                if (_documentTransform != null)
                {
                    bbox = BoundingBoxUtils.GetOutlineFromPoints(_documentTransform.Inverse.OfPoint(bbox.MinimumPoint), _documentTransform.Inverse.OfPoint(bbox.MaximumPoint));
                }

                // The search distance becomes the tolerance of BoundingBoxIntersectsFilter, which
                // enlarges the outline by that amount on every side.
                var searchingDistance = _settings.SearchingDistance;

                // List all potential neighbors intersecting this distributed bounding box      
                BoundingBoxIntersectsFilter? bbfilter = new BoundingBoxIntersectsFilter(bbox, searchingDistance);
                ElementMulticategoryFilter? bgcFilter = new ElementMulticategoryFilter(_settings.SearchForNearCategories);


                // The collector keeps instances, not types, of the requested categories that meet
                // the enlarged box, and leaves out the host itself.
                FilteredElementCollector? coll
                  = new FilteredElementCollector(_doc)
                    .WherePasses(bbfilter)
                    .WhereElementIsNotElementType()
                    .WherePasses(bgcFilter)
                    .Excluding(new List<ElementId>() { host.Id });

                List<Element> nearElements = coll.ToList();

                // Grids and levels are gathered by their own providers, using the view and
                // orientation, and are appended after the collector's results.
                if (_settings.SearchForNearCategories.Contains(BuiltInCategory.OST_Grids))
                {
                    nearElements.AddRange(new Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement.NearGridsProvider(_settings,_view, _isVertical).GetGrids(hostF));
                }
                if (_settings.SearchForNearCategories.Contains(BuiltInCategory.OST_Levels))
                {
                    var range = new Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement.NearLevelsProvider(_settings, _view,_isVertical).GetLevels(hostF);
                    nearElements.AddRange(range);


                }

                return nearElements;
            }
        }
        catch
        {
            throw;
             
        }
            // Reached when _doc is null; exceptions inside the try block are passed on to the
            // caller. Callers then get an empty list.
            return new List<Element>();
    }
}
