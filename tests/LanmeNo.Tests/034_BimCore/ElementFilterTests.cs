/*
 * Tests the BimCore element filters, each of which answers Belongs for a single element. It also
 * covers the selection filter, the valid-selection helper and the composite filters. Elements are
 * created in an in-memory document with the imported Add, Instance and Param helpers, so each test
 * sets up only the category, family, host or parameter it needs. Some filters keep state or can be
 * reconfigured after construction, and those tests change them midway to show the result following
 * the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.BimCore.Filtering.ParameterFilters;
using LanmeNo.BimCore.Filtering.SelectionFilters;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.BimCore
{
    public class ElementFilterTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test starts with an empty document.
        /// </summary>
        private readonly Document _doc = new Document();

        [Fact]
        public void CategoryFilter_admits_listed_categories_and_rejects_uncategorised()
        {
            var filter = new ElementsCategoryFilter(new List<long> { (long)BuiltInCategory.OST_Walls });

            Assert.True(filter.Belongs(Add(_doc, BuiltInCategory.OST_Walls)));
            Assert.False(filter.Belongs(Add(_doc, BuiltInCategory.OST_StructuralFraming)));
            // An element with no category is refused.
            Assert.False(filter.Belongs(_doc.AddElement(new Element())));
            // An empty id list is rejected at construction with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new ElementsCategoryFilter(new List<long>()));
        }

        [Fact]
        public void HostIdFilter_admits_instances_hosted_by_listed_elements()
        {
            var wall = Add(_doc, BuiltInCategory.OST_Walls);
            var hosted = Instance(_doc, BuiltInCategory.OST_StructConnections);
            // Only a family instance whose Host is one of the listed ids passes. An unhosted
            // instance fails, and so does the host wall itself.
            hosted.Host = wall;
            var filter = new FamilyInstanceHostIdFilter(new List<long> { wall.Id.Value });

            Assert.True(filter.Belongs(hosted));
            Assert.False(filter.Belongs(Instance(_doc, BuiltInCategory.OST_StructConnections)));
            Assert.False(filter.Belongs(wall));
        }

        [Fact]
        public void DistinctFilter_passes_one_element_per_kind_until_reset()
        {
            var filter = new DistinctElementFilter();
            var first = Instance(_doc, BuiltInCategory.OST_StructuralFraming, "Beam");
            // sameFamily shares first's category and symbol, so once first has passed it counts as
            // the same kind and is held back. An instance of another family still passes.
            var sameFamily = _doc.AddElement(new FamilyInstance { Category = first.Category });
            sameFamily.Symbol = first.Symbol;

            Assert.True(filter.Belongs(first));
            Assert.False(filter.Belongs(sameFamily));
            Assert.True(filter.Belongs(Instance(_doc, BuiltInCategory.OST_StructuralFraming, "Other")));
            // Reset clears the kinds already seen, so sameFamily now passes.
            filter.Reset();
            Assert.True(filter.Belongs(sameFamily));
        }

        [Fact]
        public void NameStartFilter_matches_prefixes_ignoring_case()
        {
            var filter = new ElementNameStartWithFilter(new List<string> { "wall" });

            Assert.True(filter.Belongs(Add(_doc, BuiltInCategory.OST_Walls, "WALL-01")));
            // Matching looks only at the start of the name and ignores case. "WALL-01" passes, but
            // "Exterior wall" holds "wall" later in the name and fails.
            Assert.False(filter.Belongs(Add(_doc, BuiltInCategory.OST_Walls, "Exterior wall")));
        }

        [Fact]
        public void RafterFilter_looks_for_rafter_anywhere_in_the_family_name()
        {
            var filter = new IsRafterByNameStart();

            // The word sits in the middle of the name and is written in capitals, yet it still
            // passes.
            Assert.True(filter.Belongs(Instance(_doc, BuiltInCategory.OST_StructuralFraming, "Timber RAFTER 45x195")));
            Assert.False(filter.Belongs(Instance(_doc, BuiltInCategory.OST_StructuralFraming, "Joist")));
            // A bare family instance with nothing set is refused.
            Assert.False(filter.Belongs(_doc.AddElement(new FamilyInstance())));
        }

        [Fact]
        public void SelectionFilter_screens_category_whitelist_and_already_selected_before_the_filter()
        {
            var wall = Add(_doc, BuiltInCategory.OST_Walls);
            var beam = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            // The wrapped predicate admits everything, so any refusal below comes from the
            // category list or the already-selected set.
            var selection = new SelectionFilterWithIFilter(new ElementPredicateFilter(e => true))
            {
                AvailableCategories = new List<BuiltInCategory> { BuiltInCategory.OST_Walls },
            };

            Assert.True(selection.AllowElement(wall));
            Assert.False(selection.AllowElement(beam));
            // Adding the wall's UniqueId marks it as already picked, so it is refused from now on.
            selection.AlreadySelectedGuids.Add(wall.UniqueId);
            Assert.False(selection.AllowElement(wall));
            // References are refused, even when both arguments are null.
            Assert.False(selection.AllowReference(null, null));
        }

        [Fact]
        public void NullAndNotNullParameterFilters_split_elements_by_the_parameter()
        {
            var with = Add(_doc, BuiltInCategory.OST_Walls);
            Param(with, "FM HostMemberSortMark", StorageType.String, "R1");
            var without = Add(_doc, BuiltInCategory.OST_Walls);
            var provider = new ParameterByParameterNameProvider("FM HostMemberSortMark");

            Assert.True(new NotNullParameterFilter(provider).Belongs(with));
            Assert.False(new NotNullParameterFilter(provider).Belongs(without));
            Assert.True(new NullParameterFilter(provider).Belongs(without));
            // Without a parameter provider, the null filter admits nothing, not even an element
            // that lacks the parameter.
            Assert.False(new NullParameterFilter(null).Belongs(without));
        }

        [Fact]
        public void NotEmptyMarkFilter_admits_elements_whose_mark_has_text()
        {
            var filter = new NotEmptyMarkFilterProvider().Construct();
            var marked = Add(_doc, BuiltInCategory.OST_Roofs);
            Param(marked, "Mark", StorageType.String, "R-1", BuiltInParameter.ALL_MODEL_MARK);
            var blank = Add(_doc, BuiltInCategory.OST_Roofs);
            // A mark made only of spaces counts as empty. An element with no Mark parameter at all
            // fails as well.
            Param(blank, "Mark", StorageType.String, "  ", BuiltInParameter.ALL_MODEL_MARK);

            Assert.True(filter.Belongs(marked));
            Assert.False(filter.Belongs(blank));
            Assert.False(filter.Belongs(Add(_doc, BuiltInCategory.OST_Roofs)));
        }

        [Fact]
        public void MultiValueFilter_matches_when_any_criterion_does()
        {
            var e = Add(_doc, BuiltInCategory.OST_Walls);
            // The value "b" matches the criterion "B", so IsStringEqual ignores case here, and one
            // matching criterion is enough.
            Param(e, "Zone", StorageType.String, "b");
            var filter = new ParameterMultiValueFilter
            {
                Criteria = new List<string> { "A", "B" },
                ValueProvider = new StringByParamValueProvider(new ParameterByParameterNameProvider("Zone")),
                CriteriaComparer = new IsStringEqual<Element, Parameter>(),
            };

            Assert.True(filter.Belongs(e));
            // The criteria can be replaced after construction, and with only "C" nothing matches.
            filter.Criteria = new List<string> { "C" };
            Assert.False(filter.Belongs(e));
        }

        [Fact]
        public void BimElement_value_filter_without_a_converter_compares_the_criterion_as_entered()
        {
            var e = Add(_doc, BuiltInCategory.OST_Walls);
            Param(e, "Zone", StorageType.String, "A");
            var filter = new ParameterValueIBimElemFilter
            {
                Criteria = "A",
                ValueProvider = new StringByParamValueProvider(new ParameterByParameterNameProvider("Zone")),
                CriteriaComparer = new IsStringEqual<Element, Parameter>(),
            };

            // The criterion "A" is compared as typed against the wall wrapped as an IBimElement,
            // and a wall without Zone fails.
            Assert.True(filter.Belongs(e.ToIBimElement()));
            Assert.False(filter.Belongs(Add(_doc, BuiltInCategory.OST_Walls).ToIBimElement()));
        }

        [Fact]
        public void Valid_selection_leaves_out_elements_without_a_category()
        {
            var wall = Add(_doc, BuiltInCategory.OST_Walls);
            var uiDoc = new UIDocument(_doc);
            // The selection holds the wall and an element with no category. Only the wall comes
            // back, reached through E.
            uiDoc.Selection.SetElementIds(new List<ElementId> { wall.Id, _doc.AddElement(new Element()).Id });

            Assert.Equal(new[] { wall }, LanmeNo.BimCore.Utils.SelectionUtils.GetValidSelectedElements(uiDoc).Select(x => x.E));
        }

        [Fact]
        public void MultiCompositeFilter_admits_an_element_any_set_admits()
        {
            var wall = Add(_doc, BuiltInCategory.OST_Walls);
            var walls = new LanmeNo.Common.Filtering.Implementations.CompositeElementAndFilter<Element>();
            walls.Filters.Add(new ElementsCategoryFilter(new List<long> { (long)BuiltInCategory.OST_Walls }));
            var multi = new MultiCompositeElementFilter();
            // The multi filter admits an element when any set it holds admits it. With a single
            // set that allows only walls, a roof fails.
            multi.Filters.Add(walls);

            Assert.True(multi.Belongs(wall));
            Assert.False(multi.Belongs(Add(_doc, BuiltInCategory.OST_Roofs)));
        }

        [Fact]
        public void Family_filters_judge_instances_by_their_family_and_reject_other_elements()
        {
            var beam = Instance(_doc, BuiltInCategory.OST_StructuralFraming);
            beam.Symbol.Family.StructuralMaterialType = StructuralMaterialType.Wood;
            beam.Symbol.Family.FamilyPlacementType = FamilyPlacementType.WorkPlaneBased;
            var wood = new FamilyInstanceStructuralMaterialFilter(new List<StructuralMaterialType> { StructuralMaterialType.Wood });
            // This filter is built with null as its first argument and still judges by the listed
            // placement types.
            var workPlane = new FamilyPlacementTypeFilter(null, new List<FamilyPlacementType> { FamilyPlacementType.WorkPlaneBased });

            Assert.True(wood.Belongs(beam));
            Assert.True(workPlane.Belongs(beam));
            // The family is read at call time, so changing its placement type changes the result.
            beam.Symbol.Family.FamilyPlacementType = FamilyPlacementType.OneLevelBased;
            Assert.False(workPlane.Belongs(beam));
            // An element made with Add rather than Instance is refused by the material filter.
            Assert.False(wood.Belongs(Add(_doc, BuiltInCategory.OST_StructuralFraming)));
        }
    }
}
