/*
 * Where a reference used for dimensioning a beam was taken from: one of its edges, or its start
 * plane.
 */
namespace LanmeNo.GeometryAnalyzer.ValueObjects;

public enum ReferenceLocation
{
    Edge,
    StartPlane,
    Face,
}
