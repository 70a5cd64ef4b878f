/*
 * Minimal covariant contract that computes a result; out T lets an IAnalyze of a derived type
 * stand in for an IAnalyze of its base type.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Common;

public interface IAnalyze<out T>
{
    T Analyze();
}
