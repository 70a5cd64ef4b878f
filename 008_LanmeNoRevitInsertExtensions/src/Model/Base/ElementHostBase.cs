/*
 * Models a host element as three bounded lines along its length, height and width, and derives
 * from them the side planes, side lines, dimension lines and face-searching lines and directions
 * that placement code asks for by Location or ConnectionDirection. Derived classes set the three
 * curves and Center, and MoveDimensionLinesToPoint re-centres the curves so they cross at one
 * point, which the end-point-based side logic relies on. Each side is tied to one curve end: Top
 * and Bottom to the width curve's start and end, Left and Right to the height curve's start and
 * end, Front and Back to the length curve's start and end. The "by project" methods build
 * directions against the global Z axis and fall back to the curve-based results when no curve is
 * parallel to that direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Model.Interfaces;
using LanmeNo.Revit.InsertExtensions.Common.EqualityComparers;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.InsertExtensions.Model.Base
{
    public abstract class ElementHostBase : IMeasurable
    {
        /// <summary>
        /// The three curves are the host's axes; their lengths are the host's extents, and their
        /// end points lie on opposite faces when the curves are centred on the host.
        /// </summary>
        protected Line _lengthCurve;
        protected Line _heightCurve;
        protected Line _widthCurve;
        /// <summary>
        /// Built on the first call to GetSidePlanes and reused after that, so it reflects the
        /// curves as they were at that first call.
        /// </summary>
        Dictionary<Location, Plane> _sidePlanes;

        /// <summary>
        /// Set in the constructor; derived classes may use it to compare points.
        /// </summary>
        protected IEqualityComparer<XYZ> _pointEqualityComparer;

        public ElementHostBase()
        {
            _pointEqualityComparer = new PointEqualityComparer();
        }

        #region ==Properties==

        public Line LengthCurve
        {
            get => _lengthCurve;
            protected set { _lengthCurve = value; }
        }

        public Line HeightCurve
        {
            get => _heightCurve;
            protected set { _heightCurve = value; }
        }

        public Line WidthCurve
        {
            get => _widthCurve;
            protected set { _widthCurve = value; }
        }

        /// <summary>
        /// The sum of the three extents is never shorter than the box diagonal, so a line reaching
        /// this far both ways from a point inside the host leaves every face; for extents 2, 0.5
        /// and 0.3 the distance is 2.8.
        /// </summary>
        public double FaceSearchingDistance => HeightCurve.Length + WidthCurve.Length + LengthCurve.Length;

        /// <summary>
        /// A lazy iterator that reads the fields each time it is enumerated, so callers see the
        /// current curves in the order width, length, height.
        /// </summary>
        IEnumerable<Line> _dimensionLines
        {
            get
            {
                yield return _widthCurve;
                yield return _lengthCurve;
                yield return _heightCurve;
            }
        }

        #endregion

        #region ==IMeasurable Implementations==

        /// <summary>
        /// All three curves must be set before most methods here can run, since they read the
        /// curves directly.
        /// </summary>
        public bool HasMeasures => _lengthCurve != null &&
            _heightCurve != null &&
            _widthCurve != null;
        /// <summary>
        /// Set by derived classes; GetTopBottomPoint measures each curve point as an offset from
        /// it.
        /// </summary>
        public XYZ Center { get; protected set; }
        public abstract List<FaceAndTransfom> AllFaces { get; }
        public abstract BuiltInCategory Category { get; }
        #endregion

        #region ==Direction / YON/ JENERAL==


        /// <summary>
        /// Point and line rules on the sides, on the height and on horizontal side lines are laid
        /// out along the length curve, while end and vertical side rules use the height curve; any
        /// other rule gives null.
        /// </summary>
        public Line GetLayoutLine(SDRule rule)
        {
            if (rule.IsSidePointRule() || rule.IsHeightPointRule() ||
                rule.IsHorizontalSideLineRule() || rule.IsHeightLineRule())
                return _lengthCurve;
            else if (rule.IsEndPointRule() || rule.IsVerticalSideLineRule() ||
                rule.IsEndLineRule())
                return _heightCurve;
            return null;
        }

        /// <summary>
        /// Finds the curve whose direction matches the vector, taking the reversed curve when it
        /// points the other way, and shifts the layout line by half that curve's length along the
        /// vector.
        /// </summary>
        public Line GetSideLine(XYZ vector, Line layoutLine)
        {
            Line searchingLine;
            // Height is tested first, then width, then length; if no curve is parallel to the
            // vector the layout line is returned unmoved.
            if (_heightCurve.Direction.IsAlmostEqualTo(vector))
                searchingLine = _heightCurve;
            else if (_heightCurve.Direction.IsAlmostEqualTo(-vector))
                searchingLine = _heightCurve.ReverseLine();
            else if (_widthCurve.Direction.IsAlmostEqualTo(vector))
                searchingLine = _widthCurve;
            else if (_widthCurve.Direction.IsAlmostEqualTo(-vector))
                searchingLine = _widthCurve.ReverseLine();
            else if (_lengthCurve.Direction.IsAlmostEqualTo(vector))
                searchingLine = _lengthCurve;
            else if (_lengthCurve.Direction.IsAlmostEqualTo(-vector))
                searchingLine = _lengthCurve.ReverseLine();
            else
                return layoutLine;
            // With a layout line through the centre, moving half an extent lands it on the face;
            // for a height of 0.4 the shift is 0.2 along the vector.
            return layoutLine.MoveLine(searchingLine.Direction * (searchingLine.Length / 2));
        }

        /// <summary>
        /// Picks the curve that is moved onto the side, then delegates to the overload that does
        /// the move.
        /// </summary>
        public Line GetSideLine(Location location)
        {
            Line lineBase = null;

            // Top, Bottom, Right and Left all move the length curve; Front and Back move the
            // height curve; any other value leaves the base line null.
            switch (location)
            {
                case Location.Top:
                case Location.Bottom:
                    lineBase = LengthCurve;
                    break;
                case Location.Right:
                case Location.Left:
                    lineBase = LengthCurve;
                    break;
                case Location.Front:
                case Location.Back:
                    lineBase = HeightCurve;
                    break;
                default:
                    break;
            }
            // For TopBottom, LeftRight and FrontBack the overload returns a curve before it checks
            // the null base line.
            return GetSideLine(location, lineBase);
        }

        /// <summary>
        /// Moves a line so that its centre sits on the end point that the chosen Location is tied
        /// to.
        /// </summary>
        public Line GetSideLine(Location location, Line lineToMove)
        {
            XYZ sidePoint = null;
            switch (location)
            {
                case Location.Top:
                    sidePoint = WidthCurve.GetEndPoint(0);
                    break;
                case Location.Bottom:
                    sidePoint = WidthCurve.GetEndPoint(1);
                    break;
                case Location.Right:
                    sidePoint = HeightCurve.GetEndPoint(1);
                    break;
                case Location.Left:
                    sidePoint = HeightCurve.GetEndPoint(0);
                    break;

                case Location.Front:
                    sidePoint = LengthCurve.GetEndPoint(0);
                    break;
                case Location.Back:
                    sidePoint = LengthCurve.GetEndPoint(1);
                    break;
                // Combined locations have no single side point, so the length or height curve
                // itself is returned without a move.
                case Location.LeftRight:
                case Location.TopBottom:
                    return _lengthCurve;
                case Location.FrontBack:
                    return _heightCurve;
            }
            // A null line or an unmatched location yields null instead of a moved line.
            if (lineToMove == null || sidePoint == null)
                return null;

            // The vector runs from the line's centre to the side point, so the moved line is
            // centred on that point.
            var moveVector = sidePoint - lineToMove.GetCenter();

            return lineToMove.MoveLine(moveVector);

        }

        /// <summary>
        /// Returns the curve that measures across the given side: width for top and bottom, height
        /// for left and right, length for front and back; any other value throws.
        /// </summary>
        public Line GetDimensionLine(Location location)
        {

            switch (location)
            {
                case Location.Top:
                case Location.Bottom:
                case Location.TopBottom:
                    return _widthCurve;
                case Location.Right:
                case Location.Left:
                case Location.LeftRight:
                    return _heightCurve;
                case Location.Front:
                case Location.Back:
                case Location.FrontBack:
                    return _lengthCurve;
                default:
                    throw new Exception("Invalid location value.");
            }
        }

        /// <summary>
        /// Tests width, then length, then height for parallelism within 0.0001, so a direction
        /// parallel to more than one curve gets the first match; none parallel gives null.
        /// </summary>
        public Line GetDimensionLine(XYZ direction)
        {
            if (direction.IsParallel(WidthCurve.Direction, 0.0001))
                return WidthCurve;
            else if (direction.IsParallel(LengthCurve.Direction, 0.0001))
                return LengthCurve;
            else if (direction.IsParallel(HeightCurve.Direction, 0.0001))
                return HeightCurve;
            return null;
        }

        /// <summary>
        /// When the projected direction matches no curve, the result falls back to the plain
        /// location mapping.
        /// </summary>
        public Line GetDimensionLineByProject(Location location)
        {
            XYZ tempDirection = GetDirectionByProject(location);
            if (_dimensionLines.Any(l => l.Direction.AreParallel(tempDirection)) == false)
                return GetDimensionLine(location);
            return GetDimensionLine(tempDirection);
        }

        /// <summary>
        /// Finds a point for the given point on each curve's unbounded line and checks that each
        /// found point falls on the bounded curve.
        /// </summary>
        public bool IsPointInsideHost(XYZ point)
        {
            XYZ p1, p2, p3;
            p1 = LineUtils.GetPointOnLine(Line.CreateUnbound(HeightCurve.GetEndPoint(0), HeightCurve.Direction),  //line
                point); //point
            p2 = LineUtils.GetPointOnLine(Line.CreateUnbound(LengthCurve.GetEndPoint(0), LengthCurve.Direction),  //line
                point); //point
            p3 = LineUtils.GetPointOnLine(Line.CreateUnbound(WidthCurve.GetEndPoint(0), WidthCurve.Direction),  //line
                point); //point
            // All three checks must hold; a point found exactly at a curve end still counts, so
            // points on the faces are inside.
            return HeightCurve.Distance(p1).IsDoublesEqual(0) && LengthCurve.Distance(p2).IsDoublesEqual(0) && WidthCurve.Distance(p3).IsDoublesEqual(0);
        }
        /// <summary>
        /// Uses the same three points as IsPointInsideHost but asks whether any of them sits on an
        /// end of its curve.
        /// </summary>
        public bool IsPointOnHost(XYZ point)
        {
            XYZ p1, p2, p3;
            p1 = LineUtils.GetPointOnLine(Line.CreateUnbound(HeightCurve.GetEndPoint(0), HeightCurve.Direction),  //line
                point); //point
            p2 = LineUtils.GetPointOnLine(Line.CreateUnbound(LengthCurve.GetEndPoint(0), LengthCurve.Direction),  //line
                point); //point
            p3 = LineUtils.GetPointOnLine(Line.CreateUnbound(WidthCurve.GetEndPoint(0), WidthCurve.Direction),  //line
                point); //point                            
            // Any single match is enough, so a point in the plane of one face counts even when it
            // lies beyond the host along another axis.
            return HeightCurve.IsPointOnAnyEnd(p1) || LengthCurve.IsPointOnAnyEnd(p2) || WidthCurve.IsPointOnAnyEnd(p3);
        }

        #endregion

        #region ==PLANES==

        /// <summary>
        /// Builds six planes, each through the curve end its side is tied to, with normals pointing
        /// away from the box.
        /// </summary>
        public IEnumerable<Plane> GetSidePlanes()
        {
            // The cached planes are returned as they are, even if the curves have moved since.
            if (_sidePlanes != null)
                return _sidePlanes.Values;

            _sidePlanes = new Dictionary<Location, Plane>();
            // The top plane faces against the width direction at the width curve's start, matching
            // the Top searching direction -width.
            _sidePlanes.Add(Location.Top, PlaneUtils.NewPlane(-WidthCurve.Direction, WidthCurve.GetEndPoint(0)));
            _sidePlanes.Add(Location.Bottom, PlaneUtils.NewPlane(WidthCurve.Direction, WidthCurve.GetEndPoint(1)));
            _sidePlanes.Add(Location.Left, PlaneUtils.NewPlane(-HeightCurve.Direction, HeightCurve.GetEndPoint(0)));
            _sidePlanes.Add(Location.Right, PlaneUtils.NewPlane(HeightCurve.Direction, HeightCurve.GetEndPoint(1)));
            _sidePlanes.Add(Location.Front, PlaneUtils.NewPlane(-LengthCurve.Direction, LengthCurve.GetEndPoint(0)));
            _sidePlanes.Add(Location.Back, PlaneUtils.NewPlane(LengthCurve.Direction, LengthCurve.GetEndPoint(1)));
            return _sidePlanes.Values;
        }

        /// <summary>
        /// Only the six single sides are keyed, so TopBottom, LeftRight and FrontBack throw the
        /// ArgumentException.
        /// </summary>
        public Plane GetSidePlane(Location directionSearch)
        {
            if (_sidePlanes == null)
                GetSidePlanes();
            // GetSidePlanes above has filled the cache, so the lookup can run against it.
            if (_sidePlanes.ContainsKey(directionSearch))
                return _sidePlanes[directionSearch];
            throw new ArgumentException("Invalid side value");
        }

        /// <summary>
        /// Gives the plane which is on this host and nearest to the given line 
        /// </summary>
        /// <param name="line">Line should intersects the host, otherwise will give unexpected results</param>
        /// <returns>The plane on the host nearest to given line start point</returns>
        public Plane GetSidePlane(Line line)
        {
            // The loop keeps the side plane whose crossing with the line lies on the bounded line
            // and is closest to the line's start point; null is returned if no plane qualifies.
            IEnumerable<Plane> sides = GetSidePlanes();
            double distance = -1;
            XYZ startPointOfLine = line.GetEndPoint(0);
            XYZ lineSidePoint = null;
            Plane sidePlane = null;

            foreach (Plane plane in sides)
            {
                lineSidePoint = IntersectionUtils.LinePlaneIntersection(plane, line);
                // An intersection that lies on the infinite line but off the bounded segment is
                // discarded.
                if (lineSidePoint != null && line.Distance(lineSidePoint).IsDoublesEqual(0))
                {
                    double newDistance = startPointOfLine.DistanceTo(lineSidePoint);
                    // The -1 marks "nothing found yet"; with <= a later plane at an equal distance
                    // replaces the earlier one.
                    if (distance == -1 || newDistance <= distance)
                    {
                        distance = newDistance;
                        sidePlane = plane;
                    }
                }
            }
            return sidePlane;
        }

        #endregion

        #region ==Face Searching==

        /// <summary>
        /// Builds a bound line centred on the point, reaching FaceSearchingDistance both ways along
        /// the direction; for a unit direction its length is twice that distance.
        /// </summary>
        public virtual Line GetFaceSearchingLine(XYZ point, XYZ faceSearchingDirection)
        {
            var bound = Line.CreateBound(point - (faceSearchingDirection * FaceSearchingDistance),
                    point + (faceSearchingDirection * FaceSearchingDistance));

            return bound;
        }

        /// <summary>
        /// The rule's ReverseBeam setting is what chooses between the projected and the curve-based
        /// directions.
        /// </summary>
        public virtual IEnumerable<Line> GetFaceSearchingLines(XYZ point, Location location,SDRule rule)
        {
            List<XYZ> searchingDirections = GetFaceSearchingDirections(location, rule).ToList();
            return GetFaceSearchingLines(point, searchingDirections);
        }

        /// <summary>
        /// Builds one searching line per direction, in the order the directions come.
        /// </summary>
        public virtual IEnumerable<Line> GetFaceSearchingLines(XYZ point, IEnumerable<XYZ> faceSearchingDirections)
        {
            List<Line> lines = new List<Line>();
            foreach (XYZ v in faceSearchingDirections)
            {
                lines.Add(GetFaceSearchingLine(point, v));
            }
            return lines;
        }

        /// <summary>
        /// Returns the offset unchanged; derived classes may override it per insert direction.
        /// </summary>
        public virtual double GetOldSideOffset(Location insertDirection, double offset)
        {

            return offset;
        }

        /// <summary>
        /// Adds each curve's chosen point as an offset from Center, which gives a corner of the box
        /// when the curves are centred on Center.
        /// </summary>
        public XYZ GetHigestPoint()
        {

            return GetTopBottomPoint(x => x.GetHighestPoint());
        }

        public XYZ GetLowestPoint()
        {
            return GetTopBottomPoint(x => x.GetLowestPoint());
        }

        /// <summary>
        /// Each point is projected onto plane1 and then onto plane2, and near-duplicates within
        /// 0.0001 are dropped; when the two planes are perpendicular the results lie on their
        /// common line.
        /// </summary>
        protected Line GetDimensionLine(Plane plane1, Plane plane2, IEnumerable<XYZ> points)
        {
            List<XYZ> points2 = new List<XYZ>();
            foreach (var point in points)
            {
                XYZ projectedPoint = ProjectionUtils.PointProjectionOnPlane(plane1, point);
                // The second projection starts from the first result, so the order of the planes
                // matters unless they are perpendicular.
                projectedPoint = ProjectionUtils.PointProjectionOnPlane(plane2, projectedPoint);
                // Deduplication keeps points2 short before the two farthest-point passes in
                // GetBiggestLine.
                if (points2.Any(p => p.IsTwoPointsEqualByDoubleComparison(projectedPoint, 0.0001)) == false)
                    points2.Add(projectedPoint);
            }
            return GetBiggestLine(points2);
        }

        /// <summary>
        /// Projects the location line onto plane1 and then the result onto plane2, keeping its
        /// length along the planes' common direction.
        /// </summary>
        protected Line GetDimensionLineOnCenter(Plane plane1, Plane plane2, Line locationLine)
        {
            Line dimensionLine1 = ProjectionUtils.LineProjectationOnPlane(plane1, locationLine);
            Line dimensionLine2 = ProjectionUtils.LineProjectationOnPlane(plane2, dimensionLine1);
            return dimensionLine2;
        }

        /// <summary>
        /// Shifts each curve so its centre is on the point, which makes the curve ends lie on
        /// opposite faces through that point.
        /// </summary>
        protected void MoveDimensionLinesToPoint(XYZ point)
        {
            _lengthCurve = _lengthCurve.MoveLine(point - _lengthCurve.GetCenter());
            _widthCurve = _widthCurve.MoveLine(point - _widthCurve.GetCenter());
            _heightCurve = _heightCurve.MoveLine(point - _heightCurve.GetCenter());
        }
        /// <summary>
        /// Adds each projected line's centre as an offset from the origin; with origin (0,0,0) and
        /// centres (1,0,0), (0,2,0) and (0,0,3) the centre is (1,2,3).
        /// </summary>
        protected XYZ GetCenterPoint(Line projectedLength, Line projectedWidth, Line projectedHeight,
            XYZ projectionOrigin)
        {
            XYZ lengthLinePojMove = projectedLength.GetCenter() - projectionOrigin;
            XYZ heightLinePojMove = projectedWidth.GetCenter() - projectionOrigin;
            XYZ widthLinePojMove = projectedHeight.GetCenter() - projectionOrigin;
            XYZ newCenter = projectionOrigin
                 + lengthLinePojMove
                 + heightLinePojMove
                 + widthLinePojMove;
            return newCenter;
        }

        /// <summary>
        /// Two farthest-point passes find the longest span: for collinear points at 0, 5 and 2 the
        /// first pass from 0 reaches 5, and the second from 5 reaches 0.
        /// </summary>
        protected Line GetBiggestLine(IEnumerable<XYZ> points)
        {
            if (points.Count() == 0)
                return null;
            var first = points.First();
            // The first pass starts from the first point, and the second starts from the point
            // that the first pass found.
            XYZ firstPoint = GetFarestPoint(points.First(), points);
            XYZ secondPoint = GetFarestPoint(firstPoint, points);

            return Line.CreateBound(firstPoint, secondPoint);
        }

        /// <summary>
        /// Starts at the origin point with distance 0, so if all points coincide with it, the
        /// origin point itself is returned.
        /// </summary>
        protected XYZ GetFarestPoint(XYZ from, IEnumerable<XYZ> points)
        {
            XYZ farestpoint = from;
            double maxDistance = 0;
            foreach (var p in points)
            {
                var d = p.DistanceTo(from);
                // The strict comparison keeps the earliest point when several are equally far.
                if (d > maxDistance)
                {
                    maxDistance = d;
                    farestpoint = p;
                }
            }
            return farestpoint;
        }

        /// <summary>
        /// Sums the three curve points as offsets from Center, so each curve adds the component
        /// along its own axis.
        /// </summary>
        XYZ GetTopBottomPoint(Func<Line, XYZ> getLinePoint)
        {
            XYZ higestPointHeight = getLinePoint(HeightCurve) - Center;
            XYZ higestPointLength = getLinePoint(LengthCurve) - Center;
            XYZ higestPointWidth = getLinePoint(WidthCurve) - Center;

            // Center is added once, so the three offsets combine into one point instead of being
            // averaged.
            return Center + higestPointHeight + higestPointLength + higestPointWidth;
        }

        public abstract List<Element> GetElementsInBoundingBox();

        public abstract FaceAndTransfom GetFarestFace(Line searchingLine, out XYZ intersectionPoint);
        #endregion
        public abstract XYZ GetGravityPoint();

        /// <summary>
        /// For a vertical length curve the height and width directions act as up and left;
        /// otherwise up comes from the length curve and left is the negated cross product of length
        /// and up.
        /// </summary>
        public XYZ GetTopLeftDirectionConnectionLogic(out XYZ leftDirection)
        {
            var dimB = LengthCurve;
            XYZ upDirection;
            if (dimB.IsVertical())
            {
                upDirection = HeightCurve.Direction;
                leftDirection = WidthCurve.Direction;
            }
            else
            {
                upDirection = dimB.GetPerpendicularVectorToCurveUp();
                // Negating length × up gives up × length, which is perpendicular to both.
                leftDirection = dimB.Direction.CrossProduct(upDirection).Negate();
            }

            return upDirection;
        }

        /// <summary>
        /// Returns the lazy iterator itself, so the caller sees the curves as they are when it
        /// enumerates.
        /// </summary>
        public IEnumerable<Line> GetDefiningLines()
        {
            return _dimensionLines;
        }

        /// <summary>
        /// Maps each single side except Left to its first searching direction and returns the side
        /// whose direction equals searchDirection.
        /// </summary>
        public Location? GetSingleLocationFormDoubleLocationAndSearchingDirection(XYZ searchDirection, bool topByProject, Location? tJoinsSearchingDirection)
        {
            try
            {


                Dictionary<Location, XYZ> returnValues;
                if (topByProject)
                {
                    returnValues = new Dictionary<Location, XYZ>
                        {
                             { Location.Top,GetSearchingDirectionsByProject( Location.Top).FirstOrDefault() },
                               { Location.Bottom,GetSearchingDirectionsByProject(Location.Bottom).FirstOrDefault() },
                             { Location.Right, GetSearchingDirectionsByProject(Location.Right)
                            .FirstOrDefault() },  { Location.Front, GetSearchingDirectionsByProject(Location.Front)
                            .FirstOrDefault() },
                             { Location.Back, GetSearchingDirectionsByProject(Location.Back).FirstOrDefault() }
                            };
                }
                else
                {
                    returnValues = new Dictionary<Location, XYZ>
                        {
                               { Location.Top,GetSearchingDirections( Location.Top).FirstOrDefault() },
                               { Location.Bottom,GetSearchingDirections(Location.Bottom).FirstOrDefault() },
                             { Location.Right, GetSearchingDirections(Location.Right)
                            .FirstOrDefault() },
                               { Location.Front, GetSearchingDirections(Location.Front)
                            .FirstOrDefault() },
                             { Location.Back, GetSearchingDirections(Location.Back).FirstOrDefault() }
                            };
                }
                // Matches are checked in the dictionary's order and the first equal direction
                // wins; Left isn't in the map, so a left-facing direction matches nothing here.
                foreach (var returnValue in returnValues)
                {
                    if (searchDirection.IsVectorsEqual(returnValue.Value))
                        return returnValue.Key;
                }
            }
            catch { }
            // With no match, or after an exception in the block above, the T-join direction is
            // returned if given, otherwise null.
            if (tJoinsSearchingDirection != null)

                return tJoinsSearchingDirection;
            return null;
        }


        /// <summary>
        /// The rule's ReverseBeam setting is passed on as the topByProject flag.
        /// </summary>
        public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, SDRule rule)
        {
            return GetFaceSearchingDirections(location, rule.DetailSettings.ReverseBeam);
        }

        /// <summary>
        /// Lazy, so neither the projected nor the curve-based directions are computed until the
        /// result is enumerated.
        /// </summary>
        public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, bool topByProject)
        {
            IEnumerable<XYZ> ss;
            if (topByProject)
                ss = GetSearchingDirectionsByProject(location);
            else
                ss = GetSearchingDirections(location);
            foreach (var item in ss)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Yields the outward direction of each side, matching the normals of GetSidePlanes; a
        /// combined location yields both of its opposite directions, and any other value yields
        /// nothing.
        /// </summary>
        public IEnumerable<XYZ> GetSearchingDirections(Location location)
        {
            XYZ normal = _lengthCurve.Direction;
            switch (location)
            {
                case Location.Top:
                    yield return -_widthCurve.Direction;
                    break;
                case Location.Bottom:
                    yield return _widthCurve.Direction;
                    break;
                case Location.Right:
                    yield return _heightCurve.Direction;
                    break;
                case Location.Left:
                    yield return -_heightCurve.Direction;
                    break;
                case Location.Front:
                    yield return -normal;
                    break;
                case Location.Back:
                    yield return normal;
                    break;
                // Combined locations yield the outward direction of the first named side, then the
                // outward direction of the second.
                case Location.TopBottom:
                    yield return (-_widthCurve.Direction);
                    yield return (_widthCurve.Direction);
                    break;
                case Location.LeftRight:
                    yield return _heightCurve.Direction;
                    yield return -_heightCurve.Direction;
                    break;
                case Location.FrontBack:
                    yield return -normal;
                    yield return normal;
                    break;
            }
        }

        /// <summary>
        /// Uses the Z-based direction only when some curve is parallel to it; otherwise the
        /// curve-based directions are yielded.
        /// </summary>
        public IEnumerable<XYZ> GetSearchingDirectionsByProject(Location location)
        {
            var tempDirection = GetDirectionByProject(location);
            // Right, Bottom and Front take the projected direction as it is, while Left, Top and
            // Back take its negation.
            if (_dimensionLines.Any(l => l.Direction.AreParallel(tempDirection)) == false)
            {
                foreach (var item in GetSearchingDirections(location))
                {
                    yield return item;
                }
            }
            else
                switch (location)
                {
                    case Location.Right:
                    case Location.Bottom:
                    case Location.Front:
                        yield return tempDirection;
                        break;
                    case Location.Left:
                    case Location.Top:
                    case Location.Back:
                        yield return (-tempDirection);
                        break;
                    case Location.LeftRight:
                    case Location.FrontBack:
                    case Location.TopBottom:
                        yield return tempDirection;
                        yield return (-tempDirection);
                        break;
                }
        }

        /// <summary>
        /// Builds a side direction from the global Z axis instead of the curve directions; any
        /// value that isn't a side or a side pair throws.
        /// </summary>
        public XYZ GetDirectionByProject(Location location)
        {
            XYZ projectDirection;
            switch (location)
            {
                case Location.Right:
                case Location.Left:
                case Location.LeftRight:
                    // With a horizontal height curve, length × height is made to point upward; for
                    // length (1,0,0) and height (0,-1,0) the cross product (0,0,-1) becomes
                    // (0,0,1).
                    if (HeightCurve.Direction.Z.IsDoublesEqual(0))
                    {
                        var temp = LengthCurve.Direction.CrossProduct(HeightCurve.Direction);
                        projectDirection = new XYZ(temp.X, temp.Y, Math.Abs(temp.Z));
                    }
                    else
                        projectDirection = XYZ.BasisZ;
                    break;
                case Location.Top:
                case Location.Bottom:
                case Location.TopBottom:
                    // A length curve along +Z would give a zero cross product with Z, so the
                    // height curve is used instead; for length (1,0,0) the result is (0,-1,0).
                    projectDirection = LengthCurve.Direction.IsAlmostEqualTo(XYZ.BasisZ) ? HeightCurve.Direction.CrossProduct(XYZ.BasisZ) : LengthCurve.Direction.CrossProduct(XYZ.BasisZ);
                    break;
                case Location.Front:
                case Location.Back:
                case Location.FrontBack:
                    projectDirection = HeightCurve.Direction.IsAlmostEqualTo(XYZ.BasisZ) ? WidthCurve.Direction.CrossProduct(XYZ.BasisZ) : HeightCurve.Direction.CrossProduct(XYZ.BasisZ);
                    break;
                default:
                    throw new ArgumentException("Invalid location value");
            }

            return projectDirection;
        }

        /// <summary>
        /// Left and Right connections only handle Left, Right and LeftRight here; the directions
        /// come out opposite in sign to those of GetSearchingDirections for the same side.
        /// </summary>
        public XYZ GetFaceSearchingDirection(ConnectionDirection connectionDirection, Location location)
        {

            if (connectionDirection == ConnectionDirection.Left || connectionDirection == ConnectionDirection.Right)
                switch (location)
                {
                    case Location.Left:
                        return HeightCurve.Direction;
                    case Location.Right:
                    case Location.LeftRight:
                        return -HeightCurve.Direction;
                }
            // Front and Back connections return null for any location other than Front, Back or
            // FrontBack.
            if (connectionDirection == ConnectionDirection.Front || connectionDirection == ConnectionDirection.Back)
                switch (location)
                {
                    case Location.Front:
                        return LengthCurve.Direction;
                    case Location.Back:
                    case Location.FrontBack:
                        return -LengthCurve.Direction;
                    default:
                        return null;
                }
            // Left and Right connections whose location wasn't matched above reach this switch;
            // they aren't listed, so they get null.
            switch (connectionDirection)
            {
                case ConnectionDirection.BottomLeft:
                case ConnectionDirection.Bottom:
                case ConnectionDirection.BottomRight:
                    return -HeightCurve.Direction;
                case ConnectionDirection.Top:
                case ConnectionDirection.TopLeft:
                case ConnectionDirection.TopRight:
                    return HeightCurve.Direction;
            }
            return null;
        }

        /// <summary>
        /// Resolves the up and left directions first, then maps each connection to one of them, its
        /// negation or the length direction; unlisted connections get null.
        /// </summary>
        public XYZ GetFaceSearchingDirection(ConnectionDirection connectionDirection)
        {
            XYZ upDirection = GetTopLeftDirectionConnectionLogic(out XYZ leftDirection);
            switch (connectionDirection)
            {
                case ConnectionDirection.LeftSide:
                case ConnectionDirection.LeftFront:
                case ConnectionDirection.LeftEnd:
                    return leftDirection;
                case ConnectionDirection.RightSide:
                    return -leftDirection;
                case ConnectionDirection.Top:
                    return upDirection;
                case ConnectionDirection.Bottom:
                    return -upDirection;
                case ConnectionDirection.Left:
                    return upDirection;
                case ConnectionDirection.LeftBack:
                    return leftDirection;
                case ConnectionDirection.FrontEnd:
                    return -LengthCurve.Direction;
                case ConnectionDirection.BackEnd:
                    return LengthCurve.Direction;
                case ConnectionDirection.Front:
                    return -LengthCurve.Direction;
                default:
                    return null;
            }
        }
    }
}
