// Stands in for Revit's Autodesk.Revit.DB.ConnectorManager: the connectors of one element.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ConnectorManager
    {
        private readonly List<Connector> _connectors = new List<Connector>();

        /// <summary>Stand-in only: an empty manager for the given element's connectors.</summary>
        public ConnectorManager(Element owner) { Owner = owner; }

        public Element Owner { get; }

        public ConnectorSet Connectors => ToSet(_connectors);

        public ConnectorSet UnusedConnectors => ToSet(_connectors.FindAll(c => !c.IsConnected));

        public Connector Lookup(int index) => _connectors.Find(c => c.Id == index);

        /// <summary>Stand-in only: adds a connector at the point, facing along basisZ.</summary>
        public Connector AddConnector(ConnectorType type, XYZ origin, XYZ basisZ) =>
            Add(type, NewCoordinateSystem(origin, basisZ.Normalize()), -1);

        /// <summary>Stand-in only: adds the connector that sits at end 0 or 1 of the owner's location curve.</summary>
        internal Connector AddCurveEnd(int end) => Add(ConnectorType.End, null, end);

        private Connector Add(ConnectorType type, Transform coordinateSystem, int curveEnd)
        {
            Connector connector = new Connector(this, _connectors.Count, type, coordinateSystem, curveEnd);
            _connectors.Add(connector);
            return connector;
        }

        /// <summary>A right-handed system at the origin whose Z is the given unit vector.</summary>
        internal static Transform NewCoordinateSystem(XYZ origin, XYZ basisZ)
        {
            XYZ basisX = basisZ.CrossProduct(System.Math.Abs(basisZ.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).Normalize();
            Transform transform = Transform.CreateTranslation(origin);
            transform.BasisX = basisX;
            transform.BasisY = basisZ.CrossProduct(basisX);
            transform.BasisZ = basisZ;
            return transform;
        }

        private static ConnectorSet ToSet(List<Connector> connectors)
        {
            ConnectorSet set = new ConnectorSet();
            connectors.ForEach(c => set.Insert(c));
            return set;
        }
    }
}
