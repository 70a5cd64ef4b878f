/*
 * Holds the stamp saved on a copied element: the UniqueIds of the sheet and element it came from,
 * set through the constructor or the properties.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    public class CopiedElementFromViewToViewInfo
    {
        public CopiedElementFromViewToViewInfo()
        {
        }

        public CopiedElementFromViewToViewInfo(string sourceViewUid, string sourceElementUid)
        {
            SourceViewUid = sourceViewUid;
            SourceElementUid = sourceElementUid;
        }

        public string SourceViewUid { get; set; }
        public string SourceElementUid { get; set; }
    }
}
