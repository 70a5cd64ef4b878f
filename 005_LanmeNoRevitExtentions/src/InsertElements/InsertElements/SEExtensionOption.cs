namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Which ends of a host curve are extended (or given an element) when inserting along it.
    /// </summary>
    public enum SEExtensionOption
    {
        None,
        Start,
        End,
        Both
    }
}
