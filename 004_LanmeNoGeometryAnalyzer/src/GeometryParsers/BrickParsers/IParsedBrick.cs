/*
 * Represents a brick by wrapping a parsed beam that holds its geometry.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers;

public interface IParsedBrick
{
    IParsedBeam ParsedBeam { get; set; }
}
