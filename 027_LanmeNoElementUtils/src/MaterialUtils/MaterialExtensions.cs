/*
 * Extension methods that set a Revit material's cut and surface background pattern colors to a
 * given color.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.MaterialUtils
{
    public static class MaterialExtensions
    {
        public static void SetCutPatternColor(this Material mat, Color color) => mat.CutBackgroundPatternColor = color;

        public static void SetSurfacePatternColor(this Material mat, Color color) => mat.SurfaceBackgroundPatternColor = color;
    }
}
