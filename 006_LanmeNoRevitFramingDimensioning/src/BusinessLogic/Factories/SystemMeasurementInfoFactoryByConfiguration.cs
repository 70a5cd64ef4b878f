/*
 * Turns a set of elements in a view into one SystemMeasurementInfo. That result holds each rule's
 * dimension lines, the nearest-element dimension lines, and the element measures that feed the
 * overall totals. Create first reads the current view's axes. It then drops split parts, groups
 * elements by rule category or group, and walks the rules in order. For each rule it filters the
 * elements, builds face measures, sorts them by orientation in the view, and lets the measure
 * builders emit MeasurementInfo objects. Orientation comes from projecting each element's
 * direction onto a plane spanned by the view's right and up vectors, then matching it to those
 * axes or to the view direction. The fields set by InitalizeByView are shared by every helper
 * method, so InitalizeByView must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Builders;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.PartOpening;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters;
using LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.Common.Searching;
using LanmeNo.Revit.FramingDimensioning.Common.Searching.Filters;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// The constructors only store dependencies and build helpers that don't depend on the view.
    /// Everything tied to the view is refilled on each Create call, so one instance can serve a
    /// view that changes between calls. Calls still share and overwrite the same fields.
    /// </summary>
    public class SystemMeasurementInfoFactoryByConfiguration : IFactory<SystemMeasurementInfo,
        IEnumerable<ElementOrLinkedElement>>
    {
        #region Fields

        /// <summary>
        /// Supplies the rules and total settings used by every Create call.
        /// </summary>
        private readonly MeasureConfiguration _configuration;

        /// <summary>
        /// Right and up are copied from the view on each Create; the view direction is computed as
        /// right × up rather than read from the view.
        /// </summary>
        private XYZ _rightDirection;
        private XYZ _upDirection;
        private XYZ _viewDirection;
        public readonly IProvider<View> _viewProvider;

        /// <summary>
        /// Maps view right, up and view direction to Horizontal, Vertical and Section. Keys are
        /// compared by parallelism, so a reversed vector finds the same entry.
        /// </summary>
        private Dictionary<XYZ, ElementViewType> _elementViewTypeDirection;
        private ElementDirectionProvider _directionProvider;

        /// <summary>
        /// Picks which face measures a rule keeps, by the rule's IncludeElements setting. There are
        /// entries only for All, Intersecting and NotIntersecting, so any other value makes the
        /// dictionary lookup throw.
        /// </summary>
        private Dictionary<IncludeElementsForMeasure, IFilter<ElementWithFaceMeasure>> _elementMeasuresToIncludeMap;

        private readonly IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>> _equalityComparerRepository;

        private MeasureInfoBuilderByMeasureDetails _measureInfoBuilder;
        private NearestElementMeasureInfoBuilderByMeasureDetails _nearestMeasureInfoBuilder;

        private readonly IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>>
            _availableParameterFiltersRepository;


        public readonly IProvider<Document> _docProvider;

        /// <summary>
        /// Plane through the model origin spanned by view right and up. Only its normal matters
        /// here, because it is used purely to project directions.
        /// </summary>
        public Plane _viewPlane;

        /// <summary>
        /// Built in Initialize. The point comparer treats near-equal vectors as equal; the parallel
        /// comparer groups vectors that are parallel in either sense.
        /// </summary>
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private IEqualityComparer<XYZ> _parallelEqualityComparer;
        /// <summary>
        /// Resolves a dimension type from a stored id. It is used directly for the total dimension
        /// types and wrapped per rule by DimensionTypeProviderByDetails.
        /// </summary>
        private IValueProvider<string, DimensionType> _dimensionTypeProvider;

        #endregion

        #region Ctor

        /// <summary>
        /// Builds the comparer-group and parameter-filter repositories from the parameter provider.
        /// docProvider.Provide() is called once here, so the filter repository is bound to the
        /// document that is current at construction.
        /// </summary>
        public SystemMeasurementInfoFactoryByConfiguration(MeasureConfiguration configuration,
            IProvider<Document> docProvider,
            IProvider<View> viewProvider, ISmartDimensionsAvailableParameterFilters parametersProvider)
            : this(configuration, new MeasureGroupRepository(parametersProvider),
                new AvailableParameterFiltersRepository(parametersProvider, docProvider.Provide()), docProvider,
                viewProvider)
        {
        }

        /// <summary>
        /// Initialize runs last because the helpers it builds read the comparer repository and the
        /// document and view providers assigned above.
        /// </summary>
        public SystemMeasurementInfoFactoryByConfiguration(MeasureConfiguration configuration,
            IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>> equalityComparerRepository,
            IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
            IProvider<Document> docProvider,
            IProvider<View> viewProvider)

        {
            _configuration = configuration;
            _viewProvider = viewProvider;
            _equalityComparerRepository = equalityComparerRepository;
            _availableParameterFiltersRepository = availableParameterFiltersRepository;
            _docProvider = docProvider;
            Initialize();
        }


        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Each call creates two fresh caches keyed on the element id, so a face measure is reused
        /// within the call (including by nearest-element lookups) but never across calls. Two
        /// separate caches are needed because a rotated section element gets a view-oriented and an
        /// element-oriented measure under the same id.
        /// </summary>
        public SystemMeasurementInfo Create(IEnumerable<ElementOrLinkedElement> helper)
        {
            return CreateSystemMeasureInfosByConfig(_configuration,
                helper,
                new CachedFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper>(new ElementMeasureFactory(),
                    h => h.Instance.Id.IntOrLong()),
                new CachedFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper>(new ElementMeasureFactory(),
                    h => h.Instance.Id.IntOrLong()));
        }

        #endregion

        #region Private

        private SystemMeasurementInfo CreateSystemMeasureInfosByConfig(MeasureConfiguration measureConfiguration,
            IEnumerable<ElementOrLinkedElement> elements,
            IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> elementMeasureProvider,
            IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> sectionDiagonalElementMeasureProvider)
        {
            // Must come first: the directions, plane, orientation map and direction provider used
            // by every later step are set here.
            InitalizeByView(_viewProvider.Provide());
            // Split parts are removed before grouping. This filtered sequence is also what the
            // nearest-element search later treats as all elements in the view.
            elements = elements.Where(x => !x.Instance.IsElementPartAndIsPartSplitted());

            var rules = measureConfiguration.GetRules();
            // Rules whose Category is -1 add no category to the grouping comparer.
            var equalityComparer = new ElementGroupingByMeasureConfig(rules.Select(r => r.Category).Where(i => i != -1));

            // Each element is keyed by its own category id, and the comparer decides which keys
            // merge. The group key's GroupId is what rule.Category or rule.GroupId are matched
            // against below.
            var groupedElements = elements.GroupBy(
                e => new ElementGroupingModel(e, e.Instance.Category.Id.IntOrLong()), equalityComparer).ToList();

            // When no rule asks for totals, the first rule that finds elements contributes to
            // totals instead, so the totals still get one rule's measures.
            var includeTotal = rules.Any(r => r.CommonDetails.IncludeIntoTotal);

            // first turns false only after a rule actually matched a group, so the fallback goes
            // to the first rule with elements, not the first rule in the list.
            var first = true;
            var measureInfos = new List<MeasurementInfo>();
            var totalMeasurables = new List<ElementMeasureBase>();

            // Rebar rules always run, even without measures or totals, because their settings are
            // applied to the view inside CreateMeasureInfosByRule.
            foreach (var rule in rules.Where(r => r.HasAnyMeasure() || r.CommonDetails.IncludeIntoTotal || r is RebarMeasureRule))
            {
                // Only the first group matching the rule's category or group id is used.
                var tempElements = groupedElements.FirstOrDefault(g => rule.Category == g.Key.GroupId || rule.GroupId == g.Key.GroupId);

                if (tempElements != null)
                {
                    // Example: rule A is unflagged and rule B has IncludeIntoTotal, so
                    // includeTotal is true; A gets false and B gets true. If neither were flagged,
                    // whichever of them matched first would get true.
                    var includeThisRuleTotal = rule.CommonDetails.IncludeIntoTotal || (!includeTotal && first);

                    // A rebar rule that reached totals only through the first-rule fallback defers
                    // to RebarMeasurementStrategy.IncludeToTotal(). An explicit IncludeIntoTotal
                    // flag is kept as is.
                    if (rule is RebarMeasureRule && includeThisRuleTotal && !rule.CommonDetails.IncludeIntoTotal)
                    {
                        includeThisRuleTotal = RebarMeasurementStrategy.IncludeToTotal();
                    }

                    // ToList runs the lazy iterator to the end now. That way the rebar settings,
                    // the regeneration and the additions to totalMeasurables all happen before the
                    // grouping and joining below.
                    var rMeasureInfos = CreateMeasureInfosByRule(tempElements, rule, elementMeasureProvider,
                        sectionDiagonalElementMeasureProvider,
                        totalMeasurables,
                        includeThisRuleTotal,
                        elements)
                        .ToList();


                    // The return value isn't used, so this acts on the infos in the list before
                    // the rule's tabs are joined.
                    new SameNearestElementMoveToSides(_viewPlane).Group(rMeasureInfos);
                    // Only the joined result is kept; the unjoined list itself is never added.
                    measureInfos.AddRange(new RuleInterTabJoinDimensionLines(rule).JoinBetweenRuleTabs(rMeasureInfos));


                    first = false;
                }
            }


            // Arguments are positional. The vertical dimension type comes before the horizontal
            // one here, the two nulls fill fixed slots, and the general text note settings come
            // from the first rule.
            return new SystemMeasurementInfo(totalMeasurables, measureInfos,
                measureConfiguration.Settings.TotalMeasureDetails.MeasureHorizontalTotal,
                measureConfiguration.Settings.TotalMeasureDetails.MeasureVerticalTotal,
                measureConfiguration.Settings.TotalMeasureDetails.MeasureDiagonalTotal,
                _dimensionTypeProvider.Provide(measureConfiguration.Settings.TotalMeasureDetails.VerticalDimensionType.Id),
                _dimensionTypeProvider.Provide(measureConfiguration.Settings.TotalMeasureDetails.HorizontalDimensionType.Id),
                _dimensionTypeProvider.Provide(measureConfiguration.Settings.TotalMeasureDetails.DiagonalDimensionType.Id),
                null,
                null,
                measureConfiguration.Settings.TotalMeasureDetails.VerticalTextNote,
                measureConfiguration.Settings.TotalMeasureDetails.HorizontalTextNote,
                rules.Select(r => r.GeneralTextNoteSettings).FirstOrDefault(),
                measureConfiguration.Settings.TotalMeasureDetails.VerticalTotalDimensionSide,
                measureConfiguration.Settings.TotalMeasureDetails.HorizontalTotalDimensionSide,
                measureConfiguration.Settings.JoinSameDirectionDimensionsAcrossCategories);
        }

        /// <summary>
        /// Lazy iterator that yields the rule's own dimension lines and then its nearest-element
        /// lines. It adds the rule measure to totalMeasurables as a side effect, so it must be
        /// fully enumerated before totals are read. It yields nothing when a rebar rule has no
        /// measures, when no face measures survive the filters, or when the rule only feeds totals.
        /// </summary>
        private IEnumerable<MeasurementInfo> CreateMeasureInfosByRule(
            IEnumerable<ElementOrLinkedElement> elements,
            MeasureRule rule,
            IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> elementMeasureProvider,
            IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> sectionDiagonalElementMeasureProvider,
            ICollection<ElementMeasureBase> totalMeasurables,
            bool includeTotal,
            IEnumerable<ElementOrLinkedElement> allElementsInView)
        {
            // The host-filter searcher is reused below to narrow each orientation group and the
            // nearest-element candidates.
            var searcher = CreateSearcherByMeasureRule(rule);

            var rebarRule = rule as RebarMeasureRule;

            // The pattern also requires the searcher to accept ElementOrLinkedElement. When it
            // doesn't, rebar settings are skipped and the rule continues like any other.
            if (rebarRule is not null && searcher is ISearcher<ElementOrLinkedElement> bestFilterRebarSearcher)
            {
                // ApplySettings gets the searched rebar and the view. The document is then
                // regenerated with the active view refreshed, so geometry read afterwards reflects
                // those settings.
                elements = rebarRule?.ApplySettings(bestFilterRebarSearcher.Search(elements), _viewProvider.Provide());
                _docProvider.Provide().RegenerateWithRefreshActiveView();

                // A rebar rule without measures exists only to apply settings. It stops here and
                // adds nothing to totals.
                if (!rule.HasAnyMeasure())
                {
                    yield break;
                }
            }



            // The steps run in this order: material or parameter filter, face- or host-based
            // filter, front/back filter, face-measure creation, and finally the IncludeElements
            // filter taken from the map.
            var rMeasureElements = new Searcher<ElementWithFaceMeasure>(_elementMeasuresToIncludeMap[rule.CommonDetails.IncludeElements])
                .Search(GetMeasureElements(
                    ApplyAdditionalFilters(elements,
                        rule,
                        _viewProvider.Provide()),
                    elementMeasureProvider,
                    sectionDiagonalElementMeasureProvider,
                    _viewPlane,
                    rule)).ToList();

            // For part-opening rules, PartOpeningHelper keeps only face references that lie on
            // opening loops.
            if (rule.IsPartOpenings())
            {
                rMeasureElements =
                    new PartOpeningHelper().LeaveOnlyOpeningLoopFaceReferences(rMeasureElements, 0.0164042);
            }



            // A rule with no face measures left contributes nothing, not even to totals.
            if (rMeasureElements.Count == 0)
                yield break;


            // One measure built on the view axes covers the whole rule. Every MeasurementInfo of
            // the rule shares it, and it is the object added to totals.
            var ruleMeasure = new ElementsSystemMeasure(rMeasureElements, _rightDirection, _upDirection);

            // Done before the measure is added to totals, so excluded elements don't count there
            // either.
            ruleMeasure.FilterOutElementsWithExcludeFromTotals();

            if (includeTotal)
                totalMeasurables.Add(ruleMeasure);

            // A rule kept only for totals stops here, after it has contributed to them.
            if (!rule.HasAnyMeasure())
                yield break;

            // The rule's reference lines are its dimension line parallel to view right and view
            // up, or else its length and width curves. Either may still be null here; they are
            // replaced only before the nearest-element part.
            var firstLength = ruleMeasure.ParallelDimensionLineToDirection(_rightDirection) ??
                              ruleMeasure.LengthCurve;

            var firstWidth = ruleMeasure.ParallelDimensionLineToDirection(_upDirection) ??
                             ruleMeasure.WidthCurve;

            // Dimension groups set at rule level. Each measure detail below adds its own groups to
            // a copy of this list.
            var ignore = rule.CommonDetails.GroupingConfig.DimensionGroups.Select(s => s.SelectedModel).ToList();

            var dimensionTypeProvider =
                new DimensionTypeProviderByDetails(rule, _dimensionTypeProvider);

            // Keyed by orientation type. Within each type, elements are grouped by parallel right
            // direction, so diagonal elements with different slopes end up in separate groups.
            var groupedElementsByLocDir = GroupElementsByLocDir(rMeasureElements);

            // Measure details whose orientation has no elements are skipped.
            foreach (var measureDetails in rule.MeasureDetails.Where(m => groupedElementsByLocDir.ContainsKey(m.ViewType)))
            {
                var currentElements = groupedElementsByLocDir[measureDetails.ViewType];

                foreach (var group in currentElements)
                {
                    // Members of a group are parallel by construction, so the first element's axes
                    // stand for the whole group.
                    var right = group.First().RightDirection;
                    var up = group.First().UpDirection;

                    // A copy, so one detail's dimension groups don't leak into the next detail.
                    var ignoreB = ignore.ToList();

                    ignoreB.AddRange(measureDetails.Grouping.DimensionGroups.Select(s => s.SelectedModel));

                    // Joining is always off for diagonal groups, even when the rule enables
                    // JoinMeasures.
                    var firstB = rule.CommonDetails.JoinMeasures &&
                                 measureDetails.ViewType !=
                                 ElementViewType
                                     .Diagonal;

                    // The builder yields one entry per configured measurement of the detail, each
                    // carrying its own strategy, join strategy, comparer and details.
                    foreach (var measure in _measureInfoBuilder.Build(measureDetails, _viewProvider.Provide(), rule,
                                 ignoreB,
                                 _viewPlane, right, up,
                                 _rightDirection, _upDirection, firstLength, firstWidth))
                    {
                        // The search runs once per measure because the section filter below
                        // narrows its result differently for each measurement type.
                        var search = searcher.Search(group);

                        // A rotated section element gets two face measures in GetMeasureElements.
                        // Diagonal and diagonal-across measurements run the filter with false and
                        // all other types with true, so the two copies are split by measurement
                        // type.
                        if (measure.ElementPositionInView == ElementViewType.Section)
                        {
                            if (measure.MeasurementType == MeasurementType.Diagonal ||
                                measure.MeasurementType == MeasurementType.DiagonalAcross)
                            {
                                search = new SectionElementDiagonalFilter(SectionElementRotatedStatus.SectionElementRotatedMeasureByElement, false).Search(search);
                            }
                            else
                            {
                                search = new SectionElementDiagonalFilter(SectionElementRotatedStatus.SectionElementRotatedMeasureByElement, true).Search(search);
                            }
                        }

                        // The tag symbol comes from the rule's text note tag type. The as-cast
                        // gives null when the element found isn't a FamilySymbol.
                        var measurementInfo = new MeasurementInfo(
                            search,
                            ruleMeasure,
                            measure.MeasurementStrategy,
                            measure.MeasurementJoinStrategy,
                            measure.ElementEqualityComparer,
                            dimensionTypeProvider.Provide(measure.MeasurementDetails),
                            rule.CommonDetails.SplitSettings,
                            _docProvider.Provide()?.GetElement(rule.GeneralTextNoteSettings.TextNoteSettings.TagType?.Id) as FamilySymbol,
                            measure.MeasurementDetails.TextNoteText,
                            measure.MeasurementDetails.CreateTextNotes,
                            rule.GeneralTextNoteSettings,
                            measure.MeasurementDetails.VerticalDimensionSide,
                            measure.MeasurementDetails.HorizontalDimensionSide,
                            firstB,
                            includeTotal,
                            measure.ElementPositionInView,
                            measure.MeasurementDetails.OnlyMeasureTwoReferencesClosestToStartEnd,
                            measure.MeasurementDetails.AddTotalMeasurementsMode,
                            rule.CommonDetails.IncludeToMeasureSettings,
                            rule.ID.ToString(),
                            rule.Category,
                            rule.GroupId,
                            rule.CommonDetails.FlipDimension);


                        yield return measurementInfo;
                    }
                }

            }

            // The nearest-element builder needs reference lines, so null ones become unbound lines
            // through the origin along the view axes.
            if (firstLength is null)
                firstLength = LineUtils.NewLineUnbound(XYZ.Zero, _rightDirection);

            if (firstWidth is null)
                firstWidth = LineUtils.NewLineUnbound(XYZ.Zero, _upDirection);

            // Lets the cache manager build a face measure for any element in the view on demand,
            // using the same caches and the current rule. Only the first result is taken, which is
            // the measure made from the element's projected direction.
            var elementWithFaceMeasureFactory = new Func<ElementOrLinkedElement, ElementWithFaceMeasure>(e =>
                GetMeasureElements(new List<ElementOrLinkedElement>() { e },
                        elementMeasureProvider,
                        sectionDiagonalElementMeasureProvider,
                        _viewPlane,
                        rule)
                    .FirstOrDefault());

            // Built on all elements in the view rather than only this rule's elements, so nearest
            // neighbours can come from other categories.
            var nearestElementCacheManager =
                new NearElementsCacheManager(
                    allElementsInView.ToList(),
                    elementWithFaceMeasureFactory,
                    _viewProvider.Provide());

            var nMeasureDetails = rule.MeasureNearDetails;

            // Collects at most two orientation entries: the horizontal details' type, plus the
            // vertical details' type only when it differs. This way a shared type isn't processed
            // twice.
            var measureDetailsByNear = Enumerable.Empty<KeyValuePair<ElementViewType, IEnumerable<IGrouping<XYZ, ElementWithFaceMeasure>>>>();

            if (groupedElementsByLocDir.ContainsKey(nMeasureDetails.HorizontalDetails.MeasureElementViewType))
            {
                measureDetailsByNear = measureDetailsByNear.Concat(
                    groupedElementsByLocDir.Where(x => x.Key == nMeasureDetails.HorizontalDetails.MeasureElementViewType));
            }

            if (groupedElementsByLocDir.ContainsKey(nMeasureDetails.VerticalDetails.MeasureElementViewType) &&
                nMeasureDetails.HorizontalDetails.MeasureElementViewType != nMeasureDetails.VerticalDetails.MeasureElementViewType)
            {
                measureDetailsByNear = measureDetailsByNear.Concat(
                    groupedElementsByLocDir.Where(x => x.Key == nMeasureDetails.VerticalDetails.MeasureElementViewType));
            }

            foreach (var group in measureDetailsByNear)
            {
                var elementViewType = group.Key;

                foreach (var gEl in group.Value)
                {
                    var right = gEl.First().RightDirection;
                    var up = gEl.First().UpDirection;

                    // Reassigned here, so nearest-element lines never count toward totals and
                    // never join.
                    includeTotal = false;
                    var firstB = false;

                    // The ignore list is empty, so configured dimension groups don't apply to
                    // nearest-element lines.
                    foreach (var measure in _nearestMeasureInfoBuilder.Build(nMeasureDetails, _viewProvider.Provide(), rule,
                                 new List<DisplayModel>(),
                                 _viewPlane, right, up,
                                 _rightDirection, _upDirection, firstLength, firstWidth))
                    {
                        // The builder yields measures for both the horizontal and the vertical
                        // details; only those targeting this group's orientation are used.
                        if (elementViewType != (measure.MeasurementDetails as NearestElementMeasurementDetails).MeasureElementViewType)
                        {
                            continue;
                        }

                        // Only elements measured along the view are candidates. The
                        // element-oriented copy of a rotated section element is left out, so the
                        // element isn't paired twice.
                        var elementsForNearest = searcher.Search(gEl.Where(e =>
                            e.SectionElementRotatedStatus == SectionElementRotatedStatus.None ||
                            e.SectionElementRotatedStatus == SectionElementRotatedStatus.SectionElementRotatedButMeasureByView));

                        // One MeasurementInfo per element, holding just that element, so each
                        // element gets its own line to its nearest neighbour.
                        foreach (var element in elementsForNearest)
                        {
                            var eleemntNearest = new List<ElementWithFaceMeasure>() { element };

                            var measurementInfo = new MeasurementInfo(
                                           eleemntNearest,
                                           ruleMeasure,
                                           measure.MeasurementStrategy,
                                           measure.MeasurementJoinStrategy,
                                           measure.ElementEqualityComparer,
                                           dimensionTypeProvider.Provide(measure.MeasurementDetails),
                                           rule.CommonDetails.SplitSettings,
                                           _docProvider.Provide()?.GetElement(rule.GeneralTextNoteSettings.TextNoteSettings.TagType?.Id) as FamilySymbol,
                                           measure.MeasurementDetails.TextNoteText,
                                           measure.MeasurementDetails.CreateTextNotes,
                                           rule.GeneralTextNoteSettings,
                                           measure.MeasurementDetails.VerticalDimensionSide,
                                           measure.MeasurementDetails.HorizontalDimensionSide,
                                           firstB,
                                           includeTotal,
                                           measure.ElementPositionInView,
                                           false,
                                           AddTotalMeasurementMode.ByGroup,
                                           rule.CommonDetails.IncludeToMeasureSettings,
                                           rule.ID.ToString(),
                                           rule.Category,
                                           rule.GroupId,
                                           rule.CommonDetails.FlipDimension);

                            // JoinWithNearest may yield zero or more infos. It receives this
                            // factory and the shared cache manager.
                            foreach (var measureInfo in new MeasureNearestElement(this, nearestElementCacheManager)
                                .JoinWithNearest(measurementInfo, measure, rule))
                            {
                                yield return measureInfo;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: with view right (1,0,0) and up (0,0,1), a beam along (-1,0,0) maps to
        /// Horizontal because the orientation map ignores sign. A beam along (0.7,0,0.7) maps to
        /// Diagonal and shares a group with one along (-0.7,0,-0.7).
        /// </summary>
        public Dictionary<ElementViewType, IEnumerable<IGrouping<XYZ, ElementWithFaceMeasure>>> GroupElementsByLocDir(
            List<ElementWithFaceMeasure> filteredElementMeasuresByView)
        {
            return filteredElementMeasuresByView
                .GroupBy(m => GroupElementsByView(m.Element, _viewPlane, _elementViewTypeDirection))
                .ToDictionary(g => g.Key,
                    g => g.GroupBy(e => e.RightDirection, _parallelEqualityComparer));
        }

        /// <summary>
        /// The filters are lazy and nest innermost first: material or parameter filter, then the
        /// face- or host-based filter, then the front/back filter.
        /// </summary>
        private IEnumerable<ElementOrLinkedElement> ApplyAdditionalFilters(IEnumerable<ElementOrLinkedElement> elements, MeasureRule rule, View view)
        {
            return FilterFrontBackInView(FilterPointBasedFaceOrHosted(FilterByStrMaterial(elements, rule), rule), rule, view);
        }

        /// <summary>
        /// The front-in-view test runs per element, only when the result is enumerated.
        /// </summary>
        private IEnumerable<ElementOrLinkedElement> FilterFrontBackInView(IEnumerable<ElementOrLinkedElement> elements, MeasureRule rule, View view)
        {
            if (rule.CommonDetails.SectionViewAdditionalFilter != MeasureFrontBackElements.AllElements)
            {
                var frontInViewFeature = new ElementIsFrontInViewSmartDimensionsFeature(view);

                if (rule.CommonDetails.SectionViewAdditionalFilter == MeasureFrontBackElements.OnlyFront)
                {
                    return elements.Where(x => frontInViewFeature.IsElementFrontInView(x));
                }
                else
                {
                    return elements.Where(el => !frontInViewFeature.IsElementFrontInView(el));
                }
            }

            return elements;
        }

        /// <summary>
        /// FilterElementsConfig decides both whether the filter is active and which instances pass.
        /// </summary>
        private IEnumerable<ElementOrLinkedElement> FilterByStrMaterial(IEnumerable<ElementOrLinkedElement> elements, MeasureRule rule)
        {
            if (rule.CommonDetails.FilterElementsConfig.IsFilterActive())
            {
                return elements.Where(x => rule.CommonDetails.FilterElementsConfig.PassesFilter(x.Instance));
            }

            return elements;
        }

        /// <summary>
        /// Only rules with face- or host-based point details are narrowed here. For AllPoints, or
        /// for any other rule, the input is returned unchanged.
        /// </summary>
        private IEnumerable<ElementOrLinkedElement> FilterPointBasedFaceOrHosted(IEnumerable<ElementOrLinkedElement> elements, MeasureRule rule)
        {
            if (rule.IsFaceOrHostPointBasedDetails() && rule.CommonDetails.FilterElementsConfig.FaceOrHostBasedFilter != PointFaceOrHostBasedFilter.AllPoints)
            {
                switch (rule.CommonDetails.FilterElementsConfig.FaceOrHostBasedFilter)
                {
                    case PointFaceOrHostBasedFilter.AllPoints:
                        break;
                    case PointFaceOrHostBasedFilter.OnlyHosted:
                        return elements.Where(e => ElementGroupingByMeasureConfig.IsHostedForSmartDimensions(e.Instance));
                    case PointFaceOrHostBasedFilter.OnlyFaceBased:
                        return elements.Where(e => ElementGroupingByMeasureConfig.IsPointFaceBasedDetail(e.Instance));
                    default:
                        break;
                }
            }

            return elements;
        }

        /// <summary>
        /// Builds one face measure per element or nested group, in input order, using the element's
        /// direction on the view plane as right and viewDirection × right as up. A section element
        /// whose facing points neither along nor across view right gets a second, element-oriented
        /// measure from the section cache.
        /// </summary>
        public IList<ElementWithFaceMeasure> GetMeasureElements(IEnumerable<ElementOrLinkedElement> elements,
            IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> elementMeasureFactory,
            IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> sectionDiagonalElementMeasureProvider,
            Plane viewPlane,
            MeasureRule rule)
        {
            var elementWithFaceMeasureFactory = new List<ElementWithFaceMeasure>();

            var doc = _docProvider.Provide();

            // Grouping depends on the rule's nested-elements setting; a group of shared nested
            // children is measured as its parent.
            foreach (var nested in GroupNestedElementsAsSingleElement.Group(elements, doc, rule))
            {
                // Read inside the loop, so each element uses whatever view the provider returns at
                // that moment.
                var currentView = _viewProvider.Provide();

                if (!nested.IsNested())
                {
                    var element = nested.MostParentElement;

                    // Revolved faces are dropped before measuring.
                    var faces = InnerFacesParser.OutsideFaces(element.Instance, currentView)
                        .Where(f => !(f.Face is Autodesk.Revit.DB.RevolvedFace)).ToList();

                    // isSection comes back true when the element runs along the view direction or
                    // has no usable direction; rightAndUp is then view right.
                    var rightAndUp = GetElementDirectionOnPlaneForElementXDirection(element, viewPlane,
                        _rightDirection, out var isSection);

                    // The face list is captured once, and the lambda returns it whatever element
                    // it is given.
                    var factoryHelper = new ElementMeasureFactoryHelper(element, e => faces,
                        rightAndUp, _viewDirection.CrossProduct(rightAndUp),
                        _docProvider.Provide(), currentView);

                    var toMeasure = elementMeasureFactory.Create(factoryHelper);

                    elementWithFaceMeasureFactory.Add(toMeasure);

                    // Example: with view right (1,0,0) and facing (0.7,0.7,0), the facing is
                    // neither equal nor perpendicular to view right. The first measure is marked
                    // as measured by view, and a second one is built along the facing.
                    if (rightAndUp.IsVectorsEqual(_rightDirection) && isSection)
                    {
                        // Any exception while reading or transforming the facing orientation ends
                        // this step, leaving only the first measure for the element.
                        try
                        {
                            rightAndUp =
                                element.TransformPointFromLinkedIfNeeded(
                                    element.Instance.GetFacingOrientation());

                            // A facing along or across view right needs no second measure, since
                            // the view axes already fit the element.
                            if (rightAndUp is not null && !rightAndUp.IsVectorsEqual(_rightDirection) && !rightAndUp.IsVectorsPerpendicular(_rightDirection))
                            {
                                // The status is set on the first measure before toMeasure is
                                // reassigned to the second one.
                                toMeasure.SectionElementRotatedStatus = SectionElementRotatedStatus.SectionElementRotatedButMeasureByView;
                                factoryHelper = new ElementMeasureFactoryHelper(element, e => faces,
                                                    rightAndUp, _viewDirection.CrossProduct(rightAndUp),
                                                    _docProvider.Provide(), currentView);

                                toMeasure = sectionDiagonalElementMeasureProvider.Create(factoryHelper);
                                toMeasure.SectionElementRotatedStatus = SectionElementRotatedStatus.SectionElementRotatedMeasureByElement;

                                elementWithFaceMeasureFactory.Add(toMeasure);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // For a nested group, faces of all children and of the parent are combined and
                    // the parent's direction is used. Such a group never gets a second section
                    // measure.
                    var element = nested.MostParentElement;

                    var faces = nested.NestedElements.SelectMany(x => InnerFacesParser.OutsideFaces(x.Instance, currentView))
                         .Concat(InnerFacesParser.OutsideFaces(nested.MostParentElement.Instance, currentView))
                        .Where(f => !(f.Face is Autodesk.Revit.DB.RevolvedFace)).ToList();

                    var rightAndUp = GetElementDirectionOnPlaneForElementXDirection(element, viewPlane,
                        _rightDirection, out var isSection);

                    // The helper is given the whole nested group rather than the single parent
                    // element.
                    var factoryHelper = new ElementMeasureFactoryHelper(nested, e => faces,
                        rightAndUp, _viewDirection.CrossProduct(rightAndUp),
                        _docProvider.Provide(), currentView);

                    var toMeasure = elementMeasureFactory.Create(factoryHelper);

                    elementWithFaceMeasureFactory.Add(toMeasure);
                }
            }

            return elementWithFaceMeasureFactory;
        }

        /// <summary>
        /// The parameter filters are looked up by the rule's FilterParameterCategory.
        /// </summary>
        private ISearcher<ElementWithFaceMeasure> CreateSearcherByMeasureRule(MeasureRule measureRule)
        {
            return CreateSearcher(measureRule.CommonDetails.HostFilter, measureRule.FilterParameterCategory);
        }

        private ISearcher<ElementWithFaceMeasure> CreateSearcher(RecursiveFilterSetModel filters,
            BuiltInCategory category)
        {
            // When filters is null the comparison is false, so a null set goes to
            // RecursiveSearcherByFilter rather than the empty searcher.
            if (filters?.HasFilters() == false)
            {
                return new EmptySearcherByFilter();
            }

            var availableParameterFilters = _availableParameterFiltersRepository.GetForCatagory((int)category);

            return new RecursiveSearcherByFilter(filters, availableParameterFilters);
        }

        /// <summary>
        /// Elements with no direction become Section, and rebar lying parallel in the view becomes
        /// ParallelSection whatever the lookup gave. Otherwise the direction projected onto the
        /// view plane is matched against the axes map, and anything unmatched is Diagonal. Example:
        /// with right (1,0,0) and up (0,0,1), (1,0,0) gives Horizontal and (0.7,0,0.7) gives
        /// Diagonal.
        /// </summary>
        private ElementViewType GroupElementsByView(ElementOrLinkedElement e, Plane viewPlane,
            IDictionary<XYZ, ElementViewType> elementViewTypeDirection)
        {
            var elementView = GetElementDirectionOnPlane(e, viewPlane);

            if (elementView is null)
            {
                return ElementViewType.Section;
            }

            // The direction becomes a bound line from the plane origin so it can be projected as a
            // line; the projected line's direction is the lookup key.
            var line = Line.CreateBound(viewPlane.Origin, viewPlane.Origin + elementView);
            var projected = viewPlane.Project(line, true);

            var measureElementViewType = ElementViewType.Diagonal;

            if (elementViewTypeDirection.ContainsKey(projected.Direction))
            {
                measureElementViewType = elementViewTypeDirection[projected.Direction];
            }

            // Checked after the lookup, so it overrides any axis match.
            if (e.Instance is Rebar || e.Instance is RebarInSystem)
            {
                if (RebarMeasureHelper.IsRebarParallelInView(e.Instance, _viewPlane.Normal))
                {
                    return ElementViewType.ParallelSection;
                }
            }

            return measureElementViewType;
        }

        /// <summary>
        /// Gives the element's direction on the view plane, used as its right axis. It returns
        /// defaultDirection with isSection true when the element runs along the view direction, has
        /// no direction, or fails to project. Line-located elements use their location line; others
        /// use the direction provider.
        /// </summary>
        private XYZ GetElementDirectionOnPlaneForElementXDirection(ElementOrLinkedElement element, Plane viewPlane,
            XYZ defaultDirection, out bool isSection)
        {
            isSection = false;
            var locationCurve = element.Instance.GetLocationCurveCurve() as Line;

            if (element.LinkedInstance is not null)
            {
                // A linked element's line is in the link's coordinates and is moved into the host
                // model before comparing it with view directions.
                locationCurve = element.LinkedInstance.TransformLineToModel(locationCurve);
            }

            if (locationCurve is null)
            {
                var orientation = GetElementDirectionOnPlane(element, viewPlane);

                if (orientation is null)
                {
                    orientation = defaultDirection;
                    isSection = true;
                }

                // The orientation becomes a unit bound line from the origin, so both cases go
                // through the same projection below.
                locationCurve = Line.CreateBound(XYZ.Zero, XYZ.Zero + orientation);
            }

            // A line along the view direction projects to a point, so the view's right axis is
            // used instead.
            if (locationCurve.Direction.IsParallel(_viewDirection))
            {
                isSection = true;
                return defaultDirection;
            }

            var result = defaultDirection;

            // A failed projection also marks the element as a section.
            try
            {
                result = viewPlane.Project(locationCurve).Direction;
            }
            catch
            {
                isSection = true;
            }

            return result;
        }

        /// <summary>
        /// Returns null when the provider has no direction. A Part not lying along the view
        /// direction is given view right instead of its own direction. Otherwise the direction is
        /// projected onto the view plane and normalized. Example: with view direction (0,0,1),
        /// (0.6,0,0.8) projects to (0.6,0,0) and becomes (1,0,0). A projection equal to zero is
        /// skipped, and the unprojected direction is returned.
        /// </summary>
        private XYZ GetElementDirectionOnPlane(ElementOrLinkedElement element, Plane viewPlane)
        {
            var elementOrientation = _directionProvider.Provide(element);

            if (elementOrientation is null)
            {
                return elementOrientation;
            }

            if (element.Instance is Part && !_viewDirection.IsParallel(elementOrientation))
            {
                elementOrientation = _rightDirection;
            }

            var projectedElementOrientation = viewPlane.Project(elementOrientation);

            if (!_pointEqualityComparer.Equals(projectedElementOrientation, XYZ.Zero))
            {
                return projectedElementOrientation.Normalize();
            }

            return elementOrientation;
        }

        #endregion

        #region Temps

        /// <summary>
        /// Runs once from the constructor. The intersecting filters keep the view provider itself,
        /// not a view, so they read the current view when they run.
        /// </summary>
        private void Initialize()
        {
            _measureInfoBuilder = new MeasureInfoBuilderByMeasureDetails(_equalityComparerRepository);
            _nearestMeasureInfoBuilder = new NearestElementMeasureInfoBuilderByMeasureDetails(_equalityComparerRepository);

            _pointEqualityComparer = new PointEqualityComparer(3);
            _parallelEqualityComparer = new ParallelVectorEqualityComparer(3);

            _dimensionTypeProvider =
                new DimensionTypeProvider(_docProvider);

            _elementMeasuresToIncludeMap = new Dictionary<IncludeElementsForMeasure, IFilter<ElementWithFaceMeasure>>
            {
                { IncludeElementsForMeasure.All, new EmptyFilter<ElementWithFaceMeasure>() },
                { IncludeElementsForMeasure.Intersecting, new ElementsIntersectingViewFilter(_viewProvider) },
                { IncludeElementsForMeasure.NotIntersecting,
                    new InverseFilter<ElementWithFaceMeasure>(new ElementsIntersectingViewFilter(_viewProvider)) }
            };
        }

        /// <summary>
        /// Called at the start of each Create. Example: right (1,0,0) and up (0,0,1) give a view
        /// direction of (0,-1,0).
        /// </summary>
        private void InitalizeByView(View view)
        {
            _rightDirection = view.RightDirection;
            _upDirection = view.UpDirection;

            _viewDirection = _rightDirection.CrossProduct(_upDirection);

            _viewPlane = PlaneUtils.NewPlane(_rightDirection, _upDirection, XYZ.Zero);

            _directionProvider = new ElementDirectionProvider(_viewDirection);

            // The parallel comparer wraps the point comparer, so keys within its tolerance of
            // parallel, including reversed vectors, hit the same entry.
            _elementViewTypeDirection = new Dictionary<XYZ, ElementViewType>(new ParallelVectorEqualityComparer(_pointEqualityComparer))
                            {
                                { _viewDirection, ElementViewType.Section },
                                { _rightDirection, ElementViewType.Horizontal },
                                { _upDirection, ElementViewType.Vertical }
                            };
        }

        #endregion

        #region NestedElementData

        /// <summary>
        /// Holds a top-level element and, when it is the parent of shared nested elements, those
        /// nested elements. NestedElements stays null until the first AddNested.
        /// </summary>
        public class NestedElementData
        {
            public ElementOrLinkedElement MostParentElement;
            public List<ElementOrLinkedElement> NestedElements;

            public NestedElementData(ElementOrLinkedElement mostParentElement)
            {
                MostParentElement = mostParentElement;
            }

            /// <summary>
            /// Wraps a family instance from the current document.
            /// </summary>
            public NestedElementData(FamilyInstance mostParentElement, Document currentDocument)
            {
                MostParentElement = new ElementOrLinkedElement(mostParentElement, currentDocument);
            }

            /// <summary>
            /// Equality is by element id alone; the document or link isn't compared.
            /// </summary>
            public bool IsMostParentEqual(FamilyInstance element)
            {
                return MostParentElement.Instance.Id == element.Id;
            }

            public bool IsMostParentEqual(ElementOrLinkedElement element)
            {
                return MostParentElement.Instance.Id == element.Instance.Id;
            }

            public void AddNested(ElementOrLinkedElement elementOrLinkedElement)
            {
                // Created lazily, so IsNested checks for null as well as emptiness.
                NestedElements ??= [];

                NestedElements.Add(elementOrLinkedElement);
            }

            public bool IsNested()
            {
                return NestedElements?.Any() == true;
            }
        }

        public class GroupNestedElementsAsSingleElement
        {
            /// <summary>
            /// With SharedNestedElementsAsMainElement, each family instance that has a super
            /// component is filed under that parent, with one entry per parent id; everything else
            /// gets its own entry. Standalone entries whose element is also a group's parent are
            /// then removed. Example: [P, C1, C2] with C1 and C2 under P gives [P, P{C1,C2}], then
            /// just P{C1,C2}.
            /// </summary>
            public static IEnumerable<NestedElementData> Group(IEnumerable<ElementOrLinkedElement> elements, Document currentDocument, MeasureRule rule)
            {
                var grouped = new List<NestedElementData>();

                // Set only when at least one super component was found, so the clean-up pass runs
                // only then.
                bool groupedMainAsFirstElement = false;

                foreach (var element in elements)
                {
                    if (element.Instance is FamilyInstance fInstance && rule.CommonDetails.NestedElementsConfig.NestedElementsMeasurementType == NestedElementsFiltering.SharedNestedElementsAsMainElement)
                    {
                        var mostParentElement = fInstance.GetSuperComponentFromElement();

                        if (mostParentElement is not null)
                        {
                            groupedMainAsFirstElement = true;

                            var find = grouped.Find(x => x.IsMostParentEqual(mostParentElement));

                            if (find is null)
                            {
                                find = new NestedElementData(mostParentElement, currentDocument);
                                grouped.Add(find);
                            }

                            find.AddNested(element);
                        }
                        else
                        {
                            grouped.Add(new NestedElementData(element));
                        }
                    }
                    else
                    {
                        grouped.Add(new NestedElementData(element));
                    }
                }

                if (groupedMainAsFirstElement)
                {
                    // The loop runs backwards so RemoveAt doesn't shift entries that haven't been
                    // visited yet.
                    for (var i = grouped.Count - 1; i >= 0; i--)
                    {
                        if (!grouped[i].IsNested())
                        {
                            if (grouped.Find(x => x != grouped[i] &&
                                    x.IsMostParentEqual(grouped[i].MostParentElement)) is not null)
                            {
                                grouped.RemoveAt(i);
                            }
                        }
                    }
                }

                return grouped;
            }
        }

        #endregion

        #endregion
    }
}
