// Stands in for Revit's Autodesk.Revit.DB.FootPrintRoof.
namespace Autodesk.Revit.DB
{
    public class FootPrintRoof : RoofBase
    {
    }
}
