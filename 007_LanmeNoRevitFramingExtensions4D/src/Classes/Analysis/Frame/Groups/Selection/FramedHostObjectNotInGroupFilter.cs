/*
 * Selection filter that accepts framed host objects belonging to no group. The group-membership
 * check and the framed-host filter are combined through PredicatesSelectionFilter.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using static LanmeNo.ElementUtils.SelectionFilter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Selection
{
	public class FramedHostObjectNotInGroupFilter : NestedSelectionFilter
	{
		readonly ISelectionFilter _framehdHostObjectFilter = new FramedHostObjectSelectionFilter();

		public FramedHostObjectNotInGroupFilter()
		{
			List<Predicate<Element>> predicates = new List<Predicate<Element>>()
			{
				(e) => e?.GroupId == ElementId.InvalidElementId,
				(e) => _framehdHostObjectFilter.AllowElement(e),
			};
			Filter = new PredicatesSelectionFilter(predicates);
		}
	}
}
