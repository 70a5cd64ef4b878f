using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>Small helpers the commands share.</summary>
    public static class Utilities
    {
        /// <summary>
        /// The name a built-in category shows in the document; Revit's label for it where the
        /// document has no such category.
        /// </summary>
        public static string GetLabelFor(Document document, BuiltInCategory category)
        {
            Category cat = null;
            try
            {
                cat = document == null ? null : Category.GetCategory(document, category);
            }
            catch
            {
            }
            return cat != null ? cat.Name : LabelUtils.GetLabelFor(category);
        }
    }
}
