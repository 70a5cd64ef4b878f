// Stands in for Revit's Autodesk.Revit.DB.MEPSystemType: a system type with its material and classification.
namespace Autodesk.Revit.DB
{
    public class MEPSystemType : ElementType
    {
        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;

        public MEPSystemClassification SystemClassification { get; set; }
    }
}
