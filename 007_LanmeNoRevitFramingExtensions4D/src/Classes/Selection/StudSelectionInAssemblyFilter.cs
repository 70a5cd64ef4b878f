/*
 * Selection filter that accepts only family instances that belong to an assembly, have a category
 * in GLOBAL_PARAMETERS.allowedCategoriesInt, and carry stud info; references are never accepted.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Фильтр отдаем только стойки в сборке.
/// </summary>
public class StudSelectionInAssemblyFilter : ISelectionFilter
{
    public bool AllowElement(Element element)
    {
        if (element != null)
        {
            if (element.Category == null) return false;
            if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong())) return false;

            // An element outside any assembly has InvalidElementId here and is rejected before
            // stud info is read.
            if (element.AssemblyInstanceId == ElementId.InvalidElementId) return false;
            if (element is FamilyInstance instance)
                try
                {
                    // A failure while reading stud info rejects the element.
                    if (StudInfo.HasStudInfo(instance)) return true;
                }
                catch
                {
                }
        }

        return false;
    }

    public bool AllowReference(Reference refer, XYZ point)
    {
        return false;
    }
}
