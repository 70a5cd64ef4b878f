namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Where along a host curve the inserted elements are set out from.
    /// </summary>
    public enum Justification
    {
        Start,
        End
    }
}
