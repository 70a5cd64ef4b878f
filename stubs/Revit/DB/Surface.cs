// Stands in for Revit's Autodesk.Revit.DB.Surface: the base of planes and other surfaces.
namespace Autodesk.Revit.DB
{
    public abstract class Surface
    {
        /// <summary>The nearest point's surface parameters and the distance to it.</summary>
        public abstract void Project(XYZ point, out UV uv, out double distance);
    }
}
