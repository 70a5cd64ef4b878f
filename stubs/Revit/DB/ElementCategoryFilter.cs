// Stands in for Revit's Autodesk.Revit.DB.ElementCategoryFilter: passes elements of the given category.
namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementQuickFilter
    {
        private readonly ElementId _categoryId;

        public ElementCategoryFilter(BuiltInCategory category) : this(new ElementId(category), false) { }

        public ElementCategoryFilter(BuiltInCategory category, bool inverted) : this(new ElementId(category), inverted) { }

        public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }

        public ElementCategoryFilter(ElementId categoryId, bool inverted) : base(inverted) { _categoryId = categoryId; }

        protected override bool Passes(Element element) => element.Category != null && element.Category.Id == _categoryId;
    }
}
