// Stands in for Revit's Autodesk.Revit.DB.FabricationHostedInfo: which element a fabrication part is hosted on.
namespace Autodesk.Revit.DB
{
    public class FabricationHostedInfo
    {
        public ElementId HostId { get; set; } = ElementId.InvalidElementId;
    }
}
