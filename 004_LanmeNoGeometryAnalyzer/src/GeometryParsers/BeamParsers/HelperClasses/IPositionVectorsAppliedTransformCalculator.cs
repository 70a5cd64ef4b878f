/*
 * Contract that applies a transform to PositionVectors; it returns void, so any result must be
 * stored in pv.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.HelperClasses;

public interface IPositionVectorsAppliedTransformCalculator {
    void ApplyTransform(PositionVectors pv);
}
