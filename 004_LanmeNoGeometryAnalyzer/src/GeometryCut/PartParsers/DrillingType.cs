/*
 * Kinds of point operations on a beam; Plotting marks a point instead of drilling or sawing.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryCut.PartParsers;

public enum DrillingType
{
    Plotting = 0
}
