/*
 * WPF user control code-behind that only loads its XAML markup and adds no logic of its own.
 */
using System.Windows.Controls;
namespace LanmeNo.CncWood.ExporterConfiguration.AdvancedSettingsSelection
{
    /// <summary>
    /// Interaction logic for AdvancedConfigSelectionMainView.xaml
    /// </summary>
    public partial class AdvancedConfigSelectionMainView : UserControl
    {
        public AdvancedConfigSelectionMainView()
        {
            // Builds the element tree declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
