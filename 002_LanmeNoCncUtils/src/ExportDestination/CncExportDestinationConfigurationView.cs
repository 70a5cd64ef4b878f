/*
 * Shows the export destination settings in a tree-configuration window with the tree and the
 * configuration controls hidden, so only the current configuration's tabs are visible. ShowForm
 * builds the window and merges the general, numbering and destination tab templates into its
 * resources. It then attaches a configuration manager built on a DocumentContainer from the UI
 * application, binds the current configuration, sets the size and title, and shows the window
 * modally. ShowForm returns the dialog result, or null on failure. The helper wraps this call as a
 * Revit command result.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.Common.UI;
using System;
using System.Windows;
using LanmeNo.Utilities;
using System.Resources;
using System.Windows.Markup;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Controls.Primitives;
using LanmeNo.ElementExtentions;
using LanmeNo.Wpf.Extensions;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Repository.Configuration;

namespace LanmeNo.CncUtils.ExportDestination
{
    public static class CncExportDestinationHelpers
    {
        /// <summary>
        /// Returns Succeeded whether the dialog was saved, cancelled or failed to open.
        /// </summary>
        public static Result ShowConfigurationDialog(UIApplication uiApp, string title, Document doc)
        {
            var preload = new WpfStylesPreload();
          
            CncExportDestinationConfigurationView.ShowForm(uiApp, title);
            return Result.Succeeded;
        }
    }

    public class CncExportDestinationConfigurationView : TMainWindow2Shower<CncExportDestinationConfigurationTreeWindowVm>
    {
        public CncExportDestinationConfigurationView() : base("D036858F-A0E3-43B5-BAFD-A66B5692A588")
        {
        }

        public static bool? ShowForm(UIApplication uiApp, string caption)
        {
            // Uses the same identifier string as the constructor, but creates its own shower
            // instead of working through an instance of this class.
            var formShower = new TMainWindow2Shower<CncExportDestinationConfigurationTreeWindowVm>("D036858F-A0E3-43B5-BAFD-A66B5692A588");
            try
            {
              
                // The templates are merged before the configuration is bound, so they are already
                // in the window's resources when the bound view models are shown.
                TreeConfigWindowHelper.SetTemplateDictionaries(formShower.Form);
                TreeConfigWindowHelper.SetTrussNumberingTemplateDictionaries(formShower.Form);
                
                string dictionaryAddress = "pack://application:,,,/LanmeNo.CncUtils;component/ExportDestination/View/CncExportDestinationTabTemplates.xaml";
                ResourceDictionary resourceDictionary = new ResourceDictionary()
                {
                    Source = new Uri(dictionaryAddress, UriKind.RelativeOrAbsolute)
                };
                formShower.Form.Resources.MergedDictionaries.Add(resourceDictionary);
          
                // The manager and the form each get their own DocumentContainer, built with the
                // same arguments.
                formShower.ConfigManager = new CncExportDestinationConfigurationManager(formShower.Form, new DocumentContainer(uiApp, false, true),"");
                formShower.Form.DocHolder = new DocumentContainer(uiApp, false, true);
                formShower.HideTreeView();
                formShower.HideConfigurationControls();
                formShower.Form.BindCurrentConfig(formShower.ConfigManager.GetCurentConfigVM());
                formShower.Form.Width = 840;
                formShower.Form.Height = 400;
                formShower.Form.HelpUrl = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl("");
                formShower.Form.Title = caption;
                formShower.Form.BindWindowSettingsToFile("CncExportDestinationWindowSettings.xml", true, true);
                return formShower.Form.ShowDialog();
            }
            catch (Exception ex)
            {
                // Clears WasAlreadyOpened and falls through to return null, which sets a failure
                // apart from a closed dialog's true or false.
                formShower.WasAlreadyOpened = false;
                System.Windows.MessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }
    }
}
