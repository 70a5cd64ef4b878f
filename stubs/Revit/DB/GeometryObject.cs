// Stands in for Revit's Autodesk.Revit.DB.GeometryObject: the base of curves, faces, solids and other geometry.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        /// <summary>Stand-in only: the number of the object within its element's geometry, as set.</summary>
        public int Id { get; set; }

        /// <summary>Stand-in only: the graphics style (line style, subcategory) the object is drawn with, as set.</summary>
        public ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in only: there is nothing to release.</summary>
        public void Dispose() { }
    }
}
