// Stands in for Revit's Autodesk.Revit.DB.Fabrication.FabricationPartJustification (no caller names a member).
namespace Autodesk.Revit.DB.Fabrication
{
    public enum FabricationPartJustification { }
}
