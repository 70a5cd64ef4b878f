// Stands in for Revit's Autodesk.Revit.DB.RevitLinkInstance: a placed link to another document.
namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Instance
    {
        /// <summary>Stand-in only: the linked document returned by GetLinkDocument.</summary>
        public Document LinkDocument { get; set; }

        public Document GetLinkDocument() => LinkDocument;
    }
}
