/*
 * Selection filter that accepts only face-hosted family instances from two fixed categories;
 * references are never accepted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

public class FaceBasedstructuralFilter : ISelectionFilter
{
    public bool AllowElement(Element element)
    {
        if (element != null)
        {
            if (element.Category == null) return false;
            if (element is FamilyInstance instance)
            {
                // Category ids are compared as integers against two fixed values, and any other
                // instance is rejected.
                if (instance.Category.Id.IntOrLong() == -2001320L ||
                    instance.Category.Id.IntOrLong() == -2009030L)
                    try
                    {
                        // A failure while reading the symbol's family or its hosting behavior is
                        // swallowed and leads to rejection.
                        return HostUtils.GetFamilyHostingBehavior(instance.Symbol.Family) == FamilyHostingBehavior.Face;
                    }
                    catch
                    {
                    }
            }

            return false;
        }

        return false;
    }

    public bool AllowReference(Reference refer, XYZ point)
    {
        return false;
    }
}
