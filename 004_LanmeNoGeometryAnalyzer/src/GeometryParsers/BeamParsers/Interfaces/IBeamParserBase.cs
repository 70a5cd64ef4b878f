/*
 * Declares the pluggable steps a beam parser is built from, each a settable property:
 * element-keyed providers for position vectors and bounding faces, a solid extractor, a face
 * collector and a bounding-planes parser. Their signatures chain solids into faces and faces into
 * planes, all behind Parse.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IBeamParserBase
{
    IValueProvider<Element, IPositionVectorsCalculator> PositionVectorsCalculatorProvider { get; set; }
    ISolidExtractor SolidsExtractor { get; set; }
    IValueProvider<List<Solid>, List<FaceInfo>> BeamFacesCollector { get; set; }
    IBoundingPlanesParser BoundaryPlanesParser { get; set; }
    IValueProvider<Element, IBoundingFacesParser> BoundaryFacesParserProvider { get; set; }

    IParsedBeam Parse(Element beam, Transform t);
}
