namespace LanmeNo.ElementUtils
{
    /// <summary>How another element stands to an element, as ElementRelationshipUtils.GetRelationships looks for it.</summary>
    public enum RelationshipTypes
    {
        /// <summary>The other element lies above the element, over the same stretch of plan.</summary>
        OperatingAbove
    }
}
