// Stands in for Revit's Autodesk.Revit.DB.SpatialElementBoundaryOptions.
namespace Autodesk.Revit.DB
{
    public class SpatialElementBoundaryOptions
    {
        public SpatialElementBoundaryLocation SpatialElementBoundaryLocation { get; set; } = SpatialElementBoundaryLocation.Finish;

        public bool StoreFreeBoundaryFaces { get; set; }
    }
}
