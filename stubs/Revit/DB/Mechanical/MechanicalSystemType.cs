// Stands in for Revit's Autodesk.Revit.DB.Mechanical.MechanicalSystemType: a duct system type.
namespace Autodesk.Revit.DB.Mechanical
{
    public class MechanicalSystemType : MEPSystemType
    {
    }
}
