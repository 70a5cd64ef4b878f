/*
 * Manages the export destination configurations in the tree configuration window. It hands the
 * generic base manager the repository, a factory that builds a tree view model from each
 * configuration and the document container, the window, and the current project document. Both
 * save paths first run UpdateConfig and then call the base class. UpdateConfig copies the user's
 * picks from the file and folder naming selection view models back into the serializable naming
 * rules, so the saved rules match what the window shows.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;

namespace LanmeNo.CncUtils.ExportDestination;

public class CncExportDestinationConfigurationManager : GenericConfigManager<CncExportDestinationConfiguration, CncExportDestinationConfigurationTreeWindowVm>
{
    public CncExportDestinationConfigurationManager(TreeConfigMainWindow form,  DocumentContainer docH, string activateConfiguration = "")
        : base(CncExportDestinationConfigurationRepository.GetRepository(), (x)=> new CncExportDestinationConfigurationTreeWindowVm(x, docH), form, docH.CurrentProjectDocument, activateConfiguration)
    {
    }

    /// <summary>
    /// Save custom export directory path configuration
    /// </summary>
    public override void btSave_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        // The naming rules must be refreshed from their selection view models before the base save
        // runs, or edits made in the naming lists would not reach the saved configuration.
        UpdateConfig();
        base.btSave_Click(sender, e);
    }


    public override bool SaveAndSetDefaultConfig()
    {
        UpdateConfig();

        return base.SaveAndSetDefaultConfig();
    }

    /// <summary>
    /// Does nothing when there is no current configuration. File and folder naming are updated in
    /// separate try blocks, so a failure in one does not stop the other. When
    /// FillNamingPartsFromSelectedVm throws, the exception is dropped and that rule keeps its
    /// previous value, because the assignment never happens.
    /// </summary>
    private void UpdateConfig()
    {
        var config = GetCurentConfig();


        if (config != null)
        {
            try
            {
                if (config.FileNameSettings != null)
                {
                    config.FileNameSettings.FileNamingByParams = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config.FileNameSettings.FileNamingByParamsVM, config.FileNameSettings.FileNamingByParams);
                }
            }
            catch
            {
            }
            try
            {
                if (config.FolderNameSettings != null)
                {
                    config.FolderNameSettings.FileNamingByParams = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config.FolderNameSettings.FileNamingByParamsVM, config.FolderNameSettings.FileNamingByParams);
                }
            }
            catch
            {
            }
        }
    }

}
