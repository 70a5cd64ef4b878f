// Stands in for Revit's Autodesk.Revit.DB.ExtrusionRoof.
namespace Autodesk.Revit.DB
{
    public class ExtrusionRoof : RoofBase
    {
    }
}
