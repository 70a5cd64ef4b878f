// Stands in for Revit's Autodesk.Revit.DB.FabricationServiceButton: a button of a fabrication service palette; a hanger button places hangers.
namespace Autodesk.Revit.DB
{
    public class FabricationServiceButton
    {
        public bool IsAHanger { get; set; }
    }
}
