// Stands in for Revit's Autodesk.Revit.DB.ConnectorProfileType: a connector's cross-section shape.
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round = 0,
        Rectangular = 1,
        Oval = 2
    }
}
