// Stands in for Revit's Autodesk.Revit.DB.ElementTypeGroup.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Holds only some of Revit's ElementTypeGroup members.
    /// </summary>
    public enum ElementTypeGroup { WallType, FloorType, RoofType, CeilingType, TextNoteType, LinearDimensionType, AngularDimensionType, RadialDimensionType, SpotElevationType, ViewTypeSheet, TitleBlock }
}
