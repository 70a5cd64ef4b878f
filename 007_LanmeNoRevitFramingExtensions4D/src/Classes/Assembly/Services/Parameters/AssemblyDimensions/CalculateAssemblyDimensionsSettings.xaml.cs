/*
 * WPF user control whose code-behind only builds the visual tree declared in its paired markup,
 * with no added logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Services.Parameters.AssemblyDimensions
{
    /// <summary>
    /// Interaction logic for CalculateAssemblyDimensionsSettings.xaml
    /// </summary>
    public partial class CalculateAssemblyDimensionsSettings : UserControl
    {
        public CalculateAssemblyDimensionsSettings()
        {
            // Loads the paired XAML; without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
