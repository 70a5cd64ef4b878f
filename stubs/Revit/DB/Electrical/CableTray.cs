// Stands in for Revit's Autodesk.Revit.DB.Electrical.CableTray: a cable tray run, an MEP curve.
namespace Autodesk.Revit.DB.Electrical
{
    public class CableTray : MEPCurve
    {
    }
}
