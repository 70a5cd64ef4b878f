using System.Windows.Controls;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The panel that links host types' layers to configurations, shown under a configuration window's menu.
    /// Its DataContext is the document's FrameHostTypesMegaConfig.
    /// </summary>
    public class HostLinkSettings : UserControl
    {
        public HostLinkSettings()
        {
            FamilyTypeLayersSettings = new FamilyTypeLayersSettings();
            Content = FamilyTypeLayersSettings;
        }

        public HostLinkSettings(FrameHostTypesMegaConfig frameHostTypesConfig) : this()
        {
            DataContext = frameHostTypesConfig;
        }

        public FamilyTypeLayersSettings FamilyTypeLayersSettings { get; }
    }
}
