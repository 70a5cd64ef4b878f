// Stands in for Revit's Autodesk.Revit.DB.GeometryObject: the base of curves, faces, solids and other geometry.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        /// <summary>Stand-in only: the number of the object within its element's geometry, as set.</summary>
        public int Id { get; set; }
    }
}
