/*
 * Creates Revit independent tags for model elements, optionally through a link instance, and finds
 * tag types either by the element's category name or by unique id. Both CreateTag overloads first
 * let TagReference choose the reference to tag, then pass it to IndependentTag.Create and return
 * null if anything throws. The FindTagFamilySymbol overloads share one lookup order: the caller's
 * dictionary, then a document search by unique id, then a search by "FamilyName : Name" text. The
 * caller owns that dictionary and keeps it across calls. LevelListSorter orders levels by
 * elevation.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace LanmeNo.ElementUtils;

public class IndependentTagUtils
{
    /// <summary>
    /// Lets Revit pick the default tag type for the given TagMode; any exception from building the
    /// reference or creating the tag is swallowed, so callers must handle a null result.
    /// </summary>
    public static IndependentTag CreateTag(Document doc,
                                           View currentView,
                                           Element element,
                                           bool useLeader,
                                           TagMode tagMode,
                                           TagOrientation tagOrientation,
                                           XYZ point,
                                           RevitLinkInstance revitLinkInstance = null)
    {
        try
        {
            TagReference(currentView, element, revitLinkInstance, out Reference referenceToTag, out Reference linkReference);

            // When a link reference was built it takes precedence, so the tag points into the
            // linked model rather than at the host-side reference.
            return IndependentTag.Create(doc, currentView.Id, linkReference ?? referenceToTag, useLeader, tagMode, tagOrientation, point);
        }
        catch
        {
        }

        return null;
    }
    /// <summary>
    /// Same flow as the TagMode overload, but the tag type is given explicitly by symId.
    /// </summary>
    public static IndependentTag CreateTag(Document doc,
                                           ElementId symId,
                                           View currentView,
                                           Element element,
                                           bool useLeader,
                                           TagOrientation tagOrientation,
                                           XYZ point,
                                           RevitLinkInstance revitLinkInstance = null)
    {
        try
        {
            TagReference(currentView, element, revitLinkInstance, out Reference referenceToTag, out Reference linkReference);

            return IndependentTag.Create(doc, symId, currentView.Id, linkReference ?? referenceToTag, useLeader, tagOrientation, point);
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// The default reference is the whole element; linkReference stays null unless a link instance
    /// is supplied.
    /// </summary>
    private static void TagReference(View currentView,
                                     Element element,
                                     RevitLinkInstance revitLinkInstance,
                                     out Reference referenceToTag,
                                     out Reference linkReference)
    {
        referenceToTag = new Reference(element);

        // The category id is compared as a long against the rebar built-in category, so only rebar
        // takes the subelement path.
        if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Rebar)
        {
            IList<Subelement> subelements = element.GetSubelements();

            // Rebar with no subelements keeps the whole-element reference.
            if (subelements.Count > 0)
            {
                // The first subelement is the default choice for presentation modes other than
                // Middle.
                Subelement subelement = subelements.FirstOrDefault();

                referenceToTag = subelement.GetReference();

                //для арматуры в алдь
                if (element is Rebar rebar &&
                    rebar.GetPresentationMode(currentView) == RebarPresentationMode.Middle)
                {
                    //берем ближайший снизу к middle
                    int position = Math.Max(0, (subelements.Count / 2) - 1);
                    // Index is count / 2 - 1 floored at 0: 5 subelements give index 1, 4 give
                    // index 1, and 1 gives max(0, -1) = 0, so the index is always in range.
                    subelement = subelements[position];
                    referenceToTag = subelement.GetReference();
                }
            }
        }

        linkReference = null;
        // The reference chosen above, including a rebar subelement reference, is the one wrapped
        // for the link instance.
        if (revitLinkInstance != null)
            linkReference = referenceToTag.CreateLinkReference(revitLinkInstance);
    }

    /// <summary>
    /// Matches tag families by naming: the category name loses its last character and gains "
    /// Tags", so "Walls" looks for "Wall Tags". The result can hold several symbols or be empty.
    /// </summary>
    public static List<FamilySymbol> GetTagCategoryForElement(Element element)
    {
        string categoryName = element.Category.Name;

        List<FamilySymbol> tagFamilies = new FilteredElementCollector(element.Document)
                                         .OfClass(typeof(FamilySymbol))
                                         .Cast<FamilySymbol>()
                                         .Where(f =>
                                                    f.Family.FamilyCategory.IsTagCategory &&
                                                    f.Family.FamilyCategory.Name ==
                                                    categoryName.Remove(categoryName.Length - 1) +
                                                    " Tags")
                                         .ToList();

        // Plural "ies" names get a second try. "Entities" becomes "Entitys", and the comparison
        // then drops the final "s", so this pass looks for "Entity Tags".
        if (tagFamilies.Count == 0 && categoryName.EndsWith("ies"))
        {
            categoryName = categoryName.Remove(categoryName.Length - 3) + "ys";

            tagFamilies = new FilteredElementCollector(element.Document)
                          .OfClass(typeof(FamilySymbol))
                          .Cast<FamilySymbol>()
                          .Where(f =>
                                     f.Family.FamilyCategory.IsTagCategory &&
                                     f.Family.FamilyCategory.Name ==
                                     categoryName.Remove(categoryName.Length - 1) +
                                     " Tags")
                          .ToList();
        }

        // The last pass appends " Tags" to the current name with no trimming, for example "Mass"
        // looks for "Mass Tags".
        if (tagFamilies.Count == 0) // Полным перебором
            tagFamilies = new FilteredElementCollector(element.Document)
                          .OfClass(typeof(FamilySymbol))
                          .Cast<FamilySymbol>()
                          .Where(f =>
                                     f.Family.FamilyCategory.IsTagCategory &&
                                     f.Family.FamilyCategory.Name ==
                                     categoryName +
                                     " Tags")
                          .ToList();

        return tagFamilies;
    }

    /// <summary>
    /// Only annotation-category symbols are considered. A symbol found by the name fallback is
    /// cached under the requested unique id, so later calls with that id skip both searches.
    /// </summary>
    public static FamilySymbol FindTagFamilySymbol(Dictionary<string, FamilySymbol> cashedTagFamilySymbols,
                                                   Document doc,
                                                   string familySymbolUniqueId,
                                                   string familyName = null)
    {
        FamilySymbol familySymbol = null;

        // On a miss TryGetValue leaves familySymbol null, which starts the document search.
        cashedTagFamilySymbols.TryGetValue(familySymbolUniqueId, out familySymbol);

        if (familySymbol == null)
        {
            familySymbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol))
                                                            .Cast<FamilySymbol>()
                                                            .Where(f =>
                                                                       f.Family.FamilyCategory
                                                                        .IsAnnotationCategory() && f.UniqueId ==
                                                                       familySymbolUniqueId)
                                                            .FirstOrDefault();

            // familyName is compared with "FamilyName : Name", including the spaces around the
            // colon.
            if (familySymbol == null && familyName != null)
            {
                familySymbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol))
                                                                .Cast<FamilySymbol>()
                                                                .Where(f =>
                                                                           f.Family.FamilyCategory
                                                                            .IsAnnotationCategory() &&
                                                                           f.FamilyName + " : " + f.Name ==
                                                                           familyName)
                                                                .FirstOrDefault();
            }

            // Only non-null results are cached, so an id that found nothing is searched again on
            // each call.
            if (!cashedTagFamilySymbols.ContainsKey(familySymbolUniqueId) && familySymbol != null)
                cashedTagFamilySymbols.Add(familySymbolUniqueId, familySymbol);
        }

        return familySymbol;
    }

    /// <summary>
    /// Same lookup order as the FamilySymbol overload, but over MultiReferenceAnnotationType
    /// elements and without the annotation-category filter.
    /// </summary>
    public static ElementType FindTagFamilySymbol(Dictionary<string, ElementType> cashedTagFamilySymbols,
                                                  Document doc,
                                                  string familySymbolUniqueId,
                                                  string familyName = null)
    {
        ElementType eSym = null;

        cashedTagFamilySymbols.TryGetValue(familySymbolUniqueId, out eSym);

        if (eSym is null)
        {
            eSym = new FilteredElementCollector(doc)
                   .OfClass(typeof(MultiReferenceAnnotationType))
                   .Cast<MultiReferenceAnnotationType>()
                   .Where(f => f.UniqueId == familySymbolUniqueId)
                   .FirstOrDefault();

            if (eSym == null && familyName != null)
            {
                eSym = new FilteredElementCollector(doc).OfClass(typeof(MultiReferenceAnnotationType))
                                                        .Cast<MultiReferenceAnnotationType>()
                                                        .Where(f => f.FamilyName + " : " + f.Name == familyName)
                                                        .FirstOrDefault();
            }

            // A null result is stored here as well. A null cache hit still reruns the search, and
            // the ContainsKey check keeps Add from throwing when the same id comes back.
            if (!cashedTagFamilySymbols.ContainsKey(familySymbolUniqueId))
                cashedTagFamilySymbols.Add(familySymbolUniqueId, eSym);
        }

        return eSym;
    }
}

/// <summary>
/// Sorts levels in ascending order of Elevation. Levels at the same elevation compare as equal, so
/// this comparer does not fix their relative order.
/// </summary>
public class LevelListSorter : IComparer<Level>
{
    public int Compare(Level level1, Level level2)
    {
        return level1.Elevation.CompareTo(level2.Elevation);
    }
}
