/*
 * Lets the user choose an export configuration from an ExportConfigRepository. ViewLoaded fills
 * the list and preselects the stored default. When the repository has no configurations, it shows
 * a message and closes with false instead. OK stores the chosen name as the new default and closes
 * with result Ok. The by-parameter button closes with ByConfigParameter and changes nothing, and
 * Close closes with false. The interface's Close event is routed to the base class event, so the
 * dialog shower hears every one of these closes.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Repository.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Wpf.Extensions.Base;
using Ac.Mui;

#endregion

namespace LanmeNo.CncWood.ExporterConfiguration.ConfigSelection.ViewModel;

public class ExportConfigSelectionViewModel : ViewModelBaseWithUIValidation, IConfigurationSelectionViewModel<ExportConfiguration>
{
    private DocumentContainer _docH;

    private bool _byConfigBtVisible;

    private bool _byConfigBtEnabled;

    private ExportConfigRepository _repository;

    private ExportConfiguration _currentConfig;

    private List<ExportConfiguration> _availableConfigurations;

    public WorkMode Mode { get; set; }

    public DocumentContainer DocH
    {
        get => _docH;
        set => SetProperty(ref _docH, value);
    }

    public bool ByConfigBtVisible
    {
        get => _byConfigBtVisible;
        set => SetProperty(ref _byConfigBtVisible, value);
    }

    public bool ByConfigBtEnabled
    {
        get => _byConfigBtEnabled;
        set => SetProperty(ref _byConfigBtEnabled, value);
    }

    public List<ExportConfiguration> AvailableConfigurations
    {
        get => _availableConfigurations;
        set => SetProperty(ref _availableConfigurations, value);
    }

    public ExportConfiguration CurrentConfig
    {
        // While the field is null, the first read adopts the first available configuration. For
        // example, if the repository has no default, CurrentConfig reads as the first listed
        // configuration. This assignment raises no change notification.
        get => _currentConfig ??= AvailableConfigurations?.FirstOrDefault();
        set => SetProperty(ref _currentConfig, value);
    }

    public RelayCommandWithRS OkCommand { get; private set; }

    public RelayCommandWithRS ByConfigParameterCommand { get; private set; }

    public RelayCommandWithRS CloseCommand { get; private set; }

    event Action<bool> IConfigurationSelectionViewModel<ExportConfiguration>.Close
    {
        add => base.Close += value;

        remove => base.Close -= value;
    }

    public ExportConfigSelectionViewModel(DocumentContainer docH, bool byConfigBtVisible, bool byConfigBtEnabled)
    {
        _docH = docH;
        Initialize();
        // The repository is only created here; the configurations are read when the view loads.
        _repository = new ExportConfigRepository(ExportConfigRepository.GetPath());
        ByConfigBtVisible = byConfigBtVisible;
        ByConfigBtEnabled = byConfigBtEnabled;
    }

    private void Initialize()
    {
        OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
        ByConfigParameterCommand = new RelayCommandWithRS(ExecuteByConfigParameterCommandCommand, CanExecuteByConfigParameterCommandCommand);
        CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
    }

    private void OkCommand_CanExecuteChanged(object sender, System.EventArgs e)
    {
        CanExecuteOkCommand(null);
    }

    public override void ViewLoaded()
    {
        // LoadConfigurations contains no await, so it runs to completion within this call.
        LoadConfigurations().GetAwaiter().GetResult();
    }

    public async Task LoadConfigurations()
    {
        var availableConfigurations = _repository.GetConfigBaseInfo(false);
        // Emptiness is judged by the repository's Configurations, not by the list that
        // GetConfigBaseInfo returned.
        if (_repository.Configurations.Count() != 0)
        {
            AvailableConfigurations = availableConfigurations;
            CurrentConfig = _repository.GetDefaultConfig()?.Item;
        }
        else
        {
            // Old window saws get their own message key, and every other saw type gets the general
            // one.
            MessageBoxUtilities.ShowMessage1(Localization.GetString(Core.SawType == CncType.OldWindowSaw
                                    ? "messagePleaseSelectParameters"
                                    : "messagePleaseSelectParametersGeneral"),
                MessageBoxIcon.Information,
                true,
                false);
            // Closing with false makes the shower return NoResult.
            CloseView(false);
        }
    }

    private bool CanExecuteOkCommand(object obj)
    {
        return !_uiErrors.Any();
    }

    private void ExecuteOkCommand(object obj)
    {
        // VmResult is set before persisting, so the dialog still returns Ok when storing the
        // default throws, for example when no configuration is selected; any such exception is
        // swallowed.
        VmResult = ViewModelResult.Ok;
        try
        {
            _repository.DefaultConfigInfo.ConfigurationName = CurrentConfig.ConfigurationName;
            _repository.DefaultConfigInfo.Persist();
        }
        catch
        {
        }

        CloseView(true);
    }

    private bool CanExecuteByConfigParameterCommandCommand(object obj)
    {
        return !_uiErrors.Any();
    }

    private void ExecuteByConfigParameterCommandCommand(object obj)
    {
        // This path leaves the stored default unchanged.
        VmResult = ViewModelResult.ByConfigParameter;
        CloseView(true);
    }

    private bool CanExecuteResetCounterCommand(object obj)
    {
        return !_uiErrors.Any();
    }

    private void ExecuteCloseCommand(object obj)
    {
        CloseView(false);
    }
}
