/*
 * Builds a part's profile contour as ProfileByVectors from the same arguments the part parser
 * takes.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.PartProfileProvider;

public interface IPartProfileByVectorsProvider
{
    ProfileByVectors Provide(PartParserArgs args);
}
