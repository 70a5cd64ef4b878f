/*
 * Why a beam's cuts could not be made as parsed; a beam lists the names of those that apply.
 */
namespace LanmeNo.GeometryAnalyzer.GeometryCut.PartParsers;

public enum CutParsingException
{
    ExceedsLength = 0
}
