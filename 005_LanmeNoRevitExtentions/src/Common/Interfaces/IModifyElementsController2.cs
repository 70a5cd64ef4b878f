using LanmeNo.Revit.Extentions.Common.Controls;

namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A browser controller that wires itself (menus, data) to the element browser once the browser is initialised.
    /// </summary>
    public interface IModifyElementsController2
    {
        void InitController(ref ElementBrowserModify2 elementBrowser);
    }
}
