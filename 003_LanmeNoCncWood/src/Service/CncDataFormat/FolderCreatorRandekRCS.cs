/*
 * Builds a two-level export folder: a "projectName_timestamp" directory under the project
 * directory, then a subfolder inside it named after the configured object number. Unlike the other
 * variants it always uses the configured project name rather than the file name, and it adds no
 * host type. A user-selected location is returned as-is. Each failed creation or failed write
 * check shows a localized warning and sets the result to empty, which is what the caller receives.
 */
using System.IO;
using System.Windows.Forms;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class FolderCreatorRandekRCS : FolderCreatorGeneral
{
    public FolderCreatorRandekRCS(DocumentContainer docH, HostType exportedHostType,
        ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        : base(docH, exportedHostType, frameAnalyzerConfig)
    {
    }

    public override string Create()
    {
        if (FrameAnalyzerConfig?.ExportConfig?.ExportPersistanceLocation?.ExportDirectoryType ==
            CncExportDirectoryLocation.CustomDirectory)
        {
            return FrameAnalyzerConfig.ExportConfig.ExportPersistanceLocation.Items[0].Item;
        }

        // Uses the configured project name only; for example, "House" becomes "House_<timestamp>"
        // under the project directory.
        var folder = FrameAnalyzerConfig.ExportConfig.ProjectNameValue;

        folder = folder + "_" + StringUtils.GetTimeStampWithMinutes();
        folder = Path.Combine(DocH.CurrentProjectDirectory, folder);
        if (!InputOutputUtilities.CreateDirectoryWithNumber(ref folder))
        {
            Revit.Extentions.Utilities.ProgressUtilities.Hide();
            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoPermissionsToCreate"),
                    DocH.CurrentProjectDirectory), Ac.Mui.Localization.GetString("commandExportToCnc"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            folder = "";
            return folder;
        }

        // The second level is combined onto the path actually created above, which the ref call
        // may have altered, giving for example "<project dir>/House_<timestamp>/<object number>".
        folder = Path.Combine(folder, FrameAnalyzerConfig.ExportConfig.ObjectNumberValue);
        // This call is also by ref, so the returned path is the subfolder as it was finally
        // created.
        if (!InputOutputUtilities.CreateDirectoryWithNumber(ref folder))
        {
            Revit.Extentions.Utilities.ProgressUtilities.Hide();
            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoPermissionsToCreate"),
                    DocH.CurrentProjectDirectory), Ac.Mui.Localization.GetString("commandExportToCnc"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            folder = "";
        }

        // Only the innermost folder is checked for write access; the progress display is hidden
        // during the warning and shown again after it.
        if (!InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder(folder))
        {
            Revit.Extentions.Utilities.ProgressUtilities.Hide();
            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoPermissionsForSave"), folder),
                Ac.Mui.Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            Revit.Extentions.Utilities.ProgressUtilities.Show();
            folder = "";
        }

        return folder;
    }
}
