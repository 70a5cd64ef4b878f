// Stands in for Revit's Autodesk.Revit.DB.Structure.FabricSheet: a reinforcement fabric sheet, with its host (as set).
namespace Autodesk.Revit.DB.Structure
{
    public class FabricSheet : Element
    {
        public ElementId HostId { get; set; } = ElementId.InvalidElementId;
    }
}
