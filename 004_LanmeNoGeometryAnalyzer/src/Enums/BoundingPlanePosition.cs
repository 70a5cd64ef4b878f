/*
 * Positions of bounding planes, with None as zero followed by six named sides.
 */
namespace LanmeNo.GeometryAnalyzer.Enums;

public enum BoundingPlanePosition {
    None=0,
    Left = 1,
    Right = 2,
    Bottom = 4,
    Top = 5,
    Back = 6,
    Front = 7
}
