// Stands in for Revit's Autodesk.Revit.DB.ChangePriority: the order in which updaters run.
namespace Autodesk.Revit.DB
{
    public enum ChangePriority
    {
        GridsLevelsReferencePlanes,
        Annotations,
        Views,
        FloorsRoofsStructuralWalls,
        Walls,
        DoorsOpeningsWindows,
        FreeStandingComponents,
        MEPAccessories,
        MEPCalculationType
    }
}
