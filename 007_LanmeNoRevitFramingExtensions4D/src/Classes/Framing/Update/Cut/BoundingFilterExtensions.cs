/*
 * Bounding-box pre-selection of the beams a connection beam may cut: a beam passes when its
 * bounding box meets the cutting element's bounding box.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public static class BoundingFilterExtensions
    {
        public static bool PassesBoundingFilter(this FamilyInstance beam, FamilyInstance cuttingElement)
        {
            Outline outline = cuttingElement.GetOutline();
            return outline != null && new BoundingBoxIntersectsFilter(outline).PassesFilter(beam);
        }
    }
}
