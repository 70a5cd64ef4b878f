// Stands in for Revit's Autodesk.Revit.DB.PreferredJunctionType: the junction a pipe or duct type prefers.
namespace Autodesk.Revit.DB
{
    public enum PreferredJunctionType
    {
        Tee = 0,
        Tap = 1
    }
}
