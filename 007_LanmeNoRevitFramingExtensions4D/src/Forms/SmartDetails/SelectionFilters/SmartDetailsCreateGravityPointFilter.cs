/*
 * Accepts an element when either SmartDetailsSelectionFilter allows it or the element is
 * structural framing or a generic model. The logical-OR filter is assigned to the inherited
 * Filter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class SmartDetailsCreateGravityPointFilter : LanmeNo.ElementUtils.SelectionFilter.NestedSelectionFilter
    {

        readonly ISelectionFilter _additionalFilter = new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel }, false, null);
        


        public SmartDetailsCreateGravityPointFilter(Document doc)
        {
            Filter = new LanmeNo.ElementUtils.SelectionFilter.LogicalOrSelectionFilter(new ISelectionFilter[] { new SmartDetailsSelectionFilter(doc), _additionalFilter });
        }

    }
    
}
