// Stands in for Revit's Autodesk.Revit.DB.Opening: a cut in a host.
namespace Autodesk.Revit.DB
{
    public class Opening : Element
    {
        public Element Host { get; set; }
    }
}
