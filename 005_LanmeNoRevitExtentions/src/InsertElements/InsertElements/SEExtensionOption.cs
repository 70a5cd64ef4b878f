namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Which ends of a host curve are extended (or given an element) when inserting along it. The
    /// rule grids store the number; the numbered names are the same options as the ends they adjust.
    /// </summary>
    public enum SEExtensionOption
    {
        Undefined = -1,
        NotSet = Undefined,
        None = 0,
        Start = 1,
        AdjustStartPoint_01 = Start,
        End = 2,
        AdjustEndPoint_02 = End,
        RemoveBoth_Start_End_03 = 3,
        Inherit = 4,
        BothEnds = 5,
        Both = BothEnds,
        AdjustBoth_Start_End_05 = BothEnds
    }
}
