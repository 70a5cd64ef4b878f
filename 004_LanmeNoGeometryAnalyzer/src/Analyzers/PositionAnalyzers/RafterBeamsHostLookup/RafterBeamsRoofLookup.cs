/*
 * Writes each rafter beam's roof mark into the beam's host-mark parameter. SearchAndWriteHostId
 * collects the framing beams and keeps the rafters, then collects the roofs and keeps those with a
 * mark. It parses the beams, clears their host mark, copies their cut length, regenerates the
 * document, and then asks a per-beam filter which roofs contain the beam. The factory wires up
 * every provider and filter, so a lookup created only through the constructor has null properties.
 * Because it writes parameters and calls Regenerate, callers need an open Revit transaction.
 */
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.BeamPositionAnalyzer.AllRaftersByNama;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.GeometryAnalyzer.Analyzers.PositionAnalyzers.RafterBeamsHostLookup;

public class RafterBeamsRoofLookup : IRafterBeamsRoofLookup
{
    #region Properties

    public IMultiCompositionFilter<Element> MultiRafterBeamsFilter { get; set; }

    public IBeamParserWithMarkingCollector BeamsParser { get; set; }
    public IMultiCompositionFilter<Element> MultiRoofsFilter { get; set; }

    public IValueGeterAndSetter<Element, Parameter, object> BeamRoofHostMarkParameterProvider { get; set; }

    public IValueGeterAndSetter<Element, Parameter, object> HostMarkParameterProvider { get; set; }

    public IFactory<ICompositionFilter<Element>, IParsedBeam> RoofBelongsToBeamFilterFactory { get; set; }

    public IValueProvider<Document, List<Element>> BeamsProvider { get; set; }
    public IValueProvider<Document, List<Element>> RoofProvider { get; set; }
    public Document Doc { get; set; }

    #endregion

    #region Ctor

    public RafterBeamsRoofLookup(Document doc)
    {
        Doc = doc;
    }

    #endregion

    #region IRafterBeamsRoofLookup

