/*
 * Builds the CNC marker of wall frames for a document: beams parsed by their bounding planes,
 * connected where any of their bounding planes meets another beam's uncut lines, intersecting
 * beams found by their bounding planes, and the top plates' external intersections marked by the
 * boundary planes of the beams. Written from its caller (FramingCncMarking.GetCncMarker).
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class FramingCNCMarkingProviderV2 : IProvider<FramingCncMarking>
    {
        private readonly DocumentContainer _docH;

        public FramingCNCMarkingProviderV2(DocumentContainer docH)
        {
            _docH = docH;
        }

        public FramingCncMarking Provide()
        {
            return new FramingCncMarking(_docH.UiDoc, HostType.Wall, new BeamParserOnlyBoundigPlanesProvider(),
                new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(),
                new IntersectingBeamsCollectorByBoundingPlanesV2(), new MarkingInfoCollectorByBoundaryPlanes(_docH));
        }
    }
}
