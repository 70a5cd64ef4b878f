// Stands in for Revit's Autodesk.Revit.DB.ScheduleFieldType.
namespace Autodesk.Revit.DB
{
    public enum ScheduleFieldType { Instance, ElementType, Count, ViewBased, Room, FromRoom, ToRoom, ProjectInfo, Material, MaterialQuantity, RevitLinkInstance, RevitLinkType, StructuralMaterial, Space, Analytical, Formula, Percentage }
}
