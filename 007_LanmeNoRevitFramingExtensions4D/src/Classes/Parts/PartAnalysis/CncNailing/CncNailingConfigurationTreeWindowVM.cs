/*
 * The CNC nailing settings window's view model of one saved set: a single node whose CNC nailing
 * tab edits the set's nailing settings. ProjectDocument is the document the window was opened on.
 */
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class CncNailingConfigurationTreeWindowVM : TreeWindowVM
    {
        private string TreeImagesBasePath => "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\" +
                                             "Forms\\PartConfiguration\\Resources\\Images\\Tree\\";

        public CncNailingConfigurationTreeWindowVM(CncNailingConfigurationVM configuration) : base(configuration)
        {
            configuration.AddMissingConfigItems();
            var providers = new ObservableCollectionEx<ITreeViewTabProvider>
            {
                new CncNailingTab { Data = configuration.CncNailingSettings }
            };
            var node = new TreeViewNodeProvider(configuration.ConfigurationName, providers, "CncNailingSettings");
            node.ImageResourceName = TreeImagesBasePath + "MainSettings.png";
            node.Data = configuration.CncNailingSettings;
            TreeNodes.Add(node);
        }

        public Document ProjectDocument { get; set; }
    }
}
