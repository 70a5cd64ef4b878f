using Autodesk.Revit.DB;

namespace LanmeNo.BimTreeCore.Models.Categories
{
    /// <summary>A Revit category offered for selection.</summary>
    public class CategoryModel
    {
        public Category Category { get; set; }
    }
}
