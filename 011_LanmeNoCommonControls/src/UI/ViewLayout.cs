namespace LanmeNo.CommonControls.UI
{
    /// <summary>
    /// How a browser shows its items: large, normal or medium thumbnails, or a details list.
    /// </summary>
    public enum ViewLayout
    {
        Large,
        Thumbnails,
        MedThumb,
        Details
    }
}
