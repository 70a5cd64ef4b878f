/*
 * Builds and shows the export configuration dialog as a modal window. ShowForm creates a shower
 * whose base is keyed by a fixed identifier string. Only when the base reports that this window
 * was not already opened does it merge the XAML template dictionary, create a
 * MainExportConfigManager for the form and document holder, bind the manager's current
 * configuration view model, then set size, help link, icon and title before showing the dialog.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Controllers;
using LanmeNo.CncWood.UI.Configuration.MainExportConfiguration.Models;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.Common.UI;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using LanmeNo.ElementExtentions;

namespace LanmeNo.CncWood.UI.Configuration.MainExportConfiguration
{
    class MainExportConfigurationWindowShower : TMainWindow2Shower<MainExportConfigTreeWindowVM>
    {

        public MainExportConfigurationWindowShower(Autodesk.Revit.DB.Document doc, string activateConfiguration = "") : base("3F55A9A3-AAD7-4FF2-972F-72EF87A650A0")
        {
        }

        /// <summary>
        /// Returns the dialog result, or null without building anything when the base reports the
        /// window as already opened.
        /// </summary>
        public static bool? ShowForm(string title, DocumentContainer docH, string helpURl)
        {
            var ws = new MainExportConfigurationWindowShower(null);
            if (!ws.WasAlreadyOpened)
            {
                var r = new ResourceDictionary { Source = new Uri("pack://application:,,,/LanmeNo.CncWood;component/UI/Configuration/MainExportConfiguration/Views/ConfigTemplates.xaml", UriKind.RelativeOrAbsolute) };
                ws.Form.Resources.MergedDictionaries.Add(r);

                // The manager must exist before the next binding, because BindCurrentConfig reads
                // its current configuration view model.
                ws.ConfigManager = new MainExportConfigManager(ws.Form, docH);
                ws.Form.DocHolder = docH;

                ws.Form.BindCurrentConfig(ws.ConfigManager.GetCurentConfigVM());

                // Fixed starting size in device-independent units; the settings file bound below
                // also handles this window.
                ws.Form.Width = 1151;
                ws.Form.Height = 720;
                ws.Form.HelpUrl = helpURl;
                ws.Form.Icon = new BitmapImage(new Uri("pack://application:,,,/LanmeNo.CncWood;component/Resources/cnc16.png", UriKind.RelativeOrAbsolute));

                ws.Form.Title = title;

                // Ties the window's settings to the named XML file; it runs after size and title
                // are set and before the dialog opens.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(ws.Form, "MainExportConfigWindowSettings.xml", true, true);

                // ShowDialog blocks until the window closes and returns true, false or null as the
                // dialog result.
                return ws.Form.ShowDialog();
            }

            return null;
        }
    }
}
