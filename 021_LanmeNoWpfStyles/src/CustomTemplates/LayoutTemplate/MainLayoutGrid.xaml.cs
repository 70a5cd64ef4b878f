/*
 * A user control whose content comes from its paired XAML markup.
 */
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate
{

    public partial class MainLayoutGrid : UserControl
    {
        public MainLayoutGrid()
        {
            // Builds the markup's element tree; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
