// Stands in for Revit's Autodesk.Revit.DB.Plumbing.PipingSystem: a system of pipes and their parts.
namespace Autodesk.Revit.DB.Plumbing
{
    public class PipingSystem : MEPSystem
    {
    }
}
