/*
 * Opens the advanced export configuration window (once at a time) on the advanced configurations
 * of the CNC configurations folder, with the filters it offers and what the saw shows.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.Common.UI;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedConfigTMainWindowShower
    {
        /// <summary>
        /// Returns the dialog result, or null when the window is already open; in that case nothing
        /// is configured or shown.
        /// </summary>
        public static bool? ShowForm(string title, DocumentContainer docH, string helpURl, string parentConfigDirectory,
                                     AdvancedExportSettingsFiltersVms filtersVms, AdvancedExportSettingsVisibility visibilitySettings)
        {
            // The fixed key identifies this window on every call, so WasAlreadyOpened can tell a
            // second request apart.
            var fitterManager = new TMainWindow2Shower<AdvancedConfigTreeWindowVM>("1E86FC04-9758-42A8-8F56-BA005887525A");
            if (!fitterManager.WasAlreadyOpened)
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(fitterManager.Form);
                // The manager has to exist before the BindCurrentConfig line, which reads the
                // current configuration from it.
                fitterManager.ConfigManager = new AdvancedExportConfigConfigManager(fitterManager.Form, docH,
                    parentConfigDirectory, filtersVms, visibilitySettings);

                fitterManager.Form.DocHolder = docH;
                fitterManager.Form.VisibilitySettings = visibilitySettings;
                fitterManager.Form.BindCurrentConfig(fitterManager.ConfigManager.GetCurentConfigVM());

                fitterManager.Form.Width = 1000;
                fitterManager.Form.Height = 750;
                fitterManager.Form.HelpUrl = helpURl;
                fitterManager.Form.Title = title;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(fitterManager.Form, "AdvancedConfigWindowSettings.xml", true, true);

                // ShowDialog blocks until the window is closed. True, false or null comes from the
                // window itself.
                return fitterManager.Form.ShowDialog();
            }
            return null;
        }
    }
}
