/*
 * Adds a menu command that asks for hidden elements to be shown again by publishing a payload-less
 * RevealHiddenElementsEvent. Unlike the selection-based commands, it does not subscribe to grid
 * selection changes, so CanExecute has no state to check and always allows it. The document
 * container and task executor are stored when the command is built, but Execute does nothing
 * except publish the event.
 */
using Prism.Events;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager.DataGridCommands;

public class RevealHiddenElementsCommand : IUiCommand, IUiMenuItem
{
    private IMessageDialogService _messageDialogService;

    private IEventAggregator _eventAggregator;
    private RelayCommand _command;

    private readonly ElementExtentions.DocumentContainer _docH;

    private IExecutor<Action> _taskExecutor;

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

    private RevealHiddenElementsCommand(MenuItemIdentification groupId, ElementExtentions.DocumentContainer docH, IEventAggregator eventAggregator)
    {
        _docH = docH;
        _eventAggregator = eventAggregator;
        Group = groupId;
        Id = MenuItemIdentification.Create(Ac.Mui.Localization.GetString("globalCaptionRevealHiddenElement", "Reveal Hidden"), Uid, 0);
        Command = new RelayCommand(Execute, CanExecute);
    }

    public static RevealHiddenElementsCommand Create(MenuItemIdentification groupId, ElementExtentions.DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
    {
        return new RevealHiddenElementsCommand(groupId, docH, eventAggregator).SetTaskExecutor(taskExecutor);
    }

    private RevealHiddenElementsCommand SetTaskExecutor(IExecutor<Action> taskExecutor)
    {
        _taskExecutor = taskExecutor;
        return this;
    }

    public static string Uid = "RevealHiddenElementsCommand";

    public void Execute(object obj)
    {
        try
        {
            // Publish takes no payload, so the event only says that a reveal was asked for, and
            // its handlers decide which elements are revealed.
            _eventAggregator.GetEvent<RevealHiddenElementsEvent>().Publish();
        }
        catch (Exception)
        {
        }
    }

    public bool CanExecute(object obj)
    {
        // Always enabled, because this command keeps no selection state.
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
