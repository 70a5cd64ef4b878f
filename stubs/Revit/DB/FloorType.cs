// Stands in for Revit's Autodesk.Revit.DB.FloorType.
namespace Autodesk.Revit.DB
{
    public class FloorType : HostObjAttributes
    {
        public bool IsFoundationSlab { get; set; }
    }
}
