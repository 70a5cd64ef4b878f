// Stands in for Revit's Autodesk.Revit.DB.DividedSurface.
namespace Autodesk.Revit.DB
{
    public class DividedSurface : Element
    {
        public Element Host { get; set; }
    }
}
