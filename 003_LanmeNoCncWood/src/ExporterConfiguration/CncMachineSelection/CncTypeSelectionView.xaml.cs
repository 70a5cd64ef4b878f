/*
 * WPF user control whose constructor only loads the layout declared in its paired XAML markup.
 */
using System.Windows.Controls;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.CncWood.ExporterConfiguration.CncMachineSelection;

/// <summary>
/// Interaction logic for CncTypeSelectionView.xaml
/// </summary>
public partial class CncTypeSelectionView : UserControl
{
	public CncTypeSelectionView()
	{
		InitializeComponent();
	}
}
