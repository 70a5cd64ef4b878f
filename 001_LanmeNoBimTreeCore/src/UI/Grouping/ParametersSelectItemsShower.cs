/*
 * Shows a modal parameter picker and returns the parameters the user chose. Init wraps the
 * available and preselected IParamInfo lists into DisplayModel entries keyed by Uid and labelled
 * by NameSource. It builds the list and window view models and the window, then returns only the
 * title setter. Set stores the title, and Show applies it, opens the dialog and reads the result
 * back from the window's view model.
 */
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Infrastructure;
using LanmeNo.Common.Model;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.BimTreeCore.UI.ParametersSelection;
using LanmeNo.BimTreeCore.Models.SimpleItemsSelect;
using LanmeNo.CommonControls.UI.ItemsSelection;

namespace LanmeNo.BimTreeCore.UI.Grouping;

public class ParametersSelectItemsShower : IRequiredFieldSetter
    <string, ParametersSelectItemsShower>
{
    
    private readonly SelectParametersMainView _window;
    private string _title;
    
    private ParametersSelectItemsShower(List<IParamInfo> availableItems
        , List<IParamInfo> selected)
    {
        // A null list becomes an empty list below, so the dialog opens with no items or no
        // preselection.
        var allParametersVM =
            availableItems?.Select(x => new DisplayModel<IParamInfo>(x.Uid,
                x.NameSource, x));
        
        var allParameters = new List<DisplayModel<IParamInfo>>(
            allParametersVM ?? new List<DisplayModel<IParamInfo>>());

        var selectedParametersVM =
            selected?.Select(x => new DisplayModel<IParamInfo>(x.Uid,
                x.NameSource
                , x));
        
        var selectedParameters = new List<DisplayModel<IParamInfo>>(
            selectedParametersVM ?? new List<DisplayModel<IParamInfo>>());

        var listVm = new ListViewItemSelectionViewModel<IParamInfo>(
            allParameters,
            selectedParameters);
        
        var viewModel = new SelectItemsMainViewModel<IParamInfo>(listVm);
        
        _window = new SelectParametersMainView
        {
            DataContext = viewModel
        };
        
        // Lets the view model close the dialog; CloseView sets DialogResult, which is the value
        // Show reads.
        viewModel.Close += _window.CloseView;
    }

    public static IRequiredFieldSetter<string, ParametersSelectItemsShower>
        Init(
            List<IParamInfo> availableItems,
            List<IParamInfo> selected
        )
    {
        return new ParametersSelectItemsShower(availableItems, selected);
    }

    public ParametersSelectItemsShower Set(string title)
    {
        _title = title;
        return this;
    }
    
    public List<IParamInfo> Show()
    {
        _window.Title = _title;
        
        var result = _window.ShowDialog();

        // ShowDialog returns a nullable bool, and only true yields a list; cancelling or closing
        // the window gives null, not an empty list.
        if (result == true)
        {
            var winVM = _window
                .DataContext as SelectItemsMainViewModel<IParamInfo>;

            var avalItemsVM = winVM?.AvailableItemsVM;

            var listRes = avalItemsVM?.SelectedItems
                .Select(x => x.Value);

            return listRes?.ToList();
        }

        return null;
    }
}
