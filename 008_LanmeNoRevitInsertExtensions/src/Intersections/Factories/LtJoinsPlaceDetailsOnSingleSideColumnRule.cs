/*
 * Single-side LT rule for columns: Apply nulls every set ConnectionDirection in the list unless
 * the rule's X-axis location is double-sided, then returns the same list.
 */
using System;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.Models;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories
{
	public class LtJoinsPlaceDetailsOnSingleSideColumnRule : IPlaceDetailOnConnectionSideWhenDoublePossition
	{
		private readonly SDRule _rule;

		public LtJoinsPlaceDetailsOnSingleSideColumnRule(SDRule rule)
		{
			_rule = rule;
		}

		public System.Collections.Generic.List<ConnectionData> Apply(System.Collections.Generic.List<ConnectionData> joins)
		{
			try
			{
				// A null list is returned as null, and an exception is swallowed, leaving the list
				// partly cleared.
				if (!_rule.XAxis.Location.IsDoubleSidedLocation())
					if (joins is not null)
						joins.Where(x => x.ConnectionDirection != null)
							.ForEachExt(x => x.ConnectionDirection = null);
			}
			catch
			{
			}

			return joins;
		}

		public System.Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
		{
			// The provider returns null for every input, so this rule never supplies a searching
			// direction.
			return (l1, l2, p, h) => null;
		}
	}
}
