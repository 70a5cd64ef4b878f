namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// How the members of an item line up across the join: on their own, or joined onto the end of
    /// the item before them.
    /// </summary>
    public enum JoinItemAllignType
    {
        Standart,
        JoinWithPrevious
    }
}
