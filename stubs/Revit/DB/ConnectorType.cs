// Stands in for Revit's Autodesk.Revit.DB.ConnectorType: the kinds of connector the parts ask for.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
        Reference = 4,
        Logical = 8
    }
}
