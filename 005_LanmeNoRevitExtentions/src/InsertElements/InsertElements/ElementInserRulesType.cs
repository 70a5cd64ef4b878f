namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// The kind of insert rule.
    /// </summary>
    public enum ElementInserRulesType
    {
    }
}
