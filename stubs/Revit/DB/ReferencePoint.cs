// Stands in for Revit's Autodesk.Revit.DB.ReferencePoint: a placed point.
namespace Autodesk.Revit.DB
{
    public class ReferencePoint : Element
    {
        public XYZ Position { get; set; }
    }
}
