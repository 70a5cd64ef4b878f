// Stands in for Revit's Autodesk.Revit.DB.CeilingType.
namespace Autodesk.Revit.DB
{
    public class CeilingType : HostObjAttributes
    {
    }
}
