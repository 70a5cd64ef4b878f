// Stands in for Revit's Autodesk.Revit.DB.RoofBase: the base of footprint and extrusion roofs.
namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
        public RoofType RoofType
        {
            get => Document?.GetElement(GetTypeId()) as RoofType;
            set => ChangeTypeId(value?.Id);
        }

        private SlabShapeEditor _slabShapeEditor;

        public SlabShapeEditor GetSlabShapeEditor() => _slabShapeEditor ??= new SlabShapeEditor();
    }
}
