/*
 * Turns the details of one view tab of a rule into what measures its elements: one MeasureInfo for
 * each dimension group the details switch on. Horizontal and vertical dimension lines run along the
 * view's right and up directions, through the rule's own dimension lines where it has them; along,
 * across and total diagonal lines run along the elements' own directions. Every MeasureInfo
 * groups elements by the groupings chosen (by none when no grouping is found) and joins the
 * measurements on each side of the elements when the rule joins its dimensions.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Builders
{
    /// <summary>
    /// Turns one view tab of a rule into the MeasureInfo objects the measuring run uses; the
    /// repository supplies the element groupings.
    /// </summary>
    public class MeasureInfoBuilderByMeasureDetails
    {
        /// <summary>
        /// Looks up, by grouping id, the model holding an element comparer.
        /// </summary>
        private readonly IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>> _equalityComparerRepository;

        public MeasureInfoBuilderByMeasureDetails(IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>> equalityComparerRepository)
        {
            _equalityComparerRepository = equalityComparerRepository;
        }

        /// <summary>
        /// An iterator, so nothing runs until it is enumerated, and each enumeration builds new
        /// factories and queries the repository again. It yields up to five infos, in a fixed
        /// order: horizontal, vertical, length, across, total diagonal. The right and up vectors go
        /// to the strategies, while viewRight and viewUp set the dimension directions.
        /// </summary>
        public IEnumerable<MeasureInfo> Build(MeasureDetails measureDetails, View view, MeasureRule rule,
            IEnumerable<DisplayModel> groups, Plane viewPlane, XYZ right, XYZ up, XYZ viewRight, XYZ viewUp,
            Line firstLength, Line firstWidth)
        {
            var viewType = measureDetails.ViewType;
            // Only a Section tab counts as a section measurement; parallel sections do not.
            var isSection = viewType == ElementViewType.Section;
            // The comparer and the join strategy are made once and shared by every info this tab
            // yields.
            var comparer = CreateElementEqualityComparer(groups, view);
            var joinStrategy = CreateJoinStrategy(rule);

            var horizontal = measureDetails.HorizontalDetails;
            if (horizontal.Measure)
            {
                // The order line is the rule's first length line; without one, a line from the
                // origin along viewRight stands in, so the order direction still holds.
                var factory = new Factories.Strategy.ByDirectionMeasurementStrategyFactory(view, right, up, viewUp, viewRight, firstLength ?? Line.CreateBound(XYZ.Zero, viewRight), isSection);
                yield return new MeasureInfo(horizontal, factory.Create(viewType, horizontal, horizontal.MeasurementsSide),
                    joinStrategy, comparer, viewType, view, false, MeasurementType.Horizontal);
            }

            var vertical = measureDetails.VerticalDetails;
            if (vertical.Measure)
            {
                // Same as the horizontal case with the two directions swapped and the first width
                // line, or a line along viewUp, as the order line.
                var factory = new Factories.Strategy.ByDirectionMeasurementStrategyFactory(view, right, up, viewRight, viewUp, firstWidth ?? Line.CreateBound(XYZ.Zero, viewUp), isSection);
                yield return new MeasureInfo(vertical, factory.Create(viewType, vertical, vertical.MeasurementsSide),
                    joinStrategy, comparer, viewType, view, true, MeasurementType.Vertical);
            }

            var length = measureDetails.LengthDetails;
            if (length.Measure)
            {
                // A Diagonal tab measures length with the default diagonal factory; any other tab
                // measures along the element.
                IFactory<IMeasurementStrategy, MeasurementDetailsBase, ElementViewType, MeasureSide> factory = viewType == ElementViewType.Diagonal
                    ? new DiagonalElementDefaultMeasuringStrategyFactory(view)
                    : new DiagonalElementAlongMeasurementStrategy(view, right, up, isSection);
                yield return new MeasureInfo(length, factory.Create(viewType, length, length.MeasurementsSide),
                    joinStrategy, comparer, viewType, view, false, MeasurementType.Diagonal);
            }

            var across = measureDetails.DiagonalAcrossDetails;
            if (across.Measure)
            {
                // Across lines are made by the across factory whatever the tab's view type.
                var factory = new DiagonalElementAcrossMeasurementStrategy(view, right, up, isSection);
                yield return new MeasureInfo(across, factory.Create(viewType, across, across.MeasurementsSide),
                    joinStrategy, comparer, viewType, view, false, MeasurementType.DiagonalAcross);
            }

            var total = measureDetails.TotalDiagonalDetails;
            if (total.Measure)
            {
                // This factory is a different class from the one in Factories.Strategy, as the
                // full name shows. Its infos, like those of length, are tagged Diagonal.
                var factory = new MeasureStrategies.Diagonal.ByDirectionMeasurementStrategyFactory(view, right, up);
                yield return new MeasureInfo(total, factory.Create(viewType, total, total.MeasurementsSide),
                    joinStrategy, comparer, viewType, view, false, MeasurementType.Diagonal);
            }
        }

        /// <summary>
        /// Elements are equal when every chosen grouping finds them equal; groupings that judge
        /// whether an element faces the view are set up for this view first.
        /// </summary>
        protected IEqualityComparer<Element> CreateElementEqualityComparer(IEnumerable<DisplayModel> groups, View view)
        {
            // One feature object serves every grouping, so groupings that judge whether an element
            // faces the view are all set up for this view.
            var frontInViewFeature = new ElementIsFrontInViewSmartDimensionsFeature(view);
            var comparers = new List<IEqualityComparer<Element>>();
            // Groups that are null or have no id are skipped. The lookup returns a maybe, and Do
            // runs only when a model is found, so an unknown id adds no comparer.
            foreach (var group in groups.Where(g => g?.Id != null))
            {
                _equalityComparerRepository.Get(group.Id).Do(model =>
                {
                    frontInViewFeature.InitIfNeeded(model);
                    comparers.Add(model.Value.ElementComparer);
                });
            }

            // With no grouping found, the composite still gets one comparer, never an empty list.
            if (comparers.Count == 0)
            {
                comparers.Add(new ElementEmptyEqualityComparer());
            }

            return new AndCompositeEqualityComparer<Element>(comparers);
        }

        protected static IMeasurementJoinStrategy CreateJoinStrategy(MeasureRule rule)
        {
            // When the rule joins its dimensions, measurements are joined by side; otherwise the
            // empty strategy is used.
            return rule.CommonDetails.JoinMeasures
                ? new MeasurementJoinBySide()
                : new EmptyMeasurementJoinStrategy();
        }
    }
}
