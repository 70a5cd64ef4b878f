// Stands in for Revit's Autodesk.Revit.DB.DirectShape.
namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
    }
}
