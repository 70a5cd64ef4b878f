// Stands in for Revit's Autodesk.Revit.DB.PolyLine: points joined in order.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class PolyLine : GeometryObject
    {
        private readonly List<XYZ> _coordinates;

        private PolyLine(List<XYZ> coordinates)
        {
            _coordinates = coordinates;
        }

        public static PolyLine Create(IList<XYZ> coordinates) => new PolyLine(coordinates.ToList());

        public int NumberOfCoordinates => _coordinates.Count;

        public IList<XYZ> GetCoordinates() => _coordinates.ToList();
    }
}
