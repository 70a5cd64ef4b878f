/*
 * The text types a drawn table uses: one for the header row, one for the data rows and one for the
 * totals row at the foot.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public class TableTextTypes
    {
        public TextNoteType headerType;
        public TextNoteType textType;
        public TextNoteType footerType;

        public TableTextTypes(TextNoteType headerType, TextNoteType textType, TextNoteType footerType)
        {
            this.headerType = headerType;
            this.textType = textType;
            this.footerType = footerType;
        }
    }
}
