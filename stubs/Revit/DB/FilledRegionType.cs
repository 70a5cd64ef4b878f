// Stands in for Revit's Autodesk.Revit.DB.FilledRegionType.
namespace Autodesk.Revit.DB
{
    public class FilledRegionType : ElementType
    {
        public ElementId ForegroundPatternId { get; set; } = ElementId.InvalidElementId;

        public Color ForegroundPatternColor { get; set; }

        public ElementId BackgroundPatternId { get; set; } = ElementId.InvalidElementId;

        public Color BackgroundPatternColor { get; set; }
    }
}
