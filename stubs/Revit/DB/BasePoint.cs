// Stands in for Revit's Autodesk.Revit.DB.BasePoint: the project base point or the survey point (IsShared).
namespace Autodesk.Revit.DB
{
    public class BasePoint : Element
    {
        public bool IsShared { get; set; }

        public XYZ Position { get; set; } = XYZ.Zero;
    }
}
