// Stands in for Revit's Autodesk.Revit.DB.WallKind.
namespace Autodesk.Revit.DB
{
    public enum WallKind { Unknown = -1, Basic, Curtain, Stacked }
}
