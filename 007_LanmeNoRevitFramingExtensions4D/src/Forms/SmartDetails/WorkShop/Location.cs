/*
 * The side of its host at which a smart detail is placed: one side (left, right, top, bottom, start
 * or end) or both sides of one axis (left and right, top and bottom, start and end).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum Location
    {
        Left,
        Right,
        LeftAndRight,
        Top,
        Bottom,
        TopAndBottom,
        Start,
        End,
        StartAndEnd,
        Front,
        Back,
        LeftRight,
        TopBottom,
        FrontBack,
        Width,
        Length,
        Depth,
        WidthCenter,
        LengthCenter,
        HeightCenter,
        TopLeft,
        LeftUp,
        RightUp,
        Up,
        Bot,
        Auto,
        LeftAxis,
        EndAxis,
        BottomAxis,
        LeftConnection,
        RightConnection,
        SingleLineEnds,
        Bottom_FaceDirection_Located_On_Back_Direction,
        Framing_RightCorner_Located_FaceDirection_IsTopDirection
    }
}
