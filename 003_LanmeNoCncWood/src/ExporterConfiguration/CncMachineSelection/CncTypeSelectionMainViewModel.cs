/*
 * Lets the user pick a CNC machine type and saves the choice. ViewLoaded loads the stored settings
 * and wraps their machine settings in a CncTypeSelectionViewModel, which edits that object in
 * place. OK copies the edited settings into a new settings object, saves it and closes with true,
 * while Close only closes with false. ViewLoaded must run before OK, because the OK path reads
 * CncTypeSelectionModel.
 */
#region

using System.Linq;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Wpf.Extensions.Base;

#endregion

namespace LanmeNo.CncWood.ExporterConfiguration.CncMachineSelection;

public class CncTypeSelectionMainViewModel : ViewModelBaseWithUIValidation
{
    private CncTypeSelectionViewModel _cncTypeSelectionModel;

    private IRepository<CncTypeSelectionSettings> SettingsRep { get; set; }

    public CncTypeSelectionViewModel CncTypeSelectionModel
    {
        get => _cncTypeSelectionModel;
        set => SetProperty(ref _cncTypeSelectionModel, value);
    }

    public RelayCommandWithRS OkCommand { get; private set; }

    public RelayCommandWithRS CloseCommand { get; private set; }

    public CncTypeSelectionMainViewModel(IRepository<CncTypeSelectionSettings> settingsRep)
    {
        SettingsRep = settingsRep;
        Initialize();
    }

    private void Initialize()
    {
        OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);

        CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
    }

    private void OkCommand_CanExecuteChanged(object sender, System.EventArgs e)
    {
        CanExecuteOkCommand(null);
    }

    public override void ViewLoaded()
    {
        LoadSettings();
    }

    private void LoadSettings()
    {
        var settings = SettingsRep.Load();
        // The child view model receives the loaded CncMachineSettings object itself, so its
        // machine choice is written straight into that object.
        CncTypeSelectionModel = new CncTypeSelectionViewModel(settings.CncMachineSettings);
    }

    private bool CanExecuteOkCommand(object obj)
    {
        // OK stays disabled while any UI validation error is recorded.
        return !_uiErrors.Any();
    }

    private void ExecuteOkCommand(object obj)
    {
        CollectAndSaveSettings();

        CloseView(true);
    }

    private void CollectAndSaveSettings()
    {
        // A fresh settings object is built, so the saved file holds only the machine settings
        // taken from the child view model.
        var settings = new CncTypeSelectionSettings();
        settings.CncMachineSettings = CncTypeSelectionModel.CncMachineSettings;

        SettingsRep.Save(settings);
    }

    private void ExecuteCloseCommand(object obj)
    {
        CloseView(false);
    }
}
