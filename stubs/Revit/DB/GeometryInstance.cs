// Stands in for Revit's Autodesk.Revit.DB.GeometryInstance: a family symbol's geometry placed by a transform.
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _symbolGeometry;

        /// <summary>Stand-in only: the symbol's geometry (in its own coordinates) and where the instance puts it.</summary>
        public GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            _symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        public GeometryElement GetSymbolGeometry() => _symbolGeometry;

        public GeometryElement GetSymbolGeometry(Transform transform) => _symbolGeometry.GetTransformed(transform);

        public GeometryElement GetInstanceGeometry() => _symbolGeometry.GetTransformed(Transform);

        public GeometryElement GetInstanceGeometry(Transform transform) => _symbolGeometry.GetTransformed(transform.Multiply(Transform));

        internal GeometryInstance Moved(Transform transform) => new GeometryInstance(_symbolGeometry, transform.Multiply(Transform));
    

        /// <summary>The symbol's geometry (the older name of GetSymbolGeometry).</summary>
        public GeometryElement SymbolGeometry => _symbolGeometry;

        /// <summary>Stand-in only: the document and symbol the instance's geometry comes from, as set.</summary>
        public Document Document { get; set; }

        public ElementId SymbolId { get; set; } = ElementId.InvalidElementId;

        public Document GetDocument() => Document;

        public SymbolGeometryId GetSymbolGeometryId() => new SymbolGeometryId(SymbolId);

    }
}
