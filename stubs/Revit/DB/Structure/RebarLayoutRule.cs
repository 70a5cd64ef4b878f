// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarLayoutRule.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarLayoutRule { Single, FixedNumber, MaximumSpacing, NumberWithSpacing, MinimumClearSpacing }
}
