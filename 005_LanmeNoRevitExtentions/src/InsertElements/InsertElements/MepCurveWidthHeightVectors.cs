namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    using System.Linq;

    using Autodesk.Revit.DB;

    using LanmeNo.ElementUtils;
    using LanmeNo.Geometry;
    using LanmeNo.MepUtils;

    /// <summary>
    /// Reads the width/height vectors of an element from the coordinate system of its connectors
    /// (BasisZ: the connector direction, BasisX: width, BasisY: height).
    /// </summary>
    public static class MepCurveWidthHeightVectors
    {
        /// <summary>
        /// The vectors of the element's first connector.
        /// </summary>
        public static MepCurveWHVectors GetMepCurveWHVectors(Element element)
        {
            var connector = ConnectorUtils.GetConnectors(element)?.FirstOrDefault();
            return connector == null ? null : FromConnector(connector, false);
        }

        /// <summary>
        /// The vectors of the mep curve, its BasisVector pointing along the curve's positive direction.
        /// </summary>
        public static MepCurveWHVectors GetMepCurveWHVectorsByPositiveDirection(MEPCurve mepCurve)
        {
            var connectors = ConnectorUtils.GetConnectors(mepCurve);
            if (connectors == null || connectors.Count == 0)
            {
                return null;
            }

            XYZ positive = LocationUtils.GetLocationCurveCurve(mepCurve).GetVectorOfCurveByToPositiveDirection();
            var connector = connectors.FirstOrDefault(c => c.CoordinateSystem.BasisZ.DotProduct(positive) > 0) ?? connectors[0];
            return FromConnector(connector, connector.CoordinateSystem.BasisZ.DotProduct(positive) < 0);
        }

        private static MepCurveWHVectors FromConnector(Connector connector, bool reverse)
        {
            Transform cs = connector.CoordinateSystem;
            return reverse
                ? new MepCurveWHVectors(connector, cs.BasisZ.Negate(), cs.BasisX.Negate(), cs.BasisY)
                : new MepCurveWHVectors(connector, cs.BasisZ, cs.BasisX, cs.BasisY);
        }
    }
}
