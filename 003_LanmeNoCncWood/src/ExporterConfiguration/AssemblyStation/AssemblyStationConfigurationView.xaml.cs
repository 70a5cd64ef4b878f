/*
 * WPF user control whose code-behind only builds the layout declared in its paired XAML markup.
 */
using System.Windows.Controls;

namespace LanmeNo.CncWood.ExporterConfiguration.AssemblyStation;

/// <summary>
/// Interaction logic for AssemblyStationConfigurationView.xaml
/// </summary>
public partial class AssemblyStationConfigurationView : UserControl
{
	public AssemblyStationConfigurationView()
	{
		InitializeComponent();
	}
}
