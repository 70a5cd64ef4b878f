// Stands in for Revit's Autodesk.Revit.DB.Options: how geometry is asked for. The stand-in returns the same geometry whatever is asked.
namespace Autodesk.Revit.DB
{
    public class Options
    {
        public bool ComputeReferences { get; set; }

        public bool IncludeNonVisibleObjects { get; set; }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        public View View { get; set; }
    }
}
