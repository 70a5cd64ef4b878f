/*
 * Builds a horizontal plane, with its normal along Z, at the level's project elevation.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class LevelExtensions
    {
        public static Plane GetPlane(this Level l)
        {
            return PlaneUtils.NewPlane(XYZ.BasisZ, new XYZ(0, 0, l.ProjectElevation));
        }
    }
}
