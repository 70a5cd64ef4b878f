/*
 * Code-behind for the horizontal ordering control; its constructor only loads the markup from its
 * XAML.
 */
namespace LanmeNo.BimTreeCore.UI.ParametersSelection
{
    using System.Windows.Controls;

    public partial class OrderItemsControlHorizontalView : UserControl
    {
        public OrderItemsControlHorizontalView ( )
        {
            this.InitializeComponent ();
        }
    }
}
