/*
 * Lets the user set one parameter to a single new value on every grid row that has that parameter,
 * through a dialog and then a document transaction. The constructor subscribes to the data-grid
 * selection event, and each selection change stores its arguments for CanExecute and makes the
 * menu re-query it. Execute reads the parameter from the column of the first selected cell and
 * asks ShowValueChange for the value. It then writes that value into the display models and queues
 * the document write on the task executor. Optional before, set and after hooks and a progress
 * reporter are attached through the fluent setters after Create.
 */
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using Prism.Events;

namespace LanmeNo.BimTreeCore.ViewModels.MenuManager.DataGridCommands;

public class ChangeValueCommand : IUiCommand, IUiMenuItem
{
    private IMessageDialogService _messageDialogService;

    private RelayCommand _command;

    private readonly ElementExtentions.DocumentContainer _docH;

    private readonly IEventAggregator _eventAggregator;

    private IExecutor<Action> _taskExecutor;

    private DataGridSelectionChangedArgs _currentSelectedCellsArgs;

    public CommandVisualState VisualState { get; set; }

    /// <summary>
    /// where we need to add this command to
    /// </summary>
    public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.BottomRightMenu;

    public MenuItemIdentification Group { get; set; }

    public MenuItemIdentification Id { get; set; }

    public ICommand Command
    {
        get => _command;
        set => _command = value as RelayCommand;
    }

    public Visibility VisibilityState { get; set; }

    private ChangeValueCommand(MenuItemIdentification groupId, ElementExtentions.DocumentContainer docH, IEventAggregator eventAggregator)
    {
        _docH = docH;
        _eventAggregator = eventAggregator;
        Group = groupId;
        // The third argument of MenuItemIdentification.Create is 0 here and 1 in
        // SelectColumnCommand.
        Id = MenuItemIdentification.Create(Ac.Mui.Localization.GetString(GlobalConstants.menuItemChangeValue, "Change Value"), Uid, 0);
        Command = new RelayCommand(Execute, CanExecute);
        //subscribing on datagridselectionchanged event
        _eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>()
            .Subscribe(DataGridSelectionChanged);
    }

    public static ChangeValueCommand Create(MenuItemIdentification groupId, ElementExtentions.DocumentContainer docH, IExecutor<Action> taskExecutor, IEventAggregator eventAggregator)
    {
        // The constructor is private, so Create is the way to build the command; the task executor
        // is attached after construction through the fluent setter.
        return new ChangeValueCommand(groupId, docH, eventAggregator).SetTaskExecutor(taskExecutor);
    }

    private ChangeValueCommand SetTaskExecutor(IExecutor<Action> taskExecutor)
    {
        _taskExecutor = taskExecutor;
        return this;
    }

    public static string Uid = "ChangeValueCommand";

    private Action<IBimElement, IParamInfo, object> _beforeSetAction;

    /// <summary>
    /// The before, set and after hooks run in that order for each element inside the queued
    /// transaction. Setting a set action replaces the default SetElementValue call, while the
    /// before and after hooks are added around it.
    /// </summary>
    public ChangeValueCommand SetBeforeActionForTransaction(Action<IBimElement, IParamInfo, object> action)
    {
        this._beforeSetAction = action;
        return this;
    }

    private Action<IBimElement, IParamInfo, object> _setAction;

    public ChangeValueCommand SetSetActionForTransaction(Action<IBimElement, IParamInfo, object> action)
    {
        this._setAction = action;
        return this;
    }

    private Action<IBimElement, IParamInfo, object> _afterSetAction;

    public ChangeValueCommand SetAfterActionForTransaction(Action<IBimElement, IParamInfo, object> action)
    {
        this._afterSetAction = action;
        return this;
    }

    public ChangeValueCommand SetProgressReporter(IProgressReportService progressReportService)
    {
        _progressReportService = progressReportService;
        return this;
    }

