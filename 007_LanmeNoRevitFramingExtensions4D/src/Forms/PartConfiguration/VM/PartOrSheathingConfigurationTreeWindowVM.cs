/*
 * The tree window's view model of one part or sheathing configuration: the configuration the window
 * edits is the effective configuration view model.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Repository.Configuration;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartOrSheathingConfigurationTreeWindowVM<T> : TreeWindowVM
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public PartOrSheathingConfigurationTreeWindowVM(T configuration) : base(configuration)
        {
            EffectiveConfigurationVm = configuration;
        }

        public T EffectiveConfigurationVm { get; }
    }
}
