/*
 * Parses a sheet part from its arguments into a parsed element that also carries a profile contour
 * built from vectors and a list of cuts.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;

public interface IPartParser
{
    IParsedSheat Provide(PartParserArgs item);
}

public interface IParsedSheat : IParsedElement
{
    ProfileByVectors ProfileContour { get; set; }
    List<ICut> Cuts { get; set; }
}
