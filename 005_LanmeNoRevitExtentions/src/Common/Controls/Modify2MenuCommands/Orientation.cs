namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Compass direction an element faces. The 16 points are numbered clockwise from north (1) to
    /// north-north-west (16); INVALID (0) when no direction could be worked out.
    /// </summary>
    public enum Orientation
    {
        INVALID = 0,
        N = 1,
        NNE = 2,
        NE = 3,
        ENE = 4,
        E = 5,
        ESE = 6,
        SE = 7,
        SSE = 8,
        S = 9,
        SSW = 10,
        SW = 11,
        WSW = 12,
        W = 13,
        WNW = 14,
        NW = 15,
        NNW = 16
    }
}
