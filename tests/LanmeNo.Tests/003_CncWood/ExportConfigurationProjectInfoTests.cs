/*
 * Tests whether an export configuration that names no parameters falls back to the Project Name
 * and Project Number parameters, and whether it refuses the export when the project information
 * lacks one of them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.ElementExtentions;
using Xunit;

namespace LanmeNo.Tests.CncWood
{
    /// <summary>
    /// An export goes on only when the document's project information holds the parameters the
    /// configuration reads the project name and number from; a configuration naming none reads
    /// Revit's own.
    /// </summary>
    public class ExportConfigurationProjectInfoTests
    {
        /// <summary>
        /// Builds a document whose ProjectInfo holds the given text parameters, then fills in the
        /// configuration's empty parameter names before any check reads them.
        /// </summary>
        private static ExportConfiguration ConfigOn(params (string Name, string Value)[] parameters)
        {
            var doc = new Document("Project");
            var info = doc.AddElement(new ProjectInfo());
            foreach (var (name, value) in parameters)
            {
                info.AddParameter(new Parameter(new InternalDefinition(name, SpecTypeId.String.Text), StorageType.String)).Set(value);
            }
            var config = new ExportConfiguration { DocH = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(doc) }) };
            ExportConfiguration.AssignDefaultProjectInfoForConfigIfEmpty(config);
            return config;
        }

        [Fact]
        public void A_configuration_naming_no_parameters_reads_the_project_name_and_number()
        {
            var config = ConfigOn(("Project Name", "House 12"), ("Project Number", "2026-04"));

            // The check passes, and both values are read from the parameters with those names.
            Assert.True(config.CheckIfProjectInformationAvailableAndParametersAreSetAndExist());
            Assert.Equal("House 12", config.ProjectNameValue);
            Assert.Equal("2026-04", config.ObjectNumberValue);
        }

        [Fact]
        public void Without_the_number_parameter_the_export_does_not_go_on()
        {
            // With only the name parameter present, the check returns false.
            Assert.False(ConfigOn(("Project Name", "House 12")).CheckIfProjectInformationAvailableAndParametersAreSetAndExist());
        }
    }
}
