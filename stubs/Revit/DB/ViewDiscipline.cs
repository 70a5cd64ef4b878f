// Stands in for Revit's Autodesk.Revit.DB.ViewDiscipline.
namespace Autodesk.Revit.DB
{
    public enum ViewDiscipline { Architectural = 1, Structural = 2, Mechanical = 4, Electrical = 8, Plumbing = 16, Coordination = 4095 }
}
