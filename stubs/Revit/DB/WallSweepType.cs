// Stands in for Revit's Autodesk.Revit.DB.WallSweepType.
namespace Autodesk.Revit.DB
{
    public enum WallSweepType { Sweep, Reveal }
}
