/*
 * Lays out the members of a custom join. Items are taken in order; each places Count members.
 * A member that is not turned stands in a row along the x axis, its width (B) along x and its
 * depth (H) across; a member turned by 90 degrees stands the other way round, and the members of
 * one turned item share one place along x and stack across the layer along y, from the side
 * their rotated position names (CustomJoinYRotatedJoinToPreviousCalculator joins a group onto the
 * one before it). Spacing is the gap before each member but the first. AnalyzeT centres the row on
 * the origin (a join in the middle of a frame), AnalyzeEnd and AnalyzeZZ start it at the origin
 * (a join at an end). Distances along x and y pass the transforms given, where one is given (e.g.
 * to measure on a slope).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinAnalyzer
    {
        private readonly CustomConnectionBase _connection;
        private readonly double _currentLayerWidth;
        private readonly Document _doc;
        private readonly Func<double, double> _xAxisDistanceTransform;
        private readonly Func<double, double> _yAxisDistanceTransform;
        private Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> _yAxisSymbolSizeRecalculator;
        private XYZ _xAxis = XYZ.BasisX;
        private XYZ _yAxis = XYZ.BasisY;

        public CustomJoinAnalyzer(CustomConnectionBase connection, double currentLayerWidth, Document doc,
            Func<double, double> xAxisDistanceTransform = null, Func<double, double> yAxisDistanceTransform = null,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
        {
            _connection = connection;
            _currentLayerWidth = currentLayerWidth;
            _doc = doc;
            _xAxisDistanceTransform = xAxisDistanceTransform;
            _yAxisDistanceTransform = yAxisDistanceTransform;
            FamilySymbolAndDimensionProvider = familySymbolAndDimensionProvider ?? new FamilySymbolAndDimensionDataProvider();
        }

        /// <summary>
        /// Takes the document, the layer width and the symbol provider of the manager's frame.
        /// </summary>
        public CustomJoinAnalyzer(CustomConnectionBase connection, WallFramingManager frameManager,
            Func<double, double> xAxisDistanceTransform = null, Func<double, double> yAxisDistanceTransform = null,
            IFamilySymbolAndDimensionDataProvider familySymbolAndDimensionProvider = null)
            : this(connection, frameManager.Frame.GetCurrentLayerWidth(), frameManager.FrameHost.Document,
                xAxisDistanceTransform, yAxisDistanceTransform,
                familySymbolAndDimensionProvider ?? frameManager.Frame.GetIFamilySymbolAndDimensionDataProvider())
        {
        }

        public IFamilySymbolAndDimensionDataProvider FamilySymbolAndDimensionProvider { get; set; }

        /// <summary>
        /// The axes AnalyzeZZ places the members along.
        /// </summary>
        public void InitAxis(XYZ xAxis, XYZ yAxis)
        {
            _xAxis = xAxis;
            _yAxis = yAxis;
        }

        /// <summary>
        /// Replaces a member's size across the join (its depth, or its width when turned), e.g. to
        /// measure it along a sloped axis; null keeps the plain size.
        /// </summary>
        public void SetYAxisSymbolSizeRecalculator(Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> recalculator)
        {
            _yAxisSymbolSizeRecalculator = recalculator;
        }

        public FamilySymbolAndDimensionData GetItemSymbol(CustomJoinItemWithType item)
        {
            return FamilySymbolAndDimensionProvider.GetCustomItemSymbol(item, _doc, _currentLayerWidth, 0);
        }

        /// <summary>
        /// A member's size along the row: its width, or its depth when turned.
        /// </summary>
        public double GetDimensionInXAxis(CustomJoinItemWithType item, FamilySymbolAndDimensionData symbol)
        {
            return item.JoinItemDefinition.Rotate90 ? symbol.H : symbol.B;
        }

        public double GetFirstItemSpacing()
        {
            return _connection.Definition.Items.FirstOrDefault()?.JoinItemDefinition?.Spacing ?? 0;
        }

        /// <summary>
        /// The members centred on the origin along xAxis, offset along it by offset.
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeT(XYZ origin, XYZ xAxis, XYZ yAxis, XYZ zAxis, double offset = 0)
        {
            return Analyze<CustomJoinItemAnalyzed>(xAxis, yAxis, true, offset);
        }

        /// <summary>
        /// The members in a row from start along xAxis; a non-negative count keeps only that many.
        /// </summary>
        public List<CustomJoinItemAnalyzed> AnalyzeEnd(XYZ start, XYZ xAxis, XYZ yAxis, int count = -1)
        {
            var items = Analyze<CustomJoinItemAnalyzed>(xAxis, yAxis, false, 0);
            return count < 0 ? items : items.Take(count).ToList();
        }

        /// <summary>
        /// The members in a row from zero along xAxis (across along the axis set by InitAxis), with
        /// the points where each starts, has its middle and ends.
        /// </summary>
        public List<CustomJoinItemAnalyzedData> AnalyzeZZ(XYZ zero, XYZ xAxis)
        {
            var items = Analyze<CustomJoinItemAnalyzedData>(xAxis, _yAxis, false, 0);
            foreach (var item in items)
            {
                XYZ halfSize = xAxis.Normalize() * (GetDimensionInXAxis(item.Item, item.Symbol) / 2);
                item.MidPoint = zero + item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis;
                item.StartPoint = item.MidPoint - halfSize;
                item.EndPoint = item.MidPoint + halfSize;
            }
            return items;
        }

        private List<T> Analyze<T>(XYZ xAxis, XYZ yAxis, bool centred, double offset) where T : CustomJoinItemAnalyzed, new()
        {
            var result = new List<T>();
            var xCentres = new List<double>();
            var yCalculator = new CustomJoinYRotatedJoinToPreviousCalculator();
            double cursor = 0;
            bool first = true;
            int groupIndex = -1;
            foreach (CustomJoinItemWithType item in _connection.Definition.Items)
            {
                groupIndex++;
                var definition = item.JoinItemDefinition;
                if (definition == null || definition.Count <= 0)
                {
                    continue;
                }

                FamilySymbolAndDimensionData symbol = GetItemSymbol(item);
                double sizeX = GetDimensionInXAxis(item, symbol);
                double sizeY = _yAxisSymbolSizeRecalculator?.Invoke(item, symbol) ?? (definition.Rotate90 ? symbol.B : symbol.H);
                double spacing = definition.Spacing ?? 0;
                yCalculator.OnNewGroupStart(item);
                RotatedYCustomJoinItemTranslations yTranslation = null;
                for (int indexInGroup = 0; indexInGroup < definition.Count; indexInGroup++)
                {
                    // A turned item's members share one place along the row.
                    if (!definition.Rotate90 || indexInGroup == 0)
                    {
                        cursor += first ? 0 : spacing;
                        first = false;
                        cursor += sizeX;
                    }
                    xCentres.Add(cursor - sizeX / 2);

                    XYZ toYAxis = XYZ.Zero;
                    if (definition.Rotate90)
                    {
                        yTranslation = GetRotatedYTranslations(definition.RotatedPosition, indexInGroup, definition.Count, sizeY, yAxis);
                        yCalculator.OnYTranslationCalculated(item, indexInGroup, yTranslation);
                        toYAxis = yTranslation.TranslationToCenter;
                    }

                    result.Add(new T
                    {
                        Item = item,
                        Symbol = symbol,
                        TranslationFromXAxisToYAxis = toYAxis,
                        Index = result.Count,
                        GroupIndex = groupIndex,
                        IndexInGroup = indexInGroup,
                        IsExternalInternal = definition.Rotate90 ? definition.RotatedPosition : JoinItemRotatedPositionType.Center,
                    });
                }
                yCalculator.OnNewGroupEnd(item, definition.Count - 1, yTranslation);
            }

            double shift = (centred ? -cursor / 2 : 0) + offset;
            XYZ x = xAxis.Normalize();
            for (int i = 0; i < result.Count; i++)
            {
                double distance = xCentres[i] + shift;
                result[i].TranslationFromZeroXAxis = x * (_xAxisDistanceTransform?.Invoke(distance) ?? distance);
            }
            return result;
        }

        /// <summary>
        /// Where the member at indexInGroup of a turned item stands across the layer: stacked from
        /// the internal face, from the external face, out from or in from the layer's middle, or, as
        /// a whole, centred on it.
        /// </summary>
        private RotatedYCustomJoinItemTranslations GetRotatedYTranslations(JoinItemRotatedPositionType position, int indexInGroup, int count, double sizeY, XYZ yAxis)
        {
            double start;
            double direction = 1;
            switch (position)
            {
                case JoinItemRotatedPositionType.Internal:
                    start = -_currentLayerWidth / 2;
                    break;
                case JoinItemRotatedPositionType.External:
                    start = _currentLayerWidth / 2;
                    direction = -1;
                    break;
                case JoinItemRotatedPositionType.CenterInternal:
                    start = 0;
                    direction = -1;
                    break;
                case JoinItemRotatedPositionType.CenterExternal:
                    start = 0;
                    break;
                default:
                    start = -count * sizeY / 2;
                    break;
            }
            start += direction * indexInGroup * sizeY;
            XYZ y = yAxis.Normalize();
            return new RotatedYCustomJoinItemTranslations(position,
                y * TransformY(start),
                y * TransformY(start + direction * sizeY / 2),
                y * TransformY(start + direction * sizeY));
        }

        private double TransformY(double distance)
        {
            return _yAxisDistanceTransform?.Invoke(distance) ?? distance;
        }
    }
}
