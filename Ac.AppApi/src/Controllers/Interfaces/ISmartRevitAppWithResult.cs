/*
 * A command that can be started straight from a Revit application and reports Revit's result.
 */
using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication uiApp);
    }
}
