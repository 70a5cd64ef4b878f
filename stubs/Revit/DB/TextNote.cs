// Stands in for Revit's Autodesk.Revit.DB.TextNote.
namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        public string Text { get; set; } = string.Empty;

        public XYZ Coord { get; set; }

        /// <summary>Stand-in only: the text's box as set (nothing is laid out).</summary>
        public double Width { get; set; }

        public double Height { get; set; }

        public HorizontalTextAlignment HorizontalAlignment { get; set; } = HorizontalTextAlignment.Left;

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            TextNote note = new TextNote { Text = text, Coord = position, OwnerViewId = viewId, Category = Category.GetCategory(document, BuiltInCategory.OST_TextNotes) };
            note.ChangeTypeId(typeId);
            return document.AddElement(note);
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            TextNote note = Create(document, viewId, position, text, options.TypeId);
            // Only the type and horizontal alignment come from the options; Revit also applies the
            // options' rotation, which this stub ignores.
            note.HorizontalAlignment = options.HorizontalAlignment;
            return note;
        }
    }
}
