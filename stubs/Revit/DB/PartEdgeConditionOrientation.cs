// Stands in for Revit's Autodesk.Revit.DB.PartEdgeConditionOrientation: how a division profile is laid on the two sides of a division.
namespace Autodesk.Revit.DB
{
    public enum PartEdgeConditionOrientation
    {
        Normal,
        Mirrored
    }
}
