namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Where along a host curve the inserted elements are set out from. The rule grids store the
    /// number; Median and Ende are the names the newer set-out code gives Center and End.
    /// </summary>
    public enum Justification
    {
        Start,
        Center,
        End,
        StartEnd,
        Left,
        Right,
        Middle,
        Fill,
        LeftOrBottom,
        RightOrTop,
        SyncMedian,
        Median = Center,
        Ende = End
    }
}
