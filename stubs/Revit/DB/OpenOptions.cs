// Stands in for Revit's Autodesk.Revit.DB.OpenOptions: how a model is opened (the stand-in opens every model the same way).
namespace Autodesk.Revit.DB
{
    public class OpenOptions
    {
        public bool Audit { get; set; }

        public bool AllowOpeningLocalByWrongUser { get; set; }
    }
}
