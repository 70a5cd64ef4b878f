/*
 * Nulls the connection direction of LT joins when the rule's X-axis location calls for it, and
 * supplies the function that computes a searching direction at a join end. Apply changes and
 * returns the same list, and GetDirectionProvider picks that function from the rule kind.
 */
using System;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.Models;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories
{
	public class LtJoinsLeftRightPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossition
	{
		private readonly SDRule _rule;

		public LtJoinsLeftRightPlaceDetailsOnSingleSideRule(SDRule rule)
		{
			_rule = rule;
		}

		public System.Collections.Generic.List<ConnectionData> Apply(System.Collections.Generic.List<ConnectionData> joins)
		{
			try
			{
				// There are three independent checks: left-right full or start-end full with no
				// double-sided location, or top-bottom full with one. Each check nulls every set
				// ConnectionDirection. A null list is returned as is, and an exception is
				// swallowed.
				if (_rule.XAxis.Location.IsLeftRightFull() &&
				    !_rule.XAxis.Location.IsDoubleSidedLocation())
					if (joins is not null)
						joins.Where(x => x.ConnectionDirection != null)
							.ForEachExt(x => x.ConnectionDirection = null);

				if (_rule.XAxis.Location.IsStartEndFull() &&
				    !_rule.XAxis.Location.IsDoubleSidedLocation())
					if (joins is not null)
						joins.Where(x => x.ConnectionDirection != null)
							.ForEachExt(x => x.ConnectionDirection = null);

				if (_rule.XAxis.Location.IsTopBottomFull() &&
				    _rule.XAxis.Location.IsDoubleSidedLocation())
				{
					if (joins is not null)
						joins.Where(x => x.ConnectionDirection != null)
							.ForEachExt(x => x.ConnectionDirection = null);
				}
			}
			catch
			{
			}

			return joins;
		}

		public System.Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
		{
			// End rules are tested before height rules. Height rules get a vector with every
			// component at double.MaxValue, and any other rule gets a provider that returns null.
			if (_rule.IsEndRule())
				return (l1, l2, p, h) => GetSearchingDirectionStartEndFromLButPerspective(l1, l2, p, h);

			if (_rule.IsHeightRule())
				return (l1, l2, p, h) => new XYZ(double.MaxValue, double.MaxValue,
					double.MaxValue);

			return (l1, l2, p, h) => null;
		}

		private XYZ GetSearchingDirectionStartEndFromLButPerspective(Line mainLine, Line otherElementLine,
			XYZ endPoint, ElementHost elementHost)
		{
			// Only start-end full locations give a direction: the vector from the host's
			// length-curve centre to the end point, passed to PickVector with the location line
			// direction.
			if (_rule.XAxis.Location.IsStartEndFull())
			{
				var direction = VectorUtils.GetVector(LineUtils.GetCenter(elementHost.LengthCurve), endPoint);
				direction = VectorUtils.PickVector(elementHost.GetLocationLineDirection(), direction);
				return direction;
			}

			return null;
		}
	}
}
