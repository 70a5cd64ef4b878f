/*
 * Filters Revit picks so that an element passes only when it has a category in
 * GLOBAL_PARAMETERS.allowedCategoriesInt and is a FamilyInstance that StudInfo.HasStudInfo
 * accepts; references never pass.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through only the frame members (studs, plates, noggings...): framing elements that carry stud info.
/// </summary>
public class StudSelectionFilter : ISelectionFilter
{
    public bool AllowElement(Element element)
    {
        if (element?.Category == null) return false;
        if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong())) return false;

        // An exception from the stud info check is swallowed and counts as a rejection, falling
        // through to false.
        if (element is FamilyInstance instance)
            try
            {
                return StudInfo.HasStudInfo(instance);
            }
            catch
            {
            }

        return false;
    }

    public bool AllowReference(Reference refer, XYZ point)
    {
        return false;
    }
}
