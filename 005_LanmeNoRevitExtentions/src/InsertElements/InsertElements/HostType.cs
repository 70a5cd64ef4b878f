namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The kind of host an insert rule's family type is placed on.
    /// </summary>
    public enum HostType
    {
    }
}
