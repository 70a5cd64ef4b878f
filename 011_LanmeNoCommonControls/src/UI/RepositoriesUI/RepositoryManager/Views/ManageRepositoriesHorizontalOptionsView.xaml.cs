/*
 * The repository manager row of a pane: the configuration to use and the name for a new or renamed one, with save as, rename and delete; the plain save button follows the manager's SaveButtonVisibility.
 */
using System.Windows.Controls;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    public partial class ManageRepositoriesHorizontalOptionsView : UserControl
    {
        public ManageRepositoriesHorizontalOptionsView()
        {
            InitializeComponent();
        }
    }
}
