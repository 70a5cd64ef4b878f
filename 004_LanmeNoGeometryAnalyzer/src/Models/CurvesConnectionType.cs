/*
 * Classifies a relation between curves, with None as the zero default.
 */
namespace LanmeNo.GeometryAnalyzer.Models;

public enum CurvesConnectionType
{
    None =0,
    AreEqual = 1,
    Common = 2,
    Colinear = 3,
    Main = 4
}
