/*
 * Turns an assembly that passes the generic-model stack filter into a multi-host assembly info
 * with no wall-and-frame entries; any other assembly yields null.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.GenericModelStackAssembly;
public class GenericStackAssembly
{
    private ISelectionFilter _genericAssemblyFilter;
    public GenericStackAssembly()
    {
        // MakeFramingAssemblyFromGenericAssembly tests against this kept instance, while GetFilter
        // hands callers a separate new instance of the same filter type.
        _genericAssemblyFilter = new GenericStackAssemblySelectionFilter();
    }
    public ISelectionFilter GetFilter()
    {
        return new GenericStackAssemblySelectionFilter();
    }


    public MultiHostAssemblyInstanceInfo MakeFramingAssemblyFromGenericAssembly(AssemblyInstance assemblyInstance)
    {
        if (_genericAssemblyFilter.AllowElement(assemblyInstance))
        {
            // The frame list starts empty, and this constructor reads any stored multi-host info
            // from the assembly itself.
            return new MultiHostAssemblyInstanceInfo(assemblyInstance, new List<WallAndFrames>());
        }
        return null;
    }
}
