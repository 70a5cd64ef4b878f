/*
 * Builds a selection filter that accepts an element when either the document-bound smart details
 * host filter or the smart insertion details filter accepts it.
 */
using static LanmeNo.ElementUtils.SelectionFilter;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
	public class IsSupportedHostOrDetailSelectionFilter : NestedSelectionFilter
	{
		public IsSupportedHostOrDetailSelectionFilter(Document doc)
			: base()
		{
			Filter = new LogicalOrSelectionFilter(new Autodesk.Revit.UI.Selection.ISelectionFilter[]
				{ new SmartDetailsSelectionFilter(doc), new SmartInsertionDetailsSelectionFilter() });
		}
	}
}
