/*
 * Tests how stored filter rules become element filters. ConstructFilter picks each rule's filter
 * from the available list and joins the rules by their boolean operations. Legacy3FilterConverter
 * turns a flat legacy rule list into a recursive model. Elements live in a Document built in
 * memory and carry a text Zone parameter and a double Length parameter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.DoubleComparers;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter;
using Xunit;

namespace LanmeNo.Tests.CommonControls
{
    public class FilterRulesTests
    {
        private readonly Document _doc = new Document();

        /// <summary>
        /// Builds one stored rule. FilterByGuid is set to the parameter name, which is how the
        /// rules below pick the Zone and Length filters out of the available list.
        /// </summary>
        private static PersistedFilterWithBooleanOperation Rule(string filterBy, string criteriaGuid, string criteria, FilterBooleanOperation op) =>
            new PersistedFilterWithBooleanOperation { FilterByGuid = filterBy, FilterCriteriaGuid = criteriaGuid, Criteria = criteria, BooleanOperation = op };

        /// <summary>
        /// Adds a new element to the shared document, so each call yields a separate element with
        /// its own Zone and Length values.
        /// </summary>
        private Element Wall(string zone, double length)
        {
            var e = _doc.AddElement(new Element());
            e.AddParameter(new Parameter(new InternalDefinition("Zone", SpecTypeId.String.Text), StorageType.String)).Set(zone);
            e.AddParameter(new Parameter(new InternalDefinition("Length", SpecTypeId.Length), StorageType.Double)).Set(length);
            return e;
        }

        [Fact]
        public void Stored_three_rules_filter_elements_as_first_or_the_group_of_the_others()
        {
            var sample = Wall("A", 1);
            var available = new List<IFilterBy<Element, Parameter, object>>
            {
                ElementFilterByFactory.GetParameterFilter(sample.LookupParameter("Zone"), _doc),
                ElementFilterByFactory.GetParameterFilter(sample.LookupParameter("Length"), _doc),
            };
            // A new FilteringRules already holds entries, so indices 0 and 1 are overwritten
            // rather than appended.
            var rules = new FilteringRules();
            rules.Filters[0] = Rule("Zone", new IsStringEqual<Element, Parameter>().Guid, "A", FilterBooleanOperation.Or);
            rules.Filters[1] = Rule("Length", new IsDoubleGreater<Element, Parameter>().Guid, "5", FilterBooleanOperation.And);

            var filter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(rules, available);

            // Zone A with length 2 passes the first rule. Zone B with length 6 fails it but passes
            // Length greater than 5. Zone B with length 2 fails both, so the first rule is Or-ed
            // with the group of the rest.
            Assert.True(filter.Belongs(Wall("A", 2)));
            Assert.True(filter.Belongs(Wall("B", 6)));
            Assert.False(filter.Belongs(Wall("B", 2)));
        }

        [Fact]
        public void Legacy_rules_nest_the_later_rules_only_when_the_operations_differ()
        {
            var same = new FilteringRules { Filters = new List<PersistedFilterWithBooleanOperation>
            {
                Rule("Zone", "g", "A", FilterBooleanOperation.And), Rule("Length", "g", "5", FilterBooleanOperation.And),
            } };
            // Both rules use And, so the model stays flat: two filters and no nested sets. The
            // converter also leaves the input list holding three rules, one more than it was
            // given.
            var model = Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter(same);
            Assert.Equal(2, model.Filters.Count);
            Assert.Empty(model.RecursiveSets);
            Assert.Equal(3, same.Filters.Count);

            // Or on the first rule and And on the second now differ. The top level keeps Zone with
            // Or, and Length moves into one nested recursive set.
            same.Filters[0].BooleanOperation = FilterBooleanOperation.Or;
            model = Legacy3FilterConverter.ConstructRecursiveModelFromLegacy3Filter(same);
            Assert.Equal(FilterBooleanOperation.Or, model.BooleanOperation);
            Assert.Single(model.Filters);
            Assert.Equal("Length", Assert.Single(Assert.Single(model.RecursiveSets).Filters).FilterByGuid);
        }
    }
}
