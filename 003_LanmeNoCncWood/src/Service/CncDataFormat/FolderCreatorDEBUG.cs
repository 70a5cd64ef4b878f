/*
 * Returns a fixed export folder under a hard-coded base directory instead of a project-derived
 * name, and it never reads the export configuration. The folder is created only when it does not
 * already exist, so repeated exports write into the same place. A failure to create the folder or
 * to write to it shows the usual localized warnings and returns an empty string.
 */
using System.IO;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class FolderCreatorDEBUG : FolderCreatorGeneral
{
    public FolderCreatorDEBUG(DocumentContainer docH, HostType exportedHostType,
        ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        : base(docH, exportedHostType, frameAnalyzerConfig)
    {
    }

    public override string Create()
    {
        var folder = "eported";

        folder = Path.Combine(@"D:\_RevitprojetsAll_\[CNC Export]", folder);

        // Thanks to the short-circuit, an existing directory skips CreateDirectoryWithNumber, so
        // its path is never altered by the ref call.
        if (!Directory.Exists(folder) && !InputOutputUtilities.CreateDirectoryWithNumber(ref folder))
        {
            Revit.Extentions.Utilities.ProgressUtilities.Hide();
            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageNoPermissionsToCreate"),
                    DocH.CurrentProjectDirectory), Ac.Mui.Localization.GetString("commandExportToCnc"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            folder = "";
        }

        // This check runs even when the folder already existed, so an existing folder without
        // write access is still rejected with the save warning.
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
