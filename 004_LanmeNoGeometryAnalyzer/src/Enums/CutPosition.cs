/*
 * Flags for cut sides; each member is one bit, so values combine, e.g. Left|TopSide is 5.
 */
using System;

namespace LanmeNo.GeometryAnalyzer.Enums;

[Flags]
public enum CutPosition {
    None = 0b_0000_0000,
    Left = 0b_0000_0001,
    Right = 0b_0000_0010,
    TopSide = 0b_0000_0100,
    TableSide = 0b_0000_1000,
    FenceSide = 0b_0001_0000,
    FenceOpSide = 0b_0010_0000
}
