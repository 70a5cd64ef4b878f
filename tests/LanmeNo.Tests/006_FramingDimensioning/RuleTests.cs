/*
 * Exercises the framing dimensioning rules with xUnit. It covers the default tabs of a
 * MeasureRule, how a rule's group and category choose its filters, names and image paths, how
 * builders and factories turn switched-on dimension groups into measurement strategies, and how
 * measurements are filtered, joined and offset. The helpers Measure, Near and Level add elements
 * to the single _doc of the test instance, so every element and reference in one test belongs to
 * that document. Name_and_preview_images_follow_category_and_group replaces the static translation
 * provider, and any code that reads that provider afterwards sees the replacement. Some tests
 * subclass or implement library types, such as a recording strategy factory and a parameter filter
 * source, to observe what the code under test passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Builders;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Shapes;
using LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.ElementExtentions.StorageClasses;
using Xunit;

namespace LanmeNo.Tests.FramingDimensioning
{
    /// <summary>
    /// The rules the dimensioning places its dimensions by: what a rule measures in each view tab,
    /// which strategy measures which side, which nearest element a dimension runs to, and how
    /// measurements are cut to sides and joined.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with its own
        /// empty document.
        /// </summary>
        private readonly Document _doc = new Document();

        /// <summary>
        /// Builds a measurement with one point at (x, 0, 0) for each x, in call order, so
        /// Measure(9, 4, 1) adds x = 9, then 4, then 1. Each point carries a reference to its own
        /// new element in _doc, so no two points share a reference.
        /// </summary>
        private Measurement Measure(params double[] xs)
        {
            var measurement = new Measurement(XYZ.BasisX, XYZ.BasisY);
            foreach (var x in xs)
            {
                measurement.Add(new XYZ(x, 0, 0), new Reference(_doc.AddElement(new Element())));
            }

            return measurement;
        }

        /// <summary>
        /// Wraps each key in brackets so a test can see which key was looked up: the key
        /// globalCaptionWalls comes back as [globalCaptionWalls].
        /// </summary>
        private sealed class Translator : ITranslationProvider
        {
            public object Translate(string key) => "[" + key + "]";
        }

        /// <summary>
        /// A new rule holds one tab for each ElementViewType value up to NearestElement, in enum
        /// order, plus a separate NearestElement tab. Nothing is measured by default, yet switching
        /// on one group in the near tab is enough for HasAnyMeasure.
        /// </summary>
        [Fact]
        public void A_rule_has_a_tab_per_view_type_whose_diagonal_tab_measures_both_ends()
        {
            var rule = new MeasureRule();

            Assert.Equal(Enum.GetValues(typeof(ElementViewType)).Cast<ElementViewType>().Where(v => v <= ElementViewType.NearestElement), rule.MeasureDetails.Select(d => d.ViewType));
            Assert.Equal(ElementViewType.NearestElement, rule.MeasureNearDetails.ViewType);
            var diagonal = rule.MeasureDetails.Single(d => d.ViewType == ElementViewType.Diagonal);
            // The diagonal tab's across group starts with both ends, while the first tab's
            // horizontal group starts with no side.
            Assert.Equal(MeasureSide.Left | MeasureSide.Right, diagonal.DiagonalAcrossDetails.MeasurementsSide);
            Assert.Equal(MeasureSide.None, rule.MeasureDetails[0].HorizontalDetails.MeasurementsSide);
            Assert.False(rule.HasAnyMeasure());

            rule.MeasureNearDetails.VerticalDetails.Measure = true;
            Assert.True(rule.HasAnyMeasure());
        }

        /// <summary>
        /// Each row gives a group id and what that group allows. For example, group 11 offers face
        /// or host point details and multi-category filters but hides the front-in-view filter,
        /// while group 4 offers none of the three.
        /// </summary>
        [Theory]
        [InlineData(1, true, true, true)]
        [InlineData(11, true, true, false)]
        [InlineData(3, true, true, true)]
        [InlineData(2, false, true, false)]
        [InlineData(6, false, true, false)]
        [InlineData(4, false, false, false)]
        public void Group_decides_which_filters_a_rule_offers(int groupId, bool faceOrHost, bool multiCategory, bool frontInView)
        {
            var rule = new MeasureRule { GroupId = groupId, FilterParameterCategory = BuiltInCategory.OST_Doors };

            Assert.Equal(faceOrHost, rule.IsFaceOrHostPointBasedDetails());
            Assert.Equal(multiCategory, rule.IsMultiCategoryFiltersAvailable());
            Assert.Equal(frontInView, rule.IsFrontInViewFilterVisible());
            // Where multi-category filters are not offered, the Doors category set in the
            // initializer is expected to be replaced by the factory's fallback category for the
            // rule; where they are offered, Doors stays.
            Assert.Equal(multiCategory ? BuiltInCategory.OST_Doors : (BuiltInCategory)DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(rule),
                rule.FilterParameterCategory);
        }

        /// <summary>
        /// The caption key follows the category (Walls, or Parts with group -99 read as part
        /// openings) and falls back to the undefined caption. Image paths are built as element
        /// folder, then tab folder, then one file per dimension group.
        /// </summary>
        [Fact]
        public void Name_and_preview_images_follow_category_and_group()
        {
            // The provider is static, so this replacement stays in place for everything that
            // translates afterwards.
            FramingDimensioningTranslationProvider.TranslationProvider = new Translator();
            var walls = new MeasureRule { Category = (long)BuiltInCategory.OST_Walls };
            // Built with only the Horizontal view type, so MeasureDetails[0] below is that tab,
            // whose image folder for part openings is front view.
            var openings = new MeasureRule(new[] { ElementViewType.Horizontal }) { Category = (long)BuiltInCategory.OST_Parts, GroupId = -99 };
            // Group 2 with IsPointBased switches the image folder to point based elements, where
            // the Section tab maps to the elements in view folder.
            var pointBased = new MeasureRule { GroupId = 2, IsPointBased = true };

            walls.SetupImagePaths();
            openings.SetupImagePaths();
            pointBased.SetupImagePaths();

            Assert.Equal("[globalCaptionWalls]", walls.Name);
            Assert.Equal("[globalCaptionPartOpenings]", openings.Name);
            Assert.Equal("[globalCaptionUndefined]", new MeasureRule { GroupId = 3 }.Name);
            Assert.EndsWith("/walls/horizontal elements/horizontal dim.png", walls.MeasureDetails[0].HorizontalDetails.ImagePath);
            Assert.EndsWith("/part openings/front view/along dim.png", openings.MeasureDetails[0].LengthDetails.ImagePath);
            Assert.EndsWith("/point based elements/elements in view/vertical dim.png",
                pointBased.MeasureDetails.Single(d => d.ViewType == ElementViewType.Section).VerticalDetails.ImagePath);
            Assert.EndsWith("/walls/to nearest element/vertical dim.png", walls.MeasureNearDetails.VerticalDetails.ImagePath);
        }

        /// <summary>
        /// SetupTextNoteSettings spreads the rule-wide CreateTags flag into CreateTextNotes of the
        /// groups in every tab, checked here on the total diagonal and vertical groups.
        /// SetupTagTypes lifts a tag type still set on a single tab up into the rule-wide settings.
        /// </summary>
        [Fact]
        public void Rule_wide_text_notes_reach_every_view_and_old_per_view_tag_types_are_taken_over()
        {
            var rule = new MeasureRule();
            rule.GeneralTextNoteSettings.TextNoteSettings.CreateTags = true;
            rule.MeasureDetails[1].TagType = new DisplayModel("tag-1", "Rebar Tag");

            rule.SetupTextNoteSettings();
            rule.SetupTagTypes();

            Assert.All(rule.MeasureDetails, d => Assert.True(d.TotalDiagonalDetails.CreateTextNotes && d.VerticalDetails.CreateTextNotes));
            Assert.Equal("tag-1", rule.GeneralTextNoteSettings.TextNoteSettings.TagType.Id);
        }

        /// <summary>
        /// A name with no trailing number gets 1 appended. A name that already carries a number
        /// takes the next number after the existing copies of its base name, so Walls 1, next to
        /// Walls 1 and Walls 2, becomes Walls 3.
        /// </summary>
        [Fact]
        public void A_copied_rule_is_numbered_after_the_copies_of_its_name()
        {
            var existing = new[] { new MeasureRule { DisplayName = "Walls 1" }, new MeasureRule { DisplayName = "Walls 2" } };
            var fresh = new MeasureRule { DisplayName = "Floors" };
            var copy = new MeasureRule { DisplayName = "Walls 1" };

            RuleTaggingMeasureHelper.FindNewRuleDisplayName(fresh, existing, 10);
            RuleTaggingMeasureHelper.FindNewRuleDisplayName(copy, existing, 10);

            Assert.Equal("Floors 1", fresh.DisplayName);
            Assert.Equal("Walls 3", copy.DisplayName);
        }

        /// <summary>
        /// With all five groups of the diagonal tab switched on and measures joined, the builder
        /// yields one info per group in the order horizontal, vertical, length, across, total. The
        /// length and total groups both report MeasurementType.Diagonal but get different
        /// strategies.
        /// </summary>
        [Fact]
        public void A_view_tab_gives_one_measurement_info_per_dimension_group_it_switches_on()
        {
            var view = _doc.AddElement(new ViewPlan());
            var rule = new MeasureRule();
            rule.CommonDetails.JoinMeasures = true;
            var tab = rule.MeasureDetails.Single(d => d.ViewType == ElementViewType.Diagonal);
            tab.HorizontalDetails.Measure = true;
            tab.VerticalDetails.Measure = true;
            tab.LengthDetails.Measure = true;
            tab.DiagonalAcrossDetails.Measure = true;
            tab.TotalDiagonalDetails.Measure = true;
            // Group id 2 yields ElementBySymbolEqualityComparer. The id unknown matches nothing
            // and is left out, which is why the composite comparer below holds a single comparer.
            var groups = new List<DisplayModel> { new DisplayModel("2", "Type"), new DisplayModel("unknown", "Gone") };
            var builder = new MeasureInfoBuilderByMeasureDetails(new MeasureGroupRepository(new EmptyAvailableParametersProvider()));

            // The two diagonal directions are (1, 1, 0) and (-1, 1, 0) normalized, the 45-degree
            // unit vectors lying in the XY plane passed just before them.
            var infos = builder.Build(tab, view, rule, groups, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero),
                new XYZ(1, 1, 0).Normalize(), new XYZ(-1, 1, 0).Normalize(), XYZ.BasisX, XYZ.BasisY, null, null).ToList();

            // Only the vertical group's info is flagged as vertical.
            Assert.Equal(new[] { false, true, false, false, false }, infos.Select(i => i.IsVertical));
            Assert.Equal(new[] { MeasurementType.Horizontal, MeasurementType.Vertical, MeasurementType.Diagonal, MeasurementType.DiagonalAcross, MeasurementType.Diagonal },
                infos.Select(i => i.MeasurementType));
            Assert.IsType<ViewMeasurmentStrategy>(infos[0].MeasurementStrategy);
            Assert.IsType<DiagonalElementMeasurementStrategy>(infos[2].MeasurementStrategy);
            Assert.IsType<DiagonalAcrossMeasurementStrategy>(infos[3].MeasurementStrategy);
            Assert.IsType<DiagonalTotalElementsMeasurementStrategy>(infos[4].MeasurementStrategy);
            // JoinMeasures on the rule makes every info join by side.
            Assert.All(infos, i => Assert.IsType<MeasurementJoinBySide>(i.MeasurementJoinStrategy));
            var comparer = Assert.IsType<AndCompositeEqualityComparer<Element>>(infos[0].ElementEqualityComparer);
            Assert.IsType<ElementBySymbolEqualityComparer>(Assert.Single(comparer.EqualityComparers));
        }

        /// <summary>
        /// Sides tied to reference planes, reference lines or the wall core each pick their own
        /// strategy, while a plain side such as Right falls back to measuring in the view.
        /// </summary>
        [Theory]
        [InlineData(MeasureSide.CenterReferencePlanes, typeof(CenterReferencePlaneMeasurementStrategy))]
        [InlineData(MeasureSide.MostOutsideReferencePlanes, typeof(MostDistantReferencePlanesMeasurementStrategy))]
        [InlineData(MeasureSide.TopReferencePlane, typeof(TopReferencePlaneMeasurementStrategy))]
        [InlineData(MeasureSide.ReferenceLines, typeof(ModelLineMeasurementStrategy))]
        [InlineData(MeasureSide.WallCoreExterior, typeof(WallCompoundStructureMeasurementStrategy))]
        [InlineData(MeasureSide.Right, typeof(ViewMeasurmentStrategy))]
        public void The_side_a_group_measures_on_picks_its_strategy(MeasureSide side, Type strategy)
        {
            var factory = new LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy.ByDirectionMeasurementStrategyFactory(_doc.AddElement(new ViewPlan()), XYZ.BasisX, XYZ.BasisY,
                XYZ.BasisY, XYZ.BasisX, Line.CreateBound(XYZ.Zero, XYZ.BasisX), false);

            Assert.IsType(strategy, factory.Create(ElementViewType.Horizontal, new MeasurementDetails(), side));
        }

        /// <summary>
        /// The delegate returns points 9, 4, 1. Left keeps the smallest x and Right the largest,
        /// while both sides together keep 1 and 9 in ascending order and drop the middle point 4.
        /// </summary>
        [Theory]
        [InlineData(MeasureSide.Left, new double[] { 1 })]
        [InlineData(MeasureSide.Right, new double[] { 9 })]
        [InlineData(MeasureSide.Left | MeasureSide.Right, new double[] { 1, 9 })]
        public void A_size_is_dimensioned_at_its_first_end_its_last_end_or_both(MeasureSide side, double[] xs)
        {
            var strategy = new LengthMeasurementStrategy(side, e => Measure(9, 4, 1));

            // The delegate ignores its element, so a single null entry is enough to get one
            // measurement.
            var measurement = Assert.Single(strategy.Measure(new ElementMeasureBase[] { null }));

            Assert.Equal(xs, measurement.Points.Select(p => p.X));
        }

        /// <summary>
        /// Construction accepts LocationLine; the ArgumentException only comes once Measure runs.
        /// </summary>
        [Fact]
        public void A_size_cannot_be_dimensioned_at_a_location_line()
        {
            var strategy = new LengthMeasurementStrategy(MeasureSide.LocationLine, e => Measure(1, 9));

            Assert.Throws<ArgumentException>(() => strategy.Measure(new ElementMeasureBase[] { null }));
        }

        /// <summary>
        /// UniqueFilterRule drops part, whose points 4 and 8 all lie in whole. It keeps sameBounds,
        /// even though its points 0 and 8 are also points of whole, and it keeps the input order.
        /// </summary>
        [Fact]
        public void Measurements_contained_in_another_are_dropped_and_the_rest_joined_into_the_first()
        {
            var whole = Measure(0, 4, 8);
            var part = Measure(4, 8);
            var sameBounds = Measure(0, 8);
            var other = Measure(10, 12);

            // ToList fixes the unique result before the join below, which adds points to whole
            // itself.
            var unique = new UniqueFilterRule().JoinMeasurements(new[] { whole, part, sameBounds, other }, null).ToList();
            // Joining returns the first measurement instance with the points of the others added,
            // so whole ends up with 0, 4, 8, 10, 12.
            var joined = new JoinAllMeasurementsRule().JoinMeasurements(new[] { whole, other }, null).Single();

            Assert.Equal(new[] { whole, sameBounds, other }, unique);
            Assert.Same(whole, joined);
            Assert.Equal(new double[] { 0, 4, 8, 10, 12 }, joined.Points.Select(p => p.X));
        }

        /// <summary>
        /// Each pair of values is the x span of a unit-high rectangle at z = 0, and the line runs
        /// from x 0 to 10 at y 0.5 and z -1. The spans -1..2, 4..6 and 1.5..11 overlap into -1..11
        /// and hide the line, while -1..3 and 5..11 leave 3..5 open.
        /// </summary>
        [Theory]
        [InlineData(true, -1.0, 11.0)]
        [InlineData(true, -1.0, 2.0, 4.0, 6.0, 1.5, 11.0)]
        [InlineData(false, 5.0, 11.0, -1.0, 3.0)]
        public void A_line_is_hidden_only_where_the_rectangles_in_front_cover_all_of_it(bool hidden, params double[] fromTo)
        {
            var shape = new Shape();
            for (var i = 0; i < fromTo.Length; i += 2)
            {
                // Corners go (from, 0), (from, 1), (to, 1), (to, 0), so each rectangle spans y 0
                // to 1 and covers y 0.5.
                shape.Add(new Rect(new XYZ(fromTo[i], 0, 0), new XYZ(fromTo[i], 1, 0), new XYZ(fromTo[i + 1], 1, 0), new XYZ(fromTo[i + 1], 0, 0)));
            }

            Assert.Equal(hidden, shape.IsHiding(Line.CreateBound(new XYZ(0, 0.5, -1), new XYZ(10, 0.5, -1))));
        }

        /// <summary>
        /// Offers one Mark filter for every category and caches the list per category id, so asking
        /// twice for one category returns the same list.
        /// </summary>
        private sealed class MarkPerCategory : ISmartDimensionsAvailableParameterFilters
        {
            public Dictionary<long, List<LanmeNo.Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; } = new();

            /// <summary>
            /// On a cache miss, the assignment stores the new list and its value is returned as the
            /// result.
            /// </summary>
            public List<LanmeNo.Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> GetForCatagory(long categoryId) =>
                CachedParametersByCategory.TryGetValue(categoryId, out var filters) ? filters : CachedParametersByCategory[categoryId] =
                    new() { new LanmeNo.BimCore.Filtering.FiltersBy.EmptyFilterBy<Element, Parameter> { Guid = "mark", Name = "Mark" } };

            public List<LanmeNo.Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> GetForCategories(IEnumerable<BuiltInCategory> categories) =>
                categories.SelectMany(c => GetForCatagory((long)c)).ToList();
        }

        /// <summary>
        /// Looking up walls first fills the category cache, and the full list must still hold Mark
        /// exactly once.
        /// </summary>
        [Fact]
        public void A_parameter_grouping_looked_up_for_its_category_is_offered_once_in_the_full_list()
        {
            var repository = new MeasureGroupRepository(new MarkPerCategory());

            ((LanmeNo.Repository.Repositories.Interfaces.IRepositoryGetForCategory<DisplayModel<HashSet<long>>>)repository).GetForCatagory((long)BuiltInCategory.OST_Walls);

            Assert.Single(repository.Get(), m => m.Name == "Mark");
        }

        /// <summary>
        /// Wraps an element of _doc as a face measure with directions BasisX and BasisZ; the center
        /// stays null unless one is given.
        /// </summary>
        private ElementWithFaceMeasure Near(Element element, XYZ center = null)
        {
            var measure = new ElementWithFaceMeasure(new ElementOrLinkedElement(element, _doc), XYZ.BasisX, XYZ.BasisZ);
            measure.SetCenter(center);
            return measure;
        }

        private Element Level(double elevation) => _doc.AddElement(new Level { Elevation = elevation });

        /// <summary>
        /// In a section whose up direction is Z, the element at z = 5 lies between levels 3 and 8,
        /// with 20 further above. Both sides gives 3 and 8, the nearest side gives 3 (2 below
        /// against 3 above), and the right side gives 8, the level above.
        /// </summary>
        [Theory]
        [InlineData(SearchForNearestDirection.OnBothSides, new double[] { 3, 8 })]
        [InlineData(SearchForNearestDirection.OnNearestSide, new double[] { 3 })]
        [InlineData(SearchForNearestDirection.OnRightSide, new double[] { 8 })]
        public void The_nearest_level_is_found_below_and_above_an_element(SearchForNearestDirection search, double[] elevations)
        {
            var section = _doc.AddElement(new ViewSection { RightDirection = XYZ.BasisX, UpDirection = XYZ.BasisZ });
            var settings = new NearestElementMeasurementDetails { SearchForForNearestSide = search };
            var levels = new[] { 20, 8, 3 }.Select(e => Near(Level(e))).ToList();

            var near = new NearElementFiltering(section, settings, true).FilterBySettings(levels, Near(_doc.AddElement(new Element()), new XYZ(0, 0, 5)));

            Assert.Equal(elevations, near.Select(n => ((Level)n.Measure.Element.Instance).Elevation));
            // Levels below the element's center are tagged Left and those above are tagged Right.
            Assert.Equal(elevations.Select(e => e < 5 ? MeasureSide.Left : MeasureSide.Right), near.Select(n => n.SimpleSide));
        }

        /// <summary>
        /// Keeps the side of the last Create call before handing on to the base factory, so a test
        /// can read which side a picker asked for.
        /// </summary>
        private sealed class RecordingFactory : NearestElementMeasurementStrategyFactory
        {
            public RecordingFactory(View view) : base(view, XYZ.BasisX, XYZ.BasisY, XYZ.BasisY, XYZ.BasisX, Line.CreateBound(XYZ.Zero, XYZ.BasisX), false)
            {
            }

            public MeasureSide Side { get; private set; }

            public override IMeasurementStrategy Create(ElementViewType elementPositionInView, MeasurementDetailsBase measurementDetails, MeasureSide side)
            {
                Side = side;
                return base.Create(elementPositionInView, measurementDetails, side);
            }
        }

        /// <summary>
        /// In nearest side mode, walls and framing are measured on the side opposite the one they
        /// lie on, grids at their location line, and windows on the same side. Center mode measures
        /// walls at their location line.
        /// </summary>
        [Theory]
        [InlineData(BuiltInCategory.OST_Walls, SearchForNearestSide.NearestSide, MeasureSide.Left, MeasureSide.Right)]
        [InlineData(BuiltInCategory.OST_StructuralFraming, SearchForNearestSide.NearestSide, MeasureSide.Right, MeasureSide.Left)]
        [InlineData(BuiltInCategory.OST_Grids, SearchForNearestSide.NearestSide, MeasureSide.Left, MeasureSide.LocationLine)]
        [InlineData(BuiltInCategory.OST_Walls, SearchForNearestSide.Center, MeasureSide.Left, MeasureSide.LocationLine)]
        [InlineData(BuiltInCategory.OST_Windows, SearchForNearestSide.NearestSide, MeasureSide.Left, MeasureSide.Left)]
        public void A_nearest_element_is_measured_on_its_side_facing_the_element_or_at_its_center(
            BuiltInCategory category, SearchForNearestSide mode, MeasureSide lyingOn, MeasureSide measuredOn)
        {
            var element = _doc.AddElement(new Element());
            element.Category = Category.GetCategory(_doc, category);
            var factory = new RecordingFactory(_doc.AddElement(new ViewPlan()));

            new NearestSideStrategyPicker().PickStrategy(new MeasureAndSide(Near(element), lyingOn),
                new NearestElementMeasurementDetails { MeasureNearestSide = mode }, factory);

            Assert.Equal(measuredOn, factory.Side);
        }

        /// <summary>
        /// GetOffset counts earlier measurements at the same position. Second shares x 1 and y 2
        /// with first and differs only in z, so it gets 1, while elsewhere at y 3 gets 0.
        /// </summary>
        [Fact]
        public void Dimensions_to_one_nearest_position_are_moved_out_one_after_another()
        {
            var manager = new SameNearestElementMoveToSidesManager();
            var first = new Measurement(XYZ.BasisX, XYZ.BasisY);
            first.Add(new XYZ(1, 2, 0), null);
            var second = new Measurement(XYZ.BasisX, XYZ.BasisY);
            second.Add(new XYZ(1, 2, 5), null);
            var elsewhere = new Measurement(XYZ.BasisX, XYZ.BasisY);
            elsewhere.Add(new XYZ(1, 3, 0), null);

            // Select is lazy, so GetOffset runs in array order while Assert.Equal enumerates, and
            // the offsets depend on that order.
            Assert.Equal(new[] { 0, 1, 0 }, new[] { first, second, elsewhere }.Select(manager.GetOffset));
        }
    }
}
