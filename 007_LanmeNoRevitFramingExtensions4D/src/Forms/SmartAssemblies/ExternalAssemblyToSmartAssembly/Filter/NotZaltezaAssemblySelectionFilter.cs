/*
 * Builds a selection filter from three element predicates. The element must be in the Assemblies
 * category, must be rejected by a framing-assembly filter, and must be rejected by a
 * smart-assembly filter. The result is handed to the nested base filter.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ExternalAssemblyToSmartAssembly.Filter
{
    public class NotZaltezaAssemblySelectionFilter : ElementUtils.SelectionFilter.NestedSelectionFilter
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both filters exist when the
        /// lambdas below capture them. The lambdas call AllowElement each time they are evaluated.
        /// </summary>
        private readonly Autodesk.Revit.UI.Selection.ISelectionFilter _frameAssemblySelectionFilter =
            new FramingAssemblySelectionFilter(false);

        private readonly Autodesk.Revit.UI.Selection.ISelectionFilter _smartAssembliesSelectionFilter =
            new SmartAssemblySelectionFilter(false);

        public NotZaltezaAssemblySelectionFilter()
        {
            var filters = new List<System.Predicate<Autodesk.Revit.DB.Element>>()
            {
                e => ElementUtils.CategoryUtils.IsElementOfCategory(e,
                    Autodesk.Revit.DB.BuiltInCategory.OST_Assemblies),
                e => !_frameAssemblySelectionFilter.AllowElement(e),
                e => !_smartAssembliesSelectionFilter.AllowElement(e)
            };
            // Assigns the predicate list to the base class's Filter property.
            Filter = new ElementUtils.SelectionFilter.PredicatesSelectionFilter(filters);
        }
    }
}
