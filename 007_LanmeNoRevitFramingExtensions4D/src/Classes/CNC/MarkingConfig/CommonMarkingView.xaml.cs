/*
 * Code-behind for a WPF user control; its whole layout and behavior come from the paired XAML.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig {

    /// <summary>
    /// CommonMarkingView
    /// </summary>
    public partial class CommonMarkingView : System.Windows.Controls.UserControl {

        public CommonMarkingView() {
            // Builds the elements declared in the XAML; without it, the control shows nothing.
            InitializeComponent();
        }
    }
}
