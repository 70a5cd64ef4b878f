/*
 * Code-behind for a WPF user control whose content and layout are defined in its XAML markup.
 */
using System.Windows.Controls;

namespace LanmeNo.CncWood.ExporterConfiguration.DetailsExport
{
    /// <summary>
    ///     Логика взаимодействия для DetailExportSettingsView.xaml
    /// </summary>
    public partial class DetailExportSettingsView : UserControl
    {
        public DetailExportSettingsView()
        {
            // Loads the compiled XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
