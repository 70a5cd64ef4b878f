/*
 * Finds elements of a document: by id or unique id (also across linked documents), the type of an
 * element, the elements or element types of a class or category, title block symbols, view family
 * types, and the rooms and spaces at a point. Every lookup answers null (or an empty list) where
 * nothing is found.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

namespace LanmeNo.ElementUtils
{
    public static partial class CollectorUtils
    {
        public static Element GetElement(Document document, ElementId id)
        {
            if (document == null || id == null || id == ElementId.InvalidElementId)
                return null;
            return document.GetElement(id);
        }

        /// <summary>The document's categories by name, in name order.</summary>
        public static SortedDictionary<string, Category> GetAllCategories(Document document)
        {
            var categories = new SortedDictionary<string, Category>();
            if (document == null)
                return categories;
            foreach (Category category in document.Settings.Categories)
                if (!string.IsNullOrEmpty(category?.Name) && !categories.ContainsKey(category.Name))
                    categories.Add(category.Name, category);
            return categories;
        }

        public static Element GetElement(Document document, long id) => GetElement(document, new ElementId(id));

        /// <summary>Drops the elements that were deleted from their document (and null entries) from the list.</summary>
        public static void CheckElementListForDestroyesElements(ref List<Element> elements)
        {
            elements?.RemoveAll(e => e == null || !e.IsValidObject);
        }

        /// <summary>The names of the materials with these ids, in the ids' order; an id that names no material is left out.</summary>
        public static IList<string> GetMaterialNames(IList<ElementId> materialIds, Document document) =>
            materialIds?.Select(id => GetElement(document, id) as Material).Where(m => m != null).Select(m => m.Name).ToList() ?? new List<string>();

        public static Element GetElement(Document document, string uniqueId)
        {
            if (document == null || string.IsNullOrEmpty(uniqueId))
                return null;
            return document.GetElement(uniqueId);
        }

        /// <summary>The elements with these unique ids, in the ids' order; an id that names no element is left out.</summary>
        public static List<Element> GetElements(Document document, IEnumerable<string> uniqueIds) =>
            uniqueIds?.Select(id => GetElement(document, id)).Where(e => e != null).ToList() ?? new List<Element>();

        /// <summary>The element with this unique id in the document, else in the first of its linked documents that holds one; null when none does.</summary>
        public static Element GetElementFromDocumentOrLinkedDocuments(this Document document, string uniqueId) =>
            GetElement(document, uniqueId)
            ?? document?.GetLinkedDocuments()?.Select(d => GetElement(d, uniqueId)).FirstOrDefault(e => e != null);

        /// <summary>The element with this id in the document, else in the first of its linked documents that holds one; null when none does.</summary>
        public static Element GetElementFromDocumentOrLinkedDocuments(this Document document, ElementId id) =>
            GetElement(document, id)
            ?? document?.GetLinkedDocuments()?.Select(d => GetElement(d, id)).FirstOrDefault(e => e != null);

        /// <summary>The model element an energy-analysis opening was made from; null when the document has none such.</summary>
        public static Element GetOriginatingElement(Document document, EnergyAnalysisOpening opening) =>
            opening == null ? null : GetElement(document, opening.CADObjectUniqueId);

        public static Element GetElement(this UIDocument uiDocument, ElementId id) => GetElement(uiDocument?.Document, id);

        /// <summary>The first of the documents that holds an element with this id.</summary>
        public static Element GetElement(List<Document> documents, ElementId id) =>
            documents?.Select(d => GetElement(d, id)).FirstOrDefault(e => e != null);

        public static Element GetElement(this List<Document> documents, long id) => GetElement(documents, new ElementId(id));

        /// <summary>The referenced element, looked for in each of the documents in turn.</summary>
        public static Element GetElement(List<Document> documents, Reference reference) =>
            reference == null ? null : GetElement(documents, reference.ElementId);

        /// <summary>The element's type, or null when it has none.</summary>
        public static ElementType GetObjectType(this Element element) =>
            element == null ? null : GetElement(element.Document, element.GetTypeId()) as ElementType;

        public static Category GetCategory(Document document, long categoryId) =>
            document == null ? null : Category.GetCategory(document, new ElementId(categoryId));

        public static List<Element> GetElementsOfClass(this Document document, Type type) =>
            new FilteredElementCollector(document).OfClass(type).WhereElementIsNotElementType().ToList();

        /// <summary>The elements of the class T (element types included) in each of the documents.</summary>
        public static List<T> GetElementsOfClass<T>(this List<Document> documents) where T : Element =>
            documents.SelectMany(d => new FilteredElementCollector(d).OfClass(typeof(T)).OfType<T>()).ToList();

        /// <summary>Every element of the class, element types included.</summary>
        public static List<Element> GetElementsOfCategoryClass(Document document, Type type) =>
            new FilteredElementCollector(document).OfClass(type).ToList();

        /// <summary>Every element of the class in the active document, element types included.</summary>
        public static List<Element> GetElementsByType(UIApplication uiApp, Type type) =>
            GetElementsOfCategoryClass(uiApp.ActiveUIDocument.Document, type);

        /// <summary>The families of the document whose name starts with nameStart.</summary>
        public static List<Family> GetFamiliesByNameStart(Document document, string nameStart) =>
            new FilteredElementCollector(document).OfClass(typeof(Family)).Cast<Family>().Where(f => f.Name != null && f.Name.StartsWith(nameStart, StringComparison.Ordinal)).ToList();

        public static List<T> GetElementTypesOfClass<T>(Document document) where T : Element =>
            GetElementTypesOfClass(document, typeof(T)).OfType<T>().ToList();

        public static List<Element> GetElementTypesOfClass(Document document, Type type) =>
            new FilteredElementCollector(document).OfClass(type).WhereElementIsElementType().ToList();

        public static List<T> GetElements<T>(this Document document) where T : Element =>
            new FilteredElementCollector(document).OfClass(typeof(T)).WhereElementIsNotElementType().Cast<T>().ToList();

        /// <summary>The first reference plane of the document with that name, or null.</summary>
        public static ReferencePlane GetRefPlaneByName(string name, Document document) =>
            GetElements<ReferencePlane>(document).FirstOrDefault(p => p.Name == name);

        public static List<T> GetElementTypes<T>(Document document) where T : ElementType =>
            new FilteredElementCollector(document).OfClass(typeof(T)).WhereElementIsElementType().Cast<T>().ToList();

        /// <summary>The text note types of the document.</summary>
        public static List<TextNoteType> CollectAllTextNoteTypes(Document document) => GetElementTypes<TextNoteType>(document);

        public static List<Element> GetElementTypesOfCategory(Document document, BuiltInCategory category) =>
            new FilteredElementCollector(document).OfCategory(category).WhereElementIsElementType().ToList();

        public static List<Element> GetElementTypes(Document document, ElementFilter filter) =>
            new FilteredElementCollector(document).WherePasses(filter).WhereElementIsElementType().ToList();

        /// <summary>The elements, types among them, of the class and the category.</summary>
        public static HashSet<Element> GetElementsByTypeAndCategory(Document document, Type type, BuiltInCategory category) =>
            new HashSet<Element>(new FilteredElementCollector(document).OfClass(type).OfCategory(category));

        /// <summary>An element (not a type) of the category, or null where the document holds none.</summary>
        public static Element GetElementSingleOfCategory(Document document, Category category) =>
            category == null ? null : new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType().FirstElement();

        /// <summary>
        /// The elements whose bounding box meets the element's own and that pass the filter (any when
        /// null): without the element itself when excludeItself, without element types unless includeElementTypes.
        /// </summary>
        public static List<Element> GetByBoundingBoxXYZ(this Element element, bool excludeItself, ElementFilter filter, bool includeElementTypes)
        {
            var collector = element?.GetFilteredElementCollectorByBoundingBoxXYZ(!includeElementTypes);
            if (collector == null)
                return new List<Element>();
            if (filter != null)
                collector = collector.WherePasses(filter);
            return collector.ToElements().Where(x => !excludeItself || x.Id != element.Id).ToList();
        }

        /// <summary>The elements (not element types) whose bounding box meets the box.</summary>
        public static List<Element> GetElementsByBoundingBoxXYZ(Document document, BoundingBoxXYZ box)
        {
            if (document == null || box == null)
                return new List<Element>();
            return FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(document, box.Min, box.Max, true)?.ToElements().ToList() ?? new List<Element>();
        }

        public static List<Element> GetElementsOfCategory(Document document, BuiltInCategory category) =>
            new FilteredElementCollector(document).OfCategory(category).WhereElementIsNotElementType().ToList();

        public static List<Element> GetElementsOfCategory(Document document, Category category) =>
            category == null ? new List<Element>() : new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType().ToList();

        /// <summary>The category's elements, less those excluded.</summary>
        public static List<Element> GetElementsOfCategory(Document document, Category category, ICollection<ElementId> excludedIds) =>
            category == null ? new List<Element>() : new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType().Excluding(excludedIds).ToList();

        /// <summary>The views made for the assembly (see AssemblyUtils.GetAllAssemblyViews).</summary>
        public static List<View> GetAllAssemblyViews(AssemblyInstance assembly) => AssemblyUtils.GetAllAssemblyViews(assembly);

        /// <summary>The element types of the categories, each once.</summary>
        public static List<Element> GetElementsOfCategoriesWhereIsElementType(Document document, IEnumerable<Category> categories) =>
            (categories ?? Enumerable.Empty<Category>()).Where(c => c != null)
                .SelectMany(c => new FilteredElementCollector(document).OfCategoryId(c.Id).WhereElementIsElementType().ToList())
                .GroupBy(e => e.Id.Value).Select(g => g.First()).ToList();

        public static List<Element> GetElementsOfCategoriesWhereIsElementType(Document document, BuiltInCategory category) =>
            new FilteredElementCollector(document).OfCategory(category).WhereElementIsElementType().ToList();

        /// <summary>The view-specific elements the view owns (annotations, detail items and the like).</summary>
        public static List<Element> GetElementsOfViewViewSpecific(View view) =>
            view == null ? new List<Element>() : new FilteredElementCollector(view.Document, view.Id).ToList().Where(e => e.OwnerViewId == view.Id).ToList();

        public static List<FamilySymbol> GetTitleBlocksFamilySymbols(Document document) =>
            new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_TitleBlocks).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();

        /// <summary>The document's truss types.</summary>
        public static List<Autodesk.Revit.DB.Structure.TrussType> GetTrussTypes(this Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(Autodesk.Revit.DB.Structure.TrussType)).Cast<Autodesk.Revit.DB.Structure.TrussType>().ToList();

        /// <summary>The family symbol of that type name and family name in the category; null when there is none.</summary>
        public static FamilySymbol GetFamilySymbolBySymbolNameFamilyNameAndCategory(this Document document, string symbolName, string familyName, Category category) =>
            new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Name == symbolName && s.Family?.Name == familyName && (category == null || s.Category?.Id == category.Id));

        /// <summary>The family types (symbols) of the category.</summary>
        public static List<Element> GetFamilySymbolsOfCategory(this Document document, BuiltInCategory category) =>
            new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).OfCategory(category).ToElements().ToList();

        public static ViewFamilyType GetViewFamilyType(Document document, ViewFamily viewFamily) =>
            new FilteredElementCollector(document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(x => x.ViewFamily == viewFamily);

        /// <summary>The elements (not types) whose bounding box holds the point.</summary>
        public static List<Element> GetElementsByPointContains(Document document, XYZ point) =>
            new FilteredElementCollector(document).WhereElementIsNotElementType().WherePasses(new BoundingBoxContainsPointFilter(point)).ToList();

        /// <summary>The room at the point, or else the space there.</summary>
        public static SpatialElement GetSpatialElementAtPoint(Document document, XYZ point) =>
            (SpatialElement)document.GetRoomAtPoint(point) ?? document.GetSpaceAtPoint(point);

        /// <summary>The distinct rooms and spaces at the point and at the point raised by distanceUp.</summary>
        public static List<SpatialElement> GetSpatialElementsAtPoint(Document document, XYZ point, double distanceUp)
        {
            List<SpatialElement> result = new List<SpatialElement>();
            foreach (XYZ p in new[] { point, point + XYZ.BasisZ * distanceUp })
            {
                Room room = document.GetRoomAtPoint(p);
                Space space = document.GetSpaceAtPoint(p);
                if (room != null && result.All(x => x.Id != room.Id))
                    result.Add(room);
                if (space != null && result.All(x => x.Id != space.Id))
                    result.Add(space);
            }
            return result;
        }
    }
}
