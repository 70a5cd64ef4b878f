/*
 * The grid of the host type links: pick a wall, floor or roof type, and its layers are listed with the
 * framing and the sheathing or paneling configuration each one is linked to. Picking a cell tells
 * LayerSelected which layer was picked and in which column, so the window can show that
 * configuration. The DataContext is the document's FrameHostTypesMegaConfig.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.HostLink
{
    public class FamilyTypeLayersSettings : UserControl
    {
        public delegate void LayerSelectedEventHandler(object sender, LayerSelectedEventArgs e);

        private readonly ComboBox _hostTypes = new ComboBox();
        private readonly DataGrid _layers = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false, SelectionUnit = DataGridSelectionUnit.Cell };
        private readonly DataGridTextColumn _framingColumn;
        private readonly DataGridTextColumn _sheathingColumn;

        public FamilyTypeLayersSettings()
        {
            _hostTypes.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(FrameHostTypesMegaConfig.HostTypes)));
            _hostTypes.DisplayMemberPath = "FrameHostTypeInfo.TypeName";
            _hostTypes.SelectionChanged += (sender, args) =>
                _layers.ItemsSource = (_hostTypes.SelectedItem as HostObjectAttrbutesAndLayerInfo)?.LayerInfo;

            _layers.Columns.Add(new DataGridTextColumn { Header = "Function", Binding = new Binding(nameof(HostObjectLayerConfigVM.Function)), IsReadOnly = true });
            _layers.Columns.Add(new DataGridTextColumn { Header = "Material", Binding = new Binding(nameof(HostObjectLayerConfigVM.MaterialName)), IsReadOnly = true });
            _layers.Columns.Add(new DataGridTextColumn { Header = "Layer", Binding = new Binding(nameof(HostObjectLayerConfigVM.FramingLayerType)), IsReadOnly = true });
            _framingColumn = new DataGridTextColumn { Header = "Framing", Binding = new Binding(nameof(HostObjectLayerConfigVM.ConfigurationName)), IsReadOnly = true };
            _sheathingColumn = new DataGridTextColumn { Header = "Sheathing / Paneling", Binding = new Binding(nameof(HostObjectLayerConfigVM.SheathingConfigurationName)), IsReadOnly = true };
            _layers.Columns.Add(_framingColumn);
            _layers.Columns.Add(_sheathingColumn);
            _layers.CurrentCellChanged += (sender, args) => OnCurrentCellChanged();

            var panel = new DockPanel();
            DockPanel.SetDock(_hostTypes, Dock.Top);
            panel.Children.Add(_hostTypes);
            panel.Children.Add(_layers);
            Content = panel;
        }

        public event LayerSelectedEventHandler LayerSelected;

        private void OnCurrentCellChanged()
        {
            var cell = _layers.CurrentCell;
            if (!(cell.Item is HostObjectLayerConfigVM layer))
                return;

            var source = cell.Column == _framingColumn ? LayerSelectionSource.Column
                : cell.Column == _sheathingColumn ? LayerSelectionSource.SheathingPaneling
                : LayerSelectionSource.Row;
            LayerSelected?.Invoke(this, new LayerSelectedEventArgs(source, layer));
        }
    }
}
