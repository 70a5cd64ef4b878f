// Stands in for Revit's Autodesk.Revit.DB.GeometryElement: the geometry objects of an element, as they were set.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        /// <summary>Stand-in only: geometry made of the given objects.</summary>
        public GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = objects.ToList();
        }

        /// <summary>Solids, curves and instances moved by the transform; other objects are kept as they are.</summary>
        public GeometryElement GetTransformed(Transform transform) => new GeometryElement(_objects.Select(o => Transformed(o, transform)));

        internal static GeometryObject Transformed(GeometryObject o, Transform transform) => o switch
        {
            Solid solid => solid.Transformed(transform),
            Curve curve => curve.CreateTransformed(transform),
            GeometryInstance instance => instance.Moved(transform),
            GeometryElement element => element.GetTransformed(transform),
            Point point => Point.Create(transform.OfPoint(point.Coord)),
            PolyLine line => PolyLine.Create(line.GetCoordinates().Select(transform.OfPoint).ToList()),
            _ => o,
        };

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
