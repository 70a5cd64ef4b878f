// Stands in for Revit's Autodesk.Revit.DB.Electrical.ElectricalSystem: a circuit, a system of electrical connectors.
namespace Autodesk.Revit.DB.Electrical
{
    public class ElectricalSystem : MEPSystem
    {
    }
}
