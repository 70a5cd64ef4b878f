namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The direction an insert rule lays its elements out in.
    /// </summary>
    public enum LayoutDirection
    {
    }
}
