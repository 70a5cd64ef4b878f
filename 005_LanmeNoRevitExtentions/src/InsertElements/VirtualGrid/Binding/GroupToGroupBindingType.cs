namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding
{
    /// <summary>
    /// How a group is bound to another group: a placeholder group whose elements stand for the
    /// objects of the group it binds to.
    /// </summary>
    public enum GroupToGroupBindingType
    {
        PlaceHolderToObject
    }
}
