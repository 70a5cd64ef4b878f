/*
 * Returns an adjusted set of position vectors from a given set.
 */
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;

public interface IPositionVectorsAdjuster
{
    PositionVectors Adjust(PositionVectors pv);
}
