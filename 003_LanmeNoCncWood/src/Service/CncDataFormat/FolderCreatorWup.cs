/*
 * Picks the folder a CNC export writes into and returns its path, or an empty string when the
 * folder cannot be created or written to. A user-selected location is returned at once. Otherwise
 * a name is built from the project file name (or the configured project name), the exported host
 * type and a minute-precision timestamp, and it is placed under the project directory. That folder
 * is then created and checked for write access, and each failure shows a localized warning and
 * clears the result, so callers must treat an empty string as no usable folder.
 */
using System.IO;
using System.Windows.Forms;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class FolderCreatorWup : FolderCreatorGeneral
{
    public FolderCreatorWup(DocumentContainer docH, HostType exportedHostType,
        ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        : base(docH, exportedHostType, frameAnalyzerConfig)
    {
    }

    public override string Create()
    {
        // Only the SelectedPath setting short-circuits here; the first stored item is returned
        // as-is, without being created or checked for write access, and relies on Items holding at
        // least one entry.
        if (FrameAnalyzerConfig?.ExportConfig?.ExportPersistanceLocation?.ExportDirectoryType ==
            CncExportDirectoryLocation.CustomDirectory)
        {
            return FrameAnalyzerConfig.ExportConfig.ExportPersistanceLocation.Items[0].Item;
        }

        var folder = DocH.CurrentProjectFileNameWithoutExtension;
        // A blank file name falls back to the configured project name.
        if (string.IsNullOrWhiteSpace(folder)) folder = FrameAnalyzerConfig.ExportConfig.ProjectNameValue;

        var hostTypeString = CncFormatUtils.GetExportedHostTypeString(ExportedHostType);
        folder = folder + "_" + hostTypeString;
        folder = folder + "_" + StringUtils.GetTimeStampWithMinutes();
        // For example, "House" with host-type string H becomes "House_H_<timestamp>" inside the
        // project directory.
        folder = Path.Combine(DocH.CurrentProjectDirectory, folder);

        // The path is passed by ref, so the folder actually created may differ from the name built
        // above, and that final path is what gets returned.
        if (!InputOutputUtilities.CreateDirectoryWithNumber(ref folder))
        {
            Revit.Extentions.Utilities.ProgressUtilities.Hide();
            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoPermissionsToCreate"),
                    DocH.CurrentProjectDirectory), Ac.Mui.Localization.GetString("commandExportToCnc"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            folder = "";
        }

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
