// Stands in for Revit's Autodesk.Revit.DB.Electrical.ConduitType: a conduit type.
namespace Autodesk.Revit.DB.Electrical
{
    public class ConduitType : MEPCurveType
    {
    }
}
