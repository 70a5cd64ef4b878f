// Stands in for Revit's Autodesk.Revit.DB.ModelPathUtils.
namespace Autodesk.Revit.DB
{
    public static class ModelPathUtils
    {
        /// <summary>
        /// A null path gives empty text here, whereas Revit throws.
        /// </summary>
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) => path?.Path ?? string.Empty;

        public static ModelPath ConvertUserVisiblePathToModelPath(string path) => new ModelPath(path);
    }
}
