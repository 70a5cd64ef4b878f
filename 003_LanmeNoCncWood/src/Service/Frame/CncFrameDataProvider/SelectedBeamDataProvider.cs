/*
 * Lets the user pick one structural element, from the current selection or through a prompt, and
 * returns it as a one-item list, or an empty list when nothing is picked. The pick is limited by a
 * filter that accepts either a direct shape in one of three structural categories, or an element
 * of those categories that passes the non-zero volume filter and has the structural material set
 * at construction.
 */
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.BimCore.Filtering.SelectionFilters;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;

public class SelectedBeamDataProvider : ICncFrameDataProvider<Element>
{
    /// <summary>
    /// Wood is only the initial value; the constructor always overwrites it with the caller's
    /// material.
    /// </summary>
    private StructuralMaterialType _material = StructuralMaterialType.Wood;

    public SelectedBeamDataProvider(StructuralMaterialType materialType)
    {
        _material = materialType;
    }

    public List<Element> Provide(DocumentContainer docH)
    {
        List<Element> data = new();

        // The element filter is wrapped so it can be passed as the ISelectionFilter that the
        // selection prompt expects.
        ISelectionFilter selectionFilter = new SelectionFilterWithIFilter(
            ConstructSelectionFilter(docH));

        Element elem =
            SelectionUtils.GetElementFromSelectionOrPrompt(docH.Doc,
                selectionFilter,
                Ac.Mui.Localization.GetString("messagePleaseSelectStructuralFramingElement"), true);

        // A null result, such as when the user picks nothing, leaves the list empty instead of
        // adding null.
        if (elem != null)
        {
            data.
                Add(elem);
        }

        return data;
    }

    private IFilter<Element> ConstructSelectionFilter(DocumentContainer docH)
    {
        // An or of two and-groups: an element passing either group is accepted.
        CompositeElementOrFilter<Element> elementFilter = new();

        ElementsCategoryFilter categoryFilter = new(new List<long>()
        {
            (-2001320L), //OST_StructuralFraming
            (-2001330), //OST_StructuralColumns
            (-2009030) //OST_StructConnections
        });

        ElementPredicateFilter directShapeFilter =
            new(x => x is DirectShape);

        // The first group accepts direct shapes only when they are also in one of the listed
        // categories.
        ICompositionFilter<Element> typesFilter =
            new CompositeElementAndFilter<Element>();

        typesFilter.Filters.Add(categoryFilter);
        typesFilter.Filters.Add(directShapeFilter);

        ICompositionFilter<Element> geomEtParamsFilter =
            new CompositeElementAndFilter<Element>();

        IsNonZeroVolumeFilter nonZeroVolFilter = new(0.0001);
        // Holds only the material given to the constructor, so a single material is accepted per
        // provider instance.
        FamilyInstanceStructuralMaterialFilter structMaterialFilter = new(new List<StructuralMaterialType>
            { _material });

        // The same category filter instance is shared by both groups, so every accepted element
        // must belong to one of the three categories.
        geomEtParamsFilter.Filters.Add(categoryFilter);
        geomEtParamsFilter.Filters.Add(nonZeroVolFilter);
        geomEtParamsFilter.Filters.Add(structMaterialFilter);

        ((ICompositionFilter<Element>)elementFilter).Filters.Add(typesFilter);
        ((ICompositionFilter<Element>)elementFilter).Filters.Add(geomEtParamsFilter);

        return elementFilter;
    }
}
