/*
 * Opens a modal window for picking items of type T and returns the picked ones. The constructor
 * builds the view model from the available items and the Guid strings to preselect, and connects
 * its Close event to the window.
 */
using LanmeNo.BimTreeCore.Models.SimpleItemsSelect;
using LanmeNo.Wpf.Extensions.Base;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimTreeCore.UI.Grouping;

public class SimpleSelectItemsShower<T> where T : ISelectedItemVM
{
    private readonly SimpleSelectItemsMainWindow _window;
    
    
    public SimpleSelectItemsShower(
        List<T> availableItems,
        List<string> selectedGuids
    )
    {
        var viewModel = new SimpleSelectItemsMainViewModel<T>
        (
            availableItems,
            selectedGuids
        );
        
        _window = new SimpleSelectItemsMainWindow
        {
            DataContext = viewModel
        };

        viewModel.Close += _window.CloseView;
    }
    

    public List<T> Show()
    {
        var result = _window.ShowDialog();

        // Returns null rather than an empty list when the dialog is cancelled.
        if (result == true)
        {
            var res = _window?.DataContext as
                SimpleSelectItemsMainViewModel<T>;

            var list = res?.SelectItemsVM.SelectedItems.ToList();
            
            return list;
        }

        return null;
    }
}
