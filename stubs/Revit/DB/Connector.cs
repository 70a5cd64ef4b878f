// Stands in for Revit's Autodesk.Revit.DB.Connector: a connection point of a pipe, duct or family
// instance. ConnectTo links two connectors both ways and AllRefs lists what a connector is linked
// to, so a walk over connectors goes through a connected system. The end connectors of a pipe or
// duct follow the ends of its location curve.
using System.Collections.Generic;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public class Connector
    {
        private readonly List<Connector> _refs = new List<Connector>();
        private readonly Transform _coordinateSystem;
        private readonly int _curveEnd;

        internal Connector(ConnectorManager manager, int id, ConnectorType type, Transform coordinateSystem, int curveEnd)
        {
            ConnectorManager = manager;
            Id = id;
            ConnectorType = type;
            _coordinateSystem = coordinateSystem;
            _curveEnd = curveEnd;
        }

        public ConnectorManager ConnectorManager { get; }

        public Element Owner => ConnectorManager.Owner;

        public int Id { get; }

        public ConnectorType ConnectorType { get; }

        /// <summary>Stand-in: settable, so a test can give the flow direction.</summary>
        public FlowDirectionType Direction { get; set; }

        /// <summary>The connector's discipline, as set.</summary>
        public Domain Domain { get; set; } = Domain.DomainUndefined;

        /// <summary>The pressure drop at the connector, as set (no network calculation here).</summary>
        public double PressureDrop { get; set; }

        /// <summary>The connector's angle (for a fitting's bend), as set.</summary>
        public double Angle { get; set; }

        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;

        public double Radius { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public MEPSystem MEPSystem { get; internal set; }

        public PipeSystemType PipeSystemType { get; set; }

        public DuctSystemType DuctSystemType { get; set; }

        /// <summary>
        /// An end of a pipe or duct lies at that end of its location curve with Z pointing out of
        /// the curve (along the chord for a curve that is not a line); other connectors keep the
        /// system they were made with.
        /// </summary>
        public Transform CoordinateSystem
        {
            get
            {
                if (_curveEnd < 0 || !(Owner?.Location is LocationCurve lc) || lc.Curve == null)
                    return _coordinateSystem;
                XYZ end = lc.Curve.GetEndPoint(_curveEnd);
                return ConnectorManager.NewCoordinateSystem(end, (end - lc.Curve.GetEndPoint(1 - _curveEnd)).Normalize());
            }
        }

        public XYZ Origin
        {
            get
            {
                if (ConnectorType == ConnectorType.Logical)
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("A logical connector has no origin.");
                return CoordinateSystem.Origin;
            }
        }

        public ConnectorSet AllRefs
        {
            get
            {
                ConnectorSet set = new ConnectorSet();
                _refs.ForEach(c => set.Insert(c));
                return set;
            }
        }

        /// <summary>
        /// The first connector of its owner (the lowest id) is the primary one and the next the
        /// secondary one, as a family numbers them.
        /// </summary>
        public MEPConnectorInfo GetMEPConnectorInfo()
        {
            var ids = new List<int>();
            foreach (Connector c in ConnectorManager.Connectors)
                ids.Add(c.Id);
            ids.Sort();
            return new MEPConnectorInfo(ids.Count > 0 && ids[0] == Id, ids.Count > 1 && ids[1] == Id);
        }

        public bool IsConnected => _refs.Count > 0;

        public bool IsConnectedTo(Connector other) => other != null && _refs.Contains(other);

        public void ConnectTo(Connector other)
        {
            if (other == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(nameof(other));
            if (other == this) throw new Autodesk.Revit.Exceptions.ArgumentException("A connector can't connect to itself.");
            if (!_refs.Contains(other)) _refs.Add(other);
            if (!other._refs.Contains(this)) other._refs.Add(this);
        }

        public void DisconnectFrom(Connector other)
        {
            if (!IsConnectedTo(other)) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connectors are not connected.");
            _refs.Remove(other);
            other._refs.Remove(this);
        }
    }
}
