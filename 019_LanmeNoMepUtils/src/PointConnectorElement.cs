/*
 * Pairs a connector with an element and snapshots the connector's origin when it is created.
 * Origin returns the live connector origin, and falls back to the snapshot for a null or logical
 * connector or when reading fails.
 */
namespace LanmeNo.MepUtils
{
  public class PointConnectorElement
  {
    public Autodesk.Revit.DB.Connector connector;
    public Autodesk.Revit.DB.Element element;
    public Autodesk.Revit.DB.XYZ _origin;
    public Autodesk.Revit.DB.XYZ Origin
    {
      get
      {
        Autodesk.Revit.DB.XYZ result = _origin;
        try
        {
          if (connector != null && connector.ConnectorType != Autodesk.Revit.DB.ConnectorType.Logical)
          {
            return connector.Origin;
          }
        }
        catch
        {
          result = _origin;
        }
        return result;
      }
    }
    public PointConnectorElement()
    {
    }
    public PointConnectorElement(Autodesk.Revit.DB.Connector elementConnector, Autodesk.Revit.DB.Element element)
    {
      connector = elementConnector;
      try
      {
        // Logical connectors get no snapshot, so their Origin stays null unless _origin is
        // assigned directly.
        if (elementConnector.ConnectorType != Autodesk.Revit.DB.ConnectorType.Logical)
        {
          _origin = elementConnector.Origin;
        }
      }
      catch
      {
      }
      this.element = element;
    }
  }
}
