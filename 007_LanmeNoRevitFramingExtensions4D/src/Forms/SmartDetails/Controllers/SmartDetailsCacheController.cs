/*
 * Builds and serves a static, process-wide cache of element types gathered from a Revit document
 * and every document returned by GetAllDocuments. ConstructCache fills four shared structures in
 * order: a name-sorted list of supported detail symbols, a per-category index that also holds
 * fabrication hanger types, a deduplicated list of connection types, and a family-name to
 * type-name dictionary. That dictionary is filled last, and when it is empty the next public call
 * rebuilds the cache from the static DetailSettings.doc. Lookups by unique id search the document
 * (optionally its links), then the name dictionary in both name orders, then the template project,
 * which can load the family. AddToCache extends the same structures after a family is loaded, and
 * ClearCache resets them all.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Utilities.Comparers;
using LanmeNo.Utilities.Extensions;
using Ac.Mui;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public static class SmartDetailsCacheController
    {
        /// <summary>
        /// Two-level map: family name, then type name, to the element type; holds every collected
        /// symbol and MEP type, not only supported details.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Element>> _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
        /// <summary>
        /// Supported detail symbols from all documents, kept sorted by name with the alphanumeric
        /// comparer.
        /// </summary>
        private static List<ElementAndIdAndName> _allSymbols = new List<ElementAndIdAndName>();
        /// <summary>
        /// Same entries as _allSymbols grouped by category id as a long; the key -2008203 is filled
        /// separately with fabrication hanger types.
        /// </summary>
        private static Dictionary<long, List<ElementAndIdAndName>> _symbolsByCategory = new Dictionary<long, List<ElementAndIdAndName>>();
        /// <summary>
        /// Choices for connection searching, including a localized "none" entry with
        /// InvalidElementId; it is sorted by name like the others.
        /// </summary>
        private static List<ElementAndIdAndName> _connectionSearchingTypes = new List<ElementAndIdAndName>();

        private static TemplateProjectInstance _templateProject = null;

        /// <summary>
        /// Categories always merged into the connection categories by GetConnetionCategories,
        /// whatever the settings return.
        /// </summary>
        private static List<BuiltInCategory> CategorriesTypes = new List<BuiltInCategory>()
        {
            BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Parts
        };

        public static void ConstructCache(Document doc)
        {
            // With no document nothing is built, so the name dictionary stays empty and the next
            // lazy call tries again.
            if (doc == null) return;
            try
            {
                // A new template project instance is made on every build and later serves as the
                // fallback source for missing families.
                _templateProject = new TemplateProjectInstance();

                _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
                _allSymbols = new List<ElementAndIdAndName>();
                _symbolsByCategory = new Dictionary<long, List<ElementAndIdAndName>>();

                var allDocuments = doc.GetAllDocuments();

                var allFamilies = GetSymbols(allDocuments);

                // Only supported details go into the listing structures, while every collected
                // symbol still reaches the name dictionary at the end.
                var onlyFamilies = allFamilies.Where(SmartDetailSupportedCategories.IsSuppordedDetail);

                foreach (var famSymbol in onlyFamilies)
                {
                    _allSymbols.Add(new ElementAndIdAndName(famSymbol, famSymbol.Id, famSymbol.GetFamilyAndTypeName()));
                }

                _allSymbols = _allSymbols.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();

                // Runs after the sort, so the hanger list under key -2008203 is ordered and
                // deduplicated on its own rules.
                FillFabricationHangers(allDocuments);
                
                // Groups the sorted list by category; each category list therefore keeps the
                // alphabetical order of _allSymbols.
                foreach (var s in _allSymbols)
                {
                    if (!_symbolsByCategory.ContainsKey(s.Elem.Category.Id.IntOrLong()))
                    {
                        _symbolsByCategory.Add(s.Elem.Category.Id.IntOrLong(), new List<ElementAndIdAndName>());
                    }
                    _symbolsByCategory[s.Elem.Category.Id.IntOrLong()].Add(s);
                }
                _connectionSearchingTypes = new List<ElementAndIdAndName>()
                {
                    new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("cNone"))
                };
                GetConnectionElements(allDocuments).ForEach(x => _connectionSearchingTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName(false))));
                // When the setting allows it, detail symbols of the additional point-based
                // categories also become connection choices.
                if (SmartDetailsGlobalSettings.FindConnectionsAllowPointBasedStrConnections()) 
                {
                    _connectionSearchingTypes.AddRange(_allSymbols.FindAll(x => x.Elem.IsElementOfCategory(SmartDetailsGlobalSettings.AdditionalPointBasedConnetionCategories))); 
                }
                // Entries that appear both as connection elements and as point-based symbols share
                // an ElementID, so deduplicating by it keeps one of each before the name sort.
                _connectionSearchingTypes = _connectionSearchingTypes.DistinctByExt(x => x.Id).OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList(); 

                // Filled last on purpose: ConstructCacheIfEmpty treats this dictionary as the
                // "cache built" marker.
                AddToCahcedDictionary(allFamilies);
                AddToCahcedDictionary(allDocuments.GetElementsOfClass<PipeType>());
                AddToCahcedDictionary(allDocuments.GetElementsOfClass<ConduitType>());
                AddToCahcedDictionary(allDocuments.GetElementsOfClass<CableTrayType>());
                AddToCahcedDictionary(allDocuments.GetElementsOfClass<DuctType>());
            }
            catch
            {

            }
        }

        private static void FillFabricationHangers(List<Document> docs) 
        {
            var fabricationHangerTypes = TestFabrication.GetFabricationHangerTypes(docs);
            // The hanger list is created under the fixed key -2008203 before the by-category
            // grouping, so ConstructCache adds no other entries to it.
            _symbolsByCategory.Add(-2008203, new List<ElementAndIdAndName> ());
            var fabricationHangerConnectionCat = _symbolsByCategory[-2008203];
            foreach (var fabricationHanger in fabricationHangerTypes)
            {
                // A hanger is kept only when its type yields a 128 by 128 preview image; types
                // without one are left out of the list.
                using (var previewImage = fabricationHanger.GetElementType().GetPreviewImage(new System.Drawing.Size(128, 128)))
                {
                    if (previewImage != null) fabricationHangerConnectionCat.Add(new ElementAndIdAndName(fabricationHanger, fabricationHanger.Id, fabricationHanger.GetFamilyAndTypeNameFromParameter()));
                }
            }
            fabricationHangerConnectionCat = fabricationHangerConnectionCat.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
            // Deduplication runs by display name after sorting, so hangers that share a name
            // appear once.
            fabricationHangerConnectionCat = fabricationHangerConnectionCat.DistinctByExt(x => x.Name).ToList();
            _symbolsByCategory[-2008203] = fabricationHangerConnectionCat;
        }

        private static List<Element> GetConnectionElements(List<Document> docs)
        {
            var connectionElements = new List<Element>();
            foreach (var doc in docs) 
            {
                var collector = new FilteredElementCollector(doc);
                // Only element types of the connection categories are taken, per document, and the
                // lists of all documents are concatenated.
                var elements = collector.WherePasses(new ElementMulticategoryFilter(GetConnetionCategories())).WhereElementIsElementType().OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ThenBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
                connectionElements.AddRange(elements);
            }
            return connectionElements;
        }
        private static List<BuiltInCategory> GetConnetionCategories() 
        {
            List<BuiltInCategory> connectionCategories = SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories();
            // Appends only the fixed categories not already present, so each category appears once
            // in the filter.
            connectionCategories.AddRange(CategorriesTypes.FindAll(x => !connectionCategories.Any(y => y == x)));
            return connectionCategories;
        }

        private static List<FamilySymbol> GetSymbols(List<Document> docs)
        {
            var allFamilies = new List<FamilySymbol>();
            foreach (var doc in docs)
            {
                var collector = new FilteredElementCollector(doc);

                // Supported detail categories plus the configured connection categories, without
                // duplicates, form the FamilySymbol filter.
                var categories = SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.Concat(SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories()).Distinct().ToList();
                allFamilies.AddRange(collector.OfClass(typeof(FamilySymbol)).WherePasses(new ElementMulticategoryFilter(categories)).Cast<FamilySymbol>());
            }
            return allFamilies;
        }
        /// <summary>
        /// Очистить весь кэш
        /// </summary>
        public static void ClearCache()
        {
            // After this the name dictionary is empty, so the next getter or lookup triggers a
            // full rebuild through ConstructCacheIfEmpty.
            _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();

            _allSymbols = new List<ElementAndIdAndName>();
            _symbolsByCategory = new Dictionary<long, List<ElementAndIdAndName>>();
            _connectionSearchingTypes = new List<ElementAndIdAndName>();

            _templateProject = null;
        }

        private static void AddToCahcedDictionary<T>(List<T> symbols) where T : ElementType
        {
            foreach (var el in symbols)
            {
                // The first type stored for a family and type name pair keeps its slot; later
                // documents or later calls with the same pair do not replace it.
                var symbol = (ElementType)el;
                if (!_familyNameToTypeName.ContainsKey(symbol.FamilyName))
                {
                    _familyNameToTypeName.Add(symbol.FamilyName, new Dictionary<string, Element>());
                }
                if (!_familyNameToTypeName[symbol.FamilyName].ContainsKey(symbol.Name))
                {
                    _familyNameToTypeName[symbol.FamilyName][symbol.Name] = symbol;
                }
            }
        }

        public static List<ElementAndIdAndName> GetLineBasedStructuralTypesFina()
        {
            // Builds the cache on first use if it has not been built.
            ConstructCacheIfEmpty();

            // Returns a new list, so callers can add or remove items without changing the cached
            // one; the entries themselves are shared.
            return _connectionSearchingTypes.ToList();
        }

        public static List<ElementAndIdAndName> GetNonFilteredElementsByCategory(Document doc, List<BuiltInCategory> bics, bool onlyFromCurrentDocument)
        {
            ConstructCacheIfEmpty();
            var result = new List<ElementAndIdAndName>();
            foreach (var category in bics)
            {
                List<ElementAndIdAndName> symbols = new List<ElementAndIdAndName>();
                // TryGetValue sets symbols to null when the category has no entry, which is why
                // the null check follows.
                _symbolsByCategory.TryGetValue((int)category, out symbols);
                if (symbols != null)
                {
                    if (onlyFromCurrentDocument)
                    {
                        // Keeps only entries whose element belongs to the given document as judged
                        // by DocumentUtils.IsDocumentsEqual; null elements are compared by a null
                        // document.
                        result.AddRange(symbols.Where(s => DocumentUtils.IsDocumentsEqual(s?.Elem?.Document, doc)));
                    }
                    else
                    {
                        result.AddRange(symbols);
                    }
                }
            }
            // A single category list is already sorted in the cache, so only merged results from
            // several categories are re-sorted.
            if (bics.Count == 1) return result;
            else return result.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
        }

        private static Element GetSymbolByFamilyAndTypeName(string familyName, string typeName)
        {
            try
            {
                // A null family or type name makes the dictionary throw, and the catch turns that
                // into a null result.
                if (_familyNameToTypeName.ContainsKey(familyName) && _familyNameToTypeName[familyName].ContainsKey(typeName))
                {
                    return _familyNameToTypeName[familyName][typeName];
                }
            }
            catch
            {

            }
            return null;
        }

        public static Element CheckElementInDocument(DetailSettings detailSettings)
        {
            Element element;

            // Details are matched by unique id in the current document only, unlike connection
            // types, which also search linked documents.
            element = CheckElementInDocument(DetailSettings.doc, detailSettings.FamilySymboUID, detailSettings.FamilyName, detailSettings.FamilyTypeName, detailSettings.SelectCategory.ToBuiltinCategories(), true);
            //Если элемент не найден то попробуем подгрузить с шаблона ЭД
            if (element == null)
            {
                // Falls back to the template project, which may load the family into
                // DetailSettings.doc and return its type.
                ConstructCacheIfEmpty();
                element = _templateProject?.FindElementInTemplateDocumentAndLoadFamily(DetailSettings.doc, detailSettings.FamilySymboUID, detailSettings.FamilyName, detailSettings.FamilyTypeName, detailSettings.SelectCategory.ToBuiltinCategories());
            }

            return element;
        }

        public static Element CheckElementInDocument(ConnTypeSettings connTypeSettings)
        {
            Element element;

            // Connection types allow the unique id to resolve in linked documents as well.
            element = CheckElementInDocument(DetailSettings.doc, connTypeSettings.FamilySymboUID, connTypeSettings.FamilyName, connTypeSettings.FamilyTypeName, connTypeSettings.Categories, false);
            //Если элемент не найден то попробуем подгрузить с шаблона ЭД
            if (element == null)
            {
                ConstructCacheIfEmpty();
                element = _templateProject?.FindElementInTemplateDocumentAndLoadFamily(DetailSettings.doc, connTypeSettings.FamilySymboUID, connTypeSettings.FamilyName, connTypeSettings.FamilyTypeName, connTypeSettings.Categories);
            }

            return element;
        }

        #region Checks

        /// <summary>
        /// Проверка элемента на принадлежность документу по Uid и его имени
        /// </summary>
        /// <param name="doc">Документ</param>
        /// <param name="uid">Уникальный идентификатор</param>
        /// <param name="familyName">Имя фамилии</param>
        /// <param name="typeName">Имя типа</param>
        /// <returns>Элемент формата Element|FamilySymbol|FamilyInstance</returns>
        public static Element CheckElementInDocument(Document doc, string uid, string familyName, string typeName, IEnumerable<BuiltInCategory> validCategories, bool checkInCurrentDocumentOnly = false)
        {
            // With no document the method always returns null.
            if (doc != null)
            {
                Element element;
                if (checkInCurrentDocumentOnly)
                {
                    element = CollectorUtils.GetElement(doc, uid);
                }
                else
                {
                    element = doc.GetElementFromDocumentOrLinkedDocuments(uid);
                }
                if (element != null)
                {
                    // A symbol is accepted when either name matches or either supplied name is
                    // empty; instances and other element types must match the family name only.
                    if (element is FamilySymbol)
                    {
                        var familySymbol = element as FamilySymbol;
                        if (familySymbol.Family.Name == familyName || familySymbol.Name == typeName || familyName == "" || typeName == "") return ValidateCategory(element, validCategories);
                        else return null;
                    }
                    else if (element is FamilyInstance)
                    {
                        if ((element as FamilyInstance).Symbol.Family.Name == familyName) return ValidateCategory(element, validCategories);
                        else return null;
                    }
                    else if (element is ElementType && (element as ElementType).FamilyName == familyName)
                    {
                        return ValidateCategory(element, validCategories);
                    }
                    // An element found by id that fails the name match yields null without trying
                    // the name dictionary.
                    return null;
                }
                //Возможно фамилия лежит в линкованом файле или файле с шаблоном
                ConstructCacheIfEmpty();
                ElementType symbol = (ElementType)GetSymbolByFamilyAndTypeName(familyName, typeName);
                if (symbol != null)
                {
                    return ValidateCategory(symbol, validCategories);
                }
                //Возможно неверно указали имя фамилии и типа поменяем их местами
                symbol = (ElementType)GetSymbolByFamilyAndTypeName(typeName, familyName);
                if (symbol != null)
                {
                    return ValidateCategory(symbol, validCategories);
                }
            }
            return null;
        }

        private static Element ValidateCategory(Element element, IEnumerable<BuiltInCategory> validCategories)
        {
            // A null element passes through as null; a found element outside the allowed
            // categories also becomes null.
            if (element != null && element.IsElementOfCategory(validCategories) == false) return null;
            return element;
        }

        #endregion

        private static void ConstructCacheIfEmpty()
        {
            // Emptiness is judged by the name dictionary alone, the structure ConstructCache fills
            // last.
            if (_familyNameToTypeName.Keys.Count == 0)
            {
                ConstructCache(DetailSettings.doc);
            }
        }

        public static void AddToCache(Autodesk.Revit.DB.Family family)
        {
            if (family != null)
            {
                // Resolves each symbol id in the family's own document and drops ids that do not
                // resolve to an element type.
                AddToCache(family.GetFamilySymbolIds().Select(x => CollectorUtils.GetElement(family.Document, x) as ElementType).Where(x => x != null).ToList());
            }
        }

        private static void AddToCache<T>(List<T> symbols) where T : ElementType
        {
            if (symbols != null)
            {
                // The name dictionary is updated outside the try, so it keeps the new types even
                // if the listing update fails.
                AddToCahcedDictionary(symbols);

                try
                {
                    var newSymbols = new List<ElementAndIdAndName>();

                    foreach (var s in symbols.Where(SmartDetailSupportedCategories.IsSuppordedDetail))
                    {
                        // Skips a symbol whose id is already in this batch; the check does not
                        // look at _allSymbols.
                        if (!newSymbols.All(x => x.Id != s.Id)) continue;
                        newSymbols.Add(new ElementAndIdAndName(s, s.Id, s.GetFamilyAndTypeName()));
                    }

                    if (newSymbols.Any())
                    {
                        _allSymbols.AddRange(newSymbols);

                        // The whole list is re-sorted so new entries take their alphabetical
                        // place.
                        _allSymbols = _allSymbols.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
                    }

                    // New entries are appended to the end of their category lists, which are
                    // then re-sorted.
                    foreach (var s in newSymbols)
                    {
                        if (!_symbolsByCategory.ContainsKey(s.Elem.Category.Id.IntOrLong()))
                        {
                            _symbolsByCategory.Add(s.Elem.Category.Id.IntOrLong(), new List<ElementAndIdAndName>());
                        }
                        _symbolsByCategory[s.Elem.Category.Id.IntOrLong()].Add(s);
                    }
                    foreach (var key in newSymbols.Select(x => x.Elem.Category.Id.IntOrLong()).Distinct().ToList())
                    {
                        _symbolsByCategory[key] = _symbolsByCategory[key].OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
                    }
                }
                catch
                {

                }
            }
        }
    }
}
