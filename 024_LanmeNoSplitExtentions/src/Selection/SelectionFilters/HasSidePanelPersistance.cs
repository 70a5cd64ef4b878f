/*
 * Admits for picking only elements that carry created panel data in CreatedPanelPersistanceSchema
 * and belong to the category given at construction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.SplitExtentions.Selection.SelectionFilters
{
    public class HasSidePanelPersistance : ISelectionFilter
    {
        private BuiltInCategory _category;

        public HasSidePanelPersistance(BuiltInCategory category)
        {
            _category = category;
        }

        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                // The schema check runs first. An element without a category is rejected after it.
                if (CreatedPanelPersistanceSchema.HasHostInfo(element))
                {
                    if (element.Category != null)
                    {
                        if (element.Category.Id.IntOrLong() == (int)_category)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// References are not narrowed further; the element test carries the whole rule.
        /// </summary>
        public bool AllowReference(Reference r, XYZ point)
        {
            return true;
        }
    }
}
