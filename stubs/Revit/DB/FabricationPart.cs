// Stands in for Revit's Autodesk.Revit.DB.FabricationPart: a fabrication part, with the element it is hosted on (as set).
namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        public FabricationHostedInfo HostedInfo { get; set; }

        public FabricationHostedInfo GetHostedInfo() => HostedInfo;
    }
}
