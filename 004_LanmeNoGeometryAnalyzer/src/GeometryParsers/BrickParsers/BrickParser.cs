/*
 * Makes BrickParser a BeamParser with no changes of its own; it only passes the frame adjuster to
 * the base constructor.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers
{
    public class BrickParser : BeamParser
    {
        public BrickParser(IPositionVectorsByFrameAdjuster positionVectorsByFrameAdjuster) : base(positionVectorsByFrameAdjuster)
        {
        }
    }
}
