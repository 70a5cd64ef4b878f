/*
 * Finds the one roof that a framing element belongs to. On the first call it loads all roofs of
 * the held document and keeps them. Each call then parses the element into a beam, builds that
 * beam's roof filter from the factory and tests every cached roof against it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup.RafterHostLookup;

public class BeamRoofProvider : IValueProvider<Element,Element> {



    private IValueProvider<Document,List<Element>> _roofsProvider { get; set; }
    private IBeamParserWithMarkingCollector _beamsParser { get; set; }
    private IFactory<ICompositionFilter<Element>,IParsedBeam> _roofBelongsToBeamFilterFactory { get; set; }
    private DocumentContainer _docH;
    /// <summary>
    /// Loaded once on the first Provide and reused afterwards, so roofs added to the document later
    /// are not seen by this instance.
    /// </summary>
    private List<Element> _roofs;


    public BeamRoofProvider(DocumentContainer docH, IValueProvider<Document, List<Element>> roofsProvider, IBeamParserWithMarkingCollector beamsParser, IFactory<ICompositionFilter<Element>,IParsedBeam> roofBelongsToBeamFilterFactory) {
        _docH = docH;
        _roofsProvider = roofsProvider;
        _beamsParser = beamsParser;
        _roofBelongsToBeamFilterFactory = roofBelongsToBeamFilterFactory;
    }

    public Element Provide(Element item) {
        try {
            if(_roofs == null) {
                _roofs = _roofsProvider.Provide(_docH.Doc);
            }
            var pb = _beamsParser.Parse(item as FamilyInstance, Transform.Identity);
            if(pb != null) {
                var roofsFilter = _roofBelongsToBeamFilterFactory.Construct(pb);
                if(roofsFilter is not null) {
                    var roofs = _roofs.FindAll(r=>roofsFilter.Belongs(r));
                    // Only a single match counts: no match, two or more matching roofs, or any
                    // exception all give null.
                    if(roofs.Count==1) {
                        return roofs[0];
                    }
                }
            }
        } catch {

        }
        return null;
    }
}
