/*
 * Chooses how to measure one element. A structural framing element that parses as a beam with a
 * side plane facing the view is measured with the section measurer; every other element gets the
 * generic measurer. Both measurers share the stored document container, view and measure rule,
 * plus a dimension types repository built fresh on each call. If anything throws during the
 * framing check, the element falls back to the generic measurer.
 */
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
{
    public class ElementMeasurerProviderByBuiltInCategoryAndRules : IValueProvider<Element, IElementMeasurer<Element>>
    {
        private DocumentContainer _docH;
        private ElementMeasureRule _measureRule;
        private View _view;
        public ElementMeasurerProviderByBuiltInCategoryAndRules(DocumentContainer docH, ElementMeasureRule measureRule)
        {
            _docH = docH;
            _measureRule = measureRule;
            // The active view is read once here, so later changes of the active view do not affect
            // this instance.
            _view = _docH.Doc.ActiveView;
        }

        public ElementMeasurerProviderByBuiltInCategoryAndRules(DocumentContainer docH, ElementMeasureRule measureRule, View view)
        {
            _docH = docH;
            _measureRule = measureRule;
            _view = view;
        }

        public IElementMeasurer<Element> Provide(Element e)
        {
            // This repository is created on every call and passed to whichever measurer is
            // returned.
            var repository = new DimensionTypesRepository(new QuickProvider<Document>(_docH.Doc));

            // Exceptions from the category check or beam parsing are swallowed, and control falls
            // through to the generic measurer below.
            try
            {
                // The category is null-checked before its id is read, and IntOrLong lets the id be
                // compared as a long against the built-in category value.
                if (e.Category != null && e.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming
                    && IsValidBeam(e))
                {
                    return new SingleStructuralFramingElementMeasurerInSection(
                        _docH,
                        _view,
                        _measureRule,
                        new Dimensioner(),
                        repository);
                }
            }
            catch (Exception)
            {
            }

            return new SingleElementMeasurerGeneric(_docH, _measureRule, repository, _view);
        }

        private bool IsValidBeam(Element e)
        {
            var beamParser = new BeamParserOnlyBoundigPlanesProvider()
                .Construct(null);
            var beam = beamParser.Parse(e, Transform.Identity) as IParsedBeam;

            // A side plane qualifies when its normal equals the view direction or its opposite
            // within 0.0001, which makes the beam seen end-on. A null parse result or a missing BP
            // yields false.
            return beam?.BP != null
                && beam.BP.SidePlanes.Any(sp => sp.Normal.IsVectorsEqualAnySideByPointCompare(_view.ViewDirection, 0.0001));
        }
    }
}
