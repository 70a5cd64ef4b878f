/*
 * Tests NamingRuleByParameter, which builds a member's name from parameter parts, each wrapped in
 * a NamingPartParamInfo with an optional prefix and suffix. Members and their parameters come from
 * the BimCore test Model helpers Add and Param. Info turns a Parameter into an IParamInfo through
 * ParamInfoProvider with an instance source. The last test saves a rule to XML on disk and reads
 * it back with ApplicationData.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Enums;
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Utilities.AppDomainUtils;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The CNC marking rules that name a member by its parameters, as the exporters print them.</summary>
    public class MarkingNamingRuleTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own document and
        /// no elements are shared.
        /// </summary>
        private readonly Document _doc = new Document();

        /// <summary>
        /// Every part is described as an instance parameter, including the one read from project
        /// information.
        /// </summary>
        private IParamInfo Info(Parameter p) =>
            new ParamInfoProvider(_doc, new ParameterValueProviderFactory(), new ParameterValueEqaulityComparerFactory())
                .Provide(new ParamInfoProviderArgs(p, ParameterSource.Instance));

        [Fact]
        public void A_mark_label_joins_each_parts_prefix_value_and_suffix()
        {
            var stud = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            var number = Info(Param(stud, "CNC Part Number", StorageType.String, "12"));
            var zone = Info(Param(stud, "Zone", StorageType.String, "Z1"));
            var rule = new NamingRuleByParameter();
            rule.PartsWithParam.Add(new NamingPartParamInfo(number) { Prefix = "W-", Suffix = "/" });
            rule.PartsWithParam.Add(new NamingPartParamInfo(zone));

            // Parts are joined with no separator, so W- + 12 + / and then Z1 give W-12/Z1. A rule
            // with no parts returns the default text passed last.
            Assert.Equal("W-12/Z1", rule.GenerateName(stud, null, "default"));
            Assert.Equal("default", new NamingRuleByParameter().GenerateName(stud, null, "default"));
        }

        [Fact]
        public void A_project_information_part_takes_the_projects_value_where_the_member_has_none()
        {
            // Only the project information element carries Project Number; the stud has no such
            // parameter.
            var project = _doc.AddElement(new ProjectInfo());
            project.Category = Category.GetCategory(_doc, BuiltInCategory.OST_ProjectInformation);
            var projectNumber = Info(Param(project, "Project Number", StorageType.String, "P-7"));
            var stud = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            var rule = new NamingRuleByParameter();
            rule.PartsWithParam.Add(new NamingPartParamInfo(projectNumber) { Suffix = "-" });

            // The stud lacks Project Number, so the value P-7 comes from project information and
            // the suffix makes it P-7-.
            Assert.Equal("P-7-", rule.GenerateName(stud, null));
        }

        [Fact]
        public void A_rule_is_stored_with_its_parts_and_text_position_and_read_back()
        {
            var stud = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            var rule = new NamingRuleByParameter
            {
                TextPositioningRule = new TextPositionRule { TextPlacement = TextPositioningType.End, TextPositionOffset = 50, TextFontSize = FontSizeEnumerationType.Large }
            };
            // The same part goes into PartsWithParam and, through its Item, into Parts.
            var part = new NamingPartParamInfo(Info(Param(stud, "CNC Part Number", StorageType.String, "12"))) { Prefix = "W-" };
            rule.PartsWithParam.Add(part);
            rule.Parts.Add(part.Item);
            // The file gets a unique name in the temp folder and is deleted in finally even when
            // an assert fails.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            try
            {
                ApplicationData.SerializeXmlWithPath(rule, file);
                var read = (NamingRuleByParameter)ApplicationData.DeserializeXmlFromPath(typeof(NamingRuleByParameter), file);

                Assert.Equal(TextPositioningType.End, read.TextPositioningRule.TextPlacement);
                Assert.Equal(50, read.TextPositioningRule.TextPositionOffset);
                Assert.Equal(FontSizeEnumerationType.Large, read.TextPositioningRule.TextFontSize);
                // After reading back, Parts holds the one part with its prefix while
                // PartsWithParam is empty. So only Parts and the text position survive the XML
                // round trip.
                Assert.Equal("W-", Assert.Single(read.Parts).Prefix);
                Assert.Empty(read.PartsWithParam);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
