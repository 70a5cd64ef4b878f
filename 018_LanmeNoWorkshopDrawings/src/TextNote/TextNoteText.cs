/*
 * The text a text note beside a dimension shows; the dimensioning code only carries it from its
 * settings to the measurements.
 */
namespace LanmeNo.WorkshopDrawings.TextNote
{
    public partial class TextNoteText
    {
    }
}
