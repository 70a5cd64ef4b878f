namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Grouping
{
    /// <summary>
    /// Marks a class that groups the elements a virtual grid inserts.
    /// </summary>
    public interface IGroupingManager
    {
    }
}
