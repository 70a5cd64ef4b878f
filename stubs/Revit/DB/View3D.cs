// Stands in for Revit's Autodesk.Revit.DB.View3D.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        public override ViewType ViewType { get; set; } = ViewType.ThreeD;

        public bool IsPerspective { get; set; }
    }
}
