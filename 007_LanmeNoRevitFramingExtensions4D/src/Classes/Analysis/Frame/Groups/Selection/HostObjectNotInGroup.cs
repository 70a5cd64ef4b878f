/*
 * Selection filter that accepts any host object belonging to no group. Only the group-membership
 * check and the plain host-object filter are combined, so framing is not required, which lets
 * unframed hosts be added to a group.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.Selection
{
	public class HostObjectNotInGroup : NestedSelectionFilter
	{
		ISelectionFilter _framehdHostObjectFilter = new FramedHostObjectSelectionFilter();
		ISelectionFilter _hostObjFilter = new HostObjectSelectionFilter();

		public HostObjectNotInGroup()
		{
			List<Predicate<Element>> predicates = new List<Predicate<Element>>()
			{
				(e) => e?.GroupId == ElementId.InvalidElementId,
				(e) => _hostObjFilter.AllowElement(e),
			};

			Filter = new PredicatesSelectionFilter(predicates);
		}
	}
}
