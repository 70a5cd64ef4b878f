/*
 * Defines the tab providers of the export configuration tree window: common settings, export
 * settings, CNC command naming, file naming and advanced setup. Each derives from
 * TreeViewTabProviderBase and only sets three inherited values in its constructor: a TAG that
 * identifies the tab, a localized DisplayName and an empty TabOutterImage. Four tabs use their own
 * class name as TAG. FileNamingTab instead takes its tag and caption key from the caller, so one
 * class can back several file naming tabs. Each tab's RefreshTabImages accepts an
 * ExportConfiguration but changes nothing, since none of these tabs shows images.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.UI.Converters;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using LanmeNo.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Ac.Mui;
using LanmeNo.ElementExtentions;

namespace LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Models
{
    public class CommonSettingsTab : TreeViewTabProviderBase
    {

        public CommonSettingsTab()
        {
            // nameof keeps the tag in step with the class name if the class is renamed.
            TAG = nameof(CommonSettingsTab);
            // The first argument is the localization key; the second is the English caption passed
            // with it.
            DisplayName = Localization.GetString("globalCaptionCommonSettings", "Common Settings");
            // Empty string, so no outer image is given for this tab.
            TabOutterImage = "";
        }
        public void RefreshTabImages(ExportConfiguration settings)
        {
            // no pictures
        }
    }
    public class ExportSettingsTab : TreeViewTabProviderBase
    {

        public ExportSettingsTab()
        {
            TAG = nameof(ExportSettingsTab);
            DisplayName = Localization.GetString("globalCaptionExportSettings", "Export Settings");
            TabOutterImage = "";
        }
        public void RefreshTabImages(ExportConfiguration settings)
        {
            // no pictures
        }
    }

    public class CutsNamingTab : TreeViewTabProviderBase
    {

        public CutsNamingTab()
        {
            TAG = nameof(CutsNamingTab);
            DisplayName = Localization.GetString("globalCaptionCutsNaming", "CNC Command Naming");
            TabOutterImage = "";
        }
        public void RefreshTabImages(ExportConfiguration settings)
        {
            // no pictures
        }
    }


    public class FileNamingTab : TreeViewTabProviderBase
    {

        /// <summary>
        /// Unlike the other tabs, the caller supplies both the tag and the localization key, so
        /// each instance needs a distinct tag to tell it apart.
        /// </summary>
        public FileNamingTab(string tag, string caption, string defaultCaption)
        {
            TAG = tag;
            DisplayName = Localization.GetString(caption, defaultCaption);
            TabOutterImage = "";
        }
        public void RefreshTabImages(ExportConfiguration settings)
        {
            // no pictures
        }
    }

    public class AdvancedSetupConfigurationTab : TreeViewTabProviderBase
    {

        public AdvancedSetupConfigurationTab()
        {
            TAG = nameof(AdvancedSetupConfigurationTab);
            DisplayName = Localization.GetString("globalCaptionAdvancedSetupConfiguration", "Advanced Setup Configuration");
            TabOutterImage = "";
        }
        public void RefreshTabImages(ExportConfiguration settings)
        {
            // no pictures
        }
    }
}
