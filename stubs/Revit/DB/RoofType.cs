// Stands in for Revit's Autodesk.Revit.DB.RoofType.
namespace Autodesk.Revit.DB
{
    public class RoofType : HostObjAttributes
    {
    }
}
