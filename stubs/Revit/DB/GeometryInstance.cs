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
    }
}
