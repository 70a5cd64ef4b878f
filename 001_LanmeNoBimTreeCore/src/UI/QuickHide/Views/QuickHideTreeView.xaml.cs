/*
 * Handles mouse and menu events for a tree of TreeNodeVM nodes and passes them on as node actions.
 * Both mouse-down handlers store the clicked TreeViewItem in _treeViewItem before WPF selects it,
 * and the Selected handler and the menu handlers then act on that stored item. Right-click focuses
 * a node without selecting its model elements by clearing _selectElements while focus runs.
 */
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.Models.Tree;
using LanmeNo.CommonControls.UI.ItemsSelection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LanmeNo.BimTreeCore.UI.Grouping;
using LanmeNo.BimTreeCore.UI.ParametersSelection;

namespace LanmeNo.BimTreeCore.UI.QuickHide.Views;

/// <summary>
/// Interaction logic for QuickHideTreeView.xaml
/// </summary>
public partial class QuickHideTreeView : System.Windows.Controls.UserControl
{
    /// <summary>
    /// The item under the last mouse press, which menu commands and selection act on; it is null
    /// after a press outside any item.
    /// </summary>
    private TreeViewItem _treeViewItem;
    /// <summary>
    /// When false, SelectElements does nothing, and only the right-click handler clears it.
    /// </summary>
    private bool _selectElements = true;

    public QuickHideTreeView()
    {
        InitializeComponent();
    }

    private void TreeViewItem_PreviewMouseRightButtonDown(object sender,
        MouseButtonEventArgs e)
    {
        _treeViewItem =
            VisualUpwardSearch(e.OriginalSource as DependencyObject);
        if (_treeViewItem != null)
        {
            // Focusing a TreeViewItem selects it, which raises Selected at once; the cleared flag
            // stops that from selecting model elements.
            _selectElements = false;
            _treeViewItem.Focus();
            _selectElements = true;
            e.Handled = true;
        }
    }

    private void TreeViewItem_PreviewMouseLeftButtonDown(object sender,
        MouseButtonEventArgs e)
    {
        // Runs in the preview phase, before the item is selected, so the Selected handler sees the
        // item that was just clicked.
        _treeViewItem =
            VisualUpwardSearch(e.OriginalSource as DependencyObject);
    }

    private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
    {
        SelectElements();
        e.Handled = true;
    }

    private static TreeViewItem VisualUpwardSearch(
        DependencyObject source)
    {
        // Walks up the visual parents from the clicked element, such as text inside an item, to
        // its TreeViewItem, and returns null if it reaches the root.
        while (source != null && !(source is TreeViewItem))
            source = VisualTreeHelper.GetParent(source);

        return source as TreeViewItem;
    }

    private void ExpandToLevel_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // ReSharper disable once HeapView.PossibleBoxingAllocation
            if (_treeViewItem != null && _treeViewItem.DataContext is TreeNodeVM)
            {
                if (_treeViewItem.DataContext
                        is TreeNodeVM treeNodeVm)
                    treeNodeVm.ExpandToLevel();
            }
        }
        catch
        {
            // ignored
        }
    }

    private void SelectElements_Click(object sender, RoutedEventArgs e)
    {
        SelectElements();
    }

    private void SelectElements()
    {
        try
        {
            // ReSharper disable once HeapView.PossibleBoxingAllocation
            if (_selectElements && _treeViewItem !=
                null && _treeViewItem.DataContext is TreeNodeVM)
            {
                if (_treeViewItem.DataContext
                        is TreeNodeVM treeNodeVm)
                    treeNodeVm.SelectProjectElements();
            }
        }
        catch
        {
            // ignored
        }
    }
}
