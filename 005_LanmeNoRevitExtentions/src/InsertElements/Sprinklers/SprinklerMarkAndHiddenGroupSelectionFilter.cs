/*
 * Accepts only elements that pass both the sprinkler virtual-grid filter and the hidden-group
 * filter. Both calls are passed to a LogicalAndSelectionFilter built once per instance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;

namespace LanmeNo.Revit.Extentions.InsertElements.Sprinklers
{
    public class SprinklerMarkAndHiddenGroupSelectionFilter : ISelectionFilter
    {
        LogicalAndSelectionFilter filter = new LogicalAndSelectionFilter(
            new SprinklerVirtualGridElementSelectionFilter()
            , new HiddenGroupElementSelectionFilter()
            );

        public bool AllowElement(Element elem)
        {
            return filter.AllowElement(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return filter.AllowReference(reference, position);
        }
    }
}
