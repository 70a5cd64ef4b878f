/*
 * Turns a rule's nearest-element details into what measures an element to its nearest elements:
 * one MeasureInfo for the horizontal and one for the vertical details when they are switched on.
 * The element itself is measured on the side the details name; the nearest elements are measured
 * by the factory handed along, in the same directions, on the side picked for each of them.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Builders
{
    public class NearestElementMeasureInfoBuilderByMeasureDetails : MeasureInfoBuilderByMeasureDetails
    {
        public NearestElementMeasureInfoBuilderByMeasureDetails(IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>> equalityComparerRepository)
            : base(equalityComparerRepository)
        {
        }

        public IEnumerable<MeasureInfo> Build(MeasureNearDetailsDetails measureDetails, View view, MeasureRule rule,
            IEnumerable<DisplayModel> groups, Plane viewPlane, XYZ right, XYZ up, XYZ viewRight, XYZ viewUp,
            Line firstLength, Line firstWidth)
        {
            var comparer = CreateElementEqualityComparer(groups, view);

            var horizontal = measureDetails.HorizontalDetails;
            if (horizontal.Measure)
            {
                yield return Create(horizontal, view, right, up, viewUp, viewRight, firstLength ?? Line.CreateBound(XYZ.Zero, viewRight), comparer, false);
            }

            var vertical = measureDetails.VerticalDetails;
            if (vertical.Measure)
            {
                yield return Create(vertical, view, right, up, viewRight, viewUp, firstWidth ?? Line.CreateBound(XYZ.Zero, viewUp), comparer, true);
            }
        }

        private static MeasureInfo Create(NearestElementMeasurementDetails details, View view, XYZ right, XYZ up,
            XYZ measureDirection, XYZ measureOrderDirection, Line measureOrderLine, IEqualityComparer<Element> comparer, bool isVertical)
        {
            var isSection = details.MeasureElementViewType == ElementViewType.Section;
            var strategy = new ByDirectionMeasurementStrategyFactory(view, right, up, measureDirection, measureOrderDirection, measureOrderLine, isSection)
                .Create(details.MeasureElementViewType, details, details.NearestMeasureSide);
            return new MeasureInfo(details, strategy, new EmptyMeasurementJoinStrategy(), comparer, ElementViewType.NearestElement, view, isVertical,
                isVertical ? MeasurementType.Vertical : MeasurementType.Horizontal)
            {
                NearestElementMeasurementStrategyFactory = new NearestElementMeasurementStrategyFactory(view, right, up,
                    measureDirection, measureOrderDirection, measureOrderLine, false),
            };
        }
    }
}
