/*
 * Computes position vectors for an element under a given transform.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IPositionVectorsCalculator
{
    PositionVectors Calculate(Element element, Transform t);
}
