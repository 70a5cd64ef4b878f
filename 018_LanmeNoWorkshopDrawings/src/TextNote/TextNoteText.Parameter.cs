using LanmeNo.Common.Model;

namespace LanmeNo.WorkshopDrawings.TextNote
{
    public partial class TextNoteText
    {
        /// <summary>The parameter whose value the text note shows, as chosen in a measurement tab.</summary>
        public DisplayModel Parameter { get; set; }
    }
}
