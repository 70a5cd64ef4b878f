/*
 * Opens the CNC nailing settings window once: while it is open, a second call brings it to the
 * front and returns null. The window lists the saved sets through ConfigManagerCncNailingSettings,
 * starts on the caller's set and gives back the dialog result.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using LanmeNo.Common.UI;
using LanmeNo.CommonControls.UI.TreeConfiguration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class TMainWindow2CncNailingConfigurationShower
    {
        private const string CncNailingConfigWindowGuid = "6A0D3C1E-5B7F-4E2A-9C41-2F8E7B9D0A53";

        public static bool? ShowForm(string title, CncNailingConfigurationTreeWindowVM config, UIApplication uiApp, string helpUrl)
        {
            var shower = new TMainWindow2Shower<CncNailingConfigurationTreeWindowVM>(CncNailingConfigWindowGuid);
            if (shower.WasAlreadyOpened)
            {
                return null;
            }

            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
            // The manager binds the set its list selects; selecting the caller's set rebinds the
            // window to it, so Save writes the set the window edits.
            var configManager = new ConfigManagerCncNailingSettings(shower.Form, uiApp.ActiveUIDocument.Document);
            shower.ConfigManager = configManager;
            var startSet = (config.Configuration as CncNailingConfigurationVM)?.GUID;
            var listed = (configManager.CbConfigs.ItemsSource as IEnumerable<CncNailingConfigurationVM>)?.FirstOrDefault(x => x.GUID == startSet);
            if (listed != null)
            {
                configManager.CbConfigs.SelectedItem = listed;
            }
            shower.Form.HelpUrl = helpUrl;
            shower.Form.Title = title;
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "CncNailingConfigurationWindowSettings.xml", true, true);

            return shower.Form.ShowDialog();
        }
    }
}
