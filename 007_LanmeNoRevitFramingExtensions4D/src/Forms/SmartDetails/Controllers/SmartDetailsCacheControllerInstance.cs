/*
 * Builds and holds lookups of the Revit element types in one document for the smart-details
 * features. It collects family symbols in the supported detail categories, framing symbols,
 * element types in a fixed category list, and pipe, conduit, cable tray and duct types.
 * ConstructCache fills every list and a family-name to type-name dictionary in one pass. Each
 * public getter first calls ConstructCacheIfEmpty, which rebuilds only while that dictionary has
 * no keys. ClearCache empties everything so the next getter rebuilds, while AddToCache(Family)
 * merges one family's types into the dictionary alone.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Utilities.Comparers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace  LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsCacheControllerInstance
    {

        /// <summary>
        /// Every collector query in ConstructCache runs against this document.
        /// </summary>
        Document _doc;
        public SmartDetailsCacheControllerInstance(Document doc)
        {
            _doc = doc;
        }
        #region fileds for caching
        //cache
        //This dictionary is used  to cache the element types by family name and type name in  order to make the processing of  searching for the types faster.
        private Dictionary<String, Dictionary<String, Element>> _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();

       /// <summary>
       /// Framing symbols sorted by family name, then type name; the source of both line-based
       /// ElementAndIdAndName lists.
       /// </summary>
       private List<FamilySymbol> _nonFilteredElementsLineBased = new List<FamilySymbol>();
        /// <summary>
        /// Symbols passing SmartDetailSupportedCategories.IsSuppordedDetail, in the same order; the
        /// source of the all and point-based lists.
        /// </summary>
        private List<FamilySymbol> _nonFilteredElements = new List<FamilySymbol>();
        /// <summary>
        /// Element types in the CategorriesTypes categories; the source of
        /// _linetbasedtructuralTypes.
        /// </summary>
        private List<Element> _nonFilteredConnectionElements = new List<Element>();
        private List<ElementAndIdAndName> _allStructuralTypesLineBased = new List<ElementAndIdAndName>();
        private List<ElementAndIdAndName> _pointbasedtructuralTypesLineBased = new List<ElementAndIdAndName>();
        private List<ElementAndIdAndName> _allStructuralTypes = new List<ElementAndIdAndName>();
        /// <summary>
        /// Holds only the supported symbols whose family placement is not curve-based.
        /// </summary>
        private List<ElementAndIdAndName> _pointbasedtructuralTypes = new List<ElementAndIdAndName>();
        private List<ElementAndIdAndName> _linetbasedtructuralTypes = new List<ElementAndIdAndName>();
        #endregion

       /// <summary>
       /// Categories whose element types GetConnectionElements collects; since the list is public,
       /// edits take effect at the next ConstructCache.
       /// </summary>
       public List<BuiltInCategory> CategorriesTypes = new List<BuiltInCategory>()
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
           BuiltInCategory.OST_Parts,
       };


        public void ConstructCache()
        {
            // Any exception is swallowed, so a failed build keeps whatever fields were already
            // reassigned, possibly with an empty dictionary that makes the next getter try again.
            try
            {
                // The loops below append, so these collections are replaced first; without this a
                // rebuild would duplicate every entry.
                _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
                _allStructuralTypesLineBased = new List<ElementAndIdAndName>();
                _pointbasedtructuralTypesLineBased = new List<ElementAndIdAndName>();
                _allStructuralTypes = new List<ElementAndIdAndName>();
                _pointbasedtructuralTypes = new List<ElementAndIdAndName>();
                _linetbasedtructuralTypes = new List<ElementAndIdAndName>();
                // The helpers accept a list of documents, but only the constructor's document is
                // passed.
                var docsList = new List<Document>() { _doc };
                var symbols = this.GetSymbols(docsList);
                // Keeps symbols in the structural framing category, ordered by family name and
                // then type name using AlphanumComparatorFast.
                this._nonFilteredElementsLineBased = symbols.FindAll(x => CategoryUtils.IsElementOfCategory(x, BuiltInCategory.OST_StructuralFraming)).OrderBy(x => x.Family.Name, new AlphanumComparatorFast<string>()).ThenBy(x => x.Name, new AlphanumComparatorFast<string>()).ToList<FamilySymbol>();
                this._nonFilteredElements = symbols.FindAll(new Predicate<FamilySymbol>(SmartDetailSupportedCategories.IsSuppordedDetail)).OrderBy(x => x.Family.Name, new AlphanumComparatorFast<string>()).ThenBy(x => x.Name, new AlphanumComparatorFast<string>()).ToList<FamilySymbol>();
                this._nonFilteredConnectionElements = this.GetConnectionElements(docsList);

                this._nonFilteredElementsLineBased.ForEach(delegate (FamilySymbol x)
                {
                    this._allStructuralTypesLineBased.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName()));
                });

                // Built from the same framing symbols as the previous list with no placement
                // check, so both line-based lists end up with the same entries.
                this._nonFilteredElementsLineBased.ForEach(delegate (FamilySymbol x)
                {
                    this._pointbasedtructuralTypesLineBased.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName()));
                });

                this._nonFilteredElements.ForEach(delegate (FamilySymbol x)
                {
                    this._allStructuralTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName()));
                });

                this._nonFilteredElements.ForEach(delegate (FamilySymbol x)
                {
                    // Example: a work-plane-based or one-level-based family is added to the
                    // point-based list, while a curve-based, curve-based detail or curve-driven
                    // structural family is skipped.
                    var placement = x.Family.FamilyPlacementType;
                    if (placement != FamilyPlacementType.CurveBased && placement != FamilyPlacementType.CurveBasedDetail && placement != FamilyPlacementType.CurveDrivenStructural)
                    {
                        this._pointbasedtructuralTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName()));
                    }
                });

                this._nonFilteredConnectionElements.ForEach(delegate (Element x)
                {
                    this._linetbasedtructuralTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName(false)));
                });

                // Every collected symbol is indexed, not only the filtered ones, followed by the
                // MEP system types; when names collide, the first one added is kept.
                this.AddToCahcedDictionary<FamilySymbol>(symbols);
                this.AddToCahcedDictionary<PipeType>(CollectorUtils.GetElementsOfClass<PipeType>(docsList));
                this.AddToCahcedDictionary<ConduitType>(CollectorUtils.GetElementsOfClass<ConduitType>(docsList));
                this.AddToCahcedDictionary<CableTrayType>(CollectorUtils.GetElementsOfClass<CableTrayType>(docsList));
                this.AddToCahcedDictionary<DuctType>(CollectorUtils.GetElementsOfClass<DuctType>(docsList));
            }
            catch
            {

            }
        }
        private List<Element> GetConnectionElements(List<Document> docs)
        {
            var connectionElements = new List<Element>();
            foreach (var doc1 in docs)
            {
                var coll = new FilteredElementCollector(doc1);
                // Types are sorted by name within each document and appended document by document.
                connectionElements.AddRange(coll.WherePasses(new ElementMulticategoryFilter(CategorriesTypes)).WhereElementIsElementType().OrderBy(x => x.Name, new AlphanumComparatorFast<string>()).ThenBy(x => x.Name, new AlphanumComparatorFast<String>()).ToList());
            }
            return connectionElements;
        }

        private List<FamilySymbol> GetSymbols(List<Document> docs)
        {
            var symbols = new List<FamilySymbol>();
            foreach (var doc in docs)
            {
                var coll = new FilteredElementCollector(doc);
                // Restricts the result to FamilySymbol instances whose category is a key of
                // DetailCategoryToNameMap.
                symbols.AddRange(coll.OfClass(typeof(FamilySymbol)).WherePasses(new ElementMulticategoryFilter(SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.ToList())).Cast<FamilySymbol>().ToList());
            }

            return symbols;
        }

        /// <summary>
        /// clear the cache
        /// </summary>
        public void ClearCache()
        {
           
            // Emptying the dictionary is what makes the next getter call ConstructCache again.
            _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
            _nonFilteredElementsLineBased = new List<FamilySymbol>();
            _nonFilteredElements = new List<FamilySymbol>();
            _nonFilteredConnectionElements = new List<Element>();
            _allStructuralTypesLineBased = new List<ElementAndIdAndName>();
            _pointbasedtructuralTypesLineBased = new List<ElementAndIdAndName>();
            _allStructuralTypes = new List<ElementAndIdAndName>();
            _pointbasedtructuralTypes = new List<ElementAndIdAndName>();
            _linetbasedtructuralTypes = new List<ElementAndIdAndName>();
        }
        /// <summary>
        /// will add the provided list to the cache
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="symbols"></param>
        private void AddToCahcedDictionary<T>(List<T> symbols) where T : ElementType
        {
            foreach (var symbol1 in symbols)
            {
                var symbol = (ElementType)symbol1 ;
                if (!_familyNameToTypeName.ContainsKey(symbol.FamilyName))
                {
                    _familyNameToTypeName.Add(symbol.FamilyName, new Dictionary<string, Element>());
                }

                // Keys are FamilyName and then Name; if family F already holds type T, a later
                // type F/T is ignored, so the first occurrence wins.
                if (!_familyNameToTypeName[symbol.FamilyName].ContainsKey(symbol.Name))
                {
                    _familyNameToTypeName[symbol.FamilyName][symbol.Name] = symbol;
                }
            }
        }
        public List<ElementAndIdAndName> GetAllStructuralTypes(bool onlyLineBased)
        {
            this.ConstructCacheIfEmpty();
            // With onlyLineBased the cached list itself is returned, so caller edits change the
            // cache until the next rebuild; the other branch returns a copy.
            if (onlyLineBased == true) { return this._allStructuralTypesLineBased; }
            return this._allStructuralTypes.ToList();
        }
        public List<ElementAndIdAndName> GetPointBasedStructuralTypes(bool onlyLineBased)
        {
            this.ConstructCacheIfEmpty();
            // As in GetAllStructuralTypes, the line-based branch hands out the cached list and the
            // other branch hands out a copy.
            if (onlyLineBased == true) { return this._pointbasedtructuralTypesLineBased; }
            return this._pointbasedtructuralTypes.ToList();
        }
        public List<ElementAndIdAndName> GetLineBasedStructuralTypes()
        {
            this.ConstructCacheIfEmpty();
            return this._linetbasedtructuralTypes.ToList();
        }
        public List<FamilySymbol> GetNonFilteredElements(bool onlyLineBased, Document doc)
        {
            this.ConstructCacheIfEmpty();
            if (onlyLineBased == true) { return this._nonFilteredElementsLineBased.ToList(); }
            return this._nonFilteredElements.ToList();
        }
        public List<Element> GetNonFilteredConnectionElements(Document doc)
        {
            this.ConstructCacheIfEmpty();
            // Returns the cached list itself, not a copy.
            return this._nonFilteredConnectionElements;
        }
        private Element GetSymbolByFamilyAndTypeName(string familyName, string typeName)
        {
            // A null name makes the dictionary throw; the catch turns that into a null result, the
            // same as a missing family or type.
            try
            {
                if (this._familyNameToTypeName.ContainsKey(familyName) && this._familyNameToTypeName[familyName].ContainsKey(typeName))
                {
                    return this._familyNameToTypeName[familyName][typeName];
                }
            }
            catch
            {
            }
            return null;
        }
        public Element CheckElementInDocument(Document doc, string familySymbolUID, String familyName, String typeName)
        {
            // A null doc returns null without building the cache; otherwise the lookup reads the
            // cache built from the constructor's document.
            if (doc != null)
            {
                this.ConstructCacheIfEmpty();
                var element = this.GetSymbolByFamilyAndTypeName(familyName, typeName);
                if (element != null)
                {
                    return element;
                }
                // Retries with the names swapped: a type stored as family F, type T is also found
                // when called with familyName T and typeName F.
                element = this.GetSymbolByFamilyAndTypeName(typeName, familyName);
                if (element != null)
                {
                    return element;
                }
            }
            return null;
        }
        private void ConstructCacheIfEmpty()
        {
            // Only the dictionary is tested. A document with no matching types, or a build that
            // failed before indexing, leaves it empty, so every getter rebuilds.
            if (this._familyNameToTypeName.Keys.Count == 0)
            {
                this.ConstructCache();
            }
        }
        public void AddToCache(Family family)
        {
            if (family != null)
            {
                // Updates only the dictionary, not the lists, and drops symbol ids that do not
                // resolve to an ElementType. Called on an empty cache, it makes the dictionary
                // non-empty, so ConstructCacheIfEmpty then skips the full build until
                // ConstructCache is called.
                this.AddToCache<ElementType>(family.GetFamilySymbolIds()
                                           .Select(x => CollectorUtils.GetElement(family.Document, x) as ElementType)
                                           .Where(x => x != null)
                                           .ToList());
            }
        }
        private void AddToCache<T>(List<T> symbols) where T : ElementType
        {
            if (symbols != null)
            {
                this.AddToCahcedDictionary<T>(symbols);
            }
        }
    }
}
