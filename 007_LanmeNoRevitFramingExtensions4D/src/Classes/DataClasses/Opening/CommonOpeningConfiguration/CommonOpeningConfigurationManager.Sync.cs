/*
 * Keeps a framing configuration's pointer to its common opening configuration in step with the
 * configurations saved now, when the framing window switches to that configuration. Written from
 * MainWindow's configuration change, its only caller.
 */
using System.Linq;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    public partial class CommonOpeningConfigurationManager
    {
        /// <summary>The GUID ConfigurationNameAndGuid.GetNone gives: no common configuration.</summary>
        internal const string NoneGuid = "-1";

        private readonly FrameConfigurationInfo _configuration;
        private readonly MultiConfigController _controller;

        public CommonOpeningConfigurationManager(FrameConfigurationInfo configuration, MultiConfigController controller)
        {
            _configuration = configuration;
            _controller = controller;
        }

        /// <summary>
        /// The pointer takes the current name of the configuration it names (which may have been
        /// renamed since); a pointer to a configuration no longer saved, or to the configuration
        /// itself, is cleared.
        /// </summary>
        public void SynchConfigOnFraminConfigurationChange()
        {
            ConfigurationNameAndGuid common = _configuration?.CommonOpeningConfiguration;
            if (common == null || common.GUID == NoneGuid)
                return;
            FrameConfigurationInfo saved = MultiConfigController.GetSavedConfigurations(_controller?.ActiveConfigName, null, null, null)
                .FirstOrDefault(x => x.GUID == common.GUID && x.GUID != _configuration.GUID);
            _configuration.CommonOpeningConfiguration = saved == null
                ? null
                : new ConfigurationNameAndGuid { ConfigurationName = saved.ConfigurationName, GUID = saved.GUID };
        }
    }
}
