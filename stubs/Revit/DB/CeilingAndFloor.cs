// Stands in for Revit's Autodesk.Revit.DB.CeilingAndFloor: the common base of floors and ceilings.
namespace Autodesk.Revit.DB
{
    public class CeilingAndFloor : HostObject
    {
    }
}
