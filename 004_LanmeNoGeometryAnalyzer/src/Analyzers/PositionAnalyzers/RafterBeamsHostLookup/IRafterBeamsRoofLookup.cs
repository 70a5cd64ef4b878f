/*
 * Contract for finding the roof that hosts each rafter. It exposes the beam source and rafter
 * filter, a beam parser, the roof source and roof filter, two parameter writers for host marks,
 * and the factory that builds a per-beam roof filter; SearchAndWriteHostId reports success as a
 * bool.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup;

public interface IRafterBeamsRoofLookup {

    IValueProvider<Document,List<Element>> BeamsProvider { get; set; }
    IMultiCompositionFilter<Element> MultiRafterBeamsFilter { get; set; }
    IBeamParserWithMarkingCollector BeamsParser { get; set; }
    IValueProvider<Document,List<Element>> RoofProvider { get; set; }
    IMultiCompositionFilter<Element> MultiRoofsFilter { get; set; }
    IValueGeterAndSetter<Element,Parameter,object> BeamRoofHostMarkParameterProvider { get;set;}
    IValueGeterAndSetter<Element,Parameter,object> HostMarkParameterProvider { get;set;}

    IFactory<ICompositionFilter<Element>,IParsedBeam> RoofBelongsToBeamFilterFactory { get; set; }

    bool SearchAndWriteHostId();
}
