// Stands in for Revit's Autodesk.Revit.DB.PartType: the building-services part a family or fitting is.
namespace Autodesk.Revit.DB
{
    public enum PartType
    {
        Undefined = 0,
        Elbow = 5,
        Tee = 6,
        Cross = 8,
        Transition = 7,
        Cap = 9,
        Union = 10,
        Damper = 16,
        BreaksInto = 29
    }
}
