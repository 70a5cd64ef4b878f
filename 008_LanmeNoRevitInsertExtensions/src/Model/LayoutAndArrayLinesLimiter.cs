/*
 * Clips layout and array lines to the extent of the connected element, using the connection's
 * target element looked up in the document. The extent comes from the other host's dimension line.
 * If that host gives none, the extent is rebuilt from its width or height curve projected into the
 * layout line's plane. The line is then projected onto the original line. Height-zone methods also
 * move connection.Point onto the clipped segment, so they change the ConnectionData they receive.
 * Width-zone clipping instead orients the clipped line by which end of the element is connected
 * and by the rule's X-axis layout direction.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.InsertExtensions.Model {
    public class LayoutAndArrayLinesLimiter {
        /// <summary>
        /// Used to resolve connected element ids.
        /// </summary>
        private readonly Document _doc;
        /// <summary>
        /// Read only for its X-axis layout direction in width-zone clipping.
        /// </summary>
        private readonly SDRule _rule;

        public LayoutAndArrayLinesLimiter(Document doc, SDRule rule) {
            _rule = rule;
            _doc = doc;
        }
        /// <summary>
        /// Builds one result per connection, each pairing the clipped layout line with the
        /// unchanged array line. Connections whose clipping gives null are left out, and each kept
        /// connection has its Point updated as a side effect.
        /// </summary>
        public List<ConnectionDataAndLines> LimitLayoutToConnectedHeightZone(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines) {
            var arrayLinesAndLayout = new List<ConnectionDataAndLines>();
            foreach (var connection in connections) {
                var line = LimitLayoutLineToConnectedHeightZone(lines.LayoutLine, connection);
                if (line != null) {
                    arrayLinesAndLayout.Add(new() { Connection = connection, Lines = new(line, lines.ArrayLine) });
                }
            }
            return arrayLinesAndLayout;
        }

        /// <summary>
        /// Same as the height-zone version, but uses width-zone clipping and does not touch
        /// connection.Point.
        /// </summary>
        public List<ConnectionDataAndLines> LimitLayoutToConnectedWidthZone(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines) {
            var arrayLinesAndLayout = new List<ConnectionDataAndLines>();
            foreach (var connection in connections) {
                var line = LimitLayoutLineToConnectedWidthZone(lines.LayoutLine, connection);
                if (line != null) {
                    arrayLinesAndLayout.Add(new() { Connection = connection, Lines = new(line, lines.ArrayLine) });
                }
            }
            return arrayLinesAndLayout;
        }

        /// <summary>
        /// Returns the input line unchanged when the element or its dimension line cannot be found,
        /// and null only when the projection onto the layout line fails.
        /// </summary>
        private Line LimitLayoutLineToConnectedWidthZone(Line layoutLine, ConnectionData connection) {
            var resLine = layoutLine;
            var otherElementHost = GetElementHost(connection);
            if (otherElementHost != null) {
                var otherElementDimensionLine = GetOtherElementDimensionLine(layoutLine, otherElementHost);
                if (otherElementDimensionLine != null) {
                    resLine = otherElementDimensionLine.LineProjectationOnLine(layoutLine);
                    if (resLine != null) {
                        // The projection is first aligned with the layout line, then reversed for
                        // connections at end index 0. The exception is an ArrayTop connection
                        // under a rule whose X-axis layout direction is nonzero, which keeps the
                        // alignment.
                        resLine = resLine.MakeLineGoDirection(layoutLine.Direction);
                        bool conUpTopDwnBot = connection.ConnectionType == LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirection.ArrayTop &&
                                              (int)_rule.XAxis.LayoutDirection != 0;
                        if (connection.ConnectedEndIndex == 0 && !conUpTopDwnBot) {
                            resLine = resLine.ReverseLine();
                        }
                    }
                }
            }
            return resLine;
        }

        /// <summary>
        /// Prefers the host's own dimension line along the layout direction. Otherwise it builds a
        /// bounded line on the layout line between the two lines that run along the other element's
        /// main direction through the ends of its most nearly parallel cross-section curve. Any
        /// exception in that construction, such as collinear points for the plane, leaves the
        /// result null.
        /// </summary>
        private static Line GetOtherElementDimensionLine(Line layoutLine, ElementHost otherElementHost) {
            var otherElementDimensionLine = otherElementHost.GetDimensionLine(layoutLine.Direction);
            if (otherElementDimensionLine == null) {
                try {
                    var otherMainLineDir = Intersections.ConnectionFinderByRule.GetMainElementLocationLineForConnectionAnalysis(otherElementHost).Direction;
                    var removeLine = otherElementHost.LengthCurve;
                    // For structural columns the height curve runs along the member, so it is the
                    // curve left out instead of the length curve.
                    if (otherElementHost is StrColumnHost) {
                        removeLine = otherElementHost.HeightCurve;
                    }
                    // Of the width and height curves not equal to the left-out curve within
                    // 0.0001, the one with the largest absolute dot product, that is, the one most
                    // parallel to the layout line, is picked.
                    var widthElementLine = new[]{new { Curve = otherElementHost.WidthCurve, DotProduct = Math.Abs(layoutLine.Direction.DotProduct(otherElementHost.WidthCurve.Direction)) },
                                                 new { Curve = otherElementHost.HeightCurve, DotProduct = Math.Abs(layoutLine.Direction.DotProduct(otherElementHost.HeightCurve.Direction)) }}
                                                  .Where(x => !x.Curve.AreEqualInAnyDirection(removeLine, 0.0001))
                                                  .OrderBy(x => x.DotProduct).LastOrDefault();
                    if (widthElementLine != null) {
                        Plane layoutLinePlane = Plane.CreateByThreePoints(layoutLine.GetEndPoint(0),
                                                                          layoutLine.GetEndPoint(1),
                                                                          widthElementLine.Curve.GetMiddlePointOfCurve());
                        var projectedUserLayout = layoutLine.CurveProjectionOnPlane(layoutLinePlane);
                        var projectedLinkedLayout1 = LineUtils.NewLineUnbound(widthElementLine.Curve.GetEndPoint(0), otherMainLineDir).CurveProjectionOnPlane(layoutLinePlane);
                        var projectedLinkedLayout2 = LineUtils.NewLineUnbound(widthElementLine.Curve.GetEndPoint(1), otherMainLineDir).CurveProjectionOnPlane(layoutLinePlane);
                        otherElementDimensionLine = LineUtils.NewLineBound(projectedUserLayout.GetCurvesIntersectionPoint(projectedLinkedLayout1),
                                                                           projectedUserLayout.GetCurvesIntersectionPoint(projectedLinkedLayout2));
                    }
                } catch { }
            }
            return otherElementDimensionLine;
        }

        /// <summary>
        /// After clipping, the connection point is set to the clipped segment's midpoint, projected
        /// onto the plane through the other element's Center that is normal to the layout line.
        /// This puts the point level with the other element's center along the layout direction.
        /// </summary>
        public Line LimitLayoutLineToConnectedHeightZone(Line layoutLine, ConnectionData connection) {
            var resLine = layoutLine;
            var otherElementHost = GetElementHost(connection);
            if (otherElementHost != null) {
                var otherElementDimensionLine = GetOtherElementDimensionLine(layoutLine, otherElementHost);
                if (otherElementDimensionLine != null) {
                    resLine = otherElementDimensionLine.LineProjectationOnLine(layoutLine);
                    if (resLine != null) {
                        var planeMiddlePoint = resLine.GetMiddlePointOfCurve();
                        var projectedLineMiddlePoint = Plane.CreateByNormalAndOrigin(layoutLine.Direction, otherElementHost.Center).PointProjectionOnPlane(planeMiddlePoint);
                        connection.Point = projectedLineMiddlePoint;
                    }
                }
            }
            return resLine;
        }

        /// <summary>
        /// Reads connection.Point, so it must already hold a point;
        /// LimitLayoutLineToConnectedHeightZone is one method here that sets it. The point is slid
        /// along the array direction onto the plane through the clipped array line's midpoint,
        /// keeping its other coordinates.
        /// </summary>
        public Line LimitArrayLineToConnectedHeightZone(Line arrayLine, ConnectionData connection) {
            var resLine = arrayLine;
            var otherElementHost = GetElementHost(connection);
            if (otherElementHost != null) {
                var otherElementDimensionLine = GetOtherElementDimensionLine(arrayLine, otherElementHost);
                if (otherElementDimensionLine != null) {
                    resLine = otherElementDimensionLine.LineProjectationOnLine(arrayLine);
                    if (resLine != null) {
                        var planeMiddlePoint = resLine.GetMiddlePointOfCurve();
                        var projectedLineMiddlePoint = Plane.CreateByNormalAndOrigin(arrayLine.Direction, planeMiddlePoint).PointProjectionOnPlane(connection.Point);
                        connection.Point = projectedLineMiddlePoint;
                    }
                }
            }
            return resLine;
        }

        /// <summary>
        /// The array line is reversed when IsVectorPointingToSide holds between its direction and
        /// the connection's direction toward the connected element. Otherwise it is returned as is.
        /// </summary>
        public Line ReverseArrayLineToBeFromConnectedElement(Line arrayLine, ConnectionData connection) {
            if (arrayLine.Direction.IsVectorPointingToSide(connection.DirectionFromIntersectionToConnectedElementByMainElementVectors)) {
                return arrayLine.ReverseLine();
            }
            return arrayLine;
        }

        /// <summary>
        /// Returns null when the id does not resolve to an element in this document. Otherwise it
        /// returns whatever host type ElementHost.GetObjectHost picks for the element.
        /// </summary>
        private ElementHost GetElementHost(ConnectionData connection) {
            var connectedElementId = connection.ConnectToElementId;
            var connectedElement = _doc.GetElement(ElementIdWrapper.Create(connectedElementId));
            return connectedElement == null ? null : ElementHost.GetObjectHost(connectedElement);
        }
    }
}
