/*
 * Shows the add-in's about box from Revit. Start sets the UI language, initializes the app domain
 * with the product resources and the help address from cEHelp, and resets the thread culture. It
 * then passes the localized about text and the package and component details to the about dialog.
 */
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Ac.ExtensionsApp;
using Ac.AppApi.Controllers.Interfaces;
using LanmeNo.CncWood.Properties;
using LanmeNo.Utilities.AppDomainUtils;
using Ac.Mui;
using Ac.Products.Licence;

namespace LanmeNo.CncWood.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cAbout : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }
        public Result Start(UIApplication UiApp)
        {
            // The language is assigned before the domain is initialized and before
            // "labelAboutText" is looked up, and "en" is the argument given to the language
            // lookup.
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            ConfigAppDomain.InitAppDomain(Localization.Language, Resources.ApplicationData_ProductG15, Resources.ApplicationData_SubProductG15, cEHelp.GetHelpURL());
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            string aboutText = Localization.GetString("labelAboutText");
            Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, aboutText, LicencingManager.ShowLicButton);
            return Result.Succeeded;
        }
    }
}
