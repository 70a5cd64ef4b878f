/*
 * Isolates the non-linked elements of the current grid selection by publishing them on the event
 * aggregator. The constructor subscribes to the data-grid selection event and keeps the latest
 * arguments, which CanExecute and Execute both read. Publishing IsolateElementsEvent is the whole
 * action; whatever subscribes to that event does the isolating.
 */
using Prism.Events;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager.DataGridCommands;

public class IsolateElementsCommand : IUiCommand, IUiMenuItem
{
    private IMessageDialogService _messageDialogService;

    private IEventAggregator _eventAggregator;
    private RelayCommand _command;

    private readonly ElementExtentions.DocumentContainer _docH;

    private IExecutor<Action> _taskExecutor;

    private DataGridSelectionChangedArgs _currentSelectedCellsArgs;

    public CommandVisualState VisualState { get; set; }
    public MenuPlaceHolder PlaceHolder { get; set; }

    public MenuItemIdentification Group { get; set; }

    public MenuItemIdentification Id { get; set; }

    public ICommand Command
    {
        get => _command;
        set => _command = value as RelayCommand;
    }

    public Visibility VisibilityState { get; set; }

    private IsolateElementsCommand(MenuItemIdentification groupId, ElementExtentions.DocumentContainer docH, IEventAggregator eventAggregator)
    {
        _docH = docH;
        _eventAggregator = eventAggregator;
        Group = groupId;
        Id = MenuItemIdentification.Create(Ac.Mui.Localization.GetString("globalCaptionIsolateElement", "Isolate Element"), Uid, 0);
        Command = new RelayCommand(Execute, CanExecute);
        //subscribing on datagridselectionchanged event
        _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Subscribe(DataGridSelectionChanged);
    }

    private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
    {
        try
        {
            _currentSelectedCellsArgs = selectedCellsArgs;
            // Raising CanExecuteChanged makes the menu item re-evaluate CanExecute against the new
            // selection.
            _command.OnCanExecuteChanged();
        }
        catch (Exception)
        {
        }
    }

    public static IsolateElementsCommand Create(MenuItemIdentification groupId, ElementExtentions.DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
    {
        return new IsolateElementsCommand(groupId, docH, eventAggregator).SetTaskExecutor(taskExecutor);
    }

    private IsolateElementsCommand SetTaskExecutor(IExecutor<Action> taskExecutor)
    {
        _taskExecutor = taskExecutor;
        return this;
    }

    public static string Uid = "IsolateElementsCommand";

    public void Execute(object obj)
    {
        try
        {
            // Rows that are linked, or whose E is null, are dropped, so the event carries only E
            // values of non-linked elements. This list can be empty even when CanExecute returned
            // true, if every non-linked row has a null E.
            var revitElements = _currentSelectedCellsArgs.Elements.FindAll(x => x.Value.E != null && !x.Value.IsLinkedElement).Select(x => x.Value.E).ToList();
            _eventAggregator.GetEvent<IsolateElementsEvent>().Publish(revitElements);
        }
        catch (Exception)
        {
        }
    }

    public bool CanExecute(object obj)
    {
        if (_currentSelectedCellsArgs == null)
        {
            return false;
        }

        // Enabled only when the selection holds at least one element that is not linked.
        if (_currentSelectedCellsArgs.Elements.IsNotEmpty() && _currentSelectedCellsArgs.Elements.Any(x => !x.Value.IsLinkedElement))
        {
            return true;
        }

        return false;
    }

    public void Undo()
    {

    }

    public void SetMessageService(IMessageDialogService messageDialogService)
    {
        _messageDialogService = messageDialogService;
    }
}
