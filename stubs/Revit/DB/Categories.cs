// Stands in for Revit's Autodesk.Revit.DB.Categories: the categories of a document, made on first use,
// one for each built-in category; sub-categories are added with NewSubcategory.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Categories : IEnumerable
    {
        private readonly Document _document;
        private readonly Dictionary<BuiltInCategory, Category> _builtIn = new Dictionary<BuiltInCategory, Category>();
        private long _nextSubcategoryId = 900000;

        internal Categories(Document document) { _document = document; }

        private IEnumerable<Category> All =>
            System.Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>()
                .Where(b => b != BuiltInCategory.INVALID).Select(get_Item);

        public int Size => All.Count();

        public bool IsEmpty => false;

        public Category get_Item(BuiltInCategory categoryId)
        {
            if (categoryId == BuiltInCategory.INVALID) return null;
            if (!_builtIn.TryGetValue(categoryId, out Category category))
                _builtIn[categoryId] = category = new Category(_document, categoryId);
            return category;
        }

        public Category get_Item(string name) => All.FirstOrDefault(c => c.Name == name);

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Category this[BuiltInCategory categoryId] => get_Item(categoryId);

        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Category this[string name] => get_Item(name);

        public bool Contains(string name) => get_Item(name) != null;

        /// <summary>
        /// Here a name already in use under the parent replaces the old sub-category, and
        /// CanAddSubcategory is not checked. Revit throws an ArgumentException in both cases.
        /// </summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            Category sub = new Category(_document, new ElementId(_nextSubcategoryId++), name, parentCategory);
            parentCategory.SubCategories.Insert(name, sub);
            return sub;
        }

        public IEnumerator GetEnumerator() => All.GetEnumerator();

        // A Revit API object releases its native handle here; the stand-in holds none.
        public void Dispose() { }
    }
}
