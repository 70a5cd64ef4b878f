// Stands in for Revit's Autodesk.Revit.DB.SlabShapeEditor: whether shape editing is on; the stand-in moves no points.
namespace Autodesk.Revit.DB
{
    public class SlabShapeEditor
    {
        public bool IsEnabled { get; private set; }

        public void Enable() => IsEnabled = true;

        public void ResetSlabShape() => IsEnabled = false;
    }
}
