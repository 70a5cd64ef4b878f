/*
 * Leaves the beam's position vectors as they are.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public class PositionVectorsAdjusterEmpty : IPositionVectorsByFrameAdjuster
{
    public PositionVectors Provide(PositionVectorsByFrameAdjusterArgs item) => item?.PV;
}
