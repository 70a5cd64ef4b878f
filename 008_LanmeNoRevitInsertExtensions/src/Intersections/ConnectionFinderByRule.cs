/*
 * Finds the joins of a host by a smart-detail rule. The candidates are the curve-driven elements of
 * the rule's connection categories around the host; each one's main line is set against the host's
 * main line and the join is classed by where the two lines meet: at an end or in the middle of each
 * (T, T butt, L, L butt, X), or end to end in line (end connection). The rule's direction provider
 * gives each join its placing direction, and the two filters given by the factory then enforce the
 * rule's join subtype and single/double-side placing. When nothing is found, the fallback finder (if
 * any) is asked instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.Models;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Intersections
{
    /// <summary>
    /// Joins are measured once, on the first query, and kept in _joins for every later query on the
    /// same instance, so the finder reflects the model as it stood at that first call.
    /// </summary>
    public class ConnectionFinderByRule : IConnectionFinder
    {
        /// <summary>
        /// Compared with 1 - a², the squared sine of the angle between the two unit directions:
        /// below 1e-6 the sine is under 0.001, about 0.057 degrees, and the lines are treated as
        /// parallel.
        /// </summary>
        private const double ParallelTolerance = 1e-6;

        private readonly ElementHost _host;
        private readonly SDRule _rule;
        /// <summary>
        /// Gives the face searching direction from the host line, the other line (null for a free
        /// end), the point and the host; when it is null or throws, the direction is null.
        /// </summary>
        private readonly Func<Line, Line, XYZ, ElementHost, XYZ> _directionProvider;
        /// <summary>
        /// Called with the ends found, the vectors of joins of other kinds at each host end (keyed
        /// 0 or 1) and the host's face searching directions, before the end filter runs.
        /// </summary>
        private readonly Action<IEnumerable<EndConnectionData>, Dictionary<int, List<VectorWithStart>>, HashSet<XYZ>> _updateEndConnections;
        /// <summary>
        /// Both filters take the rule's ConnTypeSettings; when a filter is null or returns null,
        /// the unfiltered list is kept.
        /// </summary>
        private readonly Func<List<EndConnectionData>, ConnTypeSettings, List<EndConnectionData>> _endConnectionsFilter;
        private readonly Func<List<ConnectionData>, ConnTypeSettings, List<ConnectionData>> _connectionsFilter;
        /// <summary>
        /// Asked only when the filtered result is empty, and its answer replaces this finder's own
        /// rather than being merged with it.
        /// </summary>
        private readonly IConnectionFinder _fallbackFinder;
        /// <summary>
        /// Null until GetJoins first runs.
        /// </summary>
        private List<Join> _joins;

        public ConnectionFinderByRule(ElementHost host, SDRule rule,
            Func<Line, Line, XYZ, ElementHost, XYZ> directionProvider,
            Action<IEnumerable<EndConnectionData>, Dictionary<int, List<VectorWithStart>>, HashSet<XYZ>> updateEndConnections,
            Func<List<EndConnectionData>, ConnTypeSettings, List<EndConnectionData>> endConnectionsFilter,
            Func<List<ConnectionData>, ConnTypeSettings, List<ConnectionData>> connectionsFilter,
            IConnectionFinder fallbackFinder = null)
        {
            _host = host;
            _rule = rule;
            _directionProvider = directionProvider;
            _updateEndConnections = updateEndConnections;
            _endConnectionsFilter = endConnectionsFilter;
            _connectionsFilter = connectionsFilter;
            _fallbackFinder = fallbackFinder;
        }

        /// <summary>
        /// The line joins are measured on: a column's height line, any other element's length line.
        /// </summary>
        public static Line GetMainElementLocationLineForConnectionAnalysis(ElementHost elementHost)
        {
            return elementHost is StrColumnHost ? elementHost.HeightCurve : elementHost.LengthCurve;
        }

        /// <summary>
        /// Only joins passing IsJoinOfDirection for the asked direction become connections; each
        /// one's ConnectionDirection is the placing location from the direction provider, which may
        /// be null.
        /// </summary>
        public IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection)
        {
            var mainLine = GetMainElementLocationLineForConnectionAnalysis(_host);
            var connections = new List<ConnectionData>();

            foreach (var join in GetJoins().Where(j => IsJoinOfDirection(j, connectionDirection)))
            {
                // A host crossed in its middle has HostEnd -1, so the nearer host end is used: on
                // a host line of length 10, a join at 3 along it gets end 0, one at 7 gets end 1.
                var hostEnd = join.HostEnd >= 0 ? join.HostEnd : NearestEnd(mainLine, join.Point);
                connections.Add(new ConnectionData
                {
                    ConnectToElementId = join.OtherId,
                    Point = join.Point,
                    ConnectedEndIndex = hostEnd,
                    ConnectedEndIndexForWritingStartEnd = hostEnd,
                    OtherConnectedElementEndIndex = join.OtherEnd,
                    ConnectedElementDirectionFromConnection = join.TowardOther,
                    DirectionFromIntersectionToConnectedElementByMainElementVectors = GetDirectionByHostVectors(join.TowardOther),
                    ConnectionDirection = GetPlacingLocation(mainLine, join),
                    ConnectionType = join.Kind,
                });
            }

            var result = _connectionsFilter?.Invoke(connections, _rule.ConnTypeSettings) ?? connections;
            if (!result.Any() && _fallbackFinder != null)
                return _fallbackFinder.GetConnectedElements(connectionDirection);

            return result;
        }

        public IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection)
        {
            var mainLine = GetMainElementLocationLineForConnectionAnalysis(_host);
            var joins = GetJoins();
            var ends = new List<EndConnectionData>();
            var endsWithOtherConnection = new Dictionary<int, List<VectorWithStart>>();

            for (var end = 0; end < 2; end++)
            {
                var endPoint = mainLine.GetEndPoint(end);
                // Joins with HostEnd -1 lie in the host's middle and never count for either end.
                var joinsAtEnd = joins.Where(j => j.HostEnd == end).ToList();

                // For free directions an end is listed only when no join of any kind sits at it,
                // with other id -1, offset 0 and no direction toward another element.
                if (IsFreeEndDirection(connectionDirection))
                {
                    if (!joinsAtEnd.Any())
                        ends.Add(NewEndConnection(end, -1, GetSearchingDirection(mainLine, null, endPoint), 0, null));
                    continue;
                }

                // Joins of the asked direction become end connections with their gap as offset;
                // joins of any other kind are only recorded with their point and direction for the
                // update action.
                foreach (var join in joinsAtEnd)
                {
                    if (IsJoinOfDirection(join, connectionDirection))
                    {
                        ends.Add(NewEndConnection(end, join.OtherId,
                            GetSearchingDirection(mainLine, join.OtherLine, endPoint),
                            join.Gap, join.TowardOther));
                    }
                    else
                    {
                        if (!endsWithOtherConnection.ContainsKey(end))
                            endsWithOtherConnection[end] = new List<VectorWithStart>();
                        endsWithOtherConnection[end].Add(new VectorWithStart(join.Point, join.TowardOther));
                    }
                }
            }

            // Directions are matched through PointEqualityComparer rather than by object
            // reference.
            var availableDirections = new HashSet<XYZ>(
                _host.GetFaceSearchingDirections(_rule.XAxis.Location, _rule), new PointEqualityComparer());
            // Runs before the filter, so the filter sees the ends as the update left them.
            _updateEndConnections?.Invoke(ends, endsWithOtherConnection, availableDirections);

            var result = _endConnectionsFilter?.Invoke(ends, _rule.ConnTypeSettings) ?? ends;
            if (!result.Any() && _fallbackFinder != null)
                return _fallbackFinder.GetConnectionEnds(connectionDirection);

            return result;
        }

        /// <summary>
        /// Whether any join sits on one of the given end positions (start/end, side or in line).
        /// </summary>
        public bool HasConnectionOnDirections(IEnumerable<ConnectionDirection> directions)
        {
            // Listed once so the sequence isn't enumerated again for every position tested.
            var wanted = directions.ToList();
            // Positions are filled only for joins at a host end, so joins in the host's middle
            // never match.
            return GetJoins().Any(j => j.Positions.Any(wanted.Contains));
        }

        /// <summary>
        /// Whether a T, L or split-T join (butt or not) sits on one of the given end positions.
        /// </summary>
        public bool HasTOrLOrStConnections(IEnumerable<ConnectionDirection> directions)
        {
            var wanted = directions.ToList();
            // X joins and end connections are not counted here, whatever their positions.
            return GetJoins()
                .Where(j => j.Kind is ConnectionDirection.TConnection or ConnectionDirection.TButtConnection
                    or ConnectionDirection.LConnection or ConnectionDirection.LButtConnection)
                .Any(j => j.Positions.Any(wanted.Contains));
        }

        private List<Join> GetJoins()
        {
            if (_joins != null)
                return _joins;

            _joins = new List<Join>();
            var doc = _host.Element.Instance.Document;
            // An empty category list in the rule means only elements of the host's own category
            // are searched.
            var categories = _rule.ConnTypeSettings.Categories.Any()
                ? _rule.ConnTypeSettings.Categories
                : new List<BuiltInCategory> { _host.Category };

            // Distinct keeps an element found under several categories from being measured twice.
            foreach (var id in categories.SelectMany(c => _host.GetAroundCurveElements(c)).Distinct())
            {
                try
                {
                    // Elements that give no ElementHost are skipped without a join.
                    var other = ElementHost.GetObjectHost(doc.GetElement(id));
                    var join = other == null ? null : FindJoin(other, id.IntOrLong());
                    if (join != null)
                        _joins.Add(join);
                }
                catch
                {
                    // An element whose measures can't be taken has no join to offer.
                }
            }

            return _joins;
        }

        private Join FindJoin(ElementHost other, long otherId)
        {
            var hostLine = GetMainElementLocationLineForConnectionAnalysis(_host);
            var otherLine = GetMainElementLocationLineForConnectionAnalysis(other);
            var gap = _rule.ConnTypeSettings.MaximalSearchingDistance;
            // A crossing counts as at the host's end when within the other's half-width plus the
            // gap of it, since the other's body reaches that far from its line; the other's ends
            // use the host's half-width the same way.
            var hostEndTolerance = other.Width / 2 + gap;
            var otherEndTolerance = _host.Width / 2 + gap;
            // How far apart the two lines may pass and still touch: with heights 3 and 2, widths
            // 0.5 and 0.3 and a gap of 0.1, it is 1.5 + 0.25 + 0.1 = 1.85.
            var lineTolerance = Math.Max(_host.Height, other.Height) / 2 + Math.Max(_host.Width, other.Width) / 2 + gap;

            // Closest points of the two unbounded lines: p and q are the start points, u and v the
            // unit directions, and a below is the cosine between them.
            XYZ p = hostLine.GetEndPoint(0), u = hostLine.Direction, q = otherLine.GetEndPoint(0), v = otherLine.Direction;
            var w = p - q;
            var a = u.DotProduct(v);
            var denominator = 1 - a * a;

            if (denominator < ParallelTolerance)
                return FindEndToEndJoin(hostLine, otherLine, other, otherId, gap);

            // s and t are distances from each start to the closest points. Host from (0,0,0) along
            // x, other from (4,-2,0) along y: w = (-4,2,0), a = 0, so s = 4, t = 2, and both
            // closest points are (4,0,0).
            var s = (a * v.DotProduct(w) - u.DotProduct(w)) / denominator;
            var t = (v.DotProduct(w) - a * u.DotProduct(w)) / denominator;
            var onHost = p + u * s;
            var onOther = q + v * t;
            if (onHost.DistanceTo(onOther) > lineTolerance)
                return null;

            // Null from EndAt means the crossing lies past that line's ends by more than its
            // tolerance, so there is no join.
            var hostEnd = EndAt(s, hostLine.Length, hostEndTolerance);
            var otherEnd = EndAt(t, otherLine.Length, otherEndTolerance);
            if (hostEnd == null || otherEnd == null)
                return null;

            // Clamped onto the segments, so a crossing just past an end, within tolerance, is
            // reported at the end point itself.
            var point = p + u * Math.Max(0, Math.Min(hostLine.Length, s));
            var otherPoint = q + v * Math.Max(0, Math.Min(otherLine.Length, t));
            // Where the other meets at an end, this points from the crossing to its far end; in
            // the example above with other length 2, its end 1 is at the crossing and this is
            // (0,-1,0). A crossed middle gives the other's own direction.
            var towardOther = otherEnd.Value >= 0
                ? (otherLine.GetEndPoint(1 - otherEnd.Value) - otherPoint).Normalize()
                : v;
            // Continuing the example with host length 10: host end -1 and other end 1 give a T.
            var kind = GetKind(hostEnd.Value, otherEnd.Value, s, hostLine.Length, other.Width / 2);

            // Gap is the distance from the host's end (its start when the host is crossed in the
            // middle) to the other's meeting end, and 0 when the other is crossed in its middle.
            return new Join
            {
                OtherId = otherId,
                OtherLine = otherLine,
                Point = point,
                HostEnd = hostEnd.Value,
                OtherEnd = otherEnd.Value,
                Kind = kind,
                TowardOther = towardOther,
                Gap = otherEnd.Value >= 0 ? hostLine.GetEndPoint(Math.Max(0, hostEnd.Value)).DistanceTo(otherLine.GetEndPoint(otherEnd.Value)) : 0,
                Positions = GetSidePositions(hostEnd.Value, kind, u, towardOther),
            };
        }

        /// <summary>
        /// Parallel lines join only end to end and in line: the 180-degree end connection.
        /// </summary>
        private Join FindEndToEndJoin(Line hostLine, Line otherLine, ElementHost other, long otherId, double gap)
        {
            // Ends must lie within the gap of each other and sideways off the host line by no more
            // than half the wider element.
            var inLineTolerance = Math.Max(_host.Width, other.Width) / 2;

            // The four end pairings are tried from host end 0 with other end 0 onward, and the
            // first that fits is returned.
            for (var hostEnd = 0; hostEnd < 2; hostEnd++)
            for (var otherEnd = 0; otherEnd < 2; otherEnd++)
            {
                var hostPoint = hostLine.GetEndPoint(hostEnd);
                var otherPoint = otherLine.GetEndPoint(otherEnd);
                // The part of the end-to-end vector square to the host line: its sideways offset.
                var offLine = (otherPoint - hostPoint) - hostLine.Direction * (otherPoint - hostPoint).DotProduct(hostLine.Direction);
                if (hostPoint.DistanceTo(otherPoint) > gap || offLine.GetLength() > inLineTolerance)
                    continue;

                var sameDirection = hostLine.Direction.DotProduct(otherLine.Direction) > 0;
                // The host end picks Start or End, swapped when the lines run opposite ways; the
                // Pos or Neg name follows whether they run the same way.
                var position = sameDirection
                    ? hostEnd == 0 ? ConnectionDirection.Start180Pos : ConnectionDirection.End180Pos
                    : hostEnd == 0 ? ConnectionDirection.End180Neg : ConnectionDirection.Start180Neg;
                var towardOther = (otherLine.GetEndPoint(1 - otherEnd) - otherPoint).Normalize();

                return new Join
                {
                    OtherId = otherId,
                    OtherLine = otherLine,
                    Point = hostPoint,
                    HostEnd = hostEnd,
                    OtherEnd = otherEnd,
                    Kind = ConnectionDirection.EndConnection,
                    TowardOther = towardOther,
                    Gap = hostPoint.DistanceTo(otherPoint),
                    Positions = new List<ConnectionDirection> { position },
                };
            }

            // No pair of ends meets: parallel lines that only lie side by side have no join.
            return null;
        }

        /// <summary>
        /// 0 or 1 when the parameter lies at that end of the line, -1 inside it, null past its ends.
        /// </summary>
        private static int? EndAt(double parameter, double length, double tolerance)
        {
            // With length 10 and tolerance 0.5: -0.6 gives null, 0.3 gives 0, 9.7 gives 1, 5 gives
            // -1. On a line shorter than twice the tolerance the start test runs first, so a
            // parameter within tolerance of both ends gives 0.
            if (parameter < -tolerance || parameter > length + tolerance)
                return null;
            if (parameter <= tolerance)
                return 0;
            if (parameter >= length - tolerance)
                return 1;
            return -1;
        }

        /// <summary>
        /// Host end on the other's side: T butt. Other's end on the host's side: T. Ends together: L,
        /// an L butt where the host stops short of the other's far face (s is where the lines cross
        /// along the host, so the host runs s past the crossing at its start, length - s at its end).
        /// Neither end: X.
        /// </summary>
        private static ConnectionDirection GetKind(int hostEnd, int otherEnd, double s, double hostLength, double otherHalfWidth)
        {
            if (hostEnd >= 0 && otherEnd >= 0)
            {
                // With host end 1, length 10 and other half-width 0.25: s = 9.9 leaves 0.1 past
                // the crossing, an L butt; s = 9.7 leaves 0.3, an L. A crossing past the host's
                // end gives a negative value and so an L butt.
                var hostPastCrossing = hostEnd == 0 ? s : hostLength - s;
                return hostPastCrossing >= otherHalfWidth - 1e-6
                    ? ConnectionDirection.LConnection
                    : ConnectionDirection.LButtConnection;
            }

            // The host ends on the other's line while the other runs on through it.
            if (hostEnd >= 0)
                return ConnectionDirection.TButtConnection;

            return otherEnd >= 0 ? ConnectionDirection.TConnection : ConnectionDirection.XConnection;
        }

        /// <summary>
        /// The end-and-side positions of a join at a host end: left or right of the host's direction
        /// (seen from its top) where the other element goes; a T butt lies on both sides.
        /// </summary>
        private List<ConnectionDirection> GetSidePositions(int hostEnd, ConnectionDirection kind, XYZ hostDirection, XYZ towardOther)
        {
            var positions = new List<ConnectionDirection>();
            // A join in the host's middle lies at no end, so it has no positions.
            if (hostEnd < 0)
                return positions;

            var left = hostEnd == 0 ? ConnectionDirection.StartLeft : ConnectionDirection.EndLeft;
            var right = hostEnd == 0 ? ConnectionDirection.StartRight : ConnectionDirection.EndRight;
            // A T butt's other element runs on across the host end, so it lies on both sides.
            if (kind == ConnectionDirection.TButtConnection)
            {
                positions.Add(left);
                positions.Add(right);
                return positions;
            }

            // Up is the column's width axis or any other host's height axis.
            var up = _host is StrColumnHost ? _host.WidthCurve.Direction : _host.HeightCurve.Direction;
            // Host along +x, up +z, other toward +y: x × y = z, the dot is 1, so left; toward -y
            // gives right. A direction along the host gives 0 and counts as left.
            positions.Add(hostDirection.CrossProduct(towardOther).DotProduct(up) >= 0 ? left : right);
            return positions;
        }

        private static bool IsJoinOfDirection(Join join, ConnectionDirection direction)
        {
            // Split-T directions are answered with the plain T and T butt joins; L, L butt, end
            // and X compare kinds exactly; the other direction groups below test only the host end
            // or, by default, the join's positions.
            switch (direction)
            {
                case ConnectionDirection.TConnection:
                case ConnectionDirection.STConnection:
                    return join.Kind == ConnectionDirection.TConnection;
                case ConnectionDirection.TButtConnection:
                case ConnectionDirection.STButtConnection:
                    return join.Kind == ConnectionDirection.TButtConnection;
                case ConnectionDirection.LConnection:
                case ConnectionDirection.LButtConnection:
                case ConnectionDirection.EndConnection:
                case ConnectionDirection.XConnection:
                    return join.Kind == direction;
                case ConnectionDirection.StartOfJoinedWall180Degree:
                    return join.Kind == ConnectionDirection.EndConnection && join.HostEnd == 0;
                case ConnectionDirection.EndOfJoinedWall180Degree:
                    return join.Kind == ConnectionDirection.EndConnection && join.HostEnd == 1;
                case ConnectionDirection.InStartEndTouchejointConnection:
                    return join.Kind == ConnectionDirection.EndConnection;
                case ConnectionDirection.InAngleOfJoinedEndings:
                    return join.Kind is ConnectionDirection.LConnection or ConnectionDirection.LButtConnection;
                // Any kind counts here, as long as the join sits at that host end.
                case ConnectionDirection.Start:
                    return join.HostEnd == 0;
                case ConnectionDirection.End:
                    return join.HostEnd == 1;
                case ConnectionDirection.StartAndEnd:
                case ConnectionDirection.StartEnd:
                case ConnectionDirection.StartOrEndConnection:
                case ConnectionDirection.AtEndpointConnection:
                    return join.HostEnd >= 0;
                default:
                    return join.Positions.Contains(direction);
            }
        }

        /// <summary>
        /// Free directions are answered in GetConnectionEnds by ends without joins, not through
        /// IsJoinOfDirection.
        /// </summary>
        private static bool IsFreeEndDirection(ConnectionDirection direction)
            => direction is ConnectionDirection.Free or ConnectionDirection.FreeEndPoint
                or ConnectionDirection.FreeStart or ConnectionDirection.FreeEnd;

        /// <summary>
        /// Ties go to the start.
        /// </summary>
        private static int NearestEnd(Line line, XYZ point)
            => point.DistanceTo(line.GetEndPoint(0)) <= point.DistanceTo(line.GetEndPoint(1)) ? 0 : 1;

        private EndConnectionData NewEndConnection(int end, long otherId, XYZ searchingDirection, double offset, XYZ towardOther)
        {
            // End 0 maps to Start, any other value to End.
            return new EndConnectionData
            {
                ConnectionEnd = end == 0 ? LayoutDirection.Start : LayoutDirection.End,
                ConnectedEndIndex = end,
                SearchingDirection = searchingDirection,
                ConnectToElementId = otherId,
                Offset = offset,
                DirectionFromIntersectionToConnectedElement = towardOther,
            };
        }

        /// <summary>
        /// The host's own axis (length, width or height) lying most along the vector, turned to its side.
        /// </summary>
        private XYZ GetDirectionByHostVectors(XYZ vector)
        {
            // Sorted by how far each axis lies along the vector; Last takes the most aligned, and
            // since the sort is stable a tie goes to the later axis: height over width over
            // length.
            var axis = new[] { _host.LengthCurve.Direction, _host.WidthCurve.Direction, _host.HeightCurve.Direction }
                .OrderBy(x => Math.Abs(x.DotProduct(vector))).Last();
            return VectorUtils.PickVector(axis, vector);
        }

        private XYZ GetSearchingDirection(Line mainLine, Line otherLine, XYZ point)
        {
            try
            {
                // A missing provider or one that throws gives null, which GetConnectionEnds passes
                // on as the searching direction and GetPlacingLocation turns into a null location.
                return _directionProvider?.Invoke(mainLine, otherLine, point, _host);
            }
            catch
            {
                return null;
            }
        }

        private FramingExtensions4D.Forms.SmartDetails.WorkShop.Location? GetPlacingLocation(Line mainLine, Join join)
        {
            try
            {
                var direction = GetSearchingDirection(mainLine, join.OtherLine, join.Point);
                // The direction is reduced to one Location of the host, with the rule's
                // ReverseBeam setting passed along; any failure gives null.
                return direction == null
                    ? null
                    : _host.GetSingleLocationFormDoubleLocationAndSearchingDirection(direction, _rule.DetailSettings.ReverseBeam, null);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// One measured join between the host and another element; all fields are set once when
        /// FindJoin or FindEndToEndJoin builds it.
        /// </summary>
        private sealed class Join
        {
            public long OtherId;
            public Line OtherLine;
            public XYZ Point;
            /// <summary>
            /// 0 or 1 for the host end at the join, -1 when the host is crossed in its middle;
            /// OtherEnd works likewise for the other element.
            /// </summary>
            public int HostEnd;
            public int OtherEnd;
            public ConnectionDirection Kind;
            public XYZ TowardOther;
            /// <summary>
            /// Distance between the meeting ends, used as the end connection's offset.
            /// </summary>
            public double Gap;
            /// <summary>
            /// Empty for joins in the host's middle; one side for most end joins, both sides for a
            /// T butt, one 180 position for an end connection.
            /// </summary>
            public List<ConnectionDirection> Positions;
        }
    }
}
