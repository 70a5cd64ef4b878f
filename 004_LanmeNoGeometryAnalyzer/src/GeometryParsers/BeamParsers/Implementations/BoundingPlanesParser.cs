/*
 * The beam's bounding planes: the six planes, square to its position vectors, that pass through
 * the outermost points of its faces' edges.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class BoundingPlanesParser : IBoundingPlanesParser
{
    public BoundingPlanes Parse(PositionVectors pv, List<FaceInfo> referenceData) => referenceData.CreateBoundingPlanes(pv);
}
