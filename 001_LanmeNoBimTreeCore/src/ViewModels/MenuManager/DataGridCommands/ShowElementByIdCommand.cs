/*
 * Implements a "Find Element" menu command for the data grid. It listens for
 * DataGridSelectionChangedEvent, keeps the latest selection in _currentSelectedCells and
 * re-queries its enabled state after each change. It is enabled only while at least one selected
 * cell value reports HasElement, and executing it publishes those values as a
 * ShowElementsByIdEvent. Instances come only from Create, which subscribes through the private
 * constructor and then stores the task executor.
 */
using System;
using System.Linq;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimTreeCore.UI.Events;
using LanmeNo.BimTreeCore.UI.Model;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Excecutors.Interfaces;
using LanmeNo.CommonControls.UI.Commands;
using LanmeNo.CommonControls.UI.DialogService;
using LanmeNo.ElementExtentions;
using LanmeNo.Wpf.Extensions.Base;
using Prism.Events;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager.DataGridCommands;

public class ShowElementByIdCommand : IUiCommand
{
    public static string Uid = "ShowElementByIdCommand";
    private IMessageDialogService _messageDialogService;
    private IEventAggregator _eventAggregator;
    private RelayCommand _command;
    private readonly DocumentContainer _docH;
    private IExecutor<Action> _taskExecutor;
    /// <summary>
    /// Latest selection from the grid; it stays null until the first selection event arrives, which
    /// keeps CanExecute false.
    /// </summary>
    private DataGridSelectionChangedArgs _currentSelectedCells;

    public CommandVisualState VisualState { get; set; }
    public MenuPlaceHolder PlaceHolder { get; set; }
    public MenuItemIdentification Group { get; set; }
    public MenuItemIdentification Id { get; set; }

    public System.Windows.Input.ICommand Command
    {
        get { return _command; }
        // The as cast stores null for any ICommand that is not a RelayCommand.
        set { _command = value as RelayCommand; }
    }

    public System.Windows.Visibility VisibilityState { get; set; }

    private ShowElementByIdCommand(MenuItemIdentification groupId, DocumentContainer docH, IEventAggregator eventAggregator)
    {
        _docH = docH;
        _eventAggregator = eventAggregator;

        Group = groupId;

        // The caption is localized, with "Find Element" as the fallback text.
        Id = MenuItemIdentification.Create(Ac.Mui.Localization.GetString("globalCaptionFindElement", "Find Element"), Uid, 0);

        // The command is assigned before subscribing, so the selection handler can always raise
        // OnCanExecuteChanged on _command.
        Command = new RelayCommand(Execute, CanExecute);

        _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>()
            .Subscribe(DataGridSelectionChanged);
    }

    private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
    {
        try
        {
            _currentSelectedCells = selectedCellsArgs;
            // Raising this makes the menu ask CanExecute again, enabling or disabling the item for
            // the new selection.
            _command.OnCanExecuteChanged();
        }
        catch (Exception e)
        {
        }
    }

    public static ShowElementByIdCommand Create(MenuItemIdentification groupId, DocumentContainer docH, IExecutor<Action> taskExecutor,
        IEventAggregator eventAggregator)
    {
        // The constructor is private, so Create is the only way to get an instance, and it always
        // has its executor set.
        return new ShowElementByIdCommand(groupId, docH, eventAggregator).SetTaskExecutor(taskExecutor);
    }

    private ShowElementByIdCommand SetTaskExecutor(IExecutor<Action> taskExecutor)
    {
        _taskExecutor = taskExecutor;
        return this;
    }

    public void Execute(object obj)
    {
        try
        {
            // Only values that report HasElement are kept: with three selected cells of which two
            // have an element, a list of two values is published. Any exception is swallowed and
            // nothing is published.
            var list = _currentSelectedCells.Elements.FindAll(x => x.Value.HasElement())
                .Select(x => x.Value)
                .ToList();
            
            _eventAggregator.GetEvent<ShowElementsByIdEvent>().Publish(list);
        }
        catch (Exception e)
        {
        }
    }

    public bool CanExecute(object obj)
    {
        if (_currentSelectedCells == null) return false;
        // An empty selection falls through to false, as does one where no value reports
        // HasElement.
        if (_currentSelectedCells.Elements.IsNotEmpty())
        {
            return _currentSelectedCells.Elements.Any(x => x.Value.HasElement());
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
