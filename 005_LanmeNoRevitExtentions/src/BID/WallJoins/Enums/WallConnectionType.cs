namespace LanmeNo.Revit.Extentions.BID.WallJoins.Enums
{
    /// <summary>
    /// How two walls meet: the wall-joins module tells end-to-end joints from T joints; the framing
    /// and insert parts tell the kinds of corner, butt and separate connections apart.
    /// </summary>
    public enum WallConnectionType
    {
        EndToEnd,
        TType,
        Standard,
        Joined,
        VConnection,
        OneSideCut,
        ButtConnection,
        ButtWithoutFraming,
        TButtBottomLevels,
        Separate,
        SeparateButted,
        StudConnectsToNothing,
        ExplicitConnectionByEnds,
        ImplicitConnection
    }
}
