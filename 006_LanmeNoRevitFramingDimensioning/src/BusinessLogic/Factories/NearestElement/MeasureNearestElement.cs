/*
 * Joins a measured element to its nearest elements. The candidates are the elements of the chosen
 * categories whose boxes meet the element's box widened by the search distance along the measuring
 * direction (and without limit across it). The filtering then keeps the closest one on each side,
 * or the single closest one, and each is given the strategy that measures it on the side picked
 * for it. An element with no nearest element gives no measurement info.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    public class MeasureNearestElement
    {
        private readonly SystemMeasurementInfoFactoryByConfiguration _factory;
        private readonly NearElementsCacheManager _cacheManager;

        public MeasureNearestElement(SystemMeasurementInfoFactoryByConfiguration factory, NearElementsCacheManager cacheManager)
        {
            _factory = factory;
            _cacheManager = cacheManager;
        }

        public IEnumerable<MeasurementInfo> JoinWithNearest(MeasurementInfo measurementInfo, MeasureInfo measure, MeasureRule rule)
        {
            var settings = measure.MeasurementDetails as NearestElementMeasurementDetails;
            var mainElement = measurementInfo.Measurables.FirstOrDefault();
            if (settings == null || mainElement == null)
            {
                yield break;
            }

            var view = _factory._viewProvider.Provide();
            var searchDirection = measure.IsVertical ? view.UpDirection : view.RightDirection;
            var acrossDirection = measure.IsVertical ? view.RightDirection : view.UpDirection;
            var transforms = new OutlineBoxSearchDirectionsTransforms(view.RightDirection, view.UpDirection, searchDirection,
                new List<XYZ> { acrossDirection.Negate(), acrossDirection });

            var nearElements = _cacheManager.GetByCategories(mainElement, settings, transforms)
                .Where(n => n.Element.Instance.Id != mainElement.Element.Instance.Id)
                .ToList();
            var picker = new NearestSideStrategyPicker();
            var near = new NearElementFiltering(view, settings, measure.IsVertical)
                .FilterBySettings(nearElements, mainElement)
                .Select(n => new NearElementMeasureInfo.MeasurableAndMeasurementStrategy
                {
                    Measurable = n.Measure,
                    MeasurementStrategy = picker.PickStrategy(n, settings, measure.NearestElementMeasurementStrategyFactory),
                })
                .ToList();
            if (near.Count == 0)
            {
                yield break;
            }

            measurementInfo.Nearest = new NearElementMeasureInfo { Near = near };
            yield return measurementInfo;
        }
    }
}
