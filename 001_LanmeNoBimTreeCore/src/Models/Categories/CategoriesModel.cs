using System.Collections.Generic;

namespace LanmeNo.BimTreeCore.Models.Categories
{
    /// <summary>The categories offered for selection, in the order they were added.</summary>
    public class CategoriesModel
    {
        public List<CategoryModel> Categories { get; } = new List<CategoryModel>();
    }
}
