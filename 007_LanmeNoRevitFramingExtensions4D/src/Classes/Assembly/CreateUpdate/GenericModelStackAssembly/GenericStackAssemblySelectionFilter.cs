/*
 * Selection filter that accepts only assemblies whose naming category is generic model and that
 * contain a generic-model family instance from the family "framing assembly"; references are never
 * accepted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.GenericModelStackAssembly;
public class GenericStackAssemblySelectionFilter : ISelectionFilter
{
    public bool AllowElement(Element elem)
    {
        var assemblyInstance = elem as AssemblyInstance;
        // Non-assemblies become null here, and the null-conditional makes the comparison false.
        if (assemblyInstance?.NamingCategoryId.GetBuiltInCategory() == BuiltInCategory.OST_GenericModel)
        {
            // Lowercasing makes the match ignore case, so "Framing Assembly" passes too.
            if (AssemblyUtils.GetMembers(assemblyInstance).Any(x => x.IsElementOfCategory(BuiltInCategory.OST_GenericModel) && (x as FamilyInstance)?.Symbol?.FamilyName?.ToLower() == "framing assembly")) // if it is of type framing assembly
                return true;
        }
        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }
}
