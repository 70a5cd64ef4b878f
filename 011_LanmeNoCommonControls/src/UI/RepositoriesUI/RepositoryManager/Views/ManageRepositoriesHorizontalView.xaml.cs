/*
 * A row of controls for the repository manager the host view model holds in its Repository property: the configuration to use, the name for a new or renamed one, and save, save as, rename and delete.
 */
using System.Windows.Controls;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    public partial class ManageRepositoriesHorizontalView : UserControl
    {
        public ManageRepositoriesHorizontalView()
        {
            InitializeComponent();
        }
    }
}
