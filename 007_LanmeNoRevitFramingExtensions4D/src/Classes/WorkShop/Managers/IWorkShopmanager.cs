namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>A workshop (shop drawing) configuration, known by its name.</summary>
    public interface IWorkShopmanager
    {
        string ConfigurationName { get; set; }
    }
}
