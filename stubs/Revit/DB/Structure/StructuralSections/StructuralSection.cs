// Stands in for Revit's Autodesk.Revit.DB.Structure.StructuralSections.StructuralSection: the cross-section of a framing type.
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    public class StructuralSection
    {
    }
}
