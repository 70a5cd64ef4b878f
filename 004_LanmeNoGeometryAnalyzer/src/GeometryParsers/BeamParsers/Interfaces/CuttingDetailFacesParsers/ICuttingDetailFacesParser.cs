/*
 * Collects faces from a detail element hosted on an already parsed host element, using the given
 * transform.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;

public interface ICuttingDetailFacesParser
{
    List<FaceInfo> AnalyzeDetailForFaces(IParsedElement parsedElement, Element hosted, Transform t);
}
