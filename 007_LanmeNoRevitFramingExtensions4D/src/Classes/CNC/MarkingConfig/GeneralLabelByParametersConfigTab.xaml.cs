/*
 * WPF user control code-behind that adds no logic of its own and relies entirely on its XAML
 * markup.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig {

    /// <summary>
    /// GeneralLabelByParametersConfigTab
    /// </summary>
    public partial class GeneralLabelByParametersConfigTab : System.Windows.Controls.UserControl {

        public GeneralLabelByParametersConfigTab() {
            // Loads the XAML-declared content, so it must run before anything touches named
            // elements.
            InitializeComponent();
        }
    }
}
