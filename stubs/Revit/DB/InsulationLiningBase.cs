// Stands in for Revit's Autodesk.Revit.DB.InsulationLiningBase: insulation or lining on a host pipe or duct.
namespace Autodesk.Revit.DB
{
    public class InsulationLiningBase : Element
    {
        public ElementId HostElementId { get; set; } = ElementId.InvalidElementId;
    }
}
