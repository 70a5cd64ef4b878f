/*
 * Lets the user choose and order the data grid columns to sort by. On execution with a DataGrid,
 * it turns each column whose header is a named ParamInfoViewModel into a display model. It moves
 * the column of the first selected cell to the front and preselects it, and shows those models in
 * a modal ItemsSelectionWindow. If the dialog is confirmed, the items still marked selected are
 * published as a SortDataGridEvent. The command is always enabled, and any exception during
 * execution is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.UI.Events;
using LanmeNo.BimTreeCore.UI.TreeOrganizerViews;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Model;
using LanmeNo.CommonControls.UI.Commands;
using LanmeNo.CommonControls.UI.DialogService;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager.DataGridCommands;

public class SortDataGridCommand : IUiCommand
{
    public static readonly string Uid = "SortDataGridCommand";
    private IMessageDialogService _messageDialogService;

    /// <summary>
    /// When this is null, the dialog still opens but the result is not published, because of the
    /// null-conditional call at the end of Execute.
    /// </summary>
    public IEventAggregator _eventAggregator;

    public CommandVisualState VisualState { get; set; }
    public MenuItemIdentification Group { get; set; }
    public MenuItemIdentification Id { get; set; }
    public System.Windows.Input.ICommand Command { get; set; }
    public System.Windows.Visibility VisibilityState { get; set; }
    public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.ContextMenu;

    private SortDataGridCommand(IEventAggregator eventAggregator)
    {
        _eventAggregator = eventAggregator;
        // The caption is localized, with "Sort" as the fallback text.
        Id = MenuItemIdentification.Create(Ac.Mui.Localization.GetString(GlobalConstants.menuItemSort, "Sort"), Uid, 2);

        Command = new RelayCommand(Execute, CanExecute);
    }

    public static SortDataGridCommand Create(MenuItemIdentification groupId, IEventAggregator eventAggregator)
    {
        var sortDataGridCommand = new SortDataGridCommand(eventAggregator)
        {
            Group = groupId
        };
        return sortDataGridCommand;
    }

    /// <summary>
    /// Execute the command logic.
    /// </summary>
    /// <param name="obj">The parameter that when applied controls how the command gets executed.</param>
    public void Execute(object obj)
    {
        try
        {
            // Any parameter that is not a DataGrid makes the command do nothing.
            if (obj is DataGrid dataGrid)
            {
                List<DisplayModel<ParamInfoViewModel>> paramInfoViewModels = new List<DisplayModel<ParamInfoViewModel>>();
                foreach (DataGridColumn dataGridColumn in dataGrid.Columns)
                {
                    // Columns with other header types or blank names are skipped, so they cannot
                    // become sort keys.
                    if (dataGridColumn.Header is ParamInfoViewModel vm && !string.IsNullOrWhiteSpace(vm.Name))
                    {
                        paramInfoViewModels.Add(vm.ToDisplayModel(vm.Pi.Uid, vm.Name));
                    }
                }

                // With no eligible column the dialog is never shown, which also keeps the index 0
                // access below in range.
                if (paramInfoViewModels.IsEmpty())
                {
                    return;
                }

                // Only the column of the first selected cell is considered.
                if (dataGrid.SelectedCells.IsNotEmpty() && dataGrid.SelectedCells[0].Column.Header is ParamInfoViewModel paramViewModel)
                {
                    // If that column was skipped above, its Uid is not found and the first
                    // eligible column is used instead. The list is non-empty here, so the result
                    // is not null.
                    var sortDataGridParam = paramInfoViewModels.Find(x => x.Value.Pi.Uid == paramViewModel.Pi.Uid)
                                            ?? paramInfoViewModels.FirstOrDefault();

                    // Removing every entry with that Uid and then inserting at 0 moves the column
                    // to the front without a duplicate. For example, columns A, B, C with the cell
                    // in C give C, A, B with C preselected.
                    paramInfoViewModels.RemoveAll(x => x.Value.Pi.Uid == sortDataGridParam.Value.Pi.Uid);

                    sortDataGridParam.IsSelected = true;
                    paramInfoViewModels.Insert(0, sortDataGridParam);
                }
                else
                {
                    // With no selected cell, the first eligible column is preselected.
                    paramInfoViewModels[0].IsSelected = true;
                }

                var vm2 = new SelectItemWithOrderingViewModel<ParamInfoViewModel>(paramInfoViewModels, true, null);
                var view = new ItemsSelectionWindow();
                view.DataContext = vm2;
                // Wiring Close to CloseView lets the view model close the window.
                vm2.Close += view.CloseView;
                view.Title = Id.Name;

                // ShowDialog returns bool?, so a cancelled or closed dialog (false or null)
                // publishes nothing.
                if (view.ShowDialog() is true)
                {
                    // If FindAllExt returns null, an empty list is published.
                    var paramInfoViewModels2 = vm2.AvailableItems.FindAllExt(x => x.IsSelected)?.Select(x => x.Value).ToList()
                                               ?? new List<ParamInfoViewModel>();

                    _eventAggregator
                        ?.GetEvent<SortDataGridEvent<List<ParamInfoViewModel>>>()
                        .Publish(paramInfoViewModels2);
                }
            }
        }
        catch (Exception e)
        {
        }
    }

    public bool CanExecute(object obj)
    {
        // The checks happen inside Execute, so the menu item stays enabled.
        return true;
    }

    public void Undo()
    {
    }

    public void SetMessageService(IMessageDialogService messageDialogService)
    {
        _messageDialogService = messageDialogService;
    }
}
