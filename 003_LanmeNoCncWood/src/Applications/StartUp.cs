/*
 * Revit external application entry point: at startup it resets the culture, sets the UI language,
 * marks the menu as started from Revit and builds the ribbon; shutdown does nothing.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Applications
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartUp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Ac.Mui.Localization.Language = LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");

            // Must come before Create, which reads this flag.
            Menu.CreateMenu.InitializedFromRevitStartUp = true;
            Menu.CreateMenu.Create(application);

            return Result.Succeeded;
        }
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
