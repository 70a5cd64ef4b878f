using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    /// <summary>Tells which elements an assembly view hides so that only its frame layer shows.</summary>
    public interface IAssemblyViewLayerElementVisibility
    {
        List<Element> GetElementsToHide(AssemblyViewConfigItem config);
    }
}
