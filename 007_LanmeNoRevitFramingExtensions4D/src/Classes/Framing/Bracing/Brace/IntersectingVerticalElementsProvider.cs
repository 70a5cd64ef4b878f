/*
 * The lines members are met along when a corner brace is fitted between a stud and a plate: a
 * member's location curve, copied. Written from BraceUpdater.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public static class IntersectingVerticalElementsProvider
    {
        public static Curve GetHorizontalCurve(Element element)
        {
            return element?.GetLocationCurveCurve()?.Clone();
        }
    }
}
