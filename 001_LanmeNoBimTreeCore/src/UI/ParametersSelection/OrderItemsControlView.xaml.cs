/*
 * Code-behind for the ordering control beside the selected grid; it only loads its XAML.
 */
namespace LanmeNo.BimTreeCore.UI.ParametersSelection
{
    using System.Windows.Controls;

    public partial class OrderItemsControlView : UserControl
    {
        public OrderItemsControlView ( ) { this.InitializeComponent (); }
    }
}
