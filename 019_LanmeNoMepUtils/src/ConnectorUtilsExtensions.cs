/*
 * The connector helpers of this part as extension methods, so that callers can write
 * connector.GetConnectorOrigin() for ConnectorUtils.GetConnectorOrigin(connector). Each one only
 * hands over to the helper that does the work.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.MepUtils
{
    public static class ConnectorUtilsExtensions
    {
        public static XYZ GetConnectorOrigin(this Connector connector) => ConnectorUtils.GetConnectorOrigin(connector);

        public static List<Connector> GetElementsMepConnectors(this FamilyInstance element) => ConnectorUtils.GetElementsMepConnectors(element);

        public static Dictionary<int, Connector> GetInOutConnector(this FamilyInstance fittingInstance, List<Connector> fittingConnectors) =>
            ConnectorUtils.GetInOutConnector(fittingInstance, fittingConnectors);
    }
}