    private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
    {
        try
        {
            // The stored arguments are the only input CanExecute has, and OnCanExecuteChanged
            // makes the bound menu item re-read it right away.
            _currentSelectedCellsArgs = selectedCellsArgs;
            _command.OnCanExecuteChanged();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Ändert den Wert von einem Parameter.
    /// </summary>
    /// <param name="obj"></param>
    public void Execute(object obj)
    {
        try
        {
            if (obj is DataGrid dataGrid)
            {
                // Only the column of the first selected cell counts, and its header must be a
                // ParamInfoViewModel, or nothing happens.
                var pivm = dataGrid.SelectedCells[0].Column.Header as ParamInfoViewModel;
                if (pivm == null)
                {
                    return;
                }
                var pi = pivm.Pi;

                var items = dataGrid.ItemsSource as ObservableCollection<BimElementDisplayModel>;

                if (items.IsEmpty())
                {
                    return;
                }

                /*only elements that have value
                 * this is needed when showing typeparameters 
                 * not for all elements there is this parameter*/
                var modelsHavingParam = items.FindAllExt(x => pi.IsValidForElement(x.Value)).ToList();

                if (modelsHavingParam.IsEmpty())
                {
                    return;
                }

                // One current value is gathered per element, so ShowValueChange can preselect the
                // most common one.
                List<object> allCurrentValues = modelsHavingParam.Select(x => x.GetValue(pi)).ToList();

                if (!ShowValueChange(pi, allCurrentValues, out object newValue))
                {
                    return;
                }

                // The display models are updated first, before any document write, so the grid can
                // show the new value even for rows with no document element; a failure on one row
                // is caught and the loop goes on.
                foreach (var bimElementDisplayModel in modelsHavingParam)
                {
                    try
                    {
                        bimElementDisplayModel?.SetParameterValue(pi, newValue);
                    }
                    catch (Exception)
                    {
                    }
                }

                // The transaction is queued only when at least one model has a document element.
                if (modelsHavingParam.Any(x => x.Value.HasElement()))
                {
                    _taskExecutor.ExecuteWithExternalEvent(() =>
                {
                    //Update Progress
                    int count = modelsHavingParam.Count;
                    int progress = 0;
                    _progressReportService?.Show("", "");


                    // StartTransaction reports whether this call opened a transaction, and the
                    // commit below runs only in that case.
                    bool isInTransaction = _docH.StartTransaction(Id.Name);

                    foreach (var bimElementDisplayModel in modelsHavingParam)
                    {
                        try
                        {
                            //Update Progress

                            progress++;
                            // The progress counter rises before each element is handled, so with 4
                            // elements the calls are SetPercentage(1,4) through
                            // SetPercentage(4,4), and skipped or failing elements still count.
                            _progressReportService?.SetPercentage(progress, count);
                            if (bimElementDisplayModel != null)
                            {
                                _beforeSetAction?.Invoke(bimElementDisplayModel.Value, pi, newValue);
                                if (_setAction == null)
                                {
                                    bimElementDisplayModel.SetElementValue(pi, newValue);
                                }
                                else
                                {
                                    _setAction(bimElementDisplayModel.Value, pi, newValue);
                                }
                                _afterSetAction?.Invoke(bimElementDisplayModel.Value, pi, newValue);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // The transaction is committed once, after all elements, so the whole change
                    // is written as one transaction named after the menu item.
                    if (isInTransaction)
                    {
                        _docH.CommitTransaction(false);
                    }
                    _progressReportService?.Reset();
                    _progressReportService?.ProgressMarque();
                    _progressReportService?.Hide();
                });
                }
                // Refresh runs after ExecuteWithExternalEvent returns and redraws rows from the
                // display models, which already hold the new value.
                dataGrid.Items.Refresh();
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Defaults to the shared empty reporter, so the progress calls still work when
    /// SetProgressReporter is never called.
    /// </summary>
    private IProgressReportService _progressReportService = EmptyProgressReporter.Empty;

    /// <summary>
    /// Returns false when the dialog is not confirmed, leaving newValue null; on confirmation it
    /// returns an enum member's value or the entered text.
    /// </summary>
    private bool ShowValueChange(IParamInfo pi, List<object> allCurrentValues, out object newValue)
    {
        newValue = null;

        // Takes the most frequent current value as the default. For values [5, 5, 7] the groups
        // are 5 (two) and 7 (one), so 5 is chosen. On a tie, the group that appears first wins,
        // because GroupBy keeps first-appearance order and OrderByDescending is stable.
        var currentVal = allCurrentValues
            .GroupBy(x => x)
            .OrderByDescending(gr => gr.Count())
            .FirstOrDefault()?.Key;


        GetValueComboboxWithTextViewModel<object, object> valueViewModel = null;
        IValueConverter resultConverter = new EmptyConverter();

        //Enum info
        if (pi.IsEnum())
        {
            var enumPi = pi as IEnumParamInfo;

            // Each enum member becomes a display item with its description as text, and the member
            // equal to the most common value is preselected.
            List<DisplayModel<object>> e = [];
            foreach (var member in enumPi.Members)
            {
                e.Add(member.Value.ToDisplayModel(member.Description));
            }
            var current = e.FindFirstExt(x => x.Value.Equals(currentVal));
            valueViewModel = GetValueBySelection<object>.Create(e, current);
        }
        else
        {
            valueViewModel = GetValueByText<object>.Create(currentVal, new EmptyValidationRule());
            // For plain parameters the text is taken without validation, and the converter built
            // from the parameter info is handed to the dialog.
            resultConverter = new ParamInfoValueConverter(pi);
        }


        var win = GetValueComboboxWithText.Create(valueViewModel, resultConverter);
        win.Title = $"{Id.Name} - {pi.NameSource}";
        if (win.ShowDialog() != true)
        {
            return false;
        }

        newValue = pi.IsEnum() ? valueViewModel.SelectedItem.Value : valueViewModel.TextValue;
        return true;
    }

    public bool CanExecute(object obj)
    {
        if (_currentSelectedCellsArgs == null)
        {
            return false;
        }

        // It needs a parameter in the Parameters display group, any parameter that is not
        // read-only, and an element that is not linked. The group and read-only tests may be met
        // by different selected parameters.
        if (_currentSelectedCellsArgs.Parameters.IsNotEmpty() && _currentSelectedCellsArgs.Parameters.Any(pi => pi.DisplayGroup == DisplayGroupType.Parameters))
        {
            if (_currentSelectedCellsArgs.Parameters.Any(pi => !pi.IsReadOnly)
                 && _currentSelectedCellsArgs.Elements.IsNotEmpty()
                 && _currentSelectedCellsArgs.Elements.Any(x => !x.Value.IsLinkedElement))
            {
                return true;
            }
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
