/*
 * Finds, groups and filters Revit categories for a document and for every document that
 * DocumentUtils.GetAllDocuments returns for it, keying categories by numeric id (read through
 * IntOrLong) or by display name. GetGroupedAvailableCategories gathers candidates with
 * GetCategoriesFromDocuments and sorts them into analytical, model and annotation dictionaries.
 * The ChooseCategory overloads scan elements with FilteredElementCollector and keep a category
 * only once an element passes IsElementOfModelCategory. IsElementOfModelCategory relies on
 * GetModelCategories, which fills the static _modelCategoryIds cache on its first call, so
 * whichever Categories is passed first decides the model set for every later caller. The remaining
 * helpers turn ids into BuiltInCategory values and test membership.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CollectionExtensions;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils.ExtensionMethods;

#endregion

// ReSharper disable once CheckNamespace
namespace LanmeNo.ElementUtils;

public static class CategoryUtils
{
    /// <summary>
    /// Static cache of model category id to name, shared by all documents for the lifetime of the
    /// process; it stays null until GetModelCategories first runs and is never rebuilt afterwards.
    /// </summary>
    private static Dictionary<long, string> _modelCategoryIds = null;

    /// <summary>
    ///     Category ids which are treated as model categories in addition to the
    ///     categories allowing bound parameters and subcategories.
    /// </summary>
    public static readonly long[] additionalCategoryIds = new long[]
    {
        -2003200L, -2005301L, -2000340L, -2001370L, -2000051L, -2000560L, -2000160L, -2003600L,
        -2005204L, -2005210L, -2005200L, -2003100L, -2000267L, -2008043L, -2000220L
    };

    /// <summary>
    /// Checked before AllowsBoundParameters in GetGroupedAvailableCategories, so an id in this
    /// array always lands in the analytical dictionary, even when it also appears in
    /// additionalCategoryIds (for example -2005301).
    /// </summary>
    public static readonly long[] analyticalCategoryIds = new long[]
    {
        -2009630L, -2009632L, -2009644L, -2009631L, -2009633L, -2009635L, -2009634L, -2009636L,
        -2009637L, -2009635L, -2009639L, -2009643L, -2009641L, -2009642L, -2009640L,
        -2005301L, -2005204L, -2005207L, -2005206L, -2005205L, -2005210L, -2005216L, -2005211L,
        -2005212L, -2005215L, -2005218L, -2005214L, -2005217L, -2005213L, -2005200L, -2005203L,
        -2005202L, -2005201L, -2009645L, -2009648L
    };

    /// <summary>
    /// Builds an id-keyed lookup from a category list, skipping null entries and categories with
    /// the invalid id; a null or empty list yields an empty dictionary rather than null.
    /// </summary>
    public static Dictionary<long, Category> FormCategoryDic(List<Category> categories)
    {
        Dictionary<long, Category> ret = new Dictionary<long, Category>();
        if (categories != null && categories.Count > 0)
        {
            foreach (Category cat in categories)
            {
                // On a duplicate id the first category in list order is kept. For example,
                // categories [A(id 5), B(id 5), C(id 7)] produce {5: A, 7: C}.
                if (cat != null && cat.Id != ElementId.InvalidElementId
                    && !ret.ContainsKey(cat.Id.IntOrLong()))
                {
                    ret.Add(cat.Id.IntOrLong(), cat);
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Casts the category's id straight to BuiltInCategory without checking that the enum defines
    /// that value, so a user-defined category gives an undefined enum value rather than INVALID;
    /// only a null category gives INVALID.
    /// </summary>
    public static BuiltInCategory GetBuiltInCategory(Category category)
    {
        BuiltInCategory builtInCategory = BuiltInCategory.INVALID;
        try
        {
            if (category != null)
            {
                builtInCategory = (BuiltInCategory)category.Id.IntOrLong();
            }
        }
        catch
        {
        }


        return builtInCategory;
    }

    /// <summary>
    /// Same cast as the Category overload, applied to a raw ElementId; a null id returns INVALID.
    /// </summary>
    public static BuiltInCategory GetBuiltInCategory(this ElementId categoryId)
    {
        BuiltInCategory builtInCategory = BuiltInCategory.INVALID;
        try
        {
            if (categoryId != null)
            {
                builtInCategory = (BuiltInCategory)categoryId.IntOrLong();
            }
        }
        catch
        {
        }


        return builtInCategory;
    }

    /// <summary>
    /// Any long is cast without checking whether BuiltInCategory defines it, so callers needing a
    /// real member must test with Enum.IsDefined.
    /// </summary>
    public static BuiltInCategory GetBuiltInCategory(this long categoryId)
    {
        BuiltInCategory builtInCategory = BuiltInCategory.INVALID;
        try
        {
            builtInCategory = (BuiltInCategory)categoryId;
        }
        catch
        {
        }


        return builtInCategory;
    }

    /// <summary>
    /// Returns the distinct categories of the elements in first-seen order, using a set of ids so
    /// that each category appears once. A null list throws inside the try and produces an empty
    /// list.
    /// </summary>
    public static List<Category> ExtractAvailableCategoriesFromElements(
        List<Element> elements)
    {
        List<Category> availableCats = new List<Category>();
        try
        {
            HashSet<long> catIdsAlreadyAdded = new HashSet<long>();
            foreach (Element e in elements)
            {
                if (e != null && e.Category != null && e.Category.Id != ElementId.InvalidElementId
                    && !catIdsAlreadyAdded.Contains(e.Category.Id.IntOrLong()))
                {
                    availableCats.Add(e.Category);
                    catIdsAlreadyAdded.Add(e.Category.Id.IntOrLong());
                }
            }
        }
        catch
        {
        }


        return availableCats;
    }

    public static Category GetCategory(Document document, BuiltInCategory category)
    {
        try
        {
            // A null document or null settings give null through the conditional access; an
            // exception from the category indexer is swallowed, so callers only ever see a
            // Category or null.
            return document?.Settings?.Categories?[category]; 
        }
        catch (Exception)
        {
        }


        return null;
    }

    /// <summary>
    /// doc must not be null, because its Application creates the set. Built-in categories that the
    /// document cannot resolve are silently left out, so the set may hold fewer entries than were
    /// passed.
    /// </summary>
    public static CategorySet CombineCategorySet(Document doc, params BuiltInCategory[] biCategories)
    {
        CategorySet set = doc.Application.Create.NewCategorySet();
        foreach (BuiltInCategory bic in biCategories)
        {
            Category cat = GetCategory(doc, bic);
            if (cat != null)
            {
                set.Insert(cat);
            }
        }


        return set;
    }

    /// <summary>
    /// Joins the display names of the resolvable ids with ", ", skipping ids that yield no
    /// category. For example, if the ids resolve to Walls, nothing, and Doors, the result is
    /// "Walls, Doors"; no match at all gives an empty string.
    /// </summary>
    public static string GetStringCategories(UIApplication uiApp, List<long> categoryIdFilter)
    {
        string catsFormatted = string.Empty;
        Document doc = uiApp.ActiveUIDocument.Document;
        Category cat = null;
        bool first = true;
        foreach (long catId in categoryIdFilter)
        {
            // Each long id is cast to BuiltInCategory, so only ids of built-in categories can
            // resolve through GetCategory here.
            cat = GetCategory(doc, (BuiltInCategory)catId);

            if (cat == null)
            {
                continue;
            }
            if (first)
            {
                catsFormatted += cat.Name;
                first = false;
            }
            else
            {
                catsFormatted = catsFormatted + ", " + cat.Name;
            }
        }

        return catsFormatted;
    }

    public static Dictionary<string, Category> ChooseCategory(UIApplication uiApp, HashSet<long>
        predefinedCategoriesIds
        = null)
    {
        // Forwards the predefined ids as the categoryIds filter of the Document overload; null
        // means every category of the documents is considered.
        return ChooseCategory(uiApp.ActiveUIDocument.Document, categoryIds: predefinedCategoriesIds);
    }

    /// <summary>
    /// Runs the unfiltered element-based ChooseCategory on the active document and returns only the
    /// ids of the categories it accepted.
    /// </summary>
    public static HashSet<long> ChooseCategoryIds(UIApplication uiApp)
    {
        Dictionary<string, Category> availableCategories = ChooseCategory(uiApp.ActiveUIDocument.Document);
        HashSet<long> categoryIds = new HashSet<long>();
        foreach (KeyValuePair<string, Category> kvp in availableCategories)
        {
            // A failure while reading one id only drops that id; the remaining ids are still
            // collected.
            try
            {
                categoryIds.Add(kvp.Value.Id.IntOrLong());
            }
            catch
            {
            }
        }


        return categoryIds;
    }

    /// <summary>
    ///     Checks if the element's category is in modelCategories, annotationCategories or analyticalCategories.
    /// </summary>
    /// <param name="document">
    ///     document may be project document (but it  may have linked documents), or may be the family
    ///     document. We would like to have all avaiable categories
    /// </param>
    /// <param name="excludedCategoryIds"></param>
    /// <param name="modelCategories"></param>
    /// <param name="annotationCategories"></param>
    /// <param name="analyticalCategories"></param>
    /// <param name="retrieveCategoriesWichOnlyAllowParameterBinding">
    /// </param>
    /// <param name="DoNotCheckForElementsInModel"></param>
    public static void GetGroupedAvailableCategories(
        Document document, List<long> excludedCategoryIds, ref
            Dictionary<string, Category> modelCategories, ref Dictionary<string, Category>
            annotationCategories,
        ref Dictionary<string, Category> analyticalCategories, bool retrieveCategoriesWichOnlyAllowParameterBinding,
        bool DoNotCheckForElementsInModel)
    {
        // The ref arguments are always replaced with fresh dictionaries, so anything the caller
        // passed in is discarded, and all three come back non-null even when nothing is found.
        modelCategories = new Dictionary<string, Category>();
        annotationCategories = new Dictionary<string, Category>();
        analyticalCategories = new Dictionary<string, Category>();
        List<Document> docs = DocumentUtils.GetAllDocuments(document);

        // Candidates are merged by id across all documents, with exclusions and the optional
        // binding filter already applied, and include subcategories of the parents that pass.
        Dictionary<long, Category> availableCategories = GetCategoriesFromDocuments(docs,
            retrieveCategoriesWichOnlyAllowParameterBinding, excludedCategoryIds);

        if (availableCategories != null && availableCategories.Count > 0)
        {
            foreach (Category cat in availableCategories.Values)
            {
                // When element checking is on, a category is classified only if some document
                // holds a non-type element of it; the loop then skips the unconditional
                // classification below through the continue.
                if (!DoNotCheckForElementsInModel)
                {
                    foreach (Document doc in docs)
                    {
                        if (doc != null)
                        {
                            // The collector is disposed only after ToList has copied the elements,
                            // since the list no longer depends on it.
                            FilteredElementCollector collector = new FilteredElementCollector(doc);
                            //Get elements of category "cat"
                            List<Element> elements =
                                collector.WherePasses(new ElementCategoryFilter(cat.Id)).ToList();
                            if (elements != null)
                            {
                                collector.Dispose();
                                bool setAsInvalid = false;
                                foreach (Element element in elements)
                                {
                                    // Type elements and elements whose category id is not a
                                    // defined BuiltInCategory do not count as evidence for the
                                    // category.
                                    if (element != null && (element is ElementType) == false
                                                        && element.Category != null
                                                        && Enum.IsDefined(typeof(BuiltInCategory),
                                                            (BuiltInCategory)element.Category.Id
                                                                .IntOrLong()))
                                    {
                                        //check if the category have been already retrieved
                                        if (modelCategories.ContainsKey(cat.Name) == false
                                            && annotationCategories.ContainsKey(cat.Name) == false
                                            && analyticalCategories.ContainsKey(cat.Name) == false)
                                        {
                                            // The first qualifying element classifies the whole
                                            // category. The next qualifying element then finds the
                                            // name present and breaks, so at most one
                                            // classification happens per category.
                                            if (analyticalCategoryIds.Contains(cat.Id.IntOrLong()))
                                            {
                                                analyticalCategories.Add(cat.Name, cat);
                                                setAsInvalid = true;
                                            }
                                            else if (cat.AllowsBoundParameters)
                                            {
                                                //The category allows parameter binding (e.g. Walls,Doors)
                                                modelCategories.Add(cat.Name, cat);
                                                setAsInvalid = true;
                                            }
                                            else if (!cat.AllowsBoundParameters)
                                            {
                                                //The category does not allow parameter binding (e.g. Wall Tags, Door
                                                //Tags)
                                                annotationCategories.Add(cat.Name, cat);
                                                setAsInvalid = true;
                                            }
                                        }
                                        else
                                        {
                                            setAsInvalid = true;
                                            break;
                                        }
                                    }
                                }

                                elements = null;
                                // Once the category is classified or found present in one
                                // document, the remaining documents are not searched for it.
                                if (setAsInvalid) break;
                            }
                        }
                    }

                    continue;
                }


                try
                {
                    // Without element checking, the category needs only a defined BuiltInCategory
                    // id and a name not yet used; the extra exclusion test repeats the one done in
                    // GetCategoriesFromDocuments.
                    if (cat != null
                        && Enum.IsDefined(typeof(BuiltInCategory),
                            (BuiltInCategory)cat.Id.IntOrLong())
                        && modelCategories.ContainsKey(cat.Name) == false
                        && annotationCategories.ContainsKey(cat.Name) == false
                        && analyticalCategories.ContainsKey(cat.Name) == false)
                    {
                        // With no exclusion list, every category passes this test.
                        if (excludedCategoryIds == null || (excludedCategoryIds != null
                                                            && excludedCategoryIds.Contains(
                                                                cat.Id.IntOrLong()) == false))
                        {
                            if (analyticalCategoryIds.Contains(cat.Id.IntOrLong()))
                            {
                                analyticalCategories.Add(cat.Name, cat);
                            }
                            else if (cat.AllowsBoundParameters)
                            {
                                //The category allows parameter binding (e.g. Walls,Doors)
                                modelCategories.Add(cat.Name, cat);
                            }
                            else if (cat.AllowsBoundParameters == false)
                            {
                                //The category does not allow parameter binding (e.g. Wall Tags, Door
                                //Tags)
                                annotationCategories.Add(cat.Name, cat);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Deleted or otherwise invalid elements and elements without a category return false. The long
    /// category id is compared with the enum's int value, so any id that fits an int compares
    /// exactly.
    /// </summary>
    public static bool IsElementOfCategory(this Element element, BuiltInCategory bic)
    {
        if (element?.IsValidObject == true)
        {
            if (element?.Category != null)
            {
                return element.Category.Id.IntOrLong() == (int)bic;
            }
        }


        return false;
    }

    /// <summary>
    /// Returns true on the first matching category and stops; an empty sequence gives false.
    /// </summary>
    public static bool IsElementOfCategory(this Element element, IEnumerable<BuiltInCategory> bics)
    {
        foreach (BuiltInCategory bic in bics)
        {
            if (IsElementOfCategory(element, bic))
            {
                return true;
            }
        }


        return false;
    }

    /// <summary>
    /// Params form of the sequence overload, with the same first-match behaviour; calling it with
    /// no arguments gives false.
    /// </summary>
    public static bool IsElementOfCategory(this Element element, params BuiltInCategory[] bics)
    {
        foreach (BuiltInCategory bic in bics)
        {
            if (IsElementOfCategory(element, bic))
            {
                return true;
            }
        }


        return false;
    }

    public static BuiltInCategory GetBuiltinCategoryOfElement(this Element element)
    {
        if (element?.IsValidObject == true && element.Category != null)
        {
            // Enum.TryParse accepts any numeric string that fits the enum's underlying type, so
            // this returns the cast id even when BuiltInCategory has no member for it. INVALID
            // comes back only for invalid elements, missing categories or ids that cannot be
            // parsed.
            if (Enum.TryParse(element.Category.Id.IntOrLong().ToString(), out BuiltInCategory bic))
            {
                return bic;
            }
        }


        return BuiltInCategory.INVALID;
    }

    /// <summary>
    /// Parses the id as a BuiltInCategory and then checks list membership; an id that does not
    /// parse, or an empty list, gives false.
    /// </summary>
    public static bool IsCategoryOneOf(this long categoryId, params BuiltInCategory[] categories)
    {
        try
        {
            if (Enum.TryParse(categoryId.ToString(), out BuiltInCategory bic))
            {
                return categories.Contains(bic);
            }
        }
        catch
        {
        }


        return false;
    }

    /// <summary>
    /// Sequence form of the params overload, with the same parse-then-contains logic; a null
    /// sequence throws inside the try and gives false.
    /// </summary>
    public static bool IsCategoryOneOf(this long categoryId, IEnumerable<BuiltInCategory> categories)
    {
        try
        {
            if (Enum.TryParse(categoryId.ToString(), out BuiltInCategory bic))
            {
                return categories.Contains(bic);
            }
        }
        catch
        {
        }


        return false;
    }

    /// <summary>
    /// Returns string.Empty only for a null document; when the document is present but the lookup
    /// yields no category, the result is null.
    /// </summary>
    public static string GetLabelForBuiltinCategory(this Document doc, BuiltInCategory bic)
    {
        if (doc != null)
        {
            return Category.GetCategory(doc, bic)?.Name;
        }


        return string.Empty;
    }

    /// <summary>
    ///     Collects the categories and their subcategories of the given documents.
    /// </summary>
    /// <param name="docs">
    /// </param>
    /// <returns>
    /// </returns>
    private static Dictionary<long, Category> GetCategoriesFromDocuments(List<Document> docs,
        bool retrieveCategoriesWichOnlyAllowParameterBinding, List<long> excludedCategoryIds = null)
    {
        Dictionary<long, Category> availableCategories = new Dictionary<long, Category>();
        if (docs != null && docs.Count > 0)
        {
            foreach (Document doc in docs)
            {
                if (doc != null)
                {
                    foreach (Category cat in doc.Settings.Categories)
                    {
                        try
                        {
                            if (cat != null && cat.Id != ElementId.InvalidElementId
                                            && availableCategories.ContainsKey(cat.Id.IntOrLong()) == false
                            )
                            {
                                if (excludedCategoryIds != null && excludedCategoryIds.Count > 0)
                                {
                                    if (excludedCategoryIds.Contains(cat.Id.IntOrLong()))
                                    {
                                        // The continue leaves out the parent together with all its
                                        // subcategories.
                                        continue;
                                    }
                                }

                                // With the binding filter on, a parent without bound-parameter
                                // support is skipped together with its subcategories, even if one
                                // of them would allow binding.
                                if (retrieveCategoriesWichOnlyAllowParameterBinding == true
                                    && cat.AllowsBoundParameters == false) continue;
                                availableCategories.Add(cat.Id.IntOrLong(), cat);

                                //   reading subcategories
                                if (cat.SubCategories != null && cat.SubCategories.Size > 0)
                                {
                                    try
                                    {
                                        foreach (Category subCat in cat.SubCategories)
                                        {
                                            if (subCat != null && subCat.Id != ElementId.InvalidElementId &&
                                                availableCategories.ContainsKey(subCat.Id.IntOrLong()) == false)
                                            {
                                                // The same binding filter is applied to each
                                                // subcategory; an exception while enumerating
                                                // subcategories keeps the ones already added and
                                                // keeps the parent.
                                                if (retrieveCategoriesWichOnlyAllowParameterBinding == false ||
                                                    subCat.AllowsBoundParameters)
                                                    availableCategories.Add(subCat.Id.IntOrLong(), subCat);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }


        return availableCategories;
    }

    /// <summary>
    /// Works in three stages. It resolves the requested ids to categories, or falls back to every
    /// category of every document. Then, for each candidate, it scans its elements and accepts the
    /// category at the first element that passes IsElementOfModelCategory, the exclusion list and
    /// the optional predicate. Results are keyed by category name.
    /// </summary>
    public static Dictionary<string, Category> ChooseCategory(
        Document document,
        List<long> excludedCategoryIds = null,
        HashSet<long> categoryIds = null,
        Func<Element, bool> CheckIfElementIsValidForCategory = null)
    {
        List<Document> docs = DocumentUtils.GetAllDocuments(document);

        Dictionary<string, Category> availableCategories = new Dictionary<string, Category>();
        Dictionary<long, object> availableCategoryElements = new Dictionary<long, object>();

        Dictionary<string, Category> availableCategoriesByCatIds = new Dictionary<string, Category>();

        if (categoryIds != null &&
            categoryIds.Count > 0)
        {
            try
            {
                // Ids equal to -1 are dropped from the count used to decide when every requested
                // category has been found.
                List<long> categoryIdsTmp = categoryIds.ToList();
                categoryIdsTmp.RemoveAll(x => x == -1);

                if (categoryIdsTmp != null &&
                    categoryIdsTmp.Count > 0)
                {
                    foreach (Document doc in docs)
                    {
                        if (doc != null)
                        {
                            foreach (long catId in categoryIds)
                            {
                                if (catId != -1)
                                {
                                    Category category = CollectorUtils.GetCategory(doc, catId);
                                    if (category != null &&
                                        availableCategoriesByCatIds.ContainsKey(category.Name) == false)
                                    {
                                        availableCategoriesByCatIds.Add(
                                            category.Name, category);
                                    }
                                }
                            }

                            // Document scanning stops as soon as every requested id has resolved.
                            // For example, with ids {a, b, -1}, two resolved names end the loop
                            // after the current document, even if further documents remain.
                            if (availableCategoriesByCatIds.Count == categoryIdsTmp.Count)
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        // The fallback also runs when ids were given but none resolved, so a list of unknown ids
        // behaves like no filter at all.
        if (availableCategoriesByCatIds == null ||
            (availableCategoriesByCatIds != null && availableCategoriesByCatIds.Count == 0))
        {
            if (availableCategoriesByCatIds == null)
            {
                availableCategoriesByCatIds = new Dictionary<string, Category>();
            }

            foreach (Document doc in docs)
            {
                if (doc != null)
                {
                    foreach (Category cat in doc.Settings.Categories)
                    {
                        try
                        {
                            if (cat != null && cat.Id != ElementId.InvalidElementId)
                            {
                                if (excludedCategoryIds != null && excludedCategoryIds.Contains(cat.Id.IntOrLong()))
                                {
                                    continue;
                                }

                                // When several categories share a name, the first one seen across
                                // the documents is kept.
                                if (availableCategoriesByCatIds.ContainsKey(cat.Name) == false)
                                {
                                    availableCategoriesByCatIds.Add(cat.Name, cat);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }


        if (availableCategoriesByCatIds != null && availableCategoriesByCatIds.Count > 0)
        {
            foreach (Document doc in docs)
            {
                if (doc != null)
                {
                    // Each candidate category is searched in every document until some document's
                    // element gets it accepted by name.
                    foreach (Category cat in availableCategoriesByCatIds.Values)
                    {
                        if (cat != null && availableCategories.ContainsKey(cat.Name) == false)
                        {
                            List<Element> elements =
                                new FilteredElementCollector(doc).WherePasses(new ElementCategoryFilter(cat.Id))
                                    .ToList();
                            if (elements != null)
                            {
                                foreach (Element element in elements)
                                {
                                    bool setAsInvalid = false;
                                    // The element must pass IsElementOfModelCategory, which reads
                                    // the static model-category cache; once the cache exists, the
                                    // Categories argument from this element's document has no
                                    // effect.
                                    if (element != null && element.Category != null &&
                                        CategoryUtils.IsElementOfModelCategory(element,
                                            element.Document.Settings.Categories))
                                    {
                                        if (availableCategories.ContainsKey(
                                                element.Category.Name) ==
                                            false
                                           )
                                        {
                                            if (excludedCategoryIds == null ||
                                                !excludedCategoryIds.Contains(element.Category.Id
                                                    .IntOrLong()))
                                            {
                                                if (CheckIfElementIsValidForCategory != null)
                                                {
                                                    // A rejected element does not end the scan, because
                                                    // the continue skips setting setAsInvalid, so a
                                                    // later element of the same category can still get
                                                    // it accepted.
                                                    if (!CheckIfElementIsValidForCategory(element))
                                                        continue;
                                                }

                                                availableCategories.Add(element.Category.Name,
                                                    element.Category);
                                                availableCategoryElements.Add(element.Category.Id.IntOrLong(), element);
                                            }
                                        }

                                        // Any element that passes the model check ends the scan
                                        // for this category, whether it was newly added, already
                                        // present, or excluded.
                                        setAsInvalid = true;
                                    }

                                    if (setAsInvalid) break;
                                }
                            }
                        }
                    }
                }
            }
        }

        return availableCategories;
    }

    public static Dictionary<string, Category> ChooseCategory(UIApplication uiApp, ref List<Element> allElements)
    {
        return ChooseCategory(uiApp.ActiveUIDocument.Document, ref allElements);
    }

    /// <summary>
    /// Scans every category of every document and accepts a category by name at its first element
    /// that passes the model-category check, appending that one element per newly accepted category
    /// to allElements. allElements must be non-null. Categories whose elements all fail the check
    /// have all of their elements enumerated.
    /// </summary>
    public static Dictionary<string, Category> ChooseCategory(Document document, ref List<Element> allElements)
    {
        List<Document> docs = DocumentUtils.GetAllDocuments(document);

        Dictionary<string, Category> availableCategories = new Dictionary<string, Category>();
        Dictionary<long, object> availableCategoryElements = new Dictionary<long, object>();
        foreach (Document doc in docs)
        {
            if (doc == null)
            {
                continue;
            }

            Categories cats = doc.Settings.Categories;
            if (cats != null)
            {
                foreach (Category cat in cats)
                {
                    if (cat != null)
                    {
                        List<Element> elements =
                            new FilteredElementCollector(doc).WherePasses(new ElementCategoryFilter(cat.Id)).ToList();
                        if (elements != null)
                        {
                            foreach (Element element in elements)
                            {
                                bool setAsInvalid = false;
                                if (element != null)
                                {
                                    if (element.Category != null &&
                                        IsElementOfModelCategory(element, element.Document.Settings.Categories))
                                    {
                                        if (availableCategories.ContainsKey(
                                                element.Category.Name) ==
                                            false)
                                        {
                                            availableCategories.Add(element.Category.Name,
                                                element.Category);
                                            availableCategoryElements.Add(element.Category.Id.IntOrLong(), element);

                                            allElements.Add(element);
                                        }

                                        // Once a passing element is found, the scan of this
                                        // category stops even if its name was already accepted
                                        // from an earlier document, so no element is appended a
                                        // second time.
                                        setAsInvalid = true;
                                    }
                                }

                                if (setAsInvalid)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }


        return availableCategories;
    }

    /// <summary>
    /// element must not be null, because its Category is read directly. Type elements are never
    /// treated as model elements, whatever their category.
    /// </summary>
    public static bool IsElementOfModelCategory(this Element element, Categories categories)
    {
        if (element.Category != null)
        {
            if (element is ElementType)
            {
                return false;
            }

            return GetModelCategories(categories).Keys.Contains(element.Category.Id.IntOrLong());
        }


        return false;
    }

    /// <summary>
    /// Only the first call enumerates cats. A category counts as model when it both allows bound
    /// parameters and can take subcategories, or when its id is listed in additionalCategoryIds.
    /// Every later call returns the same dictionary, whatever Categories is passed.
    /// </summary>
    public static Dictionary<long, string> GetModelCategories(Categories cats)
    {
        if (_modelCategoryIds == null)
        {
            _modelCategoryIds = new Dictionary<long, string>();
            foreach (Category cat in cats)
            {
                if ((cat.AllowsBoundParameters && cat.CanAddSubcategory) ||
                    additionalCategoryIds.Contains(cat.Id.IntOrLong()))
                {
                    _modelCategoryIds.Add(cat.Id.IntOrLong(), cat.Name);
                }
            }
        }


        return _modelCategoryIds;
    }

    /// <summary>
    /// Keeps the categories that allow bound parameters and removes repeats as Category equality
    /// defines them. An exception, for example from a null entry, leaves the result as an empty
    /// list.
    /// </summary>
    public static List<Category> FilterOutCategoriesWHichDoNotAllowBounding(List<Category> categoriesList)
    {
        List<Category> ret = new List<Category>();
        try
        {
            if (categoriesList != null &&
                categoriesList.Count > 0)
            {
                ret = categoriesList.Where(c => c.AllowsBoundParameters).Distinct().ToList();
            }
        }
        catch
        {
        }

        return ret;
    }

    /// <summary>
    /// Returns defaultValue when the category cannot be resolved or its name is null or whitespace.
    /// </summary>
    public static string GetCategoryName(Document doc, BuiltInCategory builtInCategory, string defaultValue)
    {
        try
        {
            Category cat = GetCategory(doc, builtInCategory);
            if (!string.IsNullOrWhiteSpace(cat?.Name))
            {
                return cat.Name;
            }
        }
        catch
        {
        }

        return defaultValue;
    }

    /// <summary>
    /// Only the categories that the document's Categories collection enumerates are tested, so
    /// annotation subcategories are not included. If an exception stops the loop, the categories
    /// gathered so far are returned.
    /// </summary>
    public static List<Category> GetAnnotationCategories(Document doc)
    {
        List<Category> annotationCats = new();
        try
        {
            foreach (Category cat in doc.Settings.Categories)
            {
                if (cat.CategoryType == CategoryType.Annotation)
                {
                    annotationCats.Add(cat);
                }
            }
        }
        catch
        {
        }

        return annotationCats;
    }
    
    
    /// <summary>
    /// Checks if the element is not invalid. (e.g. might not have a category property set)
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    public static bool IsValidElement(this Element element)
    {
        // True means that both property reads finished without throwing; a null element, or a
        // failure in either read, gives false.
        try
        {
            if (element != null)
            {
                // ReSharper disable once UnusedVariable
                var elementCategory = element.Category;
                // ReSharper disable once UnusedVariable
                var elementCategoryId = element.CreatedPhaseId;
                return true;
            }
        }
        catch
        {
            // Category or CreatedPhaseId is null for the element. Invalid element
        }

        return false;
    }
    
    /// <summary>
    /// Returns all model-categories of the Document as a readonly list of builtincategories.
    /// </summary>
    /// <param name="doc">The Document instance.</param>
    /// <returns>A readonly list of all builtincategories which are model-categories of the document.</returns>
    public static IEnumerable<BuiltInCategory> GetAllModelCategories(Document doc)
    {
        foreach(Category c in doc.Settings.Categories)
        {
            if(c is not null && c.IsModelElementCategory())
            {
                yield return CategoryUtils.GetBuiltInCategory(c);
            }
        }
    }
    
    /// <summary>
    /// Returns all model-categories of the Document as a readonly list of builtincategories.
    /// </summary>
    /// <param name="doc">The Document instance.</param>
    /// <returns>A readonly list of all builtincategories which are model-categories of the document.</returns>
    public static IEnumerable<BuiltInCategory> GetAllModelCategoriesApi(Document doc)
    {
        foreach(Category c in doc.Settings.Categories)
        {
            if(c is not null 
               && c.CategoryType == CategoryType.Model
               && c.AllowsBoundParameters 
               && c.IsTagCategory == false
               && c.IsVisibleInUI == true)
            {
                yield return CategoryUtils.GetBuiltInCategory(c);
            }
        }
    }
}
