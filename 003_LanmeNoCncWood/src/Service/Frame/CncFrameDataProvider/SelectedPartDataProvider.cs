/*
 * Returns the one part to export, taken from the current selection or by prompting. The part is
 * checked by a filter that ConstructSelectionFilter builds and SelectionFilterWithIFilter adapts
 * for picking.
 */
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.BimCore.Filtering.SelectionFilters;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.CncWood.Service.ProgressMessages;
using System.Collections.Generic;

#pragma warning disable
namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider
{
    public class SelectedPartDataProvider : ICncFrameDataProvider<Element>
    {

        /// <summary>
        /// The list holds at most one element and is empty when nothing valid was selected or
        /// picked.
        /// </summary>
        public List<Element> Provide(DocumentContainer docH)
        {
            List<Element> elements = new List<Element>();
            ISelectionFilter partSelectionFilter = new SelectionFilterWithIFilter(ConstructSelectionFilter(docH));
            Element selectedPart = SelectionUtils.GetElementFromSelectionOrPrompt(docH.Doc, partSelectionFilter, Ac.Mui.Localization.GetString("messagePleaseSelectPartFramingElement"));
            if (selectedPart != null)
                elements.Add(selectedPart);
            return elements;

        }

        /// <summary>
        /// Builds an OR of two AND branches over the Parts category. A part passes if GetPartsHost
        /// returns a non-null host, or if its volume passes IsNonZeroVolumeFilter with the 0.0001
        /// threshold. For example, a part with no parts host but a real volume still passes through
        /// the second branch.
        /// </summary>
        public static IFilter<Element> ConstructSelectionFilter(DocumentContainer docH, bool includeDistinctFilter = false)
        {
            var composite = new CompositeElementOrFilter<Element>();

            var categoryFilter = new ElementsCategoryFilter(new List<long>() { (int)BuiltInCategory.OST_Parts });
            var not=new ElementPredicateFilter(x => (x as Part).GetPartsHost() != null);
            ICompositionFilter< Element> filter = new CompositeElementAndFilter<Element>();    
            filter.Filters.Add(categoryFilter);  
            filter.Filters.Add(not);
            
            // DistinctElementFilter joins only the first branch, so a part accepted by the volume
            // branch is not subject to it.
            if (includeDistinctFilter)
            {
                filter.Filters.Add(new DistinctElementFilter());
            }
            
            ICompositionFilter<Element> composite2 = new CompositeElementAndFilter<Element>();
            var isUpsidedDown = new IsNonZeroVolumeFilter(0.0001);
            composite2.Filters.Add(categoryFilter);
            composite2.Filters.Add(isUpsidedDown);
            composite.Filters.Add(filter); 
            composite.Filters.Add(composite2); 

            return composite;

        }


    }
}
