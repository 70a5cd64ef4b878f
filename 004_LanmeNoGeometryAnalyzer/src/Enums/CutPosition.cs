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
    FenceOpSide = 0b_0010_0000,
    // the sides, ends and faces the CNC formats of 003 name
    Top = 1 << 6,
    Bottom = 1 << 7,
    Start = 1 << 8,
    End = 1 << 9,
    UpCenter = 1 << 10,
    DownCenter = 1 << 11,
    SurfaceIn = 1 << 12,
    SurfaceOut = 1 << 13,
    TableSideOp = 1 << 14,
    FenceSideOp = 1 << 15,
    BottomSide = 1 << 16,
    Down = 1 << 17,
    Rear = 1 << 18,
    Upper = 1 << 19,
    Front = 1 << 20,
    FrontFace = 1 << 21,
    BackFace = 1 << 22,
    Positive = 1 << 23,
    Negative = 1 << 24,
    LEFT = 1 << 25,
    RIGHT = 1 << 26,
    FRONT = 1 << 27,
    BACK = 1 << 28
}
