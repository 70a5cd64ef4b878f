/*
 * Revit command entry point that runs a Core instance with the action "cExportScheduleBeams" and
 * returns the Result Core reports once Start returns.
 */
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;

namespace LanmeNo.CncWood.Commands
{
    [Transaction( TransactionMode.Manual ), Regeneration( RegenerationOption.Manual )]
    public class cExportScheduleBeams : IExternalCommand , ISmartRevitAppWithResult
    {

        public Result Execute( ExternalCommandData commandData, ref string message, ElementSet elements )
        {
            // Only the UIApplication is forwarded; message and elements stay untouched, so Execute
            // reports nothing through message.
            return Start( commandData.Application );
        }

        public Result Start(UIApplication UiApp)
        {
            // Here the localization key equals the action string, with no Transaction suffix.
            var starter = new Core()
            {
                uiApp = UiApp,
                action = "cExportScheduleBeams",
                TransactionName = Localization.GetString("cExportScheduleBeams"),
                actionParam = ""
            };

            starter.Start();

            return starter.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData , CategorySet selectedCategories)
        {
            return true;
        }
    }
}
