// Stands in for Revit's Autodesk.Revit.DB.CompoundStructureLayer: one layer of a compound structure.
namespace Autodesk.Revit.DB
{
    public class CompoundStructureLayer
    {
        public CompoundStructureLayer() { }

        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; set; }

        public MaterialFunctionAssignment Function { get; set; }

        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;

        public int LayerId { get; internal set; }

        public bool LayerCapFlag { get; set; }

        internal CompoundStructureLayer Copy() =>
            new CompoundStructureLayer(Width, Function, MaterialId) { LayerId = LayerId, LayerCapFlag = LayerCapFlag };
    }
}
