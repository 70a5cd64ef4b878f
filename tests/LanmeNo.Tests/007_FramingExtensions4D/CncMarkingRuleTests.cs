/*
 * Checks the default CNC marking rules on framing elements that carry "CNC Part Name" and "CNC
 * Part Number" string parameters. It also checks the stud test on the Usage parameter, and a
 * marking configuration saved to a folder and read back through its repository.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The default CNC marking rules the exporters print on plates and studs.</summary>
    public class CncMarkingRuleTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with its own empty
        /// document.
        /// </summary>
        private readonly Document _doc = new Document();

        /// <summary>
        /// Each call adds a new element, so repeated calls never share parameter values.
        /// </summary>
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

            // With name "TP" and number "3", the mark is name then number joined by "_". The
            // element name swaps that order, and the position name is the number alone.
            Assert.Equal("TP_3", rule.GenerateMarkName(Plate("TP", "3")));
            Assert.Equal("3_TP", rule.GenerateElementName(Plate("TP", "3")));
            Assert.Equal("3", rule.GeneratePositionName(Plate("TP", "3")));
            // An empty part name is dropped together with its separator, leaving just "3".
            Assert.Equal("3", rule.GenerateMarkName(Plate("", "3")));
        }

        [Fact]
        public void A_member_whose_usage_names_it_a_stud_is_marked_as_a_stud()
        {
            var stud = Add(_doc, BuiltInCategory.OST_StructuralFraming);
            Param(stud, "Usage", StorageType.String, "Stud");

            // A usage value of "Stud" is enough for the member to count as a stud.
            Assert.True(BeamAutoParameterFiller.IsStudByContainsOrEmptyUsage(stud));
        }

        [Fact]
        public void A_marking_configuration_is_stored_in_its_folder_and_read_back_with_missing_rules_filled()
        {
            var exportConfigDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                var repository = new MarkingConfigRepository(MarkingConfigVM.GetPath(exportConfigDir));
                // The folder is new, so the repository starts with no configurations.
                Assert.Empty(repository.Configurations);
                var config = new MarkingConfigVM { IsPedefinedConfig = true, ConfigurationName = "Default Configuration" };
                config.PlatesMarkingRules = CNCMarkingRule.CreateDefaultPlatesNamigConfiguration();
                // Setting the first mark item's suffix to "-" turns "TP_3" into "TP-3", which
                // shows that the edit survives the save.
                config.PlatesMarkingRules.MarkNamingRule.RuleItems[0].Suffix = "-";
                config.Persist("Default Configuration", repository.Path);

                // The repository was loaded while the folder was empty, so it must reload to see
                // the saved file.
                repository.ReLoad();
                var read = Assert.Single(repository.GetConfigBaseInfo());

                Assert.Equal("Default Configuration", read.ConfigurationName);
                Assert.True(read.IsPedefinedConfig);
                Assert.Equal("TP-3", read.PlatesMarkingRules.GenerateMarkName(Plate("TP", "3")));
                // Stud rules were never set, yet they come back filled with the default
                // "name_number" pattern.
                Assert.Equal("TP_3", read.StudsMarkingRules.GenerateMarkName(Plate("TP", "3")));
                // Same shows that the default is the loaded object itself, not a copy.
                Assert.Same(read, repository.GetDefaultConfig().Item);
            }
            finally
            {
                // Cleanup sits in finally so a failed assert doesn't leave the temp folder behind.
                if (Directory.Exists(exportConfigDir)) Directory.Delete(exportConfigDir, true);
            }
        }
    }
}
