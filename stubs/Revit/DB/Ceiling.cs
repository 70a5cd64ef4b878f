// Stands in for Revit's Autodesk.Revit.DB.Ceiling.
namespace Autodesk.Revit.DB
{
    public class Ceiling : CeilingAndFloor
    {
    }
}
