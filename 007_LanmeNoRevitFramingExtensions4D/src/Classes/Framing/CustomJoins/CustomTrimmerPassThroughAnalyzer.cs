/*
 * Decides whether a stud can run through a custom trimmer joint at header or sill level and, if it
 * cannot, how far it gets. The constructor builds a CustomJoinAnalyzer and sets its axes once.
 * GetPassThrough walks the analysed items in order and stops at the first one whose trimmer type
 * the supplied predicate rejects. The header and sill entry points differ only in that predicate.
 * GetWidth and the item-size methods measure from the sorted item points; the item-size methods
 * reset the analyzer's axes to the ones they receive.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomTrimmerPassThroughAnalyzer
    {
        /// <summary>
        /// The analyzer's axes are shared state that GetCustomDimensionFirstItem and
        /// GetCustomDimensionLastItem overwrite.
        /// </summary>
        readonly CustomJoinAnalyzer _analyzer;
        readonly XYZ _xAxis;
        readonly XYZ _yAxis;

        public CustomTrimmerPassThroughAnalyzer(CustomConnectionBase customConnection, double currentLayerWidth, Document doc, XYZ xAxis, XYZ yAxis, IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider)
        {
            _analyzer = new CustomJoinAnalyzer(customConnection, currentLayerWidth, doc,
                familySymbolAndDimensionProvider: familySymbolAndDimensionProvider);
            _xAxis = xAxis;
            _yAxis = yAxis;
            _analyzer.InitAxis(_xAxis, _yAxis);
        }

        /// <summary>
        /// Header-level check: passThroughStudType is forwarded to each item's trimmer type to
        /// decide whether that stud may pass.
        /// </summary>
        public bool GetPassThroughTopFromJoinStart(out double passThroughDistance, out double flangeOfElementThatStopsPassThrough, out int indexOfStopingElement,
            Mark.StudType passThroughStudType)
        {
            return GetPassThrough(out passThroughDistance, out flangeOfElementThatStopsPassThrough,
                out indexOfStopingElement, trimmerType => trimmerType.IsTrimmerAllowingToPassAtHeaderLevel(passThroughStudType));
        }

        public bool GetPassThroughBottomFromJoinStart(out double passThroughDistance, out double flangeOfElementThatStopsPassThrough, out int indexOfStopingElement)
        {
            return GetPassThrough(out passThroughDistance, out flangeOfElementThatStopsPassThrough,
                out indexOfStopingElement, trimmerType => trimmerType.IsTrimmerAllowingToPassAtSillLevel());
        }

        /// <summary>
        /// Returns false when some item stops the stud, along with the distance to that item, its
        /// size along the axis and its index. Returns true when every item lets the stud through,
        /// along with the full joint width plus the first item's spacing, and the last item's size
        /// and index. It calls InitAxis again with the stored axes before analysing.
        /// </summary>
        public bool GetPassThrough(out double passThroughDistance, out double flangeOfElementThatStopsPassThrough,
            out int indexOfStopingElement, Predicate<TrimmerType> trimmerTypeAllowsPassThrough)
        {
            var isPassThrough = true;
            flangeOfElementThatStopsPassThrough = 0;
            passThroughDistance = 0;
            indexOfStopingElement = -1;
            try
            {
                _analyzer.InitAxis(_xAxis, _yAxis);
                var analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, _xAxis);
                var elementIndex = 0;
                foreach (var analyzedItem in analyzedItems)
                {
                    // Set before the check so that, if no item stops the stud, the outs describe
                    // the last item.
                    flangeOfElementThatStopsPassThrough = _analyzer.GetDimensionInXAxis(analyzedItem.Item, analyzedItem.Symbol);
                    indexOfStopingElement = elementIndex;
                    if (!trimmerTypeAllowsPassThrough.Invoke(analyzedItem.Item.JoinItemDefinition.TrimmerData.TrimmerType))
                    {
                        // The stopping item's translation is pulled back by half its size and then
                        // projected on the axis. For example, a translation of 10 with a size of 2
                        // gives 9.
                        passThroughDistance =
                            (analyzedItem.TranslationFromZeroXAxis -
                             _xAxis * flangeOfElementThatStopsPassThrough / 2)
                            .DotProduct(_xAxis);
                        isPassThrough = false;
                        indexOfStopingElement = elementIndex;
                        return isPassThrough;
                    }

                    elementIndex++;
                }

                double deltaSpacing = 0;
                // Spacing is nullable; a missing value adds nothing to the width.
                if (analyzedItems.FirstOrDefault()?.Item.JoinItemDefinition.Spacing is { } first)
                {
                    deltaSpacing = first;
                }
                    
                var points = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
                points.Sort(new XYZ_ByDirectionComparer(_xAxis));
                var firstPoint = points.FirstOrDefault();
                var lastPoint = points.LastOrDefault();
                passThroughDistance = PointUtils.GetDistance(firstPoint, lastPoint, _xAxis) + deltaSpacing;
            }
            catch (Exception)
            {
            }

            return isPassThrough;
        }

        public double GetWidth()
        {
            double distance = 0;
            try
            {
                // InitAxis is called again with the stored axes because the item-size methods may
                // have left different ones on the analyzer.
                _analyzer.InitAxis(_xAxis, _yAxis);
                var analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, _xAxis);
                var points = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
                points.Sort(new XYZ_ByDirectionComparer(_xAxis));
                var first = points.FirstOrDefault();
                var last = points.LastOrDefault();
                distance = PointUtils.GetDistance(first, last, _xAxis);
            }
            catch (Exception)
            {
            }

            return distance;
        }

        /// <summary>
        /// Gives the size of the item that owns the lowest sorted point, not simply the first item
        /// in analysis order. If no item contains that point, Find returns null and the catch
        /// leaves 0.
        /// </summary>
        public double GetCustomDimensionFirstItem(XYZ xAxis, XYZ yAxis)
        {
            double distance = 0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                var analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var points = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
                points.Sort(new XYZ_ByDirectionComparer(xAxis));
                var startPoint = points.FirstOrDefault();
                var firstItem = analyzedItems.Find(x => x.ContainsPoint(startPoint));
                distance = PointUtils.GetDistance(firstItem.StartPoint, firstItem.EndPoint, xAxis);
            }
            catch (Exception)
            {
            }

            return distance;
        }

        /// <summary>
        /// Mirrors GetCustomDimensionFirstItem, using the item that owns the furthest sorted point.
        /// </summary>
        public double GetCustomDimensionLastItem(XYZ xAxis, XYZ yAxis)
        {
            double distance = 0;
            try
            {
                _analyzer.InitAxis(xAxis, yAxis);
                var analyzedItems = _analyzer.AnalyzeZZ(XYZ.Zero, xAxis);
                var points = analyzedItems.SelectMany(x => x.GetPoints()).ToList();
                points.Sort(new XYZ_ByDirectionComparer(xAxis));
                var endPoint = points.LastOrDefault();
                var lastItem = analyzedItems.Find(x => x.ContainsPoint(endPoint));
                distance = PointUtils.GetDistance(lastItem.StartPoint, lastItem.EndPoint, xAxis);
            }
            catch (Exception)
            {
            }

            return distance;
        }
    }
}
