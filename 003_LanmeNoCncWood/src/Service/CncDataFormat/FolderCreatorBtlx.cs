/*
 * Follows the same sequence as the other export folder builders, with one extra step. After the
 * default "name_hostType_timestamp" string is built, the configured naming-by-parameters rule
 * combines it with the Host element and the document to produce the final folder name. A
 * user-selected location still short-circuits everything. A failure to create the folder or to
 * write to it gives a localized warning and an empty return value.
 */
using System.IO;
using System.Windows.Forms;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class FolderCreatorBtlx : FolderCreatorGeneral
{
    /// <summary>
    /// This element is handed to the folder-naming rule in Create, and the constructor leaves it
    /// unset, so assign it before calling Create.
    /// </summary>
    public Element Host;

    public FolderCreatorBtlx(DocumentContainer docH, HostType exportedHostType,
        ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        : base(docH, exportedHostType, frameAnalyzerConfig)
    {
    }

    public override string Create()
    {
        if (FrameAnalyzerConfig?.ExportConfig?.ExportPersistanceLocation?.ExportDirectoryType ==
            CncExportDirectoryLocation.CustomDirectory)
        {
            // Returned unchanged, without creation or a permission check; relies on at least one
            // stored item.
            return FrameAnalyzerConfig.ExportConfig.ExportPersistanceLocation.Items[0].Item;
        }

        var folder = DocH.CurrentProjectFileNameWithoutExtension;
        if (string.IsNullOrWhiteSpace(folder)) folder = FrameAnalyzerConfig.ExportConfig.ProjectNameValue;

        var hostTypeString = CncFormatUtils.GetExportedHostTypeString(ExportedHostType);
        folder = folder + "_" + hostTypeString;
        folder = folder + "_" + StringUtils.GetTimeStampWithMinutes();
        // The name built so far is passed in and replaced by what GenerateName returns, so the
        // parameter rules decide the final folder name, which is then rooted in the project
        // directory.
        folder = FrameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.FolderNamingByParams
            .GenerateName(Host, DocH, folder);
        folder = Path.Combine(DocH.CurrentProjectDirectory, folder);

        // Because folder is passed by ref, the created directory's path may differ from the
        // generated one, and the returned value follows it.
        if (!InputOutputUtilities.CreateDirectoryWithNumber(ref folder))
        {
            LanmeNo.Revit.Extentions.Utilities.ProgressUtilities.Hide();
            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoPermissionsToCreate"),
                    DocH.CurrentProjectDirectory), Ac.Mui.Localization.GetString("commandExportToCnc"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            folder = "";
        }

        // The progress display is hidden while the modal warning is up and restored after it
        // closes.
        if (!InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder(folder))
        {
            LanmeNo.Revit.Extentions.Utilities.ProgressUtilities.Hide();
            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoPermissionsForSave"), folder),
                Ac.Mui.Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            LanmeNo.Revit.Extentions.Utilities.ProgressUtilities.Show();
            folder = "";
        }

        return folder;
    }
}
