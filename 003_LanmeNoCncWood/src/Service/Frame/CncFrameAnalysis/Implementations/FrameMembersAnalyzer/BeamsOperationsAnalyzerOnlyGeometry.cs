/*
 * Parses the beams of one frame layer into geometry-only results with no cuts. Provide picks the
 * element set and asks the parser provider for a parser per element. It parses each element in the
 * frame's applied transform and wraps every beam result through the cuts factory with an empty cut
 * list. Instances come only from Create, which takes both collaborators.
 */
using System.Collections.Generic;
using LanmeNo.CncWood.Service.DataService;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
    public class BeamsOperationsAnalyzerOnlyGeometry : IBeamsOperationsAnalyzerBase
    {
        protected IBeamParserProvider _parsedBeamProviderProvider;
        private IParsedBeamCutsFactory _parsedBeamFactory;

        private BeamsOperationsAnalyzerOnlyGeometry()
        {
        }

        private BeamsOperationsAnalyzerOnlyGeometry(IBeamParserProvider parsedBeamProviderProvider, IParsedBeamCutsFactory parsedBeamFactory)
        {
            _parsedBeamProviderProvider = parsedBeamProviderProvider;
            _parsedBeamFactory = parsedBeamFactory;
        }

        public static BeamsOperationsAnalyzerOnlyGeometry Create(IBeamParserProvider parsedBeamProviderProvider, IParsedBeamCutsFactory parsedBeamFactory)
        {
            return new BeamsOperationsAnalyzerOnlyGeometry(parsedBeamProviderProvider, parsedBeamFactory);
        }

        public IEnumerable<IParsedBeamWithCuts> Provide(BeamsLayerAnalyzerArgs item)
        {
            List<Element> layerBeams = null;

            // Elements come from the nailing-free zone when the flag is set. Otherwise they come
            // from LayerElements, falling back to ExcludedLayerBeams when that is empty. For
            // example, a layer with no LayerElements but two excluded beams parses those two.
            if (item.NailingFreeZoneElements)
            {
                layerBeams = item.Layer.LayerNailingFreeZoneElements;
            }
            else
            {
                if (item.Layer.LayerElements.IsNotEmpty())
                    layerBeams = item.Layer.LayerElements;
                else
                    layerBeams = item.Layer.ExcludedLayerBeams;
            }

            // An empty element source returns a new empty list, never null.
            if (layerBeams.IsEmpty())
            {
                return new List<IParsedBeamWithCuts>();
            }

            var parsedBeams = new List<IParsedBeamWithCuts>();

            if (!layerBeams.IsNullOrEmptyIList())
            {
                foreach (var beam in layerBeams)
                {
                    // A parser is chosen for each element, so elements in one layer can use
                    // different parsers.
                    var parser = _parsedBeamProviderProvider.Provide(new BeamParserProviderArgs(item.ParsedFrame, beam));
                    var parsedElement = parser.Parse(beam, item.ParsedFrame.Frame.GetFrameVectors().AppliedTransform);
                    // Results that are not IParsedBeam are dropped, so the output can be shorter
                    // than the element list.
                    if (parsedElement is IParsedBeam)
                    {
                        // Frame vectors come from the layer's parent frame, not from the
                        // ParsedFrame whose transform was used above. When Layer or ParentFrame is
                        // null, null is passed.
                        parsedElement.FrameVectors(item.Layer?.ParentFrame?.GetFrameVectors());
                        parsedBeams.Add(_parsedBeamFactory.Create(parsedElement, new List<ICut>()));
                    }
                }
            }

            return parsedBeams;
        }
    }
}
