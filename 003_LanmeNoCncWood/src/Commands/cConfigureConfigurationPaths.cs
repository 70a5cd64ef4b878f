/*
 * Runs the Core action keyed "cConfigureConfigurationPaths". Start fills a new Core with the
 * application, that key, a localized transaction name and an empty parameter, then starts it and
 * returns its Result.
 */
using System.Text;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;

namespace LanmeNo.CncWood.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cConfigureConfigurationPaths : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
         return Start(commandData.Application);
        }
        public Result Start(UIApplication UiApp)
        {
            // All four Core fields are set before Core.Start is called, and the action string is
            // the class name itself, which is also the key for the transaction label.
            Core commandcore = new Core();
            commandcore.uiApp = UiApp;
            commandcore.action = "cConfigureConfigurationPaths";
            commandcore.TransactionName = Localization.GetString("cConfigureConfigurationPaths");
            commandcore.actionParam = "";
            commandcore.Start();

            return commandcore.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
           return true;
        }
    }
}
