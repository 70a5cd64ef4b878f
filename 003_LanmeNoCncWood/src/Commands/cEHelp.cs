/*
 * Opens the online help. Start launches the address returned by GetHelpURL, and cAbout also uses
 * that method when it initializes the app domain.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Gui.Controls;
using Ac.ExtensionsApp;


namespace LanmeNo.CncWood.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cEHelp : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }
        public Result Start(UIApplication UiApp)
        {
            HttpLinkLauncher.OpenLink(GetHelpURL());
            return Result.Succeeded;
        }
        public static string GetHelpURL()
        {
            // A non-null component parameter "EHelpUrl" takes precedence. Only when it is null
            // does the saw type held by Core pick a built-in address: CoFrameSAW3D1D gets its own,
            // and every other type shares the default one.
            string sHelpURL = CurrentPackage.Component.Parameters.GetValue("EHelpUrl");
            if(sHelpURL != null) return sHelpURL;
            else
            {
                switch (Core.SawType)
                {
                    case (LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.CoFrameSAW3D1D):
                        {
                            return "http://www.vendor.example/products/cnc-saw/e-help";
                        }
                    default:
                        {
                            return "http://www.vendor.example/CNC-Export-E-Help-001";
                        }
                }
            }
        }
    }
}
