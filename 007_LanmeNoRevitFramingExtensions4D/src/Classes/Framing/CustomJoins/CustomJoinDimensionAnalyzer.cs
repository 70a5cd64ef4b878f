/*
 * Measures a custom framing joint along a chosen x axis by running the shared CustomJoinAnalyzer
 * and reading the points of the analysed items. Every method first calls InitAxis and then
 * AnalyzeZZ. The analyzer holds the axes as state, and analysis needs them to be set first.
 * GetAllPoints wraps that sequence and returns all item points sorted along the axis. Widths come
 * from the first and last sorted points, item sizes from one item's start and end, and
 * pass-through from the origin to a stopping item's midpoint. Any exception inside a measuring
 * method is caught, which leaves its result at zero or its initial defaults.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinDimensionAnalyzer
    {
        /// <summary>
        /// One analyzer per instance; each call overwrites its axes, so a result depends only on
        /// the axes passed to that call.
        /// </summary>
        readonly CustomJoinAnalyzer _analyzer;
        public CustomJoinDimensionAnalyzer(CustomConnectionBase customConnection, double currentLayerWidth, Document doc, IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
        {
            _analyzer = new CustomJoinAnalyzer(customConnection, currentLayerWidth, doc,
                familySymbolAndDimensionProvider: familySymbolAndDimensionProvider);
        }

        /// <summary>
        /// Finds how far a crossing member can pass from the origin before it is stopped. The last
        /// non-rotated item in analysis order is preferred, and its B value is reported as the
        /// stopping flange. If every item is rotated, the first rotated item stops it and its H
        /// value is used instead. With no items it returns 0, with flange 0 and index -1.
        /// </summary>
        public double GetPassThroughFromJoinEnd(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough,
            out int indexOfElementThatStopsPassThrough)
        {
            flangeOfElementThatStopsPassThrough = 0;
            double passThroughDistance = 0;
            indexOfElementThatStopsPassThrough = -1;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                var analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var points = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
                points.Sort(new XYZ_ByDirectionComparer(xAxis));
                var firstPoint = points.FirstOrDefault();
                var lastPoint = points.LastOrDefault();
                PointUtils.GetDistance(firstPoint, lastPoint, xAxis);
                // Pass-through is measured from the origin given to AnalyzeZZ, not from the lowest
                // point of the joint.
                firstPoint = XYZ.Zero;
                // LastOrDefault makes this the end-side counterpart of
                // GetPassThroughFromJoinStart, which picks the first non-rotated item.
                var firstHorizontal = analyzedItems.LastOrDefault(x => !x.Item.JoinItemDefinition.Rotate90);

                if (firstHorizontal != null)
                {
                    passThroughDistance = PointUtils.GetDistance(firstPoint, firstHorizontal.MidPoint, xAxis);
                    flangeOfElementThatStopsPassThrough = firstHorizontal.Symbol.B;
                    indexOfElementThatStopsPassThrough = firstHorizontal.Index;
                }
                else
                {
                    var firstVertical = analyzedItems.FirstOrDefault(x => x.Item.JoinItemDefinition.Rotate90);
                    if (firstVertical != null)
                    {
                        passThroughDistance = PointUtils.GetDistance(firstPoint, firstVertical.MidPoint, xAxis);
                        flangeOfElementThatStopsPassThrough = firstVertical.Symbol.H;
                        indexOfElementThatStopsPassThrough = firstVertical.Index;
                    }
                }
            }
            catch (Exception)
            {
            }

            return passThroughDistance;
        }

        /// <summary>
        /// Works like GetPassThroughFromJoinEnd, except that the first non-rotated item, not the
        /// last, stops pass-through.
        /// </summary>
        public double GetPassThroughFromJoinStart(XYZ xAxis, XYZ yAxis, out double flangeOfElementThatStopsPassThrough,
            out int indexOfElementThatStopsPassThrough)
        {
            flangeOfElementThatStopsPassThrough = 0;
            indexOfElementThatStopsPassThrough = -1;
            double passThroughDistance = 0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                var analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var points = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
                points.Sort(new XYZ_ByDirectionComparer(xAxis));
                var firstPoint = points.FirstOrDefault();
                var lastPoint = points.LastOrDefault();
                PointUtils.GetDistance(firstPoint, lastPoint, xAxis);
                firstPoint = XYZ.Zero;
                var firstHorizontal = analyzedItems.FirstOrDefault(x => !x.Item.JoinItemDefinition.Rotate90);
                if (firstHorizontal != null)
                {
                    passThroughDistance = PointUtils.GetDistance(firstPoint, firstHorizontal.MidPoint, xAxis);
                    flangeOfElementThatStopsPassThrough = firstHorizontal.Symbol.B;
                    indexOfElementThatStopsPassThrough = firstHorizontal.Index;
                }
                else
                {
                    var firstVertical = analyzedItems.FirstOrDefault(x => x.Item.JoinItemDefinition.Rotate90);
                    if (firstVertical != null)
                    {
                        passThroughDistance = PointUtils.GetDistance(firstPoint, firstVertical.MidPoint, xAxis);
                        flangeOfElementThatStopsPassThrough = firstVertical.Symbol.H;
                        indexOfElementThatStopsPassThrough = firstVertical.Index;
                    }
                }
            }
            catch (Exception)
            {
            }

            return passThroughDistance;
        }

        /// <summary>
        /// Overall joint width is the distance between the two extreme sorted points, optionally
        /// plus the analyzer's first-item spacing. For example, a joint 2.0 wide with a first-item
        /// spacing of 0.25 yields 2.25 when addFirstItemSpacing is set.
        /// </summary>
        public double GetCustomDimension(XYZ xAxis, XYZ yAxis, bool addFirstItemSpacing = false)
        {
            double distance = 0;
            try
            {
                var points = GetAllPoints(xAxis, yAxis, out var analyzedItems);
                var first = points.FirstOrDefault();
                var last = points.LastOrDefault();
                distance = PointUtils.GetDistance(first, last, xAxis);
                if (addFirstItemSpacing)
                {
                    distance += _analyzer.GetFirstItemSpacing();
                }
            }
            catch (Exception)
            {
            }

            return distance;
        }

        /// <summary>
        /// Most measuring methods use this. It catches no exceptions, so callers wrap it. zero sets
        /// the origin handed to AnalyzeZZ and defaults to the model origin. The out list keeps
        /// analysis order, while the returned points are sorted with XYZ_ByDirectionComparer on
        /// xAxis.
        /// </summary>
        public List<XYZ> GetAllPoints(XYZ xAxis, XYZ yAxis, out List<CustomJoinItemAnalyzedData> analyzedItems, XYZ zero = null)
        {
            zero ??= XYZ.Zero;
            _analyzer.InitAxis(xAxis, yAxis);
            analyzedItems = _analyzer.AnalyzeZZ(zero, xAxis);
            var points = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
            points.Sort(new XYZ_ByDirectionComparer(xAxis));
            return points;
        }

        /// <summary>
        /// Measures from the lowest sorted point of any item to the furthest item midpoint, so the
        /// outermost item counts only up to its middle.
        /// </summary>
        public double GetCustomDimensionToLastMidPoint(XYZ xAxis, XYZ yAxis)
        {
            double distance = 0;
            try
            {
                var points = GetAllPoints(xAxis, yAxis, out var analyzedItems);
                var midPoints = analyzedItems.Select(x => x.MidPoint).ToList();
                midPoints.Sort(new XYZ_ByDirectionComparer(xAxis));
                var first = points.FirstOrDefault();

                var last = midPoints.LastOrDefault();
                distance = PointUtils.GetDistance(first, last, xAxis);
            }
            catch (Exception)
            {
            }

            return distance;
        }

        /// <summary>
        /// Skip happens before the points are gathered, so the remaining items' extreme points set
        /// the width, whatever position the first analysed item had.
        /// </summary>
        public double GetCustomDimensionWithoutFirstItem(XYZ xAxis, XYZ yAxis)
        {
            double distance = 0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                var analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var points = analyzedItems.Skip(1).SelectMany(x => x.GetPoints()).ToList();
                points.Sort(new XYZ_ByDirectionComparer(xAxis));
                var first = points.FirstOrDefault();
                var last = points.LastOrDefault();
                distance = PointUtils.GetDistance(first, last, xAxis);
            }
            catch (Exception)
            {
            }

            return distance;
        }

        /// <summary>
        /// Gives the size of whichever item owns the furthest sorted point, which need not be the
        /// last item in analysis order. If no item contains that point, Find returns null, the
        /// dereference throws, and the catch leaves 0.
        /// </summary>
        public double GetCustomDimensionLastItem(XYZ xAxis, XYZ yAxis)
        {
            double distance = 0;
            try
            {
                var points = GetAllPoints(xAxis, yAxis, out var analyzedItems);
                var endPoint = points.LastOrDefault();
                var lastItem = analyzedItems.Find(x => x.ContainsPoint(endPoint));
                distance = PointUtils.GetDistance(lastItem.StartPoint, lastItem.EndPoint, xAxis);
            }
            catch (Exception)
            {
            }

            return distance;
        }

        /// <summary>
        /// Unlike GetCustomDimensionLastItem, this takes the first item in analysis order rather
        /// than the item that owns the lowest sorted point. An empty analysis leaves 0.
        /// </summary>
        public double GetCustomDimensionFirstItem(XYZ xAxis, XYZ yAxis)
        {
            double distance = 0;
            try
            {
                GetAllPoints(xAxis, yAxis, out var analyzedItems);
                var firstItem = analyzedItems.FirstOrDefault();
                distance = PointUtils.GetDistance(firstItem.StartPoint, firstItem.EndPoint, xAxis);
            }
            catch (Exception)
            {
            }

            return distance;
        }

        /// <summary>
        /// Splits the joint into its extent on each side of the origin. The lowest sorted point is
        /// measured against the negated axis and the highest against the axis itself, so the two
        /// values describe distances in opposite directions away from the origin.
        /// </summary>
        public void GetDistanceFromCenter(XYZ xAxis, XYZ yAxis, out double deltaFromCenterToTop, out double deltaFromCenterToBottom)
        {
            deltaFromCenterToBottom = 0;
            deltaFromCenterToTop = 0;
            try
            {
                var points = GetAllPoints(xAxis, yAxis, out var analyzedItems);
                var bottom = points.FirstOrDefault();
                var top = points.LastOrDefault();
                deltaFromCenterToBottom = PointUtils.GetDistance(XYZ.Zero, bottom, xAxis.Negate());
                deltaFromCenterToTop = PointUtils.GetDistance(XYZ.Zero, top, xAxis);

            }
            catch (Exception)
            {
            }
        }
    }
}
