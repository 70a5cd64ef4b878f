// Stands in for Revit's Autodesk.Revit.DB.ScheduleSheetInstance: a schedule placed on a sheet (its owner view).
namespace Autodesk.Revit.DB
{
    public class ScheduleSheetInstance : Element
    {
        public ElementId ScheduleId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Where the schedule's top left corner sits on the sheet.</summary>
        public XYZ Point { get; set; } = XYZ.Zero;

        /// <summary>Places the schedule on the sheet with its top left corner at the origin.</summary>
        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin) =>
            document.AddElement(new ScheduleSheetInstance { OwnerViewId = viewSheetId, ScheduleId = scheduleId, Point = origin });
    }
}
