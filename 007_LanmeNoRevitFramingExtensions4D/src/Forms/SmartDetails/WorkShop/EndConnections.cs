namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// How a member's end meets the frame a smart detail is placed at: free, in a T (through or
    /// butting, TB), a V, or an L on the inner or outer side (butting, LBI and LBO).
    /// </summary>
    public enum EndConnections
    {
        Free,
        T,
        TB,
        V,
        LI,
        LBI,
        LO,
        LBO,
        InteriorConnection,
        ExteriorConnection
    }
}
