/*
 * Code-behind for a WPF user control; everything it shows is defined in the matching XAML.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig {

    /// <summary>
    /// MarkingByParametersView
    /// </summary>
    public partial class MarkingByParametersView : System.Windows.Controls.UserControl {

        public MarkingByParametersView() {
            // Generated from the XAML; creates and wires up the declared child elements.
            InitializeComponent();
        }
    }
}
