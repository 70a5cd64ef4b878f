/*
 * Code-behind for the add/remove control placed between SelectedParameterView's two grids; it only
 * loads its XAML.
 */
namespace LanmeNo.BimTreeCore.UI.ParametersSelection
{
    using System.Windows.Controls;

    public partial class AddRemoveItemsControlView : UserControl
    {
        public AddRemoveItemsControlView ( )
        {
            this.InitializeComponent ();
        }
    }
}
