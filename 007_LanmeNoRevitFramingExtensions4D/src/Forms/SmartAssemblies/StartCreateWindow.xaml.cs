using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;

/// <summary>
/// The dialog that starts creating (or updating) assemblies: the configuration to use, picked in
/// a combobox of its StartDimensioningVM, and Create. Written from its caller
/// (FrameAssemblyConfigurationSystem), which hides groupBoxMark and may relabel buttonCreate.
/// </summary>
public partial class StartCreateWindow : Window
{
    public StartCreateWindow(StartDimensioningVM vm)
    {
        InitializeComponent();
        DataContext = vm;
    }

    private void HandleCreateClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
