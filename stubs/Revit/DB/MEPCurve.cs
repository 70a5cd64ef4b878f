// Stands in for Revit's Autodesk.Revit.DB.MEPCurve: a pipe, duct or other run along a location
// curve, with a connector at each end of the curve.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class MEPCurve : Element
    {
        protected MEPCurve()
        {
            ConnectorManager = new ConnectorManager(this);
            ConnectorManager.AddCurveEnd(0);
            ConnectorManager.AddCurveEnd(1);
        }

        public ConnectorManager ConnectorManager { get; }

        /// <summary>The system of the first of its connectors that belongs to one.</summary>
        public MEPSystem MEPSystem =>
            ConnectorManager.Connectors.Cast<Connector>().Select(c => c.MEPSystem).FirstOrDefault(s => s != null);

        /// <summary>Unless one was set, the box around the ends of the location curve.</summary>
        public override BoundingBoxXYZ BoundingBox
        {
            get
            {
                if (base.BoundingBox != null || !(Location is LocationCurve lc) || lc.Curve == null) return base.BoundingBox;
                XYZ a = lc.Curve.GetEndPoint(0), b = lc.Curve.GetEndPoint(1);
                return new BoundingBoxXYZ
                {
                    Min = new XYZ(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Min(a.Z, b.Z)),
                    Max = new XYZ(System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y), System.Math.Max(a.Z, b.Z))
                };
            }
            set => base.BoundingBox = value;
        }

        public double Diameter =>
            get_Parameter(this is Plumbing.Pipe ? BuiltInParameter.RBS_PIPE_DIAMETER_PARAM : BuiltInParameter.RBS_CURVE_DIAMETER_PARAM)?.AsDouble() ?? 0.0;

        /// <summary>
        /// Stand-in only: puts a new run of the type on the level between the points into the
        /// document, its system type held by the given parameter.
        /// </summary>
        internal static T Place<T>(T curve, Document document, BuiltInParameter systemTypeParameter, ElementId systemTypeId, ElementId typeId, ElementId levelId, XYZ start, XYZ end) where T : MEPCurve
        {
            if (start.IsAlmostEqualTo(end)) throw new Autodesk.Revit.Exceptions.ArgumentException("The start and end points coincide.");
            document.AddElement(curve);
            curve.ChangeTypeId(typeId);
            curve.LevelId = levelId ?? ElementId.InvalidElementId;
            curve.Location = new LocationCurve(Line.CreateBound(start, end));
            curve.AddParameter(new Parameter(new InternalDefinition("System Type", null, systemTypeParameter), StorageType.ElementId)).Set(systemTypeId ?? ElementId.InvalidElementId);
            return curve;
        }
    }
}
