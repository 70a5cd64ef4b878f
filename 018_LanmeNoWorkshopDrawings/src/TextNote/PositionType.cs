/*
 * Bit flags for the sides of an element. FrontBack and LeftRight combine two sides so one mask
 * test can match either, and INVALID sets no bit.
 */
using System;

namespace LanmeNo.WorkshopDrawings.TextNote
{
    [Flags]
    public enum PositionType
    {
        INVALID = 0,
        Top = 1 << 1,
        Bottom = 1 << 2,
        Front = 1 << 3,
        Back = 1 << 4,
        FrontBack = Front | Back,
        Left = 1 << 5,
        Right = 1 << 6,
        LeftRight = Left | Right,
        MiddleHorizontal = 1 << 7, 
        MiddleVertical = 1 << 8,
        OutOfBoundHorizontal = 1 << 9,
        OutOfBoundVertical = 1 << 10
    }
}
