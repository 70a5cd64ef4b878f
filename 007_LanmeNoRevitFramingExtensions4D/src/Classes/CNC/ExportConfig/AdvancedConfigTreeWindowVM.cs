/*
 * What the advanced export configuration window shows for one configuration (SAS), with the
 * filters the window offers and what the saw shows. While it is the bound configuration
 * (InitHandlers .. RemoveHandlers), the tabs of the Siding Nailing and Additional Framing nodes
 * can be reordered by drag and drop, which reorders their rules in the configuration.
 */
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedConfigTreeWindowVM : TreeWindowVM
    {
        private readonly AdvancedExportSettingsFiltersVms _filtersVms;
        private readonly AdvancedExportSettingsVisibility _visibilitySettings;
        private readonly AdvancedConfigTabsDragDrip _tabsDragDrop;

        public AdvancedConfigTreeWindowVM(TreeConfigMainWindow mainView, AdvancedConfigVM sas,
                                          AdvancedExportSettingsFiltersVms filtersVms,
                                          AdvancedExportSettingsVisibility visibilitySettings) : base(sas)
        {
            MainView = mainView;
            SAS = sas;
            _filtersVms = filtersVms;
            _visibilitySettings = visibilitySettings;
            _tabsDragDrop = new AdvancedConfigTabsDragDrip(this);
        }

        public TreeConfigMainWindow MainView { get; }

        public AdvancedConfigVM SAS { get; set; }

        public void InitHandlers()
        {
            MainView.listBox.SelectionChanged += ListBox_SelectionChanged;
        }

        public void RemoveHandlers()
        {
            MainView.listBox.SelectionChanged -= ListBox_SelectionChanged;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tag = (MainView.listBox.SelectedItem as TreeViewNodeProvider)?.TAG;
            var reorderable = tag == "SidingNailingConfig" || tag == "AdditionalFramingConfigTab";
            DragDrop.SetIsDragSource(MainView.tc, reorderable);
            DragDrop.SetIsDropTarget(MainView.tc, reorderable);
            DragDrop.SetDropHandler(MainView.tc, reorderable ? _tabsDragDrop : null);
        }
    }
}