    /// <summary>
    /// Returns true when at least one beam received a roof mark. An exception raised before the host
    /// marks are cleared is swallowed and the method returns false; a later one propagates.
    /// </summary>
    public bool SearchAndWriteHostId()
    {
        var result = false;
        var cleared = false;
        try
        {
            var allBeams = BeamsProvider.Provide(Doc);
            if (!allBeams.IsNullOrEmptyIList())
            {
                // Elements that do not pass the rafter filter are removed from the provided list
                // itself.
                allBeams.RemoveAll(x => !MultiRafterBeamsFilter.Belongs(x));
                if (!allBeams.IsNullOrEmptyIList())
                {
                    var roofs = RoofProvider.Provide(Doc);
                    if (!roofs.IsNullOrEmptyIList())
                    {
                        roofs.RemoveAll(x => !MultiRoofsFilter.Belongs(x));
                        if (!roofs.IsNullOrEmptyIList())
                        {
                            var pbs = ParseElements(allBeams);
                            if (!allBeams.IsNullOrEmptyIList())
                            {
                                // Every parsed beam is cleared first, so a beam that ends up with
                                // zero or several matching roofs keeps an empty host mark and not
                                // a stale one.
                                cleared = true;
                                pbs.ForEach(b => BeamRoofHostMarkParameterProvider.SetValue(b.E, ""));
                                pbs.ForEach(b =>
                                {
                                    ParameterUtilsAc.CopyParameter(b.E, BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH, "Framing Member Cut Length");
                                });
                                // The regenerate runs after the parameter writes and before the
                                // roof filters build their queries against the document.
                                Doc.Regenerate();
                                foreach (var pb in pbs)
                                {
                                    var roofsFilter = RoofBelongsToBeamFilterFactory.Construct(pb);
                                    var foundResult = roofs.FindAll(r => roofsFilter.Belongs(r));
                                    // A mark is written only when exactly one roof matches, so
                                    // ambiguous beams are left blank.
                                    if (foundResult.Count != 0 && foundResult.Count == 1)
                                    {
                                        if (BeamRoofHostMarkParameterProvider.SetValue(pb.E,
                                                HostMarkParameterProvider.Provide(foundResult[0])))
                                        {
                                            // A single successful write is enough to make the
                                            // method report success.
                                            result = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch when (!cleared)
        {
        }
        return result;
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Each element is cast to FamilyInstance and parsed with the identity transform, so positions
    /// stay in document coordinates. Beams that the parser returns null for are dropped.
    /// </summary>
    private List<IParsedBeam> ParseElements(List<Element> beams)
    {
        var result = new List<IParsedBeam>();

        foreach (var roof in beams)
        {
            var res = BeamsParser.Parse((roof as FamilyInstance)!, Transform.Identity);
            if (res != null)
            {
                result.Add(res);
            }
        }

        return result;
    }

    #endregion
}

public class RafterBeamsRoofLookupFactory
{
    public static IRafterBeamsRoofLookup Construct(Document doc, StructuralMaterialType beamsMaterialType)
    {
        var result = new RafterBeamsRoofLookup(doc);
        result.BeamsProvider = new LanmeNo.BimCore.Services.ElementProviders.StructuralFramingBeamsProvider();
        result.MultiRafterBeamsFilter = RaftersPositionAnalyzerFactory.ConstructRaftersFilter(beamsMaterialType);
        // An extra rule is added to the first filter group, so only beams that have the FM
        // HostMemberSortMark parameter are treated as rafters. This assumes the rafters filter has
        // at least one group.
        result.MultiRafterBeamsFilter.Filters[0].Filters.Add(new LanmeNo.BimCore.Filtering.ParameterFilters.NotNullParameterFilter(new LanmeNo.BimCore.Services.Parameters.ParameterByParameterNameProvider("FM HostMemberSortMark")));

        // The parser has a single position-vector calculator, and its predicate accepts every
        // element.
        result.BeamsParser = new BeamParserOnlyPositionVectors { PositionVectorsCalculatorProvider = new PositionVectorsCalculatorsProvider(new List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>>
        {
            new Tuple<Func<Element, bool>, IPositionVectorsCalculator>(element => true, new BeamPositionVectorsCalculator()),
        }) };
        result.RoofProvider = new LanmeNo.BimCore.Services.ElementProviders.RoofProvider();
        // Roofs without a mark are excluded, because there would be no value to write to the beam.
        result.MultiRoofsFilter = ConstructNonEmptyMarkRoofFilter();
        result.RoofBelongsToBeamFilterFactory = new RoofBelongsToBeamFilterFactory();
        result.HostMarkParameterProvider = new LanmeNo.BimCore.Services.Parameters.ParameterValues.String.StringByParamValueProvider(new LanmeNo.BimCore.Services.Parameters.ParameterByBuiltInProvider(BuiltInParameter.ALL_MODEL_MARK));
        result.BeamRoofHostMarkParameterProvider = new LanmeNo.BimCore.Services.Parameters.ParameterValues.String.StringByParamValueProvider(new LanmeNo.BimCore.Services.Parameters.ParameterByParameterNameProvider("FM HostMemberSortMark"));
        return result;
    }


    /// <summary>
    /// Wraps the not-empty-mark roof filter in an AND composite, and places that composite inside a
    /// multi-composite filter. A roof therefore passes only when its mark is not empty.
    /// </summary>
    public static LanmeNo.Common.Filtering.Interfaces.IMultiCompositionFilter<Element> ConstructNonEmptyMarkRoofFilter()
    {
        var projectRoofsPerMarkFilter = new LanmeNo.BimCore.Filtering.ParameterFilters.NotEmptyMarkFilterProvider().Construct();
        var negative = new Common.Filtering.Implementations.CompositeElementAndFilter<Element>()
        {
            Name = "Project Roofs",
            Guid = "1EFEACCB-8105-4349-9871-9AE5E3FC6EF2"
        };
        negative.Filters.Add(projectRoofsPerMarkFilter);
        var result = new BimCore.Filtering.MultiCompositeElementFilter()
        {
            Name = "Project Roofs",
            Guid = "9A397B78-24EA-4D8E-9AA8-196AA9F4FD1A"
        };
        result.Filters.Add(negative);

        return result;
    }
}

/// <summary>
/// Provides the rafters of a different roles based on the provided material type.
/// </summary>
public class RaftersProviderFactory : IFactory<IValueProvider<Document, List<Element>>>
{
    private StructuralMaterialType _beamsMaterialType = StructuralMaterialType.Wood;

    public RaftersProviderFactory(StructuralMaterialType materialType)
    {
        _beamsMaterialType = materialType;
    }
    public IValueProvider<Document, List<Element>> Construct()
    {
        // Returns a provider of structural framing beams filtered by the same rafters filter that
        // the lookup factory uses for the material type.
        return new LanmeNo.BimCore.Services.ElementProviders.ElementsProviderWithFiler(new LanmeNo.BimCore.Services.ElementProviders.StructuralFramingBeamsProvider(),
            RaftersPositionAnalyzerFactory.ConstructRaftersFilter(_beamsMaterialType));
    }

    
}
