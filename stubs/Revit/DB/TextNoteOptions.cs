// Stands in for Revit's Autodesk.Revit.DB.TextNoteOptions.
namespace Autodesk.Revit.DB
{
    public class TextNoteOptions
    {
        public TextNoteOptions() { }

        public TextNoteOptions(ElementId typeId) { TypeId = typeId; }

        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public HorizontalTextAlignment HorizontalAlignment { get; set; } = HorizontalTextAlignment.Left;

        public double Rotation { get; set; }
    }
}
