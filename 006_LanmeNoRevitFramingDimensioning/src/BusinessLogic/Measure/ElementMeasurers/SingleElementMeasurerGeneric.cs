/*
 * Measures one element per call by wrapping the generic measurer. Each Measure call builds a new
 * measurer, sets its dimension style from the repository using the rule's type id, then passes it
 * the element, rule and view, so the fields set in the constructor are shared across calls.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class SingleElementMeasurerGeneric : IElementMeasurer<Element>
    {
        private DocumentContainer _docH;


        private ElementMeasureRule _measurementRule;
        private DimensionTypesRepository _dimensionTypeProvider;
        private View _view;

        public SingleElementMeasurerGeneric(DocumentContainer docH, ElementMeasureRule rule, DimensionTypesRepository dimensionTypeProvider, View view)
        {
            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
            _view = view;
        }

        public IEnumerable<Dimension> Measure(Element item)
        {
            // Stays null for a null item, so callers get null rather than an empty collection.
            IList<Dimension> dims = null;
            if (item is not null )
            {
                ElementMeasurerGeneric measurer = null;
                // With a view, it is wrapped in a QuickProvider for the measurer; otherwise the
                // measurer is built from the UI document alone.
                if (_view is not null)
                {
                    measurer = new ElementMeasurerGeneric(_docH.UiDoc, new LanmeNo.Common.ValueProviders.Implementations.QuickProvider<View>(_view));
                }
                else
                {
                    measurer = new ElementMeasurerGeneric(_docH.UiDoc);

                }
                // The style is looked up by id and assigned before MeasureElement runs.
                measurer.Dimensioner.DimensionType = _dimensionTypeProvider.GetDimensionType(_measurementRule.DimensionType.Id);
                dims = measurer.MeasureElement(item, _measurementRule, _view);
            }
            return dims;
        }
    }
}
