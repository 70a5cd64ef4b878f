// Stands in for Revit's Autodesk.Revit.DB.SpatialElementBoundaryLocation.
namespace Autodesk.Revit.DB
{
    public enum SpatialElementBoundaryLocation { Finish, Center, CoreBoundary, CoreCenter }
}
