/*
 * Derives a beam's bounding planes from its position vectors and a reference list of its faces.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IBoundingPlanesParser
{
    BoundingPlanes Parse(PositionVectors pv, List<FaceInfo> referenceData);
}
