// Stands in for Revit's Autodesk.Revit.DB.ModelPath: where a model is kept.
namespace Autodesk.Revit.DB
{
    public class ModelPath
    {
        public ModelPath(string path) { Path = path; }

        internal string Path { get; }

        public bool Empty => string.IsNullOrEmpty(Path);
    }
}
