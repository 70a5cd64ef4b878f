/*
 * Turns a beam's position vectors to agree with the frame (wall, floor, roof) that holds it.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;

public interface IPositionVectorsByFrameAdjuster : IValueProvider<PositionVectorsByFrameAdjusterArgs, PositionVectors>
{
}
