namespace LanmeNo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// Where a layer of the host type links grid was picked: in its framing configuration column, in its
    /// sheathing or paneling configuration column, or elsewhere on its row.
    /// </summary>
    public enum LayerSelectionSource
    {
        Row,
        Column,
        SheathingPaneling
    }
}
