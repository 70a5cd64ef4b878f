/*
 * Measures diagonal members and, for the structural framing among them, adds dimensions to the
 * members that meet them. Inputs first pass an optional shared filter and are measured by the base
 * length strategy. Then, for each framing member, every element whose location-curve end lies on
 * the member's location curve is measured at the point where their two location curves intersect.
 * Those extra measurements are appended to the first base measurement. Its measure line is
 * reversed when the member's direction does not point toward the view's up direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class DiagonalElementMeasurementStrategy : LengthMeasurementStrategy
    {
        /// <summary>
        /// Static, so it is shared by every instance; when null every element is allowed, otherwise
        /// only the elements it accepts are measured.
        /// </summary>
        public static Predicate<Element> AllowDiagonalElementsFilter;
        private readonly View _view;

        public DiagonalElementMeasurementStrategy(MeasureSide side, View view) : base(side)
        {
            _view = view;
        }

        public override IList<Measurement> Measure(
#pragma warning disable S2436
// ReSharper disable once ParameterTypeCanBeEnumerable.Global
            IEnumerable<ElementMeasureBase> measurables)
#pragma warning restore S2436
        {
            var resultDiagonal = new List<ElementMeasureBase>();
            foreach (var measurable in measurables)
            {
                // Measurables that are not ElementMeasure yield a null element, which is still
                // passed to the filter.
                var measuredElement = GetMeasuredElement(measurable);
                if (AllowDiagonal(measuredElement))
                {
                    resultDiagonal.Add(measurable);
                }
            }

            // The base length strategy sees only the allowed measurables, and its first result
            // later receives the intersection dimensions.
            var resultMeasurements = base.Measure(resultDiagonal);
            var isFirstLineReversed = false;

            foreach (var measurable in resultDiagonal)
            {
                var element = GetMeasuredElement(measurable);
                // Only structural framing members are checked for meeting elements; other allowed
                // elements keep just their base measurement.
                if (element == null || !CategoryUtils.IsElementOfCategory(element, BuiltInCategory.OST_StructuralFraming))
                {
                    continue;
                }

                var intersectingElements = GetIntersectingElements(element);
                if (!intersectingElements.Any())
                {
                    continue;
                }

                var comparisonCurve = LocationUtils.GetVectorOfElementLocationCurve(element);
                var measureSide = MeasureSide.Left;
                // The side is Left when the member's location vector points toward the view's up
                // direction and Right otherwise; a zero tolerance is passed, so the test allows no
                // slack.
                var isVectorPointingToSide = comparisonCurve.IsVectorPointingToSide(_view.UpDirection, 0d);
                if (!isVectorPointingToSide)
                {
                    measureSide = MeasureSide.Right;
                }

                var hasResult = false;
                foreach (var intersectingElement in intersectingElements)
                {
                    // Revolved faces are dropped from the meeting element's outside faces, and the
                    // resulting list is the only face source the helper's selector returns.
                    var faces = InnerFacesParser.OutsideFaces(intersectingElement, _view).Where(f => f.Face is not RevolvedFace).ToList();

                    var factoryHelper = new ElementMeasureFactoryHelper(
                        new ElementOrLinkedElement(intersectingElement, _view.Document),
                        e => faces,
                        _view.RightDirection,
                        _view.UpDirection,
                        _view.Document,
                        _view);

                    // Elements for which the factory returns null are skipped and do not set
                    // hasResult.
                    var intersectingMeasureableElement = new ElementMeasureFactory().Create(factoryHelper);
                    if (intersectingMeasureableElement == null)
                    {
                        continue;
                    }

                    // The reference point is where the two location curves intersect; the meeting
                    // element's measure supplies whatever GetHorizontalClosestToPoint returns for
                    // that point.
                    var strategy = new LengthMeasurementStrategy(measureSide,
                        e => intersectingMeasureableElement.GetHorizontalClosestToPoint(intersectingElement.GetLocationCurveCurve()
                            .GetCurvesIntersectionPoint(element.GetLocationCurveCurve(), null)));
                    var currentMeasurement = strategy.Measure(new List<ElementMeasureBase>{ intersectingMeasureableElement});
                    
                    if (currentMeasurement == null)
                    {
                        continue;
                    }

                    hasResult = true;
                    // Every intersection measurement, for every framing member, goes into the
                    // first base measurement, so base.Measure must return at least one entry
                    // whenever an intersection produces a result.
                    resultMeasurements[0].AddRange(currentMeasurement);
                }

                // The first measurement's line is flipped at most once, for the first member that
                // points away from up and has at least one intersection dimension added for it.
                if (!isVectorPointingToSide && hasResult && !isFirstLineReversed)
                {
                    resultMeasurements[0].MeasureLine = resultMeasurements[0].MeasureLine.ReverseLine();
                    isFirstLineReversed = true;
                }
            }
            
            return resultMeasurements;
        }

        private bool AllowDiagonal(Element element)
        {
            return AllowDiagonalElementsFilter == null || AllowDiagonalElementsFilter(element);
        }

        /// <summary>
        /// Candidates come from GetElementsByBoundingBoxXYZ. A candidate counts as meeting the
        /// member only if an endpoint of its location curve lies on the member's location curve
        /// within 0.001, so elements that cross mid-span without ending on it are excluded.
        /// Candidates without a location curve are skipped, and a member without one gets an empty
        /// list.
        /// </summary>
        private static List<Element> GetIntersectingElements(Element element)
        {
            var intersectingElements = new List<Element>();
            var findElements = element.GetElementsByBoundingBoxXYZ(true);
            var comparisonCurve = element.GetLocationCurveCurve();
            if (comparisonCurve == null)
            {
                return intersectingElements;
            }
           
            foreach (var elementInBox in findElements)
            {
                var curve = elementInBox.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                if (comparisonCurve.IsOnCurve(curve.GetEndPoint(0), 0.001) ||
                    comparisonCurve.IsOnCurve(curve.GetEndPoint(1), 0.001))
                {
                    intersectingElements.Add(elementInBox);
                }
            }

            return intersectingElements;
        }

        private static Element GetMeasuredElement(ElementMeasureBase measurable)
        {
            Element element = null;
            if (measurable is ElementMeasure elementMeasure)
            {
                element = elementMeasure.Element.Instance;
            }

            return element;
        }
    }
}
