/*
 * The frame-detail configurations saved in their folder, and the name of the one last used (kept in
 * the folder's default-configuration file). GetRepository reads them and writes a predefined default
 * when there is none. Written from its callers.
 */
using System.Linq;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Implementations;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsConfigurationRepository : GenericRepository<FrameDetailsConfiguration>
    {
        /// <summary>Reads nothing: GetRepository (or a derived class) calls Init when its own fields are set.</summary>
        public FrameDetailsConfigurationRepository() : base(false)
        {
        }

        public override string GetPath() => FrameDetailsConfiguration.GetPath();

        public static FrameDetailsConfigurationRepository GetRepository()
        {
            var repo = new FrameDetailsConfigurationRepository();
            repo.Init();
            repo.CheckIfAnyAvailable();
            return repo;
        }

        /// <summary>When no configuration was read, writes a predefined default and reads the folder again.</summary>
        public void CheckIfAnyAvailable()
        {
            if (Configurations == null || !Configurations.Any())
            {
                new FrameDetailsConfiguration { ConfigurationName = "Default", IsPedefinedConfig = true }.Persist();
                ReLoad();
            }
        }

        public static string GetLastUsedConfigurationName()
        {
            return DefaultConfigurationNameProvider.GetDefaultConfigInfo(FrameDetailsConfiguration.GetPath())?.ConfigurationName ?? "";
        }

        public static void SetLastUsedConfigurationName(string name)
        {
            var info = DefaultConfigurationNameProvider.GetDefaultConfigInfo(FrameDetailsConfiguration.GetPath());
            if (info != null)
            {
                info.ConfigurationName = name;
                info.Persist();
            }
        }
    }
}
