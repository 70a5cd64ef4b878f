using System;
using System.IO;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Utilities.AppDomainUtils;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The default CNC marking rules the exporters print on plates and studs.</summary>
    public class CncMarkingRuleTests
    {
        private readonly Document _doc = new Document();

        private Element Plate(string partName, string partNumber)
        {
            var plate = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            Param(plate, "CNC Part Name", StorageType.String, partName);
            Param(plate, "CNC Part Number", StorageType.String, partNumber);
            return plate;
        }

        [Fact]
        public void The_default_plate_rule_marks_name_and_number_and_skips_a_part_the_member_lacks()
        {
            var rule = CNCMarkingRule.CreateDefaultPlatesNamigConfiguration();

            Assert.Equal("TP_3", rule.GenerateMarkName(Plate("TP", "3")));
            Assert.Equal("3_TP", rule.GenerateElementName(Plate("TP", "3")));
            Assert.Equal("3", rule.GeneratePositionName(Plate("TP", "3")));
            Assert.Equal("3", rule.GenerateMarkName(Plate("", "3")));
        }

        [Fact]
        public void A_marking_rule_read_back_from_its_file_marks_as_the_one_stored()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                ApplicationData.SerializeXmlWithPath(CNCMarkingRule.CreateDefaultStudsNamigConfiguration(), file);
                var read = (CNCMarkingRule)ApplicationData.DeserializeXmlFromPath(typeof(CNCMarkingRule), file);

                Assert.Equal("Studs", read.Name);
                Assert.Equal("TP_3", read.GenerateMarkName(Plate("TP", "3")));
                Assert.Equal(FontSizeEnumerationType.VerySmall, read.PositionNamingRule.TextPositioningRule.TextFontSize);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
