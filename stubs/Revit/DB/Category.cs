// Stands in for Revit's Autodesk.Revit.DB.Category: one per built-in category (or sub-category) of a document.
// Its name is made from the built-in name: OST_StructuralFraming is "Structural Framing".
using System.Linq;
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public class Category
    {
        internal Category(Document document, BuiltInCategory builtInCategory)
            : this(document, new ElementId(builtInCategory), NameOf(builtInCategory), null)
        {
            BuiltInCategory = builtInCategory;
        }

        internal Category(Document document, ElementId id, string name, Category parent)
        {
            Document = document;
            Id = id;
            Name = name;
            Parent = parent;
            BuiltInCategory = BuiltInCategory.INVALID;
        }

        internal Document Document { get; }

        public ElementId Id { get; }

        public string Name { get; set; }

        public BuiltInCategory BuiltInCategory { get; }

        public Category Parent { get; }

        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();

        /// <summary>Model, unless set otherwise (the stand-in keeps no table of Revit's category kinds).</summary>
        public CategoryType CategoryType { get; set; } = CategoryType.Model;

        public bool AllowsBoundParameters { get; set; } = true;

        public bool CanAddSubcategory { get; set; } = true;

        public bool IsCuttable { get; set; }

        public bool IsVisibleInUI { get; set; } = true;

        public bool IsTagCategory => BuiltInCategory.ToString().EndsWith("Tags");

        public Material Material { get; set; }

        public bool IsValid => true;

        public static Category GetCategory(Document document, BuiltInCategory categoryId) =>
            categoryId == BuiltInCategory.INVALID ? null : document.Settings.Categories.get_Item(categoryId);

        public static Category GetCategory(Document document, ElementId categoryId) =>
            document.Settings.Categories.Cast<Category>().FirstOrDefault(c => c.Id == categoryId);


        private static string NameOf(BuiltInCategory builtInCategory) =>
            Regex.Replace(builtInCategory.ToString().Replace("OST_", string.Empty), "(?<=[a-z])(?=[A-Z])", " ");

        /// <summary>
        /// A null view gives true here, and set_Visible ignores it, where Revit throws an
        /// ArgumentNullException.
        /// </summary>
        public bool get_Visible(View view) => view == null || !view.GetCategoryHidden(Id);

        public void set_Visible(View view, bool visible) => view?.SetCategoryHidden(Id, !visible);
    }
}
