/*
 * Lets the user pick elements placed along a straight location line; family instances only unless OnlyFamilyInstance is cleared.
 * Written from its callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineSelectionFilter : ISelectionFilter
    {
        public bool OnlyFamilyInstance { get; set; } = true;

        public bool AllowElement(Element elem)
        {
            if (elem == null || (OnlyFamilyInstance && !(elem is FamilyInstance)))
                return false;
            return elem.Location is LocationCurve locationCurve && locationCurve.Curve is Line;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
