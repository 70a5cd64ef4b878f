/*
 * Extends the grid's cell selection to the whole column of the first selected cell. It gets the
 * DataGrid as the command parameter and changes only that grid's SelectedCells, with no events or
 * document changes. Create fills in the group and event aggregator after the private constructor
 * has built the identification and the relay command.
 */
using Ac.Mui;
using Prism.Events;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager.DataGridCommands;

public class SelectColumnCommand : IUiCommand, IUiMenuItem
{
    private IMessageDialogService _messageDialogService;
    public IEventAggregator EventAggregator;
    public CommandVisualState VisualState { get; set; }
    public MenuItemIdentification Group { get; set; }
    public MenuItemIdentification Id { get; set; }
    public ICommand Command { get; set; }
    public Visibility VisibilityState { get; set; }

    /// <summary>
    /// where we need to add this command to
    /// </summary>
    public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.BottomRightMenu;

    private SelectColumnCommand()
    {
        Id = MenuItemIdentification.Create(Localization.GetString(GlobalConstants.menuItemSelectColumn, "Select Column"), Uid, 1);
        Command = new RelayCommand(Execute, CanExecute);
    }

    public static SelectColumnCommand Create(MenuItemIdentification groupId, IEventAggregator eventAggregator)
    {
        // The object initializer is used because the constructor is private and takes no
        // arguments.
        return new SelectColumnCommand
        {
            Group = groupId,
            EventAggregator = eventAggregator
        };
    }

    public static readonly string Uid = "SelectColumnCommand";

    public void Execute(object obj)
    {
        try
        {
            if (obj is DataGrid dataGrid)
            {
                // The column comes from the first selected cell, so it has to be read before the
                // selection is cleared.
                var col = dataGrid.SelectedCells[0].Column;
                dataGrid.SelectedCells.Clear();
                foreach (var item in dataGrid.Items)
                {
                    try
                    {
                        // One cell per grid item is added for that column, and an item that cannot
                        // be added is skipped while the loop goes on.
                        dataGrid.SelectedCells.Add(new DataGridCellInfo(item, col));
                    }
                    catch (Exception)
                    {
                    }
                }

            }

        }
        catch (Exception)
        {
        }
    }

    public bool CanExecute(object obj)
    {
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
