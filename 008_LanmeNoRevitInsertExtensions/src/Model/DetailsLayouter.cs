/*
 * Computes where details are placed on a host element for a smart-detail rule. Points are laid out
 * along a layout line, that line is repeated along an array line, and then, depending on the
 * rule's connection settings, the points are limited to, tagged with or filtered by connected,
 * intersecting, parallel or surrounding elements. The public LayoutPoints calls GetLayoutPoints,
 * which picks one strategy. Most strategies repeat through GetArrayedLayouts or GetArrayedPoints,
 * and GetDetailLayouts or GetDetailArrays turn axis settings into DetailsLayout descriptors that
 * DetailsLayout.LayoutPoints expands into points. LayoutPointsOnFace and GetPointsOnFace filter
 * points with face and ray tests against the host's faces and those of nearby elements. Settings
 * are read from the rule given to the constructor; the X axis settings object is shared with the
 * rule, and its LayoutDirection is switched and restored while end connections are laid out.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common;
using LanmeNo.Revit.InsertExtensions.Model.Connection;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.InsertExtensions.Model.Interfaces;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;
using Category=Autodesk.Revit.DB.Category;
using Location=LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using Element=Autodesk.Revit.DB.Element;
using Wall=Autodesk.Revit.DB.Wall;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Intersections;
using PointDetailInsertion=LanmeNo.Revit.InsertExtensions.Insertion.PointDetailInsertion;
using DetailsHostEndPointConnectionData=LanmeNo.Revit.InsertExtensions.Insertion.DetailsHostEndPointConnectionData;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DTOs;
using LanmeNo.Revit.InsertExtensions.Controllers;
using LanmeNo.Revit.Extentions.VB;
using CollectionUtils=LanmeNo.Utilities.CollectionUtils;
using Line=Autodesk.Revit.DB.Line;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace LanmeNo.Revit.InsertExtensions.Model
{
    /// <summary>
    /// Keeps only the constructor inputs and values read from them; each call builds its results
    /// fresh.
    /// </summary>
    public class DetailsLayouter : IDetailsLayouter
    {
        private readonly SDRule _rule;
        /// <summary>
        /// Same object as _rule.XAxis. ArrayLayoutEndConnectionPoints writes its LayoutDirection,
        /// and LayoutLines(Line) reads the direction through _rule.XAxis, so both see the change.
        /// </summary>
        private readonly XAxisSettings _layoutSettings;
        private readonly YAxisSettings _arraySettings;
        private readonly ConnTypeSettings _connectionSettings;
        private readonly ElementHostBase _elementHostBase;
        private readonly IIntersectionsFinder _intersectionsFinder;
        private readonly IConnectionFinder _connectionFinder;
        private readonly Document _doc;
        /// <summary>
        /// Categories treated as point based. When every connection category is in this set, each
        /// laid-out point searches for its own connected element instead of intersections being
        /// computed along the host length.
        /// </summary>
        private readonly HashSet<BuiltInCategory> _pointBasedCategories;

        /// <summary>
        /// Lays out and arrays points without regard to connections, then asks the intersections
        /// finder for a connection at each point. Points with no connection, or whose location is
        /// not on the connected element for this host and these connection settings, are dropped.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutWithConnectionEachPointSearchesForConnectedElement(Line layoutLine, Line arrayLine)
        {
            var layout = ArrayLayoutPoints(layoutLine, arrayLine);

            foreach (var item in layout)
            {
                // The returned tuple holds the connected element, its transform and the validator
                // for placing on the host side; null means nothing was found at this point.
                var val = _intersectionsFinder.FindConnection(item.LayoutLocation);

                if (val != null)
                {
                    item.ConnectToElement = new ConnectionToElement(val.Item1, ElementConnectionType.Standard) { Transform = val.Item2 };
                    item.PlaceOnHostSideValidator = val.Item3;
                }
            }

            // The result stays lazy, so the Where filters run when the caller enumerates. The
            // edits above already stuck because ArrayLayoutPoints returns a built list.
            return layout.Where(p => p.ConnectToElement?.ConnectTo != null)
                .Where(p => p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation, _elementHostBase, _connectionSettings, _elementHostBase.LengthCurve?.Direction));
        }

        /// <summary>
        /// Picks how the layout and array lines are limited to connected elements, based on the
        /// rule kind. An end rule wins over the others, and a rule that matches none gives an empty
        /// list.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPoints(Line layoutLine, Line arrayLine)
        {
            // True only for a height rule with DFFCWithAppropriateConnectionHeight. Such a rule is
            // sent to the width-and-height branch before the plain height branch can take it.
            var direction = _rule.ConnTypeSettings.ConnectionType == ConnectionType.DFFCWithAppropriateConnectionHeight && _rule.IsHeightRule();
            if (_rule.IsEndRule())
            {
                return ArrayLayoutConnectionPointsLimitLayoutToConnectedHeight(layoutLine, arrayLine);
            }
            else if (_rule.IsSideRule() || direction)
            {
                return ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthArrayToConnectedHeight(layoutLine, arrayLine);
            }
            else if (_rule.IsHeightRule())
            {
                return ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthReverseArrayToBeFromConnection(layoutLine, arrayLine);
            }

            return new List<PointDetailInsertion>();
        }

        /// <summary>
        /// For end rules. The layout line is cut to the height zone of each connected element found
        /// in the configured direction, then the points on each cut line are repeated along the
        /// full array line.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedHeight(Line layoutLine, Line arrayLine)
        {
            var connections = _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);

            var limiter = new LayoutAndArrayLinesLimiter(_doc, _rule);
            var connectionsWithLimitedLayoutLine = limiter.LimitLayoutToConnectedHeightZone(connections, new LayoutAndArrayLines(layoutLine, arrayLine));

            return LayoutThenArray(arrayLine, connectionsWithLimitedLayoutLine);
        }

        /// <summary>
        /// For height rules. The layout line is cut to each connection's width zone, and the array
        /// line is turned to run from the connected element, so rows start at the connection rather
        /// than at the array line's own start.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthReverseArrayToBeFromConnection(Line layoutLine, Line arrayLine)
        {
            var connections = _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);

            var limiter = new LayoutAndArrayLinesLimiter(_doc, _rule);
            var connectionsWithLimitedLayoutLine = limiter.LimitLayoutToConnectedWidthZone(connections, new LayoutAndArrayLines(layoutLine, arrayLine));

            var layout = new List<PointDetailInsertion>();
            foreach (var connectionWithLimitedLayoutAndArrayLine in connectionsWithLimitedLayoutLine)
            {
                // Depends on the connection, so it is rebuilt inside the loop for every
                // connection.
                var connectedArrayLine = limiter.ReverseArrayLineToBeFromConnectedElement(arrayLine, connectionWithLimitedLayoutAndArrayLine.Connection);
                var layoutPoints = LayoutPoints(connectionWithLimitedLayoutAndArrayLine.Lines.LayoutLine, connectionWithLimitedLayoutAndArrayLine.Connection);
                foreach (var p in layoutPoints)
                {
                    // Each point takes the rule's no-duplicate flag and start rotation before it
                    // is arrayed, so every copy made from it inherits them.
                    p.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;
                    p.Rotation = _rule.XAxis.StartLayoutRotate;
                    layout.AddRange(GetArrayedPoints(p, connectionWithLimitedLayoutAndArrayLine.Lines.LayoutLine, connectedArrayLine));
                }
            }
            return layout;
        }

        /// <summary>
        /// Shared tail of the end-rule path. For every connection it lays out points on the limited
        /// line centred on the connection point, copies the no-duplicate flag and start rotation
        /// onto each, and repeats each point along the unchanged array line.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutThenArray(Line arrayLine, List<ConnectionDataAndLines> connectionsWithLimitedLayoutLine)
        {
            var layout = new List<PointDetailInsertion>();

            foreach (var connectionWithLimitedLayoutAndArrayLine in connectionsWithLimitedLayoutLine)
            {
                foreach (PointDetailInsertion p in LayoutPoints(connectionWithLimitedLayoutAndArrayLine.Lines.LayoutLine, connectionWithLimitedLayoutAndArrayLine.Connection))
                {
                    p.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;
                    p.Rotation = _rule.XAxis.StartLayoutRotate;
                    layout.AddRange(GetArrayedPoints(p, connectionWithLimitedLayoutAndArrayLine.Lines.LayoutLine, arrayLine));
                }
            }

            return layout;
        }

        /// <summary>
        /// For side rules, and for height rules with the appropriate-height connection type. The
        /// layout line is cut to the connection's width zone and the array line to its height zone.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutConnectionPointsLimitLayoutToConnectedWidthArrayToConnectedHeight(Line layoutLine, Line arrayLine)
        {
            var connections = _connectionFinder.GetConnectedElements(_connectionSettings.ConnectionDirection);

            var limiter = new LayoutAndArrayLinesLimiter(_doc, _rule);
            var connectionsWithLimitedLayoutLine = limiter.LimitLayoutToConnectedWidthZone(connections, new LayoutAndArrayLines(layoutLine, arrayLine));

            var layout = new List<PointDetailInsertion>();
            foreach (var connectionWithLimitedLayoutAndArrayLine in connectionsWithLimitedLayoutLine)
            {
                var arrayOfTheConnectionLine = limiter.LimitArrayLineToConnectedHeightZone(arrayLine, connectionWithLimitedLayoutAndArrayLine.Connection);

                // A null array line means the connection's height zone gives no array range, so
                // that connection yields no points.
                if (arrayOfTheConnectionLine == null)
                    continue;

                var layoutPoints = LayoutPoints(connectionWithLimitedLayoutAndArrayLine.Lines.LayoutLine, connectionWithLimitedLayoutAndArrayLine.Connection);
                foreach (var p in layoutPoints)
                {
                    p.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;
                    p.Rotation = _rule.XAxis.StartLayoutRotate;
                    layout.AddRange(GetArrayedPoints(p, connectionWithLimitedLayoutAndArrayLine.Lines.LayoutLine, arrayOfTheConnectionLine));
                }
            }
            return layout;
        }

        /// <summary>
        /// Takes the document from the host element, so this overload needs an element host rather
        /// than the base type.
        /// </summary>
        public DetailsLayouter(ElementHost elementHost, SDRule rule, IIntersectionsFinder intersectionsFinder, IConnectionFinder connectionFinder)
            : this(elementHost, rule, elementHost.Element.CurrentProjectDocument, intersectionsFinder, connectionFinder)
        {

        }

        /// <summary>
        /// The connection finder may be left null. Only the connection-based paths and
        /// GetConnectionEndLayouts call it, so a layouter built without one must not be given rules
        /// that reach those paths.
        /// </summary>
        public DetailsLayouter(ElementHostBase elementHostBase, SDRule rule, Document doc, IIntersectionsFinder intersectionsFinder, IConnectionFinder connectionFinder = null)
        {
            _elementHostBase = elementHostBase;
            _rule = rule;
            _layoutSettings = _rule.XAxis;
            _arraySettings = _rule.YAxis;
            _connectionSettings = _rule.ConnTypeSettings;
            _intersectionsFinder = intersectionsFinder;
            _connectionFinder = connectionFinder;
            _doc = doc;
            _pointBasedCategories = new HashSet<BuiltInCategory> { BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs };
        }

        /// <summary>
        /// Public entry for a pair of layout and array lines. For a valid connection type, the
        /// points from GetLayoutPoints go to a StartEndPointLimitController, built from the layout
        /// line's ends and direction and the start and end offset limits, which adjusts them before
        /// they are returned.
        /// </summary>
        public IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine)
        {
            var points = GetLayoutPoints(layoutLine, arrayLine);

            if (_connectionSettings.ConnectionType.IsValidConnection())
            {
                var controller = new StartEndPointLimitController(layoutLine.GetEndPoint(0), layoutLine.GetEndPoint(1), layoutLine.Direction, _connectionSettings.StartOffsetLimit, _connectionSettings.EndOffsetLimit);
                points = controller.ControllStartEndPointsPositionByLimit(points);
            }

            return points;
        }

        /// <summary>
        /// Chooses a strategy from the connection settings; the first match wins. No valid
        /// connection gives plain arrayed points. Next come horizontal parallel elements, then end
        /// connection directions with categories, then connection directions with categories, then
        /// other valid types except the gap-based ones, again only with categories. Anything left,
        /// such as a gap-based type or an empty category list, gives an empty list.
        /// </summary>
        public IEnumerable<PointDetailInsertion> GetLayoutPoints(Line layoutLine, Line arrayLine)
        {
            if (!_connectionSettings.ConnectionType.IsValidConnection())
                return ArrayLayoutPoints(layoutLine, arrayLine);

            if (_connectionSettings.ConnectionType == ConnectionType.HorizontalParallelElement)
            {
                return ArrayLayoutPointsWhereHasParallelConnected(layoutLine, arrayLine);
            }
            else if (_connectionSettings.ConnectionDirection.IsEndConnection() && _connectionSettings.Categories.Any())
            {
                return ArrayLayoutEndConnectionPoints(layoutLine, arrayLine);
            }
            else if (_connectionSettings.ConnectionDirection.IsConnection() && _connectionSettings.Categories.Any())
            {
                return ArrayLayoutConnectionPoints(layoutLine, arrayLine);
            }
            else if (_connectionSettings.ConnectionType.IsValidConnection() && _connectionSettings.ConnectionType != ConnectionType.HorizontalGapIntersection && _connectionSettings.ConnectionType != ConnectionType.DFFCGapBased && _connectionSettings.Categories.Any())
            {
                // Within the last branch, surrounding-element intersections come first.
                // Point-based categories or non-intersection types come next, where each point
                // looks for its own connection. The rest use intersections along the host length
                // curve, not the passed layout line.
                if (_connectionSettings.ConnectionType == ConnectionType.FFVWithArroundIntersections)
                {
                    return ArrayLayoutWithArroundIntersections(layoutLine, arrayLine);
                }
                else if (_connectionSettings.Categories.All(c => _pointBasedCategories.Contains(c)) || _connectionSettings.ConnectionType.IsNonIntersectionConnectionType())
                {
                    return ArrayLayoutWithConnectionEachPointSearchesForConnectedElement(layoutLine, arrayLine);
                }
                else
                {
                    return ArrayedIntersectionPoints(_elementHostBase.LengthCurve, arrayLine);
                }
            }

            return new List<PointDetailInsertion>();
        }

        /// <summary>
        /// Returns layout lines instead of points. With a non-zero array line, the layout line is
        /// repeated along it. When the X axis is rotated 90 degrees the two lines swap roles, so
        /// the array line is laid out and repeated along the layout line. A null or zero-length
        /// array line gives the lines of a single layout.
        /// </summary>
        public IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine)
        {
            if (arrayLine != null && !arrayLine.ApproximateLength.IsDoublesEqual(0))
            {
                if (_layoutSettings.IsRotated90Degrees)
                    return ArrayLayoutLines(arrayLine, layoutLine);
                return ArrayLayoutLines(layoutLine, arrayLine);
            }
            else
            {
                return LayoutLines(layoutLine);
            }
        }

        /// <summary>
        /// Uses the direction currently held in the X axis settings, which
        /// ArrayLayoutEndConnectionPoints may have switched for the length of its loop.
        /// </summary>
        public IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine)
        {
            return GetDetailLayouts(layoutLine, _layoutSettings.LayoutDirection);
        }

        /// <summary>
        /// For each arrayed copy of the location line and each face searching vector of the host,
        /// projects the line onto the host faces in that direction and picks the farthest
        /// projection with GetFarestLine. Points are laid out on that line and tagged with the
        /// searching direction used.
        /// </summary>
        public IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine, Line arrayLine, Location searchingDirection)
        {
            var allLinesOnMainDirection = GetArrayedLayouts(locationLine, arrayLine);
            var faceSearchingVectors = _elementHostBase.GetFaceSearchingDirections(searchingDirection, _rule).ToList();

            List<Location> faceSearchingDirections = null;
            // Depth and Width are split into their two sides. The side is picked by the vector's
            // index, so these cases need at most two searching vectors.
            if (searchingDirection == Location.Depth)
            {
                faceSearchingDirections = new List<Location> { Location.Top, Location.Bot };
            }

            if (searchingDirection == Location.Width)
            {
                faceSearchingDirections = new List<Location> { Location.Left, Location.Right };
            }

            var allFaces = _elementHostBase.AllFaces;
            var points = new List<PointDetailInsertion>();
            foreach (var lineOnMainDirection in allLinesOnMainDirection)
            {
                for (int i = 0; i < faceSearchingVectors.Count; i++)
                {
                    var rightVector = faceSearchingVectors[i];
                    var linesOnAnotherDirections = GetLinesOnAboveFaces(allFaces, lineOnMainDirection, rightVector);
                    var linesFarestFromStartLocationLine = lineOnMainDirection.GetFarestLine(linesOnAnotherDirections);

                    // Overwrites the parameter itself, so later iterations and the points' tags
                    // use the last side picked.
                    if (faceSearchingDirections != null)
                        searchingDirection = faceSearchingDirections[i];


                    var pointsOnFace = GetPointsOnFace(linesFarestFromStartLocationLine, _rule.ConnTypeSettings.ConnectionDirection, searchingDirection);
                    pointsOnFace.ForEachExt(x =>
                        {
                            x.SearchingDirection = searchingDirection;
                        });

                    points.AddRange(pointsOnFace);
                }
            }

            return points;
        }

        /// <summary>
        /// Plain layout: repeats the layout line along the array line and lays out points on each
        /// copy. It returns a built list, so callers can edit the points in place.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutPoints(Line layoutLine, Line arrayLine)
        {
            var linesOnArray = GetArrayedLayouts(layoutLine, arrayLine);
            return LayoutPoints(linesOnArray);
        }

        /// <summary>
        /// For end connections. The connection finder supplies the connected ends, and every
        /// arrayed layout line is laid out once per end. Each point carries that end's searching
        /// direction, connected element and butt-join end data.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutEndConnectionPoints(Line layoutLine, Line arrayLine)
        {
            var linesOnArray = GetArrayedLayouts(layoutLine, arrayLine);

            var endLayouts = GetConnectionEndLayouts(_layoutSettings, _connectionSettings);
            // StartOrEndConnection uses only the first end the finder returns.
            if (_connectionSettings.ConnectionDirection == ConnectionDirection.StartOrEndConnection)
                endLayouts = endLayouts?.Take(1);

            // Null means GetConnectionEndLayouts did not ask the finder, because neither the MUL
            // direction nor a horizontal end connection applies.
            if (endLayouts == null)
                return Enumerable.Empty<PointDetailInsertion>();

            var points = new List<PointDetailInsertion>();

            foreach (var end in endLayouts)
            {
                // For end point rules with a fixed direction, the user's direction replaces the
                // end's own.
                if (_rule.IsEndPointRule() && _layoutSettings.LayoutDirection != LayoutDirection.MUL)
                {
                    end.ConnectionEnd = _layoutSettings.LayoutDirection;
                }

                // LayoutPoints(Line) reads the direction from the shared X axis settings. It is
                // therefore switched to this end's side for the inner loop and put back
                // afterwards. ConnectionEnd must have a value here.
                var directionToRestore = _layoutSettings.LayoutDirection;
                _layoutSettings.LayoutDirection = end.ConnectionEnd.Value;

                foreach (var p in LayoutPoints(linesOnArray))
                {
                    p.Rotation = _rule.XAxis.StartLayoutRotate;
                    p.DefaultSearchingDirection = end.SearchingDirection;
                    p.DefaultSearchingDistance = _elementHostBase.FaceSearchingDistance;
                    p.DoNotPlaceDetailInPointIfAnotherDetailExists = _rule.ConnTypeSettings.DoNotPlaceDetailInPointIfAnotherDetailExists;

                    // -1 marks an end with no connected element; such points get no
                    // ConnectToElement from this step.
                    if (end.ConnectToElementId != -1)
                        p.ConnectToElement = new ConnectionToElement(_doc.GetElement(ElementIdWrapper.Create(end.ConnectToElementId)), ElementConnectionType.ByHost);
                    p.HostConnectionEndData = new DetailsHostEndPointConnectionData
                    {
                        ConnectedEndIndex = end.ConnectedEndIndex,
                        IsButtJoin = true,
                        DirectionFromIntersectionToConnectedElement = end.DirectionFromIntersectionToConnectedElement
                    };
                    points.Add(p);
                }

                _layoutSettings.LayoutDirection = directionToRestore;
            }

            return points;
        }

        /// <summary>
        /// Lays points along every perimeter line of the host; the host must implement
        /// IPerimeterMeasurable or the cast throws. Each perimeter line gets its own array line:
        /// the host height curve moved by the offset from the host center to that line's center.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutPointsOnPerimeter()
        {
            var layoutLines = ((IPerimeterMeasurable)_elementHostBase).GetPerimeterLines();
            var arrayLines = layoutLines.Select(l => _elementHostBase.HeightCurve.MoveLine(l.GetCenter() - _elementHostBase.Center));

            return layoutLines.Zip(arrayLines, (l, a) => new
            {
                layout = l,
                array = a,
                points = ArrayLayoutPoints(l, a)
            })
            .SelectMany(q =>
            {
                q.points.ForEachExt(p =>
                                {
                                    // The cross product of the layout and array directions is
                                    // normal to the plane they span, and it becomes the searching
                                    // direction. The edit holds because ArrayLayoutPoints returns
                                    // a built list.
                                    p.DefaultSearchingDirection = q.layout.Direction.CrossProduct(q.array.Direction);
                                }
                            );
                return q.points;
            }).Select(ps => ps);
        }

        /// <summary>
        /// Repeats the layout line along the array line and returns the lines each copy's layout
        /// produces, not points.
        /// </summary>
        private IEnumerable<Line> ArrayLayoutLines(Line layoutLine, Line arrayLine)
        {
            var linesOnArray = GetArrayedLayouts(layoutLine, arrayLine);
            return LayoutLines(linesOnArray);
        }

        /// <summary>
        /// Concatenates the points of every line, in order, eagerly.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPoints(IEnumerable<Line> layoutLines)
        {
            var list = new List<PointDetailInsertion>();

            foreach (var layoutLine in layoutLines)
            {
                var ptrs = LayoutPoints(layoutLine);
                list.AddRange(ptrs);
            }

            return list;
        }

        private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, IEnumerable<ConnectionData> locations)
        {
            foreach (var locationOfPoint in locations)
            {
                foreach (var ptr in LayoutPoints(layoutLine, locationOfPoint))
                {
                    yield return ptr;
                }
            }
        }

        /// <summary>
        /// Moves the layout line, keeping its direction and length, so its center lands on the
        /// connection point, then lays out points on it and tags each with the connected element,
        /// searching direction and end data. Example: a center at (5,0,0) and a connection at
        /// (7,1,0) shift the line by (2,1,0). The method is lazy, so the tags are applied on
        /// enumeration.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, ConnectionData connection)
        {
            var layoutLineCenter = layoutLine.GetCenter();
            var cc = layoutLine.MoveLine(connection.Point - layoutLineCenter);

            foreach (var ptr in LayoutPoints(cc))
            {
                ptr.ConnectToElement = new ConnectionToElement(_doc.GetElement(ElementIdWrapper.Create(connection.ConnectToElementId)), ElementConnectionType.ByHost);
                ptr.SearchingDirection = connection.ConnectionDirection;
                ptr.ConnectedElementDirectionFromConnection = connection.ConnectedElementDirectionFromConnection;
                ptr.HostConnectionEndData = new DetailsHostEndPointConnectionData()
                {
                    ConnectedEndIndex = connection.ConnectedEndIndex,
                    ConnectedEndIndexForWritingStartEnd = connection.ConnectedEndIndexForWritingStartEnd,
                    OtherConnectedElementEndIndex = connection.OtherConnectedElementEndIndex,
                    DirectionFromIntersectionToConnectedElement = connection.DirectionFromIntersectionToConnectedElementByMainElementVectors,
                    ConnectionType = connection.ConnectionType
                };
                yield return ptr;
            }
        }

        private IEnumerable<Line> LayoutLines(IEnumerable<Line> layoutLines)
        {
            var list = new List<Line>();

            foreach (var layoutLine in layoutLines)
            {
                var ptrs = LayoutLines(layoutLine);
                list.AddRange(ptrs);
            }

            return list;
        }

        /// <summary>
        /// Runs GetDetailLayouts with the current X axis direction and expands the descriptors into
        /// points.
        /// </summary>
        private IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine)
        {
            var resultedLayouts = GetDetailLayouts(layoutLine);
            return DetailsLayout.LayoutPoints(resultedLayouts);
        }

        private IEnumerable<PointDetailInsertion> LayoutPointForCurve(Curve layoutCurve)
        {
            return Enumerable.Empty<PointDetailInsertion>();
        }

        /// <summary>
        /// Takes the layout direction from the rule's X axis and passes the reverse of the line
        /// direction to DetailsLayout.LayoutLines.
        /// </summary>
        private IEnumerable<Line> LayoutLines(Line layoutLine)
        {
            var resultedLayouts = GetDetailLayouts(layoutLine, _rule.XAxis.LayoutDirection);
            return DetailsLayout.LayoutLines(resultedLayouts, -layoutLine.Direction);
        }

        /// <summary>
        /// Turns the X axis settings into DetailsLayout descriptors for one line: start point, step
        /// direction, count, spacing, side offset, offset from start and rotation. Any exception
        /// inside, for example from a line or gravity point that cannot be read, yields an empty
        /// list instead.
        /// </summary>
        private IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine, LayoutDirection layoutDirection)
        {
            XYZ startPoint = null;
            XYZ direction = null;
            double offsetDistance = 0;

            double spacing = _layoutSettings.FixedMaximalDistance;

            int total = _layoutSettings.FixedNumberInteger;
            var sideOffset = _layoutSettings.SideOffset;
            double angle = 0;
            try
            {
                var ptrs = new List<DetailsLayout>();
                switch (layoutDirection)
                {
                    case LayoutDirection.Middle:
                        var precisionManager = new DetailsLayoutPrecisionManager(_layoutSettings.LayoutPrecision);

                        if (_layoutSettings.LayoutRule == LayoutRule.RelativeSpacingIntegerEqual)
                        {
                            // Relative rule: spacing is a fraction of the line length, so 0.25 of
                            // an 8-unit line gives 2. Spacing and side offset then both pass
                            // through the precision manager.
                            spacing = _layoutSettings.RelativeToLength * layoutLine.ApproximateLength;
                            spacing = precisionManager.Apply(spacing);
                            sideOffset = precisionManager.Apply(sideOffset);
                        }

                        direction = layoutLine.Direction;
                        angle = _layoutSettings.StartLayoutRotate;
                        // Centers the run on the host gravity point projected onto the line. It
                        // steps back floor(total/2) spacings, then forward half a spacing when
                        // total is even. Example with total 4 and spacing 2: back 4, forward 1, so
                        // the start is 3 before the center, half of the 6 that four points span.
                        // Total 3 gives back 2 and no shift.
                        startPoint = layoutLine.Project(_elementHostBase.GetGravityPoint()).XYZPoint - (Math.Floor((double)(total / 2)) * spacing * direction);
                        startPoint += (1 - total % 2) * 0.5 * spacing * direction;
                        break;
                    case LayoutDirection.DirectionMiddle:
                    case LayoutDirection.LineMiddle:
                    case LayoutDirection.Center:
                        direction = layoutLine.Direction;
                        angle = _layoutSettings.StartLayoutRotate;
                        startPoint = layoutLine.GetCenter() - (Math.Floor((double)(total / 2)) * spacing * direction);
                        // Line-based rules always step back a further half spacing, whatever the
                        // count; other rules use the same even-count correction as Middle.
                        if (_rule.IsLineBasedRule())
                        {
                            startPoint -= 0.5 * spacing * direction;
                        }
                        else
                        {
                            startPoint += (1 - total % 2) * 0.5 * spacing * direction;
                        }

                        break;
                    case LayoutDirection.StartPoint:
                        direction = layoutLine.Direction;
                        angle = _layoutSettings.StartLayoutRotate;
                        startPoint = layoutLine.GetEndPoint(0);
                        // The start offset read from the settings goes to the DetailsLayout and is
                        // not added to startPoint.
                        offsetDistance = _layoutSettings.GetStartOffsetDistance(layoutLine);

                        if (_layoutSettings.LayoutRule == LayoutRule.FixedSpacingMaxIntegerEqual)
                        {
                            var allDistance = (layoutLine.GetEndPoint(0) + layoutLine.Direction * offsetDistance).DistanceTo(layoutLine.GetEndPoint(1));
                            // Max-count rule: the count is how many spacings fit after the start
                            // offset, plus one. Example: length 10, start offset 1, spacing 2
                            // gives 9/2, floored to 4, so 5 points.
                            total = (int)Math.Floor(allDistance / spacing) + 1;
                        }
                        break;
                    case LayoutDirection.EndPoint:
                        // Runs from the end point back toward the start, using the end rotation
                        // and end offset. The max-count rule is then measured from the offset end
                        // point to the start.
                        direction = -layoutLine.Direction;
                        angle = _layoutSettings.EndLayoutRotate;
                        startPoint = (layoutLine.GetEndPoint(1));
                        offsetDistance = _layoutSettings.GetEndOffsetDistance(layoutLine);

                        if (_layoutSettings.LayoutRule == LayoutRule.FixedSpacingMaxIntegerEqual)
                        {
                            var allDistance = (layoutLine.GetEndPoint(1) - layoutLine.Direction * offsetDistance).DistanceTo(layoutLine.GetEndPoint(0));
                            total = (int)Math.Floor(allDistance / spacing) + 1;
                        }
                        break;
                    // Start-and-end layouts are handled entirely by GetStartEndDetailLayout and
                    // returned here, skipping the single descriptor below.
                    case LayoutDirection.StartEndPoint:
                        var started = _layoutSettings.GetStartOffsetDistance(layoutLine);
                        var ended = _layoutSettings.GetEndOffsetDistance(layoutLine);

                        var layouts = GetStartEndDetailLayout(_layoutSettings.LayoutRule, layoutLine, null, total, spacing, sideOffset, started, ended, true);

                        ptrs.AddRange(layouts);

                        return ptrs;
                    default:
                        break;
                }

                ptrs.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, startPoint, direction, total, spacing, sideOffset, offsetDistance, angle));

                return ptrs;
            }
            catch
            {
                // Any failure drops the whole layout for this line.
                return new List<DetailsLayout>();
            }
        }

        private IEnumerable<DetailsLayoutOnCurve> GetDetailLayoutsForCurve(Curve layoutCurve, LayoutDirection layoutDirection)
        {
            return Enumerable.Empty<DetailsLayoutOnCurve>();
        }

        /// <summary>
        /// Array-axis counterpart of GetDetailLayouts, reading the Y axis settings. The rotation is
        /// always 0, and the side offset comes from the host for the X axis location and the Y side
        /// offset.
        /// </summary>
        private IEnumerable<DetailsLayout> GetDetailArrays(Line arrayLine, Line layoutLine, LayoutDirection arrayDirection)
        {
            XYZ startPoint = null;
            XYZ direction = null;
            double offsetDistance = 0;

            double spacing = _arraySettings.YFixedMaximalDistance;

            int total = _arraySettings.YFixedNumberInteger;
            var sideOffset = _elementHostBase.GetOldSideOffset(_rule.XAxis.Location, _rule.YAxis.YSideOffset);
            var precisionManager = new DetailsLayoutPrecisionManager(_arraySettings.LayoutPrecision);
            try
            {
                var ptrs = new List<DetailsLayout>();
                switch (arrayDirection)
                {
                    case LayoutDirection.Middle:
                        if (_arraySettings.YLayoutRule == LayoutRule.RelativeSpacingIntegerEqual)
                        {
                            spacing = _arraySettings.RelativeToLength * arrayLine.ApproximateLength;

                            spacing = precisionManager.Apply(spacing);
                            sideOffset = precisionManager.Apply(sideOffset);
                        }
                        direction = arrayLine.Direction;
                        // Middle centers on the host gravity point itself, not a projection, with
                        // the same even-count correction as the layout axis. GetArrayedLayouts
                        // uses only each point's component along the array direction.
                        startPoint = _elementHostBase.GetGravityPoint() - (Math.Floor((double)(total / 2)) * spacing * direction);
                        startPoint += (1 - total % 2) * 0.5 * spacing * direction;
                        break;
                    case LayoutDirection.DirectionMiddle:
                    case LayoutDirection.Center:
                        direction = arrayLine.Direction;
                        // Center directions center on the layout line's center, which
                        // GetArrayedLayouts has also made the array line's center.
                        startPoint = layoutLine.GetCenter() - (Math.Floor((double)(total / 2)) * spacing * direction);
                        startPoint += (1 - total % 2) * 0.5 * spacing * direction;
                        break;
                    case LayoutDirection.StartPoint:
                        direction = arrayLine.Direction;
                        startPoint = arrayLine.GetEndPoint(0);
                        offsetDistance = _arraySettings.GetStartYOffsetDistance(arrayLine);
                        break;
                    case LayoutDirection.EndPoint:
                        direction = -arrayLine.Direction;
                        startPoint = arrayLine.GetEndPoint(1);
                        offsetDistance = _arraySettings.GetEndYOffsetDistance(arrayLine);
                        break;
                    case LayoutDirection.StartEndPoint:
                        var started = _arraySettings.GetStartYOffsetDistance(arrayLine);
                        var ended = _arraySettings.GetEndYOffsetDistance(arrayLine);

                        // Arguments go in array-then-layout order, so inside
                        // GetStartEndDetailLayout the parameter named layoutLine holds the array
                        // line and arrayLine holds the layout line.
                        ptrs.AddRange(GetStartEndDetailLayout(_arraySettings.YLayoutRule, arrayLine, layoutLine, total, spacing, sideOffset, started, ended, false));

                        return ptrs;
                    default:
                        break;
                }

                ptrs.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, startPoint, direction, total, spacing, sideOffset, offsetDistance, 0));

                return ptrs;
            }
            catch
            {
                return new List<DetailsLayout>();
            }
        }

        /// <summary>
        /// Builds descriptors that fill the part of the line between the start and end offsets; a
        /// 12-unit line with offsets of 1 and 1 gives a 10-unit span. isLayout selects whether the
        /// SpacingIntegerEqual case recurses into the layout axis or the array axis.
        /// </summary>
        private IEnumerable<DetailsLayout> GetStartEndDetailLayout(LayoutRule layoutRule, Line layoutLine, Line arrayLine, int total, double spacing, double layoutMove, double startOffset, double endOffset, bool isLayout)
        {
            var startPoint = layoutLine.GetEndPoint(0) + layoutLine.Direction * startOffset;
            var endPoint = layoutLine.GetEndPoint(1) - layoutLine.Direction * endOffset;
            Line detailbasedLength;
            // When the offsets meet, a span 0.02 long around the point is used, because
            // Line.CreateBound rejects lines shorter than Revit's tolerance. The descriptors still
            // get the original start and end points.
            if (startPoint.IsAlmostEqualTo(endPoint))
                detailbasedLength = Line.CreateBound(startPoint - layoutLine.Direction * 0.01, endPoint + layoutLine.Direction * 0.01);
            else
                detailbasedLength = Line.CreateBound(startPoint, endPoint);

            var ptrs = new List<DetailsLayout>();

            switch (layoutRule)
            {
                case LayoutRule.MaximalSpacingIntegerEqual:
                    // Fixed count spread over the span: 5 points on 8 units gives a spacing of 2.
                    // A count of 0 or 1 uses the whole length as the spacing.
                    double calculatedSpacing = total <= 1 ? detailbasedLength.Length : detailbasedLength.Length / (total - 1);
                    var len = new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, startPoint, endPoint, total, calculatedSpacing, layoutMove, 0, 0, _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate);

                    ptrs.Add(len);
                    break;
                case LayoutRule.SpacingIntegerEqual:
                    // Combines a StartPoint layout and an EndPoint layout on the same line. For
                    // arrays the arguments are swapped back, so GetDetailArrays receives the array
                    // line first.
                    if (isLayout)
                        ptrs.AddRange(GetDetailLayouts(layoutLine, LayoutDirection.StartPoint));
                    else
                        ptrs.AddRange(GetDetailArrays(layoutLine, arrayLine, LayoutDirection.StartPoint));

                    if (isLayout)
                        ptrs.AddRange(GetDetailLayouts(layoutLine, LayoutDirection.EndPoint));
                    else
                        ptrs.AddRange(GetDetailArrays(layoutLine, arrayLine, LayoutDirection.EndPoint));
                    break;
                case LayoutRule.FixedSpacingMinIntegerEqual:
                    // Minimum spacing rule: the span is split into the fewest equal gaps no wider
                    // than the spacing, and one more point than gaps is placed. Example: span 9
                    // and spacing 2 give ceil(4.5) = 5 gaps of 1.8, so 6 points.
                    var count = (int)Math.Ceiling(detailbasedLength.Length / spacing);
                    var sp = detailbasedLength.Length / count;

                    ptrs.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, startPoint, endPoint, count + 1, sp, layoutMove, 0, 0, _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate));
                    break;
                case LayoutRule.FixedSpacingMaxIntegerEqual:
                    // Maximum count rule keeps the given spacing: span 9 and spacing 2 give
                    // floor(4.5) + 1 = 5 points.
                    var count2 = (int)Math.Floor(detailbasedLength.Length / spacing) + 1;

                    ptrs.Add(new DetailsLayout(_connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists, startPoint, endPoint, count2, spacing, layoutMove, 0, 0, _layoutSettings.StartLayoutRotate, _layoutSettings.EndLayoutRotate));
                    break;
            }

            return ptrs;
        }

        /// <summary>
        /// Returns one copy of the layout line per array position. The array line is first moved so
        /// its center meets the layout line's center. Positions are computed along it, and each
        /// copy is the layout line shifted by the signed distance from the layout center to that
        /// position, measured along the array direction. Example: a position 3 units along the
        /// array direction gives the layout line moved by 3 times that direction.
        /// </summary>
        private IEnumerable<Line> GetArrayedLayouts(Line layoutLine, Line arrayLine)
        {
            var layoutCenter = layoutLine.GetCenter();
            var arrayCenter = arrayLine.GetCenter();

            XYZ centerMoveVector = layoutCenter - arrayCenter;
            var alteredArray = arrayLine.MoveLine(centerMoveVector);

            var resultedPlaces = DetailsLayout.LayoutPoints(GetDetailArrays(alteredArray, layoutLine, _arraySettings.YLayoutDirection).ToList());
            var layouts = new List<Line>();

            foreach (var ptr in resultedPlaces)
            {
                var distance = layoutCenter.GetDistanceInVerctorWithSign(ptr.LayoutLocation, arrayLine.Direction);

                var moveVector = distance * arrayLine.Direction;
                var moved = layoutLine.MoveLine(moveVector);
                layouts.Add(moved);
            }

            return layouts;
        }

        /// <summary>
        /// Single-point form with no side offset.
        /// </summary>
        private IEnumerable<PointDetailInsertion> GetArrayedPoints(PointDetailInsertion layoutedPoint, Line locationLine, Line arrayLine)
        {
            return GetArrayedPoints(new List<PointDetailInsertion> { layoutedPoint }, locationLine, arrayLine);
        }

        private IEnumerable<PointDetailInsertion> GetArrayedPoints(IEnumerable<PointDetailInsertion> layoutedPoints, Line locationLine, Line arrayLine)
        {
            return GetArrayedPoints(layoutedPoints, locationLine, arrayLine, 0);
        }

        /// <summary>
        /// Copies every given point once per arrayed copy of the layout line. Each copy is
        /// translated by the vector from the original line's start to that copy's start, and the
        /// vector is recorded as Translation. Only copies are returned, never the input points
        /// themselves.
        /// </summary>
        private IEnumerable<PointDetailInsertion> GetArrayedPoints(IEnumerable<PointDetailInsertion> layoutedPoints, Line layoutLine, Line arrayLine, double sideOffset)
        {
            var start = layoutLine.GetEndPoint(0);
            // The side offset slides the line along itself before arraying. Translations are still
            // measured from the unmoved start, so each copy is also shifted by that offset; 0.5
            // moves every copy 0.5 along the layout direction.
            var secondLine = layoutLine.MoveLine(sideOffset * layoutLine.Direction);
            var linesOnArray = GetArrayedLayouts(secondLine, arrayLine);

            var points = new List<PointDetailInsertion>();
            foreach (var lineOnArray in linesOnArray)
            {
                var moveVector = lineOnArray.GetEndPoint(0) - start;
                var newPoints = layoutedPoints.Select((di) =>
                {
                    // Copies keep the original's settings; only location and translation change,
                    // so one input point serves every row.
                    var p = (PointDetailInsertion) di.GetCopy();
                    p.SetLayoutLocation(di.LayoutLocation + moveVector);
                    p.Translation = moveVector;
                    return p;
                });

                points.AddRange(newPoints);
            }

            return points;
        }

        /// <summary>
        /// Surrounding-element intersections come from the finder already paired with their own
        /// layout lines, and each is repeated along the shared array line.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutWithArroundIntersections(Line layoutLine, Line arrayLine)
        {
            var points = _intersectionsFinder.FindIntersectionsWithArroundElements();
            var result = new List<PointDetailInsertion>();
            foreach (var point in points)
            {
                result.AddRange(GetArrayedPoints(point.Insertion, point.LayoutLine, arrayLine));
            }

            return result;
        }

        /// <summary>
        /// Builds one point per intersection on the host plane, in order of the tuple's fifth item.
        /// Each point is connected by host to the intersected element, with that element's
        /// transform and side validator.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayedIntersectionPoints(Line lengthLine, Line arrayLine)
        {
            var points = _intersectionsFinder.FindIntersectionsOnPlane()
                .OrderBy(x => x.Item5);

            var pointDetails = new List<PointDetailInsertion>();
            foreach (var point in points)
            {
                var pt = new PointDetailInsertion(point.Item1, _connectionSettings.DoNotPlaceDetailInPointIfAnotherDetailExists)
                {
                    Rotation = _layoutSettings.StartLayoutRotate,
                    ConnectToElement = new ConnectionToElement(point.Item2, ElementConnectionType.ByHost)
                    {
                        Transform = point.Item3
                    },
                    PlaceOnHostSideValidator = point.Item4
                };
                pointDetails.Add(pt);

                // For real-intersection rules, each point gets one searching vector per host face
                // direction. Each vector carries a distance that reaches the farther end of the
                // tuple's sixth item, a line, along that vector.
                if (_rule.IsRealIntersection())
                {
                    var reverse = _rule.DetailSettings.ReverseBeam || pt.TopByProject;
                    var rightFaces = _elementHostBase.GetFaceSearchingDirections(_rule.XAxis.Location, reverse).ToList();
                    pt.DefaultSearchingDirections = new List<Tuple<XYZ, double>>();
                    foreach (var face in rightFaces)
                    {
                        var vector = point.Item6.Direction.PickVector(face);
                        var start = pt.LayoutLocation.GetDistanceInVerctorWithSign(point.Item6.GetEndPoint(0), vector);
                        var end = pt.LayoutLocation.GetDistanceInVerctorWithSign(point.Item6.GetEndPoint(1), vector);
                        // Signed distances to both ends along the vector; the larger one is kept,
                        // and any value at or below zero becomes 0. Example: -1 and 3 give 3,
                        // while -2 and -0.5 give 0.
                        var max = DoubleUtilities.GetMax(new[] { start, end });

                        if (max.IsLessOrEqual(0))
                            max = 0;

                        pt.DefaultSearchingDirections.Add(new Tuple<XYZ, double>(vector, max));
                    }
                }
            }

            // Point-based intersection types keep exactly one point per intersection. Other types
            // repeat the points along the array line, shifted by the X axis side offset, and keep
            // only the copies that still lie on their connected element.
            if (_connectionSettings.ConnectionType.IsConnectedByIntersectionPointBased() || _connectionSettings.ConnectionType == ConnectionType.DIRDPFPointBased)
                return pointDetails;

            return GetArrayedPoints(pointDetails, lengthLine, arrayLine, _layoutSettings.SideOffset)
                .Where(p => p.ConnectToElement.IsOnConnectionElement(p.LayoutLocation, _elementHostBase.GetFaceSearchingDirection(_connectionSettings.ConnectionDirection), _connectionSettings, _elementHostBase.LengthCurve?.Direction));
        }

        /// <summary>
        /// Iterator, so the parallel search runs only when the result is enumerated. With no
        /// parallel element above or below it yields nothing. Otherwise every plain layout point is
        /// connected by host to the first parallel element found, using that tuple's fifth item as
        /// the transform.
        /// </summary>
        private IEnumerable<PointDetailInsertion> ArrayLayoutPointsWhereHasParallelConnected(Line layoutLine, Line arrayLine)
        {
            var parallels = _intersectionsFinder.FindParallelBelowOrAbove();
            if (parallels.Any())
            {
                foreach (var layoutedPoints in ArrayLayoutPoints(layoutLine, arrayLine))
                {
                    layoutedPoints.ConnectToElement = new ConnectionToElement(parallels.First().Item1, ElementConnectionType.ByHost) { Transform = parallels.First().Item5 };
                    yield return layoutedPoints;
                }
            }
        }

        /// <summary>
        /// Lays out points on a line projected onto a face and keeps those confirmed by face tests
        /// for the connection direction. Connection directions keep points on the host's own faces
        /// with nothing crossed along the search vector. End and BothEnds keep points confirmed on
        /// faces of elements in the host's bounding box. The rest need both, unless the other faces
        /// give nothing, in which case own-face points are enough.
        /// </summary>
        private IEnumerable<PointDetailInsertion> GetPointsOnFace(Line lineOnFace, ConnectionDirection connectionDirection, Location searchingDirection)
        {
            var points = LayoutPoints(lineOnFace);

            var allFaces = _elementHostBase.AllFaces;

            var searchingVector = _elementHostBase.GetFaceSearchingDirection(connectionDirection, searchingDirection) * _rule.ConnTypeSettings.MaximalSearchingDistance;

            XYZ searchingVectorByMin = null;
            List<Tuple<XYZ, XYZ>> gapPoints = null;
            // A positive minimal distance with a gap-based type enables a first pass that lets a
            // point sit up to that distance off a face. The pairs it records let the second pass
            // start its ray from the shifted position rather than from the point.
            if (_rule.ConnTypeSettings.MinimalSearchingDistance > 0)
            {// new search for min distance
                if (_rule.ConnTypeSettings.ConnectionType == ConnectionType.HorizontalGapIntersection || _rule.ConnTypeSettings.ConnectionType == ConnectionType.DFFCGapBased)
                {
                    searchingVectorByMin = _elementHostBase.GetFaceSearchingDirection(connectionDirection, searchingDirection) * _rule.ConnTypeSettings.MinimalSearchingDistance;
                    gapPoints = new List<Tuple<XYZ, XYZ>>();
                }
            }

            // Two passes: first the points on or near a face, then those whose ray along the
            // maximal search vector crosses no face. Both passes return the input points
            // themselves, so they can be matched back to layout locations.
            var pointsOnFaceByMin = GetPointsOnFaces(allFaces, points.Select(di => di.LayoutLocation), gapPoints, searchingVectorByMin).ToList();
            var pointsOnOwnFace = GetPointsOnFaces(allFaces, pointsOnFaceByMin, searchingVector, gapPoints).ToList();

            switch (connectionDirection)
            {
                case ConnectionDirection.Connection:
                case ConnectionDirection.ConnectionInner:
                case ConnectionDirection.ConnectionBoth:
                    return points.Where(di => pointsOnOwnFace.Any(p => p == di.LayoutLocation));
                default:
                    break;
            }

            // Start searches the opposite way for the other elements' faces; the own-face result
            // above already used the unflipped vector.
            if (connectionDirection == ConnectionDirection.Start)
            {
                searchingVector = -searchingVector;
            }

            // Faces of the elements within the host's bounding box go through the same two passes.
            var before = _elementHostBase.GetElementsInBoundingBox();
            var facesOnOtherSideOfboundingBox = FaceUtils.GetFacesAndTransformAll(before);
            var pointsOnOtherFace = GetPointsOnFaces(facesOnOtherSideOfboundingBox, pointsOnFaceByMin, gapPoints, searchingVectorByMin).ToList();
            pointsOnOtherFace = GetPointsOnFaces(facesOnOtherSideOfboundingBox, pointsOnOtherFace, searchingVector).ToList();
            if (connectionDirection == ConnectionDirection.End || connectionDirection == ConnectionDirection.BothEnds)
            {
                return points.Where(di => pointsOnOtherFace.Any(p => p == di.LayoutLocation));
            }

            var pointsOnOwnOtherFace = new List<XYZ>();
            pointsOnOwnOtherFace.AddRange(pointsOnOwnFace);
            pointsOnOwnOtherFace.AddRange(pointsOnOtherFace);

            if (pointsOnOtherFace.Count == 0)
            {
                return points.Where(di => pointsOnOwnOtherFace.Any(p => p == di.LayoutLocation));
            }

            // Keeps points present more than once in the combined list, which selects points found
            // in both the own-face and other-face results. Each such point stays in as many times
            // as it appears.
            pointsOnOwnOtherFace =
           (from p in pointsOnOwnOtherFace
            group p by p
                into gr
                where gr.Count() > 1
                from p in gr
                select p).ToList();

            return points.Where(di => pointsOnOwnOtherFace.Any(p => p == di.LayoutLocation));
        }

        /// <summary>
        /// Keeps points that lie on any face within 0.001. For gap-based types with a positive
        /// minimal distance, a point off every face may still be kept if a ray along the search
        /// vector crosses a face. It is then recorded as a pair: the point and the point moved by
        /// the distance to the nearest face projection under the minimal distance, or the point
        /// paired with itself when none is close enough.
        /// </summary>
        private IEnumerable<XYZ> GetPointsOnFaces(IEnumerable<FaceAndTransfom> faces, IEnumerable<XYZ> points, List<Tuple<XYZ, XYZ>> gapPoints = null, XYZ searchingVector = null)
        {
            var list = new List<XYZ>();
            // An empty face set keeps no points.
            if (faces.Count() == 0)
            {
                return list;
            }

            var maximalDistance = 0.001;
            if (_rule.ConnTypeSettings.MinimalSearchingDistance > 0)
                if (_rule.ConnTypeSettings.ConnectionType == ConnectionType.HorizontalGapIntersection || _rule.ConnTypeSettings.ConnectionType == ConnectionType.DFFCGapBased)
                    maximalDistance = _rule.ConnTypeSettings.MinimalSearchingDistance;

            foreach (var point in points)
            {
                if (faces.ToList().GetFacesOnPoint(point, 0.001).Count > 0)
                {
                    list.Add(point);
                }
                else if (_rule.ConnTypeSettings.MinimalSearchingDistance > 0)
                {
                    if (_rule.ConnTypeSettings.ConnectionType == ConnectionType.HorizontalGapIntersection || _rule.ConnTypeSettings.ConnectionType == ConnectionType.DFFCGapBased)
                    {
                        // The ray starts 0.0001 off the point. A null searching vector here
                        // throws, so callers that enable gap search must pass one.
                        var vectorNormalized = searchingVector.Normalize();
                        var movedOut = point + vectorNormalized * 0.0001; // this is prevent a bug in revit ray tracing
                        XYZ moveVector = point + searchingVector;

                        var lineRay = Line.CreateBound(movedOut, moveVector);
                        List<FaceAndTransfom> intersectingFaces = new List<FaceAndTransfom>();
                        if (IsIntersectingFaces(faces, lineRay, intersectingFaces) > 0)
                        {
                            double dist = double.MaxValue;
                            foreach (var face in intersectingFaces)
                            {
                                var projection = face.GetPointProjected(point);
                                if (projection == null)
                                    continue;
                                var distance = point.DistanceTo(projection);
                                // Only projections nearer than maximalDistance count. With a
                                // minimal distance of 0.05, faces at 0.03 and 0.02 give 0.02, and
                                // a face at 0.08 is ignored.
                                if (distance < maximalDistance && distance < dist)
                                {
                                    dist = distance;
                                }
                            }

                            if (dist != double.MaxValue)
                            {
                                var newpoint = point + searchingVector.Normalize() * dist;
                                list.Add(point);
                                gapPoints = gapPoints ?? new List<Tuple<XYZ, XYZ>>();
                                gapPoints.Add(new Tuple<XYZ, XYZ>(point, newpoint));
                            }
                            else
                            {
                                // When faces are crossed but none is close enough, the point is
                                // still kept and its later ray starts from the point itself.
                                list.Add(point);
                                gapPoints = gapPoints ?? new List<Tuple<XYZ, XYZ>>();
                                gapPoints.Add(new Tuple<XYZ, XYZ>(point, point));
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>   Gets points on faces, additional searching checking considering searching vector from a point. </summary>
        /// <param name="faces">            The faces. </param>
        /// <param name="points">           The points. </param>
        /// <param name="searchingVector">  The searching vector. </param>
        /// <returns>   The points on faces. </returns>
        private IEnumerable<XYZ> GetPointsOnFaces(IEnumerable<FaceAndTransfom> faces, IEnumerable<XYZ> points, XYZ searchingVector, List<Tuple<XYZ,XYZ>> gapPoints=null)
        {
            var list = new List<XYZ>();
            foreach (var point in points)
            {
                var pointToUse = point;
                // Uses the gap pair whose first item is this point, so the ray starts from the
                // shifted position; the point kept is still the original.
                if(gapPoints!=null)
                {
                    var gap = gapPoints.FirstOrDefault(x => x.Item1 == point);
                    if(gap!=null)
                    {
                        pointToUse = gap.Item2;
                    }
                }

                // The ray skips the first 0.01, so a face at the point itself lies outside the
                // checked segment, then runs the full vector length; a 0.5 vector checks from 0.01
                // to 0.5. A point is kept only when no face is crossed.
                var line = Line.CreateBound(pointToUse + searchingVector.Normalize() * 0.01, pointToUse + searchingVector);// short line vor search 
                if (IsIntersectingFaces(faces, line) == 0)
                {
                    list.Add(point);
                }
            }

            return list;
        }

        /// <summary>
        /// Projects the line onto a plane through each face's origin, normal to the given
        /// direction. When the line's center is not on the positive side of that plane and the face
        /// contains the whole projection, the projection is yielded once for every face in the list
        /// it intersects.
        /// </summary>
        private IEnumerable<Line> GetLinesOnAboveFaces(List<FaceAndTransfom> faces, Line line, XYZ direction)
        {
            var lineCenter = line.GetCenter();
            foreach (var face in faces)
            {
                var projectionPlane = PlaneUtils.NewPlane(direction, face.GetOrigin());
                var projectedLine = ProjectionUtils.LineProjectationOnPlane(projectionPlane, line);
                if (projectionPlane.PointSideOfPlane(lineCenter) != 1 && face.Intersect(projectedLine) == SetComparisonResult.Subset) // there should be only points on face above
                {
                    foreach (var faceIn in faces)
                    {
                        var interserections = faceIn.GetIntersections(projectedLine);
                        if (interserections != null && interserections.Count > 0)
                        {
                            yield return projectedLine;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts the faces the line crosses. Disjoint and Subset results, a line missing the face
        /// or lying within it, are not counted. A list passed in collects the crossing faces.
        /// </summary>
        private int IsIntersectingFaces(IEnumerable<FaceAndTransfom> faces, Line line, List<FaceAndTransfom> intersectingFaces = null)
        {
            var count = 0;
            SetComparisonResult intersectionResult;
            foreach (var face in faces)
            {
                intersectionResult = face.Intersect(line);
                if (intersectionResult != SetComparisonResult.Disjoint && intersectionResult != SetComparisonResult.Subset)
                {
                    ++count;
                    intersectingFaces = intersectingFaces ?? new List<FaceAndTransfom>();
                    intersectingFaces.Add(face);
                }
            }

            return count;
        }

        /// <summary>
        /// Align with existing connections on bottom or top
        /// </summary>
        /// <param name="layoutSettings"></param>
        /// <returns></returns>
        IEnumerable<EndConnectionData> GetConnectionEndLayouts(XAxisSettings layoutSettings, ConnTypeSettings connectionSettings)
        {
            IEnumerable<EndConnectionData> endLayouts = null;

            // Only the MUL direction, or a horizontal connection type with an end connection
            // direction, asks the finder for ends. Otherwise null is returned, which the caller
            // treats as no points.
            if (layoutSettings.LayoutDirection == LayoutDirection.MUL || (connectionSettings.ConnectionType.IsHorizontal() && connectionSettings.ConnectionDirection.IsEndConnection()))
            {
                endLayouts = _connectionFinder.GetConnectionEnds(connectionSettings.ConnectionDirection);
            }

            return endLayouts;
        }

    }
}
