// Stands in for Revit's Autodesk.Revit.DB.JunctionType: a branch made with a tee or a tap.
namespace Autodesk.Revit.DB
{
    public enum JunctionType
    {
        Tee = 0,
        Tap = 1
    }
}
