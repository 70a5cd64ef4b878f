/*
 * WPF user control code-behind that, like the main view, takes all of its content from its XAML.
 */
using System.Windows.Controls;
namespace LanmeNo.CncWood.ExporterConfiguration.AdvancedSettingsSelection
{
    /// <summary>
    /// Interaction logic for AdvancedConfigSelectionView.xaml
    /// </summary>
    public partial class AdvancedConfigSelectionView : UserControl
    {
        public AdvancedConfigSelectionView()
        {
            // Loads the paired markup; until this runs, the control has no content to show.
            InitializeComponent();
        }
    }
}
