// Stands in for Revit's Autodesk.Revit.DB.SolidUtils: solid helpers.
namespace Autodesk.Revit.DB
{
    public static class SolidUtils
    {
        public static Solid CreateTransformed(Solid solid, Transform transform) => solid.Transformed(transform);

        public static Solid Clone(Solid solid) => solid.Transformed(Transform.Identity);
    }
}
