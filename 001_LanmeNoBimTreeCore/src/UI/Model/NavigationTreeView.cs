using System.Windows.Controls;

namespace LanmeNo.BimTreeCore.UI.Model;

/// <summary>
/// Interaction logic for NavigationTreeView.xaml
/// </summary>
public partial class NavigationTreeView : UserControl
{
  public NavigationTreeView()
  {
    this.InitializeComponent();
  }
}
