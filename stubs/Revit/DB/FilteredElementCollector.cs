// Stands in for Revit's Autodesk.Revit.DB.FilteredElementCollector: filters the document's elements.
// Each call narrows the same collector and returns it. A view-scoped collector takes every element
// not owned by another view (the stand-in does not work out visibility).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _tests = new List<Func<Element, bool>>();
        private HashSet<ElementId> _only;

        public FilteredElementCollector(Document document) { _document = document; }

        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            _tests.Add(e => e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == viewId);
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
        {
            if (elementIds == null || elementIds.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The id collection is empty.");
            _only = new HashSet<ElementId>(elementIds);
        }

        /// <summary>
        /// Accepts any type, unlike Revit, which throws for some element classes it cannot filter
        /// by class, such as Room.
        /// </summary>
        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => WherePasses(new ElementCategoryFilter(categoryId));

        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);

        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        public FilteredElementCollector WhereElementIsViewIndependent() => Where(e => e.OwnerViewId == ElementId.InvalidElementId);

        public FilteredElementCollector OwnedByView(ElementId viewId) => Where(e => e.OwnerViewId == viewId);

        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);

        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude)
        {
            HashSet<ElementId> ids = new HashSet<ElementId>(idsToExclude);
            return Where(e => !ids.Contains(e.Id));
        }

        public FilteredElementCollector UnionWith(FilteredElementCollector other)
        {
            HashSet<ElementId> ids = new HashSet<ElementId>(this.Concat(other).Select(e => e.Id));
            _tests.Clear();
            _only = ids;
            return this;
        }

        public FilteredElementCollector IntersectWith(FilteredElementCollector other)
        {
            HashSet<ElementId> ids = new HashSet<ElementId>(other.Select(e => e.Id));
            return Where(e => ids.Contains(e.Id));
        }

        public IList<Element> ToElements() => this.ToList();

        public ICollection<ElementId> ToElementIds() => this.Select(e => e.Id).ToList();

        public Element FirstElement() => this.FirstOrDefault();

        public ElementId FirstElementId() => FirstElement()?.Id ?? ElementId.InvalidElementId;

        public int GetElementCount() => this.Count();

        /// <summary>
        /// Yields every element when no filter was added, unlike Revit, which throws on extraction
        /// or iteration until a filter is applied.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() =>
            (_document?.Elements ?? Enumerable.Empty<Element>())
                .Where(e => (_only == null || _only.Contains(e.Id)) && _tests.All(t => t(e)))
                .ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Frees nothing here, while Revit's collector releases its native object.
        /// </summary>
        public void Dispose() { }

        private FilteredElementCollector Where(Func<Element, bool> test)
        {
            _tests.Add(test);
            return this;
        }

        public FilteredElementCollector WhereElementIsCurveDriven() => Where(e => e.Location is LocationCurve);
    }
}
