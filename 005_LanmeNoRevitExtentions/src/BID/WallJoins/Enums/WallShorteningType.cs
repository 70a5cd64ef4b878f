namespace LanmeNo.Revit.Extentions.BID.WallJoins.Enums
{
    /// <summary>
    /// How WallJoinsManager opens a wall joint: at the selected walls' start points, end points or both
    /// ends (a selected wall is shortened, the wall it joins is lengthened), or at one clicked end,
    /// shortening or lengthening that end.
    /// </summary>
    public enum WallShorteningType
    {
        AtBothEnds,
        AtStartPoint,
        AtEndPoint,
        ShorthenOneEnd,
        LenthenOneEnd
    }
}
