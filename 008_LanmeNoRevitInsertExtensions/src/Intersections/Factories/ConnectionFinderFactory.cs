/*
 * Chooses and builds the connection finder for a given ConnectionDirection, passing the factory's
 * host element and SDRule into a ConnectionFinderByRule. Each Create call builds a
 * subtype-enforcing filter and four side rules. The switch then picks one rule's direction
 * provider, an end-data operation and two join filters, and each filter ends in
 * EnsureWallJoinsConnectionSubtype. Only the Free-like cases use
 * UpdateConnectionDataByOtherConnections and call Create once more for OnPositivePlaneSide.
 * Directions that are not listed get the shared NullConnectionFinder.
 */
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.Models;
using LanmeNo.Revit.InsertExtensions.Innerjoins;
using LanmeNo.Revit.InsertExtensions.Intersections.IntersectionFinders;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories
{
	public class ConnectionFinderFactory
	{
		private readonly ElementHost _elementHost;
		private readonly SDRule _rule;

		public ConnectionFinderFactory(ElementHost elementHost, SDRule rule)
		{
			_elementHost = elementHost;
			_rule = rule;
		}

		public IConnectionFinder Create(ConnectionDirection connection)
		{
			// This end-data operation does nothing with the connection data it receives; every
			// group except the Free-like one uses it.
			var necessaryOperations =
				(IEnumerable<EndConnectionData> c, Dictionary<int, List<VectorWithStart>> oc,
					HashSet<XYZ> ad) =>
				{
				};

			// Every rule object is built before the switch, so each call constructs all of them
			// even when the chosen case uses one. Only this filter depends on the requested
			// direction.
			var wallJoinsConnectedNormalyOfWithGapFilter = new WallJoinsConnectionsEnforceConnectionSubtypeRule(
				_elementHost, connection);
			var ltPlacesLeftRightOnConnectionSide = new LTJoinsPlaceDetailOnConnectionSideWhenDoublePossitionnFactory(_elementHost).Create(_rule);
			var lButtOnSingleSideRule = new LButtJoinsPlaceDetailsOnSingleSideRuleFactory(_elementHost).Create(_rule);
			var tButtOnSingleSideRule = new TButtJoinsPlaceDetailsOnSingleSideRuleFactory(_elementHost).Create(_rule);
			var freeStartEndAndEndConnectionsSingleSideRule =
				new FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide(_rule);

			switch (connection)
			{
				case ConnectionDirection.HorizontalJoinOfMultipleWalls:

				case ConnectionDirection.OnPositivePlaneSide: // LTJoins:

				case ConnectionDirection.OnNegativePlaneSide: // LTJoins:

				case ConnectionDirection.OnBoundaryOfPositiveAndNagativePlaneSidesOfJoinedWall: // LTJoins:

				case ConnectionDirection.OnBoundaryOfPositiveAndNagativePlaneSidesOfBaseFramingAndJoinedWall: // LTJoins:

				case ConnectionDirection.OnBoundaryOfPositiveAndNagativePlaneSidesOfBaseFramingAndAllItsJoins: // LTJoins:

				case ConnectionDirection.OnBoundaryOfPositiveAndNagativePlaneSidesOfBaseFramingAllJoinedItsAlJoins: // LTJoins:

					// The seven LT-like cases share one finder shape: the second filter runs the
					// LT side rule on the joins before enforcing the subtype, and the first filter
					// only enforces it.
					return new ConnectionFinderByRule(_elementHost, _rule,
						ltPlacesLeftRightOnConnectionSide.GetDirectionProvider(), necessaryOperations,
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(joins,
								conTypeSettings),
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(
								ltPlacesLeftRightOnConnectionSide.Apply(joins), conTypeSettings));


				case ConnectionDirection.BoundaryOfOtherFramingTypeJoinedAndFramingElementOverlapedByFB: //XTypeConnections:

					// X-type joins keep the LT direction provider, but their second filter is a
					// new merge manager that merges X joins instead of enforcing the subtype.
					return new ConnectionFinderByRule(_elementHost, _rule,
						ltPlacesLeftRightOnConnectionSide.GetDirectionProvider(), necessaryOperations,
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(joins,
								conTypeSettings),
						(joins, conTypeSettings) =>
							new XTypeConnectionMergeConnectionsManager(_elementHost, _rule).MergeXJoins(joins,
								conTypeSettings));

				case ConnectionDirection.OnOverlapingPlacesFB_NotIntersectingAnyOtherElement: //TBUttJoins:
				case ConnectionDirection.TButtOnPositivePlaneSide:
				case ConnectionDirection.TButtOnNegativePlaneSide:
					// This has the same shape as the LT group, with the T-butt rule supplying the
					// direction provider and the step before the subtype check.
					return new ConnectionFinderByRule(_elementHost, _rule,
						tButtOnSingleSideRule.GetDirectionProvider(), necessaryOperations,
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(joins,
								conTypeSettings),
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(
								tButtOnSingleSideRule.Apply(joins), conTypeSettings));

				case ConnectionDirection.LButtJoinerNormalyOn:

				case ConnectionDirection.LButtOnPositivePlaneSide:

				case ConnectionDirection.LButtOnNegativePlaneSide:

				case ConnectionDirection.OnOverlapOfFBAndLButtJoinHost:

					// L-butt cases take only the direction provider from the L-butt rule, and both
					// of their filters only enforce the subtype.
					return new ConnectionFinderByRule(_elementHost, _rule,
						lButtOnSingleSideRule.GetDirectionProvider(), necessaryOperations,
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(joins,
								conTypeSettings),
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(joins,
								conTypeSettings));

				case ConnectionDirection.Free:
				case ConnectionDirection.StartOfJoinedWall180Degree:
				case ConnectionDirection.EndOfJoinedWall180Degree:
				case ConnectionDirection.InAngleOfJoinedEndings:
				case ConnectionDirection.AtEndpointConnection:
				case ConnectionDirection.InStartEndTouchejointConnection:

					// Here the side rule runs in the first filter rather than the second. The
					// nested Create call stops after one level, because OnPositivePlaneSide
					// returns from the LT group.
					return new ConnectionFinderByRule(_elementHost, _rule,
						freeStartEndAndEndConnectionsSingleSideRule.GetDirectionProvider(),
						UpdateConnectionDataByOtherConnections, (joins, connectionType) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(
								freeStartEndAndEndConnectionsSingleSideRule.Apply(joins), connectionType),
						(joins, conTypeSettings) =>
							wallJoinsConnectedNormalyOfWithGapFilter.EnsureWallJoinsConnectionSubtype(joins,
								conTypeSettings),
						Create(ConnectionDirection.OnPositivePlaneSide));
			}

			return NullConnectionFinder.Instance;
		}

		/// <summary>
		/// For each connection end that another connection also touches, this sets
		/// SearchingDirection to the opposite of that connection's vector, or to XYZ.Zero. Ends
		/// missing from the dictionary are left unchanged.
		/// </summary>
		private void UpdateConnectionDataByOtherConnections(IEnumerable<EndConnectionData> connectionDatas,
			Dictionary<int, List<VectorWithStart>> endsWithOtherConnection, HashSet<XYZ> availbleDirections)
		{
			foreach (var connectionData in connectionDatas)
				if (endsWithOtherConnection.ContainsKey(connectionData.ConnectedEndIndex))
				{
					var vectors = endsWithOtherConnection[connectionData.ConnectedEndIndex];

					// For example, a single vector with direction (1,0,0) gives (-1,0,0), while an
					// empty list or two or more vectors give XYZ.Zero.
					var newDirection = vectors.Count == 1 ? vectors[0].Direction.Negate() : XYZ.Zero;

					// A candidate that is not in availbleDirections becomes XYZ.Zero, so every
					// matched end is overwritten, even with zero.
					connectionData.SearchingDirection = availbleDirections.Contains(newDirection)
						? newDirection
						: XYZ.Zero;
				}
		}
	}
}
