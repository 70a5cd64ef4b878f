/*
 * Staged fluent builder for cuts. Each step returns the next stage's interface, so the cut type
 * comes before the start distance, and cross measures can then be added repeatedly.
 */
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Enums;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutTypes.Builders;

public interface IExpectCutInfo
{
    IExpectCutType OfCutType(CutType cutType);
}

public interface IExpectCutType
{
    IExpectedDistanceFromStart WithDistanceFromStart(double dist);
}

public interface IExpectedDistanceFromStart
{
    IExpectedDistanceFromStart WithCrossMeas(double dist);
}
