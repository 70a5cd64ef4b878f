/*
 * Creates a new export folder inside the current project's directory and returns its full path.
 * The folder name joins the configured project name (or the project file name when that is blank),
 * the exported host type and a timestamp down to minutes. If the folder cannot be created or the
 * write check fails, the user is warned and an empty string is returned. Create is virtual, so
 * subclasses can replace this layout.
 */
using System;
using System.Windows.Forms;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using Ac.Mui;
using Autodesk.Revit.DB;
using System.IO;


namespace LanmeNo.CncWood.Service.CncDataFormat
{
  public class FolderCreatorGeneral : IFolderCreator
  {
    public DocumentContainer DocH { get; set; }
    public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
    public HostType ExportedHostType { get; set; }

    public FolderCreatorGeneral(DocumentContainer docH, HostType exportedHostType, FrameAnalyzerConfiguration frameAnalyzerConfig)
    {
      DocH = docH;
      FrameAnalyzerConfig = frameAnalyzerConfig;
      ExportedHostType = exportedHostType;
    }

    public virtual string Create()
    {
      

      string projectName = FrameAnalyzerConfig.ExportConfig.ProjectNameValue;
      if (string.IsNullOrWhiteSpace(projectName)) projectName = DocH.CurrentProjectFileNameWithoutExtension;

      string exportedHostType = CncFormatUtils.GetExportedHostTypeString(ExportedHostType);
      // Example: "House" becomes "House_" followed by the host-type string, then "_" and the
      // timestamp.
      projectName = projectName + '_' + exportedHostType; 
      projectName = projectName + '_' + StringUtils.GetTimeStampWithMinutes();
      projectName = Path.Combine(DocH.CurrentProjectDirectory, projectName);

      // The path is passed by ref, so any change the call makes to it is what the rest of the
      // method uses. On failure, the progress display is hidden before the warning so the warning
      // is visible.
      if (!InputOutputUtilities.CreateDirectoryWithNumber(ref projectName))
      {
        ProgressUtilities.Hide(false);
        MessageBox.Show(String.Format(Localization.GetString("messageNoPermissionsToCreate"), DocH.CurrentProjectDirectory), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        projectName = "";


      }
      // This check also runs when creation has already failed, this time with the emptied path.
      if (!InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder(projectName))
      {
        ProgressUtilities.Hide(false);
        MessageBox.Show(String.Format(Localization.GetString("messageNoPermissionsForSave"), projectName), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        // The progress display is shown again once this warning is closed.
        ProgressUtilities.Show();
        projectName = "";


      }

      // Callers must treat an empty string as a failed folder creation.
      return projectName;


    }


  }


}
