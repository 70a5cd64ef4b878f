/*
 * Assembles a roof lookup for rafters from three parts: a beam parser that computes only position
 * vectors, the document's roofs, and the three-part roof filter factory.
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup.RafterHostLookup;

public class BeamRoofProviderFactory : IFactory<IValueProvider<Element,Element>> {
    private DocumentContainer _docH;

    public BeamRoofProviderFactory(DocumentContainer docH) {
        _docH = docH;
    }

    public IValueProvider<Element, Element> Construct() {
        // The calculator list holds one entry whose predicate accepts every element, so
        // BeamPositionVectorsCalculator serves all beams. No marking collector is set, because the
        // roof lookup only parses beams.
        IBeamParserWithMarkingCollector beamsParser = new BeamParserOnlyPositionVectors() {
            PositionVectorsCalculatorProvider = new PositionVectorsCalculatorsProvider(new List<Tuple<Func<Element,bool>,IPositionVectorsCalculator>>() {
                new(element=>true,new BeamPositionVectorsCalculator())
        })
        };

        // Each call returns a new provider with its own roof cache.
        return new BeamRoofProvider(_docH,new RoofProvider(),beamsParser, new RoofBelongsToBeamFilterFactory());
    }
}
