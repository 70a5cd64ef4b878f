/*
 * Code-behind for a panel that pairs a label with a combo box. The constructor only loads the XAML
 * layout.
 */
using System.Runtime.CompilerServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Interaction logic for FrameLayerTypeSelector.xaml
    /// </summary>
    public partial class FrameLayerTypeSelector : System.Windows.Controls.UserControl
    {
        public FrameLayerTypeSelector()
        {
            InitializeComponent();
        }
    }
}
