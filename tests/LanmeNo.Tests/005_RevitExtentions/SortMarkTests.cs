/*
 * Tests the sort-and-mark numbering on beams built in one document per test. Each beam is a family
 * instance carrying Length, Material and Usage values and an empty Mark parameter. A configuration
 * names the sort parameters in order and the Mark parameter that receives the result.
 * SMNumbering.SortMarkElements then orders the elements and writes each mark, which the tests read
 * back. Two further tests cover the element filter built from rules and the pruning of
 * configuration parameters the elements do not carry.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class SortMarkTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test adds its beams to a
        /// fresh document.
        /// </summary>
        private readonly Document _doc = new Document("Sort mark");

        /// <summary>
        /// The Mark parameter is added without a value so that the numbering writes it. Usage
        /// defaults to 0 when a test does not set it.
        /// </summary>
        private FamilyInstance Beam(double length, string material, int usage = 0)
        {
            var beam = _doc.AddElement(new FamilyInstance());
            beam.AddParameter(new Parameter(new InternalDefinition("Length", SpecTypeId.Length), StorageType.Double)).Set(length);
            beam.AddParameter(new Parameter(new InternalDefinition("Material", SpecTypeId.String.Text), StorageType.String)).Set(material);
            beam.AddParameter(new Parameter(new InternalDefinition("Usage", SpecTypeId.Int.Integer), StorageType.Integer)).Set(usage);
            beam.AddParameter(new Parameter(new InternalDefinition("Mark", SpecTypeId.String.Text), StorageType.String));
            return beam;
        }

        /// <summary>
        /// Sort parameters keep the order of the arguments, so the first name is the primary sort
        /// key and later ones only break ties.
        /// </summary>
        private static SMConfig Config(SMNumberingType numbering, params string[] sortBy) => new SMConfig
        {
            NumberingType = numbering,
            SortParameters = sortBy.Select(x => new SMParameterId(x)).ToList(),
            PredefinedParameters = new SMPredefinedParameters { ParameterSortMark = new SMParameter("Mark", true) }
        };

        private static string Mark(Element e) => e.LookupParameter("Mark").AsString();

        [Fact]
        public void Elements_are_sorted_by_each_parameter_in_turn_and_equal_ones_share_a_mark()
        {
            var b10 = Beam(10, "Oak");
            var b2a = Beam(2, "Spruce");
            var b2b = Beam(2, "Oak");
            var b2c = Beam(2, "Oak");

            // Sorting by Length and then by Material gives 2/Oak, 2/Oak, 2/Spruce, 10/Oak. The two
            // identical beams keep their input order, b2b before b2c.
            SMNumbering.SortMarkElements(null, new List<Element> { b10, b2a, b2b, b2c }, Config(SMNumberingType.Standard, "Length", "Material"), out var sorted);

            Assert.Equal(new Element[] { b2b, b2c, b2a, b10 }, sorted);
            // Beams that are equal in every sort parameter share a mark, so three distinct groups
            // take the marks 1, 2 and 3.
            Assert.Equal(new[] { "1", "1", "2", "3" }, sorted.Select(Mark));
        }

        [Fact]
        public void Sub_numbering_counts_the_first_parameters_groups_and_kinds_within_each_behind_the_enumerations_mark()
        {
            var beams = new List<Element> { Beam(2, "Oak", 1), Beam(2, "Spruce", 1), Beam(3, "Oak", 1) };
            var config = Config(SMNumberingType.StructuralSubnumberingAndMarking, "Length", "Material", "Usage");
            // Maps the Usage value 1 to the mark "B". All three beams have Usage 1, so every mark
            // starts with B.
            config.Enums.Add(new SMParameterId("Usage"), new SMEnum { Marks = { [1] = "B" } });

            SMNumbering.SortMarkElements(null, beams, config, out var sorted);

            // Length 2 is the first group of the first parameter and length 3 the second. Within
            // length 2, Oak is kind 1 and Spruce is kind 2. This gives B1.1, B1.2 and B2.1.
            Assert.Equal(new[] { "B1.1", "B1.2", "B2.1" }, sorted.Select(Mark));
        }

        [Fact]
        public void A_configurations_filter_keeps_the_elements_whose_parameters_hold_its_values()
        {
            var oak = Beam(2, "Oak");
            var spruce = Beam(2, "Spruce");
            // A single rule requires Material to equal Oak.
            var filter = FilterSortMarkElements.ConstructCompositionFilter(new List<SMElementFilterRule> { new SMElementFilterRule { ParameterName = "Material", Value = "Oak" } }, false);

            Assert.True(filter.Belongs(oak));
            Assert.False(filter.Belongs(spruce));
        }

        [Fact]
        public void Sort_parameters_the_elements_lack_are_dropped_and_the_mark_parameter_must_exist()
        {
            var beam = Beam(2, "Oak");
            var config = Config(SMNumberingType.Standard, "Length", "Colour");
            config.PredefinedParameters.ParameterSortMark = new SMParameter("Sort Mark", false);

            // Parameters are collected from the beam, so Colour, which the beam lacks, is removed
            // from the sort list. "Sort Mark" is also missing from the beam and is reported as not
            // existing.
            config.FixAndRemoveNonAvailableParams(SMParameterAnalizer.CollectParameters(config, new List<Element> { beam }));

            Assert.Equal(new[] { "Length" }, config.SortParameters.Select(x => x.InternalName));
            Assert.False(config.PredefinedParameters.ParameterSortMark.Exists);
        }
    }
}
