/*
 * Revit external command contract that also holds the UIApplication and exposes Start, which
 * returns a Revit Result.
 */
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;

namespace LanmeNo.Common.Command {
    /// <summary>
    /// A startup command for a revit external command
    /// </summary>
    public interface ICommandStart: IExternalCommand, ISmartRevitAppWithResult {
        UIApplication UiApp { get; set; }
        
        Result Start();
    }
}
