/*
 * Entry points for template-project work: a settings dialog whose import action saves the template
 * paths and then starts the Transfer Project Standards flow, a direct start of that flow, and a
 * copy of standards from the template into a given document.
 */
using LanmeNo.Common.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    public class TemplateProjectLocationService
    {
        /// <summary>
        /// The dialog is modal. Succeeded is returned once it closes, whether or not import ran,
        /// and Failed only when building or showing it throws. Import persists the settings before
        /// transferring, so the transfer reads the newly chosen template path.
        /// </summary>
        public static Result TempalteFilesPathConfiguration(UIApplication uiApp, string formTitle)
        {
            try
            {
                ConfigureTemplateFilePaths pathsWindow = new ConfigureTemplateFilePaths(ConfigAppDomain.GetHelpUrl(""));

                ConfigureRevitTemplateFilesConfig pathsViewmodel = ConfigureRevitTemplateFilesConfig.GetSettings(false);

                pathsViewmodel.Import = new RelayCommandWithRS((object param) =>
                {
                    pathsViewmodel.Persist();

                    TransferProjectStandarts(uiApp);
                }, (object param) => true);

                pathsWindow.DataContext = pathsViewmodel;

                pathsWindow.Title = formTitle;

                pathsWindow.ShowDialog();
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Always returns Succeeded, since Open reports its own errors and anything else thrown
        /// here is discarded.
        /// </summary>
        public static Result TransferProjectStandarts(UIApplication uiApp, bool checkIfFramingBeamsArePressent = true)
        {
            try
            {
                OpenTransferProjectStandartsWindow.Open(uiApp);
            }
            catch
            {

            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Returns Failed only when the copy throws.
        /// </summary>
        public static Result LoadAnnotationSymbols(Document doc, string progressTitle, bool checkIfFramingBeamsArePressent = true)
        {
            try
            {
                new CopyStandartsFromTemplate().CopyStandart(doc, progressTitle);
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}
