/*
 * The checkable list of the selection windows: each item of the data context's AvailableItems is
 * shown by its name with a check box bound to its IsSelected flag.
 */
using System.Windows.Controls;

namespace LanmeNo.BimTreeCore.UI.TreeOrganizerViews;

public partial class ItemSelectionUserControl : UserControl
{
    public ItemSelectionUserControl()
    {
        InitializeComponent();
    }
}
