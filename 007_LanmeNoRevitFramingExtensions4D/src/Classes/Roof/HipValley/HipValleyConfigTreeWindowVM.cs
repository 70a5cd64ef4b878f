/*
 * The hip/valley configuration window's view model of one configuration: a single node whose hip/valley
 * tab edits the configuration. Written from its caller (TMainWindow2HipValleyVmShower).
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyConfigTreeWindowVM : TreeWindowVM
    {
        public HipValleyConfigTreeWindowVM(HipValleyConfigVm configuration) : base(configuration)
        {
            var providers = new ObservableCollectionEx<ITreeViewTabProvider>
            {
                new HipValleyConfigVmTab { Data = configuration }
            };
            var node = new TreeViewNodeProvider(configuration.ConfigurationName, providers, "HipValleyConfiguration");
            node.Data = configuration;
            TreeNodes.Add(node);
        }
    }
}
