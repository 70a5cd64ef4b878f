/*
 * The page of the opening framing tree that picks the common opening configuration of the framing
 * configuration shown: one choice of the saved framing configurations (but this one) or none. A
 * choice is written to the configuration at once. Written from DefaultFrameInfoWPF and MainWindow,
 * which create it and refresh it when the configurations change.
 */
using System.Linq;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    public class CommonOpeningConfigurationVM : RuleParameterProviderBase
    {
        private const string RuleName = "commonOpeningConfiguration";

        private readonly FrameConfigurationInfo _configuration;
        /// <summary>
        /// Not readonly, because Create(controller) replaces it, and Pick looks up saved
        /// configurations through the controller that was given last.
        /// </summary>
        private MultiConfigController _controller;

        public CommonOpeningConfigurationVM(MultiConfigController controller, FrameConfigurationInfo configuration) : base(null)
        {
            _controller = controller;
            _configuration = configuration;
            TAG = "CommonOpeningConfiguration";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionEnableCommonOpeningConfigurations");
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; } = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Refills the page with the controller that was given last.
        /// </summary>
        public void Create() => Create(_controller);

        /// <summary>Fills the page again from the configurations saved now.</summary>
        public void Create(MultiConfigController controller)
        {
            _controller = controller;
            // Clearing first keeps a refill from stacking a second parameter; the page only ever
            // holds one.
            RuleParameters.Clear();
            ConfigurationNameAndGuid none = ConfigurationNameAndGuid.GetNone(Ac.Mui.Localization.GetString("globalCaptionNone", "None"));
            var rp = new RuleParameterExtended { Name = RuleName, Caption = DisplayName };
            // The "none" choice always comes first. Pick recognises its key by comparing it with
            // NoneGuid.
            rp.AddKeyValue(none.GUID, none.ConfigurationName, "");
            // The configuration shown is left out of the choices, so it can never name itself as
            // its own common configuration.
            foreach (FrameConfigurationInfo saved in MultiConfigController.GetSavedConfigurations(_controller?.ActiveConfigName, null, null, null)
                         .Where(x => x.GUID != _configuration?.GUID))
                rp.AddKeyValue(saved.GUID, saved.ConfigurationName, "");
            // A configuration without a common configuration shows the "none" choice.
            rp.ValueString = _configuration?.CommonOpeningConfiguration?.GUID ?? none.GUID;
            rp.SetDataType(typeof(string));
            // The handler is attached only after the first value is set, so filling the page does
            // not write anything back to the configuration.
            rp.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(RuleParameterExtended.ValueString))
                    Pick(rp.ValueString);
            };
            RuleParameters.Add(rp);
        }

        private void Pick(string guid)
        {
            if (_configuration == null)
                return;
            // Any GUID not found among the saved configurations also comes back as null. In that
            // case the pointer is cleared, just as it is for "none".
            FrameConfigurationInfo saved = guid == CommonOpeningConfigurationManager.NoneGuid
                ? null
                : MultiConfigController.GetSavedConfigurations(_controller?.ActiveConfigName, null, null, null).FirstOrDefault(x => x.GUID == guid);
            // The name is copied at the moment of the pick. Sync brings it up to date later if the
            // named configuration is renamed.
            _configuration.CommonOpeningConfiguration = saved == null
                ? null
                : new ConfigurationNameAndGuid { ConfigurationName = saved.ConfigurationName, GUID = saved.GUID };
        }
    }
}
