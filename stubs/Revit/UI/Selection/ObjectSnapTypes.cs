// Stands in for Revit's Autodesk.Revit.UI.Selection.ObjectSnapTypes.
namespace Autodesk.Revit.UI.Selection
{
    [System.Flags]
    public enum ObjectSnapTypes { None = 0, Endpoints = 1, Midpoints = 2, Nearest = 4, WorkPlaneGrid = 8, Intersections = 16, Centers = 32, Perpendicular = 64, Tangents = 128, Quadrants = 256, Points = 512, CodeSetting = 1024 }
}
