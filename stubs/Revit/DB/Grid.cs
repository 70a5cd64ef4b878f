// Stands in for Revit's Autodesk.Revit.DB.Grid: a datum line.
namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        public Curve Curve { get; set; }

        public bool IsCurved => !(Curve is Line);
    }
}
