/*
 * Carries the frame vectors, the frame bounding planes and the position-vector adjuster that the
 * beam parser provider copies onto each parser it builds.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    public class IBeamParserWithMarkingCollectorProviderArgs
    {
        public FrameVectorBase FrameVectors { get; private set; }
        public BoundingPlanes FrameBP { get; private set; }
        public IPositionVectorsByFrameAdjuster PositionVectorsByFrameAdjuster { get; private set; }

        /// <summary>
        /// Values are stored as given, with no null checks, and cannot be changed from outside
        /// after construction.
        /// </summary>
        public IBeamParserWithMarkingCollectorProviderArgs(FrameVectorBase frameVectors, BoundingPlanes frameBP, IPositionVectorsByFrameAdjuster positionVectorsByFrameAdjuster)
        {
            FrameVectors = frameVectors;
            FrameBP = frameBP;
            PositionVectorsByFrameAdjuster = positionVectorsByFrameAdjuster;
        }
    }
}
