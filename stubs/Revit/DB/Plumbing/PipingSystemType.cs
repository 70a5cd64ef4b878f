// Stands in for Revit's Autodesk.Revit.DB.Plumbing.PipingSystemType: a piping system type.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipingSystemType : MEPSystemType
    {
    }
}
