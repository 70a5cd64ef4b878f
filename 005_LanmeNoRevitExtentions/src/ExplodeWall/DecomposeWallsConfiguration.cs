using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Settings of the wall decomposition: where openings of a decomposed wall go.
    /// </summary>
    public class DecomposeWallsConfiguration
    {
        private const string FileName = "DecomposeWallsConfiguration.xml";

        public DecomposeWallConfigurationType ConfigurationType = DecomposeWallConfigurationType.PutOpeningsToExternalLayer;

        /// <summary>The saved settings; defaults (openings to the external layer) when none are saved.</summary>
        public static DecomposeWallsConfiguration GetConfiguration()
        {
            return ApplicationData.DeserializeXml(typeof(DecomposeWallsConfiguration), FileName) as DecomposeWallsConfiguration
                ?? new DecomposeWallsConfiguration();
        }
    }
}
