/*
 * Dimensions one element in a view by an element rule: its overall horizontal and vertical sizes,
 * each on the side the rule names, with the first dimension line the rule's base offset away from
 * the element. The view is the one given, else the provided one, else the active view.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public partial class ElementMeasurerGeneric
    {
        /// <summary>
        /// Gives the active view that is used when no view is passed and no provider is set.
        /// </summary>
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// Null when the one-argument constructor is used. MeasureElement and MeasureElementsInner
        /// then fall back to the active view.
        /// </summary>
        private readonly IProvider<View> _viewProvider;

        public ElementMeasurerGeneric(UIDocument uiDoc)
            : this(uiDoc, null)
        {
        }

        public ElementMeasurerGeneric(UIDocument uiDoc, IProvider<View> viewProvider)
        {
            _uiDoc = uiDoc;
            _viewProvider = viewProvider;
            Dimensioner = new Dimensioner();
        }

        /// <summary>
        /// This one instance is shared by all calls. MeasureElementsInner sets its DimensionType
        /// and SplitSettings for each measurement, so MeasureElement uses whatever DimensionType
        /// was set last.
        /// </summary>
        public Dimensioner Dimensioner { get; private set; }

        /// <summary>The view the measurer dimensions in, as given.</summary>
        public IProvider<View> ViewProvider => _viewProvider;

        public IList<Dimension> MeasureElement(Element element, ElementMeasureRule rule, View view)
        {
            // An explicit view wins, then the provider's view, then the active view.
            view ??= _viewProvider?.Provide() ?? _uiDoc.ActiveView;
            // Revolved faces are dropped from the outside faces before the element measure is
            // built from them.
            var faces = element.OutsideFaces(view).Where(f => f.Face is not RevolvedFace).ToList();
            // The face selector ignores its argument and returns the same precomputed list for any
            // element.
            var measure = new ElementMeasureFactory().Create(new ElementMeasureFactoryHelper(
                new ElementOrLinkedElement(element, view.Document), e => faces,
                view.RightDirection, view.UpDirection, view.Document, view));

            var horizontal = measure.GetHorizontalTotal(view);
            var vertical = measure.GetVerticalTotal(view);
            // The sorter gets the rule's base offset and the view scale. MoveToSides uses them to
            // place the first line away from the element.
            var manager = new MeasurementManager(view.RightDirection, view.UpDirection,
                new MeasurementSorter(rule.BaseOffset, 1, view.Scale), view);
            // Both totals go to the manager even when the rule does not ask to dimension them.
            manager.AddTotal(horizontal);
            manager.AddTotal(vertical);

            var measurements = new List<Measurement>();
            // A null total fails the ?. comparison. A total with one point has 0 segments and is
            // skipped too. Two points give 1 segment and are kept.
            if (rule.MeasureHorizontalTotal && horizontal?.TotalSegements > 0)
            {
                measurements.Add(horizontal);
            }

            if (rule.MeasureVerticalTotal && vertical?.TotalSegements > 0)
            {
                measurements.Add(vertical);
            }

            // The vertical total's side comes first and the horizontal total's side second. This
            // matches the horizontal-side, then vertical-side order of MoveToSides' parameters.
            manager.MoveToSides(measurements, Dimensioner.DimensionType, rule.VerticalTotalDimensionSide, rule.HorizontalTotalDimensionSide);
            // One measurement may yield several dimensions. Null results from CreateDimension are
            // dropped.
            return measurements.SelectMany(m => Dimensioner.CreateDimension(view, m)).Where(d => d != null).ToList();
        }
    }
}
