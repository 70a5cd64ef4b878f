using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A browser controller that adjusts the loaded browser of FormModifyElementsGroupingByParameters
    /// just before the form is shown.
    /// </summary>
    public interface IFormModifyElementsGroupingByParametersController
    {
        void InitController(ref ElementBrowser browser);
    }
}
