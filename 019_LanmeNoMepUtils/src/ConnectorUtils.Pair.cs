/*
 * Whether two connectors met at a split point can be joined by one union fitting (008 MepSplitter).
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities;

namespace LanmeNo.MepUtils
{
    public static partial class ConnectorUtils
    {
        /// <summary>
        /// True when the two connectors belong to two elements, stand at the same point, face each other
        /// and have the same shape and size, so a union can join them.
        /// </summary>
        public static bool CheckConnectors(this Connector connector, Connector other)
        {
            if (connector == null || other == null || connector.Owner?.Id == other.Owner?.Id)
                return false;
            if (!connector.Origin.IsAlmostEqualTo(other.Origin))
                return false;
            if (!connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(other.CoordinateSystem.BasisZ.Negate()))
                return false;
            if (connector.Shape != other.Shape)
                return false;
            if (connector.Shape == ConnectorProfileType.Round)
                return connector.Radius.IsDoublesEqual(other.Radius);
            return connector.Width.IsDoublesEqual(other.Width) && connector.Height.IsDoublesEqual(other.Height);
        }
    }
}
