/*
 * Wires a BeamsPositionAnalyzer for rafters of one structural material, wood by default. It
 * supplies the framing beams provider and a filter that keeps non-empty beams of that material
 * whose names pass IsRafterByNameStart. It also supplies a parser with a line-based marking
 * collector, a connected-beams collector and a writer for the CNC Part Position text parameter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.BimCore.Filtering;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.BeamPositionAnalyzer.AllRaftersByNama;

public class RaftersPositionAnalyzerFactory {

    public static IBeamsPositionAnalyzer Construct(Document doc,StructuralMaterialType beamsMaterialType = StructuralMaterialType.Wood) {
        return new BeamsPositionAnalyzer(doc) {
            BeamsProvider = ConstructStructuralFramingInstancesProvider(doc),
            MultiFilter = ConstructRaftersFilter(beamsMaterialType),
            BeamsParser = new BeamParserOnlyPositionVectors() { PositionVectorsCalculatorProvider = new PositionVectorsCalculatorsProvider(new List<Tuple<Func<Element,bool>,IPositionVectorsCalculator>>() {
                new(element=>true,new BeamPositionVectorsCalculator())
        }), MarkingCollector =new MarkingInfoPointCollectorLineBased()},
            ConnectedBeamsCollector = new ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEndsAndProjectionOnHorizontalPlane(),
            PostionParameterProvider = ConstructParameterProvider(),
        };
    }

    private static IValueProvider<Document,List<Element>> ConstructStructuralFramingInstancesProvider(Document doc) {
        return new StructuralFramingBeamsProvider();
    }

    public static IMultiCompositionFilter<Element> ConstructRaftersFilter(StructuralMaterialType materialType) {
        var onlyRaftersFilter = new IsRafterByNameStart();
        var onlyWoodBeamsFilter = new IsNonEmptyBeam(materialType);
        // The name and fixed Guid label the inner composite, which holds the material test
        // followed by the rafter-name test.
        var compositFilter = new CompositeElementAndFilter<Element>() {
            Name = "Project Rafters",
            Guid = "D6CC88F0-4793-4C70-A6BD-3FE40F5EF32F",
        };
        compositFilter.Filters.Add(onlyWoodBeamsFilter);
        compositFilter.Filters.Add(onlyRaftersFilter);
        // The inner composite is wrapped as the only member of a multi-composite filter, which has
        // its own name and Guid.
        var multiCompositeFilter = new MultiCompositeElementFilter() {
            Name = "Project Rafters",
            Guid = "09938FE1-B393-4A53-8B66-8AEFDE92AF24",
        };
        multiCompositeFilter.Filters.Add(compositFilter);
        return multiCompositeFilter;
    }

    private static IValueGeterAndSetter<Element,Parameter,object> ConstructParameterProvider() {
        // Positions are written as strings to the parameter found by the name CNC Part Position.
        return new StringByParamValueProvider(new ParameterByParameterNameProvider("CNC Part Position"));
    }

}
