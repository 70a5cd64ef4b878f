/*
 * Strategy for placing a text note at a dimension: for a simplified PositionType side, it gives
 * the note's origin, underline start point, text alignment and line direction.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.TextNote.TextNotePossition
{
    public interface ITextNotePossitionStrategy
    {
        XYZ GetTextNotePositionOrigin(Dimension dimension, PositionType simplifiedPosition);
        XYZ TextNodeUnderlineStartPossition(Dimension dimension, PositionType simplifiedPosition);
        TextAlignFlags GetTextNoteTextAlignment(PositionType simplifiedPosition);
       XYZ GetTextNoteLineDirection(PositionType simplifiedPosition);
    }
}
