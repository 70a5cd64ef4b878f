/*
 * The project information part of an export configuration: the parameters of the document's
 * project information the project name and object number are read from, for the files' headers.
 */
namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        public ProjectInfoConfiguration ProjectInfo { get; set; } = new ProjectInfoConfiguration();

        public string ProjectNameValue => ProjectInfoConfiguration.GetValue(DocH?.Doc, ProjectInfo?.ProjectNameParameter);

        public string ObjectNumberValue => ProjectInfoConfiguration.GetValue(DocH?.Doc, ProjectInfo?.ObjectNumberParameter);

        /// <summary>A configuration that names no project information parameters takes Revit's project name and number.</summary>
        public static void AssignDefaultProjectInfoForConfigIfEmpty(ExportConfiguration config)
        {
            if (config == null)
            {
                return;
            }
            config.ProjectInfo ??= new ProjectInfoConfiguration();
            if (string.IsNullOrWhiteSpace(config.ProjectInfo.ProjectNameParameter))
            {
                config.ProjectInfo.ProjectNameParameter = ProjectInfoConfiguration.DefaultProjectNameParameter;
            }
            if (string.IsNullOrWhiteSpace(config.ProjectInfo.ObjectNumberParameter))
            {
                config.ProjectInfo.ObjectNumberParameter = ProjectInfoConfiguration.DefaultObjectNumberParameter;
            }
        }

        /// <summary>
        /// Whether the document has project information and both parameters the configuration names
        /// are set and stand on it.
        /// </summary>
        public bool CheckIfProjectInformationAvailableAndParametersAreSetAndExist()
        {
            var projectInformation = DocH?.Doc?.ProjectInformation;
            if (projectInformation == null || ProjectInfo == null
                || string.IsNullOrWhiteSpace(ProjectInfo.ProjectNameParameter)
                || string.IsNullOrWhiteSpace(ProjectInfo.ObjectNumberParameter))
            {
                return false;
            }
            return projectInformation.LookupParameter(ProjectInfo.ProjectNameParameter) != null
                && projectInformation.LookupParameter(ProjectInfo.ObjectNumberParameter) != null;
        }
    }
}
