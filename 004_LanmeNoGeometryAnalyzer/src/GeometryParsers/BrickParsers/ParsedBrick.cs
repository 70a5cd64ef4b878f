/*
 * Wraps a parsed beam as a brick through one settable property.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers
{
    public class ParsedBrick : IParsedBrick
    {
        public IParsedBeam ParsedBeam { get ; set ; }
    }
}
