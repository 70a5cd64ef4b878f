/*
 * Marks whether a beam end is free (0) or connected (1).
 */
namespace LanmeNo.GeometryAnalyzer.Enums;

public enum BeamEndType {
    FreeEnd = 0,
    ConnectedEnd = 1
}
