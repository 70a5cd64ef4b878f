// Stands in for Revit's Autodesk.Revit.DB.SpatialElementGeometryCalculator. There is no geometry kernel: the
// room's or space's solid is not computed, so the results hold an empty solid.
namespace Autodesk.Revit.DB
{
    public class SpatialElementGeometryCalculator
    {
        public SpatialElementGeometryCalculator(Document document)
        {
        }

        public SpatialElementGeometryResults CalculateSpatialElementGeometry(SpatialElement spatialElement) =>
            new SpatialElementGeometryResults(new Solid(new Face[0], new Edge[0], 0, null));
    }
}
