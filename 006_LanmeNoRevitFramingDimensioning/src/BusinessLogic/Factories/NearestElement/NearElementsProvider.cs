/*
 * Collects the elements that lie near a measured element so dimensions can be placed to them.
 * GetNearElements stores the view, settings, orientation and document in fields, and
 * GetIntersectingElements then reads them. It finds model elements of the chosen categories with a
 * bounding-box search widened by the search distance. It appends grids and levels from
 * NearGridsProvider and NearLevelsProvider, and wraps each result with the document it belongs to.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    /// <summary>
    /// Provides nearest elements
    /// </summary>
    public class NearElementsProvider
    {
        /// <summary>
        /// Always the identity, so applying its inverse to the outline corners leaves the search
        /// box as it was.
        /// </summary>
        private readonly Transform _documentTransform = Transform.Identity;

        private Document _doc;

        private NearestElementMeasurementDetails _settings;

        private View _view;

        private bool _isVertical;

        /// <summary>
        /// Must run before GetIntersectingElements, which depends on the fields set here; the
        /// document kept is the view's, since it is assigned last.
        /// </summary>
        public List<ElementOrLinkedElement> GetNearElements(NearestElementMeasurementDetails details, Element measuredElement, ElementWithFaceMeasure hostF, View view, bool isVertical)
        {
            _isVertical = isVertical;
            _view = view;
            _settings = details;
            _doc = measuredElement.Document;
            _doc = view.Document;

            return GetIntersectingElements(measuredElement, hostF).Select(x =>
            {
                return new ElementOrLinkedElement(x, x.Document);
            }).ToList();
        }

        public List<Element> GetIntersectingElements(Element host, ElementWithFaceMeasure hostF)
        {
            try
            {
                if (_doc != null)
                {
                    var sampleBox = host.GetOutline();
                    if (_documentTransform != null)
                    {
                        sampleBox = BoundingBoxUtils.GetOutlineFromPoints(
                            _documentTransform.Inverse.OfPoint(sampleBox.MinimumPoint), _documentTransform.Inverse.OfPoint(sampleBox.MaximumPoint));
                    }

                    // Passed as the filter's tolerance, so a positive distance widens the box on
                    // every side and also catches elements that do not touch the host.
                    var targetLength = _settings.SearchingDistance;

                    var unFilteredA = new FilteredElementCollector(_doc);
                    var filter = new ElementMulticategoryFilter(_settings.SearchForNearCategories);

                    // The host itself is excluded, so it is never reported as its own neighbour.
                    var unfilteredC = unFilteredA
                       .WherePasses(new BoundingBoxIntersectsFilter(sampleBox, targetLength))
                       .WhereElementIsNotElementType()
                       .WherePasses(filter)
                       .Excluding(new List<ElementId> { host.Id }).ToList();

                    // Grids and levels are added only when their category is among the searched
                    // ones, and their providers apply their own side and distance rules.
                    if (_settings.SearchForNearCategories.Contains(BuiltInCategory.OST_Grids))
                    {
                        unfilteredC.AddRange(new NearGridsProvider(_settings, _view, _isVertical).GetGrids(hostF));
                    }

                    if (_settings.SearchForNearCategories.Contains(BuiltInCategory.OST_Levels))
                    {
                        unfilteredC.AddRange(new NearLevelsProvider(_settings, _view, _isVertical).GetLevels(hostF));
                    }

                    return unfilteredC;
                }
            }
            catch { throw; }

            return new List<Element>();
        }
    }
}
